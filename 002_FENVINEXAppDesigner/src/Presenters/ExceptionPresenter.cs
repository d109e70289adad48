/*
 * Shows the document's parse exceptions in the exceptions list and reports the one the user
 * double-clicks through Out_ExceptionSelected. It reports an FDLException, the type that
 * DocumentPresenter.In_NavigateToException takes. The double-click handler is attached only in
 * Initialize, so double-clicks do nothing until it is called.
 */
using System;
using FENVINEX.AppDesigner.DataTypes;
using System.Windows.Input;
using FENVINEX.DataTypes;
using FENVINEX.Interfaces;

namespace FENVINEX.AppDesigner.Presenters
{
    public class ExceptionPresenter : IInitialize
    {
        /// <summary>
        /// Fired if exception has been selected within
        /// exceptions view.
        /// </summary>
        public event Action<FDLException> Out_ExceptionSelected;

        public void In_Document(Document document)
        {
            // When called from another thread, the method runs itself again through the list's
            // Dispatcher, since the list may only be changed on its own thread.
            if (MainWindow.Instance.listViewExceptions.CheckAccess())
            {
                MainWindow.Instance.listViewExceptions.ItemsSource = document.Application.ParseExceptions;
            }
            else
            {
                MainWindow.Instance.listViewExceptions.Dispatcher.Invoke(new Action<Document>(In_Document), document);
            }
        }

        private void listViewExceptions_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // An exception is reported only when exactly one item is selected.
            if (MainWindow.Instance.listViewExceptions.SelectedItems.Count == 1)
            {
                FDLException exception = (FDLException)MainWindow.Instance.listViewExceptions.SelectedItem;

                Out_ExceptionSelected(exception);
            }
        }

        #region IInitialize Member

        //--------------------------------------------------
        public void Initialize(object args)
        {
            MainWindow.Instance.listViewExceptions.MouseDoubleClick += new MouseButtonEventHandler(listViewExceptions_MouseDoubleClick);
        }

        #endregion
    }
}
