namespace NormeLin
{
    public partial class GridTest
    {
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
