/*
 * Drives the document page where buyers and vendors work through a project document, using an
 * outline tree, a details panel for the chosen heading, a preview and a vendor submission grid.
 * State passes between requests in hidden fields (project, document, heading, selected vendor,
 * working mode) and in session (selected vendor, last logged document, and the GridView or Preview
 * flag that restores the last view). On the first request Page_Load checks login and permission,
 * and LoadPage derives the working mode from the project's approval status and settles which
 * vendor is shown. InitializePage then builds the tree and sets the view buttons. Later postbacks
 * come from events of the tree and HeadingDetails1, and from commands the client writes into
 * hdButtonAction. Several actions reload the page from its raw URL so the first-load setup runs
 * again from session and the query string.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using Resources;

namespace NormeLin
{
    public partial class ShowDocument : App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Level 3 is PageLevel.ProjectLevel. RequireLogin redirects anyone not signed in
            // before UserID is used below.
            Level = 3;

            RequireLogin();

            RadWindowManager1.Skin = this.Skin(false, false);

            // Required to redirect user out if NO permission on the document.
            if (BeldeRen.Project.GetStatus(BeldeRen.Document.GetProjectID(Convert.ToInt32(Request.QueryString["DocumentID"]))) != BeldeRen.ProjectStatusType.OPEN)
            {
                // Projects in OPEN status skip this check. Any other status needs READ on the
                // document, and RequireValidRole ends the request when it is missing.
                RequireValidRole(Convert.ToInt32(Request.QueryString["DocumentID"]), BeldeRen.Permisson.READ);
            }

            // This panel is hidden on every request. HideShowExcludeButtons shows it again only
            // during the dropdown's change event, which runs after Page_Load.
            PanelExclusion.Visible = false;

            if (!IsPostBack)
            {
                // Marks that the first-load setup ran; a later postback that finds this panel
                // hidden reloads the page below.
                PanelInitialize.Visible = true;

                HelpControl1.Initialize(true);
                HelpControl2.Initialize(true, "ShowDocPreview");
                HelpControl3.Initialize(true, "ShowDocGridview");
                HelpControl4.Initialize(true, "ShowDocOutline");
                HelpControl5.Initialize(false, "AutoEvalOptions");
                HelpControl6.Initialize(false, "HeadingExclusions");

                try
                {
                    // Logs the opening once per document per session. Session DocumentID remembers
                    // the last logged document, so refreshing the same one adds no entry. Any
                    // failure here is swallowed and the page still loads.
                    if (Convert.ToInt32(Session["DocumentID"]) != Convert.ToInt32(Request.QueryString["DocumentID"]))
                    {
                        BeldeRen.Document oDocument = new BeldeRen.Document(Convert.ToInt32(Request.QueryString["DocumentID"]), UserID);
                        BeldeRen.UserLog.Add(BeldeRen.LogType.MAIN, BeldeRen.ActionWith.DOCUMENT, UserID, "User opened document", oDocument, this.Request);
                        Session["DocumentID"] = Convert.ToInt32(Request.QueryString["DocumentID"]);
                    }
                }
                catch
                {
                }

                LoadPage();

                // Restores the view last used in this session, with the grid checked before the
                // preview. Each is restored only when setButtons left its button visible. So a
                // user who does not meet the grid button's rule gets the outline, even with the
                // grid flag set.
                if (Session["GridView"] != null)
                {
                    if (LinkButtonGridView.Visible)
                    {
                        LinkButtonGridView_Click(null, null);
                    }
                }
                else if (Session["Preview"] != null)
                {
                    if (LinkButtonPreview.Visible)
                    {
                        LinkButtonPreview_Click(null, null);
                    }
                }
            }
            else
            {
                if (!PanelInitialize.Visible)
                {
                    // The redirect makes the next request a first load, rebuilding the page from
                    // scratch.
                    this.Response.Redirect(this.Request.RawUrl);
                }
            }
        }

        private void LoadPage()
        {
            // All work is inside this test, so the page is built only on the first request and a
            // postback call changes nothing. Its branches on buyer or vendor and on approval
            // status decide which panels show and which vendor's answers the tree displays.
            if (!IsPostBack)
            {
                LinkButtonPreview.Visible = false;
                LinkButtonGridView.Visible = false;
                LinkButtonShowOutline.Visible = false;
                PanelGridView.Visible = false;
                PanelAcceptCompliant.Visible = false;
                TableMain.Visible = false;

                // Without both ProjectID and DocumentID in the query, the page stays hidden
                // because TableMain was just switched off.
                if (Request.QueryString["ProjectID"] != null && Request.QueryString["DocumentID"] != null)
                {
                    // Runs before the tree is built, so responses created for a vendor already
                    // appear in it.
                    this.CheckSubmissions(Convert.ToInt32(Request.QueryString["DocumentID"]));
                    int iProjectID = Convert.ToInt32(Request.QueryString["ProjectID"]);
                    hdProjectID.Value = Request.QueryString["ProjectID"];
                    hdDocumentID.Value = Request.QueryString["DocumentID"];
                    lblAdminTaskHeading.Text = BeldeRen.Document.GetDocumentName(Convert.ToInt32(Request.QueryString["DocumentID"]));

                    //check if the user can auto evaluate price and score
                    bool canAutoEvalPrice = BeldeRen.RoleManager.IsEnable(UserID, Convert.ToInt32(hdProjectID.Value), BeldeRen.Function.EVALUATION_AUTOSCORE_PRICE, BeldeRen.Permisson.READ);
                    bool canAutoEvalTech = BeldeRen.RoleManager.IsEnable(UserID, Convert.ToInt32(hdProjectID.Value), BeldeRen.Function.EVALUATION_AUTOSCORE_TECH, BeldeRen.Permisson.READ);
                    // Either of the two autoscore permissions enables the button;
                    // LinkButtonAutoScoreCompliantItems_Click then applies each permission
                    // separately.
                    if (canAutoEvalPrice || canAutoEvalTech)
                    {
                        LinkButtonAutoScoreCompliantItems.Enabled = true;
                    }
                    else
                    {
                        LinkButtonAutoScoreCompliantItems.Enabled = false;
                    }

                    // Accepting compliant answers needs READ on VENDOR_ACCEPT_REQUIREMENTS for
                    // this project.
                    btnAcceptCompliantSubmissions.Enabled = BeldeRen.RoleManager.IsEnable(UserID, Convert.ToInt32(hdProjectID.Value), BeldeRen.Function.VENDOR_ACCEPT_REQUIREMENTS, BeldeRen.Permisson.READ);

                    BeldeRen.Project oProject = new BeldeRen.Project(iProjectID, "");
                    BeldeRen.User oUser = new BeldeRen.User(UserID, "");

                    this.Page.Title = string.Format("{0}", BeldeRen.Document.GetDocumentName(Convert.ToInt32(Request.QueryString["DocumentID"])));

                    // The working mode is stored as the enum's integer text in hdWorkingMode and
                    // read back whenever HeadingDetails1 is initialized. Team-assembly and
                    // preparation statuses give PREPARATION, review submissions give REVIEW and
                    // READY_FOR_PUBLISH gives RESPONSE. PUBLISHED and the submission and shortlist
                    // statuses give BROADCAST, and other statuses leave the field unchanged.
                    switch (oProject.ApprovalStatus)
                    {
                        case BeldeRen.ApprovalStatus.ASSEMBLING_TEAM_NEW:
                        case BeldeRen.ApprovalStatus.ASSEMBLING_TEAM_FOR_REVISION:
                        case BeldeRen.ApprovalStatus.PREPARING_DOCUMENT_FOR_REVIEW_NEW:
                        case BeldeRen.ApprovalStatus.PREPARING_DOCUMENT_FOR_REVIEW_FOR_REVISION:
                        case BeldeRen.ApprovalStatus.PREPARING_DOCUMENT_FOR_REVISION:
                            hdWorkingMode.Value = ((int)BeldeRen.WorkingMode.PREPARATION).ToString();
                            break;
                        case BeldeRen.ApprovalStatus.SUBMITTED_FOR_REVIEW_NEW:
                        case BeldeRen.ApprovalStatus.SUBMITTED_FOR_REVIEW_FOR_REVISION:
                        case BeldeRen.ApprovalStatus.SUBMITTED_FOR_REVIEW_FINALREVISION:
                            hdWorkingMode.Value = ((int)BeldeRen.WorkingMode.REVIEW).ToString();
                            break;
                        case BeldeRen.ApprovalStatus.READY_FOR_PUBLISH:
                            hdWorkingMode.Value = ((int)BeldeRen.WorkingMode.RESPONSE).ToString();
                            break;
                        case BeldeRen.ApprovalStatus.PUBLISHED:
                            hdWorkingMode.Value = ((int)BeldeRen.WorkingMode.BROADCAST).ToString();
                            break;
                        case BeldeRen.ApprovalStatus.VENDOR_SUBMISSION_RECEIVED:
                        case BeldeRen.ApprovalStatus.SHORT_LISTED:
                        case BeldeRen.ApprovalStatus.SHORT_LISTED_REVOKED:
                            hdWorkingMode.Value = ((int)BeldeRen.WorkingMode.BROADCAST).ToString();
                            break;
                        default:
                            break;
                    }

                    // This relies on the declared order of ApprovalStatus. From
                    // SUBMITTED_FOR_REVIEW_FOR_REVISION onward, or for any OPEN project, the page
                    // is tied to one selected vendor.
                    if (oProject.ApprovalStatus >= BeldeRen.ApprovalStatus.SUBMITTED_FOR_REVIEW_FOR_REVISION || oProject.Status == BeldeRen.ProjectStatusType.OPEN)
                    {
                        if (!oUser.isVendor)
                        {
                            // A VendorID in the query overrides the vendor remembered in session.
                            if (Request.QueryString["VendorID"] != null)
                            {
                                Session["SelectedVendorID"] = Request.QueryString["VendorID"];
                            }

                            //// it is sure that the user is not Vendor
                            if (oProject.ApprovalStatus < BeldeRen.ApprovalStatus.READY_FOR_PUBLISH)
                            {
                                // Before READY_FOR_PUBLISH the selector uses the
                                // LabelViewCorrespond text; from then on it uses
                                // LabelViewSubmissionCorrespond.
                                VendorSelector1.Initialize(Convert.ToInt32(hdProjectID.Value), GetLocalResourceObject("LabelViewCorrespond").ToString(), Convert.ToInt32(hdDocumentID.Value), true);
                            }
                            else
                            {
                                VendorSelector1.Initialize(Convert.ToInt32(hdProjectID.Value), GetLocalResourceObject("LabelViewSubmissionCorrespond").ToString(), Convert.ToInt32(hdDocumentID.Value), true);
                            }

                            // A missing value or 0 means no vendor is chosen yet. Every assignment
                            // on this page stores a string, which the cast needs.
                            if (Session["SelectedVendorID"] != null && (string)Session["SelectedVendorID"] != "0")
                            {
                                // Render Vendor Selected Panel
                                PanelSelectVendor.Visible = true;

                                // The accept buttons need all three conditions: the project is
                                // READY_FOR_PUBLISH, the chosen unit is a vendor unit, and it is
                                // shortlisted on this project. btnReloadPage_Click repeats this
                                // test.
                                if (oProject.ApprovalStatus == BeldeRen.ApprovalStatus.READY_FOR_PUBLISH && BeldeRen.BusinessUnit.isVendorUnit(Convert.ToInt32(Session["SelectedVendorID"])) && BeldeRen.BusinessUnit.isShortlisted(Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"])))
                                {
                                    // Render Accept Buttons
                                    PanelAcceptCompliant.Visible = true;
                                }
                                else
                                {
                                    // Hide Accept Buttons
                                    PanelAcceptCompliant.Visible = false;
                                }

                                // Set Vendor ID
                                hdSelectedVendorID.Value = Session["SelectedVendorID"].ToString();

                                // Render Control
                                this.InitializePage();
                            }
                            else
                            {
                                // With no vendor chosen the tree is not built; a choice in
                                // VendorSelector1 reloads the page.
                                PanelPreview.Visible = false;

                                // Render Vendor Selected Panel
                                PanelSelectVendor.Visible = true;

                                // Hide Accept Buttons
                                PanelAcceptCompliant.Visible = false;
                            }
                        }
                        else
                        {
                            // Hide Vendor Selected Panel
                            PanelSelectVendor.Visible = false;

                            // Hide Accept Buttons
                            PanelAcceptCompliant.Visible = false;

                            // Hide Preview With Settings
                            chkPreviewSettings.Visible = false;

                            // Set Selected Vendor ID To Current one
                            Session["SelectedVendorID"] = (oUser.BusinessUnit).ID.ToString();

                            // Set Vendor ID
                            hdSelectedVendorID.Value = Session["SelectedVendorID"].ToString();

                            // Render Control
                            this.InitializePage();
                        }

                        // The exclusion toggle is offered to buyers and vendors alike, but only
                        // for statuses ordered before VENDOR_SUBMISSION_RECEIVED.
                        if (oProject.ApprovalStatus < BeldeRen.ApprovalStatus.VENDOR_SUBMISSION_RECEIVED)
                        {
                            chkShowHideExclusion.Visible = true;
                        }
                        else
                        {
                            chkShowHideExclusion.Visible = false;
                        }
                    }
                    else
                    {
                        // A project that is not OPEN and has not reached
                        // SUBMITTED_FOR_REVIEW_FOR_REVISION is shown with no vendor, so the vendor
                        // in session is reset to 0.
                        Session["SelectedVendorID"] = "0";

                        // Hide Vendor Select Panel
                        PanelSelectVendor.Visible = false;
                        chkShowHideExclusion.Visible = false;
                        // Hide Accept Buttons
                        PanelAcceptCompliant.Visible = false;

                        // Render Control
                        this.InitializePage();
                    }
                }
            }
        }

        protected void HeadingDetails1_ParagraphTreeNodeDropped(object sender, SharedControls.ChangeEventArgs e)
        {
            // e.Item carries the dragged node at index 0 and the target at index 1. Only a
            // paragraph-tree paragraph dropped on a heading is passed to the tree; any other pair
            // is ignored.
            ArrayList oResult = (ArrayList)e.Item;

            RadTreeNode oSourceNode = (RadTreeNode)oResult[0];
            RadTreeNode oDestinationNode = (RadTreeNode)oResult[1];

            if (oSourceNode.Category == "ParagraphTree_PARAGRAPH" && oDestinationNode.Category == "HEADING")
            {
                this.DocumentTree1.HandleDrop(oSourceNode, oDestinationNode);
            }
        }

        protected void HeadingDetails1_ItemSaved(object sender, SharedControls.ChangeEventArgs e)
        {
            // This handler and the detail events below, except ResponseAccepted, only call
            // RefreshNodeSegmentUpstream on the tree after the details panel has changed data.
            DocumentTree1.RefreshNodeSegmentUpstream();
        }

        protected void HeadingDetails1_ParagraphsLinked(object sender, SharedControls.ChangeEventArgs e)
        {
            DocumentTree1.HandleParagraphsLinked();
        }

        protected void HeadingDetails1_ItemClosed(object sender, SharedControls.ChangeEventArgs e)
        {
            DocumentTree1.RefreshNodeSegmentUpstream();
        }

        protected void HeadingDetails1_ResponseSubmitted(object sender, SharedControls.ChangeEventArgs e)
        {
            DocumentTree1.RefreshNodeSegmentUpstream();
        }

        protected void HeadingDetails1_ResponseAccepted(object sender, SharedControls.ChangeEventArgs e)
        {
            // The heading comes from the node last clicked in the tree. The details panel is
            // reinitialized with the stored working mode before the tree is refreshed.
            int iHeadingID = Convert.ToInt32(((RadTreeNode)this.DocumentTree1.NodeClicked).Value);

            this.HeadingDetails1.Initialize(Convert.ToInt32(hdProjectID.Value), iHeadingID, (BeldeRen.WorkingMode)Convert.ToInt32(hdWorkingMode.Value), BeldeRen.ModuleType.DOCUMENT);

            DocumentTree1.RefreshNodeSegmentUpstream();
        }

        protected void HeadingDetails1_ResponseScored(object sender, SharedControls.ChangeEventArgs e)
        {
            DocumentTree1.RefreshNodeSegmentUpstream();
        }

        protected void HeadingDetails1_CorrespondenceSent(object sender, SharedControls.ChangeEventArgs e)
        {
            DocumentTree1.RefreshNodeSegmentUpstream();
        }

        protected void HeadingDetails1_CorrespondenceRead(object sender, SharedControls.ChangeEventArgs e)
        {
            DocumentTree1.RefreshNodeSegmentUpstream();
        }

        protected void HeadingDetails1_DeliverySaved(object sender, SharedControls.ChangeEventArgs e)
        {
            DocumentTree1.RefreshNodeSegmentUpstream();
        }

        protected void HeadingDetails1_RequirementNoteAcceptClicked(object sender, SharedControls.ChangeEventArgs e)
        {
            DocumentTree1.RefreshNodeSegmentUpstream();
        }

        protected void HeadingDetails1_RequirementNoteVendorExcluded(object sender, SharedControls.ChangeEventArgs e)
        {
            DocumentTree1.RefreshNodeSegmentUpstream();
        }

        protected void HeadingDetails1_ResponseDeleted(object sender, SharedControls.ChangeEventArgs e)
        {
            DocumentTree1.RefreshNodeSegmentUpstream();
        }

        private void CheckSubmissions(int iDocumentID)
        {
            // For a vendor user on a project in SUBMITTED_FOR_REVIEW_FOR_REVISION whose unit has
            // no submissions on this document yet, this adds one response per heading marked
            // SubmissionRequired. Once any submission exists the guard fails, so later loads add
            // nothing; buyers never reach the body.
            if (BeldeRen.User.isVendorUser(UserID))
            {
                int iProjectID = BeldeRen.Document.GetProjectID(iDocumentID);

                if (BeldeRen.Project.GetApprovalStatus(iProjectID) == BeldeRen.ApprovalStatus.SUBMITTED_FOR_REVIEW_FOR_REVISION)
                {
                    if (!BeldeRen.Document.GetHasSubmissions(iDocumentID, BeldeRen.User.GetUnitID(UserID)))
                    {
                        BeldeRen.Headings oHeadings = new BeldeRen.Headings(UserID);
                        BeldeRen.Document oDocument = new BeldeRen.Document(iDocumentID, UserID);
                        oHeadings.LoadAllSubHeadings(oDocument);

                        int iUnitID = BeldeRen.User.GetUnitID(UserID);
                        int iPID = BeldeRen.Heading.GetProjectID(iDocumentID);
                        foreach (BeldeRen.Heading oH in oHeadings)
                        {
                            if (oH.SubmissionRequired)
                            {
                                BeldeRen.Responses.AddResponse(iPID, oH.ID, iUnitID, UserID);
                            }
                        }
                    }
                }
            }
        }

        protected void DocumentTree1_TreeNodeSelectionChanged(object sender, SharedControls.ChangeEventArgs e)
        {
            // The node's Value is the heading ID, kept in hdHeadingID for later postbacks. All
            // detail panels hide first. A node whose stringID attribute is 0 opens the document
            // preview and settings instead of heading details.
            if (e.Item != null)
            {
                int iHeadingID = Convert.ToInt32(((RadTreeNode)e.Item).Value.ToString());
                hdHeadingID.Value = iHeadingID.ToString();
                PanelDetails.Visible = false;
                PanelDocumentSettings.Visible = false;
                PanelExcludeVendors.Visible = false;

                if (((RadTreeNode)e.Item).Attributes["stringID"] != "0")
                {
                    PanelDetails.Visible = true;
                    this.HeadingDetails1.Initialize(Convert.ToInt32(hdProjectID.Value), iHeadingID, (BeldeRen.WorkingMode)Convert.ToInt32(hdWorkingMode.Value), BeldeRen.ModuleType.DOCUMENT);
                }
                else
                {
                    this.BindDocumentPreview(false);
                }
            }
            else
            {
                this.PanelDetails.Visible = false;
                this.PanelDocumentSettings.Visible = false;
                this.PanelExcludeVendors.Visible = false;
            }
        }

        protected void VendorSelector1_SelectionChanged(object sender, SharedControls.ChangeEventArgs e)
        {
            // Reloading as a first request lets LoadPage rebuild the page from session and the
            // query string.
            this.Response.Redirect(this.Request.RawUrl);
        }

        protected void DocumentTree1_PreviewDocument(object sender, SharedControls.ChangeEventArgs e)
        {
            this.BindDocumentPreview(false);
        }

        protected void DocumentTree1_PreviewDocumentWithSettings(object sender, SharedControls.ChangeEventArgs e)
        {
            this.BindDocumentPreview(true);
        }

        //*********************************************************************
        //
        // API Routines
        //
        //*********************************************************************
        private void InitializePage()
        {
            // Shows the main table in outline view and hides the other panels, then builds the
            // tree for the stored project, document and vendor. The hidden fields must already
            // hold numbers. setButtons runs last because it reads which panels are visible.
            this.TableMain.Visible = true;

            this.PanelDocumentSettings.Visible = false;
            this.PanelExcludeVendors.Visible = false;
            PanelDocumentSettings.Visible = false;
            PanelDetails.Visible = false;

            PanelDocumentOutline.Visible = true;
            PanelGridView.Visible = false;
            PanelPreview.Visible = false;

            int iDocumentID = System.Convert.ToInt32(this.hdDocumentID.Value);
            int iProjectID = System.Convert.ToInt32(this.hdProjectID.Value);
            DocumentTree1.InitializeTree(iProjectID, iDocumentID, System.Convert.ToInt32(this.hdSelectedVendorID.Value), true, 0, 0);

            this.setButtons();
        }

        /// <summary>
        /// Vendors never get the tab. From PREPARING_DOCUMENT_FOR_REVISION through
        /// SUBMITTED_FOR_REVIEW_FINALREVISION only user 1 gets it. Every other case returns true,
        /// whatever the team-approval and master checks find.
        /// </summary>
        private bool CanShowPropertiesTab(BeldeRen.Project proj)
        {
            BeldeRen.User oUser = new BeldeRen.User(UserID, "");
            if (oUser.isVendor)
            {
                // Logged in user is a vendor
                return false;
            }

            if ((int)proj.ApprovalStatus >= (int)BeldeRen.ApprovalStatus.PREPARING_DOCUMENT_FOR_REVISION
                && (int)proj.ApprovalStatus <= (int)BeldeRen.ApprovalStatus.SUBMITTED_FOR_REVIEW_FINALREVISION)
            {
                // Current User Must be System Adminstrator
                if (oUser.ID != 1)
                {
                    return false;
                }
            }

            if (proj.TeamApprovalProcess == BeldeRen.status.ON && (int)proj.ApprovalStatus < (int)BeldeRen.ApprovalStatus.PREPARING_DOCUMENT_FOR_REVISION)
            {
                return true;
            }

            if (proj.isMaster)
            {
                return true;
            }

            return true;
        }

        protected void btnReloadPage_Click(object sender, System.EventArgs e)
        {
            // hdSelectedVendorID holds the vendor chosen for this postback. A non-zero value is
            // stored in session, the tree is rebuilt for it and the accept panel is re-evaluated
            // as in LoadPage. Zero only hides the details and accept panels.
            if (Convert.ToInt32(hdSelectedVendorID.Value) != 0)
            {
                Session["SelectedVendorID"] = hdSelectedVendorID.Value;
                this.InitializePage();
                this.PanelDetails.Visible = false;

                BeldeRen.Project oProject = new BeldeRen.Project(System.Convert.ToInt32(hdProjectID.Value), "");
                if (oProject.ApprovalStatus == BeldeRen.ApprovalStatus.READY_FOR_PUBLISH && BeldeRen.BusinessUnit.isVendorUnit(Convert.ToInt32(Session["SelectedVendorID"])) && BeldeRen.BusinessUnit.isShortlisted(Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"])))
                {
                    // Render Accept Buttons
                    PanelAcceptCompliant.Visible = true;
                }
                else
                {
                    // Hide Accept Buttons
                    PanelAcceptCompliant.Visible = false;
                }
            }
            else
            {
                this.PanelDetails.Visible = false;
                PanelAcceptCompliant.Visible = false;
            }
        }

        protected void btnAcceptCompliantSubmissions_Click(object sender, EventArgs e)
        {
            // For the selected vendor, accepts each heading's answer that is still unaccepted,
            // marked Compliant and last updated by a vendor user. Headings with no answer or more
            // than one are skipped. Accepting stores the current user ID in Accept and the time
            // from Globals.TimeZoneOffSet. For example, three headings where only one answer
            // passes all three tests give a count of 1.
            BeldeRen.Document oDocument = new BeldeRen.Document(Convert.ToInt32(hdDocumentID.Value), UserID, Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(hdSelectedVendorID.Value));
            BeldeRen.Headings oHeadings = new BeldeRen.Headings(oDocument, true, true, this.UserID);
            int iCount = 0;
            foreach (BeldeRen.Heading oH in oHeadings)
            {
                BeldeRen.Responses oResponses = new BeldeRen.Responses(Convert.ToInt32(hdProjectID.Value), oH.ID, Convert.ToInt32(hdSelectedVendorID.Value), true, this.UserID);
                if (oResponses.Count == 1)
                {
                    BeldeRen.Response oR = oResponses[0];
                    BeldeRen.User oUpUser = new BeldeRen.User(oR.UpdateUserID, "");
                    if (oR.Accept == 0 && oR.ComplianceID == (int)BeldeRen.Compliance.Compliant && oUpUser.isVendor == true)
                    {
                        oR.Accept = this.UserID;
                        oR.DateAccepted = BeldeRen.Utils.Globals.TimeZoneOffSet;
                        iCount++;
                    }
                }
            }

            // Pop Up Message box
            this.RegisterJavaScript(string.Format("alert('" + GetLocalResourceObject("LabelItemAccpeted").ToString().Replace("'", "\\'") + "') ;", iCount));

            // The alert shows the LabelItemAccpeted text with the count placed in its {0}. Then
            // whichever view is visible is refreshed: the outline through LoadPage, the grid or
            // preview by reinitializing its control.
            if (PanelDocumentOutline.Visible)
            {
                this.LoadPage();
            }
            else if (PanelGridView.Visible)
            {
                VendorSubmissionGrid1.Initialize();
            }
            else if (PanelPreview.Visible)
            {
                DocumentPreview1.Initialize(Convert.ToInt32(hdDocumentID.Value), Convert.ToInt32(hdProjectID.Value), chkPreviewSettings.Checked, !chkShowHideExclusion.Checked);
            }
        }

        protected void btnSaveSetting_Click(object sender, EventArgs e)
        {
        }


        private BeldeRen.Headings GetHeadingChildrenList(BeldeRen.Heading oHeading, BeldeRen.Headings oHeadings)
        {
            // Appends every descendant of oHeading to oHeadings depth-first, each parent before
            // its children, and returns the same list. For example, A with children B and D, and C
            // under B, adds B, C, D in that order; a heading without sub-headings adds nothing.
            if (oHeading.SubHeadings.Count != 0)
            {
                foreach (BeldeRen.Heading sHeading in oHeading.SubHeadings)
                {
                    oHeadings.Add(sHeading, false);
                    GetHeadingChildrenList(sHeading, oHeadings);
                }
            }
            return oHeadings;
        }

        protected void btnSaveDefault_Click(object sender, EventArgs e)
        {
        }

        protected void ckComSelRequired_CheckedChanged(object sender, EventArgs e)
        {
        }

        protected void btnReloadPage1_Click(object sender, EventArgs e)
        {
            if (Convert.ToInt32(hdSelectedVendorID.Value) != 0)
            {
                Session["SelectedVendorID"] = hdSelectedVendorID.Value;
                this.InitializePage();
                this.PanelDetails.Visible = false;

                BeldeRen.Project oProject = new BeldeRen.Project(System.Convert.ToInt32(hdProjectID.Value), "");
                if (oProject.ApprovalStatus == BeldeRen.ApprovalStatus.READY_FOR_PUBLISH && BeldeRen.BusinessUnit.isVendorUnit(Convert.ToInt32(Session["SelectedVendorID"])) && BeldeRen.BusinessUnit.isShortlisted(Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"])))
                {
                    // Render Accept Buttons
                    PanelAcceptCompliant.Visible = true;
                }
                else
                {
                    // Hide Accept Buttons
                    PanelAcceptCompliant.Visible = false;
                }
            }
            else
            {
                this.PanelDetails.Visible = false;
                PanelAcceptCompliant.Visible = false;
            }
        }

        private void BindDocumentPreview(bool bShowSettings)
        {
            // For buyers, shows the document settings before SUBMITTED_FOR_REVIEW_FOR_REVISION.
            // The vendor-exclusion panel shows when the project is READY_FOR_PUBLISH and has no
            // sub-projects. DocumentSetting1 is initialized for buyers in every status, and
            // vendors see neither panel.
            this.PanelDetails.Visible = false;
            this.PanelDocumentSettings.Visible = false;
            this.PanelExcludeVendors.Visible = false;
            PanelPreview.Visible = false;

            BeldeRen.Project oProject = new BeldeRen.Project(Convert.ToInt32(this.hdProjectID.Value), "");
            BeldeRen.Document oDocument = new BeldeRen.Document(Convert.ToInt32(this.hdDocumentID.Value), this.UserID);
            BeldeRen.User oUser = new BeldeRen.User(this.UserID, "");

            if (!oUser.isVendor)
            {

                if (oProject.ApprovalStatus < BeldeRen.ApprovalStatus.SUBMITTED_FOR_REVIEW_FOR_REVISION)
                {
                    this.PanelDocumentSettings.Visible = true;
                }
                else
                {
                    this.PanelDocumentSettings.Visible = false;
                }
                DocumentSetting1.Initialize(Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(hdDocumentID.Value), Convert.ToInt32(hdSelectedVendorID.Value));

                if (oProject.ApprovalStatus == BeldeRen.ApprovalStatus.READY_FOR_PUBLISH && BeldeRen.Project.GetHasSubProjects(oProject.ID) == false)
                {
                    this.PanelExcludeVendors.Visible = true;
                }
                else
                {
                    this.PanelExcludeVendors.Visible = false;
                }

                if (PanelExcludeVendors.Visible)
                {
                    // The list ends up as the select prompt (value 0), then exclude all vendors
                    // (value 1), then each vendor unit left after FilterNoBids, shown by business
                    // name. Both fixed items are inserted at index 0, so the one inserted later
                    // comes first. That is why SelectedIndex > 0 in the update handlers means a
                    // real choice.
                    DropDownListExcludeVendors.DataValueField = "UnitID";
                    DropDownListExcludeVendors.DataTextField = "BusinessName";

                    BeldeRen.UnitProjectLinkList oUPLinks = new BeldeRen.UnitProjectLinkList(this.UserID, oProject.ID, false);
                    oUPLinks.LoadVendorUnitsByProject();
                    oUPLinks.FilterNoBids();
                    DropDownListExcludeVendors.DataSource = oUPLinks;

                    DropDownListExcludeVendors.DataBind();
                    DropDownListExcludeVendors.Items.Insert(0, new ListItem(GetStringFromResource("ExcludedAllVendors"), "1"));
                    DropDownListExcludeVendors.Items.Insert(0, new ListItem("-- " + GetStringFromResource("SelectAwardedVendor") + " --", "0"));

                    // Only users with VENDOR_ACCEPT_REQUIREMENTS can apply the exclusion through
                    // LinkButtonUpdate.
                    bool isBuyerCheck = BeldeRen.RoleManager.IsEnable(UserID, oProject.ID, BeldeRen.Function.VENDOR_ACCEPT_REQUIREMENTS, BeldeRen.Permisson.READ);
                    LinkButtonUpdate.Enabled = isBuyerCheck;
                }


                if (oProject.ApprovalStatus <= BeldeRen.ApprovalStatus.PREPARING_DOCUMENT_FOR_REVISION)
                {
                    bool isBuyerCheck = BeldeRen.RoleManager.IsEnable(UserID, Convert.ToInt32(hdHeadingID.Value), BeldeRen.Permisson.WRITE);
                    if (UserID != 1)
                    {
                        if (isBuyerCheck)
                        {
                            isBuyerCheck = !BeldeRen.RoleManager.EditableItemsOnlyPermission(UserID, Convert.ToInt32(hdHeadingID.Value));
                        }
                    }
                }
            }
            else
            {
                PanelDocumentSettings.Visible = false;
                PanelExcludeVendors.Visible = false;
            }
        }

        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            // hdButtonAction holds ACTION|data. The part after the first | is read for every
            // action, so a message without one fails here.
            string sAction = hdButtonAction.Value;
            string[] retarray = sAction.Split(new Char[] { '|' });
            string sCoor = retarray[1]; //coordinates( field value after est '|')
            string[] arrCoordinates = sCoor.Split(new Char[] { ',' }); //either first or second value after '|'
            string sButtonID = retarray[0];//The button action name

            BeldeRen.Project oProject = new BeldeRen.Project(Convert.ToInt32(hdProjectID.Value), UserID);
            switch (sButtonID)
            {
                case "RELOAD":
                    {
                        this.Response.Redirect(Request.RawUrl);
                        break;
                    }

                case "PREVIEWWITHSETTING":
                    {
                        this.BindDocumentPreview(true);
                        break;
                    }

                case "GETSELECTEDNODES":
                    {
                        break;
                    }

                case "INTHEADINGROOT":
                    {
                        this.BindDocumentPreview(false);
                        break;
                    }
                // INITHEADINGPREVIEW|headingID|projectID: heading 0 only hides the panels. Any
                // other ID opens its details and overwrites hdProjectID with the third part. The
                // client tree is told to refresh its node segment in both cases.
                case "INITHEADINGPREVIEW":
                    {
                        this.PanelDetails.Visible = false;
                        this.PanelDocumentSettings.Visible = false;
                        this.PanelExcludeVendors.Visible = false;
                        PanelPreview.Visible = false;
                        this.PanelDocumentSettings.Visible = false;
                        BeldeRen.User oUser = new BeldeRen.User(UserID, "");
                        int iHeadingID = Convert.ToInt32(retarray[1]);
                        if (retarray[1].ToString() != "0")
                        {
                            this.PanelDetails.Visible = true;
                            hdHeadingID.Value = retarray[1].ToString();
                            hdProjectID.Value = retarray[2].ToString();
                            this.HeadingDetails1.Initialize(Convert.ToInt32(hdProjectID.Value), iHeadingID, (BeldeRen.WorkingMode)Convert.ToInt32(hdWorkingMode.Value), BeldeRen.ModuleType.DOCUMENT);
                        }
                         
                        RegisterJavaScript("DocumentTree.RefreshNodeSegment();");

                        break;
                    }

                case "INITHEADINGEDITOR":
                    {
                        break;
                    }
                case "REFRESHSETTINGS":
                    {
                        // The key is fixed, so a second registration with it in the same request
                        // is dropped.
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "action", "DocumentTree.RefreshNodeSegment(); ", true);
                        break;
                    }

                case "REFRESHPREVIEW":
                    {
                        break;
                    }

                case "DOCUMENTNODEDELETED":
                    {
                        // Just Shut off the Heading Datails
                        this.PanelDetails.Visible = false;

                        break;
                    }
                case "CLIENTRESIZE":
                    {
                        // CLIENTRESIZE data is height,width,splitter; the browser size is also
                        // kept in session.
                        Session["BrowserHeight"] = Convert.ToInt32(arrCoordinates[0]);
                        Session["BrowserWidth"] = Convert.ToInt32(arrCoordinates[1]);

                        // Example: 800,1200,300 gives a tree width of 1200 - (1090 - 300) = 410
                        // and a height of 800 - 140 = 660. Results are floored at 180 wide and 100
                        // high.
                        int iWidth = 940 + 150;
                        int iSplitterPosition = Convert.ToInt32(arrCoordinates[2]);
                        int newtreewidth = Convert.ToInt32(Session["BrowserWidth"]) - (iWidth - iSplitterPosition) < 180 ? 180 : Convert.ToInt32(Session["BrowserWidth"]) - (iWidth - iSplitterPosition);
                        int newtreeheight = Convert.ToInt32(Session["BrowserHeight"]) - 140 < 100 ? 100 : Convert.ToInt32(Session["BrowserHeight"]) - 140;

                        DocumentTree1.Height = newtreeheight;
                        DocumentTree1.Width = newtreewidth;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        protected void ckVendorSepratePricing_CheckedChanged(object sender, EventArgs e)
        {
        }

        protected void LinkButtonAutoScoreCompliantItems_Click(object sender, EventArgs e)
        {
            // For the selected vendor, each heading with exactly one Compliant answer has it
            // accepted by the current user, whoever changed it last and whether or not it was
            // accepted before. With an autoscore permission and a heading that has Points or
            // TechnicalMaxScore, a score link is created for the user unless one exists. Price
            // permission copies Points to CScore, and tech permission copies TechnicalMaxScore to
            // TScore. For example, Points 10, TechnicalMaxScore 5 and only the price permission
            // give CScore 10. The count shown is the number of links created.
            BeldeRen.Document oDocument = new BeldeRen.Document(Convert.ToInt32(hdDocumentID.Value), UserID, Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(hdSelectedVendorID.Value));
            BeldeRen.Headings oHeadings = new BeldeRen.Headings(oDocument, true, true, this.UserID);

            bool canAutoEvalPrice = BeldeRen.RoleManager.IsEnable(UserID, Convert.ToInt32(hdProjectID.Value), BeldeRen.Function.EVALUATION_AUTOSCORE_PRICE, BeldeRen.Permisson.READ);
            bool canAutoEvalTech = BeldeRen.RoleManager.IsEnable(UserID, Convert.ToInt32(hdProjectID.Value), BeldeRen.Function.EVALUATION_AUTOSCORE_TECH, BeldeRen.Permisson.READ);

            int iCount = 0;

            foreach (BeldeRen.Heading oH in oHeadings)
            {
                BeldeRen.Responses oResponses = new BeldeRen.Responses(Convert.ToInt32(hdProjectID.Value), oH.ID, Convert.ToInt32(hdSelectedVendorID.Value), true, this.UserID);
                if (oResponses.Count == 1)
                {
                    BeldeRen.Response oR = oResponses[0];
                    BeldeRen.User oUpUser = new BeldeRen.User(oR.UpdateUserID, "");
                    if (oR.ComplianceID == (int)BeldeRen.Compliance.Compliant)
                    {
                        oR.Accept = this.UserID;
                        oR.DateAccepted = BeldeRen.Utils.Globals.TimeZoneOffSet;

                        if (canAutoEvalPrice || canAutoEvalTech)
                        {
                            if (oH.Points != 0 || oH.TechnicalMaxScore != 0)
                            {
                                BeldeRen.UserResponseLinkList oLinks = new BeldeRen.UserResponseLinkList(UserID, oR.ID, true);
                                if (oLinks.Count == 0)
                                {
                                    BeldeRen.UserResponseLink oLink = oLinks.Add(UserID, oR.ID);
                                    iCount++;

                                    if (canAutoEvalPrice)
                                    {
                                        oLink.CScore = oH.Points;
                                    }

                                    if (canAutoEvalTech)
                                    {
                                        oLink.TScore = oH.TechnicalMaxScore;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Pop Up message box
            this.RegisterJavaScript(string.Format("alert('" + GetLocalResourceObject("LabelMaxScore").ToString().Replace("'", "\\'") + "') ;", iCount));

            // Same view refresh as after accepting compliant submissions.
            if (PanelDocumentOutline.Visible)
            {
                this.LoadPage();
            }
            else if (PanelGridView.Visible)
            {
                VendorSubmissionGrid1.Initialize();
            }
            else if (PanelPreview.Visible)
            {
                DocumentPreview1.Initialize(Convert.ToInt32(hdDocumentID.Value), Convert.ToInt32(hdProjectID.Value), chkPreviewSettings.Checked, !chkShowHideExclusion.Checked);
            }
        }

        protected void LinkButtonUpdate_Click(object sender, EventArgs e)
        {
            // With a real dropdown choice, sets it on every heading of the query-string document
            // whose Exclude is still None; headings already set are left as they are. Errors are
            // swallowed, and UpdateCompleted is shown either way.
            if (DropDownListExcludeVendors.SelectedIndex > 0)
            {
                try
                {
                    BeldeRen.Document oDocument = new BeldeRen.Document(Convert.ToInt32(Request.QueryString["DocumentID"]), this.UserID);
                    BeldeRen.Headings oHeadings = new BeldeRen.Headings(oDocument, true, true);

                    foreach (BeldeRen.Heading oH in oHeadings)
                    {
                        if (oH.Exclude == (int)BeldeRen.ExcludedVendors.None)
                        {
                            oH.Exclude = Convert.ToInt32(DropDownListExcludeVendors.SelectedValue);
                        }
                    }
                }
                catch (Exception)
                {
                    ;
                }

                this.Alert(GetStringFromResource("UpdateCompleted"));
            }
        }

        protected void LinkButtonShowOutline_Click(object sender, EventArgs e)
        {
            // With both view flags cleared, the reloaded page shows the outline, because Page_Load
            // restores grid or preview only from them.
            Session["GridView"] = null;
            Session["Preview"] = null;
            Response.Redirect(Request.RawUrl);
        }

        private void setButtons()
        {
            // The grid button appears only for vendor users while the project is
            // SUBMITTED_FOR_REVIEW_FOR_REVISION and the grid is not shown. The preview button
            // shows unless the preview is shown, and the outline button shows while either the
            // preview or the grid is shown. Callers set panel visibility first.
            this.LinkButtonGridView.Visible = false;
            if ((BeldeRen.Project.GetApprovalStatus(Convert.ToInt32(hdProjectID.Value)) == BeldeRen.ApprovalStatus.SUBMITTED_FOR_REVIEW_FOR_REVISION) && (BeldeRen.User.isVendorUser(this.UserID)))
            {
                this.LinkButtonGridView.Visible = !this.PanelGridView.Visible;
            }

            this.LinkButtonPreview.Visible = !this.PanelPreview.Visible;
            this.LinkButtonShowOutline.Visible = (this.PanelPreview.Visible | this.PanelGridView.Visible);
        }

        protected void LinkButtonGridView_Click(object sender, EventArgs e)
        {
            // Switches to the vendor grid and sets the GridView flag so that a later first load
            // restores this view.
            this.PanelGridView.Visible = true;
            this.PanelDocumentOutline.Visible = false;

            VendorSubmissionGrid1.Initialize();

            this.PanelPreview.Visible = false;
            this.setButtons();
            Session["GridView"] = true;
            Session["Preview"] = null;
        }

        protected void LinkButtonPreview_Click(object sender, EventArgs e)
        {
            // Switches to a preview built from the settings checkbox and the inverse of
            // chkShowHideExclusion. It sets the Preview flag and clears GridView for later first
            // loads.
            this.PanelGridView.Visible = false;
            this.PanelDocumentOutline.Visible = false;
            this.PanelPreview.Visible = true;
            this.hdShowSettings.Value = "false";
            this.chkPreviewSettings.Text = GetStringFromResource("PreviewWithSettings");
            DocumentPreview1.Initialize(Convert.ToInt32(hdDocumentID.Value), Convert.ToInt32(hdProjectID.Value), chkPreviewSettings.Checked, !chkShowHideExclusion.Checked);
            
            this.setButtons();
            Session["GridView"] = null;
            Session["Preview"] = true;
        }

        protected void LinkButtonUpdateSelected_Click(object sender, EventArgs e)
        {
            // Applies the choice to each selected tree node that is checked and not the root; node
            // values are heading IDs. Errors are swallowed, and with no selected nodes
            // PleaseSelectNode is shown instead.
            if (DropDownListExcludeVendors.SelectedIndex > 0)
            {
                if (DocumentTree1.SelectedNodes.Count > 0)
                {
                    try
                    {
                        BeldeRen.Heading oRetrieveHeading;
                        System.Collections.Generic.IList<RadTreeNode> oSelectedNodes = DocumentTree1.SelectedNodes;
                        foreach (RadTreeNode node in oSelectedNodes)
                        {
                            if (node.Category != "ROOT" && node.CheckState == TreeNodeCheckState.Checked)
                            {
                                oRetrieveHeading = new BeldeRen.Heading(Convert.ToInt32(node.Value), UserID);
                                oRetrieveHeading.Exclude = Convert.ToInt32(DropDownListExcludeVendors.SelectedValue);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    this.Alert(GetStringFromResource("UpdateCompleted"));
                }
                else
                {
                    this.Alert(GetStringFromResource("PleaseSelectNode"));
                }
            }
        }

        protected void LinkButtonUpdateAll_Click(object sender, EventArgs e)
        {
            // Unlike LinkButtonUpdate_Click, this overwrites the exclusion on every heading,
            // including those already set.
            if (DropDownListExcludeVendors.SelectedIndex > 0)
            {
                try
                {
                    BeldeRen.Document oDocument = new BeldeRen.Document(Convert.ToInt32(Request.QueryString["DocumentID"]), this.UserID);
                    BeldeRen.Headings oHeadings = new BeldeRen.Headings(oDocument, true, true);

                    foreach (BeldeRen.Heading oH in oHeadings)
                    {
                        oH.Exclude = Convert.ToInt32(DropDownListExcludeVendors.SelectedValue);
                    }
                }
                catch (Exception)
                {
                    ;
                }
                this.Alert(GetStringFromResource("UpdateCompleted"));
            }
        }

        protected void DropDownListExcludeVendors_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.HideShowExcludeButtons();
        }

        protected void HideShowExcludeButtons()
        {
            // Index 0 is the select prompt, so the exclusion buttons show only for a real choice.
            // Page_Load hides them again on the next request.
            bool bVisible = false;

            if (DropDownListExcludeVendors.SelectedIndex > 0)
            {
                bVisible = true;
            }

            PanelExclusion.Visible = bVisible;
        }

        protected void chkPreviewSettings_CheckedChanged(object sender, EventArgs e)
        {
            // Rebuilds the preview with the new settings choice and switches to it; the session
            // view flags stay as they were.
            DocumentPreview1.Initialize(Convert.ToInt32(hdDocumentID.Value), Convert.ToInt32(hdProjectID.Value), chkPreviewSettings.Checked, !chkShowHideExclusion.Checked);
            PanelGridView.Visible = false;
            PanelDocumentOutline.Visible = false;
            PanelPreview.Visible = true;
            this.setButtons();
        }

        protected void RadAjaxPanel1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
        }
    }
}
