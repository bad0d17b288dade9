/*
 * Requires login, sets Level to 3 and skins the window manager on every request. On first load
 * only, it initializes the attachments list for the project named in the ProjectID query string.
 * Without that parameter the list is left uninitialized, and a non-numeric value makes
 * Convert.ToInt32 throw.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;

using Telerik.Web.UI;  //Telerik
using System.Data.SqlClient;
using System.Data.SqlTypes;
using SharedControls;

using NormeLin.App_Data;

namespace NormeLin
{
    public partial class ShowAttachmentsList : NormeLin.App_Data.BasePage
    {
        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {
            Level = 3;
            RequireLogin();

            RadWindowManager1.Skin = Skin(false, false);

            if (Page.IsPostBack == false)
            {
                if (Request.QueryString["ProjectID"] != null)
                {
                    AttachmentsList1.Initialize(Convert.ToInt32(Request.QueryString["ProjectID"]));
                }
            }
        }
        #endregion
    }
}
