namespace SharedControls
{
    public partial class ManageInspectionType
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;
        protected global::System.Web.UI.WebControls.LinkButton btnAddInspectionType;
        protected global::Telerik.Web.UI.RadGrid dgInspectionType;
        protected global::System.Web.UI.WebControls.Panel PanelEdit1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox TxtBox_Editing;
        protected global::System.Web.UI.WebControls.LinkButton btnSaveChanges;
        protected global::System.Web.UI.WebControls.LinkButton btnDelete;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden SelectedIndex;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden EditIndex;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden DeleteIndex;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden FromWhere;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Selected_ID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGridSelected;
        protected global::System.Web.UI.WebControls.Button ButtonAction;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
    }
}
