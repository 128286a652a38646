using Serilog;
using JEVisControlCenter.Classes;
using System;
using System.Resources;
using System.Windows;

namespace JEVisControlCenter
{
    /// <summary>
    /// Interaktionslogik für windowproxysettings.xaml
    /// </summary>
    public partial class WindowProxySettings : Window
    {
        private readonly ResourceManager _rm;

        /// <summary>
        /// This property is not Window.DialogResult. The caller reads it after the dialog closes.
        /// </summary>
        public DialogResult DialogResult { get; set; }

        private Proxy _proxy;

        public WindowProxySettings(ResourceManager rm, Proxy proxy)
        {
            _rm = rm;

            InitializeComponent();
            InitializeLocalisation();

            // Cancel is the default, so closing the window without a button leaves the caller's
            // proxy untouched.
            DialogResult = DialogResult.Cancel;

            _proxy = proxy;

            checkBoxUseSystemProxies.IsChecked = proxy.UseSystemProxy;
            textBoxAddress.Text = proxy.Address;
            integerUpDownPort.Value = proxy.Port;

        }

        private void InitializeLocalisation()
        {

            Title = _rm.GetString("strWindowProxySettingsTitle");
            checkBoxUseSystemProxies.Content = _rm.GetString("strWindowProxySettingsUseSystemProxies");
            labelAddress.Content = _rm.GetString("strWindowProxySettingsAddress");
            labelPort.Content = _rm.GetString("strWindowProxySettingsPort");
            buttonCancel.Content = _rm.GetString("strWindowProxySettingsButtonCancel");
            buttonSave.Content = _rm.GetString("strWindowProxySettingsButtonSave");
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {

            bool validAddress = Server.IsValidHttpAddress(textBoxAddress.Text);
            bool useSystemProxy = checkBoxUseSystemProxies.IsChecked ?? false;

            // A checked system proxy is accepted even with an invalid address. In that case the
            // address and port are stored as typed.
            if (validAddress || useSystemProxy)
            {
                _proxy.UseSystemProxy = useSystemProxy;
                _proxy.Address = textBoxAddress.Text;
                _proxy.Port = integerUpDownPort.Value;

                Log.Information("Proxy settings saved: UseSystem={UseSystem}, Address={Address}, Port={Port}.",
                    useSystemProxy, _proxy.Address, _proxy.Port);
                DialogResult = DialogResult.OK;
                Close();
            }
            else                
            {
                Log.Warning("Invalid proxy address entered: {Address}; proxy reset to disabled.", textBoxAddress.Text);
                System.Windows.MessageBox.Show(this, _rm.GetString("strInvalidProxyAddress"),
                    _rm.GetString("strWarning"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning,
                    MessageBoxResult.OK);

                // An invalid manual address never stays in the settings. The proxy is disabled and
                // cleared to an empty address and port 0.
                _proxy.UseSystemProxy = false;
                _proxy.Address = String.Empty;
                _proxy.Port = 0;

                // Reports OK even after the reset, so the caller applies the cleared proxy rather
                // than discarding it.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Log.Debug("Proxy settings dialog cancelled.");
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
