/*
 * Shows and edits the unit price, quantity, unit of measure and commodity of one paragraph in a
 * project, switching between a read-only view panel and an edit panel. The host calls Initialize
 * first, which stores the paragraph and project IDs in hidden fields and renders view mode through
 * BindUnitPrice. Later postbacks read those hidden fields back: btnEdit_Click fills the edit form,
 * btnClose_Click returns to view mode, and LinkButton1_Click applies the typed values and raises
 * ItemUpdated. Editing is offered only while the project is below UnderApproval and the user has
 * FullControl on the unit price list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;


namespace SharedControls
{
    public partial class HeadingUnitContentPrice : BaseUserControl
    {
        /// <summary>
        /// Raised after a price edit is applied so the containing page can react; when nothing is
        /// subscribed, OnItemUpdated does nothing.
        /// </summary>
        public event OnChangeEventHandler ItemUpdated;

        protected virtual void OnItemUpdated(ChangeEventArgs e)
        {
            if (ItemUpdated != null)
            {
                ItemUpdated(this, e);
            }
        }      

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Must run before any click handler, because the handlers parse the IDs from the hidden
        /// fields written here, and Convert.ToInt32 throws on a value that was never set.
        /// </summary>
        public void Initialize(int iParagraphID, int iProjectID)
        {         
            this.hdProjectID.Value = iProjectID.ToString();
            this.ParagraphID.Value = iParagraphID.ToString();

            lblUnitPrice.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
            lblUnit.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
            lblExtPrice.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
            txtUnitPrice.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
            // Passes the current culture's currency decimal separator to the client-side key
            // filter, so typing matches what Convert.ToDecimal on the server will parse.
            txtUnitPrice.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator));
            txtUnit.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
            txtUnit.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator));
            
            // The heading shows the first paragraph detail's name in the project's base language,
            // or the paragraph's own name when it has no details.
            Paragraph oParagraph = new Paragraph(iParagraphID, "");

            oParagraph.LanguageID(Project.GetBaseLanguageID(iProjectID));

            ParagraphDetail[] oParagraphDetails = oParagraph.getParagraphDetails;

            if (oParagraphDetails.Length > 0)
                this.lblParagraphDetailName.Text = oParagraphDetails[0].Name;
            else
                this.lblParagraphDetailName.Text = oParagraph.Name;

            Project oProject = new Project(iProjectID, "");
            // From UnderApproval onward the edit button is hidden; below it, the button shows but
            // is enabled only with FullControl on UnitPriceList.
            if (Project.GetApprovalStatus(iProjectID) >= BeldeRen.ApprovalStatus.UnderApproval)
            {
                btnEdit.Visible = false;
            }
            else
            {
                btnEdit.Visible = true;
                btnEdit.Enabled = RoleManager.IsEnable(this.UserID, iProjectID, Function.UnitPriceList, Permisson.FullControl);
            }
            this.BindUnitPrice(iParagraphID, iProjectID);
        }


        /// <summary>
        /// Reloads the paragraph and renders view mode, so it is used both for the first display
        /// and for leaving the edit panel.
        /// </summary>
        private void BindUnitPrice(int iParagraphID, int iProjectID)
        {

            Paragraph oParagraph = new Paragraph(iParagraphID, "");

            this.lblUnitPrice.Text = oParagraph.UnitPrice.ToString(Project.GetCurrencyFormat(iProjectID));
            this.lblUnit.Text = oParagraph.Quantity.ToString();
            this.lblUom.Text = oParagraph.UomName;
            // Extended price is unit price times quantity, e.g. 12.50 × 4 = 50.00, formatted with
            // the project's currency format.
            decimal extPrice = oParagraph.UnitPrice * oParagraph.Quantity;
            this.lblExtPrice.Text = extPrice.ToString(Project.GetCurrencyFormat(iProjectID));

            this.PanelEdit.Visible = false;
            this.PanelView.Visible = true;
            
            
            CommodityList oCommodityList = new CommodityList();
            // With no commodities defined, the commodity label and value cells are hidden in both
            // the view and the edit panel.
            if (oCommodityList.Count == 0)
            {
                this.ViewlblCommodity.Visible = false;
                this.ViewValCommodity.Visible = false;
                this.EditlblCommodity.Visible = false;
                this.EditValCommodity.Visible = false;
            }
            else
            {
                this.ViewlblCommodity.Visible = true;
                this.ViewValCommodity.Visible = true;
                this.EditlblCommodity.Visible = true;
                this.EditValCommodity.Visible = true;
                this.lblCommodity.Text = oParagraph.ComodityName;
            }

            oParagraph.LanguageID(Project.GetBaseLanguageID(iProjectID));

            ParagraphDetail[] oParagraphDetails = oParagraph.getParagraphDetails;

            if (oParagraphDetails.Length > 0)
                this.lblParagraphDetailName.Text = oParagraphDetails[0].Name;
            else
                this.lblParagraphDetailName.Text = oParagraph.Name;
        }

        /// <summary>
        /// Fills the edit panel from the stored paragraph, with sorted commodity and UOM lists each
        /// headed by a "0" placeholder item meaning none selected.
        /// </summary>
        private void EditUnitPrice(int iParagraphID)
        {
            Paragraph oParagraph = new Paragraph(iParagraphID, "");
            Project oProject = new Project(oParagraph.ProjectID, "");

            //currency
            CurrencyList oCurrencyList = new CurrencyList();

            oCurrencyList.SortField = "Name";
            oCurrencyList.SortOrder = SortOrder.Ascending;
            oCurrencyList.Sort();

            // commodity
            CommodityList oCommodityList = new CommodityList();

            oCommodityList.SortField = "Name";
            oCommodityList.SortOrder = SortOrder.Ascending;
            oCommodityList.Sort();

            this.ddlCommodity.DataTextField = "Name";
            this.ddlCommodity.DataValueField = "ID";
            this.ddlCommodity.DataSource = oCommodityList;
            this.ddlCommodity.DataBind();
            this.ddlCommodity.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelSelectCommodity").ToString(), "0"));

            //uom
            UomList oUomList = new UomList();

            oUomList.SortField = "Name";
            oUomList.SortOrder = SortOrder.Ascending;
            oUomList.Sort();

            this.ddlUom.DataTextField = "Name";
            this.ddlUom.DataValueField = "ID";
            this.ddlUom.DataSource = oUomList;
            this.ddlUom.DataBind();
            this.ddlUom.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelSelectUOM").ToString(), "0"));

            Currency oCurrency = new Currency(oParagraph.CurrencyID, "");

            this.txtUnitPrice.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
            this.txtUnit.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
            // Fixed pattern: 1234.5 gives 1,234.50 and -3 gives -3.00 (separators from the current
            // culture), and zero gives 0.00.
            this.txtUnitPrice.Text = oParagraph.UnitPrice.ToString("#,##0.00;-#,##0.00;0.00");
            try
            {
                // Setting SelectedValue to an ID missing from the bound list throws; the empty
                // catch then leaves the placeholder selected. An ID of 0 keeps the placeholder as
                // well.
                if (oParagraph.CommodityID != 0)
                    this.ddlCommodity.SelectedValue = oParagraph.CommodityID.ToString();
            }
            catch { }
            try
            {
                if (oParagraph.UomID != 0)
                    this.ddlUom.SelectedValue = oParagraph.UomID.ToString();
            }
            catch { }
            this.txtUnit.Text = oParagraph.Quantity.ToString();
            decimal extPrice = oParagraph.UnitPrice * oParagraph.Quantity;
            this.lblExtPriceEdit.Text = extPrice.ToString(oProject.CurrencyFormat);

            oParagraph.LanguageID(Project.GetBaseLanguageID(oParagraph.ProjectID));

            ParagraphDetail[] oParagraphDetails = oParagraph.getParagraphDetails;

            // With no paragraph details the name box is hidden, and LinkButton1_Click writes no
            // detail name in that case.
            if (oParagraphDetails.Length > 0)
                this.txtDetailName.Text = oParagraphDetails[0].Name;
            else
                this.txtDetailName.Visible = false;

            this.PanelEdit.Visible = true;
            this.PanelView.Visible = false;

        }

        protected void LinkButton1_Click(object sender, System.EventArgs e)
        {
            Paragraph oParagraph = new Paragraph(Convert.ToInt32(ParagraphID.Value), "");
            // Checks the approval and permission rules again at click time, so a postback while
            // the project is under approval or without FullControl returns without changing
            // anything.
            if (Project.GetApprovalStatus(oParagraph.ProjectID) >= BeldeRen.ApprovalStatus.UnderApproval
                || !RoleManager.IsEnable(this.UserID, oParagraph.ProjectID, Function.UnitPriceList, Permisson.FullControl))
                return;

            decimal itemPrice;
            // Parsed with the current culture; empty or non-numeric text makes Convert.ToDecimal
            // throw before anything is assigned.
            itemPrice = Convert.ToDecimal(this.txtUnitPrice.Text);
            oParagraph.UnitPrice = itemPrice;
            // The placeholder item gives 0 here, so choosing none stores an ID of 0.
            oParagraph.CommodityID = Convert.ToInt32(this.ddlCommodity.SelectedValue);
            oParagraph.UomID = Convert.ToInt32(this.ddlUom.SelectedValue);
            // An empty quantity box counts as 0, which makes the extended price 0.
            oParagraph.Quantity = (this.txtUnit.Text.Length > 0) ? Convert.ToDecimal(this.txtUnit.Text) : 0;
            decimal extPrice = oParagraph.Quantity * oParagraph.UnitPrice;
            this.lblExtPriceEdit.Text = extPrice.ToString(Project.GetCurrencyFormat(oParagraph.ProjectID));

            oParagraph.LanguageID(Project.GetBaseLanguageID(oParagraph.ProjectID));

            ParagraphDetail[] oParagraphDetails = oParagraph.getParagraphDetails;

            if (oParagraphDetails.Length > 0)
                oParagraphDetails[0].Name = this.txtDetailName.Text;

            OnItemUpdated(new ChangeEventArgs());
            
        }

        /// <summary>
        /// Switches to the edit panel using the paragraph ID stored by Initialize.
        /// </summary>
        protected void btnEdit_Click(object sender, System.EventArgs e)
        {
            this.EditUnitPrice(Convert.ToInt32(ParagraphID.Value));
        }
        /// <summary>
        /// Rebuilds view mode from the stored paragraph, so values typed into the edit form are not
        /// shown.
        /// </summary>
        protected void btnClose_Click(object sender, System.EventArgs e)
        {
            this.BindUnitPrice(Convert.ToInt32(ParagraphID.Value), Convert.ToInt32(hdProjectID.Value));
        }
    }
}
