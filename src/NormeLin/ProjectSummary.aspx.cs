/*
 * Shows a summary for the project status code passed as PStatus: vendor users see a vendor
 * summary, everyone else sees a chart, and both get a print link. Nothing is set up unless PStatus
 * is present, and only on the first load. GetProjectStatus turns the code into the localized
 * caption handed to the print script.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SharedControls;
using BeldeRen;
using Telerik.Web.UI;

namespace NormeLin
{
    public partial class ProjectSummary : App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Level = 2;
            RequireLogin();  
            // Without PStatus, the panels keep their markup defaults and the print link gets no
            // click handler.
            if (Request.QueryString["PStatus"]!=null && !this.Page.IsPostBack)
            {
                Image2.ImageUrl = String.Format("~/App_Themes/{0}/img/printer.gif", Page.Theme);
                Initialize();
            }
        }

        private void Initialize()
        {
            User _user = new User(UserID, "");
            // The onclick returns the result of printreport, so that client function decides
            // whether the link's own navigation goes ahead.
            HlPrint.Attributes.Add("onclick", String.Format("return printreport('{0}');", GetProjectStatus(Request.QueryString["PStatus"]) ));
            if (_user.isVendor)
            {
                PnlVendor.Visible = true;
                PnlInternal.Visible = false;
                ProjectVendorSummary1.Initialize();
            }
            else
            {
                PnlInternal.Visible = true;
                PnlVendor.Visible = false;
                ProjectsSummaryChart1.Initialize(Request.QueryString["PStatus"]);
            }
        }
        /// <summary>
        /// Codes are matched case-sensitively. AVAILABLE and UNDERCONSTRUCTION share the template
        /// caption. Any other code, or null, returns an empty string.
        /// </summary>
        public string GetProjectStatus(string status)
        {
            string StatusCaption = string.Empty;
            switch (status)
            {
                case "PREPARATION":
                    StatusCaption = GetLocalResourceObject("LabelPreparation").ToString();
                    break;
                case "PUBLISHED":
                    StatusCaption = GetLocalResourceObject("LabelPublished").ToString();
                    break;
                case "NEGOTIATION":
                    StatusCaption = GetLocalResourceObject("LabelNegotiation").ToString();
                    break;
                case "AWARDED":
                    StatusCaption = GetLocalResourceObject("LabelAwarded").ToString();
                    break;
                case "COMPLETED":
                    StatusCaption = GetLocalResourceObject("LabelCompleted").ToString();
                    break;
                case "AVAILABLE":
                case "UNDERCONSTRUCTION":
                    StatusCaption = GetLocalResourceObject("LabelTemplate").ToString();
                    break;
                case "ALL":
                    StatusCaption = GetLocalResourceObject("LabelAll").ToString();
                    break;
                
            }
            return StatusCaption;
        }
    }
}
