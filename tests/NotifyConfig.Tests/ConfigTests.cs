using System;
using System.IO;
using System.Xml;
using Xunit;

namespace NotifyConfig.Tests
{
    public class ConfigTests
    {
        static string ConfigFile
        {
            get { return AppDomain.CurrentDomain.BaseDirectory + "elreNoNotification.exe.config"; }
        }

        static string SavedValue(string key)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(ConfigFile);
            return doc.SelectSingleNode("configuration/appSettings/add[@key='" + key + "']").Attributes["value"].Value;
        }

        [Fact]
        public void ConnectionStringIsSavedEncryptedAndReadBack()
        {
            File.WriteAllText(ConfigFile, "<configuration><appSettings>" +
                "<add key=\"LicenseKey\" value=\"ABCDEFGHIJKLMNOPQRST\" /><add key=\"DBConnection\" value=\"\" />" +
                "</appSettings></configuration>");
            const string cs = "Data Source=127.0.0.1,14330;Initial Catalog=elreNo;User ID=sa;Password=pw";

            new elreNoNotifyConfig.Config().ConnectionString = cs;

            string saved = SavedValue("DBConnection");
            Assert.DoesNotContain("elreNo", saved);
            Assert.Equal(cs, elreNoNotifyConfig.Config.Decrypt(saved));
            Assert.Equal(cs, new elreNoNotifyConfig.Config().ConnectionString);
        }
    }
}
