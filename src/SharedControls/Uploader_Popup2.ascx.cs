/*
 * Links attachment files to an item and unlinks them. listLinked shows the files already linked,
 * and FileManagerTree1 supplies the files to pick. Each link or unlink call updates the item's
 * Attachments and then calls Edit, which clears and refills listLinked. Hidden fields (ItemID,
 * isData, ProjectID, FromWhere) carry state across postbacks, so an Initialize overload must write
 * them before Edit or the handlers read them. Upload notices come back either through FromWhere on
 * postback or through hdButtonAction on ButtonAction.
 */
namespace SharedControls
{
	#region Using Directive
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using BeldeRen.BaseClasses;
	#region Events args
	
	#endregion
	#endregion
	public class Uploader : BaseUserControl
	{
		#region Controls
		protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
		protected Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;
		protected Label Label6;
		protected Label Label10;
		protected Panel PanelListLinked;
		protected ListBox listLinked;
		protected Panel PanelActionButtons;
		protected ImageButton btnLink;
		protected ImageButton btnUnlink;
		protected Panel PanelFileManagerTree;
		protected HtmlAnchor hlShowSelected;
		protected Label Label2;
		protected Label Label3;
		protected HtmlInputHidden ItemID;
		protected HtmlInputHidden FromWhere;
		protected HtmlInputHidden ProjectID;
		/// <summary>
		/// Edit compares this value with "-1". That value selects paragraph attachments, and any
		/// other value selects data-link attachments.
		/// </summary>
		protected HtmlInputHidden isData;
		protected Button ButtonAction;
		protected HtmlInputHidden hdButtonAction;
		protected ListBox list;
		protected FileUploader FileUploader1;
		protected FileManagerTree FileManagerTree1;
		#endregion
		#region Private variables
		#region Events declaration
		#endregion
		#endregion
							#region Public Methods
		/// <summary>
		/// isData is written only when isDataID is true. The list's client-side onchange calls
		/// ShowSelection.
		/// </summary>
		public void Initialize(int iItemID, bool isDataID, int iDataID)
		{           
            
			ItemID.Value = iItemID.ToString();
			if(isDataID)
			{
				isData.Value = iDataID.ToString();
			}
			FileManagerTree1.InitializeTree();
			Edit();
            listLinked.Attributes.Add("onchange", "ShowSelection(this)");
		}

		/// <summary>
		/// Passes false, so isData is left as it already is, and the tree is initialized a second
		/// time after the inner call.
		/// </summary>
		public void Initialize(int iItemID)
		{
            Initialize(iItemID, false, -1);
			FileManagerTree1.InitializeTree();					
		}

		/// <summary>
		/// bEditPermission enables or disables both link buttons. This overload never writes
		/// isData, and it sets up FileUploader1 with this control's ClientID and the Spec
		/// attachment type.
		/// </summary>
		public void Initialize(int iItemID, int iProjectID, bool bEditPermission)
		{
			btnLink.Enabled = bEditPermission;
			btnUnlink.Enabled = bEditPermission;

			ItemID.Value = iItemID.ToString();
			ProjectID.Value = iProjectID.ToString();
			Edit();
			
			FileManagerTree1.InitializeTree();
			
			FileUploader1.Initialize(0,GetLocalResourceObject("LabelUpload").ToString(), ClientID, BeldeRen.AttachmentType.Spec);

            listLinked.Attributes.Add("onchange", "ShowSelection(this)");
		}
		#endregion
		#region Private Methods
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Both icon paths are rebuilt from the page theme on every request.
			btnLink.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/left24.gif",Page.Theme);
			btnUnlink.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/right24.gif", Page.Theme);

            

			// On a postback marked "FileUpload", the linked list is rebound and the marker is
			// cleared, so later postbacks do not rebind for the same upload.
			if(Page.IsPostBack)
			{
				switch(FromWhere.Value)
				{
					case "FileUpload":
						Edit();
						FromWhere.Value = "";
						break;
				}
			}
        }

        private void Edit()
        {
            if (isData.Value == "-1")
            {
                BeldeRen.ParagraphDetail oParagraphDetail = new BeldeRen.ParagraphDetail(Convert.ToInt32(ItemID.Value), "", UserID);
               
                BindFileLists(oParagraphDetail);
            }
            else
            {
                // The user id comes from the session value "iUserID". Convert.ToInt32 yields 0
                // when that value is missing.
                BeldeRen.ItemPropertyDataLink oData = new BeldeRen.ItemPropertyDataLink(Convert.ToInt32(ItemID.Value), Convert.ToInt32(Session["iUserID"]));
                
                BindDataFileLists(oData);
            }
        }
		#endregion 

		#region Override
		
		protected override void OnInit( EventArgs e )
		{
			InitComponent();
		   
			base.OnInit( e );
		}


		private void InitComponent()
		{
		}

      

		#region Web Form Designer generated code
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    

		}
		#endregion    
		#endregion (OVERRIDES)      	
		#region Event Handlers
		#endregion
        protected void listLinked_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(listLinked.SelectedItem != null)
			{
                BeldeRen.Attachment oAttachment = new BeldeRen.Attachment(Convert.ToInt32(listLinked.SelectedValue), "");
				}
		}
        protected void listLinked_SelectedIndexChanged1(object sender, EventArgs e)
        {
            listLinked_SelectedIndexChanged(sender, e);
        }
		protected void btnLink_Click2(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            BeldeRen.ParagraphDetail oParagraphDetail = new BeldeRen.ParagraphDetail(Convert.ToInt32(ItemID.Value), "");

			BeldeRen.Paragraph oP = new BeldeRen.Paragraph(oParagraphDetail.ParagraphID, "");
			BeldeRen.Attachment a = null;
			// Paragraphs with ProjectID 0 pass false as the second Add argument, and all others
			// pass true. Otherwise both branches run the same steps.
			if(oP.ProjectID == 0)
			{
				System.Collections.ArrayList links = FileManagerTree1.GetSelectedFiles();
                if(links.Count>0)
                {
                    for (int i = 0; i < links.Count; i++)
                    {
                        // Each selected entry is unboxed to int, so the tree's list must hold
                        // boxed ints. Every attachment Add returns gets UpdateUserId and
                        // UpdateTime stamped on it.
                        a = oParagraphDetail.Attachments.Add((int)links[i], false);

                        a.UpdateUserId = UserID;
                        a.UpdateTime = BeldeRen.Utils.Globals.TimeZoneOffSet;
                    }
                }
				

			}
			else
			{		
                System.Collections.ArrayList links = FileManagerTree1.GetSelectedFiles();
                if(links.Count>0)
                {
                    for (int i = 0; i < links.Count; i++)
                    {
                        a = oParagraphDetail.Attachments.Add((int)links[i], true);

                        a.UpdateUserId = UserID;
                        a.UpdateTime = BeldeRen.Utils.Globals.TimeZoneOffSet;
                    }                
                }				
			}
            // Clears the selection preview before the list is rebound, since the previously shown
            // entry may have changed.
            hlShowSelected.InnerHtml="";
			Edit();
		}
		protected void btnUnlink_Click1(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Does nothing when no row is selected.
			if(listLinked.SelectedItem != null)
			{				
                BeldeRen.ParagraphDetail oParagraphDetail = new BeldeRen.ParagraphDetail(Convert.ToInt32(ItemID.Value), "");
				
				// The selected value is the attachment ID that BindFileLists stored in each list
				// item.
				oParagraphDetail.Attachments.Remove(Convert.ToInt32(listLinked.SelectedValue));
                hlShowSelected.InnerHtml="";
				Edit();
			}
        }

        /// <summary>
        /// hdButtonAction has the form "ACTION|…", and only the part before the first '|' is read.
        /// ONFILEUPLOADED reloads the tree so a new upload appears. UPDATEFILTER and unknown
        /// actions change nothing.
        /// </summary>
        protected void ButtonAction_Click(object sender, System.EventArgs e)
        {
            string[] ButtonActionParam = hdButtonAction.Value.Split('|');

            switch (ButtonActionParam[0])
            {
                case "ONFILEUPLOADED":
                    FileManagerTree1.InitializeTree();                    
                    break;
                case "UPDATEFILTER":
                    break;                
                default:
                    break;
            }
        }

        protected void FileManagerTree1_Load(object sender, EventArgs e)
        {

        }

		#region Data Binding Methods
		#endregion
		#region Build Docs Methods
        #endregion

        /// <summary>
        /// Passes null for both arguments, which the image-button handlers never read.
        /// </summary>
        protected void lbtLink_Click(object sender, EventArgs e)
        {
            btnLink_Click2(null, null);
        }
        protected void lbtUnLink_Click(object sender, EventArgs e)
        {
            btnUnlink_Click1(null, null);
        }

        /// <summary>
        /// Clears the list, then adds each data attachment with its Name as the text and its ID as
        /// the value. The unlink handler reads that value back.
        /// </summary>
        private void BindDataFileLists(BeldeRen.ItemPropertyDataLink ipdl)
        {
            this.listLinked.Items.Clear();

            foreach (BeldeRen.Attachment a in ipdl.DataAttachments)
            {                
                listLinked.Items.Add(new ListItem(a.Name, a.ID.ToString()));
            }
        }

        /// <summary>
        /// Works like BindDataFileLists, but reads the paragraph's Attachments, so the list mirrors
        /// what link and unlink just changed.
        /// </summary>
        private void BindFileLists(BeldeRen.ParagraphDetail oParagraphDetail)
        {
            this.listLinked.Items.Clear();

            foreach (BeldeRen.Attachment a in oParagraphDetail.Attachments)
            {
                listLinked.Items.Add(new ListItem(a.Name, a.ID.ToString()));
            }
        }
	}

	#region Events Argument
	
	#endregion

}
