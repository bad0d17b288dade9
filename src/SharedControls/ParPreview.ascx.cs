/*
 * Renders a read-only preview of the paragraphs linked to one heading, and handles the
 * per-paragraph actions that preview offers. Initialize stores the heading, project and vendor IDs
 * in hidden inputs, then binds the property row, the validation panel, the language list, the
 * toggle rows and the paragraph repeater. Each repeater item is filled in Repeater1_ItemDataBound,
 * using the project's approval and TA status and the user's rights to choose which buttons show.
 * Postback handlers read the IDs back from the hidden inputs, change the heading's paragraphs or
 * their state, and rebind. Client scripts are registered afterwards so the page hears about the
 * change.
 */
namespace SharedControls {
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using BeldeRen;
	
	/// <summary>
	/// User control that owns the heading preview; every handler rebuilds its business objects from
	/// the hidden-input IDs instead of keeping them in fields.
	/// </summary>
	public class ParPreview : SharedControls.BaseUserControl  {

		protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
		protected System.Web.UI.WebControls.Panel PanelValidation;
		protected System.Web.UI.WebControls.Label lblValidation;
		protected System.Web.UI.HtmlControls.HtmlTableCell RowHideShowPropertyButton;
		protected System.Web.UI.WebControls.LinkButton btnProperties;
		protected System.Web.UI.HtmlControls.HtmlTableRow RowProperties;
		protected HeadingProperties HeadingProperties1;
		protected System.Web.UI.WebControls.Label LabelHeadingContents;
		protected System.Web.UI.HtmlControls.HtmlTableRow RowLanguage;
		protected System.Web.UI.WebControls.Label lblLanguage;
		protected System.Web.UI.WebControls.DropDownList dlLanguage;
		protected System.Web.UI.HtmlControls.HtmlTableRow RowShowHideDetails;
		protected System.Web.UI.WebControls.LinkButton btnHideDetails;
		protected System.Web.UI.HtmlControls.HtmlTableRow RowShowHideItems;
		protected System.Web.UI.WebControls.LinkButton btnShowHideItems;
		protected System.Web.UI.HtmlControls.HtmlGenericControl maindiv;
		protected System.Web.UI.WebControls.Repeater Repeater1;
		/// <summary>
		/// The hidden inputs below are the control's only state across postbacks; the heading,
		/// project and vendor IDs must be set by Initialize before any bind or handler converts
		/// them with Convert.ToInt32.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdHeadingID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdLanguageID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdReadOnly;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ProjectID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden UserContextID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden CheckType;
		protected System.Web.UI.HtmlControls.HtmlInputHidden iTemID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ckName;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdShowDetail;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdShowDetailControl;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdShowMasterButtons;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdShowMasterUnlink;
		/// <summary>
		/// Holds "1" to show unselected paragraphs and "0" to show only selected ones; any other
		/// value, such as an empty one, is treated as show in BindDocuments.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdShowUnselected;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdParagraphDetail;
		/// <summary>
		/// Set to "HEADINGDETAIL" by the five-argument Initialize; ItemDataBound then hides the
		/// edit rows of every item.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdFrom;
		protected System.Web.UI.HtmlControls.HtmlInputHidden bChecked;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdSelectedVendorID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdiNspectionMobile;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button ButtonAction;
		/// <summary>
		/// Carries a client-built "ACTION|arg1,arg2" string that ButtonAction_Click splits and
		/// dispatches.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;

		protected string strProduct = BeldeRen.Utils.Globals.GetProduct;
		

		protected void Page_Load(object sender, System.EventArgs e){
		} 
		
		//////////////////////////////////////////////////////////////////////////////
		/////////////////The User Control Initialization & Loading////////////////////
		//////////////////////////////////////////////////////////////////////////////

		override protected void OnInit(EventArgs e){
			// InitComponent runs before base.OnInit so anything it wires exists before the base
			// class raises Init.
			InitComponent();
			base.OnInit(e);
		}
			
		private void InitComponent(){
		} 
        
		/// <summary>
		/// Overload used from the heading detail view; it marks hdFrom so items render without edit
		/// rows, then runs the common initialization.
		/// </summary>
		public void Initialize(int iHeadingID,int iUserContextID,int iProjectID,string strFrom,int iSelectedVendorID)
		{
			hdFrom.Value="HEADINGDETAIL";
			Initialize(iHeadingID,iUserContextID,iProjectID,iSelectedVendorID);
		}

		/// <summary>
		/// Common initialization: the IDs must be written first because every Bind method below
		/// reads them back from the hidden inputs, and BindLanguage must run before BindDocuments
		/// because the paragraph filter uses the selected language.
		/// </summary>
		public void Initialize(int iHeadingID,int iUserContextID,int iProjectID,int iSelectedVendorID)
		{
			//Initialize variables
			hdHeadingID.Value=iHeadingID.ToString();
			hdSelectedVendorID.Value=iSelectedVendorID.ToString();
			ProjectID.Value=iProjectID.ToString();

			//Bind Properties
			BindRowProperty();
			//Bind Validation
			BindValidation();
			//Bind Language
			BindLanguage();
			//Bind ShowHide Items
			BindRowShowHideItems();
			//Bind ShowHide Details
			BindRowShowHideDetails();

			//Bind Paragraphs
			BindDocuments();
		}

		/// <summary>
		/// Hides the properties toggle cell even when BindRowProperty would have shown it, so this
		/// must be called after Initialize to stick.
		/// </summary>
		public void HidePropertiesSection()
		{
			RowHideShowPropertyButton.Visible=false;
		}

		/// <summary>
		/// Shows the properties toggle only when the heading has at least one paragraph and the
		/// user is not a vendor; the properties row itself always starts collapsed, and
		/// btnProperties_Click opens it.
		/// </summary>
		private void BindRowProperty()
		{
			Heading oHeading=new Heading(System.Convert.ToInt32(hdHeadingID.Value),UserID);
            User oUser = new User(UserID, "");

			if(oHeading.Paragraphs.Count > 0)
			{
				// The button text doubles as the toggle state that btnProperties_Click compares
				// against, so it is reset to the "show" text here.
				this.btnProperties.Text = GetLocalResourceObject("btnPropertiesResource1.Text").ToString();
                RowHideShowPropertyButton.Visible = (oUser.isVendor == false);
			}
			else
			{
				RowHideShowPropertyButton.Visible=false;
			}
			
			RowProperties.Visible=false;
		}

		/// <summary>
		/// Overload that records the inspection-mobile flag as "True" or "False" for ItemDataBound
		/// before running the common initialization; moduleType is not read.
		/// </summary>
		public void Initialize(int iHeadingId, int iUserContextID, int iProjectID, ModuleType moduleType, bool isInspecMobile,int iSelectedVendorID)
		{
			hdiNspectionMobile.Value = isInspecMobile.ToString();
			Initialize(iHeadingId,iUserContextID,iProjectID,iSelectedVendorID);
		}

		/// <summary>
		/// Builds the validation panel from up to three heading checks, one localized message per
		/// failed check, each ended by a line break.
		/// </summary>
		public void BindValidation()
		{
			Heading oHeading=new Heading(System.Convert.ToInt32(hdHeadingID.Value),UserID);
			Project oProject=new Project(oHeading.ProjectID,UserID);

			//Check the Project Status
			if(oProject.ApprovalStatus >=(BeldeRen.ApprovalStatus) 4 || oProject.ApprovalStatus<(BeldeRen.ApprovalStatus) 1)
			{	
				return;
			}

			System.Text.StringBuilder strBuilder=new System.Text.StringBuilder();
			if(!oHeading.ValidateParagraphSelected(oHeading,false))
				strBuilder.AppendFormat(
					"{0}<br/>",
					BeldeRen.Application.GetValidationMessage(ValidateError.SelectParagraph)
					);

			if(!oHeading.ValidateUnitsEntered(oHeading,false))
				strBuilder.AppendFormat(
					"{0}<br/>",
					BeldeRen.Application.GetValidationMessage(ValidateError.UnitRequired)
					);

			if(0 != oHeading.GetValidation(ValidateOption.MISSING_CONFIRMS,false))
				strBuilder.AppendFormat(
					"{0}<br/>",
					BeldeRen.Application.GetValidationMessage(ValidateError.MISSING_CONFIRMS)
					);

			// An empty builder means every check passed, so the panel is hidden; for example,
			// units missing alone gives one line and a visible panel.
			if(strBuilder.Length==0)
			{
				this.PanelValidation.Visible=false;
			}
			else
			{
				this.PanelValidation.Visible=true;
				this.lblValidation.Text=strBuilder.ToString();
			}	
		}

		/// <summary>
		/// Re-runs the common initialization from the IDs stored in the hidden inputs, so it works
		/// on any postback after the first Initialize; it is used after changes that can alter
		/// validation or paragraph count.
		/// </summary>
		public void RefreshPreview()
		{
			Initialize(System.Convert.ToInt32(hdHeadingID.Value),UserID,System.Convert.ToInt32(ProjectID.Value),System.Convert.ToInt32(hdSelectedVendorID.Value));
		}

		/// <summary>
		/// Decides whether the show/hide-unselected toggle row appears: never for vendors, always
		/// for master projects, and for other projects only while approval status is below 4 and TA
		/// status below 2.
		/// </summary>
		private void BindRowShowHideItems()
		{
			User oUser=new User(UserID,"");
			if(oUser.isVendor)
			{
				RowShowHideItems.Visible=false;
				return;
			}

			Project oProject=new Project(System.Convert.ToInt32(ProjectID.Value),"");

			if(oProject.isMaster==false)
			{
				//Check if the project has been submitted or TAed
				if(oProject.ApprovalStatus < (BeldeRen.ApprovalStatus)4 && oProject.TAStatus<(status)2)
				{
					RowShowHideItems.Visible=true;
					return;
				}

				RowShowHideItems.Visible=false;
				return;
			}

			RowShowHideItems.Visible=true;	
		}

		/// <summary>
		/// Sets the hide-details button text from the session flag so it matches what ItemDataBound
		/// will show; a null or "false" flag means details are currently shown.
		/// </summary>
		private void BindRowShowHideDetails()
		{
			User oUser= new User(UserID,"");

			if(oUser.isVendor)
			{
				RowShowHideDetails.Visible=false;
				return;
			}

			if(Session["HideDetails"]==null || Session["HideDetails"].ToString()=="false")
			{
				this.btnHideDetails.Text=GetLocalResourceObject("btnHideDetailsResource1.Text").ToString();
			}
			else
			{
				this.btnHideDetails.Text=GetLocalResourceObject("LabelShow").ToString();
			}
			RowShowHideDetails.Visible=false;
		}

		/// <summary>
		/// Fills the language drop-down for this heading and shows its row only when there is at
		/// least one language.
		/// </summary>
		private void BindLanguage()
		{
			Languages oLanguages= new Languages(true,hdHeadingID.Value); 

			
			if(oLanguages.Count > 0)
			{
				RowLanguage.Visible=true;
			}
			else
			{
				RowLanguage.Visible=false;
			}


			dlLanguage.DataSource=oLanguages;
			dlLanguage.DataValueField="ID"; 
			dlLanguage.DataTextField="Name"; 
			dlLanguage.DataBind();

			try
			{
				// Selecting the first language makes BindDocuments filter by it; with no items the
				// filter is skipped entirely.
				if(dlLanguage.Items.Count > 0)
					dlLanguage.SelectedIndex=0;
			}
			catch
			{
			}
		}


		/// <summary>
		/// Chooses which paragraphs to list and, for each, the single detail to show, then binds
		/// them to the repeater.
		/// </summary>
		private void BindDocuments()
		{

			Project oProject=new Project(System.Convert.ToInt32(ProjectID.Value),UserID);
			Heading oHeading=new Heading(System.Convert.ToInt32(hdHeadingID.Value),"");

			//Set Show unselected items
			bool bShowUnselected=false;

			// Master projects always list every paragraph; non-master projects past the status
			// limits below keep the default and list only selected paragraphs.
			if(oProject.isMaster==false)
			{
				//Check if the project has been submitted or TAed
				if(oProject.ApprovalStatus < (BeldeRen.ApprovalStatus)4 && oProject.TAStatus<(status)2)
				{
					// Example: "0" after the toggle lists only selected paragraphs, while an empty
					// value on first load lists all.
					if(hdShowUnselected.Value=="1")
					{
						bShowUnselected=true;
					}
					else if(hdShowUnselected.Value =="0")
					{
						bShowUnselected=false;
					}
					else
					{
						bShowUnselected=true;
					}
				}
			}
			else
			{
				bShowUnselected=true;
			}

			//Bind paragraphs
			Paragraphs oParagraphs=new Paragraphs(System.Convert.ToInt32(hdHeadingID.Value),true);
			oParagraphs.ContextUserID=UserID;
			System.Collections.ArrayList alParagraphDetails=new System.Collections.ArrayList();

			// For each paragraph, at most one detail is added: the first whose LanguageID equals
			// the selected language, or simply the first detail when the language list is empty; a
			// paragraph with no matching language adds nothing.
			foreach(Paragraph oParagraph in oParagraphs)
			{
				//Add or Check whether selected
				if(bShowUnselected || oParagraph.ParagraphSelected(System.Convert.ToInt32(hdHeadingID.Value)))
				{
					foreach(ParagraphDetail oParagraphDetail in oParagraph.ParagraphDetails)
					{
						if(dlLanguage.Items.Count > 0)
						{
							if(oParagraphDetail.LanguageID==System.Convert.ToInt32(dlLanguage.SelectedValue))
							{
								alParagraphDetails.Add(oParagraphDetail);
								break;
							}
						}
						else
						{
							alParagraphDetails.Add(oParagraphDetail);
							break;
						}

					}
				}
			}

			// Rebinding the repeater raises Repeater1_ItemDataBound for every added detail.
			Repeater1.DataSource=alParagraphDetails;
			Repeater1.DataBind();
		}

		
		
		/// <summary>
		/// Moves the paragraph that owns the given detail up one place in the heading and rebinds;
		/// Repeater1_ItemCommand does the same for the "HandleMoveUpClick" command.
		/// </summary>
		protected void HandleMoveUpClick(int iItemID)
		{
			ParagraphDetail oParagraphDetail=new ParagraphDetail(iItemID,"");
			Heading oHeading=new Heading(System.Convert.ToInt32(hdHeadingID.Value),"");

			oHeading.Paragraphs.OrderUp(oParagraphDetail.ParagraphID);
			BindDocuments();
		}

		
		/// <summary>
		/// Mirror of HandleMoveUpClick that moves the owning paragraph down one place.
		/// </summary>
		protected void HandleMoveDownClick(int iItemID)
		{
			ParagraphDetail oParagraphDetail=new ParagraphDetail(iItemID,"");
			Heading oHeading=new Heading(System.Convert.ToInt32(hdHeadingID.Value),"");
			oHeading.Paragraphs.OrderDown(oParagraphDetail.ParagraphID);
			BindDocuments();

		}

		/// <summary>
		/// Applies a template click to the heading-paragraph link identified by iHeadingLinkID,
		/// following the heading's selection mode.
		/// </summary>
		private void SelectTemplate(int iParagraphID,int iHeadingLinkID)
		{
			Heading oHeading=new Heading(System.Convert.ToInt32(hdHeadingID.Value),"");

			ParagraphHeadingLinks oTemplateLinks=new ParagraphHeadingLinks(iParagraphID,oHeading.ID,true);

			int iHeadingSelectionID=oHeading.HeadingSelectionID;

			int iParCount=oHeading.Paragraphs.Count;

			// The current state is read before any change, because the toggle branch below needs
			// the old value.
			bool bSelected=oTemplateLinks.ItemByID(iHeadingLinkID).Selected;

			// With selection mode 2 and more than one paragraph, the clicked paragraph's link is
			// set and every other paragraph's link is cleared, so exactly one stays selected; with
			// a single paragraph it is just set.
			if(iHeadingSelectionID==2)
			{
				if(iParCount > 1)
				{
					for(int i=0;i<iParCount;i++)
					{
						if(oHeading.Paragraphs[i].ID==iParagraphID)
						{
							oTemplateLinks.ItemByID(iHeadingLinkID).Selected=true;
						}
						else
						{
							// Each other paragraph's link collection is loaded separately and its
							// link found through HeadingLinkID before being cleared.
							ParagraphHeadingLinks temp=new ParagraphHeadingLinks(oHeading.Paragraphs[i].ID,oHeading.ID,true);
							int tempint=oHeading.Paragraphs.HeadingLinkID(oHeading.Paragraphs[i].ID,oHeading.ID);
							temp.ItemByID(tempint).Selected=false;
						}
					}

					return;
				}
				else
				{
					oTemplateLinks.ItemByID(iHeadingLinkID).Selected=true;
				}
			}
			else
			{
				// Mode 1 only ever selects, so a repeated click keeps the item selected; any other
				// mode flips the link, for example selected becomes unselected.
				if(iHeadingSelectionID==1)
				{
					oTemplateLinks.ItemByID(iHeadingLinkID).Selected=true;
					return;
				}
				if(bSelected)
				{
					oTemplateLinks.ItemByID(iHeadingLinkID).Selected=false;
				}
				else
				{
					oTemplateLinks.ItemByID(iHeadingLinkID).Selected=true;
				}
			}
		}

		//Raise the change event
		private void RaiseOnChangeEvent()
		{
			// Tells other page parts through the client EventManager that the preview changed.
			RegisterJavaScript("EventManager.RaiseEvent('OnParPreviewChanged',['0']);");
		}

		/// <summary>
		/// Changing the language only re-filters the details; validation and toggle rows are not
		/// rebound.
		/// </summary>
		protected void dlLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			BindDocuments();
		}

		/// <summary>
		/// Shows the revision notice for the first revision made by the selected vendor, and leaves
		/// the panel hidden when no revision matches.
		/// </summary>
		private void SetRevision(User oCurrentUser,ParagraphDetail oParagraphDetail,System.Web.UI.WebControls.RepeaterItemEventArgs e)
		{
			 ((System.Web.UI.WebControls.Panel)e.Item.FindControl("PanelRevisions")).Visible=false;

			//Set Revision if there is any
			foreach(Revision oRevision in oParagraphDetail.Revisions)
			{
				if(oRevision.VendorID==System.Convert.ToInt32(hdSelectedVendorID.Value))
				{
					((System.Web.UI.WebControls.Panel)e.Item.FindControl("PanelRevisions")).Visible=true;

					// Vendors get a compare link and an accept prompt, and other users get a
					// read-only note naming who accepted or which vendor revised.
					if(oCurrentUser.isVendor==true)
					{
						//Configure show revision link
						if(oRevision.ParagraphDetailHistoryID!=0)
						{
							((System.Web.UI.WebControls.LinkButton)e.Item.FindControl("btnShowRevision")).Visible=true;
							((System.Web.UI.WebControls.LinkButton)e.Item.FindControl("btnShowRevision")).Attributes.Add(
								"onClick",
								string.Format("ParPreview.Compare({0},{1});return false;",oRevision.ParagraphDetailHistoryID,oParagraphDetail.ID));
						}
						else
						{
							((System.Web.UI.WebControls.LinkButton)e.Item.FindControl("btnShowRevision")).Attributes.Add(
								"onClick",
								string.Format("alert('"+GetLocalResourceObject("LabelAlert").ToString().Replace("'","\\'")+"');return false;",oParagraphDetail.UpDateTime.ToString("dd MMM yyyy")));
						}

						//Set revision prompt for vendor
						if(oRevision.Accepted)
						{
							// Once accepted, the accept checkbox is hidden and the label names the
							// accepting user and time.
							User oAcceptUser=new User(oRevision.AcceptedUserID,"");
							((System.Web.UI.WebControls.Label)e.Item.FindControl("lblRevisionText")).Text=string.Format(GetLocalResourceObject("LabelRevisionAccepted").ToString(),oAcceptUser.fullName,oRevision.AcceptedDate.ToString("dd MMM yyyy HH:mm:ss"));

                            ((System.Web.UI.WebControls.CheckBox)e.Item.FindControl("ckAcceptRevision")).Visible = false;
						}
						else
						{
							((System.Web.UI.WebControls.Label)e.Item.FindControl("lblRevisionText")).Text=GetLocalResourceObject("LabelIRead").ToString();
						}
					}
					else
					{
						((System.Web.UI.WebControls.LinkButton)e.Item.FindControl("btnShowRevision")).Visible = false;
						((System.Web.UI.WebControls.CheckBox)e.Item.FindControl("ckAcceptRevision")).Visible = false;

						if(oRevision.Accepted)
						{
							User oAcceptUser=new User(oRevision.AcceptedUserID,"");
							((System.Web.UI.WebControls.Label)e.Item.FindControl("lblRevisionText")).Text=string.Format(GetLocalResourceObject("LabelRevisionAcceptedBy").ToString(),oAcceptUser.fullName,oAcceptUser.Company,oRevision.AcceptedDate.ToString("dd MMM yyyy HH:mm:ss"));
						}
						else
						{
							// The note names the business unit whose ID is the selected vendor ID.
							BusinessUnit oUnit=new BusinessUnit(System.Convert.ToInt32(hdSelectedVendorID.Value),"");
							((System.Web.UI.WebControls.Label)e.Item.FindControl("lblRevisionText")).Text=string.Format(GetLocalResourceObject("LabelNote").ToString(),oUnit.Name);
						}
					}

					//Set revision indicator
					if(oRevision.Accepted==false)
					{
						((System.Web.UI.HtmlControls.HtmlTableCell)e.Item.FindControl("DetailHTML")).Style.Add("border-right","solid 5px red");
					}
					else
					{
						((System.Web.UI.HtmlControls.HtmlTableCell)e.Item.FindControl("DetailHTML")).Style.Add("border-right","solid 1px green");
					}

					// Only the first matching revision is shown.
					break;

				}
			}			
		}

		//Raise the change event
		private void RaiseOnAcceptEvent()
		{
			// Calls the page's client OnRevisionAccepted function after the postback.
			RegisterJavaScript("OnRevisionAccepted(); ");
		}

		/// <summary>
		/// Configures one repeater row for its ParagraphDetail; header, footer and separator rows
		/// are skipped by the item-type test.
		/// </summary>
		protected void Repeater1_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item ||
				e.Item.ItemType==ListItemType.AlternatingItem || 
				e.Item.ItemType==ListItemType.SelectedItem)
			{
				
				Project oProject=new Project(System.Convert.ToInt32(ProjectID.Value),UserID);
				Heading oHeading=new Heading(System.Convert.ToInt32(hdHeadingID.Value),1);
                
				User oCurrentUser=new User(UserID,"");
				Paragraph oParagraph=new Paragraph(((ParagraphDetail)e.Item.DataItem).ParagraphID,UserID);
				ParagraphDetail oParagraphDetail=(ParagraphDetail)e.Item.DataItem;
				
				Panel PanelReadOnly=(System.Web.UI.WebControls.Panel) e.Item.FindControl("PanelReadOnly");
				// The edit panel is shown only for non-vendors on master projects or on projects
				// in the editable status window; the session hide-details flag can still hide it.
				bool bShowEditPanel=GetShowEditPanel(oCurrentUser,oProject);
				PanelReadOnly.Visible=bShowEditPanel;
				if(bShowEditPanel)
				{

					//Hide Details
					if(Session["HideDetails"]!=null && Session["HideDetails"].ToString()=="true")
					{
						PanelReadOnly.Visible=false;
					}
					else
					{

					//Set informational settings
					((System.Web.UI.WebControls.Label)e.Item.FindControl("lblParName")).Text=oParagraph.Name;
					// A status of 1 on either the paragraph or its detail marks the name red, with
					// a tooltip from the LabelTemplateUsed resource.
					if(oParagraph.StatusID == 1 || 
						oParagraphDetail.StatusID == 1)
					{
						((System.Web.UI.WebControls.Label)e.Item.FindControl("lblParName")).CssClass="Red";
						((System.Web.UI.WebControls.Label)e.Item.FindControl("lblParName")).ToolTip=
							GetLocalResourceObject("LabelTemplateUsed").ToString();
					}

					ParagraphType oParagraphType=new ParagraphType(oParagraph.TypeID,"");
					((System.Web.UI.WebControls.Label)e.Item.FindControl("lblParTypeName")).Text=oParagraphType.Name;
					ParagraphGroup oParagraphGroup=new ParagraphGroup(oParagraphType.GroupID,UserID);
					((System.Web.UI.WebControls.Label)e.Item.FindControl("lblLibGrpName")).Text=oParagraphGroup.Name;



                    // Heading-detail mode, inspection-mobile mode and vendor users all get a view
                    // without edit, name, group, type or selection rows.
                    if(hdFrom.Value == "HEADINGDETAIL" || Convert.ToBoolean(hdiNspectionMobile.Value) || oCurrentUser.isVendor)
                    {
                        ((System.Web.UI.WebControls.TableRow)e.Item.FindControl("RowEditButtons")).Visible = false;
                        ((System.Web.UI.WebControls.TableRow)e.Item.FindControl("RowParagraphDetailName")).Visible = false;
                        ((System.Web.UI.WebControls.TableRow)e.Item.FindControl("RowLibraryGroup")).Visible = false;
                        ((System.Web.UI.WebControls.TableRow)e.Item.FindControl("RowParagraphType")).Visible = false;
                        ((System.Web.UI.WebControls.TableRow)e.Item.FindControl("RowParagraphName")).Visible = false;
                        ((System.Web.UI.WebControls.TableRow)e.Item.FindControl("RowSelectOptions")).Visible = false;
                    }
                    else
                    {
                        // Move and unlink buttons need the heading's edit-content permission;
                        // users other than ID 1 also lose it when EditableItemsOnlyPermission
                        // returns true.
                        bool itemEnable = RoleManager.IsEnable(UserID, Convert.ToInt32(hdHeadingID.Value), Permisson.EditHeadingContent);
                        if(UserID != 1)
                        {
                            if(itemEnable == true)
                            {
                                itemEnable = !RoleManager.EditableItemsOnlyPermission(UserID, Convert.ToInt32(hdHeadingID.Value));
                            }
                        }

                        //Get the check box items and make visible==false.
                        CheckBox temp = (CheckBox)e.Item.FindControl("SelectionBox");
                        // The per-item selection checkbox and radio button are always hidden here.
                        RadioButton temp1 = (RadioButton)e.Item.FindControl("SelectionRadio");
                        temp.Visible = false;
                        temp1.Visible = false;

                        //Hide left column items after project has been sent out or closed by TA or in read state
                        if(oProject.ApprovalStatus >=(BeldeRen.ApprovalStatus)4 || oProject.TAStatus>=(status)2)
                        {
                            ((System.Web.UI.WebControls.TableRow)e.Item.FindControl("RowParagraphDetailName")).Visible = false;
                            ((System.Web.UI.WebControls.TableRow)e.Item.FindControl("RowLibraryGroup")).Visible = false;
                            ((System.Web.UI.WebControls.TableRow)e.Item.FindControl("RowParagraphType")).Visible = false;
                            ((System.Web.UI.WebControls.TableRow)e.Item.FindControl("RowParagraphName")).Visible = false;
                            ((System.Web.UI.WebControls.TableRow)e.Item.FindControl("RowSelectOptions")).Visible = false;
                        }

                        // Each control is looked up in the item template and null-checked, so
                        // templates without some of them still bind.
                        LinkButton btnMoveUp=(LinkButton) e.Item.FindControl("btnMoveUp");
                        LinkButton btnEdit=(LinkButton) e.Item.FindControl("LinkButtonEdit");
                        LinkButton btnMoveDown=(LinkButton) e.Item.FindControl("btnMoveDown");
                        LinkButton btnUnlink=(LinkButton)e.Item.FindControl("btnUnlink");

                        System.Web.UI.WebControls.CheckBox ckRead=(System.Web.UI.WebControls.CheckBox)e.Item.FindControl("ckRead");
                        System.Web.UI.WebControls.Label lblRead=(System.Web.UI.WebControls.Label)e.Item.FindControl("lblRead");
                        lblRead.Text=GetLocalResourceObject("lblRead").ToString();

                        if(btnMoveUp!=null)
                        {
                            // The command argument is the detail ID; Repeater1_ItemCommand turns
                            // it back into a detail and acts on its ParagraphID.
                            btnMoveUp.CommandName="HandleMoveUpClick";
                            btnMoveUp.CommandArgument=oParagraphDetail.ID.ToString();
                            btnMoveUp.Visible=GetUpDownButtonVisibility(oProject);
                            btnMoveUp.Enabled= itemEnable;
                        }
			
                        if(btnMoveDown!=null)
                        {
                            btnMoveDown.CommandName="HandleMoveDownClick";
                            btnMoveDown.CommandArgument=oParagraphDetail.ID.ToString();
                            btnMoveDown.Visible=GetUpDownButtonVisibility(oProject);
                            btnMoveDown.Enabled=itemEnable;
                        }
			

                        if(btnEdit!=null)
                        {
                            btnEdit.Visible=GetEditButtonVisibility(oProject);
                            // Edit is handled on the client: ShowEditor receives the detail ID and
                            // returning false stops the postback.
                            btnEdit.Enabled=GetEditButtonEnable(oProject,oParagraph.Editable);

                            if(btnEdit.Enabled)
                            {
                                btnEdit.Attributes.Add("onClick",String.Format("ShowEditor({0}); return false;",oParagraphDetail.ID));
                            }
                        }
			
                        if(btnUnlink != null)
                        {
                            btnUnlink.CommandName="HandleUnlinkClick";	
                            btnUnlink.CommandArgument=oParagraphDetail.ID.ToString();
                            // Unlink additionally requires that the heading has no submissions.
                            btnUnlink.Visible=GetDeleteButtonVisibility(oProject,oHeading);
                            btnUnlink.Enabled=itemEnable;

                            if(btnUnlink.Enabled)
                            {
                                // The localized confirmation is placed inside a single-quoted
                                // script string without escaping.
                                btnUnlink.Attributes.Add("onClick","return confirm('"+GetLocalResourceObject("LabelConfirmDel").ToString()+"')");
                            }

                        }
			
                        if(ckRead!=null && lblRead!=null)
                        {
                            // The read checkbox appears only while the detail has no history; once
                            // read it disappears, and the checked value set here is therefore
                            // false whenever the box is visible.
                            ckRead.Visible=GetReadCheckBoxVisibility(oProject,oParagraphDetail,oParagraph);
                            ckRead.Enabled=GetReadCheckBoxEnabled(oParagraph);
                            ckRead.Checked=GetReadCheckBoxChecked(oParagraphDetail);
				
                            lblRead.Visible=ckRead.Visible;
                            lblRead.Enabled=ckRead.Enabled;
                        }
                    }
					}
				}
				//Set revision
				SetRevision(oCurrentUser,oParagraphDetail,e);

                //Set hyperlinks
                if (((ParagraphDetail)e.Item.DataItem).Attachments.Count > 0)
                {
                    ((System.Web.UI.WebControls.Panel)e.Item.FindControl("PanelAttachments")).Visible = true;
                    ((System.Web.UI.WebControls.DataGrid)e.Item.FindControl("dgHyperlinks")).DataSource = ((ParagraphDetail)e.Item.DataItem).Attachments;
                    ((System.Web.UI.WebControls.DataGrid)e.Item.FindControl("dgHyperlinks")).DataBind();
                }
                else
                {
                    ((System.Web.UI.WebControls.Panel)e.Item.FindControl("PanelAttachments")).Visible = false;
                }

			}
		}

        /// <summary>
        /// Same status window as the move and edit buttons, for example approval status 2 with TA
        /// status 1, or any approval status of 8 and above, plus the requirement that the heading
        /// has no submissions.
        /// </summary>
        private bool GetDeleteButtonVisibility(Project oProject,Heading oHeading)
		{
			if((oProject.ApprovalStatus<(BeldeRen.ApprovalStatus) 4 && oProject.TAStatus== (status) 1) || oProject.ApprovalStatus >= (BeldeRen.ApprovalStatus) 8)
			{
				if(oHeading.HasSubmissions()==false)
				{
					return true;
				}
				else
				{
					return false;
				}
			}	
			return false;
		}

		/// <summary>
		/// True inside the editable status window: approval status below 4 with TA status exactly
		/// 1, or approval status 8 and above; approval status 5, for example, gives false.
		/// </summary>
		private bool GetUpDownButtonVisibility(Project oProject)
		{
			if((oProject.ApprovalStatus<(BeldeRen.ApprovalStatus) 4 && oProject.TAStatus== (status) 1) || oProject.ApprovalStatus >= (BeldeRen.ApprovalStatus) 8)
			{
				return true;
			}	
			return false;
		}

		/// <summary>
		/// Same status window as the move buttons; whether the button is also enabled is decided
		/// separately by GetEditButtonEnable.
		/// </summary>
		private bool GetEditButtonVisibility(Project oProject)
		{
			if((oProject.ApprovalStatus<(BeldeRen.ApprovalStatus) 4 && oProject.TAStatus== (status) 1) || oProject.ApprovalStatus >= (BeldeRen.ApprovalStatus) 8)
			{
				return true;
			}	
			return false;
		}

		/// <summary>
		/// User ID 1 is always enabled; others need the edit-content permission and then either an
		/// editable paragraph or no editable-items-only restriction. Example: permission held,
		/// paragraph not editable, restriction on gives false.
		/// </summary>
		private bool GetEditButtonEnable(Project oProject,bool bEditable)
		{
			if(UserID == 1)
			{
				return true;
			}

			if (RoleManager.IsEnable(UserID, Convert.ToInt32(hdHeadingID.Value), Permisson.EditHeadingContent))
			{
				//Check only editable items permission
				if (bEditable == true)
				{
					return true;
				}
				else if (RoleManager.EditableItemsOnlyPermission(UserID, Convert.ToInt32(hdHeadingID.Value)) == false)
				{
					return true;
				}
				else
				{
					return false;
				}

			}
			else
			{
				return false;
			}
			
		}
		
		/// <summary>
		/// Visible only for non-master projects with approval status below 6, on editable
		/// paragraphs, and only while no history exists for the detail.
		/// </summary>
		private bool GetReadCheckBoxVisibility(Project oProject,
			ParagraphDetail oParagraphDetail, Paragraph oParagraph)
		{
			if (oProject.isMaster ==false && 
				oProject.ApprovalStatus < (BeldeRen.ApprovalStatus) 6 && 
				oParagraph.Editable == true && 
				GetReadCheckBoxChecked(oParagraphDetail)==false)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Same permission rules as GetEditButtonEnable, applied to the paragraph's Editable flag.
		/// </summary>
		private bool GetReadCheckBoxEnabled(Paragraph oParagraph)
		{
			if(UserID == 1)
			{
				return true;
			}

			if (RoleManager.IsEnable(UserID, Convert.ToInt32(hdHeadingID.Value), Permisson.EditHeadingContent))
			{
				//Check only editable items permission
				if (oParagraph.Editable == true)
				{

					return true;
				}
				else if (RoleManager.EditableItemsOnlyPermission(UserID, Convert.ToInt32(hdHeadingID.Value)) == false)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// A detail counts as read when at least one history row exists for its TrackID; each call
		/// loads the histories again.
		/// </summary>
		private bool GetReadCheckBoxChecked(ParagraphDetail oParagraphDetail)
		{
			ParagraphDetailHistories oParagraphDetailHistories=new ParagraphDetailHistories();
			oParagraphDetailHistories.Load(oParagraphDetail.TrackID);

			if(oParagraphDetailHistories.Count>0)
			{
				return true;
			}
		
			return false;
		}

		/// <summary>
		/// Vendors never see the edit panel; other users see it on master projects or inside the
		/// editable status window.
		/// </summary>
		private bool GetShowEditPanel(User oUser,Project oProject)
		{
			if(oUser.isVendor==false)
			{
				if(oProject.isMaster==true)
				{
					return true;
				}
				//Check if the project has been submitted or TAed
				if((oProject.ApprovalStatus<(BeldeRen.ApprovalStatus) 4 && oProject.TAStatus== (status) 1) || oProject.ApprovalStatus >= (BeldeRen.ApprovalStatus) 8)
				{
					return true;
				}
			}

			return false;

		}

		/// <summary>
		/// The checkbox's Text holds the detail ID; the detail is added to its history, stamped
		/// with the current offset time and user, and the box is disabled so it cannot be sent
		/// twice in the same render.
		/// </summary>
		protected void ckRead_CheckedChanged(object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.CheckBox ck=(System.Web.UI.WebControls.CheckBox)sender;
			ParagraphDetail oParagraphDetail=new ParagraphDetail(System.Convert.ToInt32(ck.Text),"",UserID) ;
			oParagraphDetail.AddToHistory();
			oParagraphDetail.UpDateTime=BeldeRen.Utils.Globals.TimeZoneOffSet;
			ck.Enabled=false;
			oParagraphDetail.UpdateUserID=UserID;

			RaiseOnChangeEvent();
		}

		/// <summary>
		/// Marks as accepted every revision of the detail whose VendorID equals the current user's
		/// unit, then rebuilds the whole preview so the revision indicators update before the
		/// client is notified.
		/// </summary>
		protected void ckAcceptRevision_CheckedChanged(object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.CheckBox ck=(System.Web.UI.WebControls.CheckBox)sender;
			ParagraphDetail oParagraphDetail=new ParagraphDetail(System.Convert.ToInt32(ck.Text),"",UserID) ;
			User oUser=new User(UserID,"");
			
			//Set Revision if there is any
			foreach(Revision oRevision in oParagraphDetail.Revisions)
			{
				if(oRevision.VendorID==oUser.UnitID)
				{
					oRevision.Accepted=true;
				}
			}

			RefreshPreview();
			RaiseOnAcceptEvent();
		}

		/// <summary>
		/// Handles the move and unlink commands set up in ItemDataBound; an empty argument is
		/// ignored because buttons without a command argument post back with an empty string.
		/// </summary>
		protected void Repeater1_ItemCommand(object source, System.Web.UI.WebControls.RepeaterCommandEventArgs e)
		{
			//if no command argument, don't do anything
			if(e.CommandArgument.ToString()=="") return;

			ParagraphDetail oParagraphDetail=new ParagraphDetail(System.Convert.ToInt32(e.CommandArgument),"") ;
			Heading oHeading=new Heading(System.Convert.ToInt32(hdHeadingID.Value),"");

			switch(e.CommandName)
			{
				case "HandleEditClick":
                    BindDocuments();
					break;
				case "HandleMoveUpClick":
					oHeading.Paragraphs.OrderUp(oParagraphDetail.ParagraphID);
					BindDocuments();
					RaiseOnChangeEvent();
					break;
				case "HandleMoveDownClick":
					oHeading.Paragraphs.OrderDown((oParagraphDetail.ParagraphID));
					BindDocuments();
					RaiseOnChangeEvent();
					break;
				case "HandleUnlinkClick":

					// Every detail of the paragraph is logged as unlinked before the link is
					// removed, so the log still finds them.
					Heading headingx=new Heading(System.Convert.ToInt32(hdHeadingID.Value),UserID);
					Paragraph temppar=new Paragraph(oParagraphDetail.ParagraphID,"");
					Project tempproj=new Project(System.Convert.ToInt32(this.ProjectID.Value),"");

					foreach(ParagraphDetail td in temppar.ParagraphDetails)
						BeldeRen.UserLog.AddParagraphLog(LogType.Headings,ActionWith.Paragraph,UserID,GetLocalResourceObject("UnlinkParagraph").ToString(),headingx,td,Request);

					oHeading.Paragraphs.Remove(oParagraphDetail.ParagraphID);
					// Unlinking can change validation and the property row, so the full preview is
					// rebuilt instead of only the repeater.
					RefreshPreview();
					RaiseOnChangeEvent();
					break;
			}
		}

		/// <summary>
		/// Expects "ACTION|a,b"; the value must contain a "|" because the second part is indexed
		/// for every action, even REFRESHPREVIEW. Example: "TEMPLATESELECT|12,34" selects paragraph
		/// 12 through heading link 34.
		/// </summary>
		protected void ButtonAction_Click(object sender, System.EventArgs e)
		{
			string[] actions=hdButtonAction.Value.Split(new char[] {'|'});
			string[] par=actions[1].Split(new char[] {','});

			switch(actions[0])
			{
				case "TEMPLATESELECT":
                    SelectTemplate(Convert.ToInt32(par[0]), Convert.ToInt32(par[1]));
					// A template change can alter languages, validation and the list, so all three
					// are rebound in this order before the change event.
					BindLanguage();
					BindValidation();
					BindDocuments();
					RaiseOnChangeEvent();
					break;

				case "REFRESHPREVIEW":
					RefreshPreview();
					break;
			}
		}

		/// <summary>
		/// Flips the unselected filter between "1" and "0"; any other stored value, such as empty,
		/// is treated like "0" and becomes "1".
		/// </summary>
		protected void btnShowHideItems_Click(object sender, System.EventArgs e)
		{
			//Set show setting
			if(hdShowUnselected.Value=="1")
			{
				btnShowHideItems.Text= GetLocalResourceObject("LabelShowUnselected").ToString();
				hdShowUnselected.Value="0";
			}
			else
			{
				btnShowHideItems.Text= GetLocalResourceObject("btnShowHideItemsResource1.Text").ToString();
				hdShowUnselected.Value="1";
			}

			//Bind Documents
			BindDocuments();
		}

		/// <summary>
		/// Flips the session flag null→"true", "true"→"false", anything else→"true"; the flag lives
		/// in the session, so it persists across requests and is read again in ItemDataBound.
		/// </summary>
		protected void btnHideDetails_Click(object sender, System.EventArgs e)
		{

			//Set show setting
			if(Session["HideDetails"]==null)
			{
				Session["HideDetails"]="true";
				this.btnHideDetails.Text=GetLocalResourceObject("LabelShow").ToString();
			}
			else if(Session["HideDetails"].ToString()=="true")
			{
				this.btnHideDetails.Text=GetLocalResourceObject("btnHideDetailsResource1.Text").ToString();
				Session["HideDetails"]="false";
			}
			else
			{
				this.btnHideDetails.Text=GetLocalResourceObject("LabelShow").ToString();
				Session["HideDetails"]="true";
			}

			//Bind Documents
			BindDocuments();
		}

		/// <summary>
		/// Applies one client checkbox change chosen by CheckType; bChecked must hold an integer,
		/// where 0 gives false and any other value gives true.
		/// </summary>
		protected void Button1_Click(object sender, System.EventArgs e)
		{
			Heading oHeading=new Heading(System.Convert.ToInt32(hdHeadingID.Value),UserID);
			int iChecked=System.Convert.ToInt32(bChecked.Value);
			ParagraphDetail oParagraphDetail;

			switch(CheckType.Value)
			{
				case "RESPONSEALLOWED":
					oHeading.ResponseAllowed=System.Convert.ToBoolean(iChecked);
					break;
				case "RESPONSEREQUIRED":
					oHeading.ResponseRequired=System.Convert.ToBoolean(iChecked);
					break;
				case "COMSELREQURIRED":
					oHeading.ComplianceSelectRequired=System.Convert.ToBoolean(iChecked);
					break;
				case "HAVEREAD":
					// For a have-read click, iTemID holds the detail ID and the same steps as
					// ckRead_CheckedChanged are applied.
					oParagraphDetail=new ParagraphDetail(System.Convert.ToInt32(iTemID.Value),"",UserID);
                    oParagraphDetail.AddToHistory();
                    oParagraphDetail.UpDateTime = BeldeRen.Utils.Globals.TimeZoneOffSet;
					oParagraphDetail.UpdateUserID=UserID;
					RaiseOnAcceptEvent();
					break;
			}
		}

		/// <summary>
		/// The button text is the toggle state: the "show" text opens the row and initializes
		/// HeadingProperties1 for this heading, and any other text collapses it.
		/// </summary>
		protected void btnProperties_Click(object sender, System.EventArgs e)
		{
			//Toggle
			if(btnProperties.Text==GetLocalResourceObject("btnPropertiesResource1.Text").ToString())
			{
				btnProperties.Text=GetLocalResourceObject("LabelHideProp").ToString();
				RowProperties.Visible=true;
				Heading oHeading=new Heading(System.Convert.ToInt32(hdHeadingID.Value),UserID);
				HeadingProperties1.Initialize(oHeading.ID,oHeading.DocumentID,Convert.ToInt32(ProjectID.Value),WorkingMode.Default);
				return;
			}

			btnProperties.Text=GetLocalResourceObject("btnPropertiesResource1.Text").ToString();
			RowProperties.Visible=false;
		}
	}
}
