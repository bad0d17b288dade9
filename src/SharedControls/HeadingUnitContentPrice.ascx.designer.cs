namespace SharedControls
{
    public partial class HeadingUnitContentPrice
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.Panel PanelView;
        protected global::System.Web.UI.WebControls.Label lblParagraphDetailName;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell ViewlblCommodity;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell ViewValCommodity;
        protected global::System.Web.UI.WebControls.Label lblCommodity;
        protected global::System.Web.UI.WebControls.Label lblUnitPrice;
        protected global::System.Web.UI.WebControls.Label lblUnit;
        protected global::System.Web.UI.WebControls.Label lblUom;
        protected global::System.Web.UI.WebControls.Label lblExtPrice;
        protected global::System.Web.UI.WebControls.LinkButton btnEdit;
        protected global::System.Web.UI.WebControls.Panel PanelEdit;
        protected global::System.Web.UI.WebControls.TextBox txtDetailName;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell EditlblCommodity;
        protected global::System.Web.UI.WebControls.Label Label12;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.Label Label11;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell EditValCommodity;
        protected global::System.Web.UI.WebControls.DropDownList ddlCommodity;
        protected global::System.Web.UI.WebControls.TextBox txtUnitPrice;
        protected global::System.Web.UI.WebControls.TextBox txtUnit;
        protected global::System.Web.UI.WebControls.DropDownList ddlUom;
        protected global::System.Web.UI.WebControls.Label lblExtPriceEdit;
        protected global::System.Web.UI.WebControls.LinkButton btnUpdate;
        protected global::System.Web.UI.WebControls.LinkButton btnClose;
        protected global::System.Web.UI.WebControls.HiddenField hdProjectID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ParagraphID;
    }
}
