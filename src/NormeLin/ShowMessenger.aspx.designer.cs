namespace NormeLin
{
    public partial class ShowMessenger
    {
        protected global::System.Web.UI.WebControls.Label lblHeadingName;

        protected global::System.Web.UI.WebControls.Panel PanelMessenger;

        protected global::SharedControls.Messenger Messenger1;

        protected global::SharedControls.MessageHistory MessageHistory1;
    }
}
