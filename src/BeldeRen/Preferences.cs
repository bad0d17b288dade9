using System;

namespace BeldeRen
{
    /// <summary>
    /// Thresholds on the project approval status.
    /// </summary>
    public class Preferences
    {
        /// <summary>
        /// ItemResponded: from here on vendor responses are shown to internal users (bids are
        /// open). ResponseAward: past this step the award is decided, and delivery data of the
        /// awarded vendor is shown.
        /// </summary>
        public enum ApprovalStatus
        {
            ItemResponded = BeldeRen.ApprovalStatus.Bids_open_Evaluating_Negotiating,
            ResponseAward = BeldeRen.ApprovalStatus.Tender_committee_approving_winning_bid
        }
    }
}
