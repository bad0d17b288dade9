/*
 * Builds a printable HTML pricing report on first load, for one vendor or for every vendor linked
 * to a project, and places it in a single label. VendorID, ProjectID and CurrencyID must all be in
 * the query string, or no report is built. A positive VendorID produces one vendor's report;
 * otherwise the project's vendor list is loaded, then filtered and sorted according to the
 * project's approval status. GetPricingInfo renders the main project's pricing, then each linked
 * submitted sub tender, and appends a grand total formatted in the requested currency.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


using NormeLin.App_Data;
using BeldeRen;
using System.Text;

namespace NormeLin
{
    public partial class PricingPrintPreview : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                RequireLogin();
                // The icon path follows the active theme, so a theme named Blue gives
                // ~/App_Themes/Blue/img/printer.gif.
                this.Image1.ImageUrl = string.Format("~/App_Themes/{0}/img/printer.gif", this.Page.Theme);
                if (Request.QueryString["VendorID"] != null && Request.QueryString["ProjectID"] != null && Request.QueryString["CurrencyID"] != null)
                {
                    // Convert.ToInt32 throws on non-numeric input; zero or a negative value
                    // selects all vendors of the project.
                    if (Convert.ToInt32(Request.QueryString["VendorID"]) > 0)
                    {
                        Label1.Text = GetPricingInfo(Convert.ToInt32(Request.QueryString["VendorID"]));
                    }
                    else
                    {
                        UnitProjectLinkList uList = new UnitProjectLinkList(UserID, Convert.ToInt32(Request.QueryString["ProjectID"]), false);
                        uList.LoadVendorUnitsByProject();

                        Project proj = new Project(Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);    
                        // Published and partial-submission states only sort by business name;
                        // no-bid states first drop vendors without a bid; fully submitted states
                        // also apply FilterNoBidsAndTPI. Any other status leaves the list in its
                        // loaded order.
                        switch (proj.ApprovalStatus)
                        {
                            case ApprovalStatus.Published:
                            case ApprovalStatus.PartialTenderSubmitted:
                            case ApprovalStatus.PartialTenderSubmitted_LATE:
                            case ApprovalStatus.PartialTenderSubmitted_LATE_TPI:
                                uList.SortField = "BusinessName";
                                uList.Sort();
                                break;
                            case ApprovalStatus.NoBidReceived:
                            case ApprovalStatus.NoBidReceived_LATE:
                                uList.FilterNoBids();
                                uList.SortField = "BusinessName";
                                uList.Sort();
                                break;
                            case ApprovalStatus.TenderSubmitted:
                            case ApprovalStatus.TenderSubmitted_LATE:
                            case ApprovalStatus.TenderSubmitted_LATE_TPI:
                                uList.FilterNoBids();
                                uList.FilterNoBidsAndTPI();
                                uList.SortField = "BusinessName";
                                uList.Sort();
                                break;
                        }

                        // Vendor reports are concatenated in list order, each followed by a line
                        // break.
                        StringBuilder sb = new StringBuilder(); 
                        foreach (UnitProjectLink unit in uList)
                        {
                            string pricingInfo = GetPricingInfo(unit.UnitID);
                            sb.Append(pricingInfo);
                            sb.Append("<br/>");
                        }
                        Label1.Text = sb.ToString();
                    }

                   // The print link calls the client-side printreport function, and its return
                   // value decides whether the link also navigates.
                   this.HlPrint.Attributes.Add("onclick", "return printreport();");

                }

                InitializeCulture();
            }
       }

       #region helper methods
        /// <summary>
        /// Returns the pricing HTML for one vendor. With no linked submitted sub tenders it is just
        /// the main project preview. Otherwise it is the main preview, a Sub tenders heading, each
        /// sub tender's preview separated by rules, and a total table. That total sums the vendor's
        /// pricing total for every sub tender plus the main project's, all in the requested
        /// currency.
        /// </summary>
        protected string GetPricingInfo(int iVendorID)
        {
            GenerateDocument objGenDoc = new GenerateDocument(UserID, iVendorID);

            Projects subs = new Projects(UserID);
            subs.LoadLinkedSubmittedTendersWithAccess(Convert.ToInt32(Request.QueryString["ProjectID"]), iVendorID);

            decimal dcmlTotal = 0;

            if (subs.Count > 0)
            {
                Project mainProject = new Project(Convert.ToInt32(Request.QueryString["ProjectID"]), "");
                int currencyID = Convert.ToInt32(Request.QueryString["CurrencyID"]);
                StringBuilder sb = new StringBuilder();

                sb.Append(objGenDoc.GeneratePricingPreview(Convert.ToInt32(Request.QueryString["ProjectID"]), iVendorID, currencyID));
                sb.Append("<hr/>");
                sb.Append("<H1 class=\"DocGen_ProjectNameHeading\" align=\"center\">Sub tenders</H1>");
                sb.Append("<br/>");
                foreach (Project sub in subs)
                {
                    sb.Append(objGenDoc.GeneratePricingPreview(sub.ID, iVendorID, currencyID));
                    sb.Append("<br/>");
                    sb.Append("<hr/>");
                    sb.Append("<br/>");

                    dcmlTotal += Project.GetPricingTotal(sub.ID, iVendorID, true, currencyID, UserID);
                }
                //Get Grand total
                dcmlTotal += Project.GetPricingTotal(mainProject.ID, iVendorID, true, currencyID, UserID);

                string strFormattedTotal = string.Empty;

                // The project's own currency uses the project's currency format; any other
                // currency gets a pattern built around its symbol. For example, with symbol $ a
                // total of 1234.5 gives "$ 1,234.50", -1234.5 gives "$-1,234.50" and zero gives "$
                // 0.00".
                if (Project.GetCurrencyID(Convert.ToInt32(Request.QueryString["ProjectID"])) == currencyID)
                    strFormattedTotal = dcmlTotal.ToString(mainProject.CurrencyFormat);
                else
                    strFormattedTotal = dcmlTotal.ToString(
                        string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(currencyID)));
                
                // In the total row, the label spans four columns and the amount sits right-aligned
                // after a spacer cell.
                sb.Append("<table class=\"elreNo_PropertyTable\" width=\"100%\">");
                sb.Append("<tr> <td class=\"elreNo_DetailHeading\" colspan=\"4\" align=right>");
                sb.Append("Total</td>");
                sb.AppendFormat("<td>&nbsp;&nbsp;&nbsp;</td><td align=right>{0}</td>", strFormattedTotal);
                sb.Append("</tr></table>");
               
                return sb.ToString();
            }
            else
                return objGenDoc.GeneratePricingPreview(Convert.ToInt32(Request.QueryString["ProjectID"]), iVendorID, Convert.ToInt32(Request.QueryString["CurrencyID"]));
        }
        #endregion


        #region Culture region (multiple language site)

        /// <summary>
        /// Sets both thread cultures from the SelLang cookie when it is present, then always calls
        /// the base implementation.
        /// </summary>
        protected override void InitializeCulture()
        {
            string SelectedLanguage = string.Empty;
            HttpCookie ck = Request.Cookies["SelLang"];

            if ((ck != null) && (ck.Value != null))
            {
                SelectedLanguage = ck.Value;

                System.Threading.Thread.CurrentThread.CurrentUICulture =
                System.Globalization.CultureInfo.GetCultureInfo(SelectedLanguage);
                System.Threading.Thread.CurrentThread.CurrentCulture =
                System.Globalization.CultureInfo.CreateSpecificCulture(SelectedLanguage);

            }
            base.InitializeCulture();
        }

        #endregion
 }
}
