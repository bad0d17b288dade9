/*
 * Page code-behind that sets the page level, requires login, and on the first request initializes
 * the help control and then the panel management control.
 */
namespace NormeLin
{
    using System;
    using System.Web.UI.WebControls;
    using SharedControls;
    using NormeLin.App_Data;
    using BeldeRen;

    public class ShowManagePanels : NormeLin.App_Data.BasePage
    {
        protected System.Web.UI.WebControls.Label LabelManagePanel;
        protected HelpControl HelpControl1;
        protected ManagePanel ManagePanel1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            Level = 1;
            RequireLogin();

            // On postback neither control is initialized again.
            if (!IsPostBack)
            {                
                // Passes false, the same value the item-type settings page gives its help control.
                HelpControl1.Initialize(false);
                ManagePanel1.Initialize();
            }

        }

        protected void ManagePanel1_Load(object sender, EventArgs e)
        {
           
        }
    }
}
