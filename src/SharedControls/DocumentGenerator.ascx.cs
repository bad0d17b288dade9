/*
 * Builds a panel where a user chooses options for a project's printable documents and gets links
 * that open them through client-side script, plus a link for an MS Project export. Initialize
 * stores the project ID in HiddenFieldProjectID, and each later postback reads it back from there.
 * Clicking the generate link opens PanelMain, fills the language list, chooses which options to
 * show from the project's type and approval status, then binds the main document grid and the
 * repeater of linked sub-tenders. The chosen vendor is kept in Session["SelectedVendorID"]. The
 * type-specific binders write it and SetItemVisibility reads it, so a binder must run before
 * visibility is worked out.
 */
namespace SharedControls
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using Telerik.Web.UI;
    using BeldeRen;

    using BeldeRen.BaseClasses;

    public partial class DocumentGenerator : BaseUserControl
    {
        /// <summary>
        /// Runs on every request but only skins the main grid; everything else is set by Initialize
        /// or by the event handlers.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            RadGridDocumentList.Skin = base.Skin(false, false);
        }



        /// <summary>
        /// A new vendor choice changes the session vendor ID that SetItemVisibility checks, so the
        /// option visibility is worked out again here from the project's current approval status.
        /// </summary>
        protected void VendorSelector1_SelectionChanged(object sender, ChangeEventArgs e)
        {
            this.PanelInternalDetails.Visible = true;
            BeldeRen.ApprovalStatus oStatus = Project.GetApprovalStatus(Convert.ToInt32(this.HiddenFieldProjectID.Value));

            SetItemVisibility(oStatus);

        }

        /// <summary>
        /// The host must call this first, because every handler below parses the project ID from
        /// the hidden field it fills.
        /// </summary>
        public void Initialize(int iProjectID)
        {
            this.HiddenFieldProjectID.Value = iProjectID.ToString();
            this.PanelMain.Visible = false;
            this.LinkButtonGeneratePrintableDocument.Visible = true;
            // Shown only when the approval status is Awarded or later and an awarded date is
            // recorded; DateTime.MinValue counts as no date.
            this.HyperLinkGenerateMSProject.Visible = (Project.GetApprovalStatus(iProjectID) >= BeldeRen.ApprovalStatus.Awarded && Project.GetAwardedDate(iProjectID) != DateTime.MinValue);
            this.HyperLinkGenerateMSProject.Attributes.Add("onClick", String.Format("JavaScript:GetMSProject({0}, this)", Convert.ToInt32(this.HiddenFieldProjectID.Value)));
            // For System-status projects the permission check is skipped, so both links keep their
            // current Enabled state; otherwise both follow the same
            // PROJECTS_GENERATE_DOCUMENT_PACK view permission.
            if (Project.GetStatus(iProjectID) != ProjectStatusType.System)
            {
                this.LinkButtonGeneratePrintableDocument.Enabled = RoleManager.IsEnable(UserID, Convert.ToInt32(this.HiddenFieldProjectID.Value), Function.PROJECTS_GENERATE_DOCUMENT_PACK, Permisson.View);
                this.HyperLinkGenerateMSProject.Enabled = this.LinkButtonGeneratePrintableDocument.Enabled;
            }

            // Vendor users never see the heading-setting option; all other users always do.
            if (User.isVendorUser(UserID))
            {
                CheckBoxIncludeHeadingSetting.Visible = false;
            }
            else
            {
                CheckBoxIncludeHeadingSetting.Visible = true;
            }
        }

        /// <summary>
        /// Opens the options panel and binds it for the project's kind, then binds the document
        /// lists; the generate link is hidden until LinkButtonClose restores it.
        /// </summary>
        protected void LinkButtonGeneratePrintableDocument_Click(object sender, System.EventArgs e)
        {
            this.PanelMain.Visible = true;

            this.BindLanguage();

            this.PanelInternalDetails.Visible = true;
            // The project is taken from the page's ProjectID query string, not the hidden field,
            // so the page must carry the same ID that Initialize received or the two parts bind
            // different projects.
            Project oProject = new Project(Convert.ToInt32(this.Request.QueryString["ProjectID"]), this.UserID);

            // The template check comes before the type switch, so a template of any type uses
            // template binding; a type ID that matches none of the four cases binds no options and
            // leaves the session vendor and visibility as they were.
            if (Project.isTemplate(oProject.ID))
            {
                this.BindTemplateFields(oProject);
            }
            else
            {
                switch (Project.GetProjectTypeID(oProject.ID))
                {
                    case (int)ProjectType.Tender:
                        this.BindTenderFields(oProject);
                        break;
                    case (int)ProjectType.Contract:
                        this.BindContractFields(oProject);
                        break;
                    case (int)ProjectType.Quote:
                        this.BindQuoteFields(oProject);
                        break;
                    case (int)ProjectType.Project:
                        this.BindProjectFields(oProject);
                        break;
                }
            }
            this.BindDocuments();
            this.LinkButtonGeneratePrintableDocument.Visible = false;
        }

        /// <summary>
        /// Templates, contracts and plain projects reuse the tender binding unchanged, including
        /// its vendor selection and SetItemVisibility call.
        /// </summary>
        private void BindTemplateFields(Project oProject)
        {
            BindTenderFields(oProject);
        }

        private void BindContractFields(Project oProject)
        {
            BindTenderFields(oProject);
        }

        private void BindProjectFields(Project oProject)
        {
            BindTenderFields(oProject);
        }

        /// <summary>
        /// Chooses the quote's vendor in priority order: VendorID query string for internal users,
        /// the user's own unit for vendor users, the project's vendor unit when non-zero, else the
        /// user's own unit. Example: an internal user with no query string on a quote with
        /// VendorUnitID 12 gets 12.
        /// </summary>
        private void BindQuoteFields(Project oProject)
        {
            if (this.Request.QueryString["VendorID"] != null && !User.isVendorUser(UserID))
            {
                this.Session["SelectedVendorID"] = this.Request.QueryString["VendorID"];
            }
            else if (User.isVendorUser(UserID))
            {
                this.Session["SelectedVendorID"] = User.GetUnitID(UserID);
            }
            else if (oProject.VendorUnitID != 0)
            {
                this.Session["SelectedVendorID"] = oProject.VendorUnitID;
            }
            else
            {
                this.Session["SelectedVendorID"] = User.GetUnitID(UserID);
            }

            // Quotes default to costing information on and internal correspondence off, and the
            // vendor selector is never offered.
            this.CheckBoxInternalCorrespondence.Checked = false;
            this.CheckBoxCostingInformation.Checked = true;
            this.PanelVendorSelector.Visible = false;

            //Configure Control display
            this.CheckBoxIncludeSubmissions.Visible = false;
            // SetItemVisibility is not called on this path, so these lines alone decide which
            // options a quote shows.
            this.CheckBoxIncludeHistory.Visible = false;
            this.CheckBoxIncludeFullyCompliant.Visible = false;
            this.CheckBoxExternalCorrespondence.Visible = false;
            this.CheckBoxCostingInformation.Visible = true;
        }

        /// <summary>
        /// Only reverses the panel and link visibility; the session vendor and option choices are
        /// left in place for the next open.
        /// </summary>
        protected void LinkButtonClose_Click(object sender, EventArgs e)
        {
            this.PanelMain.Visible = false;
            this.LinkButtonGeneratePrintableDocument.Visible = true;
        }

        private void BindTenderFields(Project oProject)
        {
            // For System-status projects the approval status of the original project, found
            // through UnitProjectLink, replaces the project's own.
            BeldeRen.ApprovalStatus oStatus = Project.GetApprovalStatus(Convert.ToInt32(this.HiddenFieldProjectID.Value));
            if (Project.GetStatus(Convert.ToInt32(this.HiddenFieldProjectID.Value)) == ProjectStatusType.System)
            {
                oStatus = Project.GetApprovalStatus(UnitProjectLink.GetOriginalProjectID(Convert.ToInt32(this.HiddenFieldProjectID.Value)));
            }
            // A vendor is chosen only from AssessingDetailed onward or for System projects.
            // Internal users get the selector, seeded from the VendorID query string when present.
            // Vendor users are tied to their own unit. Earlier stages store "0", which
            // SetItemVisibility treats as no vendor.
            if (oStatus >= BeldeRen.ApprovalStatus.AssessingDetailed || Project.GetStatus(Convert.ToInt32(this.HiddenFieldProjectID.Value)) == ProjectStatusType.System)
            {
                if (!User.isVendorUser(UserID))
                {
                    if (this.Request.QueryString["VendorID"] != null)
                    {
                        this.Session["SelectedVendorID"] = this.Request.QueryString["VendorID"];
                    }

                    this.VendorSelector1.Initialize(Convert.ToInt32(this.HiddenFieldProjectID.Value), "", false);
                    this.PanelVendorSelector.Visible = true;
                }
                else
                {
                    this.PanelVendorSelector.Visible = false;
                    this.Session["SelectedVendorID"] = User.GetUnitID(UserID).ToString();
                }
            }
            else
            {
                this.Session["SelectedVendorID"] = "0";
                this.PanelVendorSelector.Visible = false;
            }

            this.SetItemVisibility(oStatus);
        }

        /// <summary>
        /// Starts with the submission options shown and costing hidden, then narrows by stage.
        /// Below AssessingDetailed, or with vendor 0, every checkbox is hidden. From
        /// AssessingDetailed up to AssessingFinal, history is hidden, and internal users also lose
        /// submissions, fully compliant and costing. From AssessingFinal onward all but costing
        /// show. Quotes always end with costing shown and checked.
        /// </summary>
        private void SetItemVisibility(BeldeRen.ApprovalStatus oStatus)
        {
            this.CheckBoxIncludeSubmissions.Visible = true;
            this.CheckBoxIncludeHistory.Visible = true;
            this.CheckBoxIncludeFullyCompliant.Visible = true;
            this.CheckBoxExternalCorrespondence.Visible = true;
            this.CheckBoxCostingInformation.Visible = false;
            this.CheckBoxIncludeHistory.Visible = true;
            this.RadioButtonListIncludeOptions.Visible = true;

            // The include-options list needs a detailed-assessment stage or later, whatever vendor
            // is selected.
            if (oStatus < BeldeRen.ApprovalStatus.AssessingDetailed)
            {
                this.RadioButtonListIncludeOptions.Visible = false;
            }

            // The session may hold a string or whatever GetUnitID returns; Convert.ToInt32 handles
            // both, and a missing (null) value converts to 0, which hides these options.
            if (oStatus < BeldeRen.ApprovalStatus.AssessingDetailed || Convert.ToInt32(this.Session["SelectedVendorID"]) == 0)
            {
                this.CheckBoxIncludeSubmissions.Visible = false;
                this.CheckBoxIncludeHistory.Visible = false;
                this.CheckBoxIncludeFullyCompliant.Visible = false;
                this.CheckBoxExternalCorrespondence.Visible = false;
                this.CheckBoxCostingInformation.Visible = false;
            }
            else if (oStatus < BeldeRen.ApprovalStatus.AssessingFinal)
            {
                this.CheckBoxIncludeHistory.Visible = false;

                if (!User.isVendorUser(UserID)) //Not a Vendor so switch off options
                {
                    this.CheckBoxIncludeSubmissions.Visible = false;
                    this.CheckBoxIncludeFullyCompliant.Visible = false;
                    this.CheckBoxCostingInformation.Visible = false;
                }

            }

            // The quote check again reads the project from the query string, not the hidden field.
            Project oProject = new Project(Convert.ToInt32(this.Request.QueryString["ProjectID"]), this.UserID);
            if (Project.GetProjectTypeID(oProject.ID) == (int)ProjectType.Quote)
            {
                this.CheckBoxCostingInformation.Visible = true;
                this.CheckBoxCostingInformation.Checked = true;
            }
        }

        /// <summary>
        /// Binds the main project's document grid and its two whole-document links, then the linked
        /// sub-tender section.
        /// </summary>
        private void BindDocuments()
        {
            Documents oDocuments = new Documents(Convert.ToInt32(this.HiddenFieldProjectID.Value), this.UserID, true);
            this.RadGridDocumentList.DataSource = oDocuments;
            this.RadGridDocumentList.DataBind();

            // Both whole-document links pass document ID 0 and the project ID to GetUrl and differ
            // only in the final flag, false here and true for HyperlinkAll.
            this.HLFullDocument.Attributes.Add("onClick", String.Format("JavaScript:GetUrl(0,{0}, this, false)", Convert.ToInt32(this.HiddenFieldProjectID.Value)));
            this.ImageAllDocuments.ImageUrl = this.Page.ResolveUrl(String.Format("~/App_themes/{0}/img/icons/msword.gif", this.Page.Theme));

            this.ImageAll.ImageUrl = this.Page.ResolveUrl(String.Format("~/App_themes/{0}/img/icons/msword.gif", this.Page.Theme));
            this.HyperlinkAll.Attributes.Add("onClick", String.Format("JavaScript:GetUrl(0,{0}, this, true)", Convert.ToInt32(this.HiddenFieldProjectID.Value)));

            this.BindSubTenderDocument(Convert.ToInt32(this.HiddenFieldProjectID.Value));
        }

        /// <summary>
        /// For data rows only, each linked project is shown if the user has access to it. It then
        /// gets a heading, its own document grid and a whole-document link built the same way as
        /// the main ones; otherwise the whole item is hidden.
        /// </summary>
        protected void rptSubTender_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                if (Project.HasAccess(this.UserID, ((Project)e.Item.DataItem).ID))
                {
                    e.Item.Visible = true;
                    Label LabelSubTenderName = (Label)e.Item.FindControl("lblSubTenderName");
                    // The local resource "SubTender" is a format string that gets the project name
                    // as {0}.
                    LabelSubTenderName.Text = String.Format(this.GetLocalResourceObject("SubTender").ToString(), ((Project)e.Item.DataItem).Name);
                    LabelSubTenderName.CssClass = "elreNo_DetailHeading";

                    RadGrid RadGridSubDocumentList = (RadGrid)e.Item.FindControl("RadGridSubDocumentList");
                    RadGridSubDocumentList.Skin = base.Skin(false, false);

                    Documents oDocuments = new Documents(((Project)e.Item.DataItem).ID, this.UserID, true);
                    RadGridSubDocumentList.DataSource = oDocuments;
                    RadGridSubDocumentList.DataBind();

                    HyperLink HLFullDocument = (HyperLink)e.Item.FindControl("HLFullDocument");
                    Image ImageAllDocuments = (Image)e.Item.FindControl("ImageAllDocuments");

                    HLFullDocument.Attributes.Add("onClick", String.Format("JavaScript:GetUrl(0,{0}, this, false)", ((Project)e.Item.DataItem).ID));
                    ImageAllDocuments.ImageUrl = this.Page.ResolveUrl(String.Format("~/App_themes/{0}/img/icons/msword.gif", this.Page.Theme));
                }
                else
                {
                    e.Item.Visible = false;
                }
            }
        }

        /// <summary>
        /// The sub-tender panel ends up visible only when at least one linked tender the user can
        /// access is found.
        /// </summary>
        private void BindSubTenderDocument(Int32 iProjectID)
        {
            this.PanelSubTender.Visible = true;

            //Get all Tenders linked to this Tender
            Projects oLinkedTenders = new Projects(this.UserID);
            oLinkedTenders.LoadLinkedTendersWithAccess(iProjectID);

            if (oLinkedTenders.Count > 0)
            {
                this.PanelSubTender.Visible = true;
                this.rptSubTender.DataSource = oLinkedTenders;
                this.rptSubTender.DataBind();
            }
            else
            {
                this.PanelSubTender.Visible = false;
            }
        }

        /// <summary>
        /// Fills the language list with the languages the project's template supports, then
        /// restores the last edit language from Session["EditLanguage"].
        /// </summary>
        private void BindLanguage()
        {
            Languages oLanguages = new Languages();
            oLanguages.LoadSupportedTemplateLanguages(Convert.ToInt32(this.HiddenFieldProjectID.Value));

            this.DropDownListLanguages.DataValueField = "ID";
            this.DropDownListLanguages.DataTextField = "Name";

            this.DropDownListLanguages.DataSource = oLanguages;
            this.DropDownListLanguages.DataBind();

            // Setting SelectedValue to a value not in the list throws; the empty catch drops that
            // case and keeps the list's default selection.
            try
            {
                if (this.Session["EditLanguage"] != null)
                {
                    this.DropDownListLanguages.SelectedValue = this.Session["EditLanguage"].ToString();
                }
            }
            catch
            {
            }

            // The list is bound for every project but shown only for templates.
            if (!Project.isTemplate(Convert.ToInt32(this.HiddenFieldProjectID.Value)))
            {
                this.DropDownListLanguages.Visible = false;
            }
        }

        /// <summary>
        /// Each data row reloads its Document and Project by ID. Rows with type ID 4 are always
        /// hidden. Other rows show when the user has View permission on the document's type ID,
        /// when the user ID is 1, or when the project has System status.
        /// </summary>
        protected void RadGridDocumentList_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item.ItemType == GridItemType.AlternatingItem || e.Item.ItemType == GridItemType.Item || e.Item.ItemType == GridItemType.SelectedItem)
            {
                Document oDocument = new Document((Int32)DataBinder.Eval(e.Item.DataItem, "ID"), this.UserID);
                Project oProject = new Project(oDocument.ProjectID, this.UserID);

                if (oDocument.TypeID != 4)
                {
                    if (RoleManager.IsEnable(this.UserID, oProject.ID, oDocument.TypeID, Permisson.View) || this.UserID == 1 || oProject.Status == ProjectStatusType.System)
                    {
                        HyperLink HLDocument = (HyperLink)e.Item.FindControl("HLDocument");
                        HLDocument.Text = oDocument.Name;
                        HLDocument.Attributes.Add("onClick", String.Format("JavaScript:GetUrl({0}, {1}, this, false)", oDocument.ID, oProject.ID));
                        Image Image1 = (Image)e.Item.FindControl("Image1");
                        Image1.ImageUrl = this.Page.ResolveUrl(String.Format("~/App_themes/{0}/img/icons/msword.gif", this.Page.Theme));
                    }
                    else
                    {
                        e.Item.Display = false;
                    }
                }
                else
                {
                    e.Item.Display = false;
                }
            }
        }

        /// <summary>
        /// The selected value is parsed as an integer, so "0" hides the addendum options and any
        /// non-zero value shows them; a non-numeric value would throw.
        /// </summary>
        protected void RadioButtonListIncludeOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.PanelAddendumOptions.Visible = Convert.ToBoolean(Convert.ToInt32(this.RadioButtonListIncludeOptions.SelectedValue));
        }

        /// <summary>
        /// Fully-compliant and history depend on submissions, so unchecking submissions disables
        /// and clears both. Rechecking it only enables them again and does not restore their
        /// earlier checked state.
        /// </summary>
        protected void CheckBoxIncludeSubmissions_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.CheckBoxIncludeSubmissions.Checked)
            {
                this.CheckBoxIncludeFullyCompliant.Enabled = false;
                this.CheckBoxIncludeFullyCompliant.Checked = false;

                this.CheckBoxIncludeHistory.Enabled = false;
                this.CheckBoxIncludeHistory.Checked = false;
            }
            else
            {
                this.CheckBoxIncludeFullyCompliant.Enabled = true;
                this.CheckBoxIncludeHistory.Enabled = true;
            }
        }

        protected void LinkButtonGenerateMSProject_Click(object sender, EventArgs e)
        {
        }
    }
}
