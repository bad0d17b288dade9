/*
 * Shows the paragraph heading editor to a logged-in user when the query string carries a positive
 * paragraph ID in pID. Only on the first request, the ID is stored in a hidden field and passed,
 * with the user's ID, to the heading settings control for the contract module.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using SharedControls;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using BeldeRen;

namespace NormeLin
{
    public partial class ParagraphDetailEditor : NormeLin.App_Data.BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected Telerik.Web.UI.RadScriptManager RadScriptManager1;
        protected SharedControls.EventManager EventManager1;
        protected System.Web.UI.WebControls.Panel PanelEditor;
        protected SharedControls.HeadingSetting HeadingSetting1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdValue;

        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();
            if (!Page.IsPostBack)
            {
                // A non-numeric pID makes Convert.ToInt32 throw, while zero or a negative value
                // leaves the panel and the control as the markup set them.
                if (Request.QueryString["pID"] != null && Convert.ToInt32(Request.QueryString["pID"]) > 0)
                {
                    this.PanelEditor.Visible = true;
                    this.hdValue.Value = Request.QueryString["pID"].ToString();

                    int paragraphID = Convert.ToInt32(Request.QueryString["pID"]);
                    HeadingSetting1.Initialize(0, 0, UserID, 0, paragraphID, false, ModuleType.Contract);
                }
            }
        }
    }
}
