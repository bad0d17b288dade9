/*
 * Builds a monthly sales chart per commodity from the filters the user picks. Initialize fills the
 * bid-result drop-down and the commodity list, whose first entry, "All", has the value "0".
 * Page_Load localizes the date pickers and the chart title. A click on LinkButton1 passes the
 * chosen commodities, bid result and award dates to three separately loaded
 * CommodityMonthlySaleList objects: one is bound to RadChart1, and the other two, once
 * de-duplicated, give the commodity and month counts that size the chart.
 */
namespace SharedControls
{
     using System;
     using BeldeRen;
     using System.Data;
     using System.Web.UI.HtmlControls;

     public partial class CommodityMonthlyReport : BaseUserControl
     {
          /// <summary>
          /// Runs on every request, postbacks included, so both pickers always take their culture,
          /// skin and "any date" placeholder from the current thread culture and the user's skin.
          /// </summary>
          protected void Page_Load(object sender, EventArgs e)
          {
               // Put user code to initialize the page here
               RadChart1.ChartTitle.TextBlock.Text = GetLocalResourceObject("LabelChartTitle").ToString();
               RadDatePicker1.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
               RadDatePicker2.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
               RadDatePicker2.Skin = this.Skin();
               RadDatePicker1.Skin = this.Skin();
               RadDatePicker1.DateInput.EmptyMessage = GetLocalResourceObject("LabelAnyDate").ToString();
               RadDatePicker2.DateInput.EmptyMessage = GetLocalResourceObject("LabelAnyDate").ToString();
          }

          /// <summary>
          /// Must run before the report is requested. It fills ddlBidResult and ListBox1,
          /// preselects the "All" entry and hides the chart panel until LinkButton1_Click shows it
          /// again.
          /// </summary>
          public void Initialize(ProjectType oProjectType)
          {
               BindProjectStatus();
               User oUser = new User(this.UserID, "");
               CommodityList oCommodityList = new CommodityList();
               oCommodityList.SortField = "Name";
               oCommodityList.SortOrder = SortOrder.Ascending;
               oCommodityList.Sort();
               ListBox1.Items.Clear();
               ListBox1.DataSource = oCommodityList;
               ListBox1.DataTextField = "Name"; 
               ListBox1.DataValueField = "ID";
               ListBox1.DataBind();
               // Inserted after DataBind so it stays at the top. Its value "0" is the marker
               // LinkButton1_Click looks for to load every commodity.
               ListBox1.Items.Insert(0, new System.Web.UI.WebControls.ListItem(GetLocalResourceObject("LabelAll").ToString(), "0"));
               ListBox1.Items[0].Selected = true;
               PanelChart.Visible = false;

          }

          /// <summary>
          /// Each item shows a localized BidResult name and holds the enum's integer value as text,
          /// which LinkButton1_Click parses back with Convert.ToInt32.
          /// </summary>
          private void BindProjectStatus()
          {
               string[] EnumNames;
               Array EnumValues;

               EnumNames = Enum.GetNames(typeof(BidResult));
               EnumValues = Enum.GetValues(typeof(BidResult));

               ddlBidResult.Items.Clear();
               for (int i = 0; i <= EnumNames.Length - 1; i++)
               {
                    ddlBidResult.Items.Insert(0, new System.Web.UI.WebControls.ListItem(EnumNames[i], Convert.ToInt32(EnumValues.GetValue(i)).ToString()));
               }
               SortDDL(ref ddlBidResult);
          }

          /// <summary>
          /// Sorts the items by their current text, then rebuilds them, replacing each text with
          /// the BasePage global resource of the same key. Values are matched to texts through
          /// FindByText, so the texts must be distinct. Sorting uses the untranslated names, so the
          /// order shown follows the resource keys, not the translated text.
          /// </summary>
          private void SortDDL(ref System.Web.UI.WebControls.DropDownList objDDL)
          {
               System.Collections.ArrayList oText = new System.Collections.ArrayList();
               System.Collections.ArrayList oValue = new System.Collections.ArrayList();
               foreach (System.Web.UI.WebControls.ListItem li in objDDL.Items)
               {
                    oText.Add(li.Text);
               }
               oText.Sort();
               string str;
               foreach (object obj in oText)
               {
                    // Values are collected here, before the clear below, because after it
                    // FindByText would find no items.
                    str = objDDL.Items.FindByText(obj.ToString()).Value;
                    oValue.Add(str);
               }

               objDDL.Items.Clear();
               
               {
                    for (int i = 0; i < oText.Count; i++)
                    {
                         System.Web.UI.WebControls.ListItem oItem = new System.Web.UI.WebControls.ListItem(GetGlobalResourceObject("BasePage", oText[i].ToString()).ToString(), oValue[i].ToString());
                         objDDL.Items.Add(oItem);
                    }
               }
          }

          /// <summary>
          /// Builds a list of the chosen commodity IDs, each followed by a comma, e.g. "3,7,". If
          /// the "All" entry is selected, the scan stops and the lists load with no ID filter.
          /// </summary>
          protected void LinkButton1_Click(object sender, EventArgs e)
          {
               bool IsSelectedAll = false;
               string CommodityIDs = string.Empty;
               
               foreach (System.Web.UI.WebControls.ListItem li in ListBox1.Items)
               {
                    if (li.Selected)
                    {
                         if (li.Value == "0")
                         {
                              IsSelectedAll = true;
                              break;
                         }
                         else
                         {
                              CommodityIDs += li.Value + ","; 
                         }
                    }
                    
               }

               // An empty picker is passed on as DateTime.MinValue, not null.
               DateTime dAwardDateFrom = RadDatePicker1.SelectedDate == null ? DateTime.MinValue : (System.DateTime)RadDatePicker1.SelectedDate;
               DateTime dAwardDateTo = RadDatePicker2.SelectedDate == null ? System.DateTime.MinValue : (System.DateTime)RadDatePicker2.SelectedDate;
               
               CommodityMonthlySaleList oCommodititySalesTemp;
               CommodityMonthlySaleList oCommodity;
               CommodityMonthlySaleList oMonth;

               if(IsSelectedAll)
               {
                    oCommodititySalesTemp = new CommodityMonthlySaleList(Convert.ToInt32(ddlBidResult.SelectedValue), this.UserID, dAwardDateFrom, dAwardDateTo,false);
                    oCommodititySalesTemp.Load();

                    
                    oCommodity = new CommodityMonthlySaleList(Convert.ToInt32(ddlBidResult.SelectedValue), this.UserID, dAwardDateFrom, dAwardDateTo, false);
                    oCommodity.Load();
                    oMonth = new CommodityMonthlySaleList(Convert.ToInt32(ddlBidResult.SelectedValue), this.UserID, dAwardDateFrom, dAwardDateTo, false);
                    oMonth.Load();
               }
               else
               {
                    oCommodititySalesTemp = new CommodityMonthlySaleList(Convert.ToInt32(ddlBidResult.SelectedValue), this.UserID, dAwardDateFrom, dAwardDateTo, false);
                    oCommodititySalesTemp.Load(CommodityIDs);

                    oCommodity = new CommodityMonthlySaleList(Convert.ToInt32(ddlBidResult.SelectedValue), this.UserID, dAwardDateFrom, dAwardDateTo, false);
                    oCommodity.Load(CommodityIDs);

                    oMonth = new CommodityMonthlySaleList(Convert.ToInt32(ddlBidResult.SelectedValue), this.UserID, dAwardDateFrom, dAwardDateTo, false);
                    oMonth.Load(CommodityIDs);
               }

               // oCommodity and oMonth are separate loads with the same filters, reduced here so
               // that their counts give the number of distinct commodities and distinct months.
               // The unreduced oCommodititySalesTemp is the one that gets charted.
               oCommodity.FilterDuplicateCommmodity();
               oMonth.FilterDuplicateMonths();

               if (oCommodity.Count > 0 && oMonth.Count > 0)
               {
                    // Width grows by 50 pixels per commodity-month pair plus 400, with 890 as the
                    // minimum. Example: 3 commodities over 4 months give 3*4*50+400 = 1000, which
                    // is above 890, so the chart is 1000 pixels wide and the legend sits at X =
                    // 1000 - 5% = 950. Two commodities over 2 months give 600, so 890 is used.
                    decimal ChartWidth = (decimal)(oCommodity.Count * oMonth.Count * 50 + 400);
                    if (ChartWidth > Convert.ToDecimal(890))
                    {
                         RadChart1.Width = System.Web.UI.WebControls.Unit.Pixel(Convert.ToInt32(ChartWidth));
                         float legendWidth = (float)(ChartWidth - ((ChartWidth * Convert.ToDecimal(5)) / Convert.ToDecimal(100)));
                         RadChart1.Legend.Appearance.Position.X = legendWidth;
                    }
                    else
                    {
                         RadChart1.Width = System.Web.UI.WebControls.Unit.Pixel(890);
                    }
               }



               BindRadChart(oCommodititySalesTemp);
          }

          /// <summary>
          /// Shows the panel even when no rows came back. Series are cleared first, so an empty
          /// result leaves a chart with no series rather than the previous one.
          /// </summary>
          private void BindRadChart(CommodityMonthlySaleList oCommoditySales)
          {
               PanelChart.Visible = true;
                // Clears Data
               RadChart1.Series.Clear();

               if (oCommoditySales.Count > 0)
               {
                    // Rows form one series per CommodityName, placed along the X axis by
                    // MonthYear, with Total as the Y value.
                    RadChart1.DataGroupColumn = "CommodityName";
                    RadChart1.PlotArea.XAxis.DataLabelsColumn = "MonthYear";
                    RadChart1.Legend.Appearance.GroupNameFormat = "#VALUE";
                    RadChart1.DataManager.ValuesYColumns = new string[] { "Total" };
                    RadChart1.PlotArea.XAxis.AutoScale = true;


                    RadChart1.DataSource = oCommoditySales;
                    RadChart1.DataBind();
                    RadChart1.PlotArea.YAxis.Appearance.CustomFormat = CurrencyList.GetDefaultCurrencyFormat();
               }
          }

          /// <summary>
          /// Runs for each series during DataBind. Labels show the Y value in the format from
          /// GetDefaultCurrencyFormatNoPoint and are drawn at -50 degrees.
          /// </summary>
          protected void RadChart1_ItemDataBound(object sender, Telerik.Charting.ChartItemDataBoundEventArgs e)
          {
               e.ChartSeries.DefaultLabelValue = "#Y{" + CurrencyList.GetDefaultCurrencyFormatNoPoint() + "}";

               e.ChartSeries.Appearance.LabelAppearance.RotationAngle = -50; 
          }
          
     }

}
