using System;
using System.Data;

namespace BeldeRen.DataProvider
{
    /// <summary>
    /// The lists the pages bind: Tenders and Templates (TenderList, ShowProject), Users (UserList),
    /// Jobs and Chart (cost database reports). Each table is filled by one Provider call; the column
    /// names are the names the pages read and offer as sort choices.
    /// </summary>
    public class DataSet : System.Data.DataSet
    {
        /// <summary>
        /// A list table whose Count is its number of rows.
        /// </summary>
        public class ListTable : DataTable
        {
            public ListTable(string strName) : base(strName)
            {
            }

            // DataTable.Copy and Clone create the copy through this constructor.
            public ListTable()
            {
            }

            public int Count
            {
                get { return Rows.Count; }
            }
        }

        public DataSet() : base("DataSet")
        {
            Tables.Add(TenderTable("Tenders"));
            Tables.Add(TenderTable("Templates"));
            ListTable users = new ListTable("Users");
            AddColumns(users, typeof(int), "User_ID");
            AddColumns(users, typeof(string), "Login", "Name", "Email", "Unit");
            AddColumns(users, typeof(int), "Status");
            Tables.Add(users);
            Tables.Add(new ListTable("Jobs"));
            Tables.Add(new ListTable("Chart"));
        }

        /// <summary>
        /// The columns of a tender list exist before it is loaded, because the pages offer them as
        /// sort choices first.
        /// </summary>
        private static ListTable TenderTable(string strName)
        {
            ListTable table = new ListTable(strName);
            AddColumns(table, typeof(int), "Project_ID");
            AddColumns(table, typeof(string), "Name", "Description", "Category", "Department", "ItemType");
            AddColumns(table, typeof(DateTime), "PublicationDate", "CloseDate", "LastUpdated");
            AddColumns(table, typeof(string), "PublicationStatus", "Status", "RFxType");
            AddColumns(table, typeof(decimal), "EstimatedCost", "AwardedCost");
            AddColumns(table, typeof(int), "UnitsOrdered");
            AddColumns(table, typeof(string), "OpenClosed", "TenderID");
            AddColumns(table, typeof(DateTime), "PublicViewDate");
            AddColumns(table, typeof(bool), "ShowPricingAndHistoryDuringBidding", "ShowPricingComparisonAndHistoryAfterAwarding",
                "ShowPricingComparisonAfterAwarding", "DiscloseFinalProjectCostAfterAwarding", "DisclosePricingComparisonAfterAwarding",
                "DiscloseNameOfAwardedVendor", "DiscloseNamesOfAllBiddingVendorsAfterAwarding", "DiscloseContractDocumentsAfterAwarding",
                "TeamApproval", "PurchasingApproval", "AFEApproval", "OpeningApproval", "AwardApproval");
            return table;
        }

        private static void AddColumns(DataTable table, Type type, params string[] names)
        {
            foreach (string name in names)
                table.Columns.Add(name, type);
        }

        public ListTable Tenders { get { return (ListTable)Tables["Tenders"]; } }
        public ListTable Templates { get { return (ListTable)Tables["Templates"]; } }
        public ListTable Users { get { return (ListTable)Tables["Users"]; } }
        public ListTable Jobs { get { return (ListTable)Tables["Jobs"]; } }
        public ListTable Chart { get { return (ListTable)Tables["Chart"]; } }
    }
}
