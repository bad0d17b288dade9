namespace NormeLin
{
    public partial class EditDocument
    {
        protected global::System.Web.UI.WebControls.Label NewDocumentHeading;
        protected global::System.Web.UI.WebControls.Label LabelDocumentInfo;
        protected global::System.Web.UI.WebControls.Label LabelDocumentName;
        protected global::System.Web.UI.WebControls.Label LabelLanguageContext;
        protected global::System.Web.UI.WebControls.TextBox TextDocumentName;
        protected global::System.Web.UI.WebControls.Label LabelDocumentType;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListDocumentType;
        protected global::System.Web.UI.WebControls.Label LabelDocumentDescription;
        protected global::System.Web.UI.WebControls.TextBox TextBoxDocumentDescription;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonSaveChanges;
    }
}
