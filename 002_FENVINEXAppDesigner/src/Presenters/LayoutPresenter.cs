/*
 * Restores the main window's panel sizes and editor font size from AppConfig and writes them back.
 * The font size is saved on every click of the size buttons, and the four panel sizes are saved
 * only when the window closes. Initialize reads each stored value as a double and applies it as a
 * pixel GridLength. It then subscribes the three handlers, so it must run once, before the window
 * closes.
 */
using FENVINEX.AppDesigner.DataTypes;
using FENVINEX.Interfaces;
using System.ComponentModel;
using System.Windows;

namespace FENVINEX.AppDesigner.Presenters
{
    public class LayoutPresenter : IInitialize
    {
        /// <summary>
        /// Calling this a second time adds each handler again, so one click would then step the
        /// font size twice.
        /// </summary>
        public void Initialize(object args)
        {
            GridLength gridLength = new GridLength(AppConfig.Instance.GetValueAsDouble("PinUsageHeight"));
            MainWindow.Instance.gridRowPinUsage.Height = gridLength;
            gridLength = new GridLength(AppConfig.Instance.GetValueAsDouble("ComponentsWidth"));
            MainWindow.Instance.gridColumnDefinitionComponents.Width = gridLength;
            gridLength = new GridLength(AppConfig.Instance.GetValueAsDouble("DocumentOutlineWidth"));
            MainWindow.Instance.gridColumnDefinitionDocumentOutline.Width = gridLength;
            gridLength = new GridLength(AppConfig.Instance.GetValueAsDouble("ExceptionsHeight"));
            MainWindow.Instance.gridRowDefinitionExceptions.Height = gridLength;
            MainWindow.Instance.Closing += MainWindowInstance_Closing;
            MainWindow.Instance.textEditor.FontSize = AppConfig.Instance.GetValueAsDouble("FontSize");
            MainWindow.Instance.buttonSizeMinus.Click += buttonSizeMinus_Click;
            MainWindow.Instance.buttonSizePlus.Click += buttonSizePlus_Click;
        }

        private void buttonSizeMinus_Click(object sender, RoutedEventArgs e)
        {
            // A font size must stay above zero, so the step that would reach it is not taken.
            if (MainWindow.Instance.textEditor.FontSize > 1)
                MainWindow.Instance.textEditor.FontSize -= 1;
            // The size is saved even when the guard left it unchanged, so the stored value matches
            // the editor after every click.
            AppConfig.Instance.SetValue("FontSize",MainWindow.Instance.textEditor.FontSize);
        }

        private void buttonSizePlus_Click(object sender, RoutedEventArgs e)
        {
            // No upper bound is checked; each click adds one point and stores the result at once.
            MainWindow.Instance.textEditor.FontSize += 1;
            AppConfig.Instance.SetValue("FontSize", MainWindow.Instance.textEditor.FontSize);
        }

        /// <summary>
        /// Only the grid sizes are saved here, because each button click has already stored the
        /// font size. Value is read without its unit, and Initialize turns it back into a pixel
        /// length.
        /// </summary>
        private void MainWindowInstance_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            AppConfig.Instance.SetValue("PinUsageHeight", MainWindow.Instance.gridRowPinUsage.Height.Value);
            AppConfig.Instance.SetValue("ComponentsWidth", MainWindow.Instance.gridColumnDefinitionComponents.Width.Value);
            AppConfig.Instance.SetValue("DocumentOutlineWidth", MainWindow.Instance.gridColumnDefinitionDocumentOutline.Width.Value);
            AppConfig.Instance.SetValue("ExceptionsHeight", MainWindow.Instance.gridRowDefinitionExceptions.Height.Value);
        }
    }
}
