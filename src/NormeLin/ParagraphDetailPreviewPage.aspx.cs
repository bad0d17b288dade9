/*
 * Shows a preview of one paragraph by handing the ID from the pID query value to the embedded
 * preview control.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NormeLin
{
    public partial class ParagraphDetailPreviewPage : System.Web.UI.Page
    {
        #region Page's Events

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["pID"] != null)
            {
                // Only positive IDs reach the control; zero or negative values leave it
                // uninitialised.
                if (Convert.ToInt32(Request.QueryString["pID"]) > 0)
                {
                    ParagraphDetailPreview1.initialize(Convert.ToInt32(Request.QueryString["pID"]));
                }    
            }
        }

        #endregion
    }
}
