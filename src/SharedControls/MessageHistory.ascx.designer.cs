namespace SharedControls
{
    public partial class MessageHistory
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::SharedControls.HelpControl HelpControl1;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHeadingID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUnitID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdWorkingMode;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdReadOnly;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdInspectionID;
        protected global::System.Web.UI.WebControls.Button ButtonAction;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
    }
}
