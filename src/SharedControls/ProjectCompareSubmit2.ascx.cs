/*
 * Previews one heading: requirement notes, the user's unit responses in a repeater sorted by
 * Option, submission history, message history and a ParPreview. The content panel stays hidden
 * until a non-zero heading is loaded. Loading happens either from server code through
 * InitHeadingPreview, or on a postback of ButtonAction, which reads "ACTION|headingID" from
 * hdButtonAction. Two project IDs are used: one looked up from the heading for the child controls,
 * and the ProjectID query string for the approval check and submission history.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BeldeRen.Utils;
using BeldeRen;

namespace SharedControls
{
	public class ProjectCompareSubmit2 : BaseUserControl
	{
		protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
		protected Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;
		protected System.Web.UI.WebControls.Panel PanelContent;
		protected RequirementNotes RequirementNotes1;
		protected System.Web.UI.WebControls.Label LabelCurrentSubmission;
		protected System.Web.UI.WebControls.Repeater rptSubmissions;
		protected SubmissionHistory2 SubmissionHistory21;
		protected ParPreview ParPreview1;
		protected System.Web.UI.WebControls.Label Label1;
		protected MessageHistory MessageHistory1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
		protected System.Web.UI.WebControls.Button ButtonAction;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
		protected Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel1;
		protected System.Web.UI.WebControls.Image Image1;
		
		protected void Page_Load(object sender, System.EventArgs e)
		{
            // The panel is hidden only on first load; on postbacks its restored visibility is
            // kept, so a loaded preview stays shown.
            if (!Page.IsPostBack)
            {
                PanelContent.Visible = false;
            }

            // With theme "Blue" the loading image becomes
            // ~/RadControls/Ajax/Skins/Blue/Loading5.gif; with no theme the markup's URL stays.
            if (Page.Theme != null && Page.Theme != "")
            {
                Image1.ImageUrl = Page.ResolveUrl(String.Format("~/RadControls/Ajax/Skins/{0}/Loading5.gif", Page.Theme));
            }
        }
		protected void rptSubmissions_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.SelectedItem) 
			{
				Submission oSubmission = (Submission)e.Item.FindControl("Submission1");
                BeldeRen.Response oResponse = (BeldeRen.Response)e.Item.DataItem;
                BeldeRen.User oUser = new BeldeRen.User(this.UserID);

                System.Web.UI.HtmlControls.HtmlInputButton btnCopyToCurrent = (System.Web.UI.HtmlControls.HtmlInputButton)e.Item.FindControl("btnCopyToCurrent2");
                // The copy button is wired only while the query-string project's approval is
                // Pending; otherwise it is hidden.
                if (BeldeRen.Project.GetApprovalStatus(Convert.ToInt32(Request.QueryString["ProjectID"])) == BeldeRen.ApprovalStatus.Pending)
                {
                    // The click returns the client function's result, so a false return cancels
                    // the button's default action.
                    btnCopyToCurrent.Attributes.Add("onclick", "return CopySubmissionToSubmission('" + oResponse.ID.ToString() + "');return false;");
                }
                else
                {
                    btnCopyToCurrent.Visible = false;
                }

                oSubmission.Initialize((BeldeRen.Response)e.Item.DataItem, BeldeRen.WorkingMode.ProjectICompareSubmit, oUser.UnitID);
				
			}
		}
		/// <summary>
		/// A heading ID of 0 hides the panel and skips all loading.
		/// </summary>
		public void InitHeadingPreview(int iHeadingID)
		{
			if (iHeadingID == 0)
			{
				PanelContent.Visible = false;
			}
			else
			{
				PanelContent.Visible = true;

				BeldeRen.User oUser = new BeldeRen.User(this.UserID);
				
				RequirementNotes1.Initialize(iHeadingID,true);
        		int iProjectID=BeldeRen.Heading.GetProjectID(iHeadingID);				
				BeldeRen.Responses oResponses = new BeldeRen.Responses(iProjectID, iHeadingID, oUser.UnitID, true, UserID);
				this.rptSubmissions.DataSource=oResponses;
				// Sorting happens after DataSource is assigned but before DataBind, so the rows
				// render in Option order.
				oResponses.SortField="Option";
				oResponses.Sort();
                rptSubmissions.DataBind();
                SubmissionHistory21.Initialize(iProjectID, iHeadingID, oUser.UnitID, Convert.ToInt32(Request.QueryString["ProjectID"]));
                MessageHistory1.Initialize(iProjectID, iHeadingID, oUser.ID, oUser.BusinessUnit.ID,BeldeRen.WorkingMode.MessageHistoryPreview, true, 0);
                ParPreview1.Initialize(iHeadingID, UserID, iProjectID, BeldeRen.User.GetUnitID(UserID));
			}
		}
		protected void ButtonAction_Click(object sender, System.EventArgs e)
		{
			string strButtonAction=this.hdButtonAction.Value;
			// For "INITHEADINGPREVIEW|42" the action is INITHEADINGPREVIEW and the heading is 42;
			// a value without "|" makes index 1 throw.
			string[] strButtonParams=strButtonAction.Split("|".ToCharArray());
			string strActionName=strButtonParams[0];
			int iHeadingID=Convert.ToInt32(strButtonParams[1]);			
			int iProjectID=BeldeRen.Heading.GetProjectID(iHeadingID);
			
			switch(strActionName)
			{
				// Repeats InitHeadingPreview, but uses the project ID looked up before the switch.
				case "INITHEADINGPREVIEW":
					if (iHeadingID == 0)
					{
						PanelContent.Visible = false;
					}
					else
					{
						PanelContent.Visible = true;

						BeldeRen.User oUser = new BeldeRen.User(this.UserID);
				
						RequirementNotes1.Initialize(iHeadingID,true);
        				
						BeldeRen.Responses oResponses = new BeldeRen.Responses(iProjectID, iHeadingID, oUser.UnitID, true, UserID);
						this.rptSubmissions.DataSource=oResponses;
						oResponses.SortField="Option";
						oResponses.Sort();
						rptSubmissions.DataBind();
						SubmissionHistory21.Initialize(iProjectID,iHeadingID,oUser.UnitID,Convert.ToInt32(Request.QueryString["ProjectID"]));
						MessageHistory1.Initialize(iProjectID,iHeadingID,oUser.ID,oUser.BusinessUnit.ID,BeldeRen.WorkingMode.MessageHistoryPreview,true,0);
						ParPreview1.Initialize(iHeadingID,UserID,iProjectID,BeldeRen.User.GetUnitID(UserID));
					}
					break;

			}
		}
	}
}
