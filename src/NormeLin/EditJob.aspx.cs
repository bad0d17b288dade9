/*
 * Code-behind for the job editing page: it demands a login, then on first load passes the numeric
 * JobID query value to the job properties control and takes the page level from the query string.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using NormeLin.App_Data;
using BeldeRen;
using SharedControls;

namespace NormeLin
{
    public partial class EditJob : NormeLin.App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();

            if (!Page.IsPostBack)
            {
                if (Request.QueryString["JobID"] != null)
                    JobProperties1.Initial(int.Parse(Request.QueryString["JobID"].ToString()));

                // Level defaults to 1 when the key is absent; a non-numeric value makes int.Parse
                // throw.
                if (Request.QueryString["Level"] != null)
                    Level = int.Parse(Request.QueryString["Level"].ToString());
                else
                    Level = 1;
            }    
        }
    }
}
