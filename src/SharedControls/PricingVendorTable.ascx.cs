/*
 * Builds a side-by-side price comparison table for one project's vendors inside the control's
 * Table1, using ASP.NET WebForms table controls. Initialize starts CreateTable, which loads the
 * filtered vendor list and then handles each document that has a heading needing vendor pricing.
 * For such a document it writes a name row, a vendor header row, a column heading row, heading
 * rows with per-response pricing rows, and a document subtotal row; a project total row ends the
 * table. Each row keeps two leading cells plus one block of five cells per vendor, or six when the
 * price evaluation factor is on. BindVendorList stores its result in the UPRL field on every call,
 * and the pricing and total rows read that field, so it must run before them.
 */
namespace SharedControls
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using BeldeRen;
    using BeldeRen.Utils;
    using Telerik.Web.UI;

    public partial class PricingVendorTable : BaseUserControl
    {
        protected int Vendors;
        /// <summary>
        /// Set to true once the filtered vendor list has at least one entry; CreateTable draws
        /// nothing while it stays false.
        /// </summary>
        protected bool HasVendor = false;
        /// <summary>
        /// Unit ID of the first vendor in the sorted list, used only when CreateTable loads a
        /// document to test whether it needs pricing rows.
        /// </summary>
        protected int iVendorUnitID = 0;
        /// <summary>
        /// Vendor list from the latest BindVendorList call; each call replaces it, and the pricing
        /// and total rows iterate it instead of taking the list as a parameter.
        /// </summary>
        protected UnitProjectLinkList UPRL;
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Entry point that draws the whole table for one project; Page_Load does nothing, so the
        /// table stays empty until the host control or page calls this.
        /// </summary>
        public void Initialize(int iProjectID)
        {
            this.CreateTable(iProjectID);
        }
        private void CreateTable(int iProjectID)
        {
            Project oProject = new Project(iProjectID, "");

            // Clearing first lets Initialize run again without stacking rows from an earlier
            // project.
            this.Table1.Rows.Clear();
            this.Table1.Attributes.Add("class", "elreNo_PropertyTable");
            // Also fills the UPRL field that the total row reads at the end.
            UnitProjectLinkList sbList = this.BindVendorList(iProjectID);
                

            // Only the first vendor is taken; the loop reads the first element, and for an empty
            // list the flag stays false.
            foreach (UnitProjectLink s in sbList)
            {
                this.HasVendor = true;
                this.iVendorUnitID = s.UnitID;
                break;
            }
            if (this.HasVendor)
            {
                // Documents are tested one at a time and skipped unless some heading in them needs
                // vendor pricing.
                Documents oDocuments = new Documents(iProjectID, this.UserID, true);
                foreach (Document oDocument in oDocuments)
                { // Create the Document row
                    bool hasPricing = false;

                    // A document without subheadings can't hold priced items, so it skips the
                    // extra DocumentEx load.
                    if (oDocument.Subheadings.Count > 0)
                    {
                        // The check loads the document for the first vendor's unit, while the rows
                        // themselves are later built from a load with unit 0 in CreateHeadingList.
                        DocumentEx oDocumentEx = new DocumentEx(oDocument.ID, this.UserID, oDocument.ProjectID, this.iVendorUnitID);
                        foreach (Heading oHeading in oDocumentEx.Subheadings)
                        {
                            // A heading counts when it requires pricing itself or when any heading
                            // below it does, so a deeply nested priced item still pulls the
                            // document in.
                            if (oHeading.VendorPriceReq || this.HasVendorPricingReq(oHeading))
                            {
                                hasPricing = true;
                                break;
                            }
                        }
                    }
                    if (hasPricing)
                    {
                        this.CreateDocumentDetail(oDocument);
                    }
                }
                // Written once after all documents, even when none of them produced rows.
                this.CreateTotalRow(iProjectID);
            }
        }

        /// <summary>
        /// Writes the document name row, the vendor name row and the column heading row, then hands
        /// off to CreateHeadingList for the body and subtotal.
        /// </summary>
        private void CreateDocumentDetail(Document oDocument)
        {
            bool blnIsEF = Globals.PriceEvaluationFactor;
            // Per-vendor block width: item, unit price, units, extended price and a spacer, plus
            // an EF column when the evaluation factor is on.
            int priceColumn = blnIsEF ? 6 : 5;

            // Rebinding refreshes the UPRL field too, so the pricing rows below use this same
            // list.
            UnitProjectLinkList upl = this.BindVendorList(oDocument.ProjectID);
            
            TableRow tr = new TableRow();
            tr.CssClass = "elreNo_DetailHeading";

            TableCell tc = new TableCell();
            tc.Text = HttpUtility.HtmlEncode(oDocument.Name);
            tc.HorizontalAlign = HorizontalAlign.Left;
            // Spans the two leading cells plus every vendor block; for example 3 vendors with EF
            // on give 6 * 3 + 2 = 20 columns.
            tc.ColumnSpan = priceColumn * upl.Count + 2;
            tr.Cells.Add(tc);
            this.Table1.Rows.Add(tr);

            this.CreateVendorColumn(upl);

            // Create the Column Heading Row
            tr = new TableRow();
            tr.CssClass = "elreNo_DetailHeadingSmall";
            // The two blank cells sit over the leading columns that every row keeps.
            tc = new TableCell();
            tc.HorizontalAlign = HorizontalAlign.Center;
            tc.Text = "";
            tr.Cells.Add(tc);
            tc = new TableCell();
            tc.HorizontalAlign = HorizontalAlign.Center;
            tc.Text = "";
            tr.Cells.Add(tc);

            // The cell order here must match the order in which CreatePricingDetail writes each
            // vendor's values, or the labels will sit over the wrong numbers.
            foreach (UnitProjectLink oUnitProjectLink in upl)
            {
                tc = new TableCell();
                tc.HorizontalAlign = HorizontalAlign.Right;
                tc.Text = GetLocalResourceObject("LabelMsg.Item").ToString();
                tr.Cells.Add(tc);

                tc = new TableCell();
                tc.HorizontalAlign = HorizontalAlign.Right;
                tc.Text = GetLocalResourceObject("LabelMsg.UnitPrice").ToString();
                tr.Cells.Add(tc);

                tc = new TableCell();
                tc.Text = GetLocalResourceObject("LabelMsg.Units").ToString();
                tc.HorizontalAlign = HorizontalAlign.Center;
                tr.Cells.Add(tc);

                if (blnIsEF)
                {
                    tc = new TableCell();
                    // The EF label is literal text, not a localized resource.
                    tc.Text = "EF";
                    tc.HorizontalAlign = HorizontalAlign.Center;
                    tr.Cells.Add(tc);
                }

                tc = new TableCell();
                tc.Text = GetLocalResourceObject("LabelMsg.ExtPrice").ToString();
                tc.HorizontalAlign = HorizontalAlign.Right;
                tr.Cells.Add(tc);

                tc = new TableCell();
                tc.CssClass = "elreNo_DetailHeadingSmall";
                tc.Text = "&nbsp;";
                // The 2-pixel spacer closes each vendor block and separates it from the next.
                tc.Width = new Unit(2, UnitType.Pixel);
                tr.Cells.Add(tc);
            }
            this.Table1.Rows.Add(tr);
            this.CreateHeadingList(oDocument);
        }
        /// <summary>
        /// Walks the document's top-level headings. Each heading that needs pricing at or below it
        /// gets a name row, pricing rows if it requires pricing itself, and then its nested
        /// headings; the document subtotal follows at the end.
        /// </summary>
        private void CreateHeadingList(Document oDocument)
        {
            int priceColumns = Globals.PriceEvaluationFactor ? 6 : 5; // Set to 6 if EF feature is used
            UnitProjectLinkList upl = this.BindVendorList(oDocument.ProjectID);
            
            // Loaded with unit 0, unlike the first-vendor load used for the check in CreateTable.
            DocumentEx oDocument2 = new DocumentEx(oDocument.ID, this.UserID, oDocument.ProjectID, 0);
            foreach (Heading oHeading in oDocument2.Subheadings)
            {
                if (oHeading.VendorPriceReq || this.HasVendorPricingReq(oHeading))
                {
                    TableRow tr = new TableRow();
                    TableCell tc = new TableCell();

                    tc.Text = HttpUtility.HtmlEncode(oHeading.Name);
                    // Same span as the document name row: two leading cells plus every vendor
                    // block.
                    tc.ColumnSpan = priceColumns * upl.Count + 2;

                    tr.Cells.Add(tc);
                    this.Table1.Rows.Add(tr);

                    if (oHeading.VendorPriceReq) // Using the "Vendor" column get the price item here instead of in a separate call below.
                    {
                        this.CreatePricingDetail(oHeading);
                    }
                    // Children are walked even when this heading has no pricing of its own, since
                    // its row was written because a descendant needs it; level 1 gives the
                    // children two spaces of indent.
                    this.CreateHeadingDetail(oHeading, 1);
                }
            }	
            // The subtotal comes after all headings of this document.
            this.CreateDocumenTotalRow(oDocument);

        }

        /// <summary>
        /// Writes one row per response index for a heading, with each vendor's i-th response in
        /// that vendor's block. The row count is the largest response count among vendors, and
        /// vendors with fewer responses get blank blocks.
        /// </summary>
        private void CreatePricingDetail(Heading oHeading)
        {
            Project oProject = new Project(oHeading.ProjectID, "");
            
            // Stays 1 when EF is off, so the extended price is just price times units.
            decimal dEF = 1; // Set it to 1 is factor is not used.
            int iMaxResponses = 0;

            if (oHeading.VendorPriceReq)
            {
                // This first pass only finds the row count; for example vendors with 2, 4 and 1
                // responses give 4 rows.
                foreach (UnitProjectLink oUnitProjectLink in this.UPRL)
                {
                    Responses oResponses = new Responses(oHeading.ProjectID, oHeading.ID, oUnitProjectLink.UnitID, true, UserID);

                    if (oResponses.Count > iMaxResponses)
                        iMaxResponses = oResponses.Count;
                }
                for (int i = 0; i < iMaxResponses; i++)
                {
                    TableRow trPricing = new TableRow();
                    TableCell tc;
                    tc = new TableCell();
                    tc.Text = "&nbsp;";
                    trPricing.Cells.Add(tc);
                    tc = new TableCell();
                    tc.Text = "&nbsp;";
                    trPricing.Cells.Add(tc);
                    foreach (UnitProjectLink oUnitProjectLink in this.UPRL) // If there are multiple vendors they need to go across the table
                    {

                        // Responses are loaded again for every row and vendor, so each block reads
                        // the list fresh.
                        Responses oResponses = new Responses(oHeading.ProjectID, oHeading.ID, oUnitProjectLink.UnitID, true, UserID);
                        
                        // True when any of this vendor's responses on the heading is accepted;
                        // that changes which responses count toward the extended price below.
                        bool bAccepted = false;
                        foreach (Response oResponse in oResponses)
                        {
                            if (oResponse.Accept > 0)
                            {
                                bAccepted = true;
                                break;
                            }
                        }

                        // Past the end of this vendor's responses the block is padded, so later
                        // vendors stay in their columns.
                        if (i < oResponses.Count)
                        {
                            tc = new TableCell();
							// Accept is read as a boolean here, so any non-zero value gives the
							// accepted style and a leading asterisk.
							tc.CssClass = (Convert.ToBoolean(oResponses[i].Accept)) ? "elreNo_Accepted" : "";

                            if (Convert.ToBoolean(oResponses[i].Accept))
							    tc.Text = "* " + HttpUtility.HtmlEncode(oResponses[i].TranslatedName);
				            else
				                tc.Text = HttpUtility.HtmlEncode(oResponses[i].TranslatedName);
                            
                            // Editor icons are generated with the client ID set to this control's
                            // name and appended after the response name.
                            GenerateDocument oGenerateDocument = new GenerateDocument(UserID,0);
                            oGenerateDocument.GenerateOptions.ClientID = "PricingVendorTable";

                            string sEditor = oGenerateDocument.GenerateHeadingEditorIcons(oHeading.ProjectID, oHeading.ID, 0);
                            tc.Text += sEditor;

                            tc.HorizontalAlign = HorizontalAlign.Right;
                            trPricing.Cells.Add(tc);
                            tc = new TableCell();

                            // With foreign currency support, a response in another currency shows
                            // the price plus a line with its local part and foreign part. The
                            // foreign part's format has positive, negative and zero sections, each
                            // starting with that currency's symbol.
                            if (Project.GetIsForeignCurrencySupported(oProject.ID))
                            {
                                if (oResponses[i].CurrencyID == oProject.CurrencyID)
                                    tc.Text = oResponses[i].Price.ToString(oProject.CurrencyFormat);
                                else
                                    tc.Text = oResponses[i].Price.ToString(oProject.CurrencyFormat) +
                                            string.Format("<br>({0} + {1})", oResponses[i].LocalCostComponent.ToString(oProject.CurrencyFormat),
                                            oResponses[i].ForeignCurrencyComponent.ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00",
                                            Currency.GetSymbol(oResponses[i].CurrencyID))));
                            }
                            else
                                tc.Text = oResponses[i].Price.ToString(oProject.CurrencyFormat);
                            tc.HorizontalAlign = HorizontalAlign.Right;
                            trPricing.Cells.Add(tc);
                            tc = new TableCell();

                            // Units use plain ToString, with no currency format.
                            tc.Text = oResponses[i].Units.ToString();
                            tc.HorizontalAlign = HorizontalAlign.Center;
                            trPricing.Cells.Add(tc);

                            if (Globals.PriceEvaluationFactor)
                            {
                                tc = new TableCell();
                                // Shown rounded to two places, but the unrounded factor is what
                                // multiplies the extended price.
                                tc.Text = Math.Round(oResponses[i].EvaluateFactor, 2).ToString();
                                trPricing.HorizontalAlign = HorizontalAlign.Right;
                                trPricing.Cells.Add(tc);
                                dEF = oResponses[i].EvaluateFactor;
                            }

                            tc = new TableCell();
                            // A response counts toward the extended price when it is accepted, or
                            // when none of this vendor's responses is accepted and it is marked
                            // Include. In both cases the heading's Exclude must be 0 or equal this
                            // vendor's unit ID; otherwise a zero amount is shown.
                            if (((oResponses[i].Accept > 0 && (oHeading.Exclude == 0 || oHeading.Exclude == oUnitProjectLink.UnitID))
                                || (!bAccepted && oResponses[i].Include && (oHeading.Exclude == 0 || oHeading.Exclude == oUnitProjectLink.UnitID))))
                            {
                                // Rounded to cents after applying the factor; for example price
                                // 12.50, 3 units and EF 1.1 give 41.25.
                                decimal dExtPrice = Math.Round(oResponses[i].Price * oResponses[i].Units * dEF, 2);
                                // Unlike the extended price, the local and foreign breakdown
                                // amounts are not rounded before formatting.
                                if (Project.GetIsForeignCurrencySupported(oProject.ID))
                                {
                                    if (oProject.CurrencyID == oResponses[i].CurrencyID)
                                        tc.Text = dExtPrice.ToString(oProject.CurrencyFormat);
                                    else
                                        tc.Text = dExtPrice.ToString(oProject.CurrencyFormat) +
                                            string.Format("<br>({0} + {1})", (oResponses[i].LocalCostComponent * oResponses[i].Units * dEF).ToString(oProject.CurrencyFormat),
                                            (oResponses[i].ForeignCurrencyComponent * oResponses[i].Units * dEF).ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00",
                                            Currency.GetSymbol(oResponses[i].CurrencyID))));
                                }
                                else
                                    tc.Text = dExtPrice.ToString(oProject.CurrencyFormat);
                            }
                            else
                                tc.Text = oProject.CurrencySymbol + "0.00"; // Put it as "zero dollars" because it wasn't accepted.

                            tc.HorizontalAlign = HorizontalAlign.Right;
                            trPricing.Cells.Add(tc);

                            tc = new TableCell();
                            tc.Text = "&nbsp;";
                            tc.CssClass = "elreNo_DetailHeadingSmall";
                            tc.Width = new Unit(2, UnitType.Pixel);
                            trPricing.Cells.Add(tc);
                        }
                        else
                        {
                            this.CreateSpacingForEmptyHeadings(ref trPricing);
                        }
                    }
                    this.Table1.Rows.Add(trPricing);
                }
            }

        }

        /// <summary>
        /// Adds one vendor block of blank cells, matching the five or six cells CreatePricingDetail
        /// writes including the closing spacer, so the next vendor's cells keep their columns.
        /// </summary>
        private void CreateSpacingForEmptyHeadings(ref TableRow trPricing)
        {
            TableCell tc = new TableCell();
            tc = new TableCell();
            tc.Text = "&nbsp;";
            trPricing.Cells.Add(tc);
            tc = new TableCell();
            tc.Text = "&nbsp;";
            trPricing.Cells.Add(tc);
            tc = new TableCell();
            tc.Text = "&nbsp;";
            trPricing.Cells.Add(tc);
            // If EF is used add another
            if (Globals.PriceEvaluationFactor)
            {
                tc = new TableCell();
                tc.Text = "&nbsp;";
                trPricing.Cells.Add(tc);
            }
            tc = new TableCell();
            tc.Text = "&nbsp;";
            trPricing.Cells.Add(tc);
            tc = new TableCell();
            tc.Text = "&nbsp;";
            tc.CssClass = "elreNo_DetailHeadingSmall";
            tc.Width = new Unit(2, UnitType.Pixel);
            trPricing.Cells.Add(tc);
        }

        /// <summary>
        /// Recursively writes the rows beneath a heading. Every child that needs pricing at or
        /// below it gets an indented name row, its own pricing rows if it requires them, and then
        /// its own children one level deeper.
        /// </summary>
        private void CreateHeadingDetail(Heading oHeading, int iLevel)
        {
            UnitProjectLinkList uprl = this.BindVendorList(oHeading.ProjectID);
            // The indent is iLevel + 1 non-breaking spaces; called with 1 from CreateHeadingList,
            // the first children get 2 and their children 3.
            iLevel = iLevel + 1;
            int priceColumns = Globals.PriceEvaluationFactor ? 6 : 5; // Set to 6 if EF feature is used
            string sSpacing = string.Empty;
            for (int i = 0; i < iLevel; i++)
            {
                sSpacing += "&nbsp;";
            }

            // Children that neither need pricing nor have a priced descendant are skipped together
            // with their whole subtree.
            foreach (Heading oHeading2 in oHeading.SubHeadings)
            {
                if (oHeading2.VendorPriceReq || this.HasVendorPricingReq(oHeading2))
                {
                    TableRow tr = new TableRow();
                    TableCell tc = new TableCell();

                    tc.Text = sSpacing + "- " + HttpUtility.HtmlEncode(oHeading2.Name);
                    tc.ColumnSpan = priceColumns * uprl.Count + 2;

                    tr.Cells.Add(tc);
                    this.Table1.Rows.Add(tr);

                    if (oHeading2.VendorPriceReq)
                    {
                        this.CreatePricingDetail(oHeading2);
                    }

                    this.CreateHeadingDetail(oHeading2, iLevel);
                }
            }

        }

        /// <summary>
        /// Last row of the table: for each vendor, blank cells over item, price, units and EF, then
        /// the project-wide pricing total in the project's currency, then the spacer.
        /// </summary>
        private void CreateTotalRow(int iProjectID)
        {
            Project oProject = new Project(iProjectID, "");

            TableRow tr = new TableRow();
            tr.CssClass = "elreNo_DetailHeadingSmall";
            TableCell tc = new TableCell();
            tc.Text = GetLocalResourceObject("LabelMsg.Total").ToString();
            tr.Cells.Add(tc);

            tc = new TableCell();
            tc.Text = "&nbsp;";
            tr.Cells.Add(tc);

            foreach (UnitProjectLink oUnitProjectLink in this.UPRL)
            {
                tc = new TableCell();
                tc.Text = "";
                tr.Cells.Add(tc);

                tc = new TableCell();
                tc.Text = "";
                tc.HorizontalAlign = HorizontalAlign.Center;
                tc.CssClass = "elreNo_DetailHeadingSmall";
                tr.Cells.Add(tc);

                tc = new TableCell();
                tc.Text = "";
                tr.Cells.Add(tc);
                if (Globals.PriceEvaluationFactor)
                {
                    tc = new TableCell();
                    tc.Text = "";
                    tr.Cells.Add(tc);
                }

                tc = new TableCell();
                // The amount is fetched from Project.GetPricingTotal for this vendor's unit rather
                // than summed from the cells above.
                tc.Text = Project.GetPricingTotal(iProjectID, oUnitProjectLink.UnitID, true, oProject.CurrencyID, UserID).ToString(oProject.CurrencyFormat);
                tc.HorizontalAlign = HorizontalAlign.Right;
                tr.Cells.Add(tc);

                tc = new TableCell();
                tc.Text = "&nbsp;";
                tc.CssClass = "elreNo_DetailHeadingSmall";
                tc.Width = new Unit(2, UnitType.Pixel);
                tr.Cells.Add(tc);
            }
            this.Table1.Rows.Add(tr);
        }
        /// <summary>
        /// Subtotal row for one document, with the same cell layout as the project total row but
        /// amounts from Document.GetPricingTotal.
        /// </summary>
        private void CreateDocumenTotalRow(Document oDocument)
        {
            Project oProject = new Project(oDocument.ProjectID, "");

            TableRow tr = new TableRow();
            TableCell tc = new TableCell();
            tc.Text = GetLocalResourceObject("LabelMsg.SubTotal").ToString();
            tr.Cells.Add(tc);
            tc = new TableCell();
            tc.Text = "&nbsp;";
            tr.Cells.Add(tc);

            // Reads the UPRL field, which the BindVendorList call in CreateHeadingList set for
            // this document's project.
            foreach (UnitProjectLink oUnitProjectLink in this.UPRL)
            {
                tc = new TableCell();
                tc.Text = "&nbsp;";
                tc.HorizontalAlign = HorizontalAlign.Center;
                tr.Cells.Add(tc);

                tc = new TableCell();
                tc.Text = "&nbsp;";
                tc.HorizontalAlign = HorizontalAlign.Center;
                tr.Cells.Add(tc);

                tc = new TableCell();
                tc.Text = "&nbsp;";
                tr.Cells.Add(tc);
                if (Globals.PriceEvaluationFactor)
                {
                    tc = new TableCell();
                    tc.Text = "&nbsp;";
                    tr.Cells.Add(tc);
                }
                tc = new TableCell();
                
                tc.Text = Document.GetPricingTotal(oDocument.ID, oUnitProjectLink.UnitID, oProject.CurrencyID, UserID).ToString(oProject.CurrencyFormat);
                tc.HorizontalAlign = HorizontalAlign.Right;
                tr.Cells.Add(tc);

                tc = new TableCell();
                tc.Text = "&nbsp;";
                tc.CssClass = "elreNo_DetailHeadingSmall";
                tc.Width = new Unit(2, UnitType.Pixel);
                tr.Cells.Add(tc);
            }
            this.Table1.Rows.Add(tr);
        }

        /// <summary>
        /// Builds the localized status label shown beside each vendor name; statuses not listed in
        /// the switch leave it empty.
        /// </summary>
        public string GetSubmissionString(UnitProjectLink UPL)
        {
            string Status = "";
            BidSubmissionStatus bss = UPL.SubmissionStatus;

            switch (bss)
            {
                case BidSubmissionStatus.NotSubmittedAndNotShortlisted:
                    Status = GetLocalResourceObject("LabelNoSubmission").ToString();
                    break;
                case BidSubmissionStatus.SubmittedToOwner:
                    Status = GetLocalResourceObject("LabelBidSubmitted").ToString();
                    break;
                case BidSubmissionStatus.DidNotSubmitBid:
                    Status = GetLocalResourceObject("LabemNoBidSubmitted").ToString();
                    break;
                case BidSubmissionStatus.Shortlisted:
                    Status = GetLocalResourceObject("LabelShortlistedVendor").ToString();
                    break;
                case BidSubmissionStatus.UnsuccessfulBidder:
                    Status = GetLocalResourceObject("LabelUnsuccessfulBidder").ToString();
                    break;
                case BidSubmissionStatus.Awarded:
                    Status = GetLocalResourceObject("LabelAwardedVendor").ToString();
                    break;
                default:
                    break;

            }
            // For a vendor with isInspect set, the third-party label replaces the status when
            // nothing was submitted and is appended to it otherwise.
            if (UPL.isInspect == true && UPL.SubmissionStatus == BidSubmissionStatus.NotSubmittedAndNotShortlisted)
            {
                Status = GetLocalResourceObject("LabelThirdParty").ToString();
            }
            else if (UPL.isInspect == true)
            {
                Status = Status + GetLocalResourceObject("LabelAndThirdParty").ToString();
            }
            return Status;
        }
        /// <summary>
        /// Writes the row of vendor names, each spanning that vendor's block of five or six
        /// columns, and sets the table width from the vendor count.
        /// </summary>
        private void CreateVendorColumn(UnitProjectLinkList UPRL)
        {
            int priceColumns = Globals.PriceEvaluationFactor ? 6 : 5; // Set to 6 if EF feature is used

            TableRow tr = new TableRow();
            tr.CssClass = "elreNo_DetailHeading";
            // Leave an empty cell for the Item Number column and Unit Column
            TableCell tc = new TableCell();
            tc.Text = "&nbsp;";
            tc.Width = Unit.Pixel(50);
            tr.Cells.Add(tc);
            tc = new TableCell();
            tc.Width = Unit.Pixel(50);
            tc.Text = "&nbsp;";
            tr.Cells.Add(tc);

            // Iterates the parameter, which hides the field of the same name.
            foreach (UnitProjectLink oUnitProjectLink in UPRL)
            {
                tc = new TableCell();
                tc.HorizontalAlign = HorizontalAlign.Center;
                // The business name is HTML encoded, while the status text from resources is
                // inserted as it is.
                tc.Text = string.Format("{0} ({1})", HttpUtility.HtmlEncode(oUnitProjectLink.BusinessName), GetSubmissionString(oUnitProjectLink));
                tc.ColumnSpan = priceColumns;
                tr.Cells.Add(tc);
                tc.Width = new Unit(300, UnitType.Pixel);
            }
            // 300 pixels per vendor plus 200 for the leading area; 3 vendors give 1100 pixels.
            this.Table1.Width = Unit.Pixel(UPRL.Count * 300 + 200);
            this.Table1.Rows.Add(tr);
        }

        /// <summary>
        /// Loads the project's vendor units, then filters them and sorts them by business name
        /// according to the project's approval stage. The list is also stored in the UPRL field,
        /// which later steps read.
        /// </summary>
        private UnitProjectLinkList BindVendorList(int iProjectID)
        {
            Project oProject = new Project(iProjectID, this.UserID);
            UPRL = new UnitProjectLinkList(this.UserID, iProjectID, false);

            UPRL.LoadVendorUnitsByProject();

            // Approval statuses not listed here leave the list unfiltered and in its loaded order.
            switch (oProject.ApprovalStatus)
            {
                // During these bid stages only FilterNoBids runs.
                case BeldeRen.ApprovalStatus.BidOpening:
                case BeldeRen.ApprovalStatus.BidReview:
                case BeldeRen.ApprovalStatus.BidAward:
                case BeldeRen.ApprovalStatus.BidReviewToBidAward:
                    {
                        UPRL.FilterNoBids();
                        UPRL.SortField = "BusinessName";
                        UPRL.Sort();
                        break;
                    }
                // For these later stages FilterNoBidsAndTPI runs instead.
                case BeldeRen.ApprovalStatus.ClosedTender:
                case BeldeRen.ApprovalStatus.Archived:
                case BeldeRen.ApprovalStatus.AwardedTender:
                case BeldeRen.ApprovalStatus.Contract:
                case BeldeRen.ApprovalStatus.CompletedEvaluated:
                    {
                        UPRL.FilterNoBidsAndTPI();
                        UPRL.SortField = "BusinessName";
                        UPRL.Sort();
                        break;
                    }
            }
            return UPRL;
        }
        /// <summary>
        /// Reports whether any heading below oHeading requires vendor pricing; the heading's own
        /// flag isn't checked, so callers test it separately.
        /// </summary>
        private bool HasVendorPricingReq(Heading oHeading)
        {
            foreach (Heading childHeading in oHeading.SubHeadings)
            {
                if (childHeading.VendorPriceReq)
                    return true;
                // The recursive call on the child covers the grandchildren and every level below;
                // it only runs when the child has children, and a childless child has nothing more
                // to find.
                foreach (Heading subChildHeading in childHeading.SubHeadings)
                {
                    if (HasVendorPricingReq(childHeading))
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns a new collection holding just the headings that require pricing themselves or
        /// through a descendant.
        /// </summary>
        protected Headings ShowOnlyPricingReq(Headings oheadings)
        {
            Headings hs = new Headings();
            foreach (Heading h in oheadings)
            {
                if (h.VendorPriceReq)
                {
                    hs.Add(h, true);
                }
                else if (HasVendorPricingReq(h))
                {
                    hs.Add(h, true);
                }
            }
            return hs;
        }
    }
}
