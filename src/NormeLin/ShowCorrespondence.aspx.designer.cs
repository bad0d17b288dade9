namespace NormeLin
{
    public partial class ShowCorrespondence
    {
        protected global::System.Web.UI.WebControls.Label CorrespondenceHeading;
        protected global::System.Web.UI.WebControls.Panel PanelInternalLogin;
        protected global::SharedControls.VendorSelector VendorSelector1;
        protected global::System.Web.UI.WebControls.Panel PanelCorrespondenceList;
        protected global::System.Web.UI.WebControls.Label LabelSearch;
        protected global::System.Web.UI.WebControls.TextBox TextBoxSearchFilter;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonApplySearch;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonClearSearch;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.HiddenField hdSelectedVendorID;
    }
}
