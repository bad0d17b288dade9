/*
 * Renders a chart of accepted project totals per business unit and month, filtered by unit, bid
 * result and an optional date range. The host page calls Initialize to fill the filters and hide
 * the chart. The link button click builds three MonthlyTotalList instances from the same filters.
 * One list feeds the chart. The other two are reduced to unit and month counts that size the chart
 * width. BindRadChart then binds the series, and RadChart1_ItemDataBound formats the labels of
 * each series as it is bound.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Threading;

using BeldeRen;
using BeldeRen.Utils;

using Telerik.Charting;

namespace SharedControls
{
    public partial class AcceptedProjectReport : BaseUserControl
    {
        /// <summary>
        /// Runs on every request, so the chart title, picker cultures, skins and empty-date prompts
        /// are set again after each postback.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            RadChart1.ChartTitle.TextBlock.Text = GetLocalResourceObject("LabelTitle").ToString();
            RadDatePicker1.Culture = Thread.CurrentThread.CurrentCulture;
            RadDatePicker2.Culture = Thread.CurrentThread.CurrentCulture;
            RadDatePicker2.Skin = this.Skin(false, false);
            RadDatePicker1.Skin = this.Skin(false, false);
            RadDatePicker1.DateInput.EmptyMessage = GetLocalResourceObject("LabelAnyDate").ToString();
            RadDatePicker2.DateInput.EmptyMessage = GetLocalResourceObject("LabelAnyDate").ToString();
        }
        /// <summary>
        /// Initializes the report filters.
        /// </summary>
        public void Initialize(ProjectType oProjectType)
        {
            // The bid result list is rebuilt from the enum first, so the dropdown always reflects
            // the current BidResult members.
            BindProjectStatus();
            User oUser = new User(UserID, string.Empty);
            BusinessUnits oUnits = new BusinessUnits(UserID);
            // Only the active sub-units of the current user's own unit are offered. They are
            // sorted by Name before binding, so the list box shows them alphabetically.
            oUnits.LoadAllActiveSubUnits(User.GetUnitID(UserID));
            oUnits.SortField = "Name";
            oUnits.SortOrder = SortOrder.Asc;
            oUnits.Sort();
            ListBox1.Items.Clear();
            ListBox1.DataSource = oUnits;
            ListBox1.DataTextField = "Name";
            ListBox1.DataValueField = "ID";
            ListBox1.DataBind();
            // The "All" entry is inserted after DataBind so that binding does not wipe it. Its
            // value "0" is what LinkButton1_Click checks to load every unit instead of a unit
            // list.
            ListBox1.Items.Insert(0,new ListItem(GetLocalResourceObject("LabelAll").ToString(), "0"));
            ListBox1.Items[0].Selected = true;
            // The chart stays hidden until a report is run, and BindRadChart makes it visible
            // again.
            PanelChart.Visible = false;
        }
        /// <summary>
        /// Binds the project status.
        /// </summary>
        private void BindProjectStatus()
        {
            // GetNames and GetValues return entries in the same order, so index i pairs each enum
            // name with its numeric value, which is stored as the item value.
            string[] strProjectStatus = Enum.GetNames(typeof(BidResult));
            Array projectArray = Enum.GetValues(typeof(BidResult));
            ddlBidResult.Items.Clear();
            for (int i = 0; i <= strProjectStatus.Length - 1; i++)
            {
                // Inserting at index 0 reverses the enum order, but SortDDL reorders the items by
                // text immediately afterwards.
                ddlBidResult.Items.Insert(0, new ListItem(strProjectStatus[i], Convert.ToInt32(projectArray.GetValue(i)).ToString()));
            }
            SortDDL(ref ddlBidResult);
        }
        /// <summary>
        /// Sorts the DDL.
        /// </summary>
        /// <param name="objDDL">The obj DDL.</param>
        private void SortDDL(ref DropDownList objDDL)
        {
            System.Collections.ArrayList oAl = new System.Collections.ArrayList();
            System.Collections.ArrayList oValue = new System.Collections.ArrayList();
            foreach (ListItem li in objDDL.Items)
            {
                oAl.Add(li.Text);
            }
            // The items are sorted by their enum names, not by the localized texts shown later.
            // The default ArrayList comparer gives a culture-sensitive string order.
            oAl.Sort();
            string temp;
            foreach (object strKey in oAl)
            {
                // FindByText returns the first item with that text. This stays unambiguous because
                // enum names are unique.
                temp = objDDL.Items.FindByText(strKey.ToString()).Value;
                oValue.Add(temp);
            }
            objDDL.Items.Clear();
            for (int idx = 0; idx < oAl.Count; idx++)
            {
				// Each item is recreated with its text replaced by the "BasePage" global resource
				// keyed by the enum name, while its numeric value is kept.
				ListItem objLi = new ListItem(this.GetGlobalResourceObject("BasePage", oAl[idx].ToString()).ToString(), oValue[idx].ToString());
                objDDL.Items.Add(objLi);
            }
        }
        /// <summary>
        /// Handles the Click event of the LinkButton1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            bool bAll = false;
            string strUnits = string.Empty;
            // Builds a comma-separated list of selected unit IDs with a trailing comma, e.g. units
            // 3 and 7 give "3,7,". If "All" (value "0") is among the selected items, the loop
            // stops and every unit is loaded instead.
            foreach (ListItem li in ListBox1.Items)
            {
                if (li.Selected)
                {
                    if (li.Value == "0")
                    {
                        bAll = true;
                        break;
                    }
                    strUnits = strUnits + li.Value + ",";
                }
            }
            // An empty picker is passed on as DateTime.MinValue, so each end of the range can be
            // left open independently.
            DateTime dtFrom = RadDatePicker1.SelectedDate==null ? DateTime.MinValue : RadDatePicker1.SelectedDate.Value;
			DateTime dtTill = RadDatePicker2.SelectedDate == null ? DateTime.MinValue : RadDatePicker2.SelectedDate.Value;
            
            
            MonthlyTotalList oUnitSales;
            if (bAll)
            {
                oUnitSales = new MonthlyTotalList(1, Convert.ToInt32(ddlBidResult.SelectedValue), UserID, dtFrom, dtTill, false);
                oUnitSales.LoadAccepted();
            }
            else
            {
                oUnitSales = new MonthlyTotalList(strUnits, Convert.ToInt32(ddlBidResult.SelectedValue), UserID,dtFrom,dtTill, false);
                oUnitSales.LoadAccepted(strUnits);
            }
            MonthlyTotalList UnitList;
            if (bAll)
            {
                UnitList = new MonthlyTotalList(1, Convert.ToInt32(ddlBidResult.SelectedValue), UserID, dtFrom, dtTill, false);
                UnitList.LoadAccepted();
            }
            else
            {
                UnitList = new MonthlyTotalList(strUnits, Convert.ToInt32(ddlBidResult.SelectedValue), UserID, dtFrom, dtTill, false);
                UnitList.LoadAccepted(strUnits);
            }
            // Only the count of this list after FilterDuplicateUnits is used, as the number of
            // unit groups in the width formula below.
            UnitList.FilterDuplicateUnits();
            MonthlyTotalList MonthList;
            if (bAll)
            {
                MonthList = new MonthlyTotalList(1, Convert.ToInt32(ddlBidResult.SelectedValue), UserID, dtFrom, dtTill, false);
                MonthList.LoadAccepted();
            }
            else
            {
                MonthList = new MonthlyTotalList(strUnits, Convert.ToInt32(ddlBidResult.SelectedValue), UserID, dtFrom, dtTill, false);
                MonthList.LoadAccepted(strUnits);
            }
            MonthList.FilterDuplicateMonths();
            if ((UnitList.Count > 0) && (MonthList.Count > 0))
            {
                // The width grows by 50 pixels per unit and month combination on top of a 400
                // pixel base. For example, 3 units and 6 months give 3*6*50+400 = 1300, which
                // exceeds 890, so the chart is 1300 pixels wide and the legend X is 1300 - 65 =
                // 1235. Two units and four months give 800, so the chart is 890 pixels wide.
                decimal thisWidthVal = (UnitList.Count * MonthList.Count * 50 + 400);
                if (thisWidthVal > 890)
                {
                    RadChart1.Width = Unit.Pixel((int)(thisWidthVal));
                    float thisLegenedPositionValue = (float)(thisWidthVal - ((thisWidthVal * Convert.ToDecimal(5)) / 100));
                    RadChart1.Legend.Appearance.Position.X = thisLegenedPositionValue;
                }
                else
                {
                    RadChart1.Width = Unit.Pixel(890);
                }  
                
             }
            BindRadChart(oUnitSales);
        }
        private void BindRadChart(MonthlyTotalList oUnitSales)
        {
            // The panel is shown and old series are cleared even when there are no rows, so an
            // empty result shows an empty chart instead of the previous one.
            PanelChart.Visible = true;
            RadChart1.Series.Clear();
            if (oUnitSales.Count > 0)
            {
                // Grouping by UnitName makes one series per unit, with MonthYear as the X axis
                // labels and Total as the Y values.
                RadChart1.DataGroupColumn = "UnitName";
                RadChart1.PlotArea.XAxis.DataLabelsColumn = "MonthYear";
                RadChart1.Legend.Appearance.GroupNameFormat = "#VALUE";
                RadChart1.DataManager.ValuesYColumns = new string[] { "Total" };
                
                RadChart1.PlotArea.XAxis.AutoScale = true;
                
                RadChart1.DataSource = oUnitSales;
                RadChart1.DataBind();

                RadChart1.PlotArea.YAxis.Appearance.CustomFormat = CurrencyList.GetDefaultCurrencyFormat();
            }
        }

        protected void RadChart1_ItemDataBound(object sender, ChartItemDataBoundEventArgs e)
        {
            // Each series label shows its Y value in the default currency format without decimals,
            // rotated so that dense month columns stay readable.
            e.ChartSeries.DefaultLabelValue = "#Y{" + CurrencyList.GetDefaultCurrencyFormatNoPoint() + "}";
            
            e.ChartSeries.Appearance.LabelAppearance.RotationAngle = -50;
        }

    }
}
