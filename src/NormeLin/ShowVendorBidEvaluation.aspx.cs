/*
 * Builds a project's bid evaluation dashboard from the vendor links loaded for the project and
 * passed through FilterNoBidsAndTPI. On first load it stores the project ID, wires the print link,
 * then fills a compliance pie-chart repeater, a negotiation pie-chart repeater, a summary grid and
 * four bar charts of per-vendor total scores. Each binder loads and filters its own copy of the
 * vendor list, and the item-bound handlers reload project and link records per row. Which grid
 * column is hidden depends on the project's approval status, and the non-compliance link depends
 * on the user's role permission.
 */
using System;
using System.Web;
using NormeLin.Controls;
using BeldeRen;
using System.Data;
using Telerik.Web.UI;

namespace NormeLin
{
    public partial class ShowVendorBidEvaluation: App_Data.BasePage
    {
        #region Page's Events

        /// <summary>
        /// Handles the Page Load event.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Level and the login check run on every request, postbacks included, before any data
            // is touched.
            Level = 3;
            RequireLogin();
			
			// Initialize Help Control
			HelpControl1.Initialize(false);
			
			// The grid skin is set on every request, not only the first.
			RadGrid1.Skin = Skin(false);
			
            if (!Page.IsPostBack)
            {
                // The printer image path follows the folder of the page's current theme.
                imgPrint.ImageUrl = string.Format("~/App_Themes/{0}/img/printer.gif", Page.Theme);

                if (Request.QueryString["ProjectID"] != null)
                {
                    int l_iProjectID = Convert.ToInt32(Request.QueryString["ProjectID"]);
                    // The hidden field keeps the project ID on the page; the grid's non-compliance
                    // link URLs are built from it.
                    ProjectID.Value = l_iProjectID.ToString();
                    
					
					Project l_Project = new Project(l_iProjectID, UserID);
                    // Project name and vendor unit name are JavaScript-string-encoded so quotes or
                    // backslashes in them cannot break the single-quoted arguments of the
                    // printreport call.
                    HlPrint.Attributes.Add("onclick", string.Format("return printreport('{0}', '{1}');",
                        HttpUtility.JavaScriptStringEncode(l_Project.Name), HttpUtility.JavaScriptStringEncode(l_Project.VendorUnitName)));

					// Binding runs only on the first load; on postbacks the repeaters, grid and
					// charts are not rebound here.
					BindCompliance(l_iProjectID);
                    BindNegotiation(l_iProjectID);
                    BindSummary(l_iProjectID);

                    // The four charts differ only in the two flags their binders pass to
                    // GetTotalScoreByVendor: the commercial captions go with a true third
                    // argument, the technical ones with false, and the weighted charts with a true
                    // fourth argument.
                    BarChartBinding(BindScore(l_iProjectID),
                        GetLocalResourceObject("LabelCommercialScore").ToString(), RadChart1);

                    BarChartBinding(BindWeight(l_iProjectID),
                        GetLocalResourceObject("LabelComWeightScore").ToString(), RadChart2);

                    BarChartBinding(BindTScore(l_iProjectID),
                        GetLocalResourceObject("LabelTechScore").ToString(), RadChart3);

                    BarChartBinding(BindTWeight(l_iProjectID),
                        GetLocalResourceObject("LabelTechWeightedScore").ToString(), RadChart4);

                    
                    
                    
                }
            }
        }

        /// <summary>
        /// Loads the filtered vendor links, lets each fill its submission values for its own unit,
        /// sorts them by BusinessName and binds them to the grid, where RadGrid1_ItemDataBound
        /// shapes each row.
        /// </summary>
        private void BindSummary(int iProjectID)
        {
            UnitProjectLinkList l_objLinks = new UnitProjectLinkList(UserID, iProjectID);
            l_objLinks.LoadVendorUnitsByProject();
            l_objLinks.FilterNoBidsAndTPI();

            foreach (UnitProjectLink l_objLink in l_objLinks)
            {
                // Done before binding so every link already carries its submission values when the
                // grid reads it.
                l_objLink.SetSubmissionValueToVariable(UserID, l_objLink.UnitID);
            }

            // Only the grid gets this BusinessName order; the repeaters and chart tables keep the
            // order the list was loaded in.
            l_objLinks.SortField = "BusinessName";
            l_objLinks.Sort();

            RadGrid1.DataSource = l_objLinks;
            RadGrid1.DataBind();

        }

        /// <summary>
        /// Runs once per bound grid item and reloads the project from the query-string ID on every
        /// call to decide which column to hide.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            Project l_Project = new Project(Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
            string l_hideColumnName = string.Empty;
            // For status Dapheduyet the BIDSUBMISSION column is hidden and the shortlist checkbox
            // becomes a read-only display; for any other status the SHORTLIST column is hidden
            // instead.
            if (l_Project.ApprovalStatus == ApprovalStatus.Dapheduyet)
            {
                l_hideColumnName = "BIDSUBMISSION";
                System.Web.UI.WebControls.CheckBox objChkShortList = (System.Web.UI.WebControls.CheckBox)e.Item.FindControl("chkShortList");

                // The null check skips items whose template has no chkShortList.
                if (objChkShortList != null)
                {
                    // The link is reloaded by ID, so the checkbox shows the stored
                    // SubmissionStatus.
                    UnitProjectLink l_objLink = new UnitProjectLink(((UnitProjectLink)e.Item.DataItem).ID, UserID);

                    // Only Shortlisted ticks the box; every other status leaves it clear.
                    if (l_objLink.SubmissionStatus == BidSubmissionStatus.Shortlisted)
                    {
                        objChkShortList.Checked = true;
                    }
                    else
                    {
                        objChkShortList.Checked = false;
                    }

                    // Disabled so the shortlist state is shown but cannot be changed here.
                    objChkShortList.Enabled = false;
                }
            }
            else
            {
                l_hideColumnName = "SHORTLIST";
            }
            // Only data rows carry the non-compliance link.
            if (e.Item.ItemType == GridItemType.Item || e.Item.ItemType == GridItemType.AlternatingItem || e.Item.ItemType == GridItemType.EditItem)
            {
                System.Web.UI.WebControls.HyperLink l_hlVendorViewNonCompliance = (System.Web.UI.WebControls.HyperLink)e.Item.FindControl("btnVendorViewNonCompliance");
                if (l_hlVendorViewNonCompliance != null)
                {
                    UnitProjectLink l_objLink = new UnitProjectLink(((UnitProjectLink)e.Item.DataItem).ID, UserID);

                    // The link is enabled only when the user may view VendorBidSubmission for this
                    // project; otherwise no target URL is set.
                    l_hlVendorViewNonCompliance.Enabled = RoleManager.IsEnable(UserID, l_Project.ID, Function.VendorBidSubmission, Permisson.CanView);
                    if (l_hlVendorViewNonCompliance.Enabled)
                    {
                        // The URL passes the project ID from the hidden field and the vendor's
                        // UnitID.
                        l_hlVendorViewNonCompliance.NavigateUrl = "ShowNonCompliantDocument.aspx?projectid=" + ProjectID.Value + "&VendorID=" +
                            l_objLink.UnitID.ToString();
                    }
                }
            }
            // Hides the first column whose UniqueName matches and stops; repeating this for every
            // item leaves the same single column hidden.
            foreach (GridColumn column in RadGrid1.Columns)
            {
                if (column.UniqueName == l_hideColumnName)
                {
                    column.Visible = false;
                    break;
                }
            }
        }
        /// <summary>
        /// Feeds the filtered vendor links to the negotiation repeater; Repeater2_ItemDataBound
        /// draws one pie chart per link.
        /// </summary>
        protected void BindNegotiation(int iProjectID)
        {            
            Project l_Project = new Project(iProjectID, UserID);
            UnitProjectLinkList l_objLinks = new UnitProjectLinkList(UserID, l_Project.ID);
            l_objLinks.LoadVendorUnitsByProject();
            l_objLinks.FilterNoBidsAndTPI();
            Repeater2.DataSource = l_objLinks;
            Repeater2.DataBind();
        }
        
        /// <summary>
        /// Feeds the filtered vendor links to the compliance repeater; Repeater1_ItemDataBound
        /// draws one pie chart per link.
        /// </summary>
        protected void BindCompliance(int iProjectID)
        {
            Project l_Project = new Project(iProjectID, UserID);
            UnitProjectLinkList l_objLinks = new UnitProjectLinkList(UserID, l_Project.ID);
            l_objLinks.LoadVendorUnitsByProject();
            l_objLinks.FilterNoBidsAndTPI();
            Repeater1.DataSource = l_objLinks;
            Repeater1.DataBind();
        }
        /// <summary>
        /// Returns a one-table DataSet for BarChartBinding with one row per filtered vendor link:
        /// CHARTITEM holds the business unit name, CHARTVALUE the total score with both flags true;
        /// a project with no links gives an empty table.
        /// </summary>
        protected DataSet BindWeight(int iProjectID)
        {
            DataSet objDataSet = new DataSet();
            objDataSet.Tables.Add(new DataTable());
            User l_cUser = new User(UserID, "");

            UnitProjectLinkList l_objLinks = new UnitProjectLinkList(UserID, iProjectID);
            l_objLinks.LoadVendorUnitsByProject();
            l_objLinks.FilterNoBidsAndTPI();
            DataColumn objDataColumn1 = new DataColumn();
            objDataColumn1.DataType = System.Type.GetType("System.String");
            objDataColumn1.ColumnName = "CHARTITEM";
            objDataSet.Tables[0].Columns.Add(objDataColumn1);

            DataColumn objDataColumn2 = new DataColumn();
            // CHARTVALUE is typed Int32, so the double score is held as a whole number.
            objDataColumn2.DataType = System.Type.GetType("System.Int32");
            objDataColumn2.ColumnName = "CHARTVALUE";
            objDataSet.Tables[0].Columns.Add(objDataColumn2);

            for (int i = 0; i < l_objLinks.Count; i++)
            {
                DataRow objRow = objDataSet.Tables[0].NewRow();
                // Each row loads its own BusinessUnit to get the vendor name.
                objRow["CHARTITEM"] = new BusinessUnit(l_objLinks[i].UnitID, "").Name;
                objRow["CHARTVALUE"] = Convert.ToDouble(Project.GetTotalScoreByVendor(iProjectID, l_objLinks[i].UnitID, true, true));

                objDataSet.Tables[0].Rows.Add(objRow);
            }
            return objDataSet;
        }
        /// <summary>
        /// Same table shape as BindWeight, with the third flag false, for the technical weighted
        /// score chart.
        /// </summary>
        protected DataSet BindTWeight(int iProjectID)
        {
            DataSet objDataSet = new DataSet();
            objDataSet.Tables.Add(new DataTable());
            User l_cUser = new User(UserID, "");

            UnitProjectLinkList l_objLinks = new UnitProjectLinkList(UserID, iProjectID);
            l_objLinks.LoadVendorUnitsByProject();
            l_objLinks.FilterNoBidsAndTPI();
            DataColumn objDataColumn1 = new DataColumn();
            objDataColumn1.DataType = System.Type.GetType("System.String");
            objDataColumn1.ColumnName = "CHARTITEM";
            objDataSet.Tables[0].Columns.Add(objDataColumn1);

            DataColumn objDataColumn2 = new DataColumn();
            objDataColumn2.DataType = System.Type.GetType("System.Int32");
            objDataColumn2.ColumnName = "CHARTVALUE";
            objDataSet.Tables[0].Columns.Add(objDataColumn2);


            for (int i = 0; i < l_objLinks.Count; i++)
            {
                DataRow objRow = objDataSet.Tables[0].NewRow();
                objRow["CHARTITEM"] = new BusinessUnit(l_objLinks[i].UnitID, "").Name;
                objRow["CHARTVALUE"] = Convert.ToDouble(Project.GetTotalScoreByVendor(iProjectID, l_objLinks[i].UnitID, false, true));

                objDataSet.Tables[0].Rows.Add(objRow);
            }
            return objDataSet;
        }
        /// <summary>
        /// Same table shape, with flags true and false, for the commercial score chart.
        /// </summary>
        protected DataSet BindScore(int iProjectID)
        {
            DataSet objDataSet = new DataSet();
            objDataSet.Tables.Add(new DataTable());
            User l_cUser = new User(UserID, "");

            UnitProjectLinkList l_objLinks = new UnitProjectLinkList(UserID, iProjectID);
            l_objLinks.LoadVendorUnitsByProject();
            l_objLinks.FilterNoBidsAndTPI();
            DataColumn objDataColumn1 = new DataColumn();
            objDataColumn1.DataType = System.Type.GetType("System.String");
            objDataColumn1.ColumnName = "CHARTITEM";
            objDataSet.Tables[0].Columns.Add(objDataColumn1);

            DataColumn objDataColumn2 = new DataColumn();
            objDataColumn2.DataType = System.Type.GetType("System.Int32");
            objDataColumn2.ColumnName = "CHARTVALUE";
            objDataSet.Tables[0].Columns.Add(objDataColumn2);

            for (int i = 0; i < l_objLinks.Count; i++)
            {
                DataRow objRow = objDataSet.Tables[0].NewRow();
                objRow["CHARTITEM"] = new BusinessUnit(l_objLinks[i].UnitID, "").Name;
                objRow["CHARTVALUE"] = Convert.ToDouble(Project.GetTotalScoreByVendor(iProjectID, l_objLinks[i].UnitID, true, false));

                objDataSet.Tables[0].Rows.Add(objRow);
            }
            return objDataSet;
        }

        /// <summary>
        /// Same table shape with both flags false, for the technical score chart.
        /// </summary>
        protected DataSet BindTScore(int iProjectID)
        {
            DataSet objDataSet = new DataSet();
            objDataSet.Tables.Add(new DataTable());
            User l_cUser = new User(UserID, "");

            UnitProjectLinkList l_objLinks = new UnitProjectLinkList(UserID, iProjectID);
            l_objLinks.LoadVendorUnitsByProject();
            l_objLinks.FilterNoBidsAndTPI();
            DataColumn objDataColumn1 = new DataColumn();
            objDataColumn1.DataType = System.Type.GetType("System.String");
            objDataColumn1.ColumnName = "CHARTITEM";
            objDataSet.Tables[0].Columns.Add(objDataColumn1);

            DataColumn objDataColumn2 = new DataColumn();
            objDataColumn2.DataType = System.Type.GetType("System.Int32");
            objDataColumn2.ColumnName = "CHARTVALUE";
            objDataSet.Tables[0].Columns.Add(objDataColumn2);


            for (int i = 0; i < l_objLinks.Count; i++)
            {
                DataRow objRow = objDataSet.Tables[0].NewRow();
                objRow["CHARTITEM"] = new BusinessUnit(l_objLinks[i].UnitID, "").Name;
                objRow["CHARTVALUE"] = Convert.ToDouble(Project.GetTotalScoreByVendor(iProjectID, l_objLinks[i].UnitID, false, false));

                objDataSet.Tables[0].Rows.Add(objRow);
            }
            return objDataSet;
        }

        /// <summary>
        /// Draws one compliance pie chart per vendor link and lays the charts out two per table
        /// row.
        /// </summary>
        protected void Repeater1_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            User l_cUser = new User(UserID, "");
            if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item ||
                e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem ||
                e.Item.ItemType == System.Web.UI.WebControls.ListItemType.SelectedItem)
            {
                PieChart pie = (PieChart)e.Item.FindControl("VendorCompliantPieChart");
                Project l_Project = new Project(((UnitProjectLink)e.Item.DataItem).ProjectID, UserID);
                string Heading = string.Format("{0}", ((UnitProjectLink)e.Item.DataItem).BusinessName);
                pie.Height = System.Web.UI.WebControls.Unit.Pixel(200);
                pie.Width = System.Web.UI.WebControls.Unit.Pixel(450);
                // Four main colours paired by position with four lighter second colours.
                pie.MainColor = new System.Drawing.Color[] {System.Drawing.Color.Green, System.Drawing.Color.FromArgb(255, 0, 0), System.Drawing.Color.FromArgb(255, 128, 0), System.Drawing.Color.FromArgb(0, 0, 255)};
                pie.SecondColor = new System.Drawing.Color[] {System.Drawing.Color.FromArgb(192, 255, 192), System.Drawing.Color.FromArgb(255, 150, 150), System.Drawing.Color.FromArgb(255, 224, 192), System.Drawing.Color.FromArgb(150, 150, 255)};
                // Chart data is the non-compliance table for this vendor link, built from the
                // link's project with the flag set to true.
                pie.Initialize(Project.GetNonCompliantDataTable(l_Project, UserID, true, ((UnitProjectLink)e.Item.DataItem).ID), Heading);
                System.Web.UI.WebControls.Label Label1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lblTR");
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lblTRClose");
                // Raw <tr> and </tr> text in template labels groups charts into rows: index 0
                // opens a row, odd indexes close it and later even indexes open the next, so
                // indexes 0 and 1 share a row, 2 and 3 the next.
                if (e.Item.ItemIndex != 0)
                {
                    if (e.Item.ItemIndex % 2 != 0)
                    {
                        Label2.Text = "</tr>";
                    }
                    else
                    {
                        Label1.Text = "<tr>";
                    }
                }
                else
                {
                    Label1.Text = "<tr>";                
                }
            }
            
        }
        /// <summary>
        /// Same two-per-row layout as Repeater1_ItemDataBound for negotiation charts, with data
        /// from GetVendorNegotiationStatus for the link's unit; here lblWritel carries the opening
        /// tag and lblWriteln the closing one.
        /// </summary>
        protected void Repeater2_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
             User l_cUser = new User(UserID, "");
            if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item ||
                e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem ||
                e.Item.ItemType == System.Web.UI.WebControls.ListItemType.SelectedItem)
            {
                PieChart pie = (PieChart)e.Item.FindControl("VendorNegotiationPieChart");
                Project l_Project = new Project(((UnitProjectLink)e.Item.DataItem).ProjectID, UserID);
                string Heading = string.Format("{0}", ((UnitProjectLink)e.Item.DataItem).BusinessName);
                pie.Height = System.Web.UI.WebControls.Unit.Pixel(200);
                pie.Width = System.Web.UI.WebControls.Unit.Pixel(450);
                // This colour order starts at red, unlike the compliance charts, which start at
                // green.
                pie.MainColor = new System.Drawing.Color[] {System.Drawing.Color.FromArgb(255, 0, 0), System.Drawing.Color.FromArgb(255, 128, 0), System.Drawing.Color.Green, System.Drawing.Color.FromArgb(0, 0, 255)};
                pie.SecondColor = new System.Drawing.Color[] {System.Drawing.Color.FromArgb(255, 150, 150), System.Drawing.Color.FromArgb(255, 224, 192), System.Drawing.Color.FromArgb(192, 255, 192), System.Drawing.Color.FromArgb(150, 150, 255)};
                pie.Initialize(Project.GetVendorNegotiationStatus(l_Project.ID, UserID, ((UnitProjectLink)e.Item.DataItem).UnitID), Heading);
                System.Web.UI.WebControls.Label Label1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lblWriteln");
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lblWritel");
                if (e.Item.ItemIndex != 0)
                {
                    if (e.Item.ItemIndex % 2 != 0)
                    {
                        Label1.Text = "</tr>";
                    }
                    else
                    {
                        Label2.Text = "<tr>";
                    }
                }
                else
                {

                    
                    Label2.Text = "<tr>";                
                }
            }
           

            
        }
        /// <summary>
        /// Plots a CHARTITEM/CHARTVALUE table as one bar series: each row adds an X-axis label with
        /// the vendor name, data binding creates the bars, then each bar gets a colour pair and the
        /// chart gets its title.
        /// </summary>
        public void BarChartBinding(DataSet ds, string strHeading, Telerik.Web.UI.RadChart rChart)
        {
            // Clearing first stops series from an earlier binding from mixing with the new one.
            rChart.Series.Clear();
            // Axis labels are added by walking the table rows, in the same order the view feeds
            // the bars.
            rChart.DataSource = ds.Tables[0].DefaultView;
            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {
                Telerik.Charting.ChartAxisItem ChartAxisItem = new Telerik.Charting.ChartAxisItem();
                ChartAxisItem.TextBlock.Text = dr["CHARTITEM"].ToString();
                rChart.PlotArea.XAxis.AddItem(ChartAxisItem);


            }

            rChart.DataBind();
            // The series was cleared above, so Series[0] exists only after DataBind; this and the
            // colouring below must follow it. ItemLabels gives one legend entry per bar.
            rChart.Series[0].Appearance.LegendDisplayMode = Telerik.Charting.ChartSeriesLegendDisplayMode.ItemLabels;


            // Same colour order as the negotiation pie charts.
            System.Drawing.Color[] mainColorsCollection = new System.Drawing.Color[] {
            System.Drawing.Color.FromArgb(255, 0, 0), System.Drawing.Color.FromArgb(255, 128, 0), 
            System.Drawing.Color.Green, System.Drawing.Color.FromArgb(0, 0, 255)};
            System.Drawing.Color[] secondColorsCollection = new System.Drawing.Color[] {
            System.Drawing.Color.FromArgb(255, 150, 150), System.Drawing.Color.FromArgb(255, 224, 192), 
            System.Drawing.Color.FromArgb(192, 255, 192), System.Drawing.Color.FromArgb(150, 150, 255)};
            // Colours cycle by index modulo four, so the fifth bar, index 4, reuses the first
            // pair.
            int colorIndex = 0;            
            foreach (Telerik.Charting.ChartSeriesItem item in rChart.Series[0].Items)
            {
                item.Appearance.FillStyle.MainColor = mainColorsCollection[colorIndex % mainColorsCollection.Length];
                item.Appearance.FillStyle.SecondColor = secondColorsCollection[colorIndex % secondColorsCollection.Length];
                colorIndex++;
            }
            rChart.ChartTitle.TextBlock.Text = strHeading;
        }

        /// <summary>
        /// Names each bar after its row's CHARTITEM so the item-label legend shows vendor names,
        /// and gives the series labels a solid near-white fill at distance 2.
        /// </summary>
        protected void RadChart1_ItemDataBound(object sender, Telerik.Charting.ChartItemDataBoundEventArgs e)
        {
            
                e.SeriesItem.Name = ((System.Data.DataRowView)e.DataItem)["CHARTITEM"].ToString();
                e.ChartSeries.Appearance.LabelAppearance.FillStyle.FillType = Telerik.Charting.Styles.FillType.Solid;
                e.ChartSeries.Appearance.LabelAppearance.FillStyle.MainColor = System.Drawing.Color.FromArgb(249, 250, 251);
                e.ChartSeries.Appearance.LabelAppearance.Distance = 2;
           
        }


        /// <summary>
        /// Same bar naming and label styling as RadChart1_ItemDataBound, for the chart wired to
        /// this handler.
        /// </summary>
        protected void RadChart2_ItemDataBound(object sender, Telerik.Charting.ChartItemDataBoundEventArgs e)
        {
            e.SeriesItem.Name = ((System.Data.DataRowView)e.DataItem)["CHARTITEM"].ToString();
            e.ChartSeries.Appearance.LabelAppearance.FillStyle.FillType = Telerik.Charting.Styles.FillType.Solid;
            e.ChartSeries.Appearance.LabelAppearance.FillStyle.MainColor = System.Drawing.Color.FromArgb(249, 250, 251);
            e.ChartSeries.Appearance.LabelAppearance.Distance = 2;
        }
        #endregion

        #region Grid

        /// <summary>
        /// Handles the SortCommand event of the grid
        /// </summary>
        protected void RadGrid1_SortCommand(object source, GridSortCommandEventArgs e)
        {

        }

        #endregion        

        protected void btnShowScoreDetail_Click(object sender, EventArgs e)
        {
            // The project ID is passed on from the current query string as received.
            Response.Redirect("ShowScoreDetailPage.aspx?ProjectID=" + Request.QueryString["ProjectID"]);
        }

        protected void RadChart2_Click(object sender, Telerik.Charting.ChartClickEventArgs args)
        {

        }
    }
}
