namespace SharedControls
{
    public partial class HeadingEditor
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.Panel PanelEditMode;
        protected global::System.Web.UI.WebControls.ImageButton ImageButtonExpand;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonShowHide;
        protected global::SharedControls.HelpControl HelpControl1;
        protected global::System.Web.UI.WebControls.Panel PanelValidation;
        protected global::System.Web.UI.WebControls.Label lblValidation;
        protected global::System.Web.UI.WebControls.Panel PanelMain;
        protected global::System.Web.UI.WebControls.DropDownList dlLanguage;
        protected global::System.Web.UI.WebControls.LinkButton btnAddParagraph;
        protected global::System.Web.UI.WebControls.LinkButton btnAddLibrary;
        protected global::System.Web.UI.WebControls.HyperLink linkImportXLS;
        protected global::System.Web.UI.WebControls.LinkButton btnHideDetails;
        protected global::System.Web.UI.WebControls.LinkButton btnShowHideItems;
        protected global::System.Web.UI.WebControls.Panel PanelEditParagraph;
        protected global::SharedControls.HeadingSetting HeadingSettings1;
        protected global::System.Web.UI.WebControls.Panel PanelParagraphTree;
        protected global::System.Web.UI.WebControls.Label LabelLibraryInfo;
        protected global::SharedControls.ParagraphTree ParagraphTree1;
        protected global::System.Web.UI.WebControls.LinkButton btnParagraphTreeClose;
        protected global::System.Web.UI.WebControls.Panel PanelParagraphList;
        protected global::System.Web.UI.WebControls.Label LabelLibraryInfo2;
        protected global::SharedControls.ParagraphList ParagraphList1;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
        protected global::System.Web.UI.WebControls.Panel PanelMainContent;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl maindiv;
        protected global::System.Web.UI.WebControls.Repeater Repeater1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdShowUnselected;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHeadingID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ProjectID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden iTemID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSelectedVendorID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdShowImport;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdShowParagraphList;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdisPopup;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdModuleType;
        protected global::System.Web.UI.WebControls.Button ButtonAction;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
    }
}
