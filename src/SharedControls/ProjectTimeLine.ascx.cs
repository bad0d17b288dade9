/*
 * Initialize is the only entry point. It checks access, pairs each set project date with a local
 * resource key, and orders the pairs by date. It then writes one date and name row per pair into
 * TableTimeLine, and hides the table when there are none. AddMilestone does the filtering.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using BeldeRen;

namespace SharedControls
{
    /// <summary>
    /// Shows the dated milestones of a project (created, published, opened, submission deadline,
    /// closed, bids opened, decision, bid result, award) in date order. Dates that are not set are
    /// left out.
    /// </summary>
    public partial class ProjectTimeLine : BaseUserControl
    {
        public void Initialize(int iProjectID)
        {
            // Rows are cleared before the access check, so a refused project leaves no rows and a
            // blank name.
            TableTimeLine.Rows.Clear();
            if (!Project.HasAccess(UserID, iProjectID))
            {
                LabelProjectName.Text = "";
                return;
            }

            Project oProject = new Project(iProjectID, UserID);
            // The name is HTML-encoded because Label.Text is written to the page as is.
            LabelProjectName.Text = HttpUtility.HtmlEncode(oProject.Name);

            List<KeyValuePair<string, DateTime>> milestones = new List<KeyValuePair<string, DateTime>>();
            AddMilestone(milestones, "LabelCreateDate", oProject.CreateDate);
            AddMilestone(milestones, "LabelPublicVisibilityDate", oProject.PublicVisibilityDate);
            AddMilestone(milestones, "LabelDateOpens", oProject.DateOpens);
            AddMilestone(milestones, "LabelSubmitByDate", oProject.SubmitByDate);
            AddMilestone(milestones, "LabelDateClosed", oProject.DateClosed);
            AddMilestone(milestones, "LabelDateOpened", oProject.DateOpened);
            AddMilestone(milestones, "LabelDecisionByDate", oProject.DecisionByDate);
            AddMilestone(milestones, "LabelBidResultDate", oProject.BidResultDate);
            AddMilestone(milestones, "LabelAwardedDate", oProject.AwardedDate);

            // Stable sort: milestones on the same day keep the process order above.
            List<KeyValuePair<string, DateTime>> ordered = new List<KeyValuePair<string, DateTime>>();
            // Insertion sort: each milestone moves left only past strictly later dates, so equal
            // dates stay in the order added. For example, created 5 Mar, opens 1 Mar and closed 5
            // Mar give opens, created, closed, because closed does not pass created.
            foreach (KeyValuePair<string, DateTime> m in milestones)
            {
                int i = ordered.Count;
                while (i > 0 && ordered[i - 1].Value > m.Value)
                {
                    i--;
                }
                ordered.Insert(i, m);
            }

            foreach (KeyValuePair<string, DateTime> m in ordered)
            {
                TableRow row = new TableRow();
                TableCell cellDate = new TableCell();
                // The month abbreviation follows the thread's current culture.
                cellDate.Text = m.Value.ToString("dd MMM yyyy");
                TableCell cellName = new TableCell();
                cellName.Text = GetLocalResourceObject(m.Key);
                row.Cells.Add(cellDate);
                row.Cells.Add(cellName);
                TableTimeLine.Rows.Add(row);
            }
            TableTimeLine.Visible = ordered.Count > 0;
        }

        private static void AddMilestone(List<KeyValuePair<string, DateTime>> milestones, string strResourceKey, DateTime date)
        {
            // DateTime.MinValue counts as unset; any other date is shown.
            if (date != DateTime.MinValue)
            {
                milestones.Add(new KeyValuePair<string, DateTime>(strResourceKey, date));
            }
        }
    }
}
