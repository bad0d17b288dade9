using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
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

        [Fact]
        public void TSConfigBacksUpAndRestoresTheDatabase()
        {
            InToolFolder(TSConfigBackupRestoreJob);
        }

        // A database of this test's own; pooling off, since RESTORE ends the sessions on the database.
        const string TestDb = "Data Source=127.0.0.1,14330;Initial Catalog=elreno_tools_test;User ID=sa;Password=sa;Pooling=false";

        static object Sql(string text)
        {
            using (SqlConnection conn = new SqlConnection(TestDb))
            using (SqlCommand cmd = new SqlCommand(text, conn))
            {
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }

        // Mono's Environment.SetEnvironmentVariable leaves the process environment, which libX11 reads, as it was.
        [System.Runtime.InteropServices.DllImport("libc")]
        static extern int setenv(string name, string value, int overwrite);

        [System.Runtime.InteropServices.DllImport("libX11")]
        static extern IntPtr XOpenDisplay(IntPtr name);

        static void TSConfigBackupRestoreJob()
        {
            File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + "../web.config", Settings);
            new TSConfig.Config().ConnectionString = TestDb;
            try { Sql("DROP TABLE TOOL_ROW"); } catch (SqlException) { }
            Sql("CREATE TABLE TOOL_ROW (ID int, NAME nvarchar(20))");
            Sql("INSERT INTO TOOL_ROW (ID, NAME) VALUES (1, 'before')");
            string folder = Path.Combine(Path.GetTempPath(), "elreno_tools_test_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "elreNo.bak");

            // The buttons' handlers show a file dialog and a message box: they need a display (a private Xvfb that
            // ends with its last client, this process, where there is none).
            if (Environment.GetEnvironmentVariable("DISPLAY") == null)
            {
                string display = ":" + (200 + Process.GetCurrentProcess().Id % 300);
                Process.Start(new ProcessStartInfo("sh", "-c 'exec Xvfb " + display + " -terminate -screen 0 1024x768x24 >/dev/null 2>&1 </dev/null'") { UseShellExecute = false });
                System.Threading.Thread.Sleep(1500);
                setenv("DISPLAY", display, 1);
                // Held open to the end: WinForms opens and closes a connection first, which would end the server.
                Assert.NotEqual(IntPtr.Zero, XOpenDisplay(IntPtr.Zero));
            }
            TSConfig.TSConfig tool = new TSConfig.TSConfig();
            try
            {
                Assert.Equal("Database backed up successfully", Click(tool, "buttonBackupDatabase_Click", "saveFileDialog1", file));
                Assert.True(File.Exists(file));
                Sql("UPDATE TOOL_ROW SET NAME = 'after' WHERE ID = 1");
                Assert.Equal("Database restored successfully", Click(tool, "buttonRestoreDatabase_Click", "openFileDialog1", file));
                Assert.Equal("before", Sql("SELECT NAME FROM TOOL_ROW WHERE ID = 1"));
            }
            finally
            {
                tool.Dispose();
                Directory.Delete(folder, true);
            }
        }

        // Runs a button's handler; inside its dialogs' loop a timer answers the file dialog with file and closes the
        // message box, whose text is returned (through Mono's WinForms private members). As a user, it first goes to
        // the file's folder: the dialog opens in the folder that ~/.mono/mwf_config remembers, which may be gone (its
        // save button then shows a warning from inside the timer's tick, which no later tick closes).
        static string Click(TSConfig.TSConfig tool, string handler, string dialog, string file)
        {
            const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
            FileDialog fileDialog = (FileDialog)typeof(TSConfig.TSConfig).GetField(dialog, Private).GetValue(tool);
            string message = null;
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                {
                    if (!form.Visible) continue;
                    FieldInfo text = form.GetType().GetField("msgbox_text", Private);
                    if (text != null)
                    {
                        message = (string)text.GetValue(form);
                        form.Close();
                    }
                    else
                    {
                        object view = typeof(FileDialog).GetField("mwfFileView", Private).GetValue(fileDialog);
                        if ((string)view.GetType().GetProperty("CurrentRealFolder").GetValue(view) != Path.GetDirectoryName(file))
                        {
                            view.GetType().GetMethod("ChangeDirectory", new[] { typeof(object), typeof(string) }).Invoke(view, new object[] { null, Path.GetDirectoryName(file) });
                            continue;
                        }
                        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Private).GetValue(fileDialog)).Text = file;
                        typeof(FileDialog).GetMethod("OnClickOpenSaveButton", Private).Invoke(fileDialog, new object[] { null, EventArgs.Empty });
                    }
                }
            };
            timer.Start();
            try { typeof(TSConfig.TSConfig).GetMethod(handler, Private).Invoke(tool, new object[] { null, EventArgs.Empty }); }
            finally { timer.Dispose(); }
            return message;
        }
    }
}
