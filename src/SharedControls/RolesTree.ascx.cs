using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Telerik.Web.UI;

using BeldeRen.BaseClasses;

using BeldeRen;
using BeldeRen.Utils;
namespace SharedControls
{
#if ORIGINAL_DUPLICATE
    public delegate void OnChangeEventHandler(object sender, ChangeEventArgs e);
    
    public class ChangeEventArgs : EventArgs
    {
        public object Argument;
        public ChangeEventArgs(object Argument)
        {
            this.Argument = Argument;
        }
    }
#endif

    public class RolesTree : BaseUserControl
    {                
        protected RadCodeBlock RadCodeBlock1;
        protected RadAjaxPanel RadAjaxPanel1;
        protected RadTreeView tvwRole;
        protected RadTreeViewContextMenu RadMenu1;
        protected RadTreeViewContextMenu RadMenu2;
        protected RadTreeViewContextMenu RadMenu3;

        protected string _strAdd = "false";
        protected string _strDelete = "false";
        protected String m_strImagePath = "~/img/icons/treeicons/";
        
        public event OnChangeEventHandler TreeNodeSelectionChanged;
        protected virtual void OnTreeNodeSelectionChanged(ChangeEventArgs e)
        {
            if (TreeNodeSelectionChanged != null)
                TreeNodeSelectionChanged(this, e);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            RegisterJavaScript(String.Format("InitializeClientControls('{0}');", tvwRole.ClientID));
            tvwRole.Skin = this.Skin();
            RadMenu1.Skin = this.Skin();
            RadMenu2.Skin = this.Skin();
            RadMenu3.Skin = this.Skin();

            if (Page.Theme != null && Page.Theme != "")
                m_strImagePath = String.Format("~/App_Themes/{0}/img/icons/treeicons/", Page.Theme);
        }       
        public void Initialize()
        {
            if (Page.Theme != null && Page.Theme != "")
                m_strImagePath = String.Format("~/App_Themes/{0}/img/icons/treeicons/",Page.Theme);

            if (!Page.IsPostBack)
            {
                bool HasAccessRightUsers = GroupManager.IsEnable(this.UserID, (int)BeldeRen.Function.SetupProjectRolesAndPermissions, (int)BeldeRen.Permisson.Show);
                bool HasAccessRightAdd = GroupManager.IsEnable(this.UserID, (int)BeldeRen.Function.SetupProjectRolesAndPermissions, (int)BeldeRen.Permisson.Add);
                bool HasAccessRightEdit = GroupManager.IsEnable(this.UserID, (int)BeldeRen.Function.SetupProjectRolesAndPermissions, (int)BeldeRen.Permisson.Edit);
                bool HasAccessRightRemove = GroupManager.IsEnable(this.UserID, (int)BeldeRen.Function.SetupProjectRolesAndPermissions, (int)BeldeRen.Permisson.Delete);

                _strAdd = HasAccessRightAdd.ToString().ToLower();
                _strDelete = HasAccessRightRemove.ToString().ToLower();

                RadTreeNode oRootNode = new RadTreeNode();
                oRootNode.Text = GetLocalResourceObject("LabelSetProject").ToString();
                oRootNode.Value = "0";
                oRootNode.ImageUrl = String.Format("{0}UserI16.gif", m_strImagePath);
                oRootNode.ExpandedImageUrl = "";        
                oRootNode.AllowEdit = false;
                oRootNode.AllowDrag = false;
                oRootNode.AllowDrop = false;
                oRootNode.CssClass = "elreNo_RootTreeNode";
                oRootNode.HoveredCssClass = "elreNo_RootTreeNodeOver";
                oRootNode.SelectedCssClass = "elreNo_RootTreeNodeSelect";
                oRootNode.Category = "ROOT";
                oRootNode.Expanded = true;
                oRootNode.EnableContextMenu = false;
                
                RadTreeNode oNode1_0 = new RadTreeNode();
                oNode1_0.Text = GetLocalResourceObject("LabelInternalUser").ToString();
                oNode1_0.Attributes.Add("stringID", "INTERNAL");
                oNode1_0.Value = "01";
                oNode1_0.ImageUrl = String.Format("{0}UserI16.gif", m_strImagePath);
                oNode1_0.ExpandedImageUrl = "";
                oNode1_0.AllowEdit = false;
                oNode1_0.AllowDrag = false;
                oNode1_0.AllowDrop = false;
                oNode1_0.Category = "TYPE";
                oNode1_0.ContextMenuID = RadMenu1.ID;

                RadTreeNode oNode2_0 = new RadTreeNode();
                oNode2_0.Text = GetLocalResourceObject("LabelVendorUser").ToString();
                oNode2_0.Attributes.Add("stringID", "VENDOR");
                oNode2_0.Value = "02";
                oNode2_0.ImageUrl = String.Format("{0}UserI16.gif", m_strImagePath);
                oNode2_0.ExpandedImageUrl = "";
                oNode2_0.AllowEdit = false;
                oNode2_0.AllowDrag = false;
                oNode2_0.AllowDrop = false;
                oNode2_0.Category = "TYPE";
                oNode2_0.ContextMenuID = RadMenu1.ID;
                                
                if (HasAccessRightUsers){
                    oRootNode.Nodes.Add(oNode1_0);
                    oRootNode.Nodes.Add(oNode2_0);
                }
                
                Roles oRoles = new Roles();
                
                foreach (Role oRole in oRoles)
                {
                    RadTreeNode oNode = new RadTreeNode();

                    if (oRole.isLocked)
                    {
                        oNode.Category = "LOCKED";
                        oNode.ContextMenuID = RadMenu3.ID;
                        oNode.AllowEdit = false;
                    }
                    else
                    {
                        oNode.Category = "ROLE";
                        oNode.ContextMenuID = RadMenu2.ID;
                    }
                    oNode.Text = oRole.Name;
                    oNode.Value = oRole.ID.ToString();
                    oNode.Attributes.Add("stringID", "ROLE" + oRole.ID.ToString());
                    oNode.ImageUrl = String.Format("{0}UserI16.gif", m_strImagePath);
                    oNode.AllowEdit = HasAccessRightEdit;
                    oNode.AllowDrag = false;
                    oNode.AllowDrop = true;
                    try
                    {
                        if (oRole.TPI == 0 && oRole.Vendor == 0)
                        {
                            oNode1_0.Nodes.Add(oNode);
                        }
                        else if(oRole.TPI==0 && oRole.Vendor==1){
                            oNode2_0.Nodes.Add(oNode);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
                this.tvwRole.Nodes.Add(oRootNode);

                BuildMenu();
            }
        }
        private void BuildMenu()
        {
            bool HasAccessRightAdd = GroupManager.IsEnable(this.UserID, (int)BeldeRen.Function.SetupProjectRolesAndPermissions, (int)BeldeRen.Permisson.Add);
            bool HasAccessRightEdit = GroupManager.IsEnable(this.UserID, (int)BeldeRen.Function.SetupProjectRolesAndPermissions, (int)BeldeRen.Permisson.Edit);
            bool HasAccessRightDelete = GroupManager.IsEnable(this.UserID, (int)BeldeRen.Function.SetupProjectRolesAndPermissions, (int)BeldeRen.Permisson.Delete);

            RadMenu1.Items.Add(new Telerik.Web.UI.RadMenuItem(GetLocalResourceObject("LabelAddRole").ToString()));
            RadMenu1.Items[0].Value = "ADDROLE";
            RadMenu1.Items[0].ImageUrl = String.Format("~/App_Themes/{0}/img/icons/treeicons/UserI16.gif", Page.Theme);
            RadMenu1.Items[0].Enabled = HasAccessRightAdd;
            
            if (BeldeRen.Utils.Globals.GetProduct != "elreNo")
            {
                RadMenu2.Items.Add(new Telerik.Web.UI.RadMenuItem(GetLocalResourceObject("LabelEdit").ToString()));
                RadMenu2.Items[RadMenu2.Items.Count - 1].Value = "EDIT";
                RadMenu2.Items[RadMenu2.Items.Count - 1].ImageUrl = String.Format("~/App_Themes/{0}/img/icons/treeicons/edit24.gif", Page.Theme);
                RadMenu2.Items[RadMenu2.Items.Count - 1].Enabled = HasAccessRightEdit;

                RadMenu3.Items.Add(new Telerik.Web.UI.RadMenuItem(GetLocalResourceObject("LabelEdit").ToString()));
                RadMenu3.Items[RadMenu3.Items.Count - 1].Value = "EDIT";
                RadMenu3.Items[RadMenu3.Items.Count - 1].ImageUrl = String.Format("~/App_Themes/{0}/img/icons/treeicons/edit24.gif", Page.Theme);
                RadMenu3.Items[RadMenu3.Items.Count - 1].Enabled = HasAccessRightEdit;
            }

            RadMenu3.Items.Add(new Telerik.Web.UI.RadMenuItem(GetLocalResourceObject("CreateCopy").ToString()));
            RadMenu3.Items[RadMenu3.Items.Count - 1].Value = "CREATECOPY";
            RadMenu3.Items[RadMenu3.Items.Count - 1].ImageUrl = String.Format("~/App_Themes/{0}/img/icons/Copy24.gif", Page.Theme);
            RadMenu3.Items[RadMenu3.Items.Count - 1].Enabled = HasAccessRightAdd;

            RadMenu2.Items.Add(new Telerik.Web.UI.RadMenuItem(GetLocalResourceObject("CreateCopy").ToString()));
            RadMenu2.Items[RadMenu2.Items.Count - 1].Value = "CREATECOPY";
            RadMenu2.Items[RadMenu2.Items.Count - 1].ImageUrl = String.Format("~/App_Themes/{0}/img/icons/Copy24.gif", Page.Theme);
            RadMenu2.Items[RadMenu2.Items.Count - 1].Enabled = HasAccessRightAdd;
                        
            RadMenu2.Items.Add(new Telerik.Web.UI.RadMenuItem(GetLocalResourceObject("LabelDelete").ToString()));
            RadMenu2.Items[RadMenu2.Items.Count - 1].Value = "DELETE";
            RadMenu2.Items[RadMenu2.Items.Count - 1].ImageUrl = String.Format("~/App_Themes/{0}/img/icons/Delete24.gif", Page.Theme);
            RadMenu2.Items[RadMenu2.Items.Count - 1].Enabled = HasAccessRightDelete;
        }
        private RadTreeNode GetNodeByAttribute(RadTreeView radTree, string strAttribute,string strValue)
        {
            foreach (RadTreeNode oNode in radTree.GetAllNodes())
            {
                if (oNode.Attributes[strAttribute] == strValue)
                {
                    return oNode;
                }
            }

            return null;            
        }
        private void AddRole(RadTreeNode NodeClicked)
        {
            Roles oRoles = new Roles();
            Role oRole = oRoles.AddRole();
            oRole.Name = GetLocalResourceObject("LabelNewRole").ToString();
            if (NodeClicked.Value == "02")
            {
                oRole.Vendor = 1;                
            }
            else if (NodeClicked.Value == "03")
            {
                oRole.TPI = 1;
            }

            RadTreeNode newnode = new RadTreeNode();
            newnode.Category = "ROLE";
            newnode.ContextMenuID = RadMenu2.ID;
            newnode.ToolTip = oRole.Name;
            newnode.Text = oRole.Name;
            newnode.Value = oRole.ID.ToString();
            newnode.Attributes.Add("stringID", "ROLE" + oRole.ID.ToString());
            newnode.AllowDrag = false;
            newnode.AllowDrop = false;
            newnode.ImageUrl = String.Format("{0}UserI16.gif", m_strImagePath);
            newnode.AllowEdit = true;
            NodeClicked.Nodes.Add(newnode);            
            NodeClicked.Expanded = true;            
            NodeClicked.Selected = false;
            newnode.Selected = true;
            this.RegisterJavaScript(" RoleTree.RefreshNode('" + newnode.Value.ToString() + "');");
        }
        private void CreateCopyRole(RadTreeNode NodeClicked)
        {
            Role oRole = new Role(System.Convert.ToInt32(NodeClicked.Value), "");
            Roles oRoles = new Roles();
            Role tRole = oRoles.CreateCopy(oRole.ID);

            RadTreeNode newnodeParent = NodeClicked.ParentNode; 
            
            tRole.Name = String.Format(GetLocalResourceObject("CopyOf").ToString(), oRole.Name);

            if (NodeClicked.Value == "02"){
                tRole.Vendor = 1;                
            }
            else if (NodeClicked.Value == "03"){
                tRole.TPI = 1;
            }

            RadTreeNode newnode = new RadTreeNode();
            newnode.Category = "ROLE";
            newnode.ContextMenuID = RadMenu2.ID;
            newnode.ToolTip = tRole.Name;
            newnode.Text = tRole.Name;
            newnode.Value = tRole.ID.ToString();
            newnode.Attributes.Add("stringID", "ROLE" + tRole.ID.ToString());
            newnode.AllowDrag = false;
            newnode.AllowDrop = false;
            newnode.ImageUrl = String.Format("{0}UserI16.gif", m_strImagePath);
            newnode.AllowEdit = true;
            newnodeParent.Nodes.Add(newnode);            
            newnodeParent.Expanded = true;
            newnodeParent.Selected = false;
            newnode.Selected = true;            
            OnTreeNodeSelectionChanged(new ChangeEventArgs(newnode));
        }
        private void UpdateNodeText(RadTreeNode NodeEdited, string NewText)
        {         
            Role oRole = new Role(System.Convert.ToInt32(NodeEdited.Value), "");
            
            switch (NodeEdited.Category)
            {
                case "ROLE":
                    oRole.Name = NewText;
                    NodeEdited.ToolTip = NewText;
                    NodeEdited.Text = NewText;
                    break;
                case "LOCKED":                    
                    NodeEdited.AllowEdit = false;
                    oRole.Name = NewText;
                    NodeEdited.ToolTip = NewText;
                    NodeEdited.Text = NewText;
                    break;
            }            
        }
        private void DeleteRole(RadTreeNode NodeClicked)
        {
            Roles oRoles = new Roles();
            if (oRoles.isRemoveable(System.Convert.ToInt32(NodeClicked.Value)))
            {
                oRoles.Remove(System.Convert.ToInt32(NodeClicked.Value));
                NodeClicked.Remove();
                RegisterJavaScript("EventManager.RaiseEvent('OnRoleTreeSelectionChange',null); ");
            }
            else
            {
                RegisterJavaScript(String.Format("alert('{0}'); ", GetLocalResourceObject("LabelError").ToString().Replace("'", "\\'")));
            }
        }
        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            InitComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
        }
        #endregion
        private void InitComponent()
        {                       
        }
        protected void RadTreeView1_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            OnTreeNodeSelectionChanged(new ChangeEventArgs(e.Node));
        }
        protected void RadTreeView1_NodeEdit(object sender, RadTreeNodeEditEventArgs e)
        {
            if (e.Text != "" && e.Text != e.Node.Text && e.Node.AllowEdit) // edit right, or a role just added
            {
                UpdateNodeText(e.Node, e.Text.Replace("!", ",")); //Update the Role name
                OnTreeNodeSelectionChanged(new ChangeEventArgs(e.Node)); 
            }
        }
        protected void RadTreeView1_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
        {
            switch (e.MenuItem.Value)
            {
                case "ADDROLE":
                    if (GroupManager.IsEnable(this.UserID, (int)BeldeRen.Function.SetupProjectRolesAndPermissions, (int)BeldeRen.Permisson.Add))
                        AddRole(e.Node);
                    break;
                case "DELETE":
                    if (GroupManager.IsEnable(this.UserID, (int)BeldeRen.Function.SetupProjectRolesAndPermissions, (int)BeldeRen.Permisson.Delete))
                        DeleteRole(e.Node);
                    break;
                case "CREATECOPY":
                    if (GroupManager.IsEnable(this.UserID, (int)BeldeRen.Function.SetupProjectRolesAndPermissions, (int)BeldeRen.Permisson.Add))
                        CreateCopyRole(e.Node);
                    break;
            }
        }
        
    }
}
