using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BeldeRen;
using BeldeRen.Utils;
using MailKit.Net.Smtp;
using MimeKit;
using Xunit;

namespace Service.Tests
{
    /// <summary>The POP3 pass (Pop3Process, as its timer runs it): replies to correspondence mails fed back into the system.</summary>
    [Collection("service")]
    public class Pop3ProcessTests
    {
        readonly ServiceFixture f;
        public Pop3ProcessTests(ServiceFixture fixture) { f = fixture; }

        /// <summary>Mails the service's POP3 box as an outside mail program would.</summary>
        void MailToService(string from, string subject, string text)
        {
            var message = new MimeMessage();
            message.From.Add(MailboxAddress.Parse(from));
            message.To.Add(MailboxAddress.Parse(f.ServiceBox));
            message.Subject = subject;
            message.Body = new TextPart("plain") { Text = text };
            using (var smtp = new SmtpClient())
            {
                smtp.Connect("127.0.0.1", 2525, MailKit.Security.SecureSocketOptions.None);
                smtp.Send(message);
                smtp.Disconnect(true);
            }
            Assert.NotEmpty(ServiceFixture.Mails(f.ServiceBox));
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
