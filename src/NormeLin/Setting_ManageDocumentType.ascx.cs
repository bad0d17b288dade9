/*
 * Hosts the document type manager. Level 1 and the login check run on every request. On first load
 * only, the manager is initialized and the help control is initialized with false.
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
    public class ShowManageDocumentType : BasePage
    {
        protected System.Web.UI.WebControls.Label LabelSettingsHeading;
        protected SharedControls.HelpControl HelpControl1;
        protected SharedControls.ManageDocumentType ManageDocumentType1;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.Level = 1;
            RequireLogin();

            if (!Page.IsPostBack)
            {
                ManageDocumentType1.Initialize();
                HelpControl1.Initialize(false);
            }
        }
    }
}
