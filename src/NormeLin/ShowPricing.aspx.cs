/*
 * Shows pricing for the project named by the ProjectID query value, in a summary tab and a
 * vendor-reports tab. On first load it fills the currency list with the project's own currency
 * first and draws the summary table. It also decides from approval status, project options,
 * whether the user is a vendor, and a product feature whether the vendor-report tab, its link and
 * the rate-edit button appear. On every request it rebuilds the print-preview handlers from the
 * session's SelectedVendorID. Currency changes, Button1 and tab 0 redraw the summary in the
 * selected currency. Tab 1 builds the vendor table and the sub-tender comparison repeater. The
 * AFTERWINDOWCLOSE action replays the tab handler.
 */
namespace NormeLin
{
    using System;
    using NormeLin.App_Data;
    using SharedControls;
    using BeldeRen.Utils;

    public partial class ShowPricing : NormeLin.App_Data.BasePage        
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            this.Level = 3;
            base.RequireLogin();

            this.RadWindowManager1.Skin = this.Skin(false,false);
            if (!this.Page.IsPostBack)
            {
                // Only the currency and summary setup is guarded. The Project built below still
                // receives an ID, which is 0 when the parameter is missing, because
                // Convert.ToInt32 of null gives 0.
                if (Request.QueryString["ProjectID"] != null)
                {
                    int iProjectID = Convert.ToInt32(Request.QueryString["ProjectID"]);
                        BeldeRen.CurrencyList oCurrencies = new BeldeRen.CurrencyList();
                        oCurrencies.LoadSupportedCurrencies(iProjectID);
                        //populate supported currencies
                        this.DropDownListCurrency.DataValueField = "ID";
                        this.DropDownListCurrency.DataTextField = "Name";
                        this.DropDownListCurrency.DataSource = oCurrencies;
                        this.DropDownListCurrency.DataBind();
                        // Index 0 holds the project's own currency, with the resource text
                        // formatted with its name and the currency ID as the value. Selecting it
                        // makes the project currency the default for the tables.
                        this.DropDownListCurrency.Items.Insert(0, new System.Web.UI.WebControls.ListItem(String.Format(
                            this.GetLocalResourceObject("CurrencyDefault").ToString(), 
                            BeldeRen.Currency.GetName(BeldeRen.Project.GetCurrencyID(iProjectID))), 
                            BeldeRen.Project.GetCurrencyID(iProjectID).ToString()));
                        this.DropDownListCurrency.SelectedIndex = 0;
                        
                        //if there is only the default currency, hide the list.
                        if (this.DropDownListCurrency.Items.Count == 1)
                        {
                            this.DropDownListCurrency.Visible = false;
                            this.LabelSelectCurrency.Visible = false;
                        }

                    this.ProjectID.Value = Request.QueryString["ProjectID"].ToString();
                    // The project ID is read back from the hidden field, which the postback
                    // handlers also use to redraw.
                    this.PricingSummaryTable1.Initialize(Convert.ToInt32(this.ProjectID.Value), Convert.ToInt32(this.DropDownListCurrency.SelectedValue));
                    this.BindSubPricing(Convert.ToInt32(this.ProjectID.Value));
                }

                //set Vendor reports Button parameters
                BeldeRen.Project oTender = new BeldeRen.Project(
                    Convert.ToInt32(Request.QueryString["ProjectID"]), 
                    this.UserID);
                
                //show show pricing? 
                bool bShowPricingTab = false;
                // The three checks are independent, and any one of them turns the tab on. Statuses
                // are compared as integers, so each test means "this status or any later value in
                // the enum". The tests are: bidding with its option set, awarded with any of three
                // options set, or reviewing for a non-vendor user.
                if ((int)BeldeRen.Project.GetApprovalStatus(oTender.ID) >= (int)BeldeRen.ApprovalStatus.Bidding
                    && oTender.OptionShowPricingAndHistoryDuringBidding == true)
                {
                    bShowPricingTab = true;
                }
                //depending on workflow show who can show vendor reports
                if ((int)BeldeRen.Project.GetApprovalStatus(oTender.ID) >= (int)BeldeRen.ApprovalStatus.Awarded)
                {
                    if (oTender.OptionShowPricingComparisonAfterAwarding
                        || oTender.OptionShowPricingAndHistoryAfterAwarding
                        || oTender.OptionDisclosePricingComparisonAfterAwarding)
                    {
                        bShowPricingTab = true;
                    }
                }
                if ((int)BeldeRen.Project.GetApprovalStatus(oTender.ID) >= (int)BeldeRen.ApprovalStatus.Reviewing &&
                    !BeldeRen.User.isVendorUser(this.UserID))
                {
                    bShowPricingTab = true;
                }

                this.LinkButtonShowVendorReports.Visible = bShowPricingTab;

                // Tab index 1 is the vendor-reports tab, and it is hidden and relabelled when none
                // of the rules above applied.
                if (!bShowPricingTab)
                {
                    this.RadTabStrip1.Tabs[1].Visible = false;
                    this.RadTabStrip1.Tabs[1].Text = "N/A";
                }
                BeldeRen.User oChangingUser = new BeldeRen.User(UserID, "");
                // Vendors lose the tab and rate editing even when the rules above allowed the tab.
                // The vendor-reports link visibility set earlier is left as computed.
                if (oChangingUser.isVendor)
                {
                    this.RadTabStrip1.Tabs[1].Visible = false;
                    this.RadTabStrip1.Tabs[1].Text = "N/A";
                    this.btnEditRates.Visible = false;
                }

                // Check if Vendor can update rates
                if (!BeldeRen.Utils.Globals.isProductFeature(BeldeRen.Utils.ProductFeatures.COLLABORATION_APPROVALS_VENDOR_PRICE_UPDATE_ALLOW))
                {
                    this.btnEditRates.Visible = false;
                }
            } //if !ispostback

            #region selectedvendor prepare
            //Check if selected vendor exist
            if (Session["SelectedVendorID"] != null && Convert.ToInt32(Session["SelectedVendorID"]) != 0 
                && BeldeRen.BusinessUnit.isVendorUnit(Convert.ToInt32(Session["SelectedVendorID"])))
            {
                //initialize the summary page
                this.LinkButtonPrintPreview.Attributes.Add("onClick", string.Format("return PricingPreview({0},{1},{2})",
                    Request.QueryString["ProjectID"], Session["SelectedVendorID"], this.DropDownListCurrency.SelectedValue));
                this.LinkButtonPrintPreview.Visible = true;

            }
            else
            {
                this.LinkButtonPrintPreview.Visible = false;
            }
            #endregion

            //vendor reports print
            this.LinkButtonPrintPreviewCompare.Attributes.Add("onClick", string.Format("return PricingPreview({0},{1},{2})"
                , Request.QueryString["ProjectID"]
                , 0 //0 for vendor
                , BeldeRen.Project.GetCurrencyID(Convert.ToInt32(Request.QueryString["ProjectID"]))));
        }

		/// <summary>
		/// Returns true at the first linked project whose link list still has entries after
		/// FilterNoBids. An empty set returns false.
		/// </summary>
		private bool ShowSubTenderComparison(BeldeRen.Projects oProjects)
		{
			bool bShowTender = false;

			foreach (BeldeRen.Project oProject in oProjects)
			{
				BeldeRen.UnitProjectLinkList oLinks = new BeldeRen.UnitProjectLinkList(this.UserID, oProject.ID, true);
                oLinks.FilterNoBids();
				if (oLinks.Count > 0)
				{
					bShowTender = true;
					break;
				}
			}

			return bShowTender;
		}

        /// <summary>
        /// The panel is shown only when the user can access linked tenders and at least one of them
        /// has links left after filtering. In every other case it is hidden.
        /// </summary>
        private void BindSubPricingComparison(int iProjectID)
        {
			this.PanelSubPricingComparison.Visible = true;
            BeldeRen.Projects oProjects = new BeldeRen.Projects(this.UserID);
			oProjects.LoadLinkedTendersWithAccess(iProjectID);

			if (oProjects.Count > 0 && this.ShowSubTenderComparison(oProjects))
			{
				this.PanelSubPricingComparison.Visible = true;
				this.rptSubPricingComparison.DataSource = oProjects;
				this.rptSubPricingComparison.DataBind();
			}
            else
            {
                this.PanelSubPricingComparison.Visible = false;
            }
        }

        private void BindSubPricing(int iProjectID)
        {
            
        }

        protected void rptSubPricing_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            // Header, footer and separator rows have no project data item, so only data rows are
            // bound.
            if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item ||
               e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem ||
               e.Item.ItemType == System.Web.UI.WebControls.ListItemType.SelectedItem)
            {
                //Get data item.
                BeldeRen.Project oProject = (BeldeRen.Project)e.Item.DataItem;

                //Initialize the item. (Binding Process)
                InitializeSubTenderItem(ref e, oProject.ID);
            }
        }

        /// <summary>
        /// The sub-tender table is drawn in the currency currently selected in the dropdown, like
        /// the main summary.
        /// </summary>
        private void InitializeSubTenderItem(ref System.Web.UI.WebControls.RepeaterItemEventArgs e, int iProjectID)
        {   
            
            e.Item.Visible = true;

            System.Web.UI.WebControls.Label lblSubTenderName = (System.Web.UI.WebControls.Label)e.Item.FindControl("lblSubTenderName");
            lblSubTenderName.Text = ((BeldeRen.Project)e.Item.DataItem).Name;
            
            SharedControls.PricingSummaryTable pricingSummaryTable = (SharedControls.PricingSummaryTable)e.Item.FindControl("subPricingSummaryTable");
            pricingSummaryTable.Initialize(iProjectID, Convert.ToInt32(this.DropDownListCurrency.SelectedValue), false);
        }

        /// <summary>
        /// This repeats the per-project link filter from ShowSubTenderComparison, so sub-tenders
        /// with no remaining links are hidden row by row.
        /// </summary>
        protected void rptSubPricingComparison_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {            
            if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item ||
               e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem ||
               e.Item.ItemType == System.Web.UI.WebControls.ListItemType.SelectedItem)
            {
                BeldeRen.Project oProject = (BeldeRen.Project)e.Item.DataItem;
				BeldeRen.UnitProjectLinkList oLinks = new BeldeRen.UnitProjectLinkList(this.UserID, oProject.ID, true);
                oLinks.FilterNoBids();
				if (oLinks.Count > 0)
				{
                    //Visible the item
                    System.Web.UI.WebControls.Label lblSubTenderName = (System.Web.UI.WebControls.Label)e.Item.FindControl("lblSubTenderName1");
                    lblSubTenderName.Text = ((BeldeRen.Project)e.Item.DataItem).Name;

                    e.Item.Visible = true;

                    SharedControls.PricingVendorTable pricingVendorTable = (SharedControls.PricingVendorTable)e.Item.FindControl("subPricingVendorTable");
					pricingVendorTable.Initialize(((BeldeRen.Project)e.Item.DataItem).ID);

				}
				else
				{
					e.Item.Visible = false;
				}
            }
        }

        /// <summary>
        /// Redraws the summary with the currently selected currency, the same as a currency change.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            this.PricingSummaryTable1.Initialize(Convert.ToInt32(this.ProjectID.Value), 
                Convert.ToInt32(this.DropDownListCurrency.SelectedValue));
            BindSubPricing(Convert.ToInt32(this.ProjectID.Value));
        }

        protected void RadTabStrip1_TabClick1(object sender, Telerik.Web.UI.RadTabStripEventArgs e)
        {
            // The switch reads SelectedIndex instead of the event args, which lets
            // ButtonAction_Click call this handler with null arguments.
            switch (this.RadTabStrip1.SelectedIndex)
            {
                case 0: //summary
                    this.PricingSummaryTable1.Initialize(Convert.ToInt32(this.ProjectID.Value), 
                        Convert.ToInt32(this.DropDownListCurrency.SelectedValue));
                    BindSubPricing(Convert.ToInt32(this.ProjectID.Value));
                    break;
                case 1: //vendor reports
					#region vendors reports preprocessing
					
                    //Test if it has documents
                    BeldeRen.Project oProject = new BeldeRen.Project(Convert.ToInt32(this.ProjectID.Value),
                        this.UserID);
                    // The documents are only examined when the project has no accessible linked
                    // tenders.
                    BeldeRen.Documents oDocuments = new BeldeRen.Documents(oProject.ID,
                        this.UserID,
                        true);

                    bool bHasInclusion = false;
					
					//Include any Sub Tender that this tender needs this info
					BeldeRen.Projects oTenders = new BeldeRen.Projects(this.UserID);
					oTenders.LoadLinkedTendersWithAccess(oProject.ID);
					// Any linked tender is enough to show the main table. Otherwise the first
					// document included for the session vendor and the project currency decides
					// it, with a missing vendor converting to 0.
					if (oTenders.Count > 0)
					{
						bHasInclusion = true;
					}
					else
					{
						foreach (BeldeRen.Document oDocument in oDocuments)
						{
							if (oDocument.IncludeInPricing(Convert.ToInt32(Session["SelectedVendorID"]), oProject.CurrencyID))
							{
								bHasInclusion = true;
								break;
							}
						}
					}

                    //Is there any location? hide the panel if not
                    if (bHasInclusion)
                    {
                        //Initialize again
                        this.PricingVendorTable1.Initialize(Convert.ToInt32(Request.QueryString["ProjectID"]));
                    }

                    // When nothing is included, the panel is hidden and the vendor table is not
                    // initialised.
                    this.PanelMainTender.Visible = bHasInclusion;

					// The sub-tender comparison is bound regardless of the main panel's outcome.
					// It takes the project ID from the query string, not the hidden field.
					this.BindSubPricingComparison(Convert.ToInt32(Request.QueryString["ProjectID"]));

					#endregion

					break;
            }
        }

        protected void LinkButtonShowVendorReports_Click(object sender, EventArgs e)
        {
            // Passes the same ProjectID query value on to the vendor reports page.
            Response.Redirect(string.Format("VendorReports.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
        }

        protected void DropDownListCurrency_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.PricingSummaryTable1.Initialize(Convert.ToInt32(this.ProjectID.Value), 
                Convert.ToInt32(this.DropDownListCurrency.SelectedValue));
            BindSubPricing(Convert.ToInt32(this.ProjectID.Value));
        }

        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            //split the actionname|itemid
            string[] strA_ActionParams = this.hdButtonAction.Value.Split('|');
            string strActionName = strA_ActionParams[0];

            switch (strActionName)
            {
                case "AFTERWINDOWCLOSE":
                    // Redraws whichever tab is selected once a popup window has closed.
                    this.RadTabStrip1_TabClick1(null, null);
                    break;
            }

        }
        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            // Opens the project editor for the same ProjectID query value.
            Response.Redirect(String.Format("EditProject.aspx?ProjectID={0}", Request.QueryString["ProjectID"]));
        }
    }
}
