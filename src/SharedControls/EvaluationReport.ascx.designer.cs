namespace SharedControls
{
    public partial class EvaluationReport
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.Panel PanelMain;
        protected global::System.Web.UI.WebControls.Panel PanelEFCheck;
        protected global::System.Web.UI.WebControls.CheckBox ckShowEF;
        protected global::System.Web.UI.WebControls.Label lblShowEF;
        protected global::System.Web.UI.WebControls.CheckBox ckOnlySHortlist;
        protected global::System.Web.UI.WebControls.Panel PanelNoShortlisted;
        protected global::System.Web.UI.WebControls.Label lblNoShortlisted;
        protected global::System.Web.UI.WebControls.Label LabelSelected;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::SharedControls.HelpControl HelpControl1;
        protected global::System.Web.UI.WebControls.Table TableMain;
        protected global::System.Web.UI.WebControls.Panel PanelSubPricingComparison;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Repeater rptSubTender;
        protected global::System.Web.UI.WebControls.Table tbGrandTotal;
        protected global::System.Web.UI.WebControls.Button ButtonAction;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
        protected global::System.Web.UI.WebControls.HiddenField hdProjectID;
        protected global::System.Web.UI.WebControls.HiddenField hdEvaluationReportType;
        protected global::System.Web.UI.WebControls.HiddenField Selected_ID;
    }
}
