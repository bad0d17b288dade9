/*
 * Edits one paragraph's properties: name, frequency, specialist user, status, editability, and,
 * for one module type, pricing made up of commodity, unit price, quantity and unit of measure.
 * Initialize loads the Paragraph for the current user, binds every dropdown, preselects the stored
 * values and enables the save button from group permissions. The paragraph ID is kept in hdValue,
 * so Initialize must run before any save. Saving rebuilds the Paragraph from that ID, copies the
 * control values into it, runs the status change to or from Production when the chosen status
 * crosses that boundary, shows the extended price, rebinds the status list, raises ItemSaved and
 * shows a notification. Messages and notices of the status change reach the user as registered
 * JavaScript alerts and through TSMail.
 */
namespace SharedControls {
    using System;
    using System.Collections;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Threading;
    using BeldeRen;//added for RoleProvider
    using BeldeRen.Utils;
    using Telerik.Web.UI;

    /// <summary>
    /// Summary description for ParagraphPropertiesControl.
    /// </summary>
    public class ParagraphProperties : BaseUserControl {
        #region Controls
        #region Protected Controls
        protected RadNotification ntfParagraph;
        protected System.Web.UI.HtmlControls.HtmlTable Table3;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox txtParagraphName;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.DropDownList drpParagraphFrequency;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.DropDownList drpParagraphSpecialistUser;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.DropDownList drpParagraphStatus;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.DropDownList drpParagraphEditable;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowPricingInfo;
        protected System.Web.UI.WebControls.Label LabelPricingInfo;
        protected System.Web.UI.WebControls.DropDownList DropDownListIsPricedItem;
        protected System.Web.UI.WebControls.Panel PanelPricingInfo;
        protected System.Web.UI.WebControls.Label LabelCommodity;
        protected System.Web.UI.WebControls.Label LabelUnitPrice;
        protected System.Web.UI.WebControls.Label LabelUnits;
        protected System.Web.UI.WebControls.Label LabelUOM;
        protected System.Web.UI.WebControls.Label LabelExtendedPrice; //EXTENDED PRICE
        protected System.Web.UI.WebControls.DropDownList ddlCommodity;
        protected System.Web.UI.WebControls.TextBox txtUnitPrice;
        protected System.Web.UI.WebControls.TextBox txtUnit;
        protected System.Web.UI.WebControls.DropDownList ddlUom;
        protected System.Web.UI.WebControls.Label lblExtPriceEdit;
        protected System.Web.UI.WebControls.LinkButton btnSaveParagraph;  
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdValue;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdPermission;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdModuleType;
        #endregion
        #endregion

        #region Events
        public event OnChangeEventHandler ItemSaved;
        /// <summary>
        /// The null check covers the case where no handler is attached to ItemSaved.
        /// </summary>
        protected virtual void OnItemSaved(ChangeEventArgs e) {
            if(ItemSaved != null) {
                ItemSaved(this, e);
            }
        }
        #endregion

        #region Events
        protected void Page_Load(object sender, System.EventArgs e) {
        }
        #endregion

        #region Miembros

        public void Initialize(int iParagraphID,ModuleType Product) {

            // The product value is saved in a hidden field so it survives postbacks; only value 8
            // shows the pricing row.
            hdModuleType.Value = ((int)Product).ToString();
            if(System.Convert.ToInt32(hdModuleType.Value) == 8)
            {
                RowPricingInfo.Visible=true;
            }
            else{    
                RowPricingInfo.Visible=false;
            } 
            
            ntfParagraph.Skin = Skin(false,false);
            hdValue.Value = iParagraphID.ToString();
            int iUserID = this.UserID;
            // Loaded with both the paragraph ID and the current user ID; every dropdown below is
            // preselected from this object.
            Paragraph oParagraph = new Paragraph(iParagraphID, iUserID);

            txtParagraphName.Text = oParagraph.Name;

            ParagraphStatusList oParagraphStatusList = new ParagraphStatusList();
            this.drpParagraphStatus.DataSource = oParagraphStatusList;
            this.drpParagraphStatus.DataTextField = "Name";
            this.drpParagraphStatus.DataValueField = "ID";
            this.drpParagraphStatus.DataBind();

            // Sets exactly one item as selected and clears the rest, since a DropDownList rejects
            // more than one selected item; if no value matches, none is marked and the first item
            // is shown.
            foreach(ListItem Items in drpParagraphStatus.Items) {
                if(Items.Value == oParagraph.StatusID.ToString()) {
                    Items.Selected = true;
                }
                else {
                    Items.Selected = false;
                }
            }            
            Users oSpecialistList = new Users(this.UserID);
            // The list is cleared before LoadInternalUsers, so the dropdown offers internal users
            // only.
            oSpecialistList.Clear();
            oSpecialistList.LoadInternalUsers();

            //Sort
            oSpecialistList.SortField = "Name";
            oSpecialistList.SortOrder = BeldeRen.SortOrder.Ascending;
            oSpecialistList.Sort();

            drpParagraphSpecialistUser.DataSource = oSpecialistList;
            drpParagraphSpecialistUser.DataTextField = "Name";
            drpParagraphSpecialistUser.DataValueField = "ID";
            drpParagraphSpecialistUser.DataBind();

            foreach(ListItem Items in drpParagraphSpecialistUser.Items) {
                if(Items.Value == oParagraph.SpecialistUserID.ToString()) {
                    Items.Selected = true;
                }
                else {
                    Items.Selected = false;
                }
            }
            #region Frequency
            Frequencies oFrequencies = new Frequencies();
            this.drpParagraphFrequency.DataSource = oFrequencies;
            this.drpParagraphFrequency.DataTextField = "Name";
            this.drpParagraphFrequency.DataValueField = "ID";
            this.drpParagraphFrequency.DataBind();

            foreach(ListItem Items in drpParagraphFrequency.Items) {
                if(Items.Value == oParagraph.FrequencyID.ToString()) {
                    Items.Selected = true;
                }
                else {
                    Items.Selected = false;
                }
            }
            #endregion
            // Maps the boolean to "1" or "0"; the markup's dropdown must contain both values, or
            // setting SelectedValue throws.
            drpParagraphEditable.SelectedValue = (oParagraph.Editable? "1":"0");
            #region Price Information
                if (oParagraph.isPricedItem)
                {
                    DropDownListIsPricedItem.SelectedValue = "1";
                    PanelPricingInfo.Visible = true;
                }
				else
				{
					DropDownListIsPricedItem.SelectedValue = "0";
					PanelPricingInfo.Visible = false;
				}
				this.txtUnitPrice.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
				// The client key check is given the current culture's currency decimal separator,
				// so typed numbers use the same separator that Convert.ToDecimal expects on save.
				this.txtUnitPrice.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
				this.txtUnit.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
				this.txtUnit.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                
				BindUnitPrice(oParagraph);
            #endregion

            #region TSPermissions 

            // User ID 1 is always enabled. Otherwise the user needs ItemSave on ParagraphLibrary
            // or on ParagraphLibraryForParagraphSpecialist, and then must either be this
            // paragraph's specialist or hold ItemSave on ParagraphLibrary. For example, a user
            // with only the specialist permission can save paragraphs assigned to them but not
            // those assigned to others.
            bool ItemEnabled = false;
            if(this.UserID == 1) {
                ItemEnabled = true;
            } 
            else {
                if( // Admin Role
                    GroupManager.IsEnable(this.UserID, BeldeRen.Function.ParagraphLibrary, BeldeRen.Permisson.ItemSave) 
                    ||
                    // Editor Role
					GroupManager.IsEnable(this.UserID, BeldeRen.Function.ParagraphLibraryForParagraphSpecialist, BeldeRen.Permisson.ItemSave)
                     ) {
                        if(oParagraph.SpecialistUserID == this.UserID) {
							ItemEnabled = true;
						}
						else {
							if( // Admin Role
								GroupManager.IsEnable(this.UserID, BeldeRen.Function.ParagraphLibrary, BeldeRen.Permisson.ItemSave)	
								) {
								ItemEnabled = true;
							}
						}
                    }
            }
            btnSaveParagraph.Enabled = ItemEnabled;
            #endregion

        }
        /// <summary>
        /// Value "0" is used as the "nothing chosen" placeholder in both dropdowns; it is inserted
        /// after DataBind, because binding replaces the item list.
        /// </summary>
        private void BindUnitPrice(Paragraph oParagraph) {
            //Populate Commodity
            CommodityList oCommodityList = new CommodityList();
            oCommodityList.SortField = "Name";
            oCommodityList.SortOrder = BeldeRen.SortOrder.Ascending;
            oCommodityList.Sort();
            ddlCommodity.DataTextField = "Name";
            ddlCommodity.DataValueField = "ID";
            ddlCommodity.DataSource = oCommodityList;
            ddlCommodity.DataBind();
			ddlCommodity.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelSelectCommodity").ToString(), "0"));
            //Populate Uom
            UomList oUomList = new UomList();
            oUomList.SortField = "Name";
            oUomList.SortOrder = BeldeRen.SortOrder.Ascending;
            oUomList.Sort();
            ddlUom.DataTextField = "Name";
            ddlUom.DataValueField = "ID";
            ddlUom.DataSource = oUomList;
            ddlUom.DataBind();
            ddlUom.Items.Insert(0, new ListItem("UOM", "0"));
            txtUnitPrice.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
            txtUnit.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
            
            // Fill values
            txtUnitPrice.Text = oParagraph.UnitPrice.ToString("#,##0.00;-#,##0.00;0.00");
            // Setting SelectedValue throws when the stored ID is not in the list; the exception is
            // swallowed, so the placeholder stays selected.
            try {
                if(oParagraph.CommodityID != 0)
                    ddlCommodity.SelectedValue = oParagraph.CommodityID.ToString();
            }
            catch { }
            try {
                if(oParagraph.UomID != 0)
                    ddlUom.SelectedValue = oParagraph.UomID.ToString();
            }
            catch { }
            // The extended price is shown from the Paragraph's TotalPrice in the default currency
            // format, not worked out from the text boxes.
            txtUnit.Text = oParagraph.Quantity.ToString();
            decimal MontoTotal = oParagraph.TotalPrice;
            lblExtPriceEdit.Text = MontoTotal.ToString(CurrencyList.GetDefaultCurrencyFormat());
        }

        protected void btnSaveParagraph_Click1(object sender, System.EventArgs e)
        {
            // Delegates to the shared save handler, so both event names run the same save.
            btnSaveParagraph_Click(sender, e);
        }


        /// <summary>
        /// Iteracion to save the new amounts
        /// </summary>

        public void SaveParagraphProperties() {
            // Passes null sender and arguments; the save handler does not read either.
            btnSaveParagraph_Click(null, null);
        }

        protected void btnSaveParagraph_Click(object sender, System.EventArgs e) {
            // hdValue was filled by Initialize; if it is empty or not a number, Convert throws
            // before anything is changed.
            int iParagraphID = System.Convert.ToInt32(hdValue.Value);
            Paragraph oParagraph = new Paragraph(iParagraphID, this.UserID);
            oParagraph.Name = txtParagraphName.Text;
            oParagraph.FrequencyID = System.Convert.ToInt32(drpParagraphFrequency.SelectedValue);
            // The dropdown value "1" or "0" becomes 1 or 0 and then true or false.
            oParagraph.Editable = System.Convert.ToBoolean(System.Convert.ToInt32(drpParagraphEditable.SelectedValue));
            oParagraph.SpecialistUserID = System.Convert.ToInt32(drpParagraphSpecialistUser.SelectedValue);

            // Status is written only through these two calls, when the chosen value crosses into
            // or out of Production; a change between two other statuses does not reach
            // SetParagraphStatus.
            if(oParagraph.StatusID != (int)ProjectStatusType.Production && System.Convert.ToInt32(drpParagraphStatus.SelectedValue) == (int)ProjectStatusType.Production) {
                MakeParagraphAvailable(oParagraph);
            }
            else if(oParagraph.StatusID == (int)ProjectStatusType.Production && System.Convert.ToInt32(drpParagraphStatus.SelectedValue) != (int)ProjectStatusType.Production) {
                MakeParagraphUnavailable(oParagraph);
            }
            // Update Pricing Info
            oParagraph.isPricedItem = System.Convert.ToBoolean(System.Convert.ToInt32(this.DropDownListIsPricedItem.SelectedValue));
            // An empty box counts as zero; any other text is parsed with the current culture and
            // throws if it is not a number.
            oParagraph.UnitPrice = Convert.ToDecimal((this.txtUnitPrice.Text != "")?this.txtUnitPrice.Text:"0");

            // The placeholder "0" leaves the paragraph's existing commodity and unit of measure
            // unchanged instead of clearing them.
            if(Convert.ToInt32(ddlCommodity.SelectedValue) != 0)
                oParagraph.CommodityID = Convert.ToInt32(ddlCommodity.SelectedValue);

            if(Convert.ToInt32(ddlUom.SelectedValue) != 0)
                oParagraph.UomID = Convert.ToInt32(ddlUom.SelectedValue);
            
            oParagraph.Quantity = Convert.ToDecimal((txtUnit.Text != "")? txtUnit.Text: "0");
            decimal MontoTotal = oParagraph.TotalPrice;
            lblExtPriceEdit.Text = MontoTotal.ToString(CurrencyList.GetDefaultCurrencyFormat());
            // Rebinds the status list from the Paragraph, so the dropdown shows the status the
            // object holds after the transition calls.
            BindStatusList(oParagraph);
            // Raised after the changes have been copied into the Paragraph, so listeners run after
            // the new values are set.
            OnItemSaved(new ChangeEventArgs());
            this.ntfParagraph.Text = GetLocalResourceObject("ChangesSaved").ToString();
            this.ntfParagraph.Show();
        }

        public void RebindStatusList()
        {
            // Builds a fresh Paragraph from the ID in hdValue so the status dropdown can be
            // refreshed on its own, without a save.
            Paragraph oParagraph = new Paragraph(System.Convert.ToInt32(hdValue.Value), UserID);
            BindStatusList(oParagraph);
        }
   
        private void BindStatusList(Paragraph oParagraph) {
            ParagraphStatusList oParagraphStatusList = new ParagraphStatusList();
            this.drpParagraphStatus.DataSource = oParagraphStatusList;
            this.drpParagraphStatus.DataTextField = "Name";
            this.drpParagraphStatus.DataValueField = "ID";
            this.drpParagraphStatus.DataBind();
            this.drpParagraphStatus.SelectedValue = oParagraph.StatusID.ToString();
        }

        private static string EscapeJs(string sValue) {
            // Backslashes are doubled before quotes are escaped; in the opposite order the
            // backslash added before each quote would be doubled too. For example, it's becomes
            // it\'s and a\b becomes a\\b. A null value is returned as null.
            return sValue == null ? sValue : sValue.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        private void MakeParagraphUnavailable(Paragraph oParagraph) {
            // The same condition as in the caller is checked again, so the method does nothing
            // unless the paragraph is leaving Production.
            if(oParagraph.StatusID == (int)ProjectStatusType.Production && System.Convert.ToInt32(drpParagraphStatus.SelectedValue) != (int)ProjectStatusType.Production) {
                ArrayList oResult = oParagraph.SetParagraphStatus((ProjectStatusType)System.Convert.ToInt32(drpParagraphStatus.SelectedValue));

                if(oResult.Count > 0) {
                    System.Text.StringBuilder sbNotAvailableTemplates = new System.Text.StringBuilder();
                    foreach(string sID in oResult) {
                        // Each returned string is escaped and followed by a JavaScript "\n"
                        // escape; the joined text fills {0} in the localized message.
                        sbNotAvailableTemplates.AppendFormat("{0}\\n", EscapeJs(sID));
                    }
                    this.RegisterJavaScript(string.Format("alert('" + GetLocalResourceObject("LabelMsg.TemplateNotAvailable").ToString().Replace("'", "\\'") + "'); ", sbNotAvailableTemplates.ToString()));
                }
                // The client event is raised whenever the status leaves Production, whether or not
                // any strings were returned.
                this.RegisterJavaScript("EventManager.RaiseEvent('OnParagraphStatusChanged',['0']); ");
            }
        }
        private void MakeParagraphAvailable(Paragraph oParagraph) {
            if(oParagraph.StatusID != (int)ProjectStatusType.Production && System.Convert.ToInt32(drpParagraphStatus.SelectedValue) == (int)ProjectStatusType.Production) {
                // SetParagraphStatus returns ParagraphDetail items; StatusID is read again after
                // the call, and only if it is still not Production are those details reported.
                ArrayList oParagraphDetailArrayList = oParagraph.SetParagraphStatus(ProjectStatusType.Production);

                if(oParagraph.StatusID != (int)ProjectStatusType.Production) {
                    foreach(ParagraphDetail oParagraphDetail in oParagraphDetailArrayList) {
                        // The localized message takes the detail's name, language name and
                        // specialist's full name as {0}, {1} and {2}; each is escaped before it
                        // goes into the alert.
                        RegisterJavaScript(string.Format("alert('" + GetLocalResourceObject("LabelMsg.ParagraphCouldNotAvailable").ToString().Replace("'", "\\'") + "'); ", EscapeJs(oParagraphDetail.Name), EscapeJs(oParagraphDetail.LanguageName), EscapeJs(User.GetFullName(oParagraphDetail.SpecialistUserID))));
                        // The detail's specialist is also sent an email, or an alert is shown when
                        // they have no address.
                        EmailMakeDetailAvailable(oParagraphDetail.SpecialistUserID, oParagraphDetail);
                    }
                }
            }
        }
        public void EmailChanges(int rUserID, ParagraphDetail oParagraphDetail) {
            // Loads the user by ID; when the first email address is null or empty, an alert with
            // the user's full name is shown instead of sending mail.
            User oUser = new User(rUserID, "");
            TSMail oTSMail = new TSMail();
            if(oUser != null) {

                if(oUser.EmailAddress1 != null && oUser.EmailAddress1 != "") {
                    // Notification status NotificationStatusChanged
                    TSMail.SendParagraphDetailsChangeNotification(oUser, oParagraphDetail);
                }
                else {
                    String sScript = string.Format("alert('" + GetLocalResourceObject("LabelMsg.NoInformationSent").ToString().Replace("'", "\\'") + "'); ", EscapeJs(oUser.fullName));
                    RegisterJavaScript(sScript);
                }
            }

        }
        /// <summary>
        /// Same flow as EmailChanges, except that it sends the make-detail-available notification.
        /// </summary>
        public void EmailMakeDetailAvailable(int rUserID, ParagraphDetail oParagraphDetail) {
            User oUser = new User(rUserID, "");
            TSMail oTSMail = new TSMail();
            if(oUser != null) {

                if(oUser.EmailAddress1 != null && oUser.EmailAddress1 != ""){
                    // Notification status NotificationStatusChanged
                    TSMail.SendMakeParagraphDetailAvailableNotification(oUser, oParagraphDetail);
                }
                else {
					String sScript = string.Format("alert('" + GetLocalResourceObject("LabelMsg.NoInformationSent").ToString().Replace("'", "\\'") + "'); ", EscapeJs(oUser.fullName));
                    RegisterJavaScript(sScript);
                }
            }
        }

        protected void DropDownListIsPricedItem_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Shows the pricing panel only for "1"; any other value hides it.
            if(DropDownListIsPricedItem.SelectedValue == "1")
            {
                PanelPricingInfo.Visible = true;

            }
            else {
                PanelPricingInfo.Visible = false;
            }
        }
        #endregion

    }
}
