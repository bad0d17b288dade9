/*
 * Provides shared behaviour for the application's Web Forms pages: localized text lookup with
 * fallbacks, client script injection, access gates, culture selection and the signed-in user's
 * identity. The user ID is kept encrypted in Session["UserID"]. The UserID property decrypts it
 * and can clear it when the account is signed in elsewhere, and RequireLogin and RequireValidRole
 * both read it to decide whether to redirect. Scripts go through the page's RadAjaxManager when
 * one exists and otherwise through ClientScript, and Alert builds on that path. ASP.NET calls
 * InitializeCulture early in the page lifecycle, so the cookie's language is in place before
 * resources are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using BeldeRen;
using BeldeRen.BaseClasses;
using System.Threading;
using System.Globalization;
using System.Text;
using BeldeRen.Utils;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;

namespace NormeLin.App_Data
{
    public class BasePage : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the last user ID read from or written to the session by UserID. It is returned
        /// as-is when the session holds none, so it stays 0 until something sets it.
        /// </summary>
        private int m_UserID;
        private int m_Level;
        /// <summary>
        /// Cached by RadAjaxMgr after the first lookup in the master page.
        /// </summary>
        private RadAjaxManager m_RadAjaxMgr;

        public string GetStringFromResource(string strKey)
        {
            try
            {
                // Calls this class's string overload of GetLocalResourceObject, which turns a
                // failed lookup into "TRANSLATION ERROR:" plus the key. Single quotes are escaped
                // with a backslash so the text can sit inside a single-quoted JavaScript string,
                // e.g. It's becomes It\'s.
                return (GetLocalResourceObject(strKey)).ToString().Replace("'", "\\'");
            }
            catch
            {
                return strKey;
            }
        }

        public BasePage()
            : base()
        { 
        }

        public void RegisterJavaScript(string strScript)
        {
            try
            {
                RadAjaxControl objRadAjaxControl;
                // GetCurrent yields null when the page has no RadAjaxManager. The next line then
                // throws, and the catch falls back to ClientScript.
                objRadAjaxControl = RadAjaxManager.GetCurrent(this);
                objRadAjaxControl.ResponseScripts.Add(strScript);
            }
            catch
            {
                // A fresh GUID key keeps each script distinct, so several registrations in one
                // request don't replace each other. Passing true makes ASP.NET add the script
                // tags.
                Page.ClientScript.RegisterStartupScript(GetType(), Guid.NewGuid().ToString(), strScript, true);
            }
        }

        public void Alert(string strAlertMessage)
        {
            // The message is placed between single quotes unchanged, so any quote in it must
            // already be escaped, as GetStringFromResource does.
            RegisterJavaScript(string.Format("alert('{0}');", strAlertMessage));
        }

        public void RequireValidRole(int iDocumentID, Permisson permission)
        {
               // User ID 1 skips the role check entirely. For every other user, RoleManager
               // decides whether the user holds the permission on the document.
               if (UserID != 1 && RoleManager.IsEnable(this.UserID, iDocumentID, permission) == false)
            {
                string strScript = "alert('" + GetGlobalResourceObject("BasePage", "NoPermissionToViewItem") + "'); window.location.href='default.aspx';";

                ScriptManager objScriptManager = ScriptManager.GetCurrent(this);
                // During an async postback a server redirect is used instead of the script.
                // Response.Redirect(string) ends the response, so the lines below run only for
                // normal requests.
                if (objScriptManager != null && objScriptManager.IsInAsyncPostBack)
                {
                    Response.Redirect("default.aspx");
                }

                // Clears any output so far and sends only the alert-and-navigate script.
                // Response.End then stops the rest of the page from processing.
                Response.Clear();
                Response.Write("<script type=\"text/javascript\">" + strScript + "</script>");
                Response.End();
            }
        }

        public void RequireLogin()
        {
            // 0 is what the UserID getter returns when no user is in the session.
            if (this.UserID == 0)
            {                
                StringBuilder sbParameters = new StringBuilder();
                // Remove(0, 2) strips the leading "~/" of the app-relative path, e.g.
                // "~/Projects/Edit.aspx" becomes "Projects/Edit.aspx", so Login.aspx receives the
                // page to return to.
                sbParameters.AppendFormat("?Page={0}", Request.AppRelativeCurrentExecutionFilePath.Remove(0,2));
                
                foreach (string key in this.Request.QueryString)
                {
                    // This is a substring test against the whole string built so far. A key
                    // already present as text is skipped, such as "Page" or any key contained in
                    // an earlier key or value. Values are appended as read, without encoding.
                    if (!sbParameters.ToString().Contains(key))
                    {
                        sbParameters.AppendFormat("&{0}={1}", key, this.Request.QueryString[key]);
                    }
                }
               
                Response.Redirect(string.Format("~/Login.aspx{0}", sbParameters.ToString()));
            }
        }

        public int Level
        {
            get { return m_Level; }
            set { m_Level = value; }
        }

        /// <summary>Breadcrumb levels named by some pages: the application's top pages and the pages inside a project.</summary>
        public static class PageLevel
        {
            public const int ApplicationLevel = 1;
            public const int ProjectLevel = 3;
        }

        /// <summary>Page levels named after the access they need; the values are breadcrumb levels.</summary>
        public static class Security
        {
            public enum PageLevelsEnum { LoggedInLevel = 1, AccessIfFunctionIsEnabled = 3 }
        }

        /// <summary>
        /// Each listed status maps to the BasePage global resource "ProjectStatusType." plus its
        /// name. A status not in the switch yields an empty string.
        /// </summary>
        public string GetProjectStatusText(ProjectStatusType Status)
        {
            string strResult = "";
            switch (Status)
            {
                case ProjectStatusType.Available:
                    strResult = GetGlobalResourceObject("BasePage", "ProjectStatusType.Available").ToString();
                    break;
                case ProjectStatusType.Canceled:
                    strResult = GetGlobalResourceObject("BasePage", "ProjectStatusType.Canceled").ToString();
                    break;
                case ProjectStatusType.Completed:
                    strResult = GetGlobalResourceObject("BasePage", "ProjectStatusType.Completed").ToString();
                    break;
                case ProjectStatusType.Deferred:
                    strResult = GetGlobalResourceObject("BasePage", "ProjectStatusType.Deferred").ToString();
                    break;
                case ProjectStatusType.Deleted:
                    strResult = GetGlobalResourceObject("BasePage", "ProjectStatusType.Deleted").ToString();
                    break;
                case ProjectStatusType.UnderConstruction:
                    strResult = GetGlobalResourceObject("BasePage", "ProjectStatusType.UnderConstruction").ToString();
                    break;
                case ProjectStatusType.VendorArchive:
                    strResult = GetGlobalResourceObject("BasePage", "ProjectStatusType.VendorArchive").ToString();
                    break;
            }

            return strResult;
        }

        /// <summary>
        /// Success and any value not in the switch yield an empty string. Each other listed error
        /// reads "Error." plus its name from the BasePage resources, except AFEByPassed, which uses
        /// the "AFEStatus.AFEByPassed" key.
        /// </summary>
        public string GetValidationText(ValidateError ValidationResult)
        {
            string strResult = "";
            switch (ValidationResult)
            {
                case ValidateError.Success:
                    strResult = "";
                    break;
                case ValidateError.AttachmentsMissing:
                    strResult = GetGlobalResourceObject("BasePage", "Error.AttachmentsMissing").ToString();
                    break;
                case ValidateError.ComsDate:
                    strResult = GetGlobalResourceObject("BasePage", "Error.ComsDate").ToString();
                    break;
                case ValidateError.RevisionAccepted:
                    strResult = GetGlobalResourceObject("BasePage", "Error.RevisionAccepted").ToString();
                    break;
                case ValidateError.CorrespondenceDone:
                    strResult = GetGlobalResourceObject("BasePage", "Error.CorrespondenceDone").ToString();
                    break;                
                case ValidateError.DeliveryFailure:
                    strResult = GetGlobalResourceObject("BasePage", "Error.DeliveryFailure").ToString();
                    break;
                case ValidateError.DeliveryImminent:
                    strResult = GetGlobalResourceObject("BasePage", "Error.DeliveryImminent").ToString();
                    break;                
                case ValidateError.DeliveryDate:
                    strResult = GetGlobalResourceObject("BasePage", "Error.DeliveryDate").ToString();
                    break;
                case ValidateError.MustSubmit:
                    strResult = GetGlobalResourceObject("BasePage", "Error.MustSubmit").ToString();
                    break;
                case ValidateError.HasAttachments:
                    strResult = GetGlobalResourceObject("BasePage", "Error.HasAttachments").ToString();
                    break;
                case ValidateError.HasCorrespondence:
                    strResult = GetGlobalResourceObject("BasePage", "Error.HasCorrespondence").ToString();
                    break;
                case ValidateError.InspectionPublished:
                    strResult = GetGlobalResourceObject("BasePage", "Error.InspectionPublished").ToString();
                    break;
                case ValidateError.NoSubmission:
                    strResult = GetGlobalResourceObject("BasePage", "Error.NoSubmission").ToString();
                    break;
                case ValidateError.OptionAccepted:
                    strResult = GetGlobalResourceObject("BasePage", "Error.OptionAccepted").ToString();
                    break;
                case ValidateError.ExclusionAccepted:
                    strResult = GetGlobalResourceObject("BasePage", "Error.ExclusionAccepted").ToString();
                    break;
                case ValidateError.ScoringCompleted:
                    strResult = GetGlobalResourceObject("BasePage", "Error.ScoringCompleted").ToString();
                    break;
                case ValidateError.ParagraphAvailable:
                    strResult = GetGlobalResourceObject("BasePage", "Error.ParagraphAvailable").ToString();
                    break;
                case ValidateError.ParagraphSelected:
                    strResult = GetGlobalResourceObject("BasePage", "Error.ParagraphSelected").ToString();
                    break;
                case ValidateError.ParagraphEditable:
                    strResult = GetGlobalResourceObject("BasePage", "Error.ParagraphEditable").ToString();
                    break;
                case ValidateError.ParagraphEditableNoHistory:
                    strResult = GetGlobalResourceObject("BasePage", "Error.ParagraphEditableNoHistory").ToString();
                    break;
                case ValidateError.ParagraphEdited:
                    strResult = GetGlobalResourceObject("BasePage", "Error.ParagraphEdited").ToString();
                    break;
                case ValidateError.InspectionCorrespondence:
                    strResult = GetGlobalResourceObject("BasePage", "Error.InspectionCorrespondence").ToString();
                    break;
                case ValidateError.PriceEntered:
                    strResult = GetGlobalResourceObject("BasePage", "Error.PriceEntered").ToString();
                    break;
                case ValidateError.SparesInput:
                    strResult = GetGlobalResourceObject("BasePage", "Error.SparesInput").ToString();
                    break;
                case ValidateError.UnitsEntered:
                    strResult = GetGlobalResourceObject("BasePage", "Error.UnitsEntered").ToString();
                    break;
                case ValidateError.HasContent:
                    strResult = GetGlobalResourceObject("BasePage", "Error.HasContent").ToString();
                    break;
                case ValidateError.TranslationDone:
                    strResult = GetGlobalResourceObject("BasePage", "Error.TranslationDone").ToString();
                    break;
                case ValidateError.AFEByPassed:
                    strResult = GetGlobalResourceObject("BasePage", "AFEStatus.AFEByPassed").ToString();
                    break;
            }

            return strResult;
        }

        protected override void InitializeCulture()
        {
          
            // read the culture info from the cookie and set it Thread.CurrentCulture and Thread.CurrentUICulture
            string SelectedLanguage = string.Empty;
            HttpCookie faCookie = Request.Cookies["SelLang"];
            if (faCookie != null && faCookie.Value != null)
            {
                SelectedLanguage = faCookie.Value;

                // GetCultureInfo accepts a neutral name such as "fr" for UI resources.
                // CreateSpecificCulture turns it into a specific culture such as "fr-FR" so that
                // dates and numbers can be formatted. An unknown name throws
                // CultureNotFoundException, which is not caught here.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(SelectedLanguage);
                Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(SelectedLanguage);
            }

            base.InitializeCulture();
        }

        /// <summary>
        /// Get from resource
        /// </summary>
        /// <param name="strKey">Key</param>
        /// <returns>Value</returns>
        public string GetLocalResourceObject(string strKey)
        {
            try
            {
                // This overload hides the Page method of the same name and returns a string.
                // Whether the base lookup throws or yields null for a missing key, the caller gets
                // "TRANSLATION ERROR:" plus the key instead of an exception.
                return base.GetLocalResourceObject(strKey).ToString();
            }
            catch (Exception)
            {
                return "TRANSLATION ERROR:" + strKey;
            }       
        }

        public string GetPageResourceObject(string strItem)
        {
            // The result is already a string, so ToString returns it unchanged.
            return GetLocalResourceObject(strItem).ToString();
        }

        public string Skin(bool NoSelect = false, bool History = false)
        {
            // The elreNo and TW themes use the blue skin and OpenBee uses black, and History
            // switches either to silver. Any other theme name is used directly as the skin name.
            if (this.Page.Theme == "elreNo" || this.Page.Theme == "TW")
            {
                if (History)
                {
                    return "Office2010Silver";
                }
                else
                {
                    return "Office2010Blue";
                }
            }
            else if (this.Page.Theme == "OpenBee")
            {
                if (History)
                {
                    return "Office2010Silver";
                }
                else
                {
                    return "Office2010Black";
                }
            }
            else
            {
                return this.Page.Theme;
            }
        }

        protected int UserID
        {
            get
            {
                // Any failure in this block is ignored and the read continues below. That includes
                // an empty session entry, where ToString on null throws.
                try
                {
                    // Session["UserID"] holds the ID encrypted with Globals.Encrypt. If the user's
                    // stored SessionID differs from this session and the user is not a vendor, the
                    // account counts as signed in elsewhere: the logout is logged, the ID is
                    // removed and a message is left in Session["FORCELOGOUTMSG"].
                    User objUser = new User(Convert.ToInt32(Globals.Decrypt(Session["UserID"].ToString())), "");
                    if (objUser.SessionID != Session.SessionID && objUser.isVendor == false)
                    {
                        BeldeRen.UserLog.Add(LogType.Logout, objUser.ID, "Forced Logout", Request);
                        Session["UserID"] = null;
                        Session["FORCELOGOUTMSG"] = GetGlobalResourceObject("BasePage", "ForceLogout").ToString();
                    }
                }
                catch
                {
                }

                // After a forced logout the entry is null, so the cached field is returned instead
                // of a freshly decrypted value.
                if (this.Session["UserID"]!= null)
                {
                    m_UserID = Convert.ToInt32(Globals.Decrypt(Session["UserID"].ToString()));
                }

                return m_UserID;
            }

            set
            {
                // Setting 0 signs the user out by clearing the ID and both saved dock-state
                // entries. Any other value is stored encrypted and cached.
                if (value == 0)
                {
                    this.Session["UserID"] = null;
                    this.Session["ProjectCurrentDockStatesDynamicDocks"] = null;
                    this.Session["DocumentCurrentDockStatesDynamicDocks"] = null;
                }
                else
                {
                    this.Session["UserID"] = Globals.Encrypt(value.ToString());
                    m_UserID = value;
                }
            }
        }

        protected RadAjaxManager RadAjaxMgr
        {
            get
            {
                if (m_RadAjaxMgr == null)
                {
                    // Looked up once by ID in the master page and then cached. On a page without a
                    // master, Master is null and this throws. If no control has that ID, null is
                    // cached and the lookup repeats on the next read.
                    m_RadAjaxMgr = (RadAjaxManager)Master.FindControl("RadAjaxManager1");
                }

                return m_RadAjaxMgr;
            }

            set
            {
                m_RadAjaxMgr = value;
            }
        }
    }
}
