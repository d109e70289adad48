/*
 * Main window that exposes itself through a static Instance so presenters can reach its controls.
 * On load it builds the running application from an embedded flow definition and the stored app
 * config, and writes its log next to the executable.
 */
using System.IO;
using System.Windows;
using FENVINEX.AppDesigner.DataTypes;
using FENVINEX.AppDesigner.Logic;
using FENVINEX.AppDesigner.Presenters;
using FENVINEX.AppDesigner.Properties;
using System.Reflection;

namespace FENVINEX.AppDesigner
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public static MainWindow Instance { get; private set; }

        #region Constructors

        public MainWindow()
        {
            this.InitializeComponent();

            // Instance is set only after InitializeComponent, so presenters that read it must be
            // created after the window is constructed.
            Instance = this;
        }

        #endregion

        #region Event handling

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The log path is derived from the entry assembly's directory, not from the current
            // working directory.
            FileInfo fileInfo = new FileInfo(Assembly.GetEntryAssembly().Location);
            var appPath = fileInfo.DirectoryName;
            var logFile = System.IO.Path.Combine(appPath, "FENVINEX.AppDesigner.log");

            AppBuilder appBuilder = new AppBuilder(logFile, AppBuilder.LogLevels.All);
            appBuilder.LoadFlowsFromString(Properties.Resources.FENVINEX_AppDesigner);

            AppConfig appConfig = new AppConfigHandler().GetAppConfig();
            appBuilder.BuildApp(appConfig, appConfig);
        }

        #endregion
    }
}
