/*
 * Declares the page's heading label and content editor control; its load handler is empty, so this
 * class adds no request logic of its own.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using SharedControls;

using Telerik.Web.UI;
using Telerik.Web.UI.Calendar;
using System.Data.OleDb;
using NormeLin.Controls;

namespace NormeLin
{
    public class Policies : App_Data.BasePage
    {
        protected System.Web.UI.WebControls.Label LabelPoliciesHeading;
        protected ContentEditor ContentEditor1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
