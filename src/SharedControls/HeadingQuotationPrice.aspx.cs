/*
 * Builds a read-only quotation price table for one project. It has a section for each visible
 * priced document, holding its heading tree, its priced paragraph lines and a subtotal, followed
 * by project-wide rows for total, discount, included tax and final price. Initialize is the entry
 * point and stores the project ID in the hidden hdProjectID field. Every postback handler reads
 * that ID back to rebuild the table, because rows added to Table1 in code are not kept across
 * postbacks. Page_Load hides the edit panel Panel1 on each postback, and the edit, recalculate and
 * update handlers show it again and refill its discount, tax and net price fields.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Threading;
using BeldeRen;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;
using Telerik.Web.SpellCheck;
using Telerik.Web.UI;

namespace SharedControls
{
    public partial class HeadingQuotationPrice : BaseUserControl
    {
        #region Events
        /// <summary>
        /// Runs before the click handlers in the page lifecycle, so on a postback the panel starts
        /// hidden and stays open only if a handler later sets Panel1.Visible again.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack)
            {
                Panel1.Visible = false;
            }
        }

        public void Initialize(int iProjectID)
        {
            Project prj = new Project(iProjectID);

            int iStatus = (int)prj.ApprovalStatus;
            // Editing is offered only while the approval status is 1 or lower; above that the
            // button is hidden, and otherwise the role check decides whether the visible button
            // can be clicked.
            if (iStatus <= 1)
            {
                btnEdit.Visible = true;
                btnEdit.Enabled = RoleManager.IsEnable(UserID, iProjectID, Function.ProjectPricingEdit, Permisson.ReadOnly);
            }
            else
            {
                btnEdit.Visible = false;
            }
            
            CreateTable(iProjectID);
            Panel1.Visible = false;

            // Must be set here, because btnEdit_Click, btnClose_Click, btnUpdate_Click and
            // ButtonAction_Click all turn this value back into the project ID with
            // Convert.ToInt32, which throws on text that is not a number.
            hdProjectID.Value = iProjectID.ToString();
        }

        private void CreateTable(int iProjectID)
        {
            Project prj = new Project(iProjectID);

            // Clearing first lets this be called on any postback without stacking a second copy of
            // the rows.
            Table1.Rows.Clear();
            Table1.Width = Unit.Percentage(100.0);
            Table1.Attributes.Add("class", "elreNo_PropertyTable");

            Documents cDocuments = new Documents(iProjectID, UserID, true);

            foreach (Document oDoc in cDocuments)
            {
                // Skips DIV and FLD documents and documents with no priced items;
                // GetProjectQuotationPrice repeats this filter and the permission test below, and
                // both must stay in step or the grand total will not match the listed sections.
                if (oDoc.TypeID != (int)Document.DocumentType.DIV && oDoc.TypeID!=(int)Document.DocumentType.FLD && oDoc.HasPricedItems)
                {
                    // A document is shown when the user has at least read-only rights on its type,
                    // when the user ID is 1, or when the project is closed.
                    if (RoleManager.IsEnable(UserID, prj.ID, oDoc.TypeID, Permisson.ReadOnly) || UserID == 1 || prj.Status == ProjectStatusType.Closed)
                    {
                        CreateDocumentDetail(oDoc);
                    }
                }
            }
            // The project summary rows are appended after all document sections, so they always
            // form the bottom of the table.
            CreateProjectPriceDetail(iProjectID);
        }

        /// <summary>
        /// Adds up TotalQuotationPrice of a Heading built from each document ID, over exactly the
        /// documents CreateTable lists; returns 0 when none qualify, which callers test before
        /// dividing. Each call reloads the project and document list.
        /// </summary>
        protected decimal GetProjectQuotationPrice(int iProjectID)
        {
            Project prj = new Project(iProjectID);

            decimal fTotalQuotationPrice = new decimal(0);
            Documents cDocuments = new Documents(iProjectID, UserID, true);

            foreach (Document oDoc in cDocuments)
            {
                if (oDoc.TypeID != (int)Document.DocumentType.DIV && oDoc.TypeID != (int)Document.DocumentType.FLD && oDoc.HasPricedItems)
                {
                    if (RoleManager.IsEnable(UserID, prj.ID, oDoc.TypeID, Permisson.ReadOnly) || UserID == 1 || prj.Status == ProjectStatusType.Closed)
                    {
                        Heading oHeading = new Heading(oDoc.ID);
                        fTotalQuotationPrice = fTotalQuotationPrice + oHeading.TotalQuotationPrice;
                    }
                }
            }
            return fTotalQuotationPrice;
        }

        /// <summary>
        /// Appends four five-column rows: total, discount, included tax and final price. Each
        /// starts with a blank cell spanning three columns, so the label sits under the UOM header
        /// and the amount under the extended price header.
        /// </summary>
        private void CreateProjectPriceDetail(int iProjectID)
        {
            Project prj = new Project(iProjectID);

            TableRow NewRow = new TableRow();
            NewRow.CssClass = "elreNo_PricingHighlight";

            TableCell NewCell = new TableCell();
            NewCell.ColumnSpan = 3;
            NewCell.Text = "&nbsp;";
            NewRow.Cells.Add(NewCell);

            NewCell = new TableCell();
            NewCell.Text = this.GetLocalResourceObject("LabelTotalPrice").ToString();
            NewCell.HorizontalAlign = HorizontalAlign.Left;
            NewRow.Cells.Add(NewCell);

            NewCell = new TableCell();
            decimal fTotalQuotationPrice = GetProjectQuotationPrice(iProjectID);
            NewCell.Text = fTotalQuotationPrice.ToString(prj.CurrencyFormat);
            NewCell.HorizontalAlign = HorizontalAlign.Right;
            NewRow.Cells.Add(NewCell);
            Table1.Rows.Add(NewRow);


            NewRow = new TableRow();
            NewCell = new TableCell();
            NewCell.ColumnSpan = 3;
            NewCell.Text = "&nbsp;";
            NewRow.Cells.Add(NewCell);

            NewCell = new TableCell();
            Decimal Fdiscount = 0;
            // The discount is shown as a percentage of the total quotation price: a discount of 50
            // on a total of 1000 gives 5, rounded to two decimals for the label. A zero total
            // leaves it at 0 instead of dividing by zero.
            if (fTotalQuotationPrice != 0)
            {
                Fdiscount = (prj.Discount * 100) / fTotalQuotationPrice;
            }
            NewCell.Text = string.Format(this.GetLocalResourceObject("LabelDiscount").ToString(), Math.Round(Fdiscount, 2));
            NewCell.HorizontalAlign = HorizontalAlign.Left;
            NewRow.Cells.Add(NewCell);

            NewCell = new TableCell();
            NewCell.Text = prj.Discount.ToString(prj.CurrencyFormat);
            NewRow.Cells.Add(NewCell);
            NewCell.HorizontalAlign = HorizontalAlign.Right;

            Table1.Rows.Add(NewRow);

            NewCell = new TableCell();
            NewRow = new TableRow();
            
            NewCell.Text = "&nbsp;";
            NewCell.ColumnSpan = 3;
            NewRow.Cells.Add(NewCell);

            NewCell = new TableCell();
            Label lblText = new Label();
            lblText.Text = string.Format(this.GetLocalResourceObject("LabelIncludedTax").ToString(), Globals.CompanyDefaultTax);

            NewCell.Controls.Add(lblText);
            NewCell.HorizontalAlign = HorizontalAlign.Left;
            NewRow.Cells.Add(NewCell);


            NewCell = new TableCell();
 
            // The final price is treated as tax-inclusive: the net total after discount is divided
            // by 1 plus the tax rate to get the pre-tax part, and the tax is the rest. With a rate
            // of 0.2 and a net total of 1200, the subtotal is 1000 and the tax 200.
            Decimal ftax = Globals.CompanyDefaultTax / 100;
            decimal fTotalPrice = GetProjectQuotationPrice(prj.ID) - prj.Discount;
            decimal fSubtotalPrice = fTotalPrice / (1 + ftax);
            decimal fTaxPrice = fTotalPrice - fSubtotalPrice;

            Decimal Ftax = 0;
            // With no priced total the tax and final price rows show a formatted zero instead of
            // the computed values, even if a discount is stored.
            if (fTotalQuotationPrice != 0)
            {
                NewCell.Text = fTaxPrice.ToString(prj.CurrencyFormat);
            }
            else
            {
                NewCell.Text = Ftax.ToString(prj.CurrencyFormat);
            }
            NewRow.Cells.Add(NewCell);
            NewCell.HorizontalAlign = HorizontalAlign.Right;
            Table1.Rows.Add(NewRow);

            NewRow = new TableRow();
            NewRow.CssClass = "elreNo_PricingHighlight";
            NewCell = new TableCell();
            NewCell.Text = "&nbsp;";
            NewCell.ColumnSpan = 3;
            NewRow.Cells.Add(NewCell);

            NewCell = new TableCell();
            NewCell.Text = this.GetLocalResourceObject("LabelFinalPrice").ToString();
            NewCell.HorizontalAlign = HorizontalAlign.Left;
            NewRow.Cells.Add(NewCell);

            NewCell = new TableCell();
            if (fTotalQuotationPrice != 0)
            {
                NewCell.Text = fTotalPrice.ToString(prj.CurrencyFormat);
            }
            else
            {
                NewCell.Text = Ftax.ToString(prj.CurrencyFormat);
            }
            NewCell.HorizontalAlign = HorizontalAlign.Right;
            NewRow.Cells.Add(NewCell);
            Table1.Rows.Add(NewRow);
        }

        /// <summary>
        /// Handles the hidden ButtonAction postback, whose command is read from hdButtonAction as
        /// "NAME|ids". The text must contain a '|' or reading the second part throws, and the ids
        /// are split on commas. Only RECALCULATEDISCOUNT acts; any other name only loads the
        /// project.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string strAction = hdButtonAction.Value;
            string[] arrActionParams = strAction.Split('|');
            string iIDs = arrActionParams[1];
            string[] arrID = iIDs.Split(',');
            string strFunc = arrActionParams[0];

            Project prj = new Project(Convert.ToInt32(hdProjectID.Value));

            switch (strFunc)
            {
                case "RECALCULATEDISCOUNT":
                    decimal fDiscount= new decimal(0);
                    // Text that does not convert leaves the discount at 0, so the percentage and
                    // tax below are then computed with no discount.
                    try
                    {
                        fDiscount =  Convert.ToDecimal(txtDiscount.Text);
                    }
                    catch
                    {
                    }

                    // The table is rebuilt from stored data, so its discount rows still show the
                    // project's saved discount, while the panel fields below use the typed value.
                    CreateTable(prj.ID);
                    decimal ftax = Globals.CompanyDefaultTax / 100;

                    decimal fTotalPrice = GetProjectQuotationPrice(prj.ID) - fDiscount;
                    decimal fTotalQuotationPrice = GetProjectQuotationPrice(prj.ID);

                    decimal Fdiscount = new decimal(0);
                    // When the total is zero, the discount label and tax box keep whatever they
                    // held before, but the panel is still shown.
                    if (fTotalQuotationPrice != 0)
                    {
                        Fdiscount =  (fDiscount * 100) / fTotalQuotationPrice;
                        lblDiscount.Text = string.Format(this.GetLocalResourceObject("LabelDiscount").ToString(), Math.Round(Fdiscount, 2));
                        lblSymbol.Text = prj.CurrencySymbol;


                        decimal fSubtotalPrice = fTotalPrice / (1 + ftax);
                        decimal fTaxPrice = fTotalPrice - fSubtotalPrice;

                        txtTax.Text = fTaxPrice.ToString(prj.CurrencyFormat);
                    }

                    Panel1.Visible = true;

                    break;
            }
        }

        /// <summary>
        /// Writes a title row spanning all five columns, then a column heading row, then the
        /// heading and paragraph rows from CreateHeadingList, then the subtotal row; the call order
        /// is the visual order in the table.
        /// </summary>
        private void CreateDocumentDetail(Document oDocument)
        {
            TableRow NewRow = new TableRow();
            NewRow = new TableRow();

            TableCell NewCell = new TableCell();
            NewCell.ColumnSpan = 5;
            NewCell.CssClass = "elreNo_PricingHighlight";
            // Names go through HtmlEncode because cell Text is rendered as raw HTML.
            NewCell.Text = this.GetLocalResourceObject("LabelDocument").ToString() + " " + HttpUtility.HtmlEncode(oDocument.Name);
            NewRow.Cells.Add(NewCell);
            Table1.Rows.Add(NewRow);

            NewRow = new TableRow();
            NewRow.CssClass = "elreNo_DetailHeadingSmall";

            NewCell = new TableCell();
            NewCell.Text = this.GetLocalResourceObject("LabelItem").ToString();
            NewRow.Cells.Add(NewCell);
            NewCell.HorizontalAlign = HorizontalAlign.Left;

            NewCell = new TableCell();
            NewCell.Text = this.GetLocalResourceObject("LabelUnitPrice").ToString();
            NewRow.Cells.Add(NewCell);
            NewCell.HorizontalAlign = HorizontalAlign.Right;

            NewCell = new TableCell();
            NewCell.Text = this.GetLocalResourceObject("LabelUnit").ToString();
            NewRow.Cells.Add(NewCell);
            NewCell.HorizontalAlign = HorizontalAlign.Right;
           
            NewCell = new TableCell();
            NewCell.Text = this.GetLocalResourceObject("LabelUOM").ToString();
            NewRow.Cells.Add(NewCell);
            NewCell.HorizontalAlign = HorizontalAlign.Right;
           
            NewCell = new TableCell();
            NewCell.Text = this.GetLocalResourceObject("LabelExtendedPrice").ToString();
            NewRow.Cells.Add(NewCell);
            NewCell.HorizontalAlign = HorizontalAlign.Right;

            Table1.Rows.Add(NewRow);

            CreateHeadingList(oDocument);

            CreateDocumenTotalRow(oDocument);
        }
        /// <summary>
        /// The subtotal uses the same Heading(oDocument.ID).TotalQuotationPrice that
        /// GetProjectQuotationPrice adds up, so the document subtotals sum to the project total
        /// row.
        /// </summary>
        private void CreateDocumenTotalRow(Document oDocument)
        {
            Project prj = new Project(oDocument.ProjectID);
            TableRow NewRow;
            TableCell NewCell;
            decimal TotalPrice = new decimal(0);
            NewRow = new TableRow();
            NewRow.CssClass = "elreNo_DetailHeadingSmall";
            NewCell = new TableCell();
            NewCell.ColumnSpan = 3;
            NewCell.Text = "&nbsp;";
            NewRow.Cells.Add(NewCell);

            NewCell = new TableCell();
            NewCell.Text = this.GetLocalResourceObject("LabelSubTotal").ToString();
            NewCell.HorizontalAlign = HorizontalAlign.Left;
            NewRow.Cells.Add(NewCell);

            Heading oHeading = new Heading(oDocument.ID);

            TotalPrice = oHeading.TotalQuotationPrice;

            NewCell = new TableCell();
            NewCell.Text = TotalPrice.ToString(prj.CurrencyFormat);
            NewRow.Cells.Add(NewCell);
            NewCell.HorizontalAlign = HorizontalAlign.Right;
            Table1.Rows.Add(NewRow);
        }

        /// <summary>
        /// Lists the priced paragraphs of one heading as item rows, indented by eight non-breaking
        /// spaces plus the heading's own gap. Master projects read getParagraphs and other projects
        /// read getParagraphsTSProject.
        /// </summary>
        private void CreateParagraphHeadingList(Heading oHeading, string strGapLevel)
        {
            TableRow NewRow;
            TableCell NewCell;

            string gap = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + strGapLevel;

            Project prj = new Project(oHeading.ProjectID);

            Paragraph[] pgs;

            if (!prj.isMaster)
            {
                pgs = oHeading.getParagraphsTSProject();
            }
            else
            {
                pgs = oHeading.getParagraphs();
            }

            for (int i = 0; i < pgs.Length; i++)
            {
                if (pgs[i].isPricedItem)
                {
                    NewRow = new TableRow();
                    NewCell = new TableCell();
                    // LanguageID is called with the base language of the paragraph's own project
                    // before getParagraphDetails is read. The first detail's name labels the row,
                    // and the paragraph's Name is used when there are no details.
                    pgs[i].LanguageID(Project.GetBaseLanguageID(pgs[i].ProjectID));
                    ParagraphDetail[] pgDetails = pgs[i].getParagraphDetails;

                    if (pgDetails.Length>0)
                    {
                        NewCell.Text = gap + HttpUtility.HtmlEncode(pgDetails[0].Name);
                    }
                    else
                    {
                        NewCell.Text = gap + HttpUtility.HtmlEncode(pgs[i].Name);
                    }

                    NewRow.Cells.Add(NewCell);

                    NewCell = new TableCell();
                    // Unit price, quantity, UOM and total price fill columns two to five, matching
                    // the column heading row written in CreateDocumentDetail.
                    NewCell.Text = pgs[i].UnitPrice.ToString(prj.CurrencyFormat);
                    NewCell.HorizontalAlign = HorizontalAlign.Right;
                    NewRow.Cells.Add(NewCell);

                    NewCell = new TableCell();
                    NewCell.Text = pgs[i].Quantity.ToString();
                    NewCell.HorizontalAlign = HorizontalAlign.Right;
                    NewRow.Cells.Add(NewCell);

                    NewCell = new TableCell();
                    NewCell.Text = pgs[i].UomName;
                    NewCell.HorizontalAlign = HorizontalAlign.Right;
                    NewRow.Cells.Add(NewCell);

                    NewCell = new TableCell();
                    NewCell.Text = pgs[i].TotalPrice.ToString(prj.CurrencyFormat);
                    NewCell.HorizontalAlign = HorizontalAlign.Right;
                    NewRow.Cells.Add(NewCell);
                    Table1.Rows.Add(NewRow);
                }
            }
        }

        /// <summary>
        /// Walks the document's top-level subheadings. Only headings with priced items get a row,
        /// and only those are descended into through CreateHeadingDetail, starting at level 1.
        /// </summary>
        private void CreateHeadingList(Document oDocument)
        {
            DocumentEx cDocumentEx = new DocumentEx(oDocument.ID, UserID, oDocument.ProjectID);
            Project prj = new Project(oDocument.ProjectID, UserID);
            foreach (Heading oHeading in cDocumentEx.Subheadings)
            {
                // A generator is made for each heading, with its ClientID set before the editor
                // icon markup is generated; that markup is put in front of the encoded heading
                // name without encoding.
                GenerateDocument oGenerateDocument = new GenerateDocument(UserID);
                oGenerateDocument.GenerateOptions.ClientID = "HeadingQuotationPrice";
                String sHeadingActions = oGenerateDocument.GenerateHeadingEditorIcons(oHeading.ProjectID, oHeading.ID,0);

                if (oHeading.HasPricedItems)
                {
                    TableRow NewRow = new TableRow();
                    // Headings with paragraph pricing get their paragraph rows right after the
                    // heading row; other headings get only the heading row with an empty
                    // four-column filler.
                    if (oHeading.HasParagraphPricing)
                    {
                        TableCell NewCell = new TableCell();
                        NewCell.Text = sHeadingActions + HttpUtility.HtmlEncode(oHeading.Name);
                        NewRow.Cells.Add(NewCell);
                        NewCell = new TableCell();
                        NewCell.ColumnSpan = 4;
                        NewRow.Cells.Add(NewCell);
                        Table1.Rows.Add(NewRow);
                        CreateParagraphHeadingList(oHeading, "");
                    }
                    else
                    {
                        TableCell NewCell = new TableCell();
                        NewCell.Text = sHeadingActions + HttpUtility.HtmlEncode(oHeading.Name);
                        NewRow.Cells.Add(NewCell);

                        NewCell = new TableCell();
                        NewCell.Text = "&nbsp;";
                        NewCell.ColumnSpan = 4;
                        NewRow.Cells.Add(NewCell);

                        Table1.Rows.Add(NewRow);
                    }
                    CreateHeadingDetail(oHeading, 1);
                }
            }
        }

        /// <summary>
        /// Recursive: iLevel is raised before use, so the gap has one space more than the level
        /// passed in. Called with 1, the first nesting level gets two spaces and the next gets
        /// three. Recursion ends at headings with no subheadings, and unpriced subheadings are
        /// neither shown nor descended into.
        /// </summary>
        private void CreateHeadingDetail(Heading oHeading, int iLevel)
        {
            Project prj = new Project(oHeading.ProjectID, UserID);
            iLevel++;
            string strGap = string.Empty;

            TableRow NewRow;
            TableCell NewCell;

            for (int i = 0; i < iLevel; i++)
            {
                strGap = strGap + "&nbsp;";
            }

            foreach (Heading oSubheading in oHeading.SubHeadings)
            {
                GenerateDocument oGenerateDocument = new GenerateDocument(UserID);
                oGenerateDocument.GenerateOptions.ClientID = "HeadingQuotationPrice";
                String sHeadingActions = oGenerateDocument.GenerateHeadingEditorIcons(oSubheading.ProjectID, oSubheading.ID, 0);

                if (oSubheading.HasPricedItems)
                {
                    NewRow = new TableRow();
                    if (oSubheading.HasParagraphPricing)
                    {
                        NewCell = new TableCell();
                        NewCell.Text = sHeadingActions + strGap + "- " + HttpUtility.HtmlEncode(oSubheading.Name);
                        NewRow.Cells.Add(NewCell);

                        NewCell = new TableCell();
                        NewCell.Text = "&nbsp;";
                        NewCell.ColumnSpan = 4;
                        NewRow.Cells.Add(NewCell);
                        Table1.Rows.Add(NewRow);
                        // Passing strGap indents the paragraph rows under this subheading's own
                        // indent.
                        CreateParagraphHeadingList(oSubheading, strGap);
                    }
                    else
                    {
                        NewCell = new TableCell();
                        NewCell.Text = sHeadingActions + strGap + "- " + HttpUtility.HtmlEncode(oSubheading.Name);
                        // Without paragraph pricing, the name cell spans all five columns.
                        NewCell.ColumnSpan = 5;
                        NewRow.Cells.Add(NewCell);
                        Table1.Rows.Add(NewRow);
                    }
                    CreateHeadingDetail(oSubheading, iLevel);
                }
            }
        }

        private bool ValidatePricingRequired(Document oDoc)
        {
            if (oDoc.HasPricedItems)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Assigns the typed discount to the project, leaving it unchanged when the text does not
        /// convert. It then rebuilds the table, refills the panel and shows the saved-data alert
        /// through the AJAX panel.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            Project prj = new Project(Convert.ToInt32(hdProjectID.Value));
            try
            {
                prj.Discount = Convert.ToDecimal(txtDiscount.Text);
            }
            catch
            {
            }

            CreateTable(Convert.ToInt32(hdProjectID.Value)); 
            BindProjectPriceDetail();

            RadAjaxPanel1.Alert(this.GetLocalResourceObject("LabelSavedData").ToString());
        }

        /// <summary>
        /// Hides the panel, restores the edit button and rebuilds the table.
        /// </summary>
        protected void btnClose_Click(object sender, EventArgs e)
        {
            Panel1.Visible = false;
            btnEdit.Visible = true;
            CreateTable(Convert.ToInt32(hdProjectID.Value));
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            CreateTable(Convert.ToInt32(hdProjectID.Value));
            // The edit button stays hidden while the panel is open; btnClose_Click shows it again.
            btnEdit.Visible = false;
            BindProjectPriceDetail();
        }


        protected void BindProjectPriceDetail()
        {
            // The client-side key filters get the current culture's currency decimal separator, so
            // typed amounts use the same separator that Convert.ToDecimal expects on the server.
            txtTax.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            txtDiscount.Attributes.Add("onKeyPress", string.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            txtDiscount.Attributes.Add("onblur", string.Format("return ReCalculateDiscount();", new object[] { }));
            Project prj = new Project(Convert.ToInt32(hdProjectID.Value));

            Label2.Text = string.Format(this.GetLocalResourceObject("LabelIncludedTax").ToString(), Globals.CompanyDefaultTax);
            txtDiscount.Text = prj.Discount.ToString();
            

            // Uses the same tax-inclusive split as CreateProjectPriceDetail, here with the stored
            // discount; lblNetPrice gets the discounted total.
            decimal ftax = Globals.CompanyDefaultTax / 100;
            decimal fTotalPrice = GetProjectQuotationPrice(prj.ID) - prj.Discount;
            decimal fTotalQuotationPrice = GetProjectQuotationPrice(prj.ID);

            decimal Fdiscount = new decimal(0);

            if (fTotalQuotationPrice != 0)
            {
                Fdiscount = (prj.Discount * 100) / fTotalQuotationPrice;
                lblDiscount.Text = string.Format(this.GetLocalResourceObject("LabelDiscount").ToString(), Math.Round(Fdiscount, 2));
                lblSymbol.Text = prj.CurrencySymbol;


                decimal fSubtotalPrice = fTotalPrice / (1 + ftax);
                decimal fTaxPrice = fTotalPrice - fSubtotalPrice;

                txtTax.Text = fTaxPrice.ToString(prj.CurrencyFormat);
                lblNetPrice.Text = fTotalPrice.ToString(prj.CurrencyFormat);
            }
            else
            {
                // With no priced total, every amount is shown as a formatted zero and the
                // percentage as the text "0.00".
                decimal fTaxPrice = 0;
                txtTax.Text = fTaxPrice.ToString(prj.CurrencyFormat);
                lblNetPrice.Text = fTaxPrice.ToString(prj.CurrencyFormat);
                lblDiscount.Text = string.Format(this.GetLocalResourceObject("LabelDiscount").ToString(), "0.00");
                lblSymbol.Text = prj.CurrencySymbol;
            }

            txtTax.Attributes.Add("onblur", string.Format("return ReCalculateDiscount();", new object[] { }));
            Panel1.Visible = true;
        }
        #endregion
    }
}
