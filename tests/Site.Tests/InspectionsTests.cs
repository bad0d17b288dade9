/*
 * These tests drive the running site through SiteClient, which keeps a signed-in session and posts
 * pages back, and they check the results in the database with SiteClient.Sql. They cover
 * inspection items, punch lists, equipment links and vendor panels. Tender makes a project through
 * the EditProject page for the other tests to use. SaveWithPhoto builds the multipart upload
 * itself and sends it through Request, which reuses the client's cookies so the post stays in the
 * same session. Most tests add a random eight-character tag to the names they create, so repeated
 * runs can find their own rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace Site.Tests
{
    /// <summary>The inspections job: punch lists, inspection items of a tender with a photo, their status and report; panels.</summary>
    public class InspectionsTests
    {
        /// <summary>
        /// Bytes sent as crack.png in the upload and compared byte for byte with what GetFile.aspx
        /// returns.
        /// </summary>
        static readonly byte[] Photo = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAEUlEQVR4nGP4z8DwHwyBNAMAR7YH+dQ1WVQAAAAASUVORK5CYII=");

        /// <summary>
        /// Returns the text between the quotes of the first alert('...') call in the page, or an
        /// empty string when there is no alert, because a failed match has an empty group.
        /// </summary>
        static string Alert(SiteClient site)
        {
            return Regex.Match(site.Html, @"alert\('(.*?)'\)").Groups[1].Value;
        }

        /// <summary>A tender made on EditProject (an RFx type and a currency are required there).</summary>
        static string Tender(SiteClient site, string name)
        {
            // MIN over an empty table gives NULL, which comes back as DBNull, so a type is
            // inserted in that case and its new identity is used.
            object rfx = SiteClient.Sql("SELECT MIN(RFX_TYPE_ID) FROM RFX_TYPE");
            if (rfx == DBNull.Value)
                rfx = SiteClient.Sql("INSERT INTO RFX_TYPE (NAME) VALUES (N'Request for tender'); SELECT CAST(SCOPE_IDENTITY() AS int)");
            // The page is loaded first so the postback carries its form state.
            site.Get("EditProject.aspx");
            // The publication date is tomorrow at 09:00 and the closing date is a week after that
            // at 17:00.
            site.PostBack("LinkButtonSaveChanges", new Dictionary<string, string> {
                { "TextRFTName", name }, { "DropDownListRFTType", rfx.ToString() },
                { "DropDownListCurrency", SiteClient.Sql("SELECT MIN(CURRENCY_ID) FROM CURRENCY").ToString() },
                { "CalPublicationDate", DateTime.Today.AddDays(1).ToString("yyyy-MM-dd 09:00") },
                { "CalClosingDate", DateTime.Today.AddDays(8).ToString("yyyy-MM-dd 17:00") } });
            // The tag makes the name unique, so the highest ID with that name is this tender's.
            return SiteClient.Sql("SELECT MAX(PROJECT_ID) FROM PROJECT WHERE NAME = @n", "@n", name).ToString();
        }

        /// <summary>Posts the editor's Save with a photo in its upload field, as the browser's multipart form does.</summary>
        static void SaveWithPhoto(SiteClient site, Dictionary<string, string> values)
        {
            var form = new Dictionary<string, string>();
            // Copies every hidden input, such as the page's state fields, with its value
            // HTML-decoded so it is posted back as the page sent it.
            foreach (Match m in Regex.Matches(site.Html, "<input[^>]*type=\"hidden\"[^>]*>"))
                form[Regex.Match(m.Value, "name=\"([^\"]+)\"").Groups[1].Value] = HttpUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value);
            // The keys are control IDs, and NameOf's result is used as the posted field name.
            foreach (var kv in values) form[site.NameOf(kv.Key)] = kv.Value;
            // This makes ASP.NET run the Save link's handler, as __doPostBack would.
            form["__EVENTTARGET"] = site.NameOf("LinkButtonSave");
            // The file field is found only when type comes before name in its tag. The boundary is
            // a GUID with no dashes, 32 hex digits, so it does not appear in the values.
            string file = Regex.Match(site.Html, "<input type=\"file\" name=\"([^\"]+)\"").Groups[1].Value, b = Guid.NewGuid().ToString("N");
            var body = new MemoryStream();
            foreach (var kv in form)
                Write(body, "--" + b + "\r\nContent-Disposition: form-data; name=\"" + kv.Key + "\"\r\n\r\n" + kv.Value + "\r\n");
            Write(body, "--" + b + "\r\nContent-Disposition: form-data; name=\"" + file + "\"; filename=\"crack.png\"\r\nContent-Type: image/png\r\n\r\n");
            body.Write(Photo, 0, Photo.Length);
            // The closing boundary has two trailing dashes, which ends the multipart body.
            Write(body, "\r\n--" + b + "--\r\n");
            // Posts to the page the client is on, keeping its query string.
            HttpWebRequest req = Request(site, new Uri(site.Url).PathAndQuery.TrimStart('/'));
            req.Method = "POST";
            req.ContentType = "multipart/form-data; boundary=" + b;
            using (Stream s = req.GetRequestStream()) body.WriteTo(s);
            // HttpWebRequest follows redirects by default, so ResponseUri is the page after
            // saving, and loading it into the client updates Url and Html.
            using (WebResponse r = req.GetResponse()) site.Get(r.ResponseUri.PathAndQuery.TrimStart('/'));
        }

        static void Write(Stream s, string text) { byte[] d = Encoding.UTF8.GetBytes(text); s.Write(d, 0, d.Length); }

        /// <summary>A request in the client's session (its cookies), for what SiteClient does not do: uploads and bytes.</summary>
        static HttpWebRequest Request(SiteClient site, string path)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(SiteClient.Base + path);
            // Sharing the client's cookies makes the request part of the signed-in session.
            req.CookieContainer = site.Cookies;
            return req;
        }

        [Fact]
        public void InspectionItemWithPhotoIsListedCompletedAndReported()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            SiteClient site = SiteClient.Admin();
            string project = Tender(site, "Inspected " + tag);

            site.Get("ShowManagePunchlist.aspx");
            site.PostBack("btnAdd");
            site.PostBack("btnSaveChanges", new Dictionary<string, string> { { "txtName", "Punch " + tag } });
            Assert.Contains("Punch " + tag, site.Html);
            string punchlist = SiteClient.Sql("SELECT MAX(PUNCHLIST_ID) FROM PUNCHLIST WHERE NAME = @n", "@n", "Punch " + tag).ToString();

            // ItemID=0 opens the editor for a new item.
            site.Get("InspectionItemEditor.aspx?ProjectID=" + project + "&ItemID=0");
            SaveWithPhoto(site, new Dictionary<string, string> { { "TextBoxLocation", "North wall" },
                { "TextBoxDescription", "Crack " + tag }, { "DropDownListPunchListType", punchlist } });
            // After saving, the redirect's URL carries the new item's ID, and a 0 there would mean
            // nothing was saved.
            string item = Regex.Match(site.Url, @"ItemID=(\d+)").Groups[1].Value;
            Assert.NotEqual("0", item);
            Assert.Contains("GetFile.aspx?INSPECATTACHMENTID=" + item, site.Html);
            using (WebResponse r = Request(site, "GetFile.aspx?INSPECATTACHMENTID=" + item).GetResponse())
            using (var copy = new MemoryStream()) { r.GetResponseStream().CopyTo(copy); Assert.Equal(Photo, copy.ToArray()); }
            // the photo's pages send a visitor who has not signed in to the login page
            foreach (string path in new[] { "GetFile.aspx?INSPECATTACHMENTID=" + item, "ShowAttachment.aspx?Type=INSPECTION_ITEM&ID=" + item })
            {
                // A new client has no session cookie.
                SiteClient anonymous = new SiteClient();
                anonymous.Get(path);
                Assert.Contains("Login.aspx?Page=", anonymous.Url);
            }

            site.Get("InspectionManager.aspx?ProjectID=" + project);
            Assert.Contains("Crack " + tag, site.Html);
            // With status 1 chosen, the new item, which is not completed, drops out of the list.
            site.PostBack("ddlStatus", new Dictionary<string, string> { { "ddlStatus", "1" } });
            Assert.DoesNotContain("Crack " + tag, site.Html);

            // closing the item keeps its earlier state as history
            site.Get("InspectionItemEditor.aspx?ProjectID=" + project + "&ItemID=" + item);
            // Ticking Completed closes the item, and the description is posted again with it.
            site.PostBack("LinkButtonSave", new Dictionary<string, string> { { "TextBoxDescription", "Crack " + tag },
                { "TextBoxCorrectionResults", "Sealed " + tag }, { "CheckBoxCompleted", "on" } });
            Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM INSPECTION_ITEM_HISTORY WHERE TRACKID = @i", "@i", item)));

            site.Get("InspectionManager.aspx?ProjectID=" + project);
            site.PostBack("ddlStatus", new Dictionary<string, string> { { "ddlStatus", "1" } });
            // The completed item now shows under status 1.
            Assert.Contains("Crack " + tag, site.Html);
            // The report holds both the tender's name and the correction text entered when the
            // item was closed.
            site.PostBack("LinkButtonPrintReport", new Dictionary<string, string> { { "ddlStatus", "1" } });
            Assert.Contains("Inspected " + tag, site.Html);
            Assert.Contains("Sealed " + tag, site.Html);
        }

        [Fact]
        public void EquipmentAddedToATenderIsLinkedToTheTendersComponents()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            SiteClient site = SiteClient.Admin();
            string project = Tender(site, "Equipped " + tag);
            // a heading of the tender with two components, a pump and its motor (no page of the site makes components)
            object heading = SiteClient.Sql("INSERT INTO HEADING (NAME, PARENT_ID, PROJECT_ID) VALUES (N'Plant', 0, @p); SELECT CAST(SCOPE_IDENTITY() AS int)", "@p", project);
            // COMPONENT_ID is set explicitly, so the next free ID is taken as MAX + 1, or 1 on an
            // empty table.
            int pump = Convert.ToInt32(SiteClient.Sql("SELECT ISNULL(MAX(COMPONENT_ID), 0) + 1 FROM COMPONENT"));
            SiteClient.Sql("INSERT INTO COMPONENT (COMPONENT_ID, COMPONENT_NAME, HEADING_ID, PART_ID) VALUES (@c, N'Pump', @h, 1), (@c + 1, N'Motor', @h, 1)", "@c", pump, "@h", heading);

            site.Get("InspectionManager.aspx?ProjectID=" + project);
            // Opens equipment configuration, and adding new equipment there should link it to the
            // tender's components.
            site.PostBack("btnEQConfiguration");
            site.PostBack("btnAddNew");
            string links = "SELECT COUNT(*) FROM COMPONENT_EQUIPMENT_LINK l JOIN EQUIPMENT e ON e.EQUIPMENT_ID = l.EQUIPMENT_ID WHERE e.PROJECT_ID = @p";
            // Both new components are linked, and the second count shows there are no links to
            // other components of the tender.
            Assert.Equal(2, Convert.ToInt32(SiteClient.Sql(links + " AND l.COMPONENT_ID IN (@c, @c + 1)", "@p", project, "@c", pump)));
            Assert.Equal(2, Convert.ToInt32(SiteClient.Sql(links, "@p", project)));
        }

        [Fact]
        public void DefaultPunchListIsNotDeleted()
        {
            SiteClient site = SiteClient.Admin();
            site.Get("ShowManagePunchlist.aspx");
            // With no punch lists yet, one is added through the page so that a list to select
            // exists.
            if (Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM PUNCHLIST")) == 0)
                site.PostBack("btnAdd");
            string name = (string)SiteClient.Sql("SELECT NAME FROM PUNCHLIST WHERE PUNCHLIST_ID = 1");
            // Finds the postback target of the grid row whose first cell is punch list 1's name.
            // The quotes in the page are HTML-encoded as &#39;.
            string row = Regex.Match(site.Html, @"__doPostBack\(&#39;([^&]*gdPL[^&]*)&#39;,&#39;RowClick&#39;\);"">\s*<td>" + Regex.Escape(name) + "</td>").Groups[1].Value;
            // RowClick is passed as the event argument, which selects the row.
            site.PostBack(row, null, "RowClick");
            site.PostBack("btnDelete");
            Assert.Contains("cannot be deleted", Alert(site));
            // The row is still there after the refused delete.
            Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM PUNCHLIST WHERE PUNCHLIST_ID = 1")));
        }

        [Fact]
        public void EditorWithoutItemSaysSo()
        {
            SiteClient site = SiteClient.Admin();
            // Without an ItemID the editor shows a message and closes its window.
            site.Get("InspectionItemEditor.aspx?ProjectID=1");
            Assert.Contains("could not be opened", site.Html);
            Assert.Contains("window.close(false)", site.Html);
        }

        [Fact]
        public void VendorIsLinkedToAPanelOnce()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            // an inactive vendor user, so the demo licence's count of active users stays as it is
            int user = Convert.ToInt32(SiteClient.Sql("INSERT INTO [USER] (LOGIN, FIRSTNAME, LASTNAME, UNIT_ID, USER_TYPE_ID, STATUS_ID, PARENT_USER_ID) " +
                "VALUES (@l, N'Pan', @l, 2, 4, 2, 0); SELECT CAST(SCOPE_IDENTITY() AS int)", "@l", "panel" + tag));
            SiteClient site = SiteClient.Admin();
            site.Get("ShowManagePanels.aspx");
            site.PostBack("btnAddPanel");
            site.PostBack("btnSaveChanges", new Dictionary<string, string> { { "TxtBox_Editing", "Panel " + tag } });
            string panel = SiteClient.Sql("SELECT MAX(PANEL_ID) FROM PANEL WHERE NAME = @n", "@n", "Panel " + tag).ToString();

            // The action string names the vendor's user ID and the hidden field names the panel,
            // and the same form is posted twice.
            var drop = new Dictionary<string, string> { { "hdAction", "DROPVENDOR|" + user }, { "ManagePanel1$Hidden1", panel } };
            site.PostBack("ManagePanel1$ButtonAction", drop);
            Assert.Contains("panel" + tag, site.Html);
            site.PostBack("ManagePanel1$ButtonAction", drop);
            // The second drop is refused with an alert, and only one link row exists.
            Assert.Contains("already in the panel", Alert(site));
            Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM VENDOR_PANEL_LINK WHERE PANEL_ID = @p AND VENDOR_USER_ID = @u", "@p", panel, "@u", user)));
        }
    }
}
