/*
 * Turns a click on the New button into Out_NewDocument; attach a handler before the first click,
 * as the event is raised without a null check.
 */
using FENVINEX.Helpers;
using System;
using System.Windows;

namespace FENVINEX.AppDesigner.Presenters
{
    public class NewPresenter
    {
        public event Action Out_NewDocument;

        public NewPresenter()
        {
            MainWindow.Instance.buttonNew.Click += buttonNew_Click;
        }

        private void buttonNew_Click(object sender, RoutedEventArgs e)
        {
            Out_NewDocument();
        }
    }
}
