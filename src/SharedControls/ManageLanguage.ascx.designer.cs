namespace SharedControls
{
    public partial class ManageLanguage
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::Telerik.Web.UI.RadNotification ntfLanguage;
        protected global::System.Web.UI.WebControls.LinkButton btnAddNewLanguage;
        protected global::Telerik.Web.UI.RadGrid LanguageGrid;
        protected global::System.Web.UI.WebControls.Panel PanelEdit1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.TextBox TxtBox_Editing;
        protected global::System.Web.UI.WebControls.LinkButton btnSaveChanges;
        protected global::System.Web.UI.WebControls.LinkButton btnDeleteLanguage;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden SelectedIndex;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden EditIndex;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden DeleteIndex;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden FromWhere;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Selected_ID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGridSelected;
        protected global::System.Web.UI.WebControls.Button ButtonAction;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
    }
}
