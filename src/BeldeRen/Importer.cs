/*
 * Imports paragraphs from the first worksheet of an .xls file into the PARAGRAPH and
 * PARAGRAPH_DETAIL tables. A caller sets ImportFile and an open DataConnection, calls DoImport,
 * then reads HasError and Errors; DeleteFileFromDisk afterwards closes the spreadsheet connections
 * still held in fields and deletes the file. DoImportViaDataSource reads the sheet through ODBC
 * or, failing that, OLE DB. For each row with text it maps the cells to IDs, then inserts a
 * paragraph followed by its detail, all inside one serializable transaction that is rolled back if
 * any row fails. Import failures are collected as ParagraphImporterException entries that carry a
 * row number.
 */
using System;
using System.Collections;
using System.IO;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using BeldeRen.Utils;

namespace BeldeRen	
{


	/// <summary>
	/// Holds an import error with the row it occurred on; 0 is used when the error is not tied to a
	/// row.
	/// </summary>
	public class ParagraphImporterException : Exception
	{
		private int rowNo;
		
		public  ParagraphImporterException(string msg)
			: this(msg, 0, null)
		{
		}

		public  ParagraphImporterException(string msg, int rowNo)
			: this(msg, rowNo, null)
		{
		}

		public  ParagraphImporterException(string msg, int rowNo, Exception inner)
			: base(msg, inner)
		{
			this.rowNo = rowNo;
		}
		
		public int RowNumber
		{
			get
			{
				return rowNo;
			}
		}
	}

	/// <summary>
	/// Class to import paragraphs from Excel-xls-files into a database.	
	/// </summary>        
	public class ParagraphImporter
	{
		/// <summary>
		/// Trimmed path set through ImportFile, read by both spreadsheet readers and deleted by
		/// DeleteFileFromDisk.
		/// </summary>
		private string fileToImport;
		private IDbConnection dbConnection;
		/// <summary>
		/// Stored as UPDATE_USER_ID on both inserted rows, and defaults to 1 when not set.
		/// </summary>
		private int updateUserID = 1;
		/// <summary>
		/// The spreadsheet connections and commands are kept in fields so that DeleteFileFromDisk
		/// can close them after the import returns.
		/// </summary>
		private OdbcConnection dbConn;
		private OdbcCommand dbComm;
        private OleDbConnection dbConn1;
        private OleDbCommand dbCommandXLS;

		/// <summary>
		/// Cleared at the start of each DoImport, so HasError and Errors describe only the latest
		/// run.
		/// </summary>
		private ArrayList errorList = new ArrayList();

		public ParagraphImporter()
		{
		}

		/// <summary>
		/// Gets or sets the filename/path to import.
		/// </summary>
		/// <value>File to import</value>
		/// <exception cref="System.ArgumentException">Filename is empty string</exception>
		/// <exception cref="System.ArgumentNullException">No filename supplied</exception>
		public string ImportFile
		{
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException();
				}
				// Trimming first means a whitespace-only path is rejected like an empty one.
				string tmp = value.Trim();
				if (tmp == String.Empty)
				{
					throw new ArgumentException("ImportFile does not allow empty strings.");
				}
				fileToImport = tmp;
			}
			get
			{
				return fileToImport;
			}
		}

		/// <summary>
		/// Gets or sets the database connection to use 
		/// (must be initialized and open prior to calling <c>DoImport()</c>).
		/// </summary>
		/// <value>Database connection</value>
		/// <exception cref="System.ArgumentNullException">No connection supplied</exception>
		public IDbConnection DataConnection
		{
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException();
				}
				dbConnection = value;
			}
			get
			{
				return dbConnection;
			}
		}

		/// <summary>
		/// Gets or sets an ID of the user that is responsible for inserting/updatind
		/// the data (stored in the createUserID/lastModifiedUserID columns).
		/// </summary>
		/// <value>User ID</value>
		public int UpdateUserID
		{
			set
			{
				updateUserID = value;
			}
			get
			{
				return updateUserID;
			}
		}

		/// <summary>
		/// Imports the file to a database.
		/// <para>DataConnection must be set.
		/// ImportFile must be set.
		/// </para>
		/// </summary>
		public bool DoImport()
		{
			if (DataConnection == null)
			{
				throw new ArgumentException("DataConnection not initialized.", "DataConnection");
			}
			// Null only while unset, since the setter refuses null.
			if (ImportFile == null)
			{
				throw new ArgumentException("ImportFile not initialized.", "ImportFile");
			}
			errorList.Clear();
			
			// For example "Data.xls" gives ".XLS", and trimming the dot leaves "XLS". A path
			// without an extension gives an empty string and falls to the default case.
			string tmp = Path.GetExtension(ImportFile).ToUpper();

			switch (tmp.Trim(new char[] {'.'}))
			{
				case "XLS":
                    return DoImportViaDataSource();
				// These names are recognized but import nothing and record no error, so HasError
				// stays false after a false return.
				case "CSV":
				case "TXT":	
					return false;
				default:
					return false;
			}
		}

		public bool HasError
		{
			get
			{
				return (errorList.Count > 0);
			}
		}

		public ParagraphImporterException[] Errors
		{
			get
			{
				// Returns a new typed array copied from the list.
				return (ParagraphImporterException[])errorList.ToArray(typeof(ParagraphImporterException));
			}
		}
        /// <summary>
        /// XLS file must have the columns:
        /// GROUP|TYPE|NAME|EDITABLE|REVISION|STATUS|SPECIALIST|TEXT
        /// FIRST STRING MUST BE WITH FIELD NAMES
        /// </summary>
		protected string ImportSQL
		{	
		
			// The worksheet must be named Sheet1 and its first row must hold these column names.
			// The names are bracketed because several, such as GROUP, are SQL keywords.
			get
			{
					return "SELECT [GROUP], [TYPE], [NAME], [EDITABLE], [REVISION], [STATUS], [SPECIALIST], [TEXT]" +
						   "	FROM [Sheet1$]";
			}
		}

		/// <summary>
		/// Creates the SQL INSERT command for inserting into PARAGRAPH-TABLE
		/// </summary>
		/// <value>SQL INSERT command</value>
		protected string InsertSQL
		{
			get
			{
					// The @TRACK_ID value is replaced right after the insert, as InsertRow shows.
					return @"INSERT INTO PARAGRAPH([VERSION_ID], [NAME], [PARAGRAPH_TYPE_ID], [TRACKID], [EDITABLE], [FREQUENCY_ID], 
						[PROJECT_ID], [SPECIALIST_USER_ID], [PARAGRAPH_STATUS_ID], [UPDATE_TIME], [UPDATE_USER_ID], [ISPRICING], [CURRENCY_ID]) 
                        VALUES (
						@VERSION_ID, @NAME, @PARAGRAPH_TYPE_ID, @TRACK_ID, @EDITABLE, @FREQUENCY_ID, 
						@PROJECT_ID, @SPECIALIST_USER_ID, @PARAGRAPH_STATUS_ID, @UPDATE_TIME, @UPDATE_USER_ID, @ISPRICING, @CURRENCY_ID)";
			}
		}

		
		/// <summary>
		/// Creates the SQL INSERT command for inserting into PARAGRAPH_DETAIL-TABLE
		/// </summary>
		/// <value>SQL INSERT command</value>
        protected string InsertDetailSQL
		{
			get
			{
					return @"INSERT INTO PARAGRAPH_DETAIL([VERSION_ID], [PARAGRAPH_ID], [LANGUAGE_ID], [NAME], [PARAGRAPH_STATUS_ID], [SPECIALIST_USER_ID], 
						[UPDATE_TIME], [UPDATE_USER_ID], [DETAIL_HTML]) 
                        VALUES (
						@VERSION_ID, @PARAGRAPH_ID, @LANGUAGE_ID, @NAME, @PARAGRAPH_STATUS_ID, @SPECIALIST_USER_ID, 
						@UPDATE_TIME, @UPDATE_USER_ID, @DETAIL_HTML)";
			}
		}

		/// <summary>
		/// Inserts a single paragraph using the database connection.
		/// This method uses the params from the <c>params</c> array (order is important!)
		/// If an error occurs it is caught and handled in the main import routine.
		/// </summary>
		protected bool InsertRow(IDbCommand comm, IDbTransaction trans, IDbDataParameter[] dbParams, int rowNo)
		{
			try
			{
				// The row's command is shared with the lookup methods, so their parameters are
				// cleared before this insert's are added.
				comm.CommandText = InsertSQL;
				comm.Parameters.Clear();
				foreach (IDbDataParameter dbParam in dbParams)
				{
					comm.Parameters.Add(dbParam);
				}
				comm.ExecuteNonQuery();
                // The new row is the identity of the insert, and its
                // TRACKID is set to its own ID. This replaces the @TRACK_ID value passed in.
                comm.CommandText = "SELECT @@IDENTITY";
                int ID = Convert.ToInt32(comm.ExecuteScalar());
                comm.CommandText = string.Format("UPDATE PARAGRAPH SET TRACKID = {0} WHERE PARAGRAPH_ID = {0}", ID);
                comm.ExecuteNonQuery();
				return true;
			}
			catch(Exception ex)
			{
				// The error keeps the row number and the original exception as its inner
				// exception. The false return makes the caller stop the loop and roll back.
				errorList.Add(new ParagraphImporterException(ex.Message, rowNo, ex));
				return false;
			}
		}

		/// <summary>
		/// Inserts a single paragraph using the database connection.
		/// This method uses the params from the <c>params</c> array (order is important!)
		/// If an error occurs it is caught and handled in the main import routine.
		/// </summary>
		protected bool InsertDetailRow(IDbCommand comm, IDbTransaction trans, IDbDataParameter[] dbParams, int rowNo)
		{
			try
			{
				// Runs on the same command and transaction as the paragraph insert just before it.
				comm.CommandText = InsertDetailSQL;
				comm.Parameters.Clear();
				foreach (IDbDataParameter dbParam in dbParams)
				{
					comm.Parameters.Add(dbParam);
				}
				comm.ExecuteNonQuery();
				return true;
			}
			catch(Exception ex)
			{
				errorList.Add(new ParagraphImporterException(ex.Message, rowNo, ex));
				return false;
			}
		}



		/// <summary>
		/// Helper method to create parameter objects for a specific database data connection object.
		/// </summary>
		protected IDbDataParameter CreateParam(IDbCommand dbComm, string name, object val)
		{
			// The parameter is created by the command itself, so it has the provider's own
			// parameter type.
			IDbDataParameter param = dbComm.CreateParameter();
			param.ParameterName = name;
			param.Value = val;
			return param;
		}


        /// <summary>
        /// Helper method to delete format files
        /// </summary>
        public void DeleteFileFromDisk()
        {
            // A pair is closed only when both its command and its connection are set; the
            // references are then dropped so a second call skips them.
            if (dbComm != null && dbConn != null)
            {
                dbComm.Connection.Close();
                dbConn.Close();
                dbComm = null;
                dbConn = null;
            }
            if (dbCommandXLS != null && dbConn1 != null)
            {
                dbCommandXLS.Connection.Close();
                dbConn1.Close();
                dbCommandXLS = null;
                dbConn1 = null;
            }
            // The file is deleted after the spreadsheet connections above have been released.
            System.IO.File.Delete(fileToImport);
        }

        protected IDataReader TryGetODBCReader()
        {
            try
            {

                // The Excel ODBC driver opens the file named by DBQ. Any exception returns null,
                // which makes the caller try OLE DB.
                dbConn = new OdbcConnection("Driver={Microsoft Excel Driver (*.xls)};DBQ=" + fileToImport);
                dbConn.Open();
                dbComm = new OdbcCommand(ImportSQL, dbConn);

                return dbComm.ExecuteReader();
            }
            catch (Exception)
            {
                
                return null;
            }
        }


        protected IDataReader TryGetOleDbReader()
        {
            try
            {

                // HDR=Yes makes the first sheet row supply the column names that ImportSQL
                // selects.
                dbConn1 = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;" +
                                              "Data Source=" + fileToImport + ";" +
                                                "Extended Properties=\"Excel 8.0;HDR=Yes;\"");
                dbConn1.Open();
                dbCommandXLS = new OleDbCommand(ImportSQL, dbConn1);

                return dbCommandXLS.ExecuteReader();
            }
            catch (Exception)
            {
                
                return null;
            }


        }

		/// <summary>
		/// Imports a file using a SQL SELECT query via a DataSource object.
		/// </summary>
		protected bool DoImportViaDataSource()
		{
            
			// Values used when a cell is blank or not recognized. Each row overwrites them from
			// its own cells.
			int BodyTypeID = 0;
			string FirstField = "";
			int specialistID = 1;
            int EditableID = 0;
            int FreqID = 1;
            int StatusID = 1;

            bool bTextCorrect = true;
            bool returnResult = true;
            string sTextField="";
            IDataReader dataReader;

            // ODBC is tried first and OLE DB second. If neither gives a reader, the method returns
            // false without recording an error.
            if ((dataReader = TryGetODBCReader()) == null)
            {
                dataReader = TryGetOleDbReader();
            }
            if(dataReader == null)
                return false;

		    // A single transaction covers every row, including groups and types created by the
		    // lookups, so a rollback removes those as well.
		    IDbTransaction trans = DataConnection.BeginTransaction(IsolationLevel.Serializable);
			try
			{
			    bool bGroupType = false;
	            int rowNo = 1;

				
					
				int fieldCount= dataReader.FieldCount;
                    
				while (dataReader.Read())
				{
                    bTextCorrect = true;

                    // A new command for each row is bound to the transaction; the lookups and both
                    // inserts of the row all run through it.
                    IDbCommand comm = DataConnection.CreateCommand();
                    comm.Transaction = trans;
                    //Параметры параграфа
                    ArrayList recordArray = new ArrayList();
                    //Параметры для детали
                    ArrayList recordDetArray = new ArrayList();

                    // Computed again for every row from the current maximum paragraph ID.
                    int iTrackID = GetTrackID(comm, trans);
					for (int i = 0; i < fieldCount; i++)
					{
                        // Reads the next column as the type name, which relies on TYPE coming
                        // directly after GROUP in ImportSQL.
                        if (dataReader.GetName(i) == "GROUP")
                        {
                            BodyTypeID = GetParagraphTypeID(comm, trans, dataReader.GetValue(i).ToString(), dataReader.GetValue(i+1).ToString());
                            bGroupType = true;
                        }
                        // A blank TEXT skips the row without an error. TEXT is the last selected
                        // column, so the break only ends the loop, and the GROUP lookup may
                        // already have created a group or type.
                        if (dataReader.GetName(i) == "TEXT")
                        {
                            if(dataReader.GetValue(i).ToString() == "")
                            {
                                bTextCorrect = false;
                                break;
                            }
                            sTextField = dataReader.GetValue(i).ToString();
                        }
                        // A blank name is stored as "Content" on both the paragraph and the
                        // detail.
                        if (dataReader.GetName(i) == "NAME")
                        {
                            if(dataReader.GetValue(i).ToString()=="")
                                FirstField = "Content";
                            else
                                FirstField=dataReader.GetValue(i).ToString();
                        }
                        if (dataReader.GetName(i) == "SPECIALIST")
                        {
                            if(dataReader.GetValue(i).ToString()=="")
                                specialistID = 1;
                            else
                                specialistID = GetSpecialistID(comm, trans, dataReader.GetValue(i).ToString());
                        }
                        // The comparison is case-sensitive: only a blank cell or exactly "NO"
                        // gives 0, so "no" gives 1.
                        if (dataReader.GetName(i) == "EDITABLE")
                        {
                            if ((dataReader.GetValue(i).ToString() == "")||(dataReader.GetValue(i).ToString() == "NO"))
                                EditableID = 0;
                            else
                                EditableID = 1;
                        }
                        // A blank cell, "Never" or any text not listed below maps to 1; the listed
                        // values map to 2 through 6.
                        if (dataReader.GetName(i) == "REVISION")
                        {
                            if ((dataReader.GetValue(i).ToString() == "")||(dataReader.GetValue(i).ToString() == "Never"))
                                FreqID = 1;
                            else
                                switch (dataReader.GetValue(i).ToString())
                                {
                                    case "Monthly":
                                        FreqID = 2;
                                        break;
                                    case "Quarterly":
                                        FreqID = 3;
                                        break;
                                    case "Every 4 months":
                                        FreqID = 4;
                                        break;
                                    case "Semi-Annually":
                                        FreqID = 5;
                                        break;
                                    case "Annually":
                                        FreqID = 6;
                                        break;
                                    default:
                                        FreqID = 1;
                                        break;
                                }
                        }
                        // A blank cell, "UNDERCONSTRUCTION" or unknown text gives 1, "AVAILABLE"
                        // gives 2 and "ARCHIVED" gives 3.
                        if (dataReader.GetName(i) == "STATUS")
                        {
                            if ((dataReader.GetValue(i).ToString()=="")||(dataReader.GetValue(i).ToString() == "UNDERCONSTRUCTION" ))
                                StatusID = 1;
                            else
                                switch (dataReader.GetValue(i).ToString())
                                {
                                    case "AVAILABLE":
                                        StatusID = 2;
                                        break;
                                    case "ARCHIVED":
                                        StatusID = 3;
                                        break;
                                    default:
                                        StatusID = 1;
                                        break;
                                }
                        }
                        
                 }
                    // bGroupType is never reset, so this check can only stop the import on the
                    // first row read.
                    if (!bGroupType)
                    {
                        errorList.Add(new ParagraphImporterException("The sheet has no GROUP column.", rowNo));
                        returnResult = false;
                        break;
                    }
						
						
					// get values
                    if (bTextCorrect)
						{
                            recordArray.Add(CreateParam(comm, "@NAME", FirstField));
                            recordArray.Add(CreateParam(comm, "@VERSION_ID", 1));
                            recordArray.Add(CreateParam(comm, "@PARAGRAPH_TYPE_ID", BodyTypeID));
                            recordArray.Add(CreateParam(comm, "@TRACK_ID", iTrackID));
                            recordArray.Add(CreateParam(comm, "@EDITABLE", EditableID));
                            recordArray.Add(CreateParam(comm, "@FREQUENCY_ID", FreqID));
                            recordArray.Add(CreateParam(comm, "@PARAGRAPH_STATUS_ID", StatusID));
                            recordArray.Add(CreateParam(comm, "@SPECIALIST_USER_ID", specialistID));
                            recordArray.Add(CreateParam(comm, "@UPDATE_USER_ID", UpdateUserID));
                            recordArray.Add(CreateParam(comm, "@PROJECT_ID", 0));
                            recordArray.Add(CreateParam(comm, "@UPDATE_TIME", Globals.TimeZoneOffSet));
                            recordArray.Add(CreateParam(comm, "@ISPRICING", 0));
                            recordArray.Add(CreateParam(comm, "@CURRENCY_ID", 1));


                            // The first failed insert ends the loop, and the transaction is rolled
                            // back below.
                            if (!InsertRow(comm, trans, (IDbDataParameter[])recordArray.ToArray(typeof(IDbDataParameter)), rowNo))
                            {
                                returnResult = false;
                                break;
                            }

                            // The detail is linked to the paragraph's identity, which is read
                            // inside the same transaction right after the paragraph insert.
                            comm.CommandText = "SELECT @@IDENTITY";
                            int ID = Convert.ToInt32(comm.ExecuteScalar());



                            recordDetArray.Add(CreateParam(comm, "@VERSION_ID", 1));
                            recordDetArray.Add(CreateParam(comm, "@PARAGRAPH_ID", ID));
                            recordDetArray.Add(CreateParam(comm, "@LANGUAGE_ID", 1));
                            recordDetArray.Add(CreateParam(comm, "@NAME", FirstField));
                            recordDetArray.Add(CreateParam(comm, "@PARAGRAPH_STATUS_ID", StatusID));
                            recordDetArray.Add(CreateParam(comm, "@SPECIALIST_USER_ID", specialistID));
                            recordDetArray.Add(CreateParam(comm, "@UPDATE_TIME", Globals.TimeZoneOffSet));
                            recordDetArray.Add(CreateParam(comm, "@UPDATE_USER_ID", UpdateUserID));
                            recordDetArray.Add(CreateParam(comm, "@DETAIL_HTML", sTextField));

                            if (!InsertDetailRow(comm, trans, (IDbDataParameter[])recordDetArray.ToArray(typeof(IDbDataParameter)), rowNo))
                            {
                                returnResult = false;
                                break;
                            }

                            // rowNo advances only after both inserts succeed, so skipped rows are
                            // not counted. With sheet rows A, blank-text, C, the row C is reported
                            // as row 2.
                            rowNo++;
						    // The next row replaces this value, because GetTrackID is called again
						    // at the top of the loop.
						    iTrackID++;
                        }
					
				}

				// Only the reader is closed; the spreadsheet connection stays open until
				// DeleteFileFromDisk.
				dataReader.Close();
				dataReader.Dispose();

		


				if (returnResult == false)
				{
					trans.Rollback();
				}
				else
				{
					trans.Commit();
				}
				return returnResult;
			}
			catch(Exception ex)
			{
				// Any exception not handled by the insert helpers, including from the lookups, is
				// recorded with row 0 and undoes the whole import.
				errorList.Add(new ParagraphImporterException(ex.Message, 0, ex));

				trans.Rollback();
				return false;
			}
		
        }

        /// <summary>
        /// Returns the highest paragraph ID plus one. On an empty table MAX yields NULL, and
        /// Convert.ToInt32 throws on DBNull, so the catch returns 1.
        /// </summary>
        private int GetTrackID(IDbCommand dbComm, IDbTransaction trans)
        {
            
                dbComm.CommandText = "SELECT MAX(PARAGRAPH_ID) FROM PARAGRAPH";
                try
                {
                    return Convert.ToInt32(dbComm.ExecuteScalar())+1;
                }
                catch (Exception)
                {
                   
                    return 1;
                }

        }

        /// <summary>
        /// Maps a full name to a user ID, falling back to 1 when the name is blank or no user
        /// matches.
        /// </summary>
        private int GetSpecialistID(IDbCommand dbComm, IDbTransaction trans, string UserFullName)
        {
            if (UserFullName == "")
                return 1;

            // The added parameter stays on the shared command until the next helper or insert
            // clears it.
            dbComm.Parameters.Clear();
            dbComm.Parameters.Add(CreateParam(dbComm, "@USER_FULL_NAME", UserFullName));
            // A match requires first name, one space and last name to equal the cell exactly, and
            // the user's unit must have UNIT_TYPE_ID 1.
            dbComm.CommandText = @"SELECT COUNT(USER_ID) FROM [USER] INNER JOIN UNIT ON UNIT.UNIT_ID = [USER].UNIT_ID 
            WHERE FIRSTNAME + ' ' + LASTNAME = @USER_FULL_NAME AND UNIT.UNIT_TYPE_ID = 1";
            int iResult = Convert.ToInt32(dbComm.ExecuteScalar());

            if (iResult == 0)
                return 1;
            // If several users match, TOP 1 without an ORDER BY returns one of them.
            dbComm.CommandText = @"SELECT TOP 1 USER_ID FROM [USER] INNER JOIN UNIT ON UNIT.UNIT_ID = [USER].UNIT_ID 
                WHERE FIRSTNAME + ' ' + LASTNAME = @USER_FULL_NAME AND UNIT.UNIT_TYPE_ID = 1";

            return Convert.ToInt32(dbComm.ExecuteScalar());
            
        }

        /// <summary>
        /// Returns the ID of the named type within the named group of project 0, creating the group
        /// and the type when missing. It returns 1 if either name is blank.
        /// </summary>
        private int GetParagraphTypeID(IDbCommand dbComm, IDbTransaction trans, string Group, string Type)
        {
            if ((Group == "")||(Type == ""))
                return 1;

            dbComm.Parameters.Clear();
            dbComm.Parameters.Add(CreateParam(dbComm, "@TYPE_NAME", Type));
            dbComm.Parameters.Add(CreateParam(dbComm, "@GROUP_NAME", Group));
            dbComm.CommandText = @"SELECT COUNT(*) FROM PARAGRAPH_TYPE INNER JOIN
            PARAGRAPH_GROUP ON PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID = PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID
            WHERE PARAGRAPH_TYPE.NAME = @TYPE_NAME AND PARAGRAPH_GROUP.NAME = @GROUP_NAME AND PARAGRAPH_GROUP.PROJECT_ID = 0";
            int iResult = Convert.ToInt32(dbComm.ExecuteScalar());

            if (iResult == 0)
            {
                // The type is missing, so the group is reused if it exists and inserted otherwise.
                dbComm.CommandText = @"SELECT COUNT(PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID) FROM PARAGRAPH_GROUP
                WHERE PARAGRAPH_GROUP.NAME = @GROUP_NAME AND PARAGRAPH_GROUP.PROJECT_ID = 0";
                iResult = Convert.ToInt32(dbComm.ExecuteScalar());
                if (iResult == 0)
                {
                    dbComm.CommandText = @"INSERT INTO PARAGRAPH_GROUP (NAME, PROJECT_ID) VALUES(@GROUP_NAME, 0)";
                    dbComm.ExecuteNonQuery();
                }
                dbComm.CommandText = @"SELECT TOP 1 PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID FROM PARAGRAPH_GROUP
                WHERE PARAGRAPH_GROUP.NAME = @GROUP_NAME AND PARAGRAPH_GROUP.PROJECT_ID = 0";
                int iParGrouID = Convert.ToInt32(dbComm.ExecuteScalar());
                // The group ID is formatted in as an integer, while the type name stays a
                // parameter.
                dbComm.CommandText = string.Format(@"INSERT INTO PARAGRAPH_TYPE(NAME, DELIVER, PARAGRAPH_GROUP_ID) VALUES (@TYPE_NAME, 0, {0})", iParGrouID);
                dbComm.ExecuteNonQuery();
                // The new type's ID is the identity of the insert.
                dbComm.CommandText = "SELECT @@IDENTITY";
                return Convert.ToInt32(dbComm.ExecuteScalar());
            }

            // The type already exists under this group, so its first ID is returned.
            dbComm.CommandText = @"SELECT TOP 1 PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID FROM PARAGRAPH_TYPE INNER JOIN
            PARAGRAPH_GROUP ON PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID = PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID
            WHERE PARAGRAPH_TYPE.NAME = @TYPE_NAME AND PARAGRAPH_GROUP.NAME = @GROUP_NAME AND PARAGRAPH_GROUP.PROJECT_ID = 0";
            return Convert.ToInt32(dbComm.ExecuteScalar());

        }
    }
}
