/*
 * Fills in the post-award disclosure labels and the pricing comparison link for one project.
 * Page_Load does nothing, so Initialize must be called with a project ID before the control shows
 * anything. Each element's visibility comes from a per-project option. Text or a URL is built only
 * for elements that end up visible. Projects whose approval status sorts below Modified have all
 * four elements hidden.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Resources;
using Microsoft.Win32;
using System.Drawing.Imaging;
using BeldeRen;

namespace NormeLin.Controls
{
    public class OptionSummary : BaseUserControl
    {
        protected System.Web.UI.WebControls.Label LabelDiscloseNameOfAwardedVendor;
        protected System.Web.UI.WebControls.Label LabelDiscloseFinalProjectCostAfterAwarding;
        protected System.Web.UI.WebControls.Label LabelDiscloseNamesOfAllBiddingVendorsAfterAwarding;
        protected System.Web.UI.WebControls.HyperLink HyperLinkDisclosePricingComparisonAfterAwarding;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
        public void Initialize(int iProjectID)
        {         
            // Compares by enum order, so every status at or after Modified shows the options and
            // any earlier status falls to the else branch.
            if (Project.GetApprovalStatus(iProjectID) >= PrequalificationApprovalStatus.Modified)
            {
                #region Disclose Name of Vendor after Award
                // Visibility doubles as the check, so the awarded vendor and date are looked up
                // only when the option is on. The date is shown as day, abbreviated month and
                // four-digit year.
                this.LabelDiscloseNameOfAwardedVendor.Visible = Project.GetOptionDiscloseNameOfAwardedVendor(iProjectID);
                if (this.LabelDiscloseNameOfAwardedVendor.Visible)
                    this.LabelDiscloseNameOfAwardedVendor.Text = String.Format(GetLocalResourceObject("LabelMsg.ContractAwarded").ToString(), Project.GetAwardedVendor(iProjectID),
                         Project.GetAwardedDate(iProjectID).ToString("dd MMM yyyy"));
                #endregion

                #region Disclose Final Project Cost after Award
                this.LabelDiscloseFinalProjectCostAfterAwarding.Visible = Project.GetOptionDiscloseFinalProjectCostAfterAwarding(iProjectID);
                if (this.LabelDiscloseFinalProjectCostAfterAwarding.Visible)
                    this.LabelDiscloseFinalProjectCostAfterAwarding.Text = String.Format(GetLocalResourceObject("LabelMsg.FinalContractPrice").ToString(),
                        Project.GetAwardedCost(iProjectID).ToString(Project.GetCurrencyFormat(iProjectID)));
                #endregion

                #region Disclose Names of All Bidding Vendors after Award
                this.LabelDiscloseNamesOfAllBiddingVendorsAfterAwarding.Visible = Project.GetOptionDiscloseNamesOfAllBiddingVendorsAfterAwarding(iProjectID);
                if (this.LabelDiscloseNamesOfAllBiddingVendorsAfterAwarding.Visible)
                    this.LabelDiscloseNamesOfAllBiddingVendorsAfterAwarding.Text = String.Format(GetLocalResourceObject("LabelMsg.BidsSubmitted").ToString(), Project.GetSubmittedVendorList(iProjectID));
                #endregion

                #region Disclose Pricing Comparison after Award
                // The link is shown when the project discloses pricing to everyone. It is also
                // shown when the project offers it only to logged-in users (UserID not zero) who
                // have access to this project.
                bool bDisclosePricingComparisonAfterAwarding = false;

                if (Project.GetOptionDisclosePricingComparisonAfterAwarding(iProjectID))
                    bDisclosePricingComparisonAfterAwarding = true;
                if ((Project.GetOptionShowPricingComparisonAfterAwarding(iProjectID)) && UserID != 0 && (Project.HasAccess(UserID, iProjectID)))
                    bDisclosePricingComparisonAfterAwarding = true;

                this.HyperLinkDisclosePricingComparisonAfterAwarding.Visible = bDisclosePricingComparisonAfterAwarding;

                if (this.HyperLinkDisclosePricingComparisonAfterAwarding.Visible)
                    this.HyperLinkDisclosePricingComparisonAfterAwarding.NavigateUrl = String.Format("{0}vendorreports.aspx?ProjectID={1}", this.Page.ResolveUrl("~/"), iProjectID);
                #endregion                
            }
            else
            {
                //Hide none approved options
                this.LabelDiscloseNameOfAwardedVendor.Visible = false;
                this.LabelDiscloseFinalProjectCostAfterAwarding.Visible = false;
                this.LabelDiscloseNamesOfAllBiddingVendorsAfterAwarding.Visible = false;
                this.HyperLinkDisclosePricingComparisonAfterAwarding.Visible = false;
            }
        }
    }
}
