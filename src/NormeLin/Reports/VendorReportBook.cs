/*
 * Telerik report book holding a single VendorPricing report for one project and user context,
 * translated for that project before it is added.
 */
using System.ComponentModel;

namespace NormeLin.Reports
{
    [Description("A collection of Vendor reports")]
    public partial class VendorReportBook : Telerik.Reporting.ReportBook
    {
        public VendorReportBook(int iProjectID, int iUserContextID)
        {

            VendorPricing oVendorPricing = new VendorPricing(iProjectID, iUserContextID);
            oVendorPricing.Translate(iProjectID);
            this.Reports.Add(oVendorPricing);
        }
    }
}
