/*
 * Shows the priced responses of one vendor unit for one project heading as repeater rows.
 * Initialize stores the project, heading and vendor unit IDs in hidden fields and binds the
 * repeater to a Responses list. For each bound row, rptPricingItem_ItemDataBound reads the project
 * ID back from its hidden field, formats unit price, units and line total in the project's
 * currency, and marks accepted responses.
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
    public partial class PricingResponseItem : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Preload is passed straight through to Responses together with the current user ID.
        /// </summary>
        public void Initialize(int iProjectID, int iHeadingID, int iVendorUnitID, bool Preload)
        {
            this.hdProjectID.Value = iProjectID.ToString();
            this.hdHeadingID.Value = iHeadingID.ToString();
            this.hdVendorUnitID.Value = iVendorUnitID.ToString();
            BusinessUnit bu = new BusinessUnit(iVendorUnitID);
            Responses resps = new Responses(Convert.ToInt32(this.hdProjectID.Value), Convert.ToInt32(this.hdHeadingID.Value), Convert.ToInt32(this.hdVendorUnitID.Value), Preload, this.UserID);
            this.rptPricingItem.DataSource = resps;
            this.rptPricingItem.DataBind();
        }
        protected void rptPricingItem_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {

            // The project is loaded for every repeater item, header and footer included, because
            // the handler runs once per item.
            Project prj = new Project(Convert.ToInt32(this.hdProjectID.Value), this.UserID);
            User onlineUser = new User(this.UserID);

            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                // Each row reloads its Response by the bound item's ID instead of using the bound
                // object's own values.
                Response resp = new Response(((Response)e.Item.DataItem).ID);

                TextBox txtUnitPrice = (TextBox)e.Item.FindControl("txtUnitPrice");
                TextBox txtUnits = (TextBox)e.Item.FindControl("txtUnits");
                TextBox txtSum = (TextBox)e.Item.FindControl("txtSum");

                //Format text fields.
                txtUnitPrice.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
                // Unit price is formatted with the project's currency format string.
                txtUnitPrice.Text = resp.Price.ToString(prj.CurrencyFormat);

                txtUnits.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
                txtSum.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
                txtUnits.Text = resp.Units.ToString();

                // Only responses that are included, accepted, or whose Option is "Default" get a
                // total; any other row keeps whatever txtSum holds in the markup.
                if (resp.Include || resp.Accept > 0 || resp.Option == "Default")
                {
                    // GetExclude of 0 is treated as no exclusion. A total is shown when the
                    // response is accepted and nothing is excluded, when the exclusion equals this
                    // vendor's ID, or when it is included and the exclusion is 0 or this vendor.
                    // For example, Accept 1 with exclusion 0 shows a total, but Accept 1 with
                    // exclusion 7, vendor 5 and Include false shows zero.
                    if ((resp.Accept > 0 && (BeldeRen.Heading.GetExclude(resp.HeadingID) == 0)) ||
                        (BeldeRen.Heading.GetExclude(resp.HeadingID) == resp.VendorID || (resp.Include && (BeldeRen.Heading.GetExclude(resp.HeadingID) == 0 || BeldeRen.Heading.GetExclude(resp.HeadingID) == resp.VendorID))))
                    {
                        // Price 12.50 and Units 3 give 37.50, rounded to two decimals before
                        // formatting.
                        txtSum.Text = Math.Round(resp.Price * resp.Units, 2).ToString(prj.CurrencyFormat);
                    }
                    else
                    {
                        // The zero total is built from the currency symbol and literal text rather
                        // than from the project's format string.
                        txtSum.Text = prj.CurrencySymbol + " 0.00";
                    }
                }

                txtUnits.ReadOnly = true;

                string cUnitPrice = txtUnitPrice.ClientID;
                string cUnits = txtUnits.ClientID;

                HtmlTableRow rw = (HtmlTableRow)e.Item.FindControl("rData");
                // Any non-zero Accept value counts as accepted, which adds the Accepted CSS class
                // to the row and an asterisk label.
                if (Convert.ToBoolean(resp.Accept))
                {
                    rw.Attributes.Add("class", "Accepted");
                    Label lblAccepted = (Label)e.Item.FindControl("lblAccepted");
                    lblAccepted.Text = "*";
                }
            }
            if (e.Item.ItemType == ListItemType.Header)
            {
                HtmlTableRow HeadingRow = (HtmlTableRow)e.Item.FindControl("RowHeadings");
            }
        }


    }
}
