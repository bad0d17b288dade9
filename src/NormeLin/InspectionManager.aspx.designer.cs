namespace NormeLin
{
    public partial class InspectionManager
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.Label LabelInspectionManager;
        protected global::System.Web.UI.WebControls.Label LabelInspectionInfo;
        protected global::System.Web.UI.HtmlControls.HtmlTable TableSelector;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowEquipment;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td8;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td9;
        protected global::System.Web.UI.WebControls.DropDownList ddlEquipment;
        protected global::System.Web.UI.WebControls.LinkButton btnEQConfiguration;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowEquipmentConfiguration;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td6;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td1;
        protected global::SharedControls.EquipmentProperties EquipmentProperties1;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow Tr2;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td14;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td15;
        protected global::System.Web.UI.WebControls.DropDownList ddlPunchList;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow Tr4;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td18;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td19;
        protected global::System.Web.UI.WebControls.DropDownList ddlStatus;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonPrintReport;
        protected global::System.Web.UI.WebControls.Panel PanelViewReport;
        protected global::Telerik.ReportViewer.WebForms.ReportViewer ReportViewer1;
        protected global::System.Web.UI.WebControls.Panel PanelViewGrid;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAddItem;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
        protected global::System.Web.UI.WebControls.Button ButtonAction;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRowIdx;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden SelectedID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden DocList;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdValidationResult;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdValidationResult_Inspection;
    }
}
