/*
 * Lists the responses for one project, heading and vendor unit in a repeater. Initialize stores
 * the three IDs in hidden fields. It then binds a Responses collection built from those IDs, the
 * caller's Preload flag and the current user. As each row binds, rptScoreItem_ItemDataBound
 * reloads that response by its ID and hides rows that are neither accepted nor the default option.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BeldeRen;

namespace SharedControls
{
    public partial class ResponseScoreItem : BaseUserControl
    {
        /// <summary>
        /// This is the method that calls at the time of loading
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Initialize() method is used to set the fields and load the responses
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <param name="iHeadingID"></param>
        /// <param name="iVendorUnitID"></param>
        public void Initialize(int iProjectID, int iHeadingID, int iVendorUnitID, bool Preload)
        {
            this.hdProjectID.Value = iProjectID.ToString();
            this.hdHeadingID.Value = iHeadingID.ToString();
            this.hdVendorUnitID.Value = iVendorUnitID.ToString();
            BusinessUnit vendorUnit = new BusinessUnit(iVendorUnitID, "");
            // The IDs are read back from the hidden fields just set, so the query uses the same
            // values that later postbacks will see.
            Responses oResponses = new Responses(Convert.ToInt32(this.hdProjectID.Value), Convert.ToInt32(this.hdHeadingID.Value), Convert.ToInt32(this.hdVendorUnitID.Value), Preload, this.UserID);
            rptScoreItem.DataSource = oResponses;
            rptScoreItem.DataBind();
        }

        protected void rptScoreItem_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Project vProject = new Project(Convert.ToInt32(this.hdProjectID.Value), this.UserID);
            User oUser = new User(this.UserID, "");


            // Only data rows are filtered; header and footer rows are never hidden here.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                Response tempResponse = new Response(((Response)e.Item.DataItem).ID, "");
                // A row stays visible when Accept is positive or Option is "default" in any letter
                // case. Example: Accept 0 with Option "Default" is shown, Accept 0 with Option
                // "Custom" is hidden, and Accept 1 is always shown.
                if (tempResponse.Accept <= 0 && (tempResponse.Option.ToLower() != "default"))
                {
                    e.Item.Visible = false;
                }
            }

            if (e.Item.ItemType == ListItemType.Header)
            { 
                HtmlTableRow row = (HtmlTableRow)e.Item.FindControl("RowHeadings");
            }
        }
    }
}
