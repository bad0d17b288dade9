/*
 * Serves as the shared master page: it keeps the signed-in user's id encrypted in session and
 * sends anonymous visitors to the login page with their current page and query attached. On the
 * first load it sets up the help links, the clock and version labels, menu visibility, the
 * per-user top links and a language list read from XML files. The menu toggle and the language
 * change each save their choice in session or a cookie, then redirect so the next first load
 * applies it. An AJAX handler takes "NAME|a,b" strings for a keep-alive poll, which collects
 * application-wide messages for this session, and for browser-size reports.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Web.UI.WebControls.Expressions;
using System.Web.UI.WebControls.Adapters;
using Telerik.Web.UI;
using System.Threading;
using System.Reflection;
using System.Configuration.Assemblies;
using System.Drawing.Printing;



namespace NormeLin.App_Master
{
    public partial class Default : System.Web.UI.MasterPage
    {
        /// <summary>
        /// Starts at 0 for each page instance; the getter replaces it from session whenever the
        /// session key exists.
        /// </summary>
        private int m_UserID;

        protected int UserID
        {
            get
            {
                if (Session["UserID"] != null)
                {
                    // The session holds only the encrypted text, so every read decrypts it again.
                    m_UserID = Convert.ToInt32(BeldeRen.Utils.Globals.Decrypt(Session["UserID"].ToString()));
                }

                return m_UserID;
            }
            set
            {
                // Zero means signed out and removes the session entry rather than storing an
                // encrypted zero.
                if (value == 0)
                {
                    Session["UserID"] = null;
                }
                else
                {
                    Session["UserID"] = BeldeRen.Utils.Globals.Encrypt(value.ToString());
                    m_UserID = value;
                }
            }
        }

        public void RequireLogin()
        {   
            if (UserID == 0)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // Remove(0, 2) strips the leading "~/", so "~/Admin/Users.aspx" becomes
                // "?Page=Admin/Users.aspx".
                sb.AppendFormat("?Page={0}", Request.AppRelativeCurrentExecutionFilePath.Remove(0, 2));

                foreach (string key in Request.QueryString)
                {
                    // The test is a substring match on everything built so far, so a key whose
                    // text already appears anywhere is skipped, including a second Page key.
                    if (!sb.ToString().Contains(key))
                    {
                        sb.AppendFormat("&{0}={1}", key, Request.QueryString[key]);
                    }
                }
                
                // Response.Redirect with no flag ends the current response, so nothing after this
                // runs for an anonymous user.
                Response.Redirect(String.Format("Login.aspx{0}", sb.ToString()));
            }
        }

        

        protected void Page_Load(object sender, EventArgs e)
        {
            // All setup happens only on the first GET; controls keep their state across postbacks
            // through view state.
            if (!Page.IsPostBack)
            {
                MasterTable.Visible = true;

                string langString = System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;

                string helpURL = BeldeRen.Utils.Globals.HelpURL;

                // Adds a trailing slash when missing, so a HelpURL of "help" with an English
                // culture gives "help/en/index.htm".
                if (BeldeRen.Utils.Globals.HelpURL.ToString().LastIndexOf("/") != BeldeRen.Utils.Globals.HelpURL.Length - 1)
                    helpURL += "/";

                HyperLinkHelp.NavigateUrl = string.Format("{0}{1}/index.htm",  helpURL, langString );
                HyperLinkHelp1.NavigateUrl = string.Format("{0}{1}/index.htm",  helpURL, langString );

                // Uses 1024x768 until the client reports its real size through CLIENTRESIZE.
                if (Session["BrowserWidth"] == null)
                {
                    Session["BrowserHeight"] = 768;
                    Session["BrowserWidth"] = 1024;
                }

                RegisterDiv.Visible = BeldeRen.Utils.Globals.AllowExternalRegistration;

                LabelVersion.Text = GetTimeZoneInfo();

                BeldeRen.CheckDBStruct ch = new BeldeRen.CheckDBStruct(1,"VALUE_OF");
                ch.GetDatabaseVersion();

                // The build number is padded to four digits, so assembly version 3.2.45 with
                // database version 7 reads "elreNo 3.2.0045.7".
                LabelVersionInfo.Text = String.Format("elreNo {0}.{1}.{2}.{3}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build.ToString("0000"), ch.GetDatabaseVersion());

                // The flag is stored as the string "true" or "false" so that Convert.ToBoolean in
                // SetShowMenu can parse it.
                if (Session["ShowMenu"] == null)
                {
                    Session["ShowMenu"] = "true";
                }
                SetShowMenu();

                // Returning false from the confirm dialog cancels the link's navigation.
                HyperLinkLogout.Attributes.Add("onClick", String.Format("JavaScript:return confirm('{0}');", GetLocalResourceObject("ConfirmLogoutString").ToString()));

                if (UserID == 0)
                {
                    TopMenuContentLoggedIn.Visible = false;
                    TopMenuContentNoLogin.Visible = true;
                }
                else
                {
                    TopMenuContentLoggedIn.Visible = true;
                    TopMenuContentNoLogin.Visible = false;

                    // Vendor users lose the status, mail and support links; other users get them,
                    // enabled only with View permission on each function.
                    if (BeldeRen.User.isVendorUser(UserID))
                    {
                        HyperLink1UserStatus.Visible = false;
                        HyperLinkSendEmail.Visible = false;
                        HyperLinkSupport1.Visible = false;
                    }
                    else
                    {
                        HyperLink1UserStatus.Visible = true;
                        HyperLinkSendEmail.Visible = true;
                        HyperLinkSupport1.Visible = true;

                        HyperLink1UserStatus.Enabled = BeldeRen.GroupManager.IsEnable(UserID, BeldeRen.Function.MsgUserStatus, BeldeRen.Permisson.View);
                        HyperLinkSendEmail.Enabled = BeldeRen.GroupManager.IsEnable(UserID, BeldeRen.Function.MsgSendMail, BeldeRen.Permisson.View);

                        if (HyperLink1UserStatus.Enabled)
                            HyperLink1UserStatus.Attributes.Add("onClick", string.Format("return btnUserStatusOnClick();", "UserOnline"));
                        if (HyperLinkSendEmail.Enabled)
                            HyperLinkSendEmail.Attributes.Add("onClick", "return btnSendEmailOnClick();");
                    }
                }

                // Each XML file in App_Data\Languages is merged into one DataSet in CompareFiles
                // order; the list binds to the first table's "language" and "ID" columns.
                System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(Server.MapPath(@"App_Data\Languages"));

                System.IO.FileInfo[] fileInfo = dirInfo.GetFiles("*.xml");

                BeldeRen.CompareFiles objComp = new BeldeRen.CompareFiles();

                System.Collections.ArrayList fileList = new ArrayList(fileInfo);
                fileList.Sort(objComp);

                DataSet ds = new DataSet();

                foreach (System.IO.FileInfo fInfo in fileList)
                {
                    System.Xml.XmlTextReader xmlFile = new System.Xml.XmlTextReader(fInfo.FullName);
                    // With no resolver, the reader does not fetch external resources such as DTDs
                    // referenced by the files.
                    xmlFile.XmlResolver = null;
                    ds.ReadXml(xmlFile);
                }

                dlLanguage.DataSource = ds;

                dlLanguage.DataTextField = "language";
                dlLanguage.DataValueField = "ID";

                dlLanguage.DataBind();


                // A stored cookie restores the choice, and a value that matches no item makes the
                // SelectedValue setter throw. Without a cookie, the list's default selection is
                // saved for 30 days.
                HttpCookie langCookies = this.Request.Cookies["SelLang"];
                if (langCookies != null && langCookies.Value != null)
                {
                    dlLanguage.SelectedValue = langCookies.Value;
                }
                else
                {
                    HttpCookie aCookie = new HttpCookie("SelLang");
                    aCookie.Value = dlLanguage.SelectedValue;
                    aCookie.Expires = BeldeRen.Utils.Globals.TimeZoneOffSet.AddDays(30);
                    this.Response.Cookies.Add(aCookie);
                }

                // With only one language there is nothing to choose, so the list is hidden.
                if (dlLanguage.Items.Count == 1)
                    dlLanguage.Visible = false;



            }
            else
            {
                // MasterTable is made visible on every first load, so a postback that finds it
                // hidden is answered by reloading the same URL as a fresh request.
                if (!MasterTable.Visible)
                    this.Response.Redirect(this.Request.RawUrl);
            }

        }

        /// <summary>
        /// Reads the session flag set in Page_Load or by the toggle. The first cell of the table's
        /// first row holds the menu, and the button text shows which way it will move.
        /// </summary>
        private void SetShowMenu()
        {
            if (Convert.ToBoolean(Session["ShowMenu"]))
            {
                LinkButtonHideMenu.Text = "<<";
                MasterTable.Rows[0].Cells[0].Visible = true;
            }
            else
            {
                LinkButtonHideMenu.Text = ">>";
                MasterTable.Rows[0].Cells[0].Visible = false;
            }
        }
    

        /// <summary>
        /// Shows the application's offset time next to a zone name, falling back to the server's
        /// standard zone when the configured id is not found. For example, "(UTC+01:00) ..." is
        /// shown as "(GMT+01:00) ...".
        /// </summary>
        protected string GetTimeZoneInfo()
        {
            DateTime systemDate = BeldeRen.Utils.Globals.TimeZoneOffSet;
            TimeZoneInfo tzi;

            try
            {
                tzi = TimeZoneInfo.FindSystemTimeZoneById(BeldeRen.Utils.Globals.TimeZoneID);
            }
            catch
            {
                tzi = TimeZoneInfo.FindSystemTimeZoneById(TimeZone.CurrentTimeZone.StandardName);
            }

            return String.Format("{0:dd MMM yyyy HH:mm} {1}", systemDate, tzi.DisplayName.Replace("UTC", "GMT"));

        }


        /// <summary>
        /// The old cookie is dropped from the response before the new one is added, so only one
        /// SelLang goes out. Redirecting to the referrer applies the language on the next request,
        /// which needs a Referer header.
        /// </summary>
        protected void dlLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Response.Cookies.Remove("SelLang");
            HttpCookie aCookie = new HttpCookie("SelLang");
            aCookie.Value = dlLanguage.SelectedValue;
            aCookie.Expires = BeldeRen.Utils.Globals.TimeZoneOffSet.AddDays(30);
            this.Response.Cookies.Add(aCookie);

            this.Response.Redirect(this.Request.UrlReferrer.AbsoluteUri);
        }

        /// <summary>
        /// Only flips the session flag; the redirect makes a fresh first load run SetShowMenu with
        /// the new value.
        /// </summary>
        protected void LinkButtonHideMenu_Click(object sender, EventArgs e)
        {
            if (Convert.ToBoolean(Session["ShowMenu"]))
                Session["ShowMenu"] = "false";
            else
                Session["ShowMenu"] = "true";

            Response.Redirect(Request.RawUrl);                
        }

        protected void RadAjaxManager1_AjaxRequest1(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
        {
            string arg = e.Argument;

            // The argument must contain a '|', because argArray[1] is read for every event name.
            string[] argArray = arg.Split('|');
            string eventName = argArray[0];
            string[] eventArgs = argArray[1].Split(',');

            switch (eventName)
            {
                case "KEEPALIVE":
                    {
                        // SENDLIST is an application-wide list of session ids with pending
                        // messages. It is shared by all users and created on first use.
                        if (Application["SENDLIST"] == null)
                        {
                            Application["SENDLIST"] = new ArrayList();
                        }

                        ArrayList sendList = (ArrayList)Application["SENDLIST"];
                        bool findSession = false;

                        for (int i = 0; i < sendList.Count; i++)
                        {
                            // Only this session's entry is handled, and then removed, so each
                            // message reaches a session at most once.
                            if (Session.SessionID == sendList[i].ToString())
                            {
                                // a message to the online users is kept for each recipient; the forced logout is the shared one
                                object textMsg = Application["TEXTMSG" + Session.SessionID] ?? Application["TEXTMSG"];
                                // The per-session text is removed, but the shared TEXTMSG stays
                                // for the other listed sessions.
                                Application.Remove("TEXTMSG" + Session.SessionID);
                                if (textMsg != null && textMsg.ToString() != "")
                                {
                                    // A forced-logout text is not shown as an alert; it only marks
                                    // the session for the redirect below.
                                    if (textMsg.ToString() == this.GetGlobalResourceObject("BasePage", "ForceLogout").ToString())
                                        findSession = true;
                                    else
                                        RadAjaxManager1.Alert(textMsg.ToString());
                                }
                                sendList.RemoveAt(i);
                                Application["SENDLIST"] = sendList;

                                break;
                            }
                        }

                        // Each poll refreshes the clock label.
                        LabelVersion.Text = GetTimeZoneInfo();

                        // Redirects only when the logout was flagged and the user id is already 0,
                        // with the message saved for the login page.
                        if (findSession && UserID==0)
                        {
                            Session["FORCELOGOUTMSG"] = this.GetGlobalResourceObject("BasePage", "ForceLogout").ToString();
                            Response.Redirect("Login.aspx");
                        }

                        break;
                    }
                case "CLIENTRESIZE":
                    {
                        // eventArgs holds height then width, so "800,1280" stores a height of 800
                        // and a width of 1280.
                        Session["BrowserHeight"] = Convert.ToInt32(eventArgs[0].ToString());
                        Session["BrowserWidth"] = Convert.ToInt32(eventArgs[1].ToString());

                        int MenuOffset = 0;
                        if (Session["ShowMenu"] != null && !Convert.ToBoolean(Session["ShowMenu"]))
                        {
                            // When the menu is hidden, 197 is passed instead of 0, so "800,1280"
                            // raises OnBrowserResized with ['800','1280','197'].
                            MenuOffset = 197;
                        }
                        RadAjaxManager1.ResponseScripts.Add(string.Format("EventManager.RaiseEvent('OnBrowserResized',['{0}','{1}', '{2}']);", eventArgs[0].ToString(), eventArgs[1].ToString(), MenuOffset.ToString()));
                        break;
                    }
            }
            
        }






    }
}
