/*
 * Lists inspection protocols in a grid and lets a user add, rename and delete them in an edit
 * panel, each action gated by the ManageInspectionType permissions. Every handler builds a fresh
 * InspectionProtocolList, sorts it ascending and rebinds the grid. It keeps the chosen protocol's
 * ID in Selected_ID and its row position in hdGridSelected for SetGridsRowSelected. Row selection
 * and deletion arrive through ButtonAction, with the action and ID packed into hdButtonAction.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using Telerik.Web.UI;
using System.Security.Principal;

namespace SharedControls
{
    public partial class ManageInspectionType : BaseUserControl
    {
        protected InspectionProtocolList oInspectionProtocols;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.dgInspectionType.Skin = this.Skin(false, false);
            // On postback the grid is rebound before any click handler runs, so it has a data
            // source even when the handler does not bind again.
            if (this.Page.IsPostBack)
            {
                oInspectionProtocols = new InspectionProtocolList();
                oInspectionProtocols.SortOrder = SortOrder.Ascending;
                oInspectionProtocols.Sort();
                dgInspectionType.DataSource = oInspectionProtocols;
                dgInspectionType.DataBind();
            }

            // Permissions are re-read on every load, so the buttons follow the user's current
            // rights; delete gets client script ending in return false, so pressing it runs
            // Delete() in the browser instead of posting btnDelete.
            bool bCan_Add = GroupManager.IsEnable(this.UserID, Function.ManageInspectionType, Permisson.Create);
            bool bCan_Edit = GroupManager.IsEnable(this.UserID, Function.ManageInspectionType, Permisson.Update);
            bool bCan_Delete = GroupManager.IsEnable(this.UserID, Function.ManageInspectionType, Permisson.Delete);

            this.btnAddInspectionType.Enabled = bCan_Add;
            this.btnSaveChanges.Enabled = bCan_Edit;
            this.btnDelete.Enabled = bCan_Delete;

            if (bCan_Delete)
                this.btnDelete.Attributes.Add("onclick", "Delete();return false;");
        }
        /// <summary>
        /// First-time setup: binds the sorted list and keeps the edit panel hidden until a row is
        /// chosen.
        /// </summary>
        public void Initialize()
        {
            oInspectionProtocols = new InspectionProtocolList();
            oInspectionProtocols.SortOrder = SortOrder.Ascending;
            oInspectionProtocols.Sort();
            dgInspectionType.DataSource = oInspectionProtocols;
            dgInspectionType.DataBind();
            UIControlUtils.SetControlVisibility(PanelEdit1, false);
        }

        /// <summary>
        /// AddProtocol returns the new protocol; the list is then reloaded so the new item sits at
        /// its sorted place before it is opened for editing and selected. GetItemIndex yields a
        /// pair whose first value goes to SelectedIndex and whose second becomes the grid page.
        /// </summary>
        protected void btnAddInspectionType_Click(object sender, EventArgs e)
        {
            oInspectionProtocols = new InspectionProtocolList();
            InspectionProtocol oNewInspectionProtocol = oInspectionProtocols.AddProtocol();

            oInspectionProtocols.Clear();

            oInspectionProtocols = new InspectionProtocolList();

            oInspectionProtocols.SortOrder = SortOrder.Ascending;
            oInspectionProtocols.SortField = "Name";
            oInspectionProtocols.Sort();
            dgInspectionType.DataSource = oInspectionProtocols;
            dgInspectionType.DataBind();

            Edit(oNewInspectionProtocol.ID);

            hdGridSelected.Value = ReturnSelectedRow(oNewInspectionProtocol.ID, oInspectionProtocols);
            SetGridsRowSelected();
            int[] arItemIndex = BaseCollection.GetItemIndex(oInspectionProtocols, oNewInspectionProtocol);
            SelectedIndex.Value = arItemIndex[0].ToString();
            this.dgInspectionType.CurrentPageIndex = arItemIndex[1];
        }

        /// <summary>
        /// Renames the protocol whose ID is in Selected_ID to the edit box text, rebinds, and
        /// reselects it by its new sorted position; the edit panel stays open.
        /// </summary>
        protected void btnSaveChanges_Click(object sender, EventArgs e)
        {
            oInspectionProtocols = new InspectionProtocolList();
            InspectionProtocol oEdit_InspectionProtocol = oInspectionProtocols.ItemByID(Convert.ToInt32(Selected_ID.Value));
            oEdit_InspectionProtocol.Name = TxtBox_Editing.Text;

            oInspectionProtocols.Clear();
            oInspectionProtocols = new InspectionProtocolList();

            oInspectionProtocols.SortOrder = SortOrder.Ascending;
            oInspectionProtocols.SortField = "Name";
            oInspectionProtocols.Sort();
            dgInspectionType.DataSource = oInspectionProtocols;
            dgInspectionType.DataBind();

            hdGridSelected.Value = ReturnSelectedRow(oEdit_InspectionProtocol.ID, oInspectionProtocols);
            SetGridsRowSelected();
            UIControlUtils.SetControlVisibility(PanelEdit1, true);
        }

        /// <summary>
        /// hdButtonAction holds an action and an argument separated by '|', e.g.
        /// "InspectionProtocolGRID|12" selects ID 12 and "DELETE" removes the protocol in
        /// Selected_ID; an unknown action does nothing.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string[] strButtonAction = hdButtonAction.Value.Split('|');
            string str_action = strButtonAction[0];
            oInspectionProtocols = new InspectionProtocolList();
            oInspectionProtocols.SortOrder = SortOrder.Ascending;
            oInspectionProtocols.SortField = "Name";
            oInspectionProtocols.Sort();


            switch (str_action)
            {
                case "InspectionProtocolGRID":
                    DeleteIndex.Value = "-1";
                    FromWhere.Value = "-1";
                    EditIndex.Value = "-1";
                    // An ID of "0" is replaced by the first protocol in sorted order.
                    if (strButtonAction[1].ToString() == "0")
                        strButtonAction[1] = oInspectionProtocols[0].ID.ToString();
                    Edit(Convert.ToInt32(strButtonAction[1]));

                    // set the highlight row 
                    this.Selected_ID.Value = strButtonAction[1];

                    hdGridSelected.Value = ReturnSelectedRow(Convert.ToInt32(strButtonAction[1]), oInspectionProtocols);
                    SetGridsRowSelected();

                    break;
                case "DELETE":
                    // Permission is checked again on the server, since the hidden field can carry
                    // DELETE whatever state the button is in.
                    if (!GroupManager.IsEnable(this.UserID, Function.ManageInspectionType, Permisson.Delete))
                        break;
                    Delete();
                    oInspectionProtocols = new InspectionProtocolList();
                    oInspectionProtocols.SortOrder = SortOrder.Ascending;
                    oInspectionProtocols.SortField = "Name";
                    oInspectionProtocols.Sort();

                    dgInspectionType.DataSource = oInspectionProtocols;
                    // If binding throws, the grid steps back one page and binds again; a second
                    // failure is not caught.
                    try
                    {
                        dgInspectionType.DataBind();
                    }
                    catch
                    {
                        this.dgInspectionType.CurrentPageIndex = dgInspectionType.CurrentPageIndex - 1;
                        dgInspectionType.DataBind();
                    }

                    DeleteIndex.Value = "-1";
                    FromWhere.Value = "-1";
                    EditIndex.Value = "-1";
                    // set the highlight row 
                    hdGridSelected.Value = "-1";
                    SetGridsRowSelected();
                    UIControlUtils.SetControlVisibility(PanelEdit1, false);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads from the oInspectionProtocols field, so every caller loads that list first.
        /// </summary>
        private void Edit(int id)
        {
            Selected_ID.Value = id.ToString();
            InspectionProtocol oEdittedInspectionProtocol = oInspectionProtocols.ItemByID(id);
            TxtBox_Editing.Text = oEdittedInspectionProtocol.Name;
            UIControlUtils.SetControlVisibility(PanelEdit1, true);
        }

        /// <summary>
        /// Looks the selected protocol up in a fresh list and removes it by ID through the static
        /// InspectionProtocolList.Remove.
        /// </summary>
        private void Delete()
        {
            oInspectionProtocols = new InspectionProtocolList();
            oInspectionProtocols.SortOrder = SortOrder.Ascending;
            oInspectionProtocols.SortField = "Name";
            oInspectionProtocols.Sort();
            InspectionProtocol oDeletedInspectionProtocol = oInspectionProtocols.ItemByID(Convert.ToInt32(Selected_ID.Value));
            InspectionProtocolList.Remove(oDeletedInspectionProtocol.ID);
        }

        protected void btnClose_Click(object sender, EventArgs e)
        {
            UIControlUtils.SetControlVisibility(PanelEdit1, false);
        }

        /// <summary>
        /// Marks the grid item at the index in hdGridSelected as selected; -1 means no selection,
        /// and a non-numeric value makes Convert.ToInt32 throw.
        /// </summary>
        protected void SetGridsRowSelected()
        {
            if (Convert.ToInt32(hdGridSelected.Value) != -1)
            {
                this.dgInspectionType.Items[Convert.ToInt32(hdGridSelected.Value)].Selected = true;
            }
        }

        /// <summary>
        /// Returns the zero-based position of the ID in the list's enumeration order as a string,
        /// or "-1" if absent; e.g. IDs 7, 3, 9 with 9 sought give "2".
        /// </summary>
        protected string ReturnSelectedRow(int InspectionProtocolID, InspectionProtocolList oInspectionProtocols)
        {
            int iSelected = 0;
            foreach (InspectionProtocol oTempInspectionProtocol in oInspectionProtocols)
            {
                if (oTempInspectionProtocol.ID == InspectionProtocolID)
                {
                    return iSelected.ToString();
                }
                iSelected++;
            }

            return "-1";
        }
    }
}
