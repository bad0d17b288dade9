/*
 * Shows the details of one heading within a project and decides which dock panels a user sees.
 * Initialize stores the project, heading, document, working mode, popup flag and module type in
 * hidden fields. Later calls and postbacks parse those fields back to set up the notes, editor,
 * properties, submission, delivery tracking, messenger and history controls, based on project
 * approval status and whether the user is a vendor. Events from child controls are re-raised as
 * this control's own events. Dock layout state lives in one session entry: it is written when a
 * dock moves or the save button is clicked, and reapplied when the layout loads.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;



using BeldeRen.BaseClasses;
using BeldeRen;

namespace SharedControls
{
    public partial class HeadingDetails : BaseUserControl
    {
        #region Custom Events
        /// <summary>
        /// Each raiser checks for subscribers first, because invoking an event with no handlers
        /// would throw; the methods are virtual so a derived control can intercept. Raised when
        /// SubmissionManager1 reports a deleted response.
        /// </summary>
        public event OnChangeEventHandler ResponseDeleted;
        protected virtual void OnResponseDeleted(ChangeEventArgs e)
        {
            if (ResponseDeleted != null)
            {
                ResponseDeleted(this, e);
            }
        }

        /// <summary>
        /// Raised when HeadingEditor1 reports linked paragraphs; the child's arguments are not
        /// passed on.
        /// </summary>
        public event OnChangeEventHandler ParagraphsLinked;
        protected virtual void OnParagraphsLinked(ChangeEventArgs e)
        {
            if (ParagraphsLinked != null)
            {
                ParagraphsLinked(this, e);
            }
        }

        /// <summary>
        /// Raised when RequirementNotes1 reports an accept click.
        /// </summary>
        public event OnChangeEventHandler RequirementNoteAcceptClicked;
        protected virtual void OnRequirementNoteAcceptClicked(ChangeEventArgs e)
        {
            if (RequirementNoteAcceptClicked != null)
            {
                RequirementNoteAcceptClicked(this, e);
            }
        }

        /// <summary>
        /// Raised when RequirementNotes1 reports an excluded vendor.
        /// </summary>
        public event OnChangeEventHandler RequirementNoteVendorExcluded;
        protected virtual void OnRequirementNoteVendorExcluded(ChangeEventArgs e)
        {
            if (RequirementNoteVendorExcluded != null)
            {
                RequirementNoteVendorExcluded(this, e);
            }
        }

        /// <summary>
        /// The only re-raised event that forwards the child's own ChangeEventArgs; every other one
        /// sends a fresh empty instance.
        /// </summary>
        public event OnChangeEventHandler ParagraphTreeNodeDropped;
        protected virtual void OnParagraphTreeNodeDropped(ChangeEventArgs e)
        {
            if (ParagraphTreeNodeDropped != null)
            {
                ParagraphTreeNodeDropped(this, e);
            }
        }

        /// <summary>
        /// Raised when SubmissionManager1 reports a submitted response.
        /// </summary>
        public event OnChangeEventHandler ResponseSubmitted;
        protected virtual void OnResponseSubmitted(ChangeEventArgs e)
        {
            if (ResponseSubmitted != null)
            {
                ResponseSubmitted(this, e);
            }
        }

        
        /// <summary>
        /// Raised when SubmissionManager1 reports an accepted response.
        /// </summary>
        public event OnChangeEventHandler ResponseAccepted;
        protected virtual void OnResponseAccepted(ChangeEventArgs e)
        {
            if (ResponseAccepted != null)
            {
                ResponseAccepted(this, e);
            }
        }


        /// <summary>
        /// Raised when SubmissionManager1 reports a scored response.
        /// </summary>
        public event OnChangeEventHandler ResponseScored;
        protected virtual void OnResponseScored(ChangeEventArgs e)
        {
            if (ResponseScored!= null)
            {
                ResponseScored(this, e);
            }
        }

        /// <summary>
        /// Raised after editor saves, after content is added, and after heading properties are
        /// saved, so listeners get one notification for all three.
        /// </summary>
        public event OnChangeEventHandler ItemSaved;
        protected virtual void OnItemSaved(ChangeEventArgs e)
        {
            if (ItemSaved != null)
            {
                ItemSaved(this, e);
            }
        }

        /// <summary>
        /// Raised when HeadingEditor1 reports it was closed.
        /// </summary>
        public event OnChangeEventHandler ItemClosed;
        protected virtual void OnItemClosed(ChangeEventArgs e)
        {
            if (ItemClosed != null)
            {
                ItemClosed(this, e);
            }
        }

        /// <summary>
        /// Raised only after the messenger and history have been re-initialized.
        /// </summary>
        public event OnChangeEventHandler CorrespondenceSent;
        protected virtual void OnCorrespondenceSent(ChangeEventArgs e)
        {
            if (CorrespondenceSent != null)
            {
                CorrespondenceSent(this, e);
            }
        }

        /// <summary>
        /// Raised when MessageHistory1 reports a message as read.
        /// </summary>
        public event OnChangeEventHandler CorrespondenceRead;
        protected virtual void OnCorrespondenceRead(ChangeEventArgs e)
        {
            if (CorrespondenceRead != null)
            {
                CorrespondenceRead(this, e);
            }
        }

        /// <summary>
        /// Raised when DeliveryTrackingManager1 saves tracking data.
        /// </summary>
        public event OnChangeEventHandler DeliverySaved;
        protected virtual void OnDeliverySaved(ChangeEventArgs e)
        {
            if (DeliverySaved != null)
            {
                DeliverySaved(this, e);
            }
        }

        public event OnChangeEventHandler SubmissionAccepted;
        protected virtual void OnSubmissionAccepted(ChangeEventArgs e)
        {
            if (SubmissionAccepted != null)
            {
                SubmissionAccepted(this, e);
            }
        }
       
        #endregion

        #region EventHandlers

        /// <summary>
        /// Runs only on the first request. Postbacks keep panel visibility and dock order from view
        /// state and the session.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Any heading ID above zero shows the details panel; zero or a negative value
                // hides it.
                if (Convert.ToInt32(hdHeadingID.Value) > 0)
                {
                   this.PanelDetails.Visible = true;
                }
                else
                {
                    this.PanelDetails.Visible = false;
                }
                // Reads the session entry directly instead of going through CurrentDockStates, so
                // no empty list is created here.
                List<Telerik.Web.UI.DockState> dockStates = (List<Telerik.Web.UI.DockState>)(Session["DocumentCurrentDockStatesDynamicDocks"]);
                // An empty saved list means the user has never stored a layout. Only then is the
                // vendor default ordering computed.
                if (dockStates.Count == 0)
                {
                    User user = new User(UserID, "");
                    if (user.isVendor)
                    {
                        this.PanelPreview.Title = "Requirements";
                        // Moves the preview dock to the front and shifts every other dock down one
                        // place. Example: docks at indices 0, 1 and 2 with the preview at 2 become
                        // preview 0, and the others 1 and 2.
                        foreach (Telerik.Web.UI.DockState state in RadDockLayout1.GetRegisteredDocksState())
                        {
                            if (state.UniqueName == "PanelPreview")
                            {
                                state.Index = 0;
                            }
                            else
                            {
                                state.Index = state.Index + 1;
                            }
                        }
                    }
                }
             }
        }

        /// <summary>
        /// Forwards the notes control's accept click as this control's own event.
        /// </summary>
        protected void RequirementNotes1_AcceptClicked(object sender, ChangeEventArgs e)
        {
            OnRequirementNoteAcceptClicked(new ChangeEventArgs());
        }

        protected void RequirementNotes1_VendorExcluded(object sender, ChangeEventArgs e)
        {
            OnRequirementNoteVendorExcluded(new ChangeEventArgs());
        }

        protected void DeliveryTrackingManager1_DeliveryTrackingSaved(object sender, ChangeEventArgs e)
        {
            OnDeliverySaved(new ChangeEventArgs()); 
        }

        /// <summary>
        /// Re-initializes the messenger and history before notifying listeners, so both are rebuilt
        /// with the current project and heading.
        /// </summary>
        protected void Messenger1_CorrespondenceSent(object sender, ChangeEventArgs e)
        {
            InitCorrespondence();
            OnCorrespondenceSent(new ChangeEventArgs()); 
        }

        protected void MessageHistory1_CorrespondenceRead(object sender, ChangeEventArgs e)
        {
            OnCorrespondenceRead(new ChangeEventArgs()); 
        }

        

        /// <summary>
        /// Looks up the existing dock whose ID equals the state's UniqueName, renames it with a
        /// "RadDock" prefix (for example "PanelPreview" becomes "RadDockPanelPreview"), then
        /// applies the saved state to it.
        /// </summary>
        private Telerik.Web.UI.RadDock CreateRadDockFromState(Telerik.Web.UI.DockState state)
        {
            Telerik.Web.UI.RadDock raddockNew = (Telerik.Web.UI.RadDock)(RadDockLayout1.FindControl(state.UniqueName));
            raddockNew.ID = string.Format("RadDock{0}", state.UniqueName);
            raddockNew.ApplyState(state);
            return raddockNew;
        }

        /// <summary>
        /// Replaces the whole saved list with a snapshot of every registered dock, not just the one
        /// that moved. The next LoadDockLayout then restores the full arrangement.
        /// </summary>
        protected void RadDocks_DockPositionChanged(object sender, Telerik.Web.UI.DockPositionChangedEventArgs e)
        {            
            CurrentDockStates = RadDockLayout1.GetRegisteredDocksState();
        }

        protected void SubmissionManager1_ResponseSubmitted(object sender, ChangeEventArgs e)
        {
            OnResponseSubmitted(new ChangeEventArgs());
        }

        protected void SubmissionManager1_ResponseAccepted(object sender, ChangeEventArgs e)
        {
            OnResponseAccepted(new ChangeEventArgs());
        }

        protected void SubmissionManager1_ResponseDeleted(object sender, ChangeEventArgs e)
        {
            OnResponseDeleted(new ChangeEventArgs());
        }

        protected void SubmissionManager1_ResponseScored(object sender, ChangeEventArgs e)
        {
            OnResponseScored(new ChangeEventArgs());
        }

        protected void Page_Init(object sender, EventArgs e)
        {            
        }

        protected void HeadingEditor1_ParagraphTreeNodeDropped(object sender, ChangeEventArgs e)
        {
            OnParagraphTreeNodeDropped(e);
        }

        /// <summary>
        /// After properties are saved, the notes are reloaded and ItemSaved is raised. The editor
        /// is then rebuilt with the same popup rule as InitPreview: attachment download is hidden
        /// when hdIsPopup is true.
        /// </summary>
        protected void HeadingProperties1_PropertiesSaved(object sender, ChangeEventArgs e)
        {            
            RequirementNotes1.Initialize(Convert.ToInt32(hdHeadingID.Value),false);
            OnItemSaved(new ChangeEventArgs());     
            bool bShowAttachmentDownload = true;
            if ( Convert.ToBoolean(this.hdIsPopup.Value)){
                  bShowAttachmentDownload = false;
            }         
            HeadingEditor1.Initialize(Convert.ToInt32(hdHeadingID.Value), Convert.ToInt32(hdProjectID.Value), 
                Convert.ToInt32(Session["SelectedVendorID"]), bShowAttachmentDownload, (ModuleType)Convert.ToInt32(hdModuleType.Value)); 
                      
        }

        /// <summary>
        /// The getter creates and stores an empty list when the session has none. Callers always
        /// get a non-null list, and the instance they get is the one held in the session.
        /// </summary>
        private List<Telerik.Web.UI.DockState> CurrentDockStates
        {
            get
            {
                List<Telerik.Web.UI.DockState> dockStates = (List<Telerik.Web.UI.DockState>)(Session["DocumentCurrentDockStatesDynamicDocks"]);
                if (object.Equals(dockStates, null))
                {
                    dockStates = new List<Telerik.Web.UI.DockState>();
                    Session["DocumentCurrentDockStatesDynamicDocks"] = dockStates;
                }
                return dockStates;
            }
            set
            {
                Session["DocumentCurrentDockStatesDynamicDocks"] = value;
            }
        }

        /// <summary>
        /// Every saved dock is placed in rdZoneDetails, whatever zone it was in, at its saved
        /// index. The saved state is applied and DockPositionChanged is subscribed, so later moves
        /// are written back to the session.
        /// </summary>
        protected void RadDockLayout1_LoadDockLayout(object sender, Telerik.Web.UI.DockLayoutEventArgs e)
        {
            Telerik.Web.UI.RadDock raddockNew = null;
            foreach (Telerik.Web.UI.DockState state in this.CurrentDockStates)
            {
                e.Positions[state.UniqueName] = this.rdZoneDetails.ClientID;
                e.Indices[state.UniqueName] = state.Index;
                raddockNew = (Telerik.Web.UI.RadDock)(RadDockLayout1.FindControl(state.UniqueName));

                // An exception from one state is dropped and the loop continues. For example, if
                // FindControl returns null for a UniqueName that no longer matches a dock,
                // ApplyState throws and that entry is skipped.
                try
                {
                    raddockNew.ApplyState(state);
                    raddockNew.DockPositionChanged += new Telerik.Web.UI.DockPositionChangedEventHandler(this.RadDocks_DockPositionChanged);                    
                }
                catch
                { 
                }
            }            
        }

        /// <summary>
        /// Saving happens through DockPositionChanged and btnSaveState, not here.
        /// </summary>
        protected void RadDockLayout1_SaveDockLayout(object sender, Telerik.Web.UI.DockLayoutEventArgs e)
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The hidden fields must be written before InitPreview and BindRowProperty, because both
        /// parse them back instead of taking parameters. A Heading is loaded only to capture its
        /// DocumentID for the hidden field.
        /// </summary>
        public void Initialize(int iProjectID, int iHeadingID, WorkingMode workingMode, ModuleType Product )
        {
            
            hdModuleType.Value = ((int)Product).ToString();
            hdProjectID.Value = iProjectID.ToString();
            Heading hdg = new Heading(iHeadingID, UserID);
            hdDocumentID.Value = hdg.DocumentID.ToString();
            hdHeadingID.Value = iHeadingID.ToString();
            hdWorkingMode.Value = ((int)workingMode).ToString();

            //init containers
            this.PanelDetails.Visible = true;
            
            InitPreview();
            BindRowProperty();
            
            // Panel titles come from resources on every Initialize call.
            this.PanelTrackDelivery.Title  = GetStringFromResource("PanelTrackDelivery");
            this.PanelSubmission.Title = GetStringFromResource("PanelSubmission");
            this.PanelMessenger.Title  = GetStringFromResource("PanelMessenger");
            this.PanelMsgHistory.Title  = GetStringFromResource("PanelMsgHistory");
            this.PanelHideShowPropertyButton.Title = GetStringFromResource("PanelHideShowPropertyButton");
            this.PanelPreview.Title = GetStringFromResource("PanelPreview");
            
        }

        /// <summary>
        /// hdIsPopup and the module type are written before delegating. The other overload runs
        /// InitPreview, which reads hdIsPopup to decide whether attachment download is shown.
        /// </summary>
        public void Initialize(int iProjectID, int iHeadingID, WorkingMode workingMode, bool isPopup, ModuleType Product)
        {
            hdModuleType.Value = ((int)Product).ToString();
            hdIsPopup.Value = isPopup.ToString();
            Initialize(iProjectID,iHeadingID,workingMode,Product);
        }

        protected void HeadingEditor1_ItemSaved(object sender, ChangeEventArgs e)
        {
            OnItemSaved(new ChangeEventArgs());
        }

        protected void HeadingEditor1_ItemClosed(object sender, ChangeEventArgs e)
        {
            OnItemClosed(new ChangeEventArgs());           
        }

        /// <summary>
        /// Adding content can change the paragraph count, so the properties panel is re-evaluated
        /// before ItemSaved is raised.
        /// </summary>
        protected void HeadingEditor1_ContentAdded(object sender, ChangeEventArgs e)
        {
            BindRowProperty();
            OnItemSaved(new ChangeEventArgs());  
        }

        protected void HeadingEditor1_ParagrapshLinked(object sender, ChangeEventArgs e)
        {
            OnParagraphsLinked(new ChangeEventArgs());
        }
        
        #endregion
       
        #region Private Methods
        
        /// <summary>
        /// The properties panel is shown only to non-vendor users, and only while the heading has
        /// at least one paragraph and the approval status compares below SolutionsAreDue in the
        /// enum's order. In every other case it is hidden and HeadingProperties1 is not
        /// initialized.
        /// </summary>
        private void BindRowProperty()
        {
            Heading heading = new Heading(Convert.ToInt32(hdHeadingID.Value),base.UserID);
            User user = new User(UserID,"");
            if (heading.Paragraphs.Count > 0 && Project.GetApprovalStatus( Convert.ToInt32(hdProjectID.Value)) < BeldeRen.ApprovalStatus.SolutionsAreDue)
            {
                if (!user.isVendor)
                {
                    this.PanelHideShowPropertyButton.Visible = true;
                    HeadingProperties1.Initialize(Convert.ToInt32(hdHeadingID.Value), heading.DocumentID, heading.ProjectID, WorkingMode.Edit);
                }
                else
                {
                    this.PanelHideShowPropertyButton.Visible = false;
                }  
            }
            else
            {
                this.PanelHideShowPropertyButton.Visible = false;
            }
            
            
        }

        /// <summary>
        /// Resets the submission and preview panels, loads notes and correspondence, then shows the
        /// preview with the editor and its paragraph list. Delivery tracking starts hidden; the
        /// approval-status switch decides which of submission and tracking to turn back on.
        /// </summary>
        private void InitPreview()
        {
            // A missing session entry converts to 0. With no selected vendor, the Exclude checks
            // below match only headings whose Exclude value is 0.
            int iVendorUnitID = Convert.ToInt32(Session["SelectedVendorID"]);
            int iProjectID = Convert.ToInt32(hdProjectID.Value);
            int iHeadingID = Convert.ToInt32(hdHeadingID.Value);           

            this.PanelSubmission.Visible = false;
            this.PanelPreview.Visible = false;          
            RequirementNotes1.Initialize(Convert.ToInt32(hdHeadingID.Value), false);
            //display the messenger and the message history for the requirement
            InitCorrespondence();
                
            Heading heading = new Heading(Convert.ToInt32(this.hdHeadingID.Value), 1);                        
            this.PanelPreview.Visible = true;

            Project project = new Project(Convert.ToInt32(Convert.ToInt32(this.hdProjectID.Value)), "");
            bool bShowAttachmentDownload = true;
            if ( Convert.ToBoolean(this.hdIsPopup.Value)){
                  bShowAttachmentDownload = false;
            }               
            HeadingEditor1.Initialize(Convert.ToInt32(hdHeadingID.Value), Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"]), bShowAttachmentDownload, (ModuleType)Convert.ToInt32(hdModuleType.Value));
            this.HeadingEditor1.ShowParagraphList(true);
            PanelTrackDelivery.Visible = false;           

            switch (project.ApprovalStatus)
            {
                case BeldeRen.ApprovalStatus.SolutionsAreDue:
                case BeldeRen.ApprovalStatus.SolutionResponsesReceived :
                    // A vendor user on a heading that needs a submission gets the submission
                    // manager in SubmitRespond mode, but only when a vendor is selected in the
                    // session. Without one, the panel stays hidden from the reset above.
                    if ( User.isVendorUser(UserID) && heading.SubmissionRequired)
                    {
                        //if in request mode and the working mode is vendor, then allow the
                        //vendor to submit their response
                        if (Session["SelectedVendorID"] != null)
                        {
                            this.PanelSubmission.Visible = true;
                            this.SubmissionManager1.Initialize(project.ID, Convert.ToInt32(hdHeadingID.Value), Convert.ToInt32(Session["SelectedVendorID"]), WorkingMode.SubmitRespond);
                        }
                    }
                    else
                    {
                        this.PanelSubmission.Visible = false;   
                    }
                    break;
                // From winner selection onward, a selected vendor on a heading that needs a
                // submission sees the submission panel in ViewRespond mode. Delivery tracking is
                // decided separately for project type 3 and for other projects.
                case BeldeRen.ApprovalStatus.WinnersSelected:
                case BeldeRen.ApprovalStatus.WinnersNotified:
                case BeldeRen.ApprovalStatus.NoParticipationAcknowledged:
                case BeldeRen.ApprovalStatus.DeliveryDateReceived:
                case BeldeRen.ApprovalStatus.Complete:
                    if (Session["SelectedVendorID"] != null && heading.SubmissionRequired)
                    {
                        //the BUD is allowed to  delete the submission or score the submission
                        this.PanelSubmission.Visible = true;
                        SubmissionManager1.Initialize(project.ID, Convert.ToInt32(hdHeadingID.Value), Convert.ToInt32(Session["SelectedVendorID"]), WorkingMode.ViewRespond);
                        // Tracking is shown for a successful bid when the heading's Exclude value
                        // is 0 or equals the selected vendor. Example: with Exclude 12, vendor 12
                        // sees it and vendor 7 does not.
                        if (project.ProjectTypeID == 3)
                        {
                            if (project.BidResult == BidResult.Successful)
                            {
                                if (heading.Exclude == 0 || heading.Exclude == iVendorUnitID)
                                {
                                    PanelTrackDelivery.Visible = true;
                                    DeliveryTrackingManager1.Initialize(iProjectID, iHeadingID, iVendorUnitID, WorkingMode.ViewRespond);
                                }
                                else
                                {
                                    PanelTrackDelivery.Visible = false;
                                }
                            }
                            else
                            {
                                PanelTrackDelivery.Visible = false;
                            }
                        }
                        else if (project.ApprovalStatus >= BeldeRen.ApprovalStatus.WinnersNotified)
                        {
                            if (Session["SelectedVendorID"] != null && BusinessUnit.isUnsuccessful(project.ID, Convert.ToInt32(Session["SelectedVendorID"])))
                            {
                                PanelTrackDelivery.Visible = false;
                            }
                            else
                            if (heading.Exclude == 0 || heading.Exclude == iVendorUnitID)
                            {
                                PanelTrackDelivery.Visible = true;
                                DeliveryTrackingManager1.Initialize(iProjectID, iHeadingID, iVendorUnitID, WorkingMode.ViewRespond);
                            }
                            else
                            {
                                PanelTrackDelivery.Visible = false;
                            }
                        }
                        else
                        {
                            PanelTrackDelivery.Visible = false;
                        }

                    }
                    else
                    {
                        PanelSubmission.Visible = false;
                        PanelTrackDelivery.Visible = false;
                    }
                    // Notes are hidden for statuses at or above WinnersNotified, whether or not
                    // the submission branch above ran.
                    if (project.ApprovalStatus >= BeldeRen.ApprovalStatus.WinnersNotified)
                    {
                        this.PanelRequirementNotes.Visible = false;
                    }  
                    break;
                // The selected vendor is assigned to the heading before Responses is read. The
                // submission panel then opens in AdminView only for a closed project, a vendor
                // user and at least one response.
                default:
                    //working in closed mode allow the vendor to view to their response and score
                    heading.SelectedVendorUnitID = Convert.ToInt32(Session["SelectedVendorID"]);
                    if (project.Status == ProjectStatusType.Closed && User.isVendorUser(UserID) && heading.Responses.Count != 0)
                    {
                        this.PanelSubmission.Visible = true;
                        SubmissionManager1.Initialize(project.ID, Convert.ToInt32(hdHeadingID.Value), Convert.ToInt32(Session["SelectedVendorID"]), WorkingMode.AdminView);
                    }
                    else
                    {
                        this.PanelSubmission.Visible = false;
                    }
                   break;
            }

            
        }
        #endregion

        /// <summary>
        /// Stores the same full snapshot as a dock move, so the current layout can be saved
        /// explicitly.
        /// </summary>
        protected void btnSaveState_Click(object sender, EventArgs e)
        {
            CurrentDockStates = RadDockLayout1.GetRegisteredDocksState();
        }

        
        /// <summary>
        /// Sets up the messenger and history for the current user's role. A closed project or an
        /// unsuccessful selected vendor hides the messenger panel, and nothing here shows it again.
        /// The controls are still initialized below either way.
        /// </summary>
        private void InitCorrespondence()
        {
            User user = new User(UserID, "");
            Project projectDef = new Project(Convert.ToInt32(hdProjectID.Value), "");
            Heading heading = new Heading(Convert.ToInt32(hdHeadingID.Value),UserID);
            int iDocumentID = heading.DocumentID;
            if (projectDef.Status == ProjectStatusType.Closed || BusinessUnit.isUnsuccessful(Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"])))
            {
                PanelMessenger.Visible = false;
            }

            //is the user a master integrator or a vendor user
            if (projectDef.isMaster)
            {
                Messenger1.Initialize(ModuleType.Client,(WorkingMode)Convert.ToInt32(hdWorkingMode.Value), Convert.ToInt32(hdProjectID.Value), iDocumentID, Convert.ToInt32(hdHeadingID.Value), user.BusinessUnit.ID, user.ID, 0, 0);
                MessageHistory1.Initialize(Convert.ToInt32(hdProjectID.Value),Convert.ToInt32(hdHeadingID.Value),user.ID ,user.UnitID,(WorkingMode)Convert.ToInt32(hdWorkingMode.Value),false,0);
            }
            else if (user.isVendor)
            {
                Messenger1.Initialize(ModuleType.IVendor,(WorkingMode)Convert.ToInt32(hdWorkingMode.Value), Convert.ToInt32(hdProjectID.Value), iDocumentID, Convert.ToInt32(hdHeadingID.Value), user.BusinessUnit.ID, user.ID,0,0);
                MessageHistory1.Initialize(Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(hdHeadingID.Value), user.ID, user.BusinessUnit.ID, (WorkingMode)Convert.ToInt32(hdWorkingMode.Value), false,0);
            }
            else
            {       
               // For users who are neither master nor vendor, these statuses direct messaging at
               // the vendor selected in the session, passed as both the unit and the recipient.
               // With no vendor selected, neither control is initialized. Any other status falls
               // back to the user's own business unit.
               switch (projectDef.ApprovalStatus)
               {
                   case BeldeRen.ApprovalStatus.AddVendors:
                   case BeldeRen.ApprovalStatus.Complete:
                   case BeldeRen.ApprovalStatus.AnnouncedInvolvedRequirements:
                   case BeldeRen.ApprovalStatus.SolutionsAreDue:
                   case BeldeRen.ApprovalStatus.SolutionResponsesReceived:
                   case BeldeRen.ApprovalStatus.WinnersSelected:
                   case BeldeRen.ApprovalStatus.WinnersNotified:
                   case BeldeRen.ApprovalStatus.NoParticipationAcknowledged:
                   case BeldeRen.ApprovalStatus.DeliveryDateReceived:
                       if (Session["SelectedVendorID"] != null)
                       {
                           //BUD Administrator Messaging
                           Messenger1.Initialize(ModuleType.IVendor, (WorkingMode)Convert.ToInt32(hdWorkingMode.Value), Convert.ToInt32(hdProjectID.Value), iDocumentID, Convert.ToInt32(hdHeadingID.Value), Convert.ToInt32(Session["SelectedVendorID"]), user.ID, Convert.ToInt32(Session["SelectedVendorID"]), 0);
                           MessageHistory1.Initialize(Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(hdHeadingID.Value), user.ID, Convert.ToInt32(Session["SelectedVendorID"]), (WorkingMode)Convert.ToInt32(hdWorkingMode.Value), false, 0);
                       }
                       break;
                   default:
                       Messenger1.Initialize(ModuleType.IVendor,(WorkingMode)Convert.ToInt32(hdWorkingMode.Value), Convert.ToInt32(hdProjectID.Value), iDocumentID, Convert.ToInt32(hdHeadingID.Value), user.BusinessUnit.ID, user.ID, 0, 0);
                       MessageHistory1.Initialize(Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(hdHeadingID.Value), user.ID,user.BusinessUnit.ID,(WorkingMode)Convert.ToInt32(hdWorkingMode.Value), false, 0);
                       break;
               }   
                
                
                
            }
        }
    }
}
