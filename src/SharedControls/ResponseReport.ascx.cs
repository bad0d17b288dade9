/*
 * Builds an HTML report in Table1 for one project. It lists each document's headings that need a
 * vendor response or carry a score, with one pair of columns per vendor holding that vendor's
 * responses and weighted scores. Initialize calls CreateTable, which goes on only when the vendor
 * list has at least one entry. Each qualifying document then gets a title row, a vendor-name row,
 * a response header row, and heading rows from CreateHeadingList and the recursive
 * CreateHeadingDetail. BindVendorList runs at every level and, besides returning the list, stores
 * it in the UPRL field that CreateResponseDetail reads, so it must run before any response rows
 * are built.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BeldeRen;

namespace SharedControls
{
    public partial class ResponseReport : BaseUserControl
    {
        protected int Vendors = 0;
        /// <summary>
        /// Becomes true in CreateTable when the bound vendor list has at least one entry; only then
        /// are documents rendered.
        /// </summary>
        protected bool HasVendor = false;
        /// <summary>
        /// Unit ID of the first vendor found by CreateTable. It is passed to DocumentEx when
        /// deciding whether a document qualifies, while CreateHeadingList loads headings with unit
        /// 0.
        /// </summary>
        protected int iVendorUnitID = 0;
        /// <summary>
        /// Set as a side effect of every BindVendorList call. CreateResponseDetail iterates this
        /// field rather than a parameter, so it holds the most recently bound project's vendors.
        /// Locals named UPRL in other methods hide it.
        /// </summary>
        protected UnitProjectLinkList UPRL;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Entry point for the host page, which rebuilds the whole table for the given project.
        /// </summary>
        public void Initialize(int iProjectID)
        {
            CreateTable(iProjectID);
        }

        private void CreateTable(int iProjectID)
        {
            Project oProject = new Project(iProjectID, string.Empty);
            // Clearing first means repeated calls replace the report instead of appending to it.
            Table1.Rows.Clear();
            Table1.Attributes.Add("class", "elreNo_PropertyTable");

            UnitProjectLinkList UPRL = BindVendorList(iProjectID);
            foreach (UnitProjectLink oItem in UPRL)
            {
                HasVendor = true;
                iVendorUnitID = oItem.UnitID;
                break; // Only need to verify if one vendor exists 
            }

            if (HasVendor)
            {
                // Documents are loaded for the current user. Each one is rendered only if it has
                // sub-headings and at least one top-level heading, or a heading beneath it, is
                // marked response-required. Headings that only carry scores do not qualify a
                // document here, though they are printed once a document qualifies.
                Documents oDocuments = new Documents(iProjectID, this.UserID, true);
                foreach (Document oDocument in oDocuments)
                {
                    bool hasrespreq = false;
                    if (oDocument.Subheadings.Count > 0)
                    {
                        //If document has a response required mark in any heading beneath then show the Panel
                        DocumentEx docEx = new DocumentEx(oDocument.ID, UserID, oDocument.ProjectID, iVendorUnitID);
                        foreach (Heading oHeading in docEx.Subheadings)
                        {
                            // Stops at the first top-level heading that is flagged itself or has a
                            // flagged descendant, since one is enough to include the document.
                            if (oHeading.ResponseRequired || HasVendorResponseReq(oHeading))
                            {
                                hasrespreq = true;
                                break;
                            }
                        }
                    }
                    if (hasrespreq == true)
                    {
                        CreateDocumentDetail(oDocument);
                    }
                }
            }
        }

        private void CreateDocumentDetail(Document oDocument)
        {
            // Rebinding for this document's project also refreshes the UPRL field. The vendor
            // count fixes the column count for every row this document adds: 3 vendors give 2 + 6
            // = 8 columns.
            UnitProjectLinkList UPRL = BindVendorList(oDocument.ProjectID);

            //Setup Document title heading ie Object 3.12
            TableRow trHeading = new TableRow();
            trHeading.CssClass = "elreNo_DetailHeading";

            //Cell 1 of heading
            TableCell tcCell = new TableCell();
            tcCell.Text = HttpUtility.HtmlEncode(oDocument.Name);

            tcCell.ColumnSpan = (2 * UPRL.Count) + 2; //Double because of response header also plus 1 because of prints and 1 because of heading col
            trHeading.Cells.Add(tcCell);
            Table1.Rows.Add(trHeading);

            //Bind the Vendor Column names
            CreateVendorColumn(UPRL);

            //Setup Response Column Headings
            TableRow trResponseHeading = new TableRow();
            trResponseHeading.CssClass = "elreNo_DetailHeadingSmall";

            //Add empty cell because first row is heading headings
            TableCell tcSpacing = new TableCell();
            // The two leading blank cells line up with the heading column and the spacer column
            // used by the response rows.
            tcSpacing.Text = "";
            trResponseHeading.Cells.Add(tcSpacing);

            tcSpacing = new TableCell();
            tcSpacing.Text = "";
            trResponseHeading.Cells.Add(tcSpacing);

            // For each vendor this adds a Response label cell plus a 2-pixel separator, matching
            // the two columns spanned by that vendor's name cell in CreateVendorColumn.
            foreach (UnitProjectLink oUPRL in UPRL)
            {
                //Add response Cells
                tcCell = new TableCell();
                tcCell.Text = GetLocalResourceObject("Response").ToString();
                trResponseHeading.Cells.Add(tcCell);

                TableCell tcCellSeparator = new TableCell();
                tcCellSeparator = new TableCell();
                tcCellSeparator.CssClass = "elreNo_DetailHeadingSmall";
                tcCellSeparator.Text = "&nbsp;";
                tcCellSeparator.Width = new Unit(2, UnitType.Pixel);
                trResponseHeading.Cells.Add(tcCellSeparator);
            }
            Table1.Rows.Add(trResponseHeading);

            // Recursive routine to loop through the headings
            CreateHeadingList(oDocument);
        }

        private void CreateHeadingList(Document oDocument)
        {
            UnitProjectLinkList UPRL = BindVendorList(oDocument.ProjectID);
            // Unit 0 is passed here, unlike CreateTable, which passes the first vendor's unit ID.
            DocumentEx docEx = new DocumentEx(oDocument.ID, this.UserID, oDocument.ProjectID, 0);
            
            //Check is any responses are required
            foreach (Heading oHeading in docEx.Subheadings)
            {
                //Only headings that need a response or carry a score are printed
                if (oHeading.ResponseRequired || HasVendorResponseReq(oHeading) || HasScoredItem(oHeading))
                {
                    //Output heading first
                    TableRow trHeading = new TableRow();
                    TableCell tcHeading = new TableCell();
                    tcHeading.Text = HttpUtility.HtmlEncode(oHeading.Name);
                    tcHeading.CssClass = "elreNo_DetailHeadingSmall";
                    tcHeading.ColumnSpan = (2 * UPRL.Count) + 2; //Double because of response header also plus 1 because of prints and 1 because of heading col
                    trHeading.Cells.Add(tcHeading);
                    Table1.Rows.Add(trHeading);

                    // call response detail routine
                    if (oHeading.ResponseRequired || Heading.GetMaxTScore(oHeading.ID) > 0 || Heading.GetMaxCScore(oHeading.ID) > 0)
                    {
                        // Response rows are added only when the heading itself needs a response or
                        // has a technical or commercial maximum score above zero. A heading
                        // included only because a descendant qualifies gets its title row but no
                        // response rows.
                        CreateResponseDetail(oHeading);
                    }

                    // recursive call to build subheadings
                    CreateHeadingDetail(oHeading, 1);
                }
            }
        }

        /// <summary>
        /// Adds one row per response index, up to the largest number of responses any vendor in the
        /// UPRL field has for this heading. If vendor A has 2 responses and vendor B has 1, two
        /// rows are built and B's cells in the second row are blanks, which keeps each vendor's
        /// column pair aligned. The response list is loaded again for every vendor on every row.
        /// </summary>
        private void CreateResponseDetail(Heading oHeading)
        {
            Project oProject = new Project(oHeading.ProjectID, string.Empty);
            int iResponses = 0;

            // Repeats the caller's check, so no rows are added for a heading with no response flag
            // and no maximum score.
            if (oHeading.ResponseRequired || Heading.GetMaxTScore(oHeading.ID) > 0 || Heading.GetMaxCScore(oHeading.ID) > 0)
            {
                foreach (UnitProjectLink UPL in this.UPRL)
                {
                    Responses rResponses = new Responses(oHeading.ProjectID, oHeading.ID, UPL.UnitID, true, this.UserID);
                    if (rResponses.Count > iResponses)
                    {
                        iResponses = rResponses.Count;
                    }
                }

                for (int r = 0; r < iResponses; r++)
                {
                    TableRow trResponse = new TableRow();
                    TableCell tcCell = new TableCell();

                    //emptyspacing for heading
                    tcCell = new TableCell();
                    tcCell.Text = "&nbsp;";
                    trResponse.Cells.Add(tcCell);

                    //empty spacing for response
                    tcCell = new TableCell();
                    tcCell = new TableCell();
                    tcCell.Text = "&nbsp;";
                    trResponse.Cells.Add(tcCell);

                    foreach (UnitProjectLink UPL in this.UPRL)
                    {
                        Responses rResponses = new Responses(oHeading.ProjectID, oHeading.ID, UPL.UnitID, true, this.UserID);

                        if (r < rResponses.Count)
                        {
                            // Response Print
                            StringBuilder sbText = new StringBuilder();
                            tcCell = new TableCell();
                            tcCell.Width = new Unit(350, UnitType.Pixel);
                            tcCell.VerticalAlign = VerticalAlign.Top;
                            // Accepted responses get the elreNo_Accepted class and an asterisk
                            // before their name; the name is HTML-encoded before it goes into the
                            // cell.
                            tcCell.CssClass = System.Convert.ToBoolean(rResponses[r].Accept) ? "elreNo_Accepted" : "";
                            if (System.Convert.ToBoolean(rResponses[r].Accept))
                            {
                                sbText.AppendFormat("* {0}", HttpUtility.HtmlEncode(rResponses[r].TranslatedName));
                            }
                            else
                            {
                                sbText.AppendFormat("{0}", HttpUtility.HtmlEncode(rResponses[r].TranslatedName));
                            }

                            // A GenerateDocument built for this response's vendor supplies the
                            // heading editor icon markup appended after the name; its ClientID
                            // option is set to ResponseReport first.
                            GenerateDocument gd = new GenerateDocument(UserID, rResponses[r].VendorID);
                            gd.GenerateOptions.ClientID = "ResponseReport";
                            sbText.Append(gd.GenerateHeadingEditorIcons(oHeading.ProjectID, oHeading.ID, rResponses[r].VendorID));

                            sbText.AppendFormat("<br /> {0}", rResponses[r].Text);
                            // The technical score line appears only when the weighted score is
                            // positive. The resource string is used as a format with three
                            // arguments: the response's average score, the heading's technical
                            // maximum and the weighted score. The link passes the response ID to
                            // the client-side onHeadingScoreClientClicking function.
                            if (rResponses[r].WTScore > 0)
                            {
                                sbText.Append("<br /><span class='elreNo_InfoText'>");
                                sbText.AppendFormat(GetLocalResourceObject("WeightedTechnicalScore").ToString(), rResponses[r].AvgTScore, oHeading.TechnicalMaxScore, rResponses[r].WTScore);
                                sbText.Append("</span>");

                                sbText.AppendFormat("<a href='javascript:void(0);' onclick='onHeadingScoreClientClicking({0});'><img src='./App_Themes/elreNo/img/icons/Edit24.gif' alt='{1}' class='elreNo_HelpGif' /></a>", rResponses[r].ID, GetLocalResourceObject("LabelMsg.View").ToString());
                            }
                            // Same pattern for the commercial score, using the heading's Points as
                            // the maximum.
                            if (rResponses[r].WCScore > 0)
                            {
                                sbText.Append("<br /><span class='elreNo_InfoText'>");
                                sbText.AppendFormat(GetLocalResourceObject("WeightedCommercialScore").ToString(), rResponses[r].AvgScore, oHeading.Points, rResponses[r].WCScore);
                                sbText.Append("</span>");
                                sbText.AppendFormat("<a href='javascript:void(0);' onclick='onHeadingScoreClientClicking({0});'><img src='./App_Themes/elreNo/img/icons/Edit24.gif' alt='{1}' class='elreNo_HelpGif' /></a>", rResponses[r].ID, GetLocalResourceObject("LabelMsg.View").ToString());
                            }

                            tcCell.Text = sbText.ToString();

                            trResponse.Cells.Add(tcCell);

                            TableCell tcCellSeparator = new TableCell();
                            tcCellSeparator.Text = "&nbsp;";
                            tcCellSeparator.Width = new Unit(2, UnitType.Pixel);
                            trResponse.Cells.Add(tcCellSeparator);
                        }
                        else
                        {
                            CreateSpacingForEmptyHeadings(ref trResponse);
                        }
                    }
                    Table1.Rows.Add(trResponse);
                }
            }
        }

        /// <summary>
        /// Fills one vendor's column pair with a blank cell and a 2-pixel separator, so short rows
        /// stay as wide as the header rows.
        /// </summary>
        private void CreateSpacingForEmptyHeadings(ref TableRow trResponse)
        {
            //empty spacing for response
            TableCell tcCell = new TableCell();
            tcCell = new TableCell();
            tcCell.Text = "&nbsp;";
            trResponse.Cells.Add(tcCell);

            TableCell tcCellSeparator = new TableCell();
            tcCellSeparator.Text = "&nbsp;";
            tcCellSeparator.Width = new Unit(2, UnitType.Pixel);
            trResponse.Cells.Add(tcCellSeparator);
        }

        /// <summary>
        /// Prints the qualifying sub-headings below oHeading, indented by iLevel + 1 non-breaking
        /// spaces and a dash, then recurses into each printed one. CreateHeadingList starts at
        /// level 1, so first-level sub-headings get two spaces, their children three, and so on. A
        /// sub-heading that fails the filter is skipped together with everything beneath it.
        /// </summary>
        private void CreateHeadingDetail(Heading oHeading, int iLevel)
        {
            // Also resets the UPRL field that CreateResponseDetail reads.
            UnitProjectLinkList UPRL = BindVendorList(oHeading.ProjectID);
            iLevel++;
            string strPrefixText = string.Empty;
            //Create a string of "&nbsp;" for heading indent spacing
            for (int i = 0; i < iLevel; i++)
            {
                strPrefixText += "&nbsp;";
            }

            foreach (Heading oSubHeading in oHeading.SubHeadings)
            {
                //Only headings that need a response or carry a score are printed
                if (oSubHeading.ResponseRequired || HasVendorResponseReq(oSubHeading) || HasScoredItem(oSubHeading))
                {
                    //PrintHeading
                    TableRow trHeading = new TableRow();
                    TableCell tcHeading = new TableCell();
                    tcHeading.Text = strPrefixText + "- " + HttpUtility.HtmlEncode(oSubHeading.Name);
                    tcHeading.CssClass = "elreNo_DetailHeadingSmall";
                    tcHeading.ColumnSpan = (2 * UPRL.Count) + 2;
                    trHeading.Cells.Add(tcHeading);
                    Table1.Rows.Add(trHeading);
                    if (oSubHeading.ResponseRequired || Heading.GetMaxTScore(oSubHeading.ID) > 0 || Heading.GetMaxCScore(oSubHeading.ID) > 0)
                    {
                        CreateResponseDetail(oSubHeading);
                    }
                    // recursive call to build subheadings
                    CreateHeadingDetail(oSubHeading, iLevel);
                }
            }
        }

        /// <summary>
        /// Maps the vendor's submission status to a localized label, and any status not listed
        /// gives an empty string. For inspection links the label is then replaced by the
        /// third-party label when nothing was submitted; otherwise the third-party suffix is
        /// appended. A submitted bid on an inspected link yields the bid-submitted label followed
        /// by the and-third-party label.
        /// </summary>
        public string GetSubmissionString(UnitProjectLink UPL)
        {
            string strSubmissionText = "";
            switch (UPL.SubmissionStatus)
            {
                case BidSubmissionStatus.BidNotSubmitted:
                    strSubmissionText = GetLocalResourceObject("LabelNoSubmission").ToString();
                    break;
                case BidSubmissionStatus.BidSubmitted:
                    strSubmissionText = GetLocalResourceObject("LabelBidSubmitted").ToString();
                    break;
                case BidSubmissionStatus.NoBidSubmitted:
                    strSubmissionText = GetLocalResourceObject("LabemNoBidSubmitted").ToString();
                    break;
                case BidSubmissionStatus.ShortlistedVendor:
                    strSubmissionText = GetLocalResourceObject("LabelShortlistedVendor").ToString();
                    break;
                case BidSubmissionStatus.UnsuccessfulVendor:
                    strSubmissionText = GetLocalResourceObject("LabelUnsuccessfulBidder").ToString();
                    break;
                case BidSubmissionStatus.AwardedVendors:
                    strSubmissionText = GetLocalResourceObject("LabelAwardedVendor").ToString();
                    break;
                default:
                    strSubmissionText = "";
                    break;
            }

            if (UPL.isInspect && UPL.SubmissionStatus == BidSubmissionStatus.BidNotSubmitted)
            {
                strSubmissionText = GetLocalResourceObject("LabelThirdParty").ToString();
            }
            else if (UPL.isInspect)
            {
                strSubmissionText = strSubmissionText + GetLocalResourceObject("LabelAndThirdParty").ToString();
            }
            return strSubmissionText;
        }

        /// <summary>
        /// Adds the vendor-name row: two blank cells, then each vendor's HTML-encoded business name
        /// and submission label spanning two columns. It also sets the table width to 300 pixels
        /// per vendor plus 200, so 3 vendors give 1100 pixels.
        /// </summary>
        private void CreateVendorColumn(UnitProjectLinkList UPRL)
        {
            //Show the vendor names in the vendor columns
            TableRow trVendor = new TableRow();
            trVendor.CssClass = "elreNo_DetailHeading";

            //First 2 cells are empty cause there is no vendor name to be displayed
            TableCell tcVendor = new TableCell();
            tcVendor.Text = "&nbsp;";
            trVendor.Cells.Add(tcVendor);

            tcVendor = new TableCell();
            tcVendor.Text = "&nbsp;";
            trVendor.Cells.Add(tcVendor);

            foreach (UnitProjectLink UPL in UPRL)
            {
                tcVendor = new TableCell();
                tcVendor.Text = string.Format("{0} ({1})", HttpUtility.HtmlEncode(UPL.BusinessName), this.GetSubmissionString(UPL));
                tcVendor.ColumnSpan = 2;    //Spans the response column and its separator
                trVendor.Cells.Add(tcVendor);
            }
            Table1.Width = Unit.Pixel(UPRL.Count * 300 + 200);
            Table1.Rows.Add(trVendor);
        }

        /// <summary>
        /// Loads the project's vendor units and stores them in the UPRL field as well as returning
        /// them. Awarded projects drop no-bid entries, and completed projects are filtered through
        /// FilterNoBidsAndTPI; both are then sorted by business name. Any other approval status
        /// leaves the list unfiltered and in load order.
        /// </summary>
        private UnitProjectLinkList BindVendorList(int iProjectID)
        {
            Project oProject = new Project(iProjectID, this.UserID);
            UPRL = new UnitProjectLinkList(this.UserID, iProjectID, false);

            UPRL.LoadVendorUnitsByProject();
            switch (oProject.ApprovalStatus)
            {
                case BeldeRen.ApprovalStatus.ProjectAwarded_LettersSent:
                case BeldeRen.ApprovalStatus.ProjectAwarded_ContractRecieved:
                case BeldeRen.ApprovalStatus.ProjectAwarded_MonitoringCompleted:
                case BeldeRen.ApprovalStatus.ProjectAwarded_ClosedOut:
                    UPRL.FilterNoBids();
                    UPRL.SortField = "BusinessName";
                    UPRL.Sort();
                    break;
                case BeldeRen.ApprovalStatus.ProjectCompleted:
                case BeldeRen.ApprovalStatus.ProjectCompleted_LettersSent:
                case BeldeRen.ApprovalStatus.ProjectCompleted_ContractRecieved:
                case BeldeRen.ApprovalStatus.ProjectCompleted_MonitoringCompleted:
                case BeldeRen.ApprovalStatus.ProjectCompleted_ClosedOut:
                    UPRL.FilterNoBidsAndTPI();
                    UPRL.SortField = "BusinessName";
                    UPRL.Sort();
                    break;
            }

            return UPRL;
        }

        /// <summary>
        /// Returns true when the heading or any descendant has a technical or commercial maximum
        /// score above zero. Deeper levels are reached by recursing on a child only when that child
        /// has sub-headings of its own. A heading with no score and no sub-headings returns false.
        /// </summary>
        private bool HasScoredItem(Heading oHeading)
        {
            if (Heading.GetMaxTScore(oHeading.ID) > 0 || Heading.GetMaxCScore(oHeading.ID) > 0)
                return true;

            foreach (Heading oSubHeader in oHeading.SubHeadings)
            {
                if (Heading.GetMaxTScore(oSubHeader.ID) > 0 || Heading.GetMaxCScore(oSubHeader.ID) > 0)
                    return true;

                foreach (Heading oHeader in oSubHeader.SubHeadings)
                {
                    if (HasScoredItem(oSubHeader))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when any descendant of oHeading is response-required. The heading itself is
        /// not tested, which is why callers also check oHeading.ResponseRequired. It recurses into
        /// a child only when that child has sub-headings, and a heading with none returns false.
        /// </summary>
        private bool HasVendorResponseReq(Heading oHeading)
        {
            foreach (Heading oSubHeading in oHeading.SubHeadings)
            {
                if (oSubHeading.ResponseRequired == true)
                {
                    return true;
                }
                foreach (Heading oSubSubHeading in oSubHeading.SubHeadings)
                {
                    if (HasVendorResponseReq(oSubHeading))
                        return true;

                }

            }

            return false;
        }

        /// <summary>
        /// Builds a new Headings collection from the headings in the given list that are
        /// response-required themselves or have a response-required descendant. The filter applies
        /// only at this level, not to deeper sub-headings.
        /// </summary>
        protected Headings ShowOnlyResponseReq(Headings oheadings)
        {
            Headings oResponseHeadings = new Headings();
            foreach (Heading oHeading in oheadings)
            {
                if (oHeading.ResponseRequired || this.HasVendorResponseReq(oHeading))
                {
                    oResponseHeadings.Add(oHeading, true);
                }
            }

            return oResponseHeadings;
        }
    }
}
