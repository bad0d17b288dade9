/*
 * Shows the vendor units linked to a project in a RadGrid, with a heading label chosen by project
 * type and with columns shown or hidden by project type and approval status. Initialize stores the
 * project ID in a hidden input. The row-binding handler reads that ID back to reload the project
 * for each data row and to mark rows in red text.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using BeldeRen;

namespace SharedControls
{
    public partial class VendorAccessSummary : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            dgTendersVendor.Skin=Skin(false);

        }

        public void Initialize(int iProjectID)
        {
            hdProjectID.Value = iProjectID.ToString();
            Project oProject = new Project(iProjectID, UserID);
            BindTenderPublicationDates(oProject);
        }

        private void BindTenderPublicationDates(Project oProject)
        {
            // Project types other than 3 and 1 leave the label text unchanged.
            if (oProject.ProjectTypeID == 3)
            {
                LabelVendorAccess.Text = GetLocalResourceObject("LabelVendorAccessResource3").ToString();
            }
            else if(oProject.ProjectTypeID == 1)
            {
                LabelVendorAccess.Text = GetLocalResourceObject("LabelVendorAccessResource2").ToString();
            }
            // Columns 3 and 4 appear only during ReadyForTender and DuringBidding. Column 5
            // appears for type 1 from DuringBidding on, and columns 6 and 7 appear for type 1 from
            // Awarded on.
            if (oProject.ApprovalStatus == BeldeRen.ApprovalStatus.ReadyForTender ||
                   oProject.ApprovalStatus == BeldeRen.ApprovalStatus.DuringBidding)
            {
                dgTendersVendor.Columns[3].Visible = true;
                dgTendersVendor.Columns[4].Visible = true;
            }
            else
            {
                dgTendersVendor.Columns[3].Visible = false;
                dgTendersVendor.Columns[4].Visible = false;
            }
            if (oProject.ProjectTypeID == 1 && oProject.ApprovalStatus >= BeldeRen.ApprovalStatus.DuringBidding)
            {
                dgTendersVendor.Columns[5].Visible = true;
            }
            else
            {
                dgTendersVendor.Columns[5].Visible = false;
            }
            if (oProject.ProjectTypeID == 1 && oProject.ApprovalStatus >= BeldeRen.ApprovalStatus.Awarded)
            {
                dgTendersVendor.Columns[6].Visible = true;
                dgTendersVendor.Columns[7].Visible = true;
            }
            else
            {
                dgTendersVendor.Columns[6].Visible = false;
                dgTendersVendor.Columns[7].Visible = false;
            }
            UnitProjectLinkList oUnitList = new UnitProjectLinkList(UserID, oProject.ID);
            oUnitList.LoadVendorUnitsByProject();
            // After BiddingComplete, links go through FilterNoBids before they are sorted by
            // business name.
            if (oProject.ApprovalStatus > BeldeRen.ApprovalStatus.BiddingComplete)
            {
                oUnitList.FilterNoBids();
            }
            oUnitList.SortField = "BusinessName";
            oUnitList.Sort();
            dgTendersVendor.DataSource = oUnitList;
            dgTendersVendor.DataBind();
        }

        protected void dgTendersVendor_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item.ItemType == GridItemType.AlternatingItem || e.Item.ItemType == GridItemType.Item)
            {
                // The project is reloaded for every data row from hdProjectID, so Initialize must
                // have stored the ID first.
                Project theProject = new Project(Convert.ToInt32(hdProjectID.Value), 1);
                if (theProject.ApprovalStatus == BeldeRen.ApprovalStatus.ReadyForTender ||
                   theProject.ApprovalStatus == BeldeRen.ApprovalStatus.DuringBidding)
                {
                    Boolean flag = true;
                    // Only the date parts are compared, so a different time of day does not mark
                    // the row. A difference at either end of the invitation window gives the row
                    // red text and a tooltip.
                    if(((UnitProjectLink)e.Item.DataItem).InvitationTo.Date != theProject.Publication_To.Date ||
                       ((UnitProjectLink)e.Item.DataItem).InvitationFrom.Date != theProject.Publication_from.Date)
                    {
                        flag = false;
                    }
                    if(flag == false)
                    {
                        ((WebControl)e.Item).CssClass = "elreNo_RedText";
                        ((WebControl)e.Item).ToolTip = GetLocalResourceObject("dgTendersVendorResource1.Item.ToolTip").ToString();
                    }
                }
                if (theProject.ApprovalStatus >= BeldeRen.ApprovalStatus.Awarded && e.Item.DataItem != null)
                {
                    // From Awarded on, a row turns red when MailSentDateString is "-" and the unit
                    // is neither the project's vendor unit nor an inspect link.
                    if (((UnitProjectLink)e.Item.DataItem).MailSentDateString == "-" && ((UnitProjectLink)e.Item.DataItem).UnitID != theProject.VendorUnitID && ((UnitProjectLink)e.Item.DataItem).isInspect == false)
                    {
                        ((WebControl)e.Item).CssClass = "elreNo_RedText";
                    }
                }
            }
        }
    }
}
