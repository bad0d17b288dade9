/*
 * Runs BrivaRex.License against a licence store in a fresh temp folder for each test instance. The
 * constructor sets that folder as SKCLNET.LFile's static StoreFolder before any License is made,
 * and Dispose deletes it recursively afterwards. One test starts from an empty store. The other
 * first writes an already expired demo entry through LFile and checks what License makes of it.
 * Each test releases the licence lock in finally, so a failed assertion leaves no lock behind.
 */
using System;
using System.IO;
using BrivaRex;
using Xunit;

namespace BeldeRen.Tests
{
    /// <summary>
    /// The demo licence that BrivaRex.License makes when none is stored, as License and Login
    /// report it. Each test keeps its licence store in a folder of its own.
    /// </summary>
    public class LicenceTests : IDisposable
    {
        readonly string m_Folder = Path.Combine(Path.GetTempPath(), "beldeRenLicTest" + Guid.NewGuid().ToString("N"));

        public LicenceTests()
        {
            // xUnit makes a new instance for every test, so each test gets its own Guid-named
            // folder; the setting is static and must come before the License constructor runs.
            SKCLNET.LFile.StoreFolder = m_Folder;
        }

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        [Fact]
        public void NewInstallGetsTenDayDemo()
        {
            License licence = new License("beldeRenTest");
            try
            {
                Assert.Equal(SystemType.Demo, licence.Type);
                Assert.Equal(10, licence.DemoPeriod);
                Assert.Equal(1, licence.RegisteredUsers);
                Assert.Equal(SystemStatus.Licensed, licence.Status);
                Assert.Contains("evaluation period of 10 days", licence.SystemMessage);
                // An empty code here, set against the LICENSEFAIL codes in the expired case, marks
                // a status that lets sign-in go ahead.
                Assert.Equal("", BeldeRen.Login.GetLicenseStatus(licence.Status, false));
            }
            finally
            {
                licence.ReleaseLock();
            }
        }

        [Fact]
        public void DemoThatRanOutRefusesLogin()
        {
            // The stored demo ran out yesterday, written as License itself writes its demo.
            SKCLNET.LFile store = new SKCLNET.LFile();
            store.CPAlgorithm = 130;
            store.LFPassword = "LICENSE_FILE_PASSWORD_PLACEHOLDER";
            store.LFName = @":LM:Software\Almevia ValnoDor\elreNo:LicenseInfo";
            store.ExpireMode = "D";
            store.UsersAllowed = 1;
            // Both expiry dates are yesterday, formatted with the store's own DateFormat so that
            // License reads them back in the same form.
            store.ExpireDateHard = DateTime.Now.AddDays(-1).ToString(store.DateFormat);
            store.ExpireDateSoft = DateTime.Now.AddDays(-1).ToString(store.DateFormat);
            // The test goes no further unless CPCheck(1) returns 1 on the entry just filled in.
            Assert.Equal(1, store.CPCheck(1));

            License licence = new License("beldeRenTest");
            try
            {
                Assert.Equal(0, licence.DemoPeriod);
                Assert.Equal(SystemStatus.Unlicensed, licence.Status);
                Assert.Equal("System is not licensed", licence.SystemMessage);
                Assert.Equal("LICENSEFAILENTINTERNAL", BeldeRen.Login.GetLicenseStatus(licence.Status, false));
                // The second argument picks the code: false gives the internal one, true the
                // vendor one.
                Assert.Equal("LICENSEFAILENTVENDOR", BeldeRen.Login.GetLicenseStatus(licence.Status, true));
            }
            finally
            {
                licence.ReleaseLock();
            }
        }
    }

    public class SiteLicenceTests
    {
        [Fact]
        public void SiteLicenceKeyWithoutValidKeyGrantsNothing()
        {
            // No database: Globals.LicenseKey falls back to its placeholder, which does not decode.
            Assert.Equal(BeldeRen.Utils.ProductFeatures.Undefined, BeldeRen.Utils.License.ProductFeatures);
            Assert.Equal(0, BeldeRen.Utils.License.NumberOfUsers);
            Assert.False(BeldeRen.Utils.License.IsValid);
            Assert.False(BeldeRen.Utils.Globals.isProductFeature(BeldeRen.Utils.ProductFeatures.Reminders));
        }
    }
}
