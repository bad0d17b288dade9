/*
 * Hosts the cost database item manager. It enforces login and sets level 1 on every request. It
 * initializes the manager control only on first load, so postbacks do not reset it.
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
    public class ShowManageCostDBItems : BasePage
    {
        protected System.Web.UI.WebControls.Label LabelPageHeading;
        protected SharedControls.ManageCostDBItems ManageCostDBItems1;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.RequireLogin(); this.Level = 1;

            if (!Page.IsPostBack)
            {
                ManageCostDBItems1.Initialize();
            }
        }
    }
}
