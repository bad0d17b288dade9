/*
 * Lists item parameters in a grid and lets the user add, rename and delete them, each action gated
 * by the user's Add, Change or Delete permission. Every handler loads a fresh ItemParameterList,
 * sorts it ascending, binds it to the grid and re-marks the edited row through Selected_ID, a
 * hidden field that carries the chosen parameter's ID between postbacks. Row clicks and deletions
 * arrive through ButtonAction_Click, which reads a pipe-separated action string from
 * hdButtonAction. Edit and SetGridsRowSelected work on whatever list oItemParameterList holds at
 * that moment, so each caller loads it first.
 */
using System;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace SharedControls
{
    public class ManageItemParameters : BaseUserControl
    {
        protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected Telerik.Web.UI.RadNotification ntfItemParameters;
        protected Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;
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
        /// <summary>
        /// Holds no data across requests; each handler replaces it with a freshly loaded list
        /// before using it.
        /// </summary>
        protected ItemParameterList oItemParameterList;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            RadGrid1.Skin = Skin(false, false);
            ntfItemParameters.Skin= Skin(false, false);

            // On postbacks the grid is rebound during every load so it has rows before the event
            // handlers run; Initialize binds it itself.
            if (this.Page.IsPostBack){
                oItemParameterList = new ItemParameterList();
                oItemParameterList.SortOrder = SortOrder.Ascending;
                oItemParameterList.Sort();
                RadGrid1.DataSource = oItemParameterList;
                RadGrid1.DataBind();
            }

            // These checks only decide which buttons are enabled; the save and delete paths repeat
            // their checks on the server.
            bool bAdd = GroupManager.IsEnable(UserID, Function.ManageItemParameters,Permisson.Add);
            bool bUpdate = GroupManager.IsEnable(UserID, Function.ManageItemParameters,Permisson.Change);
            bool bDelete = GroupManager.IsEnable(UserID, Function.ManageItemParameters,Permisson.Delete);

            btnAdd.Enabled = bAdd;
            btnSaveChanges.Enabled = bUpdate;
            btnDelete.Enabled = bDelete;

            if (bDelete)
            {
                // The click runs the page's Delete script and returns false, which stops the
                // link's own postback, so the server-side deletion runs through the DELETE branch
                // of ButtonAction_Click.
                btnDelete.Attributes.Add("onclick","Delete();return false;");

            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            oItemParameterList = new ItemParameterList();
            oItemParameterList.SortOrder = SortOrder.Ascending;
            oItemParameterList.Sort();
            RadGrid1.DataSource = oItemParameterList;
            RadGrid1.DataBind();
            // The edit panel stays hidden until a row is chosen or a parameter is added.
            UIControlUtils.SetControlVisibility(PanelEdit1, false);
        }

        protected void btnAdd_Click(object sender, System.EventArgs e)
        {
            oItemParameterList = new ItemParameterList();
            // Add returns the new parameter; only its ID is kept while the list is cleared and
            // reloaded in name order, so the new entry is shown in its sorted place.
            ItemParameter oItemParameter = oItemParameterList.Add();
            oItemParameterList.Clear();

            oItemParameterList = new ItemParameterList();
            oItemParameterList.SortOrder = SortOrder.Ascending;
            oItemParameterList.SortField = "Name";
            oItemParameterList.Sort();
            RadGrid1.DataSource = oItemParameterList;
            RadGrid1.DataBind();
            Edit(oItemParameter.ID);
            this.SetGridsRowSelected();

            // The first slot of the result is the row position, stored in SelectedIndex, and the
            // second is the grid page, made current so the new row is on screen.
            int[] aux = BaseCollection.GetItemIndex(oItemParameterList, oItemParameter);
            SelectedIndex.Value = aux[0].ToString();
            RadGrid1.CurrentPageIndex = aux[1];
        }

        /// <summary>
        /// Looks the id up in the list already held in oItemParameterList, so the caller must load
        /// it first; storing the id in Selected_ID tells later postbacks which parameter the edit
        /// panel shows.
        /// </summary>
        private void Edit(int id)
        {
            Selected_ID.Value = id.ToString();
            ItemParameter oItemParameter = oItemParameterList.ItemByID(id);

            txtName.Text = oItemParameter.Name;

            UIControlUtils.SetControlVisibility(PanelEdit1, true);
        }

        /// <summary>
        /// Returns the zero-based position of the ID in the list's enumeration order as a string,
        /// or "-1" when it is absent; for IDs 7, 3, 9, asking for 9 gives "2". The parameter hides
        /// the field of the same name.
        /// </summary>
        protected string ReturnSelectedRow(int ItemParameterID, ItemParameterList oItemParameterList)
        {
            int index = 0;
            foreach (ItemParameter oItemParameter in oItemParameterList)
            {
                if (oItemParameter.ID == ItemParameterID)
                {
                    return index.ToString();
                }
                index++;
            }

            return ("-1");
        }

        /// <summary>
        /// Compares each row's bound ItemParameter with Selected_ID; DataItem is filled while the
        /// grid binds, so this runs straight after DataBind. A Selected_ID of "-1" marks no row
        /// unless some ID is -1.
        /// </summary>
        protected void SetGridsRowSelected()
        {
            foreach (Telerik.Web.UI.GridDataItem item in RadGrid1.Items)
            {
                if (((ItemParameter)item.DataItem).ID == Convert.ToInt32(Selected_ID.Value))
                {
                    item.Selected = true;
                }
            }
        }

        protected void btnSaveChanges_Click(object sender, System.EventArgs e)
        {
            // The server repeats the Change check so a postback from a user without that
            // permission changes nothing.
            if (!GroupManager.IsEnable(UserID, Function.ManageItemParameters, Permisson.Change))
            {
                return;
            }

            ntfItemParameters.Text = GetLocalResourceObject("ChangesSaved").ToString();
            ntfItemParameters.Show();

            oItemParameterList = new ItemParameterList();
            ItemParameter oItemParameter = oItemParameterList.ItemByID(Convert.ToInt32(Selected_ID.Value));

            // The name is assigned on a freshly loaded list, which is then reloaded and rebound so
            // the grid shows the renamed entry in name order.
            oItemParameter.Name = txtName.Text;
            oItemParameterList.Clear();

            oItemParameterList = new ItemParameterList();
            oItemParameterList.SortOrder = SortOrder.Ascending;
            oItemParameterList.SortField = "Name";
            oItemParameterList.Sort();
            RadGrid1.DataSource = oItemParameterList;
            RadGrid1.DataBind();
            this.SetGridsRowSelected();
        }

        /// <summary>
        /// Removes the parameter named by Selected_ID only when isRemoveable allows it; otherwise
        /// it registers an alert with the LabelCannotDelete text and removes nothing. The caller
        /// rebinds the grid afterwards.
        /// </summary>
        private void Delete()
        {
            oItemParameterList = new ItemParameterList();
            oItemParameterList.SortOrder = SortOrder.Ascending;
            oItemParameterList.SortField = "Name";
            oItemParameterList.Sort();
            ItemParameter oItemParameter = oItemParameterList.ItemByID(Convert.ToInt32(Selected_ID.Value));

            if (oItemParameterList.isRemoveable(oItemParameter.ID))
            {
                ntfItemParameters.Text = GetLocalResourceObject("ItemDeleted").ToString();
                ntfItemParameters.Show();
                oItemParameterList.Remove(oItemParameter.ID);
            }

            else
            {
                string javascript = string.Format("alert('{0}');", GetLocalResourceObject("LabelCannotDelete").ToString());

                RegisterJavaScript(javascript);
            }
        }

        protected void ButtonAction_Click(object sender, System.EventArgs e)
        {
            string action = hdButtonAction.Value;
            // The action string has the form name|argument; the grid action reads the argument,
            // while DELETE uses only the name.
            string[] parameters = action.Split('|');
            string action_name = parameters[0];

            oItemParameterList = new ItemParameterList();
            oItemParameterList.SortOrder = SortOrder.Ascending;
            oItemParameterList.SortField = "Name";
            oItemParameterList.Sort();

            switch (action_name)
            {
                case "ItemParameterGRID":
                    // An argument of "0" opens the first parameter in name order, which needs the
                    // list to hold at least one entry.
                    if(parameters[1].ToString() == "0")
                    {
                        Edit(oItemParameterList[0].ID);
                    }
                    else
                    {
                        Edit(Convert.ToInt32(parameters[1]));
                    }
                    this.SetGridsRowSelected();
                    break;
                case "DELETE":
                    // The server repeats the Delete check so a postback from a user without that
                    // permission deletes nothing.
                    if (!GroupManager.IsEnable(UserID, Function.ManageItemParameters, Permisson.Delete))
                    {
                        break;
                    }
                    this.Delete();
                    oItemParameterList = new ItemParameterList();
                    oItemParameterList.SortOrder = SortOrder.Ascending;
                    oItemParameterList.SortField = "Name";
                    oItemParameterList.Sort();
                    RadGrid1.DataSource = oItemParameterList;
                    // If binding throws, the grid steps back one page and binds again, which
                    // covers a current page that held only the deleted row.
                    try
                    {
                        RadGrid1.DataBind();
                    }
                    catch
                    {
                        RadGrid1.CurrentPageIndex = RadGrid1.CurrentPageIndex - 1;
                        RadGrid1.DataBind();
                    }

                    // Setting Selected_ID to "-1" leaves no row marked, and the edit panel is
                    // hidden because the parameter it showed may be gone.
                    Selected_ID.Value = "-1";
                    this.SetGridsRowSelected();
                    UIControlUtils.SetControlVisibility(PanelEdit1, false);
                    break;
            }
        }
    }
}
