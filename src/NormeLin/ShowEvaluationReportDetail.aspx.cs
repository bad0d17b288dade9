/*
 * Builds a read-only comparison grid for one document of a project. Each heading, walked depth
 * first, becomes a title row followed by rows that set every vendor's responses side by side, with
 * price, score and status cells chosen by the evaluation report type. Page_Load copies the query
 * string into hidden fields, and later steps, including the award button handler, read their
 * settings back from those fields. The vendor list in UPRL fixes the column layout: two leading
 * columns, then three per vendor (response, price or blank, spacer). Preview icons are registered
 * with the tooltip manager under ID prefixes that OnAjaxUpdateToolTip matches to load heading,
 * response or pricing detail on demand, and the award button marks the cheapest response per
 * priced heading before redirecting to rebuild the grid.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using BeldeRen;
using BeldeRen.Utils;
using NormeLin.App_Data;

namespace NormeLin
{
    /// <summary>
    /// Page code-behind that relies on inherited members such as RequireLogin and UserID, and keeps
    /// its report settings in the hidden fields below so that server events after the first load
    /// see the same values.
    /// </summary>
    public class ShowEvaluationReportDetail : BasePage
    {
        protected Telerik.Web.UI.RadScriptBlock RadScriptBlock1;
        protected HtmlForm form1;
        protected Panel PanelDetail;
        protected Telerik.Web.UI.RadScriptManager RadScriptManager1;
        protected Label lblDocumentDetail;
        protected SharedControls.HelpControl HelpControl1;
        protected Label Label2;
        protected Label lblEvaluationText;
        protected LinkButton btnAwardCheapest;
        protected Table tbDetail;
        protected Telerik.Web.UI.RadToolTipManager RadToolTipManager2;
        /// <summary>
        /// These hidden fields hold the values read from the query string on the first load;
        /// handlers such as btnAwardCheapest_Click read them back, and the boolean ones must hold
        /// text Convert.ToBoolean accepts, such as True or False, or parsing throws
        /// FormatException.
        /// </summary>
        protected HiddenField hdProjectID;
        protected HiddenField hdEvaluationReportType;
        protected HiddenField hdOnlyShortlisted;
        protected HiddenField hdEFAincluded;
        protected HiddenField hdDocumentID;
        protected HiddenField Selected_ID;
        protected Telerik.Web.UI.RadWindowManager RadWindowManager1;
        /// <summary>
        /// Vendor list that fixes the grid columns; it is filled lazily by BindVendorList and
        /// shared by all table-building methods during one request. Each vendor adds three columns,
        /// which is why column spans elsewhere use 3 * UPRL.Count + 2.
        /// </summary>
        protected UnitProjectLinkList UPRL;

        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();
            // The grid is built only on the first request; a postback from the award button does
            // not rebuild the dynamic rows, because the click handler redirects to a fresh GET.
            if (!this.Page.IsPostBack)
            {
                // All four parameters must be present and DocumentID must be a positive number,
                // otherwise nothing is built and the grid stays empty. The null checks run first
                // because && short-circuits, but a non-numeric DocumentID makes Convert.ToInt32
                // throw rather than being skipped.
                if (Request.QueryString["DocumentID"] != null && Request.QueryString["EvaluationReportType"] != null &&
                    Request.QueryString["OnlyShortlisted"] != null && Request.QueryString["EFAincluded"] != null &&
                    Convert.ToInt32(Request.QueryString["DocumentID"]) > 0)
                {
                    hdEvaluationReportType.Value = Request.QueryString["EvaluationReportType"];
                    hdDocumentID.Value = Request.QueryString["DocumentID"];

                    // The document is loaded here only to learn its project, which drives the
                    // permission check and the vendor list.
                    Document oDocument = new Document(Convert.ToInt32(hdDocumentID.Value), base.UserID);
                    hdProjectID.Value = oDocument.ProjectID.ToString();
                    hdOnlyShortlisted.Value = Request.QueryString["OnlyShortlisted"];
                    hdEFAincluded.Value = Request.QueryString["EFAincluded"];

                    // The award button appears only for users with view permission on
                    // EditReportAwardCheapest for this project; its client onclick returns the
                    // result of ConfirmAwaredItems, so a false answer cancels the postback.
                    btnAwardCheapest.Visible = RoleManager.IsEnable(UserID, Convert.ToInt32(hdProjectID.Value), Function.EditReportAwardCheapest, Permisson.AllowView);
                    btnAwardCheapest.Attributes.Add("onclick", "return ConfirmAwaredItems();");
                    // The evaluation-factor text is shown only when the EFAincluded flag is true.
                    lblEvaluationText.Visible = Convert.ToBoolean(hdEFAincluded.Value);

                    CreateTable(Convert.ToInt32(hdDocumentID.Value));

                    string sHelpFile = string.Empty;
                    // Chooses the help topic by report type and appends "detail"; Technical gives
                    // TechnicalResponsedetail. For a value outside the four handled cases
                    // sHelpFile stays empty and the key becomes just "detail".
                    switch ((EvaluationReportType)Convert.ToInt32(hdEvaluationReportType.Value))
                    {
                        case EvaluationReportType.Pricing:
                            sHelpFile = "PricingComparisonReport";
                            break;
                        case EvaluationReportType.Technical:
                            sHelpFile = "TechnicalResponse";
                            break;
                        case EvaluationReportType.Combined:
                            sHelpFile = "CombinedTechnical";
                            break;
                        case EvaluationReportType.Compliance:
                            sHelpFile = "NonComplianceDetails";
                            break;
                    }

                    HelpControl1.Initialize(false, sHelpFile + "detail");
                }
            }
        }

        private void CreateTable(int iDocumentID)
        {
            // Loads the document by ID and puts its HTML-encoded name into the localized
            // ResponseDetail format string.
            Document oDocument = new Document(iDocumentID, UserID);
            lblDocumentDetail.Text = string.Format(GetStringFromResource("ResponseDetail"), HttpUtility.HtmlEncode(oDocument.Name));
            // Rows are cleared first so the grid never holds rows from an earlier build in the
            // same request.
            tbDetail.Rows.Clear();
            tbDetail.Attributes.Add("class", "elreNo_ComboReport");

            CreateDocumentDetail(oDocument);
        }

        private void CreateDocumentDetail(Document oDocument)
        {
            // Loads vendors only when none are cached; the column spans below depend on this list,
            // so it must be filled before any row is created.
            if (UPRL == null || (UPRL != null && UPRL.Count == 0))
            {
                UPRL = BindVendorList(Convert.ToInt32(hdProjectID.Value));
            }

            TableRow row = new TableRow();
            row.CssClass = "elreNo_DetailHeading";
            TableCell cell = new TableCell();
            cell.Text = HttpUtility.HtmlEncode(oDocument.Name);
            // The title spans the whole grid: two leading columns plus three per vendor, so four
            // vendors give 3 * 4 + 2 = 14 columns.
            cell.ColumnSpan = (3 * UPRL.Count + 2);
            row.Cells.Add(cell);
            tbDetail.Rows.Add(row);

            CreateVendorColumn(UPRL);

            // Second header row: two empty leading cells, then per vendor a Response label over
            // the response column and one spacer spanning the other two columns, which keeps each
            // vendor at three columns.
            TableRow trProposalHeader = new TableRow();
            trProposalHeader.CssClass = "elreNo_DetailHeadingSmall";

            cell = new TableCell();
            cell.Text = "";
            trProposalHeader.Cells.Add(cell);

            cell = new TableCell();
            cell.Text = "";
            trProposalHeader.Cells.Add(cell);

            foreach (UnitProjectLink upl in UPRL)
            {
                cell = new TableCell();
                cell.Text = GetStringFromResource("Response");
                cell.HorizontalAlign = HorizontalAlign.Center;
                trProposalHeader.Cells.Add(cell);

                cell = new TableCell();

                cell = new TableCell();
                cell.CssClass = "elreNo_DetailHeadingSmall";
                cell.Text = "&nbsp;";
                cell.Width = Unit.Pixel(2);
                cell.ColumnSpan = 2;
                trProposalHeader.Cells.Add(cell);
            }
            tbDetail.Rows.Add(trProposalHeader);

            // Top-level headings come from an extended document view built with 0 as its final
            // argument; each one starts the recursive walk at level 0, so rows follow document
            // order depth first.
            DocumentEx oDocumentEx = new DocumentEx(oDocument.ID, UserID, oDocument.ProjectID, 0);
            foreach (Heading oHeading in oDocumentEx.Subheadings)
            {
                CreateHeadingDetail(oHeading, 0);
            }
        }

        /// <summary>
        /// Loads the project's vendors for the current user, sets BusinessName as the sort field
        /// and sorts, then calls LoadVendorByProjectPhase with the OnlyShortlisted flag. It both
        /// stores the list in UPRL and returns it, so callers that assign the result get the same
        /// object.
        /// </summary>
        private UnitProjectLinkList BindVendorList(int iProjectID)
        {
            UPRL = new UnitProjectLinkList(UserID, iProjectID, false);
            UPRL.SortField = "BusinessName";
            UPRL.Sort();

            UPRL.LoadVendorByProjectPhase(Convert.ToBoolean(hdOnlyShortlisted.Value));

            return UPRL;
        }

        /// <summary>
        /// Adds a summary row for a heading that has subheadings: a label spanning the two leading
        /// columns, then per vendor a spacer, a right-aligned total and a spacer. The total comes
        /// from Heading.GetPricingEFATotal in the project currency with the EFAincluded flag passed
        /// through; vendors whose status is NoSubmitted get the NoSubmission text instead of a
        /// number.
        /// </summary>
        private void CreateHeadingRollUpRow(Heading oHeading)
        {
            TableRow tr;
            TableCell cell;
            // The project is read on each call for its currency ID and display format.
            Project project = new Project(Convert.ToInt32(hdProjectID.Value), UserID);

            tr = new TableRow();
            tr.CssClass = "elreNo_RollUp";

            cell = new TableCell();
            cell.ColumnSpan = 2;
            cell.Text = GetStringFromResource("PricingRollUp");
            tr.Cells.Add(cell);

            foreach (UnitProjectLink upl in UPRL)
            {
                cell = new TableCell();
                cell.Width = Unit.Pixel(2);            
                cell.Text = "&nbsp;";
                tr.Cells.Add(cell);

                cell = new TableCell();
                cell.HorizontalAlign = HorizontalAlign.Right;
                if (upl.SubmissionStatus != BidSubmissionStatus.NoSubmitted)
                {
                    cell.Text = Heading.GetPricingEFATotal(oHeading.ID, upl.UnitID, project.CurrencyID, UserID, Convert.ToBoolean(hdEFAincluded.Value)).ToString(project.CurrencyFormat);
                }
                else
                {
                    cell.Text = GetStringFromResource("NoSubmission");
                }
                tr.Cells.Add(cell);

                cell = new TableCell();
                cell.Text = "&nbsp;";
                cell.CssClass = "elreNo_DetailHeadingSmall";
                cell.Width = Unit.Pixel(2);
                tr.Cells.Add(cell);
            }
            tbDetail.Rows.Add(tr);
        }

        /// <summary>
        /// Writes one title row for the heading, then its response rows, then recurses into each
        /// subheading with iLevel + 1, so the output is a pre-order walk of the heading tree.
        /// </summary>
        private void CreateHeadingDetail(Heading oHeading, int iLevel)
        {
            if (UPRL == null || (UPRL != null && UPRL.Count == 0))
            {
                UPRL = BindVendorList(Convert.ToInt32(hdProjectID.Value));
            }
            string sGap = string.Empty;
            // The indent grows by three non-breaking spaces per level; level 2 gives six.
            for (int i = 0; i < iLevel; i++)
            {
                sGap += "&nbsp;&nbsp;&nbsp;";
            }
            TableRow row = new TableRow();
            TableCell cell = new TableCell();
            string url = string.Format("./App_Themes/{0}/img/icons/treeicons/", Page.Theme);
            cell.Text = sGap + "- " + HttpUtility.HtmlEncode(oHeading.Name);
            // The icon ID starts with imgheadingPreview, the prefix OnAjaxUpdateToolTip looks for,
            // and the heading ID is registered as the tooltip value so the callback can reload the
            // heading.
            var imgID = string.Format("imgheadingPreview_{0}_{1}", oHeading.ID, oHeading.ProjectID);
            cell.Text += string.Format("<a href='javascript:void(0);'><img id='{1}' src='{0}Preview16.gif' class='elreNo_HelpGif' /></a>", url, imgID);
            RadToolTipManager2.TargetControls.Add(imgID, oHeading.ID.ToString(), true);
            cell.CssClass = "elreNo_DetailHeadingSmall";
            cell.ColumnSpan = (3 * UPRL.Count + 2);
            row.Cells.Add(cell);
            tbDetail.Rows.Add(row);

            CreateEvaluationDetail(oHeading, (EvaluationReportType)Convert.ToInt32(hdEvaluationReportType.Value), sGap);

            foreach (Heading sub in oHeading.SubHeadings)
            {
                CreateHeadingDetail(sub, iLevel + 1);
            }
        }

        /// <summary>
        /// Decides, per report type, whether the heading gets response rows, and writes a roll-up
        /// row first for Pricing and Combined headings that have subheadings. The row count equals
        /// the largest number of responses any vendor gave for this heading. Example: vendor A has
        /// 3 responses and vendor B has 1; three rows are written, and rows 2 and 3 are blank under
        /// B.
        /// </summary>
        private void CreateEvaluationDetail(Heading oHeading, EvaluationReportType evaType, string strGap)
        {
            int iMaxResponses = 0;
            Responses responses;
            Project project = new Project(oHeading.ProjectID, "");
            string strCSS = string.Empty;
            bool bDisplay = false;

            switch (evaType)
            {
                case EvaluationReportType.Pricing:
                    if (oHeading.SubHeadings.Count > 0)
                    {
                        CreateHeadingRollUpRow(oHeading);
                    }
                    // Pricing rows appear only for headings that ask vendors for a price.
                    bDisplay = oHeading.VendorPriceReq;
                    strCSS = "elreNo_PriceData";
                    break;
                case EvaluationReportType.Technical:
                    // Technical rows appear when a response is required, any response has text or
                    // an attachment under the shortlist flag, or either maximum score is above
                    // zero.
                    if (oHeading.ResponseRequired || oHeading.ResponsesHasTextorAttachment(Convert.ToBoolean(hdOnlyShortlisted.Value)) ||
                        (Heading.GetMaxTScore(oHeading.ID) > 0) || Heading.GetMaxCScore(oHeading.ID) > 0)
                    {
                        bDisplay = true;
                    }
                    strCSS = "elreNo_ResponseData";
                    break;
                case EvaluationReportType.Compliance:
                    // Compliance rows need both a compliance selection requirement and at least
                    // one non-compliant response.
                    if (oHeading.ComplianceSelectRequired && oHeading.HasNonComplianceResponses(Convert.ToBoolean(hdOnlyShortlisted.Value)))
                    {
                        bDisplay = true;
                    }
                    strCSS = "elreNo_ResponseData";
                    break;
                case EvaluationReportType.Combined:
                    if (oHeading.SubHeadings.Count > 0)
                    {
                        CreateHeadingRollUpRow(oHeading);
                    }

                    // Combined uses the Technical test widened by the vendor price requirement.
                    if (oHeading.ResponseRequired || oHeading.ResponsesHasTextorAttachment(Convert.ToBoolean(hdOnlyShortlisted.Value)) ||
                        (Heading.GetMaxTScore(oHeading.ID) > 0) || Heading.GetMaxCScore(oHeading.ID) > 0 || oHeading.VendorPriceReq)
                    {
                        bDisplay = true;
                    }
                    strCSS = "elreNo_CombinedData";
                    break;
            }

            // A report type outside the four cases leaves bDisplay false, so nothing beyond the
            // heading's title row is written.
            if (bDisplay)
            {
                // Reloads vendors if the list is empty at this point.
                if (UPRL.Count == 0)
                {
                    UPRL = this.BindVendorList(project.ID);
                }

                // This first pass only counts responses per vendor to find how many rows to write.
                foreach (UnitProjectLink upl in UPRL)
                {
                    responses = new Responses(oHeading.ProjectID, oHeading.ID, upl.UnitID, true, UserID);

                    if (responses.Count > iMaxResponses)
                    {
                        iMaxResponses = responses.Count;
                    }
                }

                for (int i = 0; i < iMaxResponses; i++)
                {
                    TableRow row = new TableRow();
                    row.CssClass = strCSS;

                    TableCell cell = new TableCell();
                    cell.Text = "&nbsp;";
                    cell.Width = Unit.Pixel(150);
                    row.Cells.Add(cell);

                    cell = new TableCell();
                    cell.Text = "&nbsp;";
                    row.Cells.Add(cell);

                    foreach (UnitProjectLink upl in UPRL)
                    {
                        // The vendor's responses are read again for every row; bAcceptedOption
                        // becomes true when any of them has Accept above zero, and it decides in
                        // CreatePricingColumn whether a merely included response is priced.
                        responses = new Responses(oHeading.ProjectID, oHeading.ID, upl.UnitID, true, UserID);
                        bool bAcceptedOption = false;
                        foreach(Response oResponse in responses)
                        {
                            if(oResponse.Accept >0)
                            {
                                bAcceptedOption = true;
                                break;
                            }
                        }
                        // Each vendor contributes exactly three cells per row, whether it has an
                        // i-th response (response, price or blank, spacer) or not (three blanks),
                        // which keeps the columns aligned with the header rows.
                        if (i < responses.Count)
                        {
                            CreateResponseColumn(responses[i], ref row);
                            // Only Pricing and Combined reports fill the middle column with a
                            // price; other types get a blank cell.
                            if (evaType == EvaluationReportType.Pricing || evaType == EvaluationReportType.Combined)
                            {
                                CreatePricingColumn(responses[i], upl, bAcceptedOption, ref row);
                            }
                            else
                            {
                                cell = new TableCell();
                                cell.Text = "&nbsp;";
                                row.Cells.Add(cell);
                            }
                            cell = new TableCell();
                            cell.Text = "&nbsp;";
                            cell.CssClass = "elreNo_DetailHeadingSmall";
                            cell.Width = Unit.Pixel(2);
                            row.Cells.Add(cell);
                        }
                        else
                        {
                            CreateSpacingForEmptyHeadings(ref row);
                        }
                    }
                    tbDetail.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// Adds the price cell for one response. When the heading does not require a price the cell
        /// shows a dash; otherwise it holds a preview icon and the extended price, and its CSS
        /// class marks the cheapest response and whether an evaluation factor other than 1 applies.
        /// </summary>
        private void CreatePricingColumn(Response r, UnitProjectLink upl, bool bAcceptedOption, ref TableRow trPricing)
        {
            string url = string.Format("./App_Themes/{0}/img/icons/treeicons/", Page.Theme);
            Heading h = new Heading(r.HeadingID,UserID);
            
            if (h.VendorPriceReq)
            {
                Project project = new Project(h.ProjectID, UserID);
                decimal priceEvaluationFactor = 1;
                
                TableCell cell = new TableCell();      
                // The imgPricingPreview prefix routes the tooltip callback to UpdateToolTip, with
                // the response ID registered as its value.
                var imgID = string.Format("imgPricingPreview{0}_{1}_{2}",h.ID,r.ID,r.VendorID);
                cell.Text += string.Format("<a href='javascript:void(0);'><img id='{1}' src='{0}Preview24.gif' class='elreNo_HelpGif' /></a>", url, imgID);
                // The factor is applied only when the global PriceEvaluationFactor setting is on
                // and the report includes factors; otherwise it stays 1.
                if (Globals.PriceEvaluationFactor && Convert.ToBoolean(hdEFAincluded.Value))
                {
                    priceEvaluationFactor = r.EvaluateFactor;
                }

                decimal score = 0;
                // Because && binds tighter than ||, a response is priced when it is accepted, or
                // when the vendor has no accepted response and this one is marked Include; in both
                // cases the heading's Exclude must be 0 or equal this vendor's UnitID. Any other
                // response shows 0 in the currency format.
                if (r.Accept > 0 && (h.Exclude == 0 || h.Exclude == upl.UnitID) ||
                    (!bAcceptedOption && r.Include && (h.Exclude == 0 || h.Exclude == upl.UnitID)))
                {
                    // Example: price 12.50, 4 units and factor 1.1 give 55.00 after rounding to
                    // two decimals.
                    score = Math.Round(r.Price * r.Units * priceEvaluationFactor, 2);
                }
                cell.Text += score.ToString( project.CurrencyFormat);
                cell.HorizontalAlign = HorizontalAlign.Right;            

                // The type name is fully qualified because inside a Page the bare name Response
                // binds to the HttpResponse property. The class is EFCheapest when the response is
                // cheapest and has a factor other than 1 under EFA, Cheapest when only cheapest,
                // EF when only the factor applies, and none otherwise.
                if (BeldeRen.Response.isCheapest(r, Convert.ToBoolean(hdEFAincluded.Value), Convert.ToBoolean(hdOnlyShortlisted.Value)))
                {
                    if (Convert.ToBoolean(hdEFAincluded.Value) && r.EvaluateFactor != 1)
                    {
                        cell.CssClass = "elreNo_EFCheapest";
                    }
                    else
                    {
                        cell.CssClass = "elreNo_Cheapest";
                    }
                }
                else if (Convert.ToBoolean(hdEFAincluded.Value) && r.EvaluateFactor != 1)
                {
                    cell.CssClass = "elreNo_EF";
                }

                RadToolTipManager2.TargetControls.Add(imgID, r.ID.ToString(), true);
                cell.HorizontalAlign = HorizontalAlign.Right;
                trPricing.Cells.Add(cell);
            }
            else
            {
                TableCell cell = new TableCell();
                cell.VerticalAlign = VerticalAlign.Top;
                cell.Text = "-";
                trPricing.Cells.Add(cell);
            }
        }

        /// <summary>
        /// Builds the response cell: the translated name, prefixed with * when accepted, editor
        /// icons from GenerateDocument, a preview icon, the response text and attachment links,
        /// then weighted technical and commercial score lines when the heading has a positive
        /// maximum score of that kind.
        /// </summary>
        private void CreateResponseColumn(Response r, ref TableRow trResponse)
        {
            Heading h = new Heading(r.HeadingID, UserID);
            StringBuilder strBuilder = new StringBuilder();
            var url = string.Format("./App_Themes/{0}/img/icons/treeicons/", Page.Theme);

            TableCell cell = new TableCell();
            cell.Width = Unit.Pixel(450);
            cell.VerticalAlign = VerticalAlign.Top;
            // Convert.ToBoolean on the numeric Accept treats any non-zero value as accepted; the
            // award handler stores a user ID there.
            cell.CssClass = Convert.ToBoolean(r.Accept) ? "elreNo_Accepted" : "elreNo_UnAccepted";

            if (Convert.ToBoolean(r.Accept))
            {
                strBuilder.AppendFormat("* {0}", HttpUtility.HtmlEncode(r.TranslatedName));
            }
            else
            {
                strBuilder.AppendFormat("{0}", HttpUtility.HtmlEncode(r.TranslatedName));
            }

            // The generator is created for this response's vendor and given ClientID
            // EvaluationReport before it renders the heading editor icons.
            GenerateDocument generateDocument = new GenerateDocument(UserID, r.VendorID);
            generateDocument.GenerateOptions.ClientID = "EvaluationReport";

            strBuilder.Append(generateDocument.GenerateHeadingEditorIcons(h.ProjectID, h.ID, r.VendorID));
            // The imgResponsePreview prefix makes the tooltip callback show the full response text
            // and attachments.
            var imgID = string.Format("imgResponsePreview{0}_{1}_{2}",h.ID, r.ID,r.VendorID);
            strBuilder.AppendFormat("<a href='javascript:void(0);'><img id='{1}' src='{0}Preview24.gif' class='elreNo_HelpGif' /></a>", url, imgID);

            RadToolTipManager2.TargetControls.Add(imgID, r.ID.ToString(), true);

            strBuilder.Append("<div class='elreNo_Response'>");
            // Responses whose ComplianceID equals Compliance.NA have their text wrapped in an
            // InfoText div; other text goes directly inside the Response div.
            if (r.ComplianceID == (int)Compliance.NA)
            {
                strBuilder.AppendFormat("<div class='elreNo_InfoText'>{0}</div>", r.Text);
            }
            else
            {
                strBuilder.AppendFormat("{0}", r.Text);
            }
            if (r.ResponseAttachments.Count > 0)
            {
                foreach (Attachment attachment in r.ResponseAttachments)
                {
                    // Each attachment becomes a link under the resolved ~/controls path, with the
                    // URL attribute-encoded and the name HTML-encoded, opening in a new window.
                    strBuilder.AppendFormat("<br /><A href='{0}/{1}' target=\"_blank\">{2}</A>\n",Page.ResolveUrl("~/controls"), HttpUtility.HtmlAttributeEncode(attachment.Url), HttpUtility.HtmlEncode(attachment.Name.ToString()));
                }
            }
            strBuilder.Append("</div>");
            //scores here
            if (Heading.GetMaxTScore(h.ID) > 0)
            {
                // A zero weighted technical score shows the NoTechnicalScore text instead of the
                // formatted average, maximum and weighted values.
                strBuilder.Append("<span class='elreNo_InfoText'>");
                if (r.WTScore > 0)
                {
                    strBuilder.AppendFormat(this.GetLocalResourceObject("WeightedTechnicalScore").ToString(),r.AvgTScore, h.TechnicalMaxScore, r.WTScore);
                }
                else
                {
                    strBuilder.Append(GetStringFromResource("NoTechnicalScore"));
                }
                strBuilder.Append("</span>");
                // The score icon calls the client function onHeadingScoreClientClicking with the
                // response ID.
                strBuilder.AppendFormat("<a href='javascript:void(0);' onclick='onHeadingScoreClientClicking({0});'><img src='{2}Score24.gif' alt='{1}' class='elreNo_HelpGif' /></a>", r.ID, "View score details", url);
            }
            if (Heading.GetMaxCScore(h.ID) > 0)
            {
                // A line break separates the two score lines only when both are shown.
                if (Heading.GetMaxTScore(h.ID) > 0)
                {
                    strBuilder.Append("<br />");
                }
                strBuilder.Append("<span class='elreNo_InfoText'>");
                if (r.WCScore > 0)
                {
                    // The commercial line uses the average score, the heading's Points as the
                    // maximum and the weighted commercial score.
                    strBuilder.AppendFormat(this.GetLocalResourceObject("WeightedCommercialScore").ToString(), r.AvgScore, h.Points, r.WCScore);
                }
                else
                {
                    strBuilder.Append(GetStringFromResource("NoCommercialScore"));
                }
                strBuilder.Append("</span>");
                strBuilder.AppendFormat("<a href='javascript:void(0);' onclick='onHeadingScoreClientClicking({0});'><img src='{2}Score24.gif' alt='{1}' class='elreNo_HelpGif' /></a>", r.ID, "View score details", url);
            }
            cell.Text += strBuilder.ToString();
           
            trResponse.Cells.Add(cell);
        }

        /// <summary>
        /// Writes three blank cells so a vendor without a response in this row still fills its
        /// three columns; the last one uses the same spacer style as in other rows.
        /// </summary>
        private void CreateSpacingForEmptyHeadings(ref TableRow trResponse)
        {
            TableCell cell = new TableCell();

            cell = new TableCell();
            cell.Text = "&nbsp;";
            trResponse.Cells.Add(cell);

            cell = new TableCell();
            cell.Text = "&nbsp;";
            trResponse.Cells.Add(cell);

            cell = new TableCell();
            cell.Text = "&nbsp;";
            cell.CssClass = "elreNo_DetailHeadingSmall";
            cell.Width = Unit.Pixel(2);
            trResponse.Cells.Add(cell);
        }

        /// <summary>
        /// Vendor header row: two blank leading cells, then each vendor's encoded name and
        /// submission status spanning that vendor's three columns. The parameter shadows the field
        /// of the same name.
        /// </summary>
        private void CreateVendorColumn(UnitProjectLinkList UPRL)
        {
            TableRow row = new TableRow();
            row.CssClass = "elreNo_DetailHeading";
            TableCell cell = new TableCell();
            cell.Text = "&nbsp;";
            row.Cells.Add(cell);
            cell = new TableCell();
            cell.Text = "&nbsp;";
            row.Cells.Add(cell);
            foreach (UnitProjectLink upl in UPRL)
            {
                cell = new TableCell();
                cell.Text = string.Format("{0} ({1})", HttpUtility.HtmlEncode(upl.BusinessName), GetSubmissionString(upl));
                cell.ColumnSpan = 3;
                row.Cells.Add(cell);
            }
            // Table width grows with the vendor count at 300 px per vendor plus 200, so three
            // vendors give 1100 px.
            tbDetail.Width = Unit.Pixel((UPRL.Count * 300) + 200);
            tbDetail.Rows.Add(row);
        }

        /// <summary>
        /// Maps a vendor's submission status to a localized label; a status outside the listed
        /// cases yields an empty string. A vendor flagged isInspect gets the third-party label
        /// alone when its status is NoSubmission, or the third-party suffix appended otherwise.
        /// </summary>
        public string GetSubmissionString(UnitProjectLink UPL)
        {
            string str = "";
            switch (UPL.SubmissionStatus)
            {
                case BidSubmissionStatus.NoSubmission:
                    str = GetLocalResourceObject("LabelNoSubmission").ToString();
                    break;
                case BidSubmissionStatus.Submitted:
                    str = GetLocalResourceObject("LabelBidSubmitted").ToString();
                    break;
                case BidSubmissionStatus.NoSubmitted:
                    str = GetLocalResourceObject("LabemNoBidSubmitted").ToString();
                    break;
                case BidSubmissionStatus.Shortlisted:
                    str = GetLocalResourceObject("LabelShortlistedVendor").ToString();
                    break;
                case BidSubmissionStatus.Unsuccessful:
                    str = GetLocalResourceObject("LabelUnsuccessfulBidder").ToString();
                    break;
                case BidSubmissionStatus.Awarded:
                    str = GetLocalResourceObject("LabelAwardedVendor").ToString();
                    break;
            }
            if (UPL.isInspect && UPL.SubmissionStatus==BidSubmissionStatus.NoSubmission)
            {
                str = GetLocalResourceObject("LabelThirdParty").ToString();
            }
            else if (UPL.isInspect)
            {
                str = str + GetLocalResourceObject("LabelAndThirdParty").ToString();
            }

            return str;
        }

        /// <summary>
        /// Tooltip callback: the target control ID prefix, set when the icon was created, picks
        /// what to render, and args.Value carries the response or heading ID registered with it.
        /// Each branch adds its content to the callback's update panel.
        /// </summary>
        protected void OnAjaxUpdateToolTip(object sender, Telerik.Web.UI.ToolTipUpdateEventArgs args)
        {
            if (args.TargetControlID.IndexOf("imgPricingPreview") > -1)
            {
                UpdateToolTip(args.Value, args.UpdatePanel);
            }
            else if (args.TargetControlID.IndexOf("imgResponsePreview") > -1)
            {
                Response responsePreview = new Response(Convert.ToInt32(args.Value),UserID);
                Label label = new Label();
                // A new GUID gives the label an ID that will not clash within the update panel.
                label.ID = Guid.NewGuid().ToString();
                label.Text = string.Format("{0}{1}",responsePreview.Text,responsePreview.GetResponseAttachments());
                args.UpdatePanel.ContentTemplateContainer.Controls.Add(label);
            }
            else if (args.TargetControlID.IndexOf("imgheadingPreview") > -1)
            {
                Heading headingPreview = new Heading(Convert.ToInt32(args.Value),UserID);
                Label label = new Label();
                label.ID = Guid.NewGuid().ToString();
                label.Text = headingPreview.GetRequirementText(UserID);
                args.UpdatePanel.ContentTemplateContainer.Controls.Add(label);
            }
        }

        /// <summary>
        /// Renders the pricing detail for one response as a header row (Item, Price, Unit, Include,
        /// optional EF, ExtPrice) and one data row. The extended price follows the
        /// accept/include/exclude rule of CreatePricingColumn, except that Exclude is compared with
        /// the response's VendorID and the total is not rounded before formatting.
        /// </summary>
        private void UpdateToolTip(string elementID, UpdatePanel panel)
        {
            Table htmlTable = new Table();
            htmlTable.Width = Unit.Percentage(100);
            htmlTable.CssClass = "elreNo_PropertyReport";

            Response response = new Response(Convert.ToInt32(elementID), "");
            Heading heading = new Heading(response.HeadingID, UserID);
            bool bForeignCurrencyMode = Project.GetIsForeignCurrencySupported(heading.ProjectID);
            Project project = new Project(heading.ProjectID, "");
           
            //Do we have any accepted responses for the heading selected, used to ensure vendors see accepted response message
            Responses responsesForHeading = new Responses(heading.ProjectID, heading.ID, response.VendorID, true, UserID);
            bool bAcceptedOption = false;
            for (int iCount = 0; iCount < responsesForHeading.Count; iCount++)
            {
                if (responsesForHeading[iCount].Accept > 0)
                {
                    bAcceptedOption = true;
                    break;
                }
            }
            

            TableRow row = new TableRow();
            TableCell cell = new TableCell();
            // The span of the top spacer row depends on whether the EF column is present.
            if (Globals.PriceEvaluationFactor)
            {
                cell.ColumnSpan = 6;
            }
            else
            {
                cell.ColumnSpan = 5;
            }
            cell.Text = "&nbsp;";
            row.Cells.Add(cell);
            htmlTable.Rows.Add(row);

            row = new TableRow();
            row.CssClass = "elreNo_DetailHeading";
            cell = new TableCell();
            cell.Text = "&nbsp;";
            cell.HorizontalAlign = HorizontalAlign.Center;
            row.Cells.Add(cell);
            cell = new TableCell();
            cell.Text = GetStringFromResource("Item");
            row.Cells.Add(cell);
            cell = new TableCell();
            cell.Text = GetStringFromResource("Price");
            cell.HorizontalAlign = HorizontalAlign.Center;
            row.Cells.Add(cell);
            cell = new TableCell();
            cell.HorizontalAlign = HorizontalAlign.Center;
            cell.Text = GetStringFromResource("Unit");
            row.Cells.Add(cell);
            cell = new TableCell();
            cell.HorizontalAlign = HorizontalAlign.Center;
            cell.Text = GetStringFromResource("Include");
            row.Cells.Add(cell);
            if (Globals.PriceEvaluationFactor)
            {
                cell = new TableCell();
                cell.Text = GetStringFromResource("EF");
                cell.HorizontalAlign = HorizontalAlign.Center;
                row.Cells.Add(cell);
            }
            cell = new TableCell();
            cell.HorizontalAlign = HorizontalAlign.Center;
            cell.Text = GetStringFromResource("ExtPrice");
            row.Cells.Add(cell);
            htmlTable.Rows.Add(row);

            row = new TableRow();
            row.CssClass = Convert.ToBoolean(response.Accept) ? "elreNo_Accepted" : "";
            cell = new TableCell();
            cell.Text = "&nbsp;";
            cell.HorizontalAlign = HorizontalAlign.Right;
            row.Cells.Add(cell);
            cell = new TableCell();
            if (Convert.ToBoolean(response.Accept))
            {
                cell.Text = "* " + HttpUtility.HtmlEncode(response.TranslatedName);
            }
            else
            {
                cell.Text = HttpUtility.HtmlEncode(response.TranslatedName);
            }
            row.Cells.Add(cell);
            cell = new TableCell();

            // Converted amounts are shown unless the project lacks foreign currency support, or
            // the user is a vendor and the global ShowVendorPricingConversion setting is off.
            bool bEnableCodeCurrencyDisplay = true;
            if (bForeignCurrencyMode == false || (BeldeRen.User.isVendorUser(UserID) && Globals.ShowVendorPricingConversion == false))
            {
                bEnableCodeCurrencyDisplay = false;
            }


            // In foreign-currency projects the price cell may show component parts: the local
            // component in the project format and the foreign component in the response's own
            // currency format, joined by " + " only when both are non-empty.
            if (Project.GetIsForeignCurrencySupported(project.ID))
            {
                string strLocalCommentComponent = string.Empty;
                if (response.LocalCostComponent > 0)
                {
                    strLocalCommentComponent = response.LocalCostComponent.ToString(project.CurrencyFormat);
                }

                //Response foreign currency component
                string strForeignCurrencyComponent = string.Empty;
                if (response.ForeignCurrencyComponent > 0)
                {
                    strForeignCurrencyComponent = response.ForeignCurrencyComponent.ToString(response.CurrencyFormat);
                }

                //Plus sign placed between two cost components
                string plusSign = string.Empty;
                if (strLocalCommentComponent.Length > 0 && strForeignCurrencyComponent.Length > 0)
                {
                    plusSign = " + ";
                }

                // Same currency as the project shows the price alone. Otherwise, with conversion
                // display on, the price is followed by the components in parentheses on a new
                // line, which appear only if a foreign component exists; with it off only the
                // components are shown, so a response with neither leaves the cell empty.
                if (response.CurrencyID == project.CurrencyID)
                {
                    //only one currency
                    cell.Text = response.Price.ToString(project.CurrencyFormat);
                }
                else
                {
                    if (bEnableCodeCurrencyDisplay)
                    {
                        //Convert foreign currency to project currency
                        string convertedCurrencyComponents = string.Empty;
                        if (strForeignCurrencyComponent.Length > 0 || strLocalCommentComponent.Length > 0)
                        {
                            if (strForeignCurrencyComponent.Length > 0)
                            {
                                convertedCurrencyComponents = string.Format("<br>({0}{2}{1} )", strForeignCurrencyComponent, strLocalCommentComponent, plusSign);
                            }
                        }
                        cell.Text = response.Price.ToString(project.CurrencyFormat) + convertedCurrencyComponents;
                    }
                    else
                    {
                        cell.Text = string.Format("{0}{2}{1}", strForeignCurrencyComponent, strLocalCommentComponent, plusSign);
                    }
                }
            }
            else
            {
                cell.Text = response.Price.ToString(project.CurrencyFormat);
            }
            cell.HorizontalAlign = HorizontalAlign.Right;
            row.Cells.Add(cell);
            cell = new TableCell();
            cell.HorizontalAlign = HorizontalAlign.Right;
            cell.Text = response.Units.ToString() + " " + GetStringFromResource("units");
            row.Cells.Add(cell);
            cell = new TableCell();
            cell.HorizontalAlign = HorizontalAlign.Left;

            RadioButton rdInclude = new RadioButton();
            CheckBox cbInclude = new CheckBox();
            Label lblExcluded = new Label();
            lblExcluded.Text = GetStringFromResource("Excluded");
            lblExcluded.CssClass = "elreNo_InfoText";
            lblExcluded.Visible = false;
            
            bool bInclude = false;
            // More than one response from this vendor under the heading shows a radio button
            // grouped by heading ID, otherwise a checkbox; both are disabled, so the tooltip only
            // displays the include state.
            if (responsesForHeading.Count > 1)
            {
                rdInclude.GroupName = heading.ID.ToString();
                rdInclude.Text = GetStringFromResource("Include");
                rdInclude.Enabled = false;
                cell.Controls.Add(rdInclude);
                cell.Controls.Add(lblExcluded);
            }
            else
            {
                cbInclude.Text = GetStringFromResource("Include");
                cbInclude.Enabled = false;
                cell.Controls.Add(cbInclude);
                cell.Controls.Add(lblExcluded);
            }

            // An Exclude value of 1, or any value above 1 that is not this response's vendor ID,
            // hides the include control and shows the Excluded label; 0 leaves the control
            // visible.
            int iExclude = Heading.GetExclude(heading.ID);
            if ((iExclude == 1) || (iExclude > 1 && iExclude != response.VendorID))
            {
                cbInclude.Visible = false;
                rdInclude.Visible = false;
                lblExcluded.Visible = true;
            }
            row.Cells.Add(cell);

            decimal priceEvaluationFactor = 1;
            // Here the factor is applied whenever the global setting is on, regardless of the
            // EFAincluded flag, and is shown rounded to two places.
            if (Globals.PriceEvaluationFactor)
            {
                cell = new TableCell();
                cell.Text = Math.Round(response.EvaluateFactor, 2).ToString();
                priceEvaluationFactor = response.EvaluateFactor;
                row.Cells.Add(cell);
            }

            cell = new TableCell();
            cell.HorizontalAlign = HorizontalAlign.Right;
            // Counted amounts are price × units × factor; for a foreign-currency response each
            // component is scaled the same way, so a local component of 20 with 3 units and factor
            // 1 shows 60 in the project format.
            if (response.Accept > 0 && (heading.Exclude == 0 || heading.Exclude == response.VendorID) ||
                (bAcceptedOption == false && response.Include && (heading.Exclude == 0 || heading.Exclude == response.VendorID)))
            {

                decimal decTotal = response.Price * response.Units * priceEvaluationFactor;
                if (Project.GetIsForeignCurrencySupported(project.ID))
                {
                    if (response.CurrencyID == project.CurrencyID)
                    {
                        //single currency
                        cell.Text = decTotal.ToString(project.CurrencyFormat);
                    }
                    else
                    {
                        string strLocalCommentComponent = string.Empty;
                        if (response.LocalCostComponent > 0)
                        {
                            decimal localCostComponent = response.LocalCostComponent * response.Units * priceEvaluationFactor;
                            strLocalCommentComponent = localCostComponent.ToString(project.CurrencyFormat);
                        }

                        //Response foreign currency component
                        string strForeignCurrencyComponent = string.Empty;
                        if (response.ForeignCurrencyComponent > 0)
                        {
                            decimal foreignCurrencyComponent = response.ForeignCurrencyComponent * response.Units * priceEvaluationFactor;
                            strForeignCurrencyComponent = foreignCurrencyComponent.ToString(response.CurrencyFormat);
                        }

                        //Plus sign placed between two cost components
                        string plusSign = string.Empty;
                        if (strLocalCommentComponent.Length > 0 && strForeignCurrencyComponent.Length > 0)
                        {
                            plusSign = " + ";
                        }

                        if (bEnableCodeCurrencyDisplay)
                        {
                            //Convert foreign currency to project currency
                            string convertedCurrencyComponents = string.Empty;
                            if (strForeignCurrencyComponent.Length > 0 || strLocalCommentComponent.Length > 0)
                            {
                                if (strForeignCurrencyComponent.Length > 0)
                                {
                                    convertedCurrencyComponents = string.Format("<br>({0}{2}{1})", strForeignCurrencyComponent, strLocalCommentComponent, plusSign);
                                }
                            }
                            cell.Text = decTotal.ToString(project.CurrencyFormat) + convertedCurrencyComponents;
                        }
                        else
                        {
                            cell.Text = string.Format("{0}{2}{1}", strForeignCurrencyComponent, strLocalCommentComponent, plusSign);
                        }
                    }
                }
                else
                {
                    cell.Text = decTotal.ToString(project.CurrencyFormat);
                }
                bInclude = true;
            }
            else
            {
                // A response not counted shows the project currency symbol followed by 0.00; the
                // checkbox and radio button are then checked only when the amount was counted.
                cell.Text = Currency.GetSymbol(project.CurrencyID) + "0.00";
                bInclude = false;
            }
            cbInclude.Checked = bInclude;
            rdInclude.Checked = bInclude;
            row.Cells.Add(cell);

            htmlTable.Rows.Add(row);

            panel.ContentTemplateContainer.Controls.Add(htmlTable);
        }

        /// <summary>
        /// For every heading that requires pricing, finds the cheapest response under the shortlist
        /// and EFA flags, skips headings without one, and sets the heading's Exclude to the winning
        /// vendor ID and the response's Accept to the current user ID. No explicit save call
        /// follows these assignments.
        /// </summary>
        protected void btnAwardCheapest_Click(object sender, EventArgs e)
        {
            // The session SelectedVendor value goes through Convert.ToInt32, which gives 0 when
            // the entry is missing.
            DocumentEx oDocument = new DocumentEx(Convert.ToInt32(hdDocumentID.Value), UserID, Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(Session["SelectedVendor"]));
            foreach (Heading oHeading in oDocument.AllSubHeadingsWithPricingRequired)
            { 
                Response oCheapest = Responses.CheapestResponse(oHeading, Convert.ToBoolean(hdOnlyShortlisted.Value), Convert.ToBoolean(hdEFAincluded.Value));
                if (oCheapest == null) continue;
                oHeading.Exclude = oCheapest.VendorID;
                oCheapest.Accept = UserID;
            }
            // Redirecting to the same URL issues a fresh GET, so Page_Load rebuilds the grid from
            // the query string.
            Response.Redirect(Request.RawUrl);
        }
    }
}
