/*
 * Shows a project's documents in a Telerik RadGrid user control, with in-place insert, update,
 * delete, copy, reorder by drag-and-drop or up/down commands, and a hover preview tooltip. The
 * host calls Initialize, which stores the language ID in a hidden field, sets drag-and-drop
 * permission and binds. The grid then raises NeedDataSource, which loads the documents for the
 * ProjectID query-string value. ItemDataBound runs for every grid item: it builds the list of
 * document types the user may insert, decides which buttons are shown or enabled from project
 * status, approval status, vendor-user status and role checks, and hides rows the user cannot
 * view. Most handlers reread ProjectID from the query string rather than from stored state, so the
 * page URL must carry it on every postback.
 */
namespace SharedControls
{
    using System;
    using System.Collections;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using Telerik.Web.UI;
    using BeldeRen;
    using BeldeRen.Utils;

    public partial class DocumentGrid : BaseUserControl
    {
        /// <summary>
        /// Runs on every request, so skin and add-button caption are reapplied even on postbacks.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            this.RadGrid1.Skin = Skin(false, false);
            // Caption of the grid's built-in add-new command comes from the "AddNewDocument"
            // resource.
            this.RadGrid1.MasterTableView.CommandItemSettings.AddNewRecordText = GetStringFromResource("AddNewDocument");
        }

        /// <summary>
        /// Must be called by the host before the grid shows anything. The project ID here only
        /// feeds the permission check; the rows themselves come from the query string in
        /// NeedDataSource.
        /// </summary>
        public void Initialize(int iProjectID, int iLanguageID)
        {
            this.RadGrid1.MasterTableView.EditMode = GridEditMode.InPlace;
            // Kept in a hidden field so it survives postbacks; ItemDataBound reads it back to set
            // each document's language context.
            this.hdLanguageID.Value = iLanguageID.ToString();
            Project Project = new Project(iProjectID, this.UserID);

            // Vendor users can never drag rows; other users need View permission on the
            // ProjectTimestampDocument function for this project.
            if(User.isVendorUser(this.UserID))
            {
                this.RadGrid1.ClientSettings.AllowRowsDragDrop = false;
            }
            else
            {
                this.RadGrid1.ClientSettings.AllowRowsDragDrop = RoleManager.IsEnable(this.UserID, Project.ID, Function.ProjectTimestampDocument, Permisson.View);
            }            

            // DataBind makes the grid raise NeedDataSource and then ItemDataBound for each item.
            this.RadGrid1.DataBind();
        }

        protected void RadGrid1_RowDrop(object source, GridDragDropEventArgs e)
        {
            // Acts only when rows are dropped onto a row of this same grid; drops outside any row
            // or onto another grid are ignored.
            if(e.DestDataItem != null && e.DestDataItem.OwnerGridID == this.RadGrid1.ClientID)
            {
                int iProjectID = Convert.ToInt32(Request.QueryString["ProjectID"]);
                // The list is reloaded and indexed by each dragged row's ItemIndex, so its order
                // must match the grid's row order. For example, dragging the third row (ItemIndex
                // 2) moves Documents[2].
                Documents Documents = new Documents(iProjectID, this.UserID, true);
                Document DestDocument = new Document(System.Convert.ToInt32(((GridEditableItem)e.DestDataItem).GetDataKeyValue("ID")), this.UserID);
                int iCount = 0;
                // IDs are captured before the rebind, because rebinding recreates the grid items
                // and their indexes stop pointing at the moved documents.
                int[] iaDocIDs = new int[e.DraggedItems.Count];

                foreach(GridDataItem item in e.DraggedItems)
                {
                    int iDocID = Documents[System.Convert.ToInt32(item.ItemIndex)].ID;
                    iaDocIDs[iCount] = iDocID;
                    iCount++;
                    // Each dragged document is reordered against the drop target in turn, in the
                    // order the rows were dragged.
                    Documents.ReOrder(iDocID, DestDocument.ID, iProjectID);
                }

                RadGrid1.Rebind();

                // After the rebind, the moved rows are found again by their ID key and selected,
                // so the user still sees which documents moved.
                for(int i = 0; i < iaDocIDs.Length; i++)
                {
                    e.DestinationTableView.FindItemByKeyValue("ID", iaDocIDs[i]).Selected = true;
                }
            }
        }

        protected void RadGrid1_UpdateCommand(object source, GridCommandEventArgs e)
        {
            GridEditableItem editedItem = e.Item as GridEditableItem;
            // DataKeyValues holds one Hashtable per row, keyed by data key name, so "ID" must be
            // one of the grid's data key names.
            int iDocumentID = (int)((Hashtable)editedItem.OwnerTableView.DataKeyValues[editedItem.ItemIndex])["ID"];

            Document doc = new Document(iDocumentID, this.UserID);

            DropDownList ddlDocType = (DropDownList)editedItem.FindControl("ddlDocType");
            TextBox txtDocDesc = (TextBox)editedItem.FindControl("txtDocDesc");
            TextBox txtDocName = (TextBox)editedItem.FindControl("txtDocName");

            // Values are copied from the in-place edit controls onto a Document freshly loaded by
            // ID. The type comes from the same dropdown that ItemDataBound fills.
            doc.Name = txtDocName.Text;
            doc.Description = txtDocDesc.Text;
            doc.TypeID = Convert.ToInt32(ddlDocType.SelectedValue);
        }

        protected void RadGrid1_NeedDataSource(object source, GridNeedDataSourceEventArgs e)
        {
            try
            {
                // If ProjectID is missing or not a number, or loading fails, the exception is
                // swallowed and the grid gets no data source for this pass.
                Documents Documents = new Documents(System.Convert.ToInt32(Request.QueryString["ProjectID"]), this.UserID, true);
                this.RadGrid1.DataSource = Documents;
            }
            catch
            {
            }
        }

        protected void RadGridDocumentList_CopyCommand(object source, GridCommandEventArgs e)
        {
            // The document ID is carried to the next request in session under "CopyDocumentID".
            Session["CopyDocumentID"] = e.Item.OwnerTableView.DataKeyValues[e.Item.ItemIndex]["ID"];
            // Redirecting to the same raw URL turns the postback into a fresh request of the same
            // page.
            Response.Redirect(Request.RawUrl);
        }

        protected void RadGrid1_ItemCommand(object source, GridCommandEventArgs e)
        {
            // Only these three names are handled here; other commands such as edit, update, insert
            // and delete reach the grid's own command events.
            switch (e.CommandName)
            {
                case "Copy":
                    RadGridDocumentList_CopyCommand(source, e);
                    break;
                case "MoveUp":
                    // MoveUp maps to direction 1 and MoveDown to direction 0 in MoveDocument.
                    MoveDocument(1, e.CommandArgument.ToString());
                    break;
                case "MoveDown":
                    MoveDocument(0, e.CommandArgument.ToString());
                    break;
            }
        }

        private void MoveDocument(int iDirection, string strCommandArgument)
        {
            // The argument is expected as two integers separated by a pipe, e.g. "3|42" gives
            // iLanguageID 3 and iDocumentID 42. Without a pipe, args[1] throws.
            string[] args = strCommandArgument.Split('|');
            int iLanguageID = Convert.ToInt32(args[0]);
            int iDocumentID = Convert.ToInt32(args[1]);
            Documents Documents = new Documents(iLanguageID, this.UserID, true);

            // Any other direction value moves nothing, but the grid is still rebound.
            switch (iDirection)
            {
                case 1:
                    Documents.OrderUp(iDocumentID);
                    break;
                case 0:
                    Documents.OrderDown(iDocumentID);
                    break;
            }

            // Rebind raises NeedDataSource again, so the new order is shown.
            RadGrid1.Rebind();
        }

        protected void RadGrid1_InsertCommand(object source, GridCommandEventArgs e)
        {
            GridEditableItem editedItem = e.Item as GridEditableItem;
            Documents Documents = new Documents(System.Convert.ToInt32(Request.QueryString["ProjectID"]), this.UserID, true);
            DropDownList ddlDocType = (DropDownList)editedItem.FindControl("ddlDocType");

            // Value 0 is the placeholder item that ItemDataBound inserts at the top of the
            // dropdown, so a real type must be chosen before anything is created.
            if(Convert.ToInt32(ddlDocType.SelectedValue) > 0)
            {
                // Add creates the document with the chosen type; name and description are then set
                // on the returned object.
                Document doc = Documents.Add((Convert.ToInt32(ddlDocType.SelectedValue)));
                TextBox txtDocDesc = (TextBox)editedItem.FindControl("txtDocDesc");
                TextBox txtDocName = (TextBox)editedItem.FindControl("txtDocName");

                doc.Name = txtDocName.Text;
                doc.Description = txtDocDesc.Text;

                BeldeRen.ExecSummary ExecSummary = null;

                // An executive-summary document also gets a companion ExecSummary whose heading is
                // the new document's ID. ItemDataBound later finds it with LoadByHeading to build
                // the open link.
                if(Convert.ToInt32(ddlDocType.SelectedValue) == System.Convert.ToInt32(BeldeRen.Document.DocumentType.ExecutiveSummary))
                {
                    ExecSummaries ExecSummaries = new ExecSummaries(doc.ProjectID, this.UserID, true);
                    ExecSummary = ExecSummaries.Add(doc.ID);
                    ExecSummary.HeadingID = doc.ID;
                    ExecSummary.Description = txtDocDesc.Text;
                    ExecSummary.Name = txtDocName.Text;
                }
            }
            else
            {
                Alert(this.GetLocalResourceObject("SelectType").ToString());
                // Cancelling the command keeps the insert row open so the user can pick a type.
                e.Canceled = true;
            }            
        }

        protected void OnAjaxUpdate(object sender, ToolTipUpdateEventArgs args)
        {
            // The value is the string registered for the hovered control in ItemDataBound, which
            // is the document ID.
            UpdateToolTip(args.Value, args.UpdatePanel);
        }

        private void UpdateToolTip(string elementID, UpdatePanel panel)
        {
            int iDocumentID = System.Convert.ToInt32(elementID);

            int iVendorID = 0;

            // A missing selection and the string "0" both mean no vendor, so vendor ID 0 is passed
            // on.
            if(Session["SelectedVendorID"] != null && (string)Session["SelectedVendorID"] != "0")
            {
                iVendorID = System.Convert.ToInt32(Session["SelectedVendorID"]);
            }

            GenerateDocument GenerateDocument = new GenerateDocument(this.UserID, iVendorID);
            // The preview is generated with pricing shown and in preview mode.
            GenerateDocument.GenerateOptions.ShowPricing = true;
            GenerateDocument.GenerateOptions.IsPreview = true;

            Label label = new Label();
            // A new GUID per call gives the label a unique ID inside the panel.
            label.ID = System.Guid.NewGuid().ToString();
            // The generated preview markup becomes the label's text and is written out as-is
            // inside the tooltip.
            label.Text = GenerateDocument.GenerateSingleDocumentPreview(iDocumentID, this.UserID);
            panel.ContentTemplateContainer.Controls.Add(label);
        }

        /// <summary>
        /// Runs once for every grid item: command bar, data rows, edit and insert rows. The type
        /// list below is rebuilt on each call, whether or not the item needs it.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            Document Document = null;
            Project Project = null;
            int iProjectID = Convert.ToInt32(Request.QueryString["ProjectID"]);
            
            DocumentTypeList FullDocumentTypeList = new DocumentTypeList();
            // Vendor users skip the loop, so their list stays as this constructor leaves it. Other
            // users get each permitted type appended.
            DocumentTypeList FilteredDocumentTypeList = new DocumentTypeList(this.UserID, false);

            if(!User.isVendorUser(this.UserID))
            {
                foreach(DocumentType DocumentType in FullDocumentTypeList)
                {
                    // Type ID 5 is added only when the RecommededSpares product feature is on and
                    // the user has Insert permission for it.
                    if(DocumentType.ID == 5)
                    {
                        if(Globals.isProductFeature(ProductFeatures.RecommededSpares))
                        {
                            if(RoleManager.IsEnable(UserID, iProjectID, DocumentType.ID, Permisson.Insert))
                            {
                                FilteredDocumentTypeList.m_Items.Add(DocumentType);
                            }
                        }
                    }
                    else if(DocumentType.ID == 9)
                    {
                        // Type ID 9 is added only when the ExecutiveSummary product feature is on
                        // and the user has Insert permission for it.
                        if(Globals.isProductFeature(ProductFeatures.ExecutiveSummary))
                        {
                            if(RoleManager.IsEnable(UserID, iProjectID, DocumentType.ID, Permisson.Insert))
                            {
                                FilteredDocumentTypeList.m_Items.Add(DocumentType);
                            }
                        }                        
                    }
                    else
                    {
                        // All other types need only Insert permission.
                        if(RoleManager.IsEnable(UserID, iProjectID, DocumentType.ID, Permisson.Insert))
                        {
                            FilteredDocumentTypeList.m_Items.Add(DocumentType);
                        }                        
                    }
                }
            }

            if(e.Item is GridCommandItem)
            {
                Project = new Project(iProjectID, this.UserID);
                GridCommandItem commandItemPlaceHolder = (GridCommandItem)e.Item;
                Button btnAdd = (Button)commandItemPlaceHolder.FindControl("AddNewRecordButton");
                LinkButton btnInitInsert = (LinkButton)commandItemPlaceHolder.FindControl("InitInsertButton");

                // Adding is allowed while approval is below Ready4Client and TA status is Active,
                // or once approval reaches Ready4Vendors. An approval status from Ready4Client up
                // to but not including Ready4Vendors hides both buttons whatever the TA status.
                // This relies on the enum's underlying order.
                if((Project.ApprovalStatus < ProjectApprovalStatusType.Ready4Client && Project.TAStatus == BeldeRen.status.Active) || 
                        Project.ApprovalStatus >= ProjectApprovalStatusType.Ready4Vendors)
                {
                    // Even in an allowed state, the buttons are hidden when the user may insert no
                    // type at all.
                    btnAdd.Visible = FilteredDocumentTypeList.Count > 0 ? true : false;
                    btnInitInsert.Visible = FilteredDocumentTypeList.Count > 0 ? true : false;
                }
                else
                {
                    btnAdd.Visible = false;
                    btnInitInsert.Visible = false;
                }
            }

            if(e.Item is GridEditableItem && e.Item.IsInEditMode)
            {
                GridEditableItem editedItem = e.Item as GridEditableItem;
                DropDownList ddlDocType = (DropDownList)editedItem.FindControl("ddlDocType");

                // Types are sorted by name before binding so the dropdown lists them
                // alphabetically.
                FilteredDocumentTypeList.SortField = "Name";
                FilteredDocumentTypeList.SortOrder = SortOrder.Ascending;
                FilteredDocumentTypeList.Sort();
                
                ddlDocType.DataTextField = "Name";
                ddlDocType.DataValueField = "ID";
                ddlDocType.DataSource = FilteredDocumentTypeList;
                ddlDocType.DataBind();
                // The placeholder takes index 0 with value "0"; InsertCommand rejects that value.
                ddlDocType.Items.Insert(0, new ListItem(this.GetLocalResourceObject("SelectType").ToString(), "0"));

                // For the insert row there is no bound document, so Eval or the Document load
                // throws and the catch treats the row as new. An existing document whose type is
                // not in the filtered list also lands in the catch, because setting SelectedValue
                // to a value not among the items throws.
                try
                {
                    Document = new Document((int)DataBinder.Eval(e.Item.DataItem, "ID"), this.UserID);
                    ddlDocType.SelectedValue = Document.TypeID.ToString();
                }
                catch
                {
                    ddlDocType.SelectedValue = "0";
                    TextBox txtDocName = (TextBox)editedItem.FindControl("txtDocName");
                    // New rows start with the "NewDocument" resource text as their name.
                    txtDocName.Text = this.GetLocalResourceObject("NewDocument").ToString();
                }
            }

            if(e.Item.ItemType == GridItemType.Item || e.Item.ItemType == GridItemType.AlternatingItem)
            {
                Image imgPreview = (Image)e.Item.FindControl("imgPreview");
                imgPreview.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Preview24.gif", Page.Theme);
                // This is the same control as imgPreview, looked up again as a plain Control for
                // the tooltip registration.
                Control imgPreviewLnk = e.Item.FindControl("imgPreview");
                
                Document = new Document((int)DataBinder.Eval(e.Item.DataItem, "ID"), this.UserID);

                // Spare lists, recommended spares and executive summaries get no preview. Other
                // types register the icon with the tooltip manager, with the document ID as the
                // value that OnAjaxUpdate receives.
                if(Document.TypeID != (int)Document.DocumentType.SpareList
                    && Document.TypeID != (int)Document.DocumentType.RecommededSpares
                    && Document.TypeID != (int)Document.DocumentType.ExecutiveSummary)
                {
                    if (!object.Equals(imgPreviewLnk, null) && !object.Equals(RadToolTipManager1, null))
                    {
                        RadToolTipManager1.TargetControls.Add(imgPreviewLnk.ClientID, Document.ID.ToString(), true);
                    }
                    imgPreviewLnk.Visible = true;
                }
                else
                {
                    imgPreviewLnk.Visible = false;
                }                
            }

            // Unlike the preview block above, this one also covers the selected row.
            if(e.Item.ItemType == GridItemType.Item || e.Item.ItemType == GridItemType.AlternatingItem 
                || e.Item.ItemType == GridItemType.SelectedItem)
            {
                Document = new Document((int)DataBinder.Eval(e.Item.DataItem, "ID"), this.UserID);
                // The language context is set only when Initialize has stored a language ID.
                if(!string.IsNullOrEmpty(this.hdLanguageID.Value))
                {
                    Document.LanguageContextID = System.Convert.ToInt32(this.hdLanguageID.Value);
                }
                Project = new Project(Document.ProjectID, this.UserID);

                #region Spare Lists Access
                // Spare-list documents skip this whole block and reach Display = false at the end,
                // as do rows the user may not view. A row is shown when the user has View
                // permission, the user ID is 1, or the project status is ArchiveWeb.
                if(Document.TypeID != (int)Document.DocumentType.SpareList)
                {
                    if(RoleManager.IsEnable(UserID, Project.ID, Document.TypeID, Permisson.View) || UserID == 1 || 
                        Project.Status == ProjectStatusType.ArchiveWeb)
                    {
                        Image imgEmail = (Image)e.Item.FindControl("ImageEmail");

                        Image imgExclamation = (Image)e.Item.FindControl("ImageIncomplete");

                        imgEmail.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/mail24.gif", Page.Theme);

                        imgExclamation.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/YelowAlert24.gif", 
                            Page.Theme);

                        // ValidateIncomplete returns ValidateError.Unknown when nothing is
                        // flagged; any other value shows the warning icon with matching text.
                        ValidateError iValidate = Document.ValidateIncomplete;

                        if (Document.ValidateUnreadEmail)
                        {
                            imgEmail.Visible = true;
                            // The unread-mail tooltip always uses the EmailRecipient validation
                            // text.
                            imgEmail.ToolTip = GetValidationText(ValidateError.EmailRecipient);
                        }
                        else
                        {
                            imgEmail.Visible = false;
                        }

                        if (iValidate != ValidateError.Unknown)
                        {
                            imgExclamation.Visible = true;
                            imgExclamation.ToolTip = GetValidationText(iValidate);
                        }
                        else
                        {
                            imgExclamation.Visible = false;
                        }

                        e.Item.Visible = true;

                        HyperLink lblDocumentName = (HyperLink)e.Item.FindControl("HyperLinkOpenDocument");

                        if (lblDocumentName != null)
                        {
                            lblDocumentName.Text = Document.Name;

                            // On an ArchiveWeb project the name link is always enabled. Otherwise
                            // it needs View permission, so a row shown only because the user ID is
                            // 1 can still have a disabled link.
                            if (Project.Status == ProjectStatusType.ArchiveWeb)
                            {
                                lblDocumentName.Enabled = true;
                            }
                            else
                            {
                                lblDocumentName.Enabled = RoleManager.IsEnable(UserID, Project.ID, Document.TypeID, Permisson.View);
                            }

                            // The client click handler depends on the type. Executive summaries
                            // open by the ExecSummary record linked to this heading, which
                            // InsertCommand created.
                            if (Document.TypeID == (int)Document.DocumentType.ExecutiveSummary)
                            {
                                ExecSummaries ExecSummaries = new ExecSummaries(Project.ID, this.UserID, true);
                                BeldeRen.ExecSummary ExecSummary = ExecSummaries.LoadByHeading(Document.ID);

                                if (lblDocumentName.Enabled)
                                {
                                    // The click handler is attached only while the link is
                                    // enabled.
                                    lblDocumentName.Attributes.Add("onClick", string.Format("JavaScript:return ShowExecSummary({0},{1});", Project.ID, ExecSummary.ID));
                                }
                            }
                            else if (Document.TypeID == (int)Document.DocumentType.RecommededSpares)
                            {
                                if (lblDocumentName.Enabled)
                                {
                                    lblDocumentName.Attributes.Add("onClick", string.Format("JavaScript:return ShowRecommendedSpares({0},{1});", Project.ID, Document.ID));
                                }
                            }
                            else
                            {
                                if (lblDocumentName.Enabled)
                                {
                                    lblDocumentName.Attributes.Add("onClick", string.Format("JavaScript:return ShowDocument({0},{1});", Project.ID, Document.ID));
                                }
                            }
                        }

                        ImageButton btnEdit = (ImageButton)e.Item.FindControl("ImageButtonEdit");

                        if(btnEdit != null)
                        {
                            btnEdit.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Properties24.gif", Page.Theme);

                            // Vendor users never see the edit button.
                            if(User.isVendorUser(this.UserID))
                            {
                                btnEdit.Visible = false;
                            }
                            else
                            {
                                btnEdit.Visible = true;
                            }

                            // ArchiveWeb hides the button after the vendor check, so it overrides
                            // that check. Otherwise the button stays visible but is enabled only
                            // with Edit permission.
                            if(Project.Status == ProjectStatusType.ArchiveWeb)
                            {
                                btnEdit.Visible = false;
                            }
                            else
                            {
                                btnEdit.Enabled = RoleManager.IsEnable(UserID, Project.ID, Document.TypeID, Permisson.Edit);
                            }
                        }

                        ImageButton btnCopyLink = (ImageButton)e.Item.FindControl("ImageButtonCopyDocument");
                        btnCopyLink.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/Copy24.gif", this.Page.Theme);

                        if(btnCopyLink != null)
                        {
                            // Copy uses the same approval and TA-status gate as the add buttons.
                            if((Project.ApprovalStatus < ProjectApprovalStatusType.Ready4Client && Project.TAStatus == BeldeRen.status.Active) 
                                || Project.ApprovalStatus >= ProjectApprovalStatusType.Ready4Vendors)
                            {
                                // Here any status at or above ArchiveWeb hides the button, while
                                // the edit and delete checks compare for equality.
                                if(Project.Status >= ProjectStatusType.ArchiveWeb)
                                {
                                    btnCopyLink.Visible = false;
                                }
                                else
                                {
                                    if(User.isVendorUser(this.UserID))
                                    {
                                        btnCopyLink.Visible = false;
                                    }
                                    else
                                    {
                                        btnCopyLink.Visible = true;
                                    }

                                    btnCopyLink.Enabled = RoleManager.IsEnable(UserID, Project.ID, Document.TypeID, Permisson.Edit);
                                }

                                if(btnCopyLink.Enabled)
                                {
                                    // The client-side CopyDocument call receives the session ID,
                                    // project ID and document ID.
                                    btnCopyLink.Attributes.Add("onClick", string.Format("JavaScript:return CopyDocument('{0}',{1}, {2});", Session.SessionID, Project.ID, Document.ID));
                                }
                            }
                            else
                            {
                                btnCopyLink.Visible = false;
                            }
                        }

                        ImageButton btnReminder = (ImageButton)e.Item.FindControl("ImageButtonReminder");
                        btnReminder.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Alarm24.gif", this.Page.Theme);

                        // The Reminder product feature decides visibility first; the status check
                        // below can still hide the button.
                        if(Globals.isProductFeature(ProductFeatures.Reminder))
                        {
                            btnReminder.Visible = true;
                        }
                        else
                        {
                            btnReminder.Visible = false;
                        }

                        if(btnReminder != null)
                        {
                            // At or above ArchiveWeb the button is hidden. Otherwise it opens the
                            // reminder UI for this document and user.
                            if(Project.Status >= ProjectStatusType.ArchiveWeb)
                            {
                                btnReminder.Visible = false;
                            }
                            else
                            {
                                btnReminder.Attributes.Add("onClick", string.Format("return ReminderUIOpen({0},{1})", Document.ID.ToString(), UserID.ToString()));
                            }
                        }

                        ImageButton btnDel = (ImageButton)e.Item.FindControl("ImageButtonDelete");

                        // Every path through the delete section ends in a return, so a viewable
                        // row never reaches the Display = false at the end of the method.
                        if (btnDel == null)
                        {
                            return;
                        }

                        btnDel.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Delete24.gif", Page.Theme);

                        // Delete uses the same approval and TA-status gate as add and copy.
                        if((Project.ApprovalStatus < ProjectApprovalStatusType.Ready4Client && Project.TAStatus == BeldeRen.status.Active) || 
                                Project.ApprovalStatus >= ProjectApprovalStatusType.Ready4Vendors)
                        {
                            if(Project.Status == ProjectStatusType.ArchiveWeb)
                            {
                                btnDel.Visible = false;
                            }
                            else
                            {
                                if(User.isVendorUser(this.UserID))
                                {
                                    btnDel.Visible = false;
                                }
                                else
                                {
                                    btnDel.Visible = true;
                                }

                                // The button stays visible but is enabled only with Delete
                                // permission.
                                btnDel.Enabled = RoleManager.IsEnable(UserID, Project.ID, Document.TypeID, Permisson.Delete);
                            }

                            // A disabled button gets no confirm handler.
                            if(!btnDel.Enabled)
                            {
                                return;
                            }

                            // The confirm text comes from the "DeleteConfirm" resource. Returning
                            // false from the click handler stops the postback, so DeleteCommand
                            // runs only after the user confirms.
                            btnDel.Attributes.Add("onClick", string.Format("JavaScript:return confirm('{0}');", 
                                this.GetLocalResourceObject("DeleteConfirm").ToString()));
                            return;
                        }

                        // Outside the allowed approval states the delete button is hidden.
                        btnDel.Visible = false;
                        return;
                    }
                }
                // Reached only for spare-list documents and rows the user may not view; these rows
                // are hidden.
                e.Item.Display = false;
                #endregion 
            }
        }

        protected void RadGrid1_DeleteCommand(object source, GridCommandEventArgs e)
        {
            // The row's ID data key is read from the row's Hashtable and converted through its
            // string form.
            int iDocumentID = 
                System.Convert.ToInt32(((Hashtable) ((GridDataItem) e.Item).OwnerTableView.DataKeyValues[e.Item.ItemIndex])["ID"].ToString());

            // Removal goes through a Documents list freshly loaded for the ProjectID in the query
            // string.
            Documents Documents = new Documents(System.Convert.ToInt32(Request.QueryString["ProjectID"]), this.UserID, true);
            Documents.Remove(iDocumentID);
        }
    }
}
