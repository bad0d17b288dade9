using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using BeldeRen.Utils;

#if ORIGINAL_DUPLICATE
public delegate void OnChangeEventHandler(object sender, ChangeEventArgs e);
#endif

namespace SharedControls
{
    /// <summary>
    /// This control lets the user edit the delivery tracking data of a heading.
    /// </summary>
    public partial class DeliveryTracking : BaseUserControl
    {
        #region EventHandler
        public event OnChangeEventHandler DeliveryTrackingSaved; //Declare an Event
        protected virtual void OnDeliveryTrackingSaved(ChangeEventArgs e)
        {
            if (DeliveryTrackingSaved != null)
            {
                DeliveryTrackingSaved(this, e);
            }
        }
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            // Initializes HelpControl 
            HelpControl1.Initialize(false, "DeliveryTracking");

            hlSubmit.Attributes.Add("onClick", String.Format("javascript:return {0}.SubmitAttachment();", this.ClientID));
            CalPromDate.Skin = Skin();
            CalPromDate.Calendar.Skin = Skin();
            calReqComDate.Skin = Skin();
            calReqComDate.Calendar.Skin = Skin();

            CalPenaltyDate.Skin = Skin();
            CalPenaltyDate.Calendar.Skin = Skin();

            CalCompletedDate.Skin = Skin();
        }
        /// <summary>
        /// Initializes the special controls in this form.
        /// </summary>
        public void Initialize(int iProjectID, int iHeadingID, int iVendorID, bool bPopup)
        {
            Initialize(iProjectID, iHeadingID, iVendorID);
            if (bPopup)
            {
                ckSaveClose.Visible = true;
                ckSaveClose.Checked = Convert.ToBoolean(Session["SaveClose"]);

            }
            else
            {
                ckSaveClose.Visible = false;
            }
        }

        public void Initialize(int iProjectID, int iHeadingID, int iVendorID)
        {
            ProjectID.Value = iProjectID.ToString();
            hdHeadingID.Value = iHeadingID.ToString();
            hdVendorID.Value = iVendorID.ToString();
            ckSaveClose.Visible = false;

            FileUploader1.Initialize(iHeadingID, GetLocalResourceObject("LabelUploadAttachment").ToString(), this.ClientID, AttachmentType.DeliveryTracking);

            DisplayAcceptedResponse();
            Heading h = new Heading(iHeadingID, UserID);
            lblLastUpdate.Text = String.Format(GetStringFromResource("LastUpdate"), h.UpdateUserName, h.UpdatedDate);
            Label2.Text = GetLocalResourceObject("Label2Resource1.Text").ToString();
            Label3.Text = GetLocalResourceObject("Label3Resource1.Text").ToString();
            calReqComDate.DateInput.EmptyMessage = GetLocalResourceObject("calReqComDate.DateInput.EmptyMessageResource1.Text").ToString();
            Label1.Text = GetLocalResourceObject("Label1Resource1.Text").ToString();
            CalPenaltyDate.DateInput.EmptyMessage = GetLocalResourceObject("CalPenaltyDate.DateInput.EmptyMessageResource1.Text").ToString();
            Label6.Text = GetLocalResourceObject("Label6Resource1.Text").ToString();
        }

        protected void rptAttachments_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem ||
                e.Item.ItemType == ListItemType.SelectedItem)
            {
                HtmlGenericControl div = (HtmlGenericControl)e.Item.FindControl("AttachmentDiv");
                HyperLink hl = (HyperLink)e.Item.FindControl("hlRemoveLink");
                string js = @"javascript:if(confirm('{3}')) AddAttachmentToRemove('{0}','{1}','{2}', '{4}'); return false;";

                string s = String.Format(js, ((Attachment)e.Item.DataItem).ID, hdRemoveAttachmentList.ClientID, div.ClientID, GetLocalResourceObject("Label.RemoveAttachment").ToString(), GetLocalResourceObject("Label.ToBeDeleted").ToString());
  
                hl.Attributes.Add("onClick", s);
            }
        }

        private void DeleteHeadingHistory(int iHeadingHistoryID)
        {
            HeadingHistories h = new HeadingHistories(UserID);
            h.Remove(iHeadingHistoryID);
        }

        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            btnPostSubmission_Click(sender, e);
        }

        protected void btnPostSubmission_Click(object sender, EventArgs e)
        {
            Heading h = new Heading(Convert.ToInt32(hdHeadingID.Value), " ");
            if (CalPromDate.SelectedDate != null)
            {
                h.DelDate = (DateTime)CalPromDate.SelectedDate;
            }
            else
            {
                h.DelDate = DateTime.MinValue;
            }

            if (calReqComDate.SelectedDate != null)
            {
                h.ComDate = (DateTime)calReqComDate.SelectedDate;
            }
            else
            {
                h.ComDate = DateTime.MinValue;
            }


            if (h.PenaltyDayRate > 0)
            {
                try
                {
                    if (CalPenaltyDate.SelectedDate != null)
                    {
                        h.PenaltyStart = (DateTime)CalPenaltyDate.SelectedDate;
                    }
                    else
                    {
                        h.PenaltyStart = DateTime.MinValue;
                    }
                }
                catch (Exception em)
                {
                    Debug.Trace(em.Message);
                }
            }
          
            
            try
            {
                if (CalCompletedDate.SelectedDate != null)
                {
                    h.CompletedDate = (DateTime)CalCompletedDate.SelectedDate;
                }
                else
                {
                    h.CompletedDate = DateTime.MinValue;
                }
            }
            catch (Exception em)
            {
                Debug.Trace(em.Message);
            }

            h.Comments = txtHeadingComments.Text;

            if (hdRemoveAttachmentList.Value != "")
            {
                string[] attachmentsToRemove = hdRemoveAttachmentList.Value.Split(',');

                foreach (string s in attachmentsToRemove)
                {
                    h.Attachments.Remove(Convert.ToInt32(s));
                }
                hdRemoveAttachmentList.Value = "";
            }

            h.UpDateTime = Globals.TimeZoneOffSet;
            h.UpdateUserID = UserID;
            DisplayAcceptedResponse();
            OnDeliveryTrackingSaved(new ChangeEventArgs());
        }



        protected void ckSaveClose_CheckedChanged(Object sender, EventArgs e)
        {
            Session["SaveClose"] = ckSaveClose.Checked;
        }

        private void DisplayAcceptedResponse()
        {
            Heading h = new Heading(Convert.ToInt32(hdHeadingID.Value), " ");
            Responses re = new Responses(UserID);
            Response r = re.LoadAcceptedResponseByHeading(h.ID, Convert.ToInt32(ProjectID.Value));
            User u = new User(UserID, "");
            if (u.isVendor)
            {
                CalCompletedDate.Enabled = false;
                CalPromDate.Enabled = false;
                calReqComDate.Enabled = false;
                CalPenaltyDate.Enabled = false;
                CalCompletedDate.Enabled = false;
            }
            if (r != null)
            {
                if ((h.ReqDateShow) && (r.PromDate != DateTime.MinValue))
                {
                    panelPromDate.Visible = true;
                    lblDelDate.Text =
                        String.Format(GetLocalResourceObject("lblDelDateResource1.Text").ToString(), r.PromDateString);
                    if (h.DelDate.CompareTo(DateTime.MinValue) != 0)
                    {
                        CalPromDate.SelectedDate = h.DelDate;
                    }
                    else
                    {
                        CalPromDate.FocusedDate = Globals.TimeZoneOffSet;
                        CalPromDate.SelectedDate = null;
                    }
                    lblDelDate.Text = GetLocalResourceObject("LabelPromisedDeliveryDate").ToString() + " " + r.PromDateString;

                }
                else
                {
                    panelPromDate.Visible = false;
                }
                if ((h.ReqComDateShow) && (r.PromComDate != DateTime.MinValue))
                {
                    panelReqComDate.Visible = true;
                    lblComDate.Text = 
                        String.Format(GetLocalResourceObject("lblComDateResource1.Text").ToString(), r.PromDateString);
                    if (h.ComDate.CompareTo(DateTime.MinValue) != 0)
                    {
                        calReqComDate.SelectedDate = h.ComDate;
                    }
                    else
                    {
                        calReqComDate.FocusedDate = Globals.TimeZoneOffSet;
                        calReqComDate.SelectedDate = null;
                    }
                    lblComDate.Text = GetLocalResourceObject("LabelPromisedCommissioningDate").ToString() + 
                        " " + r.PromComDateString;

                }
                else
                {
                    panelReqComDate.Visible = false;
                }
                if (h.PenaltyDayRate > 0)
                {
                    PanelPenaltyDate.Visible = true;
                    if (h.PenaltyStart.CompareTo(DateTime.MinValue) != 0)
                    {
                        CalPenaltyDate.SelectedDate = h.PenaltyStart;
                    }
                    else
                    {
                        CalPenaltyDate.FocusedDate = Globals.TimeZoneOffSet;
                        CalPenaltyDate.SelectedDate = null;
                    }
                    lblAccummulatePenalty.Text = h.Symbol + " " + h.AccummulatedPenalty.ToString("#,##0.00;-#,##0.00;0.00");
                    panelAccumulatedPenalty.Visible = true;
                }
                else
                {
                    PanelPenaltyDate.Visible = false;
                    lblAccummulatePenalty.Text = GetLocalResourceObject("LabelUnknown").ToString();
                    panelAccumulatedPenalty.Visible = false;
                }
                txtHeadingComments.Text = h.Comments;
                if (h.CompletedDate.CompareTo(DateTime.MinValue) != 0)
                {
                    CalCompletedDate.SelectedDate = h.CompletedDate;
                }
                else
                {
                    CalCompletedDate.FocusedDate = Globals.TimeZoneOffSet;
                    CalCompletedDate.SelectedDate = null;
                }

                if (h.PenaltyDayRate > 0)
                {
                    Label5.Text = GetLocalResourceObject("Label5Resource1Penalty.Text").ToString();
                }
                else
                {
                    Label5.Text = GetLocalResourceObject("Label5Resource1.Text").ToString();
                }

            }
            else
            {
                panelPromDate.Visible = false;
                panelReqComDate.Visible = false;
                PanelPenaltyDate.Visible = false;
                panelAccumulatedPenalty.Visible = false;
            }
            

            if (h!= null)
            {
                rptAttachments.DataSource = h.Attachments;
                rptAttachments.DataBind();
            }
            
        }
    }
}
