/*
 * Renders a user control that lists attachments for a project or a job in two Telerik grids. A
 * host calls Initialize for a project or InitializeJobAttachments for a job. The project path
 * fills RadGrid1 with heading-linked attachments for one vendor and RadGrid2 with the project's
 * own attachments. The job path hides the heading rows and shows only job attachments in RadGrid2.
 * Project, job, vendor and sort state live in hidden inputs so later postbacks such as sorting,
 * comment editing, sent-to-customer toggles and deletes can rebind the same data.
 */
namespace SharedControls
{
    #region

    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Telerik.Web.UI;
    using BeldeRen;
    using BeldeRen.BaseClasses;

    #endregion

    public class AttachmentsList : BaseUserControl
    {
        /// <summary>
        /// Set during Initialize when the user is a vendor; nothing else in this class reads it.
        /// </summary>
        protected bool isVendor;
        protected RadCodeBlock RadCodeBlock1;
        protected Panel PanelMain;
        protected Panel PanelInternalLogin;
        protected VendorSelector VendorSelector1;
        protected Panel PanelAttachmentsList;
        protected HtmlTable TableAttachmentsList;
        protected HtmlTableRow Tr1;
        protected HtmlTableCell Td1;
        protected Label LabelDocumentAttachments;
        protected HtmlTableRow Tr2;
        protected HtmlTableCell Td2;
        protected RadGrid RadGrid1;
        protected HtmlTableRow Tr4;
        protected HtmlTableCell Td3;
        protected HtmlTableRow RowProjectAttachmentGridHeading;
        protected HtmlTableCell Td4;
        protected Label LabelProjectAttachments;
        protected HtmlTableRow RowProjectAttachmentGrid;
        protected HtmlTableCell Td5;
        protected RadGrid RadGrid2;
        protected HtmlTableRow Tr5;
        protected HtmlTableCell Td6;
        protected Panel PanelAttachmentComment;
        protected Label Label1;
        protected TextBox txtComment;
        protected ImageButton btnUpdate;
        protected ImageButton btnClose;
        protected HtmlTableRow RowUploadAttachments;
        protected HtmlTableCell Td7;
        protected Label LabelUploadAttachments;
        protected HtmlTableRow RowUpload;
        protected HtmlTableCell Td8;
        protected FileUploader FileUploader1;
        /// <summary>
        /// Hidden inputs keep the control's state across postbacks; each postback handler converts
        /// these strings back to integers before rebinding.
        /// </summary>
        protected HtmlInputHidden hdProjectID;
        protected HtmlInputHidden hdJobID;
        protected HtmlInputHidden hdSelectedVendorID;
        protected HtmlInputHidden hdSelectedValue;
        protected HtmlInputHidden SortField;
        protected HtmlInputHidden SortOrder;
        protected HtmlInputHidden AttachmentSelectedID;
        protected Button Button1;
        protected Button btnHidePanel;
        protected Button ButtonAction;
        /// <summary>
        /// Posted command string read by ButtonAction_Click, shaped as a pipe-separated command
        /// name followed by the attachment ID and, for some commands, a value.
        /// </summary>
        protected HtmlInputHidden hdButtonAction;

        /// <summary>
        /// Skins are reapplied on every request, but the vendor ID is copied from session only on
        /// the first load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            RadGrid1.Skin = Skin(false, false);
            RadGrid2.Skin= Skin(false, false);

            
            if (!Page.IsPostBack)
            {
                // A session vendor other than "0" or "1" is copied only when a real project ID is
                // present and the hidden vendor is not already "1". The value "1" itself is always
                // copied.
                if (Session["SelectedVendorID"] != null && (string)Session["SelectedVendorID"] != "0" && (string)Session["SelectedVendorID"] != "1")
                {
                    if (hdProjectID.Value != "0" && hdProjectID.Value != "-1" && hdSelectedVendorID.Value != "1")
                    {
                        hdSelectedVendorID.Value = Session["SelectedVendorID"].ToString();
                    }
                }

                else if ((string)Session["SelectedVendorID"] == "1")
                {
                    hdSelectedVendorID.Value = Session["SelectedVendorID"].ToString();
                }
            }
        }

        /// <summary>
        /// Must run before any postback handler here, because it seeds the project ID, the default
        /// sort (Name, ascending) and the vendor ID those handlers read back.
        /// </summary>
        public void Initialize(int iProjectID)
        {
            hdProjectID.Value = iProjectID.ToString();
            SortField.Value = "Name";
            // The sort order is stored as the enum's integer value so BindDatatoGrid can cast it
            // back after a postback.
            SortOrder.Value = ((int)BeldeRen.SortOrder.Asc).ToString();

            User user = new User(UserID, "");

            hdSelectedValue.Value = "0";

            PanelAttachmentComment.Visible = false;

            // Vendor users see only their own unit's rows and never the internal vendor selector.
            if (user.isVendor == true)
            {
                this.isVendor = true;
                PanelInternalLogin.Visible = false;
                this.hdSelectedVendorID.Value = user.UnitID.ToString();
                BindDatatoGrid(user.UnitID);
       

            }
            else
            {
                // Internal users pick a vendor through VendorSelector1, and the grid binds to the
                // vendor ID held in session. Convert.ToInt32 needs that value to be numeric.
                VendorSelector1.Initialize(iProjectID, GetLocalResourceObject("LabelMsg.SelectVendor").ToString(), "ATTACHMENT", true);
                hdSelectedVendorID.Value = Session["SelectedVendorID"].ToString();
                BindDatatoGrid(Convert.ToInt32(hdSelectedVendorID.Value));

                // The internal panel stays hidden until the project's approval status reaches
                // Approval.
                if (Project.GetApprovalStatus(iProjectID) < BeldeRen.ProjectApprovalStatus.Approval)
                {
                    PanelInternalLogin.Visible = false;
                }
 

            }
        }
        
        /// <summary>
        /// The job view reuses the project-attachment grid and hides the heading-attachment rows
        /// (Tr1, Tr2, Tr4) and the vendor selector.
        /// </summary>
        public void InitializeJobAttachments(int iJobID)
        {
            hdJobID.Value = iJobID.ToString();

            PanelInternalLogin.Visible = false;
            LabelProjectAttachments.Text = GetLocalResourceObject("JobAttachments").ToString();
            Tr1.Visible = false;
            Tr2.Visible = false;
            Tr4.Visible = false;
                    
            BindJobAttachmentsGrid(iJobID);

        }

        /// <summary>
        /// Job attachments are always sorted by Name ascending; RadGrid2's sort handler does
        /// nothing, so this is the only ordering.
        /// </summary>
        private void BindJobAttachmentsGrid(int iJobID)
        {
                Job job = new Job(iJobID, UserID);
                job.Attachments.SortOrder = BeldeRen.SortOrder.Asc;
                job.Attachments.SortField = "Name";
                job.Attachments.Sort();
                PanelAttachmentComment.Visible = false;
                // The sent-to-customer template column is hidden for jobs, and the uploader is
                // bound to the job ID as a job attachment.
                RadGrid2.Columns.FindByUniqueName("TemplateColumn1").Visible = false;
                RadGrid2.DataSource = job.Attachments;
                RadGrid2.DataBind();

                FileUploader1.Initialize(iJobID, GetLocalResourceObject("LabelUpload").ToString(), ClientID, BeldeRen.AttachmentType.JOBATTACHMENT);
        }

        /// <summary>
        /// Loads heading-linked attachments for the given unit, sorted by the field and order kept
        /// in the hidden inputs.
        /// </summary>
        private void BindDatatoGrid(int iUnitID)
        {
            HeadingHierarchies headings = new HeadingHierarchies(Convert.ToInt32(hdProjectID.Value), UserID, iUnitID, true);
            headings.SortField = SortField.Value;
            headings.SortOrder = (BeldeRen.SortOrder)Convert.ToInt32(SortOrder.Value);
            headings.Sort();

            RadGrid1.DataSource = headings;
            RadGrid1.DataBind();

            // Template projects get no project-attachment grid and no upload rows. Only the
            // heading grid is shown.
            if (Project.isTemplate(Convert.ToInt32(hdProjectID.Value)))
            {
                RowUpload.Visible = false;
                RowUploadAttachments.Visible = false;
                RowProjectAttachmentGrid.Visible = false;
                RowProjectAttachmentGridHeading.Visible = false;
            }
            else
            {
                BindProjectAttachmentsGrid();
            }
        }

        /// <summary>
        /// Loads the user again to choose which attachments RadGrid2 shows, so it gives the same
        /// result however it is reached.
        /// </summary>
        protected void BindProjectAttachmentsGrid()
        {
            User user = new User(UserID, "");
            Attachments attachs = new Attachments(false);


            // Vendors see only attachments flagged as sent to the customer. They get no
            // sent-to-customer or action columns and no upload area.
            if (user.isVendor == true)
            {
                RadGrid2.Columns.FindByUniqueName("TemplateColumn1").Visible = false;
                RadGrid2.Columns.FindByUniqueName("TemplateColumnAction").Visible = false;
                RowUpload.Visible = false;
                RowUploadAttachments.Visible = false;
                attachs.LoadProjectAttachmentsSentToCustomer(Convert.ToInt32(hdProjectID.Value));

            }
            else
            {
                attachs.LoadProjectAttachments(Convert.ToInt32(hdProjectID.Value));

                 // Only internal users get an uploader, bound to the project ID as a project
                 // attachment.
                 FileUploader1.Initialize(Convert.ToInt32(hdProjectID.Value), GetLocalResourceObject("LabelUpload").ToString(), ClientID, BeldeRen.AttachmentType.ProjectAttachment);
            }
            RadGrid2.DataSource = attachs;
            RadGrid2.DataBind();
        }

        /// <summary>
        /// The new sort field and order go into the hidden inputs first, so later rebinds keep this
        /// sort.
        /// </summary>
        protected void Radgrid1_SortCommand(object sender, GridSortCommandEventArgs e)
        {
            SortField.Value = e.SortExpression;
            SortOrder.Value = ((int)e.NewSortOrder).ToString();
            BindDatatoGrid(Convert.ToInt32(hdSelectedVendorID.Value));
        }
        
        /// <summary>
        /// Runs for every grid item, header included, and builds a Project from the hidden project
        /// ID each time.
        /// </summary>
        protected void Radgrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            Project project = new Project(Convert.ToInt32(hdProjectID.Value), "");
            foreach (GridColumn column in RadGrid1.Columns)
            {
                // The Response column is hidden while the project's approval status is at or
                // before Planning, by enum order.
                if (column.HeaderText == "Response" && project.ApprovalStatus <= BeldeRen.ProjectApprovalStatus.Planning)
                {
                    column.Visible = false;
                }
            }

            if (e.Item.ItemType == GridItemType.Item || e.Item.ItemType == GridItemType.AlternatingItem || e.Item.ItemType == GridItemType.SelectedItem)
            {
                HeadingHierarchy headingHierarchy = (HeadingHierarchy)e.Item.DataItem;
                HyperLink attachmentHyperLink = (HyperLink)e.Item.FindControl("HyperLink1");
                // AttachmentItem is joined to the resolved ~/controls path, so the link opens it
                // under that folder.
                attachmentHyperLink.NavigateUrl = string.Format("{0}/{1}", this.Page.ResolveUrl("~/controls"), headingHierarchy.AttachmentItem);
                attachmentHyperLink.Text = headingHierarchy.AttachmentName;

                Image imageEmail = (Image)e.Item.FindControl("ImageEmail");
                imageEmail.ImageUrl = this.Page.ResolveUrl(string.Format("~/App_Themes/{0}/img/icons/treeicons/mail24.gif", this.Page.Theme));

                // The mail icon shows only for attachments whose linked type is exactly
                // "Correspond".
                if (headingHierarchy.AttachmentTypeLinked != "Correspond")
                    imageEmail.Visible = false;

                HyperLink label = (HyperLink)e.Item.FindControl("lblHeadingName");

                label.Text = headingHierarchy.HeadingResponseDetail;
                // The tooltip carries the full heading hierarchy string, while the link text shows
                // only the response detail.
                e.Item.ToolTip = headingHierarchy.HeadingHierarchyString;
            }
        }

        protected void btnHidePanel_Click(object sender, EventArgs e)
        {
            PanelAttachmentsList.Visible = false;
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            BindDatatoGrid(Convert.ToInt32(hdSelectedVendorID.Value));
            PanelAttachmentsList.Visible = true;
        }

        protected void RadGrid2_SortCommand(object source, GridSortCommandEventArgs e)
        { 
    

        }

        /// <summary>
        /// The FindControl results are checked for null, so items in either layout (project or job,
        /// vendor or internal) bind without error.
        /// </summary>
        protected void RadGrid2_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item.ItemType == GridItemType.Item || e.Item.ItemType == GridItemType.AlternatingItem || e.Item.ItemType == GridItemType.SelectedItem)
            {
                Attachment attachment = (Attachment)e.Item.DataItem;
                ImageButton deleteAttachmentButton  = (ImageButton)e.Item.FindControl("ImageButtonDelete");

                if (deleteAttachmentButton != null)
                {
                    // Delete is enabled only with UPDATE permission on the Attachment function.
                    // Only then is the client confirm script added, passing the localized message
                    // and the attachment ID.
                    deleteAttachmentButton.Enabled = RoleManager.IsEnable(UserID, Convert.ToInt32(hdProjectID.Value), BeldeRen.Function.Attachment, BeldeRen.Permisson.UPDATE);
                    
                    
                    if (deleteAttachmentButton.Enabled)
                    {
                        deleteAttachmentButton.Attributes.Add("onClick", string.Format("JavaScript:return  AttachmentDeleting('{0}',{1});", GetLocalResourceObject("ConfirmMSG").ToString(), attachment.ID));
                    }
                }


                HyperLink attachmentHyperLink = (HyperLink)e.Item.FindControl("HyperLink1");
                if (attachmentHyperLink != null)
                {
                    // Downloads go through GetFile.aspx with the attachment ID in the query
                    // string.
                    attachmentHyperLink.NavigateUrl = string.Format("{0}/GetFile.aspx?ATTACHMENTID={1}", this.Page.ResolveUrl("~/controls"), attachment.ID);
                    attachmentHyperLink.Text = attachment.Name;
                }

                LinkButton commentButton = (LinkButton)e.Item.FindControl("btnEdit");
                if (commentButton != null)
                {
                    // The comment link always gets the client handler. The edit image button below
                    // gets it only when UPDATE permission is granted.
                    commentButton.Attributes.Add("OnClick", string.Format("return AttachmentCommentEdit({0});", attachment.ID));
                }

                ImageButton editImageButton = (ImageButton)e.Item.FindControl("ImageButtonEdit");
                if (editImageButton != null)
                {
                    editImageButton.Enabled = RoleManager.IsEnable(UserID, Convert.ToInt32(hdProjectID.Value), BeldeRen.Function.Attachment, BeldeRen.Permisson.UPDATE);
                    
                    if (editImageButton.Enabled)
                    {
                        editImageButton.Attributes.Add("OnClick", string.Format("return AttachmentCommentEdit({0});", attachment.ID));
                    }


                }

                CheckBox ckSentCustomer = (CheckBox)e.Item.FindControl("ckSentCustomer");

                if (ckSentCustomer != null)
                {
                    // The checkbox's client handler gets the attachment ID and the checkbox's own
                    // ClientID. Its checked state mirrors SentToCustomer.
                    ckSentCustomer.Attributes.Add("OnClick", string.Format("return ckSentToCustomerClicked({0}, {1});", attachment.ID, ckSentCustomer.ClientID));
                    ckSentCustomer.Checked = attachment.SentToCustomer;
                }
            }
        }

        /// <summary>
        /// The attachment ID is read from the item's third cell. Redirecting to the same URL ends
        /// the response and reloads the page with fresh data.
        /// </summary>
        protected void RadGrid2_DeleteCommand(object source, GridCommandEventArgs e)
        {
            Attachments attachs = new Attachments(false);
            attachs.Remove(Convert.ToInt32(e.Item.Cells[2].Text));
            Response.Redirect(Request.RawUrl);
        }

        /// <summary>
        /// Does the same removal as RadGrid2_DeleteCommand when the command name is "Delete".
        /// </summary>
        protected void RadGrid2_ItemCommand(object source, GridCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                Attachments attachs = new Attachments(false);
                attachs.Remove(Convert.ToInt32(e.Item.Cells[2].Text));
                Response.Redirect(Request.RawUrl);
            }

        }

        /// <summary>
        /// Runs only for a selected attachment ID greater than zero. It then rebinds whichever grid
        /// this control was set up for.
        /// </summary>
        protected void btnUpdate_Click(object sender, ImageClickEventArgs e)
        {

            if (Convert.ToInt32(AttachmentSelectedID.Value) > 0)
            {

                Attachment attachment = new Attachment(Convert.ToInt32(AttachmentSelectedID.Value), "");
                attachment.Comment = txtComment.Text;

                // A project ID above zero means the control was started by Initialize; otherwise
                // the job ID from InitializeJobAttachments is used.
                if (Convert.ToInt32(hdProjectID.Value) > 0)
                {
                    BindProjectAttachmentsGrid();
                }
                else
                {
                    BindJobAttachmentsGrid(Convert.ToInt32(hdJobID.Value));
                }
                PanelAttachmentComment.Visible = false;

            }

        }

        protected void btnClose_Click(object sender, ImageClickEventArgs e)
        {
            PanelAttachmentComment.Visible = false;
        }
        protected void RadGrid2_NeedDataSource(object source, GridNeedDataSourceEventArgs e)
        {

        }

        /// <summary>
        /// Decodes the posted action. For example, "SENTTOCUSTOMER|42|true" gives sValue =
        /// ["SENTTOCUSTOMER", "42", "true"], so sValue[1] is the attachment ID and sValue[2] the
        /// new flag. A value without a pipe has no sValue[1], and indexing it throws.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string[] sVTeamIDs;
            string[] sValue;
            char[] splitter = { '|' };


            string sActionValue = hdButtonAction.Value;

            sValue = sActionValue.Split(splitter);
            string sPara = sValue[1];
            char[] splitter2 = { ',' };
            sVTeamIDs = sPara.Split(splitter2);
            string sCommandName = sValue[0];

            Attachment attachment = null;
            Attachments attachs;


            switch (sCommandName)
            {
                // Loads the attachment's current comment into the edit panel and shows it.
                // AttachmentSelectedID, read by btnUpdate_Click, is not set here.
                case "ATTACHMENTCOMMENTCLICKED":
                    attachment = new Attachment(Convert.ToInt32(sValue[1]), "");

                    this.txtComment.Text = attachment.Comment;
                    PanelAttachmentComment.Visible = true;
                    break;
                // Needs a third segment, which Convert.ToBoolean parses (for example "true" or
                // "false"). The project grid is then rebound.
                case "SENTTOCUSTOMER":
                    attachment = new Attachment(Convert.ToInt32(sValue[1]), "");
                    attachment.SentToCustomer = Convert.ToBoolean(sValue[2]);
                    BindProjectAttachmentsGrid();
                    break;
                case "ATTACHMENTDELETING":
                    // The delete goes ahead only when RoleManager grants UPDATE on the project's
                    // Attachment function; otherwise the switch exits with nothing changed.
                    if (!RoleManager.IsEnable(UserID, Convert.ToInt32(hdProjectID.Value), BeldeRen.Function.Attachment, BeldeRen.Permisson.UPDATE))
                    {
                        break;
                    }
                    attachs = new Attachments(false);
                    attachs.Remove(Convert.ToInt32(Convert.ToInt32(sValue[1])));

                    // As in btnUpdate_Click, the project ID decides whether the project grid or
                    // the job grid is rebound after the removal.
                    if (Convert.ToInt32(hdProjectID.Value) > 0)
                    {
                        BindProjectAttachmentsGrid();
                    }
                    else
                    {
                        BindJobAttachmentsGrid(Convert.ToInt32(hdJobID.Value));
                    }

                    PanelAttachmentComment.Visible = false;
                    break;

                default:
                    break;
            }

        }
    }
}
