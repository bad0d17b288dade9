/*
 * Builds a pricing summary for one project and one vendor as server-side HTML tables: one table
 * for the project itself and one for each linked sub-tender, each listing documents, their
 * headings nested by depth, and the vendor's price responses with include controls and totals.
 * Initialize picks the vendor and stores it in Session["SelectedVendorID"]. It then calls
 * CreateTable and tempfunction, which both read that session value throughout. CreateTable drives
 * CreateDocumentDetail, which walks headings through CreateHeadingDetail recursively and emits
 * response rows through CreateVendorPricing. A postback through ButtonAction carries an action in
 * hdButtonAction; ButtonAction_Click changes which responses are included and then calls
 * Initialize again so the tables are rebuilt.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BeldeRen;
using Telerik.Web.UI;
using System.Web.UI.WebControls.Expressions;

namespace SharedControls
{
    public partial class PricingSummaryTable : BaseUserControl
    {
        /// <summary>
        /// Either 0 or 1; when 1, body rows get an extra cell for the evaluation factor. It is set
        /// only in the non-vendor branch of Initialize when the global PriceEvaluationFactor switch
        /// is on, and it is never reset within an instance.
        /// </summary>
        private int iAddCol;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public void Initialize(int iProjectID, int iCurrencyID)
        {
            // The hidden fields carry the project and currency across postbacks.
            // ButtonAction_Click reads them back both to call Initialize again and to check that a
            // posted response belongs to this project.
            hdProjectID.Value = iProjectID.ToString();
            hdCurrencyID.Value = iCurrencyID.ToString();

            Project oProject = new Project(iProjectID);
            User oUser = new User(UserID);

            // Non-vendor users get the vendor selector, and the pricing panel starts hidden;
            // CreateTable makes it visible again only if a valid vendor is found below.
            if (oUser.isVendor == false)
            {
                VendorSelector1.Initialize(iProjectID, GetLocalResourceObject("LabelMsg.SelectVendor").ToString(), false);
                PanelPricing.Visible = false;
                PanelVendorSelector.Visible = true;
                // The evaluation-factor column therefore applies only to non-vendor viewers, since
                // the vendor branch returns without setting it.
                if (BeldeRen.Utils.Globals.PriceEvaluationFactor)
                    iAddCol = 1;
            }
            else
            {
                // A vendor user always sees their own unit's pricing, whatever was in session
                // before. The early return skips the approval-status and session checks below.
                Session["SelectedVendorID"] = User.GetUnitID(UserID).ToString();
                PanelVendorSelector.Visible = false;
                PanelPricing.Visible = false;
                CreateTable(iProjectID, oUser.UnitID, iCurrencyID, ref Table1);
                tempfunction(iProjectID, iCurrencyID);
                return;
            }
            // Once the approval status is 10 or above, the project's VendorUnitID replaces any
            // vendor picked in the selector, and the session value is overwritten before the
            // tables are built.
            if ((int)oProject.ApprovalStatus > 9)
            {
                Session["SelectedVendorID"] = oProject.VendorUnitID.ToString();
                CreateTable(iProjectID, oProject.VendorUnitID, iCurrencyID, ref Table1);
                tempfunction(iProjectID, iCurrencyID);
                return;
            }
            // Without a prior selection nothing is built and the pricing panel stays hidden. The
            // stored value must be above 0 and not 1; a stored 1 leaves the tables unbuilt, just
            // as a missing value does.
            if (Session["SelectedVendorID"] != null)
            {
                if (Convert.ToInt32(Session["SelectedVendorID"]) > 0 && Convert.ToInt32(Session["SelectedVendorID"]) != 1)
                {
                    CreateTable(iProjectID, Convert.ToInt32(Session["SelectedVendorID"]), iCurrencyID, ref Table1);
                    tempfunction(iProjectID, iCurrencyID);
                }
            }
        }

        /// <summary>
        /// Renders one heading and one table per linked sub-tender submitted by the session vendor
        /// into PlaceHolder1. It adds their pricing totals to the main project's total and shows
        /// the sum in lblTotalPricingTenders. When no linked tenders come back, the sub-tender
        /// panel is hidden and the total label is left unchanged.
        /// </summary>
        private void tempfunction(int iProjectID, int iCurrencyID)
        {
            Projects oProjects = new Projects(UserID);
            int iCnt = 0;
            // The loaded list depends on the session vendor, so Initialize must have stored it
            // before this runs.
            oProjects.LoadLinkedSubmittedTendersWithAccess(iProjectID, Convert.ToInt32(Session["SelectedVendorID"]));
            decimal oSubPricingTotal = 0;

            if (oProjects.Count > 0)
            {
                PanelSubTenders.Visible = true;

                foreach (Project oSubProject in oProjects)
                {
                    Label lblSubName = new Label();
                    // The counter suffix keeps child IDs unique within the placeholder; for
                    // example, the second sub-tender gets SubTenderName1 and Subtable1.
                    lblSubName.ID = "SubTenderName" + iCnt.ToString();
                    lblSubName.Text = HttpUtility.HtmlEncode(oSubProject.Name);

                    Literal oHeading = new Literal();
                    // The label is wrapped by raw literal markup so the sub-tender name renders
                    // inside an h2; the opening literal, the label and the closing literal must be
                    // added in this order.
                    oHeading.Text = @"<h2 class='elreNo'>";
                    PlaceHolder1.Controls.Add(oHeading);

                    PlaceHolder1.Controls.Add(lblSubName);

                    oHeading = new Literal();
                    oHeading.Text = @"</h2>";
                    PlaceHolder1.Controls.Add(oHeading);
                    

                    Table tempTable = new Table();
                    tempTable.ID = "Subtable" + iCnt.ToString();
                    // The table is placed in the placeholder first, and CreateTable then fills
                    // rows into this same instance.
                    PlaceHolder1.Controls.Add(tempTable);

                    // Each call also sets PanelPricing and PanelMain visibility from the session
                    // vendor, which gives the same result every time because the vendor does not
                    // change within the loop.
                    CreateTable(oSubProject.ID, Convert.ToInt32(Session["SelectedVendorID"]), iCurrencyID, ref tempTable);

                    oHeading = new Literal();
                    oHeading.Text = @"<br/>";

                    // Example: sub-tenders totalling 100 and 250, plus a main project total of 400
                    // added after the loop, give 750 in lblTotalPricingTenders.
                    oSubPricingTotal +=  Project.GetPricingTotal(oSubProject.ID, Convert.ToInt32(Session["SelectedVendorID"]), true, iCurrencyID, UserID); 
                    iCnt++;
                }

                Project oMainProject = new Project(iProjectID, UserID);
                oSubPricingTotal += Project.GetPricingTotal(oMainProject.ID, Convert.ToInt32(Session["SelectedVendorID"]), true, iCurrencyID, UserID);

                // The project's own format string is used only when the requested currency is the
                // project's currency; otherwise a format is built from the requested currency's
                // symbol. The three sections cover positive, negative and zero, so with a symbol
                // of € the values 1234.5, -3 and 0 print as "€ 1,234.50", "€-3.00" and "€ 0.00".
                if (Project.GetCurrencyID(iProjectID) == iCurrencyID)
                {
                    lblTotalPricingTenders.Text = oSubPricingTotal.ToString(oMainProject.CurrencyFormat);
                }
                else
                {
                    lblTotalPricingTenders.Text = oSubPricingTotal.ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(iCurrencyID)));
                }
            }            
            else
            {
                PanelSubTenders.Visible = false;
            }
        }
        /// <summary>
        /// Runs the full Initialize first and then overrides whatever selector visibility it chose.
        /// A caller can thus hide the selector for non-vendor users or show it for vendors.
        /// </summary>
        public void Initialize(int iProjectID, int iCurrencyID, bool bShowSelector)
        {
            Initialize(iProjectID, iCurrencyID);            
            PanelVendorSelector.Visible = bShowSelector;            
        }

        /// <summary>
        /// Reloads the same URL with a GET, so Initialize runs again on a fresh request and reads
        /// Session["SelectedVendorID"] anew.
        /// </summary>
        protected void VendorSelector1_SelectionChanged(object sender, ChangeEventArgs e)
        {
            Response.Redirect(Request.RawUrl);
        }



        /// <summary>
        /// Fills tb with a vendor heading row, one block per document that IncludeInPricing accepts
        /// for iVendorID and the currency, and a final total row. The guard checks the session
        /// vendor, not iVendorID: Convert.ToInt32 turns a missing session value into 0, which hides
        /// both panels and leaves tb untouched. The vendor name in the heading also comes from
        /// session, while inclusion and the total use iVendorID.
        /// </summary>
        private void CreateTable(int iProjectID, int iVendorID, int iCurrencyID, ref Table tb)
        {
            if (Convert.ToInt32(Session["SelectedVendorID"]) != 0 && BusinessUnit.isVendorUnit(Convert.ToInt32(Session["SelectedVendorID"])))
            {

                Project oProject = new Project(iProjectID);
                // Clearing first lets Initialize be called repeatedly, as ButtonAction_Click does,
                // without earlier rows piling up in the same table.
                tb.Rows.Clear();

                tb.Width = Unit.Pixel(700);
                tb.Attributes.Add("class", "elreNo_PropertyTable");


                Documents oDocs = new Documents(iProjectID, UserID, true);

                // Body rows lay out six columns: indent, name, unit price, units, include control
                // and extended price. When iAddCol is 1, the evaluation factor cell is inserted
                // before the extended price.
                TableRow row1 = new TableRow();
                TableCell c1 = new TableCell();
                BusinessUnit oVendor = new BusinessUnit(Convert.ToInt32(Session["SelectedVendorID"]));
                c1.Text = HttpUtility.HtmlEncode(oVendor.Name) + " " + GetLocalResourceObject("LabelMsg.CostInfo").ToString();
                c1.ColumnSpan = 7;
                c1.HorizontalAlign = HorizontalAlign.Left;
                c1.CssClass = "elreNo_DetailHeading";
                row1.Cells.Add(c1);
                if (BeldeRen.Utils.Globals.PriceEvaluationFactor)
                {
                    c1 = new TableCell();
                    c1.Text = "&nbsp;";
                    row1.Cells.Add(c1);
                }
                tb.Rows.Add(row1);

                foreach (Document oDoc in oDocs)
                {
                    // Documents the vendor has no pricing for in this currency are skipped
                    // entirely, so they add neither rows nor a subtotal.
                    if (oDoc.IncludeInPricing(iVendorID, iCurrencyID))
                    {
                        CreateDocumentDetail(oDoc, iCurrencyID, ref tb);
                    }
                }


                row1 = new TableRow();
                row1.CssClass = "elreNo_DetailHeading";
                c1 = new TableCell();

                c1.Text = GetLocalResourceObject("LabelMsg.Total").ToString();
                c1.HorizontalAlign = HorizontalAlign.Right;
                // The label spans four columns, then an optional factor filler and a blank cell
                // push the total into the extended-price column. For example, 4 + 1 + 1 + 1 gives
                // seven cells when the factor column is on.
                c1.ColumnSpan = 4;
                row1.Cells.Add(c1);

                if (iAddCol > 0)
                {
                    c1 = new TableCell();
                    c1.Text = "&nbsp;";
                    row1.Cells.Add(c1);
                }

                c1 = new TableCell();
                c1.Text = "&nbsp;";
                row1.Cells.Add(c1);

                c1 = new TableCell();
                // The project's format is used only when the displayed currency is the project's
                // own; otherwise the same symbol-based three-section format as in tempfunction is
                // built here.
                if (Project.GetCurrencyID(iProjectID) == iCurrencyID)
                {
                    c1.Text = Project.GetPricingTotal(iProjectID, iVendorID, true, iCurrencyID, UserID).ToString(oProject.CurrencyFormat);    
                }
                else
                {
                    c1.Text = Project.GetPricingTotal(iProjectID, iVendorID, true, iCurrencyID, UserID).ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(iCurrencyID)));   
                }
                
                c1.HorizontalAlign = HorizontalAlign.Right;
                row1.Cells.Add(c1);
                tb.Rows.Add(row1);

                // Making the panels visible is a side effect of every successful build, including
                // the sub-tender tables, so a non-vendor's hidden pricing panel appears once any
                // table is built.
                PanelPricing.Visible = true;
                PanelMain.Visible = true;

            }
            else
            {
                PanelPricing.Visible = false;
                PanelMain.Visible = false;
            }
        }

        /// <summary>
        /// Searches the descendants of oHeading depth-first and returns true at the first
        /// sub-heading with VendorPriceReq set. The heading's own flag is not checked, and a
        /// heading with no sub-headings yields false.
        /// </summary>
        private bool HasVendorPricingReq(Heading oHeading)
        {           
            foreach(Heading oSubHeading in oHeading.SubHeadings)
            {
                if (oSubHeading.VendorPriceReq)
                    return true;
                else
                {
                    if (HasVendorPricingReq(oSubHeading))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds one document block to tb: a column header row, a row for each top-level heading
        /// that passes IncludeInPricing with true, then its response rows and nested sub-headings,
        /// and finally a subtotal row. The DocumentEx is loaded for the session vendor, so the
        /// heading set depends on the vendor chosen in Initialize.
        /// </summary>
        private void CreateDocumentDetail(Document oDoc, int iCurrencyID, ref Table tb)
        {            
            Project oProject = new Project(oDoc.ProjectID);
            DocumentEx oDocEx;
            
            oDocEx = new DocumentEx(oDoc.ID, UserID, oProject.ID, Convert.ToInt32(Session["SelectedVendorID"]));

            Headings oHeadings = oDocEx.Subheadings;

            TableRow row1 = new TableRow();
            row1.CssClass = "elreNo_DetailHeadingSmall";
            TableCell c1 = new TableCell();
            c1.Text = HttpUtility.HtmlEncode(oDoc.Name);
            c1.HorizontalAlign = HorizontalAlign.Left;
            c1.ColumnSpan = 2;
            row1.Cells.Add(c1);

            c1 = new TableCell();
            c1.Text = GetLocalResourceObject("LabelMsg.UnitPrice").ToString();
            c1.HorizontalAlign = HorizontalAlign.Right;            
            row1.Cells.Add(c1);

            c1 = new TableCell();
            string TxtIncl = "Included";
            string TxtExcl = "Excluded";
            // Below approval status 10, the Include and Exclude words become links calling
            // IncludeAllOptions with 1 or 0 and the document ID. From 10 upward, the same
            // threshold at which Initialize switches to the project's vendor, plain words are
            // shown.
            if ((int)oProject.ApprovalStatus < 10)
            {
                TxtIncl = string.Format("<a href='javascript:void(0);' onclick='return IncludeAllOptions(1,{0});'>{1}</a>", oDoc.ID, GetLocalResourceObject("LabelMsg.Include").ToString());
                TxtExcl = string.Format("<a href='javascript:void(0);' onclick='return IncludeAllOptions(0,{0});'>{1}</a>", oDoc.ID, GetLocalResourceObject("LabelMsg.Exclude").ToString());
            }
            // The "Quantity" resource is used as a composite format, receiving the include text as
            // {0} and the exclude text as {1}.
            c1.Text = String.Format(GetLocalResourceObject("Quantity").ToString(),TxtIncl,TxtExcl);
            c1.HorizontalAlign = HorizontalAlign.Center;
            c1.ColumnSpan = 2;
            row1.Cells.Add(c1);

            
            if (iAddCol > 0)
            {
                c1 = new TableCell();
                c1.Text = "Evaluate factor";
                row1.Cells.Add(c1);
            }


            c1 = new TableCell();
            c1.Text = GetLocalResourceObject("LabelMsg.ExtPrice").ToString();            
            c1.HorizontalAlign = HorizontalAlign.Right;
            row1.Cells.Add(c1);

            tb.Rows.Add(row1);

            foreach (Heading oHeading in oHeadings)
            {
                // The two IncludeInPricing calls differ only in the last argument. The first
                // decides whether the heading row appears at all; the second decides whether
                // CreateVendorPricing adds response rows beneath it. Sub-headings are walked
                // whenever the row appears.
                if (oHeading.IncludeInPricing(Convert.ToInt32(Session["SelectedVendorID"]), iCurrencyID,true))
                {
                    row1 = new TableRow();
                    c1 = new TableCell();
                    // Top-level headings carry only a dash; deeper levels get extra non-breaking
                    // spaces from CreateHeadingDetail.
                    c1.Text = "- " + HttpUtility.HtmlEncode(oHeading.Name);
                    c1.ColumnSpan = 6;
                    row1.Cells.Add(c1);

                    if (iAddCol > 0)
                    {
                        c1 = new TableCell();
                        c1.Text = "&nbsp;";
                        row1.Cells.Add(c1);
                    }
                    tb.Rows.Add(row1);

                    if (oHeading.IncludeInPricing(Convert.ToInt32(Session["SelectedVendorID"]), iCurrencyID, false))
                    {
                        CreateVendorPricing(oHeading, iCurrencyID, ref tb);
                    }
                    // Level 1 here becomes 2 inside CreateHeadingDetail, so first-level
                    // sub-headings get two non-breaking spaces of indent.
                    CreateHeadingDetail(oHeading, 1, iCurrencyID, ref tb);

                }

            }

            row1 = new TableRow();
            row1.CssClass = "elreNo_DetailHeadingSmall";

            c1 = new TableCell();
            c1.Text = GetLocalResourceObject("LabelMsg.SubTotal").ToString();
            c1.HorizontalAlign = HorizontalAlign.Right;
            c1.ColumnSpan = 4;
            row1.Cells.Add(c1);

            if (iAddCol > 0)
            {
                c1 = new TableCell();
                c1.Text = "&nbsp;";
                row1.Cells.Add(c1);
            }

            c1 = new TableCell();
            c1.Text = "&nbsp;";
            row1.Cells.Add(c1);

            c1 = new TableCell();
            // The subtotal is taken from Document.GetPricingTotal for the session vendor rather
            // than summed from the rows above. It follows the same currency format rule as the
            // project total.
            if (oProject.CurrencyID == iCurrencyID)
            {
                c1.Text = Document.GetPricingTotal(oDoc.ID, Convert.ToInt32(Session["SelectedVendorID"]), iCurrencyID, UserID).ToString(oProject.CurrencyFormat);
            }
            else
            {
                c1.Text = Document.GetPricingTotal(oDoc.ID, Convert.ToInt32(Session["SelectedVendorID"]), iCurrencyID, UserID).ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(iCurrencyID)));
            }
            c1.HorizontalAlign = HorizontalAlign.Right;            
            row1.Cells.Add(c1);

            tb.Rows.Add(row1);

        }

        /// <summary>
        /// Recursively emits a row for each sub-heading that passes IncludeInPricing, adds its
        /// response rows when the second check passes, and then descends into its own sub-headings.
        /// A sub-heading that fails the first check hides its whole subtree. iLevel is incremented
        /// before the prefix is built, so a call with level 1 indents by two spaces, its children
        /// by three, and so on.
        /// </summary>
        private void CreateHeadingDetail(Heading oHeading, int iLevel, int iCurrencyID, ref Table tb)
        {
            iLevel++;
            string strPrefix = string.Empty;
            TableRow row;
            TableCell c;

            for (int i = 0; i < iLevel; i++)
                strPrefix += "&nbsp;";

            foreach (Heading oSubHeading in oHeading.SubHeadings)
            {
                if (oSubHeading.IncludeInPricing(Convert.ToInt32(Session["SelectedVendorID"]), iCurrencyID,true))
                {
                    row = new TableRow();
                    c = new TableCell();
                    c.Text = strPrefix + "- " + HttpUtility.HtmlEncode(oSubHeading.Name);              
                    c.ColumnSpan = 6;
                    row.Cells.Add(c);
                    if (iAddCol > 0)
                    {
                        c = new TableCell();
                        c.Text = "&nbsp;";
                        row.Cells.Add(c);
                    }
                    tb.Rows.Add(row);

                    if (oSubHeading.IncludeInPricing(Convert.ToInt32(Session["SelectedVendorID"]), iCurrencyID, false))
                    {
                        CreateVendorPricing(oSubHeading, iCurrencyID, ref tb);
                    }
                    CreateHeadingDetail(oSubHeading, iLevel, iCurrencyID, ref tb);
                }
            }
        }

        /// <summary>
        /// Returns a new collection holding only the top-level headings that require a vendor
        /// price, either themselves or through any descendant found by HasVendorPricingReq.
        /// Descendants are not flattened into the result.
        /// </summary>
        protected BeldeRen.Headings ShowOnlyPricingReq(Headings oheadings)
        {
            Headings ohdgs = new Headings();
            foreach (Heading hdg in oheadings)
            {
                if (hdg.VendorPriceReq || HasVendorPricingReq(hdg))
                {
                    ohdgs.Add(hdg, true);
                }
            }
            return ohdgs;
        }

        /// <summary>
        /// Appends every descendant of oHeading in depth-first pre-order, each parent before its
        /// children, to the collection passed in. It returns that same collection, so callers can
        /// accumulate across several roots.
        /// </summary>
        private Headings GetHeadingChildrenList(BeldeRen.Heading oHeading, Headings oHeadings)
        {
            foreach (Heading oSubHdg in oHeading.SubHeadings)
            {
                oHeadings.Add(oSubHdg, false);
                GetHeadingChildrenList(oSubHdg, oHeadings);
            }
            return oHeadings;

        }

        /// <summary>
        /// Adds one row per response of the session vendor for this heading, limited to responses
        /// shown in the requested currency. All responses qualify when that is the project's
        /// currency; otherwise only those in that currency do.
        /// </summary>
        private void CreateVendorPricing(Heading oHeading, int iCurrencyID, ref Table tb)
        {
            int iSelectedVendor = Convert.ToInt32(Session["SelectedVendorID"]);
            Project oProject = new Project(oHeading.ProjectID);
            BeldeRen.Responses oResponses = new Responses(oHeading.ProjectID, oHeading.ID, Convert.ToInt32(Session["SelectedVendorID"]), true,UserID);
            TableRow row;

            //Check Heading if it has accepted responses
            bool blnhasAccepted = false;
            // First pass: any accepted response among the displayed ones locks the include
            // controls below. It also means only accepted responses count toward the extended
            // price.
            for (int i = 0; i < oResponses.Count; i++)
            {
                if (oProject.CurrencyID == iCurrencyID || oResponses[i].CurrencyID == iCurrencyID)
                {
                    if (oResponses[i].Accept > 0)
                    {
                        blnhasAccepted = true;
                        break;
                    }
                }
            }
                        
            foreach (Response oResponse in oResponses)
            {
                if (oProject.CurrencyID == iCurrencyID || oResponse.CurrencyID == iCurrencyID)
                {
                    row = new TableRow();
                    // Accepted rows get the highlighting class and an asterisk before their name.
                    row.CssClass = Convert.ToBoolean(oResponse.Accept) ? "elreNo_Accepted" : "";
                    TableCell c1 = new TableCell();

                    c1.Text = "&nbsp;";
                    c1.HorizontalAlign = HorizontalAlign.Right;
                    row.Cells.Add(c1);
                    c1 = new TableCell();
                    if (Convert.ToBoolean(oResponse.Accept))
                    {                        
                        c1.Text = "* " + HttpUtility.HtmlEncode(oResponse.TranslatedName);
                    }
                    else
                    {
                        c1.Text = HttpUtility.HtmlEncode(oResponse.TranslatedName);
                    }
                    // The edit icon calls onHeadingPriceClientClicking with the heading, project
                    // and session vendor IDs; its alt text comes from resources.
                    c1.Text += String.Format(@"<a href='javascript:void(0);' onclick='onHeadingPriceClientClicking({0},{1},{2});'><img src='./App_Themes/elreNo/img/icons/Edit24.gif' alt='{3}' class='elreNo_HelpGif' /></a>"
                                      ,oHeading.ID,oHeading.ProjectID,Convert.ToInt32(Session["SelectedVendorID"]), GetLocalResourceObject("LabelMsg.ShowDetails").ToString());



                    row.Cells.Add(c1);
                    
                    
       
                    //Verify if Requisition has a foreign currency , user is vendor, and display conversion factor is not checked   
                    bool bDisplayConversion = true;
                    // Because && binds tighter than ||, conversion is hidden when the project has
                    // no foreign-currency support, or when a vendor user views it and the global
                    // ShowVendorPricingConversion switch is off.
                    if (!Project.GetIsForeignCurrencySupported(oProject.ID) || User.isVendorUser(UserID) && !BeldeRen.Utils.Globals.ShowVendorPricingConversion)
                    {
                        bDisplayConversion = false;
                    }

                    // The unit price follows four cases. Without foreign-currency support, it
                    // shows Price in the project format. When viewing another currency, it shows
                    // ForeignCurrencyComponent with that currency's symbol. When viewing the
                    // project currency, it shows Price alone if the response uses that currency
                    // too; otherwise it shows Price with the foreign amount beneath in brackets,
                    // or only the foreign amount when conversion is hidden.
                    c1 = new TableCell(); 
                    //If Requisition currency is the same as the get price for specific currency , just display local currency
                    if (Project.GetIsForeignCurrencySupported(oProject.ID))
                    {
                        if (iCurrencyID == oProject.CurrencyID)
                        {
                            //If Response currency is the same as the requisition currency , just display local currency
                            if (oResponse.CurrencyID == oProject.CurrencyID)
                            {
                                c1.Text = oResponse.Price.ToString(oProject.CurrencyFormat);
                            }
                            else
                            {
                                if (bDisplayConversion)
                                {
                                    c1.Text = oResponse.Price.ToString(oProject.CurrencyFormat) +
                                        string.Format("<br>({0})", oResponse.ForeignCurrencyComponent.ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(oResponse.CurrencyID))));
                                }
                                else
                                {
                                    c1.Text = string.Format("{0}", oResponse.ForeignCurrencyComponent.ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(oResponse.CurrencyID))));
                                }
                            }
                        }
                        else
                        {
                            c1.Text = oResponse.ForeignCurrencyComponent.ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(iCurrencyID)));
                        }
                    }
                    else
                    {
                        c1.Text = oResponse.Price.ToString(oProject.CurrencyFormat);
                    }

                    c1.HorizontalAlign = HorizontalAlign.Right;
                    row.Cells.Add(c1);

                    c1 = new TableCell();
                    c1.HorizontalAlign = HorizontalAlign.Right;
                    c1.Text = oResponse.Units.ToString() + " " + GetLocalResourceObject("LabelMsg.Units").ToString();
                    row.Cells.Add(c1);

                    c1 = new TableCell();
                    c1.HorizontalAlign = HorizontalAlign.Left;
                    RadioButton rbIncl = new RadioButton();
                    CheckBox cbIncl = new CheckBox();
                    bool blnChecked = false;
                    // The count includes responses filtered out by currency above. With more than
                    // one response, a radio button grouped by the heading ID lets the browser keep
                    // only one checked per heading; a single response gets a checkbox, which can
                    // be unchecked. Both call Refresh with the response ID and are disabled once
                    // any response is accepted.
                    if (oResponses.Count > 1)
                    {
                        rbIncl.GroupName = oHeading.ID.ToString();
                        rbIncl.Attributes.Add("onclick", "Refresh(this, " + oResponse.ID + ")");
                        rbIncl.Text = GetLocalResourceObject("LabelMsg.Include").ToString();
                        rbIncl.Enabled = !blnhasAccepted;                        
                        c1.Controls.Add(rbIncl);
                    }
                    else
                    {
                        cbIncl.Attributes.Add("onclick", "Refresh(this, " + oResponse.ID + ")");
                        cbIncl.Text = GetLocalResourceObject("LabelMsg.Include").ToString();
                        cbIncl.Enabled = !blnhasAccepted;
                        c1.Controls.Add(cbIncl);
                    }
                    row.Cells.Add(c1);

                    // The factor stays 1 when the column is off, so it scales totals only when the
                    // evaluation-factor column is shown. The cell shows it rounded to two places,
                    // for example 1.237 as 1.24.
                    decimal  oEvaluateFactor = 1;

                    if (iAddCol > 0)
                    {
                        c1 = new TableCell();
                        c1.Text = Math.Round(oResponse.EvaluateFactor, 2).ToString();
                        oEvaluateFactor = oResponse.EvaluateFactor;
                        row.Cells.Add(c1);

                    }

                    // A response counts when the heading's Exclude is 0 or equals the selected
                    // vendor, and it is either accepted or, with nothing accepted, has its Include
                    // flag set. Counted rows show Price × Units × factor, for example 12.50 × 4 ×
                    // 1.1 = 55.00, and check the include control. Other rows show the currency
                    // symbol followed by 0.00 with no space and leave the control unchecked.
                    c1 = new TableCell();
                    c1.HorizontalAlign = HorizontalAlign.Right;

                    //If has at least an accepted response and another response is set to be displayed, or    
                    //Include this response if it is set to be displayed as an option and no response has been accepted
                    if ((oResponse.Accept > 0 && (oHeading.Exclude == 0 || oHeading.Exclude == iSelectedVendor))
                            || (!blnhasAccepted && oResponse.Include == true && (oHeading.Exclude == 0 || oHeading.Exclude == iSelectedVendor)))
                    {
                        decimal dTotalPriceActive = oResponse.Price * oResponse.Units * oEvaluateFactor;
                        // The currency cases match those of the unit-price cell, with each amount
                        // multiplied by units and factor.
                        if (Project.GetIsForeignCurrencySupported(oProject.ID))
                        {
                            if (iCurrencyID == oProject.CurrencyID)
                            {
                                if (oResponse.CurrencyID == oProject.CurrencyID)
                                {
                                    c1.Text = dTotalPriceActive.ToString(oProject.CurrencyFormat);
                                } else
                                {
                                    if (bDisplayConversion)
                                    {
                                        c1.Text = dTotalPriceActive.ToString(oProject.CurrencyFormat)+
                                             string.Format("<br>({0})", (oResponse.ForeignCurrencyComponent * oResponse.Units * oEvaluateFactor).ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(oResponse.CurrencyID))));
                                    }
                                    else
                                    {
                                        c1.Text = string.Format("{0}", (oResponse.ForeignCurrencyComponent * oResponse.Units * oEvaluateFactor).ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(oResponse.CurrencyID))));
                                    }
                                }
                            } else
                            {
                                c1.Text = (oResponse.ForeignCurrencyComponent * oResponse.Units * oEvaluateFactor).ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(iCurrencyID)));
                            }
                        }
                        else
                        {
                            c1.Text = dTotalPriceActive.ToString(oProject.CurrencyFormat);
                        }
                        blnChecked = true;
                    }
                    else
                    {                        
                        c1.Text = Currency.GetSymbol(iCurrencyID) + "0.00";
                        blnChecked = false;
                    }

                    // Both controls get the flag, though only the one added to the cell is
                    // rendered.
                    cbIncl.Checked = blnChecked;
                    rbIncl.Checked = blnChecked;
                    row.Cells.Add(c1);                    
                    tb.Rows.Add(row);
                }
            }

           
            
        }

        /// <summary>
        /// Expects hdButtonAction in the form ACTION|ids. For example, "REFRESH|42,1" sets response
        /// 42 to included, and "ALLRESPONSESSELECTED|7,0" excludes everything in document 7. The
        /// value must contain "|" and the IDs must parse as integers, since sAction[1] and
        /// Convert.ToInt32 are used directly. Every branch that changes data ends by calling
        /// Initialize so the rebuilt tables reflect the change.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string strAction = hdButtonAction.Value;

            string[] sAction = strAction.Split('|');
            string[] sIDs = sAction[1].Split(',');
            string action = sAction[0];

            switch (action)
            {
                case "REFRESH":
                    Response oResponse = new Response(Convert.ToInt32(sIDs[0]));
                    Project oProject = new Project(oResponse.ProjectID);
                    // the table lists the project's and its sub-tenders' responses of the vendor in the session
                    if ((oResponse.ProjectID != Convert.ToInt32(hdProjectID.Value) && oProject.ParentID != Convert.ToInt32(hdProjectID.Value)) || oResponse.VendorID != Convert.ToInt32(Session["SelectedVendorID"]))
                        break;
                    // Once the posted response passes the ownership check, all responses of the
                    // same vendor for the same heading are loaded so the choice can be made
                    // exclusive.
                    Responses oResponses = new Responses(oResponse.ProjectID, oResponse.HeadingID, oResponse.VendorID, true, UserID);

                    foreach (Response oResp in oResponses)
                    {
                        // From approval status 8 upward, each sibling is copied to history before
                        // any Include flag changes, so the history holds the prior state.
                        if ((int)oProject.ApprovalStatus >= 8)
                            oResp.copyToHistory();
                        // The other responses are cleared first and the posted one is then set
                        // from the flag, matching the radio-button grouping; a flag of "0" leaves
                        // no response of the heading included.
                        if (oResp.ID != oResponse.ID)
                        {
                            oResp.Include = false;
                        }
                    }

                    oResponse.Include = Convert.ToBoolean(Convert.ToInt32(sIDs[1]));
                    oResponse.FinUpdateTime = BeldeRen.Utils.Globals.TimeZoneOffSet;
                    oResponse.FinUserID = UserID;

                    // Rebuilds from the hidden-field values, so the same project and currency are
                    // shown after the change.
                    Initialize(Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(hdCurrencyID.Value));
                    break;
                case "PRICINGREFRESH":
                    Initialize(Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(hdCurrencyID.Value));
                    // Forces the pricing panel visible after the rebuild, even where CreateTable
                    // would have left it hidden.
                    PanelPricing.Visible = true;
                    break;
                case "ALLRESPONSESSELECTED":
                    // Here sIDs[0] is a document ID and sIDs[1] the include flag. For every
                    // heading in the document, at all depths, all responses are first excluded and
                    // stamped. With flag 1, the heading then includes its accepted responses if
                    // any exist, or otherwise only the first response whose Option is "Default";
                    // with flag 0, everything stays excluded.
                    DocumentEx oDoc = new DocumentEx(Convert.ToInt32(sIDs[0]), UserID, Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(Session["SelectedVendorID"]));
                    foreach (Heading oHeading in oDoc.AllSubHeadings)
                    {
                        Responses oResp = new Responses(oHeading.ProjectID, oHeading.ID, Convert.ToInt32(Session["SelectedVendorID"]), true, UserID);
                        bool blnSelected = false;
                        bool blnhasAccepted = false;
                        foreach (Response oR in oResp)
                        {
                            oR.Include = false;
                            oR.FinUpdateTime = BeldeRen.Utils.Globals.TimeZoneOffSet;
                            oR.FinUserID = UserID;
                            if (oR.Accept > 0)
                            {
                                blnhasAccepted = true;
                            }
                        }
                        if (Convert.ToBoolean(Convert.ToInt32(sIDs[1])))
                        {
                            //Check if there are no accepted responses
                            if (!blnhasAccepted)
                            {
                                foreach (Response oR in oResp)
                                {
                                    // blnSelected stops after the first "Default" match, so a
                                    // heading with two default options includes only the earlier
                                    // one, and a heading with none ends with nothing included.
                                    if (!blnSelected && oR.Option == "Default")
                                    {
                                        oR.Include = true;
                                        oR.FinUpdateTime = BeldeRen.Utils.Globals.TimeZoneOffSet;
                                        oR.FinUserID = UserID;
                                        blnSelected = true;
                                    }
                                }
                            }
                            else
                            {
                                foreach (Response oR in oResp)
                                {
                                    if (oR.Accept > 0)
                                    {
                                        oR.Include = true;
                                        oR.FinUpdateTime = BeldeRen.Utils.Globals.TimeZoneOffSet;
                                        oR.FinUserID = UserID;
                                    }
                                }
                            }
                        }
                    }
                    Initialize(Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(hdCurrencyID.Value));
                    break;
                default:
                    break;
            }
        }
    }


    /// <summary>
    /// Event data carrying one arbitrary object, set only through the constructor and read through
    /// Item; the parameterless constructor leaves Item null. VendorSelector1_SelectionChanged
    /// receives it but does not read it.
    /// </summary>
    public class ChangeEventArgs : System.EventArgs
    {
        object m_Item;

        #region " Constructor "
        public ChangeEventArgs()
        {
        }
        public ChangeEventArgs(object Item)
        {
            m_Item = Item;
        }
        #endregion

        #region " Properties "
        public object Item
        {
            get { return m_Item; }
        }
        #endregion
    }
}
