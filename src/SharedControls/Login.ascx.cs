/*
 * Runs a login panel and a password-recovery panel for one user control. Initialize fills the
 * remember-me and login-name cookies and sets the focus script. btnLogin_Click blocks frozen
 * accounts, authenticates, and either starts the session through UserLogin or, when the same
 * non-vendor user is already online, stores a pending ID in Session for Button1_Click to confirm a
 * forced takeover. Incorrect-password and not-found failures are counted in the application Cache
 * per lower-cased login name, and the third failure freezes that name for 10 minutes. UserLogin
 * records the user in the application-wide online list, checks license usage and password expiry,
 * and then raises client events or redirects. Password recovery resets and mails a new password to
 * every active user whose login name and first email both match.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BeldeRen;
using System.Collections;
using Telerik.Web.UI;
using System.Text;
using BeldeRen.Utils;
using System.Net;
using BrivaRex;


namespace SharedControls
{
    /// <summary>
    ///	The User login/password recovery control.
    ///		-	Authenticates user login name and password.
    ///		-	Automatically redirects to the UserClasses page.
    ///		-	Allows the user to recover their forgotten password.
    /// </summary>
    public partial class Login : BaseUserControl
    {

        #region "Public Methods"

        /// <summary>
        /// Stores the mode and IDs in hidden fields so they survive postbacks, then runs the
        /// parameterless Initialize; the user-name assignment must come after that call because
        /// Initialize refills the textbox from the "loginuser" cookie.
        /// </summary>
        public void Initialize(string strMode, int iProjectID, int iHeadingID, int iInspectionID, int iUserID, int iVendorID)
        {
            this.hdMode.Value = strMode;
            this.hdProjectID.Value = iProjectID.ToString();
            this.hdHeadingID.Value = iHeadingID.ToString();
            this.hdVendorID.Value = iVendorID.ToString();
            this.hdInspectionID.Value = iInspectionID.ToString();
            
            // Only LoginName is read from this User, to prefill the login box for the given user
            // ID.
            User oUser = new User(iUserID,"");

            Initialize();
            this.txtUserName.Text = oUser.LoginName;

        }
        /// <summary>
        /// Acts only on the first request: recovery starts hidden and a pending force-logout
        /// message is shown once.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                this.PanelPasswordRecovery.Visible = false;

                // Run FORCELOGOUT script to force logout the previous login session before login.
                if (Session["FORCELOGOUTMSG"] != null && !String.IsNullOrEmpty(Session["FORCELOGOUTMSG"].ToString()))
                {
                    // The message is removed from Session right after the alert, so a refresh does
                    // not show it again.
                    RadAjaxMgr.Alert(Session["FORCELOGOUTMSG"].ToString());
                    Session["FORCELOGOUTMSG"] = null;
                    // Application["TEXTMSG"] is cleared only when it still holds the ForceLogout
                    // text that Button1_Click writes, leaving any other application message in
                    // place.
                    if (Application["TEXTMSG"] != null && Application["TEXTMSG"].ToString() == GetGlobalResourceObject("BasePage", "ForceLogout").ToString())
                    {
                        Application["TEXTMSG"] = null;
                    }
                }
            }
        }

        #endregion

        #region "Private Subroutines"

        /// <summary>
        /// Resets the control to a fresh login state: the licence panel is hidden, UserID is 0,
        /// both cookies exist, the checkbox and user name come from the cookies, and the focus
        /// script is registered.
        /// </summary>
        public void Initialize()
        {
            this.PanelLicence.Visible = false;
            this.UserID = 0;

            // Set button for submission on 'enter'.            
            this.txtUserName.Attributes.Add("onKeyPress", "submitOnEnter('" + this.btnLogin.UniqueID.ToString().Replace(':', '$') + "', event);");
            // The button's UniqueID, with ':' turned into '$', is passed to the client
            // submitOnEnter helper from both textboxes, so Enter in either box triggers btnLogin.
            this.txtPassword.Attributes.Add("onKeyPress", "submitOnEnter('" + this.btnLogin.UniqueID.ToString().Replace(':', '$') + "', event);");

            //Initialize Cookie if it doesn't exist.
            if (Request.Cookies["rememberme"] != null)
            {
                // An existing cookie is sent back with the value it came with; only a missing one
                // is created below.
                Response.Cookies.Set(Request.Cookies["rememberme"]);
            }
            else
            {
                // A first-time visitor gets remember-me on by default, expiring 30 days after
                // Globals.TimeZoneOffSet.
                Response.Cookies.Set(new System.Web.HttpCookie("rememberme", "true"));
                Response.Cookies["rememberme"].Expires = Globals.TimeZoneOffSet.AddDays(30);   //add expiry days, we are adding here 30 days.                
            }
            //Initialize Cookie if it doesn't exist.
            if (Request.Cookies["loginuser"] != null)
            {
                Response.Cookies.Set(Request.Cookies["loginuser"]);
            }
            else
            {

                // The remembered login name starts empty until UserLogin writes it.
                Response.Cookies.Set(new System.Web.HttpCookie("loginuser", ""));
                Response.Cookies["loginuser"].Expires = Globals.TimeZoneOffSet.AddDays(30);   //add expiry days, we are adding here 30 days.                
            }


            // The box is checked only for the exact value "true"; a missing cookie reads as ""
            // through GetCookie and leaves it unchecked.
            if (GetCookie("rememberme") == "true")
            {
                cbRememberMe.Checked = true;
            }
            else
            {
                cbRememberMe.Checked = false;
            }
            
            txtUserName.Text = GetCookie("loginuser");

            // PanelInfo appears when any of default language, currency or time zone is empty;
            // UserLogin tests the same three values to choose the setup wizard.
            if (string.IsNullOrEmpty(Globals.DefaultLanguage) || string.IsNullOrEmpty(Globals.DefaultCurrency) || string.IsNullOrEmpty(Globals.TimeZoneID))
            {
                PanelInfo.Visible = true;
            }
            else
            {
                PanelInfo.Visible = false;
            }

            string script;
            // Focus goes to the password when a user name is already filled in, otherwise to the
            // user-name box.
            if (txtUserName.Text != "")
            {
                script = string.Format("putElementFocus('{0}'); ", txtPassword.ClientID);
            }
            else
            {
                script = string.Format("putElementFocus('{0}'); ", txtUserName.ClientID);
            }
            RegisterJavaScript(script);
        }
        /// <summary>
        /// Returns "" when the request has no such cookie, because the collection indexer then
        /// gives null and the NullReferenceException on Value is caught.
        /// </summary>
        public string GetCookie(string cookiename)
        {
            string cookievalue = "";

            try
            {
                cookievalue = Request.Cookies[cookiename].Value;
            }
            catch
            {
                cookievalue = "";
            }

            return cookievalue;
        }

        /// <summary>
        ///		This method expires a cookie after a set number of days.
        /// </summary>
        ///	<param name="strName">The name of the cookie</param>
        /// <param name="strVal">The value to set the cookie to</param>
        /// <param name="iDaysToLive">The number of days till the cookie expires.</param>
        private void SetCookie(String strName, String strVal, int iDaysToLive)
        {
            // The expiry is counted from Globals.TimeZoneOffSet, so iDaysToLive 30 means 30 days
            // after that time.
            Response.Cookies[strName].Value = strVal;
            System.DateTime dtDate = Globals.TimeZoneOffSet.AddDays(iDaysToLive);
            Response.Cookies[strName].Expires = dtDate;
        }
            
        #endregion

        #region Web Form Designer generated code
        override protected void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion

        #region "Event Handlers"

        #region "ButtonAction Event Handlers"

        /// <summary>
        /// A second trigger that runs exactly the login path with the same arguments.
        /// </summary>
        protected void ButtonAction_Click(object sender, System.EventArgs e)
        {
            btnLogin_Click(sender, e);
        }

        #endregion

        #region "LOGIN BUTTON"

        /// <summary>
        /// Login flow: freeze check, license release, authentication, then either a session start,
        /// a force-logout prompt, or a failure message that may count toward a freeze.
        /// </summary>
        protected void btnLogin_Click(object sender, EventArgs e)
        {
            BrivaRex.License oLicense = null;

            // Check whether the user account is being locked (failed logins are kept by login name, for a session's time, as a client can drop its session)
            string strAccount = txtUserName.Text.Trim().ToLowerInvariant();
            // The key is the trimmed, lower-cased name, so "Bob " and "bob" share one counter;
            // while the stored freeze time is still ahead, the method returns before any license
            // is touched or any password is checked.
            if (Cache["FREEZETIME" + strAccount] != null && Convert.ToDateTime(Cache["FREEZETIME" + strAccount]) > Globals.TimeZoneOffSet)
            {
                lblLoginError.Text = this.GetLocalResourceObject("LabelUserLocked").ToString();
                return;
            }

            // Release license before login
            if (Session["License"] != null)
            {
                // The session's earlier license lock is released first; the license returned by
                // DoLogin then replaces it in Session even when the login fails.
                oLicense = (BrivaRex.License)Session["License"];
                oLicense.ReleaseLock();
            }
            
            // Perform login
            BeldeRen.Login oLogin = new BeldeRen.Login();
            oLogin.UserName = txtUserName.Text;
            oLogin.Password = txtPassword.Text;
            oLicense = oLogin.DoLogin(Request);
            Session["License"] = oLicense;

            // A User.ID of 0 means authentication failed, and oLogin.Status then carries the
            // reason handled in the switch.
            if (oLogin.User.ID != 0)
            {
                bool blnValue = true;
                // Vendors skip the duplicate-session check and never have SessionID assigned, so
                // several vendor logins for one account can coexist.
                if (!oLogin.User.isVendor)
                {
                    // force login
                    ArrayList arrOnlineUsers = Globals.OnlineUsers;
                    if (arrOnlineUsers.Count > 0)
                    {
                        for (int p = 0; p < arrOnlineUsers.Count; p++)
                        {
                            LoggedInUser oLUser = (LoggedInUser)arrOnlineUsers[p];
                            if (oLogin.User.ID == oLUser.User.ID)
                            {
                                blnValue = false;
                                break;
                            }
                        }
                    }
                }
                if (blnValue)
                {
                    if (!oLogin.User.isVendor)
                    {
                        oLogin.User.SessionID = Session.SessionID;
                    }
                    // Initialize login session
                    this.UserLogin(oLogin.User);
                }
                else
                {
                    // Remember which authenticated user may take over the existing session.
                    Session["FORCELOGOUTUSERID"] = oLogin.User.ID;
                    // The client ForceLogout script receives the user ID; Button1_Click later acts
                    // only if that ID matches the one just stored in Session.
                    RegisterJavaScript("javascript:return ForceLogout(" + oLogin.User.ID + ");");
                }
            }
            else
            {
                // Only INCORRECTPASSWORD and NOTFOUND set this flag, so inactive accounts and
                // license failures show a message without adding to the failure count.
                bool blnSecurity = false;
                switch (oLogin.Status)
                {
                    case "LOGGEDIN":
                        lblLoginError.Text = string.Format(GetLocalResourceObject("LabelLoggedIn").ToString(), oLogin.UserName);
                        break;
                    case "INCORRECTPASSWORD":
                        lblLoginError.Text = string.Format(GetLocalResourceObject("LabelIncorrectPassword").ToString(), oLogin.UserName);
                        blnSecurity = true;
                        break;
                    case "NOTACTIVE":
                        lblLoginError.Text = string.Format(GetLocalResourceObject("LabelNotActive").ToString(), oLogin.UserName);
                        break;
                    case "NOTFOUND":
                        lblLoginError.Text = string.Format(GetLocalResourceObject("LabelNotFound").ToString(), oLogin.UserName);
                        blnSecurity = true;
                        break;
                    case "LICENSEFAILENTVENDOR":
                        lblLoginError.Text = GetLocalResourceObject("LICENSEFAILENTVENDOR").ToString();
                        break;
                    case "LICENSEFAILENTINTERNAL":
                        lblLoginError.Text = GetLocalResourceObject("LICENSEFAILENTINTERNAL").ToString();
                        // The licence entry panel opens only when the typed name is exactly
                        // "root", case-sensitive and untrimmed.
                        if (this.txtUserName.Text == "root")
                        {
                            this.PanelLicence.Visible = true;
                        }
                        break;
                    case "LICENSEFAILFREE":
                        lblLoginError.Text = GetLocalResourceObject("LICENSEFAILFREE").ToString();
                        break;
                    case "LICENSEFAILPRO":
                        lblLoginError.Text = GetLocalResourceObject("LICENSEFAILPRO").ToString();
                        break;
                    default:
                        // An unrecognized status clears the message instead of showing stale text.
                        lblLoginError.Text = "";
                        break;
                }
                if (blnSecurity)
                {
                    if (Cache["LOGGEDINFAIL" + strAccount] == null)
                    {
                        Cache["LOGGEDINFAIL" + strAccount] = 0;
                    }

                    // The count uses a sliding expiration of Session.Timeout minutes, so it lapses
                    // after that long without being touched.
                    Cache.Insert("LOGGEDINFAIL" + strAccount, Convert.ToInt32(Cache["LOGGEDINFAIL" + strAccount]) + 1, null, System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(Session.Timeout));

                    // Example: failures 1 and 2 only count; the third makes the count 3, which is
                    // more than 2, so the name is frozen for 10 minutes, the counter restarts at
                    // 0, and the lock message replaces the status text.
                    if (Convert.ToInt32(Cache["LOGGEDINFAIL" + strAccount]) > 2)
                    {
                        Cache["FREEZETIME" + strAccount] = Globals.TimeZoneOffSet.AddMinutes(10);
                        Cache["LOGGEDINFAIL" + strAccount] = 0;
                        lblLoginError.Text = GetLocalResourceObject("LabelUserLocked").ToString();
                    }
                }
            }
        }

        /// <summary>
        /// This function initializes the login session and checks whether
        /// the user requires a password reset.
        /// </summary>
        /// <param name="oUser"></param>
        protected void UserLogin(User oUser)
        {
            // A successful login clears the failure count and sets the freeze time to MinValue,
            // which can never be after Globals.TimeZoneOffSet, so the check in btnLogin_Click
            // passes.
            Cache["LOGGEDINFAIL" + txtUserName.Text.Trim().ToLowerInvariant()] = 0;
            Cache["FREEZETIME" + txtUserName.Text.Trim().ToLowerInvariant()] = DateTime.MinValue;

            #region Track how many users are on the web application now

            // The list lives in application state and is shared by every request; it is created on
            // first use.
            if (Application["ONLINEUSER"] == null)
            {
                Application["ONLINEUSER"] = new ArrayList();
            }
            ArrayList arrOnlineUsers = (ArrayList)Application["ONLINEUSER"];
            string hostname = "Undefined";
            try
            {
                // Reverse DNS on REMOTE_HOST; any lookup failure leaves the name "Undefined" and
                // login continues.
                IPHostEntry host = Dns.GetHostEntry(Request.ServerVariables["REMOTE_HOST"]);
                hostname = host.HostName;
            }
            catch
            { }
            // Each entry ties the current SessionID to the user ID, the resolved host name and the
            // client address.
            arrOnlineUsers.Add(new LoggedInUser(Session.SessionID, oUser.ID, hostname, Request.UserHostAddress));

            Application["ONLINEUSER"] = arrOnlineUsers;
            #endregion

            #region Send notification email if number of concurrent user is at 80% on license


            // Set when the user has no log entries of the selected action, or when any setup
            // global is empty; it is computed only when a license is in Session, and it later
            // sends administrators to the setup wizard.
            bool blnUserNotFound = false;

            if (Session["License"] != null)
            {
                BrivaRex.License oLicense = (BrivaRex.License)Session["License"];

                UserLogList oLogs = new UserLogList();
                oLogs.SetAction(true, false, false, false, false, false);
                // Round-tripping the SqlDateTime bounds through strings gives the widest date
                // range SQL Server accepts, so the log query spans all time.
                DateTime dateFrom = Convert.ToDateTime(System.Data.SqlTypes.SqlDateTime.MinValue.ToString());
                DateTime dateTo = Convert.ToDateTime(System.Data.SqlTypes.SqlDateTime.MaxValue.ToString());
                oLogs.Load(oUser.ID, dateFrom, dateTo);

                if (oLogs.Count == 0 || String.IsNullOrEmpty(Globals.DefaultLanguage) || String.IsNullOrEmpty(Globals.DefaultCurrency) || String.IsNullOrEmpty(Globals.TimeZoneID))
                {
                    blnUserNotFound = true;
                }

                // Writes a system log line such as "License count: 8/10", meaning online entries
                // over licensed concurrent users.
                BeldeRen.UserLog.Add(LogType.SYSTEM, oUser.ID, string.Format("License count: {0}/{1}", arrOnlineUsers.Count, oLicense.ConcurrentUsers), Request);
                
                // The non-zero test avoids dividing by zero. Example: 8 online of 10 licensed is
                // 80, so mail is sent, while 7 gives 70 and sends none; the mail repeats on every
                // login at or above 80.
                if (oLicense.ConcurrentUsers != 0 && (Convert.ToDouble(arrOnlineUsers.Count) / Convert.ToDouble(oLicense.ConcurrentUsers) * 100) >= 80)
                {
                    TSMail.SendMail(new User(1, 1), "elreNo License limit notification", string.Format("Dear System Administrator, <br/>The elreNo system has reached {0}% of the licensed concurrent users on {1}.", Convert.ToDouble(arrOnlineUsers.Count) / Convert.ToDouble(oLicense.ConcurrentUsers) * 100, Globals.TimeZoneOffSet.ToString("dd MMM yyyy HH:mm:ss")));
                }
            }

            #endregion
            
            // From here the session counts as logged in, even if a password-expiry or user-limit
            // check below stops the flow early.
            UserID = oUser.ID;
            Session["SaveClose"] = true;
            Session["ProjectProperty"] = "false";


            lblLoginError.Text = string.Format(GetLocalResourceObject("LabelLoggedInSuccess").ToString(), oUser.fullName);
            
            DateTime dtCheck = DateTime.MinValue;


            //cookie

            if (cbRememberMe.Checked == true)
            {

                // Remembered: the name and a "true" flag are kept 30 days. Otherwise the name is
                // blanked and the flag set to "false", so Initialize leaves the box unchecked next
                // time.
                SetCookie("loginuser", txtUserName.Text, 30);   //write cookie expire 30 days.
                SetCookie("rememberme", "true", 30);             //True/false
            }
            else
            {

                SetCookie("loginuser", "", 30);   //write cookie expire 30 days.
                SetCookie("rememberme", "false", 30);             //True/false

            }


            #region Check whether the user has to have their password reset every x days
            // Expiry applies only when Globals.PasswordExpiry is a positive day count; a set date
            // that has passed raises OnPasswordExpired and returns before OnLogin or any redirect.
            if (Convert.ToInt32(Globals.PasswordExpiry) > 0)
            {
                if (oUser.PasswordExpire != DateTime.MinValue && oUser.PasswordExpire != dtCheck)
                {
                    if (Globals.TimeZoneOffSet > oUser.PasswordExpire)
                    {
                        string strScript = "try{EventManager.RaiseEvent('OnPasswordExpired',['" + oUser.ID + "']);}catch(er){}";
                        RegisterJavaScript(strScript);
                        return;
                    }
                }
                else
                {
                    // A user with no expiry date gets one on this object, now plus PasswordExpiry
                    // days; for example 90 gives a date 90 days ahead.
                    oUser.PasswordExpire = Globals.TimeZoneOffSet.AddDays(Convert.ToInt32(Globals.PasswordExpiry));
                }
            }
            #endregion
            
            // For the user with ID 3, when Globals.RegUser is positive and active USER accounts
            // exceed RegUser plus one, the client is told the license is exceeded and the flow
            // stops. Example: RegUser 5 and 7 active users, since 7 > 6.
            if (oUser.ID == 3 && Globals.RegUser > 0 && Users.GetActiveUserCount(UserAccess.USER) > Globals.RegUser + 1)
            {
                RegisterJavaScript(string.Format("return ExceededUserLicense();"));
                return;
            }

            // Only a page of this site is gone on to: a Page that is no path inside it (a scheme, a host, a leading '/', '\' or space) counts as none
            if (Request.QueryString["Page"] == null || !System.Text.RegularExpressions.Regex.IsMatch(Request.QueryString["Page"], @"^\w[\w./-]*\z"))
            {
                // Without a usable Page value, system and project administrators (types 1 and 2)
                // are sent to the setup wizard when blnUserNotFound is set; everyone else gets the
                // OnLogin client event and the login panel is hidden.
                if (blnUserNotFound)
                {
                    if (oUser.UserTypeID == 1 || oUser.UserTypeID == 2)     // System Administrator & Project Administrator
                    {
                        // Response.Redirect ends the response, so the OnLogin script below is not
                        // registered for this path.
                        Response.Redirect("SetupWizard.aspx");
                        return;
                    }
                }
                
                string strScript = "try{EventManager.RaiseEvent('OnLogin',['" + oUser.ID + "']);}catch(er){}";
                RegisterJavaScript(strScript);
                this.PanelLogin.Visible = false;
            }
            else
            {
                StringBuilder strBuilder = new StringBuilder();

                strBuilder.AppendFormat("{0}?Auth=Extern", Request.QueryString["Page"]);

                //Retain QueryString
                if (Request.QueryString.Count > 0)
                {
                    // A key is appended only if its name is not already a substring of the URL
                    // built so far. Example: "?Page=Home.aspx&ID=5" gives
                    // "Home.aspx?Auth=Extern&Page=Home.aspx&ID=5", and a key named Auth is never
                    // added twice.
                    foreach (string key in Request.QueryString)
                    {
                        if (!strBuilder.ToString().Contains(key))
                        {
                            strBuilder.AppendFormat("&{0}={1}", key, Request.QueryString[key]);
                        }
                    }
                }
                Response.Redirect(strBuilder.ToString());
            }
        }

        #endregion  // BUTTON LOGIN

        #region "PASSWORD RECOVERY EVENT HANDLERS"

        /// <summary>
        /// Swaps the login panel for the recovery form.
        /// </summary>
        protected void LinkButtonRecoverPassword_Click(object sender, EventArgs e)
        {
            this.PanelPasswordRecovery.Visible = true;
            this.PanelLogin.Visible = false;
        }
        /// <summary>
        /// Runs only when the page validators pass; login name and EmailAddress1 must both match
        /// exactly, which makes the comparison case-sensitive.
        /// </summary>
        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            if (this.Page.IsValid)
            {
                // Check whether user is non vendor and active
                Users oUsers = new Users((int)UserAccess.USER);
                oUsers.LoadAllUsers(false);
                
                bool blnFound = false;
                foreach (User oUser in oUsers)
                {
                    if (oUser.LoginName == this.TextboxUserNameReset.Text && oUser.EmailAddress1 == this.TextboxEmailReset.Text)
                    {
                        // Every matching user is reset, not just the first one found.
                        ResetPassword(oUser);
                        blnFound = true;
                    }
                }

                if (!blnFound)     // Check whether is vendor and active
                {
                    // The same collection is reloaded with the vendor flag and searched only when
                    // no non-vendor user matched.
                    oUsers.LoadAllUsers(true);

                    foreach (User oUser in oUsers)
                    {
                        if (oUser.LoginName == this.TextboxUserNameReset.Text && oUser.EmailAddress1 == this.TextboxEmailReset.Text)
                        {
                            ResetPassword(oUser);
                            blnFound = true;
                        }
                    }
                }
                // With no match the recovery form stays open; after any match, even one skipped by
                // ResetPassword for lacking an email, the login panel comes back.
                if (!blnFound)
                {
                    Alert(GetLocalResourceObject("AlertUserNameNotFound").ToString());
                    this.PanelPasswordRecovery.Visible = true;
                    this.PanelLogin.Visible = false;
                    return;
                }
                this.PanelPasswordRecovery.Visible = false;
                this.PanelLogin.Visible = true;
            }
        }

        private void ResetPassword(User oUser)
        {
            // Users without a first email address are left unchanged, and no alert is shown for
            // them.
            if (oUser.EmailAddress1 != null && oUser.EmailAddress1 != "")
            {
                string strPassword = BeldeRen.Application.ResetPassword(oUser.ID);
                oUser.Password = strPassword;

                string strSubject = "";

                // The two template parameters are placed at the positions given by the EmailReset
                // values.
                string[] strParameters = new string[2];
                strSubject = GetLocalResourceObject("EmailSbuject2.Text").ToString();
                strParameters[(int)EmailReset.USERNAME] = oUser.LoginName;
                strParameters[(int)EmailReset.PASSWORD] = strPassword;

                // The mail goes out under the logged-in UserID when one is set, otherwise under
                // the SYSTEM user.
                int iSender = this.UserID != 0 ? UserID : (int)SystemUsers.SYSTEM;
                // An empty return from SendOut means the mail was sent; any other text shows the
                // mail-failure alert.
                if (TSMail.SendOut(MailTemplate.PASSWORDRESET, iSender, oUser.ID, strSubject, strParameters).CompareTo("") != 0)
                {
                    Alert(GetLocalResourceObject("AlertMSG.MailFailure").ToString());
                }
                else
                {
                    Alert(GetLocalResourceObject("AlertPasswordReset").ToString());
                }
            }
        }
        #endregion

        /// <summary>
        /// Leaves recovery without changes and shows the login panel again.
        /// </summary>
        protected void LinkButtonCancel_Click(object sender, EventArgs e)
        {
            this.PanelPasswordRecovery.Visible = false;
            this.PanelLogin.Visible = true;
        }

        #endregion

        /// <summary>
        /// Confirms a forced takeover: it proceeds only when the posted txtUserID equals the
        /// pending ID stored by btnLogin_Click, and that ID is cleared so it works only once.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            object oPendingUserID = Session["FORCELOGOUTUSERID"];
            if (oPendingUserID == null || Convert.ToInt32(oPendingUserID) != Convert.ToInt32(this.txtUserID.Text))
            {
                return;
            }
            Session["FORCELOGOUTUSERID"] = null;

            ArrayList arrOnlineUsers = Globals.OnlineUsers;

            for (int p = 0; p < arrOnlineUsers.Count; p++)
            {
                LoggedInUser oLUser = (LoggedInUser)arrOnlineUsers[p];
                if (Convert.ToInt32(this.txtUserID.Text) == oLUser.User.ID)
                {
                    User oUser = oLUser.User;
                    // Removing from the list inside the loop is possible only because the method
                    // returns right after this match.
                    arrOnlineUsers.Remove(oLUser);
                    
                    if (Application["SENDLIST"] == null)
                    {
                        Application["SENDLIST"] = new ArrayList();
                    }

                    ArrayList arrSendlist = (ArrayList)Application["SENDLIST"];
                    // The displaced session ID is queued in Application["SENDLIST"], with the
                    // ForceLogout text and the sender ID set alongside it in application state.
                    arrSendlist.Add(oLUser.SessionID);
                    oLUser.SessionID = Session.SessionID;
                    Application["TEXTMSG"] = this.GetGlobalResourceObject("BasePage", "ForceLogout").ToString();
                    int iSender = Convert.ToInt32(this.txtUserID.Text);
                    Application["MSGSENDER"] = iSender;

                   // UserLogin adds a fresh entry for the current session, replacing the one
                   // removed above.
                   this.UserLogin(oUser);
                   return;
                }
            }
        }
        /// <summary>
        /// Saves the typed key as the license key and reloads the same URL so the next login
        /// attempt runs against it; the panel is shown only after an internal license failure for
        /// "root".
        /// </summary>
        protected void LinkButtonUpdateLicense_Click(object sender, EventArgs e)
        {
            Globals.LicenseKey = this.TextBoxLicense.Text;
            Response.Redirect(Request.RawUrl);

        }

    }

}
