namespace NormeLin
{
    public partial class ShowNegotiation
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
        protected global::SharedControls.EventManager EventManager1;
        protected global::System.Web.UI.WebControls.Label lblHeadingName;
        protected global::System.Web.UI.WebControls.Panel PanelExclude;
        protected global::System.Web.UI.WebControls.CheckBox chkExclude;
        protected global::System.Web.UI.WebControls.Label lblExclude;
        protected global::SharedControls.SubmissionManager SubmissionManager1;
    }
}
