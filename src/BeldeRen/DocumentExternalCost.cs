/*
 * Lists and creates rows of DOCUMENT_EXTERNAL_COST, which holds external and local cost amounts,
 * their comments, a currency and an evaluation factor for one vendor on one document.
 * DocumentExternalCostList loads row IDs into DocumentExternalCost objects, either for the whole
 * table or for one vendor and document pair, and Add inserts a new row with preset currency and
 * factor values. Each DocumentExternalCost keeps only its ID and name. Every property passes a
 * column name and the table name to the BaseObject helpers, reading through GetIntProperty,
 * GetDecimalProperty, GetStringProperty or GetDateProperty and writing through UpdateField.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// Represents list of DocumentExternalCost objects
    /// </summary>
    public class DocumentExternalCostList : BaseCollection
    {
        #region Properties
        /// <summary>
        /// Returns DocumentExternalCost object by number
        /// </summary>
        /// <param name="index">number in list</param>
        /// <returns>DocumentExternalCost object</returns>
        public DocumentExternalCost this[int index]
        {
            get
            {
                // The index counts positions in the order rows were loaded or added.
                return (DocumentExternalCost)m_Items[index];
            }
        }
        /// <summary>
        /// Returns DocumentExternalCost object by ID
        /// </summary>
        /// <param name="Name">DocumentExternalCost name</param>
        public new DocumentExternalCost ItemByID(string Name)
        {
            // Only casts the result of the base lookup by name.
            return (DocumentExternalCost)base.ItemByID(Name);
        }
        /// <summary>
        /// Return DocumentExternalCost object by ID from m_items hashtable
        /// </summary>
        /// <param name="ID">DocumentExternalCost ID</param>
        public new DocumentExternalCost ItemByID(int ID)
        {
            // Only casts the result of the base lookup by ID.
            return (DocumentExternalCost)base.ItemByID(ID);
        }
        #endregion

        #region Constructor&Destructor
        /// <summary>
        /// Default DocumentExternalCostList Constructor
        /// </summary>
        public DocumentExternalCostList(bool isPreload)
        {
            // With isPreload false the list starts empty; Load or Add fill it later.
            if (isPreload)
                Load();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads all DocumentExternalCosts from database
        /// </summary>
        /// <returns>count of elements</returns>
        public int Load()
        {
            // Clearing first makes each Load replace the list.
            this.Clear();

            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // TOP 100 PERCENT returns every row, so this loads all external costs of all
                // documents.
                cmd.CommandText = "SELECT TOP 100 PERCENT DOCUMENT_EXTERNAL_COST_ID " +
                                  "FROM DOCUMENT_EXTERNAL_COST";
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read()) 
                {
                    // Only the ID is read; the name is always passed as an empty string.
                    m_Items.Add(new DocumentExternalCost(reader.GetSqlInt32(0).Value, "")); 
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                // Errors are only traced; the return value is the count of rows read before the
                // failure.
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Loads only rows where both VENDOR_ID and DOCUMENT_ID match; with no match the list ends
        /// up empty and 0 is returned.
        /// </summary>
        public int Load(int iVendorID, int iDocumentID)
        {
            this.Clear();

            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = string.Format("SELECT TOP 100 PERCENT DOCUMENT_EXTERNAL_COST_ID FROM DOCUMENT_EXTERNAL_COST WHERE VENDOR_ID = {0} AND DOCUMENT_ID = {1}", iVendorID, iDocumentID);
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read()) 
                {
                    m_Items.Add(new DocumentExternalCost(reader.GetSqlInt32(0).Value, ""));
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        public DocumentExternalCost Add(int iVendorID, int iDocumentID)
        {
            DocumentExternalCost added = null;
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            cn.Open();
            try
            {
                Document doc = new Document(iDocumentID, m_UserContextID);
                // A new row starts with OTHER_EXTERNAL_CURRENCY_ID 0 and EVALUATION_FACTOR 1; the
                // other columns get whatever the table supplies. The identity is read back in the
                // same batch.
                cmd.CommandText = string.Format("INSERT INTO DOCUMENT_EXTERNAL_COST (VENDOR_ID, DOCUMENT_ID, OTHER_EXTERNAL_CURRENCY_ID , EVALUATION_FACTOR) VALUES({0}, {1}, 0 ,1); SELECT SCOPE_IDENTITY()", iVendorID, iDocumentID);
                // The identity generated by this insert is taken as the new row's ID.
                int id = Convert.ToInt32(cmd.ExecuteScalar().ToString());

                added = new DocumentExternalCost(id, "");
                // The new object is appended to this list as well as returned.
                m_Items.Add(added);
            }
            catch (Exception ex)
            {
                // The error is recorded with the failing SQL and not rethrown.
                m_StatusMessage = ex.Message + ": " + cmd.CommandText;
            }
            // Reached on success and on failure alike, so the connection is closed either way.
            cn.Close();
            cmd = null;
            cn = null;

            // If the insert throws, nothing is appended. This then returns null.
            return added;
        }
        #endregion Methods
    }

    /// <summary>
    /// This class represents DocumentExternalCost object 
    /// </summary>
    public class DocumentExternalCost : BaseObject
    {
        #region Constructor&Destructor
        /// <summary>
        /// Default DocumentExternalCost Constructor
        /// </summary>
        public DocumentExternalCost(int iID, string name) : base(iID, name)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// The setter writes DOCUMENT_ID, so it moves this cost row to another document.
        /// </summary>
        public int DocumentID
        {
            get
            {
                return GetIntProperty("DOCUMENT_ID", "DOCUMENT_EXTERNAL_COST");
            }
            set
            {
                UpdateField("DOCUMENT_ID", "DOCUMENT_EXTERNAL_COST", value);
            }
        }
        /// <summary>
        /// The setter writes VENDOR_ID, which together with DOCUMENT_ID decides whether the
        /// filtered Load returns this row.
        /// </summary>
        public int VendorID
        {
            get
            {
                return GetIntProperty("VENDOR_ID ", "DOCUMENT_EXTERNAL_COST");
            }
            set
            {
                UpdateField("VENDOR_ID ", "DOCUMENT_EXTERNAL_COST", value);
            }
        }
        /// <summary>
        /// Decimal column read and written with no range check here.
        /// </summary>
        public decimal LocalCompomentMutiplier
        {
            get
            {
                return GetDecimalProperty("LOCAL_COMPONENT_MULTIPLIER", "DOCUMENT_EXTERNAL_COST");
            }
            set
            {
                UpdateField("LOCAL_COMPONENT_MULTIPLIER", "DOCUMENT_EXTERNAL_COST", value);
            }
        }
        public string LocalComMultiplierComments
        {
            get
            {
                return GetStringProperty("LOCAL_COM_MULTIPLIER_COMMENTS", "DOCUMENT_EXTERNAL_COST");
            }
            set
            {
                UpdateField("LOCAL_COM_MULTIPLIER_COMMENTS", "DOCUMENT_EXTERNAL_COST", value);
            }
        }
        /// <summary>
        /// Amount stored on the row as given; no conversion happens in this class.
        /// </summary>
        public decimal ExternalLocalCost
        {
            get
            {
                return GetDecimalProperty("EXTERNAL_LOCAL_COST", "DOCUMENT_EXTERNAL_COST");
            }
            set
            {
                UpdateField("EXTERNAL_LOCAL_COST", "DOCUMENT_EXTERNAL_COST", value);
            }
        }
        public string ExternalCostComments
        {
            get
            {
                return GetStringProperty("EXTERNAL_COST_COMMENTS", "DOCUMENT_EXTERNAL_COST");
            }
            set
            {
                UpdateField("EXTERNAL_COST_COMMENTS", "DOCUMENT_EXTERNAL_COST", value);
            }
        }
        /// <summary>
        /// Amount whose currency is named by OtherExternalCurrencyID.
        /// </summary>
        public decimal OtherExternalCost
        {
            get
            {
                return GetDecimalProperty("OTHER_EXTERNAL_COST ", "DOCUMENT_EXTERNAL_COST");
            }
            set
            {
                UpdateField("OTHER_EXTERNAL_COST ", "DOCUMENT_EXTERNAL_COST", value);
            }
        }
        public string OtherCostComments
        {
            get
            {
                return GetStringProperty("OTHER_COST_COMMENTS ", "DOCUMENT_EXTERNAL_COST");
            }
            set
            {
                UpdateField("OTHER_COST_COMMENTS ", "DOCUMENT_EXTERNAL_COST", value);
            }
        }

        public string GetCurrencyFormat
        {
            get
            {
                // Three format sections cover positive, negative and zero. If GetSymbol returns
                // "$", 1234.5 shows as "$1,234.50", -2 as "-$2.00" and 0 as "$0.00". The currency
                // ID is read from the row on every call.
                return string.Format("{0}#,##0.00;-{0}#,##0.00;{0}0.00", Currency.GetSymbol(this.OtherExternalCurrencyID));
            }
        }

        public string OtherExternalCurrencyFormat
        {
            get
            {
                // Returns the same format string as GetCurrencyFormat.
                return this.GetCurrencyFormat;
            }
        }

        public int OtherExternalCurrencyID
        {
            get
            {
                // Rows created by Add start with the value 0 here.
                return GetIntProperty("OTHER_EXTERNAL_CURRENCY_ID", "DOCUMENT_EXTERNAL_COST");
            }
            set
            {
                UpdateField("OTHER_EXTERNAL_CURRENCY_ID", "DOCUMENT_EXTERNAL_COST", value);
            }
        }
        /// <summary>
        /// Amount stored on the row together with its comments field below.
        /// </summary>
        public decimal OtherLocalCost
        {
            get
            {
                return GetDecimalProperty("OTHER_LOCAL_COST", "DOCUMENT_EXTERNAL_COST");
            }
            set
            {
                UpdateField("OTHER_LOCAL_COST", "DOCUMENT_EXTERNAL_COST", value);
            }
        }
        public string OtherLocalCostComments
        {
            get
            {
                return GetStringProperty("OTHER_LOCAL_COST_COMMENTS", "DOCUMENT_EXTERNAL_COST");
            }
            set
            {
                UpdateField("OTHER_LOCAL_COST_COMMENTS", "DOCUMENT_EXTERNAL_COST", value);
            }
        }
        /// <summary>
        /// Rows created by Add start with the value 1 here.
        /// </summary>
        public decimal EvaluationFactor
        {
            get
            {
                return GetDecimalProperty("EVALUATION_FACTOR", "DOCUMENT_EXTERNAL_COST");
            }
            set
            {
                UpdateField("EVALUATION_FACTOR", "DOCUMENT_EXTERNAL_COST", value);
            }
        }

        /// <summary>
        /// Plain column access; nothing in this class sets it on its own when other fields change.
        /// </summary>
        public int UpdateUserID
        {
            get
            {
                return GetIntProperty("UPDATE_USER_ID", "DOCUMENT_EXTERNAL_COST");
            }
            set
            {
                UpdateField("UPDATE_USER_ID", "DOCUMENT_EXTERNAL_COST", value);
            }
        }
        public DateTime UpdateTime
        {
            get
            {
                // Read as a date through GetDateProperty; nothing in this class sets it on its
                // own.
                return GetDateProperty("UPDATE_TIME", "DOCUMENT_EXTERNAL_COST");
            }
            set
            {
                UpdateField("UPDATE_TIME", "DOCUMENT_EXTERNAL_COST", value);
            }
        }

        #endregion
    }
}
