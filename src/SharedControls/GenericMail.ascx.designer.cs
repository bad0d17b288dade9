namespace SharedControls
{
    public partial class GenericMail
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;

        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;

        protected global::Telerik.Web.UI.RadNotification ntfGenericMail;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.RadioButton rdoAll;

        protected global::System.Web.UI.WebControls.RadioButton rdoAllInternal;

        protected global::System.Web.UI.WebControls.RadioButton rdoExternal;

        protected global::System.Web.UI.WebControls.CheckBox chkAll;

        protected global::System.Web.UI.WebControls.Label Label3;

        protected global::System.Web.UI.WebControls.TextBox txtSubject;

        protected global::System.Web.UI.WebControls.Label Label4;

        protected global::System.Web.UI.HtmlControls.HtmlInputFile file1;

        protected global::System.Web.UI.WebControls.Panel Panel2;

        protected global::Telerik.Web.UI.RadEditor RadEditor1;

        protected global::System.Web.UI.WebControls.LinkButton btnPostMessage;
    }
}
