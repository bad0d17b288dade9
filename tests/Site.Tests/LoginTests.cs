using System;
using System.Security.Cryptography;
using System.Text;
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

        static string Hash(string text)
        {
            byte[] h = SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(text));
            return BitConverter.ToString(h).Replace("-", "");
        }
    }
}
