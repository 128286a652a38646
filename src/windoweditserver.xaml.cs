using Serilog;
using JEVisControlCenter.Classes;
using System.Resources;
using System.Windows;


namespace JEVisControlCenter
{
    /// <summary>
    /// Interaktionslogik für WindowEditServer.xaml
    /// </summary>
    public partial class WindowEditServer : Window
    {
        private ServerClient _server;

        /// <summary>
        /// This property is not Window.DialogResult. The caller reads it to tell Save, Delete and
        /// Cancel apart.
        /// </summary>
        public DialogResult DialogResult { get; set; }

        private readonly ResourceManager _rm;
     
        public WindowEditServer(ResourceManager rm, ServerClient server)
        {
            _rm = rm;
            _server = server;

            InitializeComponent();
            InitializeLocalisation();
            
            textBoxName.Text = server.Name;
            textBoxAddress.Text = server.Address;
            textBoxConfigToken.Text = server.ConfigToken;
            numericUpDownPort.Value = server.Port;
            numericUpDownTimeout.Value = server.Timeout;
            numericUpDownRWTimeout.Value = server.ReadWriteTimeout;

            // Set as the default so closing with the title bar button counts as Cancel.
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeLocalisation()
        {
            Title = _rm.GetString("strWindowEditServerTitle");
            labelName.Content = _rm.GetString("strWindowEditServerLabelName");
            labelAddress.Content = _rm.GetString("strWindowEditServerLabelAddress");
            labelConfigToken.Content = _rm.GetString("strWindowEditServerLabelConfigCode");
            labelPort.Content = _rm.GetString("strWindowEditServerLabelPort");
            labelTimeout.Content = _rm.GetString("strWindowEditServerLabelTimeout");
            labelReadWriteTimeout.Content = _rm.GetString("strWindowEditServerLabelReadWriteTimeout");
            buttonDelete.Content = _rm.GetString("strWindowEditServerButtonDelete");
            buttonCancel.Content = _rm.GetString("strWindowEditServerButtonCancel");
            buttonSave.Content = _rm.GetString("strWindowEditServerButtonSave");
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            Log.Information("Server entry deleted: Name={Name}.", _server.Name);
            // The server object is left untouched here. Acting on Delete is left to the caller.
            DialogResult = DialogResult.Delete;
            Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Log.Debug("Edit server dialog cancelled.");
            DialogResult = DialogResult.Cancel;
            Close();
        }
        
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            // The passed-in server is written only when the address passes the check. On failure
            // the dialog stays open and no field of the server changes.
            if(Server.IsValidHttpAddress(textBoxAddress.Text)==true)
            {
                // All six fields are copied together, so a save never leaves the server half
                // updated.
                _server.Name = textBoxName.Text;
                _server.Address = textBoxAddress.Text;
                _server.ConfigToken = textBoxConfigToken.Text;
                _server.Port = numericUpDownPort.Value;
                _server.Timeout = numericUpDownTimeout.Value;
                _server.ReadWriteTimeout = numericUpDownRWTimeout.Value;

                Log.Information("Server entry saved: Name={Name}, Address={Address}, Port={Port}.",
                    _server.Name, _server.Address, _server.Port);
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                Log.Warning("Invalid server address entered: {Address}.", textBoxAddress.Text);
                System.Windows.MessageBox.Show(this, _rm.GetString("strInvalidServerAddress") + " " + textBoxAddress.Text,
                    _rm.GetString("strWarning"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning,
                    MessageBoxResult.OK);
            }
        }
    }
}
