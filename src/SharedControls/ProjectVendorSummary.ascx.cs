/*
 * Builds a sortable table of the current vendor's submitted projects. Initialize draws it once, on
 * the first request, sorted by project name. On later requests ButtonAction_Click reads the
 * requested field from hdButtonAction and passes it to CreateAward. CreateAward rebuilds the
 * header row and hands off to RenderProjectToTable, which loads, sorts and filters the rows. Two
 * hidden fields carry the sort state between requests: hdFieldSort holds the field of the previous
 * sort, and hdOrder holds its direction.
 */
namespace SharedControls
{
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using BeldeRen;

    public partial class ProjectVendorSummary : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only the first request draws the table here; on postbacks this does nothing, and only
        /// ButtonAction_Click redraws.
        /// </summary>
        public void Initialize()
        {
            if (!Page.IsPostBack)
            {
                CreateAward("ProjectName");
            }
        }

        /// <summary>
        /// Clears Table1 and writes a bold header row of five cells. Each header is a link whose
        /// onclick passes the field name that RenderProjectToTable sorts on. The body rows must
        /// keep the same column order: name, status, closing date, access end and duration.
        /// </summary>
        private void CreateAward(string SortField)
        {
            User oUser = new User(UserID, "");

            // Clearing first stops a re-sort from stacking a second header and duplicate rows on
            // top of the current ones.
            Table1.Rows.Clear();

            TableRow oRow = new TableRow();

            for (int i = 0; i < 5; i++)
            {
                TableCell oCell = new TableCell();
                oCell.VerticalAlign = VerticalAlign.Top;

                switch (i)
                {
                    case 0:       // Project Name
                        oCell.Width = 380;
                        oCell.Text = string.Format("<a href=\"#\" onclick=\"SortTable('ProjectName');\">{0}</a>", GetLocalResourceObject("LabelProjectName").ToString());
                        oCell.CssClass = "elreNo_DetailHeading";
                        break;

                    case 1:       // Submission status
                        oCell.Width = 150;
                        oCell.Text = string.Format("<a href=\"#\" onclick=\"SortTable('SubmissionStatus');\">{0}</a>", GetLocalResourceObject("LabelStatus").ToString());
                        oCell.CssClass = "elreNo_DetailHeading";
                        oCell.HorizontalAlign = HorizontalAlign.Center;
                        break;

                    case 2:       // Closing Date
                        oCell.Width = 150;
                        oCell.Text = string.Format("<a href=\"#\" onclick=\"SortTable('ProjectDateClosed');\">{0}</a>", GetLocalResourceObject("LabelClosingDate").ToString());
                        oCell.CssClass = "elreNo_DetailHeading";
                        oCell.HorizontalAlign = HorizontalAlign.Center;
                        break;

                    case 3:       // Access end date
                        oCell.Width = 150;
                        oCell.Text = string.Format("<a href=\"#\" onclick=\"SortTable('BusinessAccessEndDate');\">{0}</a>", GetLocalResourceObject("LabelAccessTo").ToString());
                        oCell.CssClass = "elreNo_DetailHeading";
                        oCell.HorizontalAlign = HorizontalAlign.Center;
                        break;

                    case 4:       // Duration
                        oCell.Width = 120;
                        oCell.Text = string.Format("<a href=\"#\" onclick=\"SortTable('ProjectDateDiff');\">{0}</a>", GetLocalResourceObject("LabelDuration").ToString());
                        oCell.CssClass = "elreNo_DetailHeading";
                        oCell.HorizontalAlign = HorizontalAlign.Right;
                        break;
                }

                oRow.Font.Bold = true;
                Table1.CssClass = "elreNo_DetailsTable";
                oRow.Cells.Add(oCell);
            }

            Table1.Rows.Add(oRow);
            // The header row is added before this call because the data rows are appended after
            // it.
            RenderProjectToTable(SortField);
        }

        /// <summary>
        /// Loads every project link for the vendor in UserID, sorts them by SortField and appends
        /// one row for each project that passes the status filter.
        /// </summary>
        private void RenderProjectToTable(string SortField)
        {
            UnitProjectLinkList oList = new UnitProjectLinkList(UserID, 0, false);
            oList.LoadByVendor(UserID);
            oList.SortField = SortField;

            // The direction toggles only when SortField equals the previous sort field. If hdOrder
            // is "0" it sorts descending and stores "1"; otherwise it sorts ascending and stores
            // "0". A different field always starts ascending. Example: clicking Duration three
            // times gives ascending, then descending, then ascending.
            if (hdFieldSort.Value == SortField)
            {
                if (hdOrder.Value == "0")
                {
                    oList.SortOrder = SortOrder.Desending;
                    hdOrder.Value = "1";
                }
                else
                {
                    oList.SortOrder = SortOrder.Asending;
                    hdOrder.Value = "0";
                }
            }
            else
            {
                hdOrder.Value = "0";
                oList.SortOrder = SortOrder.Asending;
            }

            oList.Sort();

            Project oProject;

            foreach (UnitProjectLink Link in oList)
            {
                oProject = new Project(Link.ProjectID, UserID);

                // Keeps only projects whose status ranks below Deleted and is not Closed, and
                // whose approval is at least Submitted. These comparisons depend on the enums'
                // numeric order. Sorting ran before this filter, so hidden projects do not change
                // the order of the ones shown.
                if (oProject.Status < ProjectStatusType.Deleted && oProject.Status != ProjectStatusType.Closed && oProject.ApprovalStatus >= BeldeRen.ApprovalStatus.Submitted)
                {
                    TableRow oRow = new TableRow();
                    TableCell oCell = new TableCell();
                    TableCell oCellSubmissionStatus = new TableCell();

                    TableCell oCellProjectDateLock = new TableCell();
                    TableCell oCellBusinessAccessEndDate = new TableCell();
                    TableCell oCellProjectDateDiff = new TableCell();

                    oCell.Text = HttpUtility.HtmlEncode(Link.ProjectName);
                    oCellSubmissionStatus.Text = Link.SubmissionStatusString;
                    oCellProjectDateLock.Text = Link.ProjectDateClosed.ToString("dd MMM yyyy");
                    // The access end date shows "-" by default. It is replaced only once bidding
                    // has moved past NotStarted and BiddingOpen and a date is set;
                    // DateTime.MinValue means no date.
                    oCellBusinessAccessEndDate.Text = "-";

                    if ((Link.SubmissionStatus != BidSubmissionStatus.NotStarted) &&
                        (Link.SubmissionStatus != BidSubmissionStatus.BiddingOpen) &&
                        (Link.BusinessAccessEndDate != DateTime.MinValue))
                    {
                        oCellBusinessAccessEndDate.Text = Link.BusinessAccessEndDate.ToString("dd MMM yyyy");
                    }

                    oCellProjectDateDiff.Text = Link.ProjectDateDiff.ToString();

                    oCell.HorizontalAlign = HorizontalAlign.Left;
                    oCellSubmissionStatus.HorizontalAlign = HorizontalAlign.Center;
                    oCellProjectDateLock.HorizontalAlign = HorizontalAlign.Center;
                    oCellBusinessAccessEndDate.HorizontalAlign = HorizontalAlign.Center;
                    oCellProjectDateDiff.HorizontalAlign = HorizontalAlign.Right;

                    oCell.VerticalAlign = VerticalAlign.Top;
                    oCellSubmissionStatus.VerticalAlign = VerticalAlign.Top;
                    oCellProjectDateLock.VerticalAlign = VerticalAlign.Top;
                    oCellBusinessAccessEndDate.VerticalAlign = VerticalAlign.Top;
                    oCellProjectDateDiff.VerticalAlign = VerticalAlign.Top;

                    oRow.Cells.Add(oCell);
                    oRow.Cells.Add(oCellSubmissionStatus);
                    oRow.Cells.Add(oCellProjectDateLock);
                    oRow.Cells.Add(oCellBusinessAccessEndDate);
                    oRow.Cells.Add(oCellProjectDateDiff);

                    Table1.Rows.Add(oRow);
                }
            }
        }

        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            // Only the first '|'-separated part of hdButtonAction, the sort field, is used; a
            // value without '|' is taken whole. hdFieldSort is updated only after CreateAward, so
            // RenderProjectToTable compares the new field with the previous one. Swapping these
            // two steps would make the first click on a new column toggle the old direction
            // instead of starting ascending.
            string value = hdButtonAction.Value;
            string[] actionvalue = value.Split(new char[] { '|' });

            CreateAward(actionvalue[0]);
            hdFieldSort.Value = actionvalue[0];
        }
    }
}
