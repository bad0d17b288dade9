namespace SharedControls
{
    public partial class EvaluationCombine
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.CheckBox ckOnlySHortlist;
        protected global::System.Web.UI.WebControls.Panel PanelMain;
        protected global::System.Web.UI.WebControls.Panel PanelProjectDocuments;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Table TableMain;
        protected global::System.Web.UI.WebControls.Panel PanelSubPricingComparison;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.Repeater rptSubPricingComparison;
        protected global::System.Web.UI.WebControls.Table tbGrandTotal;
        protected global::System.Web.UI.WebControls.Panel PanelDetail;
        protected global::System.Web.UI.WebControls.Label LabelDocumentName;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Table Table1;
        protected global::System.Web.UI.WebControls.HiddenField hdProjectID;
        protected global::System.Web.UI.WebControls.HiddenField Selected_ID;
        protected global::Telerik.Web.UI.RadToolTipManager RadToolTipManager1;
        protected global::Telerik.Web.UI.RadToolTipManager RadToolTipManager2;
        protected global::System.Web.UI.WebControls.Button ButtonAction;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
    }
}
