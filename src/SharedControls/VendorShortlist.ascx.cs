/*
 * Lists a project's vendor units in a DataGrid for bid evaluation. During the shortlist approval
 * process, one column is swapped for a checkbox that shows whether each unit is shortlisted.
 * Initialze stores the project ID in a hidden field, which the row data-binding handler reads back
 * for every row.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using BeldeRen.BaseClasses;
using System.Data.SqlClient;
namespace SharedControls
{
    public class VendorShortlist : BaseUserControl
    {
        protected System.Web.UI.WebControls.DataGrid dgEvaluateVendorBids;
        protected System.Web.UI.WebControls.HiddenField hdProjectID;
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Hides the grid entirely while the project's bids are not submitted; otherwise it resets
        /// paging and selection before binding.
        /// </summary>
        public void Initialze(int iProjectID)
        {
            hdProjectID.Value = iProjectID.ToString();

            Project oProject = new Project(iProjectID, "", this.UserID);

            // initiator can't evaluate as project didn't submit
            if (oProject.BidSubmitStatus == BidSubmissionStatus.NotSubmit)
            {
                dgEvaluateVendorBids.Visible = false;
                return;
            }

            dgEvaluateVendorBids.CurrentPageIndex = 0;
            dgEvaluateVendorBids.SelectedIndex = -1;

            User oUser = new User(UserID, "");

            // data filtered only by project id while fetching
            bool isVendor = false;
            if (oUser.BusinessUnit.UnitTypeID == (int)BusinessUnitType.VENDOR)
            {
                isVendor = true;
            }

            // Client users see every vendor unit linked to the project except those without bids.
            // Vendor users see only their own unit, bound only when exactly one link is found,
            // with columns 5 and 6 hidden.
            if (isVendor == false)
            {
                UnitProjectLinkList oUnitList = new UnitProjectLinkList(UserID, oProject.ID, false);
                oUnitList.LoadVendorUnitsByProject();
                oUnitList.FilterNoBids();
                dgEvaluateVendorBids.DataSource = oUnitList;
            }
            else
            {
                UnitProjectLinkList oUnitList = new UnitProjectLinkList(UserID, oProject.ID, false);
                oUnitList.LoadVendorUnit(oUser.BusinessUnit.ID);
                if (oUnitList.Count == 1)
                {
                    // Loads that unit's submission values for the current user before the grid is
                    // bound.
                    oUnitList[0].SetSubmissionValueToVariable(UserID, oUser.UnitID);
                    dgEvaluateVendorBids.DataSource = oUnitList;
                }
                dgEvaluateVendorBids.Columns[5].Visible = false;
                dgEvaluateVendorBids.Columns[6].Visible = false;
            }

            dgEvaluateVendorBids.DataBind();

        }

        /// <summary>
        /// Reloads the project from hdProjectID for each row to check its approval status. In the
        /// shortlist process, cell 7 replaces cell 6. The checkbox is null on rows that lack it,
        /// such as the header, so those rows are skipped.
        /// </summary>
        protected void dgEvaluateVendorBids_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            int iProjectID;
            int.TryParse(hdProjectID.Value, out iProjectID);
            Project oProject = new Project(iProjectID, this.UserID);

            if (oProject.ApprovalStatus == BeldeRen.ApprovalStatus.ShortListApprovalProcess)
            {
                e.Item.Cells[6].Visible = false;
                e.Item.Cells[7].Visible = true;

                CheckBox chkShortList = (CheckBox)e.Item.FindControl("chkShortList");

                if (chkShortList != null)
                {
                    // Cell 0 holds the UnitProjectLink ID. It is used to load the link's status
                    // and is passed to the client-side CheckChangeShortList handler on click.
                    UnitProjectLink oUnitProjectLink = new UnitProjectLink(Convert.ToInt32(e.Item.Cells[0].Text),
                        UserID);
                    if (oUnitProjectLink.SubmissionStatus == BidSubmissionStatus.ShortListed)
                    {
                        chkShortList.Checked = true;
                    }
                    else
                    {
                        chkShortList.Checked = false;
                    }

                    chkShortList.Attributes.Add("onclick", "CheckChangeShortList(this," + e.Item.Cells[0].Text + ")");
                }
            }
            else
            {
                e.Item.Cells[6].Visible = true;
                e.Item.Cells[7].Visible = false;
            }
        }
    }
}
