/*
 * Hosts a skinned upload area whose button is enabled by the user's write permission on work-tab
 * attachments. It keeps a target path and a full file path in hidden fields for the page that
 * embeds it.
 */
namespace SharedControls 
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using BeldeRen;
	using BeldeRen.Utils;


	public partial  class UploadDocument : BaseUserControl
	{
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// The permission is checked on first load only; the skins are set on every request.
			if(!Page.IsPostBack)
			{
				btnUpload.Enabled = GroupManager.IsEnable(this.UserID, Function.WorkTabAttachments, Permisson.Write);
				if(Request.Cookies["SelLang"] != null)
				{
					string SelLang = Request.Cookies["SelLang"].Value;
				}
			}
			RadProgressArea1.Skin = this.Skin();
			RadUpload1.Skin = this.Skin();
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
		}
		/// <summary>
		/// Formats the AlertMaxFileUpload resource text with Globals.MaxFileUploadSize.
		/// </summary>
		protected string GetStringForFileSize
		{
			get
			{
				return String.Format(GetStringFromResource("AlertMaxFileUpload"),Globals.MaxFileUploadSize);
			}
		}
		public void Initialsize(string path)
		{
			Path.Value = path;
		}
		public string FullPathFile()
		{
			return FullPathFileName.Value;
		}

		

		protected void btnUpload_Click(object sender, System.EventArgs e)
		{
			foreach (Telerik.Web.UI.UploadedFile file in this.RadUpload1.UploadedFiles)
			{
			}
		}
	}
}
