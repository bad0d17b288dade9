/*
 * Creates or edits a tender project or a project template. On the first GET, Page_Load fills the
 * dropdowns and picks one of three modes from the query string: an existing ProjectID, Type=1 for
 * a new template, or a new project. It loads stored values through BindFields, then SetPermissions
 * narrows which controls stay enabled. Postback handlers keep dependent controls in step, such as
 * approval defaults following the RFx type and the currency repeater following the base currency.
 * LinkButtonSaveChanges_Click validates the form, creates, copies or loads the project, writes
 * fields to it and its linked tenders through SaveFields, advances its status by date and
 * redirects to ShowProject.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Globalization;
using System.Threading;
using System.Text.RegularExpressions;
using System.Text;
using SharedControls;
using ApprovalStatus = BeldeRen.ApprovalStatus;
using Telerik.Web.UI;
using BeldeRen;
using BeldeRen.Utils;

namespace NormeLin
{
    public partial class EditProject : App_Data.BasePage
    {
        /// <summary>
        /// Chooses the editor toolbar file by product feature. Without the advanced-editor feature
        /// the editor is also limited to design mode. When the per-user image folder resolves on
        /// disk, upload, delete and view in the image manager are all limited to that one folder.
        /// </summary>
        private void ImageManagerSettings()
        {
            if (Globals.isProductFeature(ProductFeatures.ADVANCE_EDITOR)) //buyer premium
            {
                RadEditorDescription.ToolsFile = "~/RadControls/Editor/ContentToolsFile.xml";
            }
            else
            {
                RadEditorDescription.ToolsFile = "~/RadControls/Editor/TWToolsFile.xml";
                RadEditorDescription.EditModes = EditModes.Design;
            }

            // Example: with EditorImagesPath "~/EditorImages" and UserID 42 the folder is
            // "~/EditorImages/Project/42", so each user's uploads are kept under their own ID.
            string path = string.Format("{0}/Project/{1}", Globals.EditorImagesPath, UserID);

            // An empty string from PathOnDisk counts as no usable folder, and in that case no
            // image manager paths are set here.
            if (Globals.PathOnDisk(this.Page.ResolveUrl(path)) != "")
            {
                RadEditorDescription.ImageManager.UploadPaths = new string[] { path };
                RadEditorDescription.ImageManager.DeletePaths = new string[] { path };
                RadEditorDescription.ImageManager.ViewPaths = new string[] { path };
                // The limit is in bytes: 2048000 bytes is 2000 KB at 1024 bytes per KB.
                RadEditorDescription.ImageManager.MaxUploadFileSize = 2048000; //2000 KB
            }

        }

        /// <summary>
        /// Skins and the login check run on every request, but all control population happens only
        /// on the first GET. Later postbacks rely on view state for list items, selections and
        /// visibility, so code added outside the IsPostBack block would run again on every
        /// postback.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Level = 3;
            RequireLogin();
            CalPublicationDate.Skin = Skin(false, false);
            RadDatePickerVisibilityDate.Skin = Skin(false, false);
            RadEditorDescription.Skin = Skin(false, false);
            CalClosingDate.Skin = Skin(false, false);
            if (!Page.IsPostBack)
            {
                // For a new project only, this checks whether the user has any logged actions of
                // the kind chosen by SetAction and whether the site default language, currency and
                // time zone are set.
                if (Request.QueryString["ProjectID"] == null) //new project
                {
                    bool showSetMSG = false;
                    UserLogList log = new UserLogList();
                    log.SetAction(true, false, false, false, false, false);
                    DateTime dtMin;
                    // The SQL Server datetime limits are round-tripped through strings in the
                    // current culture. This gives the widest range the database accepts, so Load
                    // covers the user's whole log history.
                    dtMin = System.Convert.ToDateTime(System.Data.SqlTypes.SqlDateTime.MinValue.ToString());
                    DateTime dtMax;
                    dtMax = System.Convert.ToDateTime(System.Data.SqlTypes.SqlDateTime.MaxValue.ToString());
                    log.Load(UserID, dtMin, dtMax);
                    // Any missing prerequisite raises the flag. The client IncompleteSetMSG script
                    // is queued only for users who are not vendor users.
                    if (log.Count == 0 || string.IsNullOrEmpty(Globals.DefaultLanguage) || string.IsNullOrEmpty(Globals.DefaultCurrency) || string.IsNullOrEmpty(Globals.TimeZoneID))
                    {
                        showSetMSG = true;
                    }
                    if (!BeldeRen.User.isVendorUser(UserID))
                    {
                        if (showSetMSG)
                        {
                            // The script is queued through the AJAX manager's ResponseScripts so
                            // that it runs on the client once the page has loaded.
                            RadAjaxMgr.ResponseScripts.Add("IncompleteSetMSG();");
                        }
                    }
                }
                HelpControl1.Initialize(false);
                LabelLinkedInfo.Visible = false;
                ImageManagerSettings();

                // This check comes after the help control and image manager are set up.
                // Response.Redirect ends the response by default, so nothing after it runs for a
                // request without a user.
                if (UserID == 0)
                {
                    Response.Redirect("Login.aspx");
                }

                //start: Enhancement29294
                TextBoxAwardedCost.Enabled = false;
                //end
                CalPublicationDate.Culture = CultureInfo.CurrentCulture;
                CalClosingDate.Culture = CultureInfo.CurrentCulture;
                RadDatePickerVisibilityDate.Culture = CultureInfo.CurrentCulture;
                User user = new User(UserID, string.Empty);
                // Each numeric box gets a keypress filter that is given the culture's currency
                // decimal separator, so client input matches what Convert.ToDecimal parses in
                // SaveFields. Only the exchange-rate box passes true as the second argument.
                TextBoxEstimatedCost.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                TextBoxUnitsOrdered.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                TextBoxAwardedCost.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                txtExchangeRate.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));

                // Departments list the active sub-units of the user's own unit. The "0"
                // placeholder is inserted after binding so that it sits first; it is the value the
                // save validation rejects when multi-user is on.
                BusinessUnits businessUnits = new BusinessUnits(user.ID);
                businessUnits.LoadAllActiveSubUnits(user.UnitID);
                DropDownListBusinessUnits.DataValueField = "ID";
                DropDownListBusinessUnits.DataTextField = "Name";
                DropDownListBusinessUnits.DataSource = businessUnits;
                DropDownListBusinessUnits.DataBind();
                DropDownListBusinessUnits.Items.Insert(0, new ListItem(GetLocalResourceObject("DropDownListBusinessUnits.DefaultItem").ToString(), "0"));

                // The category placeholder value "0" is also what
                // DropDownListTemplates_SelectedIndexChanged restores when the template choice is
                // cleared.
                CategoryList catlist = new CategoryList();
                DropDownListCategory.DataValueField = "ID";
                DropDownListCategory.DataTextField = "Name";
                DropDownListCategory.DataSource = catlist;
                DropDownListCategory.DataBind();
                DropDownListCategory.Items.Insert(0, new ListItem(GetLocalResourceObject("DropDownListCategory.DefaultItem").ToString(), "0"));

                // Base language gets no placeholder, so the first bound language is selected by
                // default. It is disabled further down for existing projects.
                Languages languages = new Languages(true);
                DropDownListBaseLanguage.DataValueField = "ID";
                DropDownListBaseLanguage.DataTextField = "Name";
                DropDownListBaseLanguage.DataSource = languages;
                DropDownListBaseLanguage.DataBind();

                if (Globals.isProductFeature(ProductFeatures.ADDITIONAL_LANGUAGE)) //buyer premium
                {
                    RowBaseLanguageSelection.Visible = true;
                }
                else
                {
                    RowBaseLanguageSelection.Visible = false;
                }

                // Closed tender is value "0" and open tender is "1". BindFields and SaveFields map
                // isOpenTender to and from exactly these strings.
                DropDownListOpenClosed.Items.Add(new ListItem(GetLocalResourceObject("DropDownListRFTType.Item.ClosedTender").ToString(), "0"));
                DropDownListOpenClosed.Items.Add(new ListItem(GetLocalResourceObject("DropDownListRFTType.Item.OpenTender").ToString(), "1"));
                DropDownListOpenClosed.Enabled = true;
                LabelProVersionOpenClosed.Visible = false;

                ItemTypeList itemTypeList = new ItemTypeList();
                DropDownListItemType.DataValueField = "ID";
                DropDownListItemType.DataTextField = "Name";
                DropDownListItemType.DataSource = itemTypeList;
                DropDownListItemType.DataBind();
                DropDownListItemType.Items.Insert(0, new ListItem(GetLocalResourceObject("DropDownListItemType.DefaultItem").ToString(), "0"));

                // The "0" placeholder for RFx type is rejected on save for projects, and it is
                // ignored by DropDownListRFTType_SelectedIndexChanged.
                RFxTypeList rFxTypeList = new RFxTypeList();
                DropDownListRFTType.DataValueField = "ID";
                DropDownListRFTType.DataTextField = "Name";
                DropDownListRFTType.DataSource = rFxTypeList;
                DropDownListRFTType.DataBind();
                DropDownListRFTType.Items.Insert(0, new ListItem(GetLocalResourceObject("DropDownListRFTType.DefaultItem").ToString(), "0"));

                // Currencies are sorted by name before binding. The "0" placeholder is added only
                // when there is a real choice. With a single currency the row is hidden and that
                // currency stays selected, so the currency check on save passes without user
                // input.
                CurrencyList currencyList = new CurrencyList();
                currencyList.SortField = "Name";
                currencyList.SortOrder = SortOrder.Ascending;
                currencyList.Sort();
                DropDownListCurrency.DataValueField = "ID";
                DropDownListCurrency.DataTextField = "Name";
                DropDownListCurrency.DataSource = currencyList;
                DropDownListCurrency.DataBind();
                if (DropDownListCurrency.Items.Count > 1)
                {
                    DropDownListCurrency.Items.Insert(0, new ListItem(GetLocalResourceObject("DropDownListCurrency.DefaultItem").ToString(), "0"));
                }
                else
                {
                    RowProjectCurrency.Visible = false;
                }

                //start: Enhancement29294
                RowShowHideCosting.Visible = false;
                // The cost panel starts hidden in every mode. Only the non-template edit branch
                // shows the toggle row, and LinkButtonShowHideCost_Click then reveals the panel.
                PanelCost.Visible = false;
                //end

                RowDepartment.Visible = Globals.isProductFeature(ProductFeatures.MULTI_USER);

                // First load the data depending on Page Mode
                // Can be: New Template, New, or View/Edit

                if (Request.QueryString["ProjectID"] != null) // view if not new
                {
                    // In edit mode, oProject is used only to choose template or project labels and
                    // to lock the currency. BindFields loads the same ID again to fill the
                    // controls.
                    Project oProject = new Project(Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
                    BindFields();
                    // The base language cannot be changed once a project or template exists.
                    DropDownListBaseLanguage.Enabled = false;
                    // isMaster marks a template. ShowTemplateFields hides every tender-only row
                    // for it.
                    if (oProject.isMaster)
                    {
                        NewProjectHeading.Text = GetLocalResourceObject("EditTemplateHeadingResource1.Text").ToString();
                        LinkButtonSaveChanges.Text = GetLocalResourceObject("LinkButtonSaveChanges.Text.SaveChanges").ToString();
                        ShowTemplateFields();
                    }
                    else // project, not a Template
                    {
                        NewProjectHeading.Text = GetLocalResourceObject("EditProjectHeadingResource1.Text").ToString();
                        LinkButtonSaveChanges.Text = GetLocalResourceObject("LinkButtonSaveChanges.Text.SaveChanges").ToString();
                        RowAdditionalLanguages.Visible = false;
                        RowTemplateSelection.Visible = false;
                        // The authenticated-user options row appears only with the advanced
                        // workflow feature. The approval and disclosure rows keep the visibility
                        // set in the markup in this branch.
                        if (Globals.isProductFeature(ProductFeatures.ADVANCE_RFT_WORKFLOW)) //buyer premium
                        {
                            RowAuthenticatedUserOptions.Visible = true;
                        }
                        else
                        {
                            RowAuthenticatedUserOptions.Visible = false;
                        }

                        //start: Enhancement29294
                        RowShowHideCosting.Visible = true;
                        //end
                    }

                    //Start: Enhancement 20920
                    if (oProject.ApprovalStatus >= ApprovalStatus.Status6Publication)
                    {
                        // From Status6Publication onward the base currency is frozen.
                        // SetPermissions checks the role only while the list is still enabled, so
                        // this lock holds.
                        DropDownListCurrency.Enabled = false;
                    }
                    //End: Enhancement 20920
                }

                // New Template
                else if (Request.QueryString["Type"] != null && Convert.ToInt32(Request.QueryString["Type"]) == 1)
                {
                    // Type=1 without a ProjectID starts a new template. Nothing is loaded, so the
                    // fields stay at their placeholders.
                    NewProjectHeading.Text = GetLocalResourceObject("NewTemplateHeadingResource1.Text").ToString();
                    LinkButtonSaveChanges.Text = GetLocalResourceObject("LinkButtonSaveTemplateChangesResource1.Text1").ToString();
                    ShowTemplateFields();
                }

                // New Project/Tender/RFT
                else
                {
                    // For a new project, the available templates are listed by name behind a "0"
                    // placeholder. Choosing one fills related fields through
                    // DropDownListTemplates_SelectedIndexChanged, and on save the template is
                    // copied instead of an empty project being created.
                    Projects templates = new Projects(UserID);
                    templates.LoadAvailableTemplates();
                    templates.SortField = "Name";
                    templates.SortOrder = SortOrder.Ascending;
                    templates.Sort();
                    DropDownListTemplates.DataValueField = "ID";
                    DropDownListTemplates.DataTextField = "Name";
                    DropDownListTemplates.DataSource = templates;
                    DropDownListTemplates.DataBind();
                    DropDownListTemplates.Items.Insert(0, new ListItem(GetLocalResourceObject("DropDownListTemplates.DefaultItem").ToString(), "0"));
                    // The template row is shown only with the copy-templates feature. Without it,
                    // the placeholder stays selected and every new project starts empty.
                    if (Globals.isProductFeature(ProductFeatures.COPY_TEMPLATES))
                    {
                        RowTemplateSelection.Visible = true;
                    }
                    else
                    {
                        RowTemplateSelection.Visible = false;
                    }
                    NewProjectHeading.Text = GetLocalResourceObject("NewProjectHeadingResource1.Text").ToString();
                    LinkButtonSaveChanges.Text = GetLocalResourceObject("LinkButtonSaveChangesResource1.Text").ToString();

                    // The calendars open on today's date in the configured time zone, but no date
                    // is selected, so no schedule is stored unless the user picks one.
                    CalPublicationDate.FocusedDate = Globals.TimeZoneOffSet.Date;
                    CalClosingDate.FocusedDate = Globals.TimeZoneOffSet.Date;
                    // Approval, authenticated-user and disclosure options stay hidden for a new
                    // project. The approval and disclosure defaults still reach the checkboxes
                    // when an RFx type is chosen.
                    RowAdditionalLanguages.Visible = false;
                    RowApprovalOptions.Visible = false;
                    RowAuthenticatedUserOptions.Visible = false;
                    RowPublicDisclosureOptions.Visible = false;
                }

                this.Page.Title = NewProjectHeading.Text;

                // The order matters. BindAdditionalCurrencies reads the currency that BindFields
                // selected, and SetPermissions runs last because it only turns off controls that
                // are still enabled, which keeps every lock set above.
                BindAdditionalCurrencies();
                BindAdditionalLanguages();
                SetPermissions();
            }
        }

        /// <summary>
        /// Shows the additional-currency repeater only when the feature is on, a real base currency
        /// is selected and at least one additional currency exists for it. It runs on first load
        /// and again whenever the base currency changes.
        /// </summary>
        private void BindAdditionalCurrencies()
        {
            if (Globals.isProductFeature(ProductFeatures.ADDITIONAL_CURRENCY))
            {
                if (DropDownListCurrency.SelectedValue != "0")
                {
                    RowAdditionalCurrencies.Visible = true;
                    CurrencyList currencies = new CurrencyList();
                    // The list is loaded relative to the selected base currency.
                    // RepeaterAdditionalCurrencies_ItemDataBound then marks which of these the
                    // project already uses.
                    currencies.LoadAdditionalCurrencies(Convert.ToInt32(DropDownListCurrency.SelectedValue));

                    if (currencies.Count == 0)
                    {
                        RowAdditionalCurrencies.Visible = false;
                    }
                    else
                    {
                        RepeaterAdditionalCurrencies.DataSource = currencies;
                        RepeaterAdditionalCurrencies.DataBind();
                    }
                }
                else
                {
                    RowAdditionalCurrencies.Visible = false;
                }
            }
            else
            {
                RowAdditionalCurrencies.Visible = false;
            }
        }

        private void BindAdditionalLanguages()
        {
            // An absent ProjectID converts to 0, so for a new page isTemplate is asked about ID 0.
            // The language list is shown only for templates that have the additional-language
            // feature and at least one additional language for the chosen base language.
            if (Project.isTemplate(Convert.ToInt32(Request.QueryString["ProjectID"])))
            {
                if (Globals.isProductFeature(ProductFeatures.ADDITIONAL_LANGUAGE))
                {
                    Languages savedLanguages = new Languages();
                    savedLanguages.LoadAdditionalLanguages(Convert.ToInt32(DropDownListBaseLanguage.SelectedValue));
                    if (savedLanguages.Count > 0)
                    {
                        // CheckBoxListLanguages_DataBound is the handler that ticks each listed
                        // language the template already supports.
                        CheckBoxListLanguages.DataSource = savedLanguages;
                        CheckBoxListLanguages.DataValueField = "ID";
                        CheckBoxListLanguages.DataTextField = "Name";
                        CheckBoxListLanguages.DataSource = savedLanguages;
                        CheckBoxListLanguages.DataBind();
                        RowAdditionalLanguages.Visible = true;
                    }
                    else
                    {
                        RowAdditionalLanguages.Visible = false;
                    }
                }
                else
                {
                    RowAdditionalLanguages.Visible = false;
                }
            }
            else
            {
                RowAdditionalLanguages.Visible = false;
            }
        }

        /// <summary>
        /// Applies locks in two layers. A linked project (one with a non-zero parent ID) has its
        /// schedule, department, type, visibility, languages, currency and cost disabled outright.
        /// Then, for an existing project, each control that is still enabled is checked against
        /// RoleManager for its function. A role can therefore only remove access; it never
        /// re-enables what a link or an approval status already locked.
        /// </summary>
        private void SetPermissions()
        {
            // For a new page ProjectID is absent and converts to 0. Convert.ToBoolean returns true
            // for any non-zero parent ID.
            int projectID = Convert.ToInt32(Request.QueryString["ProjectID"]);
            bool isLinked = Convert.ToBoolean(Project.GetParentID(projectID));

            if (isLinked)
            {
                CalPublicationDate.Enabled = false;
                CalClosingDate.Enabled = false;
                DropDownListBusinessUnits.Enabled = false;
                DropDownListRFTType.Enabled = false;
                DropDownListOpenClosed.Enabled = false;
                RadDatePickerVisibilityDate.Enabled = false;
                CheckBoxListLanguages.Enabled = false;
                DropDownListCurrency.Enabled = false;
                CheckBoxListLanguages.Enabled = false;
                PanelCost.Enabled = false;
                LabelLinkedInfo.Visible = true;
            }

            // Role checks apply only once a project exists. A new project keeps every control that
            // the earlier setup left enabled.
            if (Request.QueryString["ProjectID"] != null)
            {
                if (TextRFTName.Enabled)
                {
                    // The pattern repeats for each field: if the control is enabled, it stays
                    // enabled only when RoleManager grants the matching Function for this user and
                    // project.
                    TextRFTName.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditProjectName, Permisson.Enable);
                }

                if (txtRFTID.Enabled)
                {
                    txtRFTID.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditProjectCode, Permisson.Enable);
                }

                if (CalPublicationDate.Enabled)
                {
                    CalPublicationDate.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditProjectDates, Permisson.Enable);
                }

                if (CalClosingDate.Enabled)
                {
                    CalClosingDate.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditProjectDates, Permisson.Enable);
                }

                if (DropDownListBusinessUnits.Enabled)
                {
                    DropDownListBusinessUnits.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditDepartment, Permisson.Enable);
                }

                if (DropDownListCategory.Enabled)
                {
                    DropDownListCategory.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditCategory, Permisson.Enable);
                }

                if (DropDownListItemType.Enabled)
                {
                    DropDownListItemType.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditItemType, Permisson.Enable);
                }

                if (DropDownListRFTType.Enabled)
                {
                    DropDownListRFTType.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditRFTType, Permisson.Enable);
                }

                if (DropDownListOpenClosed.Enabled)
                {
                    DropDownListOpenClosed.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditOpenClose, Permisson.Enable);
                }

                if (RadDatePickerVisibilityDate.Enabled)
                {
                    RadDatePickerVisibilityDate.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditPublicVisibilityDate, Permisson.Enable);
                }

                // A linked project gets all option and disclosure checkboxes disabled. Otherwise
                // each takes its Enabled value straight from the role check: ProjectEditOptions
                // for the pricing options and ProjectEditPublicDisclosureOptions for the
                // disclosure options.
                if (!isLinked)
                {
                    CheckBoxShowPricingAndHistoryDuringBidding.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditOptions, Permisson.Enable);
                    CheckBoxShowPricingComparisonAndHistoryAfterAwarding.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditOptions, Permisson.Enable);
                    CheckBoxShowPricingComparisonAfterAwarding.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditOptions, Permisson.Enable);
                    CheckBoxDiscloseFinalProjectCostAfterAwarding.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditPublicDisclosureOptions, Permisson.Enable);
                    CheckBoxDisclosePricingComparisonAfterAwarding.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditPublicDisclosureOptions, Permisson.Enable);
                    CheckBoxDiscloseNameOfAwardedVendor.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditPublicDisclosureOptions, Permisson.Enable);
                    CheckBoxDiscloseNamesOfAllBiddingVendorsAfterAwarding.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditPublicDisclosureOptions, Permisson.Enable);
                    CheckBoxDiscloseContractDocumentsAfterAwarding.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditPublicDisclosureOptions, Permisson.Enable);
                }
                else
                {
                    CheckBoxShowPricingAndHistoryDuringBidding.Enabled = false;
                    CheckBoxShowPricingComparisonAndHistoryAfterAwarding.Enabled = false;
                    CheckBoxShowPricingComparisonAfterAwarding.Enabled = false;
                    CheckBoxDiscloseFinalProjectCostAfterAwarding.Enabled = false;
                    CheckBoxDisclosePricingComparisonAfterAwarding.Enabled = false;
                    CheckBoxDiscloseNameOfAwardedVendor.Enabled = false;
                    CheckBoxDiscloseNamesOfAllBiddingVendorsAfterAwarding.Enabled = false;
                    CheckBoxDiscloseContractDocumentsAfterAwarding.Enabled = false;
                }

                // Approval options can be edited only on unlinked projects still at
                // Status1OpenForEditing or earlier, and then only with the approval-options role.
                // This agrees with the status lock in the Project overload of BindApprovalFields.
                if ((!isLinked) && (Project.GetApprovalStatus(Convert.ToInt32(Request.QueryString["ProjectID"])) <= ApprovalStatus.Status1OpenForEditing))
                {
                    CheckBoxTeamApproval.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditApprovalOptions, Permisson.Enable);
                    CheckBoxPurchasingApproval.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditApprovalOptions, Permisson.Enable);
                    CheckBoxAFEApproval.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditApprovalOptions, Permisson.Enable);
                    CheckBoxBidOpeningApproval.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditApprovalOptions, Permisson.Enable);
                    CheckBoxAwardApproval.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditApprovalOptions, Permisson.Enable);
                }
                else
                {
                    CheckBoxTeamApproval.Enabled = false;
                    CheckBoxPurchasingApproval.Enabled = false;
                    CheckBoxAFEApproval.Enabled = false;
                    CheckBoxBidOpeningApproval.Enabled = false;
                    CheckBoxAwardApproval.Enabled = false;
                }

                if (CheckBoxListLanguages.Enabled)
                {
                    CheckBoxListLanguages.Enabled = RoleManager.IsEnable(UserID, projectID, Function.TemplateRFTEditLanguageSupport, Permisson.Enable);
                }

                // Without the description role the description editor is hidden, not just
                // disabled.
                if (RadEditorDescription.Visible)
                {
                    RadEditorDescription.Visible = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditDescription, Permisson.Enable);
                }

                if (DropDownListCurrency.Enabled)
                {
                    DropDownListCurrency.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditCurrency, Permisson.Enable);
                }

                //start: Enhancement29294
                if (PanelCost.Enabled)
                {
                    PanelCost.Enabled = RoleManager.IsEnable(UserID, projectID, Function.ProjectEditCost, Permisson.Enable);
                }
                //end
            }
        }

        /// <summary>
        /// Hides every tender-specific row for templates: dates, tender code, department, costs,
        /// currency, type, visibility and all option groups. Setting the currency to index 0
        /// selects the placeholder when several currencies exist, or the only currency otherwise.
        /// </summary>
        private void ShowTemplateFields()
        {
            RowCloseDateTime.Visible = false;
            RowTemplateSelection.Visible = false;
            RowPublishDate.Visible = false;
            RowRFTID.Visible = false;
            RowDepartment.Visible = false;

            //start: Enhancement29294
            PanelCost.Visible = false;
            RowShowHideCosting.Visible = false;
            //end

            RowProjectCurrency.Visible = false;
            RowOpenClose.Visible = false;
            RowRFTType.Visible = false;
            RowVisibility.Visible = false;
            RowApprovalOptions.Visible = false;
            RowAuthenticatedUserOptions.Visible = false;
            RowPublicDisclosureOptions.Visible = false;
            RowAdditionalCurrencies.Visible = false;

            DropDownListCurrency.SelectedIndex = 0;
        }

        // NEW PROJECT FUNCTIONS
        private void BindApprovalFields(Project oProject)
        {
            // Copies the project's five approval requirements into the checkboxes. After
            // Status1OpenForEditing the checkboxes become read-only.
            CheckBoxTeamApproval.Checked = oProject.OptionRequirePublicationApprovalTA;
            CheckBoxPurchasingApproval.Checked = oProject.OptionRequirePublicationApprovalPA;
            CheckBoxAFEApproval.Checked = oProject.OptionRequireAFEApproval;
            CheckBoxBidOpeningApproval.Checked = oProject.OptionRequireBidOpeningApproval;
            CheckBoxAwardApproval.Checked = oProject.OptionRequireAwardApproval;


            if (oProject.ApprovalStatus > ApprovalStatus.Status1OpenForEditing)
            {
                CheckBoxTeamApproval.Enabled = false;
                CheckBoxPurchasingApproval.Enabled = false;
                CheckBoxAFEApproval.Enabled = false;
                CheckBoxBidOpeningApproval.Enabled = false;
                CheckBoxAwardApproval.Enabled = false;
            }
        }

        /// <summary>
        /// Fills the disclosure and pricing checkboxes from the project. The contract-documents
        /// checkbox is always hidden here. From Status6Publication onward, the option to show
        /// pricing during bidding is locked.
        /// </summary>
        private void BindOptionFields(Project oProject)
        {
            CheckBoxDiscloseContractDocumentsAfterAwarding.Visible = false;

            CheckBoxDiscloseFinalProjectCostAfterAwarding.Checked = oProject.OptionDiscloseFinalPriceAfterAwarding;
            CheckBoxDiscloseNameOfAwardedVendor.Checked = oProject.OptionDiscloseNameOfAwardedVendor;
            CheckBoxDiscloseNamesOfAllBiddingVendorsAfterAwarding.Checked = oProject.OptionDiscloseNameOfAllBiddingVendorsAfterAwarding;
            CheckBoxDisclosePricingComparisonAfterAwarding.Checked = oProject.OptionDisclosePricingComparisonAfterAwarding;
            CheckBoxShowPricingAndHistoryDuringBidding.Checked = oProject.OptionShowPricingAndHistoryDuringBidding;
            CheckBoxShowPricingComparisonAfterAwarding.Checked = oProject.OptionShowPricingComparisonAfterAwarding;
            CheckBoxShowPricingComparisonAndHistoryAfterAwarding.Checked = oProject.OptionShowPricingAndHistoryAfterAwarding;
            if (oProject.ApprovalStatus >= ApprovalStatus.Status6Publication)
            {
                CheckBoxShowPricingAndHistoryDuringBidding.Enabled = false;
            }

            //Point 5 in ER
            if (CheckBoxShowPricingAndHistoryDuringBidding.Checked)
            {
                // Pricing history after awarding depends on pricing during bidding. When the
                // latter is unticked, the former is disabled and cleared. The RFxType overload and
                // CheckBoxShowPricingAndHistoryDuringBidding_CheckedChanged keep the same rule.
                CheckBoxShowPricingComparisonAndHistoryAfterAwarding.Enabled = true;
            }
            else
            {
                CheckBoxShowPricingComparisonAndHistoryAfterAwarding.Enabled = false;
                CheckBoxShowPricingComparisonAndHistoryAfterAwarding.Checked = false;
            }
        }

        /// <summary>
        /// Loads the project named in the query string and copies its values into the controls. It
        /// must run after the dropdowns are bound in Page_Load, because SelectedValue can only pick
        /// an item that already exists.
        /// </summary>
        private void BindFields()
        {
            Project oProject = new Project(Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);

            // The approval and option checkboxes are filled first, so their status locks are in
            // place before SetPermissions decides whether to keep them.
            BindApprovalFields(oProject);
            BindOptionFields(oProject);

            TextRFTName.Text = oProject.Name;
            txtRFTID.Text = oProject.TenderID;
            try
            {
                // Setting SelectedValue to a unit that is not in the active sub-unit list throws.
                // The catch inserts that unit by name at the top, so a project whose department is
                // inactive or outside the user's unit still shows it.
                DropDownListBusinessUnits.SelectedValue = oProject.UnitLinkID.ToString();
            }
            catch
            {
                DropDownListBusinessUnits.Items.Insert(0, new ListItem(BusinessUnit.GetBusinessName(oProject.UnitLinkID), oProject.UnitLinkID.ToString()));
                DropDownListBusinessUnits.SelectedValue = oProject.UnitLinkID.ToString();
            }
            // Once a department is chosen it is locked. The exception is a page opened with Copy,
            // where the copy may be given another department.
            if ((DropDownListBusinessUnits.SelectedValue != "0") && (Request.QueryString["Copy"] == null))
            {
                DropDownListBusinessUnits.Enabled = false;
            }
            DropDownListCurrency.SelectedValue = oProject.CurrencyID.ToString();
            TextRFTName.Text = oProject.Name;

            // DateTime.MinValue is the stored marker for "no date". For such a date the calendar
            // only focuses today in the configured time zone and selects nothing.
            if (oProject.Publication_from != DateTime.MinValue)
            {
                try
                {
                    CalPublicationDate.SelectedDate = oProject.Publication_from;
                }
                catch (Exception ex) { }
            }
            else
            {
                CalPublicationDate.FocusedDate = Globals.TimeZoneOffSet.Date;
            }

            if (oProject.Publication_To != DateTime.MinValue)
            {
                CalClosingDate.SelectedDate = oProject.Publication_To;
            }
            else
            {
                CalClosingDate.FocusedDate = Globals.TimeZoneOffSet.Date;
            }

            if (oProject.PublicVisibilityDate != DateTime.MinValue)
            {
                RadDatePickerVisibilityDate.SelectedDate = oProject.PublicVisibilityDate;
            }
            else
            {
                RadDatePickerVisibilityDate.FocusedDate = Globals.TimeZoneOffSet.Date;
            }


            // Category, item type and RFx type are selected by ID, so each stored ID must be among
            // the bound items, and 0 matches the "0" placeholders.
            DropDownListCategory.SelectedValue = oProject.CatID.ToString();
            DropDownListItemType.SelectedValue = oProject.ItemTypeID.ToString();
            DropDownListRFTType.SelectedValue = oProject.RFxTypeID.ToString();
            RadEditorDescription.Content = oProject.Description;
            DropDownListCurrency.SelectedValue = oProject.CurrencyID.ToString();
            DropDownListOpenClosed.SelectedValue = (oProject.isOpenTender ? "1" : "0");
            // The format "#,##0.00;-#,##0.00;0.00" has positive, negative and zero sections. For
            // example, 1234.5 shows as 1,234.50, -7 as -7.00 and 0 as 0.00, with separators taken
            // from the current culture.
            TextBoxEstimatedCost.Text = oProject.EstimatedCost.ToString("#,##0.00;-#,##0.00;0.00");
            TextBoxUnitsOrdered.Text = oProject.NoOfUnits.ToString();
            txtExchangeRate.Text = oProject.ExchangeRate.ToString("#,##0.00;-#,##0.00;0.00");
            // The exchange-rate row is shown only when additional currencies are a product
            // feature.
            if (Globals.isProductFeature(ProductFeatures.ADDITIONAL_CURRENCY))
            {
                RowExchangeRate.Visible = true;
            }
            else
            {
                RowExchangeRate.Visible = false;
            }
            TextBoxAwardedCost.Text = oProject.AwardedCost.ToString("#,##0.00;-#,##0.00;0.00");

            //Start: Enhancement 29294
            if (oProject.ApprovalStatus >= ApprovalStatus.Status10Awarded)
            {
                // Awarded cost is disabled in Page_Load and becomes editable only once the project
                // reaches Status10Awarded or later.
                TextBoxAwardedCost.Enabled = true;
            }
            //End: Enhancement 29294
            
            //Start: Enhancement 20920
            if (oProject.ApprovalStatus > ApprovalStatus.Status1OpenForEditing)
            {
                // After Status1OpenForEditing the RFx type is frozen.
                DropDownListRFTType.Enabled = false;
            }

            if (oProject.ApprovalStatus >= ApprovalStatus.Status8TenderOpened)
            {
                // From Status8TenderOpened onward, the schedule and the open/closed choice are
                // frozen as well.
                CalPublicationDate.Enabled = false;
                CalClosingDate.Enabled = false;
                DropDownListOpenClosed.Enabled = false;
            }
            //End: Enhancement 20920

            DropDownListBaseLanguage.SelectedValue = oProject.BaseLanguageID.ToString();
            // The base language info label is hidden whenever a stored project is shown.
            LabelBaseLanguageInfo.Visible = false;
        }

        /// <summary>
        /// Aligns each vendor role link on the project with the schedule. With no publication date,
        /// access starts now and the end date is cleared. With a publication date, access starts at
        /// publication, and a link that already had an end date is moved to the closing date; a
        /// link with no end date keeps it open. SaveFields calls this only after it writes the new
        /// dates.
        /// </summary>
        private void SetVendorAccessStartDate(Project oProject)
        {
            UserProjectRoleLinkList vendorUpRList = new UserProjectRoleLinkList(UserID, Convert.ToInt32(Request.QueryString["ProjectID"]), true, UserProjectRoleLinkOption.VendorRolesByProject);
            foreach (UserProjectRoleLink upr in vendorUpRList)
            {
                upr.Copy();
                upr.UpdateUserID = UserID;
                upr.UpdateTime = Globals.TimeZoneOffSet;
                if (oProject.Publication_from == DateTime.MinValue)
                {
                    upr.StartDate = Globals.TimeZoneOffSet;
                    upr.EndDate = DateTime.MinValue;
                }
                else
                {
                    upr.StartDate = oProject.Publication_from;
                    if (upr.EndDate != DateTime.MinValue)
                    {
                        upr.EndDate = oProject.Publication_To;

                    }

                }
            }
        }

        /// <summary>
        /// Copies every approval, pricing and disclosure checkbox onto the project. It runs for
        /// templates and projects alike at the start of SaveFields, so all these options are
        /// written on each save, including those in hidden rows.
        /// </summary>
        private void SaveOptions(Project oProject)
        {

            oProject.OptionRequirePublicationApprovalTA = CheckBoxTeamApproval.Checked;
            oProject.OptionRequirePublicationApprovalPA = CheckBoxPurchasingApproval.Checked;
            oProject.OptionRequireAFEApproval = CheckBoxAFEApproval.Checked;
            oProject.OptionRequireBidOpeningApproval = CheckBoxBidOpeningApproval.Checked;
            oProject.OptionRequireAwardApproval = CheckBoxAwardApproval.Checked;
            oProject.OptionShowPricingAndHistoryDuringBidding = CheckBoxShowPricingAndHistoryDuringBidding.Checked;
            oProject.OptionShowPricingComparisonAfterAwarding = CheckBoxShowPricingComparisonAfterAwarding.Checked;
            oProject.OptionShowPricingAndHistoryAfterAwarding = CheckBoxShowPricingComparisonAndHistoryAfterAwarding.Checked;
            oProject.OptionDiscloseFinalPriceAfterAwarding = CheckBoxDiscloseFinalProjectCostAfterAwarding.Checked;
            oProject.OptionDiscloseNameOfAwardedVendor = CheckBoxDiscloseNameOfAwardedVendor.Checked;
            oProject.OptionDiscloseNameOfAllBiddingVendorsAfterAwarding = CheckBoxDiscloseNamesOfAllBiddingVendorsAfterAwarding.Checked;
            oProject.OptionDisclosePricingComparisonAfterAwarding = CheckBoxDisclosePricingComparisonAfterAwarding.Checked;
        }

        /// <summary>
        /// Save the project info.
        /// Any project in the system can only have 1 set of linked projects. Linking does not cascade.
        /// This means the linked project will have the ParentID and will not have any links. Therefore no 
        /// need to implement a iterative check.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LinkButtonSaveChanges_Click(object sender, EventArgs e)
        {
            // Whether the record is a template decides which checks apply. An existing record uses
            // its isMaster flag, and a new record is a template when Type=1.
            bool isMaster = false;
            if (Request.QueryString["ProjectID"] != null)
            {
                Project project = new Project(Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
                isMaster = project.isMaster;
            }
            else if (Request.QueryString["Type"] != null && Convert.ToInt32(Request.QueryString["Type"]) == 1)
            {
                isMaster = true;
            }

            // Validation messages collect here. Most end in a literal backslash-n, which becomes a
            // line break once the text sits inside the JavaScript alert string.
            StringBuilder strLabelAlert = new StringBuilder();

            if (TextRFTName.Text == "")
            {
                strLabelAlert.Append(GetLocalResourceObject("LabelAlert.NameNotEmpty").ToString() + " \\n");
            }
            // A department is required only when multi-user is on, and never for templates.
            if (Globals.isProductFeature(ProductFeatures.MULTI_USER) && !isMaster && DropDownListBusinessUnits.SelectedValue == "0")
            {
                strLabelAlert.Append(GetLocalResourceObject("LabelAlert.SelectDepartment").ToString() + " \\n");
            }

            // RFx type and currency are required for projects only. A single-currency site never
            // has the "0" currency item, so that check cannot fail there.
            if (!isMaster && DropDownListRFTType.SelectedValue == "0")
            {
                strLabelAlert.Append(GetLocalResourceObject("LabelAlert.SelectRFTType").ToString() + " \\n");
            }

            if (!isMaster && DropDownListCurrency.SelectedValue == "0")
            {
                strLabelAlert.Append(GetLocalResourceObject("LabelAlert.SelectCurrency").ToString() + "\\n");
            }

            if (!isMaster) 
            {
                // Date rules apply only to projects, and only when a publication date is picked. A
                // publication date in the past is rejected for a new project. For an existing
                // project it is rejected only while no publication date is stored, so a project
                // with a stored date can be saved again with that date.
                if (CalPublicationDate.SelectedDate != null)
                {
                    if (Request.QueryString["ProjectID"] != null)
                    {
                        Project aProject = new Project(Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
                        if ((aProject.Publication_from == DateTime.MinValue) && (CalPublicationDate.SelectedDate < Globals.TimeZoneOffSet.Date))
                        {
                            strLabelAlert.Append(GetLocalResourceObject("LabelPublicationDate").ToString());
                        }
                    }
                    else
                    {
                        if (CalPublicationDate.SelectedDate < Globals.TimeZoneOffSet.Date)
                        {
                            strLabelAlert.Append(GetLocalResourceObject("LabelPublicationDate").ToString());
                        }
                    }

                    // Once a publication date is picked, a closing date must be set and must be
                    // strictly later. For example, publishing on the 10th and closing on the 10th
                    // is rejected.
                    if (CalClosingDate.SelectedDate == null)
                    {
                        strLabelAlert.Append(GetLocalResourceObject("LabelSpecificClosingDate").ToString());
                    }
                    else if (CalClosingDate.SelectedDate <= CalPublicationDate.SelectedDate)
                    {
                        strLabelAlert.Append(GetLocalResourceObject("LabelClosingDate").ToString());
                    }
                }
            }

            if (DropDownListTemplates.SelectedIndex > 0)
            {
                Project oSourceProject = new Project(Convert.ToInt32(DropDownListTemplates.SelectedValue), UserID);
                // A selected template that is marked as published is checked again by
                // DoTemplateValidation. If any subheading fails, the template is set back to
                // UPCOMING, and this change stays even though the save is then rejected.
                if (oSourceProject.Status == ProjectStatusType.PUBLISHED) //Published template, but is it really Ready?
                {
                    if (!DoTemplateValidation(oSourceProject))
                    {
                        oSourceProject.StatusManager.SetStatus(ProjectStatusType.UPCOMING);
                    }
                }
                if (oSourceProject.Status == ProjectStatusType.UPCOMING)
                {
                    strLabelAlert.Append(GetLocalResourceObject("LabelMsg.TemplateNotReady").ToString());
                }
            }

            //050419 indicate missing fields in alert
            if (strLabelAlert.Length > 0)
            {
                // The header message comes first, followed by the collected lines. Single quotes
                // in both are escaped so that they cannot end the JavaScript string early. The
                // save stops here without writing anything.
                RegisterJavaScript(string.Format("alert('{1}\\n{0}')", strLabelAlert.ToString().Replace("'", "\\'"), GetLocalResourceObject("LabelAlert.AlertMSG").ToString().Replace("'", "\\'")));
                return;
            }

            Project oProject1 = null;
                // ProjectID absent or "0" means create. Without a template, an empty template or
                // project is added depending on Type. With a template, it is copied into a new
                // project in the chosen base language.
                if ((Request.QueryString["ProjectID"] == null) || (Request.QueryString["ProjectID"] == "0"))
                {
                    if ((DropDownListTemplates.SelectedValue == "0") || (DropDownListTemplates.SelectedValue == ""))
                    {
                        if (Request.QueryString["Type"] != null && Convert.ToInt32(Request.QueryString["Type"]) == 1) // "New Template" request
                        {
                            Projects projects = new Projects(UserID);
                            oProject1 = projects.Add(true);
                        }
                        else
                        {
                            Projects projects = new Projects(UserID);
                            oProject1 = projects.Add(false);
                        }
                    }
                    else
                    {
                        Project oSourceProject = new Project(Convert.ToInt32(DropDownListTemplates.SelectedValue), UserID);
                        oProject1 = oSourceProject.Copy(CopyType.CopyToBecomeProject, Convert.ToInt32(DropDownListBaseLanguage.SelectedValue));
                    }

                    //update to the new language
                    oProject1.BaseLanguageID = Convert.ToInt32(DropDownListBaseLanguage.SelectedValue);
                    RegisterJavaScript(string.Format("window.location.href='ShowProject.aspx?ProjectID={0}'", oProject1.ID));
                }
                else
                {
                    // Existing project: it is reloaded by ID, and the form values are written onto
                    // it below.
                    oProject1 = new Project(Convert.ToInt32(Request.QueryString["ProjectID"]), UserID); //existing project
                }

            // Name, category, item type and tender code are set on this project only. The linked
            // tenders below receive only what SaveFields writes.
            oProject1.Name = TextRFTName.Text;
            oProject1.CatID = Convert.ToInt32(DropDownListCategory.SelectedValue);
            oProject1.ItemTypeID = Convert.ToInt32(DropDownListItemType.SelectedValue);
            oProject1.TenderID = txtRFTID.Text;
            SaveFields(oProject1);
            Projects linkedProjects = new Projects(UserID);
            // Every tender linked to this project gets the same form values through SaveFields.
            linkedProjects.LoadLinkedTenders(oProject1.ID);

            foreach (Project oLinkedProject in linkedProjects)
            {
                SaveFields(oLinkedProject);
            }
            //update project's approval status and status according to the closing and published time
            if (oProject1.ParentID == 0)
            {
                // Status changes run only for projects without a parent, comparing the stored
                // dates with now in the configured zone. A published project at Status6Publication
                // whose closing time has passed is closed, its bid submissions are set and a
                // closed notification is sent.
                if (oProject1.Status == ProjectStatusType.PUBLISHED && oProject1.ApprovalStatus == ApprovalStatus.Status6Publication && oProject1.Publication_To <= Globals.TimeZoneOffSet)
                {
                    oProject1.StatusManager.CloseProject();
                    Notify.SetBidSubmissions(oProject1);
                    Notify.SendTenderClosedNotification(oProject1);

                }
                // A published project at Status4Advertisement whose publication window contains
                // the current time is published.
                if (oProject1.Status == ProjectStatusType.PUBLISHED && oProject1.ApprovalStatus == ApprovalStatus.Status4Advertisement && oProject1.Publication_from <= Globals.TimeZoneOffSet && oProject1.Publication_To > Globals.TimeZoneOffSet)
                {
                    oProject1.StatusManager.PublishProject();
                }
                if (oProject1.Status == ProjectStatusType.PUBLISHED)
                {
                    // At either preview status, with the window containing the current time, the
                    // project is opened and tender invitations are sent. The three checks run one
                    // after another on the same object, so each later check sees any status an
                    // earlier one set.
                    if (oProject1.ApprovalStatus == ApprovalStatus.Status5PreviewTendering || oProject1.ApprovalStatus == ApprovalStatus.Status7PreviewExhange)
                    {
                        if (oProject1.Publication_To > Globals.TimeZoneOffSet && oProject1.Publication_from <= Globals.TimeZoneOffSet)
                        {
                            oProject1.StatusManager.OpenProject();
                            Notify.SendInvitationToTender(oProject1);
                        }
                    }
                }


            }

            //Redirect to right page
            LinkButtonSaveChanges.Text = GetLocalResourceObject("LinkButtonSaveChanges.Text.SaveChanges").ToString();
            // Response.Redirect ends the request, so the saved project is shown on
            // ShowProject.aspx.
            Response.Redirect(string.Format("ShowProject.aspx?ProjectID={0}", oProject1.ID));
        }

        /// <summary>
        /// Writes form values onto one project. It is called for the main project and for each
        /// linked tender. Templates get only the options, the description and their supported
        /// languages. Every other field below is written for projects only.
        /// </summary>
        private void SaveFields(Project oProject)
        {
            SaveOptions(oProject);

            string editorContent = RadEditorDescription.Content;
            string searchString = Globals.EditorImagesPath.Replace("~/", "");
            Regex myregex = new Regex(string.Format("(<img.*src=).*({0})", searchString), RegexOptions.IgnoreCase);
            oProject.Description = myregex.Replace(editorContent, "$1\"$2");

            if (oProject.isMaster)
            {
                // Every listed language is either added to or removed from the template's support,
                // so the ticks fully decide the stored set.
                foreach (ListItem item in CheckBoxListLanguages.Items)
                {
                    if (item.Selected)
                    {
                        Project.AddLanguageSupport(oProject.ID, Convert.ToInt32(item.Value), UserID);
                    }
                    else
                    {
                        Project.RemoveLanguageSupport(oProject.ID, Convert.ToInt32(item.Value));
                    }
                }
            }
            else
            {
                // The base currency is removed from the project's additional currencies first, so
                // it never counts as both. Then every repeater row either stores its exchange rate
                // when ticked or is removed when unticked.
                CurrencyList.RemoveAdditionalCurrency(oProject.ID, Convert.ToInt32(DropDownListCurrency.SelectedValue));

                foreach (RepeaterItem item in RepeaterAdditionalCurrencies.Items)
                {
                    int currencyID = Convert.ToInt32(((HiddenField)item.FindControl("hdCurrencyID")).Value);
                    if (((CheckBox)item.FindControl("CheckBoxCurrency")).Checked)
                    {
                        Currency.SetProjectExchangeRate(oProject.ID, currencyID, Convert.ToDecimal(((TextBox)item.FindControl("TextBoxExchangeRate")).Text), UserID);
                    }
                    else
                    {
                        CurrencyList.RemoveAdditionalCurrency(oProject.ID, currencyID);
                    }
                }

                // Department and default team are set only on creation or when copying. Without
                // the multi-user feature the unit is the fixed value 1. With a real department
                // selected, every user-role pair of that unit is added to the project's default
                // role list.
                if (Request.QueryString["ProjectID"] == null || (Request.QueryString["Copy"] != null))//new and copy
                {
                    if (DropDownListBusinessUnits.Items.Count > 0) //create project based on departments
                    {
                        if (Globals.isProductFeature(ProductFeatures.MULTI_USER))
                        {
                            oProject.UnitLinkID = Convert.ToInt32(DropDownListBusinessUnits.SelectedValue);
                        }
                        else
                        {
                            oProject.UnitLinkID = 1;
                        }
                        if (Convert.ToInt32(DropDownListBusinessUnits.SelectedValue) > 0)
                        {
                            UserRoleLinkList unitUserRoleLinkList = new UserRoleLinkList(UserID);
                            unitUserRoleLinkList.LoadRoleByBusinessUnit(Convert.ToInt32(DropDownListBusinessUnits.SelectedValue));

                            UserProjectRoleLinkList upr = new UserProjectRoleLinkList(UserID, oProject.ID, true, UserProjectRoleLinkOption.DefaultByProject);
                            foreach (UserRoleLink unitUserUnitLink in unitUserRoleLinkList)
                            {
                                upr.Add(unitUserUnitLink.UserID, unitUserUnitLink.RoleID);
                            }
                        }
                    }

                }

                // publishedDateIsModified records whether the schedule changed. It triggers the
                // vendor access update and the invitation warning check further down. A changed or
                // newly set publication date raises it; an unchanged one does not.
                bool publishedDateIsModified = false;
                if (CalPublicationDate.SelectedDate != null)
                {
                    //From template to project
                    if (oProject.Publication_from != DateTime.MinValue)
                    {
                        if (oProject.Publication_from != CalPublicationDate.SelectedDate.Value)
                        {
                            try
                            {
                                oProject.Publication_from = CalPublicationDate.SelectedDate.Value;
                            }
                            catch (Exception ex) { }
                            publishedDateIsModified = true;
                        }
                    }
                    else
                    {
                        try
                        {
                            oProject.Publication_from = CalPublicationDate.SelectedDate.Value;
                        }
                        catch (Exception ex) { }
                        publishedDateIsModified = true;
                    }
                }
                else
                {
                    // Once the project reaches Status4Advertisement, an empty picker leaves the
                    // stored date in place. Before that, the date is reset to the
                    // DateTime.MinValue marker that BindFields reads as empty.
                    if (oProject.ApprovalStatus < ApprovalStatus.Status4Advertisement)       //v4_037 cannot clear date once published
                    {
                        try
                        {
                            oProject.Publication_from = DateTime.MinValue;
                        }
                        catch (Exception ex) { }
                        publishedDateIsModified = true;
                    }
                }

                if (CalClosingDate.SelectedDate != null)
                {
                    // An unchanged closing date is still written, but it does not raise the flag.
                    if (oProject.Publication_To != DateTime.MinValue)
                    {
                        if (oProject.Publication_To != CalClosingDate.SelectedDate.Value)
                        {
                            try
                            {
                                oProject.Publication_To = CalClosingDate.SelectedDate.Value;
                            }
                            catch (Exception ex) { }
                            publishedDateIsModified = true;
                        }
                        else
                        {
                            try
                            {
                                oProject.Publication_To = CalClosingDate.SelectedDate.Value;
                            }
                            catch (Exception ex) { }
                        }
                    }
                    else
                    {
                        try
                        {
                            oProject.Publication_To = CalClosingDate.SelectedDate.Value;
                        }
                        catch (Exception ex) { }
                        publishedDateIsModified = true;
                    }
                }
                else
                {
                    if (oProject.ApprovalStatus < ApprovalStatus.Status4Advertisement)       //v4_037 cannot clear date once published
                    {
                        try
                        {
                            oProject.Publication_To = DateTime.MinValue;
                        }
                        catch (Exception ex) { }
                    }
                    publishedDateIsModified = true;
                }


                //check if vendor has accept to all users
                if (publishedDateIsModified)
                {
                    // This runs after both dates are written, so SetVendorAccessStartDate works
                    // from the new schedule.
                    SetVendorAccessStartDate(oProject);
                }

                // An empty visibility picker stores DateTime.MinValue, which BindFields later
                // shows as no date.
                if (RadDatePickerVisibilityDate.SelectedDate != null)
                {
                    oProject.PublicVisibilityDate = RadDatePickerVisibilityDate.SelectedDate.Value;
                }
                else
                {
                    oProject.PublicVisibilityDate = DateTime.MinValue;
                }

                oProject.RFxTypeID = Convert.ToInt32(DropDownListRFTType.SelectedValue);
                oProject.CurrencyID = Convert.ToInt32(DropDownListCurrency.SelectedValue);
                // Open tender is true only for the "1" item.
                oProject.isOpenTender = (DropDownListOpenClosed.SelectedValue == "1");

                // Cost, unit and exchange-rate figures are written only on projects without a
                // parent, and only when their boxes are not empty, so blanking a box keeps the
                // stored value. Parsing uses the current culture, which matches the separator the
                // keypress filter allows.
                if (oProject.ParentID == 0)
                {
                    if (TextBoxEstimatedCost.Text != "")
                    {
                        oProject.EstimatedCost = Convert.ToDecimal(TextBoxEstimatedCost.Text);
                    }

                    if (TextBoxUnitsOrdered.Text != "")
                    {
                        oProject.NoOfUnits = Convert.ToInt32(TextBoxUnitsOrdered.Text);
                    }

                    if (TextBoxAwardedCost.Text != "")
                    {
                        oProject.AwardedCost = Convert.ToDecimal(TextBoxAwardedCost.Text);
                    }

                    if (txtExchangeRate.Text != "")
                    {
                        oProject.ExchangeRate = Convert.ToDecimal(txtExchangeRate.Text);
                    }

                }

                if (publishedDateIsModified)
                {
                    // Vendor links are scanned only between Status4Advertisement and
                    // Status8TenderOpened, both exclusive. The flag is raised at the first link
                    // that has no invitation dates, or whose invitation dates differ by day from
                    // the new schedule.
                    bool matchInvitationPeriod = false;
                    if (oProject.ApprovalStatus > ApprovalStatus.Status4Advertisement && oProject.ApprovalStatus < ApprovalStatus.Status8TenderOpened)
                    {
                        UserProjectRoleLinkList upr = new UserProjectRoleLinkList(1, oProject.ID, 0, true, UserProjectRoleLinkOption.VendorRolesByProject);
                        foreach (UserProjectRoleLink user in upr)
                        {
                            if (user.InvitationFrom == DateTime.MinValue && user.InvitationTo == DateTime.MinValue)
                            {
                                matchInvitationPeriod = true;
                                break;
                            }
                            if (user.InvitationFrom.Date != oProject.Publication_from.Date || user.InvitationTo.Date != oProject.Publication_To.Date)
                            {
                                matchInvitationPeriod = true;
                                break;

                            }
                        }
                    }

                    if (matchInvitationPeriod)
                    {
                        // The client SendInvitationWarning script receives the localized warning
                        // and the project ID.
                        RegisterJavaScript(string.Format("SendInvitationWarning('{0}','{1}' ); ", GetLocalResourceObject("LabelAlert.SendInvitationWarning").ToString(), oProject.ID));

                    }
                }
            }
        }

        /// <summary>
        /// Returns false at the first subheading, in any of the template's documents, that reports
        /// an error for the type check. A template with no documents or subheadings passes.
        /// </summary>
        private bool DoTemplateValidation(Project oProject)
        {
            Documents sources = new Documents(oProject.ID, UserID, true);
            foreach (Document source in sources)
            {
                foreach (Heading sh in source.Subheadings)
                {
                    if (sh.GetValidation(ValidateOption.CheckForType) != ValidateError.NoError)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Picking a real RFx type loads that type's default approval and option settings into the
        /// checkboxes. Going back to the "0" placeholder leaves the checkboxes as they are.
        /// </summary>
        protected void DropDownListRFTType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Convert.ToInt32(DropDownListRFTType.SelectedValue) != 0)
            {
                RFxType oRFx = new RFxType(Convert.ToInt32(DropDownListRFTType.SelectedValue), string.Empty);
                BindApprovalFields(oRFx);
                BindOptionFields(oRFx);
            }
        }

        /// <summary>
        /// This overload applies the type's approval defaults with no approval-status lock, unlike
        /// the Project overload.
        /// </summary>
        private void BindApprovalFields(RFxType aRFx)
        {
            CheckBoxTeamApproval.Checked = aRFx.OptionRequirePublicationApprovalTA;
            CheckBoxPurchasingApproval.Checked = aRFx.OptionRequirePublicationApprovalPA;
            CheckBoxAFEApproval.Checked = aRFx.OptionRequireAFEApproval;
            CheckBoxBidOpeningApproval.Checked = aRFx.OptionRequireBidOpeningApproval;
            CheckBoxAwardApproval.Checked = aRFx.OptionRequireAwardApproval;
        }

        private void BindOptionFields(RFxType aRFx)
        {
            // The same rules as the Project overload apply, apart from the publication-status
            // lock: the contract-documents box is hidden and the after-awarding pricing history
            // depends on pricing during bidding.
            CheckBoxDiscloseContractDocumentsAfterAwarding.Visible = false;
            CheckBoxDiscloseFinalProjectCostAfterAwarding.Checked = aRFx.OptionDiscloseFinalPriceAfterAwarding;
            CheckBoxDiscloseNameOfAwardedVendor.Checked = aRFx.OptionDiscloseNameOfAwardedVendor;
            CheckBoxDiscloseNamesOfAllBiddingVendorsAfterAwarding.Checked = aRFx.OptionDiscloseNameOfAllBiddingVendorsAfterAwarding;
            CheckBoxDisclosePricingComparisonAfterAwarding.Checked = aRFx.OptionDisclosePricingComparisonAfterAwarding;
            CheckBoxShowPricingAndHistoryDuringBidding.Checked = aRFx.OptionShowPricingAndHistoryDuringBidding;
            CheckBoxShowPricingComparisonAfterAwarding.Checked = aRFx.OptionShowPricingComparisonAfterAwarding;
            CheckBoxShowPricingComparisonAndHistoryAfterAwarding.Checked = aRFx.OptionShowPricingAndHistoryAfterAwarding;

            //Point 5 in ER
            if (CheckBoxShowPricingAndHistoryDuringBidding.Checked)
            {
                CheckBoxShowPricingComparisonAndHistoryAfterAwarding.Enabled = true;
            }
            else
            {
                CheckBoxShowPricingComparisonAndHistoryAfterAwarding.Enabled = false;
                CheckBoxShowPricingComparisonAndHistoryAfterAwarding.Checked = false;
            }
        }

        /// <summary>
        /// Enforces the dependency live when the box is toggled: unticking pricing during bidding
        /// also disables and clears pricing history after awarding.
        /// </summary>
        protected void CheckBoxShowPricingAndHistoryDuringBidding_CheckedChanged(object sender, EventArgs e)
        {
            //Point 5 in ER
            if (CheckBoxShowPricingAndHistoryDuringBidding.Checked)
            {
                CheckBoxShowPricingComparisonAndHistoryAfterAwarding.Enabled = true;
            }
            else
            {
                CheckBoxShowPricingComparisonAndHistoryAfterAwarding.Enabled = false;
                CheckBoxShowPricingComparisonAndHistoryAfterAwarding.Checked = false;
            }
        }

        protected void DropDownListTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A chosen template fills in its category and item type, and limits the base language
            // list to the languages the template supports. Clearing the choice resets both to
            // their placeholders and restores the full language list.
            if (DropDownListTemplates.SelectedIndex != 0)
            {
                DropDownListCategory.SelectedValue = Project.GetCategory(Convert.ToInt32(DropDownListTemplates.SelectedValue)).ToString();
                DropDownListItemType.SelectedValue = Project.GetItemType(Convert.ToInt32(DropDownListTemplates.SelectedValue)).ToString();

                Languages templateLanguages = new Languages();
                templateLanguages.LoadAvailableTemplateLanguages(Convert.ToInt32(DropDownListTemplates.SelectedValue));

                DropDownListBaseLanguage.DataValueField = "ID";
                DropDownListBaseLanguage.DataTextField = "Name";
                DropDownListBaseLanguage.DataSource = templateLanguages;
                DropDownListBaseLanguage.DataBind();

            }
            else
            {
                DropDownListCategory.SelectedValue = "0";
                DropDownListItemType.SelectedValue = "0";

                Languages languages = new Languages(true);
                DropDownListBaseLanguage.DataValueField = "ID";
                DropDownListBaseLanguage.DataTextField = "Name";
                DropDownListBaseLanguage.DataSource = languages;
                DropDownListBaseLanguage.DataBind();
            }
        }

        protected void DropDownListCurrency_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new base currency changes which additional currencies apply, so the repeater is
            // rebuilt.
            BindAdditionalCurrencies();
        }

        protected void DropDownListBaseLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The additional languages are loaded relative to the base language, so the list is
            // rebuilt when it changes.
            BindAdditionalLanguages();
        }

        /// <summary>
        /// Ticks each language in the list that the project from the query string already supports.
        /// An absent ProjectID is asked as 0.
        /// </summary>
        protected void CheckBoxListLanguages_DataBound(object sender, EventArgs e)
        {
            foreach (ListItem item in ((CheckBoxList)sender).Items)
            {
                item.Selected = Language.isSupportedLanguage(Convert.ToInt32(item.Value), Convert.ToInt32(Request.QueryString["ProjectID"]));
            }
        }

        /// <summary>
        /// Reveals the rate panel for each ticked row whose panel is still hidden. The panel is
        /// labelled "1 &lt;currency&gt; =" next to the base currency name and prefilled with the
        /// stored project rate. Rows already showing keep whatever the user typed, and unticking
        /// does not hide a panel here.
        /// </summary>
        protected void CheckBoxCurrency_CheckedChanged(object sender, EventArgs e)
        {
            int projectID = Convert.ToInt32(Request.QueryString["ProjectID"]);
            foreach (RepeaterItem item in RepeaterAdditionalCurrencies.Items)
            {
                if (((CheckBox)item.FindControl("CheckBoxCurrency")).Checked && (!((Panel)item.FindControl("PanelAdditionalCurrencies")).Visible))
                {
                    ((Panel)item.FindControl("PanelAdditionalCurrencies")).Visible = true;
                    int currencyID = Convert.ToInt32(((HiddenField)item.FindControl("hdCurrencyID")).Value);
                    ((Label)item.FindControl("LabelRate")).Text = string.Format("1 {0} =", Currency.GetName(currencyID));
                    ((TextBox)item.FindControl("TextBoxExchangeRate")).Text = Currency.GetProjectExchangeRate(projectID, currencyID).ToString();
                    ((Label)item.FindControl("LabelBaseCurrency")).Text = Currency.GetName(Convert.ToInt32(DropDownListCurrency.SelectedValue));
                }
            }
        }

        /// <summary>
        /// Runs for each repeater row and skips header and footer rows. A row's checkbox is ticked
        /// when the project already uses that currency. It is locked for linked projects, and for
        /// currencies already in use once the project reaches Status6Publication, so from then on a
        /// used currency cannot be dropped but a new one can still be added. The rate box is locked
        /// only for linked projects.
        /// </summary>
        protected void RepeaterAdditionalCurrencies_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            int projectID = Convert.ToInt32(Request.QueryString["ProjectID"]);
            bool ownedByParent = Convert.ToBoolean(Project.GetParentID(projectID));
            bool isEditable = true;
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
            {
                int currencyID = ((Currency)e.Item.DataItem).ID;

                ((CheckBox)e.Item.FindControl("CheckBoxCurrency")).Checked = Currency.GetIsAdditionalCurrency(projectID, currencyID);

                if ((Project.GetApprovalStatus(projectID) >= ApprovalStatus.Status6Publication) && (((CheckBox)e.Item.FindControl("CheckBoxCurrency")).Checked))
                {
                    isEditable = false;
                }


                if ((ownedByParent) || (!isEditable))
                {
                    ((CheckBox)e.Item.FindControl("CheckBoxCurrency")).Enabled = false;
                }
                else
                {
                    ((CheckBox)e.Item.FindControl("CheckBoxCurrency")).Enabled = true;
                }

                ((HiddenField)e.Item.FindControl("hdCurrencyID")).Value = currencyID.ToString();
                ((CheckBox)e.Item.FindControl("CheckBoxCurrency")).Text = ((Currency)e.Item.DataItem).Name;
                ((Panel)e.Item.FindControl("PanelAdditionalCurrencies")).Visible = ((CheckBox)e.Item.FindControl("CheckBoxCurrency")).Checked;
                ((TextBox)e.Item.FindControl("TextBoxExchangeRate")).Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                ((TextBox)e.Item.FindControl("TextBoxExchangeRate")).Attributes.CssStyle.Add("TEXT-ALIGN", "right");
                ((TextBox)e.Item.FindControl("TextBoxExchangeRate")).Enabled = (!ownedByParent);
                // A visible panel is filled as in CheckBoxCurrency_CheckedChanged: the currency
                // label, the stored project rate and the base currency name.
                if (((Panel)e.Item.FindControl("PanelAdditionalCurrencies")).Visible)
                {
                    ((Label)e.Item.FindControl("LabelRate")).Text = string.Format("1 {0} =", Currency.GetName(currencyID));
                    ((TextBox)e.Item.FindControl("TextBoxExchangeRate")).Text = Currency.GetProjectExchangeRate(projectID, currencyID).ToString();
                    ((Label)e.Item.FindControl("LabelBaseCurrency")).Text = Currency.GetName(Convert.ToInt32(DropDownListCurrency.SelectedValue));
                }
            }
        }

        /// <summary>
        /// Toggles the cost panel and swaps the link text between the HideCost and ShowCost
        /// resources. The panel's state is kept across postbacks through view state.
        /// </summary>
        protected void LinkButtonShowHideCost_Click(object sender, EventArgs e)
        {
            if (!PanelCost.Visible)
            {
                PanelCost.Visible = true;
                LinkButtonShowHideCost.Text = GetStringFromResource("HideCost");
            }
            else
            {
                PanelCost.Visible = false;
                LinkButtonShowHideCost.Text = GetStringFromResource("ShowCost");
            }
        }
    }
}
