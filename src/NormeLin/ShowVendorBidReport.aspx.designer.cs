namespace NormeLin
{
    public partial class ShowVendorBidReport
    {
        protected System.Web.UI.WebControls.Label LabelvendorReportsHeading;
        protected SharedControls.HelpControl HelpControl1;
        protected System.Web.UI.WebControls.Panel PanelVendorSubmissionStatus;
        protected NormeLin.Controls.PieChart PieChartVendorSubmissionStatus;
        protected System.Web.UI.WebControls.Panel PanelVendorNegotiationStatus;
        protected NormeLin.Controls.PieChart PieChartVendorNegotiationStatus;
        protected System.Web.UI.WebControls.Panel PanelVendorBidCompliance;
        protected NormeLin.Controls.PieChart PieChartVendorBidCompliance;
    }
}
