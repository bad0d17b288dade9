/*
 * Keeps rows of the VERSION table as Version objects and lets callers add a new placeholder
 * version. Versions.Load replaces the list with every row, and Add inserts a row with fixed text
 * and reads its identity back on the same connection. Each Version reads or writes single columns
 * through the BaseObject helpers, except Name and ID, whose getters return the values given to the
 * constructor.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
namespace BeldeRen
{
	/// <summary>
	/// Summary description for Versions.
	/// </summary>
	public class Versions:BaseCollection
	{
        public new Version this[int index]
        {
            get
            {
                return (Version)m_Items[index];
            }
        }
        public new Version ItemByID(string Name)
        {
            return (Version)base.ItemByID(Name);
        }
        public new Version ItemByID(int ID)
        {
            return (Version)base.ItemByID(ID);
        }

		public Versions()
		{
		}

        #region Public Methods
        /// <summary>
        /// Any exception is swallowed without a trace, so the returned count can be lower than the
        /// number of rows in the table, down to zero.
        /// </summary>
        public int Load()
        {
            Clear();
            // Create and execute command
            SqlCommand DBCommand = new SqlCommand();
            try
            {
                DBCommand.Connection = new SqlConnection();
                DBCommand.Connection.ConnectionString = Globals.ConnectionString;
                DBCommand.Connection.Open();
                DBCommand.CommandText = "SELECT TOP 100 PERCENT VERSION_ID, NAME, COMMENT FROM VERSION";
                SqlDataReader dr = DBCommand.ExecuteReader();  // Retrieve Data as Records
                while (dr.Read())
                    m_Items.Add(new Version((int)dr.GetSqlInt32(0), dr.GetString(1)));
                dr.Close();
            }
            catch
            {

            }
            finally
            {
                DBCommand.Connection.Close();
                DBCommand = null;
            }
            return m_Items.Count;
        }
        public void Remove(int iID)
        {
        }

        public Version Add()
        {
            // Create and execute command
            SqlConnection objConn = new SqlConnection();
            objConn.ConnectionString = Globals.ConnectionString;
            SqlCommand objCmd = new SqlCommand();
            objCmd.Connection = objConn;
            // Open is outside the try, so a connection failure reaches the caller instead of
            // returning null.
            objConn.Open();
            try
            {
                // Globals.SqlTimeZoneOffset is spliced into the VALUES list as text, so it has to
                // form a valid SQL expression for UPDATE_TIME; the user ID is always 1.
                objCmd.CommandText = "INSERT INTO VERSION (NAME, COMMENT, UPDATE_TIME, UPDATE_USER_ID) VALUES('A New Version','A New Comment ', " + Globals.SqlTimeZoneOffset + ", 1)";
                objCmd.ExecuteNonQuery();
                // The new ID is the identity of this insert, read on the same connection.
                objCmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                // @@IDENTITY is returned as a decimal; ToString and Convert.ToInt32 turn it into
                // the int ID.
                int iID = Convert.ToInt32(objCmd.ExecuteScalar().ToString());
                Version v = new Version(iID, "A New Version");
                m_Items.Add(v);
            }
            catch
            {
                // The error itself is not recorded anywhere.
                objConn.Close();
                return null;
            }
            objConn.Close();
            objCmd = null;
            objConn = null;
            // A failed insert returns null.
            // Null is also returned when the list is empty.
            if (m_Items.Count <= 0)
                return null;
            else
                return (Version)m_Items[m_Items.Count - 1];
        }
        #endregion // public methods
    }

	/// <summary>
	/// Summary description for Version.
	/// </summary>
	public class Version:BaseObject
	{
        public Version(int ID, string name)
            : base(ID, name)
		{
		}
        public string Name
        {
            // The getter returns m_Name from the constructor, while the setter writes only the
            // NAME column and leaves m_Name as it was.
            get { return m_Name; }
            set { UpdateField("NAME", "VERSION", value); }
        }
        /// <summary>
        /// Hides the base ID; the setter writes VERSION_ID for this row, while the getter keeps
        /// returning m_ID.
        /// </summary>
        public int ID
        {
            get { return m_ID; }
            set { UpdateField("VERSION_ID", "VERSION", value); }
        }
        public string Comment
        {
            get { return GetStringProperty("COMMENT", "VERSION"); }
            set { UpdateField("COMMENT", "VERSION", value); }
        }

        public DateTime UpDateTime
        {
            // Read and written through the base date helpers rather than UpdateField.
            get { return base.GetDateProperty("UPDATE_TIME", "VERSION"); }
            set { base.SetDate("UPDATE_TIME", "VERSION", value); }
        }

        public int UpdateUserID
        {
            get { return GetIntProperty("UPDATE_USER_ID", "VERSION"); }
            set { UpdateField("UPDATE_USER_ID", "VERSION", value); }
        }
	}
}
