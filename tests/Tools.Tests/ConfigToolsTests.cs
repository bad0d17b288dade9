using System;
using System.IO;
using System.Xml;
using BeldeRen.Utils;
using Xunit;

namespace Tools.Tests
{
    public class ConfigToolsTests
    {
        const string Settings = "<configuration><appSettings>" +
            "<add key=\"LicenseKey\" value=\"ABCDEFGHIJKLMNOPQRST\" /><add key=\"DBConnection\" value=\"\" />" +
            "</appSettings></configuration>";
        const string Connection = "Data Source=127.0.0.1,14330;Initial Catalog=elreNo;User ID=sa;Password=pw";

        // The tools name their files as BaseDirectory + file name, as when started from their folder; the test
        // runner's domain has no trailing separator on BaseDirectory, so each test runs in a domain that has.
        static void InToolFolder(CrossAppDomainDelegate test)
        {
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
            setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            AppDomain domain = AppDomain.CreateDomain("tool", null, setup);
            try { domain.DoCallBack(test); }
            finally { AppDomain.Unload(domain); }
        }

        static string SavedValue(string file, string key)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            return doc.SelectSingleNode("configuration/appSettings/add[@key='" + key + "']").Attributes["value"].Value;
        }

        [Fact]
        public void NotifyConfigSavesConnectionStringThatGlobalsReads()
        {
            InToolFolder(NotifyConfigJob);
        }

        static void NotifyConfigJob()
        {
            string file = AppDomain.CurrentDomain.BaseDirectory + "elreNoNotification.exe.config";
            File.WriteAllText(file, Settings);

            new elreNoNotifyConfig.Config().ConnectionString = Connection;

            string saved = SavedValue(file, "DBConnection");
            Assert.DoesNotContain("elreNo", saved);
            Assert.Equal(Connection, Globals.Decrypt(saved));
            Assert.Equal(Connection, new elreNoNotifyConfig.Config().ConnectionString);
        }

        [Fact]
        public void TSConfigSavesConnectionStringIntoTheSitesWebConfigThatGlobalsReads()
        {
            InToolFolder(TSConfigJob);
        }

        static void TSConfigJob()
        {
            string file = AppDomain.CurrentDomain.BaseDirectory + "../web.config";
            File.WriteAllText(file, Settings);

            new TSConfig.Config().ConnectionString = Connection;

            Assert.Equal(Connection, Globals.Decrypt(SavedValue(file, "DBConnection")));
            Assert.Equal(Connection, new TSConfig.Config().ConnectionString);
        }
    }
}
