namespace NormeLin
{
    public partial class ExportParts
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdWorkingMode;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdUnitID;
        protected System.Web.UI.WebControls.Panel PanelExportComplete;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.LinkButton LinkButton1;
    }
}
