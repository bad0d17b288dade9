/*
 * Lets a user with lookup-table permissions list, add, rename and delete item types in a Telerik
 * grid backed by ItemTypeList, with an edit panel for the chosen row. Every handler builds a fresh
 * ItemTypeList, sorts it ascending and rebinds the grid, so no list is carried across requests.
 * Hidden inputs carry the state between requests: Selected_ID holds the ID being edited,
 * hdGridSelected the row to highlight, and hdButtonAction a client-written "ACTION|argument"
 * command that ButtonAction_Click dispatches. Edit must run after oItemTypes is loaded, and
 * SetGridsRowSelected must run after DataBind, because it indexes the bound grid rows.
 */
using System;
using Telerik.Web.UI;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace SharedControls
{
    public class ManageItemType : BaseUserControl
    {
        /// <summary>
        /// Each handler reloads this before use, and Edit and Delete read from whatever list it
        /// currently holds.
        /// </summary>
        protected BeldeRen.ItemTypeList oItemTypes;
        protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected Telerik.Web.UI.RadNotification ntfItemType;

        protected System.Web.UI.WebControls.LinkButton btnAddItemType;
        protected Telerik.Web.UI.RadGrid dgItemType;

        protected System.Web.UI.WebControls.Panel PanelEdit1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.TextBox TxtBox_Editing;
        protected System.Web.UI.WebControls.LinkButton btnSaveChanges;
        protected System.Web.UI.WebControls.LinkButton btnDelete;
        protected System.Web.UI.HtmlControls.HtmlInputHidden SelectedIndex;
        protected System.Web.UI.HtmlControls.HtmlInputHidden EditIndex;
        protected System.Web.UI.HtmlControls.HtmlInputHidden DeleteIndex;
        protected System.Web.UI.HtmlControls.HtmlInputHidden FromWhere;
        protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden Selected_ID;
        /// <summary>
        /// Zero-based position of the row to highlight, as a string, or "-1" for none, as produced
        /// by ReturnSelectedRow.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdGridSelected;
        protected System.Web.UI.WebControls.Button ButtonAction;
        /// <summary>
        /// Written by client script as "ACTION|argument", for example "ITEMTYPEGRID|7"; only the
        /// text before the first '|' picks the branch.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;

        /// <summary>
        /// Applies the skin and rebinds the grid on postbacks so it has rows before any event
        /// handler runs, then enables each button from its own permission; on a first request the
        /// grid is bound only through Initialize.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            this.dgItemType.Skin = this.Skin(false, false);
            this.ntfItemType.Skin = this.Skin(false, false);

            if (this.Page.IsPostBack)
            {
                this.oItemTypes = new ItemTypeList();
                this.oItemTypes.SortOrder = SortOrder.Ascending;
                this.oItemTypes.Sort();
                this.dgItemType.DataSource = this.oItemTypes;
                this.dgItemType.DataBind();
            }

            bool canAdd = GroupManager.IsEnable(UserID, Function.MaintenanceLookupTables, Permisson.Creative);
            bool canUpdate = GroupManager.IsEnable(UserID, Function.MaintenanceLookupTables, Permisson.Updative);
            bool canDelete = GroupManager.IsEnable(UserID, Function.MaintenanceLookupTables, Permisson.Deletive);

            this.btnAddItemType.Enabled = canAdd;
            this.btnSaveChanges.Enabled = canUpdate;
            this.btnDelete.Enabled = canDelete;
            
            // The client handler returns false, so this button never posts back by itself; the
            // click only runs the Delete() script.
            if (canDelete)
            {
                this.btnDelete.Attributes.Add("onclick", "Delete();return false;");
            }
        }

        /// <summary>
        /// Public entry point that binds the grid in ascending order and hides the edit panel.
        /// </summary>
        public void Initialize()
        {
            this.oItemTypes = new ItemTypeList();
            this.oItemTypes.SortOrder = SortOrder.Ascending;
            this.oItemTypes.Sort();
            this.dgItemType.DataSource = this.oItemTypes;
            this.dgItemType.DataBind();
            UIControlUtils.SetControlVisibility(this.PanelEdit1, false);
        }

        protected void btnAddItemType_Click(object sender, System.EventArgs e)
        {
            // Rechecks the create permission on the server as well as through the button's Enabled
            // state.
            if (!GroupManager.IsEnable(UserID, Function.MaintenanceLookupTables, Permisson.Creative))
            {
                return;
            }

            // Add a new item type
            this.oItemTypes = new ItemTypeList();
            // Add returns the new ItemType, and the list is then cleared and reloaded sorted by
            // Name so the grid shows the item in its sorted place.
            ItemType iType = this.oItemTypes.Add();
            this.oItemTypes.Clear();

            // Edit it
            this.oItemTypes = new ItemTypeList();
            this.oItemTypes.SortOrder = SortOrder.Ascending;
            this.oItemTypes.SortField = "Name";
            this.oItemTypes.Sort();
            this.dgItemType.DataSource = this.oItemTypes;
            this.dgItemType.DataBind();

            this.Edit(iType.ID);
            this.hdGridSelected.Value = this.ReturnSelectedRow(iType.ID, this.oItemTypes);
            this.SetGridsRowSelected();

            // GetItemIndex returns a pair: element 0 becomes SelectedIndex and element 1 the grid
            // page to show.
            int[] iIndex = BaseCollection.GetItemIndex(this.oItemTypes, iType);
            this.SelectedIndex.Value = iIndex[0].ToString();
            this.dgItemType.CurrentPageIndex = iIndex[1];
        }

        protected void btnSaveChanges_Click(object sender, System.EventArgs e)
        {
            if (!GroupManager.IsEnable(UserID, Function.MaintenanceLookupTables, Permisson.Updative))
            {
                return;
            }

            // The confirmation is set up before the rename so that it is shown with this response.
            this.ntfItemType.Text = this.GetLocalResourceObject("ChangesSaved").ToString();
            this.ntfItemType.Show();
            this.oItemTypes = new ItemTypeList();
            // The result of ItemByID is used directly, so Selected_ID must hold a numeric ID that
            // exists in the list.
            ItemType itemType = this.oItemTypes.ItemByID(Convert.ToInt32(this.Selected_ID.Value));
            itemType.Name = this.TxtBox_Editing.Text;
            this.oItemTypes.Clear();

            // Rebinds from a fresh list sorted by Name so the renamed row moves to its new
            // position, then re-highlights it by ID and keeps the panel open.
            this.oItemTypes = new ItemTypeList();
            this.oItemTypes.SortOrder = SortOrder.Ascending;
            this.oItemTypes.SortField = "Name";
            this.oItemTypes.Sort();
            this.dgItemType.DataSource = this.oItemTypes;
            this.dgItemType.DataBind();
            this.hdGridSelected.Value = this.ReturnSelectedRow(itemType.ID, this.oItemTypes);
            this.SetGridsRowSelected();
            UIControlUtils.SetControlVisibility(this.PanelEdit1, true);
        }

        protected void ButtonAction_Click(object sender, System.EventArgs e)
        {
            string strValue = this.hdButtonAction.Value;
            string[] strSplitValue;
            string strAction;

            char[] splitter = {'|'};
            strSplitValue = strValue.Split(splitter);
            strAction = strSplitValue[0];

            this.oItemTypes = new ItemTypeList();
            this.oItemTypes.SortOrder = SortOrder.Ascending;
            this.oItemTypes.SortField = "Name";
            this.oItemTypes.Sort();

            switch (strAction)
            {
                case "ITEMTYPEGRID":
                    this.DeleteIndex.Value = "-1";
                    this.FromWhere.Value = "-1";
                    this.EditIndex.Value = "-1";
                    // An argument of "0" opens the first item of the list sorted by Name, which
                    // needs at least one item; any other argument is taken as the item ID.
                    if (strSplitValue[1].ToString() == "0")
                    {
                        this.Edit(this.oItemTypes[0].ID);
                    }
                    else
                    {
                        this.Edit(Convert.ToInt32(strSplitValue[1]));
                    }
                    // The argument is replaced with the ID that Edit stored, so the highlight
                    // matches the opened item in both cases.
                    strSplitValue[1] = this.Selected_ID.Value;

                    this.hdGridSelected.Value = this.ReturnSelectedRow(Convert.ToInt32(strSplitValue[1]), this.oItemTypes);
                    this.SetGridsRowSelected();

                    break;
                case "DELETE":
                    // Rechecks the delete permission on the server, because the client script
                    // alone starts this branch.
                    if (!GroupManager.IsEnable(UserID, Function.MaintenanceLookupTables, Permisson.Deletive))
                    {
                        break;
                    }
                    this.Delete();
                    this.oItemTypes = new ItemTypeList();
                    this.oItemTypes.SortOrder = SortOrder.Ascending;
                    this.oItemTypes.SortField = "Name";
                    this.oItemTypes.Sort();
                    this.dgItemType.DataSource = this.oItemTypes;
                    // If binding at the current page index throws, the grid steps back one page
                    // and binds again, for example from page 3 to page 2.
                    try
                    {
                        this.dgItemType.DataBind();
                    }
                    catch
                    {
                        this.dgItemType.CurrentPageIndex = this.dgItemType.CurrentPageIndex - 1;
                        this.dgItemType.DataBind();
                    }

                    // All hidden indexes are reset to "-1", so no row stays highlighted, and the
                    // panel closes.
                    this.DeleteIndex.Value = "-1";
                    this.FromWhere.Value = "-1";
                    this.EditIndex.Value = "-1";
                    this.hdGridSelected.Value = "-1";
                    this.SetGridsRowSelected();

                    UIControlUtils.SetControlVisibility(this.PanelEdit1, false);
                    break;
            }
        }

        /// <summary>
        /// Stores the ID in Selected_ID and fills the textbox from the item; oItemTypes must
        /// already be loaded and must contain id.
        /// </summary>
        private void Edit(int id)
        {
            this.Selected_ID.Value = id.ToString();
            ItemType itemType = this.oItemTypes.ItemByID(id);
            this.TxtBox_Editing.Text = itemType.Name;
            UIControlUtils.SetControlVisibility(this.PanelEdit1, true);
        }

        /// <summary>
        /// Reloads the list and removes the item named by Selected_ID only when isRemoveable allows
        /// it and its ID is not 1; otherwise it shows a browser alert taken from the local
        /// resource.
        /// </summary>
        private void Delete()
        {
            this.oItemTypes = new ItemTypeList();
            this.oItemTypes.SortOrder = SortOrder.Ascending;
            this.oItemTypes.SortField = "Name";
            this.oItemTypes.Sort();
            ItemType itemType = this.oItemTypes.ItemByID(Convert.ToInt32(this.Selected_ID.Value));

            if (this.oItemTypes.isRemoveable(itemType.ID) && itemType.ID != 1)
            {
                this.ntfItemType.Text = this.GetLocalResourceObject("ItemUpdated").ToString();
                this.ntfItemType.Show();
                this.oItemTypes.Remove(itemType.ID);
            }
            else
            {
                // Single quotes in the message are backslash-escaped so they cannot end the
                // JavaScript string literal.
                var script = string.Format(
                      "alert('{0}');",
                      this.GetLocalResourceObject("LabelCannotDeleted").ToString().Replace("'", @"\'"));
                this.RegisterJavaScript(script);
            }
        }

        protected void btnClose_Click(object sender, System.EventArgs e)
        {
            UIControlUtils.SetControlVisibility(this.PanelEdit1, false);
        }

        /// <summary>
        /// hdGridSelected is used directly as an index into the grid's bound Items, so it must be a
        /// valid row position there or "-1".
        /// </summary>
        protected void SetGridsRowSelected()
        {
            if (Convert.ToInt32(this.hdGridSelected.Value) != -1)
            {
                this.dgItemType.Items[Convert.ToInt32(this.hdGridSelected.Value)].Selected = true;
            }
        }

        /// <summary>
        /// Returns the zero-based position of the ID in the list's enumeration order as text, so
        /// the third item gives "2", or returns "-1" when the ID is absent.
        /// </summary>
        protected string ReturnSelectedRow(int ItemTypeID, ItemTypeList oItemTypes)
        {
            int j = 0;
            foreach (ItemType oType in oItemTypes)
            {
                if (oType.ID == ItemTypeID)
                {
                    return j.ToString();
                }
                j += 1;
            }
            return "-1";
        }
    }
}
