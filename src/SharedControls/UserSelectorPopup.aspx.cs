/*
 * Popup for choosing recipients from the users of one project: users are moved from a source list
 * box into a chosen-users list box, and OK hands their email addresses to the client-side PostBack
 * function. The source list is bound only on the first request, from the ProjectID query string;
 * after that the chosen list lives only in its list box across posts. The two SelectedIndexChanged
 * handlers keep the selection in one list at a time and switch the Add and Remove buttons to
 * match.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using BeldeRen;
using BeldeRen.Utils;

namespace SharedControls
{
    public partial class UserSelectorPopup : BasePage
    {
        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();
            // Arrow icon paths are built from the page's current theme.
            btnRemove.ImageUrl = "~/App_Themes/" + this.Page.Theme + "/img/icons/left24.gif";
            btnAdd.ImageUrl = "~/App_Themes/" + this.Page.Theme + "/img/icons/right24.gif";
            if (!IsPostBack)
            {
                // Populate users in the list box
                BindUserLists();
            }
            // The culture from the cookie is applied again here, in addition to the framework's
            // own call to InitializeCulture.
            InitializeCulture();
        }

        protected override void InitializeCulture()
        {
            string LastSelectedLanguage = string.Empty;
            // The SelLang cookie sets the UI culture directly. The formatting culture uses
            // CreateSpecificCulture, so a neutral name such as "de" becomes a specific culture.
            HttpCookie cookie = Request.Cookies.Get("SelLang");
            if (cookie != null && cookie.Value != null)
            {
                LastSelectedLanguage = cookie.Value;
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(LastSelectedLanguage);
                Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(LastSelectedLanguage);
            }
            base.InitializeCulture();
        }

        protected void ButtonOK_Click(object sender, EventArgs e)
        {
            string strReminderUsers = "";

            // Addresses are joined with ", "; for example, two chosen users give "a@x, b@y", and
            // an empty list sends PostBack('').
            if (ListBoxReminderUserLink.Items.Count > 0)
            {
                foreach (ListItem liUser in ListBoxReminderUserLink.Items)
                {
                    if (strReminderUsers == "")
                    {
                        strReminderUsers += BeldeRen.User.GetEmailAddress1(Convert.ToInt32(liUser.Value));
                    }
                    else
                    {
                        strReminderUsers += string.Format(", {0}", BeldeRen.User.GetEmailAddress1(Convert.ToInt32(liUser.Value)));
                    }
                }
            }
            // The address list is encoded for a single-quoted script string and registered under
            // the key "return".
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "return", string.Format("PostBack('{0}');", HttpUtility.JavaScriptStringEncode(strReminderUsers)), true);
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // Duplicates are detected by comparing integer user IDs; a repeat shows the localized
            // LabelExist alert instead of adding the user.
            if (ListBoxUsers.SelectedIndex > -1)
            {
                bool exist = false;
                foreach (ListItem obj in ListBoxReminderUserLink.Items)
                {
                    if (Convert.ToInt32(obj.Value) == Convert.ToInt32(ListBoxUsers.SelectedValue))
                    {
                        exist = true;
                        break;
                    }
                }
                if (!exist)
                {
                    ListItem li = new ListItem(ListBoxUsers.SelectedItem.Text, ListBoxUsers.SelectedItem.Value);
                    ListBoxReminderUserLink.Items.Add(li);
                }
                else
                {
                    RegisterJavaScript("alert('" + GetLocalResourceObject("LabelExist").ToString() + "'); ");
                }
            }
        }

        protected void btnRemove_Click(object sender, EventArgs e)
        {
            // After the selected item is removed, Remove stays disabled until another chosen user
            // is selected.
            if (ListBoxReminderUserLink.SelectedIndex > -1)
            {
                if (ListBoxReminderUserLink.SelectedIndex != -1)
                {
                    ListBoxReminderUserLink.Items.RemoveAt(ListBoxReminderUserLink.SelectedIndex);
                }
                btnRemove.Enabled = false;
            }
        }

        /// <summary>
        /// Selecting a source user clears the chosen-list selection, so Add acts and Remove is
        /// disabled.
        /// </summary>
        protected void ListBoxUsers_SelectedIndexChanged1(object sender, EventArgs e)
        {
            btnAdd.Enabled = true;
            ListBoxReminderUserLink.SelectedIndex = -1;
            btnRemove.Enabled = false;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Populates the user list.
        /// </summary>
        private void BindUserLists()
        {
            // Loads users linked to the project from the query string in the Initiator,
            // Responsible or Participant roles.
            UserProjectRoleLinkList uprls = new UserProjectRoleLinkList(UserID, Convert.ToInt32(Request.QueryString["ProjectID"]), true, UserProjectRoleLinkOption.Initiator | UserProjectRoleLinkOption.Responsible | UserProjectRoleLinkOption.Participant);

            // Vendor users see the list deduplicated and limited by their own unit ID; other users
            // get deduplication only.
            if (BeldeRen.User.isVendorUser(UserID))
            {
                uprls.FilterDuplicateUsers();
                uprls.FilterOwnAndClientUsers(BeldeRen.User.GetUnitID(UserID));
            }
            else
            {
                uprls.FilterDuplicateUsers();
            }

            ListBoxUsers.DataSource = uprls;
            ListBoxUsers.DataTextField = "fullNameWithCompany";
            ListBoxUsers.DataValueField = "UserID";
            // Sorting by fullName runs before DataBind, so entries appear ordered by fullName
            // while showing fullNameWithCompany.
            uprls.SortOrder = SortOrder.Asc;
            uprls.SortField = "fullName";
            uprls.Sort();
            ListBoxUsers.DataBind();
        }

        /// <summary>
        /// Mirrors the source-list handler: a chosen-list selection clears the source selection and
        /// enables only Remove.
        /// </summary>
        protected void ListBoxReminderUserLink_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnAdd.Enabled = false;
            ListBoxUsers.SelectedIndex = -1;
            btnRemove.Enabled = true;
        }
        #endregion

    }
}
