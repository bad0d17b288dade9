/*
 * Lists categories in a RadGrid and edits the chosen one's name in a single text box, or deletes
 * it. The Selected_ID hidden field keeps the chosen ID. Edit sets it after a row click or an add,
 * and save and delete read it back. UserID's ManageSetting permissions enable the buttons on the
 * first request. A delete arrives as a ButtonAction postback carrying its command in
 * hdButtonAction, where the permission is checked again. After each change the grid is rebound and
 * the affected row reselected.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using BeldeRen;
using BeldeRen.BaseClasses;

namespace SharedControls
{
	public class ManageCategory : BaseUserControl
	{
        protected RadCodeBlock RadCodeBlock1;
        protected LinkButton btnAddCategory;
        protected RadNotification ntfCategory;
        protected RadGrid gdCategory;
        protected Panel pEditor;
        protected Label Label2;
        protected Label Label3;
        protected TextBox txtEditor;
        protected LinkButton btnSaveChanges;
        protected LinkButton btnDelete;
        protected Button ButtonAction;
        protected HtmlInputHidden hdButtonAction;
        protected HtmlInputHidden Selected_ID;

		protected void Page_Load(object sender, System.EventArgs e)
		{
            // Skins are applied on every request, not only the first.
            gdCategory.Skin = Skin();
            ntfCategory.Skin = Skin();
            if (!Page.IsPostBack)
            {
                bool isAddable = GroupManager.IsEnable(UserID,
                        Function.ManageSetting,
                        Permisson.Addable);

                bool isEditable = GroupManager.IsEnable(UserID,
                                Function.ManageSetting,
                                Permisson.Editable);

                bool isDeleteable = GroupManager.IsEnable(UserID,
                                Function.ManageSetting,
                                Permisson.Deleteable);

                btnAddCategory.Enabled = isAddable;
                btnSaveChanges.Enabled = isEditable;
                btnDelete.Enabled = isDeleteable;

                if (isDeleteable)
                {
                    // The script ends with return false, so the delete button itself never posts
                    // back.
                    btnDelete.Attributes.Add("onclick", "Delete();return false;");
                }
            }
        }

		/// <summary>
		/// The host calls this to bind the grid, with the editor hidden until a row is chosen.
		/// </summary>
		public void Initialize()
		{

            bindGrid();
			pEditor.Visible = false;

		}


		protected void btnAddCategory_Click(object sender, System.EventArgs e)
		{

			BeldeRen.CategoryList olist = new BeldeRen.CategoryList();
			BeldeRen.Category o = olist.Add();

            // Editing and selection come after bindGrid because the new row must exist in the
            // rebound grid before it can be marked selected.
            bindGrid();

            Edit(o.ID);
            SetGridsRowSelected(o.ID);

		}

		/// <summary>
		/// Stores the ID in Selected_ID for later saves and deletes, then loads the category to
		/// fill txtEditor.
		/// </summary>
		private void Edit(int id)
		{
			Selected_ID.Value = id.ToString();

			BeldeRen.Category o = new BeldeRen.Category(id, "");
			txtEditor.Text = o.Name;

            pEditor.Visible = true;
		}

        /// <summary>
        /// Shows the saved notice and assigns the text to the category loaded by the stored ID. It
        /// then rebinds and reselects that row, since DataBind recreates the grid items.
        /// </summary>
        protected void btnSaveChanges_Click(object sender, System.EventArgs e)
        {
            ntfCategory.Text = GetLocalResourceObject("ChangesSaved").ToString();
            ntfCategory.Show();
            BeldeRen.Category o = new BeldeRen.Category(Convert.ToInt32(Selected_ID.Value), "");
            o.Name = txtEditor.Text;
            bindGrid();
            SetGridsRowSelected(Convert.ToInt32(Selected_ID.Value));
        }
        
        private void Delete()
		{
			BeldeRen.CategoryList oCategoryList = new BeldeRen.CategoryList();

            // Removal needs isRemoveable to agree and the ID to differ from 1. Otherwise the
            // localized refusal appears as a browser alert, with single quotes escaped so they
            // cannot end the JavaScript string literal.
            if (oCategoryList.isRemoveable(Convert.ToInt32(Selected_ID.Value)) && Convert.ToInt32(Selected_ID.Value) != 1) //default
			{
                ntfCategory.Text = GetLocalResourceObject("ItemDeleted").ToString();
                ntfCategory.Show();
                oCategoryList.Remove(Convert.ToInt32(Selected_ID.Value));
			}
			else
			{
                string alert = string.Format("alert('{0}');", GetLocalResourceObject("LabelCannotDelete").ToString().Replace("'", "\\'"));
                RegisterJavaScript(alert);
			}
		}

		/// <summary>
		/// Marks the first grid row whose ID data key equals iItemID. If no row matches, the
		/// selection is left unchanged.
		/// </summary>
		protected void SetGridsRowSelected(int iItemID)
		{
            foreach (GridDataItem item in gdCategory.Items)
            {
                int iID = Convert.ToInt32(item.GetDataKeyValue("ID"));
                if (iID == iItemID)
                {
                    item.Selected = true;
                    break;
                }
            }
		}


        private void bindGrid()
        {
            BeldeRen.CategoryList oDataTable = new BeldeRen.CategoryList();
            // Only the order is set here, so the sort uses whatever sort field CategoryList has by
            // default.
            oDataTable.SortOrder = SortOrder.Ascending;
            oDataTable.Sort();


            gdCategory.DataSource = oDataTable;
            gdCategory.DataBind();
        }

        protected void gdCategory_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "RowClick")
            {
                // The clicked item's ItemIndex indexes gdCategory.Items to reach the data row and
                // read its ID.
                int iIndex = e.Item.ItemIndex;

                GridDataItem item = gdCategory.Items[iIndex];

                if (item != null)
                {
                    int iID = Convert.ToInt32(item.GetDataKeyValue("ID"));
                    Selected_ID.Value = iID.ToString();
                    Edit(iID);
                }
            }
        }

        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            // hdButtonAction holds fields separated by '|', and the first field names the action:
            // "DELETE|x" gives DELETE. An empty value splits into one empty field, which matches
            // no case.
            string sfields = hdButtonAction.Value;
            string[] fieldss = sfields.Split('|');

            string sType = fieldss[0];

            switch (sType)
            {
                // Without the Deleteable permission the case exits before Delete. After any delete
                // attempt, whether or not it removed anything, the editor is hidden, the grid
                // selection is cleared and the grid is rebound.
                case"DELETE": if (!GroupManager.IsEnable(UserID, Function.ManageSetting, Permisson.Deleteable)) break; Delete();
                    pEditor.Visible = false; gdCategory.SelectedIndexes.Clear();
                    bindGrid();
                    break;
            }
            }
    }
}
