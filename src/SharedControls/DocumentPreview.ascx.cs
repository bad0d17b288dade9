/*
 * Renders a read-only or editable preview of one document's headings and responses, and applies
 * single-field edits to a response without rebuilding the page. Initialize keeps the document id,
 * project id and display flags in hidden fields, chooses generation options from the user's role
 * and the project's approval status, and writes the generated HTML into a label. The AJAX handler
 * reads those hidden fields back to re-render or to add a response. ButtonAction_Click decodes a
 * pipe-separated action from a hidden field, changes the loaded response, and queues JavaScript
 * that patches the matching client elements by id.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace SharedControls
{
    public partial class DocumentPreview : BaseUserControl
    {
        /// <summary>
        /// Runs on every load so the date picker used by the two SAVEDATE actions always has its
        /// skin set.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            RadCalendar1.Skin = Skin(false, false);

        }

        /// <summary>
        /// Handles every in-place edit on the preview. A vendor user may only act on responses
        /// belonging to their own unit. Date and day edits on a compliant response are checked
        /// against the heading's required dates and days. Unless a case returns early, the shared
        /// tail redraws totals, stamps the updater, flags an unsubmitted bid and redraws the
        /// heading name.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string sAction = this.hdButtonAction.Value;

            // The action is "type|responseID|reftype|value|extra", e.g.
            // "SAVERESPONSE|42|UNIT|5|total_42". The first four parts are always read, so a
            // shorter string throws. The fifth part is read only by cases and totals that use it.
            string[] sta = sAction.Split('|');
            string sType = sta[0];
            int responseID = Convert.ToInt32(sta[1]);
            string reftype = sta[2];
            string selValue = sta[3];

            // bu marks that the line total must be redrawn and bc that the foreign-currency figure
            // must be redrawn. Both use the id after the underscore in the fifth action part.
            bool bu = false;
            bool bc = false;
            // Only ACCEPTRESPONSE clears this, so accepting a response does not record the
            // acceptor as the last updater.
            bool blRecalcTotal = true;

            // The response is loaded before the ownership check, because the check compares its
            // VendorID with the caller's unit.
            Response oResponseOrig = new Response(responseID, "");
            // a vendor changes only its own unit's responses
            if (User.isVendorUser(this.UserID) && oResponseOrig.VendorID != User.GetUnitID(this.UserID))
                return;
            Project oProject = new Project(oResponseOrig.ProjectID, this.UserID);
            // This loads the response's own heading. REFRESH_HEADING and ACCEPTEXCLUSION replace
            // it with the heading id from the fifth part, so the heading name redrawn at the end
            // follows that id.
            Heading heading = new Heading(oResponseOrig.HeadingID, UserID);

            bool bCompliance;
            bool bDeliveryDate;
            bool bCommissioningDate;

            switch (sType)
            {
                // Only the client status text changes here. It shows the response text if there is
                // any. Otherwise a red reminder appears when compliance selection is required and
                // compliance is unset (0) or non-compliant. Otherwise the status is cleared.
                case "SAVESUBMISSION":
                    if (oResponseOrig.Text != "")
                        RegisterJavaScript(string.Format("document.getElementById('responseStatusDiv_{0}').innerHTML = '{1}'; ", sta[1], HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(oResponseOrig.Text))));
                    else if (heading.ComplianceSelectRequired && (oResponseOrig.ComplianceID == 0 || oResponseOrig.ComplianceID == (int)BeldeRen.ComplianceStatusType.NonCompliant))
                        RegisterJavaScript(string.Format("document.getElementById('responseStatusDiv_{0}').innerHTML = '<span style=\"color:red\">" + GetLocalResourceObject("EnterReasonNonCompliant").ToString() + " </span>'; ", oResponseOrig.ID));
                    else
                        RegisterJavaScript(string.Format("document.getElementById('responseStatusDiv_{0}').innerHTML = ''; ", oResponseOrig.ID));
                    break;

                case "REFRESH_HEADING":
                    // Only swaps the heading, so the shared tail redraws the name of the heading
                    // given in the fifth part.
                    heading = new Heading(Convert.ToInt32(sta[4]), UserID);
                    break;

                case "UPDATECURRENCY":
                    // A new currency changes both the foreign-currency figure and the line total,
                    // so both redraw flags are set.
                    oResponseOrig.CurrencyID = Convert.ToInt32(selValue);
                    bu = true;
                    bc = true;
                    break;

                case "ACCEPTEXCLUSION":
                    heading = new Heading(Convert.ToInt32(sta[4]), UserID);
                    // Records the acceptance for the caller's unit. It then reads back who
                    // accepted and when, formatted as day, short month and year, to fill the
                    // AcknowledgeBy resource template.
                    Heading.SetVendorAcceptExclusion(heading.ID, User.GetUnitID(UserID), UserID);
                    RegisterJavaScript(string.Format("document.getElementById('ExcludeStatus_{0}').innerHTML = '<span class=\"elreNo_InfoText\">" + this.GetLocalResourceObject("AcknowledgeBy").ToString() + "</span>'",
                        heading.ID
                        , User.GetFullName(Heading.GetVendorAcceptExclusionUser(heading.ID, User.GetUnitID(UserID)))
                        , Heading.GetVendorAcceptExclusionDate(heading.ID, User.GetUnitID(UserID)).ToString("dd MMM yyyy")
                        ));
                    break;

                case "ACCEPTRESPONSE":
                    blRecalcTotal = false;
                    // Records the current user as acceptor. Compliance is forced to the chosen
                    // value only when the heading requires a compliance selection.
                    oResponseOrig.Accept = UserID;

                    switch (reftype)
                    {
                        case "ACCEPTCOMPLIANT":
                            if (heading.ComplianceSelectRequired)
                                oResponseOrig.ComplianceID = (int)BeldeRen.ComplianceStatusType.Compliant;

                            break;
                        case "ACCEPTNONCOMPLIANT":
                            if (heading.ComplianceSelectRequired)
                                oResponseOrig.ComplianceID = (int)BeldeRen.ComplianceStatusType.NonCompliant;

                            break;
                    }
                    // The AcceptedBy resource string is a format template. Slot 0 is the response
                    // id, and slots 1 and 2 are the accepting user and acceptance date.
                    RegisterJavaScript(string.Format("document.getElementById('AcceptStatus_{0}').innerHTML = '" + this.GetLocalResourceObject("AcceptedBy").ToString() + "'; ", oResponseOrig.ID, oResponseOrig.AcceptedByUser, oResponseOrig.DateAcceptedString));
                    break;

                case "SAVERESPONSE":
                    switch (reftype)
                    {
                        case "UNIT":
                            // Convert.ToDecimal throws on non-numeric input here, with no catch.
                            oResponseOrig.Units = Convert.ToDecimal(selValue);
                            bu = true;
                            break;

                        case "LOCALPRICE":
                            try
                            {
                                // The response's currency symbol is stripped before parsing. Text
                                // that still fails to parse is ignored: the component stays as it
                                // was and neither total is redrawn.
                                oResponseOrig.ForeignCurrencyComponent = Convert.ToDecimal(selValue.Replace(oResponseOrig.CurrencySymbol, ""));
                                bu = true;
                                bc = true;
                            }
                            catch (Exception) { }
                            break;

                        case "LOCALCOSTCOMPONENT":
                            try
                            {
                                // The same as the local price, but it strips the project's
                                // currency symbol and redraws only the line total.
                                oResponseOrig.LocalCostComponent = Convert.ToDecimal(selValue.Replace(oProject.CurrencySymbol, ""));
                                bu = true;
                            }
                            catch (Exception) { }
                            break;

                        case "DELIVERYDAYS":
                            // Nothing is stored when the day count is unchanged, but the
                            // commissioning adjustment below still runs.
                            if (oResponseOrig.DeliveryDays != Convert.ToInt32(selValue))
                            {
                                if (oResponseOrig.ComplianceID == (int)BeldeRen.ComplianceStatusType.Compliant)
                                {
                                    bDeliveryDate = false;
                                    // A required date counts only if it is set and not already
                                    // past. Example: the required date is 10 days ahead and 12
                                    // days are entered, so now + 12 passes it, the old value is
                                    // put back and the user is alerted.
                                    if (heading.ReqDate >= BeldeRen.Utils.Globals.TimeZoneOffSet && heading.ReqDate != DateTime.MinValue
                                        && (BeldeRen.Utils.Globals.TimeZoneOffSet).AddDays(Convert.ToInt32(selValue)) > heading.ReqDate)
                                        bDeliveryDate = true;

                                    // A required day limit of 0 means no limit. Otherwise any
                                    // offer above the limit is rejected.
                                    if (heading.ReqDeliveryDays >0 && Convert.ToInt32(selValue) > heading.ReqDeliveryDays)
                                        bDeliveryDate = true;

                                    if (bDeliveryDate)
                                    {
                                        RegisterJavaScript(string.Format("document.getElementById('DeliveryDays_{0}').value = '{1}'; ", oResponseOrig.ID, oResponseOrig.DeliveryDays));
                                        this.AlertDeliveryDateValidation();
                                        return;
                                    }
                                }

                                // Days and a promised date are alternatives. Entering days clears
                                // the promised date, and the delivery cell then shows the
                                // EnterDate text instead of a date.
                                oResponseOrig.DeliveryDays = Convert.ToInt32(selValue);
                                oResponseOrig.PromDate = DateTime.MinValue;
                                RegisterJavaScript(string.Format("document.getElementById('DeliveryContent_{0}').innerHTML = '{1}'; ", oResponseOrig.ID, this.GetDeliveryDateString(oResponseOrig)));
                            }
                            // Commissioning cannot come before delivery. Example: commissioning is
                            // 20 days and delivery is now 30, so commissioning becomes 30 and its
                            // input is updated. A commissioning value of 0 is left alone.
                            if (oResponseOrig.CommissionDays != 0 && oResponseOrig.CommissionDays < Convert.ToInt32(selValue))
                            {
                                oResponseOrig.CommissionDays = Convert.ToInt32(selValue);
                                RegisterJavaScript(string.Format("document.getElementById('CommissioningDays_{0}').value = '{1}'; ", oResponseOrig.ID, selValue));
                            }
                            break;

                        case "COMMISSIONINGDAYS":
                            // Fewer commissioning days than delivery days is refused with an
                            // alert, unless delivery is 0.
                            if (oResponseOrig.DeliveryDays != 0 && Convert.ToInt32(selValue) < oResponseOrig.DeliveryDays)
                            {
                                Alert(this.GetLocalResourceObject("RelativeCommissioning").ToString());
                            }
                            else
                            {
                                if (oResponseOrig.CommissionDays != Convert.ToInt32(selValue))
                                {
                                    // This mirrors the delivery-day check, using the heading's
                                    // required commissioning date and day limit.
                                    if (oResponseOrig.ComplianceID == (int)BeldeRen.ComplianceStatusType.Compliant)
                                    {
                                        bCommissioningDate = false;
                                        if (heading.ReqComDate >= BeldeRen.Utils.Globals.TimeZoneOffSet && heading.ReqComDate != DateTime.MinValue
                                        && (BeldeRen.Utils.Globals.TimeZoneOffSet).AddDays(Convert.ToInt32(selValue)) > heading.ReqComDate)
                                            bCommissioningDate = true;

                                        if (heading.ReqCommissionDays > 0 && Convert.ToInt32(selValue) > heading.ReqCommissionDays)
                                            bCommissioningDate = true;

                                        if (bCommissioningDate)
                                        {
                                            RegisterJavaScript(string.Format("document.getElementById('CommissioningDays_{0}').value = '{1}'; ", oResponseOrig.ID, oResponseOrig.CommissionDays));
                                            this.AlertDeliveryDateValidation();
                                            return;
                                        }
                                    }

                                    // Entering commissioning days clears the promised
                                    // commissioning date, just as entering delivery days clears
                                    // the promised delivery date.
                                    oResponseOrig.CommissionDays = Convert.ToInt32(selValue);
                                    oResponseOrig.PromComDate = DateTime.MinValue;

                                    RegisterJavaScript(string.Format("document.getElementById('CommissioningContent_{0}').innerHTML = '{1}'; ", oResponseOrig.ID, this.GetCommissioningDateString(oResponseOrig)));
                                }
                            }
                            break;
                    }
                    break;
                case "UPDATECOMPLIANT":
                    // A selection of 0 is ignored. The compliance cell is not redrawn, but the
                    // shared tail still runs.
                    if (Convert.ToInt32(selValue) == 0)
                        break;

                    int oldcompliant = oResponseOrig.ComplianceID;
                    oResponseOrig.ComplianceID = Convert.ToInt32(selValue);
                    if (oldcompliant != Convert.ToInt32(selValue))
                    {
                        // For selection 2, a response with no text gets an alert and the client
                        // EditSubmission function opens the editor. The status cell then shows the
                        // red reminder.
                        if (Convert.ToInt32(selValue) == 2)
                        {
                            if (oResponseOrig.Text == "")
                            {
                                RegisterJavaScript(string.Format("alert('" + this.GetStringFromResource("EnterReasonNonCompliant") + "'); EditSubmission({0}, {1}); ", oResponseOrig.ID, oResponseOrig.HeadingID));
                                RegisterJavaScript(string.Format("document.getElementById('responseStatusDiv_{0}').innerHTML = '<span style=\"color:red\">" + GetLocalResourceObject("EnterReasonNonCompliant").ToString() + "</span>'; ", oResponseOrig.ID));
                            }
                        }
                        else
                        {
                            //the offered dates must be within the constraint dates to become compliant
                            bCompliance = false;
                            // Here bCompliance becomes true when any offer breaks a constraint.
                            // Both offered days (counted from now) and a promised date are tested
                            // against the required date. An unset promised date is
                            // DateTime.MinValue and never exceeds anything.
                            if (heading.ReqDate >= Globals.TimeZoneOffSet && heading.ReqDate != DateTime.MinValue)
                            {
                                if (oResponseOrig.PromDate > heading.ReqDate)
                                    bCompliance = true;
                                if (Globals.TimeZoneOffSet.AddDays(oResponseOrig.DeliveryDays) > heading.ReqDate)
                                    bCompliance = true;
                            }
                            // The required day limits are turned into dates from now. Example:
                            // with a limit of 30, a promised date 35 days ahead is a breach.
                            if (heading.ReqDeliveryDays > 0)
                            {
                                if (oResponseOrig.DeliveryDays > heading.ReqDeliveryDays)
                                    bCompliance = true;
                                if (oResponseOrig.PromDate > Globals.TimeZoneOffSet.AddDays(heading.ReqDeliveryDays))
                                    bCompliance = true;
                            }
                            if (heading.ReqCommissionDays > 0)
                            {
                                if (oResponseOrig.CommissionDays > heading.ReqCommissionDays)
                                    bCompliance = true;
                                if (oResponseOrig.PromComDate > Globals.TimeZoneOffSet.AddDays(heading.ReqCommissionDays))
                                    bCompliance = true;
                            }
                            if (heading.ReqComDate >= Globals.TimeZoneOffSet && heading.ReqComDate != DateTime.MinValue)
                            {
                                if (Globals.TimeZoneOffSet.AddDays(oResponseOrig.CommissionDays) > heading.ReqComDate)
                                    bCompliance = true;
                                if (oResponseOrig.PromComDate > heading.ReqComDate)
                                    bCompliance = true;
                            }

                            if (bCompliance)
                            {
                                oResponseOrig.ComplianceID = oldcompliant;
                                this.AlertDeliveryDateValidation();
                                return;
                            }

                            // A heading that takes no response, no vendor price and no required
                            // response keeps no text once the response becomes compliant.
                            if (!heading.ResponseAllowed && !heading.VendorPriceReq && !heading.ResponseRequired)
                            {
                                oResponseOrig.Text = "";
                                RegisterJavaScript(string.Format("document.getElementById('responseStatusDiv_{0}').innerHTML = ''; ", oResponseOrig.ID));
                            }
                            else
                            {
                                RegisterJavaScript(string.Format("document.getElementById('responseStatusDiv_{0}').innerHTML = '{1}'; ", oResponseOrig.ID, HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(oResponseOrig.Text))));
                            }
                        }
                        // The show or hide class depends on the compliance that was just set. See
                        // GetVisibilityClass.
                        RegisterJavaScript(string.Format("document.getElementById('ViewContent_{0}').className = '{1}'; ", oResponseOrig.ID, this.GetVisibilityClass(oResponseOrig)));
                    }
                    // This runs for any non-zero selection, including when nothing changed or the
                    // change was refused. In every such case the cell is redrawn from the current
                    // ComplianceID.
                    RegisterJavaScript(string.Format("document.getElementById('complianceStatusDiv_{0}').innerHTML = '{1}'; ", oResponseOrig.ID, oResponseOrig.ComplianceDescription));

                    break;

                case "SAVEDATE_Delivery":
                    // Only calendar days are compared, so today is accepted and yesterday is
                    // refused.
                    if (RadCalendar1.SelectedDate.Date < Globals.TimeZoneOffSet.Date)
                        Alert(this.GetLocalResourceObject("DeliveryDateNotinPast").ToString());
                    else
                    {
                        // Only a compliant response on a heading that requires a compliance
                        // selection is held to the required delivery date and day limit. A breach
                        // puts the previously promised date back on screen.
                        if (heading.ComplianceSelectRequired && oResponseOrig.ComplianceID == (int)BeldeRen.ComplianceStatusType.Compliant)
                        {
                            //validate that the offered date is still contained within the constraint dates if the previous compliance setting was non compliant
                            bDeliveryDate = false;
                            if (heading.ReqDate >= BeldeRen.Utils.Globals.TimeZoneOffSet && heading.ReqDate  != DateTime.MinValue
                                && RadCalendar1.SelectedDate > heading.ReqDate)
                                bDeliveryDate = true;
                            if (heading.ReqDeliveryDays > 0)
                                if(RadCalendar1.SelectedDate > Globals.TimeZoneOffSet.AddDays(heading.ReqDeliveryDays))
                                    bDeliveryDate = true;

                            if (bDeliveryDate)
                            {
                                RegisterJavaScript(string.Format("document.getElementById('DeliveryContent_{0}').innerHTML = '{1}'; ", oResponseOrig.ID, oResponseOrig.PromDateString));
                                this.AlertDeliveryDateValidation();
                                return;
                            }
                        }

                        // The promised commissioning date is pulled forward to the new delivery
                        // date when it is set and earlier. That keeps commissioning on or after
                        // delivery.
                        if (oResponseOrig.PromComDate != DateTime.MinValue && oResponseOrig.PromComDate < RadCalendar1.SelectedDate.Date)
                        {
                            oResponseOrig.PromComDate = RadCalendar1.SelectedDate.Date;
                            RegisterJavaScript(string.Format("document.getElementById('CommissioningContent_{0}').innerHTML = '{1}'; ", oResponseOrig.ID, oResponseOrig.PromComDateString));
                        }
                        oResponseOrig.PromDate = RadCalendar1.SelectedDate.Date;
                        RegisterJavaScript(string.Format("document.getElementById('DeliveryContent_{0}').innerHTML = '{1}'; ", oResponseOrig.ID, oResponseOrig.PromDateString));
                        // A promised date replaces the day count, so the days are zeroed on the
                        // server and in the input.
                        oResponseOrig.DeliveryDays = 0;
                        RegisterJavaScript(string.Format("document.getElementById('DeliveryDays_{0}').value = '0'; ", oResponseOrig.ID));
                    }
                    break;

                case "SAVEDATE_Commissioning":
                    // Commissioning earlier than the promised delivery date is refused. When there
                    // is no delivery date, any selected date passes this test.
                    if (oResponseOrig.PromDate != DateTime.MinValue && RadCalendar1.SelectedDate.Date < oResponseOrig.PromDate)
                    {
                        Alert(this.GetLocalResourceObject("CommissioningNotBefore").ToString());
                    }
                    else
                    {
                        if (heading.ComplianceSelectRequired && oResponseOrig.ComplianceID == (int)BeldeRen.ComplianceStatusType.Compliant)
                        {
                            //validate that the offered date is still contained within the constraint dates if the previous compliance setting was non compliant
                            bCommissioningDate = false;
                            if (heading.ReqComDate >= BeldeRen.Utils.Globals.TimeZoneOffSet && heading.ReqComDate != DateTime.MinValue
                                && RadCalendar1.SelectedDate > heading.ReqComDate)
                                bCommissioningDate = true;

                            // The day limit is turned into a date from now, so the selected date
                            // is compared with now + ReqCommissionDays.
                            if (heading.ReqCommissionDays > 0)
                                if (RadCalendar1.SelectedDate > (BeldeRen.Utils.Globals.TimeZoneOffSet).AddDays(Convert.ToInt32(heading.ReqCommissionDays)))
                                    bCommissioningDate = true;

                            if (bCommissioningDate)
                            {
                                RegisterJavaScript(string.Format("document.getElementById('CommissioningContent_{0}').innerHTML = '{1}'; ", oResponseOrig.ID, oResponseOrig.PromComDateString));
                                this.AlertDeliveryDateValidation();
                                return;
                            }
                        }


                        // As with delivery, a promised commissioning date replaces the
                        // commissioning day count, which becomes 0.
                        oResponseOrig.PromComDate = RadCalendar1.SelectedDate.Date;
                        RegisterJavaScript(string.Format("document.getElementById('CommissioningContent_{0}').innerHTML = '{1}'; ", oResponseOrig.ID, oResponseOrig.PromComDateString));
                        oResponseOrig.CommissionDays = 0;
                        RegisterJavaScript(string.Format("document.getElementById('CommissioningDays_{0}').value = '0'; ", oResponseOrig.ID));
                    }
                    break;

            }
            
            if (bc)
            {
                // The converted figure is shown only when the project supports foreign currency.
                // For vendor users, a global setting must also allow it.
                bool fSupported = Project.GetIsForeignCurrencySupported(oProject.ID);
                if (fSupported && User.isVendorUser(this.UserID))
                    fSupported = Globals.ShowVendorPricingConversion;

                string totztext = string.Format("{0}", oResponseOrig.ForeignCurrencyComponent.ToString("#,##0.00;-#,##0.00;0.00"));
                string ftotal = string.Empty;
                if (fSupported)
                {
                    // Example: a project exchange rate of 1.5 and a foreign component of 200 show
                    // " (300)" in the project's currency format.
                    ftotal = string.Format(" ({0})", (Currency.GetProjectExchangeRate(oProject.ID, oResponseOrig.CurrencyID) * oResponseOrig.ForeignCurrencyComponent).ToString(Project.GetCurrencyFormat(oProject.ID)));
                    // The target element id is the text after the first underscore in the fifth
                    // action part, e.g. "total_42" gives 42.
                    string[] fst = sta[4].Split('_');
                    RegisterJavaScript(string.Format("document.getElementById('foreigntotalDiv_{0}').innerHTML = '{1}'; ", fst[1], ftotal));
                }
            }

            
            if (bu)
            {
                string stot = string.Empty;
                if (Project.GetIsForeignCurrencySupported(oProject.ID))
                {
                    // With no foreign component, only Price × Units in the project format is
                    // shown.
                    if(oResponseOrig.ForeignCurrencyComponent == 0)
                        stot = string.Format(" {0}", (oResponseOrig.Price * oResponseOrig.Units).ToString(Project.GetCurrencyFormat(oProject.ID)));
                    else
                    {
                        string ex = string.Format(String.Format("<br>({0})<BR />", (oResponseOrig.Price * oResponseOrig.Units).ToString(Project.GetCurrencyFormat(oProject.ID))));
                        // Example: local component 100, foreign component 50 and 3 units show "300
                        // + sym 150" in the two currencies. Price × Units follows in parentheses
                        // on a new line.
                        stot = string.Format("{0} + {1} {2}", (oResponseOrig.LocalCostComponent * oResponseOrig.Units).ToString(Project.GetCurrencyFormat(oProject.ID)), (oResponseOrig.ForeignCurrencyComponent * oResponseOrig.Units).ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(oResponseOrig.CurrencyID))), ex);
                    }
                }
                else
                {
                    stot = string.Format(" {0}", (oResponseOrig.Price * oResponseOrig.Units).ToString(Project.GetCurrencyFormat(oProject.ID)));
                }
                string[] ss = sta[4].Split('_');
                RegisterJavaScript(string.Format("document.getElementById('totalDiv_{0}').innerHTML = '{1}'; ", ss[1], stot));
            }

            if (blRecalcTotal)
            {
                // The updater and update time are recorded for every action except accepting a
                // response.
                oResponseOrig.UpdateUserID = this.UserID;
                oResponseOrig.UpdateTime = Globals.TimeZoneOffSet;
            }
            //this will show warning that user haven't submitted bid
            if (oProject.Status == BeldeRen.ProjectStatusType.Live && oProject.ApprovalStatus == BeldeRen.ApprovalStatus.VendorReview)
            {
                // While the project is live and in vendor review, the first change to a bid that
                // is not started, or only started, alerts the user and marks the bid ChangeMade.
                // After that the alert no longer appears.
                if (oProject.BidSubmitStatus == BeldeRen.BidSubmissionStatus.NotStarted || oProject.BidSubmitStatus == BeldeRen.BidSubmissionStatus.Started)
                {
                    // Single quotes are escaped because the message sits inside a single-quoted
                    // JavaScript string.
                    string msg = string.Format("alert('{0}'); ", this.GetLocalResourceObject("LabelAlertMSG.Warning").ToString().Replace("'", "\\'"));
                    RegisterJavaScript(msg);
                    oProject.BidSubmitStatus = BeldeRen.BidSubmissionStatus.ChangeMade;
                }
            }
            

            // This runs last for every action that did not return early. It redraws the heading
            // title as validated for the session's selected vendor, which is 0 when none is
            // stored.
            RegisterJavaScript(string.Format("document.getElementById(\"Heading_{0}\").innerHTML = \"{1}\"; ", heading.ID, heading.GetValidatedName(Convert.ToInt32(Session["SelectedVendorID"]),false)));
 

        }

        private void AlertDeliveryDateValidation()
        {
            // The resource text goes straight into a single-quoted alert, so an apostrophe in it
            // would end the string.
            string rawmsg = string.Format("alert('{0}'); ", this.GetLocalResourceObject("LabelAlertMSG.DeliveryDate4").ToString());
            RegisterJavaScript(rawmsg);
        }

        /// <summary>
        /// Loads the response by id and applies the same rule as the overload below.
        /// </summary>
        protected string GetVisibilityClass(int iResponseID)
        {
            Response r = new Response(iResponseID, "");
            //have this future proof for an update of heading object visibility
            return GetVisibilityClass(r);
        }

        /// <summary>
        /// Returns the CSS class that shows or hides a response's content on the client.
        /// </summary>
        protected string GetVisibilityClass(Response oResponse)
        {
            // A non-compliant response is always shown, whatever the heading settings.
            if (oResponse.ComplianceID == (int)BeldeRen.ComplianceStatusType.NonCompliant)
                return "ClientShow";

            Heading heading = new Heading(oResponse.HeadingID, this.UserID);

            // Otherwise the content is shown only when the heading asks for a vendor price or a
            // response, or requires a compliance selection while allowing a response.
            if (heading.VendorPriceReq || heading.ResponseRequired || (heading.ComplianceSelectRequired && heading.ResponseAllowed))
            {
                return "ClientShow";
            }
            else
            {
                return "ClientHide";
            }
        }

        /// <summary>
        /// Returns the text for the delivery cell. With no date and no days, a red "Enter date"
        /// prompt is shown. With days but no date, the EnterDate resource is shown. Otherwise the
        /// formatted promised date is shown.
        /// </summary>
        private string GetDeliveryDateString(Response r)
        {
            if (r.PromDate == DateTime.MinValue)
            {
                if (r.DeliveryDays == 0)
                    return @"<span class=""elreNo_RedText"">Enter date</span>";
                else
                    return this.GetLocalResourceObject("EnterDate").ToString();
            }
            else
                return r.PromDateString;
        }
        /// <summary>
        /// The commissioning counterpart of GetDeliveryDateString, with the same three outcomes.
        /// </summary>
        private string GetCommissioningDateString(Response r)
        {
            if (r.PromComDate == DateTime.MinValue)
            {
                if (r.CommissionDays == 0)
                    return @"<span class=""elreNo_RedText"">Enter date</span>";
                else
                    return this.GetLocalResourceObject("EnterDate").ToString();
            }
            else
                return r.PromComDateString;
        }

        

        /// <summary>
        /// Must run before the AJAX handler, because REFRESHPREVIEW and ADDRESPONSE rebuild the
        /// preview from the hidden fields set here.
        /// </summary>
        public void Initialize(int iDocumentID, int iProjectID, bool bShowsettings, bool bShowExclusion)
        {
            hdProjectID.Value = iProjectID.ToString();
            hdDocumentID.Value = iDocumentID.ToString();
            hdShowSettings.Value = bShowsettings.ToString();
            hdShowExclusion.Value = bShowExclusion.ToString();

            int vendorid = 0;
            // A missing or "0" selected vendor leaves vendorid at 0.
            if (Session["SelectedVendorID"] != null)
            {
                if (Session["SelectedVendorID"].ToString() != "0")
                    vendorid = Convert.ToInt32(Session["SelectedVendorID"]);
            }

            GenerateDocument generateDoc = new GenerateDocument(this.UserID, vendorid);
            // Projects of type 3 also show the pricing quotation.
            if (Project.GetProjectTypeID(iProjectID) == 3)
                generateDoc.GenerateOptions.ShowPricingQuotation = true;

            generateDoc.GenerateOptions.ShowHeadingSettings = bShowsettings;
            generateDoc.GenerateOptions.ShowExclusion = bShowExclusion;

            
            generateDoc.GenerateOptions.ShowHeadingPreviewButton = true;
            generateDoc.GenerateOptions.ShowPricing = true;
            generateDoc.GenerateOptions.ClientID = "DocumentPreview";

            // The accept checkbox appears only for users whose role enables accepting bid
            // submission responses on this project.
            generateDoc.GenerateOptions.ShowAcceptCheckbox = RoleManager.IsEnable(UserID, iProjectID, Function.BidSubmissionResponseAccept, Permisson.Enable);

            // Responses can be edited and added only by a vendor user, and only while the project
            // is in vendor review. ButtonAction_Click and ADDRESPONSE check the same conditions.
            if (User.isVendorUser(this.UserID) && Project.GetApprovalStatus(iProjectID) == BeldeRen.ApprovalStatus.VendorReview)
            {
                generateDoc.GenerateOptions.ResponseItemEditable = true;
                generateDoc.GenerateOptions.ShowAddResponseButton = true;
                generateDoc.GenerateOptions.ShowSubmissionEditButton = true;
            }
            else
            {
                generateDoc.GenerateOptions.ResponseItemEditable = false;
            }
            if (Session["EditLanguage"] != null)
            {
                generateDoc.GenerateOptions.LanguageID = Convert.ToInt32(Session["EditLanguage"]);
            }
            
            // Non-vendor users see submission content and prices only if their role grants each
            // permission separately.
            if (!User.isVendorUser(this.UserID))
            {
                generateDoc.GenerateOptions.PermissionToViewSubmissionContent = RoleManager.IsEnable(UserID, Convert.ToInt32(this.hdProjectID.Value), Function.ViewBidSubmissionContent, Permisson.Enable);
                generateDoc.GenerateOptions.PermissionToViewSubmissionPrice = RoleManager.IsEnable(UserID, Convert.ToInt32(this.hdProjectID.Value), Function.ViewBidSubmissionPricing, Permisson.Enable);
            }

            //set the IsPreview to not run the normal submission generator to speed this up
            generateDoc.GenerateOptions.IsPreview = true;

            
            // The preview is rebuilt in full and replaces the label's contents.
            lblHeadingDetail.Text = generateDoc.GenerateSingleDocumentPreview(iDocumentID, this.UserID);
        }

   


        /// <summary>
        /// The argument is "TYPE|ids|headingID". The second part must be present for every type,
        /// because it is split before the switch. Only ADDRESPONSE reads the third part.
        /// </summary>
        protected void RadAjaxPanel2_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
        {
             string request = e.Argument;

             string[] sData = request.Split('|');
             char[] charSeparator = new char[] { ',' };
             string[] docIDs = sData[1].Split(charSeparator);

             string requestType = sData[0];

             switch (requestType)
             {
                 case "REFRESHPREVIEW":
                     // Re-renders with the values stored by the last Initialize call.
                     Initialize(Convert.ToInt32(hdDocumentID.Value), Convert.ToInt32(hdProjectID.Value), Convert.ToBoolean(hdShowSettings.Value), Convert.ToBoolean(hdShowExclusion.Value));
                     break;
                 case "ADDRESPONSE":
                     //the same condition that shows the add-response link (Initialize): a vendor on an open tender
                     Heading heading = new Heading(Convert.ToInt32(sData[2]), this.UserID);
                     if (!User.isVendorUser(this.UserID) || Project.GetApprovalStatus(heading.ProjectID) != BeldeRen.ApprovalStatus.VendorReview)
                         break;
                     // The response collection is loaded for the heading's project, the heading
                     // and the session's selected vendor. Add returns the newly created response.
                     Responses responses = new Responses(heading.ProjectID, heading.ID, Convert.ToInt32(Session["SelectedVendorID"]), true, this.UserID);
                     Response newResponse = responses.Add();
                     Project oProject = new Project(newResponse.ProjectID, UserID);
                     int containerID = newResponse.ID;
                     //update the qty through from the heading to the response
                     newResponse.Units = heading.Unit;

                           //this will show warning that user haven't submitted bid
                        if (oProject.Status == BeldeRen.ProjectStatusType.Live && oProject.ApprovalStatus == BeldeRen.ApprovalStatus.VendorReview)
                        {
                            // The same first-change bid warning that ButtonAction_Click raises.
                            if (oProject.BidSubmitStatus == BeldeRen.BidSubmissionStatus.NotStarted || oProject.BidSubmitStatus == BeldeRen.BidSubmissionStatus.Started)
                            {
                                string msg = string.Format("alert('{0}'); ", this.GetLocalResourceObject("LabelAlertMSG.Warning").ToString().Replace("'", "\\'"));
                                RegisterJavaScript(msg);
                                oProject.BidSubmitStatus = BeldeRen.BidSubmissionStatus.ChangeMade;
                            }
                        }
                        
                     //update the page
                     Initialize(Convert.ToInt32(hdDocumentID.Value), Convert.ToInt32(hdProjectID.Value), Convert.ToBoolean(hdShowSettings.Value), Convert.ToBoolean(hdShowExclusion.Value));
                     // Rebuilds the preview so the new response appears.
                     break;
                 
             }
      
    }

}
}
