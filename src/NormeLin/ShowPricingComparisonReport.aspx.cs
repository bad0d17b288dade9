/*
 * Shows the pricing comparison summary for the project in the ProjectID query value, after a login
 * check, and initialises the report control only on the first request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using BeldeRen;
using Telerik.Web.UI;
using SharedControls;

namespace NormeLin
{
    public partial class ShowPricingComparisonReport : App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();

            Level = 3;
            if (!IsPostBack)
            {
                // Runs only on the first request, so postbacks leave the report in its current
                // state; a missing ProjectID converts to 0.
                EvaluationReport1.Initialize(Convert.ToInt32(Request.QueryString["ProjectID"]), BeldeRen.EvaluationReportType.PricingComparisonSummary);
            }
        }
    }
}
