namespace SharedControls
{
    public partial class LinkedProcedureDetail
    {
        protected global::System.Web.UI.WebControls.DropDownList ddlLanguage;
        protected global::System.Web.UI.WebControls.Panel PanelAttachments;
        protected global::System.Web.UI.WebControls.Label lblAttachments;
        protected global::System.Web.UI.WebControls.DataGrid dgHyperlinks;
        protected global::System.Web.UI.WebControls.Label lblDetail;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ProjectID;
    }
}
