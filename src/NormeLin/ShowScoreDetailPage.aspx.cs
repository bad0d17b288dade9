/*
 * Shows bid evaluation for the project in the ProjectID query value. Level, login check, help
 * control and window skin are set on every request, while the evaluation control is initialized
 * only on first load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SharedControls;
using BeldeRen.BaseClasses;
using BeldeRen;
namespace NormeLin
{
    public partial class ShowScoreDetailPage : App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            Level = 4;
            RequireLogin();
            HelpControl1.Initialize(false);
            RadWindowManager1.Skin = Skin(false, false);
            if (!this.Page.IsPostBack)
            {
                // Without ProjectID, the evaluation control stays uninitialized; a non-numeric
                // value throws.
                if (Request.QueryString["ProjectID"] != null)
                {
                    EvaluateBids1.Initialize(Convert.ToInt32(Request.QueryString["ProjectID"]));
                }
            }
        }
    }
}
