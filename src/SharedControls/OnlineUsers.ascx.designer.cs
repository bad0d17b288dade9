namespace SharedControls
{
    public partial class OnlineUsers
    {
        protected global::System.Web.UI.WebControls.Table Table1;
        protected global::System.Web.UI.WebControls.Label lblMessageTitle;
        protected global::System.Web.UI.WebControls.TextBox txtMessage;
        protected global::System.Web.UI.WebControls.LinkButton btnSendMsg;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdIsShowMsg;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSender;
    }
}
