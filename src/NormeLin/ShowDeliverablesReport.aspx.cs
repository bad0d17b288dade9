/*
 * Shows the deliverables report for a project whose ID comes from the query string, and keeps that
 * ID in the ProjectID hidden input for postbacks. A postback through ButtonAction carries a
 * command in hdButtonAction; 'AFTERWINDOWCLOSE' re-initializes the report for the stored project.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using NormeLin.App_Data;
using BeldeRen.Utils;
using SharedControls;

namespace NormeLin
{
    public partial class ShowDeliverablesReport : NormeLin.App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Level = 3;

            HelpControl1.Initialize(false);
            this.RequireLogin();

            if (!Page.IsPostBack)
            {
                if (Request.QueryString["ProjectID"] != null)
                {
                    ProjectID.Value = Request.QueryString["ProjectID"].ToString();
                    DeliverablesReport1.Initialize(Convert.ToInt32(ProjectID.Value));
                }
            }
        }

        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string parameters = hdButtonAction.Value;
            // Only the text before the first '|' is the action. For example, 'AFTERWINDOWCLOSE|x'
            // gives 'AFTERWINDOWCLOSE', a value with no '|' is taken whole, and unknown actions do
            // nothing.
            string[] p = parameters.Split('|');
            string action = p[0];

            switch (action)
            {
                case "AFTERWINDOWCLOSE":
                    if (Convert.ToInt32(ProjectID.Value) > 0)
                    {
                        DeliverablesReport1.Initialize(Convert.ToInt32(ProjectID.Value));
                    }
                    break;
            }
        }
    }
}
