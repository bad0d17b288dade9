/*
 * Shows and saves the permission matrix for one role. Initialize binds five Telerik grids. Four of
 * them come from fixed lists of function IDs, filtered by vendor status and product features. The
 * fifth lists document headings, and each heading's edit form holds a nested grid with one row per
 * approval status, built by GetDtDetail. Checkbox clicks carry pipe-separated commands through
 * hdAction to ButtonAction_Click, which inserts or deletes FunctionRoles entries and rebinds the
 * open nested grid. State is shared across postbacks through hidden fields (hdRoleID, m_EditID)
 * and within a request through instance fields that GetDtDetail fills and the header binding and
 * Page_Load read.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BeldeRen;
using Telerik.Web.UI;
using BeldeRen.Utils;
using System.Collections;

namespace SharedControls
{
    /// <summary>
    /// Every permission is stored through FunctionRoles as a role ID, a function ID and a type
    /// digit. The checkbox ids and posted strings built here must use the same encoding that
    /// ButtonAction_Click parses.
    /// </summary>
    public class ManageRoles : BaseUserControl
    {
        /// <summary>
        /// _strScript1 collects quoted checkbox ids, comma separated, for the Add, Edit, Delete and
        /// CCMail boxes of every approval-status row whose Show box is unchecked. Page_Load passes
        /// it, together with _strScript2, to the client InitializeAction call. For heading 5 and
        /// status 7 it gains '572','573','574','576'.
        /// </summary>
        protected string _strScript1 = "";
        protected string _strScript2 = "";
        /// <summary>
        /// Per-column lists of quoted checkbox ids that the header checkboxes act on. GetDtDetail
        /// appends to them, and RadGrid5_ItemDataBound and Page_Load place them inside client
        /// calls. Vendor rows add only to Show, Edit and CCMail, so the Add and Delete lists stay
        /// empty for vendor roles.
        /// </summary>
        protected string _strHeadShow = "";
        protected string _strHeadAdd = "";
        protected string _strHeadEdit = "";
        protected string _strHeadDelete = "";
        protected string _strHeadCCMail = "";
        /// <summary>
        /// Each starts as the string "true". GetDtDetail sets it to "false" as soon as one row's
        /// stored value for that column is not "checked", and nothing sets it back to "true".
        /// </summary>
        protected string m_IsAllShowChecked = "true";
        protected string m_IsAllAddChecked = "true";
        protected string m_IsAllEditChecked = "true";
        protected string m_IsAllDeleteChecked = "true";
        protected string m_IsAllCCMailChecked = "true";
        /// <summary>
        /// Each becomes true once any row bound by GetDtDetail has that column checked, and
        /// RadGrid5_ItemDataBound uses it as the header checkbox state. They are not reset between
        /// calls, so a nested grid bound later in the same request sees values left by earlier
        /// ones.
        /// </summary>
        protected bool bAnychkShowChecked = false;
        protected bool bAnychkAddChecked = false;
        protected bool bAnychkEditChecked = false;
        protected bool bAnychkDeleteChecked = false;
        protected bool bAnychkCCMailChecked = false;

        /// <summary>
        /// Row count of the approval table from the latest GetDtDetail call.
        /// </summary>
        protected int m_AmtRow = 0;
        
        /// <summary>
        /// Heading-type table that BindDocumentPermissions binds to RadGridDocumentPermission.
        /// </summary>
        protected DataTable _dtHeading;
        /// <summary>
        /// Whether the current user may edit role permissions. Initialize sets it and
        /// PermissionGrids_ItemDataBound reads it, so it must be set before the grids are bound.
        /// </summary>
        private bool _canEdit;

        protected Label LabelEditRolesHeading;
        protected Panel PanelMain;
        protected Panel PanelManageRoles;
        protected RadGrid RadGridDocumentPermission;
        protected Label LabelProjectInformation;
        protected RadGrid RadgridProjectInformation;
        protected Label LabelProjectSettings;
        protected RadGrid RadGridProjectSettings;
        protected Label lblProjectStatus;
        protected RadGrid RadGridProjectManagement;
        protected Label LabelGeneralProjectOptions;
        protected RadGrid RadGridGeneralOptions;
        /// <summary>
        /// Holds the HEADING_TYPE_ID of the heading whose nested grid is open. As a hidden field it
        /// keeps its value across postbacks. ButtonAction_Click rebinds the nested grid only when
        /// it is non-empty.
        /// </summary>
        protected HiddenField m_EditID;
        protected HtmlInputHidden CurAmtShow;
        /// <summary>
        /// Page copy of the role being edited, exposed as Role_ID. GetDtDetail, BindGeneralOptions
        /// and the grid command handlers read it, so it must be set before they run.
        /// </summary>
        protected HtmlInputHidden hdRoleID;
        protected Button hdButton1;
        /// <summary>
        /// Receives the pipe-separated command that ButtonAction_Click splits, in forms such as
        /// "ITEM|1|7|572|1|true" or "HEADER|7|5|1|true".
        /// </summary>
        protected HtmlInputHidden hdAction;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Builds a script tag for ManageRoles.js under Globals.ApplicationPath. It is added to
            // the page header after the two init calls are registered, and this happens on every
            // load, including postbacks.
            LiteralControl lc = new LiteralControl();
            lc.Text = string.Format(@"<script language=""javascript"" src=""{0}Controls/Includes/ManageRoles.js"" type=""text/javascript""></script>", Globals.ApplicationPath);


            // InitializeAction receives the client ids of hdButton1 and hdAction plus the two
            // script lists, formatted from the field values as they stand at this point in the
            // request.
            string Rstr1 = "InitializeAction('{0}','{1}','{2}','{3}');";
            Rstr1 = string.Format(Rstr1, hdButton1.ClientID, hdAction.ClientID, _strScript1, _strScript2);
            RegisterJavaScript(Rstr1);

            // InitializeCheckBox gets the five header id lists in column order: Show, Add, Edit,
            // Delete, CCMail.
            string Rstr2 = "InitializeCheckBox('{0}', '{1}', '{2}', '{3}','{4}');";
            Rstr2 = string.Format(Rstr2, _strHeadShow, _strHeadAdd, _strHeadEdit, _strHeadDelete, _strHeadCCMail);
            RegisterJavaScript(Rstr2);
            this.Page.Header.Controls.Add(lc);
            // All five grids get the same skin from Skin(false, false).
            RadGridDocumentPermission.Skin = Skin(false, false);
            RadGridProjectSettings.Skin = Skin(false, false);
            RadGridProjectManagement.Skin = Skin(false, false);
            RadGridGeneralOptions.Skin = Skin(false, false); 
            RadgridProjectInformation.Skin = Skin(false, false);
        }

        protected void CbTenderOpen_CheckedChanged(object sender, System.EventArgs e)
        {
            
        }


        /// <summary>
        /// Applies one checkbox change posted through hdAction. The user's Edit permission on role
        /// setup is checked again first, and without it the method returns without doing anything.
        /// An ITEM command changes one function/type pair. A HEADER command sets or clears one
        /// column for every approval status of a heading. Any other first token is ignored.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string[] strSplit;
            string state;

            int iRoleID = 0;
            int iFunctionID = 0;
            int iAdditionalFunctionTypeID = 0;
            bool isChecked = false;

            if (!GroupManager.IsEnable(UserID, (int)BeldeRen.Function.SetupProjectRolesAndPermissions, (int)BeldeRen.Permisson.Edit))
            {
                return;
            }

            // Fields are positional: ITEM is ITEM|type|role|function|flag|checked and HEADER is
            // HEADER|role|header|type|checked. A string with too few fields throws
            // IndexOutOfRangeException when an index is read.
            state = hdAction.Value;
            strSplit = state.Split('|');

            switch (strSplit[0])
            {
                case "ITEM":
                    iRoleID = System.Convert.ToInt32(strSplit[2]);

                    // Flag "1" means field 3 carries the type as its last digit, which is how the
                    // nested-grid checkboxes build it. For example, "572" gives type 2 and
                    // function ID 57. Any other flag reads the type from field 1 and the function
                    // ID from field 3 as they stand; PermissionGrids_ItemDataBound posts in this
                    // second form.
                    if (strSplit[4] == "1")
                    {
                        string tempString = strSplit[3].ToString();

                        iAdditionalFunctionTypeID = System.Convert.ToInt32(tempString.Substring(tempString.Length - 1, 1));

                        tempString = tempString.Substring(0, tempString.Length - 1);
                        iFunctionID = System.Convert.ToInt32(tempString);

                    }
                    else
                    {
                        iAdditionalFunctionTypeID = System.Convert.ToInt32(strSplit[1]);
                        iFunctionID = System.Convert.ToInt32(strSplit[3]);
                    }
                    // Text other than true or false (in any case) makes Convert.ToBoolean throw
                    // FormatException.
                    isChecked = System.Convert.ToBoolean(strSplit[5]);

                    Role r = new Role(iRoleID, "");

                    // Unticking deletes the pair. For a function ID ending in 1 (e.g. 51) with
                    // type 3, the type 5 entry is deleted too. This matches GetDtDetail, which
                    // disables the Editable box on a status-1 row that has no Edit entry.
                    // UnCheckChild then clears the dependent child rows.
                    if (!isChecked)
                    {
                        FunctionRoles.Delete(iRoleID, iFunctionID, iAdditionalFunctionTypeID);
                        int lRemainder = iFunctionID % 10;
                        if (lRemainder == 1)
                        {
                            if (iAdditionalFunctionTypeID == 3)
                            {
                                FunctionRoles.Delete(iRoleID, iFunctionID, 5);
                            }
                        }
                        UnCheckChild(iRoleID, iFunctionID);
                    }
                    else
                    {
                        // Ticking inserts the pair and re-enables dependent child checkboxes
                        // through CheckChild. No child entries are written.
                        FunctionRoles.Insert(iRoleID, iFunctionID, iAdditionalFunctionTypeID);

                        CheckChild(iRoleID, iFunctionID);
                    }

                    // The nested grid is rebuilt only while a heading is open, so its checkbox
                    // states and disabled flags reflect the change just made.
                    if (m_EditID.Value.Length > 0)
                    {
                        BindGridDocumentPermissionSetting();
                    }
                    break;

                case "HEADER":
                    int functionHeaderID = 0;
                    int documentTypeID = 0;


                    // Header command fields are role ID, function header ID, type digit and
                    // checked state.
                    iRoleID = System.Convert.ToInt32(strSplit[1]);

                    r = new Role(iRoleID, "");

                    functionHeaderID = System.Convert.ToInt32(strSplit[2]);
                    documentTypeID = System.Convert.ToInt32(strSplit[3]);
                    isChecked = System.Convert.ToBoolean(strSplit[4]);

                    // Ticking first deletes every entry for this header and type, then re-inserts
                    // one entry per approval status that passes the filters below. The result is
                    // rebuilt, not merged.
                    if (isChecked)
                    {
                        FunctionRoles.DeleteAllDocument(iRoleID, functionHeaderID, documentTypeID);
                        // Approval statuses come from the role held in hdRoleID (Role_ID), not
                        // from field 1 of the command.
                        DataTable dtRequestReview = FunctionRoles.GetApproval(Role_ID, ProjectType.TenderDoc);

                        foreach (DataRow dr in dtRequestReview.Rows)
                        {
                            bool addDocStats = true;
                            // For any type other than Show, a status is added only when that row's
                            // Show entry exists. The row ID used is m_EditID plus the status, e.g.
                            // "5" + "7" = "57".
                            if (documentTypeID != (int)FunctionRoles.AdditionalFunctionType.Show)
                            {
                                if (FunctionRoles.GetChecked(iRoleID.ToString(), m_EditID.Value + dr["APPROVAL_STATUS_ID"].ToString(), "1") == "")
                                {
                                    addDocStats = false;
                                }
                            }
                            if (addDocStats)
                            {
                                // Vendor roles skip statuses 0 to 4 and accept only Show, Edit and
                                // Email; other types insert nothing for them. Example: header 5,
                                // status 6, type Show inserts function 56, while status 3 is
                                // skipped.
                                if (r.Vendor == 1)
                                {
                                    int docLockStats = System.Convert.ToInt32(dr["APPROVAL_STATUS_ID"]);
                                    if (docLockStats != 0 && docLockStats != 1 && docLockStats != 2
                                        && docLockStats != 3 && docLockStats != 4)
                                    {
                                        switch (documentTypeID)
                                        {
                                            case (int)FunctionRoles.AdditionalFunctionType.Show:
                                            case (int)FunctionRoles.AdditionalFunctionType.Edit:
                                            case (int)FunctionRoles.AdditionalFunctionType.Email:
                                                string sMinorId = functionHeaderID.ToString() + dr["APPROVAL_STATUS_ID"];

                                                FunctionRoles.Insert(iRoleID, System.Convert.ToInt32(sMinorId), documentTypeID);
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                                else
                                {
                                    // Non-vendor roles take every status that passed the Show
                                    // filter. The minor ID is the header ID and the status joined
                                    // as text, then parsed.
                                    string sMinorId = functionHeaderID.ToString() + dr["APPROVAL_STATUS_ID"];

                                    FunctionRoles.Insert(iRoleID, System.Convert.ToInt32(sMinorId), documentTypeID);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Unticking clears the whole column for this header and type.
                        FunctionRoles.DeleteAllDocument(iRoleID, functionHeaderID, documentTypeID);
                    }
                    if (m_EditID.Value.Length > 0)
                    {
                        BindGridDocumentPermissionSetting();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Role_ID is only the text of hdRoleID, so non-numeric text there makes every
        /// Convert.ToInt32 call that reads it throw.
        /// </summary>
        public string Role_ID
        {
            get { return hdRoleID.Value; }
            set { hdRoleID.Value = value; }
        }

        /// <summary>
        /// Shows the panel and binds every grid for a role. Order matters here. _canEdit and the
        /// role hidden field are set before the Bind calls, because PermissionGrids_ItemDataBound
        /// reads _canEdit, and BindGeneralOptions and GetDtDetail read hdRoleID rather than the
        /// argument.
        /// </summary>
        public void Initialize(int RoleID)
        {
            PanelManageRoles.Visible = true;
            _canEdit = GroupManager.IsEnable(UserID, (int)BeldeRen.Function.SetupProjectRolesAndPermissions, (int)BeldeRen.Permisson.Edit);
            Role_ID = RoleID.ToString();
            // The heading text is the localized EditRole resource followed by the role name; if
            // the resource is missing, ToString throws on null.
            LabelEditRolesHeading.Text = String.Format("{0}: {1}", GetLocalResourceObject("EditRole").ToString(), Role.GetName(RoleID));
            hdRoleID.Value = RoleID.ToString();

            // Vendor status here comes from Role.isVendorRole, while the event handlers test new
            // Role(...).Vendor == 1.
            bool bIsVendorRole = Role.isVendorRole(RoleID);

            BindDocumentPermissions(RoleID, bIsVendorRole);
            BindProjectInformation(RoleID, bIsVendorRole);
            BindProjectSettings(RoleID, bIsVendorRole);
            BindProjectManagement(RoleID, bIsVendorRole);
            BindGeneralOptions(bIsVendorRole);
            
            
        }

        /// <summary>
        /// Binds the heading rows for the role type. Each heading's nested grid is filled later, in
        /// RadGridDocumentPermission_ItemDataBound.
        /// </summary>
        private void BindDocumentPermissions(int iRoleID, bool bIsVendorRole)
        {
            _dtHeading = FunctionRoles.GetHeadingType(bIsVendorRole, ProjectType.TenderDoc);
            RadGridDocumentPermission.DataSource = _dtHeading;
            RadGridDocumentPermission.DataBind();
        }

        /// <summary>
        /// Builds the function-ID list for the project-management grid. Vendor roles get a short
        /// list and other roles a longer one, and each is extended by IDs that depend on product
        /// features. The IDs are passed to FunctionRoles in list order, and GetShowTable supplies
        /// the grid rows.
        /// </summary>
        private void BindProjectManagement(int iRoleID, bool bIsVendorRole)
        {
            // Setting up FunctionRoles to manually bind to a Control Collections.
            ArrayList lstArray = new ArrayList();
            if (bIsVendorRole)
            {
                lstArray.Add(10129);
                lstArray.Add(10128);

                // DEPENDENT ON: Enhanced Document Transmittal
                if (BeldeRen.Utils.Globals.isProductFeature(ProductFeatures.EDT))
                {
                    lstArray.Add(10090);
                    lstArray.Add(10153);
                }
                // DEPENDENT ON: VENDOR QUALIFICATION MODULE
                if (BeldeRen.Utils.Globals.isProductFeature(ProductFeatures.VQM))
                {
                    lstArray.Add(10136);
                }
            }
            else
            {
                lstArray.Add(10128);

                // DEPENDENT ON: CHANGEORDER MODULE
                if (BeldeRen.Utils.Globals.isProductFeature(ProductFeatures.CHANGEORDER))
                {
                    lstArray.Add(10138);
                }

                lstArray.Add(10115);
                lstArray.Add(10116);

                if (BeldeRen.Utils.Globals.isProductFeature(ProductFeatures.TRACKINGSERIAL))
                {
                    lstArray.Add(10155);
                }

                lstArray.Add(10139);
                lstArray.Add(10084);
                lstArray.Add(10127);
                lstArray.Add(10126);
                lstArray.Add(10118);
                lstArray.Add(10119);
                lstArray.Add(10120);
                lstArray.Add(10121);
                lstArray.Add(10122);
                lstArray.Add(10123);
                lstArray.Add(10152);
                lstArray.Add(10091);
                lstArray.Add(10092);
                lstArray.Add(10134);
                lstArray.Add(10133);
                lstArray.Add(10165);
                lstArray.Add(10135);
                lstArray.Add(10066);
                lstArray.Add(10125);

                // DEPENDENT ON: Enhanced Document Transmittal
                if (BeldeRen.Utils.Globals.isProductFeature(ProductFeatures.EDT))
                {
                    lstArray.Add(10090);
                    lstArray.Add(10153);
                }

                lstArray.Add(10132);
            }

            // The FunctionRoles constructor takes an int array, so the ArrayList of boxed values
            // is copied out. The cast unboxes each entry, which works because every entry was
            // added as an int.
            int[] arrROLE_FUNCTION_ID = new int[lstArray.Count];

            for (int iLoop = 0; iLoop < lstArray.Count; iLoop++)
            {
                arrROLE_FUNCTION_ID[iLoop] = (int)lstArray[iLoop];
            }

            // UserID is passed along with the role and the IDs. The returned table replaces the
            // grid's data on every bind.
            FunctionRoles functionRoles = new FunctionRoles(iRoleID, arrROLE_FUNCTION_ID, UserID);
            RadGridProjectManagement.DataSource = functionRoles.GetShowTable();
            RadGridProjectManagement.DataBind();

        }

        /// <summary>
        /// IDs are added only for non-vendor roles. For a vendor role the list stays empty and
        /// FunctionRoles receives a zero-length array.
        /// </summary>
        private void BindProjectSettings(int iRoleID, bool bIsvendorRole)
        {
            // Setting up FunctionRoles to manually bind to a Control Collections.
            ArrayList lstArray = new ArrayList();
            if (!bIsvendorRole)
            {
                lstArray.Add(10100);
                lstArray.Add(10101);

                if (BeldeRen.Utils.Globals.isProductFeature((ProductFeatures)128))
                {
                    lstArray.Add(10102);
                }

                lstArray.Add(10107);
                lstArray.Add(10103);
                lstArray.Add(10104);
                lstArray.Add(10105);
                lstArray.Add(10106);
                lstArray.Add(10108);

                // DEPENDENT ON: Punchlist Module
                if (BeldeRen.Utils.Globals.isProductFeature(ProductFeatures.PUNCHLIST))
                {
                    lstArray.Add(10109);
                }

                lstArray.Add(10110);
                lstArray.Add(10111);

                // DEPENDENT ON: Client Document Templates
                if (BeldeRen.Utils.Globals.isProductFeature(ProductFeatures.CLIENTDOCTEMPLATE))
                {
                    lstArray.Add(10113);
                }
                lstArray.Add(10112);
                lstArray.Add(10114);
                // DEPENDENT ON: Confidentiality Module
                if (BeldeRen.Utils.Globals.isProductFeature(ProductFeatures.CONFIDENTIALITY))
                {
                    lstArray.Add(10137);
                }
            }

            int[] arrROLE_FUNCTION_ID = new int[lstArray.Count];

            for (int iLoop = 0; iLoop < lstArray.Count; iLoop++)
            {
                arrROLE_FUNCTION_ID[iLoop] = (int)lstArray[iLoop];
            }

            FunctionRoles functionRoles = new FunctionRoles(iRoleID, arrROLE_FUNCTION_ID, UserID);
            RadGridProjectSettings.DataSource = functionRoles.GetShowTable();
            RadGridProjectSettings.DataBind();
        }

        /// <summary>
        /// Vendor and client lists share 10075, 10044, the optional 10045 and 10074. The vendor
        /// list also holds 10042, and the client list adds its own IDs at the front.
        /// </summary>
        private void BindProjectInformation(int iRoleID, bool bIsVendorRole)
        {
            // Setting up FunctionRoles to manually bind to a Control Collections.
            ArrayList lstArray = new ArrayList();

            if (bIsVendorRole)
            {
                lstArray.Add(10075);
                lstArray.Add(10042);
                lstArray.Add(10044);

                // DEPENDENT ON: Bill of Quantity Module
                if (BeldeRen.Utils.Globals.isProductFeature(ProductFeatures.BOQMODULE_LITE))
                {
                    lstArray.Add(10045);
                }

                lstArray.Add(10074);
            }
            else
            {
                lstArray.Add(10037);
                lstArray.Add(10032);

                // DEPENDENT ON: RFI Module
                if (BeldeRen.Utils.Globals.isProductFeature(ProductFeatures.RFI))
                {
                    lstArray.Add(10043);
                }
                lstArray.Add(10098);
                lstArray.Add(10163);
                lstArray.Add(10164);
                lstArray.Add(10075);
                lstArray.Add(10044);

                // DEPENDENT ON: Bill of Quantity Module
                if (BeldeRen.Utils.Globals.isProductFeature(ProductFeatures.BOQMODULE_LITE))
                {
                    lstArray.Add(10045);
                }

                lstArray.Add(10074);
            }

            int[] arrROLE_FUNCTION_ID = new int[lstArray.Count];

            for (int iLoop = 0; iLoop < lstArray.Count; iLoop++)
            {
                arrROLE_FUNCTION_ID[iLoop] = (int)lstArray[iLoop];
            }

            FunctionRoles functionRoles = new FunctionRoles(iRoleID, arrROLE_FUNCTION_ID, UserID);
            RadgridProjectInformation.DataSource = functionRoles.GetShowTable();
            RadgridProjectInformation.DataBind();
        }

        /// <summary>
        /// Cancel and Update both leave edit mode and rebind the heading table for the role's
        /// vendor flag. Neither handler writes permissions; writes happen in ButtonAction_Click.
        /// </summary>
        protected void RadGridDocumentPermission_CancelCommand(object source, Telerik.Web.UI.GridCommandEventArgs e)
        {
            e.Item.Edit = false;
            Role r = new Role(System.Convert.ToInt32(hdRoleID.Value), "");

            if (r.Vendor == 1)
                RadGridDocumentPermission.DataSource = FunctionRoles.GetHeadingType(true, ProjectType.TenderDoc);
            else
                RadGridDocumentPermission.DataSource = FunctionRoles.GetHeadingType(false, ProjectType.TenderDoc);
            RadGridDocumentPermission.DataBind();

        }

        protected void RadGridDocumentPermission_UpdateCommand(object source, Telerik.Web.UI.GridCommandEventArgs e)
        {
            e.Item.Edit = false;
            Role r = new Role(System.Convert.ToInt32(hdRoleID.Value), "");

            if (r.Vendor == 1)
                RadGridDocumentPermission.DataSource = FunctionRoles.GetHeadingType(true, ProjectType.TenderDoc);
            else
                RadGridDocumentPermission.DataSource = FunctionRoles.GetHeadingType(false, ProjectType.TenderDoc);
            RadGridDocumentPermission.DataBind();

        }

        /// <summary>
        /// Edit assigns the data source and puts the row into edit mode, but calls no DataBind
        /// here, unlike Cancel and Update.
        /// </summary>
        protected void RadGridDocumentPermission_EditCommand(object source, Telerik.Web.UI.GridCommandEventArgs e)
        {
            Role r = new Role(System.Convert.ToInt32(hdRoleID.Value), "");

            if (r.Vendor == 1)
                RadGridDocumentPermission.DataSource = FunctionRoles.GetHeadingType(true, ProjectType.TenderDoc);
            else
                RadGridDocumentPermission.DataSource = FunctionRoles.GetHeadingType(false, ProjectType.TenderDoc);
            e.Item.Edit = true;
        }

        /// <summary>
        /// When header ID 10030, 10034, 10037 or 10045 is ticked, re-enables the Show checkboxes of
        /// their child rows in RadgridProjectInformation; other IDs skip that part. Each row's
        /// function ID is read from cell 3, so the grid must keep the ID in that column. Only
        /// Enabled changes; nothing is written to FunctionRoles.
        /// </summary>
        private void CheckChild(int intRoleID, int iFunctionHeadID)
        {

            int iFunctionID;

            if (iFunctionHeadID == 10030)
            {
                for (int i = 0; i < RadgridProjectInformation.Items.Count; i++)
                {
                    iFunctionID = System.Convert.ToInt32(((TableRow)(RadgridProjectInformation.Items[i])).Cells[3].Text);

                    switch (iFunctionID)
                    {
                        case 10031:
                        case 10032:
                        case 10033:
                        case 10074:
                        case 10075:
                            CheckBox chk1 = (CheckBox)RadgridProjectInformation.Items[i].FindControl("chkShowTab");

                            if (chk1 != null)
                            {
                                chk1.Enabled = true;
                            }
                            break;
                    }
                }
            }
            else if (iFunctionHeadID == 10034)
            {
                for (int i = 0; i < RadgridProjectInformation.Items.Count; i++)
                {
                    iFunctionID = System.Convert.ToInt32(((TableRow)(RadgridProjectInformation.Items[i])).Cells[3].Text);

                    switch (iFunctionID)
                    {
                        case 10115:
                        case 10116:
                        case 10117:
                            CheckBox chk1 = (CheckBox)RadgridProjectInformation.Items[i].FindControl("chkShowTab");

                            if (chk1 != null)
                            {
                                chk1.Enabled = true;
                            }
                            break;
                    }
                }
            }
            else if (iFunctionHeadID == 10037)
            {
                for (int i = 0; i < RadgridProjectInformation.Items.Count; i++)
                {
                    iFunctionID = System.Convert.ToInt32(((TableRow)(RadgridProjectInformation.Items[i])).Cells[3].Text);

                    switch (iFunctionID)
                    {
                        case 10038:
                        case 10039:
                        case 10040:
                        case 10041:
                            CheckBox chk1 = (CheckBox)RadgridProjectInformation.Items[i].FindControl("chkShowTab");

                            if (chk1 != null)
                            {
                                chk1.Enabled = true;
                            }
                            break;
                    }
                }
            }
            else if (iFunctionHeadID == 10045)
            {
                for (int i = 0; i < RadgridProjectInformation.Items.Count; i++)
                {
                    iFunctionID = System.Convert.ToInt32(((TableRow)(RadgridProjectInformation.Items[i])).Cells[3].Text);

                    if (iFunctionID == 10046)
                    {
                        CheckBox chk1 = (CheckBox)RadgridProjectInformation.Items[i].FindControl("chkShowTab");

                        if (chk1 != null)
                        {
                            chk1.Enabled = true;
                        }
                    }
                }
            }

            // After the enabling step, a fixed set is disabled again for the role type, whatever
            // the header. Vendor roles lose the IDs listed below and client roles lose 10033. So a
            // child in both lists, such as 10032 under 10030 for a vendor, stays disabled.
            Role r = new Role(System.Convert.ToInt32(hdRoleID.Value), "");

            for (int i = 0; i < RadgridProjectInformation.Items.Count; i++)
            {
                
                if (r.Vendor == 1)//vendor
                {
                    iFunctionID = System.Convert.ToInt32(((TableRow)(RadgridProjectInformation.Items[i])).Cells[3].Text);

                    switch (iFunctionID)
                    {
                        case 10031:
                        case 10032:
                        case 10034:
                        case 10038:
                        case 10040:
                        case 10043:
                        case 10046:
                        case 10115:
                        case 10116:
                            CheckBox chk1 = (CheckBox)RadgridProjectInformation.Items[i].FindControl("chkShowTab");

                            if (chk1 != null)
                            {
                                chk1.Enabled = false;
                            }
                            break;
                    }
                }
                else //client
                {
                    iFunctionID = System.Convert.ToInt32(((TableRow)(RadgridProjectInformation.Items[i])).Cells[3].Text);

                    switch (iFunctionID)
                    {
                        case 10033:
                            CheckBox chk2 = (CheckBox)RadgridProjectInformation.Items[i].FindControl("chkShowTab");

                            if (chk2 != null)
                            {
                                chk2.Enabled = false;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of CheckChild for unticking. For each known header ID it deletes type 1
        /// entries of listed child IDs, then unticks and disables the matching Show checkboxes in
        /// RadgridProjectInformation, reading function IDs from cell 3.
        /// </summary>
        private void UnCheckChild(int intRoleID, int iFunctionHeadID)
        {
            int iFunctionID;

            if (iFunctionHeadID == 10030)
            {
                FunctionRoles.Delete(intRoleID, 10031, 1);
                FunctionRoles.Delete(intRoleID, 10032, 1);
                FunctionRoles.Delete(intRoleID, 10033, 1);
                FunctionRoles.Delete(intRoleID, 10074, 1);
                FunctionRoles.Delete(intRoleID, 10075, 1);

                for (int i = 0; i < RadgridProjectInformation.Items.Count; i++)
                {
                    iFunctionID = System.Convert.ToInt32(((TableRow)(RadgridProjectInformation.Items[i])).Cells[3].Text);

                    switch (iFunctionID)
                    {
                        case 10031:
                        case 10032:
                        case 10033:
                        case 10074:
                        case 10075:
                            CheckBox chk1 = (CheckBox)RadgridProjectInformation.Items[i].FindControl("chkShowTab");

                            if (chk1 != null)
                            {
                                chk1.Checked = false;
                                chk1.Enabled = false;
                            }
                            break;
                    }
                }
            }
            else if (iFunctionHeadID == 10034)
            {
                FunctionRoles.Delete(intRoleID, 10115, 1);
                FunctionRoles.Delete(intRoleID, 10116, 1);
                FunctionRoles.Delete(intRoleID, 10117, 1);

                for (int i = 0; i < RadgridProjectInformation.Items.Count; i++)
                {
                    iFunctionID = System.Convert.ToInt32(((TableRow)(RadgridProjectInformation.Items[i])).Cells[3].Text);

                    switch (iFunctionID)
                    {
                        case 10115:
                        case 10116:
                        case 10117:
                            CheckBox chk1 = (CheckBox)RadgridProjectInformation.Items[i].FindControl("chkShowTab");

                            if (chk1 != null)
                            {
                                chk1.Checked = false;
                                chk1.Enabled = false;
                            }
                            break;
                    }
                }
            }
            else if (iFunctionHeadID == 10037)
            {
                FunctionRoles.Delete(intRoleID, 10038, 1);
                FunctionRoles.Delete(intRoleID, 10039, 1);
                FunctionRoles.Delete(intRoleID, 10040, 1);
                FunctionRoles.Delete(intRoleID, 10055, 1);

                for (int i = 0; i < RadgridProjectInformation.Items.Count; i++)
                {
                    iFunctionID = System.Convert.ToInt32(((TableRow)(RadgridProjectInformation.Items[i])).Cells[3].Text);

                    switch (iFunctionID)
                    {
                        case 10038:
                        case 10039:
                        case 10040:
                        case 10041:
                            CheckBox chk1 = (CheckBox)RadgridProjectInformation.Items[i].FindControl("chkShowTab");

                            if (chk1 != null)
                            {
                                chk1.Checked = false;
                                chk1.Enabled = false;
                            }
                            break;
                    }
                }
            }
            else if (iFunctionHeadID == 10045)
            {
                FunctionRoles.Delete(intRoleID, 10046, 1);
                FunctionRoles.Delete(intRoleID, 10047, 1);

                for (int i = 0; i < RadgridProjectInformation.Items.Count; i++)
                {
                    iFunctionID = System.Convert.ToInt32(((TableRow)(RadgridProjectInformation.Items[i])).Cells[3].Text);

                    switch (iFunctionID)
                    {
                        case 10046:
                        case 10047:
                            CheckBox chk1 = (CheckBox)RadgridProjectInformation.Items[i].FindControl("chkShowTab");

                            if (chk1 != null)
                            {
                                chk1.Checked = false;
                                chk1.Enabled = false;
                            }
                            break;
                    }
                }

            }
               
           
           
        }

        /// <summary>
        /// Ticks the box for any value except the text "0", so "1", blanks and other text all tick
        /// it. A null checkbox is ignored.
        /// </summary>
        private void CheckItem(CheckBox chk, string val)
        {
            if (chk != null)
            {
                if (val != "0")
                {
                    chk.Checked = true;
                }
                else
                {
                    chk.Checked = false;
                }
            }

        }

       

        /// <summary>
        /// Builds the nested grid for one heading: one row per approval status of the role, with
        /// raw HTML checkbox markup in SHOW, ADD, EDIT, DELETE, CCMAIL and EDITABLE. Along the way
        /// it deletes stored entries that the locks below forbid, and it appends to the script and
        /// header fields. Binding a grid therefore changes both the store and later rendering.
        /// </summary>
        private DataTable GetDtDetail(string HeadingTypeID)
        {
            // Read once per call. It is used both to lock every box and to gate the pruning
            // deletes, so without Edit permission nothing is deleted.
            bool bCanEdit = GroupManager.IsEnable(UserID, (int)BeldeRen.Function.SetupProjectRolesAndPermissions, (int)BeldeRen.Permisson.Edit);

            DataTable dt = FunctionRoles.GetApproval(Role_ID, ProjectType.TenderDoc);

            m_AmtRow = dt.Rows.Count;

            int intHeadingTypeID = System.Convert.ToInt32(HeadingTypeID);

            for (int i = 0; i < dt.Rows.Count; i++)
            {

                // The row ID is the heading ID and the status joined as text; heading 5 and status
                // 7 give "57". Each checkbox id adds a type digit: 1 Show, 2 Add, 3 Edit, 4
                // Delete, 5 Editable, 6 CCMail, so "572" is the Add box.
                string FunctionalHistory = HeadingTypeID+dt.Rows[i]["APPROVAL_STATUS_ID"];
                // newValue lists the Add, Edit, Delete and CCMail ids that the Show click passes
                // to the client. Rows whose Edit is locked swap in ids containing an x, such as
                // "57x2", which match no rendered checkbox.
                string newValue = "'" + FunctionalHistory+"2','" + FunctionalHistory+ "3','" + FunctionalHistory+ "4','"+FunctionalHistory+"6',";

                string strEditLockedJavascript = "";
                string strEditLockedJavascript2 = "";
                string strEditLockedJavascript3 = "";

                string strDisable;
                string strAdd;
                string strModify;
                string strDelete;

                // Without edit rights, all three lock strings disable their boxes. The rules below
                // only add locks, never remove them.
                if (!bCanEdit)
                {
                    strEditLockedJavascript = "disabled = true";
                    strEditLockedJavascript2 = "disabled = true";
                    strEditLockedJavascript3 = "disabled = true";
                }

                // A Role is built for each row from hdRoleID, and its Vendor flag selects the
                // locking rules.
                Role r = new Role(System.Convert.ToInt32(hdRoleID.Value), "");

                if (r.Vendor == 1)
                {
                    // For vendor roles under heading 5, only statuses 5 to 10 keep Show and CCMail
                    // usable.
                    if (intHeadingTypeID == 5)
                    {
                        if (((System.Convert.ToInt32(dt.Rows[i]["APPROVAL_STATUS_ID"]) >= 5) &&
                            (System.Convert.ToInt32(dt.Rows[i]["APPROVAL_STATUS_ID"]) <= 10)))
                        {
                        }
                        else
                        {
                            strEditLockedJavascript = "disabled = true";
                        }
                    }
                    else
                    {

                        // For vendor roles under other headings, statuses 0 to 4 lock Show and
                        // CCMail. Statuses 5 to 12 lock Add, Edit and Delete and swap the x ids
                        // into newValue. Statuses outside 0 to 12 add no lock.
                        switch (System.Convert.ToInt32(dt.Rows[i]["APPROVAL_STATUS_ID"]))
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                                strEditLockedJavascript = "disabled = true";
                                break;
                            case 5:
                            case 6:
                            case 7:
                            case 8:
                            case 9:
                            case 10:
                            case 11:
                            case 12:
                                strEditLockedJavascript3 = "disabled = true";

                                newValue = "'" + FunctionalHistory+"x2','" + FunctionalHistory+ "x3','" + FunctionalHistory+ "x4','"+FunctionalHistory+"6',";
                                break;
                        }
                    }
                }
                else
                {
                    //'not a vendor
                    switch (System.Convert.ToInt32(dt.Rows[i]["APPROVAL_STATUS_ID"]))
                    {
                        case 2:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                            // For client roles, statuses 2, 4, 5, 6 and 7 lock Add, Edit and
                            // Delete and swap in the x ids. Show and CCMail stay usable.
                            strEditLockedJavascript3 = "disabled = true";

                            newValue = "'" + FunctionalHistory+"x2','" + FunctionalHistory+ "x3','" + FunctionalHistory+ "x4','"+FunctionalHistory+"6',";

                            break;
                    }
                }

                // The posted argument is "1|role|rowID" plus the type digit and "|1". The trailing
                // 1 is the flag that tells ButtonAction_Click to split the type off the last
                // digit. Example: role 7, row 57, Add gives '1|7|572|1'.
                string FunctionalHistory2 = "|" + Role_ID + "|" + FunctionalHistory;
                string strShowClick = "AjaxPostBackShow(this," + newValue + "'1" + FunctionalHistory2 + "1|1');";
                string strAddClick = "AjaxPostBack(this,'1" + FunctionalHistory2 + "2|1');";
                string strEditClick = "AjaxPostBack(this,'1" + FunctionalHistory2 + "3|1');";
                string strDeleteClick = "AjaxPostBack(this,'1" + FunctionalHistory2 + "4|1');";
                string strCCMailClick = "AjaxPostBack(this,'1" + FunctionalHistory2 + "6|1');";
                string strEditableClick = "AjaxPostBack(this,'1" + FunctionalHistory2 + "5|1');";

                // disStrEditRevise controls the Editable box. It is locked without edit rights, or
                // on a status-1 row whose Edit entry is absent.
                string disStrEditRevise = "";

                if (!bCanEdit)
                {
                    disStrEditRevise="disabled=true";
                }

                if (((System.Convert.ToInt32(dt.Rows[i]["APPROVAL_STATUS_ID"]) == 1) && (FunctionRoles.GetChecked(Role_ID, FunctionalHistory, "3") == "")))
                {
                    // get the value of checked edit (ie, we need to know if the Edit boxes was right clicked/unticked
                    //if we are here, that means the User has unticked the Edit checkbox area.

                    disStrEditRevise = "disabled=true";
                }

                //if not editable and its checked, uncheck it

                if (strEditLockedJavascript == "disabled = true")
                {
                    // Pruning step: when a column is locked and the store still has that entry,
                    // the entry is deleted (only with edit rights), so a locked box does not keep
                    // a stored permission. Show and CCMail follow the Show lock. Add and Delete
                    // follow either of the other two locks. Edit follows lock 3, and Editable
                    // follows disStrEditRevise.
                    if (FunctionRoles.GetChecked(Role_ID, FunctionalHistory, "1")=="checked")
                    {
                        if(bCanEdit)
                        FunctionRoles.Delete(System.Convert.ToInt32(Role_ID), System.Convert.ToInt32(FunctionalHistory), (int)FunctionRoles.AdditionalFunctionType.Show);
                    }
                }

                if (strEditLockedJavascript2 == "disabled = true" || strEditLockedJavascript3 == "disabled = true")
                {
                    if (FunctionRoles.GetChecked(Role_ID, FunctionalHistory, "2")=="checked")
                    {
                        if(bCanEdit)
                        FunctionRoles.Delete(System.Convert.ToInt32(Role_ID), System.Convert.ToInt32(FunctionalHistory), (int)FunctionRoles.AdditionalFunctionType.Add);
                    }
                }

                if (strEditLockedJavascript3 == "disabled = true")
                {
                    if (FunctionRoles.GetChecked(Role_ID, FunctionalHistory, "3")=="checked")
                    {
                        if(bCanEdit)
                        FunctionRoles.Delete(System.Convert.ToInt32(Role_ID), System.Convert.ToInt32(FunctionalHistory), (int)FunctionRoles.AdditionalFunctionType.Edit);
                    }
                }

                if (strEditLockedJavascript2 == "disabled = true" || strEditLockedJavascript3 == "disabled = true")
                {
                    if (FunctionRoles.GetChecked(Role_ID, FunctionalHistory, "4")=="checked")
                    {
                        if(bCanEdit)
                        FunctionRoles.Delete(System.Convert.ToInt32(Role_ID), System.Convert.ToInt32(FunctionalHistory), (int)FunctionRoles.AdditionalFunctionType.Delete);
                    }
                }

                if (disStrEditRevise == "disabled=true" && FunctionRoles.GetChecked(Role_ID, FunctionalHistory, "5") == "checked")
                {
                    if(bCanEdit)
                    FunctionRoles.Delete(System.Convert.ToInt32(Role_ID), System.Convert.ToInt32(FunctionalHistory), (int)FunctionRoles.AdditionalFunctionType.Message);
                }

                if (strEditLockedJavascript == "disabled = true" && FunctionRoles.GetChecked(Role_ID, FunctionalHistory, "6")=="checked")
                {
                    if(bCanEdit)
                        FunctionRoles.Delete(System.Convert.ToInt32(Role_ID), System.Convert.ToInt32(FunctionalHistory), (int)FunctionRoles.AdditionalFunctionType.Email);
                }

                // Stored states are read after the pruning above. Any "checked" value raises the
                // matching bAnychk flag for the header row.
                strDisable = FunctionRoles.GetChecked(Role_ID, FunctionalHistory, "1");
                if (!bAnychkShowChecked && strDisable == "checked") bAnychkShowChecked = true;
                strAdd = FunctionRoles.GetChecked(Role_ID,  FunctionalHistory, "2");
                if (!bAnychkAddChecked && strAdd == "checked") bAnychkAddChecked = true;
                strModify = FunctionRoles.GetChecked(Role_ID,  FunctionalHistory, "3");
                if (!bAnychkEditChecked && strModify == "checked") bAnychkEditChecked = true;
                strDelete = FunctionRoles.GetChecked(Role_ID, FunctionalHistory, "4");
                if (!bAnychkDeleteChecked && strDelete == "checked") bAnychkDeleteChecked = true;
                string strCCMail = FunctionRoles.GetChecked(Role_ID, FunctionalHistory, "6");
                if (!bAnychkCCMailChecked && strCCMail == "checked") bAnychkCCMailChecked = true;


                string strEditable = FunctionRoles.GetChecked(Role_ID, FunctionalHistory, "5");
                // Only rows at status Document.DocStatus.Created get an Editable checkbox, and it
                // is also locked when Edit is unset. On these rows the Edit and Show clicks switch
                // to the OnlyEdit client functions, which receive the Editable box id, e.g. "575".
                if (System.Convert.ToInt32(dt.Rows[i]["APPROVAL_STATUS_ID"]) == (int)Document.DocStatus.Created)
                {
                    if (strModify == "")
                        disStrEditRevise = "disabled=true";

                    dt.Rows[i]["EDITABLE"] = "<input " + disStrEditRevise + " type=checkbox " + strEditable + " id='" + FunctionalHistory + "5' onclick=" + strEditableClick + " >";

                    strEditClick = "AjaxPostBackOnlyEdit(this,'" + FunctionalHistory + "5','1" + FunctionalHistory2 + "3|1');";
                    strShowClick = "AjaxPostBackOnlyEditShow(this,'" + FunctionalHistory + "5'," + newValue + "'1" + FunctionalHistory2 + "1|1');";
                }
                else
                {
                    dt.Rows[i]["EDITABLE"] = "";
                }

                // When Show is unset, Add, Edit, Delete and CCMail are all rendered disabled, so a
                // row needs Show before its other columns can be ticked.
                string chkDisabled = string.Empty;

                if (string.IsNullOrEmpty(strDisable))
                    chkDisabled = " disabled=true ";

                // Each cell is a raw checkbox tag: the lock strings first, then the stored state
                // text, then the id and the click handler.
                dt.Rows[i]["SHOW"] = "<input " + strEditLockedJavascript +" type=checkbox "+ strDisable + " id='" + FunctionalHistory + "1' onclick="+strShowClick+" >";
                dt.Rows[i]["ADD"] = "<input " + strEditLockedJavascript3 + " " + strEditLockedJavascript2 +chkDisabled+ " type=checkbox " + strAdd + " id='" + FunctionalHistory + "2' onclick="+strAddClick+" >";
                dt.Rows[i]["EDIT"] = "<input " + strEditLockedJavascript3 +" type=checkbox " +chkDisabled+ strModify + " id='" + FunctionalHistory + "3' onclick="+strEditClick+" >";
                dt.Rows[i]["DELETE"] = "<input " + strEditLockedJavascript3 + " " + strEditLockedJavascript2 +chkDisabled+ " type=checkbox " + strDelete + " id='" + FunctionalHistory + "4' onclick="+strDeleteClick+" >";
                dt.Rows[i]["CCMAIL"] = "<input " + strEditLockedJavascript +" type=checkbox " + strCCMail  +chkDisabled+ " id='" + FunctionalHistory + "6' onclick="+strCCMailClick+" >";

                if (strDisable != "checked") m_IsAllShowChecked = "false";
                if (strAdd != "checked") m_IsAllAddChecked = "false";
                if (strModify != "checked") m_IsAllEditChecked = "false";
                if (strDelete != "checked") m_IsAllDeleteChecked = "false";
                if (strCCMail != "checked") m_IsAllCCMailChecked = "false";

                // Rows without Show add their four dependent ids to _strScript1, comma separated
                // across rows. After rows 51 and 57 it reads '512','513','514','516','572', and so
                // on.
                if (strDisable != "checked")
                {
                    if (_strScript1 != string.Empty)
                    {
                        _strScript1 += ",'";
                    }
                    else
                    {
                        _strScript1 += "'";
                    }
                    _strScript1 += FunctionalHistory + "2'";
                    _strScript1 += ",'" + FunctionalHistory + "3'";
                    _strScript1 += ",'" + FunctionalHistory + "4'";
                    _strScript1 += ",'" + FunctionalHistory + "6'";
                }

                int intDocValue = System.Convert.ToInt32(dt.Rows[i]["APPROVAL_STATUS_ID"]);
                // The header id lists skip locked rows. Client roles skip statuses 2, 4, 5, 6 and
                // 7; vendor roles take only statuses above 4, and only for Show, Edit and CCMail.
                // A comma follows every row that is not the last in dt, so with three rows only
                // rows 0 and 1 add one.
                if (r.Vendor != 1)
                {
                    if (intDocValue != 2 && intDocValue != 4 && intDocValue != 5 &&
                        intDocValue != 6 && intDocValue != 7)
                    {
                        _strHeadShow = _strHeadShow + "'" + FunctionalHistory + "1'";
                        _strHeadAdd = _strHeadAdd + "'" + FunctionalHistory + "2'";
                        _strHeadEdit = _strHeadEdit + "'" + FunctionalHistory + "3'";
                        _strHeadDelete = _strHeadDelete + "'" + FunctionalHistory + "4'";
                        _strHeadCCMail = _strHeadCCMail + "'" + FunctionalHistory + "6'";
                        if (i <= dt.Rows.Count - 2)
                        {
                            _strHeadShow += ",";
                            _strHeadAdd += ",";
                            _strHeadEdit += ",";
                            _strHeadDelete += ",";
                            _strHeadCCMail += ",";
                        }
                    }
                }
                else if (intDocValue > 4)
                {
                    _strHeadShow = _strHeadShow + "'" + FunctionalHistory + "1'";
                    _strHeadEdit = _strHeadEdit + "'" + FunctionalHistory + "3'";
                    _strHeadCCMail = _strHeadCCMail + "'" + FunctionalHistory + "6'";
                    if (i <= dt.Rows.Count - 2)
                    {
                        _strHeadShow += ",";
                        _strHeadEdit += ",";
                        _strHeadCCMail += ",";
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// For rows that contain the nested RadGrid5 (a heading's edit form), records the heading's
        /// HEADING_TYPE_ID in m_EditID and binds the nested grid with GetDtDetail. GetDtDetail runs
        /// before RadGrid5.DataBind, so the bAnychk flags and header lists are already set when
        /// RadGrid5_ItemDataBound renders the header row.
        /// </summary>
        protected void RadGridDocumentPermission_ItemDataBound(object sender, GridItemEventArgs e)
        {
            RadGrid RadGrid5;
            RadGrid5 = (RadGrid)e.Item.FindControl("RadGrid5");

            if (RadGrid5 != null)
            {
                RadGrid5.Skin = Skin(false, false);
                // DataKeyValues is indexed by the item's ItemIndex, so HEADING_TYPE_ID must be one
                // of the grid's data key names.
                m_EditID.Value = ((System.Collections.Hashtable)RadGridDocumentPermission.MasterTableView.DataKeyValues[e.Item.ItemIndex])["HEADING_TYPE_ID"].ToString();

                RadGrid5.DataSource = GetDtDetail(m_EditID.Value);
                RadGrid5.DataBind();
            }
        }

        /// <summary>
        /// Sets up the five header checkboxes of the nested grid and leaves data rows untouched.
        /// Cell 4 of the header gets the localized HEADER_EDITABLEITEMS text.
        /// </summary>
        protected void RadGrid5_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item.ItemType == GridItemType.Header)
            {

                CheckBox chkEdit = (CheckBox)e.Item.FindControl("chkHeadEdit");
                CheckBox chkDelete = (CheckBox)e.Item.FindControl("chkHeadDelete");
                CheckBox chkCCMail = (CheckBox)e.Item.FindControl("chkHeadCCMAIL");
                CheckBox chkAdd = (CheckBox)e.Item.FindControl("chkHeadAdd");
                CheckBox chkShow = (CheckBox)e.Item.FindControl("chkHeadShow");
                ((TableRow)e.Item).Cells[4].Text = GetLocalResourceObject("HEADER_EDITABLEITEMS").ToString();

                // All five controls must be found, or none of them is configured. Show follows
                // edit rights and bAnychkShowChecked. The other four are usable only when some row
                // has Show, mirroring the row rule that Show comes first.
                if (chkEdit != null && chkDelete != null && chkCCMail != null && chkAdd != null && chkShow != null)
                {

                    bool bCanEdit = GroupManager.IsEnable(UserID, (int)BeldeRen.Function.SetupProjectRolesAndPermissions, (int)BeldeRen.Permisson.Edit);

                    chkShow.Enabled = bCanEdit;
                    chkShow.Checked = bAnychkShowChecked;
                    // HeaderChecking gets the column's id list, the type digit and "role|heading",
                    // e.g. '7|5' for role 7 and heading 5. The handler is attached only while the
                    // box is enabled.
                    if (chkShow.Enabled)
                        chkShow.Attributes.Add("onclick", "HeaderChecking(this,[" + _strHeadShow + "],'1','" + Role_ID + "|" + m_EditID.Value + "');");

                    if (bAnychkShowChecked)
                    {
                        chkEdit.Enabled = bCanEdit;
                        chkDelete.Enabled = bCanEdit;
                        chkCCMail.Enabled = bCanEdit;
                        chkAdd.Enabled = bCanEdit;

                        chkAdd.Checked = bAnychkAddChecked;
                        if (chkAdd.Enabled)
                            chkAdd.Attributes.Add("onclick", "HeaderChecking(this,[" + _strHeadAdd + "],'2','" + Role_ID + "|" + m_EditID.Value + "');"); ;

                        chkEdit.Checked = bAnychkEditChecked;
                        if (chkEdit.Enabled)
                            chkEdit.Attributes.Add("onclick", "HeaderChecking(this,[" + _strHeadEdit + "],'3','" + Role_ID + "|" + m_EditID.Value + "');"); ;

                        chkDelete.Checked = bAnychkDeleteChecked;
                        if (chkDelete.Enabled)
                            chkDelete.Attributes.Add("onclick", "HeaderChecking(this,[" + _strHeadDelete + "],'4','" + Role_ID + "|" + m_EditID.Value + "');"); ;

                        chkCCMail.Checked = bAnychkCCMailChecked;
                        if (chkCCMail.Enabled)
                            chkCCMail.Attributes.Add("onclick", "HeaderChecking(this,[" + _strHeadCCMail + "],'6','" + Role_ID + "|" + m_EditID.Value + "');"); ;

                    }
                    else
                    {
                        chkEdit.Enabled = false;
                        chkDelete.Enabled = false;
                        chkCCMail.Enabled = false;
                        chkAdd.Enabled = false;
                    }
                }
            }
        }       

        /// <summary>
        /// Shared ItemDataBound for the four fixed grids. Only data rows are handled; all other
        /// item types return at once. Cell 3 holds the function ID, cell 2 a value posted in the
        /// role position, and cell 5 the stored state, where "0" leaves the Show box unticked.
        /// </summary>
        protected void PermissionGrids_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
        {
            if (e.Item.ItemType != GridItemType.AlternatingItem && e.Item.ItemType != GridItemType.Item)
                return;

            // The FindControl result is used without a null check, so every data row of these
            // grids must contain chkShowTab.
            System.Web.UI.WebControls.CheckBox chkShow = (CheckBox)e.Item.FindControl("chkShowTab");
            chkShow.Enabled = this._canEdit;

            string strDisable;
            string FunctionalHistory2;
            int iFunctionHeadID = System.Convert.ToInt32(((TableRow)(e.Item)).Cells[3].Text.Trim());


            FunctionalHistory2 = ((TableRow)(e.Item)).Cells[2].Text.Trim();
            strDisable = ((TableRow)(e.Item)).Cells[5].Text.Trim();
            string newValue = "|" + FunctionalHistory2 + "|" + iFunctionHeadID.ToString();


            CheckItem(chkShow, strDisable);
            strDisable = strDisable + "|" + e.Item.ItemIndex;

            // Posts '1|cell2|function|2'. The leading 1 fills the type position, and flag "2"
            // makes ButtonAction_Click take the function ID unchanged. For example, '1|7|10032|2'
            // toggles type 1 of 10032 for role 7.
            chkShow.Attributes.Add("onclick", "AjaxPostBack(this,'1" + newValue + "|2');");
        }

        /// <summary>
        /// Binds the general-options grid from a fixed list, and both role types get the same four
        /// IDs. The role comes from hdRoleID, so Initialize must set it first.
        /// </summary>
        private void BindGeneralOptions(bool bIsVendorRole)
        {
            // Setting up FunctionRoles to manually bind to a Control Collections.
            int[] ROLE_FUNCTION_ID;

            if (bIsVendorRole)
            {
                ROLE_FUNCTION_ID = new int[] { 
                                                 10082,
                                                 10166,
                                                 10130,
                                                 10131};
            }
            else
            {
                ROLE_FUNCTION_ID = new int[] { 
                                                 10082,
                                                 10166,
                                                 10130,
                                                 10131 };
            }

            FunctionRoles functionRoles = new FunctionRoles(
                System.Convert.ToInt32(hdRoleID.Value), ROLE_FUNCTION_ID, UserID);

            RadGridGeneralOptions.DataSource = functionRoles.GetShowTable();
            RadGridGeneralOptions.DataBind();
        }

        /// <summary>
        /// Rebinds the open heading's nested grid after a change. It finds the row whose
        /// HEADING_TYPE_ID cell equals m_EditID, then takes RadGrid5 from that row's edit form, so
        /// that row must be present and in edit mode.
        /// </summary>
        protected void BindGridDocumentPermissionSetting()
        {
            int i = 0;
            foreach (Telerik.Web.UI.GridDataItem dataItem in RadGridDocumentPermission.Items)
            {
                if (dataItem["HEADING_TYPE_ID"].Text == m_EditID.Value)
                {
                    break;
                }
                i++; 
            }
            RadGrid RadGrid51;
            RadGrid51 = (RadGrid)RadGridDocumentPermission.Items[i].EditFormItem.FindControl("RadGrid5");
            RadGrid51.DataSource = GetDtDetail(m_EditID.Value);
            RadGrid51.DataBind();

        }
    }
}
