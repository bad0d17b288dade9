/*
 * Shows one paragraph's detail text in a language the user picks, together with that detail's
 * attachments. Initialize loads the paragraph, fills the language drop-down with its details
 * sorted by LanguageID and displays the first one. Picking another language reloads that detail by
 * ID and swaps its HTML and attachments into view. The hidden ProjectID field carries the
 * paragraph's project ID into the page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace SharedControls
{
	public partial  class LinkedProcedureDetail : BaseUserControl
	{

		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
        public void Initialize(int iParagraphID)
        {
            this.BindLanguage(iParagraphID);
        }

        private void BindLanguage(int iParagraphID)
        {
            BeldeRen.Paragraph oParagraph = new BeldeRen.Paragraph(iParagraphID, this.UserID);
            ProjectID.Value = oParagraph.ProjectID.ToString();

            oParagraph.ParagraphDetails.SortOrder =BeldeRen.SortOrder.Ascending;
       
            oParagraph.ParagraphDetails.SortField = "LanguageID";
            // Sorting before binding makes item 0 the lowest LanguageID, which the default
            // selection below relies on.
            oParagraph.ParagraphDetails.Sort();

                    this.ddlLanguage.DataSource = oParagraph.ParagraphDetails;
                    this.ddlLanguage.DataTextField = "LanguageName";
                    this.ddlLanguage.DataValueField = "ID";
                    this.ddlLanguage.DataBind();

            if (oParagraph.ParagraphDetails.Count > 0)
            {
                this.ddlLanguage.SelectedIndex = 0;
                // The drop-down value is the detail ID, so the first detail is reloaded by that
                // ID.
                BeldeRen.ParagraphDetail oSelectedDefaultLang = new BeldeRen.ParagraphDetail(Convert.ToInt32(ddlLanguage.SelectedValue), "");
                this.BindAttachment(oSelectedDefaultLang.ID);
                this.lblDetail.Text = oSelectedDefaultLang.DetailHtmlFormatted;
            }
            else
            {
                // With no details, a message item stands in for the languages, and no text or
                // attachments are bound.
                this.ddlLanguage.Items.Insert(0, GetLocalResourceObject("LabelMsg.SelectProcedure").ToString());
               
            }
        }

        private void BindAttachment(int iParagraphDetail)
        {
            BeldeRen.ParagraphDetail oParagraphDetail = new BeldeRen.ParagraphDetail(iParagraphDetail, "");
            // The attachments panel is shown only when the detail has at least one attachment.
            if (oParagraphDetail.Attachments.Count > 0)
            {
                this.PanelAttachments.Visible = true;
                this.dgHyperlinks.DataSource = oParagraphDetail.Attachments;
                this.dgHyperlinks.DataBind();
            }
            else
            {
                this.PanelAttachments.Visible = false;
            }
        }

        protected void ddlLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected value is a ParagraphDetail ID, bound from the "ID" field in
            // BindLanguage.
            BeldeRen.ParagraphDetail oParagraphDetail = new BeldeRen.ParagraphDetail(Convert.ToInt32(ddlLanguage.SelectedValue), "");
            this.lblDetail.Text = oParagraphDetail.DetailHtmlFormatted;
            this.BindAttachment(oParagraphDetail.ID);
        }
    }
}
