/*
 * Shows, for each priced heading of a project, five vendor names and their prices, and opens a
 * detail panel listing every vendor's response for one heading. Initialize saves the project ID
 * and the default detail sort, Price ascending, in hidden fields, because row binding and later
 * postbacks rebuild the project from them. The client script puts a command such as
 * HEADINGSELECTED|42 into hdButtonAction and posts back through ButtonAction. That call saves the
 * heading ID and binds the detail grid. Sort clicks in the detail grid store the new field and
 * order in the hidden fields and rebind from the saved heading ID.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using BeldeRen;
using BeldeRen.BaseClasses;

namespace SharedControls
{
    public partial class PricingLowHigh : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public void Initialize(int iProjectID)
        {
            // Kept as text in a hidden field so the ItemDataBound handlers can rebuild the Project
            // on every postback.
            hdprojectid.Value = iProjectID.ToString();
            BindPricingData(iProjectID);
            // The detail panel starts hidden. It is shown only by BindItemVendors.
            PanelItemPriceDetail.Visible = false;
            SortField.Value = "Price";
            // The sort order is stored as the integer value of Telerik's GridSortOrder, which is
            // how BindItemVendors compares it.
            SortOrder.Value = ((int)Telerik.Web.UI.GridSortOrder.Ascending).ToString();
        }
        /// <summary>
        /// Populates the headings, lowest and highest price, vendor offering them from documents uploaded.
        /// </summary>
        /// <param name="iProjectID">Project ID</param>
        protected void BindPricingData(int iProjectID)
        {
            //Get priced headings with minimum and maximum price and vendor names offering them
            ItemPriceList oItemPriceList = new ItemPriceList(iProjectID, UserID, true);
            // The sort field and direction are set on the list before it is bound.
            oItemPriceList.SortOrder = BeldeRen.SortOrder.Ascending;
            oItemPriceList.SortField = "DocumentName";
            RadGrid1.DataSource = oItemPriceList;
            RadGrid1.DataBind();
        }
        /// <summary>
        /// Fills vendor names and prices 1 - 5 and programmatically adds client side events to edit price buttons and heading link.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item.ItemType == GridItemType.Item || e.Item.ItemType == GridItemType.AlternatingItem)
            {
                Label Price1 = (Label)e.Item.FindControl("lblPrice1");
                Label Price2 = (Label)e.Item.FindControl("lblPrice2");
                Label Price3 = (Label)e.Item.FindControl("lblPrice3");
                Label Price4 = (Label)e.Item.FindControl("lblPrice4");
                Label Price5 = (Label)e.Item.FindControl("lblPrice5");
                Label Vendor1 = (Label)e.Item.FindControl("lblVendor1");
                Label Vendor2 = (Label)e.Item.FindControl("lblVendor2");
                Label Vendor3 = (Label)e.Item.FindControl("lblVendor3");
                Label Vendor4 = (Label)e.Item.FindControl("lblVendor4");
                Label Vendor5 = (Label)e.Item.FindControl("lblVendor5");

                ItemPrice oItemPrice = (ItemPrice)e.Item.DataItem;

                Vendor1.Text = oItemPrice.Vendor1;
                Vendor2.Text = oItemPrice.Vendor2;
                Vendor3.Text = oItemPrice.Vendor3;
                Vendor4.Text = oItemPrice.Vendor4;
                Vendor5.Text = oItemPrice.Vendor5;
                // The project is built from the hidden field for every row, and its CurrencyFormat
                // is used to format all five prices.
                Project Project = new Project(System.Convert.ToInt32(hdprojectid.Value));
                // An accepted price is shown with a leading "*". For example, if Accept1 is true,
                // the formatted Price1 gets a "*" in front of it.
                Price1.Text = oItemPrice.Accept1 ? "*" + oItemPrice.Price1.ToString(Project.CurrencyFormat) : oItemPrice.Price1.ToString(Project.CurrencyFormat);
                Price2.Text = oItemPrice.Accept2 ? "*" + oItemPrice.Price2.ToString(Project.CurrencyFormat) : oItemPrice.Price2.ToString(Project.CurrencyFormat);
                Price3.Text = oItemPrice.Accept3 ? "*" + oItemPrice.Price3.ToString(Project.CurrencyFormat) : oItemPrice.Price3.ToString(Project.CurrencyFormat);
                Price4.Text = oItemPrice.Accept4 ? "*" + oItemPrice.Price4.ToString(Project.CurrencyFormat) : oItemPrice.Price4.ToString(Project.CurrencyFormat);
                Price5.Text = oItemPrice.Accept5 ? "*" + oItemPrice.Price5.ToString(Project.CurrencyFormat) : oItemPrice.Price5.ToString(Project.CurrencyFormat);

                ImageButton btnEditPrice1 = (ImageButton)e.Item.FindControl("btnEditPrice1");
                ImageButton btnEditPrice2 = (ImageButton)e.Item.FindControl("btnEditPrice2");
                ImageButton btnEditPrice3 = (ImageButton)e.Item.FindControl("btnEditPrice3");
                ImageButton btnEditPrice4 = (ImageButton)e.Item.FindControl("btnEditPrice4");
                ImageButton btnEditPrice5 = (ImageButton)e.Item.FindControl("btnEditPrice5");

                // Each edit button passes the item price ID, the project ID and the vendor ID for
                // its own slot, so button 3 opens the price from VendorID3.
                btnEditPrice1.Attributes.Add("onclick", string.Format("return onHeadingBestPriceClick({0}, {1}, {2} );", oItemPrice.ID, Project.ID, oItemPrice.VendorID1));
                btnEditPrice2.Attributes.Add("onclick", string.Format("return onHeadingBestPriceClick({0}, {1}, {2} );", oItemPrice.ID, Project.ID, oItemPrice.VendorID2));
                btnEditPrice3.Attributes.Add("onclick", string.Format("return onHeadingBestPriceClick({0}, {1}, {2} );", oItemPrice.ID, Project.ID, oItemPrice.VendorID3));
                btnEditPrice4.Attributes.Add("onclick", string.Format("return onHeadingBestPriceClick({0}, {1}, {2} );", oItemPrice.ID, Project.ID, oItemPrice.VendorID4));
                btnEditPrice5.Attributes.Add("onclick", string.Format("return onHeadingBestPriceClick({0}, {1}, {2} );", oItemPrice.ID, Project.ID, oItemPrice.VendorID5));

                LinkButton btnItem = (LinkButton)e.Item.FindControl("btnItem");
                // Clicking the heading link calls HeadingSelected with the item price ID.
                // ButtonAction_Click handles the HEADINGSELECTED command that comes from it.
                btnItem.Attributes.Add("onclick", string.Format("return HeadingSelected({0} );", oItemPrice.ID));
            }
        }
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            // The value must have the form COMMAND|argument. A value without "|" has no second
            // part, and the next line throws.
            string[] asCommand = hdButtonAction.Value.Split('|');
            string[] asParams = asCommand[1].Split(',');

            switch (asCommand[0])
            {
                // For example, "HEADINGSELECTED|42" stores "42" as the heading ID and binds the
                // vendors for heading 42. Any other command is ignored.
                case "HEADINGSELECTED":
                    hdHeadingID.Value = asCommand[1].ToString();
                    BindItemVendors(Convert.ToInt32(asCommand[1]));
                    break;
            }
        }
        protected void RadGrid2_ItemDataBound(object sender, GridItemEventArgs e)
        {
            if (e.Item.ItemType == GridItemType.Item || e.Item.ItemType == GridItemType.AlternatingItem)
            {
                Label lblPrice = (Label)e.Item.FindControl("lblPrice");
                Response oResponse = (Response)e.Item.DataItem;
                Project Project = new Project(System.Convert.ToInt32(hdprojectid.Value));
                lblPrice.Text = oResponse.Price.ToString(Project.CurrencyFormat);
                ImageButton btnEdit = (ImageButton)e.Item.FindControl("btnEdit");
                // Uses the same client function as the summary grid, with the response's heading
                // ID and vendor ID.
                btnEdit.Attributes.Add("onclick", string.Format("return onHeadingBestPriceClick({0}, {1}, {2} );", oResponse.HeadingID, Project.ID, oResponse.VendorID));

            }
        }
        /// <summary>
        /// Popups the pricing form for this item which lists all vendors and their prices.
        /// </summary>
        /// <param name="iHeadingID">Project Item ID</param>
        protected void BindItemVendors(int iHeadingID)
        {
            Heading heading = new Heading(iHeadingID);
            // The panel title is the localized LabelItemPrice pattern, with the heading name put
            // in place of {0}.
            lblPricingDetail.Text = String.Format(GetLocalResourceObject("LabelItemPrice").ToString(), heading.Name);
            Responses oResponses = new Responses(iHeadingID, true);

            oResponses.SortField = SortField.Value;
            // Only the stored value of Descending sorts descending. Any other stored value,
            // including GridSortOrder.None, sorts ascending.
            oResponses.SortOrder = SortOrder.Value == ((int)Telerik.Web.UI.GridSortOrder.Descending).ToString() ? BeldeRen.SortOrder.Descending : BeldeRen.SortOrder.Ascending;
            oResponses.Sort();
            RadGrid2.DataSource = oResponses;
            RadGrid2.DataBind();
            PanelItemPriceDetail.Visible = true;
        }

        protected void btnClose_Click(object sender, EventArgs e)
        {
            PanelItemPriceDetail.Visible = false;
        }

        protected void Radgrid2_SortCommand(object sender, Telerik.Web.UI.GridSortCommandEventArgs e)
        {
            SortField.Value = e.SortExpression;
            // Stores Telerik's new sort order as its integer, so a third click that gives None
            // becomes ascending when BindItemVendors reads it.
            SortOrder.Value = ((int)e.NewSortOrder).ToString();
            // Rebinds with the heading saved by the HEADINGSELECTED command. If no heading has
            // been selected, the empty field makes Convert.ToInt32 throw.
            BindItemVendors(Convert.ToInt32(hdHeadingID.Value));
        }

    }
}
