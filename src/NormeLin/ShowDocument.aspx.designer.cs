namespace NormeLin
{
    public partial class ShowDocument
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.Label lblAdminTaskHeading;
        protected global::SharedControls.HelpControl HelpControl1;
        protected global::System.Web.UI.WebControls.Panel PanelInitialize;
        protected global::System.Web.UI.WebControls.Panel PanelSelectVendor;
        protected global::SharedControls.VendorSelector VendorSelector1;
        protected global::System.Web.UI.WebControls.Panel PanelAcceptCompliant;
        protected global::System.Web.UI.WebControls.Label lblEvaluationOptions;
        protected global::SharedControls.HelpControl HelpControl5;
        protected global::System.Web.UI.WebControls.LinkButton btnAcceptCompliantSubmissions;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAutoScoreCompliantItems;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonPreview;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonShowOutline;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonGridView;
        protected global::System.Web.UI.WebControls.Panel PanelGridView;
        protected global::SharedControls.HelpControl HelpControl3;
        protected global::SharedControls.VendorSubmissionGrid VendorSubmissionGrid1;
        protected global::System.Web.UI.WebControls.Panel PanelPreview;
        protected global::System.Web.UI.WebControls.CheckBox chkPreviewSettings;
        protected global::System.Web.UI.WebControls.CheckBox chkShowHideExclusion;
        protected global::SharedControls.HelpControl HelpControl2;
        protected global::SharedControls.DocumentPreview DocumentPreview1;
        protected global::System.Web.UI.WebControls.Panel PanelDocumentOutline;
        protected global::SharedControls.HelpControl HelpControl4;
        protected global::System.Web.UI.HtmlControls.HtmlTable TableMain;
        protected global::System.Web.UI.WebControls.Panel PanelDocumentTree;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl treeDiv;
        protected global::SharedControls.DocumentTree1 DocumentTree1;
        protected global::System.Web.UI.WebControls.Panel PanelMain;
        protected global::System.Web.UI.WebControls.Panel PanelDetails;
        protected global::SharedControls.HeadingDetails HeadingDetails1;
        protected global::System.Web.UI.WebControls.Panel PanelDocumentSettings;
        protected global::SharedControls.DocumentSetting DocumentSetting1;
        protected global::System.Web.UI.WebControls.Panel PanelExcludeVendors;
        protected global::System.Web.UI.WebControls.Label LabelGlobalNegotiationHeading;
        protected global::System.Web.UI.WebControls.Label LabelExcludeInfo;
        protected global::SharedControls.HelpControl HelpControl6;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListExcludeVendors;
        protected global::System.Web.UI.WebControls.Panel PanelExclusion;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonUpdate;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonUpdateSelected;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonUpdateAll;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdDocumentID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHeadingID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdWorkingMode;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdShowSettings;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSelectedVendorID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdShowSetting;
        protected global::System.Web.UI.WebControls.Button btnReloadPage1;
        protected global::System.Web.UI.WebControls.Button ButtonAction;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
    }
}
