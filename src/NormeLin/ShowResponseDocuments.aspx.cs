/*
 * Shows a project's response documents to a logged-in user. On first load the ProjectID query
 * value is stored in a hidden field and passed to the documents control. When the client posts
 * AFTERWINDOWCLOSE in the hidden action field, the control is reloaded from that stored ID, but
 * only if the ID is positive.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using BeldeRen;
using NormeLin.App_Data;

namespace NormeLin
{
    public partial class ShowResponseDocuments : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Level = 3;

            RequireLogin();

            if (!Page.IsPostBack)
            {
                if (Request.QueryString["ProjectID"] != null)
                {
                    ProjectID.Value = Request.QueryString["ProjectID"].ToString();
                    ResponseDocuments1.Initialize(Convert.ToInt32(ProjectID.Value));
                }
            }
        }
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string value = hdButtonAction.Value;
            string[] arrAction = value.Split('|');
            string action = arrAction[0];

            switch (action)
            {
                case "AFTERWINDOWCLOSE":
                    if (Convert.ToInt32(ProjectID.Value) > 0)
                        ResponseDocuments1.Initialize(Convert.ToInt32(ProjectID.Value));
                    break;
            }

        }
    }
}
