/*
 * Drives the running site through SiteClient and checks the results in its database. It covers a
 * tender's documents: adding them, building their heading trees, numbering, previewing and
 * printing them, writing paragraphs and attachments, importing sheets and CSV files, spare parts,
 * vendors' answers and the paragraph library. The helpers build on each other: NewTender feeds
 * AddDocument, which feeds NewParagraph, and NewParagraph leaves the client on the paragraph
 * editor that SaveParagraph and Upload then use. Post wraps a page load and a postback and signs
 * in again when the admin session was lost. Upload sends a file through a page's upload frame, and
 * Import then fires the page's own file-uploaded action. New rows are found again by MIN or MAX
 * queries or by unique GUID tails, because many runs share one database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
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
            // Runs at most three times (i = 0, 1, 2), so it signs in again no more than twice. For
            // example, if the first load lands on the login page and the second does not, the loop
            // posts back on the second pass and returns.
            for (int i = 0; ; i++)
            {
                // The page is loaded fresh on every pass, so the postback uses that page's current
                // form and the login redirect shows up in Url.
                site.Get(path);
                // Posting back on the login page would send the wrong form, so the postback
                // happens only when the requested page actually opened.
                if (!site.Url.Contains("Login.aspx?Page=")) site.PostBack(target, values, argument);
                // Returns on success, and also after the third pass whatever the outcome; the
                // caller's own assertions then show a page that never opened.
                if (i == 2 || !site.Url.Contains("Login.aspx?Page=")) return;
                // The next pass loads path again under the new session.
                site.Login("admin", "admin");
            }
        }

        /// <summary>A new tender made through EditProject; returns its ID.</summary>
        static string NewTender(SiteClient site)
        {
            // MIN over an empty table gives DBNull, which is how a database without any RFX type
            // is detected.
            object rfx = SiteClient.Sql("SELECT MIN(RFX_TYPE_ID) FROM RFX_TYPE");
            if (rfx == DBNull.Value)
                rfx = SiteClient.Sql("INSERT INTO RFX_TYPE (NAME, PROJECT_TYPE_ID) VALUES (N'Request for tender', 1); SELECT CAST(SCOPE_IDENTITY() AS int)");
            // The tender name gets eight hex digits from a GUID, so repeated runs never share a
            // name. Publication is set to tomorrow at 09:00 and closing to eight days from today
            // at 17:00, which puts closing seven days after publication.
            Post(site, "EditProject.aspx", "LinkButtonSaveChanges", new Dictionary<string, string> {
                { "TextRFTName", "Docs " + Guid.NewGuid().ToString("N").Substring(0, 8) }, { "DropDownListRFTType", rfx.ToString() },
                { "DropDownListCurrency", SiteClient.Sql("SELECT MIN(CURRENCY_ID) FROM CURRENCY").ToString() },
                { "CalPublicationDate", DateTime.Today.AddDays(1).ToString("yyyy-MM-dd 09:00") },
                { "CalClosingDate", DateTime.Today.AddDays(8).ToString("yyyy-MM-dd 17:00") } });
            // After the save the site redirects to a URL carrying ProjectID; a failed match yields
            // an empty group value rather than throwing.
            return Regex.Match(site.Url, @"ProjectID=(\d+)").Groups[1].Value;
        }

        /// <summary>EditDocument takes the session's ID as its key (ShowProject's add-document button passes it).</summary>
        static string AddDocumentUrl(SiteClient site, string project)
        {
            CookieContainer jar = site.Cookies;
            // Reads the session cookie that the site set for the base address. Its value becomes
            // the Key parameter, so the URL is valid only for this client's current session.
            string key = jar.GetCookies(new Uri(SiteClient.Base))["ASP.NET_SessionId"].Value;
            // Action=add makes EditDocument create a new document under the given tender instead
            // of editing one.
            return "EditDocument.aspx?Key=" + key + "&Action=add&ProjectID=" + project;
        }

        /// <summary>Adds a document of type Document to the tender through EditDocument; the site then shows it.</summary>
        static void AddDocument(SiteClient site, string project, string name)
        {
            // Looks up the heading type named Document and sends its ID as the dropdown value.
            string type = SiteClient.Sql("SELECT MIN(HEADING_TYPE_ID) FROM HEADING_TYPE WHERE NAME = N'Document'").ToString();
            // The URL is built once from the session that is current at the call, and Post then
            // loads and saves it.
            Post(site, AddDocumentUrl(site, project), "LinkButtonSaveChanges", new Dictionary<string, string> { { "TextDocumentName", name }, { "DropDownListDocumentType", type } });
        }

        /// <summary>The print panel's link to the named document (its GetUrl call, sub-tenders left out), without the options.</summary>
        static string PrintUrl(SiteClient site, string document)
        {
            // Group 1 is the first GetUrl argument (the document ID) and group 2 the second (the
            // tender ID). The pattern requires the false fourth argument and the document name as
            // the link text. The name goes into the pattern unescaped, so callers pass names made
            // only of letters and spaces.
            Match link = Regex.Match(site.Html, @"GetUrl\((\d+), (\d+), this, false\)""[^>]*>" + document + "<");
            // BINCLUDESUB=false matches the false argument in the link. Callers append their own
            // options with further &name=value pairs.
            return "PrintDocument.aspx?PROJID=" + link.Groups[2].Value + "&DOCID=" + link.Groups[1].Value + "&BINCLUDESUB=false";
        }

        /// <summary>The tender page's printable documents, then the named one opened as its link does.</summary>
        static void OpenPrintable(SiteClient site, string project, string document)
        {
            // The button on the tender page brings up the printable documents panel that PrintUrl
            // searches.
            Post(site, "ShowProject.aspx?ProjectID=" + project, "LinkButtonGeneratePrintableDocument");
            // The client ends on the printed document, where callers check its HTML.
            site.Get(PrintUrl(site, document));
        }

        /// <summary>Writes a new text, prefix and a unique tail, into the open paragraph editor and saves it; returns the text.</summary>
        static string SaveParagraph(SiteClient site, string prefix)
        {
            // The tail is the first eight of the GUID's 32 hex digits, so "Seat leakage class"
            // becomes the prefix, a space and eight hex characters, and a LIKE search finds
            // exactly this run's text.
            string text = prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The paragraph editor must already be open on the client, as NewParagraph leaves it;
            // the text is sent wrapped in a p element.
            site.PostBack("btnPostSubmission", new Dictionary<string, string> { { "RadEditor1", "<p>" + text + "</p>" } });
            // Callers use the returned text to find the paragraph in later pages or in
            // PARAGRAPH_DETAIL.
            return text;
        }

        [Fact]
        public void DocumentIsAddedGivenHeadingsPreviewedAndPrinted()
        {
            // SiteClient.Admin gives a client signed in as the admin account, which every step of
            // this test uses.
            SiteClient site = SiteClient.Admin();
            string project = NewTender(site);
            string type = SiteClient.Sql("SELECT MIN(HEADING_TYPE_ID) FROM HEADING_TYPE WHERE NAME = N'Document'").ToString();
            // Same steps as AddDocument, written out here with the document type looked up just
            // above.
            Post(site, AddDocumentUrl(site, project), "LinkButtonSaveChanges", new Dictionary<string, string> { { "TextDocumentName", "Pump specification" }, { "DropDownListDocumentType", type } });
            // A successful save redirects to the new document's ShowDocument page, which carries
            // its DocumentID.
            Assert.Contains("ShowDocument.aspx?ProjectID=" + project, site.Url);
            // The document's ID is also a HEADING row, because it is used below as PARENT_ID for
            // its headings.
            string document = Regex.Match(site.Url, @"DocumentID=(\d+)").Groups[1].Value;

            // the tree's root menu: add sub-heading (the document starts with its "Content" heading)
            string page = "ShowDocument.aspx?ProjectID=" + project + "&DocumentID=" + document;
            // Pulls the event argument m:0:RNP|<id> from the root node's menu item labelled Add
            // sub-heading. The &#39; is the HTML-encoded quote that closes the script call, so it
            // marks where the argument ends.
            string add = Regex.Match(site.Html, "(m:0:RNP\\|\\d+)&#39;\\)\"><img[^>]*> Add sub-heading").Groups[1].Value;
            // Posting that argument to the tree is what the menu click does, and it adds one
            // heading under the document.
            Post(site, page, "DocumentTree1$RadTreeView1", null, add);
            // Expects two children: the Content heading that every new document starts with, plus
            // the one just added.
            Assert.Equal(2, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM HEADING WHERE PARENT_ID = @d", "@d", document)));

            // The preview button of the document page.
            Post(site, page, "LinkButtonPreview");
            // Text may return null when the label is absent; the check then falls back to the
            // whole page's HTML.
            Assert.Contains("Content", site.Text("lblHeadingDetail") ?? site.Html);
            // New heading is the name a freshly added heading gets.
            Assert.Contains("New heading", site.Html);

            // PrintDocument opened with only the two IDs and no print options.
            site.Get("PrintDocument.aspx?DOCID=" + document + "&PROJID=" + project);
            Assert.Equal(200, site.Status);
            Assert.Contains("New heading", site.Html);
        }

        [Fact]
        public void PreviewChosenForADocumentIsShownWhenItIsOpenedAgain()
        {
            SiteClient site = SiteClient.Admin();
            string project = NewTender(site);
            AddDocument(site, project, "Valve specification");
            // Builds the document page's address from the ID in the URL that AddDocument's save
            // redirected to.
            string page = "ShowDocument.aspx?ProjectID=" + project + "&DocumentID=" + Regex.Match(site.Url, @"DocumentID=(\d+)").Groups[1].Value;
            Post(site, page, "LinkButtonPreview");
            // The preview panel's element ID may carry a naming prefix, so only its ending
            // PanelPreview is matched.
            Assert.Matches("id=\"[^\"]*PanelPreview\"", site.Html);

            // A plain GET with no postback: the preview must still show, so the choice is kept
            // beyond the postback that made it.
            site.Get(page);
            Assert.Equal(200, site.Status);
            Assert.Matches("id=\"[^\"]*PanelPreview\"", site.Html);
        }

        [Fact]
        public void HeadingsNumbered123ArePrintedWithTheirNumbers()
        {
            // the document's Content heading gets a sub-heading (its own menu), then the tree's numbering list is set to "1, 2, 3"
            SiteClient site = SiteClient.Admin();
            string project = NewTender(site);
            AddDocument(site, project, "Fan specification");
            string document = Regex.Match(site.Url, @"DocumentID=(\d+)").Groups[1].Value;
            string page = "ShowDocument.aspx?ProjectID=" + project + "&DocumentID=" + document;
            // Path 0_0 is the first node under the root, the Content heading. Its own menu (SNP)
            // adds a sub-heading to it, not to the root.
            Post(site, page, "DocumentTree1$RadTreeView1", null, Regex.Match(site.Html, "(m:0_0:SNP\\|\\d+)&#39;\\)\"><img[^>]*> Add sub-heading").Groups[1].Value);
            // Sends the numbering list's value 1 as its own postback target, as its change event
            // does.
            Post(site, page, "DocumentTree1$ddlFormatNumber", new Dictionary<string, string> { { "DocumentTree1$ddlFormatNumber", "1" } });
            // The tree shows the number before the heading's text in data-text.
            Assert.Contains("data-text=\"1. Content\"", site.Html);

            site.Get("PrintDocument.aspx?DOCID=" + document + "&PROJID=" + project);
            // The printout numbers headings by depth: the Content heading is 1. and its first
            // child is 1.1.
            Assert.Contains(">1. Content<", site.Html);
            Assert.Contains(">1.1. New heading<", site.Html);
        }

        [Fact]
        public void HeadingDraggedAboveOrBelowASiblingLandsThere()
        {
            // four headings side by side: the document's Content heading and three added from the tree's root menu
            SiteClient site = SiteClient.Admin();
            string project = NewTender(site);
            AddDocument(site, project, "Hoist specification");
            string document = Regex.Match(site.Url, @"DocumentID=(\d+)").Groups[1].Value;
            string page = "ShowDocument.aspx?ProjectID=" + project + "&DocumentID=" + document;
            string add = Regex.Match(site.Html, "(m:0:RNP\\|\\d+)&#39;\\)\"><img[^>]*> Add sub-heading").Groups[1].Value;
            // The same root menu argument posted three times gives four children in all, counting
            // Content.
            for (int i = 0; i < 3; i++) Post(site, page, "DocumentTree1$RadTreeView1", null, add);
            // Maps a 1-based SORT_ORDER to the heading ID in that place; the queries below depend
            // on the positions being 1 to 4.
            Func<int, object> at = place => SiteClient.Sql("SELECT HEADING_ID FROM HEADING WHERE PARENT_ID = @d AND SORT_ORDER = @s", "@d", document, "@s", place);
            // Both IDs are kept so that their new places can be checked after the moves.
            object first = at(1), fourth = at(4);

            // the tree's drop (dragged node, target node, side): the fourth up above the second, then the first down below the third
            Post(site, page, "DocumentTree1$RadTreeView1", null, "d:0_3:0_1:above");
            Assert.Equal(fourth, at(2));
            // Post reloads the page, so the paths now follow the new order. Dropping 0_0 (A) below
            // 0_2 (B) turns A D B C into D B A C, so A has SORT_ORDER 3.
            Post(site, page, "DocumentTree1$RadTreeView1", null, "d:0_0:0_2:below");
            Assert.Equal(first, at(3));
        }

        [Fact]
        public void DocumentWithoutNameOrTypeIsRefused()
        {
            SiteClient site = SiteClient.Admin();
            string project = NewTender(site);
            // An empty name together with type 0, which is no type, trips both checks at once.
            Post(site, AddDocumentUrl(site, project), "LinkButtonSaveChanges", new Dictionary<string, string> { { "TextDocumentName", "" }, { "DropDownListDocumentType", "0" } });
            // The page stays on EditDocument instead of redirecting to ShowDocument.
            Assert.Contains("EditDocument.aspx", site.Url);
            Assert.Contains("The name must not be empty.", site.Html);
            Assert.Contains("Select a document type.", site.Html);
            // The refused save writes no HEADING row for the tender at all, not even the
            // document's own.
            Assert.Equal(0, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM HEADING WHERE PROJECT_ID = @p", "@p", project)));
        }

        [Fact]
        public void DiffShowsTheChangedLinesOfTwoVersions()
        {
            // the paragraph and its earlier version (the paragraph editor stores them; here plain SQL)
            object current = SiteClient.Sql("INSERT INTO PARAGRAPH_DETAIL (NAME, DETAIL_HTML, LANGUAGE_ID) VALUES (N'Duty', N'<p>Flow 40</p><p>Head 30</p><p>Motor 11</p>', 1); SELECT CAST(SCOPE_IDENTITY() AS int)");
            // The earlier version goes into the history table, so its ID is independent of the
            // current one's.
            object earlier = SiteClient.Sql("INSERT INTO PARAGRAPH_DETAIL_HISTORY (NAME, DETAIL_HTML, LANGUAGE_ID) VALUES (N'Duty', N'<p>Flow 40</p><p>Head 25</p>', 1); SELECT CAST(SCOPE_IDENTITY() AS int)");
            SiteClient site = SiteClient.Admin();
            // The diff page takes both IDs in its query string.
            site.Get("Controls/DiffToolPage.aspx?ParagraphDetailsID=" + current + "&HistoryID=" + earlier);
            // A changed line is drawn with a LIGHTGREEN background and starts with a number; the
            // optional semicolon lets either form of the style match.
            Assert.Matches("LIGHTGREEN;?\\\">\\d+ Motor 11<", site.Html);
            // The earlier version's differing line appears on the page as well.
            Assert.Contains("Head 25", site.Html);
            // Exactly three LIGHTGREEN marks appear for these two versions.
            Assert.Equal(3, Regex.Matches(site.Html, "LIGHTGREEN").Count);

            // the compare button of a paragraph's revision (ParPreview) opens ParagraphDetailDiff.aspx: the same differences
            site.Get("Controls/ParagraphDetailDiff.aspx?ParagraphDetailsID=" + current + "&HistoryID=" + earlier);
            // The second page must mark the same line in the same way.
            Assert.Matches("LIGHTGREEN;?\\\">\\d+ Motor 11<", site.Html);
        }

        /// <summary>A new tender's document with a sub-heading, whose details (a click on it) get a new paragraph, open in the
        /// paragraph editor; returns the tender's ID.</summary>
        static string NewParagraph(SiteClient site, string documentName)
        {
            string project = NewTender(site);
            AddDocument(site, project, documentName);
            string page = "ShowDocument.aspx?ProjectID=" + project + "&DocumentID=" + Regex.Match(site.Url, @"DocumentID=(\d+)").Groups[1].Value;
            // Adds a sub-heading under the document from the root menu, as the first test does.
            Post(site, page, "DocumentTree1$RadTreeView1", null, Regex.Match(site.Html, "(m:0:RNP\\|\\d+)&#39;\\)\"><img[^>]*> Add sub-heading").Groups[1].Value);
            // A click on node 0_0 (event c:0_0) opens that node's details, where the add-paragraph
            // button lives.
            site.PostBack("DocumentTree1$RadTreeView1", null, "c:0_0");
            // Opens the paragraph editor for a new paragraph; the client stays there, so callers
            // can go straight to SaveParagraph or Upload.
            site.PostBack("btnAddParagraph");
            return project;
        }

        [Fact]
        public void SelectedHeadingGetsAParagraphThatIsEditedSavedAndPrinted()
        {
            // a click on the new heading opens its details; add a paragraph, write its text and save it
            SiteClient site = SiteClient.Admin();
            string project = NewParagraph(site, "Valve specification");
            // The placeholder shows that the editor opened on a new, empty paragraph.
            Assert.Contains("Write the paragraph text here.", site.Html);
            string text = SaveParagraph(site, "Seat leakage class");
            Assert.Contains(text, site.Html);
            // The unique tail makes the LIKE match exactly one PARAGRAPH_DETAIL row, so a count of
            // one means it was saved once.
            Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM PARAGRAPH_DETAIL WHERE DETAIL_HTML LIKE @t", "@t", "%" + text + "%")));

            // the tender page's printable documents: the document's link opens PrintDocument as GetUrl does (a tender's page has no language list: no LANG)
            OpenPrintable(site, project, "Valve specification");
            Assert.Equal(200, site.Status);
            // The saved text reaches the printed document, not only the editor.
            Assert.Contains(text, site.Html);
        }

        [Fact]
        public void ParagraphsAttachmentNameIsPrintedAsWritten()
        {
            // a paragraph's attachment whose file name holds an ampersand is printed with that name as text
            SiteClient site = SiteClient.Admin();
            string project = NewParagraph(site, "Pump curves");
            string text = SaveParagraph(site, "Curves attached");
            // MAX picks this run's detail row; the unique text already narrows it to one.
            object detail = SiteClient.Sql("SELECT MAX(PARAGRAPH_DETAIL_ID) FROM PARAGRAPH_DETAIL WHERE DETAIL_HTML LIKE @t", "@t", "%" + text + "%");
            // The attachment is written straight to the table with a few bytes of PDF header as
            // content. Only its name is checked later.
            SiteClient.Sql("INSERT INTO ATTACHMENT (PARAGRAPH_DETAIL_ID, NAME, ATTACHFILE) VALUES (@d, N'Pumps & valves.pdf', @f)", "@d", detail, "@f", Encoding.ASCII.GetBytes("%PDF-1.4"));

            OpenPrintable(site, project, "Pump curves");
            Assert.Contains(text, site.Html);
            // The name must appear HTML-encoded as link text. The uppercase closing tag is matched
            // as the print page writes it.
            Assert.Contains(">Pumps &amp; valves.pdf</A>", site.Html);
        }

        [Fact]
        public void ParagraphFormsTenthFieldIsPrintedWithItsOwnValue()
        {
            // a paragraph holding a form with fields 1 and 10 (the paragraph editor's form fields), each with its value
            SiteClient site = SiteClient.Admin();
            string project = NewParagraph(site, "Pump data sheet");
            string text = SaveParagraph(site, "Duty point");
            // Replaces the paragraph's HTML with two inputs, Input1 and Input10, and fills
            // DETAIL_1 and DETAIL_10. The row is found again by its unique text.
            SiteClient.Sql("UPDATE PARAGRAPH_DETAIL SET DETAIL_HTML = @h, DETAIL_1 = N'Flow', DETAIL_10 = N'Head' WHERE DETAIL_HTML LIKE @t",
                "@h", "<p>" + text + "</p><p><input id=Input1 type=text> <input id=Input10 type=text></p>", "@t", "%" + text + "%");

            OpenPrintable(site, project, "Pump data sheet");
            Assert.Contains(text, site.Html);
            // Input1 takes its value from DETAIL_1 (Flow), and the input is printed disabled.
            Assert.Contains("id=Input1 value='Flow' disabled=true type=text", site.Html);
            // Input10 takes DETAIL_10 (Head), so the field number 10 is read whole and not as 1
            // followed by 0.
            Assert.Contains("id=Input10 value='Head' disabled=true type=text", site.Html);
        }

        [Fact]
        public void TendersNewParagraphHasNoLibraryPropertiesForm()
        {
            // a tender's paragraph has no library settings (review frequency, specialist, status): HeadingSetting hides their panels
            SiteClient site = SiteClient.Admin();
            NewParagraph(site, "Gasket specification");
            Assert.Contains("Write the paragraph text here.", site.Html);
            // The library properties' save buttons must be absent from the page.
            Assert.DoesNotContain("btnSaveParagraph", site.Html);
            Assert.DoesNotContain("btnEditParaDetailSave1", site.Html);
        }

        /// <summary>Sheet1 of a small .xlsx workbook (cells as inline text), as a spreadsheet program saves it.</summary>
        static byte[] Workbook(params string[][] rows)
        {
            // Worksheet XML with every cell as an inline string, so the package needs no shared
            // strings part.
            StringBuilder sheet = new StringBuilder("<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
            for (int r = 0; r < rows.Length; r++)
            {
                // Row numbers in the sheet start at 1, so row index r is written as r + 1.
                sheet.Append("<row r=\"" + (r + 1) + "\">");
                for (int c = 0; c < rows[r].Length; c++)
                    if (rows[r][c] != "") sheet.Append("<c r=\"" + (c < 26 ? "" : "" + (char)('A' + c / 26 - 1)) + (char)('A' + c % 26) + (r + 1) + "\" t=\"inlineStr\"><is><t>" + SecurityElement.Escape(rows[r][c]) + "</t></is></c>");
                sheet.Append("</row>");
            }
            // The relationships namespace is shared by the workbook element and both relationship
            // types.
            const string rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            // The package has five parts: content types, root relationships, the workbook, the
            // workbook's relationships and the sheet. Each relationship points at the next part by
            // its path.
            Dictionary<string, string> parts = new Dictionary<string, string> {
                { "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>" },
                { "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + rel + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>" },
                { "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"" + rel + "\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>" },
                { "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + rel + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>" },
                { "xl/worksheets/sheet1.xml", sheet.Append("</sheetData></worksheet>").ToString() } };
            using (MemoryStream m = new MemoryStream())
            {
                // The archive has to be disposed before ToArray, because disposal writes the zip's
                // central directory. ToArray still works on the MemoryStream after the archive
                // closes it.
                using (ZipArchive zip = new ZipArchive(m, ZipArchiveMode.Create))
                    foreach (KeyValuePair<string, string> part in parts)
                        using (StreamWriter w = new StreamWriter(zip.CreateEntry(part.Key).Open())) w.Write(part.Value);
                return m.ToArray();
            }
        }

        /// <summary>Opens the import page, sends the workbook through its upload frame, then posts the page's import action with
        /// the stored file's name, as the frame's FileUploaded call does; returns the page's alert.</summary>
        static string Import(SiteClient site, string page, byte[] workbook)
        {
            // The import page must be open, because Upload reads its upload frame from the current
            // HTML.
            site.Get(page);
            // Signs in again once if the admin session was lost, then reloads the page.
            if (site.Url.Contains("Login.aspx?Page=")) { site.Login("admin", "admin"); site.Get(page); }
            // A unique file name, so the frame's answer and the import action refer to this upload
            // only.
            string name = "import-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".xlsx";
            // The frame answers with a FileUploaded call whose arguments start with the name
            // twice, separated by |.
            Assert.Contains("parent.FileUploaded('" + name + "|" + name, Upload(site, name, workbook));
            // Sets the hidden action field to ONFILEUPLOADED|<name> and posts ButtonAction, which
            // is what the frame's script call triggers in a browser.
            site.PostBack("ButtonAction", new Dictionary<string, string> { { "hdButtonAction", "ONFILEUPLOADED|" + name } });
            // Matches every alert call and allows backslash-escaped characters, such as \' inside
            // the message.
            MatchCollection alerts = Regex.Matches(site.Html, @"alert\('((?:[^'\\]|\\.)*)'\)");
            // Returns the last alert's message still in its script-escaped form. Without any alert
            // it returns the whole page, so a failing assertion shows what came back.
            return alerts.Count > 0 ? alerts[alerts.Count - 1].Groups[1].Value : site.Html;
        }

        /// <summary>Sends the file through the current page's upload frame as a browser does (multipart); returns the frame's answer.</summary>
        static string Upload(SiteClient site, string name, byte[] file)
        {
            // A separate client loads the frame with a copy of the session cookies, so the frame
            // opens in the same session.
            SiteClient frame = new SiteClient();
            frame.Cookies.Add(site.Cookies.GetCookies(new Uri(SiteClient.Base)));
            // Takes the first iframe's src, drops its leading slash and decodes entities such as
            // &amp;, giving a path relative to the base address.
            frame.Get(HttpUtility.HtmlDecode(Regex.Match(site.Html, "<iframe[^>]*src=\"/([^\"]+)\"").Groups[1].Value));
            // A GUID-based boundary, which the file bytes are taken not to contain.
            string b = "----" + Guid.NewGuid().ToString("N");
            MemoryStream body = new MemoryStream();
            Action<string> put = t => { byte[] d = Encoding.UTF8.GetBytes(t); body.Write(d, 0, d.Length); };
            // Every hidden input of the frame, such as view state, goes into the multipart body
            // with its decoded value.
            foreach (Match m in Regex.Matches(frame.Html, "<input[^>]*type=\"hidden\"[^>]*>"))
                put("--" + b + "\r\nContent-Disposition: form-data; name=\"" + Regex.Match(m.Value, "name=\"([^\"]+)\"").Groups[1].Value + "\"\r\n\r\n" +
                    (m.Value.Contains("__EVENTTARGET") ? "btnUploadFile" : HttpUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value)) + "\r\n");
            // The file part uses the upload control's field name and the given file name; the raw
            // bytes follow unchanged.
            put("--" + b + "\r\nContent-Disposition: form-data; name=\"RadUpload1$file0\"; filename=\"" + name + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            body.Write(file, 0, file.Length);
            // The closing boundary ends with -- to mark the end of the body.
            put("\r\n--" + b + "--\r\n");
            // The frame's final URL, after any redirects of its GET, receives the post.
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(frame.Url);
            // The site's own cookie jar is used, so the upload runs in the same session as the
            // page that will import it.
            req.CookieContainer = site.Cookies;
            req.Method = "POST";
            req.ContentType = "multipart/form-data; boundary=" + b;
            using (Stream s = req.GetRequestStream()) body.WriteTo(s);
            // Returns the frame's HTML, in which callers look for the FileUploaded call.
            using (WebResponse resp = req.GetResponse())
            using (StreamReader r = new StreamReader(resp.GetResponseStream()))
                return r.ReadToEnd();
        }

        [Fact]
        public void AttachmentUploadedToATenderIsListedAndDownloaded()
        {
            // The body runs through SiteClient.Retry.
            SiteClient.Retry(UploadAttachment);
        }

        static void UploadAttachment()
        {
            SiteClient site = SiteClient.Admin();
            string page = "ShowAttachmentsList.aspx?ProjectID=" + NewTender(site);
            // Opens the tender's attachments page through AsAdmin.
            site.AsAdmin(() => site.Get(page));
            string name = "curve-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".txt", text = "Pump curve: 40 m3/h at 30 m";
            // The third FileUploaded argument must start with a digit from 1 to 9.
            Assert.Matches("parent.FileUploaded\\('" + name + "\\|" + name + "\\|[1-9]", Upload(site, name, Encoding.UTF8.GetBytes(text)));
            site.Get(page);
            // The group is the GetFile link without its leading slash, found by the file name as
            // link text.
            string link = Regex.Match(site.Html, "href=\"/([^\"]*GetFile.aspx\\?ATTACHMENTID=\\d+)\"[^>]*>" + name + "<").Groups[1].Value;
            site.Get(link);
            // The download returns exactly the uploaded text.
            Assert.Equal(text, site.Html);

            // without signing in, neither copy of the page hands the file out
            foreach (string path in new[] { link, link.Substring(link.IndexOf("GetFile.aspx")) })
            {
                // A new client carries no cookies, so it is not signed in.
                SiteClient anonymous = new SiteClient();
                anonymous.Get(path);
                // Both paths redirect to the login page.
                Assert.Contains("Login.aspx?Page=", anonymous.Url);
                // And the file's content does not appear in the response.
                Assert.NotEqual(text, anonymous.Html);
            }
        }


        [Fact]
        public void FileUploadedInTheParagraphEditorIsLinkedToTheParagraphAndDownloaded()
        {
            SiteClient.Retry(LinkUploadedFile);
        }

        static void LinkUploadedFile()
        {
            SiteClient site = SiteClient.Admin();
            NewParagraph(site, "Gearbox specification");
            string name = "drawing-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".bin";
            // 256 bytes counting down from 255 to 0, one of each value.
            byte[] file = new byte[256];
            for (int i = 0; i < file.Length; i++) file[i] = (byte)(255 - i);
            // The upload goes through the paragraph editor's upload frame, which NewParagraph left
            // open.
            Assert.Contains("parent.FileUploaded('" + name + "|" + name + "|", Upload(site, name, file));

            // the frame's call builds the editor's library tree again; the file chosen there is linked with the link button
            site.PostBack("Uploader1$ButtonAction", new Dictionary<string, string> { { "Uploader1$hdButtonAction", "ONFILEUPLOADED|" + name } });
            // Finds the rebuilt tree's node for the file by its text and takes its path.
            string node = Regex.Match(site.Html, "data-path=\"([^\"]+)\" data-text=\"" + name + "\"").Groups[1].Value;
            // The selection goes in the tree's sel field, so the link button acts on that node.
            site.PostBack("Uploader1$btnLink", new Dictionary<string, string> { { "FileManagerTree1$RadTreeView1$sel", node } });
            // The linked file appears in a list whose option value is its attachment ID.
            string linked = Regex.Match(site.Html, "<option value=\"(\\d+)\">" + name + "</option>").Groups[1].Value;
            // A raw request, because the file is binary and is compared as bytes rather than as
            // page text.
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(SiteClient.Base + "Controls/GetFile.aspx?ATTACHMENTID=" + linked);
            req.CookieContainer = site.Cookies;
            using (WebResponse resp = req.GetResponse())
            using (MemoryStream got = new MemoryStream())
            {
                resp.GetResponseStream().CopyTo(got);
                // Every one of the 256 bytes must come back unchanged.
                Assert.Equal(file, got.ToArray());
            }
        }

        [Fact]
        public void PrintedDocumentHoldsTheHeadingSettingsOnlyWhenTicked()
        {
            // The body runs through SiteClient.Retry.
            SiteClient.Retry(PrintHeadingSettings);
        }

        static void PrintHeadingSettings()
        {
            SiteClient site = SiteClient.Admin();
            string project = NewTender(site);
            AddDocument(site, project, "Motor specification");

            // the printable documents: GetUrl sends each box under the option name it pairs with the box's ID
            Post(site, "ShowProject.aspx?ProjectID=" + project, "LinkButtonGeneratePrintableDocument");
            // Finds the checkbox by its label and takes its element ID.
            string box = Regex.Match(site.Html, "id=\"([^\"]+)\" type=\"checkbox\"[^>]*/><label for=\"[^\"]+\">Include heading setting<").Groups[1].Value;
            // The page's script pairs an option name with the box's ID as name: 'id'; that option
            // name becomes the query parameter.
            string option = Regex.Match(site.Html, "(\\w+): '" + box + "'").Groups[1].Value;
            // The print URL ends in <option>=, so only the value changes between the two requests
            // below.
            string print = PrintUrl(site, "Motor specification") + "&" + option + "=";
            site.Get(print + "true");
            Assert.Equal(200, site.Status);
            // With the option set to true, the printout holds the settings table.
            Assert.Contains("class='DocGen_SettingsTable'", site.Html);
            site.Get(print + "false");
            Assert.Equal(200, site.Status);
            // With it set to false, the table is missing entirely.
            Assert.DoesNotContain("DocGen_SettingsTable", site.Html);
        }

        [Fact]
        public void BuyerPrintsAVendorsAnswerWithTheDocumentOnceTheBidsAreOpen()
        {
            // The body runs through SiteClient.Retry.
            SiteClient.Retry(PrintVendorAnswer);
        }

        static void PrintVendorAnswer()
        {
            // an open tender whose heading asks for a response (a paragraph to answer on); the vendor answers it on its submission editor
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6), answer = "Pump P-" + tag + " offered.";
            SiteClient.Tender t = SiteClient.CorrespondenceTender(tag, "Bidder " + tag, "bidder" + tag, "bidder" + tag + "@localhost", null);
            // Makes the tender's heading ask vendors for a response.
            SiteClient.Sql("UPDATE HEADING SET RESPONSE_REQUIRED = 1 WHERE HEADING_ID = @h", "@h", t.Heading);
            SiteClient.LinkParagraph(t.Heading);
            // The vendor's user answers the heading and submits the bid.
            AnswerAndSubmit(t, t.Unit, "bidder" + tag, answer);
            // Closes the tender and opens the bids, so the answers can be printed.
            OpenBids(t);
            SiteClient buyer = t.Buyer;

            // the printable documents offer the vendor and its submissions, inline or as an addendum: printed inline, then as an addendum on top
            buyer.AsAdmin(() => { buyer.Get("ShowProject.aspx?ProjectID=" + t.Project); buyer.PostBack("LinkButtonGeneratePrintableDocument"); });
            // Choosing the vendor in the list reveals the option for including submissions.
            buyer.PostBack("dlVendor", new Dictionary<string, string> { { "dlVendor", t.Unit.ToString() } });
            Assert.Contains(">Include submissions<", buyer.Html);
            // Option 1 reveals the placement list for the addendum.
            buyer.PostBack("RadioButtonListIncludeOptions", new Dictionary<string, string> { { "RadioButtonListIncludeOptions", "1" } });
            Assert.Contains(">On top<", buyer.Html);
            // INC_SUB=true puts the chosen vendor's submissions into the printout.
            string print = PrintUrl(buyer, "Pump specification") + "&INC_SUB=true";
            // INC_ADDENDUM=0 prints the answer inline.
            buyer.Get(print + "&INC_ADDENDUM=0");
            // Inline, the answer comes after its heading.
            Assert.True(buyer.Html.IndexOf(">New heading<") < buyer.Html.IndexOf(answer));
            Assert.DoesNotContain("DocGen_DocumentAddendumHeading", buyer.Html);
            buyer.Get(print + "&INC_ADDENDUM=1&ADDENDUM_POS=1");
            // With the addendum placed on top (ADDENDUM_POS=1), the addendum heading comes first
            // and the answer before the heading.
            Assert.InRange(buyer.Html.IndexOf("DocGen_DocumentAddendumHeading"), 0, buyer.Html.IndexOf(answer));
            Assert.True(buyer.Html.IndexOf(answer) < buyer.Html.IndexOf(">New heading<"));
        }

        /// <summary>The vendor unit's user answers the tender's heading on its submission editor and submits the bid with its password.</summary>
        static SiteClient AnswerAndSubmit(SiteClient.Tender t, int unit, string login, string answer)
        {
            // The response row is written directly, and its new ID opens the vendor's submission
            // editor.
            object response = SiteClient.Sql("INSERT INTO RESPONSE (HEADING_ID, PROJECT_ID, VENDOR_ID, RESPONSE_OPTION, TEXT, ACCEPT) VALUES (@h, @p, @u, N'Default', N'', 0); SELECT CAST(SCOPE_IDENTITY() AS int)", "@h", t.Heading, "@p", t.Project, "@u", unit);
            SiteClient vendor = new SiteClient();
            // A new client signs in as the vendor's user.
            vendor.Login(login, "secret");
            vendor.Get("SubmissionEditor.aspx?SubmissionID=" + response);
            // The answer is posted as the submission editor's comments.
            vendor.PostBack("btnPostSubmission", new Dictionary<string, string> { { "txtComments", "<p>" + answer + "</p>" } });
            vendor.Get("ShowProject.aspx?ProjectID=" + t.Project);
            // Submitting the tender asks for the password, which the approve button then sends.
            vendor.PostBack("btnSubmitTender");
            vendor.PostBack("btnApprove", new Dictionary<string, string> { { "txtBPassword", "secret" } });
            // The vendor's signed-in client is returned for later steps.
            return vendor;
        }

        /// <summary>Closed at its closing date (no page of this job closes it), then the buyer opens the bids on the tender's page with its password.</summary>
        static void OpenBids(SiteClient.Tender t)
        {
            // Sets approval status 7 and moves the closing date one hour into the past.
            SiteClient.Sql("UPDATE PROJECT SET APPROVAL_STATUS_ID = 7, PUBLICATION_TO = DATEADD(hour, -1, GETDATE()) WHERE PROJECT_ID = @p", "@p", t.Project);
            SiteClient buyer = t.Buyer;
            buyer.AsAdmin(() => { buyer.Get("ShowProject.aspx?ProjectID=" + t.Project); buyer.PostBack("LinkButtonOpenBids"); });
            // Opening the bids takes the password in a second step.
            buyer.PostBack("LinkButtonOpenBidsPassword", new Dictionary<string, string> { { "TextBoxOpenBidsPassword", "admin" } });
            // Opening the bids must move the tender to approval status 8.
            Assert.Equal(8, Convert.ToInt32(SiteClient.Sql("SELECT APPROVAL_STATUS_ID FROM PROJECT WHERE PROJECT_ID = @p", "@p", t.Project)));
        }

        // "Generate Tender Documents", given to the vendors' role on the User roles page, lets a vendor print the document with its own answer, not a rival's
        [Fact]
        public void VendorGivenGenerateTenderDocumentsPrintsItsOwnAnswer()
        {
            // The body runs through SiteClient.Retry.
            SiteClient.Retry(PrintOwnAnswer);
        }

        static void PrintOwnAnswer()
        {
            SiteClient admin = SiteClient.Admin();
            admin.Get("ShowManageRoles.aspx");
            admin.SelectRole("Vendor Tender Manager");
            // Finds the checkbox of the Generate Tender Documents right and takes the argument of
            // its AjaxPostBack call.
            Match right = Regex.Match(admin.Html, ">Generate Tender Documents</td><td><input[^>]*AjaxPostBack\\(this,&#39;([^&]*)&#39;\\)");
            Assert.True(right.Success);
            // Sends ITEM|<argument>|true, which is what ticking the box does.
            admin.PostBack("hdButton1", new Dictionary<string, string> { { "hdAction", "ITEM|" + right.Groups[1].Value + "|true" } });

            string tag = Guid.NewGuid().ToString("N").Substring(0, 6), mine = "Pump P-" + tag + " offered.", theirs = "Pump R-" + tag + " offered.";
            SiteClient.Tender t = SiteClient.CorrespondenceTender(tag, "Printer " + tag, "printer" + tag, "printer" + tag + "@localhost", null);
            // A second vendor with its own user; NewVendor returns both IDs.
            int rival = SiteClient.NewVendor("Rival " + tag, "rival" + tag, "rival" + tag + "@localhost", out int rivalUser);
            // The buyer invites the rival to the same tender.
            t.Buyer.AsAdmin(() => { t.Buyer.Get("ShowProject.aspx?ProjectID=" + t.Project); t.Buyer.Invite(rival, rivalUser); });
            // Makes the heading require a response and moves STARTING an hour back on every role
            // link of the tender.
            SiteClient.Sql("UPDATE HEADING SET RESPONSE_REQUIRED = 1 WHERE HEADING_ID = @h; UPDATE USER_PROJECT_ROLE_LINK SET STARTING = DATEADD(hour, -1, GETDATE()) WHERE PROJECT_ID = @p", "@h", t.Heading, "@p", t.Project);
            SiteClient.LinkParagraph(t.Heading);
            SiteClient vendor = AnswerAndSubmit(t, t.Unit, "printer" + tag, mine);
            // The rival answers as well, so the printout can show whether its answer is left out.
            AnswerAndSubmit(t, rival, "rival" + tag, theirs);
            OpenBids(t);

            vendor.Get("ShowProject.aspx?ProjectID=" + t.Project);
            vendor.PostBack("LinkButtonGeneratePrintableDocument");
            Assert.Contains(">Include submissions<", vendor.Html);
            // The vendor's own print link, with submissions included.
            vendor.Get(PrintUrl(vendor, "Pump specification") + "&INC_SUB=true");
            Assert.Contains(mine, vendor.Html);
            // The rival's answer must not appear in the vendor's printout.
            Assert.DoesNotContain(theirs, vendor.Html);
        }

        /// <summary>A new tender with the document "Plant specification"; returns the page that imports a sheet into it.</summary>
        static string ImportIntoNewDocument(SiteClient site, out string project, out string document)
        {
            project = NewTender(site);
            AddDocument(site, project, "Plant specification");
            document = Regex.Match(site.Url, @"DocumentID=(\d+)").Groups[1].Value;
            // The document's ID is passed as headingID, so the import builds under the document.
            // userID and importMode are passed as they are.
            return "ParagraphImport.aspx?projectID=" + project + "&userID=1&importMode=1&headingID=" + document;
        }

        [Fact]
        public void SheetImportedIntoADocumentBecomesItsHeadingsAndParagraphs()
        {
            // The body runs through SiteClient.Retry.
            SiteClient.Retry(ImportDocument);
        }

        static void ImportDocument()
        {
            SiteClient site = SiteClient.Admin();
            string project, document;
            string page = ImportIntoNewDocument(site, out project, out document);

            // a sheet without the heading level columns is refused, and nothing is written
            Assert.Contains("missing colums: Heading level", Import(site, page, Workbook(new[] { "NAME", "TEXT" }, new[] { "Seal", "Mechanical seals." })));
            // Still two headings: the document and its Content heading. The refused import wrote
            // nothing.
            Assert.Equal(2, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM HEADING WHERE PROJECT_ID = @p", "@p", project)));

            // Two rows under the first-level heading Pumps. The first row's QTY is 2 and the
            // second row's is empty, and empty cells are not written at all.
            Assert.Equal("Import succesfull", Import(site, page, Workbook(new[] { "LEVEL1", "LEVEL2", "TEXT", "QTY" },
                new[] { "Pumps", "Duty pump", "Supply one duty pump.", "2" }, new[] { "Pumps", "Standby pump", "Supply one standby pump.", "" })));
            // Pumps is created once, directly under the document, with both second-level headings
            // under it.
            Assert.Equal(2, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM HEADING h JOIN HEADING p ON p.HEADING_ID = h.PARENT_ID WHERE p.NAME = N'Pumps' AND p.PARENT_ID = @d", "@d", document)));
            // The QTY of 2 lands in UNIT on the heading whose linked paragraph holds that row's
            // TEXT.
            Assert.Equal(2m, SiteClient.Sql(@"SELECT h.UNIT FROM HEADING h JOIN PARAGRAPH_HEADING_LINK l ON l.HEADING_ID = h.HEADING_ID JOIN PARAGRAPH_DETAIL d ON d.PARAGRAPH_ID = l.PARAGRAPH_ID
                WHERE h.PROJECT_ID = @p AND h.NAME = N'Duty pump' AND d.DETAIL_HTML = N'Supply one duty pump.'", "@p", project));
        }

        [Fact]
        public void ASecondLevelHeadingRepeatedUnderANewFirstLevelIsImportedUnderIt()
        {
            // The body runs through SiteClient.Retry.
            SiteClient.Retry(ImportRepeatedSubheading);
        }

        static void ImportRepeatedSubheading()
        {
            SiteClient site = SiteClient.Admin();
            string project, document;
            string page = ImportIntoNewDocument(site, out project, out document);

            // The second-level name Seals appears under Pumps and again under Valves.
            Assert.Equal("Import succesfull", Import(site, page, Workbook(new[] { "LEVEL1", "LEVEL2", "TEXT" },
                new[] { "Pumps", "Seals", "Pump seals." }, new[] { "Valves", "Seals", "Valve seals." })));
            // The second Seals gets its own heading under Valves instead of being merged with the
            // first.
            Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM HEADING h JOIN HEADING p ON p.HEADING_ID = h.PARENT_ID WHERE p.NAME = N'Valves' AND h.NAME = N'Seals' AND p.PARENT_ID = @d", "@d", document)));
        }

        [Fact]
        public void SparePartsImportedFromASheetAreListedEditedAndExported()
        {
            // The body runs through SiteClient.Retry.
            SiteClient.Retry(ImportSpareParts);
        }

        static void ImportSpareParts()
        {
            SiteClient site = SiteClient.Admin();
            string project = NewTender(site);
            // The 20 fixed columns; part appends 30 numbered columns after them.
            string[] columns = ("TYPE NUMBER COST NAME MAN_PARTNO MARK_DWG SPEC_SIZE LOCATIONS ORIG_MANUF ORIG_MAN_NO ORIG_MAN_CONTACT DELIVERY_PERIOD QTY_UNIT QTY_CRANE QTY_TOTAL " +
                "REC_SPARE_QTY REPLACE_INT_MONTH REPLACE_INT_COUNT REPLACE_COST WARRANTY").Split(' ');
            // With a null number, part builds the header row; otherwise it builds one part's data
            // row.
            Func<string, string, string, string[]> part = (number, name, detail) => {
                string[] row = new string[columns.Length + 30];
                // Cells 20 to 29 become DETAIL_1 to DETAIL_10, 30 to 39 NUMBER_1 to NUMBER_10, and
                // 40 to 49 MONEY_1 to MONEY_10. For example, i = 35 gives (35 - 20) % 10 + 1 = 6
                // and NUMBER_6.
                for (int i = 0; i < row.Length; i++) row[i] = i < columns.Length ? "" : (i < columns.Length + 10 ? "DETAIL_" : i < columns.Length + 20 ? "NUMBER_" : "MONEY_") + ((i - columns.Length) % 10 + 1);
                // The header row is the 20 column names followed by the 30 numbered names.
                if (number == null) { columns.CopyTo(row, 0); return row; }
                // In a data row every extra cell is emptied except DETAIL_1, which gets the detail
                // text.
                for (int i = columns.Length; i < row.Length; i++) row[i] = row[i] == "DETAIL_1" ? detail : "";
                // Values in column order: TYPE Hoist parts, COST 120.5, LOCATIONS Main hoist,
                // DELIVERY_PERIOD 4, QTY_UNIT 1, QTY_CRANE 2, QTY_TOTAL 4, REC_SPARE_QTY 2,
                // REPLACE_COST 99 and WARRANTY 1.
                string[] v = { "Hoist parts", number, "120.5", name, "", "", "", "Main hoist", "", "", "", "4", "1", "2", "4", "2", "", "", "99", "1" };
                v.CopyTo(row, 0);
                return row;
            };
            // UnitID=0 is passed as it is, both here and to the export below.
            string page = "PartImport.aspx?ProjectID=" + project + "&UnitID=0";
            // One header row and two parts of the same type.
            Assert.Equal("The file was imported.", Import(site, page, Workbook(part(null, null, null), part("HP-100", "Brake lining", "Brake lining set"), part("HP-200", "Limit switch", "Limit switch"))));

            // the spare-parts page lists them under their type; a part opens in the editor, which wants a unit before it saves
            string spares = "ShowRecommendedSpares.aspx?ProjectID=" + project + "&DocumentID=0";
            site.Get(spares);
            // Expands the type's node: e:0_<n> with the index taken from the node whose text is
            // Hoist parts.
            site.PostBack("PartTree1$TreeView1", null, "e:0_" + Regex.Match(site.Html, "data-path=\"0_(\\d+)\" data-text=\"Hoist parts\"").Groups[1].Value);
            Assert.Contains("Brake lining (HP-100)", site.Html);
            // The part's ID comes from its node's data-value; the node's text is the name followed
            // by the number in brackets.
            string id = Regex.Match(site.Html, "data-text=\"Limit switch \\(HP-200\\)\" data-value=\"(\\d+)\"").Groups[1].Value;
            // SHOW|<id> in the editor's hidden action field opens that part.
            site.PostBack("PartEditor1$ButtonAction", new Dictionary<string, string> { { "PartEditor1$hdButtonAction", "SHOW|" + id } });
            // Unit 0 is no unit, so the save is refused with an alert.
            site.PostBack("PartEditor1$btnSave", new Dictionary<string, string> { { "txtRecSpareQty", "5" }, { "drpQtyUnit", "0" } });
            Assert.Contains("alert('Select the unit.')", site.Html);
            // With unit 2 chosen, the save goes through.
            site.PostBack("PartEditor1$btnSave", new Dictionary<string, string> { { "txtRecSpareQty", "5" }, { "drpQtyUnit", "2" } });
            // The quantity 5 is stored on the part's row.
            Assert.Equal(5, SiteClient.Sql("SELECT REC_SPARE_QTY FROM PART WHERE PART_ID = @id", "@id", id));

            string export = "ExportParts.aspx?ProjectID=" + project + "&UnitID=0&WorkingMode=1";
            SiteClient anonymous = new SiteClient();
            // A client that is not signed in is sent to the login page and gets no export.
            anonymous.Get(export);
            Assert.Contains("Login.aspx?Page=", anonymous.Url);
            Post(site, export, "LinkButton1");
            // The export is tab-separated; the Brake lining row shows its type, its DETAIL_1 text
            // and later its cost of 120.5.
            Assert.Matches("\\d\tHoist parts\tBrake lining set\t.*\t120\\.5", site.Html);
            // In the Limit switch row, the edited quantity 5 is the twelfth field after the detail
            // text: eleven fields, then 5.
            Assert.Matches("\\d\tHoist parts\tLimit switch\t([^\t]*\t){11}5\t", site.Html);
        }

        [Fact]
        public void APartNameQuotedInACsvFileIsImportedWithoutItsQuotes()
        {
            SiteClient site = SiteClient.Admin();
            string project = NewTender(site);
            // The same upload flow as Import, but for a CSV file and without reading an alert.
            string page = "PartImport.aspx?ProjectID=" + project + "&UnitID=0", name = "import-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".csv";
            // The header holds the 20 fixed columns and the 30 numbered ones, 50 names in all.
            string csv = "TYPE,NUMBER,COST,NAME,MAN_PARTNO,MARK_DWG,SPEC_SIZE,LOCATIONS,ORIG_MANUF,ORIG_MAN_NO,ORIG_MAN_CONTACT,DELIVERY_PERIOD,QTY_UNIT,QTY_CRANE,QTY_TOTAL,"
                + "REC_SPARE_QTY,REPLACE_INT_MONTH,REPLACE_INT_COUNT,REPLACE_COST,WARRANTY,DETAIL_1,DETAIL_2,DETAIL_3,DETAIL_4,DETAIL_5,DETAIL_6,DETAIL_7,DETAIL_8,DETAIL_9,DETAIL_10,"
                + "NUMBER_1,NUMBER_2,NUMBER_3,NUMBER_4,NUMBER_5,NUMBER_6,NUMBER_7,NUMBER_8,NUMBER_9,NUMBER_10,MONEY_1,MONEY_2,MONEY_3,MONEY_4,MONEY_5,MONEY_6,MONEY_7,MONEY_8,MONEY_9,MONEY_10\r\n"
                + "Hoist parts,HP-300,75,\"Rope drum, grooved\",,,,Main hoist,,,,4,1,2,4,2,,,99,1" + new string(',', 30) + "\r\n";
            site.Get(page);
            // Signs in again once if the session was lost, as Import does.
            if (site.Url.Contains("Login.aspx?Page=")) { site.Login("admin", "admin"); site.Get(page); }
            Assert.Contains("parent.FileUploaded('" + name + "|" + name, Upload(site, name, Encoding.UTF8.GetBytes(csv)));
            site.PostBack("ButtonAction", new Dictionary<string, string> { { "hdButtonAction", "ONFILEUPLOADED|" + name } });
            // Exactly one part carries the name without its quotes.
            Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM PART WHERE PROJECT_ID = @p AND NAME = N'Rope drum, grooved'", "@p", project)));
        }

        /// <summary>The path of the library tree's node under parent that holds the given ID.</summary>
        static string Node(SiteClient site, string parent, object id)
        {
            // Returns the click path <parent>_<n> of the node under parent whose data-value is id,
            // or an empty string when no such node is listed.
            return Regex.Match(site.Html, "c:(" + parent + "_\\d+)&#39;\\)\" data-path=\"[^\"]*\" data-text=\"[^\"]*\" data-value=\"" + id + "\"").Groups[1].Value;
        }

        [Fact]
        public void LibraryParagraphIsWrittenApprovedAndTakenIntoADocument()
        {
            // the library: a group, a type, a paragraph with its English text (the tree's menus, the editor beside it)
            SiteClient site = SiteClient.Admin();
            const string tree = "ParagraphTreePLS$treeViewSCPT";
            // Root menu argument m:0:PR|0, which adds a group to the library.
            Post(site, "paragraphlibrary.aspx?Filter=1", tree, null, "m:0:PR|0");
            // Library groups have PROJECT_ID 0; MAX takes the group just added.
            object group = SiteClient.Sql("SELECT MAX(PARAGRAPH_GROUP_ID) FROM PARAGRAPH_GROUP WHERE PROJECT_ID = 0");
            // The group's menu (PTGP) adds a type inside it.
            site.PostBack(tree, null, "m:" + Node(site, "0", group) + ":PTGP|0");
            object type = SiteClient.Sql("SELECT MAX(PARAGRAPH_TYPE_ID) FROM PARAGRAPH_TYPE WHERE PARAGRAPH_GROUP_ID = @g", "@g", group);
            // The type's path sits under the group's path.
            string typeNode = Node(site, Node(site, "0", group), type);
            // The type's menu (PTP) adds a paragraph.
            site.PostBack(tree, null, "m:" + typeNode + ":PTP|0");
            object paragraph = SiteClient.Sql("SELECT MAX(PARAGRAPH_ID) FROM PARAGRAPH WHERE PARAGRAPH_TYPE_ID = @t", "@t", type);
            string node = Node(site, typeNode, paragraph);
            // The paragraph menu's entry with langID 1 adds that language's text to the paragraph.
            site.PostBack(tree, null, Regex.Match(site.Html, "(m:" + node + ":P\\|\\d+)&#39;\\)\" langID=\"1\"").Groups[1].Value);
            // The click on the first child under the paragraph's node opens the editor for that
            // text.
            site.PostBack(tree, null, "c:" + node + "_0");
            string text = SaveParagraph(site, "Flanges to EN 1092-1");

            // it waits for the admin's approval (the specialist): language first, then the paragraph; a wrong password approves nothing
            site.Get("paragraphlibrary.aspx?Filter=4");
            Assert.NotEqual("", Node(site, "0", group));
            site.PostBack("btnApproveAll");
            // A wrong password leaves the paragraph at status 1.
            site.PostBack("btnApprove", new Dictionary<string, string> { { "txtPassword", "wrong" } });
            Assert.Equal(1, SiteClient.Sql("SELECT PARAGRAPH_STATUS_ID FROM PARAGRAPH WHERE PARAGRAPH_ID = @p", "@p", paragraph));
            // Approves under filter 3 and then under filter 4, in that order.
            foreach (string filter in new[] { "3", "4" })
            {
                site.Get("paragraphlibrary.aspx?Filter=" + filter);
                site.PostBack("btnApproveAll");
                site.PostBack("btnApprove", new Dictionary<string, string> { { "txtPassword", "admin" } });
            }
            // The paragraph ends up at status 2.
            Assert.Equal(2, SiteClient.Sql("SELECT PARAGRAPH_STATUS_ID FROM PARAGRAPH WHERE PARAGRAPH_ID = @p", "@p", paragraph));
            site.Get("paragraphlibrary.aspx?Filter=4");
            // The group drops out of the filter 4 list once nothing in it waits for approval.
            Assert.Equal("", Node(site, "0", group));

            // a heading of a tender's document takes it from the library: a sub-heading with a copy of the paragraph
            string project = NewTender(site);
            Post(site, AddDocumentUrl(site, project), "LinkButtonSaveChanges", new Dictionary<string, string> { { "TextDocumentName", "Piping specification" }, { "DropDownListDocumentType", SiteClient.Sql("SELECT MIN(HEADING_TYPE_ID) FROM HEADING_TYPE WHERE NAME = N'Document'").ToString() } });
            // The lowest heading ID of the tender with a parent is the document's Content heading.
            object heading = SiteClient.Sql("SELECT MIN(HEADING_ID) FROM HEADING WHERE PROJECT_ID = @p AND PARENT_ID > 0", "@p", project);
            // Clicks that heading's node, found by its ID in data-value.
            site.PostBack("DocumentTree1$RadTreeView1", null, "c:" + Regex.Match(site.Html, "c:(0_\\d+)&#39;\\)\" data-path=\"[^\"]*\" data-text=\"[^\"]*\" data-value=\"" + heading + "\"").Groups[1].Value);
            site.PostBack("btnAddLibrary");
            // Choosing the group fills the type list, and choosing the type fills the grid of
            // paragraphs.
            site.PostBack("ddlParagraphGroup", new Dictionary<string, string> { { "ddlParagraphGroup", group.ToString() } });
            site.PostBack("ddlParagraphType", new Dictionary<string, string> { { "ddlParagraphType", type.ToString() } });
            // Ticks the grid's first checkbox; the new type holds only this one paragraph.
            site.PostBack("btnAdd", new Dictionary<string, string> { { Regex.Match(site.Html, "name=\"([^\"]*ParagraphList1\\$RadGrid1\\$[^\"]*\\$chk)\"").Groups[1].Value, "on" } });
            // The heading gains one sub-heading whose linked paragraph holds the saved text.
            Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM HEADING h JOIN PARAGRAPH_HEADING_LINK l ON l.HEADING_ID = h.HEADING_ID JOIN PARAGRAPH_DETAIL d ON d.PARAGRAPH_ID = l.PARAGRAPH_ID"
                + " WHERE h.PARENT_ID = @h AND d.DETAIL_HTML LIKE @t", "@h", heading, "@t", "%" + text + "%")));
        }

        [Fact]
        public void HeadingSavedWithAnEmptyUnitGetsUnitZero()
        {
            // a priced heading (units shown) with a paragraph: its properties saved with the unit field cleared
            SiteClient site = SiteClient.Admin();
            string project = NewTender(site);
            AddDocument(site, project, "Gear specification");
            string document = Regex.Match(site.Url, @"DocumentID=(\d+)").Groups[1].Value;
            // Adds a sub-heading under the document from the root menu.
            Post(site, "ShowDocument.aspx?ProjectID=" + project + "&DocumentID=" + document, "DocumentTree1$RadTreeView1", null, Regex.Match(site.Html, "(m:0:RNP\\|\\d+)&#39;\\)\"><img[^>]*> Add sub-heading").Groups[1].Value);
            // MAX takes the sub-heading just added.
            object heading = SiteClient.Sql("SELECT MAX(HEADING_ID) FROM HEADING WHERE PARENT_ID = @d", "@d", document);
            SiteClient.LinkParagraph(heading);
            // Sets VENDOR_PRICE_REQ and UNIT 3 directly, so the properties page shows the unit
            // field.
            SiteClient.Sql("UPDATE HEADING SET VENDOR_PRICE_REQ = 1, UNIT = 3 WHERE HEADING_ID = @h", "@h", heading);
            // Saves the properties with the unit field emptied.
            Post(site, "ShowHeadingProperties.aspx?ProjectID=" + project + "&HeadingID=" + heading, "btnSaveChanges1", new Dictionary<string, string> { { "txtUnit", "" } });
            Assert.Equal(200, site.Status);
            // The empty field is stored as unit 0 instead of failing the save.
            Assert.Equal(0m, Convert.ToDecimal(SiteClient.Sql("SELECT UNIT FROM HEADING WHERE HEADING_ID = @h", "@h", heading)));
        }

        [Fact]
        public void UnapprovedLibraryParagraphIsSkippedAndTheNextTickedOneTaken()
        {
            // a library type with a paragraph still waiting for approval (status 1) and an approved one (status 2) after it
            object group = SiteClient.Sql("INSERT INTO PARAGRAPH_GROUP (NAME, PROJECT_ID) VALUES (@n, 0); SELECT CAST(SCOPE_IDENTITY() AS int)", "@n", "Valves " + Guid.NewGuid().ToString("N").Substring(0, 8));
            object type = SiteClient.Sql("INSERT INTO PARAGRAPH_TYPE (NAME, PARAGRAPH_GROUP_ID, DELIVER) VALUES (N'Gate valves', @g, 0); SELECT CAST(SCOPE_IDENTITY() AS int)", "@g", group);
            foreach (string name in new[] { "Draft valve", "Tested valve" })
            {
                // The first paragraph gets status 1 and the second status 2.
                int status = name == "Draft valve" ? 1 : 2;
                object paragraph = SiteClient.Sql("INSERT INTO PARAGRAPH (NAME, PARAGRAPH_TYPE_ID, PARAGRAPH_STATUS_ID, PROJECT_ID) VALUES (@n, @t, @s, 0); SELECT CAST(SCOPE_IDENTITY() AS int)", "@n", name, "@t", type, "@s", status);
                // Each paragraph gets a language 1 text with the same status as the paragraph.
                SiteClient.Sql("INSERT INTO PARAGRAPH_DETAIL (NAME, DETAIL_HTML, LANGUAGE_ID, PARAGRAPH_ID, PARAGRAPH_STATUS_ID) VALUES (@n, N'<p>Valve</p>', 1, @p, @s)", "@n", name, "@p", paragraph, "@s", status);
            }

            // both ticked in a tender heading's library list: only the approved one becomes a sub-heading
            SiteClient site = SiteClient.Admin();
            string project = NewTender(site);
            AddDocument(site, project, "Valve specification");
            // The document's Content heading receives the library paragraphs.
            object heading = SiteClient.Sql("SELECT MIN(HEADING_ID) FROM HEADING WHERE PROJECT_ID = @p AND PARENT_ID > 0", "@p", project);
            site.PostBack("DocumentTree1$RadTreeView1", null, "c:" + Regex.Match(site.Html, "c:(0_\\d+)&#39;\\)\" data-path=\"[^\"]*\" data-text=\"[^\"]*\" data-value=\"" + heading + "\"").Groups[1].Value);
            site.PostBack("btnAddLibrary");
            site.PostBack("ddlParagraphGroup", new Dictionary<string, string> { { "ddlParagraphGroup", group.ToString() } });
            site.PostBack("ddlParagraphType", new Dictionary<string, string> { { "ddlParagraphType", type.ToString() } });
            Dictionary<string, string> ticks = new Dictionary<string, string>();
            foreach (Match box in Regex.Matches(site.Html, "name=\"([^\"]*ParagraphList1\\$RadGrid1\\$[^\"]*\\$chk)\""))
                ticks[box.Groups[1].Value] = "on";
            // Both paragraphs of the type are listed.
            Assert.Equal(2, ticks.Count);
            site.PostBack("btnAdd", ticks);
            // Only Tested valve becomes a sub-heading.
            Assert.Equal("Tested valve", SiteClient.Sql("SELECT MIN(NAME) FROM HEADING WHERE PARENT_ID = @h", "@h", heading));
            // Exactly one child: the paragraph at status 1 adds nothing.
            Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM HEADING WHERE PARENT_ID = @h", "@h", heading)));
        }

        [Fact]
        public void LibraryParagraphVersionUnderConstructionIsArchived()
        {
            // a library paragraph's version (status 1, under construction) set to archived (3) in its properties
            object paragraph = SiteClient.Sql("INSERT INTO PARAGRAPH (NAME, PARAGRAPH_STATUS_ID, PROJECT_ID) VALUES (N'Gasket', 1, 0); SELECT CAST(SCOPE_IDENTITY() AS int)");
            object detail = SiteClient.Sql("INSERT INTO PARAGRAPH_DETAIL (NAME, DETAIL_HTML, LANGUAGE_ID, PARAGRAPH_ID, PARAGRAPH_STATUS_ID) VALUES (N'Gasket', N'<p>Gasket</p>', 1, @p, 1); SELECT CAST(SCOPE_IDENTITY() AS int)", "@p", paragraph);
            SiteClient site = SiteClient.Admin();
            // Saves the editor with the status list set to 3.
            Post(site, "ParagraphDetailEditor.aspx?pID=" + detail, "btnEditParaDetailSave1", new Dictionary<string, string> { { "ddlStatus", "3" } });
            Assert.Equal(200, site.Status);
            // The text row now has status 3.
            Assert.Equal(3, Convert.ToInt32(SiteClient.Sql("SELECT PARAGRAPH_STATUS_ID FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_DETAIL_ID = @d", "@d", detail)));
        }

        [Fact]
        public void LibraryParagraphIsSavedWithAReviewFrequency()
        {
            // The body runs through SiteClient.Retry.
            SiteClient.Retry(SaveParagraphProperties);
        }

        static void SaveParagraphProperties()
        {
            // a new library paragraph's properties (a fresh database holds only the seeded review frequencies); the specialist
            // list offers the internal users but IDs 1 and 2, so one must exist (an inactive one takes no licensed seat)
            if (Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM [USER] INNER JOIN UNIT ON UNIT.UNIT_ID = [USER].UNIT_ID WHERE UNIT.UNIT_TYPE_ID = 1 AND USER_ID > 2")) == 0)
                SiteClient.Sql("INSERT INTO [USER] (LOGIN, FIRSTNAME, LASTNAME, UNIT_ID, USER_TYPE_ID, STATUS_ID, PARENT_USER_ID) VALUES (N'specialist', N'Sara', N'Specialist', 1, 3, 2, 0)");
            SiteClient site = SiteClient.Admin();
            const string tree = "ParagraphTreePLS$treeViewSCPT";
            // Adds a group, then a type, then a paragraph from the tree's menus, as the approval
            // test does.
            Post(site, "paragraphlibrary.aspx?Filter=1", tree, null, "m:0:PR|0");
            object groupID = SiteClient.Sql("SELECT MAX(PARAGRAPH_GROUP_ID) FROM PARAGRAPH_GROUP WHERE PROJECT_ID = 0");
            string group = Node(site, "0", groupID);
            site.PostBack(tree, null, "m:" + group + ":PTGP|0");
            object type = SiteClient.Sql("SELECT MAX(PARAGRAPH_TYPE_ID) FROM PARAGRAPH_TYPE WHERE PARAGRAPH_GROUP_ID = @g", "@g", groupID);
            site.PostBack(tree, null, "m:" + Node(site, group, type) + ":PTP|0");
            object paragraph = SiteClient.Sql("SELECT MAX(PARAGRAPH_ID) FROM PARAGRAPH WHERE PARAGRAPH_TYPE_ID = @t", "@t", type);
            // The click on the new paragraph's node opens its properties.
            site.PostBack(tree, null, "c:" + Node(site, Node(site, group, type), paragraph));
            // Picks the frequency whose PERIOD is 365.
            object yearly = SiteClient.Sql("SELECT MIN(FREQUENCY_ID) FROM FREQUENCY WHERE PERIOD = 365");
            // Saves a name together with that frequency.
            site.PostBack("btnSaveParagraph", new Dictionary<string, string> { { "txtParagraphName", "Flange rating" }, { "drpParagraphFrequency", yearly.ToString() } });
            Assert.Equal(200, site.Status);
            // The paragraph row holds both the new name and the chosen frequency.
            Assert.Equal(yearly, SiteClient.Sql("SELECT FREQUENCY_ID FROM PARAGRAPH WHERE PARAGRAPH_ID = @p AND NAME = N'Flange rating'", "@p", paragraph));
        }
    }
}
