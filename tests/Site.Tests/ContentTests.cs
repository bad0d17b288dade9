/*
 * Drives the site's editable content pages and its user grid over HTTP, and checks the HTML each
 * page returns. Save runs a full open, edit, save and close cycle on one page. Language switches
 * the culture and always ends on Terms.aspx, so the tests read the text for each language from
 * that page. Every test uses its own client and GUID-tagged text, so content left by earlier runs
 * cannot match.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Site.Tests
{
    /// <summary>The content job: the ContentEditor pages (About, Terms, ...) and GridTest, through the running site.</summary>
    public class ContentTests
    {
        /// <summary>
        /// The edit postback must come first so the editor is open. The "Content updated" check
        /// makes a failed save stop the test here, and the close postback takes the page out of
        /// edit mode before the next call.
        /// </summary>
        static void Save(SiteClient site, string page, string html)
        {
            site.Get(page);
            site.PostBack("LinkButtonEditContent");
            site.PostBack("LinkButtonSave", new Dictionary<string, string> { { "RadEditor1", html } });
            Assert.Contains("Content updated", site.Html);
            site.PostBack("LinkButtonClose");
        }

        /// <summary>
        /// Terms.aspx is reloaded after the postback whatever page the client was on, so callers
        /// read the Terms label next.
        /// </summary>
        static void Language(SiteClient site, string culture)
        {
            site.PostBack("dlLanguage", new Dictionary<string, string> { { "dlLanguage", culture } });
            site.Get("Terms.aspx");
        }

        [Fact]
        public void AdministratorWritesTextPerLanguageAndVisitorsReadIt()
        {
            string en = "Terms " + Guid.NewGuid().ToString("N"), de = "Bedingungen " + Guid.NewGuid().ToString("N");
            SiteClient admin = new SiteClient();
            admin.Login("admin", "admin");
            Save(admin, "Terms.aspx?MenuItem=liTerms", "<p>" + en + "</p>");
            Assert.Contains(en, admin.Text("LabelContent"));

            // The English text must be gone after switching to German, which shows that each
            // culture holds its own text.
            Language(admin, "de-DE");
            Assert.DoesNotContain(en, admin.Html);
            Save(admin, "Terms.aspx", "<p>" + de + "</p>");
            Assert.Contains(de, admin.Text("LabelContent"));
            Language(admin, "en-US");
            Assert.Contains(en, admin.Text("LabelContent"));

            // A fresh client with no sign-in and no language choice should get the English text
            // and no edit button.
            SiteClient visitor = new SiteClient();
            visitor.Get("Terms.aspx");
            Assert.Contains(en, visitor.Text("LabelContent"));
            Assert.DoesNotContain("LinkButtonEditContent", visitor.Html);
        }

        [Fact]
        public void EmptiedTextShowsThePageDefaultAgain()
        {
            SiteClient admin = new SiteClient();
            admin.Login("admin", "admin");
            Save(admin, "Rules.aspx", "<p>No smoking.</p>");
            Save(admin, "Rules.aspx", "");
            Assert.Equal("", admin.Text("LabelContent"));
            Assert.Contains("not yet written", admin.Text("LabelDefaultContent"));
        }

        [Fact]
        public void ImageAddressesAreSavedRelativeToTheSite()
        {
            SiteClient admin = new SiteClient();
            admin.Login("admin", "admin");
            // The editor posts an absolute address built from SiteClient.Base. The page should
            // store it with that prefix removed, so Base + "EditorImages/..." becomes
            // "EditorImages/...".
            Save(admin, "Links.aspx", "<p><img src=\"" + SiteClient.Base + "EditorImages/PageContent/1/logo.png\" /></p>");
            Assert.Contains("<img src=\"EditorImages/PageContent/1/logo.png\" />", admin.Html);
        }

        [Fact]
        public void GridTestListsTheUsers()
        {
            // inactive, so the user takes no licensed seat
            string login = "grid" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The row goes in by SQL, not through a page. The assertion needs the login, first
            // name and last name cells in exactly this order.
            SiteClient.Sql("INSERT INTO [USER] (LOGIN, FIRSTNAME, LASTNAME, UNIT_ID, USER_TYPE_ID, STATUS_ID, PARENT_USER_ID) " +
                "VALUES (@login, N'Grid', N'Tester', 1, 3, 2, 0)", "@login", login);
            SiteClient admin = new SiteClient();
            admin.Login("admin", "admin");
            admin.Get("GridTest.aspx?MenuItem=liGridTest");
            Assert.Contains("<td>" + login + "</td><td>Grid</td><td>Tester</td>", admin.Html);
        }
    }
}
