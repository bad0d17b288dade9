using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;

using BeldeRen;
using BeldeRen.Utils;

namespace SharedControls
{
    /// <summary>
    /// Summary description for TS_BP_BasePage
    /// </summary>
    public class BasePage : Page
    {
        #region Methods

        /// <summary>
        /// Gets the string from resource.
        /// </summary>
        /// <param name="strKey">The STR key.</param>
        public string GetStringFromResource(string strKey)
        {
            try
            {
                return GetLocalResourceObject(strKey).ToString().Replace("'", "\\\'");
            }
            catch
            {
                return strKey;
            }
        }
        /// <summary>
        /// Registers the java script.
        /// </summary>
        /// <param name="strScript">The STR script.</param>
        public void RegisterJavaScript(string strScript)
        {
            try
            {
                Telerik.Web.UI.RadAjaxManager.GetCurrent(this.Page).ResponseScripts.Add(strScript);
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), Guid.NewGuid().ToString(),
                                                        strScript,
                                                        true);
            }
        }
        /// <summary>
        /// Alerts the specified STR alert message.
        /// </summary>
        /// <param name="strAlertMessage">The STR alert message.</param>
        public void Alert(string strAlertMessage)
        {
            RegisterJavaScript(string.Format("alert('{0}');", strAlertMessage));
        }
        /// <summary>
        /// Skins the specified no select state.
        /// </summary>
        /// <param name="NoSelect">if set to <c>true</c> [no select].</param>
        /// <param name="History">if set to <c>true</c> [history].</param>
        public string Skin(bool NoSelect, bool History)
        {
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
            else if (Page.Theme == "OpenBee")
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

        /// <summary>
        /// The skin with selection and without the history look: Skin(false, false).
        /// </summary>
        public string Skin()
        {
            return Skin(false, false);
        }

        /// <summary>
        /// The skin without the history look: Skin(NoSelect, false).
        /// </summary>
        public string Skin(bool NoSelect)
        {
            return Skin(NoSelect, false);
        }

        /// <summary>
        /// Handles the Load event of the BasePage control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void BasePage_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                foreach (Control objControl in Page.Controls)
                {
                    Translate(objControl);
                }
            }
        }

        /// <summary>
        /// Translates the specified parent control.
        /// </summary>
        /// <param name="ParentControl">The parent control.</param>
        private void Translate(Control ParentControl)
        {
            foreach (Control ctl in ParentControl.Controls)
            {
                bool blnTranslated = false;

                // limit translation to the following Web Server Controls
                switch (ctl.GetType().ToString())
                {
                    case "System.Web.UI.WebControls.LinkButton":
                        ((System.Web.UI.WebControls.LinkButton)ctl).Text = "***TRANSLATED***";
                        ((System.Web.UI.WebControls.LinkButton)ctl).ToolTip = "***TRANSLATED***";

                        blnTranslated = true;
                        break;
                    case "System.Web.UI.WebControls.Label":
                        ((System.Web.UI.WebControls.Label)ctl).Text = "***TRANSLATED***";
                        ((System.Web.UI.WebControls.Label)ctl).ToolTip = "***TRANSLATED***";
                        blnTranslated = true;

                        break;
                    case "System.Web.UI.WebControls.HyperLink":
                        ((System.Web.UI.WebControls.HyperLink)ctl).Text = "***TRANSLATED***";
                        ((System.Web.UI.WebControls.HyperLink)ctl).ToolTip = "***TRANSLATED***";
                        blnTranslated = true;

                        break;
                    case "System.Web.UI.WebControls.Button":
                        ((System.Web.UI.WebControls.Button)ctl).Text = "***TRANSLATED***";
                        ((System.Web.UI.WebControls.Button)ctl).ToolTip = "***TRANSLATED***";
                        blnTranslated = true;

                        break;
                    case "System.Web.UI.WebControls.RadioButton":
                        ((System.Web.UI.WebControls.RadioButton)ctl).Text = "***TRANSLATED***";
                        ((System.Web.UI.WebControls.RadioButton)ctl).ToolTip = "***TRANSLATED***";
                        blnTranslated = true;

                        break;
                    case "System.Web.UI.WebControls.CheckBox":
                        ((System.Web.UI.WebControls.CheckBox)ctl).Text = "***TRANSLATED***";
                        ((System.Web.UI.WebControls.CheckBox)ctl).ToolTip = "***TRANSLATED***";
                        blnTranslated = true;

                        break;

                    case "Telerik.Web.UI.RadTabStrip":
                        foreach (Telerik.Web.UI.RadTab tab in ((Telerik.Web.UI.RadTabStrip)ctl).Tabs)
                        {
                            tab.Text = "***TRANSLATED***";
                        }
                        break;

                    case "Telerik.Web.UI.RadPanelbar":
                        foreach (Telerik.Web.UI.RadPanelItem item in ((Telerik.Web.UI.RadPanelBar)ctl).Items)
                        {
                            item.Text = "***TRANSLATED***";
                        }
                        break;
                }

                // translate children if not translated
                if (blnTranslated == false)
                {
                    Translate(ctl);
                }

                /* Do not need to translate the following type of Web Server Controls
                 * 9. Image - no need to translate
                 * 10. ImageButton - no need to translate
                 * 13. ListBox - no need to translate
                 * 14. RadioButtonList - no need to translate */
            }
        }
        /// <summary>
        /// Requires the login.
        /// </summary>
        public void RequireLogin()
        {
            if (UserID == 0)
            {
                System.Text.StringBuilder strLoginURLwithQuery = new System.Text.StringBuilder();
                strLoginURLwithQuery.AppendFormat("?Page={0}", Request.AppRelativeCurrentExecutionFilePath.Remove(0, 2));

                foreach (string key in Request.QueryString)
                {
                    if (!strLoginURLwithQuery.ToString().Contains(key))
                    {
                        strLoginURLwithQuery.AppendFormat("&{0}={1}", key, Request.QueryString[key]);
                    }
                }

                Response.Redirect(string.Format("~/Login.aspx{0}", strLoginURLwithQuery.ToString()));
            }
        }
        #endregion
        #region Properties
        int m_UserID;

        /// <summary>
        /// Gets or sets the user ID.
        /// </summary>
        /// <value>The user ID.</value>
        protected int UserID
        {
            get
            {
                try
                {

                    User user = new User(Convert.ToInt32(Globals.Decrypt(Session["UserID"].ToString())), string.Empty);
                    if (user.SessionID != Session.SessionID)
                    {
                        if (!user.isVendor)
                        {
                            Session["UserID"] = null;
                            Session["FORCELOGOUTMSG"] = GetGlobalResourceObject("BasePage", "ForceLogout").ToString();
                        }
                    }
                }
                catch { }
                if (Session["UserID"] != null)
                {
                    m_UserID = Convert.ToInt32(Globals.Decrypt(Session["UserID"].ToString()));
                }
                return m_UserID;
            }
            set
            {
                if (value == 0)
                {
                    Session["UserID"] = null;

                    return;
                }
                Session["UserID"] = Globals.Encrypt(value.ToString());
                m_UserID = value;
            }
        }
        #endregion
    }
}
