/*
 * Shows a grid of a heading's delivery tracking history and, when a row is clicked, a detail panel
 * with the accepted response's promised dates, penalty figures, comments and attachments.
 * Initialize is the entry point: it stores the project, heading and vendor IDs in hidden fields,
 * binds the grid, and restores whether the history panel is expanded. The later handlers read
 * those hidden fields, so Initialize must run before any of them. The expanded or collapsed state
 * lives in the session key "ShowDeliveryTrackingHistory", which is shared by Initialize and the
 * expand handlers and survives across pages.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BeldeRen;
using BeldeRen.BaseClasses;
namespace SharedControls
{
	public class DeliveryTrackingHistory : BaseUserControl
	{
		protected Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
		protected ImageButton ImageButtonExpand;
		protected LinkButton LinkButtonShowHide;
		protected Panel PanelMain;
		protected Telerik.Web.UI.RadGrid RadGrid1;
		protected Panel PanelDetail;
		protected HtmlTableRow Tr1;
		protected HtmlTableCell Td1;
		protected Label Label2;
		protected HtmlTableCell Td2;
		protected Label Label3;
		protected HtmlTableRow panelPromDate;
		protected HtmlTableCell Td3;
		protected Label lblDelDate;
		protected HtmlTableCell Td4;
		protected Label DelPromDate;
		protected HtmlTableRow panelReqComDate;
		protected HtmlTableCell Td5;
		protected Label lblComDate;
		protected HtmlTableCell Td6;
		protected Label RecDate;
		protected HtmlTableRow PanelPenaltyDate;
		protected HtmlTableCell Td7;
		protected Label Label1;
		protected HtmlTableCell Td8;
		protected Label PenaltyDate;
		protected HtmlTableRow PanelCompletedDate;
		protected HtmlTableCell Td9;
		protected Label Label5;
		protected HtmlTableCell Td10;
		protected Label CompleteDate;
		protected HtmlTableRow panelAccumulatedPenalty;
		protected HtmlTableCell Td11;
		protected Label Label6;
		protected HtmlTableCell Td12;
		protected Label lblAccummulatePenalty;
		protected Label Label4;
		protected TextBox txtHeadingComments;
		protected Label LabelAttachmenHeading;
		protected Repeater rptAttachments;
		/// <summary>
		/// The IDs are kept in hidden inputs so postback handlers such as ButtonAction_Click can
		/// read them again without the host page calling Initialize.
		/// </summary>
		protected HtmlInputHidden ProjectID;
		protected HtmlInputHidden hdHeadingID;
		protected HtmlInputHidden hdVendorID;
		protected HtmlInputHidden hdAttachment;
		protected HtmlInputHidden hdRemoveAttachmentList;
		protected HtmlInputHidden SelectedID;
		protected Button ButtonAction;
		protected HtmlInputHidden hdButtonAction;

		protected void Page_Load(object sender , EventArgs e)
		{
			this.RadGrid1.Skin = Skin(false , true);
		}
		public void Initialize(int iProjectID , int iHeadingID , int iVendorID)
		{
			this.ProjectID.Value = iProjectID.ToString();
			this.hdHeadingID.Value = iHeadingID.ToString();
			this.hdVendorID.Value = iVendorID.ToString();
			// The detail panel starts hidden on every initialize and only becomes visible through
			// a grid row click.
			this.PanelDetail.Visible = false;
			BindDeliveryTrackingHistory();
			// Expanded state defaults to collapsed the first time in a session and is written back
			// so later requests find a value.
			if (Session["ShowDeliveryTrackingHistory"] != null) {
				this.PanelMain.Visible = Convert.ToBoolean(Session["ShowDeliveryTrackingHistory"]);
			} else {
				Session["ShowDeliveryTrackingHistory"] = false;
				this.PanelMain.Visible = false;
			}
			// The icon and tooltip follow the session value, so they match PanelMain.Visible as
			// set just above.
			if (!(Convert.ToBoolean(Session["ShowDeliveryTrackingHistory"]))) {
				this.ImageButtonExpand.ImageUrl = this.Page.ResolveUrl(string.Format("~/App_Themes/{0}/img/icons/treeicons/Plus.gif" , this.Page.Theme));
				this.ImageButtonExpand.AlternateText = this.GetLocalResourceObject("LabelExpand").ToString();
			} else {
				this.ImageButtonExpand.ImageUrl = this.Page.ResolveUrl(string.Format("~/App_Themes/{0}/img/icons/treeicons/Minus.gif" , this.Page.Theme));
				this.ImageButtonExpand.AlternateText = this.GetLocalResourceObject("LabelCollapse").ToString();
			}
		}
		private void BindDeliveryTrackingHistory()
		{
			//Get the selected headings history
			var oSelectedHeading = new Heading(Convert.ToInt32(this.hdHeadingID.Value), "");
			var oHistory = new HeadingHistories(1);
            oHistory.LoadDeliveryTrackingHistory(oSelectedHeading.TrackID);
			this.RadGrid1.DataSource = oHistory;
			this.RadGrid1.DataBind();
		}
		
		
        /// <summary>
        /// Fills the detail panel for one history entry: it loads the history, takes the first
        /// heading with the same TrackID, then loads that heading's accepted response in this
        /// project. When there is no accepted response, all date and penalty rows are hidden, but
        /// attachments are still bound.
        /// </summary>
        private void DisplayAcceptedResponse(int iHeadingHistoryID)
		{
			this.PanelDetail.Visible = true;
			var oHeadingHistory = new HeadingHistory(iHeadingHistoryID, " ", this.UserID);

			Headings oHeadings = new Headings();
			oHeadings.LoadHeadingByTrackID(oHeadingHistory.TrackID);
			Heading oHeading = oHeadings[0];

			Responses colResponses = new Responses(this.UserID);
			var oResponse = colResponses.LoadAcceptedResponseByHeading(oHeading.ID, Convert.ToInt32(this.ProjectID.Value));

			User oUser = new User(this.UserID, "");
			if (oResponse != null) {
				// A date row is shown only when its show flag equals 1 and the response has a real
				// date, with DateTime.MinValue meaning none.
				if (((oHeadingHistory.ReqDateShow == 1))) {
					if (oResponse.PromDate != DateTime.MinValue) {
						this.panelPromDate.Visible = true;
						this.lblDelDate.Text = string.Format(GetLocalResourceObject("LabelDeliveryOn").ToString() , oResponse.PromDateString);
						this.DelPromDate.Text = oHeadingHistory.DelDateString;
						this.lblDelDate.Text = GetLocalResourceObject("LabelPromisedDeliveryDate").ToString() + " " + oResponse.PromDateString;
					} else {
						this.panelPromDate.Visible = false;
					}
				} else {
					this.panelPromDate.Visible = false;
				}
				if (((oHeadingHistory.ReqComDateShow == 1))) {
					if (oResponse.PromComDate != DateTime.MinValue) {
						this.panelReqComDate.Visible = true;
						this.lblComDate.Text = string.Format(GetLocalResourceObject("LabelCommissioning").ToString() , oResponse.PromDateString);
						this.RecDate.Text = oHeadingHistory.ComDateString;
						this.lblComDate.Text = GetLocalResourceObject("LabelPromisedCommissioning").ToString() + " " + oResponse.PromComDateString;
					} else {
						this.panelReqComDate.Visible = false;
					}
				}else {
					this.panelReqComDate.Visible = false;
				}
				// Penalty rows appear only for a positive day rate. The format gives two decimals
				// with thousands separators: 1234.5 gives "1,234.50", -3 gives "-3.00" and 0 gives
				// "0.00".
				if (oHeadingHistory.PenaltyDayRate > 0) {
					this.PanelPenaltyDate.Visible = true;
					this.PenaltyDate.Text = oHeadingHistory.PenaltyStartString;
					this.lblAccummulatePenalty.Text = oHeadingHistory.Symbol + " " + oHeadingHistory.AccummulatedPenalty.ToString("#,##0.00;-#,##0.00;0.00");
					this.panelAccumulatedPenalty.Visible = true;
				} else {
					this.PanelPenaltyDate.Visible = false;
					this.lblAccummulatePenalty.Text = this.GetLocalResourceObject("LabelNA").ToString();
					this.panelAccumulatedPenalty.Visible = false;
				}
				this.txtHeadingComments.Text = oHeadingHistory.Comments;
				this.CompleteDate.Text = oHeadingHistory.CompletedDateString;
			} else {
				this.panelPromDate.Visible = false;
				this.panelReqComDate.Visible = false;
				this.PanelPenaltyDate.Visible = false;
				this.panelAccumulatedPenalty.Visible = false;
			}
			// A history built with new is never null here, so attachments are bound whether or not
			// an accepted response was found.
			if (!(oHeadingHistory == null)) {
				this.rptAttachments.DataSource = oHeadingHistory.Attachments;
				this.rptAttachments.DataBind();
			}
		}
		
		/// <summary>
		/// Toggles on the panel's current visibility rather than the session, then records the new
		/// state in the session so Initialize restores it.
		/// </summary>
		protected void ImageButtonExpand_Click(object sender , System.Web.UI.ImageClickEventArgs e)
		{
			if (this.PanelMain.Visible == false) {
				this.ImageButtonExpand.ImageUrl = this.Page.ResolveUrl(string.Format("~/App_Themes/{0}/img/icons/treeicons/Minus.gif" , this.Page.Theme));
				this.ImageButtonExpand.AlternateText = this.GetLocalResourceObject("LabelCollapse").ToString();
				this.PanelMain.Visible = true;
				Session["ShowDeliveryTrackingHistory"] = true;
			} else {
				this.ImageButtonExpand.ImageUrl = this.Page.ResolveUrl(string.Format("~/App_Themes/{0}/img/icons/treeicons/Plus.gif" , this.Page.Theme));
				this.ImageButtonExpand.AlternateText = this.GetLocalResourceObject("LabelExpand").ToString();
				this.PanelMain.Visible = false;
				Session["ShowDeliveryTrackingHistory"] = false;
			}
		}
		
		protected void LinkButtonShowHide_Click(object sender , EventArgs e)
		{
			// Reuses the image button logic, which ignores its event arguments, so passing null is
			// harmless.
			ImageButtonExpand_Click(sender , null);
		}
		
		protected void ButtonAction_Click(object sender , EventArgs e)
		{
			// The hidden value is expected as "ACTION|parameters"; only the action part decides
			// what happens, and REFRESHAFTERSAVED rebuilds the control from the stored IDs.
			string action = this.hdButtonAction.Value;
			string[] actionList = action.Split('|');
			string sAction = actionList[0];
			string parameters = actionList[1];
			string[] parametersList = parameters.Split(',');
			switch (sAction) {
				case "REFRESHAFTERSAVED":
					this.Initialize(Convert.ToInt32(this.ProjectID.Value) , Convert.ToInt32(this.hdHeadingID.Value) , Convert.ToInt32(this.hdVendorID.Value));
					break;
			}
		}
		protected void RadGrid1_ItemCommand(object sender , Telerik.Web.UI.GridCommandEventArgs e)
		{
			// Header and footer items are skipped; only data rows carry the "ID" data key read
			// from DataKeyValues at the clicked item's index.
			if (e.CommandName == "RowClick" && e.Item is Telerik.Web.UI.GridDataItem) {
				e.Item.Selected = true;
				int iHeadingHistoryID = Convert.ToInt32(((System.Collections.Hashtable)(e.Item.OwnerTableView.DataKeyValues[e.Item.ItemIndex]))["ID"]);
				HeadingHistory oHistory = new HeadingHistory(iHeadingHistoryID, "", this.UserID);
				this.DisplayAcceptedResponse(oHistory.ID);
			}

		}
	}
}
