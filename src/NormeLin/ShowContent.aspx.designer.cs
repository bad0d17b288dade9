namespace NormeLin
{
    public partial class ShowContent
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;

        protected global::SharedControls.EventManager EventManager1;

        protected global::System.Web.UI.WebControls.Label lblHeadingName;

        protected global::SharedControls.HeadingEditor HeadingEditor1;
    }
}
