/*
 * Shows a lazily loaded Telerik tree of a paragraph library: one root, then groups, types,
 * paragraphs and the language versions of each paragraph. Initialize stores its settings in hidden
 * fields so they survive postbacks, works out the user's rights, builds the first two levels and
 * fills the right-click menus. After that, expand, collapse, click, edit, drop and context-menu
 * events rebuild or patch single branches. They find nodes through the "stringID" attribute and
 * choose behaviour by the node Category string. Changes are reported to the host page through four
 * events, and the list can be exported as a tab-separated file served as Excel.
 */
#region Using

using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using BeldeRen;
using Telerik.Web.UI;
using System.Collections; 
using System.Text; 
using System.IO; 
using System.Web.UI.HtmlControls;

#endregion

namespace SharedControls
{
	public partial class ParagraphTree: BaseUserControl
	{

        /// <summary>
        /// Raised by UpdateNodeText after a group, type, paragraph or detail has been renamed
        /// inline; the event args carry the renamed node.
        /// </summary>
        public event OnChangeEventHandler NodeEdited;
        /// <summary>
        /// Raises the event only when at least one handler is attached, so a host page that ignores
        /// edits causes no exception.
        /// </summary>
        protected virtual void OnNodeEdited(ChangeEventArgs e)
        {
            if (NodeEdited != null)
            {
                NodeEdited(this, e);
            }
        }

        public event OnChangeEventHandler NodeAdded;
        protected virtual void OnNodeAdded(ChangeEventArgs e)
        {
            if (NodeAdded != null)
            {
                NodeAdded(this, e);
            }
        }

        /// <summary>
        /// Raised with the clicked node, or with null after deletes, collapses and a full reload,
        /// so the host page can show or clear its detail view for that node.
        /// </summary>
        public event OnChangeEventHandler TreeNodeSelectionChanged;
        protected virtual void OnTreeNodeSelectionChanged(ChangeEventArgs e)
        {
            if (TreeNodeSelectionChanged != null)
            {
                TreeNodeSelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Raised after every drop attempt with an ArrayList holding the source node then the
        /// destination node, whether or not the move was stored.
        /// </summary>
        public event OnChangeEventHandler ParagraphTreeNodeDropped;
        protected virtual void OnParagraphTreeNodeDropped(ChangeEventArgs e)
        {
            if (ParagraphTreeNodeDropped != null)
            {
                ParagraphTreeNodeDropped(this, e);
            }
        }

		/// <summary>
		/// Permission flags set only by GroupRights during Initialize and read by the menu
		/// builders; as instance fields they start out false on every request until Initialize
		/// runs.
		/// </summary>
		public bool isShow = false;
		public bool canAdd = false;
		public bool canEdit = false;
		public bool canDelete = false;

        /// <summary>
        /// Passes straight through to the tree; Initialize and the auto-resize step in Page_Load
        /// may overwrite a value set here.
        /// </summary>
        public Unit Height
        {
            set {this.treeViewSCPT.Height = value;}
            get {return treeViewSCPT.Height;}
        }

        public Unit Width
        {
            set { this.treeViewSCPT.Width = value; }
            get { return treeViewSCPT.Width; }
        }

        /// <summary>
        /// Kept in a hidden field so the flag survives postbacks; the getter uses
        /// Convert.ToBoolean, so the field must already hold True or False, which Initialize
        /// ensures by writing false before any read.
        /// </summary>
        public bool isTenderPreparation
        {
            set { this._isTenderPreparation.Value = value.ToString(); }
            get { return Convert.ToBoolean(this._isTenderPreparation.Value); }
        }

        /// <summary>
        /// Also kept in a hidden field; Page_Load sets it to true on the first request, and the
        /// node builders read it to decide whether paragraphs, details and new types may be
        /// dragged.
        /// </summary>
        public bool CanDragDrop
        {
            set { this.m_CanDragDrop.Value = value.ToString(); }
            get
            {
                // admin overrides the Tender form setting
                if (this.UserID == 1) 
                    return true;

                return Convert.ToBoolean(this.m_CanDragDrop.Value);
            }
        }

		#region Properties

        /// <summary>
        /// Short form for the plain paragraph library: Paragraph filter, unit 0, not in deliver
        /// mode; width and height are passed on in the order the long overload expects.
        /// </summary>
        public void Initialize(int iProjectID, bool NodeEdit, int iHeight, int iWidth, bool bAutoResize)
        {
            Initialize(iProjectID, ParagraphTreeFilter.Paragraph, 0, false, NodeEdit, iWidth, iHeight, bAutoResize);
        }

        /// <summary>
        /// Must run before the tree is used: it writes every setting the later postback handlers
        /// read back (filter, node-edit flag, deliver flag, project ID, auto-resize), then builds
        /// the tree and menus. With a UserID of 0 only the settings and sizes are stored; the tree
        /// and menus are left as they are.
        /// </summary>
        public void Initialize(int iProjectID, ParagraphTreeFilter Filter, int iUnitID, bool isDeliver, bool NodeEdit, int iWidth, int iHeight, bool bAutoResize)
        {
            // Read back by Page_Load on later requests; it must hold a boolean string or
            // Convert.ToBoolean there throws.
            this.hdAutoResize.Value = bAutoResize.ToString();

            // A size of 0 keeps the tree's current height or width, so callers can fix one
            // dimension and leave the other.
            if (iHeight != 0)
                this.treeViewSCPT.Height = new System.Web.UI.WebControls.Unit(iHeight, UnitType.Pixel);

            if (iWidth != 0)
                this.treeViewSCPT.Width = new System.Web.UI.WebControls.Unit(iWidth, UnitType.Pixel);

            // Stored as strings such as "True" and "2"; every builder converts them back with
            // Convert.ToBoolean or Convert.ToInt32, which is why these fields must never be left
            // empty.
            this.NodeEdit.Value = NodeEdit.ToString();
            this.TreeFilter.Value = ((int)Filter).ToString();
            this.hdUnitID.Value = iUnitID.ToString();
            this.isDeliver.Value = isDeliver.ToString();
            this.hdTreeName.Value = "Paragraph";
            // Reset first so a later postback never sees the value from an earlier project, then
            // set to true only if the project check below says so.
            this.isTenderPreparation = false;

            if (iProjectID > 0)
            {
                Project oProject = new Project(iProjectID, this.UserID);
                // An approval status of 0 or 1 counts as tender preparation; for example status 1
                // sets the flag and hides the export link, while status 3 leaves it false and
                // shows the link.
                if ((int)oProject.ApprovalStatus <= 1)
                    this.isTenderPreparation = true;
            }

            // the export is only offered for projects past tender preparation
            if (iProjectID == 0)
                this.LinkButton1.Visible = false;
            else if (this.isTenderPreparation)
                this.LinkButton1.Visible = false;
            else
                this.LinkButton1.Visible = true;

            if (this.UserID != 0)
            {
                if (this.TreeFilter.Value == "")
                    this.TreeFilter.Value = "1";

                // The tree is cleared here and cleared again in BuildTree; the project ID must be
                // stored before building, because the add and delete paths read ProjectID.Value.
                this.treeViewSCPT.Nodes.Clear();
                this.ProjectID.Value = iProjectID.ToString();

                BuildTree();
                // Must come before BuildContextMenus: the menu builders set Enabled from canAdd,
                // canEdit and canDelete, which this call fills. For a filter with no case in
                // CheckUserTypeRight, such as PMTask, the flags stay false and the add, edit and
                // delete items are disabled.
                CheckUserTypeRight(Filter, iProjectID);
                BuildContextMenus();
            }
        }

        /// <summary>
        /// Server side of a hidden button that client script triggers after writing a command into
        /// hdButtonAction.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            // format: ACTION|nodeID,...
            string[] actionParts = this.hdButtonAction.Value.Split('|');
            // The value must contain a '|', or reading element 1 throws; for example
            // "REFRESHNODE|PARAGRAPH12" gives the action "REFRESHNODE" and a first ID of
            // "PARAGRAPH12".
            string[] nodeIDs = actionParts[1].Split(',');
            string action = actionParts[0];

            GetNodeByAttribute(this.treeViewSCPT, "stringID", nodeIDs[0]);

            // Actions not listed here are ignored, and an empty action does nothing.
            switch (action)
            {
                case "REFRESHNODE":
                    RefreshNode();
                    break;
                case "RELOAD":
                    BuildTree();
                    break;
                // Both status-change actions go through the selected node; with nothing selected
                // there is nothing to update, so the check skips the call.
                case "ONDETAILSTATUSCHANGED":
                case "ONSTATUSCHANGED":
                    if (this.treeViewSCPT.SelectedNode != null)
                        UpdateAfterStatusChanged(this.treeViewSCPT.SelectedNode);
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the whole tree from scratch: one root node, then all groups, each with its
        /// types loaded straight away; paragraphs are fetched only when a type is expanded.
        /// </summary>
        private void BuildTree()
        {
            this.treeViewSCPT.Nodes.Clear();

            RadTreeNode rootNode = new RadTreeNode();
            // The root gets stringID "0" and Value "0"; NodeExpandAll finds it through that value,
            // and the client also uses "0" to mean the root.
            rootNode.Attributes.Add("stringID", "0");
            rootNode.AllowEdit = false;
            rootNode.Text = this.GetLocalResourceObject("LabelProcedureLibrary").ToString();
            rootNode.ToolTip = rootNode.Text;
            rootNode.Value = "0";
            rootNode.Expanded = true;
            // ClientSide because the groups are loaded here and not on demand; Category
            // "ParagraphTree" is the key that NodeExpand uses to reload the groups.
            rootNode.ExpandMode = Telerik.Web.UI.TreeNodeExpandMode.ClientSide;
            rootNode.Category = "ParagraphTree";

            // Filters 1 and 2 get the editable root menu PR; every other filter gets PNE, which
            // only offers Expand All. The same 1-or-2 test picks the menu at every level below.
            if (Convert.ToInt32(this.TreeFilter.Value) == 1 || Convert.ToInt32(this.TreeFilter.Value) == 2)
                rootNode.ContextMenuID = "PR";
            else
                rootNode.ContextMenuID = "PNE";

            rootNode.AllowDrag = false;
            rootNode.AllowDrop = false;

            this.treeViewSCPT.Nodes.Insert(0, rootNode);
            AddGroups(rootNode);
        }

        /// <summary>
        /// Maps the stored filter to the rights function; Paragraph maps to the project function
        /// once a project ID above 0 is stored, and unknown filters fall back to the paragraph
        /// library.
        /// </summary>
        public Function GetPermission()
        {
            switch ((ParagraphTreeFilter)Convert.ToInt32(this.TreeFilter.Value))
            {
                case ParagraphTreeFilter.PMTask:
                    return Function.PMTaskLibrary;
                case ParagraphTreeFilter.Paragraph:
                    if (Convert.ToInt32(this.ProjectID.Value) > 0)
                        return Function.ProjectParagraphs;
                    return Function.ParagraphLibrary;
                case ParagraphTreeFilter.Checklist:
                    return Function.ChecklistLibrary;
                case ParagraphTreeFilter.Instruction:
                    return Function.InstructionLibrary;
                case ParagraphTreeFilter.Procedure:
                    return Function.ProcedureLibrary;
                case ParagraphTreeFilter.Deliverable:
                    return Function.DeliverableLibrary;
                default:
                    return Function.ParagraphLibrary;
            }
        }

        /// <summary>
        /// Fills the permission fields for the filter passed in, using the same mapping as
        /// GetPermission except that PMTask has no case and leaves every flag false.
        /// </summary>
        private void CheckUserTypeRight(ParagraphTreeFilter Filter, int iProjectID)
        {
            switch (Filter)
            {
                case ParagraphTreeFilter.Paragraph:
                    if (iProjectID > 0)
                        GroupRights(Function.ProjectParagraphs);
                    else
                        GroupRights(Function.ParagraphLibrary);
                    break;
                case ParagraphTreeFilter.Checklist:
                    GroupRights(Function.ChecklistLibrary);
                    break;
                case ParagraphTreeFilter.Instruction:
                    GroupRights(Function.InstructionLibrary);
                    break;
                case ParagraphTreeFilter.Procedure:
                    GroupRights(Function.ProcedureLibrary);
                    break;
                case ParagraphTreeFilter.Deliverable:
                    GroupRights(Function.DeliverableLibrary);
                    break;
            }
        }

        /// <summary>
        /// Asks GroupManager for each of the four rights and keeps the answers for the server-side
        /// menus and the client script.
        /// </summary>
        private void GroupRights(Function function)
        {
            new BeldeRen.User(this.UserID, "");

            isShow = GroupManager.IsEnable(this.UserID, function, Permisson.Show);
            canAdd = GroupManager.IsEnable(this.UserID, function, Permisson.Add);
            canEdit = GroupManager.IsEnable(this.UserID, function, Permisson.Edit);
            canDelete = GroupManager.IsEnable(this.UserID, function, Permisson.Delete);

            // Written in lower case ("true"/"false") so client script can compare the text
            // directly; the values persist in the hidden fields across postbacks.
            this.hdAdd.Value = canAdd.ToString().ToLower();
            this.hdEdit.Value = canEdit.ToString().ToLower();
            this.hdDelete.Value = canDelete.ToString().ToLower();
        }

        /// <summary>
        /// Creates a new group through the store and appends it under the clicked node; if Add
        /// returns null nothing changes in the tree.
        /// </summary>
        private void AddParagraphGroup(RadTreeNode NodeClicked)
        {
            // Unlike the listing code, which always asks for project 0, adding uses the stored
            // ProjectID.
            ParagraphGroups oParagraphGroups = new ParagraphGroups(this.UserID, Convert.ToInt32(this.ProjectID.Value));
            ParagraphGroup oParagraphGroup = oParagraphGroups.Add();

            if (oParagraphGroup != null)
            {
                RadTreeNode groupNode = new RadTreeNode();
                // IDs follow the pattern prefix plus number, e.g. group 5 becomes
                // "PARAGRAPHGROUP5"; GetNodeByAttribute and the client rely on this pattern to
                // find nodes again.
                groupNode.Attributes.Add("stringID", "PARAGRAPHGROUP" + oParagraphGroup.ID.ToString());
                groupNode.Text = oParagraphGroup.Name;
                groupNode.ToolTip = this.GetLocalResourceObject("SelectToView").ToString();
                groupNode.Value = oParagraphGroup.ID.ToString();
                groupNode.AllowDrag = false;
                // A new group can receive drops only while CanDragDrop is true, but it can never
                // be dragged itself.
                groupNode.AllowDrop = CanDragDrop;
                groupNode.Category = "ParagraphTree_GROUP";

                if (Convert.ToInt32(this.TreeFilter.Value) == 1 || Convert.ToInt32(this.TreeFilter.Value) == 2)
                    groupNode.ContextMenuID = "PTGP";
                else
                    groupNode.ContextMenuID = "PNE";

                groupNode.AllowEdit = Convert.ToBoolean(this.NodeEdit.Value);

                NodeClicked.Nodes.Add(groupNode);
                NodeClicked.Selected = false;
                NodeClicked.Expanded = true;
                groupNode.Selected = true;

                OnNodeAdded(new ChangeEventArgs(groupNode));
                // After one second the client puts the selected new node into inline edit mode so
                // the user can name it; the rename then comes back through NodeEdit and
                // UpdateNodeText.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "StartEdit", "setTimeout('ParagraphTree.StartEdit()',1000); ", true);
            }
        }

        private void AddGroups(RadTreeNode ParentNode)
        {
            AddGroups(ParentNode, false);
        }

        /// <summary>
        /// Clears the parent and adds one node per group, sorted by name. Each group's types are
        /// always loaded at once; LoadRecursive also expands the groups and loads paragraphs and
        /// language versions beneath them.
        /// </summary>
        private void AddGroups(RadTreeNode ParentNode, bool LoadRecursive)
        {
            ParentNode.Nodes.Clear();
            // The listing always asks for project 0 here, whatever ProjectID holds, so the tree
            // shows the library entries for the stored filter.
            int projectID = 0;

            // Sort needs SortField and SortOrder set first; with "Name" ascending, groups "Pumps"
            // and "Fans" appear as Fans then Pumps.
            ParagraphGroups oParagraphGroups = new ParagraphGroups(this.UserID, projectID, (ParagraphTreeFilter)Convert.ToInt32(this.TreeFilter.Value));
            oParagraphGroups.SortField = "Name";
            oParagraphGroups.SortOrder = BeldeRen.SortOrder.Ascending;
            oParagraphGroups.Sort();

            foreach (ParagraphGroup oParagraphGroup in oParagraphGroups)
            {
                // A type list is loaded per group only to count deliverable types for the test
                // below; AddParentTypes loads the types again for display.
                ParagraphTypeList oParagraphTypes = new ParagraphTypeList(this.UserID, oParagraphGroup.ID, projectID, (ParagraphTreeFilter)Convert.ToInt32(this.TreeFilter.Value), true);

                int deliverCount = 0;
                foreach (ParagraphType oParagraphType in oParagraphTypes)
                {
                    if (Convert.ToBoolean(this.isDeliver.Value) && oParagraphType.Deliver)
                        deliverCount++;
                }

                if (oParagraphTypes.Count == 0 || (Convert.ToBoolean(this.isDeliver.Value) && deliverCount >= 0 || !Convert.ToBoolean(this.isDeliver.Value)))
                {
                    RadTreeNode groupNode = new RadTreeNode();
                    groupNode.Attributes.Add("stringID", "PARAGRAPHGROUP" + oParagraphGroup.ID.ToString());
                    groupNode.Text = oParagraphGroup.Name;
                    groupNode.ToolTip = this.GetLocalResourceObject("SelectToView").ToString() + " " + oParagraphGroup.Name + " ";
                    groupNode.Value = oParagraphGroup.ID.ToString();
                    // Groups loaded here may always be dragged and dropped on, unlike groups made
                    // by AddParagraphGroup, whose drag and drop follow CanDragDrop.
                    groupNode.AllowDrag = true;
                    groupNode.AllowDrop = true;
                    groupNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Folder_closed.gif", this.Page.Theme);
                    groupNode.ExpandedImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Folder_open.gif", this.Page.Theme);
                    groupNode.Category = "ParagraphTree_GROUP";

                    if (Convert.ToInt32(this.TreeFilter.Value) == 1 || Convert.ToInt32(this.TreeFilter.Value) == 2)
                        groupNode.ContextMenuID = "PTGP";
                    else
                        groupNode.ContextMenuID = "PNE";

                    groupNode.AllowEdit = Convert.ToBoolean(this.NodeEdit.Value);
                    ParentNode.Nodes.Add(groupNode);

                    // Only the recursive path marks the group as expanded; otherwise its types are
                    // still loaded but it stays collapsed.
                    if (LoadRecursive)
                    {
                        groupNode.Expanded = true;
                        AddParentTypes(groupNode, true);
                    }
                    else
                    {
                        AddParentTypes(groupNode);
                    }
                }
            }
        }

        private void AddParentTypes(RadTreeNode ParentNode)
        {
            AddParentTypes(ParentNode, false);
        }

        /// <summary>
        /// Clears the group node and adds its types sorted by name, passing the deliver flag to the
        /// store. Each type's expand mode depends on whether it has paragraphs, so an empty type
        /// shows no expand arrow and never triggers a callback.
        /// </summary>
        private void AddParentTypes(RadTreeNode ParentNode, bool LoadRecursive)
        {
            ParentNode.Nodes.Clear();
            int projectID = 0;

            // Uses the group node's Value as the group ID, so the parent must be a group node
            // whose Value holds a number.
            ParagraphTypeList oParagraphTypes = new ParagraphTypeList(this.UserID, Convert.ToInt32(ParentNode.Value), projectID, (ParagraphTreeFilter)Convert.ToInt32(this.TreeFilter.Value), Convert.ToBoolean(this.isDeliver.Value), true);
            oParagraphTypes.SortField = "Name";
            oParagraphTypes.SortOrder = BeldeRen.SortOrder.Ascending;
            oParagraphTypes.Sort();

            foreach (ParagraphType oParagraphType in oParagraphTypes)
            {
                RadTreeNode typeNode = new RadTreeNode();
                typeNode.Attributes.Add("stringID", "PARAGRAPHTYPE" + oParagraphType.ID.ToString());
                typeNode.ToolTip = this.GetLocalResourceObject("SelectToView").ToString() + " " + oParagraphType.Name + " ";
                typeNode.Text = oParagraphType.Name;
                typeNode.Value = oParagraphType.ID.ToString();
                typeNode.AllowDrag = true;
                typeNode.AllowDrop = true;
                typeNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Folder_closed.gif", this.Page.Theme);
                typeNode.ExpandedImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Folder_open.gif", this.Page.Theme);
                typeNode.Category = "ParagraphTree_TYPE";

                // Type nodes use the PTP menu, with add, delete, copy, paste and expand all, when
                // the filter is 1 or 2.
                if (Convert.ToInt32(this.TreeFilter.Value) == 1 || Convert.ToInt32(this.TreeFilter.Value) == 2)
                    typeNode.ContextMenuID = "PTP";
                else
                    typeNode.ContextMenuID = "PNE";

                typeNode.AllowEdit = Convert.ToBoolean(this.NodeEdit.Value);

                // Loads the full paragraph list per type only to count it: 3 paragraphs give
                // ServerSideCallBack, so expanding calls NodeExpand; 0 gives ClientSide.
                Paragraphs oParagraphs = new Paragraphs(this.UserID, oParagraphType.ID, projectID, (ParagraphTreeFilter)Convert.ToInt32(this.TreeFilter.Value), true);
                if (oParagraphs.Count > 0)
                    typeNode.ExpandMode = Telerik.Web.UI.TreeNodeExpandMode.ServerSideCallBack;
                else
                    typeNode.ExpandMode = Telerik.Web.UI.TreeNodeExpandMode.ClientSide;

                ParentNode.Nodes.Add(typeNode);

                // In the recursive case the paragraphs and their language versions are loaded now
                // instead of on expand.
                if (LoadRecursive)
                {
                    typeNode.Expanded = true;
                    AddParagraphNodes(typeNode, true);
                }
            }
        }

        /// <summary>
        /// Replaces the paragraph node's children with one node per language version; the node's
        /// Value must hold the paragraph ID.
        /// </summary>
        private void AddLanguageVersions(RadTreeNode ParentNode)
        {
            ParentNode.Nodes.Clear();

            ParagraphDetails oParagraphDetails = new ParagraphDetails(this.UserID, Convert.ToInt32(ParentNode.Value), (ParagraphTreeFilter)Convert.ToInt32(this.TreeFilter.Value), true);

            foreach (ParagraphDetail oParagraphDetail in oParagraphDetails)
            {
                RadTreeNode detailNode = new RadTreeNode();
                detailNode.Attributes.Add("stringID", "PARAGRAPHDETAIL" + oParagraphDetail.ID.ToString());
                detailNode.Text = oParagraphDetail.Name;

                // Any status other than 2 gets the LabelNoApprove tooltip and the red text class;
                // status 2 shows the name as the tooltip.
                if (oParagraphDetail.StatusID != 2)
                {
                    detailNode.ToolTip = this.GetLocalResourceObject("LabelNoApprove").ToString();
                    detailNode.CssClass = "elreNo_RedText";
                }
                else
                {
                    detailNode.ToolTip = oParagraphDetail.Name;
                }

                detailNode.AllowDrag = false;
                detailNode.AllowDrop = false;
                detailNode.AllowEdit = Convert.ToBoolean(this.NodeEdit.Value);
                // The icon file name is the language name, e.g. a detail in "German" uses
                // "German.gif" from the current theme's tree icons.
                detailNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/" + oParagraphDetail.LanguageName + ".gif", this.Page.Theme);
                detailNode.Category = "ParagraphTree_PARAGRAPHDETAIL";

                if (Convert.ToInt32(this.TreeFilter.Value) == 1 || Convert.ToInt32(this.TreeFilter.Value) == 2)
                    detailNode.ContextMenuID = "PD";
                else
                    detailNode.ContextMenuID = "PNE";

                detailNode.Value = oParagraphDetail.ID.ToString();
                ParentNode.Nodes.Add(detailNode);
            }
        }

        private void AddParagraphNodes(RadTreeNode ParentNode)
        {
            AddParagraphNodes(ParentNode, false);
        }

        /// <summary>
        /// Replaces a type node's children with its paragraphs, in the order the store returns
        /// them, and records on each paragraph node which languages it already has.
        /// </summary>
        private void AddParagraphNodes(RadTreeNode ParentNode, bool LoadRecursive)
        {
            ParentNode.Nodes.Clear();
            int projectID = 0;

            Paragraphs oParagraphs = new Paragraphs(this.UserID, Convert.ToInt32(ParentNode.Value), projectID, (ParagraphTreeFilter)Convert.ToInt32(this.TreeFilter.Value), true);

            foreach (Paragraph oParagraph in oParagraphs)
            {
                RadTreeNode paragraphNode = new RadTreeNode();
                paragraphNode.Attributes.Add("stringID", "PARAGRAPH" + oParagraph.ID.ToString());
                paragraphNode.Text = oParagraph.Name;

                if (oParagraph.StatusID != 2)
                {
                    paragraphNode.ToolTip = this.GetLocalResourceObject("LabelNoApprove").ToString();
                    paragraphNode.CssClass = "elreNo_RedText";
                }
                else
                {
                    paragraphNode.ToolTip = oParagraph.Name;
                }

                // Paragraphs may be dragged only when CanDragDrop allows it, and nothing may be
                // dropped onto a paragraph.
                paragraphNode.AllowDrag = CanDragDrop;
                paragraphNode.AllowDrop = false;
                paragraphNode.AllowEdit = Convert.ToBoolean(this.NodeEdit.Value);

                if (!Convert.ToBoolean(this.isDeliver.Value))
                {
                    if (oParagraph.Editable)
                        paragraphNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/procedure_e.gif", this.Page.Theme);
                    else
                        paragraphNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/paragraph.gif", this.Page.Theme);
                }
                else
                {
                    if (oParagraph.Editable)
                        paragraphNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/procedure_e.gif", this.Page.Theme);
                    else
                        paragraphNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/paragraph.gif", this.Page.Theme);
                }

                // The paragraph Category comes from a hidden field, so the page decides whether
                // paragraph nodes count as "ParagraphTree_PARAGRAPH" or "ParagraphTree_PROCEDURE";
                // the Category switches elsewhere handle both.
                paragraphNode.Category = this.hdParagraphCategory.Value;

                if (Convert.ToInt32(this.TreeFilter.Value) == 1 || Convert.ToInt32(this.TreeFilter.Value) == 2)
                    paragraphNode.ContextMenuID = "P";
                else
                    paragraphNode.ContextMenuID = "PNE";

                paragraphNode.Value = oParagraph.ID.ToString();
                ParentNode.Nodes.Add(paragraphNode);

                // remember the languages that already exist
                string excludeMenu = "";
                // One more store query per paragraph to collect its language IDs; with versions in
                // languages 3 and 7 the attribute becomes "3,7,", and with none it stays empty.
                ParagraphDetails oParagraphDetails = new ParagraphDetails(this.UserID, oParagraph.ID, (ParagraphTreeFilter)Convert.ToInt32(this.TreeFilter.Value), true);
                foreach (ParagraphDetail oParagraphDetail in oParagraphDetails)
                {
                    excludeMenu = excludeMenu + oParagraphDetail.LanguageID + ",";
                }
                // Read by client script and by DeleteParagraphDetail and AddParagraphDetails,
                // which keep it up to date when versions are removed or added.
                paragraphNode.Attributes.Add("ExcludeCMenu", excludeMenu);

                // Only paragraphs with at least one language version get a server callback on
                // expand; the others keep the tree's default expand mode.
                if (excludeMenu != "")
                    paragraphNode.ExpandMode = Telerik.Web.UI.TreeNodeExpandMode.ServerSideCallBack;

                // Only paragraphs that have versions are shown expanded, but their version nodes
                // are loaded either way.
                if (LoadRecursive)
                {
                    if (excludeMenu != "")
                        paragraphNode.Expanded = true;

                    AddLanguageVersions(paragraphNode);
                }
            }
        }

        /// <summary>
        /// Applies an inline rename to both the node and the matching business object, picked by
        /// Category, then raises NodeEdited for every category, even one the switch does not
        /// handle.
        /// </summary>
        private void UpdateNodeText(RadTreeNode NodeEdited, string NewText)
        {
            switch (NodeEdited.Category)
            {
                case "ParagraphTree_GROUP":
                    NodeEdited.Text = NewText;
                    NodeEdited.ToolTip = NewText;
                    // Only the group case also updates the tooltip; type and paragraph nodes keep
                    // their old tooltip until they are rebuilt.
                    ParagraphGroup oParagraphGroup = new ParagraphGroup(Convert.ToInt32(NodeEdited.Value), this.UserID);
                    oParagraphGroup.Name = NodeEdited.Text;
                    break;
                case "ParagraphTree_TYPE":
                    NodeEdited.Text = NewText;
                    ParagraphType oParagraphType = new ParagraphType(Convert.ToInt32(NodeEdited.Value), 1);
                    oParagraphType.Name = NodeEdited.Text;
                    break;
                case "ParagraphTree_PARAGRAPH":
                case "ParagraphTree_PROCEDURE":
                    NodeEdited.Text = NewText;
                    Paragraph oParagraph = new Paragraph(Convert.ToInt32(NodeEdited.Value), this.UserID);
                    oParagraph.Name = NodeEdited.Text;
                    NodeEdited.CssClass = "";

                    if (!Convert.ToBoolean(this.isDeliver.Value))
                    {
                        if (oParagraph.Editable)
                            NodeEdited.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/procedure_e.gif", this.Page.Theme);
                        else
                            NodeEdited.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/paragraph.gif", this.Page.Theme);
                    }
                    else
                    {
                        if (oParagraph.Editable)
                            NodeEdited.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/procedure_e.gif", this.Page.Theme);
                        else
                            NodeEdited.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/procedure.gif", this.Page.Theme);
                    }
                    break;
                case "ParagraphTree_PARAGRAPHDETAIL":
                    NodeEdited.Text = NewText;
                    ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(NodeEdited.Value), "", this.UserID);
                    oParagraphDetail.Name = NodeEdited.Text;
                    NodeEdited.CssClass = "";
                    break;
            }

            // Raised after the switch, so handlers see the new text already on the node.
            OnNodeEdited(new ChangeEventArgs(NodeEdited));
        }

        /// <summary>
        /// After a status change, rebuilds the paragraphs under the enclosing type when the store's
        /// count differs from the child count shown, then tells the host about the edited node.
        /// </summary>
        private void UpdateAfterStatusChanged(RadTreeNode NodeEdited)
        {
            RadTreeNode typeNode = GetTypeNode(NodeEdited);

            if (typeNode != null)
            {
                Paragraphs oParagraphs = new Paragraphs(this.UserID, Convert.ToInt32(typeNode.Value), Convert.ToInt32(this.ProjectID.Value), (ParagraphTreeFilter)Convert.ToInt32(this.TreeFilter.Value), true);

                // Compares counts only: a paragraph swapped for another leaves the count the same
                // and triggers no rebuild. For example 4 stored paragraphs against 3 shown nodes
                // reloads the branch.
                if (oParagraphs.Count != typeNode.Nodes.Count)
                {
                    AddParagraphNodes(typeNode);

                    if (oParagraphs.Count > 0)
                        typeNode.ExpandMode = Telerik.Web.UI.TreeNodeExpandMode.ServerSideCallBack;
                    else
                        typeNode.ExpandMode = Telerik.Web.UI.TreeNodeExpandMode.ClientSide;

                    TreeNodeSelectionChanged(this, new ChangeEventArgs(NodeEdited));
                }
            }
        }

        /// <summary>
        /// Walks up through ParentNode until it finds a type node. Going past the root makes the
        /// Category access throw, and the catch returns null, which UpdateAfterStatusChanged treats
        /// as no type found.
        /// </summary>
        private RadTreeNode GetTypeNode(RadTreeNode oNode)
        {
            try
            {
                if (oNode.Category == "ParagraphTree_TYPE")
                    return oNode;

                return GetTypeNode(oNode.ParentNode);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reloads name, icon, tooltip and red marking of one node from the store, picked by
        /// Category; the root and unknown categories are left unchanged.
        /// </summary>
        private void RefreshNode(RadTreeNode NodeEdited)
        {
            switch (NodeEdited.Category)
            {
                case "ParagraphTree_GROUP":
                    ParagraphGroup oParagraphGroup = new ParagraphGroup(Convert.ToInt32(NodeEdited.Value), this.UserID);
                    NodeEdited.Text = oParagraphGroup.Name;
                    break;
                case "ParagraphTree_TYPE":
                    ParagraphType oParagraphType = new ParagraphType(Convert.ToInt32(NodeEdited.Value), "");
                    NodeEdited.Text = oParagraphType.Name;
                    break;
                case "ParagraphTree_PARAGRAPH":
                    Paragraph oParagraph = new Paragraph(Convert.ToInt32(NodeEdited.Value), this.UserID);
                    NodeEdited.Text = oParagraph.Name;
                    NodeEdited.CssClass = "";

                    if (!Convert.ToBoolean(this.isDeliver.Value))
                    {
                        if (oParagraph.Editable)
                            NodeEdited.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/procedure_e.gif", this.Page.Theme);
                        else
                            NodeEdited.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/paragraph.gif", this.Page.Theme);
                    }
                    else
                    {
                        if (oParagraph.Editable)
                            NodeEdited.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/procedure_e.gif", this.Page.Theme);
                        else
                            NodeEdited.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/paragraph.gif", this.Page.Theme);
                    }

                    if (oParagraph.StatusID != 2)
                    {
                        NodeEdited.ToolTip = this.GetLocalResourceObject("LabelNoApprove").ToString();
                        NodeEdited.CssClass = "elreNo_RedText";
                    }
                    else
                    {
                        NodeEdited.ToolTip = oParagraph.Name;
                        NodeEdited.CssClass = "";
                    }

                    // The paragraph case also rechecks each loaded language version, so a status
                    // change on the paragraph refreshes the version markers under it too.
                    foreach (RadTreeNode detailNode in NodeEdited.Nodes)
                    {
                        ParagraphDetail oDetail = new ParagraphDetail(Convert.ToInt32(detailNode.Value), "", this.UserID);
                        if (oDetail.StatusID != 2)
                        {
                            detailNode.ToolTip = this.GetLocalResourceObject("LabelNoApprove").ToString();
                            detailNode.CssClass = "elreNo_RedText";
                        }
                        else
                        {
                            detailNode.ToolTip = oDetail.Name;
                            detailNode.CssClass = "";
                        }
                    }
                    break;
                // Refreshing a version also updates its parent paragraph node, which is found by
                // stringID and not through ParentNode.
                case "ParagraphTree_PARAGRAPHDETAIL":
                    ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(NodeEdited.Value), "", this.UserID);
                    Paragraph oParentParagraph = new Paragraph(oParagraphDetail.ParagraphID, "");
                    RadTreeNode paragraphNode = GetNodeByAttribute(this.treeViewSCPT, "stringID", "PARAGRAPH" + oParentParagraph.ID.ToString());

                    NodeEdited.Text = oParagraphDetail.Name;

                    // The parent is turned red only when both the version and the paragraph are
                    // not at status 2, and cleared only when both are at status 2; mixed cases
                    // leave the parent's class as it was.
                    if (oParagraphDetail.StatusID != 2)
                    {
                        NodeEdited.ToolTip = this.GetLocalResourceObject("LabelNoApprove").ToString();
                        NodeEdited.CssClass = "elreNo_RedText";
                        if (oParentParagraph.StatusID != 2)
                            paragraphNode.CssClass = "elreNo_RedText";
                    }
                    else
                    {
                        NodeEdited.ToolTip = oParagraphDetail.Name;
                        NodeEdited.CssClass = "";
                        if (oParentParagraph.StatusID == 2)
                            paragraphNode.CssClass = "";
                    }

                    // The language icon is refreshed too, using the same name-to-file pattern as
                    // AddLanguageVersions.
                    NodeEdited.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/{1}.gif", this.Page.Theme, oParagraphDetail.LanguageName);
                    break;
            }
        }

        /// <summary>
        /// Public entry for the host page and the REFRESHNODE action; with no selected node nothing
        /// happens.
        /// </summary>
        public void RefreshNode()
        {
            if (this.treeViewSCPT.SelectedNode != null)
                RefreshNode(this.treeViewSCPT.SelectedNode);
        }

        /// <summary>
        /// Loads everything beneath a node and expands it; starting from the root, this rebuilds
        /// all groups, types, paragraphs and versions in one pass.
        /// </summary>
        private void NodeExpandAll(RadTreeNode ParentNode)
        {
            if (ParentNode.Value == "0")
            {
                // The root is looked up again by its value "0" and repopulated through AddGroups
                // with LoadRecursive, which clears and refills it.
                RadTreeNode rootNode = this.treeViewSCPT.FindNodeByValue("0");
                AddGroups(rootNode, true);
                ParentNode.Expanded = true;
                return;
            }

            // Below the root, each level loads its children recursively; a paragraph just gets its
            // versions, and a version node (or any other category) only gets marked as expanded.
            switch (ParentNode.Category)
            {
                case "ParagraphTree_GROUP":
                    AddParentTypes(ParentNode, true);
                    break;
                case "ParagraphTree_TYPE":
                    AddParagraphNodes(ParentNode, true);
                    break;
                case "ParagraphTree_PARAGRAPH":
                    AddLanguageVersions(ParentNode);
                    break;
            }

            ParentNode.Expanded = true;
        }

        protected override void OnInit(EventArgs e)
        {
            InitComponent();
            base.OnInit(e);
        }

        private void InitComponent()
        {
        }

        /// <summary>
        /// Maps a language name to its menu icon: the ten listed names, in any case, return the
        /// name as passed plus ".gif" (e.g. "German" gives "German.gif"); any other name gives
        /// "UnknownLanguage.gif".
        /// </summary>
        private string GetIconName(string Name)
        {
            switch (Name.ToLower())
            {
                case "english":
                case "german":
                case "chinese":
                case "spanish":
                case "italian":
                case "french":
                case "dutch":
                case "danish":
                case "flemish":
                case "japanese":
                    return Name + ".gif";
                default:
                    return "UnknownLanguage.gif";
            }
        }

        /// <summary>
        /// Deletes a type through the store; Remove returns false when the type can't be removed,
        /// and the user then gets the LabelCannotDelete text with the tree name filled in.
        /// </summary>
        private void DeleteParagraphType(RadTreeNode NodeClicked)
        {
            ParagraphTypeList oParagraphTypes = new ParagraphTypeList(this.UserID, Convert.ToInt32(NodeClicked.Value), Convert.ToInt32(this.ProjectID.Value));

            // The list is built with the type's own ID in the group-ID position; Remove then takes
            // the same ID.
            if (oParagraphTypes.Remove(Convert.ToInt32(NodeClicked.Value)))
            {
                RadTreeNode parentNode = NodeClicked.ParentNode;
                NodeClicked.Remove();

                // An empty parent is collapsed so it doesn't show an open but empty folder.
                if (parentNode.Nodes.Count == 0)
                    parentNode.Expanded = false;

                TreeNodeSelectionChanged(this, new ChangeEventArgs(null));
            }
            else
            {
                this.Alert(string.Format(this.GetLocalResourceObject("LabelCannotDelete").ToString(), this.hdTreeName.Value));
            }
        }

        /// <summary>
        /// Same flow as type deletion: the node is removed only after the store confirms, otherwise
        /// LabelGroupDelete is shown.
        /// </summary>
        private void DeleteGroup(RadTreeNode NodeClicked)
        {
            ParagraphGroups oParagraphGroups = new ParagraphGroups(this.UserID, Convert.ToInt32(this.ProjectID.Value));

            if (oParagraphGroups.Remove(Convert.ToInt32(NodeClicked.Value)))
            {
                RadTreeNode parentNode = NodeClicked.ParentNode;
                NodeClicked.Remove();

                if (parentNode.Nodes.Count == 0)
                    parentNode.Expanded = false;

                TreeNodeSelectionChanged(this, new ChangeEventArgs(null));
            }
            else
            {
                this.Alert(this.GetLocalResourceObject("LabelGroupDelete").ToString());
            }
        }

        /// <summary>
        /// Static cleanup of unused paragraphs; on an exception the message is shown and the tree
        /// is left as it is, on success the whole tree is rebuilt and the selection is cleared.
        /// </summary>
        private void DeleteAllUnused()
        {
            try
            {
                Paragraphs.DeleteUnused();
            }
            catch (Exception ex)
            {
                this.Alert(ex.Message);
                return;
            }

            this.Alert(this.GetLocalResourceObject("LabelUnused").ToString());
            BuildTree();
            TreeNodeSelectionChanged(this, new ChangeEventArgs(null));
        }

        /// <summary>
        /// Refuses to delete a paragraph that is linked to a procedure, then lets the store decide;
        /// a false Remove shows LabelUsed.
        /// </summary>
        private void DeleteParagraph(RadTreeNode NodeClicked)
        {
            Paragraphs oParagraphs = new Paragraphs(this.UserID, Convert.ToInt32(NodeClicked.Value), Convert.ToInt32(this.ProjectID.Value), true);

            if (oParagraphs.isProcedureLink(Convert.ToInt32(NodeClicked.Value)))
            {
                this.Alert(string.Format(this.GetLocalResourceObject("LabelUnlinkFirst").ToString(), this.hdTreeName.Value));
                return;
            }

            if (oParagraphs.Remove(Convert.ToInt32(NodeClicked.Value)))
            {
                RadTreeNode parentNode = NodeClicked.ParentNode;
                NodeClicked.Remove();

                // A type that still has paragraphs keeps callback expansion; one left empty is
                // collapsed and switched to client-side expansion, matching the rule in
                // AddParentTypes.
                if (parentNode.Nodes.Count > 0)
                {
                    parentNode.ExpandMode = Telerik.Web.UI.TreeNodeExpandMode.ServerSideCallBack;
                }
                else
                {
                    parentNode.Expanded = false;
                    parentNode.ExpandMode = Telerik.Web.UI.TreeNodeExpandMode.ClientSide;
                }

                TreeNodeSelectionChanged(this, new ChangeEventArgs(null));
            }
            else
            {
                this.Alert(string.Format(this.GetLocalResourceObject("LabelUsed").ToString(), this.hdTreeName.Value));
            }
        }

        /// <summary>
        /// Deletes one language version, reading its language ID first because the version can't be
        /// looked up once Remove succeeds.
        /// </summary>
        private void DeleteParagraphDetail(RadTreeNode NodeClicked)
        {
            ParagraphDetails oParagraphDetails = new ParagraphDetails(this.UserID, Convert.ToInt32(NodeClicked.ParentNode.Value), true);
            // ItemByID is expected to find the clicked version among its paragraph's versions; the
            // language ID is needed to update the parent's ExcludeCMenu list.
            int languageID = oParagraphDetails.ItemByID(Convert.ToInt32(NodeClicked.Value)).LanguageID;
            string excludeMenu = NodeClicked.ParentNode.Attributes["ExcludeCMenu"];

            if (oParagraphDetails.Remove(Convert.ToInt32(NodeClicked.Value)))
            {
                // Removes the text of that language ID from the parent's comma-separated list
                // built in AddParagraphNodes and AddParagraphDetails.
                if (excludeMenu != "")
                    NodeClicked.ParentNode.Attributes["ExcludeCMenu"] = excludeMenu.Replace(languageID.ToString(), "");

                RadTreeNode parentNode = NodeClicked.ParentNode;
                NodeClicked.Remove();

                if (parentNode.Nodes.Count > 0)
                {
                    parentNode.ExpandMode = Telerik.Web.UI.TreeNodeExpandMode.ServerSideCallBack;
                }
                else
                {
                    parentNode.Expanded = false;
                    parentNode.ExpandMode = Telerik.Web.UI.TreeNodeExpandMode.ClientSide;
                }

                TreeNodeSelectionChanged(this, new ChangeEventArgs(null));
            }
            else
            {
                this.Alert(string.Format(this.GetLocalResourceObject("LabelDetailInused").ToString(), this.hdTreeName.Value));
            }
        }

        /// <summary>
        /// Creates a type under the clicked group with the LabelNewType name, adds its node and
        /// selects it so the client can start renaming it.
        /// </summary>
        private void AddParagraphType(RadTreeNode NodeClicked)
        {
            ParagraphTypeList oParagraphTypes = new ParagraphTypeList(this.UserID, Convert.ToInt32(NodeClicked.Value), Convert.ToInt32(this.ProjectID.Value));
            ParagraphType oParagraphType = oParagraphTypes.Add();

            // In deliver mode a new type is marked deliverable at once, so it passes the deliver
            // filter when the tree is reloaded.
            if (Convert.ToBoolean(this.isDeliver.Value))
                oParagraphType.Deliver = true;

            oParagraphType.Name = this.GetLocalResourceObject("LabelNewType").ToString();

            RadTreeNode typeNode = new RadTreeNode();
            typeNode.Attributes.Add("stringID", "PARAGRAPHTYPE" + oParagraphType.ID.ToString());
            typeNode.Text = oParagraphType.Name;
            typeNode.ToolTip = oParagraphType.Name;
            typeNode.Value = oParagraphType.ID.ToString();
            typeNode.AllowDrag = CanDragDrop;
            typeNode.AllowDrop = true;
            // A new type gets the folder_files icon, while types loaded by AddParentTypes use the
            // open and closed folder icons.
            typeNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/folder_files.gif", this.Page.Theme);
            typeNode.Category = "ParagraphTree_TYPE";

            if (Convert.ToInt32(this.TreeFilter.Value) == 1 || Convert.ToInt32(this.TreeFilter.Value) == 2)
                typeNode.ContextMenuID = "PTP";
            else
                typeNode.ContextMenuID = "PNE";

            typeNode.AllowEdit = Convert.ToBoolean(this.NodeEdit.Value);

            NodeClicked.Nodes.Add(typeNode);
            NodeClicked.Selected = false;
            NodeClicked.Expanded = true;
            typeNode.Selected = true;

            OnNodeAdded(new ChangeEventArgs(typeNode));
            // Same delayed client call as for a new group: the selected new node is put into edit
            // mode after 1000 ms.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "StartEdit", "setTimeout('ParagraphTree.StartEdit()',1000); ", true);
        }

        /// <summary>
        /// Adds a new paragraph to the clicked type and appends its node.
        /// </summary>
        private void AddParagraph(RadTreeNode NodeClicked)
        {
            // A collapsed type may have no child nodes loaded, so its existing paragraphs are
            // loaded before the new one is created; the new paragraph is then added by hand below
            // and appears only once.
            if (!NodeClicked.Expanded)
            {
                AddParagraphNodes(NodeClicked);
                NodeClicked.Expanded = true;
            }

            // Add creates the paragraph inside this type for the stored project; its name is set
            // afterwards from LabelNew.
            Paragraphs oParagraphs = new Paragraphs(this.UserID, Convert.ToInt32(NodeClicked.Value), Convert.ToInt32(this.ProjectID.Value), true);
            Paragraph oParagraph = oParagraphs.Add();
            oParagraph.Name = this.GetLocalResourceObject("LabelNew").ToString();

            RadTreeNode paragraphNode = new RadTreeNode();
            paragraphNode.Attributes.Add("stringID", "PARAGRAPH" + oParagraph.ID.ToString());
            paragraphNode.Text = oParagraph.Name;

            if (oParagraph.StatusID != 2)
            {
                paragraphNode.ToolTip = this.GetLocalResourceObject("LabelParagraphApprove").ToString();
                paragraphNode.CssClass = "elreNo_RedText";
            }
            else
            {
                paragraphNode.ToolTip = oParagraph.Name;
            }

            paragraphNode.AllowDrag = CanDragDrop;
            paragraphNode.AllowDrop = false;

            if (!Convert.ToBoolean(this.isDeliver.Value))
            {
                if (oParagraph.Editable)
                    paragraphNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/procedure_e.gif", this.Page.Theme);
                else
                    paragraphNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/paragraph.gif", this.Page.Theme);
            }
            else
            {
                if (oParagraph.Editable)
                    paragraphNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/procedure_e.gif", this.Page.Theme);
                else
                    paragraphNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/paragraph.gif", this.Page.Theme);
            }

            paragraphNode.Category = this.hdParagraphCategory.Value;

            if (Convert.ToInt32(this.TreeFilter.Value) == 1 || Convert.ToInt32(this.TreeFilter.Value) == 2)
                paragraphNode.ContextMenuID = "P";
            else
                paragraphNode.ContextMenuID = "PNE";

            // A new paragraph has no language versions yet, so its exclusion list starts empty.
            paragraphNode.Attributes.Add("ExcludeCMenu", "");
            paragraphNode.Value = oParagraph.ID.ToString();

            NodeClicked.Nodes.Add(paragraphNode);
            NodeClicked.Expanded = true;
            NodeClicked.Selected = false;
            paragraphNode.Selected = true;

            OnNodeAdded(new ChangeEventArgs(paragraphNode));
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "StartEdit", "setTimeout('ParagraphTree.StartEdit()',1000); ", true);
        }

        /// <summary>
        /// Adds a language version to the clicked paragraph for the language chosen in the menu and
        /// selects the new node.
        /// </summary>
        private void AddParagraphDetails(RadTreeNode NodeClicked, int iLanguageID)
        {
            // Reloads the existing versions first so the new node is appended to a current child
            // list.
            AddLanguageVersions(NodeClicked);

            ParagraphDetails oParagraphDetails = new ParagraphDetails(this.UserID, Convert.ToInt32(NodeClicked.Value), true);
            // Add returns null when the version can't be created, for example when that language
            // already exists; StatusMessage then explains why in the alert below.
            ParagraphDetail oParagraphDetail = oParagraphDetails.Add(iLanguageID);

            if (oParagraphDetail != null)
            {
                Paragraph oParagraph = new Paragraph(oParagraphDetail.ParagraphID, this.UserID);

                RadTreeNode detailNode = new RadTreeNode();
                detailNode.Attributes.Add("stringID", "PARAGRAPHDETAIL" + oParagraphDetail.ID.ToString());
                detailNode.Text = oParagraph.Name;

                if (oParagraphDetail.StatusID != 2)
                {
                    detailNode.ToolTip = this.GetLocalResourceObject("LabelNoApprove").ToString();
                    detailNode.CssClass = "elreNo_RedText";
                }
                else
                {
                    detailNode.ToolTip = oParagraph.Name;
                }

                detailNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/{1}.gif", this.Page.Theme, oParagraphDetail.LanguageName);
                detailNode.AllowDrag = CanDragDrop;
                detailNode.AllowDrop = false;
                detailNode.Category = "ParagraphTree_PARAGRAPHDETAIL";

                if (Convert.ToInt32(this.TreeFilter.Value) == 1 || Convert.ToInt32(this.TreeFilter.Value) == 2)
                    detailNode.ContextMenuID = "PD";
                else
                    detailNode.ContextMenuID = "PNE";

                detailNode.Value = oParagraphDetail.ID.ToString();
                // The new version takes the paragraph's name, both on the node and on the detail
                // object.
                oParagraphDetail.Name = oParagraph.Name;

                // the language can not be added a second time
                string excludeMenu = NodeClicked.Attributes["ExcludeCMenu"];
                // Adds the language to the comma-terminated list, e.g. "3," becomes "3,7," after
                // adding language 7.
                NodeClicked.Attributes["ExcludeCMenu"] = excludeMenu + iLanguageID + ",";

                NodeClicked.Nodes.Add(detailNode);
                NodeClicked.Expanded = true;
                NodeClicked.Selected = false;
                detailNode.Selected = true;

                OnNodeAdded(new ChangeEventArgs(detailNode));
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "StartEdit", "setTimeout('ParagraphTree.StartEdit()',1000); ", true);
            }
            else
            {
                this.Alert(this.GetLocalResourceObject("LabelCouldNotAddLanguage").ToString() + " " + oParagraphDetails.StatusMessage);
            }
        }

        /// <summary>
        /// Runs on every request: clears the export marker, sets defaults on the first request,
        /// skins the tree and its menus, and resizes the tree to the browser when auto-resize is
        /// on.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // after export - set back to default
            if(this.FromWhere.Value == "EXPORTPMTASKS")
                this.FromWhere.Value = "";

            // Only on the first request; on postbacks the hidden field keeps whatever value the
            // page or the client last gave it.
            if (!this.Page.IsPostBack)
                this.CanDragDrop = true;

            // Each menu and the tree get the same skin; Skin comes from the base control.
            treeViewSCPT.Skin = Skin(false, false);
            PTP.Skin = Skin(false, false);
            P.Skin = Skin(false, false);
            PD.Skin = Skin(false, false);
            PNE.Skin = Skin(false, false);
            PR.Skin = Skin(false, false);
            PTG.Skin = Skin(false, false);
            PTGP.Skin = Skin(false, false);

            // Needs a boolean string in hdAutoResize, which Initialize writes.
            if (Convert.ToBoolean(hdAutoResize.Value))
            {
                int showMenu = 0;

                if (Session["ShowMenu"] != null && !Convert.ToBoolean(Session["ShowMenu"]))
                {
                    showMenu = 197;
                }

                // Example: BrowserWidth 1400 with ShowMenu false gives showMenu 197, so the width
                // is 1400 − (1040 − 197) = 557 px. With ShowMenu unset or true it is 1400 − 1040 =
                // 360, and any result below 200 becomes 200. A missing session value converts to 0
                // and so gives 200.
                int width = Convert.ToInt32(Session["BrowserWidth"]) - (1040 - showMenu) < 200 ? 200 : Convert.ToInt32(Session["BrowserWidth"]) - (1040 - showMenu);
                // Example: BrowserHeight 700 passes the test (700 − 140 = 560) and gives 700 − 145
                // = 555 px; a missing value converts to 0 and gives the minimum of 100.
                int height = Convert.ToInt32(Session["BrowserHeight"]) - 140 < 100 ? 100 : Convert.ToInt32(Session["BrowserHeight"]) - 145;

                treeViewSCPT.Width = new System.Web.UI.WebControls.Unit(width, UnitType.Pixel);
                treeViewSCPT.Height = new System.Web.UI.WebControls.Unit(height, UnitType.Pixel);
            }

        }

        /// <summary>
        /// Writes all PM tasks of the stored project as tab-separated text, one header line and one
        /// line per task, sent as an Excel attachment; Response.End stops the rest of the page from
        /// running.
        /// </summary>
        private void ExportData()
        {
            // clear the request
            this.FromWhere.Value = "";

            // Loaded with user ID 0 and the stored project ID; LoadPMTasks then fills the
            // collection that the loop walks.
            Paragraphs oParagraphs = new Paragraphs(0, Convert.ToInt32(this.ProjectID.Value), false);

            // load all the PM tasks
            oParagraphs.LoadPMTasks(); 

            StringBuilder sb = new StringBuilder();
            int i = 1;

            // The header has ten columns, matching the ten placeholders in each row below.
            sb.Append("equipment type\t\tDescription - English\tTranslated Description\tFreq\tHrs\tEst time\tRecources\twsqty\tAttachment\r\n");

            foreach (Paragraph oParagraph in oParagraphs)
            {
                string japanese = "";
                string english = "";
                string attachments= "";
                int iCount = 1;

                // Only the first two versions are used, in the order the paragraph returns them:
                // the first fills column 3 and supplies the attachment paths, the second fills
                // column 4; any further versions are skipped.
                foreach (ParagraphDetail oParagraphDetail in oParagraph.ParagraphDetails)
                {
                    if (iCount == 1)
                    {
                        japanese = oParagraphDetail.DetailHtmlFormatted;

                        foreach (Attachment oAttachment in oParagraphDetail.Attachments)
                        {
                            attachments = attachments + oAttachment.Path + ";";
                        }
                    }

                    if (iCount == 2)
                    {
                        english = oParagraphDetail.DetailHtmlFormatted;
                    }

                    iCount++;
                }

                // write the task row
                sb.AppendFormat("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}\r\n", 
                    "", "", japanese, english, oParagraph.Custom1, oParagraph.Custom2, oParagraph.Custom3, oParagraph.Custom4, oParagraph.Custom5, attachments);

                // incr
                i++;
            }

            // The header fixes the download file name; Charset is cleared and the content type
            // marks the body as Excel, although the body is plain tab-separated text.
            string attach = "attachment;filename=PRILEVEL PM Task Data Export.xls";
            HttpContext.Current.Response.AddHeader("content-disposition", attach);
            HttpContext.Current.Response.Charset = "";
            HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.Private);
            HttpContext.Current.Response.ContentType = "application/vnd.ms-excel";

            StringWriter sw = new StringWriter();
            HtmlTextWriter htw = new HtmlTextWriter(sw);

            HttpContext.Current.Response.Write(sb.ToString());

            // Ends the response so the tree page is not rendered after the exported data.
            HttpContext.Current.Response.End();
        }

        /// <summary>
        /// Export link; it is visible only for a project with an ID that is not in tender
        /// preparation, as set in Initialize.
        /// </summary>
        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            ExportData();   
        }


        /// <summary>
        /// Linear search over every loaded node, returning the first node whose attribute matches
        /// exactly, or null. It only sees nodes that are currently loaded, so nodes in collapsed,
        /// never-loaded branches can't be found.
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

        /// <summary>
        /// Clears and refills the five editable menus plus PNE on every Initialize, so items never
        /// pile up; PTG is skinned in Page_Load but not filled here. The permission fields must
        /// already be set.
        /// </summary>
        private void BuildContextMenus()
        {
            PTGP.Items.Clear();
            PD.Items.Clear();
            P.Items.Clear();
            PR.Items.Clear();
            PTP.Items.Clear();
            PNE.Items.Clear();

            //define PTGP
            this.BuildPTGP();

            //define PD
            this.BuildPD();

            //define P
            this.BuildP();

            //define PR
            this.BuildPR();

            //define PTP
            this.BuildPTP();

            //define PNE
            this.BuildContextMenu_NoEdit();

        }

        /// <summary>
        /// The read-only menu offers only Expand All, which is handled the same way for every node
        /// category.
        /// </summary>
        private void BuildContextMenu_NoEdit()
        {
            PNE.Items.Add(new RadMenuItem(this.GetLocalResourceObject("LabelExpandAll").ToString()));
            this.PNE.Items[0].Value = "EXPANDALL";
            this.PNE.Items[0].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/expandall.gif", this.Page.Theme);
        }

        /// <summary>
        /// Dispatches context-menu clicks by the item's Value; values not listed here, such as the
        /// edit, preview, copy and cut items, cause no server action.
        /// </summary>
        protected void treeViewSCPT_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
        {
            switch (e.MenuItem.Value)
            {
                // These items only pass the node to the host page, which opens its own editor for
                // it.
                case "PARAGRAPHDETAILPROPERTIES":
                case "PARAGRAPHPTYPEPROPERTIES":                 
                case "EDITPARAGRAPH":
                    TreeNodeSelectionChanged(this, new ChangeEventArgs(e.Node));
                    break;
                case "EXPANDALL":
                    NodeExpandAll(e.Node);
                    break;
                case "ADDPARAGRAPHGROUP":
                    AddParagraphGroup(e.Node);
                    break;
                // The language comes from the "langID" attribute that SetLanguageVersionOptions
                // puts on each add-version item.
                case "ADDPARAGRAPHDETAILS":
                    AddParagraphDetails(e.Node, Convert.ToInt32(e.MenuItem.Attributes["langID"]));
                    break;
                case "DELETEPARAGRAPHDETAILS":
                    DeleteParagraphDetail(e.Node);
                    break;
                case "DELETEPARAGRAPHGROUP":
                    DeleteGroup(e.Node);
                    break;
                case "DELETEUNUSED":
                    DeleteAllUnused();
                    break;
                case "ADDPARAGRAPHTYPE":
                    AddParagraphType(e.Node);
                    break;
                case "DELETEPARAGRAPHTYPE":
                    DeleteParagraphType(e.Node);
                    break;
                case "ADDPARAGRAPH":
                    AddParagraph(e.Node);
                    break;
                case "DELETEPARAGRAPH":
                    DeleteParagraph(e.Node);
                    break;
                // Pastes a copied type into the clicked group together with copies of all its
                // paragraphs; with CopyIndex at "-1" nothing is pasted, but both clipboard fields
                // are still reset below.
                case "PASTEPARAGRAPHTYPE":
                    if (this.CopyIndex.Value != "-1")
                    {
                        // CopyIndex holds "TYPE_" plus the ID, e.g. "TYPE_8" gives "8", and the
                        // source node is found as "PARAGRAPHTYPE8".
                        string typeID = this.CopyIndex.Value.Replace("TYPE_", "");
                        RadTreeNode copyNode = GetNodeByAttribute(this.treeViewSCPT, "stringID", "PARAGRAPHTYPE" + typeID);
                        RadTreeNode groupNode = GetNodeByAttribute(this.treeViewSCPT, "stringID", "PARAGRAPHGROUP" + e.Node.Value);
                        ParagraphTypeList copyParagraphTypeList = new ParagraphTypeList(this.UserID, Convert.ToInt32(copyNode.ParentNode.Value), Convert.ToInt32(this.ProjectID.Value), (ParagraphTreeFilter)Convert.ToInt32(TreeFilter.Value), true);
                        ParagraphTypeList groupTypeList = new ParagraphTypeList(this.UserID, Convert.ToInt32(groupNode.Value), Convert.ToInt32(this.ProjectID.Value), (ParagraphTreeFilter)Convert.ToInt32(TreeFilter.Value), true);
                        // The source type is read from its own group's list, found through the
                        // copied node's parent, so the copied node must still be loaded in the
                        // tree.
                        ParagraphType copyParagraphType = copyParagraphTypeList.ItemByID(Convert.ToInt32(typeID));

                        //first create new item
                        ParagraphType newParagraphType = copyParagraphType.CopyToGroup(Convert.ToInt32(groupNode.Value));
                        // The new type is named from the LabelCopyOf template with the source name
                        // put in.
                        newParagraphType.Name = string.Format(this.GetLocalResourceObject("LabelCopyOf").ToString(), copyParagraphType.Name);

                        //then copy all the paragraphs into it
                        Paragraphs copyParagraphs = new Paragraphs(this.UserID, copyParagraphType.ID, Convert.ToInt32(this.ProjectID.Value), (ParagraphTreeFilter)Convert.ToInt32(TreeFilter.Value), true);
                        Paragraphs newParagraphs = new Paragraphs(this.UserID, newParagraphType.ID, Convert.ToInt32(this.ProjectID.Value), (ParagraphTreeFilter)Convert.ToInt32(TreeFilter.Value), true);
                        // Each paragraph is copied and added to the new type one at a time; a
                        // false Add skips that paragraph and leaves the rest of the loop running.
                        foreach (Paragraph copyParagraph in copyParagraphs)
                        {
                            Paragraph newParagraph = copyParagraph.Copy();
                            bool bAdded = newParagraphs.Add(newParagraph);
                            if (bAdded)
                                copyParagraph.UpdateUserID = UserID;
                        }

                        // The group's types are rebuilt from the store instead of inserting a node
                        // by hand, so the new type appears with its correct expand mode, and is
                        // then found and selected.
                        AddParentTypes(e.Node);
                        e.Node.Expanded = true;

                        RadTreeNode pointer = GetNodeByAttribute(this.treeViewSCPT, "stringID", "PARAGRAPHTYPE" + newParagraphType.ID);    
                        this.treeViewSCPT.UncheckAllNodes();
                        pointer.Selected = true;
                    }
                    // Clearing both fields ends the clipboard after one paste, so a second paste
                    // needs a new copy or cut.
                    this.CutIndex.Value = "-1";
                    this.CopyIndex.Value = "-1";
                    break;
                // Cut takes priority over copy: if both fields are set, only the cut is pasted.
                case "PASTEPARAGRAPH":
                    if (this.CutIndex.Value != "-1")
                    {
                        // CutIndex holds "PARAGRAPH_" plus the ID, e.g. "PARAGRAPH_12" gives "12"
                        // and the node stringID "PARAGRAPH12".
                        string paragraphID = this.CutIndex.Value.Replace("PARAGRAPH_", "");
                        RadTreeNode cutNode = GetNodeByAttribute(this.treeViewSCPT, "stringID", "PARAGRAPH" + paragraphID);
                        Paragraphs paragraphsSource = new Paragraphs(this.UserID, Convert.ToInt32(e.Node.Value), Convert.ToInt32(this.ProjectID.Value), true);
                        Paragraph paragraph = new Paragraph(Convert.ToInt32(paragraphID), this.UserID);
                        // Adding the existing paragraph to the target type's list moves it; only
                        // when that succeeds is the tree changed.
                        bool bFinished = paragraphsSource.Add(paragraph);
                        if (bFinished)
                        {
                            if (cutNode != null)
                                cutNode.Remove();
                            // If the target is collapsed, or the cut node wasn't loaded, the
                            // target's children are reloaded from the store; otherwise the same
                            // node object is moved under the target so it isn't listed twice.
                            if (!e.Node.Expanded || cutNode == null)
                                AddParagraphNodes(e.Node);
                            else
                                e.Node.Nodes.Add(cutNode);
                    
                            e.Node.Expanded = true;
                            this.treeViewSCPT.UncheckAllNodes();
                            RadTreeNode pointer = GetNodeByAttribute(this.treeViewSCPT, "stringID", "PARAGRAPH" + paragraphID);
                            if (pointer != null)
                                pointer.Selected = true;
                        }
                    }
                    else
                    {
                        // Copy path: a new paragraph is made from the source and added to the
                        // target type, then a node is built for it with one child per language
                        // version.
                        if (this.CopyIndex.Value != "-1")
                        {
                            string paragraphID = this.CopyIndex.Value.Replace("PARAGRAPH_", "");
                            RadTreeNode cutNode = GetNodeByAttribute(this.treeViewSCPT, "stringID", "PARAGRAPH" + paragraphID);
                            Paragraphs paragraphsTarget = new Paragraphs(this.UserID, Convert.ToInt32(e.Node.Value), Convert.ToInt32(this.ProjectID.Value), true);
                            Paragraph paragraphNeu = new Paragraph(Convert.ToInt32(paragraphID), this.UserID);
                            Attachments allAttachments = new Attachments(paragraphNeu.ID, true);
                            // Copy returns null when no copy could be made, and then nothing is
                            // added to the tree.
                            Paragraph copyParagraph = paragraphNeu.Copy();

                            if (copyParagraph != null)
                            {
                                bool bAdded = paragraphsTarget.Add(copyParagraph);

                                if (bAdded)
                                {
                                    RadTreeNode copyTreeNode = new RadTreeNode();
                                    copyTreeNode.Attributes.Add("stringID", "PARAGRAPH" + copyParagraph.ID.ToString());
                                    copyTreeNode.Text = copyParagraph.Name;
                                    copyTreeNode.ToolTip = copyParagraph.Name;
                                    copyTreeNode.AllowDrag = CanDragDrop;
                                    copyTreeNode.AllowDrop = false;

                                    if (!Convert.ToBoolean(this.isDeliver.Value))
                                    {
                                        if (copyParagraph.Editable)
                                            copyTreeNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/procedure_e.gif", this.Page.Theme);
                                        else
                                            copyTreeNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/paragraph.gif", this.Page.Theme);
                                    }
                                    else
                                    {
                                        if (copyParagraph.Editable)
                                            copyTreeNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/procedure_e.gif", this.Page.Theme);
                                        else
                                            copyTreeNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/paragraph.gif", this.Page.Theme);
                                    }

                                    copyTreeNode.Category = this.hdParagraphCategory.Value;

                                    if (Convert.ToInt32(this.TreeFilter.Value) == 1 || Convert.ToInt32(this.TreeFilter.Value) == 2)
                                        copyTreeNode.ContextMenuID = "P";
                                    else
                                        copyTreeNode.ContextMenuID = "PNE";

                                    copyTreeNode.Value = copyParagraph.ID.ToString();
                                    copyTreeNode.Attributes.Add("ExcludeCMenu", "");

                                    // The version nodes are built from the copy's own details so
                                    // the pasted node shows its languages at once.
                                    foreach (ParagraphDetail oParagraphDetail in copyParagraph.ParagraphDetails)
                                    {
                                        RadTreeNode paragraphDetailNode = new RadTreeNode();
                                        paragraphDetailNode.Attributes.Add("stringID", oParagraphDetail.ID.ToString());
                                        paragraphDetailNode.Text = oParagraphDetail.Name;
                                        paragraphDetailNode.ToolTip = oParagraphDetail.Name;
                                        paragraphDetailNode.AllowDrag = false;
                                        paragraphDetailNode.AllowDrop = false;
                                        paragraphDetailNode.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/{1}.gif", this.Page.Theme, oParagraphDetail.LanguageName );
                                        paragraphDetailNode.Category = "ParagraphTree_PARAGRAPHDETAIL";

                                        if (Convert.ToInt32(this.TreeFilter.Value) == 1 || Convert.ToInt32(this.TreeFilter.Value) == 2)
                                            paragraphDetailNode.ContextMenuID = "PD";
                                        else
                                            paragraphDetailNode.ContextMenuID = "PNE";

                                        paragraphDetailNode.Value = oParagraphDetail.ID.ToString();
                                        copyTreeNode.Nodes.Add(paragraphDetailNode);
                                    }
                                    
                                    // A collapsed target is reloaded from the store, which already
                                    // includes the copy, so the hand-built node is used only when
                                    // the target is expanded.
                                    if (!e.Node.Expanded)
                                        AddParagraphNodes(e.Node);
                                    else
                                        e.Node.Nodes.Add(copyTreeNode);
                    
                                    e.Node.Expanded = true;
                                    this.treeViewSCPT.UncheckAllNodes();
                                    // The copy is found again by its stringID after the reload, so
                                    // the right node is selected on either path.
                                    RadTreeNode pointer = GetNodeByAttribute(this.treeViewSCPT, "stringID", copyTreeNode.Attributes["stringID"]);
                                    if (pointer != null)
                                        pointer.Selected = true;
                                }
                            }
                        }    
                    }
                    // Both clipboard fields are reset after any paragraph paste, whether it
                    // succeeded or not.
                    this.CutIndex.Value = "-1";
                    this.CopyIndex.Value = "-1";
                    break;
            }
        }

        /// <summary>
        /// Menu for language-version nodes; items are added in order, so the indexes 0 to 2 match
        /// the items just added.
        /// </summary>
        private void BuildPD()
        {
            PD.Items.Add(new RadMenuItem(this.GetLocalResourceObject("LabelEdit").ToString()));
            this.PD.Items[0].Value = "EDITPARAGRAPHDETAILS";
            this.PD.Items[0].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Edit16.gif", this.Page.Theme);
            // Edit needs the edit right; preview stays enabled for everyone.
            this.PD.Items[0].Enabled = canEdit;

            // preview
            PD.Items.Add(new RadMenuItem(this.GetLocalResourceObject("LabelPreview").ToString()));
            this.PD.Items[1].Value = "PREVIEWDETAILS";
            this.PD.Items[1].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Preview16.gif", this.Page.Theme);

            PD.Items.Add(new RadMenuItem(this.GetLocalResourceObject("LabelDeleteLanguage").ToString()));
            this.PD.Items[2].Value = "DELETEPARAGRAPHDETAILS";
            this.PD.Items[2].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Delete16.gif", this.Page.Theme);
            this.PD.Items[2].Enabled = canDelete;
        }

        /// <summary>
        /// Paragraph menu: delete, copy and cut, expand all, then one add-version item per
        /// language; copy and cut depend on the add right because pasting creates or moves entries.
        /// </summary>
        private void BuildP()
        {
            P.Items.Add(new RadMenuItem(this.GetLocalResourceObject("LabelDelete").ToString()));
            this.P.Items[0].Value = "DELETEPARAGRAPH";
            this.P.Items[0].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Delete16.gif", this.Page.Theme);
            this.P.Items[0].Enabled = canDelete;

            P.Items.Add(new RadMenuItem(this.GetLocalResourceObject("LabelCopy").ToString()));
            this.P.Items[1].Value = "COPYPARAGRAPH";
            this.P.Items[1].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/Copy16.gif", this.Page.Theme);
            this.P.Items[1].Enabled = canAdd;

            P.Items.Add(new RadMenuItem(this.GetLocalResourceObject("LabelCut").ToString()));
            this.P.Items[2].Value = "CUTPARAGRAPH";
            this.P.Items[2].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Cut16.gif", this.Page.Theme);
            this.P.Items[2].Enabled = canAdd;

            P.Items.Add(new RadMenuItem(this.GetLocalResourceObject("LabelExpandAll").ToString()));
            this.P.Items[3].Value = "EXPANDALL";
            this.P.Items[3].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Expand16.gif", this.Page.Theme);

            // Appends the language items after the four fixed ones, so they start at index 4.
            this.SetLanguageVersionOptions(this.P);
        }

        /// <summary>
        /// Root menu; the delete-unused item is added only for user ID 1 and has no permission
        /// check of its own.
        /// </summary>
        private void BuildPR()
        {
            PR.Items.Add(new RadMenuItem(this.GetLocalResourceObject("LabelAddGroup").ToString()));
            this.PR.Items[0].Value = "ADDPARAGRAPHGROUP";
            this.PR.Items[0].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Add16.gif", this.Page.Theme);
            this.PR.Items[0].Enabled = canAdd;

            if (this.UserID == 1)
            {
                PR.Items.Add(new RadMenuItem(this.GetLocalResourceObject("LabelDeleteUnused").ToString()));
                this.PR.Items[1].Value = "DELETEUNUSED";
                this.PR.Items[1].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Delete16.gif", this.Page.Theme);
            }
        }

        /// <summary>
        /// Group menu: add type, paste type and delete group, each enabled by its right.
        /// </summary>
        private void BuildPTGP()
        {
            PTGP.Items.Add(new RadMenuItem( this.GetLocalResourceObject("LabelAddType").ToString()));
            this.PTGP.Items[0].Value = "ADDPARAGRAPHTYPE";
            this.PTGP.Items[0].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Add16.gif", this.Page.Theme);
            this.PTGP.Items[0].Enabled = canAdd;

            PTGP.Items.Add(new RadMenuItem( this.GetLocalResourceObject("LabelPaste").ToString()));
            this.PTGP.Items[1].Value = "PASTEPARAGRAPHTYPE";
            this.PTGP.Items[1].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Paste16.gif", this.Page.Theme);
            this.PTGP.Items[1].Enabled = canAdd;

            PTGP.Items.Add(new RadMenuItem( this.GetLocalResourceObject("LabelDeleteGroup").ToString()));
            this.PTGP.Items[2].Value = "DELETEPARAGRAPHGROUP";
            this.PTGP.Items[2].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Delete16.gif", this.Page.Theme);
            this.PTGP.Items[2].Enabled = canDelete;
        }

        /// <summary>
        /// Type menu; its indexes 0 to 4 follow the order in which the items are added, so new
        /// items should be appended at the end to keep those indexes.
        /// </summary>
        private void BuildPTP()
        {
            // add paragraph
            PTP.Items.Add(new RadMenuItem( this.GetLocalResourceObject("LabelAdd").ToString()));
            this.PTP.Items[0].Value = "ADDPARAGRAPH";
            this.PTP.Items[0].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Add16.gif", this.Page.Theme);
            this.PTP.Items[0].Enabled = canAdd;

            // delete paragraph type
            PTP.Items.Add(new RadMenuItem( this.GetLocalResourceObject("LabelDeleteType").ToString()));
            this.PTP.Items[1].Value = "DELETEPARAGRAPHTYPE";
            this.PTP.Items[1].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Delete16.gif", this.Page.Theme);
            this.PTP.Items[1].Enabled = canDelete;

            //Copy
            PTP.Items.Add(new RadMenuItem( string.Format(this.GetLocalResourceObject("LabelCopyFolder").ToString())));
            this.PTP.Items[2].Value = "COPYPARAGRAPHTYPE";
            this.PTP.Items[2].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/Copy16.gif", this.Page.Theme);
            this.PTP.Items[2].Enabled = canAdd;

            // paste paragraph
            PTP.Items.Add(new RadMenuItem( this.GetLocalResourceObject("LabelPaste").ToString()));
            this.PTP.Items[3].Value = "PASTEPARAGRAPH";
            this.PTP.Items[3].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Paste16.gif", this.Page.Theme);
            this.PTP.Items[3].Enabled = canAdd;

            // expand all folders
            PTP.Items.Add(new RadMenuItem(this.GetLocalResourceObject("LabelExpandAll").ToString()));
            this.PTP.Items[4].Value = "EXPANDALL";
            this.PTP.Items[4].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Expand16.gif", this.Page.Theme);
        }

        /// <summary>
        /// Adds one "add version" item per language to the paragraph menu, each carrying its
        /// language ID in "langID" for the click handler.
        /// </summary>
        private void SetLanguageVersionOptions(RadMenu radmenu)
        {
            // Starts at the current item count so each new item's index is known: with four fixed
            // items and languages English and German, they become items 4 and 5.
            int count = radmenu.Items.Count ;
            Languages allLanguages = new Languages(true);
            foreach (Language language in allLanguages)
            {
                string name = language.Name;
                
                // LabelAddVersion is a format string with the language name put in.
                this.P.Items.Add(new RadMenuItem(string.Format(this.GetLocalResourceObject("LabelAddVersion").ToString(), name)));
                this.P.Items[count].Value = "ADDPARAGRAPHDETAILS";
                this.P.Items[count].Attributes["langID"] = language.ID.ToString();
                this.P.Items[count].ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/{1}", this.Page.Theme, this.GetIconName(name));
                this.P.Items[count].Enabled = canAdd;
                count++;
            }
        }

        /// <summary>
        /// Server side of a ServerSideCallBack expand: the children are rebuilt from the store for
        /// the node's category, so each expand shows current data.
        /// </summary>
        protected void treeViewSCPT_NodeExpand(object sender, RadTreeNodeEventArgs e)
        {
            switch (e.Node.Category)
            {
                case "ParagraphTree_GROUP":
                    AddParentTypes(e.Node);
                    break;
                case "ParagraphTree_TYPE":
                    AddParagraphNodes(e.Node);
                    break;
                case "ParagraphTree_PARAGRAPH":
                case "ParagraphTree_PROCEDURE":
                    AddLanguageVersions(e.Node);
                    break;
                case "ParagraphTree":
                    AddGroups(e.Node);
                    break;
            }
            // Every category, including ones with no case above, ends up marked as expanded.
            e.Node.Expanded = true;
        }

        /// <summary>
        /// Drops the children of a collapsed node so that a later expand reloads them through
        /// NodeExpand.
        /// </summary>
        protected void treeViewSCPT_NodeCollapse(object sender, RadTreeNodeEventArgs e)
        {
            e.Node.Nodes.Clear();
            // Switching to ServerSideCallBack makes sure the next expand calls the server even for
            // nodes that were loaded as ClientSide.
            e.Node.ExpandMode = Telerik.Web.UI.TreeNodeExpandMode.ServerSideCallBack;
            e.Node.Expanded = false;

            // If the collapse removed the selected node, nothing is selected, and the host is told
            // to clear its view.
            if (treeViewSCPT.SelectedNodes.Count == 0)
                OnTreeNodeSelectionChanged(new ChangeEventArgs(null));
        }

        protected void treeViewSCPT_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            OnTreeNodeSelectionChanged(new ChangeEventArgs(e.Node));
        }

        /// <summary>
        /// An empty text causes no server update and no NodeEdited event.
        /// </summary>
        protected void treeViewSCPT_NodeEdit(object sender, RadTreeNodeEditEventArgs e)
        {
           if (e.Text != "")
            {
                UpdateNodeText(e.Node, e.Text); 
            }
        }

        /// <summary>
        /// Only two moves are stored: a type onto a group and a paragraph onto a type, and only
        /// when the parent actually changes; every other drop leaves the data and the tree as they
        /// are.
        /// </summary>
        protected void treeViewSCPT_NodeDrop(object sender, RadTreeNodeDragDropEventArgs e)
        {
            RadTreeNode sourceNode = e.SourceDragNode;
            RadTreeNode destNode = e.DestDragNode;

            try
            {
                bool bSourceNodeAdded = false;
                // Adding the existing type to the destination group's list moves it;
                // bSourceNodeAdded stays false for same-parent or unsupported drops.
                if (sourceNode.Category == "ParagraphTree_TYPE" && destNode.Category == "ParagraphTree_GROUP")
                {
                    // move into group
                    if (sourceNode.Parent != destNode)
                    {
                        // parent changed, move the node in the database
                        ParagraphTypeList oParagraphTypes = new ParagraphTypeList(this.UserID, Convert.ToInt32(destNode.Value), Convert.ToInt32(this.ProjectID.Value));
                        ParagraphType oParagraphType = new ParagraphType(Convert.ToInt32(sourceNode.Value), "");
                        bSourceNodeAdded = oParagraphTypes.Add(oParagraphType);
                    }
                }
                else if (sourceNode.Category == "ParagraphTree_PARAGRAPH" && destNode.Category == "ParagraphTree_TYPE")
                {
                    // move into group
                    if (sourceNode.Parent != destNode)
                    {
                        // parent changed, move the node in the database
                        Paragraphs oParagraphs = new Paragraphs(this.UserID, Convert.ToInt32(destNode.Value), Convert.ToInt32(this.ProjectID.Value), true);
                        Paragraph oParagraph = new Paragraph(Convert.ToInt32(sourceNode.Value), "");
                        bSourceNodeAdded = oParagraphs.Add(oParagraph);
                    }
                }

                if (bSourceNodeAdded)
                {
                    //Remove the node from source
                    sourceNode.Remove();

                    /* If the paragraph that was dropped was /wasn't expanded and it's destination was expanded, 
                     * the paragraph id would end up in the list twice. This way can alvays guarantee that it isn't
                     * in the list twice.
                    */
                    if (!destNode.Expanded)
                    {
                        // A collapsed destination is reloaded from the store, which already lists
                        // the moved entry, so the old node object is not reused.
                        if (destNode.Category == "ParagraphTree_TYPE")
                        {
                            AddParagraphNodes(destNode);
                        }
                        else if (destNode.Category == "ParagraphTree_GROUP")
                        {
                            AddParentTypes(destNode);
                        }
                    }
                    else
                    {
                        destNode.Nodes.Add(sourceNode);
                    }

                    destNode.Expanded = true;
                    this.treeViewSCPT.UncheckAllNodes();

                    // The moved entry is found again by its stringID, so it is selected whether it
                    // was reattached or reloaded.
                    RadTreeNode pointer = GetNodeByAttribute(this.treeViewSCPT, "stringID", sourceNode.Attributes["stringID"]);
                    if (pointer != null)
                        pointer.Selected = true;

                }


                // tell that the node tree has changed
                ArrayList dragedData = new ArrayList();
                // The event data always holds source then destination, so handlers index the list
                // as 0 and 1.
                dragedData.Add(sourceNode);
                dragedData.Add(destNode);

                OnParagraphTreeNodeDropped(new ChangeEventArgs(dragedData));

            }
            catch (Exception ex)
            {
                this.Alert(ex.Message);
            }
        }
		#endregion

	}
}
