namespace NormeLin
{
    public partial class ShowInspectionTemplate
    {
        protected global::System.Web.UI.WebControls.Label lblAdminTaskHeading;
        protected global::SharedControls.ManageInspectionType ManageInspectionType1;
    }
}
