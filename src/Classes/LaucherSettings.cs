using System;
using System.Collections.Specialized;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace JEVisControlCenter.Classes
{
    /// <summary>
    /// XmlSerializer writes every public read/write property that has no ShouldSerialize method
    /// saying otherwise, so a new property added here is saved and read without further changes.
    /// </summary>
    public class LaucherSettings
    {
        public string SettingsPath { get; set; }
        public Proxy Proxy { get; set; }

        public VersionStatus Status { get; set; }

        public bool ExpertSettings { get; set; }
        public string SelectedLanguage { get; set; }
        public int LogLevel { get; set; }
        /// <summary>
        /// Never written in plain text: Save writes UserPasswordProtected instead. A UserPassword
        /// element in an older file is still read.
        /// </summary>
        public string UserPassword { get; set; }
        public bool ShouldSerializeUserPassword() => false;

        /// <summary>
        /// UserPassword encrypted with DPAPI for the current Windows user, as Base64. An empty
        /// password is not written.
        /// </summary>
        public string UserPasswordProtected
        {
            get => Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(UserPassword), null, DataProtectionScope.CurrentUser));
            set => UserPassword = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(value), null, DataProtectionScope.CurrentUser));
        }
        public bool ShouldSerializeUserPasswordProtected() => !String.IsNullOrEmpty(UserPassword);

        public string UserName { get; set; }

        public int SelectedServer { get; set; }

        public StringCollection ServerList { get; set; }

        public bool CloseOnJEVisStart { get; set; }

        public bool CreateNewWindow { get; set; }
        public bool UseShellExecute { get; set; }

        /// <summary>
        /// XmlSerializer calls this constructor before filling properties, so an element missing
        /// from the file keeps the default set here.
        /// </summary>
        public LaucherSettings()
        {
            SettingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "JEVisLauncher",
                "Settings.xml");
            Proxy = new Proxy();
            Status = new VersionStatus();
            ExpertSettings = false;
            var culture = System.Globalization.CultureInfo.InstalledUICulture;


            // Matches on the English name of the installed UI culture, e.g. "German (Germany)". If
            // no name matches, SelectedLanguage stays null.
            if (culture.EnglishName.Contains("German")) SelectedLanguage = "German";
            else if (culture.EnglishName.Contains("Ukrainian")) SelectedLanguage = "Ukrainian";
            else if (culture.EnglishName.Contains("Thai")) SelectedLanguage = "Thai";
            else if (culture.EnglishName.Contains("Russian")) SelectedLanguage = "Russian";
            else if (culture.EnglishName.Contains("English")) SelectedLanguage = "English";


            LogLevel = 0;
            UserName = String.Empty;
            UserPassword = String.Empty;
            SelectedServer = 0;
            ServerList = new StringCollection();
            CloseOnJEVisStart = true;
            CreateNewWindow = false;
            UseShellExecute = false;
        }

        public void Save()
        {
            // FileMode.Create replaces an existing file, so each save overwrites the previous
            // settings completely. The folder is created first, as a new user has none yet.
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsPath));
            using (var stream = new FileStream(SettingsPath, FileMode.Create, FileAccess.Write))
            {
                using (var writer = new StreamWriter(stream))
                {
                    var serializer = new XmlSerializer(typeof(LaucherSettings));
                    serializer.Serialize(writer, this);
                }
            }
        }

        public static LaucherSettings Read(string settingsPath)
        {
            using (var reader = new StreamReader(settingsPath))
            {
                var serializer = new XmlSerializer(typeof(LaucherSettings));
                // Returns null if the root element does not deserialize to LaucherSettings.
                return serializer.Deserialize(reader) as LaucherSettings;
            }
        }

        public void Reset()
        {
            Proxy = new Proxy();
            Status = new VersionStatus();
            ExpertSettings = false;
            // Unlike the constructor, this ignores the system UI language and always selects
            // English.
            SelectedLanguage = "English";
            LogLevel = 0;
            UserName = String.Empty;
            UserPassword = String.Empty;
            SelectedServer = 0;
            ServerList = new StringCollection();
            CloseOnJEVisStart = true;
            CreateNewWindow = false;
            UseShellExecute = false;
            // SettingsPath is also reset, so a later Save writes to the default file in the
            // application data folder.
            SettingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "JEVisLauncher",
                "Settings.xml");
        }
    }
}
