namespace SharedControls
{

    public partial class ManageCostDBItems
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;

        protected global::Telerik.Web.UI.RadTreeView TreeView1;

        protected global::Telerik.Web.UI.RadTreeViewContextMenu CT;

        protected global::Telerik.Web.UI.RadTreeViewContextMenu CL;

        protected global::Telerik.Web.UI.RadTreeViewContextMenu CE;

        protected global::Telerik.Web.UI.RadTreeViewContextMenu CI;

        protected global::System.Web.UI.WebControls.Panel PanelEditProperties;

        protected global::System.Web.UI.WebControls.Label LabelProperties;

        protected global::System.Web.UI.WebControls.Label LabelParameter;

        protected global::System.Web.UI.WebControls.DropDownList DropDownListParameter;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonSave;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdAdd;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEdit;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdDelete;

        protected global::System.Web.UI.WebControls.Button ButtonAction;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
    }
}
