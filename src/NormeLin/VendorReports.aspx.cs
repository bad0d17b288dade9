/*
 * Shows a vendor report book for the project named in the ProjectID query string. While that
 * project is open and allows pricing comparison during bidding, the page also shows a countdown to
 * the project's close date. Nothing is loaded on postbacks or when ProjectID is missing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using NormeLin.Reports;


namespace NormeLin
{
	public class VendorReports : App_Data.BasePage
	{
		#region Protected Controls
		protected System.Web.UI.WebControls.Label LabelvendorReportsHeading;
		protected NormeLin.Controls.CountDownTimer CountDownTimer1;
		protected Telerik.ReportViewer.WebForms.ReportViewer ReportViewer1;
		#endregion

		#region Page Methods
		protected void Page_Load(object sender, System.EventArgs e)
		{
			this.Level = Convert.ToInt32(Security.PageLevelsEnum.AccessIfFunctionIsEnabled);
			this.RequireLogin();
			// Convert.ToInt32 throws a FormatException when ProjectID is not numeric; the same
			// conversion is repeated for each lookup below.
			if(!this.Page.IsPostBack && Request.QueryString["ProjectID"] != null)
			{
				ReportViewer1.Report = new VendorReportBook(Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);

				if (BeldeRen.Project.GetApprovalStatus(Convert.ToInt32(Request.QueryString["ProjectID"])) == BeldeRen.ApprovalStatus.Open &&
					BeldeRen.Project.GetOptionShowPricingComparisonAndHistoryDuringBidding(Convert.ToInt32(Request.QueryString["ProjectID"])))
				{
					DateTime serverDateTime = BeldeRen.Project.GetCloseDate(Convert.ToInt32(Request.QueryString["ProjectID"]));
					long ticks;
					// MinValue, in year 1, plus 1969 years gives the start of year 1970, and seven
					// hours are then added. Dividing the tick difference by 10,000 turns
					// 100-nanosecond ticks into milliseconds, so a close date exactly one day
					// after that base gives 86400000.
					DateTime utcDateTimeToCompare = DateTime.MinValue.AddYears(1969);
					ticks = utcDateTimeToCompare.AddHours(7).Ticks;

					// The timer receives the localized label text followed by a space, and the
					// millisecond count as a string.
					CountDownTimer1.Initialize(this.GetLocalResourceObject("LabelBiddingWillClose").ToString() + " ",
						((serverDateTime.Ticks - ticks) / Convert.ToInt64(10000)).ToString());
				}
			}
		}
        #endregion
	}
}
