namespace NormeLin
{
    public partial class EditUserType
    {
        protected global::System.Web.UI.WebControls.Label LabelEditUserTypeHeading;

        protected global::SharedControls.GroupsPermissions GroupsPermissions1;
    }
}
