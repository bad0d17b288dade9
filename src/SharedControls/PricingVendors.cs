/*
 * Builds a read-only vendor pricing summary for one project: documents run down the page, vendor
 * units run across it, with a price subtotal per document and a grand total per vendor. Initialize
 * stores the project id in a hidden field, then BindVendorList loads the vendor units into UPRL,
 * and BindPricingSummary binds the documents that have vendor pricing requirements. Binding
 * cascades through nested repeaters, and each ItemDataBound handler binds the next level:
 * document, heading, flattened subheadings, then one PricingResponseItem per vendor. The handlers
 * pass the current project, document and heading inward through hdProjectID, hdDocID and
 * hdHeadingID. These must be written before the inner DataBind call, because DataBind raises the
 * inner events immediately. Totals are summed from responses by TotalPrice for each document and
 * by TotalReloaded for the whole project.
 */
#region Namespaces
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.SqlClient;
  using System.Web.UI.WebControls;
  using System.Web.UI.HtmlControls;
using BeldeRen;
using BeldeRen.Utils;
#endregion

namespace SharedControls
{
    /// <summary>
    /// Our base main control for data in the right hand window.  It is derived from the basecontrol class which is a basic usercontrol
    /// with our customizations added.  This control is a true main control in that it inherits the responsibilities of the main control
    /// as described in BaseControl.
    /// </summary>
    public class PricingVendors : BaseUserControl
    {
        protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected System.Web.UI.WebControls.Panel Panel2;
        protected System.Web.UI.WebControls.LinkButton btnPrint;
        protected System.Web.UI.WebControls.Label lblInfo;
        protected System.Web.UI.WebControls.Panel Panel1;
        protected System.Web.UI.WebControls.Repeater rptDocument;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdDocID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdHeadingID;

        #region Global Declarations
        protected int Vendors = 0;
        /// <summary>
        /// Set only when UPRL holds at least one unit; BindPricingSummary binds nothing while it is
        /// false.
        /// </summary>
        protected bool HasVendor = false;
        /// <summary>
        /// First unit in UPRL, chosen in BindPricingSummary and used to load every DocumentEx in
        /// the document rows. Per-vendor handlers declare their own local with the same name.
        /// </summary>
        protected int iVendorUnit = 0;
        /// <summary>
        /// Filled only by BindVendorList. Every per-vendor repeater (header, subtotal, total and
        /// the vendor pricing items) binds to this list, so they all share its order.
        /// </summary>
        protected UnitProjectLinkList UPRL;
        #endregion
        //End of Non-rad controls

        #region Page_Load Event Procedure
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
        #endregion

        #region Initializer code


        #region Initialize
        /// <summary>
        /// This will initialize the PricingVendors Control. This control implements our BaseControl similar to our .aspx files.
        /// NOTE: The WebBuilder has no way to call initialize explicitly.  
        /// The Auto-generated code in the Designer and .aspx file was removed because
        /// it was wiping out the control's call to the DataBind method.
        /// </summary>
        public void Initialize(int iProjectID)
        {
            // Every later step reads the project id back from this hidden field rather than from
            // the parameter, so it must be set first.
            hdProjectID.Value = iProjectID.ToString();



            Project oProject = new Project(Convert.ToInt32(hdProjectID.Value), this.UserID);
            User oCurrentUser = new User(this.UserID, "");

            //10/05 - made into a method so it can also be invoked by the summary page  3.4 LoadBoth
            BindVendorList();

            // Must run after BindVendorList, because it iterates UPRL, which only BindVendorList
            // fills.
            BindPricingSummary();
        }
        #endregion


        #region BindPricingSummary
        /// <summary>
        /// Bind the Document to the Grid based on the VendorUnit Specified. 
        /// </summary>
        private void BindPricingSummary()
        {
            //First Make sure we use the current vendorUnit
            foreach (UnitProjectLink oLink in UPRL)
            {
                // Takes the first vendor unit in UPRL's order and stops. With an empty UPRL,
                // HasVendor stays false and the document repeater is never bound.
                HasVendor = true;
                iVendorUnit = oLink.UnitID;
                break;
            }

            //Make sure that we have a vendor selected.
            if (HasVendor)
            {
                // Loads all documents of the project; oDocuments receives only the ones to be
                // shown.
                Documents oAllDocs = new Documents(Convert.ToInt32(hdProjectID.Value), this.UserID, true);
                Documents oDocuments = new Documents();

                //Only show documents that the user has access to
                foreach (Document oDocument in oAllDocs)
                {
                    // A document qualifies only if the user may view it and it has at least one
                    // subheading.
                    if (RoleManager.IsEnable(this.UserID, oDocument.ID, Permisson.View) && oDocument.Subheadings.Count > 0)
                    {
                        //Expanded document, so we have the history information as well. 
                        //2.18.09 - note that we are using the ITEMHISTORY record for the vendor unit instead of passing in
                        //unit history.  This condenses the data and makes it more readable.
                        DocumentEx oDocumentEx = new DocumentEx(oDocument.ID, this.UserID, oDocument.ProjectID, iVendorUnit);
                        // Stops at the first heading that needs vendor pricing itself or anywhere
                        // below it, so each document is added at most once.
                        foreach (Heading oHeading in oDocumentEx.Subheadings)//sections
                        {
                            //Now check to see if that heading, or any heading under it, has a vendor pricing Requirement
                            //Here we added the Req to the heading object instead of passing it on.
                            if (oHeading.VendorPriceReq || HasVendorPricingReq(oHeading))
                            { //If it has a requirement, show it.
                                oDocuments.Add(oDocument, this.UserID);
                                //Since we are showing this section, break out of processing the rest of the sections.
                                break;
                            }
                        }

                    }
                }

                //Bind the documents repeate control.
                rptDocument.DataSource = oDocuments;
                // Each bound document raises rptDocument_ItemDataBound, which builds that
                // document's inner repeaters.
                rptDocument.DataBind();
            }


        }

        #region Events
        #region rptDocument_ItemDataBound Event Procedure
        protected void rptDocument_ItemDataBound(System.Object sender, RepeaterItemEventArgs e)
        {
            Project oProject = new Project(Convert.ToInt32(hdProjectID.Value), this.UserID);
            User oCurrentUser = new User(this.UserID, "");

            //Handle Documents
            if (e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem | e.Item.ItemType == ListItemType.SelectedItem)
            {

                // Id of the document in this row; its DocumentEx is reloaded using the shared
                // iVendorUnit field.
                int intDocID = Convert.ToInt32(((Document)e.Item.DataItem).ID);
                DocumentEx oDocumentEx = new DocumentEx(intDocID, this.UserID, oProject.ID, iVendorUnit);

                Repeater rptHeadingx = (Repeater)e.Item.FindControl("rptHeading");
                Headings oHeadings = oDocumentEx.Subheadings; //This will combine all Doc.Subheading and doc.introheading
                //Only show the ones with requirements.
                oHeadings = ShowOnlyPricingReq(oHeadings);



                //Load the headings
                rptHeadingx.DataSource = oHeadings;
                // Raises rptHeading_ItemDataBound for each heading that survived
                // ShowOnlyPricingReq.
                rptHeadingx.DataBind();
                // Set after the headings are bound and before rptSubtotal is bound, because
                // rptSubtotal_ItemDatabound reads this field to load the current document for each
                // vendor's subtotal.
                hdDocID.Value = oDocumentEx.ID.ToString();



                //Subtotal
                Repeater rptFooter1 = (Repeater)e.Item.FindControl("rptSubtotal");
                // One subtotal cell per vendor unit, in the same order as the vendor columns.
                rptFooter1.DataSource = this.UPRL;
                rptFooter1.DataBind();



                //Load the document id information for the header and subheader totals.
                TextBox txtDocIDx = (TextBox)e.Item.FindControl("txtDocID");
                txtDocIDx.Text = intDocID.ToString();
                txtDocIDx.Visible = false; //we only want to see subheadings

            }

            //Overall Footer       
            if (e.Item.ItemType == ListItemType.Footer)
            {
                // The footer and header rows each bind their own per-vendor repeater to UPRL; the
                // footer's rptTotal raises rptTotal_ItemDatabound for the grand totals.
                Repeater rptFooter = (Repeater)e.Item.FindControl("rptTotal");
                rptFooter.DataSource = this.UPRL;
                rptFooter.DataBind();
            }

            //Overall Header
            if (e.Item.ItemType == ListItemType.Header)
            {
                Repeater rptHeader = (Repeater)e.Item.FindControl("rptHeader");
                rptHeader.DataSource = this.UPRL;
                rptHeader.DataBind();
            }

        }
        #endregion

        /// <summary>
        /// Eliminates headings that have no vendor pricing requirement, neither themselves nor below them.
        /// </summary>
        protected Headings ShowOnlyPricingReq(Headings oheadings)
        {
            Headings oDisplayHeadings = new Headings();

            // Only the given level is filtered; descendants are handled later by
            // rptHeading_ItemDataBound.
            foreach (Heading oheading in oheadings)
            {
                if (oheading.VendorPriceReq || HasVendorPricingReq(oheading))
                {
                    oDisplayHeadings.Add(oheading, true);
                }
            }

            return oDisplayHeadings;
        }
        #endregion

        /// <summary>
        /// This will recursively get the headings children.
        /// </summary>
        /// <param name="oHeading">Parent heading</param>
        /// <param name="oHeadings">List the children are added to</param>
        /// <returns>Headings</returns>
        private Headings GetHeadingChildrenList(Heading oHeading, Headings oHeadings)
        {
            //Childless Subhs will be filtered from the sub heading list.
            if (oHeading.SubHeadings.Count > 0)
            {
                // Walks depth-first, each parent before its children. For heading A with children
                // B (which has child C) and D, the list becomes B, C, D; A itself is not added.
                foreach (Heading oHeading1 in oHeading.SubHeadings)
                {
                    oHeadings.Add(oHeading1, false);
                    GetHeadingChildrenList(oHeading1, oHeadings);
                }
            }

            // Returns the same list it was given, which is why the recursive calls can ignore the
            // return value.
            return oHeadings;
        }
        #region rptHeading_ItemDataBound Event Procedure
        protected void rptHeading_ItemDataBound(System.Object sender, RepeaterItemEventArgs e)
        {
            //Load the current user
            User oCurrentUser = new User(this.UserID, "");

            //now Load the require controls.
            if (e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem | e.Item.ItemType == ListItemType.SelectedItem)
            {
                //Find the current heading
                int iHeadingID = ((Heading)e.Item.DataItem).ID;

                //get the header information from this heading
                Project oProject = new Project(Convert.ToInt32(hdProjectID.Value), this.UserID);

                // Reloads the heading by id for the current user, and takes VendorPriceReq from
                // this fresh copy.
                Heading oHeading = new Heading(iHeadingID, oCurrentUser.ID);

                if (oHeading.VendorPriceReq)
                {
                    // Written before rptPricingVendors binds, because
                    // rptPricingVendors_ItemDatabound reads it to initialize each vendor's pricing
                    // item for this heading.
                    hdHeadingID.Value = iHeadingID.ToString();
                    Repeater rptMain = (Repeater)e.Item.FindControl("rptPricingVendors");
                    rptMain.DataSource = this.UPRL;
                    rptMain.DataBind();
                }

                //Hide this control if it is not a price req or there is not any pricing requiredment.
                if (!oHeading.VendorPriceReq & !HasVendorPricingReq(oHeading))
                {
                    // Hidden only when neither the heading nor any descendant needs vendor
                    // pricing. When both hold, both the vendor repeater and rptSubHeading are
                    // bound for the same heading.
                    e.Item.Visible = false;
                }

                //Build the childless list of headings.
                if (HasVendorPricingReq(oHeading))
                {
                    // Descendants are flattened into one list, so nested subheadings appear as
                    // siblings in rptSubHeading.
                    Headings oHeadings = new Headings();
                    oHeadings = GetHeadingChildrenList(oHeading, oHeadings);

                    Repeater rpt = (Repeater)e.Item.FindControl("rptSubHeading");
                    rpt.DataSource = oHeadings;
                    rpt.DataBind();
                }

            }
        }


        /// <summary>
        /// Checks only descendants, not oHeading itself, so callers also test
        /// oHeading.VendorPriceReq. A heading with no subheadings gives false.
        /// </summary>
        private bool HasVendorPricingReq(Heading oHeading)
        {

            //Does any subheading needs vendor pricing?
            foreach (Heading oSubHeading in oHeading.SubHeadings)
            {
                if (oSubHeading.VendorPriceReq == true)
                {
                    return true;
                }
                else
                {
                    // When a child does not need pricing but has children of its own, the check
                    // recurses into that child, so a requirement at any depth below returns true.
                    foreach (Heading oSubHeading1 in oSubHeading.SubHeadings)
                    {
                        if (HasVendorPricingReq(oSubHeading))
                        {
                            return true;
                        }
                    }
                }



            }

            return false;


        }

        protected void rptSubHeading_ItemDataBound(System.Object sender, RepeaterItemEventArgs e)
        {
            //Load the current user
            User oCurrentUser = new User(this.UserID, "");

            //now Load the require controls.
            if (e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem | e.Item.ItemType == ListItemType.SelectedItem)
            {
                //Find the current heading
                int iHeadingID = ((Heading)e.Item.DataItem).ID;

                //get the header information from this heading
                Project oProject = new Project(Convert.ToInt32(hdProjectID.Value), this.UserID);

                Heading oHeading = new Heading(iHeadingID, oCurrentUser.ID);

                // Each flattened descendant is shown only if it needs vendor pricing itself;
                // intermediate headings without a requirement are hidden.
                if (oHeading.VendorPriceReq)
                {
                    hdHeadingID.Value = iHeadingID.ToString();
                    Repeater rptMain = (Repeater)e.Item.FindControl("rptPricingVendors");
                    rptMain.DataSource = this.UPRL;
                    rptMain.DataBind();
                }
                else
                {
                    e.Item.Visible = false;
                }





            }
        }
        #endregion


        /// <summary>
        /// Handles the itemdatabound event for the repeater containing the vendors and initializes each pricing response item
        /// </summary>
        protected void rptPricingVendors_ItemDatabound(System.Object sender, RepeaterItemEventArgs e)
        {
            User oCurrentUser = new User(this.UserID, "");
            Project oCurrentProject = new Project(Convert.ToInt32(hdProjectID.Value), this.UserID);

            //the following builds the pricing vendor summary datagrid
            if (e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem | e.Item.ItemType == ListItemType.SelectedItem)
            {
                // The local iVendorUnit comes from the bound vendor link, giving one pricing item
                // per vendor for the heading named in hdHeadingID.
                int iVendorUnit = ((UnitProjectLink)e.Item.DataItem).UnitID;
                PricingResponseItem oResponseItem = (PricingResponseItem)e.Item.FindControl("PricingResponseItem1");
                oResponseItem.Initialize(Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(hdHeadingID.Value), iVendorUnit, true);
            }
        }

        /// <summary>
        /// Handles the itemdatabound event for the repeater containing the TOTAL prices
        /// </summary>
        protected void rptTotal_ItemDatabound(System.Object sender, RepeaterItemEventArgs e)
        {
            //the following builds the pricing vendor total values datagrid
            if (e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem | e.Item.ItemType == ListItemType.SelectedItem)
            {
                Project oCurrentProject = new Project(Convert.ToInt32(hdProjectID.Value), this.UserID);
                int iVendorUnit = 0;
                iVendorUnit = ((UnitProjectLink)e.Item.DataItem).UnitID;

                TextBox txtPriceTotal = (TextBox)e.Item.FindControl("txtTotal");
                // TotalReloaded sums over the whole project for this vendor, so the footer shows a
                // grand total rather than a per-document figure.
                txtPriceTotal.Text = TotalReloaded(iVendorUnit);
                txtPriceTotal.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
            }
        }

        /// <summary>
        /// Handles the itemdatabound event for the repeater containing the SUBTOTAL prices
        /// </summary>
        protected void rptSubtotal_ItemDatabound(System.Object sender, RepeaterItemEventArgs e)
        {
            //the following builds the pricing vendor subtotal values datagrid
            if (e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem | e.Item.ItemType == ListItemType.SelectedItem)
            {
                Project oCurrentProject = new Project(Convert.ToInt32(hdProjectID.Value), this.UserID);

                //Retrieve the Doc ID
                int iVendorUnit = 0;
                iVendorUnit = ((UnitProjectLink)e.Item.DataItem).UnitID;
                // hdDocID still holds the document whose row is being bound, because
                // rptDocument_ItemDataBound sets it just before binding rptSubtotal.
                DocumentEx oDOC = new DocumentEx(Convert.ToInt32(hdDocID.Value), this.UserID, Convert.ToInt32(hdProjectID.Value), iVendorUnit);

                TextBox txtSubTotal = (TextBox)e.Item.FindControl("txtSubTotal");
                txtSubTotal.Text = TotalPrice(oDOC, iVendorUnit);
                txtSubTotal.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
            }
        }

        /// <summary>
        /// Gets the total price - parts are duplicated here because the Doc variable is passed in
        /// </summary>
        /// <param name="Doc">The Document</param>
        /// <param name="iVendorUnitID">The vendor unit performing the calculation</param>
        protected string TotalPrice(DocumentEx Doc, int iVendorUnitID)
        {
            decimal dTotal = 0;

            Project oProject = new Project(Convert.ToInt32(hdProjectID.Value), "");

            // Responses are loaded per heading, so the accepted-or-included choice below is made
            // separately for each heading.
            foreach (Heading oHeading in Doc.AllSubHeadings)
            {
                Responses oResponses = new Responses(oProject.ID, oHeading.ID, iVendorUnitID, true, this.UserID);

                // True when any response to this heading has been accepted (Accept > 0).
                bool bHaveOpen = false;
                foreach (Response oResponse in oResponses)
                {
                    if (oResponse.Accept > 0)
                    {
                        bHaveOpen = true;
                        break;
                    }
                }


                foreach (Response oResponse in oResponses)
                {
                    // A response counts if it is accepted, or, when the heading has no accepted
                    // response, if it is marked Include. In both cases the heading's Exclude must
                    // be 0 or this vendor's unit. For example, with no accepted responses and two
                    // included ones priced 10 x 2 and 5 x 4, the heading adds 40; if the first
                    // were accepted, only its 20 would count.
                    if ((oResponse.Accept > 0 & (oHeading.Exclude == 0 | oHeading.Exclude == iVendorUnitID)) | (!bHaveOpen && oResponse.Include & (oHeading.Exclude == 0 | oHeading.Exclude == iVendorUnitID)))
                    {
                        dTotal = dTotal + oResponse.Price * oResponse.Units;
                    }
                }
            }

            // A zero total is shown as the currency symbol followed by 0.00 instead of going
            // through CurrencyFormat.
            if (dTotal != 0)
            {
                return dTotal.ToString(oProject.CurrencyFormat);
            }
            else
                return oProject.CurrencySymbol + "0.00";
        }


        #endregion

        #region BindVendorList
        /// <summary>
        /// Binds the Vendors in the List
        /// </summary>
        private void BindVendorList()
        {
            // Loaded for its approval status, which decides the filtering below.
            Project oProject = new Project(Convert.ToInt32(hdProjectID.Value), this.UserID);

            // Replaces any earlier list; every per-vendor repeater binds to this instance.
            UPRL = new UnitProjectLinkList(UserID, Convert.ToInt32(hdProjectID.Value), false);
            UPRL.LoadVendorUnitsByProject();

            // Both status groups drop units without bids and sort by BusinessName; the second
            // group goes through FilterNoBidsAndTPI instead of FilterNoBids. Any other status
            // leaves the loaded list unfiltered and unsorted.
            switch (oProject.ApprovalStatus)
            {
                case BeldeRen.ApprovalStatus.Scored_WaitOpen:
                case BeldeRen.ApprovalStatus.Scored_Open:
                case BeldeRen.ApprovalStatus.Closed:			      //3.4 Only showing submissions
                case BeldeRen.ApprovalStatus.Live:				      //3.4 Only showing submissions
                    UPRL.FilterNoBids();
                    UPRL.SortField = "BusinessName";
                    UPRL.Sort();
                    break;
                case BeldeRen.ApprovalStatus.Committed:		       //Safety net  3.5 Also show TPI
                case BeldeRen.ApprovalStatus.Active:			         //not seen by vendors
                case BeldeRen.ApprovalStatus.Scored_WaitClosed:
                case BeldeRen.ApprovalStatus.Scored_Closed:
                case BeldeRen.ApprovalStatus.Submitted:		        //Safety net
                    UPRL.FilterNoBidsAndTPI();
                    UPRL.SortField = "BusinessName";
                    UPRL.Sort();
                    break;
                default:
                    //not relevant to all cases.
                    break;
            }



            //B/C this control only shows vendor pricing, we only need the vendor
            //unit that the current user is in.  If this is a vendor, use this code,
            //otherwise, show all vendors.  
            User oUser = new User(this.UserID, "");
            // Vendor users see other vendors' names replaced by a numbered label, while other
            // users see all real names.
            if (oUser.isVendor)
            {
                ArrayList oAL = GetVendorList(Convert.ToInt32(hdProjectID.Value));

                foreach (UnitProjectLink oLink in UPRL)
                {
                    // The user's own unit keeps its real name.
                    if (oLink.UnitID != oUser.UnitID)
                    {
                        for (int iCount = 0; iCount < oAL.Count; iCount++)
                        {
                            // The number is the 1-based position in GetVendorList's name-ordered
                            // list, which includes the user's own unit. With units ordered [7, 3,
                            // 9] and the user in unit 3, unit 7 shows as V1 and unit 9 as V3. A
                            // unit that is not in that list keeps its name.
                            if (oLink.UnitID == (int)oAL[iCount])
                            {
                                //Vendor 2 instead of Vendor A 12/08.
                                oLink.BusinessName = string.Format("V{0}", iCount + 1);
                                break;
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Returns an Array List of the VendorUnits stored in the database from the UNIT_PROJECT_LINK table
        /// for a project
        /// </summary>
        /// <param name="iProjectID">ID of the Project to Query</param>
        /// <returns>
        /// ArrayList of VendorUnitIds.  This is used to make a relationship between the
        /// Vendors 1..N and the Units Name.
        /// </returns>
        private static ArrayList GetVendorList(int iProjectID)
        {
            ArrayList oAL = new ArrayList();
            SqlCommand oSqlCommand = new SqlCommand();
            SqlConnection oConnection = new SqlConnection(Globals.ConnectionString);

            // Returns the ids of units linked to the project that meet the fixed UNIT_TYPE_ID and
            // INSPECT conditions, ordered by unit name. That order defines the vendor numbers
            // assigned in BindVendorList.
            oSqlCommand.CommandText = @"SELECT dbo.UNIT_PROJECT_LINK.UNIT_ID, dbo.UNIT.NAME 
            FROM dbo.UNIT_PROJECT_LINK INNER JOIN
            dbo.UNIT ON dbo.UNIT_PROJECT_LINK.UNIT_ID = dbo.UNIT.UNIT_ID
            WHERE  (dbo.UNIT_PROJECT_LINK.PROJECT_ID = @ProjectID) AND (dbo.UNIT.UNIT_TYPE_ID = 2) AND (dbo.UNIT_PROJECT_LINK.INSPECT = 0) ORDER BY dbo.UNIT.NAME";
            // The project id is passed as a SQL parameter rather than concatenated into the query
            // text.
            oSqlCommand.Parameters.AddWithValue("@ProjectID", iProjectID);
            oSqlCommand.Connection = oConnection;

            // Opened before the try block, so the finally runs only once the connection is open.
            oSqlCommand.Connection.Open();
            try
            {
                SqlDataReader rdrResults = oSqlCommand.ExecuteReader();

                while (rdrResults.Read())
                {
                    oAL.Add(rdrResults.GetInt32(0));
                }

                rdrResults.Close();
            }
            catch (Exception de)
            {
                // Read or execute failures are rethrown as a plain Exception whose message carries
                // the original message.
                throw new Exception("Error while loading project vendors: " + de.Message);
            }
            finally
            {
                // Closes the connection whether reading succeeded or failed.
                oSqlCommand.Connection.Close();
            }

            return oAL;
        }
        #endregion
        #endregion

        /// <summary>
        /// Gets the total price
        /// </summary>
        /// <returns>The total price</returns>
        protected string TotalReloaded(int iVendorUnit)
        {
            decimal dTotal = 0;

            // Loads every response of this vendor in the project rather than per heading, so
            // bHaveOpen is decided across the whole project. One accepted response anywhere means
            // included but unaccepted responses count nowhere.
            Responses oResponses = new Responses(Convert.ToInt32(hdProjectID.Value), iVendorUnit, true, this.UserID);
            Project oProject = new Project(Convert.ToInt32(hdProjectID.Value), this.UserID);

            bool bHaveOpen = false;
            foreach (Response oResponse in oResponses)
            {
                if (oResponse.Accept > 0)
                {
                    bHaveOpen = true;
                    break;
                }
            }


            foreach (Response oResponse in oResponses)
            {
                // Same rule as TotalPrice, except that each response's Exclude value is fetched by
                // heading id through Heading.GetExclude.
                if ((oResponse.Accept > 0 & (Heading.GetExclude(oResponse.HeadingID) == 0 | Heading.GetExclude(oResponse.HeadingID) == iVendorUnit)) | (!bHaveOpen && oResponse.Include & (Heading.GetExclude(oResponse.HeadingID) == 0 | Heading.GetExclude(oResponse.HeadingID) == iVendorUnit)))
                {
                    dTotal += oResponse.Price * oResponse.Units;
                }
            }


            // Unlike TotalPrice, a zero total is also formatted with CurrencyFormat.
            return dTotal.ToString(oProject.CurrencyFormat);
        }
        /// <summary>
        /// Generates the pricing file for the project
        /// </summary>
        protected void btnPrint_Click(object sender, System.EventArgs e)
        {
            //NOTE seems to work just as well when parameters are left out
            GenerateDocument oGenerateDocument = new GenerateDocument(this.UserID, 0);

            //11.16.07 THIS WORKS for the pricing table only
            oGenerateDocument.GenerateOptions.CSSFile = Server.MapPath(Page.ResolveUrl("~/App_Themes/" + Page.Theme));

            // Writes the project's pricing file to the disk path of Globals.PDFDocuments, styled
            // from the current theme's folder resolved to a physical path just above.
            oGenerateDocument.generateFilePricing(Convert.ToInt32(hdProjectID.Value), Globals.PathOnDisk(string.Format("{0}", Globals.PDFDocuments)), true);
        }

    }
}
