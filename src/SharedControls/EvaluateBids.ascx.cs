/*
 * Builds a bid evaluation grid in Table1 for one project, listing each scored document's headings
 * with every vendor's technical and commercial scores side by side. Initialize starts the work:
 * CreateTable filters the project's documents by type and viewing rights, and for each kept
 * document CreateDocumentDetail loads the vendors into the shared UPRL field and writes the header
 * rows. CreateHeadingList then walks the heading tree through CreateHeadingDetail, with
 * CreateResponseScore filling each row, and ends with the total row. After the document title,
 * every row has two leading columns, then six per vendor, in one fixed order.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace SharedControls
{
    ///<summary>
    /// summary of Evaluate BIDS
    ///</summary>
    public partial class EvaluateBids : BaseUserControl
    {
        protected int Vendors;
        protected bool HasVendor = false;
        protected int iVendorUnit;
        /// <summary>
        /// Vendor list of the document currently being drawn. BindVendorList sets it, and
        /// CreateResponseScore and CreateDocumenTotalRow read it, so those two give correct results
        /// only after CreateDocumentDetail has called BindVendorList for the same project.
        /// </summary>
        protected BeldeRen.UnitProjectLinkList UPRL;
        #region Event Handlers

        /// <summary>
        /// Adds nothing to the table; rows are built only when Initialize is called.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

        #endregion


        /// <summary>
        /// Entry point for the host page: rebuilds Table1 for the given project ID. Rows added to a
        /// Table in code are not restored from view state, so the caller must run this on each
        /// request that renders the grid.
        /// </summary>
        public void Initialize(int iProjectID)
        {
                CreateTable(iProjectID);
        }
        private void CreateTable(int iProjectID)
        {
            // The project supplies its ID and Status for the permission test below.
            BeldeRen.Project p = new BeldeRen.Project(iProjectID, "");
            // Clearing first means a second call in the same request replaces the grid rather than
            // appending another copy.
            Table1.Rows.Clear();
            Table1.Attributes.Add("class", "elreNo_PropertyTable");

            // Documents are loaded for the current user, and each is filtered below before any
            // rows are written for it.
            BeldeRen.Documents d = new BeldeRen.Documents(iProjectID, UserID,true);
            foreach (BeldeRen.Document oDoc in d)
            {
                // Documents of type 4 are never shown, and types 5 and 9 are dropped a step later,
                // whatever the user's rights.
                if (oDoc.TypeID != 4)
                {
                    // A document passes when the user holds View permission for its type on this
                    // project, when UserID is 1, or when the project status is Awarded; once
                    // awarded, every document left after the type checks is listed for any user.
                    if (BeldeRen.RoleManager.IsEnable(this.UserID, p.ID, oDoc.TypeID, BeldeRen.Permisson.View) || this.UserID == 1 || p.Status == BeldeRen.ProjectStatusType.Awarded)
                    {
                        if (oDoc.TypeID != 5 && oDoc.TypeID != 9)
                        {
                            bool canView = BeldeRen.RoleManager.IsEnable(this.UserID, p.ID, oDoc.TypeID, BeldeRen.Permisson.View) || this.UserID == 1 || p.Status == BeldeRen.ProjectStatusType.Awarded;

                            if (canView)
                            {
                                // Documents with no top-level heading that needs scoring are
                                // skipped, so no title and header rows are drawn without a body
                                // under them.
                                if (ValidateScoringRequired(oDoc))
                                {
                                    CreateDocumentDetail(oDoc);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds the vendor-name row: two empty cells over the Item and Weighting columns, then one
        /// cell per vendor spanning that vendor's six columns. Names are HTML-encoded, so markup in
        /// a business name shows as text.
        /// </summary>
        private void CreateVendorColumn(BeldeRen.UnitProjectLinkList UPRL)
        {
            TableRow tr = new TableRow();
            tr.CssClass = "elreNo_DetailHeading";
            TableCell tc = new TableCell();
            tr.Cells.Add(tc);
            tc = new TableCell();
            tr.Cells.Add(tc);
            foreach (BeldeRen.UnitProjectLink upr in UPRL)
            {
                TableCell tcs = new TableCell();
                tcs.Text = HttpUtility.HtmlEncode(upr.BusinessName);
                tcs.Width = Unit.Pixel(240);
                tcs.ColumnSpan = 6;
                tr.Cells.Add(tcs);
            }
            Table1.Rows.Add(tr);
        }
        /// <summary>
        /// Same layout as CreateVendorColumn, but writes the given text as it stands, without
        /// encoding, into every vendor's six-column cell.
        /// </summary>
        private void CreateVendorHeading(BeldeRen.UnitProjectLinkList UPRL,string strHeading)
        {
            TableRow tr = new TableRow();
            tr.CssClass = "elreNo_DetailHeading";
            TableCell tc = new TableCell();
            tc.Width = Unit.Pixel(240);
            tr.Cells.Add(tc);
            tc = new TableCell();
            tc.Width = Unit.Pixel(240);
            tr.Cells.Add(tc);
            foreach (BeldeRen.UnitProjectLink upr in UPRL)
            {
                TableCell tcs = new TableCell();
                tcs.Text = strHeading;
                tcs.Width = Unit.Pixel(240);
                tcs.ColumnSpan = 6;
                tr.Cells.Add(tcs);
            }
            Table1.Rows.Add(tr);
            
        }
        /// <summary>
        /// Writes the title and three header rows for one document, then hands over to
        /// CreateHeadingList for the body rows and the total row.
        /// </summary>
        private void CreateDocumentDetail(BeldeRen.Document oDocument)
        {
            // Reloading the vendors per document also refreshes the UPRL field, keeping the later
            // row builders on this document's project.
            BeldeRen.UnitProjectLinkList UPRL = this.BindVendorList(oDocument.ProjectID);

            //
            // Heading
            //
            TableRow trHeading = new TableRow();
            trHeading.CssClass = "elreNo_DetailHeading";

            TableCell tc = new TableCell();
            // The localized label is followed by the HTML-encoded document name.
            tc.Text = this.GetLocalResourceObject("LabelMsg.DocumentName").ToString() + " " + HttpUtility.HtmlEncode(oDocument.Name);
            tc.HorizontalAlign = HorizontalAlign.Left;
            // Spans the whole grid, two leading columns plus six per vendor; for example, 3
            // vendors give 6*3+2 = 20 columns.
            tc.ColumnSpan = (6* UPRL.Count)+2;
            trHeading.Cells.Add(tc);
            Table1.Rows.Add(trHeading);

            CreateVendorColumn(UPRL);

            TableRow trHRow0 = new TableRow();
            trHRow0.CssClass = "elreNo_DetailHeadingSmall";

            TableCell tcHCell0 = new TableCell();
            tcHCell0.HorizontalAlign = HorizontalAlign.Center;
            tcHCell0.Text = this.GetLocalResourceObject("LabelMsg.Item").ToString();
            trHRow0.Cells.Add(tcHCell0);

            TableCell tcHCell01 = new TableCell();
            tcHCell01.Text = this.GetLocalResourceObject("LabelMsg.Weighting").ToString();
            tcHCell01.HorizontalAlign = HorizontalAlign.Center;
            tcHCell01.Width = new Unit(60, UnitType.Pixel);
            trHRow0.Cells.Add(tcHCell01);

            TableCell tcH;
            
            // Each vendor must take six columns here to stay aligned: a blank icon column, Avg
            // Score over two columns, Weighted Score over two columns, and a narrow separator.
            foreach (BeldeRen.UnitProjectLink upr in UPRL)
            {
                tcH = new TableCell();
                tcH.Text = "";
                tcH.HorizontalAlign = HorizontalAlign.Center;
                trHRow0.Cells.Add(tcH);

                tcH = new TableCell();
                tcH.Text = this.GetLocalResourceObject("LabelMsg.AvgScore").ToString();
                tcH.ColumnSpan = 2;
                tcH.HorizontalAlign = HorizontalAlign.Center;
                trHRow0.Cells.Add(tcH);

                tcH = new TableCell();
                tcH.Text = this.GetLocalResourceObject("LabelMsg.WeightedScore").ToString();
                tcH.ColumnSpan = 2;
                tcH.HorizontalAlign = HorizontalAlign.Center;
                trHRow0.Cells.Add(tcH);

                tcH = new TableCell();
                tcH.CssClass = "elreNo_DetailHeading";
                tcH.Text = "&nbsp;";
                tcH.Width = new Unit(2, UnitType.Pixel);
                trHRow0.Cells.Add(tcH);
            }

            Table1.Rows.Add(trHRow0);

            TableRow trHRow1 = new TableRow();
            trHRow1.CssClass = "elreNo_DetailHeadingSmall";

            TableCell tcH1 = new TableCell();
            trHRow1.Cells.Add(tcH1);

            TableCell tcH12 = new TableCell();
            trHRow1.Cells.Add(tcH12);

            // Sub-header under each vendor: blank icon column, Technical and Commercial under Avg
            // Score, Technical and Commercial under Weighted Score, then the separator.
            // CreateResponseScore and CreateDocumenTotalRow write their values in this same order.
            foreach (BeldeRen.UnitProjectLink upr in UPRL)
            {
                TableCell tcH11 = new TableCell();
                tcH11.CssClass = "elreNo_DetailHeadingSmall";
                tcH11.Text = "&nbsp;";
                tcH11.Width = new Unit(40, UnitType.Pixel);
                tcH11.HorizontalAlign = HorizontalAlign.Center;
                trHRow1.Cells.Add(tcH11);
                tcH1 = new TableCell();
                tcH1.CssClass = "elreNo_DetailHeadingSmall";
                tcH1.Text = this.GetLocalResourceObject("LabelMsg.Technical").ToString();
                tcH1.HorizontalAlign = HorizontalAlign.Center;
                trHRow1.Cells.Add(tcH1);

                tcH1 = new TableCell();
                tcH1.Text = this.GetLocalResourceObject("LabelMsg.Commercial").ToString();
                tcH1.CssClass = "elreNo_DetailHeadingSmall";
                tcH1.HorizontalAlign = HorizontalAlign.Center;
                trHRow1.Cells.Add(tcH1);

                tcH1 = new TableCell();
                tcH1.CssClass = "elreNo_DetailHeadingSmall";
                tcH1.Text = this.GetLocalResourceObject("LabelMsg.Technical").ToString();
                tcH1.HorizontalAlign = HorizontalAlign.Center;
                trHRow1.Cells.Add(tcH1);

                tcH1 = new TableCell();
                tcH1.Text = this.GetLocalResourceObject("LabelMsg.Commercial").ToString();
                tcH1.CssClass = "elreNo_DetailHeadingSmall";
                tcH1.HorizontalAlign = HorizontalAlign.Center;
                trHRow1.Cells.Add(tcH1);

                tcH1 = new TableCell();
                tcH1.CssClass = "elreNo_DetailHeading";
                tcH1.Text = "&nbsp;";
                tcH1.Width = new Unit(5, UnitType.Pixel);
                trHRow1.Cells.Add(tcH1);
            }
            Table1.Rows.Add(trHRow1);

            this.CreateHeadingList(oDocument);
        }
        /// <summary>
        /// Appends the per-vendor totals row for a document. It reads the UPRL field, so it must
        /// run after BindVendorList, and it recomputes the sums from the heading tree instead of
        /// reading the rows already drawn.
        /// </summary>
        private void CreateDocumenTotalRow(BeldeRen.Document oDocument)
        {
            TableRow trTotal = new TableRow();
         
            TableCell trCell = new TableCell();
            trCell = new TableCell();
            trCell.Text = this.GetLocalResourceObject("LabelMsg.Total").ToString();
            trTotal.Cells.Add(trCell);
            trCell = new TableCell();
            trCell.Text = "";
            trCell.Width = new Unit(60, UnitType.Pixel);
            trCell.HorizontalAlign = HorizontalAlign.Center; 
            trTotal.Cells.Add(trCell);
            foreach (BeldeRen.UnitProjectLink upr in UPRL)
            {
                // Six running sums, reset for each vendor: technical and commercial averages,
                // their maximums, and the two weighted scores.
                int iResAvgScore = 0;
                int iResAvgTScore = 0;
                int iResMaxScore = 0;
                int iResMaxTScore = 0;
                int iResWTScore =0;
                int iResWCScore = 0;
                 foreach (BeldeRen.Heading oH in oDocument.Subheadings)
                 {
                     int oPoints = 0;
                     int oTPoints = 0;
                     // The heading IDs below each top-level heading come back as one
                     // comma-separated string; each part is parsed with Convert.ToInt32, which
                     // throws FormatException for a part that is not a valid integer.
                     string strHeadingIDs = oDocument.getAllHeadingIDBelow(oH);
                     string[] strArray = strHeadingIDs.Split(',');
                     foreach (string str in strArray)
                     {
                         BeldeRen.Heading oHeading = new BeldeRen.Heading(Convert.ToInt32(str), "");
                         oPoints = oHeading.Points;
                         oTPoints = oHeading.TechnicalMaxScore;
                         // Only headings with a commercial points maximum or a technical maximum
                         // above zero count; with both at zero the heading adds nothing. This step
                         // does not call ValidateScoringRequired, unlike the body rows.
                         if (oPoints > 0 || oTPoints > 0)
                         {
                             BeldeRen.Responses oRes = new BeldeRen.Responses(oHeading.ProjectID, oHeading.ID, upr.UnitID, true, this.UserID);
                             BeldeRen.Response oFinalResponse = null;
                             bool isVendorSelected = false;
                             // Response choice matches CreateResponseScore: the first response
                             // with Accept above zero wins.
                             for (int i = 0; i < oRes.Count; i++)
                             {
                                 if (oRes[i].Accept > 0)
                                 {
                                     oFinalResponse = oRes[i];
                                     isVendorSelected = true;
                                     break;
                                 }
                             }

                             if (!isVendorSelected)
                             {
                                 // With no accepted response, an option named default in any
                                 // letter case is used; there is no break, so the last such match
                                 // wins, and with no match the heading adds nothing for this
                                 // vendor.
                                 for (int i = 0; i < oRes.Count; i++)
                                 {
                                     if (oRes[i].Option.ToLower() == "default")
                                     {
                                         oFinalResponse = oRes[i];
                                     }
                                 }
                             }

                             if ((oFinalResponse != null))
                             {
                                 // Technical and commercial parts are summed separately, so a
                                 // heading with both maximums above zero feeds both. Example:
                                 // technical maximums 10 and 20 with AvgTScore 7 and 15 give the
                                 // cell text 22/30.
                                 if (oTPoints > 0)
                                 {
                                     iResAvgTScore += oFinalResponse.AvgTScore;
                                         iResMaxTScore += oTPoints;
                                 
                                     iResWTScore += oFinalResponse.WTScore;
                                 }
                                 if (oPoints > 0)
                                 {
                                     
                                     iResAvgScore += oFinalResponse.AvgScore;
                                     iResMaxScore += oPoints;
                                   
                                     iResWCScore += oFinalResponse.WCScore;
                                 }
                             }
                         }
                     }                   
            
                 }
                 // Six cells per vendor in the sub-header order: blank icon column, technical then
                 // commercial average over maximum, technical then commercial weighted score, then
                 // the separator.
                 trCell = new TableCell();
                 trCell.Text = "";
                  trCell.HorizontalAlign = HorizontalAlign.Center;
                  trCell.CssClass = "elreNo_DetailHeadingSmall";
                  trCell.Width = new Unit(40, UnitType.Pixel);
                  trTotal.Cells.Add(trCell);

                  trCell = new TableCell();
                  trCell.Text = string.Format("{0}/{1}", iResAvgTScore, iResMaxTScore);
                  trCell.HorizontalAlign = HorizontalAlign.Center;
                  trTotal.Cells.Add(trCell);

                  trCell = new TableCell();
                  trCell.Text = string.Format("{0}/{1}", iResAvgScore, iResMaxScore);
                  trCell.HorizontalAlign = HorizontalAlign.Center;
                  trTotal.Cells.Add(trCell);

                  trCell = new TableCell();
                  trCell.Text = iResWTScore.ToString();
                  trCell.HorizontalAlign = HorizontalAlign.Center;
                  trTotal.Cells.Add(trCell);

                  trCell = new TableCell();
                  trCell.Text = iResWCScore.ToString();
                  trCell.HorizontalAlign = HorizontalAlign.Center;
                  trTotal.Cells.Add(trCell);
                  trCell = new TableCell();
                  trCell.CssClass = "elreNo_DetailHeading";
                  trCell.Text = "&nbsp;";
                  trCell.Width = new Unit(5, UnitType.Pixel);
                  trTotal.Cells.Add(trCell);
            }
            Table1.Rows.Add(trTotal);
        }
        /// <summary>
        /// Builds the body rows for a document from a DocumentEx loaded for this user and project,
        /// then appends the total row last.
        /// </summary>
        private void CreateHeadingList(BeldeRen.Document oDocument)
        {
            BeldeRen.DocumentEx oDoc = new BeldeRen.DocumentEx(oDocument.ID, this.UserID, oDocument.ProjectID, 0);
            foreach (BeldeRen.Heading oHeading in oDoc.Subheadings)
            {
                // A top-level heading that fails ValidateScoringRequired is skipped together with
                // its whole subtree, because CreateHeadingDetail is reached only inside this
                // branch.
                if (oHeading.ValidateScoringRequired())
                {
                    TableRow trResponse = new TableRow();
                    // Weighting is shown only for headings that carry a score; otherwise a blank
                    // 60-pixel cell holds the column.
                    if (oHeading.Points > 0 || oHeading.TechnicalMaxScore > 0)
                    {
                        TableCell trCell = new TableCell();
                        trCell.Text = HttpUtility.HtmlEncode(oHeading.Name);
                        trResponse.Cells.Add(trCell);
                        trCell = new TableCell();
                        trCell.Text = oHeading.Weighting.ToString();
                        trCell.Width = new Unit(60, UnitType.Pixel);
                        trCell.HorizontalAlign = HorizontalAlign.Center; 
                       
                        trResponse.Cells.Add(trCell);
                    }
                    else
                    {
                        TableCell trCell = new TableCell();
                        trCell.Text = HttpUtility.HtmlEncode(oHeading.Name);
                        trResponse.Cells.Add(trCell);
                        trCell = new TableCell();
                        trCell.Text ="&nbsp;";
                        trCell.Width = new Unit(60, UnitType.Pixel);
                        trResponse.Cells.Add(trCell);
                    }
                    
                    // Fills the six per-vendor cells for this heading; CreateResponseScore also
                    // adds the row to Table1 itself.
                    this.CreateResponseScore(oHeading, trResponse);
                    
                    Table1.Rows.Add(trResponse);

                    // Passing level 1 makes the direct children indent by two non-breaking spaces,
                    // since CreateHeadingDetail increments the level before use.
                    this.CreateHeadingDetail(oHeading, 1);
                }
            }
            this.CreateDocumenTotalRow(oDocument);
        }
        /// <summary>
        /// Writes rows for the descendants of a heading depth first, so each child's own subtree
        /// appears directly under it. iLevel is the parent's depth; it is incremented and used as
        /// the count of non-breaking spaces, so grandchildren of a top-level heading get three.
        /// </summary>
        private void CreateHeadingDetail(BeldeRen.Heading oHeading, int iLevel)
        {
            iLevel++;

            string strLevel = string.Empty;
            for (int i = 0; i < iLevel; i++)
                strLevel += "&nbsp;";
            foreach (BeldeRen.Heading oChildHeading in oHeading.SubHeadings)
            {
                // A child failing ValidateScoringRequired hides its whole subtree, because the
                // recursive call sits inside this check.
                if (oChildHeading.ValidateScoringRequired())
                {
                    TableRow trResponse = new TableRow();
                    if (oChildHeading.TechnicalMaxScore > 0 || oChildHeading.Points > 0)
                    {
                        TableCell trCell = new TableCell();
                        // Indent, a dash marker and the encoded name show the heading's depth in
                        // the first column.
                        trCell.Text = strLevel + "- " + HttpUtility.HtmlEncode(oChildHeading.Name);
                        trResponse.Cells.Add(trCell);
                        trCell = new TableCell();
                        trCell.Width = new Unit(60, UnitType.Pixel);
                        trCell.Text = oChildHeading.Weighting.ToString();
                        trCell.HorizontalAlign = HorizontalAlign.Center; 
                        
                        trResponse.Cells.Add(trCell);
                    }
                    else
                    {
                        TableCell trCell = new TableCell();
                        trCell.Text = strLevel + "- " + HttpUtility.HtmlEncode(oChildHeading.Name);
                        trResponse.Cells.Add(trCell);
                        trCell = new TableCell();
                        trCell.Text = "&nbsp";
                        trCell.Width = new Unit(60, UnitType.Pixel);
                        trResponse.Cells.Add(trCell);
                    }

                    this.CreateResponseScore(oChildHeading,trResponse);                   
                    
                    Table1.Rows.Add(trResponse);

                    

                    CreateHeadingDetail(oChildHeading, iLevel);
                }
            }
        }
        /// <summary>
        /// Returns true as soon as any top-level heading of the document reports that scoring is
        /// required, and false when none does or there are no subheadings. This method calls
        /// ValidateScoringRequired only on top-level headings.
        /// </summary>
        private bool ValidateScoringRequired(BeldeRen.Document oDoc)
        {
            BeldeRen.DocumentEx oDocument = new BeldeRen.DocumentEx(oDoc.ID, this.UserID, oDoc.ProjectID, 0);
            foreach (BeldeRen.Heading oHeading in oDocument.Subheadings)
            {
                if (oHeading.ValidateScoringRequired())
                {
                    return true;
                }
            }
            return false;

        }
        /// <summary>
        /// For each vendor in the UPRL field, appends six cells to trScores with that vendor's
        /// chosen response for the heading. It appends six blank cells when the heading has no
        /// maximum above zero or no response qualifies. Every branch adds exactly six cells, which
        /// keeps later columns aligned.
        /// </summary>
        private void CreateResponseScore(BeldeRen.Heading oHeading, TableRow trScores)
        {
            TableCell tcSubTotalScore =new TableCell();
            int iPoints = oHeading.Points;
            int iTechnicalMaxScore= oHeading.TechnicalMaxScore;
            

            foreach (BeldeRen.UnitProjectLink uPRL in UPRL)
            {
                if (iPoints > 0 || iTechnicalMaxScore > 0)
                {
                    BeldeRen.Responses oRes = new BeldeRen.Responses(oHeading.ProjectID, oHeading.ID, uPRL.UnitID, true, UserID);
                    BeldeRen.Response oFinalResponse = null;
                    bool isVendorSelected = false;

                    // The first response with Accept above zero is taken; failing that, the last
                    // one whose Option equals default, ignoring case.
                    for (int i = 0; i < oRes.Count; i++)
                    {
                        if (oRes[i].Accept > 0)
                        {
                            oFinalResponse = oRes[i];
                            isVendorSelected = true;
                            break;
                        }
                    }

                    if (!isVendorSelected)
                    {
                        for (int i = 0; i < oRes.Count; i++)
                        {
                            if (oRes[i].Option.ToLower() == "default")
                            {
                                oFinalResponse = oRes[i];
                            }
                        }
                    }

                    if ((oFinalResponse != null))
                    {

                        tcSubTotalScore = new TableCell();
                        
                        // Link that calls the client function onHeadingScoreClientClicking with
                        // the chosen response's ID; the image alt text comes from the View
                        // resource.
                        string SubTotalScorePath = string.Format("<a href='javascript:void(0);' onclick='onHeadingScoreClientClicking({0});'><img src='./App_Themes/elreNo/img/icons/Score24.gif' alt='{1}' class='elreNo_HelpGif' /></a>", oFinalResponse.ID, GetLocalResourceObject("LabelMsg.View").ToString());

                        // Editor icons are generated for this user and vendor unit, with ClientID
                        // set to EvaluateBids, and placed before the score link in the same cell.
                        BeldeRen.GenerateDocument oGD = new BeldeRen.GenerateDocument(this.UserID,uPRL.UnitID);
                        oGD.GenerateOptions.ClientID = "EvaluateBids";
                        string strEditorIcons = oGD.GenerateHeadingEditorIcons(oHeading.ProjectID, oHeading.ID, uPRL.UnitID);

                        tcSubTotalScore.Text = strEditorIcons + SubTotalScorePath;
                        tcSubTotalScore.HorizontalAlign = HorizontalAlign.Center;
                         tcSubTotalScore.CssClass = "elreNo_DetailHeadingSmall";
                        tcSubTotalScore.Width = new Unit(40, UnitType.Pixel);
                        trScores.Cells.Add(tcSubTotalScore);



                        tcSubTotalScore = new TableCell();
                        // Each value cell shows a number only when its matching maximum is above
                        // zero. Example: points 10, technical maximum 0, AvgScore 6 and WCScore 3
                        // give the cells blank, 6/10, blank, 3.
                        if (iTechnicalMaxScore > 0)
                        {
                            tcSubTotalScore.Text = string.Format("{0}/{1}", oFinalResponse.AvgTScore, iTechnicalMaxScore);
                        }
                        else
                        {
                            tcSubTotalScore.Text = "&nbsp;";
                        }
                        tcSubTotalScore.HorizontalAlign = HorizontalAlign.Center;
                        trScores.Cells.Add(tcSubTotalScore);

                        tcSubTotalScore = new TableCell();
                        if (iPoints > 0)
                        {
                            tcSubTotalScore.Text = string.Format("{0}/{1}", oFinalResponse.AvgScore, iPoints);
                        }
                        else
                        {
                            tcSubTotalScore.Text = "&nbsp;";
                        }
                        tcSubTotalScore.HorizontalAlign = HorizontalAlign.Center;
                        trScores.Cells.Add(tcSubTotalScore);

                        tcSubTotalScore = new TableCell();
                        if (iTechnicalMaxScore > 0)
                        {
                            tcSubTotalScore.Text = oFinalResponse.WTScore.ToString();
                        }
                        else
                        {
                            tcSubTotalScore.Text = "&nbsp;";
                        }
                        tcSubTotalScore.HorizontalAlign = HorizontalAlign.Center;
                        trScores.Cells.Add(tcSubTotalScore);


                        tcSubTotalScore = new TableCell();
                        if (iPoints > 0)
                        {
                            tcSubTotalScore.Text = oFinalResponse.WCScore.ToString();
                        }
                        else
                        {
                            tcSubTotalScore.Text = "&nbsp;";
                        }
                        tcSubTotalScore.HorizontalAlign = HorizontalAlign.Center;
                        trScores.Cells.Add(tcSubTotalScore);

                        tcSubTotalScore = new TableCell();
                        tcSubTotalScore.CssClass = "elreNo_DetailHeading";
                        tcSubTotalScore.Text = "&nbsp;";
                        tcSubTotalScore.Width = new Unit(5, UnitType.Pixel);
                        trScores.Cells.Add(tcSubTotalScore);
                    }
                    else
                    {
                        this.CreateSpacingForEmptyHeadings(ref trScores);
                    }
                }
                else
                {
                    this.CreateSpacingForEmptyHeadings(ref trScores);
                }
            }
            Table1.Rows.Add(trScores);
        }

        /// <summary>
        /// Appends six blank cells in the per-vendor layout: a 40-pixel icon column, four value
        /// columns and a 5-pixel separator, so a vendor without a score still fills its columns.
        /// </summary>
        private void CreateSpacingForEmptyHeadings(ref TableRow trScores)
        {
            TableCell tcSubTotalScore = new TableCell();

            tcSubTotalScore = new TableCell();
            tcSubTotalScore.CssClass = "elreNo_DetailHeadingSmall";
            tcSubTotalScore.Text = "&nbsp;";
            tcSubTotalScore.Width = new Unit(40, UnitType.Pixel);
            trScores.Cells.Add(tcSubTotalScore);
            tcSubTotalScore = new TableCell();
            tcSubTotalScore.Text = "&nbsp;";
            trScores.Cells.Add(tcSubTotalScore);

            tcSubTotalScore = new TableCell();
            tcSubTotalScore.Text = "&nbsp;"; ;
            trScores.Cells.Add(tcSubTotalScore);

            tcSubTotalScore = new TableCell();
            tcSubTotalScore.Text = "&nbsp;";
            trScores.Cells.Add(tcSubTotalScore);

            tcSubTotalScore = new TableCell();
            tcSubTotalScore.Text = "&nbsp;";
            trScores.Cells.Add(tcSubTotalScore);

            tcSubTotalScore = new TableCell();
            tcSubTotalScore.CssClass = "elreNo_DetailHeading";
            tcSubTotalScore.Text = "&nbsp;";
            tcSubTotalScore.Width = new Unit(5, UnitType.Pixel);
            trScores.Cells.Add(tcSubTotalScore);
        }
        /// <summary>
        /// Loads the vendor links for this user and project, sorts them by BusinessName, then calls
        /// LoadVendorByProjectPhase(true). The list is stored in the UPRL field as well as
        /// returned, because the score and total builders read the field rather than a parameter.
        /// </summary>
        private BeldeRen.UnitProjectLinkList BindVendorList(int iProjectID)
        {
            //Get Vendor List
            UPRL = new BeldeRen.UnitProjectLinkList(this.UserID, iProjectID, false);
            UPRL.SortField = "BusinessName";
            UPRL.Sort();
            UPRL.LoadVendorByProjectPhase(true);
            return UPRL;
        }
    }
}
