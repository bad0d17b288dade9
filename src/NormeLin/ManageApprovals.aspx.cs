/*
 * Code-behind for a page where a logged-in user assigns approvers of one approval type to a
 * project, picked by the ProjectID and ApprovalType query string values. On first load it fills
 * two list boxes: candidate users on the left and current approvers on the right. Add and Remove
 * move a user between them by creating or deleting a role link. For the AFE type only, Up and Down
 * reorder approvers by rewriting ApprovalOrder on every AFE approver. The selection handlers
 * enable only the buttons that fit the list that currently has a selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

using BeldeRen;
using BeldeRen.Utils;
using NormeLin.App_Data;

namespace NormeLin
{
    public partial class ManageApprovals : BasePage
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            // Icon paths are rebuilt from the active theme on every request, postbacks included,
            // so a theme change always picks that theme's arrow images.
            btnRemove.ImageUrl = String.Format("~/App_Themes/{0}/img/icons/left24.gif", this.Page.Theme);
            btnAdd.ImageUrl = String.Format("~/App_Themes/{0}/img/icons/right24.gif", this.Page.Theme);
            btnUp.ImageUrl = String.Format("~/App_Themes/{0}/img/icons/up24.gif", this.Page.Theme);
            btnDown.ImageUrl = String.Format("~/App_Themes/{0}/img/icons/down24.gif", this.Page.Theme);


			// Level is assigned before RequireLogin runs, so the login check sees this page's
			// level; a UserID of 0 after that check sends the visitor to the login page.
			this.Level = 3; 
            RequireLogin();
            if(UserID == 0)
            {
                Response.Redirect("login.aspx");
            }

            // Lists are bound only on the first request; on postbacks the click handlers rebind
            // whichever list they change.
            if (!Page.IsPostBack)
            {
                // Both query values must be present, or the visitor is redirected to Default.aspx.
                // Convert.ToInt32 throws on a non-numeric ApprovalType.
                if (Request.QueryString["ProjectID"] != null &&
                    Request.QueryString["ApprovalType"] != null)
                {
                    LabelConfigureApprovalHeading.Text = GetApprovalType((ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]));
                    // The project ID is kept in the Project_ID hidden field; most later handlers
                    // read the ID from there.
                    Project_ID.Value = Request.QueryString["ProjectID"];
                    BindUserLists();
                    return;
                }
                Response.Redirect("Default.aspx");
            }
        }

        /// <summary>
        /// Maps an approval type to the heading text in the page's local resources. Both bid
        /// opening types share the LabelBidOpeningAward text. Any other value, AwardingVendor
        /// included, gives an empty heading.
        /// </summary>
        private string GetApprovalType(ApprovalType oApprovalType)
        {
            switch (oApprovalType)
            {
                case ApprovalType.PublicationByProjectTeam:
                    return this.GetLocalResourceObject("LabelPublicationProjectTeam").ToString();

                case ApprovalType.PublicationPurchasing:
                    return this.GetLocalResourceObject("LabelPUblicationPurchasing").ToString();

                case ApprovalType.AFE:
                    return this.GetLocalResourceObject("LabelAFE").ToString();
                case ApprovalType.BidOpeningExternal:
                    return this.GetLocalResourceObject("LabelBidOpeningAward").ToString();
                case ApprovalType.BidOpeningInternal:
                    return this.GetLocalResourceObject("LabelBidOpeningAward").ToString();
                default:
                    return "";
            }
        }

        /// <summary>
        /// Loads the project and session user, sets the starting button state, then binds the
        /// candidate users and, through BindApproverList, the current approvers.
        /// </summary>
        private void BindUserLists()
        {
            UnitProjectLinkList oUnitProjectLinkList;
            oUnitProjectLinkList = new UnitProjectLinkList(UserID, Convert.ToInt32(Project_ID.Value), true);
            User oSessionUser;
            oSessionUser = new User(UserID, "");
            BusinessUnits oBusinessUnits = new BusinessUnits(oSessionUser.isVendor ? 2 : 1, 1, UserID, true);

            Project oProject;
            oProject = new Project(Convert.ToInt32(Project_ID.Value), UserID);

            // All four buttons start disabled; the two SelectedIndexChanged handlers enable them
            // once an item is chosen.
            btnAdd.Enabled = false;
            btnRemove.Enabled = false;
            btnUp.Enabled = false;
            btnDown.Enabled = false;

            // Only AFE approvals have an order, so every other type hides the Up and Down buttons
            // and the order label.
            if (Convert.ToInt32(Request.QueryString["ApprovalType"]) != (int)ApprovalType.AFE)
            {
                btnUp.Visible = false;
                btnDown.Visible = false;
                LabelOrder.Visible = false;
            }

            BusinessUnit oBUnit;
            oBUnit = oSessionUser.BusinessUnit;

            //get a list of users that aren't assigned to this project.
            Users oUsers;
            oUsers = new Users(UserID);
            // Candidates are filtered by the project's UnitLinkID and the session user's business
            // unit type.
            oUsers.LoadUsers(oProject.UnitLinkID, oBUnit.UnitTypeID);
            ListBoxUsers.DataSource = oUsers;
            ListBoxUsers.DataTextField = "fullName";
            ListBoxUsers.DataValueField = "ID";
            // Sort runs after DataSource is assigned but before DataBind, so the list box shows
            // users in sorted order.
            oUsers.Sort();
            ListBoxUsers.DataBind();
            BindApproverList();
        }

        /// <summary>
        /// Rebinds the approver list box from GetApproverList. Both the type and the project ID are
        /// read from the query string, which matches the Project_ID field set on first load.
        /// </summary>
        private void BindApproverList()
        {
            UserProjectRoleLinkList oApprovers = UserProjectRoleLinkList.GetApproverList((ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]), 
                Convert.ToInt32(Request.QueryString["ProjectID"]),UserID);
            
            ListBoxApprovers.DataSource = oApprovers;
            ListBoxApprovers.DataTextField = "fullName";
            ListBoxApprovers.DataValueField = "ID";
            ListBoxApprovers.DataBind();
        }

        /// <summary>
        /// Adds the selected candidate as an approver and gives the new link the next order number.
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            if (ListBoxUsers.SelectedIndex > -1)
            {
                UserProjectRoleLinkList oUserProjectRoleLinkList = new UserProjectRoleLinkList(UserID);
                // The link list is loaded for the session user and project before Add is called on
                // it.
                oUserProjectRoleLinkList.LoadByUser(UserID, Convert.ToInt32(Project_ID.Value));

                UserProjectRoleLink oUserProjectRoleLink;
                oUserProjectRoleLink = oUserProjectRoleLinkList.Add(Convert.ToInt32(ListBoxUsers.SelectedValue), GetRoleID((ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"])));
                
                // If Add returns null, no fields are set, but the approver list is still rebound.
                if (oUserProjectRoleLink != null)
                {
                    oUserProjectRoleLink.EndDate = DateTime.MinValue;
                    // The order is the number of approvers bound before this add. With three
                    // approvers already listed, the new one gets ApprovalOrder 3, one past the
                    // last.
                    oUserProjectRoleLink.ApprovalOrder = ListBoxApprovers.Items.Count;
                }
                BindApproverList();
            }
        }

        /// <summary>
        /// Turns an approval type into the role ID stored on the link. Unknown types give 0.
        /// </summary>
        private int GetRoleID(ApprovalType oApprovalType)
        {
            UserProjectRoleLinkList oUserProjectRoleLinks;
            oUserProjectRoleLinks = new UserProjectRoleLinkList(UserID);
            
            switch (oApprovalType)
            {
                case ApprovalType.PublicationByProjectTeam:
                    return (int)RoleType.Team;

                case ApprovalType.PublicationPurchasing:
                    return (int)RoleType.Purchasing;

                case ApprovalType.AFE:
                    //afe approval.
                    return (int)RoleType.AFEApprover;

                // The two bid opening types and AwardingVendor all use the same BidOpeningApprover
                // role.
                case ApprovalType.BidOpeningExternal:
                case ApprovalType.BidOpeningInternal:
                case ApprovalType.AwardingVendor:
                    return (int)RoleType.BidOpeningApprover;


                default:
                    return 0;
            }
        }

        /// <summary>
        /// Returns true if the user selected in ListBoxUsers is already an AFE approver on the
        /// given project. Convert.ToInt32 throws if nothing is selected, because SelectedValue is
        /// then empty.
        /// </summary>
        private bool isExist(Project oProject)
        {
            UserProjectRoleLinkList oApprovers;
            oApprovers = new UserProjectRoleLinkList(UserID);
            oApprovers.LoadAFEApprover(Convert.ToInt32(Project_ID.Value));
            int iCount = oApprovers.Count;
            for (int i = 0; i < iCount; i++)
            {
                if (oApprovers[i].ProjectID == oProject.ID)
                {
                    if (oApprovers[i].UserID == Convert.ToInt32(ListBoxUsers.SelectedValue))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Renumbers the project's AFE approvers in list order. An entry whose order is below the
        /// count gets its position plus 2; any other entry gets 1. With orders 0, 1, 3 (count 3):
        /// the first becomes 2, the second 3, and the third, whose order 3 is not below 3, becomes
        /// 1.
        /// </summary>
        private void resetApproveOrder(Project oProject)
        {
            int i;
            UserProjectRoleLinkList oApprovers;
            oApprovers = new UserProjectRoleLinkList(UserID);
            oApprovers.LoadAFEApprover(Convert.ToInt32(Project_ID.Value));
            for (i = 0; i < oApprovers.Count; i++)
            {
                if (oApprovers[i].ApprovalOrder < oApprovers.Count)
                {
                    oApprovers[i].ApprovalOrder = i + 2;
                }
                else
                {
                    oApprovers[i].ApprovalOrder = 1;
                }
            }
        }

        /// <summary>
        /// Returns the first internal role record on this project that has the AFEApprover role and
        /// ApprovalOrder 0 and belongs to the user selected in ListBoxUsers. Returns null if there
        /// is no such record.
        /// </summary>
        private UserProjectRoleLink isExistApprovalLevelZero(Project oProject)
        {
            UserProjectRoleLinkList oInternalRoles;
            oInternalRoles = new UserProjectRoleLinkList(UserID);
            oInternalRoles.LoadInternalRoles(Convert.ToInt32(Project_ID.Value));
            int iCount = oInternalRoles.Count;
            for (int i = 0; i < iCount; i++)
            {
                if (oInternalRoles[i].ProjectID == oProject.ID &&
                    oInternalRoles[i].RoleID == (int)RoleType.AFEApprover &&
                    oInternalRoles[i].ApprovalOrder == 0)
                {
                    if (oInternalRoles[i].UserID == Convert.ToInt32(ListBoxUsers.SelectedValue))
                    {
                        return oInternalRoles[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Deletes the selected approver link, then renumbers the remaining approvers from 0 so the
        /// order has no gap.
        /// </summary>
        protected void btnRemove_Click(object sender, EventArgs e)
        {
            if (ListBoxApprovers.SelectedIndex > -1)
            {
                User oSessionUser;
                oSessionUser = new User(UserID, "");
                BusinessUnit oBUnit;
                oBUnit = oSessionUser.BusinessUnit;

                Project oProject;
                oProject = new Project(Convert.ToInt32(Project_ID.Value), UserID);

                if (ListBoxApprovers.SelectedIndex != -1)
                {
                    // The selected value is the link ID, not the user ID, because the approver
                    // list binds its values to the link's ID. A failed delete shows a localized
                    // script message, and the renumbering below still runs.
                    if (!UserProjectRoleLinkList.Remove(Convert.ToInt32(ListBoxApprovers.SelectedValue), UserID))
                    {
                        RegisterJavaScript(this.GetLocalResourceObject("LabelCouldNotDelete").ToString());
                    }
                }

                UserProjectRoleLinkList oApprovers;
                oApprovers = UserProjectRoleLinkList.GetApproverList((ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]),
                    Convert.ToInt32(Request.QueryString["ProjectID"]), UserID);

                int i = 0;

                //update approval order
                foreach (UserProjectRoleLink oApprover in oApprovers)
                {
                    oApprover.Copy();
                    oApprover.UpdateTime = Globals.TimeZoneOffSet;
                    oApprover.UpdateUserID = UserID;
                    oApprover.ApprovalOrder = i;
                    i += 1;
                }
                // After the rebind nothing is selected in the approver list, so the buttons that
                // need a selection are disabled again.
                BindApproverList();
                //reset button states because nothing will be selected
                btnRemove.Enabled = false;
                btnDown.Enabled = false;
                btnUp.Enabled = false;
            }
        }

        /// <summary>
        /// Moves the selected AFE approver one place earlier by swapping its order with the one
        /// above it. Moving the first entry does nothing except rebind.
        /// </summary>
        protected void btnUp_Click(object sender, EventArgs e)
        {
            if (ListBoxApprovers.SelectedIndex > -1)
            {
                User oSessionUser;
                oSessionUser = new User(UserID, "");
                BusinessUnit oBUnit;
                oBUnit = oSessionUser.BusinessUnit;

                Project oProject;
                oProject = new Project(Convert.ToInt32(Project_ID.Value), UserID);

                // for up its index values get swithced
                UserProjectRoleLinkList oAFEApprovers;
                oAFEApprovers = new UserProjectRoleLinkList(UserID);
                oAFEApprovers.LoadAFEApprover(Convert.ToInt32(Project_ID.Value));
                oAFEApprovers.SortField = "ApprovalOrder";
                // The loaded list is sorted by ApprovalOrder so that its positions line up with
                // the list box indices used below.
                oAFEApprovers.Sort();

                // With four approvers and index 2 selected: position 1 gets order 2, position 2
                // gets order 1, and the others keep their positions, giving 0, 2, 1, 3. The
                // selection then moves to index 1.
                int originalIndex = ListBoxApprovers.SelectedIndex;
                if (ListBoxApprovers.SelectedIndex > 0)
                {
                    int i = 0;
                    // swich the approval order
                    foreach (UserProjectRoleLink oAFEApprover in oAFEApprovers)
                    {
                        oAFEApprover.Copy();
                        oAFEApprover.UpdateTime = Globals.TimeZoneOffSet;
                        oAFEApprover.UpdateUserID = UserID;

                        // Every approver is rewritten with its position, so any gaps or duplicate
                        // orders collapse to 0..n-1 as a side effect.
                        if (i == (originalIndex - 1))
                        {
                            oAFEApprover.ApprovalOrder = originalIndex;
                        }
                        else if (i == originalIndex)
                        {
                            oAFEApprover.ApprovalOrder = originalIndex - 1;
                        }
                        else
                        {
                            oAFEApprover.ApprovalOrder = i;
                        }
                        i += 1;
                    }
                    //move selector up
                    originalIndex = ListBoxApprovers.SelectedIndex - 1;
                }
                //refesh the users UI list
                oAFEApprovers.Clear();
                oAFEApprovers.LoadAFEApprover(Convert.ToInt32(Project_ID.Value));
                ListBoxApprovers.DataSource = oAFEApprovers;
                ListBoxApprovers.DataTextField = "fullName";
                ListBoxApprovers.DataValueField = "ID";
                oAFEApprovers.SortField = "ApprovalOrder";
                oAFEApprovers.Sort();
                ListBoxApprovers.DataBind();

                // Restoring the selection keeps Up and Down usable for repeated moves of the same
                // approver.
                ListBoxApprovers.SelectedIndex = originalIndex;
            }
        }

        /// <summary>
        /// Mirror of btnUp_Click: swaps the selected approver with the next one. Moving the last
        /// entry only rebinds.
        /// </summary>
        protected void btnDown_Click(object sender, EventArgs e)
        {
            if (ListBoxApprovers.SelectedIndex > -1)
            {
                User oSessionUser;
                oSessionUser = new User(UserID, "");
                BusinessUnit oBUnit;
                oBUnit = oSessionUser.BusinessUnit;

                Project oProject;
                oProject = new Project(Convert.ToInt32(Project_ID.Value), UserID);

                // for down its index values get swithced
                UserProjectRoleLinkList oAFEApprovers;
                oAFEApprovers = new UserProjectRoleLinkList(UserID);
                oAFEApprovers.LoadAFEApprover(Convert.ToInt32(Project_ID.Value));
                oAFEApprovers.SortField = "ApprovalOrder";
                oAFEApprovers.Sort();
                int originalIndex = ListBoxApprovers.SelectedIndex;

                // With four approvers and index 1 selected: position 1 gets order 2, position 2
                // gets order 1, and the others keep their positions. The selection then moves to
                // index 2.
                if (ListBoxApprovers.SelectedIndex < ListBoxApprovers.Items.Count - 1)
                {
                    int i = 0;
                    // switch the approval order
                    foreach (UserProjectRoleLink oAFEApprover in oAFEApprovers)
                    {
                        oAFEApprover.Copy();
                        oAFEApprover.UpdateUserID = UserID;
                        oAFEApprover.UpdateTime = Globals.TimeZoneOffSet;

                        if (i == originalIndex)
                        {
                            oAFEApprover.ApprovalOrder = originalIndex + 1;
                        }
                        else if (i == (originalIndex + 1))
                        {
                            oAFEApprover.ApprovalOrder = originalIndex;
                        }
                        else
                        {
                            oAFEApprover.ApprovalOrder = i;
                        }
                        i += 1;
                    }
                    originalIndex = ListBoxApprovers.SelectedIndex + 1;

                }
                //refesh the UI component
                oAFEApprovers.Clear();
                oAFEApprovers.LoadAFEApprover(Convert.ToInt32(Project_ID.Value));
                ListBoxApprovers.DataSource = oAFEApprovers;
                ListBoxApprovers.DataTextField = "fullName";
                ListBoxApprovers.DataValueField = "ID";
                oAFEApprovers.SortField = "ApprovalOrder";
                oAFEApprovers.Sort();
                ListBoxApprovers.DataBind();

                ListBoxApprovers.SelectedIndex = originalIndex;
            }
        }

        /// <summary>
        /// Selecting a candidate clears the approver selection, so only Add is enabled and at most
        /// one list has a selection at a time.
        /// </summary>
        protected void ListBoxUsers_SelectedIndexChanged1(object sender, EventArgs e)
        {
            btnAdd.Enabled = true;
            ListBoxApprovers.SelectedIndex = -1;
            btnRemove.Enabled = false;
            btnUp.Enabled = false;
            btnDown.Enabled = false;
        }
        /// <summary>
        /// Selecting an approver clears the candidate selection and enables Remove, Up and Down
        /// while disabling Add.
        /// </summary>
        protected void ListBoxApprovers_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnAdd.Enabled = false;
            ListBoxUsers.SelectedIndex = -1;
            btnRemove.Enabled = true;
            btnUp.Enabled = true;
            btnDown.Enabled = true;
        }
    }
}
