/*
 * Builds a monthly chart of totals per business unit. Initialize fills the unit list with the
 * user's active sub-units and the bid result list with sorted, localized enum names. It also hides
 * the chart. LinkButton1_Click reads the selected units, bid result and date range, and loads
 * three MonthlyTotalList instances with the same arguments. Two of them are reduced to distinct
 * units and distinct months to size the chart, and the third is bound to the chart.
 */
using System;
using BeldeRen;
using System.Collections.Generic;


namespace SharedControls
{
    public partial class ProjectReportMonthly : BaseUserControl
    {
        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {
            RadChart1.ChartTitle.TextBlock.Text = GetLocalResourceObject("LabelChartTitle").ToString();
            RadDatePicker1.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            RadDatePicker2.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            RadDatePicker2.Skin = Skin(false, false);
            RadDatePicker1.Skin = Skin(false, false);
            RadDatePicker1.DateInput.EmptyMessage = GetLocalResourceObject("LabelAnyDate").ToString();
            RadDatePicker2.DateInput.EmptyMessage = GetLocalResourceObject("LabelAnyDate").ToString();
        }
        #endregion
        #region Methods
        public void Initialize(ProjectType oProjectType)
        {
            // The bid result list is rebuilt on each call, so calling this again does not add
            // duplicate entries.
            BindProjectStatus();

            User oUser = new User(UserID, "");

            BusinessUnits oUnits = new BusinessUnits(UserID);
            oUnits.LoadAllActiveSubUnits(User.GetUnitID(UserID));
            oUnits.SortField = "Name";
            oUnits.SortOrder = SortOrder.ASC;
            oUnits.Sort();

            ListBox1.Items.Clear();
            ListBox1.DataSource = oUnits;
            ListBox1.DataTextField = "Name";
            ListBox1.DataValueField = "ID";
            ListBox1.DataBind();
            // The "All" entry has value "0" and is selected by default. LinkButton1_Click treats
            // it as a request for every unit.
            ListBox1.Items.Insert(0, new System.Web.UI.WebControls.ListItem(GetLocalResourceObject("LabelAll").ToString(), "0"));
            ListBox1.Items[0].Selected = true;

            // The chart stays hidden until a report is run, and BindRadChart makes it visible
            // again.
            PanelChart.Visible = false;
        }

        private void BindProjectStatus()
        {
            string[] oListPS = Enum.GetNames(typeof(BidResult));
            Array oListPSV = Enum.GetValues(typeof(BidResult));
            this.ddlBidResult.Items.Clear();

            // GetNames and GetValues are read in step by index. Inserting each item at position 0
            // reverses their order, and SortDDL then puts them back into a fixed order.
            for (int i = 0; i <= oListPS.Length - 1; i++)
            {
                this.ddlBidResult.Items.Insert(0, new System.Web.UI.WebControls.ListItem(oListPS[i].ToString(), Convert.ToInt32(oListPSV.GetValue(i)).ToString()));
            }
            SortDDL(ref ddlBidResult);
           
        }
        /// <summary>
        /// Sorts the items by their text and uses FindByText to recover each value. It then
        /// rebuilds the list with the text of each item replaced by the "BasePage" global resource
        /// named after it.
        /// </summary>
        private void SortDDL( ref System.Web.UI.WebControls.DropDownList objDDL)
        {
            System.Collections.ArrayList oListText = new System.Collections.ArrayList();
            System.Collections.ArrayList oListValues = new System.Collections.ArrayList();
            foreach (System.Web.UI.WebControls.ListItem oItem in objDDL.Items)
            {
                oListText.Add(oItem.Text);
            }
            oListText.Sort();
            string sVal;
            foreach (object o in oListText)
            {
                sVal = objDDL.Items.FindByText(o.ToString()).Value;
                oListValues.Add(sVal);
            }

            objDDL.Items.Clear();
            for (int i = 0; i < oListText.Count; i++)
            {
                System.Web.UI.WebControls.ListItem oListItem = new System.Web.UI.WebControls.ListItem (GetGlobalResourceObject ("BasePage", oListText[i].ToString() ).ToString(), oListValues[i].ToString());
                objDDL.Items.Add(oListItem);
            }
        }



        #endregion

     
        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            bool bAllUnits = false;
            string SelectedBus = string.Empty;

            // If "All" is selected, the loop stops and any units already collected are ignored.
            // Otherwise each selected value is added with a trailing comma, for example "3,7,".
            foreach (System.Web.UI.WebControls.ListItem li in ListBox1.Items)
            {
                if (li.Selected == true)
                {
                    if (li.Value == "0")
                    {
                        bAllUnits = true;
                        break;
                    }
                    SelectedBus += li.Value + ",";
                }
            }
            // A date picker left empty gives DateTime.MinValue.
            DateTime fromDate = (RadDatePicker1.SelectedDate == null) ? DateTime.MinValue : RadDatePicker1.SelectedDate.Value;
            DateTime toDate = (RadDatePicker2.SelectedDate == null) ? DateTime.MinValue : RadDatePicker2.SelectedDate.Value;
            
            MonthlyTotalList oUnitSales;
            MonthlyTotalList oMonths;
            MonthlyTotalList oUnits;

            // For all units, the constructors get 1 in place of the comma list.
            if (bAllUnits == true)
            {
                oUnitSales = new MonthlyTotalList(1, Convert.ToInt32(this.ddlBidResult.SelectedValue ), UserID, fromDate, toDate, true);
                oMonths = new MonthlyTotalList(1, Convert.ToInt32(this.ddlBidResult.SelectedValue), UserID, fromDate, toDate, true);
                oUnits = new MonthlyTotalList(1, Convert.ToInt32(this.ddlBidResult.SelectedValue), UserID, fromDate, toDate, true);
            }
            else
            {
                oUnitSales = new MonthlyTotalList(SelectedBus, Convert.ToInt32(this.ddlBidResult.SelectedValue),UserID, fromDate, toDate, true);
                oMonths = new MonthlyTotalList(SelectedBus, Convert.ToInt32(this.ddlBidResult.SelectedValue), UserID, fromDate, toDate, true);
                oUnits = new MonthlyTotalList(SelectedBus, Convert.ToInt32(this.ddlBidResult.SelectedValue), UserID, fromDate, toDate, true);
            }
            // oUnits keeps one entry per unit and oMonths one per month. Their counts set the
            // chart width, while oUnitSales keeps every row for plotting.
            oUnits.FilterDuplicateUnits();
            oMonths.FilterDuplicateMonths();
            if (oUnits.Count > 0 && oMonths.Count > 0)
            {
                // Width is 50 px per unit per month plus 400. For example, 3 units over 4 months
                // gives 1000 px, above 890, and the legend goes at 950, which is 5% in from the
                // right. With 2 units over 2 months the width is 600, so 890 is used. If either
                // count is 0, the width is not changed.
                decimal Multiplicador = oUnits.Count * oMonths.Count * 50 +400;

                if (Multiplicador > 890)
                {
                    RadChart1.Width = System.Web.UI.WebControls.Unit.Pixel((int)Multiplicador);
                    
                    float Left = ((float)(Multiplicador - Multiplicador * 5 / 100));
                    RadChart1.Legend.Appearance.Position.X = Left;
                }
                else
                {
                    RadChart1.Width = System.Web.UI.WebControls.Unit.Pixel(890);
                }
            }

            BindRadChart(oUnitSales);
        }

        private void BindRadChart(MonthlyTotalList oUnitSales)
        {
            // The panel is shown even when there are no rows. Clearing the series first means an
            // empty result shows an empty chart.
            PanelChart.Visible = true;


            this.RadChart1.Series.Clear();
            
            if (oUnitSales.Count  > 0)
            {
                // Rows are grouped into one series per UnitName, with MonthYear as the x labels
                // and Total as the y values.
                this.RadChart1.DataGroupColumn = "UnitName";
               
                this.RadChart1.PlotArea.XAxis.DataLabelsColumn = "MonthYear";
                this.RadChart1.Legend.Appearance.GroupNameFormat = "#VALUE";
                
                RadChart1.DataManager.ValuesYColumns = new string[]{"Total"};
                
               
                RadChart1.PlotArea.XAxis.AutoScale = true;

                this.RadChart1.DataSource = oUnitSales;
                RadChart1.DataBind();
                RadChart1.PlotArea.YAxis.Appearance.CustomFormat  = CurrencyList.GetDefaultCurrencyFormat();
            }

        }

        protected void RadChart1_ItemDataBound(object sender, Telerik.Charting.ChartItemDataBoundEventArgs e)
        {
            // Runs for each bound series: its point labels show Y in the currency format without
            // decimals and are rotated 50 degrees.
            e.ChartSeries.DefaultLabelValue = "#Y{" + CurrencyList.GetDefaultCurrencyFormatNoPoint()  + "}";
            e.ChartSeries.Appearance.LabelAppearance.RotationAngle = -50;
        }

    }
}
