/*
 * Revisions holds the PARAGRAPH_REVISION rows of one paragraph detail, and each item carries the
 * collection's user context ID. Load replaces the list with every revision of that detail. Add
 * inserts a row for a vendor only when none exists, otherwise reuses the existing row, and in both
 * cases appends the revision to the list. Revision reads its columns through BaseObject helpers,
 * and its Accepted setter writes the acceptance user, date and flag together.
 */
using System;
using System.Data.SqlClient;

using BeldeRen.BaseClasses;

namespace BeldeRen
{
	/// <summary>
	/// Revisions
	/// </summary>
	public class Revisions:BaseCollection
	{
		/// <summary>
		/// This ID is set once in the constructor and scopes both Load and Add.
		/// </summary>
		private int m_Paragraph_DetailID;

		#region Methods

		/// <summary>
		/// Item
		/// </summary>
		/// <param name="index"></param>
		/// <returns>Revision</returns>
		public new Revision this[int index]  
		{
			get {return (Revision)(m_Items[index]);}
		}

		/// <summary>
		/// ItemByID Name
		/// </summary>
		/// <param name="Name"></param>
		/// <returns>Revision</returns>
		public new Revision ItemByID(String Name)
		{
			return (Revision)base.ItemByID(Name);
		}

		/// <summary>
		/// ItemByID ID
		/// </summary>
		/// <param name="ID"></param>
		/// <returns>Revision</returns>
		public new Revision ItemByID(Int32 ID)
		{
			return (Revision)base.ItemByID(ID);
		}

		/// <summary>
		/// Revisions
		/// </summary>
		/// <param name="iParagraphDetailID"></param>
		/// <param name="iUserContextID"></param>
		/// <param name="Preload"></param>
		public Revisions(int iParagraphDetailID, int iUserContextID, bool Preload):base(iUserContextID)
		{
			m_Paragraph_DetailID = iParagraphDetailID;
			// Without Preload the list stays empty until Load is called.
			if(Preload)
				Load();
		}

		/// <summary>
		/// Load
		/// </summary>
		/// <returns>int retVal</returns>
		public int Load()
		{
			this.Clear();

			SqlCommand objCommand = new SqlCommand();

			try
			{
				objCommand.Connection = new SqlConnection();
                objCommand.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
				objCommand.Connection.Open();

				// Only revision IDs are selected. Other columns are read later through Revision's
				// properties.
				objCommand.CommandText = String.Format("SELECT TOP 100 PERCENT PARAGRAPH_REVISION_ID FROM PARAGRAPH_REVISION WHERE PARAGRAPH_DETAIL_ID = {0}",m_Paragraph_DetailID);
				SqlDataReader objResult = objCommand.ExecuteReader();

				while (objResult.Read())
				{
					// Each Revision is given this collection's user context.
					m_Items.Add(new Revision((int)objResult.GetSqlInt32(0), m_UserContextID));
				}
				objResult.Close();
			}
			catch (Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally 
			{
				objCommand.Connection.Close();
				objCommand = null;
			}

			return m_Items.Count;
		}

		/// <summary>
		/// Add
		/// </summary>
		/// <param name="iVendorID"></param>
		/// <returns></returns>
		public Revision Add(int iVendorID)
		{
			// The connection opens before the try block, so an open failure is not caught here.
			SqlConnection objConn = new SqlConnection();
            objConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConn;
            objConn.Open();

			try
			{
				objCommand.CommandText = String.Format("SELECT COUNT(PARAGRAPH_REVISION_ID) FROM PARAGRAPH_REVISION WHERE PARAGRAPH_DETAIL_ID = {0} AND VENDOR_ID = {1}", m_Paragraph_DetailID, iVendorID);
				// A count of 0 converts to false, so the insert runs only when this detail has no
				// revision for the vendor.
				if(!Convert.ToBoolean(objCommand.ExecuteScalar()))
				{
                    // Both IDs are formatted directly into the INSERT.
                    objCommand.CommandText = string.Format("INSERT INTO PARAGRAPH_REVISION (PARAGRAPH_DETAIL_ID, VENDOR_ID) VALUES ({0},{1})", m_Paragraph_DetailID, iVendorID);
					objCommand.ExecuteNonQuery();
					// The new ID is read back as this insert's identity.
					objCommand.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                    int iID = Convert.ToInt32(objCommand.ExecuteScalar().ToString());
                    m_Items.Add(new Revision(iID, m_UserContextID));
				}
				else
				{
					// When a row already exists, its ID is looked up and that revision is added
					// instead of inserting a second one.
					objCommand.CommandText = String.Format("SELECT PARAGRAPH_REVISION_ID FROM PARAGRAPH_REVISION WHERE PARAGRAPH_DETAIL_ID = {0} AND VENDOR_ID = {1}", m_Paragraph_DetailID, iVendorID);
					int iID = Convert.ToInt32(objCommand.ExecuteScalar());
					m_Items.Add(new Revision(iID, m_UserContextID));
				}
			}
			catch (Exception e)
			{
				Debug.Trace(objCommand.CommandText);
				Debug.Trace(e.Message);
				// On error the SQL and the message are traced and null is returned. The finally
				// block still closes the connection.
				return null;
			}
			finally 
			{
				objConn.Close();
				objCommand = null;
				objConn = null;
			}

			// A failed add returned null above, so the last item is the revision just added.
			if (m_Items.Count > 0)
			{
				return (Revision)m_Items[m_Items.Count - 1];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Remove
		/// </summary>
		/// <param name="iID"></param>
		public void Remove(int iID)
		{
            SqlConnection objConn = new SqlConnection();
            objConn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            SqlCommand objCommand = new SqlCommand();
            objCommand.Connection = objConn;
            objConn.Open();

			try
			{
				// The delete is matched by revision ID alone and is not limited to this
				// collection's paragraph detail.
				objCommand.CommandText = String.Format("DELETE PARAGRAPH_REVISION WHERE PARAGRAPH_REVISION_ID = {0}", iID);
				int RetVal = objCommand.ExecuteNonQuery();
				if (RetVal == 1)
				{
					// On success the cached list is cleared, so Load must run again to see the
					// remaining revisions.
					this.Clear();
				}
				else
				{
                    // If no row was deleted, the message uses the "AttchmentGroupNotRemove"
                    // base-page string followed by the ID.
                    m_StatusMessage = BeldeRen.Utils.Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + iID.ToString();
				}
			}
			catch (Exception e)
			{
				Debug.Trace(objCommand.CommandText);
				Debug.Trace(e.Message);
			}
			finally 
			{
				objConn.Close();
				objCommand = null;
				objConn = null;
			}
		}
		#endregion

	}

	/// <summary>
	/// Revision
	/// </summary>
	public class Revision : BaseObject
	{	
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="ID"></param>
		/// <param name="iUserContextID"></param>
		public Revision(Int32 ID, int iUserContextID) : base(ID, iUserContextID)
		{
		}

		/// <summary>
		/// ParagraphDetailID
		/// </summary>
		public int ParagraphDetailID
		{
			// This property is read-only and reads from PARAGRAPH_REVISION.
			get {return GetIntProperty("PARAGRAPH_DETAIL_ID", "PARAGRAPH_REVISION");}
		}

		/// <summary>
		/// VendorID
		/// </summary>
		public int VendorID
		{
			get {return GetIntProperty("VENDOR_ID", "PARAGRAPH_REVISION");}
		}

		/// <summary>
		/// ParagraphDetailHistoryID
		/// </summary>
		public int ParagraphDetailHistoryID
		{
			get {return GetIntProperty("PARAGRAPH_DETAIL_HISTORY_ID", "PARAGRAPH_REVISION");}
			set {UpdateField("PARAGRAPH_DETAIL_HISTORY_ID", "PARAGRAPH_REVISION", value,false);}
		}

		/// <summary>
		/// AcceptedUserID
		/// </summary>
		public int AcceptedUserID
		{
			get {return GetIntProperty("ACCEPTED_BY_USER_ID", "PARAGRAPH_REVISION");}
		}

		/// <summary>
		/// Accepted
		/// </summary>
		public bool Accepted
		{
			get {return GetBoolProperty("ACCEPTED", "PARAGRAPH_REVISION");}
			set 
			{
				// Accepting records the current user context and Globals.TimeZoneOffSet as the
				// acceptance date. Clearing resets the user to 0 and the date to
				// DateTime.MinValue.
				if (value)
				{
					UpdateField("ACCEPTED_BY_USER_ID", "PARAGRAPH_REVISION", m_UserContextID,false);
					UpdateField("ACCEPTED_DATE", "PARAGRAPH_REVISION", Utils.Globals.TimeZoneOffSet ,false);
				}
				else
				{
					UpdateField("ACCEPTED_BY_USER_ID", "PARAGRAPH_REVISION", 0,false);
					UpdateField("ACCEPTED_DATE", "PARAGRAPH_REVISION", DateTime.MinValue, false);
				}
				// The ACCEPTED flag is written after the user and date columns.
				UpdateField("ACCEPTED", "PARAGRAPH_REVISION", value, false);
			}
		}

		/// <summary>
		/// AcceptedDate
		/// </summary>
		public DateTime AcceptedDate
		{
			// Reads ACCEPTED_DATE, which is set only through the Accepted setter.
			get {return GetDateProperty("ACCEPTED_DATE", "PARAGRAPH_REVISION");}
		}
	}
}
