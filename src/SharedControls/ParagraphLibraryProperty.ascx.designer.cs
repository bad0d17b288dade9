namespace SharedControls
{
    public partial class ParagraphLibraryProperty
    {
        protected global::Telerik.Web.UI.RadNotification ntfParagraph;
        protected global::System.Web.UI.WebControls.Panel PanelParagraphGroups;
        protected global::System.Web.UI.WebControls.TextBox txtParagraphGroup;
        protected global::System.Web.UI.WebControls.LinkButton btnSaveParagraphGroup;
        protected global::System.Web.UI.WebControls.Panel PanelParagraphTypes;
        protected global::System.Web.UI.WebControls.TextBox txtParagraphTypeName;
        protected global::System.Web.UI.WebControls.LinkButton btnSaveParagraphType;
        protected global::System.Web.UI.WebControls.Panel PanelParagraphs;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
        protected global::System.Web.UI.WebControls.Panel PanelEditor;
        protected global::SharedControls.HeadingSetting HeadingSetting1;
        protected global::System.Web.UI.WebControls.Panel PanelHistory;
        protected global::System.Web.UI.WebControls.ImageButton ImageButtonExpand;
        protected global::System.Web.UI.WebControls.Panel PanelDetailHistory;
        protected global::SharedControls.ParagraphDetailHistory ParagraphDetailHistory1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdValue;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdModuleType;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdPermission;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdFilter;
    }
}
