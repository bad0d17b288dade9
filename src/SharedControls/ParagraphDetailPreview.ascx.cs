/*
 * Renders one paragraph detail read-only, showing its formatted HTML in a label and its
 * attachments in a repeater. Nothing loads on Page_Load, so the host must call initialize with the
 * detail ID.
 */
using System;
using BeldeRen;
using Telerik.Web.UI;
using System.Web.UI.WebControls;

namespace SharedControls
{
	public class ParagraphDetailPreview : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Repeater rptAttachments;
		protected System.Web.UI.WebControls.Label lblClauseContens;

		protected void Page_Load(object sender, System.EventArgs e)
		{

		}

        public void initialize(int iParagraphID)
        {
            BeldeRen.ParagraphDetail oParagraphDetail = new ParagraphDetail(iParagraphID, "");
            lblClauseContens.Text = oParagraphDetail.DetailHtmlFormatted;

           

            // The repeater binds whatever collection the detail exposes as Attachments.
            rptAttachments.DataSource = oParagraphDetail.Attachments;
            rptAttachments.DataBind();
        }

        protected void rptAttachments_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
        }
	}
}
