/*
 * Renders a tender's pricing view for one vendor: a grid of pricing documents with project,
 * sub-tender and grand totals, a table of headings and responses for the chosen document, and an
 * external cost calculator. Initialize stores the project and currency in hidden fields and puts
 * the vendor into Session["SelectedVendorID"], which nearly every later method reads. Browser
 * actions post back a "FLAG|values" string in hdButtonAction or hdButtonActionExternalCost. The
 * click handlers change responses or cost entries, then rebuild the grid, totals and tables.
 * Picking a grid row stores the document in hdDocumentID, which Refresh and the calculator read.
 */
namespace SharedControls
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using System.Threading;
    using Telerik.Web.UI;
    using BeldeRen.Utils;

	/// <summary>
	///		Summary description for PricingDocumentsTable.
	/// </summary>
	public class PricingDocumentsTable : BaseUserControl
	{
        /// <summary>
        /// Number of extra columns for the evaluation factor. Initialize sets it to 1 for a
        /// non-vendor user when PriceEvaluationFactor is on; otherwise it keeps its default of 0.
        /// CreateDocumentDetail, CreateHeadingDetail and CreateVendorPricing add one cell per row
        /// when it is above 0, so every row keeps the same width. Only Initialize sets it. A
        /// request that draws the detail table without calling Initialize therefore has no factor
        /// column, and its totals use a factor of 1.
        /// </summary>
        private int iAddCol;

        #region WebControls
        protected System.Web.UI.WebControls.Panel PanelVendorSelector;
        protected VendorSelector VendorSelector1;
        protected System.Web.UI.WebControls.Panel PanelMain;
        protected System.Web.UI.WebControls.Panel PanelProjectDocuments;
        protected Telerik.Web.UI.RadGrid RadGrid1;
        protected System.Web.UI.WebControls.Table tbProjectTotal;
          
        
        
        protected System.Web.UI.WebControls.Panel PanelSubTenderDocuments;
        protected System.Web.UI.WebControls.Repeater rptSubPricing;
        protected Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;
        protected System.Web.UI.WebControls.Panel PanelPreview;
        protected System.Web.UI.WebControls.HyperLink HlPrint;
        protected System.Web.UI.WebControls.Image Image2;
        
        protected System.Web.UI.WebControls.Panel PanelPricing;
        protected System.Web.UI.WebControls.Label LabelDocumentName;
        protected System.Web.UI.WebControls.Table Table1;
        protected System.Web.UI.WebControls.Button ButtonAction;
        /// <summary>
        /// Receives the action string read by ButtonAction_Click, shaped "FLAG|values". The text
        /// before the first bar picks the case and the text after it carries one or two IDs
        /// separated by a comma.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
        protected System.Web.UI.WebControls.Button ButtonActionExternalCost;
        /// <summary>
        /// Receives "EXTRA|COLUMN,ID,VALUE" or "EXTENDED|COLUMN,ID,VALUE" for
        /// ButtonActionExternalCost_Click. The COLUMN and ID parts are the prefixes built into the
        /// tbClicked and ddlChanged arguments in CreateTable.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdButtonActionExternalCost;
        protected System.Web.UI.WebControls.Panel PanelPricingExtended;
        protected System.Web.UI.WebControls.Table TableExternalCost;
        /// <summary>
        /// Icons are registered here by their HTML id together with a heading or response ID as the
        /// value. When a tooltip loads, OnAjaxUpdate receives that id and value and builds the
        /// content.
        /// </summary>
        protected Telerik.Web.UI.RadToolTipManager RadToolTipManager1;
        /// <summary>
        /// Set by Initialize and parsed with Convert.ToInt32 by every handler, so it must hold an
        /// integer before any action posts back. hdCurrencyID below follows the same rule.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdCurrencyID;
        /// <summary>
        /// Holds the document whose detail table is shown. RadGrid1_ItemCommand writes it. Refresh
        /// skips all rebuilding when it holds -1, and the external cost methods load their document
        /// from it.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdDocumentID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden Selected_ID;
        protected RadCodeBlock RadCodeBlock1;
        protected System.Web.UI.WebControls.Panel PanelGrandTotal;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Table tbGrandTotal;
        protected System.Web.UI.WebControls.Label LabelSelected;
        #endregion WebControls

		#region Page
		/// <summary>
		/// The grid skin is reapplied on every request, postbacks included. The print link's script
		/// and icon path are set only on the first load.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
            // Skin
            RadGrid1.Skin = Skin(false, false);

            if (!Page.IsPostBack)
            {
                // The return value of the client function PricingDocument.printreport decides
                // whether the link's own navigation goes ahead.
                HlPrint.Attributes.Add("onclick", "return PricingDocument.printreport();");
                Image2.ImageUrl = string.Format("../App_Themes/{0}/img/printer.gif", Page.Theme);
            }
		}
		#endregion

		#region Initialize


        /// <summary>
        /// Initializes the specified i project ID.
        /// </summary>
        /// <param name="iProjectID">The i project ID.</param>
        /// <param name="iCurrencyID">The i currency ID.</param>
        public void Initialize(int iProjectID, int iCurrencyID)
		{
            // Set hidden field
            hdProjectID.Value = iProjectID.ToString();
            // Hide document buttons and grid
            PanelProjectDocuments.Visible = false;
            // Set hidden field
            hdCurrencyID.Value = iCurrencyID.ToString();
            // Hide Pricing
            PanelPricing.Visible = false;
            // Every result panel starts hidden, and the branches below show only what they fill. A
            // non-vendor with no usable session vendor therefore sees just the selector.
            HlPrint.Visible = false;
            PanelPricingExtended.Visible = false;
            Label1.Visible = false;
            PanelGrandTotal.Visible = false;
            // Initialize Project
            BeldeRen.Project oProject = new BeldeRen.Project(iProjectID, "");
            // Is vendor
            BeldeRen.User oUser = new BeldeRen.User(this.UserID, "");
            // Check if user is a vendor
            if (!oUser.isVendor) 
            {
                // Initialize Vendor Selector
                this.VendorSelector1.Initialize(iProjectID, this.GetLocalResourceObject("LabelMsg.SelectVendor").ToString(), false);
                // Show the vendor selector
                this.PanelVendorSelector.Visible = true;
                // Initialize Price Evaluation Factor
                if (BeldeRen.Utils.Globals.PriceEvaluationFactor) 
                {
                    // Vendor users never reach this line, because their branch returns first, so
                    // they never get the factor column.
                    this.iAddCol = 1;
                }
            }
            else
            {
                // Initialize Subcontractor Variables
                Session["SelectedVendorID"] = BeldeRen.User.GetUnitID(this.UserID).ToString();

                // Hide the vendor selector
                this.PanelVendorSelector.Visible = false;

                // For a vendor user the session vendor is their own unit, so the selector is
                // hidden and the grid binds straight away. LabelSelected is hidden while the
                // project's approval status is still below Submitted.
                if (oProject.ApprovalStatus < BeldeRen.TSProjectApprovalStatus.Submitted)
                {
                    LabelSelected.Visible = false;
                }
                // Returning here skips the closed-project and session checks below, which apply
                // only to non-vendor users.
                this.BindDocumentsGrid(iProjectID, oUser.UnitID, iCurrencyID);
                return;
            }


            // From Closed status on, non-vendor users are shown the project's VendorUnitID instead
            // of their session choice. BindDocumentsGrid still requires the session vendor to be a
            // vendor unit, and it still reads the session for sub-tenders and grand totals.
            if (oProject.ApprovalStatus >= BeldeRen.TSProjectApprovalStatus.Closed)
            {
                this.BindDocumentsGrid(iProjectID, oProject.VendorUnitID, iCurrencyID);
                return;
            }

			//  Initialize WebControls
			if (Session["SelectedVendorID"] != null && Convert.ToInt32(Session["SelectedVendorID"]) >0 && Convert.ToInt32(Session["SelectedVendorID"]) != 1 )
			{
				// Reached only when the session holds a value above 0 other than 1. A missing
				// entry leaves every grid panel hidden.
				this.BindDocumentsGrid(iProjectID, Convert.ToInt32(Session["SelectedVendorID"]), iCurrencyID);
			}
		}

        /// <summary>
        /// Initializes the specified i project ID.
        /// </summary>
        /// <param name="iProjectID">The i project ID.</param>
        /// <param name="iCurrencyID">The i currency ID.</param>
        /// <param name="bShowSelector">if set to <c>true</c> [b show selector].</param>
        public void Initialize(int iProjectID, int iCurrencyID, bool bShowSelector)
        {
            // Initialize
            Initialize(iProjectID, iCurrencyID);

            // Vendor selector
            this.PanelVendorSelector.Visible = bShowSelector;
                     
        }

        /// <summary>
        /// Reissues the same URL as a fresh request, so Initialize rebuilds everything for the new
        /// vendor instead of this postback patching its controls. The one-argument Redirect ends
        /// the current response.
        /// </summary>
        protected void VendorSelector1_SelectionChanged(object sender, ChangeEventArgs e)
        {
            Response.Redirect(Request.RawUrl);
        }
        /// <summary>
        /// Creates the table.
        /// </summary>
        /// <param name="iDocumentID">The i document ID.</param>
        /// <param name="iVendorID">The i vendor ID.</param>
        /// <param name="iCurrencyID">The i currency ID.</param>
        /// <param name="tb">The tb.</param>
        private void CreateTable(int iDocumentID, int iVendorID, int iCurrencyID, ref Table tb)
        {
            // The guard and the detail rows both read the session vendor. With no session vendor,
            // or one that is not a vendor unit, the pricing panel, print link and main panel are
            // hidden instead. The external cost part at the end runs in both cases.
            if (Convert.ToInt32(Session["SelectedVendorID"]) != 0 && BeldeRen.BusinessUnit.isVendorUnit(Convert.ToInt32(Session["SelectedVendorID"])))
            {
                // Initialize Document
                BeldeRen.Document oDocument = new BeldeRen.Document(iDocumentID, UserID);
                // Initialize Project
                BeldeRen.Project oProject = new BeldeRen.Project(oDocument.ProjectID, "");

                // Starts from an empty table so that the vendor title row is always the first row.
                tb.Rows.Clear();
                tb.Width = Unit.Percentage(100);
                tb.Attributes.Add("class", "elreNo_PropertyTable");
                // Add the heading
                TableRow tr = new TableRow();
                TableCell tc = new TableCell();
                // The title joins the session vendor's business unit name with the localized
                // cost-info text and spans 7 columns.
                BeldeRen.BusinessUnit oBusinessUnit = new BeldeRen.BusinessUnit(Convert.ToInt32(Session["SelectedVendorID"]), "");
                tc.Text = oBusinessUnit.Name + " " + this.GetLocalResourceObject("LabelMsg.CostInfo").ToString();
                tc.ColumnSpan = 7;
                tc.HorizontalAlign = HorizontalAlign.Left;
                tc.CssClass = "elreNo_DetailHeading";
                tr.Cells.Add(tc);
                // This checks the global PriceEvaluationFactor setting, not iAddCol, so the blank
                // cell is added for vendor users too.
                if (BeldeRen.Utils.Globals.PriceEvaluationFactor)
                {
                    tc = new TableCell();
                    tc.Text = "&nbsp;";
                    tr.Cells.Add(tc);
                }
                tb.Rows.Add(tr);

                // Create Document Detail
                this.CreateDocumentDetail(oDocument, iCurrencyID, ref tb);

                // Show the table
                this.PanelPricing.Visible = true;
                this.HlPrint.Visible = true;
                this.PanelMain.Visible = true;
                // PricingInfo is a resource format string that takes the document name as {0} and
                // the project name as {1}.
                this.LabelDocumentName.Text = string.Format(this.GetLocalResourceObject("PricingInfo").ToString(), oDocument.Name, oProject.Name);

            }
            else
            {
                this.PanelPricing.Visible = false;
                this.HlPrint.Visible = false;
                this.PanelMain.Visible = false;

            }

            // For non-vendor users with AdditionalCostReport on, this also builds the external
            // cost calculator, whatever the guard above decided. The calculator reads
            // hdDocumentID, so that field must already hold a valid document ID when this runs.
            BeldeRen.User oUser = new BeldeRen.User(this.UserID, "");
            if (!oUser.isVendor)
            {
                if (BeldeRen.Utils.Globals.AdditionalCostReport)
                {
                    this.PanelPricingExtended.Visible = true;
                    this.InitializeExternalCost();
                }
            }


        }

        /// <summary>
        /// Binds the sub document grid.
        /// </summary>
        /// <param name="iProjectID">The i project ID.</param>
        private void BindSubDocumentGrid(int iProjectID)
        {
            // Load linked projects and create collection
            BeldeRen.Projects oSubProjects = new BeldeRen.Projects(this.UserID);
            // Linked sub-tenders are loaded for the session vendor. Binding each one to
            // rptSubPricing raises rptSubPricing_ItemDataBound, which fills that sub-tender's
            // nested grid and total table.
            oSubProjects.LoadLinkedSubmittedTendersWithAccess(iProjectID, Convert.ToInt32(Session["SelectedVendorID"]));
            // Test if a project collection exists
            if (oSubProjects.Count > 0)
            {
                // Show the panel
                this.PanelSubTenderDocuments.Visible = true;
                // Bind the projects to the repeater
                this.rptSubPricing.DataSource = oSubProjects;
                this.rptSubPricing.DataBind();
            }
            else
            {
                // Hide the panel
                this.PanelSubTenderDocuments.Visible = false;
            }
        }

        /// <summary>
        /// Binds the project cost details.
        /// </summary>
        /// <param name="iProjectID">The i project ID.</param>
        /// <param name="iVendorID">The i vendor ID.</param>
        /// <param name="iCurrencyID">The i currency ID.</param>
        private void BindProjectCostDetails(int iProjectID, int iVendorID, int iCurrencyID)
        {
            // Load linked projects and create collection
            BeldeRen.Projects oSubProjects = new BeldeRen.Projects(this.UserID);
            // Uses the same loader and session vendor as BindSubDocumentGrid, so the grand totals
            // cover the same sub-tenders that are listed on screen.
            oSubProjects.LoadLinkedSubmittedTendersWithAccess(iProjectID, Convert.ToInt32(Session["SelectedVendorID"]));

            TableRow oRow = null;
            TableCell oCell = null;
            // Tender Total
            oRow = new TableRow();
            oRow.CssClass = "elreNo_DetailHeading";
            oCell = new TableCell();
            oCell.Text = GetLocalResourceObject("TotalContractCost").ToString();
            oCell.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
            oCell.Width = Unit.Percentage(50);
            oRow.Cells.Add(oCell);
            oCell = new TableCell();
            
            BeldeRen.Project oProject = new BeldeRen.Project(iProjectID, this.UserID);
            // The tender total is the non-EF pricing total of the main project plus that of every
            // linked sub-tender, all in the requested currency. Example: a main total of 10,000
            // with sub-tenders of 2,500 and 1,500 gives 14,000.
            decimal decTenderTotal = BeldeRen.Project.GetPricingTotalWithoutEF(iProjectID, iVendorID, true, iCurrencyID, this.UserID);
            if (oSubProjects.Count > 0)
            {
                foreach (BeldeRen.Project oSub in oSubProjects)
                {
                    decTenderTotal = decTenderTotal + BeldeRen.Project.GetPricingTotalWithoutEF(oSub.ID, iVendorID, true, iCurrencyID, this.UserID);
                }
            }
            // In the project's own currency the project's CurrencyFormat is used. Otherwise a
            // three-part custom format (positive;negative;zero) puts the symbol in front. Example
            // with symbol S: 1234.5 gives "S 1,234.50", -1234.5 gives "S-1,234.50" and 0 gives "S
            // 0.00".
            if (BeldeRen.Project.GetCurrencyID(iProjectID) == iCurrencyID)
            {
                oCell.Text = decTenderTotal.ToString(oProject.CurrencyFormat);
            }
            else
                oCell.Text = decTenderTotal.ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", BeldeRen.Currency.GetSymbol(iCurrencyID)));

            oCell.HorizontalAlign = HorizontalAlign.Right;
            oRow.Cells.Add(oCell);
            tbGrandTotal.Rows.Add(oRow);


            //if the currency is equal to default we need to add another line for the additional cost
            //if the currency is not the default we should not add this as the amount will be extremelly small due to the exchange rate
            decimal decExtraContractCost;
            // The external cost row and the grand total row are added only when the requested
            // currency is the project currency. In any other currency the table holds the tender
            // total alone.
            if (iCurrencyID == oProject.CurrencyID)
            {
                // The external cost row needs the ViewVendorExtendedCost product feature. It sums
                // GetPricingExtraTotal over the main project and each sub-tender, takes no
                // currency argument, and is shown in the project format.
                if (BeldeRen.Utils.Globals.isProductFeature(BeldeRen.Utils.ProductFeatures.ViewVendorExtendedCost))
                {
                    oRow = new TableRow();
                    oRow.CssClass = "elreNo_DetailHeading";
                    oCell = new TableCell();
                    oCell.Text = GetLocalResourceObject("TotalExternalCost").ToString();
                    oCell.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
                    oCell.Width = Unit.Percentage(50);
                    oRow.Cells.Add(oCell);
                    oCell = new TableCell();
                    decExtraContractCost = BeldeRen.Project.GetPricingExtraTotal(iProjectID, iVendorID, this.UserID);
                    foreach (BeldeRen.Project oSub in oSubProjects)
                    {
                        decExtraContractCost = decExtraContractCost + BeldeRen.Project.GetPricingExtraTotal(oSub.ID, iVendorID, this.UserID);
                    }
                    oCell.Text = decExtraContractCost.ToString(oProject.CurrencyFormat);
                    oCell.HorizontalAlign = HorizontalAlign.Right;
                    oRow.Cells.Add(oCell);
                    tbGrandTotal.Rows.Add(oRow);
                }

                // Total plus extended
                oRow = new TableRow();
                oRow.CssClass = "elreNo_DetailHeading";
                oCell = new TableCell();
                oCell.Text = this.GetStringFromResource("Grandtotal");
                oCell.HorizontalAlign = HorizontalAlign.Left;
                oCell.Width = Unit.Percentage(50);
                oRow.Cells.Add(oCell);
                oCell = new TableCell();
                // Both sums are worked out again in one pass. For each project, the non-EF pricing
                // total is added, plus the extra total when the feature is on. Example: a main
                // project of 10,000 with 800 extra, and one sub-tender of 4,000 with 200 extra,
                // gives 15,000.
                decimal decExtraCost = BeldeRen.Project.GetPricingTotalWithoutEF(iProjectID, iVendorID, true, iCurrencyID, this.UserID) +
                                        (BeldeRen.Utils.Globals.isProductFeature(BeldeRen.Utils.ProductFeatures.ViewVendorExtendedCost) ? BeldeRen.Project.GetPricingExtraTotal(iProjectID, iVendorID, this.UserID) : 0);
                foreach (BeldeRen.Project oSub in oSubProjects)
                {
                    decExtraCost = decExtraCost+BeldeRen.Project.GetPricingTotalWithoutEF(oSub.ID, iVendorID, true, iCurrencyID, this.UserID) +
                                                (BeldeRen.Utils.Globals.isProductFeature(BeldeRen.Utils.ProductFeatures.ViewVendorExtendedCost) ? BeldeRen.Project.GetPricingExtraTotal(oSub.ID, iVendorID, this.UserID) : 0);
                }
                // This format puts the minus sign before the symbol, unlike the other totals.
                // Example: -1234.5 with symbol S gives "-S 1,234.50".
                oCell.Text = decExtraCost.ToString(string.Format("{0} #,##0.00;-{0} #,##0.00;{0} 0.00", BeldeRen.Currency.GetSymbol(iCurrencyID)));

                oCell.HorizontalAlign = HorizontalAlign.Right;
                oRow.Cells.Add(oCell);
                tbGrandTotal.Rows.Add(oRow);
            }
        }
        /// <summary>
        /// Handles the ItemDataBound event of the rptSubPricing control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.RepeaterItemEventArgs"/> instance containing the event data.</param>
        protected void rptSubPricing_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items carry no project, so only data items are filled.
            // The item template must contain RadGrid2, lblSubTenderName and Table2. FindControl
            // returns null for a missing one, and the property access that follows then fails.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                // Initialize grid
                BeldeRen.Project oProject = (BeldeRen.Project)e.Item.DataItem;
                Telerik.Web.UI.RadGrid dgPricing = (Telerik.Web.UI.RadGrid)e.Item.FindControl("RadGrid2");
                dgPricing.Skin = Skin(false, false);
                // Load documents
                BeldeRen.Documents oDocuments = GetPricingDocuments(oProject.ID, Convert.ToInt32(this.hdCurrencyID.Value), Convert.ToInt32(Session["SelectedVendorID"]));
                dgPricing.DataSource = oDocuments;
                dgPricing.DataBind();
                // Set heading
                System.Web.UI.WebControls.Label lbl = (System.Web.UI.WebControls.Label)e.Item.FindControl("lblSubTenderName");
                lbl.Text = this.GetLocalResourceObject("PricingSubTenderInfo").ToString() + " " + oProject.Name;
                // Set tables
                Table tbSub = (Table)e.Item.FindControl("Table2");
                // Project total
                this.ProjectPriceTotal(oProject.ID, Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(this.hdCurrencyID.Value), tbSub);
            }
        }

        /// <summary>
        /// Gets the pricing documents.
        /// </summary>
        /// <param name="iProjectID">The i project ID.</param>
        /// <param name="iCurrencyID">The i currency ID.</param>
        /// <param name="iVendorID">The i vendor ID.</param>
        /// <returns></returns>
        protected BeldeRen.Documents GetPricingDocuments(int iProjectID, int iCurrencyID, int iVendorID)
        {
            // Loads every document of the project for this user and currency. Only the documents
            // whose IncludeInPricing check passes for the vendor and currency are copied into a
            // new collection. If none pass, an empty collection is returned and the grid binds
            // with no rows.
            BeldeRen.Documents oSource = new BeldeRen.Documents(iProjectID, UserID, iCurrencyID);
            BeldeRen.Documents oTarget = new BeldeRen.Documents();
            // Remove references to unused documents
            foreach (BeldeRen.Document oDoc in oSource)
            {
                // Verify that the document needs to be displayed for pricing
                if (oDoc.IncludeInPricing(iVendorID, iCurrencyID))
                {
                    // The vendor is set on each kept document before it joins the result, so the
                    // bound items carry the vendor being priced.
                    oDoc.SelectedVendorUnitID = iVendorID;
                    oTarget.Add(oDoc, UserID);
                }
            }
            return oTarget;
        }

        /// <summary>
        /// Binds the documents grid.
        /// </summary>
        /// <param name="iProjectID">The i project ID.</param>
        /// <param name="iVendorID">The i vendor ID.</param>
        /// <param name="iCurrencyID">The i currency ID.</param>
        private void BindDocumentsGrid(int iProjectID, int iVendorID, int iCurrencyID)
        {
            // Same session-vendor guard as CreateTable. Without a usable vendor, both the document
            // panel and the grand total panel are hidden. iVendorID filters the documents and sets
            // the project total, while sub-tenders and grand totals use the session vendor. The
            // two differ only on Initialize's closed-project path.
            if (Convert.ToInt32(Session["SelectedVendorID"]) != 0 && BeldeRen.BusinessUnit.isVendorUnit(Convert.ToInt32(Session["SelectedVendorID"])))
            { 
                // Initialize Project
                BeldeRen.Project oProject = new BeldeRen.Project(iProjectID, "");

                // Load Documents
                BeldeRen.Documents oDocuments = GetPricingDocuments(iProjectID, iCurrencyID, iVendorID);

                // Bind the grid
                this.RadGrid1.DataSource = oDocuments;
                this.RadGrid1.DataBind();
                this.PanelProjectDocuments.Visible = true;

                // Add the total amount
                this.ProjectPriceTotal(oProject.ID, iVendorID, iCurrencyID, this.tbProjectTotal);

                this.BindSubDocumentGrid(iProjectID);

                // Total Tender and Updated Extended Cost
                if (BeldeRen.Utils.Globals.AdditionalCostReport)
                {
                    // The grand total block needs both AdditionalCostReport and a non-vendor user.
                    // It takes the project and currency from the hidden fields rather than the
                    // parameters, so Initialize must have stored them first.
                    if (!BeldeRen.User.isVendorUser(UserID))
                    {
                        this.Label1.Visible = true;
                        this.PanelGrandTotal.Visible = true;
                        this.BindProjectCostDetails(Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(this.hdCurrencyID.Value));
                    }
                }
            }
            else {
                PanelGrandTotal.Visible = false;
                this.PanelProjectDocuments.Visible = false;
            }
        }

        /// <summary>
        /// Projects the price total.
        /// </summary>
        /// <param name="iProjectID">The i project ID.</param>
        /// <param name="iVendorID">The i vendor ID.</param>
        /// <param name="iCurrencyID">The i currency ID.</param>
        /// <param name="tb">The tb.</param>
        private void ProjectPriceTotal(int iProjectID, int iVendorID, int iCurrencyID, Table tb)
        {
            // Clearing comes first because one request can fill the same table twice.
            // GRIDROWSELECTED, RadGrid1_ItemCommand and Refresh call BindDocumentsGrid, which
            // fills tbProjectTotal, and then fill it again directly.
            tb.Rows.Clear();
            BeldeRen.Project oProject = new BeldeRen.Project(iProjectID, UserID);
            TableRow oRow = null;
            TableCell oCell = null;
            // Project Total
            oRow = new TableRow();
            oRow.CssClass = "elreNo_DetailHeading";
            oCell = new TableCell();
            oCell.Text = this.GetLocalResourceObject("LabelMsg.Total").ToString();
            oCell.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
            oCell.Width = Unit.Percentage(50);
            oRow.Cells.Add(oCell);
            oCell = new TableCell();
            // Same currency rule as BindProjectCostDetails: the project's format in its own
            // currency, otherwise the symbol-prefixed format with "S-" for negatives.
            if (BeldeRen.Project.GetCurrencyID(oProject.ID) == iCurrencyID)
            {
                oCell.Text = BeldeRen.Project.GetPricingTotalWithoutEF(oProject.ID, iVendorID, true, iCurrencyID, UserID).ToString(oProject.CurrencyFormat);
            }
            else
                oCell.Text = BeldeRen.Project.GetPricingTotalWithoutEF(oProject.ID, iVendorID, true, iCurrencyID, UserID).ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", BeldeRen.Currency.GetSymbol(iCurrencyID)));
            oCell.HorizontalAlign = HorizontalAlign.Right;
            oRow.Cells.Add(oCell);
            tb.Rows.Add(oRow);

        }

        /// <summary>
        /// Creates the document detail.
        /// </summary>
        /// <param name="oDoc">The o doc.</param>
        /// <param name="iCurrencyID">The i currency ID.</param>
        /// <param name="tb">The tb.</param>
        private void CreateDocumentDetail(BeldeRen.Document oDoc, int iCurrencyID, ref Table tb)
        {
            // Initialize Project
            BeldeRen.Project oProject = new BeldeRen.Project(oDoc.ProjectID, "");
            // DocumentEx is built for the session vendor and supplies the top-level headings. Each
            // heading that passes the filter is written here and then walked down through
            // CreateHeadingDetail.
            BeldeRen.DocumentEx oDocument = new BeldeRen.DocumentEx(oDoc.ID, this.UserID, oProject.ID, Convert.ToInt32(Session["SelectedVendorID"]));

            // Get document headings
            BeldeRen.Headings oHeadings = oDocument.Subheadings;

            // Header Row
            TableRow tr = new TableRow();
            // The header cells span 2 + 1 + 2, plus the optional factor cell, plus the extended
            // price. That is 6 or 7 cells, matching each response row from CreateVendorPricing.
            tr.CssClass = "elreNo_DetailHeadingSmall";
            TableCell tc = new TableCell();
            tc.Text = oDoc.Name;
            tc.HorizontalAlign = HorizontalAlign.Left;
            tc.ColumnSpan = 2;
            tr.Cells.Add(tc);

            tc = new TableCell();
            tc.Text = this.GetLocalResourceObject("LabelMsg.UnitPrice").ToString();
            tc.HorizontalAlign = HorizontalAlign.Right;
            tr.Cells.Add(tc);

            tc = new TableCell();
            string strInclude = this.GetLocalResourceObject("Included").ToString();
            string strExclude = this.GetLocalResourceObject("Excluded").ToString();
            // Before the project is Closed, the Included and Excluded words become links that call
            // IncludeAllOptions with 1 or 0 and this document's ID. The Quantity resource is a
            // format string that takes the include text as {0} and the exclude text as {1}.
            if (oProject.ApprovalStatus < BeldeRen.TSProjectApprovalStatus.Closed)
            {
                strInclude = string.Format("<a href='javascript:void(0);' onclick='return IncludeAllOptions(1,{0});'>{1}</a>", oDoc.ID, this.GetLocalResourceObject("LabelMsg.Include").ToString());
                strExclude = string.Format("<a href='javascript:void(0);' onclick='return IncludeAllOptions(0,{0});'>{1}</a>", oDoc.ID, this.GetLocalResourceObject("LabelMsg.Exclude").ToString());
            }
            tc.Text = string.Format(this.GetLocalResourceObject("Quantity").ToString(), strInclude, strExclude);
            tc.HorizontalAlign = HorizontalAlign.Center;
            tc.ColumnSpan = 2;
            tr.Cells.Add(tc);
            if (this.iAddCol > 0)
            {
                tc = new TableCell();
                tc.Text = this.GetLocalResourceObject("EvaluateFactor").ToString();
                tr.Cells.Add(tc);
            }
            tc = new TableCell();
            tc.Text = this.GetLocalResourceObject("LabelMsg.ExtPrice").ToString();
            tc.HorizontalAlign = HorizontalAlign.Right;
            tr.Cells.Add(tc);
            tb.Rows.Add(tr);

            // Get the icon directory
            string strIconDirectory = string.Format("./App_Themes/{0}/img/icons/treeicons/", this.Page.Theme);
            string strID;
            // Detail Rows
            foreach (BeldeRen.Heading oHeading in oHeadings)
            {
                // Verify if we need to display this heading for pricing
                if (oHeading.IncludeInPricing(Convert.ToInt32(Session["SelectedVendorID"]), iCurrencyID, true))
                {
                    //Heading row
                    tr = new TableRow();
                    tc = new TableCell();
                    // Top-level headings get one leading dash with no indent. Deeper levels are
                    // indented by CreateHeadingDetail.
                    tc.Text = string.Concat("- ", oHeading.Name);
                    if (oHeading.Paragraphs.Count > 0)
                    {
                        // A heading with paragraphs gets a preview icon whose HTML id is
                        // imgheadingPreview_{ID}. The id is registered with the tooltip manager as
                        // a client ID, with the heading ID as the value. OnAjaxUpdate matches the
                        // prefix and loads the requirement text.
                        strID = string.Format("imgheadingPreview_{0}", oHeading.ID);
                        tc.Text += string.Format("<a href='javascript:void(0);'><img id='{1}' src='{0}Preview16.gif' class='elreNo_HelpGif' /></a>", strIconDirectory, strID);
                        this.RadToolTipManager1.TargetControls.Add(strID, oHeading.ID.ToString(), true);
                    }
                    // The name spans 6 columns, plus an empty cell when the factor column is on,
                    // to match the header width.
                    tc.ColumnSpan = 6;
                    tr.Cells.Add(tc);
                    if (this.iAddCol > 0)
                    {
                        tc = new TableCell();
                        tc.Text = "&nbsp;";
                        tr.Cells.Add(tc);
                    }
                    tb.Rows.Add(tr);

                    // Read each response and add it to the table
                    if (oHeading.IncludeInPricing(Convert.ToInt32(Session["SelectedVendorID"]), iCurrencyID, false) && !oHeading.PricingIsNull(Convert.ToInt32(Session["SelectedVendorID"]), iCurrencyID))
                    {
                        // Response rows are added only when the heading also passes
                        // IncludeInPricing with false and its pricing is not null for this vendor
                        // and currency. A heading that fails this check still shows its name row
                        // and its sub-headings.
                        this.CreateVendorPricing(oHeading, iCurrencyID, ref tb);
                    }
                    // Create the detail
                    this.CreateHeadingDetail(oHeading, 1, iCurrencyID, ref tb);
                }
            }

            //subtotal
            tr = new TableRow();
            tr.CssClass = "elreNo_DetailHeadingSmall";
            tc = new TableCell();
            tc.Text = this.GetLocalResourceObject("LabelMsg.SubTotal").ToString();
            tc.HorizontalAlign = HorizontalAlign.Right;
            // The label spans 4 cells. The optional factor blank and one more blank come next,
            // then the total, giving the same 6 or 7 cells as the header.
            tc.ColumnSpan = 4;
            tr.Cells.Add(tc);
            if (this.iAddCol > 0)
            {
                tc = new TableCell();
                tc.Text = "&nbsp;";
                tr.Cells.Add(tc);
            }
            tc = new TableCell();
            tc.Text = "&nbsp;";
            tr.Cells.Add(tc);
            tc = new TableCell();
            // The subtotal is the document's non-EF pricing total for the session vendor. It uses
            // the same project-currency format rule as the other totals.
            if (oProject.CurrencyID == iCurrencyID)
            {
                tc.Text = BeldeRen.Document.GetPricingTotalWithoutEF(oDoc.ID, Convert.ToInt32(Session["SelectedVendorID"]), iCurrencyID, this.UserID).ToString(oProject.CurrencyFormat);
            }
            else
                tc.Text = BeldeRen.Document.GetPricingTotalWithoutEF(oDoc.ID, Convert.ToInt32(Session["SelectedVendorID"]), iCurrencyID, this.UserID).ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", BeldeRen.Currency.GetSymbol(iCurrencyID)));

            tc.HorizontalAlign = HorizontalAlign.Right;
            tr.Cells.Add(tc);
            tb.Rows.Add(tr);
        }

        /// <summary>
        /// Called when a registered tooltip loads its content. args.Value is the heading or
        /// response ID given at registration and is parsed with Convert.ToInt32. The target id's
        /// prefix decides which kind of object is loaded.
        /// </summary>
        protected void OnAjaxUpdate(object sender, ToolTipUpdateEventArgs args)
        {
            // Determine target
            if (args.TargetControlID.IndexOf("imgheadingPreview") > -1)
            {
                // Initialize heading
                BeldeRen.Heading oHeading = new BeldeRen.Heading(Convert.ToInt32(args.Value), this.UserID);
             

                //add a body text label on the panel
                System.Web.UI.WebControls.Label lblBodyText = new System.Web.UI.WebControls.Label();
                    // A new GUID keeps the label's ID unique inside the update panel's container.
                    lblBodyText.ID = Guid.NewGuid().ToString();
                    lblBodyText.Text = oHeading.GetRequirementText(this.UserID);
                args.UpdatePanel.ContentTemplateContainer.Controls.Add(lblBodyText);
            }

            else if (args.TargetControlID.IndexOf("imgResponsePreview") > -1)
            {

                // Initialize Response
                BeldeRen.Response oResponse = new BeldeRen.Response(Convert.ToInt32(args.Value), this.UserID);
                System.Web.UI.WebControls.Label lblBodyText = new System.Web.UI.WebControls.Label();
                    lblBodyText.ID = Guid.NewGuid().ToString();
                    // Response tooltips show the response text directly followed by its attachment
                    // markup, with no separator.
                    lblBodyText.Text = string.Format("{0}{1}", oResponse.Text, oResponse.GetResponseAttachments());

                args.UpdatePanel.ContentTemplateContainer.Controls.Add(lblBodyText);
            }

        }

        /// <summary>
        /// Creates the heading detail.
        /// </summary>
        /// <param name="oHeading">The o heading.</param>
        /// <param name="iLevel">The i level.</param>
        /// <param name="iCurrencyID">The i currency ID.</param>
        /// <param name="tb">The tb.</param>
        private void CreateHeadingDetail(BeldeRen.Heading oHeading, int iLevel, int iCurrencyID, ref Table tb)
        {
            // The level rises by one on each call, and the indent is that many &nbsp; entities.
            // CreateDocumentDetail passes 1, so first-level sub-headings get 2 spaces, their
            // children 3, and so on. Recursion stops at headings with no SubHeadings.
            iLevel++;
            string strSpace = string.Empty;
            TableRow tr = new TableRow();
            TableCell tc = new TableCell();
            for (int i = 0; i < iLevel; i++) { strSpace += "&nbsp;"; }

            string strIconDirectory = string.Format("./App_Themes/{0}/img/icons/treeicons/", this.Page.Theme);
            foreach (BeldeRen.Heading oSubHeading in oHeading.SubHeadings)
            {
                // This is the same two-stage filter as the top level. The true check decides
                // whether the sub-heading and its whole subtree appear. The false check, together
                // with PricingIsNull, decides whether its response rows are added.
                if (oSubHeading.IncludeInPricing(Convert.ToInt32(Session["SelectedVendorID"]), iCurrencyID, true))
                {

                    tr = new TableRow();
                    tc = new TableCell();
                    tc.Text = strSpace + "- " + oSubHeading.Name;
                    if (oSubHeading.Paragraphs.Count > 0)
                    {
                        string strTemp = string.Format("imgheadingPreview_{0}", oSubHeading.ID);
                        tc.Text += string.Format("<a href='javascript:void(0);'><img id='{1}' src='{0}Preview16.gif' class='elreNo_HelpGif' /></a>", strIconDirectory, strTemp);
                        this.RadToolTipManager1.TargetControls.Add(strTemp, oSubHeading.ID.ToString(), true);
                    }
                    tc.ColumnSpan = 6;
                    tr.Cells.Add(tc);
                    if (iAddCol > 0)
                    {
                        tc = new TableCell();
                        tc.Text = "&nbsp;";
                        tr.Cells.Add(tc);
                    }
                    tb.Rows.Add(tr);

                    // Read each response and add it to the table
                    if (oSubHeading.IncludeInPricing(Convert.ToInt32(Session["SelectedVendorID"]), iCurrencyID, false) && !oSubHeading.PricingIsNull(Convert.ToInt32(Session["SelectedVendorID"]), iCurrencyID))
                    {
                        this.CreateVendorPricing(oSubHeading, iCurrencyID, ref tb);
                    }
                    // Passes the level that was already raised, so children are indented one step
                    // deeper than this sub-heading.
                    this.CreateHeadingDetail(oSubHeading, iLevel, iCurrencyID, ref tb);
                }
            }
        }


        /// <summary>
        /// Creates the vendor table.
        /// </summary>
        /// <param name="oHeading">The o heading.</param>
        /// <param name="iCurrencyID">The i currency ID.</param>
        /// <param name="tb">The tb.</param>
        private void CreateVendorPricing(BeldeRen.Heading oHeading, int iCurrencyID, ref Table tb)
        {
            //this is to handle conversions for tender currencies 
            bool bIsForeignCurrencySupported = BeldeRen.Project.GetIsForeignCurrencySupported(oHeading.ProjectID);
            BeldeRen.Project oProject = new BeldeRen.Project(oHeading.ProjectID, "");

            // Read each response and add it to the table
            BeldeRen.Responses oResponses = new BeldeRen.Responses(oHeading.ProjectID, oHeading.ID, Convert.ToInt32(Session["SelectedVendorID"]), true, this.UserID);

            // bAcceptedExists becomes true at the first accepted response. With foreign currency
            // support, an accepted response counts only when the view is in the project currency
            // or in that response's own currency. Once true, it disables every include control and
            // limits the totals to accepted responses.
            bool bAcceptedExists = false;
            for (int x = 0; x < oResponses.Count; x++)
            {
                if (bIsForeignCurrencySupported == true)
                {
                    if (  (oProject.CurrencyID == iCurrencyID || oResponses[x].CurrencyID == iCurrencyID)  && oResponses[x].Accept>0) {
                        // if at least one response is accepted set this to true and break
                        bAcceptedExists = true;
                        break;
                    }
                }
                else
                {
                    if (oResponses[x].Accept > 0)
                    {
                        bAcceptedExists = true;
                        break;
                    }
                }
            }

            foreach (BeldeRen.Response oResponse in oResponses) {
                // In the project currency every response gets a row. In any other currency, only
                // responses priced in that currency with a positive foreign component get one, and
                // the rest are left out of the table.
                if (oProject.CurrencyID == iCurrencyID ||  (oResponse.CurrencyID == iCurrencyID && oResponse.ForeignCurrencyComponent>0 )) {    
                    // Column 0 - Accept
                    TableRow tr = new TableRow();
                    // Accepted responses get a row class and a leading "*". The name is
                    // HTML-encoded, while the icon markup appended after it is added as markup.
                    tr.CssClass = Convert.ToBoolean(oResponse.Accept) ? "elreNo_Accepted" : "";
                    TableCell tc = new TableCell();
                    tc.Text = "&nbsp;";
                    tc.HorizontalAlign = HorizontalAlign.Right;
                    tr.Cells.Add(tc);

                    // Column 1 - Description
                    // Check if response is translated
                    tc = new TableCell();
                    if (Convert.ToBoolean(oResponse.Accept))
                    {
                        tc.Text = "* " + HttpUtility.HtmlEncode(oResponse.TranslatedName);
                    }
                    else
                    {
                        tc.Text = HttpUtility.HtmlEncode(oResponse.TranslatedName);
                    }
                    // GenerateDocument, with ClientID set to PricingDocument, supplies the editor
                    // icons for this heading and vendor. They are appended after the name.
                    BeldeRen.GenerateDocument genDoc = new BeldeRen.GenerateDocument(this.UserID, oResponse.VendorID);
                    genDoc.GenerateOptions.ClientID = "PricingDocument";
                    tc.Text += genDoc.GenerateHeadingEditorIcons(oHeading.ProjectID, oHeading.ID, oResponse.VendorID);

                    // Add to tooltip as well
                    string strIconDirectory = string.Format("./App_Themes/{0}/img/icons/treeicons/", this.Page.Theme);

                    // The response preview icon is registered the same way as heading icons, but
                    // with the imgResponsePreview_ prefix and the response ID as the value.
                    string strTemp = string.Format("imgResponsePreview_{0}", oResponse.ID);
                    tc.Text += string.Format("<a href='javascript:void(0);'><img id='{1}' src='{0}Preview16.gif' class='elreNo_HelpGif' /></a>", strIconDirectory, strTemp);
                    this.RadToolTipManager1.TargetControls.Add(strTemp, oResponse.ID.ToString(), true);

                    tr.Cells.Add(tc);

                    // Column 2 - Cost
                    tc = new TableCell();
                    // fForeignEnabled is false when the project has no foreign currency support,
                    // or when a vendor user views it while ShowVendorPricingConversion is off. It
                    // decides whether a converted price comes with its component breakdown.
                    bool fForeignEnabled= true;
                    
                    
                    // Verify that the user has the right to see the foreign conversion when pricing
                    if (bIsForeignCurrencySupported == false || (BeldeRen.User.isVendorUser(this.UserID) && BeldeRen.Utils.Globals.ShowVendorPricingConversion == false)) {
                        fForeignEnabled = false;
                    }
                               

                    // The cost cell has three cases. Without foreign support it shows Price. In
                    // the project currency it shows Price, with components when the response is in
                    // another currency. In any other currency it shows only the foreign component,
                    // with that currency's symbol.
                    if (BeldeRen.Project.GetIsForeignCurrencySupported(oProject.ID))
                    {
                        if (iCurrencyID == oProject.CurrencyID)
                        {

                            string strLocal = string.Empty, strForeign = string.Empty, strPlus = string.Empty;

                            // A component is shown only when it is positive, and the plus sign
                            // only when both are. Example: foreign 50 and local 100 give the
                            // formatted 50, " + ", then the formatted 100, foreign first, each in
                            // its own currency format.
                            if (oResponse.LocalCostComponent > 0)
                            {
                                strLocal = oResponse.LocalCostComponent.ToString(oProject.CurrencyFormat);
                            }
                            if (oResponse.ForeignCurrencyComponent > 0)
                            {
                                strForeign = oResponse.ForeignCurrencyComponent.ToString(oResponse.CurrencyFormat);
                            }
                            if (strLocal.Length > 0 && strForeign.Length > 0)
                            {
                                strPlus = " + ";
                            }

                            //if the response is already in the project currency
                            if (oResponse.CurrencyID == oProject.CurrencyID)
                            {
                                tc.Text = oResponse.Price.ToString(oProject.CurrencyFormat);
                            }
                            //if it's not if the customer hass the permission see vendor pricing conversions those must be shown
                            //otherwise fallback to the simple format
                            else
                            {
                                // Without conversion rights the cell shows only the raw components
                                // and no converted Price. When neither component is positive, the
                                // cell is empty.
                                if (fForeignEnabled)
                                {
                                    string strComponents = string.Empty;
                                    // The bracketed breakdown is added only when a foreign part
                                    // exists, so a local-only response shows just the converted
                                    // Price. Example: Price 880, foreign 50, local 100 gives the
                                    // formatted 880, a line break, then the two formatted parts in
                                    // brackets.
                                    if (strForeign.Length > 0 || strLocal.Length > 0)
                                    {
                                        if (strForeign.Length > 0)
                                        {
                                            strComponents = String.Format("<br>({0}{2}{1} )", strForeign, strLocal, strPlus);
                                        }
                                    }
                                    tc.Text = oResponse.Price.ToString(oProject.CurrencyFormat) + strComponents;
                                }
                                else
                                    tc.Text = String.Format("{0}{2}{1}", strForeign, strLocal, strPlus);
                            }
                        }
                        else
                        {
                            //show the foreign component price including the evaluation factor
                            tc.Text = oResponse.ForeignCurrencyComponent.ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", BeldeRen.Currency.GetSymbol(iCurrencyID)));
                        }
                    }
                    else
                    {
                        // Display as the price in the accepted currency
                        tc.Text = oResponse.Price.ToString(oProject.CurrencyFormat);
                    }

                    tc.HorizontalAlign = HorizontalAlign.Right;
                    tr.Cells.Add(tc);

                    // Column 3 - Unit
                    tc = new TableCell();
                    tc.HorizontalAlign = HorizontalAlign.Right;
                    // Shows the unit count followed by the localized units label, with no
                    // formatting on the number.
                    tc.Text = oResponse.Units.ToString() + " " + GetLocalResourceObject("LabelMsg.Units");
                    tr.Cells.Add(tc);

                    // Column 4 - Include
                    tc = new TableCell();
                    tc.HorizontalAlign = HorizontalAlign.Left;
                    RadioButton rbInclude = new RadioButton();
                    CheckBox cbInclude = new CheckBox();
                    

                    Label lblExclude = new Label();
                    lblExclude.Text = "(" + this.GetLocalResourceObject("Excluded").ToString() + ")";
                    lblExclude.CssClass = "elreNo_InfoText";
                    lblExclude.Visible = false;
                    bool bChecked = false;
                    // With more than one response, the control is a radio button grouped by
                    // heading ID, so the browser allows only one choice per heading. A single
                    // response gets a checkbox. Both call the client Refresh(this, responseID) on
                    // click and are disabled once any response is accepted.
                    if (oResponses.Count > 1)
                    {
                        rbInclude.GroupName = oHeading.ID.ToString();
                        rbInclude.Attributes.Add("onclick", "Refresh(this, " + oResponse.ID + ")");
                        rbInclude.Text = this.GetLocalResourceObject("LabelMsg.Include").ToString();
                        rbInclude.Enabled = !bAcceptedExists;
                        tc.Controls.Add(rbInclude);
                        tc.Controls.Add(lblExclude);
                    }
                    else
                    {
                        cbInclude.Attributes.Add("onclick", "Refresh(this, " + oResponse.ID + ")");
                        cbInclude.Text = this.GetLocalResourceObject("LabelMsg.Include").ToString();
                        cbInclude.Enabled = !bAcceptedExists;
                        tc.Controls.Add(cbInclude);
                        tc.Controls.Add(lblExclude);
                    }

                    // Verify if this heading has been flagged for exclusion
                    int iExclude = BeldeRen.Heading.GetExclude(oHeading.ID);
                    // GetExclude returning 0 leaves the control shown. A value of 1 hides it for
                    // every response. A larger value hides it unless it equals this response's
                    // VendorID. A hidden control is replaced by the Excluded label.
                    if (iExclude == 1 || (iExclude > 1 && iExclude != oResponse.VendorID))
                    {
                        cbInclude.Visible = false;
                        rbInclude.Visible = false;
                        lblExclude.Visible = true;
                    }

                    tr.Cells.Add(tc);

                    // Column 5 - Evaluate Factor
                    decimal decEF = 1;

                    // The factor starts at 1, so totals are unchanged when the column is off. When
                    // the column is on, the displayed value is rounded to 2 places, but the
                    // unrounded factor is used in the total.
                    if (this.iAddCol > 0)
                    {
                        tc = new TableCell();
                        tc.Text = Math.Round(oResponse.EvaluateFactor, 2).ToString();
                        decEF = oResponse.EvaluateFactor;
                        tr.Cells.Add(tc);
                    }


                    // Column 6 - Total
                    tc = new TableCell();
                    tc.HorizontalAlign = HorizontalAlign.Right;
                    // A total is shown for an accepted response, or, when none is accepted, for a
                    // response marked Include. In both cases the heading's Exclude must be 0 or
                    // equal this response's VendorID. All other rows show the symbol with "0.00",
                    // and their include control is left unchecked.
                    if (oResponse.Accept > 0 && (oHeading.Exclude == 0 || (oHeading.Exclude == oResponse.VendorID)) ||
                        ((!bAcceptedExists && oResponse.Include) && ((oHeading.Exclude == 0 || (oHeading.Exclude == oResponse.VendorID)))))
                    {
                        // Example: Price 250, Units 4 and factor 1.1 give 1,100. The breakdown
                        // below applies the same Units times factor multiplication to each
                        // component.
                        decimal decTotal = oResponse.Price * oResponse.Units * decEF;

                        //if the foreign component support is enabled 
                        if (bIsForeignCurrencySupported == true)
                        {
                            //if the user selected this vendor AND one of the foreign currency options in his/her tender
                            if (iCurrencyID == oProject.CurrencyID)
                            {
                                //if the user selected the response currency and it happens to be equal to the the the tender project default currency
                                if (oResponse.CurrencyID == oProject.CurrencyID)
                                {
                                    tc.Text = decTotal.ToString(oProject.CurrencyFormat);
                                }
                                else
                                {
                                    //lets help the user out display the local currency component in his currency of choice
                                    string strLocal = string.Empty, strForeign = string.Empty, strPlus = string.Empty;

                                    // Example: local 100, foreign 50, Units 4 and factor 1 give a
                                    // foreign part of 200 and a local part of 400, shown after the
                                    // converted total when conversion is allowed.
                                    if (oResponse.LocalCostComponent > 0)
                                    {
                                        strLocal = (oResponse.LocalCostComponent * oResponse.Units * decEF).ToString(oProject.CurrencyFormat);
                                    }
                                    if (oResponse.ForeignCurrencyComponent > 0)
                                    {
                                        strForeign = (oResponse.ForeignCurrencyComponent * oResponse.Units * decEF).ToString(oResponse.CurrencyFormat);
                                    }
                                    if (strLocal.Length > 0 && strForeign.Length > 0)
                                    {
                                        strPlus = " + ";
                                    }
                                    //display the total and if the user has rights to do so display the conversion
                                    //otherwise fallback to the simple format
                                    if (fForeignEnabled)
                                    {
                                        string strComponents = string.Empty;
                                        if (strForeign.Length > 0 || strLocal.Length > 0)
                                        {
                                            if (strForeign.Length > 0)
                                            {
                                                strComponents = String.Format("<br>({0}{2}{1})", strForeign, strLocal, strPlus);
                                            }
                                        }
                                        tc.Text = decTotal.ToString(oProject.CurrencyFormat) + strComponents;
                                    }
                                    else
                                        tc.Text = String.Format("{0}{2}{1}", strForeign, strLocal, strPlus);
                                }
                            }
                            else
                            {
                                //if the user has opted to see the total in a different currency for instance the USD currency in a ZAR tender show
                                //show the foreign component price including the evaluation factor
                                tc.Text = (oResponse.ForeignCurrencyComponent * oResponse.Units * decEF).ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", BeldeRen.Currency.GetSymbol(iCurrencyID)));

                            }
                        }
                        else
                        {
                            //if the foreign component support is not enabled just display it in the tender defautl currency
                            tc.Text = decTotal.ToString(oProject.CurrencyFormat);
                        }
                        // bChecked records whether a total was shown and is then set on both
                        // controls, but only the control added to the cell is rendered.
                        bChecked = true;
                    }
                    else
                    {
                        tc.Text = BeldeRen.Currency.GetSymbol(iCurrencyID) + "0.00";
                        bChecked = false;
                    }
                    cbInclude.Checked = bChecked;
                    rbInclude.Checked = bChecked;
                    tr.Cells.Add(tc);
                    tb.Rows.Add(tr);
                }
            }
        }

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        public void Refresh()
        {
            // Rebuilds the grid, the project total and the detail table for the document in
            // hdDocumentID. A value of -1 skips all of it, and a value that is not an integer
            // throws in Convert.ToInt32.
            if (Convert.ToInt32(this.hdDocumentID.Value) != -1)
            {
                // Show the table
                int iDocumentID = Convert.ToInt32(this.hdDocumentID.Value);
                this.PanelPricing.Visible = true;
                this.HlPrint.Visible = true;

                // Refresh the grid
                this.BindDocumentsGrid(Convert.ToInt32(this.hdProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(this.hdCurrencyID.Value));
                // Add the total amount
                this.ProjectPriceTotal(Convert.ToInt32(this.hdProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(this.hdCurrencyID.Value), this.tbProjectTotal);
                this.CreateTable(iDocumentID, Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(this.hdCurrencyID.Value), ref this.Table1);
            }
        }

        /// <summary>
        /// arrAction[1] is split by comma before the switch runs. Every action, REFRESH included,
        /// therefore needs a bar in its value, or the indexing throws.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            // Check the action
            string strAction = this.hdButtonAction.Value;
            // Parse out the values
            string[] arrAction = strAction.Split('|');
            // Get the ID's
            string[] arrIDs = arrAction[1].Split(',');

            BeldeRen.User oUser = new BeldeRen.User(this.UserID, "");

            string strFlag = arrAction[0];
            switch (strFlag)
            {
                // Reruns Initialize with the stored project and currency, then turns the pricing
                // panel and print link back on, because Initialize hides them.
                case "REFRESH":
                    Initialize(Convert.ToInt32(this.hdProjectID.Value), Convert.ToInt32(this.hdCurrencyID.Value));
                    PanelPricing.Visible = true;
                    HlPrint.Visible = true;
                    break;

                case "PRICINGREFRESH":
                    // Expects "PRICINGREFRESH|responseID,flag", where flag 1 includes the response
                    // and 0 excludes it. Every other response for the same heading and vendor gets
                    // Include set to false, so at most one stays included per heading, matching
                    // the radio group. Example: "PRICINGREFRESH|57,1" includes response 57 and
                    // clears its siblings.
                    BeldeRen.Response oResponse = new BeldeRen.Response(Convert.ToInt32(arrIDs[0]), "");
                    BeldeRen.Responses oResponses = new BeldeRen.Responses(oResponse.ProjectID, oResponse.HeadingID, oResponse.VendorID, true, this.UserID);
                    BeldeRen.Heading oHeading = new BeldeRen.Heading(oResponse.HeadingID, this.UserID);
                    BeldeRen.Project oProject = new BeldeRen.Project(oResponse.ProjectID, "");
                    foreach (BeldeRen.Response itm in oResponses)
                    {
                        // From Submitted status on, each response is copied to history before its
                        // Include value is changed in the same pass. The copy has to stay ahead of
                        // the assignment.
                        if (oProject.ApprovalStatus >= BeldeRen.TSProjectApprovalStatus.Submitted)
                        {
                            itm.copyToHistory();
                        }
                        // The clicked response is skipped here and set below through oResponse,
                        // which is a separate instance loaded by ID from its entry in this
                        // collection.
                        if (itm.ID != oResponse.ID)
                        {
                            itm.Include = false;
                        }
                    }
                    // Any non-zero flag gives true. A flag that is not numeric throws in
                    // Convert.ToInt32.
                    oResponse.Include = Convert.ToBoolean(Convert.ToInt32(arrIDs[1]));
                    oResponse.FinUpdateTime = Globals.TimeZoneOffSet;
                    oResponse.FinUserID = this.UserID;
                    // Refresh the grid
                    this.BindDocumentsGrid(Convert.ToInt32(this.hdProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(this.hdCurrencyID.Value));
                    // Redraws the document that owns the clicked response's heading, taken from
                    // oHeading.DocumentID rather than from hdDocumentID.
                    this.CreateTable(oHeading.DocumentID, Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(this.hdCurrencyID.Value), ref this.Table1);
                    break;

                // Expects "GRIDROWSELECTED|documentID", where the whole of arrAction[1] is the
                // document ID. hdDocumentID is not updated here, so the cost calculator and later
                // Refresh calls keep using the document already stored.
                case "GRIDROWSELECTED":
                    // Show the table
                    this.PanelPricing.Visible = true;
                    this.HlPrint.Visible = true;

                    // Refresh the grid
                    this.BindDocumentsGrid(Convert.ToInt32(this.hdProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(this.hdCurrencyID.Value));
                    // Add the total amount
                    this.ProjectPriceTotal(Convert.ToInt32(this.hdProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(this.hdCurrencyID.Value), this.tbProjectTotal);
                    // Add the linked grids
                    this.CreateTable(Convert.ToInt32(arrAction[1]), Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(this.hdCurrencyID.Value), ref this.Table1);

                    break;
                // Expects "ALLRESPONSESSELECTED|documentID,flag" and acts on every sub-heading of
                // the document. Each heading's responses are cleared first. With flag 1, the
                // heading then gets every accepted response included, or, if none is accepted,
                // only the first response whose Option is "Default". Flag 0 leaves all of them
                // excluded. Example: responses Default and Alt, with none accepted, end with only
                // Default included.
                case "ALLRESPONSESSELECTED":
                    //For the Document 
                    BeldeRen.DocumentEx oDoc = new BeldeRen.DocumentEx(Convert.ToInt32(arrIDs[0]), UserID, Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"]));

                    foreach (BeldeRen.Heading oSubHeading in oDoc.AllSubHeadings)
                    {
                        BeldeRen.Responses oResponses1 = new BeldeRen.Responses(oSubHeading.ProjectID, oSubHeading.ID, Convert.ToInt32(Session["SelectedVendorID"]), true, UserID);

                        bool bDefaultSelected = false;
                        bool bAcceptedExists = false;
                        foreach (BeldeRen.Response oResponse1 in oResponses1)
                        {
                            oResponse1.Include = false;
                            oResponse1.FinUpdateTime = Globals.TimeZoneOffSet;
                            oResponse1.FinUserID = this.UserID;

                            if (oResponse1.Accept > 0)
                                bAcceptedExists = true;
                        }

                        if (Convert.ToBoolean(Convert.ToInt32(arrIDs[1])))
                        {
                            if (!bAcceptedExists)
                            {
                                foreach (BeldeRen.Response oResponse1 in oResponses1)
                                {
                                    // bDefaultSelected is reset for each heading, so at most one
                                    // default is picked per heading, not per document.
                                    if (!bDefaultSelected)//To mark only the first Response selected
                                    {
                                        if (oResponse1.Option == "Default")
                                        {
                                            oResponse1.Include = true;
                                            oResponse1.FinUpdateTime = Globals.TimeZoneOffSet;
                                            oResponse1.FinUserID = this.UserID;
                                            bDefaultSelected = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (BeldeRen.Response oResponse1 in oResponses1)
                                {
                                    if (oResponse1.Accept > 0)
                                    {
                                        oResponse1.Include = true;
                                        oResponse1.FinUpdateTime = Globals.TimeZoneOffSet;
                                        oResponse1.FinUserID = this.UserID;
                                    }
                                }
                            }
                        }
                    }

                    // Refresh redraws the document in hdDocumentID, not the one named in
                    // arrIDs[0].
                    this.Refresh();

                    break;
                // Rebuilds the grand total block only while it is visible, which BindDocumentsGrid
                // arranges for non-vendor users with AdditionalCostReport on.
                case "REFRESHCOSTDETAIL":

                    // if visible for the current user
                    if (PanelGrandTotal.Visible ==true)
                    {
                        this.BindProjectCostDetails(Convert.ToInt32(this.hdProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(this.hdCurrencyID.Value));
                    }
                    break;

                // Does what Refresh does, but without the -1 check on hdDocumentID.
                case "REFRESHPRICINGDETAIL":
                    // to refresh the table with pricing options and its actual Total Pricing Budget and Extended Cost
                    
                    // Refresh the grid
                    this.BindDocumentsGrid(Convert.ToInt32(this.hdProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(this.hdCurrencyID.Value));
                    // Add the total amount
                    this.ProjectPriceTotal(Convert.ToInt32(this.hdProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(this.hdCurrencyID.Value), this.tbProjectTotal);
                    this.CreateTable(Convert.ToInt32(this.hdDocumentID.Value), Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(this.hdCurrencyID.Value), ref this.Table1);
                    break;

            }

        }

        protected void RadGrid1_ItemCommand(object sender, GridCommandEventArgs e)
        {
            // Only a RowClick on a data row picks a document. The ID comes from the grid's
            // DataKeyValues, so the grid must list ID among its data key names. Unlike
            // GRIDROWSELECTED, this stores the ID in hdDocumentID, so later Refresh and calculator
            // postbacks reuse it.
            if (e.CommandName == "RowClick" && e.Item is Telerik.Web.UI.GridDataItem)
            {
                e.Item.Selected = true;
                // Create the detail
                int iDocumentID = Convert.ToInt32(e.Item.OwnerTableView.DataKeyValues[e.Item.ItemIndex]["ID"]);
                this.hdDocumentID.Value = iDocumentID.ToString();
                this.PanelPricing.Visible = true;
                this.HlPrint.Visible = true;
                // Refresh the grid
                this.BindDocumentsGrid(Convert.ToInt32(this.hdProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(this.hdCurrencyID.Value));
                // Add the total amount
                this.ProjectPriceTotal(Convert.ToInt32(this.hdProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(this.hdCurrencyID.Value), this.tbProjectTotal);

                this.CreateTable(iDocumentID, Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(this.hdCurrencyID.Value), ref this.Table1);
            }
        }

        #endregion

        #region External Cost Calc

        /// <summary>
        /// Initializes the external cost calculator.
        /// </summary>
        public void InitializeExternalCost()
        {
            // Brings the vendor's per-currency cost entries in line with the selected document
            // before drawing, so CreateTable finds an entry for each currency the vendor priced
            // in.
            this.UpdateForeignCurrencies(Convert.ToInt32(this.hdDocumentID.Value), Convert.ToInt32(Session["SelectedVendorID"]));
            this.CreateTable();
        }

        /// <summary>
        /// Synchronizes the extended cost entries with the currencies used by the vendor.
        /// </summary>
        /// <param name="iDocumentID">The i document ID.</param>
        /// <param name="iVendorID">The i vendor ID.</param>
        protected void UpdateForeignCurrencies(int iDocumentID, int iVendorID)
        {
            // Gets the currencies the vendor used in this document. An extended cost entry is
            // added for each currency that has none, then entries whose currency is no longer in
            // that list are removed. A currency that already has entries keeps them as they are.
            BeldeRen.CurrencyList oCurrencies = new BeldeRen.CurrencyList();
            oCurrencies.LoadVendorDocumentCurrencies(iDocumentID, iVendorID);

            // Add an entry for each currency that does not have one yet
            foreach (BeldeRen.Currency oCurrency in oCurrencies)
            {
                BeldeRen.DocumentExtendedCostList oCurrencyCosts = new BeldeRen.DocumentExtendedCostList(false);
                oCurrencyCosts.Load(iVendorID, iDocumentID, oCurrency.ID);
                // An entry is added only when none exists, so repeated calls do not create copies
                // for the same currency.
                if (oCurrencyCosts.Count == 0)
                {
                    oCurrencyCosts.Add(iVendorID, oCurrency.ID, iDocumentID);
                }
            }

            // Remove entries for currencies that are no longer used
            BeldeRen.DocumentExtendedCostList oAllCosts = new BeldeRen.DocumentExtendedCostList(false);
            oAllCosts.Load(iVendorID, iDocumentID);
            foreach (BeldeRen.DocumentExtendedCost oCost in oAllCosts)
            {
                // ItemByID returns null for a currency outside the vendor's list, which marks that
                // entry for removal.
                if (oCurrencies.ItemByID(oCost.CurrencyID) == null)
                {
                    oAllCosts.Remove(oCost.ID);
                }
            }
        }

        /// <summary>
        /// Builds the external cost calculator for the document in hdDocumentID and the session
        /// vendor, only when the ViewVendorExtendedCost product feature is on. From top to bottom:
        /// bid-currency rows, the local component, other costs, a running total, the evaluated
        /// total and a per-currency summary. Each editable box posts a "FLAG|COLUMN,ID" prefix
        /// through tbClicked or ddlChanged, which ButtonActionExternalCost_Click parses. Rows are
        /// appended to TableExternalCost as they are built.
        /// </summary>
        protected void CreateTable()
        {
            if (BeldeRen.Utils.Globals.isProductFeature(BeldeRen.Utils.ProductFeatures.ViewVendorExtendedCost))
            {
                // total adds up every line below, converted to the project currency. The total row
                // shows it, and the evaluated row multiplies it by EvaluationFactor.
                decimal total = 0; //for ec build up
                //The table should only show cost build up for extended cost ex:multipliers and individual costs that makes up the total additional cost
                //Additional cost that is not ec should not show on this table
                BeldeRen.Document oDocument = new BeldeRen.Document(Convert.ToInt32(hdDocumentID.Value), this.UserID);
                BeldeRen.Project oProject = new BeldeRen.Project(oDocument.ProjectID, this.UserID);
                BeldeRen.CurrencyList oCurrencies = new BeldeRen.CurrencyList();
                // The supported currencies fill the other-external-cost dropdown and drive the
                // summary rows. When the list is empty, the other external cost row is left out.
                oCurrencies.LoadSupportedCurrencies(oProject.ID);

                TextBox oText = new TextBox();
                TableRow tbr = new TableRow();
                TextBox tb = new TextBox();
                tbr.CssClass = "elreNo_DetailHeading";
                TableCell tbc = new TableCell();
                // The calculator has five columns, in order: item, cost, multiplier, comments and
                // extended cost. Spanning rows use 5, and the total row uses 4 plus its value
                // cell.
                tbc.ColumnSpan = 5;
                tbc.HorizontalAlign = HorizontalAlign.Center;
                tbc.Text = this.GetLocalResourceObject("ExternalCostCalculator").ToString();
                tbr.Cells.Add(tbc);
                TableExternalCost.Rows.Add(tbr);

                //table header
                tbr = new TableRow();
                tbr.CssClass = "elreNo_EC_Header";
                tbc = new TableCell();
                tbc.Text = this.GetLocalResourceObject("Item").ToString();
                tbc.HorizontalAlign = HorizontalAlign.Center;
                tbr.Cells.Add(tbc);
                tbc = new TableCell();
                tbc.Text = this.GetLocalResourceObject("cost").ToString();
                tbc.HorizontalAlign = HorizontalAlign.Center;
                tbr.Cells.Add(tbc);
                tbc = new TableCell();
                tbc.Text = this.GetLocalResourceObject("Multiplier").ToString();
                tbc.HorizontalAlign = HorizontalAlign.Center;
                tbr.Cells.Add(tbc);
                tbc = new TableCell();
                tbc.Text = this.GetLocalResourceObject("Comments").ToString();
                tbc.HorizontalAlign = HorizontalAlign.Center;
                tbr.Cells.Add(tbc);
                tbc = new TableCell();
                tbc.Text = this.GetLocalResourceObject("ExtCost").ToString();
                tbc.HorizontalAlign = HorizontalAlign.Center;
                tbr.Cells.Add(tbc);
                TableExternalCost.Rows.Add(tbr);
                //end header row

                //needs a subheader Document Name:
                tbr = new TableRow();
                tbr.CssClass = "elreNo_DetailHeadingSmall";
                tbc = new TableCell();
                tbc.Text = oDocument.Name;
                tbc.ColumnSpan = 5;
                tbr.Cells.Add(tbc);
                TableExternalCost.Rows.Add(tbr);

                //help text row
                tbr = new TableRow();
                tbr.CssClass = "elreNo_InfoText";
                tbc = new TableCell();
                tbc.Text = this.GetLocalResourceObject("BidCurrencyListedHere").ToString();
                tbr.Cells.Add(tbc);
                tbc = new TableCell();
                tbc.Text = this.GetLocalResourceObject("TotalValuerPerCurrency").ToString();
                tbr.Cells.Add(tbc);
                tbc = new TableCell();
                tbc.Text = this.GetLocalResourceObject("FillinMultiplier").ToString();
                tbr.Cells.Add(tbc);
                tbc = new TableCell();
                tbc.Text = this.GetLocalResourceObject("CommentsMayBeEntered").ToString();
                tbr.Cells.Add(tbc);
                tbc = new TableCell();
                tbc.Text = this.GetLocalResourceObject("ExtendedCost").ToString();
                tbr.Cells.Add(tbc);
                TableExternalCost.Rows.Add(tbr);

                //forign cost  header row
                tbr = new TableRow();
                tbr.CssClass = "elreNo_BidExt_Header";
                tbc = new TableCell();
                tbc.Text = this.GetLocalResourceObject("BidRelatedExtCost").ToString();
                tbc.ColumnSpan = 5;
                tbr.Cells.Add(tbc);
                TableExternalCost.Rows.Add(tbr);
                //end forign cost header

                //----------start extended                
                //for each multi currency bid item  load it up
                BeldeRen.DocumentExtendedCostList extBids = new BeldeRen.DocumentExtendedCostList(false);
                // Loops over the extended cost entries for the session vendor and document, one
                // per bid currency once UpdateForeignCurrencies has run. Each entry produces a
                // component row and an external cost row.
                extBids.Load(Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(hdDocumentID.Value));
                foreach (BeldeRen.DocumentExtendedCost extBid in extBids)
                {
                    //extended currency row - non ec
                    tbr = new TableRow();
                    tbr.CssClass = "elreNo_EC_Foreign";
                    tbc = new TableCell();
                    tbc.Text = string.Format(this.GetLocalResourceObject("Component").ToString(), extBid.CurrencyName);
                    tbc.HorizontalAlign = HorizontalAlign.Left;
                    tbr.Cells.Add(tbc);
                    //end row
                    // Allow Currencies to have multiplier
                    tbc = new TableCell();

                    // The cost cell is the document's non-EF pricing total in the entry's own
                    // currency, shown in that currency's format.
                    tbc.Text = BeldeRen.Document.GetPricingCurrencyNonEFTotal(oDocument.ID, extBid.VendorID, extBid.CurrencyID, this.UserID).ToString(extBid.CurrencyFormat);
                    tbc.HorizontalAlign = HorizontalAlign.Right;
                    tbr.Cells.Add(tbc);
                    tbc = new TableCell();
                    tb = new TextBox();
                    tbc.Controls.Add(tb);
                    tb.Style.Add(HtmlTextWriterStyle.TextAlign, "right");
                    // The multiplier is shown rounded to 2 places. The keypress filter is given
                    // the current culture's decimal separator, the same culture Convert.ToDecimal
                    // uses when the handler parses the value.
                    tb.Text = Math.Round(extBid.ForeignCompomentMultiplier, 2).ToString();
                    tb.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',true, false,this.value, event) ", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                    tb.Attributes.Add("onclick", "this.focus(); this.select();");
                    // On blur, the box posts the EXTENDED|EXDMULTIPLIER prefix with this entry's
                    // ID. The handler then recomputes ExternalForeignCost from the multiplier.
                    tb.Attributes.Add("onblur", string.Format("return tbClicked('EXTENDED|EXDMULTIPLIER,{0}',this);", extBid.ID));
                    tbc.HorizontalAlign = HorizontalAlign.Right;
                    tbr.Cells.Add(tbc);

                    
                    //multiplier comment cell
                    tbc = new TableCell();
                    tb = new TextBox();
                    tb.Rows = 2;
                    tb.TextMode = TextBoxMode.MultiLine;
                    tb.Text = extBid.ForeignComponentMultiplierComments;
                    tb.Attributes.Add("onblur", string.Format("return tbClicked('EXTENDED|EXDMULTIPLIERCOMMENT,{0}',this);", extBid.ID));
                    tbc.Controls.Add(tb);
                    tbr.Cells.Add(tbc);
                    //end comment cell

                    decimal curRate = 1;

                    tbc = new TableCell();
                    // curRate stays 1 for the project currency. Otherwise the project's exchange
                    // rate for the entry's currency converts the component total into the project
                    // currency. Example: 1,000 at a rate of 15 adds 15,000 to total.
                    if (oProject.CurrencyID != extBid.CurrencyID)
                    {
                        curRate = BeldeRen.Currency.GetProjectExchangeRate(oProject.ID, extBid.CurrencyID);
                    }

                    tbc.Text = (BeldeRen.Document.GetPricingCurrencyNonEFTotal(oDocument.ID, extBid.VendorID, extBid.CurrencyID, this.UserID) * curRate).ToString(oProject.CurrencyFormat);
                    tbc.HorizontalAlign = HorizontalAlign.Right;
                    total = total + Convert.ToDecimal(BeldeRen.Document.GetPricingCurrencyNonEFTotal(oDocument.ID, extBid.VendorID, extBid.CurrencyID, this.UserID) * curRate);
                    tbr.Cells.Add(tbc);


                    TableExternalCost.Rows.Add(tbr);

                    //end ext cost items
                    //ext cost row
                    tbr = new TableRow();
                    tbc = new TableCell();
                    tbr.CssClass = "elreNo_EC_Foreign2";
                    tbc.CssClass = "elreNo_EC_Foreign2";
                    tbc.Text = string.Format(this.GetLocalResourceObject("ExternalCost").ToString(), extBid.CurrencyName);
                    tbc.HorizontalAlign = HorizontalAlign.Left;
                    tbr.Cells.Add(tbc);

                    tbc = new TableCell();
                    tbc.CssClass = "elreNo_EC_Foreign2";
                    tb = new TextBox();
                    tb.Style.Add(HtmlTextWriterStyle.TextAlign, "right");
                    tb.Text = extBid.ExternalForeignCost.ToString(extBid.CurrencyFormat);
                    tb.Attributes.Add("onFocus", string.Format("return tbFocus(this,{0});", extBid.ExternalForeignCost));
                    tb.Attributes.Add("onclick", "this.focus(); this.select();");
                    tb.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                    tb.Attributes.Add("onblur", string.Format("return tbClicked('EXTENDED|EXDCOST,{0}',this);", extBid.ID));
                    tbc.Controls.Add(tb);
                    tbc.HorizontalAlign = HorizontalAlign.Right;
                    tbr.Cells.Add(tbc);

                    tbc = new TableCell();
                    tbc.CssClass = "elreNo_EC_Foreign2";
                    tbc.Text = "&nbsp;";
                    tbr.Cells.Add(tbc);

                    tbc = new TableCell();
                    tbc.CssClass = "elreNo_EC_Foreign2";
                    tb = new TextBox();
                    tb.Rows = 2;
                    tb.TextMode = TextBoxMode.MultiLine;
                    tb.Text = extBid.ExternalCostComments;
                    tb.Attributes.Add("onblur", string.Format("return tbClicked('EXTENDED|EXDCOMMENT,{0}',this);", extBid.ID));
                    tbc.Controls.Add(tb);
                    tbr.Cells.Add(tbc);
                    //end comment cell

                    tbc = new TableCell();
                    tbc.CssClass = "elreNo_EC_Foreign2";
                    tbc.HorizontalAlign = HorizontalAlign.Right;

                    decimal decTemp;
                    // The external foreign cost uses the same rate. Example: 100 at a rate of 15
                    // adds 1,500. In the project currency it is added unchanged.
                    if (oProject.CurrencyID == extBid.CurrencyID)
                    {
                        decTemp = extBid.ExternalForeignCost;
                    }
                    else
                    {
                        decTemp = extBid.ExternalForeignCost * curRate;
                    }

                    tbc.Text = decTemp.ToString(oProject.CurrencyFormat);
                    tbr.Cells.Add(tbc);
                    total = total + Convert.ToDecimal(decTemp);
                    TableExternalCost.Rows.Add(tbr);
                    //end ec row
                }//end ext cost foreach
                //----------end extended

                BeldeRen.DocumentExternalCostList oEXTCost = new BeldeRen.DocumentExternalCostList(false);
                oEXTCost.Load(Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(hdDocumentID.Value));
                BeldeRen.DocumentExternalCost oExtCost = null;
                // One external cost record is used per vendor and document. It is created when
                // missing, and otherwise the first one loaded is taken. Its ID is attached to
                // every EXTRA action below.
                if (oEXTCost.Count == 0)
                {
                    oExtCost = oEXTCost.Add(Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(hdDocumentID.Value));
                }
                else
                {
                    oExtCost = oEXTCost[0];
                }
                int iExtCostID = oExtCost.ID;
                //-------------start local cost items
                tbr = new TableRow();
                tbr.CssClass = "elreNo_EC_Foreign";
                tbc = new TableCell();
                tbc.Text = this.GetLocalResourceObject("LocalComponent").ToString();
                tbc.HorizontalAlign = HorizontalAlign.Left;
                tbr.Cells.Add(tbc);
                tbc = new TableCell();
                // The local component is the local pricing total in the project currency. It
                // appears in both the cost and extended columns but is added to total only once,
                // further down.
                tbc.Text = tbc.Text = BeldeRen.Document.GetLocalPricingTotal(oDocument.ID, oExtCost.VendorID, oProject.CurrencyID, this.UserID).ToString(oProject.CurrencyFormat);
                tbc.HorizontalAlign = HorizontalAlign.Right;
                tbr.Cells.Add(tbc);

                tbc = new TableCell();
                tb = new TextBox();
                tbc.Controls.Add(tb);
                tb.Style.Add(HtmlTextWriterStyle.TextAlign, "right");
                tb.Text = Math.Round(oExtCost.LocalCompomentMutiplier, 2).ToString();
                tb.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                tb.Attributes.Add("onclick", "this.focus(); this.select();");
                // On blur, the box posts EXTRA|EXTMULTIPLIER. The handler sets ExternalLocalCost
                // to this multiplier times the local pricing total.
                tb.Attributes.Add("onblur", string.Format("return tbClicked('EXTRA|EXTMULTIPLIER,{0}',this);", iExtCostID));
                tbc.HorizontalAlign = HorizontalAlign.Right;
                tbr.Cells.Add(tbc);
                //end local cost multi
                tbc = new TableCell();
                tb = new TextBox();
                tb.Rows = 2;
                tb.TextMode = TextBoxMode.MultiLine;
                tb.Text = oExtCost.LocalComMultiplierComments;
                tb.Attributes.Add("onblur", string.Format("return tbClicked('EXTRA|EXTMULTIPLIERCOMMENT,{0}',this);", iExtCostID));
                tbc.Controls.Add(tb);
                tbr.Cells.Add(tbc);
                //end row
                tbc = new TableCell();
                tbc.Text = tbc.Text = BeldeRen.Document.GetLocalPricingTotal(oDocument.ID, oExtCost.VendorID, oProject.CurrencyID, this.UserID).ToString(oProject.CurrencyFormat);
                tbc.HorizontalAlign = HorizontalAlign.Right;
                tbr.Cells.Add(tbc);
                total = total + BeldeRen.Document.GetLocalPricingTotal(oDocument.ID, oExtCost.VendorID, oProject.CurrencyID, this.UserID);

                TableExternalCost.Rows.Add(tbr);
                //end ext cost items

                //ext cost row
                tbr = new TableRow();
                tbc = new TableCell();
                tbr.CssClass = "elreNo_EC_Foreign";
                tbc.Text = this.GetLocalResourceObject("ExternalLocalCost").ToString();
                tbc.HorizontalAlign = HorizontalAlign.Left;
                tbr.Cells.Add(tbc);

                tbc = new TableCell();
                tb = new TextBox();
                tb.Style.Add(HtmlTextWriterStyle.TextAlign, "Right");
                tb.Text = oExtCost.ExternalLocalCost.ToString(oProject.CurrencyFormat);
                tb.Attributes.Add("onFocus", string.Format("return tbFocus(this,{0});", oExtCost.ExternalLocalCost));
                tb.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                tb.Attributes.Add("onclick", "this.focus(); this.select();");
                tb.Attributes.Add("onblur", string.Format("return tbClicked('EXTRA|EXTLOCALCOST,{0}',this);", iExtCostID));
                tbc.Controls.Add(tb);
                tbc.HorizontalAlign = HorizontalAlign.Right;
                tbr.Cells.Add(tbc);

                tbc = new TableCell();
                tbc.Text = "";
                tbr.Cells.Add(tbc);

                tbc = new TableCell();
                tb = new TextBox();
                tb.Rows = 2;
                tb.TextMode = TextBoxMode.MultiLine;
                tb.Text = oExtCost.ExternalCostComments;
                tb.Attributes.Add("onblur", string.Format("return tbClicked('EXTRA|EXTLOCALCOSTCOMMENT,{0}',this);", iExtCostID));
                tbc.Controls.Add(tb);
                tbr.Cells.Add(tbc);

                tbc = new TableCell();
                tbc.Text = oExtCost.ExternalLocalCost.ToString(oProject.CurrencyFormat);
                tbc.HorizontalAlign = HorizontalAlign.Right;
                tbr.Cells.Add(tbc);
                // The external local cost is already in the project currency, so it is added to
                // total without conversion.
                total = total + oExtCost.ExternalLocalCost;
                TableExternalCost.Rows.Add(tbr);
                //end ec row

                //end local cost

                //start other extended cost header
                tbr = new TableRow();
                tbr.CssClass = "elreNo_OtherExt_Header";
                tbc = new TableCell();
                tbc.Text = this.GetLocalResourceObject("AdditionalExternalCost").ToString();
                tbc.ColumnSpan = 5;
                tbr.Cells.Add(tbc);
                TableExternalCost.Rows.Add(tbr);
                //end other ext cost header
                if (oCurrencies.Count != 0) // if there are additional cost currencies
                {
                    // Built only when supported currencies exist. Without them, the other external
                    // cost is neither shown nor added to total.
                    tbr = new TableRow();
                    tbr.CssClass = "elreNo_EC_Other";
                    tbc = new TableCell();
                    tbc.Text = this.GetLocalResourceObject("OtherExternalCost").ToString();
                    tbc.HorizontalAlign = HorizontalAlign.Left;
                    tbr.Cells.Add(tbc);

                    tbc = new TableCell();
                    tb = new TextBox();
                    tb.Style.Add(HtmlTextWriterStyle.TextAlign, "right");
                    // A record with currency ID 0 is shown with the first supported currency, and
                    // that currency is also used for the conversion below.
                    if (oExtCost.OtherExternalCurrencyID == 0)
                    {
                        oExtCost.OtherExternalCurrencyID = oCurrencies[0].ID;
                    }
                    tb.Text = oExtCost.OtherExternalCost.ToString(oExtCost.OtherExternalCurrencyFormat);
                    tb.Attributes.Add("onFocus", string.Format("return tbFocus(this,{0});", oExtCost.OtherExternalCost));
                    tb.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                    tb.Attributes.Add("onclick", "this.focus(); this.select();");
                    tb.Attributes.Add("onblur", string.Format("return tbClicked('EXTRA|EXTCOST,{0}',this);", iExtCostID));
                    tbc.Controls.Add(tb);
                    tbc.HorizontalAlign = HorizontalAlign.Right;
                    tbr.Cells.Add(tbc);

                    tbc = new TableCell();
                    DropDownList cmbCurrency = new DropDownList();
                    cmbCurrency.Attributes.Add("onchange", string.Format("return ddlChanged('EXTRA|EXTCOSTCURRENCY,{0}', this);", iExtCostID));
                    tbc.HorizontalAlign = HorizontalAlign.Right;
                    cmbCurrency.DataSource = oCurrencies;
                    cmbCurrency.DataTextField = "Name";
                    cmbCurrency.DataValueField = "ID";
                    cmbCurrency.DataBind();
                    // Setting SelectedValue to an ID that is not in the list throws. The empty
                    // catch then leaves the dropdown on its first item.
                    try
                    {
                        if (oExtCost.OtherExternalCurrencyID > 0)
                        {
                            cmbCurrency.SelectedValue = oExtCost.OtherExternalCurrencyID.ToString();
                        }
                    }
                    catch
                    {
                    }
                    tbc.Controls.Add(cmbCurrency);
                    tbr.Cells.Add(tbc);

                    tbc = new TableCell();
                    tbc.Text = oExtCost.OtherCostComments;
                    tb = new TextBox();
                    tb.Rows = 2;
                    tb.TextMode = TextBoxMode.MultiLine;
                    tb.Text = oExtCost.OtherCostComments;
                    tb.Attributes.Add("onblur", string.Format("return tbClicked('EXTRA|EXTCOSTCOMMENT,{0}',this);", iExtCostID));
                    tbc.Controls.Add(tb);
                    tbr.Cells.Add(tbc);

                    tbc = new TableCell();
                    decimal tempAltTotal; //also for each extra cost line
                    // A currency other than the project's is converted with the project exchange
                    // rate. Example: 200 at a rate of 15 adds 3,000. In the project currency the
                    // amount is added unchanged.
                    if (oProject.CurrencyID != oExtCost.OtherExternalCurrencyID)
                    {
                        tbc.Text = (oExtCost.OtherExternalCost * BeldeRen.Currency.GetProjectExchangeRate(oProject.ID, oExtCost.OtherExternalCurrencyID)).ToString(oProject.CurrencyFormat);
                        tempAltTotal = oExtCost.OtherExternalCost * BeldeRen.Currency.GetProjectExchangeRate(oProject.ID, oExtCost.OtherExternalCurrencyID);
                    }
                    else
                    {
                        tbc.Text = oExtCost.OtherExternalCost.ToString(oExtCost.OtherExternalCurrencyFormat);
                        tempAltTotal = oExtCost.OtherExternalCost;
                    }
                    tbc.HorizontalAlign = HorizontalAlign.Right;
                    tbr.Cells.Add(tbc);
                    total = total + Convert.ToDecimal(tempAltTotal);

                    TableExternalCost.Rows.Add(tbr);

                }
                //ext cost row
                tbr = new TableRow();
                tbr.CssClass = "elreNo_EC_Other";
                tbc = new TableCell();
                tbc.Text = this.GetLocalResourceObject("OtherLocalCost").ToString();
                tbc.HorizontalAlign = HorizontalAlign.Left;
                tbr.Cells.Add(tbc);

                tbc = new TableCell();
                tb = new TextBox();
                tb.Style.Add(HtmlTextWriterStyle.TextAlign, "right");
                tb.Text = oExtCost.OtherLocalCost.ToString(oProject.CurrencyFormat);
                tb.Attributes.Add("onFocus", string.Format("return tbFocus(this,{0});", oExtCost.OtherLocalCost));
                tb.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                tb.Attributes.Add("onclick", "this.focus(); this.select();");
                tb.Attributes.Add("onblur", string.Format("return tbClicked('EXTRA|OTHERCOST,{0}',this);", iExtCostID));
                tbc.Controls.Add(tb);
                tbc.HorizontalAlign = HorizontalAlign.Right;
                tbr.Cells.Add(tbc);

                tbc = new TableCell();
                tbc.Text = "";
                tbr.Cells.Add(tbc);

                tbc = new TableCell();
                tb = new TextBox();
                tb.Rows = 2;
                tb.TextMode = TextBoxMode.MultiLine;
                tb.Text = oExtCost.OtherLocalCostComments;
                tb.Attributes.Add("onblur", string.Format("return tbClicked('EXTRA|OTHERCOSTCOMMENT,{0}',this);", iExtCostID));
                tbc.Controls.Add(tb);
                tbr.Cells.Add(tbc);

                TableExternalCost.Rows.Add(tbr);

                // The other local cost is entered in the project currency and is added to total
                // without conversion.
                tbc = new TableCell();
                tbc.Text = oExtCost.OtherLocalCost.ToString(oProject.CurrencyFormat);
                tbr.Cells.Add(tbc);
                total = total + Convert.ToDecimal(oExtCost.OtherLocalCost);
                tbc.HorizontalAlign = HorizontalAlign.Right;
                TableExternalCost.Rows.Add(tbr);
                //end ext cost row


                // total
                tbr = new TableRow();
                tbr.CssClass = "elreNo_EC_TEC";
                tbc = new TableCell();
                tbc.Text = this.GetLocalResourceObject("TotalBidExternalCost").ToString();
                tbc.ColumnSpan = 4;
                tbr.Cells.Add(tbc);
                tbc = new TableCell();
                // Example: 15,000 + 1,500 from a bid currency, a local total of 5,000, 500
                // external local and 200 other local give 22,200.
                tbc.Text = total.ToString(oProject.CurrencyFormat);
                tbc.HorizontalAlign = HorizontalAlign.Right;
                tbr.Cells.Add(tbc);
                TableExternalCost.Rows.Add(tbr);
                //end tec row

                tbr = new TableRow();
                tbr.CssClass = "elreNo_EC_EF";
                tbc = new TableCell();
                tbc.Text = this.GetLocalResourceObject("EvaluationFactor").ToString();
                tbc.HorizontalAlign = HorizontalAlign.Right;
                tbr.Cells.Add(tbc);
                tbc = new TableCell();
                tb = new TextBox();
                tb.Style.Add(HtmlTextWriterStyle.TextAlign, "right");
                tb.Text = Math.Round(oExtCost.EvaluationFactor, 2).ToString();
                tb.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                tb.Attributes.Add("onclick", "this.focus(); this.select();");
                tb.Attributes.Add("onblur", string.Format("return tbClicked('EXTRA|EFACTOR,{0}',this);", iExtCostID));
                tbc.Controls.Add(tb);
                tbc.HorizontalAlign = HorizontalAlign.Right;
                tbr.Cells.Add(tbc);

                tbc = new TableCell();
                tbc.Text = "";
                tbr.Cells.Add(tbc);
                tbc = new TableCell();
                tbc.Text = GetLocalResourceObject("TotalEvaluatedCost").ToString();
                tbc.HorizontalAlign = HorizontalAlign.Right;
                tbr.Cells.Add(tbc);
                tbc = new TableCell();
                // The evaluated cost is total times the record's EvaluationFactor. Example: 22,200
                // × 1.1 gives 24,420.
                tbc.Text = (total * oExtCost.EvaluationFactor).ToString(oProject.CurrencyFormat);
                tbc.HorizontalAlign = HorizontalAlign.Right;
                tbr.Cells.Add(tbc);
                TableExternalCost.Rows.Add(tbr);

                //new sumary header
                tbr = new TableRow();
                tbc = new TableCell();
                tbc.Text = GetLocalResourceObject("SummaryCurrencyAndContract").ToString();
                tbr.CssClass = "elreNo_EC_Header";
                tbc.ColumnSpan = 5;
                tbr.Cells.Add(tbc);
                TableExternalCost.Rows.Add(tbr);


                // The project currency is added to the summary list when it has a positive total
                // but is not among the supported currencies. It is added through m_Items directly.
                if (GetCurrencyTotal(oProject.CurrencyID) > 0
                    && oCurrencies.ItemByID(oProject.CurrencyID) == null)
                {
                    oCurrencies.m_Items.Add(new BeldeRen.Currency(oProject.CurrencyID, ""));
                }
                // totnum counts the summary rows written. The first row carries the vendor cost
                // total, the second the extra cost total, and later rows get blank cells.
                // Currencies whose total is zero or negative get no row.
                int totnum = 0;
                foreach (BeldeRen.Currency Curr in oCurrencies)
                {
                    if (GetCurrencyTotal(Curr.ID) > 0)
                    {
                        tbr = new TableRow();
                        tbr.CssClass = "elreNo_EC_Summary";
                        tbc = new TableCell();
                        tbc.Text = string.Format(this.GetLocalResourceObject("Total").ToString(), Curr.Name);
                        tbc.HorizontalAlign = HorizontalAlign.Left;
                        tbr.Cells.Add(tbc);
                        tbc = new TableCell();
                        tbc.Text = GetCurrencyTotal(Curr.ID).ToString(Curr.CurrencyFormat);
                        tbc.HorizontalAlign = HorizontalAlign.Right;
                        tbr.Cells.Add(tbc);

                        tbc = new TableCell();
                        tbc.Text = "";
                        tbr.Cells.Add(tbc);

                        switch (totnum)
                        {
                            case 0:
                                tbc = new TableCell();
                                tbc.Text = GetLocalResourceObject("VendorCost").ToString();
                                tbc.HorizontalAlign = HorizontalAlign.Right;
                                tbr.Cells.Add(tbc);
                                tbc = new TableCell();
                                tbc.Text = GetTotalVendorCost().ToString(oProject.CurrencyFormat);
                                tbc.HorizontalAlign = HorizontalAlign.Right;
                                tbr.Cells.Add(tbc);
                                break;
                            case 1:
                                tbc = new TableCell();
                                tbc.Text = this.GetLocalResourceObject("ExtraCost").ToString();
                                tbc.HorizontalAlign = HorizontalAlign.Right;
                                tbr.Cells.Add(tbc);
                                tbc = new TableCell();
                                tbc.Text = GetTotalExtraCost().ToString(oProject.CurrencyFormat);
                                tbc.HorizontalAlign = HorizontalAlign.Right;
                                tbr.Cells.Add(tbc);
                                break;
                            default:
                                tbc = new TableCell();
                                tbc.Text = "";
                                tbc.HorizontalAlign = HorizontalAlign.Right;
                                tbr.Cells.Add(tbc);
                                tbc = new TableCell();
                                tbc.Text = "";
                                tbc.HorizontalAlign = HorizontalAlign.Right;
                                tbr.Cells.Add(tbc);
                                break;
                        }
                        TableExternalCost.Rows.Add(tbr);
                        totnum++;
                    }

                }
                //edge case fixes tax on the local only
                if (totnum == 0)
                {
                    // When no currency row was written, totnum is raised to 1 here, so the block
                    // below still adds the extra cost row.
                    tbr = new TableRow();
                    tbr.CssClass = "elreNo_EC_Summary";

                    tbc = new TableCell();
                    tbc.Text = "";
                    tbc.HorizontalAlign = HorizontalAlign.Right;
                    tbr.Cells.Add(tbc);
                    tbc = new TableCell();
                    tbc.Text = "";
                    tbc.HorizontalAlign = HorizontalAlign.Right;
                    tbr.Cells.Add(tbc);
                    tbc = new TableCell();
                    tbc.Text = "";
                    tbr.Cells.Add(tbc);


                    tbc = new TableCell();
                    tbc.Text = this.GetLocalResourceObject("ExtraCost").ToString();
                    tbc.HorizontalAlign = HorizontalAlign.Right;
                    tbr.Cells.Add(tbc);
                    tbc = new TableCell();
                    tbc.Text = GetTotalVendorCost().ToString(oProject.CurrencyFormat);
                    tbc.HorizontalAlign = HorizontalAlign.Right;
                    tbr.Cells.Add(tbc);

                    totnum++;
                }

                // With exactly one summary row, the extra cost never got a slot, so it gets its
                // own row with three blank leading cells.
                if (totnum == 1)
                {
                    tbr = new TableRow();
                    tbr.CssClass = "elreNo_EC_Summary";

                    tbc = new TableCell();
                    tbc.Text = "";
                    tbc.HorizontalAlign = HorizontalAlign.Right;
                    tbr.Cells.Add(tbc);
                    tbc = new TableCell();
                    tbc.Text = "";
                    tbc.HorizontalAlign = HorizontalAlign.Right;
                    tbr.Cells.Add(tbc);
                    tbc = new TableCell();
                    tbc.Text = "";
                    tbr.Cells.Add(tbc);


                    tbc = new TableCell();
                    tbc.Text = this.GetLocalResourceObject("ExtraCost").ToString();
                    tbc.HorizontalAlign = HorizontalAlign.Right;
                    tbr.Cells.Add(tbc);
                    tbc = new TableCell();
                    tbc.Text = GetTotalExtraCost().ToString(oProject.CurrencyFormat);
                    tbc.HorizontalAlign = HorizontalAlign.Right;
                    tbr.Cells.Add(tbc);

                    TableExternalCost.Rows.Add(tbr);
                }

            }
        }

        protected decimal GetTotalExtraCost()
        {
            // Both inputs come from page state, so a document must be selected and a session
            // vendor stored before this is called.
            int iDocumentID = Convert.ToInt32(this.hdDocumentID.Value);
            int iVendorUnitID = Convert.ToInt32(Session["SelectedVendorID"]);
            return BeldeRen.Document.GetPricingExtendedCost(iDocumentID, iVendorUnitID, this.UserID);
        }

        protected decimal GetTotalVendorCost()
        {
            // The non-EF pricing total of the selected document in the project's own currency. The
            // first summary row shows it.
            int iDocumentID = Convert.ToInt32(this.hdDocumentID.Value);
            BeldeRen.Document oDocument = new BeldeRen.Document(iDocumentID, this.UserID);
            BeldeRen.Project oProject = new BeldeRen.Project(oDocument.ProjectID, this.UserID);

            int iVendorUnitID = Convert.ToInt32(Session["SelectedVendorID"]);

            return BeldeRen.Document.GetPricingTotalWithoutEF(iDocumentID, iVendorUnitID, oProject.CurrencyID, this.UserID);
        }

        protected decimal GetCurrencyTotal(int iCurrencyID)
        {
            // Totals, without conversion, what this vendor's document costs in one currency. For
            // the project currency: external local cost, other local cost and the local pricing
            // total. For the other-external currency: the other external cost. For any non-project
            // currency: the non-EF pricing total. For every currency: the external foreign cost of
            // its first extended entry. Example: a bid currency with 1,000 priced and 100 external
            // gives 1,100.
            int iDocumentID = Convert.ToInt32(this.hdDocumentID.Value);
            int iVendorUnitID = Convert.ToInt32(Session["SelectedVendorID"]);
            BeldeRen.Document oDocument = new BeldeRen.Document(iDocumentID, this.UserID);
            BeldeRen.Project oProject = new BeldeRen.Project(oDocument.ProjectID, this.UserID);
            BeldeRen.DocumentExternalCostList extType = new BeldeRen.DocumentExternalCostList(false);
            extType.Load(Convert.ToInt32(Session["SelectedVendorID"]), Convert.ToInt32(hdDocumentID.Value));
            decimal ret = 0;
            // Without an external cost record, only the pricing total and the extended entry part
            // count.
            if (extType.Count > 0)
            {
                BeldeRen.DocumentExternalCost e1 = extType[0];
                if (iCurrencyID == oProject.CurrencyID)
                {
                    ret = ret + e1.ExternalLocalCost;
                    ret = ret + e1.OtherLocalCost;
                    ret = ret + BeldeRen.Document.GetLocalPricingTotal(iDocumentID, iVendorUnitID, oProject.CurrencyID, this.UserID);
                }
                // Both this check and the project-currency check can match when the other external
                // cost is set in the project currency.
                if (iCurrencyID == e1.OtherExternalCurrencyID)
                {
                    ret = ret + e1.OtherExternalCost;
                }
            }

            BeldeRen.DocumentExtendedCostList extCost = new BeldeRen.DocumentExtendedCostList(false);
            
            if (iCurrencyID != oProject.CurrencyID)
            {
                ret = ret + BeldeRen.Document.GetPricingCurrencyNonEFTotal(iDocumentID, iVendorUnitID, iCurrencyID, this.UserID);
            }

            extCost.Load(iVendorUnitID, iDocumentID, iCurrencyID);
            if (extCost.Count > 0)
            {
                BeldeRen.DocumentExtendedCost e1 = extCost[0];
                ret = ret + e1.ExternalForeignCost;
            }
            return ret;
        }

        protected void ButtonActionExternalCost_Click(object sender, EventArgs e)
        {
            // Check the action
            string strAction = this.hdButtonActionExternalCost.Value;
            // Parse out the values
            string[] arrAction = strAction.Split('|');
            // The document comes from hdDocumentID, not from the posted value. It only feeds the
            // local pricing total used by EXTMULTIPLIER.
            int iDocumentID = Convert.ToInt32(this.hdDocumentID.Value);
            BeldeRen.Document oDocument = new BeldeRen.Document(iDocumentID, this.UserID);
            BeldeRen.Project oProject = new BeldeRen.Project(oDocument.ProjectID, this.UserID);

            // Get the ID's
            string[] arrIDs = arrAction[1].Split(new char[] { ',' }, 3);
            // The comma split is capped at 3 parts, so commas inside a typed comment stay in
            // strInput. The bar split is not capped, so text after a second bar never reaches
            // arrIDs.
            string strTableColumn = arrIDs[0];
            // Convert.ToInt32 and Convert.ToDecimal parse with the current culture, matching the
            // separator given to vNumbers. An empty or non-numeric value throws, and so does a
            // string with fewer than three comma parts.
            int iExtCostID = Convert.ToInt32(arrIDs[1]);
            string strInput = arrIDs[2];
            string strFlag = arrAction[0];
            switch (strFlag)
            {
                case "EXTRA":
                    // EXTRA actions change the vendor's single external cost record, which is
                    // loaded by the posted ID.
                    BeldeRen.DocumentExternalCost extCostFee = new BeldeRen.DocumentExternalCost(iExtCostID, "");
                    switch (strTableColumn)
                    {
                        case "EXTMULTIPLIER":
                            // A local multiplier also sets ExternalLocalCost to the multiplier
                            // times the local pricing total. Example: 0.1 with a local total of
                            // 5,000 stores 500.
                            extCostFee.LocalCompomentMutiplier = Convert.ToDecimal(strInput);
                            decimal decLCD = BeldeRen.Document.GetLocalPricingTotal(oDocument.ID, extCostFee.VendorID, oProject.CurrencyID, this.UserID);
                            extCostFee.ExternalLocalCost = Convert.ToDecimal(strInput) * decLCD;
                            break;
                        case "EXTMULTIPLIERCOMMENT":
                            extCostFee.LocalComMultiplierComments = strInput;
                            break;
                        case "EXTLOCALCOST":
                            // Typing the cost directly sets the multiplier to zero, so the stored
                            // cost no longer follows a multiplier.
                            extCostFee.ExternalLocalCost = Convert.ToDecimal(strInput);
                            extCostFee.LocalCompomentMutiplier = 0M;
                            break;
                        case "EXTLOCALCOSTCOMMENT":
                            extCostFee.ExternalCostComments = strInput;
                            break;
                        case "EXTCOST":
                            extCostFee.OtherExternalCost = Convert.ToDecimal(strInput);
                            break;
                        case "EXTCOSTCURRENCY":
                            // The value is the currency ID from the dropdown, parsed as an
                            // integer.
                            extCostFee.OtherExternalCurrencyID = Convert.ToInt32(strInput);
                            break;
                        case "EXTCOSTCOMMENT":
                            extCostFee.OtherCostComments = strInput;
                            break;
                        case "OTHERCOST":
                            extCostFee.OtherLocalCost = Convert.ToDecimal(strInput);
                            break;
                        case "OTHERCOSTCOMMENT":
                            extCostFee.OtherLocalCostComments = strInput;
                            break;
                        case "EFACTOR":
                            // This factor multiplies the calculator's running total in the
                            // evaluated cost row.
                            extCostFee.EvaluationFactor = Convert.ToDecimal(strInput);
                            break;
                    }
                    break;
                case "EXTENDED":
                    // Allow Currencies to have multiplier
                    BeldeRen.DocumentExtendedCost DEC = new BeldeRen.DocumentExtendedCost(iExtCostID, "");
                    switch (strTableColumn)
                    {
                        case "EXDMULTIPLIER":
                            // Example: a non-EF total of 10,000 in the entry's currency with
                            // multiplier 0.2 stores 2,000 as ExternalForeignCost.
                            DEC.ForeignCompomentMultiplier = Convert.ToDecimal(strInput);

                            DEC.ExternalForeignCost = BeldeRen.Document.GetPricingCurrencyNonEFTotal(DEC.DocumentID, DEC.VendorID, DEC.CurrencyID, this.UserID) * Convert.ToDecimal(strInput);
                            break;
                        case "EXDMULTIPLIERCOMMENT":
                            DEC.ForeignComponentMultiplierComments = strInput;
                            break;
                        case "EXDCOST":
                            DEC.ExternalForeignCost = Convert.ToDecimal(strInput);
                            // As with EXTLOCALCOST, a typed amount sets the currency's multiplier
                            // to zero.
                            DEC.ForeignCompomentMultiplier = 0M;
                            break;
                        case "EXDCOMMENT":
                            DEC.ExternalCostComments = strInput;
                            break;
                    }
                    break;

            }
            // Refresh rebuilds the grid, the totals and, for qualifying users, this calculator for
            // the document in hdDocumentID. It rebuilds nothing when that field is -1.
            this.Refresh();
        }

        #endregion

    }
}
