/*
 * On first load, this page shows the login control to anonymous users. For a logged-in user, it
 * instead emits a startup script that raises the client-side OnLogin event with that user's
 * numeric ID.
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
    public class Login : BasePage
    {
        protected SharedControls.Login Login1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                this.Level = 1;
                if (UserID == 0)
                    Login1.Initialize();
                else
                    this.ClientScript.RegisterStartupScript(this.GetType(), "OnLogin", "<script>EventManager.RaiseEvent('OnLogin',['" + UserID.ToString() + "']);</script>");
            }
        }
    }
}
