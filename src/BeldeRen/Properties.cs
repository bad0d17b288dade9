/*
 * Keeps a list of Property items read from the PROPERTY table: all rows, those of one type, or
 * those of one measure. It can also insert and delete rows and offers two static lookups by name,
 * type and measure. Add and Remove each come in two forms. The public form opens its own
 * connection with a serializable transaction. The internal form runs on a command the caller
 * supplies, so several operations can share one transaction. Each Load variant clears the list
 * first, traces failures through Debug.Trace and returns how many items it read.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.Utils;

namespace BeldeRen
{
	public class Properties : BeldeRen.BaseClasses.BaseCollection
	{ 
		public			Property this[int index] { get { return (Property)this.m_Items[index]; } }
		public			Property ItemByID(string Name) { return (Property)base.ItemByID(Name); }
		public			Property ItemByID(int ID) { return (Property)base.ItemByID(ID); }

		public Properties()
		{
		}

		/// <summary>
		/// With Preload set, loads every property right away. iContextUserID goes to the base
		/// constructor.
		/// </summary>
		public Properties(int iContextUserID, bool Preload): base(iContextUserID) 
		{
			if (Preload) Load();			
		}

		/// <summary>
		/// With Preload set, loads only the properties of the given type.
		/// </summary>
		public Properties(int iContextUserID, int iPropertyTypeID, bool Preload): base(iContextUserID) 
		{
			if (Preload) Load(iPropertyTypeID);			
		}

		/// <summary>
		/// Replaces the list with the properties of the given type. If the query fails, it traces
		/// the message and returns the number read before the failure.
		/// </summary>
		public int Load(int iPropertyTypeID) 
		{
			this.Clear();
			SqlCommand sqlCommand = new SqlCommand();
			try
			{
				sqlCommand.Connection = new SqlConnection(Globals.ConnectionString);
				sqlCommand.Connection.Open(); 
				sqlCommand.CommandText = "SELECT TOP 100 PERCENT PROPERTY_ID, NAME FROM PROPERTY WHERE PROPERTY_TYPE_ID = " + iPropertyTypeID; 
				SqlDataReader registry = sqlCommand.ExecuteReader();
				while(registry.Read())
				{
					m_Items.Add(new Property(registry.GetSqlInt32(0).Value, registry.GetString(1)));
				}
				registry.Close();
			}
			catch (Exception objException)
			{
				Debug.Trace(objException.Message);
			}
			finally
			{
				sqlCommand.Connection.Close(); 
				sqlCommand = null;
			}
			return this.m_Items.Count;
		}

		/// <summary>
		/// Works like Load(int) but filters on PROPERTY_MEASURE_ID.
		/// </summary>
		public int LoadByMeasure(int iMeasureID) 
		{
			this.Clear();
			SqlCommand sqlCommand = new SqlCommand();
			try
			{
				sqlCommand.Connection = new SqlConnection(Globals.ConnectionString);
				sqlCommand.Connection.Open(); 
				sqlCommand.CommandText = "SELECT TOP 100 PERCENT PROPERTY_ID, NAME FROM PROPERTY WHERE PROPERTY_MEASURE_ID = " + iMeasureID.ToString(); 
				SqlDataReader registry = sqlCommand.ExecuteReader();
				while(registry.Read())
				{
					m_Items.Add(new Property(registry.GetSqlInt32(0).Value, registry.GetString(1)));
				}
				registry.Close();
			}
			catch (Exception objException)
			{
				Debug.Trace(objException.Message);
			}
			finally
			{
				sqlCommand.Connection.Close(); 
				sqlCommand = null;
			}
			return this.m_Items.Count;
		}

		/// <summary>
		/// Loads every row of PROPERTY, unfiltered.
		/// </summary>
		public int Load() 
		{
			this.Clear();
			SqlCommand sqlCommand = new SqlCommand();
			try
			{
				sqlCommand.Connection = new SqlConnection(Globals.ConnectionString);
				sqlCommand.Connection.Open(); 
				sqlCommand.CommandText = "SELECT TOP 100 PERCENT PROPERTY_ID, NAME FROM PROPERTY"; 
				SqlDataReader registry = sqlCommand.ExecuteReader();
				while(registry.Read())
				{
					m_Items.Add(new Property(registry.GetSqlInt32(0).Value, registry.GetString(1)));
				}
				registry.Close();
			}
			catch (Exception objException)
			{
				Debug.Trace(objException.Message);
			}
			finally
			{
				sqlCommand.Connection.Close(); 
				sqlCommand = null;
			}
			return this.m_Items.Count;
		}

		/// <summary>
		/// Inserts one property of type 1 in its own serializable transaction. The transaction is
		/// committed only if the insert and the identity read succeed. If the internal Add throws,
		/// the error goes no further, nothing is committed and null is returned.
		/// </summary>
		public Property	Add() 
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = new SqlConnection(Globals.ConnectionString);
			cmd.Connection.Open();
			SqlTransaction trans = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
			cmd.Transaction = trans;
			Property property = null;
			try			
			{
				property = Add(1, cmd);
				trans.Commit();
			}
			catch
			{
			}
			cmd.Connection.Close();
			cmd.Dispose();
			return property;
		}

		/// <summary>
		/// Runs on the caller's command and transaction, so the caller decides whether to commit or
		/// roll back. Inserts a row named 'A New Property' with the given type, reads its identity
		/// and appends a matching item. On error it stores the message with the SQL text in
		/// m_StatusMessage and rethrows.
		/// </summary>
		internal Property	Add(int iPropertyTypeID, SqlCommand cmd) 
		{
			try 
			{
				cmd.CommandText = string.Format("INSERT INTO PROPERTY (NAME, PROPERTY_TYPE_ID) VALUES ('A New Property',{0})", iPropertyTypeID);		cmd.ExecuteNonQuery();
				// The new ID is the insert's identity, read on the same command and transaction
				// as the insert.
				cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				int iID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
				Property ctProperty = new Property(iID,"A New Property");
				m_Items.Add(ctProperty);
			} 
			catch(Exception Ex)
			{
				m_StatusMessage = Ex.Message + ": "+ cmd.CommandText;
				throw;
			}

			// Once the append has succeeded the list is never empty, so this returns the item just
			// added.
			if (m_Items.Count <= 0) return null; else return (Property)m_Items[m_Items.Count-1];
		}
		
		/// <summary>
		/// Commits when the internal Remove reports true and rolls back when it reports false. An
		/// exception from that call propagates to the caller.
		/// </summary>
		public bool	Remove(int iID) 
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = new SqlConnection(Globals.ConnectionString);
			cmd.Connection.Open();
			SqlTransaction trans = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
			cmd.Transaction = trans;

			bool bRtn = Remove(iID, cmd);

			if (bRtn)
				cmd.Transaction.Commit();
			else
				cmd.Transaction.Rollback();

			cmd.Connection.Close();
			cmd.Dispose();
			return bRtn;
		}

        /// <summary>
        /// Returns true when at least one PROPERTY row has the given type and measure and a NAME
        /// that matches the pattern. The name is sent as a parameter, with null replaced by an
        /// empty string. Because the match uses LIKE, any % or _ in the name acts as a wildcard.
        /// </summary>
        public static bool IsExist(string name,int propertyType,int propertyMeasure) {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection(Globals.ConnectionString);
            cmd.Connection.Open();
            cmd.CommandText = string.Format("SELECT COUNT(*) FROM dbo.PROPERTY " +
                                            " WHERE NAME LIKE @name AND PROPERTY_TYPE_ID={0} AND PROPERTY_MEASURE_ID={1}",propertyType,propertyMeasure);
            cmd.Parameters.AddWithValue("@name", name ?? string.Empty);
            int count = Convert.ToInt32(cmd.ExecuteScalar().ToString());
            bool result = false;
            if (count > 0) result = true;
            cmd.Connection.Close();
            cmd.Dispose();
            return result;
        }

        /// <summary>
        /// Returns a Property with an empty name, built from the PROPERTY_ID that ExecuteScalar
        /// returns for the first matching row. When no row matches, ExecuteScalar gives null and
        /// ToString throws. The catch traces that error, and the method returns null.
        /// </summary>
        public static Property SearchProperty(string name, int propertyType, int propertyMeasure) { 
            SqlCommand sqlCommand = new SqlCommand();
            try
            {
                sqlCommand.Connection = new SqlConnection(Globals.ConnectionString);
                sqlCommand.Connection.Open();
                sqlCommand.CommandText = string.Format("SELECT PROPERTY_ID FROM dbo.PROPERTY " +
                                            " WHERE NAME LIKE @name AND PROPERTY_TYPE_ID={0} AND PROPERTY_MEASURE_ID={1}", propertyType, propertyMeasure);
                sqlCommand.Parameters.AddWithValue("@name", name ?? string.Empty);
                int count = Convert.ToInt32(sqlCommand.ExecuteScalar().ToString());
                return new Property(count,"");
            }
            catch (Exception objException)
            {
                Debug.Trace(objException.Message);
            }
            finally
            {
                sqlCommand.Connection.Close();
                sqlCommand = null;
            }
            return null;
        }


		/// <summary>
		/// Deletes only when no CLASS_PROPERTY_LINK row refers to the ID and exactly one PROPERTY
		/// row is removed. Otherwise it sets a localized status message ending in the ID and
		/// returns false. For example, ID 7 with two links gives iCount 2, so nothing is deleted
		/// and the result is false.
		/// </summary>
		internal bool	Remove(int iID, SqlCommand cmd) 
		{
			bool bRtn = false;
			try 
			{
				cmd.CommandText = string.Format("SELECT COUNT(PROPERTY_ID) FROM CLASS_PROPERTY_LINK WHERE PROPERTY_ID = {0}", iID);		
				int iCount = Convert.ToInt32(cmd.ExecuteScalar().ToString());
				if (iCount < 1) 
				{
					cmd.CommandText = string.Format("DELETE FROM PROPERTY WHERE PROPERTY_ID = {0}", iID);		
					int iRows = cmd.ExecuteNonQuery();
					if (iRows == 1) 
					{
						bRtn = true;
						// Empties the whole in-memory list instead of removing one item, so
						// callers must call Load again to see the remaining properties.
						this.Clear();
					} 
					else
						m_StatusMessage = Globals.GetBasePageString("AttchmentGroupNotRemove")+" "+iID;				
				} 
				else
					m_StatusMessage = Globals.GetBasePageString("AttchmentGroupNotRemove")+" "+iID;				
			} 
			catch(Exception Ex)
			{
				m_StatusMessage = Ex.Message+": "+ cmd.CommandText;
				throw;
			}
			return bRtn;
		}

		

	}
}
