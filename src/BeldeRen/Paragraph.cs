/*
 * Paragraph is a database-backed entity for one PARAGRAPH row. Its properties pass a column name
 * and table name to base-class helpers, and its detail and history collections are loaded only
 * when first needed. The Copy overloads open a serializable transaction and duplicate the row
 * through one shared SqlCommand, then copy its details, attachments and, for projects under
 * review, vendor revision rows. SetParagraphStatus coordinates the paragraph's status with the
 * projects that contain it and returns what could not be released. Two static helpers add vendor
 * revisions or submissions once a project reaches the reviewed approval stage.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;
namespace BeldeRen
{
	/// <summary>
	/// Every column-backed property getter calls a Get*Property helper and every setter calls
	/// UpdateField or SetDate, naming the PARAGRAPH column directly; lookup properties resolve an
	/// ID to a NAME in another table.
	/// </summary>
	public class Paragraph : BaseObject
	{
		/// <summary>
		/// PARAGRAPH_STATUS_ID values (PARAGRAPH_STATUS rows).
		/// </summary>
		public enum StatusType
		{
			Approved = 2
		}

		/// <summary>
		/// Overwritten on every read of getParagraphDetails, so it holds only the result of the
		/// latest query.
		/// </summary>
		private ParagraphDetail[] paragraphDetails;

		/// <summary>
		/// Created empty by both constructors and filled on demand by the ParagraphDetails getter
		/// or by the Copy methods; Copy clears it at the end, so the next getter access reloads
		/// from the database.
		/// </summary>
		internal ParagraphDetails m_ParagraphDetails;
		/// <summary>
		/// Filled on first access to HistoryList, keyed by TrackID rather than by ID.
		/// </summary>
		internal ParagraphHistories m_ParagraphHistories;

        /// <summary>
        /// For each detail of the paragraph, adds one revision per vendor role whose user holds
        /// Response permission on the heading. For example, 2 details and 3 vendor roles of which 2
        /// are permitted give 4 Add calls. The &gt;= test relies on the numeric order of
        /// ApprovalStatus, so any later stage also qualifies.
        /// </summary>
        public static void AddRevisionForVendors(Heading oHeading, Project oProject, Paragraph oParagraph)
        {

            if (oProject.ApprovalStatus >= ApprovalStatus._APPROVED_UNDER_REVIEW)
            {
                // VENDORS
                int iProjectID = oProject.ID;

                UserProjectRoleLinkList oVendorRoles = new UserProjectRoleLinkList(1);
                oVendorRoles.LoadAllVendorRoles(iProjectID);
                oVendorRoles.FilterDuplicateUnits();

                // Reading ParagraphDetails loads the details from the database if the collection
                // is still empty.
                foreach (ParagraphDetail oParagraphDetail in oParagraph.ParagraphDetails)
                {
                    foreach (UserProjectRoleLink oRole in oVendorRoles)
                    {
                        // Permission is checked per user against this heading, so vendors without
                        // Response rights get no revision entry.
                        if (RoleManager.IsEnable(oRole.UserID, oHeading.ID, Permisson.Response))
                        {
                            oParagraphDetail.Revisions.Add(oRole.BusinessID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one response per vendor role's BusinessID, but only while the heading has no
        /// submissions yet, so a second call after any submission exists adds nothing. Unlike
        /// AddRevisionForVendors, no per-user permission check is made.
        /// </summary>
        public static void AddSubmissionForVendors(Heading oHeading, Project oProject)
        {
            if (oProject.ApprovalStatus >= ApprovalStatus._APPROVED_UNDER_REVIEW)
            {
                if (!oHeading.HasSubmissions())
                {
                    int iProjectID = oProject.ID;

                    UserProjectRoleLinkList oVendorRoles = new UserProjectRoleLinkList(1);
                    oVendorRoles.LoadAllVendorRoles(iProjectID);
                    oVendorRoles.FilterDuplicateUnits();

                    foreach (UserProjectRoleLink oRole in oVendorRoles)
                    {

                        oHeading.Responses.Add(oRole.BusinessID);

                    }
                }
            }
        }

		/// <summary>
		/// Both constructors start with empty detail and history collections; nothing is read until
		/// a property or collection is accessed.
		/// </summary>
		public Paragraph(int ID, int iUserContextID) : base(ID, iUserContextID)
		{
			m_ParagraphHistories = new ParagraphHistories();
			m_ParagraphDetails = new ParagraphDetails(this.m_UserContextID, this.ID);
		}

		public Paragraph(int ID, string Name) : base(ID, Name)
		{
			m_ParagraphHistories = new ParagraphHistories();
			m_ParagraphDetails = new ParagraphDetails(this.m_UserContextID,this.ID);
		}

		/// <summary>
		/// Writes 1 or 0 into the link row for this paragraph and the given heading. If no link row
		/// exists, the UPDATE affects no rows and nothing changes.
		/// </summary>
		public void SetParagraphSelectedStatus(int HeadingID, bool bSelected)
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = new SqlConnection
				(Globals.ConnectionString);
			cmd.Connection.Open();
			cmd.CommandText = String.Format("UPDATE PARAGRAPH_HEADING_LINK SET PARAGRAPH_SELECTED = {0} WHERE PARAGRAPH_ID = {1} AND HEADING_ID = {2}",(bSelected == true) ? 1 : 0, ID, HeadingID);
			cmd.ExecuteNonQuery();
			cmd.Connection.Close();
		}

		/// <summary>
		/// ISNULL turns a NULL flag into 0, and a missing link row makes ExecuteScalar return null,
		/// which Convert.ToInt32 maps to 0. Only a stored value of exactly 1 yields true.
		/// </summary>
		public bool ParagraphSelected( int HeadingID)
		{

			SqlCommand cmd = new SqlCommand();
			cmd.Connection = new SqlConnection
				(Globals.ConnectionString);
			cmd.Connection.Open();
			cmd.CommandText = String.Format("SELECT ISNULL(PARAGRAPH_SELECTED,0) FROM PARAGRAPH_HEADING_LINK WHERE PARAGRAPH_ID = {0} AND HEADING_ID = {1}",ID, HeadingID);
			int iSelected = Convert.ToInt32(cmd.ExecuteScalar());
			cmd.Connection.Close();
			return (iSelected == 1) ? true : false;
		}

		/// <summary>
		/// Loads on first access, but an empty result leaves Count at 0, so a paragraph with no
		/// details queries the database again on every access.
		/// </summary>
		[Browsable ( false )]
		public ParagraphDetails ParagraphDetails
		{
			get
			{
				if(m_ParagraphDetails.Count == 0)
				{
					m_ParagraphDetails.Load();
				}
				return m_ParagraphDetails;
			}
		}

		/// <summary>
		/// Set through the LanguageID method and used only by getParagraphDetails; if the method is
		/// never called, the query filters on language 0.
		/// </summary>
		int languageID;
		public void LanguageID(int languageID)
		{
			this.languageID = languageID;
		}
		/// <summary>
		/// Runs two queries on each read: a COUNT sizes the array, then the rows fill it in reader
		/// order. For example, a count of 3 gives an array of 3 filled at indices 0 to 2. Nothing
		/// is cached between reads.
		/// </summary>
		[Browsable ( false )]
		public ParagraphDetail[] getParagraphDetails
		{
			get
			{
				SqlCommand cmd = new SqlCommand();
				cmd.Connection = new SqlConnection(Globals.ConnectionString);
				cmd.Connection.Open();
				cmd.CommandText = " SELECT COUNT(PARAGRAPH_DETAIL_ID) FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_ID = " + ID + 
					" AND LANGUAGE_ID = " + this.languageID;
				paragraphDetails = new ParagraphDetail[Convert.ToInt32(cmd.ExecuteScalar())];
				cmd.CommandText = " SELECT PARAGRAPH_DETAIL_ID, NAME FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_ID = " + ID + 
					" AND LANGUAGE_ID = " + this.languageID;
				SqlDataReader reader = cmd.ExecuteReader();
				int iIndex = 0;
				while(reader.Read())
				{
					paragraphDetails[iIndex ] = new ParagraphDetail((int)reader.GetSqlInt32(0), reader.GetString(1));
					iIndex++;
				}

				reader.Close();
				cmd.Connection.Close();
				return paragraphDetails;
			}
		}
		
		/// <summary>
		/// Because the histories are keyed by TRACKID and the Copy methods copy TRACKID unchanged,
		/// a copy and its source load the same history list.
		/// </summary>
		[Browsable ( false )]
		public ParagraphHistories HistoryList
		{
			get
			{
				if(m_ParagraphHistories.Count == 0)
				{
					m_ParagraphHistories.Load(TrackID);
				}
				return m_ParagraphHistories;
			}
		}

		/// <summary>
		/// Computed from two separate column reads, for example UnitPrice 12.50 × Quantity 4 =
		/// 50.00; it is never stored.
		/// </summary>
		public decimal TotalPrice
		{
			get
			{
				return this.UnitPrice*this.Quantity;
			}
		}

		public decimal UnitPrice
		{
			get
			{
				return GetDecimalProperty("UNIT_PRICE", "PARAGRAPH");
			}
			set
			{
				UpdateField("UNIT_PRICE", "PARAGRAPH", value);
			}
		}

		public int CurrencyID
		{
			get
			{
				return GetIntProperty("CURRENCY_ID", "PARAGRAPH");
			}
			set
			{
				UpdateField("CURRENCY_ID", "PARAGRAPH", value);
			}
		}

		/// <summary>
		/// A CurrencyID of 0 means no currency and returns an empty string without a lookup in
		/// CURRENCY.
		/// </summary>
		public string CurrencyName
		{
			get
			{
				if (this.CurrencyID != 0)
				{
					return GetStringProperty("NAME", "CURRENCY", this.CurrencyID);
				}
				else
				{
					return "";
				}
			}
		}

		public decimal Quantity
		{
			get
			{
				return GetDecimalProperty("QTY", "PARAGRAPH");
			}
			set
			{
				UpdateField("QTY", "PARAGRAPH", value);
			}
		}

		public bool isPricedItem
		{
			get
			{
				return GetBoolProperty("ISPRICING", "PARAGRAPH");
			}
			set
			{
				UpdateField("ISPRICING", "PARAGRAPH", value);
			}

		}

		public int UomID
		{
			get
			{
				return GetIntProperty("UOM_ID", "PARAGRAPH");
			}
			set
			{
				UpdateField("UOM_ID", "PARAGRAPH", value);
			}
		}

		/// <summary>
		/// Same pattern as CurrencyName: UOM_ID 0 gives an empty string, otherwise NAME is read
		/// from the UOM table.
		/// </summary>
		public string UomName
		{
			get
			{
				if (this.UomID != 0)
				{
					return GetStringProperty("NAME", "UOM", this.UomID);
				}
				else
				{
					return "";
				}
			}
		}

		public int CommodityID
		{
			get
			{
				return GetIntProperty("COMMODITY_ID", "PARAGRAPH");
			}
			set
			{
				UpdateField("COMMODITY_ID", "PARAGRAPH", value);
			}
		}

		/// <summary>
		/// Unlike the currency and UOM lookups, this returns "n/a" rather than an empty string, and
		/// any ID of 0 or less, not just 0, skips the lookup.
		/// </summary>
		public string ComodityName
		{
			get
			{
				string sCommodityName = string.Empty;
				if ( CommodityID > 0)
				{
					sCommodityName = GetStringProperty("NAME", "COMMODITY", CommodityID);
				}
				else 
				{
					sCommodityName = "n/a";
				}
				return sCommodityName;
			}
		}

		[Browsable(false)]
		public int VersionID 
		{
			get
			{
				return GetIntProperty("VERSION_ID", "PARAGRAPH");
			}
			set
			{
				UpdateField("VERSION_ID", "PARAGRAPH", value);
			}
		}

		[Browsable( false )]
		public int TypeID
		{
			get
			{
				return GetIntProperty("PARAGRAPH_TYPE_ID","PARAGRAPH");
			}
			set
			{
				UpdateField("PARAGRAPH_TYPE_ID", "PARAGRAPH", value);
			}
		}
		
		/// <summary>
		/// Looks up NAME in PARAGRAPH_TYPE by TypeID with no zero check, unlike the other name
		/// lookups.
		/// </summary>
		[Category("General")]
		public string Type
		{
			get
			{
				return GetStringProperty("NAME", "PARAGRAPH_TYPE", TypeID);
			}
		}

		[Browsable( false )]
		public int TrackID 
		{
			get
			{
				return GetIntProperty("TRACKID","PARAGRAPH");
			}
			set
			{
				UpdateField("TRACKID","PARAGRAPH",value);
			}
		}
		[Browsable(false)]
		public bool Editable 
		{
			get 
			{
				return GetBoolProperty("EDITABLE", "PARAGRAPH");
			}
			set
			{
				UpdateField( "EDITABLE", "PARAGRAPH", value);
			}

		}
		[Browsable(false)]
		public int ProjectID 
		{
			get 
			{
				return GetIntProperty("PROJECT_ID", "PARAGRAPH");
			}
			set
			{
				UpdateField( "PROJECT_ID", "PARAGRAPH", value);
			}

		}

		/// <summary>
		/// The FrequencyConverter controls how the stored ID is shown and edited in the property
		/// grid.
		/// </summary>
		[Category("General"), 
		 TypeConverter ( typeof ( FrequencyConverter ))]
		public int FrequencyID 
		{
			get
			{
				return GetIntProperty("FREQUENCY_ID", "PARAGRAPH");
			}
			set
			{
				UpdateField( "FREQUENCY_ID", "PARAGRAPH", value);
			}
		}
		/// <summary>
		/// Custom1 to Custom7 map one-to-one onto the free-text columns CUSTOM1 to CUSTOM7.
		/// </summary>
		[Category( "User Defined"), 
		 Description ( "Enter additional String values here" )]
		public string Custom1 
		{ 
			get 
			{
				return GetStringProperty("CUSTOM1","PARAGRAPH");
			}
			set
			{
				UpdateField("CUSTOM1","PARAGRAPH", value);
			}
		}

		[Category( "User Defined"), 
		 Description ( "Enter additional String values here" )]
		public string Custom2 
		{ 
			get 
			{
				return GetStringProperty("CUSTOM2","PARAGRAPH");
			}
			set
			{
				UpdateField("CUSTOM2","PARAGRAPH", value);
			}
		}

		[Category( "User Defined"), 
		 Description ( "Enter additional String values here" )]
		public string Custom3 
		{ 
			get 
			{
				return GetStringProperty("CUSTOM3","PARAGRAPH");
			}
			set
			{
				UpdateField("CUSTOM3","PARAGRAPH", value);
			}
		}

		[Category( "User Defined"), 
		 Description ( "Enter additional String values here" )]
		public string Custom4 
		{ 
			get 
			{
				return GetStringProperty("CUSTOM4","PARAGRAPH");
			}
			set
			{
				UpdateField("CUSTOM4","PARAGRAPH", value);
			}
		}

		[Category( "User Defined"), 
		 Description ( "Enter additional String values here" )]
		public string Custom5 
		{ 
			get 
			{
				return GetStringProperty("CUSTOM5","PARAGRAPH");
			}
			set
			{
				UpdateField("CUSTOM5","PARAGRAPH", value);
			}
		}

		[Category( "User Defined"), 
		 Description ( "Enter additional String values here" )]
		public string Custom6 
		{ 
			get 
			{
				return GetStringProperty("CUSTOM6","PARAGRAPH");
			}
			set
			{
				UpdateField("CUSTOM6","PARAGRAPH", value);
			}
		}

		[Category( "User Defined"), 
		 Description ( "Enter additional String values here" )]
		public string Custom7 
		{ 
			get 
			{
				return GetStringProperty("CUSTOM7","PARAGRAPH");
			}
			set
			{
				UpdateField("CUSTOM7","PARAGRAPH", value);
			}
		}

		/// <summary>
		/// Backed by the COST_TO column, not by UnitPrice or TotalPrice.
		/// </summary>
		[Category("General")]
		public decimal Cost 
		{
			get 
			{
				return GetDecimalProperty("COST_TO", "PARAGRAPH");
			}
			set 
			{
				UpdateField("COST_TO", "PARAGRAPH", value);
			}
		}

		[Category("General")]
		public string Name 
		{
			get 
			{
				return GetStringProperty("NAME", "PARAGRAPH");
			}
			set 
			{
				UpdateField("NAME","PARAGRAPH", value);
			}
		}

		/// <summary>
		/// Offsets the stored status by one in each direction: a stored 3 reads as 2, and setting 2
		/// writes 3 back.
		/// </summary>
		[Browsable(false)]
		public int StatusID_
		{
			get
			{
				return GetIntProperty("PARAGRAPH_STATUS_ID", "PARAGRAPH") - 1;
			}
			set
			{		
				UpdateField("PARAGRAPH_STATUS_ID", "PARAGRAPH",  value + 1);
			}
		}

		/// <summary>
		/// The raw stored status. SetParagraphStatus writes ProjectStatusType values here, so
		/// paragraph status IDs follow that enum's numbering.
		/// </summary>
		[Category("General"),
		 TypeConverter(typeof(ParagraphStatusConverter))]
		public int StatusID
		{
			get
			{
				return GetIntProperty("PARAGRAPH_STATUS_ID", "PARAGRAPH");
			}
			set
			{		
				UpdateField("PARAGRAPH_STATUS_ID", "PARAGRAPH", value);
			}
		}

		[Browsable(false)]
		public string Status 
		{
			get 
			{
				return GetStringProperty("NAME", "PARAGRAPH_STATUS", StatusID);
			}
		}

		/// <summary>
		/// Opens its own connection and serializable transaction, delegates to Copy(cmd) and
		/// commits. Any exception rolls back every insert and is rethrown with the last executed
		/// SQL as its message, which points to the step that failed.
		/// </summary>
		public Paragraph Copy()
		{
			SqlConnection conn = new SqlConnection();
			conn.ConnectionString=Globals.ConnectionString;

			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;

			// custom commands
			conn.Open();
			SqlTransaction trans = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
			cmd.Transaction = trans;

			Paragraph oParagraph=null;
			try
			{
				oParagraph=Copy(cmd);
				cmd.Transaction.Commit();
			}
			catch(Exception exception)
			{
				cmd.Transaction.Rollback();
				throw new Exception(cmd.CommandText, exception);
			}
			finally
			{
				cmd.Connection.Close();
				cmd.Dispose ( );
				conn.Close();
				cmd = null;
				conn = null;
			}

			return oParagraph;
		}

		/// <summary>
		/// Duplicates the PARAGRAPH row with INSERT…SELECT, replacing UPDATE_TIME with the
		/// Globals.SqlTimeZoneOffset expression, and reads the new ID. It then copies each detail
		/// and that detail's attachments onto the new paragraph. Every statement runs on the
		/// caller's cmd, so all of them share its transaction. Only the row insert is wrapped here;
		/// later failures go straight to the caller.
		/// </summary>
		internal Paragraph Copy(SqlCommand cmd)
		{	
			Paragraph oParagraph=null;
			try
			{
				cmd.CommandText = String.Format("INSERT INTO PARAGRAPH (VERSION_ID, NAME, UPDATE_USER_ID, UPDATE_TIME,PROJECT_ID, TRACKID, EDITABLE, FREQUENCY_ID, PARAGRAPH_TYPE_ID, SPECIALIST_USER_ID, PARAGRAPH_STATUS_ID, CLASS_ID, UNIT_PRICE, QTY, ISPRICING, CURRENCY_ID, COMMODITY_ID, UOM_ID) \r\n                SELECT VERSION_ID, NAME, UPDATE_USER_ID, " + Globals.SqlTimeZoneOffset + " AS UTIME,PROJECT_ID, TRACKID, EDITABLE, FREQUENCY_ID, PARAGRAPH_TYPE_ID, SPECIALIST_USER_ID, PARAGRAPH_STATUS_ID, CLASS_ID, UNIT_PRICE, QTY, ISPRICING, CURRENCY_ID, COMMODITY_ID, UOM_ID FROM PARAGRAPH WHERE PARAGRAPH_ID = {0}", this.ID);
				cmd.ExecuteNonQuery();
				// find the auto numbered ID
				cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				int iMaxID = Convert.ToInt32(cmd.ExecuteScalar());
				oParagraph = new Paragraph(iMaxID, this.m_UserContextID);

			}
			catch(Exception exception)
			{
				throw new Exception(cmd.CommandText, exception);
			}
			// Loads the source details through cmd so the read happens inside the open
			// transaction.
			m_ParagraphDetails.Load(cmd);

			oParagraph.m_ParagraphDetails.Load(cmd);
			int iIndex = 0;
			// add here for copy copiers for the paragraph detail
			foreach(ParagraphDetail oParagraphDetail in m_ParagraphDetails)
			{
				ParagraphDetail oParagraphDetailCopy = oParagraphDetail.Copy(cmd);
				oParagraph.m_ParagraphDetails.Add(oParagraphDetailCopy,cmd);
				// Each attachment of the source detail is re-inserted with PARAGRAPH_DETAIL_ID
				// switched to the copied detail's ID, keeping its library link.
				Attachments oAttachments = new Attachments(oParagraphDetail.ID,cmd, true);
				foreach(Attachment oAttachment in oAttachments)
				{
					cmd.CommandText = String.Format("INSERT INTO ATTACHMENT(NAME, PATH, PARAGRAPH_DETAIL_ID, ATTACHFILE,CONTENT_TYPE, ATTACHMENT_LIBRARY_ID) SELECT NAME, PATH, {0} AS PARAGRAPH_DETAIL_ID, ATTACHFILE,CONTENT_TYPE, ATTACHMENT_LIBRARY_ID FROM ATTACHMENT WHERE ATTACHMENT_ID = {1}", oParagraphDetailCopy.ID,  oAttachment.ID);
					cmd.ExecuteNonQuery();
				}
				iIndex++;
			}
			// Emptying the collection makes the lazy ParagraphDetails getter reload it on next
			// use.
			m_ParagraphDetails.Clear();

			return oParagraph;		
		}

		/// <summary>
		/// Same transaction wrapper as Copy(), for the project-aware copy.
		/// </summary>
		public Paragraph Copy(int iProjectID, CopyType copyType, int iLanguageID)
		{
			SqlConnection conn = new SqlConnection();
			conn.ConnectionString=Globals.ConnectionString;

			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;

			// custom commands
			conn.Open();
			SqlTransaction trans = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
			cmd.Transaction = trans;

			Paragraph oParagraph=null;
			try
			{
				oParagraph=Copy(iProjectID, cmd, copyType, iLanguageID);
				cmd.Transaction.Commit();
			}
			catch(Exception exception)
			{
				cmd.Transaction.Rollback();
				throw new Exception(cmd.CommandText, exception);
			}
			finally
			{
				cmd.Connection.Close();
				cmd.Dispose ( );
				conn.Close();
				cmd = null;
				conn = null;
			}

			return oParagraph;
		}

		/// <summary>
		/// A type ID of 0 tells the full overload to keep the source paragraph's type.
		/// </summary>
		internal Paragraph Copy(int iProjectID, SqlCommand cmd, CopyType copyType, int iLanguageID)
		{
			return Copy( iProjectID,  cmd,  copyType,  iLanguageID, 0);
		}


		/// <summary>
		/// Like Copy(cmd), but with three differences. A nonzero iTypeID replaces
		/// PARAGRAPH_TYPE_ID, and the new row is then moved to iProjectID. Only details in
		/// iLanguageID are copied, or all details when it is 0; for example, with details in
		/// languages 1 and 2 and iLanguageID 2, only one detail is copied. Attachment handling
		/// depends on copyType.
		/// </summary>
		internal Paragraph Copy(int iProjectID, SqlCommand cmd, CopyType copyType, int iLanguageID, int iTypeID)
		{	
			Paragraph oParagraph=null;
			try
			{
				if (iTypeID == 0)
					cmd.CommandText = String.Format("INSERT INTO PARAGRAPH (VERSION_ID, NAME, UPDATE_USER_ID, UPDATE_TIME,PROJECT_ID, TRACKID, EDITABLE, FREQUENCY_ID, PARAGRAPH_TYPE_ID, SPECIALIST_USER_ID, PARAGRAPH_STATUS_ID, CLASS_ID, UNIT_PRICE, QTY, ISPRICING, CURRENCY_ID, COMMODITY_ID, UOM_ID) \r\n                                                                  SELECT VERSION_ID, NAME, UPDATE_USER_ID, " + Globals.SqlTimeZoneOffset + " AS UTIME,PROJECT_ID, TRACKID, EDITABLE, FREQUENCY_ID, PARAGRAPH_TYPE_ID, SPECIALIST_USER_ID, PARAGRAPH_STATUS_ID, CLASS_ID, UNIT_PRICE, QTY, ISPRICING, CURRENCY_ID, COMMODITY_ID, UOM_ID FROM PARAGRAPH WHERE PARAGRAPH_ID = {0}", this.ID);
				else
					cmd.CommandText = String.Format("INSERT INTO PARAGRAPH (VERSION_ID, NAME, UPDATE_USER_ID, UPDATE_TIME,PROJECT_ID, TRACKID, EDITABLE, FREQUENCY_ID, PARAGRAPH_TYPE_ID, SPECIALIST_USER_ID, PARAGRAPH_STATUS_ID, CLASS_ID, UNIT_PRICE, QTY, ISPRICING, CURRENCY_ID, COMMODITY_ID, UOM_ID) \r\n                                                                  SELECT VERSION_ID, NAME, UPDATE_USER_ID, " + Globals.SqlTimeZoneOffset + " AS UTIME,PROJECT_ID, TRACKID, EDITABLE, FREQUENCY_ID, {0} AS PARAGRAPH_TYPE_ID, SPECIALIST_USER_ID, PARAGRAPH_STATUS_ID, CLASS_ID, UNIT_PRICE, QTY, ISPRICING, CURRENCY_ID, COMMODITY_ID, UOM_ID FROM PARAGRAPH WHERE PARAGRAPH_ID = {1}", iTypeID, this.ID);

				cmd.ExecuteNonQuery();

				// find the auto numbered ID
				cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				int iMaxID = Convert.ToInt32(cmd.ExecuteScalar());


				// PROJECT_ID is first copied from the source and then overwritten in a separate
				// UPDATE.
				cmd.CommandText = String.Format("UPDATE PARAGRAPH SET PROJECT_ID = {0} WHERE PARAGRAPH_ID = {1}", iProjectID,  iMaxID);
				cmd.ExecuteNonQuery();

				oParagraph = new Paragraph(iMaxID, this.m_UserContextID);
			}
			catch(Exception exception)
			{
				// Logs the error through Debug.Trace before rethrowing it with the failing SQL as
				// the message.
				Debug.Trace ( string.Format ( Globals.GetBasePageString("Paragraph.CopyError"), exception));
				throw new Exception(cmd.CommandText, exception);
			}
			m_ParagraphDetails.Load(cmd);

			oParagraph.m_ParagraphDetails.Load(cmd);
			// add here for copy copiers for the paragraph detail
			foreach(ParagraphDetail oParagraphDetail in m_ParagraphDetails)
			{
				if (iLanguageID == 0 || oParagraphDetail.LanguageID == iLanguageID)
				{
					ParagraphDetail oParagraphDetailCopy = oParagraphDetail.Copy(cmd);
					oParagraph.m_ParagraphDetails.Add(oParagraphDetailCopy,cmd);

					// add unit IDs to PARAGRAPH_REVISION if the project is in review phase
					cmd.CommandText = String.Format("SELECT ISNULL(APPROVAL_STATUS_ID,0) FROM PROJECT WHERE PROJECT_ID = {0}", iProjectID);
					ApprovalStatus approvalStatus = (ApprovalStatus)Convert.ToInt32(cmd.ExecuteScalar());
					if (approvalStatus >= ApprovalStatus._APPROVED_UNDER_REVIEW)
					{
						// VENDORS
						cmd.CommandText = String.Format("SELECT DISTINCT dbo.UNIT.UNIT_ID, dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID, dbo.UNIT.UNIT_TYPE_ID\r\n                    FROM  dbo.UNIT INNER JOIN dbo.[USER] ON dbo.UNIT.UNIT_ID = dbo.[USER].UNIT_ID INNER JOIN\r\n                    dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID\r\n                    WHERE (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0}) AND (dbo.UNIT.UNIT_TYPE_ID = 2)", iProjectID);

						SqlDataReader dr = cmd.ExecuteReader();
						// The IDs are buffered and the reader is closed before the inserts,
						// because the shared connection cannot run another command while a reader
						// is open on it.
						ArrayList vendorList = new ArrayList();
						while (dr.Read())
						{
							vendorList.Add(dr.GetInt32(0));
						}
						dr.Close();
						foreach (int iVendorID in vendorList)
						{
							// Adds one PARAGRAPH_REVISION row per vendor unit for this copied
							// detail.
							cmd.CommandText = String.Format("INSERT INTO PARAGRAPH_REVISION (PARAGRAPH_DETAIL_ID, VENDOR_ID) VALUES ({0},{1})", oParagraphDetailCopy.ID, iVendorID);
							cmd.ExecuteNonQuery();
						}
					}

					Attachments oAttachments = new Attachments(oParagraphDetail.ID,cmd, true);
					foreach(Attachment oAttachment in oAttachments)
					{
						// _OVERWRITE and _NO_CHECK copy the attachment as is. The three
						// library-aware types re-read its library ID. A CopyType not listed here
						// inserts no attachment rows.
						switch (copyType)
						{
							case CopyType._OVERWRITE:
							case CopyType._NO_CHECK:
								cmd.CommandText = String.Format("INSERT INTO ATTACHMENT (PARAGRAPH_DETAIL_ID, NAME, PATH, CONTENT_TYPE, ATTACHFILE, ATTACHMENT_LIBRARY_ID) SELECT {0} AS PARAGRAPH_DETAIL_ID, NAME, PATH, CONTENT_TYPE, ATTACHFILE, ATTACHMENT_LIBRARY_ID FROM ATTACHMENT WHERE ATTACHMENT_ID = {1}", oParagraphDetailCopy.ID, oAttachment.ID);
								cmd.ExecuteNonQuery();
								break;
							case CopyType._ASK_BEFORE_COPY:
							case CopyType._ALWAYS_OVERWRITE:
							case CopyType._UPDATE_FROM_LIBRARY:
								cmd.CommandText = String.Format("SELECT ISNULL(ATTACHMENT_LIBRARY_ID, 0) FROM ATTACHMENT WHERE ATTACHMENT_ID = {0}", oAttachment.ID);
								int iALID = Convert.ToInt32(cmd.ExecuteScalar());
								// For a library-linked attachment, the content type and file come
								// from the current ATTACHMENT_LIBRARY row, and
								// ATTACHMENT_LIBRARY_ID is left out of the inserted columns. An
								// unlinked attachment is copied as is.
								if (iALID != 0)
								{
									cmd.CommandText = String.Format("INSERT INTO ATTACHMENT (PARAGRAPH_DETAIL_ID, NAME, PATH, CONTENT_TYPE, ATTACHFILE) SELECT {0} AS PARAGRAPH_DETAIL_ID, NAME, PATH, (SELECT CONTENT_TYPE FROM ATTACHMENT_LIBRARY WHERE ATTACHMENT_LIBRARY_ID = {1}) AS CONTENT_TYPE, (SELECT ATTACH_FILE FROM ATTACHMENT_LIBRARY WHERE ATTACHMENT_LIBRARY_ID = {1}) AS ATTACHFILE FROM ATTACHMENT WHERE ATTACHMENT_ID = {2}", oParagraphDetailCopy.ID, iALID, oAttachment.ID);
									cmd.ExecuteNonQuery();
								}
								else
								{
									cmd.CommandText = String.Format("INSERT INTO ATTACHMENT (PARAGRAPH_DETAIL_ID, NAME, PATH, CONTENT_TYPE, ATTACHFILE, ATTACHMENT_LIBRARY_ID) SELECT {0} AS PARAGRAPH_DETAIL_ID, NAME, PATH, CONTENT_TYPE, ATTACHFILE, ATTACHMENT_LIBRARY_ID FROM ATTACHMENT WHERE ATTACHMENT_ID = {1}", oParagraphDetailCopy.ID, oAttachment.ID);
									cmd.ExecuteNonQuery();
								}
								break;
						}
					}
				}
			}
			m_ParagraphDetails.Clear();

			return oParagraph;
		}

		/// <summary>
		/// For Ready or Reserved, sets the status and reverts any containing project at
		/// ReadyToClose back to FillingOut, adding that project's name to the result. For
		/// ReadyToClose, sets the status only when every containing project has a ready detail in
		/// its base language; blocking details by other specialists go into the result. Any other
		/// status changes nothing and returns an empty list.
		/// </summary>
		public ArrayList SetParagraphStatus(ProjectStatusType Status)
		{

			ArrayList NotReleasedParagraphs = new ArrayList();

			// find associated project ID
			Projects oProjects = new Projects(m_UserContextID);
			oProjects.LoadProjectByParagraph(this.ID);
			
			switch (Status)
			{					
				case(ProjectStatusType.Ready):
				case(ProjectStatusType.Reserved):
				{
					this.StatusID = Convert.ToInt32(Status);
					foreach (Project oProject in oProjects) 
					{
						if( oProject.StatusID == Convert.ToInt32(ProjectStatusType.ReadyToClose))
						{
							// project has to revert to filling out
							oProject.StatusManager.SetStatus(ProjectStatusType.FillingOut);
							NotReleasedParagraphs.Add(oProject.Name);
						}
						
					}
					break;
				}
				case(ProjectStatusType.ReadyToClose):
				{
					bool bIsStatusOK = true;
					// A fresh detail collection separate from m_ParagraphDetails, so promotions
					// made in the loop do not touch the lazily loaded one.
					ParagraphDetails oParagraphDetails = new ParagraphDetails(this.m_UserContextID, this.ID, true);

					foreach (Project oProject in oProjects)
					{
						bool IsProjectIsReady = false;
						foreach (ParagraphDetail oParagraphDetail in oParagraphDetails)
						{


							// Only details in the project's base language count, and the first
							// ready one found ends the search for that project.
							if (oProject.BaseLanguageID == oParagraphDetail.LanguageID)
							{

								if (oParagraphDetail.StatusID == (int)ProjectStatusType.ReadyToClose)
								{
									IsProjectIsReady = true;
									break;
								}
								if (oParagraphDetail.StatusID == (int)ProjectStatusType.Ready)
								{
									// A Ready detail is promoted only when its specialist is the
									// current user context.
									if (oParagraphDetail.SpecialistUserID == this.m_UserContextID)
									{
										oParagraphDetail.StatusID = (int)ProjectStatusType.ReadyToClose;
										IsProjectIsReady = true;
										break;
									}
									else
									{
										bool bAlreadyAdded = false;
										// Checked by ID because the same detail can be reached
										// once per project. For example, two projects sharing a
										// base language add the blocking detail only once.
										foreach (ParagraphDetail o in NotReleasedParagraphs)
										{
											if (o.ID == oParagraphDetail.ID)
											{
												bAlreadyAdded = true;
											}
										}
										if (!bAlreadyAdded)
										{
											NotReleasedParagraphs.Add(oParagraphDetail);
										}
									}
								}
							}
						}
						// A project with no ready base-language detail blocks the change; with no
						// containing projects at all, bIsStatusOK stays true and the status is
						// set.
						if (!IsProjectIsReady)
						{
							bIsStatusOK = false;
						}
					}

					
					if (bIsStatusOK)
					{
						// With exactly one detail that is not yet ReadyToClose, the detail and the
						// paragraph are moved only when the detail's specialist matches the
						// paragraph's; otherwise neither changes. Any other count, or a single
						// detail already at ReadyToClose, sets the paragraph status directly.
						if (this.ParagraphDetails.Count == 1 && this.ParagraphDetails[0].StatusID != (int)ProjectStatusType.ReadyToClose)
						{
							if (this.ParagraphDetails[0].SpecialistUserID == this.SpecialistUserID)
							{
								this.ParagraphDetails[0].StatusID = (int)ProjectStatusType.ReadyToClose;
								this.StatusID = (int)ProjectStatusType.ReadyToClose;
							}
						}
						else
						{
							this.StatusID = (int)ProjectStatusType.ReadyToClose;
						}
					}
					break;
				}
			}
			return NotReleasedParagraphs;
		}

		/// <summary>
		/// Backed by the TIME_TO column.
		/// </summary>
		[Category("General")]
		public int Time
		{
			get
			{
				return GetIntProperty("TIME_TO", "PARAGRAPH");
			}
			set
			{
				UpdateField( "TIME_TO", "PARAGRAPH", value);
			}
		}

		/// <summary>
		/// Compared with the single detail's specialist in SetParagraphStatus before promoting it.
		/// </summary>
		[Browsable(false)]
		public int SpecialistUserID 
		{
			get 
			{
				return GetIntProperty("SPECIALIST_USER_ID", "PARAGRAPH");
			}
			set 
			{
				UpdateField("SPECIALIST_USER_ID", "PARAGRAPH", value);
			}
		}


		/// <summary>
		/// Written through SetDate rather than UpdateField, and shown read-only in the property
		/// grid.
		/// </summary>
		[Category("Update History")]
		[ReadOnly( true )]
		public DateTime UpDateTime
		{
			get
			{
				return GetDateProperty("UPDATE_TIME","PARAGRAPH");
			}
			set
			{
				SetDate("UPDATE_TIME","PARAGRAPH",value);
			}
		}
		[Browsable(false)]
		public int UpdateUserID 
		{
			get 
			{
				return GetIntProperty("UPDATE_USER_ID", "PARAGRAPH");
			}
			set 
			{
				UpdateField("UPDATE_USER_ID", "PARAGRAPH", value);
			}
		}
	}
}
