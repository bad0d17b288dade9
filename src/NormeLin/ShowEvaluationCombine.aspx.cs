/*
 * Shows an evaluation report for a project. The page title comes from the ReportType query value,
 * and EvaluationReport1 is initialized on the first load when ProjectID is present.
 */
using System;
using BeldeRen;
using SharedControls;

namespace NormeLin
{
    /// <summary>
    /// Summary description for ShowEvaluationCombine.
    /// </summary>
    public partial class ShowEvaluationCombine : App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Level = 4;

            // verify if this a valid login. If not kick him out.
            RequireLogin();

            if (Request.QueryString["ReportType"] != null)
            {
                // A ReportType outside the four handled values leaves the title unchanged.
                switch ((EvaluationReportType)Convert.ToInt32(Request.QueryString["ReportType"]))
                {
                    case EvaluationReportType.PricingCompare: this.Page.Title = GetStringFromResource("PricingCompare"); break;
                    case EvaluationReportType.TechnicalResponse: this.Page.Title = GetStringFromResource("TechnicalResponse"); break;
                    case EvaluationReportType.CombinedTechnical: this.Page.Title = GetStringFromResource("CombinedTechnical"); break;
                    case EvaluationReportType.NonCompliant: this.Page.Title = GetStringFromResource("NonCompliant"); break;
                }
            }

            this.RadWindowManager1.Skin = base.Skin(false, false);
            if (!Page.IsPostBack)
            {
                // Get ProjectID passed from previous page
                if (Request.QueryString["ProjectID"] != null)
                {
                    int iProjectID = Convert.ToInt32(Request.QueryString["ProjectID"]);
                    // A missing ReportType becomes 0 here, because Convert.ToInt32 returns 0 for a
                    // null string, and 0 is then passed on as the report type.
                    EvaluationReport1.Initialize(iProjectID, (EvaluationReportType)Convert.ToInt32(Request.QueryString["ReportType"]));
                }
            }
        }
    }
}
