namespace SharedControls
{
    public partial class FileManagerTree
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::Telerik.Web.UI.RadTreeView RadTreeView1;
        protected global::Telerik.Web.UI.RadTreeViewContextMenu mF;
        protected global::Telerik.Web.UI.RadTreeViewContextMenu mDP;
        protected global::Telerik.Web.UI.RadTreeViewContextMenu mRp;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden CopyIndex;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden CutIndex;
        protected global::System.Web.UI.WebControls.Button ButtonAction;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
    }
}
