/*
 * Edits the tender-style settings of one heading, or the document-wide defaults those settings
 * start from, and keeps a history with rollback. An Initialize overload picks the mode and stores
 * it in Session["DEFAULTPROPERTIES"], which later postback handlers read to choose between the
 * Document and the Heading as their source. Bind methods copy stored values into the controls by
 * project type. Save methods validate the date and day inputs, alert and stop on failure, or else
 * call AddToHistory and copy the controls back. Bulk paths apply the form, whole or one property
 * at a time, to checked tree headings or to every subheading and its descendants.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using Telerik.Web.UI;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace SharedControls
{
    /// <summary>
    /// User control behind the heading-properties form. Members used here but not declared here,
    /// such as UserID, Skin, RegisterJavaScript, RadAjaxMgr and GetStringFromResource, come from
    /// BaseUserControl. Every postback handler rebuilds its Project, Heading or Document objects
    /// from the hidden id inputs instead of keeping them in fields, so nothing but those inputs,
    /// the Session keys and control state survives between requests.
    /// </summary>
    public class HeadingProperties : BaseUserControl
    {
        protected RadCodeBlock RadCodeBlock1;
        protected RadNotification ntfParagraph;
        protected Panel PanelPropertyExpand;
        protected Panel PanelMain;
        protected Panel PanelGeneralSetting;
        protected Label Label2;
        protected HtmlTableRow RowDescription;
        protected Label lblHeadingDescription1;
        protected TextBox txtHeadingDescription1;
        protected Panel PanelDefaultConent;
        protected Label lblDefaultContent;
        protected HelpControl HelpControl2;
        /// <summary>
        /// Rich-text editor for default content. If it holds any text, the save and bulk paths copy
        /// its HTML into every paragraph detail of the affected headings, first creating a
        /// paragraph where a heading has none.
        /// </summary>
        protected RadEditor DefaultContentEditor;
        protected ImageButton ImageButton2;
        protected HtmlTableRow PanelTemplateProperties;
        protected Label lblSpecification;
        /// <summary>
        /// Specification selection list, filled from HeadingSelectionList by the Bind methods. Its
        /// value also decides whether paragraph links are switched on or off on save.
        /// </summary>
        protected DropDownList drpSpecification;
        protected Panel PanelTemplateSection;
        protected HelpControl HelpControl1;
        protected Label lblOtherSettings1;
        protected Panel PanelTenderInternalSettings;
        /// <summary>
        /// Turns the required-delivery part of the form on or off. The date panels and the stored
        /// date fields are only kept while this is checked.
        /// </summary>
        protected CheckBox chkReqDateShow;
        protected ImageButton ImageButton1;
        protected Panel PanelReqDateDays;
        protected HtmlTableRow RowDays;
        /// <summary>
        /// Switches between entering a fixed delivery or commissioning date (unchecked) and
        /// entering a number of days (checked). Save code keeps exactly one of the two per field
        /// and clears the other.
        /// </summary>
        protected CheckBox ckDays;
        protected HtmlTableRow RowDeliveryDays;
        protected TextBox txtDeliveryDays;
        protected ImageButton ImageButton3;
        protected HtmlTableRow RowReqDate1;
        protected Label lblReqDate;
        /// <summary>
        /// Delivery date picker. An empty picker has a null SelectedDate, and the save code stores
        /// DateTime.MinValue for it.
        /// </summary>
        protected RadDatePicker calReqDate;
        protected ImageButton ImageButton4;
        /// <summary>
        /// Turns the commissioning date or days on. It only takes effect when chkReqDateShow is
        /// also checked, because every save path clears commissioning values when the delivery flag
        /// is off.
        /// </summary>
        protected CheckBox chkReqComDate;
        protected ImageButton ImageButton5;
        protected Panel PanelComDayDate;
        protected HtmlTableRow RowCommissionDays;
        protected Label Label6;
        protected TextBox txtCommissionDays;
        protected ImageButton ImageButton6;
        protected HtmlTableRow RowReqComDate;
        protected Label lblReqComDate;
        protected RadDatePicker calReqComDate;
        protected ImageButton ImageButton7;
        protected Panel PanelWeightScore;
        protected HtmlTableRow RowEditWeighting;
        protected Label LabelWeightingText;
        protected TextBox txtWeighting;
        protected ImageButton ImageButton16;
        protected HtmlTableRow RowEditWeightingOption;
        protected CheckBox chkEditWeighting;
        protected ImageButton ImageButton17;
        protected HtmlTableRow RowPenalty;
        protected Label LabelPenaltyRate;
        protected TextBox txtPenaltyRate;
        protected ImageButton ImageButton18;
        protected HtmlTableRow RowMaxScore;
        protected Label lblMaxScore1;
        protected TextBox txtMaxScore1;
        protected ImageButton ImageButton20;
        protected HtmlTableRow RowTMaxScore;
        protected Label lblTMaxScore;
        protected HtmlTableCell Td2;
        protected TextBox txtTMaxScore1;
        protected HtmlTableCell Td3;
        protected ImageButton ImageButton22;
        protected Panel PanelQuotationFields;
        protected CheckBox ckIsPriced;
        protected ImageButton ImageButton23;
        protected Label Label12;
        protected Panel PanelTenderExternalSettings;
        protected Panel PanelVendorSubmission;
        protected CheckBox ckResponseRequired;
        protected ImageButton ImageButton8;
        protected CheckBox ckComSelRequired;
        protected ImageButton ImageButton9;
        protected CheckBox ckResponseAllow;
        protected ImageButton ImageButton10;
        protected Panel PanelSubmissionOptions;
        protected HtmlTableRow RowVendorWeighting;
        protected CheckBox chkVendorWeightView;
        protected ImageButton ImageButton11;
        protected CheckBox chkVendorPricing;
        protected ImageButton ImageButton12;
        protected Panel PanelShowUnits;
        protected Label lblUnitTemplate;
        protected TextBox txtUnit;
        protected ImageButton ImageButton13;
        protected Label lblUOM;
        /// <summary>
        /// Unit-of-measure list. Every binding inserts a placeholder item with value "0" at index
        /// 0, so SelectedIndex 0 means no unit was chosen.
        /// </summary>
        protected DropDownList ddlUOM;
        protected ImageButton ImageButton14;
        protected CheckBox chkVendorMayEditUnits;
        protected ImageButton ImageButton15;
        protected Panel PanelCostItem;
        protected Label LabelCostDBLink;
        protected Label LabelCostDBLinkInfo;
        protected HtmlTableRow RowLocation;
        /// <summary>
        /// First list of the cost database cascade location, equipment, cost item. Each choice
        /// fills the next list through the SelectedIndexChanged handlers below.
        /// </summary>
        protected DropDownList ddlLocation;
        protected HtmlTableRow RowEquipment;
        protected DropDownList ddlEquipment;
        protected HtmlTableRow RowCostItem;
        protected DropDownList ddlCostItem;
        protected HtmlTableRow RowSavePropertiesButton;
        protected LinkButton btnSaveChanges1;
        /// <summary>
        /// Shown only in popup mode. Its state is mirrored into Session["SaveClose"], which
        /// btnSaveChanges1_Click reads to close the window after a save.
        /// </summary>
        protected CheckBox ckSaveClose;
        protected HtmlTableRow RowSaveDefaultProperties;
        protected HyperLink HLImportFull;
        protected LinkButton btnSaveSelected;
        protected LinkButton btnSaveSetting;
        protected LinkButton btnSaveDefault;
        protected Label lblUpdateName;
        protected HtmlTableRow RowShowHistory;
        protected HtmlTableCell Td1;
        protected LinkButton btnLastChanges;
        protected LinkButton btnClose;
        protected HtmlTableRow RowHistory;
        /// <summary>
        /// History grid. BindHistoryList fills it, and a row click loads that snapshot into
        /// PanelHeadingHistoryDetail through RadGrid2_ItemCommand.
        /// </summary>
        protected RadGrid RadGrid2;
        /// <summary>
        /// Read-only view of one history snapshot. BindHistory fills it; closing, rollback and
        /// relisting hide it again.
        /// </summary>
        protected Panel PanelHeadingHistoryDetail;
        protected Label Label29;
        protected Label Label28;
        protected Label Label27;
        protected Label lblheadingname;
        protected Label Label26;
        protected Label lblDescription;
        protected Panel PanelTemplateSectionHist;
        protected Label Label25;
        protected Label lblheadingSelection;
        protected Label Label24;
        protected Panel PanelTenderInternalSettingHistory;
        protected CheckBox ckEnterDel;
        protected HtmlTableRow RowReqDateHist;
        protected Label lblReqDateHist;
        protected CheckBox ckComDateReq;
        protected HtmlTableRow RowComDateHist;
        protected Label lblReqComDateHist;
        protected CheckBox ckEdit;
        protected Label lblWeighting;
        protected Label LabelPenaltyRate2;
        protected Label lblPenaltyRate;
        protected Label Label22;
        protected Panel PanelTenderExternalSettingHistory;
        protected CheckBox ckResponseRequiredHistory;
        protected CheckBox ckComSelRequiredHistory;
        protected CheckBox ckResponseAllowHistory;
        protected CheckBox ckViewWeighting;
        protected CheckBox ckVendorPrice;
        protected Label Label21;
        protected Label lblMaxScore;
        protected Label Label1;
        protected Label LabelMaxTechScore;
        protected Label lblUnitHistext;
        protected Label lblUnitHist;
        protected Label lblUOMHist;
        protected LinkButton btnRollBack;
        protected LinkButton btnCloseHistory;
        protected RadAjaxPanel RadAjaxPanel1;
        /// <summary>
        /// Id of the heading being edited, kept across postbacks. The document-defaults Initialize
        /// writes the document id here as well.
        /// </summary>
        protected HtmlInputHidden HeadingID;
        /// <summary>
        /// Project id kept across postbacks; used for project type, approval status and currency
        /// lookups.
        /// </summary>
        protected HtmlInputHidden ProjectID;
        /// <summary>
        /// Document id kept across postbacks; the defaults handlers load the Document from it.
        /// </summary>
        protected HtmlInputHidden DocumentID;
        /// <summary>
        /// History id of the last clicked grid row. btnRollBack_Click rolls back to this snapshot.
        /// </summary>
        protected HtmlInputHidden hdSelectedHistoryID;
        /// <summary>
        /// History sort order as an integer. BindHistoryList casts it to SortOrder; both Initialize
        /// overloads start it at 1.
        /// </summary>
        protected HtmlInputHidden hdSortOrder;
        /// <summary>
        /// Property name the history list is sorted by; starts as "UpdateTime" and changes on
        /// column sort.
        /// </summary>
        protected HtmlInputHidden hdSortField;
        protected Label Label5;
        protected DropDownList dlLanguage;
        protected DataGrid dgPreviewDocs;
        protected LinkButton btnEditDetail;
        protected LinkButton btnMoveUp;
        protected LinkButton btnMoveDown;
        protected LinkButton btnUnlink;
        protected DataGrid dgHyperlinks;
        protected RadPageView PageViewCor;
        protected HtmlInputHidden CorrespondenceID;
        protected RadPageView PageViewSpec;
        protected Label lbl1;
        protected HyperLink hlAttachment;

        /// <summary>
        /// Raised after a single-heading save and after a rollback, so a host page can refresh. The
        /// bulk save paths do not raise it.
        /// </summary>
        public event OnChangeEventHandler PropertiesSaved;
        /// <summary>
        /// Cache for SelectedNodes. It stays null until the page's tree is found, so a failed
        /// search is repeated on the next access.
        /// </summary>
        protected IList<RadTreeNode> mSelectedNodes;
        /// <summary>
        /// Theme-relative folder for tree icons, built from Page.Theme in both Initialize
        /// overloads.
        /// </summary>
        protected string m_strImagePath;

        /// <summary>
        /// Raises PropertiesSaved only when a handler is attached, so a host without a subscriber
        /// causes no null call.
        /// </summary>
        protected virtual void OnPropertiesSaved(ChangeEventArgs e)
        {
            if (PropertiesSaved != null)
            {
                PropertiesSaved(this, e);
            }
        }


        /// <summary>
        /// Checked-node list of the page's document tree, found on first use by a recursive search
        /// of the whole page. The bulk handlers use its count to choose between an explicit
        /// selection and the whole document.
        /// </summary>
        protected IList<RadTreeNode> SelectedNodes
        {
            get
            {
                if (mSelectedNodes == null)
                {
                    // The search starts at the page's top controls, not at this control, because
                    // the tree is a sibling of this control elsewhere on the page.
                    GetSelectedNodes(this.Page.Controls);
                }
                return mSelectedNodes;
            }
        }



        /// <summary>
        /// Sets the form up to edit the document-level defaults that new headings take.
        /// Per-property apply buttons are shown and the single-heading save row is hidden.
        /// </summary>
        public void Initialize(int iDocumentID, int iProjectID, WorkingMode workingMode)
        {


            HelpControl1.Initialize(false, "HPDocDefSettings");
            HelpControl2.Initialize(false, "DefaultContent");
            // Configures the default-content editor's image folders and toolbar before the editor
            // is bound below.
            ImageManagerSettings();

            PanelPropertyExpand.Visible = false;
            PanelMain.Visible = true;
            RowShowHistory.Visible = false;
            RowDescription.Visible = false;

            RowSavePropertiesButton.Visible = false;


            // Marks the session as being in defaults mode. The checkbox handlers and
            // ShowHideCostDBItem read this flag on later postbacks to load from the Document
            // instead of a Heading.
            Session["DEFAULTPROPERTIES"] = true;


            PanelCostItem.Visible = false;
            // Shows the image buttons that apply one property at a time; the heading overload
            // hides them.
            ShowHideEachPropertyButtons(true);

            // The content button and both bulk save buttons first run a client confirmation, and
            // the postback only happens if that script returns true.
            ImageButton2.Attributes.Add("Onclick", "return ConfirmContentChanging();");
            btnSaveSetting.Attributes.Add("Onclick", "return ConfirmContentChanging();");
            btnSaveSelected.Attributes.Add("Onclick", "return ConfirmContentChanging();");
            // The penalty label text is a resource format string filled with the project's
            // currency symbol. The live label and the history label use the same text.
            LabelPenaltyRate.Text = String.Format(GetLocalResourceObject("Label3Resource1.Text").ToString(), BeldeRen.Project.GetCurrencySymbol(iProjectID));
            LabelPenaltyRate2.Text = String.Format(GetLocalResourceObject("Label3Resource1.Text").ToString(), BeldeRen. Project.GetCurrencySymbol(iProjectID));
            PanelTenderExternalSettingHistory.Visible = false;
            PanelTenderInternalSettingHistory.Visible = false;
            PanelTenderExternalSettings.Visible = false;
            PanelTenderInternalSettings.Visible = false;
            PanelDefaultConent.Visible = true;
            PanelQuotationFields.Visible = false;


            ProjectID.Value = iProjectID.ToString();
            ntfParagraph.Skin = Skin(false, false);

            // In this mode HeadingID gets the document id too, so the client import link below and
            // any code reading HeadingID receive the document id.
            HeadingID.Value = iDocumentID.ToString();
            DocumentID.Value = iDocumentID.ToString();

            m_strImagePath = string.Format("~/App_Themes/{0}/img/icons/treeicons/", Page.Theme);

            Project proj = new Project(iProjectID, "");
            Document doc = new Document(iDocumentID, UserID);

            User user = new User(UserID, "");

            int iUnitID = user.UnitID;

            // The history list starts sorted by update time, with the integer order value that
            // BindHistoryList later casts.
            hdSortField.Value = "UpdateTime";
            hdSortOrder.Value = 1.ToString();

            RowHistory.Visible = false;
            btnClose.Visible = false;
            PanelReqDateDays.Visible = false;
            PanelComDayDate.Visible = false;
            PanelHeadingHistoryDetail.Visible = false;

            PanelTemplateProperties.Visible = false;
           

            // Once the project's approval status is past Ready, the three bulk save buttons are
            // hidden. Otherwise they are shown and enabled by permission.
            if (proj.ApprovalStatus > BeldeRen.ApprovalStatus.Ready)
            {
                btnSaveSetting.Visible = false;
                btnSaveDefault.Visible = false;
                btnSaveSelected.Visible = false;
            }
            else
            {
                // Enabled only for a Manager on the document. Any user other than id 1 also loses
                // it when RoleManager reports an editable-items-only permission.
                bool bEable = RoleManager.IsEnable(UserID, iDocumentID, Permisson.Manager);
                if ((UserID != 1))
                {
                    if (bEable)
                    {
                        bEable = !RoleManager.EditableItemsOnlyPermission(UserID, iDocumentID);
                    }
                }
                btnSaveSetting.Enabled = bEable;
                btnSaveSelected.Enabled = bEable;
                btnSaveDefault.Enabled = bEable;

            }

            bool isMaster = proj.isMaster;
            // Loads the document's default values into every control; it must run after the
            // visibility resets above, because it turns the tender panels back on.
            BindDefaultSettingFields(proj, doc);

            // The Excel import link only works with the XLIMPORT product feature. Its client call
            // receives heading id, project id and user id; otherwise the link is hidden.
            if (Globals.isProductFeature(ProductFeatures.XLIMPORT))
            {
                HLImportFull.Attributes.Add("onclick", string.Format("return ImportXLSLibrary({0},{1},{2})", HeadingID.Value, ProjectID.Value, UserID));
            }
            else
            {
                HLImportFull.Visible = false;
            }


        }

        /// <summary>
        /// Copies the Document's default settings into the tender controls. It mirrors
        /// BindTenderFields, but reads the ...Default properties and has no submission lock or cost
        /// database step.
        /// </summary>
        private void BindDefaultSettingFields(Project oProject, Document oDocument)
        {
            // bAdmin is never changed in this method, so the weighting box is always enabled and
            // the admin-only checkboxes are always visible here.
            bool bAdmin = true;


            PanelTenderExternalSettingHistory.Visible = true;
            PanelTenderInternalSettingHistory.Visible = true;
            PanelTenderExternalSettings.Visible = true;
            PanelTenderInternalSettings.Visible = true;

            calReqDate.SelectedDate = null;
            calReqComDate.SelectedDate = null;
            txtDeliveryDays.Text = "";
            // Each numeric box gets a client keypress filter that receives the current culture's
            // currency decimal separator. The second argument is true only for the unit and
            // penalty rate boxes.
            txtDeliveryDays.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));


            txtCommissionDays.Text = "";
            txtCommissionDays.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));

            txtUnit.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            txtWeighting.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            txtPenaltyRate.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            txtMaxScore1.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));

            txtTMaxScore1.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            txtCommissionDays.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));


            txtWeighting.Text = oDocument.WeightingDefault.ToString();
            txtWeighting.Enabled = oDocument.EditWeightingDefault ? true : bAdmin;
            txtMaxScore1.Text = oDocument.PointsDefault.ToString();
            DefaultContentEditor.Content = oDocument.ContentDefault;
            txtTMaxScore1.Text = oDocument.TechnicalMaxScoreDefault.ToString();
            // The penalty rate is shown with thousands grouping and two decimals in the current
            // culture, for example 1234.5 becomes 1,234.50 under a comma-grouping culture.
            txtPenaltyRate.Text = oDocument.PenaltyDayRateDefault.ToString("#,##0.00");

            chkVendorPricing.Checked = oDocument.VendorPriceReqDefault;
            chkVendorMayEditUnits.Checked = oDocument.AllowVendorUnitEditDefault;

            // The unit and UOM panel is only shown while vendor pricing is required.
            if (chkVendorPricing.Checked)
            {
                PanelShowUnits.Visible = true;
            }
            else
            {
                PanelShowUnits.Visible = false;
            }

            chkEditWeighting.Checked = oDocument.EditWeightingDefault ? true : false;
            chkEditWeighting.Visible = bAdmin;
            txtUnit.Text = oDocument.UnitDefault.ToString();


            // UOM names are sorted ascending by name before binding, and the "select" placeholder
            // with value "0" is inserted after DataBind so it stays first.
            UomList oUomList = new UomList();

            oUomList.SortOrder = SortOrder.Ascending;
            oUomList.SortField = BeldeRen.UomList.UomSortField.Name.ToString();
            oUomList.Sort();

            ddlUOM.DataSource = oUomList;
            ddlUOM.DataTextField = "Name";
            ddlUOM.DataValueField = "ID";
            ddlUOM.DataBind();
            ddlUOM.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelMsg.SelectUom").ToString(), "0"));
            // Setting SelectedValue to an id that is not in the list throws, and the empty catch
            // swallows it. A default UOM that no longer exists therefore leaves the placeholder
            // selected.
            try
            {
                ddlUOM.SelectedValue = oDocument.UomIDDefault.ToString();
            }
            catch
            {

            }


            ckResponseAllow.Enabled = true;
            ckResponseRequired.Enabled = true;
            ckComSelRequired.Enabled = true;

            ckResponseAllow.Checked = oDocument.ResponseAllowedDefault;
            ckResponseRequired.Checked = oDocument.ResponseRequiredDefault;
            ckComSelRequired.Checked = oDocument.ComplianceSelectRequiredDefault;

            // Response-allowed can only be edited while compliance selection is required, matching
            // ckComSelRequired_CheckedChanged.
            if (ckComSelRequired.Checked)
            {
                ckResponseAllow.Enabled = true;
            }
            else
            {
                ckResponseAllow.Enabled = false;
            }
            chkReqDateShow.Checked = Convert.ToBoolean(oDocument.ReqDateShowDefault);
            chkReqDateShow.Visible = bAdmin;
            chkReqComDate.Checked = Convert.ToBoolean(oDocument.ReqComDateShowDefault);
            chkReqComDate.Visible = bAdmin;
            // The days mode is taken as on when either stored day count is positive. For example,
            // delivery 0 and commissioning 5 still checks ckDays.
            if (oDocument.ReqDeliveryDaysDefault > 0 || oDocument.ReqCommissionDaysDefault > 0)
            {
                ckDays.Checked = true;
            }
            else
            {
                ckDays.Checked = false;
            }

            ckDays.Visible = bAdmin;


            // Must run after the three date checkboxes are set above, because it chooses which
            // date rows to show from their Checked state.
            BindDateDefautFields(oDocument);


            chkVendorPricing.Checked = oDocument.VendorPriceReqDefault;
            chkVendorWeightView.Checked = oDocument.ShowVendorWeightDefault;


            {

                PanelTemplateSection.Visible = true;

                PanelVendorSubmission.Enabled = true;

                bool bEnabled = true;
                // Users other than id 1 need the VSEnableEditDueDate function permission on the
                // project; without it both submission panels are disabled.
                if (!(UserID == 1))
                {
                    bEnabled = RoleManager.IsEnable(UserID, oProject.ID, BeldeRen.Function.VSEnableEditDueDate, BeldeRen.Permisson.HasPermission);
                }
                PanelSubmissionOptions.Enabled = bEnabled;
                PanelVendorSubmission.Enabled = bEnabled;
            }

            // The update line fills a resource format with the last updater's name and the update
            // time as day, abbreviated month, four-digit year and 24-hour time.
            lblUpdateName.Text = String.Format(GetLocalResourceObject("LabelMsg.UpdatedBY").ToString(), oDocument.UpdateUserName, oDocument.UpdateTime.ToString("dd MMM yyyy HH:mm:ss"));



        }


        /// <summary>
        /// Popup variant of the heading setup. It runs the normal heading Initialize and then shows
        /// the save-and-close checkbox.
        /// </summary>
        public void Initialize(int iHeadingID, int iDocumentID, int iProjectID, WorkingMode workingMode, bool bPopup)
        {

            Initialize(iHeadingID, iDocumentID, iProjectID, workingMode);

            if (bPopup)
            {
                ckSaveClose.Visible = true;
                // The checkbox restores the last choice from the session. Convert.ToBoolean on a
                // missing session value gives false.
                ckSaveClose.Checked = Convert.ToBoolean(Session["SaveClose"]);
            }
            else
            {
                ckSaveClose.Visible = false;

            }
        }

        /// <summary>
        /// Stores the save-and-close choice in the session, where btnSaveChanges1_Click reads it
        /// after a successful save.
        /// </summary>
        protected void ckSaveClose_CheckedChanged(object sender, EventArgs e)
        {
            Session["SaveClose"] = ckSaveClose.Checked;
        }

        /// <summary>
        /// Sets the form up to edit one heading. It clears the defaults-mode session flag, hides
        /// the default content and bulk rows, loads the heading description and then binds the
        /// fields for the project's type.
        /// </summary>
        public void Initialize(int iHeadingID, int iDocumentID, int iProjectID, WorkingMode workingMode)
        {
            HelpControl1.Initialize(false, "HeadProp");
            // Hides the per-property apply buttons, which only apply in defaults mode.
            ShowHideEachPropertyButtons(false);
            // Later handlers read this false flag and load from the Heading instead of the
            // Document.
            Session["DEFAULTPROPERTIES"] = false;
            PanelDefaultConent.Visible = false;
            RowSaveDefaultProperties.Visible = false;


            LabelPenaltyRate.Text = String.Format(GetLocalResourceObject("Label3Resource1.Text").ToString(), BeldeRen. Project.GetCurrencySymbol(iProjectID));
            LabelPenaltyRate2.Text = String.Format(GetLocalResourceObject("Label3Resource1.Text").ToString(), BeldeRen. Project.GetCurrencySymbol(iProjectID));
            PanelTenderExternalSettingHistory.Visible = false;
            PanelTenderInternalSettingHistory.Visible = false;
            PanelTenderExternalSettings.Visible = false;
            PanelTenderInternalSettings.Visible = false;
            PanelQuotationFields.Visible = false;
            btnSaveSelected.Visible = false;

            ProjectID.Value = iProjectID.ToString();

            HeadingID.Value = iHeadingID.ToString();
            DocumentID.Value = iDocumentID.ToString();
            m_strImagePath = string.Format("~/App_Themes/{0}/img/icons/treeicons/", Page.Theme);

            Project oProject = new Project(iProjectID, "");
            Heading oHeading = new Heading(Convert.ToInt32(HeadingID.Value), "");
            txtHeadingDescription1.Text = oHeading.Description;


            User oUser = new User(UserID, "");

            int iUnitID = oUser.UnitID;

            // The save and rollback buttons need Manager permission on this heading;
            // btnSaveChanges1_Click checks it again on the server.
            btnSaveChanges1.Enabled = RoleManager.IsEnable(UserID, iHeadingID, Permisson.Manager);
            btnRollBack.Enabled = RoleManager.IsEnable(UserID, iHeadingID, Permisson.Manager);

            hdSortField.Value = "UpdateTime";
            hdSortOrder.Value = 1.ToString();

            Heading oNewHeading = new Heading(iHeadingID, "");
            RowHistory.Visible = false;
            btnClose.Visible = false;
            PanelReqDateDays.Visible = false;
            PanelComDayDate.Visible = false;
            PanelHeadingHistoryDetail.Visible = false;

            // General settings are hidden for non-master projects unless the user id is 1.
            if (!oProject.isMaster && UserID != 1)
            {
                PanelGeneralSetting.Visible = false;
            }
            else
            {
                PanelGeneralSetting.Visible = true;

            }

            



            // Template properties are hidden when the project is Published or its status value is
            // numerically above WithDrawn. Otherwise they are shown only with the CLAUSELIST
            // feature.
            if (oProject.ApprovalStatus == BeldeRen.ApprovalStatus.Published || (int)oProject.ApprovalStatus > (int)BeldeRen.ApprovalStatus.WithDrawn)
            {
                PanelTemplateProperties.Visible = false;
            }
            else if (Globals.isProductFeature(ProductFeatures.CLAUSELIST))
            {
                PanelTemplateProperties.Visible = true;
            }
            else
            {
                PanelTemplateProperties.Visible = false;
            }


            // The project type chooses which controls are bound. A type outside these four binds
            // none of them and leaves the visibility set above.
            switch ((ProjectType)Project.GetProjectTypeID(iProjectID))
            {
                case (ProjectType.Tender):
                    BindTenderFields(oProject, oHeading);
                    break;
                case (ProjectType.Contract):
                    BindContractFields(oProject, oHeading);
                    break;
                case (ProjectType.Quotation):
                    BindQuotationFields(oProject, oHeading);
                    break;
                case (ProjectType.Project):
                    BindProjectFields(oProject, oHeading);
                    break;

            }


        }
        /// <summary>
        /// Binds quotation headings: specification list, internal date settings and the update
        /// line. Weighting, scoring, vendor pricing and external submission settings stay hidden.
        /// </summary>
        private void BindQuotationFields(Project oProject, Heading oHeading)
        {
            // Shared edit rule of all four Bind methods. Master projects are always editable.
            // Otherwise a status past Editing disables editing, and for other statuses the user
            // needs Manager permission on the heading and, unless the id is 1, no
            // editable-items-only permission.
            bool bEnable = true;
            if (!oProject.isMaster)
            {
                if (oProject.ApprovalStatus > BeldeRen.ApprovalStatus.Editing)
                {
                    bEnable = false;
                }
                else
                {
                    bEnable = RoleManager.IsEnable(UserID, oHeading.ID, Permisson.Manager);
                    if (bEnable && UserID != 1)
                    {
                        bEnable = !RoleManager.EditableItemsOnlyPermission(UserID, oHeading.ID);
                    }
                }
            }
            // The specification list is rebound on every call. The empty catch keeps the first
            // item selected when the heading's selection id is not in the list.
            drpSpecification.DataSource = new HeadingSelectionList();
            drpSpecification.DataTextField = "Name";
            drpSpecification.DataValueField = "ID";
            drpSpecification.DataBind();
            try
            {
                drpSpecification.SelectedValue = oHeading.HeadingSelectionID.ToString();
            }
            catch
            {

            }
            drpSpecification.Enabled = bEnable;

            // Quotation headings show the internal settings panel but not its weighting and score
            // part.
            PanelQuotationFields.Visible = false;

            PanelTenderInternalSettings.Visible = true;
            PanelWeightScore.Visible = false;
            chkReqDateShow.Checked = Convert.ToBoolean(oHeading.ReqDateShow);
            chkReqDateShow.Visible = bEnable;
            chkReqComDate.Checked = Convert.ToBoolean(oHeading.ReqComDateShow);
            chkReqComDate.Visible = bEnable;
            if (oHeading.ReqDeliveryDays > 0 || oHeading.ReqCommissionDays > 0)
            {
                ckDays.Checked = true;
            }
            else
            {
                ckDays.Checked = false;
            }

            ckDays.Visible = bEnable;

            // Loads the date and day values into whichever rows the checkboxes just set make
            // visible; it reloads the heading from HeadingID itself.
            BindDateFields();

            lblUpdateName.Text = String.Format(
            GetLocalResourceObject("LabelMsg.UpdatedBY").ToString(),
            oHeading.UpdateUserName,
            oHeading.UpDateTime.ToString("dd MMM yyyy HH:mm:ss"));

        }


        /// <summary>
        /// Binds project-type headings; only the specification list is filled and enabled by the
        /// shared edit rule.
        /// </summary>
        private void BindProjectFields(Project oProject, Heading oHeading)
        {
            bool bEnable = true;
            if (!oProject.isMaster)
            {
                if (oProject.ApprovalStatus > BeldeRen.ApprovalStatus.Editing)
                {
                    bEnable = false;
                }
                else
                {
                    bEnable = RoleManager.IsEnable(UserID, oHeading.ID, Permisson.Manager);
                    if (bEnable && UserID != 1)
                    {
                        bEnable = !RoleManager.EditableItemsOnlyPermission(UserID, oHeading.ID);
                    }
                }
            }
            drpSpecification.DataSource = new HeadingSelectionList();
            drpSpecification.DataTextField = "Name";
            drpSpecification.DataValueField = "ID";
            drpSpecification.DataBind();
            try
            {
                drpSpecification.SelectedValue = oHeading.HeadingSelectionID.ToString();
            }
            catch
            {

            }
            drpSpecification.Enabled = bEnable;
        }


        /// <summary>
        /// Binds contract headings; like BindProjectFields, only the specification list is filled.
        /// </summary>
        private void BindContractFields(Project oProject, Heading oHeading)
        {

            bool bEnable = true;
            if (!oProject.isMaster)
            {
                if (oProject.ApprovalStatus > BeldeRen.ApprovalStatus.Editing)
                {
                    bEnable = false;
                }
                else
                {
                    bEnable = RoleManager.IsEnable(UserID, oHeading.ID, Permisson.Manager);
                    if (bEnable && UserID != 1)
                    {
                        bEnable = !RoleManager.EditableItemsOnlyPermission(UserID, oHeading.ID);
                    }
                }
            }
            drpSpecification.DataSource = new HeadingSelectionList();
            drpSpecification.DataTextField = "Name";
            drpSpecification.DataValueField = "ID";
            drpSpecification.DataBind();
            try
            {
                drpSpecification.SelectedValue = oHeading.HeadingSelectionID.ToString();
            }
            catch
            {

            }
            drpSpecification.Enabled = bEnable;
        }



        private bool CanShowF1(Project proj)
        {
            if (UserID == 1)
                return true;

            bool enable = BeldeRen.RoleManager.IsEnable(UserID, Convert.ToInt32(HeadingID.Value), BeldeRen.Permisson.Manager);

            if (enable && proj.TAStatus == status.Active && proj.ApprovalStatus < BeldeRen.ApprovalStatus.Ready)
                return true;

            if (enable && proj.ApprovalStatus > BeldeRen.ApprovalStatus.Ready)
                return true;

            if (enable && proj.isMaster)
                return true;


            return false;



        }

        private bool CanShowF2(Project proj)
        {
            bool enable = RoleManager.EditableItemsOnlyPermission(UserID,Convert.ToInt32(HeadingID.Value));
            if (enable && proj.ApprovalStatus < BeldeRen.ApprovalStatus.Ready)
                return true;
            return false;
        }

        /// <summary>
        /// Binds all tender settings of a heading: specification, scoring, penalty, vendor pricing
        /// and units, response options, date fields, cost database item and submission panels.
        /// Single save, rollback and the edit button call it again to refresh the form.
        /// </summary>
        private void BindTenderFields(Project oProject, Heading oHeading)
        {
            bool bEnable = true;
            if (!oProject.isMaster)
            {
                if (oProject.ApprovalStatus > BeldeRen.ApprovalStatus.Editing)
                {
                    bEnable = false;
                }
                else
                {
                    bEnable = RoleManager.IsEnable(UserID, oHeading.ID, Permisson.Manager);
                    if (bEnable && UserID != 1)
                    {
                        bEnable = !RoleManager.EditableItemsOnlyPermission(UserID, oHeading.ID);
                    }
                }
            }
            drpSpecification.DataSource = new HeadingSelectionList();
            drpSpecification.DataTextField = "Name";
            drpSpecification.DataValueField = "ID";
            drpSpecification.DataBind();
            try
            {
                drpSpecification.SelectedValue = oHeading.HeadingSelectionID.ToString();
            }
            catch
            {

            }
            drpSpecification.Enabled = bEnable;



            // Tender headings show both the live and the history tender panels, which the heading
            // Initialize had hidden.
            PanelTenderExternalSettingHistory.Visible = true;
            PanelTenderInternalSettingHistory.Visible = true;
            PanelTenderExternalSettings.Visible = true;
            PanelTenderInternalSettings.Visible = true;

            // Date pickers and day boxes are cleared first, because BindDateFields only fills the
            // rows that end up visible and only sets stored dates that are not DateTime.MinValue.
            calReqDate.SelectedDate = null;
            calReqComDate.SelectedDate = null;
            txtDeliveryDays.Text = "";
            txtDeliveryDays.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));


            txtCommissionDays.Text = "";
            txtCommissionDays.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));

            txtUnit.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            txtWeighting.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            txtPenaltyRate.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            txtMaxScore1.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));

            txtTMaxScore1.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            txtCommissionDays.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));


            txtWeighting.Text = oHeading.Weighting.ToString();
            // The weighting box stays editable when the heading allows weighting edits even if the
            // user otherwise cannot edit.
            txtWeighting.Enabled = oHeading.EditWeighting ? true : bEnable;
            txtMaxScore1.Text = oHeading.Points.ToString();
            txtTMaxScore1.Text = oHeading.TechnicalMaxScore.ToString();
            txtPenaltyRate.Text = oHeading.PenaltyDayRate.ToString("#,##0.00");

            chkVendorPricing.Checked = oHeading.VendorPriceReq;
            chkVendorMayEditUnits.Checked = oHeading.AllowVendorUnitEdit;

            if (chkVendorPricing.Checked)
            {
                PanelShowUnits.Visible = true;
            }
            else
            {
                PanelShowUnits.Visible = false;
            }

            chkEditWeighting.Checked = oHeading.EditWeighting ? true : false;
            chkEditWeighting.Visible = bEnable;
            txtUnit.Text = oHeading.Unit.ToString();


            // Same UOM binding as in BindDefaultSettingFields, but it selects the heading's UomID
            // and falls back to the placeholder when that id is missing.
            UomList oUomList = new UomList();

            oUomList.SortOrder = SortOrder.Ascending;
            oUomList.SortField = BeldeRen.UomList.UomSortField.Name.ToString();
            oUomList.Sort();

            ddlUOM.DataSource = oUomList;
            ddlUOM.DataTextField = "Name";
            ddlUOM.DataValueField = "ID";
            ddlUOM.DataBind();
            ddlUOM.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelMsg.SelectUom").ToString(), "0"));
            try
            {
                ddlUOM.SelectedValue = oHeading.UomID.ToString();
            }
            catch
            {

            }


            ckResponseAllow.Enabled = true;
            ckResponseRequired.Enabled = true;
            ckComSelRequired.Enabled = true;

            ckResponseAllow.Checked = oHeading.ResponseAllowed;
            ckResponseRequired.Checked = oHeading.ResponseRequired;
            ckComSelRequired.Checked = oHeading.ComplianceSelectRequired;

            if (ckComSelRequired.Checked)
            {
                ckResponseAllow.Enabled = true;
            }
            else
            {
                ckResponseAllow.Enabled = false;
            }

            // Once the heading has submissions, any response option that is already checked is
            // disabled so it cannot be cleared. Unchecked options keep the state set above.
            if (oHeading.HasSubmissions())
            {
                if (ckResponseAllow.Checked)
                {
                    ckResponseAllow.Enabled = false;
                }
                if (ckResponseRequired.Checked)
                {
                    ckResponseRequired.Enabled = false;
                }
                if (ckComSelRequired.Checked)
                {
                    ckComSelRequired.Enabled = false;
                }

            }

            chkReqDateShow.Checked = Convert.ToBoolean(oHeading.ReqDateShow);
            chkReqDateShow.Visible = bEnable;
            chkReqComDate.Checked = Convert.ToBoolean(oHeading.ReqComDateShow);
            chkReqComDate.Visible = bEnable;
            if (oHeading.ReqDeliveryDays > 0 || oHeading.ReqCommissionDays > 0)
            {
                ckDays.Checked = true;
            }
            else
            {
                ckDays.Checked = false;
            }

            ckDays.Visible = bEnable;

            BindDateFields();



            // The cost database chain is only offered for priced headings with the COSTDBITEM
            // feature. ShowHideCostDBItem(true) binds the location list first.
            chkVendorPricing.Checked = oHeading.VendorPriceReq;
            if (chkVendorPricing.Checked)
            {
                if (Globals.isProductFeature(ProductFeatures.COSTDBITEM))
                {
                    ShowHideCostDBItem(true);
                    // A stored cost item is restored bottom-up: the item list for its equipment,
                    // then the equipment list for that equipment's location, then the location.
                    // Each list is bound before its SelectedValue is set, or the value would not
                    // be found.
                    if (oHeading.CostDBItemID > 0)
                    {
                        CostItem oCostItem = new CostItem(oHeading.CostDBItemID, "");
                        BindCostDBItem(oCostItem.CostEquipmentID);
                        ddlCostItem.SelectedValue = oCostItem.ID.ToString();

                        CostEquipment oEquipment = new CostEquipment(oCostItem.CostEquipmentID, "");
                        BindCostDBEquipment(oEquipment.LocationID);
                        ddlEquipment.SelectedValue = oEquipment.ID.ToString();

                        ddlLocation.SelectedValue = oEquipment.LocationID.ToString();

                    }
                }
                else
                {
                    ShowHideCostDBItem(false);
                }
            }
            else
            {
                ShowHideCostDBItem(false);
            }

            chkVendorWeightView.Checked = oHeading.ShowVendorWeight;
            // The template section and submission options are only shown when the heading has at
            // least one paragraph. Submission panels also need VSEnableEditDueDate for users other
            // than id 1.
            if (oHeading.Paragraphs.Count > 0)
            {

                PanelTemplateSection.Visible = true;

                bool bEnabled = true;
                if (!(UserID == 1))
                {
                    bEnabled = RoleManager.IsEnable(UserID, oProject.ID, BeldeRen.Function.VSEnableEditDueDate, BeldeRen.Permisson.HasPermission);
                }
                PanelSubmissionOptions.Enabled = bEnabled;
                PanelVendorSubmission.Enabled = bEnabled;
            }
            else
            {
                PanelTemplateSection.Visible = false;

            }

            

            lblUpdateName.Text = String.Format(
            GetLocalResourceObject("LabelMsg.UpdatedBY").ToString(),
            oHeading.UpdateUserName,
            oHeading.UpDateTime.ToString("dd MMM yyyy HH:mm:ss"));






        }
        /// <summary>
        /// Fills the read-only history panel from one HeadingHistory snapshot and disables its
        /// checkboxes. The update line still shows the current heading's updater, not the
        /// snapshot's.
        /// </summary>
        private void BindHistory(int iHistoryID)
        {
            Heading oHeading = new Heading(Convert.ToInt32(HeadingID.Value), "");
            HeadingHistory oHistory = new HeadingHistory(iHistoryID, "", UserID);

            lblUpdateName.Text = String.Format(
            GetLocalResourceObject("LabelMsg.UpdatedBY").ToString(), oHeading.UpdateUserName, oHeading.UpdatedDate);
            lblheadingname.Text = oHistory.Name;
            lblDescription.Text = oHistory.Description;

            ckEnterDel.Checked = Convert.ToBoolean(oHistory.ReqDateShow);
            // The delivery row appears only when the snapshot required a delivery date and shows
            // its day count through the DefaultDays resource format; the commissioning row below
            // works the same way.
            if (ckEnterDel.Checked)
            {
                RowReqDateHist.Visible = true;
                lblReqDateHist.Text = string.Format(GetLocalResourceObject("LabelMsg.DefaultDays").ToString(), oHistory.DeliveryDays.ToString());
            }
            else
            {
                RowReqDateHist.Visible = false;
            }
            ckComDateReq.Checked = Convert.ToBoolean(oHistory.ReqComDateShow);

            if (ckComDateReq.Checked)
            {
                RowComDateHist.Visible = true;
                lblReqComDateHist.Text = string.Format(GetLocalResourceObject("LabelMsg.DefaultDays").ToString(), oHistory.CommissionDays.ToString());
            }
            else
            {
                RowComDateHist.Visible = false;
            }

            ckViewWeighting.Checked = Convert.ToBoolean(oHistory.ShowVendorWeight);
            ckEdit.Checked = Convert.ToBoolean(oHistory.EditWeighting);
            ckVendorPrice.Checked = Convert.ToBoolean(oHistory.VendorPriceReq);
            ckComSelRequiredHistory.Checked = oHistory.ComplianceSelectRequired;
            ckResponseAllowHistory.Checked = oHistory.ResponseAllowed;
            ckResponseRequiredHistory.Checked = oHistory.ResponseRequired;
            lblheadingSelection.Text = oHistory.HeadingSelectionName;
            lblWeighting.Text = oHistory.Weighting.ToString();
            lblMaxScore.Text = oHistory.Points.ToString();
            LabelMaxTechScore.Text = oHistory.MaxTScore.ToString();

            lblUnitHist.Text = oHistory.Unit.ToString();
            // The snapshot keeps only a UOM id, so the unit name is loaded from Uom.
            Uom oUomHist = new Uom(oHistory.UomID, "");
            lblUOMHist.Text = oUomHist.Name;

            lblPenaltyRate.Text = oHistory.PenaltyDayRate.ToString();

            PanelHeadingHistoryDetail.Visible = true;

            ckEdit.Enabled = false;
            ckEnterDel.Enabled = false;
            ckComDateReq.Enabled = false;
            ckVendorPrice.Enabled = false;
            ckViewWeighting.Enabled = false;
            // Whether the template section shows depends on the current heading's paragraph count,
            // not on the snapshot.
            if (oHeading.Paragraphs.Count > 0)
            {
                PanelTemplateSectionHist.Visible = true;

            }
            else
            {
                PanelTemplateSectionHist.Visible = false;
            }


        }
        /// <summary>
        /// Runs the empty InitializeComponent before the base OnInit.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {

            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {

        }


        #region " EVENTS HANDLING "

        private void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item.ItemType == GridItemType.Item || e.Item.ItemType == GridItemType.AlternatingItem || e.Item.ItemType == GridItemType.SelectedItem)
            {
                if (((Paragraph)e.Item.DataItem).StatusID == 1)
                {
                    e.Item.CssClass = "elreNo_RedText";

                }
                e.Item.Attributes.Add("id1", ((Paragraph)e.Item.DataItem).ID.ToString());
            }
        }




        #endregion

        protected void btnPreview_Click(object sender, EventArgs e)
        {

        }


        public void HandleEditClick(int iItemID)
        {
        }

        private void HandleMoveUpClick(int iItemID)
        {
        }

        private void HandleMoveDownClick(int iItemID)
        {
        }

        private void HandleUnlinkClick(int iItemID)
        {
        }

        private void dgPreviewDocs_ItemDataBound(object sender, DataGridItemEventArgs e)
        {


            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                ((LinkButton)e.Item.FindControl("btnMoveUp")).CommandName = "HandleMoveUpClick";
                ((LinkButton)e.Item.FindControl("btnMoveUp")).CommandArgument = ((ParagraphDetail)e.Item.DataItem).ID.ToString();

                ((LinkButton)e.Item.FindControl("btnMoveDown")).CommandName = "HandleMoveDownClick";
                ((LinkButton)e.Item.FindControl("btnMoveDown")).CommandArgument = ((ParagraphDetail)e.Item.DataItem).ID.ToString();

                Heading oHeading = new Heading(Convert.ToInt32(HeadingID.Value), 1);

                ((LinkButton)e.Item.FindControl("btnUnlink")).CommandName = "HandleUnlinkClick";
                ((LinkButton)e.Item.FindControl("btnUnlink")).CommandArgument = ((ParagraphDetail)e.Item.DataItem).ID.ToString();

                ((Label)e.Item.FindControl("lblDetailName")).Text = ((ParagraphDetail)e.Item.DataItem).Name;

                Paragraph oParagraph = new Paragraph(((ParagraphDetail)e.Item.DataItem).ParagraphID, "");
                if (oParagraph.StatusID == 1)
                {
                    ((Label)e.Item.FindControl("lblDetailName")).CssClass = "elreNo_RedText";
                }


                if (Project.isTemplate(Convert.ToInt32(ProjectID.Value)))
                {
                    Table tableInfo = new Table();
                    tableInfo.CssClass = "BodyTextSmall";
                    tableInfo.Width = System.Web.UI.WebControls.Unit.Percentage(100);
                    tableInfo.BorderWidth = System.Web.UI.WebControls.Unit.Pixel(0);

                    TableRow row1 = new TableRow();
                    TableCell cell1 = new TableCell();
                    TableCell cell2 = new TableCell();
                    cell1.Text = GetLocalResourceObject("LabelMsg.LibraryGroup").ToString();
                    cell1.Font.Bold = true;

                    TableRow row2 = new TableRow();
                    TableCell cell3 = new TableCell();
                    TableCell cell4 = new TableCell();
                    cell3.Text = GetLocalResourceObject("LabelMsg.ParagraphType").ToString();
                    cell3.Font.Bold = true;

                    TableRow row3 = new TableRow();
                    TableCell cell5 = new TableCell();
                    TableCell cell6 = new TableCell();
                    cell5.Text = GetLocalResourceObject("LabelMsg.ParagraphName").ToString();
                    cell5.Font.Bold = true;

                    System.Web.UI.WebControls.Label lblParaName = new System.Web.UI.WebControls.Label();
                    lblParaName.Text = oParagraph.Name;
                    cell6.Controls.Add(lblParaName);

                    System.Web.UI.WebControls.Label lblParaType = new System.Web.UI.WebControls.Label();
                    BeldeRen.ParagraphType oParagraphType = new BeldeRen.ParagraphType(oParagraph.TypeID, "");
                    lblParaType.Text = oParagraphType.Name;
                    cell4.Controls.Add(lblParaType);

                    System.Web.UI.WebControls.Label lblGroupType = new System.Web.UI.WebControls.Label();
                    BeldeRen.ParagraphGroup oParagraphGroup = new BeldeRen.ParagraphGroup(oParagraphType.GroupID, UserID);
                    lblGroupType.Text = oParagraphGroup.Name;
                    cell2.Controls.Add(lblGroupType);

                    row1.Controls.Add(cell1);
                    row1.Controls.Add(cell2);
                    row2.Controls.Add(cell3);
                    row2.Controls.Add(cell4);
                    row3.Controls.Add(cell5);
                    row3.Controls.Add(cell6);
                    tableInfo.Controls.Add(row1);
                    tableInfo.Controls.Add(row2);
                    tableInfo.Controls.Add(row3);
                    ((PlaceHolder)e.Item.FindControl("plcDocumentInfo")).Controls.Add(tableInfo);
                    ((PlaceHolder)e.Item.FindControl("plcDocumentInfo")).Visible = true;

                }
                else
                {
                    ((PlaceHolder)e.Item.FindControl("plcDocumentInfo")).Visible = false;
                }

                ((DataGrid)e.Item.FindControl("dgHyperlinks")).DataSource = ((ParagraphDetail)e.Item.DataItem).Attachments;
                ((DataGrid)e.Item.FindControl("dgHyperlinks")).DataBind();
                if (((ParagraphDetail)e.Item.DataItem).Attachments.Count == 0)
                {
                    ((Label)e.Item.FindControl("lblAttachmentHeading")).Visible = false;
                }
                else
                {
                    ((Label)e.Item.FindControl("lblAttachmentHeading")).Visible = true;
                }
            }
        }

        /// <summary>
        /// Reloads the project and heading from the hidden ids and rebinds by project type. Any
        /// exception is swallowed, so a failed reload leaves the form as it was.
        /// </summary>
        protected void btnEditProperties_Click(object sender, EventArgs e)
        {

            try
            {
                Project proj = new Project(Convert.ToInt32(ProjectID.Value), "");
                Heading oNewHeading = new Heading(Convert.ToInt32(HeadingID.Value), "");

                switch ((ProjectType)Project.GetProjectTypeID(Convert.ToInt32(ProjectID.Value)))
                {
                    case (ProjectType.Tender):
                        BindTenderFields(proj, oNewHeading);
                        break;
                    case (ProjectType.Contract):
                        BindContractFields(proj, oNewHeading);
                        break;
                    case (ProjectType.Quotation):
                        BindQuotationFields(proj, oNewHeading);
                        break;
                    case (ProjectType.Project):
                        BindProjectFields(proj, oNewHeading);
                        break;

                }



            }
            catch
            {
            }
        }

        private void dgPreviewDocs_ItemCommand(object source, DataGridCommandEventArgs e)
        {

            ParagraphDetail oParaDetail = new ParagraphDetail(Convert.ToInt32(e.CommandArgument), "");
            Heading oHeading = new Heading(Convert.ToInt32(HeadingID.Value), "");
            switch (e.CommandName)
            {
                case "HandleEditClick":
                    break;

                case "HandleMoveUpClick":
                    oHeading.Paragraphs.OrderUp(oParaDetail.ParagraphID);
                    break;

            }
        }

        /// <summary>
        /// Validates the date and day inputs, then copies every tender control onto the heading. It
        /// returns false after registering an alert when validation fails, before the heading is
        /// touched, and true after all fields are assigned. Single, selected and bulk saves all use
        /// it.
        /// </summary>
        private bool SaveTenderFields(Project oProject, Heading oHeading)
        {

            // Validation has three cases: both delivery and commissioning on, delivery only, or
            // neither, in which case nothing is checked.
            if (chkReqDateShow.Checked && chkReqComDate.Checked)
            {

                if (ckDays.Checked == false)
                {
                    // A null SelectedDate turns into an empty string with ToString, so this test
                    // means a delivery date was picked.
                    if (!(calReqDate.SelectedDate.ToString() == string.Empty) && calReqDate.SelectedDate.ToString() != null)
                    {
                        // The delivery date must be later than Globals.TimeZoneOffSet; equal or
                        // earlier fails with RequestDelivery.
                        if (calReqDate.SelectedDate.Value.CompareTo(Globals.TimeZoneOffSet) <= 0)
                        {
                            // Single quotes in the message are escaped so the text cannot end the
                            // JavaScript string literal early.
                            string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.RequestDelivery").ToString().Replace("'", "\\'"));
                            Page.ClientScript.RegisterStartupScript(GetType(), "alert26", script, true);

                            return false;
                        }
                    }

                    if (chkReqDateShow.Checked && chkReqComDate.Checked)
                    {
                        // A commissioning date needs a delivery date, and it must not be earlier
                        // than that date; the same day passes.
                        if (!(calReqComDate.SelectedDate.ToString() == string.Empty) && calReqComDate.SelectedDate.ToString() != null)
                        {
                            if ((calReqDate.SelectedDate.ToString() == string.Empty) || calReqDate.SelectedDate.ToString() == null)
                            {
                                string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.RequestCommissioning").ToString().Replace("'", "\\'"));
                                Page.ClientScript.RegisterStartupScript(GetType(), "alert27", script, true);
                                return false;
                            }

                            if (calReqComDate.SelectedDate.Value.CompareTo(calReqDate.SelectedDate) < 0)
                            {
                                string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.CommissioningDateNotBeforeDelivery").ToString().Replace("'", "\\'"));
                                Page.ClientScript.RegisterStartupScript(GetType(), "alert28", script, true);
                                return false;
                            }
                        }
                    }

                }
                else
                {
    
                    // In days mode blank boxes are written back as "0", so the integer conversions
                    // below do not see empty text and the form shows 0.
                    if (txtCommissionDays.Text == "")
                    {
                        txtCommissionDays.Text = "0";
                    }

                    if (txtDeliveryDays.Text == "")
                    {
                        txtDeliveryDays.Text = "0";
                    }

                    // Positive commissioning days need positive delivery days and must be at least
                    // as many. For example, delivery 5 with commissioning 3 fails, with 7 passes,
                    // and commissioning 4 with delivery 0 fails. Non-numeric text makes
                    // Convert.ToInt32 throw out of this method.
                    if (Convert.ToInt32(txtCommissionDays.Text) > 0)
                    {
                        if (Convert.ToInt32(txtDeliveryDays.Text) == 0)
                        {
                            string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.CommissiongDays").ToString().Replace("'", "\\'"));
                            Page.ClientScript.RegisterStartupScript(GetType(), "alert29", script, true);
                            return false;

                        }
                        if (Convert.ToInt32(txtCommissionDays.Text) < Convert.ToInt32(txtDeliveryDays.Text))
                        {
                            string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.CommissiongDaysNotNull").ToString().Replace("'", "\\'"));
                            Page.ClientScript.RegisterStartupScript(GetType(), "alert30", script, true);
                            return false;

                        }
                    }
                }
            }
            else if (chkReqDateShow.Checked)
            {
                if (ckDays.Checked == false)
                {
                    if (!(calReqDate.SelectedDate.ToString() == string.Empty) && calReqDate.SelectedDate.ToString() != null)
                    {

                        if (calReqDate.SelectedDate.Value.CompareTo(Globals.TimeZoneOffSet) <= 0)
                        {
                            string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.DeliveryNotCurrent").ToString().Replace("'", "\\'"));
                            Page.ClientScript.RegisterStartupScript(GetType(), "alert31", script, true);
                            return false;
                        }
                    }
                }
                else
                {
                    if (txtDeliveryDays.Text == "")
                    {
                        txtDeliveryDays.Text = "0";
                    }

                }
            }


            // Called before any field is assigned, so it sees the heading exactly as it was
            // loaded.
            oHeading.AddToHistory();

            oHeading.Description = txtHeadingDescription1.Text;
            // Blank number boxes are stored as 0. Weighting, points and technical score are parsed
            // as integers and penalty rate as a decimal in the current culture.
            oHeading.Weighting = ((txtWeighting.Text == "") ? 0 : Convert.ToInt32(txtWeighting.Text));
            oHeading.Points = ((txtMaxScore1.Text == "") ? 0 : Convert.ToInt32(txtMaxScore1.Text));
            oHeading.TechnicalMaxScore = (txtTMaxScore1.Text == "") ? 0 : Convert.ToInt32(txtTMaxScore1.Text);

            oHeading.PenaltyDayRate = ((txtPenaltyRate.Text == "") ? 0 : Convert.ToDecimal(txtPenaltyRate.Text));


            // The specification is only changed in heading mode, when the session flag is false or
            // missing.
            if (Session["DEFAULTPROPERTIES"] == null || Convert.ToBoolean(Session["DEFAULTPROPERTIES"]) == false)
            {
                // When the selection changes to 2, every paragraph link of the heading is set to
                // not selected. When it changes to 1, every link is set to selected. Other values,
                // or an unchanged value, leave the links alone.
                if (oHeading.HeadingSelectionID != Convert.ToInt32(drpSpecification.SelectedValue) && Convert.ToInt32(drpSpecification.SelectedValue) == 2)
                {
                    foreach (Paragraph oParagraph in oHeading.Paragraphs)
                    {
                        // For each paragraph the code loads its link collection for this heading,
                        // finds the link id with HeadingLinkID and flips that entry's Selected
                        // flag.
                        ParagraphHeadingLinks oParaPrinted = new ParagraphHeadingLinks(oParagraph.ID, oHeading.ID, true);
                        int iparaPrintID = oHeading.Paragraphs.HeadingLinkID(oParagraph.ID, oHeading.ID);
                        oParaPrinted.ItemByID(iparaPrintID).Selected = false;

                    }
                }

                if (oHeading.HeadingSelectionID != Convert.ToInt32(drpSpecification.SelectedValue) && Convert.ToInt32(drpSpecification.SelectedValue) == 1)
                {
                    foreach (Paragraph oParagraph in oHeading.Paragraphs)
                    {
                        ParagraphHeadingLinks oParaPrinted = new ParagraphHeadingLinks(oParagraph.ID, oHeading.ID, true);
                        int iparaPrintID = oHeading.Paragraphs.HeadingLinkID(oParagraph.ID, oHeading.ID);
                        oParaPrinted.ItemByID(iparaPrintID).Selected = true;

                    }
                }
                oHeading.HeadingSelectionID = Convert.ToInt32(drpSpecification.SelectedValue);


            }


            oHeading.VendorPriceReq = chkVendorPricing.Checked;
            // A cost item is only stored when its row is visible and a positive id is selected.
            // Any exception here is ignored, so the previous cost item stays.
            try
            {
                if (RowCostItem.Visible == true)
                {
                    if (ddlCostItem.Items.Count > 0)
                    {
                        if (Convert.ToInt32(ddlCostItem.SelectedValue) > 0)
                        {
                            oHeading.CostDBItemID = Convert.ToInt32(ddlCostItem.SelectedValue);
                        }
                    }
                }
            }
            catch
            {
                // do nothing
            }

            oHeading.AllowVendorUnitEdit = chkVendorMayEditUnits.Checked;
            oHeading.Unit = ((txtUnit.Text == "") ? 0 : Convert.ToDecimal(txtUnit.Text));
            oHeading.UomID = Convert.ToInt32(ddlUOM.SelectedValue);
            // Every response of this heading gets the same unit value as the heading.
            Responses oResponses = new Responses(oHeading.ID, true);
            foreach (Response oResponse in oResponses)
            {
                oResponse.Units = ((txtUnit.Text == "") ? 0 : Convert.ToDecimal(txtUnit.Text));
            }




            oHeading.ResponseRequired = ckResponseRequired.Checked;

            // When the default-content editor is not empty, a heading without paragraphs first
            // gets one from AddHeadingContent. Every detail of every paragraph is then added to
            // history and overwritten with the editor HTML.
            if (DefaultContentEditor.Content.Length > 0)
            {

                if (oHeading.Paragraphs.Count == 0)
                {
                    AddHeadingContent(oHeading, oProject);
                }

                

                foreach(Paragraph wPar in oHeading.Paragraphs)
                {
                    foreach ( ParagraphDetail oParaDetail in wPar.ParagraphDetails)
                    {
                        oParaDetail.AddToHistory();
                        oParaDetail.DetailHtml = DefaultContentEditor.Content;
                    }
                    
                }
                
            }


            oHeading.ResponseAllowed = ckResponseAllow.Checked;
            oHeading.ComplianceSelectRequired = ckComSelRequired.Checked;
            oHeading.ReqDateShow = chkReqDateShow.Checked;
            oHeading.EditWeighting = chkEditWeighting.Checked;
            oHeading.ShowVendorWeight = chkVendorWeightView.Checked;

            oHeading.ReqComDateShow = chkReqComDate.Checked;
            // Commissioning days are assigned here and then overwritten by whichever branch below
            // applies.
            oHeading.ReqCommissionDays = txtCommissionDays.Text == "" ? 0 : Convert.ToInt32(txtCommissionDays.Text);
            // With delivery on, each of the two fields keeps exactly one form: a date (days reset
            // to 0 and the box cleared) or a day count (date reset to DateTime.MinValue and the
            // picker cleared). With delivery off, every date and day field is reset and
            // commissioning is forced off whatever its checkbox says.
            if (oHeading.ReqDateShow)
            {
                if (!ckDays.Checked)
                {
                    if (calReqDate.SelectedDate.HasValue && calReqDate.SelectedDate.Value.ToString() != "")
                    {
                        oHeading.ReqDate = calReqDate.SelectedDate.Value;
                    }
                    else
                    {
                        oHeading.ReqDate = System.DateTime.MinValue;
                    }
                    txtDeliveryDays.Text = "";
                    oHeading.ReqDeliveryDays = 0;
                }
                else
                {
                    oHeading.ReqDeliveryDays = txtDeliveryDays.Text == "" ? 0 : Convert.ToInt32(txtDeliveryDays.Text);
                    calReqDate.SelectedDate = null;
                    oHeading.ReqDate = System.DateTime.MinValue;
                }


                if (oHeading.ReqComDateShow)
                {
                    if (!ckDays.Checked)
                    {
                        if (calReqComDate.SelectedDate.HasValue && calReqComDate.SelectedDate.Value.ToString() != "")
                        {
                            oHeading.ReqComDate = calReqComDate.SelectedDate.Value;
                        }
                        else
                        {
                            oHeading.ReqComDate = System.DateTime.MinValue;
                        }
                        txtCommissionDays.Text = "";
                        oHeading.ReqCommissionDays = 0;
                    }
                    else
                    {
                        oHeading.ReqCommissionDays = txtCommissionDays.Text == "" ? 0 : Convert.ToInt32(txtCommissionDays.Text);
                        oHeading.ReqComDate = System.DateTime.MinValue;
                        calReqComDate.SelectedDate = null;
                    }
                }
                else
                {
                    oHeading.ReqComDate = DateTime.MinValue;
                    oHeading.ReqCommissionDays = 0;
                }
            }
            else
            {
                oHeading.ReqComDateShow = false;
                oHeading.ReqComDate = DateTime.MinValue;
                oHeading.ReqCommissionDays = 0;
                oHeading.ReqDate = System.DateTime.MinValue;
                oHeading.ReqDeliveryDays = 0;

            }

            // Stamps the heading with Globals.TimeZoneOffSet and the current user as last updater.
            oHeading.UpDateTime = Globals.TimeZoneOffSet;
            oHeading.UpdateUserID = UserID;

            // If the history list is open it is rebound so it shows the entry just added.
            if (RowHistory.Visible)
            {
                BindHistoryList();

            }


            // Headings that require submission get vendor submissions through
            // Paragraph.AddSubmissionForVendors.
            if (oHeading.SubmissionRequired)
            {
                Paragraph.AddSubmissionForVendors(oHeading, oProject);
            }




            return true;
        }

        /// <summary>
        /// Quotation save: the same date and day checks as SaveTenderFields, which return without
        /// changing the heading on failure. It then sets only description, specification and the
        /// date fields. The specification is changed here without checking the defaults-mode flag.
        /// </summary>
        private void SaveQuotationFields(Project oProject, Heading oHeading)
        {


            if (chkReqDateShow.Checked && chkReqComDate.Checked)
            {

                if (ckDays.Checked == false)
                {
                    if (!(calReqDate.SelectedDate.ToString() == string.Empty) && calReqDate.SelectedDate.ToString() != null)
                    {
                        if (calReqDate.SelectedDate.Value.CompareTo(Globals.TimeZoneOffSet) <= 0)
                        {
                            string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.RequestDelivery").ToString().Replace("'", "\\'"));
                            Page.ClientScript.RegisterStartupScript(GetType(), "alert32", script, true);

                            return;
                        }
                    }

                    if (chkReqDateShow.Checked && chkReqComDate.Checked)
                    {
                        if (!(calReqComDate.SelectedDate.ToString() == string.Empty) && calReqComDate.SelectedDate.ToString() != null)
                        {
                            if ((calReqDate.SelectedDate.ToString() == string.Empty) || calReqDate.SelectedDate.ToString() == null)
                            {
                                string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.RequestCommissioning").ToString().Replace("'", "\\'"));
                                Page.ClientScript.RegisterStartupScript(GetType(), "alert33", script, true);
                                return;
                            }

                            if (calReqComDate.SelectedDate.Value.CompareTo(calReqDate.SelectedDate) < 0)
                            {
                                string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.CommissioningDateNotBeforeDelivery").ToString().Replace("'", "\\'"));
                                Page.ClientScript.RegisterStartupScript(GetType(), "alert34", script, true);
                                return;
                            }
                        }
                    }

                }
                else
                {

                    if (txtCommissionDays.Text == "")
                    {
                        txtCommissionDays.Text = "0";
                    }

                    if (txtDeliveryDays.Text == "")
                    {
                        txtDeliveryDays.Text = "0";
                    }

                    if (Convert.ToInt32(txtCommissionDays.Text) > 0)
                    {
                        if (Convert.ToInt32(txtDeliveryDays.Text) == 0)
                        {
                            string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.CommissiongDays").ToString().Replace("'", "\\'"));
                            Page.ClientScript.RegisterStartupScript(GetType(), "alert35", script, true);
                            return;

                        }
                        if (Convert.ToInt32(txtCommissionDays.Text) < Convert.ToInt32(txtDeliveryDays.Text))
                        {
                            string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.CommissiongDaysNotNull").ToString().Replace("'", "\\'"));
                            Page.ClientScript.RegisterStartupScript(GetType(), "alert36", script, true);
                            return;

                        }
                    }
                }
            }
            else if (chkReqDateShow.Checked)
            {
                if (ckDays.Checked == false)
                {
                    if (!(calReqDate.SelectedDate.ToString() == string.Empty) && calReqDate.SelectedDate.ToString() != null)
                    {

                        if (calReqDate.SelectedDate.Value.CompareTo(Globals.TimeZoneOffSet) <= 0)
                        {
                            string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.DeliveryNotCurrent").ToString().Replace("'", "\\'"));
                            Page.ClientScript.RegisterStartupScript(GetType(), "alert37", script, true);
                            return;
                        }
                    }
                }
                else
                {
                    if (txtDeliveryDays.Text == "")
                    {
                        txtDeliveryDays.Text = "0";
                    }

                }
            }



            // Called before the description or any other field changes, as in the tender save.
            oHeading.AddToHistory();

            oHeading.Description = txtHeadingDescription1.Text;

            // Same link switching as in SaveTenderFields: a change to 2 deselects every paragraph
            // link, a change to 1 selects them all.
            if (oHeading.HeadingSelectionID != Convert.ToInt32(drpSpecification.SelectedValue) && Convert.ToInt32(drpSpecification.SelectedValue) == 2)
            {
                foreach (Paragraph oParagraph in oHeading.Paragraphs)
                {

                    ParagraphHeadingLinks oParaPrinted = new ParagraphHeadingLinks(oParagraph.ID, oHeading.ID, true);
                    int iparaPrintID = oHeading.Paragraphs.HeadingLinkID(oParagraph.ID, oHeading.ID);
                    oParaPrinted.ItemByID(iparaPrintID).Selected = false;

                }

            }

            if (oHeading.HeadingSelectionID != Convert.ToInt32(drpSpecification.SelectedValue) && Convert.ToInt32(drpSpecification.SelectedValue) == 1)
            {
                foreach (Paragraph oParagraph in oHeading.Paragraphs)
                {

                    ParagraphHeadingLinks oParaPrinted = new ParagraphHeadingLinks(oParagraph.ID, oHeading.ID, true);
                    int iparaPrintID = oHeading.Paragraphs.HeadingLinkID(oParagraph.ID, oHeading.ID);
                    oParaPrinted.ItemByID(iparaPrintID).Selected = true;

                }

            }

            oHeading.HeadingSelectionID = Convert.ToInt32(drpSpecification.SelectedValue);



            oHeading.ReqDateShow = chkReqDateShow.Checked;


            oHeading.ReqComDateShow = chkReqComDate.Checked;
            oHeading.ReqCommissionDays = txtCommissionDays.Text == "" ? 0 : Convert.ToInt32(txtCommissionDays.Text);
            // Same date-or-days rule as the tender save: with delivery on exactly one form of each
            // field is kept, with delivery off everything is reset.
            if (oHeading.ReqDateShow)
            {
                if (!ckDays.Checked)
                {
                    if (calReqDate.SelectedDate.HasValue && calReqDate.SelectedDate.Value.ToString() != "")
                    {
                        oHeading.ReqDate = calReqDate.SelectedDate.Value;
                    }
                    else
                    {
                        oHeading.ReqDate = System.DateTime.MinValue;
                    }
                    txtDeliveryDays.Text = "";
                    oHeading.ReqDeliveryDays = 0;
                }
                else
                {
                    oHeading.ReqDeliveryDays = txtDeliveryDays.Text == "" ? 0 : Convert.ToInt32(txtDeliveryDays.Text);
                    calReqDate.SelectedDate = null;
                    oHeading.ReqDate = System.DateTime.MinValue;
                }


                if (oHeading.ReqComDateShow)
                {
                    if (!ckDays.Checked)
                    {
                        if (calReqComDate.SelectedDate.HasValue && calReqComDate.SelectedDate.Value.ToString() != "")
                        {
                            oHeading.ReqComDate = calReqComDate.SelectedDate.Value;
                        }
                        else
                        {
                            oHeading.ReqComDate = System.DateTime.MinValue;
                        }
                        txtCommissionDays.Text = "";
                        oHeading.ReqCommissionDays = 0;
                    }
                    else
                    {
                        oHeading.ReqCommissionDays = txtCommissionDays.Text == "" ? 0 : Convert.ToInt32(txtCommissionDays.Text);
                        oHeading.ReqComDate = System.DateTime.MinValue;
                        calReqComDate.SelectedDate = null;
                    }
                }
                else
                {
                    oHeading.ReqComDate = DateTime.MinValue;
                    oHeading.ReqCommissionDays = 0;
                }
            }
            else
            {
                oHeading.ReqComDateShow = false;
                oHeading.ReqComDate = DateTime.MinValue;
                oHeading.ReqCommissionDays = 0;
                oHeading.ReqDate = System.DateTime.MinValue;
                oHeading.ReqDeliveryDays = 0;

            }

            oHeading.UpDateTime = Globals.TimeZoneOffSet;
            oHeading.UpdateUserID = UserID;


            if (RowHistory.Visible)
            {
                BindHistoryList();

            }

        }


        private void SaveContractFields(Project oProject, Heading oHeading)
        {

        }


        private void SaveProjectFields(Project oProject, Heading oHeading)
        {

        }

        /// <summary>
        /// Single-heading save. It checks Manager permission again on the server, saves by project
        /// type, rebinds the form from the same heading objects, raises PropertiesSaved, shows a
        /// notification and, with save-and-close on, closes the popup through client script.
        /// </summary>
        protected void btnSaveChanges1_Click(object sender, EventArgs e)
        {

            Project wProject = new Project(Convert.ToInt32(ProjectID.Value), UserID);
            Heading wHeading = new Heading(Convert.ToInt32(HeadingID.Value), "");
            if (!RoleManager.IsEnable(UserID, Convert.ToInt32(HeadingID.Value), Permisson.Manager))
            {
                return;
            }


            switch ((ProjectType)Project.GetProjectTypeID(Convert.ToInt32(ProjectID.Value)))
            {
                case (ProjectType.Tender):
                    // A failed tender validation returns here, so the form keeps the user's input,
                    // no event is raised and no notification is shown.
                    if (!SaveTenderFields(wProject, wHeading))
                    {
                        return;
                    }
                    BindTenderFields(wProject, wHeading);
                    break;
                case (ProjectType.Contract):
                    SaveContractFields(wProject, wHeading);
                    BindContractFields(wProject, wHeading);
                    break;
                case (ProjectType.Quotation):
                    SaveQuotationFields(wProject, wHeading);
                    BindQuotationFields(wProject, wHeading);
                    break;
                case (ProjectType.Project):
                    SaveProjectFields(wProject, wHeading);
                    BindProjectFields(wProject, wHeading);
                    break;

            }


            OnPropertiesSaved(new ChangeEventArgs());
            ntfParagraph.Text = GetLocalResourceObject("ChangesSaved").ToString();
            ntfParagraph.Show();

            if (Convert.ToBoolean(Session["SaveClose"]))
            {
                RegisterJavaScript("RadWindowCloseAfterSaved();");
            }

        }

        /// <summary>
        /// Opens the history list with the detail panel hidden.
        /// </summary>
        protected void btnLastChanges_Click(object sender, EventArgs e)
        {
            PanelHeadingHistoryDetail.Visible = false;
            BindHistoryList();
        }

        /// <summary>
        /// Loads the heading's histories, sorts them by the field and order held in the hidden
        /// inputs, binds the grid and shows the history row with its close button.
        /// </summary>
        private void BindHistoryList()
        {
            PanelHeadingHistoryDetail.Visible = false;
            Heading oHeading = new Heading(Convert.ToInt32(HeadingID.Value), "");
            oHeading.HeadingHistories.SortField = hdSortField.Value;
            // hdSortOrder holds an integer, which is cast straight to SortOrder.
            oHeading.HeadingHistories.SortOrder = (SortOrder)Convert.ToInt32(hdSortOrder.Value);


            RadGrid2.DataSource = oHeading.HeadingHistories;
            RadGrid2.DataBind();

            RowHistory.Visible = true;
            btnClose.Visible = true;

        }

        /// <summary>
        /// Rolls the heading back to the snapshot picked in the grid. The current state is first
        /// added to history, so the rollback can itself be rolled back.
        /// </summary>
        protected void btnRollBack_Click(object sender, EventArgs e)
        {

            Heading oHeading = new Heading(Convert.ToInt32(HeadingID.Value), "");
            HeadingHistory oHeadingHistory = new HeadingHistory(Convert.ToInt32(hdSelectedHistoryID.Value), "", UserID);
            

            oHeading.AddToHistory();

            // Headings with paragraphs use RollBack; headings without any use
            // RollBackUnlinkedParagraph.
            if (oHeading.Paragraphs.Count > 0 )
            {
                oHeadingHistory.RollBack(oHeading.ID);
            }else
            {
                oHeadingHistory.RollBackUnlinkedParagraph(oHeading.ID);
            }
            

            PanelHeadingHistoryDetail.Visible = false;

            // The history list is rebound and then hidden again further down, so the user ends
            // with the history closed and the form showing the restored values.
            BindHistoryList();


            // Rebind the screen.
            oHeading = new Heading(Convert.ToInt32(HeadingID.Value), "");
            Project oProject = new Project(Convert.ToInt32(ProjectID.Value), "");

            switch ((ProjectType)Project.GetProjectTypeID(Convert.ToInt32(ProjectID.Value)))
            {
                case (ProjectType.Tender):
                    BindTenderFields(oProject, oHeading);
                    break;
                case (ProjectType.Contract):
                    BindContractFields(oProject, oHeading);
                    break;
                case (ProjectType.Quotation):
                    BindQuotationFields(oProject, oHeading);
                    break;
                case (ProjectType.Project):
                    BindProjectFields(oProject, oHeading);
                    break;

            }



            // Grid selection and edit state are cleared so no row stays highlighted for a snapshot
            // that is not shown.
            RadGrid2.SelectedIndexes.Clear();
            RadGrid2.EditIndexes.Clear();
            PanelHeadingHistoryDetail.Visible = false;
            RowHistory.Visible = false;
            btnClose.Visible = false;
            RaiseOnChangeEvent();

        }

        /// <summary>
        /// Raises PropertiesSaved with empty change arguments after a rollback.
        /// </summary>
        private void RaiseOnChangeEvent()
        {
            OnPropertiesSaved(new ChangeEventArgs());
        }

        /// <summary>
        /// Closes only the snapshot detail; the history list itself stays visible.
        /// </summary>
        protected void btnCloseHistory_Click(object sender, EventArgs e)
        {
            RadGrid2.SelectedIndexes.Clear();
            RadGrid2.EditIndexes.Clear();
            PanelHeadingHistoryDetail.Visible = false;

        }

        private void dgHeadingHistories_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                e.Item.Attributes.Add("id1", ((HeadingHistory)e.Item.DataItem).ID.ToString());
            }
        }

        private void Parent_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Toggling between date and days mode redraws the date rows. The source is the document
        /// defaults in defaults mode and the heading otherwise, chosen by the session flag.
        /// </summary>
        protected void ckDays_CheckedChanged(object sender, EventArgs e)
        {

            if (Session["DEFAULTPROPERTIES"] != null && Convert.ToBoolean(Session["DEFAULTPROPERTIES"]) == true)
            {
                Document oDocument = new Document(Convert.ToInt32(DocumentID.Value), UserID);
                BindDateDefautFields(oDocument);

            }
            else
            {
                BindDateFields();
            }
        }

        /// <summary>
        /// Skins are set on every request. The history button is only set on the first load, and
        /// view state keeps its visibility afterwards.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            calReqDate.Skin = Skin(false, false);
            calReqDate.Calendar.Skin = Skin(false, false);

            calReqComDate.Skin = Skin(false, false);
            calReqComDate.Calendar.Skin = Skin(false, false);

            RadGrid2.Skin = Skin(false, true);
            DefaultContentEditor.Skin = Skin(false, false);

            if (!Page.IsPostBack)
            {
                btnLastChanges.Visible = Globals.ShowHistory;

            }
        }


        /// <summary>
        /// Points the default-content editor's image manager at a per-user folder under
        /// Globals.EditorImagesPath/Clauses. Upload, delete and view paths are only set when that
        /// folder resolves to a non-empty disk path.
        /// </summary>
        private void ImageManagerSettings()
        {
            string strDiskPath = String.Format("{0}/Clauses/{1}", Globals.EditorImagesPath, UserID);
            
            if (Globals.PathOnDisk(Page.ResolveUrl(strDiskPath)) != "")
            {
                DefaultContentEditor.ImageManager.UploadPaths = new string[] { strDiskPath };
                DefaultContentEditor.ImageManager.DeletePaths = new string[] { strDiskPath };
                DefaultContentEditor.ImageManager.ViewPaths = new string[] { strDiskPath };
                // 2048000 bytes is 2000 KB, the largest image the editor accepts for upload.
                DefaultContentEditor.ImageManager.MaxUploadFileSize = 2048000;
            }



            // With the iSPECST3 feature the editor uses one tools file; otherwise it uses the
            // other tools file and only design mode.
            if (Globals.isProductFeature(ProductFeatures.iSPECST3))
            {
                DefaultContentEditor.ToolsFile = "~/RadControls/Editor/elreNoToolsFile.xml";
            }
            else
            {
                DefaultContentEditor.ToolsFile = "~/RadControls/Editor/TWToolsFile.xml";
                DefaultContentEditor.EditModes = EditModes.Design;


            }
        }


        /// <summary>
        /// Shows the delivery and commissioning rows that fit the three checkboxes and fills them
        /// from the document defaults. For example, delivery on, days on and commissioning off
        /// shows the delivery days row, hides the date row and sets the commissioning box to "0".
        /// </summary>
        private void BindDateDefautFields(Document oDocument)
        {

            PanelReqDateDays.Visible = chkReqDateShow.Checked;

            if (chkReqDateShow.Checked)
            {
                RowDays.Visible = true;
                PanelComDayDate.Visible = chkReqComDate.Checked;

                if (ckDays.Checked)
                {
                    RowDeliveryDays.Visible = true;
                    RowReqDate1.Visible = false;
                    txtDeliveryDays.Text = oDocument.ReqDeliveryDaysDefault.ToString();
                    if (chkReqComDate.Checked)
                    {
                        RowCommissionDays.Visible = true;
                        RowReqComDate.Visible = false;
                        txtCommissionDays.Text = oDocument.ReqCommissionDaysDefault.ToString();
                    }
                    else
                    {
                        txtCommissionDays.Text = "0";
                    }

                }
                else
                {

                    RowDeliveryDays.Visible = false;
                    RowReqDate1.Visible = true;

                    // Only a real stored date is put into the picker. DateTime.MinValue marks no
                    // date and would otherwise show as a date far in the past.
                    if (oDocument.ReqDateDefault != System.DateTime.MinValue)
                    { calReqDate.SelectedDate = oDocument.ReqDateDefault; }

                    if (chkReqComDate.Checked)
                    {
                        RowCommissionDays.Visible = false;
                        RowReqComDate.Visible = true;

                        if (oDocument.ReqComDateDefault != System.DateTime.MinValue)
                        {
                            calReqComDate.SelectedDate = oDocument.ReqComDateDefault;
                        }


                    }

                }
            }

        }

        /// <summary>
        /// Heading version of BindDateDefautFields: same row matrix, but the values come from the
        /// heading named by HeadingID, reloaded on each call.
        /// </summary>
        private void BindDateFields()
        {
            Heading oHeading = new Heading(Convert.ToInt32(HeadingID.Value), 1);

            PanelReqDateDays.Visible = chkReqDateShow.Checked;

            if (chkReqDateShow.Checked)
            {
                RowDays.Visible = true;
                PanelComDayDate.Visible = chkReqComDate.Checked;

                if (ckDays.Checked)
                {
                    RowDeliveryDays.Visible = true;
                    RowReqDate1.Visible = false;
                    txtDeliveryDays.Text = oHeading.ReqDeliveryDays.ToString();
                    if (chkReqComDate.Checked)
                    {
                        RowCommissionDays.Visible = true;
                        RowReqComDate.Visible = false;
                        txtCommissionDays.Text = oHeading.ReqCommissionDays.ToString();
                    }
                    else
                    {
                        txtCommissionDays.Text = "0";
                    }

                }
                else
                {

                    RowDeliveryDays.Visible = false;
                    RowReqDate1.Visible = true;

                    if (oHeading.ReqDate != System.DateTime.MinValue)
                    {
                        calReqDate.SelectedDate = oHeading.ReqDate;
                    }

                    if (chkReqComDate.Checked)
                    {
                        RowCommissionDays.Visible = false;
                        RowReqComDate.Visible = true;

                        if (oHeading.ReqComDate != System.DateTime.MinValue)
                        {
                            calReqComDate.SelectedDate = oHeading.ReqComDate;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Toggling the delivery flag redraws the date rows from the document defaults or from the
        /// heading, chosen by the session flag.
        /// </summary>
        protected void chkReqDateShow_CheckedChanged(object sender, EventArgs e)
        {

            if (Session["DEFAULTPROPERTIES"] != null && Convert.ToBoolean(Session["DEFAULTPROPERTIES"]) == true)
            {
                Document oDocument = new Document(Convert.ToInt32(DocumentID.Value), UserID);
                BindDateDefautFields(oDocument);
            }
            else
            {
                BindDateFields();
            }
        }

        /// <summary>
        /// Turning vendor pricing on resets the unit to "0" and the UOM list to the placeholder.
        /// Turning it off restores the stored unit and UOM, from the document defaults or the
        /// heading, and hides the unit panel. In both cases the cost database rows follow the new
        /// state.
        /// </summary>
        protected void chkVendorPricing_CheckedChanged(object sender, EventArgs e)
        {
            if (chkVendorPricing.Checked)
            {
                txtUnit.Text = "0";
                UomList oUomList = new UomList();

                oUomList.SortOrder = SortOrder.Ascending;
                oUomList.SortField = UomList.UomSortField.Name.ToString();
                oUomList.Sort();
                ddlUOM.DataSource = oUomList;
                ddlUOM.DataTextField = "Name";
                ddlUOM.DataValueField = "ID";
                // The UOM list is rebound on every check so the placeholder inserted after
                // DataBind is the first item, and index 0 selects it.
                ddlUOM.DataBind();
                ddlUOM.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelMsg.SelectUom").ToString(), "0"));
                
                
                ddlUOM.SelectedIndex = 0;

                PanelShowUnits.Visible = true;

            }
            else
            {
                if (Session["DEFAULTPROPERTIES"] != null && Convert.ToBoolean(Session["DEFAULTPROPERTIES"]) == true)
                {
                    Document oDocument = new Document(Convert.ToInt32(DocumentID.Value), UserID);
                    txtUnit.Text = oDocument.UnitDefault.ToString();
                    try
                    {
                        ddlUOM.SelectedValue = oDocument.UomIDDefault.ToString();

                    }
                    catch
                    {

                    }
                    
                }
                else
                {
                    Heading oHeading = new Heading(Convert.ToInt32(HeadingID.Value), 1);
                    txtUnit.Text = oHeading.Unit.ToString();
                    
                    try
                    {
                        ddlUOM.SelectedValue = oHeading.UomID.ToString();
                    }
                    catch
                    {
                    }
                    
                }

                PanelShowUnits.Visible = false;

            }

            if (chkVendorPricing.Checked)
            {
                if (Globals.isProductFeature(ProductFeatures.COSTDBITEM))
                {
                    ShowHideCostDBItem(true);
                }
                else
                {
                    ShowHideCostDBItem(false);
                }

            }
            else
            {
                ShowHideCostDBItem(false);
            }
        }

        /// <summary>
        /// Shows or hides the cost database chain. In defaults mode it is always hidden. Otherwise
        /// the panel needs the COSTDBITEM feature, the location row follows bShow, and the
        /// equipment and item rows start hidden until a location and equipment are chosen.
        /// </summary>
        protected void ShowHideCostDBItem(bool bShow)
        {

            if (Session["DEFAULTPROPERTIES"] != null && Convert.ToBoolean(Session["DEFAULTPROPERTIES"]) == true)
            {
                PanelCostItem.Visible = false;
            }
            else
            {
                if (Globals.isProductFeature(ProductFeatures.COSTDBITEM))
                {
                    PanelCostItem.Visible = bShow;
                }
                else
                {
                    PanelCostItem.Visible = false;
                }
                RowLocation.Visible = bShow;
                RowEquipment.Visible = false;
                RowCostItem.Visible = false;
                if (bShow == false)
                {
                    // Hiding the chain assigns 0 to CostDBItemID on a heading loaded fresh from
                    // HeadingID.
                    Heading oHeading = new Heading(Convert.ToInt32(HeadingID.Value), 1);
                    oHeading.CostDBItemID = 0;
                }
                else
                {

                    // Showing the chain fills only the location list; the later lists are filled
                    // by the SelectedIndexChanged handlers.
                    BindCostDBLocation();

                }
            }

        }

        /// <summary>
        /// Redraws only the commissioning part of the date rows, for the document defaults or the
        /// heading by the session flag. Nothing changes unless delivery is shown.
        /// </summary>
        protected void chkReqComDate_CheckedChanged(object sender, EventArgs e)
        {



            if (Session["DEFAULTPROPERTIES"] != null && Convert.ToBoolean(Session["DEFAULTPROPERTIES"]) == true)
            {
                Document oDocument = new Document(Convert.ToInt32(DocumentID.Value), UserID);
                if (chkReqDateShow.Checked)
                {
                    PanelComDayDate.Visible = chkReqComDate.Checked;

                    if (ckDays.Checked)
                    {
                        if (chkReqComDate.Checked)
                        {
                            RowCommissionDays.Visible = true;
                            RowReqComDate.Visible = false;
                            // In days mode the commissioning box gets the stored default day count
                            // when commissioning is on and "0" when it is off.
                            txtCommissionDays.Text = oDocument.ReqCommissionDaysDefault.ToString();
                        }
                        else
                        {
                            txtCommissionDays.Text = "0";
                        }

                    }
                    else
                    {

                        if (chkReqComDate.Checked)
                        {
                            RowCommissionDays.Visible = false;
                            RowReqComDate.Visible = true;

                            if (oDocument.ReqComDateDefault != System.DateTime.MinValue)
                            {
                                calReqComDate.SelectedDate = oDocument.ReqComDateDefault;
                            }

                        }

                    }
                }
            }
            else
            {
                Heading oHeading = new Heading(Convert.ToInt32(HeadingID.Value), "");
                if (chkReqDateShow.Checked)
                {
                    PanelComDayDate.Visible = chkReqComDate.Checked;

                    if (ckDays.Checked)
                    {
                        if (chkReqComDate.Checked)
                        {
                            RowCommissionDays.Visible = true;
                            RowReqComDate.Visible = false;
                            txtCommissionDays.Text = oHeading.ReqCommissionDays.ToString();
                        }
                        else
                        {
                            txtCommissionDays.Text = "0";
                        }

                    }
                    else
                    {

                        if (chkReqComDate.Checked)
                        {
                            RowCommissionDays.Visible = false;
                            RowReqComDate.Visible = true;

                            if (oHeading.ReqComDate != System.DateTime.MinValue)
                            {
                                calReqComDate.SelectedDate = oHeading.ReqComDate;
                            }

                        }

                    }
                }
            }

        }

        protected void RadGrid2_SortCommand(object sender, GridSortCommandEventArgs e)
        {
            // The clicked column's sort expression becomes the history sort field before the list
            // is rebound.
            hdSortField.Value = e.SortExpression;
            BindHistoryList();

            // The value stored is the grid's previous sort order cast to int, and the next
            // BindHistoryList call reads it.
            hdSortOrder.Value = ((int)e.OldSortOrder).ToString();
        }

        private void HeadingDefault(Heading oHeading)
        {
            oHeading.ReqDateShow = false;
            oHeading.ReqComDateShow = false;
            oHeading.Weighting = 0;
            oHeading.Points = 0;
            oHeading.PenaltyDayRate = 0;
            oHeading.HeadingSelectionID = 1;
            oHeading.VendorPriceReq = false;
            oHeading.Unit = 0;
            oHeading.ResponseRequired = false;
            oHeading.ResponseAllowed = false;
            oHeading.ComplianceSelectRequired = false;
            oHeading.ReqDateShow = false;
            oHeading.EditWeighting = false;
            oHeading.ShowVendorWeight = false;
            oHeading.ReqComDateShow = false;
            oHeading.ReqCommissionDays = 0;
            oHeading.ReqDate = System.DateTime.MinValue;
            oHeading.ReqDeliveryDays = 0;
            oHeading.ReqComDate = System.DateTime.MinValue;
            oHeading.ReqCommissionDays = 0;
            oHeading.UpDateTime = Globals.TimeZoneOffSet;
            oHeading.UpdateUserID = UserID;
        }
        protected void ImageButtonExpand_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {

        }


        protected void LinkButtonShowHide_Click(object sender, EventArgs e)

        {
            ImageButtonExpand_Click(sender, null);
        }




        /// <summary>
        /// Hides the history list and its close button.
        /// </summary>
        protected void btnClose_Click(object sender, EventArgs e)
        {
            RowHistory.Visible = false;
            btnClose.Visible = false;
        }



        /// <summary>
        /// Appends all descendants of a heading to oHeadings in depth-first pre-order and returns
        /// the same collection. For example, A with children B and C, where B has a child D, yields
        /// B, D, C.
        /// </summary>
        private Headings GetHeadingChildrenList(Heading oHeading, Headings oHeadings)
        {
            if (oHeading.SubHeadings.Count != 0)
            {
                foreach (Heading oSubHeading in oHeading.SubHeadings)
                {
                    oHeadings.Add(oSubHeading, false);
                    GetHeadingChildrenList(oSubHeading, oHeadings);

                }
            }
            return oHeadings;
        }


        /// <summary>
        /// Applies the whole form to every subheading of the document and all their descendants
        /// through SaveTenderFields. Headings without paragraphs first get content when the editor
        /// has text. Each call validates on its own; a heading that fails is left unchanged and the
        /// loop goes on.
        /// </summary>
        protected void btnSaveSetting_Click(object sender, EventArgs e)
        {

            // The vendor id for DocumentEx comes from Session["SelectedVendorID"]; a missing value
            // converts to 0.
            DocumentEx oDocument = new DocumentEx(Convert.ToInt32(DocumentID.Value), UserID, Convert.ToInt32(ProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"]));
            Project oProject = new Project(Convert.ToInt32(ProjectID.Value), "");

            foreach (Heading oSubHeading in oDocument.Subheadings  )
            {
                // Add Content if there is not one.

                if (DefaultContentEditor.Content.Length > 0 )
                {
                    if ( oSubHeading.Paragraphs.Count ==0)
                    {
                        AddHeadingContent(oSubHeading, oProject);
                    }
                    

                }
                SaveTenderFields(oProject, oSubHeading);

                Headings oHeadings = new Headings();
                oHeadings = GetHeadingChildrenList(oSubHeading, oHeadings);

                foreach(Heading oChildHeading in oHeadings)
                {
                    if (DefaultContentEditor.Content.Length > 0)
                    {
                        if (oChildHeading.Paragraphs.Count == 0)
                        {
                            AddHeadingContent(oChildHeading, oProject);
                        }
                    }
                    
                    SaveTenderFields(oProject, oChildHeading);
                }
            }

            // The client document tree is revalidated only when content was pushed, since that may
            // have added paragraphs to headings.
            if (DefaultContentEditor.Content.Length > 0)
            {
                RadAjaxMgr.ResponseScripts.Add( "DocumentTree.Revalidate();");
            }

            RadAjaxPanel1.Alert(GetLocalResourceObject("HeadingUpdated").ToString());



        }

        /// <summary>
        /// Saves the form as the document's defaults, with the same date and day validation as the
        /// heading saves. A failed check registers an alert and returns before any default is
        /// changed.
        /// </summary>
        private void SaveTenderDefaultFields(Project oProject, Document oDocument)
        {

            if (chkReqDateShow.Checked && chkReqComDate.Checked)
            {

                if (ckDays.Checked == false)
                {
                    if (!(calReqDate.SelectedDate.ToString() == string.Empty) && calReqDate.SelectedDate.ToString() != null)
                    {
                        if (calReqDate.SelectedDate.Value.CompareTo(Globals.TimeZoneOffSet) <= 0)
                        {
                            string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.RequestDelivery").ToString());
                            Page.ClientScript.RegisterStartupScript(GetType(), "alert40", script, true);

                            return;
                        }
                    }

                    if (chkReqDateShow.Checked && chkReqComDate.Checked)
                    {
                        if (!(calReqComDate.SelectedDate.ToString() == string.Empty) && calReqComDate.SelectedDate.ToString() != null)
                        {
                            if ((calReqDate.SelectedDate.ToString() == string.Empty) || calReqDate.SelectedDate.ToString() == null)
                            {
                                string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.RequestCommissioning").ToString());
                                Page.ClientScript.RegisterStartupScript(GetType(), "alert41", script, true);
                                return;
                            }

                            if (calReqComDate.SelectedDate.Value.CompareTo(calReqDate.SelectedDate) < 0)
                            {
                                string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.CommissioningDateNotBeforeDelivery").ToString());
                                Page.ClientScript.RegisterStartupScript(GetType(), "alert42", script, true);
                                return;
                            }
                        }
                    }

                }
                else
                {
                    if (txtCommissionDays.Text == "")
                    {
                        txtCommissionDays.Text = "0";
                    }

                    if (txtDeliveryDays.Text == "")
                    {
                        txtDeliveryDays.Text = "0";
                    }

                    if (Convert.ToInt32(txtCommissionDays.Text) > 0)
                    {
                        if (Convert.ToInt32(txtDeliveryDays.Text) == 0)
                        {
                            string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.CommissiongDays").ToString());
                            Page.ClientScript.RegisterStartupScript(GetType(), "alert43", script, true);
                            return;

                        }
                        if (Convert.ToInt32(txtCommissionDays.Text) < Convert.ToInt32(txtDeliveryDays.Text))
                        {
                            string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.CommissiongDaysNotNull").ToString());
                            Page.ClientScript.RegisterStartupScript(GetType(), "alert44", script, true);
                            return;

                        }
                    }
                }
            }
            else if (chkReqDateShow.Checked)
            {
                if (ckDays.Checked == false)
                {
                    if (!(calReqDate.SelectedDate.ToString() == string.Empty) && calReqDate.SelectedDate.ToString() != null)
                    {

                        if (calReqDate.SelectedDate.Value.CompareTo(Globals.TimeZoneOffSet) <= 0)
                        {
                            string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.DeliveryNotCurrent").ToString());
                            Page.ClientScript.RegisterStartupScript(GetType(), "alert45", script, true);
                            return;
                        }
                    }
                }
                else
                {
                    if (txtDeliveryDays.Text == "")
                    {
                        txtDeliveryDays.Text = "0";
                    }

                }
            }


            // Blank number boxes become 0. Unit default is parsed with Convert.ToInt32, unlike the
            // heading unit, which is parsed as a decimal.
            oDocument.WeightingDefault = ((txtWeighting.Text == "") ? 0 : Convert.ToInt32(txtWeighting.Text));
            oDocument.PointsDefault = ((txtMaxScore1.Text == "") ? 0 : Convert.ToInt32(txtMaxScore1.Text));
            oDocument.TechnicalMaxScoreDefault = ((txtTMaxScore1.Text == "") ? 0 : Convert.ToInt32(txtTMaxScore1.Text));
            oDocument.ContentDefault = DefaultContentEditor.Content;
            oDocument.PenaltyDayRateDefault = ((txtPenaltyRate.Text == "") ? 0 : Convert.ToDecimal(txtPenaltyRate.Text));

            oDocument.VendorPriceReqDefault = chkVendorPricing.Checked;
            oDocument.AllowVendorUnitEditDefault = chkVendorMayEditUnits.Checked;
            oDocument.UnitDefault = ((txtUnit.Text == "") ? 0 : Convert.ToInt32(txtUnit.Text));
            oDocument.UomIDDefault = Convert.ToInt32(ddlUOM.SelectedValue);


            // After the unit default is set, every response under every subheading and their
            // descendants gets the same unit value.
            DocumentEx oDocumentEx = new DocumentEx(oDocument.ID, UserID, oProject.ID, Convert.ToInt32(Session["SelectedVendorID"]));


            foreach ( Heading oSubHeading in oDocumentEx.SubHeadings)
            {
                Responses oResponses = new Responses(oSubHeading.ID, true);
                foreach(Response oResponse in oResponses)
                {
                    oResponse.Units = ((txtUnit.Text == "") ? 0 : Convert.ToDecimal(txtUnit.Text));
                }
                Headings oHeadings = new Headings();
                oHeadings = GetHeadingChildrenList(oSubHeading, oHeadings);
                foreach (Heading oChildHeading in oHeadings)
                {
                    Responses oResponses1 = new Responses(oChildHeading.ID, true);
                    foreach (Response oResponse in oResponses1)
                    {
                        oResponse.Units = ((txtUnit.Text == "") ? 0 : Convert.ToDecimal(txtUnit.Text));
                    }

                }
            }

            oDocument.ResponseRequiredDefault = ckResponseRequired.Checked;
            oDocument.ResponseAllowedDefault = ckResponseAllow.Checked;
            oDocument.ComplianceSelectRequiredDefault = ckComSelRequired.Checked;
            oDocument.ReqDateShowDefault = chkReqDateShow.Checked;
            oDocument.EditWeightingDefault = chkEditWeighting.Checked;
            oDocument.ShowVendorWeightDefault = chkVendorWeightView.Checked;
            oDocument.ReqComDateShowDefault = chkReqComDate.Checked;
            oDocument.ReqCommissionDaysDefault = txtCommissionDays.Text == "" ? 0 : Convert.ToInt32(txtCommissionDays.Text);
            // Same date-or-days rule as the heading saves, written to the ...Default properties:
            // with delivery on exactly one form of each field is kept, otherwise all are reset.
            if (oDocument.ReqDateShowDefault)
            {
                if (!ckDays.Checked)
                {
                    if (calReqDate.SelectedDate.HasValue && calReqDate.SelectedDate.Value.ToString() != "")
                    {
                        oDocument.ReqDateDefault = calReqDate.SelectedDate.Value;
                    }
                    else
                    {
                        oDocument.ReqDateDefault = System.DateTime.MinValue;
                    }
                    txtDeliveryDays.Text = "";
                    oDocument.ReqDeliveryDaysDefault = 0;
                }
                else
                {
                    oDocument.ReqDeliveryDaysDefault = txtDeliveryDays.Text == "" ? 0 : Convert.ToInt32(txtDeliveryDays.Text);
                    calReqDate.SelectedDate = null;
                    oDocument.ReqDateDefault = System.DateTime.MinValue;
                }


                if (oDocument.ReqComDateShowDefault)
                {
                    if (!ckDays.Checked)
                    {
                        if (calReqComDate.SelectedDate.HasValue && calReqComDate.SelectedDate.Value.ToString() != "")
                        {
                            oDocument.ReqComDateDefault = calReqComDate.SelectedDate.Value;
                        }
                        else
                        {
                            oDocument.ReqComDateDefault = System.DateTime.MinValue;
                        }
                        txtCommissionDays.Text = "";
                        oDocument.ReqCommissionDaysDefault = 0;
                    }
                    else
                    {
                        oDocument.ReqCommissionDaysDefault = txtCommissionDays.Text == "" ? 0 : Convert.ToInt32(txtCommissionDays.Text);
                        oDocument.ReqComDateDefault = System.DateTime.MinValue;
                        calReqComDate.SelectedDate = null;
                    }
                }
                else
                {
                    oDocument.ReqComDateDefault = DateTime.MinValue;
                    oDocument.ReqCommissionDaysDefault = 0;
                }
            }
            else
            {
                oDocument.ReqComDateShowDefault = false;
                oDocument.ReqComDateDefault = DateTime.MinValue;
                oDocument.ReqCommissionDaysDefault = 0;
                oDocument.ReqDateDefault = System.DateTime.MinValue;
                oDocument.ReqDeliveryDaysDefault = 0;
            }


        }

        /// <summary>
        /// Loads the document and project from the hidden ids and saves the form as document
        /// defaults.
        /// </summary>
        protected void btnSaveDefault_Click(object sender, EventArgs e)
        {
            Document oDocument = new Document(Convert.ToInt32(DocumentID.Value), UserID);
            Project oProject = new Project(Convert.ToInt32(ProjectID.Value), "");
            SaveTenderDefaultFields(oProject, oDocument);


        }

        /// <summary>
        /// A real location binds its equipment list; the placeholder "0" hides the equipment row.
        /// </summary>
        protected void ddlLocation_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (Convert.ToInt32(ddlLocation.SelectedValue) > 0)
            {
                BindCostDBEquipment(Convert.ToInt32(ddlLocation.SelectedValue));
            }
            else
            {
                RowEquipment.Visible = false;

            }
        }
        /// <summary>
        /// A real equipment binds its cost item list; the placeholder "0" hides the cost item row.
        /// </summary>
        protected void ddlEquipment_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Convert.ToInt32(ddlEquipment.SelectedValue) > 0)
            {
                BindCostDBItem(Convert.ToInt32(ddlEquipment.SelectedValue));
            }
            else
            {
                RowCostItem.Visible = false;
            }
        }

        /// <summary>
        /// Fills the location list sorted by name, with a "select" placeholder "0" inserted first
        /// after binding.
        /// </summary>
        protected void BindCostDBLocation()
        {
            LocationList oLocs = new LocationList(true);
            oLocs.SortOrder = SortOrder.Ascending;
            oLocs.SortField = BeldeRen.LocationList.LocationSortField.Name.ToString();
            oLocs.Sort();

            ddlLocation.DataTextField = "Name";
            ddlLocation.DataValueField = "ID";
            ddlLocation.DataSource = oLocs;
            ddlLocation.DataBind();
            ddlLocation.Items.Insert(0, new ListItem(GetLocalResourceObject("SelectLocation").ToString(), "0"));
        }


        /// <summary>
        /// Shows the equipment row and fills it with the equipment linked to the location, sorted
        /// by name, with placeholder "0" first.
        /// </summary>
        protected void BindCostDBEquipment(int iLocationID)
        {
            RowEquipment.Visible = true;
            Location oLocation = new Location(iLocationID, "");
            CostEquipmentList oEquips = oLocation.LinkedCostEquipments;

            oEquips.SortOrder = SortOrder.Ascending;
            oEquips.SortField = BeldeRen.CostEquipmentList.CostEquipmentSortField.Name.ToString();
            oEquips.Sort();


            ddlEquipment.DataTextField = "Name";
            ddlEquipment.DataValueField = "ID";
            ddlEquipment.DataSource = oEquips;
            ddlEquipment.DataBind();
            ddlEquipment.Items.Insert(0, new ListItem(GetLocalResourceObject("SelectEquipment").ToString(), "0"));
        }
        /// <summary>
        /// Shows the cost item row and fills it with the items linked to the equipment, sorted by
        /// name, with placeholder "0" first.
        /// </summary>
        protected void BindCostDBItem(int iEquipmentID)
        {
            RowCostItem.Visible = true;
            CostEquipment oCostEquipement = new CostEquipment(iEquipmentID, "");
            CostItemList oCostItemLst = oCostEquipement.LinkedCostItemList;
            oCostItemLst.SortOrder = SortOrder.Ascending;
            oCostItemLst.SortField = BeldeRen.CostItemList.CostItemSortField.Name.ToString();
            oCostItemLst.Sort();
            ddlCostItem.DataTextField = "Name";
            ddlCostItem.DataValueField = "ID";
            ddlCostItem.DataSource = oCostItemLst;
            ddlCostItem.DataBind();
            ddlCostItem.Items.Insert(0, new ListItem(GetLocalResourceObject("SelectCostItem").ToString(), "0"));
        }

        /// <summary>
        /// Handler shared by the per-property image buttons: the button's CommandName names the one
        /// property to push. The targets are the checked, non-ROOT tree headings, or every
        /// subheading of the document when the tree has no selected nodes.
        /// </summary>
        protected void ImageButton1_Click(object sender, ImageClickEventArgs e)
        {
            
            ImageButton btn = (ImageButton)sender;

            DocumentEx oDocument = new DocumentEx(Convert.ToInt32(DocumentID.Value), UserID, Convert.ToInt32(ProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"]));
            Project oProject = new Project(Convert.ToInt32(ProjectID.Value), "");

            Headings oHeadings = new Headings();

            // If the tree has selected nodes but none is checked, the target list stays empty and
            // nothing is changed.
            if (SelectedNodes.Count > 0)
            {
                Heading oHeading;
                foreach (RadTreeNode node in SelectedNodes)
                {
                    if (node.Category != "ROOT")
                    {
                        if (node.CheckState == TreeNodeCheckState.Checked)
                        {
                            oHeading = new Heading(Convert.ToInt32(node.Value), UserID);
                            oHeadings.m_Items.Add(oHeading);
                        }
                    }
                }
            }
            else
            {
                oHeadings = oDocument.AllSubHeadings;
            }


            switch (btn.CommandName)
            {
                case "REQDATESHOW":
                    UpdatePropertyReqDateShow(oHeadings, oProject);
                    break;
                case "CONTENT":
                    UpdatePropertyContent(oHeadings, oProject);
                    // After content is pushed the client tree is revalidated, since headings may
                    // have gained paragraphs.
                    RadAjaxMgr.ResponseScripts.Add("DocumentTree.Revalidate();");
                    break;
                case "DELIVERYDAYS":
                    UpdatePropertyDeliveryDays(oHeadings, oProject);
                    break;
                case "REQDATE":
                    UpdatePropertyReqDate(oHeadings, oProject);
                    break;

                case "REQCOMDATE":
                    UpdatePropertyReqComdate(oHeadings, oProject);
                    break;
                case "COMMISSIONDAYS":
                    UpdatePropertyCommissioningDays(oHeadings, oProject);
                    break;
                case "CALREQCOMDATE":
                    UpdatePropertyCalReqComdate(oHeadings, oProject);
                    break;
                case "WEIGHTING":
                    UpdatePropertyWeighting(oHeadings, oProject);
                    break;
                case "EDITWEIGHTING":
                    UpdatePropertyEditWeighting(oHeadings, oProject);
                    break;
                case "PENALTYRATE":
                    UpdatePropertyPaneltyRate(oHeadings, oProject);
                    break;
                case "MAXSCORE":
                    UpdatePropertyMaxScore(oHeadings, oProject);
                    break;
                case "TMAXSCORE":
                    UpdatePropertyTMaxScore(oHeadings, oProject);
                    break;
                case "ISPRICED":
                    UpdatePropertyIsPriced(oHeadings, oProject);
                    break;
                case "RESPONSEREQUIRED":
                    UpdatePropertyResponseRequired(oHeadings, oProject);
                    break;
                case "COMSELREQUIRED":
                    UpdatePropertyComselRequired(oHeadings, oProject);
                    break;
                case "RESPONSEALLOW":
                    UpdatePropertyResponseAllow(oHeadings, oProject);
                    break;
                case "VENDORWEIGHTVIEW":
                    UpdatePropertyVendorWeightView(oHeadings, oProject);
                    break;
                case "VENDORPRICING":
                    UpdatePropertyVendorPricing(oHeadings, oProject);
                    break;
                case "UNIT":
                    UpdatePropertyUnit(oHeadings, oProject);
                    break;
                case "UOM":
                    UpdatePropertyUom(oHeadings, oProject);
                    break;
                case "VENDORMAYEDITUNITS":
                    UpdatePropertyVendorMayEditUnits(oHeadings, oProject);
                    break;
                // An unknown command name changes nothing.
                default:
                    return;

            }
        }

        /// <summary>
        /// Pattern shared by the UpdateProperty methods below: only headings with at least one
        /// paragraph are changed, each preceded by AddToHistory and followed by the update stamp.
        /// Without a tree selection the descendants of each heading are also walked, even when the
        /// heading itself has no paragraphs.
        /// </summary>
        protected void UpdatePropertyReqDateShow(Headings oHeadings, BeldeRen.Project oProject)
        {
            foreach ( Heading oHeading in oHeadings)
            {
                if(oHeading.Paragraphs.Count > 0)
                { 
                    oHeading.AddToHistory();
                    oHeading.ReqDateShow = chkReqDateShow.Checked;
                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }

                if (SelectedNodes.Count == 0)
                {
                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count > 0)
                        {
                            oChildHeading.AddToHistory();
                            oChildHeading.ReqDateShow = chkReqDateShow.Checked;
                            oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                            oChildHeading.UpdateUserID = UserID;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a content paragraph for a heading that has none and links it to the heading. In
        /// a master project the paragraph is filed under a group named after the project and a type
        /// named after the document, both found by name or added. Otherwise it is added under type
        /// 1 for this project.
        /// </summary>
        protected void AddHeadingContent(Heading oHeading, Project wProject)
        {

            Paragraphs Paras = null;
            Paragraph Para = null;
            Document oDoc = new Document(oHeading.DocumentID, UserID);
            int iProjectID = 0;
            ParagraphGroups groups;
            ParagraphGroup group = null;
            ParagraphTypeList types;
            ParagraphType type;

            if (wProject.isMaster)
            {
                groups = new ParagraphGroups(UserID, 0, ParagraphTreeFilter.ShowMasterOnly);
                group = null;
                if (groups.ItemByID(wProject.Name) == null)
                {
                    // Neither group nor type exists yet on first use, so Add creates it and the
                    // name is assigned right after, which makes later lookups by name find it.
                    group = groups.Add();
                }
                else
                {
                    group = groups.ItemByID(wProject.Name);
                }
                group.Name = wProject.Name;
                types = new ParagraphTypeList(UserID, group.ID, 0, ParagraphTreeFilter.ShowMasterOnly, true);
                type = null;
                if (types.ItemByID(oDoc.Name) == null)
                {
                    type = types.Add();
                }
                else
                {
                    type = types.ItemByID(oDoc.Name);
                }
                type.Name = oDoc.Name;
                Paras = new Paragraphs(UserID, type.ID, 0, true);

                Para = Paras.Add();
                // An inactive master project is set active when it receives new content.
                if (wProject.Status == ProjectStatusType.Inactive)
                {
                    wProject.StatusManager.SetStatus(ProjectStatusType.Active);
                }

            }
            else
            {

                iProjectID = wProject.ID;
                Paras = new Paragraphs(UserID, 1, iProjectID, true);

                Para = Paras.Add();
            }



            Para.Name = oHeading.Name;
            ParagraphDetails Details = new ParagraphDetails(UserID, Para.ID, true);


            // The new detail starts with empty HTML and status 2, the same status given to the
            // paragraph; callers then fill its HTML from the editor.
            BeldeRen.ParagraphDetail Detail = Details.Add(1);

            BeldeRen.UserLog.AddParagraphLog(BeldeRen.LogType.INDIVIDUALCORRESPONDENCE, BeldeRen.ActionWith.Delete, UserID, GetStringFromResource("AddNewContent"), oHeading, Detail, Request);
            Detail.Name = Para.Name;
            Detail.DetailHtml = "";
            Detail.StatusID = 2;
            Para.StatusID = 2;

            Detail.AddToHistory();

            // Linking the paragraph here makes it appear in oHeading.Paragraphs, so callers that
            // loop over paragraphs next will also overwrite this detail.
            oHeading.Paragraphs.Add(Para.ID);

            // The heading's settings are then reset through Heading.SetDefaultSettings.
            Heading.SetDefaultSettings(oHeading, UserID);

           


        }

        /// <summary>
        /// Pushes the editor content to the targets. Unlike the other property updates it handles
        /// headings without paragraphs by creating one first, so every heading in the list is
        /// changed.
        /// </summary>
        protected void UpdatePropertyContent(Headings oHeadings, Project oProject)
        {
           
            foreach (Heading oHeading in oHeadings)
            {

                if (oHeading.Paragraphs.Count == 0)
                {
                    AddHeadingContent(oHeading, oProject);
                }
                oHeading.AddToHistory();
                UpdateHeadingContent(oHeading, oProject);
                oHeading.UpDateTime = Globals.TimeZoneOffSet;
                oHeading.UpdateUserID = UserID;

                if (SelectedNodes.Count == 0)
                {

                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count == 0)
                        {
                            AddHeadingContent(oChildHeading, oProject);
                        }
                        oChildHeading.AddToHistory();
                        UpdateHeadingContent(oChildHeading, oProject);
                        oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                        oChildHeading.UpdateUserID = UserID;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the editor HTML into every paragraph detail of the heading. If the heading still
        /// has no paragraphs, Heading.AddHeadingContent is tried first and a failure shows the
        /// LabelTemplateNotAvailable alert. Default settings are applied before the HTML is
        /// written.
        /// </summary>
        protected void UpdateHeadingContent(Heading oHeading, Project oProject)
        {

            Document oDocument = new Document(oHeading.DocumentID, UserID);
            if (oHeading.Paragraphs.Count == 0)
            {
                if (!Heading.AddHeadingContent(oHeading, oDocument.ID, UserID, Request))
                {
                    RegisterJavaScript(String.Format("alert('{0}'); ", 
                        GetLocalResourceObject("LabelTemplateNotAvailable").ToString().Replace("'", "\\'")));
                }
                
            }
            

            Heading.SetDefaultSettings(oHeading, UserID);
            


            foreach (Paragraph oPara in oHeading.Paragraphs)
            {
                foreach(ParagraphDetail oParaDetail in oPara.ParagraphDetails)
                {
                    oParaDetail.AddToHistory();
                    oParaDetail.DetailHtml = DefaultContentEditor.Content;
                }
            }
        }

        /// <summary>
        /// Pushes the delivery day count. The commissioning and delivery day rules are checked only
        /// when both delivery and commissioning are on. In date mode the day box is cleared and the
        /// heading's stored day count is left as it was.
        /// </summary>
        protected void UpdatePropertyDeliveryDays(Headings oHeadings, BeldeRen.Project oProject)
        {


            if (chkReqDateShow.Checked && chkReqComDate.Checked)
            {
                if (txtCommissionDays.Text == "")
                {
                    txtCommissionDays.Text = "0";
                }

                if (txtDeliveryDays.Text == "")
                {
                    txtDeliveryDays.Text = "0";
                }

                if (Convert.ToInt32(txtCommissionDays.Text) > 0)
                {
                    if (Convert.ToInt32(txtDeliveryDays.Text) == 0)
                    {
                        string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.CommissiongDays").ToString());
                        Page.ClientScript.RegisterStartupScript(GetType(), "alert46", script, true);
                        return;

                    }
                    if (Convert.ToInt32(txtCommissionDays.Text) < Convert.ToInt32(txtDeliveryDays.Text))
                    {
                        string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.CommissiongDaysNotNull").ToString());
                        Page.ClientScript.RegisterStartupScript(GetType(), "alert47", script, true);
                        return;

                    }
                }
            }

            foreach (Heading oHeading in oHeadings)
            {


                if (oHeading.Paragraphs.Count > 0)
                {
                    oHeading.AddToHistory();
                    oHeading.ReqDateShow = chkReqDateShow.Checked;

                    if (oHeading.ReqDateShow)
                    {
                        if (!ckDays.Checked)
                        {

                            txtDeliveryDays.Text = "";
                        }
                        else
                        {

                            oHeading.ReqDeliveryDays = txtDeliveryDays.Text == "" ? 0 : Convert.ToInt32(txtDeliveryDays.Text);


                        }
                    }

                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }

                if (SelectedNodes.Count == 0)
                {
                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count > 0)
                        {
                            oChildHeading.AddToHistory();
                            oChildHeading.ReqDateShow = chkReqDateShow.Checked;
                            if (oChildHeading.ReqDateShow)
                            {
                                if (!ckDays.Checked)
                                {

                                    txtDeliveryDays.Text = "";
                                }
                                else
                                {

                                    oChildHeading.ReqDeliveryDays = txtDeliveryDays.Text == "" ? 0 : Convert.ToInt32(txtDeliveryDays.Text);


                                }
                            }
                            oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                            oChildHeading.UpdateUserID = UserID;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Pushes the delivery date or day count with the same date checks as the full save. Each
        /// changed heading keeps either the date or the days and clears the other.
        /// </summary>
        protected void UpdatePropertyReqDate(Headings oHeadings, BeldeRen.Project oProject)
        {


            if (chkReqDateShow.Checked && chkReqComDate.Checked)
            {

                if (ckDays.Checked == false)
                {
                    if (!(calReqDate.SelectedDate.ToString() == string.Empty) && calReqDate.SelectedDate.ToString() != null)
                    {
                        if (calReqDate.SelectedDate.Value.CompareTo(Globals.TimeZoneOffSet) <= 0)
                        {
                            string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.RequestDelivery").ToString());
                            Page.ClientScript.RegisterStartupScript(GetType(), "alert48", script, true);

                            return;
                        }
                    }

                    if (chkReqDateShow.Checked && chkReqComDate.Checked)
                    {
                        if (!(calReqComDate.SelectedDate.ToString() == string.Empty) && calReqComDate.SelectedDate.ToString() != null)
                        {
                            if ((calReqDate.SelectedDate.ToString() == string.Empty) || calReqDate.SelectedDate.ToString() == null)
                            {
                                string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.RequestCommissioning").ToString());
                                Page.ClientScript.RegisterStartupScript(GetType(), "alert49", script, true);
                                return;
                            }

                            if (calReqComDate.SelectedDate.Value.CompareTo(calReqDate.SelectedDate) < 0)
                            {
                                string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.CommissioningDateNotBeforeDelivery").ToString());
                                Page.ClientScript.RegisterStartupScript(GetType(), "alert50", script, true);
                                return;
                            }
                        }
                    }

                }
            }
            else if (chkReqDateShow.Checked)
            {
                if (ckDays.Checked == false)
                {
                    if (!(calReqDate.SelectedDate.ToString() == string.Empty) && calReqDate.SelectedDate.ToString() != null)
                    {

                        if (calReqDate.SelectedDate.Value.CompareTo(Globals.TimeZoneOffSet) <= 0)
                        {
                            string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.DeliveryNotCurrent").ToString());
                            Page.ClientScript.RegisterStartupScript(GetType(), "alert51", script, true);
                            return;
                        }
                    }
                }
                else
                {
                    if (txtDeliveryDays.Text == "")
                    {
                        txtDeliveryDays.Text = "0";
                    }

                }
            }

            foreach (Heading oHeading in oHeadings)
            {


                if (oHeading.Paragraphs.Count > 0)
                {
                    oHeading.AddToHistory();
                    oHeading.ReqDateShow = chkReqDateShow.Checked;

                    if (oHeading.ReqDateShow)
                    {
                        if (!ckDays.Checked)
                        {
                            if (calReqDate.SelectedDate.HasValue && calReqDate.SelectedDate.Value.ToString() != "")
                            {
                                oHeading.ReqDate = calReqDate.SelectedDate.Value;
                            }
                            else
                            {
                                oHeading.ReqDate = System.DateTime.MinValue;
                            }
                            txtDeliveryDays.Text = "";
                            oHeading.ReqDeliveryDays = 0;
                        }
                        else
                        {
                            oHeading.ReqDeliveryDays = txtDeliveryDays.Text == "" ? 0 : Convert.ToInt32(txtDeliveryDays.Text);
                            calReqDate.SelectedDate = null;
                            oHeading.ReqDate = System.DateTime.MinValue;
                        }
                    }

                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }

                if (SelectedNodes.Count == 0)
                {
                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count > 0)
                        {
                            oChildHeading.AddToHistory();
                            oChildHeading.ReqDateShow = chkReqDateShow.Checked;
                            if (oChildHeading.ReqDateShow)
                            {
                                if (!ckDays.Checked)
                                {
                                    if (calReqDate.SelectedDate.HasValue && calReqDate.SelectedDate.Value.ToString() != "")
                                    {
                                        oChildHeading.ReqDate = calReqDate.SelectedDate.Value;
                                    }
                                    else
                                    {
                                        oChildHeading.ReqDate = System.DateTime.MinValue;
                                    }
                                    txtDeliveryDays.Text = "";
                                    oChildHeading.ReqDeliveryDays = 0;
                                }
                                else
                                {
                                    oChildHeading.ReqDeliveryDays = txtDeliveryDays.Text == "" ? 0 : Convert.ToInt32(txtDeliveryDays.Text);
                                    calReqDate.SelectedDate = null;
                                    oChildHeading.ReqDate = System.DateTime.MinValue;
                                }
                            }
                            oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                            oChildHeading.UpdateUserID = UserID;

                        }
                    }
                }

            }
        }
        /// <summary>
        /// Pushes only the commissioning flag. The commissioning date and days are left unchanged.
        /// </summary>
        protected void UpdatePropertyReqComdate(Headings oHeadings, BeldeRen.Project oProject)
        {



            foreach (Heading oHeading in oHeadings)
            {


                if (oHeading.Paragraphs.Count > 0)
                {
                    oHeading.AddToHistory();
                    oHeading.ReqComDateShow = chkReqComDate.Checked;
                    
                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }

                if (SelectedNodes.Count == 0)
                {
                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count > 0)
                        {
                            oChildHeading.AddToHistory();
                            oChildHeading.ReqComDateShow = chkReqComDate.Checked;
                            oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                            oChildHeading.UpdateUserID = UserID;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Pushes commissioning days after the day rules, which here are checked whatever the
        /// checkboxes say. The delivery and commissioning flags are written too, and with both on
        /// the date-or-days rule decides what is kept.
        /// </summary>
        protected void UpdatePropertyCommissioningDays(Headings oHeadings, BeldeRen.Project oProject)
        {

            if (txtCommissionDays.Text == "")
            {
                txtCommissionDays.Text = "0";
            }

            if (txtDeliveryDays.Text == "")
            {
                txtDeliveryDays.Text = "0";
            }

            if (Convert.ToInt32(txtCommissionDays.Text) > 0)
            {
                if (Convert.ToInt32(txtDeliveryDays.Text) == 0)
                {
                    string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.CommissiongDays").ToString());
                    Page.ClientScript.RegisterStartupScript(GetType(), "alert52", script, true);
                    return;

                }
                if (Convert.ToInt32(txtCommissionDays.Text) < Convert.ToInt32(txtDeliveryDays.Text))
                {
                    string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.CommissiongDaysNotNull").ToString());
                    Page.ClientScript.RegisterStartupScript(GetType(), "alert53", script, true);
                    return;

                }
            }


            foreach (Heading oHeading in oHeadings)
            {


                if (oHeading.Paragraphs.Count > 0)
                {
                    oHeading.AddToHistory();
                    oHeading.ReqDateShow = chkReqDateShow.Checked;
                    oHeading.ReqComDateShow = chkReqComDate.Checked;
                    oHeading.ReqCommissionDays = txtCommissionDays.Text == "" ? 0 : Convert.ToInt32(txtCommissionDays.Text);
                    if (oHeading.ReqDateShow && oHeading.ReqComDateShow)
                    {
                        if (!ckDays.Checked)
                        {
                            if (calReqComDate.SelectedDate.HasValue && calReqComDate.SelectedDate.Value.ToString() != "")
                            {
                                oHeading.ReqComDate = calReqComDate.SelectedDate.Value;
                            }
                            else
                            {
                                oHeading.ReqComDate = System.DateTime.MinValue;
                            }
                            txtCommissionDays.Text = "";
                            oHeading.ReqCommissionDays = 0;
                        }
                        else
                        {
                            oHeading.ReqCommissionDays = txtCommissionDays.Text == "" ? 0 : Convert.ToInt32(txtCommissionDays.Text);
                            oHeading.ReqComDate = System.DateTime.MinValue;
                            calReqComDate.SelectedDate = null;
                        }
                    }



                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }

                if (SelectedNodes.Count == 0)
                {
                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count > 0)
                        {
                            oChildHeading.AddToHistory();
                            oChildHeading.ReqDateShow = chkReqDateShow.Checked;
                            oChildHeading.ReqComDateShow = chkReqComDate.Checked;
                            oChildHeading.ReqCommissionDays = txtCommissionDays.Text == "" ? 0 : Convert.ToInt32(txtCommissionDays.Text);

                            if (oChildHeading.ReqDateShow && oChildHeading.ReqComDateShow)
                            {
                                if (!ckDays.Checked)
                                {
                                    if (calReqComDate.SelectedDate.HasValue && calReqComDate.SelectedDate.Value.ToString() != "")
                                    {
                                        oChildHeading.ReqComDate = calReqComDate.SelectedDate.Value;
                                    }
                                    else
                                    {
                                        oChildHeading.ReqComDate = System.DateTime.MinValue;
                                    }
                                    txtCommissionDays.Text = "";
                                    oChildHeading.ReqCommissionDays = 0;
                                }
                                else
                                {
                                    oChildHeading.ReqCommissionDays = txtCommissionDays.Text == "" ? 0 : Convert.ToInt32(txtCommissionDays.Text);
                                    oChildHeading.ReqComDate = System.DateTime.MinValue;
                                    calReqComDate.SelectedDate = null;
                                }
                            }

                            oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                            oChildHeading.UpdateUserID = UserID;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pushes the commissioning date after checking that a delivery date exists and is not
        /// later. With delivery off the stored commissioning date is reset to DateTime.MinValue.
        /// </summary>
        protected void UpdatePropertyCalReqComdate(Headings oHeadings, Project oProject)
        {
            if (chkReqDateShow.Checked && chkReqComDate.Checked)
            {
                if (ckDays.Checked == false)
                {
                    if (!(calReqComDate.SelectedDate.ToString() == string.Empty) && calReqComDate.SelectedDate.ToString() != null)
                    {
                        if ((calReqDate.SelectedDate.ToString() == string.Empty) || calReqDate.SelectedDate.ToString() == null)
                        {
                            string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.RequestCommissioning").ToString());
                            Page.ClientScript.RegisterStartupScript(GetType(), "alert54", script, true);
                            return;
                        }

                        if (calReqComDate.SelectedDate.Value.CompareTo(calReqDate.SelectedDate) < 0)
                        {
                            string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.CommissioningDateNotBeforeDelivery").ToString());
                            Page.ClientScript.RegisterStartupScript(GetType(), "alert55", script, true);
                            return;
                        }
                    }
                }
            }

            foreach (Heading oHeading in oHeadings)
            {


                if (oHeading.Paragraphs.Count > 0)
                {
                    oHeading.AddToHistory();
                    oHeading.ReqDateShow = chkReqDateShow.Checked;
                    oHeading.ReqComDateShow = chkReqComDate.Checked;

                    if (oHeading.ReqDateShow)
                    {
                        if (oHeading.ReqComDateShow)
                        {

                            if (!ckDays.Checked)
                            {
                                if (calReqComDate.SelectedDate.HasValue && calReqComDate.SelectedDate.Value.ToString() != "")
                                {
                                    oHeading.ReqComDate = calReqComDate.SelectedDate.Value;
                                }
                                else
                                {
                                    oHeading.ReqComDate = System.DateTime.MinValue;
                                }
                            }
                            else
                            {
                                calReqComDate.SelectedDate = null;
                            }
                        }
                    }
                    else
                    {
                        oHeading.ReqComDate = System.DateTime.MinValue;
                    }
                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }

                if (SelectedNodes.Count == 0)
                {
                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count > 0)
                        {
                            oChildHeading.AddToHistory();
                            oChildHeading.ReqDateShow = chkReqDateShow.Checked;
                            oChildHeading.ReqComDateShow = chkReqComDate.Checked;
                            if (oChildHeading.ReqDateShow)
                            {
                                if (oChildHeading.ReqComDateShow)
                                {

                                    if (!ckDays.Checked)
                                    {
                                        if (calReqComDate.SelectedDate.HasValue && calReqComDate.SelectedDate.Value.ToString() != "")
                                        {
                                            oChildHeading.ReqComDate = calReqComDate.SelectedDate.Value;
                                        }
                                        else
                                        {
                                            oChildHeading.ReqComDate = System.DateTime.MinValue;
                                        }
                                    }
                                    else
                                    {
                                        calReqComDate.SelectedDate = null;
                                    }
                                }
                            }
                            else
                            {
                                oChildHeading.ReqComDate = System.DateTime.MinValue;
                            }
                            oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                            oChildHeading.UpdateUserID = UserID;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Pushes the weighting; a blank box is stored as 0.
        /// </summary>
        protected void UpdatePropertyWeighting(Headings oHeadings, BeldeRen.Project oProject)
        {



            foreach (Heading oHeading in oHeadings)
            {


                if (oHeading.Paragraphs.Count > 0)
                {
                    oHeading.AddToHistory();

                    oHeading.Weighting = ((txtWeighting.Text == "") ? 0 : Convert.ToInt32(txtWeighting.Text));

                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }

                if (SelectedNodes.Count == 0)
                {
                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count > 0)
                        {
                            oChildHeading.AddToHistory();
                            oChildHeading.Weighting = ((txtWeighting.Text == "") ? 0 : Convert.ToInt32(txtWeighting.Text));
                            oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                            oChildHeading.UpdateUserID = UserID;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Pushes the edit-weighting flag.
        /// </summary>
        protected void UpdatePropertyEditWeighting(Headings oHeadings, BeldeRen.Project oProject)
        {


            foreach (Heading oHeading in oHeadings)
            {


                if (oHeading.Paragraphs.Count > 0)
                {
                    oHeading.AddToHistory();
                    oHeading.EditWeighting = chkEditWeighting.Checked;

                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }

                if (SelectedNodes.Count == 0)
                {
                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count > 0)
                        {
                            oChildHeading.AddToHistory();
                            oChildHeading.EditWeighting = chkEditWeighting.Checked;
                            oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                            oChildHeading.UpdateUserID = UserID;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Pushes the penalty day rate, parsed as a decimal in the current culture; a blank box is
        /// stored as 0.
        /// </summary>
        protected void UpdatePropertyPaneltyRate(Headings oHeadings, BeldeRen.Project oProject)
        {

            foreach (Heading oHeading in oHeadings)
            {


                if (oHeading.Paragraphs.Count > 0)
                {
                    oHeading.AddToHistory();

                    oHeading.PenaltyDayRate = ((txtPenaltyRate.Text == "") ? 0 : Convert.ToDecimal(txtPenaltyRate.Text));

                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }

                if (SelectedNodes.Count == 0)
                {
                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count > 0)
                        {
                            oChildHeading.AddToHistory();
                            oChildHeading.PenaltyDayRate = ((txtPenaltyRate.Text == "") ? 0 : Convert.ToDecimal(txtPenaltyRate.Text));
                            oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                            oChildHeading.UpdateUserID = UserID;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Pushes the maximum points; a blank box is stored as 0.
        /// </summary>
        protected void UpdatePropertyMaxScore(Headings oHeadings, BeldeRen.Project oProject)
        {


            foreach (Heading oHeading in oHeadings)
            {


                if (oHeading.Paragraphs.Count > 0)
                {
                    oHeading.AddToHistory();


                    oHeading.Points = ((txtMaxScore1.Text == "") ? 0 : Convert.ToInt32(txtMaxScore1.Text));

                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }

                if (SelectedNodes.Count == 0)
                {
                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count > 0)
                        {
                            oChildHeading.AddToHistory();
                            oChildHeading.Points = ((txtMaxScore1.Text == "") ? 0 : Convert.ToInt32(txtMaxScore1.Text));
                            oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                            oChildHeading.UpdateUserID = UserID;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Pushes the technical maximum score; a blank box is stored as 0.
        /// </summary>
        protected void UpdatePropertyTMaxScore(Headings oHeadings, BeldeRen.Project oProject)
        {


            foreach (Heading oHeading in oHeadings)
            {


                if (oHeading.Paragraphs.Count > 0)
                {
                    oHeading.AddToHistory();


                    oHeading.TechnicalMaxScore = (txtTMaxScore1.Text == "") ? 0 : Convert.ToInt32(txtTMaxScore1.Text);

                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }

                if (SelectedNodes.Count == 0)
                {
                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count > 0)
                        {
                            oChildHeading.AddToHistory();
                            oChildHeading.TechnicalMaxScore = (txtTMaxScore1.Text == "") ? 0 : Convert.ToInt32(txtTMaxScore1.Text);
                            oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                            oChildHeading.UpdateUserID = UserID;
                        }
                    }
                }
            }
        }
        protected void UpdatePropertyIsPriced(Headings oHeadings, BeldeRen.Project oProject)
        {

        }
        /// <summary>
        /// Pushes the response-required flag.
        /// </summary>
        protected void UpdatePropertyResponseRequired(Headings oHeadings, BeldeRen.Project oProject)
        {


            foreach (Heading oHeading in oHeadings)
            {


                if (oHeading.Paragraphs.Count > 0)
                {
                    oHeading.AddToHistory();


                    oHeading.ResponseRequired = ckResponseRequired.Checked;

                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }

                if (SelectedNodes.Count == 0)
                {
                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count > 0)
                        {
                            oChildHeading.AddToHistory();
                            oChildHeading.ResponseRequired = ckResponseRequired.Checked;
                            oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                            oChildHeading.UpdateUserID = UserID;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Pushes the compliance-selection-required flag, without changing the response-allowed
        /// flag.
        /// </summary>
        protected void UpdatePropertyComselRequired(Headings oHeadings, BeldeRen.Project oProject)
        {



            foreach (Heading oHeading in oHeadings)
            {


                if (oHeading.Paragraphs.Count > 0)
                {
                    oHeading.AddToHistory();


                    oHeading.ComplianceSelectRequired = ckComSelRequired.Checked;

                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }

                if (SelectedNodes.Count == 0)
                {
                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count > 0)
                        {
                            oChildHeading.AddToHistory();
                            oChildHeading.ComplianceSelectRequired = ckComSelRequired.Checked;
                            oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                            oChildHeading.UpdateUserID = UserID;
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Pushes the response-allowed flag.
        /// </summary>
        protected void UpdatePropertyResponseAllow(Headings oHeadings, BeldeRen.Project oProject)
        {

            foreach (Heading oHeading in oHeadings)
            {


                if (oHeading.Paragraphs.Count > 0)
                {
                    oHeading.AddToHistory();

                    oHeading.ResponseAllowed = ckResponseAllow.Checked;

                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }

                if (SelectedNodes.Count == 0)
                {
                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count > 0)
                        {
                            oChildHeading.AddToHistory();
                            oChildHeading.ResponseAllowed = ckResponseAllow.Checked;
                            oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                            oChildHeading.UpdateUserID = UserID;
                        }
                    }
                }
            }
       

        }
        /// <summary>
        /// Pushes the flag that lets vendors see the weighting.
        /// </summary>
        protected void UpdatePropertyVendorWeightView(Headings oHeadings, BeldeRen.Project oProject)
        {



            foreach (Heading oHeading in oHeadings)
            {


                if (oHeading.Paragraphs.Count > 0)
                {
                    oHeading.AddToHistory();


                    oHeading.ShowVendorWeight = chkVendorWeightView.Checked;

                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }

                if (SelectedNodes.Count == 0)
                {
                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count > 0)
                        {
                            oChildHeading.AddToHistory();
                            oChildHeading.ShowVendorWeight = chkVendorWeightView.Checked;
                            oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                            oChildHeading.UpdateUserID = UserID;
                        }
                    }
                }
            }


        }
        /// <summary>
        /// Pushes the vendor pricing flag.
        /// </summary>
        protected void UpdatePropertyVendorPricing(Headings oHeadings, BeldeRen.Project oProject)
        {

            foreach (Heading oHeading in oHeadings)
            {


                if (oHeading.Paragraphs.Count > 0)
                {
                    oHeading.AddToHistory();
                    oHeading.VendorPriceReq = chkVendorPricing.Checked;

                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }

                if (SelectedNodes.Count == 0)
                {
                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count > 0)
                        {
                            oChildHeading.AddToHistory();
                            oChildHeading.VendorPriceReq = chkVendorPricing.Checked;
                            oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                            oChildHeading.UpdateUserID = UserID;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Pushes the unit together with the vendor pricing flag. Only the exact texts "" and "0"
        /// are rejected, so "0.0" passes and is stored as 0.
        /// </summary>
        protected void UpdatePropertyUnit(Headings oHeadings, BeldeRen.Project oProject)
        {



            if (txtUnit.Text == "" || txtUnit.Text == "0")
            {
                string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.UnitCannotNull").ToString());
                Page.ClientScript.RegisterStartupScript(GetType(), "alert56", script, true);
                return;
            }

            foreach (Heading oHeading in oHeadings)
            {


                if (oHeading.Paragraphs.Count > 0)
                {
                    oHeading.AddToHistory();

                    oHeading.VendorPriceReq = chkVendorPricing.Checked;
                    oHeading.Unit = Convert.ToDecimal(txtUnit.Text);

                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }

                if (SelectedNodes.Count == 0)
                {
                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count > 0)
                        {
                            oChildHeading.AddToHistory();
                            oChildHeading.VendorPriceReq = chkVendorPricing.Checked;
                            oChildHeading.Unit = Convert.ToDecimal(txtUnit.Text);
                            oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                            oChildHeading.UpdateUserID = UserID;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Pushes the UOM together with the vendor pricing flag. SelectedIndex 0 is the placeholder
        /// and -1 is no selection, and both are rejected with an alert.
        /// </summary>
        protected void UpdatePropertyUom(Headings oHeadings, BeldeRen.Project oProject)
        {



            if (ddlUOM.SelectedIndex <= 0)
            {
                string script = string.Format("alert('{0}'); ", GetLocalResourceObject("LabelMsg.SelectUom").ToString());
                Page.ClientScript.RegisterStartupScript(GetType(), "alert57", script, true);
                return;
            }

            foreach (Heading oHeading in oHeadings)
            {


                if (oHeading.Paragraphs.Count > 0)
                {
                    oHeading.AddToHistory();
                    oHeading.VendorPriceReq = chkVendorPricing.Checked;
                    oHeading.UomID = Convert.ToInt32(ddlUOM.SelectedValue);

                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }

                if (SelectedNodes.Count == 0)
                {
                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count > 0)
                        {
                            oChildHeading.AddToHistory();
                            oChildHeading.VendorPriceReq = chkVendorPricing.Checked;
                            oChildHeading.UomID = Convert.ToInt32(ddlUOM.SelectedValue);
                            oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                            oChildHeading.UpdateUserID = UserID;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pushes the flag that lets vendors edit units.
        /// </summary>
        protected void UpdatePropertyVendorMayEditUnits(Headings oHeadings, BeldeRen.Project oProject)
        {



            foreach (Heading oHeading in oHeadings)
            {


                if (oHeading.Paragraphs.Count > 0)
                {
                    oHeading.AddToHistory();
                    oHeading.AllowVendorUnitEdit = chkVendorMayEditUnits.Checked;

                    oHeading.UpDateTime = Globals.TimeZoneOffSet;
                    oHeading.UpdateUserID = UserID;
                }

                if (SelectedNodes.Count == 0)
                {
                    Headings oChildHeadings = new Headings();
                    oChildHeadings = GetHeadingChildrenList(oHeading, oChildHeadings);

                    foreach (Heading oChildHeading in oChildHeadings)
                    {
                        if (oChildHeading.Paragraphs.Count > 0)
                        {
                            oChildHeading.AddToHistory();
                            oChildHeading.AllowVendorUnitEdit = chkVendorMayEditUnits.Checked;
                            oChildHeading.UpDateTime = Globals.TimeZoneOffSet;
                            oChildHeading.UpdateUserID = UserID;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Shows or hides the per-property apply buttons. ImageButton2, the content button, is not
        /// in this list and keeps its own visibility.
        /// </summary>
        protected void ShowHideEachPropertyButtons(bool bShow)
        {
            ImageButton1.Visible = bShow;
            ImageButton12.Visible = bShow;
            ImageButton13.Visible = bShow;
            ImageButton11.Visible = bShow;
            ImageButton3.Visible = bShow;
            ImageButton14.Visible = bShow;
            ImageButton4.Visible = bShow;
            ImageButton15.Visible = bShow;
            ImageButton5.Visible = bShow;
            ImageButton16.Visible = bShow;
            ImageButton6.Visible = bShow;
            ImageButton17.Visible = bShow;
            ImageButton7.Visible = bShow;
            ImageButton18.Visible = bShow;


            ImageButton8.Visible = bShow;
            ImageButton22.Visible = bShow;


            ImageButton9.Visible = bShow;
            ImageButton20.Visible = bShow;
            ImageButton10.Visible = bShow;
            ImageButton23.Visible = bShow;
        }

        /// <summary>
        /// Compliance selection controls response-allowed. Unchecking compliance disables
        /// response-allowed and also clears it, so no allowed response remains without compliance.
        /// </summary>
        protected void ckComSelRequired_CheckedChanged(object sender, EventArgs e)
        {
            ckResponseAllow.Enabled = Convert.ToBoolean(ckComSelRequired.Checked);
            if (!ckComSelRequired.Checked)
            {
                ckResponseAllow.Checked = false;
            }
        }

        /// <summary>
        /// Applies the whole form to each checked, non-ROOT tree heading, adding content where
        /// needed. iCount counts the headings processed, including any that fail validation; with
        /// none checked, NoSelectedHeading is shown instead.
        /// </summary>
        protected void btnSaveSelected_Click(object sender, EventArgs e)
        {
            Project oProject = new Project(Convert.ToInt32(ProjectID.Value), UserID);
            Heading oHeading;
            int iCount = 0;
            string strSavedHeadings = string.Empty;
            foreach (RadTreeNode node in SelectedNodes)
            {
                if (node.Category != "ROOT")
                {
                    if (node.CheckState == TreeNodeCheckState.Checked)
                    {
                        oHeading = new Heading(Convert.ToInt32(node.Value), UserID);
                        if (DefaultContentEditor.Content.Length > 0)
                        {
                            if (oHeading.Paragraphs.Count == 0)
                            {
                                AddHeadingContent(oHeading, oProject);
                            }
                        }

                        SaveTenderFields(oProject, oHeading);

                        iCount++;
                        strSavedHeadings = strSavedHeadings + "- " + oHeading.Name + "\n";
                    }
                }

            }
            if (iCount > 0)
            {
                if (DefaultContentEditor.Content.Length > 0)
                {
                    RadAjaxMgr.ResponseScripts.Add("DocumentTree.Revalidate();");
                }
                RadAjaxPanel1.Alert(GetLocalResourceObject("HeadingUpdated").ToString());

            }
            else
            {
                RadAjaxPanel1.Alert(GetLocalResourceObject("NoSelectedHeading").ToString());
            }


        }

        /// <summary>
        /// Depth-first search of the page for the control with ID DocumentTree1, which is cast to
        /// DocumentTree1 and whose SelectedNodes is cached. Once the cache is set, each level
        /// breaks out of its loop, so the search stops at the first match.
        /// </summary>
        private void GetSelectedNodes(ControlCollection page)
        {
            foreach (Control cntr in page)
            {
                if (cntr.ID != null && cntr.ID == "DocumentTree1")
                {
                    DocumentTree1 tv = (DocumentTree1)cntr;
                    mSelectedNodes = tv.SelectedNodes;
                }
                if (mSelectedNodes == null)
                {
                    if (cntr.HasControls())
                    {
                        GetSelectedNodes(cntr.Controls);
                    }
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// A row click on a data item selects that row, stores its history id for rollback and
        /// shows that snapshot.
        /// </summary>
        protected void RadGrid2_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "RowClick")
            {
                if (e.Item is Telerik.Web.UI.GridDataItem)
                {
                    e.Item.Selected = true;

                    // The history id is the "ID" data key of the clicked row, taken from the table
                    // view's DataKeyValues at the item's index.
                    int iHistoryID = Convert.ToInt32(((Hashtable)e.Item.OwnerTableView.DataKeyValues[e.Item.ItemIndex])["ID"]);
                    hdSelectedHistoryID.Value = iHistoryID.ToString();
                    BindHistory(iHistoryID);

                }
            }
        }
    }
}
