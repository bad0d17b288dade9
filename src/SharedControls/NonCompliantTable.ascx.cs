/*
 * Renders a grid of a project's documents that contain headings with non-compliance responses.
 * When one is picked, it shows a detail table with one column pair per vendor. Initialize stores
 * the project and vendor IDs in hidden fields, which later postbacks read back; the grid's data
 * handler keeps only documents where some heading, at any depth, reports non-compliance. A row
 * click or the hidden action button calls CreateTable, which writes the document header, the
 * vendor row and a title row, then walks headings recursively and adds response rows for each
 * non-compliant heading. BindVendorList sets the shared UPRL field, and CreateResponseDetail reads
 * that field, so it must run after a BindVendorList call for the same project.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using BeldeRen;
using Telerik.Web.UI;
namespace SharedControls
{
    public partial class NonCompliantTable : BaseUserControl
    {
        /// <summary>
        /// Applies the skin from the base control's Skin method to the grid on every load,
        /// postbacks included.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            RadGrid1.Skin = this.Skin(false,false);
        }
        protected int Vendors = 0;
        /// <summary>
        /// Set true by RadGrid1_NeedDataSource once the vendor list has at least one entry; while
        /// it is false no documents are loaded.
        /// </summary>
        protected bool HasVendor = false;
        /// <summary>
        /// Unit ID of the first vendor in the sorted list, set by RadGrid1_NeedDataSource and
        /// passed to DocumentEx when each document's headings are checked; stays 0 when the list is
        /// empty.
        /// </summary>
        protected int iVendorUnitID = 0;
        /// <summary>
        /// Vendor list last built by BindVendorList. Several methods declare a local of the same
        /// name, but CreateResponseDetail reads this field, so its columns follow the most recent
        /// BindVendorList call.
        /// </summary>
        protected UnitProjectLinkList UPRL = null;
        /// <summary>
        /// Must be called before the grid needs data, since the data handler and every later
        /// postback read the project and vendor IDs back from the hidden fields rather than from
        /// parameters. A vendor ID above 0 limits every table to that one vendor.
        /// </summary>
        public void Initialize(int iProjectID, int iVendorID)
        {
            hdProjectID.Value = iProjectID.ToString();
            hdVendorID.Value = iVendorID.ToString();
            BeldeRen.Project proj = new BeldeRen.Project(iProjectID, this.UserID);

            // The checkbox is hidden once the project's approval status is above 9 or a single
            // vendor is fixed; for example, status 5 with vendor 0 keeps it visible.
            if ((int)proj.ApprovalStatus > 9 || iVendorID>0 )
            {
                ckOnlySHortlist.Visible = false;
            }
            else
            {
                ckOnlySHortlist.Visible = true;
            }

            // The detail table starts hidden and is shown only after a document row is selected.
            PanelDetail.Visible = false;
                        
            BindDocumentsGrid(iProjectID);

        }

        /// <summary>
        /// Rebuilds the detail table for the document held in Selected_ID, so the vendor columns
        /// and response filters follow the new checkbox state; nothing is rebuilt while Selected_ID
        /// is 0 or less.
        /// </summary>
        protected void ckOnlySHortlist_CheckedChanged(object sender, EventArgs e)
        {
            if (Convert.ToInt32(Selected_ID.Value) > 0)
            {
                CreateTable(Convert.ToInt32(Selected_ID.Value));
            }
        }

        

        /// <summary>
        /// Loads the project's vendor links, sorts them by BusinessName, stores the result in the
        /// UPRL field and also returns it. With a vendor ID in hdVendorID the list is rebuilt to
        /// hold only that vendor's link; otherwise vendors are loaded by project phase using the
        /// checkbox state.
        /// </summary>
        private BeldeRen.UnitProjectLinkList BindVendorList(int iProjectID)
        {
            UPRL = new BeldeRen.UnitProjectLinkList(this.UserID, iProjectID, false);

            if (Convert.ToInt32(hdVendorID.Value) > 0)
            {
                // The lookup runs on the full list before it is cleared, and the match is put into
                // a fresh list, so the result holds exactly one entry.
                BeldeRen.UnitProjectLink upl = UPRL.GetUnitProjectLinkID(Convert.ToInt32(hdVendorID.Value));
                UPRL.Clear();
                BeldeRen.UnitProjectLinkList UPRL2 = new BeldeRen.UnitProjectLinkList(this.UserID, iProjectID, false);
                UPRL2.Add(upl);
                UPRL = UPRL2;
            }
            else
            {
                UPRL.LoadVendorByProjectPhase(ckOnlySHortlist.Checked);
            }
            UPRL.SortField = "BusinessName";
            UPRL.Sort();
            return UPRL;
        }

        /// <summary>
        /// Depth-first search below oHeading that returns true at the first subheading which
        /// requires a compliance selection and has non-compliance responses. Each subheading is
        /// checked before its children, which are reloaded through Headings rather than read from
        /// SubHeadings. A heading with no subheadings yields false.
        /// </summary>
        private bool HasNonCompliance(BeldeRen.Heading oHeading)
        {
            foreach (BeldeRen.Heading h in oHeading.SubHeadings)
            {
                if (h.ComplianceSelectRequired && h.HasNonComplianceResponses(ckOnlySHortlist.Checked))
                {
                    return true;
                }
                BeldeRen.Headings Headings = new BeldeRen.Headings(h.ID,true, h.m_UserContextID);
                foreach (BeldeRen.Heading H in Headings)
                {
                    if (HasNonCompliance(H))
                        return true;
                }
            }
            return false;
        }


        /// <summary>
        /// The grid's document rows are assembled in RadGrid1_NeedDataSource, which reads the
        /// project from hdProjectID.
        /// </summary>
        private void BindDocumentsGrid(int iProjectID)
        {
            this.RadGrid1.DataBind();
        }

        /// <summary>
        /// Entry point for the detail view. It clears earlier rows so repeated selections or
        /// checkbox changes never stack tables, labels the panel with the document name through the
        /// localized format, then builds the whole table.
        /// </summary>
        private void CreateTable(int iDocumentID)
        {
            BeldeRen.Document doc = new BeldeRen.Document(iDocumentID, this.UserID);
            LabelDocumentName.Text = string.Format(GetLocalResourceObject("ResponseDetailFor").ToString(), doc.Name);
            Table1.Rows.Clear();
            Table1.Attributes.Add("class", "elreNo_PropertyTable");

            CreateDocumentDetail(doc);
          
        }

       

        /// <summary>
        /// Builds the table top-down: a full-width document title row, the vendor name row, a title
        /// row with a Response cell per vendor, then the heading and response rows.
        /// </summary>
        private void CreateDocumentDetail(BeldeRen.Document oDocument)
        {
            BeldeRen.UnitProjectLinkList UPRL = BindVendorList(oDocument.ProjectID);

            TableRow trHeadingHeading = new TableRow();
            trHeadingHeading.CssClass = "elreNo_DetailHeading";
            TableCell tdHeadingHeading = new TableCell();
            tdHeadingHeading.Text = oDocument.Name;
            // Two leading cells plus a content cell and a spacer per vendor: with 3 vendors the
            // row spans 2*3+2 = 8 columns, matching every later row.
            tdHeadingHeading.ColumnSpan = 2 * UPRL.Count + 2;
            trHeadingHeading.Cells.Add(tdHeadingHeading);
            Table1.Rows.Add(trHeadingHeading);

            //create vendor column
            CreateVendorColumn(UPRL);

            //create Response row
            TableRow trTitle = new TableRow();
            trTitle.CssClass = "elreNo_DetailHeadingSmall";
            TableCell tdTitle = new TableCell();

            tdTitle.Text = "";
            trTitle.Cells.Add(tdTitle);
            tdTitle = new TableCell();

            tdTitle.Text = "";
            trTitle.Cells.Add(tdTitle);
            // Each vendor gets a Response label cell followed by a 2px spacer, keeping the same
            // two-cells-per-vendor layout as the vendor row.
            foreach (BeldeRen.UnitProjectLink uprl in UPRL)
            {
                tdTitle = new TableCell();
                tdTitle.Text = GetLocalResourceObject("Response").ToString(); ;
                trTitle.Cells.Add(tdTitle);

                tdTitle = new TableCell();
                tdTitle = new TableCell();
                tdTitle.CssClass = "elreNo_DetailHeadingSmall";
                tdTitle.Text = "&nbsp;";
                tdTitle.Width = new System.Web.UI.WebControls.Unit(2, System.Web.UI.WebControls.UnitType.Pixel);
                trTitle.Cells.Add(tdTitle);
            }
            Table1.Rows.Add(trTitle);

            CreateHeadingList(oDocument);
           
        }

        /// <summary>
        /// Walks the document's top-level headings. A heading that requires a compliance selection
        /// and has non-compliance responses gets a full-width name row followed by its response
        /// rows. Every heading, matched or not, then has its subheadings handled by
        /// CreateHeadingDetail at level 1.
        /// </summary>
        private void CreateHeadingList(BeldeRen.Document oDocument)
        {
            // Reloading the vendor list here also resets the UPRL field that CreateResponseDetail
            // reads.
            BeldeRen.UnitProjectLinkList UPRL = BindVendorList(oDocument.ProjectID);
            BeldeRen.DocumentEx doc = new BeldeRen.DocumentEx(oDocument.ID, this.UserID, oDocument.ProjectID, 0);
            foreach (BeldeRen.Heading H in doc.Subheadings)
            {
                if (H.ComplianceSelectRequired && H.HasNonComplianceResponses(ckOnlySHortlist.Checked))
                {
                    TableRow trHeading = new TableRow();
                    TableCell tdHeading = new TableCell();
                    tdHeading.Text = H.Name;
                    tdHeading.CssClass = "elreNo_DetailHeadingSmall";
                    tdHeading.ColumnSpan = 2 * UPRL.Count + 2;
                    trHeading.Cells.Add(tdHeading);
                    Table1.Rows.Add(trHeading);
                    //Do not show if there is only one vendor and vendor does not not response
                    if (UPRL.Count == 1)
                    {
                        // With a single vendor column, the response rows are skipped when that
                        // vendor has no non-compliance response under this heading. The name row
                        // stays and the subheadings are still walked; the continue stops them
                        // being walked twice.
                        BeldeRen.Responses Responses = new Responses(H.ProjectID, H.ID, UPRL[0].UnitID, false, this.UserID);
                        Responses.LoadNonComplianceHeadingByVendor();
                        if (Responses.Count == 0)
                        {
                            CreateHeadingDetail(H, 1);
                            continue;
                        }
                    }
                    CreateResponseDetail(H);
                }
                // Reached for unmatched headings and after response rows, so subheadings are
                // searched even when their parent is compliant.
                CreateHeadingDetail(H, 1);
            }
        }

        /// <summary>
        /// Adds one table row per response index, up to the largest response count any vendor has
        /// for this heading. For example, vendor A with 3 responses and vendor B with 1 gives 3
        /// rows: B fills row 1 and gets blank cells in rows 2 and 3. Vendors come from the UPRL
        /// field, so it must already hold the list for this project.
        /// </summary>
        private void CreateResponseDetail(BeldeRen.Heading oHeading)
        {
            int MaxResponse = 0;
            //Loop all vendors to get the maximum response for this heading -Start
            foreach (BeldeRen.UnitProjectLink uprl in UPRL)
            {
                // This first pass only counts. Responses are loaded again per vendor for every row
                // below, so each row repeats one load per vendor.
                BeldeRen.Responses Responses = 
                    new Responses(oHeading.ProjectID, oHeading.ID, uprl.UnitID, true, this.UserID);
                if (Responses.Count > MaxResponse)
                {
                    MaxResponse = Responses.Count;
                }
            }
            //Loop all vendors to get the maximum response for this heading - End
            for (int index = 0; index < MaxResponse; index++)
            {
                // Two blank leading cells line up with the heading and title rows.
                TableRow trResponse = new TableRow();
                TableCell tdResponse = new TableCell();
                tdResponse = new TableCell();
                tdResponse.Text = "&nbsp;";
                trResponse.Cells.Add(tdResponse);
                tdResponse = new TableCell();
                tdResponse = new TableCell();
                tdResponse.Text = "&nbsp;";
                trResponse.Cells.Add(tdResponse);
                foreach (BeldeRen.UnitProjectLink uprl in this.UPRL)
                {
                    BeldeRen.Responses Responses =
                        new Responses(oHeading.ProjectID, oHeading.ID, uprl.UnitID, true, this.UserID);
                    if (index < Responses.Count)
                    {
                        StringBuilder sb = new StringBuilder();
                        tdResponse = new TableCell();

                        tdResponse.Width = new Unit(350, UnitType.Pixel);
                        tdResponse.VerticalAlign = VerticalAlign.Top;
                        // Accepted responses get the elreNo_Accepted class and a leading asterisk;
                        // the name is HTML-encoded before it goes into the cell.
                        tdResponse.CssClass = Convert.ToBoolean(Responses[index].Accept) ? "elreNo_Accepted" : "";
                        if (Convert.ToBoolean(Responses[index].Accept))
                            sb.AppendFormat("* {0}", HttpUtility.HtmlEncode(Responses[index].TranslatedName));
                        else
                            sb.AppendFormat("{0}", HttpUtility.HtmlEncode(Responses[index].TranslatedName));

                        // Editor icons come from a GenerateDocument built for the vendor of this
                        // response.
                        BeldeRen.GenerateDocument objHTML = new GenerateDocument(this.UserID, Responses[index].VendorID);
                        objHTML.GenerateOptions.ClientID = "NonCompliantTable";
                        sb.Append(objHTML.GenerateHeadingEditorIcons(oHeading.ProjectID, oHeading.ID, Responses[index].VendorID));

                        sb.AppendFormat("<br /> {0}", Responses[index].Text);

                        #region "Attachments"
                        // Each attachment becomes a new-tab link under the application's controls
                        // path, with its URL and name HTML-encoded.
                        if (Responses[index].ResponseAttachments.Count > 0)
                        {
                            foreach (BeldeRen.Attachment row in Responses[index].ResponseAttachments)
                            {
                                sb.AppendFormat("<br /><A href='{0}/{1}' target=\"_blank\">{2}</A>\n",
                                   this.Page.ResolveUrl("~/controls"), HttpUtility.HtmlEncode(row.Url), HttpUtility.HtmlEncode(row.Name.ToString()));
                            }
                        }
                        #endregion
                        #region "Technical Score"
                        // The score line appears only when the weighted score is above 0; its link
                        // passes the response ID to the client-side onHeadingScoreClientClicking
                        // function.
                        if (Responses[index].WTScore > 0)
                        {
                            sb.Append("<br /><span class='elreNo_InfoText'>");
                            sb.AppendFormat
                                ("Average technical score: {0}/{1} Weighted score: {2}", Responses[index].AvgTScore, oHeading.TechnicalMaxScore, Responses[index].WTScore);
                            sb.Append("</span>");
                            sb.AppendFormat("<a href='javascript:void(0);' onclick='onHeadingScoreClientClicking({0});'><img src='./App_Themes/elreNo/img/icons/Edit24.gif' alt='{1}' class='elreNo_HelpGif' /></a>", Responses[index].ID, GetLocalResourceObject("View").ToString());
                        }
                        #endregion
                        #region "Commercial Score"
                        // The commercial line uses a localized format with three slots: average
                        // score, heading points and weighted score.
                        if (Responses[index].WCScore > 0)
                        {
                            sb.Append("<br /><span class='elreNo_InfoText'>");
                            sb.AppendFormat
                                (GetLocalResourceObject("AvgCommercialScore").ToString(), Responses[index].AvgScore, oHeading.Points, Responses[index].WCScore);
                            sb.Append("</span>");
                            sb.AppendFormat("<a href='javascript:void(0);' onclick='onHeadingScoreClientClicking({0});'><img src='./App_Themes/elreNo/img/icons/Edit24.gif' alt='{1}' class='elreNo_HelpGif' /></a>", Responses[index].ID, GetLocalResourceObject("View").ToString());
                        }
                        #endregion
                        tdResponse.Text = sb.ToString();
                        trResponse.Cells.Add(tdResponse);
                        // The 2px spacer closes this vendor's column pair.
                        tdResponse = new TableCell();
                        tdResponse.Text = "&nbsp;";
                        tdResponse.Width = new Unit(2, UnitType.Pixel);
                        trResponse.Cells.Add(tdResponse);
                    }
                    else // if response was not existed for areas where project is compliant
                    {
                        // A vendor with fewer responses still gets two blank cells, so later
                        // vendors stay in their columns.
                        CreateSpacingForEmptyHeadings(ref trResponse);
                    }
                }

                Table1.Rows.Add(trResponse);
            }


        }

        /// <summary>
        /// Appends a blank cell and a 2px blank spacer to the given row, the same two-cell shape as
        /// a filled response.
        /// </summary>
        private void CreateSpacingForEmptyHeadings(ref TableRow trResponse)
        {
            TableCell tdResponse = new TableCell();
            tdResponse = new TableCell();
            tdResponse.Text = "&nbsp;";
            trResponse.Cells.Add(tdResponse);
            tdResponse = new TableCell();
            tdResponse.Text = "&nbsp;";
            tdResponse.Width = new Unit(2, UnitType.Pixel);
            trResponse.Cells.Add(tdResponse);
        }
        /// <summary>
        /// Recursive form of CreateHeadingList for subheadings. The level is incremented first and
        /// used as the count of non-breaking spaces before a '- ' marker, so a call with level 1
        /// indents children by 2 spaces and grandchildren by 3. Recursion ends at headings without
        /// subheadings.
        /// </summary>
        private void CreateHeadingDetail(BeldeRen.Heading oHeading, int iLevel)
        {
            // Reloads and resorts the vendor list on every recursive call, which also refreshes
            // the UPRL field used by CreateResponseDetail.
            BeldeRen.UnitProjectLinkList UPRL = BindVendorList(oHeading.ProjectID);
            iLevel++;
            string strLeftSpacing = string.Empty;
            for (int i = 0; i < iLevel; i++)
            {
                strLeftSpacing += "&nbsp;";
            }
            foreach (BeldeRen.Heading h in oHeading.SubHeadings)
            {
                if (h.ComplianceSelectRequired && h.HasNonComplianceResponses(ckOnlySHortlist.Checked))
                {
                    TableRow trHeading = new TableRow();
                    TableCell tdHeading = new TableCell();
                    tdHeading.Text = strLeftSpacing + "- " + h.Name;
                    tdHeading.CssClass = "elreNo_DetailHeadingSmall";
                    tdHeading.ColumnSpan = 2 * UPRL.Count + 2;
                    trHeading.Cells.Add(tdHeading);
                    Table1.Rows.Add(trHeading);

                    //Do not show if there is only one vendor and vendor does not not response
                    if (UPRL.Count == 1)
                    {
                        BeldeRen.Responses Responses = new Responses(h.ProjectID, h.ID, UPRL[0].UnitID, false, this.UserID);
                        Responses.LoadNonComplianceHeadingByVendor();
                        if (Responses.Count == 0)
                        {
                            CreateHeadingDetail(h, iLevel);
                            continue;
                        }
                    }
                    CreateResponseDetail(h);

                }
                CreateHeadingDetail(h, iLevel);
            }
        }



        /// <summary>
        /// Maps the vendor's submission status to a localized label; a status outside the listed
        /// cases yields an empty string. An inspecting vendor with no submission is labelled only
        /// as third-party inspector, and any other inspecting vendor gets the AndThirdParty text
        /// appended.
        /// </summary>
        public string GetSubmissionString(BeldeRen.UnitProjectLink UPL)
        {
            string strSubmission = "";
            switch (UPL.SubmissionStatus)
            {
                case BeldeRen.BidSubmissionStatus.NoSubmission:
                    strSubmission = GetLocalResourceObject("NoSubmission").ToString();
                    break;
                case BeldeRen.BidSubmissionStatus.BidSubmitted:
                    strSubmission = GetLocalResourceObject("BidSubmitted").ToString();
                    break;
                case BeldeRen.BidSubmissionStatus.NoBidSubmitted:
                    strSubmission = GetLocalResourceObject("NoBidSubmitted").ToString();
                    break;
                case BeldeRen.BidSubmissionStatus.ShortListedVendor:
                    strSubmission = GetLocalResourceObject("ShortListedVendor").ToString();
                    break;
                case BeldeRen.BidSubmissionStatus.UnsuccessfulBidder:
                    strSubmission = GetLocalResourceObject("UnsuccessfulBidder").ToString();
                    break;
                case BeldeRen.BidSubmissionStatus.AwardedVendor:
                    strSubmission = GetLocalResourceObject("AwardedVendor").ToString();
                    break;
            }
            if (UPL.isInspect && UPL.SubmissionStatus == BeldeRen.BidSubmissionStatus.NoSubmission)
            {
                strSubmission = GetLocalResourceObject("ThirdPartyInspector").ToString();
            }
            else if (UPL.isInspect)
            {
                strSubmission = string.Format("{0}{1}", strSubmission, GetLocalResourceObject("AndThirdParty").ToString());
            }
            return strSubmission;
        }

        /// <summary>
        /// Writes the vendor name row: two blank leading cells, then one cell per vendor spanning
        /// its content and spacer columns, showing the encoded business name and status label.
        /// Table width is 300px per vendor plus 200px, so 3 vendors give 1100px.
        /// </summary>
        private void CreateVendorColumn(BeldeRen.UnitProjectLinkList UPRL)
        {

            TableRow trVendor = new TableRow();
            trVendor.CssClass = "elreNo_DetailHeading";
            TableCell tdVendorColumnTitle = new TableCell();
            tdVendorColumnTitle.Text = "&nbsp;";
            trVendor.Cells.Add(tdVendorColumnTitle);
            tdVendorColumnTitle = new TableCell();
            tdVendorColumnTitle.Text = "&nbsp;";
            trVendor.Cells.Add(tdVendorColumnTitle);


            TableCell tdDocVendor;
            foreach (BeldeRen.UnitProjectLink uprl in UPRL)
            {
                tdDocVendor = new TableCell();
                tdDocVendor.Text =
                    string.Format("{0} ({1})", HttpUtility.HtmlEncode(uprl.BusinessName), GetSubmissionString(uprl));
                tdDocVendor.ColumnSpan = 2;
                trVendor.Cells.Add(tdDocVendor);
            }
            Table1.Width = Unit.Pixel(UPRL.Count * 300 + 200);
            Table1.Rows.Add(trVendor);
        }


        /// <summary>
        /// hdButtonAction holds 'ACTION|value', and a value must follow the '|' or the index lookup
        /// throws. For GRIDROWSELECTED the value is a document ID, which opens the detail panel and
        /// builds its table; other actions do nothing.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string b = hdButtonAction.Value; // entire string
            string[] strParts = b.Split('|'); // string before and after delimiter
            string strParam = strParts[1]; // after delimiter
            string[] strParamParts = strParam.Split(',');
            //first part is string 'Event', second part could be either rowID, or an EventID
            string strAction = strParts[0]; // before declimiter
            switch (strAction)
            {
                case "GRIDROWSELECTED":
                    PanelDetail.Visible = true;
                    CreateTable(Convert.ToInt32(strParts[1]));

                    break;
            }


        }

        #region "data grid events"


        /// <summary>
        /// On RowClick, takes the item at the clicked index, reads its ID data key as the document
        /// ID and shows that document's table.
        /// </summary>
        protected void RadGrid1_ItemCommand(object sender, Telerik.Web.UI.GridCommandEventArgs e)
        {

            if (e.CommandName == "RowClick")
            {
                int rowIndex = e.Item.ItemIndex;
                GridDataItem item = RadGrid1.Items[rowIndex];
                if (item != null)
                {
                    int iGridRowID = Convert.ToInt32(item.GetDataKeyValue("ID"));
                    PanelDetail.Visible = true;
                    CreateTable(iGridRowID);
                }
            }
        }

        protected void RadGrid1_SortCommand(object sender, Telerik.Web.UI.GridSortCommandEventArgs e)
        {

        }

        /// <summary>
        /// Supplies the grid with the project's documents that have at least one non-compliant
        /// heading; with no vendors the data source is an empty Documents collection. Only
        /// documents with subheadings are checked. A top-level heading matches on its own flags or
        /// through HasNonCompliance below it, and the first match adds the document.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            BeldeRen.UnitProjectLinkList UPRL = BindVendorList(System.Convert.ToInt32(hdProjectID.Value));
            BeldeRen.Documents docs = new BeldeRen.Documents();
            // The loop only records that a vendor exists and takes the first vendor's unit ID,
            // which DocumentEx uses when the headings are loaded.
            foreach (BeldeRen.UnitProjectLink uprl in UPRL)
            {
                this.HasVendor = true;
                this.iVendorUnitID = uprl.UnitID;
                break;
            }
            if (HasVendor)
            {
                Documents documents = new Documents(System.Convert.ToInt32(hdProjectID.Value), this.UserID, true);
                foreach (Document doc in documents)
                {
                    bool DocHasNonCompliantHeading = false;

                    if (doc.Subheadings.Count > 0)
                    {
                        BeldeRen.DocumentEx Subheadings = new DocumentEx(doc.ID, this.UserID, doc.ProjectID, this.iVendorUnitID);
                        foreach (BeldeRen.Heading Subheading in Subheadings.Subheadings)
                        {
                            if ((Subheading.ComplianceSelectRequired && Subheading.HasNonComplianceResponses(ckOnlySHortlist.Checked)) || HasNonCompliance(Subheading))
                            {
                                DocHasNonCompliantHeading = true;
                                break;
                            }
                        }
                    }

                    if (DocHasNonCompliantHeading)
                    {
                        docs.Add(doc, this.UserID);
                    }

                }
            }


            RadGrid1.DataSource = docs;
            // The documents panel is shown even when the list is empty.
            this.PanelProjectDocuments.Visible = true;

        }

        #endregion

    }
}
