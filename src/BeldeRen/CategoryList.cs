/*
 * Loads every row of the CAT table into a typed collection of Category objects and provides
 * database operations on it: a removability check, deletion, and insertion of a category with a
 * default name. Each operation opens its own connection from the global connection string.
 * Failures are written to m_StatusMessage or traced rather than thrown. Category exposes a Name
 * that reads and writes through the base object's field access for column NAME in table CAT.
 */
using System;
using System.Data.SqlClient;
using System.Web;

namespace BeldeRen
{
	public class CategoryList : BeldeRen.BaseClasses.BaseCollection
	{
		public Category this[int index]
		{
			get { return (Category) m_Items[index]; }
		}

		/// <summary>typed ItemByID method</summary>
		public new Category ItemByID(string Name)
		{
			return (Category) base.ItemByID(Name);
		}

		/// <summary>typed ItemByID with int arg</summary>
		public new Category ItemByID(int ID)
		{
			return (Category) base.ItemByID(ID);
		}

		#region IDAccess
		/// <summary>
		/// The constructor queries the database immediately, so each new list holds the CAT rows as
		/// they are at creation.
		/// </summary>
		public CategoryList()
		{
			Load();
		}
		private int Load()
		{
			// Clearing first makes Load rebuild the list instead of appending duplicate items.
			Clear();
			SqlCommand objSQLCommand = new SqlCommand();
			try
			{
				objSQLCommand.Connection = new SqlConnection();
				objSQLCommand.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
				objSQLCommand.Connection.Open();
				objSQLCommand.CommandText = string.Format("SELECT TOP 100 PERCENT CAT_ID,NAME FROM CAT");
				SqlDataReader objSQLReader = objSQLCommand.ExecuteReader();
				while (objSQLReader.Read())
				{
					m_Items.Add(new Category(objSQLReader.GetSqlInt32(0).Value, objSQLReader.GetSqlString(1).Value));
				}
				objSQLReader.Close();
			}
			catch (Exception ex)
			{
				// Errors are only traced, so the list can end up partial or empty; the returned
				// count shows how many rows were actually read.
				BeldeRen.Debug.Trace(ex.Message);
			}
			finally
			{
				objSQLCommand.Connection.Close();
				objSQLCommand=null;
			}
			return m_Items.Count;
		}

		/// <summary>
		/// Returns false when CAT holds exactly one row, so the last category cannot be removed.
		/// Otherwise it returns true only when no PROJECT row has this CAT_ID. If a query throws,
		/// count stays -1 and the result is false.
		/// </summary>
		public bool isRemoveable( int iID)
		{
			int count=-1;
			// Connect to the database
			SqlConnection con = new SqlConnection();
			con.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = con;
			con.Open();

			try
			{
				cmd.CommandText = "SELECT COUNT(CAT_ID) FROM CAT";
				int icount = Convert.ToInt32(cmd.ExecuteScalar());
				if (icount == 1)
				{
					con.Close();
					return false;
				}
				cmd.CommandText = "SELECT COUNT(CAT_ID) FROM PROJECT WHERE CAT_ID = @CAT_ID";
				cmd.Parameters.AddWithValue("@CAT_ID", iID);
				count = Convert.ToInt32(cmd.ExecuteScalar());
			}
			catch (Exception ex)
			{
				m_StatusMessage = ex.Message + " " + cmd.CommandText;
			}
			              
			// clean up
			con.Close();   
			cmd = null;
			con = null;
			return (count == 0);
		}
		public void Remove(int iID)
		{
			// Connect to the database
			SqlConnection con = new SqlConnection();
			con.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = con;
			con.Open();

			try
			{
				cmd.CommandText = "DELETE FROM CAT WHERE(CAT_ID = @CAT_ID)";
				cmd.Parameters.AddWithValue("@CAT_ID", iID);
				int iRec = cmd.ExecuteNonQuery();
				// Deleting exactly one row empties the in-memory list. Any other row count leaves
				// the list as it is and sets a localized message ending in the ID.
				if (iRec == 1)
					Clear();
				else
                    m_StatusMessage = HttpContext.GetGlobalResourceObject("BasePage", "AttchmentGroupNotRemove").ToString() + " " + iID;

			}
			catch (Exception ex)
			{
				m_StatusMessage = ex.Message + ": " + cmd.CommandText;
			}
        
			// clean up
			con.Close();   
			cmd = null;
			con = null;
		}

		
		public Category Add()
		{
			// Connect to the database
			SqlConnection con = new SqlConnection();
			con.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = con;
			con.Open();

			try
			{
				//Insert a category record in CAT
				cmd.CommandText = "INSERT INTO CAT(NAME) VALUES(@NAME); SELECT SCOPE_IDENTITY() AS MAXVAL";
				// The new row is named with the localized Category.New resource text.
				// SCOPE_IDENTITY returns the identity generated by this insert (for example 42),
				// which becomes the new Category's ID.
				cmd.Parameters.AddWithValue("@NAME", HttpContext.GetGlobalResourceObject("BasePage", "Category.New").ToString());
				int iID= Convert.ToInt32(cmd.ExecuteScalar().ToString());
				//Add new object(s) to collection
				m_Items.Add(new Category(iID, (HttpContext.GetGlobalResourceObject("BasePage", "Category.New").ToString().Replace("'", "''"))));
			}
			catch(Exception ex)
			{
				m_StatusMessage = ex.Message+": "+cmd.CommandText;
				con.Close();
				return null;
			}
        
			// clean up
			con.Close();   
			cmd = null;
			con = null;
			// On success the last item is the new category; after a failure null was returned.
			if (m_Items.Count<=0)
				return null;
			else
				return (Category) m_Items[m_Items.Count-1];
		}
		#endregion
	}

	public class Category : BeldeRen.BaseClasses.BaseObject
	{
		public Category(int iID, string Name): base (iID, Name)
		{
		}

		public string Name
		{
			// Both accessors delegate to the base class and name column NAME of table CAT.
			get { return base.GetStringProperty("NAME", "CAT"); }
			set { base.UpdateField("NAME", "CAT", value); }
		}
	}
}
