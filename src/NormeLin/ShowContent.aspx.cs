/*
 * On first load, after requiring login, reads ProjectID, HeadingID and an optional
 * SelectedVendorID from the query string, shows the heading's name and hands the IDs to the shared
 * heading editor.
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
    public partial class ShowContent : App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();
            // Setup runs only on the first request, so postbacks do not reinitialize the editor.
            if (!IsPostBack)
            {
                if (Request.QueryString["ProjectID"] != null && Request.QueryString["HeadingID"] != null)
                {
                    // A missing SelectedVendorID becomes 0, so "?ProjectID=3&HeadingID=7" gives
                    // VendorID 0.
                    int VendorID = (Request.QueryString["SelectedVendorID"] == null) ? 0 : Convert.ToInt32(Request.QueryString["SelectedVendorID"]);
                    int HeadingID = Convert.ToInt32(Request.QueryString["HeadingID"]);
                    int ProjectID = Convert.ToInt32(Request.QueryString["ProjectID"]);

                    BeldeRen.Heading h = new BeldeRen.Heading(HeadingID, UserID);
                    lblHeadingName.Text = h.Name;

                    HeadingEditor1.Initialize(HeadingID, ProjectID, VendorID, false, true, BeldeRen.ModuleType.NormeLin);
                }
            }
        }
    }
}
