/*
 * Sets up an embedded upload frame. Initialize saves the container ID and item ID in hidden fields
 * and points the frame's src at uploaderframe.aspx under ~/Controls, passing the item, the
 * upload-button flag, this control's ClientID as FileUploadID and the attachment type as a number.
 * SetVisible shows or hides that frame afterwards. Initialize has to run before the control
 * renders, or the frame has no src.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using BeldeRen;
using BeldeRen.Utils;
using System.Web.UI.WebControls;

namespace SharedControls
{
    public partial class FileUploader : System.Web.UI.UserControl
    {

        protected void Page_Load(object sender, System.EventArgs e)
        {
        }

        public void Initialize(int iItemID, string ShowUploadButton, 
            string ContainerID, AttachmentType attachmentType)
        {

            hdContainerControlID.Value =  ContainerID;

            hdItemID.Value = iItemID.ToString();

            // The enum is cast to int, so the query string carries a number rather than a name,
            // e.g. AttachmentType=2 instead of the member name.
            this.UploadFrame.Attributes.Add("src", string.Format("{0}/uploaderframe.aspx?ShowUploadButton={1}&ItemID={2}&FileUploadID={3}&AttachmentType={4}",
                Page.ResolveUrl("~/Controls"), ShowUploadButton, iItemID, this.ClientID, (int)attachmentType));
        }
        public void SetVisible(bool visible)
        {
            if (visible)
            {
                // CSS visibility hides the frame but keeps its space in the layout.
                UploadFrame.Style.Add("visibility", "visible");
            }
            else
            {
                UploadFrame.Style.Add("visibility", "hidden");
            }
        }
        /// <summary>
        /// Raises OnInit.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// InitializeComponent.
        /// </summary>
        private void InitializeComponent()
        {
        }
    }
}
