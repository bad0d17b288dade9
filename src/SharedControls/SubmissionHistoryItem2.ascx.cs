/*
 * Renders one past offer from a response history entry as read-only text: who submitted it and
 * when, the chosen option, delivery and commissioning terms, price and totals, acceptance state,
 * comment, compliance and attachments. Initialize stores the project ID in a hidden field before
 * calling BindSubmission, which reads that ID back to load the project for pricing. Initialize
 * then stores the response, vendor and working-mode values for later requests. BindSubmission
 * first hides every optional panel through ResetSubmission, then shows only those the heading
 * requires or the response fills in. The attachment repeater's ItemDataBound handler builds each
 * download link.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace SharedControls
{
    public partial class SubmissionHistoryItem2 : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Initializes the specified o response.
        /// </summary>
        /// <param name="oResponse">The o response.</param>
        /// <param name="workingMode">The working mode.</param>
        /// <param name="iVendorID">The i vendor ID.</param>
        public void Initialize(ResponseHistory oResponse, WorkingMode workingMode, int iVendorID )
        {
            // Must be set before BindSubmission, which parses ProjectID.Value to load the project
            // when the heading asks for a price.
            ProjectID.Value = oResponse.ProjectID.ToString();
            BindSubmission(oResponse, workingMode, iVendorID);  // bind elements to the user control
            hdResponseID.Value = oResponse.ID.ToString();
            hdVendorID.Value = iVendorID.ToString() ;
            hdWorkingMode.Value = ((int)workingMode).ToString();
        }

        /// <summary>
        /// Handles the ItemDataBound event of the rptAttachment_Negotiate control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.RepeaterItemEventArgs"/> instance containing the event data.</param>
        protected void rptAttachment_Negotiate_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items carry no attachment, so only the item types that
            // hold data are filled.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                HyperLink hypAttach = (HyperLink)e.Item.FindControl("Hyperlink1");
                // The link points under the application's resolved ~/controls path, followed by
                // the attachment's relative Url. The visible name is HTML-encoded.
                hypAttach.NavigateUrl = string.Format(@"{0}/{1}", this.Page.ResolveUrl("~/controls"), ((Attachment)(e.Item.DataItem)).Url);
                hypAttach.Text = HttpUtility.HtmlEncode(((Attachment)(e.Item.DataItem)).Name);
            }
        }

        /// <summary>
        /// Binds the submission.
        /// </summary>
        /// <param name="oResponse">The o response.</param>
        /// <param name="workingMode">The working mode.</param>
        /// <param name="iVendorID">The i vendor ID.</param>
        private void BindSubmission(ResponseHistory oResponse, WorkingMode workingMode, int iVendorID)
        {
            // The response's UserCss value becomes the class of the vendor cell.
            TDVendor.Attributes.Add("class", oResponse.UserCss);
            // The heading holds the required dates, required day counts and the price flag that
            // decide which panels appear.
            Heading oHead = new Heading(oResponse.HeadingID, this.UserID); // used for date and price control

            // The updater name is HTML-encoded before it goes into the label; the time uses a
            // 24-hour clock with seconds.
            lblCurrentOffer1.Text = string.Format(this.GetLocalResourceObject("LabelOfferSubmitted").ToString(), HttpUtility.HtmlEncode(Convert.ToString(oResponse.UpdaterName)), oResponse.UpdateTime.ToString("dd MMM yyyy, H:mm:ss"));
            lblResponseOption.Text = HttpUtility.HtmlEncode(Convert.ToString(oResponse.Option));

            // Hides all optional panels so each call starts from the same state; the delivery and
            // commissioning checks below only turn panels on.
            ResetSubmission();

            // if both have values OR required both parameters as zero than check whether def exist 
            if ((oHead.ReqDate.CompareTo(DateTime.MinValue) == 0 && oHead.ReqComDate.CompareTo(DateTime.MinValue) == 0) && oHead.ReqDeliveryDays <= 0 && oHead.ReqCommissionDays <= 0)
            {
                // do nothing   
            }
            else
            {
                // Reached when the heading sets a required date or a positive day count. Day
                // counts show only when positive; zero or negative leaves the label blank.
                if (oResponse.DeliveryDays > 0)
                {
                    txtDelDays_Negotiate.Text = String.Format(this.GetLocalResourceObject("LabelDeliveryDaysAfter").ToString(), oResponse.DeliveryDays.ToString());
                }
                else
                {
                    txtDelDays_Negotiate.Text = "";
                }

                if (oResponse.CommissionDays > 0)
                {
                    txtComDays_Negotiate.Text = String.Format(this.GetLocalResourceObject("LabelCommissioningDaysAfter").ToString(), oResponse.CommissionDays.ToString());
                }
                else
                {
                    txtComDays_Negotiate.Text = "";
                }

                // Text is filled unless the response's date string is the literal Unavailable;
                // panel visibility is decided separately below from PromDate.
                if (oResponse.PromDateString != "Unavailable")
                {
                    CalPromDate_Negotiate.Text = String.Format(this.GetLocalResourceObject("LabelDeliveryOn").ToString(), oResponse.PromDate.ToString("dd MMM yyyy"));
                }
                else
                {
                    CalPromDate_Negotiate.Text = "";
                }

                if (oResponse.PromComDateString != "Unavailable")
                {
                    calReqComDate_Negotiate.Text = String.Format(this.GetLocalResourceObject("LabelCommissioningOn").ToString(), oResponse.PromComDate.ToString("dd MMM yyyy"));
                }
                else
                {
                    calReqComDate_Negotiate.Text = "";
                }

                // Panels appear when the response holds a value. The two date panels also appear
                // whenever the heading sets a required date, even if the response left that date
                // empty.
                if (oResponse.DeliveryDays > 0)
                {
                    PanelDelDays_Negotiate.Visible = true;
                }

                if (oResponse.PromDate.CompareTo(DateTime.MinValue) != 0)
                {
                    panelPromDate_Negotiate.Visible = true;
                }

                if (oResponse.CommissionDays > 0)
                {
                    PanelComDays_Negotiate.Visible = true;
                }
                if (oResponse.PromComDate.CompareTo(DateTime.MinValue) != 0)
                {
                    panelPromComDate_Negotiate.Visible = true;
                }

                if (oHead.ReqDate.CompareTo(DateTime.MinValue) != 0)
                {
                    panelPromDate_Negotiate.Visible = true;
                }
                if (oHead.ReqComDate.CompareTo(DateTime.MinValue) != 0)
                {
                    panelPromComDate_Negotiate.Visible = true;
                }
            }

            // The price block appears only when the heading asks vendors for a price; otherwise
            // the panel stays hidden.
            if (oHead.VendorPriceReq)
            {
                Project oProject = new Project(Convert.ToInt32(ProjectID.Value), 1);
                panelPrice_Negotiate.Visible = true;
                lblUnit_Negotiate.Text = String.Format(this.GetLocalResourceObject("LabelNumberUnit").ToString(), oResponse.Units);

                // Showing both currencies is allowed when the project supports foreign currencies;
                // for vendor users, the global ShowVendorPricingConversion setting has the final
                // say.
                bool allowConversion = Project.GetIsForeignCurrencySupported(oProject.ID);

                if (allowConversion && User.isVendorUser(UserID))
                {
                    allowConversion = Globals.ShowVendorPricingConversion;
                }

                // There are three display cases. An offer in the project currency uses the
                // project's CurrencyFormat. A different currency with conversion allowed shows the
                // foreign amount, followed by the project-currency Price in parentheses. Otherwise
                // only the foreign amount is shown.
                if (oResponse.CurrencyID == oProject.CurrencyID)
                {
                    txtPrice_Negotiate.Text = this.GetLocalResourceObject("txtPrice_Negotiate.Text.UnitPrice").ToString() + " " + oResponse.Price.ToString(oProject.CurrencyFormat);
                    lblTotal_Negotiate.Text = string.Format(GetLocalResourceObject("lblTotalPrice.Text.TotalPrice").ToString(), (oResponse.Price * oResponse.Units).ToString(oProject.CurrencyFormat));
                }
                else if (allowConversion)
                {
                    // The format places the currency symbol before the positive, negative and zero
                    // sections. In an English culture, symbol € with 1234.5 gives "€ 1,234.50",
                    // and -5 gives "€-5.00". Totals multiply by Units, so 12.50 for 4 units shows
                    // 50.00.
                    txtPrice_Negotiate.Text = this.GetLocalResourceObject("txtPrice_Negotiate.Text.UnitPrice").ToString() + " " + oResponse.ForeignCurrencyComponent.ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(oResponse.CurrencyID))) + string.Format(" ({0})", oResponse.Price.ToString(oProject.CurrencyFormat));
                    lblTotal_Negotiate.Text = string.Format(GetLocalResourceObject("lblTotalPrice.Text.TotalPrice").ToString(), (oResponse.ForeignCurrencyComponent * oResponse.Units).ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(oResponse.CurrencyID)))) + string.Format(" ({0})", (oResponse.Price * oResponse.Units).ToString(oProject.CurrencyFormat));
                }
                else
                {
                    txtPrice_Negotiate.Text = this.GetLocalResourceObject("txtPrice_Negotiate.Text.UnitPrice").ToString() + " " + oResponse.ForeignCurrencyComponent.ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(oResponse.CurrencyID)));
                    lblTotal_Negotiate.Text = string.Format(GetLocalResourceObject("lblTotalPrice.Text.TotalPrice").ToString(), (oResponse.ForeignCurrencyComponent * oResponse.Units).ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(oResponse.CurrencyID))));
                }


            }
            else
            {
                panelPrice_Negotiate.Visible = false;
            }

            User oCreatedByUser = new User(oResponse.UpdateUserID, "");
            User oCurrentUser= new User(base.UserID, "");

            // Accept is converted to a bool. False shows the not-accepted text; true shows the
            // accepting user's HTML-encoded name and the acceptance time.
            if (Convert.ToBoolean(oResponse.Accept) == false)
            {
                lblAcceptedBy.Text = this.GetLocalResourceObject("LabelOfferNotAccepted").ToString();  // accepted status
            }
            else
            {
                lblAcceptedBy.Text = string.Format(GetLocalResourceObject("AcceptedBy").ToString(), HttpUtility.HtmlEncode(Convert.ToString(oResponse.AcceptedByUser)) , oResponse.DateAccepted.ToString("dd MMM yyyy, H:mm:ss"));  // accepted status
            }
            // The comment text is HTML-encoded before display.
            txtComment_Negotiate.Text = HttpUtility.HtmlEncode(oResponse.Text.ToString());  // show comments field
            // Compliance text is set only when ComplianceID is positive; otherwise the label keeps
            // whatever text it already had.
            if (oResponse.ComplianceID > 0)
            {
                drpCompliance_Negotiate.Text = oResponse.ComplianceDescription;  // show compliance field if appliclble
            }

            // show attachmetnts
            ((BaseCollection)oResponse.ResponseAttachments).Clear();
            // Each attachment becomes a repeater item whose link is built in
            // rptAttachment_Negotiate_ItemDataBound.
            this.rptAttachment_Negotiate.DataSource = oResponse.ResponseAttachments;
            this.rptAttachment_Negotiate.DataBind();
        }

        /// <summary>
        /// Resets the submission.
        /// </summary>
        private void ResetSubmission()
        {
            // Hides every optional panel; BindSubmission calls this before deciding which panels
            // to show again.
            panelPromDate_Negotiate.Visible = false;
            PanelDelDays_Negotiate.Visible = false;
            panelPromComDate_Negotiate.Visible = false;

            PanelComDays_Negotiate.Visible = false;
            panelPrice_Negotiate.Visible = false;


        }
    }
}
