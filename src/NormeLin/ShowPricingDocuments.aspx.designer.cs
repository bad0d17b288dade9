namespace NormeLin
{
    public partial class ShowPricingDocuments
    {
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;

        protected global::System.Web.UI.WebControls.Label LabelPricingInformationHeading;

        protected global::SharedControls.HelpControl HelpControl1;

        protected global::System.Web.UI.WebControls.LinkButton btnEditRates;

        protected global::System.Web.UI.WebControls.Label LabelSelectCurrency;

        protected global::System.Web.UI.WebControls.DropDownList DropDownListCurrency;

        protected global::System.Web.UI.WebControls.Label LabelSelected;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonPrintPreview;

        protected global::SharedControls.PricingDocumentsTable PricingDocumentsTable1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ProjectID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden bNoBidSubmission;

        protected global::System.Web.UI.WebControls.Button btnClick;

        protected global::System.Web.UI.WebControls.Button ButtonAction;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
    }
}
