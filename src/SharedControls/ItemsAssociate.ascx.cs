/*
 * Shows one user type's permissions as a grid, one row per function, with Show, Add, Edit and
 * Delete checkboxes. Each row's checked state, visibility and client click handlers are set while
 * the grid binds. The host must call Initialize, which reads whether the current user may edit
 * permissions and then binds the grid. ItemDataBound reads each row's values from fixed cell
 * positions and hides the checkboxes a function does not support. It also collects the client IDs
 * of rows whose Show box is unchecked into _strScript for page script. Vendor user types get extra
 * hiding and have some stored associations removed.
 */
namespace SharedControls
{
    using System;
    using System.Web.UI.WebControls;
    using Telerik.Web.UI;
    using BeldeRen;
    
    
    public class ItemsAssociate : BaseUserControl
    {
        
        /// <summary>
        /// RadGrid1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
        
        /// <summary>
        /// RadCodeBlock1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        
        /// <summary>
        /// Comma-separated quoted client IDs, three per row whose Show box is unchecked; two such
        /// rows give 'a','e','d','a2','e2','d2'. It stays empty when every row is shown.
        /// </summary>
        protected string _strScript = "";
        
        /// <summary>
        /// Set in Initialize before DataBind and read in ItemDataBound, so binding the grid without
        /// Initialize leaves it false and every checkbox disabled.
        /// </summary>
        private bool _canEdit;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            this.RadGrid1.Skin = this.Skin(false, false);
        }
        
        /// <summary>
        /// Builds the permission table from the user type, the function ids and the user context.
        /// Each call rebinds the grid, which reruns ItemDataBound for every row and appends to
        /// _strScript again.
        /// </summary>
        public void Initialize(int UserTypeID, int[] aryFn, int UserContextID)
        {
            _canEdit = GroupManager.IsEnable(this.UserID, (int)BeldeRen.Function.SetupUserTypesAndPermissions, (int)BeldeRen.Permisson.Edit);
            FunctionUserTypes oFunctionUserTypes = new FunctionUserTypes(UserTypeID, aryFn, UserContextID);
            this.RadGrid1.DataSource = oFunctionUserTypes.GetShowTable();
            this.RadGrid1.DataBind();
        }
        
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // Header, footer and other non-data rows have no checkboxes, so they are left alone.
            if (((e.Item.ItemType != GridItemType.AlternatingItem) 
                        && (e.Item.ItemType != GridItemType.Item)))
            {
                return;
            }
            System.Web.UI.WebControls.CheckBox chkShow = ((System.Web.UI.WebControls.CheckBox)(e.Item.FindControl("chkShow")));
            System.Web.UI.WebControls.CheckBox chkAdd = ((System.Web.UI.WebControls.CheckBox)(e.Item.FindControl("chkAdd")));
            System.Web.UI.WebControls.CheckBox chkEdit = ((System.Web.UI.WebControls.CheckBox)(e.Item.FindControl("chkEdit")));
            System.Web.UI.WebControls.CheckBox chkDelete = ((System.Web.UI.WebControls.CheckBox)(e.Item.FindControl("chkDelete")));
            // Without the edit right all four boxes are disabled, but their checked state and
            // visibility are still set below.
            if ((_canEdit == false))
            {
                chkShow.Enabled = false;
                chkAdd.Enabled = false;
                chkEdit.Enabled = false;
                chkDelete.Enabled = false;
            }
            // Cells are read by position: cell 2 is parsed later as the user type id and cell 3 as
            // the function id. Reordering the grid's columns breaks every read below, and
            // non-numeric text in cell 3 makes Convert.ToInt32 throw.
            string strFN = ((System.Web.UI.WebControls.TableRow)(e.Item)).Cells[2].Text.Trim();
            string fn = ((System.Web.UI.WebControls.TableRow)(e.Item)).Cells[3].Text.Trim();
            Function fToEnum = ((Function)(Convert.ToInt32(fn)));
            // Hides the boxes for actions a function does not offer; functions not listed keep all
            // four boxes.
            switch (fToEnum)
            {
                case Function.FunctionAccessDefinitions:
                    chkEdit.Visible = false;
                    chkDelete.Visible = false;
                    break;
                case Function.AttributeManagement:
                    chkAdd.Visible = false;
                    break;
                case Function.AttributeManagementWorkflow:
                    chkAdd.Visible = false;
                    break;
                case Function.FunctionManageUsers:
                    chkEdit.Visible = false;
                    break;
                case Function.WorkflowActionRouting:
                    chkDelete.Visible = false;
                    chkAdd.Visible = false;
                    break;
                case Function.Vendors:
                    chkEdit.Visible = false;
                    chkDelete.Visible = false;
                    break;
                case Function.WorkflowActionsManagement:
                    chkAdd.Visible = false;
                    break;
                case Function.NotificationManagement:
                    chkEdit.Visible = false;
                    chkDelete.Visible = false;
                    chkAdd.Visible = false;
                    break;
                case Function.NotificationManagementEditTemplate:
                    chkEdit.Visible = false;
                    chkDelete.Visible = false;
                    chkAdd.Visible = false;
                    break;
                case Function.NotificationManagementScanningTemplate:
                    chkDelete.Visible = false;
                    chkAdd.Visible = false;
                    break;
                case Function.FunctionItemTypes:
                    chkEdit.Visible = false;
                    chkDelete.Visible = false;
                    chkAdd.Visible = false;
                    break;
                case Function.NotificationScanningTemplates:
                    chkEdit.Visible = false;
                    chkDelete.Visible = false;
                    chkAdd.Visible = false;
                    break;
                case Function.NotificationScanningTemplates_EditTemplates:
                    chkDelete.Visible = false;
                    chkAdd.Visible = false;
                    break;
                default:
                    break;
            }
            // Cells 5, 7, 9 and 11 hold the Show, Add, Edit and Delete flags, which CheckItem
            // reads.
            string value = ((System.Web.UI.WebControls.TableRow)(e.Item)).Cells[5].Text.Trim();
            // With cell 2 "5" and cell 3 "12", fnScript is "|5|12".
            string fnScript = string.Concat(new string[] {
                        "|",
                        strFN,
                        "|",
                        fn});
            // Gives the Show handler this row's Add, Edit and Delete IDs, for example 'a','e','d',
            // followed by a trailing comma.
            string strClientIDs = string.Concat(new string[] {
                        "\'",
                        chkAdd.ClientID,
                        "\',\'",
                        chkEdit.ClientID,
                        "\',\'",
                        chkDelete.ClientID,
                        "\',"});
            this.CheckItem(chkShow, value);
            value = (value + ("|" + e.Item.ItemIndex));
            // With the values above, the result is AjaxPostBackShow(this,'a','e','d','1|5|12');
            // the leading 1 marks Show. Add, Edit and Delete use AjaxPostBack with the codes 2, 3
            // and 4 in front of the same string.
            chkShow.Attributes.Add("onclick", ("AjaxPostBackShow(this," + (strClientIDs
                            + ("\'" + (1 + (fnScript + "\');"))))));
            value = ((System.Web.UI.WebControls.TableRow)(e.Item)).Cells[7].Text.Trim();
            this.CheckItem(chkAdd, value);
            value = (value + ("|" + e.Item.ItemIndex));
            chkAdd.Attributes.Add("onclick", ("AjaxPostBack(this,\'" + (2 + (fnScript + "\');"))));
            value = ((System.Web.UI.WebControls.TableRow)(e.Item)).Cells[9].Text.Trim();
            this.CheckItem(chkEdit, value);
            value = (value + ("|" + e.Item.ItemIndex));
            chkEdit.Attributes.Add("onclick", ("AjaxPostBack(this,\'" + (3 + (fnScript + "\');"))));
            value = ((System.Web.UI.WebControls.TableRow)(e.Item)).Cells[11].Text.Trim();
            this.CheckItem(chkDelete, value);
            value = (value + ("|" + e.Item.ItemIndex));
            chkDelete.Attributes.Add("onclick", ("AjaxPostBack(this,\'" + (4 + (fnScript + "\');"))));
            // Only rows with Show unchecked are collected; a comma separator is added only once
            // _strScript already holds an entry.
            if ((chkShow.Checked == false))
            {
                if ((_strScript != string.Empty))
                {
                    _strScript = (_strScript + ",\'");
                }
                else
                {
                    _strScript = (_strScript + "\'");
                }

                _strScript = (_strScript + (chkAdd.ClientID + "\'"));
                _strScript = (_strScript + (",\'" + (chkEdit.ClientID + "\'")));
                _strScript = (_strScript + (",\'" + (chkDelete.ClientID + "\'")));
            }
            // The user type id comes from cell 2 again; only vendor user types go on to the extra
            // handling.
            int userTypeIDcsv = Convert.ToInt32(((System.Web.UI.WebControls.TableRow)(e.Item)).Cells[2].Text);
            if (UserType.isVendor(userTypeIDcsv))
            {
                int functionUnitcsv = Convert.ToInt32(((System.Web.UI.WebControls.TableRow)(e.Item)).Cells[3].Text);
                // For a vendor type, rows for the two APManagePanels functions are passed to
                // FunctionUserTypes.Delete during binding, so this runs every time the grid binds.
                // The row being bound still renders, with all its boxes hidden by DisableCheckBox.
                if (((Function.APManagePanelsView == ((Function)(functionUnitcsv))) 
                            || (Function.APManagePanelsEdit == ((Function)(functionUnitcsv)))))
                {
                    FunctionUserTypes.Delete(userTypeIDcsv, functionUnitcsv, 1);
                }
                this.DisableCheckBox(chkShow, chkAdd, chkEdit, chkDelete, ((Function)(functionUnitcsv)));
            }
        }
        
        /// <summary>
        /// Hides more boxes for vendor user types on top of what ItemDataBound already hid; nothing
        /// here sets Visible back to true. The APManagePanels and Vendors functions lose all four
        /// boxes, so their rows show no checkbox at all.
        /// </summary>
        private void DisableCheckBox(System.Web.UI.WebControls.CheckBox chkShow, System.Web.UI.WebControls.CheckBox chkAdd, System.Web.UI.WebControls.CheckBox chkEdit, System.Web.UI.WebControls.CheckBox chkDelete, Function function)
        {
            Function fToEnum = function;
            switch (fToEnum)
            {
                case Function.FunctionAccessDefinitions:
                    chkAdd.Visible = false;
                    chkEdit.Visible = false;
                    chkDelete.Visible = false;
                    break;
                case Function.APManagePanelsView:
                    chkShow.Visible = false;
                    chkAdd.Visible = false;
                    chkEdit.Visible = false;
                    chkDelete.Visible = false;
                    break;
                case Function.APManagePanelsEdit:
                    chkShow.Visible = false;
                    chkAdd.Visible = false;
                    chkEdit.Visible = false;
                    chkDelete.Visible = false;
                    break;
                case Function.Vendors:
                    chkShow.Visible = false;
                    chkAdd.Visible = false;
                    chkEdit.Visible = false;
                    chkDelete.Visible = false;
                    break;
                case Function.FunctionManageUsers:
                    chkAdd.Visible = false;
                    chkEdit.Visible = false;
                    chkDelete.Visible = false;
                    break;
                case Function.WorkflowActionRouting:
                    chkAdd.Visible = false;
                    chkDelete.Visible = false;
                    break;
                default:
                    break;
            }
        }
        
        /// <summary>
        /// Any value other than exactly "0" checks the box, including an empty string; a null
        /// checkbox is skipped.
        /// </summary>
        private void CheckItem(System.Web.UI.WebControls.CheckBox chk, string val)
        {
            if ((chk != null))
            {
                if ((val != "0"))
                {
                    chk.Checked = true;
                }
                else
                {
                    chk.Checked = false;
                }

            }
        }
        
        protected override void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            this.InitializeComponent();
            // InitializeComponent has already wired ItemDataBound before the base Init runs, so
            // binding during Init or Load fires the handler.
            base.OnInit(e);
        }
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.RadGrid1.ItemDataBound += new Telerik.Web.UI.GridItemEventHandler(this.RadGrid1_ItemDataBound);
        }
    }
}
