namespace NormeLin
{
    public partial class ShowHeadingProperties
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;

        protected global::SharedControls.EventManager EventManager1;

        protected global::System.Web.UI.WebControls.Panel PanelMain;

        protected global::System.Web.UI.WebControls.Label lblHeadingName;

        protected global::SharedControls.HeadingProperties HeadingProperties1;
    }
}
