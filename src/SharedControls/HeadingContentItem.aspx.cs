/*
 * Renders one paragraph (clause) of a heading inside a project as an ASP.NET user control, and
 * lets the user select, edit, reorder, remove, price, mark as read and accept revisions of that
 * paragraph. Initialize stores the heading, paragraph-detail, vendor, project and module ids in
 * hidden fields and then calls BindContent. BindContent and every postback handler read those ids
 * back and reload the business objects rather than keeping them in fields. The editor, history and
 * pricing child controls report back through handlers that rebind parts of the view. Changes are
 * passed on to the hosting page through the ChangeEventArgs events, which let it refresh the
 * surrounding list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BeldeRen;
using BeldeRen.Utils;

namespace SharedControls
{
    public class HeadingContentItem : BaseUserControl
    {
        /// <summary>
        /// Server controls declared in the markup. Rows and panels are shown or hidden by
        /// BindContent and the click handlers, never removed, so each postback can toggle them
        /// again.
        /// </summary>
        protected Panel PanelReadOnly;
        protected HtmlTableRow RowSelectOptions;
        protected HtmlTableCell td1;
        protected CheckBox SelectionBox;
        protected RadioButton SelectionRadio;
        protected HtmlTableRow RowParagraphDetailName;
        protected HtmlTableCell TR1C1;
        protected Label lblDetailName;
        protected HtmlTableRow RowLibraryGroup;
        protected HtmlTableCell TR2C1;
        protected Label lblLibGrpLabel;
        protected HtmlTableCell TR2C2;
        protected Label lblLibGrpName;
        protected HtmlTableRow RowParagraphType;
        protected HtmlTableCell TR3C1;
        protected Label lblParTypeLabel;
        protected HtmlTableCell TR3C2;
        protected Label lblParTypeName;
        protected HtmlTableRow RowParagraphName;
        protected HtmlTableCell TR4C1;
        protected Label lblParNameLabel;
        protected HtmlTableCell TR4C2;
        protected Label lblParName;
        protected HtmlTableRow RowEditButtons;
        protected HtmlTableCell TR6C1;
        protected ImageButton imgEdit;
        protected ImageButton imgMoveUp;
        protected ImageButton imgMoveDown;
        protected ImageButton imgRemove;
        protected ImageButton imgHistory;
        protected HtmlTableRow TRCheckRead;
        protected HtmlTableCell Td2;
        protected CheckBox ckRead;
        protected Label lblRead;
        protected HtmlTableRow RowDetailHTML;
        protected CheckBox CheckBoxIsPricedItem;
        protected Panel PanelUnitPriceSetting;
        /// <summary>
        /// Child control for unit prices. BindPricingQuotation and
        /// CheckBoxIsPricedItem_CheckedChanged initialize it, and its ItemUpdated event is relayed
        /// here as ItemSaved.
        /// </summary>
        protected HeadingUnitContentPrice HeadingUnitContentPrice1;
        protected Panel PanelAttachments;
        protected Label lblAttachments;
        protected DataGrid dgHyperlinks;
        protected Label lblClauseContens;
        protected HtmlTableRow RowEditor;
        /// <summary>
        /// Inline editor opened by imgEdit_Click. Its ItemClosed, ItemSaved and ContentAdded events
        /// return control to this item.
        /// </summary>
        protected HeadingSetting HeadingSetting1;
        protected HtmlTableRow RowHistory;
        /// <summary>
        /// History viewer opened by imgHistory_Click. A rollback in it triggers a full BindContent.
        /// </summary>
        protected ParagraphDetailHistory ParagraphDetailHistory1;
        protected Panel PanelRevisions;
        protected Label lblRevisionText;
        protected CheckBox ckAcceptRevision;
        protected LinkButton btnShowRevision;
        protected HtmlTableRow RowHr;
        /// <summary>
        /// Hidden inputs carry the ids between postbacks because the handlers rebuild every object
        /// from them. Convert.ToInt32 throws FormatException on an empty value, so Initialize must
        /// have run in an earlier request before any handler fires.
        /// </summary>
        protected HtmlInputHidden hdSelectedVendorID;
        protected HtmlInputHidden hdHeadingID;
        /// <summary>
        /// Initialize does not set hdFrom or hdiNspectionMobile, so BindContent uses whatever value
        /// they already hold. Convert.ToBoolean on hdiNspectionMobile accepts only "True" or
        /// "False" in any case.
        /// </summary>
        protected HtmlInputHidden hdFrom;
        protected HtmlInputHidden hdiNspectionMobile;
        protected HtmlInputHidden hdProjectID;
        protected HtmlInputHidden hdParagraphDetailID;
        protected HtmlInputHidden hdModuleType;
        protected HtmlInputHidden hdImagePath;

        /// <summary>
        /// Raised toward the hosting page after this item changes persisted data or its display, so
        /// the page can rebind. Each event is fired through the matching protected virtual On
        /// method below.
        /// </summary>
        public event OnChangeEventHandler AcceptClicked;
        public event OnChangeEventHandler ItemSelected;
        public event OnChangeEventHandler ItemSaved;
        public event OnChangeEventHandler ItemClosed;
        public event OnChangeEventHandler ItemDeleted;
        public event OnChangeEventHandler ItemMoved;
        public event OnChangeEventHandler ContentAdded;
        protected void Page_Load(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// A rollback changes the stored detail text, so the whole item is rebound rather than just
        /// the history row.
        /// </summary>
        protected void ParagraphDetailHistory1_HistoryRollback(object sender, ChangeEventArgs e)
        {
            BindContent();
        }
        /// <summary>
        /// Relays the editor's ContentAdded as this control's own event with a fresh, empty
        /// argument.
        /// </summary>
        protected void HeadingSetting1_ContentAdded(object sender, ChangeEventArgs e)
        {
            OnContentAdded(new ChangeEventArgs());
        }

        /// <summary>
        /// A price change is reported to the host as a save so the page can refresh totals or
        /// content the same way as after an edit.
        /// </summary>
        protected void HeadingUnitContentPrice1_ItemUpdated(object sender, ChangeEventArgs e)
        {
            OnItemSaved(new ChangeEventArgs());
        }

        /// <summary>
        /// Must be called before any postback handler can run, since it writes every id that the
        /// handlers later parse. Product is stored as its integer value so imgEdit_Click can cast
        /// it back to ModuleType.
        /// </summary>
        public void Initialize(int iHeadingID, int iParagraphDetailID, int iSelectedVendorID, int iProjectID, ModuleType Product)
        {
            hdModuleType.Value = ((Int32)Product).ToString();
            // Icon base path depends on the page theme. Every icon URL below is built by appending
            // a file name to this value.
            hdImagePath.Value = string.Format("~/App_Themes/{0}/img/icons/treeicons/", Page.Theme);
            hdParagraphDetailID.Value = iParagraphDetailID.ToString();
            hdProjectID.Value = iProjectID.ToString();
            hdSelectedVendorID.Value = iSelectedVendorID.ToString();
            hdHeadingID.Value = iHeadingID.ToString();




            // Labels and tooltips come from the control's local resource file. ToString would
            // throw if a key were missing, because GetLocalResourceObject returns null.
            lblLibGrpLabel.Text = GetLocalResourceObject("lblLibGrpLabel").ToString();
            lblParTypeLabel.Text = GetLocalResourceObject("lblParTypeLabel").ToString();
            lblParNameLabel.Text = GetLocalResourceObject("lblParNameLabel").ToString();
            imgEdit.ToolTip = GetLocalResourceObject("imgEdit").ToString();
            imgMoveUp.ToolTip = GetLocalResourceObject("imgMoveUp").ToString();
            imgMoveDown.ToolTip = GetLocalResourceObject("imgMoveDown").ToString();
            imgRemove.ToolTip = GetLocalResourceObject("imgRemove").ToString();
            imgHistory.ToolTip = GetLocalResourceObject("imgHistory").ToString();
            lblRead.Text = GetLocalResourceObject("lblRead").ToString();

            // Binding happens last, after all ids are stored, because BindContent reads them back
            // from the hidden fields.
            BindContent();

        }
        /// <summary>
        /// Marks the paragraph as read by adding a history record, then disables the checkbox and
        /// switches the edit icon to the EditBtn24 variant. The same state appears in BindContent
        /// when history already exists. The detail id is parsed from the checkbox's Text.
        /// </summary>
        protected void ckRead_CheckedChanged(object sender, System.EventArgs e)
        {
            ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(this.ckRead.Text), "", this.UserID);
            oParagraphDetail.AddToHistory();
            oParagraphDetail.UpDateTime=Globals.TimeZoneOffSet;
            this.ckRead.Enabled = false;
            imgEdit.ImageUrl = string.Format("{0}EditBtn24.gif", hdImagePath.Value);
            oParagraphDetail.UpdateUserID = this.UserID;
            OnAcceptClicked(new ChangeEventArgs());
        }
        /// <summary>
        /// For the current user's unit, flags every revision of the paragraph detail whose VendorID
        /// equals the user's UnitID as Accepted. The revision panel is then redrawn and the host is
        /// told through AcceptClicked.
        /// </summary>
        protected void ckAcceptRevision_CheckedChanged(object sender, System.EventArgs e)
        {
            CheckBox oCheckBox= (CheckBox)sender;
            ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(oCheckBox.Text), "", this.UserID);
            User oUser = new User(UserID,"");
            
            foreach (Revision oItem in oParagraphDetail.Revisions)
            { 
                if (oItem.VendorID == oUser.UnitID)
                {
                           oItem.Accepted=true;
                }
            }
                     
          // SetRevision compares revisions against hdSelectedVendorID, not against the current
          // user's unit, so the panel reflects the vendor selected on the page.
          SetRevision(UserID, oParagraphDetail);
            OnAcceptClicked(new ChangeEventArgs());

        }
        /// <summary>
        /// True as soon as at least one history row exists for the detail's TrackID. Any save or
        /// read-acknowledgement that adds history therefore counts as "read".
        /// </summary>
        private bool GetReadCheckBoxChecked(ParagraphDetail oParagraphDetail)
        {
            ParagraphDetailHistories oParagraphDetailHistories = new ParagraphDetailHistories();
            oParagraphDetailHistories.Load(oParagraphDetail.TrackID);
            if (oParagraphDetailHistories.Count > 0)
                    return true;

            return false;

        }
        /// <summary>
        /// Decides whether the read checkbox can be clicked. User id 1 always can. Otherwise the
        /// user needs Write on the heading, and then either the paragraph is Editable or the user
        /// is not limited to editable items. Example: write access, paragraph not editable,
        /// editable-items-only true gives false.
        /// </summary>
        private bool GetReadCheckBoxEnabled(Paragraph oParagraph )
        {
            if (this.UserID == 1)
                return true;
            else if (RoleManager.IsEnable(this.UserID, Convert.ToInt32(hdHeadingID.Value), Permisson.Write))
            {
                if (oParagraph.Editable)
                    return true;
                else if (RoleManager.EditableItemsOnlyPermission(this.UserID, Convert.ToInt32(hdHeadingID.Value)) == false)
                    return true;
                else
                    return false;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// The row shows only for a non-master project whose approval status is below Approved,
        /// with an editable paragraph that has no history yet. Once history exists, the row
        /// disappears instead of showing a checked box.
        /// </summary>
        private bool GetReadCheckBoxVisibility(Project oProject, ParagraphDetail oParagraphDetail, Paragraph oParagraph)
        {
            if (oProject.isMaster == false && oProject.ApprovalStatus < BeldeRen.ApprovalStatus.Approved && oParagraph.Editable)
            {
                if (GetReadCheckBoxChecked(oParagraphDetail))
                    return false;
                else
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Same rule as GetReadCheckBoxEnabled for ordinary projects. On a master project, write
        /// access to the heading is not enough: the user must also hold Write on either the
        /// Standard_Paragraph_Maintenance or the Standard_Paragraph_Approval group function.
        /// </summary>
        private bool GetEditButtonEnable(Project oProject, bool bEditable)
        {
            if (this.UserID == 1)
                return true;
            else if(RoleManager.IsEnable(this.UserID, Convert.ToInt32(hdHeadingID.Value), Permisson.Write))
            {
                if(oProject.isMaster)
                {
                    if(GroupManager.IsEnable(UserID,Function.Standard_Paragraph_Maintenance, Permisson.Write) ||  GroupManager.IsEnable(UserID,Function.Standard_Paragraph_Approval, Permisson.Write))
                        return true;
                    else
                        return false;
                }
                else
                {
                    if (bEditable)
                        return true;
                    else if (RoleManager.EditableItemsOnlyPermission(this.UserID, Convert.ToInt32(hdHeadingID.Value)) == false)
                        return true;
                    else
                        return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Controls whether the detail rows and edit buttons appear at all. Vendors never get them.
        /// Master projects follow the ShowEditContent session flag alone. Other projects also need
        /// either approval below Submitted with a Draft TA status, or approval at Released or
        /// beyond.
        /// </summary>
        private bool GetShowEditPanel(User oUser, Project oProject)
        {
            if (oUser.isVendor == false)
            {
                if (oProject.isMaster)
                {
                    if (Session["ShowEditContent"]!=null  && Convert.ToBoolean(Session["ShowEditContent"]))
                        return true;
                    else
                        return false;
                }
                else
                {
                    if (
                       (oProject.ApprovalStatus < BeldeRen.ApprovalStatus.Submitted && oProject.TAStatus == status.Draft)
                       ||
                       (oProject.ApprovalStatus >= BeldeRen.ApprovalStatus.Released)
                       )
                    {
                        // With no selected vendor in session, the session flag decides. With a
                        // selected vendor that BusinessUnit.isUnsuccessful reports for this
                        // project, the panel stays hidden whatever the flag says.
                        if (Session["SelectedVendorID"] == null)
                            return Session["ShowEditContent"] != null && Convert.ToBoolean(Session["ShowEditContent"]);
                        else

                            if (BusinessUnit.isUnsuccessful(oProject.ID, Convert.ToInt32(Session["SelectedVendorID"])))
                                return false;
                            else
                                return Session["ShowEditContent"] != null && Convert.ToBoolean(Session["ShowEditContent"]);
                    }
                    else
                        return false;
                }
            }
            else
                return false;
        }
        /// <summary>
        /// The remove button is hidden once the heading has any submissions, whatever the project.
        /// </summary>
        private bool GetDeleteButtonVisibility(Project oProject, Heading oHeading)
        {
            if (oHeading.HasSubmissions())
                return false;
            else
                return true;
        }
        /// <summary>
        /// Rebuilds the whole view from the hidden-field ids. It loads the detail, project,
        /// heading, user and paragraph afresh, then sets highlighting, row visibility, selection
        /// controls, buttons, read state, pricing, revisions and attachments in that order. Editor
        /// and history rows are always closed here.
        /// </summary>
        protected void BindContent()
        {
            ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(hdParagraphDetailID.Value), "");
            Project oProject = new Project(Convert.ToInt32(hdProjectID.Value), this.UserID);
            Heading oHeading = new Heading(Convert.ToInt32(hdHeadingID.Value),Permisson.Read);
            User oUser = new User(UserID, "");            
            Paragraph oParagraph = new Paragraph(oParagraphDetail.ParagraphID, UserID);

            RowEditor.Visible = false; RowHistory.Visible = false;

            lblClauseContens.Text = oParagraphDetail.DetailHtmlFormatted;

            if (oProject.isMaster)
            {
                // On master projects, the name and text get the warning style and the
                // approval-needed tooltip unless both the paragraph and the detail have StatusID
                // 2. Example: paragraph StatusID 2 with detail StatusID 1 is still highlighted.
                if (oParagraph.StatusID != 2 || oParagraphDetail.StatusID != 2)
                {
                    lblParName.CssClass = "elreNo_Red";
                    lblClauseContens.CssClass = "elreNo_Red";
                    lblParName.ToolTip = GetLocalResourceObject("LabelApprovalNeeded").ToString();
                    lblClauseContens.ToolTip = GetLocalResourceObject("LabelApprovalNeeded").ToString();
                }
                else
                {
                    lblParName.CssClass = "";
                    lblClauseContens.CssClass = "";
                    lblParName.ToolTip = "";
                    lblClauseContens.ToolTip = "";
                }
            }
            else
            {
                lblParName.CssClass = "";
                lblClauseContens.CssClass = "";
                lblParName.ToolTip = "";
                lblClauseContens.ToolTip = "";
            }

            bool bShowEditPanel = GetShowEditPanel(oUser, oProject);
            PanelReadOnly.Visible = bShowEditPanel;

            // The separator row follows the edit panel so hidden items leave no stray rule.
            RowHr.Visible = bShowEditPanel;

            if  (bShowEditPanel  )
            {
                // Everything is hidden first and then re-enabled below. A postback that changes
                // session flags or user rights cannot leave rows visible from an earlier bind.
                RowParagraphDetailName.Visible = false;
                RowLibraryGroup.Visible = false;
                RowParagraphType.Visible = false;
                RowParagraphName.Visible = false;
                RowSelectOptions.Visible = false;
                TRCheckRead.Visible = false;
                RowEditButtons.Visible = false;

                // Convert.ToBoolean returns false for a missing session value, so details stay
                // hidden unless ShowDetails was explicitly set.
                if (Convert.ToBoolean(Session["ShowDetails"]))
                { 
                    RowParagraphDetailName.Visible = true;
                    RowLibraryGroup.Visible = true;
                    RowParagraphType.Visible = true;
                    RowParagraphName.Visible = true;               
                 
                 lblParName.Text = oParagraph.Name;
                // The type name comes from the paragraph's TypeID, and the library group from that
                // type's GroupID. The chain must load in this order.
                ParagraphType oType = new  ParagraphType(oParagraph.TypeID, "");
                lblParTypeName.Text = oType.Name;
                ParagraphGroup oGroup = new ParagraphGroup(oType.GroupID, this.UserID);
                lblLibGrpName.Text = oGroup.Name;
                }

                //Heading Detail에서는 Edit Button같은 것은 출력 될 이유가 없으므로 무조건 스킵함.
                if (hdFrom.Value != "HEADINGDETAIL" && !Convert.ToBoolean(hdiNspectionMobile.Value) && oUser.isVendor == false)
                {
                    // Write access that is reduced by editable-items-only becomes false, except
                    // for user id 1, whose value is taken straight from IsEnable. This flag then
                    // enables the move and remove buttons.
                    bool bCanEditAllParagraphs =  RoleManager.IsEnable(UserID, Convert.ToInt32(hdHeadingID.Value),Permisson.Write);
                    if (this.UserID != 1)
                    {
                        if (bCanEditAllParagraphs)
                            bCanEditAllParagraphs = !RoleManager.EditableItemsOnlyPermission(this.UserID, Convert.ToInt32(hdHeadingID.Value));
                    }
                    
                    RowEditButtons.Visible = true;

                    // Selection controls are only managed while the project is below Submitted and
                    // its TA status is below Closed. Otherwise they keep whatever state they had.
                    if (oProject.ApprovalStatus < BeldeRen.ApprovalStatus.Submitted && oProject.TAStatus < status.Closed)
                    {
                        if (Globals.isProductFeature(ProductFeatures.UnitPricingFeature))
                        {
                            RowSelectOptions.Visible = true;
                        }
                        else
                        {
                            RowSelectOptions.Visible = false;
                        }

                        SelectionBox.Visible = false;
                        SelectionRadio.Visible = false;
                        // The link entry for this paragraph under this heading supplies the
                        // Selected flag used by HeadingSelectionID 2 and 3.
                        ParagraphHeadingLinks oParagraphHeadingLinks = new ParagraphHeadingLinks(oParagraph.ID, oHeading.ID, true);
                        int iLinkID = oHeading.Paragraphs.HeadingLinkID(oParagraph.ID, oHeading.ID);
                        // HeadingSelectionID chooses the control. 1 shows a checked, disabled
                        // checkbox. 2 shows a radio button reflecting the stored selection. 3
                        // shows a checkbox reflecting the stored selection, enabled only with
                        // Write on the heading. Any other value leaves both hidden.
                        switch (oHeading.HeadingSelectionID)
                        {
                            case 1:
                                this.SelectionBox.Checked = true;
                                this.SelectionBox.Enabled = false;
                                this.SelectionBox.Visible = true;
                                break;
                            case 2:

                                bool bParagraphSelected = oParagraphHeadingLinks.ItemByID(iLinkID).Selected;


                                this.SelectionRadio.Checked = bParagraphSelected;
                                this.SelectionRadio.Visible = true;
                                break;
                            case 3:

                                {
                                    this.SelectionBox.Enabled = RoleManager.IsEnable(this.UserID, Convert.ToInt32(hdHeadingID.Value), Permisson.Write);
                                    
                                        // bParagraphSelected was declared in the case 2 section. A
                                        // switch shares one scope across sections, so case 3 can
                                        // assign it.
                                        bParagraphSelected = oParagraphHeadingLinks.ItemByID(iLinkID).Selected;
                                        this.SelectionBox.Checked = bParagraphSelected;

                                    this.SelectionBox.Visible = true;
                                }
                                break;

                        }
                    }
                    // Master projects never show selection controls, even if the switch above
                    // turned one on.
                    if (oProject.isMaster)
                    {
                        SelectionBox.Visible = false;
                        SelectionRadio.Visible = false;
                    }
                    imgEdit.ImageUrl = string.Format("{0}edit24.gif", hdImagePath.Value);
                    imgEdit.Enabled = GetEditButtonEnable(oProject, oParagraph.Editable);
                    // Move buttons exist only when the unit-pricing product feature is on.
                    // Otherwise they are hidden instead of disabled.
                    if (Globals.isProductFeature(ProductFeatures.UnitPricingFeature))
                    {
                        imgMoveUp.ImageUrl = string.Format("{0}Up24.gif", hdImagePath.Value);
                        imgMoveUp.Enabled = bCanEditAllParagraphs;
                        imgMoveDown.ImageUrl = string.Format("{0}Down24.gif", hdImagePath.Value);
                        imgMoveDown.Enabled = bCanEditAllParagraphs;
                    }
                    else
                    {
                        imgMoveUp.Visible = false;
                        imgMoveDown.Visible = false;
                    }
                    imgRemove.ImageUrl = string.Format("{0}Delete24.gif", hdImagePath.Value);
                    imgRemove.Visible = GetDeleteButtonVisibility(oProject, oHeading);
                    imgRemove.Enabled = bCanEditAllParagraphs;
                    // The confirmation prompt is only attached when the button is usable.
                    // Returning false from confirm cancels the postback.
                    if (imgRemove.Enabled)
                    {
                        imgRemove.Attributes.Add("onClick", string.Format("return confirm('{0}')", GetLocalResourceObject("LabelRemoveConfirm").ToString()));
                    }

                    imgHistory.ImageUrl = string.Format("{0}History24.gif", hdImagePath.Value);

                    // When the read row is hidden, the edit icon uses the EditBtn24 variant, the
                    // same icon set after a read-acknowledgement or save.
                    TRCheckRead.Visible = GetReadCheckBoxVisibility(oProject, oParagraphDetail, oParagraph);
                    if (TRCheckRead.Visible == false)
                    {
                        imgEdit.ImageUrl = string.Format("{0}EditBtn24.gif", hdImagePath.Value);
                    }

                    ckRead.Enabled = GetReadCheckBoxEnabled(oParagraph);
                    ckRead.Checked = GetReadCheckBoxChecked(oParagraphDetail);
                    lblRead.Enabled = ckRead.Enabled;
                }                              
            }
            // Pricing, revisions and attachments are bound for every user, whether or not the edit
            // panel is shown.
            BindPricingQuotation(oParagraph.ID);
            SetRevision(UserID, oParagraphDetail);

            //Hyper Link, Attachments
            if (oParagraphDetail.Attachments.Count <= 0)
            {
                PanelAttachments.Visible = false;
            }
            else
            {
                this.PanelAttachments.Visible = true;
                this.dgHyperlinks.DataSource = oParagraphDetail.Attachments;
                this.dgHyperlinks.DataBind();
            }
        }
        private void RaiseOnAcceptEvent()
        {
        }


        /// <summary>
        /// Shows the revision panel for the first revision whose VendorID matches
        /// hdSelectedVendorID and stops at that one. With no match, the panel stays hidden. The
        /// detail cell's right border marks the state: 5px red while unaccepted, 1px green once
        /// accepted.
        /// </summary>
        private void SetRevision(int iCurrentUser, ParagraphDetail oParagraphDetail) 
        {
            this.PanelRevisions.Visible = false;          
            foreach (Revision oRevision in oParagraphDetail.Revisions)
            {
                if (oRevision.VendorID == Convert.ToInt32(hdSelectedVendorID.Value))
                {
                    this.PanelRevisions.Visible = true;
                    // A history id of 0 means there is no earlier version to compare. The link
                    // then shows an alert with the detail's update date instead of opening the
                    // comparison.
                    if (oRevision.ParagraphDetailHistoryID != 0)
                    {
                        btnShowRevision.Visible = true;
                        btnShowRevision.Attributes.Add("onClick", string.Format("ParPreview.Compare({0},{1});return false;", oRevision.ParagraphDetailHistoryID, oParagraphDetail.ID));
                    }
                    else
                    {
                        // Apostrophes in the resource text are escaped so they cannot end the
                        // single-quoted JavaScript string inside the onClick attribute.
                        btnShowRevision.Attributes.Add("onClick", string.Format("alert('{1} {0}.');return false;", oParagraphDetail.UpDateTime.ToString("dd MMM yyyy"), GetLocalResourceObject("LabelNewClause").ToString().Replace("'", @"\'")));
                    }
                    
                    // Vendor users see the accept checkbox until the revision is accepted, and
                    // then see who accepted it and when. Other users never get the checkbox and
                    // see either the accepting user with company, or a note naming the selected
                    // vendor's business unit.
                    if (User.isVendorUser(iCurrentUser))
                    {
                        if (oRevision.Accepted)
                        {
                            User oAcceptedUser=new User(oRevision.AcceptedUserID, "");
                            lblRevisionText.Text = string.Format(this.GetLocalResourceObject("LabelRevisionSccepted").ToString(),oAcceptedUser.fullName, oRevision.AcceptedDate.ToString("dd MMM yyyy HH:mm:ss"));
                            this.ckAcceptRevision.Visible = false;
                        }
                        else
                        {
                            lblRevisionText.Text =this.GetLocalResourceObject("LabelReadRevision").ToString();
                        }
                    }
                    else
                    {
                        ckAcceptRevision.Visible = false;
                        if (oRevision.Accepted)
                        {
                            User oUser = new User(oRevision.AcceptedUserID, "");
                            lblRevisionText.Text = string.Format(this.GetLocalResourceObject("LabelRevisionAcceptedBy").ToString(),oUser.fullName, oUser.Company,oRevision.AcceptedDate.ToString("dd MMM yyyy HH:mm:ss"));
                        }

                            else
                            {
                                BusinessUnit oItem  = new BusinessUnit (Convert.ToInt32(this.hdSelectedVendorID.Value),"");
                                lblRevisionText.Text = string.Format(this.GetLocalResourceObject("LabelRevisionAcceptedByNote").ToString(), oItem.Name);

                            }

                    }
                    if (oRevision.Accepted == false)
                    {
                        this.RowDetailHTML.Cells[0].Style.Add("border-right", "solid 5px red");
                    }
                    else
                    {
                        this.RowDetailHTML.Cells[0].Style.Add("border-right", "solid 1px green");
                    }
                    break;
                }
            }
        }


        /// <summary>
        /// Radio and checkbox changes share SelectTemplate. The host is told afterwards so it can
        /// redraw sibling items whose selection may have changed.
        /// </summary>
        protected void SelectionRadio_CheckedChanged(object sender, EventArgs e)
        {
            SelectTemplate(this.SelectionRadio.Checked);
            OnItemSelected(new ChangeEventArgs());
        }
        /// <summary>
        /// Writes selection state for this paragraph under the heading. For HeadingSelectionID 2
        /// with more than one paragraph, checking selects this paragraph and unselects every other
        /// one, while unchecking changes nothing. With one paragraph or fewer, it is always marked
        /// selected. For 3, the flag follows bChecked. For other ids, nothing is written.
        /// </summary>
        private void SelectTemplate(bool bChecked)
        {
            Heading oHeading = new Heading(Convert.ToInt32(hdHeadingID.Value),"");
            ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(hdParagraphDetailID.Value), "");
            Paragraph oParagraph = new Paragraph(oParagraphDetail.ParagraphID,this.UserID);

            int iSelectionID = oHeading.HeadingSelectionID;
            int iParagraphCount = oHeading.Paragraphs.Count;
            switch (iSelectionID)
            {
                case 2:
                    if (iParagraphCount > 1)
                    {
                        if (bChecked)
                        {
                            foreach (Paragraph oHeadingParagraph in oHeading.Paragraphs)
                            {
                                if (oHeadingParagraph.ID == oParagraphDetail.ParagraphID)
                                    oHeadingParagraph.SetParagraphSelectedStatus(oHeading.ID, true);
                                else
                                    oHeadingParagraph.SetParagraphSelectedStatus(oHeading.ID, false);
                            }
                        }    
                    }   
                    else
                    {
                        oParagraph.SetParagraphSelectedStatus(oHeading.ID, true);
                        return;
                    }             
                    break;
                case 3:
                    oParagraph.SetParagraphSelectedStatus(oHeading.ID, bChecked);
                    break;
            }
        }
        /// <summary>
        /// Opens the inline editor in place of the rendered text. The library paragraph id is
        /// passed only for template projects and is 0 otherwise. The hidden-field module type is
        /// cast back to ModuleType.
        /// </summary>
        protected void imgEdit_Click(object sender, ImageClickEventArgs e)
        {

            ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(hdParagraphDetailID.Value), "");            
            Heading oHeading = new Heading(Convert.ToInt32(hdHeadingID.Value),"");       

            int iLibraryParagraphID = 0;

            if (Project.isTemplate(oHeading.ProjectID))
            {
                iLibraryParagraphID = oParagraphDetail.ParagraphID;                
            }

            HeadingSetting1.Initialize( oHeading.ProjectID ,  oHeading.ID, this.UserID, iLibraryParagraphID, oParagraphDetail.ID, true, (ModuleType)Convert.ToInt32(hdModuleType.Value));

            RowDetailHTML.Visible = false;
            RowEditor.Visible = true; RowHistory.Visible = false;
        }
        protected void imgLinkDoc_Click(object sender, ImageClickEventArgs e)
        {
        }
        /// <summary>
        /// Loads the history for this detail and shows the history row. The detail row stays
        /// visible beneath it.
        /// </summary>
        protected void imgHistory_Click(object sender, ImageClickEventArgs e)
        {
            ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(hdParagraphDetailID.Value), "");
            Heading oHeading = new Heading(Convert.ToInt32(hdHeadingID.Value), "");

            ParagraphDetailHistory1.Initialize(oParagraphDetail.ID);
            this.RowHistory.Visible = true;
        }      
        /// <summary>
        /// Reordering is done on the heading's paragraph list by paragraph id, then ItemMoved lets
        /// the host rebind the list in its new order.
        /// </summary>
        protected void imgMoveUp_Click(object sender, ImageClickEventArgs e)
        {
            ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(hdParagraphDetailID.Value), "");
            Heading oHeading = new Heading(Convert.ToInt32(hdHeadingID.Value), "");
            oHeading.Paragraphs.OrderUp(oParagraphDetail.ParagraphID);
            OnItemMoved(new ChangeEventArgs());
        }

        protected void imgMoveDown_Click(object sender, ImageClickEventArgs e)
        {
            ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(hdParagraphDetailID.Value), "");
            Heading oHeading = new Heading(Convert.ToInt32(hdHeadingID.Value), "");
            oHeading.Paragraphs.OrderDown(oParagraphDetail.ParagraphID);
            OnItemMoved(new ChangeEventArgs());
        }

        /// <summary>
        /// Writes one unlink log entry for every detail of the paragraph before removing the
        /// paragraph from the heading. Each entry is recorded while the link still exists. The
        /// heading loaded with the user id is the one passed to the log.
        /// </summary>
        protected void imgRemove_Click(object sender, ImageClickEventArgs e)
        {
            ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(hdParagraphDetailID.Value), "");
            Heading oHeading = new Heading(Convert.ToInt32(hdHeadingID.Value), "");
            Heading oHeading_WithUserID = new Heading(Convert.ToInt32(hdHeadingID.Value), this.UserID);
            Paragraph oParagraph = new Paragraph(oParagraphDetail.ParagraphID, "");
            Project oProject = new Project(Convert.ToInt32(hdProjectID.Value),"");
            foreach (ParagraphDetail oObject in oParagraph.ParagraphDetails)
            {
                BeldeRen.UserLog.AddParagraphLog(LogType.HeadingContentLog, ActionWith.Delete, this.UserID, GetLocalResourceObject("LabelUnlinkParagraph").ToString(), oHeading_WithUserID, oObject, Request);
            }
            oHeading.Paragraphs.Remove(oParagraphDetail.ParagraphID);            
            OnItemDeleted(new ChangeEventArgs());
        }
        /// <summary>
        /// Raises ItemDeleted when any handler is attached. Being protected virtual, a derived
        /// control can intercept the raise.
        /// </summary>
        protected virtual void OnItemDeleted(ChangeEventArgs e)
        {
            if (ItemDeleted != null)
            {
                ItemDeleted(this, e);
            }
        }
        protected virtual void OnItemMoved(ChangeEventArgs e)
        {
            if (ItemMoved != null)
            {
                ItemMoved(this, e);
            }
        }
        protected virtual void OnAcceptClicked(ChangeEventArgs e)
        {
            if (AcceptClicked != null)
            {
                AcceptClicked(this, e);
            }
        }

        protected virtual void OnItemSelected(ChangeEventArgs e)
        {
            if (ItemSelected != null)
            {
                ItemSelected(this, e);
            }
        }
        //Commit 버튼이 눌러 질 경우 출력되는 HTML 내용이 변경 될 수도 있을 경우 ItemSaved 이벤트로 감.
        protected virtual void OnItemSaved(ChangeEventArgs e)
        {
            if (ItemSaved != null)
            {
                ItemSaved(this, e);
            }
        }

        //Cancel 버튼이 눌려 질 경우 출력되는 HTML 내용이 변경되지 않으므로 ItemClosed 이벤트로 감.
        protected virtual void OnItemClosed(ChangeEventArgs e)
        {
            if (ItemClosed != null)
            {
                ItemClosed(this, e);
            }
        }
        protected virtual void OnContentAdded(ChangeEventArgs e)
        {
            if (ContentAdded != null)
            {
                ContentAdded(this, e);
            }
        }      

        /// <summary>
        /// Restores the read view after the editor closes. The text, highlight, attachments,
        /// pricing, read state and revisions are reloaded because the editor may have changed them.
        /// Unlike BindContent, the highlight uses Project.isTemplate and checks only the detail's
        /// StatusID.
        /// </summary>
        protected void HeadingSetting1_ItemClosed(object sender, ChangeEventArgs e)
        {
            RowDetailHTML.Visible = true;
            ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(hdParagraphDetailID.Value), "");
            this.lblClauseContens.Text = oParagraphDetail.DetailHtmlFormatted;
            if (Project.isTemplate(Convert.ToInt32(hdProjectID.Value)))
            {
                if (oParagraphDetail.StatusID != 2)
                {

                    lblParName.CssClass = "elreNo_Red";
                    lblClauseContens.CssClass = "elreNo_Red";
                    lblParName.ToolTip = GetLocalResourceObject("LabelApprovalNeeded").ToString();
                    lblClauseContens.ToolTip = GetLocalResourceObject("LabelApprovalNeeded").ToString();
                }
                else
                {
                    lblParName.CssClass = "";
                    lblParName.ToolTip = "";
                    lblClauseContens.CssClass = "";
                    lblClauseContens.ToolTip = "";
                }
            }
            else
            {
                lblParName.CssClass = "";
                lblParName.ToolTip = "";
                lblClauseContens.CssClass = "";
                lblClauseContens.ToolTip = "";
            }
            RowEditor.Visible = false; RowHistory.Visible = false;
            //첨부된 문서 파일 리스트

            if (oParagraphDetail.Attachments.Count <= 0)
            {
                PanelAttachments.Visible = false;
            }
            else
            {
                this.PanelAttachments.Visible = true;
                this.dgHyperlinks.DataSource = oParagraphDetail.Attachments;
                this.dgHyperlinks.DataBind();
            }

            BindPricingQuotation(oParagraphDetail.ParagraphID);

            
            Paragraph oParagraph = new Paragraph(oParagraphDetail.ParagraphID, "");
            // A save in the editor adds history, so the read box is shown checked and locked,
            // matching what BindContent would show.
            if (GetReadCheckBoxChecked(oParagraphDetail))
            {
                ckRead.Checked = true;
                ckRead.Enabled = false;
                imgEdit.ImageUrl = string.Format("{0}EditBtn24.gif", hdImagePath.Value);

            }
            SetRevision(UserID, oParagraphDetail);

            // ItemClosed is raised last, after the view is restored, so the host sees the final
            // state.
            OnItemClosed(new ChangeEventArgs());
        }
        /// <summary>
        /// The priced-item checkbox is visible only for a non-template project with project type id
        /// 3 whose approval status is InProgress. Its checked state and the price panel follow the
        /// paragraph's isPricedItem. It is enabled only with Write on the heading and no
        /// editable-items-only restriction.
        /// </summary>
        private void BindPricingQuotation(int iParagraphID)
        {
            if (Project.isTemplate(Convert.ToInt32(hdProjectID.Value)) == false && Project.GetProjectTypeID(Convert.ToInt32(hdProjectID.Value)) == 3 && Project.GetApprovalStatus(Convert.ToInt32(hdProjectID.Value))== BeldeRen.ApprovalStatus.InProgress)
            {
                this.CheckBoxIsPricedItem.Visible = true;
            }
            else
            {
                this.CheckBoxIsPricedItem.Visible = false;
            }

            Paragraph oParagraph = new Paragraph(iParagraphID, "");

            if (oParagraph.isPricedItem)
            {
                this.CheckBoxIsPricedItem.Checked = true;
                this.PanelUnitPriceSetting.Visible = true;
                this.HeadingUnitContentPrice1.Initialize(iParagraphID,Convert.ToInt32(hdProjectID.Value));
            }
            else
            {
                this.CheckBoxIsPricedItem.Checked = false;
                this.PanelUnitPriceSetting.Visible = false;

            }
 

            bool bEnabled = RoleManager.IsEnable(UserID, Convert.ToInt32(hdHeadingID.Value), Permisson.Write);
            if (bEnabled)
                bEnabled = !RoleManager.EditableItemsOnlyPermission(UserID, Convert.ToInt32(hdHeadingID.Value));

            CheckBoxIsPricedItem.Enabled = bEnabled;
        }

        /// <summary>
        /// Restores the read view after the history viewer closes, using the same highlight rule as
        /// the editor close. Attachments, read state and revisions are not rebound here.
        /// </summary>
        protected void ParagraphDetailHistory1_ItemClosed(object sender, ChangeEventArgs e)
        {
            RowDetailHTML.Visible = true;
            ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(hdParagraphDetailID.Value), "");
            lblClauseContens.Text = oParagraphDetail.DetailHtmlFormatted;
            if (Project.isTemplate(Convert.ToInt32(hdProjectID.Value)))
            {
                if (oParagraphDetail.StatusID != 2)
                {

                    lblParName.CssClass = "elreNo_Red";
                    lblClauseContens.CssClass = "elreNo_Red";
                    lblParName.ToolTip = GetLocalResourceObject("LabelApprovalNeeded").ToString();
                    lblClauseContens.ToolTip = GetLocalResourceObject("LabelApprovalNeeded").ToString();
                }
                else
                {
                    lblParName.CssClass = "";
                    lblClauseContens.CssClass = "";
                    lblParName.ToolTip = "";
                    lblClauseContens.ToolTip = "";
                }
            }
            else
            {
                lblParName.CssClass = "";
                lblClauseContens.CssClass = "";
                lblParName.ToolTip = "";
                lblClauseContens.ToolTip = "";
            }
            RowEditor.Visible = false; RowHistory.Visible = false;

            BindPricingQuotation(oParagraphDetail.ParagraphID);
        }

        /// <summary>
        /// A saved edit counts as reading the paragraph, so the read box is locked checked and the
        /// edit icon switches to EditBtn24 before the host is notified.
        /// </summary>
        protected void HeadingSetting1_ItemSaved(object sender, ChangeEventArgs e)
        {
            this.ckRead.Enabled = false;
            this.ckRead.Checked = true;

            imgEdit.ImageUrl = string.Format("{0}EditBtn24.gif", hdImagePath.Value);
            
            OnItemSaved(new ChangeEventArgs());
        }
        /// <summary>
        /// Same flow as SelectionRadio_CheckedChanged, passing the checkbox state to
        /// SelectTemplate.
        /// </summary>
        protected void SelectionBox_CheckedChanged1(object sender, EventArgs e)
        {
            SelectTemplate(SelectionBox.Checked);
            OnItemSelected(new ChangeEventArgs());
        }
        /// <summary>
        /// Stores the new isPricedItem flag on the paragraph, then shows and initializes the price
        /// panel when it is set, or hides it when it is cleared. ItemSaved is raised in both cases
        /// so the host refreshes.
        /// </summary>
        protected void CheckBoxIsPricedItem_CheckedChanged(object sender, EventArgs e)
        {
            ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(hdParagraphDetailID.Value), "");

            Paragraph oParagraph = new Paragraph(oParagraphDetail.ParagraphID,this.UserID);
            oParagraph.isPricedItem = CheckBoxIsPricedItem.Checked;

            if (oParagraph.isPricedItem)
            {
                this.PanelUnitPriceSetting.Visible = true;
                this.HeadingUnitContentPrice1.Initialize(oParagraph.ID,Convert.ToInt32(hdProjectID.Value));
            }
            else
            {
                this.PanelUnitPriceSetting.Visible = false;
            }
            this.OnItemSaved(new ChangeEventArgs());
        }
    }
}
