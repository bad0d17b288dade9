namespace SharedControls
{
    public partial class ManageDocumentType
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::Telerik.Web.UI.RadNotification ntfDocumentType;
        protected global::System.Web.UI.WebControls.LinkButton btnAdd;
        protected global::Telerik.Web.UI.RadGrid gdDT;
        protected global::System.Web.UI.WebControls.Panel pEditor;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.LinkButton btnSaveChanges;
        protected global::System.Web.UI.WebControls.LinkButton btnDelete;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Selected_ID;
    }
}
