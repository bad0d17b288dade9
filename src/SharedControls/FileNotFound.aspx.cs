/*
 * Fills the page label with a not-found message, built from the query string when the details are
 * there.
 */
namespace SharedControls
{
     using System;
     using System.Web;
     using System.Web.UI;
     using System.Web.UI.WebControls;
     using System.Web.UI.HtmlControls;
     using BeldeRen;

     /// <summary>
     /// Summary description for FileNotFound.
     /// </summary>
     public partial class FileNotFound : BasePage
     {
          protected void Page_Load(object sender, System.EventArgs e)
          {
               // The detailed message needs both Virtual and Relative; File is optional and
               // defaults to empty. Each query value is HTML-encoded before it goes into the label
               // text.
               if( (Request.QueryString["Virtual"] != null) && (Request.QueryString["Relative"] != null) )
               {
                    string FileName = "";
                    if(Request.QueryString["File"] != null)
                         FileName = Request.QueryString["File"];

                    LabelNotFound.Text = String.Format(this.GetLocalResourceObject("LabelCouldNotLocateRequestFile").ToString(), HttpUtility.HtmlEncode(Request.QueryString["Virtual"]), HttpUtility.HtmlEncode(Request.QueryString["Relative"]), HttpUtility.HtmlEncode(FileName));
               }
               else
                    LabelNotFound.Text = this.GetLocalResourceObject("LabelNotifyAdministrator").ToString();
          }
     }
}
