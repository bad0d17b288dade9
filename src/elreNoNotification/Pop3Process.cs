namespace elreNoNotification
{
	using System;
	using System.Web.Mail;
	using System.Text;
	using System.Globalization;
	using System.Threading;
	using System.Timers;
	using System.Net.Mail;

	using BeldeRen;
	using BeldeRen.Notification;
	using BeldeRen.Utils;
	using BeldeRen.BaseClasses;
	using Pop3;

	public class Pop3Process
	{
		private System.Timers.Timer m_Pop3Timer;   

		public Pop3Process()
		{
			m_Pop3Timer = new System.Timers.Timer(Globals.PopCheckInterval * 60 * 1000);
			m_Pop3Timer.Enabled = false;
			m_Pop3Timer.Elapsed += new ElapsedEventHandler(this.m_Pop3Timer_Elapsed);
		}

		public void Start()
		{
			m_Pop3Timer.Enabled = true;
		}
		public void Stop()
		{
			m_Pop3Timer.Enabled = false;
		}
		private void m_Pop3Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			m_Pop3Timer.Enabled = false;
			RunPop3Client();
			m_Pop3Timer.Enabled = true;
		}
		private void RunPop3Client()
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			try
			{
				Pop3MimeClient client = new Pop3MimeClient(Globals.PopServer,110,false,Globals.PopUserName,Globals.PopPassword);
				client.Trace += new TraceHandler( Console.WriteLine);
				client.ReadTimeout = 60000;
				client.Connect();

				int Count;
				int Bytes;

				client.GetMailboxStats(out Count,out Bytes);

				RxMailMessage Email;
				int MaxCount;

				int emailCount = 10;
				if ( Count < emailCount )
					MaxCount = Count;
				else
					MaxCount = emailCount;

				for(int i=1 ; i<= MaxCount ; i++)
				{
					client.GetEmail(i,out Email);			
					if(Email == null )
					{
						Console.WriteLine( "Email " + i.ToString() + " cannot be displayed.");
					}
					else
					{
						client.IsCollectRawEmail = true;
						string strBody = Email.BodyMessage;
						string strBody2 = strBody;
						Correspondence corr = null;
						Inspection insp = null;
						Heading head=null;
						Document doc=null;
						Project proj=null;
						int NProjectID=0;

						if(Email.BodyMessage.IndexOf("[REF^") > 0)
						{
							try
							{
								strBody = strBody.Substring(strBody.IndexOf("[REF^") + 5);
								strBody = strBody.Substring(0,strBody.IndexOf("^END]"));
								strBody = strBody.Replace("\r","").Replace("\n","").Replace(">","").Replace(" ","").Replace("\t","").Replace("=","");
								string[] strRefIDs = strBody.Split('|');
								string[] Temp=new string[2];
								Temp[0] = Globals.Decrypt(strRefIDs[0]);
								Temp[1] = Globals.Decrypt(strRefIDs[1]);

								corr = new Correspondence(System.Convert.ToInt32(Temp[0]),""); 
								BeldeRen.User user = new BeldeRen.User(System.Convert.ToInt32(Temp[1]), "");
								string strSender = user.fullName; 
								bool blnFromChanged = false;
								if(user.EmailAddress1 != Email.From.Address)
								{
									strSender = Email.From.Address; 
									blnFromChanged = true;
								}
								corr.Done = 1;
								corr.ActionUserID = user.ID;
								corr.ActionTime = Globals.TimeZoneOffSet;
								//get parent detail
								if(corr.HeadingID > 0)
								{
									head= new Heading(corr.HeadingID, "");
									NProjectID = head.ProjectID;
									doc = new Document(head.DocumentID, (int)DocType.DOCUMENT, NProjectID);
									proj = new Project(NProjectID, (int)DocType.DOCUMENT);
								}
								else
								{
									insp = new Inspection(corr.InspectionID, "", (int)DocType.DOCUMENT);
									NProjectID = insp.ProjectID;
									Heading pic = new Heading(insp.HeadingID, (int)DocType.DOCUMENT);
									doc = new Document(pic.DocumentID, (int)DocType.DOCUMENT, NProjectID);
									proj = new Project(NProjectID, (int)DocType.DOCUMENT);
								}
								Correspondence CorrespondDraft = corr.Duplicate();
								int n = strBody2.IndexOf("----- Original Message -----");
								if(n==-1) n= strBody2.IndexOf("-----Original Message-----");
								if(n==-1) n= strBody2.IndexOf("From:");
								if(n==-1) n= strBody2.IndexOf("De :");
								if(n==-1) n= strBody2.IndexOf("<hr size=2");
								if(n==-1) n= strBody2.IndexOf(NotificationServiceResource.From);
								if(n==-1) n= strBody2.IndexOf("[REF^");
								StringBuilder sb = new StringBuilder();
								sb.AppendFormat("<U><B>{0} {2}: </U></B><BR> {1}<BR>", System.Net.WebUtility.HtmlEncode(strSender), System.Net.WebUtility.HtmlEncode(strBody2.Substring(0,n)), NotificationServiceResource.Wrote);
								sb.AppendFormat("<br><U><B>{2} {0}:</U></B><UL> {1}</UL>", corr.UpdateTimeString, corr.Text, NotificationServiceResource.InReplyTo);
								CorrespondDraft.Text = sb.ToString();
								CorrespondDraft.UpdateTime =  Globals.TimeZoneOffSet;
								CorrespondDraft.UpdateUserID = System.Convert.ToInt32(Temp[1]);
								BeldeRen.User actionUser = new BeldeRen.User(corr.UpdateUserID,"");
								BeldeRen.BusinessUnit unit = new BeldeRen.BusinessUnit(actionUser.UnitID,"");
								if(unit.UnitType == BusinessUnitType.ARCHITECTURE)  //architect
								{
									CorrespondDraft.ToUnitID = (int)BusinessUnitType.ARCHITECTURE;
								}
								else 
								{
									CorrespondDraft.ToUnitID = actionUser.UnitID;
								}
								CorrespondDraft.Done = 0;
								int j;
								byte[] content;
								BeldeRen.Attachment tempAtt;
								for(j=0; j< Email.Attachments.Count; j++)
								{
									content = new byte[Email.Attachments[j].ContentStream.Length];
									Email.Attachments[j].ContentStream.Read(content,0,content.Length);
									tempAtt = CorrespondDraft.CorrespondAttachments.Add(Email.Attachments[j].Name,"");
									tempAtt.AttachFile = content;
									tempAtt.ContentType = Email.Attachments[j].ContentType.ToString();
								}
								BeldeRen.User newUser = new BeldeRen.User(corr.UpdateUserID, "");
								string strTo2="";
								if(!newUser.isVendor || !user.isVendor)
								{
									strTo2 = TSMail.GetUsersToCCMailString(proj.ID, head != null ? head.ID : insp.HeadingID, user, newUser);
								}
								if(head!=null)
								{
									TSMail.SendCorrespondence(newUser, user,strTo2, "", NotificationServiceResource.Regarding + " " + Email.Subject,
										sb.ToString(), proj, doc, head, CorrespondDraft.ID, blnFromChanged? Email.From.Address : "");
								}
								if(insp!=null)
								{

									TSMail.SendCorrespondence(newUser, user,strTo2, "", NotificationServiceResource.Regarding + " " + Email.Subject,
										sb.ToString(), proj, doc, insp, CorrespondDraft.ID, blnFromChanged? Email.From.Address : "");
								}
							}
							catch(Exception ex)
							{
								BeldeRen.Debug.Trace(String.Format( NotificationServiceResource.ERRRORProcessingReplyMail, ex.Message));
								try
								{
									TSMail.SendMail(Globals.SenderFirstName , Globals.SenderLastName
										,String.Format("NO_REPLY_{0}",Globals.SenderEmail), Email.From.Address, 
										String.Format(NotificationServiceResource.DeliveryFailure, Email.Subject),  
										NotificationServiceResource.ReplyCouldNotBeDelivered );  
								}
								catch(Exception ex1)
								{
									BeldeRen.Debug.Trace(String.Format( NotificationServiceResource.ERRORSendDeliveryFailNotification, ex1.Message));
								}
							}
						}
						else
						{
							try
							{
								TSMail.SendMail(Globals.SenderFirstName , Globals.SenderLastName,
									String.Format("NO_REPLY_{0}",Globals.SenderEmail), Email.From.Address,
									String.Format(NotificationServiceResource.DeliveryFailure, Email.Subject),  
									NotificationServiceResource.MessageNotDelivered );  
							}
							catch(Exception ex1)
							{
								BeldeRen.Debug.Trace(String.Format( NotificationServiceResource.ERRORSendDeliveryFailNotification, ex1.Message));
							}

						}
						client.DeleteEmail(i);
					}
				}
				client.Disconnect();
			}
			catch(Exception ex)
			{
				BeldeRen.Debug.Trace(String.Format( NotificationServiceResource.ERRORSendDeliveryFailNotification, ex.Message));
			}
		}
	}
}
