/*
 * Serves the stored attachment of an inspection item, either the current record or a history
 * record, chosen by the Type and ID query values after a login check. Page_Load reads the query,
 * loads the item and hands its bytes, content type and path to ShowContent. ShowContent decides
 * from the path's ending whether the bytes are an image. Images are re-encoded as JPEG, optionally
 * scaled to fit a requested box, and other files are written as a download. ShowContent ends the
 * response in every case.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;
using BeldeRen;

namespace NormeLin
{
    /// <summary>
    /// InspectionItemAttachViewer
    /// </summary>
    public class ShowAttachment : App_Data.BasePage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();

            // Both Type and ID must be present, and any Type other than the two cases below
            // matches nothing, so no content is sent.
            if (Request.QueryString["Type"] != null && Request.QueryString["ID"] != null)
            {
                // A non-numeric ID throws here, outside ShowContent's catch.
                int ID = Convert.ToInt32(Request.QueryString["ID"]);

                int iWidth = 0;
                int iHeight = 0;
                // Width and Height count only as a pair, and a zero in either means the image is
                // not scaled.
                if (Request.QueryString["Width"] != null && Request.QueryString["Height"] != null)
                {
                    iWidth = Convert.ToInt32(Request.QueryString["Width"]);
                    iHeight = Convert.ToInt32(Request.QueryString["Height"]);
                }

                string TYPE = Request.QueryString["Type"];
                switch (TYPE)
                {

                    case "INSPECTION_ITEM":
                        {
                            InspectionItem item = new InspectionItem(ID, string.Empty);
                            ShowContent(item.AttachFile, item.ContentType, iWidth, iHeight, item.Path);
                            break;
                        }
                    case "INSPECTION_ITEM_HISTORY":
                        {
                            InspectionItem item = new InspectionItem(ID, string.Empty, true);
                            ShowContent(item.AttachFile, item.ContentType, iWidth, iHeight, item.Path);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Determines whether the string ends with image formatted extension.
        /// </summary>
        /// <param name="strPath">The string path.</param>
        /// <returns>
        /// 	<c>true</c> if the specified string path is an image; otherwise, <c>false</c>.
        /// </returns>
        private bool isImage(string strPath)
        {
            // Only the trailing letters are checked, with no dot required, so "scan.PNG" and
            // "mypng" both count as images.
            strPath = strPath.ToLower();
            if (strPath.EndsWith("jpg")) return true;
            if (strPath.EndsWith("jpeg")) return true;
            if (strPath.EndsWith("gif")) return true;
            if (strPath.EndsWith("png")) return true;
            if (strPath.EndsWith("bmp")) return true;
            return false;
        }

        /// <summary>
        /// Shows the content.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="strContentType">Type of the string content.</param>
        /// <param name="iWidth">Width of image to display</param>
        /// <param name="iHeight">Height of image to display</param>
        /// <param name="strFileName">File name to display</param>
        private void ShowContent(byte[] content, string strContentType, int iWidth, int iHeight, string strFileName)
        {
            try
            {
                if (isImage(strFileName))
                {
                    System.Web.HttpContext.Current.Response.ContentType = strContentType;
                    System.IO.MemoryStream imgStream = new System.IO.MemoryStream(content);
                    System.Drawing.Image originalImage = System.Drawing.Image.FromStream(imgStream);

                    // Resizing needs both sizes non-zero, and the larger side of the original
                    // keeps its requested size.
                    if (iWidth != 0 && iHeight != 0)
                    {

                        if (originalImage.Width > originalImage.Height)
                        {
                            // For a landscape image the width stays and the height follows the
                            // ratio, so 800x600 with a requested 200x200 gives 600/800*200 = 150,
                            // or 200x150. A square original keeps both requested values unchanged.
                            iHeight = (int)((Convert.ToDecimal(originalImage.Height) / Convert.ToDecimal(originalImage.Width)) * iWidth);
                        }
                        else if (originalImage.Width < originalImage.Height)
                        {
                            iWidth = (int)((Convert.ToDecimal(originalImage.Width) / Convert.ToDecimal(originalImage.Height)) * iHeight);
                        }

                        System.Drawing.Image newImage = originalImage.GetThumbnailImage(iWidth, iHeight, null, IntPtr.Zero);
                        // The output is encoded as JPEG whatever the stored format was.
                        newImage.Save(System.Web.HttpContext.Current.Response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    else
                    {
                        originalImage.Save(System.Web.HttpContext.Current.Response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                }
                else
                {
                    byte[] result = content;
                    System.Web.HttpContext.Current.Response.ContentType = strContentType;

                    System.Web.HttpContext.Current.Response.OutputStream.Write(result, 0, result.Length);
                    // The item's path is used as the suggested download file name.
                    System.Web.HttpContext.Current.Response.AddHeader("content-disposition", string.Format("attachment;filename={0}", strFileName));
                }
            }
            catch (Exception ex)
            {
                // Failures are only written to the trace, and the response is still ended below.
                System.Web.HttpContext.Current.Trace.Write(ex.Message.ToString());
            }
            // Ending here stops the rest of the page from being rendered, so nothing is appended
            // after the file bytes.
            System.Web.HttpContext.Current.Response.End();
        }
    }
}
