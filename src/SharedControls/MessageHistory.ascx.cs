/*
 * Shows a paged RadGrid of correspondence for one project, heading and inspection, and lets users
 * mark messages as done. Initialize writes the IDs into hidden fields and ViewState. BindData
 * rebuilds the list from those stored values on every bind, so initialization, paging and actions
 * all go through it. Row binding decides for each row whether its done checkbox is hidden,
 * disabled or clickable. ButtonAction_Click reads a correspondence ID from hdButtonAction, marks
 * that message done, raises CorrespondenceRead and rebinds the grid.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BeldeRen;
using Telerik.Web.UI;

namespace SharedControls
{
    public partial class MessageHistory : BaseUserControl
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
            RadGrid1.Skin = Skin(true, false);
        }
        public event OnChangeEventHandler CorrespondenceRead;

        /// <summary>
        /// The null check lets the control raise the event safely when no handler is attached.
        /// </summary>
        protected virtual void OnCorrespondenceRead(ChangeEventArgs e)
        {
            if (CorrespondenceRead != null)
                CorrespondenceRead(this, e);
        }

        /// <summary>
        /// A project ID of 0 stores all values but skips binding, so the grid stays empty until a
        /// later bind.
        /// </summary>
        public void Initialize(int iProjectID, int iHeadingID, int iUserID, int iUnitID, WorkingMode workingMode, bool ReadOnly, int iInspectionID)
        {
            // initialize the help message
            HelpControl1.Initialize(false, "MessageHistory");

            // Going back to the first page makes a re-initialized control start on page one.
            RadGrid1.CurrentPageIndex = 0;

            this.hdReadOnly.Value = ReadOnly.ToString();
            this.hdInspectionID.Value = iInspectionID.ToString();
            this.hdHeadingID.Value = iHeadingID.ToString();

            this.hdProjectID.Value = iProjectID.ToString();
            this.hdUserID.Value = iUserID.ToString();
            this.hdUnitID.Value = iUnitID.ToString();
            // BindData reads the user and unit from ViewState, while row binding reads the user
            // from hdUserID, so the two copies must agree.
            ViewState["UserID"] = iUserID;
            ViewState["UnitID"] = iUnitID;
            this.hdWorkingMode.Value= ((int) workingMode).ToString();

            if (iProjectID != 0)
            {
                BindData();
            }
        }


        protected void rptAttachment_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            User user = new User(Convert.ToInt32(this.hdUserID.Value));

            // Only data rows carry an Attachment. Header, footer and separator items are skipped.
            if (e.Item.ItemType == ListItemType.Item ||
                e.Item.ItemType == ListItemType.AlternatingItem ||
                e.Item.ItemType == ListItemType.SelectedItem)
            {
                Attachment attachment = (Attachment)e.Item.DataItem;

                HyperLink lbl = (HyperLink)e.Item.FindControl("lblAttachment");

                lbl.Text = attachment.Name;
                // The attachment's Url is relative to the controls folder. With the app at /App
                // and Url "files/a.pdf", the link becomes "/App/controls/files/a.pdf".
                lbl.NavigateUrl = string.Format("{0}/{1}", Page.ResolveUrl("~/controls"), attachment.Url);
            }
        }
        protected void ImageButtonExpand_Click(object sender, ImageClickEventArgs e)
        {
        }
        protected void LinkButtonShowHide_Click(object sender, EventArgs e)
        {
            ImageButtonExpand_Click(sender, null);
        }

        protected void ButtonAction_Click(object sender, EventArgs e)
        {            
            // A value of 0 means no row was chosen. The grid is still rebound.
            int iCorrespondenceID = Convert.ToInt32(hdButtonAction.Value);

            if (iCorrespondenceID != 0)
            {
                Correspondence correspondence = new Correspondence(iCorrespondenceID);
                correspondence.Done = 1;
                correspondence.ActionUserID = UserID;
                correspondence.ActionTime = BeldeRen.Utils.Globals.TimeZoneOffSet;
                OnCorrespondenceRead(new ChangeEventArgs());
            }

            // Rebinding runs whether or not an action was taken, so the grid shows the current
            // data.
            BindData();

            if (RadGrid1.Visible == false)
            {
                ImageButtonExpand_Click(null, null);
            }
        }
        /// <summary>
        /// Returns a CSS class name. The Internal unit type gives "elreNo_InternalUserMsg", and any
        /// other value, 0 included, gives the external style.
        /// </summary>
        public string SetMsgStyle(int iUnitType)
        {
            string strStyle = string.Empty;

            if (iUnitType == (int)BusinessUnitType.Internal)
            {
                strStyle = "elreNo_InternalUserMsg";
            }
            else
            {
                strStyle = "elreNo_ExternalUserMsg";
            }

            return strStyle;
        }
        protected void RadGrid1_ItemDataBound(object sender, GridItemEventArgs e)
        {
            User user = new User(Convert.ToInt32(this.hdUserID.Value));

            if (e.Item.ItemType == GridItemType.AlternatingItem ||
                e.Item.ItemType == GridItemType.Item ||
                e.Item.ItemType == GridItemType.SelectedItem)
            {
                Correspondence correspondence = (Correspondence)e.Item.DataItem;
                CheckBox ck = (CheckBox)e.Item.FindControl("ckDone");

                // In read-only mode the checkbox is hidden. Otherwise it is disabled when the
                // current user made the last update. Vendors may tick only messages sent to their
                // own unit, and other users only messages sent to internal units.
                if (Convert.ToBoolean(this.hdReadOnly.Value))
                {
                    ck.Visible = false;
                }
                else
                {
                    if (((Correspondence)e.Item.DataItem).UpdateUserID == user.ID)
                    {
                        ck.Enabled = false;
                    }
                    else
                    {
                        if (user.isVendor)
                        {
                            if (((Correspondence)e.Item.DataItem).ToUnitID == user.BusinessUnit.ID)
                            {
                                ck.Enabled = true;
                            }
                            else
                            {
                                ck.Enabled = false;
                            }
                        }
                        else
                        {
                            // This loads a BusinessUnit for every row bound by a non-vendor user.
                            BusinessUnit bu = new BusinessUnit(((Correspondence)e.Item.DataItem).ToUnitID);

                            if (bu.UnitTypeID == (int)BusinessUnitType.Internal)
                            {
                                ck.Enabled = true;
                            }
                            else
                            {
                                ck.Enabled = false;
                            }
                        }
                    }

                    //checked
                    if (ck.Checked)
                    {
                        // A ticked box is always disabled, whatever the rules above decided.
                        ck.Enabled = false; // cannot check it anymore
                        if (correspondence.ActionUserID != 0)
                        {
                            // The resource string takes the acting user's name as {0} and the
                            // action time as {1}.
                            ck.Text = string.Format(GetLocalResourceObject("LabelActionTaken").ToString(),
                                correspondence.ActionUserName, correspondence.ActionTimeString);
                        }
                    }
                    else
                    {
                        // Unticked boxes call the client script with the correspondence ID.
                        ck.Attributes.Add("onClick", string.Format("MessageHistory.OnCorrespondenceActionChecked('{0}')",
                            ((Correspondence)e.Item.DataItem).ID));
                    }
                }


                // The nested repeater is bound only when there are attachments, sorted by name in
                // ascending order.
                if (correspondence.Attachments.Count > 0)
                {
                    Repeater rptAttachment = (Repeater)e.Item.FindControl("rptAttachment");

                    correspondence.Attachments.SortOrder = SortOrder.Ascending;
                    correspondence.Attachments.SortField = "Name";
                    correspondence.Attachments.Sort();

                    rptAttachment.DataSource = correspondence.Attachments;
                    rptAttachment.DataBind();
                }
            }
        }

        protected void RadGrid1_PageIndexChanged(object source, GridPageChangedEventArgs e)
        {
            // RadGrid has already moved to the new page index, and rebinding supplies that page's
            // data.
            BindData();
        }

        private void BindData()
        {
            // User and unit come from ViewState, while heading, inspection and project come from
            // the hidden fields.
            Correspondences correspondences = new Correspondences(Convert.ToInt32(ViewState["UserID"]),
                                                                  Convert.ToInt32(ViewState["UnitID"]),
                                                                  Convert.ToInt32(this.hdHeadingID.Value),
                                                                  Convert.ToInt32(this.hdInspectionID.Value),
                                                                  Convert.ToInt32(this.hdProjectID.Value), true);

            RadGrid1.DataSource = correspondences;
            RadGrid1.DataBind();
        }

    }
}
