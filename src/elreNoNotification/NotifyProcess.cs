/*
 * Runs one notification pass over the system. For each open project it finds headings whose
 * accepted response promises delivery or commissioning 30 days from now, today, or 7 days ago. It
 * turns the matches into HTML blocks grouped by document and mails them to client and vendor users
 * who hold the Dates execute permission. It then sends bid reminders for projects open for bid,
 * fires custom reminders when the EFv1 product feature is on, and mails internal users about bids
 * due for submission or awaiting a result. Sends are spaced by one-second pauses, and most helpers
 * trap their own exceptions, trace them and return empty text.
 */
using System;
using System.Collections;
using System.Text;
using System.Threading;
using System.Globalization;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using System.Web;

namespace elreNoNotification
{
    /// <summary>
    /// A new pass runs on each Start call. The only field is the Started flag, so projects,
    /// recipients and matches are loaded afresh every time.
    /// </summary>
    public class NotifyProcess
    {
        /// <summary>
        /// Start sets this to true as soon as it begins, and nothing in this class clears it.
        /// Callers can read or reset it through Started.
        /// </summary>
        private bool m_Started;

        public NotifyProcess()
        {
        }

        /// <summary>
        /// Steps run in a fixed order: project notifications, then bid reminders, custom alarms and
        /// due reminders. Start itself has no try block. Errors inside the builder methods become
        /// empty or partial text, but an exception from the project or user lists, a permission
        /// check or a TSMail call made here ends the rest of the pass.
        /// </summary>
        public void Start()
        {
            // Set before any text is built, so text looked up through the UI culture uses the
            // default language. Each helper sets it again because they can also run on their own.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
            m_Started = true;

            CheckProjectUnopenProcess tempProcess = new CheckProjectUnopenProcess();
            tempProcess.Start();

            // Status is checked again below, so projects returned in any state other than Open are
            // skipped.
            Projects tempOpenProjects = new Projects(1, ProjectOption.ForBidOrEvaluation, true); // Get all the projects that are openned  for bid
            foreach (Project project in tempOpenProjects)
            {
                if (project.Status == ProjectStatusType.Open)
                {
                    Debug.Trace(string.Format(NotificationServiceResource.SendingNotifications, project.Name));
                    string strOverdueNotification = "";
                    string strOverdueCommNotification = "";
                    string strUpcommingNotification = "";
                    string strDueNotification = "";
                    string strUpcommingCommNotification = "";
                    string strDueCommNotification = "";

                    // All six bodies are built once per project, before recipients are loaded, so
                    // every recipient of a project gets the same text. Each builder starts from ""
                    // and returns "" when nothing matched or it failed early.
                    strUpcommingNotification = NotifyUpcommingDelivery(project);
                    strDueNotification = NotifyDueDelivery(project);
                    strUpcommingCommNotification = NotifyUpcommingCommisioning(project);
                    strDueCommNotification = NotifyDueCommisioning(project);
                    strOverdueNotification = NotifyOverdueDelivery(project);
                    strOverdueCommNotification = NotifyOverdueComissioning(project);

                    // Both lists include the AdminProject option. A link matching it may come back
                    // in both lists, and the two loops below do not remove duplicates.
                    UserProjectRoleLinkList ClientUsers = new UserProjectRoleLinkList(1, project.ID, project.VendorUnitID, true, UserProjectRoleLinkOption.ClientProject | UserProjectRoleLinkOption.EvaluatorProject | UserProjectRoleLinkOption.AdminProject);
                    UserProjectRoleLinkList VendorUsers = new UserProjectRoleLinkList(1, project.ID, project.VendorUnitID, true, UserProjectRoleLinkOption.VendorProject | UserProjectRoleLinkOption.AdminProject);

                    foreach (UserProjectRoleLink UserLink in ClientUsers)
                    {
                        // Checked per link for this project only. A user without Execute on
                        // Function.Dates gets none of the six mails, even when bodies exist.
                        if (RoleManager.IsEnable(UserLink.UserID, project.ID, Function.Dates, Permisson.Execute))
                        {
                            User tempUser = new User(UserLink.UserID, "");

                            // The builders never return null, so CompareTo("") != 0 simply means
                            // the body has at least one matched heading.
                            if (strUpcommingNotification.CompareTo("") != 0)
                            {
                                // The date passed is today plus 30 days, the same offset
                                // NotifyUpcommingDelivery matches on. For example, a run on 1
                                // March passes 31 March.
                                TSMail.SendUpcommingDeliveryNotification(tempUser, project, strUpcommingNotification, Globals.TimeZoneOffSet.AddDays(30));
                                // The pause follows every send. With all six bodies present and 10
                                // permitted users in a list, that list alone waits 60 seconds.
                                Thread.Sleep(1000);
                            }

                            if (strDueNotification.CompareTo("") != 0)
                            {
                                TSMail.SendDueDateDeliveryNotification(tempUser, project, strDueNotification);
                                Thread.Sleep(1000);
                            }

                            if (strUpcommingCommNotification.CompareTo("") != 0)
                            {
                                TSMail.SendUpcommingCommissioningNotification(tempUser, project, strUpcommingCommNotification, Globals.TimeZoneOffSet.AddDays(30));
                                Thread.Sleep(1000);
                            }

                            if (strDueCommNotification.CompareTo("") != 0)
                            {
                                TSMail.SendDueDateCommissioningNotification(tempUser, project, strDueCommNotification);
                                Thread.Sleep(1000);
                            }

                            if (strOverdueNotification.CompareTo("") != 0)
                            {
                                TSMail.SendOverdueDeliveryNotification(tempUser, project, strOverdueNotification);
                                Thread.Sleep(1000);
                            }

                            if (strOverdueCommNotification.CompareTo("") != 0)
                            {
                                TSMail.SendOverdueCommissioningNotification(tempUser, project, strOverdueCommNotification);
                                Thread.Sleep(1000);
                            }
                        }
                    }

                    // Mirrors the client loop step for step. A change to the sends or their order
                    // must be made in both loops.
                    foreach (UserProjectRoleLink UserLink in VendorUsers)
                    {
                        if (RoleManager.IsEnable(UserLink.UserID, project.ID, Function.Dates, Permisson.Execute))
                        {
                            User tempUser = new User(UserLink.UserID, "");

                            if (strUpcommingNotification.CompareTo("") != 0)
                            {
                                TSMail.SendUpcommingDeliveryNotification(tempUser, project, strUpcommingNotification, Globals.TimeZoneOffSet.AddDays(30));
                                Thread.Sleep(1000);
                            }

                            if (strDueNotification.CompareTo("") != 0)
                            {
                                TSMail.SendDueDateDeliveryNotification(tempUser, project, strDueNotification);
                                Thread.Sleep(1000);
                            }

                            if (strUpcommingCommNotification.CompareTo("") != 0)
                            {
                                TSMail.SendUpcommingCommissioningNotification(tempUser, project, strUpcommingCommNotification, Globals.TimeZoneOffSet.AddDays(30));
                                Thread.Sleep(1000);
                            }

                            if (strDueCommNotification.CompareTo("") != 0)
                            {
                                TSMail.SendDueDateCommissioningNotification(tempUser, project, strDueCommNotification);
                                Thread.Sleep(1000);
                            }

                            if (strOverdueNotification.CompareTo("") != 0)
                            {
                                TSMail.SendOverdueDeliveryNotification(tempUser, project, strOverdueNotification);
                                Thread.Sleep(1000);
                            }

                            if (strOverdueCommNotification.CompareTo("") != 0)
                            {
                                TSMail.SendOverdueCommissioningNotification(tempUser, project, strOverdueCommNotification);
                                Thread.Sleep(1000);
                            }
                        }
                    }
                }
            }

            // Open the internal users reminders funtionality

            Projects oOpenProjects = new Projects(1, ProjectOption.ForBid, true); // Get all the projects open for bid
            // This list uses ForBid rather than the ForBidOrEvaluation list above, and
            // sendReminder filters it on Open status again.
            sendReminder(oOpenProjects);
            // Runs only when the EFv1 product feature is enabled; otherwise it does nothing.
            AlarmTiming();

            // Runs last. It is not gated by any project loop and goes through every internal user.
            SendProjectDueReminder();
        }

        /// <summary>
        /// Reads and writes m_Started directly, with no locking.
        /// </summary>
        public bool Started
        {
            get { return m_Started; }
            set { m_Started = value; }
        }

        /// <summary>
        /// Finds headings whose promised delivery date plus 7 days is today. A promise of 1 March
        /// matches only on a run made on 8 March, so a day with no run sends nothing for that
        /// promise. Returns one HTML block per document with at least one match.
        /// </summary>
        private string NotifyOverdueDelivery(Project oProject)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
            string strNotification = "";

            try
            {
                //detail first 
                Documents docs = new Documents(oProject.ID, 0, true);
                // Loads the project's documents. The headings of each document are then scanned on
                // their own.
                foreach (Document tempDoc in docs)
                {
                    Headings headings = new Headings(tempDoc, true, true);
                    bool lineFound = false;
                    string strLines = "";

                    foreach (Heading tempHeading in headings)
                    {
                        // Only headings flagged to show a required date are considered.
                        // ReqDateShow must be true before any response is loaded.
                        if (tempHeading.ReqDateShow)
                        {
                            // A heading with a recorded DelDate counts as delivered and is
                            // skipped.
                            if (tempHeading.DelDate == DateTime.MinValue)
                            {
                                // A new Responses loader and one lookup are made for every
                                // qualifying heading, so the cost grows with the number of
                                // headings.
                                Responses oResponses = new Responses(1);
                                Response oResponse = oResponses.LoadAcceptedResponseByHeading(tempHeading.ID, oProject.ID);
                                // Skips headings with no accepted response, or with an accepted
                                // response whose promised date is unset.
                                if ((oResponse != null) && (oResponse.PromDate != DateTime.MinValue))
                                {
                                    // Both sides are compared as dates (DateTime equality compares
                                    // ticks, and TimeZoneOffSet carries the time of day).
                                    if ((oResponse.PromDate.AddDays(7).Date == Globals.TimeZoneOffSet.Date)
                                          && (tempHeading.DelDate == DateTime.MinValue)
                                          && (tempHeading.CompletedDate == DateTime.MinValue))
                                    {
                                        // GetHeadingParent returns the heading's path below its
                                        // document as " - Parent - Child". Each match becomes one
                                        // line ending in a break.
                                        strLines += GetHeadingParent(tempHeading, "") + "<br>";
                                        lineFound = true;
                                    }
                                }
                            }
                        }
                    }

                    // A document with no match adds nothing, so the body never holds a document
                    // title with no lines under it.
                    if (lineFound)
                    {
                        // The document name is HTML-encoded because it goes into HTML markup. The
                        // block is a bold title line, the heading lines, and then a blank line.
                        strNotification += "<strong>" + NotificationServiceResource.DocumentName + ": " + HttpUtility.HtmlEncode(tempDoc.Name) + "</strong><br>" + strLines + "<br>";
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure loses the document being scanned, but blocks already appended for
                // earlier documents are still returned. The caller can therefore get a partial
                // body.
                Debug.Trace(string.Format(NotificationServiceResource.ERROROverdueDelivery, ex.Message));
            }

            return strNotification;
        }

        /// <summary>
        /// Builds a heading's path by walking up ParentID links. Each heading whose ParentID is not
        /// 0 has " - Name" put in front of the text so far, and the top heading, whose ParentID is
        /// 0, adds nothing. For example, with B under A under document D, a call on B gives " - B",
        /// then " - A - B" at A, and returns " - A - B" at D. The walk relies on every ParentID
        /// chain ending at 0.
        /// </summary>
        private string GetHeadingParent(Heading oHeading, string strHeading)
        {
            try
            {
                if (oHeading.ParentID != 0)
                {
                    // The name goes in front of the collected text, so the result reads from the
                    // outermost heading down to the one first passed in.
                    strHeading = " - " + HttpUtility.HtmlEncode(oHeading.Name) + strHeading;
                    // Each level loads the parent fresh by ID, so the number of loads equals the
                    // heading's depth below its document.
                    Heading oParentHeading = new Heading(oHeading.ParentID, "");
                    return GetHeadingParent(oParentHeading, strHeading);
                }

                return strHeading;
            }
            catch (Exception ex)
            {
                // On failure the whole path is lost and "" is returned. The caller still appends a
                // break, so that match shows as a blank line.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
                Debug.Trace(string.Format(NotificationServiceResource.ERRORGetHeadingParent, ex.Message));
            }

            return "";
        }

        /// <summary>
        /// Matches headings whose promised delivery date falls on today plus 30 days, by date only.
        /// A run on 1 March matches promises for 31 March. Completed headings, headings with a
        /// DelDate and headings with no accepted promise are skipped.
        /// </summary>
        private string NotifyUpcommingDelivery(Project oProject)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
            string strNotification = "";

            try
            {
                //detail first 
                Documents docs = new Documents(oProject.ID, 0, true);
                foreach (Document tempDoc in docs)
                {
                    Headings headings = new Headings(tempDoc, true, true);
                    bool lineFound = false;
                    string strLines = "";

                    foreach (Heading tempHeading in headings)
                    {
                        // CompletedDate equal to DateTime.MinValue means no completion date is
                        // recorded. Only open headings that show a required date go on.
                        if ((tempHeading.CompletedDate.CompareTo(DateTime.MinValue) == 0) && tempHeading.ReqDateShow)
                        {
                            if (tempHeading.DelDate == DateTime.MinValue)
                            {
                                Responses oResponses = new Responses(1);
                                Response oResponse = oResponses.LoadAcceptedResponseByHeading(tempHeading.ID, oProject.ID);
                                if ((oResponse!=null) && (oResponse.PromDate != DateTime.MinValue))
                                {
                                    // Only the Date parts are compared, so the time of day on
                                    // either side does not matter. An exact match on the 30th day
                                    // is needed; 29 or 31 days away do not match.
                                    if (Globals.TimeZoneOffSet.AddDays(30).Date == oResponse.PromDate.Date)
                                    {
                                        strLines += GetHeadingParent(tempHeading, "") + "<br>";
                                        lineFound = true;
                                    }
                                }
                            }
                        }
                    }

                    if (lineFound)
                    {
                        strNotification += "<strong>" + NotificationServiceResource.DocumentName + ": " + HttpUtility.HtmlEncode(tempDoc.Name) + "</strong><br>" + strLines + "<br>";
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Trace(string.Format(NotificationServiceResource.ERRORUpcommingDelivery, ex.Message));
            }

            return strNotification;
        }

        /// <summary>
        /// Matches open headings whose accepted promised delivery date is today, by date only.
        /// Produces the same document-grouped HTML as the other builders.
        /// </summary>
        private string NotifyDueDelivery(Project oProject)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
            string strNotification = "";

            try
            {
                //detail first 
                Documents docs = new Documents(oProject.ID, 0, true);
                foreach (Document tempDoc in docs)
                {
                    Headings headings = new Headings(tempDoc, true, true);
                    bool lineFound = false;
                    string strLines = "";

                    foreach (Heading tempHeading in headings)
                    {
                        if ((tempHeading.CompletedDate.CompareTo(DateTime.MinValue) == 0) && tempHeading.ReqDateShow)
                        {
                            if (tempHeading.DelDate == DateTime.MinValue)
                            {
                                Responses oResponses = new Responses(1);
                                Response oResponse = oResponses.LoadAcceptedResponseByHeading(tempHeading.ID, oProject.ID);
                                    if ((oResponse!=null) && (oResponse.PromDate != DateTime.MinValue))
                                {
                                    // Equality of the Date parts means any promise time on today's
                                    // date matches.
                                    if (Globals.TimeZoneOffSet.Date == oResponse.PromDate.Date)
                                        {
                                            strLines += GetHeadingParent(tempHeading, "") + "<br>";
                                            lineFound = true;
                                        }
                                    }
                            }
                        }
                    }
                    if (lineFound)
                    {
                        strNotification += "<strong>" + NotificationServiceResource.DocumentName + ": " + HttpUtility.HtmlEncode(tempDoc.Name) + "</strong><br>" + strLines + "<br>";
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Trace(string.Format(NotificationServiceResource.ERRORDueDelivery, ex.Message));
            }

            return strNotification;
        }

        /// <summary>
        /// Works like NotifyOverdueDelivery, but uses the commissioning fields: ReqComDateShow,
        /// ComDate and PromComDate. It matches promises that fell 7 days before today.
        /// </summary>
        private string NotifyOverdueComissioning(Project oProject)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
            string strNotification = "";

            try
            {
                //detail first 
                Documents docs = new Documents(oProject.ID, 0, true);
                foreach (Document tempDoc in docs)
                {
                    Headings headings = new Headings(tempDoc, true, true);
                    bool lineFound = false;
                    string strLines = "";
                    foreach (Heading tempHeading in headings)
                    {
                        // Unlike the delivery version, completed headings are filtered out here,
                        // before any response is loaded.
                        if ((tempHeading.CompletedDate.CompareTo(DateTime.MinValue) == 0) && tempHeading.ReqComDateShow)
                        {
                            // A recorded ComDate means commissioning took place, so the heading is
                            // skipped.
                            if (tempHeading.ComDate == DateTime.MinValue)
                            {
                                Responses oResponses = new Responses(1);
                                Response oResponse = oResponses.LoadAcceptedResponseByHeading(tempHeading.ID, oProject.ID);
                                    if ((oResponse!=null) && (oResponse.PromComDate != DateTime.MinValue))
                                {
                                    // A PromComDate of 3 March matches only on a run dated 10
                                    // March.
                                    if ((oResponse.PromComDate.AddDays(7).Date == Globals.TimeZoneOffSet.Date)
                                        && (tempHeading.ComDate == DateTime.MinValue)
                                        && (tempHeading.CompletedDate == DateTime.MinValue))
                                        {
                                            strLines += GetHeadingParent(tempHeading, "") + "<br>";
                                            lineFound = true;
                                        }
                                    }
                            }
                        }
                    }
                    if (lineFound)
                    {
                        strNotification += "<strong>" + NotificationServiceResource.DocumentName + ": " + HttpUtility.HtmlEncode(tempDoc.Name) + "</strong><br>" + strLines + "<br>";
                    }
                }
            }
            catch (Exception ex)
            {
                // Uses the general commissioning error text, and any blocks built for earlier
                // documents are kept.
                Debug.Trace(string.Format(NotificationServiceResource.ERRORCommissioning, ex.Message));
            }

            return strNotification;
       }

        /// <summary>
        /// Matches open headings whose accepted promised commissioning date is exactly today plus
        /// 30 days, by date only.
        /// </summary>
        private string NotifyUpcommingCommisioning(Project oProject)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
            string strNotification = "";

            try
            {
                //detail first 
                Documents docs = new Documents(oProject.ID, 0, true);
                foreach (Document tempDoc in docs)
                {
                    Headings headings = new Headings(tempDoc, true, true);
                    bool lineFound = false;
                    string strLines = "";
                    foreach (Heading tempHeading in headings)
                    {
                        if ((tempHeading.CompletedDate.CompareTo(DateTime.MinValue) == 0) && tempHeading.ReqComDateShow)
                        {
                            if (tempHeading.ComDate == DateTime.MinValue)
                            {
                                Responses oResponses = new Responses(1);
                                Response oResponse = oResponses.LoadAcceptedResponseByHeading(tempHeading.ID, oProject.ID);
                                    if ((oResponse!=null) && (oResponse.PromComDate != DateTime.MinValue))
                                {
                                    // Today plus 30 days must equal the promise date; for example,
                                    // a run on 1 May matches 31 May.
                                    if (Globals.TimeZoneOffSet.AddDays(30).Date == oResponse.PromComDate.Date)
                                        {
                                            strLines += GetHeadingParent(tempHeading, "") + "<br>";
                                            lineFound = true;
                                        }
                                    }
                            }
                        }
                    }
                    if (lineFound)
                    {
                        strNotification += "<strong>" + NotificationServiceResource.DocumentName + ": " + HttpUtility.HtmlEncode(tempDoc.Name) + "</strong><br>" + strLines + "<br>";
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Trace(string.Format(NotificationServiceResource.ERRORUpcommingCommissioning, ex.Message));
            }

            return strNotification;
        }

        /// <summary>
        /// Matches open headings whose accepted promised commissioning date is today, by date only.
        /// </summary>
        private string NotifyDueCommisioning(Project oProject)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
            string strNotification = "";

            try
            {
                //detail first 
                Documents docs = new Documents(oProject.ID, 0, true);
                foreach (Document tempDoc in docs)
                {
                    Headings headings = new Headings(tempDoc, true, true);
                    bool lineFound = false;
                    string strLines = "";
                    foreach (Heading tempHeading in headings)
                    {
                        if ((tempHeading.CompletedDate.CompareTo(DateTime.MinValue) == 0) && tempHeading.ReqComDateShow)
                        {
                            if (tempHeading.ComDate == DateTime.MinValue)
                            {
                                Responses oResponses = new Responses(1);
                                Response oResponse = oResponses.LoadAcceptedResponseByHeading(tempHeading.ID, oProject.ID);
                                if ((oResponse != null) && (oResponse.PromComDate != DateTime.MinValue))
                                {
                                    // Only the Date parts are compared, so the time of day is
                                    // ignored.
                                    if (Globals.TimeZoneOffSet.Date == oResponse.PromComDate.Date)
                                        {
                                            strLines += GetHeadingParent(tempHeading, "") + "<br>";
                                            lineFound = true;
                                        }
                                    }
                            }
                        }
                    }
                    if (lineFound)
                    {
                        strNotification += "<strong>" + NotificationServiceResource.DocumentName + ": " + HttpUtility.HtmlEncode(tempDoc.Name) + "</strong><br>" + strLines + "<br>";
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Trace(string.Format(NotificationServiceResource.ERRORDueCommissioning, ex.Message));
            }

            return strNotification;
        }

        /// <summary>
        /// One try block wraps the whole loop, so an exception for one project stops reminders for
        /// every project after it in the list.
        /// </summary>
        private void sendReminder(Projects oProjects)
        {
            try
            {
                foreach (Project tempProject in oProjects)
                {
                    // Projects that are not Open are skipped even though the list was loaded for
                    // bids.
                    if (tempProject.Status == ProjectStatusType.Open)
                    {
                        Notify.SendReminder(tempProject);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Trace(string.Format(NotificationServiceResource.ERRORSendReminder, ex.Message));
            }
        }

        /// <summary>
        /// For each internal user, sends up to two template mails. One lists projects whose bid is
        /// due within Globals.SendReminderDaysEarly days; the other lists projects whose bid result
        /// is expected within that window. Loading users and projects is outside any try block, so
        /// an exception there ends the method and the rest of Start.
        /// </summary>
        private void SendProjectDueReminder()
        {
            //Get all the users of the system
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
            Users allUsers = new Users(1);
            allUsers.LoadInternalUsers();

            foreach (User tempUser in allUsers)
            {
                // One collection per user is used for both loads below. Each Load call returns a
                // count, and the table is built from the collection right after that load.
                Projects projects = new Projects(tempUser.ID); 

                // A count of 0 means no mail of this kind for the user.
                if (projects.LoadBidToBeSubmittedInDays(tempUser.ID, Globals.SendReminderDaysEarly) > 0)
                {
                    Hashtable emailData = new Hashtable();
                    // FULLNAME and REMINDERITEM are the keys filled into the ProjectsSubmitByDate
                    // template.
                    emailData.Add("FULLNAME", HttpUtility.HtmlEncode(tempUser.fullName));

                    StringBuilder sb = new StringBuilder();
                    sb.Append("<table border=0 width=400px>");

                    foreach (Project project in projects)
                    {
                        // The date format is applied with the thread's CurrentCulture, which is
                        // never set here; only CurrentUICulture is. For example, 5 March 2024
                        // prints as "05 Mar 2024" under an English culture.
                        sb.AppendFormat("<tr><td>{0}</td><td>: {1}</td></tr>", HttpUtility.HtmlEncode(project.Name), project.SubmitByDate.ToString("dd MMM yyyy"));
                    }

                    sb.Append("</table>");
                    emailData.Add("REMINDERITEM", sb.ToString());

                    Debug.Trace(NotificationServiceResource.SendReminderEmail);
                    // The inner catch traces the failed send with the user's name and business
                    // unit, so the loop goes on to the next user. The outer catch covers the
                    // subject lookup.
                    try
                    {
                        string strSubject = NotificationServiceResource.ProposalSubmissionReminder; // Proposal submission reminder

                        try
                        {
                            TSMail.SendMailFromTemplate(1, tempUser.ID, emailData, "ProjectsSubmitByDate", strSubject, "", "");
                        }
                        catch (Exception ex)
                        {
                            Debug.Trace(string.Format(NotificationServiceResource.ERRORReminderFailure, tempUser.fullName, tempUser.BusinessUnitName, ex.Message));
                        }

                    }
                    catch (Exception ex)
                    {
                        Debug.Trace(string.Format(NotificationServiceResource.ERRORDueDateReminder, ex.Message));
                    }

                    Debug.Trace(NotificationServiceResource.ReminderSentInfo);
                    // The one-second pause follows each attempted mail, even a failed one.
                    Thread.Sleep(1000);
                }

                // Same pattern as above, but for projects whose bid decision is expected within
                // the window; it is sent with the ProjectsResultExpected template.
                if (projects.LoadBidDecisionExpectedInDays(tempUser.ID, Globals.SendReminderDaysEarly) > 0)
                {
                    Hashtable emailData = new Hashtable();
                    emailData.Add("FULLNAME", HttpUtility.HtmlEncode(tempUser.fullName));

                    StringBuilder sb = new StringBuilder();
                    sb.Append("<table border=0 width=400px>");

                    foreach (Project project in projects)
                    {
                        // The row shows BidResultDate instead of SubmitByDate, in the same "dd MMM
                        // yyyy" form.
                        sb.AppendFormat("<tr><td>{0}</td><td>: {1}</td></tr>", HttpUtility.HtmlEncode(project.Name), 
                            project.BidResultDate.ToString("dd MMM yyyy"), NotificationServiceResource.By);
                    }

                    sb.Append("</table>");
                    emailData.Add("REMINDERITEM", sb.ToString());

                    Debug.Trace(NotificationServiceResource.SendReminderEmail);
                    try
                    {
                        string strSubject = NotificationServiceResource.ReminderResultExpectedSubject; // Notice for bid results status update

                        try
                        {
                            TSMail.SendMailFromTemplate(1, tempUser.ID, emailData, "ProjectsResultExpected", strSubject, "", "");
                        }
                        catch (Exception ex)
                        {
                            Debug.Trace(string.Format(NotificationServiceResource.ERRORReminderFailure, tempUser.fullName, tempUser.BusinessUnitName, ex.Message));
                        }

                    }
                    catch (Exception ex)
                    {
                        Debug.Trace(string.Format(NotificationServiceResource.ERRORDueDateReminder, ex.Message));
                    }

                    Debug.Trace(NotificationServiceResource.ReminderSentInfo);
                    Thread.Sleep(1000);
                }
            } // End tempUser loop
        }

        /// <summary>
        /// Scans all reminders and fires each open one that is due. A reminder never sent fires
        /// when AlarmTime equals the current offset time exactly. A reminder already sent fires
        /// when the whole days since LastSent equal RepeatIntervalDays.
        /// </summary>
        private void AlarmTiming()
        {
            //start if isEFv1
            if (Globals.isProductFeature(ProductFeatures.EFv1))
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);

                Debug.Trace(NotificationServiceResource.GeneralRemindersSendInfo);

                try
                {
                    ReminderList oReminders = new ReminderList(null, 0, true, 0);

                    foreach (Reminder oReminder in oReminders)
                    {
                        // A reminder with a Completed date is never sent again.
                        if (oReminder.Completed == DateTime.MinValue)
                        {
                            if (oReminder.LastSent.CompareTo(DateTime.MinValue) != 0)
                            {
                                // TimeSpan.Days counts whole days only. With LastSent at 1 March
                                // 09:00, a run at 8 March 08:00 gives 6 days and a run at 8 March
                                // 10:00 gives 7, so an interval of 7 fires only on the later run.
                                TimeSpan oTimeSpan = Globals.TimeZoneOffSet.Subtract(oReminder.LastSent);
                                // An interval of 0 or less means the reminder is not repeated.
                                if (oReminder.RepeatIntervalDays > 0 && oTimeSpan.Days == oReminder.RepeatIntervalDays)
                                {
                                    SendAlarmTiming(oReminder);
                                }
                            }
                            else
                            {
                                // CompareTo checks the full DateTime value, time included, so
                                // AlarmTime must equal the current offset time to the tick.
                                if (oReminder.AlarmTime.CompareTo(Globals.TimeZoneOffSet) == 0)
                                {
                                    SendAlarmTiming(oReminder);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // One try block covers the whole scan, so an exception while checking or
                    // sending one reminder stops every reminder after it.
                    Debug.Trace(string.Format(NotificationServiceResource.ERRORAlarmTiming, ex.Message));
                }

                Debug.Trace(NotificationServiceResource.SendGeneralRemindersInfo);
            }
            //end if
        }

        /// <summary>
        /// Gathers recipients from five sources and mails each: the direct user, client-side role
        /// members, the direct vendor, vendor-side role members, and explicitly linked users. The
        /// same user can be reached from more than one source and then gets more than one mail. If
        /// no source yields anyone, the user in UpdateUserID gets a notice to correct the reminder.
        /// </summary>
        private void SendAlarmTiming(Reminder oReminder)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
            Debug.Trace(NotificationServiceResource.GeneralRemindersSendInfo);
            
            // Becomes true after any send attempt. ReminderEmailSend traps its own errors, so a
            // failed mail still counts as sent.
            bool bolSend = false;

            try
            {
                if (oReminder.UserID > 0)
                {
                    ReminderEmailSend(oReminder, oReminder.UserID);
                    Thread.Sleep(1000);
                    bolSend = true;
                }

                if (oReminder.RoleID > 0)
                {
                    // The role lists are loaded with CreatorID and the reminder's project, and
                    // then filtered here by role ID.
                    UserProjectRoleLinkList userList = GetUserProjectRoleLinkList(false, oReminder.CreatorID, oReminder.ProjectID);
                    foreach (UserProjectRoleLink userLink in userList)
                    {
                        // Only links whose RoleID matches the reminder's role get the mail.
                        if (userLink.RoleID == oReminder.RoleID)
                        {
                            ReminderEmailSend(oReminder, userLink.UserID);
                            Thread.Sleep(1000);
                            bolSend = true;
                        }
                    }
                }

                if (oReminder.VendorID > 0)
                {
                    // VendorID is passed straight in as the user ID for the mail.
                    ReminderEmailSend(oReminder, oReminder.VendorID);
                    Thread.Sleep(1000);
                    bolSend = true;
                }

                if (oReminder.VendorRoleID > 0)
                {
                    // The vendor variant loads client, vendor and evaluator links, and then
                    // filters by VendorRoleID.
                    UserProjectRoleLinkList userList = GetUserProjectRoleLinkList(true, oReminder.CreatorID, oReminder.ProjectID);
                    foreach (UserProjectRoleLink userLink in userList)
                    {
                        if (userLink.RoleID == oReminder.VendorRoleID)
                        {
                            ReminderEmailSend(oReminder, userLink.UserID);
                            Thread.Sleep(1000);
                            bolSend = true;
                        }
                    }
                }

                // Explicit links are added on top of every other source, without checking for
                // duplicates.
                ReminderUserLinkList UserLinks = new ReminderUserLinkList(1, oReminder.ID, true);
                foreach (ReminderUserLink oUserLink in UserLinks)
                {
                    ReminderEmailSend(oReminder, oUserLink.UserID);
                    Thread.Sleep(1000);
                    bolSend = true;
                }

                if (bolSend)
                {
                    // LastSent is set on the reminder object to the current offset time, and the
                    // repeat rule in AlarmTiming counts from this value.
                    oReminder.LastSent = Globals.TimeZoneOffSet;
                }
                else
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
                    Debug.Trace(NotificationServiceResource.GeneralRemindersSendInfo);
                    try
                    {
                        //Send an email to the reminder creator that is must correct the reminder
                        User oUserToReminder = new User(oReminder.UpdateUserID, "");
                        Hashtable emailData = new Hashtable();
                        emailData.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(oUserToReminder.FirstName));
                        emailData.Add("USERLASTNAME", HttpUtility.HtmlEncode(oUserToReminder.LastName));
                        // The reminder name is followed by a fixed English note, added in the code
                        // rather than taken from the resource file.
                        emailData.Add("REMINDERNAME", string.Format("{0} ({1})", HttpUtility.HtmlEncode(oReminder.Name),"this reminder doesn't have a recipient - please correct it."));
                        emailData.Add("DUEDATE", oReminder.DueDate.Date.ToString("dd MMM yyyy"));
                        emailData.Add("DESCRIPTION", HttpUtility.HtmlEncode(oReminder.Description));
                        emailData.Add("FROM", ReminderFromString(oReminder));

                        string strSubject = string.Format(NotificationServiceResource.ReminderSubject, oReminder.Name);

                        try
                        {
                            // Uses the same ReminderAlarmDate template as a normal reminder; only
                            // the REMINDERNAME value differs.
                            TSMail.SendMailFromTemplate(1, oUserToReminder.ID, emailData, "ReminderAlarmDate", strSubject, "", "");
                        }
                        catch (Exception ex)
                        {
                            Debug.Trace(string.Format(NotificationServiceResource.ERRORReminderFailure, oUserToReminder.fullName, oUserToReminder.BusinessUnitName, oReminder.Description, ex.Message));
                        }

                    }
                    catch (Exception ex)
                    {
                        Debug.Trace(string.Format(NotificationServiceResource.ERRORReminderEmailSend, ex.Message));
                    }

                    Debug.Trace(NotificationServiceResource.ReminderSentInfo);
                }
            }
            catch (Exception ex)
            {
                Debug.Trace(string.Format(NotificationServiceResource.ERRORAlarmTiming, ex.Message));
            }

            Debug.Trace(NotificationServiceResource.GeneralRemindersSendInfo);
        }

        /// <summary>
        /// Fills the ReminderAlarmDate template with the recipient's names, the reminder's name,
        /// due date and description, and a line saying where the reminder comes from, then sends it
        /// to one user. Every failure is traced here and never reaches the caller.
        /// </summary>
        private void ReminderEmailSend(Reminder oReminder, int UserID)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
            Debug.Trace(NotificationServiceResource.GeneralRemindersSendInfo);
            try
            {
                User oUserToReminder = new User(UserID, "");
                Hashtable emailData = new Hashtable();
                emailData.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(oUserToReminder.FirstName));
                emailData.Add("USERLASTNAME", HttpUtility.HtmlEncode(oUserToReminder.LastName));
                emailData.Add("REMINDERNAME", HttpUtility.HtmlEncode(oReminder.Name));
                // Only the date part is printed, in "dd MMM yyyy" form.
                emailData.Add("DUEDATE", oReminder.DueDate.Date.ToString("dd MMM yyyy"));
                emailData.Add("DESCRIPTION", HttpUtility.HtmlEncode(oReminder.Description));
                // Returns "" if the project, heading or inspection lookup fails, so FROM can be
                // empty.
                emailData.Add("FROM", ReminderFromString(oReminder));

                string strSubject = string.Format(NotificationServiceResource.ReminderSubject, oReminder.Name);

                try
                {
                    TSMail.SendMailFromTemplate(1, oUserToReminder.ID, emailData, "ReminderAlarmDate", strSubject, "", "");
                }
                catch (Exception ex)
                {
                    Debug.Trace(string.Format(NotificationServiceResource.ERRORReminderFailure, oUserToReminder.fullName, oUserToReminder.BusinessUnitName, oReminder.Description, ex.Message));
                }
            }
            catch (Exception ex)
            {

                Debug.Trace(string.Format(NotificationServiceResource.ERRORReminderEmailSend, ex.Message));
            }

            Debug.Trace(NotificationServiceResource.ReminderSentInfo);
        }

        /// <summary>
        /// Describes where a reminder comes from, using resource formats filled with HTML-encoded
        /// names. A heading takes precedence over an inspection; with neither, only the project is
        /// named. Returns "" after tracing any exception.
        /// </summary>
        private string ReminderFromString(Reminder oReminder)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
            try
            {
                Project oProject = new Project(oReminder.ProjectID, "");
                if (oReminder.HeadingID != 0)
                {
                    Heading oHeading = new Heading(oReminder.HeadingID, "");

                    // A heading with ParentID 0 is a document itself, so only project and document
                    // are named.
                    if (oHeading.ParentID == 0) // It is a document 
                    {
                        return string.Format(NotificationServiceResource.ProjectDocument, HttpUtility.HtmlEncode(oProject.Name), HttpUtility.HtmlEncode(oHeading.Name));
                    }

                    // Reached only when the heading has a parent, which is the precondition
                    // GetHeadingParentID needs.
                    Heading oDocument = new Heading(GetHeadingParentID(oHeading), "");  // I have to find the parent Document

                    return string.Format(NotificationServiceResource.ProjectDocumentHeading,
                                            HttpUtility.HtmlEncode(oProject.Name),
                                            HttpUtility.HtmlEncode(oDocument.Name), HttpUtility.HtmlEncode(oHeading.Name));
                }

                if (oReminder.InspectionID != 0)
                {
                    // Consulted only when HeadingID is 0.
                    Inspection oInspection = new Inspection(oReminder.InspectionID, "", 1);
                    return string.Format(NotificationServiceResource.ProjectInspection, HttpUtility.HtmlEncode(oProject.Name), HttpUtility.HtmlEncode(oInspection.Name));
                }

                return string.Format(NotificationServiceResource.Project, HttpUtility.HtmlEncode(oProject.Name));
            }
            catch (Exception ex)
            {
                Debug.Trace(string.Format(NotificationServiceResource.ERRORReminderFromString, ex.Message));
            }

            return "";
        }

        /// <summary>
        /// Returns the ID of the topmost heading (the document) above the given heading. It loads
        /// the parent and returns that parent's ID once its ParentID is 0, and otherwise climbs one
        /// more level. For example, with B under A under document D, a call on B loads A, then
        /// recurses on A, loads D and returns D's ID. Returns 0 on error.
        /// </summary>
        private int GetHeadingParentID(Heading oHeading)
        {
            try
            {
                // The heading passed in must itself have a parent, since its own ParentID is
                // loaded without a check.
                Heading oParentHeading = new Heading(oHeading.ParentID, "");

                if (oParentHeading.ParentID == 0)
                {
                    return oParentHeading.ID;
                }

                return GetHeadingParentID(oParentHeading);
            }
            catch (Exception ex)
            {
                Debug.Trace(string.Format(NotificationServiceResource.ERRORGetHeadingParent, ex.Message));
            }

            return 0;
        }

        /// <summary>
        /// Selects which links a role filter searches. Client-side reminders use only ClientProject
        /// links, while vendor-side reminders also take in vendor and evaluator links. Both load
        /// with the given user and project IDs.
        /// </summary>
        private UserProjectRoleLinkList GetUserProjectRoleLinkList(bool isVendor, int UserID, int ProjectID)
        {
            UserProjectRoleLinkList userList = null;
            if (!isVendor)
            {
                userList = new UserProjectRoleLinkList(UserID, ProjectID, true, UserProjectRoleLinkOption.ClientProject);
            }
            else
            {
                userList = new UserProjectRoleLinkList(UserID, ProjectID, true, UserProjectRoleLinkOption.ClientProject | UserProjectRoleLinkOption.VendorProject | UserProjectRoleLinkOption.EvaluatorProject);
            }

            return userList;
        }
    }
}
