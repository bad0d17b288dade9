/*
 * A user control that shows one vendor's pricing responses for a project, grouped by document and
 * heading, with a subtotal per document and a grand total. Initialize and Page_Load choose the
 * vendor ID and store it in the hidden field hdSelectedVendorID, which every later step reads
 * back. BindPricingSummary keeps the documents that hold priced headings and binds them to a chain
 * of nested repeaters: document, heading, subheading, then response. Client script writes an
 * "ACTION|args" string into hdButtonAction and posts through ButtonAction. ButtonAction_Click
 * changes the responses, rebinds and recalculates the total.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BeldeRen;
using BeldeRen.Utils;

namespace SharedControls
{
    public partial class PricingSummary : BaseUserControl
    {
        private string strRowColor = string.Empty;

        /// <summary>
        /// Runs only on the first request; on postbacks the hidden fields carry the state. The
        /// casts require the session value to be a string, which is how Initialize stores it. The
        /// page binds only when a session vendor other than "0" or "1" is set, the project ID is
        /// not "0" or "-1", and the approval status is below 10.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["SelectedVendorID"] != null && (string)Session["SelectedVendorID"] != "0" && (string)Session["SelectedVendorID"] != "1" && ProjectID.Value != "0" && ProjectID.Value != "-1")
                {
                    // The project ID in the hidden field must be numeric here, or Convert.ToInt32
                    // throws.
                    BeldeRen.Project oProject = new BeldeRen.Project(Convert.ToInt32(ProjectID.Value));
                    if ((int)oProject.ApprovalStatus < 10)
                    {
                        hdSelectedVendorID.Value = Session["SelectedVendorID"].ToString();
                        Button1_Click(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Non-vendor users get the vendor selector, and pricing appears only once a vendor is
        /// known. Vendor users are pinned to their own business unit and bound at once. The hidden
        /// ProjectID must be set first, because every other method reads it back.
        /// </summary>
        public void Initialize(int iProjectID, int iUserContextID)
        {
            ProjectID.Value = iProjectID.ToString();
            BeldeRen.User oUser = new BeldeRen.User(iUserContextID);
            BeldeRen.Project oProject = new BeldeRen.Project(iProjectID, iUserContextID);
            if (!oUser.isVendor)
            {
                VendorSelector1.Initialize(Convert.ToInt32(ProjectID.Value), GetLocalResourceObject("LabelMSG.SelectVendor").ToString());
                PanelVendorSelector.Visible = true;
                PanelPricing.Visible = false;

                if (Session["SelectedVendorID"] != null)
                {
                    hdSelectedVendorID.Value = Session["SelectedVendorID"].ToString();
                }
            }
            else
            {
                // Putting the vendor's own unit in the session means a later Page_Load, and any
                // other code that reads the session, sees the same vendor.
                Session["SelectedVendorID"] = oUser.UnitID.ToString();
                if (Session["SelectedVendorID"] != null)
                {
                    hdSelectedVendorID.Value = Session["SelectedVendorID"].ToString();
                }

                // Both panels are hidden here, but BindPricingSummary turns PanelPricing back on,
                // so the vendor still sees pricing.
                PanelVendorSelector.Visible = false;
                PanelPricing.Visible = false;
                hdSelectedVendorID.Value = oUser.UnitID.ToString();
                if (oProject.ApprovalStatus == BeldeRen.ApprovalStatus.ApprovedWOQualification)
                {
                    lblInfo.Text = GetLocalResourceObject("lblInfoResource1.Text").ToString();
                }
                BindPricingSummary();
                // Returns early so the vendor path skips the panel hiding and status checks below.
                return;
            }

            PanelTotal.Visible = false;
            lblInfo.Visible = false;
            Panel1.Visible = false;


            // From status 10 upward the project's own VendorUnitID replaces any session choice.
            // Below that, pricing binds only when the stored vendor parses to a value above 0.
            if ((int)oProject.ApprovalStatus > 9)
            {
                hdSelectedVendorID.Value = oProject.VendorUnitID.ToString();
                BindPricingSummary();
            }
            else
            {
                // The empty check comes before Convert.ToInt32 because converting "" would throw.
                if (hdSelectedVendorID.Value != "")
                {
                    if (Convert.ToInt32(hdSelectedVendorID.Value) > 0)
                    {
                        BindPricingSummary();
                    }
                }
            }
        }
        /// <summary>
        /// Marks the control read-only, so every Include checkbox is disabled in
        /// rptResponse_ItemDatabound, then runs the normal two-argument setup.
        /// </summary>
        public void Initialize(int iProjectID, int iUserContextID, bool isReadOnly)
        {
            this.ReadOnly.Value = "true";
            Initialize(iProjectID, iUserContextID);
        }
        /// <summary>
        /// Shows a fixed vendor without the selector. The vendor's name becomes the header label,
        /// the control is read-only, and it binds at once through Button1_Click.
        /// </summary>
        public void Initialize(int iProjectID, int iUserContextID, int iVendorUnitID)
        {
            PanelVendorSelector.Visible = false;
            ProjectID.Value = iProjectID.ToString();
            lblInfo.CssClass = "FillHeader";
            BeldeRen.BusinessUnit oVendor = new BeldeRen.BusinessUnit(iVendorUnitID);
            lblInfo.Text = oVendor.Name;
            this.ReadOnly.Value = "true";

            this.hdSelectedVendorID.Value = iVendorUnitID.ToString();

            Button1_Click(null, null);
        }

        /// <summary>
        /// Keeps a document if the user can read it, or if the project is Completed. The document
        /// also needs at least one top-level subheading, loaded for the selected vendor, that
        /// requires a vendor price itself or has a descendant that does. Binding rptDocument starts
        /// the nested ItemDataBound handlers. The grand total is then refreshed.
        /// </summary>
        private void BindPricingSummary()
        {
            BeldeRen.Documents oDocs = new BeldeRen.Documents(Convert.ToInt32(ProjectID.Value), this.UserID, true);
            BeldeRen.Documents oDocsPricing = new BeldeRen.Documents();

            foreach (BeldeRen.Document oDoc in oDocs)
            {
                if ((BeldeRen.RoleManager.IsEnable(this.UserID, oDoc.ID, Permisson.Read)) || BeldeRen.Project.GetStatus(Convert.ToInt32(ProjectID.Value)) == ProjectStatusType.Completed)
                {
                    if (oDoc.Subheadings.Count > 0)
                    {
                        BeldeRen.DocumentEx oDocEx = new BeldeRen.DocumentEx(oDoc.ID, this.UserID, oDoc.ProjectID, Convert.ToInt32(hdSelectedVendorID.Value));
                        foreach (BeldeRen.Heading oHeading in oDocEx.Subheadings)
                        {
                            if (oHeading.VendorPriceReq || HasVendorPricingReq(oHeading))
                            {
                                oDocsPricing.Add(oDoc, this.UserID);
                                // Stops at the first priced heading so each document is added only
                                // once.
                                break;
                            }
                        }
                    }
                }
            }


            // DataBind raises rptDocument_ItemDataBound for each kept document. That handler binds
            // the heading repeater, and so on down the chain.
            rptDocument.DataSource = oDocsPricing;
            rptDocument.DataBind();
            PanelPricing.Visible = true;
            PanelTotal.Visible = true;
            lblInfo.Visible = true;
            Panel1.Visible = true;

            TotalReloaded();
        }

        /// <summary>
        /// Runs for each document row; header, footer and separator items are skipped. It binds the
        /// filtered headings, writes the subtotal, stores the document ID in a hidden text box and
        /// sets up the "include all" link.
        /// </summary>
        protected void rptDocument_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            BeldeRen.User oUser = new BeldeRen.User(UserID);
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                int iDocID = ((BeldeRen.Document)e.Item.DataItem).ID;

                Project oProject = new Project(Convert.ToInt32(ProjectID.Value), this.UserID);
                DocumentEx oDoc = new DocumentEx(iDocID, this.UserID, oProject.ID, Convert.ToInt32(hdSelectedVendorID.Value));

                Repeater rptHeading = (Repeater)e.Item.FindControl("rptHeading");
                BeldeRen.Headings oSubheadings = oDoc.Subheadings;
                // Only headings that are priced themselves or have priced descendants reach
                // rptHeading.
                oSubheadings = ShowOnlyPricingReq(oSubheadings);
                rptHeading.DataSource = oSubheadings;
                rptHeading.DataBind();

                TextBox txtSubTotal = (TextBox)e.Item.FindControl("txtSubTotal");
                txtSubTotal.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
                txtSubTotal.Text = TotalPrice(oDoc);

                TextBox txtDocID = (TextBox)e.Item.FindControl("txtDocID");
                txtDocID.Text = iDocID.ToString();
                txtDocID.Visible = false;

                LinkButton btnAllOptions = (LinkButton)e.Item.FindControl("btnAllOptions");
                btnAllOptions.Text = GetLocalResourceObject("LabelIncludeAll").ToString();
                // Vendors may use the link only while the project is ApprovedWOQualification and
                // they have Read permission on the document. Other users need Create permission.
                if (oUser.isVendor)
                {
                    if (oProject.ApprovalStatus == BeldeRen.ApprovalStatus.ApprovedWOQualification)
                    {
                        btnAllOptions.Enabled = RoleManager.IsEnable(this.UserID, iDocID, Permisson.Read);
                    }
                    else
                    {
                        btnAllOptions.Enabled = false;
                    }
                }
                else { btnAllOptions.Enabled = RoleManager.IsEnable(this.UserID, iDocID, Permisson.Create); }

                // The client function's return value decides whether the click posts back.
                btnAllOptions.Attributes.Add("onclick", "return IncludeAllOptions(this, " + iDocID + ");");
            }
        }
        /// <summary>
        /// Builds a new list and leaves the input unchanged. A heading is kept if it is flagged
        /// VendorPriceReq, or if HasVendorPricingReq finds a flagged descendant.
        /// </summary>
        protected BeldeRen.Headings ShowOnlyPricingReq(BeldeRen.Headings oheadings)
        {
            BeldeRen.Headings oKeepPricing = new BeldeRen.Headings();
            foreach (BeldeRen.Heading meh in oheadings)
            {
                if (meh.VendorPriceReq)
                {
                    oKeepPricing.Add(meh);
                }
                else if (HasVendorPricingReq(meh))
                {
                    oKeepPricing.Add(meh);
                }
            }
            return oKeepPricing;
        }
        /// <summary>
        /// Adds price times units over every subheading of the document for the selected vendor.
        /// Within one heading, accepted responses win over included ones. Example: A has Accept 0,
        /// Include true, price 10, units 3, and B has Accept 0. No response is accepted, so A
        /// counts and the total is 30. If B had Accept 1, price 5 and units 2, only B would count
        /// and the total would be 10. A heading's responses count only when its Exclude is 0 or
        /// equals this vendor.
        /// </summary>
        protected string TotalPrice(BeldeRen.DocumentEx Doc)
        {
            int iVendorID = Convert.ToInt32(hdSelectedVendorID.Value);
            decimal subTotal = 0;
            BeldeRen.Project oProject = new Project(Convert.ToInt32(ProjectID.Value));
            foreach (BeldeRen.Heading oHeading in Doc.AllSubHeadings)
            {
                BeldeRen.Responses oResponses = new BeldeRen.Responses(oProject.ID, oHeading.ID, Convert.ToInt32(hdSelectedVendorID.Value), true, this.UserID);
                // bSelection is true when any response under this heading has been accepted. It
                // switches off the fallback to Include.
                bool bSelection = false;
                foreach (BeldeRen.Response oResponse in oResponses)
                {
                    if (oResponse.Accept > 0)
                    {
                        bSelection = true;
                        break;
                    }
                }
                foreach (BeldeRen.Response oResponse in oResponses)
                {
                    if (oResponse.Accept > 0 && (oHeading.Exclude == 0 || oHeading.Exclude == iVendorID) || !bSelection && oResponse.Include && (oHeading.Exclude == 0 || oHeading.Exclude == iVendorID))
                    {
                        subTotal = subTotal + oResponse.Price * oResponse.Units;
                    }
                }
            }

            // A zero total is shown as the currency symbol plus "0.00", not through
            // CurrencyFormat.
            if (subTotal != 0)
            {
                return subTotal.ToString(oProject.CurrencyFormat);
            }

            return oProject.CurrencySymbol + "0.00";
        }

        /// <summary>
        /// Flagged headings get their responses bound directly. Headings with neither a flag nor a
        /// flagged descendant are hidden. Headings with flagged descendants get the whole
        /// descendant tree, flattened, bound to rptSubHeading.
        /// </summary>
        protected void rptHeading_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            BeldeRen.User oUser = new BeldeRen.User(UserID);
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                int iHeadingID = ((BeldeRen.Heading)e.Item.DataItem).ID;
                Project oProject = new Project(Convert.ToInt32(ProjectID.Value), this.UserID);

                Heading oHeading = new Heading(iHeadingID, oUser.ID);
                if (oHeading.VendorPriceReq == true)
                {
                    BeldeRen.Responses oResponses = new BeldeRen.Responses(oProject.ID, oHeading.ID, Convert.ToInt32(hdSelectedVendorID.Value), true, this.UserID);
                    Repeater rptResponse = (Repeater)e.Item.FindControl("rptResponse");
                    rptResponse.DataSource = oResponses;
                    rptResponse.DataBind();
                }

                if (oHeading.VendorPriceReq == false && HasVendorPricingReq(oHeading) == false)
                {
                    e.Item.Visible = false;
                }

                if (HasVendorPricingReq(oHeading))
                {
                    //sub heading is not visible, so build subheadings list
                    Headings oHeadings = new Headings();
                    // Passes in a fresh list, which the recursion fills and then returns.
                    oHeadings = GetHeadingChildrenList(oHeading, oHeadings);

                    Repeater rptSubHeading = (Repeater)e.Item.FindControl("rptSubHeading");
                    rptSubHeading.DataSource = oHeadings;
                    rptSubHeading.DataBind();
                }
            }
        }

        // don't sort before for loop
        private Headings GetHeadingChildrenList(Heading oHeading, Headings oHeadings)
        {
            if (oHeading.SubHeadings.Count != 0)
            {
                foreach (BeldeRen.Heading oSubHeading in oHeading.SubHeadings)
                {
                    oHeadings.Add(oSubHeading, false);
                    GetHeadingChildrenList(oSubHeading, oHeadings);
                }
            }
            return oHeadings;
        }
        /// <summary>
        /// Returns true as soon as any direct child is flagged. For an unflagged child that has
        /// subheadings of its own, it recurses into that child, so the search goes down every
        /// level. A heading with no subheadings returns false.
        /// </summary>
        private bool HasVendorPricingReq(Heading oHeading)
        {
            foreach (Heading meh in oHeading.SubHeadings)
            {
                if (meh.VendorPriceReq == true)
                {
                    return true;
                }

                //test each level for childen if childen, test childen to set datasource
                foreach (Heading meh2 in meh.SubHeadings)
                {
                    if (HasVendorPricingReq(meh) == true)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Rows of the flattened descendant list. Only flagged headings show, each with its
        /// responses; all other rows are hidden.
        /// </summary>
        protected void rptSubHeading_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            BeldeRen.User oUser = new BeldeRen.User(UserID);
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                int iHeadingID = ((BeldeRen.Heading)e.Item.DataItem).ID;
                Project oProject = new Project(Convert.ToInt32(ProjectID.Value), this.UserID);

                Heading oHeading = new Heading(iHeadingID, oUser.ID);
                if (oHeading.VendorPriceReq == true)
                {
                    BeldeRen.Responses oResponses = new BeldeRen.Responses(oProject.ID, oHeading.ID, Convert.ToInt32(hdSelectedVendorID.Value), true, this.UserID);
                    Repeater rptResponse = (Repeater)e.Item.FindControl("rptResponse");
                    rptResponse.DataSource = oResponses;
                    rptResponse.DataBind();
                }
                else { e.Item.Visible = false; }
            }
        }

        /// <summary>
        /// Fills one response row. The response and its sibling responses under the same heading
        /// are reloaded, so the row total follows the same accepted-over-included rule as
        /// TotalPrice. The Include checkbox posts through the client Refresh function.
        /// </summary>
        protected void rptResponse_ItemDatabound(object sender, RepeaterItemEventArgs e)
        {
            BeldeRen.User oUser = new BeldeRen.User(UserID);

            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem)
            {
                BeldeRen.Response oResponse = new BeldeRen.Response(((((BeldeRen.Response)e.Item.DataItem).ID)));
                BeldeRen.Responses oResponses = new BeldeRen.Responses(oResponse.ProjectID, oResponse.HeadingID, oResponse.VendorID, true, UserID);
                bool bSelection = false;
                for (int i = 0; i < oResponses.Count; i++)
                {
                    if (oResponses[i].Accept > 0)
                    {
                        bSelection = true;
                        break;
                    }
                }

                TextBox txtUnitPrice = (TextBox)e.Item.FindControl("txtUnitPrice");
                TextBox txtUnits = (TextBox)e.Item.FindControl("txtUnits");
                TextBox txtSum = (TextBox)e.Item.FindControl("txtSum");

                txtUnitPrice.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
                txtUnitPrice.Text = oResponse.Price.ToString(Project.GetCurrencyFormat(oResponse.ProjectID));

                txtUnits.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
                // The keypress validator gets the current culture's currency decimal separator, so
                // typed units match the server's decimal parsing.
                txtUnits.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',true, false,this.value, event)", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                txtSum.Attributes.CssStyle.Add("TEXT-ALIGN", "right");


                txtUnits.Text = oResponse.Units.ToString();


                // Uses the same inclusion rule as TotalPrice and TotalReloaded. This row's sum
                // therefore adds up to the subtotal and grand total.
                if (oResponse.Accept > 0 && (Heading.GetExclude(oResponse.HeadingID) == 0 || Heading.GetExclude(oResponse.HeadingID) == oResponse.VendorID) || !bSelection && oResponse.Include && (Heading.GetExclude(oResponse.HeadingID) == 0 || Heading.GetExclude(oResponse.HeadingID) == oResponse.VendorID))
                {
                    decimal total = oResponse.Price * oResponse.Units;
                    txtSum.Text = total.ToString(Project.GetCurrencyFormat(oResponse.ProjectID));
                }
                else
                {
                    txtSum.Text = Project.GetCurrencySymbol(oResponse.ProjectID) + "0.00";
                }

                // Units are always read-only in this view.
                txtUnits.ReadOnly = true;

                CheckBox ckInclude = (CheckBox)e.Item.FindControl("ckInclude");
                ckInclude.Text = GetLocalResourceObject("LabelInclude").ToString();

                if (oUser.isVendor)
                {
                    if (Project.GetApprovalStatus(oResponse.ProjectID) == BeldeRen.ApprovalStatus.ApprovedWOQualification)
                    {
                        ckInclude.Enabled = RoleManager.IsEnable(this.UserID, Heading.GetDocumentID(oResponse.HeadingID), Permisson.Read);
                    }
                    else
                    {
                        ckInclude.Enabled = false;
                    }
                }
                else { ckInclude.Enabled = RoleManager.IsEnable(this.UserID, Heading.GetDocumentID(oResponse.HeadingID), Permisson.Create); }
                ckInclude.Attributes.Add("onclick", "Refresh(this, " + oResponse.ID + ")");

                if (oResponse.Include == true)
                {
                    ckInclude.Checked = true;
                }
                else
                {
                    ckInclude.Checked = false;
                }

                // This runs after the permission checks and overrides them. Any value other than
                // the exact string "false" disables the checkbox.
                if (ReadOnly.Value != "false")
                {
                    ckInclude.Enabled = false;
                }

                // Convert.ToBoolean treats any nonzero Accept as true. Accepted rows get a marker
                // class and an asterisk.
                if (Convert.ToBoolean(oResponse.Accept) == true)
                {
                    HtmlTableRow rowResponseHeading = (HtmlTableRow)e.Item.FindControl("rowResponseHeading");
                    rowResponseHeading.Attributes.Add("class", "elreNo_Accepted");
                    Label lblAccepted = (Label)e.Item.FindControl("lblAccepted");
                    lblAccepted.Text = "*";
                }
            }
        }
        /// <summary>
        /// hdButtonAction must hold "ACTION|arg0,arg1". sArg[1] is read whatever the action, so a
        /// value without '|' throws. Unknown actions do nothing but recalculate the total.
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            string sAction = this.hdButtonAction.Value;
            string[] sArg = sAction.Split('|');

            string[] sSubArg = sArg[1].Split(',');

            switch (sArg[0])
            {
                case "REFRESH":
                    // REFRESH: arg0 is a response ID and arg1 is "1" or "0". Every sibling
                    // response is cleared, so at most one per heading stays included. Once the
                    // project reaches UnderPricingAnalysis or later, each sibling is first copied
                    // to history.
                    BeldeRen.Response oResponse = new BeldeRen.Response(Convert.ToInt32(sSubArg[0]));
                    BeldeRen.Responses oResponses = new Responses(oResponse.ProjectID, oResponse.HeadingID, oResponse.VendorID, true, this.UserID);
                    BeldeRen.Project oProject = new BeldeRen.Project(oResponse.ProjectID);
                    foreach (BeldeRen.Response oTemp in oResponses)
                    {
                        if ((int)oProject.ApprovalStatus >= (int)BeldeRen.ApprovalStatus.UnderPricingAnalysis)
                        {
                            oTemp.copyToHistory();
                        }

                        if (oTemp.ID != oResponse.ID)
                        {
                            oTemp.Include = false;
                        }
                    }

                    // Set after the sibling loop, because the loop also visits this response's ID
                    // in a separately loaded object.
                    oResponse.Include = Convert.ToBoolean(Convert.ToInt32(sSubArg[1]));
                    oResponse.FinUpdateTime = Globals.TimeZoneOffSet;
                    oResponse.FinUserID = this.UserID;
                    BindPricingSummary();
                    break;

                // ALLRESPONSESSELECTED: arg0 is a document ID and arg1 is "1" or "0". Every
                // response under every subheading of the document is first cleared. With "1", a
                // heading that has accepted responses includes all of them. Otherwise it includes
                // only the first response whose Option is "Default". With "0" the responses stay
                // cleared.
                case "ALLRESPONSESSELECTED":
                    DocumentEx oDoc = new DocumentEx(Convert.ToInt32(sSubArg[0]), this.UserID, Convert.ToInt32(ProjectID.Value), Convert.ToInt32(hdSelectedVendorID.Value));
                    foreach (Heading oHeading in oDoc.AllSubHeadings)
                    {
                        BeldeRen.Responses oResponsesRfR = new BeldeRen.Responses(Convert.ToInt32(ProjectID.Value), oHeading.ID, Convert.ToInt32(hdSelectedVendorID.Value), true, this.UserID);

                        bool bSelection = false;
                        bool bHasselection = false;
                        //reset all selections
                        foreach (BeldeRen.Response oResponseRfR in oResponsesRfR)
                        {
                            oResponseRfR.Include = false;
                            oResponseRfR.FinUpdateTime = Globals.TimeZoneOffSet;
                            oResponseRfR.FinUserID = this.UserID;

                            if (oResponseRfR.Accept > 0)
                            {
                                bHasselection = true;
                            }
                        }

                        //now add selection
                        if (Convert.ToBoolean(Convert.ToInt32(sSubArg[1])) == true)
                        {
                            if (bHasselection == false)
                            {
                                foreach (BeldeRen.Response oResponseRfR in oResponsesRfR)
                                {
                                    //only accept the Default option not Option.
                                    if (bSelection == false && oResponseRfR.Option == "Default")
                                    {
                                        oResponseRfR.Include = true;
                                        oResponseRfR.FinUpdateTime = Globals.TimeZoneOffSet;
                                        oResponseRfR.FinUserID = this.UserID;
                                        // bSelection stops later "Default" responses under the
                                        // same heading from also being included.
                                        bSelection = true;
                                    }
                                }
                            }
                            else
                            {
                                foreach (BeldeRen.Response oResponseRfR in oResponsesRfR)
                                {
                                    if (oResponseRfR.Accept > 0)
                                    {
                                        oResponseRfR.Include = true;
                                        oResponseRfR.FinUpdateTime = Globals.TimeZoneOffSet;
                                        oResponseRfR.FinUserID = this.UserID;
                                    }
                                }
                            }
                        }
                    }

                    BindPricingSummary();
                    break;

                // SAVEUNIT: arg0 is a response ID and arg1 is the new unit count. An empty value
                // saves 0, and other text is parsed with the current culture. Nothing is written
                // when CanEditResponse refuses. No rebind follows, but the total below is still
                // recalculated.
                case "SAVEUNIT":
                    BeldeRen.Response oResponseTemp = new BeldeRen.Response(Convert.ToInt32(sSubArg[0]));
                    if (!CanEditResponse(oResponseTemp))
                    {
                        break;
                    }
                    oResponseTemp.copyToHistory();
                    oResponseTemp.Units = sSubArg[1] == "" ? 0 : Convert.ToDecimal(sSubArg[1]);
                    oResponseTemp.FinUpdateTime = Globals.TimeZoneOffSet;
                    oResponseTemp.FinUserID = this.UserID;
                    break;

                // PRICINGREFRESH: arg0 becomes the selected vendor ID, and the summary is rebuilt
                // for that vendor.
                case "PRICINGREFRESH":
                    hdSelectedVendorID.Value = sSubArg[0];
                    BindPricingSummary();
                    break;

                default:
                    break;
            }

            // Runs after every action, so the grand total matches the changed responses.
            TotalReloaded();
        }

        /// <summary>
        /// A vendor may edit only its own unit's responses, only while the project is
        /// ApprovedWOQualification, and only with Read permission on the document. Any other user
        /// needs Create permission.
        /// </summary>
        private bool CanEditResponse(BeldeRen.Response oResponse)
        {
            BeldeRen.User oUser = new BeldeRen.User(UserID);
            int iDocID = Heading.GetDocumentID(oResponse.HeadingID);
            if (oUser.isVendor)
            {
                return oResponse.VendorID == oUser.UnitID && Project.GetApprovalStatus(oResponse.ProjectID) == BeldeRen.ApprovalStatus.ApprovedWOQualification && RoleManager.IsEnable(this.UserID, iDocID, Permisson.Read);
            }
            return RoleManager.IsEnable(this.UserID, iDocID, Permisson.Create);
        }

        /// <summary>
        /// Follows ParentID links up the tree until a heading with ParentID 0 is reached, then
        /// returns that heading's ID.
        /// </summary>
        protected int ReturnDocumentID(int iHeadingID)
        {
            BeldeRen.Heading oHeading = new Heading(iHeadingID);
            if (oHeading.ParentID != 0)
            {
                return ReturnDocumentID(oHeading.ParentID);
            }
            else
            {
                return oHeading.ID;
            }
        }

        /// <summary>
        /// Computes the grand total over all of the vendor's responses in the project in one pass.
        /// bSelection is worked out once for the whole set, not per heading as in TotalPrice. An
        /// accepted response anywhere therefore stops included, unaccepted responses from counting
        /// everywhere. Zero is formatted through CurrencyFormat.
        /// </summary>
        protected void TotalReloaded()
        {
            decimal subTotal = 0;
            int iVendorID = Convert.ToInt32(hdSelectedVendorID.Value);
            BeldeRen.Responses oResponses = new Responses(Convert.ToInt32(ProjectID.Value), Convert.ToInt32(hdSelectedVendorID.Value), true, this.UserID);
            BeldeRen.Project oProject = new Project(Convert.ToInt32(ProjectID.Value), 1);
            bool bSelection = false;
            foreach (BeldeRen.Response oTempResponse in oResponses)
            {
                if (oTempResponse.Accept > 0)
                {
                    bSelection = true;
                    break;
                }
            }

            foreach (BeldeRen.Response oResponse in oResponses)
            {
                if (oResponse.Accept > 0 && (Heading.GetExclude(oResponse.HeadingID) == 0 || Heading.GetExclude(oResponse.HeadingID) == iVendorID) || !bSelection && oResponse.Include && (Heading.GetExclude(oResponse.HeadingID) == 0 || Heading.GetExclude(oResponse.HeadingID) == iVendorID))
                {
                    subTotal = subTotal + oResponse.Price * oResponse.Units;
                }
            }

            txtTotal.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
            txtTotal.Text = subTotal.ToString(oProject.CurrencyFormat);
        }

        /// <summary>
        /// Also called directly with null arguments as a shortcut to rebind.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            BindPricingSummary();
        }
        protected void btnSave_Click(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// Hides the four areas that BindPricingSummary makes visible.
        /// </summary>
        protected void btnHidePanel_Click(object sender, System.EventArgs e)
        {
            PanelPricing.Visible = false;
            Panel1.Visible = false;
            PanelTotal.Visible = false;
            lblInfo.Visible = false;
        }

        /// <summary>
        /// Generates the pricing document for the project and selected vendor into the PDF folder
        /// on disk, styled with the page theme's CSS. Only non-vendor users get the view-submission
        /// content and price permissions checked; for vendor users these options are not set here.
        /// </summary>
        protected void btnPrint_Click(object sender, System.EventArgs e)
        {
            BeldeRen.GenerateDocument oGeneratedocument = new BeldeRen.GenerateDocument(UserID, 0);

            oGeneratedocument.GenerateOptions.CSSFile = Server.MapPath(this.Page.ResolveUrl(string.Format("~/App_Themes/{0}", this.Page.Theme)));

            if (BeldeRen.User.isVendorUser(this.UserID) == false)
            {
                oGeneratedocument.GenerateOptions.PermissionToViewSubmissionContent = BeldeRen.RoleManager.IsEnable(UserID, Convert.ToInt32(ProjectID.Value), Function.ViewSubmissionsContent, Permisson.Read);
                oGeneratedocument.GenerateOptions.PermissionToViewSubmissionPrice = BeldeRen.RoleManager.IsEnable(UserID, Convert.ToInt32(ProjectID.Value), Function.ViewSubmissionsPrice, Permisson.Read);
            }

            oGeneratedocument.generateFilePricing(Convert.ToInt32(ProjectID.Value), Globals.PathOnDisk(string.Format(@"{0}", Globals.PDFDocuments)), Convert.ToInt32(hdSelectedVendorID.Value));
        }




    }
}
