/*
 * Calls RequireLogin and sets the page Level to 1 on every request; the page has no other
 * server-side logic.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using NormeLin.App_Data;

namespace NormeLin
{
   public partial class ShowCostDBOverview : BasePage
   {
      protected void Page_Load(object sender, EventArgs e)
      {
        RequireLogin();
        this.Level = 1;
      }
   }
}
