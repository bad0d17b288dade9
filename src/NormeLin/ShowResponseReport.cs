/*
 * Shows the response report for the project whose ID arrives in the ProjectID query value, after
 * requiring a login. On the first request the ID is copied into a hidden field, so later postbacks
 * can reload the report without the query string. A ButtonAction postback reads hdButtonAction,
 * and the first '|'-separated part of its value picks the action.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BeldeRen;
using BeldeRen.BaseClasses;
using Telerik.Web.UI;
using SharedControls;
using BeldeRen.Utils;

namespace NormeLin
{
    public partial class ShowResponseReport : NormeLin.App_Data.BasePage
    {
        protected Telerik.Web.UI.RadWindowManager RadWindowManager1;
        protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;
        protected System.Web.UI.WebControls.Label LabelProjectHeading;
        protected SharedControls.ResponseReport ResponseReport1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden ProjectID;
        protected System.Web.UI.WebControls.Button ButtonAction;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
        protected Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel1;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.Level = 3;
            RequireLogin();
            if (!Page.IsPostBack)
            {
                if (Request.QueryString["ProjectID"] != null)
                {
                    ProjectID.Value = Request.QueryString["ProjectID"].ToString();
                    ResponseReport1.Initialize(Convert.ToInt32(Request.QueryString["ProjectID"]));
                }
            }
        }

        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            // Only the first part is used, and an empty value yields one empty part that matches
            // no case, so nothing happens.
            string[] arrButtonAction = hdButtonAction.Value.Split('|');
            string ActionType = arrButtonAction[0];

            switch (ActionType)
            {
                case "AFTERWINDOWCLOSE":
                     // If the page was opened without ProjectID, the hidden value is empty and
                     // Convert.ToInt32 throws here; zero or negative IDs skip the reload.
                     if (Convert.ToInt32(ProjectID.Value) > 0)
                        ResponseReport1.Initialize(Convert.ToInt32(ProjectID.Value));
                    break;
            }
        }
    }
}
