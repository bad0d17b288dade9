/*
 * Lists tenders or templates in a paged grid, with the list kind taken from the TenderType value
 * kept in hdTenderType across postbacks. First load sets the heading, the login requirement, the
 * summary button and the page size, fills the sort choices, and loads the list. Sort, page-size,
 * paging and search postbacks each create a new Provider and call LoadTenderList, which reads the
 * hidden fields and dropdowns. Each bound row gets links, vendor names and alert icons from email,
 * AFE and validation checks on its project and linked tenders. Detail expand and collapse state is
 * kept in session.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BeldeRen;
using NormeLin.App_Data;
using BeldeRen.DataProvider;

namespace NormeLin
{
    /// <summary>
    /// Summary description for AllTenders.
    /// </summary>
    public class Tenderlist : BasePage
    {
        protected Label LabelTenderHeading;
        protected SharedControls.HelpControl HelpControl1;
        protected LinkButton btnSummary;
        protected HiddenField hdTenderType;
        protected HiddenField hdPageIndex;
        protected HiddenField hdIsTemplate;
        protected Panel PanelSimpleSearch;
        protected Label LabelTenderSearch;
        protected TextBox TextBoxSearch;
        protected Button btnSearch;
        protected Panel PanelAdvancedSearch;
        protected Button btnAddLog;
        protected Label LabelDisplayCount;
        protected Label LabelPageSize;
        protected DropDownList dlPageSize;
        protected Label LabelSort;
        protected DropDownList dlSortBy;
        protected LinkButton btnExpand;
        protected LinkButton btnCollapse;
        protected GridView GridViewTenderResults;
        protected HtmlInputHidden hdProjectID;

        /// <summary>
        /// Set only on first load by the type switch and used only for the ShowSummary script
        /// argument; it stays empty for public lists, unsuccessful lists and all templates.
        /// </summary>
        private string strProjStatus = string.Empty;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Put user code to initialize the page here
            Level = 1;

            if (!this.Page.IsPostBack)
            {
                HelpControl1.Initialize(false);
                bool IsTenders = true;

                PanelAdvancedSearch.Visible = false;
                PanelSimpleSearch.Visible = true;

                //Load PageSize from Session
                if (Session["PageSize"] != null)
                {
                    dlPageSize.SelectedValue = Session["PageSize"].ToString();
                }
                else
                {
                    dlPageSize.SelectedValue = "50";
                }
                // The grid page size must be set before the first bind so the pager and the count
                // label agree with the dropdown.
                GridViewTenderResults.PageSize = Convert.ToInt32(dlPageSize.SelectedValue);

                // Without a TenderType query value, hdTenderType keeps its markup value; it must
                // be numeric, since Convert.ToInt32 below parses it.
                if (Request.QueryString["TenderType"] != null)
                {
                    this.hdTenderType.Value = Request.QueryString["TenderType"];
                }

                bool isTemplate = false;
                this.hdIsTemplate.Value = "false";
                // Each case sets the heading and a status string. All cases but the five public
                // ones call RequireLogin. IsTenders set to false hides the summary button, and the
                // template cases also set hdIsTemplate so later postbacks bind the Templates
                // table.
                switch ((TypeFilter)Convert.ToInt32(this.hdTenderType.Value))
                {
                    case TypeFilter.All: //click all tenders
                        RequireLogin();
                        LabelTenderHeading.Text = GetLocalResourceObject("LabelTenderHeading.Text.AllTenders").ToString();
                        strProjStatus = "ALL"; 
                        break;
                    case TypeFilter.Proposed: //click proposed tenders
                        RequireLogin();
                        LabelTenderHeading.Text = GetLocalResourceObject("LabelTenderHeading.Text.ProposedTenders").ToString();
                        strProjStatus = "PREPARATION"; 
                        break;
                    case TypeFilter.Current: //click current tenders
                        RequireLogin();
                        LabelTenderHeading.Text = GetLocalResourceObject("LabelTenderHeading.Text.CurrentTenders").ToString();
                        strProjStatus = "PUBLISHED"; 
                        break;
                    case TypeFilter.Closed: //click closed tenders
                        RequireLogin();
                        LabelTenderHeading.Text = GetLocalResourceObject("LabelTenderHeading.Text.ClosedTenders").ToString();
                        strProjStatus = "NEGOTIATION"; 
                        break;
                    case TypeFilter.Awarded: //click awarded contracts
                        RequireLogin();
                        LabelTenderHeading.Text = GetLocalResourceObject("LabelTenderHeading.Text.AwardedContracts").ToString();
                        strProjStatus = "AWARDED"; 
                        break;
                    case TypeFilter.ALLPublic:
                        LabelTenderHeading.Text = GetLocalResourceObject("LabelTenderHeading.Text.AllTenders").ToString();
                        strProjStatus = "";IsTenders = false;
                        break;
                    case TypeFilter.ProposedPublic: //click proposed tenders
                        LabelTenderHeading.Text = GetLocalResourceObject("LabelTenderHeading.Text.ProposedTenders").ToString();
                        strProjStatus = ""; IsTenders = false;
                        break;
                    case TypeFilter.CurrentPublic: //click current tenders
                        LabelTenderHeading.Text = GetLocalResourceObject("LabelTenderHeading.Text.CurrentTenders").ToString();
                        strProjStatus = ""; IsTenders = false;
                        break;
                    case TypeFilter.ClosedPublic: //click closed tenders
                        LabelTenderHeading.Text = GetLocalResourceObject("LabelTenderHeading.Text.ClosedTenders").ToString();
                        strProjStatus = ""; IsTenders = false;
                        break;
                    case TypeFilter.AwardedPublic: //click awarded contracts
                        LabelTenderHeading.Text = GetLocalResourceObject("LabelTenderHeading.Text.AwardedContracts").ToString();
                        strProjStatus = ""; IsTenders = false;
                        break;
                    case TypeFilter.Unsuccessful: //click unsuccessful tenders
                        RequireLogin();
                        LabelTenderHeading.Text = GetLocalResourceObject("LabelTenderHeading.Text.UnsuccessfulTenders").ToString();
                        strProjStatus = "";IsTenders = false;
                        break;
                    case TypeFilter.Deleted: //click deleted contracts
                        RequireLogin();
                        LabelTenderHeading.Text = GetLocalResourceObject("LabelTenderHeading.Text.DeletedContracts").ToString();
                        strProjStatus = "ARCHIVE"; IsTenders = false;
                        break;
                    case TypeFilter.Completed: //click completed contracts
                        RequireLogin();
                        LabelTenderHeading.Text = GetLocalResourceObject("LabelTenderHeading.Text.CompletedContracts").ToString();
                        strProjStatus = "COMPLETED";
                        break;
                    case TypeFilter.Deferred: //click deferred contracts
                        RequireLogin();
                        LabelTenderHeading.Text = GetLocalResourceObject("LabelTenderHeading.Text.DeferredContracts").ToString();
                        strProjStatus = "DEFERRED";
                        IsTenders = false;
                        break;
                    case TypeFilter.Canceled: //click Canceled contracts
                        RequireLogin();
                        LabelTenderHeading.Text = GetLocalResourceObject("LabelTenderHeading.Text.CanceledContracts").ToString();
                        strProjStatus = "CANCELED";
                        IsTenders = false;
                        break;
                    // All templates keeps strProjStatus empty and, unlike the other two template
                    // lists, hides the summary button.
                    case TypeFilter.ALLTemplates:
                        RequireLogin();
                        LabelTenderHeading.Text = GetLocalResourceObject("LabelTenderHeading.Text.AllTemplates").ToString();
                        isTemplate = true;
                        this.hdIsTemplate.Value = "true";
                        IsTenders = false;
                        break;
                    case TypeFilter.UnderConstructionTemplates:
                        RequireLogin();
                        LabelTenderHeading.Text = GetLocalResourceObject("LabelTenderHeading.Text.UnderConstructionTemplates").ToString();
                        strProjStatus = "UNDERCONSTRUCTION";
                        isTemplate = true;
                        this.hdIsTemplate.Value = "true";
                        break;
                    case TypeFilter.AvailableTemplates:
                        RequireLogin();
                        LabelTenderHeading.Text = GetLocalResourceObject("LabelTenderHeading.Text.AvailableTemplates").ToString();
                        isTemplate = true;
                        strProjStatus = "AVAILABLE";
                        this.hdIsTemplate.Value = "true";
                        break;
                    // An unknown type value shows the all-tenders heading, still requires login
                    // and hides the summary button.
                    default:
                        RequireLogin();
                        LabelTenderHeading.Text = GetLocalResourceObject("LabelTenderHeading.Text.AllTenders").ToString();
                        IsTenders = false;
                        break;
                }

                this.Page.Title = LabelTenderHeading.Text;

                // The summary button needs both a tender list that kept IsTenders true and a
                // logged-in user (UserID above zero).
                if (IsTenders && UserID > 0)
                {
                    // The handler returns ShowSummary's result, so the script can cancel the
                    // LinkButton's postback by returning false.
                    btnSummary.Attributes.Add("onClick", string.Format("JavaScript:return ShowSummary('{0}');", strProjStatus));
                    btnSummary.Visible = true;
                }
                else
                {
                    btnSummary.Visible = false;
                }

                // BindSortFilter must run before LoadTenderList, which reads
                // dlSortBy.SelectedValue; on first load that is the first column added, so the
                // list starts sorted by it.
                Provider dp = new Provider();
                BindSortFilter(dp, isTemplate);
                LoadTenderList(dp, isTemplate);
            }
            // A postback checks the login as the first load does: every list but the public ones (19-23) needs it.
            else if ((TypeFilter)Convert.ToInt32(this.hdTenderType.Value) < TypeFilter.ALL_PUBLIC || (TypeFilter)Convert.ToInt32(this.hdTenderType.Value) > TypeFilter.AWARDED_PUBLIC)
            {
                // The login check is needed on every postback; without it a non-public list could
                // be reposted after the session ends.
                RequireLogin();
            }
        }


        /// <summary>
        /// Adds one sort choice per schema column of the Templates or Tenders table, with the
        /// localized text keyed by column name and the column name as value. It runs only on first
        /// load; the items persist afterwards through view state.
        /// </summary>
        protected void BindSortFilter(Provider dp, bool isTemplate)
        {
            if (isTemplate)
            {
                //isTemplate = true
                foreach (DataColumn dc in dp.Data.Templates.Columns)
                {
                    dlSortBy.Items.Add(new ListItem(GetLocalResourceObject(dc.ColumnName).ToString(), dc.ColumnName));
                }
            }
            else
            {
                //isTemplate = false
                foreach (DataColumn dc in dp.Data.Tenders.Columns)
                {
                    dlSortBy.Items.Add(new ListItem(GetLocalResourceObject(dc.ColumnName).ToString(), dc.ColumnName));
                }
            }
        }

        /// <summary>
        /// Loads one page of the list for the type in hdTenderType, the sort column, the page size,
        /// hdPageIndex and the search text, then binds the grid and writes the record-count label.
        /// Every postback handler funnels through here with its own new Provider.
        /// </summary>
        protected void LoadTenderList(Provider dp, bool isTemplate)
        {
            if (isTemplate)
            {
                dp.LoadTenders((TypeFilter)Convert.ToInt32(this.hdTenderType.Value), dlSortBy.SelectedValue,
                    Convert.ToInt32(dlPageSize.SelectedValue), Convert.ToInt32(hdPageIndex.Value), this.TextBoxSearch.Text);
                // Templates and tenders are held in different tables of the provider's data set;
                // the count code below reads the same table that was bound.
                GridViewTenderResults.DataSource = dp.Data.Templates;
            }
            else
            {
                // Only the presence of MyItems matters; its value is ignored. An anonymous user
                // (UserID 0) gets the full list instead of the per-user one.
                if (Request.QueryString["MyItems"] != null)
                {
                    if (UserID != 0)
                    {
                        dp.LoadTendersByUser((TypeFilter)Convert.ToInt32(this.hdTenderType.Value), dlSortBy.SelectedValue, 
                        Convert.ToInt32(dlPageSize.SelectedValue), Convert.ToInt32(hdPageIndex.Value), this.TextBoxSearch.Text, UserID, ProjectType.Tender);
                    }
                    else
                    {
                        dp.LoadTenders((TypeFilter)Convert.ToInt32(this.hdTenderType.Value), dlSortBy.SelectedValue,
                            Convert.ToInt32(dlPageSize.SelectedValue), Convert.ToInt32(hdPageIndex.Value), this.TextBoxSearch.Text);
                    }
                }
                else
                {
                    dp.LoadTenders((TypeFilter)Convert.ToInt32(this.hdTenderType.Value), dlSortBy.SelectedValue,
                        Convert.ToInt32(dlPageSize.SelectedValue), Convert.ToInt32(hdPageIndex.Value), this.TextBoxSearch.Text);
                }

                GridViewTenderResults.DataSource = dp.Data.Tenders;
            }

                // DataBind raises GridViewTenderResults_RowDataBound once per row, which adds the
                // links and icons.
                GridViewTenderResults.DataBind();

                // Rows.Count is the number of rows on the current grid page, so zero means no data
                // at all, and the sort controls are hidden.
                if (GridViewTenderResults.Rows.Count == 0)
                {
                    LabelDisplayCount.Text = GetLocalResourceObject("LabelDisplayCountResource1.NotFoundText").ToString();
                    LabelSort.Visible = false;
                    dlSortBy.Visible = false;
                }
                else
                {
                    // Range example: PageIndex 2 with page size 50 gives iFrom 100 and iTo 150; a
                    // table of 120 rows clips iTo to 120, so the label shows 101, 120 and 120.
                    int iFrom = Convert.ToInt32(GridViewTenderResults.PageIndex) * Convert.ToInt32(dlPageSize.SelectedValue);
                    int iTo = (Convert.ToInt32(GridViewTenderResults.PageIndex) + 1) * Convert.ToInt32(dlPageSize.SelectedValue);

                    if (isTemplate)
                    {
                        if (dp.Data.Templates.Count < iTo) iTo = dp.Data.Templates.Count;
                    }
                    else
                    {
                        if (dp.Data.Tenders.Count < iTo) iTo = dp.Data.Tenders.Count;
                    }

                    // The resource string takes three placeholders: the first shown row
                    // (one-based), the last shown row and the total row count.
                    LabelDisplayCount.Text = String.Format(GetLocalResourceObject("LabelDisplayCountResource1.Text").ToString(),
                        iFrom + 1, iTo, (isTemplate) ? dp.Data.Templates.Count : dp.Data.Tenders.Count);


                    LabelSort.Visible = true;
                    dlSortBy.Visible = true;
                }
        }

        protected void btnAdvancedSearch_Click(object sender, System.EventArgs e)
        {
            PanelAdvancedSearch.Visible = true;
        }

        /// <summary>
        /// A sort change reloads with the new column and keeps the current grid page index.
        /// </summary>
        protected void dlSortBy_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Provider dp = new Provider();
            LoadTenderList(dp, Convert.ToBoolean(this.hdIsTemplate.Value));
        }

        /// <summary>
        /// The new size is stored in session so later first loads, including the expand and
        /// collapse redirects, keep it.
        /// </summary>
        protected void dlPageSize_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            GridViewTenderResults.PageSize = Convert.ToInt32(dlPageSize.SelectedValue);

            Provider dp = new Provider();

            Session["PageSize"] = dlPageSize.SelectedValue;

            LoadTenderList(dp, Convert.ToBoolean(this.hdIsTemplate.Value));
        }

        protected void GridViewTenderResults_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // PageIndex must be set before rebinding, because the grid pages over the whole bound
            // table and the count label reads it.
            GridViewTenderResults.PageIndex = e.NewPageIndex;

            Provider dp = new Provider();

            LoadTenderList(dp, Convert.ToBoolean(this.hdIsTemplate.Value));
        }

        protected void btnSearch_Click(object sender, System.EventArgs e)
        {
            Provider dp = new Provider();
            // Searching resets to the first page so a shorter result is not shown from a page past
            // its end.
            GridViewTenderResults.PageIndex = 0;
            LoadTenderList(dp, Convert.ToBoolean(this.hdIsTemplate.Value));
        }

        /// <summary>
        /// Returns the first validation error for the current user on a project, or NONE. Templates
        /// get the template check. Other projects are checked by approval status: staff with access
        /// get scope-of-work checks in approval stages; vendors with access get vendor checks and a
        /// submission check while awaiting confirmation; bid and vendor-selection stages check
        /// vendor confirmation for vendors and admin vendor checks for others; vendor acceptance
        /// checks against the awarded vendor. Statuses not listed yield NONE.
        /// </summary>
        private ValidateError ValidateIncomplete(int iProjectID)
        {
            ValidateError e = ValidateError.NONE;
            User user = new User(UserID, "");
            //CHECK TEMPLATE
            if (Project.isTemplate(iProjectID))
            {
                e = Project.GetValidation(ValidateOption.PROJECT_IS_TEMPLATE, iProjectID, UserID, 0);
                if (e != ValidateError.NONE)
                {
                    return e;
                }
            }
            else
            {
                switch (Project.GetApprovalStatus(iProjectID))
                {
                    case ApprovalStatus.Completed:	// CHECK PRELIMINARY SCOPEREVIEW OF WORK
                    case ApprovalStatus.RFT_APPROVED:	// CHECK RFT APPROVED
                    case ApprovalStatus.AwaitingDocumentApproval:
                    case ApprovalStatus.RFT_AWARD_RECOMMENDED:
                        // In these stages vendors, and staff without project access, get NONE
                        // without any check.
                        if (!user.isVendor)
                        {
                            if (Project.HasAccess(user.ID, iProjectID))
                            {
                                e = Project.GetValidation(ValidateOption.SCOPEOFWORK_NOT_APPROVED | ValidateOption.PARAGRAPHLIBRARY_SCOPEOFWORK | ValidateOption.PROJECT, iProjectID, UserID, 0);
                                if (e != ValidateError.NONE)
                                {
                                    return e;
                                }
                            }
                            else
                                return ValidateError.NONE;
                        }
                        else
                            return ValidateError.NONE;
                        break;
                    // This stage returns from every branch; a non-vendor returns e, which is still
                    // NONE here.
                    case ApprovalStatus.AwaitingConfirmation:
                        if (user.isVendor)
                        {
                            if (Project.HasAccess(user.ID, iProjectID))
                            {
                                e = Project.GetValidation(ValidateOption.VENDOR_CORR_MANAGER | ValidateOption.SELECTED_VENDORLIST | ValidateOption.VENDORLIBRARY_SCOPEOFWORK | ValidateOption.VENDORLIBRARY_NOT_VALID_BID | ValidateOption.PROJECTCHAPTER_NOT_AVAILABLE, iProjectID, UserID, user.UnitID);
                                if (e != ValidateError.NONE)
                                {
                                    return e;
                                }
                                // Even after all vendor checks pass, a unit with no submission
                                // status gets SUMISSIONSTATUS_NONE.
                                if (UnitProjectLink.GetSubmissionStatus(iProjectID, user.UnitID) == SubmissionStatus.None)
                                {
                                    return ValidateError.SUMISSIONSTATUS_NONE;
                                }
                                else
                                    return ValidateError.NONE;
                            }
                            else
                                return ValidateError.NONE;
                        }
                        else
                            return e;
                    case ApprovalStatus.AwaitingBidAcceptance:	// RFT PUBLISHED
                    case ApprovalStatus.RFT_VendorSelection:
                        // Vendors without access get NONE, while non-vendors always run the admin
                        // checks and need no access test.
                        if (user.isVendor)
                        {
                            if (Project.HasAccess(user.ID, iProjectID))
                            {
                                    e = Project.GetValidation(ValidateOption.CONFIRMATION_STATUS_NOT_CONFIRMED, iProjectID, UserID, user.UnitID);
                                    if (e != ValidateError.NONE)
                                    {
                                        return e;
                                    }
                            }
                            else
                                return ValidateError.NONE;
                        }
                        else
                        {
                            e = Project.GetValidation(ValidateOption.ADMIN_SELECTED_VENDORLIST | ValidateOption.ADMIN_VENDOR_RESPONSE | ValidateOption.ADMIN_PROJECT_CONTRACT_CONFIRM, iProjectID, UserID, 0);
                            if (e != ValidateError.NONE)
                            {
                                return e;
                            }
                        }
                        break;
                    case ApprovalStatus.RFT_VENDOR_ACCEPTANCE:
                        // A vendor who is a TPI user for this project takes the admin branch,
                        // checked against the awarded vendor's ID.
                        if (user.isVendor && !BeldeRen.User.isTPIUser(this.UserID, iProjectID))
                        {
                            if (Project.HasAccess(user.ID, iProjectID))
                            {
                                    e = Project.GetValidation(ValidateOption.VENDOR_CORR_MANAGER | ValidateOption.VENDOR_CONTRACT_NA, iProjectID,
                                        UserID, Project.GetAwardedVendorID(iProjectID));
                                    if (e != ValidateError.NONE)
                                    {
                                        return e;
                                    }
                            }
                            else
                                return ValidateError.NONE;
                        }
                        else
                        {
                            e = Project.GetValidation(ValidateOption.ADMIN_PROJECT_CONTRACT_AWARDED | ValidateOption.ADMIN_VENDOR_RESPONSE, iProjectID, UserID, Project.GetAwardedVendorID(iProjectID));
                            if (e != ValidateError.NONE)
                            {
                                return e;
                            }
                        }
                        break;
                }
            }
            return e;
        }

        /// <summary>
        /// True only when the project's AFE status is OK_BY_PASSED; this drives the bypass icon in
        /// grid rows.
        /// </summary>
        private bool ValidateAFEByPassed(int iProjectID)
        {
            Project p = new Project(iProjectID, "");
            if (p.AFEStatus == status.OK_BY_PASSED)
                return true;

            return false;
        }
        /// <summary>
        /// True when the user's correspondence on the project is done; false means unread incoming
        /// email and shows the mail icon.
        /// </summary>
        private bool ValidateUnreadEmail(int iProjectID)
        {
            if (!Project.ValidateCorrespondenceDone(iProjectID, UserID))
                return false;

            return true;
        }

        /// <summary>
        /// For each data row, reads Project_ID, initializes the summary control, points the three
        /// alert icons at the page theme and hides them. Links, vendor headings and icons are
        /// filled only when Project.CanView allows it; template rows hide tender-only table rows,
        /// tender rows hide the status row, and the detail table follows the session expand state.
        /// </summary>
        protected void GridViewTenderResults_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                int iProjectID = Convert.ToInt32(DataBinder.Eval(e.Row.DataItem, "Project_ID"));

                Controls.OptionSummary OptionSummary1 = (Controls.OptionSummary)e.Row.FindControl("OptionSummary1");
                OptionSummary1.Initialize(iProjectID);

                var ImageEmail = (Image)e.Row.FindControl("ImageEmail");
                ImageEmail.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/mail24.gif", this.Page.Theme);

                var ImageIncomplete = (Image)e.Row.FindControl("ImageIncomplete");
                ImageIncomplete.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/YelowAlert24.gif", this.Page.Theme);
                
                var ImgByPass = (Image)e.Row.FindControl("ImgByPass");
                ImgByPass.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/ByPass.gif", this.Page.Theme);

                ImgByPass.Visible= false;
                ImageEmail.Visible = false;
                ImageIncomplete.Visible = false;

                if (Project.CanView(UserID, iProjectID))
                {
                    ((HyperLink)e.Row.FindControl("HyperLinkShowDetails")).Visible = true;
                    ((HyperLink)e.Row.FindControl("HyperLinkShowDetails")).NavigateUrl = String.Format("{0}ShowProject.aspx?ProjectID={1}", this.Page.ResolveUrl("~/"), iProjectID);
                    ((HyperLink)e.Row.FindControl("HyperLinkProjectHeading")).NavigateUrl = String.Format("{0}ShowProject.aspx?ProjectID={1}", this.Page.ResolveUrl("~/"), iProjectID);												
                    
                    //CHECK IF RFT PUBLISHED TO DISPLAY VENDOR NAME IN HEADING
                    Project tmpProject = new Project(iProjectID, "");
                    // These tests depend on ApprovalStatus ordering: from RFT_VENDOR_ACCEPTANCE
                    // onward the vendor unit name is appended to the heading.
                    if (tmpProject.ApprovalStatus >= ApprovalStatus.RFT_VENDOR_ACCEPTANCE)
                    {
                        ((HyperLink)e.Row.FindControl("HyperLinkProjectHeading")).Text = String.Format("{0} ({1})", tmpProject.Name, tmpProject.VendorUnitName);
                    }
                    //CHECK IF AWARDED TO DISPLAY VENDOR NAME after "Awarded to:"
                    if (tmpProject.ApprovalStatus > ApprovalStatus.RFT_VENDOR_ACCEPTANCE)
                    {
                        // Past vendor acceptance the heading is rewritten: canceled projects and
                        // vendor users see only the name with the PROJECTPHASE10 status, and
                        // others see the awarded unit.
                        if (tmpProject.Status == ProjectStatusType.Canceled || BeldeRen.User.isVendorUser(this.UserID))
                        {
                            new BusinessUnit(tmpProject.VendorUnitID, "");
                            ((HyperLink)e.Row.FindControl("HyperLinkProjectHeading")).Text = string.Format("{0}", tmpProject.Name);
                            ((Label)e.Row.FindControl("lblPublicationStatus")).Text = GetLocalResourceObject("PROJECTPHASE10").ToString();
                        }
                        else
                        {

                            // LabelAwardedDetail takes three placeholders: the localized
                            // publication status, the awarded unit name and the award date.
                            var unit = new BusinessUnit(tmpProject.VendorUnitID, "");
                            ((HyperLink)e.Row.FindControl("HyperLinkProjectHeading")).Text = string.Format("{0} ( {1} ) ", tmpProject.Name, unit.Name);
                            ((Label)e.Row.FindControl("lblPublicationStatus")).Text = string.Format(GetLocalResourceObject("LabelAwardedDetail").ToString(), GetLocalResourceObject(DataBinder.Eval(e.Row.DataItem, "PublicationStatus").ToString()).ToString(), unit.Name, tmpProject.AwardedDateString);
                        }
                    }

                    // The linked tenders are loaded once and reused by all three icon checks; each
                    // icon shows if the project itself or any linked tender triggers it, and the
                    // tooltip comes from the first hit.
                    Projects projects = new Projects(UserID);
                    projects.LoadLinkedTenders(iProjectID);
                    //email
                    if (!ValidateUnreadEmail(iProjectID))
                    {
                        ImageEmail.Visible = true;
                        ImageEmail.ToolTip = GetValidationText(ValidateError.UNREAD_INCOMING_EMAIL);
                    }
                    else
                    {
                        ImageEmail.Visible = false;
                        foreach (Project element in projects)
                        {
                            if (!ValidateUnreadEmail(element.ID))
                            {
                                ImageEmail.Visible = true;
                                ImageEmail.ToolTip = GetValidationText(ValidateError.UNREAD_INCOMING_EMAIL);
                                break;
                            }
                        }
                    }

                    //AFE ByPassed
                    if (!BeldeRen.User.isVendorUser(UserID) && ValidateAFEByPassed(iProjectID))
                    {
                        ImgByPass.Visible = true;
                        ImgByPass.ToolTip = GetValidationText(ValidateError.AFE_BYPASSED);
                    }
                    else
                    {
                        ImgByPass.Visible = false;
                        foreach (Project element in projects)
                        {
                            if (!BeldeRen.User.isVendorUser(UserID))
                            {
                                if (ValidateAFEByPassed(element.ID))
                                {
                                    ImgByPass.Visible = true;
                                    ImgByPass.ToolTip = GetValidationText(ValidateError.AFE_BYPASSED);
                                    break;
                                }
                            }
                        }

                    }

                    //incomplete user
                    ValidateError tmp;
                    // The project's own error takes precedence; linked tenders are checked only
                    // when it has none, stopping at the first one with an error.
                    tmp = ValidateIncomplete(iProjectID);
                    if (tmp != ValidateError.NONE)
                    {
                        ImageIncomplete.Visible = true;
                        ImageIncomplete.ToolTip = GetValidationText(tmp);
                    }
                    else
                    {
                        ImageIncomplete.Visible = false;
                        foreach (Project element in projects)
                        {
                            tmp = ValidateIncomplete(element.ID);
                            if (tmp != ValidateError.NONE)
                            {
                                ImageIncomplete.Visible = true;
                                ImageIncomplete.ToolTip = GetValidationText(tmp);
                                break;
                            }
                        }

                    }
                }
                else
                {
                    ((HyperLink)e.Row.FindControl("HyperLinkShowDetails")).Visible = false;
                }

                //will hide from datagirdview
                if (Convert.ToBoolean(hdIsTemplate.Value))
                {
                    ((HtmlTableRow)e.Row.FindControl("RowRFTID")).Visible = false;
                    ((HtmlTableRow)e.Row.FindControl("RowPublishDate")).Visible = false;
                    ((HtmlTableRow)e.Row.FindControl("RowCloseDateTime")).Visible = false;
                    ((HtmlTableRow)e.Row.FindControl("RowDepartment")).Visible = false;
                    ((HtmlTableRow)e.Row.FindControl("RowPublicationStatus")).Visible = false;
                    ((HtmlTableRow)e.Row.FindControl("RowOpenClose")).Visible = false;
                    ((HtmlTableRow)e.Row.FindControl("RowRFTType")).Visible = false;
                }
                else
                {
                    ((HtmlTableRow)e.Row.FindControl("RowStatus")).Visible = false;
                }

                //bulid tbDetail
                HtmlTable tbDetail = (HtmlTable)e.Row.FindControl("tbDetail");
                ImageButton imgExpand = (ImageButton)e.Row.FindControl("imgExpand");
                // ShowDetail toggles the detail table on the client using the controls' client
                // IDs; returning its result lets the script cancel the postback.
                imgExpand.Attributes.Add("onclick", string.Format("JavaScript:return ShowDetail('{0}', '{1}');", tbDetail.ClientID, imgExpand.ClientID));
                // Session TenderDetail is set by the expand and collapse buttons. With no value,
                // rows start collapsed; any value other than "false" starts them expanded.
                if (Session["TenderDetail"] != null)
                {
                    if (Session["TenderDetail"].ToString() == "false")
                    {
                        tbDetail.Style.Add("display", "none");
                        imgExpand.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Plus.gif", this.Page.Theme);
                        imgExpand.AlternateText = GetLocalResourceObject("btnExpandResource1.Text").ToString();
                    }
                    else
                    {
                        tbDetail.Style.Add("display", "");
                        imgExpand.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Minus.gif", this.Page.Theme);
                        imgExpand.AlternateText = GetLocalResourceObject("btnCollapseResource1.Text").ToString();
                    }
                }
                else
                {
                    tbDetail.Style.Add("display", "none");
                    imgExpand.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Plus.gif", this.Page.Theme);
                    imgExpand.AlternateText = GetLocalResourceObject("btnExpandResource1.Text").ToString();
                }
            }
        }

        /// <summary>
        /// Stores the expanded state in session, then redirects with the current TenderType and
        /// MyItems so the first-load branch rebinds every row expanded. Page index, sort and search
        /// text are not carried over.
        /// </summary>
        protected void btnExpand_Click(object sender, System.EventArgs e)
        {
            this.Session.Add("TenderDetail", "true");
            string sTypeFilter = string.Empty;
            string sMyItems = string.Empty;
            if (Request.QueryString["TenderType"] != null)
            {
                sTypeFilter = "TenderType=" + Request.QueryString["TenderType"].ToString();
            }
            if (Request.QueryString["MyItems"] != null)
            {
                sMyItems = "MyItems=" + Request.QueryString["MyItems"].ToString();
            }
            Response.Redirect("Tenderlist.aspx?" + sTypeFilter + "&" + sMyItems);
        }

        protected void btnCollapse_Click(object sender, System.EventArgs e)
        {
            // Mirrors btnExpand_Click with the collapsed state: session first, then the redirect
            // that rebuilds the list.
            this.Session.Add("TenderDetail", "false");
            string sTypeFilter = string.Empty;
            string sMyItems = string.Empty;
            if (Request.QueryString["TenderType"] != null)
            {
                sTypeFilter = "TenderType=" + Request.QueryString["TenderType"].ToString();
            }
            if (Request.QueryString["MyItems"] != null)
            {
                sMyItems = "MyItems=" + Request.QueryString["MyItems"].ToString();
            }
            Response.Redirect("Tenderlist.aspx?" + sTypeFilter + "&" + sMyItems);
        }

        /// <summary>
        /// Logs a project-open action for the current user, with the project ID read from
        /// hdProjectID, which must hold an integer for Convert.ToInt32.
        /// </summary>
        protected void btnAddLog_Click(object sender, System.EventArgs e)
        {
            BeldeRen.UserLog.Add(LogType.User, ActionWith.Project, UserID, "User opened project.", Convert.ToInt32(this.hdProjectID.Value), Request);
        }
    }
}
