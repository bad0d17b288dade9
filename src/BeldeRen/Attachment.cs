/*
 * Wraps one ATTACHMENT row as an object whose properties read and write single columns through the
 * base class accessors, named by column and table. File content and content type are stored in one
 * of two places. When the row's ATTACHMENT_LIBRARY_ID is non-zero, both are read from and written
 * to the ATTACHMENT_LIBRARY row with that ID; otherwise they stay on the ATTACHMENT row itself.
 * Each constructor records the one owning collection it was given, so at most one owner field is
 * set. Display helpers build a download link, an updater name and a formatted update date from
 * these columns.
 */
using System;
using System.Data;
using System.IO;

using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
	public class Attachment : BaseObject
	{
		/// <summary>
		/// Owner fields: each constructor overload sets only the one matching the collection type
		/// it receives and leaves the rest null, and the two-argument constructor sets none.
		/// </summary>
		internal Attachments m_pAttachments;
		internal ResponseAttachments m_pResponseAttachments;
		internal DataAttachments m_pDataAttachments;
		internal CorrespondAttachments m_pCorrespondAttachments;
		internal ReminderAttachments m_pReminderAttachments;
		internal ParagraphDetailAttachments m_pParagraphDetailAttachments;
		internal JobAttachments m_pJobAttachments;
	
		public Attachment(int ID, string Name, Attachments pAttachments) : base (ID, Name) 
		{
			m_pAttachments = pAttachments;
		}

		public Attachment(int ID, string Name) : base (ID, Name) 
		{
		}

		public Attachment(int ID, string Name, ResponseAttachments pResponseAttachments) : base (ID, Name) 
		{
			m_pResponseAttachments = pResponseAttachments;
		}

		public Attachment(int ID, string Name, JobAttachments pJobAttachments) : base (ID, Name) 
		{
			m_pJobAttachments = pJobAttachments;
		}

		public Attachment(int ID, string Name, CorrespondAttachments pCorrespondAttachments) : base (ID, Name) 
		{
			m_pCorrespondAttachments = pCorrespondAttachments;
		}

		public Attachment(int ID, string Name, ReminderAttachments pReminderAttachments) : base (ID, Name) 
		{
			m_pReminderAttachments = pReminderAttachments;
		}

		public Attachment(int ID, string Name, ParagraphDetailAttachments pParagraphDetailAttachments) : base (ID, Name) 
		{
			m_pParagraphDetailAttachments = pParagraphDetailAttachments;
		}
		
		public Attachment(int ID, string Name, DataAttachments pDataAttachments) : base (ID, Name) 
		{
			m_pDataAttachments = pDataAttachments;
		}
		
		public int ProjectID
		{
			get{return base.GetIntProperty("PROJECT_ID", "ATTACHMENT");}
		}

		public int ParagraphDetailID
		{
			get{return base.GetIntProperty("PARAGRAPH_DETAIL_ID", "ATTACHMENT");}
		}

		/// <summary>
		/// Both accessors first read ATTACHMENT_LIBRARY_ID. Zero means the bytes are in this row's
		/// ATTACHFILE column; any other value means they are in ATTACH_FILE of the library row with
		/// that ID.
		/// </summary>
		public byte[] AttachFile
		{
			get
			{
				int fileID = base.GetIntProperty("ATTACHMENT_LIBRARY_ID","ATTACHMENT");

				if (fileID != 0) // if stored in attachmentlibrary
				{
					return base.GetByteProperty("ATTACH_FILE", "ATTACHMENT_LIBRARY", fileID);
				}
				// retrieves the files from database.  
				else 
				{
					return base.GetByteProperty("ATTACHFILE", "ATTACHMENT");
				}
			}
			set
			{
				int fileID = base.GetIntProperty("ATTACHMENT_LIBRARY_ID","ATTACHMENT");

				if (fileID != 0) // if stored in attachmentlibrary
				{
					// The library update runs on its own connection instead of through the base
					// class. The open happens before the try, so a failed open reaches the caller.
					// A failed UPDATE is only traced and the setter returns normally, leaving the
					// stored bytes unchanged.
					System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection();
					conn.ConnectionString = Globals.ConnectionString;
					System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
					cmd.Connection = conn;
					conn.Open();

					try
					{
						cmd.CommandText = 
							"UPDATE ATTACHMENT_LIBRARY SET ATTACH_FILE = @BVALUE WHERE ATTACHMENT_LIBRARY_ID = {0}";
						
						// Only the integer library ID is formatted into the SQL text, and the
						// bytes go in as a VarBinary parameter; for library ID 7 the WHERE clause
						// becomes ATTACHMENT_LIBRARY_ID = 7.
						cmd.CommandText = string.Format(cmd.CommandText, fileID);
						System.Data.SqlClient.SqlParameter parm = new System.Data.SqlClient.SqlParameter("@BVALUE ", System.Data.SqlDbType.VarBinary);
						parm.Value = value;
						cmd.Parameters.Add(parm);
						cmd.ExecuteNonQuery();		
					}
				
					catch (Exception ex) 
					{
						Debug.Trace(cmd.CommandText);
						Debug.Trace(ex.Message);
					}

					finally
					{
						conn.Close();
						cmd = null;
						conn = null;
					}
				}
				else 
				{
					base.UpdateField("ATTACHFILE", "ATTACHMENT", value);
				}
			}
		}
		
		public int ResponseID
		{
			get{return base.GetIntProperty("RESPONSE_ID", "ATTACHMENT");}
			set{base.UpdateField("RESPONSE_ID", "ATTACHMENT", value);}
		}

		public int ReminderID
		{
			get{return base.GetIntProperty("REMINDER_ID", "ATTACHMENT");}
			set{base.UpdateField("REMINDER_ID", "ATTACHMENT", value);}
		}

		public int JobID
		{
			get{return base.GetIntProperty("JOB_ID", "ATTACHMENT");}
			set{base.UpdateField("JOB_ID", "ATTACHMENT", value);}
		}

		public int CorrespondID
		{
			get{return base.GetIntProperty("CORRESPOND_ID", "ATTACHMENT");}
			set{base.UpdateField("CORRESPOND_ID", "ATTACHMENT", value);}
		}
		
		public int HeadingHistoryID
		{
			get{return base.GetIntProperty("HEADING_HISTORY_ID", "ATTACHMENT");}
			set{base.UpdateField("HEADING_HISTORY_ID", "ATTACHMENT", value);}
		}

		public int ReminderHistoryId
		{
			get{return base.GetIntProperty("REMINDER_HISTORY_ID", "ATTACHMENT");}
			set{base.UpdateField("REMINDER_HISTORY_ID", "ATTACHMENT", value);}
		}


		public int HeadingID
		{
			get{return base.GetIntProperty("HEADING_ID", "ATTACHMENT");}
			set{base.UpdateField("HEADING_ID", "ATTACHMENT", value);}
		}

		public int DataLinkID
		{
			get{return base.GetIntProperty("ITEM_PROPERTY_DATA_LINK_ID", "ATTACHMENT");}
			set{base.UpdateField("ITEM_PROPERTY_DATA_LINK_ID", "ATTACHMENT", value);}
		}

		public int ResponseHistoryID
		{
			get{return base.GetIntProperty("RESPONSE_HISTORY_ID", "ATTACHMENT");}
			set{base.UpdateField("RESPONSE_HISTORY_ID", "ATTACHMENT", value);}
		}

		public string Name
		{
			get{return base.GetStringProperty("NAME", "ATTACHMENT");}
			set{base.UpdateField("NAME", "ATTACHMENT", value);}
		}

		public string Comment
		{
			get{return base.GetStringProperty("COMMENT", "ATTACHMENT");}
			set{base.UpdateField("COMMENT", "ATTACHMENT", value);}
		}

		/// <summary>
		/// Content type uses the same ATTACHMENT_LIBRARY_ID test as AttachFile, so for a given
		/// library ID the type and the bytes come from the same row.
		/// </summary>
		public string ContentType
		{
			get
			{
				int attID = base.GetIntProperty("ATTACHMENT_LIBRARY_ID","ATTACHMENT");

				if (attID != 0) // if stored in attachmentlibrary
					return base.GetStringProperty("CONTENT_TYPE", "ATTACHMENT_LIBRARY", attID);
				else 
					return base.GetStringProperty("CONTENT_TYPE", "ATTACHMENT");
			}
			set
			{
				int attID = base.GetIntProperty("ATTACHMENT_LIBRARY_ID","ATTACHMENT");

				if (attID != 0) // if stored in attachmentlibrary
				{
					System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection();
					conn.ConnectionString = Globals.ConnectionString;
					System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
					cmd.Connection = conn;
					conn.Open();

					try
					{
						cmd.CommandText = 
							"UPDATE ATTACHMENT_LIBRARY SET CONTENT_TYPE = @CONTENTTYPE WHERE ATTACHMENT_LIBRARY_ID = {0}";
			
						cmd.CommandText = string.Format(cmd.CommandText, attID);
						// A null content type is stored as SQL NULL through DBNull.Value, because
						// a parameter whose value is plain null would not be sent.
						cmd.Parameters.AddWithValue("@CONTENTTYPE", (object)value ?? DBNull.Value);
						cmd.ExecuteNonQuery();		
					}
				
					catch (Exception ex) 
					{
						Debug.Trace(cmd.CommandText);
						Debug.Trace(ex.Message);
					}

					finally
					{
						conn.Close();
						cmd = null;
						conn = null;
					}
				}
				else 
				{
					base.UpdateField("CONTENT_TYPE", "ATTACHMENT", value);
				}
			}
		}

		/// <summary>
		/// If the stored file has more than four bytes, the result is GetFile.aspx with this
		/// attachment's ID in the query string, e.g. ID 42 gives GetFile.aspx?ATTACHMENTID=42;
		/// otherwise it is FileNotFound.aspx. Reading AttachFile loads the whole file just to test
		/// its length.
		/// </summary>
		public string Url 
		{
			get
			{
				string returnVal = string.Empty;

				string path = this.Path;
				if(AttachFile.Length > 4) 
				{
					returnVal = string.Format("GetFile.aspx?ATTACHMENTID={0}", ID);
				}
				else 
				{
					returnVal = "FileNotFound.aspx";
				}
				return returnVal;
			}
		}

		public string Path
		{
			get{return base.GetStringProperty("PATH", "ATTACHMENT");}
			set{base.UpdateField("PATH", "ATTACHMENT", value);}
		}

		public int UpdateUserId
		{
			get{return base.GetIntProperty("UPDATE_USER_ID", "ATTACHMENT");}
			set{base.UpdateField("UPDATE_USER_ID", "ATTACHMENT", value);}
		}

		public DateTime UpdateTime
		{
			get{return base.GetDateProperty("UPDATE_TIME", "ATTACHMENT");}
			set{base.UpdateField("UPDATE_TIME", "ATTACHMENT", value);}
		}

		public bool SentToCustomer
		{
			get{return base.GetBoolProperty("SENT_TO_CUSTOMER", "ATTACHMENT");}
			set{base.UpdateField("SENT_TO_CUSTOMER", "ATTACHMENT", value);}
		}

		/// <summary>
		/// Reads UPDATE_USER_ID, then takes FIRSTNAME and LASTNAME from the USER row with that ID
		/// and joins them with one space.
		/// </summary>
		public string UpdateBy
		{
			get
			{
				int iTmp = base.GetIntProperty("UPDATE_USER_ID", "ATTACHMENT");
				string UpdatedFirstName = base.GetStringProperty("FIRSTNAME", "USER", iTmp);
				string UpdatedLastName = base.GetStringProperty("LASTNAME", "USER", iTmp);
				return UpdatedFirstName + " " + UpdatedLastName;
			}
		}

		/// <summary>
		/// Returns "-" when UpdateTime equals the default DateTime, which is the same as
		/// DateTime.MinValue. Otherwise it returns a two-digit day, the abbreviated month name in
		/// the current culture and a four-digit year.
		/// </summary>
		public string UpdateTimeString
		{
			get
			{
				DateTime tmpTime = new DateTime();
				if(UpdateTime == tmpTime || UpdateTime == DateTime.MinValue)
				{
					return "-";
				}
				else
				{
					return UpdateTime.ToString("dd MMM yyyy");
				}
			}
		}
	} // end of public class Attachment
} // end of namespace
