/*
 * Shows a project's documents grouped by document type, with each type as a row of a repeater and
 * that type's documents in a nested Telerik RadGrid. Initialize stores the project and language
 * IDs in hidden inputs and binds the repeater. Each repeater row then binds its grid, and each
 * grid row sets up status icons, a percent box and action buttons from the user's roles, vendor
 * status and the project's approval and read-only status. The hidden inputs are the state the
 * handlers share: row binding reads the project and language back from them, so Initialize must
 * run before any binding. Postbacks save percents, reorder, copy or delete documents; copy and
 * delete reload the page, while reordering rebinds in place.
 */
using System;
using System.Threading;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using BeldeRen.Utils;
using Microsoft.Win32;

namespace SharedControls
{
    public partial class DocumentListByType : BaseUserControl
    {
        /// <summary>
        /// Passed to MoveDocument to choose OrderDown or OrderUp; the values matter only as switch
        /// cases there.
        /// </summary>
        private const int DirectionDown = 0;
        private const int DirectionUp = 1;

        /// <summary>
        /// Nothing is bound on load, so lists appear only after the host calls Initialize or a
        /// reorder rebinds them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Stores both IDs in hidden inputs so they survive postbacks and can be read by the row
        /// handlers, then binds the type list.
        /// </summary>
        public void Initialize( int iProjectID, int iSelectedLanguage)
        {
            hdProjectID.Value = iProjectID.ToString();
            LanguageID.Value = iSelectedLanguage.ToString();

            BindDocumentList(iProjectID);

        }

        /// <summary>
        /// Loads the project's document types through LoadWithoutSpare and binds them, sorted by
        /// name, to the repeater; binding raises rptDocumentList_ItemDataBound once per type.
        /// </summary>
        private void BindDocumentList(int iProjectID)
        {
            DocumentTypeList oDocumentTypes = new DocumentTypeList(UserID, false);
            oDocumentTypes.LoadWithoutSpare( iProjectID);
            // Sort reads SortField and SortOrder, so both must be set before calling it.
            oDocumentTypes.SortField = "Name";
            oDocumentTypes.SortOrder = BeldeRen.SortOrder.Ascending;
            oDocumentTypes.Sort();

            rptDocumentList.DataSource = oDocumentTypes;
            rptDocumentList.DataBind();
        }

        /// <summary>
        /// Reads a client-written command from hdButtonAction in the form "ACTION|arg1,arg2"; for
        /// example "UPDATEPERCENT|12,50.5" gives action UPDATEPERCENT, document 12 and percent
        /// 50.5.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string strHeader = hdButtonAction.Value;
            string[] strValue = strHeader.Split(new char[] { '|' });
            string[] strCommands;
            string strAction = string.Empty;
            Document oDocument;

            // A value with no '|' makes strValue[1] throw IndexOutOfRangeException.
            strCommands = strValue[1].Split(new char[] { ',' });
            strAction = strValue[0];

            // Only UPDATEPERCENT is acted on; any other action falls to default and does nothing.
            switch (strAction)
            {
                case "UPDATEPERCENT":
                    // The first argument is the document ID and the second the percent;
                    // Convert.ToDecimal parses with the current thread culture.
                    oDocument = new Document(Convert.ToInt32(strCommands[0].ToString()), UserID);
                    oDocument.CompletedPercent = Convert.ToDecimal(strCommands[1].ToString());
                    break;
                default:
                    break;
            }



        }

        /// <summary>
        /// Runs for data rows only; header, footer and separator rows pass through untouched.
        /// </summary>
        protected void rptDocumentList_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                DocumentType oDocumentType = (DocumentType)e.Item.DataItem;

                // Types with ID 4 or 5 skip all of the setup below, so their rows keep whatever
                // the markup gives them.
                if (oDocumentType.ID != 4 && oDocumentType.ID != 5 )
                {
                    // Without List permission on this type for this project, the whole type row is
                    // hidden.
                    if (RoleManager.IsEnable(UserID, Convert.ToInt32(hdProjectID.Value), oDocumentType.ID, Permisson.List))
                    {

                        // The project ID comes back from the hidden input that Initialize filled.
                        Documents oDocuments = new Documents(Convert.ToInt32(hdProjectID.Value), UserID, oDocumentType.ID, true);

                        ImageButton ibtExpandRow = (ImageButton)e.Item.FindControl("ImageButtonExpand");
                        ImageButton ibtExpandRowIcon = (ImageButton)e.Item.FindControl("ImageButtonIconExpand");

                        HtmlTableRow tblRow = (HtmlTableRow)e.Item.FindControl("RowGrid");
                        Telerik.Web.UI.RadGrid grdDocumentList = (Telerik.Web.UI.RadGrid)e.Item.FindControl("RadGridDocumentList");


                        // Icon paths are built from the page theme, so each theme must have these
                        // image files.
                        ibtExpandRow.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Folder_closed.gif", Page.Theme);
                        ibtExpandRowIcon.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Plus.gif", Page.Theme);

                        ibtExpandRow.AlternateText =  GetStringFromResource("LabelExpandAll");
                        ibtExpandRowIcon.AlternateText = GetStringFromResource("LabelExpandAll"); 

                        // Both buttons call the same ShowDetail script with the grid row and both
                        // button client IDs, so either one toggles the row and updates both icons.
                        ibtExpandRow.Attributes.Add("onclick", string.Format("JavaScript:return ShowDetail('{0}', '{1}', '{2}');", tblRow.ClientID, ibtExpandRow.ClientID, ibtExpandRowIcon.ClientID));
                        ibtExpandRowIcon.Attributes.Add("onclick", string.Format("JavaScript:return ShowDetail('{0}', '{1}', '{2}');", tblRow.ClientID, ibtExpandRow.ClientID, ibtExpandRowIcon.ClientID));

                        // The grid row starts hidden; ShowDetail on the client reveals it.
                        tblRow.Style.Add("display", "none");

                        grdDocumentList.Skin = Skin(false, false);

                        // The language is set before DataBind so the rows are loaded in the
                        // selected language.
                        oDocuments.LanguageContextID = Convert.ToInt32(LanguageID.Value);

                        grdDocumentList.DataSource = oDocuments;
                        grdDocumentList.DataBind();

                        e.Item.Visible = true;
                    }
                    else
                        e.Item.Visible = false;
                }
            }
        }

        /// <summary>
        /// Deletes the document whose ID is the text of grid cell 2; the project ID is read from
        /// the ProjectID query string, not from hdProjectID.
        /// </summary>
        protected void RadGridDocumentList_DeleteCommand(object source, Telerik.Web.UI.GridCommandEventArgs e)
        {

            Documents oDocuments = new Documents(Convert.ToInt32(Request.QueryString["ProjectID"]), UserID, true);
            bool bRemove = oDocuments.Remove(Convert.ToInt32(e.Item.Cells[2].Text));


            if (bRemove == false)
                Page.ClientScript.RegisterStartupScript(this.GetType(), "CouldNotDelete", string.Format("alert('{0}');", GetLocalResourceObject("LabelCouldNotDelete").ToString().Replace("'", "\\'")), true);

            // Reloading at the raw URL rebuilds every list from stored data.
            Response.Redirect(Request.RawUrl);

        }

        /// <summary>
        /// Keeps the ID text from grid cell 2 in session under CopyDocumentID, then reloads the
        /// page.
        /// </summary>
        protected void RadGridDocumentList_CopyCommand(object source, Telerik.Web.UI.GridCommandEventArgs e)
        {
            string strDocumentID = e.Item.Cells[2].Text;
            Session["CopyDocumentID"] = strDocumentID;

            Response.Redirect(Request.RawUrl);
        }

        /// <summary>
        /// Only MoveUp and MoveDown are handled here; any other command name is ignored.
        /// </summary>
        protected void RadGridDocumentList_ItemCommand(object source, Telerik.Web.UI.GridCommandEventArgs e)
        {
            switch (e.CommandName)
            {
                case "MoveUp":
                    MoveDocument(DirectionUp, e.CommandArgument.ToString());
                    break;
                case "MoveDown":
                    MoveDocument(DirectionDown, e.CommandArgument.ToString());
                    break;
            }
        }

        /// <summary>
        /// The argument is "projectID|documentID", as built during grid row binding; for example
        /// "7|42" moves document 42 in project 7.
        /// </summary>
        private void MoveDocument(int iDirection, string strCommandArgument)
        {
            string[] strArguments = strCommandArgument.Split(new char[] { '|' });
            int iProjectID = Convert.ToInt32(strArguments[0]);
            int iDocumentID = Convert.ToInt32(strArguments[1]);

            Documents oDocuments = new Documents(iProjectID, UserID, true);

            switch (iDirection)
            {
                case DirectionUp:
                    oDocuments.OrderUp(iDocumentID);
                    break;
                case DirectionDown:
                    oDocuments.OrderDown(iDocumentID);
                    break;
            }

            // Rebinds with the project ID from the argument so the new order shows without a
            // redirect.
            BindDocumentList(iProjectID);
        }


        /// <summary>
        /// Picks ValidateOption flags from whether the project is a template, its approval status
        /// and whether the user is a vendor, and returns the first error GetValidation reports.
        /// Every branch sets SelectedVendorUnitID on the document before validating, and that value
        /// is left on the document afterwards.
        /// </summary>
        private ValidateError ValidateIncomplete(Document oDocument)
        {
             
            // Starts as the enum value 0; statuses the switch does not list, and the non-vendor
            // case under tendering, return this value unchanged.
            ValidateError eValidationError = 0;
            User oCurrentUser = new User(UserID, "");

            // Template projects are checked for Complete only, against the current user's business
            // unit.
            if (Project.isTemplate(oDocument.ProjectID))
            {
                oDocument.SelectedVendorUnitID = oCurrentUser.BusinessUnit.ID;

                eValidationError = oDocument.GetValidation(BeldeRen.ValidateOption.Complete);
                if (eValidationError != ValidateError.NoError)
                    return eValidationError;
            }
            else
            {
                switch (Project.GetApprovalStatus(oDocument.ProjectID))
                {

                    // These three statuses check Complete and NotExcluded for the user's own unit.
                    case BeldeRen.ApprovalStatus.Preparing:
                    case BeldeRen.ApprovalStatus.Finalized:
                    case BeldeRen.ApprovalStatus.Cancelled:

                        oDocument.SelectedVendorUnitID = oCurrentUser.BusinessUnit.ID;

                        eValidationError = oDocument.GetValidation(BeldeRen.ValidateOption.Complete | BeldeRen.ValidateOption.NotExcluded);
                        if (eValidationError != ValidateError.NoError)
                            return eValidationError;

                        break;

                    // In these statuses only vendors are checked, for Received and NotExcluded;
                    // other users return at once with the initial value.
                    case BeldeRen.ApprovalStatus.Tendering:
                    case BeldeRen.ApprovalStatus.Evaluation:
                    case BeldeRen.ApprovalStatus.Discarded:

                        oDocument.SelectedVendorUnitID = oCurrentUser.BusinessUnit.ID;

                        if (oCurrentUser.isVendor)
                        {
                            eValidationError = oDocument.GetValidation(BeldeRen.ValidateOption.Received | BeldeRen.ValidateOption.NotExcluded);
                            if (eValidationError != ValidateError.NoError)
                                return eValidationError;
                        }
                        else
                            return eValidationError;

                        break;
                    // Vendors are checked for their own unit; other users are checked against each
                    // shortlisted vendor unit in turn.
                    case BeldeRen.ApprovalStatus.Vendor_Approval:
                    case BeldeRen.ApprovalStatus.Purchaser_Awarded:
                        
                        
                        if (oCurrentUser.isVendor)
                        {
                            oDocument.SelectedVendorUnitID = oCurrentUser.BusinessUnit.ID;

                            eValidationError = oDocument.GetValidation(BeldeRen.ValidateOption.Complete | BeldeRen.ValidateOption.Submitted | BeldeRen.ValidateOption.NotExcluded);

                            if (eValidationError != ValidateError.NoError)
                                return eValidationError;
                        }
                        else
                        {
                            
                            // If no vendor is shortlisted the loop below does not run and the
                            // result stays as it was before the switch.
                            UnitProjectLinkList opriLink = new UnitProjectLinkList(UserID, oDocument.ProjectID, false);
                            opriLink.LoadShortlistedVendorUnitsByProject();

                            foreach (UnitProjectLink oPRILink in opriLink)
                            {
                                // Overwritten on each pass, so after a clean loop the document
                                // keeps the last shortlisted unit.
                                oDocument.SelectedVendorUnitID = oPRILink.UnitID;

                                // Stops at the first shortlisted unit that fails, so later units
                                // are not checked.
                                eValidationError = oDocument.GetValidation(BeldeRen.ValidateOption.Received | BeldeRen.ValidateOption.Submitted | BeldeRen.ValidateOption.NotExcluded);
                                if (eValidationError != ValidateError.NoError)
                                    return eValidationError;

                            }
                        }

                        break;
                    case BeldeRen.ApprovalStatus.Awarded:
                    case BeldeRen.ApprovalStatus.Ordered:
                    case BeldeRen.ApprovalStatus.Archived:

                        // These statuses validate against the project's awarded vendor rather than
                        // the user's unit.
                        oDocument.SelectedVendorUnitID = Project.GetAwardedVendorID(oDocument.ProjectID);

                        // The single & evaluates both sides, so isTPIUser is called even for
                        // non-vendors. Vendors who are not TPI users get the Feedback check;
                        // everyone else gets ShortlistedAndAwardedVendor.
                        if (oCurrentUser.isVendor & !User.isTPIUser(UserID, oDocument.ProjectID))
                        {
                            eValidationError = oDocument.GetValidation(BeldeRen.ValidateOption.Complete | BeldeRen.ValidateOption.NotExcluded | BeldeRen.ValidateOption.Feedback);
                            if (eValidationError != ValidateError.NoError)
                                return eValidationError;
                        }
                        else
                        {
                            eValidationError = oDocument.GetValidation(BeldeRen.ValidateOption.Complete | BeldeRen.ValidateOption.NotExcluded | BeldeRen.ValidateOption.ShortlistedAndAwardedVendor);
                            if (eValidationError != ValidateError.NoError)
                                return eValidationError;
                        }

                        break;


                }
            }


            return eValidationError;
            
        }
        
        /// <summary>
        /// Returns true when correspondence for the document is not done, which the caller shows as
        /// an unread-mail icon. Vendor users are checked for their own unit, others with unit 0;
        /// this replaces any unit that ValidateIncomplete left on the document.
        /// </summary>
        private bool ValidateUnreadEmail(Document oDoc)
        {
            if (User.isVendorUser(UserID))
                oDoc.SelectedVendorUnitID = User.GetUnitID(UserID);
            else
                oDoc.SelectedVendorUnitID = 0;

            if (!oDoc.ValidateCorrespondenceDone(UserID))
                return true;

            return false;
        }

        /// <summary>
        /// Sets up one grid row per document. The document and its project are reloaded by ID for
        /// each row.
        /// </summary>
        protected void RadGridDocumentList_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
        {
            if (e.Item.ItemType == Telerik.Web.UI.GridItemType.AlternatingItem || e.Item.ItemType == Telerik.Web.UI.GridItemType.Item || e.Item.ItemType == Telerik.Web.UI.GridItemType.SelectedItem)
            {

                Document oDoc = new Document((int)DataBinder.Eval(e.Item.DataItem, "ID"), UserID);
                oDoc.LanguageContextID = Convert.ToInt32(LanguageID.Value);  //<---- must pass correct language ID.
                Project oPrj = new Project(oDoc.ProjectID, UserID);
          
                // Documents of type 4 are never displayed.
                if (oDoc.TypeID != 4)
                {
                    // A row shows if the user has Read permission on the type, if UserID is 1, or
                    // if the project is read-only; otherwise it is hidden.
                    if (RoleManager.IsEnable(UserID, oPrj.ID, oDoc.TypeID, Permisson.Read) || UserID == 1 || oPrj.Status == ProjectStatusType.Read_Only)
                    {

                        Image imgEmails = (Image)e.Item.FindControl("ImageEmail");
                        imgEmails.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/mail24.gif", Page.Theme);

                        Image imgCopyDocument = (Image)e.Item.FindControl("ImageButtonCopyDocument");
                        imgCopyDocument.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/Copy24.gif", Page.Theme);

                        TextBox txtPercent = (TextBox)e.Item.FindControl("txtPercent");

                        LinkButton btnUpdate = (LinkButton)e.Item.FindControl("btnUpdate");
                        // The update link is optional in the template; when present it sends the
                        // document ID and the client ID of its percent box to AjaxRequestUpdate.
                        if (btnUpdate != null)
                            btnUpdate.Attributes.Add("onclick", string.Format("return AjaxRequestUpdate('{0}', '{1}');", oDoc.ID, txtPercent.ClientID));


                        Image imgIncomplete = (Image)e.Item.FindControl("ImageIncomplete");
                        imgIncomplete.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/YelowAlert24.gif", Page.Theme);


                        // Must run before ValidateUnreadEmail, because both set
                        // SelectedVendorUnitID on the same document and the unread check needs its
                        // own value in place last.
                        ValidateError eIncompleteError = ValidateIncomplete(oDoc);

                        // Unread Check
                        if (ValidateUnreadEmail(oDoc))
                        {
                            imgEmails.Visible = true;
                            imgEmails.ToolTip = GetValidationText(ValidateError.UnreadEmail);
                        }
                        else
                            imgEmails.Visible = false;

                        // Incomplete check
                        if (eIncompleteError != ValidateError.NoError)
                        {
                            imgIncomplete.Visible = true;
                            imgIncomplete.ToolTip = GetValidationText(eIncompleteError);
                        }
                        else
                            imgIncomplete.Visible = false;

                        // The percent is shown with the current culture, and the key filter gets
                        // that culture's decimal separator, so the client accepts the same
                        // separator the server's Convert.ToDecimal will parse.
                        txtPercent.Text = oDoc.CompletedPercent.ToString();
                        txtPercent.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));

                        e.Item.Visible = true;

                        HyperLink hlOpenDocument = (HyperLink)e.Item.FindControl("HyperLinkOpenDocument");

                        if (hlOpenDocument != null)
                        {
                            // The name is HTML-encoded before it is used as link text.
                            hlOpenDocument.Text = HttpUtility.HtmlEncode(oDoc.Name);


                            // In a read-only project the link is always enabled; otherwise it
                            // follows Read permission on the document type.
                            if (oPrj.Status == ProjectStatusType.Read_Only)
                            {
                                hlOpenDocument.Enabled = true;
                            }
                            else
                            {
                                hlOpenDocument.Enabled = RoleManager.IsEnable(UserID, oPrj.ID, oDoc.TypeID, Permisson.Read);
		                    }
                                

                            // Type 9 opens through its executive summary entry and type 5 through
                            // ShowRecommendedSpares; every other type uses ShowDocument. In each
                            // case the click script is attached only when the link is enabled.
                            if (oDoc.TypeID == 9)
                            {

                                ExecSummaries oExecSummaries = new ExecSummaries(oPrj.ID, UserID, true);
                                // The summary is looked up by the document ID, and its own ID, not
                                // the document's, is passed to the script.
                                BeldeRen.ExecSummary oExecSummary = oExecSummaries.LoadByHeading(oDoc.ID);

                                if (hlOpenDocument.Enabled)
                                {
                                    hlOpenDocument.Attributes.Add("onClick", string.Format("JavaScript:return ShowExecSummary({0},{1});", oPrj.ID, oExecSummary.ID));
                                }
                            }
                            else if (oDoc.TypeID == 5)
                            {

                                if (hlOpenDocument.Enabled)
                                {
                                    hlOpenDocument.Attributes.Add("onClick", string.Format("JavaScript:return ShowRecommendedSpares({0},{1});", oPrj.ID, oDoc.ID));
                                }

                            }
                            else
                            {
                                if (hlOpenDocument.Enabled)
                                {
                                    hlOpenDocument.Attributes.Add("onClick", string.Format("JavaScript:return ShowDocument({0},{1});", oPrj.ID, oDoc.ID));
                                }
                            }
                        }

                        // Edit is hidden for vendor users and in read-only projects; otherwise it
                        // is enabled by Update permission, and only an enabled button gets the
                        // EditDocument script.
                        ImageButton ibtEdit = (ImageButton)e.Item.FindControl("ImageButtonEdit");

                        if (ibtEdit != null)
                        {
                            if (!User.isVendorUser(UserID))
                                ibtEdit.Visible = true;
                            else
                                ibtEdit.Visible = false;

                            if (oPrj.Status == ProjectStatusType.Read_Only)
                            {
                                ibtEdit.Visible = false;
                            }
                            else
                            {
                                ibtEdit.Enabled = RoleManager.IsEnable(UserID, oPrj.ID, oDoc.TypeID, Permisson.Update);
                            }

                            if (ibtEdit.Enabled)
                            {
                                ibtEdit.Attributes.Add("onClick", string.Format("JavaScript:return EditDocument('{0}',{1}, {2});", Session.SessionID, oPrj.ID, oDoc.ID));
                            }
                        }


                        ImageButton ibtMoveUp = (ImageButton)e.Item.FindControl("ImageButtonMoveUp");
                        ImageButton ibtMoveDown = (ImageButton)e.Item.FindControl("ImageButtonMoveDown");
                        ImageButton ibCopyDoc = (ImageButton)e.Item.FindControl("ImageButtonCopyDocument");

                        if (ibCopyDoc != null && ibtMoveUp != null && ibtMoveDown != null)
                        {

                            // Both move buttons carry "projectID|documentID" for MoveDocument to
                            // split.
                            ibtMoveUp.CommandArgument = string.Format("{0}|{1}", oPrj.ID, oDoc.ID);
                            ibtMoveDown.CommandArgument = string.Format("{0}|{1}", oPrj.ID, oDoc.ID);

                            // This gate depends on the order of ApprovalStatus values: buttons can
                            // show before Cancelled when TAStatus is NoError, or at
                            // Vendor_Approval and any later status.
                            if ((oPrj.ApprovalStatus < BeldeRen.ApprovalStatus.Cancelled && oPrj.TAStatus == status.NoError) || oPrj.ApprovalStatus >= BeldeRen.ApprovalStatus.Vendor_Approval)
                            {
                                // Uses >= here, so any status ordered at or after Read_Only hides
                                // copy and move, whereas the link and delete checks test for
                                // Read_Only alone.
                                if (oPrj.Status >= ProjectStatusType.Read_Only)
                                {
                                    ibCopyDoc.Visible = false;
                                    ibtMoveUp.Visible = false;
                                    ibtMoveDown.Visible = false;
                                }
                                else
                                {
                                    if (!User.isVendorUser(UserID))
                                    {
                                        ibCopyDoc.Visible = true;
                                        ibtMoveDown.Visible = true;
                                        ibtMoveUp.Visible = true;
                                    }
                                    else
                                    {
                                        ibCopyDoc.Visible = false;
                                        ibtMoveDown.Visible = false;
                                        ibtMoveUp.Visible = false;
                                    }

                                    // Moving is enabled by Read permission on the Documents
                                    // function, while copying needs Update permission on this
                                    // document type.
                                    ibtMoveUp.Enabled = RoleManager.IsEnable(UserID, oPrj.ID, Function.Documents, Permisson.Read);
                                    ibtMoveDown.Enabled = RoleManager.IsEnable(UserID, oPrj.ID, Function.Documents, Permisson.Read);
                                    ibCopyDoc.Enabled = RoleManager.IsEnable(UserID, oPrj.ID, oDoc.TypeID, Permisson.Update);
                                }

                                if (ibCopyDoc.Enabled)
                                {
                                    ibCopyDoc.Attributes.Add("onClick", string.Format("JavaScript:return CopyDocument('{0}',{1}, {2});", Session.SessionID, oPrj.ID, oDoc.ID));
                                }
                            }
                            else
                            {
                                ibCopyDoc.Visible = false;
                                ibtMoveDown.Visible = false;
                                ibtMoveUp.Visible = false;
                            }
                        }


                        ImageButton ibtReminder = (ImageButton)e.Item.FindControl("ImageButtonReminder");
                        ibtReminder.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Alarm24.gif", Page.Theme);

                        // The reminder button shows only when the MailBox product feature is on.
                        if (Globals.isProductFeature(ProductFeatures.MailBox))
                            ibtReminder.Visible = true;
                        else
                            ibtReminder.Visible = false;

                        if (ibtReminder != null)
                        {
                            // Read-only and later project statuses hide the reminder; otherwise it
                            // opens ReminderUIOpen with the document and user IDs.
                            if (oPrj.Status >= ProjectStatusType.Read_Only)
                            {
                                ibtReminder.Visible = false;
                            }
                            else
                            {
                                ibtReminder.Attributes.Add("onClick", string.Format("return ReminderUIOpen({0},{1})", oDoc.ID.ToString(), UserID.ToString()));
                            }
                        }


                        ImageButton ibtDelete = (ImageButton)e.Item.FindControl("ImageButtonDelete");

                        if (ibtDelete != null)
                        {

                            // Delete uses the same approval gate as copy and move, and it is
                            // hidden for vendor users and in read-only projects.
                            if ((oPrj.ApprovalStatus < BeldeRen.ApprovalStatus.Cancelled && oPrj.TAStatus == status.NoError) || oPrj.ApprovalStatus >= BeldeRen.ApprovalStatus.Vendor_Approval)
                            {
                                if (oPrj.Status == ProjectStatusType.Read_Only)
                                {
                                    ibtDelete.Visible = false;
                                }
                                else
                                {
                                    if (!User.isVendorUser(UserID))
                                        ibtDelete.Visible = true;
                                    else
                                        ibtDelete.Visible = false;


                                    // Enabled only with Delete permission on this document type.
                                    ibtDelete.Enabled = RoleManager.IsEnable(UserID, oPrj.ID, oDoc.TypeID, Permisson.Delete);
                                }


                                if (ibtDelete.Enabled)
                                {
                                    // If the user cancels the confirm dialog the script returns
                                    // false and the delete postback does not happen.
                                    ibtDelete.Attributes.Add("onClick", string.Format("JavaScript:return confirm('{0}');", GetLocalResourceObject("LabelConfirmDelete").ToString().Replace("'", "\\'")));
                                }
                            }
                            else
                            {
                                ibtDelete.Visible = false;
                            }
                        }
                    }

                    else
                        e.Item.Display = false;
                }
                else
                    e.Item.Display = false;


            }

        }
        /// <summary>
        /// Saves every non-blank percent box across all type grids, converting the text to decimal
        /// with the current culture.
        /// </summary>
        protected void btnUpdatePercent_Click(object sender, EventArgs e)
        {
            foreach (RepeaterItem ritem in rptDocumentList.Items)
            {
                Telerik.Web.UI.RadGrid grdDocumentList = (Telerik.Web.UI.RadGrid)ritem.FindControl("RadGridDocumentList");

                foreach (Telerik.Web.UI.GridDataItem dataitem in grdDocumentList.Items)
                {
                    TextBox txtPercent = (TextBox)dataitem.FindControl("txtPercent");
                    // Blank boxes are skipped, so clearing a box leaves that document's percent
                    // unchanged.
                    if (txtPercent.Text.Trim().Length == 0)
                        continue;

                    // Reads the document ID from the grid column named ID, not from the percent
                    // box.
                    Document oDoc = new Document(Convert.ToInt32(dataitem["ID"].Text), UserID);
                    oDoc.CompletedPercent = Convert.ToDecimal(txtPercent.Text);
                }
            }
        }



    }

}
