namespace NormeLin
{
    public partial class ShowManageCostDBItemParams
    {
        protected global::SharedControls.ManageItemParameters ManageItemParameters1;
    }
}
