/*
 * Code-behind for a user control that lists punch lists in a grid and edits one name at a time in
 * pEditor. bindGrid always rebinds the grid from a fresh PunchLists sorted ascending, and rows are
 * tracked by their ID data key rather than by position. Selected_ID carries the edited item's ID
 * across postbacks for save and delete. The add, edit and delete buttons are enabled from
 * GroupManager permissions on the first load only.
 */
using System;
using System.Collections.Generic;
using Telerik.Web.UI;
using BeldeRen;

namespace SharedControls
{
    public partial class ManagePunchList : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            gdPL.Skin = Skin(false, false);
            ntfPunchList.Skin = Skin(false, false);  

            // Permissions are set only on the first request; on postbacks the buttons keep the
            // state they were first rendered with.
            if (!this.Page.IsPostBack)
            {                
                bool bAdd = true;
                bool bEdit = true;
                bool bDelete = true;
                
                bAdd = GroupManager.IsEnable(UserID, Function.FrmBC_BL_PunchList, Permisson.Create);
                bEdit = GroupManager.IsEnable(UserID, Function.FrmBC_BL_PunchList, Permisson.Edit);
                bDelete = GroupManager.IsEnable(UserID, Function.FrmBC_BL_PunchList, Permisson.Delete);

                btnAdd.Enabled = bAdd;
                btnSaveChanges.Enabled = bEdit;
                btnDelete.Enabled = bDelete;                

                if (bDelete)
                {
                    // The button's postback goes ahead only when the client Delete() returns true.
                    btnDelete.Attributes.Add("onclick", "return Delete();");
                }
            }
        }

        public void Initialize()
        {
            bindGrid();
            pEditor.Visible = false;
        }        

        /// <summary>
        /// Adds a new item, rebinds so it appears, opens it in the editor and highlights its row by
        /// ID.
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            PunchLists  punchlists = new PunchLists();
            PunchList punchlist; 

            punchlist = punchlists.Add();

            bindGrid();
            this.Edit(punchlist.ID);
            SetGridsRowSelected(punchlist.ID);
        }

        private void Edit(int id)
        {
            this.Selected_ID.Value = id.ToString();
            // Builds the item from its ID to fill the editor; the ID stored in Selected_ID is what
            // save and delete use later.
            PunchList punchlist = new PunchList(id, "");
            txtName.Text = punchlist.Name;
            pEditor.Visible = true;
        }

        /// <summary>
        /// Selects the first grid row whose ID data key matches. Only rows in gdPL.Items are
        /// searched, so nothing is selected when the item is on another page.
        /// </summary>
        protected void SetGridsRowSelected(int iItemID)
        {
            foreach (GridDataItem item in gdPL.Items)
            {
                if (Convert.ToInt32(item.GetDataKeyValue("ID")) == iItemID)
                {
                    item.Selected = true;
                    break;
                }
            }
        }

        private void bindGrid()
        {
            PunchLists punchlists = new PunchLists();
            punchlists.SortOrder = SortOrder.Ascending;  
            punchlists.Sort();
            gdPL.DataSource = punchlists;
            gdPL.DataBind();
        }

        protected void btnSaveChanges_Click(object sender, EventArgs e)
        {
            ntfPunchList.Text = GetLocalResourceObject("ChangesSaved").ToString();
            ntfPunchList.Show();

            // The name is assigned to an object built from Selected_ID; the grid is then rebound
            // and the same row selected again.
            PunchList PunchList = new PunchList(Convert.ToInt32(Selected_ID.Value), "");
            PunchList.Name = txtName.Text;

            bindGrid();
            SetGridsRowSelected(Convert.ToInt32(Selected_ID.Value));
        }

        private void Delete()
        {
            PunchLists PunchLists= new PunchLists();

            // Removal needs isRemoveable to allow it and the ID not to be 1; otherwise an alert is
            // registered, with single quotes escaped.
            if (PunchLists.isRemoveable(Convert.ToInt32(Selected_ID.Value)) && Convert.ToInt32(Selected_ID.Value) != 1)
            {
                ntfPunchList.Text = GetLocalResourceObject("ItemDeleted").ToString();
                ntfPunchList.Show();
                PunchLists.Remove(Convert.ToInt32(this.Selected_ID.Value));
            }
            else
            {
                string JavaScript = String.Format("alert('{0}');",
                    GetLocalResourceObject("LabelCannotDelete").ToString().Replace("'", "\\'"));
                RegisterJavaScript(JavaScript); 
            }
        }

        protected void gdPL_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "RowClick")
            {                
                // The clicked row's ID data key, not its position, decides which item opens in the
                // editor.
                int itemIndex = e.Item.ItemIndex;
                GridDataItem item = gdPL.Items[itemIndex];

                if (item != null)
                {
                    int itemID = Convert.ToInt32(item.GetDataKeyValue("ID"));                    
                    this.Selected_ID.Value = itemID.ToString();
                    this.Edit(itemID);
                }
            }
        }

        /// <summary>
        /// After the delete attempt the editor is hidden and the selection cleared, whether or not
        /// anything was removed.
        /// </summary>
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            Delete();
            pEditor.Visible = false;
            gdPL.SelectedIndexes.Clear();
            bindGrid();
        }
    }
}
