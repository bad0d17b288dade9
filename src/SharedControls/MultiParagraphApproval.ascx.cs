/*
 * Approves in one step every item the current user has pending under a chosen paragraph filter,
 * after re-checking the user's password. Initialize stores the filter as an integer in hdFilter
 * and hides the confirmation panel, and btnApproveAll reveals it. btnApprove verifies the
 * password, dispatches on the stored filter to one of three bulk routines, shows the resulting
 * count in lblSummary and raises a client refresh event. The filter travels through the hidden
 * field because the approve click arrives on a later postback.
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

namespace SharedControls
{
	public class MultiParagraphApproval : BaseUserControl
	{
		protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
		protected System.Web.UI.WebControls.Label lblHeading;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.LinkButton btnApproveAll;
		protected System.Web.UI.WebControls.Label lblSummary;
		protected System.Web.UI.WebControls.Panel PanelMain;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtPassword;
		protected System.Web.UI.WebControls.LinkButton btnApprove;
		protected System.Web.UI.WebControls.LinkButton btnClose;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdFilter;
		protected int iCount = 0;
		protected int iParagraph = 0;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Each key press in the password box calls the client function
            // MultiApprovalActionClicking with the approve button's client ID, so the script can
            // act on that button.
            txtPassword.Attributes.Add("onkeypress", string.Format("MultiApprovalActionClicking('{0}',event);", btnApprove.ClientID));
        }

		public void Initialize(int iUserContextID, ParagraphTreeFilter iFilter)
		{
			Panel1.Visible = false;
			hdFilter.Value = ((int)iFilter).ToString();
		}
		protected void btnApprove_Click(object sender, System.EventArgs e)
		{           
            // The typed password is prefixed with the user's ID and hashed to SHA1 hex. It matches
            // only if the stored User.Password was produced the same way, and the string
            // comparison is case-sensitive.
            string strPassWord = FormsAuthentication.HashPasswordForStoringInConfigFile(UserID.ToString() + txtPassword.Text, "SHA1");
			User user = new User(UserID, "");
            if (user.Password == strPassWord.ToString())
			{

				// A filter other than the three handled cases leaves iCount at 0 and lblSummary
				// unchanged, but the panel is still hidden and the refresh event is still raised.
				ParagraphTreeFilter Filter = (ParagraphTreeFilter)Convert.ToInt32(hdFilter.Value);
				int iCount = 0;
				switch(Filter)
				{
					case ParagraphTreeFilter.MultiApprovalDetail:
						iCount = DoDetailApproval();
						if (iCount != 1 )
						{
							lblSummary.Text = string.Format(GetLocalResourceObject("LabelLangageApproved").ToString(), iCount);
						}
						else
						{
							lblSummary.Text = string.Format(GetLocalResourceObject("LabelLangageApproved").ToString(), 1);
						}
						break;
					case ParagraphTreeFilter.MultiApprovalFinal:
						iCount = DoFinalApproval(); 
						if(iCount != 1)
						{
							lblSummary.Text = string.Format(GetLocalResourceObject("LabelParagraphApproved").ToString(), iCount);
						}
						else
						{
							lblSummary.Text = string.Format(GetLocalResourceObject("LabelParagraphApproved").ToString(), 1);
						}
						break;
					case ParagraphTreeFilter.ScheduledReviews:
						iCount = DoScheduledReviews();
						if(iCount != 1)
						{
							lblSummary.Text = string.Format(GetLocalResourceObject("LabelScheduledReviewsUpdated").ToString(), iCount);
						}
						else
						{
							lblSummary.Text = string.Format(GetLocalResourceObject("LabelScheduledReviewsUpdated").ToString(), 1);
						}
						break;
				}
				Panel1.Visible = false;
				btnApproveAll.Visible = false;
				// Raises OnParagraphTreeRefresh on the client with the argument '0', so
				// client-side listeners can reload after the bulk change.
				RegisterJavaScript("EventManager.RaiseEvent('OnParagraphTreeRefresh',['0']); ");
			}
			else
			{
				Alert(GetLocalResourceObject("LabelCorrectPassword").ToString());
			}
		}

		/// <summary>
		/// Loads every paragraph detail returned for this user under MultiApprovalDetail.
		/// AddToHistory is called on each one before its status is set to Complete and the user is
		/// recorded as updater. Returns how many details were processed, which is 0 when none are
		/// pending.
		/// </summary>
		private int DoDetailApproval()
		{
			int iApproved = 0;
			int iUpdateID = UserID;
			ParagraphDetails ParagraphDetails = new BeldeRen.ParagraphDetails(UserID,
				ParagraphTreeFilter.MultiApprovalDetail, true);
			foreach (ParagraphDetail ParagraphDetail in ParagraphDetails)
			{
				ParagraphDetail.AddToHistory();
				ParagraphDetail.StatusID = (int)Status.Complete;
				ParagraphDetail.UpdateUserID = iUpdateID;
				iApproved++;
			}
			return iApproved;		
		}
		/// <summary>
		/// For each paragraph, it first completes the details where this user is the specialist and
		/// the status is Requested, then counts the details still Requested. The paragraph itself
		/// is completed only when none remain, and the return value counts completed paragraphs,
		/// not details. For example, a paragraph with one detail requested from this user and one
		/// from another still has one Requested detail, so it is not counted.
		/// </summary>
		private int DoFinalApproval()
		{
			int iApproved = 0;
			int iUpdateID = UserID;
			int iCheck = 0;
			Paragraphs Paragraphs = new BeldeRen.Paragraphs(UserID, 0, ParagraphTreeFilter.MultiApprovalFinal, true);
			foreach (Paragraph Paragraph in Paragraphs)
			{
				foreach (ParagraphDetail item in Paragraph.ParagraphDetails)
				{
					if (item.SpecialistUserID == iUpdateID && item.StatusID == (int)Status.Requested)
					{
						item.AddToHistory();
						item.StatusID = (int)Status.Complete;
						item.UpdateUserID = iUpdateID;
					}
				}
				// Reset for each paragraph so the count covers only that paragraph's details.
				iCheck = 0;
				foreach (ParagraphDetail item in Paragraph.ParagraphDetails)
				{
					if (item.StatusID == (int)Status.Requested)
					{
						iCheck++;
					}
				}
				if (iCheck == 0)
				{
					Paragraph.HistoryList.Add();
					Paragraph.StatusID = (int)Status.Complete;
					Paragraph.UpdateUserID = iUpdateID;
					iApproved++;
				}
			}
			return iApproved;	
		}

		/// <summary>
		/// Every paragraph under ScheduledReviews gets a history entry, its update time set to
		/// Globals.TimeZoneOffSet and this user as updater. Its status is left unchanged.
		/// </summary>
		private int DoScheduledReviews()
		{
			int iApproved = 0;
			int iUpdateID = UserID;
			Paragraphs Paragraphs = new BeldeRen.Paragraphs(UserID, 0, ParagraphTreeFilter.ScheduledReviews, true);
			foreach (Paragraph Paragraph in Paragraphs)
			{
				Paragraph.HistoryList.Add();
				Paragraph.UpDateTime = Globals.TimeZoneOffSet;
				Paragraph.UpdateUserID = iUpdateID;
				iApproved++;
			}
			return iApproved;
		}


		protected void btnClose_Click(object sender, System.EventArgs e)
		{
			Panel1.Visible = false;
		}

		/// <summary>
		/// Only reveals the password panel; nothing is approved until btnApprove succeeds.
		/// </summary>
		protected void btnApproveAll_Click(object sender, System.EventArgs e)
		{
			Panel1.Visible = true;
            btnApproveAll.Visible = false;
		}
	}
}
