namespace NormeLin
{
    public partial class SubmissionEditor
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
        protected global::SharedControls.EventManager EventManager1;
        protected global::SharedControls.RequirementNotes RequirementNotes1;
        protected global::SharedControls.SubmissionEditor SubmissionEditorMain;
    }
}
