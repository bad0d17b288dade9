/*
 * Shows the detail page for one tender or template, identified by the ProjectID query string, and
 * sends its many action links to other pages or to status changes. On the first request Page_Load
 * applies status changes that depend on the publication dates and binds the edit-language list.
 * LoadTenderList then loads the project row, and BindData passes it to BindActionButtons,
 * BindFields, BindDocks and then either BindVendorDetail or the staff branch. Each of these
 * switches control visibility in a fixed order, so a later step overrides an earlier one. Dock
 * layout, edit language, a copied document ID and the cost toggle are carried between requests in
 * session state.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using BeldeRen.BaseClasses;

using BeldeRen.DataProvider;
using BeldeRen;
using SharedControls;
using ApprovalStatus = BeldeRen.ApprovalStatus;
using System.Collections.Generic;
using Telerik.Web.UI;
using BeldeRen.Utils;

namespace NormeLin
{
    public class ShowProject : NormeLin.App_Data.BasePage
    {
        /// <summary>
        /// Server controls for the page. Each field is wired to the control with the same ID in the
        /// markup, so renaming one means renaming it there too.
        /// </summary>
        protected Telerik.Web.UI.RadScriptBlock RadScriptBlock1;
        protected System.Web.UI.WebControls.Label LabelProjectHeading;
        protected SharedControls.HelpControl HelpControl1;
        protected System.Web.UI.WebControls.Panel PaneMain;
        protected System.Web.UI.WebControls.Label LabelProjectName;
        protected System.Web.UI.WebControls.Label LabelLastUpdated;
        protected System.Web.UI.WebControls.Label LabelLastUpdated1;
        protected SharedControls.HelpControl HelpControl2;
        protected System.Web.UI.WebControls.Label LabelSubTenderOf;
        protected System.Web.UI.WebControls.HyperLink HyperLinkSubTender;
        protected System.Web.UI.WebControls.Label LabelHeadProjectStatus;
        /// <summary>
        /// Countdown shown only while a live tender is open; BindData gives it the label text and a
        /// millisecond value.
        /// </summary>
        protected NormeLin.Controls.CountDownTimer CountDownTimer1;
        protected System.Web.UI.WebControls.Panel PanelDocks;
        protected Telerik.Web.UI.RadDockLayout RadDockLayout1;
        protected Telerik.Web.UI.RadDockZone RadDockZone1;
        protected Telerik.Web.UI.RadDock rdDescription;
        protected System.Web.UI.WebControls.Label LabelDescription1;
        protected Telerik.Web.UI.RadDock rdProjectInfo;
        protected SharedControls.HelpControl HelpControl3;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowRFTID;
        protected System.Web.UI.WebControls.Label LabelRFTID;
        protected System.Web.UI.WebControls.Label LabelTenderID;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td15;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowPublishDate;
        protected System.Web.UI.WebControls.Label LabelPublishDate;
        protected System.Web.UI.WebControls.Label LabelPublicationDate;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowCloseDateTime;
        protected System.Web.UI.WebControls.Label LabelCloseDateTime;
        protected System.Web.UI.WebControls.Label LabelCloseDate;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowDepartment;
        protected System.Web.UI.WebControls.Label LabelDepartment;
        protected System.Web.UI.WebControls.Label LabelDepartment1;
        protected System.Web.UI.WebControls.Label LabelCategory;
        protected System.Web.UI.WebControls.Label LabelCategory1;
        protected System.Web.UI.WebControls.Label LabelItemType;
        protected System.Web.UI.WebControls.Label LabelItemType1;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowRFTType;
        protected System.Web.UI.WebControls.Label LabelRFTType;
        protected System.Web.UI.WebControls.Label LabelRFxType;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowOpenClose;
        protected System.Web.UI.WebControls.Label LabelOpenClose;
        protected System.Web.UI.WebControls.Label LabelOpenClosed;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowProjectPublicVisibility;
        protected System.Web.UI.WebControls.Label LabelProjectPublicVisibility;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td16;
        protected System.Web.UI.WebControls.Label LabelPublicViewDate;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowProjectStatus;
        protected System.Web.UI.WebControls.Label LabelStatus;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td17;
        protected System.Web.UI.WebControls.Label LabelPublicationStatus;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowStatus;
        protected System.Web.UI.WebControls.Label LabelStatus1;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td18;
        protected System.Web.UI.WebControls.Label LabelStatus11;
        protected System.Web.UI.WebControls.LinkButton LinkButtonMakeAvailable;
        protected System.Web.UI.WebControls.Panel PanelAdditionalLanguageSupport;
        protected System.Web.UI.WebControls.Repeater RepeaterAdditionalLanguages;
        protected System.Web.UI.HtmlControls.HtmlTableRow trCommercialDate;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label lblCommercialDate;
        protected System.Web.UI.HtmlControls.HtmlTableRow trTechDate;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.Label lblTechDate;
        protected System.Web.UI.HtmlControls.HtmlTableRow trContractDate;
        protected System.Web.UI.WebControls.Label Label9;
        protected System.Web.UI.WebControls.Label lblContractDate;
        protected System.Web.UI.HtmlControls.HtmlTableRow trEffContractDate;
        protected System.Web.UI.WebControls.Label Label11;
        protected System.Web.UI.WebControls.Label lblEffContractDate;
        protected System.Web.UI.WebControls.LinkButton LinkButton2;
        protected Telerik.Web.UI.RadDock rdSubTenders;
        protected NormeLin.Controls.LinkManager LinkManager1;
        protected Telerik.Web.UI.RadDock rdToDo;
        protected NormeLin.Controls.ProjectStatusManager ProjectStatusManager1;
        protected NormeLin.Controls.OptionSummary OptionSummary1;
        protected Telerik.Web.UI.RadDock rdTools;
        protected SharedControls.HelpControl HelpControl4;
        protected System.Web.UI.WebControls.Label lblEditingTools;
        protected System.Web.UI.WebControls.Panel PanelEditProject;
        protected System.Web.UI.WebControls.Panel CellLinkButtonEditProject;
        protected System.Web.UI.WebControls.LinkButton LinkButtonEditProject;
        protected System.Web.UI.WebControls.Panel CellLinkButtonCopyProject;
        protected System.Web.UI.WebControls.LinkButton LinkButtonCopyProject;
        protected System.Web.UI.WebControls.Panel CellLinkButtonSetCompletedStatus;
        protected System.Web.UI.WebControls.LinkButton LinkButtonSetCompletedStatus;
        protected System.Web.UI.WebControls.Panel CellLinkButtonDefer;
        protected System.Web.UI.WebControls.LinkButton LinkButtonDefer;
        protected System.Web.UI.WebControls.Panel CellLinkButtonCancel;
        protected System.Web.UI.WebControls.LinkButton LinkButtonCancel;
        protected System.Web.UI.WebControls.Panel CellLinkButtonDeleteProject;
        protected System.Web.UI.WebControls.LinkButton LinkButtonDeleteProject;
        protected System.Web.UI.WebControls.Panel PanelCompare;
        protected System.Web.UI.WebControls.LinkButton LinkButtonCompare;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowEditingLanguage;
        protected System.Web.UI.WebControls.Label LabelEditingLanguages;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td19;
        /// <summary>
        /// Its SelectedValue is parsed as an integer language ID wherever DocumentGrid1 is
        /// initialised. It must therefore be bound by BindLanguages before LoadTenderList runs.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList DropDownListEditLanguage;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowKPI;
        protected System.Web.UI.WebControls.Label lblKPI;
        protected System.Web.UI.WebControls.Panel PanelTimeline;
        protected System.Web.UI.WebControls.LinkButton LinkButtonTimeline;
        protected System.Web.UI.WebControls.Panel PanelProjectProgressStatus;
        protected System.Web.UI.WebControls.LinkButton LinkButtonProjectProgressStatus;
        protected System.Web.UI.WebControls.Label lblFind;
        protected System.Web.UI.WebControls.Panel PanelReminder;
        protected System.Web.UI.WebControls.LinkButton LinkButtonReminder;
        protected System.Web.UI.WebControls.Panel PanelAttachmentList;
        protected System.Web.UI.WebControls.LinkButton LinkButtonAttachmentList;
        protected System.Web.UI.WebControls.Panel PanelCorrespondenceList;
        protected System.Web.UI.WebControls.LinkButton LinkButtonCorrespondenceList;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowInspection;
        protected System.Web.UI.WebControls.Label lblInspection;
        protected System.Web.UI.WebControls.Panel PanelInspections;
        protected System.Web.UI.WebControls.LinkButton LinkButtonInspections;
        protected System.Web.UI.WebControls.Image ImageInspectionEmail;
        protected System.Web.UI.WebControls.Image ImageInspectionPublished;
        protected Telerik.Web.UI.RadDock rdEvaluationReports;
        protected SharedControls.HelpControl HelpControl5;
        protected System.Web.UI.WebControls.Panel PanelExecSummary;
        protected System.Web.UI.WebControls.LinkButton LinkButtonExecSummary;
        protected System.Web.UI.WebControls.Label Exec;
        protected System.Web.UI.WebControls.Panel PanelBidEvaluation;
        protected System.Web.UI.WebControls.LinkButton LinkButtonBidEvaluation;
        protected System.Web.UI.WebControls.Label BidEval;
        protected System.Web.UI.WebControls.Panel PanelNonComplianceDetail;
        protected System.Web.UI.WebControls.LinkButton LinkButtonNonComplianceDetail;
        protected System.Web.UI.WebControls.Label Comply;
        protected System.Web.UI.WebControls.Panel PanelScoreDetail;
        protected System.Web.UI.WebControls.LinkButton LinkButtonScoreDetail;
        protected System.Web.UI.WebControls.Label Score;
        protected System.Web.UI.WebControls.Panel PanelShowPricing;
        protected System.Web.UI.WebControls.LinkButton LinkButtonShowPricing;
        protected System.Web.UI.WebControls.Label Calculator;
        protected System.Web.UI.WebControls.Panel PanelReverseAuctionReport;
        protected System.Web.UI.WebControls.LinkButton LinkButtonShowVendorReports;
        protected System.Web.UI.WebControls.Label Reverse;
        protected System.Web.UI.WebControls.Panel PanelShowPricingComparison;
        protected System.Web.UI.WebControls.LinkButton LinkButtonShowPricingComparison;
        protected System.Web.UI.WebControls.Label Pricing;
        protected System.Web.UI.WebControls.Panel PanelShowResponseReport;
        protected System.Web.UI.WebControls.LinkButton LinkButtonShowResponseReport;
        protected System.Web.UI.WebControls.Label lblResponse;
        protected System.Web.UI.WebControls.Panel PanelShowCombineEvaluation;
        protected System.Web.UI.WebControls.LinkButton LinkButtonShowCombineEvaluation;
        protected System.Web.UI.WebControls.Label Combined;
        protected System.Web.UI.WebControls.Panel PanelShowDeliverablesReport;
        protected System.Web.UI.WebControls.LinkButton LinkButtonShowDeliverablesReport;
        protected System.Web.UI.WebControls.Label Delivery;
        protected Telerik.Web.UI.RadDock rdDeliverablesMilstones;
        protected SharedControls.HelpControl HelpControl6;
        protected System.Web.UI.WebControls.Panel PanelDeliverablesList;
        protected System.Web.UI.WebControls.LinkButton LinkButtonDeliverablesList;
        protected System.Web.UI.WebControls.Label Deliverables;
        protected System.Web.UI.WebControls.Panel PanelDeliveryProgress;
        protected System.Web.UI.WebControls.LinkButton LinkButtonDeliveryProgress;
        protected System.Web.UI.WebControls.Label Progress;
        protected Telerik.Web.UI.RadDock rdDocuments;
        protected SharedControls.HelpControl HelpControl7;
        protected System.Web.UI.WebControls.Label LabelLoginToViewDocuments;
        protected System.Web.UI.WebControls.LinkButton LinkButtonPasteDocument;
        protected SharedControls.DocumentGrid DocumentGrid1;
        protected Telerik.Web.UI.RadDock rdUserAccess;
        protected SharedControls.HelpControl HelpControl8;
        protected SharedControls.ProjectUserRole ProjectUserRole1;
        protected Telerik.Web.UI.RadDock rdVendorAccess;
        protected SharedControls.HelpControl HelpControl9;
        protected System.Web.UI.WebControls.Label LabelVendorAccessDetail;
        protected System.Web.UI.WebControls.LinkButton LinkButtonRegisterVendor;
        protected System.Web.UI.WebControls.Panel PanelVendorRoles;
        protected SharedControls.ProjectVendorRole ProjectVendorRole1;
        protected Telerik.Web.UI.RadDock rdOptons;
        protected SharedControls.HelpControl HelpControl10;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowAuthenticatedUserOptions;
        protected System.Web.UI.HtmlControls.HtmlTableCell Th7;
        protected System.Web.UI.WebControls.Label LabelAuthenticatedUsers;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td1;
        protected System.Web.UI.WebControls.Image ImageShowPricingAndHistoryDuringBidding;
        protected System.Web.UI.WebControls.Label LabelShowPricingAndHistoryDuringBidding;
        protected System.Web.UI.WebControls.Image ImageShowPricingComparisonAndHistoryAfterAwarding;
        protected System.Web.UI.WebControls.Label LabelShowPricingComparisonAndHistoryAfterAwarding;
        protected System.Web.UI.WebControls.Image ImageShowPricingComparisonAfterAwarding;
        protected System.Web.UI.WebControls.Label LabelShowPricingComparisonAfterAwarding;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowPublicDisclosureOptions;
        protected System.Web.UI.HtmlControls.HtmlTableCell Th8;
        protected System.Web.UI.WebControls.Label LabelPublicDisclosureOptions;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td2;
        protected System.Web.UI.WebControls.Image ImageDiscloseFinalProjectCostAfterAwarding;
        protected System.Web.UI.WebControls.Label LabelDiscloseFinalProjectCostAfterAwarding;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowDisclosePricingComparisonAfterAwarding;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td9;
        protected System.Web.UI.WebControls.Image ImageDisclosePricingComparisonAfterAwarding;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td10;
        protected System.Web.UI.WebControls.Label LabelDisclosePricingComparisonAfterAwarding;
        protected System.Web.UI.WebControls.Image ImageDiscloseNameOfAwardedVendor;
        protected System.Web.UI.WebControls.Label LabelDiscloseNameOfAwardedVendor;
        protected System.Web.UI.WebControls.Image ImageDiscloseNamesOfAllBiddingVendorsAfterAwarding;
        protected System.Web.UI.WebControls.Label LabelDiscloseNamesOfAllBiddingVendorsAfterAwarding;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowApprovalOptions;
        protected System.Web.UI.HtmlControls.HtmlTableCell Th9;
        protected System.Web.UI.WebControls.Label LabelApprovalsHeading;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td11;
        protected System.Web.UI.WebControls.Image ImageTeamApproval;
        protected System.Web.UI.WebControls.Label LabelTeamApproval;
        protected System.Web.UI.WebControls.Image ImagePurchasingApproval;
        protected System.Web.UI.WebControls.Label LabelPurchasingApproval;
        protected System.Web.UI.WebControls.Image ImageAFEApproval;
        protected System.Web.UI.WebControls.Label LabelAFEApproval;
        protected System.Web.UI.WebControls.Image ImageOpeningApproval;
        protected System.Web.UI.WebControls.Label LabelOpeningApproval;
        protected System.Web.UI.WebControls.Image ImageAwardApproval;
        protected System.Web.UI.WebControls.Label LabelAwardApproval;
        protected Telerik.Web.UI.RadDock rdCost;
        protected SharedControls.HelpControl HelpControl11;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowShowCostButton;
        protected System.Web.UI.HtmlControls.HtmlTableCell Th1;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td3;
        /// <summary>
        /// Toggles the cost rows. Whether they are shown is stored as the string "true" or "false"
        /// under Session["ProjectProperty"].
        /// </summary>
        protected System.Web.UI.WebControls.LinkButton LinkButton1;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowEstimatedCost;
        protected System.Web.UI.HtmlControls.HtmlTableCell Th2;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td4;
        protected System.Web.UI.WebControls.Label lblSymbol;
        protected System.Web.UI.WebControls.Label LabelEstimatedCost;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowShowOrderedUnits;
        protected System.Web.UI.HtmlControls.HtmlTableCell Th3;
        protected System.Web.UI.WebControls.Label LabelUnitsOrderedHeading;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td5;
        protected System.Web.UI.WebControls.Label LabelUnitsOrdered;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowShowActualCost;
        protected System.Web.UI.HtmlControls.HtmlTableCell Th4;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td6;
        protected System.Web.UI.WebControls.Label lblActualCostSymbol;
        protected System.Web.UI.WebControls.Label LabelAwardedCost;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowExchangeRate;
        protected System.Web.UI.HtmlControls.HtmlTableCell Th5;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td7;
        protected System.Web.UI.WebControls.Label lblExchangeRate;
        protected System.Web.UI.HtmlControls.HtmlTableRow RowAwardedTotalCost;
        protected System.Web.UI.HtmlControls.HtmlTableCell Th6;
        protected System.Web.UI.WebControls.Label Label7;
        protected System.Web.UI.HtmlControls.HtmlTableCell Td8;
        protected System.Web.UI.WebControls.Label lblAwardedCostSymbol;
        protected System.Web.UI.WebControls.Label lblAwardedTotalCost;
        protected System.Web.UI.WebControls.Panel PanelDelete;
        protected System.Web.UI.WebControls.Label LabelProjectDeleted;
        protected Telerik.Web.UI.RadWindowManager RadWindowManager1;
        protected Telerik.Web.UI.RadAjaxManagerProxy RadAjaxManagerProxy1;
        /// <summary>
        /// Its click handler saves the current dock layout into the session, so the layout survives
        /// a postback the dock controls did not trigger themselves.
        /// </summary>
        protected System.Web.UI.WebControls.Button btnSaveState;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdDocumentID;

        /// <summary>
        /// Equals DateTime.MinValue. The page uses it as the "no date" value in the AwardedDate
        /// checks and as the starting point of the countdown reference instant.
        /// </summary>
        protected DateTime DateNull = DateTime.MinValue;
        #region List Properties
        /// <summary>
        /// The getter never returns null. On first access it stores a new empty list under the
        /// session key and returns that same list. The key holds no project ID, so every project
        /// viewed in one session shares a single saved layout. ReorderDock and BindVendorDetail
        /// read and write the same key directly rather than through this property.
        /// </summary>
        private List<DockState> CurrentDockStates
        {
            get
            {
                List<DockState> lstStates =
                    (List<DockState>)Session["ProjectCurrentDockStatesDynamicDocks"];
                if (lstStates == null)
                {
                    lstStates = new List<DockState>();
                    Session["ProjectCurrentDockStatesDynamicDocks"] = lstStates;
                }
                return lstStates;
            }
            set
            {
                Session["ProjectCurrentDockStatesDynamicDocks"] = value;
            }
        }
        #endregion
        /// <summary>
        /// Passes the raw ProjectID query value through unchanged to the vendor reports page.
        /// </summary>
        protected void LinkButtonShowVendorReports_Click(Object sender, EventArgs e)
        {
            Response.Redirect(String.Format("VendorReports.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
        }
        protected void Page_Init(Object sender, EventArgs e)
        {
        }
        /// <summary>
        /// When the status control reports that bids were opened, the stored layout is replaced
        /// with the fixed order from ReorderDock. Evaluation reports, documents and to-do then come
        /// first.
        /// </summary>
        protected void ProjectStatusManager1_OnBidOpened(object sender, NormeLin.Controls.ChangeEventArgs e) { ReorderDock(); }
        /// <summary>
        /// Level, the login check, the hidden delete panel, the window skin and the title run on
        /// every request, postbacks included. All project binding happens only on the first
        /// request. Later postbacks keep control state in view state, and most data-changing
        /// handlers redirect to Request.RawUrl so that the page binds again from fresh data.
        /// </summary>
        protected void Page_Load(Object sender, EventArgs e)
        {
            Level = 2;
            RequireLogin();
            PanelDelete.Visible = false;
            RadWindowManager1.Skin = Skin(false, false);
            // Convert.ToInt32 on a missing query value yields 0, so the title is looked up for
            // project 0. A non-numeric value throws a FormatException here, before any other
            // check.
            Page.Title = String.Format("{0}", BeldeRen.Project.GetName(Convert.ToInt32(Request.QueryString["ProjectID"])));

            if (!Page.IsPostBack)
            {
                // The first help control gets no topic key; the others each get the key for their
                // own panel.
                HelpControl1.Initialize(true);
                HelpControl2.Initialize(false, "SPPanelsHelp");
                HelpControl3.Initialize(false, "SPProjectInfo");
                HelpControl4.Initialize(false, "SPTools");
                HelpControl5.Initialize(false, "SPEvaluationReports");
                HelpControl6.Initialize(false, "SPDeliverables");
                HelpControl7.Initialize(true, "SPDocuments");
                HelpControl8.Initialize(false, "SPUserAccess");
                HelpControl9.Initialize(false, "SPVendorAccess");
                HelpControl10.Initialize(false, "SPOptions");
                HelpControl11.Initialize(false, "SPCost");
                LabelSubTenderOf.Visible = false;
                HyperLinkSubTender.Visible = false;

                // Inspection icon paths are built under the current theme folder. They are shown
                // later by BindActionButtons only when an inspection check fails.
                ImageInspectionPublished.ImageUrl = String.Format("~/App_Themes/{0}/img/icons/treeicons/YelowAlert24.gif", Page.Theme);
                ImageInspectionEmail.ImageUrl = String.Format("~/App_Themes/{0}/img/icons/treeicons/mail24.gif", Page.Theme);


                if (Request.QueryString["ProjectID"] != null)
                {
                    // This Project instance drives only the date-based status checks below.
                    // BindData and the handlers load their own instances.
                    BeldeRen.Project oProject = new BeldeRen.Project(Convert.ToInt32(Request.QueryString["ProjectID"]), 1);

                    // The list is bound before the session language is applied to it, and before
                    // LoadTenderList, which reads its SelectedValue to initialise the document
                    // grid.
                    BindLanguages(Convert.ToInt32(Request.QueryString["ProjectID"]));
                    if (Session["EditLanguage"] != null)
                    {
                        // Setting SelectedValue to an ID the list does not contain throws
                        // ArgumentOutOfRangeException. The catch then falls back to the current
                        // selection and stores that in the session, so a language from another
                        // project does not stick.
                        try
                        {
                            DropDownListEditLanguage.SelectedValue = Session["EditLanguage"].ToString();
                            // Compares the selection with the stored value and rewrites the
                            // session if they differ, keeping the session and the list in step.
                            if (DropDownListEditLanguage.SelectedValue != Session["EditLanguage"].ToString())
                            {
                                Session["EditLanguage"] = DropDownListEditLanguage.SelectedValue;
                            }
                        }
                        catch
                        {
                            Session["EditLanguage"] = DropDownListEditLanguage.SelectedValue;
                        }
                    }
                    else
                    {
                        // A first visit records the project's base language in the session; the
                        // list itself keeps the selection that binding left.
                        Session["EditLanguage"] = oProject.BaseLanguageID;
                    }

                    if (oProject.isMaster)
                    {
                        LabelProjectHeading.Text = GetLocalResourceObject("LabelTemplateHeadingResource1.Text").ToString();
                    }

                    // A live tender whose closing time is at or before Globals.TimeZoneOffSet is
                    // closed during this page view. Bid submissions are then recorded and the
                    // closure notice is sent.
                    if (oProject.Status == BeldeRen.ProjectStatusType.Active && oProject.ApprovalStatus == BeldeRen.ApprovalStatus.TenderOpen)
                    {
                        if (oProject.Publication_To <= Globals.TimeZoneOffSet)
                        {
                            oProject.StatusManager.CloseProject();
                            Notify.SetBidSubmissions(oProject);
                            Notify.SendTenderClosedNotification(oProject);
                        }
                    }

                    // A document-approved project is published when the reference time lies in the
                    // window [Publication_from, Publication_To). For example, with from one day
                    // earlier and to one day later, PublishProject is called.
                    if (oProject.Status == BeldeRen.ProjectStatusType.Active && oProject.ApprovalStatus == BeldeRen.ApprovalStatus.DocumentApproved)
                    {
                        if (oProject.Publication_from <= Globals.TimeZoneOffSet && oProject.Publication_To > Globals.TimeZoneOffSet)
                        {
                            oProject.StatusManager.PublishProject();
                        }
                    }
                    // A project that is closed or waiting for opening, whose window again contains
                    // the reference time, is reopened and invitations to tender are sent.
                    if (oProject.Status == BeldeRen.ProjectStatusType.Active)
                    {
                        if (oProject.ApprovalStatus == ApprovalStatus.TenderClosed || oProject.ApprovalStatus == ApprovalStatus.WaitingForOpening)
                        {
                            if (oProject.Publication_To > Globals.TimeZoneOffSet && oProject.Publication_from <= Globals.TimeZoneOffSet)
                            {
                                oProject.StatusManager.OpenProject();
                                Notify.SendInvitationToTender(oProject);
                            }
                        }
                    }
                    // A fresh provider is created for each load; LoadTenderList fills it and reads
                    // its tables.
                    BeldeRen.DataProvider.Provider provider = new BeldeRen.DataProvider.Provider();

                    LoadTenderList(provider, Convert.ToInt32(Request.QueryString["ProjectID"]));
                }
            }
        }

        /// <summary>
        /// Runs when the dock layout loads. It sets the zone and index of each dock from the stored
        /// states and reattaches the position-changed handler, so that drags made afterwards are
        /// saved.
        /// </summary>
        protected void RadDockLayout1_LoadDockLayout(object sender, DockLayoutEventArgs e)
        {
            // On the first request for a project at TechApproved or later with no stored layout,
            // the fixed order from ReorderDock is written first. The enum values are compared as
            // integers, so this relies on the declared order of ApprovalStatus.
            if ((!Page.IsPostBack) && ((int)BeldeRen.Project.GetApprovalStatus(Convert.ToInt32(Request.QueryString["ProjectID"])) >= (int)ApprovalStatus.TechApproved) && (CurrentDockStates.Count == 0))
            {
                ReorderDock();
            }

            RadDock rDock = null;
            // If nothing is stored yet, the current registered state is captured so the loop below
            // always has entries to apply.
            if (CurrentDockStates.Count == 0)
            {
                CurrentDockStates = RadDockLayout1.GetRegisteredDocksState();
            }
            // e.Positions and e.Indices are keyed by each dock's UniqueName, and the layout uses
            // them to place the docks.
            foreach (DockState state in CurrentDockStates)
            {
                e.Positions[state.UniqueName] = state.DockZoneID;
                e.Indices [state.UniqueName] = state.Index;
                // FindControl returns null for a name that no longer matches a dock. The null cast
                // succeeds, ApplyState then throws, and the empty catch skips that dock. The
                // position and index entries set above are still kept.
                rDock = (RadDock)RadDockLayout1.FindControl(state.UniqueName);
                try
                {
                    rDock.ApplyState(state);
                    rDock.DockPositionChanged += new DockPositionChangedEventHandler(RadDocks_DockPositionChanged);
                }
                catch { }
            }
        }
        /// <summary>
        /// Puts evaluation reports, documents and to-do at indices 0, 1 and 2 and expands all
        /// three. Every other registered dock gets 2 plus its 1-based place in RegisteredDocks, so
        /// its relative order is kept and no index of 3 or more clashes with the first three.
        /// </summary>
        protected void ReorderDock()
        {
            List<DockState> lstStates = CurrentDockStates;
            if (lstStates.Count == 0)
            {
                lstStates = RadDockLayout1.GetRegisteredDocksState();
            }
            int i = 0;
            rdEvaluationReports.Index = 0;
            rdDocuments.Index = 1;
            rdToDo.Index = 2;
            rdToDo.Collapsed = false;
            rdDocuments.Collapsed = false;
            rdEvaluationReports.Collapsed = false;
            // Worked example: if rdCost is the fifth registered dock, i is 5 when it is reached
            // and its Index becomes 7. The three fixed docks advance i without being renumbered,
            // which leaves gaps but keeps the order.
            foreach (RadDock rDock in RadDockLayout1.RegisteredDocks)
            {
                i++;
                if (rDock.ID != rdEvaluationReports.ID)
                    if (rDock.ID != rdDocuments.ID)
                        if (rDock.ID != rdToDo.ID)
                            rDock.Index = 2 + i;
            }
            i = i + 1;
            // Writes straight to the same session key that CurrentDockStates uses, so the next
            // layout load finds a non-empty list and applies this order.
            Session["ProjectCurrentDockStatesDynamicDocks"] = RadDockLayout1.GetRegisteredDocksState();
        }
        /// <summary>
        /// Stores the layout the user arranged whenever the layout control saves, replacing the
        /// session list as a whole.
        /// </summary>
        protected void RadDockLayout1_SaveDockLayout(object sender, DockLayoutEventArgs e)
        {
            CurrentDockStates = RadDockLayout1.GetRegisteredDocksState();
        }
        /// <summary>
        /// For a template, lists every language the template supports and shows the selector only
        /// when the Templates product feature is on. For a project, the list holds just the base
        /// language and the selector row stays hidden, so the selected value is always that base
        /// language.
        /// </summary>
        private void BindLanguages(int iProjectID)
        {
            if (BeldeRen.Project.isTemplate(iProjectID))
            {
                BeldeRen.Languages oLanguages = new BeldeRen.Languages();
                oLanguages.LoadSupportedTemplateLanguages(iProjectID);
                DropDownListEditLanguage.DataValueField = "ID";
                DropDownListEditLanguage.DataTextField = "Name";
                DropDownListEditLanguage.DataSource = oLanguages;
                DropDownListEditLanguage.DataBind();

                if(Globals.isProductFeature(ProductFeatures.Templates))
                {
                    RowEditingLanguage.Visible = true;
                }
                else
                {
                    RowEditingLanguage.Visible = false;
                }
            }
            else
            {
                int iLanguageId = BeldeRen.Project.GetBaseLanguageID(iProjectID);
                DropDownListEditLanguage.Items.Add(new ListItem(BeldeRen.Language.GetName(iLanguageId), iLanguageId.ToString()));
                RowEditingLanguage.Visible = false;
            }
        }
        /// <summary>
        /// Sets Enabled on each action from the user's read permission for this project, and hides
        /// most cells and panels. BindData and BindVendorDetail run afterwards and turn on only
        /// what fits the user type and project stage. Moving visibility logic here would therefore
        /// be overridden by them.
        /// </summary>
        private void BindActionButtons(int iProjectID)
        {
            LinkButtonMakeAvailable.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.OpenTender, Permisson.Read);
            CellLinkButtonSetCompletedStatus.Visible = false;
            LinkButtonSetCompletedStatus.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.SetCompletedStatus, Permisson.Read);
            CellLinkButtonDefer.Visible = false;
            LinkButtonDefer.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.DeferOrCancelTender, Permisson.Read);
            CellLinkButtonCancel.Visible = false;
            LinkButtonCancel.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.DeferOrCancelTender, Permisson.Read);
            CellLinkButtonDeleteProject.Visible = false;
            LinkButtonDeleteProject.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.DeferOrCancelTender, Permisson.Read);
            CellLinkButtonCopyProject.Visible = false;
            LinkButtonCopyProject.Enabled = BeldeRen.GroupManager.IsEnable(UserID, (int)BeldeRen.Function.Projects, 2);
            // True once the project status is Published or later in the ProjectStatusType order.
            // Several panels below are enabled by this alone, whatever the user's role.
            bool bDocumentReady = BeldeRen.Project .GetStatus (iProjectID) >= ProjectStatusType.Published ? true : false;
            // The documents dock, paste and vendor registration start hidden; the vendor or staff
            // branch decides whether they appear.
            rdDocuments.Visible = false;
            LinkButtonPasteDocument.Visible = false;
            LinkButtonRegisterVendor.Visible = false;
            // Vendor users are checked against the bid-inquiry function and other users against
            // the in-process pricing function. The comparison panel then copies the same result.
            if (BeldeRen.User.isVendorUser(UserID))
            {
                PanelShowPricing.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.BidInquiry, Permisson.Read);
            }
            else
            {
                PanelShowPricing.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.ShowPricingIneprocess, Permisson.Read);
            }
            PanelShowPricingComparison.Enabled = PanelShowPricing.Enabled;
            PanelShowPricing.Visible = false;
            PanelShowPricingComparison.Visible = false;
            // The combined evaluation needs both the response-placement right and the pricing
            // right.
            PanelShowCombineEvaluation.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.BidResponsePlace, Permisson.Read) && BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.ShowPricingIneprocess, Permisson.Read);
            PanelShowCombineEvaluation.Visible = false;
            PanelShowResponseReport.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.BidResponsePlace, Permisson.Read);
            PanelShowResponseReport.Visible = false;
            PanelShowDeliverablesReport.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.PrepareDeliverablesList, Permisson.Read);
            // For vendor users PanelBidEvaluation.Enabled is not set here and keeps the value from
            // the markup.
            if (!BeldeRen.User.isVendorUser(UserID))
            {
                PanelBidEvaluation.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.BidEvaluation, Permisson.Read);
            }
            PanelBidEvaluation.Visible = false;
            PanelNonComplianceDetail.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.BidResponsePlace, Permisson.Read);
            PanelNonComplianceDetail.Visible = false;
            PanelScoreDetail.Visible = false;
            // Same pattern for each report panel: enabled by the matching role or by
            // bDocumentReady, hidden until a later step shows it.
            PanelExecSummary.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.PrepareExecSummary, Permisson.Read) || bDocumentReady;
            PanelExecSummary.Visible = false;
            PanelTimeline.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.BidTimelineView, Permisson.Read) || bDocumentReady;
            // The timeline is the one panel made visible here, and only for users who are not
            // vendor users.
            PanelTimeline.Visible = (!BeldeRen.User.isVendorUser(UserID));
            PanelProjectProgressStatus.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.BidStatusEdit, Permisson.Read) || bDocumentReady;
            PanelProjectProgressStatus.Visible = false;

            PanelDeliverablesList.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.PrepareDeliverablesList, Permisson.Read) || bDocumentReady;
            PanelDeliverablesList.Visible = false;
            PanelDeliveryProgress.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.DeliveryStatusView, Permisson.Read) || bDocumentReady;
            PanelDeliveryProgress.Visible = false;
            // With the Personal feature, reminders are offered only before the project reaches
            // Published. Without the feature they are never shown.
            if (BeldeRen.Utils.Globals.isProductFeature(ProductFeatures.Personal))
            {
                PanelReminder.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.SetReminder, Permisson.Read);
                PanelReminder.Visible = !bDocumentReady;
            }
            else
            {
                PanelReminder.Visible = false;
            }
            PanelAttachmentList.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.AddAttachment, Permisson.Read) || bDocumentReady;
            // Correspondence opens for any user with access to the project, or for everyone once
            // it is published.
            PanelCorrespondenceList.Enabled = bDocumentReady || BeldeRen.Project.HasAccess(UserID, iProjectID);

            // With the comparison feature the panel is visible only to vendor users. Enabled still
            // needs the ProjectComparison right.
            if (BeldeRen.Utils.Globals.isProductFeature(ProductFeatures.ProjectComparison))
            {
                PanelCompare.Visible = BeldeRen.User.isVendorUser(UserID);
                PanelCompare.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.ProjectComparison, Permisson.Read);
            }
            else
            {
                PanelCompare.Visible = false;
            }

            // bIsPOV is set when vendor-managed inspections are switched on and the user's unit is
            // the awarded vendor unit. bFeature then holds for a non-template project when the
            // user is not a vendor user, is that awarded vendor, or is a TPI user of the project.
            // For example, a vendor user whose unit did not win sees no inspections unless the TPI
            // check holds.
            bool bFeature = false; 
            bool bIsPOV = false;
            if (BeldeRen.Utils.Globals.isProductFeature( ProductFeatures.Inspections))
            {
                        if (BeldeRen.Utils.Globals.ShowVendorManageInspection && 
                            BeldeRen.Project.GetAwardedVendorID(iProjectID) == BeldeRen.User.GetUnitID(UserID))
                        {
                            bIsPOV = true;
                        }
                        if (!BeldeRen.Project.isTemplate(iProjectID) && 
                            ((!BeldeRen.User.isVendorUser(UserID)) || 
                            (BeldeRen.User.isVendorUser(UserID) && bIsPOV != false) ||
                            BeldeRen.User.isTPIUser(UserID, iProjectID)))
                        {
                            bFeature = true;
                        }
                PanelInspections.Visible = bFeature;
                PanelInspections.Enabled = BeldeRen.RoleManager.IsEnable(UserID, iProjectID, Function.ShowInspectionList, Permisson.Read);
                ImageInspectionEmail.Visible = false;
                ImageInspectionPublished.Visible = false;
                // The two alert icons appear only when the inspection panel is enabled and the
                // matching check returns false for this user.
                if (PanelInspections.Enabled)
                {
                      if (!BeldeRen.Project.ValidateInspectionsActioned(iProjectID, UserID))
                      {
                           ImageInspectionPublished.Visible = true;
                      }
                      if (!BeldeRen.Project.ValidateInspectionCorrespondenceDone(iProjectID, UserID))
                      {
                           ImageInspectionEmail.Visible = true;
                      }
                }
            }
            else
            {
                PanelInspections.Visible = false;
            }
            // The reverse auction report is shown from TenderOpen onward, but only when the
            // project allows pricing and history during bidding.
            if (Globals.isProductFeature(ProductFeatures.ReverseAuction))
            {
                bool bShowReverseAuction = false;
                if (BeldeRen.Project.GetApprovalStatus(iProjectID) >= ApprovalStatus.TenderOpen && BeldeRen.Project.GetOptionShowPricingComparisonAndHistoryDuringBidding(iProjectID))
                {
                    bShowReverseAuction = true;
                }
                
                PanelReverseAuctionReport.Visible = bShowReverseAuction;
            }
            else
            {
                PanelReverseAuctionReport.Visible = false;
            }
        }
        /// <summary>
        /// Re-initialises the document grid with the selected edit language so it redraws after
        /// documents are reordered.
        /// </summary>
        private void BindDocumentList(int iProjectID)
        {
            DocumentGrid1.Initialize(iProjectID, Convert.ToInt32(DropDownListEditLanguage.SelectedValue));
            Documents oDocuments = new Documents(iProjectID, UserID, true);
            oDocuments.LanguageContextID = Convert.ToInt32(DropDownListEditLanguage.SelectedValue);
        }
        protected void RadGridDocumentList_RowDrop(object sender, GridDragDropEventArgs e)
        {
        }
        /// <summary>
        /// Hides every staff-only dock, row and tool. BindVendorDetail calls it first, so any
        /// control that method turns on afterwards stays visible.
        /// </summary>
        private void HideVendorOptions()
        {
            LinkButton2.Visible = false;
            RowAuthenticatedUserOptions.Visible = false;
            RowPublicDisclosureOptions.Visible = false;
            rdOptons.Visible = false;
            RowApprovalOptions.Visible = false;
            RowEstimatedCost.Visible = false;
            RowShowActualCost.Visible = false;
            RowShowOrderedUnits.Visible = false;
            RowShowCostButton.Visible = false;
            rdCost.Visible = false;
            LinkButtonPasteDocument.Visible = false;
            rdUserAccess.Visible = false;
            PanelVendorRoles.Visible = false;
            PanelEditProject.Visible = false;
            rdTools.Visible = false;
            RowExchangeRate.Visible = false;
            RowAwardedTotalCost.Visible = false;
            PanelShowDeliverablesReport.Visible = false;
        }
        /// <summary>
        /// Hides the rows that do not apply to a template. BindData calls it last for templates, so
        /// it overrides every earlier setting of these rows.
        /// </summary>
        private void HideMasterOptions()
        {
            RowRFTID.Visible = false;
            RowPublishDate.Visible = false;
            RowCloseDateTime.Visible = false;
            RowDepartment.Visible = false;
            RowProjectPublicVisibility.Visible = false;
            RowProjectStatus.Visible = false;
            rdVendorAccess.Visible = false;
            RowOpenClose.Visible = false;
            RowRFTType.Visible = false;
            RowAuthenticatedUserOptions.Visible = false;
            RowPublicDisclosureOptions.Visible = false;
            RowApprovalOptions.Visible = false;
            RowShowCostButton.Visible = false;
            RowShowActualCost.Visible = false;
            RowShowOrderedUnits.Visible = false;
            RowEstimatedCost.Visible = false;
            RowAwardedTotalCost.Visible = false;
            RowExchangeRate.Visible = false;
            PanelReverseAuctionReport.Visible=false;
        }
        /// <summary>
        /// Decides what a vendor user may see. There are three cases: the user's unit is the
        /// awarded vendor, the unit has a link to the project with its own access window, or there
        /// is no access at all. The access label explains which case applies, and the report,
        /// document and deliverable panels open only where access is granted.
        /// </summary>
        private void BindVendorDetail(DataTable dt, int iProjectID, BeldeRen.User oUser, BeldeRen.Project oProject)
        {
            HideVendorOptions();
            List<DockState> lstStates =
                    (List<DockState>)Session["ProjectCurrentDockStatesDynamicDocks"];
            // With no stored layout, every dock in the zone is expanded so the vendor's first view
            // is not partly collapsed.
            if (Object.Equals(lstStates, null) || lstStates.Count == 0)
            {
                foreach (RadDock rDock in RadDockZone1.Docks)
                {
                    rDock.Collapsed = false;
                }
            }
            rdUserAccess.Visible = false;
            rdOptons.Visible = false;
            rdCost.Visible = false;
            LinkButtonBidEvaluation.Text = GetLocalResourceObject("VendorSubmissionStatus").ToString();
            BeldeRen.UnitProjectLinkList oUnitProject = new BeldeRen.UnitProjectLinkList(UserID, iProjectID, true);
            LabelVendorAccessDetail.Visible = true;
            LinkButtonShowPricing.Text = GetStringFromResource("PricingReport");
            // The vendor whose unit won the project always gets documents, pricing and the bid
            // report. The access label is shown only when an award date is set.
            if (oProject.VendorUnitID == oUser.UnitID)
            {
                if (oProject.VendorUnitID == oUser.UnitID && oProject.AwardedDate != DateTime.MinValue)
                    LabelVendorAccessDetail.Text = String.Format(GetLocalResourceObject("LabelVendorAccessDetail.Text.TenderAwarded").ToString(), oUser.BusinessUnitName, oProject.AwardedDate.Date.ToString("dd MMM yyyy"));
                else
                    LabelVendorAccessDetail.Visible = false;
                rdDocuments.Visible = true;
                PanelShowPricing.Visible = true;
                PanelShowPricingComparison.Visible  = false ;
                PanelBidEvaluation.Visible = true;
                if (!oUser.isVendor)
                {
                    PanelNonComplianceDetail.Visible = true;
                    PanelScoreDetail.Visible = true;
                }
                PanelShowResponseReport.Visible = false ;

                // The grid is initialised only while the documents dock is visible, using the edit
                // language bound earlier.
                if (DocumentGrid1 != null)
                {
                    if (rdDocuments.Visible)
                    {
                        DocumentGrid1.Initialize(iProjectID, Convert.ToInt32(DropDownListEditLanguage.SelectedValue));
                    }
                }
                // Deliverables and delivery progress open once approval reaches Awarded.
                if (BeldeRen.Project.GetApprovalStatus(iProjectID) >= ApprovalStatus.Awarded )
                {
                    PanelDeliverablesList.Visible = true;
                    PanelDeliveryProgress.Visible = true;

                    rdDeliverablesMilstones.Visible = true;
                }
            }
            else
            {
                bool bHasAccess = false;
                bool bHasAccessEnded = false;
                // When the project status is Awarded, every vendor counts as having access and the
                // link search is skipped.
                if (BeldeRen.Project.GetStatus(iProjectID) == ProjectStatusType.Awarded)
                {
                    bHasAccess = true;
                }
                else
                {
                    // Only the first link whose unit matches the user's unit is used. The loop
                    // stops there and marks access as granted.
                    foreach (UnitProjectLink oLink in oUnitProject)
                    {
                        if (oLink.UnitID == oUser.UnitID)
                        {
                            // A link with neither date set gets the no-access text; it still
                            // counts as a match for bHasAccess below.
                            if (oLink.BusinessAccessStartDate == DateTime.MinValue && oLink.BusinessAccessEndDate == DateTime.MinValue)
                            {
                                LabelVendorAccessDetail.Text = String.Format(GetLocalResourceObject("LabelVendorAccessDetail.Text.NoAccess").ToString(), oUser.BusinessUnitName);
                            }
                            else
                            {
                                // With an end date set there are three cases: the end is past, the
                                // start is still ahead, or the window has begun. Example: start
                                // ten days ago and end in five days gives the has-access text with
                                // both dates, and sets bHasAccessEnded to true.
                                if (oLink.BusinessAccessEndDate != DateTime.MinValue)
                                {
                                    if (oLink.BusinessAccessEndDate < Globals.TimeZoneOffSet)
                                    {
                                        LabelVendorAccessDetail.Text = String.Format(GetLocalResourceObject("LabelVendorAccessDetail.Text.AccessExpire").ToString(), oUser.BusinessUnitName, oLink.BusinessAccessEndDate.ToString("dd MMM yyyy"));
                                    }
                                    else
                                    {
                                        // A start still in the future produces the access-from
                                        // text with both dates and leaves bHasAccessEnded false.
                                        if (oLink.BusinessAccessStartDate > Globals.TimeZoneOffSet)
                                        {
                                            LabelVendorAccessDetail.Text = String.Format(GetLocalResourceObject("LabelVendorAccessDetail.Text.AccessFrom").ToString(), oUser.BusinessUnitName, oLink.BusinessAccessStartDate.ToString("dd MMM yyyy"), oLink.BusinessAccessEndDate.ToString("dd MMM yyyy"));
                                        }
                                        else
                                        {
                                            LabelVendorAccessDetail.Text = String.Format(GetLocalResourceObject("LabelVendorAccessDetail.Text.HasAccessFrom").ToString(), oUser.BusinessUnitName, oLink.BusinessAccessStartDate.ToString("dd MMM yyyy"), oLink.BusinessAccessEndDate.ToString("dd MMM yyyy"));
                                            bHasAccessEnded = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // Without an end date, "-" takes the end date's place in the
                                    // text. A start at or before the reference time again sets
                                    // bHasAccessEnded.
                                    if (oLink.BusinessAccessStartDate > Globals.TimeZoneOffSet)
                                    {
                                        LabelVendorAccessDetail.Text = String.Format(GetLocalResourceObject("LabelVendorAccessDetail.Text.AccessFrom").ToString(), oUser.BusinessUnitName, oLink.BusinessAccessStartDate.ToString("dd MMM yyyy"), "-");
                                    }
                                    else
                                    {
                                        LabelVendorAccessDetail.Text = String.Format(GetLocalResourceObject("LabelVendorAccessDetail.Text.HasAccessFrom").ToString(), oUser.BusinessUnitName, oLink.BusinessAccessStartDate.ToString("dd MMM yyyy"), "-");
                                        bHasAccessEnded = true;
                                    }
                                }
                            }
                            bHasAccess = true;
                            break;
                        }
                    }
                }
                // No matching link: show the no-access text. Self-registration is offered only for
                // an open tender at or before TenderOpen that has both publication dates set.
                if (!bHasAccess)
                {
                    LabelVendorAccessDetail.Text = String.Format(GetLocalResourceObject("LabelVendorAccessDetail.Text.NoAccess").ToString(), oUser.BusinessUnitName);
                    if (oProject.ApprovalStatus <= ApprovalStatus.TenderOpen && oProject.Publication_from != DateTime.MinValue && oProject.Publication_To != DateTime.MinValue && oProject.isOpenTender)
                    {
                            LinkButtonRegisterVendor.Visible = true;
                            LinkButtonRegisterVendor.Text =GetLocalResourceObject("LinkButtonRegisterVendorResource1").ToString();
                    }
                }
                else
                {
                    // && binds tighter than ||, so this reads (bHasAccessEnded and approval at or
                    // past TenderOpen) or project status Awarded. An awarded project therefore
                    // opens these panels even when bHasAccessEnded is false.
                    if (bHasAccessEnded && (int)oProject.ApprovalStatus >= (int)ApprovalStatus.TenderOpen || (oProject.Status == ProjectStatusType.Awarded))
                    {
                        PanelShowPricing.Visible = true;
                        PanelShowPricingComparison.Visible  = false;
                        PanelBidEvaluation.Visible = true;
                        if (!oUser.isVendor)
                        {
                            PanelShowCombineEvaluation.Visible = true;
                        }
                        else
                        {
                            PanelShowCombineEvaluation.Visible = false;
                        }
                        PanelShowResponseReport.Visible = false;

                        // Delivery progress needs an award date as well as Awarded approval; the
                        // deliverables list needs only the approval.
                        if (BeldeRen.Project.GetApprovalStatus(iProjectID) >= ApprovalStatus.Awarded)
                        {
                            rdDeliverablesMilstones.Visible = true;
                            PanelDeliverablesList.Visible = true;
                            if (oProject.AwardedDate != DateTime.MinValue && oProject.AwardedDate != DateNull)
                            {
                                PanelDeliveryProgress.Visible = true;
                            }
                        }

                        // Visible is set just above, so the grid is always initialised on this
                        // path.
                        rdDocuments.Visible = true;
                        if (rdDocuments.Visible)
                        {
                            DocumentGrid1.Initialize(iProjectID, Convert.ToInt32(DropDownListEditLanguage.SelectedValue));
                        }

                        // On an awarded project, the label's last word for a vendor is the
                        // read-only text, replacing whatever the access window produced.
                        if (oProject.Status == ProjectStatusType.Awarded)
                        {
                           LabelVendorAccessDetail.Text =  String.Format(GetLocalResourceObject("LabelVendorAccessDetail.Text.ReadOnly").ToString(), oUser.BusinessUnitName);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills the labels from the first row of the loaded table. BindData has already redirected
        /// away when the table is empty.
        /// </summary>
        private void BindFields(DataTable dt)
        {
            string AwardedVendor = "";
            // The awarded vendor's business name is appended in parentheses only when an awarded
            // vendor ID above zero and an award date are both present.
            if (BeldeRen.Project.GetAwardedVendorID(Convert.ToInt32(dt.Rows[0]["Project_ID"])) > 0 && BeldeRen.Project.GetAwardedDate(Convert.ToInt32(dt.Rows[0]["Project_ID"]) ) != DateTime.MinValue)
            {
                AwardedVendor = String.Format("({0})", BeldeRen.BusinessUnit.GetBusinessName(BeldeRen.Project.GetAwardedVendorID(Convert.ToInt32(dt.Rows[0]["Project_ID"]))));
            }

            LabelProjectName.Text = String.Format("{0} {1}", dt.Rows[0]["Name"].ToString(), AwardedVendor);
            // The status suffix appears only for statuses that come after Active in the
            // ProjectStatusType order.
            if (BeldeRen.Project.GetStatus(Convert.ToInt32(dt.Rows[0]["Project_ID"])) > ProjectStatusType.Active)
                LabelHeadProjectStatus.Text = String.Format("({0})", GetProjectStatusText(BeldeRen.Project.GetStatus(Convert.ToInt32(dt.Rows[0]["Project_ID"]))));
            LabelTenderID.Text = dt.Rows[0]["TenderID"].ToString();
            // A DBNull column gives an empty ToString, so missing dates show as "-". Other values
            // are formatted as day, short month, year and 24-hour time.
            LabelPublicationDate.Text = dt.Rows[0]["PublicationDate"].ToString().Length > 0 ? String.Format("{0:dd MMM yyyy HH:mm:ss}", dt.Rows[0]["PublicationDate"]) : "-";
            LabelCloseDate.Text = dt.Rows[0]["CloseDate"].ToString().Length > 0 ? String.Format("{0:dd MMM yyyy HH:mm:ss}", dt.Rows[0]["CloseDate"]) : "-";
            LabelDepartment1.Text = dt.Rows[0]["Department"].ToString();
            LabelCategory1.Text = dt.Rows[0]["Category"].ToString();
            LabelItemType1.Text = dt.Rows[0]["ItemType"].ToString();
            LabelRFxType.Text = dt.Rows[0]["RFxType"].ToString();
            // The stored OpenClosed, PublicationStatus and Status values are used as keys into the
            // page's local resources. The label text is therefore the localised string for that
            // key.
            LabelOpenClosed.Text = GetLocalResourceObject((dt.Rows[0]["OpenClosed"]).ToString ()).ToString ()  ;
            LabelPublicViewDate.Text = dt.Rows[0]["PublicViewDate"].ToString().Length > 0 ? String.Format("{0:dd MMM yyyy}", dt.Rows[0]["PublicViewDate"]) : "-";
            LabelDescription1.Text = dt.Rows[0]["Description"].ToString();
            LabelPublicationStatus.Text = GetLocalResourceObject((dt.Rows[0]["PublicationStatus"]).ToString ()).ToString ()  ;
            // The status resource is a format string: its first placeholder takes the localised
            // status and its second the base language name.
            LabelStatus11.Text = String.Format(GetLocalResourceObject("ProjectStatus.Language").ToString (),
                GetLocalResourceObject((dt.Rows[0]["Status"]).ToString ()).ToString (),
                BeldeRen.Language.GetName(BeldeRen.Project.GetBaseLanguageID(Convert.ToInt32(Request.QueryString["ProjectID"])))); 
            // The format "###,###.00" groups thousands and always prints two decimals. For example
            // 1234567.5 becomes "1,234,567.50", while 0.5 becomes ".50" because no integer digit
            // is forced.
            LabelEstimatedCost.Text = String.Format("{0:###,###.00}", dt.Rows[0]["EstimatedCost"]);
            LabelAwardedCost.Text = String.Format("{0:###,###.00}", dt.Rows[0]["AwardedCost"]);
            LabelUnitsOrdered.Text = dt.Rows[0]["UnitsOrdered"].ToString();
            LabelLastUpdated1.Text = String.Format("{0:dd MMM yyyy HH:mm:ss}", dt.Rows[0]["LastUpdated"]);
            // The project is loaded again for the current user to get the negotiation and contract
            // date strings.
            BeldeRen.Project oProject = new BeldeRen.Project(Convert.ToInt32(dt.Rows[0]["Project_ID"]),UserID);
            // The four post-award date rows are shown from Awarded approval onward and hidden
            // before it.
            if (oProject.ApprovalStatus >= ApprovalStatus.Awarded)
            {
                trCommercialDate.Visible = true;
                trContractDate.Visible = true;
                trEffContractDate.Visible = true;
                trTechDate.Visible = true;

                lblCommercialDate.Text = oProject.FinanceNegEndString;
                lblTechDate.Text = oProject.TechNegEndString;
                lblEffContractDate.Text = oProject.AwardedDateString;
                lblContractDate.Text = oProject.ContractPreperationEndString;
            }
            else
            {
                trCommercialDate.Visible = false;
                trContractDate.Visible = false;
                trEffContractDate.Visible = false;
                trTechDate.Visible = false;
            }
        }
        /// <summary>
        /// Binds the repeater to the project's additional languages. Each item is set up in
        /// RepeaterAdditionalLanguages_ItemDataBound.
        /// </summary>
        private void BindAdditionalLanguages()
        {
            BeldeRen.Languages oLanguages = new BeldeRen.Languages();
            oLanguages.LoadAdditionalSupportedLanguages(Convert.ToInt32(Request.QueryString["ProjectID"]));
            RepeaterAdditionalLanguages.DataSource = oLanguages;
            RepeaterAdditionalLanguages.DataBind();
        }
        /// <summary>
        /// Sets dock titles from resources and decides which docks and rows fit the project type,
        /// its parent link and the user type.
        /// </summary>
        protected void BindDocks(int iProjectID)
        {
            BeldeRen.User oUser = new BeldeRen.User(UserID, "");
            BeldeRen.Project Proj = new BeldeRen.Project(iProjectID,UserID);

            rdDescription.Title = GetStringFromResource("Description");
            rdProjectInfo.Title = GetStringFromResource("ProjectInfo");
            rdSubTenders.Title= GetStringFromResource("Subtenders");
            rdToDo.Title = GetStringFromResource("Todo");
            rdTools.Title = GetStringFromResource("Tools");
            rdEvaluationReports.Title = GetStringFromResource("EvaluationReports");
            rdDeliverablesMilstones.Title = GetStringFromResource("DeliveryMileStone");
            rdDocuments.Title = GetStringFromResource("Documents");
            rdUserAccess.Title  = GetStringFromResource("UserAccess");
            rdVendorAccess.Title  = GetStringFromResource("VendorAccess");
            rdOptons.Title = GetStringFromResource("Options");
            rdCost.Title = GetStringFromResource("Cost");

            // The department row follows the IntellectualProject product feature alone.
            RowDepartment.Visible = BeldeRen.Utils.Globals.isProductFeature(BeldeRen.Utils.ProductFeatures.IntellectualProject);

            // Templates and awarded projects never show subtenders, cost, options, KPI or
            // inspections.
            if (BeldeRen.Project.isTemplate(iProjectID) || BeldeRen.Project.GetStatus(iProjectID) == ProjectStatusType.Awarded)
            {
                rdSubTenders.Visible = false;
                rdCost.Visible = false;
                rdOptons.Visible = false;
                RowKPI.Visible = false;
                RowInspection.Visible = false;
            }
            else
            {
                if (BeldeRen.Utils.Globals.isProductFeature(ProductFeatures.Inspections))
                {
                  RowInspection.Visible = true;
                }
                else
                {
                  RowInspection.Visible = false;
                }
                // The subtender dock is shown only for a top-level project (ParentID 0) with the
                // UX feature on.
                if (BeldeRen.Project.GetParentID(iProjectID)  == 0)
                {
                    if (BeldeRen.Utils.Globals.isProductFeature(ProductFeatures.UX))
                    {
                        rdSubTenders.Visible = true;
                    }
                    else
                    {
                        rdSubTenders.Visible = false;
                    }
                }
                else
                {
                    rdSubTenders.Visible = false;
                }
                LabelSubTenderOf.Visible = false;
                HyperLinkSubTender.Visible = false;
                // A child project shows a link to its parent. The link navigates only when the
                // user has access to the parent; otherwise it is disabled.
                if (BeldeRen.Project.GetParentID(iProjectID) != 0)
                {
                    LabelSubTenderOf.Visible = true;
                    HyperLinkSubTender.Visible = true;
                    HyperLinkSubTender.Text = BeldeRen.Project.GetName(BeldeRen.Project.GetParentID(iProjectID));
                    if (BeldeRen.Project.HasAccess(UserID, BeldeRen.Project.GetParentID(iProjectID)))    
                        HyperLinkSubTender.NavigateUrl = String.Format("~/ShowProject.aspx?ProjectID={0}", BeldeRen.Project.GetParentID(iProjectID));
                    else
                        HyperLinkSubTender.Enabled = false;
                }
            }

           

            // Always hidden here; BindVendorDetail and the staff branch of BindData show it again
            // after award.
            rdDeliverablesMilstones.Visible = false;
            // Vendors see evaluation reports from TenderOpen onward, other users only after
            // WaitingForOpening. Both tests depend on the declared order of ApprovalStatus.
            if (oUser.isVendor)
            {
                if (Proj.ApprovalStatus >= ApprovalStatus.TenderOpen)
                {
                    rdEvaluationReports.Visible = true;
                }
                else
                {
                    rdEvaluationReports.Visible = false;
                }
            }
            else
            {
                if (Proj.ApprovalStatus > ApprovalStatus.WaitingForOpening)
                {
                    rdEvaluationReports.Visible = true;
                }
                else
                {
                    rdEvaluationReports.Visible = false;
                }
            }
        }
        /// <summary>
        /// Runs the binding steps in order. Each later step may switch on what BindActionButtons
        /// switched off, and templates end with HideMasterOptions.
        /// </summary>
        private void BindData(int iProjectID, DataTable dt, Boolean isMaster)
        {
            // Response.Redirect with only a URL ends the request by default, so nothing below runs
            // for an empty table.
            if (dt.Rows.Count == 0)
            {
                Response.Redirect("Default.aspx");
            }
            
            OptionSummary1.Initialize(iProjectID);

            // BindActionButtons must come before the vendor and staff branches, which rely on its
            // Enabled values and turn its hidden panels back on.
            BindActionButtons(iProjectID);
            BindFields(dt);
            BindDocks(iProjectID);

            BindAdditionalLanguages();

            // A user ID of 0 ends in a redirect to the login page, after the general binding above
            // has already run.
            if (UserID != 0)
            {
                LabelLoginToViewDocuments.Visible = false;

                BeldeRen.User oUser = new BeldeRen.User(UserID, "");
                BeldeRen.Project oProject = new BeldeRen.Project(iProjectID, "");


                // The make-available action is shown only while the project status is Open.
                LinkButtonMakeAvailable.Visible = oProject.Status == ProjectStatusType.Open;

                if (oProject.Status == ProjectStatusType.Active && oProject.ApprovalStatus == BeldeRen.ApprovalStatus.TenderOpen)
                {
                    DateTime dtClosing = BeldeRen.Project.GetCloseDate(iProjectID);
                    // The timer gets the number of milliseconds from a reference instant to the
                    // closing time. That instant is DateNull plus 1969 years and 7 hours, as
                    // ticks. For example, a closing time exactly one day after the reference
                    // instant yields "86400000".
                    CountDownTimer1.Initialize(GetLocalResourceObject("LabelWillClose").ToString() + " ", ((dtClosing.Ticks - DateNull.AddYears(1969).AddHours(7).Ticks) / TimeSpan.TicksPerMillisecond).ToString());
                }
                if (oUser.isVendor)
                {
                    BindVendorDetail(dt, iProjectID, oUser, oProject);
                }
                else
                {
                    // bBidsVisible decides whether the staff user sees the pricing panels. It is
                    // set from TenderOpen when pricing during bidding is allowed, and from Awarded
                    // when any of the three after-award comparison options is set.
                    Boolean bBidsVisible = false;
                    if (BeldeRen.Project.GetApprovalStatus(iProjectID) >= ApprovalStatus.TenderOpen)
                        if (Convert.ToBoolean(dt .Rows[0]["ShowPricingAndHistoryDuringBidding"].ToString ()))
                            bBidsVisible = Convert.ToBoolean(dt.Rows[0]["ShowPricingAndHistoryDuringBidding"].ToString());
                    if (BeldeRen.Project.GetApprovalStatus(iProjectID) >= ApprovalStatus.Awarded)
                    {
                        if ((Convert.ToBoolean(dt.Rows[0]["ShowPricingComparisonAndHistoryAfterAwarding"])) || (Convert.ToBoolean(dt.Rows[0]["ShowPricingComparisonAfterAwarding"])) || (Convert.ToBoolean(dt.Rows[0]["DisclosePricingComparisonAfterAwarding"])))
                        {
                            bBidsVisible = true;
                        }
                    }
                   

                    // Staff users who are not vendor users always see bids from TechApproved
                    // onward, whatever the project options.
                    if (BeldeRen.Project.GetApprovalStatus (oProject.ID ) >= ApprovalStatus.TechApproved && !BeldeRen.User.isVendorUser(UserID))
                    {
                        bBidsVisible = true;
                    }

                    lblSymbol.Text = oProject.CurrencySymbol;
                    lblActualCostSymbol.Text = oProject.CurrencySymbol;
                    // The first visit in a session stores "false", so the cost rows start hidden
                    // and the link offers to show them. Later visits follow the stored value.
                    if (Session["ProjectProperty"] == null)
                    {
                        Session["ProjectProperty"] = "false";
                        RowShowActualCost.Visible = false;
                        RowEstimatedCost.Visible = false;
                        RowExchangeRate.Visible = false;
                        RowAwardedTotalCost.Visible = false;
                        LinkButton1.Text = GetLocalResourceObject("LinkButton1Resource1.Text").ToString ();
                    }
                    else
                    {
                        if (!Convert.ToBoolean(Session["ProjectProperty"]))
                        {
                            RowShowActualCost.Visible = false;
                            RowEstimatedCost.Visible = false;
                            RowExchangeRate.Visible = false;
                            RowAwardedTotalCost.Visible = false;
                            LinkButton1.Text = GetLocalResourceObject("LinkButton1Resource1.Text").ToString();
                        }
                        else
                        {
                            // When costs are shown, the exchange rate and awarded total appear
                            // only from Awarded onward. The actual cost row stays hidden in every
                            // case.
                            bool bAwarded;
                            bAwarded = false;
                            if ((int)oProject.ApprovalStatus >= (int)ApprovalStatus.Awarded)
                            {
                                bAwarded = true;
                            }
                            RowShowActualCost.Visible = false;
                            RowEstimatedCost.Visible = true;
                            RowExchangeRate.Visible = bAwarded;
                            RowAwardedTotalCost.Visible = bAwarded;

                            LinkButton1.Text = GetLocalResourceObject("LabelHideCost").ToString();
                        }
                    }

                    PanelShowPricing.Visible = bBidsVisible;
                    PanelShowPricingComparison.Visible  = bBidsVisible ;
                    bool bEvaluationVisible = false;
                    // From TechApproved onward the evaluation, deliverables and response reports
                    // are shown; before it, all of them are hidden.
                    if ((int)oProject.ApprovalStatus >= (int)ApprovalStatus.TechApproved)
                    {

                       
                        PanelBidEvaluation.Visible = true;
                        if (!oUser.isVendor)
                        {
                            PanelNonComplianceDetail.Visible = true;
                            PanelScoreDetail.Visible = true;
                        }
                        PanelShowDeliverablesReport.Visible = true;
                        PanelShowResponseReport.Visible = true;
                        
                        bEvaluationVisible = true ; 
                    }
                    else
                    {
                        PanelShowDeliverablesReport.Visible = false;
                        PanelBidEvaluation.Visible = false;
                        PanelNonComplianceDetail.Visible = false;
                        PanelScoreDetail.Visible = false;
                        PanelShowResponseReport.Visible = false;
                    }
                    // The combined evaluation appears when either the bids or the evaluation
                    // panels are visible.
                    if (bBidsVisible ||  bEvaluationVisible)
                        PanelShowCombineEvaluation.Visible = true;
                    else
                        PanelShowCombineEvaluation.Visible = false;

                    // The executive summary follows bBidsVisible, and only when the
                    // ExecutiveReport feature is on.
                    if (Globals .isProductFeature (ProductFeatures.ExecutiveReport ))
                    {
                        PanelExecSummary.Visible = bBidsVisible ;
                    }
                    else
                    {
                        PanelExecSummary.Visible = false;
                    }

                    if (!oProject.isMaster )
                    {
                        PanelProjectProgressStatus.Visible = true;
                    }

                    // After award, staff see the deliverable panels and the awarded cost converted
                    // with the project's exchange rate.
                    if (BeldeRen.Project.GetApprovalStatus(iProjectID) >= ApprovalStatus.Awarded)
                    {

                        rdDeliverablesMilstones.Visible = true;

                        PanelDeliverablesList.Visible = true;

                        if (oProject.AwardedDate != DateTime.MinValue && oProject.AwardedDate != DateNull)
                        {
                            PanelDeliveryProgress.Visible = true;
                        }
                        
                        decimal ld_AwardedCost  =oProject.AwardedCost ;
                        decimal ld_ExchangeRate = oProject.ExchangeRate;
                        

                        // The total is the awarded cost divided by the exchange rate, and 0 when
                        // the rate is zero or less. Example: awarded 10,000 at rate 4 gives
                        // "2,500.00".
                        decimal ld_FinalCost = 0;
                        if (ld_ExchangeRate > 0)
                            ld_FinalCost = ld_AwardedCost / ld_ExchangeRate;

                        lblExchangeRate.Text = oProject.ExchangeRate.ToString("#,##0.00##");

                        // Currencies are sorted by name, and the first one marked default supplies
                        // the total's symbol. When the project already uses that currency, the
                        // rate is shown as 1.00 and the label is disabled. With no default
                        // currency, both labels keep their markup text.
                        CurrencyList cs = new CurrencyList();
                        cs.SortField = "Name";
                        cs.SortOrder = BeldeRen.SortOrder.Ascending ;
                        cs.Sort();
                        foreach (Currency c in cs)
                        {
                            if (c.IsDefault)
                            {
                                lblAwardedCostSymbol.Text = c.Symbol;
                                lblAwardedTotalCost.Text = ld_FinalCost.ToString("#,##0.00");

                                if (c.ID == oProject.CurrencyID)
                                {
                                    oProject.ExchangeRate  = Convert.ToDecimal(1.0);
                                    lblExchangeRate.Text = "1.00";
                                    lblExchangeRate.Enabled = false;
                                }
                                break;
                            }
                        }
                    }

                    // Templates take delete rights from the defer/cancel function and copy rights
                    // from the Templates group. Projects keep the rights set in BindActionButtons.
                    if (oProject.isMaster)
                    {
                        LinkButtonDeleteProject.Enabled = BeldeRen.RoleManager.IsEnable(UserID, oProject.ID, Function.DeferOrCancelTender, Permisson.Read);
                        LinkButtonCopyProject.Enabled = BeldeRen.GroupManager.IsEnable(UserID, (int)BeldeRen.Function.Templates, 2);
                    }
                    else
                    {
                        // An awarded project whose status is still before Published offers
                        // Completed, and only when it is top-level. The confirmation script is
                        // attached only when the button is enabled.
                        if (oProject.ApprovalStatus == ApprovalStatus.Awarded && oProject.Status < ProjectStatusType.Published)
                        {
                            CellLinkButtonSetCompletedStatus.Visible = System.Convert.ToBoolean(oProject.ParentID == 0);
                            if (LinkButtonSetCompletedStatus.Enabled)
                                LinkButtonSetCompletedStatus.Attributes.Add("onclick", "return ConfirmSetProjectCompletedStatus()");
                        }
                        else
                        {
                            // Before award, with status before Published, defer is offered only
                            // for top-level projects, while cancel is offered for every project.
                            if (oProject.ApprovalStatus < ApprovalStatus.Awarded && oProject.Status < ProjectStatusType.Published)
                            {
                                CellLinkButtonDefer.Visible = System.Convert.ToBoolean(oProject.ParentID == 0);
                                CellLinkButtonCancel.Visible = true;
                                if (LinkButtonDefer.Enabled)
                                    LinkButtonDefer.Attributes.Add("onclick", "return ConfirmSetProjectDeferredStatus()");
                                if (LinkButtonCancel.Enabled)
                                    LinkButtonCancel.Attributes.Add("onclick", "return ConfirmSetProjectCanceledStatus()");

                            }
                        }
                    }
                    PanelEditProject.Visible = true;

                    CellLinkButtonCopyProject.Visible = true;

                    // Delete is offered only before TenderOpen and only for top-level projects.
                    // Enabled and its confirmation script, which carries the project ID, are set
                    // separately below.
                    if (oProject.ApprovalStatus < ApprovalStatus.TenderOpen)
                    {
                        CellLinkButtonDeleteProject.Visible = System.Convert.ToBoolean(oProject.ParentID == 0);
                    }
                    if (LinkButtonDeleteProject.Enabled )
                        LinkButtonDeleteProject.Attributes.Add("onclick", String.Format("return ConfirmDeleteProject({0})", oProject.ID));
                    
                    if (LinkButtonCopyProject.Enabled)
                        LinkButtonCopyProject.Attributes.Add("onclick", "return ConfirmCopyProject()");
                    PanelVendorRoles.Visible = true;
                    // Paste appears whenever a document ID was stored by the grid's copy command,
                    // even one from another project.
                    if (Session["CopyDocumentID"] != null)
                    {
                        LinkButtonPasteDocument.Visible = true;
                    }
                    // Paste is allowed when the user has write rights on at least one document
                    // type. The loop stops at the first match.
                    BeldeRen.DocumentTypeList oDocumentTypes = new BeldeRen.DocumentTypeList();
                    bool bEditable = false;
                   foreach (BeldeRen.DocumentType oDocumentType in oDocumentTypes)
                    {
                        if (BeldeRen.RoleManager.IsEnable(UserID, oProject.ID, oDocumentType.ID, BeldeRen.Permisson.Write))
                        {
                            bEditable = true;
                            break;
                        }
                    }
                    // && binds tighter than ||: paste is enabled either before DocumentApproved
                    // with TAStatus Closed, or at any stage from TechApproved onward.
                    if (oProject.ApprovalStatus < (ApprovalStatus.DocumentApproved) && oProject.TAStatus == BeldeRen.status.Closed || oProject.ApprovalStatus >= ApprovalStatus.TechApproved)
                    {
                        LinkButtonPasteDocument.Enabled = bEditable;
                    }
                    else
                    {
                        LinkButtonPasteDocument.Enabled = false;
                    }

                    rdDocuments.Visible = true;

                    rdUserAccess.Visible = true;

                    LabelVendorAccessDetail.Visible = false ;

                    // The user-role and vendor-role controls are initialised only for staff users;
                    // vendors never reach this branch.
                    ProjectUserRole1.Initialize(UserID, iProjectID);
                    ProjectVendorRole1.Initialize(UserID, iProjectID, ModuleType.Tender);

                    if (rdDocuments.Visible)
                    {
                        DocumentGrid1.Initialize(iProjectID, Convert.ToInt32(DropDownListEditLanguage.SelectedValue));
                    }
                
                }

                // Templates lose the tender-only rows. Projects instead hide RowStatus and show a
                // check icon for each option column that converts to true.
                if (oProject.isMaster)
                {
                    HideMasterOptions();
                }
                else
                {

                    RowStatus.Visible = false;


                    // Each icon is visible when its column converts to true, and always uses the
                    // theme's check image.
                    ImageShowPricingAndHistoryDuringBidding.Visible =
                        System.Convert.ToBoolean(dt.Rows[0]["ShowPricingAndHistoryDuringBidding"]);
                    ImageShowPricingAndHistoryDuringBidding.ImageUrl =
                        String.Format("~/App_Themes/{0}/img/icons/check.gif", Page.Theme);

                    ImageShowPricingComparisonAndHistoryAfterAwarding.Visible =
                        System.Convert.ToBoolean(dt.Rows[0]["ShowPricingComparisonAndHistoryAfterAwarding"]);
                    ImageShowPricingComparisonAndHistoryAfterAwarding.ImageUrl =
                        String.Format("~/App_Themes/{0}/img/icons/check.gif",Page.Theme);

                    ImageShowPricingComparisonAfterAwarding.Visible =
                        System.Convert.ToBoolean(dt.Rows[0]["ShowPricingComparisonAfterAwarding"]);
                    ImageShowPricingComparisonAfterAwarding.ImageUrl =
                        String.Format("~/App_Themes/{0}/img/icons/check.gif", Page.Theme);

                    ImageDiscloseFinalProjectCostAfterAwarding.Visible =
                        System.Convert.ToBoolean(dt.Rows[0]["DiscloseFinalProjectCostAfterAwarding"]);
                    ImageDiscloseFinalProjectCostAfterAwarding.ImageUrl =
                        String.Format("~/App_Themes/{0}/img/icons/check.gif", Page.Theme);

                    ImageDisclosePricingComparisonAfterAwarding.Visible =
                        System.Convert.ToBoolean(dt.Rows[0]["DisclosePricingComparisonAfterAwarding"]);
                    ImageDisclosePricingComparisonAfterAwarding.ImageUrl =
                        String.Format("~/App_Themes/{0}/img/icons/check.gif", Page.Theme);

                    ImageDiscloseNamesOfAllBiddingVendorsAfterAwarding.Visible =
                        System.Convert.ToBoolean(dt.Rows[0]["DiscloseNamesOfAllBiddingVendorsAfterAwarding"]);
                    ImageDiscloseNamesOfAllBiddingVendorsAfterAwarding.ImageUrl =
                        String.Format("~/App_Themes/{0}/img/icons/check.gif", Page.Theme);

                    ImageDiscloseNameOfAwardedVendor.Visible =
                        System.Convert.ToBoolean(dt.Rows[0]["DiscloseNameOfAwardedVendor"]);
                    ImageDiscloseNameOfAwardedVendor.ImageUrl =
                        String.Format("~/App_Themes/{0}/img/icons/check.gif", Page.Theme);

                    ImageTeamApproval.Visible =
                        System.Convert.ToBoolean(dt.Rows[0]["TeamApproval"]);
                    ImageTeamApproval.ImageUrl =
                        String.Format("~/App_Themes/{0}/img/icons/check.gif", Page.Theme);

                    ImagePurchasingApproval.Visible =
                        System.Convert.ToBoolean(dt.Rows[0]["PurchasingApproval"]);
                    ImagePurchasingApproval.ImageUrl =
                        String.Format("~/App_Themes/{0}/img/icons/check.gif", Page.Theme);

                    ImageAFEApproval.Visible =
                        System.Convert.ToBoolean(dt.Rows[0]["AFEApproval"]);
                    ImageAFEApproval.ImageUrl =
                        String.Format("~/App_Themes/{0}/img/icons/check.gif", Page.Theme);

                    ImageOpeningApproval.Visible =
                        System.Convert.ToBoolean(dt.Rows[0]["OpeningApproval"]);
                    ImageOpeningApproval.ImageUrl =
                        String.Format("~/App_Themes/{0}/img/icons/check.gif", Page.Theme);

                    ImageAwardApproval.Visible =
                        System.Convert.ToBoolean(dt.Rows[0]["AwardApproval"]);
                    ImageAwardApproval.ImageUrl =
                        String.Format("~/App_Themes/{0}/img/icons/check.gif", Page.Theme);
                }
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }
        /// <summary>
        /// Templates and tenders are loaded by different provider calls and land in different
        /// tables. The template flag passed on to BindData is not used there.
        /// </summary>
        protected void LoadTenderList(BeldeRen.DataProvider.Provider dp, int iProjectID)
        {
            if (BeldeRen.Project.isTemplate(iProjectID))
            {
                dp.LoadTemplate(iProjectID, UserID);
                BindData(iProjectID, dp.Data.Templates, true);
            }
            else
            {
                dp.LoadTender(iProjectID, UserID);
                BindData(iProjectID, dp.Data.Tenders, false);
            }
        }
        protected void RadGridDocumentList_DeleteCommand(object source, GridCommandEventArgs e)
        {
        }
        protected void RadGridDocumentList_CopyCommand(object source, GridCommandEventArgs e)
        {
            // The document ID is read from the third cell of the clicked grid row and kept in the
            // session until a paste uses it. The reload then shows the paste link.
            string sDocumentID = ((TableRow)e.Item).Cells[2].Text;

            Session["CopyDocumentID"] = sDocumentID;
            Response.Redirect(Request.RawUrl);
        }
        protected void LinkButtonAddDocument_Click(Object sender, EventArgs e)
        {
            // The session ID is passed as the Key parameter of the edit page, together with this
            // project's ID.
            Response.Redirect(String.Format("EditDocument.aspx?Key={0}&Action=add&ProjectID={1}", Session.SessionID, Request.QueryString["ProjectID"]));
        }
        protected void HideShowCost_Click(Object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Copies the document stored by the copy command into this project, then clears the stored
        /// ID. The page reloads in every case, even when nothing was stored.
        /// </summary>
        protected void LinkButtonPasteDocument_Click(Object sender, EventArgs e)
        {
            if (Session["CopyDocumentID"] != null)
            {

                BeldeRen.CopyType oCopyType = CopyType.Both;
                BeldeRen.Document oCopyDocument = new BeldeRen.Document(Convert.ToInt32(Session["CopyDocumentID"]), UserID);

               
                
                    // Pasting into a template picks template-to-template or project-to-template by
                    // the source document's project. Any other paste uses CopyType.Both.
                    if (BeldeRen.Project.isTemplate(Convert.ToInt32(Request.QueryString["ProjectID"])))
                    {
                        if (BeldeRen.Project.isTemplate(oCopyDocument.ProjectID))
                        {
                            oCopyType = CopyType.TemplateToTemplateDocument;
                        }
                        else
                        {
                            oCopyType = CopyType.ProjectToTemplate;
                        }
                    }
                    BeldeRen.Document oNewDocument = oCopyDocument.Copy(Convert.ToInt32(Request.QueryString["ProjectID"]), oCopyType);
                    // The new name comes from the local "copy of" format with the source name as
                    // its only argument.
                    oNewDocument.Name = String.Format(GetLocalResourceObject("LabelCopyOf").ToString() , oCopyDocument.Name);


                Session["CopyDocumentID"] = null;
            }
            Response.Redirect(Request.RawUrl);
        }
        /// <summary>
        /// Tries to set the project Active. On success the page reloads. On failure a startup alert
        /// is registered and the page stays as it is.
        /// </summary>
        protected void LinkButtonMakeAvailable_OnClick( Object sender,  EventArgs e)
        {
            BeldeRen.Project oProject = new BeldeRen.Project(Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
            if (!oProject.StatusManager.SetStatus(BeldeRen.ProjectStatusType.Active))
            {
                // The localised text, with single quotes escaped, is used as the format string. A
                // {0} placeholder in it is replaced by StatusManager.StatusMessage.
                Page.ClientScript.RegisterStartupScript(GetType(), "Err", String.Format("alert('" + GetLocalResourceObject("LabelNotAvailable").ToString().Replace("'", "\\'") + "');", oProject.StatusManager.StatusMessage), true);
            }
            else
            {
                Response.Redirect(Request.RawUrl);
            }
        }
        #region EventHandlers

        // Handle the DockPositionChanged event to save the current layout
        protected void RadDocks_DockPositionChanged(object sender, DockPositionChangedEventArgs e)
        {
            CurrentDockStates = RadDockLayout1.GetRegisteredDocksState();
        }
        #endregion EventHandlers
        /// <summary>
        /// Flips the cost rows. Convert.ToBoolean on a missing session value gives false, so the
        /// first click shows the costs. The visibility rules match the ones BindData applies on
        /// reload.
        /// </summary>
        protected void LinkButton1_OnClick(Object sender, EventArgs e)
        {
            BeldeRen.Project oProject = new BeldeRen.Project(Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
            
            

            if (!Convert.ToBoolean(Session["ProjectProperty"]))
            {
                Session["ProjectProperty"] = "true";
                bool bAwarded;
                bAwarded = false;
                if ((int)oProject.ApprovalStatus >= (int)ApprovalStatus.Awarded)
                {
                    bAwarded = true;
                }
                RowShowActualCost.Visible = false;
                RowEstimatedCost.Visible = true;
                RowExchangeRate.Visible = bAwarded;
                RowAwardedTotalCost.Visible = bAwarded;

                LinkButton1.Text = GetLocalResourceObject("LabelHideCost").ToString();
                        
            }
            else
            {
                Session["ProjectProperty"] = "false";
                RowShowActualCost.Visible = false;
                RowEstimatedCost.Visible = false;
                RowExchangeRate.Visible = false;
                RowAwardedTotalCost.Visible = false;
                LinkButton1.Text = GetLocalResourceObject("LinkButton1Resource1.Text").ToString ();
            }
        }
        /// <summary>
        /// Copies a template as a template and a project as a project, names the copy from the
        /// local format, and opens it in the editor. For a project copy, the user's own unit is
        /// first added to the new project's unit links.
        /// </summary>
        protected void LinkButtonCopyProject_Click(Object sender, EventArgs e)
        {
            BeldeRen.Project oProject = new BeldeRen.Project(Convert.ToInt32(Request.QueryString["ProjectID"]),UserID );
            BeldeRen.Project oNewProject = oProject.Copy((oProject.isMaster) ? BeldeRen.CopyType.TemplateToTemplate : BeldeRen.CopyType.ProjectToProject);
            oNewProject.Name = String.Format(GetLocalResourceObject("LabelCopyOf").ToString() , oProject.Name);
            if (!oProject.isMaster)
            {
                BeldeRen.UnitProjectLinkList oLinks = new BeldeRen.UnitProjectLinkList(UserID, oNewProject.ID, true);
                oLinks.Add (Convert.ToInt32(BeldeRen.User.GetUnitID(UserID)));
            }
            Response.Redirect(String.Format("EditProject.aspx?ProjectID={0}&Copy=true", oNewProject.ID));
        }
        /// <summary>
        /// Sets the status to Completed and reloads without checking the return value.
        /// </summary>
        protected void LinkButtonSetCompletedStatus_Click(Object sender, EventArgs e)
        {
            BeldeRen.Project oProject = new BeldeRen.Project(Convert.ToInt32(Request.QueryString["ProjectID"]),UserID);
            oProject.StatusManager.SetStatus(BeldeRen.ProjectStatusType.Completed );
            Response.Redirect(Request.RawUrl);
        }
        /// <summary>
        /// For an awarded project, returns the ID of the project it came from; for any other
        /// status, returns the ID unchanged.
        /// </summary>
        private int GetProjectID(int iID)
        {
            if (BeldeRen.Project.GetStatus(iID) == ProjectStatusType.Awarded)
            {
                return BeldeRen.Project.GetOriginalProjectID(iID);
            }
            else
            {
                return iID;
            }
        }
        protected void LinkButtonEditProject_Click(Object sender, EventArgs e)
        {
            // Opens the editor for the current project ID exactly as it appears in the query
            // string.
            Response.Redirect(String.Format("EditProject.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
        }
        protected void LinkButtonExecSummary_Click(Object sender, EventArgs e)
        {
            // Query parameter names vary in case between targets; ASP.NET query string lookups
            // ignore case.
            Response.Redirect(String.Format("ShowExecSummaryTable.aspx?projectID={0}", Request.QueryString["ProjectID"]));
        }
        protected void LinkButtonTimeline_Click(Object sender, EventArgs e)
        {
            Response.Redirect(String.Format("ShowTimeline.aspx?projectID={0}", Request.QueryString["ProjectID"]));
        }
        protected void LinkButtonProjectProgressStatus_Click(Object sender, EventArgs e)
        {
            Response.Redirect(String.Format("ShowProjectProgressStatus.aspx?projectID={0}", Request.QueryString["ProjectID"]));
        }
        protected void LinkButtonShowPricing_Click(Object sender, EventArgs e)
        {
            // Pricing documents open for both vendors and staff; PanelShowPricing decides who sees
            // the link.
            Response.Redirect(String.Format("ShowPricingDocuments.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
        }
        protected void LinkButtonDeliverablesList_Click(Object sender, EventArgs e)
        {
            Response.Redirect(String.Format("ShowDeliverablesList.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
        }
        protected void LinkButtonDeliveryProgress_Click(Object sender, EventArgs e)
        {
            // The delivery progress page receives the project ID under a lower-case parameter
            // name.
            Response.Redirect(String.Format("DeliveryProgress.aspx?projectid={0}", Request.QueryString["ProjectID"]));
        }
        protected void LinkButtonReminder_Click(Object sender, EventArgs e)
        {
            Response.Redirect(String.Format("ShowReminder.aspx?projectID={0}", Request.QueryString["ProjectID"]));
        }
        protected void LinkButtonAttachmentList_Click(Object sender, EventArgs e)
        {
            Response.Redirect(String.Format("ShowAttachmentsList.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
        }
        protected void LinkButtonCorrespondenceList_Click(Object sender, EventArgs e)
        {
            Response.Redirect(String.Format("ShowCorrespondence.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
        }
        /// <summary>
        /// Vendor users get their own bid report; everyone else gets the evaluation page.
        /// </summary>
        protected void LinkButtonBidEvaluation_Click(Object sender, EventArgs e)
        {
            if (BeldeRen.User.isVendorUser(UserID))
            {
                Response.Redirect(String.Format("ShowVendorBidReport.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
            }
            else
            {
                Response.Redirect(String.Format("ShowVendorBidEvaluation.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
            }
        }
         protected void LinkButtonInspections_Click(Object sender, EventArgs e)
        {
            Response.Redirect(String.Format("InspectionManager.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
        }
        protected void LinkButtonCompare_Click(Object sender, EventArgs e)
        {
            Response.Redirect(String.Format("ProjectComparison.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
        }
        /// <summary>
        /// Adds the vendor role for this user on this project. When a link is created, it is
        /// updated with the user, the time and a start date equal to the publication start; its end
        /// date is DateTime.MinValue. A script then alerts and reloads the page, with the URL
        /// encoded for JavaScript.
        /// </summary>
        protected void LinkButtonRegisterVendor_Click(Object sender, EventArgs e)
        {

            BeldeRen.UserProjectRoleLinkList oUserProjectRoleLinks = new BeldeRen.UserProjectRoleLinkList(UserID);

            oUserProjectRoleLinks.LoadByUser(UserID, Convert.ToInt32(Request.QueryString["ProjectID"]));
            BeldeRen.UserProjectRoleLink oNewUserProjectRoleLink = oUserProjectRoleLinks.Add(UserID, (int)BeldeRen.RoleID.VENDOR);
            BeldeRen.Project oProject = new BeldeRen.Project(Convert.ToInt32(Request.QueryString["ProjectID"]), "");
            if (oNewUserProjectRoleLink != null)
            {
                oNewUserProjectRoleLink.Copy();
                oNewUserProjectRoleLink.UpdateUserID = UserID;
                oNewUserProjectRoleLink.UpdateTime = Globals.TimeZoneOffSet;
                oNewUserProjectRoleLink.StartDate = oProject.Publication_from;
                oNewUserProjectRoleLink.EndDate = DateTime.MinValue;
            }
            RegisterJavaScript(String.Format("alert('{0}'); window.location.href='{1}';" ,GetLocalResourceObject("AlertMSG.Registered").ToString().Replace ("'","\\'"), System.Web.HttpUtility.JavaScriptStringEncode(Page .Request.RawUrl)));
        }
        /// <summary>
        /// Removes the project from the user's full project list. On success only the deleted panel
        /// is shown. When Remove throws, an alert is registered, bDeleted stays false, and the page
        /// binds the project again so its controls are filled on this postback.
        /// </summary>
        protected void LinkButtonDeleteProject_Click(Object sender, EventArgs e)
        {
            BeldeRen.Projects oList = new Projects(UserID);
            oList.LoadAll();
            bool bDeleted = false;
            try
            {
                bDeleted = oList.Remove(Convert.ToInt32(Request.QueryString["ProjectID"]));
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "CouldNotDelete", String.Format("alert('{0}');", GetLocalResourceObject("AlertMSG.CouldNotDelete").ToString().Replace ("'","\\'")), true);
            }
            if (bDeleted)
            {
                PanelDelete.Visible = true;
                PaneMain.Visible = false;
            }
            else
            {
                BeldeRen.DataProvider.Provider provider = new BeldeRen.DataProvider.Provider();
                LoadTenderList(provider, Convert.ToInt32(Request.QueryString["ProjectID"]));
            }
        }
        /// <summary>
        /// Sets Deferred and reloads without checking the return value.
        /// </summary>
        protected void LinkButtonDefer_Click( Object sender,  EventArgs e)
        {
            BeldeRen.Project oProject = new BeldeRen.Project(Convert.ToInt32(Request.QueryString["ProjectID"]),UserID);
            oProject.StatusManager.SetStatus(BeldeRen.ProjectStatusType.Deferred);
            Response.Redirect(Request.RawUrl);
        }
        /// <summary>
        /// Sets Canceled, then sets ParentID to 0 on the loaded project, before reloading.
        /// </summary>
        protected void LinkButtonCancel_Click(Object sender,EventArgs e)
        {
            BeldeRen.Project oProject = new BeldeRen.Project(Convert.ToInt32(Request.QueryString["ProjectID"]),UserID);
            oProject.StatusManager.SetStatus(BeldeRen.ProjectStatusType.Canceled );
            oProject.ParentID = 0;
            Response.Redirect(Request.RawUrl);
        }
        /// <summary>
        /// Stores the chosen language and reloads, so that Page_Load restores it into the list and
        /// binds with it.
        /// </summary>
        protected void DropDownListEditLanguage_SelectedIndexChanged(Object sender, EventArgs e)
        {
            Session["EditLanguage"] = DropDownListEditLanguage.SelectedValue;
            Response.Redirect(Request.RawUrl);
        }
        /// <summary>
        /// Each repeater item's language support control is initialised with this project and the
        /// item's language ID.
        /// </summary>
        protected void RepeaterAdditionalLanguages_ItemDataBound(Object sender, RepeaterItemEventArgs e)
        {
            ((NormeLin.Controls.LanguageSupport)e.Item.FindControl("LanguageSupport1")).Initialize(Convert.ToInt32(Request.QueryString["ProjectID"]), ((Language)e.Item.DataItem).ID);
        }

        /// <summary>
        /// MoveUp maps to direction 1 and MoveDown to 0; other command names are ignored.
        /// </summary>
        protected void RadGridDocumentList_ItemCommand(object source, GridCommandEventArgs e)
        {
            switch (e.CommandName)
            {
                case "MoveUp":
                    MoveDocument(1, e.CommandArgument.ToString());
                    break;
                case "MoveDown":
                    MoveDocument(0, e.CommandArgument.ToString());
                    break;
            }
        }
        /// <summary>
        /// The argument is "projectID|documentID", for example "42|7". A missing part throws on
        /// indexing and a non-numeric part throws on conversion. After the move the grid is
        /// re-initialised with the current language.
        /// </summary>
        private void MoveDocument(int iDirection, string strCommandArgument)
        {
            string[] parts = strCommandArgument.Split(new Char[] { '|' });
            int iProjectID = Convert.ToInt32(parts[0]);
            int iDocumentID = Convert.ToInt32(parts[1]);

            BeldeRen.Documents oDocuments = new BeldeRen.Documents(iProjectID, UserID, true);
            switch (iDirection)
            {
                case 1:
                    oDocuments.OrderUp(iDocumentID);
                    break;
                case 0:
                    oDocuments.OrderDown(iDocumentID);
                    break;
            }
            BindDocumentList(iProjectID);
        }
        protected void LinkButtonShowResponseReport_Click(Object sender, EventArgs e)
        {
            // ShowEvaluationCombine serves several reports by ReportType: 1 pricing comparison, 2
            // response, 3 combined, 4 non-compliance.
            Response.Redirect(String.Format("ShowEvaluationCombine.aspx?ProjectID={0}&ReportType=2", Request.QueryString["ProjectID"]));
        }
        protected void LinkButtonShowDeliverablesReport_Click(Object sender, EventArgs e)
        {
            // Opens the deliverables report for the same project.
            Response.Redirect(String.Format("ShowDeliverablesReport.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
        }
        protected void LinkButtonShowCombineEvaluation_Click(Object sender, EventArgs e)
        {
            Response.Redirect(String.Format("ShowEvaluationCombine.aspx?ProjectID={0}&ReportType=3", Request.QueryString["ProjectID"]));
        }
        /// <summary>
        /// Builds the document list for this project in the selected edit language whenever the
        /// grid asks for data.
        /// </summary>
        protected void RadGridDocumentList_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            int iProjectID = Convert.ToInt32(Request.QueryString["ProjectID"]);
            Documents oDocuments = new Documents(iProjectID , UserID, true);
            oDocuments.LanguageContextID = Convert.ToInt32(DropDownListEditLanguage.SelectedValue);
        }
        // Handle the btnSaveState.Click event to save the dock layout on postback
        protected void btnSaveState_Click(object sender, System.EventArgs e)
        {
            CurrentDockStates = RadDockLayout1.GetRegisteredDocksState();
        }

        protected void LinkButtonShowPricingComparison_Click(Object sender, EventArgs e)
        {
            // ReportType 1 is the pricing comparison view of the same page.
            Response.Redirect(String.Format("ShowEvaluationCombine.aspx?ProjectID={0}&ReportType=1", Request.QueryString["ProjectID"]));
        }

        protected void LinkButtonNonComplianceDetail_Click(Object sender, EventArgs e)
        {
            // ReportType 4 is the non-compliance detail.
            Response.Redirect(String.Format("ShowEvaluationCombine.aspx?ProjectID={0}&ReportType=4", Request.QueryString["ProjectID"]));
        }

        protected void LinkButtonScoreDetail_Click(Object sender, EventArgs e)
        {
            // The score detail page takes the project ID by concatenation rather than by a format
            // string.
            Response.Redirect("ShowScoreDetailPage.aspx?ProjectID=" + Request.QueryString["ProjectID"]);
        }
    }

}
