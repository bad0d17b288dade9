/*
 * Loads, counts and creates rows of the PRICING table for one project and keeps them as Pricing
 * objects in the inherited item list. Load(), Load(int, int), Load(int) and LoadVendorUnit each
 * clear the list, open their own connection from Globals.ConnectionString, run SQL text built with
 * String.Format and return the item count. Errors in these are logged through Debug.Trace, not
 * thrown. The two Load overloads that take a SqlCommand do the querying on a connection the caller
 * has opened, and neither clears nor closes it. The Add overloads insert a row, read its identity
 * on the same connection, append the new Pricing and rethrow any failure.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// Collection of pricings of a project.
	/// </summary>
	public class Pricings : BaseCollection
	{
		/// <summary>
		/// Project whose pricings are loaded and added. It stays 0 under the Preload-only
		/// constructor, so Load() then filters on PROJECT_ID = 0.
		/// </summary>
		private int	m_ProjectID;

		public Pricing this[int index]
		{
			get { return (Pricing) m_Items[index]; }
		}

		/// <summary>
		/// Hides the base lookups so callers get a Pricing without casting; the base result is cast
		/// as it is.
		/// </summary>
		public new Pricing ItemByID(string Name)
		{
			return (Pricing)base.ItemByID(Name);
		}
    
		public new Pricing ItemByID(int ID)
		{
			return (Pricing)base.ItemByID(ID);
		}

		public Pricings() {}

		/// <summary>
		/// When Preload is set, the second argument goes to Load(int, int), where it is used as the
		/// HEADING_ID filter.
		/// </summary>
		public Pricings(int iProject, int iDocumentID, int iUserContextID, bool Preload) : base(iUserContextID)
		{
			m_ProjectID = iProject;
			this.m_UserContextID = iUserContextID;
			if (Preload)
				Load(m_ProjectID, iDocumentID);
		}

		public Pricings(int iProject, int iUserContextID, bool Preload) : base(iUserContextID)
		{
			m_ProjectID = iProject;
			this.m_UserContextID = iUserContextID;
			if (Preload)
				Load(m_ProjectID);
		}

		/// <summary>
		/// No project is set here, so a preload reads the rows with PROJECT_ID = 0.
		/// </summary>
		public Pricings(bool Preload)
		{
			if (Preload)
				Load();
		}

		/// <summary>
		/// Replaces the list with the pricings of m_ProjectID. On a query error the partly filled
		/// list is kept and its count returned.
		/// </summary>
		public int Load()
		{
			this.Clear();
			SqlCommand	CMD = new SqlCommand();
			try
			{
				CMD.Connection = new SqlConnection();
				CMD.Connection.ConnectionString = Globals.ConnectionString;
				CMD.Connection.Open();

				// TOP 100 PERCENT puts no limit on the rows returned.
				CMD.CommandText = String.Format("SELECT TOP 100 PERCENT PRICING_ID,PROJECT_ID FROM PRICING WHERE PROJECT_ID = {0}", m_ProjectID);
				SqlDataReader rdr = CMD.ExecuteReader();
				while (rdr.Read())
				{
					m_Items.Add(new Pricing(rdr.GetSqlInt32(0).Value, this.ContextUserID.ToString()));
				}
				rdr.Close();
			}

			catch (Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally
			{
				CMD.Connection.Close();
				CMD = null;
			}
			return m_Items.Count;
		}

		/// <summary>
		/// True only when exactly one row matches all three IDs. Zero matches, several matches or a
		/// database error all give false.
		/// </summary>
		public static bool HasForVendor(int iProjectID, int iHeadingID, int iVendorUnitID)
		{
			
			SqlCommand CMD = new SqlCommand();
			try
			{
				CMD.Connection = new SqlConnection();
				CMD.Connection.ConnectionString = Globals.ConnectionString;
				CMD.Connection.Open();

				string sSQL = "SELECT COUNT(*) FROM PRICING WHERE PROJECT_ID = {0} AND HEADING_ID={1} AND VENDOR_UNIT_ID = {2}";
				CMD.CommandText = String.Format(sSQL, iProjectID, iHeadingID, iVendorUnitID);
				int iCount = (int) CMD.ExecuteScalar();

				if (iCount == 1)
				{
					return true;
				}
			}
			catch (Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally
			{
				CMD.Connection.Close();
				CMD = null;
			}

			return false;
		}

		/// <summary>
		/// Inserts a pricing for m_ProjectID with VENDOR_UNIT_ID 2 and HEADING_ID 0, stamped with
		/// the context user.
		/// </summary>
		public Pricing Add()
		{
			SqlConnection	cn = new SqlConnection();
			cn.ConnectionString = Globals.ConnectionString;
			SqlCommand CMD = new SqlCommand();
			CMD.Connection = cn;
			// The connection is opened before the try, so a failure to open propagates as it is
			// rather than wrapped.
			cn.Open();
			Pricing oPricing = null;
			try
			{
				// Globals.SqlTimeZoneOffset is spliced into the SQL text as the UPDATE_TIME value,
				// not passed as a format argument.
				CMD.CommandText = String.Format(
					"INSERT INTO PRICING (PROJECT_ID, VENDOR_UNIT_ID, TRACKID, HEADING_ID, VERSION_ID, UPDATE_TIME, UPDATE_USER_ID) VALUES({0}, 2, 0, 0, 1, " + Globals.SqlTimeZoneOffset + ", {1})", m_ProjectID, m_UserContextID);
				CMD.ExecuteNonQuery();
				// The new row's ID is the identity of this insert, read on the same connection.
				CMD.CommandText = "SELECT @@IDENTITY AS MAXVAL";

				int iVal = Convert.ToInt32(CMD.ExecuteScalar().ToString());

				// The inserted row carries TRACKID 0, while the returned object gets its own new
				// ID as TrackID.
				oPricing = new Pricing(iVal, "", m_UserContextID);
				oPricing.TrackID = iVal;

				m_Items.Add(oPricing);
			}
			catch (Exception e)
			{
				// The message is the last SQL set on the command. A failed identity read therefore
				// reports the SELECT, though the row may already exist.
				throw new Exception(CMD.CommandText, e);
			}
			finally
			{
				cn.Close();
			}
			return oPricing;
		}
		
		/// <summary>
		/// Like Add(), but with VENDOR_UNIT_ID 0 and the given heading. With project 5, user 3 and
		/// heading 7, the values read (5, 0, 0, 7, 1, offset, 3).
		/// </summary>
		public Pricing Add(int iHeadingID)
		{
			SqlConnection	cn = new SqlConnection();
			cn.ConnectionString = Globals.ConnectionString;
			SqlCommand CMD = new SqlCommand();
			CMD.Connection = cn;
			cn.Open();
			Pricing oPricing = null;
			try
			{
				CMD.CommandText = String.Format(
					"INSERT INTO PRICING (PROJECT_ID, VENDOR_UNIT_ID, TRACKID, HEADING_ID, VERSION_ID, UPDATE_TIME, UPDATE_USER_ID) VALUES({0}, 0, 0, {2}, 1, " + Globals.SqlTimeZoneOffset + ", {1})", m_ProjectID, m_UserContextID, iHeadingID);
				CMD.ExecuteNonQuery();
				CMD.CommandText = "SELECT @@IDENTITY AS MAXVAL";

				int iVal = Convert.ToInt32(CMD.ExecuteScalar().ToString());

				oPricing = new Pricing(iVal, "", m_UserContextID);
				oPricing.TrackID = iVal;

				m_Items.Add(oPricing);
			}
			catch (Exception e)
			{
				throw new Exception(CMD.CommandText, e);
			}
			finally
			{
				cn.Close();
			}
			return oPricing;
		}

		/// <summary>
		/// Adds a row for the given heading and vendor unit: slot {3} holds the vendor and slot {2}
		/// the heading.
		/// </summary>
		public Pricing Add(int iHeadingID, int iVendorUnitID)
		{
			SqlConnection	cn = new SqlConnection();
			cn.ConnectionString = Globals.ConnectionString;
			SqlCommand CMD = new SqlCommand();
			CMD.Connection = cn;
			cn.Open();
			Pricing oPricing = null;
			try
			{
				CMD.CommandText = String.Format(
					"INSERT INTO PRICING (PROJECT_ID, VENDOR_UNIT_ID, TRACKID, HEADING_ID, VERSION_ID, UPDATE_TIME, UPDATE_USER_ID) VALUES({0}, {3}, 0, {2}, 1, " + Globals.SqlTimeZoneOffset + ", {1})", m_ProjectID, m_UserContextID, iHeadingID, iVendorUnitID);
				CMD.ExecuteNonQuery();
				CMD.CommandText = "SELECT @@IDENTITY AS MAXVAL";

				int iVal = Convert.ToInt32(CMD.ExecuteScalar().ToString());

				oPricing = new Pricing(iVal, "", m_UserContextID);
				oPricing.TrackID = iVal;

				m_Items.Add(oPricing);
			}
			catch (Exception e)
			{
				throw new Exception(CMD.CommandText, e);
			}
			finally
			{
				cn.Close();
			}
			return oPricing;
		}
			
		/// <summary>
		/// Uses the caller's open command and adds to the list without clearing it. A master
		/// project gets all pricings for the heading; any other project gets only those with
		/// VENDOR_UNIT_ID 1.
		/// </summary>
		public void Load(int iProjectID, int iHeadingID, SqlCommand CMD)
		{
			System.Text.StringBuilder sbSQL = new System.Text.StringBuilder();
			CMD.CommandText = String.Format("SELECT MASTER FROM PROJECT WHERE PROJECT_ID = {0}", iProjectID);
			// Convert.ToBoolean reads the first row's MASTER; with no project row the scalar is
			// null, which converts to false.
			bool bMaster =  Convert.ToBoolean(CMD.ExecuteScalar());

			if (bMaster) 
			{
				sbSQL.Append("SELECT TOP 100 PERCENT PRICING_ID,PROJECT_ID ");
				sbSQL.AppendFormat(" FROM PRICING WHERE PROJECT_ID = {0} AND HEADING_ID = {1}", iProjectID, iHeadingID);	
			}
			else //for non master project, load default vendor MGV pricing
			{
				sbSQL.Append("SELECT TOP 100 PERCENT PRICING_ID,PROJECT_ID");
				sbSQL.AppendFormat(" FROM PRICING WHERE PROJECT_ID = {0} AND HEADING_ID = {1} AND VENDOR_UNIT_ID = 1", iProjectID, iHeadingID);
			}
				
			CMD.CommandText = sbSQL.ToString();
				
			SqlDataReader rdr = CMD.ExecuteReader();
			while (rdr.Read())
			{
				// The second Pricing argument here is the row's PROJECT_ID as text.
				m_Items.Add(new Pricing(rdr.GetSqlInt32(0).Value, rdr.GetSqlInt32(1).ToString()));
			}
			rdr.Close();
		}

		/// <summary>
		/// Rows with VENDOR_UNIT_ID 1 are chosen when the project is master or its ApproveStatusID
		/// is below 8; otherwise all other vendor units are chosen. For example, a non-master
		/// project with status 8 loads only vendor units other than 1.
		/// </summary>
		public void Load(int iProjectID, SqlCommand CMD)
		{
			System.Text.StringBuilder sbSQL = new System.Text.StringBuilder();
			CMD.CommandText = String.Format("SELECT MASTER FROM PROJECT WHERE PROJECT_ID = {0}", iProjectID);
			// The Project is built before the MASTER query runs, and only its ApproveStatusID is
			// used.
			Project project = new Project(iProjectID, m_UserContextID);
			bool bMaster =  Convert.ToBoolean(CMD.ExecuteScalar());

			if (bMaster || project.ApproveStatusID < 8) 
			{
				sbSQL.Append("SELECT TOP 100 PERCENT PRICING_ID,PROJECT_ID ");
				sbSQL.AppendFormat(" FROM PRICING WHERE PROJECT_ID = {0} AND VENDOR_UNIT_ID = 1", iProjectID);	
			}
			else
			{
				sbSQL.Append("SELECT TOP 100 PERCENT PRICING_ID,PROJECT_ID");
				sbSQL.AppendFormat(" FROM PRICING WHERE PROJECT_ID = {0} AND VENDOR_UNIT_ID <>1", iProjectID);
			}
				
			CMD.CommandText = sbSQL.ToString();
				
			SqlDataReader rdr = CMD.ExecuteReader();
			while (rdr.Read())
			{
				m_Items.Add(new Pricing(rdr.GetSqlInt32(0).Value, rdr.GetSqlInt32(1).ToString()));
			}
			rdr.Close();
		}

		/// <summary>
		/// Clears the list, opens a connection and delegates to the heading overload with
		/// iDocumentID as the heading. A failed Open is outside the try and propagates, while query
		/// errors are only traced.
		/// </summary>
		public int Load(int iProjectID, int iDocumentID)
		{
			this.Clear();
			SqlCommand	CMD = new SqlCommand();
			CMD.Connection = new SqlConnection();
			CMD.Connection.ConnectionString = Globals.ConnectionString;
			CMD.Connection.Open();

			try
			{		
				Load(iProjectID, iDocumentID, CMD);
			}
			catch (Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally
			{
				CMD.Connection.Close();
			}
			return m_Items.Count;
		}  

		/// <summary>
		/// Same wrapper, but around the project-wide overload.
		/// </summary>
		public int Load(int iProjectID)
		{
			this.Clear();
			SqlCommand	CMD = new SqlCommand();
			CMD.Connection = new SqlConnection();
			CMD.Connection.ConnectionString = Globals.ConnectionString;
			CMD.Connection.Open();

			try
			{
				Load(iProjectID, CMD);
			}
			catch (Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally
			{
				CMD.Connection.Close();
			}
			return m_Items.Count;
		}

		/// <summary>
		/// Clears the list yet returns the Pricing without adding it. ExecuteScalar takes the first
		/// matching ID; with no row it returns null, ToString throws, and after tracing the method
		/// returns null.
		/// </summary>
		public Pricing LoadByHeading(int iHeadingID)
		{
			this.Clear();
			SqlCommand	CMD = new SqlCommand();
			Pricing oPricing = null;

			try
			{
				CMD.Connection = new SqlConnection();
				CMD.Connection.ConnectionString = Globals.ConnectionString;
				CMD.Connection.Open();

				CMD.CommandText = String.Format("SELECT TOP 100 PERCENT PRICING_ID FROM PRICING WHERE PROJECT_ID = {0} AND HEADING_ID = {1}", m_ProjectID, iHeadingID);
				int PricingiD = Convert.ToInt32(CMD.ExecuteScalar().ToString());
				oPricing = new Pricing(PricingiD, "", m_UserContextID);

			}
			catch (Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally
			{
				// Connection is assigned inside the try, so it may still be null here.
				if (CMD.Connection != null)
					CMD.Connection.Close();
				CMD.Dispose();
			}

			return oPricing;
		}

		/// <summary>
		/// Replaces the list with one Pricing per project pricing joined to its vendor unit,
		/// passing the unit's NAME. The inner join leaves out pricings whose VENDOR_UNIT_ID matches
		/// no UNIT row.
		/// </summary>
		public int LoadVendorUnit(int iProjectID)
		{
			this.Clear();
			DataSet dsPricing = new DataSet("vendor");
			SqlCommand	CMD = new SqlCommand();
		
			try
			{
				CMD.Connection = new SqlConnection();
				CMD.Connection.ConnectionString = Globals.ConnectionString;
				CMD.Connection.Open();
		
				CMD.CommandText = String.Format("SELECT P.PRICING_ID,U.[NAME]  FROM PRICING P, UNIT U WHERE P.PROJECT_ID = {0} AND P.VENDOR_UNIT_ID = U.UNIT_ID", iProjectID);
				SqlDataReader rdr = CMD.ExecuteReader();
				while (rdr.Read())
				{				
					m_Items.Add(new Pricing(rdr.GetSqlInt32(0).Value, rdr.GetString(1)));
				}
				rdr.Close();
			}

			catch (Exception e )
			{
				Debug.Trace(e.Message);
			}
			finally
			{
				CMD.Connection.Close();
			}
			return m_Items.Count;
		}

		
		/// <summary>
		/// Clears the list and returns the first matching PRICING_ID for the project and vendor
		/// unit, or 0 when none matches or the query fails.
		/// </summary>
		public int GetPricingIDEachVendor(int iProjectID, int iVendorUnitID)
		{
			this.Clear();
			int	PricingID = 0;
			SqlCommand	CMD = new SqlCommand();

			try
			{
				CMD.Connection = new SqlConnection();
				CMD.Connection.ConnectionString = Globals.ConnectionString;
				CMD.Connection.Open();

				CMD.CommandText = String.Format("SELECT PRICING_ID FROM PRICING WHERE PROJECT_ID = {0} AND VENDOR_UNIT_ID = {1}", iProjectID , iVendorUnitID );
				PricingID = Convert.ToInt32(CMD.ExecuteScalar().ToString());

			}
			catch (Exception e )
			{
				Debug.Trace(e.Message);
			}
			finally
			{
				CMD.Connection.Close();
			}

			return PricingID;
		}

	}
}
