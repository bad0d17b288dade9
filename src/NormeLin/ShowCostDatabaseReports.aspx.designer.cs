namespace NormeLin
{
    public partial class ShowCostDatabaseReports
    {
        protected global::System.Web.UI.WebControls.HyperLink HlPrint;

        protected global::System.Web.UI.WebControls.Image Image1;

        protected global::NormeLin.Controls.CDBFilter CDBFilter1;

        protected global::System.Web.UI.WebControls.DropDownList DropDownListLocation;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowEquipment;

        protected global::System.Web.UI.WebControls.DropDownList DropDownListEquipment;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowParameterFilter;

        protected global::System.Web.UI.WebControls.Label Param;

        protected global::System.Web.UI.WebControls.TextBox TextBoxMin;

        protected global::System.Web.UI.WebControls.TextBox TextBoxMax;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonShoReport;

        protected global::System.Web.UI.WebControls.Panel PanelChart;

        protected global::System.Web.UI.DataVisualization.Charting.Chart Chart1;

        protected global::Telerik.Web.UI.RadGrid RadGridJobSummary;
    }
}
