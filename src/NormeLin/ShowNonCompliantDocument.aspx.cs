/*
 * Shows the non-compliant table for the project and optional vendor given in the query string. It
 * reloads that table when ButtonAction_Click receives an AFTERWINDOWCLOSE action through the
 * hidden field hdButtonAction.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using NormeLin.App_Data;

namespace NormeLin
{
   public partial class ShowNonCompliantDocument : BasePage
   {
      protected void Page_Load(object sender, EventArgs e)
      {
        Level = 4;
	      RequireLogin();
         HelpControl1.Initialize(false);
         RadWindowManager1.Skin = Skin(false, false);
	      if (!this.Page.IsPostBack && Request.QueryString["projectid"] != null)
	      {
             // VendorID is optional and defaults to 0 when absent.
             int VendorID = 0;
             if (Request.QueryString["VendorID"] != null)
             {
                VendorID=Convert.ToInt32(Request.QueryString["VendorID"]);
             }  
             
	          int projectID = Convert.ToInt32(Request.QueryString["projectid"]);
	          NonCompliantTable1.Initialize(projectID,VendorID);
	      }
      }

      protected void ButtonAction_Click(object sender, EventArgs e)
      {
         
      // The hidden value has the form FUNCTION|id,id; for example, AFTERWINDOWCLOSE|3,7 gives
      // strFunction AFTERWINDOWCLOSE and RowIDs "3" and "7". A value with no | makes arrParams[1]
      // throw.
      string strBtnArgument = hdButtonAction.Value;
      string[] arrParams = strBtnArgument.Split('|');
      String RowArgument = arrParams[1];
      String[] RowIDs = RowArgument.Split(',');
      String strFunction = arrParams[0];

         switch(strFunction)
         {
            case "AFTERWINDOWCLOSE":
               {
                  // Convert.ToInt32 turns a missing VendorID into 0, the same default Page_Load
                  // uses.
                  int VendorID = Convert.ToInt32(Request.QueryString["VendorID"]);
                  int projectID = Convert.ToInt32(Request.QueryString["projectid"]);
                  NonCompliantTable1.Initialize(projectID, VendorID);
                  break;

               }

         }
      }
   }
}
