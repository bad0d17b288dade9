namespace SharedControls
{
    public partial class FileUploader
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl UploadFrame;
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden SavePath;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdItemID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdContainerControlID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
    }
}
