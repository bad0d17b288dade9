using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SharedControls;
using Telerik.Web.UI;

namespace NormeLin
{
    public class GenericMail : App_Data.BasePage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Label lblAdminTaskHeading;
        protected Panel PanelMain;
        protected SharedControls.GenericMail GenericMail1;

        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();
            InitializeCulture();
        }

        protected override void InitializeCulture()
        {
            string selectedLanguage = string.Empty;
            // A missing SelLang cookie or a null value leaves both thread cultures unchanged; an
            // unknown culture name makes the calls below throw.
            HttpCookie m = Request.Cookies["SelLang"];
            if ((m != null) && (m.Value != null))
            {
                selectedLanguage = m.Value;
                // The UI culture may stay neutral for resource lookup, while CurrentCulture needs
                // a specific culture for number and date formatting, so "fr" becomes, for example,
                // fr-FR.
                System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(selectedLanguage);
                System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture(selectedLanguage);
            }
            // Runs whether or not the cookie set a culture.
            base.InitializeCulture();
        }
    }
}
