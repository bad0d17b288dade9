/*
 * Edits one clause's HTML text in a rich editor, next to its paragraph and detail property panels
 * and its attachments. Initialize stores the project, heading, paragraph and detail IDs in hidden
 * inputs. It loads the HTML, picks the toolbar and permissions, and checks the HTML for form
 * inputs. If it finds any, the editor is switched to a read-only layout whose field values are
 * filled by generated client script. btnPostSubmission_Click reads those hidden IDs again and
 * writes the edited HTML, the pipe-separated field values, attachment removals and vendor
 * revisions onto the record. It then tells the host page through ItemSaved, ContentAdded or
 * ItemClosed. The session key "SaveClose" carries the save-and-close choice across requests, so
 * Initialize must have filled the hidden inputs before any postback handler runs.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using BeldeRen;
using BeldeRen.Utils;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
namespace SharedControls
{
    /// <summary>
    /// Custom control for clauses. Item Setting screen for given item.
    /// </summary>
    public partial class HeadingSetting : BaseUserControl
    {
        /// <summary>
        /// Events the host page subscribes to: ItemSaved after an edit of existing content or
        /// properties, ContentAdded on the first save of a detail that has no history yet, and
        /// ItemClosed for the close button or save-and-close.
        /// </summary>
        public event OnChangeEventHandler ItemSaved;
        public event OnChangeEventHandler ContentAdded;
        public event OnChangeEventHandler ItemClosed;
        /// <summary>
        /// Each raiser checks for subscribers first, because invoking an event that has no handlers
        /// throws a NullReferenceException.
        /// </summary>
        protected virtual void OnItemSaved(ChangeEventArgs e)
        {
            if (ItemSaved != null)
                this.ItemSaved(this, e);
        }
        protected virtual void OnItemClosed(ChangeEventArgs e)
        {
            if (ItemClosed != null)
                this.ItemClosed(this, e);
        }
        protected virtual void OnContentAdded(ChangeEventArgs e)
        {
            if (ContentAdded != null)
                this.ContentAdded(this, e);
        }
        /// <summary>
        /// Points the editor's image manager at a folder for this user, so uploads, deletes and
        /// browsing all stay inside it.
        /// </summary>
        private void ImageManagerSettings()
        {
            HttpCookie cookieTest = Request.Cookies["SelLang"];
            string strCulture = "";
            if (cookieTest != null)
            {
                strCulture = cookieTest.Value;
            }
            // For example, UserID 42 gives "{EditorImagesPath}/Clauses/42".
            string strPath = string.Format("{0}/Clauses/{1}", Globals.EditorImagesPath, UserID);
            // The three paths and the size limit are set only when PathOnDisk returns a non-empty
            // string; otherwise the editor keeps its default image manager settings.
            if (Globals.PathOnDisk(this.Page.ResolveUrl(strPath)) != "")
            {
                RadEditor1.ImageManager.UploadPaths = new string[1] { strPath };
                RadEditor1.ImageManager.DeletePaths = new string[1] { strPath };
                RadEditor1.ImageManager.ViewPaths = new string[1] { strPath };
                RadEditor1.ImageManager.MaxUploadFileSize = 2048000;//2048000 is 2000 KB
            }
        }
        
        /// <summary>
        /// If ParagraphProperties is visible when update event in ParagraphDetailProperties is fired, update event should be fired in
        /// ParagraphProperies control. Event is redirected to HeadingSettings.aspx page again, so user can check what other documents is
        /// changed by editing current document description.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ParagraphDetailProperties1_ItemSaved(object sender, ChangeEventArgs e)
        {
            if (PanelParagraphProperties.Visible)
                ParagraphProperties1.RebindStatusList();
            // A fresh ChangeEventArgs is raised to the host instead of forwarding e, so the host
            // gets the same signal whichever property panel saved.
            OnItemSaved(new ChangeEventArgs());
        }
        /// <summary>
        /// If ParagraphDetailProperties is visible when update event in ParagraphProperties control is fired, update event should be fired in
        /// ParagraphDetailProperies control. Event is redirected to HeadingSettings.aspx page again, so user can check what other documents is
        /// changed by editing current document description.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ParagraphProperties1_ItemSaved(object sender, ChangeEventArgs e)
        {
            if (PanelParagraphDetailProperties.Visible)
                ParagraphDetailProperties1.RebindStatusList();
            OnItemSaved(new ChangeEventArgs());
        }

        /// <summary>
        /// Uses IsPostBack, defines skin for editor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The handler is attached on every request, because event subscriptions are not kept
            // between postbacks; SetFields depends on it.
            this.Page.LoadComplete += new EventHandler(Page_LoadComplete);
            RadEditor1.Skin = Skin(false, false);
            // The default toolbar is set only on the first load and is kept in view state
            // afterwards. Initialize may replace it with the library toolbar for master projects.
            if (!Page.IsPostBack)
            {
                if (Globals.isProductFeature(ProductFeatures.elreNo))
                {
                    RadEditor1.ToolsFile = "~/RadControls/Editor/elreNoToolsFile.xml";
                }
                else
                {
                    RadEditor1.ToolsFile = "~/RadControls/Editor/TWToolsFile.xml";
                    RadEditor1.EditModes = Telerik.Web.UI.EditModes.Design;
                }
            }
        }
        /// <summary>
        /// Re-sends the form field values as client script on every postback while the editor is in
        /// layout mode. Those values reach the page only through script, so they would be blank
        /// after a postback otherwise.
        /// </summary>
        private void SetFields()
        {
            if (!RadEditor1.Enabled)
            {
                // The detail ID comes from the hidden input that Initialize filled, so this must
                // not run before Initialize has stored a real ID.
                ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(hdParagraphDetailID.Value), "", UserID);
                SetFieldValues(oParagraphDetail);
            }
        }
        
        /// <summary>
        /// LoadComplete fires after control postback events, so SetFields sees the Enabled state as
        /// LinkButtonEditLayout_Click or btnPostSubmission_Click left it.
        /// </summary>
        protected void Page_LoadComplete(object sender, EventArgs e)
        {
            if (Page.IsPostBack)
                SetFields();
        }
        /// <summary>
        /// Sets up the control for one heading, paragraph and detail. A paragraph ID of 0 hides the
        /// paragraph panel, and a detail ID of 0 leaves the editor panel hidden with nothing
        /// loaded.
        /// </summary>
        public void Initialize(int iProjectID, int iHeadingID,int userContextID, int iParagraphID, int iParagraphDetailID, bool bShowCloseButton, ModuleType Product)
        {
            // The module type is kept as an int string in a hidden input and cast back to
            // ModuleType when the paragraph panel is initialized.
            hdModuleType.Value = ((int)Product).ToString();
            ntfSetting.Skin = Skin(false, false);
            PanelEditor.Visible = false;
            PanelParagraphDetailProperties.Visible = false;
            PanelParagraphProperties.Visible = false;
            ProjectID.Value = iProjectID.ToString();
            HeadingID.Value = iHeadingID.ToString();
            ImageManagerSettings();
            LinkButtonClose.Visible = bShowCloseButton;
            hdParagraphDetailID.Value = iParagraphDetailID.ToString();
            hdParagraphID.Value = iParagraphID.ToString();
            // The checkbox shows the save-and-close preference stored in the session; an unset
            // session value converts to false.
            ckSaveClose.Checked = Convert.ToBoolean(Session["SaveClose"]);
            if (iParagraphID > 0)
            {
                PanelParagraphProperties.Visible = true;
                ParagraphProperties1.Initialize(iParagraphID, (ModuleType)Convert.ToInt32(hdModuleType.Value));
            }
            //load editor text here
            ParagraphDetail oParagraphDetail;
            if (iParagraphDetailID > 0)
            {

                PanelEditor.Visible = true;
                // The detail ID hidden input is rewritten from the loaded record, so later
                // postbacks use the ID the record itself reports.
                oParagraphDetail = new ParagraphDetail(iParagraphDetailID, "");
                hdParagraphDetailID.Value = oParagraphDetail.ID.ToString();
                EditMode.Value = "EDIT";
                RadEditor1.Content = oParagraphDetail.DetailHtml;
                bool master = false;
                // "master" means the project ID is 0 or the project is a template. In that case
                // status permissions apply and the detail properties panel and the library toolbar
                // are shown.
                if (iProjectID == 0 || Project.isTemplate(iProjectID))
                    master = true;
                // Save-and-close is hidden when the project ID is 0.
                if (iProjectID == 0)
                {
                    ckSaveClose.Visible = false;
                }
                bool bStatus = false;
                // bStatus decides whether a master detail may be posted and whether the uploader
                // is editable. User ID 1 always gets it.
                if (UserID == 1)
                {
                    bStatus = true;
                }
                else if (GroupManager.IsEnable(UserID, BeldeRen.Function.TS_STATUS_EDIT, BeldeRen.Permisson.Execute) || GroupManager.IsEnable(UserID, BeldeRen.Function.TS_STATUS_EDIT_DOCUMENT, BeldeRen.Permisson.Execute))
                {
                    // A user who has only TS_STATUS_EDIT_DOCUMENT still needs to be the specialist
                    // of the detail or of its paragraph. A user with TS_STATUS_EDIT passes the
                    // inner check without being a specialist.
                    if (oParagraphDetail.SpecialistUserID == UserID)
                        bStatus = true;
                    else
                    {
                        Paragraph xPara = new Paragraph(oParagraphDetail.ParagraphID, UserID);
                        if (GroupManager.IsEnable(UserID, BeldeRen.Function.TS_STATUS_EDIT, BeldeRen.Permisson.Execute) || xPara.SpecialistUserID == UserID)
                            bStatus = true;
                    }
                }

                // For non-master projects, posting and uploading are always allowed regardless of
                // bStatus.
                if (master)
                {
                    btnPostSubmission.Enabled = bStatus;
                    Uploader1.Initialize(oParagraphDetail.ID, Convert.ToInt32(ProjectID.Value), bStatus);
                }
                else
                {
                    btnPostSubmission.Enabled = true;
                    Uploader1.Initialize(oParagraphDetail.ID, Convert.ToInt32(ProjectID.Value), true);
                }


                if (master)
                {
                    if (Globals.isProductFeature(ProductFeatures.elreNo))
                    {
                        RadEditor1.ToolsFile = "~/RadControls/Editor/LibraryToolsFile.xml";
                    }
                    else
                    {
                        RadEditor1.ToolsFile = "~/RadControls/Editor/TWToolsFile.xml";
                        RadEditor1.EditModes = Telerik.Web.UI.EditModes.Design;
                    }
                    PanelParagraphDetailProperties.Visible = true;
                    ParagraphDetailProperties1.Initialize(oParagraphDetail.ID);
                }
                else
                {
                    if (Globals.isProductFeature(ProductFeatures.elreNo))
                    {
                        RadEditor1.ToolsFile = "~/RadControls/Editor/elreNoToolsFile.xml";
                    }
                    else
                    {
                        RadEditor1.ToolsFile = "~/RadControls/Editor/TWToolsFile.xml";
                        RadEditor1.EditModes = Telerik.Web.UI.EditModes.Design;
                    }
                    // Non-master details hide both property panels, even though the paragraph
                    // panel may have been shown above when iParagraphID > 0.
                    PanelParagraphProperties.Visible = false;
                    PanelParagraphDetailProperties.Visible = false;
                }

                // Treats the HTML as a form layout if its lowercased text contains a textarea, a
                // select, or an input tag whose first attribute is type, class, style or id. An
                // input written as "<input name=" does not match.
                if (RadEditor1.Content.ToLower().IndexOf("<textarea") > -1 ||
                    RadEditor1.Content.ToLower().IndexOf("<input type") > -1 ||
                    RadEditor1.Content.ToLower().IndexOf("<input class") > -1 ||
                    RadEditor1.Content.ToLower().IndexOf("<input style") > -1 ||
                    RadEditor1.Content.ToLower().IndexOf("<input id") > -1 ||
                    RadEditor1.Content.ToLower().IndexOf("<select") > -1)
                {
                    // The layout/content toggle is offered only for details with ProjectID 0, or
                    // to user ID 1.
                    if (oParagraphDetail.ProjectID == 0)
                    {
                        LinkButtonEditLayout.Visible = true;
                    }
                    else if (UserID == 1)
                    {
                        LinkButtonEditLayout.Visible = true;
                    }
                    else
                    {
                        LinkButtonEditLayout.Visible = false;
                    }

                    // In layout mode the editor is disabled and the field values are pushed to the
                    // page by script instead of being edited as HTML.
                    RadEditor1.Enabled = false;
                    LinkButtonEditLayout.Text = GetLocalResourceObject("LabelSwitchLayout").ToString();
                    SetFieldValues(oParagraphDetail);
                    // The client handler runs before the postback; if it returns false, the
                    // browser does not submit the click.
                    if (btnPostSubmission.Enabled)
                        btnPostSubmission.Attributes.Add("onClick", "return RetrieveHTMLData();");
                }
                else
                {
                    RadEditor1.Enabled = true;
                    LinkButtonEditLayout.Visible = false;
                }
            }
        }
        /// <summary>
        /// Switches between content editing and layout mode. The stored HTML is reloaded first, so
        /// any unsaved text in the editor is discarded.
        /// </summary>
        protected void LinkButtonEditLayout_Click(object sender, EventArgs e)
        {
            ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(hdParagraphDetailID.Value), "", UserID);
            RadEditor1.Content = oParagraphDetail.DetailHtml;
            // The link text names the mode a click will switch to: LabelSwitchLayout while the
            // editor is disabled, LabelSwitchContent while it is enabled.
            if (RadEditor1.Enabled)
            {
                RadEditor1.Enabled = false;
                LinkButtonEditLayout.Text = GetLocalResourceObject("LabelSwitchLayout").ToString();
            }
            else
            {
                RadEditor1.Enabled = true;
                LinkButtonEditLayout.Text = GetLocalResourceObject("LabelSwitchContent").ToString();
            }
        }
        protected void rptAttachments_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator rows have no AttachmentDiv or hlRemoveLink, so only
            // data rows are wired.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                HtmlGenericControl AttachmentDiv = (HtmlGenericControl)e.Item.FindControl("AttachmentDiv");
                HyperLink hlRemoveLink = (HyperLink)e.Item.FindControl("hlRemoveLink");
                string strJS;
                // The client script asks for confirmation, then calls AddAttachmentToRemove with
                // the attachment ID, the ID of the hidden removal list, the row's div and the "to
                // be deleted" label. The removal list is read back as comma-separated IDs when the
                // content is posted.
                strJS = string.Format("javascript:if(confirm('{3}')) AddAttachmentToRemove('{0}','{1}','{2}', '{4}'); return false;", ((Attachment)e.Item.DataItem).ID, hdRemoveAttachmentList.ClientID, AttachmentDiv.ClientID, GetLocalResourceObject("Label.RemoveAttachment").ToString(), GetLocalResourceObject("Label.ToBeDeleted").ToString());
                hlRemoveLink.Attributes.Add("onClick", strJS);
            }
        }

        /// <summary>
        /// Saves the editor content and related data for the current detail, then raises the events
        /// that tell the host what happened.
        /// </summary>
        protected void btnPostSubmission_Click(object sender, EventArgs e)
        {
            ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(hdParagraphDetailID.Value), "");
            Heading xHeading = new Heading(Convert.ToInt32(HeadingID.Value), UserID);
            BeldeRen.UserLog.AddParagraphLog(LogType.ioeVERBOSE, ActionWith.ioeACTION_ON_COLUMNS, UserID, "Edit content", xHeading, oParagraphDetail, Request);

            // The histories are loaded before AddToHistory. An empty count therefore means this
            // detail had no history before this save, which selects ContentAdded at the end.
            ParagraphDetailHistories oHistories = new ParagraphDetailHistories();
            oHistories.Load(oParagraphDetail.TrackID);
            // The prior state is stored as a history entry before DetailHtml is overwritten. Its
            // ID is then attached to revisions below.
            BeldeRen.ParagraphDetailHistory oDHistory = oParagraphDetail.AddToHistory();
            oParagraphDetail.UpDateTime = Globals.TimeZoneOffSet;
            oParagraphDetail.UpdateUserID = UserID;
            bool bReadyForReview = false;
            // The change check compares the stored HTML with the editor content before the image
            // paths are rewritten, so rewriting alone never counts as a change.
            if (oParagraphDetail.DetailHtml == RadEditor1.Content)
                bReadyForReview = false;
            else
                bReadyForReview = true;
            string strPathClean = Globals.EditorImagesPath.Replace("~/", "");
            // Rewrites image sources to start at the editor images folder. For example, with
            // EditorImagesPath "~/Img", <img src="/app/Img/a.png"> becomes <img src="Img/a.png">.
            // Group 1 keeps "<img src=", the text up to "Img" is dropped, and a quote is put back.
            // The ".*" is greedy, so with several matches on one line the last one wins.
            Regex r = new Regex(string.Format("(<img.*src=).*({0})", strPathClean), RegexOptions.IgnoreCase);
            oParagraphDetail.DetailHtml = r.Replace(RadEditor1.Content, "$1\"$2");


            string TransformedData = hdTransformedData.Value;
            string strContent = RadEditor1.Content.ToLower();

            // Form values are taken only in layout mode and only when the client has filled
            // hdTransformedData.
            if (!RadEditor1.Enabled && TransformedData != "" && TransformedData != null)
            {
                if (strContent.IndexOf("<textarea") > -1 ||
                    strContent.IndexOf("<input type") > -1 ||
                    strContent.IndexOf("<input class") > -1 ||
                    strContent.IndexOf("<input style") > -1 ||
                    strContent.IndexOf("<input id") > -1 ||
                    strContent.IndexOf("<select") > -1)
                {
                    // The pipe-separated values follow the same order as SetFieldValues. Indexes
                    // 0–9 are the inputs, 10–19 the text areas, 20–24 the decimals, 25–34 the
                    // numerics and 35–39 the money values, 40 in all.
                    string[] strFields = TransformedData.Split('|');
                    oParagraphDetail.InputField1 = strFields[0].ToString();
                    oParagraphDetail.InputField2 = strFields[1].ToString();
                    oParagraphDetail.InputField3 = strFields[2].ToString();
                    oParagraphDetail.InputField4 = strFields[3].ToString();
                    oParagraphDetail.InputField5 = strFields[4].ToString();
                    oParagraphDetail.InputField6 = strFields[5].ToString();
                    oParagraphDetail.InputField7 = strFields[6].ToString();
                    oParagraphDetail.InputField8 = strFields[7].ToString();
                    oParagraphDetail.InputField9 = strFields[8].ToString();
                    oParagraphDetail.InputField10 = strFields[9].ToString();
                    oParagraphDetail.TextArea1 = strFields[10].ToString();
                    oParagraphDetail.TextArea2 = strFields[11].ToString();
                    oParagraphDetail.TextArea3 = strFields[12].ToString();
                    oParagraphDetail.TextArea4 = strFields[13].ToString();
                    oParagraphDetail.TextArea5 = strFields[14].ToString();
                    oParagraphDetail.TextArea6 = strFields[15].ToString();
                    oParagraphDetail.TextArea7 = strFields[16].ToString();
                    oParagraphDetail.TextArea8 = strFields[17].ToString();
                    oParagraphDetail.TextArea9 = strFields[18].ToString();
                    oParagraphDetail.TextArea10 = strFields[19].ToString();
                    // Each number is converted with the current culture. A value that does not
                    // parse, such as an empty segment, leaves the field's previous value in place.
                    try
                    {
                        oParagraphDetail.DECIMAL_1 = Convert.ToDecimal(strFields[20].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        oParagraphDetail.DECIMAL_2 = Convert.ToDecimal(strFields[21].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        oParagraphDetail.DECIMAL_3 = Convert.ToDecimal(strFields[22].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        oParagraphDetail.DECIMAL_4 = Convert.ToDecimal(strFields[23].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        oParagraphDetail.DECIMAL_5 = Convert.ToDecimal(strFields[24].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        oParagraphDetail.NUMERIC_1 = Convert.ToDecimal(strFields[25].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        oParagraphDetail.NUMERIC_2 = Convert.ToDecimal(strFields[26].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        oParagraphDetail.NUMERIC_3 = Convert.ToDecimal(strFields[27].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        oParagraphDetail.NUMERIC_4 = Convert.ToDecimal(strFields[28].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        oParagraphDetail.NUMERIC_5 = Convert.ToDecimal(strFields[29].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        oParagraphDetail.NUMERIC_6 = Convert.ToDecimal(strFields[30].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        oParagraphDetail.NUMERIC_7 = Convert.ToDecimal(strFields[31].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        oParagraphDetail.NUMERIC_8 = Convert.ToDecimal(strFields[32].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        oParagraphDetail.NUMERIC_9 = Convert.ToDecimal(strFields[33].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        oParagraphDetail.NUMERIC_10 = Convert.ToDecimal(strFields[34].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        oParagraphDetail.Money_1 = Convert.ToDecimal(strFields[35].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        oParagraphDetail.Money_2 = Convert.ToDecimal(strFields[36].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        oParagraphDetail.Money_3 = Convert.ToDecimal(strFields[37].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        oParagraphDetail.Money_4 = Convert.ToDecimal(strFields[38].ToString());
                    }
                    catch
                    {
                    }
                    try
                    {
                        oParagraphDetail.Money_5 = Convert.ToDecimal(strFields[39].ToString());
                    }
                    catch
                    {
                    }
                }
            }
            // IDs queued by the remove links are removed one by one. The hidden input is then
            // cleared so a later postback does not remove them again.
            if (hdRemoveAttachmentList.Value != "")
            {
                string[] strAttachmentsNNNN = hdRemoveAttachmentList.Value.Split(',');
                foreach (string strAttachmentNNNN in strAttachmentsNNNN)
                {
                    oParagraphDetail.Attachments.Remove(Convert.ToInt32(strAttachmentNNNN));
                }
                hdRemoveAttachmentList.Value = "";
            }
            bool bMaster = false;
            // Uses the same master rule as Initialize, recalculated from the hidden project ID.
            if (Convert.ToInt32(ProjectID.Value) == 0 || Project.isTemplate(Convert.ToInt32(ProjectID.Value)))
                bMaster = true;
            // Revisions are tracked only for a non-zero project whose approval status value is 8
            // or more.
            if (Convert.ToInt32(ProjectID.Value) != 0 && (int)Project.GetApprovalStatus(Convert.ToInt32(ProjectID.Value)) >= 8)
            {
                //Add revision
                if (oParagraphDetail.Revisions.Count > 0)
                {
                    // Existing revisions are reset for a new review round. Those that had been
                    // accepted are first linked to the history entry just created.
                    foreach (Revision item in oParagraphDetail.Revisions)
                    {
                        if (item.Accepted)
                            item.ParagraphDetailHistoryID = oDHistory.ID;
                        item.Accepted = false;
                    }
                }
                else
                {
                    // With no revisions yet, the vendor units for the project are loaded, after
                    // no-bid and TPI filtering, together with the vendor users' roles with
                    // duplicates removed.
                    UnitProjectLinkList UPRL = new UnitProjectLinkList(UserID, Convert.ToInt32(ProjectID.Value), false);
                    UPRL.LoadVendorUnitsByProject();
                    UPRL.FilterNoBidsAndTPI();
                    UserProjectRoleLinkList UPRoleList = new UserProjectRoleLinkList(UserID);
                    UPRoleList.LoadAllVendorRoles(Convert.ToInt32(ProjectID.Value));
                    UPRoleList.FilterDuplicateUsers();
                    foreach (UnitProjectLink oVUPRL in UPRL)
                    {
                        // A unit gets a revision only if it is the awarded vendor or its
                        // submission status is no-bid. At least one of its users must also hold
                        // Full permission on this heading.
                        if (Project.GetAwardedVendorID(Convert.ToInt32(ProjectID.Value)) == oVUPRL.UnitID || oVUPRL.SubmissionStatus == BidSubmissionStatus.ioeNoBid)
                        {
                            bool bUserHaveAccess = false;
                            foreach (UserProjectRoleLink oVUPRoleList in UPRoleList)
                            {
                                if (oVUPRoleList.BusinessID == oVUPRL.UnitID)
                                    if (RoleManager.IsEnable(oVUPRoleList.UserID, Convert.ToInt32(HeadingID.Value), Permisson.Full))
                                    {
                                        bUserHaveAccess = true;
                                        break;
                                    }
                            }
                            if (bUserHaveAccess)
                            {
                                Revision oRV = oParagraphDetail.Revisions.Add(oVUPRL.UnitID);
                                oRV.ParagraphDetailHistoryID = oDHistory.ID;
                            }
                        }
                    }
                }
            }
            if (bMaster)
            {
                // For master content whose HTML changed, the detail is marked pending and its
                // specialist is emailed. That happens only when someone else edits it while its
                // status is Ready.
                if (bReadyForReview)
                {
                    if (UserID != oParagraphDetail.SpecialistUserID && oParagraphDetail.StatusID == (int)StatusType.Ready)
                    {
                        MakeParagraphDetailUnavailable(oParagraphDetail);
                        EmailChanges(oParagraphDetail.SpecialistUserID, "", oParagraphDetail.Name);
                    }
                    StringBuilder strOtherDocuments = new StringBuilder();
                    // Collects the other Ready details of the same paragraph, one per line as
                    // "Name (Language)\n". For example, two such details give "A (en)\nB (no)\n",
                    // which the alert shows as two lines.
                    ParagraphDetails oParagraphDetails = new ParagraphDetails(UserID, oParagraphDetail.ParagraphID, true);
                    foreach (ParagraphDetail oDetail in oParagraphDetails)
                    {
                        if (oParagraphDetail.ID != oDetail.ID && oDetail.StatusID == (int)StatusType.Ready)
                            strOtherDocuments.AppendFormat("{0} ({1})\\n", oDetail.Name,oDetail.LanguageName);
                    }
                    if (strOtherDocuments.Length > 0)
                    {
                        // The resource text acts as a format string with {0} replaced by the list.
                        // Single quotes in both are escaped because they are placed inside a
                        // single-quoted JavaScript literal.
                        Page.ClientScript.RegisterStartupScript(this.GetType(),
                                                    "warning",
                                                    String.Format("alert('" + GetLocalResourceObject("LabelAlertTextChanged").ToString().Replace("'", "\\'") + "'); ", strOtherDocuments.ToString().Replace("'", "\\'")),true);
                    }
                }
            }

            //Check to see if ParagraphDetail has special strings to make text area properties editable and not editable
            if (strContent.IndexOf("<textarea") > -1 ||
                strContent.IndexOf("<input type") > -1 ||
                strContent.IndexOf("<input class") > -1 ||
                strContent.IndexOf("<input style") > -1 ||
                strContent.IndexOf("<input id") > -1 ||
                strContent.IndexOf("<select") > -1)
            {
                if (oParagraphDetail.ProjectID == 0)
                {
                    LinkButtonEditLayout.Visible = true;
                }
                else if (UserID == 1)
                {
                    LinkButtonEditLayout.Visible = true;
                }
                else
                {
                    LinkButtonEditLayout.Visible = false;
                }
               

                // This refresh only updates the toggle's visibility and text; the editor's Enabled
                // state is left as it was.
                if (RadEditor1.Enabled)
                {
                    LinkButtonEditLayout.Text = GetLocalResourceObject("LabelSwitchContent").ToString();
                }
                else
                {
                    LinkButtonEditLayout.Text = GetLocalResourceObject("LabelSwitchLayout").ToString();
                }
                 
                if (btnPostSubmission.Enabled)
                    btnPostSubmission.Attributes.Add("onClick", "return RetrieveHTMLData();");
            }
            else
            {
                LinkButtonEditLayout.Visible = false;
            }
            // A detail that already had history raises ItemClosed when save-and-close is on, and
            // ItemSaved otherwise. A first save raises ContentAdded and also ItemClosed when
            // save-and-close is on.
            if (oHistories.Count > 0)
            {
                if (Convert.ToBoolean(Session["SaveClose"]))
                    OnItemClosed(new ChangeEventArgs()); //Close if we have a comparision
                else
                    OnItemSaved(new ChangeEventArgs());
            }
            else
            {
                if (oHistories.Count == 0)
                {
                    OnContentAdded(new ChangeEventArgs()); //Item Added - refresh the clause table
                }
                if (Convert.ToBoolean(Session["SaveClose"]))
                    OnItemClosed(new ChangeEventArgs());
            }
        }

        /// <summary>
        /// Unescapes Html specif characters.
        /// </summary>
        /// <param name="strInputString"></param>
        /// <returns></returns>
        public string Unescape(string strInputString)
        {
            // Turns entity-encoded CR, LF, double quote and single quote into JavaScript escape
            // sequences, and the encoded comma into a plain comma. For example, "a&#x0027;b"
            // becomes a\'b, which a single-quoted script literal reads as a'b.
            string strOutput = strInputString;
            strOutput = strOutput.Replace("&#x000D;", "\\r");
            strOutput = strOutput.Replace("&#x000A;", "\\n");
            strOutput = strOutput.Replace("&#x0022;", "\\\"");
            strOutput = strOutput.Replace("&#x0027;", "\\'");
            strOutput = strOutput.Replace("&#x002C;", ",");
            return strOutput;
        }
        private static string EscapeForScript(string strValue)
        {
            return strValue.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("<", "\\u003C").Replace(">", "\\u003E");
        }
        private string SetElementValue(string strName, string strValue)
        {
            // The value is trimmed and assigned inside try/catch, so a field missing from the
            // layout is skipped without stopping the later assignments.
            return "try{document.getElementById('" + strName + "').value ='" + strValue.Trim() + "'}catch(er){}\n";
        }
        /// <summary>
        /// Builds one script that fills all 40 layout fields (Input1–10, TextArea1–10, Decimal1–5,
        /// Numeric1–10, Money1–5) in the order btnPostSubmission_Click splits them back. Text
        /// values are escaped before Unescape, so Unescape's own backslashes are not escaped again.
        /// </summary>
        private void SetFieldValues(ParagraphDetail oParagraphDetail)
        {

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 1; i < 11; i++)
                sb.Append(SetElementValue(string.Format("Input{0}", i), Unescape(EscapeForScript(oParagraphDetail.GetInputFieldValue(i)))));
            for (int i = 1; i < 11; i++)
                sb.Append(SetElementValue(string.Format("TextArea{0}", i), Unescape(EscapeForScript(oParagraphDetail.GetTextAreaValue(i)))));
            for (int i = 1; i < 6; i++)
                sb.Append(SetElementValue(string.Format("Decimal{0}", i), oParagraphDetail.GetDecimalValue(i).ToString()));
            for (int i = 1; i < 11; i++)
                sb.Append(SetElementValue(string.Format("Numeric{0}", i), oParagraphDetail.GetNumericValue(i).ToString()));
            for (int i = 1; i < 6; i++)
                sb.Append(SetElementValue(string.Format("Money{0}", i), oParagraphDetail.GetMoneyValue(i).ToString("#,#.00#;-#,#.00#")));

            RegisterJavaScript(sb.ToString());
        }
        /// <summary>
        /// Sends the "LibraryChange" template mail to another user about a changed paragraph.
        /// Nothing is sent when the recipient is the current user.
        /// </summary>
        public void EmailChanges(int rUserID, string strSubject, string strName)
        {
            if (rUserID != UserID)
            {
                User oReceipentUser = new User(rUserID, "");
                User oSenderUser = new User(UserID, "");
                if (oReceipentUser != null)
                {
                    TSMail xMail = new TSMail();
                    xMail.SenderReference(null);
                    if (oReceipentUser.EmailAddress1 != null && oReceipentUser.EmailAddress1 != "")
                    {
                        System.Collections.Hashtable strValues = new System.Collections.Hashtable();
                        strValues.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(oReceipentUser.FirstName));
                        strValues.Add("USERLASTNAME", HttpUtility.HtmlEncode(oReceipentUser.LastName));
                        strValues.Add("PARAGRAPHNAME", HttpUtility.HtmlEncode(strName));
                        strValues.Add("UPDATEUSERFIRSTNAME", oSenderUser.FirstName);
                        strValues.Add("UPDATEUSERLASTNAME", oSenderUser.LastName);
                        try
                        {
                            // A send failure does not stop the save; it becomes an alert with the
                            // recipient's name and the exception message.
                            TSMail.SendMailFromTemplate(oSenderUser.ID, oReceipentUser.ID, strValues, "LibraryChange", HttpUtility.HtmlEncode(strSubject), "", "");
                        }
                        catch (Exception e)
                        {
                            AddAlert(GetLocalResourceObject("LabelNoInfo").ToString() + oReceipentUser.fullName + " " + e.Message);
                        }
                    }
                    else
                        AddAlert(string.Format(GetLocalResourceObject("LabelNoInfoSent").ToString(), oReceipentUser.fullName));
                }
            }
        }

        /// <summary>
        /// Sets the detail to pending. For each ID string the status call returns, one line is
        /// added to an alert. The visible property panels are then rebound so their status lists
        /// show the new status.
        /// </summary>
        private void MakeParagraphDetailUnavailable(ParagraphDetail oParagraphDetail)
        {
            ArrayList arTSParagraphDetailIDs = oParagraphDetail.SetParagraphDetailStatus(ProjectStatusType.ePSTPENDING);
            if (arTSParagraphDetailIDs.Count > 0)
            {
                System.Text.StringBuilder strMessage = new System.Text.StringBuilder();
                foreach (string strID in arTSParagraphDetailIDs)
                {
                    strMessage.AppendFormat("{0}\\n", strID);
                }
                // Single quotes in the resource text and the ID list are escaped because both go
                // into a single-quoted alert literal; "\\n" becomes a line break inside the alert.
                RegisterJavaScript(String.Format("alert('"+GetLocalResourceObject("LabelTemplateNotAvailable").ToString().Replace("'", "\\'")+"'); ", strMessage.ToString().Replace("'", "\\'")));
            }
            if (PanelParagraphDetailProperties.Visible)
                ParagraphDetailProperties1.RebindStatusList();
            if (PanelParagraphProperties.Visible)
                ParagraphProperties1.RebindStatusList();
        }
        /// <summary>
        /// Sends the paragraph-detail change notification to the given user, or shows an alert
        /// naming them when they have no first email address. It does not skip the current user.
        /// </summary>
        public void EmailChanges(int rUserID, ParagraphDetail oParagraphDetail)
        {
            User oReceipentUser = new User(rUserID, "");
            TSMail xMail = new TSMail();
            if (oReceipentUser != null)
            {
                if (oReceipentUser.EmailAddress1 != null && oReceipentUser.EmailAddress1 != "")
                {
                    TSMail.SendParagraphDetailsChangeNotification(oReceipentUser, oParagraphDetail);
                }
                else
                    AddAlert(string.Format(GetLocalResourceObject("LabelNoInfoSent").ToString(), oReceipentUser.fullName));
            }
        }
        protected void btnSaveParagraph_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Every alert uses the key "alert58", and ASP.NET registers only one startup script per
        /// type and key. So only the first AddAlert in a request is shown.
        /// </summary>
        private void AddAlert(string strMessage)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "alert58", String.Format("alert('{0}');", strMessage.Replace("'", "\\'")), true);
        }
        protected void LinkButtonClose_Click(object sender, EventArgs e)
        {
            OnItemClosed(new ChangeEventArgs());
        }

        /// <summary>
        /// The choice is stored in the session, so it outlasts this control. Initialize and
        /// btnPostSubmission_Click read the session, not the checkbox. Change events run before the
        /// click handler in the same postback, so a toggle followed by Save takes effect at once.
        /// </summary>
        protected void ckSaveClose_CheckedChanged(object sender, EventArgs e)
        {
            Session["SaveClose"] = ckSaveClose.Checked;
        }

    }
}
