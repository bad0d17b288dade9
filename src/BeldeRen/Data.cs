/*
 * Reads and writes rows of the DATA table. A DataList collection loads, inserts and deletes rows,
 * and each Data object stands for one row by its DATA_ID. Inserts, removals and copies come in
 * pairs: the public overload opens its own connection and serializable transaction, then calls the
 * overload that takes a SqlCommand, which does the SQL work on that command. This lets callers run
 * several steps in one transaction. The typed column values on Data are read and written through
 * BaseObject helpers, which are given the column name and the table name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{    
    /// <summary>
    /// List of type Data
    /// </summary>
    public class DataList : BaseCollection
    {
        /// <summary>
        /// The cast assumes every entry in m_Items is a Data, which holds for the entries added by
        /// Load and Add in this class.
        /// </summary>
        public Data this[int index]
        {
            get { return (Data)m_Items[index]; }
        }

        public Data ItemByID(string Name)
        {
            return (Data)base.ItemByID(Name);
        }

        public Data ItemByID(int ID)
        {
            return (Data)base.ItemByID(ID);
        }

        public DataList() : base() { }

        /// <summary>
        /// Passing true fills the list from the database straight away, so the caller does not need
        /// to call Load.
        /// </summary>
        public DataList(bool Preload)
            : base()
        {
            if (Preload) this.Load();
        }

        /// <summary>
        /// Clears the list, then adds one Data per DATA_ID, built from the ID and this list's user
        /// context. On an exception the message goes to m_StatusMessage and the returned count
        /// covers only the rows read before the failure.
        /// </summary>
        internal int Load()
        {
            this.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                // TOP 100 PERCENT returns all rows, and with no ORDER BY the query sets no row
                // order.
                cmd.CommandText = "SELECT TOP 100 PERCENT DATA_ID FROM DATA";

                SqlDataReader reader;
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
            	    m_Items.Add(new Data(reader.GetInt32(0), this.m_UserContextID));
                }
                reader.Close();
            }
            catch (Exception exp)
            {
                m_StatusMessage = exp.Message;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// These values are the integer type codes that the internal Add switches on, for example 4
        /// for a DATE insert.
        /// </summary>
        public enum DataTypeOf { TEXT = 1, DECIMAL = 2, MONEY = 3, DATE = 4, PATH = 5, BOOLEAN = 6 }
        /// <summary>
        /// Failures are swallowed here. The result stays null and the transaction is not committed,
        /// so callers must check for null and read the status message set by the inner Add.
        /// </summary>
        public Data Add(int iDataTypeOf, string strValue)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection(Globals.ConnectionString);
            cmd.Connection.Open();
            SqlTransaction Trans = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
            cmd.Transaction = Trans;
            Data eData = null;
            try
            {
                eData = this.Add(iDataTypeOf, strValue, cmd);
                Trans.Commit();
            }
            catch
            {
            }
            cmd.Connection.Close();
            cmd.Dispose();
            return eData;
        }

        /// <summary>
        /// Runs on the caller's command, connection and transaction. The INSERT gives a value to
        /// exactly one column, chosen by the type code.
        /// </summary>
        internal Data Add(int iDataTypeOf, string strValue, SqlCommand cmd)
        {
            try
            {
                string strSQL = "";
                SqlParameter prmValue = null;
                int iID = 0;
                switch (iDataTypeOf)
                {
                    case (int)DataTypeOf.TEXT:
                        {
                            strSQL = "INSERT INTO DATA ([TEXT]) VALUES (@Value)";
                            // A null TEXT value is stored as SQL NULL through DBNull, unlike PATH,
                            // which stores an empty string.
                            prmValue = new SqlParameter("@Value", strValue == null ? (object)DBNull.Value : strValue);
                            break;
                        }
                    case (int)DataTypeOf.DECIMAL:
                        {
                            // Null becomes 0. The value is parsed to decimal and then formatted
                            // with the invariant culture, so the SQL literal always uses '.' as
                            // the decimal separator, for example 12.5 becomes "12.5".
                            if (strValue == null) strValue = "0";
                            strSQL = string.Format(System.Globalization.CultureInfo.InvariantCulture, "INSERT INTO DATA ([DECIMAL]) VALUES ({0})", System.Convert.ToDecimal(strValue));
                            break;
                        }
                    case (int)DataTypeOf.MONEY:
                        {
                            if (strValue == null) strValue = "0";
                            strSQL = string.Format(System.Globalization.CultureInfo.InvariantCulture, "INSERT INTO DATA ([MONEY]) VALUES ({0})", System.Convert.ToDecimal(strValue));
                            break;
                        }
                    case (int)DataTypeOf.DATE:
                        {
                            if (strValue == null)
                            {
                                strSQL = "INSERT INTO DATA ([DATE]) VALUES (NULL)";
                            }
                            else
                            {
                                // The parsed date is written as a yyyy-MM-ddTHH:mm:ss literal
                                // inside quotes. A null value inserts NULL instead.
                                strSQL = string.Format("INSERT INTO DATA ([DATE]) VALUES ('{0:yyyy-MM-ddTHH:mm:ss}')", Convert.ToDateTime(strValue));
                            }
                            break;
                        }
                    case (int)DataTypeOf.PATH:
                        {
                            // PATH values go into the ATTACHMENT column, and null is turned into
                            // an empty string.
                            if (strValue == null) strValue = "";
                            strSQL = "INSERT INTO DATA ([ATTACHMENT]) VALUES (@Value)";
                            prmValue = new SqlParameter("@Value", strValue);
                            break;
                        }
                    case (int)DataTypeOf.BOOLEAN:
                        {
                            if (strValue == null) strValue = "false";
                            // Only the string "false", in any letter case, stores 0. Any other
                            // text, such as "no" or "0", stores 1, and null counts as "false".
                            if (strValue.ToLower() == "false")
                            {
                                strSQL = string.Format("INSERT INTO DATA ([BOOLEAN]) VALUES ({0})", 0);
                            }
                            else
                            {
                                strSQL = string.Format("INSERT INTO DATA ([BOOLEAN]) VALUES ({0})", 1);
                            }
                            break;
                        }

                    // For an unknown type code strSQL stays empty, so the method returns null
                    // without touching the database.
                    default:
                        break;
             }
                if (strSQL != "")
                {
                    // SCOPE_IDENTITY in the same batch returns the DATA_ID of the row just
                    // inserted. The parameters are cleared before and after the call so that no
                    // parameter is left over on the shared command.
                    cmd.CommandText = strSQL + "; SELECT SCOPE_IDENTITY() AS MAXVAL";
                    cmd.Parameters.Clear();
                    if (prmValue != null) cmd.Parameters.Add(prmValue);
                    // SCOPE_IDENTITY comes back as a numeric value, so it is turned into a string
                    // and then parsed, for example 42 becomes "42" and then 42.
                    iID = System.Convert.ToInt32(cmd.ExecuteScalar().ToString());
                    cmd.Parameters.Clear();
                }
                else
                {
                    return null;
                }
                // The new row's DATA_ID is the identity returned by the INSERT batch above.
                Data eData = new Data(iID, this.m_UserContextID);
                m_Items.Add(eData);
            }
            catch (Exception exp)
            {
                // The failing SQL text is added to the status message and the exception is
                // rethrown, so the public Add can leave the transaction uncommitted.
                this.m_StatusMessage = exp.Message + ": " + cmd.CommandText;
                throw;
            }

            // The last item is the Data added just above.
            if (m_Items.Count > 0) return (Data)m_Items[m_Items.Count-1];
            return null;
        }

        /// <summary>
        /// Commits only when the inner Remove deleted exactly one row, and rolls back otherwise.
        /// </summary>
        public bool Remove(int iID)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection(Globals.ConnectionString);
            cmd.Connection.Open();
            SqlTransaction Trans = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
            cmd.Transaction = Trans;

            bool bResult = this.Remove(iID, cmd);
            if (bResult == true) 
                cmd.Transaction.Commit();
            else 
                cmd.Transaction.Rollback();

            cmd.Connection.Close();
            cmd.Dispose();
            return bResult;
        }

        internal bool Remove(int iID, SqlCommand cmd)
        {
            bool bResult = false;
            
            try
            {
                // iID is an int, so it is formatted straight into the statement.
                cmd.CommandText = string.Format("DELETE FROM DATA WHERE DATA_ID = {0}", iID);
                int iRowsAffected = cmd.ExecuteNonQuery();
                if (iRowsAffected == 1)
                {
                    bResult = true;
                    // After a successful delete the whole list is cleared, not just the removed
                    // item, so callers must call Load again to see the remaining rows.
                    this.Clear();
                }
                else
                {
                    // When zero rows or more than one row were affected, a localized message with
                    // the ID appended is stored.
                    m_StatusMessage = Globals.GetBasePageString("AttchmentGroupNotRemove") + " " +
                        iID;
                }
            }
            catch (Exception exp)
            {
                m_StatusMessage = exp.Message + ": " + cmd.CommandText;
                throw;
            }

            return bResult;
        }	
    }

    /// <summary>
    /// Represents a single Data
    /// </summary>
    public class Data : BaseObject
    {
        public Data(int iID, int iUserContextID)
            : base(iID, iUserContextID)
        {
        }

        /// <summary>
        /// Copy uses this constructor with an empty name, so the copy carries no user context.
        /// </summary>
        public Data(int iID, string name) : base(iID, name) {}

        /// <summary>
        /// Runs Copy(cmd) in its own serializable transaction. It commits on success, and on
        /// failure it rolls back and rethrows. The connection is closed in both cases.
        /// </summary>
        public Data Copy()
        {
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            cn.Open();
            SqlTransaction Trans = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
            cmd.Transaction = Trans;
            Data eTagsItem = null;
            try
            {
                eTagsItem = this.Copy(cmd);
                cmd.Transaction.Commit();
            }
            catch
            {
                cmd.Transaction.Rollback();
                throw;
            }
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }
            return eTagsItem;
        }

        /// <summary>
        /// Deletes with no transaction and returns true whatever number of rows was affected.
        /// </summary>
        public bool Delete()
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection(Globals.ConnectionString);
            cmd.Connection.Open();
            cmd.CommandText = string.Format("DELETE FROM DATA WHERE DATA_ID = {0}", this.ID);
            cmd.ExecuteNonQuery();
            cmd.Connection.Close();
            cmd.Dispose();
            return true;
        }

        /// <summary>
        /// INSERT ... SELECT copies the six value columns of this row into a new row, and
        /// SCOPE_IDENTITY gives the new DATA_ID. Any failure is rethrown as an exception whose
        /// message is the SQL text, with the original exception as its inner exception.
        /// </summary>
        public Data Copy(SqlCommand cmd)
        {
            Data eResult = null;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("INSERT INTO [DATA]([TEXT],[DECIMAL],[MONEY],[DATE],[ATTACHMENT],[BOOLEAN])");
                sb.Append(" SELECT [TEXT],[DECIMAL],[MONEY],[DATE],[ATTACHMENT],[BOOLEAN]");
                sb.Append("FROM [DATA] WHERE DATA_ID=" + this.ID.ToString());
                cmd.CommandText = sb.ToString() + "; SELECT SCOPE_IDENTITY() AS MAXVAL";
                int iID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                eResult = new Data(iID, "");
            }
            catch (Exception exp)
            {
                throw new Exception(cmd.CommandText, exp);
            }
            return eResult;
        }

        /// <summary>
        /// Each of these properties maps to one column of the DATA table for this object's ID,
        /// reading and writing through the BaseObject helpers.
        /// </summary>
        public string Text
        {
            get { return this.GetStringProperty("TEXT", "DATA"); }
            set { this.UpdateField("TEXT", "DATA", value); }
        }

        public decimal Decimal
        {
            get { return this.GetDecimalProperty("DECIMAL", "DATA"); }
            set { this.UpdateField("DECIMAL", "DATA", value); }
        }

        public decimal Money
        {
            get { return this.GetDecimalProperty("MONEY", "DATA"); }
            set { this.UpdateField("MONEY", "DATA", value); }
        }


        public DateTime Date
        {
            get { return this.GetDateProperty("DATE", "DATA"); }
            set { this.UpdateField("DATE", "DATA", value); }
        }

        public string Attachment
        {
            get { return this.GetStringProperty("ATTACHMENT", "DATA"); }
            set { this.UpdateField("ATTACHMENT", "DATA", value); }
        }

        public bool Boolean
        {
            get { return this.GetBoolProperty("BOOLEAN", "DATA"); }
            set { this.UpdateField("BOOLEAN", "DATA", value); }
        }
    }

    /// <summary>
    /// Pairs an item ID with a parent heading ID. The class holds the two values and has no other
    /// behaviour.
    /// </summary>
    public class importItem
    {
        public int ItemID;
        public int ParentHeadingID;

        public importItem(int iItemID, int iParentHeadingID)
        {
            this.ItemID = iItemID;
            this.ParentHeadingID = iParentHeadingID;
        }
    }
}
