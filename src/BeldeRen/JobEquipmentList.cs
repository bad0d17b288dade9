using System;
using System.Data.SqlClient ;
using System.Data ;
using BeldeRen.BaseClasses;

namespace BeldeRen
{

	/// <summary>
	/// JobEquipmentList is a collection of JobEquipment objects. 
	/// 	Inheriting from BaseCollection, this class provides a strongly typed,
	/// 	collection based on the BaseCollection base class.	
	/// </summary>
	public class JobEquipmentList : BaseCollection
	{
		/// <summary>
		/// Set by the single-argument constructor, or by a preloading constructor only when Preload
		/// is true. Otherwise it stays 0.
		/// </summary>
		private int JobID;

		/// <summary>Provides a strongly typed indexer for collection access.</summary>
		/// <param name="index">The requested index.</param>
		/// <value>JobEquipment object.</value>
		public JobEquipment this[int index]
		{
			get
			{
				return (JobEquipment) m_Items[index];
			}
		}
        
		/// <summary>Returns the JobEquipment  whose Name matches the argument.</summary>
		/// <param name="Name">The name of the JobEquipment to return.</param>
		/// <returns>JobEquipment object or null.</returns>
		public new JobEquipment ItemByID(string Name) { return (JobEquipment) base.ItemByID(Name); }

		/// <summary>Returns the JobEquipment  whose ID matches the argument.</summary>
		/// <param name="ID">The ID of the JobEquipment  to return.</param>
		/// <returns>JobEquipment  object or null.</returns>
		public new JobEquipment ItemByID(int ID) { return (JobEquipment) base.ItemByID(ID); }

		/// <summary>
		/// Constructs an empty list, to be populated by a SqlDataReader object.
		/// </summary>
		public JobEquipmentList(int JobID)
		{
            this.JobID = JobID;	
		}

        /// <summary>
		/// pre-loading constructor
		/// </summary>
		/// <param name="Preload">Load all active objects</param>
		public JobEquipmentList(bool Preload, int JobID) 
		{ 
			// When Preload is false, neither JobID nor the items are set, so the list is empty and
			// JobID is 0.
			if(Preload)
			{
                this.JobID = JobID;
				Load(JobID);
			} 
		}
		
		public JobEquipmentList(bool Preload, int JobID, int iEquipmentID) 
		{ 
			if(Preload)
			{
				this.JobID = JobID ;
				Load(JobID, iEquipmentID);
			} 
		}

		/// <summary>Retrieve all active JobEquipment List from the database.</summary>
		public int Load(int JobID)
		{
			// Clearing first means a repeat call replaces the contents rather than appending.
			// Errors are traced and swallowed, and the count returned covers only the rows read
			// before the failure, which may be 0.
			base.Clear();
		    SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
                myCommand.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
				myCommand.Connection.Open();
                // Ordering by NAME makes the indexer follow alphabetical order.
                myCommand.CommandText = string.Format("SELECT CDB_JOB_EQUIPMENT_ID, NAME FROM CDB_JOB_EQUIPMENT WHERE CDB_JOB_ID = {0} ORDER BY NAME", JobID);
                SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
                    m_Items.Add(new JobEquipment((int)myReader.GetSqlInt32(0),myReader.GetString(1)));
                myReader.Close();
			}
			catch(Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand = null;
			}
			return m_Items.Count;
		}
		
		/// <summary>Retrieve all active JobEquipment List from the database.</summary>
		public int Load(int JobID, int iEquipmentID)
		{
			// Loads only the IDs of rows linking this job to this equipment. Names are left empty,
			// and DISTINCT drops repeated IDs.
			base.Clear();
		    SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
                myCommand.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
				myCommand.Connection.Open();
				
				myCommand.CommandText = string.Format(@"SELECT DISTINCT dbo.CDB_JOB_EQUIPMENT.CDB_JOB_EQUIPMENT_ID
                FROM  dbo.CDB_JOB INNER JOIN
                      dbo.CDB_JOB_EQUIPMENT ON dbo.CDB_JOB.CDB_JOB_ID = dbo.CDB_JOB_EQUIPMENT.CDB_JOB_ID INNER JOIN
                      dbo.CDB_EQUIPMENT ON dbo.CDB_JOB_EQUIPMENT.CDB_EQUIPMENT_ID = dbo.CDB_EQUIPMENT.CDB_EQUIPMENT_ID
                      WHERE dbo.CDB_JOB.CDB_JOB_ID = {0} AND dbo.CDB_EQUIPMENT.CDB_EQUIPMENT_ID = {1}",JobID, iEquipmentID);
				
                SqlDataReader myReader = myCommand.ExecuteReader() ;
				while(myReader.Read())
					m_Items.Add(new JobEquipment((int)myReader.GetSqlInt32(0), "")) ;
                    myReader.Close();
			}
			catch(Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally
			{
				myCommand.Connection.Close() ;
				myCommand = null ;
			}
			return m_Items.Count;
		}

		/// <summary>
		/// Adds a piece of equipment to a job, given the job ID and equipment ID
		/// </summary>
        public JobEquipment Add(int JobID, int EquipmentID)
		{			
			// The connection opens outside the try, so a failure to open reaches the caller.
			// Failures of the statements themselves go to m_StatusMessage instead.
			SqlConnection mySqlConnection = new SqlConnection() ;
			mySqlConnection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
			SqlCommand mySqlCommand = new SqlCommand() ;
			mySqlCommand.Connection = mySqlConnection ;
			mySqlConnection.Open() ;
			
			JobEquipment oNew = null;
								
			try
			{	
                
				// NAME and CDB_PARAMETER_ID are copied from the equipment master, QTY starts at 0,
				// and a null parameter becomes 0. If no equipment row matches, nothing is
				// inserted, and no identity is read.
				mySqlCommand.CommandText = string.Format(@"INSERT INTO CDB_JOB_EQUIPMENT (NAME, CDB_JOB_ID, CDB_EQUIPMENT_ID, QTY, CDB_PARAMETER_ID) SELECT NAME, {0}, {1}, 0, ISNULL(CDB_PARAMETER_ID, 0) FROM CDB_EQUIPMENT WHERE CDB_EQUIPMENT_ID = {1}", JobID, EquipmentID);
				if (mySqlCommand.ExecuteNonQuery() > 0)
				{
				/* Get last inserted record Identity value */
				mySqlCommand.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				int iMaxVal = Convert.ToInt32(mySqlCommand.ExecuteScalar().ToString()) ;
				oNew = new JobEquipment(iMaxVal, m_UserContextID);
				m_Items.Add(oNew) ;
				}
			}
			catch(Exception e)
			{
				m_StatusMessage = e.Message + ": " + mySqlCommand.CommandText ;
			}
			mySqlConnection.Close();
			mySqlCommand = null ;
			mySqlConnection = null ;
			// Returns the new row, or null when nothing was inserted or the insert failed.
			return oNew;
		}
	
	}
}
