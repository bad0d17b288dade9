namespace SharedControls
{
    public partial class UploaderFrame
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
        protected global::Telerik.Web.UI.RadUpload RadUpload1;
        protected global::System.Web.UI.WebControls.LinkButton btnUploadFile;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdItemID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Uploaded;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdControlID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden isReminder;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdAttachmentType;
        protected EventManager EventManager1;
        protected global::Telerik.Web.UI.RadProgressArea RadProgressArea1;
        protected global::Telerik.Web.UI.RadProgressManager RadProgressManager1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
    }
}
