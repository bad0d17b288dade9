/*
 * Shows a project's spare-part types as a Telerik RadTreeView, with each type's parts beneath it.
 * Initialize saves the project, working mode, document and unit in hidden inputs, fills the root
 * node with type nodes and builds the three context menus. Every later postback reads those hidden
 * values back, so Initialize must run before any handler that needs them. Part nodes load by
 * server callback when a type node expands and are dropped again on collapse. Client script sends
 * changes through context-menu clicks, node edit and drop events, and a command string posted by
 * ButtonAction, and the server answers by changing nodes and registering script.
 */
using System;
using System.Drawing.Imaging;
using System.IO;


using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using BeldeRen;
using BeldeRen.Utils;


using Telerik.Web.UI;

namespace SharedControls
{
    public class PartTree:BaseUserControl 
    {
        protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        /// <summary>
        /// Hidden inputs keep the control's context between postbacks. Handlers read them with
        /// Convert.ToInt32, so an empty or non-numeric value throws a FormatException.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden ProjectID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden VendorID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden FromWhere;
        /// <summary>
        /// Holds the WorkingMode as its integer value. AddParentTypes compares it with 9, and
        /// ONFILEIMPORTED casts it back to WorkingMode.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdWorkingMode;

        /// <summary>
        /// Unit used when parts are loaded, added or deleted for a non-vendor user after vendor
        /// approval.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdUnitID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdDocumentID;



        protected Panel PanelMain;

        protected Panel PanelTreeView;
        protected HyperLink hlImport;
        protected HyperLink hlExport;
        protected Label Label2;
        protected Telerik.Web.UI.RadTreeView TreeView1;
        /// <summary>
        /// Context menu for part-type nodes: add part and delete type. BuildPA fills it, and type
        /// nodes link to it through ContextMenuID "PA".
        /// </summary>
        protected Telerik.Web.UI.RadTreeViewContextMenu PA;
        /// <summary>
        /// Context menu for the root node, holding only "add part type".
        /// </summary>
        protected Telerik.Web.UI.RadTreeViewContextMenu PAt;

        /// <summary>
        /// Context menu for part nodes: delete part and properties.
        /// </summary>
        protected Telerik.Web.UI.RadTreeViewContextMenu PE;

        protected System.Web.UI.WebControls.Button ButtonAction;
        /// <summary>
        /// Receives the command string that client script sets before it triggers ButtonAction. The
        /// format is "ACTION|p0,p1", which ButtonAction_Click parses.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;



        protected System.Web.UI.WebControls.HyperLink HyperLink1;

        protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;


        protected System.Web.UI.WebControls.Panel Panel1;


        public event OnChangeEventHandler TreeNodeSelectionChanged;
        /// <summary>
        /// Raises TreeNodeSelectionChanged only when a handler is attached, so a control with no
        /// subscribers does nothing here.
        /// </summary>
        protected virtual void OnTreeNodeSelectionChanged(ChangeEventArgs e)
        {
            if (TreeNodeSelectionChanged != null)
            {
                TreeNodeSelectionChanged(this, e);
            }
        }

        public event OnChangeEventHandler TreeNodeTextChanged;
        /// <summary>
        /// Raised by TreeView1_NodeEdit after a node's name has been changed. The ChangeEventArgs
        /// wraps the edited node.
        /// </summary>
        protected virtual void OnTreeNodeTextChanged(ChangeEventArgs e)
        {
            if (TreeNodeTextChanged != null)
            {
                TreeNodeTextChanged(this, e);
            }
        }



        /// <summary>
        /// Passes straight through to TreeView1. The SETSIZE command in ButtonAction_Click sets the
        /// same property in pixels.
        /// </summary>
        public System.Web.UI.WebControls.Unit Height
        {
            get
            {
                return TreeView1.Height;
            }

            set
            {
                TreeView1.Height = value;
            }
        }

        public System.Web.UI.WebControls.Unit Width
        {
            get
            {
                return TreeView1.Width;
            }

            set
            {
                TreeView1.Width = value;
            }
        }




        /// <summary>
        /// Saves the context in hidden inputs and sets up the import and export links. When a user
        /// is signed in, it rebuilds the tree from scratch. If UserID is 0, the nodes and context
        /// menus are left untouched.
        /// </summary>
        public void Initialize(int iProjectID, WorkingMode workingMode, int iDocumentID, int iUnitID)
        {
            ProjectID.Value = iProjectID.ToString();
            hdWorkingMode.Value = ((int)workingMode).ToString();
            hdDocumentID.Value = iDocumentID.ToString();
            hdUnitID.Value = iUnitID.ToString();
            hdWorkingMode.Value = ((int)workingMode).ToString();
            // Import only appears when the product has the library-exchange feature, and then only
            // as a working link if the user may add to the spare-parts library. Otherwise the link
            // is hidden.
            if (Globals.isProductFeature(ProductFeatures.SparePartLibraryExchange))
            {
                hlImport.Enabled = GroupManager.IsEnable(UserID,Function.SparePartsLibrary,Permisson.CanAdd);
                if (hlImport.Enabled)
                {
                    // The "return false" in the client handler stops the hyperlink from
                    // navigating, so only the client-side dialog opens.
                    hlImport.Attributes.Add("onClick", "PartTree.ShowImport(); return false;");
                }

            }
            else
            {
                hlImport.Visible = false;
            }

            hlExport.Attributes.Add("onClick", "PartTree.ShowExport();return false;");

            // The root node has stringID "0" and Value "0", and its category is "PARTTREE".
            // TreeView1_NodeExpand uses that category to tell the root from type nodes. The root
            // cannot be renamed.
            if (UserID != 0)
            {
                TreeView1.Nodes.Clear();
                ProjectID.Value = iProjectID.ToString();
                hdWorkingMode.Value = ((int)workingMode).ToString();

    

                RadTreeNode n = new RadTreeNode();
                n.Attributes.Add("stringID", "0");
                n.Text = GetLocalResourceObject("LabelPartLibrary").ToString();
                n.Value = "0";
                n.Expanded = true;
                n.ExpandMode = TreeNodeExpandMode.ClientSide;
                n.Category = "PARTTREE";
                n.ContextMenuID = "PAt";
                TreeView1.Nodes.Insert(0, n);
                n.AllowEdit = false;

                // Fills in the type children at once, so the root is already shown expanded. The
                // menus are built here because Page_Load only rebuilds them on postbacks.
                AddParentTypes(n);
                BuildContextMenus();
            }
        }

        /// <summary>
        /// Replaces the children of the given node with one node per part type, sorted by Name in
        /// descending order. For each type, it loads the parts that match the user and the approval
        /// status. It flags the type in red when one of those parts fails validation, and makes the
        /// type expandable by callback only when parts exist.
        /// </summary>
        private void AddParentTypes(RadTreeNode ParentNode)
        {

            ParentNode.Nodes.Clear();
            PartTypes _PartTypes = new PartTypes(false, true);

            User usr = new User(this.UserID);

            _PartTypes.SortField = "Name";
            _PartTypes.SortOrder = BeldeRen.SortOrder.Descending;
            _PartTypes.Sort();

            // The edit permission is looked up once per call and used as AllowEdit for every type
            // node.
            bool bEnabled = BeldeRen.RoleManager.IsSpareEnable(UserID, Convert.ToInt32(ProjectID.Value), Permisson.CanEdit);

            foreach (PartType _pt in _PartTypes)
            {
                RadTreeNode n  = new RadTreeNode();
                // Type nodes get the stringID "PARTYPE" + id, and part nodes get just the id. This
                // keeps a type and a part with the same numeric ID apart when GetNodeByAttribute
                // searches by stringID. For example, type 5 is "PARTYPE5" and part 5 is "5".
                n.Attributes.Add("stringID", "PARTYPE" + _pt.ID.ToString());
                n.Text = _pt.Name;
                n.Attributes.Add("stringName", _pt.Name);

                // When the working mode value is 9, a type that has a class is labelled with it.
                // For example, type "Pumps" with class "Rotating" reads "Pumps (Rotating)".
                if (Convert.ToInt32(hdWorkingMode.Value) == 9)
                {
                   
                        if (_pt.ClassID > 0)
                        {
                            n.Text = string.Format("{0} ({1})", _pt.Name, _pt.ClassName);
                        }
                    
                }
                n.Value = _pt.ID.ToString();

                n.AllowDrag = false;
                n.AllowDrop = true;
                n.ImageUrl = string.Format(@"~/App_Themes/{0}/img/icons/treeicons/Folder_closed.gif", this.Page.Theme);
                n.ExpandedImageUrl = string.Format(@"~/App_Themes/{0}/img/icons/treeicons/Folder_open.gif", this.Page.Theme);
                n.Category = "PARTTREE_TYPE";
                n.ContextMenuID = "PA";
                n.AllowEdit = bEnabled;

                //  Part Count
               Parts _Parts = new Parts(UserID);

               // The part set depends on who is asking and how far the project has got. A vendor
               // user sees their own unit's vendor parts. Anyone else sees the specified (master)
               // parts up to VendorApproved, and after that the vendor parts of hdUnitID. These
               // comparisons depend on the order of the ApprovalStatus values.
               BeldeRen.ApprovalStatus _status = Project.GetApprovalStatus(Convert.ToInt32(ProjectID.Value));
                if (User.isVendorUser(UserID))
                {
                    _Parts.LoadVendorParts(User.GetUnitID(UserID), Convert.ToInt32(ProjectID.Value), _pt.ID);
                    // When the project is MasterApproved and the vendor has no parts of this type
                    // yet, the recommended spares are copied to the vendor's unit. The list is
                    // then loaded again so the copies are counted.
                    if (_Parts.Count == 0 && _status == BeldeRen.ApprovalStatus.MasterApproved)
                    {
                        // Copy Recommended Parts
                        Parts.CopyRecommendedSpares(User.GetUnitID(UserID)
                            , Convert.ToInt32(ProjectID.Value), _pt.ID);
                        _Parts.LoadVendorParts(User.GetUnitID(UserID), Convert.ToInt32(ProjectID.Value), _pt.ID);
                    }
                    
                }
                else
                {
                    if (_status <= BeldeRen.ApprovalStatus.VendorApproved)
                    {
                        // Master
                        _Parts.LoadSpecifiedParts(Convert.ToInt32(ProjectID.Value), _pt.ID);
                        
                    }
                    else
                    {
                        _Parts.LoadVendorParts(Convert.ToInt32(hdUnitID.Value), Convert.ToInt32(ProjectID.Value), _pt.ID);
                    }
                }

                if (_Parts.Count > 0)
                {

                    // Only the first invalid part matters. Once one is found, the type is marked
                    // red and the loop stops. A vendor on a MasterApproved project is checked
                    // against the spare-part spec. Everyone else is checked through
                    // isValidationOk, and only while the status is Draft or earlier.
                    foreach (BeldeRen.Part item in _Parts)
                    {
                        if ((User.isVendorUser(UserID)) && (_status == BeldeRen.ApprovalStatus.MasterApproved))
                        {

                            if (!item.GetValidation(ValidateOption.SparePartSpec))
                            {
                                n.CssClass = "elreNo_RedText";
                                break;
                            }
                            
                        }
                        else
                        {
                            if (_status <= BeldeRen.ApprovalStatus.Draft)
                            {
                                if (!item.isValidationOk)
                                {
                                    n.CssClass = "elreNo_RedText";
                                    break;
                                }
                               
                            }
                        }

                    }
                    // Only types that have parts are set to expand by server callback. An empty
                    // type keeps the node's default expand mode and never calls AddPartNodes.
                    n.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
                }
                   ParentNode.Nodes.Add(n);
            }
        }

        private int GetUnitID()
        {
            Project p = new Project(Convert.ToInt32(ProjectID.Value), "", UserID);
            int intUnitID = 0;
           User usr = new User(this.UserID);
            if (p.isMaster)
            {
                intUnitID = 0;
            }
            else
            {
                if (p.VendorUnitID != 0)
                {
                    intUnitID = p.VendorUnitID;

                }
                else
                {
                    if (Convert.ToInt32(hdWorkingMode.Value) == (int)WorkingMode.DataEntryBySite)
                    {
                        intUnitID = usr.BusinessUnit.ID;
                    }
                    else
                    {
                        intUnitID = Convert.ToInt32(VendorID.Value);
                    }

                }
            }

            if (p.VendorUnitID != 0)
            {
                intUnitID = p.VendorUnitID;
            }
            else
            {
                if (!p.isMaster)
                {
                    intUnitID = usr.BusinessUnit.ID;
                }
                else
                {
                    intUnitID =0;
                }
                
            }

            return intUnitID;
        }
        /// <summary>
        /// Rebuilds the part children of a type node, whose Value is the part-type ID. It uses the
        /// same user and status rules as AddParentTypes, but marks each invalid part in red on its
        /// own node instead of stopping at the first. Unlike AddParentTypes, it never copies
        /// recommended spares.
        /// </summary>
        private void AddPartNodes(RadTreeNode ParentNode)
        {
            ParentNode.Nodes.Clear();
            int intPartTypeID = Convert.ToInt32(ParentNode.Value);
            Parts _Parts = new Parts(UserID);

             BeldeRen.ApprovalStatus _status = Project.GetApprovalStatus(Convert.ToInt32(ProjectID.Value));
                if (User.isVendorUser(UserID))
                {
                    _Parts.LoadVendorParts(User.GetUnitID(UserID), Convert.ToInt32(ProjectID.Value), intPartTypeID);
                }
                else
                {
                    if (_status <= BeldeRen.ApprovalStatus.VendorApproved)
                    {
                        // Master
                        _Parts.LoadSpecifiedParts(Convert.ToInt32(ProjectID.Value), intPartTypeID);
                    }
                    else
                    {
                        _Parts.LoadVendorParts(Convert.ToInt32(hdUnitID.Value), Convert.ToInt32(ProjectID.Value), intPartTypeID);
                    }
                }

            // Parts are sorted by Name in descending order, the same order used for the types.
            _Parts.SortField = "Name";
            _Parts.SortOrder = BeldeRen.SortOrder.Descending;
            _Parts.Sort();

            bool bEnabled = BeldeRen.RoleManager.IsSpareEnable(UserID, Convert.ToInt32(ProjectID.Value), Permisson.CanEdit);

            foreach (BeldeRen.Part _Part in _Parts)
            {
                RadTreeNode n = new RadTreeNode();
                n.Attributes.Add("stringID", _Part.ID.ToString());
                n.Attributes.Add("stringName", _Part.Name);
                // Part labels are "Name (Number)", for example "Seal (S-100)". The plain name is
                // also kept in the stringName attribute so client code can read it without the
                // number.
                n.Text = string.Format("{0} ({1})", _Part.Name, _Part.Number);
                n.AllowDrag = true;
                n.AllowDrop = false;
                n.Category = "PARTTREE_PART";
                n.ContextMenuID = "PE";
                n.Value = _Part.ID.ToString();
                n.AllowEdit = bEnabled;
                
                // The icon shows whether the part is already in use. RefreshNode updates it again
                // later.
                if (_Part.isPartUsed)
                {
                    n.ImageUrl = string.Format(@"~/App_Themes/{0}/img/icons/treeicons/PartUsed.gif", this.Page.Theme);
                }
                else
                {
                    n.ImageUrl = string.Format(@"~/App_Themes/{0}/img/icons/treeicons/part.gif", this.Page.Theme);
                }
                
                ParentNode.Nodes.Add(n);

                if ((User.isVendorUser(UserID)) && (_status == BeldeRen.ApprovalStatus.MasterApproved))
                {
                        if (!_Part.GetValidation(ValidateOption.SparePartSpec))
                        {
                            n.CssClass = "elreNo_RedText";
                        }
                }
                else
                {
                    if (_status <= BeldeRen.ApprovalStatus.Draft)
                    {
                        if (!_Part.isValidationOk)
                        {
                            n.CssClass = "elreNo_RedText";
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// Each menu is cleared before items are added, so calling this on every postback does not
        /// produce duplicate items.
        /// </summary>
        private void BuildContextMenus()
        {

            BuildPA();
            BuildPAt();
            BuildPE();
        }

        private void BuildPA()
        {

            PA.Items.Clear();
            // The item Values ADDPART, DELETEPARTTYPE, ADDPARTTYPE, DELETEPART and EDITPART are
            // matched in TreeView1_ContextMenuItemClick. Items are addressed by index, so their
            // order must stay the same.
            PA.Items.Add(new RadMenuItem(GetLocalResourceObject("LabelAddPart").ToString()));
            PA.Items[0].Value = "ADDPART";

            // Disabled items still appear but reflect the user's spare-part rights for this
            // project. The click handler checks the same rights again.
            PA.Items[0].Enabled = RoleManager.IsSpareEnable(UserID, Convert.ToInt32(ProjectID.Value), Permisson.CanAdd);
            PA.Items[0].ImageUrl = string.Format(@"~/App_Themes/{0}/img/icons/treeicons/part.gif", this.Page.Theme);
            PA.Items.Add(new RadMenuItem(GetLocalResourceObject("LabelDeletePartType").ToString()));
            PA.Items[1].Value = "DELETEPARTTYPE";

            PA.Items[1].Enabled = RoleManager.IsSpareEnable(UserID, Convert.ToInt32(ProjectID.Value), Permisson.CanDelete);
            PA.Items[1].ImageUrl = string.Format(@"~/App_Themes/{0}/img/icons/treeicons/trash.gif", this.Page.Theme);


        }


        private void BuildPAt()
        {

            PAt.Items.Clear();
            PAt.Items.Add(new RadMenuItem(GetLocalResourceObject("LabelAddPartType").ToString()));
            PAt.Items[0].Value = "ADDPARTTYPE";

            PAt.Items[0].Enabled = RoleManager.IsSpareEnable(UserID, Convert.ToInt32(ProjectID.Value), Permisson.CanAdd);
            PAt.Items[0].ImageUrl = string.Format(@"~/App_Themes/{0}/img/icons/treeicons/Folder_closed.gif", this.Page.Theme);


        }


        private void BuildPE()
        {
            PE.Items.Clear();
            PE.Items.Add(new RadMenuItem(GetLocalResourceObject("LabelDeletePart").ToString()));
            PE.Items[0].Value = "DELETEPART";

            PE.Items[0].Enabled = RoleManager.IsSpareEnable(UserID, Convert.ToInt32(ProjectID.Value), Permisson.CanDelete);
            PE.Items[0].ImageUrl = string.Format(@"~/App_Themes/{0}/img/icons/treeicons/trash.gif", this.Page.Theme);

            PE.Items.Add(new RadMenuItem(GetLocalResourceObject("LabelProperties").ToString()));
            // EDITPART has no case in TreeView1_ContextMenuItemClick. That item is handled only
            // outside these server methods.
            PE.Items[1].Value = "EDITPART";

            PE.Items[1].Enabled = RoleManager.IsSpareEnable(UserID, Convert.ToInt32(ProjectID.Value), Permisson.CanEdit);
            PE.Items[1].ImageUrl = string.Format(@"~/App_Themes/{0}/img/icons/treeicons/procedure_e.gif", this.Page.Theme);



        }


        /// <summary>
        /// Applies the shared skin to the tree and its menus on every request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            TreeView1.Skin = Skin(false, false);
            PA.Skin = Skin(false, false) ;
            PAt.Skin = Skin(false, false) ;
            PE.Skin = Skin(false, false) ;







            // On a postback the menus are rebuilt, using ProjectID from the hidden input, so the
            // items and their permission-based Enabled state exist for this request. On a first
            // load, Initialize builds them.
            if (this.Page.IsPostBack)
            {
                BuildContextMenus();
            }

        }
        /// <summary>
        /// Applies a new name sent by the UPDATENODE command, using the same labelling rules as
        /// TreeView1_NodeEdit. It does not raise TreeNodeTextChanged. A node of any other category
        /// is left as it is.
        /// </summary>
        private void UpdateNodeText(RadTreeNode NodeEdited, string NewText)
        {
            switch (NodeEdited.Category)
            {
                case "PARTTREE_TYPE":
                    {
                        PartType _PT = new PartType(Convert.ToInt32(NodeEdited.Value));
                        _PT.Name = NewText;
                        NodeEdited.Attributes["stringName"] = NewText;
                        if (_PT.ClassID != 0)
                        {
                            NodeEdited.Text = string.Format("{0} ({1})", NewText, _PT.ClassName);
                        }
                        else
                        {
                            NodeEdited.Text = string.Format("{0}", NewText);
                        }
                        break;
                    }
                case "PARTTREE_PART":
                    {
                        BeldeRen.Part P = new BeldeRen.Part(Convert.ToInt32(NodeEdited.Value), UserID);
                        P.Name = NewText;
                        NodeEdited.Attributes["stringName"] = NewText;
                        NodeEdited.Text = string.Format("{0} ({1})", NewText,P.Number );
                        break;
                    }

            }
        }

        /// <summary>
        /// Updates the red validation marking of a single node after its data has been entered. A
        /// null node or a node without a category returns early, so no client event is raised for
        /// it.
        /// </summary>
        private void RefreshNodeInput(RadTreeNode NodeEdited)
        {
            if (NodeEdited == null)
            {
                return;
            }
            if (NodeEdited.Category == null)
            {
                return;
            }
            switch(NodeEdited.Category)
            {
                // For a type node, the red class is only ever cleared here, and only when every
                // part of the type passes the spare-part spec check. If any part fails, the
                // existing marking stays.
                case "PARTTREE_TYPE":
                    {
                        PartType _PT = new PartType(Convert.ToInt32(NodeEdited.Value));
                        Parts _parts = new Parts(_PT.ID, Convert.ToInt32(ProjectID.Value), UserID, true);
                        bool bInvalid = false;
                        foreach (BeldeRen.Part _part in _parts)
                        {
                            if (!_part.GetValidation(ValidateOption.SparePartSpec))
                            {
                                bInvalid = true;
                                break;
                            }
                        }

                        if (!bInvalid)
                        {
                            NodeEdited.CssClass = "";
                        }
                        break;
                    }
                case "PARTTREE_PART":
                    {

                        // For a part node, the label is re-read, and the red class is set or
                        // cleared from the spare-part spec check.
                        BeldeRen.Part _part = new BeldeRen.Part(Convert.ToInt32(NodeEdited.Value), UserID);
                        NodeEdited.Text = string.Format("{0} ({1})", _part.Name, _part.Number );
                        if (!_part.GetValidation(ValidateOption.SparePartSpec))
                        {
                            NodeEdited.CssClass = "elreNo_RedText";
                        }
                        else
                        {
                            NodeEdited.CssClass = "";
                        }
                        break;
                    }
            }
            // Tells client-side listeners that a node was refreshed, using the fixed argument '0'.
            RegisterJavaScript("EventManager.RaiseEvent('OnDocTreeRefreshNode',['0']); ");

        }


        /// <summary>
        /// Re-reads a node's name and label from its business object. For parts it also re-reads
        /// the used/unused icon, which AddPartNodes set when the node was created. The null and
        /// missing-category checks return early in the same way as in RefreshNodeInput.
        /// </summary>
        private void RefreshNode( RadTreeNode NodeEdited)
        {
            if (NodeEdited == null)
            {
                return;
            }
            if (NodeEdited.Category == null)
            {
                return;
            }
            switch(NodeEdited.Category)
            {
                case "PARTTREE_TYPE":
                    {
                        PartType _PT = new PartType(Convert.ToInt32(NodeEdited.Value));
                        NodeEdited.Attributes["stringName"] = _PT.Name;
                        if (_PT.ClassID > 0)
                        {
                                NodeEdited.Text = string.Format("{0} ({1})", _PT.Name, _PT.ClassName);
                        }else{
                                NodeEdited.Text = _PT.Name;
                            }
                        break;
                    }
                case "PARTTREE_PART":
                    {

                        BeldeRen.Part _part = new BeldeRen.Part(Convert.ToInt32(NodeEdited.Value), UserID);
                        NodeEdited.Attributes["stringName"] = _part.Name;
                        NodeEdited.Text = string.Format("{0} ({1})", _part.Name, _part.Number);
                        if (_part.isPartUsed)
                        {
                            NodeEdited.ImageUrl = string.Format(@"~/App_Themes/{0}/img/icons/treeicons/PartUsed.gif", this.Page.Theme);
                        }
                        else
                        {
                            NodeEdited.ImageUrl = string.Format(@"~/App_Themes/{0}/img/icons/treeicons/part.gif", this.Page.Theme);
                        }
                        break;
                    }
            }
            RegisterJavaScript("EventManager.RaiseEvent('OnDocTreeRefreshNode',['0']); ");

        }

        private void RefreshNodesUsed(RadTreeView radTree)
        {
            foreach (RadTreeNode node in radTree.GetAllNodes())
            {
                if (node.Category == "PARTTREE_PART")
                {
                    RefreshNode(node);
                }
            }

        }
        #region Web Form Designer generated code
        /// <summary>
        /// InitComponent runs before the base class's OnInit.
        /// </summary>
        override protected void OnInit(System.EventArgs e)
        {

            InitComponent();
            base.OnInit(e);
        }

        private void InitComponent()
        {

        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {

        }
        #endregion


        /// <summary>
        /// Deletes a part type only when the PartTypes collection reports it removable. Otherwise
        /// it shows a localized "cannot delete" alert and keeps the node.
        /// </summary>
        private void DeletePartType(RadTreeNode NodeClicked)
        {
            PartTypes _PartTypes = new PartTypes(true);
            if (_PartTypes.isRemovable(Convert.ToInt32(NodeClicked.Value)))
            {
                _PartTypes.Remove(Convert.ToInt32(NodeClicked.Value));
                NodeClicked.Remove();
            }
            else
            {
                Alert(GetLocalResourceObject("LabelCannotDelete").ToString());
            }
        }

        /// <summary>
        /// The Parts collection is scoped to the parent type, the project and hdUnitID, so the
        /// clicked node must sit under a type node.
        /// </summary>
        private void DeletePart(RadTreeNode NodeClicked)
        {
            Parts MyParts = new Parts(Convert.ToInt32(NodeClicked.ParentNode.Value), Convert.ToInt32(ProjectID.Value),Convert.ToInt32(hdUnitID.Value), UserID, true);
            if (MyParts.isRemovable(Convert.ToInt32(NodeClicked.Value)))
            {
                RadTreeNode ParentNode = NodeClicked.ParentNode;
                MyParts.Remove(Convert.ToInt32(NodeClicked.Value));
                NodeClicked.Remove();
                // When the last part is gone, the type goes back to client-side expansion and is
                // collapsed, so expanding it again does not call back for an empty list.
                if (ParentNode.Nodes.Count == 0)
                {
                    ParentNode.ExpandMode = TreeNodeExpandMode.ClientSide;
                    ParentNode.Expanded = false;
                }
            }
            else
            {
                Alert(GetLocalResourceObject("LabelCannotDelete").ToString());
            }
        }


        /// <summary>
        /// Creates a part type with a localized default name and adds it under the clicked node,
        /// which is the root since only PAt offers this action. The new node is selected so the
        /// client's delayed StartEdit can open it for renaming.
        /// </summary>
        private void AddSparePartType(RadTreeNode NodeClicked)
        {
           

            TreeView1.UnselectAllNodes();
            PartTypes MyParts = new PartTypes(true);
            PartType MyPart = MyParts.Add();
            MyPart.Name = GetLocalResourceObject("LabelNewPartType").ToString();
            RadTreeNode n = new RadTreeNode();
            n.Attributes.Add("stringID", "PARTYPE" + MyPart.ID.ToString());
            n.Attributes.Add("stringName", MyPart.Name);
            n.Text = MyPart.Name;
            n.Value = MyPart.ID.ToString();
            n.AllowDrag = false;
            n.AllowDrop = true;
            n.ImageUrl = string.Format(@"~/App_Themes/{0}/img/icons/treeicons/Folder_closed.gif", this.Page.Theme);
            n.ExpandedImageUrl = string.Format(@"~/App_Themes/{0}/img/icons/treeicons/Folder_open.gif", this.Page.Theme);
            n.Category = "PARTTREE_TYPE";
            n.ContextMenuID = "PA";
            n.AllowEdit = true;
            NodeClicked.Nodes.Add(n);
            NodeClicked.Selected = false;
            n.Selected = true;
        }

        /// <summary>
        /// Creates a part in the clicked type for this project and hdUnitID, gives it a localized
        /// default name, and selects the new node. The type is expanded so the new node can be
        /// seen.
        /// </summary>
        private void AddSparePart(RadTreeNode NodeClicked)
        {

            Project objProject = new Project(Convert.ToInt32(ProjectID.Value), "", UserID);


            TreeView1.UnselectAllNodes();
            Parts MyParts = new Parts(Convert.ToInt32(NodeClicked.Value), Convert.ToInt32(ProjectID.Value), Convert.ToInt32(hdUnitID.Value), UserID, true);
            BeldeRen.Part MyPart = MyParts.Add();
            MyPart.Name = GetLocalResourceObject("LabelNewPart").ToString();
            RadTreeNode n = new RadTreeNode();
            n.Attributes.Add("stringID", MyPart.ID.ToString());
            n.Attributes.Add("stringName", MyPart.Name);
            n.Text = string.Format("{0} ({1})", MyPart.Name, MyPart.Number);
            n.Value = MyPart.ID.ToString();
            n.AllowDrag = true;
            n.AllowDrop = false;
            n.Category = "PARTTREE_PART";
            n.ContextMenuID = "PE";
            n.AllowEdit = true;
            n.ImageUrl = string.Format(@"~/App_Themes/{0}/img/icons/treeicons/part.gif", this.Page.Theme);
            n.ExpandedImageUrl = string.Format(@"~/App_Themes/{0}/img/icons/treeicons/part.gif", this.Page.Theme);

            NodeClicked.Nodes.Add(n);
            NodeClicked.Expanded = true;
            NodeClicked.Selected = false;
            n.Selected = true;
        }

        /// <summary>
        /// Does a linear search over every node and returns the first one whose attribute equals
        /// the value, or null if none matches. Because the stringID prefixes never overlap, a
        /// stringID search finds at most one node.
        /// </summary>
        private RadTreeNode GetNodeByAttribute(RadTreeView radTree,string strAttribute, string strValue)
        {
            foreach (RadTreeNode treeNode in radTree.GetAllNodes())
            {

                if (treeNode.Attributes[strAttribute] == strValue)
                {
                    return treeNode;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs a command that client script put in hdButtonAction as "ACTION|p0,p1". Both
        /// parameters must be present, because Actions[1] and Param[1] are read before the switch.
        /// Without a pipe or a comma, indexing throws. Both nodes are looked up by stringID before
        /// the action is known, even for SETSIZE, where the parameters are pixel sizes.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string str = hdButtonAction.Value;
            string[] Actions = str.Split('|');
            string[] Param = Actions[1].Split(',');
            string action = Actions[0];
            RadTreeNode n1;
            RadTreeNode n;
            n = GetNodeByAttribute(TreeView1, "stringID", Param[0]);
            n1 = GetNodeByAttribute(TreeView1, "stringID", Param[1]);

            switch (action)
            {
                case "SETSIZE":
                    {
                        TreeView1.Height = Unit.Pixel(Convert.ToInt32(Param[0]));
                        TreeView1.Width = Unit.Pixel(Convert.ToInt32(Param[1]));
                        break;
                    }
                case "REFRESHPARTUSED":
                    {
                        RefreshNode(n);
                        RefreshNode(n1);
                        break;
                    }
                case "UPDATENODE":
                    {
                        // The edited text travels in Param[1], where commas would break the split,
                        // so commas arrive as "!" and are restored here. For example,
                        // "UPDATENODE|PARTYPE5,Bolts! nuts" renames type 5 to "Bolts, nuts".
                        UpdateNodeText(n, Param[1].Replace("!", ","));
                        break;
                    }
                case "ONFILEIMPORTED":
                    {
                        // After an import the whole tree is rebuilt from the saved hidden values,
                        // just as on first load.
                        Initialize(Convert.ToInt32(ProjectID.Value),(WorkingMode)Convert.ToInt32 (hdWorkingMode.Value) , Convert.ToInt32(hdDocumentID.Value),Convert.ToInt32 (hdUnitID.Value));
                        break;
                    }
                case "REFRESHNODEINPUT":
                    {
                        // With a node selected, both it and its parent are refreshed, so a part's
                        // type can lose its red marking too. Without a selection, the parent of
                        // the node named by Param[0] is refreshed. If no node matches, the lookup
                        // returns null, and the exception that follows is swallowed, so nothing
                        // changes.
                        RadTreeNode  sn = TreeView1.SelectedNode;
                        if (sn != null)
                        {
                            RefreshNodeInput(sn);
                            RefreshNodeInput(sn.ParentNode);
                        }
                        else
                        {
                            try
                            {
                                 RefreshNodeInput(GetNodeByAttribute(TreeView1, "stringID", Param[0]).ParentNode);
                            }
                            catch
                            { }
                        }
                            
                        break;
                    }
        
                case "REFRESHNODE":
                    {
                        // Refreshes the selected node, or else the node whose stringID is
                        // Param[0]. A failed lookup is ignored in the same way.
                        RadTreeNode sn = TreeView1.SelectedNode;
                        if (sn != null)
                        {
                            RefreshNode(sn);
                        }
                        else
                        {
                            try
                            {
                                RefreshNode(GetNodeByAttribute(TreeView1, "stringID", Param[0]));
                            }
                            catch
                            { }
                        }
                        break;
                    }
            }

        }

        private void BindResults()
        {
            string url;
             HttpPostedFile myFile;

            int count = Request.Files.Count;

            myFile = Request.Files[0];
            if (myFile.FileName != "")
            {
                string fileName = Path.GetFileName(myFile.FileName);
                url = Server.MapPath("temp/") + fileName;
                myFile.SaveAs(Server.MapPath("temp/") + fileName);
            }


        }

        private void btnCancelImport_Click(object sender, EventArgs e)
        {
            PanelTreeView.Visible = true;
            
            TreeView1.Nodes.Clear();
            Initialize(Convert.ToInt32(ProjectID.Value)
                , (WorkingMode)Convert.ToInt32(hdWorkingMode.Value)
                , Convert.ToInt32(hdDocumentID.Value)
                , Convert.ToInt32(hdUnitID.Value)
                );
        }

        /// <summary>
        /// Runs a context-menu action after checking the matching add or delete permission again. A
        /// missing right makes the case break without doing anything. Unknown values such as
        /// EDITPART fall through the switch.
        /// </summary>
        protected void TreeView1_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
        {

            switch (e.MenuItem.Value)
            {
                case "ADDPARTTYPE":
                    {
                        if (!RoleManager.IsSpareEnable(UserID, Convert.ToInt32(ProjectID.Value), Permisson.CanAdd)) break;
                        AddSparePartType(e.Node);
                        // Renaming starts in client script a second after the response, which
                        // gives the new node time to render first.
                        RegisterJavaScript("setTimeout('PartTree.StartEdit()', 1000); ");
                        break;
                    }
                case "DELETEPARTTYPE":
                    {
                        if (!RoleManager.IsSpareEnable(UserID, Convert.ToInt32(ProjectID.Value), Permisson.CanDelete)) break;
                        DeletePartType(e.Node);
                        break;
                    }
                case "ADDPART":
                    {
                        if (!RoleManager.IsSpareEnable(UserID, Convert.ToInt32(ProjectID.Value), Permisson.CanAdd)) break;
                        AddSparePart(e.Node);
                        RegisterJavaScript("PartTree.AfterAdded();");
                        RegisterJavaScript("setTimeout('PartTree.StartEdit()', 1000); ");
                        break;

                    }
                case "DELETEPART":
                    {
                        if (!RoleManager.IsSpareEnable(UserID, Convert.ToInt32(ProjectID.Value), Permisson.CanDelete)) break;
                        DeletePart(e.Node);
                        break;
                    }
            }
        }

        /// <summary>
        /// Expanding the root reloads the type list, and expanding any other node loads its parts
        /// by server callback.
        /// </summary>
        protected void TreeView1_NodeExpand(object sender, RadTreeNodeEventArgs e)
        {
            if (e.Node.Category == "PARTTREE")
            {
                AddParentTypes(e.Node);
            }
            else
            {
                AddPartNodes(e.Node);
            }
            e.Node.Expanded = true;
        }

        /// <summary>
        /// Collapsing drops the children and switches back to callback expansion, so the next
        /// expand reloads current data through TreeView1_NodeExpand.
        /// </summary>
        protected void TreeView1_NodeCollapse(object sender, RadTreeNodeEventArgs e)
        {
            e.Node.Nodes.Clear();
            e.Node.ExpandMode = Telerik.Web.UI.TreeNodeExpandMode.ServerSideCallBack;
            e.Node.Expanded = false;

        }

        /// <summary>
        /// Renames the type or part behind an edited node and updates its stringName and label with
        /// the same format used when the node was built. It then raises TreeNodeTextChanged for
        /// listeners.
        /// </summary>
        protected void TreeView1_NodeEdit(object sender, RadTreeNodeEditEventArgs e)
        {
            switch (e.Node.Category)
            {
                case "PARTTREE_TYPE":
                    {
                        PartType _PT = new PartType(Convert.ToInt32(e.Node.Value));
                        _PT.Name = e.Text;
                        e.Node.Attributes["stringName"] = e.Text;
                        if (_PT.ClassID != 0)
                        {
                            e.Node.Text = string.Format("{0} ({1})", e.Text, _PT.ClassName);
                        }else{
                            e.Node.Text = string.Format("{0}", e.Text);
                        }
                        this.OnTreeNodeTextChanged(new ChangeEventArgs(e.Node));
                        break;
                    }
                case "PARTTREE_PART":
                    {
                        BeldeRen.Part _PT = new BeldeRen.Part(Convert.ToInt32(e.Node.Value), UserID);
                        _PT.Name = e.Text;
                        e.Node.Attributes["stringName"] = e.Text;
                        e.Node.Text = string.Format("{0} ({1})", e.Text, _PT.Number );
                        this.OnTreeNodeTextChanged(new ChangeEventArgs(e.Node));
                        break;
                    }
            }
        }

        /// <summary>
        /// Drops are only accepted on a type node. Each dragged part gets the new PartTypeID, and
        /// its node is removed from the old parent. The target's children are then reloaded from
        /// data, so the moved parts appear there in sorted order. Dropping anywhere else shows a
        /// localized alert, and any exception is shown as an alert with its message.
        /// </summary>
        protected void TreeView1_NodeDrop(object sender, RadTreeNodeDragDropEventArgs e)
        {
            RadTreeNode destNode = e.DestDragNode;

            try
            {
                if (destNode.Category == "PARTTREE_TYPE")
                {
                    for (int i = 0; i < e.DraggedNodes.Count; i++)
                    {
                        if (e.DraggedNodes[i].Category == "PARTTREE_PART" && e.DraggedNodes[i] != destNode.Parent)
                        {
                            BeldeRen.Part oPart = new BeldeRen.Part(Convert.ToInt32(e.DraggedNodes[i].Value), UserID);
                            oPart.PartTypeID = Convert.ToInt32(destNode.Value);
                            e.DraggedNodes[i].Remove();
                            e.DraggedNodes[i].Selected = false;
                        }
                    }
                    destNode.Expanded = true;
                    AddPartNodes(destNode);
                }
                else
                {
                    Alert(GetLocalResourceObject("DragnDrop").ToString());
                }           
            }
            catch (Exception ex)
            {
                Alert(ex.Message);
            }
        }
    }
}
