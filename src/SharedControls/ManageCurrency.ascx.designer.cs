namespace SharedControls
{
    public partial class ManageCurrency
    {
        protected global::Telerik.Web.UI.RadNotification ntfCurrency;
        protected global::System.Web.UI.WebControls.LinkButton btnAddCurrency;
        protected global::Telerik.Web.UI.RadGrid gdCurrency;
        protected global::System.Web.UI.WebControls.Panel PanelEdit1;
        protected global::System.Web.UI.WebControls.Label LabelThisCurrency;
        protected global::System.Web.UI.WebControls.TextBox TxtBox_Editing;
        protected global::System.Web.UI.WebControls.TextBox txtSymbol;
        protected global::System.Web.UI.WebControls.CheckBox chkDefault;
        protected global::System.Web.UI.WebControls.Label LabelExchangeRate;
        protected global::System.Web.UI.WebControls.TextBox txtXrate;
        protected global::System.Web.UI.WebControls.LinkButton btnSaveChanges;
        protected global::System.Web.UI.WebControls.LinkButton btnDelete;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden SelectedIndex;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden EditIndex;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden DeleteIndex;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden FromWhere;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Selected_ID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGridSelected;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
    }
}
