/*
 * Builds a side-by-side comparison of vendor pricing and responses for a tender project, using
 * tables generated in code. Initialize stores the project ID in a hidden field and then builds
 * three things: the document-by-vendor pricing table, one repeated table for each linked sub
 * tender, and a grand-total row that adds them together. Choosing a document, either through an
 * Ajax request or the hidden action button, builds a detail table of headings with every vendor's
 * responses; tooltips for those responses are filled on demand. Vendor columns always come from
 * BindVendorList, which also stores its list in the UPRL field that the response detail reads. The
 * shortlist checkbox filters both the vendors and the responses.
 */
namespace SharedControls
{
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;

    using BeldeRen;
    using BeldeRen.Utils;
    using System.Text;

    using Telerik.Web.UI;

    public partial class EvaluationCombine : BaseUserControl
    {
        protected int Vendors;
        /// <summary>
        /// Set to true by CreateVendorDocumentTable as soon as the vendor list has at least one
        /// entry; the comparison table is built only while it is true.
        /// </summary>
        protected bool HasVendor;
        /// <summary>
        /// Unit ID of the first vendor in the list. CreateVendorDocumentTable uses it to decide
        /// which documents have anything priced or answered.
        /// </summary>
        protected int iVendorUnitID;
        /// <summary>
        /// Holds the list most recently loaded by BindVendorList. CreateResponseDetail reads this
        /// field rather than loading its own list, so a BindVendorList call must come before it.
        /// </summary>
        protected UnitProjectLinkList UPRL = null;

        protected void Page_Load(object sender, EventArgs e)
        {
            RadToolTipManager1.Skin = Skin(false, false);
        }

        /// <summary>
        /// Initialize combine response page
        /// </summary>
        /// <param name="iProjectID">project id</param>
        public void Initialize(int iProjectID)
        {
            // The project ID is stored first because CreateVendorDocumentTable, the repeater's
            // ItemDataBound handler and later postbacks all read it back from this hidden field.
            hdProjectID.Value = iProjectID.ToString();
            Project projectCheck = new Project(iProjectID, this.UserID);
            // The shortlist filter is offered only while the project's approval status is 9 or
            // lower; above 9 the checkbox is hidden.
            if ((int)projectCheck.ApprovalStatus > 9)
            {
                this.ckOnlySHortlist.Visible = false;
            }
            else
            {
                this.ckOnlySHortlist.Visible = true;
            }
            // The detail panel stays hidden until a document is chosen through
            // RadAjaxPanel1_AjaxRequest or ButtonAction_Click.
            this.PanelDetail.Visible = false;
            this.CreateVendorDocumentTable(iProjectID, TableMain);
            // Binding the sub tenders raises rptSubPricingComparison_ItemDataBound once per sub
            // tender, and that handler builds each sub tender's own pricing table.
            this.BindSubTenderPricing(iProjectID);
        }
        protected void rptSubPricingComparison_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Only data rows are handled; header, footer and separator items have no Project data
            // item and no SubTenderPrice table.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                // The vendor list is rebuilt from the main project stored in the hidden field, not
                // from the sub tender. With no vendors at all, the repeater item is hidden.
                UPRL = this.BindVendorList(Convert.ToInt32(hdProjectID.Value));
                if (UPRL.Count > 0)
                {
                    e.Item.Visible = true;
                    Project p = (Project)e.Item.DataItem;
                    Table tb = (Table)e.Item.FindControl("SubTenderPrice");
                    // The table is built for the sub tender's ID, but its vendor columns still
                    // come from the main project, so every sub tender table lines up with the main
                    // table column for column.
                    this.CreateVendorDocumentTable(p.ID, tb);
                    Label lblSubTenderName = (Label)e.Item.FindControl("lblSubTenderName1");

                    // Label1 is shown once any sub tender row is rendered.
                    this.Label1.Visible = true;
                    lblSubTenderName.Text = p.Name;
                }
                else
                {
                    e.Item.Visible = false;
                }
            }
        }

        /// <summary>
        /// Populate subtender pricing on the GUI
        /// </summary>
        /// <param name="iProjectID">project ID</param>
        protected void BindSubTenderPricing(int iProjectID)
        {
            // The grand-total table is cleared first because rows added in code do not survive a
            // postback, and this method runs again on every rebuild.
            tbGrandTotal.Rows.Clear();
            this.PanelSubPricingComparison.Visible = true;
            Projects p = new Projects(this.UserID);
            // Loads the sub tenders linked to this project that the current user may access. If
            // there are none, the whole sub-pricing panel is hidden.
            p.LoadLinkedSubmittedTendersWithAccess(iProjectID);
            if (p.Count > 0)
            {
                this.PanelSubPricingComparison.Visible = true;
                this.rptSubPricingComparison.DataSource = p;
                this.rptSubPricingComparison.DataBind();

                //grand total
                TableRow tr = null;
                TableCell tc = null;
                tr = new TableRow();
                tr.CssClass = "elreNo_DetailHeading";

                //vendor column
                tc = new TableCell();
                // The first cell is the row label; each following cell is one vendor, in the same
                // order as the vendor columns of the pricing tables.
                tc.Text = "Grand total";
                tc.Width = Unit.Pixel(350);
                tc.HorizontalAlign = HorizontalAlign.Left;
                tr.Cells.Add(tc);

                // The main project's currency is used for every total, so the sums for the main
                // project and its sub tenders are all expressed in one currency.
                Project mp = new Project(iProjectID, this.UserID);

                UPRL = this.BindVendorList(iProjectID);
                foreach (UnitProjectLink UPL in UPRL)
                {
                    tc = new TableCell();

                    int v = UPL.UnitID;
                    int c = mp.CurrencyID;
                    // main project
                    decimal d = Project.GetPricingTotal(iProjectID, v, true, c, this.UserID);
                    //loop sub tenders
                    foreach (Project sp in p)
                    {
                        // Adds the sub tender totals for the same vendor and currency. For
                        // example, a main total of 1000 plus sub tenders of 200 and 50 gives 1250.
                        d += Project.GetPricingTotal(sp.ID, v, true, c, this.UserID);
                    }

                    // When the project's stored currency equals c, the project's own currency
                    // format is used. Otherwise a pattern is built from the currency symbol.
                    if (Project.GetCurrencyID(iProjectID) == c)
                    {
                        tc.Text = d.ToString(mp.CurrencyFormat);
                    }
                    else
                    {
                        // The pattern has three sections: positive, negative and zero. With the
                        // symbol "$", 1234.5 shows as "$ 1,234.50", -5 as "$-5.00" and 0 as "$
                        // 0.00".
                        tc.Text = d.ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(c)));
                    }
                    tc.Width = Unit.Pixel(200);
                    tc.HorizontalAlign = HorizontalAlign.Right;
                    tr.Cells.Add(tc);
                }
                this.tbGrandTotal.Rows.Add(tr);
            }
            else
            {
                this.PanelSubPricingComparison.Visible = false;
            }
        }


        protected void CreateVendorDocumentTable(int iProjectID, Table tb)
        {
            // Clears the target table so the method can be called again on the same table during a
            // postback without repeating rows.
            tb.Rows.Clear();
            tb.CssClass = "elreNo_ComboReport";
            Project p = new Project(iProjectID, this.UserID);
            int iCurrencyID = p.CurrencyID;

            // Get the linked vendors for the project
            UnitProjectLinkList UPRL = this.BindVendorList(Convert.ToInt32(hdProjectID.Value));
            Documents Documents = new Documents();

            // Only the first vendor is read. It sets HasVendor and supplies the unit ID used for
            // the document filter below.
            foreach (UnitProjectLink UPL in UPRL)
            {
                HasVendor = true;
                iVendorUnitID = UPL.UnitID;
                break;
            }
            TableRow TR;
            TableCell TC;

            if (HasVendor)
            {
                // Loads the project's documents with the third constructor argument set to true;
                // only those that pass the question check below are added to the Documents list.
                Documents WaitingDocuments = new Documents(iProjectID, this.UserID, true);
                // Figure out which waiting documents have questions that need answering.
                foreach (Document WaitingDocument in WaitingDocuments)
                {
                    bool HasQuestion = false;
                    // A document with no subheadings is never listed, whatever its pricing.
                    if (WaitingDocument.Subheadings.Count != 0)
                    {
                        // A document counts as soon as it is included in pricing for the first
                        // vendor in the project currency. Only otherwise are its headings
                        // inspected.
                        if (WaitingDocument.IncludeInPricing(iVendorUnitID, p.CurrencyID))
                        {
                            HasQuestion = true;
                        }
                        else
                        {
                            // Loads the document's headings as seen by the first vendor, then
                            // tests each top-level heading for a required response, a response
                            // with text or an attachment, or the same test on its subheadings.
                            DocumentEx Doc = new DocumentEx(WaitingDocument.ID, this.UserID, WaitingDocument.ProjectID, iVendorUnitID);
                            foreach (Heading H in Doc.Subheadings)
                            {
                                if (H.ResponseRequired || this.HasVendorResponseReq(H) || H.ResponsesHasTextorAttachment(this.ckOnlySHortlist.Checked))
                                {
                                    HasQuestion = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (HasQuestion)
                    {
                        // Only documents that passed the check become rows; the header and total
                        // rows are added whatever the count.
                        Documents.Add(WaitingDocument, this.UserID);
                    }
                }
                // Begin adding documents and sub-items to the table.

                TR = new TableRow();
                TC = new TableCell();
                TR.CssClass = "elreNo_DetailHeading";
                // The header row has a 350px label cell and then one 200px cell per vendor. The
                // document rows and the total row repeat the same widths so the columns line up.
                TC.Text = GetStringFromResource("DocumentVendor");
                TC.HorizontalAlign = HorizontalAlign.Center;
                TC.Width = Unit.Pixel(350);
                TR.Cells.Add(TC);
                //
                //   Create link columns between documents and responses of vendors
                //
                foreach (UnitProjectLink UPL in UPRL)
                {
                    TC = new TableCell();
                    TC.HorizontalAlign = HorizontalAlign.Center;
                    TC.Text = HttpUtility.HtmlEncode(UPL.BusinessName);
                    TC.Width = Unit.Pixel(200);
                    TR.Cells.Add(TC);
                }
                // Add header to the response comparison table
                tb.Rows.Add(TR);

                // Loop on each document to add documents and their sub-headings.
                int rows = 0;
                foreach (Document oDocument in Documents)
                {
                    TR = new TableRow();
                    // These row handlers call client-side functions that the page's script must
                    // provide. A click passes the document ID to onDocumentClientClicking, which
                    // can lead to the GRIDROWSELECTED or PRICINGDOCDETAIL request.
                    TR.Attributes.Add("onMouseOver", "onMouseOver(this);");
                    TR.Attributes.Add("onMouseOut", "onMouseOut(this);");
                    TR.Attributes.Add("onClick", string.Format("return onDocumentClientClicking({0});", oDocument.ID));

                    TC = new TableCell();
                    TC.HorizontalAlign = HorizontalAlign.Left;
                    TC.Width = Unit.Pixel(350);
                    TC.Text += oDocument.Name;
                    TR.Cells.Add(TC);

                    // for sub-heading pricing
                    foreach (UnitProjectLink UPL in UPRL)
                    {
                        TC = new TableCell();
                        TC.HorizontalAlign = HorizontalAlign.Right;
                        TC.Width = Unit.Pixel(200);

                        // The vendor's link for this project is looked up again so that its
                        // submission status can be read before any pricing is shown.
                        UnitProjectLinkList UL = new UnitProjectLinkList(this.UserID, iProjectID, false);
                        UL.LoadVendorUnit(UPL.UnitID);

                        // A vendor with no link record, or with status NoneBid, gets the "no
                        // submission" label instead of a price.
                        if (UL.Count > 0 && UL[0].SubmissionStatus != BidSubmissionStatus.NoneBid)
                        {
                            // The document's pricing total for this vendor, in the project
                            // currency, formatted with the project's currency format.
                            TC.Text = Document.GetPricingTotal(oDocument.ID, UPL.UnitID, iCurrencyID, this.UserID).ToString(p.CurrencyFormat);
                        }
                        else
                        {
                            TC.Text = this.GetStringFromResource("LabelNoSubmission").ToString();
                        }
                        TR.Cells.Add(TC);
                    }

                    tb.Rows.Add(TR);
                    rows++;
                }
                // The total row shows each vendor's pricing total for the whole project, in the
                // same vendor order as the header.
                TR = new TableRow();
                TR.CssClass = "elreNo_DetailHeading";
                TC = new TableCell();
                TC.Text = GetStringFromResource("Total");
                TC.Width = Unit.Pixel(350);
                TC.HorizontalAlign = HorizontalAlign.Center;
                TR.Cells.Add(TC);
                foreach (UnitProjectLink UPL in UPRL)
                {
                    TC = new TableCell();
                    TC.Text = Project.GetPricingTotal(p.ID, UPL.UnitID, true, iCurrencyID, this.UserID).ToString(p.CurrencyFormat);
                    TC.HorizontalAlign = HorizontalAlign.Right;
                    TC.Width = Unit.Pixel(200);
                    TR.Cells.Add(TC);
                }
                tb.Rows.Add(TR);
            }
        }
        #region "Combine"
        /// <summary>
        /// Changing the shortlist filter rebuilds every table, because both the vendor list and the
        /// response checks depend on the checkbox.
        /// </summary>
        protected void ckOnlySHortlist_CheckedChanged(object sender, EventArgs e)
        {
            Initialize(Convert.ToInt32(hdProjectID.Value));
        }

        /// <summary>
        /// Get vendor lists
        /// </summary>
        /// <param name="iProjectID">project ID</param>
        /// <returns></returns>
        private UnitProjectLinkList BindVendorList(int iProjectID)
        {
            // A new list is created on every call and stored in the UPRL field before it is
            // returned. Callers therefore always get the current checkbox filter, and
            // CreateResponseDetail sees the last list loaded.
            UPRL = new UnitProjectLinkList(this.UserID, iProjectID, false);
            UPRL.SortField = "BusinessName";
            UPRL.Sort();
            // The shortlist checkbox decides which vendors are loaded for the project phase.
            UPRL.LoadVendorByProjectPhase(this.ckOnlySHortlist.Checked);
            return UPRL;
        }

        /// <summary>
        /// Recursive function to find if the heading and its children have vendor response
        /// </summary>
        /// <param name="oHeading">heading object to look for</param>
        /// <returns>true if heading and its children have vendor response</returns>
        private bool HasVendorResponseReq(Heading oHeading)
        {
            foreach (Heading TempHeading in oHeading.SubHeadings)
            {
                // A subheading counts when it requires a response, or when it has a response with
                // text or an attachment under the current shortlist filter.
                if (TempHeading.ResponseRequired || TempHeading.ResponsesHasTextorAttachment(this.ckOnlySHortlist.Checked))
                {
                    return true;
                }
                foreach (Heading SubHeading in TempHeading.SubHeadings)
                {
                    if (this.HasVendorResponseReq(TempHeading))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Create combine at the document level
        /// </summary>
        /// <param name="iDocumentID">document id</param>
        private void CreateTable(int iDocumentID)
        {
            // Loads the chosen document, shows its name in the detail label, and then rebuilds
            // Table1 from scratch for that document.
            Document oDocument = new Document(iDocumentID, this.UserID);
            this.LabelDocumentName.Text = string.Format(GetStringFromResource("ResponseDetail"), oDocument.Name);
            this.Table1.Rows.Clear();
            // The class is set as a raw attribute on Table1, so the rendered table uses the same
            // combo-report styling as the pricing tables.
            this.Table1.Attributes.Add("class", "elreNo_ComboReport");
            this.CreateDocumentDetail(oDocument);
        }
        private void CreateDocumentDetail(Document oDocument)
        {
            // Loading this list also refreshes the UPRL field for the response rows built later.
            UnitProjectLinkList UPRL = this.BindVendorList(oDocument.ProjectID);

            TableRow TR = new TableRow();
            TR.CssClass = "elreNo_DetailHeading";
            TableCell TC = new TableCell();
            TC.Text = oDocument.Name;
            // Each vendor takes three columns (response text, price, gap) after two leading spacer
            // columns. With 2 vendors the title spans 2*3+2 = 8 columns.
            TC.ColumnSpan = ((UPRL.Count) * 3) + 2;
            TR.Cells.Add(TC);
            this.Table1.Rows.Add(TR);

            // The vendor name row goes in before the small sub-header row, so the vendor names sit
            // directly above their "Response" labels.
            this.CreateVendorColumn(UPRL);
            TR = new TableRow();
            TR.CssClass = "elreNo_DetailHeadingSmall";

            //For space between
            TC = new TableCell();
            // Two empty cells stand in for the two leading columns that every later row also
            // starts with.
            TC.Text = "";
            TR.Cells.Add(TC);
            TC = new TableCell();
            TC.Text = "";
            TR.Cells.Add(TC);

            //Price column
            foreach (UnitProjectLink UPL in UPRL)
            {
                TC = new TableCell();
                // Per vendor: a "Response" label cell plus a spacer cell spanning two columns.
                // That makes three columns, matching the response rows.
                TC.Text = this.GetStringFromResource("Response");
                TC.HorizontalAlign = HorizontalAlign.Center;
                TR.Cells.Add(TC);

                TableCell tc = new TableCell();

                tc = new TableCell();
                tc.CssClass = "elreNo_DetailHeadingSmall";
                tc.Text = "&nbsp;";
                tc.Width = new Unit(2, UnitType.Pixel);
                tc.ColumnSpan = 2;
                TR.Cells.Add(tc);

            }
            this.Table1.Rows.Add(TR);
            // The heading rows follow the two header rows, so they must be added after them.
            this.CreateHeadingList(oDocument);
        }
        private void CreateHeadingList(Document oDocument)
        {
            UnitProjectLinkList UPRL = this.BindVendorList(oDocument.ProjectID);
            Project p = new Project(oDocument.ProjectID, UserID);

            // The document's headings are loaded with vendor ID 0, so the headings themselves do
            // not depend on any one vendor; each vendor's responses are loaded later.
            DocumentEx Doc = new DocumentEx(oDocument.ID, this.UserID, oDocument.ProjectID, 0);

            foreach (Heading oHeading in Doc.Subheadings)
            {
                // This outer test decides whether the heading's branch is visited at all. It also
                // passes when only deeper subheadings carry responses, scores or pricing.
                if (oHeading.ResponseRequired ||
                    oHeading.ResponsesHasTextorAttachment(this.ckOnlySHortlist.Checked) ||
                    this.HasVendorResponseReq(oHeading) ||
                    this.HasScoredItem(oHeading) ||
                            oHeading.IncludeInPricing(UPRL[0].UnitID, p.CurrencyID, true))
                {
                    // This inner test decides whether the heading gets its own title row and
                    // response rows. It requires a response, text or attachment, a technical or
                    // commercial max score, or a vendor price on this heading itself.
                    if (oHeading.ResponseRequired ||
                        oHeading.ResponsesHasTextorAttachment(this.ckOnlySHortlist.Checked) ||
                        Heading.GetMaxTScore(oHeading.ID) > 0 ||
                        Heading.GetMaxCScore(oHeading.ID) > 0 ||
                        oHeading.VendorPriceReq)
                    {
                        TableRow TR = new TableRow();

                        TableCell TC = new TableCell();
                        TC.Text = oHeading.Name;
                        TC.CssClass = "elreNo_DetailHeadingSmall";
                        // The title spans the full width: two leading columns plus three per
                        // vendor.
                        TC.ColumnSpan = ((UPRL.Count) * 3) + 2;
                        TR.Cells.Add(TC);
                        this.Table1.Rows.Add(TR);

                        this.CreateResponseDetail(oHeading);
                    }
                    // Subheadings are visited whether or not this heading got its own row,
                    // starting at level 1 for indentation.
                    this.CreateHeadingDetail(oHeading, 1);
                }
            }
        }
        private void CreateResponseDetail(Heading oHeading)
        {
            // Icons are taken from the page's current theme folder, so each theme must provide the
            // treeicons images used below.
            string IconPath = string.Format("./App_Themes/{0}/img/icons/treeicons/", Page.Theme);
            Project p = new Project(oHeading.ProjectID, UserID);
            int iMaxResponse = 0;
            if (oHeading.ResponseRequired ||
                oHeading.ResponsesHasTextorAttachment(this.ckOnlySHortlist.Checked) ||
                Heading.GetMaxTScore(oHeading.ID) > 0 ||
                Heading.GetMaxCScore(oHeading.ID) > 0 ||
                oHeading.VendorPriceReq)
            {
                // Uses the UPRL field that the calling method just loaded. Finds the largest
                // number of responses any vendor gave to this heading, so every vendor gets a slot
                // for each response index.
                foreach (UnitProjectLink UPL in UPRL)
                {
                    Responses oResponse = new Responses(oHeading.ProjectID, oHeading.ID, UPL.UnitID, true, this.UserID);
                    if (oResponse.Count > iMaxResponse)
                    {
                        iMaxResponse = oResponse.Count;
                    }
                }
                // One table row per response index. If vendor A has 3 responses and vendor B has
                // 1, three rows are built and B gets filler cells in the second and third.
                for (int iIdx = 0; iIdx < iMaxResponse; iIdx++)
                {
                    TableRow TR = new TableRow();
                    TableCell TC = new TableCell();

                    //For space between
                    TC = new TableCell();
                    TC.Text = "&nbsp;";
                    TR.Cells.Add(TC);
                    TC = new TableCell();
                    TC.Text = "&nbsp;";
                    TR.Cells.Add(TC);
                    bool hasAcceptReponse = false;
                    foreach (UnitProjectLink UPL in UPRL)
                    {
                        // The flag is reset for each vendor so that one vendor's accepted response
                        // never changes how another vendor's prices are counted.
                        hasAcceptReponse = false;
                        Responses oResponses = new Responses(oHeading.ProjectID, oHeading.ID, UPL.UnitID, true, this.UserID);
                        foreach (Response R in oResponses)
                        {
                            // If the vendor has any accepted response for this heading, only
                            // accepted responses are priced for that vendor; otherwise responses
                            // marked Include are priced.
                            if (R.Accept > 0)
                            {
                                hasAcceptReponse = true;
                                break;
                            }
                        }
                        // Vendors with fewer responses than the current index get filler cells
                        // instead.
                        if (iIdx < oResponses.Count)
                        {
                            StringBuilder s = new StringBuilder();
                            TC = new TableCell();
                            TC.Width = new Unit(350, UnitType.Pixel);
                            TC.VerticalAlign = VerticalAlign.Top;
                            TC.CssClass = Convert.ToBoolean(oResponses[iIdx].Accept) ? "elreNo_Accepted" : "";
                            if (Convert.ToBoolean(oResponses[iIdx].Accept))
                            {
                                // A leading asterisk marks an accepted response in the text, the
                                // same way the response tooltip marks it.
                                s.AppendFormat("* {0}", HttpUtility.HtmlEncode(oResponses[iIdx].TranslatedName));
                            }
                            else
                            {
                                s.AppendFormat("{0}", HttpUtility.HtmlEncode(oResponses[iIdx].TranslatedName));
                            }
                            // Adds the heading editor icons for this response's vendor, with the
                            // client ID fixed to "EvaluationCombine".
                            GenerateDocument docGen = new GenerateDocument(this.UserID, oResponses[iIdx].VendorID);
                            docGen.GenerateOptions.ClientID = "EvaluationCombine";
                            s.Append(docGen.GenerateHeadingEditorIcons(oHeading.ProjectID, oHeading.ID, oResponses[iIdx].VendorID));

                            // The element ID joins heading, response and vendor IDs, so it is
                            // unique per cell. It is the target for the sum tooltip.
                            string lblID = string.Format("lbl{0}_{1}_{2}", oHeading.ID, oResponses[iIdx].ID, oResponses[iIdx].VendorID);
                            s.AppendFormat("<a href='javascript:void(0);'><img id='{1}' src='{0}Sigma24.gif' class='elreNo_HelpGif' /></a>", IconPath, lblID);
                            // The tooltip value is "headingID|vendorID", the format
                            // OnPriceAjaxUpdate splits. The ID is passed as a client-side element
                            // ID because the image is raw HTML, not a server control.
                            this.RadToolTipManager2.TargetControls.Add(lblID, string.Format("{0}|{1}", oHeading.ID, oResponses[iIdx].VendorID), true);

                            s.AppendFormat("<br /> {0}", HttpUtility.HtmlEncode(oResponses[iIdx].Text));
                            if (oResponses[iIdx].ResponseAttachments.Count > 0)
                            {
                                foreach (Attachment a in oResponses[iIdx].ResponseAttachments)
                                {
                                    // Each attachment links under the application's controls
                                    // folder. The URL is attribute-encoded and the name
                                    // HTML-encoded before they go into the markup.
                                    s.AppendFormat("<br /><A href='{0}/{1}' target=\"_blank\">{2}</A>\n",
                                         this.Page.ResolveUrl("~/controls"),
                                         HttpUtility.HtmlAttributeEncode(a.Url),
                                         HttpUtility.HtmlEncode(a.Name.ToString()));
                                }
                            }
                            // Shows the weighted technical score only when it is above zero, using
                            // a localized format that takes the average score, the heading's
                            // maximum and the weighted value.
                            if (oResponses[iIdx].WTScore > 0)
                            {
                                s.Append("<br /><span class='elreNo_InfoText'>");
                                s.AppendFormat(this.GetLocalResourceObject("WeightedTechnicalScore").ToString(),
                                    oResponses[iIdx].AvgTScore,
                                    oHeading.TechnicalMaxScore,
                                    oResponses[iIdx].WTScore);
                                s.Append("</span>");
                                // The edit icon passes the response ID to the client function
                                // onHeadingScoreClientClicking.
                                s.AppendFormat("<a href='javascript:void(0);' onclick='onHeadingScoreClientClicking({0});'><img src='{2}Edit24.gif' alt='{1}' class='elreNo_HelpGif' /></a>",
                                    oResponses[iIdx].ID,
                                    this.GetLocalResourceObject("LabelMsg.View").ToString(),
                                    IconPath);
                            }
                            // The commercial score block mirrors the technical one, using the
                            // average commercial score and the heading's points.
                            if (oResponses[iIdx].WCScore > 0)
                            {
                                s.Append("<br /><span class='elreNo_InfoText'>");
                                s.AppendFormat(this.GetLocalResourceObject("WeightedCommercialScore").ToString(),
                                               oResponses[iIdx].AvgScore,
                                               oHeading.Points,
                                               oResponses[iIdx].WCScore);
                                s.Append("</span>");
                                s.AppendFormat("<a href='javascript:void(0);' onclick='onHeadingScoreClientClicking({0});'><img src='{2}Edit24.gif' alt='{1}' class='elreNo_HelpGif' /></a>",
                                    oResponses[iIdx].ID,
                                    this.GetLocalResourceObject("LabelMsg.View").ToString(),
                                    IconPath);
                            }

                            TC.Text = s.ToString();
                            TC.CssClass = "elreNo_ComboText";
                            TR.Cells.Add(TC);
                            // Only headings that ask vendors for a price get a price cell; the
                            // others show a dash so the three-column layout holds.
                            if (oHeading.VendorPriceReq)
                            {
                                TableCell tcPrice = new TableCell();
                                tcPrice.VerticalAlign = VerticalAlign.Top;
                                // The evaluation factor defaults to 1 and takes the response's own
                                // factor only when the global price evaluation setting is on.
                                decimal EvaluateFactor = new decimal(1);
                                if (BeldeRen.Utils.Globals.PriceEvaluationFactor)
                                {
                                    EvaluateFactor = oResponses[iIdx].EvaluateFactor;
                                }
                                // A response is priced when it is accepted, or when nothing of
                                // this vendor's is accepted and it is marked Include. In both
                                // cases the heading's Exclude value must be 0 or equal to this
                                // vendor's unit ID.
                                if ((oResponses[iIdx].Accept > 0 && (oHeading.Exclude == 0 || oHeading.Exclude == UPL.UnitID)) ||
                                    (!hasAcceptReponse && oResponses[iIdx].Include && (oHeading.Exclude == 0 || oHeading.Exclude == UPL.UnitID)))
                                {
                                    // Price times units times factor, rounded to two decimals. For
                                    // example, 12.345 × 2 × 1 = 24.69.
                                    decimal Price = Math.Round((oResponses[iIdx].Price * oResponses[iIdx].Units) * EvaluateFactor, 2);
                                    string localCoSt = string.Empty;
                                    if (Project.GetIsForeignCurrencySupported(p.ID))
                                    {
                                        if (oResponses[iIdx].LocalCostComponent > 0)
                                        {
                                            // The local cost component, multiplied by units but
                                            // not by the factor, is shown after a plus sign inside
                                            // the foreign-currency note.
                                            localCoSt = string.Format(" + {0} ", (oResponses[iIdx].LocalCostComponent * oResponses[iIdx].Units).ToString(p.CurrencyFormat));
                                        }
                                        if (p.CurrencyID == oResponses[iIdx].CurrencyID)
                                        {
                                            tcPrice.Text += Price.ToString(p.CurrencyFormat);
                                        }
                                        else
                                        {
                                            // When the response currency differs from the
                                            // project's, the project-currency price is followed by
                                            // the foreign component in the response currency's
                                            // symbol pattern, then any local cost.
                                            tcPrice.Text += Price.ToString(p.CurrencyFormat) + string.Format("<br>({0}{1})", ((oResponses[iIdx].ForeignCurrencyComponent * oResponses[iIdx].Units) * EvaluateFactor).ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(oResponses[iIdx].CurrencyID))), localCoSt);
                                        }
                                    }
                                    else
                                    {
                                        tcPrice.Text += Price.ToString(p.CurrencyFormat);
                                    }
                                }
                                else
                                {
                                    // Unpriced responses show the project's currency symbol
                                    // followed by 0.00.
                                    tcPrice.Text += p.CurrencySymbol + "0.00";
                                }
                                tcPrice.HorizontalAlign = HorizontalAlign.Right;
                                tcPrice.CssClass = "elreNo_ComboPrice";
                                TR.Cells.Add(tcPrice);

                                // The cell ID joins heading, response and vendor IDs so the price
                                // tooltip can be bound to this cell.
                                tcPrice.ID = string.Format("{0}_{1}_{2}", oHeading.ID, oResponses[iIdx].ID, oResponses[0].VendorID);
                                tcPrice.Attributes.Add("onMouseOver", "tconMouseOver(this);");
                                tcPrice.Attributes.Add("onMouseOut", "tconMouseOut(this);");
                                // Registers the cell's client ID with the response ID as the
                                // tooltip value; UpdateToolTip parses that value as a response ID.
                                this.RadToolTipManager1.TargetControls.Add(tcPrice.ID, oResponses[iIdx].ID.ToString(), true);
                            }
                            else
                            {
                                TC = new TableCell();
                                TC.VerticalAlign = VerticalAlign.Top;
                                TC.Text = "-";
                                TC.CssClass = "elreNo_ComboPrice";
                                TR.Cells.Add(TC);
                            }

                            // A narrow gap cell is the third column of the vendor's group, keeping
                            // each vendor at exactly three cells.
                            TC = new TableCell();
                            TC.Text = "&nbsp;";
                            TC.Width = new Unit(2, UnitType.Pixel);
                            TR.Cells.Add(TC);
                        }
                        else
                        {
                            // Adds three blank cells so a vendor without a response at this index
                            // still takes its three columns.
                            this.CreateSpacingForEmptyHeadings(ref TR);
                        }
                    }
                    // Each response row is added at once, so rows appear directly under the
                    // heading title row added by the caller.
                    this.Table1.Rows.Add(TR);
                }
            }
        }
        /// <summary>
        /// Adds one blank text cell, one blank price cell and one 2px gap cell, matching the three
        /// cells of a filled vendor group.
        /// </summary>
        private void CreateSpacingForEmptyHeadings(ref TableRow trResponse)
        {
            TableCell tc = new TableCell();

            tc = new TableCell();
            tc.Text = "&nbsp;";
            tc.CssClass = "elreNo_ComboText";
            trResponse.Cells.Add(tc);

            tc = new TableCell();
            tc.Text = "&nbsp;";
            tc.CssClass = "elreNo_ComboPrice";
            trResponse.Cells.Add(tc);

            tc = new TableCell();
            tc.Text = "&nbsp;";
            tc.Width = new Unit(2, UnitType.Pixel);
            trResponse.Cells.Add(tc);
        }
        private void CreateHeadingDetail(Heading oHeading, int iLevel)
        {
            // Reloading the vendor list refreshes the UPRL field before the CreateResponseDetail
            // calls below.
            UnitProjectLinkList UPRL = this.BindVendorList(oHeading.ProjectID);
            Project p = new Project(oHeading.ProjectID, UserID);
            // Indentation grows with depth: called with level 1, first-level subheadings get two
            // non-breaking spaces, their children three, and so on.
            iLevel++;

            string strLeftSpacing = string.Empty;
            for (int iIdx = 0; iIdx < iLevel; iIdx++)
            {
                strLeftSpacing += "&nbsp;";
            }
            foreach (Heading oSubHeading in oHeading.SubHeadings)
            {
                // Same two-stage test as CreateHeadingList: the outer test decides whether the
                // branch is visited, the inner one whether this subheading gets rows.
                if (oSubHeading.ResponseRequired ||
                    oSubHeading.ResponsesHasTextorAttachment(this.ckOnlySHortlist.Checked) ||
                    this.HasVendorResponseReq(oSubHeading) ||
                    this.HasScoredItem(oSubHeading) ||
                    oSubHeading.IncludeInPricing(UPRL[0].UnitID, p.CurrencyID, true))
                {
                    if (oSubHeading.ResponseRequired ||
                        oSubHeading.ResponsesHasTextorAttachment(this.ckOnlySHortlist.Checked) ||
                        Heading.GetMaxTScore(oSubHeading.ID) > 0 ||
                        Heading.GetMaxCScore(oSubHeading.ID) > 0 ||
                        oSubHeading.VendorPriceReq)
                    {
                        TableRow TR = new TableRow();

                        TableCell TC = new TableCell();
                        TC.Text = strLeftSpacing + "- " + oSubHeading.Name;
                        TC.CssClass = "elreNo_DetailHeadingSmall";
                        TC.ColumnSpan = (UPRL.Count * 3) + 2;
                        TR.Cells.Add(TC);
                        this.Table1.Rows.Add(TR);

                        this.CreateResponseDetail(oSubHeading);
                    }
                    // Recurses with the raised level, so nesting depth is limited only by the
                    // heading tree.
                    this.CreateHeadingDetail(oSubHeading, iLevel);
                }
            }
        }

        public string GetSubmissionString(UnitProjectLink UPL)
        {
            string strStatus = "";
            BidSubmissionStatus iSubmissionStatus = UPL.SubmissionStatus;
            // Statuses not listed in the switch leave the string empty.
            switch (iSubmissionStatus)
            {
                case BidSubmissionStatus.NoBid:
                    strStatus = GetLocalResourceObject("LabelNoSubmission").ToString();
                    break;
                case BidSubmissionStatus.Bid:
                    strStatus = GetLocalResourceObject("LabelBidSubmitted").ToString();
                    break;
                case BidSubmissionStatus.NoneBid:
                    strStatus = GetLocalResourceObject("LabemNoBidSubmitted").ToString();
                    break;
                case BidSubmissionStatus.Quotee:
                    strStatus = GetLocalResourceObject("LabelShortlistedVendor").ToString();
                    break;
                case BidSubmissionStatus.BiddingNotSuccessfulBidder:
                    strStatus = GetLocalResourceObject("LabelUnsuccessfulBidder").ToString();
                    break;
                case BidSubmissionStatus.Awarded:
                    strStatus = GetLocalResourceObject("LabelAwardedVendor").ToString();
                    break;
            }
            // A third-party inspection link with status NoBid shows only the third-party label;
            // for any other status the third-party label is appended.
            if (UPL.isInspect && UPL.SubmissionStatus == BidSubmissionStatus.NoBid)
            {
                strStatus = GetLocalResourceObject("LabelThirdParty").ToString();
            }
            else if (UPL.isInspect)
            {
                strStatus += GetLocalResourceObject("LabelAndThirdParty").ToString();
            }
            return strStatus;
        }
        private void CreateVendorColumn(UnitProjectLinkList UPRL)
        {
            TableRow TR = new TableRow();
            TR.CssClass = "elreNo_DetailHeading";

            //For space between
            TableCell TC = new TableCell();
            TC.Text = "&nbsp;";
            TR.Cells.Add(TC);
            TC = new TableCell();
            TC.Text = "&nbsp;";
            TR.Cells.Add(TC);

            foreach (UnitProjectLink UPL in UPRL)
            {
                TC = new TableCell();
                // Each vendor header spans its three columns, with the business name HTML-encoded
                // and the submission status in brackets.
                TC.Text = string.Format("{0} ({1})", HttpUtility.HtmlEncode(UPL.BusinessName), this.GetSubmissionString(UPL));
                TC.ColumnSpan = 3;
                TR.Cells.Add(TC);
            }
            // Table1's width grows with the vendor count: 3 vendors give 3*300+200 = 1100 pixels.
            this.Table1.Width = Unit.Pixel((UPRL.Count * 300) + 200);
            this.Table1.Rows.Add(TR);
        }
        /// <summary>
        /// Recursive function to find if the heading and its sub-headings having range lines with max scores
        /// </summary>
        /// <param name="oHeading">heading object to query</param>
        /// <returns>true if having max scores</returns>
        private bool HasScoredItem(Heading oHeading)
        {
            // A heading counts as scored when its own maximum technical or commercial score is
            // above zero; otherwise its subheadings are tested.
            if (Heading.GetMaxTScore(oHeading.ID) > 0 || Heading.GetMaxCScore(oHeading.ID) > 0)
            {
                return true;
            }
            foreach (Heading TempHeading in oHeading.SubHeadings)
            {
                if (Heading.GetMaxTScore(TempHeading.ID) > 0 || Heading.GetMaxCScore(TempHeading.ID) > 0)
                {
                    return true;
                }
                foreach (Heading SubHeading in TempHeading.SubHeadings)
                {
                    if (this.HasScoredItem(TempHeading))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        protected void RadAjaxPanel1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            string requestString = e.Argument;
            // The argument is "EVENT|documentID". A non-numeric ID makes Convert.ToInt32 throw,
            // and a missing second part throws IndexOutOfRangeException.
            string[] parameters = requestString.Split('|');
            string eventName = parameters[0];
            switch (eventName)
            {
                case "GRIDROWSELECTED":
                    // GRIDROWSELECTED only shows and builds the detail table for the chosen
                    // document.
                    this.PanelDetail.Visible = true;
                    this.CreateTable(Convert.ToInt32(parameters[1]));
                    break;
                case "PRICINGDOCDETAIL":
                    // PRICINGDOCDETAIL also rebuilds the pricing tables, because rows added in
                    // code are not kept across postbacks and would otherwise render empty.
                    this.CreateTable(Convert.ToInt32(parameters[1]));
                    this.CreateVendorDocumentTable(Convert.ToInt32(hdProjectID.Value), this.TableMain);
                    this.BindSubTenderPricing(Convert.ToInt32(hdProjectID.Value));
                    this.Table1.Visible = true;
                    this.PanelSubPricingComparison.Visible = true;
                    this.PanelDetail.Visible = true;
                    break;
                default:
                    //do nothing the event is not handled
                    break;
            }
        }

        protected void OnAjaxUpdate(object sender, ToolTipUpdateEventArgs args)
        {
            // The tooltip's registered value is passed on; for RadToolTipManager1 targets that
            // value is a response ID.
            this.UpdateToolTip(args.Value, args.UpdatePanel);
        }

        private void UpdateToolTip(string elementID, UpdatePanel panel)
        {
            Table table = new Table();
            table.Width = Unit.Percentage(100);
            table.CssClass = "elreNo_PropertyReport";

            // The tooltip value is parsed as a response ID, and the response's heading and project
            // are then loaded from it.
            Response rs = new Response(Convert.ToInt32(elementID), "");
            Heading heading = new Heading(rs.HeadingID, this.UserID);
            bool isForeignCurrencySupported = Project.GetIsForeignCurrencySupported(heading.ProjectID);
            Project p = new Project(heading.ProjectID, "");
            // The vendor's responses come from Session["SelectedVendorID"]; if that entry is
            // absent, Convert.ToInt32 gives 0.
            Responses rss = new Responses(heading.ProjectID, heading.ID, Convert.ToInt32(Session["SelectedVendorID"]), true, this.UserID);

            bool hasAccepted = false;

            // Finds whether any of this vendor's responses to the heading is accepted. That
            // controls both whether the Include control is enabled and how the response is priced.
            for (int i = 0; i < rss.Count; i++)
            {
                if (rss[i].Accept > 0)
                {
                    hasAccepted = true;
                    break;
                }
            }
            //header
            TableRow TR = new TableRow();
            TR.CssClass = "elreNo_DetailHeading";
            TableCell TC = new TableCell();
            TC.Text = "&nbsp;";
            TC.HorizontalAlign = HorizontalAlign.Center;
            TR.Cells.Add(TC);
            TC = new TableCell();
            TC.Text = this.GetStringFromResource("Item");
            TR.Cells.Add(TC);
            TC = new TableCell();
            TC.Text = this.GetStringFromResource("Price");
            TC.HorizontalAlign = HorizontalAlign.Center;
            TR.Cells.Add(TC);
            TC = new TableCell();
            TC.HorizontalAlign = HorizontalAlign.Center;
            TC.Text = this.GetStringFromResource("Unit");
            TR.Cells.Add(TC);

            //Exclude button
            TC = new TableCell();
            TC.HorizontalAlign = HorizontalAlign.Center;
            TC.Text = GetStringFromResource("Include");
            TR.Cells.Add(TC);

            // The evaluation factor column appears only when the global price evaluation setting
            // is on, matching the item row below.
            if (BeldeRen.Utils.Globals.PriceEvaluationFactor)
            {
                TC = new TableCell();
                TC.Text = this.GetStringFromResource("EF");
                TC.HorizontalAlign = HorizontalAlign.Center;
                TR.Cells.Add(TC);
            }

            TC = new TableCell();
            TC.HorizontalAlign = HorizontalAlign.Center;
            TC.Text = GetStringFromResource("ExtPrice");
            TR.Cells.Add(TC);
            table.Rows.Add(TR);


            //item row
            TR = new TableRow();
            // Accepted responses get the accepted style on the whole row and an asterisk before
            // the name.
            TR.CssClass = Convert.ToBoolean(rs.Accept) ? "elreNo_Accepted" : "";
            TC = new TableCell();
            TC.Text = "&nbsp;";
            TC.HorizontalAlign = HorizontalAlign.Right;
            TR.Cells.Add(TC);

            TC = new TableCell();
            if (Convert.ToBoolean(rs.Accept))
            {
                TC.Text = "* " + HttpUtility.HtmlEncode(rs.TranslatedName);
            }
            else
            {
                TC.Text = HttpUtility.HtmlEncode(rs.TranslatedName);
            }
            TR.Cells.Add(TC);

            TC = new TableCell();
            bool showVendorConversion = true;
            // The conversion is hidden when foreign currency is not supported, or when the user is
            // a vendor user and showing vendor pricing conversion is switched off globally.
            if (!isForeignCurrencySupported || (User.isVendorUser(this.UserID) && !BeldeRen.Utils.Globals.ShowVendorPricingConversion))
            {
                showVendorConversion = false;
            }
            //price column          
            if (Project.GetIsForeignCurrencySupported(p.ID))
            {
                string localCoSt = string.Empty;
                if (rs.LocalCostComponent > 0)
                {
                    decimal localPrice = rs.LocalCostComponent;
                    localCoSt = localPrice.ToString(p.CurrencyFormat);
                }
                string foreignCurrencyComponent = string.Empty;
                if (rs.ForeignCurrencyComponent > 0)
                {
                    decimal foreignPrice = rs.ForeignCurrencyComponent;
                    foreignCurrencyComponent = foreignPrice.ToString(rs.CurrencyFormat);
                }
                string sep = string.Empty;
                if (localCoSt.Length > 0 && foreignCurrencyComponent.Length > 0)
                {
                    sep = " + ";
                }
                // Same currency shows the plain price. Otherwise the price is shown with the
                // bracketed breakdown when the conversion may be shown, or the breakdown alone
                // when it may not.
                if (rs.CurrencyID == p.CurrencyID)
                {
                    TC.Text = rs.Price.ToString(p.CurrencyFormat);
                }
                else if (showVendorConversion)
                {
                    string vendorConversion = string.Empty;
                    if (foreignCurrencyComponent.Length > 0 || localCoSt.Length > 0)
                    {
                        // With a foreign part of "$ 10.00" and a local part, the note reads
                        // "(foreign + local )". The " + " appears only when both parts are
                        // present.
                        vendorConversion = string.Format("<br>({0}{2}{1} )", foreignCurrencyComponent, localCoSt, sep);
                    }
                    TC.Text = rs.Price.ToString(p.CurrencyFormat) + vendorConversion;
                }
                else
                {
                    TC.Text = string.Format("{0}{2}{1}", foreignCurrencyComponent, localCoSt, sep);
                }
            }
            else
            {
                TC.Text = rs.Price.ToString(p.CurrencyFormat);
            }
            TC.HorizontalAlign = HorizontalAlign.Right;
            TR.Cells.Add(TC);

            //unit column
            TC = new TableCell();
            TC.HorizontalAlign = HorizontalAlign.Right;
            TC.Text = rs.Units.ToString() + " " + this.GetStringFromResource("units");
            TR.Cells.Add(TC);


            TC = new TableCell();
            TC.HorizontalAlign = HorizontalAlign.Left;

            RadioButton rad = new RadioButton();
            CheckBox ck = new CheckBox();

            Label lblExcluded = new Label();
            lblExcluded.Text = GetStringFromResource("Exclude");
            lblExcluded.CssClass = "elreNo_InfoText";
            lblExcluded.Visible = false;

            bool check = false;
            // With more than one response, radio buttons grouped by heading ID make the choice
            // exclusive; a single response gets a checkbox. Both call the client Refresh function
            // with the response ID.
            if (rss.Count > 1)
            {
                rad.GroupName = heading.ID.ToString();
                rad.Attributes.Add("onclick", "Refresh(this, " + rs.ID + ")");
                rad.Text = GetStringFromResource("Include");
                // Inclusion cannot be changed once any response of this vendor is accepted.
                rad.Enabled = !hasAccepted;
                TC.Controls.Add(rad);
                TC.Controls.Add(lblExcluded);
            }
            else
            {
                ck.Attributes.Add("onclick", "Refresh(this, " + rs.ID + ")");
                ck.Text = GetStringFromResource("Include");
                ck.Enabled = !hasAccepted;
                TC.Controls.Add(ck);
                TC.Controls.Add(lblExcluded);
            }
            int selectedVendorId = Heading.GetExclude(heading.ID);
            // The Include control is replaced by the "Exclude" label when GetExclude returns 1, or
            // a value above 1 that is not this response's vendor ID.
            if (selectedVendorId == 1 || (selectedVendorId > 1 && selectedVendorId != rs.VendorID))
            {
                ck.Visible = false;
                rad.Visible = false;
                lblExcluded.Visible = true;
            }
            TR.Cells.Add(TC);

            decimal EvaluateFactor = new decimal(1);
            if (BeldeRen.Utils.Globals.PriceEvaluationFactor)
            {
                TC = new TableCell();
                TC.Text = Math.Round(rs.EvaluateFactor, 2).ToString();
                EvaluateFactor = rs.EvaluateFactor;
                TR.Cells.Add(TC);
            }

            TC = new TableCell();
            TC.HorizontalAlign = HorizontalAlign.Right;
            // Same pricing rule as the detail table: accepted, or included when nothing is
            // accepted, and the heading's Exclude value is 0 or this response's vendor ID.
            if ((rs.Accept > 0 && (heading.Exclude == 0 || heading.Exclude == rs.VendorID)) || (!hasAccepted && rs.Include && (heading.Exclude == 0 || heading.Exclude == rs.VendorID)))
            {
                // Extended price is price × units × factor, for example 5 × 4 × 1.1 = 22, shown in
                // the project currency format.
                decimal price = rs.Price * rs.Units * EvaluateFactor;
                if (isForeignCurrencySupported)
                {
                    if (rs.CurrencyID == p.CurrencyID)
                    {
                        TC.Text = price.ToString(p.CurrencyFormat);
                    }
                    else
                    {
                        string localCoSt = string.Empty;
                        if (rs.LocalCostComponent > 0)
                        {
                            // Local and foreign components are scaled by units and factor here,
                            // like the extended price.
                            decimal localPrice = rs.LocalCostComponent * rs.Units * EvaluateFactor;
                            localCoSt = localPrice.ToString(p.CurrencyFormat);
                        }
                        string foreignCurrencyComponent = string.Empty;
                        if (rs.ForeignCurrencyComponent > 0)
                        {
                            foreignCurrencyComponent = (rs.ForeignCurrencyComponent * rs.Units * EvaluateFactor).ToString(rs.CurrencyFormat);
                        }
                        string sep = string.Empty;
                        if (localCoSt.Length > 0 && foreignCurrencyComponent.Length > 0)
                        {
                            sep = " + ";
                        }
                        if (showVendorConversion)
                        {
                            TC.Text = price.ToString(p.CurrencyFormat) + string.Format("<br>({0}{2}{1})", foreignCurrencyComponent, localCoSt, sep);
                        }
                        else
                        {
                            TC.Text = string.Format("{0}{2}{1}", foreignCurrencyComponent, localCoSt, sep);
                        }

                    }
                }
                else
                {
                    TC.Text = price.ToString(p.CurrencyFormat);
                }

                check = true;
            }
            else
            {
                // Unpriced items show the project currency symbol followed by 0.00, and the
                // Include control is left unchecked.
                TC.Text = Currency.GetSymbol(p.CurrencyID) + "0.00";
                check = false;
            }
            // Both controls are set, though only the one added to the cell is rendered.
            ck.Checked = check;
            rad.Checked = check;
            TR.Cells.Add(TC);

            table.Rows.Add(TR);
            // The built table becomes the tooltip's content through its update panel.
            panel.ContentTemplateContainer.Controls.Add(table);
        }
        protected void OnPriceAjaxUpdate(object sender, ToolTipUpdateEventArgs args)
        {
            string responseIdHeaderId = args.Value;
            // The value is split on "|". The first part is loaded as a Heading and the second is
            // taken as the vendor ID, matching the "headingID|vendorID" values registered for
            // RadToolTipManager2.
            string[] rr = responseIdHeaderId.Split('|');
            int iResponseID = Convert.ToInt32(rr[0]);
            int iVendorID = Convert.ToInt32(rr[1]);

            Table table = new Table();
            table.Width = Unit.Percentage(100);
            table.CssClass = "elreNo_PropertyReport";

            // The same row object receives three blank cells spanning two columns each, placed
            // before the total row.
            TableRow TR = new TableRow();
            TableCell TC = new TableCell();
            TC.ColumnSpan = 2;
            TC.Text = "&nbsp;";
            TR.Cells.Add(TC);
            table.Rows.Add(TR);

            TC = new TableCell();
            TC.ColumnSpan = 2;
            TC.Text = "&nbsp;";
            TR.Cells.Add(TC);
            table.Rows.Add(TR);

            TC = new TableCell();
            TC.Text = "&nbsp;";
            TC.ColumnSpan = 2;
            TR.Cells.Add(TC);
            table.Rows.Add(TR);

            TR = new TableRow();
            TC = new TableCell();
            TC.CssClass = "elreNo_DetailHeading";
            // The label for the total of the heading's sub items, shown in the heading style.
            TC.Text = this.GetStringFromResource("TotalSubItems");
            TR.Cells.Add(TC);

            Project p = new Project(Convert.ToInt32(hdProjectID.Value), this.UserID);
            Heading h = new Heading(iResponseID, this.UserID);

            UnitProjectLinkList UPL = new UnitProjectLinkList(UserID, Convert.ToInt32(this.hdProjectID.Value), false);
            // Looks up the vendor's link in the main project so that its submission status can be
            // checked before the total is shown.
            UPL.GetUnitProjectLinkID(iVendorID);

            string priceText = string.Empty;
            if (UPL[0].SubmissionStatus != BidSubmissionStatus.NoneBid)
            {
                // The heading's pricing total for this vendor, in the main project's currency and
                // format.
                priceText = (Heading.GetPricingTotal(h.ID, iVendorID, p.CurrencyID, this.UserID)).ToString(p.CurrencyFormat);
            }
            else
            {
                // Vendors with status NoneBid get the "no submission" text instead of a total.
                priceText = GetStringFromResource("LabelNoSubmission");
            }


            TC = new TableCell();
            TC.HorizontalAlign = HorizontalAlign.Right;
            TC.Text = priceText;
            TR.Cells.Add(TC);
            table.Rows.Add(TR);
            args.UpdatePanel.ContentTemplateContainer.Controls.Add(table);
        }

        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            // The hidden field holds "EVENT|documentID", the same format and event names that
            // RadAjaxPanel1_AjaxRequest handles, so a normal postback builds the same tables.
            string allValue = this.hdButtonAction.Value;
            string[] parameters = allValue.Split('|');
            string eventName = parameters[0];

            switch (eventName)
            {
                case "GRIDROWSELECTED":
                    this.PanelDetail.Visible = true;
                    // GRIDROWSELECTED builds only the detail table, as in the Ajax handler.
                    this.CreateTable(Convert.ToInt32(parameters[1]));
                    break;
                case "PRICINGDOCDETAIL":
                    // PRICINGDOCDETAIL rebuilds the detail, pricing and sub tender tables and
                    // shows all their panels, since dynamically added rows were lost on this
                    // postback.
                    this.CreateTable(Convert.ToInt32(parameters[1]));
                    this.CreateVendorDocumentTable(Convert.ToInt32(hdProjectID.Value), this.TableMain);
                    this.BindSubTenderPricing(Convert.ToInt32(hdProjectID.Value));
                    this.Table1.Visible = true;
                    this.PanelSubPricingComparison.Visible = true;
                    this.PanelDetail.Visible = true;
                    break;
                default:
                    //do nothing the event is not handled
                    break;
            }
        }
    }
}
