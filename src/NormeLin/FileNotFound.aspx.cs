/*
 * Builds the not-found message. When both the Virtual and Relative query values are present, it
 * fills a localized template with them and an optional File value. Otherwise it shows a localized
 * contact-the-administrator text.
 */
using System;
using System.Web;

namespace NormeLin
{

	public class FileNotFound : NormeLin.App_Data.BasePage
	{
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label LabelNotFound;
		
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (Request.QueryString["Virtual"] != null && Request.QueryString["Relative"] != null)
			{
				string file = "";
				if (Request.QueryString["File"] != null)
				{
					file = Request.QueryString["File"];
				}
				// Placeholders {0}, {1} and {2} take Virtual, Relative and File, each HTML-encoded
				// so the query text is shown literally; a missing File fills {2} with an empty
				// string.
				LabelNotFound.Text = string.Format(GetLocalResourceObject("LabelCouldNotLocate").ToString(),HttpUtility.HtmlEncode(Request.QueryString["Virtual"]),HttpUtility.HtmlEncode(Request.QueryString["Relative"]),HttpUtility.HtmlEncode(file));
				return;
			}
			LabelNotFound.Text = GetLocalResourceObject("LabelContactAdmin").ToString();
		}
	}
}
