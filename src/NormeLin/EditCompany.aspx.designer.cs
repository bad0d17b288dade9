namespace NormeLin
{
    public partial class EditCompany
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label LabelProperties;
        protected global::System.Web.UI.WebControls.Label LabelName;
        protected global::System.Web.UI.WebControls.TextBox TextBoxName;
        protected global::System.Web.UI.WebControls.Label LabelCountry;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListCountry;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonSave;
    }
}
