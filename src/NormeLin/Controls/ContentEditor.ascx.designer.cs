namespace NormeLin.Controls
{
    public partial class ContentEditor
    {
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonEditContent;
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
        protected global::Telerik.Web.UI.RadNotification ntfContent;
        protected global::System.Web.UI.WebControls.Panel PanelEditContent;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::Telerik.Web.UI.RadEditor RadEditor1;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonSave;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonClose;
        protected global::System.Web.UI.WebControls.Panel PanelContent;
        protected global::System.Web.UI.WebControls.Label LabelContent;
        protected global::System.Web.UI.WebControls.Label LabelDefaultContent;
    }
}
