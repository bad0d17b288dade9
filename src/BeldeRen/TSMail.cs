/*
 * Builds and sends the application's HTML notification e-mails over SMTP. Most public methods fill
 * a Hashtable of placeholder values and then call the int-ID SendMailFromTemplate. That method
 * loads the receiver, runs ParseMessage to merge the values into a template read from the
 * database, and sends the result. It throws on any failure, so each caller catches, traces and
 * turns the failure into a bool or a status string. The SendMail overloads and SendMailFromGeneric
 * instead send a body the caller has already built. All sending paths pick SMTP credentials from
 * Globals.SmtpAuthenticate and the host from Globals.SmtpServer.
 */
using System;
using System.Collections;
using System.Web;
using System.Net;
using System.Data.SqlClient;
using System.Text;
using System.Net.Mail;
using System.Threading;
using System.Globalization;
using BeldeRen;
using BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// Sends notification e-mails, mostly built from templates stored in the database.
	/// </summary>
	public class TSMail
	{
		#region data members
		/// <summary>
		/// Per-instance state set through RecipientCC, RecipientBCC, SenderReference and Subject;
		/// the static send methods take everything through parameters instead.
		/// </summary>
		private bool isSuccessful;
		private string recipientLastName="";
		private string recipientFirstName="";
		private string recipientEmail="";
		private string recipientCC="";
		private string recipientBCC="";
		private string senderLastName="";
		private string senderFirstName="";
		private string senderEmail="";
		private string subject="";
		#endregion


		public TSMail()
		{

		}

		#region SendMailFromTemplate


		/// <summary>
		/// Dispatches tender invitations by template. Any template other than the two handled here
		/// sends nothing and returns false; for example, MailTemplate.LibraryChange passed to this
		/// overload gives false, because only the ParagraphDetail overload handles it.
		/// </summary>
		public static bool SendMailFromTemplate(MailTemplate Template,User Receiver,Project Project)
		{
			bool Success = false;
			switch (Template)
			{
				case MailTemplate.InvitationToTender:
					Success = SendInvitationToTender(Receiver,Project);
					break;
				case MailTemplate.InvitationToTenderExtended:
					Success = SendInvitationToTenderExtended(Receiver,Project);
					break;
				default:
					break;	
			}
			return Success;
		}

		/// <summary>
		/// Only LibraryChange is handled; it returns whatever
		/// SendParagraphDetailsChangeNotification returns, and false for every other template.
		/// </summary>
		public static bool SendMailFromTemplate(MailTemplate Template,User Receiver,ParagraphDetail ParagraphDetail)
		{
			bool Success = false;
			switch (Template)
			{
				case MailTemplate.LibraryChange:
					Success = SendParagraphDetailsChangeNotification(Receiver, ParagraphDetail);
					break;	
				default:
					break;	
			}
			return Success;
		}


		#endregion


		#region SendMail

		/// <summary>
		/// Uses the default sender name and address configured in Globals.
		/// </summary>
		public static bool SendMail(User oReceiver, string strSubject, string strMessage)
		{
			return SendMail(Globals.SenderFirstName,Globals.SenderLastName,Globals.SenderEmail,oReceiver,strSubject,strMessage);
		}

		/// <summary>
		/// Sends a caller-built HTML body to the user's primary address, with the second and third
		/// addresses as CC when they are non-empty. Any failure, including an invalid address, is
		/// caught and reported as false instead of being thrown.
		/// </summary>
		public static bool SendMail(string strSenderFirstName, string strSenderLastName, string strSendeEmail,User oReceiver, string strSubject, string strMessage)
		{
			try
			{
				MailMessage msg = new MailMessage();
				MailAddress address = new MailAddress(oReceiver.EmailAddress1);
				msg.Body = strMessage;
				msg.BodyEncoding = System.Text.Encoding.UTF8;
				msg.IsBodyHtml = true;
				msg.From = new MailAddress(strSendeEmail, String.Format("{0} {1}", strSenderFirstName, strSenderLastName));
				msg.To.Add(new MailAddress(oReceiver.EmailAddress1));
				msg.Subject = strSubject;	
				msg.Sender = msg.From;
				msg.ReplyTo = msg.From;

				// An empty string means there is no extra address. A null would pass this check
				// and make the MailAddress constructor throw, which the catch turns into false.
				if (oReceiver.EmailAddress2!="")
				{
					msg.CC.Add(new MailAddress(oReceiver.EmailAddress2));
				}

				if (oReceiver.EmailAddress3!="")
				{
					msg.CC.Add(new MailAddress(oReceiver.EmailAddress3));
				}

				SmtpClient smtp = new SmtpClient();
				
				// The stored setting is converted to an int and matched to EnumLogonType.
				// Anonymous and user/password turn default credentials off, and account/password
				// uses the current security context's credentials. Any other number leaves
				// SmtpClient's defaults, and a non-numeric setting makes Convert.ToInt32 throw
				// into the catch.
				switch (Convert.ToInt32(Globals.SmtpAuthenticate))
				{
					case (int)EnumLogonType.Anonymous:
						smtp.UseDefaultCredentials = false; 
						break;
					case (int)EnumLogonType.UserAndPassword:
						smtp.Credentials = new NetworkCredential(Globals.SmtpAuthUsername, Globals.SmtpAuthPassword);
						smtp.UseDefaultCredentials = false;
						break;
					case (int)EnumLogonType.AccountAndPassword:
						smtp.UseDefaultCredentials = true;
						break;
				}

				smtp.Host = Globals.SmtpServer;
				smtp.Send(msg);
			}
			catch (Exception exc)
			{ 
				// The UI culture is switched so the resource format strings below resolve in the
				// default language; the switch stays on the thread after the method returns.
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
				Debug.Trace(String.Format(TSMailResource.ERRORMailSendError, exc.Message));
				// Walks the InnerException chain and traces each level, so causes wrapped inside
				// the outer exception are logged too.
				while (exc.InnerException!=null)
				{
					Debug.Trace(String.Format(TSMailResource.ERRORMailSendException, exc.InnerException.ToString()));
					exc = exc.InnerException;
				}
				return false; 
			}
			return true;
		}

		/// <summary>
		/// Same as the User overload, but takes one raw address string, so no CC addresses are
		/// added.
		/// </summary>
		public static bool SendMail(string strSenderFirstName, string strSenderLastName, string strSendeEmail, string strReceiverAddress, string strSubject, string strMessage)
		{
			try
			{
				MailMessage msg = new MailMessage();
				MailAddress address = new MailAddress(strReceiverAddress);
				msg.Body = strMessage;
				msg.BodyEncoding = System.Text.Encoding.UTF8;
				msg.IsBodyHtml = true;
				msg.From = new MailAddress(strSendeEmail,String.Format("{0} {1}",strSenderFirstName,strSenderLastName));
				msg.To.Add(new MailAddress(strReceiverAddress));
				msg.Subject = strSubject;
				msg.Sender = msg.From;
				msg.ReplyTo = msg.From;

				// Credential selection follows the same EnumLogonType rule as the User overload.
				SmtpClient smtp = new SmtpClient();

				switch (Convert.ToInt32(Globals.SmtpAuthenticate))
				{
					case (int)EnumLogonType.Anonymous:
						smtp.UseDefaultCredentials = false; 
						break;
					case (int)EnumLogonType.UserAndPassword:
						smtp.Credentials = new NetworkCredential(Globals.SmtpAuthUsername, Globals.SmtpAuthPassword);
						smtp.UseDefaultCredentials = false;
						break;
					case (int)EnumLogonType.AccountAndPassword:
						smtp.UseDefaultCredentials = true;
						break;
				}

				smtp.Host = Globals.SmtpServer;
				smtp.Send(msg);
			}
			catch (Exception exc)
			{ 
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
				Debug.Trace(String.Format(TSMailResource.ERRORMailSendError, exc.Message));
				while (exc.InnerException!=null)
				{
					Debug.Trace(String.Format(TSMailResource.ERRORMailSendException, exc.InnerException.ToString()));
					exc = exc.InnerException;
				}
				return false; }
			return true;
		}



		#endregion


		#region SendMails
		/// <summary>
		/// Builds the DueInXDays values for a delivery reminder and sends once. It does not set the
		/// UI culture first, so resources resolve in whatever culture the thread already has. It
		/// returns true whether or not the send succeeded.
		/// </summary>
		public static bool SendUpcommingDeliveryNotification(User Receiver, Project oProject, string Items,DateTime DueDate)
		{
			Hashtable Params = new Hashtable();
			Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(Receiver.FirstName));
			Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(Receiver.LastName));
			// dd MMM yyyy gives a two-digit day, an abbreviated month name and a four-digit year.
			// The month name comes from the thread's CurrentCulture, which the UI-culture switches
			// in this class do not change.
			Params.Add("DUEDAYS", DueDate.ToString("dd MMM yyyy"));
			string strSubject = String.Format(TSMailResource.ReminderSubject, oProject.Name);
			Params.Add("DELIVERYCOMMISSIONING", TSMailResource.Delivery);
			Params.Add("ITEM",Items);

			try
			{
				// Sender ID 1 is passed for system mails; SendMailFromTemplate takes the From
				// address from Globals in any case. The bool result is not used here.
				TSMail.SendMailFromTemplate(1,Receiver.ID,Params,"DueInXDays",strSubject,"","");
			}
			catch (Exception exc)
			{ 
				// Traces the receiver, business unit, project and exception message; the true
				// below is still returned.
				Debug.Trace(String.Format(TSMailResource.ERRORPendingDelivery,Receiver.fullName, Receiver.BusinessUnitName, oProject.Name,exc.Message));
			}
			return true;
		}

		/// <summary>
		/// Fills the SupplementaryAFERejected template with receiver and sender names plus the
		/// rejection comment. It returns false only when sending throws.
		/// </summary>
		public static bool SendSupplementaryAFERejected(User Receiver, User Sender, Project oProject, string strComment)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			Hashtable Params = new Hashtable();
			Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(Receiver.FirstName));
			Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(Receiver.LastName));
			Params.Add("SENDUSERFIRSTNAME", HttpUtility.HtmlEncode(Sender.FirstName));
			Params.Add("SENDUSERLASTNAME", HttpUtility.HtmlEncode(Sender.LastName));		
			// The comment is inserted as HTML, unlike the names above, which are HtmlEncoded.
			Params.Add("MESSAGE", strComment);
			
			string strSubject = String.Format(TSMailResource.ERRORPendingDelivery, oProject.Name);
			try
			{
				TSMail.SendMailFromTemplate(1, Receiver.ID, Params, "SupplementaryAFERejected", strSubject, "", "");
			}
			catch (Exception) 
			{ 
				Debug.Trace(String.Format(TSMailResource.ERRORSupplementaryAFE, Receiver.fullName, Receiver.BusinessUnitName, oProject.Name));
				return false; 
			}
			return true;
		}
		
		
		/// <summary>
		/// Commissioning counterpart of the delivery reminder: it uses the same DueInXDays
		/// template, with the Commissioning resource in DELIVERYCOMMISSIONING.
		/// </summary>
		public static bool SendUpcommingCommissioningNotification(User Receiver, Project oProject, string Items,DateTime DueDate)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			Hashtable Params = new Hashtable();
			Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(Receiver.FirstName));
			Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(Receiver.LastName));
			Params.Add("DUEDAYS", DueDate.ToString("dd MMM yyyy"));
			string strSubject = String.Format(TSMailResource.ReminderSubject, oProject.Name);
			Params.Add("DELIVERYCOMMISSIONING", TSMailResource.Commissioning);
			Params.Add("ITEM",Items);

			try
			{
				TSMail.SendMailFromTemplate(1,Receiver.ID,Params,"DueInXDays",strSubject,"","");
			}
			catch (Exception) 
			{ 
				Debug.Trace(String.Format(TSMailResource.ERRORUpcommingCommissioning,Receiver.fullName, Receiver.BusinessUnitName, oProject.Name));
				return false; 
			}
			return true;
		}


		/// <summary>
		/// Sends the General template. Its MESSAGE is the due-today resource text, two line breaks
		/// and the caller's item list, which is inserted as HTML.
		/// </summary>
		public static bool SendDueDateCommissioningNotification(User Receiver, Project oProject, string Items)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			Hashtable Params = new Hashtable();
			Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(Receiver.FirstName));
			Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(Receiver.LastName));
			string strSubject = String.Format(TSMailResource.ReminderSubject, oProject.Name);
			string strMessage="";

			strMessage = TSMailResource.ComissioningDueToday + " <br><br>" + Items;
			Params.Add("MESSAGE",strMessage);
			try
			{
				TSMail.SendMailFromTemplate(1, Receiver.ID, Params, "General", strSubject, "", "");
			}
			catch (Exception) 
			{ 
				Debug.Trace(String.Format(TSMailResource.ERRORUpcommingCommissioning,Receiver.fullName, Receiver.BusinessUnitName, oProject.Name));
				return false; 
			}
			return true;
		}

		/// <summary>
		/// Delivery counterpart of SendDueDateCommissioningNotification; it uses the same General
		/// template and message shape, with the delivery due-today text.
		/// </summary>
		public static bool SendDueDateDeliveryNotification(User Receiver, Project oProject, string Items)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			Hashtable Params = new Hashtable();
			Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(Receiver.FirstName));
			Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(Receiver.LastName));
			string strSubject = String.Format(TSMailResource.ReminderSubject, oProject.Name);
			string strMessage="";

			strMessage = TSMailResource.DeliveryDueToday + " <br><br>" + Items;
			Params.Add("MESSAGE", strMessage);
			try
			{
				TSMail.SendMailFromTemplate(1, Receiver.ID, Params, "General", strSubject, "", "");
			}
			catch (Exception) 
			{ 
				Debug.Trace(String.Format(TSMailResource.ERRORUpcommingCommissioning,Receiver.fullName, Receiver.BusinessUnitName, oProject.Name));
				return false; 
			}
			return true;
		}


		/// <summary>
		/// Fills ItemOverdue with the literal word delivery, where the commissioning variant uses a
		/// resource string.
		/// </summary>
		public static bool SendOverdueDeliveryNotification(User Receiver, Project oProject, string Items)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			Hashtable Params = new Hashtable();
			Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(Receiver.FirstName));
			Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(Receiver.LastName));
			string strSubject = String.Format(TSMailResource.ReminderSubject,oProject.Name);
			Params.Add("DELIVERYCOMMISSIONING","delivery");
			Params.Add("ITEM",Items);
			
			try
			{
				TSMail.SendMailFromTemplate(1,Receiver.ID,Params,"ItemOverdue",strSubject,"","");
			}
			catch (Exception) 
			{ 
				Debug.Trace(String.Format(TSMailResource.ERROROverdueDelivery,Receiver.fullName, Receiver.BusinessUnitName, oProject.Name));
				return false; 
			}
			return true;
		}


		/// <summary>
		/// Overdue commissioning reminder through the ItemOverdue template; it returns false only
		/// when sending throws.
		/// </summary>
		public static bool SendOverdueCommissioningNotification(User Receiver, Project oProject, string Items)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			Hashtable Params = new Hashtable();
			Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(Receiver.FirstName));
			Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(Receiver.LastName));
			string strSubject = String.Format(TSMailResource.StringReminder ,oProject.Name);
			Params.Add("DELIVERYCOMMISSIONING",TSMailResource.Commissioning);
			Params.Add("ITEM",Items);

			try
			{
				TSMail.SendMailFromTemplate(1,Receiver.ID,Params,"ItemOverdue",strSubject,"","");
			}
			catch (Exception) 
			{ 
				Debug.Trace(String.Format(TSMailResource.ERROROverdueCommissioning,Receiver.fullName, Receiver.BusinessUnitName, oProject.Name));
				return false; 
			}
			return true;
		}

		/// <summary>
		/// Asks the receiver to approve a changed paragraph detail. The names of the user who made
		/// the change are loaded from ParagraphDetail.UpdateUserID and merged into the
		/// LibraryChange template.
		/// </summary>
		public static bool SendParagraphDetailsChangeNotification(User Receiver,ParagraphDetail ParagraphDetail)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			Hashtable Params = new Hashtable();
			Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(Receiver.FirstName));
			Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(Receiver.LastName));
			Params.Add("PARAGRAPHNAME", HttpUtility.HtmlEncode(ParagraphDetail.Name)); 

			// The editing user is loaded before the try block, so any exception from this lookup
			// is not caught here.
			User oUpdateUser = new User(ParagraphDetail.UpdateUserID,"");

			Params.Add("UPDATEUSERFIRSTNAME", HttpUtility.HtmlEncode(oUpdateUser.FirstName));
			Params.Add("UPDATEUSERLASTNAME", HttpUtility.HtmlEncode(oUpdateUser.LastName));
			string strSubject = String.Format(TSMailResource.PleaseApproveParagraphItemChanges,ParagraphDetail.Name);

			bool boolSuccess = false;
			try
			{
				boolSuccess = TSMail.SendMailFromTemplate(1,Receiver.ID,Params,"LibraryChange",strSubject,"","");
			}
			catch
			{
				Debug.Trace(String.Format(TSMailResource.ERRORChangeTo, Receiver.fullName, Receiver.BusinessUnitName, ParagraphDetail.Name));
			} 
			// True only when SendMailFromTemplate returned normally; any exception leaves the
			// initial false.
			return boolSuccess;
		}


		/// <summary>
		/// Paragraph-level twin of SendParagraphDetailsChangeNotification, using the same
		/// LibraryChange template but a different subject resource.
		/// </summary>
		public static bool SendParagraphChangeNotification(User Receiver,Paragraph Paragraph)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage );
			Hashtable Params = new Hashtable();
			Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(Receiver.FirstName));
			Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(Receiver.LastName));
			Params.Add("PARAGRAPHNAME", HttpUtility.HtmlEncode(Paragraph.Name)); 

			User oUpdateUser = new User(Paragraph.UpdateUserID,"");

			Params.Add("UPDATEUSERFIRSTNAME", HttpUtility.HtmlEncode(oUpdateUser.FirstName));
			Params.Add("UPDATEUSERLASTNAME", HttpUtility.HtmlEncode(oUpdateUser.LastName));
			string strSubject = String.Format(TSMailResource.ApproveParagraphChanges ,Paragraph.Name);

			bool boolSuccess = false;
			try
			{
				boolSuccess = TSMail.SendMailFromTemplate(1,Receiver.ID,Params,"LibraryChange",strSubject,"","");
			}
			catch
			{
				Debug.Trace(String.Format(TSMailResource.ERRORChangeTo, Receiver.fullName, Receiver.BusinessUnitName, Paragraph.Name ));
			} 
			return boolSuccess;
		}

		/// <summary>
		/// PARAGRAPHNAME combines the encoded detail name with its language name through the
		/// Content resource. The subject names the language first and the detail second.
		/// </summary>
		public static bool SendMakeParagraphDetailAvailableNotification(User Receiver,ParagraphDetail ParagraphDetail)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			Hashtable Params = new Hashtable();
			Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(Receiver.FirstName));
			Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(Receiver.LastName));
			Params.Add("PARAGRAPHNAME",String.Format( TSMailResource.Content, HttpUtility.HtmlEncode(ParagraphDetail.Name), ParagraphDetail.LanguageName ));
			string strSubject = String.Format(TSMailResource.MakeLanguageAvailable ,ParagraphDetail.LanguageName,ParagraphDetail.Name);
			bool boolSuccess = false;

			try
			{
				boolSuccess = TSMail.SendMailFromTemplate(1,Receiver.ID,Params,"PararagraphNotAvailable",strSubject,"","");
			}
			catch (Exception e) 
			{ 
				Debug.Trace(String.Format(TSMailResource.ERRORMakeAvailable, Receiver.fullName, Receiver.BusinessUnitName, ParagraphDetail.Name,e.Message));
			} 
			return boolSuccess;
		}

		/// <summary>
		/// Paragraph-level variant that sends the same template with only the encoded paragraph
		/// name.
		/// </summary>
		public static bool SendMakeParagraphAvailableNotification(User Receiver,Paragraph Paragraph)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			Hashtable Params = new Hashtable();
			Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(Receiver.FirstName));
			Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(Receiver.LastName));
			Params.Add("PARAGRAPHNAME",HttpUtility.HtmlEncode( Paragraph.Name ));
			string strSubject = String.Format(TSMailResource.MakeParagraphAvailable, Paragraph.Name );
			bool boolSuccess = false;

			try
			{
				boolSuccess = TSMail.SendMailFromTemplate(1,Receiver.ID,Params,"PararagraphNotAvailable",strSubject,"","");
			}
			catch (Exception e) 
			{ 
				Debug.Trace(String.Format(TSMailResource.ERRORMakeAvailable, Receiver.fullName, Receiver.BusinessUnitName, Paragraph.Name ,e.Message));
			} 
			return boolSuccess;
		}

		/// <summary>
		/// Get a string giving back a document tree like that:
		/// 
		/// Level2>Level3>Level4
		/// </summary>
		/// <param name="iDocumentID"></param>
		/// <returns></returns>
		private static string GetDocument(int iDocumentID)
		{
			// Recurses from the given heading up through ParentID and builds the lines from the
			// top down. A heading whose ParentID is 0 adds nothing, so the root level is left out.
			// Example: for root A, child B and grandchild C, GetDocument(C) is the empty string,
			// then B's line, then C's line. Each line is the bold ClauseSection label, the name
			// and a br tag.
			Heading oHeading = new Heading(iDocumentID,"");
			if (oHeading.ParentID != 0)				
				return GetDocument(oHeading.ParentID) + "<STRONG>"+TSMailResource.ClauseSection+":</STRONG> " + oHeading.Name + "<br/>";
			else
				return "";
		}

		/// <summary>
		/// Sends a copy of a correspondence. The subject is wrapped by LabelCopy, and the body is
		/// prefixed with the encoded sender name, the vendor and, when CC is non-empty, a CC: line.
		/// CC and BCC are passed on empty, so the copy goes only to oReceiver. The Heading overload
		/// used here includes the document link.
		/// </summary>
		public static bool SendCorrespondenceCopy(User oReceiver,User oSender, string CC, string BCC, string Subject, string Message, Project oProject, Document oDocument,Heading oHeading, int iCorrespondID,string Vendor)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
            string NEWSubject = String.Format(TSMailResource.LabelCopy, Subject);
			string strCC = (CC.Length > 0 ? String.Format("CC:{0}", HttpUtility.HtmlEncode(CC)) : "");
            string strMessage = String.Format(TSMailResource.LabelCopyMessage,HttpUtility.HtmlEncode(oSender.fullName), HttpUtility.HtmlEncode(Vendor),strCC,Message);
			return TSMail.SendCorrespondence ( oReceiver, oSender, "","",
                            NEWSubject,
                            strMessage, oProject, oDocument, oHeading,iCorrespondID,"");
		}

		/// <summary>
		/// Full correspondence sender for a heading. It fills the Correspond template with
		/// receiver, project, document, heading path and sender values. It then adds a hidden
		/// reference marker to the body and, when IncludeLink is true, a link to the item before
		/// the marker. SendMailFromTemplate resolves CC and BCC through GetAddressList.
		/// </summary>
		public static bool SendCorrespondence(User oReceiver, User oSender, string CC, string BCC, string Subject, string Message, Project oProject, Document oDocument, Heading oHeading, int iCorrespondID,string strAlternativeSender,bool IncludeLink)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			Hashtable Params = new Hashtable();
			Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(oReceiver.FirstName));
			Params.Add("BUSINESSUNIT", HttpUtility.HtmlEncode(oSender.BusinessUnit.Name));
			Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(oReceiver.LastName));
			Params.Add("PROJECTNAME", HttpUtility.HtmlEncode(oProject.Name));
			Params.Add("DOCUMENT", HttpUtility.HtmlEncode(oDocument.Name));
			// HEADING is the path markup from GetDocument. It is not encoded again, because it
			// carries STRONG and br tags.
			string strHeadingName = GetDocument(oHeading.ID);
			Params.Add("HEADING",strHeadingName);
			// With an alternative sender, the first-name slot shows that name and the last-name
			// slot shows LabelReplyMessageTo filled with the real sender's encoded names.
			Params.Add("SENDERFIRSTNAME",HttpUtility.HtmlEncode(strAlternativeSender.Length == 0 ? oSender.FirstName : strAlternativeSender));
			Params.Add("SENDERLASTNAME", strAlternativeSender.Length == 0 ? HttpUtility.HtmlEncode(oSender.LastName) : String.Format(TSMailResource.LabelReplyMessageTo,HttpUtility.HtmlEncode(oSender.FirstName),HttpUtility.HtmlEncode(oSender.LastName)));
			Params.Add("DATE", Globals.TimeZoneOffSet.ToString("dd MMM yyyy"));

			// The marker places the correspondence ID and the receiver ID, each passed through
			// Globals.Encrypt, between [REF^ and ^END], separated by a bar. The white font keeps
			// it out of sight on a white background while it stays in the body text.
			String strCorrespondence=String.Format("<font color='white'>[REF^{0}|{1}^END]</font>", Globals.Encrypt(iCorrespondID.ToString()), Globals.Encrypt(oReceiver.ID.ToString()));
			// Loaded here to choose the VendorID placed in the link.
			Correspondence oCorrespondence = new Correspondence(iCorrespondID, "");

			if(IncludeLink == true)
			{
				// Placeholders: {0} message, {1} server URL, {2} receiver, {3} heading's project,
				// {4} vendor, {5} heading, {7} document, {8} link text, and {6} the marker after
				// the link. VendorID is RelevantVendorID when it is non-zero, otherwise ToUnitID;
				// for example, RelevantVendorID 0 and ToUnitID 42 give VendorID=42.
				string strMessage = String.Format("{0}<br /><br /> <a href='{1}/ShowDocument.aspx?UserID={2}&ProjectID={3}&InspectionID=0&VendorID={4}&HeadingID={5}&DocumentID={7}'>{8}</a>{6}",
					Message, Globals.ServerURL, oReceiver.ID, oHeading.ProjectID,oCorrespondence.RelevantVendorID==0?oCorrespondence.ToUnitID:oCorrespondence.RelevantVendorID,oHeading.ID,strCorrespondence,oDocument.ID,TSMailResource.ClickToItem);
				Params.Add("MESSAGE",strMessage);
			}
			else
			{
				// Without a link, the marker follows the message after a single line break.
				string strMessage = String.Format("{0}<br>{1}",
					Message, strCorrespondence);
				Params.Add("MESSAGE",strMessage);	
			}
		
			// Exceptions from SendMailFromTemplate are traced with the receiver and the message,
			// then reported as false.
			bool boolSended = false;
			try
			{
				boolSended = TSMail.SendMailFromTemplate(oSender.ID,oReceiver.ID,Params,"Correspond",Subject,CC,BCC);
			}
			catch (Exception e) 
			{ 
				Debug.Trace(String.Format(TSMailResource.ERRORCorrespondence, oReceiver.fullName, oReceiver.BusinessUnitName, e.Message));
			} 
			return boolSended;
		}

		/// <summary>
		/// Default form, which includes the item link.
		/// </summary>
		public static bool SendCorrespondence(User oReceiver, User oSender, string CC, string BCC, string Subject, string Message, Project oProject, Document oDocument, Heading oHeading, int iCorrespondID,string strAlternativeSender)
		{
			return SendCorrespondence(oReceiver,oSender,CC,BCC,Subject,Message,oProject,oDocument,oHeading,iCorrespondID,strAlternativeSender,true);
		}


		/// <summary>
		/// Simpler correspondence for a heading: there is no reference marker and no link, and the
		/// message is used as given.
		/// </summary>
		public static bool SendCorrespondence(User oReceiver, User oSender, string CC, string BCC, string Subject, string Message, Project oProject, Document oDocument, Heading oHeading)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			Hashtable Params = new Hashtable();
			Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(oReceiver.FirstName));
			Params.Add("BUSINESSUNIT", HttpUtility.HtmlEncode(oSender.BusinessUnit.Name));
			Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(oReceiver.LastName));
			Params.Add("PROJECTNAME", HttpUtility.HtmlEncode(oProject.Name));
			Params.Add("DOCUMENT", HttpUtility.HtmlEncode(oDocument.Name));
			string strHeadingName = GetDocument(oHeading.ID);
			Params.Add("HEADING",strHeadingName);
			Params.Add("SENDERFIRSTNAME", HttpUtility.HtmlEncode(oSender.FirstName));
			Params.Add("SENDERLASTNAME", HttpUtility.HtmlEncode(oSender.LastName));
			Params.Add("DATE", Globals.TimeZoneOffSet.ToString("dd MMM yyyy"));
			Params.Add("MESSAGE", Message);
			bool boolSended = false;

			try
			{
				boolSended = TSMail.SendMailFromTemplate(oSender.ID,oReceiver.ID,Params,"Correspond",Subject,CC,BCC);
			}
			catch (Exception e) 
			{ 
				Debug.Trace(String.Format(TSMailResource.ERRORCorrespondence, oReceiver.fullName, oReceiver.BusinessUnitName, e.Message));
			} 
			return boolSended;
		}

		/// <summary>
		/// Tells a user about an inspection through the InspectNotification template with a fixed
		/// please-log-in message; the caller supplies the subject.
		/// </summary>
		public static bool SendInspectionNotification(User oReceiver,string strSubject, Inspection oInspection,Project oProject,Equipment oEquipment)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			Hashtable Params = new Hashtable();
			Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(oReceiver.FirstName));
			Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(oReceiver.LastName));
			Params.Add("PROJECTNAME", HttpUtility.HtmlEncode(oProject.Name));
			Params.Add("EQUIPMENT", HttpUtility.HtmlEncode(oEquipment.Name));
			Params.Add("INSPECTION", HttpUtility.HtmlEncode(oInspection.Name));
			Params.Add("DATE", Globals.TimeZoneOffSet.ToString("dd MMM yyyy"));
			Params.Add("MESSAGE", TSMailResource.LabelPleaseLoginInspection);
			bool boolSended = false;

			try
			{
				boolSended = TSMail.SendMailFromTemplate(1,oReceiver.ID,Params,"InspectNotification",strSubject,"","");
			}
			catch (Exception e) 
			{ 
				Debug.Trace(String.Format(TSMailResource.ERRORNotification, oReceiver.fullName, oReceiver.BusinessUnitName, e.Message));
			} 
			return boolSended;
		}

		/// <summary>
		/// Builds a comma-separated list of every address of the users set to receive
		/// correspondence for the project and heading, leaving out the sender and the receiver.
		/// With project ID 0, no users are loaded and the result is empty. Example: U1 with
		/// addresses a and b, and U2 with c, gives a,b,c; GetAddressList splits this comma form
		/// first.
		/// </summary>
		public static string GetUsersToCCMailString(int iProjectID, int iHeadingID, User oSender, User oReceiver)
		{
			Users users = new Users(1);
			if (iProjectID != 0)
				users.LoadUsersToReceiveCorrespondence(iProjectID ,iHeadingID ,false);

			int iCounter = 0;
			StringBuilder ccCollection = new StringBuilder(); 
			foreach (User oUser in users)
			{
				if (oUser.ID != oSender.ID 
					&& oUser.ID != oReceiver.ID)
				{
					// iCounter only decides whether a leading comma is needed; it counts the users
					// that passed the filter.
					if (iCounter == 0)
					{
						ccCollection.Append(oUser.EmailAddress1);
						if (oUser.EmailAddress2 != "")
							ccCollection.AppendFormat(",{0}", oUser.EmailAddress2);
						if (oUser.EmailAddress3 != "")
							ccCollection.AppendFormat(",{0}", oUser.EmailAddress3);
					}
					else
					{
						ccCollection.AppendFormat(",{0}", oUser.EmailAddress1);
						if (oUser.EmailAddress2 != "")
							ccCollection.AppendFormat(",{0}", oUser.EmailAddress2);
						if (oUser.EmailAddress3 != "")
							ccCollection.AppendFormat(",{0}", oUser.EmailAddress3);
					}
					iCounter++;
				}
			}
			return ccCollection.ToString();
		}

		/// <summary>
		/// Returns the correspondence receivers for a project and heading as User objects, without
		/// the sender. Vendors are loaded by the sender's UnitID, and everyone else through the
		/// bool overload with false. Project ID 0 gives an empty list, and unlike
		/// GetUsersToCCMailString the receiver is kept.
		/// </summary>
		public static ArrayList GetUsersToCCMail(int iProjectID, int iHeadingID, User oSender, bool isVendor)
		{
			Users users = new Users(1);
			ArrayList aryUsers = new ArrayList();
			
			
            if (iProjectID != 0)
            {
                if (isVendor)
                {
                    users.LoadUsersToReceiveCorrespondence(iProjectID, iHeadingID, oSender.UnitID);
                }
                else
                {
                    users.LoadUsersToReceiveCorrespondence(iProjectID, iHeadingID, isVendor);
                }
            }

			foreach (User oUser in users)
			{
				if (oUser.ID != oSender.ID)
				{
					aryUsers.Add((User)oUser);
				}	
			}
			return aryUsers;
		}

		/// <summary>
		/// Inspection version of the copy: it uses the same subject and prefix and empty CC and
		/// BCC, and sends through the inspection overload, which adds the reference marker but no
		/// link.
		/// </summary>
		public static bool SendCorrespondenceCopy(User oReceiver, User oSender, string CC, string BCC, string Subject, string Message, Project oProject, Document oDocument, Inspection oInspection,  int iCorrespondID,string Vendor)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			string NEWSubject = String.Format(TSMailResource.LabelCopy, Subject);
			string strCC = (CC.Length > 0 ? String.Format("CC:{0}", HttpUtility.HtmlEncode(CC)) : "");
			string strMessage = String.Format(TSMailResource.LabelCopyMessage,HttpUtility.HtmlEncode(oSender.fullName), HttpUtility.HtmlEncode(Vendor),strCC,Message);
			return TSMail.SendCorrespondence(oReceiver, oSender, "","",
				NEWSubject,
				strMessage, oProject, oDocument, oInspection,iCorrespondID,"");
		}

		/// <summary>
		/// Correspondence about an inspection. HEADING shows LabelInspectionOn with the heading
		/// name and the equipment name, or General when EquipmentID is 0, all HtmlEncoded. The body
		/// is the message, a break and the hidden reference marker.
		/// </summary>
		public static bool SendCorrespondence(User oReceiver, User oSender, string CC, string BCC, string Subject, string Message, Project oProject, Document oDocument, Inspection oInspection,  int iCorrespondID,string strAlternativeSender)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			Hashtable Params = new Hashtable();
			Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(oReceiver.FirstName));
			Params.Add("BUSINESSUNIT", HttpUtility.HtmlEncode(oSender.BusinessUnit.Name));
			Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(oReceiver.LastName));
			Params.Add("PROJECTNAME",HttpUtility.HtmlEncode(oProject.Name));
			Params.Add("DOCUMENT", HttpUtility.HtmlEncode(oDocument.Name));

			Heading oHeading = new Heading(oInspection.HeadingID, "");
			// Equipment is loaded even for ID 0, but its name is used only when the ID is
			// non-zero.
			Equipment oEquipment = new Equipment(oInspection.EquipmentID,"");
			Params.Add("HEADING",HttpUtility.HtmlEncode(String.Format(TSMailResource.LabelInspectionOn,oHeading.Name,oInspection.EquipmentID==0?"General":oEquipment.Name)));
			Params.Add("SENDERFIRSTNAME", HttpUtility.HtmlEncode(strAlternativeSender.Length == 0 ? oSender.FirstName : strAlternativeSender));
			Params.Add("SENDERLASTNAME", strAlternativeSender.Length == 0 ? HttpUtility.HtmlEncode(oSender.LastName) : String.Format(TSMailResource.LabelReplyMessageTo,HttpUtility.HtmlEncode(oSender.FirstName),HttpUtility.HtmlEncode(oSender.LastName)));
			Params.Add("DATE", Globals.TimeZoneOffSet.ToString("dd MMM yyyy"));
			Correspondence oCorrespondence = new Correspondence(iCorrespondID, "");
			string strCorrespondence=String.Format("<font color='white'>[REF^{0}|{1}^END]</font>", Globals.Encrypt(iCorrespondID.ToString()), Globals.Encrypt(oReceiver.ID.ToString()));
			Params.Add("MESSAGE", String.Format("{0}<BR>{1}",Message,strCorrespondence));
			bool boolSended = false;

			try
			{
				boolSended = TSMail.SendMailFromTemplate(oSender.ID, oReceiver.ID, Params, "Correspond", Subject, CC, BCC);
			}
			catch (Exception e) 
			{ 
				Debug.Trace(String.Format(TSMailResource.ERRORCorrespondence, oReceiver.fullName, oReceiver.BusinessUnitName, e.Message));
			} 
			return boolSended;
		}


		/// <summary>
		/// Invites a vendor contact to tender. With ApproveStatusID above 5, access starts today
		/// (LabelToday) and ends at Publication_To. Otherwise the mail goes only when
		/// Publication_from is set, and it shows the full publication window. If neither holds,
		/// nothing is sent and false is returned.
		/// </summary>
		public static bool SendInvitationToTender(User Receiver, Project Project)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			Hashtable Params = new Hashtable();
			Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(Receiver.FirstName));
			Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(Receiver.LastName));
			Params.Add("VENDOR", HttpUtility.HtmlEncode(Receiver.BusinessUnitName));
			Params.Add("PROJECTNAME", HttpUtility.HtmlEncode(Project.Name));
			Params.Add("DATE",  Globals.TimeZoneOffSet.ToString("dd MMM yyyy"));
			bool boolSended = false;

			if (
				Project.ApproveStatusID > 5
				)
			{
				// ACCESSBEGINDATE is the today label around the current date rather than
				// Publication_from.
				Params.Add("ACCESSBEGINDATE",String.Format(TSMailResource.LabelToday ,Globals.TimeZoneOffSet.ToString("dd MMM yyyy")));
				Params.Add("ACCESSENDDATE", Project.Publication_To.ToString("dd MMM yyyy HH:mm"));
				string strSubject = String.Format(TSMailResource.LabelInvatitionToTender ,Project.Name);
				try
				{
					boolSended = TSMail.SendMailFromTemplate(1,Receiver.ID,Params,"InvitationToTender",strSubject,"","");
				}
				catch (Exception e) 
				{ 
					Debug.Trace(String.Format(TSMailResource.ERRORInvite ,Receiver.fullName, Receiver.BusinessUnitName, Project.Name,e.Message));
				} 
			}
			else
			{
				// DateTime.MinValue marks an unset publication start; a project at status 3 with
				// no start date therefore gets no mail.
				if (Project.Publication_from.CompareTo(DateTime.MinValue)!=0)
				{
					Params.Add("ACCESSBEGINDATE", Project.Publication_from.ToString("dd MMM yyyy HH:mm"));
					Params.Add("ACCESSENDDATE", Project.Publication_To.ToString("dd MMM yyyy HH:mm"));
					string strSubject = String.Format(TSMailResource.LabelInvatitionToTender ,Project.Name);
					try
					{
						boolSended = TSMail.SendMailFromTemplate(1,Receiver.ID,Params,"InvitationToTender",strSubject,"","");
					}
					catch (Exception e) 
					{ 
						Debug.Trace(String.Format(TSMailResource.ERRORInvite ,Receiver.fullName, Receiver.BusinessUnitName, Project.Name,e.Message));
					} 
				}
			}
			return boolSended;
		}

		/// <summary>
		/// Announces an open inspection to everyone on the project allowed to read the
		/// CloseOpenInspections function. Roles are loaded and de-duplicated so a user with several
		/// roles gets one mail. The subject and body are built once and shared. A failure for one
		/// user is traced and the loop goes on, and the method always returns true.
		/// </summary>
		public static bool SendInspectionOpenNotification(InspectionItem oInspection, string  strLocation, string strEquipment,string strPunchlist)
		{
			int ProjectID = oInspection.ProjectID;
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			UserProjectRoleLinkList urls = new UserProjectRoleLinkList(1);
			urls.LoadAllUserRoles(oInspection.ProjectID);
			urls.FilterDuplicateUsers();
			string strSubject = String.Format(TSMailResource.OpenInspectionNotificationSubject, Project.GetName(ProjectID));
			string strMessage = String.Format(TSMailResource.OpenInspectionNotificationBody,Project.GetName(ProjectID),oInspection.ID,strLocation,strEquipment,strPunchlist,oInspection.Description);

			foreach (UserProjectRoleLink url in urls)
			{
				// RoleManager is asked once per user; users without Read on this function get
				// nothing.
				if (RoleManager.IsEnable(url.UserID,ProjectID,Function.CloseOpenInspections, Permisson.Read))
				{
					User oUser = new User(url.UserID,"");
					Hashtable Params = new Hashtable();
					Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(oUser.FirstName));
					Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(oUser.LastName));
					Params.Add("MESSAGE", strMessage);
					try
					{
						TSMail.SendMailFromTemplate(1, oUser.ID, Params, "General", strSubject, "", "");
					}
					catch (Exception e) 
					{ 
						Debug.Trace(String.Format(TSMailResource.ERRORWarningMessage, oUser.fullName, e.Message));
					} 
				}
			}
			return true;
		}

		/// <summary>
		/// Sends each user holding an internal role on the project, once per user, a warning about
		/// the attempted bid submission; no permission check is applied. Per-user failures are
		/// traced and skipped, and the method returns true.
		/// </summary>
		public static bool SendWarningNoApprovers(Project Project)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			UserProjectRoleLinkList urls = new UserProjectRoleLinkList(1);
			urls.LoadInternalRoles(Project.ID);
			urls.FilterDuplicateUsers();
			string strSubject = String.Format(TSMailResource.LabelWarningBidSubmission, Project.Name);
			string strMessage = String.Format(TSMailResource.LabelAttempStartBidSubmission, Project.Name);

			foreach (UserProjectRoleLink url in urls)
			{

				User oUser = new User(url.UserID,"");
				Hashtable Params = new Hashtable();
				Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(oUser.FirstName));
				Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(oUser.LastName));
				Params.Add("MESSAGE", strMessage);

				try
				{
					TSMail.SendMailFromTemplate(1,oUser.ID,Params,"General",strSubject,"","");
				}
				catch (Exception e) 
				{ 
					Debug.Trace(String.Format(TSMailResource.ERRORWarningMessage, oUser.fullName, e.Message));
				} 
			}
			return true;
		}

		/// <summary>
		/// Sends the TenderResult template with the bidder's full name as VENDOR. Failures are
		/// traced with the invite error text and give false.
		/// </summary>
		public static bool SendUnsuccessLetterToBidders(User Receiver,Project Project)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			Hashtable Params = new Hashtable();
			Params.Add("VENDOR", HttpUtility.HtmlEncode(Receiver.fullName));
			Params.Add("PROJECTNAME", HttpUtility.HtmlEncode(Project.Name));
			Params.Add("DATE", Globals.TimeZoneOffSet.ToString("dd MMM yyyy"));
			bool boolSended = false;
			
			string strSubject = String.Format(TSMailResource.LabelTenderResult ,Project.Name);

			try
			{
				boolSended = TSMail.SendMailFromTemplate(1,Receiver.ID,Params,"TenderResult",strSubject,"","");
			}
			catch (Exception e) 
			{ 
				Debug.Trace(String.Format(TSMailResource.ERRORInvite ,Receiver.fullName, Receiver.BusinessUnitName, Project.Name,e.Message));
			} 
			return boolSended;
		}

		/// <summary>
		/// Uses the same status and date rules as SendInvitationToTender, but with the
		/// InvitationToTenderExtended template, the extended subject and its own error text.
		/// </summary>
		public static bool SendInvitationToTenderExtended(User Receiver, Project Project)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			Hashtable Params = new Hashtable();
			Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(Receiver.FirstName));
			Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(Receiver.LastName));
			Params.Add("VENDOR", HttpUtility.HtmlEncode(Receiver.BusinessUnitName));
			Params.Add("PROJECTNAME", HttpUtility.HtmlEncode(Project.Name));
			Params.Add("DATE",  Globals.TimeZoneOffSet.ToString("dd MMM yyyy"));
			bool boolSended = false;

			if (
				Project.ApproveStatusID > 5
				)
			{
				Params.Add("ACCESSBEGINDATE",String.Format(TSMailResource.LabelToday ,Globals.TimeZoneOffSet.ToString("dd MMM yyyy")));
				Params.Add("ACCESSENDDATE", Project.Publication_To.ToString("dd MMM yyyy HH:mm"));
				string strSubject = String.Format(TSMailResource.LabelTenderExtended ,Project.Name);
				try
				{
					boolSended = TSMail.SendMailFromTemplate(1,Receiver.ID,Params,"InvitationToTenderExtended",strSubject,"","");
				}
				catch (Exception e) 
				{ 
					Debug.Trace(String.Format(TSMailResource.ERRORExtendInvitations,Receiver.fullName, Receiver.BusinessUnitName, Project.Name,e.Message));
				} 
			}
			else
			{
				if (Project.Publication_from.CompareTo(DateTime.MinValue)!=0)
				{
					Params.Add("ACCESSBEGINDATE", Project.Publication_from.ToString("dd MMM yyyy HH:mm"));
					Params.Add("ACCESSENDDATE", Project.Publication_To.ToString("dd MMM yyyy HH:mm"));
					string strSubject = String.Format(TSMailResource.LabelTenderExtended ,Project.Name);
					try
					{
						boolSended = TSMail.SendMailFromTemplate(1,Receiver.ID,Params,"InvitationToTenderExtended",strSubject,"","");
					}
					catch (Exception e) 
					{ 
						Debug.Trace(String.Format(TSMailResource.ERRORExtendInvitations,Receiver.fullName, Receiver.BusinessUnitName, Project.Name,e.Message));
					} 
				}
			}
			return boolSended;
		}

		/// <summary>
		/// Core template sender. It loads the receiver, builds the body with ParseMessage and sends
		/// from the Globals sender to EmailAddress1. Addresses 2 and 3 and the CC list go as CC,
		/// and the BCC list goes as Bcc. It returns true when the mail is sent and never false:
		/// every failure ends as a thrown Exception, so callers must catch.
		/// </summary>
		public static bool SendMailFromTemplate(int iSenderID,int iReceiverID,Hashtable Params,string Template, string Subject,string CC, string BCC)
		{
			try
			{
				User oSender = new User(iSenderID,"");
				User oReceiver = new User(iReceiverID,"");

				MailMessage msg = new MailMessage();
				// ParseMessage adds SITELOCATION to Params, so the same Hashtable cannot be passed
				// in a second time.
				msg.Body = ParseMessage(Params,Template);
				msg.IsBodyHtml = true ;
				msg.BodyEncoding = System.Text.Encoding.UTF8;
				msg.From = new MailAddress(Globals.SenderEmail,String.Format("{0} {1}",Globals.SenderFirstName,Globals.SenderLastName));
				msg.Sender = msg.From;
				msg.ReplyTo = msg.From;
				// EmailAddress1 must be a valid address; an empty or malformed one makes
				// MailAddress throw and the whole send fails.
				msg.To.Add(new MailAddress(oReceiver.EmailAddress1));

				if (oReceiver.EmailAddress2!="")
				{
					msg.CC.Add(new MailAddress(oReceiver.EmailAddress2));
				}

				if (oReceiver.EmailAddress3!="")
				{
					msg.CC.Add(new MailAddress(oReceiver.EmailAddress3));
				}

				// GetAddressList drops invalid entries in CC or BCC instead of failing the send;
				// an empty string adds nothing.
				MailAddressCollection mailAddressCollection = GetAddressList(CC );
				foreach (MailAddress oMailAddress in mailAddressCollection)
				{
					msg.CC.Add(oMailAddress);
				}


				MailAddressCollection mailAddressCollectionBCC = GetAddressList(BCC );
				foreach (MailAddress oMailAddress in mailAddressCollectionBCC)
				{
					msg.Bcc.Add(oMailAddress);
				}
				
				msg.Subject= Subject;

				SmtpClient smtp;
				try
				{
					smtp = new SmtpClient();
					switch (Convert.ToInt32(Globals.SmtpAuthenticate))
					{
						case (int)EnumLogonType.Anonymous:
							smtp.UseDefaultCredentials = false; 
							break;
						case (int)EnumLogonType.UserAndPassword:
							smtp.Credentials = new NetworkCredential(Globals.SmtpAuthUsername, Globals.SmtpAuthPassword);
							smtp.UseDefaultCredentials = false;
							break;
						case (int)EnumLogonType.AccountAndPassword:
							smtp.UseDefaultCredentials = true;
							break;
					}
					smtp.Host = Globals.SmtpServer;
					smtp.Send(msg);
				}
				catch(Exception exc)
				{
					// The inner catch traces the chain and throws a new Exception that carries
					// only the innermost message with CR LF pairs removed; a two-line server reply
					// becomes one line.
					Debug.Trace(String.Format(TSMailResource.ERRORMailSendingError, exc.Message));
					while (exc.InnerException!=null)
					{
						Debug.Trace(String.Format(TSMailResource.ERRORMailSendException, exc.InnerException.ToString()));
						exc = exc.InnerException;
					}

					string strException = "";
					try
					{
						// After the loop above, exc points at the innermost exception.
						strException = exc.Message.Replace("\r\n", "");
					}
					catch{}

					throw new Exception(String.Format(TSMailResource.ERRORMailSendingError, strException));
				}
			}
			catch (Exception e) 
			{ 
				// The outer catch also receives the exception thrown just above, so a send failure
				// is traced again and wrapped a second time in ERRORMailSendingError around the
				// earlier message.
				Debug.Trace(String.Format(TSMailResource.ERRORMailSendError, e.Message));
				string strException = "";
				try
				{
					strException = e.Message.Replace("\r\n", "");
				}
				catch{}
				throw new Exception(String.Format(TSMailResource.ERRORMailSendingError, strException));
			}
			return true;
		}

		private static MailAddressCollection GetAddressList(string strCCList)
		{
			MailAddressCollection mailAddressCollection = new MailAddressCollection();
			if (strCCList.Length > 0)
			{
				// Commas take precedence, so a string that mixes both separators is split only on
				// commas, and each piece is then tried as a single address.
				if (strCCList.IndexOfAny(",".ToCharArray()) != -1)
				{
					string[] arrCC = strCCList.Split(",".ToCharArray());
					for (int iCounter=0;iCounter < arrCC.Length;iCounter ++)
					{
						try
						{
							mailAddressCollection.Add(new MailAddress(arrCC[iCounter]));
						}
						catch
						{
						}
					}
				}
				else
				{
					if (strCCList.IndexOfAny(";".ToCharArray()) != -1)
					{
						string[] arrCC = strCCList.Split(";".ToCharArray());
						for (int iCounter=0;iCounter < arrCC.Length;iCounter ++)
						{
							try
							{
								mailAddressCollection.Add(new MailAddress(arrCC[iCounter]));
							}
							catch
							{
							}
						}
					}
					else
					{
						try
						{
							mailAddressCollection.Add(new MailAddress(strCCList));
						}
						catch
						{
						}
					}
				}
			}

			return mailAddressCollection;
		}

		/// <summary>
		/// Sends one caller-built HTML mail to all users of a user type. The sender's own addresses
		/// get it as To and CC, and the users' primary addresses go as Bcc, so recipients do not
		/// see each other. An optional file at strPath is attached and deleted after the send
		/// attempt. The result is a localized status: LabelEmailSent, LabelMailSendingError with
		/// the SMTP message, or ERRORMailSendingError for errors before sending.
		/// </summary>
		public static string SendMailFromGeneric(int iSenderID, EnumUserType userType, string Subject, string[] content,string strPath,bool isOnlyActiveRole)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			try
			{	
				User oSender = new User(iSenderID,"");
				Hashtable Params = new Hashtable();

				Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode("ALL"));
				Params.Add("USERLASTNAME",HttpUtility.HtmlEncode(""));
				Params.Add("MESSAGE",HttpUtility.HtmlEncode(content[0])); 
				
				User sender = new User(iSenderID,"");
				string allEmails = "";
				Users users = new Users(1);
				users.LoadUsersByUserType(userType,isOnlyActiveRole);

				User userSnd = new User(iSenderID,"");

				MailMessage msg = new MailMessage();
				// content[0] becomes the body as given, HTML included. An empty content array
				// already fails at the MESSAGE line above, inside the outer try, so it yields the
				// ERRORMailSendingError string.
				msg.Body = content[0];
				msg.BodyEncoding = System.Text.Encoding.UTF8;
				msg.IsBodyHtml = true;
				msg.From = new MailAddress(userSnd.EmailAddress1, String.Format("{0} {1}", userSnd.FirstName, userSnd.LastName));
				msg.Sender = msg.From;
				msg.ReplyTo = msg.From;
				msg.Subject = Subject;	

				if (strPath != "")
				{
					msg.Attachments.Add(new System.Net.Mail.Attachment(strPath));
				}
					
				try
				{
					SmtpClient smtp = new SmtpClient();

					// Credential selection follows the same EnumLogonType rule as the other send
					// paths.
					int type = Convert.ToInt32(Globals.SmtpAuthenticate);
					switch (type)
					{
						case (int)EnumLogonType.Anonymous:
							smtp.UseDefaultCredentials = false; 
							break;
						case (int)EnumLogonType.UserAndPassword:
							smtp.Credentials = new NetworkCredential(Globals.SmtpAuthUsername, Globals.SmtpAuthPassword);
							smtp.UseDefaultCredentials = false;
							break;
						case (int)EnumLogonType.AccountAndPassword:
							smtp.UseDefaultCredentials = true;
							break;
					}

					smtp.Host = Globals.SmtpServer;
				
					
					// Joins the primary addresses with semicolons so GetAddressList takes its
					// semicolon branch. Example: users a, b and c give a;b;c; with no users the
					// string is empty and no Bcc is added.
					for(int i=0;i<users.Count;i++)
					{
						if(i==0)
							allEmails = allEmails + users[i].EmailAddress1;
						else
							allEmails = allEmails + ";" + users[i].EmailAddress1;
					}
					
					// The sender's own primary address is the only To recipient; it must be valid,
					// or the send fails into the inner catch.
					msg.To.Add(new MailAddress(sender.EmailAddress1));

					if (sender.EmailAddress2!="")
					{
						msg.CC.Add(new MailAddress(sender.EmailAddress2));
					}

					if (sender.EmailAddress3!="")
					{
						msg.CC.Add(new MailAddress(sender.EmailAddress3));
					}

					MailAddressCollection mailAddressCollection = GetAddressList(allEmails );
					foreach (MailAddress oMailAddress in mailAddressCollection)
					{
						msg.Bcc.Add(oMailAddress);
					}
			
					smtp.Send(msg);
					
					// Deletion errors after a successful send are ignored, so the result stays
					// LabelEmailSent.
					try
					{
						if (strPath != "")
							System.IO.File.Delete(strPath);
					}
					catch{}
				}
				catch(Exception exc)
				{
					// The attachment is also removed on failure. Its deletion errors are ignored,
					// so the send error is what gets reported.
					if (!strPath.Equals(""))
					{
						try
						{
							System.IO.File.Delete(strPath);
						}
						catch
						{}
					}

					string strMessageError=string.Empty;
					// The outermost message is kept for the return value before the loop below
					// moves exc to inner exceptions.
					strMessageError = exc.Message;
					Debug.Trace(String.Format(TSMailResource.ERRORMailSendingError, exc.Message));
					while (exc.InnerException!=null)
					{
						Debug.Trace(String.Format(TSMailResource.ERRORMailSendException, exc.InnerException.ToString()));
						exc = exc.InnerException;
					}

							
					return String.Format(TSMailResource.LabelMailSendingError,strMessageError);
				}
			}
			catch (Exception e) 
			{ 
				Debug.Trace(String.Format(TSMailResource.ERRORMailSendError, e.Message));

				return String.Format(TSMailResource.ERRORMailSendingError, e.Message);
			}
			return TSMailResource.LabelEmailSent;
		}

		/// <summary>
		/// Sends one of the fixed templates to a user, reading template values from content by
		/// position. It returns the receiver's full name when the primary address is empty, the
		/// exception message when sending fails, and an empty string when the mail was sent or the
		/// template has no case here. Each case needs enough entries: NCR reads five,
		/// TenderAvailableToVendor three, LoginDetails two and most others one. A short array's
		/// exception comes back as its message.
		/// </summary>
		public static string SendOut(MailTemplate mailTemplate, int iSenderID,int iReceiverID,string strSubject,string[] content)
		{
			User oReceiver = new User(iReceiverID,"");
			User oSender = new User(iSenderID,"");
			Hashtable Params = new Hashtable();
			string returnMessage="";
			if (oReceiver.EmailAddress1.CompareTo("") == 0)
			{
				return oReceiver.fullName;
			}
			else
			{
				try
				{
					switch (mailTemplate)
					{
						case MailTemplate.SupplementaryAFEOverBudget:
							Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(oReceiver.FirstName));
							Params.Add("USERLASTNAME",HttpUtility.HtmlEncode( oReceiver.LastName));
							Params.Add("PROJECT_NAME",HttpUtility.HtmlEncode( content[0] )); 
							TSMail.SendMailFromTemplate(oSender.ID,oReceiver.ID,Params,"SupplementaryAFEOverBudget",strSubject,"","");
							break;
						case MailTemplate.SupplementaryAFEWithinBudget:
							Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(oReceiver.FirstName));
							Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(oReceiver.LastName));
							Params.Add("PROJECT_NAME", HttpUtility.HtmlEncode(content[0] )); 
							TSMail.SendMailFromTemplate(oSender.ID,oReceiver.ID,Params,"SupplementaryAFEWithinBudget",strSubject,"","");
							break;
						case MailTemplate.TenderClosed:
							Params.Add("USERFIRSTNAME",HttpUtility.HtmlEncode( oReceiver.FirstName));
							Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(oReceiver.LastName));
							Params.Add("SUBMITTEDINFORMATION",HttpUtility.HtmlEncode( content[0] )); 
							TSMail.SendMailFromTemplate(oSender.ID,oReceiver.ID,Params,"TenderClosed",strSubject,"","");
							break;
						case MailTemplate.TenderOpen:
							Params.Add("VENDOR" , HttpUtility.HtmlEncode(oReceiver.fullName));
							Params.Add("ACCESSBEGINDATE", HttpUtility.HtmlEncode(content[0]));
							TSMail.SendMailFromTemplate(oSender.ID,oReceiver.ID,Params,"TenderOpen",strSubject,"","");
							break;
						case MailTemplate.TenderPublished:
							Params.Add("USERFIRSTNAME",HttpUtility.HtmlEncode( oReceiver.FirstName));
							Params.Add("USERLASTNAME",HttpUtility.HtmlEncode( oReceiver.LastName));
							Params.Add("TENDERACCESSDATE",HttpUtility.HtmlEncode( content[0] )); 
							TSMail.SendMailFromTemplate(oSender.ID,oReceiver.ID,Params,"TenderPublished",strSubject,"","");
							break;
						case MailTemplate.TeamApproval:
							Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(oReceiver.FirstName));
							Params.Add("USERLASTNAME",HttpUtility.HtmlEncode( oReceiver.LastName));
							Params.Add("PUBLICATIONDATE", HttpUtility.HtmlEncode(content[0])); 
							TSMail.SendMailFromTemplate(oSender.ID,oReceiver.ID,Params,"TeamApproval",strSubject,"","");
							break;
						// These five templates share the General layout, with content[0] as
						// MESSAGE, inserted without HtmlEncode so it can carry markup.
						case MailTemplate.RFQNotification:
						case MailTemplate.PackageReview:
						case MailTemplate.SubmitBid:
						case MailTemplate.PackageOut:
						case MailTemplate.InspectionPlanSales:
							Params.Add("USERFIRSTNAME",HttpUtility.HtmlEncode( oReceiver.FirstName));
							Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(oReceiver.LastName));
							Params.Add("MESSAGE", content[0] );
							TSMail.SendMailFromTemplate(oSender.ID,oReceiver.ID,Params,"General",strSubject,"","");
							break;
						case MailTemplate.PurchasingApproval:
							Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(oReceiver.FirstName));
							Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(oReceiver.LastName));
							Params.Add("PUBLICATIONDATE", HttpUtility.HtmlEncode(content[0])); 
							TSMail.SendMailFromTemplate(oSender.ID,oReceiver.ID,Params,"PurchasingApproval",strSubject,"","");
							break;
						case MailTemplate.TenderAvailableToVendor:
							Params.Add("USERFIRSTNAME",HttpUtility.HtmlEncode( oReceiver.FirstName));
							Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(oReceiver.LastName));
							Params.Add("VENDORLIST", HttpUtility.HtmlEncode(content[0])); 
							Params.Add("FROM", HttpUtility.HtmlEncode(content[1])); 
							Params.Add("TO", HttpUtility.HtmlEncode(content[2])); 
							TSMail.SendMailFromTemplate(oSender.ID,oReceiver.ID,Params,"TenderAvailableToVendor",strSubject,"","");
							break;
						case MailTemplate.LoginDetails:
							Params.Add("FIRSTNAME", HttpUtility.HtmlEncode(oReceiver.FirstName));
							Params.Add("LASTNAME", HttpUtility.HtmlEncode(oReceiver.LastName));
							Params.Add("USERLOGIN", HttpUtility.HtmlEncode(content[0])); 
							Params.Add("USERPASSWORD", HttpUtility.HtmlEncode(content[1])); 
							TSMail.SendMailFromTemplate(oSender.ID,oReceiver.ID,Params,"LoginDetails",strSubject,"","");
							break;
						case MailTemplate.AFEApproval:
							Params.Add("USERFIRSTNAME", HttpUtility.HtmlEncode(oReceiver.FirstName));
							Params.Add("USERLASTNAME",HttpUtility.HtmlEncode( oReceiver.LastName));
							TSMail.SendMailFromTemplate(oSender.ID,oReceiver.ID,Params,"AFEApproval",strSubject,"","");
							break;
						case MailTemplate.TenderClosedBidsApprovalReady:
							Params.Add("USERFIRSTNAME",HttpUtility.HtmlEncode( oReceiver.FirstName));
							Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(oReceiver.LastName));
							TSMail.SendMailFromTemplate(oSender.ID,oReceiver.ID,Params,"TenderClosedBidsApprovalReady",strSubject,"","");
							break;
						case MailTemplate.NCR:
							Params.Add("USERFIRSTNAME",HttpUtility.HtmlEncode( oReceiver.FirstName));
							Params.Add("USERLASTNAME", HttpUtility.HtmlEncode(oReceiver.LastName));
							Params.Add("PROJECT",HttpUtility.HtmlEncode( content[0] )); 
							Params.Add("EQUIPMENT",HttpUtility.HtmlEncode( content[1] )); 
							Params.Add("INSPECTION",HttpUtility.HtmlEncode( content[2] )); 
							Params.Add("INSPECTOR",HttpUtility.HtmlEncode( content[3] )); 
							Params.Add("MESSAGE",HttpUtility.HtmlEncode( content[4] )); 
							TSMail.SendMailFromTemplate(oSender.ID,oReceiver.ID,Params,"NCR",strSubject,"","");
							break;

					}
				}
				catch (Exception e)
				{
					// Catches both template-send failures and missing content entries.
					returnMessage = e.Message;
				}
			}
			
			return returnMessage;
		}

		/// <summary>
		/// Loads the named template for the default language and replaces each #KEY# with the matching parameter.
		/// </summary>
		private static string ParseMessage(Hashtable Params, string strTemplate)
		{
			// SITELOCATION is added to the caller's table. Hashtable.Add throws if the key is
			// already there, and the template sender turns that into its wrapped exception.
			Params.Add("SITELOCATION", Globals.ServerURL);
			StringBuilder sbMessage = new StringBuilder();
			StringBuilder sbKey = new StringBuilder();
			SqlCommand cmd = new SqlCommand();
			string strTemplateText = "";

			try
			{
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();
				// Name and language are passed as SQL parameters; the language is always
				// Globals.DefaultLanguage, not the receiver's.
				cmd.CommandText = "SELECT TEMPLATE FROM MAILTEMPLATE WHERE NAME = @Name AND LANGUAGE = @Language";
				cmd.Parameters.AddWithValue("@Name", strTemplate);
				cmd.Parameters.AddWithValue("@Language", Globals.DefaultLanguage);
				// ExecuteScalar returns null when no row matches, so ToString throws. That and any
				// connection error are only traced, leaving the template text empty.
				strTemplateText = cmd.ExecuteScalar().ToString();
			}
			catch (Exception exc)
			{
				Debug.Trace(exc.Message);
			}
			finally
			{
				// This runs even when Open failed; closing a SqlConnection that never opened does
				// not throw.
				cmd.Connection.Close();
				cmd = null;
			}

			// Placeholder scan: text is copied until a '#', then characters collect into sbKey
			// until the next '#'. The placeholder is resolved when the character after the closing
			// '#' is read: the matching value, if any, is appended, followed by that character.
			// Example: Dear #USERFIRSTNAME#, with USERFIRSTNAME set to Ann gives Dear Ann, while
			// an unknown key gives Dear , with nothing inserted.
			bool boolKeyStarted = false;
			bool boolKeyEnded = false;
			for (int iCounter = 0; iCounter < strTemplateText.Length; iCounter++)
			{
				char chCurrent = strTemplateText[iCounter];
				if (chCurrent != '#')
				{
					if (!boolKeyStarted && !boolKeyEnded)
					{
						// NUL characters in plain text are dropped.
						if (chCurrent != '\0')
							sbMessage.Append(chCurrent.ToString());
					}
					else if (!boolKeyEnded)
					{
						sbKey.Append(chCurrent.ToString());
					}
					else if (boolKeyStarted)
					{
						// Keys are compared as exact, case-sensitive strings. Hashtable keys are
						// unique, so at most one value is appended.
						foreach (DictionaryEntry oEntry in Params)
						{
							if (oEntry.Key.ToString() == sbKey.ToString())
								sbMessage.Append(oEntry.Value.ToString());
						}
						sbMessage.Append(chCurrent.ToString());
						boolKeyStarted = false;
						boolKeyEnded = false;
						sbKey.Length = 0;
					}
				}
				else if (!boolKeyStarted)
				{
					boolKeyStarted = true;
				}
				else
				{
					// A further '#' right after the closing one leaves the state unchanged, so in
					// #KEY##x the extra '#' is dropped and KEY resolves before the x.
					boolKeyEnded = true;
				}
			}

			string strMessage = sbMessage.ToString();
			// Everything after the last </html>, matched case-insensitively, is cut, and a
			// lowercase </html> is appended. A template without it, including the empty text from
			// a failed load, makes LastIndexOf return -1 and Substring throw
			// ArgumentOutOfRangeException.
			return strMessage.Substring(0, strMessage.ToLower().LastIndexOf("</html>")) + "</html>";
		}
		#endregion

		public void RecipientCC(string strCCsComma)
		{
			// Stored as given; the string is not parsed here.
			recipientCC=strCCsComma;
		}

		public void RecipientBCC(string strBCCsComma)
		{
			recipientBCC=strBCCsComma;
		}

		/// <summary>
		/// Sets the instance sender fields. Null or empty uses the Globals default sender. Any
		/// other value must be an integer user ID, since Convert.ToInt32 throws on other text; the
		/// user's last name, first name and primary address are then read back from GetInfo's
		/// comma-joined string.
		/// </summary>
		public void SenderReference(string strSenderId)
		{
			if(strSenderId==null || strSenderId=="")
			{
				senderLastName	=	Globals.SenderLastName;
				senderFirstName	=	Globals.SenderFirstName;
				senderEmail		=	Globals.SenderEmail;
			}
			else
			{
				string retVal= GetInfo(Convert.ToInt32(strSenderId));
				if(retVal!="")
				{
					string strInfo=retVal;
					// Indexes 0, 1 and 2 follow the order GetInfo writes: last name, first name,
					// address.
					string [] arrInfo= strInfo.Split(',');
					senderLastName  =arrInfo[0].ToString();
					senderFirstName	=arrInfo[1].ToString();
					senderEmail		=arrInfo[2].ToString();
				}
				else
				{
					senderLastName	=Globals.SenderLastName;
					senderFirstName	=Globals.SenderFirstName;
					senderEmail		=Globals.SenderEmail;
				}
			}
		}
		public void Subject(string strSubject)
		{
			subject=strSubject;
		}
		#region private members

		/// <summary>
		/// Joins last name, first name and primary address with commas for SenderReference to
		/// split.
		/// </summary>
		private string GetInfo(int UserID)
		{
			User oUser = new User(UserID,"");
			return oUser.LastName + "," + oUser.FirstName  + "," + oUser.EmailAddress1;
		}

		#endregion

		//FETCH
		public bool isSuccess()
		{
			return isSuccessful;
		}

	}
}
