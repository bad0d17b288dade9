namespace NormeLin.Controls
{
    public partial class LeftMenu
    {
        protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolderLeftMenu;
    }
}
