/*
 * Lets a user list, add, rename and delete units of measure through a grid with an editor panel
 * beside it. Page_Load applies the skin and enables the Add, Save and Delete buttons from the
 * user's permissions, while Initialize binds the grid and hides the editor. The selected record's
 * ID is carried between postbacks in the hidden Selected_ID field, which Edit and the row-click
 * handler write and which the save and delete handlers read, so a row must be opened in the editor
 * before saving or deleting. After each change the grid is rebound and, where a record remains,
 * its row is highlighted again.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using BeldeRen;

namespace SharedControls
{
    public partial class ManageUOM : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            gdUOM.Skin = this.Skin(false, false);
            ntfUOM.Skin = this.Skin(false, false);
            // The button states are set only on the first request and rely on the controls keeping
            // their Enabled values across later postbacks.
            if (!Page.IsPostBack)
            {
                bool addPermission = GroupManager.IsEnable(this.UserID, Function.Project_Management_UOM, Permisson.Add);
                bool saveChangesPermission = GroupManager.IsEnable(this.UserID, Function.Project_Management_UOM, Permisson.Modify);
                bool deletePermission = GroupManager.IsEnable(this.UserID, Function.Project_Management_UOM, Permisson.Delete);

                this.btnAdd.Enabled = addPermission;
                this.btnSaveChanges.Enabled = saveChangesPermission;
                this.btnDelete.Enabled = deletePermission;

                if (deletePermission)
                {
                    // The client-side Delete() script runs before the postback, and a false return
                    // cancels the click; it is attached only when the user may delete.
                    this.btnDelete.Attributes.Add("onclick", "return Delete();");
                }
            }
        }

        public void Initialize()
        {
            bindGrid();
            pEditor.Visible = false;
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // The grid is rebound after the new record is created so that its row exists when
            // SetGridsRowSelected searches for its ID.
            UomList uoms = new UomList();
            Uom uom = uoms.Add();
            bindGrid();

            //Show Editor Panel with uom ID
            this.Edit(uom.ID);

            //highlight new row in grid   
            this.SetGridsRowSelected(uom.ID);
        }

        /// <summary>
        /// Stores the ID in the hidden field first, so later Save or Delete clicks act on this
        /// record, then loads the record and copies its name into the text box.
        /// </summary>
        private void Edit(int id)
        {
            this.Selected_ID.Value = id.ToString();
            Uom uom = new Uom(id);

            this.txtName.Text = uom.Name;

            //Show Editor Panel
            pEditor.Visible = true;
        }

        /// <summary>
        /// Compares each rendered row's ID data key with the given ID and selects the first match;
        /// if no rendered row carries that ID, nothing is selected.
        /// </summary>
        protected void SetGridsRowSelected(int iItemID)
        {
            // ----------------- Highlight the Grid ----------------- 
            foreach (GridDataItem dataItem in gdUOM.Items)
            {
                if (Convert.ToInt32(dataItem.GetDataKeyValue("ID")) == iItemID)
                {
                    dataItem.Selected = true;
                    break;
                }
            }
  
        }

        private void bindGrid()
        {
            // A fresh list is loaded on every bind and sorted ascending before binding.
            UomList uoms = new UomList();
            uoms.SortOrder = BeldeRen.SortOrder.ASC;
            uoms.Sort();

            gdUOM.DataSource = uoms;
            gdUOM.DataBind();

          
        }

        protected void btnSaveChanges_Click(object sender, EventArgs e)
        {
            ntfUOM.Text = GetLocalResourceObject("ChangesSaved").ToString();
            ntfUOM.Show();

            // The record is identified only by the hidden Selected_ID value written by Edit.
            Uom uom = new Uom(Convert.ToInt32(this.Selected_ID.Value));

            uom.Name = this.txtName.Text;

           
            //Rebind grid
            bindGrid();

            // Rebinding clears the selection, so the saved row is highlighted again by its ID.
            SetGridsRowSelected(Convert.ToInt32(this.Selected_ID.Value));


            
        }

        /// <summary>
        /// Removes the record in Selected_ID only when UomList reports it removable and its ID is
        /// not 1; in every other case nothing is removed and the user gets a browser alert instead.
        /// </summary>
        private void Delete()
        {
            //Delete from DB
            UomList uoms = new UomList();
            if (uoms.isRemoveable(Convert.ToInt32(this.Selected_ID.Value))
                && Convert.ToInt32(this.Selected_ID.Value)!=1)
            {
                ntfUOM.Text = GetLocalResourceObject("ItemDeleted").ToString();
                ntfUOM.Show();
                uoms.Remove(Convert.ToInt32(this.Selected_ID.Value));
            }
            else
            {
                // Single quotes in the localized message are escaped so they cannot end the
                // JavaScript string literal early.
                string cantDeleteAlert = string.Format("alert('{0}');", this.GetLocalResourceObject("LabelCannotDelete").ToString().Replace("'", "\\'"));
                this.RegisterJavaScript(cantDeleteAlert);
            }

        }

        protected void gdUOM_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "RowClick")
            {
                int itemIndex = e.Item.ItemIndex;

                // The command's item index is used to look the row up in the grid's Items
                // collection before its ID key is read.
                GridDataItem item = gdUOM.Items[itemIndex];
                if (item != null)
                {
                    int id = Convert.ToInt32(item.GetDataKeyValue("ID"));
                    this.Selected_ID.Value = id.ToString();
                    //Show Editor with data.
                    Edit(id);
                }
            }
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            Delete();
            this.pEditor.Visible = false;

            // The selection is cleared before rebinding so that no highlighted row is left
            // pointing at the removed record.
            this.gdUOM.SelectedIndexes.Clear();
            this.bindGrid();
        }
    }
}
