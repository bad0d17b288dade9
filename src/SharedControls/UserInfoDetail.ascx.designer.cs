namespace SharedControls
{
    public partial class UserInfoDetail
    {
        protected global::System.Web.UI.WebControls.LinkButton btnFullDetail;
        protected global::System.Web.UI.WebControls.Panel PanelUserDetails;
        protected global::System.Web.UI.WebControls.LinkButton btnUserLog;
        protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolderEditor;
        protected global::System.Web.UI.WebControls.HiddenField hdUserID;
        protected global::System.Web.UI.WebControls.HiddenField hdModuleType;
    }
}
