/*
 * Page code-behind that sets the page level, requires login, and initializes the language
 * management control on the first request only.
 */
namespace NormeLin
{
    using System;
    using SharedControls;
    using NormeLin.App_Data;

    public class ShowLanguageSetting : NormeLin.App_Data.BasePage
    {
        protected System.Web.UI.WebControls.Label LabelSettingsHeading;
        protected ManageLanguage ManageLanguage1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            Level = 1;
            RequireLogin();

            // Postbacks skip this initialization.
            if (!IsPostBack)
            {
                this.ManageLanguage1.Initialize();
            }
        }




    }
}
