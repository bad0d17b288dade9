/*
 * Shows one job's details, attachments and equipment, and lets permitted users add, edit or delete
 * equipment, change the prices of an equipment's built-in items, or delete the whole job. Every
 * handler reads JobID again from the query string instead of keeping it in page state. The first
 * request fills the labels and grids; later postbacks rely on view state and call LoadEquipment to
 * rebind the equipment grid after each change. The hidden field hdAddNew carries the add-new mode
 * between postbacks, and every delete needs the user's password typed again.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Telerik.Web.UI;

using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using NormeLin.App_Data;

namespace NormeLin {
	public partial class ShowJobDetail : BasePage
	{
		/// <summary>
		/// Login and Level are set on every request, but labels, grids and permission flags are
		/// filled only on the first, non-postback load.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			RequireLogin();
			Level = 2;
			// Passes the confirm button's rendered client ID to JobConfirmActionClicking together
			// with the key event, so the script can act on that button when a key is pressed in
			// the password box.
			TBPassword.Attributes.Add("onkeypress", string.Format("JobConfirmActionClicking('{0}',event);", LBtnConfirm.ClientID));

			if(!this.Page.IsPostBack)
			{
				// All three flags come from the ManageCostDatabase function: deleting the job
				// needs CanDelete, while editing the job and adding equipment need CanEdit. They
				// are set only once because Enabled is kept in view state across postbacks.
				BtnDelete.Enabled = GroupManager.IsEnable(UserID, (int)BeldeRen.Function.ManageCostDatabase, (int)BeldeRen.Permisson.CanDelete);
				HLEditJob.Enabled = GroupManager.IsEnable(UserID, (int)BeldeRen.Function.ManageCostDatabase, (int)BeldeRen.Permisson.CanEdit);
				LBtnAddNewEquipment.Enabled = GroupManager.IsEnable(UserID, (int)BeldeRen.Function.ManageCostDatabase, (int)BeldeRen.Permisson.CanEdit);
                    RadGrid2.Skin = Skin(true, false);
				// Starts as "0" so that LBtnEquipmentSaveChanges_Click does nothing until
				// LBtnAddNewEquipment_Click sets it to "1".
				hdAddNew.Value = "0";

				// Without JobID the labels and grids stay empty; a non-numeric JobID makes
				// int.Parse throw.
				if(Request.QueryString["JobID"] != null)
				{
					Job aJob = new Job(int.Parse(Request.QueryString["JobID"].ToString()), UserID);
					// Label.Text is rendered as raw HTML, so text fields from the job are
					// HTML-encoded, while the cost, rate and date strings are assigned as they
					// are.
					LabelHeadingJob.Text = HttpUtility.HtmlEncode(aJob.Name);
					JobNumber.Text = HttpUtility.HtmlEncode(aJob.JobNumber);
					Site.Text = HttpUtility.HtmlEncode(aJob.Site);
					TotalCost.Text = aJob.TotalCostString;
					CompleteCost.Text = aJob.CompleteCostString;
					ExchangeRate.Text = aJob.ExchangeRate.ToString();

					// The attachments row is shown only when there is at least one attachment, and
					// the list is sorted ascending by Name before binding.
					if(aJob.Attachments.Count > 0)
					{
						RowAttachments.Visible = true;
						aJob.Attachments.SortOrder = SortOrder.Ascending;
						aJob.Attachments.SortField = "Name";
						aJob.Attachments.Sort();
						RadGrid2.DataSource = aJob.Attachments;
						RadGrid2.DataBind();
					}
					else
					{
						RowAttachments.Visible = false;
					}
					elreNoTender.Text = HttpUtility.HtmlEncode(aJob.elreNoTender);
					PurchaseDate.Text = aJob.JobDateString;
					UpdateDate.Text = aJob.UpdateDateString;
					LabelComments.Text = HttpUtility.HtmlEncode(aJob.Description);
					LabelParam.Text = "";

					// Loads the equipment grid only after the job fields are filled; LoadEquipment
					// reads JobID from the query string again.
					LoadEquipment(); 
					// The edit link gets a URL only when the user may edit, resolved from the
					// application root with Level 3 in the query string.
					if(HLEditJob.Enabled)
					{
						HLEditJob.NavigateUrl = string.Format("{0}EditJob.aspx?JobID={1}&Level={2}", 
							                                  Page.ResolveUrl("~/"), aJob.ID, 3);
					}


				}

			} //end of post back
		}

		protected void RadGrid2_SortCommand(object source, Telerik.Web.UI.GridSortCommandEventArgs e)
		{
		}

		protected void RadGrid2_ItemDataBound(object sender, Telerik.Web.UI.GridItemEventArgs e)
		{

			// Only data rows are handled, so header, footer and other item types skip the
			// attachment cast.
			if(e.Item.ItemType == GridItemType.Item || e.Item.ItemType == GridItemType.AlternatingItem || e.Item.ItemType == GridItemType.SelectedItem)
			{
				GridDataItem item = (GridDataItem)e.Item;
				
				if(item != null) 
				{
					BeldeRen.Attachment attach= (BeldeRen.Attachment)item.DataItem;
										
					HyperLink hl = item.FindControl("HyperLink1") as HyperLink;
          if (hl != null)
          {
              // Points each row's link at GetFile.aspx under ~/controls with the attachment ID,
              // and shows the encoded attachment name as the link text.
              hl.NavigateUrl = string.Format("{0}/GetFile.aspx?ATTACHMENTID={1}", ResolveUrl("~/controls"), attach.ID);
              hl.Text = HttpUtility.HtmlEncode(attach.Name);
          }
				}
			}
		}

		/// <summary>
		/// Rebinds the equipment grid from a fresh JobEquipmentList for the current job. It is
		/// called on first load and after every add, edit or delete, so the rows always reflect
		/// what is stored. Rebinding runs RowDataBound again, which resets every expand icon to
		/// Plus.
		/// </summary>
		protected void LoadEquipment()
		{
			if(Request.QueryString["JobID"] != null)
			{
				JobEquipmentList aList = new JobEquipmentList(true, int.Parse(Request.QueryString["JobID"]));
				GridViewEquipmentList.DataSource = aList;
				GridViewEquipmentList.DataBind();
			}
		}

		protected void GridViewEquipmentList_RowDataBound(object sender, GridViewRowEventArgs e)
		{
			if (e.Row.RowType == DataControlRowType.DataRow)
			{

				int aJobEquipmentId = Convert.ToInt32(DataBinder.Eval(e.Row.DataItem, "ID"));
				HiddenField aHF = (HiddenField)e.Row.FindControl("HFExpandCollapse");
				Panel aPanel = (Panel)e.Row.FindControl("PanelEquipmentItems");
				


				ImageButton aImage = (ImageButton)e.Row.FindControl("imgExpand");
				// Every rebound row starts with the Plus icon; imgExpand_Click switches it between
				// Plus and Minus.
				aImage.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Plus.gif", Page.Theme);

				ImageButton aIBDelete = (ImageButton)e.Row.FindControl("IBtnEquipmentDelete");
				// Deleting and editing a single piece of equipment both depend on CanEdit, not
				// CanDelete.
				aIBDelete.Enabled = GroupManager.IsEnable(UserID, (int)BeldeRen.Function.ManageCostDatabase, (int)BeldeRen.Permisson.CanEdit);

				ImageButton aIBEquipmentEdit = (ImageButton)e.Row.FindControl("IBtnEquipmentEdit");
				aIBEquipmentEdit.Enabled = GroupManager.IsEnable(UserID, (int)BeldeRen.Function.ManageCostDatabase, (int)BeldeRen.Permisson.CanEdit);

				TextBox aTBPassword = (TextBox)e.Row.FindControl("TBEquipmentPassword");
				LinkButton aLBConfirm = (LinkButton)e.Row.FindControl("LBtnEquipmentConfirm");
				// Each row's password box is wired to that same row's confirm button, so the key
				// event acts on the right row.
				aTBPassword.Attributes.Add("onkeypress", string.Format("JobConfirmActionClicking('{0}',event);", aLBConfirm.ClientID));
			}
		}

		protected void GridViewEquipmentItems_RowDataBound(object sender, GridViewRowEventArgs e)
		{
			if (e.Row.RowType == DataControlRowType.DataRow)
			{
				LinkButton aSaveChange = (LinkButton)e.Row.FindControl("LBtnEISaveChanges");
				// The Save link of each built-in item row depends on the same CanEdit permission.
				aSaveChange.Enabled = GroupManager.IsEnable(UserID, (int)BeldeRen.Function.ManageCostDatabase, (int)BeldeRen.Permisson.CanEdit);
			}

		}

		/// <summary>
		/// Opens the add panel: locations are loaded with a placeholder of value "0" at index 0,
		/// and the equipment list stays hidden until a real location is picked.
		/// </summary>
		protected void LBtnAddNewEquipment_Click(object sender, EventArgs e)
		{
			if(Request.QueryString["JobID"] != null)
			{
				LocationList aLocationList = new LocationList();
				aLocationList.Load();
				DDLLocationList.DataSource = aLocationList;
				DDLLocationList.DataBind();
				DDLLocationList.Items.Insert(0, new ListItem("--- " + GetStringFromResource("SelectEquipmentLocation") + " ---", "0"));

			
				DDLEquipmentList.Visible = false;
				PanelEditEquipment.Visible = true;
				PanelEquipments.Visible = false;
				// Switches LBtnEquipmentSaveChanges_Click into add mode.
				hdAddNew.Value = "1"; //add new == 1
			}
		}

		protected void LBtnEquipmentCancel_Click(object sender, EventArgs e)
		{
			PanelEditEquipment.Visible = false;
			PanelEquipments.Visible = true;
			hdAddNew.Value = "0"; //add new == 0

		}



		protected void DDLLocationList_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 0 is the placeholder, so only a real location loads equipment. The Location is
			// built from its ID and an empty name.
			if(DDLLocationList.SelectedIndex > 0)
			{
				CostEquipmentList aEquipmentList = new CostEquipmentList();
				aEquipmentList.Load(new Location(int.Parse(DDLLocationList.SelectedValue), ""));
				DDLEquipmentList.DataSource = aEquipmentList;
				DDLEquipmentList.DataBind();
				// The equipment list gets its own "0" placeholder at index 0, which the save
				// handler and DDLEquipmentList_SelectedIndexChanged treat as nothing selected.
				DDLEquipmentList.Items.Insert(0, new ListItem(" --- " + GetStringFromResource("SelectEquipment") + " ---", "0"));
				DDLEquipmentList.Visible = true;
				LabelParam.Text = "";
				
			}
			else
			{
				DDLEquipmentList.Visible = false;
			}
		}

		protected void LBtnEquipmentSaveChanges_Click(object sender, EventArgs e)
		{
			// Converts the hidden value to an integer and then to a boolean, so any non-zero value
			// means add mode. For example "1" gives 1 and then true, while "0" gives false and the
			// click does nothing.
			if(Convert.ToBoolean(Convert.ToInt32(hdAddNew.Value)))
			{
				if(DDLEquipmentList.SelectedIndex > 0)
				{
					//if add new
					JobEquipmentList aJEList = new JobEquipmentList(true, int.Parse(Request.QueryString["JobID"].ToString()));
					//Verify all equipment of the job belongs to the selected location
					if(aJEList.Count > 0)
					{
						// Every equipment already on the job must come from the selected location.
						// If the job holds equipment from location 4 and the user picks location
						// 7, an alert is shown and nothing is added. A job with no equipment
						// accepts any location.
						foreach(JobEquipment aJE in aJEList)
						{
							if(CostEquipment.GetLocationID(aJE.EquipmentID) != Convert.ToInt32(DDLLocationList.SelectedValue))
							{						
								Page.ClientScript.RegisterStartupScript(this.GetType(), "DuplicateEquipment", string.Format("alert('{0}');", GetLocalResourceObject("InvalidLocation")), true);
								return;
							}
							
						}
					}
					
					// If either numeric box is empty the method returns quietly, leaving the panel
					// open and hdAddNew still at "1".
					if(!RNTBParameterValue.Value.HasValue || !RNTBQty.Value.HasValue)
						return;

					JobEquipment anAddedItem = aJEList.Add(int.Parse(Request.QueryString["JobID"].ToString()), int.Parse(DDLEquipmentList.SelectedValue));
					// Add mode is cleared right after Add is called, whether or not Add returns an
					// item.
					hdAddNew.Value = "0";
					if(anAddedItem != null)
					{
						// The catalogue equipment is loaded only to copy its ParameterID onto the
						// new job equipment.
						CostEquipment aEquipment = new CostEquipment(int.Parse(DDLEquipmentList.SelectedValue), UserID);

						anAddedItem.ParameterID = aEquipment.ParameterID;
						anAddedItem.ParameterValue = (decimal)RNTBParameterValue.Value;
						anAddedItem.QTY = (decimal)RNTBQty.Value;
						anAddedItem.Name = DDLEquipmentList.SelectedItem.Text;
						anAddedItem.Description = TextBoxDescription.Text;
						anAddedItem.IncludeAsComplete = CheckBoxIncludeAsComplete.Checked;
					

						//update build in items
						EquipmentItemList aEquipmentItemList = new EquipmentItemList(anAddedItem.ID);
						// Creates the built-in items for the new job equipment from the catalogue
						// equipment ID and the new job-equipment ID. LoadEquipment then shows the
						// new row.
						aEquipmentItemList.Add(anAddedItem.EquipmentID, anAddedItem.ID);
						LoadEquipment();						
					}

					PanelEditEquipment.Visible = false;
					PanelEquipments.Visible = true;
				}
				else
				{
					// Reached when no equipment has been picked from the list, whether or not a
					// location was picked.
					this.Page.ClientScript.RegisterStartupScript(this.GetType(),"NonSelectedEquipment", string.Format("alert('{0}');", GetLocalResourceObject("InvalidLocationCombination")), true);						
				}
			}//to add new Equipment
			
		}

		protected void imgExpand_Click(object sender, ImageClickEventArgs e)
		{

			ImageButton aImageButton = (ImageButton)sender;
			// The button sits in a cell inside the GridViewRow, so two Parent steps reach the row.
			GridViewRow aRow = (GridViewRow)aImageButton.Parent.Parent;
			HiddenField aHiddenField = (HiddenField)aRow.FindControl("HFJobEquipmentID");
			Panel aPanel = (Panel)aRow.FindControl("PanelEquipmentItems");
			// The built-in items are loaded only when the panel is expanded, using the
			// job-equipment ID held in the row. Collapsing the panel only hides it.
			if(aPanel.Visible == false)
			{
				aImageButton.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Minus.gif", Page.Theme);
				
				aPanel.Visible = true;
				GridView gv = (GridView)aPanel.FindControl("GridViewEquipmentItems");
				EquipmentItemList aList = new EquipmentItemList(true, int.Parse(aHiddenField.Value));
				gv.DataSource = aList;
				gv.DataBind();

			}
			else
			{
				aPanel.Visible = false;
				aImageButton.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/Plus.gif", Page.Theme);
			}
		}

		/// <summary>
		/// Saves one built-in item and then refreshes the related price labels in place, without
		/// rebinding the outer grid, so the expanded panel stays open.
		/// </summary>
		protected void LBtnEISaveChanges_Click(object sender, EventArgs e)
		{
			LinkButton aLinkButton = (LinkButton)sender;
			GridViewRow aRow = (GridViewRow)aLinkButton.Parent.Parent;
			RadNumericTextBox aQty = (RadNumericTextBox)aRow.FindControl("RNTBQty");
			RadNumericTextBox aUnitPrice = (RadNumericTextBox)aRow.FindControl("RNTBUnitPrice");
			Label aLabelExtendedPrice = (Label)aRow.FindControl("LabelExtendedPrice");
			TextBox aTextBoxDesription = (TextBox)aRow.FindControl("TextBoxDescription");
			HiddenField aEquipmentItemID = (HiddenField)aRow.FindControl("HFEquipmentItemID");

			EquipmentItem anEquipmentItem = new EquipmentItem(int.Parse(aEquipmentItemID.Value), UserID);

			// Both quantity and unit price must be filled; otherwise the method returns before any
			// history is written.
			if(!aQty.Value.HasValue || !aUnitPrice.Value.HasValue)
				return;

			// The history copy is taken before the new values are assigned, so it keeps the values
			// from before the change.
			anEquipmentItem.CopyToHistory();

			anEquipmentItem.QTY = (decimal)aQty.Value;
			anEquipmentItem.UnitPrice = (decimal)aUnitPrice.Value;
			anEquipmentItem.Description = aTextBoxDesription.Text;
			aLabelExtendedPrice.Text = anEquipmentItem.ExtendedPriceString;

			// Walks four parents up from the item row, out of the nested grid, to a control in the
			// outer equipment row; FindControl from there reaches the equipment price labels of
			// that row.
			Control aGridViewEquipmentItems = aRow.Parent.Parent.Parent.Parent;

			//Find current JobEquipment detail
			JobEquipment aJE = new JobEquipment(anEquipmentItem.JobEquipmentID, UserID);
			
			//Find the Labels which detail Equipment's Cost from parent row
			Label aLabelEquipmentUnitPrice = (Label)aGridViewEquipmentItems.FindControl("LabelEquipmentUnitPrice");
			Label aLabelEquipmentTotalPrice = (Label)aGridViewEquipmentItems.FindControl("LabelEquipmentTotalPrice");

			//Update values
			aLabelEquipmentUnitPrice.Text = aJE.UnitPriceString;
			aLabelEquipmentTotalPrice.Text = aJE.TotalPriceString;

			//calculate cost
			Job aJob = new Job(int.Parse(Request.QueryString["JobID"].ToString()), UserID);
			// The job is loaded again so the total cost label shows the new figure.
			TotalCost.Text = aJob.TotalCostString;
		}

		/// <summary>
		/// Only shows the password panel; LBtnConfirm_Click does the actual delete.
		/// </summary>
		protected void BtnDelete_Click(object sender, EventArgs e)
		{
			PanelConfirmDelete.Visible = true;
		}

		protected void LBtnConfirm_Click(object sender, EventArgs e)
		{
			// Hashes the user ID joined to the typed password with SHA1. User 12 typing "abc"
			// hashes "12abc", and the result must equal the stored User.Password exactly for
			// CompareTo to return 0.
			string aEncodedTextPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile((UserID.ToString() + TBPassword.Text),"SHA1");
			User aCommitUser = new User(UserID, "");

			//Found who commited this operation
			if(aCommitUser.Password.CompareTo(aEncodedTextPassword) == 0)
			{
				//Enter job
				Job aJob = new Job(int.Parse(Request.QueryString["JobID"].ToString()), UserID);
				aJob.Delete();

				// The job is deleted before the redirect to the job list, since the redirect ends
				// the response.
				Response.Redirect("JobList.aspx");
			}
			else
			{
				// A wrong password shows an alert and leaves the confirm panel open.
				RegisterJavaScript(string.Format("alert('{0}'); ",GetLocalResourceObject("IncorrectPassword")));
			}
		}

		protected void LBtnPasswordCancel_Click(object sender, EventArgs e)
		{
			PanelConfirmDelete.Visible = false;
		}

		/// <summary>
		/// Hides the row's delete panel and opens its edit panel, copying the stored values into
		/// the controls. Decimals are cast to double for the numeric boxes; the name box is not
		/// filled here.
		/// </summary>
		protected void IBtnEquipmentEdit_Click(object sender, ImageClickEventArgs e)
		{
			ImageButton aImageButton = (ImageButton)sender;
			GridViewRow aRow = (GridViewRow)aImageButton.Parent.Parent;
			HiddenField aHiddenField = (HiddenField)aRow.FindControl("HFJobEquipmentID");
			Panel aPanel = (Panel)aRow.FindControl("PanelEquipmentConfirm");
			Panel aEditProperty = (Panel)aRow.FindControl("PanelEditEquipmentProperties");
			aPanel.Visible = false;
			aEditProperty.Visible = true;

			RadNumericTextBox anEParam = (RadNumericTextBox)aEditProperty.FindControl("RNTBEditEquipmentPV");
			RadNumericTextBox anEQty = (RadNumericTextBox)aEditProperty.FindControl("RNTBEditEquipmentQty");

			JobEquipment anEquipment = new JobEquipment(int.Parse(aHiddenField.Value), UserID);
			//get each properties from job equipment
			anEParam.Value = (double)anEquipment.ParameterValue;
			Label anEParamName = (Label)aEditProperty.FindControl("LabelParameter");
			CheckBox aCheckBoxIncludeAsComplete = (CheckBox)aEditProperty.FindControl("CheckBoxIncludeAsComplete");
			TextBox aTextBoxDescription = (TextBox)aEditProperty.FindControl("TextBoxDescription");
			aTextBoxDescription.Text = anEquipment.Description;
			anEParamName.Text = anEquipment.ParameterName;
			anEQty.Value = (double)anEquipment.QTY;
			aCheckBoxIncludeAsComplete.Checked = anEquipment.IncludeAsComplete;
		}

		/// <summary>
		/// Shows the row's password panel; LBtnEquipmentConfirm_Click deletes only after the
		/// password check passes.
		/// </summary>
		protected void IBtnEquipmentDelete_Click(object sender, ImageClickEventArgs e)
		{
			ImageButton aImageButton = (ImageButton)sender;
			GridViewRow aRow = (GridViewRow)aImageButton.Parent.Parent;
			HiddenField aHiddenField = (HiddenField)aRow.FindControl("HFJobEquipmentID");
			Panel aPanel = (Panel)aRow.FindControl("PanelEquipmentConfirm");
			Panel aEditProperty = (Panel)aRow.FindControl("PanelEditEquipmentProperties");
			aPanel.Visible = true;
			aEditProperty.Visible = false;
		}

		protected void LBtnEquipmentConfirm_Click(object sender, EventArgs e)
		{
			LinkButton aLink = (LinkButton)sender;
			GridViewRow aRow = (GridViewRow)aLink.Parent.Parent;
			HiddenField aHiddenField = (HiddenField)aRow.FindControl("HFJobEquipmentID");
			Panel aPanel = (Panel)aRow.FindControl("PanelEquipmentConfirm");
			TextBox aPassword = (TextBox)aPanel.FindControl("TBEquipmentPassword");
			// Uses the same hash-and-compare check as the whole-job delete, but with the password
			// box of this row.
			string aEncodedTextPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile((UserID.ToString() + aPassword.Text),"SHA1");
			User aCommitUser = new User(UserID, "");

			//Found who commited this operation
			if(aCommitUser.Password.CompareTo(aEncodedTextPassword) == 0)
			{
				aPanel.Visible = false;
				//Delete job equipment
				
				JobEquipment anEquipment = new JobEquipment(int.Parse(aHiddenField.Value), UserID);
				// After the delete the grid is rebound so that the removed row disappears.
				anEquipment.Delete();
				LoadEquipment();
			}
			else
			{
				RegisterJavaScript(string.Format("alert('{0}'); ",GetLocalResourceObject("IncorrectPassword")));
			}
		}

		protected void LBtnEquipmentPasswordCancel_Click(object sender, EventArgs e)
		{
			LinkButton aLink = (LinkButton)sender;
			GridViewRow aRow = (GridViewRow)aLink.Parent.Parent;
			HiddenField aHiddenField = (HiddenField)aRow.FindControl("HFJobEquipmentID");
			Panel aPanel = (Panel)aRow.FindControl("PanelEquipmentConfirm");
			aPanel.Visible = false;
		}

		/// <summary>
		/// Saves the edit panel of one equipment row. The numeric values are cast straight from the
		/// nullable Value, so an empty box throws instead of returning as it does on the add path.
		/// </summary>
		protected void LBtnEquipSaveChanges_Click(object sender, EventArgs e)
		{
			LinkButton aLink = (LinkButton)sender;
			GridViewRow aRow = (GridViewRow)aLink.Parent.Parent;
			HiddenField aHiddenField = (HiddenField)aRow.FindControl("HFJobEquipmentID");

			Panel aEditProperty = (Panel)aRow.FindControl("PanelEditEquipmentProperties");
			RadTextBox anEName = (RadTextBox)aEditProperty.FindControl("RTBEditEquipmentName");
			

			RadNumericTextBox anEParam = (RadNumericTextBox)aEditProperty.FindControl("RNTBEditEquipmentPV");
			RadNumericTextBox anEQty = (RadNumericTextBox)aEditProperty.FindControl("RNTBEditEquipmentQty");
			TextBox aTextBoxDescription = (TextBox)aEditProperty.FindControl("TextBoxDescription");
			CheckBox aCheckBoxIncludeAsComplete = (CheckBox)aEditProperty.FindControl("CheckBoxIncludeAsComplete");

			JobEquipment anEquipment = new JobEquipment(int.Parse(aHiddenField.Value), UserID);

			// The history copy is taken before any property is overwritten.
			anEquipment.CopyToHistory();

			anEquipment.Name = anEName.Text;
			anEquipment.ParameterValue = (decimal)anEParam.Value;
			anEquipment.QTY = (decimal)anEQty.Value;
			anEquipment.Description = aTextBoxDescription.Text;
			anEquipment.IncludeAsComplete = aCheckBoxIncludeAsComplete.Checked;
			anEquipment.UpdateBy = UserID;
			anEquipment.UpdateTime = Globals.TimeZoneOffSet;

			aEditProperty.Visible = false;
			
			// The rebind happens after the properties are assigned, so the grid shows the new
			// values; the job is then loaded again to refresh the total cost.
			LoadEquipment();

			Job aJob = new Job(int.Parse(Request.QueryString["JobID"].ToString()), UserID);
			TotalCost.Text = aJob.TotalCostString;
		}

		protected void LBtnEquipCancel_Click(object sender, EventArgs e)
		{
			LinkButton aLink = (LinkButton)sender;
			GridViewRow aRow = (GridViewRow)aLink.Parent.Parent;
			HiddenField aHiddenField = (HiddenField)aRow.FindControl("HFJobEquipmentID");
			Panel aEditProperty = (Panel)aRow.FindControl("PanelEditEquipmentProperties");
			aEditProperty.Visible = false;
		}

		protected void DDLEquipmentList_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 0 is the placeholder, so it clears the parameter label instead of looking up a
			// parameter string.
			if(DDLEquipmentList.SelectedIndex != 0)
				LabelParam.Text = CostEquipment.GetParameterString(Convert.ToInt32(DDLEquipmentList.SelectedValue));
			else
				LabelParam.Text = "";
		}
	}
}
