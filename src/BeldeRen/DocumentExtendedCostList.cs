/*
 * Holds a list of DocumentExtendedCost items backed by the DOCUMENT_EXTENDED_COST table. Each Load
 * overload clears the list and then selects only row IDs, with narrower filters in turn: all rows,
 * then vendor, then vendor and document, then vendor, document and currency. Each ID is wrapped in
 * an item with an empty name, so column values are fetched later through that item's properties.
 * Add inserts a row and appends its item without clearing. Remove deletes a row and, on success,
 * empties the whole in-memory list. Load failures are only traced, while Add and Remove report
 * failures through m_StatusMessage.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Web.Security;

using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// Collection of document extended costs.
    /// </summary>
    public class DocumentExtendedCostList : BaseClasses.BaseCollection
    {
        /// <summary>
        /// Casts the base list entry. Every entry this class adds is a DocumentExtendedCost.
        /// </summary>
        public DocumentExtendedCost this[int index]
        {
            get
            {
                return (DocumentExtendedCost)m_Items[index];
            }
        }

        public DocumentExtendedCost ItemByID(String Name)
        {
            return (DocumentExtendedCost)base.ItemByID(Name);
        }

        public DocumentExtendedCost ItemByID(int ID)
        {
            return (DocumentExtendedCost)base.ItemByID(ID);
        }

        /// <summary>
        /// With isPreload false the list stays empty until one of the Load overloads is called.
        /// </summary>
        public DocumentExtendedCostList(bool isPreload)
        {
            if (isPreload)
            {
                Load();
            }
        }

        /// <summary>
        /// Declared with new, so it hides the base Load rather than overriding it. A call made
        /// through a BaseCollection reference runs the base version instead.
        /// </summary>
        new public int Load()
        {
            // The list is cleared before querying, so a failed query leaves it empty or partly
            // filled, never holding items from an earlier load.
            base.Clear();

            SqlCommand sqlCmd = new SqlCommand();
            try
            {
                sqlCmd.Connection = new SqlConnection();
                sqlCmd.Connection.ConnectionString = Globals.ConnectionString;
                sqlCmd.Connection.Open();


                sqlCmd.CommandText = "SELECT TOP 100 PERCENT DOCUMENT_EXTENDED_COST_ID FROM DOCUMENT_EXTENDED_COST";
                SqlDataReader sqlDR = sqlCmd.ExecuteReader();

                while (sqlDR.Read())
                {
                    m_Items.Add(new DocumentExtendedCost(sqlDR.GetInt32(0), ""));
                }

                sqlDR.Close();
            }
            catch (Exception ex)
            {
                // The exception is only traced, so the caller sees nothing but the count. For
                // example, a failed Open returns 0.
                BeldeRen.Debug.Trace(ex.Message);
            }
            finally
            {
                sqlCmd.Connection.Close();
                sqlCmd = null;
            }

            // Returns the number of rows read, which is also the new size of the list.
            return m_Items.Count;
        }

        /// <summary>
        /// Load the records of a vendor
        /// </summary>
        /// <returns>The number of loaded records</returns>
        public int Load(int iVendorID)
        {
            base.Clear();

            SqlCommand sqlCmd = new SqlCommand();
            try
            {
                sqlCmd.Connection = new SqlConnection();
                sqlCmd.Connection.ConnectionString = Globals.ConnectionString;
                sqlCmd.Connection.Open();


                // The integer is formatted directly into the SQL. For example, vendor 42 gives
                // "WHERE VENDOR_ID = 42".
                sqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT DOCUMENT_EXTENDED_COST_ID FROM DOCUMENT_EXTENDED_COST WHERE VENDOR_ID = {0}", iVendorID);
                SqlDataReader sqlDR = sqlCmd.ExecuteReader();

                while (sqlDR.Read())
                {
                    m_Items.Add(new DocumentExtendedCost(sqlDR.GetInt32(0), ""));
                }

                sqlDR.Close();
            }
            catch (Exception ex)
            {
                BeldeRen.Debug.Trace(ex.Message);
            }
            finally
            {
                sqlCmd.Connection.Close();
                sqlCmd = null;
            }

            return m_Items.Count;
        }

        /// for document extended cost
        public int Load(int iVendorID, int iDocumentID)
        {
            base.Clear();

            SqlCommand sqlCmd = new SqlCommand();
            try
            {
                sqlCmd.Connection = new SqlConnection();
                sqlCmd.Connection.ConnectionString = Globals.ConnectionString;
                sqlCmd.Connection.Open();


                // Narrows the vendor filter to one document. The clearing, tracing and return of
                // the count work as in the other overloads.
                sqlCmd.CommandText = string.Format("SELECT TOP 100 PERCENT DOCUMENT_EXTENDED_COST_ID FROM DOCUMENT_EXTENDED_COST WHERE VENDOR_ID = {0} AND DOCUMENT_ID = {1}", iVendorID, iDocumentID);
                SqlDataReader sqlDR = sqlCmd.ExecuteReader();

                while (sqlDR.Read())
                {
                    m_Items.Add(new DocumentExtendedCost(sqlDR.GetInt32(0), ""));
                }

                sqlDR.Close();
            }
            catch (Exception ex)
            {
                BeldeRen.Debug.Trace(ex.Message);
            }
            finally
            {
                sqlCmd.Connection.Close();
                sqlCmd = null;
            }

            return m_Items.Count;
        }

        public int Load(int iVendorID, int iDocumentID, int iCurrencyID)
        {
            base.Clear();

            SqlCommand sqlCmd = new SqlCommand();
            try
            {
                sqlCmd.Connection = new SqlConnection();
                sqlCmd.Connection.ConnectionString = Globals.ConnectionString;
                sqlCmd.Connection.Open();


                // Same filter as above plus CURRENCY_ID. Arguments 4, 10, 2 give VENDOR_ID = 4 AND
                // DOCUMENT_ID = 10 AND CURRENCY_ID = 2.
                sqlCmd.CommandText = string.Format(@"SELECT TOP 100 PERCENT DOCUMENT_EXTENDED_COST_ID FROM DOCUMENT_EXTENDED_COST 
                                                WHERE VENDOR_ID = {0} AND DOCUMENT_ID = {1} AND CURRENCY_ID = {2}", iVendorID, iDocumentID, iCurrencyID);

                SqlDataReader sqlDR = sqlCmd.ExecuteReader();

                while (sqlDR.Read())
                {
                    m_Items.Add(new DocumentExtendedCost(sqlDR.GetInt32(0), ""));
                }

                sqlDR.Close();
            }
            catch (Exception ex)
            {
                BeldeRen.Debug.Trace(ex.Message);
            }
            finally
            {
                sqlCmd.Connection.Close();
                sqlCmd = null;
            }

            return m_Items.Count;
        }

        /// <summary>
        /// Open is outside the try, so a connection failure reaches the caller. Errors in the
        /// DELETE are caught and stored in m_StatusMessage instead.
        /// </summary>
        public void Remove(int iID)
        {
            SqlConnection sqlCon = new SqlConnection();
            sqlCon.ConnectionString = Globals.ConnectionString;
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.Connection = sqlCon;
            sqlCon.Open();

            try
            {
                sqlCmd.CommandText = "DELETE FROM DOCUMENT_EXTENDED_COST WHERE(DOCUMENT_EXTENDED_COST_ID = " + iID.ToString() + ")";
                int iRows = sqlCmd.ExecuteNonQuery();
                // When exactly one row is deleted, the whole list is cleared, not just the
                // matching item, and the caller must load again. When no row matches, the list is
                // kept and a status message is set.
                if (iRows == 1)
                {
                    base.Clear();
                }
                else
                {
                    // Message text comes from the "BasePage" global resource file under the key as
                    // written, followed by a space and the ID.
                    m_StatusMessage = System.Web.HttpContext.GetGlobalResourceObject("BasePage", "AttchmentGroupNotRemove").ToString() + " " + iID;
                }
            }
            catch (Exception ex)
            {
                m_StatusMessage = ex.Message + ": " + sqlCmd.CommandText;
            }

            sqlCon.Close();
            sqlCmd = null;
            sqlCon = null;
        }

        /// <summary>
        /// The parameters come in the order vendor, currency, document. The Load overloads take
        /// them as vendor, document, currency.
        /// </summary>
        public DocumentExtendedCost Add(int iVendorID, int iCurrencyID, int iDocumentID)
        {
            SqlConnection sqlCon = new SqlConnection();
            sqlCon.ConnectionString = Globals.ConnectionString;
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.Connection = sqlCon;
            sqlCon.Open();

            try
            {
                sqlCmd.CommandText =
                    string.Format("INSERT INTO DOCUMENT_EXTENDED_COST (VENDOR_ID , CURRENCY_ID, DOCUMENT_ID)  VALUES({0},{1}, {2})",
                    iVendorID, iCurrencyID, iDocumentID);
                sqlCmd.ExecuteNonQuery();

                // The new row's ID is read back as this insert's identity (@@IDENTITY on the same
                // connection).
                sqlCmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";

                // ExecuteScalar returns the identity as a numeric object. It is turned into a
                // string and then into an int.
                int iID = Convert.ToInt32(sqlCmd.ExecuteScalar().ToString());
                // The new item is appended to whatever the list already holds, so the list can mix
                // rows from different Load filters.
                m_Items.Add(new DocumentExtendedCost(iID, ""));
            }
            catch (Exception ex)
            {
                // The connection is closed and null returned right away, and no item is added.
                m_StatusMessage = ex.Message + ": " + sqlCmd.CommandText;
                sqlCon.Close();
                return null;
            }

            sqlCon.Close();

            sqlCmd = null;
            sqlCon = null;

            // If the insert or read-back failed, null was returned above.
            if (m_Items.Count > 0)
                return (DocumentExtendedCost)m_Items[m_Items.Count - 1];
            else
                return null;
        }

    }

}
