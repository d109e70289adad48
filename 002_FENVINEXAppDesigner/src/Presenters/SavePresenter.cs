/*
 * Keeps the last document given to In_Document and writes its text to disk from the main window's
 * Save and Save As buttons. Initialize attaches the click handlers, and In_Document must run
 * before any click because both handlers dereference _Document. Save is enabled only once the
 * document has a file name, either from In_Document or after a Save As.
 */
using System.IO;
using System.Windows;
using FENVINEX.AppDesigner.DataTypes;
using FENVINEX.Interfaces;
using Microsoft.Win32;

namespace FENVINEX.AppDesigner.Presenters
{
    public class SavePresenter : IInitialize
    {
        private Document _Document = null;

        #region Event handling

        private void buttonSaveAs_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.DefaultExt = ".fenvinex";
            saveFileDialog.Filter = "AppBuilder V3 definitions|*.fenvinex|All Documents|*.*";

            // Pre-fills the dialog with the current path so Save As starts at the existing file.
            if(!string.IsNullOrEmpty(_Document.FileName))
            {
                saveFileDialog.InitialDirectory = Path.GetDirectoryName(_Document.FileName);
                saveFileDialog.FileName = Path.GetFileName(_Document.FileName);
            }

            // ShowDialog returns bool?, so a cancel or a null result both leave everything
            // unchanged.
            if(saveFileDialog.ShowDialog() == true)
            {
                _Document.FileName = saveFileDialog.FileName;
                MainWindow.Instance.Title = "FENVINEX.AppDesigner: " + _Document.FileName;

                File.WriteAllText(_Document.FileName, _Document.Text);
                MainWindow.Instance.buttonSave.IsEnabled = true;
                // Remembers the saved path under "LastFileName" in the app config.
                AppConfig.Instance.SetValue("LastFileName", _Document.FileName);
            }
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            // FileName is not checked here. Save is disabled while the document has no name.
            if (_Document.Text!=null)
                File.WriteAllText(_Document.FileName, _Document.Text);
        }

        #endregion

        #region Input

        public void In_Document(Document document)
        {
            _Document = document;

            // A document without a file name disables Save, which keeps buttonSave_Click from
            // running with an empty path.
            if (string.IsNullOrEmpty(document.FileName))
            {
                MainWindow.Instance.Title = "EBC.AppDesigner: (New Document!)";
                MainWindow.Instance.buttonSave.IsEnabled = false;
            }
            else
            {
                MainWindow.Instance.Title = "EBC.AppDesigner: " + _Document.FileName;
                MainWindow.Instance.buttonSave.IsEnabled = true;
            }
        }

        #endregion

		/// <summary>
		/// Subscribes this instance's handlers to the buttons, and each call adds another
		/// subscription.
		/// </summary>
		public void Initialize(object args)
        {
            MainWindow.Instance.buttonSave.Click += buttonSave_Click;
            MainWindow.Instance.buttonSaveAs.Click += buttonSaveAs_Click;
        }
    }
}
