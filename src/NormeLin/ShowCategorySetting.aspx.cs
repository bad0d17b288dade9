/*
 * Hosts the category settings editor for logged-in users at level 1. The category manager and help
 * control are initialized only on the first request, so postbacks keep the controls' own state.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SharedControls;

namespace NormeLin
{
    /// <summary>
    /// Shows the category settings editor
    /// </summary>
    public class ShowCategorySetting : App_Data.BasePage
    {
        protected Label LabelSettingsHeading;
        protected HelpControl HelpControl1;
        protected ManageCategory ManageCategory1;

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Level is assigned before RequireLogin is called, and both run on every request,
            // postbacks included.
            this.Level = 1;
            this.RequireLogin();

            if (!IsPostBack)
            {
                ManageCategory1.Initialize();
                HelpControl1.Initialize(false);
            }
        }
    }
}
