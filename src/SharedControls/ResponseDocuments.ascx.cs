/*
 * Builds a side-by-side comparison of vendor responses for one project. A grid lists the project's
 * documents that have headings needing or holding vendor responses. Choosing a row shows a detail
 * table with one column pair per vendor. Initialize stores the project ID and binds the grid; a
 * row choice arrives as "GRIDROWSELECTED|id", by AJAX request or by the hidden-field button
 * postback, and leads to CreateTable. CreateTable fills Table1 from the top down: a title row, a
 * vendor row, a label row, then heading rows found by recursion, each followed by its response
 * rows. BindVendorList also stores its list in the UPRL field, which CreateResponseDetail reads,
 * so that method must run after a BindVendorList call.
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
    using System.Text;
    using BeldeRen;
    using System.Linq;
    using Telerik.Web.UI;

    public class ResponseDocuments : BaseUserControl
    {
        protected RadAjaxPanel RadAjaxPanel1;
        protected RadCodeBlock RadCodeBlock1;
        protected Panel PanelMain;
        protected Panel PanelProjectDocuments;
        protected Label Label1;
        protected RadGrid RadGrid1;
        protected Table tbProjectTotal;
        protected Panel PanelDetail;
        protected Label LabelDocumentName;
        protected CheckBox ckOnlySHortlist;
        protected Label Label2;
        protected Table Table1;
        protected Button ButtonAction;
        protected HtmlInputHidden hdButtonAction;
        protected HtmlInputHidden hdProjectID;
        protected HtmlInputHidden Selected_ID;

        protected int Vendors;
        /// <summary>
        /// Set only in BindDocumentsGrid, when the vendor list has at least one entry; it starts
        /// false on each new control instance.
        /// </summary>
        protected bool HasVendor;
        /// <summary>
        /// Unit ID of the first vendor in the sorted list, passed to DocumentEx when deciding which
        /// documents the grid lists.
        /// </summary>
        protected int iVendorUnitID = 0;
        /// <summary>
        /// Holds the list most recently loaded by BindVendorList; CreateResponseDetail loops over
        /// this field rather than loading its own list.
        /// </summary>
        protected UnitProjectLinkList UPRL;

        protected void Page_Load(object sender, EventArgs e)
        {
            RadGrid1.Skin = Skin(false, false);
        }
        public void Initialize(int iProjectID)
        {
            hdProjectID.Value = iProjectID.ToString();
            Project p = new Project(iProjectID, UserID);
            // The comparison relies on the declared order of the enum values: any status after
            // Approved hides the shortlist filter.
            if (p.ApprovalStatus > ProjectApprovalStatus.Approved)
            {
                this.ckOnlySHortlist.Visible = false;
            }
            else
            {
                this.ckOnlySHortlist.Visible = true;
            }
            // The detail area stays hidden until a grid row is chosen.
            PanelDetail.Visible = false;
            BindDocumentsGrid(iProjectID);
        }

        #region Documents
        protected void ckOnlySHortlist_CheckedChanged(object sender, EventArgs e)
        {
            // Selected_ID holds the document now shown; a value of 0 or less means no detail is
            // open, so nothing is rebuilt. Only the detail table is refreshed here, not the grid.
            if (Convert.ToInt32(Selected_ID.Value) > 0)
            {
                this.CreateTable(Convert.ToInt32(Selected_ID.Value));
            }
        }

        /// <summary>
        /// Loads the project's vendors for the current user, sorts them by BusinessName and then
        /// loads them by project phase, with the shortlist checkbox as the filter. The list is both
        /// stored in the UPRL field and returned.
        /// </summary>
        private UnitProjectLinkList BindVendorList(int iProjectID)
        {
            UPRL = new UnitProjectLinkList(UserID, iProjectID, false);
            UPRL.SortField = "BusinessName";
            UPRL.Sort();
            UPRL.LoadVendorByProjectPhase(ckOnlySHortlist.Checked);
            return UPRL;
        }

        /// <summary>
        /// Checks only the subheadings of oHeading, not the heading itself, and returns at the
        /// first one that requires a response or has response text or an attachment under the
        /// current filter. A heading with no subheadings gives false.
        /// </summary>
        private bool HasVendorResponseReq(Heading oHeading)
        {
            foreach (Heading h in oHeading.SubHeadings)
            {
                if (h.ResponseRequired || h.ResponsesHasTextorAttachment(ckOnlySHortlist.Checked))
                {
                    return true;
                }
                foreach (Heading hh in h.SubHeadings)
                {
                    if (HasVendorResponseReq(h))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Binds the grid to the project's documents that have at least one top-level heading
        /// needing or holding a response. With no vendors the grid is bound to an empty collection.
        /// </summary>
        private void BindDocumentsGrid(int iProjectID)
        {
             Project oProject = new Project(iProjectID, "");
            UnitProjectLinkList UPRL = BindVendorList(iProjectID);
            // Only the first vendor is read; the loop breaks at once and serves to test for a
            // non-empty list and capture that vendor's unit ID.
            foreach (UnitProjectLink u in UPRL)
            {
                HasVendor = true;
                iVendorUnitID = u.UnitID;
                break;
            }


             Documents ds = new Documents();
            if (HasVendor)
            {
                Documents docs = new Documents(iProjectID,UserID, true);

                foreach (Document d in docs)
                {
                    //check if it has response requied
                    bool bHasRequired = false;
                    // Documents without subheadings are never added to the grid.
                    if (d.Subheadings.Count > 0)
                    {
                        // The document is reloaded as a DocumentEx for the first vendor's unit,
                        // and the heading checks below run on that copy.
                        Document dd = new DocumentEx(d.ID, UserID, d.ProjectID, iVendorUnitID);
                        foreach (Heading h in dd.Subheadings)
                        {
                            // A single matching top-level heading is enough to list the document.
                            if (h.ResponseRequired || HasVendorResponseReq(h) || h.ResponsesHasTextorAttachment(ckOnlySHortlist.Checked))
                            {
                                bHasRequired = true;
                                break;
                            }
                        }
                    }
                        if (bHasRequired)
                        {
                            ds.Add(d, UserID);
                        }
                }
            }

            // The grid always gets the filtered collection, which may be empty.
            RadGrid1.DataSource = ds;
            RadGrid1.DataBind();
            PanelProjectDocuments.Visible = true;
        }

        /// <summary>
        /// Entry point for showing one document's detail. The resource string is a format with the
        /// document name at {0}. The rows are cleared first, so repeated selections replace the
        /// table instead of appending to it.
        /// </summary>
        private void CreateTable(int iDocumentID)
        {
            Document d = new Document(iDocumentID, UserID);

            LabelDocumentName.Text = string.Format(GetLocalResourceObject("ResponseDetail").ToString(), d.Name);

            int iProjectID = d.ProjectID;
            Project oProject = new Project(d.ProjectID, "");

            Table1.Rows.Clear();
            Table1.Attributes.Add("class", "elreNo_PropertyTable");

            CreateDocumentDetail(d);
        }

        /// <summary>
        /// Adds the title row, then the vendor name row, then a row of "Response" labels, and then
        /// hands over to CreateHeadingList. The layout is two leading label columns plus two per
        /// vendor: with 3 vendors every full-width row spans 2 * 3 + 2 = 8 columns.
        /// </summary>
        private void CreateDocumentDetail(Document oDocument)
        {
            UnitProjectLinkList UPRL = BindVendorList(oDocument.ProjectID);


            TableRow tr = new TableRow();
            tr.CssClass = "elreNo_DetailHeading";
            TableCell tc = new TableCell();
            tc.Text = oDocument.Name;
            tc.ColumnSpan = (2 * UPRL.Count + 2);
            tr.Cells.Add(tc);
            Table1.Rows.Add(tr);

            CreateVendorColumn(UPRL);
            //heading
            TableRow tr1 = new TableRow();
            tr1.CssClass = "elreNo_DetailHeadingSmall";
            TableCell tc1 = new TableCell();
            tc1.Text = "";
            tr1.Cells.Add(tc1);
            tc1 = new TableCell();
            tc1.Text = "";
            tr1.Cells.Add(tc1);
            // Each vendor gets a label cell and a 2-pixel spacer cell, matching the
            // response-and-spacer pair used in every response row.
            foreach (UnitProjectLink up in UPRL)
            {
                tc1 = new TableCell();
                tc1.Text = GetLocalResourceObject("Response").ToString();
                tr1.Cells.Add(tc1);
                TableCell tc2 = new TableCell();
                tc2 = new TableCell();
                tc2.CssClass = "elreNo_DetailHeadingSmall";
                tc2.Text = "&nbsp;";
                tc2.Width = new Unit(2, UnitType.Pixel);
                tr1.Cells.Add(tc2);
            }
            //end add extra heading

            Table1.Rows.Add(tr1);

            CreateHeadingList(oDocument);
        }

        //code helps to ensure that even heading that do not have response required still show up (e.g have a attachment or have technical score)
        //this has to apply to submenu headings as well
        private void CreateHeadingList(Document oDocument)
        {
            UnitProjectLinkList UPRL = BindVendorList(oDocument.ProjectID);
             // Loaded with unit 0, unlike the grid check, which uses the first vendor's unit.
             DocumentEx d = new DocumentEx(oDocument.ID, UserID, oDocument.ProjectID,0);
            //heading level
            foreach (Heading oHeading in d.Subheadings)
            {
                // A heading gets a title row if it or anything below it has a response
                // requirement, a response or a scored item.
                if (oHeading.ResponseRequired || oHeading.ResponsesHasTextorAttachment(ckOnlySHortlist.Checked) || HasVendorResponseReq(oHeading) || HasScoredItem(oHeading))
                {
                    TableRow tr = new TableRow();
                    TableCell tc = new TableCell();
                    tc.Text = oHeading.Name;
                    tc.CssClass = "elreNo_DetailHeadingSmall";
                    tc.ColumnSpan = (2 * UPRL.Count + 2);
                    tr.Cells.Add(tc);
                    Table1.Rows.Add(tr);
                    // Response rows are added only when the heading itself qualifies. Headings
                    // that qualify only through their descendants show just a title row before
                    // their subheadings are listed from level 1.
                    if (oHeading.ResponseRequired || oHeading.ResponsesHasTextorAttachment(ckOnlySHortlist.Checked) || Heading.GetMaxTScore(oHeading.ID) > 0 || Heading.GetMaxCScore(oHeading.ID) > 0)
                    {
                        CreateResponseDetail(oHeading);
                    }
                    CreateHeadingDetail(oHeading, 1);
                }
            }
        }

        /// <summary>
        /// Builds one table row per response index across all vendors. The first pass finds the
        /// largest response count; for example, if vendor A has 2 responses and vendor B has 0, two
        /// rows are made and B gets blank cell pairs in both. In the second pass the responses are
        /// loaded again for every vendor on every row.
        /// </summary>
        private void CreateResponseDetail(Heading oHeading)
        {
            Project oProject = new Project(oHeading.ProjectID, "");

            int iMax = 0;
            // Repeats the callers' test, so the method adds nothing when called for a heading
            // without a requirement, response or score.
            if (oHeading.ResponseRequired || oHeading.ResponsesHasTextorAttachment(ckOnlySHortlist.Checked) || Heading.GetMaxTScore(oHeading.ID) > 0 || Heading.GetMaxCScore(oHeading.ID) > 0)
            {
                foreach (UnitProjectLink up in UPRL)
                {
                        Responses r = new Responses(oHeading.ProjectID, oHeading.ID, up.UnitID, true, UserID);
                        if (r.Count > iMax)
                        {
                            iMax = r.Count;
                        }
                }

                for (int i = 0; i < iMax; i++)
                {
                    TableRow tr = new TableRow();

                    // Two blank leading cells keep the response cells aligned under the vendor
                    // columns.
                    TableCell tc = new TableCell();
                    tc = new TableCell();
                    tc.Text = "&nbsp;";
                    tr.Cells.Add(tc);
                    tc = new TableCell();
                    tc = new TableCell();
                    tc.Text = "&nbsp;";
                    tr.Cells.Add(tc);
                    foreach (UnitProjectLink up in UPRL)
                    {
                            Responses r = new Responses(oHeading.ProjectID, oHeading.ID, up.UnitID, true, UserID);
                            if (i < r.Count)
                            {
                                StringBuilder sbCell = new StringBuilder();
                                tc = new TableCell();
                                tc.Width = new Unit(350, UnitType.Pixel);
                                tc.VerticalAlign = VerticalAlign.Top;
                                // Accepted responses get the accepted style and a leading "*"
                                // before their encoded name.
                                tc.CssClass = Convert.ToBoolean(r[i].Accept) ? "elreNo_Accepted" : "";

                                if (Convert.ToBoolean(r[i].Accept))
                                {
                                    sbCell.AppendFormat("* {0}", HttpUtility.HtmlEncode(r[i].TranslatedName));
                                }
                                else
                                {
                                    sbCell.AppendFormat("{0}", HttpUtility.HtmlEncode(r[i].TranslatedName));
                                }

                                // Editor icons are generated for each response's vendor and
                                // appended after the name.
                                GenerateDocument oGenerateDocument = new GenerateDocument(UserID, r[i].VendorID);
                                oGenerateDocument.GenerateOptions.ClientID = "ResponseDocuments";
                                sbCell.Append(oGenerateDocument.GenerateHeadingEditorIcons(oHeading.ProjectID, oHeading.ID, r[i].VendorID));


                                sbCell.AppendFormat("<br /> {0}", r[i].Text);
                                if (r[i].ResponseAttachments.Count > 0)
                                {
                                    foreach (Attachment a in r[i].ResponseAttachments)
                                    {
                                        sbCell.AppendFormat("<br /><A href='{0}/{1}' target=\"_blank\">{2}</A>\n", this.Page.ResolveUrl("~/controls"), HttpUtility.HtmlAttributeEncode(a.Url), HttpUtility.HtmlEncode(a.Name.ToString()));
                                    }
                                }
                                // The weighted technical score line appears only when it is
                                // positive; the resource format receives the average technical
                                // score, the heading's technical maximum and the weighted score,
                                // in that order.
                                if (r[i].WTScore > 0)
                                {
                                    sbCell.Append("<br /><span class='elreNo_InfoText'>");
                                    sbCell.AppendFormat(GetLocalResourceObject("WeightedTechnicalScore").ToString(), r[i].AvgTScore,
                                                        oHeading.TechnicalMaxScore, r[i].WTScore);
                                    sbCell.Append("</span>");
                                    sbCell.AppendFormat(
                                        "<a href='javascript:void(0);' onclick='onHeadingScoreClientClicking({0});'><img src='./App_Themes/elreNo/img/icons/Edit24.gif' alt='{1}' class='elreNo_HelpGif' /></a>",
                                        r[i].ID, GetLocalResourceObject("LabelMsg.View").ToString());
                                }

                                // Same pattern for the commercial score, using the average score,
                                // the heading's Points and the weighted commercial score.
                                if (r[i].WCScore > 0)
                                {
                                    sbCell.Append("<br /><span class='elreNo_InfoText'>");
                                    sbCell.AppendFormat(GetLocalResourceObject("WeightedCommercialScore").ToString(), r[i].AvgScore,
                                                        oHeading.Points, r[i].WCScore);
                                    sbCell.Append("</span>");
                                    sbCell.AppendFormat(
                                        "<a href='javascript:void(0);' onclick='onHeadingScoreClientClicking({0});'><img src='./App_Themes/elreNo/img/icons/Edit24.gif' alt='{1}' class='elreNo_HelpGif' /></a>",
                                        r[i].ID, GetLocalResourceObject("LabelMsg.View").ToString());

                                }

                                tc.Text = sbCell.ToString();
                                tr.Cells.Add(tc);
                                // A spacer cell follows every response cell to complete the
                                // vendor's two-column pair.
                                tc = new TableCell();
                                tc.Text = "&nbsp;";
                                tc.Width = new Unit(2, UnitType.Pixel);
                                tr.Cells.Add(tc);
                            }
                            else
                            {
                                // Vendors with fewer responses than the current row index get a
                                // blank pair, so later vendors stay in their columns.
                                CreateSpacingForEmptyHeadings(ref tr);
                            }

                    }

                    Table1.Rows.Add(tr);
                }
            }
        }

        /// <summary>
        /// Adds a blank cell and a 2-pixel spacer, the same two-cell shape as a filled response
        /// pair.
        /// </summary>
        private void CreateSpacingForEmptyHeadings(ref TableRow trResponse)
        {
            TableCell tc = new TableCell();
            tc = new TableCell();
            tc.Text = "&nbsp;";
            trResponse.Cells.Add(tc);
            tc = new TableCell();
            tc.Text = "&nbsp;";
            tc.Width = new Unit(2, UnitType.Pixel);
            trResponse.Cells.Add(tc);
        }

        /// <summary>
        /// Lists the qualifying subheadings of oHeading under a growing indent, adds their
        /// responses, and recurses. The level is raised before the indent is built: the first call
        /// passes 1, so first-level subheadings get 2 non-breaking spaces, the next level 3, and so
        /// on. Reloading the vendor list here also refreshes the UPRL field before
        /// CreateResponseDetail runs.
        /// </summary>
        private void CreateHeadingDetail(Heading oHeading, int iLevel)
        {
            UnitProjectLinkList UPRL = BindVendorList(oHeading.ProjectID);

            iLevel++;
            string sIndent = string.Empty;
            for (int i = 0; i < iLevel; i++)
            {
                sIndent += "&nbsp;";
            }


            foreach (Heading subHeading in oHeading.SubHeadings)
            {
                if (subHeading.ResponseRequired || subHeading.ResponsesHasTextorAttachment(ckOnlySHortlist.Checked) || HasVendorResponseReq(subHeading) || HasScoredItem(subHeading))
                {
                    TableRow tr = new TableRow();
                    TableCell tc = new TableCell();
                    tc.Text = sIndent + "- " + subHeading.Name;
                    tc.CssClass = "elreNo_DetailHeadingSmall";
                    tc.ColumnSpan = (2 * UPRL.Count + 2);
                    tr.Cells.Add(tc);
                    Table1.Rows.Add(tr);
                    if (subHeading.ResponseRequired || subHeading.ResponsesHasTextorAttachment(ckOnlySHortlist.Checked) || Heading.GetMaxTScore(subHeading.ID) > 0 || Heading.GetMaxCScore(subHeading.ID) > 0)
                    {
                        CreateResponseDetail(subHeading);
                    }
                    CreateHeadingDetail(subHeading, iLevel);
                }
            }
        }


        /// <summary>
        /// Maps the vendor's submission status to a localized label; any status not listed leaves
        /// the label empty.
        /// </summary>
        public string GetSubmissionString(UnitProjectLink UPL)
        {
            string submission = "";
            switch (UPL.SubmissionStatus)
            {
                case BidSubmissionStatus.NotSet:
                    submission = GetLocalResourceObject("LabelNoSubmission").ToString();
                    break;
                case BidSubmissionStatus.Submitted:
                    submission = GetLocalResourceObject("LabelBidSubmitted").ToString();
                    break;
                case BidSubmissionStatus.NotSubmitted:
                    submission = GetLocalResourceObject("LabemNoBidSubmitted").ToString();
                    break;
                case BidSubmissionStatus.ShortListed:
                    submission = GetLocalResourceObject("LabelShortlistedVendor").ToString();
                    break;
                case BidSubmissionStatus.UnSuccessfulBidder:
                    submission = GetLocalResourceObject("LabelUnsuccessfulBidder").ToString();
                    break;
                case BidSubmissionStatus.AwardBidder:
                    submission = GetLocalResourceObject("LabelAwardedVendor").ToString();
                    break;
                default:
                    break;
            }

            // For third-party inspectors, an unset status is replaced by the third-party label,
            // while any other status gets the third-party suffix appended; for example, Submitted
            // plus isInspect gives the submitted label followed by the suffix.
            if (UPL.isInspect && UPL.SubmissionStatus == BidSubmissionStatus.NotSet)
            {
                submission = GetLocalResourceObject("LabelThirdParty").ToString();
            }
            else if (UPL.isInspect)
            {
                submission = submission + GetLocalResourceObject("LabelAndThirdParty").ToString();
            }

            return submission;
        }

        /// <summary>
        /// Each vendor header spans two columns to cover its response and spacer cells.
        /// </summary>
        private void CreateVendorColumn(UnitProjectLinkList UPRL)
        {
            TableRow tr = new TableRow();
            tr.CssClass = "elreNo_DetailHeading";
            TableCell tc = new TableCell();
            tc.Text = "&nbsp;";
            tr.Cells.Add(tc);
            tc = new TableCell();
            tc.Text = "&nbsp;";
            tr.Cells.Add(tc);
            foreach (UnitProjectLink up in UPRL)
            {
                tc = new TableCell();
                tc.Text = string.Format("{0} ({1})", HttpUtility.HtmlEncode(up.BusinessName),GetSubmissionString(up));
                tc.ColumnSpan = 2;
                tr.Cells.Add(tc);
            }

            // The table width is 300 pixels per vendor plus 200: 3 vendors give 1100 pixels.
            Table1.Width = Unit.Pixel(UPRL.Count * 300 + 200);
            Table1.Rows.Add(tr);
        }


        /// <summary>
        /// True when the heading or one of its direct subheadings has a positive maximum technical
        /// or commercial score; the search stops at the first match.
        /// </summary>
        private bool HasScoredItem(Heading oHeading)
        {
            if (Heading.GetMaxTScore(oHeading.ID) > 0 || Heading.GetMaxCScore(oHeading.ID) > 0)
            {
                return true;
            }

            foreach (Heading h in oHeading.SubHeadings)
            {
                if (Heading.GetMaxTScore(h.ID) > 0 || Heading.GetMaxCScore(h.ID) > 0)
                {
                    return true;
                }
                else
                {
                    foreach (Heading hh in h.SubHeadings)
                    {
                        if (HasScoredItem(h))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

     
        /// <summary>
        /// Returns a new collection holding only the headings that require a response, have a
        /// qualifying subheading, or have response text or attachments under the current filter.
        /// </summary>
        protected Headings ShowOnlyResponseReq(Headings oheadings)
        {
            Headings oreturned = new Headings();
            foreach (Heading oHeading in oheadings)
            {
                if (oHeading.ResponseRequired || HasVendorResponseReq(oHeading) || oHeading.ResponsesHasTextorAttachment(ckOnlySHortlist.Checked))
                {
                    oreturned.Add(oHeading, true);
                }
            }
            return oreturned;
        }




        /// <summary>
        /// The hidden field carries "ACTION|argument". Only GRIDROWSELECTED is handled, and its
        /// argument is read as a document ID: "GRIDROWSELECTED|42" opens the detail for document
        /// 42.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string s = hdButtonAction.Value;
            string[] sTD = s.Split('|');
            string[] ss = sTD[1].Split(',');
            switch (sTD[0])
            {
			case "GRIDROWSELECTED":
                    PanelDetail.Visible = true;
                    CreateTable(Convert.ToInt32(sTD[1]));
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Same handling as the button postback, but the action string comes from the AJAX request
        /// argument.
        /// </summary>
        protected void RadAjaxPanel1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            string argument = e.Argument;
            string[] sTD = argument.Split('|');
            switch (sTD[0])
            {
                case "GRIDROWSELECTED":
                    PanelDetail.Visible = true;
                    CreateTable(Convert.ToInt32(sTD[1]));
                    break;
            }
        }
    }
}
