using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Web;
using System.Web.Compilation;
using BeldeRen;
using BeldeRen.Utils;
using MimeKit;
using Xunit;

namespace Service.Tests
{
    /// <summary>
    /// The tests' database (elreno_service_test, loaded by database/load.sh when empty), the local mail servers
    /// (service/mail/start.sh when their ports are closed) and the service's SETTINGS, set through Globals.
    /// Every run makes its own rows and mail addresses, so runs repeat on the same database.
    /// </summary>
    public class ServiceFixture
    {
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", ".."));
        public readonly string Tag = DateTime.UtcNow.ToString("MMddHHmmss");
        public readonly string ServiceBox;

        public ServiceFixture()
        {
            // The library names its new rows with the site's page strings (HttpContext.GetGlobalResourceObject("BasePage", ...));
            // outside the site they come from site/App_GlobalResources (Mono's HttpContext keeps its provider factory in this field).
            typeof(HttpContext).GetField("provider_factory", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new SiteResources());
            Run("database/load.sh", "ELRENO_DB", "elreno_service_test");
            if (!Open(2525) || !Open(110))
                Run("service/mail/start.sh", null, null);
            ServiceBox = "service" + Tag + "@elreno.localhost";
            // Each setter updates an existing row; each getter first adds the row with its default when it is missing.
            string s = Globals.PopPassword + Globals.SmtpServer + Globals.PopServer + Globals.PopUserName + Globals.SenderEmail + Globals.TimeZoneID + Globals.SmtpAuthenticate + Globals.SendReminderDaysEarly;
            Globals.SmtpServer = "127.0.0.1";
            Globals.SmtpAuthenticate = "0";
            Globals.PopServer = "127.0.0.1";
            Globals.PopUserName = ServiceBox;
            Globals.SenderEmail = ServiceBox;
            Globals.PopPassword = "elreno-local";
            Globals.TimeZoneID = "UTC";
            Globals.SendReminderDaysEarly = 3;
        }

        static bool Open(int port)
        {
            try { using (new System.Net.Sockets.TcpClient("127.0.0.1", port)) return true; }
            catch { return false; }
        }

        static void Run(string script, string envName, string envValue)
        {
            var psi = new ProcessStartInfo("/bin/bash", Path.Combine(Root, script)) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            if (envName != null) psi.EnvironmentVariables[envName] = envValue;
            using (var p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0) throw new Exception(script + " failed: " + output);
            }
        }

        /// <summary>The mails delivered to an address (run/mail/maildir/address), waiting up to 20 s for at least count of them.</summary>
        public static List<MimeMessage> Mails(string address, int count = 1)
        {
            string dir = Path.Combine(Root, "run", "mail", "maildir", address.ToLowerInvariant());
            List<MimeMessage> mails = new List<MimeMessage>();
            for (int i = 0; i < 80; i++)
            {
                mails = new[] { "new", "cur" }.Select(d => Path.Combine(dir, d)).Where(Directory.Exists)
                    .SelectMany(Directory.GetFiles).OrderBy(f => f).Select(f => MimeMessage.Load(f)).ToList();
                if (mails.Count >= count) break;
                Thread.Sleep(250);
            }
            return mails;
        }

        public string Address(string name) { return name + Tag + "@elreno.localhost"; }
    }

    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture> { }

    /// <summary>
    /// The site's page strings (site/App_GlobalResources/*.resx) for HttpContext.GetGlobalResourceObject outside the site
    /// </summary>
    public class SiteResources : ResourceProviderFactory
    {
        public override IResourceProvider CreateGlobalResourceProvider(string classKey) { return new Provider(classKey); }
        public override IResourceProvider CreateLocalResourceProvider(string virtualPath) { return new Provider(virtualPath); }

        class Provider : IResourceProvider
        {
            readonly Hashtable m_Strings = new Hashtable();

            public Provider(string classKey)
            {
                string file = Path.Combine(ServiceFixture.Root, "site", "App_GlobalResources", classKey.Replace("Resources.", "") + ".resx");
                if (File.Exists(file))
                    using (var reader = new ResXResourceReader(file))
                        foreach (DictionaryEntry entry in reader) m_Strings[entry.Key] = entry.Value;
            }

            public object GetObject(string resourceKey, CultureInfo culture) { return m_Strings[resourceKey]; }
            public IResourceReader ResourceReader { get { return null; } }
        }
    }
}
