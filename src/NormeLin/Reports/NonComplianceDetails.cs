/*
 * Builds a flat table of a project's non-compliant responses and hands it to the report as its
 * data source. The constructor first settles the vendor list, either one vendor or all vendors of
 * the project phase. It then walks every document's sub-headings, keeps those that require a
 * compliance selection, and adds one row for each non-compliant response of each vendor. Response
 * HTML is reduced to text before it is stored. Name first holds the bare project name, and
 * Translate later replaces it with a localized title.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using BeldeRen;
using BeldeRen.Utils;

namespace NormeLin.Reports
{
    /// <summary>
    /// The non-compliant responses of a project: for every heading that asks for compliance, the
    /// responses each vendor marked non-compliant (all vendors of the project phase, or the one
    /// vendor given).
    /// </summary>
    [Description("Non-compliance details")]
    public partial class NonComplianceDetails : Telerik.Reporting.Report
    {
        private readonly DataTable m_Details = new DataTable("NonComplianceDetails");
        private readonly int m_ProjectID;

        public NonComplianceDetails(int iProjectID, int iVendorID)
        {
            m_ProjectID = iProjectID;
            int iUserID = ContextUserID();

            UnitProjectLinkList oVendors = new UnitProjectLinkList(iUserID, iProjectID, false);
            // A positive id narrows the list to that one link, placed into a newly created list.
            // Zero or a negative id keeps the phase-wide load.
            if (iVendorID > 0)
            {
                UnitProjectLink oVendor = oVendors.GetUnitProjectLinkID(iVendorID);
                oVendors = new UnitProjectLinkList(iUserID, iProjectID, false);
                oVendors.Add(oVendor);
            }
            else
            {
                oVendors.LoadVendorByProjectPhase(false);
            }

            m_Details.Columns.Add("Vendor");
            m_Details.Columns.Add("Document");
            m_Details.Columns.Add("Heading");
            m_Details.Columns.Add("Response");
            // Rows come out grouped by document, then heading, then vendor. With 2 qualifying
            // headings and 3 vendors, 6 response lookups run, and each adds as many rows as it
            // returns.
            foreach (Document oDocument in new Documents(iProjectID, iUserID, true))
            {
                foreach (Heading oHeading in oDocument.AllSubHeadings)
                {
                    if (!oHeading.ComplianceSelectRequired)
                        continue;
                    foreach (UnitProjectLink oVendor in oVendors)
                    {
                        Responses oResponses = new Responses(iProjectID, oHeading.ID, oVendor.UnitID, false, iUserID);
                        oResponses.LoadNonComplianceHeadingByVendor();
                        foreach (Response oResponse in oResponses)
                        {
                            m_Details.Rows.Add(oVendor.BusinessName, oDocument.Name, oHeading.Name, PlainText(oResponse.Text));
                        }
                    }
                }
            }

            this.Name = Project.GetName(iProjectID);
            this.DataSource = m_Details;
        }

        /// <summary>
        /// The title in the user's language (global resources "NonComplianceDetails").
        /// </summary>
        public void Translate()
        {
            this.Name = string.Format("{0}: {1}", GetText("titleTextBox", "Non-compliance details"), Project.GetName(m_ProjectID));
        }

        /// <summary>The logged-in user, kept in the session the way BasePage keeps it; 0 when none.</summary>
        private static int ContextUserID()
        {
            // No HTTP context, no session or no stored UserID all give 0. Otherwise the encrypted
            // session value is decrypted and parsed.
            HttpContext oContext = HttpContext.Current;
            if (oContext == null || oContext.Session == null || oContext.Session["UserID"] == null)
                return 0;
            return Convert.ToInt32(Globals.Decrypt(oContext.Session["UserID"].ToString()));
        }

        /// <summary>Response texts are HTML from the editor; the report shows their text.</summary>
        private static string PlainText(string strHtml)
        {
            // Tags are replaced with spaces before entities are decoded, so escaped text such as
            // &lt;b&gt; survives as literal text. For example, "<p>A &amp; B</p>" becomes "A & B",
            // and null gives an empty string.
            return HttpUtility.HtmlDecode(Regex.Replace(strHtml ?? "", "<[^>]*>", " ")).Trim();
        }

        private static string GetText(string strKey, string strDefault)
        {
            // A missing key and any exception from the lookup both fall back to the given default
            // text.
            try
            {
                object oText = HttpContext.GetGlobalResourceObject("NonComplianceDetails", strKey);
                return oText != null ? oText.ToString() : strDefault;
            }
            catch (Exception)
            {
                return strDefault;
            }
        }
    }
}
