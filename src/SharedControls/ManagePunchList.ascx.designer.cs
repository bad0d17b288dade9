namespace SharedControls
{
    public partial class ManagePunchList
    {
        protected global::Telerik.Web.UI.RadNotification ntfPunchList;
        protected global::System.Web.UI.WebControls.LinkButton btnAdd;
        protected global::Telerik.Web.UI.RadGrid gdPL;
        protected global::System.Web.UI.WebControls.Panel pEditor;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.LinkButton btnSaveChanges;
        protected global::System.Web.UI.WebControls.LinkButton btnDelete;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Selected_ID;
    }
}
