/*
 * Lists commodities in a Telerik RadGrid and lets the user add, rename or delete one in an edit
 * panel, with each button enabled by the user's group permissions. Every handler builds a new
 * CommodityList, sorts it, rebinds the grid and then selects the affected row. Hidden inputs carry
 * state between postbacks: Selected_ID holds the commodity being edited, hdGridSelected holds its
 * zero-based position in the sorted list, and hdButtonAction holds a client-sent "ACTION|value"
 * command that ButtonAction_Click acts on. The host must call Initialize on first display, because
 * Page_Load binds the grid only on postbacks.
 */
namespace SharedControls {
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using BeldeRen.Utils;//added for UIControlUtils
    using BeldeRen;//added for RoleProvider
    using Telerik.Web.UI;

    /// <summary>
    /// Summary description for ManageCommodity.
    /// </summary>
    public class ManageCommodity : BaseUserControl{
        #region Controls
        #region Protected Controls
        protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected System.Web.UI.WebControls.LinkButton btnAdd;
        protected Telerik.Web.UI.RadGrid RadGrid1;
        protected System.Web.UI.WebControls.Panel PanelEdit1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.TextBox txtName;
        protected System.Web.UI.WebControls.LinkButton btnSaveChanges;
        protected System.Web.UI.WebControls.LinkButton btnDelete;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdGridSelected;
        protected System.Web.UI.HtmlControls.HtmlInputHidden SelectedIndex;
        protected System.Web.UI.HtmlControls.HtmlInputHidden Selected_ID;
        protected System.Web.UI.WebControls.Button ButtonAction;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
        #endregion
        #region Can be used on the subclass
        /// <summary>
        /// Rebuilt from a new CommodityList in every handler, so it only ever holds the current
        /// request's list; nothing keeps it between postbacks.
        /// </summary>
        protected BeldeRen.CommodityList oCommodityList;
        #endregion
        #endregion

        #region Events
        protected void Page_Load(object sender, System.EventArgs e) {
            RadGrid1.Skin = Skin(false,false);

            // The grid is rebound on every postback before any click handler runs, so handlers
            // start with a bound grid; on the first request this happens only in Initialize.
            if(Page.IsPostBack) {
                oCommodityList = new CommodityList();
                oCommodityList.SortOrder = BeldeRen.SortOrder.Ascending;
                oCommodityList.Sort();
                RadGrid1.DataSource = oCommodityList;
                RadGrid1.DataBind();
            }

            // The three permissions are looked up again on every request, so a change to the
            // user's groups shows on the next postback.
            bool blnAdd = GroupManager.IsEnable(this.UserID, BeldeRen.Function.CommodityLibrary, BeldeRen.Permisson.ItemAdd);
            bool blnEdit = GroupManager.IsEnable(this.UserID, BeldeRen.Function.CommodityLibrary, BeldeRen.Permisson.ItemSave);
            bool blnDelete = GroupManager.IsEnable(this.UserID, BeldeRen.Function.CommodityLibrary, BeldeRen.Permisson.ItemDelete);

            btnAdd.Enabled = blnAdd;
            btnSaveChanges.Enabled = blnEdit;
            btnDelete.Enabled = blnDelete;

            // The script calls the client-side Delete() and returns false, which stops the link
            // button's own postback; with no delete permission the button is disabled and gets no
            // script.
            if(blnDelete) btnDelete.Attributes.Add("onclick", "Delete();return false;");

        }
        #endregion

        #region Methods
        /// <summary>
        /// Binds the grid in ascending order and hides the edit panel until a row is chosen or an
        /// item is added.
        /// </summary>
        public void Initialize() {
            oCommodityList = new CommodityList();
            oCommodityList.SortOrder = BeldeRen.SortOrder.Ascending;
            oCommodityList.Sort();
            RadGrid1.DataSource = oCommodityList;
            RadGrid1.DataBind();
            
            
            UIControlUtils.SetControlVisibility(PanelEdit1, false);
        }
        #endregion
        #region RadGrid1
        /// <summary>
        /// After the list is reloaded, Edit looks up oItem.ID in it, so the item created by Add
        /// must be present in the reloaded list.
        /// </summary>
        protected void btnAdd_Click(object sender, System.EventArgs e) {
            oCommodityList = new CommodityList();
            Commodity oItem = oCommodityList.Add();
            
            oCommodityList.Clear();
            oCommodityList = new CommodityList();
            oCommodityList.SortOrder = BeldeRen.SortOrder.Ascending;
            oCommodityList.SortField = "Name";
            oCommodityList.Sort();
            RadGrid1.DataSource = oCommodityList;
            RadGrid1.DataBind();

            // Fills the edit panel with the new item, then marks its row; hdGridSelected must be
            // set before SetGridsRowSelected reads it.
            this.Edit(oItem.ID);
            this.hdGridSelected.Value = ReturnSelectedRow(oItem.ID, oCommodityList);
            this.SetGridsRowSelected();

            // GetItemIndex returns two numbers: element 0 is stored as the selected index and
            // element 1 becomes the grid's current page.
            int[] iArray = CommodityList.GetItemIndex(oCommodityList, oItem);
            SelectedIndex.Value = iArray[0].ToString();
            this.RadGrid1.CurrentPageIndex = iArray[1];
        }

        /// <summary>
        /// Throws if the ID is missing from oCommodityList, so the list must already be loaded
        /// before this call.
        /// </summary>
        private void Edit(int id) {
            Selected_ID.Value = id.ToString();
            Commodity oItem = oCommodityList.ItemByID(id);
            txtName.Text = oItem.Name;
            UIControlUtils.SetControlVisibility(PanelEdit1, true);
        }
        #endregion

        /// <summary>
        /// Linear search in enumeration order, returning a zero-based position as a string; for a
        /// sorted list [A(5), B(9), C(2)] and ID 9 it returns "1", and an unknown ID returns "-1".
        /// </summary>
        protected string ReturnSelectedRow(int CommodityID, CommodityList oCommodityList) {
            int i = 0;
            foreach(BeldeRen.Commodity oCommodity in oCommodityList) {
                if(oCommodity.ID == CommodityID) {
                    return i.ToString();
                }
                i++;
            }
            return "-1";
        }
        /// <summary>
        /// Turns the absolute position in hdGridSelected into a row on the current page and selects
        /// it only if that row is shown.
        /// </summary>
        protected void SetGridsRowSelected() {
            // For a position of 23, page index 2 and page size 10, iRow = 23 - 20 = 3, so Items[3]
            // is selected; hdGridSelected must hold an integer or Convert throws.
            int iRow = Convert.ToInt32(hdGridSelected.Value) - this.RadGrid1.CurrentPageIndex * this.RadGrid1.PageSize;
            if(Convert.ToInt32(hdGridSelected.Value) != -1 && iRow >= 0 && iRow < this.RadGrid1.Items.Count) {
                this.RadGrid1.Items[iRow].Selected = true;
            }
        }
        /// <summary>
        /// The item is taken from one list instance and the grid is bound to a second, freshly
        /// loaded and sorted one, which is then searched by the item's ID to find its new row.
        /// </summary>
        protected void btnSaveChanges_Click(object sender, System.EventArgs e) {
            oCommodityList = new CommodityList();
            Commodity oItem = oCommodityList.ItemByID(System.Convert.ToInt32(Selected_ID.Value));
            oItem.Name = this.txtName.Text;

            oCommodityList.Clear();
            oCommodityList = new CommodityList();
            oCommodityList.SortOrder = BeldeRen.SortOrder.Ascending;
            oCommodityList.SortField = "Name";
            oCommodityList.Sort();
            RadGrid1.DataSource = oCommodityList;
            RadGrid1.DataBind();

            this.hdGridSelected.Value = ReturnSelectedRow(oItem.ID, oCommodityList);
            this.SetGridsRowSelected();
        }
        private void Delete() {
            oCommodityList = new CommodityList();
            oCommodityList.SortOrder = BeldeRen.SortOrder.Ascending;
            oCommodityList.SortField = "Name";
            oCommodityList.Sort();

            Commodity oItem = oCommodityList.ItemByID(System.Convert.ToInt32(Selected_ID.Value));
            
            // Removal needs isRemoveable to agree and the ID not to be 1; in every other case the
            // user sees an alert instead.
            if(oCommodityList.isRemoveable(oItem.ID) && oItem.ID != 1) {
                oCommodityList.Remove(oItem.ID);
            }
            else
            {
                // Single quotes in the localized text are escaped so they cannot end the
                // JavaScript string literal.
                String sScript = string.Format("alert('{0}');", GetLocalResourceObject("LabelCannotDelete").ToString().Replace("'", "\\'"));
                this.RegisterJavaScript(sScript);
                
            }
        }

        protected void ButtonAction_Click(object sender, System.EventArgs e) {
            char[] sep = new char[1]{'|'};
            // A value such as "COMMODITYGRID|17" splits into ["COMMODITYGRID", "17"]; the
            // COMMODITYGRID action reads sArray[1], so it needs both parts.
            string[] sArray = hdButtonAction.Value.Split(sep);
            string Action = sArray[0];
            oCommodityList = new CommodityList();
            oCommodityList.SortOrder = BeldeRen.SortOrder.Ascending;
            oCommodityList.SortField = "Name";
            oCommodityList.Sort();
            switch(Action) {
                case "COMMODITYGRID":
                    // A value of "0" stands for no chosen row, so the first commodity of the
                    // sorted list is edited and its ID written back into sArray[1] for the lines
                    // that follow.
                    if(sArray[1].ToString() == "0") {
                        sArray[1] = oCommodityList[0].ID.ToString();
                        this.Edit(oCommodityList[0].ID);
                    }
                    else {
                        this.Edit(System.Convert.ToInt32(sArray[1]));
                    }
                    Selected_ID.Value = sArray[1];
                    this.hdGridSelected.Value = ReturnSelectedRow(System.Convert.ToInt32(sArray[1]), oCommodityList);
                    this.SetGridsRowSelected();
                    break;

                case "DELETE":
                    // Permission is checked again on the server, because disabling the button only
                    // affects the rendered page.
                    if(!GroupManager.IsEnable(this.UserID, BeldeRen.Function.CommodityLibrary, BeldeRen.Permisson.ItemDelete)) break;
                    Delete();
                    // after delete fill the grid again 
                    oCommodityList = new CommodityList();
                    oCommodityList.SortOrder = BeldeRen.SortOrder.Ascending;
                    oCommodityList.SortField = "Name";
                    oCommodityList.Sort();

                    //try catch block has been added to make up for manual editing of page number. 
                    //If a page index higher than the actual number of pages is sent to the RadGrid, it will throw a NullRef exception.
                    //the catch block makes sure that the grid shows the last page instead of crashing.
                    this.RadGrid1.DataSource = oCommodityList;
                    try
                    {
                        this.RadGrid1.DataBind();
                    }
                    catch
                    {
                        // Steps back one page and binds again; a second failure is not caught.
                        RadGrid1.CurrentPageIndex -= 1;
                        this.RadGrid1.DataBind();
                    }
                    // "-1" makes SetGridsRowSelected select nothing, since the deleted item no
                    // longer has a row.
                    this.hdGridSelected.Value = "-1";
                    this.SetGridsRowSelected();
                    UIControlUtils.SetControlVisibility(this.PanelEdit1, false);
                    break;
                default:
                    break;
            }
        }

     }

}
