/*
 * Code-behind for a user control whose load handler does nothing, so no server-side logic runs
 * here.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SharedControls
{
    public partial class NonComplianceComparison : System.Web.UI.UserControl
    {

        #region event handlers

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        #endregion
    }
}
