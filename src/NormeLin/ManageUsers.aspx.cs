/*
 * Sets up a logged-in page with three tabs, each holding a user hierarchy control and a help
 * control. On the first request the page gives each help control its topic key and binds each
 * hierarchy to one unit type: internal, external or undefined. Afterwards, clicking a tab
 * refreshes only the grid of the tab that ends up selected.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using BeldeRen;
using Telerik.Web.UI;

namespace NormeLin
{
	public class ManageUsers : App_Data.BasePage
	{
		#region Protected Variables
		
		protected System.Web.UI.WebControls.Label LabelUserListHeading;
		protected System.Web.UI.WebControls.Panel PanelMain;

		protected Telerik.Web.UI.RadTabStrip RadTabStrip1;
		protected Telerik.Web.UI.RadMultiPage RadMultiPage1;
		
		protected Telerik.Web.UI.RadPageView RadPageView1;
		protected SharedControls.UsersHierarchy UsersHierarchy1;
		protected SharedControls.HelpControl HelpControl1;
		
		protected Telerik.Web.UI.RadPageView RadPageView2;
		protected SharedControls.UsersHierarchy UsersHierarchy2;
		protected SharedControls.HelpControl HelpControl2;

		protected Telerik.Web.UI.RadPageView RadPageView3;
		protected SharedControls.UsersHierarchy UsersHierarchy3;
		protected SharedControls.HelpControl HelpControl3;
		
		protected Telerik.Web.UI.RadWindowManager RadWindowManager1;
		#endregion
		
        #region Page Methods
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Every request, postbacks included, sets the required page level before RequireLogin
			// is called.
			this.Level = Convert.ToInt32(Security.PageLevelsEnum.LoggedInLevel);
			this.RequireLogin();
            
			// Initialization runs only on the first request; postbacks skip it and leave the
			// controls as they are.
			if(!this.Page.IsPostBack)
			{
				HelpControl1.Initialize(false,"ManageIntUsers");
				HelpControl2.Initialize(false,"ManageExtUsers");
				HelpControl3.Initialize(false,"ManageSearchUsers");
				
				// Each hierarchy gets the same current user but a different unit type, which is
				// what separates the three tabs.
				UsersHierarchy1.Initialize(UserID, BusinessUnitType.InternalUnit);
				UsersHierarchy2.Initialize(UserID, BusinessUnitType.ExternalUnit);
				UsersHierarchy3.Initialize(UserID, BusinessUnitType.UNDEFINED);
			}
		}
		
		protected void RadTabStrip1_TabClick(object sender, Telerik.Web.UI.RadTabStripEventArgs e)
		{
			// The index is read from the tab strip that owns the clicked tab, so 0, 1 and 2 map to
			// the three hierarchies in page order; any other index falls through the switch and
			// refreshes nothing.
			int SelectedTab = Convert.ToInt32(e.Tab.Owner.SelectedIndex);

			switch (SelectedTab)
			{
				case 0:
					UsersHierarchy1.RefreshGrid();
					break;
				case 1:
					UsersHierarchy2.RefreshGrid();
					break;
				case 2:
					UsersHierarchy3.RefreshGrid();
					break;
			}
		}				
		#endregion
	}
}
