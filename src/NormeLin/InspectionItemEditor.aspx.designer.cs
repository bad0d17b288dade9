namespace NormeLin
{
    public partial class InspectionItemEditor
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
        protected global::System.Web.UI.WebControls.Panel PanelCurrent;
        protected global::System.Web.UI.WebControls.Label LabelPunchlistHeading;
        protected global::System.Web.UI.WebControls.Label LabelPunchListID;
        protected global::System.Web.UI.WebControls.Label LabelConfiguration;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListEquipment;
        protected global::System.Web.UI.WebControls.Label LabelLocation;
        protected global::System.Web.UI.WebControls.TextBox TextBoxLocation;
        protected global::System.Web.UI.WebControls.Label LabelPunchListType;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListPunchListType;
        protected global::System.Web.UI.WebControls.Label LabelDescription;
        protected global::System.Web.UI.WebControls.TextBox TextBoxDescription;
        protected global::System.Web.UI.WebControls.Label LabelCorrectiveAction;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::Telerik.Web.UI.RadUpload RadUpload1;
        protected global::Telerik.Web.UI.RadProgressArea RadProgressArea1;
        protected global::Telerik.Web.UI.RadProgressManager RadProgressManager1;
        protected global::System.Web.UI.WebControls.TextBox TextBoxCorrectionResults;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxCompleted;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonSave;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxClose;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonHistory;
        protected global::System.Web.UI.WebControls.Panel PanelHistory;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label LabelPunchListID2;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
        protected global::System.Web.UI.WebControls.HiddenField hdItemID;
    }
}
