/*
 * Lists a project's headings, or one vendor unit's deliverables, in a Telerik RadGrid, with a
 * dropdown of vendor units that chooses whose list is shown. Initialize must run first: it stores
 * the project ID and the default sort in hidden inputs, fills the dropdown and binds the grid.
 * Every later step, including the dropdown and sort postbacks, parses those hidden values back. A
 * unit value of 0 means the internal heading list, and any other value means that unit's delivery
 * list. Vendor users get only their own unit, with the dropdown hidden; other users get the
 * project's vendor units, labelled with their bid status, below an internal entry.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using BeldeRen;

namespace SharedControls
{
    public partial class DeliverablesList : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every load, postbacks included, so the grid always uses the skin returned by
            // the base class's Skin(false).
            RadGrid1.Skin = Skin(false);
        }

        /// <summary>
        /// Sets up the control for one project and must be called before any postback handler,
        /// because those handlers take no arguments and read the hidden inputs written here.
        /// </summary>
        public void Initialize(int iProjectID)
        {
            // Written first because LoadUnits, BindVendorList, SetListStatus and BindDatatoGrid
            // all parse hdProjectID, and Convert.ToInt32 throws on an empty value.
            hdProjectID.Value = iProjectID.ToString();
            // Each call resets the sort to the Name field with order value 1, which discards any
            // sort chosen earlier.
            SortField.Value =  "Name";
            SortOrder.Value = "1";

            User oUser = new User(UserID);
            // For a vendor, the dropdown holds only that user's unit and is hidden, and the grid
            // shows that unit's delivery list.
            if (oUser.isVendor)
            {
                LoadUnits(oUser.ID);
                ddlUnitsList.Visible = false;
                BindDatatoGrid(oUser.UnitID);
            }
            else
            {
                Project oProject= new Project(iProjectID);
                LoadUnits(0);
                // Past ReadyForApproval, the project's vendor unit is preselected and its
                // deliverables are bound; otherwise the internal heading list is shown. For
                // Awarded to Completed, BindVendorList adds that unit when the filtered list is
                // empty, so the selection has an item to match.
                if (oProject.ApprovalStatus > BeldeRen.ApprovalStatus.ReadyForApproval)
                {
                    ddlUnitsList.SelectedValue = oProject.VendorUnitID.ToString();
                    BindDatatoGrid(oProject.VendorUnitID);
                }
                else
                {
                    BindDatatoGrid(0);
                }
            }
        }

        /// <summary>
        /// A non-zero argument is used as a user ID, not a unit ID, and that user's unit becomes
        /// the only item. Zero binds the project's vendor units and then inserts the internal entry
        /// at index 0. The insert comes after BindVendorList because its DataBind replaces the
        /// items unless AppendDataBoundItems is set.
        /// </summary>
        private void LoadUnits(int UserID)
        {
            if (UserID != 0)
            {
                User oUser = new User(UserID);
                ListItem oItem = new ListItem(oUser.UnitName, oUser.UnitID.ToString());
                ddlUnitsList.Items.Insert(0, oItem);
            }
            else
            {
                BindVendorList();
                ListItem oItem = new ListItem(GetLocalResourceObject("LabelInternal").ToString(), "0");
                ddlUnitsList.Items.Insert(0, oItem);
                // SetListStatus skips the value-0 entry, so only vendor items get a status suffix.
                SetListStatus();

            }
        }

        /// <summary>
        /// Fills the dropdown with the vendor units linked to the project, sorted by business name,
        /// and ApprovalStatus decides which links are kept. A status not listed in the switch
        /// leaves the dropdown unbound, so only the internal entry is added later.
        /// </summary>
        private void BindVendorList()
        {
            UnitProjectLinkList oUPLC = new UnitProjectLinkList( UserID, Convert.ToInt32(hdProjectID.Value));
            oUPLC.LoadVendorUnitsByProject();
            Project oProject = new Project(Convert.ToInt32(hdProjectID.Value), UserID);
            switch (oProject.ApprovalStatus)
            {
                case BeldeRen.ApprovalStatus.BeingConfigured:
                case BeldeRen.ApprovalStatus.ReadyForTender:
                case BeldeRen.ApprovalStatus.DuringBidding:
                case BeldeRen.ApprovalStatus.BiddingClosed:
                    oUPLC.SortField = "BusinessName";
                    oUPLC.Sort();
                    ddlUnitsList.DataSource = oUPLC;
                    ddlUnitsList.DataValueField = "UnitID";
                    ddlUnitsList.DataTextField = "BusinessName";
                    ddlUnitsList.DataBind();
                    break;
                case BeldeRen.ApprovalStatus.BiddingComplete:
                case BeldeRen.ApprovalStatus.ReadyForApproval:
                    // From BiddingComplete on, FilterNoBids is applied to the links before they
                    // are bound.
                    oUPLC.FilterNoBids();
                    oUPLC.SortField = "BusinessName";
                    oUPLC.Sort();
                    ddlUnitsList.DataSource = oUPLC;
                    ddlUnitsList.DataValueField = "UnitID";
                    ddlUnitsList.DataTextField = "BusinessName";
                    ddlUnitsList.DataBind();
                    break;
                case BeldeRen.ApprovalStatus.Awarded:
                case BeldeRen.ApprovalStatus.InDelivery:
                case BeldeRen.ApprovalStatus.Completed:
                    oUPLC.FilterNoBids();
                    oUPLC.SortField = "BusinessName";
                    oUPLC.Sort();
                    ddlUnitsList.DataSource = oUPLC;
                    ddlUnitsList.DataValueField = "UnitID";
                    ddlUnitsList.DataTextField = "BusinessName";
                    ddlUnitsList.DataBind();
                    BusinessUnit oUnit = new BusinessUnit(oProject.VendorUnitID);
                    // This check runs before LoadUnits inserts the internal entry, so a count of 0
                    // means no vendor links survived filtering. The awarded vendor unit is then
                    // added so it can still be selected.
                    if (ddlUnitsList.Items.Count == 0)
                    {
                        ddlUnitsList.Items.Add(new ListItem(oUnit.Name, oUnit.ID.ToString()));
                    }
                    break;
            }
        }

        /// <summary>
        /// Reloads the project's vendor links and compares each dropdown item with every link. A
        /// match on UnitID changes the item's text to "business name (status text)". Items with no
        /// matching link, such as the fallback unit added by BindVendorList, keep their text.
        /// </summary>
        private void SetListStatus()
        {
            UnitProjectLinkList oUPLC = new UnitProjectLinkList(UserID, Convert.ToInt32(hdProjectID.Value));
            oUPLC.LoadVendorUnitsByProject();
            for (int i = 0; i < ddlUnitsList.Items.Count; i++)
            {
                foreach (UnitProjectLink oUPL in oUPLC)
                {
                    if (ddlUnitsList.Items[i].Value != "0" && Convert.ToInt32(ddlUnitsList.Items[i].Value) == oUPL.UnitID)
                    {
                        ddlUnitsList.Items[i].Text = string.Format("{0} ({1})", oUPL.BusinessName, GetSubmissionString(oUPL));
                    }
                }
            }
        }

        /// <summary>
        /// Maps the link's submission status to a localized label. A status outside the six handled
        /// cases gives an empty string.
        /// </summary>
        public string GetSubmissionString(UnitProjectLink UPL)
        {
            string strText = "";
            BidSubmissionStatus SubmissionState = UPL.SubmissionStatus;
            switch (SubmissionState)
            {
                case BidSubmissionStatus.NotSubmitted:
                    strText = GetLocalResourceObject("LabelNoSubmission").ToString();
                    break;
                case BidSubmissionStatus.Submitted:
                    strText = GetLocalResourceObject("LabelBidSubmitted").ToString();
                    break;
                case BidSubmissionStatus.NoBid:
                    strText = GetLocalResourceObject("LabemNoBidSubmitted").ToString();
                    break;
                case BidSubmissionStatus.ShortListed:
                    strText = GetLocalResourceObject("LabelShortlistedVendor").ToString();
                    break;
                case BidSubmissionStatus.Unsuccessful:
                    strText = GetLocalResourceObject("LabelUnsuccessfulBidder").ToString();
                    break;
                case BidSubmissionStatus.Awarded:
                    strText = GetLocalResourceObject("LabelAwardedVendor").ToString();
                    break;
            }
            // For inspect links, a NotSubmitted label is replaced by the third-party label, while
            // any other label gets the and-third-party text appended directly, with no separator
            // added here. For example, Submitted gives the bid-submitted text followed by that
            // suffix.
            if(UPL.isInspect)
            {
                if (UPL.SubmissionStatus == BidSubmissionStatus.NotSubmitted)
                {
                    strText = GetLocalResourceObject("LabelThirdParty").ToString();
                } 
                else
                {
                    strText = strText + GetLocalResourceObject("LabelAndThirdParty").ToString();
                }      
            }
            return strText;
        }

        /// <summary>
        /// Rebinds for the newly chosen unit, where 0 selects the internal heading list, and keeps
        /// the sort stored in the hidden inputs.
        /// </summary>
        protected void ddlUnitsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindDatatoGrid(Convert.ToInt32(ddlUnitsList.SelectedValue));
        }    

        /// <summary>
        /// Loads the heading list for unit 0 or the unit's delivery list otherwise, then sorts it
        /// with the stored field and order and binds it.
        /// </summary>
        private void BindDatatoGrid(int iUnitID)
        {
            HeadingHierarchies oHeadings = new HeadingHierarchies(Convert.ToInt32(hdProjectID.Value), UserID, iUnitID);

            if (iUnitID != 0)
            {
                oHeadings.LoadDeliveryList();
            }
            else
            {
                oHeadings.LoadHeadinglist();
            }

            // Date fields are mapped by GetStringSortField to their Sort counterparts before
            // sorting.
            oHeadings.SortField = GetStringSortField(SortField.Value);
            oHeadings.SortOrder = (SortOrder)Convert.ToInt32(SortOrder.Value);
            oHeadings.Sort();
            RadGrid1.DataSource = oHeadings;
            RadGrid1.DataBind();
            // Hides the columns at positions 2, 4, 6 and 8 when the internal entry is selected or
            // the project's awarded date is anything but DateTime.MinValue. The test reads the
            // dropdown, not iUnitID, so on the vendor path the hidden single item supplies the
            // value. Nothing in this file sets these columns visible again.
            if (Convert.ToInt32(ddlUnitsList.SelectedValue) == 0 || Project.GetAwardedDate(Convert.ToInt32(hdProjectID.Value)) != DateTime.MinValue)
            {
                int[] aColIndexes = { 2, 4, 6, 8 };
                int cellIndex = 0;
                // cellIndex counts each column's position from 0. For example, the third column
                // (position 2) is hidden while the fourth (position 3) is kept.
                foreach (GridColumn oColumn in RadGrid1.Columns)
                {
                    foreach (int iColumnIndex in aColIndexes)
                    {
                        if (iColumnIndex == cellIndex)
                        {
                            oColumn.Visible = false;
                        }
                    }
                    cellIndex = cellIndex + 1;
                }
            }
        }

        /// <summary>
        /// Adds a Sort suffix to the date field names, so ActDelDate becomes ActDelDateSort, which
        /// Radgrid1_ItemDataBound reads as a DateTime. Any other name, such as Name, is returned
        /// unchanged.
        /// </summary>
        private string GetStringSortField(string strSort)
        { 
            string strSortField = strSort;
            switch (strSortField)
            {
                case "CompletedDate":
                case "ActComDate":
                case "ActDelDate":
                case "AgrComDate":
                case "AgrDelDate":
                case "ReqDelDate":
                case "ReqComDate":
                    return strSort + "Sort" ;
                default:
                    break;
            }
            return strSort;
        }

        /// <summary>
        /// Rebuilds and rebinds the same list as BindDatatoGrid for the selected unit, taking the
        /// field and order from the SortField and SortOrder hidden inputs. It does not run the
        /// column-hiding step.
        /// </summary>
        protected void Radgrid1_SortCommand(object sender, GridSortCommandEventArgs e)
        {
            int iUnitID = Convert.ToInt32(ddlUnitsList.SelectedValue);
            HeadingHierarchies oHeadings = new HeadingHierarchies(Convert.ToInt32(hdProjectID.Value), UserID, iUnitID);

            if (iUnitID != 0)
            {
                oHeadings.LoadDeliveryList();
            }
            else
            {
                oHeadings.LoadHeadinglist();
            }

            oHeadings.SortField = GetStringSortField(SortField.Value);
            oHeadings.SortOrder = (SortOrder)Convert.ToInt32(SortOrder.Value);
            oHeadings.Sort();
            RadGrid1.DataSource = oHeadings;
            RadGrid1.DataBind();
        }

        protected void Radgrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // DataItem is null for rows without data, such as the header, so only bound rows are
            // formatted.
            HeadingHierarchy hh = (HeadingHierarchy)e.Item.DataItem;

            if (hh != null)
            {
                if ((e.Item.ItemType == GridItemType.AlternatingItem) || (e.Item.ItemType == GridItemType.Item))
                {
                    // A date on or before 1 January 1970 is shown as "-". Each field has its own
                    // cell: ReqDel 3, ReqCom 5, AgrDel 7, AgrCom 9, ActDel 11, ActCom 12,
                    // Completed 13.
                    if (hh.ReqDelDateSort <= Convert.ToDateTime("1/1/1970 12:00:00 AM"))
                    {
                        e.Item.Cells[3].Text = "-";
                    }
                    if (hh.ReqComDateSort <= Convert.ToDateTime("1/1/1970 12:00:00 AM"))
                    {
                        e.Item.Cells[5].Text = "-";
                    }
                    if (hh.AgrDelDateSort <= Convert.ToDateTime("1/1/1970 12:00:00 AM"))
                    {
                        e.Item.Cells[7].Text = "-";
                    }
                    if (hh.AgrComDateSort <= Convert.ToDateTime("1/1/1970 12:00:00 AM"))
                    {
                        e.Item.Cells[9].Text = "-";
                    }
                    if (hh.ActDelDateSort <= Convert.ToDateTime("1/1/1970 12:00:00 AM"))
                    {
                        e.Item.Cells[11].Text = "-";
                    }
                    else if (hh.ActDelDateSort > hh.AgrDelDateSort)
                    {
                        // Reached only when the actual delivery date is after 1970 and after the
                        // agreed one; for example, agreed 1 March and actual 5 March turns cell 11
                        // red. An agreed date at or before 1970 also counts as earlier, so any
                        // real actual date turns red then.
                        e.Item.Cells[11].ForeColor = System.Drawing.Color.Red; ;
                    }
                    if (hh.ActComDateSort <= Convert.ToDateTime("1/1/1970 12:00:00 AM"))
                    {
                        e.Item.Cells[12].Text = "-";
                    }
                    else if (hh.ActComDateSort > hh.AgrComDateSort)
                    {
                        // Completion follows the same rule: cell 12 turns red when the actual
                        // completion date is after the agreed one.
                        e.Item.Cells[12].ForeColor = System.Drawing.Color.Red; ;
                    }
                    if (hh.CompletedDateSort <= Convert.ToDateTime("1/1/1970 12:00:00 AM"))
                    {
                        e.Item.Cells[13].Text = "-";
                    }
                }
            }

        }
        /// <summary>
        /// Supplies no data; the grid is bound explicitly by BindDatatoGrid and
        /// Radgrid1_SortCommand.
        /// </summary>
        protected void RadGrid1_NeedDataSource(Object source, GridNeedDataSourceEventArgs e)
        {

        }
    }
}
