/*
 * Builds server-side HTML tables that compare vendor pricing for a tender project. TableMain gets
 * a document-by-vendor summary, each linked sub-tender gets the same summary plus a grand-total
 * row, and on request Table1 gets a line-by-line breakdown of one document. Initialize is the
 * entry point and stores the project ID in hdProjectID, which the repeater handler,
 * CreateVendorDocumentTable and the postback handlers read back. The vendor list is shared through
 * the UPRL field: BindVendorList reloads and assigns it, so each builder works on the list from
 * the latest call, filtered by the shortlist checkbox. Table rows added in code are not restored
 * from view state, so ButtonAction_Click and the checkbox handler rebuild the summary tables on
 * each postback.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BeldeRen;
using Telerik.Web.UI;
using BeldeRen.Utils;

namespace SharedControls
{
    public partial class PricingVendorDocuments : BaseUserControl
    {
        protected int Vendors = 0;
        /// <summary>
        /// Set to true by CreateVendorDocumentTable when the vendor list has at least one entry;
        /// that method builds its rows only while this is true.
        /// </summary>
        protected bool HasVendor = false;
        /// <summary>
        /// Unit ID of the first vendor in UPRL, used by CreateVendorDocumentTable to decide which
        /// documents are listed as priced.
        /// </summary>
        protected int iVendorUnitID = 0;
        /// <summary>
        /// Reassigned by every BindVendorList call, so methods that read this field rather than a
        /// local see the vendors of the project last passed to BindVendorList.
        /// </summary>
        protected UnitProjectLinkList UPRL ;      //list of vendors

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Returns true when at least one of the given sub-tenders still has vendor links after
        /// FilterNoBids.
        /// </summary>
        private bool ShowSubTenderComparison(Projects oProjects)
        {

            bool sub = false;
            // The loop stops at the first sub-tender with a bid. An empty list gives false.
            foreach (Project subTender in oProjects)
            {

                // Each sub-tender loads its own list with the current user.
                UnitProjectLinkList UPRLSub = new UnitProjectLinkList(UserID, subTender.ID, true);
                UPRLSub.FilterNoBids();
                if (UPRLSub.Count > 0)
                {
                    sub = true;
                    break;
                }
            }
            return sub;

        }
        protected void rptSubPricingComparison_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items carry no Project and are skipped, so only data
            // rows are filled.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                // Vendors come from the main project in hdProjectID, not from the sub-tender, so
                // Initialize must have stored the ID first. With no vendors the sub-tender row is
                // hidden.
                UPRL = BindVendorList(Convert.ToInt32(hdProjectID.Value));
                if (UPRL.Count > 0)
                {
                    e.Item.Visible = true;
                    Project oSubTenderItem = (Project)e.Item.DataItem;
                    Table tb1 = (Table)e.Item.FindControl("SubTenderPrice");
                    // Builds the same document-by-vendor table as TableMain, but from the
                    // sub-tender's documents and totals.
                    CreateVendorDocumentTable(oSubTenderItem.ID, tb1);
                    Label lbl = (Label)e.Item.FindControl("lblSubTenderName1");
                    // Label1 is hidden by Initialize and shown again here once any sub-tender row
                    // has vendors.
                    Label1.Visible = true;
                    lbl.Text = HttpUtility.HtmlEncode(oSubTenderItem.Name);
                }
                else
                    e.Item.Visible = false;


            }
        }

        /// <summary>
        /// Shows the project's linked sub-tenders in the repeater and adds a grand-total row to
        /// tbGrandTotal. DataBind raises rptSubPricingComparison_ItemDataBound for each sub-tender,
        /// and that handler builds the sub-tender's table. Each vendor's grand total is the main
        /// project's total plus every sub-tender's total, all in the main project's currency. For
        /// example, 1,000.00 plus sub-tenders of 250.00 and 50.00 gives 1,300.00. With no linked
        /// sub-tenders the panel is hidden.
        /// </summary>
        protected void BindSubTenderPricing(int iProjectID)
        {
            PanelSubPricingComparison.Visible = true;
            Projects oSubProjects = new Projects(UserID);
            oSubProjects.LoadLinkedSubmittedTendersWithAccess(iProjectID);
            if (oSubProjects.Count > 0)
            {
                PanelSubPricingComparison.Visible = true;
                rptSubPricingComparison.DataSource = oSubProjects;
                rptSubPricingComparison.DataBind();

                TableRow trGT = null;
                TableCell tcGT = null;
                trGT = new TableRow();
                trGT.CssClass = "elreNo_DetailHeading";
                tcGT = new TableCell();
                // The label cell is 350 pixels wide to line up with the document-name column of
                // the vendor tables.
                tcGT.Text = GetLocalResourceObject("Grandtotal").ToString();
                tcGT.Width = Unit.Pixel(350);
                tcGT.HorizontalAlign = HorizontalAlign.Left;
                trGT.Cells.Add(tcGT);
                Project oProject = new Project(iProjectID, UserID);

                // The list is reloaded after DataBind because the ItemDataBound handler also
                // rebinds UPRL. The total cells follow the same vendor order as the column
                // headers.
                UPRL = BindVendorList(iProjectID);
                foreach (UnitProjectLink oVendor in UPRL)
                {

                    tcGT = new TableCell();
                    int iUnitID = oVendor.UnitID;
                    int iCurrencyID = oProject.CurrencyID;
                    decimal dPricing = Project.GetPricingTotal(iProjectID, iUnitID, true, iCurrencyID, UserID);

                    foreach (Project subTender in oSubProjects)
                    {
                        // Sub-tender totals are requested in the main project's currency so that
                        // they can be added directly.
                        dPricing += Project.GetPricingTotal(subTender.ID, iUnitID, true, iCurrencyID, UserID);
                    }

                    // If the currency stored for the project differs from oProject.CurrencyID, the
                    // currency's symbol is used instead. The custom format has positive, negative
                    // and zero sections: with symbol S, 1234.5 shows as "S 1,234.50" and -5 as
                    // "S-5.00", with separators taken from the current culture.
                    if (Project.GetCurrencyID(iProjectID) == iCurrencyID)
                        tcGT.Text = dPricing.ToString(oProject.CurrencyFormat);
                    else
                        tcGT.Text = dPricing.ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(iCurrencyID)));

                    tcGT.Width = Unit.Pixel(200);
                    tcGT.HorizontalAlign = HorizontalAlign.Right;
                    trGT.Cells.Add(tcGT);
                }

                // The grand-total row lines up with the repeater tables because both use the
                // vendor list from BindVendorList for the main project.
                tbGrandTotal.Rows.Add(trGT);


            }
            else
                PanelSubPricingComparison.Visible = false;
        }

        /// <summary>
        /// Clears tb and fills it with a header row of vendor names, one row per priced document
        /// and a project total row. Vendors always come from the main project in hdProjectID, while
        /// documents and totals come from iProjectID, so the main and sub-tender tables share the
        /// same vendor columns. The rows are built only inside the HasVendor branch.
        /// </summary>
        protected void CreateVendorDocumentTable(int iProjectID, Table tb)
        {




            tb.Rows.Clear();
            tb.CssClass = "elreNo_PropertyTable";

            Project oProject = new Project(iProjectID, UserID); 
            int iCurrencyID = oProject.CurrencyID;

            // Overwrites the shared UPRL field.
            UPRL = BindVendorList(Convert.ToInt32(hdProjectID.Value));

            Documents oDocsWithLinks = new Documents();

           
            // This sets the HasVendor boolean value to be used inside the for loop below.
            // As well as the iVendorUnitID value to the first one encountered
            foreach (UnitProjectLink oVendor in UPRL)
            {
                HasVendor = true;
                iVendorUnitID = oVendor.UnitID;
                break;
            }

            if (HasVendor)
            {


                // Document selection depends on the first vendor only: a document is listed when
                // IncludeInPricing is true for iVendorUnitID in the project currency.
                Documents oAllDocs = new Documents(iProjectID, UserID, true);

                foreach (Document oDocument in oAllDocs)
                {
                    if (oDocument.IncludeInPricing(iVendorUnitID, iCurrencyID))
                        oDocsWithLinks.Add(oDocument, UserID);

                }
            

            TableRow tr;
            TableCell td;


            tr = new TableRow();
            td = new TableCell();
            tr.CssClass = "elreNo_DetailHeading";
            // The header row holds the label cell and then one HTML-encoded business name per
            // vendor, in UPRL order, which every later row also follows.
            td.Text = "Document name / Vendor ";
            td.HorizontalAlign = HorizontalAlign.Center;
            td.Width = Unit.Pixel(350);
            tr.Cells.Add(td);

            

            foreach (UnitProjectLink oVendor in UPRL)
            {
                td = new TableCell();
                td.HorizontalAlign = HorizontalAlign.Center;
                td.Text = HttpUtility.HtmlEncode(oVendor.BusinessName);
                td.Width = Unit.Pixel(200);
                tr.Cells.Add(td);

            }



            tb.Rows.Add(tr);

            int iRowCount = 0;

            foreach (Document oDocument in oDocsWithLinks)
            {
                





                tr = new TableRow();
                tr.Attributes.Add("onMouseOver", "onMouseOver(this);");
                tr.Attributes.Add("onMouseOut", "onMouseOut(this);");

                // Each document row passes its ID to the client-side onDocumentClientClicking
                // function.
                tr.Attributes.Add("onClick", String.Format("return onDocumentClientClicking({0});",oDocument.ID));
                td = new TableCell();

                td.HorizontalAlign = HorizontalAlign.Left;

                td.Width = Unit.Pixel(350);
                td.Text += HttpUtility.HtmlEncode(oDocument.Name);
                tr.Cells.Add(td);

                foreach (UnitProjectLink oVendor in UPRL)
                {
                    td = new TableCell();

                    td.HorizontalAlign = HorizontalAlign.Right;
                    td.Width = Unit.Pixel(200);

                    // Only show unit price if the unit hasn't chosen no submission
                    UnitProjectLinkList oVendorList = new UnitProjectLinkList(UserID, iProjectID, false);
                    // A fresh list is loaded for each vendor in each document row to read the
                    // vendor's submission status. If the load returns no entry, the cell also
                    // shows "No submission".
                    oVendorList.LoadVendorUnit(oVendor.UnitID);
                    if (oVendorList.Count > 0 && oVendorList[0].SubmissionStatus != BidSubmissionStatus.NoSubmission)
                    {
                        // The document total for this vendor, in the project currency, formatted
                        // with the project's CurrencyFormat.
                        td.Text = Document.GetPricingTotal(oDocument.ID, oVendor.UnitID, iCurrencyID, UserID).ToString(oProject.CurrencyFormat);
                    }
                    else
                    {
                        td.Text = "No submission";

                    }

                    tr.Cells.Add(td);

                }

                tb.Rows.Add(tr);
                iRowCount++;

              

            }






            tr = new TableRow();
            tr.CssClass = "elreNo_DetailHeading";
            td = new TableCell();
            td.Text = "Total";
            td.Width = Unit.Pixel(350);
            td.HorizontalAlign = HorizontalAlign.Center;
            tr.Cells.Add(td);

            foreach (UnitProjectLink oVendor in UPRL)
            {
                td = new TableCell();
                // The total row takes Project.GetPricingTotal for the table's project rather than
                // adding up the document cells above.
                td.Text = Project.GetPricingTotal(oProject.ID, oVendor.UnitID, true, iCurrencyID, UserID).ToString(oProject.CurrencyFormat);

                td.HorizontalAlign = HorizontalAlign.Right;
                td.Width = Unit.Pixel(200);
                tr.Cells.Add(td);

            }

            tb.Rows.Add(tr);


            }




        }


        /// <summary>
        /// Sets the shortlist checkbox visibility from the approval status and stores the project
        /// ID. It then builds the main table and the sub-tender section and hides the detail panel.
        /// The checkbox handler calls it again.
        /// </summary>
        public void Initialize(int iProjectID)
        {
            Project oProject = new Project(iProjectID, UserID);

            // The checkbox shows only while the approval status is at or below Awaiting in the
            // enum's numeric order.
            if ((int)oProject.ApprovalStatus > (int)VendorShortlistingApprovalStatus.Awaiting)
            {
                ckOnlySHortlist.Visible = false;
            }
            else
            {
                ckOnlySHortlist.Visible = true; 
            }

            Label1.Visible = false;
            // This must be set before CreateVendorDocumentTable and BindSubTenderPricing run,
            // because both read it back.
            hdProjectID.Value = iProjectID.ToString();

            CreateVendorDocumentTable(iProjectID, TableMain);
            BindSubTenderPricing(iProjectID);
            PanelDetail.Visible = false;

        }

        /// <summary>
        /// Shows the pricing detail of the document with the given ID
        /// </summary>
        /// <param name="iDocumentID"></param>
        private void CreateDocumentDetail(int iDocumentID)
        {
            Document oDocument = new Document (iDocumentID, UserID);
            int iProjectID = oDocument.ProjectID;
            BeldeRen.Project oProject = new Project(iProjectID, "");
            lblDocumentDetail.Text = String.Format ("Project : {0}   / Document name : {1}" , HttpUtility.HtmlEncode(oProject.Name) , HttpUtility.HtmlEncode(oDocument.Name));

            // Table1 is cleared here and the overload below adds every row, so the detail always
            // holds a single document.
            Table1.Rows.Clear();
            Table1.Attributes.Add("class", "elreNo_PropertyTable");

            CreateDocumentDetail(oDocument);
        }

        /// <summary>
        /// creates the table information for a particular document
        /// </summary>
        /// <param name="oDocument">Document</param>
        private void CreateDocumentDetail(Document oDocument)
        {
            // When this flag is on, each vendor block gets an extra EF column and spans 6 columns
            // instead of 5, after two leading columns. With 3 vendors and the flag off, the title
            // spans 3 × 5 + 2 = 17 columns.
            bool pef = Globals.PriceEvaluationFactor;

            int iColspan = 5;
            if (pef)
                iColspan = 6;

            // This local list hides the field, but BindVendorList also assigns the field, so
            // CreatePricingDetail and CreateDocumenTotalRow later read the same vendors.
            UnitProjectLinkList UPRL = BindVendorList(oDocument.ProjectID);
            


            TableRow tr = new TableRow();
            tr.CssClass = "elreNo_DetailHeading";
            TableCell td = new TableCell();

            td.Text = HttpUtility.HtmlEncode(oDocument.Name); 
            td.HorizontalAlign = HorizontalAlign.Left;
            td.ColumnSpan = (iColspan * UPRL.Count) + 2 ;
            tr.Cells.Add(td);
            Table1.Rows.Add(tr);

            // Rows go into Table1 in this order: the title, the vendor header, the column labels,
            // then the headings with their pricing lines, and last the subtotal row added by
            // CreateHeadingList.
            CreateVendorColumn(UPRL);

            tr = new TableRow();
            tr.CssClass = "elreNo_DetailHeadingSmall";
            td = new TableCell();
            td.HorizontalAlign = HorizontalAlign.Center;
            td.Text = "";
            tr.Cells.Add(td);

            td = new TableCell();
            td.HorizontalAlign = HorizontalAlign.Center;
            td.Text = "";
            tr.Cells.Add(td);
            
            // Per vendor, the labels come in the order item, unit price, units, optional EF,
            // extended price and a 2-pixel spacer. CreatePricingDetail,
            // CreateSpacingForEmptyHeadings and CreateDocumenTotalRow use the same order, which
            // keeps the columns aligned.
            foreach (UnitProjectLink oVendor in UPRL)
            {
                td = new TableCell();
                td.HorizontalAlign = HorizontalAlign.Right;
                td.Text = GetLocalResourceObject("LabelMsg.Item").ToString();
                tr.Cells.Add(td); 

                td = new TableCell();
                td.HorizontalAlign = HorizontalAlign.Right;
                td.Text = GetLocalResourceObject("LabelMsg.UnitPrice").ToString();
                tr.Cells.Add(td);

                td = new TableCell();
                td.Text = GetLocalResourceObject("LabelMsg.Units").ToString();
                td.HorizontalAlign = HorizontalAlign.Center;
                tr.Cells.Add(td);


                if (pef)
                {
                    td = new TableCell();
                    td.Text = "EF";
                    td.HorizontalAlign = HorizontalAlign.Center;
                    tr.Cells.Add(td);
                }

                td = new TableCell();
                td.Text = GetLocalResourceObject("LabelMsg.ExtPrice").ToString();
                td.HorizontalAlign = HorizontalAlign.Right;
                tr.Cells.Add(td);

                td = new TableCell();
                td.CssClass = "elreNo_DetailHeadingSmall";
                td.Text = "&nbsp;";
                td.Width = new Unit(2, UnitType.Pixel);
                tr.Cells.Add(td);
            }
            Table1.Rows.Add(tr);
            



            CreateHeadingList(oDocument);

            
        }

        /// <summary>
        /// Creates the table rows for the top level headings of the document and their subheadings
        /// </summary>
        /// <param name="oDocument">Document</param>
        private void CreateHeadingList(Document oDocument)
        {
            int iColspan = 5;
            bool pef = Globals.PriceEvaluationFactor;

            if (pef)
                iColspan = 6;


            Project oProject = new Project(oDocument.ProjectID, UserID);
            UnitProjectLinkList UPRL = BindVendorList(oDocument.ProjectID);

            // The Subheadings of DocumentEx are walked here as the top level, and deeper levels go
            // through CreateHeadingDetail.
            DocumentEx oDocumentEx = new DocumentEx(oDocument.ID,UserID,oDocument.ProjectID,0);



            foreach (Heading oHeadingInLoop in oDocumentEx.Subheadings)
            {

                // Whether a heading is priced is decided from the first vendor's entry only, so
                // no heading is shown when UPRL has no vendor.
                if (UPRL.Count > 0 && oHeadingInLoop.IncludeInPricing(UPRL[0].ID, oProject.CurrencyID, true))
                {
                    TableRow tr = new TableRow();
                    TableCell td = new TableCell();
                    td.Text = HttpUtility.HtmlEncode(oHeadingInLoop.Name);
                    // The name cell spans every column so that the heading fills the row.
                    td.ColumnSpan = (iColspan * (UPRL.Count)) + 2; 
                    tr.Cells.Add(td);


                    Table1.Rows.Add(tr);

                    if (oHeadingInLoop.VendorPriceReq == true)
                    {
                        // Pricing lines are added only for headings that require a vendor price,
                        // but their subheadings are listed either way, starting at level 1.
                        CreatePricingDetail(oHeadingInLoop);
                    }

                    

                    CreateHeadingDetail(oHeadingInLoop, 1);

                }
                

                
            }

            // The subtotal row is added once, after all headings.
            CreateDocumenTotalRow(oDocument);


        }
        /// <summary>
        /// Creates the pricing layout for heading
        /// </summary>
        /// <param name="oHeading"></param>
        private void CreatePricingDetail(Heading oHeading)
        {




            Project oProject = new Project (oHeading.ProjectID,"");

            // This is the multiplier for the extended price. It stays 1 unless the EF column is
            // on; then it is set to the current response's factor just before the total. For
            // example, 12.50 for 3 units with factor 1.1 gives Math.Round(41.25, 2) = 41.25.
            decimal NewestEF = 1;

            if (oHeading.VendorPriceReq)
            {
                // Reads the shared UPRL field, so BindVendorList must already have been called for
                // this project; CreateDocumentDetail and CreateHeadingList do so.
                UnitProjectLinkList UPL = UPRL;
                // The row count is the largest number of responses any vendor has on this heading.
                // With vendors holding 2, 4 and 0 responses, 4 rows are built, and a vendor with
                // no response at index j gets empty cells instead.
                int MaxUnits = 0;
                foreach (UnitProjectLink oUnitProject in UPL)
                {
                    Responses oResponses = new Responses(oHeading.ProjectID, oHeading.ID, oUnitProject.UnitID, true, UserID);
                    

                    if (oResponses.Count > MaxUnits ) MaxUnits = oResponses.Count;
                }

                GenerateDocument oGenDoc = null; 

                String sLocalCost;

                decimal dBidTotal;
                

                // Each row starts with two blank cells under the two leading columns.
                for (int j = 0; j < MaxUnits; j++)
                {
                    TableRow tr3 = new TableRow();
                    TableCell tc3 = new TableCell();

                    tc3 = new TableCell();
                    tc3.Text = "&nbsp;";
                    tr3.Cells.Add(tc3);

                    tc3 = new TableCell();
                    tc3 = new TableCell();
                    tc3.Text = "&nbsp;";
                    tr3.Cells.Add(tc3);

                    foreach (UnitProjectLink oUnitProject in UPL)
                    {
                        Responses oResponses = new Responses(oHeading.ProjectID, oHeading.ID, oUnitProject.UnitID, true, UserID);
                      
                        // True when this vendor accepted any response on the heading. In that case
                        // only accepted responses get an extended price; otherwise responses with
                        // Include set are priced.
                        bool bAcceptInCurrency = false;
                        foreach (Response oResponse in oResponses)
                        {
                            if (oResponse.Accept > 0)
                            {
                                bAcceptInCurrency = true;
                                break;
                            }
                        }

                        // Responses are loaded again for each vendor in each row, in the same
                        // order as in the count loop.
                        if (j < oResponses.Count)
                        {
                            tc3 = new TableCell();
                            tc3.CssClass = Convert.ToBoolean(oResponses[j].Accept) ? "elreNo_Accepted" : "";
                            // Accepted lines are marked with a leading "* " and the elreNo_Accepted
                            // style.
                            if (Convert.ToBoolean(oResponses[j].Accept) == true )
                            {
                                tc3.Text = "* " + HttpUtility.HtmlEncode(oResponses[j].TranslatedName);
                            }
                            else
                            {
                                tc3.Text = HttpUtility.HtmlEncode(oResponses[j].TranslatedName);

                            }


                            oGenDoc = new GenerateDocument(UserID, 0);
                            oGenDoc.GenerateOptions.ClientID = "PricingVendorDocuments";
                            // Editor icons for the heading are appended to the response name cell.
                            String sGenEditor = oGenDoc.GenerateHeadingEditorIcons(oHeading.ProjectID, oHeading.ID, 0);

                            tc3.Text += sGenEditor;

                            tc3.HorizontalAlign = HorizontalAlign.Right;
                            tr3.Cells.Add(tc3);

                            tc3 = new TableCell();
                            sLocalCost = string.Empty;
                            // if needed show the 2nd currency
                            if (Project.GetIsForeignCurrencySupported(oProject.ID))
                            {
                                if (oResponses[j].LocalCostComponent > 0)
                                {
                                    sLocalCost = string.Format(" + {0} ", oResponses[j].LocalCostComponent.ToString(oProject.CurrencyFormat));

                                }
                                if (oResponses[j].CurrencyID == oProject.CurrencyID)
                                {
                                    tc3.Text = oResponses[j].Price.ToString(oProject.CurrencyFormat);
                                }
                                else
                                {
                                    tc3.Text = oResponses[j].Price.ToString(oProject.CurrencyFormat) + String.Format ("<br>({0}{1})", oResponses[j].ForeignCurrencyComponent.ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(oResponses[j].CurrencyID))) ,sLocalCost );
                                }
                            }
                            else
                            {
                                tc3.Text = oResponses[j].Price.ToString(oProject.CurrencyFormat);
                            }


                            tc3.HorizontalAlign = HorizontalAlign.Right;
                            tr3.Cells.Add(tc3);

                            tc3 = new TableCell();
                            tc3.Text = oResponses[j].Units.ToString();

                            tc3.HorizontalAlign = HorizontalAlign.Center;
                            tr3.Cells.Add(tc3);

                            if (Globals.PriceEvaluationFactor)
                            {
                                tc3 = new TableCell();
                                // The factor is shown rounded to 2 places, but the unrounded value
                                // is used in the total.
                                tc3.Text = Math.Round(oResponses[j].EvaluateFactor, 2).ToString();
                                tr3.HorizontalAlign = HorizontalAlign.Right;
                                tr3.Cells.Add(tc3);
                                NewestEF = oResponses[j].EvaluateFactor;
                            }


                            tc3 = new TableCell();

                            // A line is priced when it is accepted, or when the vendor has no
                            // accepted line and the line is included. In both cases the heading
                            // must not be excluded: Exclude is 0 or equals this vendor's unit ID.
                            if ((oResponses[j].Accept > 0 && (oHeading.Exclude == 0 || oHeading.Exclude == oUnitProject.UnitID)) ||
                                (!bAcceptInCurrency && oResponses[j].Include && (oHeading.Exclude == 0 || oHeading.Exclude == oUnitProject.UnitID)))
                            {

                                dBidTotal = Math.Round(oResponses[j].Price * oResponses[j].Units * NewestEF, 2);
                                // if needed show the 2nd currency
                                if (Project.GetIsForeignCurrencySupported(oProject.ID))
                                {
                                    if (oResponses[j].LocalCostComponent > 0)
                                    {
                                        // The local cost is scaled by units here, unlike in the
                                        // unit-price cell above.
                                        sLocalCost = string.Format(" + {0} ", (oResponses[j].LocalCostComponent * oResponses[j].Units).ToString(oProject.CurrencyFormat));
                                    }

                                    if (oProject.CurrencyID == oResponses[j].CurrencyID)
                                    {
                                        tc3.Text = dBidTotal.ToString(oProject.CurrencyFormat);
                                    }
                                    else
                                    {
                                        // The bracketed foreign part is ForeignCurrencyComponent ×
                                        // Units × NewestEF, formatted without rounding first.
                                        tc3.Text = dBidTotal.ToString(oProject.CurrencyFormat) + String.Format("<br>({0}{1})", ((oResponses[j].ForeignCurrencyComponent * oResponses[j].Units) * NewestEF).ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(oResponses[j].CurrencyID))), sLocalCost);
                                    }

                                }
                                else
                                {
                                    tc3.Text = dBidTotal.ToString(oProject.CurrencyFormat);

                                }

                            }
                            else
                            {
                                

                                // Unpriced lines show the project currency symbol followed by
                                // 0.00, without the project's format string.
                                tc3.Text = oProject.CurrencySymbol + "0.00";
                            }
                            tc3.HorizontalAlign = HorizontalAlign.Right;
                            tr3.Cells.Add(tc3);


                            tc3 = new TableCell();
                            tc3.Text = "&nbsp;";
                            tc3.CssClass = "elreNo_DetailHeadingSmall";
                            tc3.Width = new Unit(2, UnitType.Pixel);
                            tr3.Cells.Add(tc3);
                        }
                        else
                        {
                            // Fills this vendor's columns so the next vendor's cells stay under
                            // its own header.
                            CreateSpacingForEmptyHeadings(ref tr3);
                        }
                    }
                    Table1.Rows.Add(tr3);
                }
            }
           
        }
        /// <summary>
        /// empty pricing cells for a vendor without a response on this line
        /// </summary>
        /// <param name="trPricing"></param>
        private void CreateSpacingForEmptyHeadings(ref TableRow trPricing)
        {
            // Adds as many cells as one vendor block in CreatePricingDetail: name, price, units,
            // the optional EF, extended price and the 2-pixel spacer.
            TableCell tc3 = new TableCell();
            tc3 = new TableCell();
            tc3.Text = "&nbsp;";
            trPricing.Cells.Add(tc3);

            tc3 = new TableCell();
            tc3 = new TableCell();
            tc3.Text = "&nbsp;";
            trPricing.Cells.Add(tc3);

            tc3 = new TableCell();
            tc3.Text = "&nbsp;";
            trPricing.Cells.Add(tc3);

            if (Globals.PriceEvaluationFactor)
            {
                tc3 = new TableCell();
                tc3.Text = "&nbsp;";
                trPricing.Cells.Add(tc3);
            }

            tc3 = new TableCell();
            tc3.Text = "&nbsp;";
            trPricing.Cells.Add(tc3);

            tc3 = new TableCell();
            tc3.Text = "&nbsp;";
            tc3.CssClass = "elreNo_DetailHeadingSmall";
            tc3.Width = new Unit(2, UnitType.Pixel);
            trPricing.Cells.Add(tc3);
        }



        /// <summary>
        /// creates the table entries of the subheadings of a heading
        /// </summary>
        /// <param name="oHeading"></param>
        /// <param name="iLevel"></param>
        private void CreateHeadingDetail(Heading oHeading, int iLevel)
        {
            // Recursive. Each included subheading adds a name row, then its pricing lines when it
            // requires a vendor price, then its own subheadings one level deeper. A subheading for
            // which IncludeInPricing is false is skipped with its whole subtree, and recursion
            // stops at headings without subheadings.
            UnitProjectLinkList UPRL = BindVendorList(oHeading.ProjectID);
            Project oProject = new Project(oHeading.ProjectID, UserID);

            // Children are indented one &nbsp; more than their parent. Subheadings of a top-level
            // heading, called with level 1, get 2.
            iLevel++;

            int iColspan = 5;

            if (Globals.PriceEvaluationFactor)
                iColspan = 6;

            //indents the heading name by its level
            string sLeftPad = string.Empty;
            // At level 2 the name becomes "&nbsp;&nbsp;- Name", and at level 3 it gets three
            // &nbsp; entities.
            for (int i = 0; i < iLevel; i++)
            {
                sLeftPad += "&nbsp;";
            }

            foreach (Heading oHeadingInLoop in oHeading.SubHeadings)
            {

                // As in CreateHeadingList, inclusion is checked for the first vendor link only.
                if (oHeadingInLoop.IncludeInPricing(UPRL[0].ID,oProject.CurrencyID,true))
                {
                    TableRow tr = new TableRow();
                    TableCell td = new TableCell();
                    td.Text = sLeftPad + "- " + HttpUtility.HtmlEncode(oHeadingInLoop.Name);
                    td.ColumnSpan = iColspan * (UPRL.Count) + 2;
                    tr.Cells.Add(td);


                    Table1.Rows.Add(tr);

                    if (oHeadingInLoop.VendorPriceReq == true)
                    {
                        CreatePricingDetail(oHeadingInLoop);
                    }

                    

                    CreateHeadingDetail(oHeadingInLoop, iLevel);
                }
               
            }
        }

        private void CreateDocumenTotalRow(Document oDocument)
        {
            // Uses the shared UPRL field filled by the BindVendorList calls made while the
            // headings were built. Each vendor block has blank cells except the extended-price
            // column, which holds the document's pricing total in the project currency.
            Project oProject = new Project(oDocument.ProjectID, "");


            TableRow tr = new TableRow();
            TableCell td = new TableCell();
            td.Text = GetLocalResourceObject("LabelMsg.SubTotal").ToString();
            tr.Cells.Add(td);

            td = new TableCell();
            td.Text = "&nbsp;";
            tr.Cells.Add(td);

            foreach (UnitProjectLink oVendor in UPRL)
            {
                td = new TableCell();
                td.Text = "&nbsp;";
                td.HorizontalAlign = HorizontalAlign.Center;
                tr.Cells.Add(td);

                td = new TableCell();
                td.Text = "&nbsp;";
                td.HorizontalAlign = HorizontalAlign.Center;
                tr.Cells.Add(td);

                td = new TableCell();
                td.Text = "&nbsp;";
                tr.Cells.Add(td);

                if (Globals.PriceEvaluationFactor)
                {
                    td = new TableCell();
                    td.Text = "&nbsp;";
                    tr.Cells.Add(td);
                }



                td = new TableCell();
                td.Text = Document.GetPricingTotal(oDocument.ID, oVendor.UnitID, oProject.CurrencyID, UserID).ToString(oProject.CurrencyFormat);
                td.HorizontalAlign = HorizontalAlign.Right;
                tr.Cells.Add(td);

                td = new TableCell();
                td.Text = "&nbsp;";
                td.CssClass = "elreNo_DetailHeadingSmall";
                td.Width = new Unit(2, UnitType.Pixel);
                tr.Cells.Add(td);
            }

            Table1.Rows.Add(tr);
            
        }

        /// <summary>
        /// returns the text representation of the stage that the vendor is at 
        /// with regards to bidding.
        /// </summary>
        /// <param name="UPL">The UnitProjectLink relevant vendor</param>
        /// <returns>string of the stage the bidder is at represented as text</returns>

        public string GetSubmissionString(UnitProjectLink UPL)
        {
            string res = "";
            // Each status maps to one local resource string, and CreateVendorColumn shows the
            // result in brackets after the business name.
            BidSubmissionStatus B = UPL.SubmissionStatus;
            switch (B)
            {
                case BidSubmissionStatus.NoSubmission:
                    res = GetLocalResourceObject("LabelNoSubmission").ToString();
                    break;
                case BidSubmissionStatus.BidSubmitted:
                    res = GetLocalResourceObject("LabelBidSubmitted").ToString();





                    break;
                case BidSubmissionStatus.NoBidSubmitted:
                    res = GetLocalResourceObject("LabemNoBidSubmitted").ToString();

                    break;
                case BidSubmissionStatus.ShortlistedVendor:
                    res = GetLocalResourceObject("LabelShortlistedVendor").ToString();




                    break;
                case BidSubmissionStatus.UnsuccessfulBidder:
                    res = GetLocalResourceObject("LabelUnsuccessfulBidder").ToString();
                    break;
                case BidSubmissionStatus.AwardedVendor:
                    res = GetLocalResourceObject("LabelAwardedVendor").ToString();
                    break;
            }               

            // Third-party inspection replaces the label when the status is NoSubmission and is
            // appended otherwise. A status with no case gives an empty string before that step.
            if (UPL.isInspect && UPL.SubmissionStatus == BidSubmissionStatus.NoSubmission)
            {
                res = GetLocalResourceObject("LabelThirdParty").ToString();
            }
            else if (UPL.isInspect)
            {
                res = res + GetLocalResourceObject("LabelAndThirdParty").ToString();
            }
        
            return res;
        }

       /// <summary>
       /// Create the headers for each of the vendors linked to bidding 
       /// </summary>
       /// <param name="UPRL">passed vendor UnitProjectLink</param>
        private void CreateVendorColumn(UnitProjectLinkList UPRL)
        {
            // the EF column adds one to the colspan when it is in place

            int iColspan = 5;

            if (Globals.PriceEvaluationFactor)
                iColspan = 6;


            TableRow tr = new TableRow();
            tr.CssClass = "elreNo_DetailHeading";
            TableCell td = new TableCell();
            td.Text = "&nbsp;";
            td.Width = Unit.Pixel(50);
            tr.Cells.Add(td);

            

            td = new TableCell();
            td.Width = Unit.Pixel(50);
            td.Text = "&nbsp;";
            tr.Cells.Add(td);



            // Each vendor header spans that vendor's whole block of columns, so it sits above its
            // pricing cells.
            foreach (UnitProjectLink oVendor in UPRL)
            {

                td = new TableCell();
                td.HorizontalAlign = HorizontalAlign.Center;
                td.Text = String.Format("{0} ({1})", HttpUtility.HtmlEncode(oVendor.BusinessName) , GetSubmissionString(oVendor));
                td.ColumnSpan = iColspan;
                tr.Cells.Add(td);

                td.Width = new Unit(200, UnitType.Pixel);



            }

            Table1.Rows.Add(tr);



            
        }
        private UnitProjectLinkList BindVendorList(int iProjectID)
        {
            // Creates a new list for the project, stores it in the UPRL field and returns it.
            // Vendors are loaded with the checkbox state, so every table built after a checkbox
            // change uses the new filter.
            UPRL = new UnitProjectLinkList(UserID, iProjectID, false);
            UPRL.SortField = "BusinessName";
            UPRL.Sort();
            UPRL.LoadVendorByProjectPhase(ckOnlySHortlist.Checked);

            return UPRL;
        }


        
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            // hdButtonAction holds "ACTION|argument", for example "PRICINGDOCDETAIL|42" for
            // document 42. A value without '|' makes arg[1] throw IndexOutOfRangeException, and a
            // non-numeric argument makes Convert.ToInt32 throw FormatException.
            string sArgument = hdButtonAction.Value;
            string[] arg = sArgument.Split('|');
            string[] sDocHeadArgs = arg[1].Split(',');
            string action = arg[0];
            switch (action)
            {
                case "PRICINGDOCDETAIL":
                    CreateDocumentDetail(Convert.ToInt32(arg[1]));

                    // The summary tables are rebuilt on this postback because rows added in code
                    // are not restored from view state. The detail is built first, then the
                    // project tables.
                    CreateVendorDocumentTable(Convert.ToInt32(hdProjectID.Value), TableMain);
                    BindSubTenderPricing(Convert.ToInt32(hdProjectID.Value));
                    Table1.Visible = true;
                    PanelSubPricingComparison.Visible = true;
                    PanelDetail.Visible = true;
                    break;
            }
        }


        


        protected void ckOnlySHortlist_CheckedChanged(object sender, EventArgs e)
        {
            // Rebuilds everything for the stored project so the new checkbox state applies, which
            // also hides the detail panel.
            Initialize(Convert.ToInt32(hdProjectID.Value));
        }
    }
}
