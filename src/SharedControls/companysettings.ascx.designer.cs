namespace SharedControls
{
    public partial class Companysettings
    {
        protected global::Telerik.Web.UI.RadNotification ntfCompanySettings;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.TextBox txtCompanyName;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowBidPolicy;

        protected global::System.Web.UI.WebControls.Label lblbidpolicy;

        protected global::System.Web.UI.WebControls.Panel Panel1;

        protected global::Telerik.Web.UI.RadEditor RadEditor1;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow TaxRate;

        protected global::System.Web.UI.WebControls.Label Label3;

        protected global::System.Web.UI.WebControls.TextBox txtCompanyDefaultTax;

        protected global::System.Web.UI.WebControls.LinkButton btnSaveChange;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden vHtml;
    }
}
