/*
 * Displays one stored response in the shared submission editor in ViewReport mode, taking the
 * response ID from the query string and the vendor ID from session.
 */
using System;
using System.Web;
using NormeLin.Controls;
using BeldeRen;
using Telerik.Web.UI;

namespace NormeLin
{
    public partial class ShowSubmissionEditor : App_Data.BasePage
    {
        #region Page's Events

        /// <summary>
        /// Handles the Page Load event.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a ResponseID the main panel is hidden and no login is required.
            if (Request.QueryString["ResponseID"] != null)
            {
                RequireLogin();
				if (!Page.IsPostBack)
				{
					Response l_objResponse = new Response(Convert.ToInt32(Request.QueryString["ResponseID"]), UserID);
					// A missing SelectedVendorID session value converts to 0.
					SubmissionEditor1.Initialize(l_objResponse, WorkingMode.ViewReport, Convert.ToInt32(Session["SelectedVendorID"]), false);
				}
            }
            else
            {
                PanelMain.Visible = false;
            }
        }
        #endregion

    }
}
