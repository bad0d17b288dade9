using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using BeldeRen;

namespace NormeLin.Reports
{
    /// <summary>
    /// Vendor price comparison: each vendor's total cost for the project, highest first.
    /// For a vendor user the other vendors' names read V1..Vn (ReportDatasource does this).
    /// </summary>
    [Description("Vendor pricing comparison")]
    public partial class VendorPricing : Telerik.Reporting.Report
    {
        public VendorPricing(int iProjectID, int iUserContextID)
        {
            DataSet dsPricing = ReportDatasource.GetVendorPricingComparison(iProjectID, iUserContextID);

            DataTable dtPricing = new DataTable("VendorPricing");
            dtPricing.Columns.Add("Vendor");
            dtPricing.Columns.Add("Total cost");
            foreach (DataRow drVendor in dsPricing.Tables[0].Rows)
            {
                dtPricing.Rows.Add(drVendor["NAME"],
                    string.Format("{0} {1:N2}", drVendor["SYMBOL"], Convert.ToDecimal(drVendor["TOTALCOST"])));
            }

            this.Name = Project.GetName(iProjectID);
            this.DataSource = dtPricing;
        }

        /// <summary>
        /// The title in the user's language (global resources "VendorPricing").
        /// </summary>
        public void Translate(int iProjectID)
        {
            this.Name = string.Format("{0}: {1}", GetText("textBox1", "Vendor pricing"), Project.GetName(iProjectID));
        }

        private static string GetText(string strKey, string strDefault)
        {
            try
            {
                object oText = HttpContext.GetGlobalResourceObject("VendorPricing", strKey);
                return oText != null ? oText.ToString() : strDefault;
            }
            catch (Exception)
            {
                return strDefault;
            }
        }
    }
}
