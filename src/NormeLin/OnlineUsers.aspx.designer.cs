namespace NormeLin
{
    public partial class OnlineUsers
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Panel PanelSendMessage;

        protected global::System.Web.UI.WebControls.Label lblAdminTaskHeading;

        protected global::System.Web.UI.WebControls.Panel PanelMain;

        protected global::SharedControls.OnlineUsers OnlineUsers1;

        protected global::System.Web.UI.WebControls.Panel PanelShowMessage;

        protected global::System.Web.UI.WebControls.Label LabelMessage;
    }
}
