/*
 * Shows a summary of projects in two Telerik charts on a user control. RadChart1 shows how many
 * projects fall into each workflow category, and RadChart2 shows each category's total value,
 * rounded to whole units. A caller runs one of the Initialize overloads, which hands a loaded
 * project set to a GetProjectStatusData overload. That method builds a two-table DataSet: table 0
 * holds counts (STATUS, SVALUE) and table 1 holds values (ITEMTYPE, IVALUE), and each row carries
 * its insertion position in INDEX. BindProjectStatus and BindProjectItemType bind those tables to
 * the charts, and the ItemDataBound handlers name, hide or format each item as the charts bind.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen.BaseClasses;
using BeldeRen;

namespace SharedControls
{
    /// <summary>
    /// User control that owns the two summary charts and the category rules behind their data; it
    /// gets the current user's id from BaseUserControl through UserID.
    /// </summary>
    public class ProjectOverviewSummary : BaseUserControl
    {
        protected System.Web.UI.WebControls.Panel PanelCostSummary;
        /// <summary>
        /// Chart bound to the count table; each item is named after its category and coloured by
        /// its position.
        /// </summary>
        protected Telerik.Web.UI.RadChart RadChart1;
        /// <summary>
        /// Chart bound to the value table; items are labelled with their category name and a
        /// currency-formatted Y value.
        /// </summary>
        protected Telerik.Web.UI.RadChart RadChart2;

        /// <summary>
        /// Sets both chart titles from the control's local resources. The bind methods set the same
        /// resource texts again, so the titles are present on both the load path and the initialize
        /// path.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            RadChart1.ChartTitle.TextBlock.Text = GetLocalResourceObject("LabelProjectPerPhase").ToString();
            RadChart2.ChartTitle.TextBlock.Text = GetLocalResourceObject("LabelTotalValue").ToString();
        }

        /// <summary>
        /// Entry point for a typed summary: projects are loaded for the current user by pType and
        /// oFilter, and pType decides which categories become rows. For a type with no category
        /// blocks, such as CAC, both tables stay empty.
        /// </summary>
        public void Initialize(BeldeRen.ProjectType pType, BeldeRen.ProjectFilter oFilter)
        {
            DataTable dtStatus = new DataTable("Status");
            dtStatus.Columns.Add("ITEM", System.Type.GetType("System.String"));
            dtStatus.Columns.Add("VALUE", System.Type.GetType("System.Decimal"));

            DataTable dtItemType = new DataTable("ItemType");
            dtItemType.Columns.Add("ITEM", System.Type.GetType("System.String"));
            dtItemType.Columns.Add("VALUE", System.Type.GetType("System.Decimal"));

            // ds.Tables[0] always holds the count rows and ds.Tables[1] the value rows; the bind
            // calls below depend on that order.
            DataSet ds = this.GetProjectStatusData(pType, oFilter);
            
            this.BindProjectStatus(ds.Tables[0]);
            this.BindProjectItemType(ds.Tables[1]);
        }

        /// <summary>
        /// Entry point when the caller already holds a Projects collection: no loading or type
        /// switch runs, and the fixed four-category breakdown is used.
        /// </summary>
        public void Initialize(Projects oProjects)
        {
            DataTable dtStatus = new DataTable("Status");
            dtStatus.Columns.Add("ITEM", System.Type.GetType("System.String"));
            dtStatus.Columns.Add("VALUE", System.Type.GetType("System.Decimal"));

            DataTable dtItemType = new DataTable("ItemType");
            dtItemType.Columns.Add("ITEM", System.Type.GetType("System.String"));
            dtItemType.Columns.Add("VALUE", System.Type.GetType("System.Decimal"));

            // Gives the same two-table layout as the typed overload, with four rows in each table.
            DataSet ds = this.GetProjectStatusData(oProjects);

            this.BindProjectStatus(ds.Tables[0]);
            this.BindProjectItemType(ds.Tables[1]);
        }

        /// <summary>
        /// Binds the count table to RadChart1, then colours the items of the first series by their
        /// position.
        /// </summary>
        private void BindProjectStatus(DataTable dt)
        {
            // Clearing the series first stops series from an earlier bind on the same request from
            // piling up alongside the new one.
            this.RadChart1.Series.Clear();
            // ToTable(true, ...) keeps only the STATUS and SVALUE columns and drops rows that are
            // equal in both. Rows keep the insertion order of table 0.
            this.RadChart1.DataSource = dt.DefaultView.ToTable(true, "STATUS", "SVALUE").DefaultView;
            this.RadChart1.DataBind();
            
            // Series[0] is read only after DataBind, which relies on the bind having created at
            // least one series; the legend then lists one entry per item rather than one per
            // series.
            this.RadChart1.Series[0].Appearance.LegendDisplayMode = Telerik.Charting.ChartSeriesLegendDisplayMode.Items;

            // Main fill colours, picked by item position modulo 8.
            System.Drawing.Color[] colorsMain = 
                    {
                        System.Drawing.Color.FromArgb(255, 0, 0), 
                        System.Drawing.Color.FromArgb(255, 128, 0), 
                        System.Drawing.Color.Green, 
                        System.Drawing.Color.FromArgb(0, 0, 255), 
                        System.Drawing.Color.FromArgb(100, 100, 100),
                        System.Drawing.Color.FromArgb(200, 255, 255), 
                        System.Drawing.Color.FromArgb(150, 200, 255),                         
                        System.Drawing.Color.FromArgb(100, 100, 100)
                    };

            // Second fill colours, picked by item position modulo 5, so this cycle drifts against
            // the main one. For example, item 5 gets colorsMain[5] with colorsSecond[0], and item
            // 8 gets colorsMain[0] with colorsSecond[3].
            System.Drawing.Color[] colorsSecond = 
                    {
                        System.Drawing.Color.FromArgb(255, 150, 150), 
                        System.Drawing.Color.FromArgb(255, 224, 192), 
                        System.Drawing.Color.FromArgb(192, 255, 192),
                        System.Drawing.Color.FromArgb(150, 150, 255),  
                        System.Drawing.Color.FromArgb(150, 150, 150)                            
                    };

            // i counts every item, hidden zero-count items included, so a category always keeps
            // the same colour pair no matter which other categories are empty.
            int i = 0;
            foreach (Telerik.Charting.ChartSeriesItem item in this.RadChart1.Series[0].Items)
            {                
                item.Appearance.FillStyle.MainColor = colorsMain[i % colorsMain.Length];
                item.Appearance.FillStyle.SecondColor = colorsSecond[i % colorsSecond.Length];
                i++;
            }

            // The title is set again here so it holds after binding, whatever Page_Load did.
            this.RadChart1.ChartTitle.TextBlock.Text = GetLocalResourceObject("LabelProjectPerPhase").ToString();
        }

        /// <summary>
        /// Binds the value table to RadChart2 in reverse insertion order and applies axis labels,
        /// margin and currency formatting.
        /// </summary>
        private void BindProjectItemType(DataTable dt)
        {
            this.RadChart2.Series.Clear();
            // ToTable below follows the view's sort, so sorting on INDEX descending puts the last
            // category added first. With the seven AC rows, Canceled (INDEX 6) comes first and
            // InPreparation (INDEX 0) comes last.
            dt.DefaultView.Sort = "INDEX DESC";

            // Keeps only ITEMTYPE and IVALUE, dropping rows that are equal in both columns, after
            // the sort above has fixed the order.
            this.RadChart2.DataSource = dt.DefaultView.ToTable(true, "ITEMTYPE", "IVALUE").DefaultView;

            // The category text in ITEMTYPE is used for the X-axis labels instead of item numbers.
            this.RadChart2.PlotArea.XAxis.DataLabelsColumn = "ITEMTYPE";
            // Reserves 30 percent of the plot area's height at the bottom, where the category
            // labels sit.
            this.RadChart2.PlotArea.Appearance.Dimensions.Margins.Bottom = Telerik.Charting.Styles.Unit.Percentage(30);
            this.RadChart2.DataBind();
            this.RadChart2.ChartTitle.TextBlock.Text = GetLocalResourceObject("LabelTotalValue").ToString();
            // The Y-axis numbers use the same no-decimal currency format that
            // RadChart2_ItemDataBound applies to the item labels.
            this.RadChart2.PlotArea.YAxis.Appearance.CustomFormat = CurrencyList.GetDefaultCurrencyFormatNoPoint();            
        }

        /// <summary>
        /// Raised for each item RadChart1 binds; e.DataItem is a DataRowView from the distinct
        /// STATUS/SVALUE view.
        /// </summary>
        protected void RadChart1_ItemDataBound(object sender, Telerik.Charting.ChartItemDataBoundEventArgs e)
        {
            // Names the item after its category, which the Items legend mode in BindProjectStatus
            // then shows.
            e.SeriesItem.Name = ((DataRowView)e.DataItem)["STATUS"].ToString();

            // A category with a count of 0 is hidden and marked empty, so it is not drawn. It
            // still keeps its place in the colour sequence.
            if (e.SeriesItem.YValue == 0)
            {
                e.SeriesItem.Visible = false;
                e.SeriesItem.Empty = true;

            }
        }

        /// <summary>
        /// Builds one row per item type, in ascending Name order, holding the summed value of that
        /// type's qualifying projects. It scans every project once for each item type.
        /// </summary>
        private DataTable GetItemTypeTable(Projects projects)
        { 
            DataTable dt = new DataTable("ItemTypeData");
            dt.Columns.Add("name", System.Type.GetType("System.String"));
            dt.Columns.Add("value", System.Type.GetType("System.Int32"));

            // The types come from ItemTypeList and are sorted ascending by Name before the loop,
            // so rows come out in name order.
            ItemTypeList itemTypeList = new ItemTypeList();
            itemTypeList.SortField = "Name";
            itemTypeList.SortOrder = BeldeRen.SortOrder.Ascend;
            itemTypeList.Sort();

            DataRow dr = null;
            foreach (ItemType itemType in itemTypeList)
            {
                dr = dt.NewRow();
                dr["name"] = itemType.Name;

                // Starts at 0 for each type, so a type with no qualifying project still gets a row
                // with value 0.
                decimal _itemTypeTotalValue = 0;
                for (int i = 0; i < projects.Count; i++)
                {
                    if (projects[i].ItemTypeID == itemType.ID)
                    {
                        // Projects with no units are skipped entirely, whatever their cost.
                        if (projects[i].NoOfUnits != 0)
                        {
                            // Only projects that are in progress, submitted or completed add to
                            // the total.
                            if (projects[i].Status == ProjectStatusType.InProgress ||
                                 projects[i].Status == ProjectStatusType.Submitted ||
                                 projects[i].Status == ProjectStatusType.Completed)
                            {
                                // At Con or any later approval status the awarded cost is
                                // converted with ExchangeRate. Before Con the estimated cost is
                                // converted with CurrencyExchangeRate. For example, an awarded
                                // cost of 1000 at an exchange rate of 2 adds 500.
                                if (projects[i].ApprovalStatus >= BeldeRen.ApprovalStatus.Con)
                                {
                                    if (projects[i].ExchangeRate != 0 && projects[i].AwardedCost != 0)
                                    {
                                        _itemTypeTotalValue += (projects[i].AwardedCost / projects[i].ExchangeRate);
                                    }
                                }
                                else
                                {
                                    // A zero rate or zero cost adds nothing; the rate check also
                                    // avoids dividing by zero.
                                    if (projects[i].CurrencyExchangeRate != 0 && projects[i].EstimatedCost != 0)
                                    {
                                        _itemTypeTotalValue += (projects[i].EstimatedCost / projects[i].CurrencyExchangeRate);
                                    }//if
                                }//if
                            }//if
                        }
                    }//if
                }//for

                dr["value"] = _itemTypeTotalValue;

                dt.Rows.Add(dr);
            }


            return dt;
        }

        /// <summary>
        /// Returns three per-unit cost figures for one item type: [0] the lowest, [1] the
        /// unit-weighted average and [2] the highest. All three are 0 when no project qualifies.
        /// </summary>
        private decimal[] GetValue(Projects projects, ItemType itemType)
        {
            decimal[] itemTypeCostMinMax = new decimal[3];
            itemTypeCostMinMax[0] = 0;
            itemTypeCostMinMax[1] = 0;
            itemTypeCostMinMax[2] = 0;

            decimal totalNumberOfUnits = 0;
            decimal totalEstimatedCost = 0;
            decimal _currentEstimatedCost = 0;

            // firstTime lets the first qualifying project set the minimum, since a start of 0
            // would never be beaten by a positive cost.
            bool firstTime = true;
            for (int i = 0; i < projects.Count; i++)
            {
                // A project qualifies only if it matches the type, has units and an estimated
                // cost, and its Status is at or below Submitted in the enum order.
                if ((itemType.ID == projects[i].ItemTypeID) &&
                    (projects[i].NoOfUnits != 0) &&
                    (projects[i].EstimatedCost != 0) &&
                    (projects[i].Status <= ProjectStatusType.Submitted))
                {
                    // Here only the exact Con status switches to awarded cost over ExchangeRate;
                    // every other status uses estimated cost over CurrencyExchangeRate. Either
                    // value is divided by the unit count.
                    if (projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.Con)
                    {
                        if (projects[i].ExchangeRate != 0)
                        {
                            _currentEstimatedCost = (projects[i].AwardedCost / projects[i].ExchangeRate) /
                                                    projects[i].NoOfUnits;
                        }//if
                    }
                    else
                    {
                        if (projects[i].CurrencyExchangeRate != 0)
                        {
                            _currentEstimatedCost = (projects[i].EstimatedCost / projects[i].CurrencyExchangeRate) /
                                                    projects[i].NoOfUnits;
                        }//if
                    }//if

                    // Min check. For example, per-unit costs of 100 and then 200 give [0] = 100.
                    if (itemTypeCostMinMax[0] > _currentEstimatedCost || firstTime)
                    {
                        firstTime = false;
                        itemTypeCostMinMax[0] = _currentEstimatedCost;

                    }//if

                    // The maximum starts at 0 and only rises, so it stays 0 unless some per-unit
                    // cost is positive.
                    if (itemTypeCostMinMax[2] < _currentEstimatedCost)
                    {
                        itemTypeCostMinMax[2] = _currentEstimatedCost;

                    }//if

                    // Adds the converted total cost with the same rule used for the per-unit
                    // figure, so the average below is weighted by units.
                    if (projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.Con)
                    {
                        if (projects[i].ExchangeRate != 0)
                        {
                            totalEstimatedCost += (projects[i].AwardedCost / projects[i].ExchangeRate);
                        }//if
                    }
                    else
                    {
                        if (projects[i].CurrencyExchangeRate != 0)
                        {
                            totalEstimatedCost += (projects[i].EstimatedCost / projects[i].CurrencyExchangeRate);
                        }//if
                    }//if

                    // Units are added even when a zero rate adds no cost.
                    totalNumberOfUnits += projects[i].NoOfUnits;
                }//if
            }//for

            // The average is total cost over total units, not a mean of the per-unit costs. With
            // 100 for 1 unit and 600 for 3 units, [1] is 700 / 4 = 175, not 150.
            if (totalNumberOfUnits != 0)
            {
                itemTypeCostMinMax[1] = totalEstimatedCost / totalNumberOfUnits;
            }

            return itemTypeCostMinMax;
        }

        /// <summary>
        /// Loads the current user's projects by type and filter, then runs a fixed sequence of
        /// category blocks. Each block is switched on pType and adds one row to each table. AI
        /// gives four rows: InPreparation, Published, Negotiating and Awarded. AC gives seven:
        /// InPreparation, ApprovalInProcess, the three Submitted bid results, Deferred and
        /// Canceled.
        /// </summary>
        private DataSet GetProjectStatusData(ProjectType pType, BeldeRen.ProjectFilter oFilter)
        {
            // The collection is scoped to this control's UserID and filled by LoadByFilter before
            // any counting.
            Projects projects = new Projects(this.UserID);            
            projects.LoadByFilter(pType, oFilter);
            
            // value and count are shared by every block and reset after each switch; without the
            // resets one category's totals would carry into the next.
            decimal value = 0;
            int count = 0;

            // Both tables are created with their columns even when pType adds no rows, so the bind
            // methods always find the columns they name.
            DataSet ds = new DataSet();
            // Table 0: STATUS label, SVALUE project count and INDEX position.
            ds.Tables.Add(new DataTable());

            DataColumn col = new DataColumn();
            col.DataType = System.Type.GetType("System.String");
            col.ColumnName = "STATUS";
            ds.Tables[0].Columns.Add(col);

            col = new DataColumn();
            col.DataType = System.Type.GetType("System.Int64");
            col.ColumnName = "SVALUE";
            ds.Tables[0].Columns.Add(col);

            col = new DataColumn();
            col.DataType = System.Type.GetType("System.Int32");
            col.ColumnName = "INDEX";
            ds.Tables[0].Columns.Add(col);

            // Table 1: ITEMTYPE label (the same category text), IVALUE rounded total value and
            // INDEX position. Rows are added in step with table 0.
            ds.Tables.Add(new DataTable());

            col = new DataColumn();
            col.DataType = System.Type.GetType("System.String");
            col.ColumnName = "ITEMTYPE";
            ds.Tables[1].Columns.Add(col);

            col = new DataColumn();
            col.DataType = System.Type.GetType("System.Int64");
            col.ColumnName = "IVALUE";
            ds.Tables[1].Columns.Add(col);

            col = new DataColumn();
            col.DataType = System.Type.GetType("System.Int32");
            col.ColumnName = "INDEX";
            ds.Tables[1].Columns.Add(col);

            DataRow dr;

            // Each of the following switches adds rows only for the types it handles, and their
            // order fixes the INDEX values: for AC, InPreparation is 0 and Canceled is 6.
            switch (pType)
            {
                case ProjectType.AI: 
            #region InPreparation_AI
            // AI in preparation: any of the four SentTo approval statuses together with InProgress
            // status.
            for (int i = 0; i < projects.Count; i++)
            {
                if (projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.SentToSrSecEstimator ||
                    projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.SentToSecChief ||
                    projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.SentToSrEstimator ||
                    projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.SentToChief)
                {
                    if (projects[i].Status == ProjectStatusType.InProgress)
                    {
                        // A project with a zero rate is left out of both the value and the count,
                        // which also avoids dividing by zero.
                        if (projects[i].CurrencyExchangeRate != 0)
                        {
                            value += (projects[i].EstimatedCost / projects[i].CurrencyExchangeRate);
                            count++;
                        }//if
                    }
                }//if
            }//for

                // A row is added even when count is 0; RadChart1_ItemDataBound hides such items in
                // the count chart.
                dr = ds.Tables[0].NewRow();
                dr["STATUS"] = GetLocalResourceObject("LabelMsg.InPreparation").ToString();
                dr["SVALUE"] = count;
                // Rows.Count read before Add gives the zero-based position this row will take.
                dr["INDEX"] = ds.Tables[0].Rows.Count;
                ds.Tables[0].Rows.Add(dr);

                dr = ds.Tables[1].NewRow();
                dr["ITEMTYPE"] = GetLocalResourceObject("LabelMsg.InPreparation").ToString();
                // Math.Round with no mode rounds halves to even: 2.5 becomes 2 and 3.5 becomes 4.
                dr["IVALUE"] = Math.Round(value, 0);
                dr["INDEX"] = ds.Tables[1].Rows.Count;
                ds.Tables[1].Rows.Add(dr);
            #endregion
                    break;
                case ProjectType.AC: 
            #region InPreparation_AC
            // AC values are summed from QuotePriceTotal as they stand, with no rate conversion or
            // zero-rate check, unlike the AI blocks.
            for (int i = 0; i < projects.Count; i++)
            {
                if(projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.Pre ||
                    projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.Rdy)
                {
                    if(projects[i].Status == ProjectStatusType.InProgress)
                    {
                        value += projects[i].QuotePriceTotal;
                        count++;
                    }//if
                }//if
            }//for

            dr = ds.Tables[0].NewRow();
            dr["STATUS"] = GetLocalResourceObject("LabelMsg.InPreparation").ToString();
            dr["SVALUE"] = count;
            dr["INDEX"] = ds.Tables[0].Rows.Count;
            ds.Tables[0].Rows.Add(dr);

            dr = ds.Tables[1].NewRow();
            dr["ITEMTYPE"] = GetLocalResourceObject("LabelMsg.InPreparation").ToString();
            dr["IVALUE"] = Math.Round(value, 0);
            dr["INDEX"] = ds.Tables[1].Rows.Count;
            ds.Tables[1].Rows.Add(dr); 
            #endregion
                    break;
                default:
                    break;
            }
            // Reset before the next category.
            value = 0;
            count = 0;

            // AC approval in process: Apr or AprAmd with Submitted status.
            switch (pType)
            {
                case ProjectType.AC: 
            #region ApprovalInProcess_AC
            for (int i = 0; i < projects.Count; i++)
            {
                if(projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.Apr ||
                    projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.AprAmd)
                {
                    if(projects[i].Status == ProjectStatusType.Submitted)
                    {
                        value += projects[i].QuotePriceTotal;
                        count++;
                    }//if
                }//if
            }//for

            dr = ds.Tables[0].NewRow();
            dr["STATUS"] = GetLocalResourceObject("LabelMsg.ApprovalInProcess").ToString();
            dr["SVALUE"] = count;
            dr["INDEX"] = ds.Tables[0].Rows.Count;
            ds.Tables[0].Rows.Add(dr);

            dr = ds.Tables[1].NewRow();
            dr["ITEMTYPE"] = GetLocalResourceObject("LabelMsg.ApprovalInProcess").ToString();
            dr["IVALUE"] = Math.Round(value, 0);
            dr["INDEX"] = ds.Tables[1].Rows.Count;
            ds.Tables[1].Rows.Add(dr);
            #endregion
                    break;
                case ProjectType.AI: break;
                case ProjectType.CAC: break;
                default: break;
            }
            value = 0;
            count = 0;

            switch (pType)
            {
                case ProjectType.AC: 
            #region SubmittedUndecided_AC
            // The three Submitted blocks differ only in BidResult (Undecided, Successful,
            // Unsuccessful); each needs Sub approval and Submitted status.
            for (int i = 0; i < projects.Count; i++)
            {
                if(projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.Sub &&
                    projects[i].BidResult == BidResult.Undecided &&
                    projects[i].Status == ProjectStatusType.Submitted)
                {
                    value += projects[i].QuotePriceTotal;
                    count++;
                }//if
            }//for

            dr = ds.Tables[0].NewRow();
            dr["STATUS"] = GetLocalResourceObject("LabelMsg.SubmittedUndecided").ToString();
            dr["SVALUE"] = count;
            dr["INDEX"] = ds.Tables[0].Rows.Count;
            ds.Tables[0].Rows.Add(dr);

            dr = ds.Tables[1].NewRow();
            dr["ITEMTYPE"] = GetLocalResourceObject("LabelMsg.SubmittedUndecided").ToString();
            dr["IVALUE"] = Math.Round(value, 0);
            dr["INDEX"] = ds.Tables[1].Rows.Count;
            ds.Tables[1].Rows.Add(dr);
            #endregion
                    break;
                case ProjectType.AI: break;
                case ProjectType.CAC: break;
                default: break;
            }
            value = 0;
            count = 0;

            switch (pType)
            {
                case ProjectType.AC: 
            #region SubmittedSuccessful_AC
            for (int i = 0; i < projects.Count; i++)
            {
                if(projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.Sub &&
                    projects[i].BidResult == BidResult.Successful &&
                    projects[i].Status == ProjectStatusType.Submitted)
                {
                    value += projects[i].QuotePriceTotal;
                    count++;
                }//if
            }//for

            dr = ds.Tables[0].NewRow();
            dr["STATUS"] = GetLocalResourceObject("LabelMsg.SubmittedSuccessful").ToString();
            dr["SVALUE"] = count;
            dr["INDEX"] = ds.Tables[0].Rows.Count;
            ds.Tables[0].Rows.Add(dr);

            dr = ds.Tables[1].NewRow();
            dr["ITEMTYPE"] = GetLocalResourceObject("LabelMsg.SubmittedSuccessful").ToString();
            dr["IVALUE"] = Math.Round(value, 0);
            dr["INDEX"] = ds.Tables[1].Rows.Count;
            ds.Tables[1].Rows.Add(dr);
            #endregion
                    break;
                case ProjectType.AI: break;
                case ProjectType.CAC: break;
                default: break;
            }
            value = 0;
            count = 0;

            switch (pType)
            {
                case ProjectType.AC: 
            #region SubmittedUnsuccessful_AC
            for (int i = 0; i < projects.Count; i++)
            {
                if(projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.Sub &&
                    projects[i].BidResult == BidResult.Unsuccessful &&
                    projects[i].Status == ProjectStatusType.Submitted)
                {
                    value += projects[i].QuotePriceTotal;
                    count++;
                }//if
            }//for

            dr = ds.Tables[0].NewRow();
            dr["STATUS"] = GetLocalResourceObject("LabelMsg.SubmittedUnsuccessful").ToString();
            dr["SVALUE"] = count;
            dr["INDEX"] = ds.Tables[0].Rows.Count;
            ds.Tables[0].Rows.Add(dr);

            dr = ds.Tables[1].NewRow();
            dr["ITEMTYPE"] = GetLocalResourceObject("LabelMsg.SubmittedUnsuccessful").ToString();
            dr["IVALUE"] = Math.Round(value, 0);
            dr["INDEX"] = ds.Tables[1].Rows.Count;
            ds.Tables[1].Rows.Add(dr);
            #endregion
                    break;
                case ProjectType.AI: break;
                case ProjectType.CAC: break;
                default: break;
            }
            value = 0;
            count = 0;

            // AI published: Pub, PubAmd or PubExp, counted only when the project is Submitted and
            // has a nonzero CurrencyExchangeRate.
            switch (pType)
            {
                case ProjectType.AI: 
            #region Published_AI
            for (int i = 0; i < projects.Count; i++)
            {
                if(projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.Pub ||
                    projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.PubAmd ||
                    projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.PubExp)
                {
                    // Both conditions sit in one test, so a project with a zero rate or another
                    // status is left out of both the value and the count.
                    if(projects[i].CurrencyExchangeRate != 0 &&
                        projects[i].Status == ProjectStatusType.Submitted)
                    {
                        value += (projects[i].EstimatedCost / projects[i].CurrencyExchangeRate);
                        count++;
                    }
                }//if
            }//for

                dr = ds.Tables[0].NewRow();
                dr["STATUS"] = GetLocalResourceObject("LabelMsg.Published").ToString();
                dr["SVALUE"] = count;
                dr["INDEX"] = ds.Tables[0].Rows.Count;
                ds.Tables[0].Rows.Add(dr);

                dr = ds.Tables[1].NewRow();
                dr["ITEMTYPE"] = GetLocalResourceObject("LabelMsg.Published").ToString();
                dr["IVALUE"] = Math.Round(value, 0);
                dr["INDEX"] = ds.Tables[1].Rows.Count;
                ds.Tables[1].Rows.Add(dr);
            #endregion
                    break;
                case ProjectType.AC: break;
                case ProjectType.CAC: break;
                default: break;
            }
            value = 0;
            count = 0;

            switch (pType)
            {
                case ProjectType.AI: 
            #region Negotiating_AI
            for (int i = 0; i < projects.Count; i++)
            {
                if(projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.Neg ||
                    projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.NegAmd ||
                    projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.NegExp)
                {
                    if(projects[i].CurrencyExchangeRate != 0 &&
                        projects[i].Status == ProjectStatusType.Submitted)
                    {
                        value += (projects[i].EstimatedCost / projects[i].CurrencyExchangeRate);
                        count++;
                    }
                }//if
            }//for

                dr = ds.Tables[0].NewRow();
                dr["STATUS"] = GetLocalResourceObject("LabelMsg.Negotiating").ToString();
                dr["SVALUE"] = count;
                dr["INDEX"] = ds.Tables[0].Rows.Count;
                ds.Tables[0].Rows.Add(dr);

                dr = ds.Tables[1].NewRow();
                dr["ITEMTYPE"] = GetLocalResourceObject("LabelMsg.Negotiating").ToString();
                dr["IVALUE"] = Math.Round(value, 0);
                dr["INDEX"] = ds.Tables[1].Rows.Count;
                ds.Tables[1].Rows.Add(dr);
            #endregion
                    break;
                case ProjectType.AC: break;
                case ProjectType.CAC: break;
                default: break;
            }
            value = 0;
            count = 0;

            switch (pType)
            {
                case ProjectType.AI: 
            #region Awarded_AI
            for (int i = 0; i < projects.Count; i++)
            {
                // Awarded uses an ordered comparison: Con and every approval status above it in
                // the enum qualify.
                if(projects[i].ApprovalStatus >= BeldeRen.ApprovalStatus.Con)
                {
                    if(projects[i].ExchangeRate != 0)
                    {
                        // Only Submitted or Completed projects count, with the awarded cost
                        // converted by ExchangeRate rather than CurrencyExchangeRate.
                        if(projects[i].Status == ProjectStatusType.Submitted ||
                            projects[i].Status == ProjectStatusType.Completed)
                        {
                            value += (projects[i].AwardedCost / projects[i].ExchangeRate);
                            count++;
                        }//if
                    }
                }//if
            }//for

                dr = ds.Tables[0].NewRow();
                dr["STATUS"] = GetLocalResourceObject("LabelMsg.Awarded").ToString();
                dr["SVALUE"] = count;
                dr["INDEX"] = ds.Tables[0].Rows.Count;
                ds.Tables[0].Rows.Add(dr);

                dr = ds.Tables[1].NewRow();
                dr["ITEMTYPE"] = GetLocalResourceObject("LabelMsg.Awarded").ToString();
                dr["IVALUE"] = Math.Round(value, 0);
                dr["INDEX"] = ds.Tables[1].Rows.Count;
                ds.Tables[1].Rows.Add(dr);
            #endregion
                    break;
                case ProjectType.AC: break;
                case ProjectType.CAC: break;
                default: break;
            }
            value = 0;
            count = 0;

            // AC deferred and canceled both need Sub approval and are told apart only by Status.
            switch (pType)
            {
                case ProjectType.AC: 
            #region Deferred_AC
            for (int i = 0; i < projects.Count; i++)
            {
                if(projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.Sub &&
                    projects[i].Status == ProjectStatusType.Deferred)
                {
                    value += projects[i].QuotePriceTotal;
                    count++;
                }//if
            }//for

            dr = ds.Tables[0].NewRow();
            dr["STATUS"] = GetLocalResourceObject("LabelMsg.Deferred").ToString();
            dr["SVALUE"] = count;
            dr["INDEX"] = ds.Tables[0].Rows.Count;
            ds.Tables[0].Rows.Add(dr);

            dr = ds.Tables[1].NewRow();
            dr["ITEMTYPE"] = GetLocalResourceObject("LabelMsg.Deferred").ToString();
            dr["IVALUE"] = Math.Round(value, 0);
            dr["INDEX"] = ds.Tables[1].Rows.Count;
            ds.Tables[1].Rows.Add(dr);
            #endregion
                    break;
                case ProjectType.AI: break;
                case ProjectType.CAC: break;
                default: break;
            }
            value = 0;
            count = 0;

            switch (pType)
            {
                case ProjectType.AC: 
            #region Canceled_AC
            for (int i = 0; i < projects.Count; i++)
            {
                if(projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.Sub &&
                    projects[i].Status == ProjectStatusType.Cancelled)
                {
                    value += projects[i].QuotePriceTotal;
                    count++;
                }//if
            }//for

            dr = ds.Tables[0].NewRow();
            dr["STATUS"] = GetLocalResourceObject("LabelMsg.Canceled").ToString();
            dr["SVALUE"] = count;
            dr["INDEX"] = ds.Tables[0].Rows.Count;
            ds.Tables[0].Rows.Add(dr);

            dr = ds.Tables[1].NewRow();
            dr["ITEMTYPE"] = GetLocalResourceObject("LabelMsg.Canceled").ToString();
            dr["IVALUE"] = Math.Round(value, 0);
            dr["INDEX"] = ds.Tables[1].Rows.Count;
            ds.Tables[1].Rows.Add(dr);
            #endregion
                    break;
                case ProjectType.AI: break;
                case ProjectType.CAC: break;
                default: break;
            }

            // For AI the tables hold 4 rows, for AC 7; for any other type they are empty.
            return ds;
        }

        /// <summary>
        /// Builds the same two-table layout from a ready collection, always with the four
        /// categories InPreparation, Published, Negotiating and Awarded, and without the Status
        /// checks the typed AI blocks apply.
        /// </summary>
        private DataSet GetProjectStatusData(Projects projects)
        {
            decimal value = 0;
            int count = 0;

            DataSet ds = new DataSet();
            ds.Tables.Add(new DataTable());

            DataColumn col = new DataColumn();
            col.DataType = System.Type.GetType("System.String");
            col.ColumnName = "STATUS";            
            ds.Tables[0].Columns.Add(col);

            col = new DataColumn();
            col.DataType = System.Type.GetType("System.Int64");
            col.ColumnName = "SVALUE";
            ds.Tables[0].Columns.Add(col);

            col = new DataColumn();
            col.DataType = System.Type.GetType("System.Int32");
            col.ColumnName = "INDEX";
            ds.Tables[0].Columns.Add(col);

            ds.Tables.Add(new DataTable());

            col = new DataColumn();
            col.DataType = System.Type.GetType("System.String");
            col.ColumnName = "ITEMTYPE";
            ds.Tables[1].Columns.Add(col);

            col = new DataColumn();
            col.DataType = System.Type.GetType("System.Int64");
            col.ColumnName = "IVALUE";
            ds.Tables[1].Columns.Add(col);

            col = new DataColumn();
            col.DataType = System.Type.GetType("System.Int32");
            col.ColumnName = "INDEX";
            ds.Tables[1].Columns.Add(col);

            #region InPreparation
            // Here no InProgress check is made: every project with one of the four SentTo approval
            // statuses and a nonzero rate counts.
            for (int i = 0; i < projects.Count; i++)
            {
                if(projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.SentToSrSecEstimator ||
                    projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.SentToSecChief ||
                    projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.SentToSrEstimator ||
                    projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.SentToChief)
                {
                    if (projects[i].CurrencyExchangeRate != 0)
                    {
                        value += (projects[i].EstimatedCost / projects[i].CurrencyExchangeRate);
                        count++;
                    }//if
                }//if
            }//for

            DataRow dr = ds.Tables[0].NewRow();
            dr["STATUS"] = GetLocalResourceObject("LabelMsg.InPreparation").ToString();
            dr["SVALUE"] = count;
            dr["INDEX"] = ds.Tables[0].Rows.Count;
            ds.Tables[0].Rows.Add(dr);

            dr = ds.Tables[1].NewRow();
            dr["ITEMTYPE"] = GetLocalResourceObject("LabelMsg.InPreparation").ToString();
            dr["IVALUE"] = Math.Round(value, 0);
            dr["INDEX"] = ds.Tables[1].Rows.Count;
            ds.Tables[1].Rows.Add(dr);
            #endregion
            
            value = 0;
            count = 0;

            #region Published
            // Published without the Submitted check of the typed overload.
            for (int i = 0; i < projects.Count; i++)
            {
                if(projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.Pub ||
                    projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.PubAmd ||
                    projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.PubExp)
                {
                    if(projects[i].CurrencyExchangeRate != 0)
                    {
                        value += (projects[i].EstimatedCost / projects[i].CurrencyExchangeRate);
                        count++;
                    }//if
                }//if
            }//for

            dr = ds.Tables[0].NewRow();
            dr["STATUS"] = GetLocalResourceObject("LabelMsg.Published").ToString();
            dr["SVALUE"] = count;
            dr["INDEX"] = ds.Tables[0].Rows.Count;
            ds.Tables[0].Rows.Add(dr);

            dr = ds.Tables[1].NewRow();
            dr["ITEMTYPE"] = GetLocalResourceObject("LabelMsg.Published").ToString();
            dr["IVALUE"] = Math.Round(value, 0);
            dr["INDEX"] = ds.Tables[1].Rows.Count;
            ds.Tables[1].Rows.Add(dr);
            #endregion
            
            value = 0;
            count = 0;

            #region Negotiating
            for (int i = 0; i < projects.Count; i++)
            {
                if(projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.Neg ||
                    projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.NegAmd ||
                    projects[i].ApprovalStatus == BeldeRen.ApprovalStatus.NegExp)
                {
                    if(projects[i].CurrencyExchangeRate != 0)
                    {
                        value += (projects[i].EstimatedCost / projects[i].CurrencyExchangeRate);
                        count++;
                    }//if
                }//if
            }//for

            dr = ds.Tables[0].NewRow();
            dr["STATUS"] = GetLocalResourceObject("LabelMsg.Negotiating").ToString();
            dr["SVALUE"] = count;
            dr["INDEX"] = ds.Tables[0].Rows.Count;
            ds.Tables[0].Rows.Add(dr);

            dr = ds.Tables[1].NewRow();
            dr["ITEMTYPE"] = GetLocalResourceObject("LabelMsg.Negotiating").ToString();
            dr["IVALUE"] = Math.Round(value, 0);
            dr["INDEX"] = ds.Tables[1].Rows.Count;
            ds.Tables[1].Rows.Add(dr);
            #endregion
            
            value = 0;
            count = 0;

            #region Awarded
            // Awarded counts any project at Con or later with a nonzero ExchangeRate, regardless
            // of Status.
            for (int i = 0; i < projects.Count; i++)
            {
                if(projects[i].ApprovalStatus >= BeldeRen.ApprovalStatus.Con &&
                    projects[i].ExchangeRate != 0)
                {
                    value += (projects[i].AwardedCost / projects[i].ExchangeRate);
                    count++;
                }//if
            }//for

            dr = ds.Tables[0].NewRow();
            dr["STATUS"] = GetLocalResourceObject("LabelMsg.Awarded").ToString();
            dr["SVALUE"] = count;
            dr["INDEX"] = ds.Tables[0].Rows.Count;
            ds.Tables[0].Rows.Add(dr);

            dr = ds.Tables[1].NewRow();
            dr["ITEMTYPE"] = GetLocalResourceObject("LabelMsg.Awarded").ToString();
            dr["IVALUE"] = Math.Round(value, 0);
            dr["INDEX"] = ds.Tables[1].Rows.Count;
            ds.Tables[1].Rows.Add(dr);
            #endregion

            // The table layout matches the typed overload's, so both can feed the same bind
            // methods.
            return ds;
        }

        /// <summary>
        /// Raised for each item RadChart2 binds; it sets series-wide label styling, so repeated
        /// calls give the same result.
        /// </summary>
        protected void RadChart2_ItemDataBound(object sender, Telerik.Charting.ChartItemDataBoundEventArgs e)
        {
            // Gives each value label a solid, near-white background so the text stands out from
            // the bars behind it.
            e.ChartSeries.Appearance.LabelAppearance.FillStyle.FillType = Telerik.Charting.Styles.FillType.Solid;
            e.ChartSeries.Appearance.LabelAppearance.FillStyle.MainColor = System.Drawing.Color.FromArgb(249, 250, 251);

            // The label template shows the item's Y value, which #Y stands for, in the default
            // no-decimal currency format, matching the Y-axis format set in BindProjectItemType.
            e.ChartSeries.DefaultLabelValue = "#Y{" + CurrencyList.GetDefaultCurrencyFormatNoPoint() + "}";            
            // The legend shows the item labels rather than the series name.
            e.ChartSeries.Appearance.LegendDisplayMode = Telerik.Charting.ChartSeriesLegendDisplayMode.ItemLabels;
        }
    }
}
