/*
 * Hosts the ManageUOM and HelpControl controls, setting the inherited Level to 1 and calling
 * RequireLogin before anything else on every load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SharedControls;

namespace NormeLin
{
    public partial class ShowUOMSetting : NormeLin.App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Level = 1;
            RequireLogin();

            // Both controls are initialized only on the first request, not on postbacks.
            if (!this.Page.IsPostBack)
            {
                ManageUOM1.Initialize();
                HelpControl1.Initialize(false);
            }
        }
    }
}
