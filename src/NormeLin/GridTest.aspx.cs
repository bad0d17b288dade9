/*
 * Shows a list of users in a Telerik RadGrid after login; the first-load DataBind call makes the
 * grid request its rows through the NeedDataSource handler.
 */
using System;
using NormeLin.App_Data;
using Telerik.Web.UI;
using BeldeRen;

namespace NormeLin
{
    public partial class GridTest : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();
            if (!Page.IsPostBack)
            {
                Level = 1;
                RadGrid1.DataBind();
            }
        }

        /// <summary>
        /// Builds a new Users list each time the grid asks for data, so nothing is kept between
        /// requests.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            Users _usersList = new Users(1, false, true);
            RadGrid1.DataSource = _usersList;
        }
    }
}
