/*
 * Base class for the shared user controls. It reads localized text from the control's local
 * resources and from the BasePage global resource class. It keeps the signed-in user's id in
 * session state in encrypted form. It sends script to the browser through the page's
 * RadAjaxManager response scripts, or as a startup script when that fails. Alert and the resource
 * helpers feed RegisterJavaScript, and Skin maps the page theme to a skin name. Derived controls
 * such as PricingVendors and SubmissionHistory read UserID on almost every data call, so the
 * session entry must be set before they bind.
 */
namespace SharedControls
{
    using System;

    // System namespace References
    //
    using System.Web;      
    using BeldeRen;
    using BeldeRen.Utils;

    public class BaseUserControl : System.Web.UI.UserControl
    {
        /// <summary>
        /// Last user id read from or written to the session. It starts at 0, and the getter falls
        /// back to it when the session has no "UserID" entry.
        /// </summary>
        private int m_UserID = 0;

        /// <summary>
        /// Get the Key string of the text passed in. 
        /// Escape ' in the string so that it does not prevent RegisterJavascript from working.
        /// </summary>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public string GetStringFromResource(string strKey)
        {
            try
            {
                // Calls this class's own GetLocalResourceObject, which already turns a lookup
                // failure into "TRANSLATION ERROR:key". Each ' then becomes \' so the text can sit
                // inside a single-quoted JavaScript literal; for example, Don't becomes Don\'t.
                return GetLocalResourceObject(strKey).ToString().Replace("'", @"\'");
            }
            catch
            {
                // Any other failure during lookup or escaping returns the key exactly as given,
                // without escaping.
                return strKey;
            }
        }
            
        #region UserID
        /// <summary>
        /// Returns the UserID represented by the userID stored in the session state
        /// </summary>
        /// <value>UserID</value>
        protected int UserID
        {
            get
            {
                // The session is read on every get, so a value written by another control during
                // the same request is seen at once.
                if (Session["UserID"] != null)
                {
                    // The session holds the id as encrypted text; it is decrypted and then parsed
                    // with Convert.ToInt32, which throws if the decrypted text is not an integer.
                    m_UserID = Convert.ToInt32(Globals.Decrypt(Session["UserID"].ToString()));
                }

                // When the session entry is absent, this returns 0 unless this instance has read
                // or set a user id earlier.
                return m_UserID;
            }
            set
            {
                // Zero means no user: the session entry is cleared by setting it to null rather
                // than storing an encrypted 0.
                if (value == 0)
                {
                    Session["UserID"] = null;
                }
                else
                {
                // Stores Globals.Encrypt of the decimal text (42 is stored as the encryption of
                // "42"), which is the form the getter decrypts and parses.
                Session["UserID"] = Globals.Encrypt(value.ToString());
                    m_UserID = value;
                }
            }
        }
        #endregion

        #region RegisterJavaScript
        /// <summary>
        /// Registers the Javascript as a ResponseScript to the ouput associated with this Web Form
        /// </summary>
        /// <param name="strScript">Complete Javascript to Execute</param>
        public void RegisterJavaScript(string strScript)
        {
            //Use the ajax manager.  If not, then call RegisterStartupScript
            try
            {
                ((Telerik.Web.UI.RadAjaxManager)Telerik.Web.UI.RadAjaxManager.GetCurrent(Page)).ResponseScripts.Add(strScript);
            }
            catch
            {
                // Reached when the ajax manager call fails, for example when the page has no
                // manager. A fresh Guid key is used because RegisterStartupScript keeps only the
                // first script for a given type and key, so repeated calls would otherwise be
                // dropped. The true argument wraps the script in script tags.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), Guid.NewGuid().ToString(), strScript, true);
            }
        }
        #endregion
        #region Alert
        /// <summary>
        /// Displays a messagebox to the user using the RegisterJavaScript method.
        /// </summary>
        /// <param name="strAlertMessage">Alert Message to Display</param>
        public void Alert(string strAlertMessage)
        {
            // The message is placed inside single quotes exactly as given, so callers must escape
            // ' first, for example by taking the text from GetStringFromResource.
            RegisterJavaScript(string.Format("alert('{0}'); ", strAlertMessage));
        }
        #endregion

        #region RadAjaxMgr
        /// <summary>
        /// Cached manager, filled on the first read of RadAjaxMgr or assigned by a derived control.
        /// </summary>
        private Telerik.Web.UI.RadAjaxManager m_RadAjaxMgr;
        /// <summary>
        /// When a Radajax control is added to our control, it will attempt to assign itself to Page.radajaxmgr and if found, we
        /// will assign the local radajaxmgr to that manager control.  If this is not valid, you may want to provide a ajax manager
        /// control to your usercontrol which points to the radajaxmgr1 on the masterpage. 
        /// </summary>
        protected Telerik.Web.UI.RadAjaxManager RadAjaxMgr
        {
            get
            {
                // This control is required.  If it was not set, we will set it from the default master page control. 
                if (m_RadAjaxMgr == null)
                {
                    // First choice is the manager registered for the current page. Assigning
                    // through the property stores it in m_RadAjaxMgr, so later reads skip the
                    // lookup.
                    RadAjaxMgr = Telerik.Web.UI.RadAjaxManager.GetCurrent(Page);
                }

                if (m_RadAjaxMgr == null)
                {
                    // Fallback searches the master page for a control with id RadAjaxManager1. If
                    // neither lookup finds one, the result stays null and both lookups run again
                    // on the next read.
                    RadAjaxMgr = (Telerik.Web.UI.RadAjaxManager)Page.Master.FindControl("RadAjaxManager1");
                }
                return m_RadAjaxMgr;
            }
            set
            {
                m_RadAjaxMgr = value;
            }
        }
        #endregion

        #region GetLocalResourceObject
        /// <summary>
        /// Resx File Errors are NON FATAL and will just return the text Translation Error:xx.  Note that if you use {0},{1},
        /// etc. in strKey, you must replace them first.
        /// </summary>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public string GetLocalResourceObject(string strKey)
        {
            try
            {
                //base.GetLocalResourceObject returns an object so we need to case
                // it to a string
                return (base.GetLocalResourceObject(strKey).ToString());
            }
            catch
            {
                // Any exception from the base lookup, including calling ToString on a null result,
                // yields marker text instead of failing the page. For example, key LabelExpand
                // gives "TRANSLATION ERROR:LabelExpand".
                return "TRANSLATION ERROR:" + strKey;
            }
        }
        #endregion

        #region Skin
        /// <summary>
        /// Returns the skin that corresponds to the client template.  For elreNo we
        /// are running Office 2010 Blue.  For SyviRio we are running Office 2010 Black.
        /// History always uses Office 2010 Silver.
        /// </summary>
        /// <param name="NoSelect">If true, we cannot return the office 2010 with select skin. </param>
        /// <param name="History"></param>
        /// <returns></returns>
        public string Skin(bool NoSelect, bool History)
        {
            // Themes elreNo and TW share one mapping: History selects Office2010Silver, otherwise
            // Office2010Blue. Theme SyviRio differs only in using Office2010Black. Any other theme
            // name is returned unchanged as the skin name, so a theme named Silk gives skin Silk.
            if (Page.Theme == "elreNo" || Page.Theme == "TW")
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
            else if (Page.Theme == "SyviRio")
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
                //English and Silk use same skin
                return Page.Theme;
            }
        }

        /// <summary>
        /// The skin with selection and without the history look: Skin(false, false).
        /// </summary>
        public string Skin()
        {
            // History is false here, so theme SyviRio gives Office2010Black and elreNo gives
            // Office2010Blue.
            return Skin(false, false);
        }

        /// <summary>
        /// The skin without the history look: Skin(NoSelect, false).
        /// </summary>
        public string Skin(bool NoSelect)
        {
            // History is always false through this overload, so Office2010Silver is never returned
            // from it.
            return Skin(NoSelect, false);
        }
        #endregion

        /// <summary>
        /// Gets the Validation text, given the validate error result
        /// </summary>
        /// <param name="ValidationResult"></param>
        /// <returns></returns>
        public string GetValidationText(ValidateError ValidationResult)
        {
            // Starts empty, so a ValidateError value with no case below, as well as 0, yields an
            // empty string.
            string val = "";
            switch (ValidationResult)
            {
                case 0:
                    val = "";
                    break;
                case ValidateError.AttachmentsMissing:
                    // Every message comes from the global resource class BasePage under the key
                    // "Error." followed by the enum member's name. A new ValidateError member
                    // needs both a case here and a matching resource entry.
                    val = GetGlobalResourceObject("BasePage", "Error.AttachmentsMissing").ToString();
                    break;
                case ValidateError.ComsDate:
                    val = GetGlobalResourceObject("BasePage", "Error.ComsDate").ToString();
                    break;
                case ValidateError.RevisionAccepted:
                    val = GetGlobalResourceObject("BasePage", "Error.RevisionAccepted").ToString();
                    break;
                case ValidateError.CorrespondenceDone:
                    val = GetGlobalResourceObject("BasePage", "Error.CorrespondenceDone").ToString();
                    break;
                case ValidateError.DeliveryFailure:
                    val = GetGlobalResourceObject("BasePage", "Error.DeliveryFailure").ToString();
                    break;
                case ValidateError.DeliveryImminent:
                    val = GetGlobalResourceObject("BasePage", "Error.DeliveryImminent").ToString();
                    break;
                case ValidateError.DeliveryDate:
                    val = GetGlobalResourceObject("BasePage", "Error.DeliveryDate").ToString();
                    break;
                case ValidateError.MustSubmit:
                    val = GetGlobalResourceObject("BasePage", "Error.MustSubmit").ToString();
                    break;
                case ValidateError.HasAttachments:
                    val = GetGlobalResourceObject("BasePage", "Error.HasAttachments").ToString();
                    break;
                case ValidateError.HasCorrespondence:
                    val = GetGlobalResourceObject("BasePage", "Error.HasCorrespondence").ToString();
                    break;
                case ValidateError.InspectionPublished:
                    val = GetGlobalResourceObject("BasePage", "Error.InspectionPublished").ToString();
                    break;
                case ValidateError.NoSubmission:
                    val = GetGlobalResourceObject("BasePage", "Error.NoSubmission").ToString();
                    break;
                case ValidateError.OptionAccepted:
                    val = GetGlobalResourceObject("BasePage", "Error.OptionAccepted").ToString();
                    break;
                case ValidateError.ExclusionAccepted:
                    val = GetGlobalResourceObject("BasePage", "Error.ExclusionAccepted").ToString();
                    break;
                case ValidateError.ScoringCompleted:
                    val = GetGlobalResourceObject("BasePage", "Error.ScoringCompleted").ToString();
                    break;
                case ValidateError.ParagraphAvailable:
                    val = GetGlobalResourceObject("BasePage", "Error.ParagraphAvailable").ToString();
                    break;
                case ValidateError.PercentageCompleted:
                    val = GetGlobalResourceObject("BasePage", "Error.PercentageCompleted").ToString();
                    break;
                case ValidateError.ParagraphSelected:
                    val = GetGlobalResourceObject("BasePage", "Error.ParagraphSelected").ToString();
                    break;
                case ValidateError.ParagraphEditable:
                    val = GetGlobalResourceObject("BasePage", "Error.ParagraphEditable").ToString();
                    break;
                case ValidateError.ParagraphEditableNoHistory:
                    val = GetGlobalResourceObject("BasePage", "Error.ParagraphEditableNoHistory").ToString();
                    break;
                case ValidateError.ParagraphEdited:
                    val = GetGlobalResourceObject("BasePage", "Error.ParagraphEdited").ToString();
                    break;
                case ValidateError.PartLinked:
                    val = GetGlobalResourceObject("BasePage", "Error.PartLinked").ToString();
                    break;
                case ValidateError.PriceEntered:
                    val = GetGlobalResourceObject("BasePage", "Error.PriceEntered").ToString();
                    break;
                case ValidateError.SparesInput:
                    val = GetGlobalResourceObject("BasePage", "Error.SparesInput").ToString();
                    break;
                case ValidateError.UnitsEntered:
                    val = GetGlobalResourceObject("BasePage", "Error.UnitsEntered").ToString();
                    break;
                case ValidateError.BidPricingCompleted:
                    val = GetGlobalResourceObject("BasePage", "Error.BidPricingCompleted").ToString();
                    break;
                case ValidateError.HasContent:
                    val = GetGlobalResourceObject("BasePage", "Error.HasContent").ToString();
                    break;
                case ValidateError.TranslationDone:
                    val = GetGlobalResourceObject("BasePage", "Error.TranslationDone").ToString();
                    break;
            }
            // The text is returned as stored, without the ' escaping that GetStringFromResource
            // applies, so it must be escaped before it is passed to Alert.
            return val;
        }



    }
}
