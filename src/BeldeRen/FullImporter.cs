/*
 * Imports a heading tree with optional text from an Excel sheet into the HEADING, PARAGRAPH,
 * PARAGRAPH_DETAIL and PARAGRAPH_HEADING_LINK tables. The caller sets ImportFileName and
 * DataConnection, then calls DoImportFull, which sends XLS and XLSX files to
 * DoImportViaDataSource. That method opens the sheet through OLE DB, falling back to ODBC, and
 * reads it row by row inside one serializable transaction on DataConnection. It creates a heading
 * for each new level value, optionally with a paragraph, detail and link. Insert failures are
 * gathered in errorList, exposed through HasError and Errors, and any failure rolls back the whole
 * import.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using System.IO;
using System.Collections;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// loads/imports the full document from a spreadsheet, creating headings/paragraphs
    /// as required
    /// </summary>
    public class FullImporter
    {
        /// <summary>
		/// The name of the file to import
		/// </summary>
		private string fileToImport;

        /// <summary>
        /// The database connection to use
        /// </summary>
        private IDbConnection dbConnection;

        /// <summary>
        /// Stores the errors that arise
        /// </summary>
        private ArrayList errorList = new ArrayList();

        /// <summary>
        /// iTrackLastHeader is written only by DoHeader, with the track id of the heading it adds;
        /// iUserContext holds the user passed to DoImportFull.
        /// </summary>
        private int iTrackLastHeader;
        private int iUserContext;

        /// <summary>
        /// The ODBC pair and the OLE DB pair keep the spreadsheet reader connections open after the
        /// Try...Reader methods return, so DeleteFileFromDisk can close them before removing the
        /// file.
        /// </summary>
        private OdbcConnection dbConn;
        private OdbcCommand dbComm;

        private OleDbConnection dbConn1;
        private OleDbCommand dbComm1;

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public FullImporter()
        {
        }
        #endregion Constructor

        #region Properties

        /// <summary>
        /// THe name of the file to import
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown if file name is null</exception>
        /// <exception cref="ArgumentException">Thrown if file name is an empty string</exception>
        public string ImportFileName
        {
            get { return fileToImport; }
            set 
            { 
                if(value == null)
                {
                    throw new ArgumentNullException();
                }
                // The name is stored trimmed, so a name made only of spaces is rejected as empty.
                string toImport = value.Trim();
                if(toImport == string.Empty)
                {
                    throw new ArgumentException("Import of file does not allow empty strings");
                }
                fileToImport = toImport; 
            }
        }

        /// <summary>
        /// The data connection to use
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown if null</exception>
        public IDbConnection DataConnection
        {
            get { return dbConnection; }
            set 
            { 
                if(value == null)
                {
                    throw new ArgumentNullException();
                }
                dbConnection = value; 
            }
        }
        #endregion Properties

        /// <summary>
        /// Returns a status message rather than throwing for import problems. onLevel becomes the
        /// request level; the QTY, UOM, COMPLIANCE and TEXT RESPONSE columns are read only when it
        /// is 1. onDocument is the heading under which level-one headings are created.
        /// </summary>
        public string DoImportFull( int onLevel, int onProject, int onDocument, int isUser )
        {
            // Store the user
            iUserContext = isUser;

            // Check properties
            if(DataConnection == null)
            {
                // Both properties are checked before the error list is cleared, so a failed check
                // leaves errors from an earlier run in place.
                throw new ArgumentException("Data connection not initialized", "DataConnection");
            }
            if(ImportFileName == null)
            {
                throw new ArgumentException("Import file not initialized", "ImportFileName");
            }

            // Initialize error stuff
            errorList.Clear();

            // The extension is upper-cased and stripped of its dot, so "Book.xlsx" gives "XLSX". A
            // name with no extension gives an empty string and falls to the default case.
            string ext = Path.GetExtension(ImportFileName).ToUpper().Trim(new char[] { '.' });
            switch (ext)
            {
                case "XLS":
                case "XLSX":
                    return DoImportViaDataSource(onLevel, onProject, onDocument, isUser);
                // CSV and TXT files, like any unlisted extension, are not read; only the message
                // is returned and no error is recorded.
                case "CSV":
                case "TXT":
                    return "Not imported";
                default:
                    return "Not imported";
            }
        }

        /// <summary>
        /// How many errors occurred
        /// </summary>
        public bool HasError
        {
            // True once an insert or the import itself has recorded an error. A sheet that cannot
            // be opened is reported only through the returned message, not here.
            get { return errorList.Count > 0; }
        }

        /// <summary>
        /// Array of errors that occurred
        /// </summary>
        public ParagraphImporterExcept [] Errors
        {
            get 
            {
                // Copies the list into a new typed array, so changing the returned array does not
                // change the stored errors.
                return (ParagraphImporterExcept []) errorList.ToArray(typeof(ParagraphImporterExcept));
            }
        }

        #region helpers
        /// <summary>
        /// The SQL query used for import
        /// </summary>
        protected string ImportSQL
        {
            get
            {
                // Reads every column of the worksheet named Sheet1; a workbook without a sheet of
                // that name cannot be opened by either reader.
                return "SELECT * FROM [Sheet1$]";
            }
        }

        /// <summary>
        /// The SQL command used for the inserts
        /// </summary>
        protected string InsertSQL
        {
            get
            {
                // Thirteen columns, each filled from a named parameter. TRACKID is inserted as 0
                // and then set to the new row's own id by InsertRecord.
                return @"INSERT INTO PARAGRAPH ([VERSION_ID],[NAME], [PARAGRAPH_TYPE_ID], [TRACKID], [EDITABLE], [FREQUENCY_ID],
                    [PROJECT_ID], [SPECIALIST_USER_ID], [PARAGRAPH_STATUS_ID], [UPDATE_TIME], [UPDATE_USER_ID], [ISPRICING], [CURRENCY_ID])
                    VALUES (@VERSION_ID, @NAME, @PARAGRAPH_TYPE_ID, @TRACKID, @EDITABLE, @FREQUENCY_ID,
                    @PROJECT_ID, @SPECIALIST_USER_ID, @PARAGRAPH_STATUS_ID, @UPDATE_TIME, @UPDATE_USER_ID, @ISPRICING, @CURRENCY_ID)";
            }
        }

        protected string InsertHeaderSQL
        {
            get
            {
                // Each of the eighteen columns needs a matching named parameter, and
                // DoImportViaDataSource supplies all eighteen for every heading.
                return @"INSERT INTO HEADING ([NAME], [TRACKID], [PARENT_ID], [RESPONSE_REQUIRED], [UOM_ID], [VENDOR_PRICE_REQ],
                    [ISPRICING], [UNIT_PRICE], [CURRENCY_ID], [SORT_ORDER], [HEADING_TYPE_ID], [HEADING_SELECTION_ID],
                    [PROJECT_ID], [COMPLIANCE_SELECT_REQUIRED], [RESPONSE_ALLOWED], [UPDATE_TIME], [UPDATE_USER_ID], [UNIT])
                    VALUES (@NAME, @TRACKID, @PARENT_ID, @RESPONSE_REQUIRED, @UOM_ID, @VENDOR_PRICE_REQ,
                    @ISPRICING, @UNIT_PRICE, @CURRENCY_ID, @SORT_ORDER, @HEADING_TYPE_ID, @HEADING_SELECTION_ID,
                    @PROJECT_ID, @COMPLIANCE_SELECT_REQUIRED, @RESPONSE_ALLOWED, @UPDATE_TIME, @UPDATE_USER_ID, @UNIT)";
            }
        }

        protected string InsertLinkSQL
        {
            get
            {
                // The update time is spliced in as SQL text from Globals.SqlTimeZoneOffset.
                // ORDER_OF, PARAGRAPH_SELECTED and SORT_ORDER are fixed at 1 and TIME_TO and
                // COST_TO at 0; only the paragraph, heading, user and description are parameters.
                return "INSERT INTO PARAGRAPH_HEADING_LINK ([PARAGRAPH_ID],[HEADING_ID],[USER_ID],[UPDATE_TIME],[ORDER_OF],[PARAGRAPH_SELECTED],[TIME_TO],[COST_TO],[SORT_ORDER],[DESCRIPTION]) VALUES (@PARAGRAPH_ID,@HEADING_ID,@USER_ID," + Globals.SqlTimeZoneOffset + ",1,1,0,0,1,@DESCRIPTION)";
            }
        }

        protected string InsertDetailSQL
        {
            get
            {
                // DETAIL_HTML receives the row's text as read from the sheet, with any units
                // already appended.
                return @"INSERT INTO PARAGRAPH_DETAIL([VERSION_ID], [PARAGRAPH_ID], [LANGUAGE_ID], [NAME], [PARAGRAPH_STATUS_ID], [SPECIALIST_USER_ID],
                    [UPDATE_TIME], [UPDATE_USER_ID], [DETAIL_HTML])
                    VALUES (@VERSION_ID, @PARAGRAPH_ID, @LANGUAGE_ID, @NAME, @PARAGRAPH_STATUS_ID, @SPECIALIST_USER_ID,
                    @UPDATE_TIME, @UPDATE_USER_ID, @DETAIL_HTML)";
            }
        }

        /// <summary>
        /// Inserts a record into the database
        /// </summary>
        /// <param name="SQLCommand">The insert SQL</param>
        /// <param name="cDB">The name of the table being inserted (as per the ids)</param>
        /// <param name="comm">The prepared command</param>
        /// <param name="trans">The current transaction</param>
        /// <param name="dbParams">Array of parameters</param>
        /// <param name="rowNo">The row number (for error reporting)</param>
        /// <returns>The id of the inserted record or 0 if error</returns>
        protected int InsertRecord(string SQLCommand, string cDB, IDbCommand comm, IDbTransaction trans, IDbDataParameter [] dbParams, int rowNo)
        {
            // One command is reused for every insert. Its parameter set is replaced on each call,
            // so parameters from an earlier insert are not carried into the next.
            int nInsertID;
            try
            {
                comm.CommandText = SQLCommand;

                comm.Parameters.Clear();
                foreach (IDbDataParameter param in dbParams)
                {
                    comm.Parameters.Add(param);
                }

                comm.ExecuteNonQuery();

                // The new id is the identity of the row just inserted, read on the same
                // connection.
                comm.CommandText = "SELECT @@IDENTITY";
                // The identity is read with a second statement on the same command right after the
                // insert, before anything else runs on the connection.
                nInsertID = Convert.ToInt32(comm.ExecuteScalar());
                // For every table except the link table, the row's TRACKID is then set to its own
                // id. For example, a heading inserted with id 57 gets TRACKID 57, replacing the 0
                // written by the insert. The table name also gives the key column, so "HEADING"
                // updates HEADING_ID.
                if (cDB != "PARAGRAPH_HEADING_LINK")
                {
                    comm.CommandText = string.Format("UPDATE " + cDB + " SET TRACKID={0} WHERE " + cDB + "_ID={0}", nInsertID);
                    comm.ExecuteNonQuery();
                }
                return nInsertID;
            }
            catch (Exception ex)
            {
                // A failure in any of the statements is recorded with the spreadsheet row number
                // and returned as 0, which callers take as the signal to stop and roll back. The
                // exception is not rethrown.
                errorList.Add(new ParagraphImporterExcept(ex.Message, rowNo, ex));
                return 0;
            }
        }

        /// <summary>
        /// Creates a typed parameter
        /// </summary>
        /// <param name="dbComm">THe command parameter is for</param>
        /// <param name="name">THe name of the parameter</param>
        /// <param name="val">The actual value</param>
        /// <returns>The created parameter</returns>
        protected IDbDataParameter CreateParam(IDbCommand dbComm, string name, object val)
        {
            // The parameter comes from the command's own provider, so it can be added to that
            // command; its database type is inferred from the value.
            IDbDataParameter ret = dbComm.CreateParameter();
            ret.ParameterName = name;
            ret.Value = val;
            return ret;
        }

        /// <summary>
        /// Deletes the file from disk
        /// </summary>
        /// <exception cref="IOException">Thrown if an error occurred</exception>
        public void DeleteFileFromDisk()
        {
            // Closes and clears whichever reader connection pair is set before the file is
            // deleted. A pair is handled only when both its command and its connection are
            // non-null.
            if (dbComm != null && dbConn != null)
            {
                dbComm.Connection.Close();
                dbConn.Close();
                dbComm = null;
                dbConn = null;
            }

            if (dbComm1 != null && dbConn1 != null)
            {
                dbComm1.Connection.Close();
                dbConn1.Close();
                dbComm1 = null;
                dbConn1 = null;
            }

            // File.Delete does nothing if the file is already gone. It throws on a null path, so
            // ImportFileName must have been set.
            File.Delete(fileToImport);
        }

        /// <summary>
        /// Opens the file through the ODBC Excel driver and runs ImportSQL. Any failure gives null
        /// instead of an exception, and the connection and command stay in the fields for later
        /// closing.
        /// </summary>
        protected IDataReader TryGetODBCReader()
        {
            try
            {
                dbConn = new OdbcConnection(@"Driver={Microsoft Excel Driver (*.xls)};DBQ=" + fileToImport);
                dbConn.Open();

                dbComm = new OdbcCommand(this.ImportSQL, dbConn);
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
                // HDR=Yes makes the first sheet row the source of column names. IMEX=1 with
                // ImportMixedTypes=Text reads columns of mixed content as text.
                string sConnectionExtra = "\"Excel 8.0;IMEX=1;HDR=Yes;TypeGuessRows=0;ImportMixedTypes=Text;\"";
                dbConn1 = new OleDbConnection( "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fileToImport + ";Extended Properties=" + sConnectionExtra );
                dbConn1.Open();

                dbComm1 = new OleDbCommand(this.ImportSQL, dbConn1);
                return dbComm1.ExecuteReader();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Looks up a heading id. With bIsTop it finds the project's root heading, the one with
        /// PARENT_ID 0; otherwise it finds the heading with the given name under the given parent,
        /// sending a null name as DBNull. ExecuteScalar returns the first match only. No match
        /// gives null, which Convert.ToInt32 turns into 0, and a query error also gives 0.
        /// </summary>
        private int GetNodeID(IDbCommand dbComm, IDbTransaction trans, bool bIsTop, string cNameOf, int iProject, int iParentOf)
        {
            int retVal;

            if (bIsTop)
            {
                dbComm.CommandText = "SELECT HEADING_ID FROM HEADING WHERE (PROJECT_ID=" + Convert.ToString(iProject) + ") AND (PARENT_ID=0)";
            }
            else
            {
                dbComm.CommandText = "SELECT HEADING_ID FROM HEADING WHERE (NAME=@NODE_NAME) AND (PROJECT_ID=" + Convert.ToString(iProject) + ") AND (PARENT_ID=" + Convert.ToString(iParentOf) + ")";
                dbComm.Parameters.Clear();
                dbComm.Parameters.Add(this.CreateParam(dbComm, "@NODE_NAME", (object)cNameOf ?? DBNull.Value));
            }
            try
            {
                retVal = Convert.ToInt32(dbComm.ExecuteScalar());
            }
            catch
            {
                retVal = 0;
            }
            return retVal;
        }

        /// <summary>
        /// Builds the heading tree up to four levels deep, row by row. lastLevel remembers the
        /// names on the current path and iLevelID the heading ids created for them, so a row
        /// creates headings only from the first level whose value differs. All inserts share one
        /// serializable transaction on DataConnection, which must already be open, and are
        /// committed only if no step failed.
        /// </summary>
        protected string DoImportViaDataSource(int iRequestLevel, int iProject, int iTopParent, int isUser)
        {
            string xlsUID = string.Empty;
            string xlsText = "", xlsError = "", xlsQuantity = "", xlsUOM = "", xlsCompliance = "", xlsResponse = "", xlsUnits = "";
            string [] xlsLevel;

            // sort, docVersion and language keep their values across rows: sort numbers every
            // heading of the import in creation order, and docVersion and language stay 1.
            decimal quantity = 0;
            int UOMID = 0, docVersion = 1, sort = 1, language = 1;
            int currentParagraph = 0, currentHeader = 0;
            bool importHeader = true, createText = false;
            int LEVELS = 4;

            int i;
            string[] lastLevel = new string[LEVELS];
            xlsLevel = new string[LEVELS];
            int[] iLevelID;

            iLevelID = new int[LEVELS];
            for (i = 0; i == LEVELS - 1; i++)
            {
                lastLevel[i] = "";
                xlsLevel[i] = "";
                iLevelID[i] = 0;
            }

            bool hasLevel1 = false, hasText = false;

            IDataReader myReader;
            // OLE DB is tried first and the ODBC driver only when that returns null. If both fail,
            // the method returns before any transaction starts and nothing is added to the error
            // list.
            myReader = TryGetOleDbReader();

            if (myReader == null)
                myReader = TryGetODBCReader();

            if (myReader == null)
                return "Can not access file";

            // Start the transaction
            IDbTransaction myTrans = DataConnection.BeginTransaction(IsolationLevel.Serializable);

            // An exception not caught inside InsertRecord lands in the outer catch, which records
            // it with row 0 and rolls back everything.
            try
            {
                bool error = false, passed = false;
                // row is passed to InsertRecord for error reports. It advances only after rows
                // that carry at least one heading name, so skipped rows are not counted.
                int row = 1;
                int n, fieldCount = myReader.FieldCount;
                string sCol = "";

                // One command, enlisted in the transaction, serves every query and insert of the
                // import, including the UOM lookups, so each use sets its own text and parameters.
                IDbCommand updateComm2 = this.DataConnection.CreateCommand();
                updateComm2.Transaction = myTrans;

                int iInsertProject = iProject;
                int iInsertParent = iTopParent;
                updateComm2.CommandText = "SELECT MASTER FROM PROJECT WHERE PROJECT_ID=" + Convert.ToString(iProject);
                // For a master project the rows are inserted with PROJECT_ID 0, otherwise with the
                // given project. If no project row matches, ExecuteScalar gives null, which
                // converts to false.
                if (Convert.ToBoolean(updateComm2.ExecuteScalar()))
                {
                    iInsertProject = 0;
                }
                ArrayList parameters = new ArrayList();
                while (myReader.Read())
                {
                    // Per-row values are reset here. importHeader starts true and is cleared when
                    // the QTY value cannot be parsed or no level has a value.
                    importHeader = true;
                    for (i = 0; i < LEVELS; i++)
                    {
                        xlsLevel[i] = "";
                    }
                    xlsUnits = "";
                    xlsText = "";
                    quantity = 0;
                    UOMID = 0;
                    xlsCompliance = "";
                    xlsResponse = "";

                    // The column check runs on the first row and, while passed stays false, again
                    // on each later row. A missing column sets error, but the rows are still
                    // processed before the final rollback.
                    if (!passed)
                    {
                        // get datatable columns
                        for (n = 0; n < fieldCount; n++)
                        {
                            sCol = myReader.GetName(n).ToUpper();
                            // Header names match in any letter case and with or without the space,
                            // so "Level 1", "LEVEL1" and "level1" all count.
                            if (sCol == "LEVEL1" || sCol == "LEVEL 1")
                            {
                                hasLevel1 = true;
                            }
                            if (sCol == "TEXT")
                            {
                                hasText = true;
                            }
                        }
                        // check format validity
                        passed = true;
                        if (!hasLevel1 || !hasText)
                        {
                            passed = false;
                        }

                        if (!passed)
                        {
                            xlsError = "File format incorrect, missing colums: ";
                            if (!hasLevel1)
                                xlsError += "Heading level";
                            if (!hasText)
                            {
                                if (hasLevel1)
                                {
                                    xlsError += "Text information";
                                }
                                else
                                {
                                    xlsError += ", text information";
                                }
                            }
                            error = true;
                        }

                    }

                    // Each cell is matched to its role by its column name; unrecognised columns
                    // are ignored. An empty level cell leaves that level blank for this row.
                    for (n = 0; n < fieldCount; n++)
                    {
                        sCol = myReader.GetName(n).ToUpper();
                        if (sCol == "LEVEL1" || sCol == "LEVEL 1")
                        {
                            if (myReader.GetValue(n).ToString() != "")
                            {
                                xlsLevel[0] = myReader.GetValue(n).ToString();
                            }
                        }
                        if (sCol == "LEVEL2" || sCol == "LEVEL 2")
                        {
                            if (myReader.GetValue(n).ToString() != "")
                            {
                                xlsLevel[1] = myReader.GetValue(n).ToString();
                            }
                        }
                        if (sCol == "LEVEL3" || sCol == "LEVEL 3")
                        {
                            if (myReader.GetValue(n).ToString() != "")
                            {
                                xlsLevel[2] = myReader.GetValue(n).ToString();
                            }
                        }
                        if (sCol == "LEVEL4" || sCol == "LEVEL 4")
                        {
                            if (myReader.GetValue(n).ToString() != "")
                            {
                                xlsLevel[3] = myReader.GetValue(n).ToString();
                            }
                        }
                        if (sCol == "TEXT")
                        {
                            // A TEXT value that cannot be read is taken as empty text instead of
                            // failing the row.
                            try
                            {
                                xlsText = myReader.GetValue(n).ToString();
                            }
                            catch
                            {
                                xlsText = "";
                            }
                        }
                        // At request levels other than 1 these four columns are skipped, so
                        // quantity and UOMID stay 0 and the compliance and response strings stay
                        // empty.
                        if (iRequestLevel == 1)
                        {
                            if (sCol == "QTY")
                            {
                                xlsQuantity = "";
                                if (myReader.GetValue(n).ToString() == "")
                                {
                                    quantity = 0;
                                }
                                else
                                {
                                    try
                                    {
                                        xlsQuantity = myReader.GetValue(n).ToString();
                                        // A quantity that is not a decimal, such as "abc", stops
                                        // reading the row's remaining columns and marks the row to
                                        // be skipped. A negative value such as -3 keeps the row
                                        // but stores quantity 0 with the quantity text cleared.
                                        quantity = Convert.ToDecimal(myReader.GetValue(n).ToString());
                                    }
                                    catch
                                    {
                                        importHeader = false;
                                        break;
                                    }
                                }
                                if (quantity < 0)
                                {
                                    xlsQuantity = "";
                                    quantity = 0;
                                }
                            }
                            if (sCol == "UOM")
                            {
                                xlsUOM = "";
                                xlsUOM = myReader.GetValue(n).ToString();
                                // The UOM name is matched ignoring case; an unknown name gives
                                // UOMID 0, while xlsUOM still keeps the raw text.
                                UOMID = GetUOMID(updateComm2, myTrans, myReader.GetValue(n).ToString());
                            }
                            if (sCol == "COMPLIANCE")
                            {
                                // Any COMPLIANCE value other than "REQUIRED" in any letter case,
                                // including an empty cell, becomes "NOT REQUIRED". TEXT RESPONSE
                                // below follows the same rule.
                                xlsCompliance = myReader.GetValue(n).ToString().ToUpper();
                                if (xlsCompliance != "REQUIRED")
                                {
                                    xlsCompliance = "NOT REQUIRED";
                                }
                            }
                            if (sCol == "TEXT RESPONSE")
                            {
                                xlsResponse = myReader.GetValue(n).ToString().ToUpper();
                                if (xlsResponse != "REQUIRED")
                                {
                                    xlsResponse = "NOT REQUIRED";
                                }
                            }
                        }
                        // UNITS is read at every request level.
                        if (sCol == "UNITS")
                        {
                            xlsUnits = myReader.GetValue(n).ToString();
                        }

                    }
                    // check that some headings have been entered
                    if (xlsLevel[0] == "" && xlsLevel[1] == "" && xlsLevel[2] == "" && xlsLevel[3] == "")
                    {
                        // A row whose four level cells are all empty is skipped: it creates
                        // nothing and does not advance row.
                        importHeader = false;
                    }

                    if (importHeader)
                    {
                        // append units to text
                        if (xlsUnits != "")
                        {
                            // Units are appended after a space: text "Steel beam" with units "kg"
                            // gives "Steel beam kg". With no text, the units alone become the
                            // text.
                            if (xlsText != "")
                            {
                                xlsText = xlsText + " " + xlsUnits;
                            }
                            else
                            {
                                xlsText = xlsUnits;
                            }
                        }

                        createText = true;
                        // A paragraph is skipped only when the row has nothing beyond its heading
                        // names. The two "NOT REQUIRED" tests can only match at request level 1
                        // with both columns present. At other levels those strings stay empty and
                        // createText stays true even for a row with no text.
                        if (xlsText == "" && xlsQuantity == "" && UOMID == 0 && xlsCompliance == "NOT REQUIRED" && xlsResponse == "NOT REQUIRED")
                        {
                            createText = false;
                        }

                        // create the required nodes (down the left)
                        for (i = 0; i < LEVELS; i++)
                        {
                            // A level makes a new heading when its cell is non-empty and differs
                            // from the name last used there. Clearing the deeper names makes the
                            // next rows recreate deeper levels under it. For example, rows (A,B)
                            // then (A,C) reuse heading A and add C under it, and (D,B) then adds D
                            // and a new B under D.
                            if (xlsLevel[i] != "" && xlsLevel[i] != lastLevel[i])
                            {
                                lastLevel[i] = xlsLevel[i];
                                for (int j = i + 1; j < LEVELS; j++)
                                {
                                    lastLevel[j] = "";
                                }

                                // get the parent - the first running through is the top going down
                                int iGetParent = 0;
                                // Level-one headings hang under iTopParent; deeper ones hang under
                                // the id stored one level up. A row such as (A, empty, C) puts C
                                // under whatever iLevelID[1] still holds, which is 0 if no
                                // level-two heading was made yet.
                                if (i == 0)
                                {
                                    iGetParent = iTopParent;
                                }
                                else
                                {
                                    iGetParent = iLevelID[i - 1];
                                }

                                // create the text if required
                                xlsUID = lastLevel[i];

                                // When createText is set, every heading created for the row, not
                                // just the deepest, gets its own paragraph, detail and link
                                // carrying the same text.
                                if (createText)
                                {
                                    parameters.Clear();
                                    parameters.Add(this.CreateParam(updateComm2, "@NAME", xlsUID));
                                    parameters.Add(this.CreateParam(updateComm2, "@VERSION_ID", docVersion));
                                    parameters.Add(this.CreateParam(updateComm2, "@PARAGRAPH_TYPE_ID", 1));
                                    parameters.Add(this.CreateParam(updateComm2, "@TRACKID", 0));
                                    // A paragraph with empty text is marked editable (1); one with
                                    // supplied text is not (0).
                                    if (xlsText == "")
                                    {
                                        parameters.Add(this.CreateParam(updateComm2, "@EDITABLE", 1));
                                    }
                                    else
                                    {
                                        parameters.Add(this.CreateParam(updateComm2, "@EDITABLE", 0));
                                    }
                                    parameters.Add(this.CreateParam(updateComm2, "@FREQUENCY_ID", 1));
                                    parameters.Add(this.CreateParam(updateComm2, "@PARAGRAPH_STATUS_ID", 2));
                                    parameters.Add(this.CreateParam(updateComm2, "@SPECIALIST_USER_ID", 1));
                                    parameters.Add(this.CreateParam(updateComm2, "@UPDATE_USER_ID", isUser));
                                    parameters.Add(this.CreateParam(updateComm2, "@PROJECT_ID", iInsertProject));
                                    parameters.Add(this.CreateParam(updateComm2, "@UPDATE_TIME", Globals.TimeZoneOffSet));
                                    parameters.Add(this.CreateParam(updateComm2, "@ISPRICING", 0));
                                    parameters.Add(this.CreateParam(updateComm2, "@CURRENCY_ID", 1));

                                    currentParagraph = this.InsertRecord(this.InsertSQL, "PARAGRAPH", updateComm2, myTrans, (IDbDataParameter[])parameters.ToArray(typeof(IDbDataParameter)), row);
                                    // currentHeader briefly holds the paragraph id; the heading
                                    // insert below overwrites it.
                                    currentHeader = currentParagraph;

                                    // An id of 0 means InsertRecord already recorded the error.
                                    // The break leaves only the level loop, so later rows are
                                    // still read, and the rollback happens after the last row.
                                    if (currentParagraph == 0)
                                    {
                                        error = true;
                                        break;
                                    }
                                    else
                                    {
                                        // insert paragraph detail
                                        parameters.Clear();
                                        parameters.Add(this.CreateParam(updateComm2, "@VERSION_ID", docVersion));
                                        parameters.Add(this.CreateParam(updateComm2, "@PARAGRAPH_ID", currentParagraph));
                                        parameters.Add(this.CreateParam(updateComm2, "@LANGUAGE_ID", language));
                                        parameters.Add(this.CreateParam(updateComm2, "@NAME", xlsUID));
                                        parameters.Add(this.CreateParam(updateComm2, "@PARAGRAPH_STATUS_ID", 2));
                                        parameters.Add(this.CreateParam(updateComm2, "@SPECIALIST_USER_ID", 1));
                                        parameters.Add(this.CreateParam(updateComm2, "@UPDATE_TIME", Globals.TimeZoneOffSet));
                                        parameters.Add(this.CreateParam(updateComm2, "@UPDATE_USER_ID", isUser));
                                        parameters.Add(this.CreateParam(updateComm2, "@DETAIL_HTML", xlsText));

                                        if (this.InsertRecord(this.InsertDetailSQL, "PARAGRAPH_DETAIL", updateComm2, myTrans, (IDbDataParameter[])parameters.ToArray(typeof(IDbDataParameter)), row) == 0)
                                        {
                                            error = true;
                                            break;
                                        }
                                    }
                                }

                                // Headings are inserted only while error is unset, including the
                                // missing-column error set during the header check.
                                if (!error)
                                {
                                    // insert header

                                    parameters.Clear();
                                    parameters.Add(this.CreateParam(updateComm2, "@NAME", xlsUID));
                                    parameters.Add(this.CreateParam(updateComm2, "@TRACKID", 0));
                                    parameters.Add(this.CreateParam(updateComm2, "@PARENT_ID", iGetParent));
                                    parameters.Add(this.CreateParam(updateComm2, "@UOM_ID", UOMID));

                                    // Vendor pricing is required when the row gave a quantity or a
                                    // unit name. For example, QTY "5" with no UOM gives 1, and
                                    // both blank gives 0.
                                    if (xlsQuantity == "" && xlsUOM == "")
                                    {
                                        parameters.Add(this.CreateParam(updateComm2, "@VENDOR_PRICE_REQ", 0));
                                    }
                                    else
                                    {
                                        parameters.Add(this.CreateParam(updateComm2, "@VENDOR_PRICE_REQ", 1));
                                    }

                                    parameters.Add(this.CreateParam(updateComm2, "@ISPRICING", false));
                                    parameters.Add(this.CreateParam(updateComm2, "@UNIT_PRICE", 0));
                                    parameters.Add(this.CreateParam(updateComm2, "@CURRENCY_ID", 1));
                                    // sort is used and then incremented, so headings get 1, 2, 3
                                    // and onward in creation order across the whole import,
                                    // whatever their level.
                                    parameters.Add(this.CreateParam(updateComm2, "@SORT_ORDER", sort));
                                    parameters.Add(this.CreateParam(updateComm2, "@HEADING_TYPE_ID", (int)HeadingType.Other));
                                    parameters.Add(this.CreateParam(updateComm2, "@HEADING_SELECTION_ID", (int)HeadingSelection.DefaultSelected));
                                    sort++;
                                    parameters.Add(this.CreateParam(updateComm2, "@PROJECT_ID", iInsertProject));

                                    if (xlsCompliance == "REQUIRED")
                                    {
                                        parameters.Add(this.CreateParam(updateComm2, "@COMPLIANCE_SELECT_REQUIRED", 1));
                                    }
                                    else
                                    {
                                        parameters.Add(this.CreateParam(updateComm2, "@COMPLIANCE_SELECT_REQUIRED", 0));
                                    }

                                    if (xlsResponse == "REQUIRED")
                                    {
                                        parameters.Add(this.CreateParam(updateComm2, "@RESPONSE_REQUIRED", 1));
                                    }
                                    else
                                    {
                                        parameters.Add(this.CreateParam(updateComm2, "@RESPONSE_REQUIRED", 0));
                                    }

                                    parameters.Add(this.CreateParam(updateComm2, "@RESPONSE_ALLOWED", 0));
                                    parameters.Add(this.CreateParam(updateComm2, "@UPDATE_TIME", Globals.TimeZoneOffSet));
                                    parameters.Add(this.CreateParam(updateComm2, "@UPDATE_USER_ID", isUser));
                                    // UNIT takes the parsed quantity, which is 0 when the cell was
                                    // empty, negative or not read.
                                    parameters.Add(this.CreateParam(updateComm2, "@UNIT", quantity));

                                    currentHeader = this.InsertRecord(this.InsertHeaderSQL, "HEADING", updateComm2, myTrans, (IDbDataParameter[])parameters.ToArray(typeof(IDbDataParameter)), row);

                                    // The new id is stored for this level so deeper headings in
                                    // this and later rows use it as their parent.
                                    iLevelID[i] = currentHeader;
                                    if (currentHeader == 0)
                                    {
                                        error = true;
                                        break;
                                    }

                                    // insert paragraph/header link
                                    if (createText)
                                    {
                                        // The link pairs the paragraph created above for this
                                        // level with the heading just inserted.
                                        parameters.Clear();
                                        parameters.Add(this.CreateParam(updateComm2, "@PARAGRAPH_ID", currentParagraph));
                                        parameters.Add(this.CreateParam(updateComm2, "@HEADING_ID", currentHeader));
                                        parameters.Add(this.CreateParam(updateComm2, "@USER_ID", isUser));
                                        parameters.Add(this.CreateParam(updateComm2, "@DESCRIPTION", ""));

                                        if (this.InsertRecord(this.InsertLinkSQL, "PARAGRAPH_HEADING_LINK", updateComm2, myTrans, (IDbDataParameter[])parameters.ToArray(typeof(IDbDataParameter)), row) == 0)
                                        {
                                            error = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        row++;
                    }
                }
                // After the last row the reader is closed. The transaction commits only if no step
                // set error; otherwise every row inserted by the import is undone. Apart from
                // Errors, the returned string is the only report of the outcome.
                myReader.Close();
                myReader.Dispose();
                if (error)
                {
                    myTrans.Rollback();
                    return "Internal error";
                }
                else
                {
                    myTrans.Commit();
                    return "Import succesfull";
                }
            }
            catch (Exception ex)
            {
                // Covers failures outside InsertRecord, such as the MASTER query or reading a
                // cell; they carry row 0 because the current row is not passed.
                errorList.Add(new ParagraphImporterExcept(ex.Message, 0, ex));
                myTrans.Rollback();

                return "Internal error";
            }

        }

        private int GetUOMID(IDbCommand dbComm, IDbTransaction trans, string UOMName)
        {
            // Upper-cases both sides, so "kg" matches a stored "KG". A missing row gives null,
            // which converts to 0, and a query error also returns 0.
            dbComm.CommandText = "SELECT UOM_ID FROM UOM WHERE UPPER(NAME)=@UOM_NAME";
            dbComm.Parameters.Clear();
            dbComm.Parameters.Add(this.CreateParam(dbComm, "@UOM_NAME", UOMName.ToUpper()));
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
        /// Builds a heading through the object model instead of SQL. It adds a child under heading
        /// iIsHeading and names it, then copies the compliance, response and pricing defaults from
        /// its document. It then sets the project's currency, the quantity and, when positive, the
        /// unit of measure, and records the child's track id in iTrackLastHeader.
        /// </summary>
        private void DoHeader(decimal ndQuantity, int iUOMID, int iIsHeading, int iIsProject, int iIsUser, int iIsParagraph, string cName)
        {
            Heading pheading = new Heading(iIsHeading, "");
            Project pproject = new Project(iIsProject, iIsUser);

            Heading theadingone = pheading.AddChild(iIsUser);
            theadingone.Name = cName;
            Document pdoc = new Document(theadingone.DocumentID, iIsUser);

            theadingone.ComplianceSelectRequired = pdoc.ComplianceSelectRequiredDefault;
            theadingone.ResponseRequired = pdoc.ResponseRequiredDefault;
            theadingone.ResponseAllowed = pdoc.ResponseAllowedDefault;
            theadingone.VendorPriceReq = pdoc.VendorPriceReqDefault;
            theadingone.AllowVendorUnitEdit = pdoc.AllowVendorUnitEditDefault;

            theadingone.CurrencyID = pproject.CurrencyID;
            // Set after the document default was copied, so VendorPriceReq always ends up true
            // here.
            theadingone.VendorPriceReq = true;
            theadingone.Unit = ndQuantity;
            if (iUOMID > 0)
            {
                theadingone.UomID = iUOMID;
            }

            this.iTrackLastHeader = theadingone.TrackID;
        }
        #endregion helpers
    }
}
