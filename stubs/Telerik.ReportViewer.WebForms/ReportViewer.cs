// Stand-in for Telerik's Web Forms report viewer, written from the calls this program makes:
// it shows each report of the assigned report (or report book) as a titled HTML table of the report's data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Reporting;

namespace Telerik.ReportViewer.WebForms
{
    public class ReportViewer : WebControl
    {
        public ReportViewer() : base(HtmlTextWriterTag.Div) { }

        /// <summary>The report or report book to show.</summary>
        [Browsable(false)]
        public IReportDocument Report { get; set; }

        /// <summary>
        /// These three flags are stored but never read, so this stub draws no toolbar at all; the
        /// Telerik viewer uses them to show or hide its print button, export group and zoom
        /// selector.
        /// </summary>
        public bool ShowPrintButton { get; set; }
        public bool ShowExportGroup { get; set; }
        public bool ShowZoomSelect { get; set; }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            CssClass = ("ReportViewer " + CssClass).Trim();
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            ReportBook book = Report as ReportBook;
            IEnumerable<Report> reports = book != null ? (IEnumerable<Report>)book.Reports : Report is Report ? new[] { (Report)Report } : new Report[0];
            foreach (Report r in reports) RenderReport(writer, r);
        }

        private static IEnumerable Rows(object data)
        {
            if (data == null) return new object[0];
            DataSet ds = data as DataSet;
            if (ds != null) return ds.Tables.Count > 0 ? (IEnumerable)ds.Tables[0].DefaultView : new object[0];
            IListSource ls = data as IListSource;
            if (ls != null) return ls.GetList();
            return data as IEnumerable ?? new[] { data };
        }

        private static void RenderReport(HtmlTextWriter writer, Report report)
        {
            writer.Write("<h3 class=\"rvTitle\">" + HttpUtility.HtmlEncode(report.DocumentName) + "</h3>");
            List<object> rows = Rows(report.DataSource).Cast<object>().ToList();
            if (rows.Count == 0) { writer.Write("<p class=\"rvEmpty\">-</p>"); return; }
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(rows[0]);
            writer.Write("<table class=\"rvTable\" border=\"1\" cellspacing=\"0\" cellpadding=\"3\"><tr>");
            foreach (PropertyDescriptor p in props) writer.Write("<th>" + HttpUtility.HtmlEncode(p.DisplayName) + "</th>");
            writer.Write("</tr>");
            foreach (object row in rows)
            {
                writer.Write("<tr>");
                foreach (PropertyDescriptor p in props)
                {
                    object v = p.GetValue(row);
                    writer.Write("<td>" + HttpUtility.HtmlEncode(v == null || v == DBNull.Value ? "" : Convert.ToString(v)) + "</td>");
                }
                writer.Write("</tr>");
            }
            writer.Write("</table>");
        }
    }
}
