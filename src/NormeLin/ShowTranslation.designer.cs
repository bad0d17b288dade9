namespace NormeLin
{
    public partial class ShowTranslation
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Panel PanelMain;
        protected global::System.Web.UI.WebControls.DropDownList dllLanguage;
        protected global::System.Web.UI.WebControls.DropDownList DropDownList1;
        protected global::System.Web.UI.WebControls.Panel PanelSave;
        protected global::System.Web.UI.WebControls.LinkButton btnSaveChange;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.Repeater Repeater1;
    }
}
