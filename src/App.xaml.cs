using Serilog;
using JEVisControlCenter.Classes;
using System.IO;
using System.Windows;

namespace JEVisControlCenter
{
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            var defaults = new LaucherSettings();
            // The log file sits beside the default Settings.xml; the File sink creates the folder.
            string logFilePath = Path.Combine(Path.GetDirectoryName(defaults.SettingsPath), "app.log");
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Debug()
                .WriteTo.File(logFilePath)
                .CreateLogger();

            // A first start has no settings file yet and keeps the defaults until the first save.
            var settings = File.Exists(defaults.SettingsPath) ? LaucherSettings.Read(defaults.SettingsPath) : defaults;

            new MainWindow(JEVisControlCenter.Properties.Resources.ResourceManager, settings, logFilePath).Show();
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            Log.CloseAndFlush();
        }
    }
}
