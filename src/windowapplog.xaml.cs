using Serilog;
using System;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Microsoft.Win32;

namespace JEVisControlCenter
{
    public partial class WindowAppLog : Window
    {
        private readonly ResourceManager _rm;
        private readonly string _logFilePath;

        public WindowAppLog(ResourceManager rm, string logFilePath)
        {
            _rm = rm;
            _logFilePath = logFilePath;
            InitializeComponent();
            InitializeLocalisation();
            textBlockFilePath.Text = _logFilePath;
            LoadLog();
        }

        private void InitializeLocalisation()
        {
            Title = _rm.GetString("strAppLogWindowTitle") ?? "App Log";
            buttonRefresh.Content = _rm.GetString("strRefresh") ?? "Refresh";
            buttonOpenInEditor.Content = _rm.GetString("strOpenInEditor") ?? "Open in Editor";
            buttonSaveCopy.Content = _rm.GetString("strSaveCopy") ?? "Save Copy";
            buttonClearLog.Content = _rm.GetString("strClearLog") ?? "Clear Log";
            buttonClose.Content = _rm.GetString("strClose") ?? "Close";
        }

        /// <summary>
        /// Rebuilds the view from scratch on every call, so Refresh and Clear Log show the file as
        /// it is now, not appended to the old view.
        /// </summary>
        private void LoadLog()
        {
            // Clear existing content
            richTextBoxLog.Document.Blocks.Clear();

            // Any read failure, such as a missing file or denied access, is shown as a red message
            // in the view instead of propagating out of the constructor or the click handler.
            try
            {
                // Open with read/write share so we do not lock against the running log writer.
                using (var fs = new FileStream(_logFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var reader = new StreamReader(fs))
                {
                    // All lines go into one zero-margin paragraph so they sit flush, with no
                    // paragraph spacing between them.
                    var paragraph = new Paragraph { Margin = new Thickness(0) };

                    string? line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // ReadLine strips the line ending, so "\n" is added back to keep one log
                        // line per displayed line.
                        Run run = new Run(line + "\n");
                        // Color-code by log level indicator.
                        run.Foreground = GetBrushForLine(line);
                        paragraph.Inlines.Add(run);
                    }

                    richTextBoxLog.Document.Blocks.Add(paragraph);
                }
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Could not read app log file {Path}.", _logFilePath);
                Paragraph errorParagraph = new Paragraph(new Run("Could not read log file: " + ex.Message));
                errorParagraph.Foreground = System.Windows.Media.Brushes.Red;
                richTextBoxLog.Document.Blocks.Add(errorParagraph);
            }

            // Runs on both the success and the error path, so the newest entries or the error
            // message are in view.
            richTextBoxLog.ScrollToEnd();
        }

        // Returns a brush for a log line based on the Serilog level token it contains
        // (e.g. "[ERR]", "[WRN]", "[DBG]").
        private static SolidColorBrush GetBrushForLine(string line)
        {
            // Checked in order of severity, so a line holding both "[ERR]" and "[WRN]" is shown
            // red. A line with no known token gets the system text color.
            if (line.Contains("[ERR]")) return System.Windows.Media.Brushes.Red;
            if (line.Contains("[WRN]")) return new SolidColorBrush(System.Windows.Media.Colors.DarkOrange);
            if (line.Contains("[DBG]")) return new SolidColorBrush(System.Windows.Media.Colors.Gray);
            return new SolidColorBrush(System.Windows.SystemColors.ControlTextColor);
        }

        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            LoadLog();
        }

        private void buttonOpenInEditor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // UseShellExecute hands the path to the shell, which opens it with whatever
                // program is associated with the file's extension.
                Process.Start(new ProcessStartInfo(_logFilePath) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Could not open log file in default editor: {Path}.", _logFilePath);
            }
        }

        private void buttonSaveCopy_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new SaveFileDialog
            {
                Title = _rm.GetString("strSaveCopy") ?? "Save Copy",
                FileName = Path.GetFileName(_logFilePath),
                Filter = "Log files (*.log;*.txt)|*.log;*.txt|All files (*.*)|*.*",
                DefaultExt = ".log"
            };

            if (dialog.ShowDialog(this) != true)
            {
                return;
            }

            try
            {
                // overwrite is true because the save dialog has already let the user confirm
                // replacing an existing file.
                File.Copy(_logFilePath, dialog.FileName, overwrite: true);
                Log.Information("App log copied to {Dest}.", dialog.FileName);
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Could not save log copy to {Dest}.", dialog.FileName);
                System.Windows.MessageBox.Show(ex.Message,
                    _rm.GetString("strWarning") ?? "Warning",
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Warning);
            }
        }

        private void buttonClearLog_Click(object sender, RoutedEventArgs e)
        {
            var result = System.Windows.MessageBox.Show(this,
                _rm.GetString("strClearLogQuestion") ?? "Do you really want to clear the log file?",
                _rm.GetString("strClearLog") ?? "Clear Log",
                System.Windows.MessageBoxButton.YesNo,
                System.Windows.MessageBoxImage.Warning,
                System.Windows.MessageBoxResult.No);

            // Only an explicit Yes clears the file. Closing the box or pressing No, which is the
            // default button, does nothing.
            if (result != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }

            try
            {
                // Truncate without deleting the file.
                File.WriteAllText(_logFilePath, string.Empty);
                // Written after the truncation, so this entry is not wiped with the rest.
                Log.Information("App log cleared by user.");
                // Reloads so the view no longer shows the old content.
                LoadLog();
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Could not clear log file {Path}.", _logFilePath);
                System.Windows.MessageBox.Show(ex.Message,
                    _rm.GetString("strWarning") ?? "Warning",
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Warning);
            }
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
