/*
 * Builds a Telerik report's data from a project's inspection items: the caller's filter gets the
 * project ID, the matching items are loaded, each becomes one row of an eight-column table set as
 * the DataSource, and the project name becomes the report Name.
 */
using System.ComponentModel;
using System.Data;
using BeldeRen;

namespace NormeLin.Reports
{
    /// <summary>
    /// The punch list of a project: the inspection items the InspectionManager filter selects
    /// (punch list, status, equipment), one row per item.
    /// </summary>
    [Description("Punch list report")]
    public partial class PunchlistReport : Telerik.Reporting.Report
    {
        public PunchlistReport(int iProjectID, InspectionListFilter oFilter)
        {
            // The filter passed in is changed in place, so the caller's object carries this
            // project ID afterwards.
            oFilter.ProjectID = iProjectID;
            InspectionItemList oItems = new InspectionItemList(0);
            oItems.LoadByFilter(oFilter);

            DataTable dtItems = new DataTable("Punchlist");
            dtItems.Columns.Add("Punch list");
            dtItems.Columns.Add("Equipment");
            dtItems.Columns.Add("Description");
            dtItems.Columns.Add("Location");
            dtItems.Columns.Add("Owner");
            dtItems.Columns.Add("Due date");
            dtItems.Columns.Add("Status");
            dtItems.Columns.Add("Action taken");
            foreach (InspectionItem oItem in oItems)
            {
                // Values follow the column order above; the due date is stored as its already
                // formatted text.
                dtItems.Rows.Add(oItem.Punchlist, oItem.Equipment, oItem.Description, oItem.Location,
                    oItem.Owner, oItem.DueDateString, oItem.Status, oItem.ActionTaken);
            }

            this.Name = Project.GetName(iProjectID);
            this.DataSource = dtItems;
        }
    }
}
