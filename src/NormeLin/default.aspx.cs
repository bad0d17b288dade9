/*
 * Runs the home page on its first load. It handles logout, then chooses which content panels and
 * info labels to show for the kind of user. A Logout query removes the current user from the
 * shared online-users list, logs it, sets UserID to 0 and redirects to Default.aspx. Anonymous
 * visitors see the general content and, at most once per session, an alert when their browser is
 * not approved. Vendor users see the external content. User ID 1 or users with EditContent access
 * see all three panels with their labels, and other users see the internal content.
 */
using System;
using System.Collections;

namespace NormeLin
{
	public class _Default : NormeLin.App_Data.BasePage
	{
		protected System.Web.UI.WebControls.Label LabelDefaultHeading;
		protected System.Web.UI.WebControls.Panel PanelGeneralContent;
		protected System.Web.UI.WebControls.Label LabelGeneralInfo;
		protected NormeLin.Controls.ContentEditor ContentEditor1;
		protected System.Web.UI.WebControls.Panel PanelLoggedInIntern;
        protected System.Web.UI.WebControls.Label LabelLoggedInInternalInfo;
		protected NormeLin.Controls.ContentEditor ContentEditorLoggedInInternal;
		protected System.Web.UI.WebControls.Panel PanelLoggedInExternal;
		protected System.Web.UI.WebControls.Label LabelLoggedInExternalInfo;
		protected NormeLin.Controls.ContentEditor ContentEditorLoggedInExternal;

		protected void Page_Load(object sender, System.EventArgs e)
		{
            // Postbacks skip this logic entirely, so none of these visibility settings are
            // reapplied on a postback.
            if (!this.Page.IsPostBack)
            {
                if (Request.QueryString["Logout"] != null)
                {
                    //Remove from online list!
                    ArrayList oOnlineUsers = BeldeRen.Utils.Globals.OnlineUsers;
                    // Only the first entry with this user's ID is logged and removed; the break
                    // ends the loop right after Remove, so the shortened list is not indexed
                    // again.
                    for (int i = 0; i < oOnlineUsers.Count; i++)
                    {
                        BeldeRen.LoggedInUser oLoggeIn = (BeldeRen.LoggedInUser)oOnlineUsers[i];
                        if (this.UserID == oLoggeIn.User.ID)
                        {
                            BeldeRen.UserLog.Add(BeldeRen.LogType.LOGOUT, this.UserID, "Logout", Request);
                            oOnlineUsers.Remove(oLoggeIn);
                            break;
                        }
                    }
                    // UserID is set to 0 even when no matching entry was found, and the redirect
                    // reloads the page as an anonymous visitor.
                    this.UserID = 0;

                    Response.Redirect("Default.aspx");
                }


                // A UserID of 0 means nobody is logged in, for example right after a logout.
                if (UserID == 0)
                {
                    PanelGeneralContent.Visible = true;
                    PanelLoggedInExternal.Visible = false;
                    PanelLoggedInIntern.Visible = false;


                    LabelGeneralInfo.Visible = false;
                    LabelLoggedInExternalInfo.Visible = false;
                    LabelLoggedInInternalInfo.Visible = false;

                    #region Browser Checking status

                    // The flag is set before the check, so the alert appears at most once per
                    // session, even when the browser stays unsupported.
                    if (Session["BrowserChecked"] == null)
                    {
                        Session["BrowserChecked"] = true;

                        string sMessage = string.Empty;
                        int iVersion = Request.Browser.MajorVersion;
                        bool bChangeBrowser = false;
                        // Each listed browser needs a minimum major version. For example, Firefox
                        // 8 is below 9 and triggers the alert, while Firefox 9 passes. Any browser
                        // name not listed always triggers the alert.
                        switch (Request.Browser.Browser)
                        {
                            case "IE":
                                if (iVersion < 8)
                                {
                                    bChangeBrowser = true;
                                }
                                break;
                            case "Firefox":
                                if (iVersion < 9)
                                {
                                    bChangeBrowser = true;
                                }
                                break;
                            case "Safari":
                                if (iVersion < 5)
                                {
                                    bChangeBrowser = true;
                                }
                                break;
                            case "Chrome":
                                if (iVersion < 16)
                                {
                                    bChangeBrowser = true;
                                }
                                break;
                            default:
                                bChangeBrowser = true;
                                break;
                        }

                        sMessage = GetStringFromResource("ApprovedBrowsers");
                        if (bChangeBrowser)
                        {
                            Alert(sMessage);
                        }
                    }
                    #endregion
                }
				else
				{
                    // The vendor check runs first, so a vendor user gets the external view even if
                    // the later condition would also match.
                    if (BeldeRen.User.isVendorUser(UserID))
					{
						PanelGeneralContent.Visible = false;
						PanelLoggedInExternal.Visible = true;
						PanelLoggedInIntern.Visible = false;

						LabelGeneralInfo.Visible = false;
						LabelLoggedInExternalInfo.Visible = false;
						LabelLoggedInInternalInfo.Visible = false;
					}
                    else if (UserID == 1 || BeldeRen.GroupManager.IsEnable(UserID,(int)BeldeRen.Function.EditContent,(int)BeldeRen.Permisson.Access))
					{

						PanelGeneralContent.Visible = true;
						PanelLoggedInExternal.Visible = true;
						PanelLoggedInIntern.Visible = true;

						LabelGeneralInfo.Visible = true;
						LabelLoggedInExternalInfo.Visible = true;
						LabelLoggedInInternalInfo.Visible = true;
					}
					else
					{

						PanelGeneralContent.Visible = false;
						PanelLoggedInExternal.Visible = false;
						PanelLoggedInIntern.Visible = true;

						LabelGeneralInfo.Visible = false;
						LabelLoggedInExternalInfo.Visible = false;
						LabelLoggedInInternalInfo.Visible = false;
					}
				}
			}
		}
	}
}
