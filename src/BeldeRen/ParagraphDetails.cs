/*
 * Keeps an in-memory list of paragraph detail records and mirrors changes to them in the
 * PARAGRAPH_DETAIL table. The list covers one paragraph, or every paragraph when the paragraph id
 * is -1. Constructors fix the paragraph id and filter and can call Load at once. Load picks a
 * SELECT from the filter and refills m_Items. The Add overloads insert a new row or move an
 * existing one to this paragraph, and Remove and RemoveAll delete rows and then clear the list.
 * Public methods open their own connection from Globals.ConnectionString, while the internal Add
 * and Load run on a command the caller supplies; SQL failures are rethrown wrapped in an Exception
 * whose message is the failing SQL text.
 */
using System;
using BeldeRen.BaseClasses;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.Utils;

namespace BeldeRen
{
	public class ParagraphDetails : BaseCollection
	{
		/// <summary>
		/// Paragraph whose details this collection holds and that new rows are attached to; -1, set
		/// by the filter-only constructor, makes Load drop the PARAGRAPH_ID condition.
		/// </summary>
		private int m_ParagraphID = 0;
		/// <summary>
		/// The cast relies on m_Items holding only ParagraphDetail objects, which every Add and
		/// Load shown here ensures; hiding the base members gives callers typed results.
		/// </summary>
		public new ParagraphDetail this [int index]
		{ 
			get 
			{ 
				return (ParagraphDetail)m_Items[index]; 
			} 
		}

        public new ParagraphDetail ItemByID(string Name)
		{ 
			return (ParagraphDetail)base.ItemByID (Name); 
		}

        public new ParagraphDetail ItemByID(int ID) 
		{ 
			return (ParagraphDetail)base.ItemByID (ID);
		}
        /// <summary>
        /// ptfAll has no case of its own in Load, so it reaches the default branch and loads
        /// details without a status or user condition.
        /// </summary>
        private ParagraphTreeFilter m_Filter = ParagraphTreeFilter.ptfAll;

        /// <summary>
        /// Does not load anything; the list stays empty until Load is called.
        /// </summary>
        public ParagraphDetails(int iContextUserID, int iParagraphID)
            : base(iContextUserID)
		{
			m_ParagraphID = iParagraphID;
		}

        /// <summary>
        /// With bPreload true the constructor opens a database connection and fills the list before
        /// returning.
        /// </summary>
        public ParagraphDetails(int iContextUserID, int iParagraphID, bool bPreload)
            : base(iContextUserID)
		{
			m_ParagraphID = iParagraphID;

			if (bPreload)
			{
				Load();
			}
		}

        public ParagraphDetails(int iContextUserID, int iParagraphID, ParagraphTreeFilter Filter, bool bPreload)
            : base(iContextUserID)
        {
            m_ParagraphID = iParagraphID;
            m_Filter = Filter;

            if (bPreload)
            {
                Load();
            }
        }
        /// <summary>
        /// Uses -1 as the paragraph id, so Load filters only by m_Filter across all paragraphs.
        /// </summary>
        public ParagraphDetails(int iContextUserID, ParagraphTreeFilter Filter, bool bPreload)
            : base(iContextUserID)
        {
            m_ParagraphID = -1;
            m_Filter = Filter;

            if (bPreload)
            {
                Load();
            }
        }

        /// <summary>
        /// Counts detail rows for paragraph ID, which is the argument and not m_ParagraphID. With i
        /// of 0 it counts all of them, and otherwise only those whose PARAGRAPH_STATUS_ID equals i.
        /// For example, countStatus(0, 7) counts every detail of paragraph 7, while countStatus(1,
        /// 7) counts only those with status 1.
        /// </summary>
        public int countStatus(int i, int ID)
        {

            int count = 0;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                if (i == 0)
                {
                    cmd.CommandText = string.Format("SELECT COUNT(PARAGRAPH_DETAIL_ID) FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_ID={0} ", ID);
                }
                else
                {
                    cmd.CommandText = string.Format("SELECT COUNT(PARAGRAPH_DETAIL_ID) FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_ID={0} and PARAGRAPH_STATUS_ID = {1}", ID, i);
                }
                count = Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                throw new Exception(cmd.CommandText, ex);
            }
            finally
            {
                // Runs whether or not the query failed, so the connection opened above is always
                // closed.
                cmd.Connection.Close();
                cmd = null;
            }
            return count;
        }

        /// <summary>
        /// Wraps the internal Add in a serializable transaction on a new connection. It commits
        /// when that Add returns true, rolls back otherwise, and on an exception rolls back and
        /// rethrows the original error.
        /// </summary>
        public bool Add(ParagraphDetail CopyDetail)
        {


            SqlConnection sqlconnection = new SqlConnection();
            sqlconnection.ConnectionString = Globals.ConnectionString;
            SqlCommand Cmd = new SqlCommand();
            Cmd.Connection = sqlconnection;
            sqlconnection.Open();
            SqlTransaction trans = Cmd.Connection.BeginTransaction(System.Data.IsolationLevel.Serializable);
            Cmd.Transaction = trans;

            bool result = false;

            try
            {
                result = this.Add(CopyDetail, Cmd);
                if (result)
                    Cmd.Transaction.Commit();
                else
                    Cmd.Transaction.Rollback();
            }
            catch
            {
                Cmd.Transaction.Rollback();
                throw;
            }
            finally
            {
                Cmd.Connection.Close();
                Cmd.Dispose();
            }
            return result;

        }
        /// <summary>
        /// Moves an existing detail row to this collection's paragraph by rewriting its
        /// PARAGRAPH_ID, then appends the same object to m_Items. It inserts nothing, so
        /// CopyDetail.ID must already exist in the table. It runs within whatever transaction the
        /// caller set on cmd.
        /// </summary>
        internal bool Add(ParagraphDetail CopyDetail, SqlCommand cmd)
        {

            cmd.CommandText = string.Format("UPDATE PARAGRAPH_DETAIL SET PARAGRAPH_ID = {0} WHERE PARAGRAPH_DETAIL_ID = {1}", m_ParagraphID, CopyDetail.ID);
            cmd.ExecuteNonQuery();
            m_Items.Add(CopyDetail);
            return true;
        }

		/// <summary>
		/// Creates a detail in the lowest LANGUAGE_ID that this paragraph has no detail for yet.
		/// For example, with languages 1, 2 and 3 and existing details in 1 and 3, the count is 1
		/// and TOP 1 picks 2. The row gets a fixed placeholder name, TRACKID 0 and status 1, and
		/// the context user is both specialist and updater. Returns null and sets m_StatusMessage
		/// when every language is taken.
		/// </summary>
		public ParagraphDetail Add()
		{
            SqlConnection sqlconnection = new SqlConnection();
            sqlconnection.ConnectionString = Globals.ConnectionString;
            SqlCommand sqlcommand = new SqlCommand();
            sqlcommand.Connection = sqlconnection;
            sqlconnection.Open();

            ParagraphDetail NewParagraphDetail = null;

			try
			{
                sqlcommand.CommandText = string.Format("SELECT COUNT(LANGUAGE_ID) FROM LANGUAGE WHERE LANGUAGE_ID NOT IN (SELECT LANGUAGE_ID FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_ID = {0})", m_ParagraphID);
				int iCount = Convert.ToInt32(sqlcommand.ExecuteScalar());

				// A count of zero means every language already has a detail for this paragraph.
				if (iCount != 0)
				{
                    sqlcommand.CommandText = string.Format("SELECT TOP 1 LANGUAGE_ID FROM LANGUAGE WHERE LANGUAGE_ID NOT IN (SELECT LANGUAGE_ID FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_ID = {0}) ORDER BY LANGUAGE_ID ASC", m_ParagraphID);
					int iAvailableLanguage = Convert.ToInt32(sqlcommand.ExecuteScalar());

                    sqlcommand.CommandText = string.Format("INSERT INTO PARAGRAPH_DETAIL (NAME, PARAGRAPH_ID, TRACKID, LANGUAGE_ID, PARAGRAPH_STATUS_ID, SPECIALIST_USER_ID, UPDATE_USER_ID, UPDATE_TIME)" +
																"\tVALUES('A NEW PARAGRAPH DETAIL',{0},0,{3},1,{1},{2}," + Globals.SqlTimeZoneOffset + ")",
																	m_ParagraphID, ContextUserID, ContextUserID, iAvailableLanguage);
					// Note !! we need to retost the trackid after the record creation as after insert is not yet available
					sqlcommand.ExecuteNonQuery();
					// Get the new ID
                    sqlcommand.CommandText = "SELECT @@IDENTITY AS MAXVAL";

					// [B] Convert Result of ExecureScalar to Int32, the PARAGRAPH ID
					int iParagraph_ID = Convert.ToInt32(sqlcommand.ExecuteScalar().ToString());
                    // The in-memory object gets the new identity as both ID and TrackID, while the
                    // stored row keeps the TRACKID of 0 it was inserted with.
                    NewParagraphDetail = new ParagraphDetail(iParagraph_ID, "A NEW PARAGRAPH DETAIL", ContextUserID);
                    NewParagraphDetail.TrackID = iParagraph_ID;

					m_Items.Add(NewParagraphDetail);
				}
				else
				{
                    m_StatusMessage = Globals.GetBasePageString("ParagraphDetail.ThereAreAlready");
				}
			}
			catch(Exception ex)
			{
				throw new Exception(sqlcommand.CommandText,ex);
			}
			// Reached only on success, because the catch above always rethrows.
			sqlconnection.Close();
			sqlcommand = null;
			sqlconnection = null;

			return NewParagraphDetail;
		}

        /// <summary>
        /// Works like Add() but uses the caller's language and a localized name. The count check
        /// only tests that some language is still unused for the paragraph, and iLanguageID is
        /// inserted as given.
        /// </summary>
        public ParagraphDetail Add(int iLanguageID)
        {
            SqlConnection sqlconnection = new SqlConnection();
            sqlconnection.ConnectionString = Globals.ConnectionString;
            SqlCommand sqlcommand = new SqlCommand();
            sqlcommand.Connection = sqlconnection;
            sqlconnection.Open();

            ParagraphDetail NewParagraphDetail = null;

            try
            {
                sqlcommand.CommandText = string.Format("SELECT COUNT(LANGUAGE_ID) FROM LANGUAGE WHERE LANGUAGE_ID NOT IN (SELECT LANGUAGE_ID FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_ID = {0})", m_ParagraphID);
                int iCount = Convert.ToInt32(sqlcommand.ExecuteScalar());

                if (iCount != 0)
                {
                    // Single quotes in the localized name are doubled so that the name stays one
                    // SQL string literal.
                    sqlcommand.CommandText = "INSERT INTO PARAGRAPH_DETAIL (NAME, PARAGRAPH_ID, TRACKID, LANGUAGE_ID, PARAGRAPH_STATUS_ID, SPECIALIST_USER_ID, UPDATE_USER_ID, UPDATE_TIME)" +
                                                                "\tVALUES('" + Globals.GetBasePageString("ParagraphDetail.New").Replace("'", "''") + "',{0},0,{3},1,{1},{2},"
                                                                    + Globals.SqlTimeZoneOffset + ")";
                    sqlcommand.CommandText = string.Format(sqlcommand.CommandText, m_ParagraphID, ContextUserID, ContextUserID, iLanguageID);
                    // Note !! we need to retost the trackid after the record creation as after insert is not yet available
                    sqlcommand.ExecuteNonQuery();
                    // Get the new ID
                    sqlcommand.CommandText = "SELECT @@IDENTITY AS MAXVAL";

                    // [B] Convert Result of ExecureScalar to Int32, the PARAGRAPH ID
                    int iParagraph_ID = Convert.ToInt32(sqlcommand.ExecuteScalar().ToString());
                    // The object keeps the unescaped name, which matches what the database stores
                    // once the doubled quotes are read back.
                    NewParagraphDetail = new ParagraphDetail(iParagraph_ID, Globals.GetBasePageString("ParagraphDetail.New"), ContextUserID);
                    NewParagraphDetail.TrackID = iParagraph_ID;
                    m_Items.Add(NewParagraphDetail);
                }
                else
                {
                    m_StatusMessage = Globals.GetBasePageString("ParagraphDetail.ThereAreAlready");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(sqlcommand.CommandText, ex);
            }
            sqlconnection.Close();
            sqlcommand = null;
            sqlconnection = null;

            return NewParagraphDetail;
        }



		/// <summary>
		/// Deletes every detail of paragraph_ID, which is the argument and not m_ParagraphID. The
		/// in-memory list is cleared only if at least one row was deleted. Otherwise the list is
		/// kept and m_StatusMessage is set to a message ending with the id.
		/// </summary>
		public void RemoveAll(int paragraph_ID)
		{
			SqlConnection oConn = new SqlConnection();
            oConn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = oConn;
			oConn.Open();
			try
			{
				cmd.CommandText = "DELETE FROM PARAGRAPH_DETAIL WHERE(PARAGRAPH_ID = " + paragraph_ID.ToString() + ")";
				int iResult = cmd.ExecuteNonQuery();
				if (iResult >= 1)
				{
					this.Clear();
				}
				else
				{
                    m_StatusMessage = Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + paragraph_ID;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(cmd.CommandText,ex);
			}
			oConn.Close();
			cmd = null;
			oConn = null;
		}

		/// <summary>
		/// Removes an object
		/// </summary>
		/// <returns>Return if the method success</returns>
		public bool Remove(int iID)
		{
			// Returns false without touching the database when ParagraphDetail.isRemoveable
			// rejects the id. Otherwise it returns true once the DELETE runs, whatever the number
			// of affected rows. It clears the whole in-memory list rather than one item, so
			// callers must Load again to see the remaining details.
			bool bResult = false;
            if (ParagraphDetail.isRemoveable(iID) )
            {
                SqlConnection oConn = new SqlConnection();
                oConn.ConnectionString = Globals.ConnectionString;
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = oConn;
                oConn.Open();
                try
                {
                    cmd.CommandText = "DELETE FROM PARAGRAPH_DETAIL WHERE(PARAGRAPH_DETAIL_ID = " + iID.ToString() + ")";
                    cmd.ExecuteNonQuery();
                    this.Clear();
                    bResult = true;
                }
                catch (Exception ex)
                {
                    throw new Exception(cmd.CommandText, ex);
                }
                oConn.Close();
                cmd = null;
                oConn = null;

            }
            else
            {
                return false;
            }
            return bResult;
		}

		/// <summary>
		/// Loads this object from the database
		/// </summary>
		public int Load()
		{	
			// Opens a connection, delegates to Load(cmd), and closes and disposes the command in
			// finally whether loading succeeds or throws; it returns the number of details loaded.
			SqlConnection sqlconnection = new SqlConnection();
            sqlconnection.ConnectionString = Globals.ConnectionString;
            SqlCommand sqlcommand = new SqlCommand();
			sqlcommand.Connection = sqlconnection;
			sqlconnection.Open();
			
			int iReturn = 0;

			try
			{
				iReturn = this.Load(sqlcommand);
			}
			catch
			{
				throw;
			}
			finally
			{ 
				sqlcommand.Connection.Close();
				sqlcommand.Dispose();
			}
			return iReturn;
		}
        /// <summary>
        /// Clears the list first, so each call replaces the contents instead of appending. The
        /// query depends on m_Filter and on whether m_ParagraphID is -1. ptfMy keeps the details
        /// where the context user is specialist, and ptfMyAndPublish also requires status 1.
        /// DETAIL_APPROVAL keeps status-1 details of the user whose paragraph has PROJECT_ID 0. Any
        /// other filter loads all details.
        /// </summary>
        internal int Load(SqlCommand cmd)
        {
            
            this.Clear();
            try
            {
                switch (m_Filter)
                {
                    case ParagraphTreeFilter.ptfMy:
                        if (m_ParagraphID != -1)
                        {
                            cmd.CommandText = string.Format("SELECT TOP 100 PERCENT PARAGRAPH_DETAIL_ID, NAME FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_ID={0} AND SPECIALIST_USER_ID = {1}", m_ParagraphID, ContextUserID);
                        }
                        else
                        {
                            cmd.CommandText = string.Format("SELECT TOP 100 PERCENT PARAGRAPH_DETAIL_ID, NAME FROM PARAGRAPH_DETAIL WHERE SPECIALIST_USER_ID = {0}", ContextUserID);
                        }

                        break;
                    case ParagraphTreeFilter.ptfMyAndPublish:
                        if (m_ParagraphID != -1)
                        {
                            cmd.CommandText = string.Format("SELECT TOP 100 PERCENT PARAGRAPH_DETAIL_ID, NAME FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_ID={0} AND SPECIALIST_USER_ID = {1} AND PARAGRAPH_STATUS_ID = 1", m_ParagraphID, ContextUserID);
                        }
                        else
                        {
                            cmd.CommandText = string.Format("SELECT TOP 100 PERCENT PARAGRAPH_DETAIL_ID, NAME FROM PARAGRAPH_DETAIL WHERE SPECIALIST_USER_ID = {0} AND PARAGRAPH_STATUS_ID = 1", ContextUserID);
                        }

                        break;
                    // languages awaiting the user's approval (status 1) in the library
                    case ParagraphTreeFilter.DETAIL_APPROVAL:
                        // The paragraph condition is appended only when an id is set, while both
                        // parameters are added to cmd either way.
                        cmd.CommandText = "SELECT PARAGRAPH_DETAIL_ID, NAME FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_STATUS_ID = 1 AND SPECIALIST_USER_ID = @UserID"
                            + " AND PARAGRAPH_ID IN (SELECT PARAGRAPH_ID FROM PARAGRAPH WHERE PROJECT_ID = 0)" + (m_ParagraphID != -1 ? " AND PARAGRAPH_ID = @ParagraphID" : "");
                        cmd.Parameters.AddWithValue("@UserID", ContextUserID);
                        cmd.Parameters.AddWithValue("@ParagraphID", m_ParagraphID);
                        break;
                    default:
                        if (m_ParagraphID != -1)
                        {
                            cmd.CommandText = string.Format("SELECT TOP 100 PERCENT PARAGRAPH_DETAIL_ID, NAME FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_ID={0}", m_ParagraphID);
                        }
                        else
                        {
                            cmd.CommandText = "SELECT TOP 100 PERCENT PARAGRAPH_DETAIL_ID, NAME FROM PARAGRAPH_DETAIL";
                        }
                        break;

                }

                SqlDataReader sqldatareader = cmd.ExecuteReader();
                while (sqldatareader.Read())
                {
                    // Only the id and name are read, so each ParagraphDetail is built from those
                    // two columns plus the context user.
                    m_Items.Add(new ParagraphDetail((int)sqldatareader.GetSqlInt32(0), sqldatareader.GetString(1), ContextUserID));
                }

                sqldatareader.Close();
            }
            catch (Exception ex)
            {
                // The wrapped exception's message is the SQL that was running, which helps
                // identify which filter branch failed.
                throw new Exception(cmd.CommandText, ex);
            }
            return m_Items.Count;
        }
	}
}
