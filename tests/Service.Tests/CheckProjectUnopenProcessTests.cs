/*
 * Runs CheckProjectUnopenProcess once on a World built with the shared service fixture and checks
 * the mail it sends. The project is opened at the level-three internal review and the
 * administrator gets read rights for that step. The single vendor unit is then shortlisted and
 * given an unaccepted response. Exactly one mail to the engineer must name the project and the
 * heading. The finally sets the project's status to Deleted whether or not the asserts pass.
 */
using System.Linq;
using BeldeRen;
using MimeKit;
using Xunit;

namespace Service.Tests
{
    /// <summary>CheckProjectUnopenProcess (the first step of the daily pass): the mail of unaccepted submissions.</summary>
    [Collection("service")]
    public class CheckProjectUnopenProcessTests
    {
        readonly ServiceFixture f;
        public CheckProjectUnopenProcessTests(ServiceFixture fixture) { f = fixture; }

        [Fact]
        public void ShortlistedSubmissionNotYetAcceptedIsMailedAfterTheInternalReview()
        {
            var w = new World(f, "opt");
            w.SetStatus(ProjectStatusType.Open);
            w.SetApprovalStatus(ApprovalStatus.LEVEL_THREE_INTERNAL_REVIEW_APPROVED);
            // the administrator role may read documents at this approval step (heading type 5)
            if (!FunctionRoles.IsExist((int)RoleType.ADMINISTRATOR, 5 * 100 + (int)ApprovalStatus.LEVEL_THREE_INTERNAL_REVIEW_APPROVED, Permisson.READ))
                FunctionRoles.Insert((int)RoleType.ADMINISTRATOR, 5 * 100 + (int)ApprovalStatus.LEVEL_THREE_INTERNAL_REVIEW_APPROVED, (int)Permisson.READ);
            var vendors = new UnitProjectLinkList(1, w.Project.ID, false);
            vendors.LoadVendorUnitsByProject();
            // Single throws unless exactly one vendor unit is linked to the project.
            vendors.Cast<UnitProjectLink>().Single().SubmissionStatus = BidSubmissionStatus.Shortlisted;
            new Responses(w.Project.ID, w.Heading.ID, w.Vendor.ID, false, w.VendorUser.ID).Add();   // the vendor's offer, not accepted
            try
            {
                new elreNoNotification.CheckProjectUnopenProcess().Start();

                // Single fails the test unless exactly one mail went to the engineer's address.
                MimeMessage mail = ServiceFixture.Mails(w.Engineer.EmailAddress1).Single();
                Assert.Equal("Unaccepted Submissions", mail.Subject);
                Assert.Contains("Dear Eli Engineer", mail.HtmlBody);
                Assert.Contains(w.Project.Name, mail.HtmlBody);
                Assert.Contains(w.Heading.Name, mail.HtmlBody);
            }
            finally
            {
                w.SetStatus(ProjectStatusType.Deleted);
            }
        }
    }
}
