/*
 * Tests the messaging side of the running site over HTTP: sending mail to users, reminders on
 * tenders and inspections, messages to online users, and buyer–vendor correspondence on a heading.
 * Each test drives SiteClient sessions through the pages. It checks the result in three places:
 * the returned HTML, rows read with SiteClient.Sql, and the local mail server's maildir folders,
 * which Mail polls through Maildir. Some data is made through the pages and some is inserted
 * directly with SQL. PostMultipart is used wherever a file goes with the post. Tests built on
 * CorrespondenceTender set the vendor user's STATUS_ID to 2 in a finally block, so this runs even
 * when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace Site.Tests
{
    /// <summary>The messaging job: reminders on a tender and a mail to users that reaches the local mail server, through the running site.</summary>
    public class MessagingTests
    {
        /// <summary>Posts the current page back as a browser does a form with a file input (multipart), pressing the given button.</summary>
        static string PostMultipart(SiteClient site, string button, Dictionary<string, string> values, string fileField, string fileName, string fileText)
        {
            // The form starts from the page's own hidden and text inputs, so its event and state
            // fields go back unchanged; entries added later with the same name overwrite them.
            Dictionary<string, string> form = new Dictionary<string, string>();
            // The pattern only takes inputs whose type is written as type="hidden" or type="text".
            // Radio buttons, checkboxes, selects and textareas are not copied, so callers must
            // pass any of those they need in values.
            foreach (Match m in Regex.Matches(site.Html, "<input[^>]*type=\"(?:hidden|text)\"[^>]*>"))
            {
                // An input without a value attribute posts an empty string. Attribute text is
                // HTML-decoded first, so "&amp;" posts as "&".
                Match n = Regex.Match(m.Value, "name=\"([^\"]+)\""), v = Regex.Match(m.Value, "value=\"([^\"]*)\"");
                if (n.Success) form[n.Groups[1].Value] = v.Success ? HttpUtility.HtmlDecode(v.Groups[1].Value) : "";
            }
            // A key that already contains "$" is used as the posted name as it stands, e.g.
            // "GenericMail1$MailTo". Any other key, such as "txtSubject", goes through site.NameOf
            // to find its posted name.
            foreach (KeyValuePair<string, string> kv in values) form[kv.Key.Contains("$") ? kv.Key : site.NameOf(kv.Key)] = kv.Value;
            // This is set after the values, so a caller's entry cannot replace the button that the
            // server treats as pressed.
            form["__EVENTTARGET"] = site.NameOf(button);
            // The boundary is a fresh GUID in "N" form (32 hex digits) after four dashes, so it
            // cannot match any of the fixed field text sent here.
            string b = "----" + Guid.NewGuid().ToString("N");
            StringBuilder body = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in form)
                body.Append("--" + b + "\r\nContent-Disposition: form-data; name=\"" + kv.Key + "\"\r\n\r\n" + kv.Value + "\r\n");
            // The file part comes last and carries its own Content-Type. The trailing "--" after
            // the boundary closes the body.
            body.Append("--" + b + "\r\nContent-Disposition: form-data; name=\"" + site.NameOf(fileField) + "\"; filename=\"" + fileName + "\"\r\nContent-Type: text/plain\r\n\r\n" + fileText + "\r\n--" + b + "--\r\n");
            // The request goes to the page currently open in site and shares its cookie container,
            // so it runs in the same session. The response is only returned as text; nothing on
            // site is set from it.
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(site.Url);
            req.CookieContainer = site.Cookies;
            req.Method = "POST";
            req.ContentType = "multipart/form-data; boundary=" + b;
            byte[] data = Encoding.UTF8.GetBytes(body.ToString());
            using (Stream s = req.GetRequestStream()) s.Write(data, 0, data.Length);
            // GetResponse throws a WebException on an error status, so a failing server page fails
            // the test here rather than at a later assertion.
            using (WebResponse resp = req.GetResponse())
            using (StreamReader r = new StreamReader(resp.GetResponseStream())) return r.ReadToEnd();
        }

        /// <summary>
        /// Walks up from the test assembly's folder to the first folder that has service/mail. The
        /// run folder is ELRENO_RUN when that variable is set, otherwise "run" inside the folder
        /// found. If the variable is unset and no ancestor matches, dir ends as null and
        /// Path.Combine throws. The path ends in the address's "new" folder, where maildir delivery
        /// puts unread mail.
        /// </summary>
        static string Maildir(string address)
        {
            string dir = Path.GetDirectoryName(typeof(MessagingTests).Assembly.Location);
            while (dir != null && !Directory.Exists(Path.Combine(dir, "service", "mail"))) dir = Path.GetDirectoryName(dir);
            return Path.Combine(Environment.GetEnvironmentVariable("ELRENO_RUN") ?? Path.Combine(dir, "run"), "mail", "maildir", address, "new");
        }

        /// <summary>The mail with the given subject in the address's mailbox, waiting up to 10 s for it; null when none came.</summary>
        static string Mail(string address, string subject)
        {
            // 40 tries at 250 ms each give the 10 seconds. The folder is checked each time because
            // it may not exist until the first mail for that address arrives.
            for (int i = 0; i < 40; i++)
            {
                if (Directory.Exists(Maildir(address)))
                    foreach (string f in Directory.GetFiles(Maildir(address)))
                        if (File.ReadAllText(f).Contains("Subject: " + subject)) return File.ReadAllText(f);
                System.Threading.Thread.Sleep(250);
            }
            return null;
        }

        [Fact]
        public void MailToAllUsersArrivesAtTheMailServerWithItsAttachment()
        {
            SiteClient.Retry(MailToAllUsers);
        }

        static void MailToAllUsers()
        {
            // Eight random hex characters make the subject unique to this run, so Mail cannot pick
            // up a notice left by an earlier one.
            string subject = "Notice " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The address of user 1 is the mailbox checked below: a mail sent to all users must
            // reach it too.
            string admin = SiteClient.Sql("SELECT EMAIL_ADDRESS1 FROM [USER] WHERE USER_ID = 1").ToString();
            SiteClient site = SiteClient.Admin();
            // The page is fetched first so PostMultipart can copy its hidden fields. The MailTo
            // radio choice is passed explicitly because radios are not copied from the page.
            site.Get("GenericMail.aspx");
            string page = PostMultipart(site, "btnPostMessage", new Dictionary<string, string> {
                { "GenericMail1$MailTo", "rdoAll" }, { "txtSubject", subject }, { "RadEditor1", "<p>The site is down on Sunday.</p>" } }, "file1", "plan.txt", "maintenance plan");
            Assert.Contains("E-mail sent", page);

            // Mail returns null when nothing with this subject arrives in 10 seconds. The
            // attachment is checked by its file name in the raw message text.
            string mail = Mail(admin, subject);
            Assert.NotNull(mail);
            Assert.Contains("filename=plan.txt", mail);
        }

        [Fact]
        public void MailWithoutRecipientsIsNotSent()
        {
            SiteClient site = SiteClient.Admin();
            site.Get("GenericMail.aspx");
            // No MailTo choice is passed, so the post has no recipients; the page must show its
            // message and report nothing sent.
            site.PostBack("btnPostMessage", new Dictionary<string, string> { { "txtSubject", "nobody" } });
            Assert.Contains("Please select who receives the e-mail.", site.Html);
            Assert.DoesNotContain("E-mail sent", site.Html);
        }


        [Fact]
        public void ReminderOnATenderIsSavedAndListedButNotWithMoreThanAHundredPercent()
        {
            SiteClient.Retry(ReminderOnATender);
        }

        static void ReminderOnATender()
        {
            string name = "Tender " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // MIN over an empty table returns DBNull rather than null. In that case a type is
            // inserted and its new ID read back through SCOPE_IDENTITY.
            object rfx = SiteClient.Sql("SELECT MIN(RFX_TYPE_ID) FROM RFX_TYPE");
            if (rfx == DBNull.Value)
                rfx = SiteClient.Sql("INSERT INTO RFX_TYPE (NAME, PROJECT_TYPE_ID) VALUES (N'Request for tender', 1); SELECT CAST(SCOPE_IDENTITY() AS int)");
            SiteClient site = SiteClient.Admin();
            site.Get("EditProject.aspx");
            // Publication is tomorrow at 09:00 and closing is seven days after that at 17:00.
            site.PostBack("LinkButtonSaveChanges", new Dictionary<string, string> {
                { "TextRFTName", name }, { "DropDownListRFTType", rfx.ToString() },
                { "DropDownListCurrency", SiteClient.Sql("SELECT MIN(CURRENCY_ID) FROM CURRENCY").ToString() },
                { "CalPublicationDate", DateTime.Today.AddDays(1).ToString("yyyy-MM-dd 09:00") },
                { "CalClosingDate", DateTime.Today.AddDays(8).ToString("yyyy-MM-dd 17:00") } });
            // After a successful save the URL carries the new ProjectID. When it is empty, the
            // assertion message shows the URL and the text of any alert() on the page, to explain
            // the failure.
            string project = Regex.Match(site.Url, @"ProjectID=(\d+)").Groups[1].Value;
            Assert.True(project != "", site.Url + " " + Regex.Match(site.Html, @"alert\('(.*?)'\)").Groups[1].Value);

            site.Get("ShowReminder.aspx?projectid=" + project);
            site.PostBack("btnAddReminder");
            // The new reminder's ID is read from the ReminderUIOpen(id) call written into the
            // page's script.
            string reminder = Regex.Match(site.Html, @"ReminderUIOpen\((\d+)\)").Groups[1].Value;
            Assert.True(reminder != "", site.Url + " " + Regex.Match(site.Html, "<title>[^<]*").Value);
            string window = "ReminderUI.aspx?ModuleType=PAGE&ObjectType=Project&ObjectID=" + project + "&UserContextID=1&reminderID=" + reminder;
            // A client that never signed in is redirected to Login.aspx, which shows the reminder
            // window needs a session.
            SiteClient anonymous = new SiteClient();
            anonymous.Get(window);
            Assert.Contains("Login.aspx?Page=", anonymous.Url);
            site.Get(window);

            // The ".x" and ".y" entries are how an image button reports a click, so the post
            // target is null and the button is named in the form. Dates use M/d/yyyy with the
            // invariant culture so the format does not depend on the machine's culture.
            Dictionary<string, string> form = new Dictionary<string, string> {
                { "txtName", "Check the bids" }, { "txtPercentageCompleted", "150" }, { "ReminderProperties1$DateKind", "CalendarDate" },
                { "RadDatePicker1", DateTime.Today.AddDays(9).ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture) },
                { "RadDatePicker2", DateTime.Today.AddDays(7).ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture) },
                { "ReminderProperties1$btnSaveChange.x", "1" }, { "ReminderProperties1$btnSaveChange.y", "1" } };
            site.PostBack(null, form);
            // With 150 percent the save is refused, so the reminder keeps the name "New" it got
            // from btnAddReminder.
            Assert.Equal("New", SiteClient.Sql("SELECT NAME FROM REMINDER WHERE REMINDER_ID = @r", "@r", reminder));

            // The same form with 20 percent is accepted. DUE_DATE then equals today plus 9, the
            // RadDatePicker1 value.
            form["txtPercentageCompleted"] = "20";
            site.PostBack(null, form);
            Assert.Equal(DateTime.Today.AddDays(9), Convert.ToDateTime(SiteClient.Sql("SELECT DUE_DATE FROM REMINDER WHERE REMINDER_ID = @r", "@r", reminder)));

            site.Get("ShowReminder.aspx?projectid=" + project);
            Assert.Contains("Check the bids", site.Html);

            // due "relative days" after the award: offered only once the tender has an award date to count from
            site.Get(window);
            Assert.DoesNotContain("value=\"RelativeDays\"", site.Html);
            // AWARDED_DATE is written directly to the database. The RelativeDays choice must
            // appear only after this.
            SiteClient.Sql("UPDATE PROJECT SET AWARDED_DATE = @d WHERE PROJECT_ID = @p", "@d", DateTime.Today, "@p", project);
            site.Get(window);
            Assert.Contains("value=\"RelativeDays\"", site.Html);
        }

        /// <summary>Messages to the online users (OnlineUsers.aspx), read at the next keep-alive: a user who has not read the one
        /// of an earlier sender yet gets it as well as the later one.</summary>
        [Fact]
        public void MessagesToTheOnlineUsersEachReachAUserOnline()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            int user;
            // user receives the new vendor's user ID; tag keeps the login and the messages unique.
            SiteClient.NewVendor("Online " + tag, "online" + tag, "online" + tag + "@localhost", out user);
            SiteClient vendor = new SiteClient();
            vendor.Login("online" + tag, "secret");
            // The vendor opens a page before the messages are sent and keeps its session for the
            // keep-alive below.
            vendor.Get("MyNormeLin.aspx");
            SiteClient admin = SiteClient.Admin(), siteadmin = new SiteClient();
            siteadmin.Login("siteadmin", "siteadmin");
            // Each sender opens OnlineUsers.aspx in its own session and posts its message. The
            // vendor reads neither of them in between.
            foreach (KeyValuePair<SiteClient, string> sent in new Dictionary<SiteClient, string> { { admin, "First " + tag }, { siteadmin, "Second " + tag } })
            {
                sent.Key.Get("OnlineUsers.aspx");
                sent.Key.PostBack("OnlineUsers1$btnSendMsg", new Dictionary<string, string> { { "OnlineUsers1$txtMessage", sent.Value } });
            }
            // The keep-alive target is taken from the vendor page's __elreNoAjaxTarget hidden
            // field and posted with the argument "KEEPALIVE|1". Its answer must carry both
            // messages.
            vendor.PostBack(Regex.Match(vendor.Html, "id=\"__elreNoAjaxTarget\" value=\"([^\"]*)\"").Groups[1].Value, null, "KEEPALIVE|1");
            Assert.Contains("First " + tag, vendor.Html);
            Assert.Contains("Second " + tag, vendor.Html);
        }

        [Fact]
        public void ReminderOnAnInspectionIsSavedAndListed()
        {
            SiteClient.Retry(ReminderOnAnInspection);
        }

        static void ReminderOnAnInspection()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            object rfx = SiteClient.Sql("SELECT MIN(RFX_TYPE_ID) FROM RFX_TYPE");
            if (rfx == DBNull.Value)
                rfx = SiteClient.Sql("INSERT INTO RFX_TYPE (NAME, PROJECT_TYPE_ID) VALUES (N'Request for tender', 1); SELECT CAST(SCOPE_IDENTITY() AS int)");
            SiteClient site = SiteClient.Admin();
            site.Get("EditProject.aspx");
            site.PostBack("LinkButtonSaveChanges", new Dictionary<string, string> {
                { "TextRFTName", "Inspected " + tag }, { "DropDownListRFTType", rfx.ToString() },
                { "DropDownListCurrency", SiteClient.Sql("SELECT MIN(CURRENCY_ID) FROM CURRENCY").ToString() },
                { "CalPublicationDate", DateTime.Today.AddDays(1).ToString("yyyy-MM-dd 09:00") },
                { "CalClosingDate", DateTime.Today.AddDays(8).ToString("yyyy-MM-dd 17:00") } });
            string project = Regex.Match(site.Url, @"ProjectID=(\d+)").Groups[1].Value;
            Assert.True(project != "", site.Url);
            // an inspection of the tender (no page of the site makes one)
            string item = SiteClient.Sql("INSERT INTO INSPECTION (NAME, PROJECT_ID, INSPECTION_STATUS_ID, CREATOR_ID) VALUES (@n, @p, 1, 1); SELECT CAST(SCOPE_IDENTITY() AS int)",
                "@n", "Roof " + tag, "@p", project).ToString();

            // The address has no reminderID, so btnAddReminder inside the window creates the
            // reminder that the next post saves.
            string ui = "ReminderUI.aspx?ModuleType=PAGE&ObjectType=Inspection&ObjectID=" + item + "&UserContextID=1";
            site.Get(ui);
            site.PostBack("ReminderProperties1$btnAddReminder");
            site.PostBack(null, new Dictionary<string, string> {
                { "txtName", "Fix " + tag }, { "ReminderProperties1$DateKind", "CalendarDate" },
                { "RadDatePicker1", DateTime.Today.AddDays(9).ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture) },
                { "RadDatePicker2", DateTime.Today.AddDays(7).ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture) },
                { "ReminderProperties1$btnSaveChange.x", "1" }, { "ReminderProperties1$btnSaveChange.y", "1" } });
            // Exactly one reminder must carry this name and link both to the inspection and to its
            // tender.
            Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM REMINDER WHERE INSPECTION_ID = @i AND PROJECT_ID = @p AND NAME = @n", "@i", item, "@p", project, "@n", "Fix " + tag)));
            site.Get(ui);
            Assert.Contains("Fix " + tag, site.Html);
        }

        [Fact]
        public void FileUploadedOnAReminderIsListedOnIt()
        {
            SiteClient.Retry(ReminderAttachment);
        }

        static void ReminderAttachment()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            SiteClient.Tender t = SiteClient.CorrespondenceTender(tag, "Reminded " + tag, "rem" + tag, null, null);
            try
            {
                SiteClient site = t.Buyer;
                site.Get("ShowReminder.aspx?projectid=" + t.Project);
                site.PostBack("btnAddReminder");
                string reminder = Regex.Match(site.Html, @"ReminderUIOpen\((\d+)\)").Groups[1].Value;
                site.Get("ReminderUI.aspx?ModuleType=PAGE&ObjectType=Project&ObjectID=" + t.Project + "&UserContextID=1&reminderID=" + reminder);
                Assert.DoesNotContain("att.txt", site.Html);

                // the reminder's upload frame (in the same session) stores the file and calls the page around it
                SiteClient frame = new SiteClient();
                // The frame client gets copies of site's cookies for the base address, so its
                // uploads run in the buyer's session.
                frame.Cookies.Add(site.Cookies.GetCookies(new Uri(SiteClient.Base)));
                // The frame address comes from the page's src attribute with any leading "/"
                // dropped; HtmlDecode turns "&amp;" in it back into "&".
                frame.Get(HttpUtility.HtmlDecode(Regex.Match(site.Html, "src=\"/?([^\"]*uploaderframe[^\"]*)\"").Groups[1].Value));
                string answer = PostMultipart(frame, "btnUploadFile", new Dictionary<string, string>(), "RadUpload1$file0", "att.txt", "attached file for the reminder");
                // The upload's answer is script that calls back into the page around the frame;
                // the page itself must define FileUploaded.
                Assert.Contains("parent.ReminderProperties.FileUploaded();", answer);
                Assert.Contains("parent.FileUploaded('att.txt|att.txt|", answer);
                Assert.Contains("function FileUploaded(", site.Html);

                // the page's ReminderProperties.FileUploaded posts its action: the list shows the file
                Match refresh = Regex.Match(site.Html, @"ReminderProperties = \{ FileUploaded: function \(\) \{ ReminderAction\('(\w+)'\)");
                Assert.True(refresh.Success, "the page defines no ReminderProperties.FileUploaded");
                site.PostBack("ButtonAction", new Dictionary<string, string> { { "hdButtonAction", refresh.Groups[1].Value } });
                Assert.Contains(">att.txt</a>", site.Html);

                // a second file, then one more of the first's name: that one is refused and the second file stays as it was
                PostMultipart(frame, "btnUploadFile", new Dictionary<string, string>(), "RadUpload1$file0", "other.txt", "the other file");
                // The third upload reuses the first file's name. other.txt's stored bytes, decoded
                // as UTF-8, must still be "the other file".
                PostMultipart(frame, "btnUploadFile", new Dictionary<string, string>(), "RadUpload1$file0", "att.txt", "att.txt again");
                Assert.Equal("the other file", Encoding.UTF8.GetString((byte[])SiteClient.Sql(
                    "SELECT ATTACHFILE FROM ATTACHMENT WHERE REMINDER_ID = @r AND NAME = 'other.txt'", "@r", reminder)));

                // the same on the heading's delivery-tracking upload frame
                frame.Get("Controls/UploaderFrame.aspx?ShowUploadButton=Upload&ItemID=" + t.Heading + "&AttachmentType=13&FileUploadID=1");
                // The same three uploads, in the same order, on the heading's frame, followed by
                // the same check of other.txt.
                foreach (string[] file in new[] { new[] { "att.txt", "first" }, new[] { "other.txt", "the other file" }, new[] { "att.txt", "again" } })
                    PostMultipart(frame, "btnUploadFile", new Dictionary<string, string>(), "RadUpload1$file0", file[0], file[1]);
                Assert.Equal("the other file", Encoding.UTF8.GetString((byte[])SiteClient.Sql(
                    "SELECT ATTACHFILE FROM ATTACHMENT WHERE HEADING_ID = @h AND NAME = 'other.txt'", "@h", t.Heading)));
            }
            finally { SiteClient.Sql("UPDATE [USER] SET STATUS_ID = 2 WHERE USER_ID = @id", "@id", t.Vendor); }
        }

        [Fact]
        public void BuyerAndVendorCorrespondOnAHeadingWithAttachments()
        {
            SiteClient.Retry(Correspondence);
        }

        /// <summary>Opens ShowMessenger for a heading and then its compose frame; returns ShowMessenger's page (the history).</summary>
        static string Messenger(SiteClient site, string query)
        {
            // A redirect to Login.aspx is raised as InvalidOperationException here rather than
            // failing later on a missing frame. The client is left on the compose frame, so the
            // caller's next post goes from there.
            site.Get("ShowMessenger.aspx?" + query);
            if (site.Url.Contains("Login.aspx")) throw new InvalidOperationException("signed out");
            string page = site.Html;
            // The compose frame's src is found by the "Messengerframe" text in the history page
            // and HTML-decoded before it is fetched.
            site.Get(HttpUtility.HtmlDecode(Regex.Match(page, "src=\"/?([^\"]*Messengerframe[^\"]*)\"").Groups[1].Value));
            return page;
        }

        static void Correspondence()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            SiteClient.Tender t = SiteClient.CorrespondenceTender(tag, "Pen pal " + tag, "pal" + tag, "pal" + tag + "@localhost", null);
            int unit = t.Unit, vendor = t.Vendor;
            string project = t.Project, document = t.Document, heading = t.Heading, desk = t.Desk;
            try
            {
                SiteClient buyer = t.Buyer;
                string query = "ProjectID=" + project + "&HeadingID=" + heading;

                // The buyer names the vendor's unit as SelectedVendorID; the vendor side opens the
                // same heading without it.
                Messenger(buyer, query + "&SelectedVendorID=" + unit);
                Assert.Contains("parent.Messenger.OnMessagePosted()", PostMultipart(buyer, "btnPostMessage", new Dictionary<string, string> {
                    { "dlReceiveList", vendor.ToString() }, { "txtSubject", "Pump size" }, { "RadEditor1", "<p>Which size?</p>" } }, "RadUpload1$file0", "sizes.txt", "P-100"));

                SiteClient pal = new SiteClient();
                pal.Login("pal" + tag, "secret");
                string history = Messenger(pal, query);
                Assert.Contains("Which size?", history);
                Assert.Contains(">sizes.txt<", history);
                // With no recipient chosen nothing is stored, so the heading still has only the
                // buyer's message.
                pal.PostBack("btnPostMessage");   // no recipient chosen: nothing is sent
                Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM CORRESPOND WHERE HEADING_ID = @h", "@h", heading)));
                // The vendor's recipient list must offer the correspondence desk, found by the
                // option text ending in "correspondence team".
                string team = Regex.Match(pal.Html, "<option value=\"(\\d+)\">[^<]*correspondence team</option>").Groups[1].Value;
                Assert.Equal(desk.ToString(), team);
                PostMultipart(pal, "btnPostMessage", new Dictionary<string, string> {
                    { "dlReceiveList", team }, { "txtSubject", "Re: Pump size" }, { "RadEditor1", "<p>Four inch.</p>" } }, "RadUpload1$file0", "answer.txt", "4 inch");

                // Reopening the buyer's messenger shows the vendor's reply in the history.
                Assert.Contains("Four inch.", Messenger(buyer, query + "&SelectedVendorID=" + unit));

                // the buyer's lists of the vendor's correspondence on the open tender: the heading page's vendor list and the
                // heading's history for that vendor, then ShowCorrespondence
                buyer.Get("ShowDocument.aspx?ProjectID=" + project + "&DocumentID=" + document + "&HeadingID=" + heading + "&VendorID=" + unit);
                // The heading page's vendor list must offer the vendor's unit under the tender
                // name given to CorrespondenceTender.
                Assert.Matches("<option[^>]*value=\"" + unit + "\"[^>]*>Pen pal " + tag, buyer.Html);
                Assert.Contains("Four inch.", buyer.Html);
                buyer.Get("ShowCorrespondence.aspx?ProjectID=" + project);
                Assert.Contains("Four inch.", buyer.Html);
            }
            finally { SiteClient.Sql("UPDATE [USER] SET STATUS_ID = 2 WHERE USER_ID = @id", "@id", vendor); }
        }

        [Fact]
        public void CcPickerListsTheTendersUsersAndTheUserPickedGetsTheMessage()
        {
            SiteClient.Retry(CcPicker);
        }

        static void CcPicker()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6), subject = "Copy " + tag;
            SiteClient.Tender t = SiteClient.CorrespondenceTender(tag, "Copied " + tag, "cc" + tag, "cc" + tag + "@localhost", "desk" + tag + "@localhost");
            try
            {
                SiteClient buyer = t.Buyer;
                string query = "ProjectID=" + t.Project + "&HeadingID=" + t.Heading + "&SelectedVendorID=" + t.Unit;
                Messenger(buyer, query);
                // the picker's window has a close handler that takes the addresses it hands back
                Assert.Matches("__radWnd\\['UserListDialog'\\]=\\{[^}]*onclose:'\\w+'", buyer.Html);

                // the picker lists the tender's team (the correspondence desk) and the invited vendor's user
                buyer.Get("Controls/UserSelectorPopup.aspx?ProjectID=" + t.Project + "&Field=txtCC");
                Assert.Contains("<option value=\"" + t.Vendor + "\">", buyer.Html);
                Assert.Contains("<option value=\"" + t.Desk + "\">", buyer.Html);
                // The same selection is posted with each step (select, Add, then OK) so the list
                // keeps the pick across postbacks.
                Dictionary<string, string> pick = new Dictionary<string, string> { { "ListBoxUsers", t.Desk } };
                buyer.PostBack("ListBoxUsers", pick);
                buyer.PostBack("btnAdd", pick);
                buyer.PostBack("ButtonOK");
                // After OK, the page's script hands the addresses back through PostBack('...').
                // Here that must be exactly the desk's address.
                string cc = Regex.Match(buyer.Html, @"PostBack\('([^']*)'\)").Groups[1].Value;
                Assert.Equal("desk" + tag + "@localhost", cc);

                Messenger(buyer, query);
                buyer.PostBack("btnPostMessage", new Dictionary<string, string> {
                    { "dlReceiveList", t.Vendor.ToString() }, { "txtCC", cc }, { "txtSubject", subject }, { "RadEditor1", "<p>For your files.</p>" } });
                // The copy is checked at the mail server under the CC address, not in the site's
                // history.
                Assert.NotNull(Mail(cc, subject));
            }
            finally { SiteClient.Sql("UPDATE [USER] SET STATUS_ID = 2 WHERE USER_ID = @id", "@id", t.Vendor); }
        }
    }
}
