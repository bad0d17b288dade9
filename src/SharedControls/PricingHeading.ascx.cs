/*
 * Keeps the document and project IDs for a pricing heading in hidden form fields, so they post
 * back with the page. Initialize must run before anything reads them. BindVendorList takes its
 * project ID from hdProjectID rather than from a parameter, then loads and filters the project's
 * vendor units.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BeldeRen.Utils;

namespace SharedControls
{
    public class PricingHeading : BaseUserControl
    {
        protected System.Web.UI.WebControls.Panel PanelMain;
        protected System.Web.UI.WebControls.Repeater RepeaterHeadings;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdDocumentID;
        
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
        public void Initialize(int iDocumentID, int iProjectID)
        {
            
            // The IDs go into hidden inputs because their values come back with every postback,
            // unlike plain fields of the control.
            hdDocumentID.Value =iDocumentID.ToString();
            hdProjectID.Value = iProjectID.ToString();
            // The project is built from the hidden-field value just written, so for Initialize(7,
            // 12) it is project 12.
            BeldeRen.Project oProject = new BeldeRen.Project(Convert.ToInt32(hdProjectID.Value), this.UserID);
            BeldeRen.Document oDoc = new BeldeRen.Document(iDocumentID, UserID, iProjectID);
        }
        protected void Repeater1_ItemDatabound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            // Header, footer and separator rows carry no data controls, so only data rows are
            // searched for the item control.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                PricingResponseItem oPricingResponseItem = (PricingResponseItem)e.Item.FindControl("PricingResponseItem");
            }
        }
        protected void RepeaterHeadings_ItemDatabound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
        }
        private void BindVendorList()
        {
            // Relies on hdProjectID already holding a number, set by Initialize in this or an
            // earlier request; otherwise Convert.ToInt32 throws.
            BeldeRen.UnitProjectLinkList oVendorList = new BeldeRen.UnitProjectLinkList(UserID, Convert.ToInt32(hdProjectID.Value));
            oVendorList.LoadVendorUnitsByProject();
            oVendorList.FilterNoBids();
        }
    }
}
