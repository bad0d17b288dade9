namespace NormeLin
{
    public partial class EditJob
    {
        protected global::System.Web.UI.WebControls.Label JobHeading;

        protected global::SharedControls.JobProperties JobProperties1;
    }
}
