/*
 * Page code-behind that sets the page level, requires login, and on the first request initializes
 * the item-type management control and the help control.
 */
namespace NormeLin
{
    using System;
    using SharedControls;
    using NormeLin.App_Data;

    public class ShowItemTypeSetting : NormeLin.App_Data.BasePage
    {
        protected System.Web.UI.WebControls.Label LabelSettingsHeading;
        protected HelpControl HelpControl1;
        protected ManageItemType ManageItemType1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            Level = 1;
            RequireLogin();

            // Skipped on postback, so both controls are initialized once per visit.
            if (!IsPostBack)
            {
                ManageItemType1.Initialize();
                HelpControl1.Initialize(false);
            }
        }



    }
}
