using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Site.Tests
{
    /// <summary>
    /// A browser for the tests: keeps the session cookie, reads the page's form fields and posts them back the way
    /// __doPostBack does. The site's address comes from ELRENO_SITE (default http://127.0.0.1:8080/).
    /// </summary>
    public class SiteClient
    {
        public static readonly string Base = (Environment.GetEnvironmentVariable("ELRENO_SITE") ?? "http://127.0.0.1:8080/").TrimEnd('/') + "/";
        public static readonly string Database = Environment.GetEnvironmentVariable("ELRENO_SITE_SQL")
            ?? "Data Source=127.0.0.1,14330;Initial Catalog=elreNo;User ID=sa;Password=sa";

        readonly CookieContainer cookies = new CookieContainer();
        /// <summary>The session's cookies, for requests the tests build themselves (multipart uploads, the session key).</summary>
        public CookieContainer Cookies { get { return cookies; } }
        public string Url { get; private set; }
        public string Html { get; private set; }
        public int Status { get; private set; }

        public string Get(string path)
        {
            return Send(path, null);
        }

        /// <summary>Posts the current page back with the given event target (a control ID's ending) and field values
        /// (keyed by the endings of the fields' names).</summary>
        public string PostBack(string target, IDictionary<string, string> values = null, string argument = "")
        {
            Dictionary<string, string> form = HiddenFields();
            foreach (Match m in Regex.Matches(Html, "<input[^>]*type=\"(?:text|password)\"[^>]*>"))
            {
                Match n = Regex.Match(m.Value, "name=\"([^\"]+)\""), v = Regex.Match(m.Value, "value=\"([^\"]*)\"");
                if (n.Success) form[n.Groups[1].Value] = v.Success ? HttpUtility.HtmlDecode(v.Groups[1].Value) : "";
            }
            // what a browser posts besides: checked boxes and radio buttons, each list's chosen (or first) option
            foreach (Match m in Regex.Matches(Html, "<input[^>]*type=\"(?:checkbox|radio)\"[^>]*>"))
            {
                Match n = Regex.Match(m.Value, "name=\"([^\"]+)\""), v = Regex.Match(m.Value, "value=\"([^\"]*)\"");
                if (n.Success && m.Value.Contains("checked") && !m.Value.Contains("disabled"))
                    form[n.Groups[1].Value] = v.Success ? HttpUtility.HtmlDecode(v.Groups[1].Value) : "on";
            }
            foreach (Match m in Regex.Matches(Html, "<select([^>]*)>(.*?)</select>", RegexOptions.Singleline))
            {
                Match n = Regex.Match(m.Groups[1].Value, "name=\"([^\"]+)\"");
                Match o = Regex.Match(m.Groups[2].Value, "<option[^>]*selected[^>]*value=\"([^\"]*)\"|<option[^>]*value=\"([^\"]*)\"[^>]*selected");
                if (!o.Success) o = Regex.Match(m.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"()");
                if (n.Success && o.Success && !m.Groups[1].Value.Contains("disabled"))
                    form[n.Groups[1].Value] = HttpUtility.HtmlDecode(o.Groups[1].Value + o.Groups[2].Value);
            }
            if (values != null)
                foreach (KeyValuePair<string, string> kv in values)
                    form[NameOf(kv.Key)] = kv.Value;
            form["__EVENTTARGET"] = target == null ? "" : NameOf(target);
            form["__EVENTARGUMENT"] = argument;
            StringBuilder body = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in form)
                body.Append(body.Length == 0 ? "" : "&").Append(HttpUtility.UrlEncode(kv.Key)).Append('=').Append(HttpUtility.UrlEncode(kv.Value));
            return Send(new Uri(Url).PathAndQuery.TrimStart('/'), body.ToString());
        }

        /// <summary>The full name of the form field or postback target whose name ends with $id.</summary>
        public string NameOf(string id)
        {
            Match m = Regex.Match(Html, "name=\"([^\"]*\\$" + Regex.Escape(id) + ")\"");
            if (!m.Success) m = Regex.Match(Html, "__doPostBack\\((?:'|&#39;)([^'&]*\\$" + Regex.Escape(id) + ")(?:'|&#39;)");
            return m.Success ? m.Groups[1].Value : id;
        }

        /// <summary>The text of the element whose id ends with the given ID.</summary>
        public string Text(string id)
        {
            Match m = Regex.Match(Html, "id=\"[^\"]*" + Regex.Escape(id) + "\"[^>]*>(.*?)</", RegexOptions.Singleline);
            return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        /// <summary>A client signed in as the administrator.</summary>
        public static SiteClient Admin()
        {
            SiteClient site = new SiteClient();
            site.Login("admin", "admin");
            return site;
        }

        public void Login(string user, string password)
        {
            Get("Login.aspx");
            PostBack("btnLogin", new Dictionary<string, string> { { "txtUserName", user }, { "txtPassword", password } });
            // signed in elsewhere: take that session over, as the page's ForceLogout does once the user confirms
            Match other = Regex.Match(Html, "ForceLogout\\((\\d+)\\)");
            if (other.Success)
                PostBack("btnForceLogout", new Dictionary<string, string> { { "txtUserID", other.Groups[1].Value } });
        }

        /// <summary>Runs a step as admin: when another admin sign-in took the session over and the step ended on the login
        /// page, signs in again and repeats it (three times at most).</summary>
        public void AsAdmin(Action step)
        {
            step();
            for (int i = 0; i < 3 && Url.Contains("Login.aspx"); i++) { Login("admin", "admin"); step(); }
        }

        /// <summary>Runs a test again (three tries in all) when another client signed in as admin took its session over meanwhile.</summary>
        public static void Retry(Action test)
        {
            for (int attempt = 0; ; attempt++)
            {
                try { test(); return; }
                catch (Exception) when (attempt < 2) { System.Threading.Thread.Sleep(3000); }
            }
        }

        Dictionary<string, string> HiddenFields()
        {
            Dictionary<string, string> f = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input[^>]*type=\"hidden\"[^>]*>"))
            {
                Match n = Regex.Match(m.Value, "name=\"([^\"]+)\""), v = Regex.Match(m.Value, "value=\"([^\"]*)\"");
                if (n.Success) f[n.Groups[1].Value] = v.Success ? HttpUtility.HtmlDecode(v.Groups[1].Value) : "";
            }
            return f;
        }

        string Send(string path, string body)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Base + path);
            req.CookieContainer = cookies;
            if (Url != null) req.Referer = Url;
            req.Timeout = 180000;
            if (body != null)
            {
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                byte[] data = Encoding.UTF8.GetBytes(body);
                using (Stream s = req.GetRequestStream()) s.Write(data, 0, data.Length);
            }
            HttpWebResponse resp;
            try { resp = (HttpWebResponse)req.GetResponse(); }
            catch (WebException e) when (e.Response != null) { resp = (HttpWebResponse)e.Response; }
            using (resp)
            using (StreamReader r = new StreamReader(resp.GetResponseStream()))
            {
                Status = (int)resp.StatusCode;
                Url = resp.ResponseUri.ToString();
                Html = r.ReadToEnd();
            }
            return Html;
        }

        /// <summary>What <see cref="CorrespondenceTender"/> sets up.</summary>
        public class Tender { public SiteClient Buyer; public int Unit, Vendor; public string Project, Document, Heading, Desk; }

        /// <summary>A tender of the buyer (admin) on which a new vendor unit's user (password "secret") is invited, with a
        /// document that holds one heading, open; and the buyer's correspondence team (role 12), given its mail address or none.</summary>
        public static Tender CorrespondenceTender(string tag, string unitName, string vendorLogin, string vendorMail, string deskMail)
        {
            Tender t = new Tender();
            object rfx = Sql("SELECT MIN(RFX_TYPE_ID) FROM RFX_TYPE");
            if (rfx == DBNull.Value)
                rfx = Sql("INSERT INTO RFX_TYPE (NAME, PROJECT_TYPE_ID) VALUES (N'Request for tender', 1); SELECT CAST(SCOPE_IDENTITY() AS int)");
            t.Unit = NewVendor(unitName, vendorLogin, vendorMail, out t.Vendor);
            SiteClient buyer = t.Buyer = Admin();
            buyer.Get("EditProject.aspx");
            buyer.PostBack("LinkButtonSaveChanges", new Dictionary<string, string> {
                { "TextRFTName", "Letters " + tag }, { "DropDownListRFTType", rfx.ToString() }, { "DropDownListCurrency", "1" },
                { "CalPublicationDate", DateTime.Today.AddDays(1).ToString("yyyy-MM-dd 09:00") }, { "CalClosingDate", DateTime.Today.AddDays(8).ToString("yyyy-MM-dd 17:00") } });
            t.Project = Regex.Match(buyer.Url, @"ProjectID=(\d+)").Groups[1].Value;
            buyer.Invite(t.Unit, t.Vendor);
            buyer.Get("EditDocument.aspx?Key=" + buyer.Cookies.GetCookies(new Uri(Base))["ASP.NET_SessionId"].Value + "&Action=add&ProjectID=" + t.Project);
            buyer.PostBack("LinkButtonSaveChanges", new Dictionary<string, string> { { "TextDocumentName", "Pump specification" },
                { "DropDownListDocumentType", Regex.Match(buyer.Html, "<option value=\"([1-9]\\d*)\">Document</option>").Groups[1].Value } });
            t.Document = Regex.Match(buyer.Url, @"DocumentID=(\d+)").Groups[1].Value;
            buyer.PostBack("DocumentTree1$RadTreeView1", null, Regex.Match(buyer.Html, "(m:0:RNP\\|\\d+)&#39;\\)\"><img[^>]*> Add sub-heading").Groups[1].Value);
            t.Heading = Sql("SELECT MAX(HEADING_ID) FROM HEADING WHERE PARENT_ID = @d", "@d", t.Document).ToString();
            // no page of this job opens a tender: open (6), and published (the vendor's role starts at publication);
            // the buyer's correspondence team (role 12): an internal user, inactive because of the licence
            Sql("UPDATE PROJECT SET APPROVAL_STATUS_ID = 6, PROJECT_STATUS_ID = 2 WHERE PROJECT_ID = @p; UPDATE USER_PROJECT_ROLE_LINK SET STARTING = DATEADD(hour, -1, GETDATE()) WHERE PROJECT_ID = @p", "@p", t.Project);
            t.Desk = Sql("INSERT INTO [USER] (LOGIN, FIRSTNAME, LASTNAME, UNIT_ID, USER_TYPE_ID, STATUS_ID, PARENT_USER_ID, EMAIL_ADDRESS1) VALUES (@l, N'Dana', N'Desk', 1, 3, 2, 0, @m); SELECT CAST(SCOPE_IDENTITY() AS int)", "@l", "desk" + tag, "@m", (object)deskMail ?? DBNull.Value).ToString();
            Sql("INSERT INTO USER_PROJECT_ROLE_LINK (USER_ID, PROJECT_ID, ROLE_ID, STARTING) VALUES (@u, @p, 12, DATEADD(hour, -1, GETDATE()))", "@u", t.Desk, "@p", t.Project);
            return t;
        }

        /// <summary>A new vendor unit and its user (password "secret"); returns the unit's ID.</summary>
        public static int NewVendor(string unitName, string login, string mail, out int user)
        {
            int unit = Convert.ToInt32(Sql("INSERT INTO UNIT (NAME, PARENT_UNIT_ID, UNIT_TYPE_ID, STATUS_ID) VALUES (@n, 2, 2, 1); SELECT CAST(SCOPE_IDENTITY() AS int)", "@n", unitName));
            user = Convert.ToInt32(Sql("INSERT INTO [USER] (LOGIN, FIRSTNAME, LASTNAME, UNIT_ID, USER_TYPE_ID, STATUS_ID, PARENT_USER_ID, EMAIL_ADDRESS1) VALUES (@l, N'Paul', N'Pal', @u, 4, 1, 0, @m); SELECT CAST(SCOPE_IDENTITY() AS int)", "@l", login, "@u", unit, "@m", mail));
            Sql("UPDATE [USER] SET PASSWORD = @pw WHERE USER_ID = @id", "@pw", BitConverter.ToString(System.Security.Cryptography.SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(user + "secret"))).Replace("-", ""), "@id", user);
            return unit;
        }

        /// <summary>A heading with nothing to answer on asks for no response: link it a paragraph.</summary>
        public static void LinkParagraph(object heading)
        {
            Sql("INSERT INTO PARAGRAPH_HEADING_LINK (HEADING_ID, PARAGRAPH_ID, SORT_ORDER) VALUES (@h, @n, 1)", "@h", heading,
                "@n", Sql("INSERT INTO PARAGRAPH (NAME) VALUES (N'Pump'); SELECT CAST(SCOPE_IDENTITY() AS int)"));
        }

        /// <summary>On the tender's ShowProject page: invites a vendor unit's user (the page's vendor picker).</summary>
        public void Invite(int unit, int user)
        {
            Dictionary<string, string> pick = new Dictionary<string, string> { { "ProjectVendorRole1$VendorBy", "rbtUnit" }, { "ProjectVendorRole1$ddlUnits", unit.ToString() } };
            PostBack("ProjectVendorRole1$ddlUnits", pick);
            pick["ProjectVendorRole1$ddlUsers"] = user.ToString();
            PostBack("ProjectVendorRole1$ddlUsers", pick);
        }

        /// <summary>On the User roles page (ShowManageRoles.aspx): selects the named role in the roles tree.</summary>
        public void SelectRole(string role)
        {
            PostBack("ctl00$Content$RolesTree1$tvwRole", null, Regex.Match(Html, "&#39;(c:[0-9_]+)&#39;\\)\" data-path=\"[0-9_]+\" data-text=\"" + role + "\"").Groups[1].Value);
        }

        /// <summary>Runs one statement against the site's database (setting up what the site has no page for).</summary>
        public static object Sql(string text, params object[] namesAndValues)
        {
            using (SqlConnection c = new SqlConnection(Database))
            using (SqlCommand cmd = new SqlCommand(text, c))
            {
                for (int i = 0; i < namesAndValues.Length; i += 2)
                    cmd.Parameters.AddWithValue((string)namesAndValues[i], namesAndValues[i + 1]);
                c.Open();
                return cmd.ExecuteScalar();
            }
        }
    }
}
