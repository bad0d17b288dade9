/*
 * Drives the category list and the company settings pages of the running site as the
 * administrator, through SiteClient postbacks, and checks both the notice each page shows and the
 * stored values read back with SiteClient.Sql. Every test opens its own logged-in client, finds
 * grid rows by their cell text and reads the page's message after each post.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    /// <summary>The settings job: the lists of the administration (here the categories) and the company settings, through the running site.</summary>
    public class SettingsTests
    {
        /// <summary>
        /// Logs in before loading the page, so each test starts from a fresh session with
        /// administrator rights.
        /// </summary>
        static SiteClient Open(string page)
        {
            SiteClient site = new SiteClient();
            site.Login("admin", "admin");
            site.Get(page);
            return site;
        }

        /// <summary>The postback target of the grid row that shows the given text.</summary>
        static string Row(SiteClient site, string text)
        {
            // Matches the HTML-escaped quotes of a row's inline __doPostBack call, followed by a
            // first cell holding exactly the text; the captured control name is then posted back
            // with the RowClick argument.
            Match m = Regex.Match(site.Html, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;RowClick&#39;\\);\">\\s*<td[^>]*>" + Regex.Escape(text) + "</td>");
            Assert.True(m.Success, "no row " + text);
            return m.Groups[1].Value;
        }

        static string Notice(SiteClient site)
        {
            // Only one of the two alternatives can match, so joining both groups gives the
            // notification box or alert text, or an empty string when neither is present.
            Match m = Regex.Match(site.Html, "class=\"rnContent\">(.*?)</div>|alert\\('(.*?)'\\)");
            return m.Groups[1].Value + m.Groups[2].Value;
        }

        /// <summary>The default category (number 1), added first where there is none yet.</summary>
        static string DefaultCategory(SiteClient site)
        {
            // The as-cast turns a missing row into null, which adds the category through the page
            // and relies on the first category added getting number 1.
            string name = SiteClient.Sql("SELECT NAME FROM CAT WHERE CAT_ID = 1") as string;
            if (name == null)
            {
                name = "General";
                site.PostBack("btnAddCategory");
                site.PostBack("btnSaveChanges", new Dictionary<string, string> { { "txtEditor", name } });
            }
            return name;
        }

        [Fact]
        public void CategoryIsAddedRenamedAndDeleted()
        {
            SiteClient site = Open("ShowCategorySetting.aspx");
            DefaultCategory(site);
            // A random suffix keeps the name unique across runs, so Row and the final
            // DoesNotContain check cannot hit a leftover category.
            string name = "Cat" + Guid.NewGuid().ToString("N").Substring(0, 8);
            site.PostBack("btnAddCategory");
            site.PostBack("btnSaveChanges", new Dictionary<string, string> { { "txtEditor", name } });
            Assert.Equal("The category was saved.", Notice(site));

            site.PostBack(Row(site, name), null, "RowClick");
            site.PostBack("btnSaveChanges", new Dictionary<string, string> { { "txtEditor", name + "-2" } });
            site.PostBack(Row(site, name + "-2"), null, "RowClick");
            site.PostBack("ButtonAction", new Dictionary<string, string> { { "hdButtonAction", "DELETE" } });
            Assert.Equal("The category was deleted.", Notice(site));
            Assert.DoesNotContain(name, site.Html);
        }

        [Fact]
        public void DefaultCategoryIsNotDeleted()
        {
            SiteClient site = Open("ShowCategorySetting.aspx");
            string name = DefaultCategory(site);
            site.PostBack(Row(site, name), null, "RowClick");
            site.PostBack("ButtonAction", new Dictionary<string, string> { { "hdButtonAction", "DELETE" } });
            Assert.Contains("cannot be deleted", Notice(site));
            // Row itself asserts that the row exists, so this line checks that the default
            // category survived.
            Row(site, name);
        }

        [Fact]
        public void InvalidLicenceKeyIsRefused()
        {
            SiteClient site = Open("ShowCompanySetting.aspx");
            string before = (string)SiteClient.Sql("SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'LICENSEKEY'");
            site.PostBack("ctl00$Content$btnSaveChange", new Dictionary<string, string> { { "TextBoxLicenseKey", "NOT-A-LICENCE-KEY" } });
            Assert.Equal("The settings were saved.", Notice(site));
            // The page reports success even for a bad key, so the refusal is proved by the stored
            // value staying unchanged and the key not being echoed back.
            Assert.Equal(before, (string)SiteClient.Sql("SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'LICENSEKEY'"));
            Assert.DoesNotContain("NOT-A-LICENCE-KEY", site.Html);
        }

        [Fact]
        public void UploadLimitAbove1000IsRefused()
        {
            SiteClient site = Open("ShowCompanySetting.aspx");
            // Convert.ToString keeps the before and after comparison working whether the value
            // comes back as text, a number or null.
            string before = Convert.ToString(SiteClient.Sql("SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'MAXFILEUPLOADSIZE'"));
            site.PostBack("ctl00$Content$btnSaveChange", new Dictionary<string, string> { { "TextBoxMaxFileUploadSize", "5000" } });
            Assert.Contains("alert('The largest upload is 1000 MB.')", site.Html);
            Assert.Equal(before, Convert.ToString(SiteClient.Sql("SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'MAXFILEUPLOADSIZE'")));
        }
    }
}
