/*
 * Charts the total value of each commodity over the projects matching a project type and filter.
 * Initialize clears existing series, gets a name/value table from GetItemTypeTable and binds it
 * through a view sorted by value ascending. RadChart1_ItemDataBound then styles the labels of each
 * series and formats them in the default currency format. Page_Load only sets the localized chart
 * title.
 */
using System;
using System.Data;
using BeldeRen;
using BeldeRen.Utils;

namespace SharedControls
{
    public partial class CommodityValueGraph : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            RadChart1.Chart.ChartTitle.TextBlock.Text = GetLocalResourceObject("LabelValuePerCommodity").ToString();
        }

        public void Initialize(ProjectType pType, ProjectFilter oFilter)
        {
            RadChart1.Series.Clear();

            DataTable oTable = GetItemTypeTable(pType, oFilter);
            // Sorting the view, not the table, makes the chart receive rows by value, e.g. values
            // 30, 5 and 12 plot as 5, 12, 30.
            oTable.DefaultView.Sort = "value ASC";

            RadChart1.DataSource = oTable.DefaultView;
            RadChart1.PlotArea.XAxis.DataLabelsColumn = "name";
            RadChart1.DataBind();
        }

        /// <summary>
        /// Produces one row per commodity in name order plus a final Unspecified row, each summing
        /// that commodity's total over every loaded project.
        /// </summary>
        private DataTable GetItemTypeTable(ProjectType pType, ProjectFilter oFilter)
        {
            Projects oProjects = new Projects(UserID);
            oProjects.LoadByFilter(pType, oFilter);

            DataTable oTable = new DataTable("ItemTypeData");
            oTable.Columns.Add("name", System.Type.GetType("System.String"));
            oTable.Columns.Add("value", System.Type.GetType("System.Double"));

            CommodityList oList = new CommodityList();
            oList.SortField = "Name";
            oList.SortOrder = SortOrder.Ascending;
            oList.Sort();

            DataRow row = null;
            decimal dSummaryValue = 0;
            Int32 i = 0;
            foreach (Commodity oCommodity in oList)
            {
                row = oTable.NewRow();
                row["name"] = oCommodity.Name;

                dSummaryValue = 0;
                for (i = 0; i < oProjects.Count; i++)
                {
                    dSummaryValue = dSummaryValue + oProjects[i].TotalCommodityValue(oCommodity.ID);
                }

                // decimal.Round uses banker's rounding, e.g. 10.005 + 5 = 15.005 is stored as
                // 15.00, before conversion into the Double column.
                row["value"] = decimal.Round(dSummaryValue, 2);
                oTable.Rows.Add(row);
            }

            // This extra row sums TotalCommodityValue(0) for each project under the localized
            // Unspecified caption, and the sorted view places it by value like any other row.
            row = oTable.NewRow();
            row["name"] = GetLocalResourceObject("LabelUnspecified").ToString();
            dSummaryValue = 0;

            for (i = 0; i < oProjects.Count; i++)
            {
                dSummaryValue = dSummaryValue + oProjects[i].TotalCommodityValue(0);
            }

            row["value"] = decimal.Round(dSummaryValue, 2);
            oTable.Rows.Add(row);

            return oTable;
        }

        protected void RadChart1_ItemDataBound(object sender, Telerik.Charting.ChartItemDataBoundEventArgs e)
        {
            e.ChartSeries.Appearance.LabelAppearance.FillStyle.FillType = Telerik.Charting.Styles.FillType.Solid;
            e.ChartSeries.Appearance.LabelAppearance.FillStyle.MainColor = System.Drawing.Color.FromArgb(249, 250, 251);
            e.ChartSeries.Appearance.LabelAppearance.Distance = 2;
            // Labels show the Y value through the default currency format string.
            e.ChartSeries.DefaultLabelValue = "#Y{" + CurrencyList.GetDefaultCurrencyFormat() + "}";
            e.ChartSeries.Appearance.LegendDisplayMode = Telerik.Charting.ChartSeriesLegendDisplayMode.SeriesName;

            e.ChartSeries.DataXColumn = ((DataRowView)e.DataItem)["value"].ToString();
        }
    }
}
