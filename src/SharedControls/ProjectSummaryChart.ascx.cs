/*
 * Shows the signed-in user's projects for one status code, either as a grid or as a phase
 * overview, together with cost charts by item type. The hosting page calls Initialize with a
 * status code. Initialize loads and sorts the projects through GetProjectList, which also shows or
 * hides the filter and cost panels, and then binds ProjectOverviewSummary1 (for ALL) or RadGrid1,
 * followed by the per-item-type repeater and RadChart1. The status, sort field and sort order live
 * in hidden inputs, so grid sorting, paging and the update link can reload the same list on a
 * postback, when the _projects and _strStatus fields of the new control instance start out null.
 * Cost totals and min/avg/max unit costs are worked out in memory from the loaded projects,
 * converted by each project's exchange rate.
 */
#region using

using System;
using System.Data;
using System.Drawing;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BeldeRen;
using BeldeRen.Utils;

#endregion

namespace SharedControls
{
    /// <summary>
    ///     User control summarizing the current user's projects in a grid and cost charts.
    /// </summary>
    public class ProjectSummaryChart : BaseUserControl
    {
        #region Declarations

        /// <summary>
        /// Status code from the last Initialize call. Repeater1_ItemDataBound passes it to
        /// GetValue, so it must be set before ItemCostBinding binds the repeater. Only Initialize
        /// assigns it, so it stays null in postbacks that do not call Initialize.
        /// </summary>
        protected string _strStatus;
        /// <summary>
        /// Projects from GetProjectList for the current request. The grid, RadChart1 and the
        /// repeater handler all read this one list; sort and item binding load it on demand when it
        /// is still null.
        /// </summary>
        protected Projects _projects;
        /// <summary>
        /// Theme icon folder built in Initialize from Page.Theme. It is relative and has no leading
        /// ~/, unlike the icon URLs set in Page_Load and the grid handler.
        /// </summary>
        protected string m_strImagePath;

        protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected HtmlTable TableFilter;
        protected Label LabelFilter;
        protected DropDownList DropDownListStartComparitor;
        protected Telerik.Web.UI.RadDatePicker RadDatePickerStartDate;
        protected Label LabelFilterCloseDate;
        protected DropDownList DropDownListEndDateComparitor;
        protected Telerik.Web.UI.RadDatePicker RadDatePickerEndDate;
        protected LinkButton LinkButtonUpdate;
        protected Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;
        protected Telerik.Web.UI.RadGrid RadGrid1;
        protected Panel PanelShowProjectPhaseChart;
        protected ProjectOverviewSummary ProjectOverviewSummary1;
        protected Panel PanelCostSummary;
        protected Label LabelEstimatedByItemTipeHeading;
        protected Telerik.Web.UI.RadChart RadChart1;
        protected Label LabelEstimatedEachItemType;
        protected Repeater Repeater1;
        protected Button ButtonAction;
        protected HtmlInputHidden hdButtonAction;
        /// <summary>
        /// Sort expression read by GetProjectList. Initialize resets it to Name, and
        /// RadGrid1_SortCommand overwrites it with the clicked column's expression.
        /// </summary>
        protected HtmlInputHidden SortField;
        /// <summary>
        /// Integer text of the sort order enum, which GetProjectList casts back before sorting.
        /// </summary>
        protected HtmlInputHidden SortOrder;
        protected HtmlInputHidden hdAsc;
        protected HtmlInputHidden hdSortField;
        /// <summary>
        /// Status code written by Initialize. Sort, paging, update and GetHideCollumns read it
        /// because the _strStatus field does not survive a postback.
        /// </summary>
        protected HtmlInputHidden hdPStatus;
        protected Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel1;

        #endregion

        #region Event handlers

        /// <summary>
        /// Runs on every request. It sets the empty-date placeholder text of both pickers from
        /// local resources and points three grid column headers at icons in the current theme,
        /// which needs columns with those unique names in the grid. It then gives the pickers,
        /// their calendars and the grid one shared skin name from the base Skin(false, false).
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            RadDatePickerStartDate.DateInput.EmptyMessage = GetLocalResourceObject("DateEmptyMessage").ToString();
            RadDatePickerEndDate.DateInput.EmptyMessage = GetLocalResourceObject("DateEmptyMessage").ToString();

            RadGrid1.Columns.FindByUniqueName("Unedititems").HeaderImageUrl =
                string.Format("~/App_Themes/{0}/img/icons/treeicons/Pencil24.gif", Page.Theme);

            RadGrid1.Columns.FindByUniqueName("UnselectedOptions").HeaderImageUrl =
                string.Format("~/App_Themes/{0}/img/icons/treeicons/Check24.gif", Page.Theme);

            RadGrid1.Columns.FindByUniqueName("UnopenedCorrespondenceCount").HeaderImageUrl =
                string.Format("~/App_Themes/{0}/img/icons/treeicons/5.gif", Page.Theme);

            // In open window mode we need to add the skin to our date pickers.
            RadDatePickerStartDate.Skin = RadDatePickerStartDate.Calendar.Skin = RadDatePickerEndDate.Skin = RadDatePickerEndDate.Calendar.Skin = RadGrid1.Skin = Skin(false, false);
        }

        #endregion

        #region Initialize

        /// <summary>
        ///     This function will be called from the project page to initialize the screen
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        ///     Get all projects for this user
        /// </summary>
        /// <returns></returns>
        private Projects GetProjectList(string strStatus)
        {
            // The list is created for UserID, and its date-range filter is filled in before
            // LoadTendersByUser runs. A picker with no selection leaves its date at
            // DateTime.MinValue. The comparator strings are copied as the drop-downs hold them.
            var oProjects = new Projects(UserID);
            DateTime startDate = DateTime.MinValue;
            DateTime endDate = DateTime.MinValue;

            if (RadDatePickerStartDate.SelectedDate.HasValue)
                startDate = RadDatePickerStartDate.SelectedDate.Value;
            if (RadDatePickerEndDate.SelectedDate.HasValue)
                endDate = RadDatePickerEndDate.SelectedDate.Value;

            oProjects.DateRangeFilter.StartComparitor = DropDownListStartComparitor.SelectedValue;
            oProjects.DateRangeFilter.EndComparitor = DropDownListEndDateComparitor.SelectedValue;
            oProjects.DateRangeFilter.StartDate = startDate;
            oProjects.DateRangeFilter.EndDate = endDate;

            // These defaults hold when the status matches no case. ARCHIVE and any unknown or null
            // code load with TypeFilter.All, noBidCase false and isComplete false.
            TypeFilter typeFilter = TypeFilter.All;
            bool isComplete = false;
            bool noBidCase = false;

            // Find out which project we  would like to return
            switch (strStatus)
            {
                // ALL loads with TypeFilter.Project, not TypeFilter.All.
                case "ALL":
                    typeFilter = TypeFilter.Project;
                    break;
                // AVAILABLE and UNDERCONSTRUCTION are the only codes that load with noBidCase true
                // and that hide the date filter table and the phase chart panel here.
                case "AVAILABLE":
                    noBidCase = true;
                    typeFilter = TypeFilter.ProjectForNoBids;
                    TableFilter.Visible = false;
                    PanelShowProjectPhaseChart.Visible = false;
                    break;
                case "UNDERCONSTRUCTION":
                    noBidCase = true;
                    typeFilter = TypeFilter.ProjectWOBids;
                    TableFilter.Visible = false;
                    PanelShowProjectPhaseChart.Visible = false;
                    break;
                case "PREPARATION":
                    typeFilter = TypeFilter.ProjectStatus_Preparation;
                    break;
                case "CANCELED":
                    typeFilter = TypeFilter.ProjectStatus_Canceled;
                    break;
                case "DEFERRED":
                    typeFilter = TypeFilter.ProjectStatus_Deferred;
                    break;
                // isComplete is set only for COMPLETED and AWARDED. The cost-panel test below
                // reads it.
                case "COMPLETED":
                    typeFilter = TypeFilter.ProjectStatus_Completed;
                    isComplete = true;
                    break;
                case "PUBLISHED":
                    typeFilter = TypeFilter.ProjectStatus_Published;
                    break;
                case "NEGOTIATION":
                    typeFilter = TypeFilter.ProjectStatus_Negotiation;
                    break;
                case "AWARDED":
                    typeFilter = TypeFilter.ProjectStatus_Awarded;
                    isComplete = true;
                    break;
                case "ARCHIVE":
                    break;
            }

            // noBidCase and typeFilter together select which tenders are loaded for the user.
            oProjects.LoadTendersByUser(typeFilter, UserID, noBidCase);

            // Sorting happens after the load. SortOrder.Value must be integer text, because
            // Convert.ToInt32 throws FormatException on an empty or non-numeric string. Initialize
            // sets SortField but not SortOrder, so the first load uses whatever value the hidden
            // input already holds.
            oProjects.SortField = SortField.Value;
            oProjects.SortOrder = (SortOrder) Convert.ToInt32(SortOrder.Value);
            oProjects.Sort();

            // The cost panel shows for COMPLETED and AWARDED (awarded costs) and for PREPARATION, PUBLISHED and
            // NEGOTIATION (estimated costs, the tenders IsPreparation, IsPublished, IsNegotiation pick), and only
            // when at least one project loaded.
            if (oProjects.Count > 0 && (isComplete != false || strStatus == "PREPARATION" || strStatus == "PUBLISHED" || strStatus == "NEGOTIATION"))
                PanelCostSummary.Visible = true;
            else
                PanelCostSummary.Visible = false;

            // Besides the list, the caller inherits the visibility changes made above to
            // TableFilter, PanelShowProjectPhaseChart and PanelCostSummary.
            return oProjects;
        }

        /// <summary>
        ///     This function will be called from the project page to initialize the screen
        /// </summary>
        public void Initialize(string strStatus)
        {
            // Setting the field we are going to sort up the list on.
            SortField.Value = "Name";

            // SortField is set just before this call because GetProjectList sorts by it during the
            // load.
            _projects = GetProjectList(strStatus);

            // This must come before ItemCostBinding below. If it were moved after the repeater
            // binding, GetValue would receive a null status, no branch would match, and every
            // repeater item would be hidden.
            _strStatus = strStatus;

            m_strImagePath = string.Format("App_Themes/{0}/img/icons/treeicons/", Page.Theme);

            // store our project status
            hdPStatus.Value = strStatus;

            // For ALL, only the phase overview is initialized and the grid is never bound. For
            // other codes the grid is bound and column-filtered, and the phase panel is hidden.
            if (strStatus == "ALL")
            {
                PanelShowProjectPhaseChart.Visible = true;
                ProjectOverviewSummary1.Initialize(_projects);
            }
            else
            {
                CreateGridTable(_projects);
                PanelShowProjectPhaseChart.Visible = false;
            }

            // ItemCostBinding binds the repeater, and each repeater item then builds its own
            // min/avg/max chart in Repeater1_ItemDataBound.
            ItemCostBinding(strStatus);
            RadChart1.Series.Clear();
            // The table holds one row per item type, even when the total is zero, so the chart
            // height grows with the number of item types and not with the number of projects. For
            // example, 8 item types give 100 + 8 × 30 = 340 pixels.
            DataTable table = GetItemTypeTable(_projects, strStatus);

            // Sorting the view by value ascending orders the bars from the smallest total to the
            // largest. The table itself keeps its name order.
            table.DefaultView.Sort = "value ASC";
            RadChart1.DataSource = table.DefaultView;
            double ChartHeight = 100 + (table.Rows.Count*30);

            RadChart1.Height = new Unit(ChartHeight, UnitType.Pixel);

            RadChart1.PlotArea.XAxis.DataLabelsColumn = "name";

            // AWARDED and COMPLETED totals come from awarded costs, so those codes get the award
            // title. Every other code, ALL included, gets the estimated-cost title.
            if (strStatus == "AWARDED" || strStatus == "COMPLETED")
                RadChart1.Chart.ChartTitle.TextBlock.Text = GetLocalResourceObject("LabelTotalAwardByItemType").ToString();
            else
                RadChart1.Chart.ChartTitle.TextBlock.Text = GetLocalResourceObject("LabelTotalEstimatedCost").ToString();

            // Set up the data source for the charet
            RadChart1.DataBind();
        }

        #endregion Initialize

        #region RadChart1

        /// <summary>
        /// Runs for each bound RadChart1 item. It gives the series labels a solid near-white fill
        /// set 2 units from the bar and shows item labels in the legend. It then sets DataXColumn
        /// to the text of the row's value cell.
        /// </summary>
        protected void RadChart1_ItemDataBound(object sender, Telerik.Charting.ChartItemDataBoundEventArgs e)
        {
            e.ChartSeries.Appearance.LabelAppearance.FillStyle.FillType = Telerik.Charting.Styles.FillType.Solid;
            e.ChartSeries.Appearance.LabelAppearance.FillStyle.MainColor = Color.FromArgb(249, 250, 251);
            e.ChartSeries.Appearance.LabelAppearance.Distance = 2;

            // The #Y{...} template prints the Y value using the currency format string from
            // CurrencyList placed inside the braces.
            e.ChartSeries.DefaultLabelValue = "#Y{" + CurrencyList.GetDefaultCurrencyFormat() + "}";

            e.ChartSeries.Appearance.LegendDisplayMode = Telerik.Charting.ChartSeriesLegendDisplayMode.ItemLabels;

            e.ChartSeries.DataXColumn = ((DataRowView) e.DataItem)["value"].ToString();
        }

        #endregion RadChart1

        #region Helper

        /// <summary>
        /// Fills each data row of the project grid; the item-type test skips header, footer and
        /// pager items. A row is hidden when the user has no active role link to its project, but
        /// its heading link below is still filled in.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
        {
            if ((e.Item.ItemType == Telerik.Web.UI.GridItemType.AlternatingItem) ||
                (e.Item.ItemType == Telerik.Web.UI.GridItemType.Item) ||
                (e.Item.ItemType == Telerik.Web.UI.GridItemType.SelectedItem))
            {
                #region Binding bid package

                Project oProject = (Project) e.Item.DataItem;
                // A User is loaded for each row only to pass isVendor to GetProjectRoleLink.
                var oCurrentUser = new User(UserID);

                // If this has a role link on this user, show it
                if (GetProjectRoleLink(oProject, UserID, oCurrentUser.isVendor))
                {
                    string strStatus = GetProjectStatus(hdPStatus.Value);
                    bool isRed = false;

                    // Picks red text by status. PUBLISHED turns red when DaysClosing is below 3,
                    // so 2 is red and 3 is not. NEGOTIATION turns red when the latest vendor
                    // access date lies between Globals.TimeZoneOffSet and three days later, both
                    // bounds inclusive. AWARDED and COMPLETED turn red while deliverables are
                    // outstanding. AVAILABLE and UNDERCONSTRUCTION turn red when there is unopened
                    // correspondence or there are unapproved items. PREPARATION and other codes
                    // never turn red.
                    switch (hdPStatus.Value)
                    {
                        case "PREPARATION":
                            break;

                        case "PUBLISHED":
                            if (oProject.DaysClosing < 3)
                                isRed = true;
                            break;
                        case "NEGOTIATION":
                            if (oProject.LastestVendorAccessDate >= Globals.TimeZoneOffSet && oProject.LastestVendorAccessDate <= Globals.TimeZoneOffSet.AddDays(3))
                                isRed = true;
                            break;
                        case "AWARDED":
                            if (oProject.OutStandingDelivery > 0) // is project still against outstanding deliverable issue
                                isRed = true;
                            break;
                        case "COMPLETED":
                            if (oProject.OutStandingDelivery > 0) // is project still against outstanding deliverable issue
                                isRed = true;
                            break;
                        case "AVAILABLE":
                        case "UNDERCONSTRUCTION":
                            if (oProject.UnopenedCorrespondenceCount > 0 || oProject.UnapprovedItems > 0)
                                isRed = true;
                            break;
                        default:
                            break;
                    }

                    if (isRed)
                        e.Item.ForeColor = Color.Red;

                    // The row template must contain an ImageEmail control. The mail icon appears
                    // only when there is unopened correspondence; otherwise the image is hidden.
                    var ie = (System.Web.UI.WebControls.Image) e.Item.FindControl("ImageEmail");

                    if (oProject.UnopenedCorrespondenceCount > 0)
                    {
                        ie.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/mail24.gif", Page.Theme);
                    }
                    else
                    {
                        ie.Visible = false;
                    }
                }
                else
                {
                    e.Item.Visible = false;
                }

                // The heading text defaults to the project name. The link target is set only when
                // Project.CanView allows it, so other users get the name with no target.
                var h = (HyperLink) e.Item.FindControl("HyperLinkProjectHeading");

                h.Text = oProject.Name;

                if (Project.CanView(UserID, oProject.ID))
                {
                    h.NavigateUrl = string.Format("{0}ShowProject.aspx?ProjectID={1}", Page.ResolveUrl("~/"), oProject.ID);

                    // Past the Awarded approval stage, non-vendor users see the vendor business
                    // unit name added in parentheses, for example "Roof repair ( UnitName ) ".
                    // Archived projects and vendor users keep the bare name.
                    if (oProject.ApprovalStatus > BeldeRen.ApprovalStatus.Awarded)
                    {
                        if (oProject.Status == ProjectStatusType.Archived || User.isVendorUser(UserID))
                        {
                            h.Text = string.Format("{0}", oProject.Name);
                        }
                        else
                        {
                            var oBusinessUnit = new BusinessUnit(oProject.VendorUnitID);
                            h.Text = string.Format("{0} ( {1} ) ", oProject.Name, oBusinessUnit.Name);
                        }
                    }
                }

                #endregion Binding bid package
            }
        }

        /// <summary>
        /// Maps a status code to its localized label. AVAILABLE and UNDERCONSTRUCTION share the
        /// template label. ARCHIVE, CANCELED, DEFERRED, unknown codes and null return an empty
        /// string.
        /// </summary>
        public string GetProjectStatus(string status)
        {
            string strStatus = string.Empty;

            switch (status)
            {
                case "PREPARATION":
                    strStatus = GetLocalResourceObject("LabelInPreparation").ToString();
                    break;

                case "PUBLISHED":
                    strStatus = GetLocalResourceObject("LabelPublished").ToString();
                    break;

                case "NEGOTIATION":
                    strStatus = GetLocalResourceObject("LabelTendersClosedNeg").ToString();
                    break;

                case "AWARDED":
                    strStatus = GetLocalResourceObject("LabelAwarded").ToString();
                    break;

                case "COMPLETED":
                    strStatus = GetLocalResourceObject("LabelCompleted").ToString();
                    break;

                case "AVAILABLE":
                case "UNDERCONSTRUCTION":
                    strStatus = GetLocalResourceObject("LabelTemplate").ToString();
                    break;

                case "ALL":
                    strStatus = GetLocalResourceObject("LabelAll").ToString();
                    break;
            }
            return strStatus;
        }

        /// <summary>
        /// Handles a click on a column header. Both hidden fields are written first because
        /// GetProjectList reads them when it sorts the list.
        /// </summary>
        protected void RadGrid1_SortCommand(object sender, Telerik.Web.UI.GridSortCommandEventArgs e)
        {
            // Store the sort expression
            SortField.Value = e.SortExpression;

            // Store the requested sort order before the list is loaded and sorted
            SortOrder.Value = ((int) e.NewSortOrder).ToString();

            // On a postback _projects is null unless something earlier in the same request loaded
            // it, so the list is loaded again for the status stored in hdPStatus.
            if (_projects == null)
                _projects = GetProjectList(hdPStatus.Value);

            // The list is loaded and bound after SortOrder.Value changes, so this bind uses the
            // order requested by the click.
            CreateGridTable(_projects);
        }

        /// <summary>
        /// Returns the unique names of the grid columns to hide for the status in hdPStatus.
        /// PREPARATION hides publication, closing, vendor and award columns. PUBLISHED and
        /// NEGOTIATION hide the preparation columns, and NEGOTIATION also hides publication dates.
        /// AWARDED and COMPLETED share one list that hides estimated cost. The default single-space
        /// entry matches only a column whose UniqueName is a space, so ALL, ARCHIVE, CANCELED and
        /// DEFERRED hide nothing here.
        /// </summary>
        private String[] GetHideCollumns()
        {
            string[] hideCollumns = {" "};

            switch (hdPStatus.Value)
            {
                case "PREPARATION":
                    hideCollumns = new[]
                                       {
                                           "UnapprovedItems", "MissingDefaultDate", "Publication_FromString", "Publication_ToString", "DaysClosing",
                                           "VendorAccess", "NumberHeadingNonAccepted", "OutstandingDeliverables", "UnacceptedRevisions", "AwardedCost"
                                       };
                    break;

                case "PUBLISHED":
                    hideCollumns = new[]
                                       {
                                           "UnapprovedItems", "MissingDefaultDate", "Unedititems", "UnselectedOptions", "CreatedDateString", "AFE_Status_String",
                                           "DateToCompleteAFE", "TA_Status_String", "DateToCompleteTA", "NumberHeadingNonAccepted",
                                           "OutstandingDeliverables", "UnacceptedRevisions", "AwardedCost"
                                       };
                    break;

                case "NEGOTIATION":
                    hideCollumns = new[]
                                       {
                                           "UnapprovedItems", "MissingDefaultDate", "Unedititems", "UnselectedOptions", "CreatedDateString", "AFE_Status_String",
                                           "DateToCompleteAFE", "TA_Status_String", "DateToCompleteTA", "Publication_FromString", "Publication_ToString",
                                           "DaysClosing", "OutstandingDeliverables", "UnacceptedRevisions", "AwardedCost"
                                       };
                    break;

                case "AWARDED":
                    hideCollumns = new[]
                                       {
                                           "UnapprovedItems", "MissingDefaultDate", "Unedititems", "UnselectedOptions", "CreatedDateString", "AFE_Status_String",
                                           "DateToCompleteAFE", "TA_Status_String", "DateToCompleteTA", "Publication_FromString", "Publication_ToString",
                                           "DaysClosing", "VendorAccess", "NumberHeadingNonAccepted", "EstimatedCost"
                                       };
                    break;

                case "COMPLETED":
                    hideCollumns = new[]
                                       {
                                           "UnapprovedItems", "MissingDefaultDate", "Unedititems", "UnselectedOptions", "CreatedDateString", "AFE_Status_String",
                                           "DateToCompleteAFE", "TA_Status_String", "DateToCompleteTA", "Publication_FromString", "Publication_ToString",
                                           "DaysClosing", "VendorAccess", "NumberHeadingNonAccepted", "EstimatedCost"
                                       };
                    break;

                case "AVAILABLE":
                case "UNDERCONSTRUCTION":
                    hideCollumns = new[]
                                       {
                                           "Unedititems", "UnselectedOptions", "CreatedDateString", "AFE_Status_String",
                                           "DateToCompleteAFE", "TA_Status_String", "DateToCompleteTA", "Publication_FromString", "Publication_ToString",
                                           "DaysClosing", "VendorAccess", "NumberHeadingNonAccepted", "OutstandingDeliverables",
                                           "UnacceptedRevisions", "AwardedCost", "EstimatedCost", "NoOfUnits"
                                       };
                    break;
            }
            return hideCollumns;
        }

        /// <summary>
        /// Builds the RadChart1 source: a string name column and a double value column, with one
        /// row per item type in name order, each holding the converted cost of its matching
        /// projects. PREPARATION, PUBLISHED and NEGOTIATION add EstimatedCost /
        /// CurrencyExchangeRate for projects that pass the phase test. AWARDED and COMPLETED add
        /// AwardedCost / ExchangeRate. A project with zero units, a zero rate or a zero cost adds
        /// nothing, and the zero-rate check also keeps the division from failing.
        /// </summary>
        private DataTable GetItemTypeTable(Projects projects, string strStatus)
        {
            var table = new DataTable("ItemTypeData");
            var idColumn = new DataColumn();
            idColumn.DataType = Type.GetType("System.String");
            idColumn.ColumnName = "name";
            table.Columns.Add(idColumn);

            // Create second column.
            var priceColumn = new DataColumn();
            priceColumn.DataType = Type.GetType("System.Double");
            priceColumn.ColumnName = "value";
            table.Columns.Add(priceColumn);

            // The item type list is created here instead of being gathered from the projects, so
            // every type it holds gets a row, with value 0 when no project matches.
            ItemTypeList ItemTypeList = new ItemTypeList();
            ItemTypeList.SortField = "Name";
            ItemTypeList.SortOrder = BeldeRen.SortOrder.Ascending;
            ItemTypeList.Sort();

            DataRow dRow = null;

            foreach (ItemType oItemType in ItemTypeList)
            {
                dRow = table.NewRow();
                dRow["name"] = oItemType.Name;
                // Worked example: two matching PREPARATION projects with EstimatedCost 1000 at
                // rate 2 and 300 at rate 1.5 give 500 + 200 = 700.
                decimal tPrice = 0;

                for (int z = 0; z < projects.Count; z++)
                {
                    if ((strStatus == "PREPARATION" && IsPreparation(projects[z])))
                    {
                        if (projects[z].ItemTypeID == oItemType.ID && projects[z].NoOfUnits != 0
                            && projects[z].CurrencyExchangeRate != 0 && projects[z].EstimatedCost != 0)
                        {
                            tPrice += (projects[z].EstimatedCost/projects[z].CurrencyExchangeRate);
                        }
                    }
                    else if ((strStatus == "PUBLISHED" && IsPublished(projects[z])))
                    {
                        if (projects[z].ItemTypeID == oItemType.ID && projects[z].NoOfUnits != 0
                            && projects[z].CurrencyExchangeRate != 0 && projects[z].EstimatedCost != 0)
                        {
                            tPrice += (projects[z].EstimatedCost/projects[z].CurrencyExchangeRate);
                        }
                    }
                    else if ((strStatus == "NEGOTIATION" && IsNegotiation(projects[z])))
                    {
                        if (projects[z].ItemTypeID == oItemType.ID && projects[z].NoOfUnits != 0
                            && projects[z].CurrencyExchangeRate != 0 && projects[z].EstimatedCost != 0)
                        {
                            tPrice += (projects[z].EstimatedCost/projects[z].CurrencyExchangeRate);
                        }
                    }
                    else if ((strStatus == "ALL"))
                    {
                        if (projects[z].ItemTypeID == oItemType.ID && projects[z].NoOfUnits != 0 && projects[z].EstimatedCost != 0
                            && projects[z].Status < ProjectStatusType.Closed)
                        {
                            if (projects[z].ApprovalStatus == BeldeRen.ApprovalStatus.Awarded)
                            {
                                if (projects[z].ExchangeRate != 0)
                                    tPrice += projects[z].AwardedCost/projects[z].ExchangeRate;
                            }
                            else
                            {
                                if (projects[z].CurrencyExchangeRate != 0)
                                    tPrice += (projects[z].EstimatedCost/projects[z].CurrencyExchangeRate);
                            }
                        }
                    }
                    else if ((strStatus == "AWARDED" && IsAward(projects[z])))
                    {
                        if (projects[z].ItemTypeID == oItemType.ID && projects[z].NoOfUnits != 0 && projects[z].ExchangeRate != 0
                            && projects[z].AwardedCost != 0)
                        {
                            tPrice += (projects[z].AwardedCost/projects[z].ExchangeRate);
                        }
                    }
                    else if ((strStatus == "COMPLETED" && IsCompleted(projects[z])))
                    {
                        if (projects[z].ItemTypeID == oItemType.ID && projects[z].NoOfUnits != 0 && projects[z].ExchangeRate != 0
                            && projects[z].AwardedCost != 0)
                        {
                            tPrice += (projects[z].AwardedCost/projects[z].ExchangeRate);
                        }
                    }
                } // end for

                // Rounded to two places before it is stored in the double column. Math.Round on a
                // decimal rounds midpoints to even by default, so 2.345 becomes 2.34.
                dRow["value"] = Math.Round(tPrice, 2);
                table.Rows.Add(dRow);
            }
            return table;
        }

        /// <summary>
        /// Binds Repeater1 to every item type sorted by name. Repeater1_ItemDataBound reads
        /// _projects, so this method first loads it for the status in hdPStatus if it is still
        /// null.
        /// </summary>
        private void ItemCostBinding(string strStatus)
        {
            var oItemTypeList = new ItemTypeList();
            oItemTypeList.SortField = "Name";
            oItemTypeList.SortOrder = BeldeRen.SortOrder.Ascending;
            oItemTypeList.Sort();

            if (_projects == null)
                _projects = GetProjectList(hdPStatus.Value);

            Repeater1.DataSource = oItemTypeList;
            Repeater1.DataBind();
        }

        /// <summary>
        /// Builds one small chart per repeater item showing Min, Avg and Max unit cost for that
        /// item type. It passes _projects and _strStatus to GetValue, so both must be set before
        /// the repeater binds. When all three values are zero, the item is hidden and its chart is
        /// never bound.
        /// </summary>
        protected void Repeater1_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if ((e.Item.ItemType == ListItemType.AlternatingItem) || (e.Item.ItemType == ListItemType.Item) ||
                (e.Item.ItemType == ListItemType.SelectedItem))
            {
                var chart2 = (Telerik.Web.UI.RadChart) e.Item.FindControl("RadChart2");

                chart2.PlotArea.YAxis.Appearance.CustomFormat = CurrencyList.GetDefaultCurrencyFormat();

                DataSet ds = new DataSet();
                ds.Tables.Add(new DataTable());
                ds.Tables[0].Columns.Add(new DataColumn {DataType = Type.GetType("System.String"), ColumnName = "ITEM"});
                ds.Tables[0].Columns.Add(new DataColumn {DataType = Type.GetType("System.Decimal"), ColumnName = "VALUE"});

                var itemCost = GetValue(_projects, (ItemType) e.Item.DataItem, _strStatus);

                if (itemCost[0] == 0 && itemCost[1] == 0 && itemCost[2] == 0)
                {
                    e.Item.Visible = false;
                    return;
                }

                // Rows are added in the order Min, Avg, Max, and the view is not sorted, so the X
                // axis shows them in that order.
                DataRow dRow = ds.Tables[0].NewRow(); // Min
                dRow["ITEM"] = "Min";
                dRow["VALUE"] = Math.Round(itemCost[0], 2);
                ds.Tables[0].Rows.Add(dRow);
                dRow = ds.Tables[0].NewRow();
                dRow["ITEM"] = "Avg";
                dRow["VALUE"] = Math.Round(itemCost[1], 2);
                ds.Tables[0].Rows.Add(dRow);
                dRow = ds.Tables[0].NewRow();
                dRow["ITEM"] = "Max";
                dRow["VALUE"] = Math.Round(itemCost[2], 2);
                ds.Tables[0].Rows.Add(dRow);

                chart2.PlotArea.XAxis.DataLabelsColumn = "ITEM";
                chart2.ChartTitle.TextBlock.Text = ((ItemType) e.Item.DataItem).Name;
                chart2.DataSource = ds.Tables[0].DefaultView;
                chart2.DataBind();
            }
        }

        /// <summary>
        /// Produces per-item-type minimum, average and maximum unit cost in a table with ID, TYPE,
        /// MIN, AVE and MAX columns. It loads its own project list with ProjectOption.ShowClosed
        /// instead of using _projects, and it stores the values from GetValue without rounding.
        /// </summary>
        private DataTable GetCat1(string strStatus)
        {
            var tProjects = new Projects(UserID, ProjectOption.ShowClosed, true);
            var output = new DataTable("CatVal");
            output.Columns.Add("ID", Type.GetType("System.Int32"));
            output.Columns.Add("TYPE", Type.GetType("System.String"));
            output.Columns.Add("MIN", Type.GetType("System.Decimal"));
            output.Columns.Add("AVE", Type.GetType("System.Decimal"));
            output.Columns.Add("MAX", Type.GetType("System.Decimal"));
            DataRow dataRow = null;

            var _ItemType = new ItemTypeList();
            _ItemType.SortField = "Name";

            // This indicates a Ascending sort.
            _ItemType.SortOrder = BeldeRen.SortOrder.Ascending;

            _ItemType.Sort();

            foreach (ItemType oItemType in _ItemType)
            {
                dataRow = output.NewRow();
                dataRow["ID"] = oItemType.ID;
                dataRow["TYPE"] = oItemType.Name;
                var ItemCost = GetValue(tProjects, oItemType, strStatus);
                dataRow["MIN"] = ItemCost[0];
                dataRow["AVE"] = ItemCost[1];
                dataRow["MAX"] = ItemCost[2];
                output.Rows.Add(dataRow);
            }
            return output;
        }

        /// <summary>
        /// Returns {min, average, max} unit cost for one item type. Each matching project's unit
        /// price is cost / rate / NoOfUnits; min and max are taken over those prices. The average
        /// is total converted cost divided by total units, so larger projects weigh more. Example:
        /// 1000 at rate 2 over 5 units (price 100) and 600 at rate 1 over 2 units (price 300) give
        /// min 100, max 300 and average (500 + 600) / 7 ≈ 157.14.
        /// </summary>
        private decimal[] GetValue(Projects projects, ItemType itemType, string strStatus)
        {
            var ItemCost = new decimal[3];

            ItemCost[0] = 0;
            ItemCost[1] = 0;
            ItemCost[2] = 0;

            decimal total = 0;
            decimal count = 0;
            decimal price = 0;

            // isFound stays true until the first match, so the first price always becomes the
            // minimum even though the slot starts at 0.
            var isFound = true;

            for (int z = 0; z < projects.Count; z++)
            {
                // Every branch also accepts ALL, and this branch is tested first. So for ALL each
                // project takes the estimated-cost path, and the awarded branches are reached only
                // for AWARDED and COMPLETED.
                if ((strStatus == "PREPARATION" && IsPreparation(projects[z])) || (strStatus == "ALL"))
                {
                    if (itemType.ID == projects[z].ItemTypeID && projects[z].NoOfUnits != 0 && projects[z].CurrencyExchangeRate != 0 &&
                        projects[z].EstimatedCost != 0)
                    {
                        price = projects[z].EstimatedCost/projects[z].CurrencyExchangeRate/projects[z].NoOfUnits;
                        if (ItemCost[0] > price || isFound)
                        {
                            isFound = false;
                            ItemCost[0] = price;
                        }

                        if (ItemCost[2] < price)
                            ItemCost[2] = price;

                        total += (projects[z].EstimatedCost/projects[z].CurrencyExchangeRate);
                        count += projects[z].NoOfUnits;
                    }
                }
                else if ((strStatus == "PUBLISHED" && IsPublished(projects[z])) || (strStatus == "ALL"))
                {
                    if (itemType.ID == projects[z].ItemTypeID && projects[z].NoOfUnits != 0 && projects[z].CurrencyExchangeRate != 0 &&
                        projects[z].EstimatedCost != 0)
                    {
                        price = projects[z].EstimatedCost/projects[z].CurrencyExchangeRate/projects[z].NoOfUnits;
                        if (ItemCost[0] > price || isFound)
                        {
                            isFound = false;
                            ItemCost[0] = price;
                        }

                        if (ItemCost[2] < price)
                            ItemCost[2] = price;

                        total += (projects[z].EstimatedCost/projects[z].CurrencyExchangeRate);
                        count += projects[z].NoOfUnits;
                    }
                }
                else if ((strStatus == "NEGOTIATION" && IsNegotiation(projects[z])) || (strStatus == "ALL"))
                {
                    if (itemType.ID == projects[z].ItemTypeID && projects[z].NoOfUnits != 0 && projects[z].CurrencyExchangeRate != 0 &&
                        projects[z].EstimatedCost != 0)
                    {
                        price = projects[z].EstimatedCost/projects[z].CurrencyExchangeRate/projects[z].NoOfUnits;
                        if (ItemCost[0] > price || isFound)
                        {
                            isFound = false;
                            ItemCost[0] = price;
                        }

                        if (ItemCost[2] < price)
                            ItemCost[2] = price;

                        total += (projects[z].EstimatedCost/projects[z].CurrencyExchangeRate);
                        count += projects[z].NoOfUnits;
                    }
                }
                else if ((strStatus == "AWARDED" && IsAward(projects[z])) || (strStatus == "ALL"))
                {
                    // The awarded path uses AwardedCost with ExchangeRate, not EstimatedCost with
                    // CurrencyExchangeRate.
                    if (itemType.ID == projects[z].ItemTypeID && projects[z].NoOfUnits != 0 && projects[z].ExchangeRate != 0 &&
                        projects[z].AwardedCost != 0)
                    {
                        price = projects[z].AwardedCost/projects[z].ExchangeRate/projects[z].NoOfUnits;
                        if (ItemCost[0] > price || isFound)
                        {
                            isFound = false;
                            ItemCost[0] = price;
                        }

                        if (ItemCost[2] < price)
                            ItemCost[2] = price;

                        total += (projects[z].AwardedCost/projects[z].ExchangeRate);
                        count += projects[z].NoOfUnits;
                    }
                }
                else if ((strStatus == "COMPLETED" && IsCompleted(projects[z])) || (strStatus == "ALL"))
                {
                    if (itemType.ID == projects[z].ItemTypeID && projects[z].NoOfUnits != 0 && projects[z].ExchangeRate != 0 &&
                        projects[z].AwardedCost != 0)
                    {
                        price = projects[z].AwardedCost/projects[z].ExchangeRate/projects[z].NoOfUnits;
                        if (ItemCost[0] > price || isFound)
                        {
                            isFound = false;
                            ItemCost[0] = price;
                        }

                        if (ItemCost[2] < price)
                            ItemCost[2] = price;

                        total += (projects[z].AwardedCost/projects[z].ExchangeRate);
                        count += projects[z].NoOfUnits;
                    }
                }
            } // end for

            // When no project matched, count stays 0 and the average stays 0, which avoids a
            // division by zero.
            if (count != 0)
                ItemCost[1] = total/count;

            return ItemCost;
        }

        /// <summary>
        /// Runs for each item of a repeater chart. It sets DataYColumn to the text of the row's
        /// VALUE cell and applies the same label fill, currency label format and legend mode as
        /// RadChart1.
        /// </summary>
        protected void RadChart2_ItemDataBound(object sender, Telerik.Charting.ChartItemDataBoundEventArgs e)
        {
            e.ChartSeries.DataYColumn = ((DataRowView) e.DataItem)["VALUE"].ToString();
            e.ChartSeries.Appearance.LabelAppearance.FillStyle.FillType = Telerik.Charting.Styles.FillType.Solid;
            e.ChartSeries.Appearance.LabelAppearance.FillStyle.MainColor = Color.FromArgb(249, 250, 251);

            e.ChartSeries.DefaultLabelValue = "#Y{" + CurrencyList.GetDefaultCurrencyFormat() + "}";

            e.ChartSeries.Appearance.LegendDisplayMode = Telerik.Charting.ChartSeriesLegendDisplayMode.ItemLabels;
        }

        /// <summary>
        /// True for a project whose Status is below Closed and whose approval stage is BasicInfo,
        /// Descriptions, Correspondence or Responsibilities. This depends on the ProjectStatusType
        /// ordering, where values before Closed count as open.
        /// </summary>
        private bool IsPreparation(Project project)
        {
            if (project.Status < ProjectStatusType.Closed) // not cancel or deferred or completed
            {
                if (project.ApprovalStatus == BeldeRen.ApprovalStatus.BasicInfo || project.ApprovalStatus == BeldeRen.ApprovalStatus.Descriptions ||
                    project.ApprovalStatus == BeldeRen.ApprovalStatus.Correspondence || project.ApprovalStatus == BeldeRen.ApprovalStatus.Responsibilities)
                    return true;
            }
            return false;
        }

        private bool IsDeferred(Project project)
        {
            if (project.Status == ProjectStatusType.Deferred)
                return true;

            return false;
        }

        private bool IsCanceled(Project project)
        {
            if (project.Status == ProjectStatusType.Canceled)
                return true;

            return false;
        }

        /// <summary>
        /// True for a project below Closed whose approval stage is Approved, ChangedItems,
        /// ChangedVendors or Published.
        /// </summary>
        private bool IsPublished(Project project)
        {
            if (project.Status < ProjectStatusType.Closed) // not cancel or deferred or completed
            {
                if (project.ApprovalStatus == BeldeRen.ApprovalStatus.Approved || project.ApprovalStatus == BeldeRen.ApprovalStatus.ChangedItems ||
                    project.ApprovalStatus == BeldeRen.ApprovalStatus.ChangedVendors || project.ApprovalStatus == BeldeRen.ApprovalStatus.Published)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True for a project below Closed whose approval stage is TimeUp or Clarifificaiton.
        /// </summary>
        private bool IsNegotiation(Project project)
        {
            if (project.Status < ProjectStatusType.Closed) // not cancel or deferred or completed
            {
                if (project.ApprovalStatus == BeldeRen.ApprovalStatus.TimeUp || project.ApprovalStatus == BeldeRen.ApprovalStatus.Clarifificaiton)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True for a project below Closed whose approval stage is Awarded. IsCompleted, by
        /// contrast, checks only Status.
        /// </summary>
        private bool IsAward(Project project)
        {
            if (project.Status < ProjectStatusType.Closed && project.ApprovalStatus == BeldeRen.ApprovalStatus.Awarded)
                return true;
            return false;
        }

        private bool IsCompleted(Project project)
        {
            if (project.Status == ProjectStatusType.Completed)
                return true;
            return false;
        }

        /// <summary>
        /// Decides whether the user may see a grid row. User ID 1 always passes, without any links
        /// being loaded. Otherwise the role links for this user and project are loaded, and from
        /// the Published stage onward FilterNoBids runs on them first. The method returns true at
        /// the first link for the user whose date window covers Globals.TimeZoneOffSet.
        /// </summary>
        private bool GetProjectRoleLink(Project oProject, int iUserID, bool isVendor)
        {
            if (iUserID == 1) // Admin can see it if dev
                return true;

            // Setting up our information. 
            var oUserProjectRoleLinks = new UserProjectRoleLinkList(UserID);
            oUserProjectRoleLinks.LoadByUser(iUserID, oProject.ID);

            // If the bid package is published, we like to remove all no bid users
            // These are used to filter the calendar event viewable by invitiees that didnt qualify or decline
            if (oProject.ApprovalStatus >= BeldeRen.ApprovalStatus.Published)
                oUserProjectRoleLinks.FilterNoBids();

            // Displaying if this current user has a role link
            foreach (UserProjectRoleLink current in oUserProjectRoleLinks)
            {
                if (current.UserID == iUserID)
                {
                    // Both bounds are inclusive, so a link starting or ending exactly at
                    // Globals.TimeZoneOffSet still grants visibility; a link with no end date is open-ended.
                    if (current.StartDate <= Globals.TimeZoneOffSet && (current.EndDate == DateTime.MinValue || current.EndDate >= Globals.TimeZoneOffSet))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Binds the grid to the given list and then hides every column whose UniqueName appears in
        /// GetHideCollumns. Each column is compared against every name in that list.
        /// </summary>
        private void CreateGridTable(Projects ProjectList)
        {
            // bind the data
            RadGrid1.DataSource = ProjectList;
            RadGrid1.DataBind();

            // Get all columns we'd like to hide
            string[] hideCollumns = GetHideCollumns();

            // Set all columns that fit our needs to hide:
            foreach (Telerik.Web.UI.GridColumn col in RadGrid1.Columns)
            {
                foreach (var hideCollumn in hideCollumns)
                {
                    if (col.UniqueName == hideCollumn)
                    {
                        col.Visible = false;
                    }
                }
            }
        }

        #endregion Helper

        #region Event Handlers

        /// <summary>
        /// Takes the hidden action value and uses the text before the first '|' as the command; a
        /// value with no '|' gives a one-element array holding the whole string. Each listed
        /// command returns at once and any other value falls through, so the handler changes
        /// nothing.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string strpostBackValue = hdButtonAction.Value;
            string[] Command;

            Command = strpostBackValue.Split('|');

            switch (Command[0])
            {
                case "PUBLIC":
                    return;

                case "TEMPLATE":
                    return;

                case "PREPARATION":
                    return;

                case "NEG":
                    return;

                case "AWARD":
                    return;

                case "CANCELED":
                    return;

                case "DEFERRED":
                    return;
            }
        }

        /// <summary>
        /// Left empty: the grid gets data only through the explicit DataSource assignment in
        /// CreateGridTable.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object source, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
        }

        /// <summary>
        /// Reloads the list for the stored status and rebinds it, sorting by the values still held
        /// in the hidden inputs.
        /// </summary>
        protected void RadGrid1_PageIndexChanged(object source, Telerik.Web.UI.GridPageChangedEventArgs e)
        {
            CreateGridTable(GetProjectList(hdPStatus.Value));
        }

        /// <summary>
        /// Returns the grid to its first page and reruns Initialize with the stored status, so the
        /// current date filter applies to the list, the charts and the repeater. Initialize also
        /// resets the sort field to Name.
        /// </summary>
        protected void LinkButtonUpdate_Click(object sender, EventArgs e)
        {
            RadGrid1.CurrentPageIndex = 0;
            Initialize(hdPStatus.Value);
        }

        #endregion //Event Handlers
    } //end of class ProjectSummaryChart
} //end of namespace
