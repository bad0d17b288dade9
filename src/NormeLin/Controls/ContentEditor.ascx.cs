/*
 * Shows editable HTML content for one spot on a page, stored per page, control and culture, and
 * lets permitted users edit it in a rich editor. The first request configures the editor and the
 * image folders, decides whether the edit link appears, and binds the stored text or a fallback
 * from the page's resources. The edit, save and close buttons then switch between the read panel
 * and the edit panel.
 */
using System;
using System.Text.RegularExpressions;
using BeldeRen;
using BeldeRen.Utils;


namespace NormeLin.Controls
{
	public partial class ContentEditor : BaseUserControl
	{

        private void ImageManagerSettings()
        {
            if (Globals.isProductFeature(ProductFeatures.MessageCenter))
            {
                RadEditor1.ToolsFile = "~/RadControls/Editor/ContentToolsFile.xml";
            }
            else
            {
                RadEditor1.ToolsFile = "~/RadControls/Editor/TWToolsFile.xml";
                RadEditor1.EditModes = Telerik.Web.UI.EditModes.Design;
            }

            ntfContent.Skin =  Skin();
            RadEditor1.Skin = Skin();

            // Each user gets their own image folder; for user 42 it ends in /PageContent/42. The
            // image manager is pointed at it only when Globals.PathOnDisk returns a non-empty
            // path.
            string strImageFolder = string.Format("{0}/PageContent/{1}", Globals.EditorImagesPath, UserID);
            if (Globals.PathOnDisk(Page.ResolveUrl(strImageFolder)) != "")
            {
                RadEditor1.ImageManager.UploadPaths = new string[] { strImageFolder };      // Setting ImageUploadPaths
                RadEditor1.ImageManager.DeletePaths = new string[] { strImageFolder };      // Setting ImageDeletePaths
                RadEditor1.ImageManager.ViewPaths = new string[] { strImageFolder };
                RadEditor1.ImageManager.MaxUploadFileSize = 2048000; //Setting Max Uploaded Image Size [2MB]
            }
        }

		protected void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
                System.Web.HttpCookie authCookie = Request.Cookies["SelLang"];
			    if (authCookie != null && authCookie.Value != null)
			    {
                    RadEditor1.Language = authCookie.Value; 
			    }

                ImageManagerSettings(); 


				PanelEditContent.Visible = false ;
                // User 1 always sees the edit link. Other logged-in users need the EditContent
                // access right, and anonymous users (ID 0) never see it.
                if ( UserID != 0 && ( UserID == 1 || GroupManager.IsEnable(UserID, Function.EditContent, Permisson.Access)))
				{
					LinkButtonEditContent.Visible = true;
				}
				else
				{
					LinkButtonEditContent.Visible = false;
				}

                BindContent(); 
			}
		}

		protected void LinkButtonSave_Click(object sender, EventArgs e)
		{
			ntfContent.Text = "Content updated";
			ntfContent.Show(); 

			// The key is the request's file name without extension, an underscore and this
			// control's ClientID, paired with the culture name; for example, ContentEditor1 on
			// /Home.aspx gives Home_ContentEditor1. The edit and bind handlers build the same key,
			// and all three must match.
			PageContent pagecontent = new PageContent(string.Concat(System.IO.Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), "_" , this.ClientID  ),  System.Threading.Thread.CurrentThread.CurrentCulture.ToString() );

			string content = RadEditor1.Content;
			string replacePath = Globals.EditorImagesPath.Replace("~/", "");
			// Both .* parts are greedy, so everything from src= up to the last occurrence of the
			// images path on the line is cut. If that path were Images/Editor, then
			// src="/app/Images/Editor/a.png" would become src="Images/Editor/a.png".
			Regex myRegex = new Regex(string.Format("(<img.*src=).*({0})" , replacePath), RegexOptions.IgnoreCase);
			pagecontent.Content = myRegex.Replace(content, "$1\"$2");
		}
		
		protected void LinkButtonClose_Click(object sender, EventArgs e)
		{
			PanelContent.Visible = true;
			PanelEditContent.Visible = false ;

            BindContent(); 
		}

		protected void LinkButtonEditContent_Click(object sender, EventArgs e)
		{
            PanelEditContent.Visible = true;
            PanelContent.Visible = false;


            PageContent pagecontent = new PageContent(string.Concat(System.IO.Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), "_" , this.ClientID  ), System.Threading.Thread.CurrentThread.CurrentCulture.ToString() );
            RadEditor1.Content = pagecontent.Content;  
        }

        protected void BindContent()
        {
			PageContent pagecontent = new PageContent(string.Concat(System.IO.Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), "_" , this.ClientID  ), System.Threading.Thread.CurrentThread.CurrentCulture.ToString() );

            if (pagecontent.Content != "")
            {
                LabelContent.Text = pagecontent.Content;
                LabelDefaultContent.Text = "";
            }
            else
            {
                // A failed resource lookup, or a host page that is not a BasePage, is swallowed
                // here and leaves both labels as they were.
                try
                {
                    LabelDefaultContent.Text = ((NormeLin.App_Data.BasePage)this.Page).GetPageResourceObject("PageDefault").ToString(); 
                    LabelContent.Text = "";
                }
                catch { }


            }
        }	
       
	}
}
