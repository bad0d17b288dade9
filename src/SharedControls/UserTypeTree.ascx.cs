/*
 * Builds a Telerik tree of user types under a fixed root with Internal and Vendor category nodes,
 * and turns tree actions into adding, renaming and deleting user types. A host calls Initialize on
 * the first load to build the nodes and both context menus. Later requests arrive either as tree
 * server events (node click, inline edit, context menu) or as a ButtonAction postback carrying a
 * command in the hidden field hdButtonAction. Nodes are found again by their stringID attribute or
 * by their Value, which holds the user type ID. Every add or delete checks the user's rights
 * through GroupManager again before it acts.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using BeldeRen;
using BeldeRen.Utils;

using Telerik.Web.UI;
using System.Collections.Generic;
using BeldeRen.BaseClasses;
namespace SharedControls
{
    public partial class UserTypeTree : BaseUserControl
    {
        #region Variables
        /// <summary>
        /// Lowercase "true"/"false" strings taken from the add and delete rights in Initialize;
        /// they stay "false" until Initialize runs on a first load.
        /// </summary>
        protected string _strAdd = "false";
        protected string _strDelete = "false";
        /// <summary>
        /// Folder for tree icons; Page_Load and Initialize swap in the theme's own folder when a
        /// theme is set, so theme "Blue" resolves icons under
        /// ~/App_Themes/Blue/img/icons/treeicons/.
        /// </summary>
        protected string m_strImagePath = "~/img/icons/treeicons/";
        #endregion

        #region Event Treatments
        /// <summary>
        /// Raised with the clicked node wrapped in ChangeEventArgs each time a node is clicked, so
        /// a host can react to the selection.
        /// </summary>
        public event OnChangeEventHandler TreeNodeSelectionChanged;

        protected virtual void OnTreeNodeSelectionChanged(ChangeEventArgs e)
        {
            // With no handler attached the click is simply ignored.
            if (TreeNodeSelectionChanged != null)
                TreeNodeSelectionChanged(this, e);
        }
        #endregion

        #region Event Handlers
        protected void RadTreeView1_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            OnTreeNodeSelectionChanged(new ChangeEventArgs(e.Node));
        }
        /// <summary>
        /// Page load
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Set Image
            if (Page.Theme != null && Page.Theme != "")
            {
                // Same path choice as in Initialize, but this runs on every request, including
                // postbacks where Initialize skips its work, so nodes added later by AddUserType
                // also get themed icons.
                m_strImagePath = string.Format("~/App_Themes/{0}/img/icons/treeicons/", Page.Theme);
            }
            // Passes the tree's rendered ClientID to the client script, so client code finds this
            // tree even when the control sits inside naming containers.
            RegisterJavaScript(string.Format("InitializeClientControls('{0}');", this.tvwUserType.ClientID));
            this.tvwUserType.Skin = this.Skin(false,false);
            this.RadMenu1.Skin = this.Skin(false,false);
            this.RadMenu2.Skin = this.Skin(false,false);
        }
        protected void RadTreeView1_NodeEdit(object sender, RadTreeNodeEditEventArgs e)
        {
            // Empty or unchanged text is ignored; the '!' to ',' replacement is the same one the
            // UPDATENODE command applies in ButtonAction_Click.
            if (e.Text != "" && e.Text != e.Node.Text)
            {
                this.UpdateNodeText(e.Node, e.Text.Replace("!", ","));
            }
        }

        protected void RadTreeView1_ContextMenuItemClick(object sender, Telerik.Web.UI.RadTreeViewContextMenuEventArgs e)
        {
            RadTreeNode oNode = e.Node;
            // Item Values are the ones set in BuildMenu; "EDIT" falls to default and does nothing
            // here.
            switch (e.MenuItem.Value)
            {
                case "ADDUSERTYPE":
                    AddUserType(oNode);
                    break;

                case "DELETE":
                    DeleteUserType(oNode);
                    break;

                default:
                    break;
            } //Switch
        }


        #endregion
        public void Initialize()
        {
            // Builds only on a first load, so calling this again on a postback does not add a
            // second root or duplicate menu items.
            if (!Page.IsPostBack)
            {
                if (Page.Theme != null && Page.Theme != "")
                {
                    m_strImagePath = string.Format("~/App_Themes/{0}/img/icons/treeicons/", Page.Theme);
                }
                UserTypeList utl = new UserTypeList();
                RadTreeNode root = new RadTreeNode();
                root.Text = GetLocalResourceObject("LabelUserTypes").ToString();
                // Value "0" marks the root and the category nodes use "01" and "02"; AddUserType
                // reads "02" to mark a new type as a vendor type.
                root.Value = "0";
                root.ImageUrl = string.Format("{0}/UserI16.gif", m_strImagePath);
                root.ExpandedImageUrl = "";
                root.AllowEdit = false;
                root.AllowDrag = false;
                root.AllowDrop = false;
                root.CssClass = "elreNo_RootTreeNode";
                root.HoveredCssClass = "elreNo_RootTreeNodeOver";
                root.SelectedCssClass = "elreNo_RootTreeNodeSelect";
                root.Category = "ROOT";
                root.Expanded = true;
                root.EnableContextMenu = false;

                RadTreeNode oInternal = new RadTreeNode();
                oInternal.Text = GetLocalResourceObject("LabelInternalUser").ToString();
                // stringID is the key GetNodeByAttribute searches on; client commands name nodes
                // by it, such as INTERNAL or USERTYPE7.
                oInternal.Attributes.Add("stringID", "INTERNAL");
                oInternal.Value = "01";
                oInternal.ImageUrl = string.Format("{0}/UserI16.gif", m_strImagePath);
                oInternal.ExpandedImageUrl = "";
                oInternal.AllowEdit = false;
                oInternal.AllowDrag = false;
                oInternal.AllowDrop = false;
                oInternal.Category = "CATTYPE";
                oInternal.ContextMenuID = RadMenu1.ID;


                RadTreeNode oExternal = new RadTreeNode();
                oExternal.Text = GetLocalResourceObject("LabelVendorUser").ToString();
                oExternal.Attributes.Add("stringID", "VENDOR");
                oExternal.Value = "02";
                oExternal.ImageUrl = string.Format("{0}/UserI16.gif", m_strImagePath);
                oExternal.ExpandedImageUrl = "";
                oExternal.AllowEdit = false;
                oExternal.AllowDrag = false;
                oExternal.AllowDrop = false;
                oExternal.Category = "CATTYPE";
                oExternal.ContextMenuID = RadMenu1.ID;

                // Internal / External can only add / edit / delete when user right authorized
                // Check User Right
                bool bEnableRead = GroupManager.IsEnable(UserID, (int)Function.AM_UsTy_ViewLimitName, (int)Permisson.Read);
                // Add uses Write, inline edit of user type nodes uses the Delete permission, and
                // delete uses ExecuteOrApprove; BuildMenu, AddUserType and DeleteUserType use the
                // same mapping.
                bool bEnableADD = GroupManager.IsEnable(UserID, (int)Function.AM_UsTy_ViewLimitName, (int)Permisson.Write);
                bool bEnableEdit = GroupManager.IsEnable(UserID, (int)Function.AM_UsTy_ViewLimitName, (int)Permisson.Delete);
                bool bEnableDelete = GroupManager.IsEnable(UserID, (int)Function.AM_UsTy_ViewLimitName, (int)Permisson.ExecuteOrApprove);

                // Without read rights the category nodes are never attached, so the user types
                // placed under them below are built but not shown and only the root appears.
                if (bEnableRead)
                {
                    root.Nodes.Add(oInternal);
                    root.Nodes.Add(oExternal);
                }

                _strAdd = bEnableADD.ToString().ToLower();
                _strDelete = bEnableDelete.ToString().ToLower();
                // Each type goes under a category by its TPI and Vendor flags: 0/0 internal, 0/1
                // vendor, 1/0 skipped; any other pair, such as 1/1, aborts the whole build with an
                // exception.
                foreach (UserType oUserType in utl)
                {

                    RadTreeNode oNode = new RadTreeNode();
                    oNode.Category = "USERTYPE";
                    oNode.ContextMenuID = RadMenu2.ID;
                    oNode.Text = oUserType.Name;
                    oNode.Value = oUserType.ID.ToString();
                    oNode.Attributes.Add("stringID", "USERTYPE" + oUserType.ID.ToString());
                    oNode.ImageUrl = string.Format("{0}/UserI16.gif", m_strImagePath);
                    // UpdateNodeText checks only this flag, so it is what gates inline renaming of
                    // existing types.
                    oNode.AllowEdit = bEnableEdit;
                    oNode.AllowDrag = false;
                    oNode.AllowDrop = true;
                    if (oUserType.TPI == 0 && oUserType.Vendor == 0)
                    {
                        if (oUserType.ID != 1) // super user is not allow to view
                            oInternal.Nodes.Add(oNode);
                    }
                    else if (oUserType.TPI == 0 && oUserType.Vendor == 1)
                    {
                        oExternal.Nodes.Add(oNode);
                    }
                    else if (oUserType.TPI == 1 && oUserType.Vendor == 0)
                    {
                        // TPI user types are not listed
                    }
                    else
                    {
                        throw new Exception(GetLocalResourceObject("LabelUserTypeIncorrect").ToString());
                    }
                }
                tvwUserType.Nodes.Add(root);
                // Runs once, inside the first-load guard, because BuildMenu only appends items.
                BuildMenu();
            }
        }

        /// <summary>
        /// Fills RadMenu1 (category nodes) with an add item and RadMenu2 (user type nodes) with an
        /// optional edit item and a delete item. Items are only appended and are addressed by index
        /// right after they are added, so this must run once on empty menus.
        /// </summary>
        private void BuildMenu()
        {
            RadMenu1.Items.Add(new RadMenuItem(GetLocalResourceObject("LabelAddUserType").ToString()));
            // Index 0 is correct only because the menu was empty before this call.
            RadMenu1.Items[0].Value = "ADDUSERTYPE";
            RadMenu1.Items[0].ImageUrl = String.Format("~/App_Themes/{0}/img/icons/treeicons/UserI16.gif", Page.Theme);
            // Enable or disable to add
            bool bEnableADD = GroupManager.IsEnable(UserID, (int)Function.AM_UsTy_ViewLimitName, (int)Permisson.Write);
            RadMenu1.Items[0].Enabled = bEnableADD;

            // The edit item is added only when the product is not "elreNo"; otherwise RadMenu2
            // holds just Delete, which is why its items are addressed by Count - 1 and not by a
            // fixed index.
            if (Globals.GetProduct != "elreNo")
            {
                RadMenu2.Items.Add(new RadMenuItem(GetLocalResourceObject("LabelEdit").ToString()));
                RadMenu2.Items[RadMenu2.Items.Count - 1].Value = "EDIT";
                RadMenu2.Items[RadMenu2.Items.Count - 1].ImageUrl = String.Format("~/App_Themes/{0}/img/icons/treeicons/edit16.gif", Page.Theme);
                // Enable or disable to edit
                bool bEnableEdit = GroupManager.IsEnable(UserID, (int)Function.AM_UsTy_ViewLimitName, (int)Permisson.Delete);
                RadMenu2.Items[RadMenu2.Items.Count - 1].Enabled = bEnableEdit;
            }

            RadMenu2.Items.Add(new RadMenuItem(GetLocalResourceObject("LabelDelete").ToString()));
            RadMenu2.Items[RadMenu2.Items.Count - 1].Value = "DELETE";
            RadMenu2.Items[RadMenu2.Items.Count - 1].ImageUrl = String.Format("~/App_Themes/{0}/img/icons/treeicons/delete16.gif", Page.Theme);
            // Enable or disable to delete
            bool bEnableDelete = GroupManager.IsEnable(UserID, (int)Function.AM_UsTy_ViewLimitName, (int)Permisson.ExecuteOrApprove);
            RadMenu2.Items[RadMenu2.Items.Count - 1].Enabled = bEnableDelete;
        }
        #region Web Form Designer generated code
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitComponent()
        {
        }
        #endregion
        private void InitializeComponent()
        {
        }

        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            // The hidden field holds ACTION|PARAMS, where PARAMS is a comma list whose first entry
            // is a stringID. For example UPDATENODE|USERTYPE7,Buyers!EU yields action UPDATENODE,
            // node USERTYPE7 and text "Buyers,EU". A value without '|' makes arrItem[1] throw, and
            // UPDATENODE needs a second comma entry.
            string strTmp = hdButtonAction.Value;
            // e.g. INSERT|
            string[] arrItem = strTmp.Split('|');
            string strPara = arrItem[1];
            // e.g. INTERNAL,abc
            string[] arrPara = strPara.Split(',');
            string strAction = arrItem[0];

            // Null when no node carries that stringID; ADDUSERTYPE, UPDATENODE and DELETE need a
            // found node, while CLEARNODE and UNSELECTEDNODE do not use it.
            RadTreeNode oNodeClicked = this.GetNodeByAttribute(tvwUserType, "stringID", arrPara[0]);
            switch (strAction)
            {
                case "ADDUSERTYPE":
                    AddUserType(oNodeClicked);
                    break;

                case "UPDATENODE":
                    this.UpdateNodeText(oNodeClicked, arrPara[1].Replace("!", ","));
                    break;

                case "DELETE":
                    DeleteUserType(oNodeClicked);
                    break;

                case "EDIT":
                    break;

                case "CLEARNODE":
                    tvwUserType.UnselectAllNodes();
                    break;

                case "UNSELECTEDNODE":
                    if (tvwUserType.SelectedNode != null)
                    {
                        tvwUserType.SelectedNode.Selected = false;
                    }
                    break;
                default:
                    break;
            }
        }

        #region Methods

        /// <summary>
        /// Scans every node in the tree and returns the first whose attribute equals strValue, or
        /// null; duplicate stringIDs resolve to whichever comes first in GetAllNodes order.
        /// </summary>
        private RadTreeNode GetNodeByAttribute(RadTreeView radTree, string strAttribute, string strValue)
        {
            foreach (RadTreeNode node in radTree.GetAllNodes())
            {
                if (node.Attributes[strAttribute] == strValue)
                    return node;
            }
            return null;
        }

        //
        // UAC & Role Management Methods
        //
        private void AddUserType(RadTreeNode NodeClicked)
        {
            // Rights are checked again here because this method is reached both from the context
            // menu and from the hidden-field command.
            if (!GroupManager.IsEnable(UserID, (int)Function.AM_UsTy_ViewLimitName, (int)Permisson.Write))
                return;
            UserTypeList utl = new UserTypeList();
            // utl.Add() supplies the new type and its ID, which the node's Value and stringID
            // reuse so that later rename and delete calls can find it.
            UserType oUserType = utl.Add();
            oUserType.Name = GetLocalResourceObject("LabelNewUserType").ToString();
            // The clicked node's Value picks the kind: "02" (Vendor category) sets Vendor to 1,
            // "03" sets TPI to 1, and anything else, such as "01", sets Vendor to 0.
            if (NodeClicked.Value == "02")
                oUserType.Vendor = 1;
            else if (NodeClicked.Value == "03")
                oUserType.TPI = 1;
            else
                oUserType.Vendor = 0;
            RadTreeNode oNode = new RadTreeNode();
            oNode.Category = "USERTYPE";
            oNode.ContextMenuID = RadMenu2.ID;
            oNode.ToolTip = oUserType.Name;
            oNode.Text = oUserType.Name;
            oNode.Value = oUserType.ID.ToString();
            oNode.Attributes.Add("stringID", "USERTYPE" + oUserType.ID.ToString());
            oNode.AllowDrag = false;
            oNode.AllowDrop = false;
            oNode.ImageUrl = string.Format("{0}/UserI16.gif", m_strImagePath);
            // Editable whatever the edit right, so a just-added type can be renamed at once.
            oNode.AllowEdit = true;
            NodeClicked.Nodes.Add(oNode);
            NodeClicked.Expanded = true;
            // Selection moves from the parent to the new node.
            NodeClicked.Selected = false;
            oNode.Selected = true;
        }

        private void UpdateNodeText(RadTreeNode NodeEdited, string NewText)
        {
            if (!NodeEdited.AllowEdit) // edit right, or a user type just added
                return;
            UserType oUserType;
            switch (NodeEdited.Category)
            {
                case "USERTYPE":
                    // Only USERTYPE nodes are renamed. The node's Value is parsed as the user type
                    // ID, so a non-numeric Value makes Convert.ToInt32 throw; the new name is set
                    // on that UserType and copied to the node's text and tooltip.
                    oUserType = new UserType(System.Convert.ToInt32(NodeEdited.Value), "");
                    oUserType.Name = NewText;
                    NodeEdited.ToolTip = NewText;
                    NodeEdited.Text = NewText;
                    break;

                default:
                    // Not allow
                    break;
            }
        }

        private void DeleteUserType(RadTreeNode NodeClicked)
        {
            if (!GroupManager.IsEnable(UserID, (int)Function.AM_UsTy_ViewLimitName, (int)Permisson.ExecuteOrApprove))
                return;
            UserTypeList utl = new UserTypeList();
            // The node is removed from the tree only when utl.Remove reports success for the ID in
            // its Value; otherwise an alert shows and the tree is left as it was.
            if (utl.Remove(System.Convert.ToInt32(NodeClicked.Value)))
            {
                NodeClicked.Remove();
            }
            else
            {
                Alert(GetLocalResourceObject("LabelDeleteError").ToString());
            }
        }
        #endregion
    }
}
