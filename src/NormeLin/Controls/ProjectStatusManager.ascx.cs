/*
 * Renders a tender project's workflow as a table of open tasks and completed tasks, and runs the
 * action behind each task button. Page_Load decides per user whether to show the vendor view, the
 * internal view or nothing. For internal users, Initialize loads one Project and passes it to a
 * series of Bind methods; each of these turns rows and buttons on or off from the project's
 * ApprovalStatus, Status, option flags and approval process states. Click handlers call the
 * project's StatusManager, often after re-checking the user's password, and then redirect back to
 * ShowProject.aspx or rerun Initialize. Every handler reads the project id again from the
 * ProjectID query string rather than from stored state.
 */
namespace NormeLin.Controls
{
    using System;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Telerik.Web.UI;
    using BeldeRen;
    using BeldeRen.Utils;

    /// <summary>
    /// The control holds no state of its own beyond control properties, so every handler rebuilds
    /// the Project and its lists from the database using UserID and the ProjectID query value.
    /// Comparisons such as "ApprovalStatus &gt;= Underway" or "Status &lt; InProgress" depend on
    /// the enum values being declared in workflow order.
    /// </summary>
    public class ProjectStatusManager : BaseUserControl
    {
        protected RadCodeBlock RadCodeBlock1;
        protected RadAjaxPanel RadAjaxPanel1;
        /// <summary>
        /// Container for the internal users' task table; Page_Load hides it first and shows it only
        /// for a non-vendor user when a ProjectID is present.
        /// </summary>
        protected Panel PanelProjectStatus;
        protected SharedControls.HelpControl HelpControl1;
        /// <summary>
        /// Header row for the open tasks; Initialize hides it and RowCompletedTasks together when
        /// the project is a master.
        /// </summary>
        protected HtmlTableRow RowOpenTasks;
        protected Label Label1;
        protected HtmlTableRow RowTenderPreparation;
        protected Label Label2;
        /// <summary>
        /// Receives Label controls created at run time, one for each failing document.
        /// BindPublicationApproval and BindPublishTender both clear it before adding labels, and
        /// Initialize runs BindPublishTender second.
        /// </summary>
        protected PlaceHolder PlaceHolder1;
        protected SharedControls.HelpControl HelpControl2;
        protected HtmlTableRow RowPublicationDates;
        protected Label LabelSetPublicationDates;
        protected LinkButton btnSetDates;
        protected SharedControls.HelpControl HelpControl3;
        protected HtmlTableRow RowAssignInternalUsers;
        protected Label LabelAssignInternalUsers;
        protected Label LabelOutstandingInternalUserRoles;
        protected LinkButton LinkButtonConfigureTA;
        protected LinkButton LinkButtonAssignPurchasingApprovers;
        protected LinkButton LinkButtonAssignAFEApprovers;
        protected LinkButton LinkButtonAssignBidOpeningApprovers;
        protected SharedControls.HelpControl HelpControl4;
        protected HtmlTableRow RowAssignVendorUsers;
        protected Label LabelAssignVendorUsers;
        protected SharedControls.HelpControl HelpControl5;
        protected HtmlTableRow RowFinancialApproval;
        protected Label LabelFinancialApproval;
        protected Label LabelFinancialApprovalInProcess;
        protected LinkButton LinkButtonStartFinancialApproval;
        protected LinkButton LinkButtonApproveFinance;
        protected SharedControls.HelpControl HelpControl6;
        protected HtmlTableRow RowPublicationApproval;
        protected Label LabelPublicationApproval;
        protected Label LabelPublicationApprovalInProcess;
        protected LinkButton LinkButtonStartPublicationApproval;
        protected LinkButton LinkButtonApprovePublication;
        protected SharedControls.HelpControl HelpControl7;
        protected HtmlTableRow RowSendVendorInvitations;
        protected Label LabelSendVendorInvitations;
        protected Label LabelSendVendorInvitationsLinked;
        protected LinkButton LinkButtonSendInvitationsToVendor;
        protected SharedControls.HelpControl HelpControl8;
        protected HtmlTableRow RowPublishTender;
        protected Label LabelPublishTender;
        protected Label LabelLinkedPublicationInfo;
        protected LinkButton LinkButtonPublishTender;
        /// <summary>
        /// Password step for publishing; LinkButtonPublishTender_Click shows it only after every
        /// document passes validation.
        /// </summary>
        protected Panel PanelEnterPublishPassword;
        protected Label LabelPublicationPassword;
        /// <summary>
        /// Page_Load wires the Enter key in this box to LinkButtonPublishTenderConfirm through the
        /// page script LinkButtonActionClicking.
        /// </summary>
        protected TextBox TextBoxPublisTenderPassword;
        protected LinkButton LinkButtonPublishTenderConfirm;
        protected LinkButton LinkButtonPublishPasswordCancel;
        protected SharedControls.HelpControl HelpControl9;
        protected HtmlTableRow RowOpenBids;
        protected Label LabelOpenBids;
        protected Label LabelBidOpeningInfo;
        protected LinkButton LinkButtonOpenBids;
        protected Panel PanelOpenBidsPassword;
        protected Label LabelOpenBidsPasswordHeading;
        protected TextBox TextBoxOpenBidsPassword;
        protected LinkButton LinkButtonOpenBidsPassword;
        protected LinkButton LinkButtonOpenBidsCancel;
        protected SharedControls.HelpControl HelpControl10;
        protected HtmlTableRow RowObtainBidOpeningApproval;
        protected Label LabelObtainBidOpeningApproval;
        protected Label LabelBidOpeningApprovalInProcess;
        protected LinkButton LinkButtonApproveBidOpening;
        protected SharedControls.HelpControl HelpControl11;
        protected HtmlTableRow RowEvaluateAndShortlist;
        protected Label LabelEvaluateAndShortlist;
        protected LinkButton LinkButtonEndTechNegotiations;
        protected LinkButton LinkButtonEndFinNegotiations;
        protected LinkButton LinkButtonShortListVendor;
        protected SharedControls.HelpControl HelpControl12;
        protected HtmlTableRow RowVendorShortlist;
        protected Label LabelShortlistVendorInfo;
        /// <summary>
        /// Shortlist grid, filled by BindVendorShortlist; dgVendorShortlist_ItemDataBound sets each
        /// row's checkbox from the stored submission status.
        /// </summary>
        protected RadGrid dgVendorShortlist;
        protected LinkButton LinkButtonCloseShortlist;
        protected HtmlTableRow RowAwardApproval;
        protected Label LabelAwardApproval;
        protected Label LabelAwardApprovalInProcess;
        protected LinkButton LinkButtonApproveAwarding;
        protected SharedControls.HelpControl HelpControl13;
        protected HtmlTableRow RowSelectWinningBid;
        protected Label LabelSelectWinningBid;
        protected LinkButton LinkButtonSelectWinningBid;
        protected SharedControls.HelpControl HelpControl14;
        protected HtmlTableRow RowSelectWinningBidVendorList;
        protected Label LabelSelectWinningBidInfo;
        /// <summary>
        /// Shortlisted vendors, with a placeholder item at index 0 whose value is "0". The confirm
        /// handlers test SelectedIndex &gt; 0 or value != 0 to reject that item.
        /// </summary>
        protected DropDownList DropDownListSelectWinningBid;
        /// <summary>
        /// Sub tenders that the chosen vendor takes part in; each row has a CkBAward checkbox and
        /// carries the sub tender's ID as its data key.
        /// </summary>
        protected RadGrid RGSubTenders;
        /// <summary>
        /// Second step of choosing a winner: LinkButtonSelectBidConfirm_Click shows it and
        /// LinkButton3_Click hides it. It holds the TextBox1 password box and btnWinningBidConfirm.
        /// </summary>
        protected Panel Panel4;
        protected Label Label6;
        protected TextBox TextBox1;
        protected LinkButton btnWinningBidConfirm;
        protected LinkButton LinkButton3;
        protected LinkButton LinkButtonSelectBidConfirm;
        protected LinkButton LinkButtonSelectWinningBidCancel;
        protected HtmlTableRow RowSetContractPreparationEndDate;
        /// <summary>
        /// Date picker for the contract preparation end date;
        /// LinkButtonSetContractPreparationEndDate_Click reads it.
        /// </summary>
        protected RadDatePicker RadDatePickerContractPreparationEnd;
        protected LinkButton LinkButtonSetContractPreparationEndDate;
        protected SharedControls.HelpControl HelpControl15;
        protected HtmlTableRow RowSetContractDate;
        /// <summary>
        /// Date picker for the contract award date; LinkButtonSetContractAwardDate_Click reads it
        /// and moves the project reminders relative to it.
        /// </summary>
        protected RadDatePicker RadDatePicker1;
        protected LinkButton LinkButtonSetContractAwardDate;
        protected SharedControls.HelpControl HelpControl16;
        protected HtmlTableRow RowSupplementaryApproval;
        protected Label LabelSupplementaryApproval;
        protected LinkButton LinkButtonSupplementaryApprovalIn;
        protected LinkButton LinkButtonSupplementaryApprovalOut;
        protected Label LabelSupplementaryApprovalInProgress;
        protected LinkButton LinkButtonObtainSupplementaryAFEApproval;
        protected SharedControls.HelpControl HelpControl17;
        protected HtmlTableRow RowSendMail;
        protected LinkButton btnMailUnsuccessBidder;
        protected Panel PanelUnsuccessList;
        /// <summary>
        /// List of unsuccessful bidders; btnMailUnsuccessBidder_Click initializes it each time
        /// PanelUnsuccessList is opened.
        /// </summary>
        protected SharedControls.UnsuccessUserList UnsuccessUserList1;
        protected SharedControls.HelpControl HelpControl18;
        protected HtmlTableRow RowRecoverTender;
        protected HtmlTableCell Th2;
        protected HtmlTableCell Td1;
        protected Label LabelRecoverTender;
        protected LinkButton LinkButtonRecoverTender;
        protected Panel PanelRecoverTender;
        protected Label LabelRecoverTenderPassword;
        protected TextBox TextBoxRecoverTenderPassword;
        protected LinkButton LinkButtonRecoverTenderConfirm;
        protected LinkButton LinkButtonRecoverTenderCancel;
        protected SharedControls.HelpControl HelpControl19;
        protected HtmlTableRow RowCompletedTasks;
        protected HtmlTableCell Th1;
        protected Label LabelCompletedTasks;
        protected HtmlTableCell Td2;
        protected HtmlTableRow RowTenderPreparationCompleted;
        protected HtmlTableCell Td3;
        protected Label LabelTenderPreparation;
        protected HtmlTableCell Td4;
        protected LinkButton LinkButtonReturnToPreparationPhase;
        /// <summary>
        /// Password step for returning to tender preparation;
        /// LinkButtonReturnToPreparationPhase_Click shows it and LinkButton1_Click hides it.
        /// </summary>
        protected Panel PanelRestartPreparationPassword;
        protected Label LabelConfirmTenderPreparationPassword;
        protected TextBox TextBoxConfirmTenderPreparationPassword;
        protected LinkButton LinkButtonConfirmTenderPreparationPassword;
        protected LinkButton LinkButton1;
        protected Label LabelTenderPreparationDate;
        protected HtmlTableCell Td5;
        protected System.Web.UI.WebControls.Image lbl1;
        protected HtmlTableRow RowPublicationDatesCompleted;
        protected HtmlTableCell Td6;
        protected Label LabelPublicationDatesCompleted;
        protected HtmlTableCell Td7;
        protected HtmlTableCell Td8;
        protected System.Web.UI.WebControls.Image Image11;
        protected HtmlTableRow RowAssignUsersCompleted;
        protected HtmlTableCell Td9;
        protected Label LabelInternalUsersAssigned;
        protected HtmlTableCell Td10;
        protected System.Web.UI.WebControls.Image Image1;
        protected HtmlTableRow RowVendorUsersAssigned;
        protected Label LabelVendorUsersAssigned;
        protected System.Web.UI.WebControls.Image Image2;
        protected HtmlTableRow RowFinancialApprovalCompleted;
        protected Label LabelFinancialApprovalCompleted;
        protected Label LabelFinancialApprovalDate;
        protected System.Web.UI.WebControls.Image Image3;
        protected HtmlTableRow RowPublicationApprovalCompleted;
        protected Label LabelPublicationApprovalCompleted;
        protected Label LabelPublicationApprovalDate;
        protected System.Web.UI.WebControls.Image Image4;
        protected HtmlTableRow RowVendorInvitationsSent;
        protected Label LabelVendorInvitationsSent;
        protected System.Web.UI.WebControls.Image Image5;
        protected HtmlTableRow RowTenderPublished;
        protected Label LabelTenderPublished;
        protected Label LabelTenderPublishedDate;
        protected System.Web.UI.WebControls.Image Image6;
        protected HtmlTableRow RowBidOpeningApprovalCompleted;
        protected Label LabelBidOpeningApprovalCompleted;
        protected Label LabelBidsOpenedDate;
        protected System.Web.UI.WebControls.Image Image7;
        protected HtmlTableRow RowEvaluateAndShortlistCompleted;
        protected Label LabelEvaluateAndShortlistCompleted;
        protected Label LabelTechnicalNegotiationsCompleteDate;
        protected Label LabelFinancialNegotiationsCompleteDate;
        protected System.Web.UI.WebControls.Image Image8;
        protected HtmlTableRow RowAwardApprovalCompleted;
        protected Label LabelAwardApprovalCompleted;
        protected System.Web.UI.WebControls.Image Image9;
        protected HtmlTableRow RowUnsuccessMailToBiddersCompleted;
        protected Label Label7;
        protected Label Label8;
        protected System.Web.UI.WebControls.Image Image12;
        protected Panel PanelVendorProjecStatus;
        /// <summary>
        /// Read-only status view for a vendor; Page_Load initializes it only when the vendor's unit
        /// is linked to a project that is past Underway.
        /// </summary>
        protected SharedControls.VendorProjectStatus VendorProjectStatus1;
        /// <summary>
        /// Document generator. Page_Load shows it for internal users with a project, for linked
        /// vendors, and for vendors viewing a template.
        /// </summary>
        protected SharedControls.DocumentGenerator DocumentGenerator1;
        protected RadAjaxLoadingPanel RadAjaxLoadingPanel1;

        /// <summary>
        /// Sets up help keys, Enter-key wiring, skins and icons, then picks the view for the user,
        /// all on the first request only. BindPublishTender at the end runs on every request.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Everything in this block runs once per page visit. Later postbacks rely on view
            // state to keep the visibility and attributes set here.
            if (!Page.IsPostBack)
            {
                // The first argument is passed as false to every help control; the second is the
                // help topic key. HelpControl10 and HelpControl11 share the same key.
                HelpControl1.Initialize(false, "ProjectStatusManager");
                HelpControl2.Initialize(false, "PSMEditDocs");
                HelpControl3.Initialize(false, "PSMSetDates");
                HelpControl4.Initialize(false, "PSMAssignUsers");
                HelpControl5.Initialize(false, "PSMAssignVendors");
                HelpControl6.Initialize(false, "PSMObtainAFE");
                HelpControl7.Initialize(false, "PSMObtainTeam");
                HelpControl8.Initialize(false, "PSMInvitations");
                HelpControl9.Initialize(false, "PSMPublish");
                HelpControl10.Initialize(false, "PSMOpenBids");
                HelpControl11.Initialize(false, "PSMOpenBids");
                HelpControl12.Initialize(false, "PSMShortlist");
                HelpControl13.Initialize(false, "PSMObtainAward");
                HelpControl14.Initialize(false, "PSMSelectWinner");
                HelpControl15.Initialize(false, "PSMSetPrepEndDate");
                HelpControl16.Initialize(false, "PSMSetStartDate");
                HelpControl17.Initialize(false, "PSMObtainSupplementary");
                HelpControl18.Initialize(false, "PSMSendLoserMail");
                HelpControl19.Initialize(false, "PSMRecover");
                // Each password box sends the ClientID of its own confirm button to
                // LinkButtonActionClicking on every key press. ClientID is read here, after the
                // control tree exists, so the id matches the rendered element.
                TextBoxPublisTenderPassword.Attributes.Add("onkeypress", string.Format("LinkButtonActionClicking('{0}',event);", LinkButtonPublishTenderConfirm.ClientID));
                TextBoxOpenBidsPassword.Attributes.Add("onkeypress", string.Format("LinkButtonActionClicking('{0}',event);", LinkButtonOpenBidsPassword.ClientID));
                TextBoxConfirmTenderPreparationPassword.Attributes.Add("onkeypress", string.Format("LinkButtonActionClicking('{0}',event);", LinkButtonConfirmTenderPreparationPassword.ClientID));
                TextBox1.Attributes.Add("onkeypress", string.Format("LinkButtonActionClicking('{0}',event);", btnWinningBidConfirm.ClientID));
                // All three views start hidden; the branches below turn on only the one that
                // matches the user and the query string.
                PanelProjectStatus.Visible = false;
                PanelVendorProjecStatus.Visible = false;
                DocumentGenerator1.Visible = false;
                // Grid and date picker skins come from the base class Skin helper, so the control
                // follows the site's styling.
                dgVendorShortlist.Skin = this.Skin(false, false);
                RadDatePicker1.Skin = this.Skin(false, false);
                RGSubTenders.Skin = this.Skin(false, false);
                // Each completed-task row shows the same tick icon, taken from the folder of the
                // page's current theme.
                lbl1.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Approve.gif", this.Page.Theme);
                Image1.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Approve.gif", this.Page.Theme);
                Image11.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Approve.gif", this.Page.Theme);
                Image12.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Approve.gif", this.Page.Theme);
                Image2.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Approve.gif", this.Page.Theme);
                Image3.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Approve.gif", this.Page.Theme);
                Image4.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Approve.gif", this.Page.Theme);
                Image5.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Approve.gif", this.Page.Theme);
                Image6.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Approve.gif", this.Page.Theme);
                Image7.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Approve.gif", this.Page.Theme);
                Image8.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Approve.gif", this.Page.Theme);
                Image9.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Approve.gif", this.Page.Theme);
                // UserID 0 means no user is known; only the document generator is hidden again,
                // and all three views stay off.
                if (UserID != 0)
                {
                    User oUser = new User(UserID, "");
                    // Vendors never see the internal task table, only their own status view, and
                    // only for projects that qualify.
                    if (oUser.isVendor)
                    {
                        PanelProjectStatus.Visible = false;
                        if (Request.QueryString["ProjectID"] != null)
                        {
                            Project oProject = new Project(System.Convert.ToInt32(Request.QueryString["ProjectID"]), "");
                            // A vendor's status view is offered only once the project has moved
                            // past Underway; before that the vendor gets nothing here.
                            if (oProject.ApprovalStatus > ApprovalStatus.Underway)
                            {
                                // Loads the unit links for this vendor user and project; the loop
                                // then looks for a link whose UnitID matches the vendor's own
                                // unit. An empty list leaves vendorFound false and the view
                                // hidden.
                                UnitProjectLinkList linkList = new UnitProjectLinkList(oUser.ID, System.Convert.ToInt32(Request.QueryString["ProjectID"]), true);
                                bool vendorFound = false;
                                foreach (UnitProjectLink oLink in linkList)
                                {
                                    if (oLink.UnitID == oUser.UnitID)
                                    {
                                        vendorFound = true;
                                        break;
                                    }
                                }
                                if (vendorFound)
                                {
                                    PanelVendorProjecStatus.Visible = true;
                                    DocumentGenerator1.Visible = true;
                                    VendorProjectStatus1.Initialize(oUser.ID, System.Convert.ToInt32(Request.QueryString["ProjectID"]));
                                    DocumentGenerator1.Initialize(System.Convert.ToInt32(Request.QueryString["ProjectID"]));
                                }
                            }
                            else if (oProject.Status == ProjectStatusType.Template)
                            {
                                DocumentGenerator1.Visible = true;
                                DocumentGenerator1.Initialize(System.Convert.ToInt32(Request.QueryString["ProjectID"]));
                            }
                        }
                    }
                    else
                    {
                        // Internal users get the full task table, built by Initialize from the
                        // ProjectID query value.
                        PanelVendorProjecStatus.Visible = false;
                        if (Request.QueryString["ProjectID"] != null)
                        {
                            PanelProjectStatus.Visible = true;
                            // Convert.ToInt32 throws on a non-numeric ProjectID, so the query
                            // value must be a valid integer.
                            this.Initialize(System.Convert.ToInt32(Request.QueryString["ProjectID"]));
                            DocumentGenerator1.Visible = true;
                            DocumentGenerator1.Initialize(System.Convert.ToInt32(Request.QueryString["ProjectID"]));
                        }
                        else
                        {
                            PanelProjectStatus.Visible = false;
                            DocumentGenerator1.Visible = false;
                        }
                    }
                }
                else
                {
                    DocumentGenerator1.Visible = false;
                }
            }
            // Runs on first loads and postbacks alike, so the publish row and its validation
            // messages are rebuilt from current data on every request, even when the rest of the
            // table comes from view state.
            if (Request.QueryString["ProjectID"] != null)
            {
                Project oProject = new Project(System.Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
                BindPublishTender(oProject);
            }
        }
        /// <summary>
        /// Marks the technical negotiations as complete, alerts the user, then reruns Initialize in
        /// the same postback instead of redirecting, so the rows refresh without a new page load.
        /// </summary>
        protected void LinkButtonEndTechNegotiations_Click(object sender, System.EventArgs e)
        {
            Project oProject = new Project(System.Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
            oProject.StatusManager.CompleteTechnicalNegotiations();
            Alert(GetLocalResourceObject("LabelAlert.NegCompleteDate").ToString());
            this.Initialize(oProject.ID);
        }
        /// <summary>
        /// Escapes single quotes before wrapping the text in alert('...'), so a message such as
        /// Don't still forms a valid script string (Don\'t). The script is emitted through the base
        /// class RegisterJavaScript.
        /// </summary>
        private void Alert(string strMessage)
        {
            RegisterJavaScript(string.Format("alert('{0}')", strMessage.Replace("'", "\\'")));
        }
        /// <summary>
        /// Same sequence as the technical version, but it stamps the financial negotiation end and
        /// uses the financial resource text.
        /// </summary>
        protected void LinkButtonEndFinNegotiations_Click(object sender, System.EventArgs e)
        {
            Project oProject = new Project(System.Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
            oProject.StatusManager.CompleteFinancialNegotiations();
            Alert(GetLocalResourceObject("LabelAlert.FinCompleteDate").ToString());
            this.Initialize(oProject.ID);
        }
        #region Methods
        /// <summary>
        /// Rebuilds the whole internal task table from one freshly loaded Project. Each Bind method
        /// sets the visibility of its own rows, so their order matters only where two of them touch
        /// the same control, as PlaceHolder1 does. The Enabled flags below are assigned after the
        /// Bind calls, so any Bind method that reads Enabled sees the value from markup or from an
        /// earlier run.
        /// </summary>
        public void Initialize(int iProjectID)
        {
            Project oProject = new Project(iProjectID, UserID);
            BindTenderPreparation(oProject);
            BindPublicationDates(oProject);
            BindAssignInternalUsers(oProject);
            BindAssignVendorUsers(oProject);
            BindFinancialApproval(oProject);
            BindPublicationApproval(oProject);
            BindSendVendorInvitations(oProject);
            BindPublishTender(oProject);
            BindBidOpeningApproval(oProject);
            BindBidOpening(oProject);
            BindEvaluateNegotiate(oProject);
            BindAwardApproval(oProject);
            BindWinningBid(oProject);
            BindSetContractPreparationEndDate(oProject);
            BindSetContractDate(oProject);
            BindAwardApprovalCompleted(oProject);
            BindSupplementaryApproval(oProject);
            BindRecoverTender(oProject);
            // Master projects show no task headings at all. Any rows that the Bind methods made
            // visible still render under the hidden headings.
            if (oProject.isMaster)
            {
                this.RowOpenTasks.Visible = false;
                this.RowCompletedTasks.Visible = false;
            }
            else
            {
                this.RowOpenTasks.Visible = true;
                this.RowCompletedTasks.Visible = true;
            }
            // Each button is enabled only if RoleManager grants AllowUse on the named function for
            // this user and project. Visibility is decided separately by the Bind methods.
            this.LinkButtonRecoverTender.Enabled = RoleManager.IsEnable(UserID, oProject.ID, Function.ProjectRecover, Permisson.AllowUse);
            LinkButtonSetContractAwardDate.Enabled = RoleManager.IsEnable(UserID, oProject.ID, Function.SetStartDate, Permisson.AllowUse);
            LinkButtonSelectWinningBid.Enabled = RoleManager.IsEnable(UserID, oProject.ID, Function.SelectWinner, Permisson.AllowUse);
            LinkButtonShortListVendor.Enabled = RoleManager.IsEnable(UserID, oProject.ID, Function.ShortList, Permisson.AllowUse);
            LinkButtonEndTechNegotiations.Enabled = RoleManager.IsEnable(UserID, oProject.ID, Function.ErrorRecover, Permisson.AllowUse);
            LinkButtonEndFinNegotiations.Enabled = RoleManager.IsEnable(UserID, oProject.ID, Function.ErrorHide, Permisson.AllowUse);
            LinkButtonOpenBids.Enabled = RoleManager.IsEnable(UserID, oProject.ID, Function.OpenBids, Permisson.AllowUse);
            btnMailUnsuccessBidder.Enabled = RoleManager.IsEnable(UserID, oProject.ID, Function.SendMailUser, Permisson.AllowUse);
        }
        /// <summary>
        /// Shows the award-completed row once the project has reached AwardingVendor or later and
        /// an award date is stored. It then checks whether every unsuccessful bidder has been
        /// mailed.
        /// </summary>
        private void BindAwardApprovalCompleted(Project oProject)
        {
            this.RowUnsuccessMailToBiddersCompleted.Visible = false;
            this.RowAwardApprovalCompleted.Visible = false;
            this.RowSendMail.Visible = false;
            PanelUnsuccessList.Visible = false;
            // Both conditions are required: the stage alone is not enough while AwardedDate still
            // holds DateTime.MinValue, meaning no award date has been set.
            if ((oProject.ApprovalStatus >= ApprovalStatus.AwardingVendor) && (oProject.AwardedDate != DateTime.MinValue))
            {
                this.RowAwardApprovalCompleted.Visible = true;
                // Loads the unsuccessful vendor units and drops those that never bid, so vendors
                // who never bid are not counted as pending mail.
                UnitProjectLinkList listVendor = new UnitProjectLinkList(UserID, oProject.ID, false);
                listVendor.LoadUnsuccessVendorUnitsByProject();
                listVendor.FilterNoBids();
                bool bMailAllSent = true;
                foreach (UnitProjectLink oLinkUnsuccess in listVendor)
                {
                    // A MailSentDateString of "-" means that vendor has not been mailed. The first
                    // such vendor shows the send-mail row and ends the scan. With an empty list,
                    // bMailAllSent stays true and the completed row is shown.
                    if (oLinkUnsuccess.MailSentDateString == "-")
                    {
                        this.RowSendMail.Visible = true;
                        bMailAllSent = false;
                        break;
                    }
                }
                if (bMailAllSent)
                {
                    this.RowUnsuccessMailToBiddersCompleted.Visible = true;
                }
                // Fills the resource text with the awarded vendor's unit name and the award date,
                // formatted as two-digit day, short month name and four-digit year.
                LabelAwardApprovalCompleted.Text = string.Format(GetLocalResourceObject("LabelAwardApprovalCompletedResource1.Text").ToString(), oProject.VendorUnitName, oProject.AwardedDate.Date.ToString("dd MMM yyyy"));
            }
        }
        /// <summary>
        /// Supplementary AFE approval appears only when the project requires AFE approval and has
        /// reached AwardingVendor. Past AwardingVendor, the row shows the approval as under way; at
        /// AwardingVendor itself, it offers the within-budget and over-budget start buttons.
        /// </summary>
        private void BindSupplementaryApproval(Project oProject)
        {
            LinkButtonObtainSupplementaryAFEApproval.Visible = false;
            this.RowSupplementaryApproval.Visible = false;
            if ((oProject.OptionRequireAFEApproval) && (oProject.ApprovalStatus >= ApprovalStatus.AwardingVendor))
            {
                this.RowSupplementaryApproval.Visible = true;
                // Beyond AwardingVendor, the supplementary approval is treated as running. Only a
                // top-level project's approver, as reported by MustApprove for AFESupp, gets the
                // approve button.
                if (oProject.ApprovalStatus > ApprovalStatus.AwardingVendor)
                {
                    this.LabelSupplementaryApprovalInProgress.Visible = true;
                    this.LinkButtonSupplementaryApprovalIn.Visible = false;
                    this.LinkButtonSupplementaryApprovalOut.Visible = false;
                    if ((oProject.ParentID == 0) && (MustApprove(UserID, oProject.ID, ApprovalType.AFESupp)))
                    {
                        LinkButtonObtainSupplementaryAFEApproval.Visible = true;
                        return;
                    }
                    LinkButtonObtainSupplementaryAFEApproval.Visible = false;
                    return;
                }
                LabelSupplementaryApprovalInProgress.Visible = false;
                // At AwardingVendor exactly, the start buttons are offered only if at least one
                // AFE approver exists; otherwise the label is reused to show the no-approvers
                // message.
                if (((UserProjectRoleLinkList.GetApproverList(ApprovalType.AFE, oProject.ID, 1)).Count) != 0)
                {
                    // Linked tenders (ParentID not 0) never start a supplementary approval here;
                    // only top-level projects show the two buttons.
                    this.LinkButtonSupplementaryApprovalIn.Visible = (oProject.ParentID == 0);
                    this.LinkButtonSupplementaryApprovalOut.Visible = (oProject.ParentID == 0);
                    LinkButtonSupplementaryApprovalIn.Enabled = RoleManager.IsEnable(UserID, oProject.ID, Function.ProjectStatusInitiateSupplementaryAFE, Permisson.AllowUse);
                    if (LinkButtonSupplementaryApprovalIn.Enabled)
                    {
                        // The confirm prompt is attached only to an enabled button; returning
                        // false from confirm cancels the postback in the browser.
                        LinkButtonSupplementaryApprovalIn.Attributes.Add("onClick", string.Format("return confirm('{0}')", GetLocalResourceObject("LabelAfeWithinBudget").ToString()));
                    }
                    LinkButtonSupplementaryApprovalOut.Enabled = RoleManager.IsEnable(UserID, oProject.ID, Function.ProjectStatusInitiateSupplementaryAFE, Permisson.AllowUse);
                    if (LinkButtonSupplementaryApprovalOut.Enabled)
                    {
                        LinkButtonSupplementaryApprovalOut.Attributes.Add("onClick", string.Format("return confirm('{0}')", GetLocalResourceObject("LabelAfeOutsideBudget").ToString()));
                    }
                }
                else
                {
                    this.LinkButtonSupplementaryApprovalIn.Visible = false;
                    this.LinkButtonSupplementaryApprovalOut.Visible = false;
                    this.LabelSupplementaryApprovalInProgress.Visible = true;
                    this.LabelSupplementaryApprovalInProgress.Text = GetLocalResourceObject("LabelNoAFEApprovers").ToString();
                }
            }
        }
        /// <summary>
        /// Offers the contract award date only at AwardingVendor, with no award date yet, a
        /// completed award approval process, and a top-level project. The row also disappears once
        /// Status reaches InProgress.
        /// </summary>
        private void BindSetContractDate(Project oProject)
        {
            if ((oProject.ApprovalStatus == ApprovalStatus.AwardingVendor) && (oProject.AwardedDate == DateTime.MinValue) && (oProject.AwardApprovalProcess == status.Complete) && (oProject.ParentID == 0))
            {
                RowSetContractDate.Visible = (oProject.Status < ProjectStatusType.InProgress);
                // Globals.TimeZoneOffSet is used as the date the calendar opens on; the empty
                // message is the watermark shown while no date is picked.
                RadDatePicker1.FocusedDate = Globals.TimeZoneOffSet;
                RadDatePicker1.DateInput.EmptyMessage = GetLocalResourceObject("LinkButtonSetAwardDate1.Text").ToString();
            }
            else
            {
                RowSetContractDate.Visible = false;
            }
        }
        /// <summary>
        /// Like BindSetContractDate, but keyed on an unset contract preparation end date and
        /// without requiring the award approval process to be complete. The preparation end date
        /// can therefore be set before the award date is offered.
        /// </summary>
        private void BindSetContractPreparationEndDate(Project oProject)
        {
            if ((oProject.ApprovalStatus == ApprovalStatus.AwardingVendor) && (oProject.AwardedDate == DateTime.MinValue) && (oProject.ContractPreperationEnd == DateTime.MinValue) && (oProject.ParentID == 0))
            {
                RowSetContractPreparationEndDate.Visible = (oProject.Status < ProjectStatusType.InProgress);
                RadDatePickerContractPreparationEnd.FocusedDate = Globals.TimeZoneOffSet;
                RadDatePickerContractPreparationEnd.DateInput.EmptyMessage = GetLocalResourceObject("LinkButtonSetContractPreparationEndDateResource1.Text").ToString();
            }
            else
            {
                RowSetContractPreparationEndDate.Visible = false;
            }
        }
        /// <summary>
        /// Fills the winner drop-down with the shortlisted vendor units and then inserts the "0"
        /// placeholder at the top. Binding first and inserting afterwards keeps the placeholder
        /// from being wiped by DataBind.
        /// </summary>
        private void BindWinningBidVendorList()
        {
            UnitProjectLinkList oList = new UnitProjectLinkList(UserID, System.Convert.ToInt32(Request.QueryString["ProjectID"]), false);
            oList.LoadShortlistedVendorUnitsByProject();
            DropDownListSelectWinningBid.DataSource = oList;
            DropDownListSelectWinningBid.DataTextField = "BusinessName";
            DropDownListSelectWinningBid.DataValueField = "UnitID";
            DropDownListSelectWinningBid.DataBind();
            DropDownListSelectWinningBid.Items.Insert(0, new ListItem(GetLocalResourceObject("DropDownListSelectWinningBid.Item.Default").ToString(), "0"));
        }
        /// <summary>
        /// Used from the AJAX callback, which has no Project at hand, so it reloads one from the
        /// query string before rebinding the winner row.
        /// </summary>
        private void RebindSelectWinningBid()
        {
            Project oProject = new Project(System.Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
            BindWinningBid(oProject);
        }
        /// <summary>
        /// Offers winner selection during Evaluation on a top-level project, only when AFE is
        /// neither bypassed nor pending and award approval has not started. The row appears if at
        /// least one Selected vendor has a document that validates for SelectWinningBid with that
        /// vendor set.
        /// </summary>
        private void BindWinningBid(Project oProject)
        {
            RowSelectWinningBidVendorList.Visible = false;
            Panel4.Visible = false;
            if ((oProject.ApprovalStatus == ApprovalStatus.Evaluation) && (oProject.ParentID == 0))
            {
                if ((oProject.AFEStatus != status.Bypassed) && (oProject.AFEStatus != status.PendingApproval) && (oProject.AwardApprovalProcess == status.NotStarted))
                {
                    // The break below leaves only the document loop, so the outer loop still
                    // builds a Documents list for each remaining Selected vendor. A project with
                    // no documents, or with no Selected vendor, leaves ShowRow false.
                    bool ShowRow = false;
                    UnitProjectLinkList oList = new UnitProjectLinkList(UserID, oProject.ID, false);
                    oList.LoadVendorUnitsByProject();
                    foreach (UnitProjectLink oLink in oList)
                    {
                        if (oLink.SubmissionStatus == BidSubmissionStatus.Selected)
                        {
                            Documents oDocs = new Documents(oProject.ID, UserID, true);
                            for (int i = 0; i < oDocs.Count; i++)
                            {
                                // Validation is per vendor, so each document is pointed at the
                                // candidate unit before GetValidation is called.
                                oDocs[i].SelectedVendorUnitID = oLink.UnitID;
                                if (oDocs[i].GetValidation(ValidateOption.SelectWinningBid) == ValidateError.Valid)
                                {
                                    ShowRow = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (ShowRow)
                    {
                        this.RowSelectWinningBid.Visible = (oProject.Status < ProjectStatusType.InProgress);
                    }
                    else
                    {
                        this.RowSelectWinningBid.Visible = false;
                        RGSubTenders.Visible = false;
                    }
                }
                else
                {
                    this.RowSelectWinningBid.Visible = false;
                    RGSubTenders.Visible = false;
                }
            }
            else
            {
                this.RowSelectWinningBid.Visible = false;
                RGSubTenders.Visible = false;
            }
        }
        /// <summary>
        /// Shows the award approval row while the project waits for award approval, if that option
        /// is on and the process is not complete. The approve button is reserved for a top-level
        /// project's approvers.
        /// </summary>
        private void BindAwardApproval(Project oProject)
        {
            this.RowSelectWinningBidVendorList.Visible = false;
            this.RowAwardApproval.Visible = false;
            RowAwardApproval.Visible = false;
            // Any stage past AwardingVendor hides the row and stops here, before the
            // AwardingVendorApproval test below.
            if (oProject.ApprovalStatus > ApprovalStatus.AwardingVendor)
            {
                RowAwardApproval.Visible = false;
                return;
            }
            if (oProject.ApprovalStatus == ApprovalStatus.AwardingVendorApproval)
            {
                if ((oProject.OptionRequireAwardApproval) && (oProject.AwardApprovalProcess != status.Complete))
                {
                    this.RowAwardApproval.Visible = (oProject.Status < ProjectStatusType.InProgress);
                    // The row text names the vendor being awarded, taken from the project's
                    // VendorUnitName.
                    LabelAwardApproval.Text = string.Format(GetLocalResourceObject("LabelAwardApprovalResource1.Text").ToString(), oProject.VendorUnitName);
                    if ((oProject.ParentID == 0) && (MustApprove(UserID, oProject.ID, ApprovalType.AwardingVendor)))
                    {
                        LinkButtonApproveAwarding.Visible = true;
                    }
                    else
                    {
                        LinkButtonApproveAwarding.Visible = false;
                    }
                }
            }
            else
            {
                RowAwardApproval.Visible = false;
            }
        }
        /// <summary>
        /// Binds the shortlist grid with every vendor unit on the project except those that made no
        /// bid or were unsuccessful, sorted by BusinessName.
        /// </summary>
        private void BindVendorShortlist(int iProjectID)
        {
            UnitProjectLinkList oList = new UnitProjectLinkList(UserID, iProjectID, false);
            oList.LoadVendorUnitsByProject();
            oList.FilterNoBidsAndUnsuccessful();
            oList.SortField = "BusinessName";
            oList.Sort();
            dgVendorShortlist.DataSource = oList;
            dgVendorShortlist.DataBind();
        }
        /// <summary>
        /// During Evaluation it offers separate buttons for ending technical and financial
        /// negotiations. Once a stage's end date is stored, it shows that date in the completed row
        /// instead. After Evaluation it shows the completed row and fills the date texts for
        /// whichever dates are set.
        /// </summary>
        private void BindEvaluateNegotiate(Project oProject)
        {
            RowEvaluateAndShortlist.Visible = false;
            RowVendorShortlist.Visible = false;
            LabelTechnicalNegotiationsCompleteDate.Visible = false;
            LabelFinancialNegotiationsCompleteDate.Visible = false;
            RowEvaluateAndShortlistCompleted.Visible = false;
            if (oProject.ApprovalStatus == ApprovalStatus.Evaluation)
            {
                RowEvaluateAndShortlist.Visible = (oProject.Status < ProjectStatusType.InProgress);
                // FinanceNegEnd equal to DateTime.MinValue means the financial negotiations are
                // still open, so the end button is shown with a confirm prompt.
                if (oProject.FinanceNegEnd == DateTime.MinValue)
                {
                    LinkButtonEndFinNegotiations.Visible = true;
                    // The confirm prompt depends on Enabled as it stands at this point. Initialize
                    // assigns Enabled for this button only after the Bind calls, so this reads the
                    // value from markup or from the previous run.
                    if (LinkButtonEndFinNegotiations.Enabled)
                    {
                        LinkButtonEndFinNegotiations.Attributes.Add("onClick", string.Format("return confirm('{0}')", GetLocalResourceObject("LabelSetFinDate").ToString()));
                    }
                }
                else
                {
                    // Ending either negotiation makes the completed row visible while Evaluation
                    // continues, but its general label stays hidden; only the individual date
                    // labels show.
                    this.LinkButtonEndFinNegotiations.Visible = false;
                    LabelEvaluateAndShortlistCompleted.Visible = false;
                    RowEvaluateAndShortlistCompleted.Visible = true;
                    LabelFinancialNegotiationsCompleteDate.Visible = true;
                    LabelFinancialNegotiationsCompleteDate.Text = string.Format(GetLocalResourceObject("LabelFinComplete").ToString(), oProject.FinanceNegEnd.ToString("dd MMM yyyy"));
                }
                if (oProject.TechNegEnd == DateTime.MinValue)
                {
                    LinkButtonEndTechNegotiations.Visible = true;
                    if (LinkButtonEndTechNegotiations.Enabled)
                    {
                        LinkButtonEndTechNegotiations.Attributes.Add("onClick", string.Format("return confirm('{0}')", GetLocalResourceObject("LabelSetTechDate").ToString()));
                    }
                }
                else
                {
                    this.LinkButtonEndTechNegotiations.Visible = false;
                    LabelEvaluateAndShortlistCompleted.Visible = false;
                    RowEvaluateAndShortlistCompleted.Visible = true;
                    LabelTechnicalNegotiationsCompleteDate.Visible = true;
                    LabelTechnicalNegotiationsCompleteDate.Text = string.Format(GetLocalResourceObject("LabelTechNegotiations").ToString(), oProject.TechNegEnd.ToString("dd MMM yyyy"));
                }
            }
            else if (oProject.ApprovalStatus < ApprovalStatus.Evaluation)
            {
                RowEvaluateAndShortlist.Visible = false;
                RowEvaluateAndShortlistCompleted.Visible = false;
            }
            else
            {
                this.RowEvaluateAndShortlist.Visible = false;
                RowEvaluateAndShortlistCompleted.Visible = true;
                LabelEvaluateAndShortlistCompleted.Visible = true;
                if (oProject.TechNegEnd != DateTime.MinValue)
                {
                    LabelTechnicalNegotiationsCompleteDate.Text = string.Format(GetLocalResourceObject("LabelTechNegotiations").ToString(), oProject.TechNegEnd.ToString("dd MMM yyyy"));
                }
                if (oProject.FinanceNegEnd != DateTime.MinValue)
                {
                    LabelFinancialNegotiationsCompleteDate.Text = string.Format(GetLocalResourceObject("LabelFinNeg").ToString(), oProject.FinanceNegEnd.ToString("dd MMM yyyy"));
                }
            }
        }
        /// <summary>
        /// Shows the open-bids row at the BidOpeningApproval stage once any required bid-opening
        /// approval is complete. Past that stage it shows the completed row with the opening date.
        /// </summary>
        private void BindBidOpening(Project oProject)
        {
            RowOpenBids.Visible = false;
            RowBidOpeningApprovalCompleted.Visible = false;
            PanelOpenBidsPassword.Visible = false;
            if (oProject.ApprovalStatus > ApprovalStatus.BidOpeningApproval)
            {
                RowOpenBids.Visible = false;
                RowBidOpeningApprovalCompleted.Visible = true;
                if (oProject.OpenBidEnd != DateTime.MinValue)
                {
                    LabelBidsOpenedDate.Text = (oProject.OpenBidEnd).ToString("dd MMM yyyy");
                }
            }
            else if (oProject.ApprovalStatus == ApprovalStatus.BidOpeningApproval)
            {
                // This reads as: either no approval is required, or the required approval process
                // is complete. Example: option on with process PendingApproval gives false, so the
                // row stays hidden.
                if ((!(oProject.OptionRequireBidOpeningApproval)) || ((oProject.OptionRequireBidOpeningApproval) && (oProject.BidOpeningApprovalProcess == status.Complete)))
                {
                    this.RowOpenBids.Visible = (oProject.Status < ProjectStatusType.InProgress);
                    // Only a top-level project shows the open button; a linked tender shows the
                    // info label instead, so the button and label are always opposite.
                    this.LinkButtonOpenBids.Visible = (oProject.ParentID == 0);
                    this.LabelBidOpeningInfo.Visible = (oProject.ParentID != 0);
                }
                RowBidOpeningApprovalCompleted.Visible = false;
            }
            else
            {
                RowOpenBids.Visible = false;
                RowBidOpeningApprovalCompleted.Visible = false;
            }
        }
        /// <summary>
        /// At BidOpeningApproval, when approval is required and not yet complete, shows the
        /// approval row; its approve button is limited to a top-level project's approvers.
        /// </summary>
        private void BindBidOpeningApproval(Project oProject)
        {
            RowObtainBidOpeningApproval.Visible = false;
            if (oProject.ApprovalStatus > ApprovalStatus.BidOpeningApproval)
            {
                RowObtainBidOpeningApproval.Visible = false;
            }
            else if (oProject.ApprovalStatus == ApprovalStatus.BidOpeningApproval)
            {
                if ((oProject.OptionRequireBidOpeningApproval) && (oProject.BidOpeningApprovalProcess != status.Complete))
                {
                    this.RowObtainBidOpeningApproval.Visible = (oProject.Status < ProjectStatusType.InProgress);
                    if ((oProject.ParentID == 0) && (MustApprove(UserID, oProject.ID, ApprovalType.BidOpening)))
                    {
                        LinkButtonApproveBidOpening.Visible = true;
                    }
                    else
                    {
                        LinkButtonApproveBidOpening.Visible = false;
                    }
                }
            }
            else
            {
                RowObtainBidOpeningApproval.Visible = false;
            }
        }
        /// <summary>
        /// Decides whether the publish row can be offered. It validates the documents of this
        /// tender and of its linked tenders, checks dates, approvals and vendor roles for each, and
        /// posts one message per failing tender into PlaceHolder1. Page_Load calls it on every
        /// request, and Initialize calls it too.
        /// </summary>
        private void BindPublishTender(Project oProject)
        {
            PlaceHolder1.Controls.Clear();
            PanelEnterPublishPassword.Visible = false;
            // From Underway on, the tender counts as published: the published row is shown and no
            // validation runs.
            if (oProject.ApprovalStatus >= ApprovalStatus.Underway)
            {
                RowPublishTender.Visible = false;
                RowTenderPublished.Visible = true;
                return;
            }
            Documents oDocs = new Documents(oProject.ID, UserID, true);
            bool baseOk = true;
            // Validation stops at the first invalid document, so at most one message is added for
            // this tender even if several documents fail.
            foreach (Document oDoc in oDocs)
            {
                ValidateError valError = oDoc.GetValidation(ValidateOption.PublishTenderDocument);
                if (valError != ValidateError.Valid)
                {
                    baseOk = false;
                    Label labelInvalidDoc = new Label();
                    labelInvalidDoc.CssClass = "elreNo_InfoText";
                    labelInvalidDoc.Text = "<br/>" + string.Format(GetLocalResourceObject("LabelValidationFailedResource1.Text").ToString(), oDoc.Name, GetValidationText(valError));
                    PlaceHolder1.Controls.Add(labelInvalidDoc);
                    break;
                }
            }
            // Only a top-level project with sub projects checks its linked tenders; each linked
            // tender adds at most one message, prefixed with its name.
            if ((oProject.ParentID == 0) && (Project.GetHasSubProjects(oProject.ID)))
            {
                Projects oLinkedTenders = new Projects(UserID);
                oLinkedTenders.LoadLinkedTenders(oProject.ID);
                foreach (Project oLinkedTender in oLinkedTenders)
                {
                    Documents oLinkedDocs = new Documents(oLinkedTender.ID, UserID, true);
                    foreach (Document oDoc in oLinkedDocs)
                    {
                        ValidateError valError = oDoc.GetValidation(ValidateOption.PublishTenderDocument);
                        if (valError != ValidateError.Valid)
                        {
                            baseOk = false;
                            Label labelInvalidDoc = new Label();
                            labelInvalidDoc.CssClass = "elreNo_InfoText";
                            labelInvalidDoc.Text = string.Format("<br/>{0}: {1}", oLinkedTender.Name, string.Format(GetLocalResourceObject("LabelValidationFailedResource1.Text").ToString(), oDoc.Name, GetValidationText(valError)));
                            PlaceHolder1.Controls.Add(labelInvalidDoc);
                            break;
                        }
                    }
                }
            }
            UserProjectRoleLinkList list = new UserProjectRoleLinkList(1);
            list.LoadAllVendorRoles(oProject.ID);
            // The tender is not ready to publish if it has no documents, lacks either publication
            // date, has a required team or purchasing approval that is not complete, has a
            // required AFE approval that is neither complete nor bypassed, or is a closed tender
            // with no vendor roles. Any of these hides both rows.
            if ((oDocs.Count == 0) || (oProject.Publication_from == DateTime.MinValue) || (oProject.Publication_To == DateTime.MinValue) ||
                ((oProject.OptionRequirePublicationApprovalTA) && (oProject.TeamApprovalProcess != status.Complete)) ||
                ((oProject.OptionRequirePublicationApprovalPA) && (oProject.PurchasingApprovalProcess != status.Complete)) ||
                ((oProject.OptionRequireAFEApproval) && (oProject.AFEApprovalProcess != status.Complete) && (oProject.AFEStatus != status.Bypassed)) ||
                ((oProject.isOpenTender == false) && (list.Count == 0)))
            {
                RowPublishTender.Visible = false;
                RowTenderPublished.Visible = false;
                return;
            }
            // The same readiness test is repeated for each linked tender, and the first linked
            // tender that is not ready hides both rows. The vendor role list is reloaded for each
            // sub tender's id before its count is tested.
            Projects oSubTenders = new Projects(UserID);
            oSubTenders.LoadLinkedTenders(oProject.ID);
            foreach (Project oSubTender in oSubTenders)
            {
                Documents oSubDocs = new Documents(oSubTender.ID, UserID, true);
                list.LoadAllVendorRoles(oSubTender.ID);
                if ((oSubDocs.Count == 0) || (oSubTender.Publication_from == DateTime.MinValue) || (oSubTender.Publication_To == DateTime.MinValue) ||
                ((oSubTender.OptionRequirePublicationApprovalTA) && (oSubTender.TeamApprovalProcess != status.Complete)) ||
                ((oSubTender.OptionRequirePublicationApprovalPA) && (oSubTender.PurchasingApprovalProcess != status.Complete)) ||
                ((oSubTender.OptionRequireAFEApproval) && (oSubTender.AFEApprovalProcess != status.Complete) && (oSubTender.AFEStatus != status.Bypassed)) ||
                ((oSubTender.isOpenTender == false) && (list.Count == 0)))
                {
                    RowPublishTender.Visible = false;
                    RowTenderPublished.Visible = false;
                    return;
                }
            }
            // baseOk reflects only document validation. Reaching this point means every readiness
            // test passed, so the row depends on the documents alone.
            if (baseOk)
            {
                RowPublishTender.Visible = (oProject.Status < ProjectStatusType.InProgress);
                RowTenderPublished.Visible = false;
                // A linked tender is published through its parent, so it shows the info label
                // instead of the publish button.
                if (oProject.ParentID > 0)
                {
                    LinkButtonPublishTender.Visible = false;
                    LabelLinkedPublicationInfo.Visible = true;
                }
                else
                {
                    this.LinkButtonPublishTender.Visible = true;
                    LabelLinkedPublicationInfo.Visible = false;
                    LinkButtonPublishTender.Enabled = RoleManager.IsEnable(UserID, oProject.ID, Function.Publish, Permisson.AllowUse);
                }
            }
            else
            {
                RowPublishTender.Visible = false;
                RowTenderPublished.Visible = false;
            }

        }
        /// <summary>
        /// Shows either the send-invitations row or the invitations-sent row while the project is
        /// between Underway and the stage before BidOpeningApproval. Invitations count as sent only
        /// when every vendor invitation window matches the publication window, on this tender and
        /// on each linked tender.
        /// </summary>
        private void BindSendVendorInvitations(Project oProject)
        {
            LabelSendVendorInvitationsLinked.Visible = false;
            // A linked tender swaps the send button for its info label before the stage check, so
            // the swap holds even when the row itself ends up hidden.
            if (oProject.ParentID > 0)
            {
                LinkButtonSendInvitationsToVendor.Visible = false;
                LabelSendVendorInvitationsLinked.Visible = true;
            }
            if ((oProject.ApprovalStatus < ApprovalStatus.Underway) || (oProject.ApprovalStatus >= ApprovalStatus.BidOpeningApproval))
            {
                RowSendVendorInvitations.Visible = false;
                RowVendorInvitationsSent.Visible = false;
                return;
            }
            // Vendor role links for this project; with none there is no one to invite, so both
            // rows are hidden.
            UserProjectRoleLinkList oList = new UserProjectRoleLinkList(UserID, oProject.ID, true, UserProjectRoleLinkOption.Vendor);
            if (oList.Count == 0)
            {
                RowSendVendorInvitations.Visible = false;
                RowVendorInvitationsSent.Visible = false;
                return;
            }
            // bNotSend true means nothing is left to send. One vendor with no invitation start, or
            // with invitation dates that differ from the publication window, sets it false.
            bool bNotSend = true;
            foreach (UserProjectRoleLink oLink in oList)
            {
                if (oLink.InvitationFrom == DateTime.MinValue)
                {
                    bNotSend = false;
                    break;
                }
                else
                {
                    // Dates are compared by their Date part only. Example: if the publication
                    // window is moved after invitations went out, the vendor's InvitationFrom no
                    // longer matches, so the send row returns and invitations can be sent again
                    // for the new window.
                    if ((oLink.InvitationFrom.Date == oProject.Publication_from.Date) && (oLink.InvitationTo != DateTime.MinValue) && (oLink.InvitationTo.Date == oProject.Publication_To.Date))
                    {
                        continue;
                    }
                    else
                    {
                        bNotSend = false;
                        break;
                    }
                }
            }
            // Linked tenders are checked only when the main tender is fully sent, since one unsent
            // vendor anywhere already decides the result.
            if (bNotSend)
            {
                Projects oSubTenders = new Projects(UserID);
                oSubTenders.LoadLinkedTenders(oProject.ID);
                foreach (Project oSubTender in oSubTenders)
                {
                    oList = new UserProjectRoleLinkList(UserID, oSubTender.ID, true, UserProjectRoleLinkOption.Vendor);
                    foreach (UserProjectRoleLink oLink in oList)
                    {
                        if (oLink.InvitationFrom == DateTime.MinValue)
                        {
                            bNotSend = false;
                            break;
                        }
                        else
                        {
                            if ((oLink.InvitationFrom.Date == oSubTender.Publication_from.Date) && (oLink.InvitationTo != DateTime.MinValue) && (oLink.InvitationTo.Date == oSubTender.Publication_To.Date))
                            {
                                continue;
                            }
                            else
                            {
                                bNotSend = false;
                                break;
                            }
                        }
                    }
                }
            }
            if (bNotSend)
            {
                RowSendVendorInvitations.Visible = false;
                RowVendorInvitationsSent.Visible = true;
            }
            else
            {
                // The send row needs both publication dates, since the invitations carry that
                // window; without them the row is hidden even though invitations are pending.
                if ((oProject.Publication_from == DateTime.MinValue) || (oProject.Publication_To == DateTime.MinValue))
                {
                    RowSendVendorInvitations.Visible = false;
                }
                else
                {
                    RowSendVendorInvitations.Visible = (oProject.Status < ProjectStatusType.InProgress);
                }
                // Enabled follows the SendVendorEmail permission even when the row is hidden, so
                // it is in place if the row later appears.
                LinkButtonSendInvitationsToVendor.Enabled = RoleManager.IsEnable(UserID, oProject.ID, Function.SendVendorEmail, Permisson.AllowUse);
                RowVendorInvitationsSent.Visible = false;
            }
        }
        /// <summary>
        /// Handles the team (TA) and purchasing (PA) publication approvals as one combined step. It
        /// reduces both statuses to one overall status and shows the start button, the in-process
        /// state, the bypassed state or the completed row to match.
        /// </summary>
        private void BindPublicationApproval(Project oProject)
        {
            PlaceHolder1.Controls.Clear();
            RowPublicationApproval.Visible = false;
            RowPublicationApprovalCompleted.Visible = false;
            if ((oProject.OptionRequirePublicationApprovalTA) || (oProject.OptionRequirePublicationApprovalPA))
            {
                Documents oDocs = new Documents(oProject.ID, UserID, true);
                UserProjectRoleLinkList list = new UserProjectRoleLinkList(1);
                list.LoadAllVendorRoles(oProject.ID);
                // Same prerequisites as publishing: documents, both publication dates, and vendor
                // roles on a closed tender. Without them neither row appears.
                if ((oDocs.Count == 0) || (oProject.Publication_from == DateTime.MinValue) || (oProject.Publication_To == DateTime.MinValue) || ((oProject.isOpenTender == false) && (list.Count == 0)))
                {
                    RowPublicationApproval.Visible = false;
                    RowPublicationApprovalCompleted.Visible = false;
                    return;
                }
                // Later checks override earlier ones, so the order sets precedence. Both Complete
                // wins, then either Bypassed, then either PendingApproval, then both NotStarted.
                // Example: TA PendingApproval with PA Bypassed gives Bypassed. Both NotStarted
                // gives NotStarted. TA Complete with PA NotStarted matches none of the checks and
                // keeps the initial Complete.
                status overallStatus = status.Complete;
                if ((oProject.TAStatus == status.NotStarted) && (oProject.PAStatus == status.NotStarted))
                {
                    overallStatus = status.NotStarted;
                }
                if ((oProject.TAStatus == status.PendingApproval) || (oProject.PAStatus == status.PendingApproval))
                {
                    overallStatus = status.PendingApproval;
                }
                if ((oProject.TAStatus == status.Bypassed) || (oProject.PAStatus == status.Bypassed))
                {
                    overallStatus = status.Bypassed;
                }
                if ((oProject.TAStatus == status.Complete) && (oProject.PAStatus == status.Complete))
                {
                    overallStatus = status.Complete;
                }
                switch (overallStatus)
                {
                    // Not started: validates this tender's documents and those of its linked
                    // tenders, as BindPublishTender does. Any failure hides the row and leaves its
                    // messages in PlaceHolder1.
                    case status.NotStarted:
                        this.LabelPublicationApprovalInProcess.Visible = false;
                        this.LinkButtonApprovePublication.Visible = false;
                        bool bPublicationOK = true;
                        foreach (Document oDoc in oDocs)
                        {
                            ValidateError valError = oDoc.GetValidation(ValidateOption.PublishTenderDocument);
                            if (valError != ValidateError.Valid)
                            {
                                bPublicationOK = false;
                                Label labelInvalidDoc = new Label();
                                labelInvalidDoc.CssClass = "elreNo_InfoText";
                                labelInvalidDoc.Text = string.Format(GetLocalResourceObject("LabelValidationFailedResource1.Text").ToString(), oDoc.Name, GetValidationText(valError));
                                PlaceHolder1.Controls.Add(labelInvalidDoc);
                                break;
                            }
                        }
                        if ((oProject.ParentID == 0) && (Project.GetHasSubProjects(oProject.ID)))
                        {
                            Projects oLinkedTenders = new Projects(UserID);
                            oLinkedTenders.LoadLinkedTenders(oProject.ID);
                            foreach (Project oLinkedTender in oLinkedTenders)
                            {
                                Documents oLinkedDocs = new Documents(oLinkedTender.ID, UserID, true);
                                foreach (Document oDoc in oLinkedDocs)
                                {
                                    ValidateError valError = oDoc.GetValidation(ValidateOption.PublishTenderDocument);
                                    if (valError != ValidateError.Valid)
                                    {
                                        bPublicationOK = false;
                                        Label labelInvalidDoc = new Label();
                                        labelInvalidDoc.CssClass = "elreNo_InfoText";
                                        labelInvalidDoc.Text = string.Format("<br/>{0}: {1}", oLinkedTender.Name, string.Format(GetLocalResourceObject("LabelValidationFailedResource1.Text").ToString(), oDoc.Name, GetValidationText(valError)));
                                        PlaceHolder1.Controls.Add(labelInvalidDoc);
                                        break;
                                    }
                                }
                            }
                        }
                        if (bPublicationOK)
                        {
                            RowPublicationApproval.Visible = (oProject.Status < ProjectStatusType.InProgress);
                            // Starting needs a top-level project and, for each approval that is
                            // required, at least one role of the matching type. An approval that
                            // is not required needs no role.
                            if ((oProject.ParentID == 0) &&
                                ((!oProject.OptionRequirePublicationApprovalTA) || (Project.HasRoles(oProject.ID, RoleType.Team))) &&
                                ((!oProject.OptionRequirePublicationApprovalPA) || (Project.HasRoles(oProject.ID, RoleType.Purchasing))))
                            {
                                LinkButtonStartPublicationApproval.Visible = true;
                            }
                            else
                            {
                                LinkButtonStartPublicationApproval.Visible = false;
                            }
                            LinkButtonStartPublicationApproval.Enabled = RoleManager.IsEnable(UserID, oProject.ID, Function.ProjectStatusInitiatePublication, Permisson.AllowUse);
                            RowPublicationApprovalCompleted.Visible = false;
                        }
                        else
                        {
                            RowPublicationApproval.Visible = false;
                            RowPublicationApprovalCompleted.Visible = false;
                        }
                        break;
                    // While pending, the approve button is shown to a top-level project's user who
                    // must approve either the team or the purchasing publication.
                    case status.PendingApproval:
                        RowPublicationApproval.Visible = (oProject.Status < ProjectStatusType.InProgress);
                        RowPublicationApprovalCompleted.Visible = false;
                        LinkButtonStartPublicationApproval.Visible = false;
                        LabelPublicationApprovalInProcess.Visible = true;
                        if (oProject.ParentID == 0)
                        {
                            if ((MustApprove(UserID, oProject.ID, ApprovalType.TeamPublish)) || (MustApprove(UserID, oProject.ID, ApprovalType.PurchasingPublish)))
                            {
                                LinkButtonApprovePublication.Visible = true;
                            }
                            else
                            {
                                LinkButtonApprovePublication.Visible = false;
                            }
                        }
                        else
                        {
                            LinkButtonApprovePublication.Visible = false;
                        }

                        break;
                    case status.Complete:
                        RowPublicationApproval.Visible = false;
                        RowPublicationApprovalCompleted.Visible = true;
                        break;
                    // When bypassed, restarting needs both Team and Purchasing roles, whatever the
                    // option flags say, and the in-process label switches to the bypassed text.
                    case status.Bypassed:
                        RowPublicationApproval.Visible = (oProject.Status < ProjectStatusType.InProgress);
                        RowPublicationApprovalCompleted.Visible = false;
                        if ((oProject.ParentID == 0) && (Project.HasRoles(oProject.ID, RoleType.Team)) && (Project.HasRoles(oProject.ID, RoleType.Purchasing)))
                        {
                            LinkButtonStartPublicationApproval.Visible = true;
                        }
                        else
                        {
                            LinkButtonStartPublicationApproval.Visible = false;
                        }
                        LinkButtonStartPublicationApproval.Enabled = RoleManager.IsEnable(UserID, oProject.ID, Function.ProjectStatusInitiatePublication, Permisson.AllowUse);
                        LabelPublicationApprovalInProcess.Visible = true;
                        LabelPublicationApprovalInProcess.Text = GetLocalResourceObject("StringBypassed").ToString();
                        LinkButtonApprovePublication.Visible = false;
                        break;
                }
            }
            else
            {
                RowPublicationApproval.Visible = false;
                RowPublicationApprovalCompleted.Visible = false;
            }
        }
        /// <summary>
        /// Thin wrapper around Project.MustApprove, so the Bind methods and handlers all ask the
        /// same question in the same form.
        /// </summary>
        private bool MustApprove(int iUserID, int iProjectID, ApprovalType oApprovalType)
        {
            return Project.MustApprove(iUserID, iProjectID, oApprovalType);
        }
        /// <summary>
        /// The AFE row appears only when the project requires AFE approval and at least one AFE
        /// approver exists; the switch on AFEStatus then picks the start, pending, completed or
        /// bypassed presentation.
        /// </summary>
        private void BindFinancialApproval(Project oProject)
        {
            RowFinancialApproval.Visible = false;
            RowFinancialApprovalCompleted.Visible = false;
            if ((oProject.OptionRequireAFEApproval) && ((UserProjectRoleLinkList.GetApproverList(ApprovalType.AFE, oProject.ID, 1)).Count != 0))
            {
                switch (oProject.AFEStatus)
                {
                    case status.NotStarted:
                        RowFinancialApproval.Visible = (oProject.Status < ProjectStatusType.InProgress);
                        LabelFinancialApprovalInProcess.Visible = false;
                        // Starting AFE approval needs a top-level project with a Finance role
                        // assigned; linked tenders never show the start button.
                        if ((oProject.ParentID == 0) && (Project.HasRoles(oProject.ID, RoleType.Finance)))
                        {
                            LinkButtonStartFinancialApproval.Visible = true;
                        }
                        else
                        {
                            LinkButtonStartFinancialApproval.Visible = false;
                        }
                        LinkButtonStartFinancialApproval.Enabled = RoleManager.IsEnable(UserID, oProject.ID, Function.ProjectStatusInitiateAFE, Permisson.AllowUse);
                        this.LinkButtonApproveFinance.Visible = false;
                        RowFinancialApprovalCompleted.Visible = false;
                        break;
                    case status.PendingApproval:
                        RowFinancialApproval.Visible = (oProject.Status < ProjectStatusType.InProgress);
                        LabelFinancialApprovalInProcess.Visible = true;
                        LinkButtonStartFinancialApproval.Visible = false;
                        RowFinancialApprovalCompleted.Visible = false;
                        // A user who must approve sees the approve button. The early return only
                        // skips the line that would hide it again.
                        if ((oProject.ParentID == 0) && (MustApprove(UserID, oProject.ID, ApprovalType.AFE)))
                        {
                            this.LinkButtonApproveFinance.Visible = true;
                            return;
                        }
                        this.LinkButtonApproveFinance.Visible = false;
                        break;
                    case status.Complete:
                        RowFinancialApproval.Visible = false;
                        RowFinancialApprovalCompleted.Visible = true;
                        break;
                    case status.Bypassed:
                        RowFinancialApproval.Visible = (oProject.Status < ProjectStatusType.InProgress);
                        RowFinancialApprovalCompleted.Visible = false;
                        if ((oProject.ParentID == 0) && (Project.HasRoles(oProject.ID, RoleType.Finance)))
                        {
                            LinkButtonStartFinancialApproval.Visible = true;
                        }
                        else
                        {
                            LinkButtonStartFinancialApproval.Visible = false;
                        }
                        LinkButtonStartFinancialApproval.Enabled = RoleManager.IsEnable(UserID, oProject.ID, Function.ProjectStatusInitiateAFE, Permisson.AllowUse);
                        LinkButtonApproveFinance.Visible = false;
                        LabelFinancialApprovalInProcess.Visible = true;
                        LabelFinancialApprovalInProcess.Text = GetLocalResourceObject("StringBypassed").ToString();
                        break;
                }
            }
            else
            {
                RowFinancialApproval.Visible = false;
                RowFinancialApprovalCompleted.Visible = false;
            }

        }
        /// <summary>
        /// Open tenders need no vendor assignment, so both rows are hidden. A closed tender shows
        /// the assign row until at least one vendor role link exists, then shows the completed row.
        /// </summary>
        private void BindAssignVendorUsers(Project oProject)
        {
            if (oProject.isOpenTender)
            {
                this.RowAssignVendorUsers.Visible = false;
                RowVendorUsersAssigned.Visible = false;
            }
            else
            {
                UserProjectRoleLinkList oList = new UserProjectRoleLinkList(UserID, oProject.ID, true, UserProjectRoleLinkOption.Vendor);
                if (oList.Count == 0)
                {
                    this.RowAssignVendorUsers.Visible = (oProject.Status < ProjectStatusType.InProgress);
                    RowVendorUsersAssigned.Visible = false;
                }
                else
                {
                    RowAssignVendorUsers.Visible = false;
                    RowVendorUsersAssigned.Visible = true;
                }

            }
        }
        /// <summary>
        /// Recovery is offered for projects that are InProgress, in pre- or post-award approval, or
        /// Cancelled, and only for a top-level project.
        /// </summary>
        private void BindRecoverTender(Project oProject)
        {
            if ((oProject.Status == ProjectStatusType.InProgress) || (oProject.Status == ProjectStatusType.PreAwardApproval) || (oProject.Status == ProjectStatusType.PostAwardApproval) || (oProject.Status == ProjectStatusType.Cancelled))
            {
                RowRecoverTender.Visible = (oProject.ParentID == 0);
                LinkButtonRecoverTender.Enabled = RoleManager.IsEnable(UserID, oProject.ID, Function.ProjectRecover, Permisson.AllowUse);
                PanelRecoverTender.Visible = false;
            }
            else
            {
                RowRecoverTender.Visible = false;
            }

        }
        /// <summary>
        /// Works out which approver groups are still missing or editable for each required
        /// approval. It shows one button per group and decides between the open assign row and the
        /// completed row.
        /// </summary>
        private void BindAssignInternalUsers(Project oProject)
        {
            bool bEnabled = RoleManager.IsEnable(UserID, oProject.ID, Function.EditRoles, Permisson.AllowUse);
            LinkButtonConfigureTA.Visible = false;
            LinkButtonAssignPurchasingApprovers.Visible = false;
            LinkButtonAssignAFEApprovers.Visible = false;
            LinkButtonAssignBidOpeningApprovers.Visible = false;
            LinkButtonConfigureTA.Enabled = bEnabled;
            LinkButtonAssignPurchasingApprovers.Enabled = bEnabled;
            LinkButtonAssignAFEApprovers.Enabled = bEnabled;
            LinkButtonAssignBidOpeningApprovers.Enabled = bEnabled;
            bool hasTeam = false;
            bool hasPurchasing = false;
            bool hasBidOpening = false;
            bool hasFinance = false;
            bool bNeedMore = false;
            // setcomplete starts true if any approval option is on; every still-open required
            // approval below resets it to false. With no approval options at all it stays false,
            // and the completed row stays hidden.
            bool setcomplete = false;

            if ((oProject.OptionRequirePublicationApprovalTA) || (oProject.OptionRequirePublicationApprovalPA) || (oProject.OptionRequireBidOpeningApproval) || (oProject.OptionRequireAwardApproval))
            {
                setcomplete = true;
            }
            UserProjectRoleLinkList oList = new UserProjectRoleLinkList(UserID, oProject.ID, true, UserProjectRoleLinkOption.Internal);
            // Scans the project's internal role links once and records which approver role types
            // are present.
            foreach (UserProjectRoleLink oRoleLink in oList)
            {
                if (oRoleLink.RoleID == (int)RoleType.Team)
                {
                    hasTeam = true;
                }
                if (oRoleLink.RoleID == (int)RoleType.Purchasing)
                {
                    hasPurchasing = true;
                }
                if (oRoleLink.RoleID == (int)RoleType.Finance)
                {
                    hasFinance = true;
                }
                if (oRoleLink.RoleID == (int)RoleType.BidOpeningApprover)
                {
                    hasBidOpening = true;
                }
            }
            // For each required approval that is not complete: with no role of that type, the
            // assign button is shown; with a role already present and the status still below
            // Complete, the same button is shown with its edit text.
            if (oProject.OptionRequirePublicationApprovalTA)
            {
                if (oProject.TAStatus != status.Complete)
                {
                    if (hasTeam == false)
                    {
                        bNeedMore = true;
                        setcomplete = false;
                        LinkButtonConfigureTA.Visible = true;
                    }
                    else
                    {
                        if (oProject.TAStatus < status.Complete)
                        {
                            bNeedMore = true;
                            setcomplete = false;
                            LinkButtonConfigureTA.Visible = true;
                            LinkButtonConfigureTA.Text = GetLocalResourceObject("LabelEditPublication").ToString();
                        }
                    }
                }
            }
            if (oProject.OptionRequirePublicationApprovalPA)
            {
                if (oProject.PAStatus != status.Complete)
                {
                    if (hasPurchasing == false)
                    {
                        bNeedMore = true;
                        setcomplete = false;
                        LinkButtonAssignPurchasingApprovers.Visible = true;
                    }
                    else
                    {
                        if (oProject.PAStatus < status.Complete)
                        {
                            bNeedMore = true;
                            setcomplete = false;
                            LinkButtonAssignPurchasingApprovers.Visible = true;
                            LinkButtonAssignPurchasingApprovers.Text = GetLocalResourceObject("LabelEditPublicationPurchasing").ToString();
                        }
                    }
                }
            }
            if (oProject.OptionRequireAFEApproval)
            {
                // AFE approvers stay editable once the project reaches AwardingVendor, even after
                // AFE is complete, since the supplementary AFE approval uses the same Finance
                // group.
                if ((oProject.AFEStatus != status.Complete) || (oProject.ApprovalStatus >= ApprovalStatus.AwardingVendor))
                {
                    if (hasFinance == false)
                    {
                        bNeedMore = true;
                        setcomplete = false;
                        LinkButtonAssignAFEApprovers.Visible = true;
                    }
                    else
                    {
                        if ((oProject.AFEStatus < status.Complete) || (oProject.ApprovalStatus >= ApprovalStatus.AwardingVendor))
                        {
                            bNeedMore = true;
                            setcomplete = false;
                            LinkButtonAssignAFEApprovers.Visible = true;
                            LinkButtonAssignAFEApprovers.Text = GetLocalResourceObject("LabelEditAFE").ToString();
                        }
                    }
                }
            }
            if (oProject.OptionRequireBidOpeningApproval)
            {
                if (oProject.BidOpeningApprovalProcess != status.Complete)
                {
                    if (hasBidOpening == false)
                    {
                        bNeedMore = true;
                        setcomplete = false;
                        LinkButtonAssignBidOpeningApprovers.Visible = true;
                    }
                    else
                    {
                        if ((oProject.ApprovalStatus <= ApprovalStatus.BidOpeningApproval) && (oProject.BidOpeningApprovalProcess < status.Complete))
                        {
                            bNeedMore = true;
                            setcomplete = false;
                            LinkButtonAssignBidOpeningApprovers.Visible = true;
                            LinkButtonAssignBidOpeningApprovers.Text = GetLocalResourceObject("LabelEditBidOpening").ToString();
                        }
                    }
                }
            }
            // Award approval uses the BidOpeningApprover role and the same button as bid-opening
            // approval; the edit text is kept only until the project reaches AwardingVendor.
            if (oProject.OptionRequireAwardApproval)
            {
                if (oProject.AwardApprovalProcess != status.Complete)
                {
                    if (hasBidOpening == false)
                    {
                        bNeedMore = true;
                        setcomplete = false;
                        LinkButtonAssignBidOpeningApprovers.Visible = true;
                    }
                    else
                    {
                        if ((oProject.ApprovalStatus < ApprovalStatus.AwardingVendor) && (oProject.AwardApprovalProcess < status.Complete))
                        {
                            bNeedMore = true;
                            setcomplete = false;
                            LinkButtonAssignBidOpeningApprovers.Visible = true;
                            LinkButtonAssignBidOpeningApprovers.Text = GetLocalResourceObject("LabelEditBidOpening").ToString();
                        }
                    }
                }
            }
            // Linked tenders take their approvers from the parent, so the assign row is never
            // shown for them.
            if (oProject.ParentID > 0)
            {
                bNeedMore = false;
            }
            if (oProject.Status >= ProjectStatusType.InProgress)
            {
                this.RowAssignInternalUsers.Visible = false;
            }
            else
            {
                this.RowAssignInternalUsers.Visible = bNeedMore;
            }
            // The completed row follows setcomplete regardless of Status, unlike the assign row
            // above, which is hidden from InProgress on.
            this.RowAssignUsersCompleted.Visible = setcomplete;
        }
        /// <summary>
        /// Publication dates count as set only when both ends differ from DateTime.MinValue; until
        /// then the set-dates row and button show before InProgress.
        /// </summary>
        private void BindPublicationDates(Project oProject)
        {
            if ((oProject.Publication_from != DateTime.MinValue) && (oProject.Publication_To != DateTime.MinValue))
            {
                this.RowPublicationDates.Visible = false;
                RowPublicationDatesCompleted.Visible = true;
                return;
            }
            this.RowPublicationDates.Visible = (oProject.Status < ProjectStatusType.InProgress);
            this.btnSetDates.Visible = (oProject.Status < ProjectStatusType.InProgress);
            RowPublicationDatesCompleted.Visible = false;

        }
        /// <summary>
        /// While the tender is still being prepared (or under construction), shows the open
        /// preparation row. Otherwise it shows the completed row and, on a top-level project
        /// between preparation and Underway inclusive, the button for returning to preparation.
        /// </summary>
        private void BindTenderPreparation(Project oProject)
        {
            PanelRestartPreparationPassword.Visible = false;
            if ((oProject.ApprovalStatus == ApprovalStatus.TenderPreparation) || (oProject.Status == ProjectStatusType.UnderConstruction))
            {
                this.RowTenderPreparation.Visible = (oProject.Status < ProjectStatusType.InProgress);
                RowTenderPreparationCompleted.Visible = false;
                return;
            }
            RowTenderPreparation.Visible = false;
            RowTenderPreparationCompleted.Visible = true;
            if (oProject.ParentID == 0)
            {
                if ((oProject.ApprovalStatus > ApprovalStatus.TenderPreparation) && (oProject.ApprovalStatus <= ApprovalStatus.Underway))
                {

                    LinkButtonReturnToPreparationPhase.Visible = (oProject.Status < ProjectStatusType.InProgress);
                    LinkButtonReturnToPreparationPhase.Enabled = RoleManager.IsEnable(UserID, oProject.ID, Function.ReturnTenderPrep, Permisson.AllowUse);
                    return;
                }
            }
            this.LinkButtonReturnToPreparationPhase.Visible = false;
        }
        /// <summary>
        /// First step of publishing. It checks that every vendor of a tender with sub projects is
        /// linked to at least one sub tender, then that documents and dates exist and every
        /// document validates. Only then does it show the password panel; the actual publish
        /// happens in LinkButtonPublishTenderConfirm_Click.
        /// </summary>
        protected void LinkButtonPublishTender_Click(object sender, EventArgs e)
        {
            Project oProject = new Project(System.Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
            Documents oDocs = new Documents(System.Convert.ToInt32(Request.QueryString["ProjectID"]), UserID, true);
            if (Project.GetHasSubProjects(oProject.ID))
            {
                Projects oSubs = new Projects(UserID, false, false);
                oSubs.LoadLinkedTenders(oProject.ID);
                UnitProjectLinkList oLinks = new UnitProjectLinkList(UserID, oProject.ID, false);
                oLinks.LoadVendorUnitsByProject();
                // For each vendor unit on the main tender, the sub tenders are searched until one
                // holds a link to the same unit. The first vendor with no such link is named in
                // the alert and publishing stops.
                foreach (UnitProjectLink oLink in oLinks)
                {
                    bool accessFound = false;
                    foreach (Project oSub in oSubs)
                    {
                        UnitProjectLinkList oSubLinks = new UnitProjectLinkList(UserID, oSub.ID, false);
                        oSubLinks.LoadVendorUnitsByProject();
                        foreach (UnitProjectLink oSubLink in oSubLinks)
                        {
                            if (oSubLink.UnitID == oLink.UnitID)
                            {
                                accessFound = true;
                                break;
                            }

                        }
                        if (accessFound)
                            break;
                    }
                    if (!accessFound)
                    {
                        Alert(string.Format(GetLocalResourceObject("LabelAlert.NoVendorAccessToSubtender").ToString(), oLink.BusinessName));
                        return;
                    }
                }
            }
            // Missing documents or either publication date give the add-documents alert, and the
            // password panel stays closed.
            if ((oDocs.Count == 0) || (oProject.Publication_from == DateTime.MinValue) || (oProject.Publication_To == DateTime.MinValue))
            {
                Alert(GetLocalResourceObject("AlertMSG.AddDocuments").ToString());
                PanelEnterPublishPassword.Visible = false;
            }
            else
            {
                bool bValidDocs = true;
                // The first invalid document is named in the alert, and that is enough to keep the
                // password panel closed.
                foreach (Document oDoc in oDocs)
                {
                    ValidateError valError = oDoc.GetValidation(ValidateOption.PublishTenderDocument);
                    if (valError != ValidateError.Valid)
                    {
                        bValidDocs = false;
                        Alert(string.Format(GetLocalResourceObject("AlertMSG.IncompleteItems").ToString(), oDoc.Name));
                        break;
                    }
                }
                if (bValidDocs)
                {
                    PanelEnterPublishPassword.Visible = true;
                }
                else
                {
                    PanelEnterPublishPassword.Visible = false;
                }
            }
        }
        /// <summary>
        /// Rechecks the user's password, then publishes immediately and sends invitations on
        /// success. It redirects to ShowProject.aspx whether or not the publish succeeded.
        /// </summary>
        protected void LinkButtonPublishTenderConfirm_Click(object sender, EventArgs e)
        {
            // The check hashes UserID followed by the typed text with SHA1 through
            // FormsAuthentication. Example: user 42 typing abc hashes the string 42abc. The result
            // must match User.Password exactly, CompareTo returning 0.
            string encryptedPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(UserID.ToString() + TextBoxPublisTenderPassword.Text, "SHA1");
            User oUser = new User(UserID, "");
            Project oProject = new Project(System.Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
            if (oUser.Password.CompareTo(encryptedPassword) == 0)
            {
                // Invitations go out only when PublishImmediately reports success; otherwise the
                // StatusManager's m_StatusMessage is put into the not-ready alert.
                if (oProject.StatusManager.PublishImmediately(UserID))
                {
                    Notify.SendInvitationToTender(oProject);
                }
                else
                {
                     Alert(string.Format(GetLocalResourceObject("AlertMSG.NotReady").ToString(), oProject.StatusManager.m_StatusMessage));
                }
                Response.Redirect(string.Format("ShowProject.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
            }
            else
            {
                Alert(GetLocalResourceObject("AlertMSG.IncorrectPassword").ToString());
            }
        }
        /// <summary>
        /// Only reveals the password panel; the bids are opened in
        /// LinkButtonOpenBidsPassword_Click.
        /// </summary>
        protected void LinkButtonOpenBids_Click(object sender, EventArgs e)
        {
            PanelOpenBidsPassword.Visible = true;
        }
        /// <summary>
        /// After a password match, forces the bid-opening approval through, raises BidOpened so
        /// subscribers run before the redirect, then reloads ShowProject.aspx.
        /// </summary>
        protected void LinkButtonOpenBidsPassword_Click(object sender, EventArgs e)
        {
            string encryptedPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(UserID.ToString() + TextBoxOpenBidsPassword.Text, "SHA1");
            User oUser = new User(UserID, "");
            Project oProject = new Project(System.Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
            if (oUser.Password.CompareTo(encryptedPassword) == 0)
            {
                oProject.StatusManager.ForceBidOpeningApproval(UserID);
                OnBidOpened(new ChangeEventArgs());
                Response.Redirect(string.Format("ShowProject.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
            }
            else
            {
                Alert(GetLocalResourceObject("AlertMSG.IncorrectPassword").ToString());
            }
        }
        /// <summary>
        /// Raised after bids are opened, so the hosting page can react before the redirect.
        /// </summary>
        public event OnChangeEventHandler BidOpened;
        /// <summary>
        /// Invokes BidOpened only if a handler is attached; with no subscribers the call does
        /// nothing.
        /// </summary>
        protected virtual void OnBidOpened(ChangeEventArgs e)
        {
            if (BidOpened != null)
            {
                BidOpened(this, e);
            }
        }
        /// <summary>
        /// For data rows, reads the link id from cell 2, ticks CheckBoxShortlisted if that link is
        /// Selected, and wires the checkbox click to the client function CheckChangeShortList with
        /// the link id.
        /// </summary>
        protected void dgVendorShortlist_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item.ItemType == GridItemType.Item || e.Item.ItemType == GridItemType.AlternatingItem || e.Item.ItemType == GridItemType.EditItem)
            {
                // Convert.ToInt32 requires cell 2 to render a plain integer; any other column
                // order or formatting throws here.
                int iLinkID = Convert.ToInt32((e.Item.Cells[2].Text));
                UnitProjectLink oLink = new UnitProjectLink(iLinkID, 1);
                if (oLink.SubmissionStatus == BidSubmissionStatus.Selected)
                {
                    ((CheckBox)e.Item.FindControl("CheckBoxShortlisted")).Checked = true;
                }
                ((CheckBox)e.Item.FindControl("CheckBoxShortlisted")).Attributes.Add("onclick", string.Format("CheckChangeShortList(this,{0})", iLinkID));
            }
        }
        /// <summary>
        /// Shows the shortlist row and binds it; the row is hidden again by
        /// LinkButtonCloseShortlist_Click.
        /// </summary>
        protected void LinkButtonShortListVendor_Click(object sender, EventArgs e)
        {
            RowVendorShortlist.Visible = true;
            BindVendorShortlist(System.Convert.ToInt32(Request.QueryString["ProjectID"]));
        }
        protected void LinkButtonAwardContract_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Handles AJAX commands of the form COMMAND|payload. UPDATE and DELETE take a unit project
        /// link id; REFRESH takes a comma-separated list whose first value is a project id. The
        /// argument must contain a '|', because aArguments[1] is read before the switch, whatever
        /// the command.
        /// </summary>
        protected void RadAjaxPanel1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
        {
            string argument = e.Argument;
            string[] aArguments = argument.Split('|');
            string[] aNew = aArguments[1].Split(',');
            switch (aArguments[0])
            {
                // Example: UPDATE|57 marks link 57 as Selected, applies the same change to the
                // vendor's links on related tenders, and rebinds the winner row so it can appear
                // at once.
                case "UPDATE":
                    {
                        UnitProjectLink oLink = new UnitProjectLink(System.Convert.ToInt32(aArguments[1]), UserID);
                        oLink.SubmissionStatus = BidSubmissionStatus.Selected;
                        TendersSubmissionSetting(BidSubmissionStatus.Selected, oLink.UnitID);
                        RebindSelectWinningBid();
                    }
                    break;
                // DELETE returns the link to Submitted; on a linked tender
                // TendersSubmissionSetting leaves the parent link unchanged.
                case "DELETE":
                    UnitProjectLink xLink = new UnitProjectLink(System.Convert.ToInt32(aArguments[1]), UserID);
                    xLink.SubmissionStatus = BidSubmissionStatus.Submitted;
                    TendersSubmissionSetting(BidSubmissionStatus.Submitted, xLink.UnitID);
                    RebindSelectWinningBid();
                    break;
                // Example: REFRESH|12,3 rebuilds the table for project 12; values after the first
                // comma are ignored.
                case "REFRESH":
                    Initialize(System.Convert.ToInt32(aNew[0]));
                    break;
                default:
                    break;

            }
        }
        /// <summary>
        /// Mirrors a vendor's shortlist change onto related tenders. From a top-level project,
        /// every linked tender's link for that vendor is moved between Submitted and Selected. From
        /// a linked tender, only the parent link is promoted to Selected.
        /// </summary>
        void TendersSubmissionSetting(BidSubmissionStatus BidSubmission, int iVendorID)
        {
            Project oProject = new Project(System.Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
            if (oProject.ParentID == 0)
            {
                Projects oTenders = new Projects(UserID);
                oTenders.LoadLinkedTenders(System.Convert.ToInt32(Request.QueryString["ProjectID"]));
                foreach (Project SubTender in oTenders)
                {
                    UnitProjectLinkList links = new UnitProjectLinkList(UserID, SubTender.ID, false);
                    UnitProjectLink selectedSubLink = links.GetUnitProjectLinkID(iVendorID);
                    // GetUnitProjectLinkID gives null when the vendor has no link on that tender,
                    // and that tender is skipped.
                    if (selectedSubLink != null)
                    {
                        switch (BidSubmission)
                        {
                            case BidSubmissionStatus.Selected:
                                // A link changes only from the expected previous state, so links
                                // in any other state, such as bids never submitted, are left
                                // alone.
                                if (selectedSubLink.SubmissionStatus == BidSubmissionStatus.Submitted)
                                {
                                    selectedSubLink.SubmissionStatus = BidSubmissionStatus.Selected;
                                }
                                break;
                            case BidSubmissionStatus.Submitted:
                                if (selectedSubLink.SubmissionStatus == BidSubmissionStatus.Selected)
                                {
                                    selectedSubLink.SubmissionStatus = BidSubmissionStatus.Submitted;
                                }
                                break;

                        }
                    }
                }
            }
            else
            {
                UnitProjectLinkList parentLinks = new UnitProjectLinkList(UserID, oProject.ParentID, false);
                UnitProjectLink selectedParentLink = parentLinks.GetUnitProjectLinkID(iVendorID);
                if (selectedParentLink != null)
                {
                    // Only promotion to Selected reaches the parent; the default case means
                    // removing a vendor on a linked tender never removes it from the parent.
                    switch (BidSubmission)
                    {
                        case BidSubmissionStatus.Selected:
                            if (selectedParentLink.SubmissionStatus == BidSubmissionStatus.Submitted)
                            {
                                selectedParentLink.SubmissionStatus = BidSubmissionStatus.Selected;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }


        }
        /// <summary>
        /// Redirecting to the same URL triggers a fresh first-load request, so the whole table is
        /// rebuilt from current data after shortlist changes.
        /// </summary>
        protected void LinkButtonCloseShortlist_Click(object sender, EventArgs e)
        {
            RowVendorShortlist.Visible = false;
            Response.Redirect(Request.RawUrl);
        }
        protected void LinkButtonPublishPasswordCancel_Click(object sender, EventArgs e)
        {
            PanelEnterPublishPassword.Visible = false;
        }
        protected void LinkButtonOpenBidsCancel_Click(object sender, EventArgs e)
        {
            PanelOpenBidsPassword.Visible = false;
        }
        protected void LinkButtonReturnToPreparationPhase_Click(object sender, EventArgs e)
        {
            PanelRestartPreparationPassword.Visible = true;
        }
        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            PanelRestartPreparationPassword.Visible = false;
        }
        protected void LinkButtonSelectWinningBid_Click(object sender, EventArgs e)
        {
            this.RowSelectWinningBidVendorList.Visible = true;
            BindWinningBidVendorList();
        }
        protected void LinkButtonSelectWinningBidCancel_Click(object sender, EventArgs e)
        {
            RowSelectWinningBidVendorList.Visible = false;
        }
        protected void LinkButtonStartAwardApproval_Click(object sender, EventArgs e)
        {
            RowSelectWinningBidVendorList.Visible = true;
        }
        /// <summary>
        /// With a real vendor chosen (not the placeholder at index 0), moves to the password step
        /// in Panel4 and hides the first-step buttons; with the placeholder, nothing changes.
        /// </summary>
        protected void LinkButtonSelectBidConfirm_Click(object sender, EventArgs e)
        {
            if (DropDownListSelectWinningBid.SelectedIndex > 0)
            {
                Panel4.Visible = true;
                LinkButtonSelectBidConfirm.Visible = false;
                LinkButtonSelectWinningBidCancel.Visible = false;
            }
        }
        /// <summary>
        /// Awards the main tender to a vendor. Every document must validate for SelectWinningBid
        /// with that vendor; the first failure alerts and returns false. With award approval
        /// required, it starts the approval and emails the approvers; otherwise it starts and
        /// force-approves at once. A project with no documents never enters the loop and returns
        /// false.
        /// </summary>
        private bool SelectOneVendor(int iVendorID)
        {
            Project oProject = new Project(System.Convert.ToInt32(System.Convert.ToInt32(Request.QueryString["ProjectID"])), "", UserID);
            BusinessUnit oBU = new BusinessUnit(iVendorID, "");
            Documents oDocs = new Documents(oProject.ID, UserID, true);
            for (int i = 0; i < oDocs.Count; i++)
            {
                oDocs[i].SelectedVendorUnitID = iVendorID;
                if (oDocs[i].GetValidation(ValidateOption.SelectWinningBid) != ValidateError.Valid)
                {
                    Alert(string.Format(GetLocalResourceObject("AlertMSG.NotAccepted").ToString(), oBU.Name));
                    return false;
                }
                // The award starts only after the last document has passed, inside the loop's
                // final pass. Any earlier failure has already returned false.
                if (i == (oDocs.Count - 1))
                {
                    if (oProject.OptionRequireAwardApproval)
                    {
                        oProject.StatusManager.StartAwardApproval(iVendorID);
                        UserProjectRoleLinkList oApprovers = UserProjectRoleLinkList.GetApproverList(ApprovalType.AwardingVendor, oProject.ID, UserID);
                        string failedNotifications = "";
                        foreach (UserProjectRoleLink link in oApprovers)
                        {
                            // Each approver's earlier award approval is cleared to
                            // DateTime.MinValue, so approvals from a previous round do not count
                            // for this vendor.
                            link.ApproveAwarding = DateTime.MinValue;
                            // Only a top-level project emails its approvers; linked tenders still
                            // clear approvals but send no mail here.
                            if (oProject.ParentID == 0)
                            {
                                string mailSubject = string.Format(GetLocalResourceObject("AlertMSG.ApprovalRequired").ToString(), oProject.Name);
                                string[] mailParts = new string[1];
                                mailParts[0] = GetLocalResourceObject("AlertMSG.PleaseApprove").ToString() + " " + new BusinessUnit(iVendorID, "").BusinessName;
                                string failResult = TSMail.SendOut(MailTemplate.RequestApproval, UserID, link.UserID, mailSubject, mailParts);
                                if (failResult.CompareTo("") != 0)
                                {
                                    // Failure texts are joined with " - " after each one. Example:
                                    // two failures give "first - second - ". An empty result means
                                    // every mail was sent, and no alert is registered.
                                    failedNotifications += failResult + " - ";
                                }
                            }
                        }
                        if (failedNotifications.CompareTo("") != 0)
                        {
                            string alert = "alert('" + GetLocalResourceObject("AlertMSG.NoEmailSent").ToString() + " " + failedNotifications + "');";
                            RegisterJavaScript(alert);

                        }
                        // With award approval required, true is returned as soon as the approval
                        // has started, even if some emails failed.
                        return true;
                    }
                    else
                    {
                        oProject.StatusManager.StartAwardApproval(iVendorID);
                        // Without award approval, the result is whatever ForceApproveAwarding
                        // reports.
                        return oProject.StatusManager.ForceApproveAwarding(UserID);
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Awards one linked sub tender to the same vendor. It does no document validation, since
        /// CkBAward_CheckedChanged already validated when the box was ticked, and it emails
        /// approvers whatever the project's ParentID.
        /// </summary>
        private void SelectOneVendor(int iVendorID, int iProjectID)
        {
            Project oProject = new Project(iProjectID, "", UserID);
            if (oProject.OptionRequireAwardApproval)
            {
                oProject.StatusManager.StartAwardApproval(iVendorID);
                UserProjectRoleLinkList oApprovers = UserProjectRoleLinkList.GetApproverList(ApprovalType.AwardingVendor, oProject.ID, UserID);
                string failedNotifications = "";
                foreach (UserProjectRoleLink link in oApprovers)
                {
                    link.ApproveAwarding = DateTime.MinValue;
                    string mailSubject = string.Format(GetLocalResourceObject("AlertMSG.ApprovalRequired").ToString(), oProject.Name);
                    string[] mailParts = new string[1];
                    mailParts[0] = GetLocalResourceObject("AlertMSG.PleaseApprove").ToString() + " " + new BusinessUnit(iVendorID, "").BusinessName;
                    string failResult = TSMail.SendOut(MailTemplate.RequestApproval, UserID, link.UserID, mailSubject, mailParts);
                    if (failResult.CompareTo("") != 0)
                    {
                        failedNotifications += failResult + " - ";
                    }
                }
                if (failedNotifications.CompareTo("") != 0)
                {

                    string alert = "alert('" + GetLocalResourceObject("AlertMSG.NoEmailSent").ToString() + " " + failedNotifications + "');";
                    RegisterJavaScript(alert);
                }
            }
            else
            {
                oProject.StatusManager.StartAwardApproval(iVendorID);
                oProject.StatusManager.ForceApproveAwarding(UserID);
            }
        }
        /// <summary>
        /// Stores the chosen award date once: it does nothing if no date is picked or a date
        /// already exists. It stamps the update time and user, moves every project reminder
        /// relative to the new date, then reloads the page.
        /// </summary>
        protected void LinkButtonSetContractAwardDate_Click(object sender, EventArgs e)
        {
            if (RadDatePicker1.SelectedDate != null)
            {
                Project oProject = new Project(System.Convert.ToInt32(System.Convert.ToInt32(Request.QueryString["ProjectID"])), "", UserID);
                if (oProject.AwardedDate == DateTime.MinValue)
                {
                    oProject.AwardedDate = (DateTime)RadDatePicker1.SelectedDate;
                    oProject.UpdateTime = Globals.TimeZoneOffSet;
                    oProject.UpdateUserID = UserID;
                    ReminderList oReminders = new ReminderList(oProject, UserID, false, oProject.ID);
                    oReminders.LoadRemindersByProject();
                    foreach (BeldeRen.Reminder oReminder in oReminders)
                    {
                        // Reminders keep their offsets relative to the award date. Example:
                        // RelativeDays 30 with RelativeAlarmDays 25 puts the due date 30 days and
                        // the alarm 25 days after the chosen date.
                        oReminder.AlarmTime = ((DateTime)RadDatePicker1.SelectedDate).AddDays(oReminder.RelativeAlarmDays);
                        oReminder.DueDate = ((DateTime)RadDatePicker1.SelectedDate).AddDays(oReminder.RelativeDays);
                    }
                    Response.Redirect(Request.RawUrl);
                }
            }
        }
        /// <summary>
        /// Same pattern as the award date: sets ContractPreperationEnd only if a date is picked and
        /// none is stored yet, stamps the update time and user, and reloads.
        /// </summary>
        protected void LinkButtonSetContractPreparationEndDate_Click(object sender, EventArgs e)
        {
            if (RadDatePickerContractPreparationEnd.SelectedDate != null)
            {
                Project oProject = new Project(System.Convert.ToInt32(System.Convert.ToInt32(Request.QueryString["ProjectID"])), "", UserID);
                if (oProject.ContractPreperationEnd == DateTime.MinValue)
                {
                    oProject.ContractPreperationEnd = (DateTime)RadDatePickerContractPreparationEnd.SelectedDate;
                    oProject.UpdateTime = Globals.TimeZoneOffSet;
                    oProject.UpdateUserID = UserID;
                    Response.Redirect(Request.RawUrl);
                }
            }
        }
        /// <summary>
        /// After the same UserID-plus-password SHA1 check as publishing, resets the project to the
        /// tender preparation phase and reloads ShowProject.aspx.
        /// </summary>
        protected void LinkButtonConfirmTenderPreparationPassword_Click(object sender, EventArgs e)
        {
            string encryptedPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(UserID.ToString() + TextBoxConfirmTenderPreparationPassword.Text, "SHA1");
            User oUser = new User(UserID, "");
            Project oProject = new Project(System.Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
            if (oUser.Password.CompareTo(encryptedPassword) == 0)
            {
                oProject.StatusManager.ResetToTenderPreparationPhase();
                Response.Redirect(string.Format("ShowProject.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
            }
            else
            {
                Alert(GetLocalResourceObject("AlertMSG.IncorrectPassword").ToString());
            }
        }
        /// <summary>
        /// Navigation here is done by registered script rather than Response.Redirect, because a
        /// server redirect ends the response and the alert registered by SendInvitatonsToVendor
        /// would never reach the browser.
        /// </summary>
        protected void LinkButtonSendInvitationsToVendor_Click(object sender, EventArgs e)
        {
            Project oProject = new Project(System.Convert.ToInt32(Request.QueryString["ProjectID"]), "", UserID);
            SendInvitatonsToVendor(oProject);
            RegisterJavaScript(string.Format("window.location.href='ShowProject.aspx?ProjectID={0}'; ", Request.QueryString["ProjectID"]));
        }
        /// <summary>
        /// Sends invitations only from Underway through BidOpeningApproval inclusive.
        /// Notify.SendInvitationToTender returns a list of failures; an empty list gives the
        /// success alert, anything else lists the failures.
        /// </summary>
        private void SendInvitatonsToVendor(Project oProject)
        {
            if ((oProject.ApprovalStatus >= ApprovalStatus.Underway) && (oProject.ApprovalStatus <= ApprovalStatus.BidOpeningApproval))
            {
                string sNotificationFailedList = Notify.SendInvitationToTender(oProject);
                if (sNotificationFailedList.Length == 0)
                {
                    // The C# literal \\n becomes \n inside the script, so the alert shows the
                    // message and the project name on separate lines; single quotes in the
                    // resource text are escaped.
                    RegisterJavaScript(string.Format("alert('{0}\\n{1}'); ", GetLocalResourceObject("AlertMSG.NotificationSentOK").ToString().Replace("'", "\\'"), oProject.Name));
                }
                else
                {
                    RegisterJavaScript(string.Format("alert('{0}\\n{1}\\n{2}'); ", GetLocalResourceObject("AlertMSG.NotificationErrors").ToString().Replace("'", "\\'"), sNotificationFailedList, oProject.Name));
                }
            }
        }
        /// <summary>
        /// Shows the recovery password panel and wires the Enter key here rather than in Page_Load,
        /// so the binding is made whenever the panel opens.
        /// </summary>
        protected void LinkButtonRecoverTender_Click(object sender, EventArgs e)
        {
            PanelRecoverTender.Visible = true;
            TextBoxRecoverTenderPassword.Attributes.Add("onkeypress", string.Format("LinkButtonActionClicking('{0}',event);", LinkButtonRecoverTenderConfirm.ClientID));

        }
        /// <summary>
        /// After the password check, recovers the project according to how far it had got. From
        /// Underway on, its status is set back to Underway. Earlier, a master is reset to an
        /// under-construction template and any other project to tender preparation.
        /// </summary>
        protected void LinkButtonRecoverTenderConfirm_Click(object sender, EventArgs e)
        {
            string encryptedPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(UserID.ToString() + TextBoxRecoverTenderPassword.Text, "SHA1");
            User oUser = new User(UserID, "");
            Project oProject = new Project(System.Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
            if (oUser.Password.CompareTo(encryptedPassword) == 0)
            {
                if (oProject.ApprovalStatus >= ApprovalStatus.Underway)
                {
                    oProject.StatusManager.SetStatus(ProjectStatusType.Underway);
                }
                else
                {
                    if (oProject.isMaster)
                    {
                        oProject.StatusManager.ResetTemplateToUnderConstruction();
                    }
                    else
                    {
                        oProject.StatusManager.ResetToTenderPreparationPhase();
                    }
                }
                Response.Redirect(string.Format("ShowProject.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
            }
            else
            {
                Alert(GetLocalResourceObject("AlertMSG.IncorrectPassword").ToString());
            }
        }
        protected void LinkButtonRecoverTenderCancel_Click(object sender, EventArgs e)
        {
            PanelRecoverTender.Visible = false;
        }
        /// <summary>
        /// Sends the approver to the approval page for team publication first; a user who must
        /// approve both team and purchasing reaches purchasing only after the team approval is
        /// done.
        /// </summary>
        protected void LinkButtonApprovePublication_Click(object sender, EventArgs e)
        {
            if (MustApprove(UserID, System.Convert.ToInt32(Request.QueryString["ProjectID"]), ApprovalType.TeamPublish))
            {
                Response.Redirect(string.Format("ShowApproval.aspx?ProjectID={0}&ApprovalType={1}", Request.QueryString["ProjectID"], (int)ApprovalType.TeamPublish));
            }
            else if (MustApprove(UserID, System.Convert.ToInt32(Request.QueryString["ProjectID"]), ApprovalType.PurchasingPublish))
            {
                Response.Redirect(string.Format("ShowApproval.aspx?ProjectID={0}&ApprovalType={1}", Request.QueryString["ProjectID"], (int)ApprovalType.PurchasingPublish));
            }
        }
        /// <summary>
        /// Checks the password typed into TextBoxRecoverTenderPassword and, on a match, only
        /// redirects to ShowProject.aspx; no approval status is changed here.
        /// </summary>
        protected void LinkButtonApprovePublicationConfirm_Click(object sender, EventArgs e)
        {

            string encryptedPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(UserID.ToString() + TextBoxRecoverTenderPassword.Text, "SHA1");
            User oUser = new User(UserID, "");
            Project oProject = new Project(System.Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
            if (oUser.Password.CompareTo(encryptedPassword) == 0)
            {

                Response.Redirect(string.Format("ShowProject.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
            }
            else
            {
                Alert(GetLocalResourceObject("AlertMSG.IncorrectPassword").ToString());
            }
        }
        /// <summary>
        /// Same password check and redirect as the confirm handler, again without any status
        /// change.
        /// </summary>
        protected void LinkButtonApprovePublicationReject_Click(object sender, EventArgs e)
        {
            string encryptedPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(UserID.ToString() + TextBoxRecoverTenderPassword.Text, "SHA1");
            User oUser = new User(UserID, "");
            Project oProject = new Project(System.Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
            if (oUser.Password.CompareTo(encryptedPassword) == 0)
            {
                Response.Redirect(string.Format("ShowProject.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
            }
            else
            {
                Alert(GetLocalResourceObject("AlertMSG.IncorrectPassword").ToString());
            }
        }
        protected void LinkButtonApprovePublicationCancel_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// When a real vendor is chosen, lists the sub tenders of this project that the vendor
        /// takes part in. The grid shows only if there is at least one; the placeholder choice
        /// hides it.
        /// </summary>
        protected void DropDownListSelectWinningBid_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (DropDownListSelectWinningBid.SelectedIndex > 0)
            {
                Projects oSubs = new Projects(UserID);
                // Both values go through int.Parse, so the drop-down value and the ProjectID query
                // value must be valid integers.
                oSubs.LoadSubProjectsByVendor(int.Parse(DropDownListSelectWinningBid.SelectedValue), int.Parse(Request.QueryString["ProjectID"].ToString()));
                if (oSubs.Count > 0)
                {
                    RGSubTenders.Visible = true;
                    RGSubTenders.DataSource = oSubs;
                    RGSubTenders.DataBind();
                }
                else
                {
                    RGSubTenders.Visible = false;
                }
            }
            else
            {
                RGSubTenders.Visible = false;
            }
        }
        protected void TextBox1_TextChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Final step of choosing a winner. After the password check and a real vendor selection,
        /// it awards the main tender and then each ticked sub tender. It completes the award
        /// approval if the process was already complete, then reloads ShowProject.aspx.
        /// </summary>
        protected void btnWinningBidConfirm_Click(object sender, EventArgs e)
        {
            string encryptedPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(UserID.ToString() + TextBox1.Text, "SHA1");
            User oUser = new User(UserID, "");
            Project oProject = new Project(System.Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
            if (oUser.Password.CompareTo(encryptedPassword) == 0)
            {
                // The placeholder value 0 makes the handler return without any message.
                if (System.Convert.ToInt32(DropDownListSelectWinningBid.SelectedValue) != 0)
                {
                    bool bSubOk = true;
                    // If the sub tender grid has rows, at least one CkBAward must be ticked; an
                    // empty grid leaves bSubOk true.
                    if (RGSubTenders.Items.Count > 0)
                    {
                        bSubOk = false;
                        foreach (GridDataItem oItem in RGSubTenders.Items)
                        {
                            CheckBox cTemp = (CheckBox)oItem.FindControl("CkBAward");
                            if (cTemp.Checked)
                            {
                                bSubOk = true;
                            }
                        }
                    }
                    // Projects without sub projects always pass; projects with sub projects pass
                    // only with bSubOk. Example: sub projects exist but the grid has no rows, so
                    // bSubOk stays true and the award goes ahead.
                    if (((Project.GetHasSubProjects(oProject.ID) && bSubOk != false) || !Project.GetHasSubProjects(oProject.ID)))
                    {
                        // The main tender is awarded first; if that fails, no sub tender is
                        // touched and the user gets the need-submitted alert.
                        if (!SelectOneVendor(int.Parse(DropDownListSelectWinningBid.SelectedValue)))
                        {
                            Alert(GetLocalResourceObject("AlertMSG.NeedSubmitted").ToString());
                            return;
                        }
                        foreach (GridDataItem oItem in RGSubTenders.Items)
                        {
                            CheckBox cTemp = (CheckBox)oItem.FindControl("CkBAward");
                            if (cTemp.Checked)
                            {
                                SelectOneVendor(int.Parse(DropDownListSelectWinningBid.SelectedValue), int.Parse(oItem.GetDataKeyValue("ID").ToString()));
                            }
                        }

                        // oProject was loaded at the start of this handler, before SelectOneVendor
                        // ran, so this tests the award process state as loaded then.
                        if (oProject.AwardApprovalProcess == status.Complete)
                        {
                            oProject.StatusManager.CompleteAwardApproval();
                        }
                        Response.Redirect(string.Format("ShowProject.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
                    }
                    else
                    {
                        Alert(GetLocalResourceObject("SelectOneSubtender").ToString());
                    }
                }
            }
            else
            {
                Alert(GetLocalResourceObject("AlertMSG.IncorrectPassword").ToString());
            }
        }
        /// <summary>
        /// Cancels the password step: hides Panel4 and brings back the vendor confirm and cancel
        /// buttons.
        /// </summary>
        protected void LinkButton3_Click(object sender, EventArgs e)
        {
            Panel4.Visible = false;
            LinkButtonSelectBidConfirm.Visible = true;
            LinkButtonSelectWinningBidCancel.Visible = true;
        }
        /// <summary>
        /// Each assign button opens ManageApprovals.aspx with the approval type as an integer and
        /// the current project id.
        /// </summary>
        protected void LinkButtonConfigureTA_Click(object sender, EventArgs e)
        {
            Response.Redirect(string.Format("ManageApprovals.aspx?ApprovalType={0}&ProjectID={1}", (int)ApprovalType.TeamPublish, Request.QueryString["ProjectID"]));
        }
        protected void LinkButtonAssignPurchasingApprovers_Click(object sender, EventArgs e)
        {
            Response.Redirect(string.Format("ManageApprovals.aspx?ApprovalType={0}&ProjectID={1}", (int)ApprovalType.PurchasingPublish, Request.QueryString["ProjectID"]));
        }
        protected void LinkButtonAssignAFEApprovers_Click(object sender, EventArgs e)
        {
            Response.Redirect(string.Format("ManageApprovals.aspx?ApprovalType={0}&ProjectID={1}", (int)ApprovalType.AFE, Request.QueryString["ProjectID"]));
        }
        protected void LinkButtonAssignBidOpeningApprovers_Click(object sender, EventArgs e)
        {

        }
        protected void LinkButtonAssignAwardApprovers_Click(object sender, EventArgs e)
        {
            Response.Redirect(string.Format("ManageApprovals.aspx?ApprovalType={0}&ProjectID={1}", (int)ApprovalType.AwardingVendor, Request.QueryString["ProjectID"]));
        }
        /// <summary>
        /// Opens approver management for BidOpening. BindAssignInternalUsers also shows this button
        /// for award approval, since both use the BidOpeningApprover role.
        /// </summary>
        protected void LinkButtonAssignBidOpeningApprovers_Click1(object sender, EventArgs e)
        {
            Response.Redirect(string.Format("ManageApprovals.aspx?ApprovalType={0}&ProjectID={1}", (int)ApprovalType.BidOpening, Request.QueryString["ProjectID"]));
        }
        /// <summary>
        /// Starts the publication approvals. It first applies the same check as publishing: every
        /// vendor of a tender with sub projects must be linked to at least one sub tender. Then it
        /// notifies the team and purchasing approvers whose approval became pending and reloads.
        /// </summary>
        protected void LinkButtonStartPublicationApproval_Click(object sender, EventArgs e)
        {

            Project oProject = new Project(System.Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
            if (Project.GetHasSubProjects(oProject.ID))
            {
                Projects oSubs = new Projects(UserID, false, false);
                oSubs.LoadLinkedTenders(oProject.ID);
                UnitProjectLinkList oLinks = new UnitProjectLinkList(UserID, oProject.ID, false);
                oLinks.LoadVendorUnitsByProject();
                foreach (UnitProjectLink oLink in oLinks)
                {
                    bool accessFound = false;
                    foreach (Project oSub in oSubs)
                    {
                        UnitProjectLinkList oSubLinks = new UnitProjectLinkList(UserID, oSub.ID, false);
                        oSubLinks.LoadVendorUnitsByProject();
                        foreach (UnitProjectLink oSubLink in oSubLinks)
                        {
                            if (oSubLink.UnitID == oLink.UnitID)
                            {
                                accessFound = true;
                                break;
                            }

                        }
                        if (accessFound)
                            break;
                    }
                    if (!accessFound)
                    {
                        Alert(string.Format(GetLocalResourceObject("LabelAlert.NoVendorAccessToSubtender").ToString(), oLink.BusinessName));
                        return;
                    }
                }
            }
            // StartTeamApproval returns false when the approval cannot start, and its
            // StatusMessage is shown in the alert. On success the TA and PA statuses decide who is
            // notified, since only pending approvals need approvers.
            if (oProject.StatusManager.StartTeamApproval())
            {
                if (oProject.TAStatus == status.PendingApproval)
                {
                    Notify.NotifyPublicationApproverTA(oProject);
                    Alert(GetLocalResourceObject("LabelAlert.TeamApprovalStated").ToString());
                }
                if (oProject.PAStatus == status.PendingApproval)
                {
                    Notify.NotifyPublicationApproverPA(oProject);
                    Alert(GetLocalResourceObject("LabelAlert.TeamApprovalStated").ToString());
                }
                Response.Redirect(Request.RawUrl);
            }
            else
            {
                Alert(string.Format(GetLocalResourceObject("LabelAlert.TeamApprovalNotStart").ToString(), oProject.StatusManager.StatusMessage));

            }
        }
        /// <summary>
        /// Starts the AFE approval and notifies the next approver. A non-empty result from
        /// NotifyNextAFEApprover lists failed mails and adds a warning before the started alert.
        /// </summary>
        protected void LinkButtonStartFinancialApproval_Click(object sender, EventArgs e)
        {

            Project oProject = new Project(System.Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
            if (oProject.StatusManager.StartAFE())
            {
                string failedMessage = Notify.NotifyNextAFEApprover(oProject);
                if (failedMessage != "")
                {
                    Alert(string.Format(GetLocalResourceObject("LabelAlert.NoEmailSent").ToString(), failedMessage));
                }
                Alert(GetLocalResourceObject("LabelAlert.AFEApprovalStarted").ToString());
                Response.Redirect(Request.RawUrl);
            }
            else
            {
                Alert(string.Format(GetLocalResourceObject("LabelAlert.AFEApprovalNotStart").ToString(), oProject.StatusManager.StatusMessage));
            }
        }
        /// <summary>
        /// Starts a supplementary AFE approval flagged as over budget, then notifies and reloads
        /// the same way as the first AFE start.
        /// </summary>
        protected void LinkButtonSupplementaryApprovalOut_Click(object sender, EventArgs e)
        {
            Project oProject = new Project(System.Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
            if (oProject.StatusManager.StartSuppAFEOverBudget())
            {
                string failedMessage = Notify.NotifyNextAFEApprover(oProject);
                if (failedMessage != "")
                {
                    Alert(string.Format(GetLocalResourceObject("LabelAlert.NoEmailSent").ToString(), failedMessage));
                }
                Alert(GetLocalResourceObject("LabelAlert.AFEApprovalStarted").ToString());
                Response.Redirect(Request.RawUrl);
            }
            else
            {
                Alert(string.Format(GetLocalResourceObject("LabelAlert.AFEApprovalNotStart").ToString(), oProject.StatusManager.StatusMessage));

            }
        }
        /// <summary>
        /// Starts a supplementary AFE approval flagged as within budget, with the same notify,
        /// alert and reload steps.
        /// </summary>
        protected void LinkButtonSupplementaryApprovalIn_Click(object sender, EventArgs e)
        {
            Project oProject = new Project(System.Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);
            if (oProject.StatusManager.StartSuppAFEWithinBudget())
            {
                string failedMessage = Notify.NotifyNextAFEApprover(oProject);
                if (failedMessage != "")
                {
                    Alert(string.Format(GetLocalResourceObject("LabelAlert.NoEmailSent").ToString(), failedMessage));
                }
                Alert(GetLocalResourceObject("LabelAlert.AFEApprovalStarted").ToString());
                Response.Redirect(Request.RawUrl);
            }
            else
            {
                Alert(string.Format(GetLocalResourceObject("LabelAlert.AFEApprovalNotStart").ToString(), oProject.StatusManager.StatusMessage));

            }
        }
        /// <summary>
        /// Each approve button redirects to ShowApproval.aspx for its approval type only if
        /// MustApprove still holds when clicked; otherwise the click does nothing.
        /// </summary>
        protected void LinkButtonApproveFinance_Click(object sender, EventArgs e)
        {
            if (MustApprove(UserID, System.Convert.ToInt32(Request.QueryString["ProjectID"]), ApprovalType.AFE))
            {
                Response.Redirect(string.Format("ShowApproval.aspx?ProjectID={0}&ApprovalType={1}", Request.QueryString["ProjectID"], (int)ApprovalType.AFE));
            }
        }
        protected void LinkButtonObtainSupplementaryAFEApproval_Click(object sender, EventArgs e)
        {

            if (MustApprove(UserID, System.Convert.ToInt32(Request.QueryString["ProjectID"]), ApprovalType.AFESupp))
            {
                Response.Redirect(string.Format("ShowApproval.aspx?ProjectID={0}&ApprovalType={1}", Request.QueryString["ProjectID"], (int)ApprovalType.AFESupp));
            }
        }
        protected void LinkButtonApproveBidOpening_Click(object sender, EventArgs e)
        {

            if (MustApprove(UserID, System.Convert.ToInt32(Request.QueryString["ProjectID"]), ApprovalType.BidOpening))
            {
                Response.Redirect(string.Format("ShowApproval.aspx?ProjectID={0}&ApprovalType={1}", Request.QueryString["ProjectID"], (int)ApprovalType.BidOpening));
            }
        }
        protected void LinkButtonObtainAwardApproval_Click(object sender, EventArgs e)
        {

            if (MustApprove(UserID, System.Convert.ToInt32(Request.QueryString["ProjectID"]), ApprovalType.AwardingVendor))
            {
                Response.Redirect(string.Format("ShowApproval.aspx?ProjectID={0}&ApprovalType={1}", Request.QueryString["ProjectID"], (int)ApprovalType.AwardingVendor));
            }
        }
        protected void btnUnsuccessBidderMail_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Toggles the unsuccessful-bidder list. Opening it reinitializes the list for the current
        /// project, and the button text switches between the send and close resource texts.
        /// </summary>
        protected void btnMailUnsuccessBidder_Click(object sender, EventArgs e)
        {
            if (PanelUnsuccessList.Visible)
            {
                PanelUnsuccessList.Visible = false;
                this.btnMailUnsuccessBidder.Text = GetLocalResourceObject("LabelSendNotification").ToString();
            }
            else
            {
                PanelUnsuccessList.Visible = true;
                UnsuccessUserList1.Initialize(System.Convert.ToInt32(Request.QueryString["ProjectID"]));
                this.btnMailUnsuccessBidder.Text = GetLocalResourceObject("LabelClose").ToString();
            }
        }
        /// <summary>
        /// For each data row, links the sub tender name to its project page when the user has
        /// access, and disables the link otherwise.
        /// </summary>
        protected void RGSubTenders_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item.ItemType == GridItemType.Item)
            {
                Project oSub = new Project(int.Parse(((GridDataItem)e.Item).GetDataKeyValue("ID").ToString()), UserID);
                HyperLink tmpHLnk = (HyperLink)e.Item.FindControl("HLSubTender");
                if (tmpHLnk != null)
                {
                    if (oSub.HasAccess(UserID))
                    {

                        tmpHLnk.NavigateUrl = string.Format("~/ShowProject.aspx?ProjectID={0}", oSub.ID);
                    }
                    else
                    {
                        tmpHLnk.Enabled = false;
                    }
                }
            }
        }
        /// <summary>
        /// When a sub tender is ticked, every document of that sub tender must validate for
        /// SelectWinningBid with the chosen vendor. The first failure unticks the box and names the
        /// vendor. Unticking is never checked.
        /// </summary>
        protected void CkBAward_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cTemp = (CheckBox)sender;
            // Parent.Parent assumes the checkbox sits directly in a cell of the GridDataItem; the
            // cast throws if the template nests it deeper.
            GridDataItem parentItem = (GridDataItem)cTemp.Parent.Parent;
            if (parentItem != null)
            {
                if (cTemp.Checked)
                {
                    Project oSub = new Project(int.Parse(parentItem.GetDataKeyValue("ID").ToString()), "", UserID);
                    BusinessUnit oBU = new BusinessUnit(int.Parse(DropDownListSelectWinningBid.SelectedValue), "");
                    Documents oDocs = new Documents(oSub.ID, UserID, true);
                    for (int i = 0; i < oDocs.Count; i++)
                    {
                        oDocs[i].SelectedVendorUnitID = int.Parse(DropDownListSelectWinningBid.SelectedValue);
                        if (oDocs[i].GetValidation(ValidateOption.SelectWinningBid) != ValidateError.Valid)
                        {
                            cTemp.Checked = false;
                            Alert(string.Format(GetLocalResourceObject("AlertMSG.NotAccepted").ToString(), oBU.Name));
                            return;
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Opens the project editor under Globals.ApplicationPath to set the publication dates; in
        /// the format string {1} is the path and {0} the project id.
        /// </summary>
        protected void btnSetDates_Click(object sender, EventArgs e)
        {
            Response.Redirect(string.Format("{1}EditProject.aspx?ProjectID={0}", Request.QueryString["ProjectID"],Globals.ApplicationPath));
        }
    }
    #region Delegate
    #endregion
}
