/*
 * Page that calls RequireLogin with Level set to 1, then initializes the punch-list management
 * control on the first request only, not on postbacks.
 */
namespace NormeLin
{
    using System;
    using NormeLin.App_Data;
    using SharedControls;

    public partial class ShowManagePunchlist : NormeLin.App_Data.BasePage        
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            this.Level = 1;
            base.RequireLogin();

            if (!Page.IsPostBack)
            {
                this.ManagePunchList1.Initialize();
            } // if !Page.IsPostBack
        }
    }
}
