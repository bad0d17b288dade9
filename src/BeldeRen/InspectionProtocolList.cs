/*
 * Loads every inspection protocol ID into the inherited list when constructed, and adds or deletes
 * protocol rows. AddProtocol inserts a row with a localized default name and appends a protocol
 * for the new identity value. The static Remove deletes a protocol only when no inspection
 * references it. Its return value reports whether the delete ran.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	public class InspectionProtocolList : BaseCollection
	{
        #region Indexer

        public new InspectionProtocol this[int index]
        {
            get { return (InspectionProtocol)m_Items[index]; }
        }
        /// <summary>
        /// Both ItemByID overloads cast the base lookup result, so an element that is not an
        /// InspectionProtocol throws InvalidCastException.
        /// </summary>
        public new InspectionProtocol ItemByID(string Name)
        {
            return (InspectionProtocol)base.ItemByID(Name);
        }
        public new InspectionProtocol ItemByID(int ID)
        {
            return (InspectionProtocol)base.ItemByID(ID);
        }
        #endregion

        public InspectionProtocolList()
		{
			Load();
		}

		#region DB-Access

 		/// <summary>
 		/// Reads only IDs, so each protocol is created with an empty name; errors are traced, and
 		/// the count loaded so far is returned.
 		/// </summary>
 		private int Load()
		{
			Clear();
			SqlCommand cmd = new SqlCommand();
			try
			{
				cmd.Connection  = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();
				cmd.CommandText = string.Format("SELECT TOP 100 PERCENT INSPECTION_PROTOCOL_ID FROM INSPECTION_PROTOCOL");
				SqlDataReader reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					m_Items.Add(new InspectionProtocol(reader.GetSqlInt32(0).Value));
				}
				reader.Close();
			}
			catch(Exception ex)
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

		public InspectionProtocol AddProtocol()
		{
            SqlConnection conn = new SqlConnection();
			conn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			conn.Open();

			try 
			{
				// Single quotes in the localized name are doubled so the name stays one SQL string
				// literal.
				cmd.CommandText = "INSERT INTO INSPECTION_PROTOCOL (NAME) VALUES('" + Globals.GetBasePageString("InspectionProtocol.New").Replace("'", "''") + "')";
				cmd.ExecuteNonQuery();

				// The new protocol's ID is the identity of the insert, read right after it on the
				// same connection.
				cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				Int32 iMax = Convert.ToInt32(cmd.ExecuteScalar().ToString());

				m_Items.Add(new InspectionProtocol(iMax));
			}
			catch(Exception ex)
			{
				Debug.Trace(ex.Message);
				conn.Close();
				return null;
			}
			
			conn.Close();
			cmd = null;
			conn = null;

			// If the insert fails, null has already been returned above; otherwise this returns
			// the protocol just added, the last one in the list.
			if(m_Items.Count > 0)
			{
				return (InspectionProtocol)m_Items[m_Items.Count - 1];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Static, so it never touches a loaded list; for example, with 3 inspections using
		/// protocol iID the count is 3, nothing is deleted and false is returned.
		/// </summary>
		public static bool Remove(int iID)
		{
			//true => loeschen erlaubt, false => wird noch benoetigt
			bool bret = true;
			SqlConnection conn = new SqlConnection();
			conn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			// The connection is opened outside the try, so a connection failure throws instead of
			// returning false.
			conn.Open();
			int iResult = 0;
			try 
			{
				cmd.CommandText = "SELECT COUNT(*) FROM dbo.INSPECTION WHERE INSPECTION_PROTOCOL_ID=" + iID.ToString();
				iResult = (int)cmd.ExecuteScalar();
				if (iResult > 0) bret = false;

				if (bret)
				{
					cmd.CommandText = "DELETE FROM INSPECTION_PROTOCOL WHERE INSPECTION_PROTOCOL_ID = " + iID.ToString();
					cmd.ExecuteNonQuery();
					// Returning inside the try still runs the finally block, which closes the
					// connection.
					return bret;
				}
			}
			catch(Exception ex)
			{
				Debug.Trace(ex.Message);
				// Any error, including a failed delete, also yields false.
				bret = false;
			}
			finally
			{
				conn.Close();
				cmd = null;
				conn = null;
			}
			return bret;
		}
		#endregion
	}
}
