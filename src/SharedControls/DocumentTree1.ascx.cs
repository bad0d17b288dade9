/*
 * Shows one document's heading hierarchy in a Telerik RadTreeView and turns menu clicks, drags,
 * drops, in-place edits and hidden-field actions into changes on BeldeRen headings, paragraphs and
 * documents. InitializeTree stores the project, document and vendor unit in hidden fields. It then
 * works the user's rights into the m_Can flags, builds the RNP menu for the root and the SNP menu
 * for headings, and loads the top level of the tree. Deeper levels are loaded only when a node
 * expands, through AddChildNodes. Every heading node passes through ValidateNode, which sets its
 * icons, red marking, tooltip and prefixed text; after an edit, the edited node's ancestors are
 * walked so their marking stays current. The hosting page hears about selection changes and
 * preview requests through three events, and a copied heading ID is kept in the session between
 * pages.
 */
namespace SharedControls {
    using System;
    using System.Collections;
    using BeldeRen;
    using Telerik.Web.UI;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Text;
    using System.Collections.Generic;
    using System.Linq;
    using BeldeRen.Utils;

    /// <summary>
    /// Node conventions used throughout: the single root node has Category ROOT, attribute stringID
    /// "0" and the document ID as Value. Heading nodes have Category HEADING, carry the heading ID
    /// in both Value and stringID, hold the parent heading ID in NodeData, and use the SNP context
    /// menu. UserID, Skin and RegisterJavaScript come from BaseUserControl.
    /// </summary>
    public class DocumentTree1 : BaseUserControl {
        /// <summary>
        /// Raised when the highlighted heading changes. It is also raised with a null node after a
        /// delete, or when a collapse leaves nothing selected, so handlers must accept a null node.
        /// </summary>
        public event OnChangeEventHandler TreeNodeSelectionChanged;
        /// <summary>
        /// With no subscribers the event field is null and the call does nothing; the same pattern
        /// is used by the two preview raisers below.
        /// </summary>
        protected virtual void OnTreeNodeSelectionChanged(ChangeEventArgs e) {
            if (TreeNodeSelectionChanged != null) {
                TreeNodeSelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Raised with the root node when the root is clicked or the preview link is pressed, so
        /// the host can show the whole document.
        /// </summary>
        public event OnChangeEventHandler PreviewDocument;
        protected virtual void OnPreviewDocument(ChangeEventArgs e) {
            if (PreviewDocument != null) {
                PreviewDocument(this, e);
            }
        }

        /// <summary>
        /// Raised only from the preview-with-settings link, always with the root node.
        /// </summary>
        public event OnChangeEventHandler PreviewDocumentWithSettings;
        protected virtual void OnPreviewDocumentWithSettings(ChangeEventArgs e) {
            if (PreviewDocumentWithSettings != null) {
                PreviewDocumentWithSettings(this, e);
            }
        }

        protected bool bEditable = false;
        /// <summary>
        /// Filled by InitializeTree from the current user; a vendor gets no checkboxes on the tree
        /// and no check-children option.
        /// </summary>
        protected bool isVendor = false;
        /// <summary>
        /// Every icon URL here is built by appending a file name, so this path must end with a
        /// slash. When the page has a theme, InitializeTree and Page_Load switch it to that theme's
        /// icon folder.
        /// </summary>
        protected string m_strImagePath = "~/img/icons/treeicons/";

        protected RadCodeBlock RadCodeBlock1;
        protected Panel PanelMain;
        protected Panel PanelTreeView;
        protected DropDownList ddlFormatNumber;
        protected LinkButton LinkButtonRefresh;
        protected CheckBox chkCheckChild;
        protected RadTreeView RadTreeView1;
        /// <summary>
        /// RNP is the menu for the root node and SNP the menu for every heading node; nodes choose
        /// one by setting ContextMenuID to these IDs.
        /// </summary>
        protected RadTreeViewContextMenu RNP;
        protected RadTreeViewContextMenu SNP;
        protected Button ButtonAction;
        protected HtmlInputHidden hdButtonAction;
        /// <summary>
        /// CutIndex, CopyIndex and PasteIndex each hold a heading ID, or "-1" when nothing is
        /// pending. The paste code resets them to "-1" once it has run.
        /// </summary>
        protected HtmlInputHidden CutIndex;
        protected HtmlInputHidden hdIsCTRL;
        protected HtmlInputHidden PasteIndex;
        protected HtmlInputHidden CopyIndex;
        /// <summary>
        /// ProjectID and DocumentID are read back with Convert.ToInt32 by almost every method
        /// below, so they must hold numbers before any handler runs.
        /// </summary>
        protected HtmlInputHidden ModuleType;
        protected HtmlInputHidden ProjectID;
        protected HtmlInputHidden DocumentID;
        /// <summary>
        /// Holds a vendor unit ID. BuildTree, DeleteNode, MoveNode and the paste methods convert it
        /// to an int, so it must contain a number even for callers that use the shorter
        /// InitializeTree overloads.
        /// </summary>
        protected HtmlInputHidden hdSelectedVendorID;
        /// <summary>
        /// "-1" lets AddChildNodes show every top-level heading. Any other value limits the root
        /// level to the single heading with that ID.
        /// </summary>
        protected HtmlInputHidden hdHeadingID;
        /// <summary>
        /// Holds the text of bool.ToString ("True"/"False"), which ValidateNode reads back with
        /// Convert.ToBoolean to decide whether headings get red error marking.
        /// </summary>
        protected HtmlInputHidden hdShowValidation;
        protected HtmlInputHidden hdHeadingParentID;

        /// <summary>
        /// Entry point for hidden-field commands. hdButtonAction is expected as "ACTION|id,id,...",
        /// and only the part before the bar chooses what runs.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e) {
            // Splitting "REFRESHNODE|12,13" gives values = {"REFRESHNODE","12,13"} and foobar =
            // {"12","13"}; an input with no bar has no values[1].
            string[] values = hdButtonAction.Value.Split(new char[] { '|' });
            string[] foobar = (values[1]).Split(new char[] { ',' });
            string strAction = values[0];

            RadTreeNode RefreshedNode = GetNodeByAttribute(RadTreeView1, "stringID", foobar[0]);

            switch (strAction) {
                case "REFRESHNODE":
                    RefreshNode();
                    break;
                case "REVALIDATE":
                    Revalidate();
                    break;
                case "DELETESELECTED":
                    break;
                case "REFRESHNODESEGMENT":
                    RefreshNodeSegment();
                    break;
                // Revalidates the selected heading and its ancestors, then reloads its children so
                // headings added in one go appear. It leaves the node expanded but on
                // ServerSideCallBack, so a later collapse and expand loads them again from the
                // data.
                case "REFRESHAFTERMULTIADD":
                    RefreshNodeSegment();
                    if (RadTreeView1.SelectedNode != null) {
                        AddChildNodes(RadTreeView1.SelectedNode, false);
                        RadTreeView1.SelectedNode.Expanded = true;
                        RadTreeView1.SelectedNode.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
                    }
                    break;
                case "GETSELECTEDHEADING":
                    break;
            }
        }
        /// <summary>
        /// Returns the nodes whose checkbox is ticked, not the highlighted ones; DELETESELECTED in
        /// the context menu handler works through this list.
        /// </summary>
        public IList<RadTreeNode> SelectedNodes {
            get {
                return RadTreeView1.CheckedNodes;
            }
        }
        /// <summary>
        /// The node currently highlighted by a click, which may be null after a collapse or delete.
        /// </summary>
        public RadTreeNode NodeClicked {
            get {
                return RadTreeView1.SelectedNode;
            }
        }
        /// <summary>
        /// Full setup used when the host also knows the vendor unit. A width or height of 0 keeps
        /// the tree's current size. The unit ID goes into hdSelectedVendorID before the tree is
        /// built, because BuildTree reads it from there.
        /// </summary>
        public void InitializeTree(int iProjectID, int iDocumentID, int iUnitID, bool bShowValidation, int iWidth, int iHeight) {
            if (iWidth != 0) {
                this.RadTreeView1.Width = Unit.Pixel(iWidth);
            }
            if (iHeight != 0) {
                this.RadTreeView1.Height = Unit.Pixel(iHeight);
            }
            hdShowValidation.Value = bShowValidation.ToString();
            ProjectID.Value = iProjectID.ToString();
            DocumentID.Value = iDocumentID.ToString();
            hdSelectedVendorID.Value = iUnitID.ToString();
            // The two-argument overload writes ProjectID and DocumentID again; it does this so it
            // can also be called on its own.
            InitializeTree(iProjectID, iDocumentID);
        }
        /// <summary>
        /// Same as the overload above but without a vendor unit. hdSelectedVendorID must therefore
        /// already hold a number, or BuildTree's conversion fails.
        /// </summary>
        public void InitializeTree(int iProjectID, int iDocumentID, bool bShowValidation, int iWidth, int iHeight) {
            hdShowValidation.Value = bShowValidation.ToString();
            if (iWidth != 0) {
                this.RadTreeView1.Width = Unit.Pixel(iWidth);
            }
            if (iHeight != 0) {
                this.RadTreeView1.Height = Unit.Pixel(iHeight);
            }
            InitializeTree(iProjectID, iDocumentID);
        }

        /// <summary>
        /// Core setup: picks the icon folder, records IDs, applies vendor restrictions, sets the
        /// numbering choice, then builds menus and tree. Menus come first because BuildContextMenus
        /// runs GroupRights, and the m_CanEdit value it sets decides AllowEdit and AllowDrag on
        /// every node BuildTree creates.
        /// </summary>
        public void InitializeTree(int iProjectID, int iDocumentID) {
            if ((this.Page.Theme != null) && (this.Page.Theme != "")) {
                m_strImagePath = string.Format("~/App_Themes/{0}/img/icons/treeicons/", Page.Theme);
            }
            ProjectID.Value = iProjectID.ToString();
            DocumentID.Value = iDocumentID.ToString();

            Project oProject = new Project(iProjectID, UserID);
            BeldeRen.User currentUser = new BeldeRen.User(UserID, "");
            isVendor = currentUser.isVendor;

            // Vendors lose the tree checkboxes and the option to tick child nodes along with a
            // parent; other users always see that option.
            if (isVendor) {
                this.RadTreeView1.CheckBoxes = false;
                this.chkCheckChild.Visible = false;
            } else {
                this.chkCheckChild.Visible = true;
            }

            BeldeRen.Document doc = new BeldeRen.Document(iDocumentID, UserID);
            // Shows the document's stored numbering style, selected by the enum's integer value.
            // SetHeadingPrefix and SetPrefixHeading later read the style back from this drop-down
            // rather than from the document.
            ddlFormatNumber.SelectedValue = Convert.ToString((int)doc.DocPrefixType);
            // The numbering choice is hidden from vendor users; the drop-down's value is still
            // used for prefixes.
            ddlFormatNumber.Visible = !BeldeRen.User.isVendorUser(UserID);

            BuildContextMenus();
            BuildTree();
        }

        /// <summary>
        /// Rights for the current user on this document, filled by GroupRights. They gate menu
        /// items (m_CanAdd, m_CanEdit, m_CanDelete) and node editing and dragging (m_CanEdit).
        /// </summary>
        private bool m_CanShow, m_CanEdit, m_CanAdd, m_CanDelete;

        /// <summary>
        /// Sets the m_Can flags for document DocID. UserID 1 gets its rights from the project's
        /// approval and TA status. Everyone else gets them from RoleManager, unless the user has
        /// the editable-items-only permission, in which case add, edit and delete are all off.
        /// </summary>
        private void GroupRights(int DocID) {
            BeldeRen.Document doc = new BeldeRen.Document(DocID, UserID, Convert.ToInt32(ProjectID.Value), 0);
            bool hasEditableItems = BeldeRen.RoleManager.EditableItemsOnlyPermission(UserID, doc.ID);
            if (UserID == 1) {
                m_CanShow = true;
                var myProject = new Project(doc.ProjectID, UserID);
                // Editing is open for UserID 1 either before approval while TA status is InActive,
                // or from PreClosed3 onwards. For example, an approved project with active TA
                // status gives false for all three rights.
                if ((myProject.ApprovalStatus < BeldeRen.ApprovalStatus.Approved && myProject.TAStatus == status.InActive) || myProject.ApprovalStatus >= BeldeRen.ApprovalStatus.PreClosed3) {
                    m_CanEdit = true;
                    m_CanDelete = true;
                    m_CanAdd = true;
                } else {
                    m_CanEdit = false;
                    m_CanDelete = false;
                    m_CanAdd = false;
                }
            } else {
                // Here m_CanShow comes from Member permission and each other flag from its own
                // permission. The numbering drop-down is enabled only when edit is granted; in the
                // other two branches its Enabled state is left as it was.
                if (!(hasEditableItems)) {
                    m_CanShow = BeldeRen.RoleManager.IsEnable(UserID, doc.ID, Permisson.Member);
                    m_CanAdd = BeldeRen.RoleManager.IsEnable(UserID, doc.ID, Permisson.Add);
                    m_CanEdit = BeldeRen.RoleManager.IsEnable(UserID, doc.ID, Permisson.Edit);
                    m_CanDelete = BeldeRen.RoleManager.IsEnable(UserID, doc.ID, Permisson.Delete);
                    ddlFormatNumber.Enabled = m_CanEdit;
                } else {
                    // m_CanShow is not touched in this branch and keeps whatever value it already
                    // had.
                    m_CanAdd = false;
                    m_CanEdit = false;
                    m_CanDelete = false;
                }
            }
        }
        /// <summary>
        /// Rebuilds both context menus for the current rights and skin.
        /// </summary>
        private void BuildContextMenus() {
            // For projects at Inactive status or beyond, the method stops here: the menus are not
            // cleared or rebuilt, and GroupRights is not run from this path.
            if (BeldeRen.Project.GetStatus(Convert.ToInt32(ProjectID.Value)) >= ProjectStatusType.Inactive) {
                return;
            }
            // Rights must be known before BuildRNP and BuildSNP, which copy them into each item's
            // Enabled state.
            GroupRights(Convert.ToInt32(DocumentID.Value));

            RNP.Items.Clear();
            SNP.Items.Clear();

            SNP.Skin = Skin(false, false);
            RNP.Skin = Skin(false, false);

            BuildRNP(RNP);
            BuildSNP(SNP);
        }

        /// <summary>
        /// Root menu: add a top-level heading (gated by the edit right), paste under the root
        /// (gated by the add right), and expand everything. The Value strings must match the cases
        /// in RadTreeView1_ContextMenuItemClick.
        /// </summary>
        private void BuildRNP(RadMenu CMenu) {
            // Each item is added and then configured through the last index in the collection, so
            // the order of these blocks is the order shown in the menu.
            CMenu.Items.Add(new RadMenuItem(GetLocalResourceObject("RadMenu.Text.AddSubHeading").ToString()));
            CMenu.Items[CMenu.Items.Count - 1].Enabled = m_CanEdit;
            CMenu.Items[CMenu.Items.Count - 1].Value = "ADD";
            CMenu.Items[CMenu.Items.Count - 1].ImageUrl = string.Format("{0}Add16.gif", m_strImagePath);

            CMenu.Items.Add(new RadMenuItem(GetLocalResourceObject("RadMenu.Text.Paste").ToString()));
            CMenu.Items[CMenu.Items.Count - 1].Enabled = m_CanAdd;
            CMenu.Items[CMenu.Items.Count - 1].Value = "PASTE"; ;
            CMenu.Items[CMenu.Items.Count - 1].ImageUrl = string.Format("{0}Paste16.gif", m_strImagePath);

            // Expanding has no rights check and is always enabled.
            CMenu.Items.Add(new RadMenuItem(GetLocalResourceObject("RadMenu.Text.ExpandAll").ToString()));
            CMenu.Items[CMenu.Items.Count - 1].Value = "EXPANDRECURSIVE"; ;
            CMenu.Items[CMenu.Items.Count - 1].ImageUrl = string.Format("{0}Expand16.gif", m_strImagePath);

        }

        /// <summary>
        /// Heading menu. Add, copy, cut and move are gated by the edit right, paste by the add
        /// right, and both delete items by the delete right. Expand is always enabled.
        /// </summary>
        private void BuildSNP(RadMenu CMenu) {
            // Clearing here as well lets this method rebuild SNP even when it is not called from
            // BuildContextMenus.
            CMenu.Items.Clear();

            CMenu.Items.Add(new RadMenuItem(GetLocalResourceObject("RadMenu.Text.AddSubHeading").ToString()));
            CMenu.Items[CMenu.Items.Count - 1].Enabled = m_CanEdit;
            CMenu.Items[CMenu.Items.Count - 1].Value = "ADD";
            CMenu.Items[CMenu.Items.Count - 1].ImageUrl = string.Format("{0}Add16.gif", m_strImagePath);

            CMenu.Items.Add(new RadMenuItem(GetLocalResourceObject("RadMenu.Text.Copy").ToString()));
            CMenu.Items[CMenu.Items.Count - 1].Enabled = m_CanEdit;
            CMenu.Items[CMenu.Items.Count - 1].Value = "COPY";
            CMenu.Items[CMenu.Items.Count - 1].ImageUrl = string.Format("{0}Copy16.gif", m_strImagePath);

            CMenu.Items.Add(new RadMenuItem(GetLocalResourceObject("RadMenu.Text.Cut").ToString()));
            CMenu.Items[CMenu.Items.Count - 1].Enabled = m_CanEdit;
            CMenu.Items[CMenu.Items.Count - 1].Value = "CUT";
            CMenu.Items[CMenu.Items.Count - 1].ImageUrl = string.Format("{0}Cut16.gif", m_strImagePath);

            CMenu.Items.Add(new RadMenuItem(GetLocalResourceObject("RadMenu.Text.Paste").ToString()));
            CMenu.Items[CMenu.Items.Count - 1].Enabled = m_CanAdd;
            CMenu.Items[CMenu.Items.Count - 1].Value = "PASTE";
            CMenu.Items[CMenu.Items.Count - 1].ImageUrl = string.Format("{0}Paste16.gif", m_strImagePath);

            CMenu.Items.Add(new RadMenuItem(GetLocalResourceObject("RadMenu.Text.Delete").ToString()));
            CMenu.Items[CMenu.Items.Count - 1].Enabled = m_CanDelete;
            CMenu.Items[CMenu.Items.Count - 1].Value = "DELETE";
            CMenu.Items[CMenu.Items.Count - 1].ImageUrl = string.Format("{0}Delete16.gif", m_strImagePath);

            // DELETESELECTED acts on all checked nodes, not on the node that was right-clicked.
            CMenu.Items.Add(new RadMenuItem(GetLocalResourceObject("RadMenu.Text.DeleteSelected").ToString()));
            CMenu.Items[CMenu.Items.Count - 1].Enabled = m_CanDelete;
            CMenu.Items[CMenu.Items.Count - 1].Value = "DELETESELECTED";
            CMenu.Items[CMenu.Items.Count - 1].ImageUrl = string.Format("{0}Delete16.gif", m_strImagePath);

            CMenu.Items.Add(new RadMenuItem(GetLocalResourceObject("RadMenu.Text.Expand").ToString()));
            CMenu.Items[CMenu.Items.Count - 1].Value = "EXPANDRECURSIVE";
            CMenu.Items[CMenu.Items.Count - 1].ImageUrl = string.Format("{0}Expand16.gif", m_strImagePath);

            CMenu.Items.Add(new RadMenuItem(GetLocalResourceObject("RadMenu.Text.MoveUp").ToString()));
            CMenu.Items[CMenu.Items.Count - 1].Enabled = m_CanEdit;
            CMenu.Items[CMenu.Items.Count - 1].Value = "MOVEUP";
            CMenu.Items[CMenu.Items.Count - 1].ImageUrl = string.Format("{0}Up16.gif", m_strImagePath);

            CMenu.Items.Add(new RadMenuItem(GetLocalResourceObject("RadMenu.Text.MoveDown").ToString()));
            CMenu.Items[CMenu.Items.Count - 1].Enabled = m_CanEdit;
            CMenu.Items[CMenu.Items.Count - 1].Value = "MOVEDOWN";
            CMenu.Items[CMenu.Items.Count - 1].ImageUrl = string.Format("{0}Down16.gif", m_strImagePath);

            //[Reminder]
            if (BeldeRen.Utils.Globals.isProductFeature(ProductFeatures.DeadlinesActive)) {
                // Added only when the deadlines product feature is on. Its enabled state comes
                // from Member permission on the project's Technical function, not from the
                // document rights used above.
                CMenu.Items.Add(new RadMenuItem(GetLocalResourceObject("RadMenu.Text.AddReminder").ToString()));
                CMenu.Items[CMenu.Items.Count - 1].Value = "REMINDER";
                CMenu.Items[CMenu.Items.Count - 1].ImageUrl = string.Format("{0}Alarm16.gif", m_strImagePath);
                CMenu.Items[CMenu.Items.Count - 1].Enabled = BeldeRen.RoleManager.IsEnable(UserID, Convert.ToInt32(ProjectID.Value), BeldeRen.Function.Technical, BeldeRen.Permisson.Member);
            }
        }

        /// <summary>
        /// InitializeComponent is empty, so this only runs the base initialization.
        /// </summary>
        protected override void OnInit(EventArgs e) {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
        }
        /// <summary>
        /// Scans every node currently built in the tree, at any depth, and returns the first whose
        /// attribute text equals strValue, or null. Nodes under collapsed parents are not found,
        /// because collapsing clears their children.
        /// </summary>
        private RadTreeNode GetNodeByAttribute(RadTreeView radTree, string strAttribute, string strValue) {
            foreach (RadTreeNode node in radTree.GetAllNodes()) {
                if (node.Attributes[strAttribute] == strValue) {
                    return node; // Found a node at any level based on the attribute value
                }
            }
            return null; // No matching node found
        }
        /// <summary>
        /// Compares Value as text with iValue.ToString(), so 7 matches "7" but not "07". Like the
        /// attribute search, it only sees nodes that are loaded.
        /// </summary>
        private RadTreeNode GetNodeByValue(RadTreeView radTree, int iValue) {
            foreach (RadTreeNode node in radTree.GetAllNodes()) {
                if (node.Value == iValue.ToString()) {
                    return node; // Found a node at any level based on the value
                }
            }
            return null; // No matching node found
        }
        /// <summary>
        /// Called after an in-place edit. Only heading nodes are renamed; for other categories the
        /// edit has no effect here.
        /// </summary>
        private void UpdateNodeText(RadTreeNode NodeEdited, string NewText) {

            if (NodeEdited.Category == "HEADING") {
                NodeEdited.Text = NewText;

                NodeEdited.Attributes["stringName"] = NewText;
                // The heading is set to the session's edit language first, so the new Name is
                // assigned in that language. The change is logged before the node is revalidated.
                BeldeRen.Heading newName = new Heading(Convert.ToInt32(NodeEdited.Value), UserID.ToString());
                if (Session["EditLanguage"] != null) {
                    newName.LanguageContextID = Convert.ToInt32(Session["EditLanguage"]);
                }
                newName.Name = NodeEdited.Text;
                BeldeRen.UserLog.Add(LogType.Modify, ActionWith.Heading, UserID, GetLocalResourceObject("LabelModifyHeading").ToString(), newName, Request);

                RadTreeNode Parent = GetNodeByValue(RadTreeView1, Convert.ToInt32(NodeEdited.ParentNode.Value));
                Project oProject = new BeldeRen.Project(Convert.ToInt32(ProjectID.Value), "");
                // ValidateNode rebuilds Text from icons, prefix and the HTML-encoded name,
                // replacing the raw text set above.
                ValidateNode(oProject, NodeEdited, newName);

                NodeEdited.Selected = true;
            }
        }
        /// <summary>
        /// Re-marks every loaded heading. It starts from the root found by stringID "0" and walks
        /// its heading children depth first through RevalidateNodes.
        /// </summary>
        public void Revalidate() {
            Project myProject = new Project(Convert.ToInt32(ProjectID.Value), "");
            RadTreeNode rtn = RadTreeView1.FindNodeByAttribute("stringID", "0");
            foreach (RadTreeNode node in rtn.Nodes) {
                if (node.Category == "HEADING") {
                    Heading oHeading = new Heading(Convert.ToInt32(node.Attributes["stringID"]), UserID);
                    RevalidateNodes(node, myProject, oHeading);
                }
            }
        }
        /// <summary>
        /// Validates oStartNode, then recurses into each heading child, loading a fresh Heading for
        /// each one. Only nodes present in the tree are visited.
        /// </summary>
        private void RevalidateNodes(RadTreeNode oStartNode, Project oProject, Heading oHeading) {
            ValidateNode(oProject, oStartNode, oHeading);
            foreach (RadTreeNode node in oStartNode.Nodes) {
                if (node.Category == "HEADING") {
                    Heading newHeading = new Heading(Convert.ToInt32(node.Attributes["stringID"]), UserID);
                    RevalidateNodes(node, oProject, newHeading);
                }
            }
        }

        /// <summary>
        /// Reloads the selected node from the data according to its category. Headings are
        /// revalidated; parts and inspections only get their HTML-encoded name. Nothing happens
        /// when no node is selected.
        /// </summary>
        private void RefreshNode() {
            if (RadTreeView1.SelectedNode != null) {
                if (RadTreeView1.SelectedNode.Category == "HEADING") {
                    Heading oHeading = new Heading(Convert.ToInt32(RadTreeView1.SelectedNode.Attributes["stringID"]), UserID);
                    if (Session["EditLanguage"] != null) {
                        oHeading.LanguageContextID = Convert.ToInt32(Session["EditLanguage"]);
                    }
                    // stringName is kept in step for client use, while the visible Text is rebuilt
                    // by ValidateNode.
                    RadTreeView1.SelectedNode.Attributes["stringName"] = oHeading.Name;
                    Project myProject = new Project(Convert.ToInt32(ProjectID.Value), "");
                    ValidateNode(myProject, RadTreeView1.SelectedNode, oHeading);
                }
                if (RadTreeView1.SelectedNode.Category == "PART") {
                    Part oPart = new Part(Convert.ToInt32(RadTreeView1.SelectedNode.Value), UserID);
                    RadTreeView1.SelectedNode.Text = HttpUtility.HtmlEncode(oPart.Name);
                }
                if (RadTreeView1.SelectedNode.Category == "INSPEC") {
                    Inspection oInspection = new Inspection(Convert.ToInt32(RadTreeView1.SelectedNode.Value), "", UserID);
                    RadTreeView1.SelectedNode.Text = HttpUtility.HtmlEncode(oInspection.Name);
                }
            }
        }
        /// <summary>
        /// Public form that acts on the selected node, if there is one.
        /// </summary>
        public void RefreshNodeSegment() {
            if (RadTreeView1.SelectedNode != null) {
                RefreshNodeSegment(RadTreeView1.SelectedNode);
            }
        }
        public void RefreshNodeSegmentUpstream() {
            if (RadTreeView1.SelectedNode != null) {
                RefreshNodeSegmentUpstream(RadTreeView1.SelectedNode);
            }
        }
        /// <summary>
        /// Revalidates a heading and then each ancestor heading up to, but not including, the root.
        /// Its marking and icons can depend on its children, so the ancestors must follow.
        /// </summary>
        private void RefreshNodeSegment(RadTreeNode oSelectedNode) {
            if (oSelectedNode != null && oSelectedNode.Category == "HEADING") {
                Heading oHeading = new Heading(Convert.ToInt32(oSelectedNode.Attributes["stringID"]), UserID);
                RadTreeNode oNode = RadTreeView1.FindNodeByValue(oHeading.ID.ToString());
                Project myProject = new Project(Convert.ToInt32(ProjectID.Value), "");
                ValidateNode(myProject, oNode, oHeading);
                try {
                    // Stops when the parent is the root (stringID 0). If a parent's stringID
                    // cannot be converted, the exception is swallowed and the walk simply ends
                    // there.
                    if (oNode.Parent != null && (Convert.ToInt32(oNode.ParentNode.Attributes["stringID"]) != 0)) {
                        RefreshNodeSegmentUpstream(oNode.ParentNode);
                    }
                }catch{}
            }
        }
        /// <summary>
        /// Revalidates oStartNode and recurses upward. For example, with heading 30 under heading
        /// 20 under the root, starting at 30 validates 30, then 20, and stops because the root's
        /// stringID is 0.
        /// </summary>
        private void RefreshNodeSegmentUpstream(RadTreeNode oStartNode) {
            if (oStartNode.Category == "HEADING" && Convert.ToInt32(oStartNode.Attributes["stringID"]) != 0) {
                Heading oHeading = new Heading(Convert.ToInt32(oStartNode.Attributes["stringID"]), UserID);
                Project myProject = new Project(Convert.ToInt32(ProjectID.Value), "");
                ValidateNode(myProject, oStartNode, oHeading);

                try {
                    if (oStartNode.Parent != null && (Convert.ToInt32(oStartNode.ParentNode.Attributes["stringID"]) != 0)) {
                        RefreshNodeSegmentUpstream(oStartNode.ParentNode);
                    }
                } catch { }
            } 
        }
        /// <summary>
        /// Called by the host after paragraphs were linked to the selected heading. It revalidates
        /// that heading's chain and reloads its children, in the same way as REFRESHAFTERMULTIADD.
        /// </summary>
        public void HandleParagraphsLinked() {
            RefreshNodeSegment();
            if (RadTreeView1.SelectedNode != null) {
                AddChildNodes(RadTreeView1.SelectedNode, false);
                RadTreeView1.SelectedNode.Expanded = true;
                RadTreeView1.SelectedNode.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
            }
        }

        /// <summary>
        /// Handles a paragraph dragged from another tree (category ParagraphTree_PARAGRAPH) onto a
        /// heading; any other pair is ignored. Master projects link the library paragraph itself,
        /// while other projects link an approved copy. Every failure is reported as an alert.
        /// </summary>
        public void HandleDrop(RadTreeNode  DragNode, RadTreeNode oDropNode) {
            if (DragNode.Category == "ParagraphTree_PARAGRAPH" && oDropNode.Category == "HEADING") {
                try {
                    RadTreeNode Destination = RadTreeView1.FindNodeByValue(oDropNode.Value);
                    Heading newHeading = new Heading(Convert.ToInt32(Destination.Value), UserID);
                    Project myProject = new BeldeRen.Project(Convert.ToInt32(ProjectID.Value), UserID);
                    bool bDidExist = false;
                    // Records whether the heading had paragraphs before this drop; only a heading
                    // getting its first paragraph takes the document defaults further down.
                    if (newHeading.Paragraphs.Count > 0) {
                        bDidExist = true;
                    }
                    if (myProject.isMaster) {
                        Paragraph myParagraph = new Paragraph(Convert.ToInt32(DragNode.Value), UserID);
                        // In a master project the dragged paragraph is linked by its own ID and
                        // not copied. One log entry is written per paragraph detail.
                        newHeading.Paragraphs.Add(Convert.ToInt32(DragNode.Value));
                        foreach (ParagraphDetail paradet in myParagraph.ParagraphDetails) {
                            BeldeRen.UserLog.AddParagraphLog(LogType.Add, ActionWith.Paragraph, UserID, GetLocalResourceObject("LabelAddParagrapha").ToString(), newHeading, paradet, Request);
                        }
                        // For assigned projects: an unapproved paragraph moves the project to
                        // Updated and alerts. With an approved paragraph, each available template
                        // language is checked instead.
                        if (myProject.Status == ProjectStatusType.Assigned) {
                            if (myParagraph.StatusID != (int)BeldeRen.Status.Approved) {
                                myProject.StatusManager.SetStatus(ProjectStatusType.Updated);
                                RegisterJavaScript(String.Format("alert('{0}'); ", GetLocalResourceObject("LabelTemplateNotAvailable").ToString().Replace("'", "\\'")));
                            } else {
                                Languages supportedLanguages = new Languages();
                                supportedLanguages.LoadSupportedTemplateLanguages(myProject.ID);
                                StringBuilder sbMissingTranslations = new StringBuilder();
                                // A language is marked unavailable and listed as
                                // "Project(Language)" when the paragraph has no detail in it, or
                                // when its detail is not approved. For example, a paragraph with
                                // an approved English detail and no German detail lists only
                                // German.
                                foreach (Language lang in supportedLanguages) {
                                    bool bHasLanguage = false;
                                    foreach (ParagraphDetail paradet in myParagraph.ParagraphDetails) {
                                        if (lang.ID == paradet.LanguageID) {
                                            bHasLanguage = true;
                                            if (Language.isAvailable(lang.ID, myProject.ID) && paradet.StatusID != (int)BeldeRen.Status.Approved) {
                                                Language.SetAvailable(lang.ID, myProject.ID, false);
                                                sbMissingTranslations.AppendFormat("{0}({1})\\n", HttpUtility.JavaScriptStringEncode(myProject.Name), HttpUtility.JavaScriptStringEncode(lang.Name));
                                            }
                                        }
                                    }
                                    if (!bHasLanguage && Language.isAvailable(lang.ID, myProject.ID)) {
                                        Language.SetAvailable(lang.ID, myProject.ID, false);
                                        sbMissingTranslations.AppendFormat("{0}({1})\\n", HttpUtility.JavaScriptStringEncode(myProject.Name), HttpUtility.JavaScriptStringEncode(lang.Name));
                                    }
                                }
                                // All affected languages are reported in one alert, each on its
                                // own line after the resource message.
                                if (sbMissingTranslations.Length > 0) {
                                    RegisterJavaScript(string.Format("alert('{1} \\n\\n{0}'); ", sbMissingTranslations.ToString(), GetLocalResourceObject("LabelTranslationNotDone").ToString().Replace("'", "\\'")));
                                }
                            }
                        }        
                    }else{
                        Paragraph myParagraph = new Paragraph(Convert.ToInt32(DragNode.Value), UserID);

                        // Outside master projects, the library paragraph must be approved, and so
                        // must its detail in the project's base language, or the drop stops with
                        // an alert.
                        if (myParagraph.StatusID != (int)BeldeRen.Status.Approved) {
                            Alert(GetLocalResourceObject("LabelUnapprovedLibrary").ToString());
                            return;
                        }
                        bool bHasVersion = false;
                        foreach (ParagraphDetail pd in myParagraph.ParagraphDetails) {
                            if (myProject.BaseLanguageID == pd.LanguageID) {
                                bHasVersion = true;
                                if (pd.StatusID != (int)BeldeRen.Status.Approved) {
                                    Alert(GetLocalResourceObject("LabelUnapprovedLibrary").ToString());
                                    return;
                                }
                            }
                        }
                        // A paragraph with no detail in the base language cannot be copied into
                        // the project.
                        if (!bHasVersion) {
                            Alert(GetLocalResourceObject("LabelNoSupportedVersion").ToString());
                            return;
                        }
                        // Copies the paragraph into this project in the base language and links
                        // the copy, not the original. Vendors with access then get revisions, and
                        // the copy's details are logged.
                        Paragraph NewParagraph = myParagraph.Copy(Convert.ToInt32(ProjectID.Value), CopyType.Supplement2Project, myProject.BaseLanguageID);
                        newHeading.Paragraphs.Add(NewParagraph.ID);
                        AddRevisionforVendors(newHeading, myProject, NewParagraph);
                        foreach (ParagraphDetail paradet in NewParagraph.ParagraphDetails) {
                            BeldeRen.UserLog.AddParagraphLog(LogType.Add, ActionWith.Paragraph, UserID, GetLocalResourceObject("LabelAddParagrapha").ToString(), newHeading, paradet, Request);
                        }
                    }
                    // Copies the document's default settings onto a heading that has just received
                    // its first paragraph. It takes the currency from the project and adds vendor
                    // submission entries when a submission is required.
                    if (!bDidExist) {
                        Document doc = new Document(newHeading.DocumentID, UserID);
                        newHeading.ComplianceSelectRequired = doc.ComplianceSelectRequiredDefault;
                        newHeading.ResponseRequired = doc.ResponseRequiredDefault;
                        newHeading.AllowVendorUnitEdit = doc.AllowVendorUnitEditDefault;
                        newHeading.ResponseAllowed = doc.ResponseAllowedDefault;
                        newHeading.VendorPriceReq = doc.VendorPriceReqDefault;
                        newHeading.Weighting = doc.WeightingDefault;
                        newHeading.Points = doc.PointsDefault;
                        newHeading.TechnicalMaxScore = doc.TechnicalMaxScoreDefault;
                        newHeading.PenaltyDayRate = doc.PenaltyDayRateDefault;
                        newHeading.Unit = (decimal)doc.UnitDefault;
                        newHeading.UomID = doc.UomIDDefault;
                        newHeading.ReqDeliveryDays = doc.ReqDeliveryDaysDefault;
                        newHeading.ReqDateShow = doc.ReqDateShowDefault;
                        newHeading.ReqDate = doc.ReqDateDefault;
                        newHeading.ReqCommissionDays = doc.ReqCommissionDaysDefault;
                        newHeading.ReqComDate = doc.ReqComDateDefault;
                        newHeading.ReqComDateShow = doc.ReqComDateShowDefault;
                        newHeading.ShowVendorWeight = doc.ShowVendorWeightDefault;
                        newHeading.EditWeighting = doc.EditWeightingDefault;
                        newHeading.CurrencyID = myProject.CurrencyID;

                        if (newHeading.SubmissionRequired) {
                            AddSubmissionForVendors(newHeading, myProject);
                        }
                    }
                    {
                        // Reloads the dragged paragraph for the confirmation message. The heading
                        // name is read in the session's edit language.
                        Paragraph myOriginalParagraph = new Paragraph(Convert.ToInt32(DragNode.Value), UserID);
                        if (Session["EditLanguage"] != null) {
                            newHeading.LanguageContextID = Convert.ToInt32(Session["EditLanguage"]);
                        }
                        Alert(string.Format( GetLocalResourceObject("LabelLinkedTo").ToString(), myOriginalParagraph.Name, newHeading.Name ));
                        // Revalidates the drop target and its ancestors so the new paragraph shows
                        // in their marking.
                        RefreshNodeSegment(Destination);
                    }
                } catch (Exception ex) {
                    Alert(ex.Message);
                }
            }
        }
        /// <summary>
        /// Gives every heading in the document a prefix by position. It sorts the top level by
        /// SortOrder and numbers from 1, then passes each prefix down to SetPrefixHeading. For
        /// example, with Numbers, three top-level headings get "1", "2" and "3", and the second
        /// one's first child gets "2.1".
        /// </summary>
        private void SetHeadingPrefix(Document doc) {
            int i = 1;
            string newPrefix = "";
            Headings subs = doc.Subheadings;
            subs.SortField = "SortOrder";
            subs.SortOrder = SortOrder.Ascending;
            subs.Sort();
            for (int j = 0; j < subs.Count; j++) {
                // The style comes from ddlFormatNumber's current value, so it must be set before
                // this runs; InitializeTree and AddNode ensure that.
                switch ((DocPrefixType)Convert.ToInt32(ddlFormatNumber.SelectedValue)) {
                    case DocPrefixType.Numbers:
                        newPrefix = Convert.ToString(i);
                        break;
                    case DocPrefixType.Roman:
                        newPrefix = Globals.NumberToRoman(i);
                        break;
                    case DocPrefixType.None:
                        newPrefix = "";
                        break;
                }
                SetPrefixHeading(subs[j], "", newPrefix);
                i++;
            }
        }

        /// <summary>
        /// Rebuilds the whole tree: a single root for the document, then its top-level headings.
        /// Prefixes are assigned before any nodes are built, because ValidateNode puts
        /// HeadingPrefix into each node's text.
        /// </summary>
        private void BuildTree() {
            RadTreeView1.Nodes.Clear();
            RadTreeNode rnode = new RadTreeNode();
            rnode.ContextMenuID = "RNP";
            DocumentEx myDocument = new DocumentEx(Convert.ToInt32(DocumentID.Value), UserID, Convert.ToInt32(ProjectID.Value), Convert.ToInt32(hdSelectedVendorID.Value));
            SetHeadingPrefix(myDocument);
            // The first build in a session defaults the edit language to the project's base
            // language. Later reads of Session["EditLanguage"] in this control rely on that value.
            if (Session["EditLanguage"] == null) {
                Session["EditLanguage"] = Project.GetBaseLanguageID(Convert.ToInt32(ProjectID.Value));
            }
            myDocument.LanguageContextID = Convert.ToInt32(Session["EditLanguage"]);

            // stringID "0" is how every other method recognises the root. The root's Value is the
            // document ID, not 0.
            rnode.Attributes.Add("stringID", "0");
            rnode.Attributes.Add("stringName", myDocument.Name.ToString());
            rnode.AllowEdit = false;
            rnode.Text = HttpUtility.HtmlEncode(myDocument.Name);
            rnode.Value = myDocument.ID.ToString();
            rnode.Expanded = true;
            // The root is expanded and expands on the client, since its children are already
            // loaded below.
            rnode.ExpandMode = TreeNodeExpandMode.ClientSide;
            rnode.AllowDrag = false;
            // The root can receive drops but cannot be dragged.
            rnode.AllowDrop = true;
            rnode.Category = "ROOT";
            // Inserting at index 0 makes Nodes[0] the root, which the preview buttons rely on.
            RadTreeView1.Nodes.Insert(0, rnode);

            AddChildNodes(rnode, false);
            // A HeadingID in the query string opens the branches that lead to that heading and
            // selects it.
            if (Request.QueryString["HeadingID"] != null) {
                foreach (RadTreeNode child in rnode.Nodes) {
                    SelectChild(child, Convert.ToInt32(Request.QueryString["HeadingID"]));
                }
            }
        }

        /// <summary>
        /// Selects the heading whose ID is iHeadingID and raises the selection event. A heading
        /// that is not the target is opened and searched only when Heading.isChild reports the
        /// target below it, so unrelated branches stay closed.
        /// </summary>
        private void SelectChild(RadTreeNode node, int iHeadingID) {
            if (node.Category == "HEADING") {
                if (node.Attributes["StringID"] == iHeadingID.ToString()) {
                    node.Selected = true;
                    OnTreeNodeSelectionChanged(new ChangeEventArgs(node));
                } else if (Heading.isChild(Convert.ToInt32(node.Attributes["StringID"]), iHeadingID)) {
                    node.Expanded = true;
                    AddChildNodes(node, false, true);
                    foreach (RadTreeNode child in node.Nodes) {
                        SelectChild(child, iHeadingID);
                    }
                }
            }
        }
        /// <summary>
        /// Loads a node's children and always clears the old ones first.
        /// </summary>
        private void AddChildNodes(RadTreeNode ParentNode, bool Recursive) {
            AddChildNodes(ParentNode, Recursive, true);
        }
        /// <summary>
        /// Loads the project once, so a recursive load can pass the same project object down to
        /// every level.
        /// </summary>
        private void AddChildNodes(RadTreeNode ParentNode, bool Recursive, bool ClearNode) {
            Project oProject = new Project(Convert.ToInt32(ProjectID.Value), UserID);
            AddChildNodes(ParentNode, Recursive, ClearNode, oProject);
        }
        /// <summary>
        /// Creates heading nodes under ParentNode from the data. The root loads the document's
        /// top-level headings; any other node loads the subheadings of its stringID. ClearNode
        /// false adds nodes without removing the existing children, which can leave duplicates.
        /// </summary>
        private void AddChildNodes(RadTreeNode ParentNode, bool Recursive, bool ClearNode, Project oProject) {
            if (ClearNode) {
                ParentNode.Nodes.Clear();
            }
            if (ParentNode.Attributes["stringID"] == "0") {
                Headings headings = new Headings(Convert.ToInt32(DocumentID.Value), true, UserID);
                foreach (Heading h in headings) {
                    if (Session["EditLanguage"] != null) {
                        h.LanguageContextID = Convert.ToInt32(Session["EditLanguage"]);
                    }
                    RadTreeNode node = new RadTreeNode();
                    node.ContextMenuID = "SNP";
                    node.Category = "HEADING";
                    node.Attributes.Add("stringID", h.ID.ToString());
                    node.Attributes.Add("stringName", h.Name);
                    // Editable and NodeData are plain attributes on the node; NodeData holds the
                    // parent heading ID.
                    node.Attributes.Add("Editable", "true");
                    node.Attributes.Add("NodeData", h.ParentID.ToString());
                    node.ToolTip = h.Name;
                    node.Value = h.ID.ToString();
                    
                    // Validation sets the Text, CssClass, icon and possibly the ToolTip, so it
                    // runs after ToolTip is set, or the error text would be overwritten.
                    ValidateNode(oProject, node, h);
                    // Renaming and dragging depend on the edit right computed in GroupRights,
                    // which must have run before this method.
                    node.AllowEdit = m_CanEdit;
                    node.AllowDrag = m_CanEdit;
                    // With "-1" every top-level heading is shown; otherwise only the one whose ID
                    // equals hdHeadingID. The others are still built and validated but not added.
                    if (hdHeadingID.Value == "-1") {
                        ParentNode.Nodes.Add(node);

                    } else if (h.ID.ToString() == hdHeadingID.Value) {
                        ParentNode.Nodes.Add(node);
                    }
                    // Headings with children expand through a server callback, which shows the
                    // expand control and lets RadTreeView1_NodeExpand load them on demand.
                    if (h.SubHeadings.Count > 0) {
                        node.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
                    }
                    // Recursive loads the whole subtree at once, which EXPANDRECURSIVE uses before
                    // expanding everything.
                    if (Recursive) {
                        AddChildNodes(node, Recursive, ClearNode, oProject);
                    }
                }

            } else {
                // Non-root branch: the node's stringID is used as the parent heading ID. Here a
                // heading with inspections also gets the server callback expand mode.
                Headings subHeadings = new Headings(Convert.ToInt32(ParentNode.Attributes["stringID"]), true, UserID);
                foreach (Heading h in subHeadings) {
                    if (Session["EditLanguage"] != null) {
                        h.LanguageContextID = Convert.ToInt32(Session["EditLanguage"]);
                    }
                    ArrayList AllValidationFound = new ArrayList();

                    RadTreeNode node = new RadTreeNode();
                    node.ContextMenuID = "SNP";
                    node.Category = "HEADING";
                    node.Attributes.Add("stringID", h.ID.ToString());
                    node.Attributes.Add("stringName", h.Name);
                    node.Attributes.Add("Editable", "true");
                    node.Attributes.Add("NodeData", h.ParentID.ToString());
                    node.AllowEdit = m_CanEdit;
                    node.Value = h.ID.ToString();
                    node.ToolTip = h.Name;
                    ValidateNode(oProject, node, h);
                    node.AllowDrag = m_CanEdit;
                    if (h.InspectionList.Count > 0) {
                        node.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
                    }
                    ParentNode.Nodes.Add(node);
                    if (h.SubHeadings.Count > 0) {
                        node.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
                    }
                    if (Recursive) {
                        AddChildNodes(node, Recursive, ClearNode, oProject);
                    }
                }
            }
        }

        /// <summary>
        /// Sets how a heading node looks. For projects below Inactive, or in the warranty period,
        /// and unless the session's vendor is unsuccessful, it applies red error marking and the
        /// edit state icon. For every project it then builds Text from status icons, the prefix and
        /// the HTML-encoded name.
        /// </summary>
        private void ValidateNode(Project oProject, RadTreeNode oTreeNode, Heading oHeading) {
            if (oProject.Status < ProjectStatusType.Inactive || oProject.Status == ProjectStatusType.WarrantyPeriod) {
                if (Session["SelectedVendorID"] == null || !BeldeRen.BusinessUnit.isUnsuccessful(oProject.ID, Convert.ToInt32(Session["SelectedVendorID"]))) {
                    // With validation shown, any error makes the node red and puts the error text
                    // in the tooltip; no error restores the normal style and leaves the tooltip
                    // unchanged.
                    if (Convert.ToBoolean(hdShowValidation.Value)) {
                        ValidateError status = DoValidation(oHeading, (int)oProject.ApprovalStatus);
                        if (status != ValidateError.None) {
                            oTreeNode.CssClass = "elreNo_RedText";
                            oTreeNode.ToolTip = GetValidationText(status);
                        } else {
                            oTreeNode.CssClass = "TreeNode";
                        }
                    }
                    // Before PreClosed1 the heading is read for unit 1; from then on it is read
                    // for the vendor unit in hdSelectedVendorID.
                    if (oProject.ApprovalStatus < BeldeRen.ApprovalStatus.PreClosed1) {
                        oHeading.SelectedVendorUnitID = 1;
                    } else {
                        oHeading.SelectedVendorUnitID = Convert.ToInt32(hdSelectedVendorID.Value);
                    }
                    // Master projects show the edited icon when ParagraphEdited reports no error.
                    // Other projects do this only before approval and below Inactive, where the
                    // to-edit icon takes priority.
                    if (oProject.isMaster) {
                        if (oHeading.GetValidation(ValidateOption.ParagraphEdited) == ValidateError.None) {
                            oTreeNode.ImageUrl = string.Format("{0}Edited16.gif", m_strImagePath);
                        } else {
                            oTreeNode.ImageUrl = "";
                        }
                    } else if (oProject.ApprovalStatus < BeldeRen.ApprovalStatus.Approved && oProject.Status < ProjectStatusType.Inactive) {
                        if (oHeading.GetValidation(ValidateOption.ParagraphToEdit) != ValidateError.None) {
                            oTreeNode.ImageUrl = string.Format("{0}ToEdit16.gif", m_strImagePath);
                        } else if (oHeading.GetValidation(ValidateOption.ParagraphEdited) == ValidateError.None) {
                            oTreeNode.ImageUrl = string.Format("{0}Edited16.gif", m_strImagePath);
                        } else {
                            oTreeNode.ImageUrl = "";
                        }
                    }
                }
            }

            // Collects status icons in display order: new mail or opened mail (never both), paper
            // clip for added attachments, and an alarm when reminders exist and deadlines are
            // enabled.
            ArrayList AllValidationFound = new ArrayList();
            if (oHeading.GetValidation(ValidateOption.NewMail) != ValidateError.None) {
                AllValidationFound.Add("Mail16.gif");
            } else if (oHeading.GetValidation(ValidateOption.OpenMail) == ValidateError.NewAttachment) {
                AllValidationFound.Add("OpenMail16.gif");
            }
            if (oHeading.GetValidation(ValidateOption.Attachment) == ValidateError.AttatchmentAdded) {
                AllValidationFound.Add("PaperClip16.gif");
            }
            if (Globals.isProductFeature(ProductFeatures.DeadlinesActive)) {
                ReminderList AllReminders = new ReminderList(oHeading, UserID, true, Convert.ToInt32(ProjectID.Value));
                if (AllReminders.Count > 0) {
                    AllValidationFound.Add("Alarm16.gif");
                }
            }
            StringBuilder strNodeText = new StringBuilder();
            foreach (string strImage in AllValidationFound) {
                // Each icon becomes an img tag with a resolved URL. The heading text is
                // HTML-encoded separately, so only these tags are markup.
                strNodeText.AppendFormat("<img src='{0}{1}'>", this.Parent.Page.ResolveUrl(m_strImagePath), strImage);
            }

            // A non-empty prefix is followed by ". ". For example, icons for mail and attachment,
            // prefix "2.1" and name "Scope" give two img tags followed by "2.1. Scope".
            if (oHeading.HeadingPrefix != "") {
                strNodeText.Append(HttpUtility.HtmlEncode(oHeading.HeadingPrefix) + ". ");
            }
            // The language is set just before Name is read, so the text uses the session's edit
            // language.
            if (Session["EditLanguage"] != null) {
                oHeading.LanguageContextID = Convert.ToInt32(Session["EditLanguage"]);
            }
            strNodeText.Append(HttpUtility.HtmlEncode(oHeading.Name));
            oTreeNode.Text = strNodeText.ToString();
        }
        /// <summary>
        /// Deletes a heading through the document's heading list. The deletion is logged before it
        /// is attempted. On success it removes the node, revalidates the former parent chain and
        /// raises a selection change with no node.
        /// </summary>
        private void DeleteNode(RadTreeNode NodeToDelete) {
            try {
                DocumentEx Doc = new DocumentEx(Convert.ToInt32(DocumentID.Value), UserID, Convert.ToInt32(ProjectID.Value), Convert.ToInt32(hdSelectedVendorID.Value));
                int iKeyID = Convert.ToInt32(NodeToDelete.Attributes["stringID"]);
                BeldeRen.Heading oHeading = new BeldeRen.Heading(iKeyID, UserID);
                BeldeRen.UserLog.Add(LogType.Delete, ActionWith.Heading, UserID, GetLocalResourceObject("LabelDeleteHeading").ToString(), oHeading, Request);

                if (Doc.SubHeadings.Remove(iKeyID)) {
                    RadTreeNode ParentNode = NodeToDelete.ParentNode;
                    NodeToDelete.Remove();
                    RefreshNodeSegmentUpstream(ParentNode);
                    OnTreeNodeSelectionChanged(new ChangeEventArgs(null));
                } else {
                    // On refusal the alert shows the resource message first and then the list's
                    // StatusMessage, as the "{1} {0}" format swaps them.
                    Alert(string.Format( "{1} {0}", Doc.SubHeadings.StatusMessage, GetLocalResourceObject("Treeview1Resource1.ErrorMsg.DeleteNode").ToString() ));
                }
            } catch (Exception ex) {
                Alert(ex.Message);
            } 
        }

        /// <summary>
        /// Moves a heading one place among its siblings in the data, then reloads the parent's
        /// children so the tree shows the new order. Only a node without a parent falls back to
        /// rebuilding the whole tree.
        /// </summary>
        private void MoveNode(MoveDirection Direction, RadTreeNode TreeNode) {
            DocumentEx Doc = new DocumentEx(Convert.ToInt32(DocumentID.Value), UserID, Convert.ToInt32(ProjectID.Value), Convert.ToInt32(hdSelectedVendorID.Value));
            Heading oHeading = Doc.SubHeadings.ItemByID(Convert.ToInt32(TreeNode.Attributes["stringID"]));
            int iHeadingID = Convert.ToInt32(TreeNode.Attributes["stringID"]);

            if (Direction == MoveDirection.Up) {
                oHeading.ParentHeading.SubHeadings.OrderUp(iHeadingID, oHeading.ParentID);
            } else {
                oHeading.ParentHeading.SubHeadings.OrderDown(iHeadingID, oHeading.ParentID);
            }
            RadTreeNode parentNode = TreeNode.ParentNode;
            if (parentNode != null) {
                AddChildNodes(parentNode, false);
                parentNode.Expanded = true;
            } else {
                BuildTree();
            }

        }
        protected void ContextClicked(object sender, RadTreeNodeEventArgs e) { }
        /// <summary>
        /// Moves the cut heading under NodeClicked. The document is used as the new parent when
        /// NodeClicked is the root (stringID 0).
        /// </summary>
        private void PasteCutNode(int iCutNodeID, RadTreeNode NodeClicked) {
            DocumentEx Doc = new DocumentEx(Convert.ToInt32(DocumentID.Value), UserID, Convert.ToInt32(ProjectID.Value), Convert.ToInt32(hdSelectedVendorID.Value));
            RadTreeNode NodeCut = RadTreeView1.FindNodeByValue(iCutNodeID.ToString());
            Heading CutHeading = Doc.SubHeadings.ItemByID(iCutNodeID);
            Heading CurrentHeading = Doc.SubHeadings.ItemByID(Convert.ToInt32(NodeClicked.Attributes["stringID"]));

            // Children are loaded first, so the moved node added below is not wiped out by a later
            // load of this node.
            if (!NodeClicked.Expanded) {
                AddChildNodes(NodeClicked, false);
                NodeClicked.Expanded = true;
            }
            bool bUpdated = false;
            if (Convert.ToInt32(NodeClicked.Attributes["stringID"]) == 0) {
                bUpdated = Doc.SubHeadings.Add(CutHeading);
            } else {
                bUpdated = CurrentHeading.SubHeadings.Add(CutHeading);
            }
            if (bUpdated) {
                // If the cut node is present in the tree, it is moved there directly and selected.
                // Otherwise the target's children are reloaded to show it.
                if (NodeCut != null) {
                    NodeCut.Remove();
                    NodeClicked.Nodes.Add(NodeCut);
                    RadTreeView1.UnselectAllNodes();
                    NodeCut.Selected = true;
                } else {
                    AddChildNodes(NodeClicked, false);
                    NodeClicked.Expanded = true;
                }
            }
            // The clipboard is emptied in the session and both hidden fields whether or not the
            // move succeeded.
            Session["CopyIndex"] = "-1";
            CopyIndex.Value = "-1";
            PasteIndex.Value = "-1";
        }
        /// <summary>
        /// Pastes a copy of the heading iCopyNodeID under NodeClicked. The kind of copy depends on
        /// whether the target and source projects are templates, and the new node is added and
        /// selected only if the data accepts it.
        /// </summary>
        private void PasteCopyNode(int iCopyNodeID, RadTreeNode NodeClicked) {
            Project myProject = new Project(Convert.ToInt32(ProjectID.Value),UserID);
            DocumentEx myDocument = new DocumentEx(Convert.ToInt32(DocumentID.Value), UserID, Convert.ToInt32(ProjectID.Value), Convert.ToInt32(hdSelectedVendorID.Value));
            Heading CopyNode = new Heading(iCopyNodeID, UserID);
            Heading CurrentHeading = myDocument.SubHeadings.ItemByID(Convert.ToInt32(NodeClicked.Attributes["stringID"]));

            if (!NodeClicked.Expanded) {
                AddChildNodes(NodeClicked, false);
                NodeClicked.Expanded = true;
            }
                Heading oCopyNode = null;
                // Template to template uses Template2Template, project to project uses Copy,
                // project into template uses Project2Template, and template into project uses
                // Supplement2Project. Together the four cases cover every combination.
                if (Project.isTemplate(myDocument.ProjectID) && Project.isTemplate(CopyNode.ProjectID)) {
                    oCopyNode = CopyNode.Copy(myDocument.ProjectID, CopyType.Template2Template, 0);
                } else if (!Project.isTemplate(myDocument.ProjectID) && !Project.isTemplate(CopyNode.ProjectID)) {
                    oCopyNode = CopyNode.Copy(myDocument.ProjectID, CopyType.Copy, 0);
                } else if (Project.isTemplate(myDocument.ProjectID) && !Project.isTemplate(CopyNode.ProjectID)) {
                    oCopyNode = CopyNode.Copy(myDocument.ProjectID, CopyType.Project2Template, 0);
                } else if (!Project.isTemplate(myDocument.ProjectID) && Project.isTemplate(CopyNode.ProjectID)) {
                    oCopyNode = CopyNode.Copy(myDocument.ProjectID, CopyType.Supplement2Project, 0);
                }
                if (oCopyNode != null) {
                    bool bUpdated = false;
                    if (Convert.ToInt32(NodeClicked.Attributes["stringID"]) == 0) {
                        bUpdated = myDocument.SubHeadings.Add(oCopyNode);
                    } else {
                        bUpdated = CurrentHeading.SubHeadings.Add(oCopyNode);
                    }
                    if (bUpdated) {
                        RadTreeNode newNode = new RadTreeNode();
                        newNode.ContextMenuID = "SNP";
                        newNode.Category = "HEADING";
                        newNode.ToolTip = oCopyNode.Name;
                        newNode.Attributes.Add("stringID", oCopyNode.ID.ToString());
                        // The new node's text and marking come from ValidateNode. A copied heading
                        // with children expands through a server callback.
                        ValidateNode(myProject, newNode, oCopyNode);
                        newNode.Value = oCopyNode.ID.ToString();
                        newNode.Attributes.Add("NodeData", oCopyNode.ParentID.ToString());
                        NodeClicked.Nodes.Add(newNode);
                        RadTreeView1.UnselectAllNodes();
                        if (oCopyNode.SubHeadings.Count > 0) {
                            newNode.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
                        }
                        newNode.Selected = true;
                    }
                }
            Session["CopyIndex"] = "-1";
            CopyIndex.Value = "-1";
            PasteIndex.Value = "-1";
        }
        /// <summary>
        /// JavaScriptStringEncode escapes quotes and line breaks so the message fits inside the
        /// single-quoted alert literal.
        /// </summary>
        private void Alert(string Message) {
            RegisterJavaScript(string.Format("alert('{0}'); ", HttpUtility.JavaScriptStringEncode(Message)));
        }
        /// <summary>
        /// Creates a new heading under ThisNode, gives it the resource default name, selects it,
        /// tells the host, and starts in-place editing in the browser. Errors are shown as alerts.
        /// </summary>
        private void AddNode(RadTreeNode ThisNode) {
            Project myProject = new Project(Convert.ToInt32(ProjectID.Value), UserID);
            DocumentEx myDocument = new DocumentEx(Convert.ToInt32(DocumentID.Value), UserID, Convert.ToInt32(ProjectID.Value), Convert.ToInt32(hdSelectedVendorID.Value));
            try {
                if (!ThisNode.Expanded) {
                    AddChildNodes(ThisNode, false);
                    ThisNode.Expanded = true;
                }
                Heading oHeading = null;
                // At the root a top-level heading is created and logged. If the document has
                // default content, that content is added too, and an alert is shown when it cannot
                // be.
                if (ThisNode.Attributes["stringID"] == "0") {
                    oHeading = myDocument.SubHeadings.Add(UserID);
                    BeldeRen.UserLog.Add(LogType.Add, ActionWith.Heading, UserID, GetLocalResourceObject("LabelAddHeading").ToString(), oHeading, Request);
                    if (!string.IsNullOrWhiteSpace(myDocument.ContentDefault) && !string.IsNullOrEmpty(myDocument.ContentDefault) && !Heading.AddHeadingContent(oHeading, myDocument.ID, UserID, Request)) {
                        RegisterJavaScript(String.Format("alert('{0}'); ", GetLocalResourceObject("LabelTemplateNotAvailable").ToString().Replace("'", "\\'")));
                    }
                } else {
                    // Below the root, the new heading becomes a child of the clicked heading.
                    oHeading = myDocument.SubHeadings.ItemByID(Convert.ToInt32( ThisNode.Attributes["stringID"] )).AddChild(UserID);
                }

                Document oDoc = new Document(oHeading.DocumentID, UserID);
                // Renumbers all headings when the document uses a prefix style, so the new
                // heading's prefix is set before its node text is built.
                if (oDoc.DocPrefixType != DocPrefixType.None) {
                    SetHeadingPrefix(oDoc);
                }
                oHeading.Name = GetLocalResourceObject("Treeview1Resource1.NewHeadingNodeName").ToString();

                RadTreeNode node = new RadTreeNode();
                node.ContextMenuID = "SNP";
                node.Attributes.Add("stringID", oHeading.ID.ToString());
                node.Category = "HEADING";
                if (Session["EditLanguage"] != null) {
                    oHeading.LanguageContextID = Convert.ToInt32(Session["EditLanguage"]);
                }

                node.ToolTip = oHeading.Name;
                node.Value = oHeading.ID.ToString();
                node.Attributes.Add("NodeData", oHeading.ParentID.ToString());

                ValidateNode(myProject, node, oHeading);
                ThisNode.Nodes.Add(node);
                RadTreeView1.UnselectAllNodes();
                node.Selected = true;
                OnTreeNodeSelectionChanged(new ChangeEventArgs(node));
                // Starts client-side editing of the new node after 1000 ms, once the tree has been
                // rendered again.
                RegisterJavaScript("setTimeout('DocumentTree.StartEdit()', 1000); ");
            } catch (Exception ex) {
                Alert(ex.Message);
            }
        }
        /// <summary>
        /// Returns the first validation error for a heading, or None. Validation flags are combined
        /// with bitwise OR, and the set chosen depends on the approval status. Templates always
        /// check participant and paragraph status. Statuses with no case, and vendor-only cases for
        /// non-vendors, leave the result at None.
        /// </summary>
        private ValidateError DoValidation(Heading oHeading, int iApproveStatusID) {
            BeldeRen.User currentUser = new BeldeRen.User(UserID, "");
            Project oProject = new Project(Convert.ToInt32(ProjectID.Value), UserID);

            ValidateError status = ValidateError.None;
            // For templates the approval status passed in is ignored, and the check runs for the
            // current user's business unit.
            if( Project.isTemplate( Convert.ToInt32(ProjectID.Value) )) {
                oHeading.SelectedVendorUnitID = currentUser.BusinessUnit.ID;
                status = oHeading.GetValidation((ValidateOption.Participant | ValidateOption.ParagraphStatus));
            } else {
                switch ((BeldeRen.ApprovalStatus)iApproveStatusID) {
                    case BeldeRen.ApprovalStatus.New:
                    case BeldeRen.ApprovalStatus.Closed:
                    case BeldeRen.ApprovalStatus.PreApproved:
                    case BeldeRen.ApprovalStatus.Approved:
                        oHeading.SelectedVendorUnitID = currentUser.BusinessUnit.ID;
                        status = oHeading.GetValidation((ValidateOption.Participant | ValidateOption.HeadingIsLastLevel | ValidateOption.HeadingBlocked | ValidateOption.WeightingNotCompleted | ValidateOption.QualificationInComplete | ValidateOption.VendorForApprovalIncomplete));
                        break;
                    case BeldeRen.ApprovalStatus.PreClosed1:
                    case BeldeRen.ApprovalStatus.PreClosed2:
                    case BeldeRen.ApprovalStatus.Closed1:
                        // From PreClosed1 to Closed1 only vendors are checked, and only for
                        // compliance.
                        if (currentUser.isVendor) {
                            oHeading.SelectedVendorUnitID = currentUser.BusinessUnit.ID;
                            status = oHeading.GetValidation((ValidateOption.ComplianceValidation));
                        }
                        break;
                    case BeldeRen.ApprovalStatus.PreClosed3:
                    case BeldeRen.ApprovalStatus.Closed3:
                        // Vendors are checked for their own unit with DocClosed1. Other users are
                        // checked for the unit in hdSelectedVendorID with DocClosed4.
                        if (currentUser.isVendor) {
                            oHeading.SelectedVendorUnitID = currentUser.BusinessUnit.ID;
                            status = oHeading.GetValidation((ValidateOption.QueryGeneric | ValidateOption.DocClosed1));
                        } else {
                            oHeading.SelectedVendorUnitID = Convert.ToInt32(hdSelectedVendorID.Value);
                            status = oHeading.GetValidation((ValidateOption.QueryGeneric | ValidateOption.DocClosed4));
                        }
                        break;
                    case BeldeRen.ApprovalStatus.PreClosed4:
                        if (currentUser.isVendor) {
                            oHeading.SelectedVendorUnitID = currentUser.BusinessUnit.ID;
                        } else {
                            oHeading.SelectedVendorUnitID = Convert.ToInt32(hdSelectedVendorID.Value);
                        }
                        status = oHeading.GetValidation((ValidateOption.AgentScore | ValidateOption.DocClosed2));
                        break;
                }

            }
            return status;
        }
        /// <summary>
        /// Loads a node's children when it expands.
        /// </summary>
        private void NodeExpand(object o, RadTreeNodeEventArgs e) {
            AddChildNodes(e.Node, false);
        }
        /// <summary>
        /// Marks a node and every loaded descendant as expanded. It does not load anything, so it
        /// follows a recursive AddChildNodes.
        /// </summary>
        private void Expand(RadTreeNode node) {
            node.Expanded = true;
            foreach (RadTreeNode _node in node.Nodes) {
                Expand(_node);
            }
        }
        /// <summary>
        /// Adds a node for oCopyNode under SelectedNode and loads its children. The node text is
        /// the HTML-encoded name in the edit language, without icons or prefix.
        /// </summary>
        private void RefreshTree(RadTreeNode SelectedNode, Heading oCopyNode) {
            SelectedNode.Expanded = false;

            RadTreeNode newNode = new RadTreeNode();
            newNode.ContextMenuID = "SNP";
            newNode.Attributes.Add("stringID", oCopyNode.ID.ToString());
            if (Session["EditLanguage"] != null) {
                oCopyNode.LanguageContextID = Convert.ToInt32(Session["EditLanguage"]);
            }
            newNode.Text = HttpUtility.HtmlEncode(oCopyNode.Name);
            newNode.Value = oCopyNode.ID.ToString();
            newNode.Attributes.Add("NodeData", oCopyNode.ParentID.ToString());
            SelectedNode.Nodes.Add(newNode);

            AddChildNodes(newNode, false);
            SelectedNode.Expanded = true;
        }

        /// <summary>
        /// Rebuilds the tree from scratch.
        /// </summary>
        private void DoValidate_SelectedIndexChanged(object sender, System.EventArgs e) {
            RadTreeView1.Controls.Clear();
            BuildTree();
        }

        /// <summary>
        /// Runs on every request, before postback event handlers. It sizes the tree from the
        /// browser size kept in the session, restores the copy clipboard, selects the icon folder
        /// and skins, and computes rights so handlers such as AddChildNodes see current m_Can
        /// flags.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e) {
            int nMenu = 0;
            // When the session says the menu is hidden, 197 more pixels go to the tree's width.
            if (Session["ShowMenu"] != null && !Convert.ToBoolean(Session["ShowMenu"])) {
                nMenu = 197;
            }
            int approvalMenu = 0;
            if (!BeldeRen.User.isVendorUser(UserID) && Project.GetApprovalStatus(Convert.ToInt32(ProjectID.Value)) == BeldeRen.ApprovalStatus.PreClosed3) {
                approvalMenu = 70;
            }

            // Width is browser width minus (940 - nMenu), but at least 180. For example, 1400 with
            // the menu hidden gives 1400 - 743 = 657; 1000 with it shown gives 60, which is raised
            // to 180.
            int nTreeWidth = Convert.ToInt32(Session["BrowserWidth"]) - (940 - nMenu) < 180 ? 180 : Convert.ToInt32(Session["BrowserWidth"]) - (940 - nMenu);
            // Height is browser height minus (145 + approvalMenu), but at least 100. For example,
            // 800 for a non-vendor at PreClosed3 gives 800 - 215 = 585.
            int nTreeHeight = Convert.ToInt32(Session["BrowserHeight"]) - (145 + approvalMenu) < 100 ? 100 : Convert.ToInt32(Session["BrowserHeight"]) - (145 + approvalMenu);
            RadTreeView1.Width = new Unit(nTreeWidth, UnitType.Pixel);
            RadTreeView1.Height = new Unit(nTreeHeight, UnitType.Pixel);

            // Only on first load is a copied heading ID carried over from the session, so a copy
            // made on another page can be pasted here.
            if (!this.Page.IsPostBack) {
                if (Session["CopyIndex"] != null) {
                    CopyIndex.Value = Session["CopyIndex"].ToString();
                }
            }

            if ((this.Page.Theme != null) && (this.Page.Theme != "")) {
                m_strImagePath = string.Format("~/App_Themes/{0}/img/icons/treeicons/", Page.Theme);
            }
            // Ticking the check-children box makes checking a parent check its children, with
            // tri-state boxes on parents.
            RadTreeView1.CheckChildNodes = chkCheckChild.Checked;
            RadTreeView1.TriStateCheckBoxes = chkCheckChild.Checked;

            RadTreeView1.Skin = Skin(false, false);
            RNP.Skin = Skin(false, false);
            SNP.Skin = Skin(false, false);

            // Rights here use the DocumentID from the query string, while BuildContextMenus uses
            // the hidden field.
            GroupRights(Convert.ToInt32(Request.QueryString["DocumentID"]));
        }

        /// <summary>
        /// Unlinks a part from its heading, which is the node's grandparent; the part sits under a
        /// grouping node. If it was the group's only part, the whole group is removed and the
        /// heading selected. Otherwise the next sibling, or the previous one, is selected before
        /// the node goes.
        /// </summary>
        private void DeletePart(RadTreeNode Node) {
            try {
                Heading parentHeading = new Heading(Convert.ToInt32(Node.ParentNode.ParentNode.Value), UserID);
                parentHeading.UnLinkPart(Convert.ToInt32(Node.Value));

                RadTreeNode parent = Node.ParentNode;
                if (parent.Nodes.Count == 1) {
                    RadTreeNode rp = parent.ParentNode;
                    rp.Nodes.Remove(parent);
                    rp.Selected = true;
                } else {
                    if (Node.Next != null) { Node.Next.Selected = true; } else if (Node.Prev != null) { Node.Prev.Selected = true; }
                    Node.ParentNode.Nodes.Remove(Node);
                }
            } catch (Exception ex) {
                Alert(ex.Message);
            }
        }
        /// <summary>
        /// Same as DeletePart, but unlinks a procedure from the grandparent heading.
        /// </summary>
        private void DeleteProcedure(RadTreeNode Node) {
            try {
                Heading parentHeading = new Heading(Convert.ToInt32(Node.ParentNode.ParentNode.Value), UserID);
                parentHeading.UnLinkProcedure(Convert.ToInt32(Node.Value));

                RadTreeNode parent = Node.ParentNode;
                if (parent.Nodes.Count == 1) {
                    RadTreeNode rp = parent.ParentNode;
                    rp.Nodes.Remove(parent);
                    rp.Selected = true;
                } else {
                    if (Node.Next != null) { Node.Next.Selected = true; } else if (Node.Prev != null) { Node.Prev.Selected = true; }
                    Node.ParentNode.Nodes.Remove(Node);
                }
            } catch (Exception ex) {
                Alert(ex.Message);
            }
        }

        /// <summary>
        /// From PreClosed3 on, adds a revision for each vendor unit that has Member permission on
        /// the heading, once per paragraph detail. For example, 2 details and 3 permitted units
        /// give 6 additions. Units are deduplicated first so one unit is not counted twice.
        /// </summary>
        private void AddRevisionforVendors(Heading oHeading, Project oProject, Paragraph oParagraph) {
            if (oProject.ApprovalStatus >= BeldeRen.ApprovalStatus.PreClosed3) {
                UserProjectRoleLinkList roleVendors = new UserProjectRoleLinkList((int)RoleCategory.Vendor);
                roleVendors.LoadAllVendorRoles(oProject.ID);
                roleVendors.FilterDuplicateUnits();
                foreach (ParagraphDetail paraDet in oParagraph.ParagraphDetails) {
                    foreach (UserProjectRoleLink roleVend in roleVendors) {
                        if (RoleManager.IsEnable(roleVend.UserID, oHeading.ID, Permisson.Member)) {
                            paraDet.Revisions.Add(roleVend.BusinessID);
                        }
                    }
                }
            } 
        }
        /// <summary>
        /// From PreClosed3 on, and only for a heading with no submissions yet, adds one response
        /// entry per distinct vendor unit in the project.
        /// </summary>
        private void AddSubmissionForVendors(Heading oHeading, Project oProject) {
            if (oProject.ApprovalStatus >= BeldeRen.ApprovalStatus.PreClosed3 && !oHeading.HasSubmissions() ) {
                UserProjectRoleLinkList roleVendors = new UserProjectRoleLinkList((int)RoleCategory.Vendor);
                roleVendors.LoadAllVendorRoles(oProject.ID);
                roleVendors.FilterDuplicateUnits();
                foreach (UserProjectRoleLink roleVend in roleVendors) {
                    oHeading.Responses.Add(roleVend.BusinessID);
                }
            } 
        }
        /// <summary>
        /// Reads and sets the tree's own size; Page_Load sets it again on every request.
        /// </summary>
        public Unit Height {
            get {
                return RadTreeView1.Height;
            }
            set {
                RadTreeView1.Height = value;
            }
        }
        public Unit Width {
            get {
                return RadTreeView1.Width;
            }
            set {
                RadTreeView1.Width = value;
            }
        }
        /// <summary>
        /// Assigns the chosen numbering style to the document and redirects to the same URL. The
        /// page then loads fresh, and the tree is built with the new prefixes.
        /// </summary>
        protected void ddlFormatNumber_SelectedIndexChanged(object sender, EventArgs e) {
            Document doc = new Document(Convert.ToInt32(DocumentID.Value), UserID, Convert.ToInt32(ProjectID.Value));
            doc.DocPrefixType = (DocPrefixType)Convert.ToInt32(ddlFormatNumber.SelectedValue);
            Response.Redirect(Request.RawUrl);
        }

        /// <summary>
        /// Does the same as changing the numbering drop-down: stores the chosen style and reloads
        /// the page.
        /// </summary>
        protected void LinkButtonRefresh_Click(object sender, EventArgs e) {
            Document doc = new Document(Convert.ToInt32(DocumentID.Value), UserID, Convert.ToInt32(ProjectID.Value));
            doc.DocPrefixType = (DocPrefixType)Convert.ToInt32(ddlFormatNumber.SelectedValue);
            Response.Redirect(Request.RawUrl);
        }
        /// <summary>
        /// Sets a heading's prefix to its own part, joined to the parent prefix with a dot, and
        /// recurses into its subheadings sorted by SortOrder, numbered from 1. For example, parent
        /// "2" and own "1" give "2.1", whose second child gets "2.1.2". With style None, every part
        /// is empty, which gives prefixes such as "." for nested headings.
        /// </summary>
        private void SetPrefixHeading(Heading heading, string strParentPrefix, string strOwnPrefix) {
            string actualPrefix = "";
            if (strParentPrefix == "") {
                actualPrefix = strOwnPrefix;
            } else {
                actualPrefix = strParentPrefix + "." + strOwnPrefix;
            }
            heading.HeadingPrefix = actualPrefix;
            string newPrefix = "";
            Headings subs = new Headings(heading.ID, true, UserID);
            subs.SortField = "SortOrder";
            subs.SortOrder = SortOrder.Ascending;
            subs.Sort();
            for (int i = 0; i < subs.Count; i++) {
                switch ((DocPrefixType)Convert.ToInt32( ddlFormatNumber.SelectedValue)) {
                    case DocPrefixType.Numbers:
                        newPrefix = Convert.ToString(i + 1);
                        break;
                    case DocPrefixType.Roman:
                        newPrefix = Globals.NumberToRoman((i + 1));
                        break;
                    case DocPrefixType.None:
                        newPrefix = "";
                        break;
                }
                SetPrefixHeading(subs[i], actualPrefix, newPrefix);
            }
        }
        /// <summary>
        /// Dispatches context menu clicks by item Value. The Values must match those set in
        /// BuildRNP and BuildSNP.
        /// </summary>
        protected void RadTreeView1_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e) {
            switch (e.MenuItem.Value) {
                case "ADD":
                    AddNode(e.Node);
                    break;
                case "DELETE":
                    DeleteNode(e.Node);
                    break;
                // Deletes every checked non-root node. The lookup skips nodes already gone because
                // an ancestor was deleted earlier in the same loop.
                case "DELETESELECTED":
                    foreach (RadTreeNode node in SelectedNodes) {
                        if (node.Category != "ROOT" && node.CheckState == TreeNodeCheckState.Checked) {
                            if (RadTreeView1.FindNodeByValue(node.Value) != null) { //check to see if not deleted in a previous pass
                                DeleteNode(node);
                            }
                        }
                    }
                    break;
                // Loads the whole subtree from the data, then marks every node in it expanded.
                case "EXPANDRECURSIVE":
                    AddChildNodes(e.Node, true);
                    Expand(e.Node);
                    break;
                case "MOVEUP":
                    MoveNode(MoveDirection.Up, e.Node);
                    break;
                case "MOVEDOWN":
                    MoveNode(MoveDirection.Down, e.Node);
                    break;
                // Saves the heading ID in CopyIndex to the session, so a paste later, including on
                // another page, can use it.
                case "COPY":
                    Session["CopyIndex"] = CopyIndex.Value;
                    break;
                // A pending cut takes priority over a copy. Afterwards the cut and copy slots are
                // cleared and the host is told about the clicked node.
                case "PASTE":
                    if (CutIndex.Value != "-1") {
                        PasteCutNode(Convert.ToInt32(CutIndex.Value), e.Node);
                    } else if (CopyIndex.Value != "-1") {
                        PasteCopyNode(Convert.ToInt32(CopyIndex.Value), e.Node);
                    }
                    CutIndex.Value = "-1";
                    Session["CopyIndex"] = "-1";
                    CopyIndex.Value = "-1";
                    OnTreeNodeSelectionChanged(new ChangeEventArgs(e.Node));
                    break;
            }
        }
        /// <summary>
        /// Collapsing throws the children away and restores the server callback, so the next expand
        /// reloads them fresh through RadTreeView1_NodeExpand.
        /// </summary>
        protected void RadTreeView1_NodeCollapse(object sender, RadTreeNodeEventArgs e) {
            e.Node.Nodes.Clear();
            e.Node.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
            e.Node.Expanded = false;

            if (RadTreeView1.SelectedNodes.Count == 0) {
                OnTreeNodeSelectionChanged(new ChangeEventArgs(null));
            }
        }
        /// <summary>
        /// Loads the node's children from the data each time it is expanded.
        /// </summary>
        protected void RadTreeView1_NodeExpand(object sender, RadTreeNodeEventArgs e) {
            AddChildNodes(e.Node, false);
            e.Node.Expanded = true;
        }
        /// <summary>
        /// Applies one dragged node to a drop target. Dropping on itself or on one of its own
        /// descendants is ignored. Over makes it a child through PasteCutNode; Above and Below
        /// reorder it among the target's siblings.
        /// </summary>
        protected void PreformDragandDrop(RadTreeViewDropPosition dropPosition, RadTreeNode sourceNode, RadTreeNode destNode) {
            if (sourceNode.Equals(destNode) || sourceNode.IsAncestorOf(destNode)) {
                return;
            }

            switch(dropPosition){
                case RadTreeViewDropPosition.Over:
                    if (!sourceNode.IsAncestorOf(destNode)) {
                        PasteCutNode(Convert.ToInt32(sourceNode.Value), destNode);
                    }
                    break;
                case RadTreeViewDropPosition.Below:
                case RadTreeViewDropPosition.Above:
                    // Nothing can be placed beside the root. The node is detached from the tree
                    // first, then reordered in the data under the target's parent, then inserted
                    // next to the target.
                    if (destNode.Attributes["stringID"] != "0") {
                        try {
                            sourceNode.Owner.Nodes.Remove(sourceNode);
                            int parentID = Convert.ToInt32(destNode.ParentNode.Value);
                            Heading h = new Heading(parentID, UserID);
                            // Above uses DropPosition.Down with InsertBefore, and Below uses
                            // DropPosition.Up with InsertAfter. This pairing must match what
                            // Reorder expects.
                            if (dropPosition == RadTreeViewDropPosition.Above) {
                                h.SubHeadings.Reorder(Convert.ToInt32(sourceNode.Value), Convert.ToInt32(destNode.Value), Convert.ToInt32(ProjectID.Value), parentID, DropPosition.Down);
                                destNode.InsertBefore(sourceNode);
                            } else {
                                h.SubHeadings.Reorder(Convert.ToInt32(sourceNode.Value), Convert.ToInt32(destNode.Value), Convert.ToInt32(ProjectID.Value), parentID, DropPosition.Up);
                                destNode.InsertAfter(sourceNode);
                            }
                        } catch (Exception ex) {
                            Alert(ex.Message);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Drops need a target node. With several nodes selected, each one is dropped on the same
        /// target in turn, in selection order.
        /// </summary>
        protected void RadTreeView1_NodeDrop(object sender, RadTreeNodeDragDropEventArgs e) {
            RadTreeNode sourceNode = e.SourceDragNode;
            RadTreeNode destNode = e.DestDragNode;
            RadTreeViewDropPosition dropPosition = e.DropPosition;

            if (e.DestDragNode != null) {
                if (sourceNode.TreeView.SelectedNodes.Count <= 1) {
                    PreformDragandDrop(dropPosition, sourceNode, destNode);
                } else if (sourceNode.TreeView.SelectedNodes.Count > 1) {
                    foreach (RadTreeNode node in sourceNode.TreeView.SelectedNodes) {
                        PreformDragandDrop(dropPosition, node, destNode);
                    }
                }
            }
        }

        /// <summary>
        /// Root clicks ask the host for a preview. A heading click revalidates that node and then
        /// reports it as the new selection.
        /// </summary>
        protected void RadTreeView1_NodeClick(object sender, RadTreeNodeEventArgs e) {
            if (e.Node.Value == "0") {
                OnPreviewDocument(new ChangeEventArgs(e.Node));
            } else {
                Project myProject = new Project(Convert.ToInt32(ProjectID.Value), UserID);
                Heading oHeading = new Heading(Convert.ToInt32(e.Node.Value), UserID);
                ValidateNode(myProject, e.Node, oHeading);
                OnTreeNodeSelectionChanged(new ChangeEventArgs(e.Node));
            }
        }

        /// <summary>
        /// An empty edit is ignored, so a heading cannot be renamed to nothing.
        /// </summary>
        protected void RadTreeView1_NodeEdit(object sender, RadTreeNodeEditEventArgs e) {
            if (e.Text != "") {
                UpdateNodeText(e.Node, e.Text);
            }
        }
        /// <summary>
        /// Makes the root the only selected node and asks the host for a document preview.
        /// </summary>
        protected void LinkButtonPreview_Click(object sender, EventArgs e) {
            RadTreeView1.SelectedNodes.Clear();
            RadTreeView1.Nodes[0].Selected = true;
            OnPreviewDocument(new ChangeEventArgs(RadTreeView1.Nodes[0]));
        }

        /// <summary>
        /// Same as the preview link, but raises the with-settings preview event.
        /// </summary>
        protected void LinkButtonPreviewSettings_Click(object sender, EventArgs e) {
            RadTreeView1.SelectedNodes.Clear();
            RadTreeView1.Nodes[0].Selected = true;
            OnPreviewDocumentWithSettings(new ChangeEventArgs(RadTreeView1.Nodes[0]));
        }

        protected void chkCheckChild_CheckedChanged(object sender, EventArgs e) {
        }
    }
}
