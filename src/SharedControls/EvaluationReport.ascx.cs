/*
 * Builds a tender evaluation report for a project: a vendor-by-document table for the main
 * project, one such table per linked sub-tender, and total rows that add the main project's and
 * sub-tenders' pricing per vendor. Initialize sets labels, help and the shortlist and
 * evaluation-factor options, writes the project ID and report type into hidden fields, then calls
 * CreateVendorDocumentTable and BindSubTenderPricing, which read those fields back. The UPRL field
 * carries the current vendor list between methods and is refilled by BindVendorList according to
 * the shortlist checkbox. Both checkbox handlers rebuild the report by calling Initialize again
 * from the hidden fields.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using BeldeRen;
using BeldeRen.Utils;
using System.Web.Services;


namespace SharedControls
{
    public partial class EvaluationReport : BaseUserControl
    {
        /// <summary>
        /// Current vendor list of the main project, replaced as a side effect of each
        /// BindVendorList call and used as the column set of every table, one column per entry.
        /// </summary>
        protected UnitProjectLinkList UPRL;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Can be run again on postback because each table it fills is cleared before being
        /// refilled and the repeater is rebound.
        /// </summary>
        public void Initialize(Int32 iProjectID, EvaluationReportType eEvaluationReportType)
        {
            Project oProject = new Project(iProjectID, UserID);

            string helpControlPage = string.Empty;
            // Maps the report type to one key that names both the help page and the resource
            // string inserted into the heading labels.
            switch (eEvaluationReportType)
            {
                case EvaluationReportType.PricingComparisonReport:
                    helpControlPage = "PricingComparisonReport";
                    break;
                case EvaluationReportType.TechnicalResponse:
                    helpControlPage = "TechnicalResponse";
                    break;
                case EvaluationReportType.CombinedTechnical:
                    helpControlPage = "CombinedTechnical";
                    break;
                case EvaluationReportType.NonComplianceDetails:
                    helpControlPage = "NonComplianceDetails";
                    break;
            }
            HelpControl1.Initialize(false, helpControlPage);

            // A parent ID of 0 marks the project as a main tender, so only then is the MainTender
            // heading shown.
            if (Project.GetParentID(iProjectID) == 0)
            {
                Label2.Text = string.Format(base.GetStringFromResource("MainTender"), base.GetStringFromResource(helpControlPage));
                Label2.Visible = true;
            }
            else
            {
                Label2.Visible = false;
            }

            Label1.Text = string.Format(base.GetStringFromResource("SubTender"), base.GetStringFromResource(helpControlPage));


            // Beyond ApprovedAndNotified in the enum's order the shortlist option is hidden; UPRL
            // may stay null on this branch, which CreateVendorDocumentTable handles by binding the
            // list itself.
            if (oProject.ApprovalStatus > ApprovalStatusType.ApprovedAndNotified)
            {
                ckOnlySHortlist.Visible = false;
                PanelNoShortlisted.Visible = false;
            }
            else
            {
                ckOnlySHortlist.Visible = true;

                // The session value stores the inverse of the checkbox: on first visit it is set
                // to true, so the box starts unchecked, and ckOnlySHortlist_CheckedChanged writes
                // the inverse back.
                if (Session["ShowShortlistedVendors"] == null)
                {
                    Session["ShowShortlistedVendors"] = true;
                }

                ckOnlySHortlist.Checked = !Convert.ToBoolean(Session["ShowShortlistedVendors"]);
                

                // The vendor list is loaded only after the checkbox state is restored, because
                // BindVendorList filters by ckOnlySHortlist.Checked.
                if (UPRL == null)
                {
                    UPRL = BindVendorList(iProjectID);
                }
                // The empty-list notice appears only when the checkbox is ticked and the filtered
                // list has no vendors.
                if (ckOnlySHortlist.Checked == true && UPRL.Count == 0)
                {
                    PanelNoShortlisted.Visible = true;
                }
                else
                {
                    PanelNoShortlisted.Visible = false;
                }
            }

            // Label1 is hidden here and turned back on by rptSubTender_ItemDataBound, which runs
            // during BindSubTenderPricing below, so it shows only when at least one sub-tender row
            // is rendered with vendors.
            Label1.Visible = false;
            // Technical and non-compliance reports show no prices, so the evaluation-factor option
            // is hidden for them; other types follow the global PriceEvaluationFactor setting.
            if (eEvaluationReportType == EvaluationReportType.TechnicalResponse || eEvaluationReportType == EvaluationReportType.NonComplianceDetails)
            {
                PanelEFCheck.Visible = false;
            }
            else
            {
                PanelEFCheck.Visible = Globals.PriceEvaluationFactor;
            }

            // These hidden fields must be set before the two calls below, which read the report
            // type from hdEvaluationReportType and may rebind vendors from hdProjectID; they also
            // let the checkbox handlers rerun Initialize on postback.
            hdProjectID.Value = iProjectID.ToString();
            hdEvaluationReportType.Value = ((int)eEvaluationReportType).ToString();
            this.CreateVendorDocumentTable(iProjectID, TableMain);
            this.BindSubTenderPricing(iProjectID);
        }


        /// <summary>
        /// Lists the sub-tenders linked to the project and, for pricing report types, adds three
        /// total rows per vendor across the main project and every sub-tender; with no linked
        /// sub-tenders the panel is hidden and tbGrandTotal stays empty.
        /// </summary>
        protected void BindSubTenderPricing(Int32 iProjectID)
        {
            tbGrandTotal.Rows.Clear();

            PanelSubPricingComparison.Visible = true;
            Projects oProjects = new Projects(UserID);
            oProjects.LoadLinkedSubmittedTendersWithAccess(iProjectID);

            if (oProjects.Count > 0)
            {
                PanelSubPricingComparison.Visible = true;

                // Binding the repeater raises rptSubTender_ItemDataBound for each sub-tender,
                // which builds that sub-tender's own vendor-by-document table.
                rptSubTender.DataSource = oProjects;
                rptSubTender.DataBind();

                if (Convert.ToInt32(hdEvaluationReportType.Value) != (Int32)EvaluationReportType.TechnicalResponse && Convert.ToInt32(hdEvaluationReportType.Value) != (Int32)EvaluationReportType.NonComplianceDetails)
                {
                    TableRow row = null;

                    TableCell tc = null;
                    row = new TableRow();
                    row.CssClass = "elreNo_DetailHeading";


                    tc = new TableCell();
                    tc.Text = GetStringFromResource("GrandTotal");
                    tc.Width = Unit.Pixel(350);
                    tc.HorizontalAlign = HorizontalAlign.Left;
                    row.Cells.Add(tc);


                    Project oProject = new Project(iProjectID, UserID);

                    // Refreshing UPRL gives one cell per vendor after the GrandTotal caption cell.
                    UPRL = BindVendorList(iProjectID);
                    foreach (UnitProjectLink oLink in UPRL)
                    {
                        tc = new TableCell();
                        Int32 iUnitID = oLink.UnitID;
                        Int32 iCurrencyID = oProject.CurrencyID;

                        // Each vendor's grand total starts with the main project's
                        // GetPricingEFATotal in the main project's currency, passing the ckShowEF
                        // state, and adds each sub-tender's; e.g. 100 for the main project plus
                        // sub-tenders at 40 and 60 gives 200.
                        decimal dPricingEFATotal = Project.GetPricingEFATotal(iProjectID, iUnitID, true, iCurrencyID, UserID, ckShowEF.Checked);

                        foreach (Project project in oProjects)
                        {
                            dPricingEFATotal += Project.GetPricingEFATotal(project.ID, iUnitID, true, iCurrencyID, UserID, ckShowEF.Checked);
                        }

                        // When the stored currency ID matches, the project's own CurrencyFormat is
                        // used; otherwise a pattern is built from the currency symbol, e.g. with
                        // symbol $ it renders 1234.5 as "$ 1,234.50", -3 as "$-3.00" and 0 as "$
                        // 0.00".
                        if (Project.GetCurrencyID(iProjectID) == iCurrencyID)
                        {
                            tc.Text = dPricingEFATotal.ToString(oProject.CurrencyFormat);
                        }
                        else
                        {
                            tc.Text = dPricingEFATotal.ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(iCurrencyID)));
                        }
                        tc.Width = Unit.Pixel(200);
                        tc.HorizontalAlign = HorizontalAlign.Right;

                        row.Cells.Add(tc);
                    }

                    tbGrandTotal.Rows.Add(row);

                    row = new TableRow();
                    row.CssClass = "elreNo_DetailHeading";

                    tc = new TableCell();
                    tc.Text = GetStringFromResource("ExternalTotal");
                    tc.Width = Unit.Pixel(350);
                    tc.HorizontalAlign = HorizontalAlign.Left;
                    row.Cells.Add(tc);

                    UPRL = BindVendorList(iProjectID);
                    foreach (UnitProjectLink oLink in UPRL)
                    {
                        tc = new TableCell();
                        Int32 iUnitID = oLink.UnitID;
                        Int32 iCurrencyID = oProject.CurrencyID;

                        // The external row sums GetPricingExtraTotal for the main project and each
                        // sub-tender; this call takes no currency or evaluation-factor argument.
                        decimal dPricingExtraTotal = Project.GetPricingExtraTotal(iProjectID, iUnitID, UserID);

                        foreach (Project project in oProjects)
                        {
                            dPricingExtraTotal += Project.GetPricingExtraTotal(project.ID, iUnitID, UserID);
                        }

                        if (Project.GetCurrencyID(iProjectID) == iCurrencyID)
                        {
                            tc.Text = dPricingExtraTotal.ToString(oProject.CurrencyFormat);
                        }
                        else
                        {
                            tc.Text = dPricingExtraTotal.ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(iCurrencyID)));
                        }
                        tc.Width = Unit.Pixel(200);
                        tc.HorizontalAlign = HorizontalAlign.Right;

                        row.Cells.Add(tc);
                    }

                    tbGrandTotal.Rows.Add(row);

                    row = new TableRow();
                    row.CssClass = "elreNo_DetailHeading";

                    tc = new TableCell();
                    tc.Text = GetStringFromResource("CompleteProjectCost");
                    tc.Width = Unit.Pixel(350);
                    tc.HorizontalAlign = HorizontalAlign.Left;
                    row.Cells.Add(tc);

                    UPRL = BindVendorList(iProjectID);
                    foreach (UnitProjectLink oLink in UPRL)
                    {
                        tc = new TableCell();
                        Int32 iUnitID = oLink.UnitID;
                        Int32 iCurrencyID = oProject.CurrencyID;

                        // Complete project cost adds the external total and the pricing total for
                        // each project, so each cell repeats the sum of the two calls made for the
                        // rows above it in the same column.
                        decimal dPricingGrandTotal = Project.GetPricingExtraTotal(iProjectID, iUnitID, UserID) + Project.GetPricingEFATotal(iProjectID, iUnitID, true, iCurrencyID, UserID, ckShowEF.Checked);
                        foreach (Project project in oProjects)
                        {
                            dPricingGrandTotal += Project.GetPricingExtraTotal(project.ID, iUnitID, UserID) + Project.GetPricingEFATotal(project.ID, iUnitID, true, iCurrencyID, UserID, ckShowEF.Checked);
                        }

                        if (Project.GetCurrencyID(iProjectID) == iCurrencyID)
                        {
                            tc.Text = dPricingGrandTotal.ToString(oProject.CurrencyFormat);
                        }
                        else
                        {
                            tc.Text = dPricingGrandTotal.ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(iCurrencyID)));
                        }
                        tc.Width = Unit.Pixel(200);
                        tc.HorizontalAlign = HorizontalAlign.Right;

                        row.Cells.Add(tc);
                    }

                    tbGrandTotal.Rows.Add(row);
                }
            }
            else
            {
                PanelSubPricingComparison.Visible = false;
            }
        }


        protected void rptSubTender_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {

            // Only data rows are handled; header, footer and separator items pass through
            // untouched.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                // Columns come from the main project's vendors in hdProjectID, not the
                // sub-tender's, so every sub-tender table uses the same vendor columns as the main
                // table; the item is hidden when that list is empty.
                UPRL = BindVendorList(Convert.ToInt32(hdProjectID.Value));
                if (UPRL.Count > 0)
                {
                    e.Item.Visible = true;
                    Project oProject = (Project)e.Item.DataItem;
                    Table tb = (Table)e.Item.FindControl("tbSubtender");
                    // The sub-tender's own documents and prices fill the item's table.
                    this.CreateVendorDocumentTable(oProject.ID, tb);
                    Label lb = (Label)e.Item.FindControl("lblSubTenderName1");
                    Label1.Visible = true;
                    lb.Text = oProject.Name;
                }
                else
                {
                    e.Item.Visible = false;
                }
            }
        }

        /// <summary>
        /// Besides returning the list, assigns it to UPRL, so each call replaces the shared list;
        /// LoadVendorByProjectPhase fills it filtered by the shortlist checkbox state.
        /// </summary>
        private UnitProjectLinkList BindVendorList(Int32 iProjectID)
        {
            UPRL = new UnitProjectLinkList(UserID, iProjectID, false);
            UPRL.SortField = "BusinessName";
            UPRL.Sort();

            UPRL.LoadVendorByProjectPhase(ckOnlySHortlist.Checked);
            return UPRL;
        }


        /// <summary>
        /// Fills tb with a header row of vendor names, one row per document of iProjectID and, for
        /// pricing reports, a totals row; if no vendors are found the table is left empty after
        /// clearing.
        /// </summary>
        protected void CreateVendorDocumentTable(Int32 iProjectID, Table tb)
        {
            tb.Rows.Clear();
            tb.CssClass = "elreNo_ComboReport";

            Project oProject = new Project(iProjectID, UserID);
            Int32 projectCurrencyID = oProject.CurrencyID;

            // A missing or empty vendor list is reloaded from the main project in hdProjectID, not
            // iProjectID, so sub-tender tables keep the main project's vendor columns.
            if (UPRL == null || UPRL.Count == 0)
            {
                UPRL = BindVendorList(Convert.ToInt32(hdProjectID.Value));
            }

            Documents Docs = new Documents(iProjectID, UserID, true);
            bool Exists = false;

            if (UPRL.Count > 0)
            {
                Exists = true;
            }

            if (Exists)
            {
                TableRow row1 = new TableRow();
                TableCell cell1 = new TableCell();

                row1.CssClass = "elreNo_DetailHeading";
                cell1.Text = GetStringFromResource("DocumentVendor");
                cell1.HorizontalAlign = HorizontalAlign.Center;
                cell1.Width = Unit.Pixel(350);
                row1.Cells.Add(cell1);

                foreach (UnitProjectLink oLink in UPRL)
                {
                    cell1 = new TableCell();
                    cell1.HorizontalAlign = HorizontalAlign.Center;
                    // Vendor names are HTML-encoded because a cell's Text is rendered as raw
                    // markup.
                    cell1.Text = System.Web.HttpUtility.HtmlEncode(oLink.BusinessName);
                    cell1.Width = Unit.Pixel(200);
                    row1.Cells.Add(cell1);
                }
                tb.Rows.Add(row1);
                Int32 iRowCount = 0;





                foreach (Document doc in Docs)
                {
                    row1 = new TableRow();
                    // Row handlers call client-side script functions; the click passes the
                    // document ID, the numeric report type and the shortlist state, the last
                    // written as 'True' or 'False'.
                    row1.Attributes.Add("onMouseOver", "onMouseOver(this);");
                    row1.Attributes.Add("onMouseOut", "onMouseOut(this);");
                    row1.Attributes.Add("onClick",
                                                string.Format("return onDocumentClientClicking({0},{1}, '{2}');", doc.ID, hdEvaluationReportType.Value, ckOnlySHortlist.Checked));

                    cell1 = new TableCell();
                    cell1.HorizontalAlign = HorizontalAlign.Left;
                    // For report types without prices the name cell widens to cover the vendor
                    // columns it replaces: 350 + count × 200, e.g. three vendors give 950 pixels.
                    if (Convert.ToInt32(hdEvaluationReportType.Value) != (Int32)EvaluationReportType.TechnicalResponse && Convert.ToInt32(hdEvaluationReportType.Value) != (Int32)EvaluationReportType.NonComplianceDetails)
                    {
                        cell1.Width = Unit.Pixel(350);
                    }
                    else
                    {
                        cell1.Width = Unit.Pixel(350 + UPRL.Count * 200);
                    }
                    cell1.Text += doc.Name;
                    row1.Cells.Add(cell1);

                    if (Convert.ToInt32(hdEvaluationReportType.Value) != (Int32)EvaluationReportType.TechnicalResponse && Convert.ToInt32(hdEvaluationReportType.Value) != (Int32)EvaluationReportType.NonComplianceDetails)
                    {
                        foreach (UnitProjectLink oLink in UPRL)
                        {
                            cell1 = new TableCell();

                            cell1.HorizontalAlign = HorizontalAlign.Right;
                            cell1.Width = Unit.Pixel(200);
                            // Looks up this vendor's link record to read its submission status;
                            // with no record or with NoSubmission the cell shows the no-submission
                            // text instead of a price.
                            UnitProjectLinkList upl = new UnitProjectLinkList(UserID, iProjectID, false);
                            upl.LoadVendorUnit(oLink.UnitID);

                            if (upl.Count > 0 && upl[0].SubmissionStatus != BidSubmissionStatus.NoSubmission)
                            {
                                cell1.Text = Document.GetPricingEFATotal(doc.ID, oLink.UnitID, projectCurrencyID, UserID, ckShowEF.Checked).ToString(oProject.CurrencyFormat);
                                // The cheapest vendor for this document, chosen under the same
                                // shortlist and evaluation-factor settings, gets the
                                // elreNo_Cheapest style.
                                if (oLink.UnitID == Document.CheapestVendorID(UserID, doc.ProjectID, doc.ID, projectCurrencyID, ckOnlySHortlist.Checked, ckShowEF.Checked))
                                {
                                    cell1.CssClass = "elreNo_Cheapest";
                                }
                            }
                            else
                            {
                                cell1.Text = GetStringFromResource("LabelNoSubmission");
                            }
                            row1.Cells.Add(cell1);
                        }
                    }

                    tb.Rows.Add(row1);
                    iRowCount++;
                }

                // The totals row shows each vendor's whole-project pricing total from
                // Project.GetPricingEFATotal rather than adding up the document cells above it.
                if (Convert.ToInt32(hdEvaluationReportType.Value) != (Int32)EvaluationReportType.TechnicalResponse && Convert.ToInt32(hdEvaluationReportType.Value) != (Int32)EvaluationReportType.NonComplianceDetails)
                {
                    row1 = new TableRow();
                    row1.CssClass = "elreNo_DetailHeading";
                    cell1 = new TableCell();

                    cell1.Text = GetStringFromResource("LabelMsg.Total");
                    cell1.Width = Unit.Pixel(350);
                    cell1.HorizontalAlign = HorizontalAlign.Center;
                    row1.Cells.Add(cell1);

                    foreach (UnitProjectLink oLink in UPRL)
                    {
                        cell1 = new TableCell();

                        cell1.Text = Project.GetPricingEFATotal(oProject.ID, oLink.UnitID, true, projectCurrencyID, UserID, ckShowEF.Checked).ToString(oProject.CurrencyFormat);

                        cell1.HorizontalAlign = HorizontalAlign.Right;
                        cell1.Width = Unit.Pixel(200);
                        row1.Cells.Add(cell1);
                    }

                    tb.Rows.Add(row1);
                }
            }
        }


        protected void ButtonAction_Click(object sender, EventArgs e)
        {

        }

        protected void ckOnlySHortlist_CheckedChanged(object sender, EventArgs e)
        {
            // Stores the inverted checkbox state to match how Initialize reads it, then rebuilds
            // the report so the vendor list is filtered again.
            Session["ShowShortlistedVendors"] = !ckOnlySHortlist.Checked;
            this.Initialize(Convert.ToInt32(hdProjectID.Value), (EvaluationReportType)Convert.ToInt32(hdEvaluationReportType.Value));
        }

        protected void ckShowEF_CheckedChanged(object sender, EventArgs e)
        {
            // Rebuilds the report so every pricing call picks up the new ckShowEF state.
            this.Initialize(Convert.ToInt32(hdProjectID.Value), (EvaluationReportType)Convert.ToInt32(hdEvaluationReportType.Value));
        }
    }
}
