using System;
using Xunit;

namespace Site.Tests
{
    /// <summary>The program's start on the database that database/load.sh made: Global's Application_Start ran
    /// Application.DoUpgradeCheck, which makes the symmetric key the schema does not hold, and found the version it needs.</summary>
    public class StartupTests
    {
        [Fact]
        public void SiteStartRanTheUpgradeCheckOnTheLoadedDatabase()
        {
            SiteClient site = new SiteClient();
            site.Get("Login.aspx");
            Assert.Equal(200, site.Status);
            Assert.Equal("371", SiteClient.Sql("SELECT VALUE_OF FROM SETTINGS WHERE SETTINGS_ID = 1"));
            Assert.Equal(1, Convert.ToInt32(SiteClient.Sql(
                "SELECT COUNT(*) FROM sys.symmetric_keys WHERE name = @name", "@name", "SecureSymmetricKey")));
        }
    }
}
