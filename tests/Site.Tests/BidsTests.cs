/*
 * Drives the running site end to end for tendering. Each test builds its own tender, either
 * through OpenTenderWithVendor or through SiteClient.CorrespondenceTender. It then acts as vendor
 * and buyer, each with its own SiteClient, and checks page HTML and database rows. A six-character
 * tag cut from a new GUID makes every created name and login unique, so runs can share one
 * database. Regexes read values from the HTML a client just loaded and pass them to that client's
 * next postback, so the order of Get and PostBack calls on a client matters. Tests built on
 * OpenTenderWithVendor set the vendor user's STATUS_ID to 2 in a finally block, whether or not
 * their asserts passed.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    /// <summary>The bids job: a vendor answers a heading of an open tender, the buyer reads the response report, through the running site.</summary>
    public class BidsTests
    {
        /// <summary>An open tender with a document whose heading asks for a response and a compliance, a vendor user on it
        /// (left inactive by the caller) and the vendor's empty response; returns project, response and vendor user IDs.</summary>
        static int[] OpenTenderWithVendor(string tag)
        {
            // MIN over an empty RFX_TYPE table yields DBNull rather than throwing. So the check
            // below adds a type only when the table has none, and rfx ends up holding the ID
            // posted as the tender type.
            object rfx = SiteClient.Sql("SELECT MIN(RFX_TYPE_ID) FROM RFX_TYPE");
            // The insert returns its new identity cast to int. In the loop below, the exception
            // filter swallows failures of attempts 1 to 3; the fourth attempt's exception reaches
            // the test.
            if (rfx == DBNull.Value)
                rfx = SiteClient.Sql("INSERT INTO RFX_TYPE (NAME, PROJECT_TYPE_ID) VALUES (N'Request for tender', 1); SELECT CAST(SCOPE_IDENTITY() AS int)");
            // every helper signs in as admin on the shared site and takes the session over: start again when sent to Login.aspx
            for (int attempt = 1; ; attempt++)
                try { return Setup(tag, rfx); }
                catch (Exception) when (attempt < 4) { }
        }

        /// <summary>
        /// Creates the tender project and its document through the site's own pages as admin,
        /// reading each new ID from a redirected URL or from the database. It then writes straight
        /// into the tables whatever no page of this job sets. Any mismatch on the way throws: an
        /// unmatched regex, a missing cookie or row, or a sign-out. OpenTenderWithVendor then tries
        /// again.
        /// </summary>
        static int[] Setup(string tag, object rfx)
        {
            SiteClient site = new SiteClient();
            site.Login("admin", "admin");
            site.Get("EditProject.aspx");
            // Publication is tomorrow at 09:00 and closing a week later at 17:00. For a day D the
            // tender runs from D+1 09:00 to D+8 17:00. The currency is the lowest CURRENCY_ID,
            // turned into text because form values are strings.
            site.PostBack("LinkButtonSaveChanges", new Dictionary<string, string> {
                { "TextRFTName", "Bids " + tag }, { "DropDownListRFTType", rfx.ToString() },
                { "DropDownListCurrency", SiteClient.Sql("SELECT MIN(CURRENCY_ID) FROM CURRENCY").ToString() },
                { "CalPublicationDate", DateTime.Today.AddDays(1).ToString("yyyy-MM-dd 09:00") },
                { "CalClosingDate", DateTime.Today.AddDays(8).ToString("yyyy-MM-dd 17:00") } });
            // The saved page's URL carries ProjectID. With no match, Groups[1].Value is empty and
            // Convert.ToInt32 throws FormatException, which fails this attempt.
            int project = Convert.ToInt32(Regex.Match(site.Url, @"ProjectID=(\d+)").Groups[1].Value);
            CookieContainer jar = site.Cookies;
            // The document page gets the session cookie's value as its Key parameter. If the jar
            // holds no ASP.NET_SessionId for the base URL, the indexer gives null and reading
            // Value throws, again failing the attempt.
            site.Get("EditDocument.aspx?Key=" + jar.GetCookies(new Uri(SiteClient.Base))["ASP.NET_SessionId"].Value + "&Action=add&ProjectID=" + project);
            // The pattern only accepts option values starting with 1 to 9. So a 0 or empty option
            // labelled Document is never picked; the captured value is posted as the document
            // type.
            string type = Regex.Match(site.Html, "<option value=\"([1-9]\\d*)\">Document</option>").Groups[1].Value;
            site.PostBack("LinkButtonSaveChanges", new Dictionary<string, string> { { "TextDocumentName", "Pump specification" }, { "DropDownListDocumentType", type } });
            // Kept as a string because it only goes into SQL parameters.
            string document = Regex.Match(site.Url, @"DocumentID=(\d+)").Groups[1].Value;
            // The event argument is lifted from the tree's HTML: the m:0:RNP| node command beside
            // the "Add sub-heading" link. The query after it expects a child of the document named
            // "New heading" to exist.
            site.PostBack("DocumentTree1$RadTreeView1", null, Regex.Match(site.Html, "(m:0:RNP\\|\\d+)&#39;\\)\"><img[^>]*> Add sub-heading").Groups[1].Value);
            // Throwing on a redirect to the sign-in page turns a taken-over session into a retried
            // attempt.
            if (site.Url.Contains("Login.aspx")) throw new InvalidOperationException("signed out");
            // MAX picks the highest ID if more than one heading matches. With none, the result is
            // DBNull, and Convert.ToInt32 throws InvalidCastException, failing the attempt.
            int heading = Convert.ToInt32(SiteClient.Sql("SELECT MAX(HEADING_ID) FROM HEADING WHERE PARENT_ID = @d AND NAME = N'New heading'", "@d", document));

            // no page of this job opens a tender or marks a heading: the open tender (6) and the heading's rules are set here
            SiteClient.Sql("UPDATE PROJECT SET APPROVAL_STATUS_ID = 6, PROJECT_STATUS_ID = 2 WHERE PROJECT_ID = @p", "@p", project);
            // The tests below rely on this heading asking for both a response text and a
            // compliance choice, such as the "Select your compliance" prompt and the refusal
            // alert.
            SiteClient.Sql("UPDATE HEADING SET RESPONSE_REQUIRED = 1, COMPLIANCE_SELECT_REQUIRED = 1 WHERE HEADING_ID = @h", "@h", heading);
            // The bidding unit gets a name that includes the tag, which buyer pages are searched
            // for. The SELECT after the insert returns its identity.
            int unit = Convert.ToInt32(SiteClient.Sql("INSERT INTO UNIT (NAME, PARENT_UNIT_ID, UNIT_TYPE_ID, STATUS_ID) VALUES (@n, 2, 2, 1); SELECT CAST(SCOPE_IDENTITY() AS int)", "@n", "Bidder " + tag));
            // The login is "bidder" plus the tag, the same string Vendor and the tests pass to
            // Login.
            int user = Convert.ToInt32(SiteClient.Sql("INSERT INTO [USER] (LOGIN, FIRSTNAME, LASTNAME, UNIT_ID, USER_TYPE_ID, STATUS_ID, PARENT_USER_ID) VALUES (@l, N'Bea', N'Bidder', @u, 4, 1, 0); SELECT CAST(SCOPE_IDENTITY() AS int)", "@l", "bidder" + tag, "@u", unit));
            // The stored password is the SHA-1 of the user ID followed by "secret", so user 57
            // would get the hash of "57secret". The row's ID therefore has to exist before this
            // step, and the tests sign in with "secret".
            byte[] hash = SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(user + "secret"));
            // BitConverter writes uppercase hex pairs joined by dashes; removing the dashes leaves
            // 40 hex digits.
            SiteClient.Sql("UPDATE [USER] SET PASSWORD = @pw WHERE USER_ID = @id", "@pw", BitConverter.ToString(hash).Replace("-", ""), "@id", user);
            // Links the bidding unit to the project. The SUBMISSION_STATUS one test reads lives on
            // this same UNIT_PROJECT_LINK row.
            SiteClient.Sql("INSERT INTO UNIT_PROJECT_LINK (PROJECT_ID, UNIT_ID) VALUES (@p, @u)", "@p", project, "@u", unit);
            // The response starts empty and unaccepted, with no COMPLIANCE_ID or UPDATE_USER_ID.
            // That is why several tests expect DBNull in those columns until the vendor saves.
            int response = Convert.ToInt32(SiteClient.Sql("INSERT INTO RESPONSE (HEADING_ID, PROJECT_ID, VENDOR_ID, RESPONSE_OPTION, TEXT, ACCEPT) VALUES (@h, @p, @u, N'Default', N'', 0); SELECT CAST(SCOPE_IDENTITY() AS int)",
                "@h", heading, "@p", project, "@u", unit));
            // Callers index the result by position: [0] is the project, [1] the response and [2]
            // the vendor user.
            return new[] { project, response, user };
        }

        /// <summary>
        /// Signs in on a new client as the tag's bidder and opens the editor for the given
        /// response. That page becomes the client's current page for the postbacks that follow.
        /// </summary>
        static SiteClient Vendor(string tag, int response)
        {
            SiteClient vendor = new SiteClient();
            vendor.Login("bidder" + tag, "secret");
            vendor.Get("SubmissionEditor.aspx?SubmissionID=" + response);
            return vendor;
        }

        /// <summary>The vendor signed in, in the Responses window (ShowNegotiation) of its response's heading, which a paragraph
        /// makes ask for a response.</summary>
        static SiteClient ResponsesWindow(string tag, int[] ids)
        {
            // Heading and vendor unit are both read back from the response row, so only the IDs
            // from OpenTenderWithVendor are needed.
            object heading = SiteClient.Sql("SELECT HEADING_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1]);
            SiteClient.LinkParagraph(heading);
            SiteClient vendor = new SiteClient();
            vendor.Login("bidder" + tag, "secret");
            // SelectedVendorID gets the response's VENDOR_ID, which is the bidding unit, not the
            // user.
            vendor.Get("ShowNegotiation.aspx?ProjectID=" + ids[0] + "&HeadingID=" + heading + "&SelectedVendorID=" + SiteClient.Sql("SELECT VENDOR_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1]));
            return vendor;
        }

        /// <summary>The client script the current page carries: its own and what its script tags load.</summary>
        static string Scripts(SiteClient site)
        {
            // Starts from the page's own HTML. A separate, never signed-in client fetches each
            // script file, so the vendor's session and current page stay as they were.
            string all = site.Html;
            SiteClient files = new SiteClient();
            // Each src is HTML-decoded, since attribute values may hold entities, and trimmed of
            // leading slashes to give a path like the other Get calls use.
            foreach (Match m in Regex.Matches(site.Html, "<script[^>]*\\ssrc=\"([^\"]+)\""))
                all += files.Get(System.Web.HttpUtility.HtmlDecode(m.Groups[1].Value).TrimStart('/'));
            return all;
        }

        /// <summary>
        /// The vendor saves a compliance and text in the editor. The test checks the database row
        /// and then the buyer's response report.
        /// </summary>
        [Fact]
        public void VendorAnswersHeadingAndBuyerReadsReport()
        {
            // The first six hex digits of a new GUID are this run's tag.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            int[] ids = OpenTenderWithVendor(tag);
            try
            {
                SiteClient vendor = Vendor(tag, ids[1]);
                Assert.Contains("Select your compliance", vendor.Html);
                // Both postbacks carry the same field values, so the save still sends the
                // selection the drop-down's own postback made.
                Dictionary<string, string> answer = new Dictionary<string, string> { { "drpCompliance", "1" }, { "txtComments", "<p>Pump P-100 offered.</p>" } };
                vendor.PostBack("drpCompliance", answer);
                vendor.PostBack("btnPostSubmission", answer);
                // Sql returns an object, so it is converted before comparing with 1.
                Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COMPLIANCE_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1])));

                SiteClient buyer = new SiteClient();
                // The condition is checked before each try. Try 0 always runs, and later tries run
                // only while the buyer is on Login.aspx, four tries at most.
                for (int attempt = 0; attempt < 4 && (attempt == 0 || buyer.Url.Contains("Login.aspx")); attempt++)
                {
                    buyer.Login("admin", "admin");
                    buyer.Get("ShowResponseReport.aspx?ProjectID=" + ids[0]);
                }
                // The report must hold both the unit name with this tag and the vendor's text.
                Assert.Contains("Bidder " + tag, buyer.Html);
                Assert.Contains("Pump P-100 offered.", buyer.Html);
            }
            finally { SiteClient.Sql("UPDATE [USER] SET STATUS_ID = 2 WHERE USER_ID = @id", "@id", ids[2]); }
        }

        [Fact]
        public void SignedOutVisitorOfTheResponseReportIsSentToSignIn()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            int[] ids = OpenTenderWithVendor(tag);
            try
            {
                SiteClient visitor = new SiteClient();
                // This client never signs in, so the request should end on the sign-in page and
                // show no bidder name.
                visitor.Get("ShowResponseReport.aspx?ProjectID=" + ids[0]);
                Assert.Contains("Login.aspx", visitor.Url);
                Assert.DoesNotContain("Bidder " + tag, visitor.Html);
            }
            finally { SiteClient.Sql("UPDATE [USER] SET STATUS_ID = 2 WHERE USER_ID = @id", "@id", ids[2]); }
        }

        [Fact]
        public void ComplianceRefusedInThePreviewIsNotKept()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            int[] ids = OpenTenderWithVendor(tag);
            try
            {
                // the heading asks for delivery within 10 days; the vendor, non-compliant with 20, picks "compliant" in the document's preview
                object heading = SiteClient.Sql("SELECT HEADING_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1]);
                SiteClient.Sql("UPDATE HEADING SET REQ_DATE_DAYS = 10 WHERE HEADING_ID = @h", "@h", heading);
                SiteClient.Sql("UPDATE RESPONSE SET PROM_DATE_DAYS = 20, COMPLIANCE_ID = 2, TEXT = N'Delivery in 20 days' WHERE RESPONSE_ID = @r", "@r", ids[1]);
                SiteClient vendor = new SiteClient();
                vendor.Login("bidder" + tag, "secret");
                vendor.Get("ShowDocument.aspx?ProjectID=" + ids[0] + "&DocumentID=" + SiteClient.Sql("SELECT PARENT_ID FROM HEADING WHERE HEADING_ID = @h", "@h", heading));
                vendor.PostBack("LinkButtonPreview");
                // The hidden field holds a pipe-separated action: UPDATECOMPLIANT, the response
                // ID, the field, the new value 1 and a control ID.
                vendor.PostBack("DocumentPreview1$ButtonAction", new Dictionary<string, string> { { "DocumentPreview1$hdButtonAction", "UPDATECOMPLIANT|" + ids[1] + "|COMPLIANCE|1|drpCompliance" } });
                // The row must still read 2 after the request.
                Assert.Equal(2, SiteClient.Sql("SELECT COMPLIANCE_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1]));
            }
            finally { SiteClient.Sql("UPDATE [USER] SET STATUS_ID = 2 WHERE USER_ID = @id", "@id", ids[2]); }
        }

        [Fact]
        public void ResponseTextWithAQuoteAndABackslashShowsIntactInThePreview()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            int[] ids = OpenTenderWithVendor(tag);
            try
            {
                // the vendor answers "cannot comply" with its reason, then picks "compliant" in the document's preview, which shows the reason again
                SiteClient vendor = Vendor(tag, ids[1]);
                // In this verbatim string the doubled quote is one quote character after 12, and
                // the path keeps single backslashes.
                Dictionary<string, string> answer = new Dictionary<string, string> { { "drpCompliance", "2" }, { "txtComments", @"Impeller 12"" only, see S:\pumps\new" } };
                vendor.PostBack("drpCompliance", answer);
                vendor.PostBack("btnPostSubmission", answer);
                object heading = SiteClient.Sql("SELECT HEADING_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1]);
                vendor.Get("ShowDocument.aspx?ProjectID=" + ids[0] + "&DocumentID=" + SiteClient.Sql("SELECT PARENT_ID FROM HEADING WHERE HEADING_ID = @h", "@h", heading));
                vendor.PostBack("LinkButtonPreview");
                // Here the control ID is option_ followed by the response ID.
                vendor.PostBack("DocumentPreview1$ButtonAction", new Dictionary<string, string> { { "DocumentPreview1$hdButtonAction", "UPDATECOMPLIANT|" + ids[1] + "|COMPLIANCE|1|option_" + ids[1] } });
                // Unlike the case where 20 days were promised against 10 required, this change is
                // kept.
                Assert.Equal(1, SiteClient.Sql("SELECT COMPLIANCE_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1]));
                // the script's string holds the text as the preview shows it (encoded as the document renders it)
                Assert.Contains(@".innerHTML = 'Impeller 12&quot; only, see S:\\pumps\\new';", vendor.Html);
                // the same in the document's grid view, which shows the text as the editor made it
                SiteClient.Sql("UPDATE RESPONSE SET COMPLIANCE_ID = 2 WHERE RESPONSE_ID = @r", "@r", ids[1]);
                // COMPLIANCE_ID was set back to 2 just before this, so the grid's request has a
                // value to change.
                vendor.PostBack("LinkButtonGridView");
                // The action goes as the Ajax panel's event argument and carries no control ID.
                vendor.PostBack("VendorSubmissionGrid1$RadAjaxPanel1", null, "UPDATECOMPLIANT|" + ids[1] + "|COMPLIANCE|1");
                // In this expectation the quote appears as a backslash before it, where the
                // preview had &quot;. Each path backslash is doubled in both.
                Assert.Contains(@".innerHTML = 'Impeller 12\"" only, see S:\\pumps\\new';", vendor.Html);
            }
            finally { SiteClient.Sql("UPDATE [USER] SET STATUS_ID = 2 WHERE USER_ID = @id", "@id", ids[2]); }
        }

        [Fact]
        public void AnotherVendorsResponseIsNotChangedFromThePreview()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            int[] ids = OpenTenderWithVendor(tag);
            // The second tender's tag ends in "b", so its bidder is a different user on a
            // different project.
            int[] other = OpenTenderWithVendor(tag + "b");
            try
            {
                // the vendor, in its own document's preview, sends "compliant" for the other vendor's response: it stays unanswered
                object heading = SiteClient.Sql("SELECT HEADING_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1]);
                SiteClient vendor = new SiteClient();
                vendor.Login("bidder" + tag, "secret");
                vendor.Get("ShowDocument.aspx?ProjectID=" + ids[0] + "&DocumentID=" + SiteClient.Sql("SELECT PARENT_ID FROM HEADING WHERE HEADING_ID = @h", "@h", heading));
                vendor.PostBack("LinkButtonPreview");
                // This vendor's own preview sends the action with the other tender's response ID.
                vendor.PostBack("DocumentPreview1$ButtonAction", new Dictionary<string, string> { { "DocumentPreview1$hdButtonAction", "UPDATECOMPLIANT|" + other[1] + "|COMPLIANCE|1|option_" + other[1] } });
                // Neither the compliance nor the last updater of the other response may be set.
                Assert.Equal(DBNull.Value, SiteClient.Sql("SELECT COMPLIANCE_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", other[1]));
                Assert.Equal(DBNull.Value, SiteClient.Sql("SELECT UPDATE_USER_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", other[1]));
                // nor from the document's grid view
                vendor.PostBack("LinkButtonGridView");
                // Same action, this time as the grid panel's event argument.
                vendor.PostBack("VendorSubmissionGrid1$RadAjaxPanel1", null, "UPDATECOMPLIANT|" + other[1] + "|COMPLIANCE|1");
                Assert.Equal(DBNull.Value, SiteClient.Sql("SELECT COMPLIANCE_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", other[1]));
            }
            finally { SiteClient.Sql("UPDATE [USER] SET STATUS_ID = 2 WHERE USER_ID IN (@id, @other)", "@id", ids[2], "@other", other[2]); }
        }

        [Fact]
        public void ResponseWithoutRequiredComplianceIsRefused()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            int[] ids = OpenTenderWithVendor(tag);
            try
            {
                SiteClient vendor = Vendor(tag, ids[1]);
                // Only text is posted, with no drpCompliance field.
                vendor.PostBack("btnPostSubmission", new Dictionary<string, string> { { "txtComments", "<p>No compliance given.</p>" } });
                // The page must show the alert, and both columns must stay DBNull.
                Assert.Contains("alert('Please select your compliance.')", vendor.Html);
                Assert.Equal(DBNull.Value, SiteClient.Sql("SELECT COMPLIANCE_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1]));
                Assert.Equal(DBNull.Value, SiteClient.Sql("SELECT UPDATE_USER_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1]));
            }
            finally { SiteClient.Sql("UPDATE [USER] SET STATUS_ID = 2 WHERE USER_ID = @id", "@id", ids[2]); }
        }

        [Fact]
        public void VendorAnswersOpenTenderAndAcceptsTheBuyersNegotiation()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            int[] ids = OpenTenderWithVendor(tag);
            try
            {
                object heading = SiteClient.Sql("SELECT HEADING_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1]);
                SiteClient.LinkParagraph(heading);
                SiteClient vendor = new SiteClient();
                vendor.Login("bidder" + tag, "secret");
                // The URL is kept so the same window can be reopened after the buyer's change.
                string page = "ShowNegotiation.aspx?ProjectID=" + ids[0] + "&HeadingID=" + heading + "&SelectedVendorID=" + SiteClient.Sql("SELECT VENDOR_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1]);
                vendor.Get(page);
                vendor.PostBack("btnEditSubmission");
                vendor.PostBack("btnPostSubmission", new Dictionary<string, string> { { "drpCompliance", "1" }, { "txtComments", "<p>Pump P-100 offered.</p>" } });
                // The vendor user's ID as last updater shows the vendor's save went through.
                Assert.Equal(ids[2], SiteClient.Sql("SELECT UPDATE_USER_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1]));

                // bids opened (8): the buyer negotiates the answer, the vendor sees the revision and accepts it
                SiteClient.Sql("UPDATE PROJECT SET APPROVAL_STATUS_ID = 8 WHERE PROJECT_ID = @p", "@p", ids[0]);
                SiteClient buyer = new SiteClient();
                // The buyer's save is tried at most four times, until the row reads 1 as its last
                // updater. Because the check runs before each try, the loop ends after the first
                // save that gets there.
                for (int attempt = 0; attempt < 4 && !Equals(SiteClient.Sql("SELECT UPDATE_USER_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1]), 1); attempt++)
                {
                    buyer.Login("admin", "admin");
                    buyer.Get("ShowSubmissionEditor.aspx?ResponseID=" + ids[1]);
                    buyer.PostBack("btnPostSubmission", new Dictionary<string, string> { { "drpCompliance", "1" }, { "txtComments", "<p>Can you deliver in 18 days?</p>" } });
                }
                // Reloaded so the page reflects the buyer's revision.
                vendor.Get(page);
                Assert.Contains("Can you deliver in 18 days?", vendor.Html);
                // The checkbox is posted with the value "on", as a browser sends a ticked box.
                vendor.PostBack("cbAcceptOfferDefault", new Dictionary<string, string> { { "cbAcceptOfferDefault", "on" } });
                Assert.True(Convert.ToBoolean(SiteClient.Sql("SELECT ACCEPT FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1])));
                vendor.Get(page);
                // Both the acceptance and the revision lines are matched only up to "on", the word
                // before the date.
                Assert.Contains("Accepted By: Bea Bidder ", vendor.Html);
                Assert.Contains("Revision Submitted By: System Administrator on ", vendor.Html);
            }
            finally { SiteClient.Sql("UPDATE [USER] SET STATUS_ID = 2 WHERE USER_ID = @id", "@id", ids[2]); }
        }

        [Fact]
        public void VendorsSubmitTenderAndNoBidAndTheBuyersSelectorTellsThemApart()
        {
            // Everything, the tag included, is built inside the block, so each run of it makes new
            // names and logins.
            SiteClient.Retry(() =>
            {
                string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
                SiteClient.Tender t = SiteClient.CorrespondenceTender(tag, "Bidder " + tag, "bidder" + tag, "bidder" + tag + "@localhost", null);
                int decliner, idler;
                // The value each NewVendor call returns and the value it sets through out are
                // passed together to Invite.
                int declining = SiteClient.NewVendor("Decliner " + tag, "decliner" + tag, "decliner" + tag + "@localhost", out decliner);
                int idle = SiteClient.NewVendor("Idler " + tag, "idler" + tag, "idler" + tag + "@localhost", out idler);
                // the tender page's vendor picker shows while the tender is prepared (1): two more vendors invited there, then open again
                SiteClient.Sql("UPDATE PROJECT SET APPROVAL_STATUS_ID = 1 WHERE PROJECT_ID = @p", "@p", t.Project);
                // The buyer opens the project page through AsAdmin while the status is 1, when the
                // comment above says the picker shows.
                t.Buyer.AsAdmin(() => t.Buyer.Get("ShowProject.aspx?ProjectID=" + t.Project));
                t.Buyer.Invite(declining, decliner);
                t.Buyer.Invite(idle, idler);
                // The status goes back to 6, and every role link on the project gets a STARTING
                // one hour in the past.
                SiteClient.Sql("UPDATE PROJECT SET APPROVAL_STATUS_ID = 6 WHERE PROJECT_ID = @p; UPDATE USER_PROJECT_ROLE_LINK SET STARTING = DATEADD(hour, -1, GETDATE()) WHERE PROJECT_ID = @p", "@p", t.Project);

                // each vendor confirms on its tender page with its password: one its tender, one no bid; the third never comes
                foreach (string[] vendor in new[] { new[] { "bidder", "btnSubmitTender" }, new[] { "decliner", "btnSubmitNoBid" } })
                {
                    SiteClient site = new SiteClient();
                    // Each pair gives the login prefix and the button pressed; btnApprove then
                    // sends the password again in txtBPassword.
                    site.Login(vendor[0] + tag, "secret");
                    site.Get("ShowProject.aspx?ProjectID=" + t.Project);
                    site.PostBack(vendor[1]);
                    site.PostBack("btnApprove", new Dictionary<string, string> { { "txtBPassword", "secret" } });
                }

                // The pricing page is read as the buyer, again through AsAdmin.
                t.Buyer.AsAdmin(() => t.Buyer.Get("ShowPricing.aspx?ProjectID=" + t.Project));
                // Each vendor's entry must carry its own state, the one that never submitted
                // included.
                Assert.Contains(">Bidder " + tag + " (bid submitted)<", t.Buyer.Html);
                Assert.Contains(">Decliner " + tag + " (no bid)<", t.Buyer.Html);
                Assert.Contains(">Idler " + tag + " (no submission)<", t.Buyer.Html);
            });
        }

        [Fact]
        public void VendorIsToldToSubmitAndAnUnansweredBidIsRefused()
        {
            SiteClient.Retry(() =>
            {
                string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
                SiteClient.Tender t = SiteClient.CorrespondenceTender(tag, "Bidder " + tag, "bidder" + tag, "bidder" + tag + "@localhost", null);
                // the heading asks for a priced response, 10 units; the vendor's response is still empty
                SiteClient.Sql("UPDATE HEADING SET RESPONSE_REQUIRED = 1, VENDOR_PRICE_REQ = 1, UNIT = 10 WHERE HEADING_ID = @h", "@h", t.Heading);
                // The empty response's UNITS of 10 matches the heading's UNIT.
                SiteClient.Sql("INSERT INTO RESPONSE (HEADING_ID, PROJECT_ID, VENDOR_ID, RESPONSE_OPTION, TEXT, ACCEPT, UNITS) VALUES (@h, @p, @u, N'Default', N'', 0, 10)", "@h", t.Heading, "@p", t.Project, "@u", t.Unit);
                SiteClient.LinkParagraph(t.Heading);
                // The unit's SUBMISSION_STATUS on this project, read after the refusal and again
                // after the submission.
                string status = "SELECT SUBMISSION_STATUS FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = @p AND UNIT_ID = @u";
                SiteClient vendor = new SiteClient();
                vendor.Login("bidder" + tag, "secret");
                vendor.Get("MyNormeLin.aspx");
                // The vendor's home page must list the project under "Bid submission required",
                // linked by its ID.
                Assert.Matches("Bid submission required</span></h3>\\s*<ul><li><a href=\"ShowProject.aspx\\?ProjectID=" + t.Project + "\">Letters " + tag + "<", vendor.Html);

                vendor.Get("ShowProject.aspx?ProjectID=" + t.Project);
                vendor.PostBack("btnSubmitTender");
                // The refused attempt shows an alert, offers no password box and leaves the status
                // at -1.
                Assert.Contains("alert('The bid is not ready for submission.')", vendor.Html);
                Assert.DoesNotContain("txtBPassword", vendor.Html);
                Assert.Equal(-1, SiteClient.Sql(status, "@p", t.Project, "@u", t.Unit));

                // answered and priced in the Responses window, the bid goes
                vendor.Get("ShowNegotiation.aspx?ProjectID=" + t.Project + "&HeadingID=" + t.Heading + "&SelectedVendorID=" + t.Unit);
                vendor.PostBack("btnEditSubmission");
                // Text and a local component of 120 are posted; no compliance is sent, since this
                // heading was not set to require one.
                vendor.PostBack("btnPostSubmission", new Dictionary<string, string> { { "txtComments", "<p>Pump P-100 offered.</p>" }, { "txtLocalComponent", "120" } });
                vendor.Get("ShowProject.aspx?ProjectID=" + t.Project);
                vendor.PostBack("btnSubmitTender");
                vendor.PostBack("btnApprove", new Dictionary<string, string> { { "txtBPassword", "secret" } });
                // After the password is confirmed, the status reads 0.
                Assert.Equal(0, SiteClient.Sql(status, "@p", t.Project, "@u", t.Unit));
            });
        }

        [Fact]
        public void BuyerRecordsDeliveryOfAHeading()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            int[] ids = OpenTenderWithVendor(tag);
            try
            {
                object heading = SiteClient.Sql("SELECT HEADING_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1]);
                object unit = SiteClient.Sql("SELECT VENDOR_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1]);
                SiteClient.LinkParagraph(heading);
                // the vendor promised delivery on an accepted response to a heading that asks for a date; the tender is awarded (10) to it
                SiteClient.Sql("UPDATE HEADING SET REQ_DATE_SHOW = 1, REQ_DATE = @d WHERE HEADING_ID = @h", "@d", DateTime.Today.AddDays(30), "@h", heading);
                SiteClient.Sql("UPDATE RESPONSE SET ACCEPT = 1, PROM_DATE = @d WHERE RESPONSE_ID = @r", "@d", DateTime.Today.AddDays(20), "@r", ids[1]);
                SiteClient.Sql("UPDATE PROJECT SET APPROVAL_STATUS_ID = 10, VENDOR_UNIT_ID = @u, AWARDED_DATE = @d WHERE PROJECT_ID = @p", "@u", unit, "@d", DateTime.Today, "@p", ids[0]);
                SiteClient buyer = new SiteClient();
                // Same sign-in retry as in the report test: at most four tries, repeated only
                // while on Login.aspx.
                for (int attempt = 0; attempt < 4 && (attempt == 0 || buyer.Url.Contains("Login.aspx")); attempt++)
                {
                    buyer.Login("admin", "admin");
                    buyer.Get("ShowDelivery.aspx?ProjectID=" + ids[0] + "&HeadingID=" + heading + "&SelectedVendorID=" + unit);
                }
                Assert.Contains("Completed on:", buyer.Html);
                // The buyer posts today as the completion date, with a heading comment.
                buyer.PostBack("btnPostSubmission", new Dictionary<string, string> { { "CalPromDate", DateTime.Today.ToString("yyyy-MM-dd") }, { "txtHeadingComments", "Pump delivered to site" } });
                // The comment must land in the heading row's COMMENTS.
                Assert.Equal("Pump delivered to site", SiteClient.Sql("SELECT COMMENTS FROM HEADING WHERE HEADING_ID = @h", "@h", heading));
                // the awarded vendor's deliverables list shows the agreed date, the delivery chart the delivery on time
                buyer.Get("ShowDeliverablesList.aspx?ProjectID=" + ids[0]);
                // Invariant culture keeps the month abbreviation in English whatever the machine's
                // culture is.
                Assert.Contains(DateTime.Today.AddDays(20).ToString("dd MMM yyyy", System.Globalization.CultureInfo.InvariantCulture), buyer.Html);
                buyer.Get("DeliveryProgress.aspx?ProjectID=" + ids[0]);
                // Completing today against a promise of today plus 20 must show as on time.
                Assert.Contains("Del on time", buyer.Html);
            }
            finally { SiteClient.Sql("UPDATE [USER] SET STATUS_ID = 2 WHERE USER_ID = @id", "@id", ids[2]); }
        }

        [Fact]
        public void AnotherVendorsLateCommissioningDoesNotFlagTheAwardedVendorsHeading()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            int[] ids = OpenTenderWithVendor(tag);
            try
            {
                object heading = SiteClient.Sql("SELECT HEADING_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1]);
                object unit = SiteClient.Sql("SELECT VENDOR_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1]);
                // commissioning within 60 days: the awarded vendor promised 50, another vendor 75
                SiteClient.Sql("UPDATE HEADING SET REQ_COM_DATE_SHOW = 1, REQ_COM_DATE_DAYS = 60 WHERE HEADING_ID = @h", "@h", heading);
                // 50 promised days fall inside the 60 required.
                SiteClient.Sql("UPDATE RESPONSE SET PROM_COM_DATE_DAYS = 50 WHERE RESPONSE_ID = @r", "@r", ids[1]);
                // A second unit on the same heading, whose response promises 75 days, over the 60
                // required.
                object other = SiteClient.Sql("INSERT INTO UNIT (NAME, PARENT_UNIT_ID, UNIT_TYPE_ID, STATUS_ID) VALUES (@n, 2, 2, 1); SELECT CAST(SCOPE_IDENTITY() AS int)", "@n", "Late " + tag);
                SiteClient.Sql("INSERT INTO RESPONSE (HEADING_ID, PROJECT_ID, VENDOR_ID, RESPONSE_OPTION, TEXT, ACCEPT, PROM_COM_DATE_DAYS) VALUES (@h, @p, @u, N'Default', N'', 0, 75)", "@h", heading, "@p", ids[0], "@u", other);
                // The award goes to the first vendor's unit, not to the late one.
                SiteClient.Sql("UPDATE PROJECT SET APPROVAL_STATUS_ID = 10, VENDOR_UNIT_ID = @u, AWARDED_DATE = @d WHERE PROJECT_ID = @p", "@u", unit, "@d", DateTime.Today, "@p", ids[0]);
                SiteClient vendor = new SiteClient();
                vendor.Login("bidder" + tag, "secret");
                vendor.Get("ShowDocument.aspx?ProjectID=" + ids[0] + "&DocumentID=" + SiteClient.Sql("SELECT PARENT_ID FROM HEADING WHERE HEADING_ID = @h", "@h", heading));
                vendor.PostBack("LinkButtonPreview");
                // The heading's span must open straight onto a plain span, with nothing before it.
                Assert.Contains("<span id=\"Heading_" + heading + "\"><span>", vendor.Html);
            }
            finally { SiteClient.Sql("UPDATE [USER] SET STATUS_ID = 2 WHERE USER_ID = @id", "@id", ids[2]); }
        }

        [Fact]
        public void VendorsSubmitInTheResponsesWindowClosesIt()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            int[] ids = OpenTenderWithVendor(tag);
            try
            {
                // The helper links the paragraph, signs in as the bidder and opens the Responses
                // window.
                SiteClient vendor = ResponsesWindow(tag, ids);
                vendor.PostBack("btnEditSubmission");
                vendor.PostBack("btnPostSubmission", new Dictionary<string, string> { { "drpCompliance", "1" }, { "txtComments", "<p>Pump P-100 offered.</p>" } });
                Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COMPLIANCE_ID FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", ids[1])));
                // the answer closes the window (the sign-in turned "close after saving" on) with a function the page carries
                Assert.Contains("RadWindowCloseAfterSaved();", vendor.Html);
                // The function itself must be defined in the page or in one of the script files it
                // loads.
                Assert.Contains("function RadWindowCloseAfterSaved(", Scripts(vendor));
            }
            finally { SiteClient.Sql("UPDATE [USER] SET STATUS_ID = 2 WHERE USER_ID = @id", "@id", ids[2]); }
        }

        [Fact]
        public void VendorAnswersThroughTheDocumentsResponsesEdit()
        {
            SiteClient.Retry(() =>
            {
                // The answer holds the tag, so text left by another run cannot satisfy the final
                // assertion.
                string tag = Guid.NewGuid().ToString("N").Substring(0, 6), answer = "Pump P-" + tag + " offered.";
                SiteClient.Tender t = SiteClient.CorrespondenceTender(tag, "Bidder " + tag, "bidder" + tag, "bidder" + tag + "@localhost", null);
                SiteClient.Sql("UPDATE HEADING SET RESPONSE_REQUIRED = 1 WHERE HEADING_ID = @h", "@h", t.Heading);
                SiteClient.LinkParagraph(t.Heading);
                // the document page makes the vendor's empty response; the heading picked in the tree, its Responses' Edit opens the editor
                SiteClient vendor = new SiteClient();
                vendor.Login("bidder" + tag, "secret");
                vendor.Get("ShowDocument.aspx?ProjectID=" + t.Project + "&DocumentID=" + t.Document);
                // The node index comes from the tree node whose data-value is this heading's ID.
                // It is posted with a c: prefix.
                vendor.PostBack("DocumentTree1$RadTreeView1", null, "c:" + Regex.Match(vendor.Html, "c:(0_\\d+)&#39;\\)\" data-path=\"[^\"]*\" data-text=\"[^\"]*\" data-value=\"" + t.Heading + "\"").Groups[1].Value);
                vendor.PostBack("btnEditSubmission");
                // Only text is posted: this heading was set to require a response, not a
                // compliance.
                vendor.PostBack("btnPostSubmission", new Dictionary<string, string> { { "txtComments", "<p>" + answer + "</p>" } });
                // the text is sealed in the database until the bids are opened: the vendor's own editor reads it back
                vendor.Get("SubmissionEditor.aspx?SubmissionID=" + SiteClient.Sql("SELECT RESPONSE_ID FROM RESPONSE WHERE HEADING_ID = @h AND VENDOR_ID = @u", "@h", t.Heading, "@u", t.Unit));
                Assert.Contains(answer, vendor.Html);
            });
        }
    }
}
