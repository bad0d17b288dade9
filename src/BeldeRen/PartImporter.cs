/*
 * Imports part rows from an uploaded spreadsheet or delimited text file into the PART table, using
 * one transaction on the caller's connection. The caller sets ImportFile, DataConnection and the
 * IDs stamped on every row, then calls DoImport, which picks a reader by file extension. XLS files
 * use an ODBC Excel reader with ImportXLS as the fallback, CSV or TXT files use a hand-written
 * comma splitter, and other extensions try both in turn. Each row becomes a parameter set named
 * after its column headers and goes through InsertRow, and a single failed row rolls back the
 * whole batch. Failures collect in a shared error list read through HasError and Errors, and
 * DeleteFileFromDisk closes the ODBC connection before removing the file.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Web;
using System.IO;
using System.Text.RegularExpressions;
using BeldeRen;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// Settings and the error list live on the instance, so it is configured, run with DoImport,
    /// then inspected; every DoImport clears the errors of the previous run.
    /// </summary>
    public class PartImporter
    {
        private string fileToImport;
        private IDbConnection dbConnection;
        private int projectID;

        /// <summary>
        /// Part type written to every inserted row; it defaults to 1, and 0 makes the spreadsheet
        /// path look up or create a type per row from its TYPE column.
        /// </summary>
        private int partTypeID = 1;
        private int vendorID;

        /// <summary>
        /// Written to UPDATE_USER_ID, used as USER_ID of any PART_TYPE created by GetPartID, and
        /// passed to Part after commit; defaults to 1.
        /// </summary>
        private int updateUserID = 1;
        private int m_Specified;

        public PartImporter()
        {
        }

        // actual file to import
        public string ImportFile
        {
            get { return fileToImport; }
            // Stores the trimmed path, so "  a.xls " becomes "a.xls"; null or all-whitespace
            // values throw instead of being kept.
            set
            {
                if (value == null) { throw new ArgumentNullException(); }
                string temp = value.Trim();
                if (temp == String.Empty) { throw new ArgumentException("ImportFile does not allow empty strings."); }
                fileToImport = temp;
            }
        }

        public IDbConnection DataConnection
        {
            get { return dbConnection; }
            // The importer never opens this connection and calls BeginTransaction on it directly,
            // so it is expected to be open before DoImport.
            set
            {
                if (value == null) { throw new ArgumentNullException(); }
                dbConnection = value;
            }
        }

        /// <summary>
        /// Specified/TBS Part
        /// </summary>
        public int Specified
        {
            get { return m_Specified; }
            set { m_Specified = value; }
        }

        public int VendorID
        {
            get { return vendorID; }
            set { vendorID = value; }
        }

        public int PartTypeID
        {
            get { return partTypeID; }
            set { partTypeID = value; }
        }

        public int ProjectID
        {
            get { return projectID; }
            set { projectID = value; }
        }

        public int UpdateUserID
        {
            get { return updateUserID; }
            set { updateUserID = value; }
        }

        public bool DoImport()
        {
            // Both checks throw before the error list is cleared, so errors from an earlier run
            // stay readable when a setting is missing.
            if (DataConnection == null) { throw new ArgumentException("DataConnection not initialized.", "DataConnection"); }
            if (ImportFile == null) { throw new ArgumentException("ImportFile not initialized.", "ImportFile"); }
            errorList.Clear();

            // Example: "Parts.Xls" gives ".Xls" from GetExtension, ".XLS" after ToUpper and "XLS"
            // after trimming the dot; a name without an extension gives an empty string and falls
            // through to the combined attempt below.
            string ExtToImport = (Path.GetExtension(ImportFile)).ToUpper().Trim('.');
            if (ExtToImport == "XLS")
            {
                return DoImportViaDataSource();
            }
            else if ((ExtToImport == "CSV") || (ExtToImport == "TXT"))
            {
                return DoImportViaParsing();
            }

            // if we really don't know what it is, try batch import with XLS first, if error, try parsing
            bool resultDoImport = DoImportViaDataSource();
            // Only a false result, meaning no reader opened or an exception escaped, triggers the
            // text fallback, and the first attempt's errors are dropped so only the parsing errors
            // remain; a true result with row failures is returned as is.
            if (false == resultDoImport)
            {
                	errorList.Clear();

                return DoImportViaParsing();
            }
            return true;
        }

        public bool HasError
        {
            // True when the last DoImport recorded any row or batch failure, including imports
            // that returned true but rolled back.
            get { return errorList.Count > 0; }
        }

        public PartImporterException[] Errors
        {
            // Copies the list into a new typed array, so the caller's array is separate from the
            // internal list.
            get { return (PartImporterException[])errorList.ToArray(typeof(PartImporterException)); }
        }

        protected string ImportSQL
        {
            get
            {
                // Sheet1's header row must name every one of these columns; when the ODBC query
                // cannot run, the reader is null and the ImportXLS route is tried instead.
                return
					"SELECT [TYPE], [NUMBER], [COST], [NAME], [MAN_PARTNO], [MARK_DWG], [SPEC_SIZE], [LOCATIONS], \r\n" +
					"\t\t\t\t\t\t[ORIG_MANUF], [ORIG_MAN_NO], [ORIG_MAN_CONTACT], [DELIVERY_PERIOD], [QTY_UNIT], [QTY_CRANE], [QTY_TOTAL], \r\n" +
					"\t\t\t\t\t\t[REC_SPARE_QTY], [REPLACE_INT_MONTH], [REPLACE_INT_COUNT], [REPLACE_COST], \r\n" +
					"\t\t\t\t\t\t[DETAIL_1], [DETAIL_2], [DETAIL_3], [DETAIL_4], [DETAIL_5], [DETAIL_6], [DETAIL_7], [DETAIL_8], [DETAIL_9], [DETAIL_10], \r\n" +
					"\t\t\t\t\t\t[NUMBER_1], [NUMBER_2], [NUMBER_3], [NUMBER_4], [NUMBER_5], [NUMBER_6], [NUMBER_7], [NUMBER_8], [NUMBER_9], [NUMBER_10], \r\n" +
					"\t\t\t\t\t\t[MONEY_1], [MONEY_2], [MONEY_3], [MONEY_4], [MONEY_5], [MONEY_6], [MONEY_7], [MONEY_8], [MONEY_9], [MONEY_10], \r\n" +
					"\t\t\t\t\t\t[WARRANTY] \r\n" +
					"\t\t\t\t\t\tFROM [Sheet1$]";
            }
        }

        protected string InsertSQL
        {
            get
            {
                // Parameter names match column names because rows are bound by prefixing each
                // source header with @, and the last six parameters come from this object's
                // settings rather than the file. Text values are converted on the server with CAST
                // to money or decimal(18,0). WARRANTY becomes 1 for any value other than 0,
                // including NULL, since NULL = 0 is not true.
                return
					"INSERT INTO PART([NUMBER], [COST], [NAME], [MAN_PARTNO], [MARK_DWG], [SPEC_SIZE], [LOCATIONS], \r\n" +
					"\t\t\t\t\t\t[ORIG_MANUF], [ORIG_MAN_NO], [ORIG_MAN_CONTACT], [DELIVERY_PERIOD], [QTY_UNIT], [QTY_CRANE], [QTY_TOTAL], \r\n" +
					"\t\t\t\t\t\t[REC_SPARE_QTY], [REPLACE_INT_MONTH], [REPLACE_INT_COUNT], [REPLACE_COST], \r\n" +
					"\t\t\t\t\t\t[DETAIL_1], [DETAIL_2], [DETAIL_3], [DETAIL_4], [DETAIL_5], [DETAIL_6], [DETAIL_7], [DETAIL_8], [DETAIL_9], [DETAIL_10], \r\n" +
					"\t\t\t\t\t\t[NUMBER_1], [NUMBER_2], [NUMBER_3], [NUMBER_4], [NUMBER_5], [NUMBER_6], [NUMBER_7], [NUMBER_8], [NUMBER_9], [NUMBER_10], \r\n" +
					"\t\t\t\t\t\t[MONEY_1], [MONEY_2], [MONEY_3], [MONEY_4], [MONEY_5], [MONEY_6], [MONEY_7], [MONEY_8], [MONEY_9], [MONEY_10], \r\n" +
					"\t\t\t\t\t\t[WARRANTY], \r\n" +
					"\t\t\t\t\t\t[PART_TYPE_ID], [UPDATE_TIME], [UPDATE_USER_ID], [PROJECT_ID], [VENDOR_ID], [SPECIFIED]\r\n" +
					"\t\t\t\t\t\t) VALUES (\r\n" +
					"\t\t\t\t\t\t@NUMBER, CAST(@COST AS money), @NAME, @MAN_PARTNO, @MARK_DWG, @SPEC_SIZE, @LOCATIONS, \r\n" +
					"\t\t\t\t\t\t@ORIG_MANUF, @ORIG_MAN_NO, @ORIG_MAN_CONTACT, @DELIVERY_PERIOD, @QTY_UNIT, @QTY_CRANE, @QTY_TOTAL, \r\n" +
					"\t\t\t\t\t\t@REC_SPARE_QTY, @REPLACE_INT_MONTH, @REPLACE_INT_COUNT, CAST(@REPLACE_COST AS money), \r\n" +
					"\t\t\t\t\t\t@DETAIL_1, @DETAIL_2, @DETAIL_3, @DETAIL_4, @DETAIL_5, @DETAIL_6, @DETAIL_7, @DETAIL_8, @DETAIL_9, @DETAIL_10, \r\n" +
					"\t\t\t\t\t\tCAST(@NUMBER_1 as decimal(18,0)), CAST(@NUMBER_2 as decimal(18,0)), CAST(@NUMBER_3 as decimal(18,0)), CAST(@NUMBER_4 as decimal(18,0)), CAST(@NUMBER_5 as decimal(18,0)), \r\n" +
					"\t\t\t\t\t\tCAST(@NUMBER_6 as decimal(18,0)), CAST(@NUMBER_7 as decimal(18,0)), CAST(@NUMBER_8 as decimal(18,0)), CAST(@NUMBER_9 as decimal(18,0)), CAST(@NUMBER_10 as decimal(18,0)), \r\n" +
					"\t\t\t\t\t\tCAST(@MONEY_1 as money), CAST(@MONEY_2 as money), CAST(@MONEY_3 as money), CAST(@MONEY_4 as money), CAST(@MONEY_5 as money), \r\n" +
					"\t\t\t\t\t\tCAST(@MONEY_6 as money), CAST(@MONEY_7 as money), CAST(@MONEY_8 as money), CAST(@MONEY_9 as money), CAST(@MONEY_10 as money), \r\n" +
					"\t\t\t\t\t\tCASE WHEN CAST(@WARRANTY as int) = 0 THEN 0 ELSE 1 END, \r\n" +
					"\t\t\t\t\t\t@PART_TYPE_ID, @UPDATE_TIME, @UPDATE_USER_ID, @PROJECT_ID, @VENDOR_ID, @SPECIFIED)";

            }
        }

        /// <summary>
        /// Each entry is a PartImporterException holding the message, a row number (0 for a failure
        /// of the whole batch) and the original exception.
        /// </summary>
        private ArrayList errorList = new ArrayList();

        /// <summary>
        /// Binds the parameters to the command inside the transaction and runs InsertSQL. Any
        /// exception is recorded with its row number and reported as false rather than thrown, so
        /// callers keep going and collect errors for every row before rolling back. The parameters
        /// stay attached when the caller reuses the command for the identity query.
        /// </summary>
        protected bool InsertRow(IDbCommand comm, IDbTransaction trans, IDbDataParameter[] dbParams, int rowNo)
        {
            try
            {
                comm.Transaction = trans;
                comm.CommandText = InsertSQL;
                foreach (IDbDataParameter par in dbParams) { comm.Parameters.Add(par); }
                comm.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                errorList.Add(new PartImporterException(ex.Message, rowNo, ex));
                return false;
            }
        }
        /// <summary>
        /// Creates the parameter from the target command so it belongs to that provider, but does
        /// not add it; InsertRow does the adding.
        /// </summary>
        protected IDbDataParameter CreateParam(IDbCommand dbComm, string name, object val)
        {
            IDbDataParameter param = dbComm.CreateParameter();
            param.ParameterName = name;
            param.Value = val;
            return param;
        }

        /// <summary>
        /// Closes the ODBC pair opened by TryGetODBCReader, and the OLE DB pair, before deleting
        /// the import file; each pair is closed only when both its command and connection fields
        /// are non-null, then reset to null.
        /// </summary>
        public void DeleteFileFromDisk()
        {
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

            File.Delete(fileToImport);
        }

        /// <summary>
        /// Fields rather than locals so DeleteFileFromDisk can close them after the reader has been
        /// read and closed.
        /// </summary>
        private OdbcConnection dbConn = null;
        private OdbcCommand dbComm = null;

        /// <summary>
        /// Opens the file through the Excel ODBC driver and runs ImportSQL; any failure while
        /// connecting or querying yields null so the caller moves on to the next reader.
        /// </summary>
        protected IDataReader TryGetODBCReader()
        {
            try
            {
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

        private OleDbConnection dbConn1 = null;
        private OleDbCommand dbComm1 = null;

        /// <summary>
        /// Any exception from ImportXLS becomes null, which DoImportViaDataSource treats as no
        /// reader available.
        /// </summary>
        protected IDataReader TryGetOleDbReader()
        {
            try
            {
                // Sheet1 read as ImportXLS reads it (no Jet provider here): the first sheet row
                // gives the column names, which become the parameter names of InsertSQL.
                ImportXLS sheet = new ImportXLS();
                sheet.ImportFileName = fileToImport;
                return sheet.TryGetOLEReader();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Inserts each spreadsheet row whose NAME and NUMBER are both non-empty, committing only
        /// when every insert succeeded. It returns false only when no reader opened or an exception
        /// escaped, so row failures still return true and show up through HasError. After a commit
        /// each new ID gets a Part carrying the class of the PartType built from partTypeID.
        /// </summary>
        protected bool DoImportViaDataSource()
        {
            IDataReader reader = TryGetODBCReader();
            if (null == reader) { reader = TryGetOleDbReader(); }
            if (null == reader) { return false; }

            PartType PT = new PartType(partTypeID, 0);
            ArrayList insertedParts = new ArrayList();

            IDbTransaction trans = DataConnection.BeginTransaction();
            try
            {
                bool fail = false;
                // rowNo advances only for rows sent to InsertRow, so skipped rows are not counted:
                // the third inserted row is reported as row 3 even if blank rows came before it.
                int rowNo = 1;
                bool PartNE = true;
                int FieldCount = reader.FieldCount;

                while (reader.Read())
                {
                    PartNE = true;
                    IDbCommand command = DataConnection.CreateCommand();
                    ArrayList ParamList = new ArrayList();

                    int tmpPartTypeID = partTypeID;

                    for (int index = 0; index < FieldCount; index++)
                    {
                        // && binds tighter than ||, so the row is skipped when NAME is empty or
                        // NUMBER is empty, and DBNull also prints as an empty string. The break
                        // leaves ParamList partial, but PartNE keeps that row from being inserted.
                        if ((reader.GetName(index) == "NAME") && (reader.GetValue(index).ToString() == "") || (reader.GetName(index) == "NUMBER") && (reader.GetValue(index).ToString() == ""))
                        {
                            PartNE = false;
                            break;
                        }
                        else
                        {
                            // Each column header becomes a parameter name, so a COST column binds
                            // to @COST in InsertSQL.
                            ParamList.Add(CreateParam(command, "@" + reader.GetName(index), reader.GetValue(index)));

                            // With partTypeID 0 the TYPE cell's text is resolved to an ID per row.
                            // GetPartID clears the command's parameters, but the row's values are
                            // not lost because they sit in ParamList until InsertRow adds them.
                            if (reader.GetName(index) == "TYPE" && partTypeID == 0)
                            {
                                tmpPartTypeID = GetPartID(command, trans, reader.GetValue(index).ToString());
                            }
                        }
                    }

                    // A type of 0, from the lookup or the setting, is replaced with 55 before
                    // insert.
                    if (tmpPartTypeID == 0)
                    {
                        tmpPartTypeID = 55;
                    }

                    ParamList.Add(CreateParam(command, "@VENDOR_ID", vendorID));
                    ParamList.Add(CreateParam(command, "@PART_TYPE_ID", tmpPartTypeID));
                    ParamList.Add(CreateParam(command, "@UPDATE_USER_ID", UpdateUserID));
                    ParamList.Add(CreateParam(command, "@PROJECT_ID", this.ProjectID));
                    ParamList.Add(CreateParam(command, "@UPDATE_TIME", Globals.TimeZoneOffSet));
                    ParamList.Add(CreateParam(command, "@SPECIFIED", m_Specified));

                    if (PartNE)
                    {
                        // A failed row sets fail but the loop continues, so every row's error is
                        // collected before the rollback.
                        if (!InsertRow(command, trans, (IDbDataParameter[])ParamList.ToArray(typeof(IDbDataParameter)), rowNo++))
                        {
                            fail = true;
                        }
                        else
                        {
                            // Reuses the same command after the insert and takes the insert's
                            // identity as the new row's ID.
                            command.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                            insertedParts.Add(Convert.ToInt32(command.ExecuteScalar()));
                        }
                    }
                }
                reader.Close();
                reader.Dispose();

                // Any failed row rolls back the whole batch, including PART_TYPE rows that
                // GetPartID created in this transaction.
                if (fail)
                {
                    trans.Rollback();
                }
                else
                {
                    trans.Commit();

                    // Runs after the commit, outside the transaction: each Part is constructed
                    // from its new ID and the user ID, and its ClassID is set from the PartType.
                    foreach (int PartID in insertedParts)
                    {
                        Part temp = new Part(PartID, updateUserID);
                        temp.ClassID = PT.ClassID;

                    }
                }

                return true;

            }
            catch (Exception ex)
            {
                // Row 0 marks a failure of the batch as a whole rather than of one row.
                errorList.Add(new PartImporterException(ex.Message, 0, ex));
                trans.Rollback();
                return false;
            }
        }

        /// <summary>
        /// Returns the PART_TYPE_ID whose NAME equals the given text, or inserts a new PART_TYPE in
        /// the same transaction and returns its identity. Example: a TYPE cell "Motor" not yet in
        /// PART_TYPE leads to an insert, and a later "Motor" row in the same import finds it by
        /// count. Parameters are cleared before and after, so the command is left empty.
        /// </summary>
        private int GetPartID(IDbCommand dbComm, IDbTransaction trans, string Type)
        {
            dbComm.Transaction = trans;
            dbComm.Parameters.Clear();
            dbComm.Parameters.Add(CreateParam(dbComm, "@TYPE_NAME", Type));

            dbComm.CommandText = "SELECT COUNT(*) FROM PART_TYPE WHERE [NAME] = @TYPE_NAME";
            int result = Convert.ToInt32(dbComm.ExecuteScalar());
            if (result > 0)
            {
                dbComm.CommandText = "SELECT TOP 1 PART_TYPE_ID FROM PART_TYPE WHERE [NAME] = @TYPE_NAME";
                result = Convert.ToInt32(dbComm.ExecuteScalar());
            }
            else
            {
                // {0} is updateUserID and {1} is the SQL text from Globals.SqlTimeZoneOffset, both
                // placed straight into the statement, while the type name stays a parameter.
                dbComm.CommandText = String.Format("INSERT INTO PART_TYPE ([NAME], UPDATE_TIME, USER_ID) VALUES(@TYPE_NAME, {1}, {0})", updateUserID, BeldeRen.Utils.Globals.SqlTimeZoneOffset);
                dbComm.ExecuteNonQuery();

                dbComm.CommandText = "SELECT @@IDENTITY";
                result = Convert.ToInt32(dbComm.ExecuteScalar());
            }
            dbComm.Parameters.Clear();
            return result;

        }

        /// <summary>
        /// Reads the whole file into memory first, taking the first line as headers and each later
        /// line as a row. Every row is then inserted in one transaction with partTypeID as set:
        /// there is no TYPE lookup and no skipping of rows with an empty NAME or NUMBER. Commit,
        /// rollback and error rules match DoImportViaDataSource.
        /// </summary>
        protected bool DoImportViaParsing()
        {
            IDbTransaction trans = DataConnection.BeginTransaction();
            try
            {
                bool fail = false;
                StreamReader sr = new StreamReader(ImportFile);
                if (null == sr) { return false; }

                PartType PT = new PartType(partTypeID, 0);
                ArrayList insertedParts = new ArrayList();

                ArrayList headerColumns = new ArrayList();
                ArrayList rows = new ArrayList();
                // Splits on commas followed by an even number of quote characters up to the end of
                // the line, meaning commas outside quoted fields: a,"b,c",d gives a, "b,c" and d.
                Regex rex = new Regex(",(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))");

                bool first = true;
                // Peek returns -1 at the end of the stream, which ends the loop.
                while (sr.Peek() > 0)
                {
                    string line = sr.ReadLine();
                    string[] columns = rex.Split(line);
                    for (int i = 0; i < columns.Length; i++)
                    {
                        string c = columns[i];
                        // A quoted field loses its outer quotes and doubled quotes collapse: "say
                        // ""hi""" becomes say "hi".
                        if (c.Length >= 2 && c.StartsWith("\"") && c.EndsWith("\""))
                        {
                            columns[i] = c.Substring(1, c.Length - 2).Replace("\"\"", "\"");
                        }
                    }
                    if (first)
                    {
                        headerColumns.AddRange(columns);
                        first = false;
                    }
                    else
                    {
                        ArrayList row = new ArrayList();
                        row.AddRange(columns);
                        rows.Add(row);
                    }
                }
                sr.Close();

                int rowNo = 1;

                // An empty or header-only file rolls back and returns false without adding an
                // error, so DoImport returns false while HasError stays false.
                if ((0 == rows.Count) || (0 == headerColumns.Count))
                {
                    trans.Rollback();
                    return false;
                }

                for (int rowIndex = 0; rowIndex < rows.Count; rowIndex++)
                {
                    IDbCommand comm = DataConnection.CreateCommand();
                    ArrayList row = rows[rowIndex] as ArrayList;
                    ArrayList ParamList = new ArrayList();

                    // The header drives the columns, so extra cells in a row are ignored, and a
                    // row shorter than the header throws when indexed, which the catch below turns
                    // into a rollback of the batch. Empty cells become DBNull so the CASTs in
                    // InsertSQL see NULL rather than an empty string.
                    for (int columIndex = 0; columIndex < headerColumns.Count; columIndex++)
                    {
                        string p = headerColumns[columIndex].ToString();
                        object v;
                        if (row[columIndex].ToString() == string.Empty)
                        {
                            v = DBNull.Value;
                        }
                        else
                        {
                            v = row[columIndex];
                        }
                        ParamList.Add(CreateParam(comm, "@" + p, v));
                    }
                    ParamList.Add(CreateParam(comm, "@VENDOR_ID", vendorID));
                    ParamList.Add(CreateParam(comm, "@PART_TYPE_ID", partTypeID));
                    ParamList.Add(CreateParam(comm, "@UPDATE_USER_ID", UpdateUserID));
                    ParamList.Add(CreateParam(comm, "@PROJECT_ID", this.ProjectID));
                    ParamList.Add(CreateParam(comm, "@UPDATE_TIME", Globals.TimeZoneOffSet));
                    ParamList.Add(CreateParam(comm, "@SPECIFIED", m_Specified));

                    if (!InsertRow(comm, trans, (IDbDataParameter[])ParamList.ToArray(typeof(IDbDataParameter)), rowNo++))
                    {
                        fail = true;
                    }
                    else
                    {
                        // The identity of each insert is kept, but the IDs are only used after the
                        // commit below.
                        comm.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                        insertedParts.Add(Convert.ToInt32(comm.ExecuteScalar()));

                    }
                }

                if (fail)
                {
                    trans.Rollback();
                }
                else
                {
                    trans.Commit();

                    foreach (int PartID in insertedParts)
                    {
                        Part temp = new Part(PartID, updateUserID);
                        temp.ClassID = PT.ClassID;
                    }

                }

                // True even after a rollback caused by row failures; callers tell the two cases
                // apart through HasError.
                return true;

            }
            catch (Exception ex)
            {
                // This catch also covers the StreamReader failing to open the file.
                errorList.Add(new PartImporterException(ex.Message, 0, ex));
                trans.Rollback();
                return false;
            }
        }

    }

}
