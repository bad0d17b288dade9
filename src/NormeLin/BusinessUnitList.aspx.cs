/*
 * Serves a user-administration screen in which a business-unit tree decides which panel is shown:
 * either the user list of the chosen unit or the profile of a newly added user. Access needs the
 * SupportTeam feature and a login. Only the first request builds the tree. Later requests react to
 * the tree's events, and those events set which panels are visible.
 */
using System;
using System.Web;
using System.Web.UI;
using Telerik.Web.UI;
using SharedControls;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace NormeLin {
	public partial class BusinessUnitList : NormeLin.App_Data.BasePage
	{

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without the SupportTeam feature the page sends users to the user-management page.
            // Response.Redirect ends the current response, so the rest of the load does not run.
            if (!Globals.isProductFeature(ProductFeatures.SupportTeam))
            {
                Response.Redirect("ManageUsers.aspx?MenuItem=liManageUsers");
            }

			Level = NormeLin.App_Data.BasePage.PageLevel.ApplicationLevel;
            RequireLogin();

            RadWindowManager1.Skin = Skin(); 
            Businessunittree1.UserToUnit = false;
    
            if (! IsPostBack)
            {
                PanelUnitTree.Visible = false;

                if (UserID == 0)
                {
                    Response.Redirect("Login.aspx"); 
                }


                Businessunittree1.Initialize(Convert.ToInt32(BeldeRen.BusinessUnitType.BusinessUnit), UserID, ShowOrder.Name, 1, false);

                PanelUnitTree.Visible = true; 

                PanelUser.Visible = false;
                PanelUserDetail.Visible = false;
            }

        }
        
        /// <summary>
        /// The tree reports a new user with the user ID as its item, which is cast to int and shown
        /// in the profile panel.
        /// </summary>
        protected void Businessunittree1_UserAdded(object sender, ChangeEventArgs e)
        {
            BindUserDetail((int)e.Item);
        }


        protected void Businessunittree1_TreeNodeSelectionChanged(object sender, ChangeEventArgs e)
        {
            RadTreeNode node = (RadTreeNode)e.Item; 

            // The node category picks the view. UNIT lists that unit's users and records its ID,
            // SEARCHUSER lists with unit 0, and any other node hides both user panels.
            switch( node.Category )
            {
                case "UNIT":
                    hdUnitID.Value = node.Value.ToString();
                    BindUserList( Convert.ToInt32(node.Value ) );
                    break;
                case "SEARCHUSER":
                    hdUnitID.Value = "0";
                    BindUserList(0);
                    break;
                default:
                    PanelUserDetail.Visible = false; 
                    PanelUser.Visible = false; 
                    break; 
            }

        }

        #region Users

        private void BindUserList(int iUnitID)
        {
            hdUnitID.Value = iUnitID.ToString(); 

            PanelUserDetail.Visible = false;
            PanelUser.Visible = true;
            UserList1.Initialize(iUnitID); 
        }

        #endregion

        #region User

        #region Properties

        private void BindUserDetail( int iUserID )
        {
            PanelUserDetail.Visible = true;
            PanelUser.Visible = false;


            BusinessUnitType nUnitType = BusinessUnitType.BusinessUnit; 
            // Vendor users are opened in the profile as vendor units; everyone else is opened as a
            // business unit.
            if (BeldeRen.User.isVendorUser(iUserID))
            {
                nUnitType = BusinessUnitType.Vendor ; 
            }

            UserProfile1.Initialize(iUserID, false, nUnitType, false, "UserProperty", ModuleType.Administration ); 
        }

        #endregion

        #endregion





    }
}
