/*
 * ASP.NET user control that lists Frequency records in a Telerik RadGrid and lets the user add,
 * edit and delete them. Every handler builds a fresh Frequencies collection, sorts it and binds it
 * to dgFrequency, so no list is kept in memory between requests. Across postbacks the selection
 * lives in hidden fields: Selected_ID holds the record ID and hdGridSelected holds its row
 * position. Client script sends commands as "OPERATION|argument" in hdButtonAction, and
 * ButtonAction_Click carries them out. The buttons are enabled according to GroupManager
 * permissions, which are checked on every request.
 */
using System;
using System.Collections.Generic;
using System.Web;
using BeldeRen;


namespace SharedControls
{
    public partial class ManageFrequency : SharedControls.BaseUserControl
    {
        /// <summary>
        /// Each handler reassigns this before use, so it only holds the list loaded during the
        /// current request.
        /// </summary>
        protected Frequencies oFrequencies;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Key presses in the period box run the client function numberCheck; on the server,
            // Save still turns an empty box into 0.
            txtBUPeriod.Attributes.Add("onKeyPress", "numberCheck();");
            dgFrequency.Skin = this.Skin(false);
            this.ntfFrequency.Skin = this.Skin(false);

            // The grid is bound here only on postbacks; on the first request it stays unbound
            // until Initialize is called.
            if (this.Page.IsPostBack)
            {
                #region Grid Population

                oFrequencies = new Frequencies();

                // No SortField is set here, unlike the handlers, which sort by "Name".
                this.oFrequencies.SortOrder = SortOrder.DESC;
                this.oFrequencies.Sort();

                this.dgFrequency.DataSource = this.oFrequencies;

                this.dgFrequency.DataBind();

                #endregion
            }

            bool add = GroupManager.IsEnable(this.UserID, Function.OrganizationFrequency, Permisson.Add);
            bool edit = GroupManager.IsEnable(this.UserID, Function.OrganizationFrequency, Permisson.Edit);
            bool delete = GroupManager.IsEnable(this.UserID, Function.OrganizationFrequency, Permisson.Delete);

            btnAddUpdateFrequency.Enabled = add;
            btnSaveChanges.Enabled = edit;
            btnDeleteFrequency.Enabled = delete;

            if (delete)
            {
                // Clicking runs a client-side Delete function, and returning false cancels the
                // button's own postback.
                btnDeleteFrequency.Attributes.Add("onclick", "Delete();return false;");
            }

        }
        /// <summary>
        /// Binds the grid and hides the edit panel, putting the control back to list-only mode.
        /// </summary>
        public void Initialize()
        {
            dgFrequency.Skin = this.Skin(false);

            oFrequencies = new Frequencies();

            this.oFrequencies.SortOrder = SortOrder.DESC;
            this.oFrequencies.Sort();

            this.dgFrequency.DataSource = this.oFrequencies;

            this.dgFrequency.DataBind();

            BeldeRen.Utils.UIControlUtils.SetControlVisibility(PanelEdit1, false);
        }

        protected void btnAddUpdateFrequency_Click(object sender, EventArgs e)
        {
            oFrequencies = new Frequencies();

            // Add on the collection returns the new Frequency, whose ID is used below once the
            // list has been reloaded.
            Frequency lastFrequency = oFrequencies.Add();

            oFrequencies.Clear();

            this.oFrequencies = new Frequencies();

            this.oFrequencies.SortOrder = SortOrder.DESC;

            this.oFrequencies.SortField = "Name";
            this.oFrequencies.Sort();

            this.dgFrequency.DataSource = this.oFrequencies;

            this.dgFrequency.DataBind();

            // Edit runs after the reload so that ItemByID searches the fresh, Name-sorted
            // collection.
            Edit(lastFrequency.ID);

            hdGridSelected.Value = ReturnSelectedRow(lastFrequency.ID, this.oFrequencies);
            SetGridsRowSelected();
            // GetItemIndex returns a pair: [0] is stored as SelectedIndex and [1] becomes the grid
            // page that shows the new row.
            int[] index = BeldeRen.BaseClasses.BaseCollection.GetItemIndex(this.oFrequencies, lastFrequency);
            SelectedIndex.Value = index[0].ToString();
            dgFrequency.CurrentPageIndex = index[1];
        }
        protected void btnSaveChanges_Click(object sender, EventArgs e)
        {
            ntfFrequency.Text = this.GetLocalResourceObject("ChangesSaved").ToString();
            this.ntfFrequency.Show();

            this.oFrequencies = new Frequencies();

            // The record being edited is found by the ID stored in Selected_ID, not by its row
            // position.
            Frequency oFrequency = oFrequencies.ItemByID(Convert.ToInt32(Selected_ID.Value));

            oFrequency.Name = txtBUName.Text;
            // An empty period box is saved as 0.
            oFrequency.Period = txtBUPeriod.Text == "" ? 0 : Convert.ToInt32(txtBUPeriod.Text);

            this.oFrequencies.Clear();

            this.oFrequencies = new Frequencies();

            this.oFrequencies.SortOrder = SortOrder.DESC;

            this.oFrequencies.SortField = "Name";
            this.oFrequencies.Sort();

            this.dgFrequency.DataSource = this.oFrequencies;

            this.dgFrequency.DataBind();

            // The row position is taken from the reloaded list, so it follows the Name sort.
            hdGridSelected.Value = ReturnSelectedRow(oFrequency.ID, this.oFrequencies);
            SetGridsRowSelected();

        }
        protected void btnClose_Click(object sender, EventArgs e)
        {
        }
        protected void dgFrequency_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Stores the ID in Selected_ID, copies the record's name and period into the text boxes
        /// and shows the edit panel.
        /// </summary>
        private void Edit(int id)
        {
            this.Selected_ID.Value = id.ToString();
            Frequency oFrequency = oFrequencies.ItemByID(id);

            this.txtBUName.Text = oFrequency.Name;
            this.txtBUPeriod.Text = oFrequency.Period.ToString();

            BeldeRen.Utils.UIControlUtils.SetControlVisibility(PanelEdit1, true);
        }
        private void Delete()
        {
            oFrequencies = new Frequencies();

            this.oFrequencies.SortOrder = SortOrder.DESC;
            this.oFrequencies.SortField = "Name";
            this.oFrequencies.Sort();

            Frequency oFrequency = oFrequencies.ItemByID(Convert.ToInt32(Selected_ID.Value));

            
            // Only records the collection reports as removable are deleted; otherwise the user
            // gets a browser alert.
            if (this.oFrequencies.isRemoveable(oFrequency.ID))
            {
                ntfFrequency.Text = this.GetLocalResourceObject("ItemDeleted").ToString();
                this.oFrequencies.Remove(oFrequency.ID);                
                this.ntfFrequency.Show();
                
            }
            else
            {
                string js = "alert('" + GetLocalResourceObject("LabelMsg.CantDelete").ToString() +  "');";
                this.RegisterJavaScript(js);
            }
        }
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            #region Carrega as propriedades

            string Action = this.hdButtonAction.Value;
            string[] Properties = Action.Split('|');

            // Properties[0] picks the operation; FREQUENCYGRID also reads Properties[1] as a
            // record ID.
            string Operation = Properties[0];
            #endregion
            oFrequencies = new Frequencies();
            this.oFrequencies.SortOrder = SortOrder.DESC;
            this.oFrequencies.SortField = "Name";
            this.oFrequencies.Sort();

            switch (Operation)
            {
                case "FREQUENCYGRID":
                    this.DeleteIndex.Value = "-1";
                    this.FromWhere.Value = "-1";
                    this.EditIndex.Value = "-1";
                    // An argument of "0" selects the first record of the sorted list. For example,
                    // "FREQUENCYGRID|0" edits oFrequencies[0], while "FREQUENCYGRID|17" edits ID
                    // 17.
                    if (Properties[1].ToString() == "0")
                    {
                        this.Edit(this.oFrequencies[0].ID);
                    }
                    else
                    {
                        this.Edit(Convert.ToInt32(Properties[1]));
                    }
                    this.Selected_ID.Value = Properties[1].ToString() == "0" ? this.oFrequencies[0].ID.ToString() : Properties[1];
                    hdGridSelected.Value = ReturnSelectedRow(Convert.ToInt32(this.Selected_ID.Value), oFrequencies);
                    SetGridsRowSelected();
                    break;

                case "DELETE":
                    this.Delete();

                    oFrequencies = new Frequencies();

                    this.oFrequencies.SortOrder = SortOrder.DESC;
                    this.oFrequencies.SortField = "Name";
                    this.oFrequencies.Sort();

                    this.dgFrequency.DataSource = this.oFrequencies;

                    // If binding throws, the grid moves back one page and binds again, for example
                    // from page 3 to page 2.
                    try
                    {
                        this.dgFrequency.DataBind();
                    }
                    catch
                    {
                        dgFrequency.CurrentPageIndex = dgFrequency.CurrentPageIndex - 1;
                        this.dgFrequency.DataBind();
                    }

                    // -1 marks "no selection" in all these hidden fields, so SetGridsRowSelected
                    // will leave every row unselected.
                    this.DeleteIndex.Value = "-1";
                    this.FromWhere.Value = "-1";
                    this.EditIndex.Value = "-1";
                    hdGridSelected.Value = "-1";
                    SetGridsRowSelected();
                    
                    BeldeRen.Utils.UIControlUtils.SetControlVisibility(PanelEdit1, false);
                    break;
            }

        }

        /// <summary>
        /// hdGridSelected is used directly as an index into dgFrequency.Items; a value of -1 skips
        /// selection.
        /// </summary>
        protected void SetGridsRowSelected()
        {
            //Selecionando a linha apontada na variável
            if (Convert.ToInt32(hdGridSelected.Value) != -1)
            {
                dgFrequency.Items[Convert.ToInt32(hdGridSelected.Value)].Selected = true;
            }
        }

        /// <summary>
        /// Returns the zero-based position of the ID in enumeration order as a string, ready to
        /// store in a hidden field. For example, a match on the third item gives "2", and no match
        /// gives "-1".
        /// </summary>
        protected string ReturnSelectedRow(int FrequencyID, Frequencies oFrequencies)
        {
            int iCount = 0;

            foreach (Frequency oFrequency in oFrequencies)
            {
                if (oFrequency.ID == FrequencyID)
                {
                    return iCount.ToString();
                }
                iCount += 1;
            }
            return "-1";
        }
    }
}
