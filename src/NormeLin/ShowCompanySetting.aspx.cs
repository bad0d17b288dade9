/*
 * Edits the site-wide settings held on Globals: outgoing and incoming mail, folder paths, password
 * rules, display switches and the license key, next to read-only product-feature and license
 * details. Page_Load checks the login and, on the first request only, initializes the help and
 * company-settings controls and calls BindFields to copy Globals into the form.
 * btnSaveChange_Click copies the form back into Globals and calls BindFields again so the page
 * shows what was stored. LinkButtonSendTestMessage_Click saves first, then mails the current user
 * a summary and reports the result in a browser alert.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Xml;
using System.Threading;
using System.Resources;
using NormeLin.App_Data;
using Telerik.Web.UI;
using BeldeRen;
using BeldeRen.Utils;
using License = BeldeRen.Utils.License;
using SharedControls;
namespace NormeLin
{
    public class ShowCompanySetting : NormeLin.App_Data.BasePage
    {
        /// <summary>
        /// Confirmation notification shown by the save handler; Page_Load sets its skin on every
        /// request, postbacks included.
        /// </summary>
        protected RadNotification ntfCompany;
        protected Label LabelSettingsHeading;
        protected SharedControls.HelpControl HelpControl1;
        protected SharedControls.Companysettings CompanySettings1;
        protected Label LabelMailSettings;
        protected Label LabelSMTPServer;
        protected TextBox txtSMTPServer;
        protected Label LabelSmtpServerHelpText;
        protected Label LabelSenderEmail;
        protected TextBox TextBoxSenderEmail;
        protected Label LabelSenderFirstName;
        protected TextBox TextBoxSenderFirstName;
        protected Label LabelSenderLastName;
        protected TextBox TextBoxSenderLastName;
        protected Label LabelSMTPUserName;
        protected TextBox TextBoxSMTPUserName;
        protected Label LabelSMTPAuthentication;
        protected DropDownList DropDownListAuthenication;
        protected Label LabelSMTPPassword;
        /// <summary>
        /// Never filled by BindFields, so it is blank after every load; the save handler treats a
        /// blank entry as no change to the stored SMTP password.
        /// </summary>
        protected TextBox TextBoxSMTPPassword;
        protected Label LabelPOPServer;
        protected TextBox TextBoxPOPServer;
        protected Label LabelPOPHelpText;
        protected Label LabelPOPUserName;
        protected TextBox TextBoxPOPUserName;
        protected Label LabelPOPPassword;
        /// <summary>
        /// Same rule as the SMTP password box: left blank, the stored POP password is kept.
        /// </summary>
        protected TextBox TextBoxPOPPassword;
        protected Label LabelPOPCheckInterval;
        protected DropDownList DropDownListPopCheckInterval;
        protected Label LabelPOPCheckMinutes;
        protected Label LabelSendNotifications;
        protected DropDownList DropDownListNotifyTime;
        protected Label LabelSendRemindersDaily;
        protected Label LabelWebserverSettings;
        protected Label LabelServerUrl;
        protected TextBox TextBoxServerUrl;
        protected Label Label1;
        protected Label LabelHelpURL;
        protected TextBox txtHelpURL;
        protected Label LabelHelpURLinfo;
        protected Label LabelEditorImagesPath;
        protected TextBox TextBoxEditorImagesLocation;
        protected Label Label8;
        protected Label LabelMailTemplates;
        protected TextBox TextBoxMailTemplates;
        protected Label LabelPDFDocumentsLocation;
        protected TextBox TextBoxPDFDocuments;
        protected Label LabelReportsLocation;
        protected TextBox TextBoxReports;
        protected Label LabelTSUploadLocation;
        protected TextBox TextBoxTSUpload;
        protected Label LabelAnalyticsID;
        protected TextBox TextBoxAnalyticsID;
        protected Label Label2;
        protected Label LabelMaxFileSize;
        protected TextBox TextBoxMaxFileUploadSize;
        protected Label Label9;
        protected Label Label6;
        protected DropDownList DropDownListVendorManageInspection;
        protected Label LabelExternalRegistration;
        protected DropDownList DropDownListVendorRegistration;
        protected Label Label3;
        protected TextBox txtPasswordExpiry;
        protected Label Label4;
        protected CheckBox CheckBoxExcludeAdmin;
        protected Label Label25;
        protected DropDownList DropDownListShowSetWizard;
        protected Label LabelPasswordMinimumLength;
        protected CheckBox ckMinimumLength;
        protected TextBox txtPasswordLength;
        protected Label LabelPasswordCharacters;
        protected CheckBox ckRequireUpperLowercase;
        protected Label LabelRequireCharacters;
        protected CheckBox ckRequireNonAlphabetic;
        protected Label LabelExample;
        protected Label LabelAssignAnyUser;
        protected DropDownList ddlAssignAnyUser;
        protected HtmlTableRow RowEvaluationFactor;
        protected Label Label5;
        protected DropDownList ddlEvaluateFactor;
        /// <summary>
        /// Shown only when the AdditionalCostItems product feature is on; BindFields sets its
        /// visibility on every bind.
        /// </summary>
        protected HtmlTableRow RowAdditionalCostReport;
        protected Label Label10;
        protected DropDownList ddlAdditionAlCostReport;
        protected Label LabelLanguage;
        protected DropDownList DropDownListLanguage;
        protected Label LabelShowHistory;
        protected DropDownList DropDownListShowHistory;
        protected Label LabelProductFeatureHeading;
        protected Label LabelLicenseKey;
        /// <summary>
        /// The only license value the page writes back; the domain, user-count and expiry labels
        /// below are filled from License and never saved.
        /// </summary>
        protected TextBox TextBoxLicenseKey;
        protected Label LabelPrimaryDomain;
        protected Label LabelPrimaryDomainValue;
        protected Label LabelCustomDomain;
        protected Label LabelCustomDomainValue;
        protected Label LabelLicensedUsers;
        protected Label LabelLicensedUsersValue;
        protected Label LabelConcurrent;
        protected Label LabelSiteExpiry;
        protected Label LabelSiteExpiryValue;
        protected Label Label7;
        protected CheckBox CheckBoxTemplates;
        protected Label Label11;
        protected CheckBox CheckBoxReminders;
        protected Label Label12;
        protected CheckBox CheckBoxInspections;
        protected Label Label13;
        protected CheckBox CheckBoxCostDB;
        protected Label Label14;
        protected CheckBox CheckBoxTenderCompare;
        protected Label Label15;
        protected CheckBox CheckBoxSpareParts;
        protected Label Label16;
        protected CheckBox CheckBoxImports;
        protected Label Label17;
        protected CheckBox CheckBoxUserHierarchy;
        protected Label Label18;
        protected CheckBox CheckBoxFullEditor;
        protected Label Label19;
        protected CheckBox CheckBoxReverseAuction;
        protected Label Label20;
        protected CheckBox CheckBoxSubtenders;
        protected Label Label21;
        protected CheckBox CheckBoxMultipleCurrency;
        protected Label Label22;
        protected CheckBox CheckBoxMultipleLanguages;
        protected Label Label23;
        protected CheckBox CheckBoxExternalCost;
        protected Label Label24;
        protected CheckBox CheckBoxExecutiveSummary;
        /// <summary>
        /// Enabled only when the user has edit permission on ManageCompanySetting; BindFields
        /// copies this from the test-message button's state.
        /// </summary>
        protected LinkButton btnSaveChange;
        protected LinkButton LinkButtonSendTestMessage;

        protected void Page_Load(object sender, EventArgs e)
        {
            Level = 1;
            ntfCompany.Skin = Skin(false, false);
            RequireLogin();
            // Binding only on the first request matters: on a postback the controls already hold
            // the user's posted entries, and calling BindFields here would overwrite them with the
            // stored Globals values before btnSaveChange_Click reads them.
            if (!Page.IsPostBack)
            {
                HelpControl1.Initialize(false);
                CompanySettings1.Initialize(ModuleType.Tender);
                BindFields();
            }
        }

        /// <summary>
        /// Copies every setting from Globals and License into the form, applies the edit-permission
        /// check to both buttons and rebuilds the language list. Runs on the first request and
        /// again at the end of each save, so it must work when the controls already hold values.
        /// </summary>
        private void BindFields()
        {
            TextBoxSenderEmail.Text = Globals.SenderEmail;
            TextBoxSMTPUserName.Text = Globals.SmtpAuthUsername;
            TextBoxSenderFirstName.Text = Globals.SenderFirstName;
            TextBoxSenderLastName.Text = Globals.SenderLastName;
            
            TextBoxServerUrl.Text = Globals.ServerURL;
            txtHelpURL.Text = Globals.HelpURL;
            txtSMTPServer.Text = Globals.SmtpServer;            
            // Setting SelectedValue to a value that is not one of the list's items throws
            // ArgumentOutOfRangeException, so the stored SmtpAuthenticate, PopCheckInterval and
            // NotifyTime values must match the item values of their lists.
            DropDownListAuthenication.SelectedValue = Globals.SmtpAuthenticate;
            TextBoxPOPServer.Text = Globals.PopServer;
            TextBoxPOPUserName.Text = Globals.PopUserName;
            DropDownListPopCheckInterval.SelectedValue = Globals.PopCheckInterval.ToString();
            DropDownListNotifyTime.SelectedValue = Globals.NotifyTime;
            TextBoxEditorImagesLocation.Text = Globals.EditorImagesPath;
            TextBoxPDFDocuments.Text = Globals.PDFDocuments;
            TextBoxMailTemplates.Text = Globals.MailTemplates;
            TextBoxReports.Text = Globals.Reports;
            TextBoxTSUpload.Text = Globals.TSUpload;
            TextBoxAnalyticsID.Text = Globals.AnalyticsID;
            // Boolean settings are shown through lists whose items are "1" and "0"; the save
            // handler maps them back with Convert.ToInt32 then Convert.ToBoolean, so "1" becomes 1
            // and then true, and "0" becomes false.
            DropDownListVendorRegistration.SelectedValue = Globals.AllowExternalRegistration == true ? "1" : "0";
            DropDownListShowSetWizard.SelectedValue = Globals.ShowSetupWizard == true ? "1" : "0";
            DropDownListVendorManageInspection.SelectedValue = Globals.ShowVendorManageInspection == true ? "1" : "0";
            ddlAssignAnyUser.SelectedValue = Globals.ShowAssignAnyUserToProject == true ? "1" : "0";
            ddlEvaluateFactor.SelectedValue = Globals.PriceEvaluationFactor == true ? "1" : "0";
            ddlAdditionAlCostReport.SelectedValue = Globals.AdditionalCostReport == true ? "1" : "0";
            DropDownListShowHistory.SelectedValue  = Globals.ShowHistory == true? "1" : "0";
            txtPasswordExpiry.Text = Globals.PasswordExpiry;
            // The client-side key filter receives the current culture's currency decimal separator
            // as its first argument, for example "," under de-DE or "." under en-US; the same
            // attribute is added to the minimum-length and file-size boxes below.
            txtPasswordExpiry.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            ckMinimumLength.Checked = Globals.EnforceMinimumPasswordLength;
            txtPasswordLength.Text = Globals.MinimumPasswordLength.ToString();
            txtPasswordLength.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            // The length box is editable only while enforcement is ticked;
            // ckMinimumLength_CheckedChanged keeps this in step when the checkbox changes on a
            // postback.
            txtPasswordLength.Enabled = ckMinimumLength.Checked;
            ckRequireUpperLowercase.Checked = Globals.RequireUpperLowerCase;
            ckRequireNonAlphabetic.Checked = Globals.RequireNonAlphabeticCharacters;
            // Both buttons follow one permission check: without edit rights on
            // ManageCompanySetting the user can view the settings but can neither save nor send a
            // test message.
            LinkButtonSendTestMessage.Enabled = GroupManager.IsEnable(UserID, (int)BeldeRen.Function.ManageCompanySetting, (int)BeldeRen.Permisson.Edit);
            btnSaveChange.Enabled = LinkButtonSendTestMessage.Enabled;
            TextBoxMaxFileUploadSize.Text = Globals.MaxFileUploadSize.ToString();
            TextBoxMaxFileUploadSize.Attributes.Add("onKeyPress", String.Format("javascript:return vNumbers('{0}',false, false,this.value, event)", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));            
            CheckBoxExcludeAdmin.Checked = Globals.ExcludeAdminPasswordExpiry;
            // The language files are read from disk on every bind, including the one that follows
            // each save.
            BindLanguage();

            // These checkboxes only display which product features are on; the save handler never
            // reads them, so ticking one changes nothing stored.
            CheckBoxCostDB.Checked = Globals.isProductFeature(ProductFeatures.CostDatabase);
            CheckBoxExternalCost.Checked = Globals.isProductFeature(ProductFeatures.AdditionalCostItems);
            CheckBoxFullEditor.Checked = Globals.isProductFeature(ProductFeatures.FullFeaturedEditor);
            CheckBoxImports.Checked = Globals.isProductFeature(ProductFeatures.Imports);
            CheckBoxInspections.Checked = Globals.isProductFeature(ProductFeatures.Inspections);
            CheckBoxMultipleCurrency.Checked = Globals.isProductFeature(ProductFeatures.MultipleCurrency);
            CheckBoxMultipleLanguages.Checked = Globals.isProductFeature(ProductFeatures.MultipleLanguages);
            CheckBoxReminders.Checked = Globals.isProductFeature(ProductFeatures.Reminders);
            CheckBoxReverseAuction.Checked = Globals.isProductFeature(ProductFeatures.ReverseAuction);
            CheckBoxSpareParts.Checked = Globals.isProductFeature(ProductFeatures.SpareParts);
            CheckBoxSubtenders.Checked = Globals.isProductFeature(ProductFeatures.Subtenders);
            CheckBoxTemplates.Checked = Globals.isProductFeature(ProductFeatures.Templates);
            CheckBoxTenderCompare.Checked = Globals.isProductFeature(ProductFeatures.BidCompare);
            CheckBoxUserHierarchy.Checked = Globals.isProductFeature(ProductFeatures.UserHierarchy);
            CheckBoxExecutiveSummary.Checked = Globals.isProductFeature(ProductFeatures.ExecutiveSummary);
                        
            TextBoxLicenseKey.Text = Globals.LicenseKey;
            LabelPrimaryDomainValue.Text = License.PrimaryDomain;
            LabelCustomDomainValue.Text = License.CustomDomain;
            LabelLicensedUsersValue.Text = License.NumberOfUsers.ToString();
            LabelConcurrent.Text = License.isConcurrent == true ? (String)GetLocalResourceObject("LabelConcurrent") : (String)GetLocalResourceObject("LabelRegistered");
            if (License.SiteNeverExpires == true)
            {
                LabelSiteExpiryValue.Text = (string)GetLocalResourceObject("SiteNeverExpires");
            }
            else
            {
                // The MMM part is the month abbreviation of the thread's CurrentCulture, so the
                // displayed expiry follows the culture set for the request.
                LabelSiteExpiryValue.Text = License.ExpirationDate.ToString("dd MMM yyyy");
            }
            if (Globals.isProductFeature(ProductFeatures.AdditionalCostItems) == true)
            {                
                RowAdditionalCostReport.Visible = true;
            }
            else
            {
                RowAdditionalCostReport.Visible = false;
            }
        }
        /// <summary>
        /// Copies every editable control into Globals and then calls BindFields so the page shows
        /// the stored values; LinkButtonSendTestMessage_Click also calls it to save before mailing.
        /// </summary>
        protected void btnSaveChange_Click(object sender, EventArgs e)
        {
            // The confirmation is prepared before any value is copied, so it still appears when
            // the file-size limit below rejects an entry and registers an alert alongside it.
            ntfCompany.Text = GetStringFromResource("ChangesSaved");
            ntfCompany.Show();            
            Globals.SenderEmail = TextBoxSenderEmail.Text;
            Globals.SmtpAuthUsername = TextBoxSMTPUserName.Text;
            Globals.SenderFirstName = TextBoxSenderFirstName.Text;
            Globals.SenderLastName = TextBoxSenderLastName.Text;
            Globals.ServerURL = TextBoxServerUrl.Text;

            Globals.SmtpServer = txtSMTPServer.Text;
            Globals.HelpURL = txtHelpURL.Text;
            Globals.ServerURL = TextBoxServerUrl.Text;            
            Globals.SmtpAuthenticate = DropDownListAuthenication.SelectedValue;
            // A blank password box means keep the current SMTP password, since BindFields never
            // puts the stored password back into the box.
            if (TextBoxSMTPPassword.Text != "")
            {
                Globals.SmtpAuthPassword = TextBoxSMTPPassword.Text;
            }
            Globals.PopServer = TextBoxPOPServer.Text;
            Globals.PopUserName = TextBoxPOPUserName.Text;
            Globals.PopCheckInterval = Convert.ToInt32(DropDownListPopCheckInterval.SelectedValue);            
            Globals.NotifyTime = DropDownListNotifyTime.SelectedValue;
            Globals.EditorImagesPath = TextBoxEditorImagesLocation.Text;
            Globals.PDFDocuments = TextBoxPDFDocuments.Text;
            Globals.MailTemplates = TextBoxMailTemplates.Text;
            Globals.Reports = TextBoxReports.Text;
            Globals.TSUpload = TextBoxTSUpload.Text;
            Globals.AnalyticsID = TextBoxAnalyticsID.Text;
            if (TextBoxPOPPassword.Text != "")
            {
                Globals.PopPassword = TextBoxPOPPassword.Text;                
            }
            // An empty expiry box is stored as "0"; any other text is stored exactly as typed,
            // with no numeric check in this handler.
            if (txtPasswordExpiry.Text != "")
            {
                Globals.PasswordExpiry = txtPasswordExpiry.Text;
            }
            else
            {
                Globals.PasswordExpiry = "0";
            }
            Globals.EnforceMinimumPasswordLength = ckMinimumLength.Checked;
            // An empty box stores 0; Convert.ToInt32 throws FormatException for text such as "8a"
            // and OverflowException beyond the int range, and nothing in this handler catches
            // either.
            if (txtPasswordLength.Text != "")
            {
                Globals.MinimumPasswordLength = Convert.ToInt32(txtPasswordLength.Text);
            }
            else
            {
                Globals.MinimumPasswordLength = 0;
            }
            Globals.RequireUpperLowerCase = ckRequireUpperLowercase.Checked;
            Globals.RequireNonAlphabeticCharacters = ckRequireNonAlphabetic.Checked;
            Globals.AllowExternalRegistration = Convert.ToBoolean(Convert.ToInt32(DropDownListVendorRegistration.SelectedValue));
            Globals.ShowSetupWizard = Convert.ToBoolean(Convert.ToInt32(DropDownListShowSetWizard.SelectedValue));
            Globals.ShowVendorManageInspection = Convert.ToBoolean(Convert.ToInt32(DropDownListVendorManageInspection.SelectedValue));
            // The selected value comes from the ID column of the language XML files loaded by
            // BindLanguage.
            Globals.DefaultLanguage = DropDownListLanguage.SelectedValue;
            Globals.ShowAssignAnyUserToProject = Convert.ToBoolean(Convert.ToInt32(ddlAssignAnyUser.SelectedValue));
            Globals.PriceEvaluationFactor = Convert.ToBoolean(Convert.ToInt32(ddlEvaluateFactor.SelectedValue));
            Globals.AdditionalCostReport = Convert.ToBoolean(Convert.ToInt32(ddlAdditionAlCostReport.SelectedValue));
            Globals.ShowHistory = Convert.ToBoolean(Convert.ToInt32(DropDownListShowHistory.SelectedValue));
            int maxFileUploadSize;
            // Unparseable text falls back to the current stored size, so "abc" leaves
            // Globals.MaxFileUploadSize as it was.
            if (!int.TryParse(TextBoxMaxFileUploadSize.Text, out maxFileUploadSize))
            {
                maxFileUploadSize = Globals.MaxFileUploadSize;
            }
            // Sizes above 1000 are not stored: an alert with the SizeLimit resource text is
            // registered and Globals keeps its previous value, while exactly 1000 is accepted. For
            // example, 1500 triggers the alert and 800 is stored.
            if (maxFileUploadSize > 1000)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "SizeLimit", string.Format("alert('{0}'); ", GetLocalResourceObject("SizeLimit").ToString()), true);
                TextBoxMaxFileUploadSize.Text = "1000";
            }
            else
            {                
                Globals.MaxFileUploadSize = maxFileUploadSize;
            }
            Globals.ExcludeAdminPasswordExpiry = CheckBoxExcludeAdmin.Checked;
            Globals.LicenseKey = TextBoxLicenseKey.Text;            

            // Rebinding refreshes every control from Globals so the form shows what was actually
            // stored, reapplies the permission check and reloads the language list.
            BindFields();
        }
        /// <summary>
        /// Builds the language list by merging every *.xml file in App_Data\Languages into one
        /// DataSet and binding its language and ID columns, then selects Globals.DefaultLanguage.
        /// </summary>
        private void BindLanguage()
        {
            // Server.MapPath resolves this relative path against the folder of the current
            // request, so the Languages folder is looked up beneath this page's directory.
            DirectoryInfo Dirs = new DirectoryInfo(Server.MapPath(@"App_Data\Languages"));
            //Traverse all files in the directory
            FileInfo[] fiArr = Dirs.GetFiles("*.xml");

            CompareFiles myFileCompare = new CompareFiles();
            ArrayList myAL = new ArrayList(fiArr);
            // Files are sorted with CompareFiles before reading, so that comparer, not the file
            // system's enumeration order, fixes the order of rows and therefore of the dropdown
            // items.
            myAL.Sort(myFileCompare);            
            
            DataSet xmlDataSet = new DataSet();            
            
            // Each ReadXml call on the same DataSet adds that file's rows to the tables already
            // read, so files with the same structure end up as rows of one table.
            foreach (FileInfo fi in myAL)
            {
                XmlTextReader xmlFile = new XmlTextReader(fi.FullName);                
                // Clearing XmlResolver stops the reader from fetching external DTDs or entities
                // that a file refers to.
                xmlFile.XmlResolver = null;
                xmlDataSet.ReadXml(xmlFile);
            }            
            // With a DataSet and no DataMember the list binds to the DataSet's first table, so the
            // language and ID columns must be in that table.
            DropDownListLanguage.DataSource = xmlDataSet;
            DropDownListLanguage.DataTextField = "language";
            DropDownListLanguage.DataValueField = "ID";
            DropDownListLanguage.DataBind();

            // Setting SelectedValue throws when no item's ID equals DefaultLanguage; the empty
            // catch then leaves the list's default selection in place.
            try
            {
                DropDownListLanguage.SelectedValue = Globals.DefaultLanguage;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Saves the form first, so the mail reports the values just entered, then sends the
        /// current user a test mail and shows the outcome in a browser alert. If saving throws, no
        /// mail is sent.
        /// </summary>
        protected void LinkButtonSendTestMessage_Click(object sender, EventArgs e)
        {
            btnSaveChange_Click(sender, e);

            // Created outside the try blocks, so an exception while loading the user is not turned
            // into an alert.
            User myUser = new User(UserID, "");

            try
            {
                Hashtable myValues = new Hashtable();
                myValues.Add("USERFIRSTNAME", myUser.FirstName);
                myValues.Add("USERLASTNAME", myUser.LastName);
                // The TestMailMessage resource is formatted with seventeen arguments, indices 0 to
                // 16 in this order; a placeholder above {16} throws FormatException, which the
                // outer catch reports as a mail error. The two list values use the displayed item
                // text rather than the stored value.
                myValues.Add("MESSAGE", String.Format(GetLocalResourceObject("TestMailMessage").ToString(), Globals.SmtpServer, Globals.SenderEmail, Globals.SenderFirstName, Globals.SenderLastName, Globals.SmtpAuthUsername, DropDownListAuthenication.SelectedItem.Text, Globals.PopServer, Globals.PopUserName, Globals.PopCheckInterval, Globals.NotifyTime, Globals.ServerURL, Globals.EditorImagesPath, Globals.PDFDocuments, Globals.Reports, Globals.TSUpload, Globals.AnalyticsID, DropDownListVendorRegistration.SelectedItem.Text));

                try
                {
                    // UserID is passed as both of the first two arguments, together with the
                    // "general" template name and the values built above.
                    TSMail.SendMailFromTemplate(UserID, UserID, myValues, "general", GetLocalResourceObject("TestMailMessageSubject").ToString(), "",""
                         );
                }
                catch (Exception myException)
                {
                    // Line breaks are removed from the exception message because a newline inside
                    // the single-quoted JavaScript string would break the alert script; returning
                    // skips the success alert.
                    string strErrorMsg = string.Format(GetLocalResourceObject("TestMailMessageERROR").ToString().Replace("'", "\\'"), myException.Message.Replace("\r\n", ""));
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "MailError", string.Format("alert('{0}'); ", strErrorMsg.Replace("'", "\\'")), true);
                    return;
                }
            }
            catch (Exception myException)
            {
                // Catches failures while building the message values, such as a format error in
                // the resource text, and reports them with the same error alert.
                string strErrorMsg = string.Format(GetLocalResourceObject("TestMailMessageERROR").ToString().Replace("'", "\\'"), myException.Message.Replace("\r\n", "").Replace("'", "\\'"));
                Page.ClientScript.RegisterStartupScript(this.GetType(), "MailError", string.Format("alert('{0}'); ", strErrorMsg.Replace("'", "\\'")), true);
                return;
            }
            // Reached only when sending returned without an exception; the alert names the user's
            // EmailAddress1 address.
            string strMsg = string.Format(GetLocalResourceObject("TestMailMessageSentOK").ToString().Replace("'", "\\'"), myUser.EmailAddress1);            
            Page.ClientScript.RegisterStartupScript(this.GetType(), "MailOK", string.Format("alert('{0}'); ", strMsg.Replace("'", "\\'")), true);
        }
        /// <summary>
        /// Runs when a postback finds the checkbox changed and mirrors the rule in BindFields: the
        /// length box is editable only while enforcement is ticked.
        /// </summary>
        protected void ckMinimumLength_CheckedChanged(object sender, EventArgs e)
        {
            txtPasswordLength.Enabled = ckMinimumLength.Checked;                
        }
        protected void ddlAssignAnyUser_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
    }
}
