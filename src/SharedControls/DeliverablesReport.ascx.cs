/*
 * Builds a delivery report for one project: a grid lists the documents that carry a required date
 * or delivery-days requirement, and selecting a row renders a per-vendor detail table of those
 * requirements. Initialize fills the grid through BindDocumentsGrid, and an Ajax row-select
 * request or the shortlist checkbox calls CreateTable to rebuild Table1. The table is built
 * top-down: a document title row, a vendor header row, a sub-heading row, then one or more rows
 * per qualifying heading found by walking the heading tree recursively. Every builder reloads the
 * vendor list with BindVendorList, which stores it in the shared UPRL field that
 * CreateReqDateDetail reads.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Text; 
using System.Web.UI;
using BeldeRen;

namespace SharedControls
{
    /// <summary>
    /// User Tender Document Delivery Receipt
    /// </summary>
	public partial class DeliverablesReport : BaseUserControl
	{
        protected int Vendors = 0;
        /// <summary>
        /// Set only in BindDocumentsGrid, and only when the vendor list has at least one link;
        /// while false the grid is bound to an empty list.
        /// </summary>
        protected bool HasVendor = false;
        /// <summary>
        /// Unit ID of the first vendor link as enumerated; headings whose Exclude is nonzero and
        /// differs from this value are skipped throughout. It holds its default 0 on any request
        /// where BindDocumentsGrid has not run, so then only headings with Exclude 0 pass.
        /// </summary>
        protected int iVendorUnitID;
        
        /// <summary>
        /// Replaced on every BindVendorList call, so it always holds the most recent load;
        /// CreateReqDateDetail iterates it, so a load must happen before any row is built.
        /// </summary>
        protected UnitProjectLinkList UPRL;
        
		#region Event Handlers

		/// <summary>
		/// Applies the grid skin
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
            RadGrid1.Skin = Skin(false, false);
		}

        /// <summary>
        /// Entry point called with the project ID: stores the ID in a hidden field, sets the
        /// shortlist option, hides any previous detail panel and binds the document grid.
        /// </summary>
        public void Initialize(int iProjectID)
        {
            hdProjectID.Value = iProjectID.ToString();
            Project oProject = new Project(iProjectID, UserID);
            // Once the project's approval status is past SignContract the shortlist filter is
            // hidden; at or before that stage it is offered.
            if (oProject.ApprovalStatus > ProjectApprovalStatus.SignContract)
            {
                ckOnlySHortlist.Visible = false;
            }
            else
            {
                ckOnlySHortlist.Visible = true;
            }
            

            PanelDetail.Visible = false;
            BindDocumentsGrid(iProjectID);
        }

        /// <summary>
        /// Loads the project's vendor links sorted by business name, then filters them by project
        /// phase using the shortlist checkbox, so its current state decides which vendor columns
        /// appear.
        /// </summary>
        private UnitProjectLinkList BindVendorList(int iProjectID)
        {
            UPRL = new UnitProjectLinkList(this.UserID, iProjectID, false);

            UPRL.SortField = "BusinessName";
            UPRL.Sort();
            UPRL.LoadVendorByProjectPhase(this.ckOnlySHortlist.Checked);
            
            return UPRL;
        }

        /// <summary>
        /// Returns true when any direct child, or any heading found by recursing below a child
        /// without dates, has a required date or delivery days; a heading with no sub-headings
        /// yields false. The heading's own dates are not checked here.
        /// </summary>
        private bool HasDateReq(Heading oHeading)
        {
            foreach (Heading childHeading in oHeading.SubHeadings)
            {
                // DateTime.MinValue and 0 mark an unset required date and unset delivery days.
                if (childHeading.ReqDate != DateTime.MinValue || childHeading.ReqDeliveryDays != 0)
                {

                    
                    return true;
                }else
                {
                    foreach (Heading subHeading in childHeading.SubHeadings)
                    {
                        if (HasDateReq(childHeading))
                        {
                            return true;
                        }
                    }
                }

                
            }
            return false;
        }
        /// <summary>
        /// A document is listed only when at least one top-level heading that applies to the
        /// selected vendor has dates itself or below it. Scored items do not qualify a document
        /// here, though they do in the detail table.
        /// </summary>
        private void BindDocumentsGrid(int iProjectID)
        {
            Project oTender = new Project(iProjectID);
            UnitProjectLinkList Links = BindVendorList(iProjectID);
             
            // Takes only the first link: the loop sets the flag and vendor ID, then breaks.
            foreach (UnitProjectLink link in Links)
            {
                HasVendor = true;
                iVendorUnitID = link.UnitID;
                break;
            }

            
            Documents displayList = new Documents();
            // With no vendors no documents are loaded and the grid is bound empty.
            if (HasVendor)
            { 
                Documents sourceList = new Documents(iProjectID, UserID, true);
                foreach (Document source in sourceList)
                {
                    bool hasResponse = false;
                    if (source.Subheadings.Count > 0)
                    {
						// Reloads the document for the selected vendor so its sub-headings carry
						// that vendor's Exclude values.
						DocumentEx displayDoc = new DocumentEx(source.ID, UserID, source.ProjectID, iVendorUnitID);
                        foreach (Heading oHeading in displayDoc.Subheadings)
                        {
                            // Skip excluded headings; keep documents with a required or delivery date
                            if(oHeading.Exclude != 0 && oHeading.Exclude != iVendorUnitID)
                                continue;

                            // The first matching heading settles the document, so the loop breaks
                            // without checking the rest.
                            if (oHeading.ReqDate != System.DateTime.MinValue || oHeading.ReqDeliveryDays != 0 || HasDateReq(oHeading))
                            {
                                hasResponse = true;
                                break;
                            }
                        }
                    }

                    if (hasResponse == true)
                    {
                       
                        displayList.Add(source, this.UserID);
                    }
                }
               
            }
            RadGrid1.DataSource = displayList;
            RadGrid1.DataBind();
            PanelProjectDocuments.Visible = true;
        }
        #endregion

        #region Private Functions

        /// <summary>
        /// Rebuilds the detail table for one document; clearing the rows first keeps repeated
        /// selections from appending to an earlier table.
        /// </summary>
        private void CreateTable(int iDocumentID)
        {
            LabelDocumentName.Text = GetStringFromResource("DeliveryDetail");
            Document displayDocument = new Document(iDocumentID, this.UserID);
            int iProjectID = displayDocument.ProjectID;
            Project oProject = new Project(iProjectID);

            Table1.Rows.Clear();

            Table1.Attributes.Add("class", "elreNo_PropertyTable");

            CreateDocumentDetail(displayDocument);
            
            return;
        }

        /// <summary>
        /// Writes the title row, vendor row and sub-heading row, then the heading rows, so every
        /// row shares one column layout.
        /// </summary>
        private void CreateDocumentDetail(Document oDocument)
        {
            UnitProjectLinkList Links = BindVendorList(oDocument.ProjectID);

            TableRow tr = new TableRow();
            tr.CssClass = "elreNo_DetailHeading";
            TableCell tc = new TableCell();
            tc.Text = HttpUtility.HtmlEncode(oDocument.Name);
            // Three fixed columns (name, blank, required date) plus two per vendor (content and a
            // 2px spacer); with 3 vendors the title spans 3 * 2 + 3 = 9 cells.
            tc.ColumnSpan = (Links.Count * 2) + 3;
            tr.Cells.Add(tc);
            Table1.Rows.Add(tr);

            CreateVendorColumn(Links);

            TableRow trSubheading = new TableRow();
            trSubheading.CssClass = "elreNo_DetailHeadingSmall";
            TableCell tcSubheading = new TableCell();
            tcSubheading.Text = "";
            trSubheading.Cells.Add(tcSubheading);
            tcSubheading = new TableCell();
            tcSubheading.Text = "";
            trSubheading.Cells.Add(tcSubheading);
            tcSubheading = new TableCell();
            tcSubheading.Text = GetStringFromResource("RequiredDate");
            trSubheading.Cells.Add(tcSubheading);
            // Each vendor adds a "Delivery" cell and a spacer cell, matching the two columns per
            // vendor set by the title span.
            foreach (UnitProjectLink link in Links)
            {
                tcSubheading = new TableCell();
                tcSubheading.Text = GetStringFromResource("Delivery");
                tcSubheading.HorizontalAlign = HorizontalAlign.Right;
                trSubheading.Cells.Add(tcSubheading);

                tcSubheading = new TableCell();
                tcSubheading = new TableCell();
                tcSubheading.CssClass = "elreNo_DetailHeadingSmall";
                tcSubheading.Text = "&nbsp;";
                tcSubheading.Width = new Unit(2, UnitType.Pixel);
                trSubheading.Cells.Add(tcSubheading);
            }
            Table1.Rows.Add(trSubheading);

            CreateHeadingList(oDocument);
        }

        /// <summary>
        /// Walks top-level headings; a heading qualifies when it or a descendant has dates or a
        /// scored item, but only a heading with its own dates gets a row, while its children are
        /// always walked.
        /// </summary>
        private void CreateHeadingList(Document oDocument)
        {
            UnitProjectLinkList Links = BindVendorList(oDocument.ProjectID);
			// Loaded with vendor 0, not the selected vendor.
			DocumentEx oLocalDocument = new DocumentEx(oDocument.ID, UserID, oDocument.ProjectID, 0);
            foreach (Heading oHeading in oLocalDocument.Subheadings)
            {
                if (oHeading.Exclude != 0 && oHeading.Exclude != iVendorUnitID)
                    continue;

                if (oHeading.ReqDate != System.DateTime.MinValue || oHeading.ReqDeliveryDays != 0 || HasDateReq(oHeading) || HasScoredItem(oHeading))
                {
                    if (oHeading.ReqDate != DateTime.MinValue || oHeading.ReqDeliveryDays != 0)
                    {
                        // Top-level headings are written with no indent; CreateHeadingDetail
                        // supplies the indent for deeper levels.
                        CreateReqDateDetail(oHeading, "");
                    }
                    CreateHeadingDetail(oHeading, 1);
                }
            }
        }

        /// <summary>
        /// Re-renders the open detail table with the new vendor filter; the hidden Selected_ID must
        /// parse as an integer, and a value of 0 or less leaves the table as it is.
        /// </summary>
        protected void ckOnlySHortlist_CheckedChanged(object sender, EventArgs e)
        {
            if (Convert.ToInt32(Selected_ID.Value) > 0)
            {
                CreateTable(Convert.ToInt32(Selected_ID.Value));
            }
           
        }

        /// <summary>
        /// Writes one or more rows for a heading: the first row holds the indented name and the
        /// required deliverable, and each vendor gets a response cell and a spacer per row.
        /// </summary>
        private void CreateReqDateDetail(Heading oHeading, string strGap)
        {
            Project oProject = new Project(oHeading.ProjectID);
            TableRow tr = new TableRow();
            TableCell tc = new TableCell();
            tc = new TableCell();
            tc.Width = Unit.Pixel(200);
            tc.Text = strGap + HttpUtility.HtmlEncode(oHeading.Name);
            tr.Cells.Add(tc);

            tc = new TableCell();
            tc.Text = "&nbsp;";
            tr.Cells.Add(tc);
            
            tc = new TableCell();
            tc.Text = oHeading.ReqDelivarable;
            tr.Cells.Add(tc);
            // The row count is the largest response count among vendors; with vendor A at 2
            // responses and vendor B at 0, two rows are written and B gets a "-" cell in each.
            int iRowCount = 0;
            if (oHeading.ReqDate != DateTime.MinValue || oHeading.ReqDeliveryDays != 0)
            {

                // Reads the shared UPRL field, so the vendor columns follow the last
                // BindVendorList call.
                foreach (UnitProjectLink link in UPRL)
                {
                    Responses vendorResponses = new Responses(oHeading.ProjectID, oHeading.ID, link.UnitID, true, this.UserID);
                    if (vendorResponses.Count > iRowCount)
                        iRowCount = vendorResponses.Count;
                }


                for (int i = 0; i < iRowCount; i++)
                {
                    // Rows after the first get three blank leading cells so the vendor cells line
                    // up under their columns.
                    if (i > 0)
                    {
                        tr = new TableRow();
                        tc = new TableCell();
                        tc = new TableCell();
                        tc.Width = Unit.Pixel(200);
                        tc.Text = "";
                        tr.Cells.Add(tc);

                        tc = new TableCell();
                        tc.Text = "&nbsp;";
                        tr.Cells.Add(tc);

                        tc = new TableCell();
                        tc.Text = "&nbsp;";
                        tr.Cells.Add(tc);

                    }
                    // Responses are reloaded per row and vendor; vendor order matches the header
                    // row because both come from the same list.
                    foreach (UnitProjectLink link in UPRL)
                    {
                        Responses vendorResponses = new Responses(oHeading.ProjectID, oHeading.ID, link.UnitID, true, this.UserID);

                        if (i < vendorResponses.Count)
                        {
                            StringBuilder sbLabel = new StringBuilder();
                            tc = new TableCell();
                            tc.Width = new Unit(200, UnitType.Pixel);
                            tc.VerticalAlign = VerticalAlign.Top;
                            // Accepted responses get a leading "* " and the accepted style.
                            if (Convert.ToBoolean(vendorResponses[i].Accept))
                            {
                                tc.CssClass = "elreNo_Accepted";
                                sbLabel.AppendFormat("* {0}", HttpUtility.HtmlEncode(vendorResponses[i].TranslatedName));
                            }
                            else
                            {
                                tc.CssClass = "";
                                sbLabel.AppendFormat("{0}", HttpUtility.HtmlEncode(vendorResponses[i].TranslatedName));
                            }
                            //-- Generate Editor/Detail Icons
                            GenerateDocument Generator = new GenerateDocument(this.UserID, vendorResponses[i].VendorID);
                            Generator.GenerateOptions.ClientID = "DeliverablesReport";
                            sbLabel.Append(Generator.GenerateHeadingEditorIcons(oHeading.ProjectID, oHeading.ID, vendorResponses[i].VendorID));

                            string delivaryDateString = string.Empty;

                            // A late promised date is shown in the info style only while the
                            // project is at or before the SignContract stage.
                            if (vendorResponses[i].LatePromDate && (oProject.ApprovalStatus <= ProjectApprovalStatus.SignContract))
                            {
                                delivaryDateString = string.Format("<div class='elreNo_InfoText'>{0}</div>", vendorResponses[i].DelivarableString);
                            }
                            else
                            {
                                delivaryDateString = vendorResponses[i].DelivarableString;
                            }
                            sbLabel.AppendFormat("<br />{0}", delivaryDateString);

                            tc.Text = sbLabel.ToString();
                            tc.HorizontalAlign = HorizontalAlign.Right;
                            tr.Cells.Add(tc);


                            tc = new TableCell();
                            tc.Text = "&nbsp;";
                            tc.Width = new Unit(2, UnitType.Pixel);
                            tr.Cells.Add(tc);
                            
                        }
                        else
                        {
                            // A vendor with fewer responses than this row index gets a "-" cell
                            // and spacer, keeping two cells per vendor.
                            CreateSpacingForEmptyHeadings(ref tr);
                        }
                    }
                    Table1.Rows.Add(tr);
                }
            }
        }

        /// <summary>
        /// Adds the two cells that stand in for one vendor's column pair.
        /// </summary>
        private void CreateSpacingForEmptyHeadings(ref TableRow trReqDate)
        {
            TableCell tc = new TableCell();

            tc = new TableCell();
            tc.Text = "-";
            tc.HorizontalAlign = HorizontalAlign.Right;
            trReqDate.Cells.Add(tc);

            tc = new TableCell();
            tc.Text = "&nbsp;";
            tc.Width = new Unit(2, UnitType.Pixel);
            trReqDate.Cells.Add(tc);
        }


        /// <summary>
        /// Recurses into the heading's children with the same qualifying rule as CreateHeadingList,
        /// passing the raised level so each generation indents further.
        /// </summary>
        private void CreateHeadingDetail(Heading oHeading, int iLevel)
        {


            UnitProjectLinkList Links = BindVendorList(oHeading.ProjectID);

            // The indent is one &nbsp; per level. Top-level children are called with level 1 and
            // get two, and each deeper level adds one more.
            iLevel++;
            string strGap = string.Empty;
            for (int i = 0; i < iLevel; i++)
            {
                strGap += "&nbsp;";
            }

            foreach (Heading childHeading in oHeading.SubHeadings)
            {
                if (childHeading.Exclude != 0 && childHeading.Exclude != iVendorUnitID)
                    continue;
                // A child qualifies through its own dates, dated descendants or scored items; only
                // the first two put a row for it in the table.
                if (childHeading.ReqDate != System.DateTime.MinValue || childHeading.ReqDeliveryDays != 0 || HasDateReq(childHeading) || HasScoredItem(childHeading))
                {
                    if (childHeading.ReqDate != DateTime.MinValue || childHeading.ReqDeliveryDays != 0)
                    {
                        CreateReqDateDetail(childHeading, strGap);
                    }                     
                    
                    CreateHeadingDetail(childHeading, iLevel);


                
                }
            }
        }


        /// <summary>
        /// Maps the link's submission status to a localized label; a status matched by no case
        /// gives an empty string.
        /// </summary>
        public string GetSubmissionString(UnitProjectLink UPL)
        {
            string strRetVal = "";
            BidSubmissionStatus submissionStatus = UPL.SubmissionStatus;
            switch (submissionStatus)
            {
                case BidSubmissionStatus.NoSubmission:
                    strRetVal = GetLocalResourceObject("LabelNoSubmission").ToString();
                    break;
                case BidSubmissionStatus.BidSubmitted:
                    strRetVal = GetLocalResourceObject("LabelBidSubmitted").ToString();
                    break;

                case BidSubmissionStatus.NoBidSubmitted:
                    strRetVal = GetLocalResourceObject("LabemNoBidSubmitted").ToString();
                    break;
                case BidSubmissionStatus.ShortlistedVendor:
                    strRetVal = GetLocalResourceObject("LabelShortlistedVendor").ToString();
                    break;
                case BidSubmissionStatus.UnsuccessfulBidder:
                    strRetVal = GetLocalResourceObject("LabelUnsuccessfulBidder").ToString();
                    break;
                case BidSubmissionStatus.AwardedVendor:

                    strRetVal = GetLocalResourceObject("LabelAwardedVendor").ToString();
                    break;
            }
            // For an inspecting link the third-party label replaces "no submission", and is
            // appended to any other status label.
            if (UPL.isInspect && UPL.SubmissionStatus == BidSubmissionStatus.NoSubmission)
            {
                strRetVal = GetLocalResourceObject("LabelThirdParty").ToString();
            }
            else if (UPL.isInspect)
            {
                strRetVal += GetLocalResourceObject("LabelAndThirdParty").ToString();
            }
            return strRetVal;
        }

        /// <summary>
        /// Writes three blank leading cells, then one two-column cell per vendor showing its
        /// business name and submission status.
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

            tc = new TableCell();
            tc.Text = "&nbsp;";
            tr.Cells.Add(tc);

            
            foreach (UnitProjectLink UPL in UPRL)
            {
                
                tc = new TableCell();
                tc.Text = string.Format("{0} <br />({1})", HttpUtility.HtmlEncode(UPL.BusinessName), GetSubmissionString(UPL));
                tc.ColumnSpan = 2;
                tc.Width = Unit.Pixel(200);
                tr.Cells.Add(tc);
                
            }

            // 200px per vendor plus 300px for the fixed columns; 3 vendors give 900px.
            Table1.Width = Unit.Pixel((UPRL.Count * 200) + 300);
            Table1.Rows.Add(tr);
        }

        /// <summary>
        /// True when the heading itself, or any applicable child or deeper heading, has a maximum T
        /// or C score above zero. The heading's own scores are checked regardless of its Exclude
        /// value.
        /// </summary>
        private bool HasScoredItem(Heading oHeading)
        {
            if (Heading.GetMaxTScore(oHeading.ID) > 0 || Heading.GetMaxCScore(oHeading.ID) > 0)
            {
                return true;
            }
            foreach (Heading childHeading in oHeading.SubHeadings)
            {
                if (childHeading.Exclude == 0 || childHeading.Exclude == iVendorUnitID)
                {
                    if (Heading.GetMaxTScore(childHeading.ID) > 0 || Heading.GetMaxCScore(childHeading.ID) > 0)
                    {

                        return true;
                    }
                }
                foreach (Heading subHeading in childHeading.SubHeadings)
                {
                    if (HasScoredItem(childHeading))
                    {
                        return true;
                    }
                }


            }

            return false;
        }
        #endregion

        /// <summary>
        /// Returns only the headings that apply to the selected vendor and have dates themselves or
        /// below them, the same rule the grid uses for documents.
        /// </summary>
        protected Headings ShowOnlyReqDateReq(Headings oheadings)
        {
            

            Headings displayList = new Headings();
            foreach (Heading source in oheadings)
            {
                if (source.Exclude != 0 && source.Exclude != iVendorUnitID)
                    continue;
                if (source.ReqDate != System.DateTime.MinValue || source.ReqDeliveryDays != 0 || HasDateReq(source))
                {
                    displayList.Add(source, true);
                }
                
            }
            return displayList;
        }

        protected void ButtonAction_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The client sends "ACTION|argument"; for GRIDROWSELECTED the argument is the document ID,
        /// which shows the detail panel and rebuilds the table.
        /// </summary>
        protected void RadAjaxPanel1_AjaxRequest(object sender, Telerik.Web.UI.AjaxRequestEventArgs e)
        { 
            // Get argument from js function {arguments} include action 
            string[] parm = e.Argument.Split('|');
            string action = parm[0];

            // Case of which Ajax Client side action
            switch (action)
            {
                case "GRIDROWSELECTED":

                    PanelDetail.Visible = true;
                   CreateTable(Convert.ToInt32(parm[1]));

                    break;
            }

        }



    }
}
