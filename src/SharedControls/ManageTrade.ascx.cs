/*
 * Code-behind for a user control that lists trades in a Telerik RadGrid, lets the user add, rename
 * and delete trades, and links or unlinks vendor records to a trade in an expandable detail table.
 * Page_Load reads the user's add, edit and delete rights for trade management and enables the
 * matching controls, and binds the grid only on the first load. Later actions arrive as postbacks
 * from ButtonAction or Button1, which read an "ACTION|argument" string from the hdAction hidden
 * field, recheck permission, reload the trade list and dispatch on the action. Selection state
 * travels between requests in hidden fields such as Selected_ID, hdGridSelected and Hidden1, and
 * SetGridsRowSelected restores the highlighted row from them after each rebind.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using Telerik.Web.UI;
using SortOrder = BeldeRen.SortOrder;


namespace SharedControls
{
    public partial class ManageTrade : BaseUserControl
    {
        /// <summary>
        /// Holds only the list loaded during the current request; every handler builds a new
        /// TradeList before using it, and Edit reads whatever list is here, so it must be loaded
        /// first.
        /// </summary>
        protected TradeList oTrades;
        /// <summary>
        /// Set in Page_Load on every request from the delete permission for trade management.
        /// </summary>
        protected bool _canDelete;
        protected string m_strImagePath = "~/img/icons/";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Permissions are read on every request, not only the first, so the enabled state of
            // the buttons and the vendor panel always matches the current user's rights.
            bool addTrade = GroupManager.IsEnable(UserID, Function.VendorManageTrade, Permisson.Add);
            bool editTrade = GroupManager.IsEnable(UserID, Function.VendorManageTrade, Permisson.Edit);
            bool deleteTrade = GroupManager.IsEnable(UserID, Function.VendorManageTrade, Permisson.Delete);
            btnAddTrade.Enabled = addTrade;
            btnSaveChanges.Enabled = editTrade;
            btnDelete.Enabled = deleteTrade;
            PanelVendor.Enabled = editTrade;
            _canDelete = deleteTrade;

            if (deleteTrade)
            {
                // The click runs the client-side Delete function and returns false, so this button
                // never posts back by itself; deletion reaches the server as a "DELETE" action
                // through hdAction.
                btnDelete.Attributes.Add("onclick", "Delete();return false;");
            }

            // The business unit tree and the first grid bind happen only on the initial request;
            // on postbacks the grid keeps its own state until a handler rebinds it.
            if (!this.Page.IsPostBack)
            {
                BusinessUnitTree1.Initialize(2, UserID, ShowOrder.OnlyQualified, 2, true, false, false, true);
                BindTrades();
            }

            // Skins are set on every request, postbacks included.
            this.dgTrade.Skin = Skin(false, false);
            this.ntfTrade.Skin = Skin(false, false);
        }
        /// <summary>
        /// Loads all trades in ascending order and binds them. Unlike the other loaders in this
        /// control, it does not set SortField to "Name".
        /// </summary>
        private void BindTrades()
        {
            oTrades = new TradeList();
            oTrades.SortOrder = SortOrder.Ascending;
            oTrades.Sort();
            this.dgTrade.DataSource = oTrades;
            dgTrade.DataBind();
        }
        /// <summary>
        /// Public entry point that binds the grid the same way as BindTrades, hides the edit panel
        /// and then calls BuildMenu.
        /// </summary>
        public void Initialize()
        {
            oTrades = new TradeList();
            oTrades.SortOrder = SortOrder.Ascending;
            oTrades.Sort();
            this.dgTrade.DataSource = oTrades;
            this.dgTrade.DataBind();

            UIControlUtils.SetControlVisibility(TradeEdit1, false);

            BuildMenu();
        }
        protected void btnAddTrade_Click(Object sender, EventArgs e)
        {
            // Permission is checked again on the server, so a disabled button that still posts
            // back adds nothing.
            if (!GroupManager.IsEnable(UserID, Function.VendorManageTrade, Permisson.Add))
            {
                return;
            }

            oTrades = new TradeList();
            // The new Trade object is taken from the first list before that list is cleared, so
            // its ID can still be read after the list is replaced.
            Trade oTrade = oTrades.Add();
            oTrades.Clear();

            // A fresh list sorted by Name is bound so that the new trade appears in its sorted
            // place, and Edit below finds it in this list.
            oTrades = new TradeList();
            oTrades.SortOrder = SortOrder.Ascending;
            oTrades.SortField = "Name";
            oTrades.Sort();

            this.dgTrade.DataSource = oTrades;
            dgTrade.DataBind();

            this.Edit(oTrade.ID);

            this.Selected_ID.Value = oTrade.ID.ToString();
            this.SetGridsRowSelected();

            int[] item = new int[2];
            // The first element of the returned pair goes to the SelectedIndex hidden field and
            // the second becomes the grid's page index, so the grid opens on the page that holds
            // the new trade.
            item = BaseCollection.GetItemIndex(oTrades, oTrade);
            SelectedIndex.Value = item[0].ToString();
            dgTrade.CurrentPageIndex = item[1];
        }
        protected void btnSaveChanges_Click(Object sender, EventArgs e)
        {
            if (!GroupManager.IsEnable(UserID, Function.VendorManageTrade, Permisson.Edit))
            {
                return;
            }

            // The saved notice is shown before the name is assigned; the method has no failure
            // branch that would replace it.
            this.ntfTrade.Text = GetLocalResourceObject("ChangesSaved").ToString();
            this.ntfTrade.Show();

            oTrades = new TradeList();
            // The trade to rename is identified only by the ID in Selected_ID, which Edit set when
            // the row was opened.
            Trade oTrade = oTrades.ItemByID(Convert.ToInt32(this.Selected_ID.Value));

            oTrade.Name = this.TxtBox_Editing.Text;

            oTrades.Clear();

            oTrades = new TradeList();
            oTrades.SortOrder = SortOrder.Ascending;
            oTrades.SortField = "Name";
            oTrades.Sort();

            this.dgTrade.DataSource = oTrades;
            dgTrade.DataBind();

            this.SetGridsRowSelected();
        }
        private void BuildMenu()
        {

        }

        /// <summary>
        /// Handles the hidden ButtonAction postback. hdAction has the form "ACTION|argument", for
        /// example "TradeGRID|0" or "UNLINK|7,3". Button1_Click has the same body, so a change to
        /// the dispatch must be made in both.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string[] strAction = hdAction.Value.Split('|');
            string actionName = strAction[0];

            // Actions without an explicit rule in IsActionPermitted, such as TradeGRID, are always
            // allowed.
            if (!IsActionPermitted(actionName))
            {
                return;
            }

            // Loaded before the switch because the TradeGRID branch calls Edit, which reads
            // oTrades.
            oTrades = new TradeList();
            oTrades.SortOrder = SortOrder.Ascending;
            oTrades.SortField = "Name";
            oTrades.Sort();

            switch (actionName)
            {
                case "TradeGRID":

                    DeleteIndex.Value = "-1";
                    FromWhere.Value = "-1";
                    EditIndex.Value = "-1";

                    // An argument of "0" opens the first trade in Name order; any other value is
                    // read as a trade ID.
                    if (strAction[1].ToString() == "0")
                    {
                        Edit(oTrades[0].ID);
                    }
                    else
                    {
                        this.Edit(oTrades.ItemByID(Convert.ToInt32(strAction[1])).ID);
                    }

                    SetGridsRowSelected();
                    break;
                case "DELETE":
                    this.Delete();
                    oTrades = new TradeList();
                    oTrades.SortOrder = SortOrder.Ascending;
                    oTrades.SortField = "Name";
                    oTrades.Sort();

                    this.dgTrade.DataSource = oTrades;

                    // If the first bind throws, for example when the current page no longer exists
                    // after the row was removed, the grid steps back one page and binds again; a
                    // second failure is not caught.
                    try
                    {
                        dgTrade.DataBind();
                    }
                    catch
                    {
                        dgTrade.CurrentPageIndex = dgTrade.CurrentPageIndex - 1;
                        dgTrade.DataBind();
                    }
                    // All selection fields are reset to -1, so SetGridsRowSelected selects no row
                    // and the edit panel is hidden.
                    DeleteIndex.Value = "-1";
                    FromWhere.Value = "-1";
                    EditIndex.Value = "-1";
                    hdGridSelected.Value = "-1";
                    Selected_ID.Value = "-1";
                    SetGridsRowSelected();

                    UIControlUtils.SetControlVisibility(TradeEdit1, false);

                    break;
                case "DROPVENDOR":
                    // Hidden1 holds the trade ID, matched against the grid's "ID" key below, and
                    // the second hdAction field is the other ID of the link.
                    VendorTradeLinkList oList = new VendorTradeLinkList(UserID, Convert.ToInt32(Hidden1.Value), Convert.ToInt32(strAction[1]));
                    // A new link is added only when no link with these two IDs exists; otherwise
                    // the user gets an alert and the method returns without rebinding.
                    if (!oList.isExist(Convert.ToInt32(Hidden1.Value), Convert.ToInt32(strAction[1])))
                    {
                        oList.Add();
                        oTrades = new TradeList();
                        oTrades.SortOrder = SortOrder.Ascending;
                        oTrades.SortField = "Name";
                        oTrades.Sort();
                        this.dgTrade.DataSource = oTrades;
                        this.dgTrade.DataBind();
                        // After rebinding, the target trade's row is expanded so its vendor detail
                        // table, now including the new link, is shown.
                        foreach (GridDataItem item in dgTrade.Items)
                        {
                            if (Convert.ToInt32(item.GetDataKeyValue("ID")) == Convert.ToInt32(Hidden1.Value))
                            {
                                item.Expanded = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        Alert(GetLocalResourceObject("LabelVenderTradeLinked").ToString());
                        return;

                    }
                    break;
                case "UNLINK":
                    // The argument is "first,second". dgTrade_ItemDataBound writes it as
                    // VendorID,TradeID, so key[1] is the trade, passed first to Delete, and key[0]
                    // is passed second. Example: "7,3" calls Delete(3, 7) and re-expands trade 3.
                    string[] key = strAction[1].Split(',');
                    VendorTradeLinkList.Delete(Convert.ToInt32(key[1]), Convert.ToInt32(key[0]));
                    BindTrades();
                    // Selected_ID is set to the trade so that the loop below re-expands that row.
                    Selected_ID.Value = key[1].ToString();
                    foreach (GridDataItem item in dgTrade.Items)
                    {
                        if (Convert.ToInt32(item.GetDataKeyValue("ID")) == Convert.ToInt32(Selected_ID.Value))
                        {
                            item.Expanded = true;
                            break;
                        }
                    }

                    break;
                default:
                    break;
            }

        }
        #region function(Private)

        /// <summary>
        /// Requires oTrades to hold a list that contains the id; it fills the edit box with the
        /// trade's name and shows the edit panel.
        /// </summary>
        private void Edit(int id)
        {
            this.Selected_ID.Value = id.ToString();

            Trade oTrade = this.oTrades.ItemByID(id);
            TxtBox_Editing.Text = oTrade.Name;

            UIControlUtils.SetControlVisibility(this.TradeEdit1, true);
        }
        /// <summary>
        /// Removes the trade whose ID is in Selected_ID and rebinds through BindTrades; the DELETE
        /// branch then reloads and rebinds again with the list sorted by Name.
        /// </summary>
        private void Delete()
        {
            this.ntfTrade.Text = GetLocalResourceObject("ItemUpdated").ToString();
            this.ntfTrade.Show();

            oTrades = new TradeList();
            oTrades.SortOrder = SortOrder.Ascending;
            oTrades.SortField = "Name";
            oTrades.Sort();

            Trade oTrade = oTrades.ItemByID(Convert.ToInt32(this.Selected_ID.Value));
            oTrades.Remove(oTrade.ID);

            BindTrades();
        }
        /// <summary>
        /// Maps an action to the permission it needs: DELETE needs delete rights and DROPVENDOR
        /// edit rights on trade management, while UNLINK checks edit rights on vendor management.
        /// Any other action returns true.
        /// </summary>
        private bool IsActionPermitted(string actionName)
        {
            switch (actionName)
            {
                case "DELETE":
                    return GroupManager.IsEnable(UserID, Function.VendorManageTrade, Permisson.Delete);
                case "DROPVENDOR":
                    return GroupManager.IsEnable(UserID, Function.VendorManageTrade, Permisson.Edit);
                case "UNLINK":
                    return GroupManager.IsEnable(UserID, Function.VendorManageVendor, Permisson.Edit);
                default:
                    return true;
            }
        }
        protected void btnClose_Click(object sender, EventArgs e)
        {
            UIControlUtils.SetControlVisibility(this.TradeEdit1, false);
        }
        #endregion

        /// <summary>
        /// The row index in hdGridSelected takes priority; only when it is -1 is the row found by
        /// matching Selected_ID against each row's "ID" key. Any exception, such as a non-numeric
        /// field or an index past the last row, is swallowed and leaves the selection unchanged.
        /// </summary>
        protected void SetGridsRowSelected()
        {
            try
            {
                if (Convert.ToInt32(hdGridSelected.Value) != -1)
                {

                    dgTrade.Items[Convert.ToInt32(hdGridSelected.Value)].Selected = true;

                }
                else if (Convert.ToInt32(this.Selected_ID.Value) != -1)
                {
                    foreach (GridDataItem item in this.dgTrade.Items)
                    {
                        // Rows whose KeyValues string is "{}" carry no data key, so they are
                        // skipped before GetDataKeyValue is read.
                        if (item.KeyValues != ("{}") && Convert.ToInt32(item.GetDataKeyValue("ID")) == Convert.ToInt32(this.Selected_ID.Value))
                        {
                            item.Selected = true;
                            break;
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Returns the zero-based position of TradeID in the list's enumeration order as a string,
        /// or "-1" when it is absent or the list is empty. Example: for IDs 5, 9, 2 and TradeID 9
        /// the result is "1".
        /// </summary>
        protected string ReturnSelectedRow(int TradeID, TradeList oTrades)
        {
            int intCount = 0;
            foreach (Trade bu in oTrades)
            {
                if (bu.ID == TradeID)
                {
                    return intCount.ToString();
                }
                else
                {
                    intCount++;
                }
            }
            return "-1";
        }

        protected void dgTrade_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item is GridDataItem)
            {
                // Only rows of the nested table named VendorLinkDetail get an unlink button set
                // up; top-level trade rows are left unchanged.
                if (e.Item.OwnerTableView.Name == "VendorLinkDetail")
                {
                    GridDataItem item = (GridDataItem)e.Item;
                    ImageButton btn1 = (ImageButton)item["TempCol"].FindControl("imgUnlink");
                    btn1.Enabled = GroupManager.IsEnable(UserID, Function.VendorManageVendor, Permisson.Edit);

                    if (btn1.Enabled)
                    {
                        // The link is loaded again by its ID to read VendorID and TradeID, which
                        // are written into the client call in that order and later split in the
                        // UNLINK branch.
                        VendorTradeLink vendorTrade = new VendorTradeLink(((VendorTradeLink)e.Item.DataItem).ID, UserID);

                        btn1.Attributes.Add("onClick", string.Format("return OnUnlink('{0},{1}')", vendorTrade.VendorID.ToString(), vendorTrade.TradeID.ToString()));
                    }
                }
            }
        }

        protected void dgTrade_DetailTableDataBind(object source, GridDetailTableDataBindEventArgs e)
        {
            GridDataItem dataItem = e.DetailTableView.ParentItem;
            // A parent row in edit mode gets no data source for its detail table.
            if (!dataItem.Edit)
            {
                int tradeID = (int)((GridEditableItem)e.DetailTableView.ParentItem).GetDataKeyValue("ID");

                // Loads the vendor links for this trade, sorted by vendor unit name, as the rows
                // of the expanded detail table.
                VendorTradeLinkList oList = new VendorTradeLinkList(UserID, tradeID, true);
                oList.SortField = "VendorUnitName";
                oList.SortOrder = SortOrder.Ascending;
                oList.Sort();
                e.DetailTableView.DataSource = oList;
            }
        }
        protected void RadMenu1_ItemClick(object sender, RadMenuEventArgs e)
        {
        }

        /// <summary>
        /// Same dispatch as ButtonAction_Click, run from the Button1 postback; the two must be kept
        /// in step.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            string[] strAction = hdAction.Value.Split('|');
            string actionName = strAction[0];

            if (!IsActionPermitted(actionName))
            {
                return;
            }

            oTrades = new TradeList();
            oTrades.SortOrder = SortOrder.Ascending;
            oTrades.SortField = "Name";
            oTrades.Sort();

            switch (actionName)
            {
                case "TradeGRID":

                    DeleteIndex.Value = "-1";
                    FromWhere.Value = "-1";
                    EditIndex.Value = "-1";

                    if (strAction[1].ToString() == "0")
                    {
                        Edit(oTrades[0].ID);
                    }
                    else
                    {
                        this.Edit(oTrades.ItemByID(Convert.ToInt32(strAction[1])).ID);
                    }

                    SetGridsRowSelected();
                    break;
                case "DELETE":
                    this.Delete();
                    oTrades = new TradeList();
                    oTrades.SortOrder = SortOrder.Ascending;
                    oTrades.SortField = "Name";
                    oTrades.Sort();

                    this.dgTrade.DataSource = oTrades;

                    try
                    {
                        dgTrade.DataBind();
                    }
                    catch
                    {
                        dgTrade.CurrentPageIndex = dgTrade.CurrentPageIndex - 1;
                        dgTrade.DataBind();
                    }
                    DeleteIndex.Value = "-1";
                    FromWhere.Value = "-1";
                    EditIndex.Value = "-1";
                    hdGridSelected.Value = "-1";
                    Selected_ID.Value = "-1";
                    SetGridsRowSelected();

                    UIControlUtils.SetControlVisibility(TradeEdit1, false);

                    break;
                case "DROPVENDOR":
                    VendorTradeLinkList oList = new VendorTradeLinkList(UserID, Convert.ToInt32(Hidden1.Value), Convert.ToInt32(strAction[1]));
                    if (!oList.isExist(Convert.ToInt32(Hidden1.Value), Convert.ToInt32(strAction[1])))
                    {
                        oList.Add();
                        oTrades = new TradeList();
                        oTrades.SortOrder = SortOrder.Ascending;
                        oTrades.SortField = "Name";
                        oTrades.Sort();
                        this.dgTrade.DataSource = oTrades;
                        this.dgTrade.DataBind();
                        foreach (GridDataItem item in dgTrade.Items)
                        {
                            if (Convert.ToInt32(item.GetDataKeyValue("ID")) == Convert.ToInt32(Hidden1.Value))
                            {
                                item.Expanded = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        Alert(GetLocalResourceObject("LabelVenderTradeLinked").ToString());
                        return;

                    }
                    break;
                case "UNLINK":
                    string[] key = strAction[1].Split(',');
                    VendorTradeLinkList.Delete(Convert.ToInt32(key[1]), Convert.ToInt32(key[0]));
                    BindTrades();
                    Selected_ID.Value = key[1].ToString();
                    foreach (GridDataItem item in dgTrade.Items)
                    {
                        if (Convert.ToInt32(item.GetDataKeyValue("ID")) == Convert.ToInt32(Selected_ID.Value))
                        {
                            item.Expanded = true;
                            break;
                        }
                    }

                    break;
                default:
                    break;
            }
        }
    }
}
