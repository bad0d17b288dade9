/*
 * Previews one paragraph's details for a logged-in user by passing the pID query value to the
 * ParagraphDetailPreview1 control.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NormeLin
{
    public partial class ParagraphDetailPreviewPage : App_Data.BasePage
    {
        #region Page's Events

        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();
            if (Request.QueryString["pID"] != null)
            {
                // Only positive IDs initialize the control; a non-numeric pID throws a
                // FormatException.
                if (Convert.ToInt32(Request.QueryString["pID"]) > 0)
                {
                    ParagraphDetailPreview1.initialize(Convert.ToInt32(Request.QueryString["pID"]));
                }    
            }
        }

        #endregion
    }
}
