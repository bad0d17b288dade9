namespace NormeLin.Controls
{
    public partial class PieChart
    {
        protected global::Telerik.Web.UI.RadChart RadChart1;
    }
}
