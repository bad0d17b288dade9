namespace SharedControls
{
    public partial class DocumentGrid
    {
        protected global::Telerik.Web.UI.RadToolTipManager RadToolTipManager1;

        protected global::Telerik.Web.UI.RadGrid RadGrid1;

        protected global::System.Web.UI.WebControls.HiddenField hdProjectID;

        protected global::System.Web.UI.WebControls.HiddenField hdLanguageID;
    }
}
