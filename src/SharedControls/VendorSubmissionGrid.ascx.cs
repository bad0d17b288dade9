/*
 * Builds and drives an editable grid in which a vendor answers a document's headings: compliance
 * choice, response text, local and foreign cost, units, and promised delivery and commissioning
 * dates or day counts. Initialize walks the heading tree depth-first and turns each response, or
 * each heading without paragraphs, into one row of the table made by GetDataTable. It then hides
 * columns the document has no requirement for and binds RadGrid1, whose ItemDataBound handler
 * hides and greys per-row inputs by reading the row's flag columns by position. Later edits arrive
 * as pipe-separated Ajax arguments; the handler loads the response, checks ownership and validates
 * dates against the heading's requirements. It answers by registering JavaScript that rewrites
 * grid cells in place, while tooltips fetch requirement or response text on demand.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using BeldeRen.Notification;
using BeldeRen.Utils;
using Telerik.Web.UI;

namespace SharedControls
{
    /// <summary>
    /// Members used here but not declared in this class, such as UserID, Skin, Alert,
    /// RegisterJavaScript and GetLocalResourceObject, are inherited through BaseUserControl, so
    /// this control only works hosted where that base class can resolve the current user and page.
    /// </summary>
    public class VendorSubmissionGrid : BaseUserControl
    {
        /// <summary>
        /// Protected fields named after control IDs are filled by ASP.NET from the control's
        /// markup. RadGrid1 must define columns with the unique names LocalComponent,
        /// ForeignComponent, Units, Price, Compliance, Response, Requirement, DeliveryDate,
        /// RelativeDelivery, CommissioningDate and RelativeCommissioning, because the code looks
        /// them up by name and a missing one breaks the lookups.
        /// </summary>
        protected RadToolTipManager RadToolTipManager1;
        protected RadCodeBlock RadCodeBlock1;
        protected RadGrid RadGrid1;
        /// <summary>
        /// RadEditor1 holds the rich text that SAVEEDITOR copies into a response, and RadCalendar1
        /// supplies the date for both SAVEDATE commands; both are read on the server during the
        /// Ajax request, not taken from the argument string.
        /// </summary>
        protected RadEditor RadEditor1;
        protected RadCalendar RadCalendar1;
        protected RadAjaxPanel RadAjaxPanel1;

        /// <summary>
        /// Positions into DataRow.ItemArray, matching the order in which GetDataTable adds columns:
        /// ResponseID is column 0, ComplianceID 3, ForeignCurrencyID 6, and the flag columns 15 to
        /// 21. Inserting, removing or reordering a column in GetDataTable shifts these and makes
        /// ItemDataBound read the wrong field.
        /// </summary>
        private const int Index_ResponseID = 0;
        private const int Index_ComplianceID = 3;
        private const int Index_ForeignCurrencyID = 6;
        private const int Index_PriceRequired = 15;
        private const int Index_ComplianceRequired = 16;
        private const int Index_TextRequired = 17;
        private const int Index_DeliveryRequired = 18;
        private const int Index_CommissioningRequired = 19;
        private const int Index_HasRequirement = 20;
        private const int Index_VendorMayEditUnits = 21;

        /// <summary>
        /// Skins are applied only on the first request; on postbacks the controls keep the skin
        /// restored from view state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                RadEditor1.Skin = Skin(false, false);
                RadCalendar1.Skin = Skin(false, false);
                RadGrid1.Skin = Skin(false, false);
            }
        }

        /// <summary>
        /// This function will initialize and build the Vendor Submission Grid
        /// </summary>
        public void Initialize()
        {

            // The document comes from the DocumentID query value; Convert.ToInt32 turns a missing
            // value into 0. UserID is passed so the document loads in the current user's context.
            Document doc = new Document(Convert.ToInt32(Request.QueryString["DocumentID"]), UserID);
            DataSet ds = GetDataTable();
            string strLevel = "";
            // Only the direct subheadings are handled here with an empty level prefix; deeper
            // headings go through BuildGrid, which adds one dash per level. Rows are added in
            // pre-order, so each heading's rows come before all rows of its descendants.
            foreach (Heading h in doc.Subheadings)
            {
                // The selected vendor is read from session for every heading, so Responses and
                // GetValidatedName below work against that vendor's unit; a missing session value
                // becomes 0.
                h.SelectedVendorUnitID = Convert.ToInt32(Session["SelectedVendorID"]);
                // A heading counts as having requirements when it has any paragraphs: a count of 3
                // converts to true, a count of 0 to false. hasPR then gates every required flag in
                // the row.
                bool hasPR = Convert.ToBoolean(h.Paragraphs.Count);

                if (hasPR)
                {
                    // A heading with several responses yields several rows that share the same
                    // heading name and requirement text but differ in their response values.
                    foreach (Response r in h.Responses)
                    {                     
                        DataRow headingRow = ds.Tables[0].NewRow();

                        headingRow["ResponseID"] = r.ID;
                        // The level prefix is empty at this depth, so a top-level name shows as
                        // is; in BuildGrid a child shows as "-Name" and a grandchild as "--Name".
                        headingRow["HeadingName"] = string.Format("{0}{1}", strLevel, h.GetValidatedName(Convert.ToInt32(Session["SelectedVendorID"]), false));
                        headingRow["Requirement"] = h.GetRequirementText(UserID);
                        headingRow["ComplianceID"] = r.ComplianceID;
                        // Stored response text is shown as entered. With no text, a heading that
                        // demands a compliance choice whose response is marked NA gets a red
                        // localized prompt asking for a reason; any other empty response shows
                        // blank.
                        if (r.Text.Length != 0)
                            headingRow["ResponseText"] = r.Text;
                        else
                        {
                            if (h.ComplianceSelectRequired && r.ComplianceID == (int)Constants.CompliantType.NA)
                                headingRow["ResponseText"] = "<span style=\"color:red\">" + GetLocalResourceObject("EnterReason").ToString() + "</span>";
                            else
                                headingRow["ResponseText"] = "";
                        }
                        headingRow["LocalCost"] = r.LocalCostComponent;
                        headingRow["ForeignCurrencyID"] = r.CurrencyID;
                        headingRow["ForeignCost"] = r.ForeignCurrencyComponent;

                        headingRow["Units"] = r.Units;
                        headingRow["UOMID"] = h.UomID;
                        headingRow["Price"] = r.Price;
                        headingRow["DeliveryDate"] = r.PromDate;
                        headingRow["DeliveryDays"] = r.DeliveryDays;
                        headingRow["CommissioningDate"] = r.PromComDate;
                        headingRow["CommissioningDays"] = r.CommissionDays;
                        // These flags decide in ItemDataBound which inputs stay visible per row.
                        // Text is required when the heading needs a compliance choice, a response
                        // or a vendor price; for example a heading needing only a price still
                        // shows the response cell.
                        headingRow["PriceRequired"] = hasPR && h.VendorPriceReq;
                        headingRow["ComplianceRequired"] = hasPR && h.ComplianceSelectRequired;
                        headingRow["TextRequired"] = hasPR && (h.ComplianceSelectRequired || h.ResponseRequired || h.VendorPriceReq);
                        // A requirement exists when either an absolute date is set (anything other
                        // than DateTime.MinValue) or a nonzero relative day count is set;
                        // commissioning follows the same rule on the next line.
                        headingRow["DeliveryRequired"] = hasPR && (h.ReqDate != DateTime.MinValue || h.ReqDeliveryDays != 0);
                        headingRow["CommissioningRequired"] = hasPR && (h.ReqComDate != DateTime.MinValue || h.ReqCommissionDays != 0);
                        headingRow["HasRequirement"] = hasPR;
                        // The ternary just copies the boolean; the row keeps the heading's
                        // unit-edit permission even though the Price block of ItemDataBound only
                        // consults it when pricing is required.
                        headingRow["VendorMayEditUnits"] = (h.AllowVendorUnitEdit ? true : false);
                        headingRow["UomName"] = h.UomName;
                        ds.Tables[0].Rows.Add(headingRow);
                    }
                }
                else
                {                 
                    // A heading without paragraphs still gets one placeholder row so it appears in
                    // the tree. Its ResponseID column holds the heading's own ID, because no
                    // response exists, and all required flags are false, so ItemDataBound hides
                    // every input on it.
                    DataRow noComplianceHeadingRow = ds.Tables[0].NewRow();
                    noComplianceHeadingRow["ResponseID"] = h.ID;
                    noComplianceHeadingRow["HeadingName"] = string.Format("{0}{1}", strLevel, h.GetValidatedName(Convert.ToInt32(Session["SelectedVendorID"]), false));
                    noComplianceHeadingRow["Requirement"] = "";
                    noComplianceHeadingRow["ComplianceID"] = 0;
                    noComplianceHeadingRow["ResponseText"] = "";
                    noComplianceHeadingRow["LocalCost"] = 0;
                    noComplianceHeadingRow["ForeignCurrencyID"] = 0;
                    noComplianceHeadingRow["ForeignCost"] = 0;

                    noComplianceHeadingRow["Units"] = 0;
                    noComplianceHeadingRow["UOMID"] = 0;
                    noComplianceHeadingRow["Price"] = 0;
                    noComplianceHeadingRow["DeliveryDate"] = DateTime.MinValue;
                    noComplianceHeadingRow["DeliveryDays"] = 0;
                    noComplianceHeadingRow["CommissioningDate"] = DateTime.MinValue;
                    noComplianceHeadingRow["CommissioningDays"] = 0;
                    noComplianceHeadingRow["PriceRequired"] = false;
                    noComplianceHeadingRow["ComplianceRequired"] = false;
                    noComplianceHeadingRow["TextRequired"] = false;
                    noComplianceHeadingRow["DeliveryRequired"] = false;
                    noComplianceHeadingRow["CommissioningRequired"] = false;
                    noComplianceHeadingRow["HasRequirement"] = false;
                    noComplianceHeadingRow["VendorMayEditUnits"] = (h.AllowVendorUnitEdit ? true : false);
                    noComplianceHeadingRow["UomName"] = "";
                    ds.Tables[0].Rows.Add(noComplianceHeadingRow);
                }

                // Each child level is handed to BuildGrid with the current prefix, and BuildGrid
                // adds its own dash before naming the child; ds is shared, so every level appends
                // to the same table.
                foreach (Heading childLevel in h.SubHeadings)
                {
                    BuildGrid(childLevel, strLevel, ref ds);
                }
            }

            // Column visibility is decided before DataBind on purpose: RadGrid1_ItemDataBound
            // reads each column's Visible flag while rows bind, so binding first would style rows
            // as if every column were shown.
            BindResponseHeadings();
            BindDeliveryHeadings();
            BindPricingHeadings();
            RadGrid1.DataSource = ds.Tables[0].DefaultView;
            RadGrid1.DataBind();
        }

        /// <summary>
        /// Iterate thru headings
        /// </summary>
        void BuildGrid(Heading oHeading, string strLevel, ref DataSet ds)
        {
            // The prefix grows by one dash for each level and is passed down by value, so siblings
            // at the same depth share a prefix: a child of a top heading gets "-", its own child
            // "--".
            strLevel = strLevel + "-";
            // Same selected-vendor context as in Initialize; it must be set before Responses and
            // GetValidatedName are read for this heading.
            oHeading.SelectedVendorUnitID = Convert.ToInt32(Session["SelectedVendorID"]);
            // Same paragraph-count test as at the top level: any paragraph means the heading
            // carries requirements and its responses get rows.
            bool hasPR = Convert.ToBoolean(oHeading.Paragraphs.Count);

            if (hasPR)
            {
                foreach (Response r in oHeading.Responses)
                {                   
                    DataRow headingRow = ds.Tables[0].NewRow();

                    headingRow["ResponseID"] = r.ID;
                    headingRow["HeadingName"] = string.Format("{0}{1}", strLevel, oHeading.GetValidatedName(Convert.ToInt32(Session["SelectedVendorID"]), false));
                    headingRow["Requirement"] = oHeading.GetRequirementText(UserID);
                    headingRow["ComplianceID"] = r.ComplianceID;
                    if (r.Text.Length != 0)
                        headingRow["ResponseText"] = r.Text;
                    else
                    {
                        if (oHeading.ComplianceSelectRequired && r.ComplianceID == (int)Constants.CompliantType.NA)
                            headingRow["ResponseText"] = "<span style=\"color:red\">" + GetLocalResourceObject("EnterReason").ToString() + "</span>";
                        else
                            headingRow["ResponseText"] = "";
                    }
                    headingRow["LocalCost"] = r.LocalCostComponent;
                    headingRow["ForeignCurrencyID"] = r.CurrencyID;
                    headingRow["ForeignCost"] = r.ForeignCurrencyComponent;

                    headingRow["Units"] = r.Units;
                    headingRow["UOMID"] = oHeading.UomID;
                    headingRow["Price"] = r.Price;
                    headingRow["DeliveryDate"] = r.PromDate;
                    headingRow["DeliveryDays"] = r.DeliveryDays;
                    headingRow["CommissioningDate"] = r.PromComDate;
                    headingRow["CommissioningDays"] = r.CommissionDays;
                    headingRow["PriceRequired"] = hasPR && oHeading.VendorPriceReq;
                    headingRow["ComplianceRequired"] = hasPR && oHeading.ComplianceSelectRequired;
                    headingRow["TextRequired"] = hasPR && (oHeading.ComplianceSelectRequired || oHeading.ResponseRequired || oHeading.VendorPriceReq);
                    headingRow["DeliveryRequired"] = hasPR && (oHeading.ReqDate != DateTime.MinValue || oHeading.ReqDeliveryDays != 0);
                    headingRow["CommissioningRequired"] = hasPR && (oHeading.ReqComDate != DateTime.MinValue || oHeading.ReqCommissionDays != 0);
                    headingRow["HasRequirement"] = hasPR;
                    headingRow["VendorMayEditUnits"] = (oHeading.AllowVendorUnitEdit ? true : false);
                    headingRow["UomName"] = oHeading.UomName;
                    ds.Tables[0].Rows.Add(headingRow);
                }
            }
            else
            {
                DataRow noComplianceHeadingRow = ds.Tables[0].NewRow();
                noComplianceHeadingRow["ResponseID"] = oHeading.ID;
                noComplianceHeadingRow["HeadingName"] = string.Format("{0}{1}", strLevel, oHeading.GetValidatedName(Convert.ToInt32(Session["SelectedVendorID"]), false));
                noComplianceHeadingRow["Requirement"] = "";
                noComplianceHeadingRow["ComplianceID"] = 0;
                noComplianceHeadingRow["ResponseText"] = "";
                noComplianceHeadingRow["LocalCost"] = 0;
                noComplianceHeadingRow["ForeignCurrencyID"] = 0;
                noComplianceHeadingRow["ForeignCost"] = 0;

                noComplianceHeadingRow["Units"] = 0;
                noComplianceHeadingRow["UOMID"] = 0;
                noComplianceHeadingRow["Price"] = 0;
                noComplianceHeadingRow["DeliveryDate"] = DateTime.MinValue;
                noComplianceHeadingRow["DeliveryDays"] = 0;
                noComplianceHeadingRow["CommissioningDate"] = DateTime.MinValue;
                noComplianceHeadingRow["CommissioningDays"] = 0;
                noComplianceHeadingRow["PriceRequired"] = false;
                noComplianceHeadingRow["ComplianceRequired"] = false;
                noComplianceHeadingRow["TextRequired"] = false;
                noComplianceHeadingRow["DeliveryRequired"] = false;
                noComplianceHeadingRow["CommissioningRequired"] = false;
                noComplianceHeadingRow["HasRequirement"] = false;
                // At nested levels a heading without paragraphs always gets false here, where the
                // top level copies the heading's unit-edit setting; either way no inputs are shown
                // for such rows.
                noComplianceHeadingRow["VendorMayEditUnits"] = false;
                noComplianceHeadingRow["UomName"] = "";
                ds.Tables[0].Rows.Add(noComplianceHeadingRow);
            }

            // The recursion ends at headings whose SubHeadings collection is empty; the depth of
            // the tree sets how long the level prefix gets.
            foreach (Heading childLevel in oHeading.SubHeadings)
            {
                BuildGrid(childLevel, strLevel, ref ds);
            }
        }

        /// <summary>
        /// Check whether pricing is required in the document
        /// </summary>
        void BindPricingHeadings()
        {
            // Without any pricing requirement in the document all four cost-related columns are
            // hidden, which also makes ItemDataBound skip its forex and price styling for every
            // row.
            if (!Document.HasPricingRequirement(Convert.ToInt32(Request.QueryString["DocumentID"])))
            {
                RadGrid1.MasterTableView.GetColumn("LocalComponent").Visible = false;
                RadGrid1.MasterTableView.GetColumn("ForeignComponent").Visible = false;
                RadGrid1.MasterTableView.GetColumn("Units").Visible = false;
                RadGrid1.MasterTableView.GetColumn("Price").Visible = false;
            }
            else
            {
                // check whether foreign currency uses are allowed on the current project
                if (!Project.GetIsForeignCurrencySupported(Document.GetProjectID(Convert.ToInt32(Request.QueryString["DocumentID"]))))
                {
                    // The foreign cost column is hidden for projects that do not allow foreign
                    // currency, while local cost, units and price stay visible.
                    RadGrid1.MasterTableView.GetColumn("ForeignComponent").Visible = false;
                }

                // The local cost header is a localized format string with one placeholder, filled
                // with the project's currency symbol; the project is looked up through the
                // document ID again.
                RadGrid1.MasterTableView.GetColumn("LocalComponent").HeaderText = string.Format(GetLocalResourceObject("GridTemplateColumnResource5.HeaderText").ToString(), Project.GetCurrencySymbol(Document.GetProjectID(Convert.ToInt32(Request.QueryString["DocumentID"]))));
            }
        }

        /// <summary>
        /// Check whether responses are required in the document
        /// </summary>
        void BindResponseHeadings()
        {
            // Responses are allowed when the document asks for compliance, text or pricing. The
            // branches below reduce to three outcomes: any compliance requirement keeps both
            // columns; text or pricing without compliance hides only Compliance; none of the three
            // hides Compliance and Response.
            bool allowedToRespond = false;
            if (Document.HasComplianceRequirement(Convert.ToInt32(Request.QueryString["DocumentID"]))
                || Document.HasTextRequirement(Convert.ToInt32(Request.QueryString["DocumentID"]))
                || Document.HasPricingRequirement(Convert.ToInt32(Request.QueryString["DocumentID"])))
                allowedToRespond = true;

            // Both of the first two branches return as soon as the document has a compliance
            // requirement, so in that case the Compliance and Response columns keep the visibility
            // set in markup.
            if (allowedToRespond && Document.HasComplianceRequirement(Convert.ToInt32(Request.QueryString["DocumentID"])))
                return;
            else if (Document.HasComplianceRequirement(Convert.ToInt32(Request.QueryString["DocumentID"])))
                return;
            else if (allowedToRespond)
                RadGrid1.MasterTableView.GetColumn("Compliance").Visible = false;
            else
            {
                RadGrid1.MasterTableView.GetColumn("Compliance").Visible = false;
                RadGrid1.MasterTableView.GetColumn("Response").Visible = false;
            }
        }

        /// <summary>
        /// Check whether delivery dates or commissioning dates are required in the document
        /// </summary>
        void BindDeliveryHeadings()
        {
            // Delivery and commissioning are handled independently: each pair of date and
            // relative-day columns is hidden as a unit when the document has no such requirement,
            // and ItemDataBound relies on the two columns of a pair being visible together.
            if (!Document.HasCommissioningRequirement(Convert.ToInt32(Request.QueryString["DocumentID"])))
            {
                RadGrid1.MasterTableView.GetColumn("CommissioningDate").Visible = false;
                RadGrid1.MasterTableView.GetColumn("RelativeCommissioning").Visible = false;
            }
            if (!Document.HasDeliveryRequirement(Convert.ToInt32(Request.QueryString["DocumentID"])))
            {
                RadGrid1.MasterTableView.GetColumn("DeliveryDate").Visible = false;
                RadGrid1.MasterTableView.GetColumn("RelativeDelivery").Visible = false;
            }
        }

        /// <summary>
        /// This function will generate our essential datatable
        /// </summary>
        DataSet GetDataTable()
        {
            // The table has one column per field of a row, and their order defines the Index_
            // constants at the top of the class; ItemDataBound reads flags by those positions
            // rather than by name.
            DataSet ds = new DataSet();
            ds.Tables.Add(new DataTable());

            DataColumn IDColumn = new DataColumn();
            IDColumn.DataType = System.Type.GetType("System.Int32");
            IDColumn.ColumnName = "ResponseID";
            ds.Tables[0].Columns.Add(IDColumn);

            DataColumn HeadingColumn = new DataColumn();
            HeadingColumn.DataType = System.Type.GetType("System.String");
            HeadingColumn.ColumnName = "HeadingName";
            ds.Tables[0].Columns.Add(HeadingColumn);

            DataColumn RequirementColumn = new DataColumn();
            RequirementColumn.DataType = System.Type.GetType("System.String");
            RequirementColumn.ColumnName = "Requirement";
            ds.Tables[0].Columns.Add(RequirementColumn);

            DataColumn CompliantTypeColumn = new DataColumn();
            CompliantTypeColumn.DataType = System.Type.GetType("System.Int32");
            CompliantTypeColumn.ColumnName = "ComplianceID";
            ds.Tables[0].Columns.Add(CompliantTypeColumn);

            DataColumn ResponseTextColumn = new DataColumn();
            ResponseTextColumn.DataType = System.Type.GetType("System.String");
            ResponseTextColumn.ColumnName = "ResponseText";
            ds.Tables[0].Columns.Add(ResponseTextColumn);

            // Costs, units and price are stored as Double in the table even though the response's
            // cost components and units are decimal in the Ajax handler.
            DataColumn LocalComponentColumn = new DataColumn();
            LocalComponentColumn.DataType = System.Type.GetType("System.Double");
            LocalComponentColumn.ColumnName = "LocalCost";
            ds.Tables[0].Columns.Add(LocalComponentColumn);

            DataColumn ForeignCurrencyIDColumn = new DataColumn();
            ForeignCurrencyIDColumn.DataType = System.Type.GetType("System.Int32");
            ForeignCurrencyIDColumn.ColumnName = "ForeignCurrencyID";
            ds.Tables[0].Columns.Add(ForeignCurrencyIDColumn);

            DataColumn ForeignComponentColumn = new DataColumn();
            ForeignComponentColumn.DataType = System.Type.GetType("System.Double");
            ForeignComponentColumn.ColumnName = "ForeignCost";
            ds.Tables[0].Columns.Add(ForeignComponentColumn);

            DataColumn UnitsColumn = new DataColumn();
            UnitsColumn.DataType = System.Type.GetType("System.Double");
            UnitsColumn.ColumnName = "Units";
            ds.Tables[0].Columns.Add(UnitsColumn);

            DataColumn UOMIDColumn = new DataColumn();
            UOMIDColumn.DataType = System.Type.GetType("System.Int32");
            UOMIDColumn.ColumnName = "UOMID";
            ds.Tables[0].Columns.Add(UOMIDColumn);

            DataColumn PriceColumn = new DataColumn();
            PriceColumn.DataType = System.Type.GetType("System.Double");
            PriceColumn.ColumnName = "Price";
            ds.Tables[0].Columns.Add(PriceColumn);

            // Unset dates are stored as DateTime.MinValue rather than DBNull, matching how
            // responses and headings mark a missing date throughout this class.
            DataColumn DeliveryDateColumn = new DataColumn();
            DeliveryDateColumn.DataType = System.Type.GetType("System.DateTime");
            DeliveryDateColumn.ColumnName = "DeliveryDate";
            ds.Tables[0].Columns.Add(DeliveryDateColumn);

            DataColumn DeliveryDaysColumn = new DataColumn();
            DeliveryDaysColumn.DataType = System.Type.GetType("System.Int32");
            DeliveryDaysColumn.ColumnName = "DeliveryDays";
            ds.Tables[0].Columns.Add(DeliveryDaysColumn);

            DataColumn CommissioningDateColumn = new DataColumn();
            CommissioningDateColumn.DataType = System.Type.GetType("System.DateTime");
            CommissioningDateColumn.ColumnName = "CommissioningDate";
            ds.Tables[0].Columns.Add(CommissioningDateColumn);

            DataColumn CommissioningDaysColumn = new DataColumn();
            CommissioningDaysColumn.DataType = System.Type.GetType("System.Int32");
            CommissioningDaysColumn.ColumnName = "CommissioningDays";
            ds.Tables[0].Columns.Add(CommissioningDaysColumn);

            // The seven Boolean columns from here on are the per-row flags read by
            // RadGrid1_ItemDataBound; their positions 15 to 21 must stay in step with the Index_
            // constants.
            DataColumn PriceRequiredColumn = new DataColumn();
            PriceRequiredColumn.DataType = System.Type.GetType("System.Boolean");
            PriceRequiredColumn.ColumnName = "PriceRequired";
            ds.Tables[0].Columns.Add(PriceRequiredColumn);

            DataColumn ComplianceRequiredColumn = new DataColumn();
            ComplianceRequiredColumn.DataType = System.Type.GetType("System.Boolean");
            ComplianceRequiredColumn.ColumnName = "ComplianceRequired";
            ds.Tables[0].Columns.Add(ComplianceRequiredColumn);

            DataColumn TextRequiredColumn = new DataColumn();
            TextRequiredColumn.DataType = System.Type.GetType("System.Boolean");
            TextRequiredColumn.ColumnName = "TextRequired";
            ds.Tables[0].Columns.Add(TextRequiredColumn);

            DataColumn DeliveryRequiredColumn = new DataColumn();
            DeliveryRequiredColumn.DataType = System.Type.GetType("System.Boolean");
            DeliveryRequiredColumn.ColumnName = "DeliveryRequired";
            ds.Tables[0].Columns.Add(DeliveryRequiredColumn);

            DataColumn CommissioningRequiredColumn = new DataColumn();
            CommissioningRequiredColumn.DataType = System.Type.GetType("System.Boolean");
            CommissioningRequiredColumn.ColumnName = "CommissioningRequired";
            ds.Tables[0].Columns.Add(CommissioningRequiredColumn);

            DataColumn HasRequirementColumn = new DataColumn();
            HasRequirementColumn.DataType = System.Type.GetType("System.Boolean");
            HasRequirementColumn.ColumnName = "HasRequirement";
            ds.Tables[0].Columns.Add(HasRequirementColumn);

            DataColumn VendorMayEditUnitsColumn = new DataColumn();
            VendorMayEditUnitsColumn.DataType = System.Type.GetType("System.Boolean");
            VendorMayEditUnitsColumn.ColumnName = "VendorMayEditUnits";
            ds.Tables[0].Columns.Add(VendorMayEditUnitsColumn);

            DataColumn UomNameColumn = new DataColumn();
            UomNameColumn.DataType = System.Type.GetType("System.String");
            UomNameColumn.ColumnName = "UomName";
            ds.Tables[0].Columns.Add(UomNameColumn);

            return ds;
        }

        protected string GetButtons(int iResponseID)
        {
            // Placeholders {0} to {5} are filled below with the project ID, the response's heading
            // ID, the selected vendor, the localized image alt text, the literal MESSENGER and the
            // response ID; {3} sits in the alt attribute while the others feed the client click
            // handler.
            string button = "<a href=\"javascript:void(0);\" onclick=\"VendorSubmissionGrid.onHeadingItemClientClicking({0},{1},{2},'{4}',{5});\"><img src=\"./App_Themes/elreNo/img/icons/MailBtn24.gif\" alt=\"{3}\" class=\"elreNo_HelpGif\" /></a>";

            // ProjectID is read through Request, which also searches form and cookie values, and a
            // missing value becomes 0.
            return string.Format(button, Convert.ToInt32(Request["ProjectID"]), BeldeRen.Response.GetHeadingID(iResponseID), Convert.ToInt32(Session["SelectedVendorID"]), GetLocalResourceObject("Messenger").ToString(), "MESSENGER", iResponseID);
        }

        #region Calendaring

        /// <summary>
        /// Get the price string of a response
        /// </summary>
        protected string GetPrice(int iResponseID)
        {
            // Loads the response by ID with an empty user string and delegates to
            // GetPrice(Response); it is meant for markup binding expressions that only have the
            // row's ResponseID.
            Response r = new Response(iResponseID, "");
            return GetPrice(r);
        }

        /// <summary>
        /// Given a response, get the delivery date string
        /// </summary>
        protected string GetDeliveryDateString(int iResponseID)
        {
            // Loads the response in the current user's context before formatting; each call
            // fetches the response anew.
            Response r = new Response(iResponseID, UserID);
            return GetDeliveryDateString(r);
        }

        protected string GetDeliveryDateString(Response r)
        {
            // Three outcomes: a promised date shows the response's formatted date; no date and
            // zero days shows the localized prompt in red; no date but a day count shows the same
            // prompt without the red style, since the relative value already answers the
            // requirement.
            if (r.PromDate == DateTime.MinValue)
            {
                if (r.DeliveryDays == 0)
                {
                    return "<span class=\"elreNo_RedText\">" + GetLocalResourceObject("EnterDate").ToString() + "</span>";
                }
                else
                {
                    return GetLocalResourceObject("EnterDate").ToString();
                }
            }
            else
            {
                return r.PromDateString;
            }
        }

        protected string GetCommissioningDateString(int iResponseID)
        {
            Response r = new Response(iResponseID, UserID);
            return GetCommissioningDateString(r);
        }

        protected string GetCommissioningDateString(Response r)
        {
            // Mirrors GetDeliveryDateString using the promised commissioning date and commission
            // days.
            if (r.PromComDate == DateTime.MinValue)
            {
                if (r.CommissionDays == 0)
                {
                    return "<span class=\"elreNo_RedText\">" + GetLocalResourceObject("EnterDate").ToString() + "</span>";
                }
                else
                {
                    return GetLocalResourceObject("EnterDate").ToString();
                }
            }
            else
            {
                return r.PromComDateString;
            }
        }

        /// <summary>
        /// Given a heading, get a string representing the delivery requirements
        /// </summary>
        protected string GetDeliveryRequirement(int iResponseID)
        {
            string strTempResult = "";
            // The heading is found through the response; when the heading has no delivery
            // requirement the result is an empty string.
            Heading h = new Heading(BeldeRen.Response.GetHeadingID(iResponseID), UserID);
            if (Heading.HasDeliveryRequirement(h.ID))
                strTempResult = GetDeliveryRequirement(h);
            return strTempResult;
        }

        /// <summary>
        /// Given a heading, get a string representing the delivery requirements
        /// </summary>
        protected string GetDeliveryRequirement(Heading oHeading)
        {
            // An absolute required date takes precedence; otherwise the relative form is shown.
            // For example, with no date and ReqDeliveryDays of 14 the DeliveryAfter resource is
            // formatted with 14.
            if (oHeading.ReqDate != DateTime.MinValue)
                return string.Format(GetLocalResourceObject("DeliveryOn").ToString(), oHeading.ReqDateString);
            else
                return string.Format(GetLocalResourceObject("DeliveryAfter").ToString(), oHeading.ReqDeliveryDays);
        }

        /// <summary>
        /// Given a heading, get a string representing the commissioning requirements
        /// </summary>
        protected string GetCommissioningRequirement(int iResponseID)
        {
            string strTempResult = "";
            // Same lookup as the delivery variant; an empty string comes back when the heading has
            // no commissioning requirement.
            Heading h = new Heading(BeldeRen.Response.GetHeadingID(iResponseID), UserID);
            if (Heading.HasCommissioningRequirement(h.ID))
                strTempResult = GetCommissioningRequirement(h);
            return strTempResult;
        }

        /// <summary>
        /// Given a heading, get a string representing the commissioning requirements
        /// </summary>
        protected string GetCommissioningRequirement(Heading oHeading)
        {
            // Absolute required commissioning date first, otherwise the CommissioningAfter text
            // with the required day count as its single argument.
            if (oHeading.ReqComDate != DateTime.MinValue)
                return string.Format(GetLocalResourceObject("CommissioningBefore").ToString(), oHeading.ReqComDateString);
            else
                return string.Format(GetLocalResourceObject("CommissioningAfter").ToString(), oHeading.ReqCommissionDays);
        }

        /// <summary>
        /// Get the promised delivery date as a year,month,day triplet
        /// </summary>
        protected string GetDeliveryDateTriplet(int iResponseID)
        {
            Response r = new Response(iResponseID, "");
            return GetDeliveryDateTriplet(r);
        }

        private string GetDeliveryDateTriplet(Response oResponse)
        {
            // "0,0,0" marks an unset promised date; otherwise year, month and day are joined with
            // commas without zero padding, so month 3 gives "3" rather than "03". The result is a
            // year,month,day string for client-side date use.
            string strTempResult = "0,0,0";
            DateTime myDate = oResponse.PromDate;
            if (myDate != DateTime.MinValue)
                strTempResult = myDate.Year.ToString() + "," + myDate.Month.ToString() + "," + myDate.Day.ToString();

            return strTempResult;
        }

        /// <summary>
        /// Get the promised commissioning date as a year,month,day triplet
        /// </summary>
        protected string GetCommissioningDateTriplet(int iResponseID)
        {
            Response r = new Response(iResponseID, "");
            return GetCommissioningDateTriplet(r);
        }

        private string GetCommissioningDateTriplet(Response oResponse)
        {
            // Same encoding as the delivery triplet, taken from the promised commissioning date.
            string strTempResult = "0,0,0";

            DateTime myDate = oResponse.PromComDate;
            if (myDate != DateTime.MinValue)
                strTempResult = myDate.Year.ToString() + "," + myDate.Month.ToString() + "," + myDate.Day.ToString();

            return strTempResult;
        }

        protected string GetPrice(Response oResponse)
        {
            // The total is always price times units in the project's currency format. For example,
            // Price 12.5 and Units 4 format 50. The split form below applies only when the project
            // supports foreign currency and the response has a nonzero foreign component.
            int projectID = oResponse.ProjectID;
            string strTemp = string.Empty;
            if (Project.GetIsForeignCurrencySupported(projectID))
            {
                if (oResponse.ForeignCurrencyComponent == 0)
                {
                    // With foreign currency allowed but no foreign component, only the local total
                    // is shown, with a leading space like the non-foreign branch.
                    strTemp = string.Format(" {0}", (oResponse.Price * oResponse.Units).ToString(Project.GetCurrencyFormat(projectID)));
                }
                else
                {
                    string strForeignTotal = string.Format(string.Format("<br>({0})<BR />", (oResponse.Price * oResponse.Units).ToString(Project.GetCurrencyFormat(projectID))));
                    // Each component is multiplied by units: local cost 10, foreign 2.5 and units
                    // 4 give the local amount 40, then the foreign amount 10.00 prefixed by the
                    // response currency's symbol, then the overall total 50 in parentheses on a
                    // new line from strForeignTotal.
                    strTemp = string.Format("{0} + {1} {2}", (oResponse.LocalCostComponent * oResponse.Units).ToString(Project.GetCurrencyFormat(projectID)), (oResponse.ForeignCurrencyComponent * oResponse.Units).ToString(string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(oResponse.CurrencyID))), strForeignTotal);
                }
            }
            else
            {
                strTemp = string.Format(" {0}", (oResponse.Price * oResponse.Units).ToString(Project.GetCurrencyFormat(projectID)));
            }

            return strTemp;
        }

        private string GetParagraphDetailAttachments(ParagraphDetail oPD)
        {
            // Builds one link per attachment on its own line; the URL is attribute-encoded and the
            // name HTML-encoded before they go into the markup, and no attachments give an empty
            // string.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (Attachment oAttachment in oPD.Attachments)
            {
                sb.AppendFormat("<br /><a href=\"{0}\" target=\"_blank\">{1}</a>", HttpUtility.HtmlAttributeEncode(oAttachment.Url), HttpUtility.HtmlEncode(oAttachment.Name));
            }
            return sb.ToString();
        }

        /// <summary>
        /// This function will load the supported foreign currency list of the project
        /// </summary>
        private BeldeRen.CurrencyList GetForexList()
        {
            // A new list is loaded from ProjectID in the query string on every call, so each data
            // row whose forex list is bound triggers its own load.
            BeldeRen.CurrencyList foreCList = new BeldeRen.CurrencyList();
            foreCList.LoadSupportedCurrencies(Convert.ToInt32(Request.QueryString["ProjectID"]));
            return foreCList;
        }

        /// <summary>
        /// Save the values sent by the client's ajax requests
        /// </summary>
        protected void RadAjaxPanel1_AjaxRequest(object sender, AjaxRequestEventArgs e)
        {
            string strEventArgument = e.Argument;
            // The argument has the form COMMAND|responseID|subcommand|value. Parts 2 and 3 are
            // read before the command is examined, so every command must send at least four parts
            // even when it does not use them; fewer parts throw an IndexOutOfRangeException.
            string[] tokens = strEventArgument.Split('|');
            string EventArgument2 = tokens[2];
            int responseID = Convert.ToInt32(tokens[1]);
            string EventArgument3 = tokens[3];
            bool isPrice = false;

            Response r = new Response(responseID, "");
            // a vendor changes only its own unit's responses
            if (BeldeRen.User.isVendorUser(UserID) && r.VendorID != BeldeRen.User.GetUnitID(UserID))
                return;
            // The project and heading are loaded for every command, because validation reads the
            // heading's requirements and the closing steps read the project's submission status.
            Project project = new Project(r.ProjectID, UserID);
            Heading h = new Heading(r.HeadingID, UserID);

            switch (tokens[0])
            {
                case "SAVEEDITOR":
                    #region
                    // The editor's content becomes the response text, and the cell is rewritten
                    // with that text and the response's attachments; JavaScriptStringEncode
                    // escapes quotes so the text can sit inside the single-quoted script literal.
                    r.Text = RadEditor1.Content;
                    RegisterJavaScript(string.Format("document.getElementById('Content_{0}').innerHTML = '{1}{2}'; ", tokens[1], HttpUtility.JavaScriptStringEncode(r.Text),r.GetResponseAttachments()));
                    break;
                    #endregion
                case "UPDATECURRENCY":
                    #region
                    // Only the response's currency is changed; isPrice makes the closing step
                    // redraw the price total with the new currency symbol.
                    r.CurrencyID = Convert.ToInt32(EventArgument3);
                    isPrice = true;
                    break;
                    #endregion
                case "SAVERESPONSE":
                    #region
                    switch (EventArgument2)
                    {
                        // SUBMISSION changes no data; it redraws the content cell: the text if
                        // any, a red request for a reason when a compliance choice is required and
                        // none or NA is chosen, and otherwise an empty cell.
                        case "SUBMISSION":
                            if (r.Text != "")
                            {
                                RegisterJavaScript(string.Format("document.getElementById('Content_{0}').innerHTML = '{1}'; ", tokens[1], HttpUtility.JavaScriptStringEncode(r.Text)));
                            }
                            else if (h.ComplianceSelectRequired && (r.ComplianceID == 0 || r.ComplianceID == (int)Constants.CompliantType.NA))
                            {
                                RegisterJavaScript(string.Format("document.getElementById('Content_{0}').innerHTML = '<span style=\"color:red\">" + GetLocalResourceObject("EnterReason").ToString() + "</span>'; ", r.ID));
                            }
                            else
                            {
                                RegisterJavaScript(string.Format("document.getElementById('Content_{0}').innerHTML = ''; ", r.ID));
                            }
                            break;
                        case "UNIT":
                            // Units are parsed as decimal without a try block, so text that is not
                            // a number throws out of the handler before the update stamps are set.
                            r.Units = Convert.ToDecimal(EventArgument3);
                            isPrice = true;
                            break;
                        case "LOCALPRICE":
                            try
                            {
                                // The value has the response currency's symbol removed before
                                // parsing and is stored as the foreign currency component; a value
                                // that still fails to parse is ignored by the empty catch, leaving
                                // the component and isPrice unchanged.
                                r.ForeignCurrencyComponent = Convert.ToDecimal(EventArgument3.Replace(r.CurrencySymbol, ""));
                                isPrice = true;
                            }
                            catch { }
                            break;
                        case "LOCALCOSTCOMPONENT":
                            try
                            {
                                // Here the project's currency symbol is stripped and the result
                                // stored as the local cost component; unparsable input is ignored
                                // the same way.
                                r.LocalCostComponent = Convert.ToDecimal(EventArgument3.Replace(project.CurrencySymbol, ""));
                                isPrice = true;
                            }
                            catch { }
                            break;
                        case "DELIVERYDAYS":
                            // Commissioning may not come before delivery: when commission days are
                            // already set and smaller than the new delivery days they are raised
                            // to the same number and the commissioning input on the page is
                            // updated. For example, commission 10 with delivery changed to 15 sets
                            // commission to 15.
                            if (r.CommissionDays != 0 && r.CommissionDays < Convert.ToInt32(EventArgument3))
                            {
                                r.CommissionDays = Convert.ToInt32(EventArgument3);
                                // need to update HTML
                                RegisterJavaScript(string.Format("document.getElementById('CommissioningDays_{0}').value = '{1}'; ", r.ID, EventArgument3));
                            }
                            // Validation only runs when the day count actually changes, and only
                            // for responses marked compliant; other responses may promise any
                            // number of days.
                            if (r.DeliveryDays != Convert.ToInt32(EventArgument3))      // number has changed
                            {
                                if (r.ComplianceID == (int)Constants.CompliantType.Compliant)       // check the validity of the number
                                {
                                    bool wasError = false;
                                    // The absolute check applies only when the heading's required
                                    // date is set and not before the current moment,
                                    // Globals.TimeZoneOffSet. With a required date 10 days ahead,
                                    // entering 12 days fails because the current moment plus 12
                                    // days lies after it.
                                    if (h.ReqDate >= Globals.TimeZoneOffSet && h.ReqDate != DateTime.MinValue)  // absolute
                                    {
                                        if (Globals.TimeZoneOffSet.AddDays(Convert.ToInt32(EventArgument3)) > h.ReqDate)  // value entered is later then other day?
                                            wasError = true;
                                    }
                                    // The relative check compares day counts directly: with
                                    // ReqDeliveryDays 30, entering 45 fails and 30 passes. On
                                    // failure the input is reset to the stored value, an alert is
                                    // shown and the handler returns without the update stamps or
                                    // heading redraw.
                                    if (h.ReqDeliveryDays > 0)// relative
                                    {
                                        if (Convert.ToInt32(EventArgument3) > h.ReqDeliveryDays)// other value is greater then the value entered
                                            wasError = true;
                                    }
                                    // alert the user that the value is wrong
                                    if (wasError)
                                    {
                                        RegisterJavaScript(string.Format("document.getElementById('DeliveryDays_{0}').value = '{1}'; ", r.ID, r.DeliveryDays));
                                        AlertDeliveryDateValidation();
                                        return;
                                    }
                                }
                                // A day count and a promised date are exclusive: setting days
                                // clears PromDate, and the cell then shows the plain prompt, or
                                // the red one when the new count is 0.
                                r.DeliveryDays = Convert.ToInt32(EventArgument3);
                                r.PromDate = DateTime.MinValue;
                                RegisterJavaScript(string.Format("document.getElementById('DeliveryContent_{0}').innerHTML = '{1}'; ", r.ID, GetDeliveryDateString(r)));
                            }
                            break;
                        case "COMMISSIONINGDAYS":
                            // A commissioning count below the delivery count is rejected with an
                            // alert and nothing is changed; a delivery count of 0 means no
                            // constraint. For example, delivery 20 and commissioning 15 is
                            // refused.
                            if (r.DeliveryDays != 0 && Convert.ToInt32(EventArgument3) < r.DeliveryDays)
                                Alert(GetLocalResourceObject("RelativeCommissioningDays").ToString());
                            else
                            {
                                if (r.CommissionDays != Convert.ToInt32(EventArgument3))      // number has changed
                                {
                                    if (r.ComplianceID == (int)Constants.CompliantType.Compliant)       // check the validity of the number
                                    {
                                        bool wasError = false;
                                        // Same absolute and relative checks as for delivery days,
                                        // against the heading's required commissioning date and
                                        // days; on failure the input is reset to the stored count
                                        // and the handler returns.
                                        if (h.ReqComDate >= Globals.TimeZoneOffSet && h.ReqComDate != DateTime.MinValue)  // absolute
                                        {
                                            if (Globals.TimeZoneOffSet.AddDays(Convert.ToInt32(EventArgument3)) > h.ReqComDate)  // value entered is later then other day?
                                                wasError = true;
                                        }
                                        if (h.ReqCommissionDays > 0)// relative
                                        {
                                            if (Convert.ToInt32(EventArgument3) > h.ReqCommissionDays)// other value is greater then the value entered
                                                wasError = true;
                                        }
                                        // alert the user that the value is wrong
                                        if (wasError)
                                        {
                                            RegisterJavaScript(string.Format("document.getElementById('CommissioningDays_{0}').value = '{1}'; ", r.ID, r.CommissionDays));
                                            AlertDeliveryDateValidation();
                                            return;
                                        }
                                    }
                                    // Setting the commission days clears the promised
                                    // commissioning date, the same exclusivity as for delivery.
                                    r.CommissionDays = Convert.ToInt32(EventArgument3);
                                    r.PromComDate = DateTime.MinValue;
                                    RegisterJavaScript(string.Format("document.getElementById('CommissioningContent_{0}').innerHTML = '{1}'; ", r.ID, GetCommissioningDateString(r)));
                                }
                            }
                            break;
                        default:
                            break;
                    }

                    break;
                    #endregion
                case "SAVEDATE_Delivery":
                    #region
                    // Dates before today's date are refused with an alert; break still falls
                    // through to the update stamps and heading redraw, with no date stored.
                    if (RadCalendar1.SelectedDate.Date < Globals.TimeZoneOffSet.Date)
                    {
                        Alert(GetLocalResourceObject("DeliveryDateMayNotInPast").ToString());
                        break;
                    }
                    // Requirement checks apply only when the heading demands a compliance choice
                    // and the response is compliant. A relative requirement of 30 days refuses a
                    // calendar date more than 30 days after the current moment; on failure the
                    // cell shows the stored date again and the handler returns.
                    if (h.ComplianceSelectRequired == true && r.ComplianceID == (int)Constants.CompliantType.Compliant)       // check the validity of the number
                    {
                        bool wasError = false;
                        if (h.ReqDate >= Globals.TimeZoneOffSet && h.ReqDate != DateTime.MinValue)  // absolute
                        {
                            if (RadCalendar1.SelectedDate > h.ReqDate)
                                wasError = true;
                        }
                        if (h.ReqDeliveryDays > 0)// relative
                        {
                            if (RadCalendar1.SelectedDate > Globals.TimeZoneOffSet.AddDays(h.ReqDeliveryDays))
                                wasError = true;
                        }
                        // alert the user that the value is wrong
                        if (wasError)
                        {
                            RegisterJavaScript(string.Format("document.getElementById('DeliveryContent_{0}').innerHTML = '{1}'; ", r.ID, r.PromDateString));
                            AlertDeliveryDateValidation();
                            return;
                        }
                    }
                    // A promised commissioning date earlier than the new delivery date is moved up
                    // to it, so commissioning never precedes delivery; for example commissioning
                    // on day 20 and delivery moved to day 25 sets commissioning to day 25 and
                    // redraws its cell.
                    if (r.PromComDate != DateTime.MinValue)
                    {
                        if (RadCalendar1.SelectedDate.Date > r.PromComDate)
                        {
                            r.PromComDate = RadCalendar1.SelectedDate.Date;
                            RegisterJavaScript(string.Format("document.getElementById('CommissioningContent_{0}').innerHTML = '{1}'; ", r.ID, r.PromComDateString));
                        }
                    }
                    // Setting an absolute delivery date resets the relative delivery days to 0 and
                    // clears the days input, keeping date and day count exclusive.
                    r.PromDate = RadCalendar1.SelectedDate.Date;
                    RegisterJavaScript(string.Format("document.getElementById('DeliveryContent_{0}').innerHTML = '{1}'; ", r.ID, r.PromDateString));
                    r.DeliveryDays = 0;
                    RegisterJavaScript(string.Format("document.getElementById('DeliveryDays_{0}').value = '0'; ", r.ID));
                    break;
                    #endregion
                case "SAVEDATE_Commissioning":
                    #region
                    // A commissioning date before the promised delivery date is refused with an
                    // alert and nothing is stored; with no promised delivery date any date passes
                    // this check.
                    if (r.PromDate != DateTime.MinValue)
                    {
                        if (RadCalendar1.SelectedDate.Date < r.PromDate)
                        {
                            Alert(GetLocalResourceObject("CommissioningDateMayNotBefore").ToString());
                            break;
                        }
                    }
                    // Same compliant-only checks against the heading's required commissioning date
                    // and days as the delivery date case, restoring the shown date on failure.
                    if (h.ComplianceSelectRequired == true && r.ComplianceID == (int)Constants.CompliantType.Compliant)       // check the validity of the number
                    {
                        bool wasError = false;
                        if (h.ReqComDate >= Globals.TimeZoneOffSet && h.ReqComDate != DateTime.MinValue)  // absolute
                        {
                            if (RadCalendar1.SelectedDate > h.ReqComDate)
                                wasError = true;
                        }
                        if (h.ReqCommissionDays > 0)// relative
                        {
                            if (RadCalendar1.SelectedDate > Globals.TimeZoneOffSet.AddDays(h.ReqCommissionDays))
                                wasError = true;
                        }
                        // alert the user that the value is wrong
                        if (wasError)
                        {
                            RegisterJavaScript(string.Format("document.getElementById('CommissioningContent_{0}').innerHTML = '{1}'; ", r.ID, r.PromComDateString));
                            AlertDeliveryDateValidation();
                            return;
                        }
                    }
                    // Storing the commissioning date resets the commission days to 0 and clears
                    // their input.
                    r.PromComDate = RadCalendar1.SelectedDate.Date;
                    RegisterJavaScript(string.Format("document.getElementById('CommissioningContent_{0}').innerHTML = '{1}'; ", r.ID, r.PromComDateString));
                    r.CommissionDays = 0;
                    RegisterJavaScript(string.Format("document.getElementById('CommissioningDays_{0}').value = '0'; ", r.ID));
                    break;
                    #endregion
                // Changes nothing; it runs only the shared closing steps, which stamp the response
                // and redraw its heading name.
                case "REFRESH_HEADING":
                    break;
                case "UPDATECOMPLIANT":
                    #region
                    // A compliance value of 0 is ignored. The new value is assigned to the
                    // response before the checks below, and the checks run only when it differs
                    // from the previous one.
                    if (Convert.ToInt32(EventArgument3) != 0)
                    {
                        int iCBox = r.ComplianceID;
                        r.ComplianceID = Convert.ToInt32(EventArgument3);
                        if (iCBox != Convert.ToInt32(EventArgument3)) // if new is different then update
                        {
                            // Choosing NA with no text on file alerts the user, opens the editor
                            // for this response and marks the content cell with the red request
                            // for a reason.
                            if (Convert.ToInt32(EventArgument3) == (int)Constants.CompliantType.NA)
                            {
                                if (r.Text == "")
                                {
                                    RegisterJavaScript(string.Format("alert('" + GetLocalResourceObject("EnterReason").ToString() + "'); VendorSubmissionGrid.ShowEditor({0}); ", r.ID));
                                    RegisterJavaScript(string.Format("document.getElementById('Content_{0}').innerHTML = '<span style=\"color:red\">" + GetLocalResourceObject("EnterReason").ToString() + "</span>'; ", r.ID));
                                }
                            }
                            else
                            {
                                // Any other choice re-checks every stored delivery and
                                // commissioning value, both dates and day counts, against the
                                // heading's absolute and relative requirements. For example,
                                // stored delivery days 40 against ReqDeliveryDays 30 fail, and the
                                // handler alerts and returns.
                                bool wasError = false;
                                if (h.ReqDate >= Globals.TimeZoneOffSet && h.ReqDate != DateTime.MinValue)  // absolute
                                {
                                    if (r.PromDate > h.ReqDate)  // value entered is later then other day?
                                        wasError = true;

                                    if (Globals.TimeZoneOffSet.AddDays(r.DeliveryDays) > h.ReqDate)
                                        wasError = true;
                                }
                                if (h.ReqDeliveryDays > 0)// relative
                                {
                                    if (r.DeliveryDays > h.ReqDeliveryDays)// other value is greater then the value entered
                                        wasError = true;

                                    if (r.PromDate > Globals.TimeZoneOffSet.AddDays(h.ReqDeliveryDays))
                                        wasError = true;
                                }
                                if (h.ReqCommissionDays > 0)// relative
                                {
                                    if (r.CommissionDays > h.ReqCommissionDays)// other value is greater then the value entered
                                        wasError = true;

                                    if (r.PromComDate > Globals.TimeZoneOffSet.AddDays(h.ReqCommissionDays))
                                        wasError = true;
                                }
                                if (h.ReqComDate >= Globals.TimeZoneOffSet && h.ReqComDate != DateTime.MinValue)  // absolute
                                {
                                    if (Globals.TimeZoneOffSet.AddDays(r.CommissionDays) > h.ReqComDate)  // value entered is later then other day?
                                        wasError = true;
                                    if (r.PromComDate > h.ReqComDate)  // value entered is later then other day?
                                        wasError = true;
                                }

                                // alert the user that the value is wrong
                                if (wasError)
                                {
                                    AlertDeliveryDateValidation();
                                    return;
                                }

                                // When the heading allows no text, needs no price and needs no
                                // response, the response text is cleared and the cell emptied;
                                // otherwise the cell shows the current text, escaped for the
                                // script literal.
                                if (!h.ResponseAllowed && !h.VendorPriceReq && !h.ResponseRequired)
                                {
                                    r.Text = "";
                                    RegisterJavaScript(string.Format("document.getElementById('Content_{0}').innerHTML = ''; ", r.ID));
                                }
                                else
                                    RegisterJavaScript(string.Format("document.getElementById('Content_{0}').innerHTML = '{1}'; ", r.ID, HttpUtility.JavaScriptStringEncode(r.Text)));
                            }

                            // The view content's CSS class is recomputed with GetVisibilityClass,
                            // since switching to or from NA changes whether the content is shown.
                            RegisterJavaScript(string.Format("document.getElementById('ViewContent_{0}').className = '{1}'; ", r.ID, GetVisibilityClass(r)));
                        }
                    }
                    break;
                    #endregion
            }

            // Every command that reaches here, including those that changed nothing or broke out
            // after an alert, stamps the response with the current user and the current moment.
            r.UpdateUserID = UserID;
            r.UpdateTime = Globals.TimeZoneOffSet;
            // Only the unit, cost and currency commands set isPrice; the total cell is then
            // redrawn with GetPrice on the modified response.
            if (isPrice)
            {
                string strTemp = GetPrice(r);
                RegisterJavaScript(string.Format("document.getElementById('totalDiv_{0}').innerHTML = '{1}'; ", tokens[1], strTemp));
            }
            // The submission status is looked up for the project and the current user's unit. In
            // the SkipCheck or Draft states a localized warning is shown, with its single quotes
            // escaped for the script, and the project is marked Modified.
            if (UnitProjectLink.GetSubmissionStatus(project.ID, BeldeRen.User.GetUnitID(UserID)) == BidSubmissionStatus.SkipCheck || UnitProjectLink.GetSubmissionStatus(project.ID, BeldeRen.User.GetUnitID(UserID)) == BidSubmissionStatus.Draft)
            {
                RegisterJavaScript(string.Format("alert('{0}'); ", GetLocalResourceObject("LabelAlertMSG.Warning").ToString().Replace("'", @"\'")));
                project.BidSubmitStatus = BidSubmissionStatus.Modified;
            }

            // The heading cell for this response is redrawn with its level dashes from GetLevel
            // and its validated name for the selected vendor, so the name reflects the saved
            // change.
            RegisterJavaScript(string.Format("document.getElementById(\"Heading_{0}\").innerHTML = \"{2}{1}\"; ", r.ID, h.GetValidatedName(Convert.ToInt32(Session["SelectedVendorID"]), false), GetLevel(h.ID)));
        }

        private void AlertDeliveryDateValidation()
        {
            // Shared alert used by all the date and day-count validation failures.
            RegisterJavaScript(string.Format("alert('{0}'); ", GetLocalResourceObject("LabelAlertMSG.DeliveryDate4").ToString()));
        }

        /// <summary>
        /// Landing function - recursive call to get heading level
        /// </summary>
        private string GetLevel(int iHeadingID)
        {
            // Starts the dash count from the heading's parent rather than the heading itself.
            string strLevel = "";
            return GetLevel(Heading.GetParentID(iHeadingID), ref strLevel);
        }

        /// <summary>
        /// Recursive loop for calling the parent id
        /// </summary>
        private string GetLevel(int iHeadingID, ref string strLevel)
        {
            // One dash is added for each step up the parent chain while the next parent is
            // nonzero. For a chain heading, parent, grandparent, then 0, the call on the parent
            // adds one dash and stops at the grandparent, giving "-"; an ID of 0 gives an empty
            // string.
            if (iHeadingID != 0)
            {
                int iParentID = Heading.GetParentID(iHeadingID);
                if (iParentID != 0)
                {
                    strLevel = strLevel + "-";
                    GetLevel(iParentID, ref strLevel);
                }
            }

            return strLevel;
        }

        /// <summary>
        /// Get whether the content should be visible or not
        /// </summary>
        protected string GetVisibilityClass(int iResponseID)
        {
            Response r = new Response(iResponseID, "");
            return GetVisibilityClass(r);
        }

        protected string GetVisibilityClass(Response oResponse)
        {
            // NA responses always show their content, since NA requires a reason text.
            if (oResponse.ComplianceID == (int)Constants.CompliantType.NA)
                return "ClientShow";

            Heading h = new Heading(oResponse.HeadingID, UserID);

            // Otherwise content is shown when the heading needs a price or a response, or needs a
            // compliance choice and allows a response; in every other case it gets ClientHide.
            if (h.VendorPriceReq || h.ResponseRequired || (h.ComplianceSelectRequired && h.ResponseAllowed))
                return "ClientShow";

            return "ClientHide";
        }

        /// <summary>
        /// Bind any dynamic styles based on the requirements
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // Only data rows are styled; header, footer and other item types pass through
            // untouched. Every lookup below reads the bound DataRowView by the Index_ positions,
            // so the row must come from the table built by GetDataTable.
            if (e.Item.ItemType == GridItemType.Item || e.Item.ItemType == GridItemType.AlternatingItem || e.Item.ItemType == GridItemType.EditItem)
            {                
                // Set up the forex list
                if (RadGrid1.MasterTableView.GetColumn("ForeignComponent").Visible == true && Convert.ToBoolean(((DataRowView)e.Item.DataItem).Row.ItemArray[Index_PriceRequired]))
                {
                    (((DropDownList)e.Item.FindControl("DropDownListForex"))).DataSource = GetForexList();
                    (((DropDownList)e.Item.FindControl("DropDownListForex"))).Attributes.Add("onChange", string.Format("return VendorSubmissionGrid.ResponseCurrencyUpdated({0},this)", ((DataRowView)e.Item.DataItem).Row.ItemArray[Index_ResponseID].ToString()));
                    (((DropDownList)e.Item.FindControl("DropDownListForex"))).DataBind();
                    // When the project supports no currencies the list comes back empty; one item
                    // is then added from a Response constructed with the row's ForeignCurrencyID
                    // value, so the list has at least that entry before the selection is set.
                    if (((DropDownList)e.Item.FindControl("DropDownListForex")).Items.Count == 0)
                    {
                        Response r = new Response(Convert.ToInt32(((DataRowView)e.Item.DataItem).Row.ItemArray[Index_ForeignCurrencyID].ToString()), "");
                        (((DropDownList)e.Item.FindControl("DropDownListForex"))).Items.Add(new ListItem(r.CurrencySymbol, r.CurrencyID.ToString()));
                    }
                    // Setting SelectedValue throws when the row's currency ID matches no list
                    // item; the empty catch leaves the list's default selection.
                    try
                    {
                        (((DropDownList)e.Item.FindControl("DropDownListForex"))).SelectedValue = ((DataRowView)e.Item.DataItem).Row.ItemArray[Index_ForeignCurrencyID].ToString();
                    }
                    catch { }
                }


                // Set up compliant dynamic UI styles
                if (RadGrid1.MasterTableView.GetColumn("Compliance").Visible == true && Convert.ToBoolean(((DataRowView)e.Item.DataItem).Row.ItemArray[Index_ComplianceRequired]))
                {
                    (((DropDownList)e.Item.FindControl("DropDownListCompliance"))).Attributes.Add("onChange", string.Format("return VendorSubmissionGrid.CompliantChecking({0}, this)", ((DataRowView)e.Item.DataItem).Row.ItemArray[Index_ResponseID].ToString()));
                    (((DropDownList)e.Item.FindControl("DropDownListCompliance"))).Attributes.Add("onFocus", "current = this.value;");
                    // The client handlers wired above receive the response ID and the list.
                    // Setting SelectedValue throws when the row's ComplianceID matches no item,
                    // and the empty catch keeps the default selection.
                    try
                    {
                        (((DropDownList)e.Item.FindControl("DropDownListCompliance"))).SelectedValue = ((DataRowView)e.Item.DataItem).Row.ItemArray[Index_ComplianceID].ToString();
                    }
                    catch { }
                }

                // Rows without requirements have their requirement panel hidden and the cell
                // greyed to 240,240,240; rows with requirements get the theme's preview icon,
                // registered as a tooltip target.
                if (RadGrid1.MasterTableView.GetColumn("Requirement").Visible == true && e.Item is GridDataItem)
                {
                    if (!Convert.ToBoolean(((DataRowView)e.Item.DataItem).Row.ItemArray[Index_HasRequirement].ToString()))  // no requirement
                    {
                        (((Panel)e.Item.FindControl("PanelRequirement"))).Visible = false;
                        (((GridDataItem)e.Item)["Requirement"]).BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
                    }
                    else
                    {
                        System.Web.UI.WebControls.Image oImage = (System.Web.UI.WebControls.Image)e.Item.FindControl("imgPreview");
                        oImage.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Preview24.gif", Page.Theme);
                        Control oControl = e.Item.FindControl("imgPreview");
                        if (!Object.Equals(oControl, null) && !Object.Equals(RadToolTipManager1, null))
                        {
                            // The response ID is passed as the tooltip value with the client ID as
                            // target, and returns as e.Value in RadToolTipManager1_AjaxUpdate,
                            // which tells the two icon kinds apart by their client IDs.
                            RadToolTipManager1.TargetControls.Add(oControl.ClientID, ((DataRowView)e.Item.DataItem).Row.ItemArray[Index_ResponseID].ToString(), true);
                        }
                    }
                }

                // Rows that need no compliance choice hide the dropdown and grey the cell; rows
                // that need one were wired in the block above.
                if (RadGrid1.MasterTableView.GetColumn("Compliance").Visible == true && e.Item is GridDataItem && !Convert.ToBoolean(((DataRowView)e.Item.DataItem).Row.ItemArray[Index_ComplianceRequired].ToString()))  // no compliance needed
                {
                    (((DropDownList)e.Item.FindControl("DropDownListCompliance"))).Visible = false;
                    (((GridDataItem)e.Item)["Compliance"]).BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
                }

                // Rows needing no text hide the response panel and grey the cell; the others get
                // the response icon as a second tooltip target carrying the same response ID.
                if (RadGrid1.MasterTableView.GetColumn("Response").Visible == true && e.Item is GridDataItem)
                {
                    if (!Convert.ToBoolean(((DataRowView)e.Item.DataItem).Row.ItemArray[Index_TextRequired].ToString()))  // no response needed
                    {
                        (((Panel)e.Item.FindControl("PanelResponse"))).Visible = false;
                        (((GridDataItem)e.Item)["Response"]).BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
                    }
                    else
                    {
                        System.Web.UI.WebControls.Image oImage = (System.Web.UI.WebControls.Image)e.Item.FindControl("imgResponse");
                        oImage.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Preview24.gif", Page.Theme);
                        Control oControl = e.Item.FindControl("imgResponse");
                        if (!Object.Equals(oControl, null) && !Object.Equals(RadToolTipManager1, null))
                        {
                            RadToolTipManager1.TargetControls.Add(oControl.ClientID, ((DataRowView)e.Item.DataItem).Row.ItemArray[Index_ResponseID].ToString(), true);
                        }
                    }
                }

                if (RadGrid1.MasterTableView.GetColumn("Price").Visible == true && e.Item is GridDataItem)
                {
                    // Without a pricing requirement the row hides and greys local cost, units and
                    // the pricing total, and the foreign cost cell only when that column is shown.
                    if (!Convert.ToBoolean(((DataRowView)e.Item.DataItem).Row.ItemArray[Index_PriceRequired].ToString()))  // no pricing component needed
                    {
                        (((Panel)e.Item.FindControl("PanelLocalComponent"))).Visible = false;
                        (((GridDataItem)e.Item)["LocalComponent"]).BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
                        if (RadGrid1.MasterTableView.GetColumn("ForeignComponent").Visible == true)
                        {
                            (((Panel)e.Item.FindControl("PanelForeignComponent"))).Visible = false;
                            (((GridDataItem)e.Item)["ForeignComponent"]).BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
                        }
                        (((Panel)e.Item.FindControl("PanelUnits"))).Visible = false;
                        (((GridDataItem)e.Item)["Units"]).BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
                        (((HtmlGenericControl)e.Item.FindControl("divPricing"))).Visible = false;
                        (((GridDataItem)e.Item)["Price"]).BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
                    }
                    else
                    {
                        // With pricing required, exactly one of the two unit panels is visible:
                        // the editable one when the heading lets vendors change units, the
                        // read-only one otherwise.
                        if (Convert.ToBoolean(((DataRowView)e.Item.DataItem).Row.ItemArray[Index_VendorMayEditUnits].ToString()))  // can edit units
                        {
                            (((Panel)e.Item.FindControl("PanelEditUnits"))).Visible = true;
                            (((Panel)e.Item.FindControl("PanelShowUnits"))).Visible = false;
                        }
                        else  // Hide edit unit
                        {
                            (((Panel)e.Item.FindControl("PanelEditUnits"))).Visible = false;
                            (((Panel)e.Item.FindControl("PanelShowUnits"))).Visible = true;
                        }
                    }
                }

                // Delivery styling runs only when both delivery columns are visible, which matches
                // BindDeliveryHeadings hiding them as a pair; rows without a delivery requirement
                // hide and grey both cells.
                if (RadGrid1.MasterTableView.GetColumn("RelativeDelivery").Visible == true && RadGrid1.MasterTableView.GetColumn("DeliveryDate").Visible == true && e.Item is GridDataItem && !Convert.ToBoolean(((DataRowView)e.Item.DataItem).Row.ItemArray[Index_DeliveryRequired].ToString()))  // no delivery needed
                {
                    (((Panel)e.Item.FindControl("PanelDeliveryDate"))).Visible = false;
                    (((GridDataItem)e.Item)["DeliveryDate"]).BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
                    (((Panel)e.Item.FindControl("PanelRelativeDelivery"))).Visible = false;
                    (((GridDataItem)e.Item)["RelativeDelivery"]).BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
                }

                // Same pairing rule for the two commissioning columns, driven by the row's
                // CommissioningRequired flag.
                if (RadGrid1.MasterTableView.GetColumn("RelativeCommissioning").Visible == true && RadGrid1.MasterTableView.GetColumn("CommissioningDate").Visible == true && e.Item is GridDataItem && !Convert.ToBoolean(((DataRowView)e.Item.DataItem).Row.ItemArray[Index_CommissioningRequired].ToString()))  // no commissioning needed
                {
                    (((Panel)e.Item.FindControl("PanelCommissioningDate"))).Visible = false;
                    (((GridDataItem)e.Item)["CommissioningDate"]).BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
                    (((Panel)e.Item.FindControl("PanelRelativeCommissioning"))).Visible = false;
                    (((GridDataItem)e.Item)["RelativeCommissioning"]).BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
                }
            }
        }

        protected void RadToolTipManager1_AjaxUpdate(object sender, ToolTipUpdateEventArgs e)
        {
            // The target client ID tells which icon was hovered: a preview icon shows the
            // heading's requirement text, found through the response ID in e.Value.
            if (e.TargetControlID.IndexOf("imgPreview") > -1)
            {
                Heading oHeading = new Heading(BeldeRen.Response.GetHeadingID(Convert.ToInt32(e.Value)), UserID);
                Label oLabel = new Label();
                // Each label added to the tooltip panel gets a fresh GUID as its ID.
                oLabel.ID = System.Guid.NewGuid().ToString();
                oLabel.Text = oHeading.GetRequirementText(UserID);
                e.UpdatePanel.ContentTemplateContainer.Controls.Add(oLabel);
                return;
            }

            if (e.TargetControlID.IndexOf("imgResponse") > -1)
            {
                Response r = new Response(Convert.ToInt32(e.Value), UserID);
                // A response icon shows a centered Edit link that opens the editor for this
                // response, followed by the response text and its attachments.
                string strEdit = string.Format("<a href=\"Javascript:void(0)\" onclick=\"JavaScript:return VendorSubmissionGrid.ShowEditor({0});\">" + GetLocalResourceObject("Edit").ToString() + "</a>", r.ID);
                Label oLabel = new Label();
                oLabel.ID = System.Guid.NewGuid().ToString();
                oLabel.Text = string.Format("<div style=\"width:100%; text-align:center;\">{2}</div><br>{0}{1}", r.Text, r.GetResponseAttachments(), strEdit);
                e.UpdatePanel.ContentTemplateContainer.Controls.Add(oLabel);
            }
        }
        #endregion Calendaring
    }
}
