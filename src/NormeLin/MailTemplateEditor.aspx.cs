/*
 * Lets a user open one named e-mail template in one language, edit its HTML in a RadEditor, save
 * it, or reset it to its stored default, all against MAILTEMPLATE rows keyed by NAME and LANGUAGE.
 * Each template link calls ShowEditor, which records the name in the hdSelectedTemplate hidden
 * field and loads the content through GetContent. GetContent creates a row holding a blank HTML
 * skeleton when no row is found. Save, Restore and a language change read the name back from that
 * hidden field and end by calling ShowEditor again, so after each action the editor shows what the
 * table then holds.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using NormeLin.App_Data;
using BeldeRen.Utils;
using System.IO;
using System.Xml;

namespace NormeLin
{
    public partial class MailTemplateEditor : BasePage
    {
        /// <summary>
        /// The setup inside the IsPostBack check runs only on the first request and is not redone
        /// on postbacks.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();
            Level = 1;

            if (!Page.IsPostBack)
            {
                HelpControl1.Initialize(false);
                PanelEditor.Visible = false;

                // With this feature on, the content tools file is used and edit modes keep their
                // configured value; otherwise another tools file is loaded and editing is limited
                // to Design mode.
                if (Globals.isProductFeature(ProductFeatures.UseRichTextEditorSettings))
                {
                    RadEditor1.ToolsFile = "~/RadControls/Editor/ContentToolsFile.xml";
                }
                else
                {
                    RadEditor1.ToolsFile = "~/RadControls/Editor/TWToolsFile.xml";
                    RadEditor1.EditModes = Telerik.Web.UI.EditModes.Design;
                }

                BindLanguageSelector();

                // Only the table rows are hidden here; the click handlers and the stored templates
                // stay as they are.
                if (!Globals.isProductFeature(ProductFeatures.LibraryChange))
                {
                    RowLibraryChange.Visible = false;
                    RowParagraphNotAvailable.Visible = false;
                }

                if (!Globals.isProductFeature(ProductFeatures.Inspections))
                {
                    RowInspectNotification.Visible = false;
                    RowNCR.Visible = false;
                }

                if (!Globals.isProductFeature(ProductFeatures.Alarms))
                {
                    RowAlarmReminderDate.Visible = false;
                }
            }

            // This runs on every request, postbacks included, so a permission change takes effect
            // at the next click; Restore checks the same permission again itself.
            LinkButtonSave.Visible = BeldeRen.GroupManager.IsEnable(UserID, (int)BeldeRen.Function.EditMailTemplates, (int)BeldeRen.Permisson.Update);
        }

        /// <summary>
        /// Reads every *.xml file under App_Data\Languages in the order given by
        /// BeldeRen.CompareFiles into one shared DataSet. The list binds to that DataSet's first
        /// table, using the 'language' column as text and 'ID' as value.
        /// </summary>
        private void BindLanguageSelector()
        {

            DirectoryInfo dir = new DirectoryInfo(Server.MapPath("App_Data\\Languages"));
            FileInfo[] files = dir.GetFiles("*.xml");
            BeldeRen.CompareFiles comp = new BeldeRen.CompareFiles();

            ArrayList list = new ArrayList(files);
            list.Sort(comp);

            DataSet results = new DataSet();
            foreach (FileInfo file in list)
            {
                XmlTextReader reader = new XmlTextReader(file.FullName);
                // A null XmlResolver keeps the reader from fetching external resources, such as
                // DTDs, that a language file refers to.
                reader.XmlResolver = null;
                // ReadXml appends each file's rows to the same DataSet, so files with matching
                // element names add rows to one table.
                results.ReadXml(reader);
            }

            dlLanguage.DataSource = results;
            dlLanguage.DataTextField = "language";
            dlLanguage.DataValueField = "ID";
            dlLanguage.DataBind();

            // Hiding only stops the list from rendering; GetContent, Save and Restore still read
            // its SelectedValue as the LANGUAGE key.
            if (dlLanguage.Items.Count == 1 || !Globals.isProductFeature(ProductFeatures.LanguageSelector))
            {
                dlLanguage.Visible = false;
            }
        }

        /// <summary>
        /// The hidden field carries the open template's name across postbacks for Save, Restore and
        /// language changes.
        /// </summary>
        private void ShowEditor(string strTemplate)
        {
            hdSelectedTemplate.Value = strTemplate;

            PanelEditor.Visible = true;
            RadEditor1.Content = GetContent(strTemplate, dlLanguage.SelectedValue);
        }

        /// <summary>
        /// Returns the stored HTML for a name and language, inserting a default row first when the
        /// lookup yields nothing. Errors are only traced, so a failed connection returns an empty
        /// string and the editor opens blank.
        /// </summary>
        private string GetContent(string strTemplate, string strLanguage)
        {
            string strContent = "";

            SqlCommand m_SQLCommand = new SqlCommand();

            try
            {
                m_SQLCommand.Connection = new SqlConnection();
                m_SQLCommand.Connection.ConnectionString = Globals.ConnectionString;
                m_SQLCommand.Connection.Open();

                m_SQLCommand.CommandText = "SELECT TEMPLATE FROM MAILTEMPLATE WHERE NAME = @Name AND LANGUAGE = @Language";
                m_SQLCommand.Parameters.AddWithValue("@Name", strTemplate);
                m_SQLCommand.Parameters.AddWithValue("@Language", strLanguage);
                try
                {
                    // When no row matches, ExecuteScalar returns null and ToString throws; the
                    // empty catch leaves strContent empty, which sends control to the insert
                    // below. For example, opening 'DueDate' in a language never used before takes
                    // the insert path.
                    strContent = m_SQLCommand.ExecuteScalar().ToString();
                }
                catch { }
                if (strContent.Length == 0)
                {
                    // The command is reused, so @Name and @Language stay bound and only @UserID is
                    // added. The default body is a SQL string literal, which is why its quotes are
                    // doubled. UPDATE_TIME comes from the SQL text in Globals.SqlTimeZoneOffset.
                    m_SQLCommand.CommandText = @"INSERT INTO [MAILTEMPLATE]
                       ([NAME]
                       ,[LANGUAGE]
                       ,[TEMPLATE]
                       ,[UPDATE_TIME]
                       ,[UPDATE_USER_ID])
                 VALUES
                       (@Name,
                       @Language,
                       '<html xmlns=''http://www.w3.org/1999/xhtml''>
<head>
    <meta http-equiv=''Content-Type'' content=''text/html; charset=utf-8'' />
    <title></title>
    <style type=''text/css''>
        body
        {
            font-size: 10pt;
            font-family: Tahoma, Verdana, Arial, sans-serif;
        }
    </style>
</head>
<body></body></html>', " + Globals.SqlTimeZoneOffset + ", @UserID)";
                    m_SQLCommand.Parameters.AddWithValue("@UserID", UserID);

                    m_SQLCommand.ExecuteNonQuery();

                    m_SQLCommand.CommandText = "SELECT TEMPLATE FROM MAILTEMPLATE WHERE NAME = @Name AND LANGUAGE = @Language";
                    // Reading the row back returns exactly the text the database stored.
                    strContent = m_SQLCommand.ExecuteScalar().ToString(); 
                }

            }
            catch (Exception ex)
            {
                // A failure in the lookup, insert or re-read is traced and swallowed; the caller
                // gets whatever strContent held at that point.
                BeldeRen.Debug.Trace(ex.Message);
            }
            finally
            {
                m_SQLCommand.Connection.Close();
                m_SQLCommand = null;
            }

            return strContent;
        }

        /// <summary>
        /// Each handler from here on opens one template by a fixed NAME key. Changing a string
        /// makes GetContent load, or create, a different row.
        /// </summary>
        protected void LinkButtonAFEApproval_Click(object sender, EventArgs e)
        {
            ShowEditor("AFEApproval");
        }

        protected void LinkButtonCorrespond_Click(object sender, EventArgs e)
        {
            ShowEditor("Correspond");
        }

        protected void LinkButtonDueDate_Click(object sender, EventArgs e)
        {
            ShowEditor("DueDate");
        }

        protected void LinkButtonDueInXDays_Click(object sender, EventArgs e)
        {
            ShowEditor("DueInXDays");
        }

        protected void LinkButtonGeneral_Click(object sender, EventArgs e)
        {
            ShowEditor("General");
        }

        protected void LinkButtonInspectNotification_Click(object sender, EventArgs e)
        {
            ShowEditor("InspectNotification");
        }

        protected void LinkButtonInvitationToTender_Click(object sender, EventArgs e)
        {
            ShowEditor("InvitationToTender");
        }

        protected void LinkButtonInvitationToTenderExtended_Click(object sender, EventArgs e)
        {
            ShowEditor("InvitationToTenderExtended");
        }

        protected void LinkButtonItemOverdue_Click(object sender, EventArgs e)
        {
            ShowEditor("ItemOverdue");
        }

        protected void LinkButtonLibraryChange_Click(object sender, EventArgs e)
        {
            ShowEditor("LibraryChange");
        }

        protected void LinkButtonLoginDetails_Click(object sender, EventArgs e)
        {
            ShowEditor("LoginDetails");
        }

        protected void LinkButtonNCR_Click(object sender, EventArgs e)
        {
            ShowEditor("NCR");
        }

        protected void LinkButtonNegotiate_Click(object sender, EventArgs e)
        {
            ShowEditor("Negotiate");
        }

        protected void LinkButtonPararagraphNotAvailable_Click(object sender, EventArgs e)
        {
            // The key is used as spelled; any other spelling would miss the existing row and
            // create a new one.
            ShowEditor("PararagraphNotAvailable");
        }

        protected void LinkButtonPurchasingApproval_Click(object sender, EventArgs e)
        {
            ShowEditor("PurchasingApproval");
        }

        protected void LinkButtonReminderAlarmDate_Click(object sender, EventArgs e)
        {
            ShowEditor("ReminderAlarmDate");
        }

        protected void LinkButtonSupplementaryAFEOverBudget_Click(object sender, EventArgs e)
        {
            ShowEditor("SupplementaryAFEOverBudget");
        }

        protected void LinkButtonSupplementaryAFERejected_Click(object sender, EventArgs e)
        {
            ShowEditor("SupplementaryAFERejected");
        }

        protected void LinkButtonSupplementaryAFEWithinBudget_Click(object sender, EventArgs e)
        {
            ShowEditor("SupplementaryAFEWithinBudget");
        }

        protected void LinkButtonTeamApproval_Click(object sender, EventArgs e)
        {
            ShowEditor("TeamApproval");
        }

        protected void LinkButtonTenderAvailableToVendor_Click(object sender, EventArgs e)
        {
            ShowEditor("TenderAvailableToVendor");
        }

        protected void LinkButtonTenderAvailableToVendorExtended_Click(object sender, EventArgs e)
        {
            ShowEditor("TenderAvailableToVendorExtended");
        }

        protected void LinkButtonTenderClosed_Click(object sender, EventArgs e)
        {
            ShowEditor("TenderClosed");
        }

        protected void LinkButtonTenderClosedBidsApprovalReady_Click(object sender, EventArgs e)
        {
            ShowEditor("TenderClosedBidsApprovalReady");
        }

        protected void LinkButtonTenderCompletion_Click(object sender, EventArgs e)
        {
            ShowEditor("TenderCompletion");
        }

        protected void LinkButtonTenderOpen_Click(object sender, EventArgs e)
        {
            ShowEditor("TenderOpen");
        }

        protected void LinkButtonTenderPublished_Click(object sender, EventArgs e)
        {
            ShowEditor("TenderPublished");
        }

        protected void LinkButtonTenderRejected_Click(object sender, EventArgs e)
        {
            ShowEditor("TenderRejected");
        }

        protected void LinkButtonTenderResult_Click(object sender, EventArgs e)
        {
            ShowEditor("TenderResult");
        }

        /// <summary>
        /// Hides the editor but leaves hdSelectedTemplate set, so a later language change reopens
        /// the last template.
        /// </summary>
        protected void LinkButtonClose_Click(object sender, EventArgs e)
        {
            PanelEditor.Visible = false;
        }

        /// <summary>
        /// Overwrites the open template for the selected language with the editor's HTML. It issues
        /// only an UPDATE and relies on GetContent having created the row when the template was
        /// opened; if no row matches, the table is unchanged.
        /// </summary>
        protected void LinkButtonSave_Click(object sender, EventArgs e)
        {
            SqlCommand m_SQLCommand = new SqlCommand();

            try
            {
                m_SQLCommand.Connection = new SqlConnection();
                m_SQLCommand.Connection.ConnectionString = Globals.ConnectionString;
                m_SQLCommand.Connection.Open();

                m_SQLCommand.CommandText = "UPDATE MAILTEMPLATE SET TEMPLATE = @Template, UPDATE_TIME=" + Globals.SqlTimeZoneOffset + ", UPDATE_USER_ID=@UserID WHERE NAME = @Name AND LANGUAGE = @Language";
                m_SQLCommand.Parameters.AddWithValue("@Template", RadEditor1.Content);
                m_SQLCommand.Parameters.AddWithValue("@Name", hdSelectedTemplate.Value);
                m_SQLCommand.Parameters.AddWithValue("@Language", dlLanguage.SelectedValue);
                m_SQLCommand.Parameters.AddWithValue("@UserID", this.UserID);
                m_SQLCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                BeldeRen.Debug.Trace(ex.Message);
            }
            finally
            {
                m_SQLCommand.Connection.Close();
                m_SQLCommand = null;
            }

            // Reloads from the database rather than keeping the posted content. If the update
            // failed, the previously stored version reappears in the editor.
            ShowEditor(hdSelectedTemplate.Value);
        }

        /// <summary>
        /// Reloads the open template in the newly chosen language; while no template has been
        /// opened the hidden field is empty and nothing happens.
        /// </summary>
        protected void dlLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (hdSelectedTemplate.Value != "")
            {
                ShowEditor(hdSelectedTemplate.Value);
            }
        }

        /// <summary>
        /// Copies the DEFAULT_TEMPLATE column into TEMPLATE for the open name and language. Without
        /// the update permission the click returns silently.
        /// </summary>
        protected void LinkButtonRestore_Click(object sender, EventArgs e)
        {
            if (!BeldeRen.GroupManager.IsEnable(UserID, (int)BeldeRen.Function.EditMailTemplates, (int)BeldeRen.Permisson.Update))
            {
                return;
            }

            SqlCommand m_SQLCommand = new SqlCommand();

            try
            {
                m_SQLCommand.Connection = new SqlConnection();
                m_SQLCommand.Connection.ConnectionString = Globals.ConnectionString;
                m_SQLCommand.Connection.Open();

                m_SQLCommand.CommandText = "UPDATE MAILTEMPLATE SET TEMPLATE = DEFAULT_TEMPLATE, UPDATE_TIME=" + Globals.SqlTimeZoneOffset + ", UPDATE_USER_ID=@UserID WHERE NAME = @Name AND LANGUAGE = @Language";
                m_SQLCommand.Parameters.AddWithValue("@Name", hdSelectedTemplate.Value);
                m_SQLCommand.Parameters.AddWithValue("@Language", dlLanguage.SelectedValue);
                m_SQLCommand.Parameters.AddWithValue("@UserID", this.UserID);
                m_SQLCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                BeldeRen.Debug.Trace(ex.Message);
            }
            finally
            {
                m_SQLCommand.Connection.Close();
                m_SQLCommand = null;
            }

            // The editor then shows the restored default, read back from the table.
            ShowEditor(hdSelectedTemplate.Value);

        }

    }
}
