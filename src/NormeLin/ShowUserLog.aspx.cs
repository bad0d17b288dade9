/*
 * Shows a user's activity log at level 4, behind a login check. It initializes the log control on
 * first load only, and only when a UserID parameter is present.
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
    public class ShowUserLog : BasePage
    {
        protected System.Web.UI.WebControls.Label LabelUserProfileHeading;
        protected SharedControls.UserLog UserLog1;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.Level = 4;
            RequireLogin();

            if (!Page.IsPostBack)
            {
                if (Request.QueryString["UserID"] != null)
                {
                    // The logged-in user's ID goes first and the requested ID second; a
                    // non-numeric UserID throws.
                    UserLog1.Initialize(this.UserID, Convert.ToInt32(Request.QueryString["UserID"]));
                }
            }
        }
    }
}
