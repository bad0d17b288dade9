/*
 * Loads and creates a job's equipment rows in the CDB_JOB_EQUIPMENT table.
 * JobEquipementItemList.Load reads every row whose CDB_JOB_ID matches its argument into the
 * inherited m_Items list, one JobEquipmentItem per row built from ID and NAME. Add inserts a
 * placeholder row and appends an item for the new key. Each JobEquipmentItem property reads or
 * writes one column of that table through BaseObject's helpers. Each database method opens and
 * closes its own SqlConnection built from Globals.ConnectionString.
 */
using System;
using System.Diagnostics;
using System.Data;
using System.Data.SqlClient;

using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	/// <summary>
	/// Typed view over BaseCollection: the indexer and both ItemByID overloads cast what the base
	/// returns to JobEquipmentItem.
	/// </summary>
	public class JobEquipementItemList : BaseCollection
	{
        public new JobEquipmentItem this[int index]
        {
            get
            {
                return (JobEquipmentItem)m_Items[index];
            }
        }

        public new JobEquipmentItem ItemByID(string Name)
        {
            return (JobEquipmentItem)base.ItemByID(Name);
        }

        public new JobEquipmentItem ItemByID(int ID)
        {
            return (JobEquipmentItem)base.ItemByID(ID);
        }

        /// <summary>
        /// Read only by the preloading constructor, which passes it to Load; Load and Add take
        /// their IDs as arguments instead.
        /// </summary>
        private int JobEquipmentID;

        //Non-Populating_Constructor
        public JobEquipementItemList(int JobEquipmentID)
        {
            // Stores the ID without touching the database; Load must be called to fill the list.
            this.JobEquipmentID = JobEquipmentID;
        }
        
        //Populating_Constructor[only use BY THIS object!!!!!!!
        public JobEquipementItemList(bool Preload, int JobID)
        {
            // With Preload false nothing is stored or loaded, and the field stays 0.
            if (Preload)
            {
                JobEquipmentID = JobID;
                Load(JobEquipmentID);
            }
        }
   
		public int Load(int JobEquipmentID)
		{
            /* You may think this is weird, but actually it is essential.  In Web
            * Environments, you can't rely on the destructor to clean up the
            * heavy database connections, especially if they are opened via a
            * recordset.  So lets be savvy and clean up the interface!
            */

            base.Clear();

			SqlCommand objRecordset = new SqlCommand();

			try
			{
                objRecordset.Connection = new SqlConnection();
                objRecordset.Connection.ConnectionString = Globals.ConnectionString;
                objRecordset.Connection.Open();

				// The argument is matched against CDB_JOB_ID, so this selects all equipment rows
				// of one job. Only ID and NAME are fetched; the other columns are reached through
				// the item properties.
				objRecordset.CommandText = string.Format("SELECT CDB_JOB_EQUIPMENT_ID, NAME FROM CDB_JOB_EQUIPMENT WHERE CDB_JOB_ID = {0}", JobEquipmentID);

				SqlDataReader processedData = objRecordset.ExecuteReader();

				while(processedData.Read())
				{
                    // The (int, string) constructor is used so each item carries the name from
                    // this query.
                    m_Items.Add(new JobEquipmentItem((int)processedData.GetSqlInt32(0), processedData.GetString(1)));
				}

				processedData.Close();
			}
            catch (Exception ex)
            {
                // A failure is only traced. Rows read before it stay in the list, and their count
                // is still returned.
                Debug.Trace(ex.Message);
            }
			finally
			{
                objRecordset.Connection.Close();
				objRecordset = null;
			}

			return m_Items.Count;
		}

        /// <summary>
        /// Inserts a placeholder row with QTY 0 and takes the new ID from the identity it generated. On
        /// failure the message and SQL go to m_StatusMessage, and null is returned.
        /// </summary>
        public JobEquipmentItem Add(int JobID)
        {
            SqlConnection objConnection = new SqlConnection();
            objConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConnection;

            // Open runs before the try, so a connection failure goes to the caller and is not
            // recorded in m_StatusMessage.
            objConnection.Open();

            try
            {
                objCommand.CommandText = string.Format("INSERT INTO CDB_JOB_EQUIPMENT (NAME, CDB_JOB_ID, QTY) VALUES('New Job Equipment Item', {0}, 0); SELECT SCOPE_IDENTITY() AS MAXVAL", JobID);
                // ExecuteScalar yields the identity as a decimal, and converting through its
                // string turns, e.g., 42 into the int 42.
                int iNewID = Convert.ToInt32(objCommand.ExecuteScalar().ToString());

                // Built with the user context instead of a name, unlike the items Load creates.
                m_Items.Add(new JobEquipmentItem(iNewID, m_UserContextID));
            }
            catch (Exception exc)
            {
                m_StatusMessage = exc.Message + ": " + objCommand.CommandText;
                objConnection.Close();
                return null;
            }

            objConnection.Close();

            objCommand = null;
            objConnection = null;

            // After a successful insert the new item is the last entry, so it is the one returned.
            if (m_Items.Count > 0)
            {
                return (JobEquipmentItem)m_Items[m_Items.Count - 1];
            }
            else
            {
                return null;
            }
        }
	}


	public class JobEquipmentItem : BaseObject
	{
        /// <summary>
        /// Used by Add for a freshly inserted row whose name is still the placeholder.
        /// </summary>
        public JobEquipmentItem(int ID, int iUserContextID)
            : base(ID, iUserContextID)
        {
        }

        /// <summary>
        /// Used by Load, which already has the row's NAME.
        /// </summary>
        public JobEquipmentItem(int ID, string Name)
            : base(ID, Name)
        {
        }

        /// <summary>
        /// Each property passes its column and the CDB_JOB_EQUIPMENT table name to the BaseObject
        /// helpers. Getters read through the typed Get...Property calls, and setters write through
        /// UpdateField.
        /// </summary>
        public decimal QTY
        {
            get
            {
                return GetDecimalProperty("QTY", "CDB_JOB_EQUIPMENT");
            }
            set
            {
                UpdateField("QTY", "CDB_JOB_EQUIPMENT", value);
            }
        }

        public string Description
        {
            get
            {
                return GetStringProperty("DESCRIPTION", "CDB_JOB_EQUIPMENT");
            }
            set
            {
                UpdateField("DESCRIPTION", "CDB_JOB_EQUIPMENT", value);
            }
        }

        public int CDBParameterID
        {
            get
            {
                return GetIntProperty("CDB_PARAMETER_ID", "CDB_JOB_EQUIPMENT");
            }
            set
            {
                UpdateField("CDB_PARAMETER_ID", "CDB_JOB_EQUIPMENT", value);
            }
        }

        public decimal ParameterValue
        {
            get
            {
                return GetDecimalProperty("PARAMETER_VALUE", "CDB_JOB_EQUIPMENT");
            }
            set
            {
                UpdateField("PARAMETER_VALUE", "CDB_JOB_EQUIPMENT", value);
            }
        }
	}
}
