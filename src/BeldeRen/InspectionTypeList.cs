/*
 * Keeps the INSPECTION_TYPE table in step with an in-memory collection. The constructor calls
 * Load, so every new list reads all rows at once. AddInspectionType inserts a row with a localized
 * default name and appends the matching object. Remove deletes a type only when no inspection or
 * history row uses it. Every database error is traced and swallowed, so callers learn of failure
 * only through the return value.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Resources;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{



    public class InspectionTypeList : BaseCollection
    {
      /// <summary>
      /// A null result from the base lookup passes through the cast as null.
      /// </summary>
      public new InspectionType ItemByID(string Name)
        {
            return (InspectionType)base.ItemByID(Name);
        }

        public InspectionTypeList()
        {
            Load();
        }
        /// <summary>
        /// Returns the number of items held after the read, so a failed read yields however many
        /// rows were added before the error.
        /// </summary>
        public int Load()
        {
            // Clearing first keeps repeated calls from duplicating items.
            base.Clear();
            System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand();
            try
            {
                myCommand.Connection = new System.Data.SqlClient.SqlConnection();
                myCommand.Connection.ConnectionString = Globals.ConnectionString;
                myCommand.Connection.Open();
                myCommand.CommandText = "SELECT TOP 100 PERCENT INSPECTION_TYPE_ID, NAME FROM INSPECTION_TYPE";
                System.Data.SqlClient.SqlDataReader myReader = myCommand.ExecuteReader();
                while (myReader.Read())
                {
                    // A NULL in either column throws here, which ends the loop and keeps only the
                    // rows read so far.
                    m_Items.Add(new InspectionType((int)myReader.GetSqlInt32(0), myReader.GetString(1)));
                }
                myReader.Close();
            }
            catch (Exception e)
            {
                Debug.Trace(e.Message);
            }
            finally
            {
                // Runs after success or failure, so the connection is released either way.
                myCommand.Connection.Close();
                myCommand = null;
            }
            return m_Items.Count;
        }
        /// <summary>
        /// Returns the new object, or null if the insert or the identity read fails.
        /// </summary>
        public InspectionType AddInspectionType()
        {
            System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection();
            myConnection.ConnectionString = Globals.ConnectionString;
            System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand();
            myCommand.Connection = myConnection;
            // Open sits outside the try, so a connection failure reaches the caller as an
            // exception instead of a null return.
            myConnection.Open();
            
            try
            {
                myCommand.CommandText = "INSERT INTO INSPECTION_TYPE (NAME) VALUES(@NAME)";
                myCommand.Parameters.AddWithValue("@NAME", Globals.GetBasePageString("InspectionProtocol.New"));
                myCommand.ExecuteNonQuery();

                // The new row's ID is the insert's identity, read on the same connection.
                myCommand.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                int iID = Convert.ToInt32(myCommand.ExecuteScalar().ToString());

                // If the resource lookup returns null, the in-memory object gets an empty name.
                m_Items.Add(new InspectionType(iID, Globals.GetBasePageString("InspectionProtocol.New") ?? ""));
            }
            catch (Exception e)
            {
                Debug.Trace(e.Message);
                myConnection.Close();
                return null;
            }

            myConnection.Close();
            myCommand = null;
            myConnection = null;
            // If the insert fails, null has already been returned above.
            if (m_Items.Count > 0)
                return (InspectionType) (m_Items[m_Items.Count - 1]);
            else
                return null;
        }
        /// <summary>
        /// Returns true only when the type was deleted, and false when it is still referenced or an
        /// error occurred.
        /// </summary>
        public bool Remove(int iID)
        {
            bool bRes = true;

            System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection();
            myConnection.ConnectionString = Globals.ConnectionString;
            System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            int i = 0;
            try
            {
                // This single @ID parameter serves all four commands below.
                myCommand.Parameters.AddWithValue("@ID", iID);
                myCommand.CommandText = "SELECT COUNT(*) FROM dbo.INSPECTION WHERE INSPECTION_TYPE_ID=@ID";
                i = (int)myCommand.ExecuteScalar();
                if (i > 0)
                    bRes = false;

                myCommand.CommandText = "SELECT COUNT(*) FROM dbo.INSPECTION_HISTORY WHERE INSPECTION_TYPE_ID=@ID";
                i = (int)myCommand.ExecuteScalar();
                if (i > 0)
                    bRes = false;


                // Both reference counts are checked before anything is deleted, so one matching
                // row in either table blocks removal.
                if (bRes == true)
                {
                    // The CLASS rows and the type row are deleted in one serializable transaction
                    // and committed together.
                    System.Data.SqlClient.SqlTransaction myTransaction = myCommand.Connection.BeginTransaction(System.Data.IsolationLevel.Serializable);
                    myCommand.Transaction = myTransaction;
                    myCommand.CommandText = "DELETE FROM CLASS WHERE(INSPECTION_TYPE_ID = @ID)";
                    myCommand.ExecuteNonQuery();
                    myCommand.CommandText = "DELETE FROM INSPECTION_TYPE WHERE(INSPECTION_TYPE_id = @ID)";
                    myCommand.ExecuteNonQuery();
                    myCommand.Transaction.Commit();
                    return (bRes);
                }
            }
            catch (Exception e)
            {
                // An error in the count queries happens before any transaction exists, so only a
                // failure inside the delete block triggers a rollback.
                if (myCommand.Transaction != null)
                    myCommand.Transaction.Rollback();
                Debug.Trace(e.Message);
                bRes = false;
            }
            finally
            {
                myConnection.Close();
                myCommand = null;
                myConnection = null;

            }
            // Reached when the type is still referenced or after an error, and in both cases bRes
            // is false.
            return (bRes);
        }

    }


}
