/*
 * Hosts one vendor unit's responses for a project heading, together with an editor for adding an
 * option and a submission history panel. Initialize writes the project, heading, unit and working
 * mode into hidden fields, and every later postback handler reads those fields back to call
 * Initialize again, so Initialize must run before any of them. Events from the child Submission
 * and SubmissionEditor controls are handled by rebuilding this control where needed and then
 * re-raising its own ResponseSubmitted, ResponseDeleted, ResponseAccepted or ResponseScored
 * events. Whether the current-submission panel is expanded is kept in the session under
 * ShowCurrentSubmission, which Initialize and the expand toggle both read and write.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using SharedControls;

namespace SharedControls
{
    public partial class SubmissionManager : BaseUserControl
    {
        public event OnChangeEventHandler ResponseSubmitted;
        /// <summary>
        /// Each On method raises its event only when a handler is attached, so the control also
        /// works on pages that subscribe to none of them.
        /// </summary>
        protected virtual void OnResponseSubmitted(ChangeEventArgs e)
        {
            if (this.ResponseSubmitted != null)
            {
                this.ResponseSubmitted(this, e);
            }
        }

        public event OnChangeEventHandler ResponseDeleted;
        protected virtual void OnResponseDeleted(ChangeEventArgs e)
        {
            if (this.ResponseDeleted != null)
            {
                this.ResponseDeleted(this, e);
            }
        }

        public event OnChangeEventHandler ResponseAccepted;
        protected virtual void OnResponseAccepted(ChangeEventArgs e)
        {
            if (this.ResponseAccepted != null)
            {
                this.ResponseAccepted(this, e);
            }
        }

        public event OnChangeEventHandler ResponseScored;
        protected virtual void OnResponseScored(ChangeEventArgs e)
        {
            if(this.ResponseScored != null) 
            {
                this.ResponseScored(this, e);
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The help control is initialized only on the first request.
                HelpControl1.Initialize(true, "Response");
            }
        }

        #region Event Handlers

        protected void SubmissionEditor1_ResponseSubmitted(object sender, ChangeEventArgs e)
        {
            // The list is rebuilt from the hidden fields before the event is raised, so page
            // handlers see the control already showing the new response.
            this.Initialize(Convert.ToInt32(this.hdProjectID.Value),
                    Convert.ToInt32(this.hdHeadingID.Value),
                    Convert.ToInt32(this.hdVendorID.Value),
                    (WorkingMode)Convert.ToInt32(this.hdWorkingMode.Value));
            OnResponseSubmitted(new ChangeEventArgs());

            // When the session's SaveClose flag is set, a client script closes the hosting window
            // after the save.
            if (Convert.ToBoolean(Session["SaveClose"]))
                RegisterJavaScript("RadWindowCloseAfterSaved();");
        }

        protected void SubmissionEditor1_ResponseOptionDeleted(object sender, ChangeEventArgs e)
        {
            this.Initialize(Convert.ToInt32(this.hdProjectID.Value),
                    Convert.ToInt32(this.hdHeadingID.Value),
                    Convert.ToInt32(this.hdVendorID.Value),
                    (WorkingMode)Convert.ToInt32(this.hdWorkingMode.Value));
            OnResponseDeleted(new ChangeEventArgs());
        }

        /// <summary>
        /// Scoring changes nothing shown here, so the event is forwarded without rebuilding.
        /// </summary>
        protected void Submission1_ResponseScored(object sender, ChangeEventArgs e)
        {
            OnResponseScored(new ChangeEventArgs());
        }
        
        protected void Submission1_ResponseAccepted(object sender, ChangeEventArgs e)
        {
            this.Initialize(Convert.ToInt32(this.hdProjectID.Value),
                    Convert.ToInt32(this.hdHeadingID.Value),
                    Convert.ToInt32(this.hdVendorID.Value),
                    (WorkingMode)Convert.ToInt32(this.hdWorkingMode.Value));
            OnResponseAccepted(new ChangeEventArgs());
        }

        protected void Submission1_ResponseDeleted(object sender, ChangeEventArgs e)
        {
            this.Initialize(Convert.ToInt32(this.hdProjectID.Value),
                    Convert.ToInt32(this.hdHeadingID.Value),
                    Convert.ToInt32(this.hdVendorID.Value),
                    (WorkingMode)Convert.ToInt32(this.hdWorkingMode.Value));

            OnResponseDeleted(new ChangeEventArgs());
        }

        protected void Submission1_ResponseSubmitted(object sender, ChangeEventArgs e)
        {
            // A submit from a row does not rebuild the list; only the history is refreshed, and
            // only once the project's approval status is at least Open.
            if (BeldeRen.Project.GetApprovalStatus(Convert.ToInt32(this.hdProjectID.Value)) >= BeldeRen.ApprovalStatus.Open)
            {
                //Re-initalize submission history.
                try
                {
                    this.SubmissionHistory1.Initialize(Convert.ToInt32(this.hdProjectID.Value),
                                Convert.ToInt32(this.hdHeadingID.Value),
                               Convert.ToInt32(this.hdVendorID.Value));
                    this.PanelSubmissionHistoryParent.Visible = true;
                }
                catch { }
            }

            OnResponseSubmitted(new ChangeEventArgs());

            if (Convert.ToBoolean(Session["SaveClose"]))
            {
                RegisterJavaScript("RadWindowCloseAfterSaved();");
            }
        }

        #endregion

        /// <summary>
        /// The popup flag is stored in hdisPopup before delegating. The four-argument overload
        /// never touches that field, so a flag set here persists through later rebuilds and is
        /// passed on to child controls in rptSubmissions_ItemDataBound and btnSubmitOption_Click.
        /// </summary>
        public void Initialize(int iProjectID,int iHeadingID, int iUnitID, WorkingMode workingMode, bool bPopup)
        {
            this.hdisPopup.Value = bPopup.ToString();
            this.Initialize(iProjectID, iHeadingID, iUnitID, workingMode);
        }

        public void Initialize(int iProjectID,int iHeadingID, int iUnitID, WorkingMode workingMode)
        {
            // The history panel is hidden first and shown again only when the approval status
            // reaches Open.
            PanelSubmissionHistoryParent.Visible = false;

            this.hdHeadingID.Value = iHeadingID.ToString();
            this.hdProjectID.Value = iProjectID.ToString();
            this.hdVendorID.Value = iUnitID.ToString();
            this.hdWorkingMode.Value = ((int)workingMode).ToString();

            Heading heading = new Heading(iHeadingID, this.UserID);

            Responses resps = new Responses(iProjectID, iHeadingID, iUnitID, true, this.UserID);

            Project project = new Project(iProjectID, this.UserID);
            // From Closed onward the list is narrowed with FilterUnaccepted, and the count checks
            // below see only what remains.
            if (project.ApprovalStatus >= BeldeRen.ApprovalStatus.Closed)
                resps.FilterUnaccepted();

            // The no-submission panel appears only when the heading does not require a submission
            // and no responses remain; otherwise the full panel is shown even if the list is
            // empty.
            if (!heading.SubmissionRequired && resps.Count == 0)
            {
                this.PanelNoSubmissionRequired.Visible = true;
                this.PanelSubmissionRequired.Visible = false;
            }
            else
            {
                this.PanelNoSubmissionRequired.Visible = false;
                this.PanelSubmissionRequired.Visible = true;

                PanelSubmission.Visible = false;
                this.hdProjectID.Value = iProjectID.ToString();
                this.hdHeadingID.Value = iHeadingID.ToString();
                this.hdVendorID.Value = iUnitID.ToString();
                this.hdWorkingMode.Value = ((int)workingMode).ToString();

                // The data source is assigned before sorting, but the sort runs before DataBind,
                // so rows appear ordered by Option.
                this.rptSubmissions.DataSource = resps;
                resps.SortField = "Option";
                resps.Sort();
                this.rptSubmissions.DataBind();

                // SetWorkingButton reads the project ID from hdProjectID, so it has to follow the
                // hidden-field writes above.
                this.SetWorkingButton(resps.Count);
                if (project.ApprovalStatus >= BeldeRen.ApprovalStatus.Open)
                {
                    this.SubmissionHistory1.Initialize(iProjectID, iHeadingID, iUnitID);
                    this.PanelSubmissionHistoryParent.Visible = true;
                }

                // The please-submit label appears only when the list is empty and the approval
                // status is exactly Active.
                if (resps.Count == 0)
                {
                    if (project.ApprovalStatus == BeldeRen.ApprovalStatus.Active)
                    {
                        lblSubmissionRequired.Text = GetLocalResourceObject("LabelPleaseSubmit").ToString();
                        lblSubmissionRequired.Visible = true;
                    }
                    else
                    {
                        lblSubmissionRequired.Visible = false;
                    }
                }
                else
                {
                    lblSubmissionRequired.Visible = false;
                }
            }

            // A stored session value always wins. Only on the first call is a default chosen,
            // expanded when the status is at least Active, and that default is saved for later
            // calls.
            if (Session["ShowCurrentSubmission"] != null)
            {
                this.PanelCurrentSubmission.Visible = Convert.ToBoolean(Session["ShowCurrentSubmission"]);
            }
            else
            {
                if (project.ApprovalStatus >= BeldeRen.ApprovalStatus.Active)
                {
                    Session["ShowCurrentSubmission"] = true;
                    this.PanelCurrentSubmission.Visible = true;
                }
                else
                {
                    Session["ShowCurrentSubmission"] = false;
                    this.PanelCurrentSubmission.Visible = false;
                }
            }

            // The toggle shows a plus icon when collapsed and a minus icon when expanded, taken
            // from the current page theme's folder.
            if (!Convert.ToBoolean(Session["ShowCurrentSubmission"]))
            {
                this.ImageButtonExpand.ImageUrl = Page.ResolveUrl(String.Format("~/App_Themes/{0}/img/icons/treeicons/Plus.gif", this.Page.Theme));
                ImageButtonExpand.AlternateText = GetLocalResourceObject("LabelExpand").ToString();
            }
            else
            {
                this.ImageButtonExpand.ImageUrl = Page.ResolveUrl(String.Format("~/App_Themes/{0}/img/icons/treeicons/Minus.gif", this.Page.Theme));
                ImageButtonExpand.AlternateText = GetLocalResourceObject("LabelCollapse").ToString();
            }
        }

        /// <summary>
        /// The add button is offered only to vendor users on an Open project whose approval status
        /// is Active. With 0 responses it reads as adding a submission; with 1 or more it reads as
        /// adding an option.
        /// </summary>
        private void SetWorkingButton(int iResponseCount)
        {
            User user = new User(this.UserID);
            Project project = new Project(Convert.ToInt32(this.hdProjectID.Value), this.UserID);

            if (user.isVendor && project.Status == ProjectStatusType.Open && project.ApprovalStatus == BeldeRen.ApprovalStatus.Active)
            {
                if (iResponseCount == 0)
                {
                    this.btnSubmitOption.Text = GetLocalResourceObject("LabelAddSubmission").ToString();
                    this.btnSubmitOption.Visible = true;
                }
                else
                {
                    this.btnSubmitOption.Text = GetLocalResourceObject("LabelAddOption").ToString();
                    this.btnSubmitOption.Visible = true;

                }
            }
            else
            {
                this.btnSubmitOption.Visible = false;
            }
        }

        protected void rptSubmissions_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                Submission myControl = (Submission)e.Item.FindControl("Submission1");

                // The length check keeps an unset hidden field from being parsed; only a stored
                // true value makes rows initialize in popup mode.
                if (hdisPopup.Value.Length > 0 && Convert.ToBoolean(hdisPopup.Value))
                {
                    myControl.Initialize((Response)e.Item.DataItem, (WorkingMode)Convert.ToInt32(hdWorkingMode.Value), Convert.ToInt32(hdVendorID.Value), true);
                }
                else
                {
                    myControl.Initialize((Response)e.Item.DataItem, (WorkingMode)Convert.ToInt32(hdWorkingMode.Value), Convert.ToInt32(hdVendorID.Value));
                }
            }
        }

        protected void btnSubmitOption_Click(object sender, System.EventArgs e)
        {
            
                PanelSubmission.Visible = true;
                btnSubmitOption.Visible = false;

                // A new Response is created through Responses.Add, starting with the heading's
                // Unit as its units, and is then opened in the editor in New mode.
                Responses resps = new Responses(Convert.ToInt32(this.hdProjectID.Value), Convert.ToInt32(this.hdHeadingID.Value), Convert.ToInt32(this.hdVendorID.Value), true, this.UserID);
                Response resp = resps.Add();

                //set units per unit...
                Heading heading = new Heading(Convert.ToInt32(this.hdHeadingID.Value), this.UserID);

                resp.Units = heading.Unit;
                Project project = new Project(Convert.ToInt32(this.hdProjectID.Value), this.UserID);
                // This branch runs only while BidSubmitStatus is NotSet. It shows a warning alert
                // and moves the project to PartialBidSubmission, so a later click on a project
                // whose status has already changed skips the alert.
                if (project.Status == ProjectStatusType.Open && project.ApprovalStatus == BeldeRen.ApprovalStatus.Active && project.BidSubmitStatus == BidSubmissionStatus.NotSet)
                {
                    string alert = String.Format("alert('{0}'); ", GetLocalResourceObject("LabelAlertMSG.Warning").ToString().Replace("'", "\\'"));
                    RegisterJavaScript(alert);

                    project.BidSubmitStatus = BidSubmissionStatus.PartialBidSubmission;
                }

                if (hdisPopup.Value.Length > 0 && Convert.ToBoolean(hdisPopup.Value))
                {
                    this.SubmissionEditor1.Initialize(resp, WorkingMode.New, Convert.ToInt32(this.hdVendorID.Value), true);
                }
                else
                {
                    this.SubmissionEditor1.Initialize(resp, WorkingMode.New, Convert.ToInt32(this.hdVendorID.Value));
                }
            
        }

        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            //Workaround for 'application' and 'session' loss on ajax post-back.
            string actiontaken = this.hdButtonAction.Value;
            // The hidden value is expected as an action name, a '|', and then comma-separated IDs;
            // without a '|' there is no element at index 1.
            string[] arrActions = actiontaken.Split('|');
            string[] arrIDs = arrActions[1].Split(',');
 
            // Only RELOAD does anything, rebuilding the control from the hidden fields; every
            // other action is ignored.
            switch (arrActions[0])
            {
                case "RELOAD":
                    Initialize(Convert.ToInt32(this.hdProjectID.Value),
                        Convert.ToInt32(this.hdHeadingID.Value),
                        Convert.ToInt32(this.hdVendorID.Value),
                        (WorkingMode)Convert.ToInt32(this.hdWorkingMode.Value));

                    break;
                default:
                    break;

            }
        }




        protected void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancelling only hides the editor and shows the add button again.
            this.PanelSubmission.Visible = false;
            this.btnSubmitOption.Visible = true;
        }

        protected void btnRefresh_OnClick(object sender, EventArgs e)
        {
            Initialize(Convert.ToInt32(this.hdProjectID.Value),
                        Convert.ToInt32(this.hdHeadingID.Value),
                        Convert.ToInt32(this.hdVendorID.Value),
                       (WorkingMode)Convert.ToInt32(this.hdWorkingMode.Value));
        }
        
        /// <summary>
        /// Returns true only when the approval status is past Inspection and the current user's
        /// UnitID matches one of the TPI units that LoadTPIUnitByProject links to the project;
        /// otherwise it returns false.
        /// </summary>
        protected bool isInspecUser()
        {
            Project prj = new Project(Convert.ToInt32(this.hdProjectID.Value), this.UserID);
            if (prj.ApprovalStatus > BeldeRen.ApprovalStatus.Inspection)
            {
                UnitProjectLinkList TPIUnitPrjList = new UnitProjectLinkList(this.UserID, Convert.ToInt32(this.hdProjectID.Value), false);
                TPIUnitPrjList.LoadTPIUnitByProject();
                User onlineUser = new User(this.UserID);
                foreach (UnitProjectLink UnitPrj in TPIUnitPrjList)
                {
                    if (onlineUser.UnitID == UnitPrj.UnitID) { return true; }
                }
                return false;
            }
            return false;
        }

        protected void ImageButtonExpand_Click(object sender, ImageClickEventArgs e)
        {
            // The toggle follows the panel's current visibility and writes the new state to the
            // session, so the next Initialize keeps it.
            if (!this.PanelCurrentSubmission.Visible)
            {
                this.ImageButtonExpand.ImageUrl = Page.ResolveUrl(String.Format("~/App_Themes/{0}/img/icons/treeicons/Minus.gif", this.Page.Theme));
                ImageButtonExpand.AlternateText = GetLocalResourceObject("LabelCollapse").ToString();
                this.PanelCurrentSubmission.Visible = true;
                Session["ShowCurrentSubmission"] = true;
            }
            else
            {
                this.ImageButtonExpand.ImageUrl = Page.ResolveUrl(String.Format("~/App_Themes/{0}/img/icons/treeicons/Plus.gif", this.Page.Theme));
                ImageButtonExpand.AlternateText = "Expand";
                this.PanelCurrentSubmission.Visible = false;
                Session["ShowCurrentSubmission"] = false;
            }
        }

        protected void LinkButtonShowHide_Click(object sender, EventArgs e)
        {
            // Passes null event arguments, which ImageButtonExpand_Click never reads.
            this.ImageButtonExpand_Click(sender, null);
        }
    }
}
