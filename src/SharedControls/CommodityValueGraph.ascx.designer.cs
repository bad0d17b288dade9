namespace SharedControls
{
    public partial class CommodityValueGraph
    {
        protected global::Telerik.Web.UI.RadChart RadChart1;
    }
}
