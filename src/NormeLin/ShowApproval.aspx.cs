/*
 * Records the logged-in user's approval, rejection or bypass for one project at the approval stage
 * chosen by the ApprovalType query value. Page_Load requires both the ProjectID and ApprovalType
 * query values, sets the heading and calls Initialize, which picks the visible rows, panels and
 * approver-grid columns for that stage and binds the grid. The approve, reject and bypass handlers
 * hash the user ID joined with the typed password and compare it with a stored hash, then dispatch
 * on the same query value to a Do... method. Each Do... method first recurses into the tenders
 * loaded by LoadLinkedTenders, then updates the current user's UserProjectRoleLink. Only for a
 * project whose parent ID is 0 does it change project status or send notifications, and after a
 * correct password each handler ends by redirecting to ShowProject.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using BeldeRen.Utils;

using NormeLin.App_Data;
namespace NormeLin
{
	public partial class ShowApproval : BasePage
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			Level=3;
			RequireLogin();
			// The keypress hook passes BYPASS.ClientID rather than the server ID, because ASP.NET
			// can render a different id for a control inside a naming container and the client
			// script needs the rendered one.
			txtBPassword.Attributes.Add("onkeypress",string.Format("ApprovalActionClicking('{0}',event);",BYPASS.ClientID));
			// Setup runs only on the first request; on postbacks the visibility chosen in
			// Initialize and the bound grid come back from view state.
			if(!Page.IsPostBack)
			{
				// Both query values must be present, or the page redirects to Default.aspx, which
				// ends the response before Initialize is reached. An ApprovalType value that
				// matches no case in GetApprovalType leaves the heading empty.
				if(Request.QueryString["ProjectID"]!=null && Request.QueryString["ApprovalType"]!=null)LabelApprovalHeading.Text=GetApprovalType((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]));
				else Response.Redirect("Default.aspx");

				PanelNoSelection.Visible=false;

				Initialize();
			}
		}

		private void Initialize()
		{
			// Everything stage-specific starts hidden and the switch below turns on only what the
			// stage needs, so an ApprovalType value that matches no case leaves all of it hidden.
			PanelApprove.Visible=false;

			RowViewTenderDocuments.Visible=false;
			BYPASS.Visible=false;
			RowBidOpeningPolicy.Visible=false;

			BindApproverList();
	
			// For example, AFEAFPApproval shows the tender-documents row and the BYPASS button,
			// and BidOpeningApproval shows PanelApprove at once along with the company bid policy.
			// For team, purchasing and both AFE stages, PanelApprove stays hidden until ckConfirm
			// is checked.
			switch((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]))
			{
					case BeldeRen.ApprovalType.TeamApproval:
					case BeldeRen.ApprovalType.PurchasingApproval:
					case BeldeRen.ApprovalType.AFESupplementaryApproval:
						RowViewTenderDocuments.Visible=true;
						break;

					case BeldeRen.ApprovalType.AFEAFPApproval: 

						RowViewTenderDocuments.Visible=true;
						BYPASS.Visible=true;
						break;

					case BeldeRen.ApprovalType.BidOpeningApproval : 
						PanelApprove.Visible=true;
						RowBidOpeningPolicy.Visible=true;

						LabelBidOpeningPolicy.Text=Globals.CompanyBidPolicy;

						break;
					case BeldeRen.ApprovalType.AwardApproval : 
						PanelApprove.Visible=true;
						break;
			}

			// The document generator is set up for the query project on every first load, whatever
			// the approval stage.
			DocumentGenerator1.Initialize(Convert.ToInt32(Request.QueryString["ProjectID"]));

		}

		
		/// <summary>
		/// Hides approver-grid columns 1 to 5, then reveals the column or columns for the current
		/// stage, with AFEAFPApproval getting both 2 and 5. Column 0 is never touched, so it keeps
		/// its markup setting. The grid is then rebound, and the approve, reject and bypass
		/// handlers call this again to refresh it.
		/// </summary>
		private void BindApproverList()
		{
		
			dgApprovers.Columns[1].Visible = false;
			dgApprovers.Columns[2].Visible = false;
			dgApprovers.Columns[3].Visible = false;
            dgApprovers.Columns[4].Visible = false;
            dgApprovers.Columns[5].Visible = false;


			switch((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]))
			{
				case BeldeRen.ApprovalType.TeamApproval:
				case BeldeRen.ApprovalType.PurchasingApproval:
					dgApprovers.Columns[1].Visible = true;
					break;
				case BeldeRen.ApprovalType.AFEAFPApproval:
					dgApprovers.Columns[2].Visible=true;
                    dgApprovers.Columns[5].Visible = true;
					break;
				case BeldeRen.ApprovalType.AFESupplementaryApproval:
					dgApprovers.Columns[2].Visible = true;
					break;
				case BeldeRen.ApprovalType.BidOpeningApproval : 
					dgApprovers.Columns[3].Visible=true;
					break;
				case BeldeRen.ApprovalType.AwardApproval : 
					dgApprovers.Columns[4].Visible=true;
					break;

			}

			// The approver list depends on the approval type, the query project and the current
			// user's ID. The same call is repeated in each Do... method so it reads the latest
			// state.
			BeldeRen.UserProjectRoleLinkList UserProjectRoleLinkList=BeldeRen.UserProjectRoleLinkList.GetApproverList((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]),Convert.ToInt32(Request.QueryString["ProjectID"]),UserID);
	
			dgApprovers.DataSource=UserProjectRoleLinkList;
			dgApprovers.DataBind();
			
		}

		private void BuildRM(Telerik.Web.UI.RadMenu CMenu)
		{
			CMenu.Items.Add(new Telerik.Web.UI.RadMenuItem("Send Reminder"));
			CMenu.Items[CMenu.Items.Count-1].Value = "REMINDER";
			CMenu.Items[CMenu.Items.Count-1].ImageUrl = "~/img/icons/treeicons/MailNew.gif";

		}

		/// <summary>
		/// Maps an approval type to its localized heading from the page's resources. Any value
		/// outside the six cases returns an empty string.
		/// </summary>
		private string GetApprovalType(BeldeRen.ApprovalType oApprovalType)
		{
			string strRetVal="";

			switch(oApprovalType)
			{
				
				case BeldeRen.ApprovalType.TeamApproval :
					strRetVal=GetLocalResourceObject("LabelPublicationApprovalProjectTeam").ToString();break;
				case BeldeRen.ApprovalType.PurchasingApproval :
					strRetVal=GetLocalResourceObject("LabelPurchasing").ToString();break;

				case BeldeRen.ApprovalType.AFEAFPApproval :
					strRetVal=GetLocalResourceObject("LabelAfe").ToString();break;

				case BeldeRen.ApprovalType.AFESupplementaryApproval :
					strRetVal=GetLocalResourceObject("LabelSupplementAFE").ToString();break;

				case BeldeRen.ApprovalType.BidOpeningApproval :
					strRetVal=GetLocalResourceObject("LabelBidOpening").ToString();break;
                
				case BeldeRen.ApprovalType.AwardApproval :
					strRetVal=GetLocalResourceObject("LabelAwardApproval").ToString();break;
			}

			return strRetVal;

		}
		
		#region Datagrid-UserApproval

		protected void dgApprovers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		protected void dgApprovers_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
		}	

		/// <summary>
		/// Shows the approve panel only while the confirm box is checked. Bid-opening and award
		/// stages show it already in Initialize.
		/// </summary>
		protected void ckConfirm_CheckedChanged(object sender, EventArgs e)
		{
			if(ckConfirm.Checked)PanelApprove.Visible=true;
			else PanelApprove.Visible=false;
		}

		#endregion
		/// <summary>
		/// Unlike btnApprove_Click, this checks the typed password against the Password field of
		/// the current user's own entry in the approver list, not against
		/// BeldeRen.User.GetPassword. The hash input is the user ID text followed by the password,
		/// so user 42 typing "abc" hashes "42abc". If the user has no entry in the list, nothing is
		/// checked or changed, and OnUserApproved still runs after the loop.
		/// </summary>
		protected void BYPASS_Click(object sender, System.EventArgs e)
		{
			BeldeRen.UserProjectRoleLinkList UserProjectRoleLinkList=BeldeRen.UserProjectRoleLinkList.GetApproverList((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]),Convert.ToInt32(Request.QueryString["ProjectID"]),UserID);
			foreach(BeldeRen.UserProjectRoleLink UserProjectRoleLink in UserProjectRoleLinkList)
			{
				if(UserProjectRoleLink.UserID==UserID)
				{
					string EncryptedPassword=FormsAuthentication.HashPasswordForStoringInConfigFile(UserProjectRoleLink.UserID.ToString() + txtBPassword.Text,"SHA1");

					//Check correctness of password
					if(UserProjectRoleLink.Password.CompareTo(EncryptedPassword)!=0)
					{
						// Single quotes in the localized message are escaped so it can sit inside
						// the single-quoted JavaScript string passed to alert.
						string Msg=string.Format("alert('{0}'); ",GetLocalResourceObject("LabelPasswordIncorrect").ToString().Replace("'","\\'"));
						RegisterJavaScript(Msg);
						return;
					}

					BypassApproval(Convert.ToInt32(Request.QueryString["ProjectID"]));

					PanelApprove.Visible=false;
					BindApproverList();

					txtComment.Text="";
					txtBPassword.Text="";
					break;
				}
			}

			OnUserApproved();
		}
		
		/// <summary>
		/// Recurses depth-first, so every linked tender is bypassed before the project itself. The
		/// user's entry gets ByPass=1 and ApproveAFE reset to DateTime.MinValue, which is the same
		/// value the approve paths read as "not yet approved". Comments become "&lt;ByPassed
		/// label&gt; (dd MMM yyyy)- &lt;comment&gt;".
		/// </summary>
		private void BypassApproval(int iProjectID)
		{
			BeldeRen.Projects oProjects = new BeldeRen.Projects(UserID);
			oProjects.LoadLinkedTenders(iProjectID);
			foreach(BeldeRen.Project oProject in oProjects)
				BypassApproval(oProject.ID);

			BeldeRen.UserProjectRoleLinkList UserProjectRoleLinkList=BeldeRen.UserProjectRoleLinkList.GetApproverList((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]),iProjectID,UserID);
			foreach(BeldeRen.UserProjectRoleLink UserProjectRoleLink in UserProjectRoleLinkList)
			{
				if(UserProjectRoleLink.UserID==UserID)
				{
					UserProjectRoleLink.Copy();
					UserProjectRoleLink.Comments=string.Format("{0} ({1})- {2}",GetLocalResourceObject("LabelMsg.ByPassed").ToString(),Globals.TimeZoneOffSet.ToString("dd MMM yyyy"),txtComment.Text);
					UserProjectRoleLink.ApproveAFE=DateTime.MinValue;
					UserProjectRoleLink.ByPass=1;
					UserProjectRoleLink.UpdateTime=Globals.TimeZoneOffSet;
					UserProjectRoleLink.UpdateUserID=UserID;

					// Only a top-level project drives the status change. The project is loaded
					// from the ProjectID query value, not from iProjectID.
					if(BeldeRen.Project.GetParentID(iProjectID)==0)
					{
						BeldeRen.Project oProject2=new BeldeRen.Project(Convert.ToInt32(Request.QueryString["ProjectID"]),UserID);
						// Keeps the status from before BypassAFE so the transition can be
						// detected. Invitations go out only when the status moves into Tender or
						// Bidding from a status other than Tender. A project already in Tender
						// sends none.
						BeldeRen.ApprovalStatus OriginalApprovalStatus=oProject2.ApprovalStatus;
						oProject2.StatusManager.BypassAFE();

						if(OriginalApprovalStatus!=ApprovalStatus.Tender && (oProject2.ApprovalStatus==ApprovalStatus.Tender || oProject2.ApprovalStatus==ApprovalStatus.Bidding))
						{				
							SendInvitationToTender(oProject2);
						}
					}
					break;
				}
			}
		}


		protected void BYPASS_PreRender(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Records a team approval only while ApprovePublication is still DateTime.MinValue, so a
		/// repeated approval never overwrites the first time stamp. Linked tenders are handled
		/// first, through recursion.
		/// </summary>
		private void DoTeamApproval(int iProjectID)
		{
			BeldeRen.Projects oProjects=new BeldeRen.Projects(UserID);
			oProjects.LoadLinkedTenders(iProjectID);
			foreach(BeldeRen.Project oProject in oProjects)
				DoTeamApproval(oProject.ID);

			BeldeRen.UserProjectRoleLinkList UserProjectRoleLinkList=BeldeRen.UserProjectRoleLinkList.GetApproverList((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]),iProjectID,UserID);
			foreach(BeldeRen.UserProjectRoleLink UserProjectRoleLink in UserProjectRoleLinkList)
			{
				if(UserProjectRoleLink.UserID==UserID)
				{
					if(UserProjectRoleLink.ApprovePublication.CompareTo(DateTime.MinValue)==0)
					{
						BeldeRen.Project oProject=new BeldeRen.Project(iProjectID,UserID);
						UserProjectRoleLink.Copy();
						UserProjectRoleLink.ApprovePublication=Globals.TimeZoneOffSet;
						UserProjectRoleLink.Comments=txtComment.Text.ToString();
						UserProjectRoleLink.UpdateUserID=UserID;
						UserProjectRoleLink.UpdateTime=Globals.TimeZoneOffSet;

						// Because && short-circuits, CompleteTeamApproval runs only for a
						// top-level project whose team process is Current. It runs before the
						// OptionRequirePublicationApprovalPA check, so the status step happens
						// even when that option is off, and only the purchasing notification
						// depends on the option.
						if(
							oProject.ParentID==0 
							&& oProject.TeamApprovalProcess==BeldeRen.status.Current 
							&& oProject.StatusManager.CompleteTeamApproval()
							&& oProject.OptionRequirePublicationApprovalPA
							)
						{
							NotifyPurchasingApprovers(oProject);
						}
					}
					break;
				}
			}
		
		}

		private void NotifyPurchasingApprovers(BeldeRen.Project oProject)
		{
			BeldeRen.Notify.NotifyPublicationApproverPA(oProject);
		}
		
		/// <summary>
		/// Uses the same ApprovePublication field and DateTime.MinValue guard as team approval, so
		/// one time stamp field serves both stages.
		/// </summary>
		private void DoPurchasingApproval(int iProjectID)
		{

			BeldeRen.Projects oProjects=new BeldeRen.Projects(UserID);
			oProjects.LoadLinkedTenders(iProjectID);
			foreach(BeldeRen.Project oProject in oProjects)
				DoPurchasingApproval(oProject.ID);

			BeldeRen.UserProjectRoleLinkList UserProjectRoleLinkList=BeldeRen.UserProjectRoleLinkList.GetApproverList((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]),iProjectID,UserID);
			foreach(BeldeRen.UserProjectRoleLink UserProjectRoleLink in UserProjectRoleLinkList)
			{
				if(UserProjectRoleLink.UserID==UserID)
				{
					if(UserProjectRoleLink.ApprovePublication.CompareTo(DateTime.MinValue)==0)
					{
			
						// The project is loaded from the ProjectID query value rather than
						// iProjectID, so during recursion into linked tenders the status checks
						// below see the page's project.
						BeldeRen.Project oProject=new BeldeRen.Project(Convert.ToInt32(Request.QueryString["ProjectID"]),UserID);
						UserProjectRoleLink.Copy();
						UserProjectRoleLink.ApprovePublication=Globals.TimeZoneOffSet;
						UserProjectRoleLink.Comments=txtComment.Text.ToString();
						UserProjectRoleLink.UpdateTime=Globals.TimeZoneOffSet;
						UserProjectRoleLink.UpdateUserID=UserID;

						// CompletePurchasingApproval is called only for a top-level project whose
						// purchasing process is Current. Invitations are sent only when it returns
						// true and the status is now Tender or Bidding.
						if(	oProject.ParentID==0 
							&& oProject.PurchasingApprovalProcess==BeldeRen.status.Current 
							&& oProject.StatusManager.CompletePurchasingApproval()
							&& (oProject.ApprovalStatus==ApprovalStatus.Tender || oProject.ApprovalStatus==ApprovalStatus.Bidding)
							)
						{
								SendInvitationToTender(oProject);
						}
					}
					break;

				}
			}
		}

		private void SendInvitationToTender(BeldeRen.Project oProject)
		{
			BeldeRen.Notify.SendInvitationToTender(oProject);
		}
		
		/// <summary>
		/// Stamps ApproveAFE if it is still DateTime.MinValue. For a top-level project, a Current
		/// AFE process is completed, and any other process state instead notifies the next AFE
		/// approver.
		/// </summary>
		private void DoAFEApproval(int iProjectID)
		{
			BeldeRen.Projects oProjects=new BeldeRen.Projects(UserID);
			oProjects.LoadLinkedTenders(iProjectID);
			foreach(BeldeRen.Project oProject in oProjects)
				DoAFEApproval(oProject.ID);

			BeldeRen.UserProjectRoleLinkList UserProjectRoleLinkList=BeldeRen.UserProjectRoleLinkList.GetApproverList((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]),iProjectID,UserID);
			foreach(BeldeRen.UserProjectRoleLink UserProjectRoleLink in UserProjectRoleLinkList)
			{
				if(UserProjectRoleLink.UserID==UserID)
				{
		
					if(UserProjectRoleLink.ApproveAFE.CompareTo(DateTime.MinValue)==0)
					{
						BeldeRen.Project oProject=new BeldeRen.Project(iProjectID,UserID);
						UserProjectRoleLink.Copy();
						UserProjectRoleLink.ApproveAFE=Globals.TimeZoneOffSet;
						UserProjectRoleLink.Comments=txtComment.Text.ToString();
						UserProjectRoleLink.UpdateUserID=UserID;
						UserProjectRoleLink.UpdateTime=Globals.TimeZoneOffSet;	

						if(oProject.ParentID==0)
						{
							if(oProject.AFEApprovalProcess==status.Current)
							{
								oProject.StatusManager.CompleteAFE();
							}
							else 
							{
								BeldeRen.Notify.NotifyNextAFEApprover(oProject);
							}                            
						}

					}
					break;
				}
			}
		}

		/// <summary>
		/// Follows the AFE approval path with the same ApproveAFE guard, but loads the project from
		/// the ProjectID query value and calls CompleteSupplementaryAFE.
		/// </summary>
		private void DoSupplementaryAFEApproval(int iProjectID)
		{
			BeldeRen.Projects oProjects=new BeldeRen.Projects(UserID);
			oProjects.LoadLinkedTenders(iProjectID);
			foreach(BeldeRen.Project oProject in oProjects)
				DoSupplementaryAFEApproval(oProject.ID);

			BeldeRen.UserProjectRoleLinkList UserProjectRoleLinkList=BeldeRen.UserProjectRoleLinkList.GetApproverList((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]),iProjectID,UserID);
			foreach(BeldeRen.UserProjectRoleLink UserProjectRoleLink in UserProjectRoleLinkList)
			{
				if(UserProjectRoleLink.UserID==UserID)
				{
					if(UserProjectRoleLink.ApproveAFE.CompareTo(DateTime.MinValue)==0)
					{
						BeldeRen.Project oProject=new BeldeRen.Project(Convert.ToInt32(Request.QueryString["ProjectID"]),UserID);
						UserProjectRoleLink.Copy();
						UserProjectRoleLink.ApproveAFE=Globals.TimeZoneOffSet;
						// This stage writes AwardApprovalComments, not Comments, and prefixes it
						// with the localized supplementary label and the date in dd MMM yyyy form.
						UserProjectRoleLink.AwardApprovalComments=string.Format("{0} ({1})- {2}",GetLocalResourceObject("LabelMsg.SupplementaryAFEApproved").ToString(),Globals.TimeZoneOffSet.ToString("dd MMM yyyy"),txtComment.Text);
						UserProjectRoleLink.UpdateUserID=UserID;
						UserProjectRoleLink.UpdateTime=Globals.TimeZoneOffSet;

						if(oProject.ParentID==0)
						{
							if(oProject.AFEApprovalProcess==status.Current)
							{
								oProject.StatusManager.CompleteSupplementaryAFE();
							}
							else
							{
								BeldeRen.Notify.NotifyNextAFEApprover(oProject);
							}
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Stamps ApproveOpening if it is still DateTime.MinValue. It completes bid-opening
		/// approval only when the loaded project is top-level and its bid-opening process is
		/// Current.
		/// </summary>
		private void DoBidOpeningApproval(int iProjectID)
		{
			BeldeRen.Projects oProjects=new BeldeRen.Projects(UserID);
			oProjects.LoadLinkedTenders(iProjectID);
			foreach(BeldeRen.Project oProject in oProjects)
				DoBidOpeningApproval(oProject.ID);

			BeldeRen.UserProjectRoleLinkList UserProjectRoleLinkList=BeldeRen.UserProjectRoleLinkList.GetApproverList((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]),iProjectID,UserID);
			foreach(BeldeRen.UserProjectRoleLink UserProjectRoleLink in UserProjectRoleLinkList)
			{
				if(UserProjectRoleLink.UserID==UserID)
				{
					if(UserProjectRoleLink.ApproveOpening.CompareTo(DateTime.MinValue)==0)
					{
						BeldeRen.Project oProject=new BeldeRen.Project(Convert.ToInt32(Request.QueryString["ProjectID"]),1);
						UserProjectRoleLink.Copy();
						UserProjectRoleLink.ApproveOpening=Globals.TimeZoneOffSet;
						UserProjectRoleLink.Comments= txtComment.Text.ToString();
						UserProjectRoleLink.UpdateTime=Globals.TimeZoneOffSet;
						UserProjectRoleLink.UpdateUserID=UserID;

						if(oProject.ParentID==0 && oProject.BidOpeningApprovalProcess==status.Current)
						{
							oProject.StatusManager.CompleteBidOpeningApproval();
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Recurses only into linked tenders whose VendorUnitID is nonzero; tenders with 0 are
		/// skipped along with their own linked tenders.
		/// </summary>
		private void DoAwardApproval(int iProjectID)
		{
			BeldeRen.Projects oProjects=new BeldeRen.Projects(UserID);
			oProjects.LoadLinkedTenders(iProjectID);
			foreach(BeldeRen.Project oProject in oProjects)
			{
				if(oProject.VendorUnitID!=0)DoAwardApproval(oProject.ID);
			}

			BeldeRen.UserProjectRoleLinkList UserProjectRoleLinkList=BeldeRen.UserProjectRoleLinkList.GetApproverList((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]),iProjectID,UserID);
			foreach(BeldeRen.UserProjectRoleLink UserProjectRoleLink in UserProjectRoleLinkList)
			{
				if(UserProjectRoleLink.UserID==UserID)
				{
					// The ApproveAwarding guard keeps a repeat approval from changing the stamp.
					// The comment goes into AwardApprovalComments.
					if(UserProjectRoleLink.ApproveAwarding.CompareTo(DateTime.MinValue)==0)
					{
						BeldeRen.Project oProject=new BeldeRen.Project(iProjectID,1);
						UserProjectRoleLink.Copy();
						UserProjectRoleLink.ApproveAwarding=Globals.TimeZoneOffSet;
						UserProjectRoleLink.AwardApprovalComments=txtComment.Text.ToString();
						UserProjectRoleLink.UpdateUserID=UserID;
						UserProjectRoleLink.UpdateTime=Globals.TimeZoneOffSet;

						if(oProject.ParentID==0 && oProject.AwardApprovalProcess==status.Current)
						{
							oProject.StatusManager.CompleteAwardApproval();
						}
					}
					break;
				}
			}
		}
		


		/// <summary>
		/// Checks the password against the stored hash from BeldeRen.User.GetPassword, using the
		/// same user ID + password SHA1 scheme as the bypass path. A wrong password shows an alert
		/// and returns before any change or redirect.
		/// </summary>
		protected void btnApprove_Click(object sender, System.EventArgs e)
		{
			string EncryptedPassword=FormsAuthentication.HashPasswordForStoringInConfigFile(UserID.ToString() + txtBPassword.Text,"SHA1");	
			
			//Check correctness of password
			if(BeldeRen.User.GetPassword(UserID).CompareTo(EncryptedPassword)!=0)
			{
				string Msg=string.Format("alert('{0}'); ",GetLocalResourceObject("LabelPasswordIncorrect").ToString().Replace("'","\\'"));
				RegisterJavaScript(Msg);
				return;
			}

			// Dispatches to the approve routine for the query stage. An unmatched value changes
			// nothing, but the handler still continues to the redirect.
			switch((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]))
			{
				case BeldeRen.ApprovalType.TeamApproval:DoTeamApproval(Convert.ToInt32(Request.QueryString["ProjectID"]));break;
				case BeldeRen.ApprovalType.PurchasingApproval:DoPurchasingApproval(Convert.ToInt32(Request.QueryString["ProjectID"]));break;
				case BeldeRen.ApprovalType.AFEAFPApproval:DoAFEApproval(Convert.ToInt32(Request.QueryString["ProjectID"]));break;
				case BeldeRen.ApprovalType.AFESupplementaryApproval:DoSupplementaryAFEApproval(Convert.ToInt32(Request.QueryString["ProjectID"]));break;			
				case BeldeRen.ApprovalType.BidOpeningApproval:DoBidOpeningApproval(Convert.ToInt32(Request.QueryString["ProjectID"]));break;
				case BeldeRen.ApprovalType.AwardApproval:DoAwardApproval(Convert.ToInt32(Request.QueryString["ProjectID"]));break;
			}

			PanelApprove.Visible=false;
			BindApproverList();
			
			txtComment.Text="";
			txtBPassword.Text="";

			OnUserApproved();
		}

		/// <summary>
		/// Follows btnApprove_Click step for step, with the same password check and redirect, but
		/// dispatches to the reject routines.
		/// </summary>
		protected void btnReject_Click(object sender, System.EventArgs e)
		{
			string EncryptedPassword=FormsAuthentication.HashPasswordForStoringInConfigFile(UserID.ToString() + txtBPassword.Text,"SHA1");	
			//Check correctness of password
			if(BeldeRen.User.GetPassword(UserID).CompareTo(EncryptedPassword)!=0)
			{
				string Msg=string.Format("alert('{0}'); ",GetLocalResourceObject("LabelPasswordIncorrect").ToString().Replace("'","\\'"));
				RegisterJavaScript(Msg);
				return;
			}

			switch((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]))
			{
				
				case BeldeRen.ApprovalType.TeamApproval:DoRejectTeamApproval(Convert.ToInt32(Request.QueryString["ProjectID"]));break;
				case BeldeRen.ApprovalType.PurchasingApproval:DoRejectPurchasingApproval(Convert.ToInt32(Request.QueryString["ProjectID"]));break;
				case BeldeRen.ApprovalType.AFEAFPApproval:DoRejectAFEApproval(Convert.ToInt32(Request.QueryString["ProjectID"]));break;
				case BeldeRen.ApprovalType.AFESupplementaryApproval:DoRejectSupplementaryAFEApproval(Convert.ToInt32(Request.QueryString["ProjectID"]));break;
				case BeldeRen.ApprovalType.BidOpeningApproval:DoRejectBidOpeningApproval(Convert.ToInt32(Request.QueryString["ProjectID"]));break;
				case BeldeRen.ApprovalType.AwardApproval:DoRejectAwardApproval(Convert.ToInt32(Request.QueryString["ProjectID"]));break;
			}

			PanelApprove.Visible=false;
			BindApproverList();
			
			txtComment.Text="";
			txtBPassword.Text="";

			OnUserApproved();

		}

		/// <summary>
		/// Sends the browser to the project page, passing on the ProjectID query value as received.
		/// Response.Redirect ends the current response.
		/// </summary>
		protected void OnUserApproved()
		{
			Response.Redirect(string.Format("ShowProject.aspx?ProjectID={0}",Request.QueryString["ProjectID"]));
		}

		/// <summary>
		/// A user can reject only while ApprovePublication is still DateTime.MinValue, so someone
		/// who already approved cannot reject. No approval field is set; the rejection is recorded
		/// in Comments as "&lt;Rejected label&gt; (dd MMM yyyy)- &lt;comment&gt;".
		/// </summary>
		private void DoRejectTeamApproval(int iProjectID)
		{
			BeldeRen.Projects oProjects=new BeldeRen.Projects(UserID);
			oProjects.LoadLinkedTenders(iProjectID);
			foreach(BeldeRen.Project oProject in oProjects)
				DoRejectTeamApproval(oProject.ID);

			BeldeRen.UserProjectRoleLinkList UserProjectRoleLinkList=BeldeRen.UserProjectRoleLinkList.GetApproverList((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]),iProjectID,UserID);
			foreach(BeldeRen.UserProjectRoleLink UserProjectRoleLink in UserProjectRoleLinkList)
			{
				if(UserProjectRoleLink.UserID==UserID)
				{
					if(UserProjectRoleLink.ApprovePublication.CompareTo(DateTime.MinValue)==0)
					{
						UserProjectRoleLink.Copy();
						UserProjectRoleLink.Comments=string.Format("{0} ({1})- {2}",GetLocalResourceObject("LabelMsg.Rejected").ToString(),Globals.TimeZoneOffSet.ToString("dd MMM yyyy"),txtComment.Text);
						UserProjectRoleLink.UpdateTime=Globals.TimeZoneOffSet;
						UserProjectRoleLink.UpdateUserID=UserID;

						// Only the top-level pass notifies, so one rejection of a project with
						// linked tenders sends a single notice about the query project.
						if(BeldeRen.Project.GetParentID(iProjectID)==0)
						NotifyApprovalRejected(new BeldeRen.Project(Convert.ToInt32(Request.QueryString["ProjectID"]),""),new BeldeRen.User(UserID,""),GetLocalResourceObject("LabelTeamApproval").ToString(),txtComment.Text);
					}
					break;
				}
			}
		}

		
		/// <summary>
		/// Follows the team reject path, using the purchasing label for the notification. It reads
		/// the same ApprovePublication guard as the team stage.
		/// </summary>
		private void DoRejectPurchasingApproval(int iProjectID)
		{
			BeldeRen.Projects oProjects=new BeldeRen.Projects(UserID);
			oProjects.LoadLinkedTenders(iProjectID);
			foreach(BeldeRen.Project oProject in oProjects)
				DoRejectPurchasingApproval(oProject.ID);

			BeldeRen.UserProjectRoleLinkList UserProjectRoleLinkList=BeldeRen.UserProjectRoleLinkList.GetApproverList((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]),iProjectID,UserID);
			foreach(BeldeRen.UserProjectRoleLink UserProjectRoleLink in UserProjectRoleLinkList)
			{
				if(UserProjectRoleLink.UserID==UserID)
				{
					if(UserProjectRoleLink.ApprovePublication.CompareTo(DateTime.MinValue)==0)
					{
						UserProjectRoleLink.Copy();
						UserProjectRoleLink.Comments=string.Format("{0} ({1})- {2}",GetLocalResourceObject("LabelMsg.Rejected").ToString(),Globals.TimeZoneOffSet.ToString("dd MMM yyyy"),txtComment.Text);
						UserProjectRoleLink.UpdateUserID=UserID;
						UserProjectRoleLink.UpdateTime=Globals.TimeZoneOffSet;

						if(BeldeRen.Project.GetParentID(iProjectID)==0)
						NotifyApprovalRejected(new BeldeRen.Project(Convert.ToInt32(Request.QueryString["ProjectID"]),""),new BeldeRen.User(UserID,""),GetLocalResourceObject("LabelPurchaingApproval").ToString(),txtComment.Text);
					}
					break;

				}
			}
		}

		/// <summary>
		/// Follows the team reject path but is guarded by ApproveAFE and labelled with the
		/// LabelCapex resource.
		/// </summary>
		private void DoRejectAFEApproval(int iProjectID)
		{
			BeldeRen.Projects oProjects=new BeldeRen.Projects(UserID);
			oProjects.LoadLinkedTenders(iProjectID);
			foreach(BeldeRen.Project oProject in oProjects)
				DoRejectAFEApproval(oProject.ID);

			BeldeRen.UserProjectRoleLinkList UserProjectRoleLinkList=BeldeRen.UserProjectRoleLinkList.GetApproverList((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]),iProjectID,UserID);
			foreach(BeldeRen.UserProjectRoleLink UserProjectRoleLink in UserProjectRoleLinkList)
			{
				if(UserProjectRoleLink.UserID==UserID)
				{
					if(UserProjectRoleLink.ApproveAFE.CompareTo(DateTime.MinValue)==0)
					{
						UserProjectRoleLink.Copy();
						UserProjectRoleLink.Comments=string.Format("{0} ({1})- {2}",GetLocalResourceObject("LabelMsg.Rejected").ToString(),Globals.TimeZoneOffSet.ToString("dd MMM yyyy"),txtComment.Text);
						UserProjectRoleLink.UpdateUserID=UserID;
						UserProjectRoleLink.UpdateTime=Globals.TimeZoneOffSet;

						if(BeldeRen.Project.GetParentID(iProjectID)==0)
						NotifyApprovalRejected(new BeldeRen.Project(Convert.ToInt32(Request.QueryString["ProjectID"]),""),new BeldeRen.User(UserID,""),GetLocalResourceObject("LabelCapex").ToString(),txtComment.Text);
					}
					break;

				}
			}
		}

		
		
		/// <summary>
		/// Like the AFE reject, except that the top-level pass also calls CompleteSupplementaryAFE
		/// after notifying, which is the same status call the approve path makes.
		/// </summary>
		private void DoRejectSupplementaryAFEApproval(int iProjectID)
		{
			BeldeRen.Projects oProjects=new BeldeRen.Projects(UserID);
			oProjects.LoadLinkedTenders(iProjectID);
			foreach(BeldeRen.Project oProject in oProjects)
				DoRejectSupplementaryAFEApproval(oProject.ID);

			BeldeRen.UserProjectRoleLinkList UserProjectRoleLinkList=BeldeRen.UserProjectRoleLinkList.GetApproverList((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]),iProjectID,UserID);
			foreach(BeldeRen.UserProjectRoleLink UserProjectRoleLink in UserProjectRoleLinkList)
			{
				if(UserProjectRoleLink.UserID==UserID)
				{
					if(UserProjectRoleLink.ApproveAFE.CompareTo(DateTime.MinValue)==0)
					{
						UserProjectRoleLink.Copy();
						UserProjectRoleLink.Comments=string.Format("{0} ({1})- {2}",GetLocalResourceObject("LabelMsg.Rejected").ToString(),Globals.TimeZoneOffSet.ToString("dd MMM yyyy"),txtComment.Text);
						UserProjectRoleLink.UpdateUserID=UserID;
						UserProjectRoleLink.UpdateTime=Globals.TimeZoneOffSet;

						if(BeldeRen.Project.GetParentID(iProjectID)==0)
						{
							NotifyApprovalRejected(new BeldeRen.Project(Convert.ToInt32(Request.QueryString["ProjectID"]),""),new BeldeRen.User(UserID,""),GetLocalResourceObject("LabelCapex").ToString(),txtComment.Text);
							BeldeRen.Project oProject=new BeldeRen.Project(Convert.ToInt32(Request.QueryString["ProjectID"]),UserID);
							oProject.StatusManager.CompleteSupplementaryAFE();            
						}
					}
					break;

				}
			}
		}

		private void DoRejectBidOpeningApproval(int iProjectID)
		{
			BeldeRen.Projects oProjects=new BeldeRen.Projects(UserID);
			oProjects.LoadLinkedTenders(iProjectID);
			foreach(BeldeRen.Project oProject in oProjects)
				DoRejectBidOpeningApproval(oProject.ID);			
			BeldeRen.UserProjectRoleLinkList UserProjectRoleLinkList=BeldeRen.UserProjectRoleLinkList.GetApproverList((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]),iProjectID,UserID);
			foreach(BeldeRen.UserProjectRoleLink UserProjectRoleLink in UserProjectRoleLinkList)
			{
				if(UserProjectRoleLink.UserID==UserID)
				{
					if(UserProjectRoleLink.ApproveOpening.CompareTo(DateTime.MinValue)==0)
					{
						UserProjectRoleLink.Copy();
						UserProjectRoleLink.Comments=string.Format("{0} ({1})- {2}",GetLocalResourceObject("LabelMsg.Rejected").ToString(),Globals.TimeZoneOffSet.ToString("dd MMM yyyy"),txtComment.Text);
						UserProjectRoleLink.UpdateUserID=UserID;
						UserProjectRoleLink.UpdateTime=Globals.TimeZoneOffSet;

						if(BeldeRen.Project.GetParentID(iProjectID)==0)
						NotifyApprovalRejected(new BeldeRen.Project(Convert.ToInt32(Request.QueryString["ProjectID"]),""),new BeldeRen.User(UserID,""),GetLocalResourceObject("LabelBidOpeningApproval").ToString(),txtComment.Text);			
					}
					break;
				}
			}
		}

		/// <summary>
		/// Unlike the other reject paths, this recurses into every linked tender regardless of
		/// VendorUnitID. It also changes status and notifies before it writes the rejection text.
		/// </summary>
		private void DoRejectAwardApproval(int iProjectID)
		{
			BeldeRen.Projects oProjects=new BeldeRen.Projects(UserID);
			oProjects.LoadLinkedTenders(iProjectID);
			foreach(BeldeRen.Project oProject in oProjects)
				DoRejectAwardApproval(oProject.ID);		
	
			BeldeRen.UserProjectRoleLinkList UserProjectRoleLinkList=BeldeRen.UserProjectRoleLinkList.GetApproverList((BeldeRen.ApprovalType)Convert.ToInt32(Request.QueryString["ApprovalType"]),iProjectID,UserID);

			foreach(BeldeRen.UserProjectRoleLink UserProjectRoleLink in UserProjectRoleLinkList)
			{
				if(UserProjectRoleLink.UserID==UserID)
				{
					if(UserProjectRoleLink.ApproveAwarding.CompareTo(DateTime.MinValue)==0)
					{
						// RejectAwardApproval runs for every project in the recursion, tenders
						// included, while the notification below is limited to the top-level pass.
						BeldeRen.Project oProject2=new BeldeRen.Project(iProjectID,UserID);
						oProject2.StatusManager.RejectAwardApproval();
						if(BeldeRen.Project.GetParentID(iProjectID)==0)
						NotifyApprovalRejected(new BeldeRen.Project(Convert.ToInt32(Request.QueryString["ProjectID"]),""),new BeldeRen.User(UserID,""),GetLocalResourceObject("LabelAwardApproval").ToString(),txtComment.Text);

						UserProjectRoleLink.Copy();
						// The award rejection text goes into AwardApprovalComments, matching where
						// DoAwardApproval stores its comment.
						UserProjectRoleLink.AwardApprovalComments=string.Format("{0} ({1})- {2}",GetLocalResourceObject("LabelMsg.Rejected").ToString(),Globals.TimeZoneOffSet.ToString("dd MMM yyyy"),txtComment.Text);
						UserProjectRoleLink.UpdateUserID=UserID;
						UserProjectRoleLink.UpdateTime=Globals.TimeZoneOffSet;
					}
					break;
				}

			}
		}

		/// <summary>
		/// Reorders the arguments for BeldeRen.Notify.NotifyApprovalRejected, which takes the
		/// rejecting user last.
		/// </summary>
		private void NotifyApprovalRejected(BeldeRen.Project oProject,BeldeRen.User oRejectedUser, string ApprovalType,string Comment)
		{
			BeldeRen.Notify.NotifyApprovalRejected(oProject,ApprovalType,Comment,oRejectedUser);
		}

		#region Datagrid-Menu
		protected void RM_ItemClick(object sender, Telerik.Web.UI.RadMenuEventArgs e)
		{
		}

		#endregion

	}
}
