namespace SharedControls
{
    public partial class UploadDocument
    {
        protected global::Telerik.Web.UI.RadUpload RadUpload1;
        protected global::Telerik.Web.UI.RadProgressArea RadProgressArea1;
        protected global::System.Web.UI.WebControls.Button btnUpload;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Path;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden FullPathFileName;
    }
}
