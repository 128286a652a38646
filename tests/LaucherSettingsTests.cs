using System;
using System.Linq;
using System.IO;
using JEVisControlCenter.Classes;
using Xunit;

namespace JEVisControlCenter.Tests
{
    public class LaucherSettingsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own random folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public LaucherSettingsTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // Recursive, so the subfolder made by SaveCreatesAMissingFolder goes too.
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void SaveThenReadGivesBackEveryField()
        {
            var settings = new LaucherSettings
            {
                SettingsPath = Path.Combine(_folder, "Settings.xml"),
                Proxy = new Proxy { UseSystemProxy = true, Address = "http://proxy.local", Port = 3128 },
                ExpertSettings = true,
                SelectedLanguage = "Thai",
                LogLevel = 3,
                UserName = "user",
                SelectedServer = 1,
                CloseOnJEVisStart = false,
                CreateNewWindow = true,
                UseShellExecute = true
            };
            settings.ServerList.Add("first");
            settings.ServerList.Add("second");

            settings.Save();
            var read = LaucherSettings.Read(settings.SettingsPath);

            Assert.Equal(settings.SettingsPath, read.SettingsPath);
            Assert.True(read.Proxy.UseSystemProxy);
            Assert.Equal("http://proxy.local", read.Proxy.Address);
            Assert.Equal(3128, read.Proxy.Port);
            // Status was not set above; this checks it is not null after the round trip.
            Assert.NotNull(read.Status);
            Assert.True(read.ExpertSettings);
            Assert.Equal("Thai", read.SelectedLanguage);
            Assert.Equal(3, read.LogLevel);
            Assert.Equal("user", read.UserName);
            Assert.Equal(1, read.SelectedServer);
            Assert.Equal(new[] { "first", "second" }, read.ServerList.Cast<string>());
            Assert.False(read.CloseOnJEVisStart);
            Assert.True(read.CreateNewWindow);
            Assert.True(read.UseShellExecute);
        }

        [Fact]
        public void ResetBringsBackTheDefaults()
        {
            // SettingsPath is changed too, to check that Reset brings back the path as well as the
            // user fields.
            var settings = new LaucherSettings { SettingsPath = "elsewhere.xml", SelectedLanguage = "German", UserName = "user" };
            settings.ServerList.Add("server");

            settings.Reset();

            Assert.Equal(new LaucherSettings().SettingsPath, settings.SettingsPath);
            Assert.Equal("English", settings.SelectedLanguage);
            Assert.Equal(string.Empty, settings.UserName);
            Assert.Empty(settings.ServerList);
        }

        [Fact]
        public void ReadKeepsTheDefaultsOfMissingElements()
        {
            var path = Path.Combine(_folder, "Partial.xml");
            // A file with only two elements; the password here is plain text, and Read gives it
            // back as written.
            File.WriteAllText(path, "<LaucherSettings><UserName>user</UserName><UserPassword>old</UserPassword></LaucherSettings>");

            var read = LaucherSettings.Read(path);

            Assert.Equal("user", read.UserName);
            Assert.Equal("old", read.UserPassword);
            Assert.Equal(new LaucherSettings().SettingsPath, read.SettingsPath);
            Assert.NotNull(read.Proxy);
            Assert.Empty(read.ServerList);
            // CloseOnJEVisStart defaults to true, so a missing element must not read as false.
            Assert.True(read.CloseOnJEVisStart);
        }
    
        [WindowsFact]
        public void SaveWritesThePasswordEncryptedAndReadGivesItBack()
        {
            var settings = new LaucherSettings { SettingsPath = Path.Combine(_folder, "Settings.xml"), UserPassword = "secret" };

            settings.Save();

            // Checks only that the plain text is absent; the stored form is not checked.
            Assert.DoesNotContain("secret", File.ReadAllText(settings.SettingsPath));
            Assert.Equal("secret", LaucherSettings.Read(settings.SettingsPath).UserPassword);
        }

        [Fact]
        public void ServerClientSurvivesSaveAndReadInServerList()
        {
            // Name holds every XML special character, Address an & in a query, and ConfigToken
            // paired and bare carriage returns, which XML reading turns into \n unless ToXml wrote
            // them as references.
            var server = new ServerClient
            {
                Name = "a;b <c> & \"d\"",
                Address = "http://server.local/?x=1&y=2",
                ConfigToken = "line\r\nbreak\r",
                Port = 8000,
                Timeout = 30,
                ReadWriteTimeout = 60
            };
            var settings = new LaucherSettings { SettingsPath = Path.Combine(_folder, "Settings.xml") };
            settings.ServerList.Add(server.ToXml());

            settings.Save();
            // The entry is XML stored as text inside the settings XML, so it is escaped twice and
            // must still come back whole.
            var read = ServerClient.FromXml(LaucherSettings.Read(settings.SettingsPath).ServerList[0]);

            Assert.Equal(server.Name, read.Name);
            Assert.Equal(server.Address, read.Address);
            Assert.Equal(server.ConfigToken, read.ConfigToken);
            Assert.Equal(8000, read.Port);
            Assert.Equal(30, read.Timeout);
            Assert.Equal(60, read.ReadWriteTimeout);
        }

        [Fact]
        public void SaveCreatesAMissingFolder()
        {
            // The new subfolder does not exist before Save.
            var settings = new LaucherSettings { SettingsPath = Path.Combine(_folder, "new", "Settings.xml"), UserName = "user" };

            settings.Save();

            Assert.Equal("user", LaucherSettings.Read(settings.SettingsPath).UserName);
        }
    }

    /// <summary>
    /// A fact that runs only on Windows, where DPAPI is.
    /// </summary>
    public sealed class WindowsFactAttribute : FactAttribute
    {
        public WindowsFactAttribute()
        {
            // Setting Skip makes xUnit report the test as skipped instead of running it.
            if (!OperatingSystem.IsWindows()) Skip = "DPAPI exists only on Windows.";
        }
    }
}
