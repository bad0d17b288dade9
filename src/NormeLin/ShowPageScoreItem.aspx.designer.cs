namespace NormeLin
{
    public partial class ShowPageScoreItem
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::SharedControls.ResponseScoreDetail ResponseScoreDetail1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
    }
}
