/*
 * Shows one submitted response to a requirement heading and, depending on who is viewing and the
 * project's state, offers scoring, acceptance, penalty editing and an inline editor. A host page
 * calls Initialize, which stores the project, response, vendor and working mode in hidden inputs
 * and then runs BindSubmission. BindSubmission renders the response document, fills the date,
 * price, score and weighting rows, and calls SetWorkingButton and SetAcceptOptions to decide which
 * edit and accept controls appear. Every postback handler rebuilds its Response from those hidden
 * inputs, so Initialize must have run on an earlier request. The host learns of changes through
 * the ResponseSubmitted, ResponseDeleted, ResponseScored and ResponseAccepted events.
 */
#region

using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

#endregion

namespace SharedControls
{
    /// <summary>
    /// Shows a submitted response and lets the user score, accept or edit it.
    /// </summary>
    public class Submission : BaseUserControl
    {
        protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        /// <summary>
        /// Holds the project ID. Initialize sets it before binding because SetWorkingButton,
        /// BindResponseDetail and the penalty save all read the project ID back from this field.
        /// </summary>
        protected HtmlInputHidden ProjectID;
        /// <summary>
        /// Holds the response ID. Initialize writes it, and every postback handler reads it to
        /// reload the response it acts on.
        /// </summary>
        protected HtmlInputHidden hdResponseID;
        /// <summary>
        /// Holds the WorkingMode as its integer value. Handlers restore it with
        /// (WorkingMode)Convert.ToInt32.
        /// </summary>
        protected HtmlInputHidden hdWorkingMode;
        /// <summary>
        /// Holds the vendor ID passed to Initialize. It is reused when rebinding and when opening
        /// the editor.
        /// </summary>
        protected HtmlInputHidden hdVendorID;
        /// <summary>
        /// Gets bool.ToString() text only when the popup overload of Initialize runs. Otherwise it
        /// can stay empty, which btnEditSubmission_Click treats as not a popup.
        /// </summary>
        protected HtmlInputHidden hdisPopup;
        protected Label lblHeadingRequirement;
        protected HtmlTableRow RowEvaluateFactor;
        protected Label Label4;
        protected TextBox txtEvaluateFactor;
        protected LinkButton btnEvaluateFactor;
        protected HtmlTableRow RowPenaltyRate;
        protected Label Label3;
        protected Label lblPenalty;
        protected LinkButton LinkButtonUpdatePenalty;
        protected Panel PanelUpdatePenalty;
        protected TextBox TextBoxNewPenalty;
        protected LinkButton LinkButtonSavePenalty;
        protected LinkButton LinkButtonCancel;
        protected Panel PanelCommercialScore;
        protected HtmlTableRow RowMaxScore;
        protected Label Label5;
        protected Label lblMaxScore;
        protected HtmlTableRow RowScore;
        protected Label lblScore;
        protected TextBox txtScore;
        protected Label Label2;
        protected TextBox txtCcomments;
        protected LinkButton btnUpdateScore;
        protected Panel PanelTechnicalScore;
        protected Label Label6;
        protected Label lblTMaxScore;
        protected Label lblTCurrentScore;
        protected TextBox txtTScore;
        protected Label Label1;
        protected TextBox txtTcomments;
        protected LinkButton btnUpdateTScore;
        protected Panel PanelAccept;
        protected HtmlTableRow RowAcceptAsCompliant;
        protected Label Label7;
        protected Label lblAccept;
        protected Label lblAcceptedBy;
        protected Panel PanelAcceptAsCompliant;
        protected CheckBox cbAcceptOfferAsCompliant;
        protected Panel PanelAcceptAsNonCompliant;
        protected CheckBox cbAcceptOfferAsNonCompliant;
        protected Panel PanelAcceptDefault;
        protected CheckBox cbAcceptOfferDefault;
        protected LinkButton btnEditSubmission;
        protected Panel PanelEditSubmission;
        /// <summary>
        /// The embedded editor. Its ResponseSubmitted and ResponseOptionDeleted events are relayed
        /// by the two SubmissionEditor1_ handlers below.
        /// </summary>
        protected SubmissionEditor SubmissionEditor1;
        protected LinkButton btnCancel;
        protected Panel PanelHide;
        protected Label lblCurrentOffer1;
        protected Label lblResponseOption;
        protected HtmlTableRow RowDeliveryDays;
        protected Label txtDelDays_Negotiate;
        protected Label txtDelDays_Negotiate_Spec;
        protected HtmlTableRow RowCommissioningDays;
        protected Label txtComDays_Negotiate;
        protected Label txtComDays_Negotiate_Spec;
        protected HtmlTableRow RowDeliveryDate;
        protected Label CalPromDate_Negotiate;
        protected Label CalPromDate_Negotiate_Spec;
        protected HtmlTableRow RowCommissioningDate;
        protected Label calReqComDate_Negotiate;
        protected Label calReqComDate_Negotiate_Spec;
        protected HtmlTableRow RowItemPrice;
        protected Label txtPrice_Negotiate;
        protected HtmlTableRow RowItemUnits;
        protected Label lblUnit_Negotiate;
        protected HtmlTableRow RowTotal;
        protected Label lblTotalPrice;
        protected HtmlTableRow RowWeighting;
        protected Label lblWeighting;
        protected HtmlTableRow RowShowCompliance;
        protected Label LabelCompliance;
        protected Label drpCompliance_Negotiate;
        protected Label txtComment_Negotiate;
        protected Repeater rptAttachment_Negotiate;
        /// <summary>
        /// A postback trigger for actions started from client script. ButtonAction_Click reads what
        /// to do from hdButtonAction.
        /// </summary>
        protected Button ButtonAction;
        /// <summary>
        /// Carries a pipe-separated command that ButtonAction_Click splits as
        /// function|responseId|value|currentValue, for example SAVERESPONSE|42|UNIT|5.
        /// </summary>
        protected HtmlInputHidden hdButtonAction;

        #region Custom Event Handlers

        /// <summary>
        /// Occurs when a response option is deleted.
        /// </summary>
        public event OnChangeEventHandler ResponseDeleted;

        /// <summary>
        /// Occurs when a response option is deleted.
        /// </summary>
        protected virtual void OnResponseDeleted(ChangeEventArgs e)
        {
            // The null check lets the control raise the event when the host has attached no
            // handler; invoking a null delegate would throw a NullReferenceException.
            if (ResponseDeleted != null)
            {
                ResponseDeleted(this, e);
            }
        }

        /// <summary>
        /// Event raised when the response is submitted.
        /// </summary>
        public event OnChangeEventHandler ResponseSubmitted;

        /// <summary>
        /// Event raised when the response is submitted.
        /// </summary>
        protected virtual void OnResponseSubmitted(ChangeEventArgs e)
        {
            // This uses the same no-subscriber guard. It is raised after the embedded editor saves
            // and this control has rebound itself.
            if (ResponseSubmitted != null)
            {
                ResponseSubmitted(this, e);
            }
        }

        /// <summary>
        /// Event raised when the result is scored
        /// </summary>
        public event OnChangeEventHandler ResponseScored;

        /// <summary>
        /// Event raised when the result is scored
        /// </summary>
        protected virtual void OnResponseScored(ChangeEventArgs e)
        {
            // This uses the same guard. It is raised by both score buttons, but only after their
            // input passes the range check.
            if (ResponseScored != null)
            {
                ResponseScored(this, e);
            }
        }

        /// <summary>
        /// Event raised when the response is accepted
        /// </summary>
        public event OnChangeEventHandler ResponseAccepted;

        /// <summary>
        /// Event raised when the response is accepted
        /// </summary>
        protected virtual void OnResponseAccepted(ChangeEventArgs e)
        {
            // This uses the same guard. It is raised by the three acceptance checkbox handlers
            // after they rebind the control.
            if (ResponseAccepted != null)
            {
                ResponseAccepted(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Left empty because binding is driven only by Initialize and the postback handlers, not
        /// by page load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs after the embedded editor saves. It reloads the response from the hidden ID and
        /// rebinds with the stored working mode and vendor, so the display shows the values just
        /// saved.
        /// </summary>
        protected void SubmissionEditor1_ResponseSubmitted(object sender, ChangeEventArgs e)
        {
            var oResponse = new BeldeRen.Response(Convert.ToInt32(hdResponseID.Value), "");
            BindSubmission(oResponse, (WorkingMode)Convert.ToInt32(hdWorkingMode.Value), Convert.ToInt32(hdVendorID.Value));

            // Closes the editor, the penalty form and PanelHide before telling the host, so the
            // host sees the control in its read-only state.
            PanelEditSubmission.Visible = false;
            PanelUpdatePenalty.Visible = false;
            PanelHide.Visible = false;

            // Forwards the notice to the host with a new, empty ChangeEventArgs rather than the
            // editor's arguments.
            OnResponseSubmitted(new ChangeEventArgs());
        }

        protected void SubmissionEditor1_ResponseOptionDeleted(object sender, ChangeEventArgs e)
        {
            // Relays the editor's deletion as this control's own ResponseDeleted event, again with
            // new empty arguments.
            OnResponseDeleted(new ChangeEventArgs());
        }

        public void Initialize(Response oResponse, WorkingMode workingMode, int iVendorID, bool bPopup)
        {
            // Stores the popup flag as the text "True" or "False" before delegating.
            // btnEditSubmission_Click reads it on a later postback to open the editor in popup
            // mode.
            hdisPopup.Value = bPopup.ToString();
            Initialize(oResponse, workingMode, iVendorID);
        }

        /// <summary>
        /// Initializes with the given response.
        /// </summary>
        public void Initialize(Response oResponse, WorkingMode workingMode, int iVendorID)
        {
            // Must be set before BindSubmission runs, because SetWorkingButton and
            // BindResponseDetail read the project ID back from this hidden field rather than from
            // oResponse.
            ProjectID.Value = oResponse.ProjectID.ToString();
            BindSubmission(oResponse, workingMode, iVendorID);
            
            //Set the hidden values for later use
            hdResponseID.Value = oResponse.ID.ToString();
            hdVendorID.Value = iVendorID.ToString();
            hdWorkingMode.Value = ((int)workingMode).ToString();
            PanelEditSubmission.Visible = false;

            // Adds client onClick calls that raise OnSubmissionStartEdit and OnSubmissionEndEdit
            // through EventManager. Page script can then respond when editing starts or stops,
            // before the buttons' own postbacks.
            btnEditSubmission.Attributes.Add("onClick", "EventManager.RaiseEvent('OnSubmissionStartEdit', [0])");
            btnCancel.Attributes.Add("onClick", "EventManager.RaiseEvent('OnSubmissionEndEdit', [0])");

            // Key presses in the score boxes go through vNumbers with the current culture's
            // currency decimal separator. Returning its result lets a false value cancel the key.
            // The evaluate-factor box passes true as the second argument where the score boxes
            // pass false.
            txtScore.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            txtTScore.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            txtEvaluateFactor.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            // The penalty form and PanelHide start closed on every initialization.
            PanelUpdatePenalty.Visible = false;
            PanelHide.Visible = false;
        }

        /// <summary>
        /// Decides whether btnEditSubmission is visible and which localized label it carries, from
        /// the viewer's vendor flag, the project's approval status and publication status, and, in
        /// Negotiate, who last updated the response.
        /// </summary>
        private void SetWorkingButton(BeldeRen.Response oResponse)
        {
            var oUser = new User(UserID);
            var project = new Project(Convert.ToInt32(ProjectID.Value), UserID);

            // A vendor chosen in session that BusinessUnit.isUnsuccessful reports for this project
            // never gets the edit button, whatever the approval status.
            if (Session["SelectedVendorID"] != null)
            {
                if (BeldeRen.BusinessUnit.isUnsuccessful(project.ID, Convert.ToInt32(Session["SelectedVendorID"])))
                {
                    btnEditSubmission.Visible = false;
                    return;
                }
            }

            // The button is hidden by default, so each case below only has to switch it on.
            // Approval statuses other than the three handled keep it hidden.
            btnEditSubmission.Visible = false;
            switch (project.ApprovalStatus)
            {
                // In Open, vendor users see the button once the project is Published. Non-vendor
                // users never see it in this state.
                case BeldeRen.ApprovalStatus.Open:
                    btnEditSubmission.Text = GetLocalResourceObject("btnEditSubmissionResource1.Text").ToString();
                    if (oUser.isVendor == false)
                    {
                        //vendor user can edit their own submission when it is still open for bid and not accepted yet
                        btnEditSubmission.Visible = false;
                        return;
                    }

                    if (project.Status == ProjectStatusType.Published) //Only opened in Published mode
                    {
                        btnEditSubmission.Visible = true;
                    }
                    break;

                // In Negotiate, a vendor user may edit only when the project is Published, the
                // response was last updated by a non-vendor user, and Accept is 0. Non-vendor
                // users see the button whenever the project is Published.
                case BeldeRen.ApprovalStatus.Negotiate:
                    btnEditSubmission.Text = GetLocalResourceObject("btnEditSubmissionResource1.Negotiate").ToString();
                    if (oUser.isVendor)
                    {
                        //Only original sumitter can update their own submission when it has been rejected
                        var oSubmittedGuest = new User(oResponse.UpdateUserID);
                        if (project.Status == ProjectStatusType.Published && oSubmittedGuest.isVendor == false && oResponse.Accept == 0) //Only opened in Published mode
                        {
                            btnEditSubmission.Visible = true;
                        }
                        else
                        {
                            btnEditSubmission.Visible = false;
                        }

                    }
                    else
                    {
                        if (project.Status == ProjectStatusType.Published) //Only opened in Published mode
                        {
                            btnEditSubmission.Visible = true;
                        }
                    }

                    break;

                // In Revision, vendor users never see the button. Other users see it when the
                // project is Published.
                case BeldeRen.ApprovalStatus.Revision:
                    btnEditSubmission.Text = GetLocalResourceObject("btnEditSubmissionResource1.Revision").ToString();
                    if (oUser.isVendor)
                    {
                        btnEditSubmission.Visible = false;
                        return;
                    }

                    if (project.Status == ProjectStatusType.Published) //Only opened in Published mode
                    {
                        btnEditSubmission.Visible = true;
                    }
                    break;

                default:
                    btnEditSubmission.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Renders the whole response as markup through GenerateDocument and puts it in
        /// lblHeadingRequirement, with pricing shown and items read-only. ButtonAction_Click also
        /// calls this to refresh only the document after a change.
        /// </summary>
        private void BindResponseDetail(int iVendorID, int iResponseID)
        {
            var oResponse = new Response(iResponseID);
            var oDocGenerator = new GenerateDocument(UserID, iVendorID);
            oDocGenerator.GenerateOptions.ShowPricing = true;
            oDocGenerator.GenerateOptions.ClientID = "DocumentPreview";
            oDocGenerator.GenerateOptions.ResponseItemEditable = false;

            // Vendor users keep the generator's default view rights. For other users, the rights
            // to see submission content and submission price each follow a separate read
            // permission on the project.
            if (BeldeRen.User.isVendorUser(UserID) == false)
            {
                oDocGenerator.GenerateOptions.PermissionToViewSubmissionContent = RoleManager.IsEnable(UserID, Convert.ToInt32(ProjectID.Value), Function.PROJECTENABLEVENDORCONTENTASSESSMENT, Permisson.Read);
                oDocGenerator.GenerateOptions.PermissionToViewSubmissionPrice = RoleManager.IsEnable(UserID, Convert.ToInt32(ProjectID.Value), Function.PROJECTENABLEVENDORPRICEASSESSMENT, Permisson.Read);
            }

            lblHeadingRequirement.Text = oDocGenerator.GenerateVendorResponse(oResponse, oResponse.HeadingID);
        }

        /// <summary>
        /// Fills the control from a response in a fixed order. It renders the document, sets the
        /// header text and edit button, resets the rows, then fills delivery and commissioning,
        /// pricing, scoring, weighting, penalty, acceptance, compliance and attachments. It is
        /// called by Initialize and after the editor saves.
        /// </summary>
        private void BindSubmission(BeldeRen.Response oResponse, WorkingMode workingMode, int iVendorID)
        {
            var oHeading = new Heading(oResponse.HeadingID, UserID);
            var oProject = new Project(oHeading.ProjectID, UserID);

            BindResponseDetail(iVendorID, oResponse.ID);

            // The header line uses one of three resource formats, each filled with the updater's
            // name and update time. An amendment (Amendment 1) takes precedence over Negotiate
            // mode.
            if (oResponse.Amendment == 1)
            {
                lblCurrentOffer1.Text = string.Format(GetLocalResourceObject("lblCurrentOffer1.Text.RevisionSubmitted").ToString(), oResponse.UpdaterName, oResponse.UpdateTime.ToString("dd MMM yyyy, H:mm:ss"));
            }
            else if (workingMode == WorkingMode.Negotiate)
            {
                lblCurrentOffer1.Text = string.Format(GetLocalResourceObject("lblCurrentOffer1.OfferSubmitted").ToString(), oResponse.UpdaterName, oResponse.UpdateTime.ToString("dd MMM yyyy, H:mm:ss"));
            }
            else
            {
                lblCurrentOffer1.Text = string.Format(GetLocalResourceObject("lblCurrentOffer1.Text.ResponseSubmitted").ToString(), oResponse.UpdaterName, oResponse.UpdateTime.ToString("dd MMM yyyy, H:mm:ss"));
            }
            // SetWorkingButton runs before SetAcceptOptions further down, which can hide the edit
            // button again for vendor users. Swapping the two calls would let the working-button
            // rules override that.
            SetWorkingButton(oResponse);
            lblResponseOption.Text = oResponse.Option;

            // Hides the date, price, evaluation and total rows so rows shown by an earlier binding
            // do not carry over. The blocks below re-show only what applies to this response.
            ResetSubmission();

            // The date and day rows are considered only when the heading sets at least one
            // delivery or commissioning requirement. Otherwise they stay hidden from
            // ResetSubmission.
            if (oHeading.ReqDate != DateTime.MinValue || oHeading.ReqComDate != DateTime.MinValue || oHeading.ReqDeliveryDays > 0 || oHeading.ReqCommissionDays > 0)
            {
                // The response's delivery days appear next to the requirement text. The
                // requirement text is shown only while the project's approval status orders before
                // Revision in the enum; from Revision on, the spec label is hidden.
                if (oResponse.DeliveryDays > 0)
                {
                    txtDelDays_Negotiate.Text = string.Format(GetLocalResourceObject("txtDelDays_Negotiate.Text.DeliveryDays").ToString(), oResponse.DeliveryDays.ToString());
                    // A non-zero required day count is described first. Otherwise the requirement
                    // is described by the heading's required delivery date.
                    if (oHeading.ReqDeliveryDays != 0)//'days after
                    {
                        if (oProject.ApprovalStatus < BeldeRen.ApprovalStatus.Revision)
                        { txtDelDays_Negotiate_Spec.Text = string.Format(GetLocalResourceObject("txtDelDays_Negotiate_Spec.Text.RequirementDays").ToString(), oHeading.ReqDeliveryDays.ToString()); }
                        else
                        { txtDelDays_Negotiate_Spec.Visible = false; }
                    }
                    else if (oProject.ApprovalStatus < BeldeRen.ApprovalStatus.Revision)
                    {
                        txtDelDays_Negotiate_Spec.Text = string.Format(GetLocalResourceObject("txtDelDays_Negotiate_Spec.Text.RequirementDaysBefore").ToString(), oHeading.ReqDate.ToString("dd MMM yyyy"));
                    }
                    else
                    {
                        txtDelDays_Negotiate_Spec.Visible = false;
                    }
                }
                else
                {
                    txtDelDays_Negotiate.Text = "";
                }

                // Commissioning follows the delivery logic. Unlike delivery, a response with no
                // commissioning days also blanks the spec text.
                if (oResponse.CommissionDays > 0)
                {
                    txtComDays_Negotiate.Text = string.Format(GetLocalResourceObject("txtComDays_Negotiate.Text.CommissioningDays").ToString(), oResponse.CommissionDays.ToString());
                    if (oHeading.ReqCommissionDays != 0)
                    {
                        if (oProject.ApprovalStatus < BeldeRen.ApprovalStatus.Revision)
                        {
                            txtComDays_Negotiate_Spec.Text = string.Format(GetLocalResourceObject("txtComDays_Negotiate_Spec.Text.RequirementDaysAfter").ToString(), oHeading.ReqCommissionDays.ToString());
                        }
                        else
                        {
                            txtComDays_Negotiate_Spec.Visible = false;
                        }
                    }
                    else if (oProject.ApprovalStatus < BeldeRen.ApprovalStatus.Revision )
                    {
                        txtComDays_Negotiate_Spec.Text = string.Format(GetLocalResourceObject("txtComDays_Negotiate_Spec.Text.RequirementDaysBefore").ToString(), oHeading.ReqComDate.ToString("dd MMM yyyy"));
                    }
                    else
                    {
                        txtComDays_Negotiate_Spec.Visible = false;
                    }
                }
                else
                {
                    txtComDays_Negotiate.Text = "";
                    txtComDays_Negotiate_Spec.Text = "";
                }

                // A PromDateString of "Unavailable" marks a response with no promised delivery
                // date. In that case both the value label and the spec label are blanked.
                if (oResponse.PromDateString != "Unavailable")
                {
                    CalPromDate_Negotiate.Text = GetLocalResourceObject("CalPromDate_Negotiate.DeliveryOn") + " " + oResponse.PromDate.ToString("dd MMM yyyy");
                    // The requirement text prefers a fixed required date, then a required day
                    // count. If the heading has neither, the spec label is hidden.
                    if (oProject.ApprovalStatus < BeldeRen.ApprovalStatus.Revision)
                    {
                        if (oHeading.ReqDate != DateTime.MinValue)
                        {
                            CalPromDate_Negotiate_Spec.Text = GetLocalResourceObject("CalPromDate_Negotiate_Spec.DeliveryOn") + " " + oHeading.ReqDate.ToString("dd MMM yyyy");
                        }
                        else if (oHeading.ReqDeliveryDays != 0)
                        {
                            CalPromDate_Negotiate_Spec.Text = string.Format(GetLocalResourceObject("CalPromDate_Negotiate_Spec.DeliveryAfter").ToString(), oHeading.ReqDeliveryDays.ToString());
                        }
                        else
                        {
                            CalPromDate_Negotiate_Spec.Visible = false;
                        }
                    }
                    else
                    {
                        CalPromDate_Negotiate_Spec.Visible = false;
                    }
                }
                else
                {
                    CalPromDate_Negotiate.Text = "";
                    CalPromDate_Negotiate_Spec.Text = "";
                }

                if (oResponse.PromComDateString != "Unavailable")
                {
                    // The commissioning date follows the same order of preference and reuses the
                    // commissioning-days resource texts for its requirement.
                    calReqComDate_Negotiate.Text = GetLocalResourceObject("calReqComDate_Negotiate.CommissioningOn") + " " + oResponse.PromComDate.ToString("dd MMM yyyy");
                    if (oProject.ApprovalStatus < BeldeRen.ApprovalStatus.Revision)
                    {
                        if (oHeading.ReqComDate != DateTime.MinValue)
                        {
                            calReqComDate_Negotiate_Spec.Text = string.Format(GetLocalResourceObject("txtComDays_Negotiate_Spec.Text.RequirementDaysBefore").ToString(), oHeading.ReqComDate.ToString("dd MMM yyyy"));
                        }
                        else if (oHeading.ReqCommissionDays != 0)
                        {
                            calReqComDate_Negotiate_Spec.Text = string.Format(GetLocalResourceObject("txtComDays_Negotiate_Spec.Text.RequirementDaysAfter").ToString(), oHeading.ReqCommissionDays.ToString());
                        }
                        else
                        {
                            calReqComDate_Negotiate_Spec.Visible = false;
                        }
                    }
                    else
                    {
                        calReqComDate_Negotiate_Spec.Visible = false;
                    }
                }
                else
                {
                    calReqComDate_Negotiate.Text = "";
                    calReqComDate_Negotiate_Spec.Text = "";
                }

                // Row visibility is decided separately from label text. A row shows when the
                // response supplies the value, and the two date rows also show when the heading
                // requires a date, even if the response gives none.
                if (oResponse.DeliveryDays > 0)
                {
                    RowDeliveryDays.Visible = true;
                }
                if (oResponse.PromDate != DateTime.MinValue)
                {
                    RowDeliveryDate.Visible = true;
                }
                if (oResponse.CommissionDays > 0)
                {
                    RowCommissioningDays.Visible = true;
                }
                if (oResponse.PromComDate != DateTime.MinValue)
                {
                    RowCommissioningDate.Visible = true;
                }
                if (oHeading.ReqDate != DateTime.MinValue)
                {
                    RowDeliveryDate.Visible = true;
                }
                if (oHeading.ReqComDate != DateTime.MinValue)
                {
                    RowCommissioningDate.Visible = true;
                }
            }

            User oUser = new User(UserID);

            // Records whether the price rows are shown. The evaluation-factor row further down
            // depends on it.
            var bTotalVisible = false;
            if (oHeading.VendorPriceReq)
            {
                RowItemPrice.Visible = true;
                RowItemUnits.Visible = true;
                bTotalVisible = true;
                RowTotal.Visible = true;

                // bForeignCurrency decides whether the project-currency equivalent is added in
                // brackets. Vendor users get that conversion only when
                // Globals.ShowVendorPricingConversion allows it.
                var bForeignCurrency = BeldeRen.Project.GetIsForeignCurrencySupported(oResponse.ProjectID);
                if (bForeignCurrency && oUser.isVendor)
                    bForeignCurrency = Globals.ShowVendorPricingConversion;

                if (BeldeRen.Project.GetIsForeignCurrencySupported(oProject.ID))
                {
                    // When the response uses the project currency, the unit price and total use
                    // the project's currency format. The total is Price × Units; for example,
                    // 12.50 × 4 gives 50.00.
                    if (oResponse.CurrencyID == oProject.CurrencyID)
                    {
                        txtPrice_Negotiate.Text = GetLocalResourceObject("txtPrice_Negotiate.Text.UnitPrice") + " " + oResponse.Price.ToString(oProject.CurrencyFormat);
                        lblTotalPrice.Text = string.Format(GetLocalResourceObject("lblTotalPrice.Text.TotalPrice").ToString(), (oResponse.Price * oResponse.Units).ToString(oProject.CurrencyFormat));
                    }
                    else
                    {
                        // In a different currency, the amounts come from ForeignCurrencyComponent
                        // in a three-section format (positive;negative;zero) with the response
                        // currency symbol. With symbol $, 1234.5 shows as "$ 1,234.50", -1234.5 as
                        // "$-1,234.50" and 0 as "$ 0.00". The bracketed part is Price in the
                        // project format.
                        if (bForeignCurrency)
                        {

                            txtPrice_Negotiate.Text = GetLocalResourceObject("txtPrice_Negotiate.Text.UnitPrice") + " " + oResponse.ForeignCurrencyComponent.ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", BeldeRen.Currency.GetSymbol(oResponse.CurrencyID))) + string.Format(" ({0})", oResponse.Price.ToString(oProject.CurrencyFormat));
                            lblTotalPrice.Text = string.Format(GetLocalResourceObject("lblTotalPrice.Text.TotalPrice").ToString(), (oResponse.ForeignCurrencyComponent * oResponse.Units).ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", BeldeRen.Currency.GetSymbol(oResponse.CurrencyID)))) + string.Format(" ({0})", (oResponse.Price * oResponse.Units).ToString(oProject.CurrencyFormat));

                        }
                        else
                        {
                            // Without the conversion, only the response-currency amounts are
                            // shown.
                            txtPrice_Negotiate.Text = GetLocalResourceObject("txtPrice_Negotiate.Text.UnitPrice") + " " + oResponse.ForeignCurrencyComponent.ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", BeldeRen.Currency.GetSymbol(oResponse.CurrencyID)));
                            lblTotalPrice.Text = string.Format(GetLocalResourceObject("lblTotalPrice.Text.TotalPrice").ToString(), (oResponse.ForeignCurrencyComponent * oResponse.Units).ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", BeldeRen.Currency.GetSymbol(oResponse.CurrencyID))));
                        }
                    }
                }
                else
                {
                    // Projects without foreign currency support always price in the project's
                    // currency format.
                    txtPrice_Negotiate.Text = GetLocalResourceObject("txtPrice_Negotiate.Text.UnitPrice") + " " + oResponse.Price.ToString(oProject.CurrencyFormat);
                    lblTotalPrice.Text = string.Format(GetLocalResourceObject("lblTotalPrice.Text.TotalPrice").ToString(), (oResponse.Price * oResponse.Units).ToString(oProject.CurrencyFormat));
                }

                var oUom = new Uom(oHeading.UomID);
                // A heading with UomID 0 shows the LabelUnknown resource in place of a unit name.
                lblUnit_Negotiate.Text = GetLocalResourceObject("lblUnit_Negotiate.Text.NumberUnit") + " " + oResponse.Units + " " + (oHeading.UomID != 0 ? oUom.Name : GetLocalResourceObject("LabelUnknown"));
            }
            else
            {
                RowItemPrice.Visible = false;
                RowItemUnits.Visible = false;
                bTotalVisible = false;
                RowTotal.Visible = false;
            }

            // For non-vendor users, the acceptance checkboxes and the edit button follow the
            // offer-acceptance read permission. The two score buttons follow separate commercial
            // and technical scoring permissions.
            if (oUser.isVendor == false)
            {
                bool bEnable = RoleManager.IsEnable(UserID, oProject.ID, Function.PROJECTENABLESUBMISSIONOFFERACCEPTION, Permisson.Read);
                cbAcceptOfferAsCompliant.Enabled = bEnable;
                cbAcceptOfferAsNonCompliant.Enabled = bEnable;
                cbAcceptOfferDefault.Enabled = bEnable;
                btnEditSubmission.Enabled = bEnable;

                // Both score panels read the first UserResponseLink for this user and response.
                // When there is none, the boxes show "0" with empty comments.
                var redSocres = new UserResponseLinkList(UserID, oResponse.ID, true);
                var bEditC = RoleManager.IsEnable(UserID, oProject.ID, Function.PROJECTENABLESCORING, Permisson.Read);
                var bEditT = RoleManager.IsEnable(UserID, oProject.ID, Function.PROJECTENABLETECHNICALSCORE, Permisson.Read);
                // The commercial panel appears only for headings with Points above zero, and the
                // technical panel only for TechnicalMaxScore above zero.
                if (oHeading.Points > 0)
                {
                    PanelCommercialScore.Visible = true;
                    lblWeighting.Text = string.Format(GetLocalResourceObject("lblWeighting.Text.ItemWeighting").ToString(), oHeading.Weighting);
                    lblMaxScore.Text = string.Format(GetLocalResourceObject("lblMaxScore.MaximumPoint").ToString(), oHeading.Points.ToString());
                    if (redSocres.Count > 0)
                    {
                        txtScore.Text = redSocres[0].CScore.ToString();
                        txtCcomments.Text = redSocres[0].CComments;
                    }
                    else
                    {
                        txtScore.Text = "0";
                        txtCcomments.Text = "";
                    }
                    btnUpdateScore.Enabled = bEditC;
                }
                else
                {
                    PanelCommercialScore.Visible = false;
                }

                if (oHeading.TechnicalMaxScore > 0)
                {
                    PanelTechnicalScore.Visible = true;
                    lblTMaxScore.Text = string.Format(GetLocalResourceObject("lblTMaxScore.MaximumPoint").ToString(), oHeading.TechnicalMaxScore.ToString());
                    if (redSocres.Count > 0)
                    {
                        txtTScore.Text = redSocres[0].TScore.ToString();
                        txtTcomments.Text = redSocres[0].TComments;
                    }
                    else
                    {
                        txtTScore.Text = "0";
                        txtTcomments.Text = "";
                    }
                    btnUpdateTScore.Enabled = bEditT;
                }
                else
                {
                    PanelTechnicalScore.Visible = false;
                }

                // The evaluation factor needs both the global PriceEvaluationFactor switch and
                // visible price rows. Its value is shown rounded to two places, so 1.23456 shows
                // as 1.23.
                if (Globals.PriceEvaluationFactor && bTotalVisible != false)
                {
                    RowEvaluateFactor.Visible = true;
                    btnEvaluateFactor.Enabled = bEditC;
                    txtEvaluateFactor.Text = System.Math.Round(oResponse.EvaluateFactor, 2).ToString();
                }
                else
                {
                    RowEvaluateFactor.Visible = false;
                }
            }
            else
            {
                // Vendor users never see the score, maximum-score or evaluation rows.
                RowMaxScore.Visible = false;
                RowScore.Visible = false;
                PanelCommercialScore.Visible = false;
                PanelTechnicalScore.Visible = false;
                RowEvaluateFactor.Visible = false;
            }

            //to show requirement weighting
            if (oHeading.Weighting > 0)
            {
                lblWeighting.Text = string.Format(GetLocalResourceObject("lblWeighting.Text.ItemWeighting").ToString(), oHeading.Weighting.ToString());
                // Vendor users see the weighting row only when the heading's ShowVendorWeight is
                // set. Other users see it whenever the weighting is positive.
                if (BeldeRen.User.isVendorUser(UserID))
                {
                    if (oHeading.ShowVendorWeight)
                    {
                        RowWeighting.Visible = true;
                    }
                    else
                    {
                        RowWeighting.Visible = false;
                    }
                }
                else
                {
                    RowWeighting.Visible = true;
                }
            }
            else
            {
                RowWeighting.Visible = false;
            }

            // The penalty row starts hidden. It appears only for non-vendor users once the
            // approval status is Revision or later, and only when the heading has a day rate or a
            // delivery date. The update link needs write permission on the heading's ID.
            RowPenaltyRate.Visible = false;
            if ((oHeading.PenaltyDayRate > 0) || (oHeading.DelDate != DateTime.MinValue))
            {
                if ((BeldeRen.User.isVendorUser(UserID) == false) && (oProject.ApprovalStatus >= BeldeRen.ApprovalStatus.Revision))
                {
                    RowPenaltyRate.Visible = true;
                    lblPenalty.Text = string.Format(GetLocalResourceObject("lblPenalty.Text.Penalty").ToString(), oHeading.PenaltyDayRate.ToString(oProject.CurrencyFormat));
                    LinkButtonUpdatePenalty.Visible = true;
                    LinkButtonUpdatePenalty.Enabled = RoleManager.IsEnable(UserID, oHeading.ID, Permisson.Write);
                }
            }

            // Loads the submitter and the viewer so SetAcceptOptions can compare their vendor
            // flags and business units.
            var oSubmittedUser = new User(oResponse.UpdateUserID);
            var oCurrentUser = new User(UserID);
            SetAcceptOptions(oResponse, oCurrentUser, oSubmittedUser, workingMode);

            txtComment_Negotiate.Text = oResponse.Text.ToString();
            // The compliance label text is set only when the response has a ComplianceID above
            // zero.
            if (oHeading.ComplianceSelectRequired)
            {
                RowShowCompliance.Visible = true;
                if (oResponse.ComplianceID > 0)
                {
                    drpCompliance_Negotiate.Text = oResponse.ComplianceDescription;
                }
            }
            else
            {
                RowShowCompliance.Visible = false;
            }

            //Bind Attachment
            oResponse.ResponseAttachments.Clear();
            rptAttachment_Negotiate.DataSource = oResponse.ResponseAttachments;
            rptAttachment_Negotiate.DataBind();
        }

        /// <summary>
        /// Chooses which acceptance choice, if any, is offered. All panels start hidden, and b
        /// records whether one was made visible, which finally decides RowAcceptAsCompliant. Only
        /// Negotiate mode or amendment responses can reach a choice.
        /// </summary>
        private void SetAcceptOptions(BeldeRen.Response oResponse, User oCurrentUser, User oSubmittedUser, WorkingMode workingMode)
        {
            PanelAcceptAsCompliant.Visible = false;
            PanelAcceptAsNonCompliant.Visible = false;
            PanelAcceptDefault.Visible = false;
            lblAcceptedBy.Visible = false;
            bool b = false;

            if (workingMode == WorkingMode.Negotiate || oResponse.Amendment == 1)
            {
                // A non-zero Accept counts as accepted. The acceptance handlers store the
                // accepting user's ID there.
                if (Convert.ToBoolean(oResponse.Accept) == false)
                {//not accepted
                    // Non-vendor viewers can accept only responses submitted by a vendor user, and
                    // are offered both the compliant and the non-compliant choice.
                    if (oCurrentUser.isVendor == false)
                    {
                        if (oSubmittedUser.isVendor == false)
                        {
                            PanelAcceptAsCompliant.Visible = false;
                            PanelAcceptAsNonCompliant.Visible = false;
                            PanelAcceptDefault.Visible = false;
                        }
                        else
                        {
                            PanelAcceptAsNonCompliant.Visible = true;
                            PanelAcceptAsCompliant.Visible = true;
                            b = true;
                            PanelAcceptDefault.Visible = false;
                        }
                    }
                    else
                    {
                        //If accepted record exists for the same user or another user of the organisation
                        //but for a different offer, then do not allow to accept again.
                        var oResponses = new Responses(oResponse.ProjectID, oResponse.HeadingID, oResponse.VendorID, true, oCurrentUser.ID);
                        // For a vendor viewer, any accepted response among those this query
                        // returns for the same project, heading and vendor blocks a further
                        // acceptance and also hides the edit button.
                        var bExists = false;
                        for (int i = 0; i < oResponses.Count; i++)
                        {
                            if (Convert.ToBoolean(oResponses[i].Accept))
                            {
                                bExists = true;
                            }
                        }
                        if (bExists)
                        {
                            PanelAcceptAsCompliant.Visible = false;
                            PanelAcceptAsNonCompliant.Visible = false;
                            PanelAcceptDefault.Visible = false;
                            btnEditSubmission.Visible = false;
                        }
                        else
                        {
                            // Otherwise, a vendor viewer from a different business unit than the
                            // submitter gets the default acceptance checkbox. A viewer in the same
                            // business unit gets none.
                            if (oSubmittedUser.BusinessUnit.ID == oCurrentUser.BusinessUnit.ID)
                            {
                                PanelAcceptAsCompliant.Visible = false;
                                PanelAcceptAsNonCompliant.Visible = false;
                                PanelAcceptDefault.Visible = false;
                            }
                            else
                            {
                                PanelAcceptAsNonCompliant.Visible = false;
                                PanelAcceptAsCompliant.Visible = false;
                                PanelAcceptDefault.Visible = true;
                                b = true;
                            }
                        }
                    }
                    // The default checkbox label depends on whether the response is an amendment
                    // or an offer.
                    if (oResponse.Amendment == 1)
                    {
                        cbAcceptOfferDefault.Text = GetLocalResourceObject("cbAcceptOfferDefault.Text.RevisionAccepted").ToString();
                    }
                    else
                    {
                        cbAcceptOfferDefault.Text = GetLocalResourceObject("cbAcceptOfferDefault.Text.OfferAccepted").ToString();
                    }
                }
                else
                {//accepted
                    // Once a response is accepted, vendor users lose the edit button.
                    if (oCurrentUser.isVendor)
                    {
                        btnEditSubmission.Visible = false;
                    }
                }
            }
            else
            {//Normal Mode
                Convert.ToBoolean(oResponse.Accept);

            }

            // b is true only when one of the choice panels was made visible, so the row holding
            // them appears only then.
            RowAcceptAsCompliant.Visible = b;
        }

        /// <summary>
        /// Sets everything to 'invisible'
        /// </summary>
        private void ResetSubmission()
        {
            //-- Dates and daqs

            RowDeliveryDate.Visible = false;
            RowDeliveryDays.Visible = false;
            RowCommissioningDate.Visible = false;
            RowCommissioningDays.Visible = false;

            //-- Pricing
            RowItemPrice.Visible = false;
            RowItemUnits.Visible = false;

            //-- Evaluation score
            RowEvaluateFactor.Visible = false;

            //-- Total
            RowTotal.Visible = false;
        }

        /// <summary>
        /// Opens the embedded editor by hiding the accept panels and the edit button, then
        /// initializes SubmissionEditor1 from the hidden fields.
        /// </summary>
        protected void btnEditSubmission_Click(object sender, EventArgs e)
        {
            PanelEditSubmission.Visible = true;
            PanelAcceptAsCompliant.Visible = false;
            PanelAcceptAsNonCompliant.Visible = false;
            PanelAcceptDefault.Visible = false;
            btnEditSubmission.Visible = false;

            var oResponse = new Response(Convert.ToInt32(hdResponseID.Value));
            var workingMode = (WorkingMode)Convert.ToInt32(hdWorkingMode.Value);
            // The length check keeps Convert.ToBoolean off an empty value when the popup overload
            // never ran. The text "True" selects the popup overload of the editor.
            if (hdisPopup.Value.Length > 0 && Convert.ToBoolean(hdisPopup.Value))
            {
                SubmissionEditor1.Initialize(oResponse, workingMode, Convert.ToInt32(hdVendorID.Value), true);
            }
            else
            {
                SubmissionEditor1.Initialize(oResponse, workingMode, Convert.ToInt32(hdVendorID.Value));
            }
        }

        /// <summary>
        /// Stores the current UserID in Accept and sets ComplianceID to 2 (the compliant handler
        /// uses 1). It then rebinds through Initialize with this same object so the view shows the
        /// accepted state, and raises ResponseAccepted.
        /// </summary>
        protected void cbAcceptOfferAsNonCompliant_CheckedChanged(object sender, EventArgs e)
        {
            var oResponse = new Response(Convert.ToInt32(hdResponseID.Value));
            oResponse.Accept = UserID;
            oResponse.ComplianceID = 2;

            Initialize(oResponse, (WorkingMode)Convert.ToInt32(hdWorkingMode.Value), Convert.ToInt32(hdVendorID.Value));
            OnResponseAccepted(new ChangeEventArgs());
        }

        /// <summary>
        /// Works like the non-compliant handler but sets ComplianceID to 1.
        /// </summary>
        protected void cbAcceptOfferAsCompliant_CheckedChanged(object sender, EventArgs e)
        {
            var oResponse = new Response(Convert.ToInt32(hdResponseID.Value));
            oResponse.Accept = UserID;
            oResponse.ComplianceID = 1;

            Initialize(oResponse, (WorkingMode)Convert.ToInt32(hdWorkingMode.Value), Convert.ToInt32(hdVendorID.Value));
            OnResponseAccepted(new ChangeEventArgs());
        }

        /// <summary>
        /// Records acceptance by the current user but leaves ComplianceID as it was.
        /// </summary>
        protected void CheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            var oResponse = new Response(Convert.ToInt32(hdResponseID.Value));
            oResponse.Accept = UserID;

            Initialize(oResponse, (WorkingMode)Convert.ToInt32(hdWorkingMode.Value), Convert.ToInt32(hdVendorID.Value));
            OnResponseAccepted(new ChangeEventArgs());
        }

        private void OnOfferAccepted(Response oResponse)
        {
        }

        /// <summary>
        /// Closes the editor without saving. It recomputes the accept panels from the stored
        /// response and shows the edit button again.
        /// </summary>
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            var oResponse = new Response(Convert.ToInt32(hdResponseID.Value));
            var oResponseUser = new User(oResponse.UpdateUserID);
            var oCurrentUser = new User(UserID);

            SetAcceptOptions(oResponse, oCurrentUser, oResponseUser, (WorkingMode)Convert.ToInt32(hdWorkingMode.Value));

            PanelEditSubmission.Visible = false;
            btnEditSubmission.Visible = true;
        }

        /// <summary>
        /// Accepts a commercial score only if the text is non-empty and its integer value lies
        /// between 0 and the heading's Points inclusive. With Points 10, "7" passes while "11" or
        /// "-1" brings up the alert. The score and comments go onto the user's link for this
        /// response, and ResponseScored is raised.
        /// </summary>
        protected void btnUpdateScore_Click(object sender, EventArgs e)
        {
            var oResponse = new Response(Convert.ToInt32(hdResponseID.Value));
            var oHeading = new Heading(oResponse.HeadingID, "");
            if (txtScore.Text != "" && System.Convert.ToInt32(txtScore.Text) <= oHeading.Points && System.Convert.ToInt32(txtScore.Text) > -1)
            {
                var redSocres = new UserResponseLinkList(UserID, oResponse.ID, true);
                if (redSocres.Count == 0)
                {
                    // Creates the user's link for this response when none exists, so redSocres[0]
                    // is always available below.
                    redSocres.Add(UserID, oResponse.ID);
                }
                var oRedSocre = new UserResponseLink(redSocres[0].ID, UserID);
                oRedSocre.CScore = Convert.ToInt32(txtScore.Text);
                oRedSocre.CComments = txtCcomments.Text;

                OnResponseScored(new ChangeEventArgs());
            }
            else
            {
                // Single quotes in the resource text are escaped so the message stays inside the
                // JavaScript string literal. The {0} placeholder is filled with the maximum
                // points.
                RegisterJavaScript(string.Format("alert('{0}'); ", string.Format(GetLocalResourceObject("AlertMSG.Score").ToString().Replace("'", "\\'"), oHeading.Points.ToString())));
            }
        }

        protected void txtScore_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The technical counterpart of btnUpdateScore_Click. Its limit is TechnicalMaxScore, and
        /// it sets TScore and TComments on the same link.
        /// </summary>
        protected void btnUpdateTScore_Click(object sender, EventArgs e)
        {
            var oResponse = new Response(Convert.ToInt32(hdResponseID.Value));
            var oHeading = new Heading(oResponse.HeadingID, "");
            if (txtTScore.Text != "" && System.Convert.ToInt32(txtTScore.Text) <= oHeading.TechnicalMaxScore && System.Convert.ToInt32(txtTScore.Text) > -1)
            {
                var redSocres = new UserResponseLinkList(UserID, oResponse.ID, true);
                if (redSocres.Count == 0)
                {
                    redSocres.Add(UserID, oResponse.ID);
                }
                var oRedSocre = new UserResponseLink(redSocres[0].ID, UserID);
                oRedSocre.TScore = Convert.ToInt32(txtTScore.Text);
                oRedSocre.TComments = txtTcomments.Text;

                OnResponseScored(new ChangeEventArgs());
            }
            else
            {
                RegisterJavaScript(string.Format("alert('{0}'); ", string.Format(GetLocalResourceObject("AlertMSG.Score").ToString().Replace("'", "\\'"), oHeading.TechnicalMaxScore.ToString())));
            }
        }

        /// <summary>
        /// Opens the penalty form and hides its link. The input starts at 0, right-aligned, with
        /// key presses passed to vNumbers along with the current culture's decimal separator.
        /// </summary>
        protected void LinkButtonUpdatePenalty_Click(object sender, EventArgs e)
        {
            PanelUpdatePenalty.Visible = true;
            LinkButtonUpdatePenalty.Visible = false;

            TextBoxNewPenalty.Attributes.Add("onKeyPress", string.Format("javascript:vNumbers('{0}',true, false,this.value)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            TextBoxNewPenalty.Text = "0";
            TextBoxNewPenalty.Style.Add("text-align", "right");
        }

        /// <summary>
        /// Closes the form, then loads the heading through the response. The text is parsed with
        /// Convert.ToDecimal in the current culture; text that fails to parse leaves the existing
        /// rate. The label is refreshed either way in the project's currency format.
        /// </summary>
        protected void LinkButtonSavePenalty_Click(object sender, EventArgs e)
        {
            PanelUpdatePenalty.Visible = false;
            LinkButtonUpdatePenalty.Visible = true;


            var heading = new Heading(BeldeRen.Response.GetHeadingID(Convert.ToInt32(hdResponseID.Value)), UserID);
            try
            {
                heading.PenaltyDayRate = Convert.ToDecimal(TextBoxNewPenalty.Text);
            }
            catch { }
            lblPenalty.Text = string.Format(GetLocalResourceObject("lblPenalty.Text.Penalty").ToString(), heading.PenaltyDayRate.ToString(Project.GetCurrencyFormat(Convert.ToInt32(ProjectID.Value))));
        }

        protected void LinkButtonCancel_Click(object sender, EventArgs e)
        {
            // Closes the penalty form without reading the entered value.
            PanelUpdatePenalty.Visible = false;
            LinkButtonUpdatePenalty.Visible = true;
        }

        /// <summary>
        /// Runs a command posted in hdButtonAction. The value must have at least four
        /// pipe-separated parts, and part 1 is converted to an integer for every function,
        /// including ADDRESPONSE.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            var commandValue = hdButtonAction.Value;
            var args = commandValue.Split('|');
            var oFunction = args[0];
            var oValue = args[2];
            var responseId = Convert.ToInt32(args[1]);
            var currentValue = args[3];

            var bUpdated = false;
            var oRespnose = new Response(responseId);
            switch (oFunction)
            {
                // ADDRESPONSE reads a heading ID from the value part and adds a new response for
                // the vendor held in session. responseId is switched to the new response so the
                // refresh below renders it, and its units default to the heading's Unit.
                case "ADDRESPONSE":
                    {
                        var oHeading1 = new Heading(Convert.ToInt32(oValue), UserID);
                        //--Get the currency and the current response of the selected heading
                        var responses = new Responses(oHeading1.ProjectID, oHeading1.ID, Convert.ToInt32(Session["SelectedVendorID"]), true, UserID);
                        oRespnose = responses.Add();
                        var project = new Project(oRespnose.ProjectID, UserID);
                        responseId = oRespnose.ID;
                        oRespnose.Units = oHeading1.Unit;
                        // The first response on a Published, Open project with no bid submission
                        // status shows a warning and moves the bid status to InProgress.
                        if (project.Status == ProjectStatusType.Published && project.ApprovalStatus == BeldeRen.ApprovalStatus.Open && project.BidSubmitStatus == BidSubmissionStatus.None)
                        {
                            string message = "alert('" + GetLocalResourceObject("LabelAlertMSG.Warning").ToString().Replace("'", "\\'") + "'); ";
                            RegisterJavaScript(message);
                            project.BidSubmitStatus = BidSubmissionStatus.InProgress;
                        }

                        // When the heading needs response text or has a delivery requirement, the
                        // client script EditSubmission(responseId, headingId) is emitted to open
                        // the editor for the new response.
                        if (oHeading1.ResponseRequired == true || oHeading1.ReqDeliveryDays != 0 || oHeading1.ReqDate != DateTime.MinValue)
                        {
                            string message = string.Format("EditSubmission({0}, {1}); ", oRespnose.ID, oHeading1.ID);
                            RegisterJavaScript(message);
                        }
                        bUpdated = true;
                        break;
                    }
                case "SAVERESPONSE":

                    switch (oValue)
                    {
                        // UNIT reads currentValue as an integer unit count.
                        case "UNIT":
                            {
                                oRespnose.Units = Convert.ToInt32(currentValue);
                                bUpdated = true;
                                break;
                            }
                        // LOCALPRICE removes the response's currency symbol before parsing. A
                        // parse failure leaves bUpdated false, so nothing is stamped or refreshed.
                        case "LOCALPRICE":
                            {
                                try
                                {
                                    oRespnose.ForeignCurrencyComponent = System.Convert.ToDecimal(currentValue.Replace(oRespnose.CurrencySymbol, ""));
                                    bUpdated = true;
                                }
                                catch { }
                                break;
                            }
                        // LOCALCOSTCOMPONENT removes the project's currency symbol instead of the
                        // response's.
                        case "LOCALCOSTCOMPONENT":
                            {
                                var project = new Project(oRespnose.ProjectID, UserID);
                                try
                                {
                                    oRespnose.LocalCostComponent = System.Convert.ToDecimal(currentValue.Replace(project.CurrencySymbol, ""));
                                    bUpdated = true;
                                }
                                catch { }
                                break;
                            }
                    }

                    break;
                // ComplianceID is always assigned, but it counts as an update only when it
                // changes. A change to 2, the value the non-compliant accept stores, also queues
                // an alert asking the user to edit. The script key "EditSubmission" makes the
                // alert register once per page.
                case "UPDATECOMPLIANT":
                    var iComplianceId = oRespnose.ComplianceID;

                    oRespnose.ComplianceID = Convert.ToInt32(currentValue);

                    if (iComplianceId != Convert.ToInt32(currentValue))
                    {
                        bUpdated = true;

                        if (Convert.ToInt32(currentValue) == 2)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "EditSubmission", "alert('" + GetLocalResourceObject("PleaseEditSubmission").ToString() + "'); ", true);
                        }
                    }

                    break;
                // A currency change always counts as an update.
                case "UPDATECURRENCY":
                    oRespnose.CurrencyID = Convert.ToInt32(currentValue);
                    bUpdated = true;
                    break;
            }

            // Unknown function names leave bUpdated false. A counted change stamps UpdateUserID
            // and UpdateTime from Globals.TimeZoneOffSet and re-renders only the response
            // document; the other rows are not rebound.
            if (bUpdated)
            {
                oRespnose.UpdateUserID = UserID;
                oRespnose.UpdateTime = Globals.TimeZoneOffSet;
                BindResponseDetail(Convert.ToInt32(hdVendorID.Value), responseId);
            }
        }

        /// <summary>
        /// An empty factor brings up an alert. Any other text is parsed with Convert.ToDecimal in
        /// the current culture, which matches the separator vNumbers receives in Initialize.
        /// </summary>
        protected void btnEvaluateFactor_Click(object sender, EventArgs e)
        {
            var oResponse = new Response(Convert.ToInt32(hdResponseID.Value));
            if (txtEvaluateFactor.Text == "")
            {
                string message = "alert('" + GetLocalResourceObject("LabelAlertMSG.EvaluateFactorRequired").ToString() + "'); ";

                RegisterJavaScript(message);
            }
            else
            {
                if (txtEvaluateFactor.Text != "")
                {
                    oResponse.EvaluateFactor = Convert.ToDecimal(txtEvaluateFactor.Text);
                }
            }
        }
    }
}
