namespace SharedControls
{
    public partial class BusinessUnitTree
    {
        protected global::Telerik.Web.UI.RadMenu Radmenu3;

        protected global::Telerik.Web.UI.RadTreeView RadTreeView1;

        protected global::Telerik.Web.UI.RadTreeViewContextMenu Un;

        protected global::Telerik.Web.UI.RadTreeViewContextMenu Us;

        protected global::Telerik.Web.UI.RadTreeViewContextMenu Us2;

        protected global::Telerik.Web.UI.RadTreeViewContextMenu Un2;

        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;

        protected global::System.Web.UI.WebControls.Button ButtonAction;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ReadOnly;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Status;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ShowOrder;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden UnitType;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ParentID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdCanDrag;
    }
}
