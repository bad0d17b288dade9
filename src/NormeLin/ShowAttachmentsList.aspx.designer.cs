namespace NormeLin
{
    public partial class ShowAttachmentsList
    {
        protected global::System.Web.UI.WebControls.Label AttachmentsHeading;
        protected global::SharedControls.AttachmentsList AttachmentsList1;
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
    }
}
