/*
 * Shows the score detail of one response, chosen by the ResponseID query value, to a logged-in
 * user.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using BeldeRen;

namespace NormeLin
{
    public partial class ShowPageScoreItem : App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();
            // Absent, zero or negative IDs leave the control uninitialized; a non-numeric value
            // throws FormatException.
            if (Request.QueryString["ResponseID"] != null &&
                Convert.ToInt32(Request.QueryString["ResponseID"]) > 0)
            {
                ResponseScoreDetail1.Initialize(Convert.ToInt32(Request.QueryString["ResponseID"]));
            }
        }
    }
}
