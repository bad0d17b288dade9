/*
 * Builds a grid of a project's documents that the current user may see, with per-row view, edit,
 * copy, reminder and delete buttons and optional warning icons. Initialize filters and binds the
 * documents and saves the validate flag in a hidden field. Binding then raises ItemDataBound once
 * per row, which reloads the document, sets icons and button visibility from user roles and
 * project status, and attaches client-side script calls. The copy and delete commands post back,
 * act on the document ID read from the row, and then redirect to the same URL to reload the page.
 */
using System;
using System.Collections;
using BeldeRen.BaseClasses;
using BeldeRen;
using Telerik.Web.UI;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;

namespace SharedControls
{
    /// <summary>
    /// Displays the list of documents on project, with Edit, Copy, View Document buttons.
    /// </summary>
    public partial class DocumentList : BaseUserControl
    {
        /// <summary>
        /// Handles the Load event.
        /// Sets the grid skin and hides the no access label on first load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The skin is set on every request, postbacks included, so the grid keeps its look
            // after a reload.
            RadGridDocumentList.Skin = Skin();
            if (!Page.IsPostBack)
            {
                LabelNoAccess.Visible = false;
            }
        }
        /// <summary>
        /// Initializes the control.
        /// </summary>
        /// <param name="iProjectID">ID of project whose documents are to be displayed.</param>
        /// <param name="bShowLastUpdateField">Boolean value indicating if Last Update field is to be shown.</param>
        /// <param name="bValidate">Boolean value indicating if documents are to be validated.</param>
        public void Initialize(int iProjectID, bool bShowLastUpdateField, bool bValidate)
        {
            // The flag is stored as the text "True" or "False" in a hidden field so ItemDataBound
            // can read it back with Convert.ToBoolean. It must be set before DataBind below,
            // because binding raises ItemDataBound straight away.
            Validate.Value = bValidate.ToString();
            Documents aoDocuments = new Documents(iProjectID, UserID, true);
            
            // Documents are ordered by their SortOrder field before filtering, so the grid shows
            // them in that order.
            aoDocuments.SortField = "SortOrder";
            aoDocuments.Sort();
            
            ArrayList aoArrayList = new ArrayList();
            ProjectStatusType poStatus = Project.GetStatus(iProjectID);
            foreach (Document oDocument in aoDocuments)
            {
                // MDL documents are always left out of the list, whatever the user's rights.
                if (oDocument.TypeID != (int)DocumentTypes.MDL)
                {
                    // A document is kept if the user has view permission for its type, if UserID
                    // is 1, or if the project status is Select.
                    if (RoleManager.IsEnable(UserID, iProjectID, oDocument.TypeID, Permisson.canView) || UserID == 1 || poStatus == ProjectStatusType.Select)
                        aoArrayList.Add(oDocument);
                }
            }
            RadGridDocumentList.DataSource = aoArrayList;
            RadGridDocumentList.DataBind();

            LabelNoAccess.Visible = false;
            // The no-access label appears only when the project has documents but every one was
            // filtered out. A project with no documents shows an empty grid and no label.
            if (aoArrayList.Count == 0 && aoDocuments.Count > 0)
            {
                LabelNoAccess.Visible = true;
            }
        
            //hide last update field if needed...
            if (bShowLastUpdateField == false)
            {
                // Only hides the column. Nothing here shows it again if a later call passes true.
                RadGridDocumentList.Columns[3].Visible = false;
            }
        }

        /// <summary>
        /// Handles the CopyComand event. Copies the document whose ID is selected in grid.
        /// Stores the ID to be copied on session and reloads the page.
        /// </summary>
        protected void RadGridDocumentList_CopyCommand(object source, GridCommandEventArgs e)
        {
            // Reads the fourth cell of the clicked row as the document ID and keeps it as text.
            string strDocumentID = ((TableRow)e.Item).Cells[3].Text;
            // Stored in session so the ID survives the redirect on the next line.
            Session["CopyDocumentID"] = strDocumentID;
            // Redirecting to the raw URL reloads the page with a fresh GET, so a browser refresh
            // does not repeat the postback.
            Response.Redirect(Request.RawUrl);
        }
        /// <summary>
        /// Handles the DeleteCommand event. Removes the document whose ID is selected in grid.
        /// </summary>
        protected void RadGridDocumentList_DeleteCommand(object source, GridCommandEventArgs e)
        {
            // The project ID comes from the query string. Convert.ToInt32 gives 0 when the
            // ProjectID key is missing and throws when the value is not numeric.
            Documents aoDocuments = new Documents(Convert.ToInt32(Request.QueryString["ProjectID"]), UserID, true);
            string strDocumentID = ((TableRow)e.Item).Cells[3].Text;
            // The cell text must parse as an integer. A false return from Remove leads to the
            // alert branch.
            bool beDeleteSucces = aoDocuments.Remove(Convert.ToInt32(((TableRow)e.Item).Cells[3].Text));
            if (!beDeleteSucces)
            {
                // Single quotes in the resource text are escaped as \' so the message stays inside
                // the single-quoted JavaScript string.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "CouldNotDelete",
                    String.Format("alert('{0}');",
                         GetLocalResourceObject("AlertMSG.DeleteDocument").ToString().Replace("'", @"\'")), true);

            }
            Response.Redirect(Request.RawUrl);
        }
        /// <summary>
        /// Handles the ItemDataBound event.
        /// Programmatically adds client side events to image buttons to invoke Edit, CopyDocument, ViewDocument
        /// and Reminder pages. Image button visibility is set based on user permissions and project phase.
        /// </summary>
        protected void RadGridDocumentList_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // Only data rows are handled. Header, footer and pager rows skip all of this.
            if (e.Item.ItemType == GridItemType.Item ||
                e.Item.ItemType == GridItemType.AlternatingItem ||
                e.Item.ItemType == GridItemType.SelectedItem)
            {
                // Each row reloads its document by the bound ID, so the permission and status
                // checks below use the current database state for that row.
                Document oDoc = new Document((int)DataBinder.Eval(e.Item.DataItem, "ID"), UserID);
                int iProjectID = oDoc.ProjectID;
                ProjectStatusType poStatus = Project.GetStatus(oDoc.ProjectID);
                // Reads back the flag saved by Initialize. That call must have run earlier, or
                // Convert.ToBoolean fails on an empty value.
                bool bValidate = Convert.ToBoolean(Validate.Value);


                Image oImageEmail = (Image)e.Item.FindControl("ImageEmail");
                oImageEmail.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/mail24.gif", Page.Theme);

                Image oImageCopyDocument = (Image)e.Item.FindControl("ImageButtonCopyDocument");
                oImageCopyDocument.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/Copy24.gif", Page.Theme);

                Image oImageIncomplete = (Image)e.Item.FindControl("ImageIncomplete");
                oImageIncomplete.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/YelowAlert24.gif", Page.Theme);
               
                
                // When validation is off, the enum value zero is used and ValidateIncomplete is
                // never called.
                ValidateError voValidate = !bValidate ? 0 : ValidateIncomplete(oDoc);
                // ValidateUnreadEmail runs after ValidateIncomplete and overwrites the document's
                // SelectedVendorUnitID that ValidateIncomplete set.
                if (bValidate && ValidateUnreadEmail(oDoc))
                {
                    oImageEmail.Visible = true;
                    oImageEmail.ToolTip = GetValidationText(ValidateError.vListUnreadEmail);
                }
                else
                    oImageEmail.Visible = false;

                if (voValidate != ValidateError.NoError)
                {
                    oImageIncomplete.Visible = true;
                    oImageIncomplete.ToolTip = GetValidationText(voValidate);
                }
                else
                    oImageIncomplete.Visible = false;
                 

                e.Item.Visible = true;

                ImageButton oImageButtonView = (ImageButton)e.Item.FindControl("ImageButtonView");

                if (oImageButtonView != null)
                {
                    // In Select status the view button is forced visible and its Enabled state is
                    // left as the markup set it. Otherwise it depends on view permission.
                    if (poStatus == ProjectStatusType.Select)
                    {
                        oImageButtonView.Visible = true;
                    }
                    else
                        oImageButtonView.Enabled = RoleManager.IsEnable(UserID, iProjectID, oDoc.TypeID, Permisson.canView);


                    // LevelOfService documents open through their exec summary, found by the
                    // document ID, instead of the document itself. Both scripts are called on the
                    // object named by this control's ClientID.
                    if (oDoc.TypeID == (int)DocumentTypes.LevelOfService)
                    {

                        var oExecSummaries = new ExecSummaries(iProjectID, UserID, true);
                        BeldeRen.ExecSummary oSummary = oExecSummaries.LoadByHeading(oDoc.ID);

                        oImageButtonView.Attributes.Add("onClick", String.Format("JavaScript:return {0}.ShowExecSummary({1},{2});", this.ClientID, iProjectID, oSummary.ID));
                    }
                    else
                    {
                        oImageButtonView.Attributes.Add("onClick", String.Format("JavaScript:return {0}.ShowDocument({1},{2});", this.ClientID, iProjectID, oDoc.ID));
                    }
                
                }

                ImageButton oImageButtonEdit = (ImageButton)e.Item.FindControl("ImageButtonEdit");
                if (oImageButtonEdit != null)
                {
                    // Vendor users never see the edit button. The Select status check below can
                    // hide it for everyone else too.
                    if (!User.isVendorUser(UserID))
                    {
                        oImageButtonEdit.Visible = true;
                    }
                    else
                    {
                        oImageButtonEdit.Visible = false;

                    }

                    if (poStatus == ProjectStatusType.Select)
                    {
                        oImageButtonEdit.Visible = false;
                    }
                    else
                        oImageButtonEdit.Enabled = RoleManager.IsEnable(UserID, iProjectID, oDoc.TypeID, Permisson.canEdit);

                       
                   

                    // The edit script, which receives the session ID, project ID and document ID,
                    // is attached only while the button is enabled.
                    if (oImageButtonEdit.Enabled)
                        oImageButtonEdit.Attributes.Add("onClick", String.Format("JavaScript:return {0}.EditDocument('{1}',{2}, {3});", this.ClientID, Session.SessionID, iProjectID, oDoc.ID));
                }

                ImageButton oImageButtonCopyDocument = (ImageButton)e.Item.FindControl("ImageButtonCopyDocument");
                oImageButtonCopyDocument.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/Copy24.gif", Page.Theme);
                if (oImageButtonCopyDocument != null)
                {
                    // Depends on the ordering of ProjectStatusType: Pricing and every later status
                    // hide the copy button.
                    if (poStatus >= ProjectStatusType.Pricing)
                    {
                        oImageButtonCopyDocument.Visible = false;
                    }
                    else
                    {

                        if (!User.isVendorUser(UserID))
                        {
                            oImageButtonCopyDocument.Visible = true;
                        }
                        else
                            oImageButtonCopyDocument.Visible = false;

                        // The copy button is enabled only for users with edit permission on this
                        // document type, the same right that enables the edit button.
                        oImageButtonCopyDocument.Enabled = RoleManager.IsEnable(UserID, iProjectID, oDoc.TypeID, Permisson.canEdit);

                    }

                    if (oImageButtonCopyDocument.Enabled)
                        oImageButtonCopyDocument.Attributes.Add("onClick", String.Format("JavaScript:return {0}.CopyDocument('{1}',{2}, {3});", this.ClientID, Session.SessionID, iProjectID, oDoc.ID));
                }

                ImageButton oImageButtonReminder = (ImageButton)e.Item.FindControl("ImageButtonReminder");
                oImageButtonReminder.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Alarm24.gif", Page.Theme);
                // The reminder button appears only when the ToolboxReminder product feature is on.
                // The status check below can still hide it.
                if (BeldeRen.Utils.Globals.isProductFeature(BeldeRen.Utils.ProductFeatures.ToolboxReminder))
                    oImageButtonReminder.Visible = true;
                else
                    oImageButtonReminder.Visible = false;
                if (oImageButtonReminder != null)
                {
                    // From Pricing onward the reminder is hidden and no script is attached. Before
                    // that, the document ID and user ID are passed to ReminderUIOpen.
                    if (poStatus >= ProjectStatusType.Pricing)
                    {
                        oImageButtonReminder.Visible = false;
                    }
                    else
                        oImageButtonReminder.Attributes.Add("onClick", String.Format("JavaScript:return {0}.ReminderUIOpen({1},{2})", this.ClientID, oDoc.ID.ToString(), UserID.ToString()));
                }

                ImageButton oImageButtonDelete = (ImageButton)e.Item.FindControl("ImageButtonDelete");
                if (oImageButtonDelete != null)
                {
                    // Delete is hidden once the approval status reaches BudgetRequest or later, or
                    // when the project status is Select.
                    if (Project.GetApprovalStatus(iProjectID) >= BeldeRen.ApprovalStatus.BudgetRequest || poStatus == ProjectStatusType.Select)
                    {
                        oImageButtonDelete.Visible = false;
                    }
                    else
                    {
                        if (!User.isVendorUser(UserID))
                        {
                            oImageButtonDelete.Visible = true;
                        }

                        else
                            oImageButtonDelete.Visible = false;

                        oImageButtonDelete.Enabled = RoleManager.IsEnable(UserID, iProjectID, oDoc.TypeID, Permisson.canDelete);
                    }

                    // A false answer in the browser's confirm dialog cancels the postback, so
                    // DeleteCommand does not run.
                    if (oImageButtonDelete.Enabled)
                        oImageButtonDelete.Attributes.Add("onClick", String.Format("JavaScript:return confirm('{0}');", GetLocalResourceObject("ConfirmMSG").ToString()));
                }



            }
        }

        /// <summary>
        /// Validate unread email
        /// </summary>
        private bool ValidateUnreadEmail(Document oDoc)
        {
            // For vendor users the check uses their own unit. For all other users the unit is set
            // to 0 before the correspondence check.
            if (User.isVendorUser(UserID))
            {
                oDoc.SelectedVendorUnitID = User.GetUnitID(UserID);
            }
            else
            {
                oDoc.SelectedVendorUnitID = 0;
            }
            // Returns true when correspondence is not done, which shows the mail icon.
            if (!oDoc.ValidateCorrespondenceDone(UserID))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Validates if any information is incomplete for given document record.
        /// Gets validation errors based on project status and user type.
        /// </summary>
        /// <param name="oDocument">Document object</param>
        /// <returns>Validation reason if incomplete else NoError.</returns>
        private ValidateError ValidateIncomplete(Document oDocument)
        {
            ValidateError voValidateError = ValidateError.NoError;
            var oUser = new User(UserID);
            // Template projects always use the preselection check, run against the user's business
            // unit, whatever the approval status.
            if (Project.isTemplate(oDocument.ProjectID))
            {
                oDocument.SelectedVendorUnitID = oUser.BusinessUnit.ID;
                voValidateError = oDocument.GetValidation(ValidateOption.vvalDocumentsListPreselection);
                if (voValidateError != ValidateError.NoError)
                    return voValidateError;
            }
            else
            {
                // Each approval phase picks a validation option and the vendor unit to check
                // against. An approval status not listed here falls through to NoError.
                switch (Project.GetApprovalStatus(oDocument.ProjectID))
                {
                    case BeldeRen.ApprovalStatus.siteassess:
                    case BeldeRen.ApprovalStatus.widesearch:
                    case BeldeRen.ApprovalStatus.narrowsearch:
                    case BeldeRen.ApprovalStatus.negotiating:
                        // In these early phases only non-vendor users with access to the project
                        // are checked. Vendors and users without access always get NoError.
                        if (oUser.isVendor == false)
                        {
                            if (Project.HasAccess(oUser.ID, oDocument.ProjectID))
                            {
                                oDocument.SelectedVendorUnitID = oUser.BusinessUnit.ID;
                                voValidateError = oDocument.GetValidation(ValidateOption.vvalDocumentsListSMN);
                                if (voValidateError != ValidateError.NoError)
                                    return voValidateError;
                            }
                            else
                                return ValidateError.NoError;
                        }
                        else
                            return ValidateError.NoError;
                        break;
                    case BeldeRen.ApprovalStatus.RFP:
                    case BeldeRen.ApprovalStatus.APA:
                    case BeldeRen.ApprovalStatus.FeeRequest:
                        oDocument.SelectedVendorUnitID = oUser.BusinessUnit.ID;
                        // In these phases non-vendors return at once with NoError. Only vendors
                        // with access are checked against PreRFP, using their own unit.
                        if (oUser.isVendor == false)
                        {
                            return voValidateError;
                        }
                        else
                        {
                            if (Project.HasAccess(oUser.ID, oDocument.ProjectID))
                            {
                                voValidateError = oDocument.GetValidation(ValidateOption.vvalDocumentsListPreRFP);
                                if (voValidateError != ValidateError.NoError)
                                    return voValidateError;
                            }
                            else
                                return ValidateError.NoError;
                        }
                        break;
                    case BeldeRen.ApprovalStatus.FeeApproval:
                    case BeldeRen.ApprovalStatus.shortlisted:
                        if (oUser.isVendor)
                        {
                            if (Project.HasAccess(oUser.ID, oDocument.ProjectID))
                            {
                                oDocument.SelectedVendorUnitID = oUser.BusinessUnit.ID;
                                voValidateError = oDocument.GetValidation(ValidateOption.vvalDocumentsListFeeApproval);
                                if (voValidateError != ValidateError.NoError)
                                    return voValidateError;
                            }
                            else
                                return ValidateError.NoError;
                        }

                        else
                        {
                            // Non-vendors are checked against each shortlisted vendor unit in
                            // turn, and the first error found is returned. For example, with units
                            // 5 and 9, an error for 5 is returned without checking 9. An empty
                            // shortlist gives NoError.
                            UnitProjectLinkList oUnitProjectLinkList = new UnitProjectLinkList(UserID, oDocument.ProjectID, false);
                            oUnitProjectLinkList.LoadShortlistedVendorUnitsByProject();
                            foreach (UnitProjectLink oUnitProjectLink in oUnitProjectLinkList)
                            {
                                oDocument.SelectedVendorUnitID = oUnitProjectLink.UnitID;
                                voValidateError = oDocument.GetValidation(ValidateOption.vvalDocumentsListShortlisted);
                                if (voValidateError != ValidateError.NoError)
                                    return voValidateError;
                            }
                        }
                        break;
                    case BeldeRen.ApprovalStatus.awarded:
                        // The awarded vendor's unit is used for every user in this phase, vendor
                        // or not.
                        oDocument.SelectedVendorUnitID = Project.GetAwardedVendorID(oDocument.ProjectID);
                        // Only vendor users who are not TPI users for this project need access and
                        // get the Awarded check. Everyone else, TPI users included, gets the
                        // AwardedPM check.
                        if (oUser.isVendor == true && User.isTPIUser(UserID, oDocument.ProjectID) == false)
                        {
                            if (Project.HasAccess(oUser.ID, oDocument.ProjectID))
                            {
                                voValidateError = oDocument.GetValidation(ValidateOption.vvalDocumentsListAwarded);
                                if (voValidateError != ValidateError.NoError)
                                    return voValidateError;
                            }
                            else
                                return ValidateError.NoError;

                        }
                        else
                        {
                            voValidateError = oDocument.GetValidation(ValidateOption.vvalDocumentsListAwardedPM);
                            if (voValidateError != ValidateError.NoError)
                                return voValidateError;
                        }
                        break;
                }


            }

            return voValidateError;
        }
    }
}
