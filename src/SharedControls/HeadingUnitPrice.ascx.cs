/*
 * Shows a heading's pricing fields (a priced flag, unit price, currency, unit of measure and
 * quantity) and copies the edited values back onto a Heading object. Initialize fills both
 * dropdowns from sorted lists, then loads the heading's current values, so it must run before the
 * save handler can use the heading ID. That ID is kept in the hidden HeadingID field between
 * postbacks. The priced checkbox decides whether the four quotation fields are enabled.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using BeldeRen;

namespace SharedControls
{
    public class HeadingUnitPrice : BaseUserControl
    {
        protected System.Web.UI.WebControls.Panel PanelMain;
        protected System.Web.UI.WebControls.CheckBox ckIsPriced;
        protected System.Web.UI.WebControls.Label Label8;
        protected System.Web.UI.WebControls.DropDownList ddlIntUom;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.TextBox txtUnitPrice;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox txtUnit;
        protected System.Web.UI.WebControls.Label Label7;
        protected System.Web.UI.WebControls.DropDownList ddlCurrency;
        protected System.Web.UI.WebControls.LinkButton btnSaveChange;
        /// <summary>
        /// Holds the heading ID as text, which the save handler converts back to an int; if it is
        /// still empty, Convert.ToInt32 throws a FormatException.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden HeadingID;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public void Initialize(int iHeadingID)
        {
            this.HeadingID.Value = iHeadingID.ToString();
            Heading oHeading = new Heading(iHeadingID, "");
            Project oProject = new Project(oHeading.ProjectID, "");

            CurrencyList oCurrencyList = new CurrencyList();
            oCurrencyList.SortField = "Name";
            oCurrencyList.SortOrder = SortOrder.Ascending;
            oCurrencyList.Sort();
            ddlCurrency.DataTextField = "Name";
            ddlCurrency.DataValueField = "ID";
            ddlCurrency.DataSource = oCurrencyList;
            ddlCurrency.DataBind();
            // A placeholder with value "0" goes at index 0, and the save handler treats "0" as no
            // choice.
            ddlCurrency.Items.Insert(0, new System.Web.UI.WebControls.ListItem(GetLocalResourceObject("LabelPleaseSelectCurrency").ToString(), "0"));

            UomList oUomList = new UomList();
            oUomList.SortField = "Name";
            oUomList.SortOrder = SortOrder.Ascending;
            oUomList.Sort();
            ddlIntUom.DataTextField = "Name";
            ddlIntUom.DataValueField = "ID";
            ddlIntUom.DataSource = oUomList;
            ddlIntUom.DataBind();
            ddlIntUom.Items.Insert(0, new System.Web.UI.WebControls.ListItem(GetLocalResourceObject("LabelSelectUOM").ToString(), "0"));

            Currency oCurrency = new Currency(oHeading.CurrencyID, "");

            txtUnitPrice.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
            // Hands the culture's currency decimal separator to the client-side vNumbers check, so
            // key filtering matches how Convert.ToDecimal reads the text on the server.
            txtUnitPrice.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));

            txtUnit.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
            txtUnit.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));

            if (oHeading.isPricedItem)
            {
                ckIsPriced.Checked = true;
                EnableQoutationFields(true);
                // Pattern sections are positive;negative;zero, so 1234.5 shows as 1,234.50 (with
                // the culture's separators), -3 as -3.00 and 0 as 0.00.
                txtUnitPrice.Text = oHeading.UnitPrice.ToString("#,##0.00;-#,##0.00;0.00");
                // Setting SelectedValue to an ID missing from the list throws; the empty catch
                // keeps the placeholder selected instead.
                try
                {
                    if (oHeading.CurrencyID != 0)
                    {
                        ddlCurrency.SelectedValue = oHeading.CurrencyID.ToString();
                    }
                }
                catch { }

                try
                {
                    if (oHeading.UomID != 0)
                    {
                        ddlIntUom.SelectedValue = oHeading.UomID.ToString();
                    }
                }
                catch { }
                
                txtUnit.Text = oHeading.Quantity.ToString();
            }
            else
            {
                ckIsPriced.Checked = false;
                EnableQoutationFields(false);
                // Unpriced headings show zeros, and the dropdowns stay on their placeholders.
                txtUnitPrice.Text = "0.00";
                txtUnit.Text = "0";
            }
        }

        private void EnableQoutationFields(bool bEnable)
        {
            ddlCurrency.Enabled = bEnable;
            ddlIntUom.Enabled = bEnable;
            txtUnitPrice.Enabled = bEnable;
            txtUnit.Enabled = bEnable;
        }

        /// <summary>
        /// Reloads the heading by the stored ID and copies the form values onto it. Text that does
        /// not parse for the current culture makes the Convert calls throw.
        /// </summary>
        protected void btnSaveChange_Click(object sender, EventArgs e)
        {
            Heading oHeading = new Heading(Convert.ToInt32(HeadingID.Value), "");

            oHeading.UnitPrice = Convert.ToDecimal(txtUnitPrice.Text);
            // A placeholder selection leaves the heading's existing CurrencyID unchanged rather
            // than setting it to 0; the same holds for UomID below.
            if (Convert.ToInt32(ddlCurrency.SelectedValue) != 0)
            {
                oHeading.CurrencyID = Convert.ToInt32(ddlCurrency.SelectedValue);
            }

            if (Convert.ToInt32(ddlIntUom.SelectedValue) != 0)
            {
                oHeading.UomID = Convert.ToInt32(ddlIntUom.SelectedValue);
            }

            oHeading.isPricedItem = ckIsPriced.Checked;
            // Quantity is parsed as an int, so "2.5" throws even though the key filter lets a
            // decimal separator through.
            oHeading.Quantity = Convert.ToInt32(txtUnit.Text);

            // Single quotes in the localized text are escaped so they cannot end the JavaScript
            // string literal early.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "done", string.Format("alert('{0}')", GetLocalResourceObject("LabelDataSaved").ToString().Replace("'", "\\'")), true);
        }

        protected void ckIsPriced_CheckedChanged(object sender, EventArgs e)
        {
            // Enables or disables the fields but leaves their values as they are.
            EnableQoutationFields(ckIsPriced.Checked);
        }
    }
}
