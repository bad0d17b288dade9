/*
 * Represents one row of the CORRESPOND table. Most properties read or write a single column
 * through the BaseObject helpers, using a column name and a table name. Some constructors take
 * Done, UpdateUserID and ToUnitID values up front and switch off reloading, so those three getters
 * return cached values instead of reading the column. Text is encrypted or stored plain depending
 * on who is viewing. Receiver, Heading, Sender and UserCss each open their own SqlConnection,
 * trace any error and fall back to an empty string.
 */
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using System;

namespace BeldeRen
{
	public class Correspondence : BaseObject
	{
		/// <summary>
		/// Built by every constructor with a false flag and filled lazily by the
		/// CorrespondAttachments property.
		/// </summary>
		internal CorrespondAttachments m_pCorrespondAttachments;
		internal Correspondences m_Correspondences;
		private Attachments m_Attachments;
		/// <summary>
		/// When true, Done, UpdateUserID and ToUnitID read their columns on every get; only the
		/// constructors that take those values set it false.
		/// </summary>
		private bool     m_Reload = true;
		private int      m_Done;
		private int      m_UpdateUserID;
		private int      m_ToUnitID;
		/// <summary>
		/// Viewing user that decides whether Text is encrypted; 0 means Text is always read and
		/// written plain.
		/// </summary>
		private int		m_UserID;


		public Correspondence(int ID) : this(ID, "") { }
		public Correspondence(int ID, string TEXT):base(ID, TEXT)
		{
			m_pCorrespondAttachments = new CorrespondAttachments(this,false);
		}

		public CorrespondAttachments CorrespondAttachments {
			get{
				// The load runs whenever the collection is empty, so a correspondence with no
				// attachments calls Load again on every access.
				if(m_pCorrespondAttachments.Count==0)
				{
				m_pCorrespondAttachments.Load();
				}
				return m_pCorrespondAttachments;
			}
		}

		/// <summary>
		/// The vendor id is cached as the recipient unit (ToUnitID, column VENDOR_ID).
		/// </summary>
		public Correspondence(int ID, string TEXT, int iDone, System.Int32 iUpdateUserID, int iVendorID):base(ID, TEXT)
		{
			m_Reload       = false;
			m_Done         = iDone;
			m_UpdateUserID = iUpdateUserID;
			m_ToUnitID     = iVendorID;
			m_pCorrespondAttachments = new CorrespondAttachments(this,false);
		}

		/// <summary>
		/// Reloading stays on, so only the viewing user is cached.
		/// </summary>
		public Correspondence(int ID, string TEXT, int iUserID):base(ID, TEXT)
		{
			m_UserID = iUserID;
			m_pCorrespondAttachments = new CorrespondAttachments(this,false);
		}
		
		public Correspondence(int ID, string TEXT, int iDone, int iUpdateUserID, int iVendorID, int iUserID):base(ID, TEXT)
		{
			m_Reload       = false;
			m_Done         = iDone;
			m_UpdateUserID = iUpdateUserID;
			m_ToUnitID     = iVendorID;
			m_UserID       = iUserID;
			m_pCorrespondAttachments = new CorrespondAttachments(this,false);
		}
		/// <summary>
		/// Copies the listed columns of this row into a new CORRESPOND row with INSERT ... SELECT;
		/// ACTION_USER_ID and ACTION_UPDATE_TIME are not in the list and are not copied. Returns a
		/// reloading Correspondence with an empty text argument, or null after tracing any error
		/// raised inside the try. Open runs before the try, so a connection failure propagates to
		/// the caller.
		/// </summary>
		public Correspondence Duplicate()
		{
			SqlConnection oSQLConn = new SqlConnection();
			oSQLConn.ConnectionString = Globals.ConnectionString;
			SqlCommand oSQLCmd = new SqlCommand();
			oSQLCmd.Connection = oSQLConn;
			oSQLConn.Open();
			try
			{
				
				oSQLCmd.CommandText = string.Format("INSERT INTO dbo.CORRESPOND(HEADING_ID,[TEXT],ATTACHMENT,PUBLICVIEW,UPDATE_USER_ID ,UPDATE_TIME,VENDOR_ID,DONE,RELEVANT_BUSINESSUNIT_ID,INSPECTION_ID) SELECT HEADING_ID,[TEXT],ATTACHMENT,PUBLICVIEW,UPDATE_USER_ID ,UPDATE_TIME,VENDOR_ID,DONE,RELEVANT_BUSINESSUNIT_ID,INSPECTION_ID FROM CORRESPOND WHERE CORRESPOND_ID={0}; SELECT SCOPE_IDENTITY() AS MAXVAL",this.ID);

				// SCOPE_IDENTITY() in the same batch yields the identity of the inserted row; it
				// is turned into a string before conversion.
				int iNewCorrespondID = Convert.ToInt32(oSQLCmd.ExecuteScalar().ToString());
				return new Correspondence(iNewCorrespondID,"");
			}
			catch(Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally
			{
				oSQLConn.Close();
				oSQLCmd = null;
				oSQLConn = null;
			}
			return null;
		}

		public int HeadingID
		{
			get{
				return GetIntProperty("HEADING_ID", "CORRESPOND");
			}
			set{
				UpdateField("HEADING_ID", "CORRESPOND", value);
			}
		}
		// Email image for read / unread correspondence
		public string MailImage
		{
			get
			{
				// Only Done == 1 counts as read; any other value shows the unread icon.
				if(this.Done == 1)
				{
					return "emailg"; //Read correspondence
				}
				else
				{
					return "email"; //Unread correspondence
				}
			}
		}

		/// <summary>
		/// Splits Text on &lt;BR&gt;/&lt;br&gt; into segments, where the first six segments form a
		/// header. For "a&lt;br&gt;b&lt;br&gt;c&lt;br&gt;d&lt;br&gt;e&lt;br&gt;f&lt;br&gt;body"
		/// there are 7 segments, and the result is "body&lt;br&gt;", with &lt;br&gt; appended after
		/// each body segment. With six or fewer segments, the whole text is returned with its
		/// breaks turned into '|'.
		/// </summary>
		public string RawText
		{
			get
			{
				string sText = this.Text;

				// Line break handling
				sText = sText.Replace("<BR>","|");
				sText = sText.Replace("<br>","|");
				// A literal '|' already in the text also splits here, and a mixed-case tag such as
				// "<Br>" does not.
				string[] sSplitText = sText.Split('|');
				if(sSplitText.Length > 6)
				{
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					for(int i=6; i < sSplitText.Length; i++)
						sb.AppendFormat("{0}<br>",sSplitText[i]);
					return sb.ToString();
				}
				else
				{
					return sText;           
				}
			}
		}
		/// <summary>
		/// Segment 4 of the header holds the subject; the text after its first colon is kept.
		/// "Subject: Hi" gives " Hi" with the leading space kept. A segment with no colon gives
		/// IndexOf -1 + 1 = 0, so the whole segment is returned. Texts with six or fewer segments
		/// have no subject.
		/// </summary>
		public string Subject
		{
			get
			{
				string sText = this.Text;
				// Line break handling
				sText = sText.Replace("<BR>","|");
				sText = sText.Replace("<br>","|");
				string[] sSplitText = sText.Split('|');
				string sSubject = "";
				if(sSplitText.Length > 6)
				{
					try
					{
					  sSubject = sSplitText[4].Substring(sSplitText[4].IndexOf(':')+1);
					}
					catch
					{
					sSubject = sSplitText[4];
					}
					return sSubject;
				}
				else
				{
					return "";           
				}
			}
		}

		/// <summary>
		/// The text is encrypted only when the viewing user is a vendor whose unit is both the
		/// recipient unit and the responder's unit. The getter and setter test the same condition,
		/// so reads decrypt what writes encrypted. Because the test uses UpdateUserID and ToUnitID,
		/// those should hold their final values before Text is set. Each access builds two User
		/// objects.
		/// </summary>
		public string Text
		{
			get{
				if(m_UserID != 0)
				{
					User oUser = new User(m_UserID,"");
					User oResponder = new User(this.UpdateUserID,"");
					if(oUser.isVendor && (oUser.UnitID == this.ToUnitID && oUser.UnitID == oResponder.UnitID))
					{
					 return GetDecryptStringProperty("TEXT","CORRESPOND");
					}
					else
					{
					 return GetStringProperty("TEXT","CORRESPOND");
					}
				}
				else
				{
				 return GetStringProperty("TEXT","CORRESPOND");
				}
			}
			set
			{
				if(m_UserID != 0)
				{
					User oUser = new User(m_UserID,"");
					User oResponder = new User(this.UpdateUserID,"");
					if(oUser.isVendor && (oUser.UnitID == this.ToUnitID && oUser.UnitID == oResponder.UnitID))
					{
						EncryptField("TEXT","CORRESPOND",value,false);
					}
					else
					{
						UpdateField("TEXT","CORRESPOND",value);
					}
				}
				else
				{
					UpdateField("TEXT","CORRESPOND",value);
				}
			}
		}
		
		public int InspectionID
		{
			get{
				return GetIntProperty("INSPECTION_ID","CORRESPOND");
			}
			set
			{
				UpdateField("INSPECTION_ID","CORRESPOND",value);
			}
		}
		public string AttachmentText
		{
			get{
				return GetStringProperty("ATTACHMENT", "CORRESPOND");
			}
			set{
				UpdateField("ATTACHMENT", "CORRESPOND", value);
			}
		}



		/// <summary>
		/// If the last updater is a vendor, the message is internal only when that vendor's unit is
		/// the recipient unit. Otherwise it is internal when the recipient unit's type is Internal.
		/// </summary>
		public bool isInternal
		{
			get{
				bool bIsInternal = false;
				User oUnitMessages = new User(UpdateUserID,"");
				if(oUnitMessages.isVendor)
				{
					if(oUnitMessages.UnitID == ToUnitID)
						bIsInternal = true;
				}
				else
				{
					BusinessUnit oBusinessUnit = new BusinessUnit(this.ToUnitID,"");
					if(oBusinessUnit.UnitType == BusinessUnitType.Internal)
						bIsInternal = true;
				}
				return bIsInternal;
			}
		}

		public bool isPublicView
		{
			get
			{
				// PUBLICVIEW is stored as 1 or 0; any value other than 1 reads as false.
				if(GetIntProperty("PUBLICVIEW","CORRESPOND")==1)
					return true;
				else
					return false;
			}
			set
			{
				if(value == true)
				{
					UpdateField("PUBLICVIEW","CORRESPOND",1);
				}
				else
				{
					UpdateField("PUBLICVIEW","CORRESPOND",0);
				}
			}
		}

		/// <summary>
		/// The first access only constructs the collection, with a true flag. Later accesses reload
		/// it by correspondence ID whenever it is empty.
		/// </summary>
		public Attachments Attachments{
			get{
				if(m_Attachments == null)
				{
					m_Attachments = new Attachments(this,true);
				}
				else if(m_Attachments.Count == 0)
				{
					m_Attachments.LoadCorrespondAttachments(this.ID);
				}
				return m_Attachments;
			}
		}
		
		public int UpdateUserID
		{
			get{
				if(m_Reload)
				   return GetIntProperty("UPDATE_USER_ID","CORRESPOND");
				else
				   return  m_UpdateUserID;
			}
			set{
				// The column and the cache are both written, so cached instances stay consistent
				// with what was saved.
				UpdateField("UPDATE_USER_ID","CORRESPOND",value);
				m_UpdateUserID = value;
			}
		}
		public string UpdateTimeString
		{
			get
			{
				
				// DateTime(1,1,1) equals DateTime.MinValue and is treated as no time recorded.
				// Otherwise the format gives a two-digit day, abbreviated month and 24-hour time
				// with an unpadded hour.
				if(this.UpdateTime.CompareTo(new DateTime(1,1,1) ) == 0)
				{
					return Globals.GetBasePageString("Correspond.Unavailable");
				}
				else
				{
					return this.UpdateTime.ToString("dd MMM yyyy, H:mm:ss");
				}
			}
		}
		public DateTime UpdateTime
		{
			get{
				return GetDateProperty("UPDATE_TIME","CORRESPOND");
			}
			set{
				UpdateField("UPDATE_TIME","CORRESPOND",value);
			}
		}
		
		public string UpdaterName
		{
			get
			{
				// Reads UPDATE_USER_ID straight from the column, bypassing the cached
				// UpdateUserID, and looks up the name in the USER table by that id.
				string  sFirst = GetStringProperty("FIRSTNAME","USER",GetIntProperty("UPDATE_USER_ID","CORRESPOND"));
				string  sLast  = GetStringProperty("LASTNAME", "USER",GetIntProperty("UPDATE_USER_ID","CORRESPOND"));
				return sFirst +" "+ sLast;
			}
		}

		/// <summary>
		/// Returns true in two cases: the logged unit has UnitTypeID 2 and the responder is not a
		/// vendor, or the logged unit has another type and the responder is a vendor. All other
		/// combinations give false.
		/// </summary>
		public bool ActionApplicable(int iLoggedUnitID)
		{
			bool bActionApplicable = false;
			bool		 bBusinessUnitIsLevel1 = false;
			bool		 bResponderIsExternal = false;

			BusinessUnit oBusinessUnit = new BusinessUnit(iLoggedUnitID,"");

			// The logic used in isInternal is not applicable to getting Level I
			// Business Units. The isInternal logic is used for the entire
			// correspondence. But here we are checking individual communications
			// in a correspondence.
			if(oBusinessUnit.UnitTypeID == 2)			
				bBusinessUnitIsLevel1 = true;

			User oResponder = new User(this.UpdateUserID,"");
			bResponderIsExternal = oResponder.isVendor;

			if((bBusinessUnitIsLevel1 == true) && (bResponderIsExternal == false))
			{
				bActionApplicable = true;
			}
			if(bBusinessUnitIsLevel1 == false)
			{
				if(bResponderIsExternal == true)
				{
					bActionApplicable = true;
				}
			}
			return bActionApplicable;
		}

		public string Receiver
		{
			get
			{
				SqlConnection m_pSQLConn;												
				m_pSQLConn = new SqlConnection(Globals.ConnectionString);																		
				m_pSQLConn.Open();
				SqlCommand m_pSQLCmd = new SqlCommand();
				string sReceiver = string.Empty;
				try
				{					
					m_pSQLCmd.Connection  = m_pSQLConn;
					// The join matches any CORRESPOND row with this vendor, and ExecuteScalar
					// takes the first row's unit name. With no match, ExecuteScalar returns null,
					// ToString throws, and the catch leaves the empty string.
					m_pSQLCmd.CommandText = string.Format(@"SELECT dbo.UNIT.NAME
                     FROM UNIT INNER JOIN
                     dbo.CORRESPOND ON dbo.CORRESPOND.VENDOR_ID = UNIT.UNIT_ID
                     WHERE CORRESPOND.VENDOR_ID = {0}",this.ToUnitID);
					sReceiver = m_pSQLCmd.ExecuteScalar().ToString();
				}
				catch(Exception e)
				{
					Debug.Trace(string.Format(Globals.GetBasePageString("Classes.Error"),e.Message,m_pSQLCmd.CommandText));
				}
				finally
				{
					m_pSQLConn.Close();
					m_pSQLConn = null;
					m_pSQLCmd = null;
				}

				return sReceiver;
			}
		}

		public string Heading
		{
			get
			{
				SqlConnection m_pSQLConn;												
				m_pSQLConn = new SqlConnection(Globals.ConnectionString);
				m_pSQLConn.Open();
				SqlCommand m_pSQLCmd = new SqlCommand();
				string		sHeading = string.Empty;
				try
				{															
					m_pSQLCmd.Connection  = m_pSQLConn;
					// Keyed on this correspondence's own ID, so exactly this row's heading is
					// read.
					m_pSQLCmd.CommandText = string.Format("SELECT HEADING.NAME FROM HEADING INNER JOIN \r\nCORRESPOND ON CORRESPOND.HEADING_ID = HEADING.HEADING_ID WHERE CORRESPOND.CORRESPOND_ID = {0}", this.ID);
					sHeading = m_pSQLCmd.ExecuteScalar().ToString();
				}
				catch(Exception e)
				{
					Debug.Trace(string.Format(Globals.GetBasePageString("Classes.Error"),e.Message,m_pSQLCmd.CommandText));
				}
				finally
				{
					m_pSQLConn.Close();
					m_pSQLConn = null;
					m_pSQLCmd = null;
				}

				return sHeading;
			}
		}

		public string Sender
		{
			get
			{
				SqlConnection m_pSQLConn;												
				m_pSQLConn = new SqlConnection(Globals.ConnectionString);																		
				m_pSQLConn.Open();
				SqlCommand m_pSQLCmd = new SqlCommand();
				string		sSender = string.Empty;
				try
				{															
					m_pSQLCmd.Connection  = m_pSQLConn;
					// Builds "FIRSTNAME LASTNAME (UNIT NAME)" for the last updater, keyed on
					// UpdateUserID rather than on this row.
					m_pSQLCmd.CommandText = string.Format(@"SELECT dbo.[USER].FIRSTNAME + ' ' + dbo.[USER].LASTNAME + ' (' + dbo.UNIT.NAME + ')' AS SENDER
                     FROM dbo.[USER] INNER JOIN
                    dbo.UNIT ON dbo.[USER].UNIT_ID = dbo.UNIT.UNIT_ID INNER JOIN
                    dbo.CORRESPOND ON dbo.CORRESPOND.UPDATE_USER_ID = dbo.[USER].USER_ID
                    WHERE CORRESPOND.UPDATE_USER_ID = {0}",this.UpdateUserID);
					sSender = m_pSQLCmd.ExecuteScalar().ToString();
				}
				catch(Exception e)
				{
					Debug.Trace(string.Format(Globals.GetBasePageString("Classes.Error"),e.Message,m_pSQLCmd.CommandText));
				}
				finally
				{
					m_pSQLConn.Close();
					m_pSQLConn = null;
					m_pSQLCmd = null;
				}

				return sSender;
			}
		}

		public int ToUnitID
		{
			get{
				if(m_Reload)
					return GetIntProperty("VENDOR_ID","CORRESPOND");
				else
					return m_ToUnitID;
			}
			set{
				UpdateField("VENDOR_ID","CORRESPOND",value);
				m_ToUnitID = value;
			}
		}


		public int RelevantVendorID{
			get{
				 return GetIntProperty("RELEVANT_BUSINESSUNIT_ID","CORRESPOND");
			}
		}

		public int Done
		{
			get{
					if(m_Reload)
						return GetIntProperty("DONE","CORRESPOND");
					else
						return m_Done;
				}
			set{
					UpdateField("DONE","CORRESPOND",value);
					m_Done = value;
				}
		}
        public string UserCss
        {
            get
            {
                SqlConnection m_pSQLConn;
                m_pSQLConn = new SqlConnection(Globals.ConnectionString);
                m_pSQLConn.Open();
                SqlCommand m_pSQLCmd = new SqlCommand();
                int iVendorID = 0;
                int iUnitType = 0;
                string sClass = string.Empty;
                try
                {
                    m_pSQLCmd.Connection = m_pSQLConn;
                    // First query gets the updater's unit; Convert.ToInt32 on a null result gives
                    // 0. The second query then gets that unit's type.
                    m_pSQLCmd.CommandText = string.Format("SELECT UNIT_ID FROM [{0}] WHERE {0}_ID = {1}", "USER", this.UpdateUserID);
                    iVendorID = Convert.ToInt32(m_pSQLCmd.ExecuteScalar());

                    m_pSQLCmd.CommandText = string.Format("SELECT UNIT_TYPE_ID FROM [{0}] WHERE {0}_ID = {1}", "UNIT", iVendorID);
                    iUnitType = Convert.ToInt32(m_pSQLCmd.ExecuteScalar());
                }
                catch (Exception e)
                {
                    Debug.Trace(string.Format(Globals.GetBasePageString("Classes.Error"), e.Message, m_pSQLCmd.CommandText));
                }

                m_pSQLConn.Close();
                m_pSQLConn = null;
                m_pSQLCmd = null;

                // Type 1 selects the internal style and type 2 the external style. Any other type,
                // including 0 left after a traced error, yields an empty class.
                if (iUnitType == 1)
                {
                    sClass = "elreNo_InternalUserMsg";
                }
                else if (iUnitType == 2)
                {
                    sClass = "elreNo_ExternalUserMsg";
                }
                return sClass;
            }
        }
		public int ActionUserID
		{
			get{
				return GetIntProperty("ACTION_USER_ID","CORRESPOND");
			}
			set
			{
				UpdateField("ACTION_USER_ID","CORRESPOND",value);
			}
		}
		public string ActionUserName
		{
			get
			{
				// An ActionUserID of 0 means no action user and shows the "data unavailable" text.
				if(this.ActionUserID != 0)
				{
					User oUser = new User(this.ActionUserID,"");
					return oUser.fullName;
				}
				else
				{
					return Globals.GetBasePageString("Correspond.DataUnavailable");
				}
			}
		}
		public DateTime ActionTime
		{
			get{
				return GetDateProperty("ACTION_UPDATE_TIME","CORRESPOND");
			}
			set{
				UpdateField("ACTION_UPDATE_TIME","CORRESPOND",value);
			}
		}
		
		public string ActionTimeString
		{
			get
			{
				
				// Same DateTime.MinValue test and format as UpdateTimeString, but it falls back to
				// the "data unavailable" text.
				if(this.ActionTime.CompareTo(new DateTime(1,1,1) ) == 0)
				{
					return Globals.GetBasePageString("Correspond.DataUnavailable");
				}
				else
				{
					return this.ActionTime.ToString("dd MMM yyyy, H:mm:ss");
				}
			}
		}
		
	}

	/// <summary>
	/// Has only an empty constructor and no members.
	/// </summary>
	public class UserLogs
	{
		public UserLogs()
		{
		
		}
	}
}
