namespace NormeLin
{
    public partial class ShowManagePunchlist
    {
        protected global::SharedControls.ManagePunchList ManagePunchList1;
    }
}
