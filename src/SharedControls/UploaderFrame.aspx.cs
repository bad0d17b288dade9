/*
 * Handles file uploads inside a page whose parent window receives the results. On the first
 * request it copies four query-string values into hidden fields and the button text; on later
 * posts it only sets the Uploaded flag, and the hidden fields carry the item ID and attachment
 * type into the upload handler. The upload handler first snapshots Description and Reminder items
 * into a history record, then stores each posted file against the entity chosen by the attachment
 * type. For MapMergeDocument it saves the file into the temp folder instead. It ends by passing an
 * "original|stored|id" list to parent.FileUploaded, or an alert if anything throws.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Telerik.Web.UI;

using BeldeRen;
using BeldeRen.Utils;

namespace SharedControls
{
    public partial class UploaderFrame : BasePage
    {

        protected string m_UploadType = String.Empty;
        #region events

        /// <summary>
        /// Gets the string for file size.
        /// </summary>
        /// <value>The string for file size.</value>
        protected string GetStringForFileSize
        {
            get
            {
                // Places Globals.MaxFileUploadSize into the {0} slot of the localized
                // AlertMaxFileUpload text.
                return string.Format(GetStringFromResource("AlertMaxFileUpload"), Globals.MaxFileUploadSize);
            }
        }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Login is enforced before any control or query-string value is touched.
            RequireLogin();
            
            RadProgressArea1.Skin = this.Skin(false, false);
            RadUpload1.Skin = this.Skin(false, false);

            // On a post the query string is not read again; the hidden fields filled on the first
            // request keep their values through the post.
            if (Page.IsPostBack)
            {
                Uploaded.Value = "true";
                return;
            }
            // All four parameters must be present; if any is missing the hidden fields stay empty,
            // and the integer conversions in btnUploadFile_Click throw into its alert branch.
            if (Request.QueryString["ShowUploadButton"] != null &&
                Request.QueryString["ItemID"] != null &&
                Request.QueryString["AttachmentType"] != null &&
                Request.QueryString["FileUploadID"] != null)
            {
                hdControlID.Value = Request.QueryString["FileUploadID"];
                hdItemID.Value = Request.QueryString["ItemID"];
                btnUploadFile.Text = Request.QueryString["ShowUploadButton"];
                hdAttachmentType.Value = Request.QueryString["AttachmentType"];
                // For correspondence attachments the upload button is hidden.
                if (Convert.ToInt32(hdAttachmentType.Value) == (int)AttachmentType.Correspondence)
                {
                    btnUploadFile.Visible = false;
                }
                // Map merge documents are limited to a single file input.
                if (Convert.ToInt32(hdAttachmentType.Value) == (int)AttachmentType.MapMergeDocument)
                {
                    RadUpload1.MaxFileInputsCount = 1;
                }
            }


        }
        /// <summary>
        /// Handles the Click event of the Button1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Button1_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Handles the Click event of the btnUploadFile control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void btnUploadFile_Click(object sender, EventArgs e)
        {
            StringBuilder sb;
            string fileName;
            string originalFileName;
            try
            {
                sb = new StringBuilder();
                fileName = "";

                originalFileName = "";
                #region Create a New Version For Changing Files
                // Before a description gets new files, the heading is copied into a history record
                // along with its current attachments, so the history keeps the set as it was
                // before this upload.
                if (Convert.ToInt32(hdAttachmentType.Value) == (int)AttachmentType.Description)
                {
                    Heading thisHeading = new Heading(Convert.ToInt32(hdItemID.Value), "");
                    HeadingHistory thisHistory = null;
                    thisHistory = thisHeading.AddToHistory();
                    Attachments attachments2 = new Attachments(thisHistory, false);
                    attachments2.CopyAttachmentsToHeadingHistory(thisHeading.ID, thisHistory.ID);
                }
                // A reminder history entry is added, then the list is sorted by ID ascending and
                // the last entry, the one with the highest ID, receives copies of the reminder's
                // current attachments.
                if (Convert.ToInt32(hdAttachmentType.Value) == (int)AttachmentType.Reminder)
                {
                    Reminder thisReminder = new Reminder(Convert.ToInt32(hdItemID.Value), "");
                    ReminderHistories thisHistory = new ReminderHistories(thisReminder.ID, UserID, true);
                    thisHistory.Add();
                    thisHistory.SortField = "ID";
                    thisHistory.SortOrder = SortOrder.Asc;
                    thisHistory.Sort();
                    ReminderHistory item = thisHistory[thisHistory.Count - 1];
                    Attachments attachments = new Attachments(item, false);
                    attachments.CopyAttachmentsToReminderHistory(thisReminder.ID, item.ID);
                }


                #endregion

                // File inputs left empty arrive with an empty FileName and are skipped without
                // adding an entry.
                if (Request.Files.Count > 0)
                {
                    for (int itemcount = 0; itemcount < Request.Files.Count; itemcount++)
                    {

                        if (Request.Files[itemcount].FileName != "")
                        {
                            // Keeps only the part after the last backslash; for example
                            // "C:\docs\a'b#1.pdf" gives originalFileName "a'b#1.pdf" and fileName
                            // "ab_1.pdf".
                            originalFileName = Request.Files[itemcount].FileName.Substring(Request.Files[itemcount].FileName.LastIndexOf('\\') + 1);
                            fileName = originalFileName.Replace("'", "").Replace("?", "_").Replace("#", "_");
                            Attachment attachment = null;
                            // The whole upload is read into f, which both the library branch and
                            // the shared attachment step store.
                            byte[] f = new byte[Request.Files[itemcount].InputStream.Length];
                            Request.Files[itemcount].InputStream.Read(f, 0, (int)Request.Files[itemcount].InputStream.Length);
                            Response response = null;

                            // fileID stays 0 for types that create no record, such as
                            // MapMergeDocument and MapMergeTemplate.
                            var fileID = 0;
                            switch ((AttachmentType)(Convert.ToInt32(hdAttachmentType.Value)))
                            {
                                case AttachmentType.Reminder:
                                    Reminder reminder = new Reminder(Convert.ToInt32(hdItemID.Value), "");
                                    attachment = reminder.ReminderAttachments.Add(originalFileName, "");
                                    // This script is registered once for each reminder file, in
                                    // addition to the final parent.FileUploaded call.
                                    RegisterJavaScript("parent.ReminderProperties.FileUploaded(); ");
                                    break;
                                case AttachmentType.MapMergeDocument:
                                    // Backslashes are turned into slashes first so GetFileName
                                    // drops any directory part. A blocked extension throws, which
                                    // jumps to the catch alert and stops processing of the
                                    // remaining files.
                                    string strSaveLocation = Globals.PathOnDisk(Page.ResolveUrl("~/temp"));
                                    fileName = System.IO.Path.GetFileName(fileName.Replace("\\", "/"));
                                    if (IsServerScriptFile(fileName))
                                    {
                                        throw new InvalidOperationException("File type is not allowed.");
                                    }
                                    string strFullPath = strSaveLocation + "\\" + fileName;
                                    // Separators are normalized and doubled slashes collapsed
                                    // before saving.
                                    Request.Files[itemcount].SaveAs(strFullPath.Replace(@"\", "/").Replace("//", "/"));

                                    break;
                                case AttachmentType.MapMergeTemplate:
                                    if (Request.Files[itemcount].FileName.Substring(Request.Files[itemcount].FileName.LastIndexOf('.'))
                            == ".rpt")
                                    {

                                    }
                                    break;
                                case AttachmentType.AttachmentLibrary:
                                    int intAttachmentLibraryRootID = 0;
                                    // The library root comes from the FMNode session value and
                                    // defaults to 0 when it is absent.
                                    if (Session["FMNode"] != null)
                                    {
                                        intAttachmentLibraryRootID = Convert.ToInt32(Session["FMNode"]);
                                    }
                                    AttachmentLibraries oAttachmentLibraries = new AttachmentLibraries(intAttachmentLibraryRootID, true);
                                    AttachmentLibrary oAttachmentLibrary = oAttachmentLibraries.Add(originalFileName, "");
                                    // Library entries are a different type from attachment, so
                                    // their bytes and content type are set here rather than in the
                                    // shared step below.
                                    oAttachmentLibrary.AttachFile = f;
                                    oAttachmentLibrary.ContentType = Request.Files[itemcount].ContentType;
                                    fileID = oAttachmentLibrary.ID;
                                    break;
                                case AttachmentType.Correspondence:

                                    Correspondence thisCorrespondence = new Correspondence(Convert.ToInt32(hdItemID.Value), "");
                                    attachment = thisCorrespondence.CorrespondAttachments.Add(originalFileName, "");
                                    break;

                                case AttachmentType.Response:
                                    response = new Response(Convert.ToInt32(hdItemID.Value), "");
                                    attachment = response.ResponseAttachments.Add(originalFileName, "");
                                    break;

                                case AttachmentType.Description:
                                    Heading description = new Heading(Convert.ToInt32(hdItemID.Value), "");
                                    // Description, Project, Paragraph and Job pass the cleaned
                                    // fileName as the second argument, while Reminder,
                                    // Correspondence and Response pass "".
                                    attachment = description.Attachments.AddDeliveringAttachment(originalFileName, fileName);
                                    break;
                                case AttachmentType.Project:
                                    Project project = new Project(Convert.ToInt32(hdItemID.Value), "");
                                    attachment = project.Attachments.AddProjectAttachment(originalFileName, fileName);
                                    break;

                                case AttachmentType.Paragraph:
                                    ParagraphDetail pd = new ParagraphDetail(Convert.ToInt32(hdItemID.Value), "");
                                    attachment = pd.Attachments.Add(originalFileName, fileName);
                                    break;
                                case AttachmentType.Job:
                                    Job job = new Job(Convert.ToInt32(hdItemID.Value), "");
                                    attachment = job.JobAttachments.Add(originalFileName, fileName);
                                    break;

                            }
                            // This shared step runs only for branches that set attachment. It
                            // stores the bytes, the content type and the update user and time, and
                            // it takes the new record's ID.
                            if (attachment != null)
                            {
                                attachment.AttachFile = f;
                                attachment.ContentType = Request.Files[itemcount].ContentType;
                                fileID = attachment.ID;

                                attachment.UpdateUserId = UserID;
                                attachment.UpdateTime = Globals.TimeZoneOffSet;
                            }

                            sb.AppendFormat("{0}|{1}|{2}", originalFileName, fileName, fileID);
                            // A ";" follows every entry except the one at the last index of
                            // Request.Files.
                            if (itemcount < Request.Files.Count - 1)
                            {
                                sb.Append(";");
                            }
                        }
                    }
                }
                // The list is encoded for a single-quoted JavaScript string; for example, two
                // files give parent.FileUploaded('a.pdf|a.pdf|12;b.txt|b.txt|13').
                string strClickScript = "parent.FileUploaded('" + HttpUtility.JavaScriptStringEncode(sb.ToString()) + "'); ";

                RegisterJavaScript(strClickScript);
            }
            catch (Exception ex)
            {
                // The localized error label comes first, then the exception message, with
                // backslashes turned into slashes and single quotes escaped so the alert string
                // stays intact.
                string strClickScript = string.Format("alert('{1} {0}'); ", ex.Message.Replace("\\", "/").Replace("'", "\\'"), GetLocalResourceObject("LabelMsg.ErrorUploading").ToString());
                RegisterJavaScript(strClickScript);
            }
        }

        /// <summary>
        /// Returns true when the extension is in the blocked list. The comparison ignores case, so
        /// ".ASPX" matches.
        /// </summary>
        private static bool IsServerScriptFile(string name)
        {
            string[] blocked = { ".aspx", ".asp", ".ashx", ".asmx", ".ascx", ".asax", ".axd", ".svc", ".cshtml", ".vbhtml", ".config", ".master", ".shtml", ".stm", ".shtm", ".php", ".cer", ".cdx", ".asa", ".soap", ".rem", ".cs", ".vb", ".exe", ".dll", ".bat", ".cmd" };
            // Trailing dots and spaces are trimmed first, so names like "x.aspx." or "x.aspx "
            // still yield ".aspx".
            string ext = System.IO.Path.GetExtension(name.TrimEnd('.', ' '));
            foreach (string b in blocked)
            {
                if (string.Equals(ext, b, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
