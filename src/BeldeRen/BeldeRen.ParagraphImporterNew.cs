/*
 * Imports paragraphs from the Sheet1 worksheet of an Excel workbook. Each valid row becomes a
 * PARAGRAPH row and a PARAGRAPH_DETAIL row, and at request level 1 also a child heading and a
 * PARAGRAPH_HEADING_LINK row. The caller sets ImportFile and an open DataConnection, then calls
 * DoImport, which accepts only XLS or XLSX and hands off to DoImportViaDataSource. That method
 * reads the sheet through OLE DB or, failing that, ODBC, turns each row's named columns into IDs
 * with the lookup functions, and inserts them through InsertRecord inside one transaction.
 * Failures collect in errorList, read back through HasError and Errors, and DeleteFileFromDisk
 * closes the reader connections before removing the workbook.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Collections;
using System.Data.Sql;

using BeldeRen.Utils;


namespace BeldeRen
{
    public class ParagraphImporterNew
    {
        /// <summary>
        /// Holds the trimmed path set through ImportFile; it stays null until set, and DoImport
        /// rejects that.
        /// </summary>
        private string fileToImport = null;
        private IDbConnection dbConnection = null;

        /// <summary>
        /// Collects ParagraphImporterExcept entries for the latest DoImport; it is cleared at the
        /// start of each run and read by HasError and Errors.
        /// </summary>
        private ArrayList errorList = new ArrayList();

        /// <summary>
        /// TrackID of the heading HDR last created. HDR writes it and the level 1 link insert reads
        /// it right after, so HDR must run first for each row.
        /// </summary>
        private int iTrackLastHeader = 0;
        private int iUserContext = 0;
        
        //This is for excel 2007 files - through ODBC
        private OdbcConnection dbConn = null;
        private OdbcCommand dbComm = null;

        //this is for excel <= 2003 files - through OleDB
        private OleDbConnection dbConn1 = null;
        private OleDbCommand dbCommandXLS = null;

        public ParagraphImporterNew()
        {
            
        }
        /// <summary>
        /// The setter rejects null and blank text; e.g. "  book.xls " is stored as "book.xls".
        /// </summary>
        public string ImportFile
        {
            get { return this.fileToImport; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }
                else if (value.Trim() == string.Empty)
                {
                    throw new ArgumentException("ImportFile does not allow empty strings.");
                }
                else
                {
                    this.fileToImport = value.Trim();
                }
            }
        }

        
        /// <summary>
        /// The importer never opens this connection, so it must already be open before DoImport for
        /// BeginTransaction and the commands created from it.
        /// </summary>
        public IDbConnection DataConnection
        {
            get
            {
                return this.dbConnection;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                this.dbConnection = value;
            }
        }

        /// <summary>
        /// Do the import - autodetects the type of input file and calls the specific import method
        /// </summary>
        public bool DoImport(int onLevel, int onProject, int onHeader, int onDocument, int isUser)
        {
            this.iUserContext = isUser;
            // Both checks run before errorList is cleared, so a missing setting throws and leaves
            // earlier errors in place.
            if (this.DataConnection == null)
            {
                throw new ArgumentException("DataConnection not initialized.", "DataConnection");
            }
            else if (this.ImportFile == null)
            {
                throw new ArgumentException("ImportFile not initialized.", "ImportFile");
            }
            this.errorList.Clear();
            // Example: "book.XLSX" gives ".XLSX", then "XLSX" after the dot is trimmed. A file
            // without an extension yields "" and falls through to false.
            string tmpUppCase = Path.GetExtension(this.ImportFile).ToUpper();
            char[] charsToTrim = { '.' };
            string fileType = tmpUppCase.Trim(charsToTrim); ;
                    
            if (fileType == "XLS" || fileType == "XLSX")
            {
                return DoImportViaDataSource(onLevel, onProject, onHeader, onDocument, isUser);
            }
            else if (fileType == "CSV" || fileType == "TXT")
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Get the error state value
        /// </summary>
        public bool HasError
        {
            get
            {
                return this.errorList.Count > 0;
            }
        }

        /// <summary>
        /// Get the error list
        /// </summary>
        public ParagraphImporterExcept[] Errors
        {
            get
            {
                // Every entry is added as a ParagraphImporterExcept, which the typed ToArray
                // requires.
                return (ParagraphImporterExcept[])this.errorList.ToArray(typeof(ParagraphImporterExcept));
            }
        }

        protected string ImportSQL
        {
            get
            {
                // Only the worksheet named Sheet1 is read, and the OLE DB reader takes its first
                // row as column names (HDR=Yes).
                return @"SELECT * FROM [Sheet1$]";
            }
        }

        protected string InsertSQL
        {
            get
            {
                return @"INSERT INTO PARAGRAPH ([VERSION_ID],[NAME], [PARAGRAPH_TYPE_ID], [TRACKID], [EDITABLE], [FREQUENCY_ID],
                    [PROJECT_ID], [SPECIALIST_USER_ID], [PARAGRAPH_STATUS_ID], [UPDATE_TIME], [UPDATE_USER_ID], [ISPRICING], [CURRENCY_ID])
                    VALUES (@VERSION_ID, @NAME, @PARAGRAPH_TYPE_ID, @TRACK_ID, @EDITABLE, @FREQUENCY_ID,
                    @PROJECT_ID, @SPECIALIST_USER_ID, @PARAGRAPH_STATUS_ID, @UPDATE_TIME, @UPDATE_USER_ID, @ISPRICING, @CURRENCY_ID)";
            }
        }


        protected string InsertLinkSQL
        {
            get
            {
                // Besides the parameters, the link row gets a time expression from
                // Globals.SqlTimeZoneOffset spliced into the SQL text. It also gets the constants
                // 1, 1, 0, 0, 1 for ORDER_OF, PARAGRAPH_SELECTED, TIME_TO, COST_TO and SORT_ORDER.
                return @"INSERT INTO PARAGRAPH_HEADING_LINK ([PARAGRAPH_ID],[HEADING_ID],[USER_ID],[UPDATE_TIME],[ORDER_OF],[PARAGRAPH_SELECTED],[TIME_TO],[COST_TO],[SORT_ORDER],[DESCRIPTION]) VALUES (@PARAGRAPH_ID,@HEADING_ID,@USER_ID," + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ",1,1,0,0,1,@DESCRIPTION)";
            }
        }

        protected string InsertDetailSQL
        {
            get
            {
                return @"INSERT INTO PARAGRAPH_DETAIL([VERSION_ID], [PARAGRAPH_ID], [LANGUAGE_ID], [NAME], [PARAGRAPH_STATUS_ID], [SPECIALIST_USER_ID],
                    [UPDATE_TIME], [UPDATE_USER_ID], [DETAIL_HTML])
                    VALUES (@VERSION_ID, @PARAGRAPH_ID, @LANGUAGE_ID, @NAME, @PARAGRAPH_STATUS_ID, @SPECIALIST_USER_ID,
                    @UPDATE_TIME, @UPDATE_USER_ID, @DETAIL_HTML)";
            }
        }


        /// <summary>
        /// Runs one insert and returns the new key, or 0 after logging the error against rowNo;
        /// callers treat 0 as failure. cDB must name a table whose key column is cDB + "_ID". The
        /// key is the identity value the insert generated, read in the same batch.
        /// </summary>
        protected int InsertRecord(string SQLCommand, string cDB, IDbCommand comm, IDbTransaction trans, IDbDataParameter[] dbParams, int rowNo)
        {
            int iReturn;

            try
            {
                // The parameters are cleared and re-added each time because one command per row
                // serves the lookups and every insert in turn.
                comm.CommandText = SQLCommand + "; SELECT SCOPE_IDENTITY()";
                comm.Parameters.Clear();
                foreach (IDbDataParameter param in dbParams)
                {
                    comm.Parameters.Add(param);
                }

                // If no identity value comes back, Convert.ToInt32 throws, and the catch turns
                // that into 0.
                iReturn = Convert.ToInt32(comm.ExecuteScalar());

                // For every other table the new row's TRACKID is set to its own key. For example,
                // a PARAGRAPH insert returning 57 runs UPDATE PARAGRAPH SET TRACKID=57 WHERE
                // PARAGRAPH_ID=57.
                if (cDB != "PARAGRAPH_HEADING_LINK")
                {
                    comm.CommandText = "UPDATE " + cDB + " SET TRACKID={0} WHERE " + cDB + "_ID={0}";
                    comm.CommandText = string.Format(comm.CommandText, iReturn);
                    comm.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                errorList.Add(new ParagraphImporterExcept(ex.Message, rowNo, ex));
                iReturn = 0;
            }

            return iReturn;
        }

        /// <summary>
        /// Creates the parameter from dbComm so its type matches the provider, but does not add it
        /// to the command; callers add it themselves.
        /// </summary>
        protected IDbDataParameter CreateParam(IDbCommand dbComm, string name, object val)
        {
            //create the sql parameter
            IDbDataParameter param = dbComm.CreateParameter();

            param.ParameterName = name;
            param.Value = val;

            return param;
        }

        /// <summary>
        /// Delete the imported file from disk
        /// </summary>
        public void DeleteFileFromDisk()
        {
            // Each reader pair is closed only if it was created, so no open reader connection
            // still refers to the workbook when it is deleted.
            if ((dbComm != null) && (dbConn != null))
            {
                dbComm.Connection.Close();
                dbConn.Close();
                dbComm = null;
                dbConn = null;
            }

            if ((dbCommandXLS != null) && (dbConn1 != null))
            {
                dbCommandXLS.Connection.Close();
                dbConn1.Close();
                dbCommandXLS = null;
                dbConn1 = null;
            }

            // File.Delete throws ArgumentNullException if ImportFile was never set.
            File.Delete(this.fileToImport);
        }

        /// <summary>
        /// Get a reader object from a XLS file which has been "2007 Office Suite Service Pack (SP) 2". Uses ODBC.
        /// </summary>
        /// <returns></returns>
        protected IDataReader TryGetODBCReader()
        {
            // Used only when the OLE DB reader returned null. The connection and command stay in
            // fields so DeleteFileFromDisk can close them, and any failure returns null.
            try
            {
                //init the connection with the format: Driver={Microsoft Excel Driver (*.xls)};DBQ=|PATH_TO_FILE|
                dbConn = new OdbcConnection(@"Driver={Microsoft Excel Driver (*.xls)};DBQ=" + this.fileToImport);

                //open the connection
                dbConn.Open();

                //create the command - pass in the import sql and use the open connection
                dbComm = new OdbcCommand(ImportSQL, dbConn);

                //overwrite the reference to the init'd reader
                return dbComm.ExecuteReader();
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Get a reader object from an XLS file which has NOT been "2007 Office Suite Service Pack (SP) 2". Uses ADO.Net.
        /// </summary>
        /// <returns></returns>
        protected IDataReader TryGetOleDbReader()
        {
            try
            {
                //init the connection
                dbConn1 = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + this.fileToImport + @";Extended Properties=""Excel 8.0;IMEX=1;HDR=Yes;TypeGuessRows=0;ImportMixedTypes=Text;""");

                //open the connection
                dbConn1.Open();

                //create the command - pass in the import sql and use the open connection
                dbCommandXLS = new OleDbCommand(ImportSQL, dbConn1);

                //overwrite the reference to the init'd reader
                return dbCommandXLS.ExecuteReader();
            }
            catch (Exception)
            {
                return null;
            }
        }

		/// <summary>
		/// Import via a datasource
		/// </summary>
		/// <returns></returns>
        protected bool DoImportViaDataSource(int iRequestLevel, int iProject, int iHeader, int iDocument, int isUser)
        {
            // These are declared outside the row loop, so a column absent from the sheet keeps its
            // default here for every row. For example, no SPECIALIST column means user 1 and no
            // STATUS column means status 1.
            int iGroupID = 0;
            string strParagraphText = "";
            string strName = "";
            int iSpecialist = 1;
            int iEditable = 0;
            int iRevision = 1;
            int iStatus = 1;

            int iCurrLID = 0;
            int iLanguageID = 1;
            int iColumnCount = 0;
            bool isParagraphCorrect = true;

            // OLE DB is tried first and ODBC only when it returns null. If both fail, the import
            // returns false without logging an error.
            IDataReader dbExcelReader = TryGetOleDbReader();

            if (dbExcelReader == null)
            {
                dbExcelReader = TryGetODBCReader();
            }

            //make sure we have a reference for reading from the excel file
            if (dbExcelReader == null)
            {
                return false;
            }

            //now you need a connection for the db insert/transaction ops
            IDbTransaction trans = DataConnection.BeginTransaction(IsolationLevel.Serializable);

            try
            {
                bool bError = false;
                bool bTopLevel2 = false;
                // cnt advances only after a row is inserted. So the row number logged with an
                // error is one more than the count of rows already imported, which differs from
                // the sheet row once rows have been skipped.
                int cnt = 1;

                iColumnCount = dbExcelReader.FieldCount; //get our column count

                while (dbExcelReader.Read()) //keep going while there are rows, more rows etc :)
                {
                    isParagraphCorrect = true; //start off correct
                    IDbCommand comm = DataConnection.CreateCommand();
                    comm.Transaction = trans;

                    ArrayList dbParams = new ArrayList();
                    ArrayList dbParams2 = new ArrayList();
                    ArrayList dbParams3 = new ArrayList();
                    int del = iProject;
                    decimal ndQuantity_ = 0;
                    int ndUOM = 0;

                    // MASTER is read for every row. For a master project, paragraphs are stored
                    // with PROJECT_ID 0 and HDR receives project 0; otherwise the given project is
                    // used.
                    comm.CommandText = "SELECT MASTER FROM PROJECT WHERE PROJECT_ID=" + Convert.ToString(iProject);
                    bool bIsMaster = Convert.ToBoolean(comm.ExecuteScalar());

                    if (bIsMaster)
                    {
                        del = 0;
                    }

                    for (int x = 0; x < iColumnCount; x++)//cycle throug them
                    {
                        // Upper-casing makes the column match case-insensitive, e.g. "Qty" matches
                        // QTY.
                        string cName = dbExcelReader.GetName(x).ToUpper(); //Get the name of the column  

                        //LOAD THE XLS DATA INTO MANEGENABLE VARS
                        if (cName == "GROUP")
                        {
                            // At level 1 on a non-master project the type is fixed to 1 without a
                            // lookup. Otherwise the GROUP cell and the cell in the next column are
                            // looked up as group and type names.
                            if (iRequestLevel == 1)
                            {
                                if (!bIsMaster)
                                    iGroupID = 1;
                                else
                                    iGroupID = GetParagraphTypeID(comm, trans, dbExcelReader.GetValue(x).ToString(), dbExcelReader.GetValue(x + 1).ToString());
                            }
                            else
                                iGroupID = GetParagraphTypeID(comm, trans, dbExcelReader.GetValue(x).ToString(), dbExcelReader.GetValue(x + 1).ToString());
                            // bTopLevel2 is set once any row reaches its GROUP cell and is never
                            // reset. Where a lookup runs, GROUP as the last column makes
                            // GetValue(x + 1) throw, and the outer catch rolls back.
                            bTopLevel2 = true;
                        }
                        if (cName == "TEXT")
                        {
                            // An empty TEXT or NAME cell marks the row incorrect and stops reading
                            // its columns. The row is then skipped with no error logged and
                            // nothing rolled back.
                            if (dbExcelReader.GetValue(x).ToString() == "")
                            {
                                isParagraphCorrect = false;
                                break;
                            }
                            else
                            {
                                strParagraphText = dbExcelReader.GetValue(x).ToString();
                            }
                        }
                        if (cName == "NAME")
                        {
                            if (dbExcelReader.GetValue(x).ToString() == "")
                            {
                                isParagraphCorrect = false;
                                break;
                            }
                            else
                            {
                                strName = dbExcelReader.GetValue(x).ToString();
                            }
                        }
                        // QTY and UOM are read only at level 1, where they feed the heading that
                        // HDR creates.
                        if (iRequestLevel == 1) //only for HD!!!
                        {
                            if (cName == "QTY")
                            {
                                // A blank cell becomes 0, text that is not a decimal skips the
                                // row, and a negative value is raised to 0, e.g. "-3" gives 0.
                                if (dbExcelReader.GetValue(x).ToString() == "")
                                {
                                    ndQuantity_ = 0;
                                }
                                else
                                {
                                    try
                                    {
                                        ndQuantity_ = Convert.ToDecimal(dbExcelReader.GetValue(x).ToString());
                                    }
                                    catch
                                    {
                                        isParagraphCorrect = false;
                                        break;
                                    }
                                }

                                if (ndQuantity_ < 0)
                                {
                                    ndQuantity_ = 0;
                                }
                            }
                            if (cName == "UOM")
                            {
                                // Gives 0 when the unit name is not found, in which case HDR
                                // leaves the heading's UomID unchanged.
                                ndUOM = GetUOMID(comm, trans, dbExcelReader.GetValue(x).ToString());
                            }
                        }
                        if (cName == "SPECIALIST")
                        {
                            if (dbExcelReader.GetValue(x).ToString() == "")
                            {
                                iSpecialist = 1;
                            }
                            else
                            {
                                // A blank cell or an unmatched name gives user 1.
                                iSpecialist = GetSpecialistID(comm, trans, dbExcelReader.GetValue(x).ToString());
                            }
                        }
                        if (cName == "EDITABLE")
                        {
                            string strEditable = dbExcelReader.GetValue(x).ToString().ToUpper();
                            // Only a blank cell or NO gives 0; any other text, e.g. "N" or
                            // "FALSE", makes the paragraph editable.
                            if ((strEditable == "") || (strEditable == "NO"))
                            {
                                iEditable = 0;
                            }
                            else
                            {
                                iEditable = 1;
                            }
                        }
                        if (cName == "REVISION")
                        {
                            string strRevision = dbExcelReader.GetValue(x).ToString().ToUpper();
                            string strRevisionC = "";
                            // The text is mapped first to a label, then to a frequency ID: Never,
                            // blank or unrecognised 1, Monthly 2, Quarterly 3, Every 4 months 4,
                            // Semi-Annually 5, Annually 6. For example, "semi-annually" becomes
                            // "SEMI-ANNUALLY", then "Semi-Annually", then 5.
                            switch (strRevision)
                            {
                                case "MONTHLY":
                                    strRevisionC = "Monthly";
                                    break;
                                case "NEVER":
                                    strRevisionC = "Never";
                                    break;
                                case "QUARTERLY":
                                    strRevisionC = "Quarterly";
                                    break;
                                case "ANNUALLY":
                                    strRevisionC = "Annually";
                                    break;
                                case "SEMI-ANNUALLY":
                                    strRevisionC = "Semi-Annually";
                                    break;
                                case "EVERY 4 MONTHS":
                                    strRevisionC = "Every 4 months";
                                    break;
                            }
                            if ((strRevisionC == "") || (strRevisionC == "Never"))
                            {
                                iRevision = 1;
                            }
                            else
                            {
                                switch (strRevisionC)
                                {
                                    case "Monthly":
                                        iRevision = 2;
                                        break;
                                    case "Quarterly":
                                        iRevision = 3;
                                        break;
                                    case "Every 4 months":
                                        iRevision = 4;
                                        break;
                                    case "Semi-Annually":
                                        iRevision = 5;
                                        break;
                                    case "Annually":
                                        iRevision = 6;
                                        break;
                                    default:
                                        iRevision = 1;
                                        break;
                                }
                            }
                        }
                        if (cName == "STATUS")
                        {
                            string strStatus = dbExcelReader.GetValue(x).ToString().ToUpper();
                            // Blank, UNDERCONSTRUCTION or unrecognised text gives 1, AVAILABLE
                            // gives 2 and ARCHIVED gives 3.
                            if ((strStatus == "") || (strStatus == "UNDERCONSTRUCTION"))
                            {
                                iStatus = 1;
                            }
                            else
                            {
                                switch (strStatus)
                                {
                                    case "AVAILABLE":
                                        iStatus = 2;
                                        break;
                                    case "ARCHIVED":
                                        iStatus = 3;
                                        break;
                                    default:
                                        iStatus = 1;
                                        break;
                                }
                            }
                        }
                    }//end of columns for loop

                    // A row that breaks out of the column loop before reaching GROUP while
                    // bTopLevel2 is still false also lands here. That ends the whole import with a
                    // rollback.
                    if (!bTopLevel2)
                    {
                        //no group column - fail the import
                        errorList.Add(new ParagraphImporterExcept("The sheet has no GROUP column.", 0));
                        bError = true;
                        break;
                    }

                    if (isParagraphCorrect)
                    {
                        dbParams.Add(this.CreateParam(comm, "@NAME", strName));
                        dbParams.Add(this.CreateParam(comm, "@VERSION_ID", 1));
                        dbParams.Add(this.CreateParam(comm, "@PARAGRAPH_TYPE_ID", iGroupID));
                        // TRACK_ID starts at 0, and InsertRecord then sets TRACKID to the new
                        // PARAGRAPH_ID.
                        dbParams.Add(this.CreateParam(comm, "@TRACK_ID", 0));
                        dbParams.Add(this.CreateParam(comm, "@EDITABLE", iEditable));
                        dbParams.Add(this.CreateParam(comm, "@FREQUENCY_ID", iRevision));
                        dbParams.Add(this.CreateParam(comm, "@PARAGRAPH_STATUS_ID", iStatus));
                        dbParams.Add(this.CreateParam(comm, "@SPECIALIST_USER_ID", iSpecialist));
                        dbParams.Add(this.CreateParam(comm, "@UPDATE_USER_ID", isUser));
                        dbParams.Add(this.CreateParam(comm, "@PROJECT_ID", del));
                        dbParams.Add(this.CreateParam(comm, "@UPDATE_TIME", Globals.TimeZoneOffSet));
                        dbParams.Add(this.CreateParam(comm, "@ISPRICING", 0));
                        dbParams.Add(this.CreateParam(comm, "@CURRENCY_ID", 1));

                        // iCurrLID keys the detail row and the heading link; 0 means the insert
                        // failed and was already logged.
                        iCurrLID = InsertRecord(InsertSQL, "PARAGRAPH", comm, trans, (IDbDataParameter[])dbParams.ToArray(typeof(IDbDataParameter)), cnt);

                        //fail if insert contains no data
                        if (iCurrLID == 0)
                        {
                            bError = true;
                            break;
                        }

                        dbParams2.Add(this.CreateParam(comm, "@VERSION_ID", 1));
                        dbParams2.Add(this.CreateParam(comm, "@PARAGRAPH_ID", iCurrLID));
                        dbParams2.Add(this.CreateParam(comm, "@LANGUAGE_ID", iLanguageID));
                        dbParams2.Add(this.CreateParam(comm, "@NAME", strName));
                        dbParams2.Add(this.CreateParam(comm, "@PARAGRAPH_STATUS_ID", iStatus));
                        dbParams2.Add(this.CreateParam(comm, "@SPECIALIST_USER_ID", iSpecialist));
                        dbParams2.Add(this.CreateParam(comm, "@UPDATE_TIME", Globals.TimeZoneOffSet));
                        dbParams2.Add(this.CreateParam(comm, "@UPDATE_USER_ID", isUser));
                        // The TEXT cell goes in unchanged as the detail's HTML, and the language
                        // is fixed at 1.
                        dbParams2.Add(this.CreateParam(comm, "@DETAIL_HTML", strParagraphText));

                        if (InsertRecord(InsertDetailSQL, "PARAGRAPH_DETAIL", comm, trans, (IDbDataParameter[])dbParams2.ToArray(typeof(IDbDataParameter)), cnt) == 0)
                        {
                            bError = true;
                            break;
                        }

                        if (iRequestLevel == 1)
                        {
                            //create a new header in here - no need to load or call a function
                            HDR(ndQuantity_, ndUOM, iHeader, del, isUser, iCurrLID, strName);

                            dbParams3.Add(this.CreateParam(comm, "@PARAGRAPH_ID", iCurrLID));
                            dbParams3.Add(this.CreateParam(comm, "@HEADING_ID", this.iTrackLastHeader));
                            dbParams3.Add(this.CreateParam(comm, "@USER_ID", isUser));
                            dbParams3.Add(this.CreateParam(comm, "@DESCRIPTION", ""));

                            if (InsertRecord(InsertLinkSQL, "PARAGRAPH_HEADING_LINK", comm, trans, (IDbDataParameter[])dbParams3.ToArray(typeof(IDbDataParameter)), cnt) == 0)
                            {
                                bError = true;
                                break;
                            }
                        }
                        cnt++;
                    }
                }

                // Reached after the last row or after a break on a failed row.
                dbExcelReader.Close();
                dbExcelReader.Dispose();

                if (bError)
                {
                    trans.Rollback();
                }
                else
                {
                    trans.Commit();
                }

                // True is returned even after a rollback, so callers must check HasError to learn
                // that rows failed.
                return true;
            }
            catch (Exception e)
            {
                // Any unexpected exception, including one from a lookup, is logged with row 0,
                // rolls back everything and returns false.
                errorList.Add(new ParagraphImporterExcept(e.Message, 0, e));
                
                trans.Rollback(); //rollback the transactions

                return false;//something failed - fail the import
            }
        }


        #region Lookup_Functions
        /// <summary>
        /// Matches the name case-insensitively. A missing unit gives a null scalar, which
        /// Convert.ToInt32 turns into 0, and any query error also returns 0.
        /// </summary>
        private int GetUOMID(IDbCommand dbComm, IDbTransaction trans, string UOMName)
        {
            dbComm.Parameters.Clear();
            dbComm.Parameters.Add(this.CreateParam(dbComm, "@UOM_NAME", UOMName.ToUpper()));
            dbComm.CommandText = "SELECT UOM_ID FROM UOM WHERE UPPER(NAME)=@UOM_NAME";

            try
            {
                return Convert.ToInt32(dbComm.ExecuteScalar());
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Matches the cell against the upper-cased first and last names joined by one space,
        /// limited to users whose unit has UNIT_TYPE_ID 1. The count query only decides whether the
        /// TOP 1 query runs; with several matches, TOP 1 without ORDER BY may return any of them.
        /// </summary>
        private int GetSpecialistID(IDbCommand dbComm, IDbTransaction trans, string UserFullName)
        {
            if (UserFullName == "")
            {
                return 1;
            }
            dbComm.Parameters.Clear();
            dbComm.Parameters.Add(this.CreateParam(dbComm, "@FULL_NAME", UserFullName.ToUpper()));
            dbComm.CommandText = @"SELECT COUNT(USER_ID) FROM [USER] INNER JOIN UNIT ON UNIT.UNIT_ID=[USER].UNIT_ID
                WHERE UPPER(FIRSTNAME)+' '+UPPER(LASTNAME)=@FULL_NAME AND UNIT.UNIT_TYPE_ID=1";

            int iRows = Convert.ToInt32(dbComm.ExecuteScalar());
            if (iRows == 0)
            {
                return 1;
            }
            else
            {
                dbComm.CommandText = @"SELECT TOP 1 USER_ID FROM [USER] INNER JOIN UNIT ON UNIT.UNIT_ID=[USER].UNIT_ID
                    WHERE UPPER(FIRSTNAME)+' '+UPPER(LASTNAME)=@FULL_NAME AND UNIT.UNIT_TYPE_ID = 1";

                return Convert.ToInt32(dbComm.ExecuteScalar());
            }
        }

        /// <summary>
        /// Looks up the type by name within the named group, among groups with PROJECT_ID 0,
        /// matching case-insensitively. A blank group or type gives 1.
        /// </summary>
        private int GetParagraphTypeID(IDbCommand dbComm, IDbTransaction trans, string Group, string Type)
        {
            if (Group == "" || Type == "")
            {
                return 1;
            }
            dbComm.Parameters.Clear();
            dbComm.Parameters.Add(this.CreateParam(dbComm, "@TYPE_UPPER", Type.ToUpper()));
            dbComm.Parameters.Add(this.CreateParam(dbComm, "@GROUP_UPPER", Group.ToUpper()));
            dbComm.Parameters.Add(this.CreateParam(dbComm, "@TYPE_NAME", Type));
            dbComm.Parameters.Add(this.CreateParam(dbComm, "@GROUP_NAME", Group));
            dbComm.CommandText = @"SELECT COUNT(*) FROM PARAGRAPH_TYPE INNER JOIN
                PARAGRAPH_GROUP ON PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID=PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID
                WHERE UPPER(PARAGRAPH_TYPE.NAME)=@TYPE_UPPER AND UPPER(PARAGRAPH_GROUP.NAME)=@GROUP_UPPER AND PARAGRAPH_GROUP.PROJECT_ID=0";

            int iRows = Convert.ToInt32(dbComm.ExecuteScalar());
            if (iRows > 0)
            {
                dbComm.CommandText = @"SELECT TOP 1 PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID FROM PARAGRAPH_TYPE INNER JOIN
                    PARAGRAPH_GROUP ON PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID=PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID
                    WHERE UPPER(PARAGRAPH_TYPE.NAME)=@TYPE_UPPER AND UPPER(PARAGRAPH_GROUP.NAME)=@GROUP_UPPER AND PARAGRAPH_GROUP.PROJECT_ID=0";

                return Convert.ToInt32(dbComm.ExecuteScalar());
            }
            else
            {
                // When the type is missing, the group is created if needed and the type is
                // inserted under it with DELIVER 0 and the cell text as its name; its new identity
                // is returned. These writes run on dbComm inside the import transaction, so a
                // rollback removes them too.
                dbComm.CommandText = @"SELECT COUNT(PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID) FROM PARAGRAPH_GROUP
                    WHERE UPPER(PARAGRAPH_GROUP.NAME)=@GROUP_UPPER AND PARAGRAPH_GROUP.PROJECT_ID=0";

                iRows = Convert.ToInt32(dbComm.ExecuteScalar());
                if (iRows == 0)
                {
                    dbComm.CommandText = "INSERT INTO PARAGRAPH_GROUP (NAME,PROJECT_ID) VALUES(@GROUP_NAME, 0)";
                    dbComm.ExecuteNonQuery();
                }

                dbComm.CommandText = @"SELECT TOP 1 PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID FROM PARAGRAPH_GROUP
                    WHERE UPPER(PARAGRAPH_GROUP.NAME)=@GROUP_UPPER AND PARAGRAPH_GROUP.PROJECT_ID=0";

                int iPG = Convert.ToInt32(dbComm.ExecuteScalar());

                dbComm.CommandText = string.Format("INSERT INTO PARAGRAPH_TYPE(NAME,DELIVER,PARAGRAPH_GROUP_ID) VALUES (@TYPE_NAME,0,{0}); SELECT SCOPE_IDENTITY()", iPG);
                return Convert.ToInt32(dbComm.ExecuteScalar());
            }
        }
        #endregion
        /// <summary>
        /// Adds a child heading under iIsHeading, named after the paragraph. It copies the response
        /// and pricing defaults from the heading's document, takes the project's currency and sets
        /// the quantity. The later assignment leaves VendorPriceReq true whatever the document
        /// default.
        /// </summary>
        private void HDR(decimal ndQuantity, int iUOMID, int iIsHeading, int iIsProject, int isUser, int isParagraph, string strName)
        {
            Heading Parent = new Heading(iIsHeading, "");
            Project pr = new Project(iIsProject, isUser);

            Heading H = Parent.AddChild(isUser);

            H.Name = strName;
            Document doc = new Document(H.DocumentID, isUser);
            H.ComplianceSelectRequired = doc.ComplianceSelectRequiredDefault;
            H.ResponseRequired = doc.ResponseRequiredDefault;
            H.ResponseAllowed = doc.ResponseAllowedDefault;
            H.VendorPriceReq = doc.VendorPriceReqDefault;
            H.AllowVendorUnitEdit = doc.AllowVendorUnitEditDefault;
            H.CurrencyID = pr.CurrencyID;
            H.VendorPriceReq = true;
            H.Unit = ndQuantity;
            if (iUOMID > 0)
            {
                H.UomID = iUOMID;
            }
            iTrackLastHeader = H.TrackID;
        }
    }

    /// <summary>
    /// Carries a row number with the message; 0 marks errors not tied to one row, such as a missing
    /// GROUP column or an unexpected exception.
    /// </summary>
    public class ParagraphImporterExcept : Exception
    {
        private int rowNo;

        public ParagraphImporterExcept(string msg)
            : this(msg, 0, null)
        {
        }

        public ParagraphImporterExcept(string msg, int rowNo)
            : this(msg, rowNo, null)
        {
        }

        public ParagraphImporterExcept(string msg, int rowNo, Exception inner)
            : base(msg, inner)
        {
            this.rowNo = rowNo;
        }

        public int RowNumber
        {
            get
            {
                return this.rowNo;
            }
        }
    }
}
