using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;

namespace NormeLin
{
    /// <summary>
    /// Shows the activity log of a user
    /// </summary>
    public class UserLog : App_Data.BasePage
    {
        protected HtmlForm Form1;
        protected Label LabelUserProfileHeading;
        protected RadScriptManager RadScriptManager1;
        protected RadAjaxManager RadAjaxManager1;
        protected LinkButton LinkButtonGoBack;
        protected SharedControls.UserLog UserLog1;

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();
            if (!IsPostBack && Request.QueryString["UserID"] != null)
            {
                int iUserId = Convert.ToInt32(Request.QueryString["UserID"]);

                if (iUserId > 0)
                {
                    LinkButtonGoBack.Visible = true;
                }
                else
                {
                    LinkButtonGoBack.Visible = false;
                }

                if (Request.QueryString["UnitID"] != null && Request.QueryString["UnitID"] != "undefined")
                {
                    UserLog1.Initialize(Convert.ToInt32(Request.QueryString["UnitID"]));
                }
                else
                {
                    UserLog1.Initialize(this.UserID,Convert.ToInt32(Request.QueryString["UserID"]));
                }
            }

            InitializeCulture();
        }

        /// <summary>
        /// Initializes the culture.
        /// </summary>
        protected override void InitializeCulture()
        {
            string selectedLanguage = string.Empty;

            // Read cookie information
            HttpCookie aCookie = Request.Cookies["SelLang"];
            if (aCookie != null && aCookie.Value != null)
            {
                selectedLanguage = aCookie.Value;
                // Set the culture by the cookie
                System.Threading.Thread.CurrentThread.CurrentUICulture =
                    System.Globalization.CultureInfo.GetCultureInfo(selectedLanguage);
                System.Threading.Thread.CurrentThread.CurrentCulture =
                    System.Globalization.CultureInfo.CreateSpecificCulture(selectedLanguage);
            }

            base.InitializeCulture();
        }

        /// <summary>
        /// Handles the Click event of the LinkButtonGoBack control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void LinkButtonGoBack_Click(object sender, EventArgs e)
        {
            Response.Redirect(string.Format("UserProfileEditor.aspx?UserID={0}", Request.QueryString["UserID"]));
        }
    }
}
