namespace NormeLin
{
    public partial class ShowSubmissionEditor
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected Telerik.Web.UI.RadScriptManager RadScriptManager1;
        protected SharedControls.EventManager EventManager1;
        protected System.Web.UI.WebControls.Panel PanelMain;
        protected SharedControls.SubmissionEditor SubmissionEditor1;
    }
}
