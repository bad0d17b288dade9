/*
 * Shows, for one requirement heading, which vendor rules apply: exclusion acknowledgement, date
 * entry, delivery and commissioning terms, text and compliance demands, pricing, and a dropdown
 * for choosing the excluded vendor. Initialize loads the heading and its project's approval
 * status, then calls one Bind method per table row. Each binder hides or shows its row and turns
 * RowHeading on when its row shows. BindRowExcludeVendor must run first, because every other
 * binder except BindRowRequirement stays hidden while the exclusion row is visible. The heading ID
 * and AllProjectPhases flag are kept in hidden fields, so the save and acknowledge handlers can
 * rerun Initialize on postback before raising VendorExcluded or AcceptClicked.
 */
namespace SharedControls
{
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using BeldeRen;

    public partial class RequirementNotes : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The bShow argument passed to each binder is an upper limit on that row's visibility,
        /// which the binder narrows further with its own checks. For a project type outside the
        /// four cases no binder runs, so the rows keep whatever visibility they already had.
        /// </summary>
        public void Initialize(int iHeadingID, bool AllProjectPhases)
        {
            HelpControl1.Initialize(false, "ReqNotesHelp");
            // Each rebind starts the acknowledgement checkbox unticked, including right after an
            // acknowledgement.
            CheckBoxExcluded.Checked = false;
            // The postback handlers rebuild the control from these two hidden fields alone.
            hdHeadingID.Value = iHeadingID.ToString();
            hdAllProjectPhases.Value = AllProjectPhases.ToString();

            Heading oHeading = new Heading(iHeadingID, UserID);
            BeldeRen.ApprovalStatus appStatus = Project.GetApprovalStatus(oHeading.ProjectID);

            // RowHeading starts hidden so that it ends up visible only if at least one binder
            // shows a row.
            RowHeading.Visible = false;

            ProjectType oProjectType = (ProjectType)Project.GetProjectTypeID(oHeading.ProjectID);

            switch (oProjectType)
            {
                case ProjectType.Project:

                    BindRowExcludeVendor(oHeading, true, AllProjectPhases, appStatus);

                    // This parses as Exclude == 0 || ((vendor && Exclude == own unit) || !vendor).
                    // Non-vendor users therefore always get the detail rows bound with true. A
                    // vendor gets them only when Exclude is zero or equals its own unit. Example:
                    // a vendor of unit 7 passes with Exclude 7 and fails with Exclude 5, which
                    // leaves every detail row hidden.
                    if (oHeading.Exclude == 0 ||
                        (User.isVendorUser(UserID) && oHeading.Exclude == User.GetUnitID(UserID) ||
                         !User.isVendorUser(UserID)))
                    {
                        BindRowDateEntry(oHeading, true, AllProjectPhases, appStatus);
                        BindRowDelDays_Negotiate(oHeading, true, AllProjectPhases, appStatus);
                        BindComDays_Negotiate(oHeading, true, AllProjectPhases, appStatus);
                        BindRowPromDate_Negotiate(oHeading, true, AllProjectPhases, appStatus);
                        BindRowPromComDate_Negotiate(oHeading, true, AllProjectPhases, appStatus);
						BindRowVendorMustSubmitText(oHeading, true, AllProjectPhases, appStatus);
						BindRowVendorMustSelectCompliance(oHeading, true, AllProjectPhases, appStatus);
						BindRowAllowDataOnNonCompliant(oHeading, true, AllProjectPhases, appStatus);
                        BindRowSupplyPricing(oHeading, true, AllProjectPhases, appStatus);
                    }
                    else
                    {
                        BindRowDateEntry(oHeading, false, AllProjectPhases, appStatus);
                        BindRowDelDays_Negotiate(oHeading, false, AllProjectPhases, appStatus);
                        BindComDays_Negotiate(oHeading, false, AllProjectPhases, appStatus);
                        BindRowPromDate_Negotiate(oHeading, false, AllProjectPhases, appStatus);
                        BindRowPromComDate_Negotiate(oHeading, false, AllProjectPhases, appStatus);
						BindRowVendorMustSubmitText(oHeading, false, AllProjectPhases, appStatus);
						BindRowVendorMustSelectCompliance(oHeading, false, AllProjectPhases, appStatus);
						BindRowAllowDataOnNonCompliant(oHeading, false, AllProjectPhases, appStatus);
                        BindRowSupplyPricing(oHeading, false, AllProjectPhases, appStatus);
                    }

                    // Ordinary projects never show bid pricing, and only non-vendor users are
                    // offered the exclusion dropdown.
                    BindRowBidPricing(oHeading, false, AllProjectPhases, appStatus);

                    if (User.isVendorUser(UserID))
                    {
                        BindRowRequirement(oHeading, false, AllProjectPhases, appStatus);
                    }
                    else
                    {
                        BindRowRequirement(oHeading, true, AllProjectPhases, appStatus);
                    }

                    break;

                // Library headings bind every row with false, so all rows end hidden.
                case ProjectType.Library:
                    BindRowExcludeVendor(oHeading, false, AllProjectPhases, appStatus);
                    BindRowDateEntry(oHeading, false, AllProjectPhases, appStatus);
                    BindRowDelDays_Negotiate(oHeading, false, AllProjectPhases, appStatus);
                    BindComDays_Negotiate(oHeading, false, AllProjectPhases, appStatus);
                    BindRowPromDate_Negotiate(oHeading, false, AllProjectPhases, appStatus);
                    BindRowPromComDate_Negotiate(oHeading, false, AllProjectPhases, appStatus);
					BindRowVendorMustSubmitText(oHeading, false, AllProjectPhases, appStatus);
					BindRowVendorMustSelectCompliance(oHeading, false, AllProjectPhases, appStatus);
					BindRowAllowDataOnNonCompliant(oHeading, false, AllProjectPhases, appStatus);
                    BindRowSupplyPricing(oHeading, false, AllProjectPhases, appStatus);
                    BindRowBidPricing(oHeading, false, AllProjectPhases, appStatus);
                    BindRowRequirement(oHeading, false, AllProjectPhases, appStatus);
                    break;

                // Templates hide the exclusion, vendor text, compliance, supply pricing and
                // requirement rows. They still allow date entry, the delivery and commissioning
                // terms, and bid pricing.
                case ProjectType.Template:
                    BindRowExcludeVendor(oHeading, false, AllProjectPhases, appStatus);
                    BindRowDateEntry(oHeading, true, AllProjectPhases, appStatus);
                    BindRowDelDays_Negotiate(oHeading, true, AllProjectPhases, appStatus);
                    BindComDays_Negotiate(oHeading, true, AllProjectPhases, appStatus);
                    BindRowPromDate_Negotiate(oHeading, true, AllProjectPhases, appStatus);
                    BindRowPromComDate_Negotiate(oHeading, true, AllProjectPhases, appStatus);
					BindRowVendorMustSubmitText(oHeading, false, AllProjectPhases, appStatus);
					BindRowVendorMustSelectCompliance(oHeading, false, AllProjectPhases, appStatus);
					BindRowAllowDataOnNonCompliant(oHeading, false, AllProjectPhases, appStatus);
                    BindRowSupplyPricing(oHeading, false, AllProjectPhases, appStatus);
                    BindRowBidPricing(oHeading, true, AllProjectPhases, appStatus);
                    BindRowRequirement(oHeading, false, AllProjectPhases, appStatus);
                    break;

                // Sub-projects hide every row, the same as libraries.
                case ProjectType.SubProject:
                    BindRowExcludeVendor(oHeading, false, AllProjectPhases, appStatus);
                    BindRowDateEntry(oHeading, false, AllProjectPhases, appStatus);
                    BindRowDelDays_Negotiate(oHeading, false, AllProjectPhases, appStatus);
                    BindComDays_Negotiate(oHeading, false, AllProjectPhases, appStatus);
                    BindRowPromDate_Negotiate(oHeading, false, AllProjectPhases, appStatus);
                    BindRowPromComDate_Negotiate(oHeading, false, AllProjectPhases, appStatus);
					BindRowVendorMustSubmitText(oHeading, false, AllProjectPhases, appStatus);
					BindRowVendorMustSelectCompliance(oHeading, false, AllProjectPhases, appStatus);
					BindRowAllowDataOnNonCompliant(oHeading, false, AllProjectPhases, appStatus);
                    BindRowSupplyPricing(oHeading, false, AllProjectPhases, appStatus);
                    BindRowBidPricing(oHeading, false, AllProjectPhases, appStatus);
                    BindRowRequirement(oHeading, false, AllProjectPhases, appStatus);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The row and its three inner controls are reset to hidden before deciding, so a rebind
        /// never leaves a stale checkbox or label showing. A heading that needs no submission
        /// returns with the row hidden, which also leaves the later binders unblocked.
        /// </summary>
        private void BindRowExcludeVendor(Heading oHeading, bool bShow, bool AllProjectPhases, BeldeRen.ApprovalStatus appStatus)
        {
            RowExcludeVendor.Visible = false;
            CheckBoxExcluded.Visible = false;
            LabelAcceptedByVendor.Visible = false;
            LabelNotAcceptedByVendor.Visible = false;

            if (!oHeading.SubmissionRequired)
            {
                return;
            }

            if (bShow)
            {
                // A project with sub-projects never shows the exclusion row; BindRowRequirement
                // applies the same check.
                bShow = !Project.GetHasSubProjects(oHeading.ProjectID);
            }

            // Only a positive Exclude value can lead to the row; zero and negative values keep it
            // hidden.
            if (bShow && (oHeading.Exclude > 0))
            {
                // A vendor sees the row only when Exclude names another unit. It then sees either
                // the acknowledgement label or the checkbox to acknowledge. The label is filled
                // with the current user's full name and the recorded date.
                if (User.isVendorUser(UserID))
                {
                    if (oHeading.Exclude != User.GetUnitID(UserID))
                    {
                        RowExcludeVendor.Visible = true;

                        if (Heading.GetHasVendorAcceptExclusion(oHeading.ID, User.GetUnitID(UserID)))
                        {
                            LabelAcceptedByVendor.Text =
                                string.Format(GetLocalResourceObject("AcknowledgedBy").ToString(), User.GetFullName(UserID),
                                              Heading.GetVendorAcceptExclusionDate(oHeading.ID,
                                                                                   User.GetUnitID(UserID)).ToString(
                                                                                       "dd MMM yyyy"));
                            LabelAcceptedByVendor.Visible = true;
                        }
                        else
                        {
                            CheckBoxExcluded.Visible = true;
                        }
                    }
                }
                else
                {
                    // A non-vendor sees the status for the vendor held in
                    // Session["SelectedVendorID"]; with no selection, nothing is shown. Here the
                    // label names the user who recorded the acknowledgement. The checkbox is never
                    // offered in this branch, because its handler records acknowledgement for the
                    // current user's own unit.
                    if (Session["SelectedVendorID"] != null)
                    {
                        int vendorID = Convert.ToInt32(Session["SelectedVendorID"]);

                        if (oHeading.Exclude != vendorID)
                        {
                            RowExcludeVendor.Visible = true;

                            if (Heading.GetHasVendorAcceptExclusion(oHeading.ID, vendorID))
                            {
                                LabelAcceptedByVendor.Text =
                                    string.Format(GetLocalResourceObject("AcknowledgedBy").ToString(),
                                                  User.GetFullName(Heading.GetVendorAcceptExclusionUser(oHeading.ID,
                                                                                                        vendorID)),
                                                  Heading.GetVendorAcceptExclusionDate(oHeading.ID, vendorID).ToString(
                                                      "dd MMM yyyy"));
                                LabelAcceptedByVendor.Visible = true;
                            }
                            else
                            {
                                LabelNotAcceptedByVendor.Visible = true;
                            }
                        }
                    }
                }
            }

            if (RowExcludeVendor.Visible)
            {
                RowHeading.Visible = true;
            }
        }

        /// <summary>
        /// Unlike the other binders, this one ignores RowExcludeVendor. It shows the dropdown only
        /// when the project has no sub-projects and the approval status is exactly Approved. It
        /// sets LinkButtonSave's enabled state from the user's ProjectEdit write permission on
        /// every call, even when the row stays hidden.
        /// </summary>
        private void BindRowRequirement(Heading oHeading, bool bShow, bool AllProjectPhases, BeldeRen.ApprovalStatus appStatus)
        {
            if (bShow)
            {
                bShow = !Project.GetHasSubProjects(oHeading.ProjectID);
            }

            if (bShow)
            {
                if (appStatus == BeldeRen.ApprovalStatus.Approved)
                {
                    RowRequirement.Visible = true;

                    DropDownListExclude.DataValueField = "UnitID";
                    DropDownListExclude.DataTextField = "BusinessName";
                    // The dropdown lists the project's vendor units left after FilterNoBids, keyed
                    // by UnitID.
                    UnitProjectLinkList oList = new UnitProjectLinkList(UserID, oHeading.ProjectID, false);

                    oList.LoadVendorUnitsByProject();

                    oList.FilterNoBids();

                    DropDownListExclude.DataSource = oList;
                    DropDownListExclude.DataBind();

                    // Both fixed entries are inserted at index 0, so the second insert pushes the
                    // first one down. The final order is AnyVendor ("0"), then NoVendorExcluded
                    // ("1"), then the vendor units.
                    DropDownListExclude.Items.Insert(0, new ListItem(GetLocalResourceObject("NoVendorExcluded").ToString(), "1"));
                    DropDownListExclude.Items.Insert(0, new ListItem(GetLocalResourceObject("AnyVendor").ToString(), "0"));

                    // In ASP.NET, setting SelectedValue to a value that is not among the items
                    // throws. The empty catch then leaves the list without that selection.
                    try
                    {
                        DropDownListExclude.SelectedValue = oHeading.Exclude.ToString();
                    }
                    catch
                    {
                    }
                }
                else
                {
                    RowRequirement.Visible = false;
                }
            }
            else
            {
                RowRequirement.Visible = false;
            }

            if (RowRequirement.Visible)
            {
                RowHeading.Visible = true;
            }

            LinkButtonSave.Enabled = RoleManager.IsEnable(UserID, oHeading.ProjectID, Function.ProjectEdit,
                                                          Permisson.Write);
        }

        /// <summary>
        /// Shown only while the exclusion row is hidden, the heading has priced items, and approval
        /// is at most PendingSubmission; AllProjectPhases lifts the status limit. That limit is
        /// lower than the Approved limit the other binders use.
        /// </summary>
        private void BindRowBidPricing(Heading oHeading, bool bShow, bool AllProjectPhases, BeldeRen.ApprovalStatus appStatus)
        {
            if (bShow && !RowExcludeVendor.Visible)
            {
                if (oHeading.HasPricedItems && ((appStatus <= BeldeRen.ApprovalStatus.PendingSubmission) || AllProjectPhases))
                {
                    LabelBidPricing.Text = GetLocalResourceObject("LabelBidPricingResource1.Text").ToString();
                    RowBidPricing.Visible = true;
                    RowHeading.Visible = true;
                }
                else
                {
                    RowBidPricing.Visible = false;
                }
            }
            else
            {
                RowBidPricing.Visible = false;
            }
        }

        private void BindRowSupplyPricing(Heading oHeading, bool bShow, bool AllProjectPhases,
                                          BeldeRen.ApprovalStatus appStatus)
        {
            // Shown when VendorPriceReq converts to true and approval is at most Approved. When
            // AllProjectPhases is set, any status qualifies.
            if (bShow && !RowExcludeVendor.Visible)
            {
                if (Convert.ToBoolean(oHeading.VendorPriceReq) &&
                    ((appStatus <= BeldeRen.ApprovalStatus.Approved) || AllProjectPhases))
                {
                    LabelSupplyPricing.Text = GetLocalResourceObject("LabelSupplyPricing.SupplyPrice").ToString();
                    RowSupplyPricing.Visible = true;
                    RowHeading.Visible = true;
                }
                else
                {
                    RowSupplyPricing.Visible = false;
                }
            }
            else
            {
                RowSupplyPricing.Visible = false;
            }
        }

        private void BindRowAllowDataOnNonCompliant(Heading oHeading, bool bShow, bool AllProjectPhases,
                                          BeldeRen.ApprovalStatus appStatus)
        {
            // Depends on ResponseAllowed, with the same Approved limit that AllProjectPhases
            // lifts.
            if (bShow && !RowExcludeVendor.Visible)
            {
                if (oHeading.ResponseAllowed == true &&
                    ((appStatus <= BeldeRen.ApprovalStatus.Approved) || AllProjectPhases))
                {
                    lblAllowDataOnNonCompliant.Text = GetLocalResourceObject("lblAllowDataOnNonCompliant.SupplyCompliant").ToString();
					RowAllowDataOnNonCompliant.Visible = true;
                    RowHeading.Visible = true;
                }
                else
                {
                    RowAllowDataOnNonCompliant.Visible = false;
                }
            }
            else
            {
                RowAllowDataOnNonCompliant.Visible = false;
            }
        }

        private void BindRowVendorMustSelectCompliance(Heading oHeading, bool bShow, bool AllProjectPhases,
                                          BeldeRen.ApprovalStatus appStatus)
        {
            // Unlike the pricing, date and day-count binders, this one and
            // BindRowVendorMustSubmitText ignore AllProjectPhases. Once approval is past Approved,
            // the row hides regardless.
            if (bShow && !RowExcludeVendor.Visible)
            {
                if (oHeading.ComplianceSelectRequired == true &&
                    appStatus <= BeldeRen.ApprovalStatus.Approved)
                {
                    lblVendorMustSelectCompliance.Text = GetLocalResourceObject("lblVendorMustSelectCompliance.SelectCompliance").ToString();
                    RowVendorMustSelectCompliance.Visible = true;
                    RowHeading.Visible = true;
                }
                else
                {
                    RowVendorMustSelectCompliance.Visible = false;
                }
            }
            else
            {
                RowVendorMustSelectCompliance.Visible = false;
            }
        }

        private void BindRowVendorMustSubmitText(Heading oHeading, bool bShow, bool AllProjectPhases,
                                          BeldeRen.ApprovalStatus appStatus)
        {
            if (bShow && !RowExcludeVendor.Visible)
            {
                // Depends on ResponseRequired, not the ResponseAllowed flag used by
                // BindRowAllowDataOnNonCompliant.
                if (oHeading.ResponseRequired == true &&
                    appStatus <= BeldeRen.ApprovalStatus.Approved)
                {
                    lblVendorMustSubmitText.Text = GetLocalResourceObject("LabelVendorSupplyText").ToString();
                    RowVendorMustSubmitText.Visible = true;
                    RowHeading.Visible = true;
                }
                else
                {
                    RowVendorMustSubmitText.Visible = false;
                }
            }
            else
            {
                RowVendorMustSubmitText.Visible = false;
            }
        }

        /// <summary>
        /// A ReqComDate of DateTime.MinValue means no commissioning date is set, so the row stays
        /// hidden. Otherwise the date is formatted as dd MMM yyyy into the resource pattern.
        /// </summary>
        private void BindRowPromComDate_Negotiate(Heading oHeading, bool bShow, bool AllProjectPhases,
                                                  BeldeRen.ApprovalStatus appStatus)
        {
            if (bShow && !RowExcludeVendor.Visible)
            {
                if (oHeading.ReqComDate != DateTime.MinValue)
                {
                    if ((appStatus <= BeldeRen.ApprovalStatus.Approved) || AllProjectPhases)
                    {
                        calReqComDate_Negotiate_Spec.Text =
                            string.Format(GetLocalResourceObject("calReqComDate_Negotiate_Spec.CommissioningBefore").ToString(), 
                            oHeading.ReqComDate.ToString("dd MMM yyyy"));
                        RowPromComDate_Negotiate.Visible = true;
                        RowHeading.Visible = true;
                    }
                    else
                    {
                        RowPromComDate_Negotiate.Visible = false;
                    }
                }
                else
                {
                    RowPromComDate_Negotiate.Visible = false;
                }
            }
            else
            {
                RowPromComDate_Negotiate.Visible = false;
            }
        }

        /// <summary>
        /// Same rule for the delivery date, except the text is built by joining the resource
        /// string, a space and the date, not by filling a pattern.
        /// </summary>
        private void BindRowPromDate_Negotiate(Heading oHeading, bool bShow, bool AllProjectPhases,
                                               BeldeRen.ApprovalStatus appStatus)
        {
            if (bShow && !RowExcludeVendor.Visible)
            {
                if (oHeading.ReqDate != DateTime.MinValue)
                {
                    if ((appStatus <= BeldeRen.ApprovalStatus.Approved) || AllProjectPhases)
                    {
                        CalPromDate_Negotiate_Spec.Text = GetLocalResourceObject("CalPromDate_Negotiate_Spec.DeliveryBefore").ToString() + " " +
                                                          oHeading.ReqDate.ToString("dd MMM yyyy");
                        RowPromDate_Negotiate.Visible = true;
                        RowHeading.Visible = true;
                    }
                    else
                    {
                        RowPromDate_Negotiate.Visible = false;
                    }
                }
                else
                {
                    RowPromDate_Negotiate.Visible = false;
                }
            }
            else
            {
                RowPromDate_Negotiate.Visible = false;
            }
        }

        /// <summary>
        /// A commission-day count of zero means none was asked for. Any other value, negatives
        /// included, shows the row with the count filled into the resource pattern.
        /// </summary>
        private void BindComDays_Negotiate(Heading oHeading, bool bShow, bool AllProjectPhases,
                                           BeldeRen.ApprovalStatus appStatus)
        {
            if (bShow && !RowExcludeVendor.Visible)
            {
                if (oHeading.ReqCommissionDays != 0)
                {
                    if ((appStatus <= BeldeRen.ApprovalStatus.Approved) || AllProjectPhases)
                    {
                        txtComDays_Negotiate_Spec.Text = string.Format(GetLocalResourceObject("txtComDays_Negotiate_Spec.CommissioningDays").ToString(),
                                                                       oHeading.ReqCommissionDays.ToString());
                        RowComDays_Negotiate.Visible = true;
                        RowHeading.Visible = true;
                    }
                    else
                    {
                        RowComDays_Negotiate.Visible = false;
                    }
                }
                else
                {
                    RowComDays_Negotiate.Visible = false;
                }
            }
            else
            {
                RowComDays_Negotiate.Visible = false;
            }
        }

        /// <summary>
        /// Same rule as the commission days, applied to ReqDeliveryDays.
        /// </summary>
        private void BindRowDelDays_Negotiate(Heading oHeading, bool bShow, bool AllProjectPhases,
                                              BeldeRen.ApprovalStatus appStatus)
        {
            if (bShow && !RowExcludeVendor.Visible)
            {
                if (oHeading.ReqDeliveryDays != 0)
                {
                    if ((appStatus <= BeldeRen.ApprovalStatus.Approved) || AllProjectPhases)
                    {
                        txtDelDays_Negotiate_Spec.Text = txtDelDays_Negotiate_Spec.Text =
                                                         string.Format(GetLocalResourceObject("txtDelDays_Negotiate_Spec.DeliveryDays").ToString(),
                                                                       oHeading.ReqDeliveryDays.ToString());
                        RowDelDays_Negotiate.Visible = true;
                        RowHeading.Visible = true;
                    }
                    else
                    {
                        RowDelDays_Negotiate.Visible = false;
                    }
                }
                else
                {
                    RowDelDays_Negotiate.Visible = false;
                }
            }
            else
            {
                RowDelDays_Negotiate.Visible = false;
            }
        }

        /// <summary>
        /// No text is set here. The row shows when ReqDateShow is set and either approval is
        /// NotSubmitted or the project is a template. So for a non-template project, date entry
        /// disappears once approval leaves NotSubmitted, even when AllProjectPhases is set.
        /// </summary>
        private void BindRowDateEntry(Heading oHeading, bool bShow, bool AllProjectPhases, BeldeRen.ApprovalStatus appStatus)
        {
            if (bShow && !RowExcludeVendor.Visible)
            {
                if ((oHeading.ReqDateShow && appStatus == BeldeRen.ApprovalStatus.NotSubmitted) ||
                    (Project.isTemplate(oHeading.ProjectID) && oHeading.ReqDateShow))
                {
                    RowDateEntry.Visible = true;
                }
                else
                {
                    RowDateEntry.Visible = false;
                }
            }
            else
            {
                RowDateEntry.Visible = false;
            }
        }

        /// <summary>
        /// Rebuilds the heading from the stored ID and assigns the chosen dropdown value to
        /// Exclude. It then rebinds every row from the hidden fields and raises VendorExcluded.
        /// Convert.ToInt32 throws if the hidden field or the selected value is not numeric.
        /// </summary>
        protected void LinkButtonSave_Click(object sender, EventArgs e)
        {
            Heading oHeading = new Heading(Convert.ToInt32(hdHeadingID.Value), UserID);
            oHeading.Exclude = Convert.ToInt32(DropDownListExclude.SelectedValue);
            Initialize(Convert.ToInt32(hdHeadingID.Value), Convert.ToBoolean(hdAllProjectPhases.Value));

            OnVendorExcluded(new ChangeEventArgs());
        }

        /// <summary>
        /// Raised after a vendor acknowledges an exclusion through CheckBoxExcluded.
        /// </summary>
        public event OnChangeEventHandler AcceptClicked;

        protected virtual void OnAcceptClicked(ChangeEventArgs e)
        {
            // The null check skips the call when no handler is subscribed; invoking a null event
            // would throw NullReferenceException.
            if (AcceptClicked != null)
            {
                AcceptClicked(this, e);
            }
        }

        /// <summary>
        /// Raised after LinkButtonSave assigns a new Exclude value and the rows are rebound.
        /// </summary>
        public event OnChangeEventHandler VendorExcluded;

        protected virtual void OnVendorExcluded(ChangeEventArgs e)
        {
            if (VendorExcluded != null)
            {
                VendorExcluded(this, e);
            }
        }

        /// <summary>
        /// Records the acknowledgement for the current user's own unit, reruns Initialize so
        /// BindRowExcludeVendor rebuilds the row from the recorded state, then notifies
        /// AcceptClicked subscribers. The checkbox's own value is never read, so any change event
        /// records an acknowledgement.
        /// </summary>
        protected void CheckBoxExcluded_CheckedChanged(object sender, EventArgs e)
        {
            Heading.SetVendorAcceptExclusion(Convert.ToInt32(hdHeadingID.Value), User.GetUnitID(UserID), UserID);

            Initialize(Convert.ToInt32(hdHeadingID.Value), Convert.ToBoolean(hdAllProjectPhases.Value));

            OnAcceptClicked(new ChangeEventArgs());
        }
    }
}
