/*
 * Serves the settings page for user types. Every request sets Level 1 and checks login. On first
 * load it sets up the help control and the user-type tree. Choosing a tree node then loads that
 * type's permissions into GroupsPermission1 and shows or hides the manager panel.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using NormeLin.App_Data;
using SharedControls;

namespace NormeLin
{
	public class ShowManageUserTypes : NormeLin.App_Data.BasePage
	{
		protected System.Web.UI.WebControls.Label LabelManageUserTypeHeading;
		protected SharedControls.HelpControl HelpControl1;
		protected System.Web.UI.WebControls.Panel PanelMain;
		protected SharedControls.UserTypeTree UserTypeTree1;
		protected System.Web.UI.WebControls.Panel PanelRight;
		protected System.Web.UI.WebControls.Panel PanelManager;
		protected SharedControls.GroupsPermissions GroupsPermission1;
		protected System.Web.UI.WebControls.Button ButtonAction;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;

		protected void Page_Load(object sender, EventArgs e)
		{
			// Level and the login check run on every request, postbacks included; the controls
			// below are set up on first load only.
			this.Level = 1;
			RequireLogin();

			if (!Page.IsPostBack)
			{
				HelpControl1.Initialize(false);
				UserTypeTree1.Initialize();

				// The permission panel stays hidden until a user-type node is chosen.
				PanelManager.Visible = false;
			}
		}

		protected void UserTypeTree_TreeNodeSelectionChanged(object sender, ChangeEventArgs e)
		{
			Telerik.Web.UI.RadTreeNode node = (Telerik.Web.UI.RadTreeNode)e.Item;

			// Nodes "0", "01" and "02" are not user types and hide the panel. Any other value must
			// parse as an int, or Convert.ToInt32 throws.
			if (node.Value != "0" &&
				 node.Value != "01" &&
				 node.Value != "02")
			{
				// The node value is taken as the user-type id, and the panel is shown once the
				// permissions control is loaded for it.
				GroupsPermission1.Initialize(Convert.ToInt32(node.Value));
				PanelManager.Visible = true;
			}
			else
				PanelManager.Visible = false;
		}
		protected void ButtonAction_Click(object sender, EventArgs e)
		{

		}
	}
}
