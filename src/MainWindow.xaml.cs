using JEVisControlCenter.Classes;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Controls;

namespace JEVisControlCenter
{
    /// <summary>
    /// Opens the dialogs and applies what they return to the settings, which it saves after each
    /// change.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly ResourceManager _rm;
        private readonly LaucherSettings _settings;
        private readonly string _logFilePath;

        public MainWindow(ResourceManager rm, LaucherSettings settings, string logFilePath)
        {
            _rm = rm;
            _settings = settings;
            _logFilePath = logFilePath;

            InitializeComponent();
            // Runs after InitializeComponent, which creates the buttons it labels.
            InitializeLocalisation();
            LoadServers();
        }

        private void InitializeLocalisation()
        {
            Title = _rm.GetString("strMainWindowTitle");
            buttonNewServer.Content = _rm.GetString("strMainWindowButtonNewServer");
            buttonEditServer.Content = _rm.GetString("strWindowEditServerTitle");
            buttonProxySettings.Content = _rm.GetString("strWindowProxySettingsTitle");
            buttonAppLog.Content = _rm.GetString("strAppLogWindowTitle");
        }

        /// <summary>
        /// Rebuilds the list from ServerList and selects SelectedServer.
        /// </summary>
        private void LoadServers()
        {
            // Each entry is parsed again, so the items are new objects after every save; a
            // malformed entry throws here.
            comboBoxServers.ItemsSource = _settings.ServerList.Cast<string>().Select(ServerClient.FromXml).ToList();
            comboBoxServers.SelectedIndex = _settings.SelectedServer;
        }

        private void SaveAndLoadServers()
        {
            // Saved first, so the file already matches what the rebuilt list shows.
            _settings.Save();
            LoadServers();
        }

        private void comboBoxServers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // -1 comes while the list is rebuilt; the same index comes from LoadServers itself.
            if (comboBoxServers.SelectedIndex < 0 || comboBoxServers.SelectedIndex == _settings.SelectedServer)
            {
                return;
            }
            // Saved at once, so the choice outlasts a restart.
            _settings.SelectedServer = comboBoxServers.SelectedIndex;
            _settings.Save();
        }

        // Window has a DialogResult property of its own, so the enum is named with its namespace.
        private Classes.DialogResult ShowEditServer(ServerClient server)
        {
            // The Owner keeps the dialog above the main window.
            var window = new WindowEditServer(_rm, server) { Owner = this };
            window.ShowDialog();
            return window.DialogResult;
        }

        private void buttonNewServer_Click(object sender, RoutedEventArgs e)
        {
            var server = new ServerClient();
            if (ShowEditServer(server) == Classes.DialogResult.OK)
            {
                _settings.ServerList.Add(server.ToXml());
                // The new entry is last, so this selects it; the rebuild then makes the same
                // index, which SelectionChanged ignores.
                _settings.SelectedServer = _settings.ServerList.Count - 1;
                SaveAndLoadServers();
            }
        }

        private void buttonEditServer_Click(object sender, RoutedEventArgs e)
        {
            // -1 when nothing is selected, as with an empty list.
            int index = comboBoxServers.SelectedIndex;
            if (index < 0)
            {
                return;
            }
            var server = (ServerClient)comboBoxServers.SelectedItem;
            switch (ShowEditServer(server))
            {
                case Classes.DialogResult.OK:
                    // ServerList is rewritten only on OK, so a cancelled edit never reaches the
                    // file.
                    _settings.ServerList[index] = server.ToXml();
                    SaveAndLoadServers();
                    break;
                case Classes.DialogResult.Delete:
                    _settings.ServerList.RemoveAt(index);
                    // The first remaining entry is selected, whichever one was removed.
                    _settings.SelectedServer = 0;
                    SaveAndLoadServers();
                    break;
            }
        }

        private void buttonProxySettings_Click(object sender, RoutedEventArgs e)
        {
            // The dialog writes into the settings' own proxy object.
            var window = new WindowProxySettings(_rm, _settings.Proxy) { Owner = this };
            window.ShowDialog();
            if (window.DialogResult == Classes.DialogResult.OK)
            {
                // The file is written only on OK.
                _settings.Save();
            }
        }

        private void buttonAppLog_Click(object sender, RoutedEventArgs e)
        {
            new WindowAppLog(_rm, _logFilePath) { Owner = this }.ShowDialog();
        }
    }
}
