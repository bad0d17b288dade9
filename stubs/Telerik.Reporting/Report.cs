// Stand-in for Telerik Reporting's Report and ReportBook, written from the calls this program makes:
// a report is a named data source (shown as a table by the report viewer); a book is a list of reports.
using System.Collections.Generic;

namespace Telerik.Reporting
{
    /// <summary>Something the report viewer can show.</summary>
    public interface IReportDocument
    {
        string DocumentName { get; }
    }

    /// <summary>A report: its data (a DataTable, DataView, DataSet or list of objects) under a name.</summary>
    public class Report : IReportDocument
    {
        public string Name { get; set; }
        public object DataSource { get; set; }

        private string documentName;

        public string DocumentName
        {
            get { return documentName ?? Name ?? GetType().Name; }
            set { documentName = value; }
        }
    }

    /// <summary>Several reports shown one after another.</summary>
    public class ReportBook : IReportDocument
    {
        private readonly List<Report> reports = new List<Report>();

        public List<Report> Reports { get { return reports; } }
        public string DocumentName { get { return GetType().Name; } }
    }
}
