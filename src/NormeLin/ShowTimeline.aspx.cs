/*
 * Shows one project's timeline at level 3 after a login check. The help control is initialized on
 * every request, postbacks included. The timeline control is initialized only on first load.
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

namespace NormeLin
{
    public class ShowTimeline : BasePage
    {
        protected System.Web.UI.WebControls.Label LabelTimeLineHeading;
        protected SharedControls.HelpControl HelpControl1;
        protected SharedControls.ProjectTimeLine ProjectTimeLine1;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.Level = 3;

            RequireLogin();
            HelpControl1.Initialize(false);
            if (!Page.IsPostBack)
            {
                // Without a ProjectID parameter the timeline is never initialized; a non-numeric
                // value makes Convert.ToInt32 throw.
                if (Request.QueryString["ProjectID"] != null)
                {
                    ProjectTimeLine1.Initialize(Convert.ToInt32(Request.QueryString["ProjectID"]));
                }
            }
        }
    }
}
