/*
 * Lists a project's correspondence for one vendor in a grid. The vendor comes from the hidden
 * field hdSelectedVendorID. Vendor users always get their own unit there, and internal users get
 * it from Session["SelectedVendorID"] through the vendor selector. Every handler, including
 * paging, search and Button1, rebinds through BindGrid because the grid's data source is not kept
 * between requests.
 */
using System;
using Telerik.Web.UI;
using SharedControls;
using ApprovalStatus = BeldeRen.ApprovalStatus;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;


namespace NormeLin
{
	public partial class ShowCorrespondence : NormeLin.App_Data.BasePage
	{
        protected int _ProjectID;
        protected int _SelectedVendorID;

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing ProjectID ends the response with a redirect before any other work is done.
            if (Request.QueryString["ProjectID"] == null)
            {
                Response.Redirect("Default.aspx");
            }

            RadWindowManager1.Skin = Skin(); 
            RadGrid1.Skin = Skin(); 
    
            _ProjectID = Convert.ToInt32(Request.QueryString["ProjectID"]);
			RequireLogin();
			Level= NormeLin.App_Data.BasePage.PageLevel.ProjectLevel;
					
            if (! IsPostBack)
            {
                PanelInternalLogin.Visible = false;

                if (BeldeRen.User.isVendorUser(UserID))
                {
                    hdSelectedVendorID.Value = BeldeRen.User.GetUnitID(UserID).ToString();

                    BindGrid();
                }
                else
                {
                    // Once the project has reached CorrespondenceGenerated or a later status,
                    // internal users get the vendor selector and the session's last chosen vendor.
                    // Before that, the field is set to 1, which is non-zero, so the list still
                    // shows.
                    if (Project.GetApprovalStatus(Convert.ToInt32(Request.QueryString["ProjectID"])) >= ApprovalStatus.CorrespondenceGenerated)
                    {
                        PanelInternalLogin.Visible = true;
                        VendorSelector1.Initialize(Convert.ToInt32(Request.QueryString["ProjectID"]), GetLocalResourceObject("LabelMsg.SelectVendor").ToString(), "CORRESPONDENCE", true);
                        hdSelectedVendorID.Value = Session["SelectedVendorID"].ToString(); 
                    }
                    else
                    {
                        hdSelectedVendorID.Value = "1"; 
                    }

                    BindGrid(); 
                }
            }
        }

        protected void VendorSelector1_SelectionChanged(object sender, ChangeEventArgs e)
        {
            // The choice is read from the session rather than from the event arguments.
            hdSelectedVendorID.Value = Session["SelectedVendorID"].ToString(); 

            BindGrid(); 
        }

        private void BindGrid()
        {
            // This is reapplied on every bind, so for a vendor user the posted hidden field value
            // never decides which unit is loaded.
            if (BeldeRen.User.isVendorUser(UserID))
            {
                hdSelectedVendorID.Value = BeldeRen.User.GetUnitID(UserID).ToString();
            }

            _SelectedVendorID = Convert.ToInt32(hdSelectedVendorID.Value);

            // A vendor ID of 0 hides the list and skips loading.
            if (Convert.ToInt32(hdSelectedVendorID.Value) != 0)
            {
                PanelCorrespondenceList.Visible = true; 

                // Vendor users load vendor-side correspondence and others load customer-side
                // correspondence, both filtered by the project and the search box text.
                Correspondences corr = new Correspondences(UserID);
                if(BeldeRen.User.isVendorUser(UserID))
                {
                    corr.LoadVendorCorrespondence(Convert.ToInt32(hdSelectedVendorID.Value), Convert.ToInt32(Request.QueryString["ProjectID"]), TextBoxSearchFilter.Text);
                }
                else if ( Convert.ToInt32(hdSelectedVendorID.Value) == 0 )
                {
                    corr.LoadCustomerCorrespondence( 0 , Convert.ToInt32(Request.QueryString["ProjectID"]), TextBoxSearchFilter.Text);
                }
                else
                {
                    corr.LoadCustomerCorrespondence( Convert.ToInt32(hdSelectedVendorID.Value) , Convert.ToInt32(Request.QueryString["ProjectID"]), TextBoxSearchFilter.Text);
                }
                RadGrid1.DataSource = corr; 

                RadGrid1.DataBind(); 
            }
            else
            {
                PanelCorrespondenceList.Visible = false; 
            }

        }

        protected void RadGrid1_DataBinding(object sender, EventArgs e)
        {

        }

        protected void RadGrid1_PageIndexChanged(object source, GridPageChangedEventArgs e)
        {
            BindGrid(); 
        }

        protected void LinkButtonApplySearch_Click(object sender, EventArgs e)
        {
            BindGrid();
        }

        protected void LinkButtonClearSearch_Click(object sender, EventArgs e)
        {
            // Clearing the box before rebinding drops the filter for this bind and for later ones.
            TextBoxSearchFilter.Text = "";
            BindGrid();
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            BindGrid();
        }


    } 
}
