using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using BeldeRen;
using BeldeRen.Utils;
using MailKit.Net.Smtp;
using MimeKit;
using Site.Tests;
using Xunit;

namespace Service.Tests
{
    /// <summary>The POP3 pass (Pop3Process, as its timer runs it): replies to correspondence mails fed back into the system.</summary>
    [Collection("service")]
    public class Pop3ProcessTests
    {
        readonly ServiceFixture f;
        public Pop3ProcessTests(ServiceFixture fixture) { f = fixture; }

        /// <summary>Mails the service's POP3 box (the tests' own, or the given one) as an outside mail program would.</summary>
        void MailToService(string from, string subject, string text, string box = null)
        {
            box = box ?? f.ServiceBox;
            var message = new MimeMessage();
            message.From.Add(MailboxAddress.Parse(from));
            message.To.Add(MailboxAddress.Parse(box));
            message.Subject = subject;
            message.Body = new TextPart("plain") { Text = text };
            using (var smtp = new SmtpClient())
            {
                smtp.Connect("127.0.0.1", 2525, MailKit.Security.SecureSocketOptions.None);
                smtp.Send(message);
                smtp.Disconnect(true);
            }
            Assert.NotEmpty(ServiceFixture.Mails(box));
        }

        static void RunPop3Pass()
        {
            var process = new elreNoNotification.Pop3Process();
            typeof(elreNoNotification.Pop3Process).GetMethod("RunPop3Client", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(process, null);
        }

        [Fact]
        public void ReplyQuotingTheTokenIsStoredAndForwarded()
        {
            var w = new World(f, "pop");
            int corrID = w.Correspond(w.Manager, w.VendorUser, "Please confirm the pump curve.");
            Assert.True(TSMail.SendCorrespondence(w.VendorUser, w.Manager, "", "", "Pump curve", "Please confirm the pump curve.", w.Project, w.Document, w.Heading, corrID, ""));
            MimeMessage sent = ServiceFixture.Mails(w.VendorUser.EmailAddress1).Single();
            string token = Regex.Match(sent.HtmlBody, @"\[REF\^[^\]]*\^END\]").Value;
            Assert.NotEmpty(token);

            // the vendor's mail program quotes the original below the reply, wrapped and marked with '>'
            string quoted = string.Join("\r\n", Regex.Matches(token, ".{1,60}").Cast<Match>().Select(m => "> " + m.Value));
            MailToService(w.VendorUser.EmailAddress1, "RE: Pump curve", "Curve attached, rev B.\r\n\r\n-----Original Message-----\r\n" + quoted + "\r\n");
            RunPop3Pass();

            Assert.Equal(1, new Correspondence(corrID, "").Done);
            MimeMessage forwarded = ServiceFixture.Mails(w.Manager.EmailAddress1).Single();
            Assert.Equal("RE: RE: Pump curve", forwarded.Subject);
            Assert.Contains("Curve attached, rev B.", forwarded.HtmlBody);
            Assert.Contains("[REF^", forwarded.HtmlBody);
            Assert.Empty(ServiceFixture.Mails(f.ServiceBox, 0));
        }

        /// <summary>A tender's correspondence as the site sends it (the vendor writes to the buyer's correspondence desk from the
        /// heading's messenger); the desk answers the mail from its mail program, and the service's POP3 pass, run as the service
        /// is set up (out/elreNoNotification.exe.config: the site's database), stores the answer in the heading's history.</summary>
        [Fact]
        public void AnswerToACorrespondenceMailFromTheSiteIsStoredInTheHeadingsHistory()
        {
            string tag = f.Tag;
            // the tender as MessagingTests makes it: the vendor on it, a document with a heading, open; the correspondence desk (role 12)
            SiteClient.Tender t = SiteClient.CorrespondenceTender(tag, "Pumpwerk " + tag, "pw" + tag, f.Address("pw"), f.Address("desk"));
            try
            {
                // the vendor writes to the desk from the heading's messenger (ShowMessenger and its compose frame)
                var val = new SiteClient();
                val.Login("pw" + tag, "secret");
                string messenger = "ShowMessenger.aspx?ProjectID=" + t.Project + "&HeadingID=" + t.Heading;
                val.Get(messenger);
                val.Get(HttpUtility.HtmlDecode(Regex.Match(val.Html, "src=\"/?([^\"]*Messengerframe[^\"]*)\"").Groups[1].Value));
                val.PostBack("btnPostMessage", new Dictionary<string, string> { { "dlReceiveList", t.Desk }, { "txtSubject", "Pump curve" }, { "RadEditor1", "<p>Which impeller?</p>" } });
                string token = Regex.Match(ServiceFixture.Mails(f.Address("desk")).Single().HtmlBody, @"\[REF\^[^\]]*\^END\]").Value;
                Assert.NotEmpty(token);

                MailToService(f.Address("desk"), "RE: Pump curve", "Four inch, rev C.\r\n\r\n-----Original Message-----\r\n> " + token + "\r\n",
                    SiteClient.Sql("SELECT VALUE_OF FROM SETTINGS WHERE NAME = N'POP_USERNAME'").ToString());
                // (once used, Mono's System.Web reads the settings from System.Web.dll.config there: the build puts a copy of them)
                string service = Path.Combine(ServiceFixture.Root, "out");
                AppDomain domain = AppDomain.CreateDomain("service", null, new AppDomainSetup { ApplicationBase = service, PrivateBinPath = "tests/Service.Tests",
                    ConfigurationFile = Path.Combine(service, "elreNoNotification.exe.config") });
                domain.DoCallBack(RunPop3Pass);
                AppDomain.Unload(domain);

                Assert.Contains("Four inch, rev C.", val.Get(messenger));
            }
            finally { SiteClient.Sql("UPDATE [USER] SET STATUS_ID = 2 WHERE USER_ID = @id", "@id", t.Vendor); }
        }

        [Fact]
        public void ReplyWithAnUnreadableTokenGetsTheCouldNotBeDeliveredAnswer()
        {
            string sender = f.Address("garbled");
            MailToService(sender, "RE: Pump curve", "Done.\r\n> [REF^1,2,3|4,5,6^END]\r\n");
            RunPop3Pass();

            MimeMessage answer = ServiceFixture.Mails(sender).Single();
            Assert.Equal("Reply Could Not Be Delivered", answer.Subject);
            Assert.Contains("technical problem", answer.HtmlBody);
            Assert.Empty(ServiceFixture.Mails(f.ServiceBox, 0));
        }

        [Fact]
        public void MailWithoutTheTokenGetsTheNotDeliveredAnswer()
        {
            string stranger = f.Address("stranger");
            MailToService(stranger, "Hello", "Is anybody there?");
            RunPop3Pass();

            MimeMessage answer = ServiceFixture.Mails(stranger).Single();
            Assert.Equal("Reply Could Not Be Delivered", answer.Subject);
            Assert.Equal("NO_REPLY_" + f.ServiceBox, answer.From.Mailboxes.Single().Address);
            Assert.Contains("Message is not delivered", answer.HtmlBody);
            Assert.Empty(ServiceFixture.Mails(f.ServiceBox, 0));
        }
    }
}
