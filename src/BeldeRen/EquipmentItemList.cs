/*
 * Presents the item rows of one job-equipment record (CDB_EQUIPMENT_ITEM) as a typed collection of
 * EquipmentItem objects that carry only their database IDs. Load clears the collection and
 * rebuilds it from a query sorted by NAME. Remove, CopyToHistory and Add run their SQL directly
 * against the database and leave the in-memory list as it is, so Load must be called again to see
 * what they changed. Each method opens and closes its own connection from
 * Globals.ConnectionString. Load, Remove and CopyToHistory report failures only through
 * Debug.Trace, while Add stores them in m_StatusMessage.
 */
using System;
using System.Data.SqlClient;
using System.Web;

using BeldeRen.BaseClasses ;
using BeldeRen.Utils ;

namespace BeldeRen
{
	/// <summary>
	/// Equipment collection
	/// </summary>
	public class EquipmentItemList:BaseCollection
	{
		/// <summary>
		/// Set by both constructors; the preloading constructor passes the same value on to Load.
		/// </summary>
		int	  JobEquipmentID;
        
        /// <summary>
        /// Casts the base collection's untyped slot; Load only adds EquipmentItem objects, so the
        /// cast holds for anything it loaded.
        /// </summary>
        public EquipmentItem this[int index]{get{return (EquipmentItem)m_Items[index];}}
        
        /// <summary>
        /// Hides the base lookup so callers get an EquipmentItem; the search itself is done by the
        /// base class.
        /// </summary>
        public new EquipmentItem ItemByID(string Name){return (EquipmentItem)base.ItemByID(Name);}
        
        public new EquipmentItem ItemByID (int ID){return (EquipmentItem)base.ItemByID (ID);}
        //---------------------------------------------------------------------
        public EquipmentItemList(int JobEquipmentID):base()
        {
            this.JobEquipmentID	 = JobEquipmentID;
        }

        //---------------------------------------------------------------------
        public EquipmentItemList(bool Preload, int JobEquipmentID):base()
        {
            this.JobEquipmentID	 = JobEquipmentID;
            // Without Preload the collection stays empty until Load is called.
            if (Preload)
                    Load(JobEquipmentID);
        }

        //---------------------------------------------------------------------
        public int Load(int JobEquipmentID)
        {
            // Clearing first means repeated calls rebuild the list instead of appending
            // duplicates.
            base.Clear() ;

            SqlCommand cmd=new SqlCommand();
            try
            {
                cmd.Connection=new SqlConnection();
                cmd.Connection.ConnectionString=Globals.ConnectionString;
                cmd.Connection.Open();
                // Only the IDs are selected, and ORDER BY NAME makes index 0 the item with the
                // alphabetically first name.
                cmd.CommandText =String.Format ("SELECT CDB_EQUIPMENT_ITEM_ID FROM CDB_EQUIPMENT_ITEM WHERE CDB_JOB_EQUIPMENT_ID = {0} ORDER BY NAME",JobEquipmentID);

                SqlDataReader dr = cmd.ExecuteReader();
                // Each row becomes an EquipmentItem built from its ID with an empty name string.
                while(dr.Read()) 
                    m_Items.Add ( new EquipmentItem(dr.GetSqlInt32(0).Value,""));
                dr.Close();
            }
            catch (Exception e)
            {
                // A failure part way through leaves whatever rows were added before it, and the
                // count returned reflects that partial list.
                Debug.Trace(e.Message);
            }
            finally
            {
                // Runs on success and on failure, so the connection is closed either way.
                cmd.Connection.Close();
                cmd = null;
            }

            return m_Items.Count;
        }

        //---------------------------------------------------------------------
        public bool Remove(int JobEquipmentID)
        {
            int Result=0;
            SqlCommand cmd=new SqlCommand();

            try
            {
                cmd.Connection=new SqlConnection();
                cmd.Connection.ConnectionString=Globals.ConnectionString;
                cmd.Connection.Open();
                // Deletes every item row of the given job-equipment ID, not a single item.
                cmd.CommandText =String.Format("DELETE CDB_EQUIPMENT_ITEM WHERE CDB_JOB_EQUIPMENT_ID = {0}",JobEquipmentID);
                // ExecuteNonQuery returns the number of deleted rows, for example 3 when three
                // items were linked.
                Result= cmd.ExecuteNonQuery();
                // Closing again in finally is harmless, because Close on an already closed
                // SqlConnection does nothing.
                cmd.Connection.Close();
            }
            catch (Exception e)
            {
                Debug.Trace(e.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            // True when at least one row was deleted; false when none matched or when the command
            // threw, since Result then stays 0.
            return (Result>0);
        }

        //---------------------------------------------------------------------
        public void CopyToHistory(int JobEquipmentID)
        {
            SqlCommand cmd=new SqlCommand();

            try
            {
                cmd.Connection=new SqlConnection();
                cmd.Connection.ConnectionString=Globals.ConnectionString;
                cmd.Connection.Open();
                // A single INSERT ... SELECT copies the listed columns of every item row for the
                // ID straight into the history table, so no row data passes through this process.
                cmd.CommandText =String.Format ("INSERT INTO CDB_EQUIPMENT_ITEM_HISTORY(CDB_EQUIPMENT_ITEM_ID, CDB_JOB_EQUIPMENT_ID, QTY,UNITPRICE, UPDATE_TIME, UPDATE_BY, DESCRIPTION) SELECT CDB_EQUIPMENT_ITEM_ID, CDB_JOB_EQUIPMENT_ID, QTY,UNITPRICE, UPDATE_TIME, UPDATE_BY, DESCRIPTION FROM CDB_EQUIPMENT_ITEM WHERE CDB_JOB_EQUIPMENT_ID = {0}",JobEquipmentID);
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }
            catch (Exception e)
            {
                // The caller gets no return value or exception, so a failed copy is visible only
                // in the trace.
                Debug.Trace(e.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
        }

        //---------------------------------------------------------------------
        public void Add(int EquipmentID, int JobEquipmentID)
        {
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            // Open is outside the try, so a connection failure throws to the caller instead of
            // being recorded.
            myConnection.Open();
            try
            {
                // Inserts one row per CDB_ITEM row of the equipment, copying its NAME and setting
                // QTY to 0; an equipment with 4 items yields 4 new rows.
                myCommand.CommandText = String.Format("INSERT INTO CDB_EQUIPMENT_ITEM (CDB_JOB_EQUIPMENT_ID, QTY, NAME) SELECT {0}, 0, [NAME] FROM CDB_ITEM WHERE CDB_EQUIPMENT_ID = {1}",JobEquipmentID,EquipmentID);
                myCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Keeps the SQL text with the error message for diagnosis.
                m_StatusMessage = ex.Message + ": " + myCommand.CommandText;
            }

            // There is no finally here; these lines still run after an error, because the catch
            // does not rethrow.
            myConnection.Close();
            myCommand = null;
            myConnection = null;
        }
	}


}
