namespace SharedControls
{
    public partial class CommodityMonthlyReport
    {
        protected global::System.Web.UI.WebControls.ListBox ListBox1;
        protected global::System.Web.UI.WebControls.DropDownList ddlBidResult;
        protected global::Telerik.Web.UI.RadDatePicker RadDatePicker1;
        protected global::Telerik.Web.UI.RadDatePicker RadDatePicker2;
        protected global::System.Web.UI.WebControls.Panel PanelChart;
        protected global::Telerik.Web.UI.RadChart RadChart1;
    }
}
