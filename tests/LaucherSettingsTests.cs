using System;
using System.Linq;
using System.IO;
using JEVisControlCenter.Classes;
using Xunit;

namespace JEVisControlCenter.Tests
{
    public class LaucherSettingsTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public LaucherSettingsTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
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
                UserPassword = "secret",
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
            Assert.NotNull(read.Status);
            Assert.True(read.ExpertSettings);
            Assert.Equal("Thai", read.SelectedLanguage);
            Assert.Equal(3, read.LogLevel);
            Assert.Equal("user", read.UserName);
            Assert.Equal("secret", read.UserPassword);
            Assert.Equal(1, read.SelectedServer);
            Assert.Equal(new[] { "first", "second" }, read.ServerList.Cast<string>());
            Assert.False(read.CloseOnJEVisStart);
            Assert.True(read.CreateNewWindow);
            Assert.True(read.UseShellExecute);
        }

        [Fact]
        public void ResetBringsBackTheDefaults()
        {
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
            File.WriteAllText(path, "<LaucherSettings><UserName>user</UserName></LaucherSettings>");

            var read = LaucherSettings.Read(path);

            Assert.Equal("user", read.UserName);
            Assert.Equal(new LaucherSettings().SettingsPath, read.SettingsPath);
            Assert.NotNull(read.Proxy);
            Assert.Empty(read.ServerList);
            Assert.True(read.CloseOnJEVisStart);
        }
    }
}
