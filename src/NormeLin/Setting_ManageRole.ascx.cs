/*
 * Pairs a roles tree with a role editor panel that starts hidden on first load. The editor is
 * opened for a role in one of two ways. One is the tree's server-side selection event. The other
 * is a postback from a hidden button, whose hidden field carries a command string. Both paths call
 * ManageRoles1.Initialize with the role's integer ID and then show the panel.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NormeLin.App_Data;
using BeldeRen;
using SharedControls;

namespace NormeLin
{
    public class ShowManageRoles : NormeLin.App_Data.BasePage
    {
        protected System.Web.UI.WebControls.Label LabelManageRolesHeading;
        protected SharedControls.HelpControl HelpControl1;
        protected System.Web.UI.WebControls.Panel PanelMain;
        protected SharedControls.RolesTree RolesTree1;
        protected System.Web.UI.WebControls.Panel PanelRight;
        protected System.Web.UI.WebControls.Panel PanelManager;
        protected SharedControls.ManageRoles ManageRoles1;
        protected Telerik.Web.UI.RadAjaxManagerProxy RadAjaxManagerProxy1;
        protected System.Web.UI.WebControls.Button ButtonAction;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
        protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The login check runs on every request, postbacks included; Level and the initial setup on first load only.
            RequireLogin();
            if (!Page.IsPostBack)
            {
                this.Level = 1;

                PanelManager.Visible = false;
                RolesTree1.Initialize();
                HelpControl1.Initialize(false);
            }
        }

        protected void Roletree1_TreeNodeSelectionChanged(object sender, ChangeEventArgs e)
        {
            Telerik.Web.UI.RadTreeNode node = (Telerik.Web.UI.RadTreeNode)e.Item;

            // These three node values close the editor instead of loading a role. Any other value
            // must parse as an integer, or Convert.ToInt32 throws.
            if (node.Value != "0" &&
                 node.Value != "01" &&
                 node.Value != "02")
            {
                ManageRoles1.Initialize(Convert.ToInt32(node.Value));
                PanelManager.Visible = true;
            }
            else
                PanelManager.Visible = false;
        }
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            // The hidden field must look like "COMMAND|id,id,..."; without a '|', reading
            // strData[1] throws. For "ROLESELECTED|7,9", only the first ID, 7, is used.
            string[] strData = hdButtonAction.Value.Split('|');
            string[] strSelectedProjectID = strData[1].Split(',');

            // Any command other than ROLESELECTED matches no case and changes nothing.
            switch (strData[0])
            {
                case "ROLESELECTED":

                    // Zero or negative IDs hide the editor rather than loading a role.
                    if (Convert.ToInt32(strSelectedProjectID[0]) > 0)
                    {
                        ManageRoles1.Initialize(Convert.ToInt32(strSelectedProjectID[0]));
                        PanelManager.Visible = true;
                    }
                    else
                    {
                        PanelManager.Visible = false;
                    }

                    break;
            }
        }
    }
}
