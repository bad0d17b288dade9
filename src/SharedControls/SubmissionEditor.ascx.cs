/*
 * Renders and saves one vendor response (a submission option) for a tender heading, covering
 * compliance choice, rich-text detail, attachments, delivery and commissioning promises, and
 * pricing. The host page calls one of the Initialize overloads, which stores the response,
 * heading, project, vendor, mode and section flags in hidden fields and then calls BindSubmission
 * to fill and show the form. Postback handlers read those hidden fields back instead of keeping
 * server state, so Initialize must run before any button is used. btnPostSubmission_Click
 * validates the input, writes it to the Response, rebinds the form and raises ResponseSubmitted.
 * btnDeleteSubmission_Click removes the option and raises ResponseOptionDeleted.
 */
namespace SharedControls
{
    using System;
    using System.Threading;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Text.RegularExpressions;
    using BeldeRen;
    using BeldeRen.Utils;

    public partial class SubmissionEditor : BaseUserControl
    {
        #region Events
        /// <summary>
        /// Triggers a refresh on the parent page, to reflect the response changes
        /// </summary>
        public event OnChangeEventHandler ResponseSubmitted;
        /// <summary>
        /// Raises ResponseSubmitted after a successful save. The null check means a page with no
        /// handler attached simply gets no notification.
        /// </summary>
        protected virtual void OnResponseSubmitted(ChangeEventArgs e)
        {
            if (ResponseSubmitted != null)
            {
                ResponseSubmitted(this, e);
            }
        }

        /// <summary>
        /// Triggers a refresh on the parent page, to reflect the deletion
        /// </summary>
        public event OnChangeEventHandler ResponseOptionDeleted;

        /// <summary>
        /// Raises ResponseOptionDeleted once the response has been removed from the vendor's
        /// responses, so the parent page can rebuild its list of options.
        /// </summary>
        protected virtual void OnResponseOptionDeleted(ChangeEventArgs e)
        {
            if (ResponseOptionDeleted != null)
            {
                ResponseOptionDeleted(this, e);
            }
        }
        #endregion
        /// <summary>
        /// The editor language comes from the "SelLang" cookie, and only on the first load. The
        /// skins are reassigned on every request, postbacks included, because this assignment is
        /// not guarded.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                //Set default.Language
                System.Web.HttpCookie langCookie = Request.Cookies["SelLang"];
                // Both the cookie and its value are checked, so the editor's own default language
                // stays in place when the cookie is missing.
                if (langCookie != null && langCookie.Value != null)
                {
                    txtComments.Language = langCookie.Value;
                }
            }
            CalPromDate.Skin = CalPromDate.Calendar.Skin = calReqComDate.Skin = calReqComDate.Calendar.Skin = txtComments.Skin = Skin(false, false);
        }
        /// <summary>
        /// Chooses the editor toolbar and the image folders for the current user. Initialize calls
        /// it before binding.
        /// </summary>
        private void ImageManagerSettings()
        {
            // With the SPCORE feature on, the editor gets a different tools file and keeps its
            // default edit modes. Otherwise it is limited to Design mode.
            if (Globals.isProductFeature(ProductFeatures.SPCORE))
            {
                    txtComments.ToolsFile = "~/RadControls/Editor/elreNoToolsFile.xml";
            }
            else
            {
                // text editor
                txtComments.ToolsFile = "~/RadControls/Editor/TWToolsFile.xml";
                txtComments.EditModes = Telerik.Web.UI.EditModes.Design;
            }

            // Gives each user an image folder below the shared editor image path. For example,
            // "~/EditorImages" with UserID 42 gives "~/EditorImages/42".
            string sPath = string.Format("{0}/{1}",Globals.EditorImagesPath,UserID);
            // The upload, delete and view paths are set only when Globals.PathOnDisk resolves the
            // folder to something non-empty. Otherwise the image manager keeps its defaults.
            if (Globals.PathOnDisk(this.Page.ResolveUrl(sPath)) != String.Empty) 
            { 
                txtComments.ImageManager.UploadPaths = new string[] { sPath }; 
                txtComments.ImageManager.DeletePaths = new string[] { sPath }; 
                txtComments.ImageManager.ViewPaths = new string[] { sPath };
                txtComments.ImageManager.MaxUploadFileSize = 2048000;
            }
        }
        /// <summary>
        /// The popup variant. It binds with every section shown, then reveals the save-and-close
        /// checkbox.
        /// </summary>
        public void Initialize(Response oResponse, WorkingMode workingMode, int iVendorID, bool bPopup)
        {
            Initialize(oResponse, workingMode, iVendorID, true, true, true);
            // This must follow the full Initialize call, because that overload always hides
            // ckSaveClose.
            if (bPopup)
            {
                ckSaveClose.Visible = true;
                // The checkbox restores the choice remembered in Session. A missing session value
                // converts to false.
                ckSaveClose.Checked = Convert.ToBoolean(Session["SaveClose"]);
            }
            else
                ckSaveClose.Visible = false;
        }
        /// <summary>
        /// Binds with pricing, delivery and compliance all shown, and leaves the save-and-close
        /// checkbox hidden.
        /// </summary>
        public void Initialize(Response oResponse, WorkingMode workingMode, int iVendorID)
        {
            Initialize(oResponse, workingMode, iVendorID, true, true, true);
        }

        /// <summary>
        /// Remembers the save-and-close choice for the session, so the next popup opens with the
        /// same setting.
        /// </summary>
        protected void ckSaveClose_CheckedChanged(object sender, EventArgs e)
        {
            Session["SaveClose"] = ckSaveClose.Checked;
        }

        /// <summary>
        /// The main setup. It stores identifiers and flags in hidden fields, binds the form, wires
        /// the client-side scripts and then applies the user's permissions.
        /// </summary>
        public void Initialize(Response oResponse, WorkingMode workingMode, int iVendorID, bool bShowPricing, bool bShowDelivery, bool bShowCompliance)
        {
            // The section flags are kept as "True"/"False" strings so BindSubmission and the
            // postback handlers can read them back with Convert.ToBoolean after a round trip.
            hdShowCompliance.Value = bShowCompliance.ToString();
            hdShowPricing.Value = bShowPricing.ToString();
            hdShowDelivery.Value = bShowDelivery.ToString();
            // All permission labels start hidden and are shown again below only when the user
            // lacks write rights.
            LabelCompliancePermission.Visible = false;
            LabelAttachmentPermission.Visible = false;
            LabelSubmissionPermission.Visible = false;
            LabelDeliveryPermission.Visible = false;
            LabelCommissioningPermission.Visible = false;
            LabelPricingPermission.Visible = false;
            ckSaveClose.Visible = false;
            ImageManagerSettings();
            // These hidden fields are the only way later postbacks know which project, heading,
            // response and vendor to work on. A response ID of 0 makes btnPostSubmission_Click
            // create a new response.
            ProjectID.Value = oResponse.ProjectID.ToString();
            hdWorkingMode.Value = ((int)workingMode).ToString();
            hdHeadingID.Value = oResponse.HeadingID.ToString();
            hdResponseID.Value = oResponse.ID.ToString();
            hdVendorID.Value = iVendorID.ToString();
            // Binding runs before the uploader and delete buttons are set up, and every call
            // builds its Heading and Project from oResponse.
            BindSubmission(oResponse, workingMode, iVendorID);
            FileUploader1.Initialize(oResponse.ID, "", ClientID, AttachmentType.Response);
            // Deleting an option is allowed only while the project is Tendering, and never for the
            // option named "Default".
            if (Project.GetApprovalStatus(oResponse.ProjectID) == BeldeRen.ApprovalStatus.Tendering && oResponse.Option != "Default")
            {
                btnDeleteSubmission.Visible = true;
                btnDeleteSubmission2.Visible = true;
            }
            else
            {
                btnDeleteSubmission.Visible = false;
                btnDeleteSubmission2.Visible = false;
            }
			// Each numeric box passes the current culture's currency decimal separator and two
			// flags to the client-side vNumbers keypress filter. Only price and units pass true
			// for the first flag, and only price passes true for the second.
			txtComDays.Attributes.Add("onKeyPress", $"javascript:return vNumbers('{Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator}',false, false,this.value, event)");
			txtDelDays.Attributes.Add("onKeyPress", $"javascript:return vNumbers('{Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator}',false, false,this.value, event)");
			txtPrice.Attributes.Add("onKeyPress", $"javascript:return vNumbers('{Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator}',true, true,this.value, event)");
			txtUnits.Attributes.Add("onKeyPress", $"javascript:return vNumbers('{Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator}',true, false,this.value, event)");
			txtLocalComponent.Attributes.Add("onKeyPress", $"javascript:return vNumbers('{Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator}',false, false,this.value, event)");
			// Both delete buttons ask the user to confirm on the client with the localized
			// LalConfirm text. Cancelling stops the postback.
			btnDeleteSubmission.Attributes.Add("onClick", $"return confirm('{GetLocalResourceObject("LalConfirm").ToString()}')");
			btnDeleteSubmission2.Attributes.Add("onClick", $"return confirm('{GetLocalResourceObject("LalConfirm").ToString()}')");
            // The submit hyperlinks run the client-side UploadFile and return false, so clicking
            // them causes no direct postback.
            hlSubmit.Attributes.Add("onClick", "javascript:UploadFile(); return false;");
            hlSubmit2.Attributes.Add("onClick", "javascript:UploadFile(); return false;");

            // Vendor users skip these role checks. Other users without Response write rights lose
            // the compliance, editor, attachment, delivery and commissioning sections and see
            // permission labels in their place.
            if (!User.isVendorUser(UserID))
            {
                if (!RoleManager.IsEnable(UserID, Convert.ToInt32(oResponse.ProjectID), Function.Response, Permisson.Write))
                {
                    LabelCompliancePermission.Visible = true;
                    LabelAttachmentPermission.Visible = true;
                    LabelSubmissionPermission.Visible = true;
                    LabelDeliveryPermission.Visible = true;
                    LabelCommissioningPermission.Visible = true;
                    drpCompliance.Visible = false;
                    LabelSelectCompliance.Visible = false;
                    LabelCompliantNote.Visible = false;
                    PanelEditor.Visible = false;
                    LabelEnterDetailResponse.Visible = false;
                    PanelAttachmentList.Visible = false;
                    lblAttachInfo.Visible = false;
                    FileUploader1.SetVisible(false);
                    TableCommissioning.Visible = false;
                    TableDelivery.Visible = false;
                }

               // Pricing has a separate permission, so a user can edit the response but still have
               // the pricing table hidden.
               if (!RoleManager.IsEnable(UserID, Convert.ToInt32(oResponse.ProjectID), Function.ResponsePricing, Permisson.Write))
                {
                    LabelPricingPermission.Visible = true;
                    TablePricing.Visible = false;
                }
            }                     
        }

        /// <summary>
        /// Hides every optional row and panel, so each BindSubmission starts from a blank layout
        /// and shows only what the heading needs.
        /// </summary>
        private void ResetSubmission()
        {
            RowPanelDelivery.Visible = false;
            PanelDelivery.Visible = false;
            PanelCommission.Visible = false;
            RowPanelPrice.Visible = false;
            RowPanelPriceHeading.Visible = false;
            RowLocalComponent.Visible = false;
            RowForeignComponent.Visible = false;
        }
        /// <summary>
        /// Rebinds the compliance options on every bind and puts a "-1" placeholder at index 0.
        /// </summary>
        private void BindComplianceOptions()
        {
            drpCompliance.DataSource = new ComplianceList(true);
            drpCompliance.DataTextField = "Name";
            drpCompliance.DataValueField = "ID";
            drpCompliance.SelectedIndex = -1; // Mono keeps the posted index through DataBind; the insert below shifts it off the kept value
            drpCompliance.DataBind();
            // Because of this placeholder the real compliance items start at index 1.
            // SetNonComplianceItemsVisibility relies on those index positions.
            drpCompliance.Items.Insert(0, new ListItem(GetLocalResourceObject("drpCompliance.Item.Default").ToString(), "-1"));
        }

        /// <summary>
        /// Fills the form from oResponse. The heading's requirements and the project's status
        /// decide which delivery, commissioning and pricing parts are visible.
        /// </summary>
        private void BindSubmission(Response oResponse, WorkingMode workingMode, int iVendorID)
        {
            Heading oHeading = new Heading(oResponse.HeadingID, UserID);
            Project oProjnew = new Project(oHeading.ProjectID, UserID);
            ResetSubmission();
            BindComplianceOptions();
            // The delivery section is considered only when the delivery flag is set and the
            // heading has at least one required date or day count.
            if (Convert.ToBoolean(hdShowDelivery.Value))
            {
                if (oHeading.ReqDate != DateTime.MinValue || oHeading.ReqComDate != DateTime.MinValue || oHeading.ReqDeliveryDays > 0 || oHeading.ReqCommissionDays >0)
                {
                    // The requirement hint appears only when the response already has delivery
                    // days. A heading day count gives an "X days" hint, otherwise the required
                    // date is shown as "dd MMM yyyy". From PreviewResponse status onward the hint
                    // is hidden.
                    if (oResponse.DeliveryDays > 0)
                    {
                        if (oHeading.ReqDeliveryDays != 0)
                        {
                            if (oProjnew.ApprovalStatus < BeldeRen.ApprovalStatus.PreviewResponse)
                                txtDelDays_Negotiate_Spec.Text = string.Format(GetLocalResourceObject("LabelRequirementXDays").ToString(), oHeading.ReqDeliveryDays.ToString());
                            else
                                txtDelDays_Negotiate_Spec.Visible = false;
                        }
                        else
                        {
                            if (oProjnew.ApprovalStatus < BeldeRen.ApprovalStatus.PreviewResponse)
                                txtDelDays_Negotiate_Spec.Text = string.Format(GetLocalResourceObject("LabelRequiremenXDaysBefore").ToString(), oHeading.ReqDate.ToString("dd MMM yyyy"));
                            else
                                txtDelDays_Negotiate_Spec.Visible = false;
                        }
                    }
                    else
                    { txtDelDays_Negotiate_Spec.Text = ""; }

                    // Commissioning hints follow the same rules as delivery, but use
                    // ReqCommissionDays and ReqComDate.
                    if (oResponse.CommissionDays > 0)
                    {
                        if (oHeading.ReqCommissionDays != 0)
                        {
                            if (oProjnew.ApprovalStatus < BeldeRen.ApprovalStatus.PreviewResponse)
                                txtComDays_Negotiate_Spec.Text = string.Format(GetLocalResourceObject("LabelCommissioningXDays").ToString(), oHeading.ReqCommissionDays.ToString());
                            else
                                txtComDays_Negotiate_Spec.Visible = false;
                        }
                        else
                        {
                            if (oProjnew.ApprovalStatus < BeldeRen.ApprovalStatus.PreviewResponse)
                                txtComDays_Negotiate_Spec.Text = string.Format(GetLocalResourceObject("LabelRequirementXDaysBefore.Commissioning").ToString(), oHeading.ReqComDate.ToString("dd MMM yyyy"));
                            else
                                txtComDays_Negotiate_Spec.Visible = false;
                        }
                    }
                    else
                    { txtComDays_Negotiate_Spec.Text = ""; }


                    // The "0" defaults are replaced just below. A stored day count is shown as is,
                    // and zero or less leaves the box empty.
                    RowPanelDelivery.Visible = true;
                    txtComDays.Text = "0";
                    txtDelDays.Text = "0";


                    // Delivery
                    if (oResponse.DeliveryDays > 0)
                    {
                        txtDelDays.Text = oResponse.DeliveryDays.ToString();
                    }
                    else
                    {
                        txtDelDays.Text = "";
                    }

                    // Commissioning

                    if (oResponse.CommissionDays > 0)
                    {
                        txtComDays.Text = oResponse.CommissionDays.ToString();
                    }
                    else
                    {
                        txtComDays.Text = "";
                    }

                    // PromDateString returning "Unavailable" marks a missing promised date. The
                    // calendar is then cleared and opens on the heading's required date if there
                    // is one.
                    if (oResponse.PromDateString != "Unavailable") // Delivery
                    {
                        // A stored date is both selected and focused, so the calendar opens on the
                        // promised month.
                        CalPromDate.SelectedDate = oResponse.PromDate;
                        CalPromDate.FocusedDate = (DateTime)CalPromDate.SelectedDate;
                    }
                    else
                    {
                        CalPromDate.SelectedDate = null;
                        if (oHeading.ReqDate != DateTime.MinValue)
                            CalPromDate.FocusedDate = oHeading.ReqDate;
                    }

                    // The commissioning calendar uses the same "Unavailable" check and the same
                    // fallback to the required commissioning date.
                    if (oResponse.PromComDateString != "Unavailable") // Commissioning
                    {
                        calReqComDate.SelectedDate = oResponse.PromComDate;
                        calReqComDate.FocusedDate = (DateTime)calReqComDate.SelectedDate;
                    }
                    else
                    {
                        calReqComDate.SelectedDate = null;
                        if (oHeading.ReqComDate != DateTime.MinValue)
                            calReqComDate.FocusedDate = oHeading.ReqComDate;
                    }


                    // Each panel appears when the heading requires either a day count or a date
                    // for it. btnPostSubmission_Click validates and saves a section only while its
                    // panel is visible.
                    if (oHeading.ReqDeliveryDays > 0 || oHeading.ReqDate != DateTime.MinValue)
                        PanelDelivery.Visible = true;
                    if (oHeading.ReqCommissionDays > 0 || oHeading.ReqComDate != DateTime.MinValue)
                        PanelCommission.Visible = true;

                    if (oHeading.ReqDate.CompareTo(DateTime.MinValue) != 0)
                        PanelDelivery.Visible = true;

                    if (oHeading.ReqComDate.CompareTo(DateTime.MinValue) != 0)
                        PanelCommission.Visible = true;
                }
            }

            // Vendor users see the comments as a read-only label, and other users get the editable
            // text box. Both are filled with the same value.
            txtcomment.Text = oResponse.Comments;
            LabelComments.Text = oResponse.Comments;
            if (User.isVendorUser(UserID))
            {
                txtcomment.Visible = false;
                LabelComments.Visible = true;
            }
            else
            {
                txtcomment.Visible = true;
                LabelComments.Visible = false;
            }
            // Pricing rows appear only when the heading asks vendors for a price and the pricing
            // flag is set. LabelDefaultComponent names the project currency.
            if (oHeading.VendorPriceReq && Convert.ToBoolean(hdShowPricing.Value))
            {
                RowPanelPrice.Visible = true;
                RowPanelPriceHeading.Visible = true;
                RowLocalComponent.Visible = true;
                LabelDefaultComponent.Text = String.Format(GetLocalResourceObject("LabelDefaultComponentResource1.Text").ToString(), oProjnew.CurrencyName);

                // The currency list is bound only while it is empty. Later rebinds, such as the
                // one after a save, keep the list and its current selection.
                if (DropDownListCurrency.Items.Count == 0)
                {
                    CurrencyList oCurrencies = new CurrencyList();
                    oCurrencies.LoadSupportedCurrencies(oProjnew.ID);
                    oCurrencies.SortField = "Name";
                    oCurrencies.SortOrder = SortOrder.Ascending;
                    oCurrencies.Sort();
                    DropDownListCurrency.DataSource = oCurrencies;
                    DropDownListCurrency.DataValueField = "ID";
                    DropDownListCurrency.DataTextField = "Name";
                    DropDownListCurrency.DataBind();
                    // If the response's currency is not among the project's supported currencies,
                    // setting SelectedValue throws. The catch then adds that currency as "Name
                    // (Symbol)" so it can still be selected.
                    try { DropDownListCurrency.SelectedValue = oResponse.CurrencyID.ToString(); }
                    catch
                    {
                        DropDownListCurrency.Items.Add(new ListItem(string.Format("{0} ({1})", Currency.GetName(oResponse.CurrencyID), Currency.GetSymbol(oResponse.CurrencyID)), oResponse.CurrencyID.ToString()));                       
                        DropDownListCurrency.SelectedValue = oResponse.CurrencyID.ToString();
                    }
                }

                // For vendor users, the heading decides whether the unit count can be edited.
                User clsUser = new User(UserID, "");
                if (clsUser.isVendor)
                    txtUnits.Enabled = oHeading.AllowVendorUnitEdit;

                // The price box holds the foreign-currency component and is shown only when the
                // project supports foreign currency. Values are rounded to 2 decimals for display,
                // so 12.346 shows as 12.35.
                if (Project.GetIsForeignCurrencySupported(oProjnew.ID))
                {
                    txtPrice.Text = Math.Round(oResponse.ForeignCurrencyComponent, 2).ToString();
                    RowForeignComponent.Visible = true;
                    lblPriceLabel.Text = GetLocalResourceObject("ForeignCurrencyComponent").ToString();
                }
                else
                    RowForeignComponent.Visible = false;

                txtUnits.Text = oResponse.Units.ToString();
                txtLocalComponent.Text = Math.Round(oResponse.LocalCostComponent, 2).ToString();
                lblProjectCurrency.Text = oProjnew.CurrencySymbol;
                Uom clsUom = new Uom(oHeading.UomID, "");
                // A UomID of 0 shows the localized "N/A" text instead of a unit name.
                lblUOM.Text = oHeading.UomID!= 0? clsUom.Name : GetLocalResourceObject("LabelNA").ToString();
            }
            else
            {
                RowPanelPrice.Visible = false;
                RowPanelPriceHeading.Visible = false;
                RowForeignComponent.Visible = false;
                RowLocalComponent.Visible = false;
            }
            // The editor's HTML is loaded last, and then the compliance-dependent controls are set
            // from the stored compliance ID.
            txtComments.Content = oResponse.Text;
            SetNonComplianceItemsVisibility(oResponse.ComplianceID);
        }

        /// <summary>
        /// Decides from the heading and the selected compliance whether the detailed-response part
        /// is shown. It also decides which submit control (server button or upload hyperlink) is
        /// active.
        /// </summary>
        private void SetNonComplianceItemsVisibility(int iComplianceID)
        {
            // Heading and response are reloaded from the hidden fields, so this also works on a
            // dropdown postback where BindSubmission has not run.
            Heading oHeading = new Heading(Convert.ToInt32(hdHeadingID.Value), 1);
            Response oRsp = new Response(Convert.ToInt32(hdResponseID.Value),"");
            if (Convert.ToBoolean(hdShowCompliance.Value) && oHeading.ComplianceSelectRequired)
            {
                PanelShowCompliance.Visible = true;
            }
            else
            {
                PanelShowCompliance.Visible = false;
            }
            // A compliance ID of 0 or less selects the "-1" placeholder at index 0.
            if (iComplianceID > 0)
            {
                drpCompliance.SelectedValue = iComplianceID.ToString();
            }
            else
            {
                drpCompliance.SelectedIndex = 0;
            }
            // bShow becomes true when any of these holds: compliance is required and the third
            // entry (index 2) is selected; compliance is required, index 0 or 1 is selected and a
            // response is allowed or required; a response is required; a vendor price is required;
            // or a delivery date or day count is required. Example: compliance required, index 1,
            // nothing else set gives false.
            bool bShow = false;
            if (oHeading.ComplianceSelectRequired)
            {
                if (drpCompliance.SelectedIndex == 2)
                {
                    bShow = true;
                }
                else if (drpCompliance.SelectedIndex == 1 || drpCompliance.SelectedIndex == 0)
                {
                    if (oHeading.ResponseAllowed || oHeading.ResponseRequired)
                        bShow = true;
                }
            }
            if (oHeading.ResponseRequired)
                bShow = true;
            if (oHeading.VendorPriceReq)
                bShow = true;
            if (oHeading.ReqDate != DateTime.MinValue || oHeading.ReqDeliveryDays != 0)
                bShow = true;

            PanelShowNonComplianceItems.Visible = bShow;
            // When details are shown, the server buttons lose their text and the upload hyperlinks
            // become the visible submit controls. The attachment repeater is bound from the
            // response's attachment collection after Clear is called on it.
            if (bShow)
            {
                txtComments.Enabled = true;
                btnPostSubmission.Visible = true;
                btnPostSubmission.Text = "";
                btnPostSubmission2.Visible = true;
                btnPostSubmission2.Text = "";

                hlSubmit.Visible = true;
                hlSubmit2.Visible = true;
                oRsp.ResponseAttachments.Clear();
                rptAttachments.DataSource = oRsp.ResponseAttachments;
                rptAttachments.DataBind();
            }
            else
            {
                btnPostSubmission.Visible = true;
                btnPostSubmission.Text = GetLocalResourceObject("LabelSubmit").ToString();
                btnPostSubmission2.Visible = true;
                btnPostSubmission2.Text = GetLocalResourceObject("LabelSubmit").ToString();

                hlSubmit.Visible = false;
                hlSubmit2.Visible = false;
            }
        }
        /// <summary>
        /// Saves the submission. It stops with a client alert at the first failed rule, then writes
        /// the fields to the Response, resets acceptances and bid-submission statuses, rebinds and
        /// raises ResponseSubmitted.
        /// </summary>
        protected void btnPostSubmission_Click(object sender, System.EventArgs e)
        {
            Project oProject = new Project(Convert.ToInt32(ProjectID.Value), UserID);
            // If the tender is still Tendering but its Publication_To has passed, nothing is
            // saved. The user is alerted, the project is closed, bid submissions are recorded and
            // the closed notification is sent.
            if (oProject.ApprovalStatus == BeldeRen.ApprovalStatus.Tendering && oProject.Publication_To <= Globals.TimeZoneOffSet)
            {//update bid submissions records
                // Single quotes in the localized text are escaped so the text stays inside the
                // JavaScript string literal. For example, "can't" becomes "can\'t".
                string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelProjectClosed").ToString().Replace("'", "\\'"));
                RegisterJavaScript(script);
                oProject.StatusManager.CloseProject();
                Notify.SetBidSubmissions(oProject);
                Notify.SendTenderClosedNotification(oProject);
                return;
            }
            Heading oHeading = new Heading(Convert.ToInt32(hdHeadingID.Value), UserID);
            Response oResponse = null;
            // A response ID of 0 means no response exists yet. A new one is added to the vendor's
            // responses for this heading and starts with the heading's unit count.
            if (Convert.ToInt32(hdResponseID.Value) != 0)
            {
                oResponse = new Response(Convert.ToInt32(hdResponseID.Value), "");
            }
            else
            {
                Responses oResponses = new Responses(Convert.ToInt32(ProjectID.Value), Convert.ToInt32(hdHeadingID.Value), Convert.ToInt32(hdVendorID.Value), true, UserID);
                oResponse = oResponses.Add();
                oResponse.Units = oHeading.Unit;
            }

            // When compliance is required and the option with value "1" is chosen, a requested
            // price must be non-zero in the foreign or the local component. Empty or zero in both
            // is rejected.
            if (Convert.ToBoolean(hdShowPricing.Value) && oHeading.VendorPriceReq && oHeading.ComplianceSelectRequired && drpCompliance.SelectedValue == "1" && (txtPrice.Text == "" || Convert.ToDecimal(txtPrice.Text) == 0) && (txtLocalComponent.Text == "" || Convert.ToDecimal(txtLocalComponent.Text) == 0 ))
            {
                string script = string.Format("alert('{0}'); ",GetLocalResourceObject("LabelAlertMSG.PriceRequired").ToString().Replace("'", "\\'"));
                RegisterJavaScript(script);
                return;
            }
            // Delivery rules run only while PanelDelivery is visible, as set by the last
            // BindSubmission.
            if (Convert.ToBoolean(hdShowDelivery.Value) && PanelDelivery.Visible)
            {
                // When no delivery days are entered, a promised date is required.
                if (txtDelDays.Text == "" || txtDelDays.Text == "0")
                {
                    if (CalPromDate.IsEmpty || CalPromDate.SelectedDate == DateTime.MinValue)
                    {
                        string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelAlertMSG.DeliveryDate").ToString().Replace("'", "\\'"));
                        RegisterJavaScript(script);
                        return;
                    }
                }
                // Entering both days and a date is rejected, so exactly one of them is supplied.
                if (txtDelDays.Text != "" && txtDelDays.Text != "0")
                {
                    // Delivery Days has priority
                    if (!CalPromDate.IsEmpty && CalPromDate.SelectedDate != DateTime.MinValue)
                    {
                        string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelAlertMSG.DeliveryDate2").ToString().Replace("'", "\\'"));
                        RegisterJavaScript(script);
                        return;
                    }
                }
                // A promised date that is today or already past only triggers a warning. No return
                // follows, so the save continues.
                if (txtDelDays.Text == "" || txtDelDays.Text == "0")
                {
                    //Displays warning in case of expired specific date
                    if (CalPromDate.SelectedDate != DateTime.MinValue && CalPromDate.SelectedDate <= Globals.TimeZoneOffSet)
                    {
                        string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelAlertMSG.DeliveryDate3").ToString().Replace("'", "\\'"));
                        RegisterJavaScript(script);
                    }
                }

                // When the option with value "1" is chosen and the heading's required date is
                // still ahead, the promise must not exceed it. Example: ReqDate 10 days from now
                // with 14 days entered gives now+14 > ReqDate, so the save is rejected.
                if (oHeading.ComplianceSelectRequired && drpCompliance.SelectedValue == "1" && oHeading.ReqDate >= Globals.TimeZoneOffSet && oHeading.ReqDate != DateTime.MinValue)
                {
                    if (CalPromDate.SelectedDate > oHeading.ReqDate)
                    {
                        string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelAlertMSG.DeliveryDate4").ToString());
                        RegisterJavaScript(script);
                        return;
                    }
                    else
                    {
                        if (txtDelDays.Text != "" && Convert.ToInt32(txtDelDays.Text) > 0)
                        {
                            if (Globals.TimeZoneOffSet.AddDays(Convert.ToInt32(txtDelDays.Text)) > oHeading.ReqDate)
                            {
                                string script = string.Format("alert('{0}');", GetLocalResourceObject("LabelAlertMSG.DeliveryDate4").ToString());
                                RegisterJavaScript(script);
                                return;
                            }

                        }
                    }
                }
            }
            // The commissioning rules mirror the delivery rules, but use the commissioning boxes
            // and calendar.
            if (Convert.ToBoolean(hdShowDelivery.Value) && PanelCommission.Visible)
            {
                if (txtComDays.Text == "" || txtComDays.Text == "0")
                {
                    if (calReqComDate.IsEmpty || calReqComDate.SelectedDate == DateTime.MinValue)
                    {
                        string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelAlertMSG.CommissioningDate").ToString().Replace("'", "\\'"));
                        RegisterJavaScript(script);
                        return;
                    }
                }
                if (txtComDays.Text != "" && txtComDays.Text != "0")
                {
                    if (!calReqComDate.IsEmpty && calReqComDate.SelectedDate != DateTime.MinValue)
                    {
                        string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelAlertMSG.CommissioningDate2").ToString().Replace("'", "\\'"));
                        RegisterJavaScript(script);
                        return;
                    }
                }

                // Commissioning days may not be fewer than delivery days. For example, 10 delivery
                // days and 7 commissioning days is rejected.
                if (txtDelDays.Text != "" && txtComDays.Text != "" && txtComDays.Text != "0")
                {
                    if (txtComDays.Text == "" || Convert.ToInt32(txtComDays.Text) < Convert.ToInt32(txtDelDays.Text))
                    {
                        string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelAlertMSG.CommissioningDate3").ToString().Replace("'", "\\'"));
                        RegisterJavaScript(script);
                        return;
                    }
                }

                // When dates are used instead of days, the commissioning date may not fall before
                // the delivery date.
                if (txtComDays.Text == "" || txtComDays.Text == "0")
                {
                    if (CalPromDate.SelectedDate != DateTime.MinValue && calReqComDate.SelectedDate != DateTime.MinValue && calReqComDate.SelectedDate < CalPromDate.SelectedDate)
                    {
                        string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelAlertMSG.CommissioningDate3").ToString().Replace("'", "\\'"));
                        RegisterJavaScript(script);
                        return;
                    }
                }

                // Promised commissioning must fit within the heading's future ReqComDate, checked
                // by date and by today plus the entered days.
                if (oHeading.ComplianceSelectRequired && drpCompliance.SelectedValue == "1" && oHeading.ReqComDate >= Globals.TimeZoneOffSet && oHeading.ReqComDate != DateTime.MinValue)
                {
                    if (calReqComDate.SelectedDate > oHeading.ReqComDate)
                    {
                        string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelAlertMSG.DeliveryDate4").ToString());
                        RegisterJavaScript(script);
                        return;
                    }
                    else
                    {
                        if (txtComDays.Text != "" && Convert.ToInt32(txtComDays.Text) > 0)
                        {
                            if (Globals.TimeZoneOffSet.AddDays(Convert.ToInt32(txtComDays.Text)) > oHeading.ReqComDate)
                            {
                                string script = string.Format("alert('{0}');", GetLocalResourceObject("LabelAlertMSG.DeliveryDate4").ToString());
                                RegisterJavaScript(script);
                                return;
                            }
                        }
                    }
                }
            }
            // The "-1" placeholder still being selected means no compliance was chosen.
            if (Convert.ToBoolean(hdShowCompliance.Value) && oHeading.ComplianceSelectRequired && drpCompliance.SelectedItem.Value == "-1")
            {
                string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelAlertMSG.SelectCompliance").ToString().Replace("'", "\\'"));
                RegisterJavaScript(script);
                return;
            }
            // The option with value "2" requires text in the editor, as does any heading with
            // ResponseRequired.
            if (Convert.ToBoolean(hdShowCompliance.Value) && oHeading.ComplianceSelectRequired && txtComments.Text == "" && drpCompliance.SelectedItem.Value == "2")
            {
                string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelAlertMSG.EnterReason").ToString().Replace("'", "\\'"));
                RegisterJavaScript(script);
                return;
            }
            if (oHeading.ResponseRequired && txtComments.Text == "")
            {
                string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelAlertMSG.EnterDetail").ToString().Replace("'", "\\'"));
                RegisterJavaScript(script);
                return;
            }
            // Working mode 5 copies the response to history before it is changed.
            if (Convert.ToInt32(hdWorkingMode.Value) == 5)
                oResponse.copyToHistory();
            // Any edit clears acceptance on this response and on all of the vendor's responses for
            // this heading.
            oResponse.SetAcceptStatus(ResponseAcceptanceType.NoAccept);

            Responses oAllResponses = new Responses(oResponse.ProjectID,
                                                oResponse.HeadingID,
                                                Convert.ToInt32(hdVendorID.Value),
                                                true, UserID);

            oAllResponses.UnAcceptAll();

            // With the option valued "1" and nothing else requested by the heading, the detail
            // text, attachments and pending attachment lists are cleared instead of saved.
            if (Convert.ToBoolean(hdShowCompliance.Value) && oHeading.ComplianceSelectRequired && Convert.ToInt32(drpCompliance.SelectedValue) == 1 && !oHeading.ResponseAllowed && !oHeading.ResponseRequired && !oHeading.VendorPriceReq)
            {
                oResponse.ResponseAttachments.RemoveAll();
                oResponse.Text = "";
                txtComments.Content = "";
                hdRemoveAttachmentList.Value = "";
                hdAttachment.Value = "";
            }
            else
            {
                if (txtComments.Content != null)
                    oResponse.Text = txtComments.Content.ToString();

            }

            oResponse.UpdateUserID = UserID;
            oResponse.UpdateTime = Globals.TimeZoneOffSet;

            // hdRemoveAttachmentList holds comma-separated attachment IDs filled in on the client
            // by AddAttachmentToRemove. For example, "12,15" removes attachments 12 and 15, and
            // the list is then emptied.
            if (hdRemoveAttachmentList.Value != "")
            {
                string[] sAttachmentList = hdRemoveAttachmentList.Value.Split(',');
                foreach (string sAttachment in sAttachmentList)
                {
                    oResponse.ResponseAttachments.Remove(Convert.ToInt32(sAttachment));
                }
                hdRemoveAttachmentList.Value = "";
            }

            hdAttachment.Value = "";
            oResponse.ResponseAttachments.Clear();
            // Image src prefixes in front of the editor's relative image path are cut off. With
            // EditorImagesPath "~/Img", `<img src="/app/Img/a.png">` becomes `<img
            // src="Img/a.png">`. A disabled editor saves empty text.
            if (txtComments.Enabled)
            {
                string sCommentText = txtComments.Content;
                //images path relative slash should be removed
                string sRelativePath = Globals.EditorImagesPath.Replace("~/", "");
                Regex re = new Regex(String.Format(@"(<img.*src=).*({0})", sRelativePath), RegexOptions.IgnoreCase);
                oResponse.Text = re.Replace(sCommentText, "$1\"$2");
            }
            else
                oResponse.Text = "";


            // Days take precedence over a date: non-zero days are saved with the date reset to
            // MinValue, otherwise the calendar date is saved with zero days. This matches the rule
            // above that rejects having both.
            if (PanelDelivery.Visible)
            {
                if (txtDelDays.Text != "" && txtDelDays.Text != "0")
                {
                    oResponse.DeliveryDays = Convert.ToInt32(txtDelDays.Text);
                    oResponse.PromDate = DateTime.MinValue;
                }
                else
                {
                    oResponse.PromDate = (DateTime)CalPromDate.SelectedDate;
                    oResponse.DeliveryDays = 0;
                }
            }
            if (PanelCommission.Visible)
            {
                if (txtComDays.Text != "" && txtComDays.Text != "0")
                {
                    oResponse.CommissionDays = Convert.ToInt32(txtComDays.Text);
                    oResponse.PromComDate = DateTime.MinValue;
                }
                else
                {
                    oResponse.PromComDate = (DateTime)calReqComDate.SelectedDate;
                    oResponse.CommissionDays = 0;
                }
            }
            // Pricing is written only when its rows are visible. Any conversion failure in the try
            // block shows the price alert and returns before the later fields, statuses and
            // rebind.
            if (RowPanelPriceHeading.Visible)
            {
                if (oHeading.VendorPriceReq)
                {
                    try
                    {
                        // Currency and foreign component are set only when a price is entered.
                        // Price history is recorded when the project shows pricing comparison and
                        // history during bidding.
                        if (txtPrice.Text != "")
                        {
                            oResponse.CurrencyID = Convert.ToInt32(DropDownListCurrency.SelectedValue);
                            oResponse.ForeignCurrencyComponent = Convert.ToDecimal(txtPrice.Text);
                            if (Project.GetOptionShowPricingComparisonAndHistoryDuringBidding(oResponse.ProjectID))
                            {
                                oResponse.SetPriceHistory();
                            }
                        }
                        // Empty units or local component boxes are saved as 0.
                        if (txtUnits.Text != "")
                        {
                            oResponse.Units = Convert.ToDecimal(txtUnits.Text);
                        }
                        else
                            oResponse.Units = 0;
                        if (txtLocalComponent.Text != "")
                        {
                            oResponse.LocalCostComponent = Convert.ToDecimal(txtLocalComponent.Text);
                        }
                        else
                            oResponse.LocalCostComponent = 0;
                    }
                    catch
                    {
                        string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelAlertMSG.PriceRequired").ToString().Replace("'", "\\'"));
                        RegisterJavaScript(script);
                        return;
                    }
                }

            }
            oResponse.Comments = txtcomment.Text;

            // Only positive compliance values are stored, so the "-1" placeholder never replaces
            // the current ComplianceID.
            if (Convert.ToBoolean(hdShowCompliance.Value) && Convert.ToInt32(drpCompliance.SelectedValue) > 0)
            {
                oResponse.ComplianceID = Convert.ToInt32(drpCompliance.SelectedValue);
            }

            // Edits made while the project is in Clarification mark the response as an amendment.
            if (oProject.ApprovalStatus == BeldeRen.ApprovalStatus.Clarification)
                oResponse.Amendment = 1;

            // A change during Tendering after bids were submitted or are pending alerts the user
            // and sets BidSubmitStatus back to None. For a parent project (ParentID 0) this
            // applies to it and its linked tenders. For a child it applies to its parent and the
            // parent's linked tenders.
            if (oProject.ApprovalStatus == BeldeRen.ApprovalStatus.Tendering)
            {
                // Update other related tenders
                if (oProject.BidSubmitStatus == BidSubmissionStatus.Success || oProject.BidSubmitStatus == BidSubmissionStatus.Pending)
                {
                    string sScript = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelAlertMSG.Warning").ToString().Replace("'", "\\'"));
                    RegisterJavaScript(sScript);
                    if (oProject.ParentID == 0)
                    {
                        //update parent project;
                        oProject.BidSubmitStatus = BidSubmissionStatus.None;

                        //update child projects;
                        Projects allProjs = new Projects(UserID);
                        allProjs.LoadLinkedTenders(oProject.ID);
                        foreach (Project p in allProjs)
                        {
                            p.BidSubmitStatus = BidSubmissionStatus.None;
                        }
                    }
                    else
                    {
                        //update parent project;
                        Project parent = new Project(oProject.ParentID, UserID);
                        parent.BidSubmitStatus = BidSubmissionStatus.None;
                        Projects allProjs = new Projects(UserID);
                        allProjs.LoadLinkedTenders(parent.ID);
                        foreach (Project p in allProjs)
                        {
                            p.BidSubmitStatus = BidSubmissionStatus.None;
                        }

                    }
                }
            }
            // Rebinding from the updated response makes the form show the values just written
            // before the parent page is notified.
            BindSubmission(oResponse, (WorkingMode)Convert.ToInt32(hdWorkingMode.Value), Convert.ToInt32(hdVendorID.Value));
            OnResponseSubmitted(new ChangeEventArgs());
        }
        /// <summary>
        /// A compliance change re-runs only the visibility logic, using the newly selected value.
        /// </summary>
        protected void drpCompliance_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetNonComplianceItemsVisibility(Convert.ToInt32(drpCompliance.SelectedValue));
        }

        /// <summary>
        /// Loads the vendor's responses for this heading, sorted by ID in ascending order.
        /// </summary>
        private Responses GetResponses()
        {
            Responses oResponses = new Responses(Convert.ToInt32(ProjectID.Value), Convert.ToInt32(hdHeadingID.Value), Convert.ToInt32(hdVendorID.Value), true, UserID);
            oResponses.SortField = "ID";
            oResponses.SortOrder = SortOrder.Ascending;
            oResponses.Sort();
            return oResponses;
        }
        /// <summary>
        /// Deletes the current option. If the responses cannot be loaded, the user sees the
        /// localized error alert and nothing is removed.
        /// </summary>
        protected void btnDeleteSubmission_Click(object sender, System.EventArgs e)
        {
           
            Responses oResponses = null;
            try { oResponses = GetResponses(); }
            catch
            {
                string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelAlertMSG.Error").ToString().Replace("'", "\\'"));
                RegisterJavaScript(script);
                return;
            }
            
            // The response is removed by the ID kept in hdResponseID, and then the parent page is
            // notified.
            oResponses.Remove(Convert.ToInt32(hdResponseID.Value));
            OnResponseOptionDeleted(new ChangeEventArgs());
        }
        protected void hdVendorID_ServerChange(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Connects each attachment row's remove link to client-side marking instead of a postback.
        /// </summary>
        protected void rptAttachments_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Only data rows get the script, and header, footer and separator rows are skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                HtmlGenericControl oDiv = (HtmlGenericControl)e.Item.FindControl("AttachmentDiv");
                HyperLink ohServerDeleteLink = (HyperLink)e.Item.FindControl("hlRemoveLink");

                // After confirmation, the link passes the attachment ID, the hidden list's client
                // ID, the row's div ID and the "to be deleted" label to AddAttachmentToRemove. For
                // example, attachment 7 adds '7' to hdRemoveAttachmentList, and
                // btnPostSubmission_Click removes it later. The trailing return false stops
                // navigation.
                string script = "javascript:if(confirm('{3}')) AddAttachmentToRemove('{0}','{1}','{2}', '{4}'); return false;";
                string sRemoveScript = string.Format(script, ((Attachment)e.Item.DataItem).ID, hdRemoveAttachmentList.ClientID, oDiv.ClientID, GetLocalResourceObject("Label.RemoveAttachment").ToString(), GetLocalResourceObject("Label.ToBeDeleted").ToString());
                ohServerDeleteLink.Attributes.Add("onClick", sRemoveScript); 
            }
            
        }
    }
}
