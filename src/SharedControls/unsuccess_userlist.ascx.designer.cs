namespace SharedControls
{
    public partial class UnsuccessUserList
    {
        protected global::System.Web.UI.WebControls.Panel Panel2;

        protected global::Telerik.Web.UI.RadGrid dgUserUnSuccess;

        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ProjectID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserList;

        protected global::System.Web.UI.WebControls.Button ButtonAction;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
    }
}
