/*
 * Manages the list of languages in a grid. Page_Load applies the SetupLanguages add, edit and
 * delete permissions and, on every postback, rebinds the grid from a freshly loaded Languages
 * collection sorted by Name. Row selection and deletion arrive through ButtonAction as an
 * "ACTION|index" string in hdButtonAction. A row is found by its row index plus the page offset,
 * which only points at the right language because every reload uses the same ascending Name sort.
 * Hidden fields carry the chosen row position and language ID between postbacks.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BeldeRen;
using BeldeRen.BaseClasses;

namespace SharedControls
{
    /// <summary>
    /// Summary description for ManageLanguage.
    /// </summary>
    public partial class ManageLanguage : BaseUserControl
    {
        /// <summary>
        /// Rebuilt from a fresh load in each handler. Nothing from it is kept between requests.
        /// </summary>
        protected Languages lang;

        #region Page Load

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // The permissions are checked on every request. The button states follow them, and the
            // DELETE action checks its permission again on the server.
            bool blnPermissionAdd = GroupManager.IsEnable(this.UserID, (int)BeldeRen.Function.SetupLanguages, (int)BeldeRen.Permisson.Add);
            bool blnPermissionEdit = GroupManager.IsEnable(this.UserID, (int)BeldeRen.Function.SetupLanguages, (int)BeldeRen.Permisson.Edit);
            bool blnPermissionDelete = GroupManager.IsEnable(this.UserID, (int)BeldeRen.Function.SetupLanguages, (int)BeldeRen.Permisson.Delete);

            // Set Button Group States
            btnAddNewLanguage.Enabled = blnPermissionAdd;
            btnSaveChanges.Enabled = blnPermissionEdit;
          

            // Setup skin for grids show.
            LanguageGrid.Skin = Skin(false, false);
            ntfLanguage.Skin = Skin(false, false);
            if (!Page.IsPostBack)
            {
                // The delete button runs the client Delete() only when deletion is allowed;
                // otherwise it is disabled and its click does nothing.
                if (blnPermissionDelete)
                {
                    btnDeleteLanguage.Attributes.Add("onclick", "Delete();return false;");
                }
                else
                {
                    btnDeleteLanguage.Attributes.Add("onclick", "return false;");
                    btnDeleteLanguage.Enabled = false;
                }           
            }
            else
            {
                // Page_Load runs before the click handlers, so they act on a grid that is already
                // bound to the sorted list.
                lang = new Languages(true);
                lang.SortOrder = SortOrder.ASCENDING;
                lang.SortField = "Name";
                lang.Sort();
                LanguageGrid.DataSource = lang;
                LanguageGrid.DataBind();
            }
        }

        #endregion

        #region "Public Methods"
        /// <summary>
        /// Initialize the Tables Form
        /// </summary>
        public void Initialize()
        {
            lang = new Languages(true);    // get all languages
            lang.SortOrder = SortOrder.ASCENDING;
            lang.SortField = "Name";
            lang.Sort();
            LanguageGrid.DataSource = lang;
            LanguageGrid.DataBind();

            // Initialize starts with the edit panel hidden until a row is chosen.
            SetControlVisibility(PanelEdit1, false);
        }
        #endregion

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
        }
        #endregion

        /// <summary>
        /// Event fires when an option adding
        /// </summary>
        protected void btnAddNewLanguage_Click(object sender, System.EventArgs e)
        {
            lang = new Languages(true);
            // Add returns the new language. The collection is then reloaded and sorted, so the new
            // item sits in its Name-sorted position before its index is found.
            Language oDT = lang.Add();		
            lang.Clear();

            lang = new Languages(true);
            lang.SortOrder = SortOrder.ASCENDING;
            lang.SortField = "Name";
            lang.Sort();

            LanguageGrid.DataSource = lang;
            LanguageGrid.DataBind();  

            SetControlVisibility(btnDeleteLanguage, false);
            Edit(oDT.ID);

            // Element 0 is used as the row index and element 1 as the grid page index, and both
            // locate the new item for selection.
            int[] indexes = BaseCollection.GetItemIndex(lang, oDT);

            SelectedIndex.Value = indexes[0].ToString();
            LanguageGrid.CurrentPageIndex = indexes[1];

            hdGridSelected.Value = this.ReturnSelectedRow(oDT.ID, lang);
            SetGridsRowSelected();
        }
		
        /// <summary>
        /// Event fires when an option is edited.
        /// </summary>
        /// <param name="id"></param>
        private void Edit(int id)
        {
            Selected_ID.Value = id.ToString();

            Language oLanguage = lang.ItemByID(id);
            TxtBox_Editing.Text = oLanguage.Name;
            SetControlVisibility(PanelEdit1, true);
        }

        /// <summary>
        /// Deletes the language.  
        /// Use language id to delete the item instad of the index because
        /// the index is different when the directory is sorted.
        /// </summary>
        private void Delete()
        {
            lang = new Languages(true);
            lang.SortOrder = SortOrder.ASCENDING;
            lang.SortField = "Name";
            lang.Sort();

            // Works out the absolute position from the row index. For example, row 3 on page 2
            // with PageSize 10 gives 3 + 20 = 23.
            Language oLanguage = lang[Convert.ToInt32(SelectedIndex.Value) + (LanguageGrid.CurrentPageIndex * LanguageGrid.PageSize)];   // Get item being deleted

            // The language with ID 1 is never deleted, even when isRemoveable allows it.
            if(lang.isRemoveable(oLanguage.ID) && oLanguage.ID != 1)
            {
                ntfLanguage.Text = GetLocalResourceObject("ItemDeleted").ToString();
                ntfLanguage.Show();
                lang.Remove(oLanguage.ID);
            }
            else
                RegisterJavaScript( string.Format("alert('{0}'); ", GetLocalResourceObject("LabelCannotDeleted").ToString().Replace("'", "\\'")));
        }
        
        /// <summary>
        /// Event fires when editing window is closed.
        /// </summary>
        protected void btnClose_Click(object sender, System.EventArgs e)
        {
            SetControlVisibility(PanelEdit1, false);
        }
		
        /// <summary>
        /// Event fires when user saves changes to directory.
        /// </summary>
        protected void btnSaveChanges_Click(object sender, System.EventArgs e)
        {
            ntfLanguage.Text = GetLocalResourceObject("ChangesSaved").ToString();
            ntfLanguage.Show();

            // Load the content 
            lang = new Languages(true);
            lang.SortOrder = SortOrder.ASCENDING;
            lang.SortField = "Name";
            lang.Sort();
            
            // The edited item is found by the ID kept in Selected_ID, not by its row position, so
            // sorting does not change which language is renamed.
            Language oLanguage = lang.ItemByID(Convert.ToInt32(Selected_ID.Value));
            oLanguage.Name = TxtBox_Editing.Text;
            
            lang.Clear();

            // Reloads so the grid shows the new name in its sorted position, then selects that row
            // again.
            lang = new Languages(true);
            lang.SortOrder = SortOrder.ASCENDING;
            lang.SortField = "Name";
            lang.Sort();            

            LanguageGrid.DataSource = lang;
            LanguageGrid.DataBind();
            hdGridSelected.Value = this.ReturnSelectedRow(oLanguage.ID, lang);
            SetGridsRowSelected();
        }

        protected void ButtonAction_Click(object sender, System.EventArgs e)
        {
            string inVal = hdButtonAction.Value;
            // hdButtonAction holds the action name and an optional argument, separated by "|".
            string[] param = inVal.Split('|');
            string action = param[0];

            lang = new Languages(true);
            lang.SortOrder = SortOrder.ASCENDING;
            lang.SortField = "Name";
            lang.Sort();

            switch (action)
            {
                case "LANGUAGEGRID":
                    DeleteIndex.Value = "-1";
                    FromWhere.Value = "-1";
                    EditIndex.Value = "-1";
                    SetControlVisibility(btnDeleteLanguage, true);
                    // if first child
                    if (param[1].ToString() == "0")
                    {
                        Edit(lang[0].ID);
                    }
                    else
                    {
                        // For any row other than "0", the page offset is added to find the
                        // language's absolute position in the sorted list.
                        Edit(lang[Convert.ToInt32(param[1]) + (LanguageGrid.CurrentPageIndex * LanguageGrid.PageSize)].ID);
                    }
                    SetGridsRowSelected();
                    break;

                case "DELETE":
                    // The permission is checked again here, because the client-side block on the
                    // button can be bypassed with a direct post.
                    if (!GroupManager.IsEnable(this.UserID, (int)BeldeRen.Function.SetupLanguages, (int)BeldeRen.Permisson.Delete))
                        break;
                    Delete();
                    lang = new Languages(true);
                    lang.SortOrder = SortOrder.ASCENDING;
                    lang.SortField = "Name";
                    lang.Sort();

                    LanguageGrid.DataSource = lang;
                    try
                    {
                        LanguageGrid.DataBind();
                    }
                    catch
                    {
                        // If binding fails after a delete, for example when the last row of the
                        // last page has gone, the grid steps back one page and binds again.
                        LanguageGrid.CurrentPageIndex = LanguageGrid.CurrentPageIndex - 1;
                        LanguageGrid.DataBind();
                    }                    

                    DeleteIndex.Value = "-1";
                    FromWhere.Value = "-1";
                    EditIndex.Value = "-1";
                    hdGridSelected.Value = "-1";
                    SetGridsRowSelected();
                    SetControlVisibility(PanelEdit1, false);
                    break;
            }
        }

        /// <summary>
        /// Toggles the control visibilty (HTML CONTROLS)
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="bSetVisible"></param>
        private void SetControlVisibility(HtmlControl ctrl, bool bSetVisible)
        {
            // Style.Clear also removes any other inline styles on the control before the
            // visibility pair is added.
            ctrl.Style.Clear();
            if (bSetVisible)
            {
                ctrl.Style.Add("VISIBILITY", "visible");
                ctrl.Style.Add("DISPLAY", "block");
            }
            else
            {
                ctrl.Style.Add("VISIBILITY", "hidden");
                ctrl.Style.Add("DISPLAY", "none");
            }
        }

        private void SetControlVisibility(WebControl ctrl, bool bSetVisible)
        {
            // NET Pure WebControls
            ctrl.Style.Clear();
            if (bSetVisible)
            {
                ctrl.Style.Add("VISIBILITY", "visible");
                ctrl.Style.Add("DISPLAY", "block");
            }
            else
            {
                ctrl.Style.Add("VISIBILITY", "hidden");
                ctrl.Style.Add("DISPLAY", "none");
            }
        }

        protected void SetGridsRowSelected()
        {
            // A value of "-1" means no row is selected.
            if (Convert.ToInt32(hdGridSelected.Value) != -1)
            {
                LanguageGrid.Items[Convert.ToInt32(hdGridSelected.Value)].Selected = true;
            }
        }

        /// <summary>
        /// Returns the item's position in the whole sorted collection as a string, or "-1" when the
        /// ID is absent. For example, the third item gives "2".
        /// </summary>
        protected string ReturnSelectedRow(int iLanguageID, Languages oLanguages)
        {
            int iIndex = 0;
            foreach (Language language in oLanguages)
            {
                if (language.ID == iLanguageID)
                {
                    return iIndex.ToString();
                }
                else
                {
                    iIndex++;
                }
            }
            return "-1";
        }
    }
}
