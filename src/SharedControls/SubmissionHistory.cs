/*
 * Shows the submission history of one heading for one vendor, as text generated by
 * GenerateDocument, inside a label the user can expand or collapse. Initialize stores the project,
 * heading and vendor ids in hidden fields, builds the history, and restores the expanded state
 * from the session key ShowNegotiationHistory. Because of that key, the choice carries over to
 * every instance of the control and to later requests in the session. Clicking the image or the
 * link toggles the label and writes the new state back to the session.
 */
#region Namespaces
  using System;
  using System.Web;
  using System.Web.UI.WebControls;

using BeldeRen;
using BeldeRen.Utils;
using SharedControls;
    #endregion

namespace SharedControls
{
    /// <summary>
    /// Our base main control for data in the right hand window.  It is derived from the basecontrol class which is a basic usercontrol
    /// with our customizations added.  This control is a true main control in that it inherits the responsibilities of the main control
    /// as described in BaseControl.
    /// </summary>
    public class SubmissionHistory : BaseUserControl
    {
        protected System.Web.UI.WebControls.ImageButton ImageButtonExpand;
        protected System.Web.UI.WebControls.LinkButton LinkButtonShowHide;

        protected System.Web.UI.WebControls.Panel PanelMain;
		protected System.Web.UI.WebControls.Repeater rptNegotiate;
        protected System.Web.UI.WebControls.Label lblNegHistory;


        protected System.Web.UI.HtmlControls.HtmlInputHidden hdHeadingID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdVendorID;




        //End of Non-rad controls    
        #region Page_Load Event Procedure
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
        #endregion
        #region Initializer code

        #region Initialize
        /// <summary>
        /// This will initialize the SubmissionHistory Control. This control implements our BaseControl similar to our .aspx files.
        /// NOTE: The WebBuilder has no way to call initialize explicitly.  
        /// The Auto-generated code in the Designer and .aspx file was removed because
        /// it was wiping out the control's call to the DataBind method.
        /// </summary>
        public void Initialize(int iProjectID, int iHeadingID, int iVendorID)
        {
            //Make sure our parameter values are set b/c the generated page may have removed them
            hdVendorID.Value = iVendorID.ToString();
            hdProjectID.Value = iProjectID.ToString();
            hdHeadingID.Value = iHeadingID.ToString();

            // Runs after the hidden fields are set, because BindSubmissionHistory reads the ids
            // from them.
            BindSubmissionHistory();

            // The history is shown through lblNegHistory, so this repeater stays hidden.
            rptNegotiate.Visible = false;

            if (Session["ShowNegotiationHistory"] != null)
            {
                // Restores the last expand or collapse choice made in this session.
                lblNegHistory.Visible = Convert.ToBoolean(Session["ShowNegotiationHistory"]);
            }
            else
            {
                // On first use in the session the label starts collapsed, and that default is
                // recorded.
                Session["ShowNegotiationHistory"] = false;
                lblNegHistory.Visible = false;
            }

            //choose whether or not to show the collapse image
            if (!Convert.ToBoolean(Session["ShowNegotiationHistory"]))
            {
                // Collapsed state uses the theme's plus icon with the LabelExpand text; the
                // expanded branch below uses the minus icon with LabelCollapse.
                ImageButtonExpand.ImageUrl = this.Page.ResolveUrl("~/App_Themes/" + Page.Theme + "/img/icons/treeicons/Plus.gif");
                ImageButtonExpand.AlternateText = GetLocalResourceObject("LabelExpand").ToString();
                return;
            }
            else
            {
                ImageButtonExpand.ImageUrl = this.Page.ResolveUrl("~/App_Themes/" + Page.Theme + "/img/icons/treeicons/Minus.gif");
                ImageButtonExpand.AlternateText = GetLocalResourceObject("LabelCollapse").ToString();
            }


        }
         #endregion



        #region BindSubmissionHistory
        /// <summary>
        /// Binds the Document to the Grid based on the VendorUnit specified.  This is formerly from MasterPage
        /// </summary>
        private void BindSubmissionHistory()
        {

            // The vendor id decides whose submissions are rendered.
            GenerateDocument oGenerateDocument = new GenerateDocument(this.UserID, Convert.ToInt32(hdVendorID.Value));
			//3.7 - need option to always show heading level price but not revision price
			oGenerateDocument.GenerateOptions.ShowPricing = true;

            //If the specific heading revision content has security applied, use it, but only if the user is not a vendor (vendors
            //will apply to everyhting.
            if (!BeldeRen.User.isVendorUser(this.UserID))
            {
                // Non-vendor users get separate project-level view rights for submission content
                // and submission price. Vendor users keep GenerateDocument's defaults for both.
                oGenerateDocument.GenerateOptions.PermissionToViewSubmissionContent = RoleManager.IsEnable(UserID, Convert.ToInt32(hdProjectID.Value), Function.HeadingRevision_SubmissionContent, Permisson.View);
                oGenerateDocument.GenerateOptions.PermissionToViewSubmissionPrice = RoleManager.IsEnable(UserID, Convert.ToInt32(hdProjectID.Value), Function.HeadingRevision_SubmissionPrice, Permisson.View);
            }

			// The generated history becomes the label's Text and is rendered only while the label
			// is visible.
			lblNegHistory.Text =  oGenerateDocument.GenerateHeadingSubmissionHistory(Convert.ToInt32(hdHeadingID.Value));

        }
         #endregion


        #region rptNegotiate_ItemDataBound
		private void rptNegotiate_ItemDataBound(System.Object sender, RepeaterItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem | e.Item.ItemType == ListItemType.SelectedItem)
			{
				SubmissionHistoryItem oSubmissionHistoryItem = (SubmissionHistoryItem)e.Item.FindControl("SubmissionHistoryItem1");
				// Each row's ResponseHistory is shown in review mode for the vendor in hdVendorID.
				oSubmissionHistoryItem.Initialize((ResponseHistory)e.Item.DataItem, WorkingMode.Review, Convert.ToInt32(hdVendorID.Value));
			}
		}
        #endregion
        #endregion
        #region Events

        #region rptNegotiate_ItemDataBound1
        protected void rptNegotiate_ItemDataBound1(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            // Protected wrapper, so the markup can wire the repeater event to the private handler.
            rptNegotiate_ItemDataBound(sender, e);
        }
        #endregion



        #region ImageButtonExpand_Click
        //This is this row where you click to see a history of chnages
        protected void ImageButtonExpand_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Toggles based on the label's current visibility, which Initialize restored from the
            // session, and stores the new state so the next Initialize keeps it.
            if (lblNegHistory.Visible == false)
            {
                ImageButtonExpand.ImageUrl = this.Page.ResolveUrl("~/App_Themes/" + Page.Theme + "/img/icons/treeicons/Minus.gif");
                ImageButtonExpand.AlternateText = GetLocalResourceObject("LabelCollapse").ToString();

                lblNegHistory.Visible = true;
                Session["ShowNegotiationHistory"] = true;
            }
            else
            {
                ImageButtonExpand.ImageUrl = this.Page.ResolveUrl("~/App_Themes/" + Page.Theme + "/img/icons/treeicons/Plus.gif");
                ImageButtonExpand.AlternateText = GetLocalResourceObject("LabelExpand").ToString();
                lblNegHistory.Visible = false;
                Session["ShowNegotiationHistory"] = false;
            }

        }
     #endregion

        #region LinkButtonShowHide_Click
        //This the show and text located directly under the changes row
        protected void LinkButtonShowHide_Click(object sender, System.EventArgs e)
        {
            // Passes null event arguments, which ImageButtonExpand_Click does not read.
            ImageButtonExpand_Click(sender, null);

        }
        #endregion
        #endregion
    }
}
