using System;
using System.Linq;
using BeldeRen;
using BeldeRen.Utils;
using MimeKit;
using Xunit;

namespace Service.Tests
{
    /// <summary>The daily pass at NOTIFY_TIME (NotifyProcess.Start, which first runs CheckProjectUnopenProcess).</summary>
    [Collection("service")]
    public class NotifyProcessTests
    {
        readonly ServiceFixture f;
        public NotifyProcessTests(ServiceFixture fixture) { f = fixture; }

        [Fact]
        public void DailyPassSendsDateMailsBidReminderAndUnreadCorrespondence()
        {
            var w = new World(f, "day");
            w.SetStatus(ProjectStatusType.Open);
            w.Project.SubmitByDate = Globals.TimeZoneOffSet.Date.AddDays(3);   // REMINDBEFOREDAYS = 3
            w.Heading.ReqDateShow = true;
            w.Heading.ReqComDateShow = true;
            Response offer = new Responses(w.Project.ID, w.Heading.ID, w.Vendor.ID, false, w.VendorUser.ID).Add();
            offer.PromDate = Globals.TimeZoneOffSet.Date.AddDays(30);           // delivery in 30 days: upcoming
            offer.PromComDate = Globals.TimeZoneOffSet.Date;                    // commissioning today: due
            offer.Accept = 1;
            int corrID = w.Correspond(w.VendorUser, w.Manager, "Revised datasheet uploaded.");  // unread by the internal users

            // a reminder due now: general reminders are a licensed feature, and no licence is in force here
            Reminder reminder = new ReminderList(w.Project, w.Manager.ID, false, w.Project.ID).Add();
            reminder.Name = "Witness test";
            reminder.UserID = w.Engineer.ID;
            reminder.AlarmTime = Globals.TimeZoneOffSet;

            try
            {
                new elreNoNotification.NotifyProcess().Start();

                // the engineer holds the administrator role, which is in both the client and the vendor list: each date mail comes twice
                var mails = ServiceFixture.Mails(w.Engineer.EmailAddress1, 6);
                Assert.Equal(6, mails.Count);
                Assert.Equal(2, mails.Count(m => m.HtmlBody.Contains("An item is due soon") && m.HtmlBody.Contains(Globals.TimeZoneOffSet.AddDays(30).ToString("dd MMM yyyy"))));
                Assert.Equal(2, mails.Count(m => m.HtmlBody.Contains("due commissioning today") && m.HtmlBody.Contains(w.Heading.Name)));
                MimeMessage unread = mails.Single(m => m.Subject == "Unopen Correspondence");
                Assert.Contains("Dear Eli Engineer", unread.HtmlBody);
                Assert.Contains("<font color=red>" + w.Heading.Name + "</font>", unread.HtmlBody);
                MimeMessage submit = mails.Single(m => m.Subject == "** Please do not reply to this email **");
                Assert.Contains(w.Project.Name, submit.HtmlBody);
                Assert.Contains(w.Project.SubmitByDate.ToString("dd MMM yyyy"), submit.HtmlBody);
                Assert.DoesNotContain(mails, m => m.Subject.Contains("URGENT"));   // no reminder mail without the licensed feature
                Assert.Contains(ServiceFixture.Mails(w.Manager.EmailAddress1, 1), m => m.Subject == "Unopen Correspondence");
            }
            finally
            {
                // later runs on this database leave this project alone
                w.SetStatus(ProjectStatusType.Deleted);
                new Correspondence(corrID, "").Done = 1;
            }
        }

        /// <summary>The world's project as an open tender in the given phase and publication window, through one daily pass,
        /// then the checks; deleted afterwards, so later runs on this database leave it alone.</summary>
        void DailyPass(World w, ApprovalStatus phase, DateTime from, DateTime to, Action check)
        {
            w.SetStatus(ProjectStatusType.Open);
            w.SetApprovalStatus(phase);
            w.Project.Publication_from = from;
            w.Project.Publication_To = to;
            try
            {
                new elreNoNotification.NotifyProcess().Start();
                check();
            }
            finally
            {
                w.SetStatus(ProjectStatusType.Deleted);
            }
        }

        [Fact]
        public void DailyPassOpensATenderAndMailsTheInvitationAndTheTeamsOpeningNotice()
        {
            var w = new World(f, "open");
            // published, from a minute ago; the purchasing approver has approved the publication
            new UserProjectRoleLinkList(w.Manager.ID, w.Project.ID, false, UserProjectRoleLinkOption.ClientProject).Add(w.Engineer.ID, (int)RoleType.PURCHASING_APPROVER).ApprovePublication = Globals.TimeZoneOffSet;
            DailyPass(w, ApprovalStatus.Tender_published, Globals.TimeZoneOffSet.AddMinutes(-1), Globals.TimeZoneOffSet.AddDays(7), () =>
            {
                Assert.Equal(ApprovalStatus.Tender_open, Project.GetApprovalStatus(w.Project.ID));
                Assert.Contains(ServiceFixture.Mails(w.VendorUser.EmailAddress1), m => m.Subject.Contains("Invitation To Tender for this " + w.Project.Name));
                Assert.Contains(ServiceFixture.Mails(w.Manager.EmailAddress1), m => m.Subject == "Tender " + w.Project.Name + " is open to " + w.Vendor.Name + " from " + w.Project.Publication_FromString);
            });
        }

        [Fact]
        public void DailyPassRemindsAnInvitedVendorThatHasNotSubmittedOfTheClosingDate()
        {
            var w = new World(f, "remind");
            w.Project.VendorUnitID = 0;     // not awarded
            DailyPass(w, ApprovalStatus.Tender_open, Globals.TimeZoneOffSet.AddDays(-7), Globals.TimeZoneOffSet.AddDays(2).AddHours(1), () =>
                Assert.Contains(ServiceFixture.Mails(w.VendorUser.EmailAddress1), m => m.Subject == "Tender " + w.Project.Name + " closes in 2 days"));
        }

        [Fact]
        public void DailyPassClosesATenderPastItsClosingDateAndMailsTheClosedNotice()
        {
            var w = new World(f, "close");
            // closed an hour ago
            DailyPass(w, ApprovalStatus.Tender_open, Globals.TimeZoneOffSet.AddDays(-7), Globals.TimeZoneOffSet.AddHours(-1), () =>
            {
                Assert.Equal(ApprovalStatus.Tender_closed, Project.GetApprovalStatus(w.Project.ID));
                Assert.Contains(ServiceFixture.Mails(w.Manager.EmailAddress1), m => m.Subject == "Tender " + w.Project.Name + " closed on " + w.Project.Publication_ToString);
            });
        }
    }
}
