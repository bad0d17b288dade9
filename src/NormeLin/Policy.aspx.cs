/*
 * Displays a policy heading with a ContentEditor control; Page_Load only sets the Level property
 * inherited from BasePage to 1.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;
using NormeLin.App_Data;
using NormeLin.Controls;
using Telerik.Web.UI;
using BeldeRen;
using BeldeRen.Utils;
using SharedControls;
namespace NormeLin
{
    public class Policy : NormeLin.App_Data.BasePage
    {
        protected Label LabelPolicyHeading;
        protected ContentEditor ContentEditor1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Set on every request, postbacks included.
            Level = 1;
        }
    }
}
