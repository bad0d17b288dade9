namespace SharedControls
{
    public partial class ProjectTimeLine
    {
        protected global::System.Web.UI.WebControls.Label LabelProjectName;
        protected global::System.Web.UI.WebControls.Table TableTimeLine;
    }
}
