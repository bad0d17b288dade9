namespace SharedControls
{
    public partial class DeliverablesList
    {
        protected global::System.Web.UI.WebControls.Panel Panel1;

        protected global::System.Web.UI.WebControls.DropDownList ddlUnitsList;

        protected global::System.Web.UI.WebControls.Panel PanelDeliveryListss;

        protected global::Telerik.Web.UI.RadGrid RadGrid1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden SortField;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden SortOrder;
    }
}
