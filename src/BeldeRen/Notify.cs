/*
 * Drives tender notifications from a project's state. SendReminder checks status, approval status
 * and publication dates, then does one of three things: it opens the project and sends
 * invitations, or it sends closing-soon reminders, or it closes the project, settles unfinished
 * vendor submissions and sends closed notices. The other public methods send approval requests or
 * team and vendor mails when called directly. Methods that handle linked tenders call themselves
 * on each child before the project itself, and several mailing loops pause after each send. Most
 * methods set the thread's UI culture to Globals.DefaultLanguage, and many trace exceptions
 * through Debug.Trace instead of throwing.
 */
namespace BeldeRen
{
	#region Using
	using System;
	using System.Collections;
	using System.Text;
	using System.Web;
	using System.Web.Configuration;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	using System.Web.UI.HtmlControls;
	using BeldeRen.Utils;
	using BeldeRen.Notification;
	#endregion

	/// <summary>
	/// Holds only static methods and no fields, so calls share no in-memory state; what one call
	/// leaves for the next is carried by the objects it updates, such as ReminderSent, invitation
	/// and access dates, and submission statuses.
	/// </summary>
	public class Notify
	{
		#region Methods

		/// <summary>
		/// checks if any reminder need to be sent
		/// </summary>
		/// <param name="oProject"></param>
		public static void SendReminder(Project oProject)
		{
			// The opening branch needs ApprovalStatus below Approved, while the closing-soon and
			// closing tests need it to equal Approved, so opening never runs in the same call as
			// the other two.
			try
			{
				System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Globals.DefaultLanguage);
				Debug.Trace(string.Format(NotificationResource.SendingReminders, oProject.Name));

				// SendInvitationToTender does nothing unless ApprovalStatus lies between
				// Tender_open and TenderClosed, so whether invitations go out depends on the
				// status OpenProject leaves behind.
				if (oProject.Status == ProjectStatusType.Open && oProject.isPurchasingApproved == true && oProject.compareDate(oProject.Publication_from, Globals.TimeZoneOffSet) >= 0
					&& oProject.ApprovalStatus < ApprovalStatus.Approved)
				{
					//open the project
					oProject.StatusManager.OpenProject();
					//Send an invitation to all vendors worksheet
					SendInvitationToTender(oProject);
				}
				else
				{
					// Both tests below call compareDate with the current offset time first and
					// Publication_To second, one requiring >= 0 and one <= 0. A result of exactly
					// zero meets both, so for a public project (VendorUnitID 0) the closing-soon
					// mail and the close can run in the same call, in that order.
					if (oProject.Status == ProjectStatusType.Open && oProject.compareDate(Globals.TimeZoneOffSet, oProject.Publication_To) >= 0 &&
						oProject.VendorUnitID == 0 && oProject.ApprovalStatus == ApprovalStatus.Approved)
					{
						// SendTenderClosingNotification repeats most of this test itself, so it
						// also behaves correctly when called on its own.
						SendTenderClosingNotification(oProject);
					}
					if (oProject.Status == ProjectStatusType.Open && oProject.compareDate(Globals.TimeZoneOffSet, oProject.Publication_To) <= 0 && oProject.ApprovalStatus == ApprovalStatus.Approved)
					{
						//close the project, set the submissionstatus to not submitted for all vendors without submission
						oProject.StatusManager.CloseProject();
						// SetBidSubmissions and SendTenderClosedNotification only act on a project
						// at TenderClosed, while this branch is entered at Approved. Both
						// therefore only do work for this project if CloseProject has moved its
						// status, and calling them before CloseProject would skip it.
						SetBidSubmissions(oProject);
						//Send an invitation to all bidders that went to read-only mode
						SendTenderClosedNotification(oProject);
					}
				}
			}
			catch (Exception)
			{
				// The culture is set again and only the project name is traced; the exception is
				// not rethrown.
				System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Globals.DefaultLanguage);
				Debug.Trace(string.Format(NotificationResource.ReminderSendError, oProject.Name));
			}
		}


		#region NewApprovalCycle

		/// <summary>
		/// Mails the ApproveRequestPublication template to every TA approver returned for this
		/// project, with the project name as the only template argument. strResult starts as null,
		/// and C# concatenation treats null as empty. With no failures null is returned; two
		/// failure texts "A" and "B" give "A - B - ". An exception stops the remaining sends and is
		/// traced, and whatever was gathered so far is returned.
		/// </summary>
		public static string NotifyPublicationApproverTA(Project oProject)
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Globals.DefaultLanguage);
			string strResult = null;
			try
			{
				string[] strArguments = {oProject.Name};

				UserProjectRoleLinkList oList = UserProjectRoleLinkList.GetApproverList(ApprovalType.TA, oProject.ID, 1);
				foreach (UserProjectRoleLink oUserProject in oList)
				{
					string strMessage = TSMail.SendOut(MailTemplate.ApproveRequestPublication, 1, oUserProject.UserID, string.Format(NotificationResource.SendRequirePublicationApprovalTA, oProject.Name), strArguments);
					if (strMessage.CompareTo("") != 0)
					{
						strResult += strMessage + " - ";
					}
				}
			}
			catch (Exception e)
			{
				Debug.Trace(string.Format(NotificationResource.ERRORNotifyTA, e.Message));
			}
			return strResult;
		}

		/// <summary>
		/// Same flow as NotifyPublicationApproverTA, but for the PA approver list and PA subject
		/// text; it also returns null, not an empty string, when no send reports a failure.
		/// </summary>
		public static string NotifyPublicationApproverPA(Project oProject)
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Globals.DefaultLanguage);
			string strResult = null;
			try
			{
				string[] strArguments = {oProject.Name};

				UserProjectRoleLinkList oList = UserProjectRoleLinkList.GetApproverList(ApprovalType.PA, oProject.ID, 1);
				foreach (UserProjectRoleLink oUserProject in oList)
				{
					string strMessage = TSMail.SendOut(MailTemplate.ApproveRequestPublication, 1, oUserProject.UserID, string.Format(NotificationResource.SendRequirePublicationApprovalPA, oProject.Name), strArguments);
					if (strMessage.CompareTo("") != 0)
					{
						strResult += strMessage + " - ";
					}
				}
			}
			catch (Exception e)
			{
				Debug.Trace(string.Format(NotificationResource.ERRORNotifyPA, e.Message));
			}
			return strResult;
		}

		/// <summary>
		/// send email to approver after current approved
		/// patch 2.1 and patch 2.7
		/// </summary>
		/// <param name="oProject"></param>
		/// <returns></returns>
		public static string NotifyNextAFEApprover(Project oProject)
		{
			// At most one mail goes out per call. The loop walks the AFE approver list, skips
			// users for whom MustApprove is false, and breaks after the first user it sends to,
			// whatever SendOut returned. The result starts as "", so it stays "" when nothing
			// failed or nobody qualified.
			System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Globals.DefaultLanguage);
			string strResult = "";
			try
			{
				string[] strArguments = {oProject.Name};

				UserProjectRoleLinkList oList = UserProjectRoleLinkList.GetApproverList(ApprovalType.AFE, oProject.ID, 1);
				foreach (UserProjectRoleLink oUserProject in oList)
				{
					// This project-level test gives the same answer for every user. Past
					// AFE_Approved, only users who must still give Finance approval count;
					// otherwise only users who must give AFE approval count.
					if (oProject.ApprovalStatus > ApprovalStatus.AFE_Approved)
					{
						if (!Project.MustApprove(oUserProject.UserID, oProject.ID, ApprovalType.Finance))
						{
							continue;
						}
						string strMessage = "";
						// This test sits inside the one above, so the over-budget template is only
						// chosen if Rejected_Budget ranks above AFE_Approved in the enum. Any
						// other status past AFE_Approved uses the within-budget template.
						if (oProject.ApprovalStatus == ApprovalStatus.Rejected_Budget)
						{
							strMessage = TSMail.SendOut(MailTemplate.ApproveAFE_Supp_Over_Budget, 1, oUserProject.UserID, string.Format(NotificationResource.SendSuppAFEOverBudget, oProject.Name), strArguments);
						}
						else
						{
							strMessage = TSMail.SendOut(MailTemplate.ApproveAFE_Supp, 1, oUserProject.UserID, string.Format(NotificationResource.SendSuppAFEWithinBudget, oProject.Name), strArguments);
						}
						// Both outcomes end the loop; only a non-empty text is added to the
						// result, followed by " - ".
						if (strMessage.CompareTo("") == 0)
						{
							break;
						}
						strResult += strMessage + " - ";
						break;
					}
					else if (Project.MustApprove(oUserProject.UserID, oProject.ID, ApprovalType.AFE))
					{
						string strMessage = TSMail.SendOut(MailTemplate.ApproveAFE, 1, oUserProject.UserID, string.Format(NotificationResource.SendRequireAFEApproval, oProject.Name), strArguments);
						if (strMessage.CompareTo("") == 0)
						{
							break;
						}
						strResult += strMessage + " - ";
						break;
					}
				}
			}
			catch (Exception e)
			{
				Debug.Trace(string.Format(NotificationResource.ERRORNotifyAFE, e.Message));
			}
			return strResult;
		}

		#endregion NewApprovalCycle

		/// <summary>
		/// Visits linked tenders depth-first before the project itself, as deep as the
		/// LoadLinkedTenders chain goes. Each child call has its own catch, so a failure in a child
		/// is traced there and the parent carries on. Only a project at TenderClosed is touched,
		/// and only vendors still at BidNotCompleted change status.
		/// </summary>
		public static void SetBidSubmissions(Project oProject)
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Globals.DefaultLanguage);
			try
			{
				//check the child projects first
				Projects colLinkProjects = new Projects(1);
				colLinkProjects.LoadLinkedTenders(oProject.ID);
				foreach (Project oLinkProject in colLinkProjects)
				{
					SetBidSubmissions(oLinkProject);
				}
				//check the current project (tender or alliance)
				if (oProject.ApprovalStatus == ApprovalStatus.TenderClosed)
				{
					Debug.Trace(string.Format(NotificationResource.CheckingSubmission, oProject.Name));
					//Get the vendors
					UnitProjectLinkList oVendors = new UnitProjectLinkList(1, oProject.ID, false);
					oVendors.LoadVendorUnitsByProject();
					//set submissionstatus for all (invited) vendors that did not submit
					foreach (UnitProjectLink oVendor in oVendors)
					{
						if (oVendor.SubmissionStatus == BidSubmissionStatus.BidNotCompleted)
						{
							// With pricing and history shown during bidding, a unit that CanSubmit
							// still allows becomes BidNotSubmitted and every other unit becomes
							// BidNoSubmission. Without that option, every unfinished unit becomes
							// BidNoSubmission.
							if (oProject.OptionShowPricingAndHistoryDuringBidding)
							{
								if (oProject.CanSubmit(oVendor.UnitID))
								{
									oVendor.SubmissionStatus = BidSubmissionStatus.BidNotSubmitted;
								}
								else
								{
									oVendor.SubmissionStatus = BidSubmissionStatus.BidNoSubmission;
								}
							}
							else
							{
								oVendor.SubmissionStatus = BidSubmissionStatus.BidNoSubmission;
							}
						}
					}
					Debug.Trace(string.Format(NotificationResource.CompletedCheckingSubmission, oProject.Name));
				}
			}
			catch (Exception e)
			{
				Debug.Trace(string.Format(NotificationResource.ERRORBidSubmission, e.Message));
			}
		}

		/// <summary>
		/// Project Team Notify After Tender opened
		/// team wishes to receive: 
		/// projectsubject
		/// vendorlist
		/// projectpublication date from
		/// </summary>
		/// <param name="oProject"></param>
		/// <returns></returns>
		public static string SendProjectTeamTenderOpened(Project oProject)
		{
			// Mails the ProjectOpened template to each project-team user loaded with the
			// ProjectOwner owner type. The three template arguments are the vendor list and the
			// publication from and to strings. Nothing here catches exceptions, so a failing load
			// or send reaches the caller. Failure texts are returned joined with " - ", or "" when
			// there are none.
			System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Globals.DefaultLanguage);
			//get all users
			UserProjectRoleLinkList colUsers = new UserProjectRoleLinkList(1, oProject.ID, (int) ProjectOwnerType.ProjectOwner, true, UserProjectRoleLinkOption.ProjectTeam);
			//get vendors
			UserProjectRoleLinkList colVendors = new UserProjectRoleLinkList(1, oProject.ID, 0, true, UserProjectRoleLinkOption.OnlyVendors);
			// Vendors are cut to one link per unit, so each business name appears once in the
			// list.
			colVendors.FilterDuplicateUnits();
			string vendorList = "";
			string projectSubject = string.Format(NotificationResource.ProjectOpened, oProject.Name, oProject.Publication_FromString);
			string[] strArguments = new string[3];
			string errorMessage = "";
			//make the vendor list
			for (int i = 0; i < colVendors.Count; i++)
			{
				UserProjectRoleLink oLink = colVendors[i];
				User oUser = new User(oLink.UserID, "");
				// Names are joined with a comma and a space: units A, B and C give "A, B, C". With
				// no vendors the list stays empty.
				if (i == 0)
				{
					vendorList = colVendors[i].BusinessName;
				}
				else
				{
					vendorList = vendorList + ", " + colVendors[i].BusinessName;
				}
			}
			for (int i = 0; i < colUsers.Count; i++)
			{
				UserProjectRoleLink oLink = colUsers[i];
				User oUser = new User(oLink.UserID, "");
				strArguments[0] = vendorList;
				strArguments[1] = oProject.Publication_FromString;
				strArguments[2] = oProject.Publication_ToString;
				string strMessage = TSMail.SendOut(MailTemplate.ProjectOpened, 1, oLink.UserID, projectSubject, strArguments);
				if (strMessage.CompareTo("") != 0)
				{
					errorMessage += strMessage + " - ";
				}
			}
			return errorMessage;
		}

		/// <summary>
		/// Notify the project team that an approval was rejected
		/// </summary>
		/// <param name="oProject"></param>
		/// <param name="strApprovalType"></param>
		/// <param name="Comment"></param>
		/// <param name="oRejectedUser"></param>
		public static void NotifyApprovalRejected(Project oProject, string strApprovalType, string Comment, User oRejectedUser)
		{
			// Sends the ApprovalRejected template to every project-team member. The subject is
			// built from the approval type text and the project name, and the single argument
			// names the rejecting user and carries the comment. There is no try/catch, so
			// exceptions reach the caller.
			System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Globals.DefaultLanguage);

			UserProjectRoleLinkList oLinks = new UserProjectRoleLinkList(1, oProject.ID, 0, true, UserProjectRoleLinkOption.ProjectTeam);
			string strSubject = string.Format(NotificationResource.ApprovalRejected, strApprovalType, oProject.Name);
			string errorMessage = "";
			//replace the markers
			string[] arguments = new string[1];
			foreach (UserProjectRoleLink oLink in oLinks)
			{
				arguments[0] = string.Format(NotificationResource.HasRejected, oRejectedUser.fullName, Comment);
				string strMessage = TSMail.SendOut(MailTemplate.ApprovalRejected, 1, oLink.UserID, strSubject, arguments);
				if (strMessage.CompareTo("") != 0)
				{
					errorMessage += strMessage + " - ";
				}
			}
		}

		/// <summary>
		/// Notify all project access users that project is closed
		/// </summary>
		/// <param name="oProject"></param>
		public static void SendTenderClosedNotification(Project oProject)
		{
			// Notifies linked tenders first, each in its own call with its own catch, then this
			// project. Mails go out only when compareDate of the current offset time against
			// Publication_To is <= 0 and the project is already at TenderClosed. The final
			// ClosingNotificationInfo trace runs even after a caught exception.
			System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Globals.DefaultLanguage);
			Debug.Trace(string.Format(NotificationResource.SendProjectClosedNotification,
				oProject.Name));
			try
			{
				//check the child projects first
				Projects colLinkProjects = new Projects(1);
				colLinkProjects.LoadLinkedTenders(oProject.ID);
				foreach (Project oLinkProject in colLinkProjects)
				{
					SendTenderClosedNotification(oLinkProject);
				}
				//get all users so we can access the notification markers
				UserProjectRoleLinkList oUserProjectRoleLinkList = new UserProjectRoleLinkList(1,
					oProject.ID, 0, true, UserProjectRoleLinkOption.ClosingNotification);
				//get users that need to approve bid opening
				UserProjectRoleLinkList oUserProjectApproveOpeningList =
					new UserProjectRoleLinkList(1, oProject.ID, 0, true,
					UserProjectRoleLinkOption.ProjectTeams);
				//send mail to all unreminded users
				if (oProject.compareDate(Globals.TimeZoneOffSet, oProject.Publication_To) <= 0 &&
					oProject.ApprovalStatus == ApprovalStatus.TenderClosed)
				{
					//get submitted and not submitted info in one string
					string strVendors = "";
					// The two parts are concatenated as they are: "X" submitted and "Y" not
					// submitted give VendorsSubmitted + " X" + VendorsNotSubmitted + " Y". An
					// empty list leaves its part out, and two empty lists leave the text empty.
					if (oProject.SubmittedVendorList.CompareTo("") != 0)
					{
						strVendors = NotificationResource.VendorsSubmitted +
							" " + oProject.SubmittedVendorList;
					}
					if (oProject.UnsubmittedVendorList.CompareTo("") != 0)
					{
						strVendors += NotificationResource.VendorsNotSubmitted + " " +
							oProject.UnsubmittedVendorList;
					}
					// Only ClosingNotification users not yet reminded are mailed. A true result
					// stamps ReminderSent with the current offset time; a false result is traced
					// and leaves the link unstamped. This send has no inner try, so an exception
					// here ends the rest of this project's work through the outer catch.
					for (int i = 0; i < oUserProjectRoleLinkList.Count; i++)
					{
						if (!oUserProjectRoleLinkList[i].isReminderSent)
						{
							//send mail to current user
							User oCurrentUser = new User(oUserProjectRoleLinkList[i].UserID, "");
							Hashtable arguments = new Hashtable();
							// First and last names are HTML-encoded before they go into the
							// template.
							arguments.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(oCurrentUser.FirstName));
							arguments.Add("USERLASTNAME", HttpUtility.HtmlEncode(oCurrentUser.LastName));
							arguments.Add("SUBMITTEDINFORMATION", strVendors);
							string strSubject = string.Format(NotificationResource.ProjectClosed,
								oProject.Name, oProject.Publication_ToString);
							if (TSMail.SendMailFromTemplate(1,
								oUserProjectRoleLinkList[i].UserID, arguments, "TenderClosed",
								strSubject, "", ""))
							{
								oUserProjectRoleLinkList[i].ReminderSent = Globals.TimeZoneOffSet;
							}
							else
							{
								Debug.Trace(string.Format(NotificationResource.ERRORClosedMail,
									oCurrentUser.fullName, oCurrentUser.BusinessUnitName, oProject.Name));
							}
							// A one-second pause follows every attempt, failed or not, so mailing
							// n users takes at least n seconds.
							System.Threading.Thread.Sleep(1000);
						}
					}
					// Send Mail to project-builders that have to approve opening of all uploaded documents
					if (oProject.ParentID == 0)
					{
						// Only the master project (ParentID 0) asks for opening approval, and only
						// from ProjectTeams users whose ApproveOpening is still DateTime.MinValue.
						// The send result is ignored and each send has its own catch, so one
						// failure neither stamps anything nor stops the other users.
						for (int i = 0; i < oUserProjectApproveOpeningList.Count; i++)
						{
							if (oUserProjectApproveOpeningList[i].ApproveOpening ==
								DateTime.MinValue)
							{
								//send mail to current user
								User oCurrentUser = new User(
									oUserProjectApproveOpeningList[i].UserID, "");
								Hashtable arguments = new Hashtable();
								arguments.Add("USERFIRSTNAME",
									HttpUtility.HtmlEncode(oCurrentUser.FirstName));
								arguments.Add("USERLASTNAME",
									HttpUtility.HtmlEncode(oCurrentUser.LastName));
								string strSubject = string.Format(
									NotificationResource.OpeningApprovalSubject, oProject.Name);
								try
								{
									TSMail.SendMailFromTemplate(1,
										oUserProjectApproveOpeningList[i].UserID, arguments,
										"TenderClosedBidsApprovalReady", strSubject, "", "");
								}
								catch (Exception e)
								{
									Debug.Trace(string.Format(
										NotificationResource.ERRORBidOpeningMail,
										oCurrentUser.fullName, oCurrentUser.BusinessUnitName,
										oProject.Name, e.Message));
								}
								System.Threading.Thread.Sleep(1000);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				Debug.Trace(string.Format(NotificationResource.ERRORBidClosingMail, e.Message));
			}
			Debug.Trace(string.Format(NotificationResource.ClosingNotificationInfo, oProject.Name));
		}

		/// <summary>
		/// Fetches the unit's status through UnitProjectLink.GetSubmissionStatus and maps it to a
		/// resource text. BidNotCompleted gives NotSubmitted only at exactly 100 percent and
		/// IncompleteResponses otherwise, so 99 reads as incomplete. BidNotSubmitted gives
		/// SubmissionSuccess, BidNoSubmission gives NoSubmission, and any other status gives an
		/// empty string.
		/// </summary>
		private static string GetSubmissionStatusString(Project oProject, int iVendorID, int iPercentageCompleted)
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Globals.DefaultLanguage);

			BidSubmissionStatus oBidSubmissionStatus = UnitProjectLink.GetSubmissionStatus(oProject.ID, iVendorID);
			if (oBidSubmissionStatus == BidSubmissionStatus.BidNotCompleted)
			{
				if (iPercentageCompleted == 100)
				{
					return NotificationResource.NotSubmitted;
				}
				else
				{
					return NotificationResource.IncompleteResponses;
				}
			}
			else if (oBidSubmissionStatus == BidSubmissionStatus.BidNotSubmitted)
			{
				return NotificationResource.SubmissionSuccess;
			}
			else if (oBidSubmissionStatus == BidSubmissionStatus.BidNoSubmission)
			{
				return NotificationResource.NoSubmission;
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// send mail to all participants to notify the project will close within x days
		/// paremetres are Projectname and Days
		/// </summary>
		/// <param name="oProject"></param>
		public static void SendTenderClosingNotification(Project oProject)
		{
			// Repeats SendReminder's closing-soon test except for the Open status check. Vendor
			// links are cut to one per user, so each vendor user gets at most one TenderCompletion
			// attempt per call.
			System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Globals.DefaultLanguage);
			try
			{
				//check the public access
				if (oProject.compareDate(Globals.TimeZoneOffSet, oProject.Publication_To) >= 0 &&
					oProject.VendorUnitID == 0 && oProject.ApprovalStatus == ApprovalStatus.Approved)
				{
					//get the references (only vendors) workbooks can't been used for this notification
					UserProjectRoleLinkList oUserRefs = new
						UserProjectRoleLinkList(1, oProject.ID, 0, true, UserProjectRoleLinkOption.OnlyVendors);
					oUserRefs.FilterDuplicateUsers();
					string strUpcommingClosingDays = "";
					string strTimeUntillClosing = "";
					//convert technical days in readable strings
					if (oProject.DaysClosing > 1)
					{
						// DaysClosing maps to the wording used in the subject and template. A
						// value of 3 gives "3 " plus the Days text, 1 gives "1 " plus Day, and 0
						// gives " less than 24 hours" with a leading space. A negative value
						// leaves the text empty, and the check below then sends nothing.
						strUpcommingClosingDays = oProject.DaysClosing.ToString()
							+ " " + NotificationResource.Days;
					}
					if (oProject.DaysClosing == 1)
					{
						strUpcommingClosingDays = oProject.DaysClosing.ToString()
							+ " " + NotificationResource.Day;
					}
					if (oProject.DaysClosing == 0)
					{
						strUpcommingClosingDays = " less than 24 hours";
					}
					strTimeUntillClosing = strUpcommingClosingDays;
					//send mail to users that have not submitted service workbooks
					if (strTimeUntillClosing.CompareTo("") != 0)
					{
						for (int i = 0; i < oUserRefs.Count; i++)
						{
							// A user is mailed only while not yet reminded and while their
							// business unit's status is still BidNotCompleted, so units that have
							// submitted are skipped.
							if (!oUserRefs[i].isReminderSent &&
								UnitProjectLink.GetSubmissionStatus(oProject.ID, oUserRefs[i].BusinessID) ==
											BidSubmissionStatus.BidNotCompleted)
							{
								Debug.Trace(string.Format(NotificationResource.UpcommingClosingDateInfo,
													oProject.Name));

								// The percentage fills PERCENTAGECOMPLETED and also decides,
								// through GetSubmissionStatusString, whether the status reads as
								// not submitted (100) or incomplete.
								int iPercentageComplete = oProject.CompletedPercentage(oUserRefs[i].UserID);
								User oCurrentUser = new User(oUserRefs[i].UserID, "");
								Hashtable arguments = new Hashtable();
								arguments.Add("USERFIRSTNAME", HttpUtility.
									HtmlEncode(oCurrentUser.FirstName));
								arguments.Add("USERLASTNAME", HttpUtility.
									HtmlEncode(oCurrentUser.LastName));
								arguments.Add("PROJECTNAME", HttpUtility.HtmlEncode(oProject.Name));
								arguments.Add("TIMEUNTILLCLOSING", strTimeUntillClosing);
								arguments.Add("PERCENTAGECOMPLETED", iPercentageComplete.ToString());
								arguments.Add("SUBMISSIONSTATUS", GetSubmissionStatusString(oProject,
									oUserRefs[i].BusinessID, iPercentageComplete));
								// The access dates use a fixed custom pattern, but the month
								// abbreviation follows the thread's CurrentCulture. This method
								// changes only CurrentUICulture.
								arguments.Add("ACCESSBEGINDATE", oProject.Publication_from.ToString("dd MMM yyyy HH:mm"));
								arguments.Add("ACCESSENDDATE", oProject.Publication_To.ToString("dd MMM yyyy HH:mm"));

								//we send in the servertimezone
								System.TimeZone tz = System.TimeZone.CurrentTimeZone;
								// The zone label uses the server zone's daylight or standard name
								// for the current offset time. The hour part is that time minus
								// its UTC conversion: +2 hours prints "+02", -5 prints "-05" and
								// zero prints "00". Only whole hours are kept, so a +5:30 zone
								// prints "+05".
								string adjustGMT = string.Format(
									"{0} (GMT {1:+0#;-0#;0#})", tz.IsDaylightSavingTime(Globals.TimeZoneOffSet) ?
									tz.DaylightName : tz.StandardName,
									Globals.TimeZoneOffSet.Subtract(tz.ToUniversalTime(Globals.TimeZoneOffSet)).Hours);
								arguments.Add("SERVERTIMEZONE", adjustGMT);
								string strSubject = string.Format(NotificationResource.UpcommingClosingDateSubject, oProject.Name, strTimeUntillClosing);

								try
								{
									if (TSMail.SendMailFromTemplate(1,
											oUserRefs[i].UserID, arguments, "TenderCompletion",
											strSubject, "", ""))
									{
										// ReminderSent is stamped only after a true result, so
										// failed users stay unstamped. An exception is traced for
										// that user and the loop goes on.
										oUserRefs[i].ReminderSent = Globals.TimeZoneOffSet;
									}
								}
								catch (Exception e)
								{
									Debug.Trace(string.Format(NotificationResource.ERRORUpcommingClosingDate,
										oCurrentUser.fullName, oCurrentUser.BusinessUnitName, oProject.Name, e.Message));
								}
								System.Threading.Thread.Sleep(1000);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				Debug.Trace(string.Format(NotificationResource.ERRORUpcommingClosingMail, e.Message));
			}
		}

		/// <summary>
		/// Called after a new Tender or Alliance is published or updated
		/// Called when a reminder is sent for an a project , still in pending state ,
		/// and the current date is whithin the project publication period
		/// </summary>
		/// <param name="oProject"></param>
		/// <returns></returns>
		public static string SendInvitationToTender(Project oProject)
		{
			//only the master project should send the invitations
			if (oProject.ParentID != 0)
			{
				return "";
			}
			// Linked child projects have already returned "" above, before any work. The rest runs
			// only while ApprovalStatus lies between Tender_open and TenderClosed by enum order.
			// It refreshes each vendor link's access dates, invites never-invited users, and
			// re-invites users whose invitation dates no longer match the publication dates. It
			// then tells ClosingNotification users which vendors have access and resends
			// all-vendor correspondence to newly invited units. Returns the invitation failure
			// text, or "" when none failed.
			System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Globals.DefaultLanguage);
			StringBuilder strInvitationMessage = new StringBuilder();
			try
			{
				bool bExtended = false;
				// User IDs already attempted in this call, so a user with several vendor links is
				// mailed once.
				ArrayList arInvitationsSent = new ArrayList();
				// Invitations go out only from Tender_open up to TenderClosed.
				if ((oProject.ApprovalStatus >= ApprovalStatus.Tender_open) &&
				   (oProject.ApprovalStatus <= ApprovalStatus.TenderClosed))
				{
					//first update or set invitationfrom is date for new project teams
					UserProjectRoleLinkList oUsers =
						new UserProjectRoleLinkList(1,
						oProject.ID, 0, true, UserProjectRoleLinkOption.OnlyVendors);
					ArrayList oLinkedVendorUnitIDArrayList = new ArrayList();
					foreach (UserProjectRoleLink oUserProjectRoleLink in oUsers)
					{
						oUserProjectRoleLink.Copy();
						oUserProjectRoleLink.UpdateUserID = 1;
						// Every vendor link gets update user 1 and the current offset time,
						// whether or not a mail is sent.
						oUserProjectRoleLink.UpdateTime = Globals.TimeZoneOffSet;
						//check got invitation dates
						//should only occur when the project status change from open into tender or alliance
						if (oProject.Publication_from == DateTime.MinValue)
						{
							// With no publication start, access starts now and stays open-ended.
							// Otherwise the start follows Publication_from, and the end moves to
							// Publication_To only when the link already had an end, so open-ended
							// access stays open-ended.
							oUserProjectRoleLink.StartDate = Globals.TimeZoneOffSet;
							oUserProjectRoleLink.EndDate = DateTime.MinValue;
						}
						else
						{
							oUserProjectRoleLink.StartDate = oProject.Publication_from;
							//patch to prevent overschrijve of access
							//the user gets the enddate from project
							if (oUserProjectRoleLink.EndDate != DateTime.MinValue)
							{
								oUserProjectRoleLink.EndDate = oProject.Publication_To;
							}
						}

						// Three cases by invitation dates. Both unset means a first invitation.
						// Dates equal to the publication dates by calendar day mean nothing
						// changed. Anything else means the period moved, and an extended
						// invitation goes out. Comparing .Date ignores time of day, so an
						// invitation from 10:00 and a publication start at 14:00 on the same day
						// count as unchanged.
						if (oUserProjectRoleLink.InvitationFrom == DateTime.MinValue &&
							oUserProjectRoleLink.InvitationTo == DateTime.MinValue)
						{
							//send invitation
							User oCurrentUser = new User(oUserProjectRoleLink.UserID, "");
							bool bInvitationSent = false;
							bool bInvitationSentSuccess = false;
							// A user ID is recorded after the first attempt whether it worked or
							// not. Any later link of the same user is treated as sent and gets its
							// invitation dates without another mail.
							foreach (int iSentUserID in arInvitationsSent)
							{
								if (iSentUserID == oUserProjectRoleLink.UserID)
								{
									bInvitationSent = true;
									bInvitationSentSuccess = true;
									break;
								}
							}
							if (!bInvitationSent)
							{
								bInvitationSentSuccess = TSMail.SendInvitationToTender(oCurrentUser, oProject);
								arInvitationsSent.Add(oUserProjectRoleLink.UserID);
							}

							//only set the inv from and invto date when the message is send
							if (!bInvitationSent && !bInvitationSentSuccess)
							{
								// A failed first attempt leaves the invitation dates unset, so the
								// user takes the first-invitation branch again on a later call.
								// The appended "\\n" literal is a backslash followed by n, not a
								// newline.
								strInvitationMessage.AppendFormat
									(NotificationResource.ERRORInvitationMail,
									oProject.Name, oCurrentUser.fullName);
								strInvitationMessage.Append("\\n");
							}
							else
							{
								// Invitation dates are copied from the publication period, and the
								// user's unit is recorded for the correspondence resend below.
								oUserProjectRoleLink.InvitationTo = oProject.Publication_To;
								oUserProjectRoleLink.InvitationFrom = oProject.Publication_from;
								bool Linked = false;
								int iUnitID = oCurrentUser.UnitID;
								// Each unit ID is collected once and only for first invitations:
								// two users of unit 7 add 7 once. Re-invited users add nothing, so
								// only these units get correspondence resent.
								foreach (int unitID in oLinkedVendorUnitIDArrayList)
								{
									if (unitID == iUnitID)
									{
										Linked = true;
										break;
									}
								}
								if (!Linked)
								{
									oLinkedVendorUnitIDArrayList.Add(iUnitID);
								}
							}
						}
						else if (oUserProjectRoleLink.InvitationFrom.Date == oProject.Publication_from.Date &&
								oUserProjectRoleLink.InvitationTo.Date == oProject.Publication_To.Date)
						{
							//do nothing , no changes
						}
						else
						{
							//renotify existing project teams
							User oCurrentUser = new User(oUserProjectRoleLink.UserID, "");
							bool bInvitationSent = false;
							bool bInvitationSentSuccess = false;
							foreach (int iSentUserID in arInvitationsSent)
							{
								if (iSentUserID == oUserProjectRoleLink.UserID)
								{
									bInvitationSent = true;
									bInvitationSentSuccess = true;
									break;
								}
							}
							if (!bInvitationSent)
							{
								bInvitationSentSuccess = TSMail.SendInvitationToTenderExtended(oCurrentUser, oProject);
								arInvitationsSent.Add(oUserProjectRoleLink.UserID);
							}
							if (!bInvitationSent && !bInvitationSentSuccess)
							{
								strInvitationMessage.AppendFormat
									(NotificationResource.ERRORInvitationMail,
									oProject.Name, oCurrentUser.fullName);
								strInvitationMessage.Append("\\n");
							}
							else
							{
								oUserProjectRoleLink.InvitationTo = oProject.Publication_To;
								oUserProjectRoleLink.InvitationFrom = oProject.Publication_from;
							}
							// Any re-invitation in this call switches the owner mail below to the
							// Extended template for every recipient.
							bExtended = true;
						}
					}
					//send info to the project-owners if they want to know
					int i = 0;
					StringBuilder strVendorList = new StringBuilder();
					// After the invitation pass the list is cut to one link per unit, and business
					// names are joined with a comma and no space, e.g. "A,B".
					oUsers.FilterDuplicateUnits();
					foreach (UserProjectRoleLink oUserProjectRoleLink in oUsers)
					{
						if (i == 0)
						{
							strVendorList.Append(oUserProjectRoleLink.BusinessName);
						}
						else
						{
							strVendorList.AppendFormat(",{0}", oUserProjectRoleLink.BusinessName);
						}
						i++;
					}
					UserProjectRoleLinkList oUserProjectRoleLinkList = new
						UserProjectRoleLinkList(1, oProject.ID, 0, true,
						UserProjectRoleLinkOption.ClosingNotification);
					//send info to all project-team wishing to get it
					for (int iIndex = 0; iIndex < oUserProjectRoleLinkList.Count; iIndex++)
					{
						User oCurrentUser = new User
							(oUserProjectRoleLinkList[iIndex].UserID, "");
						Hashtable arguments = new Hashtable();
						arguments.Add("USERFIRSTNAME",
							HttpUtility.HtmlEncode(oCurrentUser.FirstName));
						arguments.Add("USERLASTNAME",
							HttpUtility.HtmlEncode(oCurrentUser.LastName));
						arguments.Add("PROJECTNAME",
							HttpUtility.HtmlEncode(oProject.Name));
						arguments.Add("VENDORLIST", strVendorList.ToString());
						arguments.Add("FROM", oProject.Publication_FromString);
						arguments.Add("TO", oProject.Publication_ToString);
						string strSubject = string.Format(
							NotificationResource.TenderOpenedSubject, oProject.Name,
							strVendorList.ToString(), oProject.Publication_FromString);

						try
						{
							// The boolean result is not checked. A thrown error is traced with the
							// vendor list and does not stop the other users.
							if (bExtended)
							{
								TSMail.SendMailFromTemplate(
								1,
								oUserProjectRoleLinkList[iIndex].UserID,
								arguments,
								"TenderAvailableToVendorExtended",
								strSubject, "", "");
							}
							else
							{
								TSMail.SendMailFromTemplate(
								1,
								oUserProjectRoleLinkList[iIndex].UserID,
								arguments,
								"TenderAvailableToVendor",
								strSubject, "", "");
							}
						}
						catch (Exception e)
						{
							Debug.Trace(string.Format(
								NotificationResource.ERROROpenMail,
								oCurrentUser.fullName, oCurrentUser.BusinessUnitName,
								oProject.Name, strVendorList.ToString(),
								e.Message));
						}
						System.Threading.Thread.Sleep(1000);
					}

					//Resend each submissions where Recipient(s) is set to All Vendors for new invited Vendors
					if (oLinkedVendorUnitIDArrayList.Count > 0)
					{
						// Runs only when at least one unit got a first invitation. Exceptions from
						// it reach the outer catch, which traces them and still returns the
						// failures gathered so far.
						ResendMailForAllVendors(oLinkedVendorUnitIDArrayList,
							oProject.ID);
					}
				}
			}
			catch (Exception e)
			{
				Debug.Trace(string.Format(
					NotificationResource.ERRORInvitationMailSend, e.Message));
			}
			return strInvitationMessage.ToString();
		}

		/// <summary>
		/// Resend the Correspondences to the new Vendors
		/// </summary>
		/// <param name="arVendorsInvited"></param>
		/// <param name="iProjectID"></param>
		private static void ResendMailForAllVendors(
			ArrayList arVendorsInvited, int iProjectID)
		{
			// For each newly invited unit and each correspondence earlier sent to all vendors,
			// creates a copy addressed to that unit's users who hold Send permission on the
			// correspondence heading. It then copies the attachments and mails each of those
			// users. Nothing is caught here, so the first exception ends the resend and reaches
			// SendInvitationToTender.
			Correspondences oPreviusCorrespondences =
				new Correspondences(1);
			oPreviusCorrespondences.
				LoadCorrespondenceSentToAllVendors(iProjectID);
			if (oPreviusCorrespondences.Count > 0)
			{
				foreach (int iVendorID in arVendorsInvited)
				{
					foreach (Correspondence
						oOldCorrespondence in oPreviusCorrespondences)
					{
						UserProjectRoleLinkList oUserProjectRoles = new
							UserProjectRoleLinkList(1);
						// A unit with no user holding Send permission on this heading gets no copy
						// of this correspondence.
						oUserProjectRoles.LoadRolesByUnit(iProjectID, iVendorID);
						ArrayList arRecipients = new ArrayList();
						foreach (UserProjectRoleLink oUserProjectRole
							in oUserProjectRoles)
						{
							if (RoleManager.IsEnable(oUserProjectRole.UserID,
								oOldCorrespondence.HeadingID, Permisson.Send))
							{
								arRecipients.Add(oUserProjectRole.UserID);
							}
						}
						//we continue if there are recipients
						if (arRecipients.Count > 0)
						{
							//create the recipienttext
							string[] strArray = new string[arRecipients.Count];
							// Recipient IDs go to Correspondences.Add as strings and are parsed
							// back with Convert.ToInt32 when mailing.
							for (int i = 0; i < arRecipients.Count; i++)
							{
								strArray[i] = arRecipients[i].ToString();
							}
							// The copy's body is formatted from LabelMailMessage with the
							// all-vendors label followed by <br>, an empty second value, the old
							// subject and the old raw text.
							string strMessageText = string.Format(
								NotificationResource.LabelMailMessage,
								string.Format("{0}<br>",
								NotificationResource.LabelAllVendors), "",
								oOldCorrespondence.Subject, oOldCorrespondence.RawText);
							Correspondences oCorrespondences =
								new Correspondences(1, 1,
								oOldCorrespondence.HeadingID, 0, iProjectID, true);
							// Add returns NameValue entries whose iValue is a new correspondence
							// ID. Each new correspondence receives the old attachments' names,
							// files and content types.
							ArrayList arIDs =
								oCorrespondences.Add(
								oOldCorrespondence.HeadingID,
								strArray, iProjectID, false,
								strMessageText, "ALL_VENDORS", iVendorID, 0);
							//get the correspondence we just added
							foreach (NameValue oNameValue in arIDs)
							{
								Correspondence oAddedCorrespondence = new
									Correspondence(oNameValue.iValue, "");
								//upload the attachments
								foreach (Attachment oOldCorrespondAttachment in
									oOldCorrespondence.CorrespondAttachments)
								{
									Attachment oAttachement =
										oAddedCorrespondence.CorrespondAttachments.
										Add(oOldCorrespondAttachment.Name, "");
									oAttachement.AttachFile =
										oOldCorrespondAttachment.AttachFile;
									oAttachement.ContentType =
										oOldCorrespondAttachment.ContentType;
								}
							}
							//send mails to the receipents
							for (int i = 0; i < strArray.Length; i++)
							{
								// Each recipient is mailed the old subject, HTML-encoded, and the
								// old raw text, referencing the first ID Add returned, with a 200
								// ms pause between sends.
								User oRecipient = new User(Convert.ToInt32(strArray[i]), "");
								Heading oHeader = new Heading(oOldCorrespondence.HeadingID, 1);
								TSMail.SendCorrespondence(oRecipient, new User(1, 1),
										"", "",
										HttpUtility.HtmlEncode(oOldCorrespondence.Subject),
										oOldCorrespondence.RawText, new Project(iProjectID, 1),
										new Document(oHeader.DocumentID, 1), oHeader,
										((NameValue)arIDs[0]).iValue, "");
								System.Threading.Thread.Sleep(200);
							}
						}
					}
				}
			}
		}

		#endregion Methods
	}
}
