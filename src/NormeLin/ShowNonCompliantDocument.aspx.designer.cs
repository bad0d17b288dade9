namespace NormeLin
{
    public partial class ShowNonCompliantDocument
    {
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;

        protected global::SharedControls.HelpControl HelpControl1;

        protected global::SharedControls.NonCompliantTable NonCompliantTable1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
    }
}
