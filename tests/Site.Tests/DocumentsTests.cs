using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    /// <summary>The documents job: add a document to a tender, give it headings, preview and print it, through the running site.</summary>
    public class DocumentsTests
    {
        /// <summary>Opens the page and posts it back; signs in again and repeats when the shared admin session was taken
        /// over meanwhile (every helper signs in as admin on the shared site).</summary>
        static void Post(SiteClient site, string path, string target, IDictionary<string, string> values = null, string argument = "")
        {
            for (int i = 0; ; i++)
            {
                site.Get(path);
                if (!site.Url.Contains("Login.aspx?Page=")) site.PostBack(target, values, argument);
                if (i == 2 || !site.Url.Contains("Login.aspx?Page=")) return;
                site.Login("admin", "admin");
            }
        }

        /// <summary>A new tender made through EditProject; returns its ID.</summary>
        static string NewTender(SiteClient site)
        {
            object rfx = SiteClient.Sql("SELECT MIN(RFX_TYPE_ID) FROM RFX_TYPE");
            if (rfx == DBNull.Value)
                rfx = SiteClient.Sql("INSERT INTO RFX_TYPE (NAME, PROJECT_TYPE_ID) VALUES (N'Request for tender', 1); SELECT CAST(SCOPE_IDENTITY() AS int)");
            Post(site, "EditProject.aspx", "LinkButtonSaveChanges", new Dictionary<string, string> {
                { "TextRFTName", "Docs " + Guid.NewGuid().ToString("N").Substring(0, 8) }, { "DropDownListRFTType", rfx.ToString() },
                { "DropDownListCurrency", SiteClient.Sql("SELECT MIN(CURRENCY_ID) FROM CURRENCY").ToString() },
                { "CalPublicationDate", DateTime.Today.AddDays(1).ToString("yyyy-MM-dd 09:00") },
                { "CalClosingDate", DateTime.Today.AddDays(8).ToString("yyyy-MM-dd 17:00") } });
            return Regex.Match(site.Url, @"ProjectID=(\d+)").Groups[1].Value;
        }

        /// <summary>EditDocument takes the session's ID as its key (ShowProject's add-document button passes it).</summary>
        static string AddDocumentUrl(SiteClient site, string project)
        {
            CookieContainer jar = site.Cookies;
            string key = jar.GetCookies(new Uri(SiteClient.Base))["ASP.NET_SessionId"].Value;
            return "EditDocument.aspx?Key=" + key + "&Action=add&ProjectID=" + project;
        }

        [Fact]
        public void DocumentIsAddedGivenHeadingsPreviewedAndPrinted()
        {
            SiteClient site = SiteClient.Admin();
            string project = NewTender(site);
            string type = SiteClient.Sql("SELECT MIN(HEADING_TYPE_ID) FROM HEADING_TYPE WHERE NAME = N'Document'").ToString();
            Post(site, AddDocumentUrl(site, project), "LinkButtonSaveChanges", new Dictionary<string, string> { { "TextDocumentName", "Pump specification" }, { "DropDownListDocumentType", type } });
            Assert.Contains("ShowDocument.aspx?ProjectID=" + project, site.Url);
            string document = Regex.Match(site.Url, @"DocumentID=(\d+)").Groups[1].Value;

            // the tree's root menu: add sub-heading (the document starts with its "Content" heading)
            string page = "ShowDocument.aspx?ProjectID=" + project + "&DocumentID=" + document;
            string add = Regex.Match(site.Html, "(m:0:RNP\\|\\d+)&#39;\\)\"><img[^>]*> Add sub-heading").Groups[1].Value;
            Post(site, page, "DocumentTree1$RadTreeView1", null, add);
            Assert.Equal(2, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM HEADING WHERE PARENT_ID = @d", "@d", document)));

            Post(site, page, "LinkButtonPreview");
            Assert.Contains("Content", site.Text("lblHeadingDetail") ?? site.Html);
            Assert.Contains("New heading", site.Html);

            site.Get("PrintDocument.aspx?DOCID=" + document + "&PROJID=" + project);
            Assert.Equal(200, site.Status);
            Assert.Contains("New heading", site.Html);
        }

        [Fact]
        public void DocumentWithoutNameOrTypeIsRefused()
        {
            SiteClient site = SiteClient.Admin();
            string project = NewTender(site);
            Post(site, AddDocumentUrl(site, project), "LinkButtonSaveChanges", new Dictionary<string, string> { { "TextDocumentName", "" }, { "DropDownListDocumentType", "0" } });
            Assert.Contains("EditDocument.aspx", site.Url);
            Assert.Contains("The name must not be empty.", site.Html);
            Assert.Contains("Select a document type.", site.Html);
            Assert.Equal(0, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM HEADING WHERE PROJECT_ID = @p", "@p", project)));
        }

        [Fact]
        public void DiffShowsTheChangedLinesOfTwoVersions()
        {
            // the paragraph and its earlier version (the paragraph editor stores them; here plain SQL)
            object current = SiteClient.Sql("INSERT INTO PARAGRAPH_DETAIL (NAME, DETAIL_HTML, LANGUAGE_ID) VALUES (N'Duty', N'<p>Flow 40</p><p>Head 30</p><p>Motor 11</p>', 1); SELECT CAST(SCOPE_IDENTITY() AS int)");
            object earlier = SiteClient.Sql("INSERT INTO PARAGRAPH_DETAIL_HISTORY (NAME, DETAIL_HTML, LANGUAGE_ID) VALUES (N'Duty', N'<p>Flow 40</p><p>Head 25</p>', 1); SELECT CAST(SCOPE_IDENTITY() AS int)");
            SiteClient site = SiteClient.Admin();
            site.Get("Controls/DiffToolPage.aspx?ParagraphDetailsID=" + current + "&HistoryID=" + earlier);
            Assert.Matches("LIGHTGREEN;?\\\">\\d+ Motor 11<", site.Html);
            Assert.Contains("Head 25", site.Html);
            Assert.Equal(3, Regex.Matches(site.Html, "LIGHTGREEN").Count);
        }

        [Fact]
        public void SelectedHeadingGetsAParagraphThatIsEditedAndSaved()
        {
            SiteClient site = SiteClient.Admin();
            string project = NewTender(site);
            string type = SiteClient.Sql("SELECT MIN(HEADING_TYPE_ID) FROM HEADING_TYPE WHERE NAME = N'Document'").ToString();
            Post(site, AddDocumentUrl(site, project), "LinkButtonSaveChanges", new Dictionary<string, string> { { "TextDocumentName", "Valve specification" }, { "DropDownListDocumentType", type } });
            string page = "ShowDocument.aspx?ProjectID=" + project + "&DocumentID=" + Regex.Match(site.Url, @"DocumentID=(\d+)").Groups[1].Value;
            Post(site, page, "DocumentTree1$RadTreeView1", null, Regex.Match(site.Html, "(m:0:RNP\\|\\d+)&#39;\\)\"><img[^>]*> Add sub-heading").Groups[1].Value);

            // a click on the new heading opens its details; add a paragraph, write its text and save it
            site.PostBack("DocumentTree1$RadTreeView1", null, "c:0_0");
            site.PostBack("btnAddParagraph");
            Assert.Contains("Write the paragraph text here.", site.Html);
            string text = "Seat leakage class " + Guid.NewGuid().ToString("N").Substring(0, 8);
            site.PostBack("btnPostSubmission", new Dictionary<string, string> { { "RadEditor1", "<p>" + text + "</p>" } });
            Assert.Contains(text, site.Html);
            Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM PARAGRAPH_DETAIL WHERE DETAIL_HTML LIKE @t", "@t", "%" + text + "%")));
        }
    }
}
