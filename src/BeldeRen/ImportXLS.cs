/*
 * Imports the rows of the sheet named Sheet1 of an Excel workbook into the heading and paragraph
 * tables of a database, inside one serializable transaction that is rolled back when any insert
 * fails. DoImportXLS checks that a connection and a file name were set and sends .xls and .xlsx
 * files to DoImportXLSFile. DoImportXLSFile opens the sheet first through ExcelDataReader and then
 * through the ODBC Excel driver, checks the header columns on the first data row, and copies each
 * row's cells into per-row fields. In XLS mode the LEVEL1 to LEVEL4 columns become a heading tree
 * below a chosen heading, with a paragraph and a link for the lowest heading that has text; in
 * TEXT mode each row becomes a library paragraph of a looked-up or newly created group and type.
 * All SQL runs through one shared command, so each helper sets its own command text and parameters
 * before executing, and failures are collected for HasError and Errors.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Collections;
using System.IO;

namespace BeldeRen
{
    /// <summary>
    /// Holds the whole state of an import run in fields, so one instance serves one import at a
    /// time: DoImportXLSFile resets the level arrays, sort order and per-row values, while
    /// strProjectName, strDocumentName and iHeadingTypeID keep values from an earlier run on the
    /// same instance when the next run has no project or heading.
    /// </summary>
    public class ImportXLS
    {
        /// <summary>
        /// Set only through ImportFileName, which trims it and rejects null or blank values; both
        /// readers and DeleteFileFromDisk use this path.
        /// </summary>
        private string fileToImport;  //Location of the file to import
        /// <summary>
        /// Target database connection; the import never opens or closes it, it only creates the
        /// shared command and the transaction on it.
        /// </summary>
        private IDbConnection dbConnection;
        /// <summary>
        /// Kept in fields rather than locals so DeleteFileFromDisk can close them after the import;
        /// the ODBC reader returned to DoImportXLSFile needs this connection open while its rows
        /// are read.
        /// </summary>
        private OdbcConnection dbConnectionODBC;
        private OdbcCommand dbCommandODBC;
        private OleDbConnection dbConnectionOLE;
        private OleDbCommand dbCommandOLE;
        /// <summary>
        /// Raw cell text of the current row; each is reset at the start of every row, and the
        /// insert helpers read these fields directly instead of taking parameters.
        /// </summary>
        private string cQuantity = "";
        private string cUOM = "";
        private string cComplianceRequired = "";
        private string cTextResponseRequired = "";
        private string cUnits = "";
        private string cText = "";
        private string cName = "";
        private string cStatus = "";
        /// <summary>
        /// Numeric codes derived from the matching text fields: status 1, 2 or 3, revision 1 to 6,
        /// editable 0 or 1, and specialist a user ID.
        /// </summary>
        private int iStatus;
        private string cRevision = "";
        private int iRevision;
        private string cEditable = "";
        private int iEditable;
        private string cSpecialist = "";
        private int iSpecialist;
        private string cGroup = "";
        private string cType = "";
        /// <summary>
        /// Number of heading levels, matching the LEVEL1 to LEVEL4 columns; it sizes the level
        /// arrays below.
        /// </summary>
        private const int iLevels = 4;
        /// <summary>
        /// Used as group and type names for XLS-mode paragraphs through GetParagraphTypeID;
        /// replaced by the project name and the root heading name when a project or target heading
        /// is given.
        /// </summary>
        private string strProjectName = "General";
        private string strDocumentName ="General";
        /// <summary>
        /// Heading type written on every inserted heading; replaced by the type of the root heading
        /// above the import target when one is given.
        /// </summary>
        private int iHeadingTypeID = 1;
        /// <summary>
        /// Fixed language for detail rows and currency for headings and paragraphs; iCurrencyID is
        /// also reset to 1 on each row.
        /// </summary>
        private int iLanguageUsed = 1;
        private int iCurrencyID = 1;

        /// <summary>
        /// 0 means not yet resolved for the row; TEXT mode resolves it from GROUP and TYPE before
        /// any insert, XLS mode only when a lowest-level heading has text.
        /// </summary>
        private int iParagraphType;
        /// <summary>
        /// ID of the importing user, written as the updating user and used as the default
        /// specialist.
        /// </summary>
        private int iIsUser;
        /// <summary>
        /// iProjectID is stamped on every heading; iParagraphProjectID is stamped on paragraphs and
        /// is 0 in TEXT mode and for master projects, otherwise the project ID.
        /// </summary>
        private int iProjectID;
        private int iParagraphProjectID;
        private int iUseParent;
        private decimal ndQuantity;
        private int iUOM;
        /// <summary>
        /// Counts rows that passed validation, starting at 1; it is raised after each valid row,
        /// and InsertRecord stores its current value in any error it logs.
        /// </summary>
        private int iAtXLSRow;
        private int iDoneRows;
        /// <summary>
        /// The single command shared by every query and insert of a run; it is enlisted in the
        /// run's transaction, so lookups and the group and type inserts in GetParagraphTypeID are
        /// rolled back together with the headings.
        /// </summary>
        private IDbCommand dbCommandSQL;
        /// <summary>
        /// IDs of the most recent paragraph and heading inserts, or 0 after a failed insert;
        /// GetLastParagraphID and GetLastHeadingID return them.
        /// </summary>
        private int iParagraphLink;
        private int iHeadingLink;
        /// <summary>
        /// Reset to 1 per run and raised after each heading insert, so headings get 1, 2, 3 and so
        /// on in insertion order regardless of level; rows (A,B) then (A,C) give A 1, B 2 and C 3.
        /// </summary>
        private int iSortOrder;
        private string[] acLevelName = new string[iLevels];
        /// <summary>
        /// Per-level state indexed 0 to 3 for LEVEL1 to LEVEL4: arHeadingID holds the ID of the
        /// heading last inserted at that level, acLevelNow the current row's text, acLevelPrevious
        /// the text that caused the last insert at that level.
        /// </summary>
        private int[] arHeadingID = new int[iLevels];
        private string[] acLevelNow = new string[iLevels];
        private string[] acLevelPrevious = new string[iLevels];
        private int[] aiLevelLink = new int[iLevels];

        /// <summary>
        /// bIsValidRow is recomputed for every row; bIsValidFile starts false each run and becomes
        /// true once the header check on the first row passes, after which the check is skipped.
        /// </summary>
        private bool bIsValidRow = true;
        private bool bIsValidFile = true;

        /// <summary>
        /// Collects ParagraphImporterExcept entries for failed inserts and for the exception that
        /// ends a run; cleared at the start of DoImportXLS.
        /// </summary>
        private ArrayList errorList = new ArrayList();
        /// <summary>
        /// Scratch list reused by the insert helpers: each clears it, fills it and copies it to an
        /// array for InsertRecord.
        /// </summary>
        private ArrayList dbParameters = new ArrayList();

        public ImportXLS()
        {
        }

        /// <summary>
        /// Returns null until set; the setter trims the value and throws for null or
        /// whitespace-only input, so a stored name is never empty.
        /// </summary>
        public string ImportFileName
        {
            get
            {
                return this.fileToImport;
            }
            set
            {
                if (value == null)
                {
                    throw (new System.ArgumentNullException());
                }

                String strNewValue = value.Trim();

                if (strNewValue == String.Empty)
                {
                    throw (new System.ArgumentException("Import of a file does not allow empty strings"));
                }

                fileToImport = strNewValue;
            }
        }

        /// <summary>
        /// Rejects null; the getter returns null until a connection has been assigned, which
        /// DoImportXLS checks before importing.
        /// </summary>
        public IDbConnection connectionSQL
        {
            get
            {
                return this.dbConnection;
            }
            set
            {
                if (value == null)
                {
                    throw (new System.ArgumentNullException());
                }

                dbConnection = value;
            }
        }

        /************************************************************
        * DoImportXLS()
        * ----------------
        * Import a file with OLE
        *
        * Parameters: iImportMode - document import or paragraph import
        *              iProject - Project DB ID
        *              iHeadingID - Heading to import below, 0 for the top
        *              iUser - User DB ID
        * Return Values: result message of the import
        * ************************************************************/
        public string DoImportXLS(importMode iImportMode, int iProject, int iHeadingID, int iUser)
        {
            // Check to make sure that we have what we need to continue.
            if (connectionSQL == null)
                throw new System.ArgumentException("Data connection not initialized", "connectionSQL");
            if (ImportFileName == null)
                throw new System.ArgumentException("Import file not initialized", "ImportFileName");

            // Clearing here makes HasError and Errors describe only this call, including calls
            // that stop at the extension check.
            errorList.Clear();

            // Do OLE import for Excel
            char[] delimiter = { '.' };
            // Path.GetExtension keeps the dot, for example ".xlsx"; after ToUpper and trimming
            // dots this gives "XLSX". A name without an extension gives an empty string and falls
            // through to the last return.
            string extention = Path.GetExtension(ImportFileName).ToUpper().Trim(delimiter); ;
            if (extention == "XLS" || extention == "XLSX")
                return DoImportXLSFile(iImportMode, iProject, iHeadingID, iUser);
            // CSV and TXT are recognised only to return a distinct message; no reader is opened
            // for them.
            if (extention == "CSV" || extention == "TXT")
                return "Not imported, incorrect format";

            return "Not imported";
        }
        
        /************************************************************
        * DeleteFileFromDisk()
        * ----------------
        * Delete the file off the drive
        *
        * Parameters: none
        * Return Values: none
        * ************************************************************/
        public void DeleteFileFromDisk()
        {
            // Closes the ODBC connection that TryGetODBCReader kept in a field and clears both
            // references, so a second call skips this block.
            if (this.dbCommandODBC != null && this.dbConnectionODBC != null)
            {
                this.dbCommandODBC.Connection.Close();

                this.dbConnectionODBC.Close();
                this.dbCommandODBC = null;
                this.dbConnectionODBC = null;
            }

            // Same handling for the OLE fields; TryGetOLEReader reads the workbook through a
            // stream that is disposed before it returns.
            if (this.dbCommandOLE != null && this.dbConnectionOLE != null)
            {
                this.dbCommandOLE.Connection.Close();

                this.dbConnectionOLE.Close();
                this.dbCommandOLE = null;
                this.dbConnectionOLE = null;
            }

            // Deletes the file named by ImportFileName once the reader connections above are
            // closed.
            File.Delete(this.fileToImport);
        }

        /************************************************************
        * HasError
        * ----------------
        * Returns if there is at least 1 error from the import
        *
        * Parameters: none
        * Return Values : bool
        * ************************************************************/
        public bool HasError
        {
            get
            {
                // True when the last DoImportXLS call logged a failed insert or an exception that
                // stopped the run; rows skipped as invalid add nothing.
                return errorList.Count > 0;
            }
        }

        /************************************************************
        * Errors
        * ----------------
        * Return the list of errors found in the last import
        *
        * Parameters: none
        * Return Values : ParagraphImporterExcept[]
        * ************************************************************/
        public ParagraphImporterExcept[] Errors
        {
            get
            {
                // Copies the list into a new typed array on each call, so callers can't change the
                // stored list through it.
                return (ParagraphImporterExcept[])errorList.ToArray(typeof(ParagraphImporterExcept));
            }
        }

        /************************************************************
        * SQL Statements
        * ----------------
        * Return the SQL statement necessary to import the file
        *
        * Parameters: none
        * Return Values : string
        * ************************************************************/
        protected string ImportSQL
        {
            // Table syntax the ODBC Excel driver uses for the sheet named Sheet1; other sheets are
            // not read, and TryGetOLEReader looks for the same sheet by name.
            get
            {
                // Excel table = Sheet1$
                return "SELECT * FROM [Sheet1$]";
            }
        }

        protected string InsertSQL
        {
            get
            {
                // TRACKID is inserted as 0 and then set to the new row's ID by InsertRecord;
                // FREQUENCY_ID receives the revision code from the REVISION column.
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
                // UNIT carries the row's quantity and VENDOR_PRICE_REQ whether a quantity or unit
                // of measure was given; both are filled in by InsertHeaderRecords.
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
                // UPDATE_TIME is spliced in as SQL text from Globals.SqlTimeZoneOffset instead of
                // a parameter; ORDER_OF, PARAGRAPH_SELECTED, TIME_TO, COST_TO and SORT_ORDER are
                // fixed values. InsertRecord skips its TRACKID update for this table.
                return @"INSERT INTO PARAGRAPH_HEADING_LINK ([PARAGRAPH_ID],[HEADING_ID],[USER_ID],[UPDATE_TIME],[ORDER_OF],[PARAGRAPH_SELECTED],[TIME_TO],[COST_TO],[SORT_ORDER],[DESCRIPTION]) VALUES (@PARAGRAPH_ID,@HEADING_ID,@USER_ID," + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ",1,1,0,0,1,@DESCRIPTION)";
            }
        }

        protected string InsertDetailSQL
        {
            get
            {
                // DETAIL_HTML receives the row's text, already joined with the UNITS value when
                // that column is filled.
                return @"INSERT INTO PARAGRAPH_DETAIL([VERSION_ID], [PARAGRAPH_ID], [LANGUAGE_ID], [NAME], [PARAGRAPH_STATUS_ID], [SPECIALIST_USER_ID],
                    [UPDATE_TIME], [UPDATE_USER_ID], [DETAIL_HTML])
                    VALUES (@VERSION_ID, @PARAGRAPH_ID, @LANGUAGE_ID, @NAME, @PARAGRAPH_STATUS_ID, @SPECIALIST_USER_ID,
                    @UPDATE_TIME, @UPDATE_USER_ID, @DETAIL_HTML)";
            }
        }

        protected int InsertRecord(String cSQLCommand, String cTableName, IDbCommand commandDB, IDbDataParameter[] dbParams)
        {
            int iNewId;

            try
            {
                // Get the record ID
                commandDB.CommandText = cSQLCommand;

                // The command is shared, so parameters left by earlier lookups are removed before
                // this insert's set is added.
                commandDB.Parameters.Clear();
                foreach (IDbDataParameter dbParam in dbParams)
                {
                    commandDB.Parameters.Add(dbParam);
                }

                commandDB.ExecuteNonQuery();

                // The new row's ID is read back as the identity of the insert on this connection.
                // Callers treat the returned value as the key of the row just written.
                commandDB.CommandText = "SELECT @@IDENTITY";
                // The parameters added above stay attached while this and the following UPDATE
                // run.
                iNewId = Convert.ToInt32(commandDB.ExecuteScalar());

                if (cTableName != "PARAGRAPH_HEADING_LINK")
                {
                    // For example, table HEADING and new ID 57 give UPDATE HEADING SET TRACKID=57
                    // WHERE HEADING_ID=57.
                    commandDB.CommandText = string.Format("UPDATE " + cTableName + " SET TRACKID={0} WHERE " + cTableName + "_ID={0}", iNewId);
                    commandDB.ExecuteNonQuery();
                }

                return iNewId;
            }
            catch (Exception e)
            {
                // The exception is not rethrown; the caller sees only the 0 and decides whether to
                // abort the run.
                errorList.Add(new ParagraphImporterExcept(e.Message, iAtXLSRow, e));
                return 0;
            }
        }

        /// <summary>
        /// Parameters are created by the command they will be added to; every helper passes
        /// dbCommandSQL.
        /// </summary>
        protected IDbDataParameter CreateParam(IDbCommand dbComm, string name, object val)
        {
            IDbDataParameter dbParam = dbComm.CreateParameter();
            dbParam.ParameterName = name;
            dbParam.Value = val;

            return dbParam;
        }

        /************************************************************
         * TryGetODBCReader()
         * ----------------
         * Try to open the file with the ODBC Excel driver
         *
         * Parameters: none
         * Return : IDataReader - The open datareader
         * ************************************************************/
        protected IDataReader TryGetODBCReader()
        {
            // Opens the file with the ODBC driver for .xls files and returns a reader over
            // [Sheet1$]; the connection and command stay open in fields because the reader needs
            // them. Any failure yields null, which DoImportXLSFile reports as an inaccessible
            // file.
            try
            {
                dbConnectionODBC = new OdbcConnection("Driver={Microsoft Excel Driver (*.xls)};" + "DBQ=" + fileToImport);
                dbConnectionODBC.Open();

                // Get the command object
                dbCommandODBC = new OdbcCommand(ImportSQL, dbConnectionODBC);

                // Open the file
                return dbCommandODBC.ExecuteReader();
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /************************************************************
         * TryGetOLEReader()
         * ----------------
         * Try to open the file with the Jet OLE DB provider
         *
         * Parameters: none
         * Return : IDataReader - The open datareader
         * ************************************************************/
        protected internal IDataReader TryGetOLEReader()
        {
            // Returns null when no sheet is named Sheet1, when that sheet has no header row, or on
            // any exception; a repeated header name makes Columns.Add throw and so also gives
            // null, which sends DoImportXLSFile to the ODBC reader.
            try
            {
                // Sheet1 read through ExcelDataReader (no Jet provider here): the first row gives
                // the column names that the import matches on, and every cell is read as text.
                DataTable sheet = new DataTable("Sheet1");
                using (FileStream stream = File.OpenRead(fileToImport))
                using (ExcelDataReader.IExcelDataReader excel = ExcelDataReader.ExcelReaderFactory.CreateReader(stream))
                {
                    // Moves through the workbook's sheets until one is named exactly Sheet1 or
                    // none remain.
                    while (excel.Name != "Sheet1" && excel.NextResult()) { }
                    if (excel.Name != "Sheet1" || !excel.Read()) return null;
                    // Header cells become column names as text; DoImportXLSFile later upper-cases
                    // them, so LEVEL1, Level 1 and level1 all match.
                    for (int i = 0; i < excel.FieldCount; i++) sheet.Columns.Add(Convert.ToString(excel.GetValue(i)), typeof(string));
                    while (excel.Read())
                    {
                        DataRow row = sheet.NewRow();
                        // Data rows are read only as wide as the header row; empty cells become
                        // DBNull, whose ToString is an empty string, so later checks against ""
                        // treat them as blank.
                        for (int i = 0; i < sheet.Columns.Count; i++) row[i] = excel.IsDBNull(i) ? (object)DBNull.Value : Convert.ToString(excel.GetValue(i));
                        sheet.Rows.Add(row);
                    }
                }
                // All rows are loaded into memory and the stream is already closed, so the
                // returned reader holds no file handle.
                return sheet.CreateDataReader();
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /************************************************************
         * InsertRecords to header
         * ----------------
         * Insert the records to the database
         *
         * Parameters: iParentID = ID of the parent heading
         *                 isLowestLevel = Whether or not this is the lowest heading level of the row
         *                 strHeading = Name of the heading
         * Return : bool - Whether or not the insert was successful
         * ************************************************************/
        private bool InsertHeaderRecords(int iParentID, bool isLowestLevel, String strHeading)
        {
            // Builds the HEADING parameters from the per-row fields and inserts one heading under
            // iParentID, leaving the new ID in iHeadingLink for GetLastHeadingID. Only the lowest
            // level of a row with text carries pricing and response settings; every other heading
            // gets zeros there, though UOM_ID is still the row's unit of measure.
            bool bResult = true;
            dbParameters.Clear();

            dbParameters.Add(CreateParam(dbCommandSQL, "@NAME", strHeading));
            dbParameters.Add(CreateParam(dbCommandSQL, "@TRACKID", 0));
            dbParameters.Add(CreateParam(dbCommandSQL, "@PARENT_ID", iParentID));
            dbParameters.Add(CreateParam(dbCommandSQL, "@HEADING_TYPE_ID", iHeadingTypeID));
            dbParameters.Add(CreateParam(dbCommandSQL, "@HEADING_SELECTION_ID", 1));
            dbParameters.Add(CreateParam(dbCommandSQL, "@SORT_ORDER", iSortOrder));
            // Raised for every attempt, even one whose insert then fails, so a failed heading
            // still uses up a number.
            iSortOrder++;
            dbParameters.Add(CreateParam(dbCommandSQL, "@PROJECT_ID", iProjectID));
            dbParameters.Add(CreateParam(dbCommandSQL, "@UPDATE_TIME", BeldeRen.Utils.Globals.TimeZoneOffSet));
            dbParameters.Add(CreateParam(dbCommandSQL, "@UPDATE_USER_ID", iIsUser));
            // Example: a row with text, QTY empty and UOM "m" gives VENDOR_PRICE_REQ 1 and UNIT 0
            // on its lowest heading; with QTY and UOM both empty, VENDOR_PRICE_REQ is 0.
            if (isLowestLevel && cText != "")
            {
                dbParameters.Add(CreateParam(dbCommandSQL, "@UOM_ID", iUOM));
                if (cQuantity == "" && cUOM == "")
                    dbParameters.Add(CreateParam(dbCommandSQL, "@VENDOR_PRICE_REQ", 0));
                else
                    dbParameters.Add(CreateParam(dbCommandSQL, "@VENDOR_PRICE_REQ", 1));
                dbParameters.Add(CreateParam(dbCommandSQL, "@ISPRICING", false));
                dbParameters.Add(CreateParam(dbCommandSQL, "@UNIT_PRICE", 0));
                dbParameters.Add(CreateParam(dbCommandSQL, "@CURRENCY_ID", iCurrencyID));

                // The COMPLIANCE and TEXT RESPONSE columns are normalised to REQUIRED or NOT
                // REQUIRED when read; a row without the column leaves an empty string, which also
                // gives 0.
                if (cComplianceRequired == "REQUIRED")
                    dbParameters.Add(CreateParam(dbCommandSQL, "@COMPLIANCE_SELECT_REQUIRED", 1));
                else
                    dbParameters.Add(CreateParam(dbCommandSQL, "@COMPLIANCE_SELECT_REQUIRED", 0));
                if (cTextResponseRequired == "REQUIRED")
                    dbParameters.Add(CreateParam(dbCommandSQL, "@RESPONSE_REQUIRED", 1));
                else
                    dbParameters.Add(CreateParam(dbCommandSQL, "@RESPONSE_REQUIRED", 0));
                dbParameters.Add(CreateParam(dbCommandSQL, "@RESPONSE_ALLOWED", 0));
                dbParameters.Add(CreateParam(dbCommandSQL, "@UNIT", ndQuantity));
            }
            else
            {
                dbParameters.Add(CreateParam(dbCommandSQL, "@UOM_ID", iUOM));
                dbParameters.Add(CreateParam(dbCommandSQL, "@VENDOR_PRICE_REQ", 0));
                dbParameters.Add(CreateParam(dbCommandSQL, "@ISPRICING", false));
                dbParameters.Add(CreateParam(dbCommandSQL, "@UNIT_PRICE", 0));
                dbParameters.Add(CreateParam(dbCommandSQL, "@CURRENCY_ID", iCurrencyID));
                dbParameters.Add(CreateParam(dbCommandSQL, "@COMPLIANCE_SELECT_REQUIRED", 0));
                dbParameters.Add(CreateParam(dbCommandSQL, "@RESPONSE_REQUIRED", 0));
                dbParameters.Add(CreateParam(dbCommandSQL, "@RESPONSE_ALLOWED", 0));
                dbParameters.Add(CreateParam(dbCommandSQL, "@UNIT", 0));
            }

            // Do the insert
            iHeadingLink = InsertRecord(InsertHeaderSQL, "HEADING", dbCommandSQL, (IDbDataParameter[])dbParameters.ToArray(typeof(IDbDataParameter)));
            // InsertRecord returns 0 only on failure, which is the only case reported as false.
            if (iHeadingLink == 0)
                bResult = false;

            return bResult;
        }

        /************************************************************
        * InsertParagraphHeadingLink
        * ----------------
        * Insert a link record between a paragraph and a heading
        *
        * Parameters: iParagraphID = ID assigned to the paragraph
        *                  iHeadingID = ID assigned to the heading
        * Return : bool - Describes whether the save was successful
        * ************************************************************/
        private bool InsertParagraphHeadingLink(int iParagraphID, int iHeadingID)
        {
            // Links a paragraph to a heading; DoImportXLSFile passes the paragraph and heading
            // just inserted for the same row. Returns false only when InsertRecord reports 0.
            bool bResult = true;
            dbParameters.Clear();

            dbParameters.Add(CreateParam(dbCommandSQL, "@PARAGRAPH_ID", iParagraphID));
            dbParameters.Add(CreateParam(dbCommandSQL, "@HEADING_ID", iHeadingID));
            dbParameters.Add(CreateParam(dbCommandSQL, "@USER_ID", iIsUser));
            // DESCRIPTION is always empty for imported links.
            dbParameters.Add(CreateParam(dbCommandSQL, "@DESCRIPTION", ""));

            // Do the insert
            if (InsertRecord(InsertLinkSQL, "PARAGRAPH_HEADING_LINK", dbCommandSQL, (IDbDataParameter[])dbParameters.ToArray(typeof(IDbDataParameter))) == 0)
                bResult = false;

            return bResult;
        }

        /************************************************************
        * InsertRecords
        * ----------------
        * Insert the records to the database
        *
        * Parameters: none
        * Return : bool - Whether or not the insert was successful
        * ************************************************************/
        private bool InsertParagraphRecords()
        {
            // Inserts the PARAGRAPH row and then, only if that worked, its PARAGRAPH_DETAIL row;
            // both take their values from the per-row fields, and the paragraph ID is stored in
            // iParagraphLink even when it is 0.
            bool bResult = true;
            int iParagraphID = 0;
            dbParameters.Clear();

            dbParameters.Add(CreateParam(dbCommandSQL, "@NAME", cName));
            dbParameters.Add(CreateParam(dbCommandSQL, "@VERSION_ID", 1));
            dbParameters.Add(CreateParam(dbCommandSQL, "@PARAGRAPH_TYPE_ID", iParagraphType));
            dbParameters.Add(CreateParam(dbCommandSQL, "@TRACKID", 0));
            dbParameters.Add(CreateParam(dbCommandSQL, "@EDITABLE", iEditable));
            // The revision code is stored as FREQUENCY_ID, from 1 for never or unknown up to 6 for
            // annually.
            dbParameters.Add(CreateParam(dbCommandSQL, "@FREQUENCY_ID", iRevision));
            dbParameters.Add(CreateParam(dbCommandSQL, "@PARAGRAPH_STATUS_ID", iStatus));
            dbParameters.Add(CreateParam(dbCommandSQL, "@SPECIALIST_USER_ID", iSpecialist));
            dbParameters.Add(CreateParam(dbCommandSQL, "@UPDATE_USER_ID", iIsUser));
            // 0 in TEXT mode and for master projects, otherwise the target project, as set by
            // DoImportXLSFile just before this call.
            dbParameters.Add(CreateParam(dbCommandSQL, "@PROJECT_ID", iParagraphProjectID));
            dbParameters.Add(CreateParam(dbCommandSQL, "@UPDATE_TIME", BeldeRen.Utils.Globals.TimeZoneOffSet));
            dbParameters.Add(CreateParam(dbCommandSQL, "@ISPRICING", 0));
            dbParameters.Add(CreateParam(dbCommandSQL, "@CURRENCY_ID", iCurrencyID));

            // Do the insert
            iParagraphID = InsertRecord(InsertSQL, "PARAGRAPH", dbCommandSQL, (IDbDataParameter[])dbParameters.ToArray(typeof(IDbDataParameter)));
            iParagraphLink = iParagraphID;
            if (iParagraphID == 0)
                bResult = false;

            // Save the detail record.
            if (bResult)
            {
                dbParameters.Clear();

                dbParameters.Add(CreateParam(dbCommandSQL, "@VERSION_ID", 1));
                dbParameters.Add(CreateParam(dbCommandSQL, "@PARAGRAPH_ID", iParagraphID));
                dbParameters.Add(CreateParam(dbCommandSQL, "@LANGUAGE_ID", iLanguageUsed));
                dbParameters.Add(CreateParam(dbCommandSQL, "@NAME", cName));
                dbParameters.Add(CreateParam(dbCommandSQL, "@PARAGRAPH_STATUS_ID", iStatus));
                dbParameters.Add(CreateParam(dbCommandSQL, "@SPECIALIST_USER_ID", iSpecialist));
                dbParameters.Add(CreateParam(dbCommandSQL, "@UPDATE_TIME", BeldeRen.Utils.Globals.TimeZoneOffSet));
                dbParameters.Add(CreateParam(dbCommandSQL, "@UPDATE_USER_ID", iIsUser));
                // In XLS mode cName is the lowest heading's text; in TEXT mode it comes from the
                // NAME column.
                dbParameters.Add(CreateParam(dbCommandSQL, "@DETAIL_HTML", cText));

                // Do the insert.
                if (InsertRecord(InsertDetailSQL, "PARAGRAPH_DETAIL", dbCommandSQL, (IDbDataParameter[])dbParameters.ToArray(typeof(IDbDataParameter))) == 0)
                    bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Walks PARENT_ID links upward, one query per step, until it reaches a heading whose
        /// parent is 0 and returns that root heading's name; 0 as input gives "General". For
        /// example, heading 12 under 5 under root 3 returns the name of 3 after three parent
        /// lookups.
        /// </summary>
        private string GetDocumentName(int iHeadingID)
        {
            if (iHeadingID != 0)
            {
                dbCommandSQL.CommandText = String.Format("SELECT PARENT_ID FROM HEADING WHERE HEADING_ID = {0}", iHeadingID);
                int iParent = Convert.ToInt32(dbCommandSQL.ExecuteScalar());
                if (iParent == 0)
                {
                    dbCommandSQL.CommandText = String.Format("SELECT NAME FROM HEADING WHERE HEADING_ID = {0}", iHeadingID);
                    return dbCommandSQL.ExecuteScalar().ToString();
                }
                else
                {
                    return GetDocumentName(iParent);
                }
            }
            return "General";
        }

        /// <summary>
        /// Same upward walk as GetDocumentName, returning the root heading's HEADING_TYPE_ID, or 1
        /// when the input is 0.
        /// </summary>
        private int GetDocumentType(int iHeadingID)
        {
            if (iHeadingID != 0)
            {
                dbCommandSQL.CommandText = String.Format("SELECT PARENT_ID FROM HEADING WHERE HEADING_ID = {0}", iHeadingID);
                int iParent = Convert.ToInt32(dbCommandSQL.ExecuteScalar());
                if (iParent == 0)
                {
                    dbCommandSQL.CommandText = String.Format("SELECT HEADING_TYPE_ID FROM HEADING WHERE HEADING_ID = {0}", iHeadingID);
                    return Convert.ToInt32(dbCommandSQL.ExecuteScalar());
                }
                else
                {
                    return GetDocumentType(iParent);
                }
            }
            return 1;
        }

        /// <summary>
        /// Same upward walk, returning the root heading's ID; an input of 0 gives 0.
        /// </summary>
        private int GetDocumentID(int iHeadingID)
        {
            if (iHeadingID != 0)
            {
                dbCommandSQL.CommandText = String.Format("SELECT PARENT_ID FROM HEADING WHERE HEADING_ID = {0}", iHeadingID);
                int iParent = Convert.ToInt32(dbCommandSQL.ExecuteScalar());
                if (iParent == 0)
                {
                    return iHeadingID;
                }
                else
                {
                    return GetDocumentID(iParent);
                }
            }
            return iHeadingID;
        }

        /*****
        * The actual import runs here in this Function depending what file has been uploaded
        *******/
        protected string DoImportXLSFile(importMode iImportMode, int iProject, int iHeadingID, int iUser)
        {
            IDataReader dataReader; // Data reader to read the file
            string strReturnMessage = "";
            iProjectID = iProject; // Brief, if this is 0, then it is a standards import, else it is a project import
            // Reset for this run; InsertHeaderRecords raises it after each heading.
            iSortOrder = 1;

            iIsUser = iUser;
            // Clears level state from any earlier run on this instance, so the first row's
            // headings always count as new.
            for (int iLevel = 0; iLevel < iLevels; iLevel++)
            {
                acLevelName[iLevel] = "";
                acLevelNow[iLevel] = "";
                acLevelPrevious[iLevel] = "";
                aiLevelLink[iLevel] = 0;
                arHeadingID[iLevel] = 0;
            }
            dbCommandSQL = connectionSQL.CreateCommand();
            // Serializable isolation over the whole run: every lookup, group or type creation and
            // insert made through dbCommandSQL is committed or rolled back as one unit at the end.
            IDbTransaction transactionDB = connectionSQL.BeginTransaction(IsolationLevel.Serializable);
            dbCommandSQL.Transaction = transactionDB;

            // Open the data reader, first with OLE (for Excel) if that fails, then try ODBC
            dataReader = TryGetOLEReader();
            if (dataReader == null)
            {
                dataReader = TryGetODBCReader();
            }
            // Neither reader could open the file; this return comes before the try block, so
            // nothing is added to errorList.
            if (dataReader == null)
                return "Can not access file";

            try
            {
                // Run thru the rows and colums to get the data
                bool bIsError = false;
                // Reset so the header check runs on the first data row of this run.
                bIsValidFile = false;
                iAtXLSRow = 1;
                iDoneRows = 0;
                int iFieldCount = dataReader.FieldCount;
                String fieldName = "";
                // Read even when iProject is 0: when no project row matches, ExecuteScalar gives
                // null and Convert.ToBoolean turns it into false.
                dbCommandSQL.CommandText = "SELECT MASTER FROM PROJECT WHERE PROJECT_ID=" + Convert.ToString(iProject);
                Boolean isMasterProject = Convert.ToBoolean(dbCommandSQL.ExecuteScalar());

                if (iProject != 0)
                {
                    dbCommandSQL.CommandText = "SELECT NAME FROM PROJECT WHERE PROJECT_ID=" + Convert.ToString(iProject);
                    strProjectName = dbCommandSQL.ExecuteScalar().ToString();
                }

                // With a target heading, paragraphs created without group and type use the project
                // name and the root document name as group and type, and new headings take the
                // root's heading type.
                if (iHeadingID != 0)
                {
                    strDocumentName = GetDocumentName(iHeadingID);
                    iHeadingTypeID = GetDocumentType(iHeadingID);
                }

                // Each pass handles one data row; the header row has already become the reader's
                // column names.
                while (dataReader.Read())
                {
                    bIsValidRow = true;
                    bool bLevelNow = false;         // If columns: level x exists

                    bool bText = false;
                    bool bGroup = false;
                    // The header check runs on the first row only. The field scan stops at the
                    // first column named LEVEL1, TEXT or GROUP, so only that flag is set: XLS mode
                    // passes when a level column comes before any TEXT or GROUP column, TEXT mode
                    // when GROUP comes before any level or TEXT column.
                    if (!bIsValidFile)
                    {
                        for (int iField = 0; iField < iFieldCount; iField++)
                        {
                            fieldName = dataReader.GetName(iField).ToUpper();
                            if (fieldName == "LEVEL1" || fieldName == "LEVEL 1")
                            {
                                bLevelNow = true;
                                break;
                            }
                            else
                            {
                                if (fieldName == "TEXT")
                                {
                                    bText = true;
                                    break;
                                }
                                else
                                {
                                    if (fieldName == "GROUP")
                                    {
                                        bGroup = true;
                                        break;
                                    }
                                }
                            }
                        }

                        if (iImportMode == importMode.XLS)
                        {
                            // When run as a document import, the only posibility is that there are level openings
                            if (bLevelNow)
                            {
                                bIsValidFile = true;
                            }
                        }
                        if (iImportMode == importMode.TEXT)
                        {
                            if (bGroup)
                            {
                                bIsValidFile = true;
                            }
                        }

                        if (!bIsValidFile)
                        {
                            // The message lists the flags left false; since at most one flag is
                            // set, it names two of the three column kinds, or all three when none
                            // was found.
                            strReturnMessage = "File format incorrect, missing colums: ";
                            if (!bLevelNow)
                            {
                                strReturnMessage = strReturnMessage + "Heading level";
                            }
                            if (!bText)
                            {
                                if (bLevelNow)
                                {
                                    strReturnMessage = strReturnMessage + "Text information";
                                }
                                else
                                {
                                    strReturnMessage = strReturnMessage + ", text information";
                                }
                            }
                            if (!bGroup)
                            {
                                strReturnMessage = strReturnMessage + "Paragraph groups";
                            }
                            bIsError = true;
                        }
                    }

                    // The thrown message is caught below, logged with row 0 and returned after the
                    // failure prefix, and the transaction is rolled back.
                    if (!bIsValidFile)
                    {
                        throw (new Exception(strReturnMessage));
                    }


                    // Per-row defaults: a row without STATUS is AVAILABLE (2), without REVISION is
                    // never revised (1), is not editable, and has the importing user as
                    // specialist. Level texts are not reset here; each present LEVEL column
                    // overwrites its entry on every row, and absent ones stay empty from the run
                    // start.
                    cName = "";
                    cUnits = "";
                    cText = "";
                    cQuantity = "";
                    ndQuantity = 0;
                    cUOM = "";
                    iUOM = 0;
                    cStatus = "AVAILABLE";
                    iStatus = 2;
                    cRevision = "NEVER";
                    iRevision = 1;
                    cEditable = "NO";
                    iEditable = 0;
                    cSpecialist = "";
                    iSpecialist = iIsUser;
                    iParagraphType = 0;
                    cComplianceRequired = "";
                    cTextResponseRequired = "";
                    cGroup = "";
                    cType = "";
                    iCurrencyID = 1;

                    // Columns are matched by upper-cased header name, so their order in the sheet
                    // does not matter; unrecognised columns are ignored.
                    for (int iField = 0; iField < iFieldCount; iField++)
                    {

                        fieldName = dataReader.GetName(iField).ToUpper();
                        // Get level readings
                        if (fieldName == "LEVEL1" || fieldName == "LEVEL 1")
                        {
                            acLevelNow[0] = dataReader.GetValue(iField).ToString();
                        }
                        if (fieldName == "LEVEL2" || fieldName == "LEVEL 2")
                        {
                            acLevelNow[1] = dataReader.GetValue(iField).ToString();
                        }
                        if (fieldName == "LEVEL3" || fieldName == "LEVEL 3")
                        {
                            acLevelNow[2] = dataReader.GetValue(iField).ToString();
                        }
                        if (fieldName == "LEVEL4" || fieldName == "LEVEL 4")
                        {
                            acLevelNow[3] = dataReader.GetValue(iField).ToString();
                        }
                        if (fieldName == "GROUP")
                        {
                            // DBNull cells give an empty string here, so an empty GROUP, TYPE or
                            // NAME cell leaves the default.
                            if (dataReader.GetValue(iField).ToString() != "")
                                cGroup = dataReader.GetValue(iField).ToString();
                        }
                        if (fieldName == "TYPE")
                        {
                            if (dataReader.GetValue(iField).ToString() != "")
                                cType = dataReader.GetValue(iField).ToString();
                        }
                        if (fieldName == "NAME")
                        {
                            if (dataReader.GetValue(iField).ToString() != "")
                                cName = dataReader.GetValue(iField).ToString();
                        }
                        if (fieldName == "TEXT")
                        {
                            if (dataReader.GetValue(iField).ToString() != "")
                            {
                                cText = dataReader.GetValue(iField).ToString();
                            }
                            else
                            {
                                cText = "";
                            }
                        }
                        // A value that Convert.ToDecimal rejects marks the row invalid and leaves
                        // the field loop, so later columns of that row are not read; a negative
                        // number is treated like an empty cell.
                        if (fieldName == "QTY")
                        {
                            cQuantity = "";
                            if (dataReader.GetValue(iField).ToString() != "")
                            {
                                try
                                {
                                    cQuantity = dataReader.GetValue(iField).ToString();
                                    ndQuantity = Convert.ToDecimal(dataReader.GetValue(iField).ToString());
                                }
                                catch
                                {
                                    // Value in column could not be converted to a decimal number. Skip the whole row.
                                    bIsValidRow = false;
                                    break;
                                }
                            }
                            else
                            {
                                ndQuantity = 0;
                            }
                            if (ndQuantity < 0)
                            {
                                cQuantity = "";
                                ndQuantity = 0;
                            }
                        }
                        // Looks up the unit of measure by name for every row that has the column,
                        // even when the cell is empty; an unknown name gives 0 through GetUOMID.
                        if (fieldName == "UOM")
                        {
                            cUOM = "";
                            cUOM = dataReader.GetValue(iField).ToString();
                            iUOM = GetUOMID(dataReader.GetValue(iField).ToString());
                        }
                        // Anything other than REQUIRED, in any letter case, is stored as NOT
                        // REQUIRED, which InsertHeaderRecords turns into 0.
                        if (fieldName == "COMPLIANCE")
                        {
                            cComplianceRequired = dataReader.GetValue(iField).ToString().ToUpper();
                            if (cComplianceRequired != "REQUIRED")
                                cComplianceRequired = "NOT REQUIRED";
                        }
                        if (fieldName == "TEXT RESPONSE")
                        {
                            cTextResponseRequired = dataReader.GetValue(iField).ToString().ToUpper();
                            if (cTextResponseRequired != "REQUIRED")
                                cTextResponseRequired = "NOT REQUIRED";
                        }
                        if (fieldName == "UNITS")
                        {
                            cUnits = dataReader.GetValue(iField).ToString();
                        }
                        // A blank cell falls back to the importing user; a name that matches no
                        // user gives 1 through GetSpecialistID.
                        if (fieldName == "SPECIALIST")
                        {
                            cSpecialist = dataReader.GetValue(iField).ToString();
                            if (cSpecialist == "")
                            {
                                iSpecialist = iIsUser;
                            }
                            else
                            {
                                iSpecialist = GetSpecialistID(cSpecialist);
                            }
                        }
                        // Any value other than blank or NO, such as YES or X, makes the paragraph
                        // editable; in XLS mode the master-project rule overwrites this before
                        // inserting.
                        if (fieldName == "EDITABLE")
                        {
                            cEditable = dataReader.GetValue(iField).ToString().ToUpper();
                            if (cEditable == "" || cEditable == "NO")
                            {
                                iEditable = 0;
                            }
                            else
                            {
                                iEditable = 1;
                            }
                        }
                        // The cell is first mapped to a display spelling and then to a code: Never
                        // 1, Monthly 2, Quarterly 3, Every 4 months 4, Semi-Annually 5, Annually
                        // 6. Unknown text becomes an empty string and so code 1.
                        if (fieldName == "REVISION")
                        {
                            cRevision = dataReader.GetValue(iField).ToString().ToUpper();
                            switch (cRevision)
                            {
                                case "MONTHLY":
                                    cRevision = "Monthly"; break;
                                case "NEVER":
                                    cRevision = "Never"; break;
                                case "QUARTERLY":
                                    cRevision = "Quarterly"; break;
                                case "ANNUALLY":
                                    cRevision = "Annually"; break;
                                case "SEMI-ANNUALLY":
                                    cRevision = "Semi-Annually"; break;
                                case "EVERY 4 MONTHS":
                                    cRevision = "Every 4 months"; break;
                                default:
                                    cRevision = ""; break;
                            }

                            if (cRevision == "" || cRevision == "Never")
                            {
                                iRevision = 1;
                            }
                            else
                            {
                                switch (cRevision)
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
                        // An empty cell or UNDERCONSTRUCTION gives 1, AVAILABLE 2, ARCHIVED 3 and
                        // anything else 1; so a present but empty STATUS cell gives 1, while a
                        // sheet without the column keeps the default 2.
                        if (fieldName == "STATUS")
                        {
                            cStatus = dataReader.GetValue(iField).ToString().ToUpper();


                            if (cStatus == "" || cStatus == "UNDERCONSTRUCTION")
                            {
                                iStatus = 1;
                            }
                            else
                            {
                                switch (cStatus)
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
                    }

                    // If document import, and no headings are on this row - we skip it
                    if (iImportMode == importMode.XLS && acLevelNow[0] == "" && acLevelNow[1] == "" && acLevelNow[2] == "" && acLevelNow[3] == "")
                    {
                        bIsValidRow = false;
                    }
                    // If import paragraphs, and neither group or type are present, skip this
                    if (iImportMode == importMode.TEXT)
                    {
                        if (cGroup == "" || cType == "")
                        {
                            bIsValidRow = false;
                        }
                    }

                    // TEXT mode resolves group and type now, which may create them in the library;
                    // a row already marked invalid by QTY still goes through this lookup.
                    if (iImportMode == importMode.TEXT)
                    {
                        iParagraphType = GetParagraphTypeID(cGroup, cType);
                        if (iParagraphType == 0)
                            bIsValidRow = false;
                    }

                    if (bIsValidRow)
                    {
                        // UNITS text is appended to TEXT with a space, or becomes the text when
                        // TEXT is empty; for example TEXT "Supply" and UNITS "10 kg" give "Supply
                        // 10 kg". A lowest-level heading whose row has only UNITS therefore still
                        // gets a paragraph.
                        if (cUnits != "")
                        {
                            if (cText != "")
                            {
                                cText = cText + " " + cUnits;
                            }
                            else
                            {
                                cText = cUnits;
                            }
                        }
                        if (iImportMode == importMode.TEXT)
                        {
                            // TEXT mode writes library paragraphs with project 0 and no heading or
                            // link; a failed insert leaves the row loop at once, before the row
                            // counter is raised.
                            iParagraphProjectID = 0;
                            if (!InsertParagraphRecords())
                            {
                                bIsError = true;
                                break;
                            }
                        }
                        else
                        {
                            // Determines whether the paragraph is a master or project paragraph.
                            if (isMasterProject == true)
                            {
                                // Master projects get library paragraphs that are editable; other
                                // projects get project paragraphs that are not, overriding any
                                // EDITABLE column.
                                iParagraphProjectID = 0;
                                iEditable = 1;
                            }
                            else
                            {
                                iParagraphProjectID = iProject;
                                iEditable = 0;
                            }

                            // Starts at the import target, so a first-level heading goes directly
                            // under iHeadingID, or at the top when it is 0.
                            int iThisTop = iHeadingID;
                            // Each level is compared with the same level on the previous row, and
                            // a change at one level clears the remembered values below it.
                            // A heading is inserted only when its text differs from that previous
                            // value. For example, rows (A,B) then (A,C) create A, then B under A,
                            // then C under A, while A is inserted once.
                            for (int iLevel = 0; iLevel < acLevelNow.Length; iLevel++)
                            {
                                // Empty level cells are skipped entirely, so a row such as (A,
                                // empty, C) compares only levels 1 and 3.
                                if (acLevelNow[iLevel] != "")
                                {
                                    if (acLevelPrevious[iLevel] != acLevelNow[iLevel])
                                    {
                                        // New entry, change prev value to Now value
                                        acLevelPrevious[iLevel] = acLevelNow[iLevel];
                                        // Clearing the lower remembered values means a repeated
                                        // child name under a new parent is inserted again; rows
                                        // (A,B) then (X,B) insert B twice, once under each.
                                        for (int iLower = iLevel + 1; iLower < acLevelPrevious.Length; iLower++)
                                            acLevelPrevious[iLower] = "";
                                        // The parent is the heading last inserted one level up;
                                        // when that slot is still 0, for example if the level
                                        // above has had no text in this run, the heading goes
                                        // under the import target instead.
                                        if (iLevel > 0 && arHeadingID[iLevel - 1] != 0)
                                            iThisTop = arHeadingID[iLevel - 1];
                                        else
                                            iThisTop = iHeadingID;
                                        // A level is the lowest for this row when it is the fourth
                                        // or the next level cell is empty; only that heading may
                                        // carry a paragraph. A failure in this loop leaves only
                                        // the level loop, and the row loop stops at the bIsError
                                        // check below.
                                        if (iLevel == acLevelNow.Length - 1 || acLevelNow[iLevel + 1] == "")
                                        {
                                            // last level, add heading + Paragraph
                                            if (!InsertHeaderRecords(iThisTop, true, acLevelNow[iLevel]))
                                            {
                                                bIsError = true;
                                                break;
                                            }
                                            else
                                            {
                                                // The paragraph takes the heading's text as its
                                                // name, replacing any NAME column value.
                                                cName = acLevelNow[iLevel];
                                                bool bUseParagraph = false;

                                                // A lowest heading without text, after UNITS were
                                                // joined in, gets no paragraph and no link.
                                                if (cText != "")
                                                {
                                                    // If group or type are not defined, get id of the generic field names for XLS import
                                                    if (iParagraphType == 0)
                                                        iParagraphType = GetParagraphTypeID(strProjectName, strDocumentName);
                                                    if (!InsertParagraphRecords())
                                                    {
                                                        bIsError = true;
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        bUseParagraph = true;
                                                    }
                                                }
                                                // Get the LAST heading
                                                arHeadingID[iLevel] = GetLastHeadingID();

                                                // Link only if Paragraph was uploaded as well
                                                if (bUseParagraph)
                                                {
                                                    // iParagraphLink here is the paragraph inserted
                                                    // just above.
                                                    if (!InsertParagraphHeadingLink(GetLastParagraphID(), arHeadingID[iLevel]))
                                                    {
                                                        bIsError = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Only header
                                            if (!InsertHeaderRecords(iThisTop, false, acLevelNow[iLevel]))
                                            {
                                                bIsError = true;
                                                break;
                                            }
                                            else
                                            {
                                                // Get the LAST heading
                                                arHeadingID[iLevel] = GetLastHeadingID();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Raised only for valid rows; in XLS mode a failed insert still passes
                        // here before the error check, so the abort message shows one more than
                        // the number InsertRecord logged, while TEXT mode breaks out before this
                        // line.
                        iAtXLSRow++;
                    }

                    if (bIsError == true)
                        break;
                }

                // Any failed insert rolls back everything from this run, including groups and
                // types created along the way; skipped invalid rows do not count as errors, and a
                // sheet with no data rows commits with the success message.
                if (bIsError == true)
                {
                    transactionDB.Rollback();
                    strReturnMessage = String.Format("Import aborted due to errors on line {0}", iAtXLSRow);
                }
                else
                {
                    transactionDB.Commit();
                    strReturnMessage = "Import succesfull";
                }
            }
            catch (Exception e)
            {
                // Unexpected exceptions, including the header check's, are logged with row 0 and
                // their message is passed on to the caller.
                errorList.Add(new ParagraphImporterExcept(e.Message, 0, e));
                transactionDB.Rollback();
                strReturnMessage = "Import failed, contact support: " + e.Message;
            }
            finally
            {
                // Only the reader is closed here; an ODBC connection stays open until
                // DeleteFileFromDisk.
                dataReader.Close();
                dataReader.Dispose();
            }
            return strReturnMessage;
        }

        /// <summary>
        /// Returns the ID that InsertHeaderRecords stored, which is 0 when that insert failed.
        /// </summary>
        private int GetLastHeadingID()
        {
            return iHeadingLink;
        }

        /// <summary>
        /// Returns the ID that InsertParagraphRecords stored, which is 0 when that insert failed.
        /// </summary>
        private int GetLastParagraphID()
        {
            return iParagraphLink;
        }


        /************************************************************
        * GetUOMID()
        * ----------------
        * Get the u.o.m ID from a string
        *
        * Parameters: UOMName - the name of the unit of measure
        * Return Values : the u.o.m ID, 0 if it was not found
        * ************************************************************/
        private int GetUOMID(string UOMName)
        {
            // Case-insensitive match on the unit name; no match makes ExecuteScalar return null,
            // which Convert.ToInt32 turns into 0, and a query error also gives 0.
            dbCommandSQL.Parameters.Clear();
            dbCommandSQL.Parameters.Add(CreateParam(dbCommandSQL, "@NAME", UOMName.ToUpper()));
            dbCommandSQL.CommandText = "SELECT UOM_ID FROM UOM WHERE UPPER(NAME)=@NAME";
            try
            {
                return Convert.ToInt32(dbCommandSQL.ExecuteScalar());

            }
            catch
            {
                return 0;
            }
        }

        /************************************************************
        * GetNodeID()
        * ----------------
        * Get the ID of a specific node
        *
        * Parameters: bIsTop = The highest level of nodes
        *                  cNameOf = Name of the node to get the ID of
        *                  iProject = Project to look in, 0 for standards tree
        *                  iParentOf = Which parent does the node have...
        * Return Values : integer
        * ************************************************************/
        private int GetNodeID(bool bIsTop, string cNameOf, int iProject, int iParentOf)
        {
            // With bIsTop the name and parent are ignored and the first root heading of the
            // project is returned; otherwise a heading with that exact name under iParentOf in the
            // project. No match or an error gives 0.
            int iNode;
            if (bIsTop)
            {
                dbCommandSQL.CommandText = "SELECT HEADING_ID FROM HEADING WHERE (PROJECT_ID=" + Convert.ToString(iProject) + ") AND (PARENT_ID=0)";
            }
            else
            {
                dbCommandSQL.Parameters.Clear();
                dbCommandSQL.Parameters.Add(CreateParam(dbCommandSQL, "@NAME", cNameOf));

                dbCommandSQL.CommandText = "SELECT HEADING_ID FROM HEADING WHERE (NAME=@NAME) AND (PROJECT_ID=" + Convert.ToString(iProject) + ") AND (PARENT_ID=" + Convert.ToString(iParentOf) + ")";
            }
            try
            {
                iNode = Convert.ToInt32(dbCommandSQL.ExecuteScalar());
            }
            catch
            {
                iNode = 0;
            }
            return iNode;
        }

        /************************************************************
        * GetSpecialistID()
        * ----------------
        * Get the ID of the specialist that should author the paragraph(s) below
        * a heading
        *
        * Parameters: cUserFullName = The users full name
        *
        * Return Values : integer
        * ************************************************************/
        private int GetSpecialistID(string cUserFullName)
        {
            // Empty names and names with no matching user both give user 1.
            if (cUserFullName == "")
            {
                return 1;
            }

            dbCommandSQL.Parameters.Clear();
            dbCommandSQL.Parameters.Add(CreateParam(dbCommandSQL, "@FULLNAME", cUserFullName.ToUpper()));

            // Matches the upper-cased first and last names joined by one space against the
            // upper-cased cell; only users whose unit has UNIT_TYPE_ID 1 count.
            dbCommandSQL.CommandText = @"SELECT COUNT(USER_ID) FROM [USER] INNER JOIN UNIT ON UNIT.UNIT_ID=[USER].UNIT_ID
                WHERE UPPER(FIRSTNAME)+' '+UPPER(LASTNAME)=@FULLNAME AND UNIT.UNIT_TYPE_ID=1";
            int specialistcount = Convert.ToInt32(dbCommandSQL.ExecuteScalar());
            if (specialistcount == 0)
                return 1;

            // Runs only when the count above is at least 1; with several matching users, TOP 1
            // returns one of them.
            dbCommandSQL.CommandText = @"SELECT TOP 1 USER_ID FROM [USER] INNER JOIN UNIT ON UNIT.UNIT_ID=[USER].UNIT_ID
                    WHERE UPPER(FIRSTNAME)+' '+UPPER(LASTNAME)=@FULLNAME AND UNIT.UNIT_TYPE_ID = 1";
            return Convert.ToInt32(dbCommandSQL.ExecuteScalar());
        }

        private int GetParagraphTypeID(string cGroup, string cType)
        {
            // Empty group or type gives type 1 without a query; DoImportXLSFile has already marked
            // such TEXT-mode rows invalid.
            if (cGroup == "" || cType == "")
            {
                return 1;
            }

            // Upper-cased copies are used for matching and the original spellings for any new
            // group or type, so a new entry keeps the sheet's letter case.
            dbCommandSQL.Parameters.Clear();
            dbCommandSQL.Parameters.Add(CreateParam(dbCommandSQL, "@TYPE", cType.ToUpper()));
            dbCommandSQL.Parameters.Add(CreateParam(dbCommandSQL, "@GROUP", cGroup.ToUpper()));
            dbCommandSQL.Parameters.Add(CreateParam(dbCommandSQL, "@TYPE_NAME", cType));
            dbCommandSQL.Parameters.Add(CreateParam(dbCommandSQL, "@GROUP_NAME", cGroup));
            dbCommandSQL.CommandText = @"SELECT COUNT(*) FROM PARAGRAPH_TYPE INNER JOIN
                PARAGRAPH_GROUP ON PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID=PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID
                WHERE UPPER(PARAGRAPH_TYPE.NAME)=@TYPE AND UPPER(PARAGRAPH_GROUP.NAME)=@GROUP AND PARAGRAPH_GROUP.PROJECT_ID=0";
            int countTypeInGroup = Convert.ToInt32(dbCommandSQL.ExecuteScalar());
            // Only library groups, with PROJECT_ID 0, are searched and created.
            if (countTypeInGroup > 0)
            {
                dbCommandSQL.CommandText = @"SELECT TOP 1 PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID FROM PARAGRAPH_TYPE INNER JOIN
                    PARAGRAPH_GROUP ON PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID=PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID
                    WHERE UPPER(PARAGRAPH_TYPE.NAME)=@TYPE AND UPPER(PARAGRAPH_GROUP.NAME)=@GROUP AND PARAGRAPH_GROUP.PROJECT_ID=0";
                return Convert.ToInt32(dbCommandSQL.ExecuteScalar());
            }
            else
            {
                // Group and/or type did not exist - create them in the library
                dbCommandSQL.CommandText = @"SELECT COUNT(PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID) FROM PARAGRAPH_GROUP
                    WHERE UPPER(PARAGRAPH_GROUP.NAME)=@GROUP AND PARAGRAPH_GROUP.PROJECT_ID=0";
                countTypeInGroup = Convert.ToInt32(dbCommandSQL.ExecuteScalar());
                // A missing group is created first, so the new type can be attached to either an
                // existing group or a new one.
                if (countTypeInGroup == 0)
                {
                    // Add the group
                    dbCommandSQL.CommandText = @"INSERT INTO PARAGRAPH_GROUP (NAME,PROJECT_ID) VALUES(@GROUP_NAME, 0)";
                    dbCommandSQL.ExecuteNonQuery();
                }
                // Get the group ID
                dbCommandSQL.CommandText = @"SELECT TOP 1 PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID FROM PARAGRAPH_GROUP
                    WHERE UPPER(PARAGRAPH_GROUP.NAME)=@GROUP AND PARAGRAPH_GROUP.PROJECT_ID=0";
                // The group is read back by name rather than by identity, which finds it whether
                // it was just inserted or already existed.
                int paragraphgroup = Convert.ToInt32(dbCommandSQL.ExecuteScalar());
                // Add  the type
                dbCommandSQL.CommandText = string.Format(@"INSERT INTO PARAGRAPH_TYPE(NAME,DELIVER,PARAGRAPH_GROUP_ID) VALUES (@TYPE_NAME,0,{0})", paragraphgroup);
                dbCommandSQL.ExecuteNonQuery();
                // The new type's ID is read back as the identity of the insert, as InsertRecord
                // does for other tables.
                dbCommandSQL.CommandText = "SELECT @@IDENTITY";
                return Convert.ToInt32(dbCommandSQL.ExecuteScalar());
            }
        }
    }
}
