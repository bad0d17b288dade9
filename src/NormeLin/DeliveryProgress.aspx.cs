/*
 * Shows a project's delivery and commissioning status as two pie charts and sets up a print link.
 * On the first, non-postback request that carries a ProjectID query value, Page_Load loads the
 * project and builds the print handler from the project's name and vendor unit name. It then calls
 * BindCompliance and BindNegotiation, and each of them loads the project again, sizes and colours
 * its chart, and hands the chart a status table with a localized title. The repeater handlers
 * write table row tags so that items are laid out two per row. BarChartBinding, together with the
 * RadChart item handlers, fills a bar chart from a table's CHARTITEM column.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Data;
using BeldeRen;
using Telerik.Charting;
using Telerik.Charting.Styles;
using Telerik.Web.UI;
using NormeLin.Controls;
using Unit = System.Web.UI.WebControls.Unit;

namespace NormeLin
{
    public class DeliveryProgress :  App_Data.BasePage
    {
    protected Label LabelvendorReportsHeading;
    protected SharedControls.HelpControl HelpControl1;
    protected HyperLink HlPrint;
    protected System.Web.UI.WebControls.Image Image1;
    protected Label LabelDelivery;
    protected Label LabelCommissioning;
    protected PieChart VendorCompliantPieChart;
    protected PieChart VendorNegotiationPieChart;
    protected HtmlInputHidden hdProjectName;
    protected RadCodeBlock RadCodeBlock1;

    /// <summary>
    /// Handles the Load event of the Page control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Level is assigned before RequireLogin is called, and both run on every request,
        // postbacks included, before any control is touched.
        this.Level = 3;
        this.RequireLogin();

        HelpControl1.Initialize(false);

        // Takes the printer icon from the current theme's img folder, so switching theme swaps the
        // icon without code changes.
        Image1.ImageUrl = string.Format("~/App_Themes/{0}/img/printer.gif", this.Page.Theme);

        if (!IsPostBack)
        {
            // Charts are bound only on the first request and only when ProjectID is present;
            // otherwise both charts stay uninitialized. Convert.ToInt32 throws FormatException for
            // a non-numeric ID.
            if (Request.QueryString["ProjectID"] != null)
            {
                int iProjectID = Convert.ToInt32(Request.QueryString.Get("ProjectID"));
                Project objPRoject = new Project(iProjectID, this.UserID);
                // JavaScriptStringEncode escapes quotes and backslashes so the name and vendor
                // unit name stay inside the single-quoted arguments. The handler returns
                // printreport's result, and a false return cancels the link's navigation.
                HlPrint.Attributes.Add("onclick", string.Format("return printreport('{0}', '{1}');", HttpUtility.JavaScriptStringEncode(objPRoject.Name), HttpUtility.JavaScriptStringEncode(objPRoject.VendorUnitName)));
                BindCompliance(iProjectID);
                BindNegotiation(iProjectID);
            }
        }
    }

    /// <summary>
    /// Charts the project's commissioning status table in VendorNegotiationPieChart under the
    /// localized CommissioningStatus title. It builds its own Project from the ID rather than
    /// reusing the one from Page_Load.
    /// </summary>
    protected void BindNegotiation(int iProjectID)
    {
        Project objProject = new Project(iProjectID, this.UserID);

            VendorNegotiationPieChart.Height = Unit.Pixel(200);
            VendorNegotiationPieChart.Width = Unit.Pixel(450);
            // Main colours are blue, orange, green and red, and each is paired with a lighter
            // shade at the same index in SecondColor; BindCompliance uses the same four pairs in
            // the same order.
            VendorNegotiationPieChart.MainColor = new System.Drawing.Color[] { Color.FromArgb(0, 0, 255), Color.FromArgb(255, 128, 0), Color.Green, Color.FromArgb(255, 0, 0) };
            VendorNegotiationPieChart.SecondColor = new System.Drawing.Color[] { Color.FromArgb(150, 150, 255), Color.FromArgb(255, 224, 192), Color.FromArgb(192, 255, 192), Color.FromArgb(255, 150, 150) };

            // GetLocalResourceObject returns null for a missing key, so ToString would throw if
            // CommissioningStatus is absent from the page's resources.
            VendorNegotiationPieChart.Initialize(Project.GetCommissionStatusTable(objProject, this.UserID), this.GetLocalResourceObject("CommissioningStatus").ToString());
    }

    /// <summary>
    /// Works like BindNegotiation, but charts the delivery status table in VendorCompliantPieChart
    /// under the DeliveryStatus resource title, with the same size and colour scheme so the two
    /// charts match.
    /// </summary>
    protected void BindCompliance(int iProjectID)
    {
        Project objProject = new Project(iProjectID, this.UserID);

            VendorCompliantPieChart.Height = Unit.Pixel(200);
            VendorCompliantPieChart.Width = Unit.Pixel(450);
            VendorCompliantPieChart.MainColor = new System.Drawing.Color[] { Color.FromArgb(0, 0, 255), Color.FromArgb(255, 128, 0), Color.Green, Color.FromArgb(255, 0, 0) };
            VendorCompliantPieChart.SecondColor = new System.Drawing.Color[] { Color.FromArgb(150, 150, 255), Color.FromArgb(255, 224, 192), Color.FromArgb(192, 255, 192), Color.FromArgb(255, 150, 150) };

            VendorCompliantPieChart.Initialize(Project.GetDeliveryStatusTable(objProject, this.UserID), this.GetLocalResourceObject("DeliveryStatus").ToString());

    }

        /// <summary>
        /// Lays repeater items out two per table row by writing markup into lblTR and lblTRClose:
        /// index 0 and every even index open a row, and every odd index closes it. For five items,
        /// 0 opens, 1 closes, 2 opens, 3 closes and 4 opens, so an odd count ends on an opened row.
        /// The item type check skips header, footer and separator items.
        /// </summary>
        protected void Repeater1_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            string s;
            User LoggedInUser = new User(this.UserID, "");
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                PieChart lblVendor = (PieChart)e.Item.FindControl("VendorCompliantPieChart");
                Project objProject = new Project(((UnitProjectLink)e.Item.DataItem).ProjectID, this.UserID);
                s = string.Format("{0}", ((UnitProjectLink)e.Item.DataItem).BusinessName);

                Label lblTR = (Label)e.Item.FindControl("lblTR");
                Label lblTRClose = (Label)e.Item.FindControl("lblTRClose");
                if (e.Item.ItemIndex != 0)
                {
                    if ((e.Item.ItemIndex % 2) != 0)
                    {
                        lblTRClose.Text = "</tr>";
                    }
                    else
                    {
                        lblTR.Text = "<tr>";
                    }
                }
                else
                {
                    lblTR.Text = "<tr>";
                }
            }
        }


        /// <summary>
        /// Uses the same two-per-row layout as Repeater1_ItemDataBound, with lblWritel opening a
        /// row and lblWriteln closing it.
        /// </summary>
        protected void Repeater2_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            string s;
            User LoggedInUser = new User(this.UserID, "");
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                PieChart lblNegotiation = (PieChart)e.Item.FindControl("VendorNegotiationPieChart");
                Project objProject = new Project(((UnitProjectLink)e.Item.DataItem).ProjectID, this.UserID);
                s = string.Format("{0}", ((UnitProjectLink)e.Item.DataItem).BusinessName);

                Label lblWriteln = (Label)e.Item.FindControl("lblWriteln");
                Label lblWritel = (Label)e.Item.FindControl("lblWritel");
                if (e.Item.ItemIndex != 0)
                {
                    if ((e.Item.ItemIndex % 2) != 0)
                    {
                        lblWriteln.Text = "</tr>";
                    }
                    else
                    {
                        lblWritel.Text = "<tr>";
                    }
                }
                else
                {
                    lblWritel.Text = "<tr>";
                }
            }
        }






        /// <summary>
        /// Databinding of BarChart
        /// </summary>
        /// <param name="ds">DataSet</param>
        /// <param name="strHeading">string</param>
        /// <param name="rChart">RadChart</param>
        public void BarChartBinding(DataSet ds, string strHeading, RadChart rChart)
        {
            // Expects ds to hold at least one table with a CHARTITEM column; Tables[0] throws on
            // an empty DataSet.
            rChart.Series.Clear();
            rChart.DataSource = ds.Tables[0].DefaultView;

            // Adds one X-axis label per row, in row order, taken from CHARTITEM, so the labels
            // line up with the bars that DataBind creates from the same rows.
            foreach (DataRow rw in ds.Tables[0].Rows)
            {
                ChartAxisItem axisItem = new ChartAxisItem();
                axisItem.TextBlock.Text = rw["CHARTITEM"].ToString();
                rChart.PlotArea.XAxis.AddItem(axisItem);
            }

            rChart.DataBind();

            // Series[0] exists only after DataBind has built series from the data source. Showing
            // item labels puts each bar's name in the legend, and the ItemDataBound handlers below
            // set that name from CHARTITEM.
            rChart.Series[0].Appearance.LegendDisplayMode = ChartSeriesLegendDisplayMode.ItemLabels;

            // Uses the same palette as the pie charts but in reverse order, red first and blue
            // last.
            Color[] mainColor = new Color[] { Color.FromArgb(255, 0, 0), Color.FromArgb(255, 128, 0), Color.Green, Color.FromArgb(0, 0, 255) };
            Color[] secondColor = new Color[] { Color.FromArgb(255, 150, 150), Color.FromArgb(255, 224, 192), Color.FromArgb(192, 255, 192), Color.FromArgb(150, 150, 255) };

            int series;

                series = 0;
                // Colours cycle by position: with six bars, bars 4 and 5 reuse red and orange,
                // since 4 % 4 = 0 and 5 % 4 = 1.
                foreach (ChartSeriesItem SI in rChart.Series[0].Items)
                {
                    SI.Appearance.FillStyle.MainColor = mainColor[series % mainColor.Length];
                    SI.Appearance.FillStyle.SecondColor = secondColor[series % secondColor.Length];
                    series++;
                }
                rChart.ChartTitle.TextBlock.Text = strHeading;
        }

        /// <summary>
        /// Handlers for ItemDataBound event of RadChart
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">ChartItemDataBoundEventArgs</param>
        protected void RadChart1_ItemDataBound(object sender, ChartItemDataBoundEventArgs e)
        {
            // Names each series item after its row's CHARTITEM value. The cast to DataRowView
            // holds when the chart is bound to a DataView, as BarChartBinding does with
            // DefaultView.
            e.SeriesItem.Name = ((DataRowView)e.DataItem)["CHARTITEM"].ToString();
        }

        /// <summary>
        /// Handlers for ItemDataBound event of RadChart
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">ChartItemDataBoundEventArgs</param>
        protected void RadChart2_ItemDataBound(object sender, ChartItemDataBoundEventArgs e)
        {
            // Applies the same CHARTITEM naming as RadChart1_ItemDataBound, for a second chart.
            e.SeriesItem.Name = ((DataRowView)e.DataItem)["CHARTITEM"].ToString();
        }

        /// <summary>
        /// Bind Vendor Submission Status Report
        /// </summary>
        /// <param name="iProjectID">int</param>
        private void BindVendorSubmissionStatusReport(int iProjectID)
        {
        }

        /// <summary>
        /// Bind Vendor Bid Evaluation Report
        /// </summary>
        /// <param name="iProjectID">int</param>
        private void BindBidEvaluationStatusReport(int iProjectID)
        {
        }

        /// <summary>
        /// BindBidComplianceReport
        /// </summary>
        /// <param name="iProjectID">int</param>
        private void BindBidBidComplianceReport(int iProjectID)
        {
        }
    }
}
