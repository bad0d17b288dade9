/*
 * Builds a Telerik tree of business units, and optionally their users, for the signed-in user. It
 * turns context-menu clicks, drag-and-drop, inline renames and hidden-button actions into changes
 * on BusinessUnit and User objects, then patches the affected nodes in place. A host calls one
 * Initialize overload, which stores the settings in hidden inputs, sets the permission flags and
 * calls start; start builds the context menus and draws the roots through BuildTree. Children load
 * lazily on server-side callbacks through Expand and AddChildNodes, which read the settings back
 * from the hidden inputs because those inputs, not the fields, survive postbacks. A node's Value
 * holds the unit or user ID, its Category ("BUSINESSUNITTREE", "UNIT", "USER", "SEARCHUSER")
 * drives dispatch, and its "stringID"/"typeID" attributes let nodes and unit types be found again.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Resources;
using BeldeRen;
using Telerik.Web.UI;

namespace SharedControls
{
    public partial class BusinessUnitTree : BaseUserControl
    {
        /// <summary>
        /// Raised through OnTreeNodeSelectionChanged when a node is clicked or a unit is moved by
        /// PastNode; the event args carry the node.
        /// </summary>
        public event OnChangeEventHandler TreeNodeSelectionChanged;
        /// <summary>
        /// Raised once for each user created by AddNewUserIntoUnit, with the new user's ID, whether
        /// or not the tree shows users.
        /// </summary>
        public event OnChangeEventHandler UserAdded;
        /// <summary>
        /// When true (the default), AddChildNodes lists a unit's users ahead of its child units;
        /// when false only units are shown.
        /// </summary>
        private bool bUserToUnit = true;
        /// <summary>
        /// Virtual path prefix for every node and menu icon; replaced with a theme-specific folder
        /// when the page has a non-empty theme.
        /// </summary>
        protected string m_strImagePath = "~/img/icons/treeicons/";

        /// <summary>
        /// Permission flags set by Initialize and read while the menus are built and while start
        /// chooses which roots to draw. They are plain fields, so they only hold for the request
        /// that set them.
        /// </summary>
        private bool IsUserShow;
        private bool IsVendorShow;
        private bool IsTpiShow;
        private bool IsUserAdd;
        private bool IsVendorAdd;
        private bool IsTpiAdd;
        private bool IsUserEdit;
        private bool IsVendorEdit;
        private bool IsTpiEdit;
        private bool IsUserDelete;
        private bool IsVendorDelete;
        private bool IsTpiDelete;

        /// <summary>
        /// _ShowMenu gates menu construction and the search node. It is not kept across postbacks,
        /// whereas the drag setting is kept in hdCanDrag.
        /// </summary>
        private bool _ShowMenu;
        private bool _ShowInternal;
        private bool _CanDrag;

        /// <summary>
        /// A guarded raise: nothing happens when no handler is attached.
        /// </summary>
        protected virtual void OnTreeNodeSelectionChanged(ChangeEventArgs e)
        {
            if (TreeNodeSelectionChanged != null)
                TreeNodeSelectionChanged(this, e);
        }

        protected virtual void OnUserAdded(ChangeEventArgs e)
        {
            if (UserAdded != null)
                UserAdded(this, e);
        }



        /// <summary>
        /// A plain field, so a value other than the default must be set again on each request
        /// before nodes are expanded.
        /// </summary>
        public bool UserToUnit
        {
            get { return bUserToUnit; }
            set { bUserToUnit = value; }
        }

        /// <summary>
        /// Skins all five Telerik controls on every request. The icon path is recomputed here so
        /// that callbacks, which never call Initialize, still get themed icons.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // A null or empty theme keeps the default folder; for example, theme "Blue" gives
            // "~/App_Themes/Blue/img/icons/treeicons/".
            if (this.Page.Theme != null)
            {
                if (this.Page.Theme != "")
                {
                    m_strImagePath = string.Format("~/App_Themes/{0}/img/icons/treeicons/", this.Page.Theme);
                }
            }

            RadTreeView1.Skin = Skin(false, false);
            Un.Skin = Skin(false, false);
            Us.Skin = Skin(false, false);
            Us2.Skin = Skin(false, false);
            Un2.Skin = Skin(false, false);

        }

        protected override void OnInit(EventArgs e)
        {

            base.OnInit(e);

        }

        /// <summary>
        /// Full-rights entry point. It records the settings, looks up the user's listing, add, edit
        /// and delete rights for user and vendor management, turns dragging off and menus on, then
        /// builds through start.
        /// </summary>
        public void Initialize(int UnitType, int UserContextID, ShowOrder showOrder, int Status, bool ReadOnly)
        {
            if (this.Page.Theme != null)
            {
                if (this.Page.Theme != "")
                {
                    m_strImagePath = string.Format("~/App_Themes/{0}/img/icons/treeicons/", this.Page.Theme);
                }
            }

            // These hidden inputs are the state that survives postbacks. start, AddChildNodes and
            // AddNewChildUnit parse them back with Convert.ToInt32 and Convert.ToBoolean, so they
            // must hold numeric or boolean text; the ShowOrder enum is stored as its integer
            // value.
            this.ReadOnly.Value = ReadOnly.ToString();
            this.Status.Value = Status.ToString();
            ShowOrder.Value = Convert.ToInt32(showOrder).ToString();
            this.UnitType.Value = UnitType.ToString();


            IsUserShow = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.UserManagement, (int)CommonConstants.Function.UserListing);
            IsVendorShow = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.VendorManagement, (int)CommonConstants.Function.UserListing);
            IsUserAdd = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.UserManagement, (int)CommonConstants.Function.AddUser);
            IsVendorAdd = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.VendorManagement, (int)CommonConstants.Function.AddUser);
            IsUserEdit = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.UserManagement, (int)CommonConstants.Function.EditUserProfile);
            IsVendorEdit = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.VendorManagement, (int)CommonConstants.Function.EditUserProfile);
            IsUserDelete = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.UserManagement, (int)CommonConstants.Function.DeleteUser);
            IsVendorDelete = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.VendorManagement, (int)CommonConstants.Function.DeleteUser);

            // "0" leaves user nodes undraggable and ties unit dragging to edit rights in
            // AddChildNodes.
            hdCanDrag.Value = "0";
            _ShowMenu = true;

            start();

        }

        /// <summary>
        /// Restricted entry point. The caller chooses menu visibility, internal visibility and
        /// dragging; every add and delete right and the internal edit right are forced off, and
        /// only the vendor listing and vendor edit rights come from the permission check.
        /// </summary>
        public void Initialize(int UnitType, int UserContextID, ShowOrder showOrder, int Status, bool ReadOnly, bool bShowMenu, bool bShowInternal, bool bCanDrag)
        {
            _ShowMenu = bShowMenu;
            // Stored as "1" or "0" because fields are lost between postbacks, while AddUsersToUnit
            // and AddChildNodes read this value during later callbacks.
            hdCanDrag.Value = bCanDrag ? "1" : "0";
            _ShowInternal = bShowInternal;
            if (this.Page.Theme != null)
            {
                if (this.Page.Theme != "")
                {
                    m_strImagePath = string.Format("~/App_Themes/{0}/img/icons/treeicons/", this.Page.Theme);
                }
            }

            this.ReadOnly.Value = ReadOnly.ToString();
            this.Status.Value = Status.ToString();
            ShowOrder.Value = Convert.ToInt32(showOrder).ToString();
            this.UnitType.Value = UnitType.ToString();
            // Internal roots are drawn only when bShowInternal is true, whatever the user's
            // listing right.
            IsUserShow = bShowInternal;
            IsVendorShow = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.VendorManagement, (int)CommonConstants.Function.UserListing);
            IsUserAdd = false;
            IsVendorAdd = false;
            IsUserEdit = false;
            IsVendorEdit = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.VendorManagement, (int)CommonConstants.Function.EditUserProfile);
            IsUserDelete = false;
            IsVendorDelete = false;

            start();

        }


        /// <summary>
        /// Items are appended, not replaced, so this must run once per request to avoid duplicate
        /// entries.
        /// </summary>
        private void BuildContextMenu()
        {
            BuildUn(); BuildUs(); BuildUn2(); BuildUs2();

        }

        /// <summary>
        /// Internal-unit menu. Items are addressed by fixed index, so the order of the Add calls
        /// must match indices 0–6. Each item's Value is the key that
        /// RadTreeView1_ContextMenuItemClick switches on, and EXPAND_ALL is always enabled.
        /// </summary>
        private void BuildUn()
        {
            Un.Items.Add(new RadMenuItem(GetLocalResourceObject("UnResource.AddUnit").ToString())); Un.Items[Un.Items.Count - 1].Enabled = IsUserAdd;
            Un.Items[0].Value = "ADD_UNIT"; Un.Items[0].ImageUrl = string.Format("{0}Unit16.gif", m_strImagePath);
            Un.Items.Add(new RadMenuItem(GetLocalResourceObject("UnResource.AddUser").ToString())); Un.Items[1].Value = "ADD_USER"; Un.Items[1].Enabled = IsUserAdd;
            Un.Items[1].ImageUrl = string.Format("{0}User16.gif", m_strImagePath);
            Un.Items.Add(new RadMenuItem(GetLocalResourceObject("UnResource.SetActiveUnit").ToString())); Un.Items[Un.Items.Count - 1].Enabled = IsUserEdit;
            Un.Items[2].Value = "ACTIVE_UNIT"; Un.Items[2].ImageUrl = string.Format("{0}Unit16.gif", m_strImagePath);
            Un.Items.Add(new RadMenuItem(GetLocalResourceObject("UnResource.SetInactiveUnit").ToString())); Un.Items[Un.Items.Count - 1].Enabled = IsUserEdit;
            Un.Items[3].Value = "INACTIVE_UNIT"; Un.Items[3].ImageUrl = string.Format("{0}UnitInactive16.gif", m_strImagePath);
            Un.Items.Add(new RadMenuItem(GetLocalResourceObject("UnResource.Delete").ToString())); Un.Items[Un.Items.Count - 1].Enabled = IsUserDelete;
            Un.Items[4].Value = "DELETE"; Un.Items[4].ImageUrl = string.Format("{0}Delete16.gif", m_strImagePath);
            Un.Items.Add(new RadMenuItem(GetLocalResourceObject("LabelEdit").ToString())); Un.Items[Un.Items.Count - 1].Enabled = IsUserEdit;
            Un.Items[5].Value = "EDIT"; Un.Items[5].ImageUrl = string.Format("{0}Edit16.gif", m_strImagePath);
            Un.Items.Add(new RadMenuItem(GetLocalResourceObject("UnResource.ExpandAll").ToString()));
            Un.Items[6].Value = "EXPAND_ALL"; Un.Items[6].ImageUrl = string.Format("{0}Expand16.gif", m_strImagePath);

        }

        /// <summary>
        /// Vendor-unit menu. It follows the pattern of BuildUn, but uses the vendor rights, has no
        /// DELETE item, uses indices 0–5 and uses a different icon file for EDIT.
        /// </summary>
        private void BuildUn2()
        {
            Un2.Items.Add(new RadMenuItem(GetLocalResourceObject("Un2Resource.AddUnit").ToString())); Un2.Items[Un2.Items.Count - 1].Enabled = IsVendorAdd;
            Un2.Items[0].Value = "ADD_UNIT"; Un2.Items[0].ImageUrl = string.Format("{0}Unit16.gif", m_strImagePath);
            Un2.Items.Add(new RadMenuItem(GetLocalResourceObject("Un2Resource.AddUser").ToString())); Un2.Items[1].Value = "ADD_USER";
            Un2.Items[1].Enabled = IsVendorAdd; Un2.Items[1].ImageUrl = string.Format("{0}User16.gif", m_strImagePath);
            Un2.Items.Add(new RadMenuItem(GetLocalResourceObject("Un2Resource.SetActiveUnit").ToString())); Un2.Items[Un2.Items.Count - 1].Enabled = IsVendorEdit;
            Un2.Items[2].Value = "ACTIVE_UNIT"; Un2.Items[2].ImageUrl = string.Format("{0}Unit16.gif", m_strImagePath);
            Un2.Items.Add(new RadMenuItem(GetLocalResourceObject("Un2Resource.SetInactiveUnit").ToString())); Un2.Items[Un2.Items.Count - 1].Enabled = IsVendorEdit;
            Un2.Items[3].Value = "INACTIVE_UNIT"; Un2.Items[3].ImageUrl = string.Format("{0}UnitInactive16.gif", m_strImagePath);
            Un2.Items.Add(new RadMenuItem(GetLocalResourceObject("LabelEdit").ToString())); Un2.Items[Un2.Items.Count - 1].Enabled = IsVendorEdit;
            Un2.Items[4].Value = "EDIT"; Un2.Items[4].ImageUrl = string.Format("{0}ToEdit16.gif", m_strImagePath);
            Un2.Items.Add(new RadMenuItem(GetLocalResourceObject("Un2Resource.ExpandAll").ToString())); Un2.Items[5].Value = "EXPAND_ALL";
            Un2.Items[5].ImageUrl = string.Format("{0}Expand16.gif", m_strImagePath);

        }

        /// <summary>
        /// User-node menu with a single delete entry, enabled by the internal delete right.
        /// </summary>
        private void BuildUs()
        {
            Us.Items.Add(new RadMenuItem(GetLocalResourceObject("UsResource1.DeleteUser").ToString()));
            Us.Items[0].Value = "DELETEUSER"; Us.Items[0].ImageUrl = string.Format("{0}Delete16.gif", m_strImagePath);
            Us.Items[0].Enabled = IsUserDelete;

        }

        /// <summary>
        /// The same entry for vendor users, enabled by the vendor delete right; it shares its
        /// resource key with Us.
        /// </summary>
        private void BuildUs2()
        {
            Us2.Items.Add(new RadMenuItem(GetLocalResourceObject("UsResource1.DeleteUser").ToString()));
            Us2.Items[0].Value = "DELETEUSER"; Us2.Items[0].ImageUrl = string.Format("{0}Delete16.gif", m_strImagePath);
            Us2.Items[0].Enabled = IsVendorDelete;

        }


        /// <summary>
        /// Chooses which roots to draw, and what ParentID records, from the ShowOrder stored in the
        /// hidden input; ShowOrder values without a case draw nothing.
        /// </summary>
        private void start()
        {

            if (_ShowMenu)
            {
                BuildContextMenu();
            }
            // Loads the signed-in user; its UnitID is the unit the tree is rooted at in most
            // branches.
            User u = new User(UserID);

            switch ((ShowOrder)Convert.ToInt32(ShowOrder.Value))
            {
                // Draws the user's own unit first, clearing the tree, and then appends the vendor
                // admin root without clearing, so both roots coexist.
                case BeldeRen.ShowOrder.InternalOnTop:

                    string strUnitType = UnitType.Value;

                    if (IsUserShow)
                    {
                        BuildTree(u.UnitID);
                    }
                    ParentID.Value = u.UnitID.ToString();

                    // Switched only while the vendor root is built, because BuildTree's child
                    // query reads UnitType.Value; it is restored once the vendor root is done, so
                    // later expansions use the caller's value.
                    UnitType.Value = "2";
                    if (IsVendorShow)
                    {
                        BuildTree(BusinessUnits.GetVendorAdminBusinessUnit, false);
                    }
                    ParentID.Value = BusinessUnits.GetVendorAdminBusinessUnit.ToString();

                    // ParentID ends up holding the user's own unit, because this overwrites the
                    // vendor value set just above.
                    ParentID.Value = u.UnitID.ToString();
                    UnitType.Value = strUnitType;
                    break;
                // Vendor users always see their own unit. Other users get a tree rooted at the
                // unit whose ID equals the Vendor enum value when UnitType is Vendor, and at their
                // own unit otherwise.
                case BeldeRen.ShowOrder.UnitTypeOnTop:
                    if (u.isVendor)
                    {
                        BuildTree(u.UnitID);
                        ParentID.Value = u.UnitID.ToString();
                    }
                    else
                    {
                        if (Convert.ToInt32(UnitType.Value) == (int)UnitTypes.Vendor)
                        {
                            BuildTree((int)UnitTypes.Vendor);
                            ParentID.Value = ((int)UnitTypes.Vendor).ToString();
                        }
                        else
                        {
                            BuildTree(u.UnitID);
                            ParentID.Value = u.UnitID.ToString();

                        }
                    }

                    break;
                case BeldeRen.ShowOrder.FlatList:
                    BuildTree(u.UnitID);
                    ParentID.Value = u.UnitID.ToString();
                    break;
                default: break;

            }
        }

        /// <summary>
        /// Convenience overload that clears the tree before drawing.
        /// </summary>
        private void BuildTree(int ParentID)
        {
            BuildTree(ParentID, true);
        }

        /// <summary>
        /// Adds a caption root (Category BUSINESSUNITTREE, no menu) whose only child is the unit
        /// node for ParentID; that unit's children load later on callback. With bClearTree false,
        /// an existing root with the same caption is replaced at its old index, so rebuilding one
        /// root keeps the order of the others.
        /// </summary>
        private void BuildTree(int ParentID, bool bClearTree)
        {
            User objCUser = new User(UserID);
            if (bClearTree)
                RadTreeView1.Nodes.Clear();

            RadTreeNode nDummyNode;
            // The search entry is added only to an empty tree and only when menus are shown, so it
            // stays first. Its Value "0" and category SEARCHUSER set it apart from unit nodes.
            if (RadTreeView1.Nodes.Count == 0 && _ShowMenu)
            {
                nDummyNode = new RadTreeNode(GetLocalResourceObject("RadTreeView1Resource1.NodeText.SearchUser").ToString());
                nDummyNode.EnableContextMenu = false;
                nDummyNode.Category = "SEARCHUSER";
                nDummyNode.Value = "0";
                nDummyNode.AllowEdit = false;
                nDummyNode.ImageUrl = string.Format("{0}Search24.gif", m_strImagePath);
                this.RadTreeView1.Nodes.Add(nDummyNode);
            }

            // The three admin unit IDs get their own captions. Any other unit falls back on the
            // signed-in user's unit type, so a vendor user rooted at a sub-unit still sees the
            // vendor caption.
            string strCurrentNodeCaption = "";
            if (ParentID == BusinessUnits.GetAdminBusinessUnit)
            {
                strCurrentNodeCaption = GetLocalResourceObject("RadTreeView1Resource1.NodeText.UserManagement").ToString();
            }
            else if (ParentID == BusinessUnits.GetVendorAdminBusinessUnit)
                strCurrentNodeCaption = GetLocalResourceObject("RadTreeView1Resource1.NodeText.VendorManagement").ToString();
            else if (ParentID == BusinessUnits.GetTPIAdminBusinessUnit)
                strCurrentNodeCaption = GetLocalResourceObject("RadTreeView1Resource1.NodeText.TPIManagement").ToString();
            else if (strCurrentNodeCaption == "" && objCUser.BusinessUnit.UnitTypeID == (int)UnitTypes.Vendor)
                strCurrentNodeCaption = GetLocalResourceObject("RadTreeView1Resource1.NodeText.VendorManagement").ToString();
            else if (strCurrentNodeCaption == "" && objCUser.BusinessUnit.UnitTypeID == (int)UnitTypes.TPI)
                strCurrentNodeCaption = GetLocalResourceObject("RadTreeView1Resource1.NodeText.TPIManagement").ToString();
            else
                strCurrentNodeCaption = GetLocalResourceObject("RadTreeView1Resource1.NodeText.UserManagement").ToString();


            // tmpIndex stays -1 when no root with this caption exists, and the new root is then
            // appended. Any exception during the lookup is ignored.
            int tmpIndex = -1;
            try
            {
                if (strCurrentNodeCaption != "")
                {
                    RadTreeNode tmp = new RadTreeNode();
                    tmp = RadTreeView1.FindNodeByText(strCurrentNodeCaption);
                    if (tmp != null)
                    {
                        tmpIndex = tmp.Index;
                        tmp.Remove();
                    }
                }
            }
            catch
            {
                //eat it!
            }



            RadTreeNode nMainNode = new RadTreeNode();
            nMainNode.EnableContextMenu = false;
            // "stringID" carries the ID for GetNodeByAttribute, and Value repeats it for the code
            // that parses node values.
            nMainNode.Attributes.Add("stringID", ParentID.ToString());
            nMainNode.Text = strCurrentNodeCaption;
            nMainNode.Value = ParentID.ToString();
            nMainNode.Expanded = true;
            nMainNode.Category = "BUSINESSUNITTREE";
            nMainNode.ImageUrl = string.Format("{0}UserI16.gif", m_strImagePath);
            nMainNode.AllowEdit = false;

            if (tmpIndex != -1)
            {
                RadTreeView1.Nodes.Insert(tmpIndex, nMainNode);
            }
            else
            {
                RadTreeView1.Nodes.Add(nMainNode);
            }

            // The root unit node always uses the internal menu "Un", unlike child nodes. It
            // accepts drops but cannot be dragged, so the root unit itself can't be moved.
            BusinessUnit bb = new BusinessUnit(ParentID);
            RadTreeNode nUnitNode = new RadTreeNode();
            nUnitNode.ContextMenuID = "Un";
            nUnitNode.Attributes.Add("stringID", bb.ID.ToString());
            nUnitNode.Attributes.Add("typeID", bb.UnitTypeID.ToString());
            nUnitNode.Text = bb.Name;
            nUnitNode.Value = bb.ID.ToString();
            nUnitNode.AllowDrag = false;
            nUnitNode.AllowDrop = true;
            nUnitNode.Category = "UNIT";
            nUnitNode.ImageUrl = bb.StatusID == (int)Statuses.Active ? String.Format("{0}UnitI16.gif", m_strImagePath) : String.Format("{0}UnitInactiveI16.gif", m_strImagePath);
            nUnitNode.ExpandedImageUrl = bb.StatusID == (int)Statuses.Active ? String.Format("{0}UnitI16.gif", m_strImagePath) : String.Format("{0}UnitInactiveI16.gif", m_strImagePath);

            // AllowEdit is set only when the root's value is one of these three literals;
            // otherwise it is left unset here.
            if (nMainNode.Value == "1")
            {
                nUnitNode.AllowEdit = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.UserManagement, (int)CommonConstants.Function.EditUserProfile);
            }
            else if (nMainNode.Value == "2")
            {
                nUnitNode.AllowEdit = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.VendorManagement, (int)CommonConstants.Function.EditUserProfile);
            }
            else if (nMainNode.Value == "3")
            {
                nUnitNode.AllowEdit = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.TPIManagement, (int)CommonConstants.Function.EditUserProfile);
            }
            nMainNode.Nodes.Add(nUnitNode);
            BusinessUnits childBusinessUnits = new BusinessUnits(UserID, Convert.ToInt32(UnitType.Value), bb.ID, Convert.ToInt32(Status.Value), (ShowOrder)Convert.ToInt32(ShowOrder.Value), true);
            Users childUsers = new Users(UserID, bb.ID);

            // When UserToUnit is false, a unit with no child units gets no callback expand mode.
            // Otherwise the node always gets ServerSideCallBack, even when empty, so it shows an
            // expander and users can be dropped into it.
            if (!UserToUnit)
            {
                if (childBusinessUnits.Count > 0) nUnitNode.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
            }
            else
            {
                if (childBusinessUnits.Count > 0 || childUsers.Count > 0)
                {

                    nUnitNode.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;

                }
                else
                {
                    nUnitNode.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
                }
            }

        }

        /// <summary>
        /// Rebuilds ParentNode's children from scratch: users first when UserToUnit is set, then
        /// child units sorted by name. Each child unit costs two more queries to choose its expand
        /// mode, and with Recursive the whole subtree loads depth first. SelectedUserID selects the
        /// matching user node; 0 selects none.
        /// </summary>
        private void AddChildNodes(RadTreeNode ParentNode, bool Recursive, int SelectedUserID)
        {
            ParentNode.Nodes.Clear();
            if (UserToUnit)
            {
                AddUsersToUnit(ParentNode, SelectedUserID);
            }

            // Uses the same hidden-input filters as BuildTree, so the settings from Initialize
            // carry into every callback.
            BusinessUnits c = new BusinessUnits(UserID, Convert.ToInt32(UnitType.Value), Convert.ToInt32(ParentNode.Value), Convert.ToInt32(Status.Value), (ShowOrder)Convert.ToInt32(ShowOrder.Value), true);
            c.SortField = "Name"; c.Sort();
            foreach (BusinessUnit b in c)
            {
                RadTreeNode node = new RadTreeNode();
                // Internal units get the internal menu; every other unit type gets the vendor
                // menu.
                if (b.UnitTypeID == (int)UnitTypes.Internal)
                {
                    node.ContextMenuID = "Un";
                }
                else
                {
                    node.ContextMenuID = "Un2";
                }
                node.Attributes.Add("stringID", b.ID.ToString());
                node.Attributes.Add("typeID", b.UnitTypeID.ToString());
                node.Text = b.Name;
                node.ToolTip = b.Name;
                node.Value = b.ID.ToString();
                node.Category = "UNIT";
                node.ImageUrl = b.StatusID == (int)Statuses.Active ? String.Format("{0}UnitI16.gif", m_strImagePath) : String.Format("{0}UnitInactiveI16.gif", m_strImagePath);
                node.ExpandedImageUrl = b.StatusID == (int)Statuses.Active ? String.Format("{0}UnitI16.gif", m_strImagePath) : String.Format("{0}UnitInactiveI16.gif", m_strImagePath);

                // Edit rights depend on which admin root the node sits under; FindRootUnitNode
                // walks up to the unit node just below the caption root.
                RadTreeNode rootNode = FindRootUnitNode(ParentNode);

                if (rootNode.Value == BusinessUnits.GetAdminBusinessUnit.ToString())
                {
                    node.AllowEdit = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.UserManagement, (int)CommonConstants.Function.EditUserProfile);
                }
                else if (rootNode.Value == BusinessUnits.GetVendorAdminBusinessUnit.ToString())
                {
                    node.AllowEdit = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.VendorManagement, (int)CommonConstants.Function.EditUserProfile);
                }
                else if (rootNode.Value == BusinessUnits.GetTPIAdminBusinessUnit.ToString())
                {
                    node.AllowEdit = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.TPIManagement, (int)CommonConstants.Function.EditUserProfile);
                }

                // With hdCanDrag "0", a unit is draggable exactly when it is editable. With "1",
                // units are never draggable, while AddUsersToUnit makes users draggable instead.
                node.AllowDrag = hdCanDrag.Value == "1" ? false : node.AllowEdit;
                ParentNode.Nodes.Add(node);

                BusinessUnits childBusinessUnits = new BusinessUnits(UserID, Convert.ToInt32(UnitType.Value), b.ID, Convert.ToInt32(Status.Value), (ShowOrder)Convert.ToInt32(ShowOrder.Value), true);
                // Unlike BuildTree, this user count is filtered by status.
                Users childUsers = new Users(UserID, b.ID, Convert.ToInt32(Status.Value));

                if (!UserToUnit)
                {
                    if (childBusinessUnits.Count > 0)
                        node.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
                }
                else
                {
                    if (childBusinessUnits.Count > 0 || childUsers.Count > 0)
                    {
                        node.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
                    }
                    else
                    {
                        //users can be dragged into an empty unit
                        node.ExpandMode = TreeNodeExpandMode.ServerSideCallBack;
                    }
                }

                if (Recursive)
                {
                    AddChildNodes(node, Recursive, SelectedUserID);
                }

            }
        }

        /// <summary>
        /// Loads one level below ParentNode and, with Recursive, every unit beneath it. A caption
        /// root is instead rebuilt in place through BuildTree without clearing the tree.
        /// </summary>
        private void Expand(RadTreeNode ParentNode, bool Recursive)
        {
            if (ParentNode.Category != "BUSINESSUNITTREE")
            {
                AddChildNodes(ParentNode, false, 0);
                if (Recursive)
                {
                    // Recursion descends only into UNIT children, since user nodes are leaves.
                    // AddChildNodes runs non-recursively above, so each level loads once.
                    foreach (RadTreeNode node in ParentNode.Nodes)
                    {
                        if (node.Category == "UNIT") Expand(node, true);
                    }
                }
            }
            else
            {

                BuildTree(Convert.ToInt32(ParentNode.Value), false);
                if (Recursive)
                {
                    foreach (RadTreeNode node in RadTreeView1.Nodes)
                    {
                        if (node.Category == "UNIT") Expand(node, true);
                    }
                }
            }

        }

        /// <summary>
        /// Adds one node per user of the unit, filtered by Status and sorted by name. The user's
        /// own unit type picks menu "Us" or "Us2"; users are never inline-editable, and their drag
        /// setting follows hdCanDrag.
        /// </summary>
        private void AddUsersToUnit(RadTreeNode ParentNode, int SelectedUserID)
        {
            Users u = new Users(UserID, Convert.ToInt32(ParentNode.Value), Convert.ToInt32(Status.Value));
            u.SortField = "Name"; u.Sort();
            foreach (User b in u)
            {
                RadTreeNode node = new RadTreeNode();
                if (b.BusinessUnit.UnitTypeID == (int)UnitTypes.Internal)
                {
                    node.ContextMenuID = "Us";
                }
                else
                {
                    node.ContextMenuID = "Us2";
                }
                node.Attributes.Add("stringID", b.ID.ToString());
                node.Attributes.Add("typeID", b.BusinessUnit.UnitTypeID.ToString());
                node.Text = string.Format("{0} ({1})", b.fullName, b.LoginName);
                node.Category = "USER";
                node.ToolTip = string.Format("{0} ({1})", b.fullName, b.LoginName);
                node.Value = b.ID.ToString();
                node.ImageUrl = b.StatusID == (int)Statuses.Active ? String.Format("{0}UserI16.gif", m_strImagePath) : String.Format("{0}UserInactiveI16.gif", m_strImagePath);
                node.AllowDrag = (hdCanDrag.Value == "1" ? true : false);
                node.AllowEdit = false;
                ParentNode.Nodes.Add(node);
                // A SelectedUserID of 0 never matches, so it means no selection;
                // AddNewUserIntoUnit passes the new user's ID to highlight that user.
                if (SelectedUserID != 0 && SelectedUserID == b.ID)
                {
                    node.Selected = true;
                }
            }
        }

        /// <summary>
        /// Returns the ancestor that is a direct child of the caption root. Precondition: node must
        /// lie below a caption root, otherwise ParentNode becomes null and the loop dereferences
        /// it.
        /// </summary>
        private RadTreeNode FindRootUnitNode(RadTreeNode node)
        {
            while (node.ParentNode.Category != "BUSINESSUNITTREE")
            { node = node.ParentNode; }
            return node;
        }

        //call this function to remove the context menus from all nodes
        private void ClearMenu()
        {
            Un.Items.Clear();
            Un2.Items.Clear();
            Us.Items.Clear();
        }

        /// <summary>
        /// Reloads name and status for a USER or UNIT node and resets its text, tooltip and icons;
        /// other categories are left untouched.
        /// </summary>
        private void Refresh(RadTreeNode SelectedNode)
        {
            if (SelectedNode.Category == "USER")
            {
                User u = new User(Convert.ToInt32(SelectedNode.Value));
                SelectedNode.Text = string.Format("{0} ({1})", u.fullName, u.LoginName);
                SelectedNode.ToolTip = string.Format("{0} ({1})", u.fullName, u.LoginName);
                SelectedNode.ImageUrl = u.StatusID == (int)Statuses.Active ? String.Format("{0}UserI.gif", m_strImagePath) : String.Format("{0}UserInactiveI16.gif", m_strImagePath);
            }
            else if (SelectedNode.Category == "UNIT")
            {
                BusinessUnit b = new BusinessUnit(Convert.ToInt32(SelectedNode.Value));
                SelectedNode.Text = b.Name;
                SelectedNode.ImageUrl = b.StatusID == (int)Statuses.Active ? String.Format("{0}UnitI16.gif", m_strImagePath) : String.Format("{0}UnitInactiveI16.gif", m_strImagePath);

                SelectedNode.ExpandedImageUrl = b.StatusID == (int)Statuses.Active ? String.Format("{0}UnitI16.gif", m_strImagePath) : String.Format("{0}UnitInactiveI16.gif", m_strImagePath);
            }
        }

        //I have to check permissions before showing the context menu
        private void CheckPermission()
        {
            IsUserShow = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.UserManagement, (int)CommonConstants.Function.UserListing);
            IsVendorShow = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.VendorManagement, (int)CommonConstants.Function.UserListing);
            IsUserAdd = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.UserManagement, (int)CommonConstants.Function.AddUser);
            IsVendorAdd = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.VendorManagement, (int)CommonConstants.Function.AddUser);
            IsUserEdit = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.UserManagement, (int)CommonConstants.Function.EditUserProfile);
            IsVendorEdit = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.VendorManagement, (int)CommonConstants.Function.EditUserProfile);
            IsUserDelete = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.UserManagement, (int)CommonConstants.Function.DeleteUser);
            IsVendorDelete = GroupManager.IsEnable(UserID, (int)CommonConstants.Module.VendorManagement, (int)CommonConstants.Function.DeleteUser);
        }

        /// <summary>
        /// Asks a Users collection, built from the node's ID and the parent unit's typeID
        /// attribute, whether the user can be removed. On success it removes the user from the data
        /// and the tree, selects the parent unit and raises the client selection event; otherwise
        /// it asks the client to confirm inactivation.
        /// </summary>
        private void DeleteUser(RadTreeNode SelectedNode)
        {
            Users u = new Users(Convert.ToInt32(SelectedNode.Value), Convert.ToInt32(SelectedNode.ParentNode.Attributes["typeID"]));
            if (u.isRemovable(Convert.ToInt32(SelectedNode.Value)))
            {
                // The parent is looked up before the node is removed, because removal detaches the
                // node from it.
                RadTreeNode nTmpNode = RadTreeView1.FindNodeByValue(SelectedNode.ParentNode.Value);
                u.Remove(Convert.ToInt32(SelectedNode.Value));
                SelectedNode.Remove();
                nTmpNode.Selected = true;
                RegisterJavaScript("EventManager.RaiseEvent('OnTreeNodeSelectionChanged',null)");
            }
            else
            {
                RegisterJavaScript("BusinessUnitTree.ConfirmUserInactive()");
            }
        }

        /// <summary>
        /// Changes only the status and the icon; the node stays where it is.
        /// </summary>
        private void SetUserInactive(RadTreeNode SelectedNode)
        {
            User u = new User(Convert.ToInt32(SelectedNode.Value));
            //To check whether super user is trying to set as InActive.
            if (u.ID != 1)
            {
                u.StatusID = (int)Statuses.Inactive;
                SelectedNode.ImageUrl = string.Format("{0}UserInactiveI16.gif", m_strImagePath);
            }
        }

        /// <summary>
        /// Refuses with an alert when the unit still has users. Otherwise it asks the parent's
        /// BusinessUnits collection whether the unit can be removed, and either deletes both unit
        /// and node or asks the client to confirm inactivation.
        /// </summary>
        private void DeleteUnit(RadTreeNode SelectedNode)
        {
            BusinessUnit bb = new BusinessUnit(Convert.ToInt32(SelectedNode.Value));
            BusinessUnit oParentUnit = new BusinessUnit(bb.ParentID);
            BusinessUnits b = new BusinessUnits(oParentUnit.ID, UserID);

            //Check if there are users in unit

            Users u = new Users(UserID, bb.ID);
            // This check runs first, so a unit that still has users is never offered the
            // inactivation prompt.
            if (u.Count > 0)
            {
                // Single quotes in the resource text are escaped so they can't close the
                // JavaScript string literal; for example, can't becomes can\'t.
                RegisterJavaScript("alert('" + GetLocalResourceObject("LabelErrorMsg.DeleteUnit").ToString().Replace("'", "\\'") + "');");
                return;
            }


            if (b.isRemovable(Convert.ToInt32(SelectedNode.Value)))
            {
                b.Remove(Convert.ToInt32(SelectedNode.Value));
                SelectedNode.Remove();
            }
            else
            {
                RegisterJavaScript("BusinessUnitTree.ConfirmUnitInactive()");
            }
        }

        /// <summary>
        /// Updates only this unit and its icons; unlike InactivateUnit, its children are not
        /// refreshed.
        /// </summary>
        private void ActivateUnit(RadTreeNode SelectedNode)
        {
            BusinessUnit b = new BusinessUnit(Convert.ToInt32(SelectedNode.Value));
            b.StatusID = (int)Statuses.Active;
            SelectedNode.ImageUrl = string.Format("{0}UnitI16.gif", m_strImagePath);
            SelectedNode.ExpandedImageUrl = string.Format("{0}UnitI16.gif", m_strImagePath);
        }
        /// <summary>
        /// After the status change, each direct child is reloaded through Refresh so its icon shows
        /// the status the data now reports.
        /// </summary>
        private void InactivateUnit(RadTreeNode SelectedNode)
        {
            BusinessUnit b = new BusinessUnit(Convert.ToInt32(SelectedNode.Value));
            b.StatusID = (int)Statuses.Inactive;
            SelectedNode.ImageUrl = string.Format("{0}UnitInactiveI16.gif", m_strImagePath);
            SelectedNode.ExpandedImageUrl = string.Format("{0}UnitInactiveI16.gif", m_strImagePath);

            foreach (RadTreeNode rtn in SelectedNode.Nodes)
            {
                Refresh(rtn);
            }
        }

        /// <summary>
        /// Moves the unit or user with ID iCutNodeID under ToNode. It updates the object's parent
        /// or unit ID, moves the existing tree node, then selects it.
        /// </summary>
        private void PastNode(int iCutNodeID, RadTreeNode ToNode, string Category)
        {
            BusinessUnit oCutUnit = new BusinessUnit(iCutNodeID);

            // IDs 1 and 2 are refused with an alert before anything changes.
            if (iCutNodeID <= 2)
            {
                RegisterJavaScript("alert('" + GetLocalResourceObject("LabelErrorMsg.MoveUser").ToString().Replace("'", "\\'") + "');");
                return;
            }

            if (Category == "UNIT")
            {
                oCutUnit.ParentID = Convert.ToInt32(ToNode.Value);
                // Found by stringID and category together, since a unit and a user can share an
                // ID.
                RadTreeNode tmpNode = GetNodeByAttribute(RadTreeView1, "stringID", iCutNodeID.ToString(), "UNIT");
                tmpNode.Remove();
                ToNode.Nodes.Add(tmpNode);
                RadTreeView1.UnselectAllNodes();
                if (!ToNode.Expanded) AddChildNodes(ToNode, false, 0);
                ToNode.Expanded = true;
                tmpNode.Selected = true;
                OnTreeNodeSelectionChanged(new ChangeEventArgs(tmpNode));
            }
            else
            {
                if (iCutNodeID > 2)
                {//skip super admin
                    User oCutUser = new User(iCutNodeID);
                    oCutUser.UnitID = Convert.ToInt32(ToNode.Value);
                    RadTreeNode tmpNode = GetNodeByAttribute(RadTreeView1, "stringID", iCutNodeID.ToString(), "USER");
                    tmpNode.Remove();
                    ToNode.Nodes.Add(tmpNode);
                    RadTreeView1.UnselectAllNodes();
                    if (!ToNode.Expanded) AddChildNodes(ToNode, false, 0);
                    ToNode.Expanded = true;
                    tmpNode.Selected = true;

                    //If the use is moved to other unit then check the user's permission vs new unit's permissions
                    RegisterJavaScript("BusinessUnitTree.AfterNodeSelected()");
                }

            }
        }

        /// <summary>
        /// First loads every unit below SelectedNode on the server, then marks each loaded node
        /// expanded with the one-argument overload, so the whole subtree renders open.
        /// </summary>
        private void Expand_All(RadTreeNode SelectedNode)
        {
            Expand(SelectedNode, true);
            Expand(SelectedNode);
        }

        /// <summary>
        /// Sets Expanded on node and all its descendants without loading anything.
        /// </summary>
        private void Expand(RadTreeNode node)
        {
            node.Expanded = true;
            foreach (RadTreeNode childNode in node.Nodes)
            {
                Expand(childNode);
            }
        }
        /// <summary>
        /// Creates a user through the unit's Users collection and sets the password expiry if one
        /// is configured. When users are shown, it either reloads a collapsed unit with the new
        /// user selected or appends a node to an expanded unit. UserAdded fires in every case.
        /// </summary>
        private void AddNewUserIntoUnit(RadTreeNode SelectedNode)
        {
            Users u = new Users(UserID, Convert.ToInt32(SelectedNode.Value));
            User uu = u.Add();
            //If password expiry is 0 then password never expires
            if (Convert.ToInt32(BeldeRen.Utils.Globals.PasswordExpiry) > 0)
            {
                // For example, PasswordExpiry "90" sets the expiry to 90 days after
                // Globals.TimeZoneOffSet.
                uu.PasswordExpire = BeldeRen.Utils.Globals.TimeZoneOffSet.AddDays(Convert.ToInt32(BeldeRen.Utils.Globals.PasswordExpiry));
            }
            //If the tree contains users as well as the business units
            if (UserToUnit)
            {
                RadTreeNode nUserNode = new RadTreeNode();
                if (uu.BusinessUnit.UnitTypeID == (int)UnitTypes.Internal)
                {
                    nUserNode.ContextMenuID = "Us";
                }
                else
                {
                    nUserNode.ContextMenuID = "Us2";
                }
                nUserNode.Attributes.Add("stringID", uu.ID.ToString());
                nUserNode.Text = string.Format("{0} ({1})", uu.fullName, uu.LoginName);
                nUserNode.ToolTip = string.Format("{0} ({1})", uu.fullName, uu.LoginName);
                nUserNode.Value = uu.ID.ToString();
                nUserNode.Category = "USER";
                nUserNode.ImageUrl = uu.StatusID == (int)Statuses.Active ? String.Format("{0}UserI16.gif", m_strImagePath) : String.Format("{0}UserInactiveI16.gif", m_strImagePath);
                nUserNode.AllowEdit = false;

                SelectedNode.Selected = false;
                // A collapsed unit gets its whole child list loaded with the new user selected by
                // ID; the node prepared above is used only when the unit is already expanded.
                if (!SelectedNode.Expanded)
                {
                    this.AddChildNodes(SelectedNode, false, uu.ID);
                }
                else
                {
                    SelectedNode.Nodes.Add(nUserNode);
                    nUserNode.Selected = true;
                }
                SelectedNode.Expanded = true;

            }

            OnUserAdded(new ChangeEventArgs(uu.ID));
        }

        /// <summary>
        /// Creates a child unit through the BusinessUnits collection and adds a node for it. It
        /// then selects that node and tells the client to start inline editing after one second, so
        /// the new unit can be named at once.
        /// </summary>
        private void AddNewChildUnit(RadTreeNode SelectedNode)
        {
            BusinessUnits btmp = new BusinessUnits(UserID, Convert.ToInt32(UnitType.Value), Convert.ToInt32(SelectedNode.Value), Convert.ToInt32(Status.Value), (ShowOrder)Convert.ToInt32(ShowOrder.Value), true);
            BusinessUnit b = btmp.Add();

            RadTreeNode nUnitNode = new RadTreeNode();
            if (b.UnitTypeID == (int)UnitTypes.Internal)
            {
                nUnitNode.ContextMenuID = "Un";
            }
            else
            {
                nUnitNode.ContextMenuID = "Un2";
            }
            nUnitNode.Attributes.Add("stringID", b.ID.ToString());
            nUnitNode.Attributes.Add("typeID", b.UnitTypeID.ToString());
            nUnitNode.Text = b.Name;
            nUnitNode.ToolTip = b.Name;
            nUnitNode.Value = b.ID.ToString();
            nUnitNode.Category = "UNIT";
            nUnitNode.ImageUrl = b.StatusID == (int)Statuses.Active ? String.Format("{0}UnitI16.gif", m_strImagePath) : String.Format("{0}UnitInactiveI16.gif", m_strImagePath);
            nUnitNode.ExpandedImageUrl = b.StatusID == (int)Statuses.Active ? String.Format("{0}UnitI16.gif", m_strImagePath) : String.Format("{0}UnitInactiveI16.gif", m_strImagePath);

            // Inline rename is allowed unless the control was initialised read-only;
            // ReadOnly.Value holds bool.ToString text such as "True", which Convert.ToBoolean
            // parses.
            nUnitNode.AllowEdit = !Convert.ToBoolean(ReadOnly.Value);
            nUnitNode.Selected = true;
            SelectedNode.Nodes.Add(nUnitNode);

            // For a collapsed parent, AddChildNodes clears and reloads the children, replacing the
            // node just added; this is why the new node is looked up again by attribute below.
            if (!SelectedNode.Expanded) AddChildNodes(SelectedNode, false, 0);
            SelectedNode.Expanded = true;
            SelectedNode.Selected = false;

            RadTreeNode nNewNode = GetNodeByAttribute(RadTreeView1, "stringID", nUnitNode.Value.ToString(), nUnitNode.Category);
            nNewNode.Selected = true;
            RegisterJavaScript("setTimeout('BusinessUnitTree.StartEdit()', 1000); ");
        }

        private void RadTreeView1_NodeExpand(object o, RadTreeNodeEventArgs e)
        {

        }

        /// <summary>
        /// Linear search over all nodes for the first one whose attribute and category both match;
        /// it returns null when none does. The callers here dereference the result, so the node
        /// must exist.
        /// </summary>
        private RadTreeNode GetNodeByAttribute(RadTreeView radTree, string strAttribute, string strValue, string category)
        {
            foreach (RadTreeNode node in radTree.GetAllNodes())
            {
                if (node.Attributes[strAttribute] == strValue && node.Category == category)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Lazy-load handler: loads one level below the expanded node, with no recursion.
        /// </summary>
        protected void RadTreeView1_NodeExpand1(object sender, RadTreeNodeEventArgs e)
        {
            Expand(e.Node, false);
            e.Node.Expanded = true;
        }

        /// <summary>
        /// Children loaded by callback are dropped on collapse, so the next expand reloads fresh
        /// data. When no node remains selected, the client is told that the tree collapsed.
        /// </summary>
        protected void RadTreeView1_NodeCollapse(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            if (e.Node.ExpandMode == TreeNodeExpandMode.ServerSideCallBack)
            { e.Node.Nodes.Clear(); }
            e.Node.Expanded = false;

            if (RadTreeView1.SelectedNodes.Count == 0)
            {
                RegisterJavaScript("EventManager.RaiseEvent('OnTreeNodeCollapsed',null); ");
            }
        }

        /// <summary>
        /// Dispatches on the item Value set in BuildUn, BuildUn2, BuildUs and BuildUs2; values
        /// without a case are ignored.
        /// </summary>
        protected void RadTreeView1_ContextMenuItemClick(object sender, RadTreeViewContextMenuEventArgs e)
        {

            switch (e.MenuItem.Value)
            {
                case "EXPAND_ALL":
                    Expand_All(e.Node);
                    break;
                case "ADD_UNIT":
                    AddNewChildUnit(e.Node);
                    break;
                case "ADD_USER":
                    //If the licensed user count is reached, show a message instead of adding

                    if (!BusinessUnit.isVendorUnit(Convert.ToInt32(e.Node.Value)))
                    {
                        // The licence check applies only to non-vendor units; users in vendor
                        // units are added without it.
                        if (LicenseManager.GetisLicensedUserCountReached())
                        {
                            RegisterJavaScript("alert('" + GetLocalResourceObject("LabelErrorMsg.UserCountExceeded").ToString().Replace("'", "\\'") + "');");
                            return;
                        }
                    }
                    AddNewUserIntoUnit(e.Node);
                    break;
                case "ACTIVE_UNIT":
                    ActivateUnit(e.Node);
                    break;
                case "INACTIVE_UNIT":
                    InactivateUnit(e.Node);
                    break;
                case "DELETEUSER":
                    // The parent unit node is captured first, because DeleteUser may remove
                    // e.Node; the parent ends up selected whether or not the delete happened.
                    RadTreeNode tmpNode = RadTreeView1.FindNodeByValue(e.Node.ParentNode.Value);
                    DeleteUser(e.Node);
                    tmpNode.Selected = true;
                    break;
                case "SETINACTIVE_USER":
                    SetUserInactive(e.Node);
                    break;
                case "DELETE":
                    DeleteUnit(e.Node);
                    break;
            }
        }

        /// <summary>
        /// Handles renames of UNIT nodes only and ignores empty text. For a node whose text isn't
        /// "UNTITLED", a changed name shows a notice; the new text is then applied to both the node
        /// and the unit's Name.
        /// </summary>
        protected void RadTreeView1_NodeEdit(object sender, RadTreeNodeEditEventArgs e)
        {
            switch (e.Node.Category)
            {
                case "UNIT":
                    {
                        if (e.Text != "")
                        {
                            BusinessUnit bb = new BusinessUnit(Convert.ToInt32(e.Node.Value), " ");
                            if (e.Node.Text != "UNTITLED")
                            {
                                if (e.Text != bb.Name)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "NameChange", string.Format("alert('{0}'); ", GetLocalResourceObject("LabelErrorMsg.UnitNameChange").ToString()), true);
                                }
                            }
                            e.Node.Text = e.Text;
                            bb.Name = e.Text;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Every click is forwarded to the host through the selection event.
        /// </summary>
        protected void RadTreeView1_NodeClick(object sender, RadTreeNodeEventArgs e)
        {
            OnTreeNodeSelectionChanged(new ChangeEventArgs(e.Node));
        }

        /// <summary>
        /// Client script writes an action into hdButtonAction and then clicks the hidden button.
        /// Each action works on the currently selected node and is ignored when nothing is
        /// selected.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {

            // Only the part before the first "|" is used; for example, "REFRESH|12" gives
            // "REFRESH".
            string[] tmpArray = hdButtonAction.Value.Split('|');
            string strAction = tmpArray[0];


            if (RadTreeView1.SelectedNode != null)
            {
                switch (strAction)
                {
                    case "REFRESH":
                        Refresh(RadTreeView1.SelectedNode);
                        break;
                    case "INACTIVE_UNIT":
                        InactivateUnit(RadTreeView1.SelectedNode);
                        break;
                    case "SETINACTIVE_USER":
                        SetUserInactive(RadTreeView1.SelectedNode);
                        break;
                    // After an edit window closes, the node is refreshed from data and then
                    // deselected.
                    case "EDITWINDOWCLOSE":
                        Refresh(RadTreeView1.SelectedNode);
                        RadTreeView1.SelectedNode.Selected = false;
                        break;
                    default:
                        break;
                }
            }

        }

        /// <summary>
        /// Drops are accepted only between matching types. A unit may move only under a unit of the
        /// same unit type, and a user only into a unit whose type matches the user's current unit;
        /// any other drop shows an alert.
        /// </summary>
        protected void RadTreeView1_NodeDrop(object sender, Telerik.Web.UI.RadTreeNodeDragDropEventArgs e)
        {
            switch (e.SourceDragNode.Category)
            {
                case "UNIT":
                    {
                        // A drop outside any node has no destination and is ignored.
                        if (e.DestDragNode == null) break;
                        BusinessUnit b = new BusinessUnit(Convert.ToInt32(e.DestDragNode.Value));
                        BusinessUnit sb = new BusinessUnit(Convert.ToInt32(e.SourceDragNode.Value));
                        if (b.UnitTypeID == sb.UnitTypeID)
                        {
                            PastNode(Convert.ToInt32(e.SourceDragNode.Value), e.DestDragNode, "UNIT");
                        }
                        else
                        {
                            RegisterJavaScript("alert('" + GetLocalResourceObject("LabelErrorMsg.UnitMoving").ToString().Replace("'", "\\'") + "');");
                        }
                        break;
                    }
                case "USER":
                    {
                        if (e.DestDragNode != null)
                        {
                            User u = new User(Convert.ToInt32(e.SourceDragNode.Value));
                            // Dropping a user onto another user targets that user's parent unit.
                            RadTreeNode destNode = e.DestDragNode.Category == "USER" ? e.DestDragNode.ParentNode : e.DestDragNode;
                            BusinessUnit oDestUnit = new BusinessUnit(Convert.ToInt32(destNode.Value));
                            BusinessUnit oUserUnit = new BusinessUnit(u.UnitID);

                            if (oDestUnit.UnitTypeID == oUserUnit.UnitTypeID)
                            {
                                PastNode(Convert.ToInt32(e.SourceDragNode.Value), destNode, "USER");
                            }
                            else
                            {
                                RegisterJavaScript("alert('" + GetLocalResourceObject("LabelErrorMsg.UserMoving").ToString().Replace("'", "\\'") + "');");
                            }

                        }
                        break;
                    }
            }
        }
    }
}
