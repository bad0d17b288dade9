/*
 * Drives the web site end to end through a SiteClient: each test logs in, fetches a page, finds
 * WebForms postback targets and field names in the returned HTML with regular expressions, and
 * posts back. It then checks the alert texts the page emits and the rows read through
 * SiteClient.Sql. Target, Field, Post and Alerts all read the client's latest HTML, so each call
 * must come after the request whose page it needs. A random stamp keeps names unique across runs,
 * and tests that change shared rows or settings put them back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    /// <summary>The users job: business units and their users (ManageUsers), profiles under the password rules, the licence's user count.</summary>
    public class UsersTests
    {
        /// <summary>
        /// Takes the first control name in the HTML-encoded __doPostBack(&amp;#39;...&amp;#39; text
        /// that ends in pattern. Pattern is a regex fragment, so callers escape $ as \$. Example:
        /// "UserProfile1\$btnSaveChanges_Top" yields the full
        /// "...$UserProfile1$btnSaveChanges_Top". With no match, the test fails with the page's URL
        /// and alerts.
        /// </summary>
        static string Target(SiteClient site, string pattern)
        {
            Match m = Regex.Match(site.Html, "__doPostBack\\(&#39;([^&]*" + pattern + ")&#39;");
            Assert.True(m.Success, "no " + pattern + " on " + site.Url + " " + Alerts(site));
            return m.Groups[1].Value;
        }

        /// <summary>
        /// Returns the full name attribute that ends in pattern. Unlike Target, no match gives an
        /// empty string rather than a failure.
        /// </summary>
        static string Field(SiteClient site, string pattern)
        {
            return Regex.Match(site.Html, "name=\"([^\"]*" + pattern + ")\"").Groups[1].Value;
        }

        static void Post(SiteClient site, string target, Dictionary<string, string> values = null, string argument = "")
        {
            site.PostBack(target, values, argument);
        }

        /// <summary>
        /// Collects every alert('...') argument on the page, with backslash-escaped characters such
        /// as \' allowed inside, joined by spaces. It serves both as assert text and as a failure
        /// message.
        /// </summary>
        static string Alerts(SiteClient site)
        {
            return string.Join(" ", Regex.Matches(site.Html, "alert\\('((?:[^'\\\\]|\\\\.)*)'\\)").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        // A vendor unit and its user through the "Vendor users" tab; vendors do not count against the licence's users.
        [Fact]
        public void AdministratorAddsVendorUnitAndUser()
        {
            // Six hex characters of a new GUID make the unit name, login and e-mail unique per
            // run.
            string stamp = Guid.NewGuid().ToString("N").Substring(0, 6);
            SiteClient site = new SiteClient();
            site.Login("admin", "admin");
            site.Get("ManageUsers.aspx");
            // The tab strip's postback with argument "1" switches to the second tab.
            Post(site, "ctl00$Content$RadTabStrip1", null, "1");
            Post(site, Target(site, "UsersHierarchy2\\$RadGrid2\\$ctl00\\$ctl00\\$add"));
            Post(site, Target(site, "UsersHierarchy2[^&]*btnUpdate"), new Dictionary<string, string> { { Field(site, "UsersHierarchy2[^\"]*txtName"), "Unit " + stamp } });
            Assert.Contains("The business unit has been added.", Alerts(site));
            // MAX takes the newest unit with this name and type, should earlier rows share it.
            int unit = Convert.ToInt32(SiteClient.Sql("SELECT MAX(UNIT_ID) FROM UNIT WHERE NAME = @n AND UNIT_TYPE_ID = 2", "@n", "Unit " + stamp));

            Match row = Regex.Match(site.Html, "<td>Unit " + stamp + "</td>");
            // the only unit of its tab stands expanded, without its expand button
            Match expand = Regex.Matches(site.Html.Substring(0, row.Index), "__doPostBack\\(&#39;([^&]*UsersHierarchy2[^&]*\\$exp)&#39;").Cast<Match>().LastOrDefault();
            if (expand != null) Post(site, expand.Groups[1].Value);
            // the new unit's users table, below its row (a unit that was its tab's only one stays expanded above it)
            string below = site.Html.Substring(Regex.Match(site.Html, "<td>Unit " + stamp + "</td>").Index);
            Post(site, Regex.Match(below, "__doPostBack\\(&#39;([^&]*UsersHierarchy2[^&]*Detail0\\$ctl00\\$add)&#39;").Groups[1].Value);
            // The last name is left empty so the first save hits the required-field check.
            Dictionary<string, string> user = new Dictionary<string, string>
            {
                { Field(site, "Detail0[^\"]*txtLoginName"), "vendor" + stamp }, { Field(site, "Detail0[^\"]*txtFirstName"), "Vera" },
                { Field(site, "Detail0[^\"]*txtLastName"), "" }, { Field(site, "Detail0[^\"]*txtCompany"), "Unit " + stamp },
                { Field(site, "Detail0[^\"]*txtEmailAddress1"), "vera" + stamp + "@example.com" }
            };
            // Looked up once and reused for both saves.
            string save = Target(site, "UsersHierarchy2[^&]*Detail0[^&]*btnUpdate");
            Post(site, save, user);
            Assert.Contains("The last name is required.", Alerts(site));

            // Read from the page returned by the refused save. The key is the same name as before,
            // so this replaces the empty value.
            user[Field(site, "Detail0[^\"]*txtLastName")] = "Vendor";
            Post(site, save, user);
            Assert.Contains("The user has been saved.", Alerts(site));
            Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM [USER] WHERE UNIT_ID = @u AND LOGIN = @l AND LASTNAME = N'Vendor'", "@u", unit, "@l", "vendor" + stamp)));
            Assert.Contains("vendor" + stamp, site.Html);
        }

        // Re-activating an internal user while the licence's registered users are all taken is refused (demo licence: 1 + 1).
        [Fact]
        public void ReactivatingInternalUserBeyondLicenceIsRefused()
        {
            // Counts active (STATUS_ID 1) users in units of type 1.
            const string active = "SELECT COUNT(*) FROM [USER] INNER JOIN UNIT ON UNIT.UNIT_ID = [USER].UNIT_ID WHERE [USER].STATUS_ID = 1 AND UNIT.UNIT_TYPE_ID = 1";
            const string add = "INSERT INTO [USER] (LOGIN, FIRSTNAME, LASTNAME, UNIT_ID, USER_TYPE_ID, STATUS_ID, PARENT_USER_ID) VALUES (@l, N'In', N'House', 1, 3, @s, 0); SELECT CAST(SCOPE_IDENTITY() AS int)";
            string stamp = Guid.NewGuid().ToString("N").Substring(0, 6);
            // Tops the active count up to 2 only when it is below 2. Example: with 1 active user,
            // one filler is inserted, making 2. Otherwise filler stays 0.
            int filler = Convert.ToInt32(SiteClient.Sql(active)) < 2 ? Convert.ToInt32(SiteClient.Sql(add, "@l", "fill" + stamp, "@s", 1)) : 0;
            // The user under test starts inactive (status 2).
            int user = Convert.ToInt32(SiteClient.Sql(add, "@l", "idle" + stamp, "@s", 2));
            try
            {
                SiteClient site = new SiteClient();
                site.Login("admin", "admin");
                site.Get("UserProfileEditor.aspx?UserID=" + user);
                // Posting status "1" asks to reactivate the user.
                Post(site, Target(site, "UserProfile1\\$btnSaveChanges_Bottom"), new Dictionary<string, string> { { Field(site, "UserProfile1\\$dlStatus"), "1" }, { Field(site, "UserProfile1\\$txtEmailAddress1"), "idle@example.com" }, { Field(site, "UserProfile1\\$txtCompany"), "elreNo" } });
                Assert.Contains("The number of users allowed by the licence has been reached.", Alerts(site));
                // A STATUS_ID still at 2 shows the refused save left the row as it was.
                Assert.Equal(2, Convert.ToInt32(SiteClient.Sql("SELECT STATUS_ID FROM [USER] WHERE USER_ID = @u", "@u", user)));
            }
            finally
            {
                // Sets the filler back to status 2 so the active count returns to where it was;
                // the idle user stays inactive.
                SiteClient.Sql("UPDATE [USER] SET STATUS_ID = 2 WHERE USER_ID = @u", "@u", filler);
            }
        }

        // A user changes the own password: the current one must match, the new one must follow the password rules.
        [Fact]
        public void PasswordChangeFollowsThePasswordRules()
        {
            string login = "pw" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int id = Convert.ToInt32(SiteClient.Sql("INSERT INTO [USER] (LOGIN, FIRSTNAME, LASTNAME, COMPANY, EMAIL_ADDRESS1, UNIT_ID, USER_TYPE_ID, STATUS_ID, PARENT_USER_ID) " +
                "VALUES (@l, N'Pia', N'Word', N'Vendors', N'pia@example.com', 2, 4, 1, 0); SELECT CAST(SCOPE_IDENTITY() AS int)", "@l", login));
            // Stores the password the way Hash computes it: SHA-1 hex of the user id followed by
            // the password. Example: id 57 gives Hash("57Start-pw1").
            SiteClient.Sql("UPDATE [USER] SET PASSWORD = @p WHERE USER_ID = @u", "@p", Hash(id + "Start-pw1"), "@u", id);
            SiteClient site = new SiteClient();
            site.Login(login, "Start-pw1");
            site.Get("UserProfile.aspx");   // the profile reads the rule, which adds its setting when missing
            // Kept so the finally block can restore it. If the row is absent, null is restored as
            // "0".
            object rule = SiteClient.Sql("SELECT VALUE_OF FROM SETTINGS WHERE NAME = 'REQUIRE_UPPERCASE_LOWERCASE'");
            SiteClient.Sql("UPDATE SETTINGS SET VALUE_OF = '1' WHERE NAME = 'REQUIRE_UPPERCASE_LOWERCASE'");
            try
            {
                string save = Target(site, "UserProfile1\\$btnSaveChanges_Top");
                // Each call builds the old, new and confirm boxes. The three posts below test, in
                // order, a wrong current password, a new one without an upper-case letter, and a
                // valid one.
                Func<string, string, Dictionary<string, string>> form = (old, pw) => new Dictionary<string, string>
                    { { "txtOldPassword", old }, { "txtNewPassword", pw }, { "txtConfirmPassword", pw } };
                Post(site, save, form("wrong", "New-pw22"));
                Assert.Contains("The current password is not correct.", Alerts(site));
                Post(site, save, form("Start-pw1", "new-pw22"));
                Assert.Contains("upper-case and lower-case", Alerts(site));
                Post(site, save, form("Start-pw1", "New-pw22"));
                Assert.Contains("The password has been changed.", Alerts(site));
                // Upper-cased because Hash returns upper-case hex from BitConverter.
                Assert.Equal(Hash(id + "New-pw22"), SiteClient.Sql("SELECT PASSWORD FROM [USER] WHERE USER_ID = @u", "@u", id).ToString().ToUpperInvariant());
            }
            finally
            {
                SiteClient.Sql("UPDATE SETTINGS SET VALUE_OF = @v WHERE NAME = 'REQUIRE_UPPERCASE_LOWERCASE'", "@v", rule ?? "0");
            }
        }

        // A role's right for one phase of a heading type: "Rights by phase" lists the phases the lookup holds; a tick is saved, an untick removed.
        [Fact]
        public void AdministratorSetsRoleRightForPhase()
        {
            // Counts saved grants of the function to the role.
            const string saved = "SELECT COUNT(*) FROM FUNCTION_ROLE_RIGHTS WHERE ROLE_ID = @r AND FUNCTION_ID = @f AND PERMISSION = 1";
            SiteClient site = new SiteClient();
            site.Login("admin", "admin");
            site.Get("ShowManageRoles.aspx");
            site.SelectRole("Project Team");
            // The "Rights by phase" link's postback carries a control name and an argument,
            // captured in groups 1 and 2.
            Match edit = Regex.Match(site.Html, "__doPostBack\\(&#39;([^&]*RadGridDocumentPermission[^&]*)&#39;,\\s*&#39;([^&]*)&#39;\\)[^>]*>Rights by phase");
            Post(site, edit.Groups[1].Value, null, edit.Groups[2].Value);
            Assert.Equal(200, site.Status);
            // Finds the Prepare RFx row's checkbox: group 1 is its numeric id, group 2 the
            // argument 1|6|n|1 it passes to AjaxPostBackShow. The 6 is the role id the count query
            // uses.
            Match show = Regex.Match(site.Html, "<td>Prepare RFx</td><td><input[^>]*id='([0-9]+)'[^>]*AjaxPostBackShow\\(this,[^)]*'(1\\|6\\|[0-9]+\\|1)'\\)");
            Assert.True(show.Success, Alerts(site));
            // Dropping the id's last digit gives the function id. Example: "571" gives 57.
            int function = Convert.ToInt32(show.Groups[1].Value.Substring(0, show.Groups[1].Value.Length - 1));
            foreach (bool tick in new[] { true, false })
            {
                // Sends "ITEM|" plus the argument plus true or false through the hidden button. A
                // tick must leave one saved row, and the untick that follows must leave none.
                Post(site, site.NameOf("hdButton1"), new Dictionary<string, string> { { site.NameOf("hdAction"), "ITEM|" + show.Groups[2].Value + "|" + (tick ? "true" : "false") } });
                Assert.Equal(tick ? 1 : 0, Convert.ToInt32(SiteClient.Sql(saved, "@r", 6, "@f", function)));
            }
        }

        // Deleting a role from the roles tree (its context menu) whose tender links may all go takes those links with it.
        [Fact]
        public void DeletedRoleTakesItsTenderLinksWithIt()
        {
            string name = "Role " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The role and project are inserted directly, then linked through user 3, so the role
            // has one tender link to take with it.
            object role = SiteClient.Sql("INSERT INTO ROLE (NAME, LOCK, TPI, VENDOR) VALUES (@n, 0, 0, 0); SELECT CAST(SCOPE_IDENTITY() AS int)", "@n", name);
            object project = SiteClient.Sql("INSERT INTO PROJECT (NAME, PARENT_ID, CURRENCY_ID, APPROVAL_STATUS_ID) VALUES (@n, 0, 1, 1); SELECT CAST(SCOPE_IDENTITY() AS int)", "@n", "Tender of " + name);
            SiteClient.Sql("INSERT INTO USER_PROJECT_ROLE_LINK (USER_ID, PROJECT_ID, ROLE_ID) VALUES (3, @p, @r)", "@p", project, "@r", role);
            SiteClient site = SiteClient.Admin();
            site.Get("ShowManageRoles.aspx");
            // Cutting the HTML at this role's tree node makes the first Delete menu item found
            // belong to it.
            string node = site.Html.Substring(site.Html.IndexOf("data-text=\"" + name + "\""));
            Match delete = Regex.Match(node, "__doPostBack\\(&#39;([^&]*tvwRole)&#39;,\\s*&#39;(m:[^&]*)&#39;\\)\"><img[^>]*> Delete<");
            Post(site, delete.Groups[1].Value, null, delete.Groups[2].Value);
            Assert.Equal(0, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM ROLE WHERE ROLE_ID = @r", "@r", role)));
            // Both the role and its links must be gone after the single delete postback.
            Assert.Equal(0, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = @r", "@r", role)));
        }

        // A business unit's page (EditCompany) renames the unit for those who may edit units; a vendor user does not get it,
        // and its save posted once the session is gone changes nothing.
        [Fact]
        public void BusinessUnitPageIsForThoseWhoEditUnits()
        {
            string stamp = Guid.NewGuid().ToString("N").Substring(0, 6);
            // NewVendor returns the unit id and sets vendor through out.
            int vendor, unit = SiteClient.NewVendor("Unit " + stamp, "unit" + stamp, "unit" + stamp + "@example.com", out vendor);
            SiteClient site = SiteClient.Admin();
            site.Get("EditCompany.aspx?UnitID=" + unit);
            // Posts with the plain control names the page uses.
            Post(site, "LinkButtonSave", new Dictionary<string, string> { { "TextBoxName", "Renamed " + stamp } });
            Assert.Equal("Renamed " + stamp, SiteClient.Sql("SELECT NAME FROM UNIT WHERE UNIT_ID = @u", "@u", unit));

            SiteClient other = new SiteClient();
            other.Login("unit" + stamp, "secret");
            other.Get("EditCompany.aspx?UnitID=" + unit);
            // The vendor's page must not show the renamed unit.
            Assert.DoesNotContain("Renamed " + stamp, other.Html);

            site.Get("EditCompany.aspx?UnitID=" + unit);
            // Replaces the session cookie with an unknown id, so the save arrives with no session.
            // The name must stay "Renamed".
            site.Cookies.Add(new Uri(SiteClient.Base), new System.Net.Cookie("ASP.NET_SessionId", "gone" + stamp));
            Post(site, "LinkButtonSave", new Dictionary<string, string> { { "TextBoxName", "Lost " + stamp } });
            Assert.Equal("Renamed " + stamp, SiteClient.Sql("SELECT NAME FROM UNIT WHERE UNIT_ID = @u", "@u", unit));
        }

        /// <summary>
        /// Returns the SHA-1 of the UTF-8 text as 40 upper-case hex characters, without
        /// BitConverter's dashes.
        /// </summary>
        static string Hash(string text)
        {
            byte[] h = System.Security.Cryptography.SHA1.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(text));
            return BitConverter.ToString(h).Replace("-", "");
        }
    }
}
