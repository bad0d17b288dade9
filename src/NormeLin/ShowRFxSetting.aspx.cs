using System;

using SharedControls;

namespace NormeLin
{
    /// <summary>	
    /// Page that shows and manages the RFx settings.	
    /// </summary>	
    public partial class ShowRFxSetting : NormeLin.App_Data.BasePage
    {

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            Level = 1;
            RequireLogin();
            // Set up the controls only on the first request; on postbacks they keep the state
            // ASP.NET restores, so setup is not repeated.
            if (!Page.IsPostBack)
            {
                ManageRFx1.Initialize(BeldeRen.ModuleType.NormeLin);
                HelpControl1.Initialize(false);
            }
        }

    }
}
