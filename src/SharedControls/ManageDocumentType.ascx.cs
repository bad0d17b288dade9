/*
 * Lets users list, add, rename and delete document types through a grid and an editor panel. On
 * first load, permissions enable the Add, Save and Delete buttons, and Delete gets a client-side
 * confirm hook. The ID of the type being edited is kept in the Selected_ID hidden input: Add and
 * row clicks write it, and Save and Delete read it. After each change the grid is rebound and, for
 * Add and Save, the edited row is selected again by ID.
 */
namespace SharedControls
{
    using System;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;

    using Telerik.Web.UI;

    using BeldeRen;
    using BeldeRen.BaseClasses;

    public partial class ManageDocumentType : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            // Permissions and skins are applied only on the first request; the buttons keep their
            // Enabled state across postbacks through view state.
            if (!Page.IsPostBack)
            {
                bool canAdd = GroupManager.IsEnable(this.UserID, Function.SCRIPT_MANAGE_DOCUMENT_TYPE, Permisson.Add);
                bool canEdit = GroupManager.IsEnable(this.UserID, Function.SCRIPT_MANAGE_DOCUMENT_TYPE, Permisson.Edit);
                bool canDelete = GroupManager.IsEnable(this.UserID, Function.SCRIPT_MANAGE_DOCUMENT_TYPE, Permisson.Delete);

                btnAdd.Enabled = canAdd;
                btnSaveChanges.Enabled = canEdit;
                btnDelete.Enabled = canDelete;

                // The click returns the result of the client Delete() function, so a false result
                // cancels the postback; the hook is added only for users allowed to delete.
                if (canDelete)
                    btnDelete.Attributes.Add("onclick", "return Delete();");

				gdDT.Skin = base.Skin(false, false);
				this.ntfDocumentType.Skin = base.Skin(false, false);
            }
        }

        /// <summary>
        /// The host calls this to fill the grid; the editor stays hidden until a row is clicked or
        /// a type is added.
        /// </summary>
        public void Initialize()
        {
            this.bindGrid();

            this.pEditor.Visible = false;
        }

        /// <summary>
        /// The new type is created first and the grid rebound, so its row exists before the editor
        /// opens and the row is selected.
        /// </summary>
        protected void btnAdd_Click(object sender, System.EventArgs e)
        {
            DocumentTypeList oDocumentTypeList = new DocumentTypeList();

            DocumentType oDocumentType = oDocumentTypeList.Add();

            this.bindGrid();

            this.Edit(oDocumentType.ID);
            this.SetGridsRowSelected(oDocumentType.ID);
        }

        private void Edit(int id)
        {
            this.Selected_ID.Value = id.ToString();

            DocumentType oDocumentType = new DocumentType(id, "");
            this.txtName.Text = oDocumentType.Name;
            this.pEditor.Visible = true;
        }

        /// <summary>
        /// Selects the first row whose ID data key matches; if none matches, nothing is selected.
        /// </summary>
        protected void SetGridsRowSelected(int iItemID)
        {
            foreach (GridDataItem item in this.gdDT.Items)
            {
                if ((System.Convert.ToInt32(item.GetDataKeyValue("ID"))) == iItemID)
                {
                    item.Selected = true;
                    break;
                }
            }
        }

        private void bindGrid()
        {
            DocumentTypeList oDocumentTypeList = new DocumentTypeList();
            // The list is sorted ascending before binding, so the grid shows it in that order.
            oDocumentTypeList.LoadWithoutSpareAndExecSummary();
            oDocumentTypeList.SortOrder = SortOrder.Ascending;
            oDocumentTypeList.Sort();
            this.gdDT.DataSource = oDocumentTypeList;
            this.gdDT.DataBind();
        }

        /// <summary>
        /// The notification is set and shown first, then the name from the text box is assigned to
        /// the type loaded by Selected_ID, and the grid is rebound with that row selected.
        /// </summary>
        protected void btnSaveChanges_Click(object sender, System.EventArgs e)
        {
            this.ntfDocumentType.Text = this.GetLocalResourceObject("ChangesSaved").ToString();
            this.ntfDocumentType.Show();

            DocumentType oDocumentType = new DocumentType(Convert.ToInt32(this.Selected_ID.Value), "");
            oDocumentType.Name = this.txtName.Text;

            this.bindGrid();
            this.SetGridsRowSelected(Convert.ToInt32(this.Selected_ID.Value));
        }


        private void Delete()
        {
            DocumentTypeList oDocumentTypeList = new DocumentTypeList();

            // A type is removed only when the list reports it removable and its ID is not 1;
            // otherwise a client alert shows the CannotDelete resource text.
            if (oDocumentTypeList.isRemoveable(Convert.ToInt32(Selected_ID.Value)) && Convert.ToInt32(Selected_ID.Value) != 1)
            {
                this.ntfDocumentType.Text = this.GetLocalResourceObject("ItemDeleted").ToString();
                this.ntfDocumentType.Show();
                oDocumentTypeList.Remove(Convert.ToInt32(Selected_ID.Value));
            }
            else
            {
                string script = String.Format("alert('{0}');", this.GetLocalResourceObject("CannotDelete").ToString());
                base.RegisterJavaScript(script);
            }
        }

        /// <summary>
        /// On RowClick the row is found by item index and its ID data key opens the editor; Edit
        /// also writes Selected_ID.
        /// </summary>
        protected void gdDT_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "RowClick")
            {
                int index = e.Item.ItemIndex;
                GridDataItem record = (GridDataItem)gdDT.Items[index];

                if (record != null)
                {
                    int iID = Convert.ToInt32(record.GetDataKeyValue("ID"));
                    this.Selected_ID.Value = iID.ToString();

                    this.Edit(iID);
                }
            }
        }

        /// <summary>
        /// Whether or not the delete succeeded, the editor is hidden, the grid selection cleared
        /// and the grid rebound.
        /// </summary>
        protected void btnDelete_Click(object sender, System.EventArgs e)
        {
            this.Delete();
            this.pEditor.Visible = false;
            this.gdDT.SelectedIndexes.Clear();
            this.bindGrid();
        }
    }
}
