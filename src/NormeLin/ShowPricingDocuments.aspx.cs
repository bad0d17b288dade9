/*
 * Shows a project's pricing documents to a logged-in user, with a currency selector whose first
 * entry is always the project's own currency. On first load the selector is filled from the
 * project's supported currencies, or for vendor users from their unit's input currencies. The
 * project ID is then stored in a hidden field and the pricing table is initialized. Later
 * postbacks from the currency list, a button, or a client signal after a dialog closes
 * re-initialize or refresh that table from the hidden field and the selected currency. Repeater
 * handlers fill the per-sub-tender summary and vendor document controls.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using BeldeRen;
using BeldeRen.Utils;

using NormeLin.App_Data;
using SharedControls;
using ApprovalStatus = BeldeRen.ApprovalStatus;
using Resources;

using Telerik.Web.UI;

namespace NormeLin
{
    public partial class ShowPricingDocuments : NormeLin.App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Level = 3;

            RequireLogin();

            HelpControl1.Initialize(false);

            if (!Page.IsPostBack)
            {
                if (Request.QueryString["ProjectID"] != null)
                {
                    int iProjID = Convert.ToInt32( Request.QueryString["ProjectID"]);

                    CurrencyList supportedCurrencies = new CurrencyList();

                    // Vendor users see only their own unit's input currencies; all other users see
                    // the project's supported list.
                    if (BeldeRen.User.isVendorUser(UserID) == false)
                        supportedCurrencies.LoadSupportedCurrencies(iProjID);
                    else
                    {
                        supportedCurrencies.LoadVendorInputCurrencies(iProjID, BeldeRen.User.GetUnitID(UserID));
                    }

                    DropDownListCurrency.DataValueField = "ID";
                    DropDownListCurrency.DataTextField = "Name";
                    DropDownListCurrency.DataSource = supportedCurrencies;
                    DropDownListCurrency.DataBind();
                    // The default item's value is the project currency ID, and its text is the
                    // CurrencyDefault resource with the currency name filled into its placeholder.
                    // Inserting it at index 0 puts it ahead of every bound currency.
                    DropDownListCurrency.Items.Insert(0, new ListItem(
                        string.Format(GetLocalResourceObject("CurrencyDefault").ToString(), Currency.GetName(Project.GetCurrencyID(iProjID))),
                        Project.GetCurrencyID(iProjID).ToString()));

                    DropDownListCurrency.SelectedIndex = 0;

                    // With only the default entry there is nothing to choose, so the selector and
                    // its label are hidden.
                    if (DropDownListCurrency.Items.Count == 1) //Only the default supported
                    {
                        DropDownListCurrency.Visible = false;
                        LabelSelectCurrency.Visible = false;
                    }

                    // Postback handlers read the project ID from this hidden field rather than
                    // from the query string.
                    ProjectID.Value = Request.QueryString["ProjectID"].ToString();

                    PricingDocumentsTable1.Initialize(Convert.ToInt32( ProjectID.Value), Convert.ToInt32(DropDownListCurrency.SelectedValue));

                }

                // Runs even when ProjectID is absent from the query string, in which case
                // Convert.ToInt32 turns the null string into 0.
                Project curProject = new Project(Convert.ToInt32( Request.QueryString["ProjectID"]), UserID);

                // LabelSelected is hidden for statuses that come before NoBidReceived in the
                // ApprovalStatus ordering.
                if (curProject.ApprovalStatus < ApprovalStatus.NoBidReceived)
                    LabelSelected.Visible = false;

                User curUser = new User(UserID, "");
                // Vendors never get the edit-rates button, while for other users it follows the
                // product feature flag; the page title resource also differs between the two.
                if (curUser.isVendor)
                {
                    btnEditRates.Visible = false;
                    Title = GetStringFromResource("PricingReport");
                }
                else
                {
                    if (Globals.isProductFeature(ProductFeatures.APPOVER_ACCESS_EDIT_VENDOR_RATES))
                    {
                        btnEditRates.Visible = true;
                        
                    }
                    else
                    {
                        btnEditRates.Visible = false;
                        
                    }
                    Title = GetStringFromResource("VendorPriceExternal");
                }


            }

            // The print preview link is hidden on every request, postbacks included.
            LinkButtonPrintPreview.Visible = false;
        }
   

        /// <summary>
        /// Only data rows are handled; header, footer and separator items pass through untouched.
        /// </summary>
        protected void rptSubPricing_ItemDataBound(Object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                Project curProject = (Project)e.Item.DataItem;

                InitializeSubTenderItem(ref e, curProject.ID);
            }
        }

        /// <summary>
        /// Makes the row visible, writes the sub tender's name and initializes its summary table
        /// with the currently selected currency.
        /// </summary>
        private void InitializeSubTenderItem(ref RepeaterItemEventArgs e, int iProjectID)
        {
            e.Item.Visible = true;

            Label tenderName = (Label)e.Item.FindControl("lblSubTenderName");

            tenderName.Text = ((Project)e.Item.DataItem).Name;
                        
            PricingSummaryTable subPricingSummaryTable = (PricingSummaryTable)e.Item.FindControl("subPricingSummaryTable");

            subPricingSummaryTable.Initialize(iProjectID, Convert.ToInt32(DropDownListCurrency.SelectedValue), false);

        }

        /// <summary>
        /// Rows are hidden for sub tenders where no vendor remains after FilterNoBids; other rows
        /// get their name and an initialized vendor documents control.
        /// </summary>
        protected void rptSubPricingComparison_ItemDataBound(Object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                Project curProject = (Project)e.Item.DataItem;

                UnitProjectLinkList vendors = new UnitProjectLinkList(UserID, curProject.ID, true);

                vendors.FilterNoBids();

                if (vendors.Count > 0)
                {
                    e.Item.Visible = true;
                    Label tenderName = (Label)e.Item.FindControl("lblSubTenderName1");
                    tenderName.Text = ((Project)e.Item.DataItem).Name;

                    PricingVendorDocuments subPricingVendorDocuments = (PricingVendorDocuments)e.Item.FindControl("subPricingVendorDocuments");
                    subPricingVendorDocuments.Initialize(((Project)e.Item.DataItem).ID);
                }
                else
                    e.Item.Visible = false;
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            PricingDocumentsTable1.Initialize(Convert.ToInt32(ProjectID.Value), Convert.ToInt32( DropDownListCurrency.SelectedValue));
        }

        protected void DropDownListCurrency_SelectedIndexChanged(object sender, EventArgs e)
        {
            PricingDocumentsTable1.Initialize(Convert.ToInt32(ProjectID.Value), Convert.ToInt32(DropDownListCurrency.SelectedValue));
        }
        /// <summary>
        /// hdButtonAction holds a pipe-separated command whose first part names the action, so
        /// AFTERWINDOWCLOSE|x selects AFTERWINDOWCLOSE. Only that action refreshes the pricing
        /// table; any other action does nothing.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string value = hdButtonAction.Value;
            string[] arrAction = value.Split('|');
            string action = arrAction[0];

            switch (action)
            {
                case "AFTERWINDOWCLOSE":

                    PricingDocumentsTable1.Refresh();

                    break;
            }

        }

        protected void LinkButton1_Click(object sender, EventArgs e)
        {

            // Redirects to project editing, passing the raw ProjectID query value through
            // unchanged.
            Response.Redirect(string.Format("EditProject.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
        }
   
    }
}
