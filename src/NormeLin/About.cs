/*
 * Page whose load handler only sets the inherited Level to 1; its content comes from a
 * ContentEditor.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace NormeLin
{
    public partial class About : NormeLin.App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Level = 1;
        }
    }
}
