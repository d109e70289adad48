using FENVINEX.Helpers;
using System;
using System.Windows;
using System.Windows.Controls;

namespace FENVINEX.AppDesigner.Presenters
{
    public class OpenPresenter
    {
        private Button _OpenButton;

        public OpenPresenter()
        {
            // The button is wired once in the constructor, so only one OpenPresenter should exist
            // or each click opens the dialog more than once.
            _OpenButton = MainWindow.Instance.buttonOpen;
            _OpenButton.Click += OpenButton_Click;
        }

        private void OpenButton_Click(object sender, RoutedEventArgs e)
        {
            // Create OpenFileDialog 
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            // Set filter for file extension and default file extension 
            dlg.DefaultExt = ".fenvinex";
            // Filter pairs are label|pattern; the first pair is selected by default.
            dlg.Filter = "AppBuilder V3 definitions|*.fenvinex|All Documents|*.*";


            // Display OpenFileDialog by calling ShowDialog method 
            Nullable<bool> result = dlg.ShowDialog();


            // Get the selected file name and pass it on for loading 
            if (result == true)
            {
                // Open document 
                string filename = dlg.FileName;
                // Raised with no null check, so Out_LoadFile must have a subscriber.
                Out_LoadFile(filename);
            }
        }

        public event Action<string> Out_LoadFile;

    }
}
