namespace SharedControls
{

    public partial class HeadingSetting
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::Telerik.Web.UI.RadNotification ntfSetting;
        protected global::System.Web.UI.WebControls.Panel PanelMain;
        protected global::System.Web.UI.WebControls.Panel PanelParagraphProperties;
        protected global::SharedControls.ParagraphProperties ParagraphProperties1;
        protected global::System.Web.UI.WebControls.Panel PanelParagraphDetailProperties;
        protected global::SharedControls.ParagraphDetailProperties ParagraphDetailProperties1;
        protected global::System.Web.UI.WebControls.Panel PanelEditor;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonEditLayout;
        protected global::Telerik.Web.UI.RadEditor RadEditor1;
        protected global::System.Web.UI.HtmlControls.HtmlTable TableMain;
        protected global::System.Web.UI.WebControls.LinkButton btnPostSubmission;
        protected global::System.Web.UI.WebControls.CheckBox ckSaveClose;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonClose;
        protected global::System.Web.UI.WebControls.Label LabelAttachmenHeading;
        protected global::System.Web.UI.WebControls.Label lblAttachInfo;
        protected global::System.Web.UI.WebControls.Panel PanelAttachments;
        protected global::SharedControls.Uploader Uploader1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ProjectID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdTransformedData;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden EditMode;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden HeadingID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdParagraphDetailID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdParagraphID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden UserContextID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRemoveAttachmentList;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHeadingSetting;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdModuleType;
    }
}
