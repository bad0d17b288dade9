/*
 * Shows a filtered list of projects in a Telerik `RadGrid` and keeps its sort field, sort
 * direction and page index in session state. The host calls `Initialize` with a project type and
 * filter. `Initialize` loads and binds the projects through `BindGrid` and then hides the columns
 * that `GetHideCollumns` picks for that type and phase. When the user pages or sorts, the handlers
 * write the new state into session and redirect to the same URL, and the following request rebinds
 * using those stored values. `RadGrid1_ItemDataBound` shows each project's name as a link or as
 * plain text, depending on whether the user may view the project.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using BeldeRen;
using BeldeRen.BaseClasses;

using Telerik.Web.UI;
using SharedControls;
namespace SharedControls
{
	public class ProjectSummaryGrid : BaseUserControl {
		protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
		protected Telerik.Web.UI.RadGrid RadGrid1;

        /// <summary>
        /// The grid skin is set on every request. The header icons are set only on the first load,
        /// which relies on the grid keeping column settings across postbacks.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            this.RadGrid1.Skin = base.Skin(false, false);
            if (!this.Page.IsPostBack)
            {
                // The icon paths are built from the page's current theme folder. For example, with
                // theme "Blue" the result is "~/App_Themes/Blue/img/icons/treeicons/Pencil24.gif".
                this.RadGrid1.Columns.FindByUniqueName("Unedititems").HeaderImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Pencil24.gif", this.Page.Theme);
                this.RadGrid1.Columns.FindByUniqueName("UnselectedOptions").HeaderImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Check24.gif", this.Page.Theme);
                this.RadGrid1.Columns.FindByUniqueName("UnopenedCorrespondenceCount").HeaderImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/mail24.gif", this.Page.Theme);
                this.RadGrid1.Columns.FindByUniqueName("QuotePriceTotal").HeaderImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Value24.gif", this.Page.Theme);
            }
        }

        /// <summary>
        /// Loads the user's projects for the given type and filter, applies the sort and page
        /// stored in session, and binds them to the grid. Sorting is done by the `Projects`
        /// collection, not by the grid.
        /// </summary>
        private void BindGrid(ProjectType pType, ProjectFilter oFilter)
        {
            Projects projects = new Projects(this.UserID);
            projects.LoadByFilter(pType, oFilter);
            // Sorting is applied only after a sort expression has been stored, which happens in
            // `RadGrid1_SortCommand`. Until the user sorts, the order stays as `LoadByFilter`
            // produced it.
            if (this.Session["ProjectSummaryGridSortExpression"] != null)
            {
                projects.SortField = this.Session["ProjectSummaryGridSortExpression"].ToString();
                // If an expression is stored without a direction, direction 1 is stored and used.
                // This matches the first value `RadGrid1_SortCommand` assigns.
                if (this.Session["ProjectSummaryGridSortOrder"] == null)
                {
                    this.Session["ProjectSummaryGridSortOrder"] = 1;
                }
                projects.SortOrder = (SortOrder)Convert.ToInt32(this.Session["ProjectSummaryGridSortOrder"]);
                projects.Sort();
            }
            // Restores the page chosen before the last redirect. If converting or assigning the
            // stored value throws, the grid falls back to the first page and the stored value is
            // removed, so the bad value does not fail again on the next request.
            if (this.Session["ProjectSummaryGridPageIndex"] != null)
            {
                try
                {
                    this.RadGrid1.CurrentPageIndex = Convert.ToInt32(this.Session["ProjectSummaryGridPageIndex"]);
                }
                catch
                {
                    this.RadGrid1.CurrentPageIndex = 0;
                    this.Session["ProjectSummaryGridPageIndex"] = null;
                }
            }
            // The page index is set before `DataBind`, so the bind renders the restored page.
            this.RadGrid1.DataSource = projects;
            this.RadGrid1.DataBind();
        }

        /// <summary>
        /// Binds first and then hides columns, so the hidden set always matches the type and phase
        /// passed in. Column visibility is set on each call and never reset, so a column hidden
        /// once stays hidden for the life of this control instance.
        /// </summary>
        public void Initialize(ProjectType pType, ProjectFilter oFilter)
        {
            this.BindGrid(pType, oFilter);
            ArrayList list = this.GetHideCollumns(pType, oFilter);
            // Each column is compared with every name in the list, case-sensitively by
            // `UniqueName`. Names that match no column, or that appear more than once, have no
            // effect.
            foreach (GridColumn column in this.RadGrid1.Columns)
            {
                foreach (string str in list)
                {
                    if (column.UniqueName == str)
                    {
                        column.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// For each data row, chooses between the link control and the label control for the
        /// project name, so that exactly one of them is visible.
        /// </summary>
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            // Header, footer and other non-data items are skipped, because only data rows carry a
            // project in `DataItem`.
            if (((e.Item.ItemType == GridItemType.AlternatingItem) || (e.Item.ItemType == GridItemType.Item)) || (e.Item.ItemType == GridItemType.SelectedItem))
            {
                HyperLink link = (HyperLink)e.Item.FindControl("HyperLinkProjectName");
                Label label = (Label)e.Item.FindControl("LabelProjectName");
                if ((link != null) && (label != null))
                {
                    // `DataItem` must be a `BeldeRen.Project`, which it is when the grid is bound
                    // to `Projects` in `BindGrid`. Permission is checked per row against the
                    // current user's ID.
                    if (BeldeRen.Project.CanView(base.UserID, ((BeldeRen.Project)e.Item.DataItem).ID))
                    {
                        link.Text = HttpUtility.HtmlEncode(((BeldeRen.Project)e.Item.DataItem).Name);
                        // The handler returns the result of `OpenProject`, so that result decides
                        // whether the browser also follows the link's own navigation. The project
                        // name is HTML-encoded in both branches.
                        link.Attributes.Add("onClick", string.Format("JavaScript:return OpenProject({0});", ((BeldeRen.Project)e.Item.DataItem).ID));
                        ((Label)e.Item.FindControl("LabelProjectName")).Visible = false;
                    }
                    else
                    {
                        label.Text = HttpUtility.HtmlEncode(((BeldeRen.Project)e.Item.DataItem).Name);
                        ((HyperLink)e.Item.FindControl("HyperLinkProjectName")).Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the list of column unique names to hide for a project type and phase. For
        /// `Planned` and `Cancelled` the set depends on `oFilter.PhaseID`. Every other project type
        /// returns an empty list, which leaves all columns visible.
        /// </summary>
        private ArrayList GetHideCollumns(ProjectType pType, ProjectFilter oFilter)
        {
            ArrayList list = new ArrayList();
            switch (pType)
            {
                case ProjectType.Planned:
                    // For planned projects, `PhaseID` 0 skips the inner switch and returns an
                    // empty list. For example, PhaseID 5 hides the approval, editing, AFE, TA and
                    // delivery columns but keeps the publication and vendor columns.
                    if (oFilter.PhaseID != 0)
                    {
                        switch (oFilter.PhaseID)
                        {
                            case 0:
                            case 1:
                                list.Add("UnapprovedItems");
                                list.Add("MissingDefaultDate");
                                list.Add("Publication_FromString");
                                list.Add("Publication_ToString");
                                list.Add("DaysClosing");
                                list.Add("VendorAccess");
                                list.Add("NumberHeadingNonAccepted");
                                list.Add("OutstandingDeliverables");
                                list.Add("UnacceptedRevisions");
                                list.Add("AwardedCost");
                                break;

                            case 5:
                                list.Add("UnapprovedItems");
                                list.Add("MissingDefaultDate");
                                list.Add("Unedititems");
                                list.Add("UnselectedOptions");
                                list.Add("CreatedDateString");
                                list.Add("AFE_Status_String");
                                list.Add("DateToCompleteAFE");
                                list.Add("TA_Status_String");
                                list.Add("DateToCompleteTA");
                                list.Add("NumberHeadingNonAccepted");
                                list.Add("OutstandingDeliverables");
                                list.Add("UnacceptedRevisions");
                                list.Add("AwardedCost");
                                break;

                            case 8:
                                list.Add("UnapprovedItems");
                                list.Add("MissingDefaultDate");
                                list.Add("Unedititems");
                                list.Add("UnselectedOptions");
                                list.Add("CreatedDateString");
                                list.Add("AFE_Status_String");
                                list.Add("DateToCompleteAFE");
                                list.Add("TA_Status_String");
                                list.Add("DateToCompleteTA");
                                list.Add("Publication_FromString");
                                list.Add("Publication_ToString");
                                list.Add("DaysClosing");
                                list.Add("OutstandingDeliverables");
                                list.Add("UnacceptedRevisions");
                                list.Add("AwardedCost");
                                break;

                            // Phases 10 to 12 share one set. Unlike the other planned phases it
                            // hides `EstimatedCost` and keeps `AwardedCost`,
                            // `OutstandingDeliverables` and `UnacceptedRevisions`.
                            case 10:
                            case 11:
                            case 12:
                                list.Add("UnapprovedItems");
                                list.Add("MissingDefaultDate");
                                list.Add("Unedititems");
                                list.Add("UnselectedOptions");
                                list.Add("CreatedDateString");
                                list.Add("AFE_Status_String");
                                list.Add("DateToCompleteAFE");
                                list.Add("TA_Status_String");
                                list.Add("DateToCompleteTA");
                                list.Add("Publication_FromString");
                                list.Add("Publication_ToString");
                                list.Add("DaysClosing");
                                list.Add("VendorAccess");
                                list.Add("NumberHeadingNonAccepted");
                                list.Add("EstimatedCost");
                                break;

                            // Any other non-zero planned phase falls here. It is the only planned
                            // set that hides `NoOfUnits`, and it keeps `UnapprovedItems` and
                            // `MissingDefaultDate` visible.
                            default:
                                list.Add("Unedititems");
                                list.Add("UnselectedOptions");
                                list.Add("CreatedDateString");
                                list.Add("AFE_Status_String");
                                list.Add("DateToCompleteAFE");
                                list.Add("TA_Status_String");
                                list.Add("DateToCompleteTA");
                                list.Add("Publication_FromString");
                                list.Add("Publication_ToString");
                                list.Add("DaysClosing");
                                list.Add("VendorAccess");
                                list.Add("NumberHeadingNonAccepted");
                                list.Add("OutstandingDeliverables");
                                list.Add("UnacceptedRevisions");
                                list.Add("AwardedCost");
                                list.Add("EstimatedCost");
                                list.Add("NoOfUnits");
                                break;
                        }
                    }
                    return list;

                // For cancelled projects, a non-zero `PhaseID` is read as a
                // `BeldeRen.ApprovalStatus`. Statuses not listed in the inner switch return an
                // empty list. The three listed statuses differ only in whether `Unedititems` is
                // hidden: Open and Initiation keep it visible.
                case ProjectType.Cancelled:
                    if (oFilter.PhaseID != 0)
                    {
                        switch (((BeldeRen.ApprovalStatus)oFilter.PhaseID))
                        {
                            case BeldeRen.ApprovalStatus.Open:
                            case BeldeRen.ApprovalStatus.Initiation:
                                list.Add("UnapprovedItems");
                                list.Add("UnselectedOptions");
                                list.Add("AFE_Status_String");
                                list.Add("DateToCompleteAFE");
                                list.Add("TA_Status_String");
                                list.Add("DateToCompleteTA");
                                list.Add("Publication_FromString");
                                list.Add("Publication_ToString");
                                list.Add("DaysClosing");
                                list.Add("VendorAccess");
                                list.Add("NumberHeadingNonAccepted");
                                list.Add("OutstandingDeliverables");
                                list.Add("UnacceptedRevisions");
                                list.Add("AwardedCost");
                                list.Add("EstimatedCost");
                                list.Add("NoOfUnits");
                                list.Add("MissingDefaultDate");
                                break;

                            case BeldeRen.ApprovalStatus.CompletedInitiation:
                                list.Add("UnapprovedItems");
                                list.Add("Unedititems");
                                list.Add("UnselectedOptions");
                                list.Add("AFE_Status_String");
                                list.Add("DateToCompleteAFE");
                                list.Add("TA_Status_String");
                                list.Add("DateToCompleteTA");
                                list.Add("Publication_FromString");
                                list.Add("Publication_ToString");
                                list.Add("DaysClosing");
                                list.Add("VendorAccess");
                                list.Add("NumberHeadingNonAccepted");
                                list.Add("OutstandingDeliverables");
                                list.Add("UnacceptedRevisions");
                                list.Add("AwardedCost");
                                list.Add("EstimatedCost");
                                list.Add("NoOfUnits");
                                list.Add("MissingDefaultDate");
                                break;

                            case BeldeRen.ApprovalStatus.Reinitiated:
                                list.Add("UnapprovedItems");
                                list.Add("Unedititems");
                                list.Add("UnselectedOptions");
                                list.Add("AFE_Status_String");
                                list.Add("DateToCompleteAFE");
                                list.Add("TA_Status_String");
                                list.Add("DateToCompleteTA");
                                list.Add("Publication_FromString");
                                list.Add("Publication_ToString");
                                list.Add("DaysClosing");
                                list.Add("VendorAccess");
                                list.Add("NumberHeadingNonAccepted");
                                list.Add("OutstandingDeliverables");
                                list.Add("UnacceptedRevisions");
                                list.Add("AwardedCost");
                                list.Add("EstimatedCost");
                                list.Add("NoOfUnits");
                                list.Add("MissingDefaultDate");
                                break;
                        }
                    }
                    else
                    {
                        // With no phase selected, cancelled projects still hide a fixed set. It
                        // keeps `Unedititems`, `UnselectedOptions` and `CreatedDateString`
                        // visible.
                        list.Add("UnapprovedItems");
                        list.Add("AFE_Status_String");
                        list.Add("DateToCompleteAFE");
                        list.Add("TA_Status_String");
                        list.Add("DateToCompleteTA");
                        list.Add("Publication_FromString");
                        list.Add("Publication_ToString");
                        list.Add("DaysClosing");
                        list.Add("VendorAccess");
                        list.Add("NumberHeadingNonAccepted");
                        list.Add("OutstandingDeliverables");
                        list.Add("UnacceptedRevisions");
                        list.Add("AwardedCost");
                        list.Add("EstimatedCost");
                        list.Add("NoOfUnits");
                        list.Add("MissingDefaultDate");
                    }
                    return list;
            }
            return list;
        }

        protected void RadGrid1_NeedDataSource(object source, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
        }

        /// <summary>
        /// Stores the new page index and redirects to the same URL instead of rebinding in place.
        /// The next request applies the index in `BindGrid`.
        /// </summary>
        protected void RadGrid1_PageIndexChanged(object source, Telerik.Web.UI.GridPageChangedEventArgs e)
        {
            this.Session["ProjectSummaryGridPageIndex"] = e.NewPageIndex;
            this.Response.Redirect(this.Request.RawUrl);
        }

        /// <summary>
        /// Stores the clicked column's sort expression and toggles the shared direction: no stored
        /// value becomes 1, 1 becomes 2, and 2 or any other value becomes 1. The toggle ignores
        /// which column was clicked, so clicking a new column while the direction is 1 sorts that
        /// column in direction 2.
        /// </summary>
        protected void RadGrid1_SortCommand(object source, Telerik.Web.UI.GridSortCommandEventArgs e)
        {
            this.Session["ProjectSummaryGridSortExpression"] = e.SortExpression;
            if (this.Session["ProjectSummaryGridSortOrder"] == null)
            {
                this.Session["ProjectSummaryGridSortOrder"] = 1;
            }
            else if (Convert.ToInt32(this.Session["ProjectSummaryGridSortOrder"]) == 1)
            {
                this.Session["ProjectSummaryGridSortOrder"] = 2;
            }
            else
            {
                this.Session["ProjectSummaryGridSortOrder"] = 1;
            }
            // The redirect makes the next request rebind from session state, where `BindGrid`
            // applies the stored sort.
            this.Response.Redirect(this.Request.RawUrl);
        }
    }
}
