namespace SharedControls
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using BeldeRen;
    using BeldeRen.Utils;

    public partial class SubmissionHistoryItem : BaseUserControl
    {
        #region Handle Page_Load Event

        /// <summary>
        /// load the submission detail
        /// </summary>
        /// <param name="sender">Contains information regarding the event that was initiated</param>
        /// <param name="e">EventArgs supplied by the Event</param>
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Initialize and bind to the submission
        /// </summary>
        /// <param name="oResponse">response object to populate submission with</param>
        /// <param name="workingMode">working mode of the submission</param>
        /// <param name="iVendorID">Vendor ID of the submission</param>
        public void Initialize(ResponseHistory oResponse, WorkingMode workingMode, int iVendorID)
        {
            // cache the project ID
            this.ProjectID.Value = oResponse.ProjectID.ToString();

            // bind the response object to the history item
            this.BindSubmission(oResponse, workingMode, iVendorID);

            // cache the response
            this.hdResponseID.Value = oResponse.ID.ToString();

            // cache the vendor ID
            this.hdVendorID.Value = iVendorID.ToString();

            // cache the working mode
            this.hdWorkingMode.Value = ((int)workingMode).ToString();
        }

        /// <summary>
        /// bind the submission
        /// </summary>
        /// <param name="oResponse">Response object to populate the history item with</param>
        /// <param name="workingMode">Working Mode of the submission</param>
        /// <param name="iVendorID">Vendor ID of the submission</param>
        private void BindSubmission(ResponseHistory oResponse, WorkingMode workingMode, int iVendorID)
        {
            // The heading's requested dates and days decide whether the delivery and commissioning
            // section is filled in at all.
            Heading oHeading = new Heading(oResponse.HeadingID, this.UserID);

            // Names are HTML-encoded because Label.Text renders raw markup. "H" gives a 24-hour
            // hour with no leading zero, for example "9:07:03" or "21:07:03".
            this.lblCurrentOffer1.Text = string.Format((this.GetLocalResourceObject("LabelOfferSubmit")).ToString(), HttpUtility.HtmlEncode(oResponse.UpdaterName), oResponse.UpdateTime.ToString("dd MMM yyyy, H:mm:ss"));

            // descriptive response option
            this.lblResponseOption.Text = HttpUtility.HtmlEncode(oResponse.Option);

            // reset the history item
            this.ResetSubmission();

            // has promise/request for days yes
            if (oHeading.ReqDate != DateTime.MinValue || oHeading.ReqComDate != DateTime.MinValue || oHeading.ReqDeliveryDays > 0 || oHeading.ReqCommissionDays > 0)
            {
                // do we have a delivery days figure?
                if (oResponse.DeliveryDays > 0)
                {
                    this.txtDelDays_Negotiate.Text = string.Format((this.GetLocalResourceObject("LabelDeliveryDaysAfter")).ToString(), oResponse.DeliveryDays.ToString());
                }
                else
                {
                    this.txtDelDays_Negotiate.Text = string.Empty;
                }

                // do we have a commsissioning days figure?
                if (oResponse.CommissionDays > 0)
                {
                    this.txtComDays_Negotiate.Text = string.Format((this.GetLocalResourceObject("LabelCommissioningDaysAfter")).ToString(), oResponse.CommissionDays.ToString());
                }
                else
                {
                    this.txtComDays_Negotiate.Text = string.Empty;
                }

                // do we have a promised delivery
                if (oResponse.PromDateString != "Unavailable")
                {
                    this.CalPromDate_Negotiate.Text = string.Format((this.GetLocalResourceObject("LabelDeliveryOn")).ToString(), oResponse.PromDate.ToString("dd MMM yyyy"));
                }
                else
                {
                    this.CalPromDate_Negotiate.Text = string.Empty;
                }

                // do we have a promised commissioning
                if (oResponse.PromComDateString != "Unavailable")
                {
                    this.calReqComDate_Negotiate.Text = string.Format((this.GetLocalResourceObject("LabelCommissioningOn")).ToString(), oResponse.PromComDate.ToString("dd MMM yyyy"));
                }
                else
                {
                    this.calReqComDate_Negotiate.Text = string.Empty;
                }

                // The days text is set only when the figure is above zero, and the panel is shown
                // under the same condition, so an empty label is never displayed.
                if (oResponse.DeliveryDays > 0)
                {
                    this.PanelDelDays_Negotiate.Visible = true;
                }

                // do we have a promised delivery figure yes
                if (oResponse.PromDate != DateTime.MinValue)
                {
                    this.panelPromDate_Negotiate.Visible = true;
                }

                if (oResponse.CommissionDays > 0)
                {
                    this.PanelComDays_Negotiate.Visible = true;
                }

                // do we have a promised commissioning date yes
                if (oResponse.PromComDate != DateTime.MinValue)
                {
                    this.panelPromComDate_Negotiate.Visible = true;
                }

                // do we have a requested delivery day date yes ?
                if (oHeading.ReqDate != DateTime.MinValue)
                {
                    // The delivery date panel is also shown when the heading requested a date.
                    // This holds even if the response promised none, and in that case the label
                    // text is empty.
                    this.panelPromDate_Negotiate.Visible = true;
                }

                // do we have a requested commissioning date yes
                if (oHeading.ReqComDate != DateTime.MinValue)
                {
                    // As with delivery, a requested commissioning date shows the panel even when
                    // no date was promised.
                    this.panelPromComDate_Negotiate.Visible = true;
                }
            }

            // price
            if (oHeading.VendorPriceReq == true)
            {
                // The project ID comes from the hidden field, so Initialize must set
                // ProjectID.Value before calling BindSubmission; otherwise this line would not get
                // the project's ID.
                Project oProject = new Project(Convert.ToInt32(this.ProjectID.Value), 1);
                this.panelPrice_Negotiate.Visible = true;
                bool isForeignCurrencySupported = Project.GetIsForeignCurrencySupported(oProject.ID);
                // Vendor users see the converted project-currency amount only if the global
                // setting also allows it. Other users follow the project setting alone.
                if (isForeignCurrencySupported && User.isVendorUser(this.UserID))
                {
                    isForeignCurrencySupported = Globals.ShowVendorPricingConversion;
                }

                // There are three cases. If the offer is in the project currency, only that price
                // is shown. If conversion is allowed, the foreign amount is shown with the
                // project-currency amount in brackets. Otherwise only the foreign amount is shown.
                if (oResponse.CurrencyID == oProject.CurrencyID)
                {
                    this.txtPrice_Negotiate.Text = this.GetLocalResourceObject("txtPrice_Negotiate.Text.UnitPrice").ToString() + " " + oResponse.Price.ToString(oProject.CurrencyFormat);
                    // The total is the unit price times the units, for example 2.50 × 4 shows
                    // 10.00 in the project currency format.
                    this.lblTotal_Negotiate.Text = string.Format(this.GetLocalResourceObject("lblTotalPrice.Text.TotalPrice").ToString(), (oResponse.Price * oResponse.Units).ToString(oProject.CurrencyFormat));
                }
                else if (isForeignCurrencySupported)
                {
                    // The format has positive, negative and zero sections, so the currency symbol
                    // leads every value, with a minus sign after the symbol for negatives.
                    this.txtPrice_Negotiate.Text = this.GetLocalResourceObject("txtPrice_Negotiate.Text.UnitPrice").ToString() + " " + oResponse.ForeignCurrencyComponent.ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(oResponse.CurrencyID))) + string.Format(" ({0})", oResponse.Price.ToString(oProject.CurrencyFormat));
                    this.lblTotal_Negotiate.Text = string.Format(this.GetLocalResourceObject("lblTotalPrice.Text.TotalPrice").ToString(), (oResponse.ForeignCurrencyComponent * oResponse.Units).ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(oResponse.CurrencyID)))) + string.Format(" ({0})", (oResponse.Price * oResponse.Units).ToString(oProject.CurrencyFormat));
                }
                else
                {
                    this.txtPrice_Negotiate.Text = this.GetLocalResourceObject("txtPrice_Negotiate.Text.UnitPrice").ToString() + " " + oResponse.ForeignCurrencyComponent.ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(oResponse.CurrencyID)));
                    this.lblTotal_Negotiate.Text = string.Format(this.GetLocalResourceObject("lblTotalPrice.Text.TotalPrice").ToString(), (oResponse.ForeignCurrencyComponent * oResponse.Units).ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(oResponse.CurrencyID))));
                }

                this.lblUnit_Negotiate.Text = string.Format((this.GetLocalResourceObject("LabelNumberUnits")).ToString(), oResponse.Units);
            }
            else
            {
                this.panelPrice_Negotiate.Visible = false;
            }

            // now get the updater details from the user
            User oUpdater = new User(oResponse.UpdateUserID, string.Empty);
            User user = new User(this.UserID, string.Empty);

            if (!Convert.ToBoolean(oResponse.Accept))
            {
                this.lblAcceptedBy.Text = (this.GetLocalResourceObject("LabelOfferNotAccpeted")).ToString();
            }
            else
            {
                this.lblAcceptedBy.Text = string.Format((this.GetLocalResourceObject("LabelAcceptedBy")).ToString(), HttpUtility.HtmlEncode(oResponse.AcceptedByUser), oResponse.DateAccepted.ToString("dd MMM yyyy, H:mm:ss"));
            }

            // comment
            this.txtComment_Negotiate.Text = HttpUtility.HtmlEncode(oResponse.Text.ToString());

            // ReqCompliance
            RowCompliance.Visible = oHeading.ComplianceSelectRequired;
            // If there is no compliance ID, the label keeps its markup text. The row's visibility
            // is decided separately by the heading.
            if (oResponse.ComplianceID > 0)
            {
                this.drpCompliance_Negotiate.Text = HttpUtility.HtmlEncode(oResponse.ComplianceDescription);
            }

            // attachment
            oResponse.ResponseAttachments.Clear();
            rptAttachment_Negotiate.DataSource = oResponse.ResponseAttachments;
            rptAttachment_Negotiate.DataBind();
        }

        /// <summary>
        /// load the attachment of the response
        /// </summary>
        /// <param name="sender">Contains information regarding the event that was initiated</param>
        /// <param name="e">EventArgs supplied by the Event</param>
        protected void rptAttachment_Negotiate_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items have no data item, so only data rows are given a
            // link.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem ||
                e.Item.ItemType == ListItemType.SelectedItem)
            {
                // Display the attachments
                HyperLink oHyperlink = (HyperLink)(e.Item.FindControl("Hyperlink1"));
                // Attachment URLs are resolved relative to the application's controls folder. The
                // name is encoded because HyperLink.Text is not encoded.
                oHyperlink.NavigateUrl = string.Format("{0}/{1}", Page.ResolveUrl("~/controls"), ((Attachment)e.Item.DataItem).Url);
                oHyperlink.Text = HttpUtility.HtmlEncode(((Attachment)e.Item.DataItem).Name);
            }
        }

        /// <summary>
        /// reset the submission
        /// </summary>
        private void ResetSubmission()
        {
            // reset the panels
            this.panelPromDate_Negotiate.Visible = false;
            // All panels start hidden, so BindSubmission only needs to switch on the ones that
            // apply. Nothing in the terms section shows when the heading requests no dates or
            // days.
            this.PanelDelDays_Negotiate.Visible = false;
            this.panelPromComDate_Negotiate.Visible = false;
            this.PanelComDays_Negotiate.Visible = false;
            this.panelPrice_Negotiate.Visible = false;
        }

        #endregion
    }
}
