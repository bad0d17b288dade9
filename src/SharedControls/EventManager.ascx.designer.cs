namespace SharedControls
{
    public partial class EventManager
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
    }
}
