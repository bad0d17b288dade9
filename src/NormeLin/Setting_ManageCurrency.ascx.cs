/*
 * Hosts the currency manager. Level 1 is set before the login check on every request. The manager
 * control is initialized only on first load, so postbacks keep whatever it holds.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NormeLin.App_Data;
using BeldeRen;
using SharedControls;

namespace NormeLin
{
    public class ShowCurrencySetting : NormeLin.App_Data.BasePage
    {
        protected System.Web.UI.WebControls.Label LabelSettingsHeading;
        protected SharedControls.ManageCurrency ManageCurrency1;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.Level = 1;
            RequireLogin();

            if (!Page.IsPostBack)
            {
                ManageCurrency1.Initialize();
            }
        }
    }
}
