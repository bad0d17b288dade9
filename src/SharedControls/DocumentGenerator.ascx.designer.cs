namespace SharedControls
{
    public partial class DocumentGenerator
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonGeneratePrintableDocument;
        protected global::System.Web.UI.WebControls.HyperLink HyperLinkGenerateMSProject;
        protected global::System.Web.UI.WebControls.Panel PanelMain;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label LabelDocuments;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListLanguages;
        protected global::System.Web.UI.WebControls.Panel PanelVendorSelector;
        protected global::SharedControls.VendorSelector VendorSelector1;
        protected global::System.Web.UI.WebControls.Panel PanelInternalDetails;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxIncludeSubmissions;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxIncludeFullyCompliant;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxIncludeHistory;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxInternalCorrespondence;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxExternalCorrespondence;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxCostingInformation;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxIncludeHeadingSetting;
        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonListIncludeOptions;
        protected global::System.Web.UI.WebControls.Panel PanelAddendumOptions;
        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonListAddendumPosition;
        protected global::Telerik.Web.UI.RadGrid RadGridDocumentList;
        protected global::System.Web.UI.WebControls.Image ImageAllDocuments;
        protected global::System.Web.UI.WebControls.HyperLink HLFullDocument;
        protected global::System.Web.UI.WebControls.Panel PanelSubTender;
        protected global::System.Web.UI.WebControls.Label Label66;
        protected global::System.Web.UI.WebControls.Repeater rptSubTender;
        protected global::System.Web.UI.WebControls.Image ImageAll;
        protected global::System.Web.UI.WebControls.HyperLink HyperlinkAll;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonClose;
        protected global::System.Web.UI.WebControls.HiddenField HiddenFieldProjectID;
    }
}
