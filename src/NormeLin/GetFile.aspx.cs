/*
 * Streams a stored file to a signed-in user as a download. The query string picks the source:
 * ATTACHMENTID loads an Attachment, INSPECATTACHMENTID an InspectionItem, and
 * INSPECHISTORYATTACHMENTID an InspectionItem through its three-argument constructor. The keys are
 * tested in that order, so only the first one present is used. A record with file bytes is written
 * out with its content type and a download file name. A record without bytes sends the user to the
 * site root.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;



public partial class GetFile : NormeLin.App_Data.BasePage
{
	/// <summary>
	/// Page_Load event function.
	/// </summary>
	/// <param name="sender">System object</param>
	/// <param name="e">EventArgs</param>
	protected void Page_Load(object sender, EventArgs e)
	{
        // Runs before anything touches the response, so a visitor with no session user is
        // redirected to login with this page and its query kept.
        RequireLogin();

        // The three clears drop any buffered output and headers, so the body holds only the file
        // bytes and the headers set below.
        System.Web.HttpContext.Current.Response.Clear();
        System.Web.HttpContext.Current.Response.ClearContent();
        System.Web.HttpContext.Current.Response.ClearHeaders();


      if (Request.QueryString["ATTACHMENTID"] != null)
		{
			// A non-numeric id makes Convert.ToInt32 throw FormatException before any record is
			// loaded.
			Attachment file = new Attachment(Convert.ToInt32(Request.QueryString["ATTACHMENTID"]), "");
			if (file.AttachFile != null)
			{
              byte[] fileBytes = file.AttachFile;
				System.Web.HttpContext.Current.Response.ContentType = file.ContentType;
				System.Web.HttpContext.Current.Response.OutputStream.Write(fileBytes, 0, fileBytes.Length);
				// The attachment's Name becomes the download name, where the inspection branches
				// use Path. Response.End then stops the page, so no page markup follows the bytes.
				System.Web.HttpContext.Current.Response.AddHeader("content-disposition", string.Format("attachment;filename={0}", file.Name));
				System.Web.HttpContext.Current.Response.End();
				return;
			}
		 else
			{
				Response.Redirect("~/");
			}
		}
        else if (Request.QueryString["INSPECATTACHMENTID"] != null)
        {
            InspectionItem file = new InspectionItem(Convert.ToInt32(Request.QueryString["INSPECATTACHMENTID"]), "");
            if (file.AttachFile != null)
            {
                byte[] fileBytes = file.AttachFile;
                System.Web.HttpContext.Current.Response.ContentType = file.ContentType;
                System.Web.HttpContext.Current.Response.OutputStream.Write(fileBytes, 0, fileBytes.Length);
                System.Web.HttpContext.Current.Response.AddHeader("content-disposition", string.Format("attachment;filename={0}", file.Path));
                System.Web.HttpContext.Current.Response.End();
                return;
            }
            else
            {
                Response.Redirect("~/");
            }
        }
        else if (Request.QueryString["INSPECHISTORYATTACHMENTID"] != null)
        {
            InspectionItem file = new InspectionItem(Convert.ToInt32(Request.QueryString["INSPECHISTORYATTACHMENTID"]), "",true);
            if (file.AttachFile != null)
            {
                byte[] fileBytes = file.AttachFile;
                System.Web.HttpContext.Current.Response.ContentType = file.ContentType;
                System.Web.HttpContext.Current.Response.OutputStream.Write(fileBytes, 0, fileBytes.Length);
                System.Web.HttpContext.Current.Response.AddHeader("content-disposition", string.Format("attachment;filename={0}", file.Path));
                System.Web.HttpContext.Current.Response.End();
                return;
            }
            else
            {
                Response.Redirect("~/");
            }
        }
	}
}
