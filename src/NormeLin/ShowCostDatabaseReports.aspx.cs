/*
 * Builds the cost database report. A location list drives an equipment list, and choosing one
 * piece of equipment shows a minimum and maximum parameter filter. Clicking the report link saves
 * CDBFilter1, shows the chart panel, and binds both the chart and the job grid from the provider;
 * when equipment index 0 is chosen, it uses the location-wide Complete queries. Chart1_DataBound
 * adds power trend lines, and the grid's events load per-job attachments and detail tables.
 * Changing either list hides the chart until the report is requested again.
 */
using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using System.Web.UI.DataVisualization.Charting;
using BeldeRen;
using BeldeRen.Utils;
using BeldeRen.DataProvider;
using NormeLin.App_Data;



namespace NormeLin
{
	public partial class ShowCostDatabaseReports : BasePage
	{



		/// <summary>
		/// Page_Load event function.
		/// </summary>
		/// <param name="sender">System object</param>
		/// <param name="e">EventArgs</param>
		protected void Page_Load(object sender, EventArgs e)
		{
			// The skin is set on every request, not only on first load.
			RadGridJobSummary.Skin = Skin(false, false);
			RequireLogin();
			this.Level = 1;

			if (!this.Page.IsPostBack)
			{
				Image1.ImageUrl = String.Format("~/App_Themes/{0}/img/printer.gif", this.Page.Theme);
				HlPrint.Attributes.Add("onclick", "return printreport();");

				CDBFilter1.Initialize();
				// The chart stays hidden until LinkButtonShoReport_Click shows it.
				PanelChart.Visible = false;

				BindLocation();
			}
		}

		/// <summary>
		/// Parses with the invariant culture and NumberStyles.Float, which allows a sign, a dot
		/// decimal and an exponent but no thousands separator, so only an invariant number string
		/// is placed in the filter text. Examples: "12.5" returns "12.5", while "1,5" and "abc"
		/// fail to parse and return "0".
		/// </summary>
		private static String ToSqlNumber(String text)
		{
			double value;
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				return value.ToString(CultureInfo.InvariantCulture);
			}
			return "0";
		}

		private void BindJobSummary()
		{

			// Columns 4 and 6 take their headers from resource format strings filled with the
			// selected equipment's parameter name; column 6 also gets a line break and an EUR/
			// unit after the ratio text.
			RadGridJobSummary.MasterTableView.Columns[4].HeaderText = String.Format(GetStringFromResource("Capacity"), Equipment.GetParameter(Convert.ToInt32(DropDownListEquipment.SelectedValue)));
			RadGridJobSummary.MasterTableView.Columns[6].HeaderText = String.Format(GetStringFromResource("PriceRatio") + "<br> (EUR/{0})", Equipment.GetParameter(Convert.ToInt32(DropDownListEquipment.SelectedValue)));

			String Filter = "";

            // Min and max bounds apply only when a specific equipment item is chosen. The check is
            // textual, so only the exact text "0" skips a bound. With Min 10 and Max 50, the
            // filter becomes " AND CDB_JOB_EQUIPMENT.PARAMETER_VALUE >= 10  AND
            // CDB_JOB_EQUIPMENT.PARAMETER_VALUE <= 50 ".
            if (DropDownListEquipment.SelectedIndex > 0)
            {
                if (TextBoxMin.Text != "0")
                {
                    Filter += String.Format(" AND CDB_JOB_EQUIPMENT.PARAMETER_VALUE >= {0} ", ToSqlNumber(TextBoxMin.Text));
                }

                if (TextBoxMax.Text != "0")
                {
                    Filter += String.Format(" AND CDB_JOB_EQUIPMENT.PARAMETER_VALUE <= {0} ", ToSqlNumber(TextBoxMax.Text));
                }
            }

            BeldeRen.DataProvider.DataSet ds = null;

		    // Index 0 is the Complete entry, so the query spans all equipment of the chosen
		    // location instead of one equipment ID.
		    if (DropDownListEquipment.SelectedIndex > 0)
		    {
		        ds = Provider.GetJoblist(Convert.ToInt32(DropDownListEquipment.SelectedValue), CDBFilter1.Filter,
		                                 Filter);
		    }
		    else
		    {
		        ds = Provider.GetJoblistComplete(Convert.ToInt32(DropDownListLocation.SelectedValue), CDBFilter1.Filter,
		                                         Filter);
		    }

		    RadGridJobSummary.DataSource = ds.Jobs.DefaultView;
            RadGridJobSummary.DataBind();


		}


		private void BindChart()
		{
			String Filter = "";
            // Builds the same parameter filter as BindJobSummary; the two must agree so that the
            // chart and the grid cover the same jobs.
            if (DropDownListEquipment.SelectedIndex > 0)
            {
                if (TextBoxMin.Text != "0")
                {
                    Filter += String.Format(" AND CDB_JOB_EQUIPMENT.PARAMETER_VALUE >= {0} ", ToSqlNumber(TextBoxMin.Text));
                }

                if (TextBoxMax.Text != "0")
                {
                    Filter += String.Format(" AND CDB_JOB_EQUIPMENT.PARAMETER_VALUE <= {0} ", ToSqlNumber(TextBoxMax.Text));
                }
            }
         

            BeldeRen.DataProvider.DataSet ds = null; 

         if (DropDownListEquipment.SelectedIndex >0)
            {
               ds = Provider.GetChartData(Convert.ToInt32(DropDownListEquipment.SelectedValue), CDBFilter1.Filter, Filter);
            }
         else
            {
               ds = Provider.GetChartDataComplete(Convert.ToInt32(DropDownListLocation.SelectedValue), CDBFilter1.Filter, Filter);
            }


			// Series 2 and 3 hold the trend points that Chart1_DataBound computes, so they are
			// emptied before the rebind adds new ones.
			Chart1.Series[2].Points.Clear();
			Chart1.Series[3].Points.Clear();
			Chart1.DataSource = ds.Chart.DefaultView;
			Chart1.DataBind();

            // The title uses the selected equipment text, which is the Complete entry when no
            // specific item is chosen.
            Chart1.Titles[0].Text = DropDownListEquipment.SelectedItem.Text;
         Chart1.ChartAreas[0].AxisY.Title = GetStringFromResource("CapitalCost");
			Chart1.ChartAreas[0].AxisX.Title = String.Format(GetStringFromResource("CapacityNet"), Equipment.GetParameter(Convert.ToInt32(DropDownListEquipment.SelectedValue)));
			Chart1.ChartAreas[0].AxisY2.Title = String.Format(GetStringFromResource("TrendNet"), Equipment.GetParameter(Convert.ToInt32(DropDownListEquipment.SelectedValue)));

			
		}




		private void BindLocation()
		{
			LocationList Locations = new LocationList(true);
			DropDownListLocation.DataSource = Locations;
			DropDownListLocation.DataTextField = "Name";
			DropDownListLocation.DataValueField = "ID";

			DropDownListLocation.DataBind();
			// A placeholder with value "0" at index 0, so SelectedIndex > 0 elsewhere means a real
			// location was picked.
			DropDownListLocation.Items.Insert(0, new ListItem("--- " + GetStringFromResource("SelectCategoryLocation") + " ---", "0"));
			// On first load the placeholder is selected, so the equipment row starts hidden.
			BindEquipmentItem();
		}

		private void BindEquipmentItem()
		{
			// The filter row and the report link start hidden. The link reappears once a location
			// is chosen, and the filter row only once a specific equipment item is chosen.
			RowParameterFilter.Visible = false;
			LinkButtonShoReport.Visible = false;
			
			DropDownListEquipment.Items.Clear();
			if (DropDownListLocation.SelectedIndex > 0)
			{
				RowEquipment.Visible = true;
				CostEquipmentList equipment = new CostEquipmentList(Convert.ToInt32(DropDownListLocation.SelectedValue), true);
				DropDownListEquipment.DataSource = equipment;
				DropDownListEquipment.DataTextField = "Name";
				DropDownListEquipment.DataValueField = "ID";
				DropDownListEquipment.DataBind();
            // The Complete entry at index 0, with value "0", stands for all equipment of the
            // location, and the report link is offered for it too.
            DropDownListEquipment.Items.Insert(0, new ListItem(GetStringFromResource("Complete"), "0"));
				LinkButtonShoReport.Visible = true;
			}
			else
			{
				RowEquipment.Visible = false;	
			}
		}



		/// <summary>
		/// DropDownListLocation_SelectedIndexChanged event function.
		/// </summary>
		/// <param name="sender">System object</param>
		/// <param name="e">EventArgs</param>
		protected void DropDownListLocation_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Hidden because the displayed report no longer matches the selection.
			PanelChart.Visible = false;
			BindEquipmentItem();
		}



		/// <summary>
		/// DropDownListEquipment_SelectedIndexChanged event function.
		/// </summary>
		/// <param name="sender">System object</param>
		/// <param name="e">EventArgs</param>
		protected void DropDownListEquipment_SelectedIndexChanged(object sender, EventArgs e)
		{
			PanelChart.Visible = false;
			LinkButtonShoReport.Visible = true;
			// The min and max inputs appear only for a specific item, the same condition under
			// which BindJobSummary and BindChart apply them.
			if (DropDownListEquipment.SelectedIndex > 0)
			{
				RowParameterFilter.Visible = true;
				Param.Text = JobEquipment.GetParameter(Convert.ToInt32(DropDownListEquipment.SelectedValue));
			}
			else
			{
				RowParameterFilter.Visible = false;
			}
		}



		/// <summary>
		/// LinkButtonShoReport_Click event function.
		/// </summary>
		/// <param name="sender">System object</param>
		/// <param name="e">EventArgs</param>
		protected void LinkButtonShoReport_Click(object sender, EventArgs e)
		{
			// Saved before the binds, which both read CDBFilter1.Filter.
			CDBFilter1.SaveFilter();
			PanelChart.Visible = true;
			BindChart();
		    BindJobSummary();
		}



		protected void Chart1_DataBound(object sender, EventArgs e)
		{
			try
			{
				// Fits a power regression of series 0 into series 2 and of series 1 into series 3.
				// The parameters select regression type Power, a forecast period of 0 (no
				// extrapolation beyond the data), and no error bands. Any exception is swallowed,
				// leaving the trend series empty rather than failing the page.
				Chart1.DataManipulator.FinancialFormula(FinancialFormula.Forecasting, "Power,0,false,false", Chart1.Series[0], Chart1.Series[2]);
				Chart1.DataManipulator.FinancialFormula(FinancialFormula.Forecasting, "Power,0,false,false", Chart1.Series[1], Chart1.Series[3]);
			}
			catch
			{ }
		}




      protected void RadGridJobSummary_ItemDataBound(object sender, GridItemEventArgs e)
      {
         // Only data rows carry the AttachmentList repeater; header, footer and other items are
         // skipped.
         if (e.Item.ItemType == GridItemType.AlternatingItem || e.Item.ItemType == GridItemType.Item || e.Item.ItemType == GridItemType.EditItem)
         {
            Repeater AttachmentList = (Repeater)e.Item.FindControl("AttachmentList");

            if (AttachmentList != null)
            {
                // Each row loads its Job with the current UserID and binds that job's attachments,
                // one lookup per row.
                int JOBID = Convert.ToInt32(DataBinder.Eval(e.Item.DataItem, "JOBID")); 
                Job sj = new Job(JOBID, UserID);
               AttachmentList.DataSource = new Attachments(sj, true);
               AttachmentList.DataBind();
            }
         }
      }


      protected void RadGridJobSummary_DetailTableDataBind(object source, GridDetailTableDataBindEventArgs e)
      {
         GridDataItem dataItem = (GridDataItem)e.DetailTableView.ParentItem;
         // Detail tables are left unbound while the parent row is in edit mode.
         if (!dataItem.Edit)
         {
            switch (e.DetailTableView.Name)
            {
               case "Detail":
                  {
                     // The ID data key is unboxed directly to int, so it must be stored as an int.
                     int JobID = (int)((GridEditableItem)e.DetailTableView.ParentItem).GetDataKeyValue("ID");
                     EquipmentItemList JobItems = new EquipmentItemList(true, JobID);
                     e.DetailTableView.DataSource = JobItems;
                     break;
                  }

               case "Equipment":
                  {
                     // When a specific equipment item is chosen, only that equipment's entries for
                     // the job are listed; otherwise all equipment of the job is listed.
                     if (DropDownListEquipment.SelectedIndex>0)
                     {
                     
                        JobEquipmentList JobItems = new JobEquipmentList(true, Convert.ToInt32(((GridEditableItem)e.DetailTableView.ParentItem).GetDataKeyValue("ID")), Convert.ToInt32(DropDownListEquipment.SelectedValue));
                        e.DetailTableView.DataSource = JobItems;
                        break;
                     }
                     else
                     {
                        JobEquipmentList JobItems = new JobEquipmentList(true, Convert.ToInt32(((GridEditableItem)e.DetailTableView.ParentItem).GetDataKeyValue("ID")));
                        e.DetailTableView.DataSource = JobItems;

                     }
					 
					 break;
                  }

            }
         }
      }

		protected void RadGridJobSummary_PageIndexChanged(object source, GridPageChangedEventArgs e)
		{
			// The grid is bound by an explicit DataBind, so changing pages queries again with the
			// current list, textbox and filter values.
			BindJobSummary();
		}

	}
}
