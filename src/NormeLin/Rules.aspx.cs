/*
 * Sets the page level to 1 on every request and nothing more; the rest of the page comes from its
 * markup and controls.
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
    public class Rules : BasePage
    {
        protected System.Web.UI.WebControls.Label LabelRulesHeading;
        protected NormeLin.Controls.ContentEditor ContentEditor1;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.Level = 1;
        }
    }
}
