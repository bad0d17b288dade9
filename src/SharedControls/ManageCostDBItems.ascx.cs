/*
 * Builds and edits a three-level tree of locations, the equipment linked to each location, and the
 * cost items linked to each equipment, in a Telerik RadTreeView. The tree and the four context
 * menus are built only when Initialize runs. CheckPermission writes the user's Add/Edit/Delete
 * rights into hidden inputs, and the node builders read hdEdit from there, so Initialize calls it
 * first. Context-menu clicks, the hidden ButtonAction post, node clicks and inline edits then
 * change the business lists and patch the matching tree nodes in place. Each node is found again
 * by a "stringID" attribute: a type prefix followed by the record ID.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Telerik.Web.UI;
using BeldeRen;
using BeldeRen.BaseClasses;

namespace SharedControls
{
    public partial class ManageCostDBItems : BaseUserControl
    {
        /// <summary>
        /// Icon folder used by the bulk tree builders. Initialize replaces it with the theme's own
        /// treeicons folder when the page has a theme; otherwise this default is kept.
        /// </summary>
        protected string m_strImagePath = "~/img/icons/treeicons/";

        protected void Page_Load( object sender, EventArgs e )
        {
            // The parameter list is bound and the edit panel hidden only on the first request. On
            // postbacks the dropdown keeps its items through view state, and the event handlers
            // set the panel's visibility.
            if ( !this.Page.IsPostBack )
            {
                PanelEditProperties.Visible = false;
                BindParameterList();  
            }

            // The skins are set on every request, including postbacks, so the tree and all four
            // menus always share one skin from base.Skin.
            TreeView1.Skin
                = CT.Skin
                = CL.Skin
                = CE.Skin
                = CI.Skin
                = base.Skin( false, false ); ;
        }

        private void BindParameterList()
        {
            // The data source is assigned before sorting, but nothing is read until DataBind, so
            // the dropdown gets the items already sorted by Name.
            ItemParameterList list = new ItemParameterList();
            DropDownListParameter.DataSource = list;
            DropDownListParameter.DataValueField = "ID";
            DropDownListParameter.DataTextField = "Name";
            list.SortField = "Name";
            list.Sort();
            DropDownListParameter.DataBind();
            // The placeholder is inserted after DataBind because binding rebuilds the item list.
            // Its value "0" is also what TreeView1_NodeClick selects when an equipment's parameter
            // value is 0.
            DropDownListParameter.Items.Insert( 0,
                new ListItem( GetLocalResourceObject( "SelectParameter" ), "0" ) );
        }
        
        public void Initialize()
        {
            CT.Skin = base.Skin( false, false );
            CL.Skin = base.Skin( false, false );
            CE.Skin = base.Skin( false, false );
            CI.Skin = base.Skin( false, false );
            
            // Icons then resolve inside the active theme, e.g. theme "Blue" gives
            // "~/App_Themes/Blue/img/icons/treeicons/".
            if ( Page.Theme != null && Page.Theme != "" )
                m_strImagePath = string.Format( "~/App_Themes/{0}/img/icons/treeicons/", this.Page.Theme );

            // This must run before BuildTree: every node sets AllowEdit with
            // Convert.ToBoolean(hdEdit.Value), and that call accepts only the "true"/"false"
            // strings written here.
            CheckPermission();

            // A UserID of 0 or a missing View right leaves the tree and the menus unbuilt and
            // empty.
            if ( base.UserID != 0 && GroupManager.IsEnable( UserID, Function.ManageCostDBItems, Permisson.View ) )
            {
                // Build the tree
                BuildTree();
                // Build the context menus...
                BuildContextMenus();
            }
        }

        #region Menu And TreeView Methods...
        protected void CheckPermission()
        {
            GroupManager.IsEnable( UserID, Function.ManageCostDBItems, Permisson.View );
            bool canAdd = GroupManager.IsEnable( UserID, Function.ManageCostDBItems, Permisson.Add );
            bool canEdit = GroupManager.IsEnable( UserID, Function.ManageCostDBItems, Permisson.Edit );
            bool canDelete = GroupManager.IsEnable( UserID, Function.ManageCostDBItems, Permisson.Delete );

            // bool.ToString gives "True"/"False", and lowering it gives "true"/"false".
            // Convert.ToBoolean on the server can parse that form back, and client script can
            // compare it directly.
            hdAdd.Value = canAdd.ToString().ToLower();
            hdEdit.Value = canEdit.ToString().ToLower();
            hdDelete.Value = canDelete.ToString().ToLower();
        }

        protected void ButtonAction_Click( object sender, EventArgs e )
        {
            try
            {
                // The hidden field is expected to hold "ACTION|id", e.g. "DELETEITEM|42". A value
                // with no '|' makes Action[1] throw; the catch below takes it and the handler ends
                // with nothing changed.
                string val = hdButtonAction.Value;

                string[] Action = val.Split( '|' );
                
                string[] ids = Action[ 1 ].Split( ',' );

                string strAction = Action[ 0 ];
                // Delete rights are checked here again on the server, so the posted action is
                // refused for users without Delete whatever the client sent.
                if ( strAction.StartsWith( "DELETE" ) && !GroupManager.IsEnable( UserID, Function.ManageCostDBItems, Permisson.Delete ) )
                    return;
                RadTreeNode oNode = null;
                switch ( strAction )
                {
                    case "UPDATENODE":
                        break;
                    case "DELETEITEM":
                        // Nodes are found by their stringID attribute, not their Value, because
                        // Values repeat across levels. For "DELETEITEM|42" the lookup is
                        // "COSTITEM42". An ID with no node in the tree is ignored.
                        oNode = TreeView1.FindNodeByAttribute( "stringID",
                            string.Format( "COSTITEM{0}", Action[ 1 ] ) );

                        if ( oNode != null )
                            DeleteCostItem( oNode, true );
                        break;
                    case "DELETEEQUIPMENT":
                        oNode = TreeView1.FindNodeByAttribute( "stringID",
                            string.Format( "COSTEQUIPMENT{0}", Action[ 1 ] ) );
                        
                        if ( oNode != null )
                            DeleteEquipment( oNode, true );
                        break;
                    case "DELETELOCATION":
                        oNode = TreeView1.FindNodeByAttribute( "stringID",
                            string.Format( "LOCATION{0}", Action[ 1 ] ) );
                        
                        if ( oNode != null )
                            DeleteLocation( oNode, true );
                        break;

                    default:
                        break;
                }           
            }
            catch {}
        }

        // Helper method...
        private RadTreeNode GetNodeByAttribute( RadTreeView radTree, string strAttribute, string strValue )
        {
            // Linear scan over every node at every depth. It returns the first node whose
            // attribute equals strValue exactly, or null when none match.
            foreach ( RadTreeNode item in radTree.GetAllNodes() )
            {
                if ( item.Attributes[ strAttribute ] == strValue ) return item;
            }
            return null;
        }

        private void BuildTree()
        {
            // Clearing first lets BuildTree run again without duplicating the root.
            TreeView1.Nodes.Clear();
            // Root Node...
            RadTreeNode RootNode = new RadTreeNode();
            // The root's stringID and Value are both "0". NodeExpandAll treats Value "0" as the
            // root.
            RootNode.Attributes.Add( "stringID", "0" );
            RootNode.AllowEdit = false;
            RootNode.Text = GetLocalResourceObject( "RootNodeText" );
            RootNode.Value = "0";
            RootNode.Expanded = true;
            RootNode.ExpandMode = TreeNodeExpandMode.ClientSide;
            RootNode.Category = "CostItemTree";
            RootNode.ContextMenuID = "CT";
            RootNode.AllowDrag = false;
            RootNode.AllowDrop = false;
            TreeView1.Nodes.Insert( 0, RootNode );
            // This overload passes LoadRecursive false. Even so, AddEquipments still loads every
            // equipment and cost item, so the whole tree is built eagerly and only the Expanded
            // flags differ.
            AddLocations( RootNode );            
        }

        private void AddLocations( RadTreeNode ParentNode )
        {
            AddLocations( ParentNode, false );
        }
        private void AddLocations( RadTreeNode ParentNode, bool LoadRecursive )
        {
            // Existing children are cleared so that NodeExpandAll can rebuild a branch in place
            // without duplicates.
            ParentNode.Nodes.Clear();
            // Create a collection of Locations...
            LocationList LocationCollection = new LocationList();
            LocationCollection.SortField = "Name";
            LocationCollection.SortOrder = BeldeRen.SortOrder.ASC;
            LocationCollection.Sort();
            foreach ( Location item in LocationCollection )
            {
                RadTreeNode oNode = new RadTreeNode();
                // For a location with ID 7 this gives stringID "LOCATION7", the key
                // ButtonAction_Click searches for with DELETELOCATION.
                oNode.Attributes.Add( "stringID", "LOCATION" + item.ID.ToString() );
                oNode.Text = item.Name;
                oNode.ToolTip = item.Name;
                oNode.Value = item.ID.ToString();
                oNode.AllowDrag = false;
                oNode.AllowDrop = false;
                oNode.ImageUrl = string.Format( "{0}CostDBLocation.gif", m_strImagePath );
                oNode.Category = "CostItemTree_Location";
                oNode.ContextMenuID = "CL";
                oNode.AllowEdit = Convert.ToBoolean( hdEdit.Value );
                ParentNode.Nodes.Add( oNode );

                // With LoadRecursive each location is opened and its equipment loaded the same
                // way. Without it the equipment is still loaded, but the location stays collapsed.
                if ( LoadRecursive )
                {
                    oNode.Expanded = true;
                    AddEquipments( oNode, true, item );
                }
                else
                {
                    AddEquipments( oNode, item );
                }
            }
        }
        private void AddEquipments( RadTreeNode ParentNode, Location oLocation )
        {
            AddEquipments( ParentNode, false, oLocation );
        }
        private void AddEquipments( RadTreeNode ParentNode, bool LoadRecursive, Location oLocation )
        {
            ParentNode.Nodes.Clear();
            // Create a collection of Equipments...
            CostEquipmentList EquipmentCollection = oLocation.LinkedCostEquipments;
            EquipmentCollection.SortField = "Name";
            EquipmentCollection.SortOrder = BeldeRen.SortOrder.ASC;
            EquipmentCollection.Sort();
            foreach ( CostEquipment item in EquipmentCollection )
            {
                RadTreeNode oNode = new RadTreeNode();
                oNode.Attributes.Add( "stringID", "COSTEQUIPMENT" + item.ID.ToString() );
                oNode.Text = item.Name;
                oNode.ToolTip = item.Name;
                oNode.Value = item.ID.ToString();
                oNode.AllowDrag = false;
                oNode.AllowDrop = false;
                oNode.ImageUrl = string.Format( "{0}CostDBEquipment.gif", m_strImagePath );
                oNode.Category = "CostItemTree_Equipment";
                oNode.ContextMenuID = "CE";
                oNode.AllowEdit = Convert.ToBoolean( hdEdit.Value );
                ParentNode.Nodes.Add( oNode );

                // LoadRecursive only decides whether the equipment node opens. Its cost items are
                // loaded either way.
                if ( LoadRecursive )
                {
                    oNode.Expanded = true;
                }

                // This always passes true for cost items. LoadRecursive is not read inside
                // AddCostItems, so the value has no effect on the result.
                AddCostItems( oNode, true, item );
            }
            
        }
        private void AddCostItems( RadTreeNode ParentNode, CostEquipment equipment )
        {
            AddCostItems( ParentNode, false, equipment );
        }
        private void AddCostItems( RadTreeNode ParentNode, bool LoadRecursive, CostEquipment oEquipment )
        {
            ParentNode.Nodes.Clear();
            // Create a Collection of CostItems...
            CostItemList ItemCollection = oEquipment.LinkedCostItemList;
            foreach ( CostItem item in ItemCollection )
            {
                RadTreeNode oNode = new RadTreeNode();
                oNode.Attributes.Add( "stringID", "COSTITEM" + item.ID.ToString() );
                oNode.Text = item.Name;
                oNode.ToolTip = item.Name;
                oNode.AllowDrag = false;
                oNode.AllowDrop = false;
                oNode.AllowEdit = Convert.ToBoolean( hdEdit.Value );
                oNode.ImageUrl = string.Format( "{0}costitem.gif", m_strImagePath );
                oNode.Category = "CostItemTree_CostItem";
                oNode.ContextMenuID = "CI";
                oNode.Value = item.ID.ToString(); ;
                ParentNode.Nodes.Add( oNode );
            }
        }
        private void BuildContextMenus()
        {
            // The Build methods address items by index 0 and 1, so each menu must be empty before
            // they run. Calling a Build method alone on a filled menu would set the properties of
            // older items.
            CT.Items.Clear();
            CL.Items.Clear();
            CE.Items.Clear();
            CI.Items.Clear();

            BuildCT();
            BuildCL();
            BuildCE();
            BuildCI();
        }

        // Context Menu T - Root Node...
        public void BuildCT()
        {
            CT.Items.Add( new RadMenuItem( GetLocalResourceObject( "AddNewLocation" ).ToString() ) );
            CT.Items[ 0 ].Value = "ADDLOCATION";
            // The Enabled flag only affects the menu's display. TreeView1_ContextMenuItemClick
            // checks the Add right again when the item is posted.
            CT.Items[ 0 ].Enabled = GroupManager.IsEnable( UserID,  Function.ManageCostDBItems, Permisson.Add ); ;
            CT.Items[ 0 ].ImageUrl = string.Format( "~/App_Themes/{0}/img/icons/treeicons/addlocation.gif", this.Page.Theme );
            CT.Items.Add( new RadMenuItem( GetLocalResourceObject( "ExpandAll" ).ToString() ) );
            // EXPANDALL has no Enabled setting and no permission check in the click handler, so
            // every user with the menu can use it.
            CT.Items[ 1 ].Value = "EXPANDALL";
            CT.Items[ 1 ].ImageUrl = string.Format( "~/App_Themes/{0}/img/icons/treeicons/expandall.gif", this.Page.Theme );
        }

        // Context Menu L - Locations...
        public void BuildCL()
        {
            CL.Items.Add( new RadMenuItem( GetLocalResourceObject( "AddNewEquipment" ).ToString() ) );
            CL.Items[ 0 ].Value = "ADDEQUIPMENT";
            CL.Items[ 0 ].Enabled = GroupManager.IsEnable( UserID, Function.ManageCostDBItems, Permisson.Add ); ;
            CL.Items[ 0 ].ImageUrl = string.Format( "~/App_Themes/{0}/img/icons/treeicons/addcostequipment.gif", this.Page.Theme );
            CL.Items.Add( new RadMenuItem( GetLocalResourceObject( "DeleteLocation" ).ToString() ) );
            CL.Items[ 1 ].Value = "DELETELOCATION";
            CL.Items[ 1 ].Enabled = GroupManager.IsEnable( UserID, Function.ManageCostDBItems, Permisson.Delete ); ;
            CL.Items[ 1 ].ImageUrl = string.Format( "~/App_Themes/{0}/img/icons/treeicons/trash.gif", this.Page.Theme );
        }
        // Context Menu E - Equipments...
        public void BuildCE()
        {
            CE.Items.Add( new RadMenuItem( GetLocalResourceObject( "AddNewItem" ).ToString() ) );
            CE.Items[ 0 ].Value = "ADDITEM";
            CE.Items[ 0 ].Enabled = GroupManager.IsEnable( UserID, Function.ManageCostDBItems, Permisson.Add ); ;
            CE.Items[ 0 ].ImageUrl = string.Format( "~/App_Themes/{0}/img/icons/treeicons/addcostitem.gif", this.Page.Theme );
            CE.Items.Add( new RadMenuItem( GetLocalResourceObject( "DeleteEquipment" ).ToString() ) );
            CE.Items[ 1 ].Value = "DELETEEQUIPMENT";
            CE.Items[ 1 ].Enabled = GroupManager.IsEnable( UserID, Function.ManageCostDBItems, Permisson.Delete ); ;
            CE.Items[ 1 ].ImageUrl = string.Format( "~/App_Themes/{0}/img/icons/treeicons/trash.gif", this.Page.Theme );
        }
        // Context Menu I - Items...
        public void BuildCI()
        {
            CI.Items.Add( new RadMenuItem( GetLocalResourceObject( "DeleteItem" ).ToString() ) );
            CI.Items[ 0 ].Value = "DELETEITEM";
            CI.Items[ 0 ].Enabled = GroupManager.IsEnable( UserID, Function.ManageCostDBItems, Permisson.Delete ); ;
            CI.Items[ 0 ].ImageUrl = string.Format( "~/App_Themes/{0}/img/icons/treeicons/trash.gif", this.Page.Theme );
        }

        private void NodeExpandAll( RadTreeNode ParentNode )
        {
            PanelEditProperties.Visible = false;
            // The root is recognised by its Value "0". The whole tree is rebuilt below it with
            // every location and equipment opened.
            if ( ParentNode.Value == "0" )
            {
                RadTreeNode oInitialNode = TreeView1.FindNodeByValue( "0" );
                AddLocations( oInitialNode, true );
                ParentNode.Expanded = true;
                return;
            }
            switch ( ParentNode.Category )
            {
                case "CostItemTree_Location":
                    // A Location is built from the node's ID and an empty string so that
                    // AddEquipments can read its linked equipment. Equipment nodes are handled the
                    // same way with CostEquipment.
                    Location oL = new Location( Convert.ToInt32( ParentNode.Value ), "" );
                    AddEquipments( ParentNode, true, oL );
                    break;
                case "CostItemTree_Equipment":
                    CostEquipment oE = new CostEquipment( Convert.ToInt32( ParentNode.Value ), "" );
                    AddCostItems( ParentNode, true, oE );
                    break;
                default:
                    break;
            }
            ParentNode.Expanded = true;
        }

        private void AddEquipment( RadTreeNode NodeClicked, int iLocationID )
        {
            // list.Add() returns the new equipment; its ID and Name label the new node, e.g. ID 15
            // gives stringID "COSTEQUIPMENT15".
            CostEquipmentList list = new CostEquipmentList( iLocationID, false );
            CostEquipment oCompleteEquip = list.Add();
            RadTreeNode oNode = new RadTreeNode();
            oNode.Attributes.Add( "stringID", "COSTEQUIPMENT" + oCompleteEquip.ID.ToString() );
            oNode.Text = oCompleteEquip.Name;
            oNode.ToolTip = oCompleteEquip.Name;
            oNode.Value = oCompleteEquip.ID.ToString();
            oNode.AllowDrag = false;
            oNode.AllowDrop = false;
            oNode.ImageUrl = string.Format( "~/App_Themes/{0}/img/icons/treeicons/CostDBEquipment.gif", this.Page.Theme );
            oNode.Category = "CostItemTree_Equipment";
            oNode.ContextMenuID = "CE";
            oNode.AllowEdit = Convert.ToBoolean( hdEdit.Value );
            NodeClicked.Nodes.Add( oNode );
            NodeClicked.Selected = false;
            NodeClicked.Expanded = true;
            // The new equipment becomes the selected node and the properties panel is shown. This
            // matches TreeView1_NodeClick, which shows the panel only for equipment nodes.
            oNode.Selected = true;
            PanelEditProperties.Visible = true;
        }
        private void AddLocation( RadTreeNode NodeClicked )
        {
            PanelEditProperties.Visible = false;
            LocationList o = new LocationList();
            // The node is added only when Add returns a location; a null result leaves the tree as
            // it was.
            Location oComplete = o.Add();
            if ( oComplete != null )
            {
                RadTreeNode oNode = new RadTreeNode();
                oNode.Attributes.Add( "stringID", "LOCATION" + oComplete.ID.ToString() );
                oNode.Text = oComplete.Name;
                oNode.ToolTip = oComplete.Name;
                oNode.Value = oComplete.ID.ToString();
                oNode.AllowDrag = false;
                oNode.AllowDrop = false;
                oNode.ImageUrl = string.Format( "~/App_Themes/{0}/img/icons/treeicons/CostDBLocation.gif", this.Page.Theme );
                oNode.Category = "CostItemTree_Location";
                oNode.ContextMenuID = "CL";
                oNode.AllowEdit = Convert.ToBoolean( hdEdit.Value );
                NodeClicked.Nodes.Add( oNode );
                NodeClicked.Selected = false;
                NodeClicked.Expanded = true;
                oNode.Selected = true;
            }
        }
        private void AddCostItem( RadTreeNode NodeClicked, int iEquipmentID )
        {
            PanelEditProperties.Visible = false;
            CostEquipment oE = new CostEquipment( iEquipmentID, "" );
            // Check if we need to expand the list...
            if ( !NodeClicked.Expanded )
            {
                AddCostItems( NodeClicked, oE );
                NodeClicked.Expanded = true;
            }            
            CostItemList list = new CostItemList( iEquipmentID, false );
            CostItem oComplete = list.Add();
            RadTreeNode oNode = new RadTreeNode();
            oNode.Attributes.Add( "stringID", "COSTITEM" + oComplete.ID.ToString() );
            oNode.Text = oComplete.Name;
            oNode.ToolTip = oComplete.Name;
            oNode.AllowDrag = false;
            oNode.AllowDrop = false;
            oNode.ImageUrl = string.Format( "~/App_Themes/{0}/img/icons/treeicons/costitem.gif", this.Page.Theme );
            oNode.Category = "CostItemTree_CostItem";
            oNode.ContextMenuID = "CI";
            oNode.Value = oComplete.ID.ToString();
            NodeClicked.Nodes.Add( oNode );
            NodeClicked.Expanded = true;
            NodeClicked.Selected = false;
            oNode.Selected = true;
        }

        private void DeleteLocation( RadTreeNode NodeClicked, bool bUnlink )
        {
            PanelEditProperties.Visible = false;
            LocationList list = new LocationList( false );
            // Remove reports success as a bool. On failure the node stays in the tree and the user
            // gets a localized alert.
            bool bSuccess = list.Remove( Convert.ToInt32( NodeClicked.Value ), bUnlink );
            if ( bSuccess )
            {

                // The parent is read before Remove because the removed node no longer leads back
                // to it.
                RadTreeNode Parentnode = NodeClicked.ParentNode;

                NodeClicked.Remove();

                // Once its last child is removed the parent is collapsed, so it does not show as
                // open with nothing under it.
                if ( Parentnode.Nodes.Count == 0 )
                {
                    Parentnode.Expanded = false;                    
                }
            }
            else
            {   
                Alert( GetLocalResourceObject( "LocationCannotDelete" ).ToString() );
            }
        }
        private void DeleteEquipment( RadTreeNode NodeClicked, bool bUnlink )
        {
            PanelEditProperties.Visible = false;
            CostEquipmentList list = new CostEquipmentList( false );
            bool bSuccess = list.Remove( Convert.ToInt32( NodeClicked.Value ), bUnlink );
            if ( bSuccess )
            {

                RadTreeNode Parentnode = NodeClicked.ParentNode;

                NodeClicked.Remove();

                if ( Parentnode.Nodes.Count == 0 )
                {
                    Parentnode.Expanded = false;                     
                }
            }
            else
            {   
                Alert( GetLocalResourceObject( "EquipmentCannotDelete" ).ToString() );
            }
        }
        private void DeleteCostItem( RadTreeNode NodeClicked, bool bUnlink )
        {
            PanelEditProperties.Visible = false;
            CostItemList list = new CostItemList( false );
            bool bSuccess = list.Remove( Convert.ToInt32( NodeClicked.Value ), bUnlink );
            if ( bSuccess )
            {
                
                RadTreeNode Parentnode = NodeClicked.ParentNode;
                NodeClicked.Remove();
                if ( Parentnode.Nodes.Count == 0 )
                {
                    Parentnode.Expanded = false;                   
                }
            }
            else
            {
                Alert( GetLocalResourceObject( "CostItemCannotDelete" ).ToString() );
                // Only when UserID is 1, a client call to CostDBItem.ConfirmUnlinkAndDelete is
                // added with the item's ID as its third argument, e.g.
                // "CostDBItem.ConfirmUnlinkAndDelete(0,0,42);".
                if ( UserID == 1 )
                {
                    string strRegisterJS = string.Format(
                        "CostDBItem.ConfirmUnlinkAndDelete(0,0,{0});",
                        NodeClicked.Value );
                    base.RegisterJavaScript( strRegisterJS );
                }
            }
        }
        #endregion

        protected void TreeView1_ContextMenuItemClick( object sender, RadTreeViewContextMenuEventArgs e )
        {
            PanelEditProperties.Visible = false;
            RadTreeNode oNodeClicked = e.Node;
            if ( oNodeClicked == null ) return;
            // A null menu value becomes "" so StartsWith cannot throw. Such a value matches no
            // case below.
            string strMenuValue = e.MenuItem.Value ?? "";
            // The ADD and DELETE prefixes cover all add and delete commands, so rights are checked
            // on the server whatever the menu item's Enabled flag was.
            if ( strMenuValue.StartsWith( "ADD" ) && !GroupManager.IsEnable( UserID, Function.ManageCostDBItems, Permisson.Add ) ) return;
            if ( strMenuValue.StartsWith( "DELETE" ) && !GroupManager.IsEnable( UserID, Function.ManageCostDBItems, Permisson.Delete ) ) return;
            switch ( e.MenuItem.Value )
            {                
                case "EXPANDALL":
                    NodeExpandAll( oNodeClicked );
                    break;
                case "ADDLOCATION":
                    AddLocation( oNodeClicked );
                    // The client script starts inline editing one second later, letting the user
                    // rename the new location at once. ADDITEM does not register this call.
                    RegisterJavaScript("setTimeout('CostDBItem.NodeStartEdit()', 1000); ");
                    break;
                case "ADDEQUIPMENT":
                    // The node's Value holds the location ID, which becomes the parent of the new
                    // equipment.
                    AddEquipment( oNodeClicked, Convert.ToInt32( oNodeClicked.Value ) );
                    RegisterJavaScript("setTimeout('CostDBItem.NodeStartEdit()', 1000); ");
                    break;
                case "DELETELOCATION":
                    DeleteLocation( oNodeClicked, false );
                    break;
                case "ADDITEM":
                    AddCostItem( oNodeClicked, Convert.ToInt32( oNodeClicked.Value ) );
                    break;
                case "DELETEEQUIPMENT":
                    DeleteEquipment( oNodeClicked, false );
                    break;
                case "DELETEITEM":
                    DeleteCostItem( oNodeClicked, false );
                    break;
            }
        }

        protected void LinkButtonSave_Click( object sender, EventArgs e )
        {
            // The selected node must be an equipment node, because its Value is read as the
            // equipment ID. The properties panel holding this button is shown only for equipment
            // selections.
            int iEquipmentID = Convert.ToInt32( TreeView1.SelectedNode.Value );
            CostEquipment oEquipment = new CostEquipment( iEquipmentID, UserID );
            oEquipment.ParameterID = Convert.ToInt32( DropDownListParameter.SelectedValue );
        }

        protected void TreeView1_NodeClick( object sender, RadTreeNodeEventArgs e )
        {
            if ( e.Node.Category == "CostItemTree_Equipment" )
            {
                PanelEditProperties.Visible = true;
                LinkButtonSave.Enabled = GroupManager.IsEnable( UserID, Function.ManageCostDBItems, Permisson.Edit ); 

                // The equipment's parameter value is turned to a string to select the matching
                // dropdown item; 0 selects the "SelectParameter" placeholder.
                DropDownListParameter.SelectedValue = CostEquipment.GetParameterValue( Convert.ToInt32( e.Node.Value ) ).ToString();
            }
            else
                PanelEditProperties.Visible = false;
        }

        protected void TreeView1_NodeEdit( object sender, RadTreeNodeEditEventArgs e )
        {
            // Users without the Edit right keep the old text, because the handler returns before
            // node.Text is changed.
            if ( !GroupManager.IsEnable( UserID, Function.ManageCostDBItems, Permisson.Edit ) ) return;
            RadTreeNode node = e.Node;
            string text = e.Text;
            node.Text = text;

            // The Category decides which business object receives the new name. The object is
            // built from the node's numeric Value, and the new text is given to its Name property.
            switch ( node.Category )
            {
                case "CostItemTree_Location":
                    node.ToolTip = text;
                    Location oLoc = new Location( Convert.ToInt32( node.Value ), "" );
                    oLoc.Name = node.Text;
                    break;
                case "CostItemTree_Equipment":
                    node.ToolTip = text;
                    CostEquipment oEquip = new CostEquipment( Convert.ToInt32( node.Value ), "" );
                    oEquip.Name = node.Text;
                    break;
                case "CostItemTree_CostItem":
                    node.ToolTip = text;
                    CostItem oItem = new CostItem( Convert.ToInt32( node.Value ), "" );
                    oItem.Name = node.Text;
                    // Only cost-item nodes have their CssClass reset after a rename.
                    node.CssClass = "";
                    break;
                default:
                    break;
            }
            
        }

    }
}
