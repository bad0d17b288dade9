namespace SharedControls
{
    public partial class PricingLowHigh
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;

        protected global::Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;

        protected global::Telerik.Web.UI.RadGrid RadGrid1;

        protected global::System.Web.UI.WebControls.Panel PanelItemPriceDetail;

        protected global::System.Web.UI.WebControls.Label lblPricingDetail;

        protected global::Telerik.Web.UI.RadGrid RadGrid2;

        protected global::System.Web.UI.WebControls.LinkButton btnClose;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdprojectid;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden SortField;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden SortOrder;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHeadingID;

        protected global::System.Web.UI.WebControls.Button ButtonAction;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
    }
}
