/*
 * Edits one paragraph detail's name, status and specialist user. Initialize stores the detail ID
 * in the hidden ItemID field and fills the form through BindPropertyList. Every later step reloads
 * the detail from that field instead of keeping it in memory. The save handler can also be reached
 * through SaveParagraphDetailProperties. It rechecks edit rights with CanEditParagraphDetail,
 * writes a history entry, applies the changes and the status transition, rebinds the status list
 * and raises ItemSaved for the host. EmailChanges is a separate helper that sends a change notice
 * built from a template.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BeldeRen;
using BeldeRen.Utils;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using BeldeRen.DataProvider;
using BeldeRen.BaseClasses;
using Telerik.Web.UI;

namespace SharedControls
{
    public partial class ParagraphDetailProperties : BaseUserControl
    {
        /// <summary>
        /// Raised after each completed save so the hosting control or page can react. It is not
        /// raised when the permission check rejects the save.
        /// </summary>
        public event OnChangeEventHandler ItemSaved;

        private bool isLibrary = false;

        // Event Handlers for Item Save
        protected virtual void OnItemSaved(ChangeEventArgs e)
        {
            // With no subscribers the event field is null, and invoking it would throw.
            if (ItemSaved != null)
            {
                ItemSaved(this, e);
            }
        }

        /// <summary>
        /// Page load Method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Initialize() Method is used to load the ParagraphDetail Properties
        /// </summary>
        /// <param name="iParagraphDetailID"></param>
        public void Initialize(int iParagraphDetailID)
        {          
            // The hidden field carries the ID across postbacks. The save handler and
            // RebindStatusList read it back, so Initialize must run before either of them.
            this.ItemID.Value = iParagraphDetailID.ToString();
            this.isLibrary = true;
            ParagraphDetail oParagraphDetail = new ParagraphDetail(iParagraphDetailID, "");
            BindPropertyList(oParagraphDetail);
        }

        /// <summary>
        /// This method is used to Bind the Parameters to the ParagraphDetail 
        /// </summary>
        /// <param name="oParagraphDetail"></param>
        private void BindPropertyList(ParagraphDetail oParagraphDetail)
        {
            txtBoxParaDetailName.Text = oParagraphDetail.Name;

            // The parent paragraph is loaded only so that its specialist can count toward edit
            // rights.
            Paragraph oParagraph = new Paragraph(oParagraphDetail.ParagraphID, "");

            LabelLanguage.Text = Language.GetName(oParagraphDetail.LanguageID);

            ParagraphStatusList statusList = new ParagraphStatusList();
            ddlStatus.DataSource = statusList;
            ddlStatus.DataTextField = "Name";
            ddlStatus.DataValueField = "ID";
            // Sort runs after DataSource is set but before DataBind. Binding reads the list at
            // DataBind, so the dropdown shows it sorted.
            statusList.Sort();
            ddlStatus.DataBind();
            // Set after DataBind, because SelectedValue must match an item that already exists in
            // the list.
            ddlStatus.SelectedValue = oParagraphDetail.StatusID.ToString();

            Users oUsers = new Users(this.UserID);
            oUsers.LoadInternalUsers();
            oUsers.SortField = "Name";
            ddlSpecialistUser.DataSource = oUsers;
            ddlSpecialistUser.DataTextField = "Name";
            ddlSpecialistUser.DataValueField = "ID";
            oUsers.Sort();
            ddlSpecialistUser.DataBind();

            // Looks for the detail's current specialist among the internal users. If it is absent,
            // the dropdown is hidden instead of showing a wrong default. The save handler then
            // leaves SpecialistUserID untouched, because it reads the dropdown only when it is
            // visible.
            bool found = false;
            for (int i = 0; i < oUsers.Count; i++)
            {
                if (oUsers[i].ID == oParagraphDetail.SpecialistUserID)
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                ddlSpecialistUser.Visible = false;
                Label7.Visible = false;
            }
            else
            {
                ddlSpecialistUser.SelectedValue = oParagraphDetail.SpecialistUserID.ToString();
                ddlSpecialistUser.Visible = true;
                Label7.Visible = true;
            }

            // The button is enabled only for users allowed to edit, and the save handler checks
            // again on the server.
            this.btnEditParaDetailSave1.Enabled = CanEditParagraphDetail(oParagraphDetail, oParagraph);
        }

        /// <summary>
        /// Grants edit when the user ID is 1, or when the user holds Edit on either function and a
        /// specialist condition holds. In effect, Edit on ParagraphDetailPropertiesFunction alone
        /// is enough. Edit on LibraryFunction alone allows saving only for the specialist of the
        /// detail or of its parent paragraph. Example: user 7 has only library Edit and the
        /// detail's specialist is 9; if the paragraph's specialist is 7 the result is true, and if
        /// it is 9 the result is false.
        /// </summary>
        private bool CanEditParagraphDetail(ParagraphDetail oParagraphDetail, Paragraph oParagraph)
        {
            bool allowSave = false;
            if (this.UserID == 1)
            {
                allowSave = true;
            }
            else
            {
                if (GroupManager.IsEnable(this.UserID, Function.ParagraphDetailPropertiesFunction, Permisson.Edit) ||
                    GroupManager.IsEnable(this.UserID, Function.LibraryFunction, Permisson.Edit))
                {
                    if (oParagraphDetail.SpecialistUserID == this.UserID)
                    {
                        allowSave = true;
                    }
                    else if (GroupManager.IsEnable(this.UserID, Function.ParagraphDetailPropertiesFunction, Permisson.Edit) ||
                        oParagraph.SpecialistUserID == this.UserID)
                    {
                        allowSave = true;
                    }
                }
            }
            return allowSave;
        }

		/// <summary>
		/// Lets the host trigger a save without a click. It passes a null sender and null args,
		/// which the handler never reads.
		/// </summary>
		public void SaveParagraphDetailProperties() 
		{
            this.btnEditParaDetailSave1_Click(null, null);
		}

        /// <summary>
        /// This method is to called when ever a Save opertion is performed
        /// it saves a histroy Object
        /// </summary>
        /// <param name="oParagraphDetail"></param>
        private void saveHistory(ParagraphDetail oParagraphDetail)
        {
            // Called before any property changes, so the history entry is taken from the values as
            // loaded.
            BeldeRen.ParagraphDetailHistory History = oParagraphDetail.AddToHistory();
            History.UpDateTime = Globals.TimeZoneOffSet;
        }

        /// <summary>
        /// This method the save the ParagraphDetailProperties Information to the Database
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnEditParaDetailSave1_Click(object sender, EventArgs e)
        {
            // The detail is reloaded from the ID in the hidden field, not from form state, so the
            // permission check and the comparisons use stored values.
            ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(this.ItemID.Value), "", this.UserID);
            // Rights are checked again here because SaveParagraphDetailProperties reaches this
            // path whatever the button state. On failure nothing changes and ItemSaved is not
            // raised.
            if (!CanEditParagraphDetail(oParagraphDetail, new Paragraph(oParagraphDetail.ParagraphID, "")))
            {
                return;
            }
            bool bNameChange = oParagraphDetail.Name != txtBoxParaDetailName.Text;
            int oldStatusID = oParagraphDetail.StatusID;
            int rStatusID = Convert.ToInt32(ddlStatus.SelectedValue);

            saveHistory(oParagraphDetail);
            oParagraphDetail.UpDateTime = Globals.TimeZoneOffSet;
            oParagraphDetail.UpdateUserID = this.UserID;
            
            // A hidden dropdown means the current specialist was not in the internal user list, so
            // the stored value is kept.
            if (ddlSpecialistUser.Visible)
            {
                oParagraphDetail.SpecialistUserID = Convert.ToInt32(ddlSpecialistUser.SelectedValue);
            }
            oParagraphDetail.Name = txtBoxParaDetailName.Text;

            // There are three status cases: moving into Available, moving out of Available, or
            // changing between two other statuses. Example: stored Available with another status
            // chosen calls MakeParagraphDetailUnavailable. When the stored and chosen statuses are
            // equal, no branch runs.
            if (oParagraphDetail.StatusID != (int)ProjectStatusType.Available && Convert.ToInt32(ddlStatus.SelectedValue) == (int)ProjectStatusType.Available)
            {
                MakeParagraphDetailAvailable(oParagraphDetail);
            }
            else if (oParagraphDetail.StatusID == (int)ProjectStatusType.Available && Convert.ToInt32(ddlStatus.SelectedValue) != (int)ProjectStatusType.Available)
            {
                MakeParagraphDetailUnavailable(oParagraphDetail);
            }
            else if (oParagraphDetail.StatusID != rStatusID)
            {
                // Only transitions that don't involve Available are plain assignments; the other
                // two go through SetParagraphDetailStatus.
                oParagraphDetail.StatusID = rStatusID;
            }

            // Rebinds after the transition so the dropdown shows the status the detail ends up
            // with.
            BindStatusList(oParagraphDetail);
            OnItemSaved(new ChangeEventArgs());         
            
        }
        public void RebindStatusList() {
            // Reloads from the stored ID, so the host can refresh the dropdown without a save.
            ParagraphDetail oParagraphDetail = new ParagraphDetail(Convert.ToInt32(this.ItemID.Value), "", this.UserID);
            BindStatusList(oParagraphDetail);
        }

        /// <summary>
        /// This method rebinds the status list
        /// </summary>
        /// <param name="oParagraphDetail"></param>
        private void BindStatusList(ParagraphDetail oParagraphDetail)
        {
            //Bind Status List
            ParagraphStatusList statusList = new ParagraphStatusList();
            ddlStatus.DataSource = statusList;
            ddlStatus.DataTextField = "Name";
            ddlStatus.DataValueField = "ID";
            ddlStatus.DataBind();
            // Unlike BindPropertyList, this path does not sort the list before binding.
            ddlStatus.SelectedValue = oParagraphDetail.StatusID.ToString();
        }

        /// <summary>
        /// This method is to make the paragraphdetail available
        /// </summary>
        /// <param name="oParagraphDetail"></param>
        private void MakeParagraphDetailAvailable(ParagraphDetail oParagraphDetail)
        {
            oParagraphDetail.SetParagraphDetailStatus(ProjectStatusType.Available);            
        }

        /// <summary>
        /// This method is to make the paragraphdetail unavailable
        /// </summary>
        /// <param name="oParagraphDetail"></param>
        private void MakeParagraphDetailUnavailable(ParagraphDetail oParagraphDetail)
        {
            // Passes the chosen status. Each message in the returned list is shown on its own line
            // in a single alert.
            ArrayList pList = oParagraphDetail.SetParagraphDetailStatus((ProjectStatusType)Convert.ToInt32(ddlStatus.SelectedValue));
            if (pList.Count > 0)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (string message in pList)
                    sb.AppendFormat("{0}\\n", HttpUtility.JavaScriptStringEncode(message));
                // The resource text becomes the format string, and the joined messages fill its
                // {0}. Its single quotes are escaped because the text sits inside the alert's
                // quotes.
                RegisterJavaScript(string.Format("alert('" + GetLocalResourceObject("LabelMsg.TemplateNotAvailable").ToString().Replace("'", "\\'") + "'); ", sb.ToString()));
            }

            // Raised whenever the detail leaves Available, whether or not any messages came back.
            RegisterJavaScript("EventManager.RaiseEvent('OnParagraphDetailStatusChanged',['0']); ");
        }

        /// <summary>
        /// This method is to send EMail notification to the concerned user for changes done
        /// </summary>
        /// <param name="rUserID"></param>
        /// <param name="strSubject"></param>
        /// <param name="strName"></param>
        public void EmailChanges(int rUserID, string strSubject, string strName)
        {
            // No mail is sent when the user to notify is the one making the change.
            if (rUserID != this.UserID)
            {
                User oUser = new User(rUserID, "");
                User fUser = new User(this.UserID, "");

                if(oUser != null)
                {
                    TSMail oMail = new TSMail();
                    oMail.SenderReference(null);

                    // Without an address, no template mail is tried and an alert naming the user
                    // is shown instead.
                    if (oUser.EmailAddress1 != null && oUser.EmailAddress1 != "")
                    {
                        // The keys fill the template's placeholders. The recipient's names and the
                        // paragraph name are HTML-encoded before they go in.
                        Hashtable valuesTable = new Hashtable();
                        //for email
                        valuesTable.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(oUser.FirstName));
                        valuesTable.Add("USERLASTNAME", HttpUtility.HtmlEncode(oUser.LastName));
                        valuesTable.Add("PARAGRAPHNAME", HttpUtility.HtmlEncode(strName));
                        valuesTable.Add("UPDATEUSERFIRSTNAME", fUser.FirstName);
                        valuesTable.Add("UPDATEUSERLASTNAME", fUser.LastName);
                        try
                        {
                            // Sends from the current user to rUserID using the "LibraryChange"
                            // template.
                            TSMail.SendMailFromTemplate(fUser.ID, oUser.ID, valuesTable, "LibraryChange", HttpUtility.HtmlEncode(strSubject), "","");
                        }
                        catch (System.Exception err)
                        {
                            // On a send failure the resource message is formatted with the
                            // recipient's name as {0} and the error text as {1}.
                            this.RegisterJavaScript(string.Format("alert('" + GetLocalResourceObject("LabelMsg.NoInfomationSent").ToString().Replace("'", "\\'") + "'); ", HttpUtility.JavaScriptStringEncode(oUser.fullName), HttpUtility.JavaScriptStringEncode(err.Message)));
                        } 
                    }
                    else
                    {
                        this.RegisterJavaScript(string.Format(GetLocalResourceObject("LabelMsg.EmailNotFound").ToString(), oUser.fullName));
                    }
                }
            }
        }
    }
}
