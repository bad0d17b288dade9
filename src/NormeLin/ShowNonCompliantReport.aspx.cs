/*
 * Renders the non-compliance report for a project, optionally narrowed to one vendor, in the
 * report viewer. The report is built and translated on every request, postbacks included.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace NormeLin
{
    public partial class ShowNonCompliantReport : NormeLin.App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();

            // A missing projectid converts to 0. VendorID also defaults to 0 when absent.
            int projectID = Convert.ToInt32(Request.QueryString["projectid"]);
            int vendorID =0;
            if (Request.QueryString["VendorID"]!= null)
                vendorID = Convert.ToInt32(Request.QueryString["VendorID"]);

            NormeLin.Reports.NonComplianceDetails r = new NormeLin.Reports.NonComplianceDetails(projectID, vendorID);
            r.Translate();
            ReportViewer1.Report = r;
        }
    }
}
