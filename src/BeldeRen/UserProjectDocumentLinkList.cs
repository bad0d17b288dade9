/*
 * Manages links between one user, one project and heading types in USER_PROJECT_DOCUMENT_LINK. The
 * user and project are fixed at construction. IsExisting, Add and the instance Remove all filter
 * by that pair. The static Remove works across users instead. Errors are traced and not thrown:
 * queries report false, Add reports null, and deletes fail silently.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen {
	 public class UserProjectDocumentLinkList : BaseCollection {
		private int m_UserID;
		private int m_ProjectID;
		public UserProjectDocumentLinkList(int iUserID,  int iProject, bool Preload) {
			m_UserID = iUserID;
			m_ProjectID = iProject;
			if (Preload)
				Load(iUserID, iProject);
		}

		/// <summary>
		/// The query uses the arguments, not the stored m_UserID and m_ProjectID, so a caller can
		/// load another pair into this list.
		/// </summary>
		internal int Load(int iUserID, int iProject) {
			base.Clear();
			SqlCommand cmd = new SqlCommand();
			try {
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = Globals.ConnectionString;
				cmd.Connection.Open();
				cmd.CommandText = "SELECT TOP 100 PERCENT USER_PROJECT_DOCUMENT_LINK_ID FROM USER_PROJECT_DOCUMENT_LINK " +
					"WHERE PROJECT_ID={0} AND USER_ID={1}";
				// Placeholder order matters: {0} is the project and {1} is the user.
				cmd.CommandText = string.Format(cmd.CommandText, iProject, iUserID);
				SqlDataReader rdr = cmd.ExecuteReader();
				while (rdr.Read()) {
					m_Items.Add(new UserProjectDocumentLink((int) rdr.GetSqlInt32(0), m_UserContextID));
				}
				rdr.Close();
			}
			catch (Exception ex) {
				// The error is only traced. The count returned covers the rows read before the
				// failure.
				Debug.Trace(ex.Message);
			}
			finally {
				cmd.Connection.Close();
				cmd = null;
			}

			return m_Items.Count;
		}

		public bool IsExisting(int iHeadingTypeID) {

			SqlConnection conn = new SqlConnection();
			conn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			conn.Open();
			try {
				cmd.CommandText = "SELECT COUNT(USER_PROJECT_DOCUMENT_LINK_ID) AS MAXVAL FROM USER_PROJECT_DOCUMENT_LINK " +
					"WHERE PROJECT_ID={0} AND USER_ID={1} AND HEADING_TYPE_ID={2}";
				cmd.CommandText = string.Format(cmd.CommandText, m_ProjectID, m_UserID, iHeadingTypeID);
				// Any matching row counts as existing, so duplicates still give true.
				int iCount = Convert.ToInt32(cmd.ExecuteScalar().ToString());
				if (iCount > 0)
					return true;
				else
					return false;
			}
			catch (Exception ex) {
				Debug.Trace(ex.Message);
			}
			finally {
				conn.Close();
				cmd = null;
				conn = null;
			}
			// Reached only after an exception, so a failed query reads as "no link".
			return false;
		}

		/// <summary>
		/// The new ID is the identity of the insert. On failure the error is traced and
		/// null is returned.
		/// </summary>
		public UserProjectDocumentLink Add(int iHeadingTypeID) {
			SqlConnection conn = new SqlConnection();
			conn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			conn.Open();
			try {
				cmd.CommandText = "INSERT INTO USER_PROJECT_DOCUMENT_LINK (USER_ID, PROJECT_ID, HEADING_TYPE_ID) " +
					"VALUES({0},{1},{2})";
				cmd.CommandText = string.Format(cmd.CommandText, m_UserID, m_ProjectID, iHeadingTypeID);
				cmd.ExecuteNonQuery();
				cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				// @@IDENTITY is read on the same connection right after the insert, which gives
				// the new link's ID.
				int I = Convert.ToInt32(cmd.ExecuteScalar().ToString());
				m_Items.Add(new UserProjectDocumentLink(I, m_UserContextID));
				
			}
			catch (Exception ex) {
				Debug.Trace(ex.Message);
				// Returning from the catch still runs the finally block, so the connection is
				// closed.
				return null;
			}
			finally {
				conn.Close();
				cmd = null;
				conn = null;
			}

			if (m_Items.Count > 0)
				return (UserProjectDocumentLink) m_Items[m_Items.Count - 1];
			else
				return null;
		}
		public void Remove(int iHeadingTypeID) {
			SqlConnection conn = new SqlConnection();
			conn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			conn.Open();
			try {
				cmd.CommandText = "DELETE FROM USER_PROJECT_DOCUMENT_LINK WHERE PROJECT_ID={0} AND USER_ID={1} AND HEADING_TYPE_ID={2}";
				cmd.CommandText = string.Format(cmd.CommandText, m_ProjectID, m_UserID, iHeadingTypeID);
				// Deletes every row matching the triple, even if there are several. m_Items is not
				// changed, so Load must be called again to refresh it.
				cmd.ExecuteNonQuery();
			}
			catch (Exception ex) {
				Debug.Trace(ex.Message);
			}
			finally {
				conn.Close();
				cmd = null;
				conn = null;
			}
		}
		/// <summary>
		/// Deletes links for a heading type in every project. It is limited to the users in upList;
		/// for example, users 4 and 7 give "... HEADING_TYPE_ID=3 AND USER_ID IN (4,7)". An empty
		/// upList adds no user filter, so the heading type's links are deleted for all users.
		/// </summary>
		public static void Remove(UserProjectRoleLinkList upList, int iHeadingTypeID) {
			SqlConnection conn = new SqlConnection();
			conn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			conn.Open();
			try {
				cmd.CommandText = "DELETE FROM USER_PROJECT_DOCUMENT_LINK WHERE HEADING_TYPE_ID={0}";
				cmd.CommandText = string.Format(cmd.CommandText, iHeadingTypeID);
				if (upList.Count > 0) {
					cmd.CommandText += " AND USER_ID IN (";
					for (int I = 0; I < upList.Count; I++) {
						cmd.CommandText += upList[I].UserID.ToString();
						// A comma goes between IDs but not after the last one, which keeps the IN
						// list valid.
						if (I < (upList.Count - 1))
							cmd.CommandText += ",";
					}
					cmd.CommandText += ")";
				}
				cmd.ExecuteNonQuery();
			}
			catch (Exception ex) {
				Debug.Trace(ex.Message);
			}
			finally {
				conn.Close();
				cmd = null;
				conn = null;
			}
		}
    }
}
