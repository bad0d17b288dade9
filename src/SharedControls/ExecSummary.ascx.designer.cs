namespace SharedControls
{
    public partial class ExecSummary
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.WebControls.Label lblProjectName;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.Label LabeltxtDescription;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox txtTenderProcess;
        protected global::System.Web.UI.WebControls.Label LabeltxtTenderProcess;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.Label lblCurrency;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox txtReview;
        protected global::System.Web.UI.WebControls.Label LabeltxtReview;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.TextBox txtClarified;
        protected global::System.Web.UI.WebControls.Label LabeltxtClarified;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.TextBox txtFinalResult;
        protected global::System.Web.UI.WebControls.Label LabeltxtFinalResult;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.TextBox txtRecommendation;
        protected global::System.Web.UI.WebControls.Label LabeltxtRecommendation;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.WebControls.Label lblUpdateTime;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::System.Web.UI.WebControls.Label lblUpdateby;
        protected global::System.Web.UI.WebControls.LinkButton btnSaveChange;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::SharedControls.PricingDocumentsTable PricingDocumentsTable1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdVendorUnitID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdExecSummaryID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdPricineID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
    }
}
