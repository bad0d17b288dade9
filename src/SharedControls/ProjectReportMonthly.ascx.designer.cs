namespace SharedControls
{
    public partial class ProjectReportMonthly
    {
        protected Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.ListBox ListBox1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.DropDownList ddlBidResult;
        protected System.Web.UI.WebControls.Label Label4;
        protected Telerik.Web.UI.RadDatePicker RadDatePicker1;
        protected System.Web.UI.WebControls.Label Label3;
        protected Telerik.Web.UI.RadDatePicker RadDatePicker2;
        protected System.Web.UI.WebControls.LinkButton LinkButton1;
        protected System.Web.UI.WebControls.Panel PanelChart;
        protected Telerik.Web.UI.RadChart RadChart1;
        protected Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel1;
        protected System.Web.UI.WebControls.Image Image2;
    }
}
