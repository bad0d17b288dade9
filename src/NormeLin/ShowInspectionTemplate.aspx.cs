/*
 * Sets Level to 1, requires login, and initializes the inspection-type manager control only on the
 * first load. Postbacks skip that initialization.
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

using BeldeRen;

namespace NormeLin
{
    public partial class ShowInspectionTemplate : NormeLin.App_Data.BasePage
    {     
        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {
            Level = 1;
            RequireLogin();

            if (!Page.IsPostBack)
            {
                ManageInspectionType1.Initialize();
                
            }
        }
        #endregion
    }
}
