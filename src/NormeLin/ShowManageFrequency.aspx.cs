/*
 * Hosts the ManageFrequency control, setting the inherited Level to 2 and calling RequireLogin
 * before anything else on every load.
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
    public partial class ShowManageFrequency : NormeLin.App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Level = 2;
            RequireLogin();

            // Initialize runs only on the first request, and postbacks skip it.
            if (!this.Page.IsPostBack)
            {
                ManageFrequency1.Initialize();
            }
        }
    }
}
