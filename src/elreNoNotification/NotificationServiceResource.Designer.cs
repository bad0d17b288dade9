namespace elreNoNotification {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class NotificationServiceResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal NotificationServiceResource() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("elreNoNotification.NotificationServiceResource", typeof(NotificationServiceResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to by.
        /// </summary>
        internal static string By {
            get {
                return ResourceManager.GetString("By", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ""STARTING elreNoNotofication Service Client"".
        /// </summary>
        internal static string DebugStartingMessage {
            get {
                return ResourceManager.GetString("DebugStartingMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reply Could Not Be Delivered.
        /// </summary>
        internal static string DeliveryFailure {
            get {
                return ResourceManager.GetString("DeliveryFailure", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Document.
        /// </summary>
        internal static string Document {
            get {
                return ResourceManager.GetString("Document", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Document.
        /// </summary>
        internal static string DocumentName {
            get {
                return ResourceManager.GetString("DocumentName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ERROR] Alarm Timing: [{0}]. .
        /// </summary>
        internal static string ERRORAlarmTiming {
            get {
                return ResourceManager.GetString("ERRORAlarmTiming", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ERROR] Commissioning: [{0}].
        /// </summary>
        internal static string ERRORCommissioning {
            get {
                return ResourceManager.GetString("ERRORCommissioning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ERROR] Due Commissioning: [{0}].
        /// </summary>
        internal static string ERRORDueCommissioning {
            get {
                return ResourceManager.GetString("ERRORDueCommissioning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ERROR] Due Date Reminder: [{0}].
        /// </summary>
        internal static string ERRORDueDateReminder {
            get {
                return ResourceManager.GetString("ERRORDueDateReminder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ERROR] Due delivery: [{0}].
        /// </summary>
        internal static string ERRORDueDelivery {
            get {
                return ResourceManager.GetString("ERRORDueDelivery", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ERROR]Datail:{0}.
        /// </summary>
        internal static string ERRORGetHeadingParent {
            get {
                return ResourceManager.GetString("ERRORGetHeadingParent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ERROR] Get Heading forward Parent ID: [{0}].
        /// </summary>
        internal static string ERRORGetHeadingParentID {
            get {
                return ResourceManager.GetString("ERRORGetHeadingParentID", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ERROR] Notify Action: [{0}].
        /// </summary>
        internal static string ERRORNotifyAction {
            get {
                return ResourceManager.GetString("ERRORNotifyAction", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ERROR] Overdue Delivery: [{0}].
        /// </summary>
        internal static string ERROROverdueDelivery {
            get {
                return ResourceManager.GetString("ERROROverdueDelivery", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ERROR] POP3 Client: {0}.
        /// </summary>
        internal static string ERRORPop3Client {
            get {
                return ResourceManager.GetString("ERRORPop3Client", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ERROR] Reminder Email Send: [{0}].
        /// </summary>
        internal static string ERRORReminderEmailSend {
            get {
                return ResourceManager.GetString("ERRORReminderEmailSend", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ERROR] Reminder Failure: [{0}].
        /// </summary>
        internal static string ERRORReminderFailure {
            get {
                return ResourceManager.GetString("ERRORReminderFailure", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ERROR] Reminder From String: [{0}].
        /// </summary>
        internal static string ERRORReminderFromString {
            get {
                return ResourceManager.GetString("ERRORReminderFromString", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ERROR] Process Incoming Email [{0}].
        /// </summary>
        internal static string ERRORSendDeliveryFailNotification {
            get {
                return ResourceManager.GetString("ERRORSendDeliveryFailNotification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ERROR] Send Reminder: [{0}].
        /// </summary>
        internal static string ERRORSendReminder {
            get {
                return ResourceManager.GetString("ERRORSendReminder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ERROR] Starting: [{0}].
        /// </summary>
        internal static string ERRORStarting {
            get {
                return ResourceManager.GetString("ERRORStarting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ERROR] Upcomming Commissioning: [{0}].
        /// </summary>
        internal static string ERRORUpcommingCommissioning {
            get {
                return ResourceManager.GetString("ERRORUpcommingCommissioning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ERROR] Upcomming Delivery: [{0}].
        /// </summary>
        internal static string ERRORUpcommingDelivery {
            get {
                return ResourceManager.GetString("ERRORUpcommingDelivery", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ERROR] Processing reply mail: [{0}].
        /// </summary>
        internal static string ERRRORProcessingReplyMail {
            get {
                return ResourceManager.GetString("ERRRORProcessingReplyMail", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to From.
        /// </summary>
        internal static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Started: at [{0}].
        /// </summary>
        internal static string GeneralRemindersSendInfo {
            get {
                return ResourceManager.GetString("GeneralRemindersSendInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &lt;HTML&gt;
        ///
        ///&lt;STYLE&gt;

        ///INPUT, P, H1 { 
        ///	FONT-SIZE: 11pt; FONT-FAMILY: Helvetica, Sans-Serif;
        ///}
        ///
        ///TD, P, BODY { 
        ///	FONT-SIZE: 9pt; FONT-FAMILY: Helvetica, Sans-Serif;
        ///}

        ///&lt;/STYLE&gt;

        ///&lt;BR/&gt;

        ///Dear {0};

        ///&lt;BR/&gt;&lt;BR/&gt;

        ///{1}
        ///
        ///&lt;/HTML&gt;.
        /// </summary>
        internal static string HtmlString {
            get {
                return ResourceManager.GetString("HtmlString", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to In Reply To.
        /// </summary>
        internal static string InReplyTo {
            get {
                return ResourceManager.GetString("InReplyTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to elreNo: ability to open your mail and document status for {0}.
        /// </summary>
        internal static string InternalUserMailNotification {
            get {
                return ResourceManager.GetString("InternalUserMailNotification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Following are Unaccepted Submission(s) in elreNo:.
        /// </summary>
        internal static string InternalUserUnacceptedOptions {
            get {
                return ResourceManager.GetString("InternalUserUnacceptedOptions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 550 (Undeliverable): Message is not delivered to one or more recipients..
        /// </summary>
        internal static string MessageNotDelivered {
            get {
                return ResourceManager.GetString("MessageNotDelivered", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Notification Service Started at [{0}].
        /// </summary>
        internal static string NotificationStartInfo {
            get {
                return ResourceManager.GetString("NotificationStartInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Notification Service Stopped at [{0}].
        /// </summary>
        internal static string NotificationStopInfo {
            get {
                return ResourceManager.GetString("NotificationStopInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Project.
        /// </summary>
        internal static string Project {
            get {
                return ResourceManager.GetString("Project", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Document.
        /// </summary>
        internal static string ProjectDocument {
            get {
                return ResourceManager.GetString("ProjectDocument", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Document.
        /// </summary>
        internal static string ProjectDocumentHeading {
            get {
                return ResourceManager.GetString("ProjectDocumentHeading", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Inspection.
        /// </summary>
        internal static string ProjectInspection {
            get {
                return ResourceManager.GetString("ProjectInspection", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ** Please do not reply to this email **.
        /// </summary>
        internal static string ProposalSubmissionReminder {
            get {
                return ResourceManager.GetString("ProposalSubmissionReminder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to RE:.
        /// </summary>
        internal static string Regarding {
            get {
                return ResourceManager.GetString("Regarding", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ** URGENT: Submission of Technical Proposal Review is One Day Behind Schedule.
        /// </summary>
        internal static string ReminderResultExpectedSubject {
            get {
                return ResourceManager.GetString("ReminderResultExpectedSubject", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reminder Sent at [ {0}] for project [{1}].
        /// </summary>
        internal static string ReminderSentInfo {
            get {
                return ResourceManager.GetString("ReminderSentInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ** URGENT: Submission of Technical Proposal Review is One Day Behind Schedule.
        /// </summary>
        internal static string ReminderSubject {
            get {
                return ResourceManager.GetString("ReminderSubject", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 550 (Undeliverable): Message is not delivered to one or more recipients. 
        ///The reply could not be delivered due to a technical problem in the elreNo system. Your organization has been informed of this.
        ///
        ///elreNo Administrator.
        /// </summary>
        internal static string ReplyCouldNotBeDelivered {
            get {
                return ResourceManager.GetString("ReplyCouldNotBeDelivered", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to General Reminder Sending Process started at [{0}].
        /// </summary>
        internal static string SendGeneralRemindersInfo {
            get {
                return ResourceManager.GetString("SendGeneralRemindersInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sending Mail Notifications.
        /// </summary>
        internal static string SendingNotifications {
            get {
                return ResourceManager.GetString("SendingNotifications", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to elreNo: Please do not reply to this e-mail. 	You have until {0} to upload your proposal for the {1} project. If you fail 	to submit your proposal your firm will be removed from the proposal tracker.
        /// </summary>
        internal static string SendReminderEmail {
            get {
                return ResourceManager.GetString("SendReminderEmail", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to STARTING.
        /// </summary>
        internal static string StartingMessage {
            get {
                return ResourceManager.GetString("StartingMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Starting notification service process.
        /// </summary>
        internal static string StartingProcess {
            get {
                return ResourceManager.GetString("StartingProcess", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unaccepted Submissions.
        /// </summary>
        internal static string UnacceptedSubmissions {
            get {
                return ResourceManager.GetString("UnacceptedSubmissions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unopen Correspondence.
        /// </summary>
        internal static string UnopenedCorrespondence {
            get {
                return ResourceManager.GetString("UnopenedCorrespondence", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Following are Unaccepted Submission(s) from your team in elreNo:.
        /// </summary>
        internal static string VendorUserUnacceptedOptions {
            get {
                return ResourceManager.GetString("VendorUserUnacceptedOptions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to
        ///Following are unread correspondence(s) for your firm in elreNo:.
        /// </summary>
        internal static string VendorUserUnreadMail {
            get {
                return ResourceManager.GetString("VendorUserUnreadMail", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wrote.
        /// </summary>
        internal static string Wrote {
            get {
                return ResourceManager.GetString("Wrote", resourceCulture);
            }
        }
    }
}
