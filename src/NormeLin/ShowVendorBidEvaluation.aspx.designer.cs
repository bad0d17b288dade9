namespace NormeLin
{
    public partial class ShowVendorBidEvaluation
    {
        protected System.Web.UI.WebControls.Label LabelvendorReportsHeading;
        protected SharedControls.HelpControl HelpControl1;
        protected System.Web.UI.WebControls.HyperLink HlPrint;
        protected System.Web.UI.WebControls.Image imgPrint;
        protected Telerik.Web.UI.RadGrid RadGrid1;
        protected System.Web.UI.WebControls.Label LabelComplianceHeading;
        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected System.Web.UI.WebControls.Label LabelScoreHeading;
        protected Telerik.Web.UI.RadChart RadChart1;
        protected Telerik.Web.UI.RadChart RadChart2;
        protected Telerik.Web.UI.RadChart RadChart3;
        protected Telerik.Web.UI.RadChart RadChart4;
        protected System.Web.UI.WebControls.LinkButton btnShowScoreDetail;
        protected System.Web.UI.WebControls.Label LabelNegotiation2;
        protected System.Web.UI.WebControls.Repeater Repeater2;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdProjectName;
        protected System.Web.UI.WebControls.HiddenField ProjectID;
    }
}
