/*
 * Builds a tab-separated download of one project unit's parts. Page_Load saves the ProjectID,
 * UnitID and WorkingMode query values into hidden fields on the first request. A later link click
 * reads the project and unit IDs back from those fields, loads the parts and writes them as the
 * response.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using NormeLin.Controls;
using BeldeRen;
using System.IO;
using System.Web.UI;
using Telerik.Web.UI;

namespace NormeLin
{
    public partial class ExportParts : App_Data.BasePage   
    {

        #region Page

        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();

            if (!Page.IsPostBack)
            {
                // All three query values must be present, or no hidden field is filled.
                if (Request.QueryString["ProjectID"] != null && Request.QueryString["UnitID"] != null &&
                    Request.QueryString["WorkingMode"] != null)
                {
                    hdProjectID.Value = Request.QueryString["ProjectID"];
                    hdUnitID.Value = Request.QueryString["UnitID"];
                    hdWorkingMode.Value = Request.QueryString["WorkingMode"];
                }
            }
        }

        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            ExportData();
        }

        private void ExportData()
        {
            // The IDs come from hidden fields so they persist across the postback; Convert.ToInt32
            // throws a FormatException if a value is not numeric.
            Parts l_objParts = new Parts(0, Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(hdUnitID.Value), UserID, true);

            StringBuilder sb = new StringBuilder();

            
           
            // Gives the No column a 1-based running row number: the third part written gets 3.
            int i = 1;
            // The header has 20 tab-separated columns, matching the 20 placeholders of each data
            // row, so both must change together.
            sb.Append("No\tPart type\tDescription of Parts\tManufacturer's Part No.\tManufacturer's Piece Mark on Fab.Dwg.\tSpecification/Size\tLocations on Crane\tOriginal Manufac-turer's Name\tOriginal Manufac-turer's Full Part No.\tOriginal Manufacturer's Contact Point\tDelivery Period\tUnit\tCrane\tTotal\tRecom-mended Spare Quantity\tReference Recommended Replacement  Interval\tCost of items\tReplacement Cost\tWarranty\tUOM\r\n");
           

            foreach (Part p in l_objParts)
            {               
                // Description of Parts is taken from Detail1 and UOM from Detail2.
                sb.AppendFormat("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}\t{10}\t{11}\t{12}\t{13}\t{14}\t{15}\t{16}\t{17}\t{18}\t{19}\r\n",
                    i,
                    p.PartTypeName,
                    p.Detail1,
                    p.ManPartNo,
                    p.MarkDwg,
                    p.SpecificationSize,
                    p.Location,
                    p.OrigManuf,
                    p.OrigManNo,
                    p.OrigManContact,
                    p.DeliveryPeriod,
                    p.QtyUnit,
                    p.QtyCrane,
                    p.QtyTotal,
                    p.RecSpareQty,
                    p.ReplaceIntCount,
                    p.Cost,
                    p.ReplaceCost,
                    p.Warranty,
                    p.Detail2
                    );

                i = i + 1;
            }
           
            // The attachment header makes the browser save the text under an .xls file name.
            Response.AddHeader("content-disposition", "attachment;filename=PRILEVEL Part Data Export.xls");
            Response.Charset = "";
            Response.Cache.SetCacheability(HttpCacheability.Private);
            Response.ContentType = "application/vnd.ms-excel";
            StringWriter stringWrite = new StringWriter();
            HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            Response.Write(sb.ToString());
            // Ends the response so no page markup is appended after the data.
            Response.End();

        }

        #endregion
    }
}
