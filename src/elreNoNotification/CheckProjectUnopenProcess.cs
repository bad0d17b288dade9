namespace elreNoNotification
{
	using System;
	using System.Text;
	using System.Data.SqlClient;
	using System.Globalization;
	using System.Threading;

	using BeldeRen;
	using BeldeRen.Utils;
	using BeldeRen.BaseClasses;

	public class CheckProjectUnopenProcess
	{
		public CheckProjectUnopenProcess()
		{
		}

		public void Start()
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			try
			{
				BeldeRen.Users users = new BeldeRen.Users(1, true, true);
				BeldeRen.Users internalUsers = new BeldeRen.Users(1);
				internalUsers.LoadInternalUsers();
				
				SqlCommand sqlCMD = new SqlCommand();
				sqlCMD.Connection = new SqlConnection();
				sqlCMD.Connection.ConnectionString = Globals.ConnectionString;

				foreach(BeldeRen.User oUser in internalUsers)
				{
					sqlCMD.Connection.Open();
					NotifyActionItem(oUser, NotifyType.FORWARD_EMAIL, sqlCMD);
					sqlCMD.Connection.Close();

					sqlCMD.Connection.Open();
					NotifyActionItem(oUser, NotifyType.FORWARD_OPTION, sqlCMD);
					sqlCMD.Connection.Close();
				}
				foreach(BeldeRen.User oUser in users)
				{
					sqlCMD.Connection.Open();
					NotifyActionItem(oUser, NotifyType.FORWARD_EMAIL, sqlCMD);
					sqlCMD.Connection.Close();

					sqlCMD.Connection.Open();
					NotifyActionItem(oUser, NotifyType.FORWARD_OPTION, sqlCMD);
					sqlCMD.Connection.Close();
				}

				sqlCMD.Dispose();
			}
			catch(Exception ex)
			{
				BeldeRen.Debug.Trace(String.Format( NotificationServiceResource.ERRORStarting, ex.Message));
			}
		}

		private void NotifyActionItem(BeldeRen.User oUser, NotifyType type, SqlCommand sqlCMD)
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			try
			{
				StringBuilder sbCloseItems = new StringBuilder();
				StringBuilder sbItems;
				string strProject = "";
				StringBuilder sbNotifyItems = new StringBuilder();
				bool blnOneItem = false;
				bool blnOneHead = false;
				bool blnClosedBiddingOption = false;
				// Load Unopen

				BeldeRen.Projects projs = new BeldeRen.Projects(oUser.ID, false, true);
				foreach(BeldeRen.Project project in projs)
				{
					if(project.Status < ProjectStatusType.Closed )
					{
						if((type == NotifyType.FORWARD_EMAIL) || ((type == NotifyType.FORWARD_OPTION) && (project.ApprovalStatus >= ApprovalStatus.LEVEL_THREE_INTERNAL_REVIEW_APPROVED  )))
						{	
							BeldeRen.UserProjectRoleLinkList projectLinks = new BeldeRen.UserProjectRoleLinkList(1);
							projectLinks.LoadByUser(oUser.ID, project.ID);	
							for (int i = 0; i < projectLinks.Count; i++)
							{
								bool isEnable = false;
								if ( type == NotifyType.FORWARD_EMAIL ) 
								{	isEnable = BeldeRen.RoleManager.IsEnable(oUser.ID,project.ID,Function.FORWARD_EMAIL,Permisson.READ); }
								else
								{	isEnable = BeldeRen.RoleManager.IsEnable(oUser.ID,project.ID,Function.MANAGE_FORWARD_OPTION,Permisson.READ); }
								if ((isEnable) && (projectLinks[i].StartDate < Globals.TimeZoneOffSet) && (projectLinks[i].EndDate > Globals.TimeZoneOffSet) ) 
								{blnClosedBiddingOption =true; break;}
							}
							if(blnClosedBiddingOption)
							{
								strProject += "<BR><b>" + NotificationServiceResource.Project + ": </b>" + project.Name + "<BR>\n";
								BeldeRen.Documents docs = new BeldeRen.Documents(project.ID, (int)DocType.DOCUMENT, true);
								foreach(BeldeRen.Document doc in docs)
								{
									bool blnOneItemAdded = false;
									sbItems = new StringBuilder();
									if(	(type == NotifyType.FORWARD_EMAIL && BeldeRen.RoleManager.IsEnable(oUser.ID, doc.ID, Permisson.MAIL_STATUS_READ)) ||
										(type == NotifyType.FORWARD_OPTION && BeldeRen.RoleManager.IsEnable(oUser.ID, doc.ID, Permisson.READ)))
									{
										if (BeldeRen.User.isVendorUser(oUser.ID)
											|| BeldeRen.RoleManager.IsEnable(oUser.ID, project.ID, Function.MAIL_TAB, Permisson.READ)) 
										{
											BeldeRen.Heading head = new BeldeRen.Heading(doc.ID, "");
											string strDoc = " <b>" + NotificationServiceResource.Document + ":</b>" +  doc.Name + "<BR>\n";
											foreach(BeldeRen.Heading heading in head.SubHeadings) 
											{
												StringBuilder sbItem = new StringBuilder();
												if((type == NotifyType.FORWARD_EMAIL && heading.HasUnreadCorrespondence(oUser, ref sbItem, 0, oUser.isVendor, sqlCMD)) ||
													(type == NotifyType.FORWARD_OPTION && heading.HasOptionsToAccept(oUser, ref sbItem, 0, oUser.isVendor, sqlCMD)))
												{
													blnOneItem = true;
													blnOneHead = true;
													sbItems.Append(sbItem.ToString());
													blnOneItemAdded = true;
												}
											}
											if (blnOneItemAdded)
											{
												sbCloseItems.Append(strDoc);
												sbCloseItems.Append(sbItems.ToString());
											}
										}
									}
								}
								if(blnOneHead)
								{
									sbNotifyItems.Append(strProject);
									sbNotifyItems.Append(sbCloseItems.ToString());
								}
								strProject = "";
								sbCloseItems = new StringBuilder();
								blnOneHead = false;
								blnClosedBiddingOption = false;
							}
						}
					}
				}
				{
					if(blnOneItem)
					{
						string strSubject = type == NotifyType.FORWARD_EMAIL
							? NotificationServiceResource.UnopenedCorrespondence
							: NotificationServiceResource.UnacceptedSubmissions;
						TSMail.SendMail(oUser, strSubject, HtmlString(oUser.fullName, sbNotifyItems.ToString()));
						
					}
				}
			}
			catch(Exception ex)
			{	
				BeldeRen.Debug.Trace(String.Format( NotificationServiceResource.ERRORNotifyAction, ex.Message));
			}
		}

		private string HtmlString(string strDear, string str)
		{   
			System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Globals.DefaultLanguage);
			string strFont = "<style> body{font-size: 10pt; font-family: Tahoma, Verdana, Arial, sans-serif;}</style>";
			
			string strTemp = NotificationServiceResource.HtmlString.Replace("{0}", strDear).Replace("{1}", ""); // the text holds CSS braces: not a format string
			return string.Format("<html><head>{0}</head><body>{1}<BR><BR>{2}</body></html>",strFont, strTemp, str);
		}
	}
}
