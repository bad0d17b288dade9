/*
 * Lets a user list, add, rename and delete panels and link vendors to them. The panels appear in a
 * RadGrid whose "VendorLinkDetail" detail table lists each panel's vendor links. Hidden inputs
 * carry state between requests: Selected_ID holds the panel being edited, hdGridSelected holds a
 * grid row index, and hdAction holds a pipe-separated command that ButtonAction_Click dispatches
 * on. Page_Load gates the buttons by the user's ManagePanel rights, and the command handlers check
 * the edit or delete right again themselves. The host calls Initialize once to build the
 * business-unit tree and bind the grid. Each later handler loads oPanels from a new PanelList
 * before using it.
 */
namespace SharedControls
{
    using System;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Telerik.Web.UI;
    using BeldeRen;
    using BeldeRen.BaseClasses;
    using BeldeRen.Utils;
    
    
    public class ManagePanel : BaseUserControl
    {
        /// <summary>
        /// PanelMain control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.WebControls.Panel PanelMain;
        
        /// <summary>
        /// RadCodeBlock1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        
        /// <summary>
        /// ntfPanel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected Telerik.Web.UI.RadNotification ntfPanel;
        
        /// <summary>
        /// btnAddPanel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.WebControls.LinkButton btnAddPanel;
        
        /// <summary>
        /// dgPanel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected Telerik.Web.UI.RadGrid dgPanel;
        
        /// <summary>
        /// PanelEdit1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.WebControls.Panel PanelEdit1;
        
        /// <summary>
        /// Label2 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.WebControls.Label Label2;
        
        /// <summary>
        /// Label3 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.WebControls.Label Label3;
        
        /// <summary>
        /// TxtBox_Editing control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.WebControls.TextBox TxtBox_Editing;
        
        /// <summary>
        /// btnSaveChanges control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.WebControls.LinkButton btnSaveChanges;
        
        /// <summary>
        /// btnDelete control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.WebControls.LinkButton btnDelete;
        
        /// <summary>
        /// Label1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.WebControls.Label Label1;
        
        /// <summary>
        /// PanelVendor control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.WebControls.Panel PanelVendor;
        
        /// <summary>
        /// BusinessUnitTree1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected BusinessUnitTree BusinessUnitTree1;
        
        /// <summary>
        /// SelectedIndex control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.HtmlControls.HtmlInputHidden SelectedIndex;
        
        /// <summary>
        /// EditIndex control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.HtmlControls.HtmlInputHidden EditIndex;
        
        /// <summary>
        /// DeleteIndex control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.HtmlControls.HtmlInputHidden DeleteIndex;
        
        /// <summary>
        /// FromWhere control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.HtmlControls.HtmlInputHidden FromWhere;
        
        /// <summary>
        /// Hidden1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
        
        /// <summary>
        /// Selected_ID control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.HtmlControls.HtmlInputHidden Selected_ID;
        
        /// <summary>
        /// hdGridSelected control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdGridSelected;
        
        /// <summary>
        /// ButtonAction control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.WebControls.Button ButtonAction;
        
        /// <summary>
        /// hdAction control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdAction;
        
        /// <summary>
        /// Reloaded from a new PanelList by each handler; Edit and Delete search it by id, so it
        /// must be loaded earlier in the same request.
        /// </summary>
        protected PanelList oPanels;
        
        protected string m_strImagePath = "~/img/icons/";
        
        /// <summary>
        /// Copied from the delete right in Page_Load. Control events run after Load, so
        /// ButtonAction_Click always sees this request's value.
        /// </summary>
        protected bool _canDelete;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // Rights are read on every request, postbacks included, so a changed permission
            // applies on the next round trip.
            bool add = GroupManager.IsEnable(this.UserID, Function.ManagePanel, Permisson.AddPermisson);
            bool edit = GroupManager.IsEnable(this.UserID, Function.ManagePanel, Permisson.EditPermisson);
            bool del = GroupManager.IsEnable(this.UserID, Function.ManagePanel, Permisson.DeletePermisson);
            this.btnAddPanel.Enabled = add;
            this.PanelVendor.Enabled = edit;
            this.btnSaveChanges.Enabled = edit;
            this.btnDelete.Enabled = del;
            _canDelete = del;
            // With the delete right, the click runs the client Delete function and returns false,
            // so the link button never posts back on its own.
            if ((del == true))
            {
                this.btnDelete.Attributes.Add("onclick", "Delete();return false;");
            }
            this.dgPanel.Skin = this.Skin(false, false);
            this.ntfPanel.Skin = Skin(false, false);
        }
        
        /// <summary>
        /// Binds a newly loaded list sorted descending. No SortField is set here, while
        /// ButtonAction_Click and Delete sort by Name.
        /// </summary>
        private void BindPanels()
        {
            this.oPanels = new PanelList();
            oPanels.SortOrder = SortOrder.Desc;
            oPanels.Sort();
            this.dgPanel.DataSource = this.oPanels;
            this.dgPanel.DataBind();
        }
        
        /// <summary>
        /// Builds the business-unit tree with fixed arguments, binds the grid and hides the edit
        /// panel until a row is chosen.
        /// </summary>
        public void Initialize()
        {
            this.BusinessUnitTree1.Initialize(2, this.UserID, ShowOrder.Orderbyname, 2, true, false, false, true);
            this.BindPanels();
            this.PanelEdit1.Visible = false;
            this.BuildMenu();
        }
        
        /// <summary>
        /// The new panel comes from Add on a fresh list. BindPanels then reloads oPanels, and Edit
        /// finds the new id in that reloaded list.
        /// </summary>
        protected void btnAddPanel_Click(object sender, EventArgs e)
        {
            this.oPanels = new PanelList();
            Panels panel = this.oPanels.Add();
            this.BindPanels();
            this.Edit(panel.ID);
            this.Selected_ID.Value = panel.ID.ToString();
            this.SetGridsRowSelected();
            // GetItemIndex returns a row and a page; for example [3, 1] stores "3" in
            // SelectedIndex and moves the grid to page 1.
            int[] index = BaseCollection.GetItemIndex(this.oPanels, panel);
            this.SelectedIndex.Value = index[0].ToString();
            this.dgPanel.CurrentPageIndex = index[1];
        }
        
        /// <summary>
        /// The saved notice is shown first. Selected_ID must hold a numeric panel id, or
        /// Convert.ToInt32 throws before the name is assigned.
        /// </summary>
        protected void btnSaveChanges_Click(object sender, EventArgs e)
        {
            this.ntfPanel.Text = GetLocalResourceObject("ChangesSaved").ToString();
            this.ntfPanel.Show();
            Panels panel = new Panels(Convert.ToInt32(this.Selected_ID.Value), "");
            panel.Name = this.TxtBox_Editing.Text;
            this.BindPanels();
            this.SetGridsRowSelected();
        }
        
        private void BuildMenu()
        {
        }
        
        /// <summary>
        /// hdAction holds "COMMAND|argument". For example, "PanelGRID|7" edits panel 7 and
        /// "PanelGRID|0" edits the first panel in Name-descending order. "DELETE" removes the
        /// Selected_ID panel, "DROPVENDOR|id" links that id to the panel in Hidden1, and
        /// "UNLINK|a,b" deletes a link.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string[] parms;
            string val;
            string strRows;
            string[] strSel;
            // PanelGRID, DROPVENDOR and UNLINK need a second pipe-separated field, since they read
            // parms[1].
            parms = this.hdAction.Value.Split('|');
            val = parms[0];
            this.oPanels = new PanelList();
            oPanels.SortOrder = SortOrder.Desc;
            oPanels.SortField = "Name";
            oPanels.Sort();
            switch (val)
            {
                case "PanelGRID":
                    this.DeleteIndex.Value = "-1";
                    this.FromWhere.Value = "-1";
                    this.EditIndex.Value = "-1";
                    // The "0" case takes oPanels[0], so it needs at least one panel in the list.
                    if ((parms[1].ToString() == "0"))
                    {
                        this.Edit(oPanels[0].ID);
                    }
                    else
                    {
                        this.Edit(oPanels.ItemByID(Convert.ToInt32(parms[1])).ID);
                    }
                    this.SetGridsRowSelected();
                    break;
                case "DELETE":
                    // The delete right is checked again here because the command arrives through a
                    // hidden field, not through btnDelete.
                    if (!_canDelete)
                    {
                        break;
                    }
                    // Delete runs before the rebind so the removed panel no longer appears.
                    // Setting every hidden index to -1 afterwards makes SetGridsRowSelected select
                    // nothing.
                    this.Delete();
                    this.BindPanels();
                    this.DeleteIndex.Value = "-1";
                    this.FromWhere.Value = "-1";
                    this.EditIndex.Value = "-1";
                    this.hdGridSelected.Value = "-1";
                    this.Selected_ID.Value = "-1";
                    this.SetGridsRowSelected();
                    this.PanelEdit1.Visible = false;
                    break;
                case "DROPVENDOR":
                    if (!GroupManager.IsEnable(this.UserID, Function.ManagePanel, Permisson.EditPermisson))
                    {
                        break;
                    }
                    VendorPanelLinkList vendorReportLinkList;
                    // Hidden1 is the panel id, as the expand loop below shows. An existing link
                    // only shows an alert and returns without rebinding.
                    vendorReportLinkList = new VendorPanelLinkList(this.UserID, Convert.ToInt32(this.Hidden1.Value), Convert.ToInt32(parms[1]));
                    if ((!vendorReportLinkList.isExist(Convert.ToInt32(this.Hidden1.Value), Convert.ToInt32(parms[1]))))
                    {
                        // After adding the link, the grid rebinds and the matching panel row is
                        // expanded so its vendor detail table is visible.
                        vendorReportLinkList.Add();
                        this.BindPanels();
                        foreach (GridDataItem item in this.dgPanel.MasterTableView.Items)
                        {
                            if ((Convert.ToInt32(item.GetDataKeyValue("ID")) == Convert.ToInt32(this.Hidden1.Value)))
                            {
                                item.Expanded = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        this.Alert(GetLocalResourceObject("LabelMsgVenderPanelLinked").ToString());
                        return;
                    }
                    break;
                case "UNLINK":
                    if (!GroupManager.IsEnable(this.UserID, Function.ManagePanel, Permisson.EditPermisson))
                    {
                        break;
                    }
                    // The argument is "x,y"; y goes to Selected_ID and is matched against the
                    // grid's panel ids, and dgPanel_ItemDataBound builds this same string as
                    // vendor id, then panel id.
                    strRows = parms[1];
                    strSel = strRows.Split(',');
                    VendorPanelLinkList.Delete(Convert.ToInt32(strSel[1]), Convert.ToInt32(strSel[0]));
                    this.Selected_ID.Value = strSel[1].ToString();
                    this.BindPanels();
                    foreach (GridDataItem item in this.dgPanel.Items)
                    {
                        if ((Convert.ToInt32(item.GetDataKeyValue("ID")) == Convert.ToInt32(this.Selected_ID.Value)))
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
        
        /// <summary>
        /// Stores the id in Selected_ID for btnSaveChanges and Delete, and opens the edit panel
        /// with the panel's current name.
        /// </summary>
        private void Edit(int id)
        {
            Selected_ID.Value = id.ToString();
            Panels oPanel = this.oPanels.ItemByID(id);
            this.TxtBox_Editing.Text = oPanel.Name;
            this.PanelEdit1.Visible = true;
        }
        
        /// <summary>
        /// Shows the deleted notice, then reloads the list and removes the panel whose id is in
        /// Selected_ID; a non-numeric Selected_ID makes Convert.ToInt32 throw.
        /// </summary>
        private void Delete()
        {
            this.ntfPanel.Text = GetLocalResourceObject("ItemDeleted").ToString();
            this.ntfPanel.Show();
            this.oPanels = new PanelList();
            oPanels.SortOrder = SortOrder.Desc;
            oPanels.SortField = "Name";
            oPanels.Sort();
            Panels panel = this.oPanels.ItemByID(Convert.ToInt32(this.Selected_ID.Value));
            this.oPanels.Remove(panel.ID);
        }
        
        protected void btnClose_Click(object sender, EventArgs e)
        {
            UIControlUtils.SetControlVisibility(this.PanelEdit1, false);
        }
        
        /// <summary>
        /// A row index in hdGridSelected wins over Selected_ID, and it indexes the current page's
        /// items. If hdGridSelected is "-1" and Selected_ID is "7", the row with key 7 is selected.
        /// Parse errors and out-of-range indexes are caught and leave no row selected.
        /// </summary>
        protected void SetGridsRowSelected()
        {
            try
            {
                if ((Convert.ToInt32(this.hdGridSelected.Value) != -1))
                {
                    this.dgPanel.Items[Convert.ToInt32(this.hdGridSelected.Value)].Selected = true;
                }
                else if ((Convert.ToInt32(this.Selected_ID.Value) != -1))
                {
                    foreach (GridDataItem item in this.dgPanel.Items)
                    {
                        // Rows whose key string is "{}" carry no data key, so they are skipped
                        // before GetDataKeyValue is read.
                        if (((item.KeyValues != "{}") 
                                    && (Convert.ToInt32(item.GetDataKeyValue("ID")) == Convert.ToInt32(this.Selected_ID.Value))))
                        {
                            item.Selected = true;
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Returns the zero-based position of PanelID in list order, or "-1" when it is absent; for
        /// ids 4, 9, 2 and PanelID 9 it returns "1".
        /// </summary>
        protected string ReturnSelectedRow(int PanelID, PanelList oPanels)
        {
            int rowIndex = 0;
            foreach (Panels panel in oPanels)
            {
                if ((panel.ID == PanelID))
                {
                    return rowIndex.ToString();
                }
                rowIndex++;
            }
            return "-1";
        }
        
        protected void dgPanel_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // Only data rows of the vendor-link detail table have the unlink button.
            if ((e.Item is GridDataItem && e.Item.OwnerTableView.Name == "VendorLinkDetail"))
            {
                GridDataItem item = (GridDataItem)e.Item;
                System.Web.UI.WebControls.ImageButton unlinkButton = ((System.Web.UI.WebControls.ImageButton)(((GridEditableItem)(item))["TempCol"].FindControl("imgUnlink")));
                unlinkButton.Enabled = GroupManager.IsEnable(this.UserID, Function.ManagePanel, Permisson.EditPermisson);
                if (unlinkButton.Enabled)
                {
                    // Each link is reloaded by its ID so the handler string carries its vendor and
                    // panel ids, for example OnUnlink('12,7'), which UNLINK reads back.
                    VendorPanelLink VPLink = new VendorPanelLink(((VendorPanelLink)(e.Item.DataItem)).ID, this.UserID);
                    unlinkButton.Attributes.Add("onClick", string.Format("return OnUnlink(\'{0},{1}\')", VPLink.VendorID.ToString(), VPLink.PanelID.ToString()));
                }
            }
        }
        
        protected void dgPanel_DetailTableDataBind(object source, GridDetailTableDataBindEventArgs e)
        {
            GridDataItem parentItem = e.DetailTableView.ParentItem;
            // A parent row in edit mode gets no data source, so its detail table stays unbound.
            if ((parentItem.Edit == false))
            {
                // The cast needs the ID key to be stored as a boxed int; the links are then sorted
                // by VendorUnitName, descending.
                int parentKey = ((int)(((GridEditableItem)(e.DetailTableView.ParentItem)).GetDataKeyValue("ID")));
                VendorPanelLinkList list = new VendorPanelLinkList(this.UserID, parentKey, true);
                list.SortField = "VendorUnitName";
                list.SortOrder = SortOrder.Desc;
                list.Sort();
                e.DetailTableView.DataSource = list;
            }
        }
    }
}
