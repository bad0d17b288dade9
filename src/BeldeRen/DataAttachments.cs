/*
 * Holds the attachments linked to one ITEM_PROPERTY_DATA_LINK_ID and keeps that ID in
 * m_DataLinkID. Every Add uses it for its duplicate check and its insert, so a constructor or Load
 * must set it first. Load(int) and the two-argument Add open their own connection and hand a
 * command to the overloads that take a SqlCommand, which a caller already holding a connection can
 * call directly. Each Add counts rows with the same link ID and name, inserts only when there are
 * none, reads the new identity and appends an Attachment that points back to this list.
 */
using System;
using System.Web.UI.HtmlControls;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
	public class DataAttachments : BaseCollection
	{	
		/// <summary>
		/// The link ID the list belongs to. The parameterless constructor leaves it at zero, in
		/// which case Add inserts rows with link ID 0.
		/// </summary>
		private int m_DataLinkID;

		public Attachment this[int index]
		{
			get{return (Attachment) m_Items[index];}
		}

		public Attachment ItemByID(string Name)
		{
			return (Attachment) base.ItemByID(Name);
		}

		public Attachment ItemByID(int ID)
		{	
			return (Attachment) base.ItemByID(ID);
		}

		/// <summary>
		/// Site-relative folder built from Globals.PDFDocuments with a leading and a trailing
		/// slash, so a file name can be appended directly.
		/// </summary>
		public static string path
		{
			get { return "/" + Globals.PDFDocuments + "/"; }
		}

		public DataAttachments()
		{
			m_DataLinkID = 0;
		}

		/// <summary>
		/// With preload false only the link ID is stored, and the list stays empty until Load is
		/// called.
		/// </summary>
		public DataAttachments(int DataLink_ID, bool preload) 
		{
			m_DataLinkID = DataLink_ID;
			if (preload)
			{
				Load(DataLink_ID);
			}
		}

		// passes in DB command
		internal DataAttachments(int DataLink_ID, System.Data.SqlClient.SqlCommand cmd, bool preload) 
		{
			m_DataLinkID = DataLink_ID;
			if (preload)
			{
				Load(DataLink_ID, cmd);
			}
		}

		public int Load(int iDataLinkID) 
		{ 
			m_DataLinkID = iDataLinkID;
			System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection();
			conn.ConnectionString = Globals.ConnectionString;
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
			cmd.Connection = conn;
			// The connection opens before the try, so an open failure reaches the caller as it is.
			// The finally block closes the connection and disposes the command whether the inner
			// Load returns or throws.
			conn.Open();
			int returnVal = 0;

			try 
			{
				returnVal = Load(iDataLinkID, cmd);
			}

			catch (Exception ex) 
			{
				throw;
			}
			finally
			{
				cmd.Connection.Close();
				cmd.Dispose();
			}
			return returnVal;
		}

		// passes in DB command
		internal int Load(int iDataLinkID, System.Data.SqlClient.SqlCommand sqlCMD) 
		{ 
			// Clearing first makes a reload replace the items instead of adding to them. The query
			// has no ORDER BY, so item order is whatever the server returns.
			Clear();
			m_DataLinkID = iDataLinkID;

			try 
			{
				sqlCMD.CommandText = "SELECT TOP 100 PERCENT ATTACHMENT_ID, NAME FROM ATTACHMENT WHERE ITEM_PROPERTY_DATA_LINK_ID={0}";
				sqlCMD.CommandText = string.Format(sqlCMD.CommandText, iDataLinkID);

				System.Data.SqlClient.SqlDataReader dr = sqlCMD.ExecuteReader();
				while (dr.Read()) 
				{
					// Each item gets this list as its owner, which fills the item's
					// DataAttachments field.
					m_Items.Add(new Attachment((int)dr.GetSqlInt32(0), dr.GetString(1), this));				
				}
				dr.Close();
			}
			catch (Exception ex)
			{
				// Any failure is rethrown with the SQL text as the message and the original
				// exception as the inner exception.
				throw new Exception(sqlCMD.CommandText, ex);
			}
			return m_Items.Count;
		}

		/// <summary>
		/// Runs the command-taking Add on a new connection; an exception from it is rethrown with a
		/// localized BasePage resource message.
		/// </summary>
		public Attachment Add(string fileName, string serverPath)
		{
			System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection();
			conn.ConnectionString = Globals.ConnectionString;
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
			cmd.Connection = conn;
			conn.Open();
			Attachment at = null;
			try
			{
				at = Add(fileName, serverPath, cmd);
			}
			catch(Exception ex)
			{
				throw new Exception(System.Web.HttpContext.GetGlobalResourceObject("BasePage","AttchmentLibrary.CouldNotAdd").ToString(),ex);
			}
			cmd.Connection.Close();
			cmd.Dispose();
			return at;
		}

		/// <summary>
		/// Inserts only when no row has this link ID and name. A duplicate is only traced. Errors
		/// are traced, not thrown. The result is the last item in the list, so after a duplicate it
		/// is an earlier attachment, or null for an empty list. After a failure it is null.
		/// </summary>
		public Attachment Add(string fileName, string serverPath, System.Data.SqlClient.SqlCommand cmd)
		{
			try 
			{
				cmd.CommandText = 
					"SELECT COUNT(ATTACHMENT_ID) FROM ATTACHMENT WHERE ITEM_PROPERTY_DATA_LINK_ID = {0} AND NAME = @NAME";

				cmd.CommandText = string.Format(cmd.CommandText, m_DataLinkID);
				// The command may come from a caller and still carry earlier parameters, so they
				// are cleared before @NAME is added. @NAME stays in place for the INSERT that
				// follows, which only adds @PATH, and this overload stores the file name itself in
				// PATH.
				cmd.Parameters.Clear();
				cmd.Parameters.AddWithValue("@NAME", fileName ?? string.Empty);

				int iCount = Convert.ToInt32(cmd.ExecuteScalar());
				if(iCount == 0)
				{
					cmd.CommandText = 					
						"INSERT INTO ATTACHMENT (ITEM_PROPERTY_DATA_LINK_ID, NAME, PATH) " +
						"VALUES ({0}, @NAME, @PATH)";

					cmd.CommandText = string.Format(cmd.CommandText, m_DataLinkID);
					cmd.Parameters.AddWithValue("@PATH", fileName ?? string.Empty);
					cmd.CommandText += "; SELECT SCOPE_IDENTITY()";

					// The new row's ID is read in the same batch as the insert.
					int iID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
					// Parameters are cleared after the insert so the caller can reuse the command.
					cmd.Parameters.Clear();
					Attachment psb = new Attachment(iID, fileName, this);
					m_Items.Add(psb);
				}
				else
				{
					Debug.Trace(System.Web.HttpContext.GetGlobalResourceObject("BasePage","AttachmentDuplicate").ToString());
				}
			}

			catch (Exception ex) 
			{
				Debug.Trace(cmd.CommandText);
				Debug.Trace(ex.Message);
				return null;
			}
			if (m_Items.Count > 0) return (Attachment) m_Items[m_Items.Count - 1];
			else return null;
		}

		/// <summary>
		/// Same flow as the command-taking Add but on a fresh command, and PATH receives
		/// serverFileName, so the stored path can differ from the display name. A duplicate is only
		/// traced and the last existing item is returned; any error is traced and returns null.
		/// </summary>
		public Attachment Add(string fileName,string serverFileName, string serverPath)
		{
			System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection();
			conn.ConnectionString = Globals.ConnectionString;
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
			cmd.Connection = conn;
			conn.Open();
		
			try 
			{
				cmd.CommandText = 
					"SELECT COUNT(ATTACHMENT_ID) FROM ATTACHMENT WHERE ITEM_PROPERTY_DATA_LINK_ID = {0} AND NAME = @NAME";

				cmd.CommandText = string.Format(cmd.CommandText, m_DataLinkID);
				cmd.Parameters.AddWithValue("@NAME", fileName ?? string.Empty);

				int iCount = Convert.ToInt32(cmd.ExecuteScalar());
				if(iCount == 0)
				{
					cmd.CommandText = 					
						"INSERT INTO ATTACHMENT (ITEM_PROPERTY_DATA_LINK_ID, NAME, PATH) " +
						"VALUES ({0}, @NAME, @PATH)";

					cmd.CommandText = string.Format(cmd.CommandText, m_DataLinkID);
					cmd.Parameters.AddWithValue("@PATH", serverFileName ?? string.Empty);
					cmd.CommandText += "; SELECT SCOPE_IDENTITY()";

					int iID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
					Attachment psb = new Attachment(iID, fileName, this);
					m_Items.Add(psb);
				}
				else
				{
					Debug.Trace(System.Web.HttpContext.GetGlobalResourceObject("BasePage","AttachmentDuplicate").ToString());
				}
			}

			catch (Exception ex) 
			{
				Debug.Trace(cmd.CommandText);
				Debug.Trace(ex.Message);
				conn.Close();
				return null;
			}
			conn.Close();
			cmd = null;
			conn = null;
			if (m_Items.Count > 0) return (Attachment) m_Items[m_Items.Count - 1];
			else return null;
		}

		// used for uploading attachments
		public Attachment Add(HtmlInputFile fileBrowser, string serverPath)
		{
			// When no file was posted or its name is empty, nothing is uploaded and the method
			// returns the current last item, or null for an empty list.
			if(fileBrowser.PostedFile != null && fileBrowser.PostedFile.FileName != "")
			{
				System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection();
				conn.ConnectionString = Globals.ConnectionString;
				System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
				cmd.Connection = conn;
				conn.Open();
				try 
				{
					System.Web.HttpPostedFile uploadedFile = fileBrowser.PostedFile;
					int dataLength = uploadedFile.ContentLength;
					// Path.GetFileName drops the client-side folders, e.g. docs\report.pdf becomes
					// report.pdf, so NAME holds only the file name.
					string strFileName = System.IO.Path.GetFileName(fileBrowser.PostedFile.FileName);

					// This duplicate check also requires RESPONSE_ID = 0, so a same-named row that
					// has a response ID does not block the upload.
					cmd.CommandText = 
						"SELECT COUNT(ATTACHMENT_ID) FROM ATTACHMENT WHERE ITEM_PROPERTY_DATA_LINK_ID = {0} AND RESPONSE_ID = 0 AND NAME = @NAME";

					cmd.CommandText = string.Format(cmd.CommandText, m_DataLinkID);
					cmd.Parameters.AddWithValue("@NAME", strFileName);

					int iCount = Convert.ToInt32(cmd.ExecuteScalar());
					if(iCount == 0)
					{
						if(strFileName.Length > 0)
						{
							// The file is saved by plain string concatenation, so serverPath must
							// end with a separator: folder uploads\ and report.pdf give
							// uploads\report.pdf. The save comes before the INSERT, so a failed
							// insert leaves the file on disk. PATH then receives the folder, not
							// the full file path.
							uploadedFile.SaveAs(serverPath + strFileName);

							cmd.CommandText = 					
								"INSERT INTO ATTACHMENT (ITEM_PROPERTY_DATA_LINK_ID, NAME, PATH) " +
								"VALUES ({0}, @NAME, @PATH)";

							cmd.CommandText = string.Format(cmd.CommandText, m_DataLinkID);
							cmd.Parameters.AddWithValue("@PATH", serverPath ?? string.Empty);
							cmd.CommandText += "; SELECT SCOPE_IDENTITY()";
							int iID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
							Attachment psb = new Attachment(iID, strFileName, this);
							m_Items.Add(psb);
						}
					}
					else
					{
						Debug.Trace(System.Web.HttpContext.GetGlobalResourceObject("BasePage","AttachmentDuplicate").ToString());
					}
				}

				catch (Exception ex) 
				{
					Debug.Trace(cmd.CommandText);
					Debug.Trace(ex.Message);
					conn.Close();
					return null;
				}
				conn.Close();
				cmd = null;
				conn = null;
			}
			if (m_Items.Count > 0) return (Attachment) m_Items[m_Items.Count - 1];
			else return null;
		}

		// remove attachment by attach id	
		public void Remove(int iID)
		{
			// When exactly one row is deleted, the whole in-memory list is emptied, not just that
			// item, so the list must be reloaded before further use. Any other row count leaves
			// the list as it is and sets m_StatusMessage to a localized message ending with the
			// ID. Exceptions are traced, not thrown.
			System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection();
			conn.ConnectionString = Globals.ConnectionString;
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
			cmd.Connection = conn;
			conn.Open();
			try 
			{
				cmd.CommandText = "DELETE FROM ATTACHMENT WHERE (ATTACHMENT_ID = " + iID.ToString() + ")";
				int itmp = cmd.ExecuteNonQuery();
				if(itmp == 1)
				{
					Clear();
				}
				else
				{
					m_StatusMessage = System.Web.HttpContext.GetGlobalResourceObject("BasePage","AttchmentGroupNotRemove").ToString() + " " + iID;
				}
			}

			catch (Exception ex) 
			{
				Debug.Trace(cmd.CommandText);
				Debug.Trace(ex.Message);
			}
			conn.Close();
			cmd = null;
			conn = null;
		}
	} // end of public class DataAttachments
} // end of namespace
