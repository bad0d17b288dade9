/*
 * Sends a stored attachment as a download after RequireLogin runs. The ATTACHMENTID query value
 * picks an Attachment, and its bytes, content type and name fill a cleared response that is then
 * ended. If it has no file data, the user is redirected to the site root.
 */
namespace SharedControls
{
    using System;
    using BeldeRen;
    
    
    public class GetFile : BasePage
    {
        
        /// <summary>
        /// Form control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            this.RequireLogin();
            // Clearing drops anything already buffered, so the response body holds only the file
            // bytes.
            System.Web.HttpContext.Current.Response.Clear();
            System.Web.HttpContext.Current.Response.ClearContent();
            System.Web.HttpContext.Current.Response.ClearHeaders();
            if ((this.Request.QueryString["ATTACHMENTID"] != null))
            {
                // A non-numeric ATTACHMENTID makes Convert.ToInt32 throw FormatException before
                // any lookup.
                Attachment attachment = new Attachment(Convert.ToInt32(this.Request.QueryString["ATTACHMENTID"]), "");
                if ((attachment.AttachFile != null))
                {
                    byte[] fileContent = attachment.AttachFile;
                    System.Web.HttpContext.Current.Response.ContentType = attachment.ContentType;
                    System.Web.HttpContext.Current.Response.OutputStream.Write(fileContent, 0, fileContent.Length);
                    System.Web.HttpContext.Current.Response.AddHeader("content-disposition", string.Format("attachment;filename={0}", attachment.Name));
                    // Ending here stops further page processing, so no page markup is appended
                    // after the file.
                    System.Web.HttpContext.Current.Response.End();
                }
                else
                {
                    this.Response.Redirect("~/");
                }
            }
        }
    }
}
