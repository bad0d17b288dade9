namespace SharedControls
{
    public partial class ParagraphTree
    {
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
        protected global::Telerik.Web.UI.RadTreeView treeViewSCPT;
        protected global::Telerik.Web.UI.RadTreeViewContextMenu PD;
        protected global::Telerik.Web.UI.RadTreeViewContextMenu P;
        protected global::Telerik.Web.UI.RadTreeViewContextMenu PR;
        protected global::Telerik.Web.UI.RadTreeViewContextMenu PTG;
        protected global::Telerik.Web.UI.RadTreeViewContextMenu PTGP;
        protected global::Telerik.Web.UI.RadTreeViewContextMenu PTP;
        protected global::Telerik.Web.UI.RadTreeViewContextMenu PNE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ProjectID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Internal;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden CutIndex;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden FromWhere;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden CopyIndex;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden PasteIndex;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ActiveContext;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden TreeFilter;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUnitID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden NodeEdit;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden isDeliver;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdTreeName;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdAdd;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEdit;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdDelete;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdAutoResize;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdParagraphCategory;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden _isTenderPreparation;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden m_CanDragDrop;
        protected global::System.Web.UI.WebControls.Button ButtonAction;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
    }
}
