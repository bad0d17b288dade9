using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace Site.Tests
{
    /// <summary>The sign-in job: the login page, the start pages and logout, through the running site.</summary>
    public class LoginTests
    {
        [Fact]
        public void AdministratorSignsInReachesMyPageAndLogsOut()
        {
            SiteClient site = new SiteClient();
            site.Login("admin", "admin");
            // the first sign-in of an administrator goes to the setup wizard, later ones raise OnLogin
            Assert.True(site.Url.Contains("SetupWizard.aspx") || site.Html.Contains("RaiseEvent('OnLogin'"), site.Url);

            site.Get("MyNormeLin.aspx");
            Assert.Contains("System Administrator", site.Html);
            Assert.DoesNotContain("Login.aspx", new Uri(site.Url).AbsolutePath);

            // the sign-in is in the user log under "Log in / log out" (All unticked)
            site.Get("ShowUserLog.aspx?UserID=1");
            site.PostBack("btnSearch", new Dictionary<string, string> { { "chkListAction$0", "" }, { "chkListAction$1", "LOGIN" } });
            Assert.Contains("License count", site.Html);

            // a log of more than a page, paged on with the From date cleared: read from the earliest date, as Search does
            for (int i = 0; i < 51; i++)
                SiteClient.Sql("INSERT INTO USER_LOG (USER_ID, LOGTIME, DESCRIPTION) VALUES (2, @d, N'paged on')", "@d", DateTime.Now);
            try
            {
                site.Get("ShowUserLog.aspx?UserID=2");
                site.PostBack("btnSearch");
                site.PostBack("next", new Dictionary<string, string> { { "CalendarFrom", "" } });
                Assert.Equal(200, site.Status);
                Assert.Contains("paged on", site.Html);
            }
            finally { SiteClient.Sql("DELETE FROM USER_LOG WHERE USER_ID = 2 AND DESCRIPTION = N'paged on'"); }

            site.Get("default.aspx?Logout=1");
            site.Get("MyNormeLin.aspx");
            Assert.Contains("Login.aspx", site.Url);
        }

        [Fact]
        public void SessionsTakenOverGetTheLoginPageWithTheMessage()
        {
            // three sign-ins as admin: the second takes the first's session over, the third the second's
            SiteClient first = SiteClient.Admin(), second = SiteClient.Admin();
            SiteClient.Admin();
            foreach (SiteClient site in new[] { first, second })
            {
                site.Get("MyNormeLin.aspx");
                Assert.Equal(200, site.Status);
                Assert.Contains("Login.aspx", site.Url);
                Assert.Contains("You have been logged out", site.Html);
            }
        }

        /// <summary>The setup wizard edits the site administrator (user 3) and RFx type 1: walked through its pages, its
        /// Security and Approvals boxes are saved with the e-mail address (put back afterwards, as other tests use them).</summary>
        [Fact]
        public void SetupWizardSavesTheAdministratorAddressAndTheTickedBoxes()
        {
            object email = SiteClient.Sql("SELECT EMAIL_ADDRESS1 FROM [USER] WHERE USER_ID = 3");
            object rule = SiteClient.Sql("SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'REQUIRE_NON_ALPHABETIC_CHARACTERS'");
            object award = SiteClient.Sql("SELECT OPTION13 FROM RFX_TYPE WHERE RFX_TYPE_ID = 1");
            Func<SiteClient, string> address = s => Regex.Match(s.Html, "value=\"([^\"]*)\"[^>]*\\$txtAdminEmailAddress\"").Groups[1].Value;
            string changed = "site" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@localhost";
            try
            {
                SiteClient site = SiteClient.Admin();
                site.Get("SetupWizard.aspx");
                Assert.Equal("siteadmin@localhost", address(site));
                site.PostBack("ButtonNext", new Dictionary<string, string> { { "txtAdminEmailAddress", changed } });
                site.PostBack("Button9", new Dictionary<string, string> { { "ckRequireNonAlphabetic", "on" } });
                site.PostBack("Button1", new Dictionary<string, string> { { "CheckBoxAwardApproval", "on" } });
                site.PostBack("Button7");
                Assert.Contains("alert('The settings have been saved.')", site.Html);

                site.Get("SetupWizard.aspx");
                Assert.Equal(changed, address(site));
                Assert.Matches("id=\"[^\"]*_ckRequireNonAlphabetic\"[^>]*checked", site.Html);
                // the approval boxes come up ticked for an administrator when RFx type 1 cannot be read, so its row is read
                Assert.Equal(true, SiteClient.Sql("SELECT OPTION13 FROM RFX_TYPE WHERE RFX_TYPE_ID = 1"));
            }
            finally
            {
                SiteClient.Sql("UPDATE [USER] SET EMAIL_ADDRESS1 = @v WHERE USER_ID = 3", "@v", email ?? DBNull.Value);
                SiteClient.Sql("UPDATE SETTINGS SET VALUE_OF = @v WHERE NAME = 'REQUIRE_NON_ALPHABETIC_CHARACTERS'", "@v", rule ?? "0");
                SiteClient.Sql("UPDATE RFX_TYPE SET OPTION13 = @v WHERE RFX_TYPE_ID = 1", "@v", award ?? DBNull.Value);
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            SiteClient site = new SiteClient();
            site.Login("admin", "not-the-password");
            Assert.Contains("not correct", site.Text("lblLoginError"));
            Assert.DoesNotContain("RaiseEvent('OnLogin'", site.Html);
        }

        [Fact]
        public void InactiveUserIsRefused()
        {
            string login = "inactive" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int id = Convert.ToInt32(SiteClient.Sql(
                "INSERT INTO [USER] (LOGIN, FIRSTNAME, LASTNAME, UNIT_ID, USER_TYPE_ID, STATUS_ID, PARENT_USER_ID) " +
                "VALUES (@login, N'In', N'Active', 1, 3, 2, 0); SELECT CAST(SCOPE_IDENTITY() AS int)", "@login", login));
            SiteClient.Sql("UPDATE [USER] SET PASSWORD = @pw WHERE USER_ID = @id", "@pw", Hash(id + "secret"), "@id", id);

            SiteClient site = new SiteClient();
            site.Login(login, "secret");
            Assert.Contains("not active", site.Text("lblLoginError"));
        }

        // a postback whose session is gone (another sign-in took it over) gets the login page and runs no handler: the
        // roles page's role, the tender list of every tender; the public tender lists still search without a sign-in
        [Fact]
        public void PostbackAfterTheSessionIsGoneGetsTheLoginPage()
        {
            SiteClient roles = SiteClient.Admin();
            roles.Get("ShowManageRoles.aspx");
            SiteClient tenders = SiteClient.Admin();
            tenders.Get("Tenderlist.aspx?TenderType=1");
            SiteClient.Admin();
            roles.SelectRole("Project Team");
            Assert.Contains("Login.aspx", roles.Url);
            Assert.DoesNotContain("Rights by phase", roles.Html);
            tenders.PostBack("btnSearch");
            Assert.Contains("Login.aspx", tenders.Url);

            SiteClient visitor = new SiteClient();
            visitor.Get("Tenderlist.aspx?TenderType=19");
            visitor.PostBack("btnSearch");
            Assert.Contains("Tenderlist.aspx", visitor.Url);
        }

        // the translation page writes the site's texts: a visitor gets the login page, a user without the right to edit
        // the languages (a vendor) opens a text file but saves nothing
        [Fact]
        public void TranslationPageNeedsASignInAndTheLanguagesRight()
        {
            SiteClient visitor = new SiteClient();
            visitor.Get("ShowTranslation.aspx");
            Assert.Contains("Login.aspx", visitor.Url);

            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            SiteClient.NewVendor("Linguist " + tag, "linguist" + tag, "linguist" + tag + "@localhost", out int user);
            SiteClient vendor = new SiteClient();
            vendor.Login("linguist" + tag, "secret");
            vendor.Get("ShowTranslation.aspx");
            string file = HttpUtility.HtmlDecode(Regex.Match(vendor.Html, "<option value=\"([^\"]*About\\.aspx\\.resx)\"").Groups[1].Value);
            byte[] before = File.ReadAllBytes(file);
            try
            {
                vendor.PostBack("DropDownList1", new Dictionary<string, string> { { "DropDownList1", file } });
                Match text = Regex.Match(vendor.Html, "value=\"([^\"]*)\" name=\"([^\"]*TextBox1)\"");
                Assert.True(text.Success);
                vendor.PostBack("btnSaveChange", new Dictionary<string, string> { { text.Groups[2].Value, HttpUtility.HtmlDecode(text.Groups[1].Value) + " " + tag } });
                Assert.DoesNotContain(tag, File.ReadAllText(file));
            }
            finally
            {
                if (!File.ReadAllBytes(file).SequenceEqual(before)) File.WriteAllBytes(file, before);
            }
        }

        static string Hash(string text)
        {
            byte[] h = SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(text));
            return BitConverter.ToString(h).Replace("-", "");
        }

        /// <summary>A sign-in from a login link goes on to the link's page of the site; a link naming a place outside the
        /// site signs in to the site's own start page.</summary>
        [Fact]
        public void SignInFromALinkGoesOnToItsPageInsideTheSiteOnly()
        {
            string login = "link" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int user;
            SiteClient.NewVendor("Unit " + login, login, login + "@localhost", out user);
            Dictionary<string, string> form = new Dictionary<string, string> { { "txtUserName", login }, { "txtPassword", "secret" } };

            SiteClient site = new SiteClient();
            site.Get("Login.aspx?Page=UserProfile.aspx&UserID=" + user);
            site.PostBack("btnLogin", form);
            Assert.Equal("/UserProfile.aspx", new Uri(site.Url).AbsolutePath);
            Assert.Contains("UserID=" + user, site.Url);

            site = new SiteClient();
            site.Get("Login.aspx?Page=" + Uri.EscapeDataString("http://example.org/x"));
            site.PostBack("btnLogin", form);
            Assert.Equal(new Uri(SiteClient.Base).Authority, new Uri(site.Url).Authority);
            Assert.Contains("RaiseEvent('OnLogin'", site.Html);
        }

        /// <summary>Three wrong passwords lock the login name for 10 minutes, also for clients that come with a new session.</summary>
        [Fact]
        public void ThreeWrongPasswordsLockTheLoginNameForNewSessionsToo()
        {
            string login = "lock" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int user;
            SiteClient.NewVendor("Unit " + login, login, login + "@localhost", out user);
            for (int i = 0; i < 3; i++)
                new SiteClient().Login(login, "not-the-password");

            SiteClient site = new SiteClient();
            site.Login(login, "secret");
            Assert.Contains("locked", site.Text("lblLoginError"));
            Assert.DoesNotContain("RaiseEvent('OnLogin'", site.Html);
        }

        // the pages that show or change a tender's, a user's or the site's data (the imports, editors, reports, user and mail
        // pages, and the frames that the guarded pages hold) send a visitor who has not signed in to the login page
        [Fact]
        public void PagesWithDataSendAVisitorToTheLoginPage()
        {
            SiteClient visitor = new SiteClient();
            foreach (string page in new[] { "PartImport.aspx?ProjectID=1&UnitID=0", "ParagraphImport.aspx?projectID=1&userID=1&importMode=1&headingID=0",
                "UserProfileEditor.aspx?UserID=1", "ParagraphDetailEditor.aspx?pID=1", "OnlineUsers.aspx", "GenericMail.aspx", "GridTest.aspx",
                "ShowEvaluationReportDetail.aspx?DocumentID=1&EvaluationReportType=1&OnlyShortlisted=false&EFAincluded=false",
                "ParagraphDetailPreviewPage.aspx?pID=1", "ShowPageScoreItem.aspx?ResponseID=1", "UserLog.aspx?UserID=1",
                "Controls/UploaderFrame.aspx?ShowUploadButton=Upload&ItemID=1&AttachmentType=3&FileUploadID=1",
                "Controls/Messengerframe.aspx", "Controls/UserSelectorPopup.aspx?ProjectID=1", "Controls/DiffToolPage.aspx?ParagraphDetailsID=1&HistoryID=1",
                "Controls/ParagraphDetailDiff.aspx?ParagraphDetailsID=1&HistoryID=1" })
            {
                visitor.Get(page);
                Assert.True(new Uri(visitor.Url).AbsolutePath == "/Login.aspx" && visitor.Html.Contains("txtUserName"), page);
            }
        }
    }
}
