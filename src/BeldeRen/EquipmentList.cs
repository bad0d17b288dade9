using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

using BeldeRen;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;
using System.Text;

namespace BeldeRen
{
	/// <summary>
	/// Equipment of one project, read from EQUIPMENT and ordered by NAME. Public methods open their
	/// own connection; the internal helpers run on the caller's open command.
	/// </summary>
	public class EquipmentList : BaseCollection
	{
		private Int32 ProjectID;
 
		public Equipment this[int index]
		{
			get { return (Equipment)m_Items[index]; }
		}

		public Equipment ItemByID(string Name)
		{
			return (Equipment) base.ItemByID(Name);
		}

		public Equipment ItemByID(int ID)
		{
			return (Equipment) base.ItemByID(ID);
		}

		/// <summary>
		/// The list is filled from the database during construction, so creating one runs a query.
		/// </summary>
		public EquipmentList(Int32 iProjectID, Int32 UserContextID) : base(UserContextID)	
		{
			ProjectID = iProjectID;
			LoadByProject();
		}

		/// <summary>
		/// Runs the same query as LoadByProject. Errors are only traced, so the returned count can
		/// come from a partly filled or empty list.
		/// </summary>
		public int Load()
		{
			base.Clear();

			SqlCommand myCommand = new SqlCommand ();
			try
			{
				// get project configuration data
				myCommand.Connection = new SqlConnection(Globals.ConnectionString);
				myCommand.Connection.Open();
				myCommand.CommandText = string.Format("SELECT EQUIPMENT_ID, NAME FROM EQUIPMENT WHERE PROJECT_ID = {0} ORDER BY NAME ASC", ProjectID);
				
				SqlDataReader dReader = myCommand.ExecuteReader();
				while (dReader.Read())
				{
					m_Items.Add(new Equipment((int)dReader.GetSqlInt32(0),dReader.GetString(1)));
				}
				dReader.Close();
			}
			catch (Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand = null;
			}

			return m_Items.Count;
		}

		public int LoadByProject()
		{
			Clear();

			SqlCommand myCommand = new SqlCommand ();
			try
			{
				// get project configuration data
				myCommand.Connection = new SqlConnection(Globals.ConnectionString);
				myCommand.Connection.Open();
				myCommand.CommandText = string.Format("SELECT EQUIPMENT_ID, NAME FROM EQUIPMENT WHERE PROJECT_ID = {0} ORDER BY NAME ASC", ProjectID);
				
				SqlDataReader dReader = myCommand.ExecuteReader();
				while (dReader.Read())
				{
					m_Items.Add(new Equipment((int)dReader.GetSqlInt32(0),dReader.GetString(1)));
				}
				dReader.Close();
			}
			catch (Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand = null;
			}

			return m_Items.Count;
		}

		/// <summary>
		/// Passes 0 as the item to copy; see Add(int) for how the project's size decides what is
		/// inserted.
		/// </summary>
		public Equipment Add()
		{
			return Add(0);
		}

		/// <summary>
		/// Inserts a named item with SHARED = 1 on the caller's open command. It returns the
		/// identity of that insert as the new id. A null name is stored as an empty
		/// string.
		/// </summary>
		internal int Add(string strName, SqlCommand cmd)
		{
			cmd.CommandText = string.Format("INSERT INTO EQUIPMENT (NAME, USER_ID, UPDATE_DATE, PROJECT_ID, SHARED) VALUES(@NAME,{0}," + Globals.SqlTimeZoneOffset + ", {1},1)", m_UserContextID, ProjectID);
			SqlParameter nameParameter = cmd.Parameters.AddWithValue("@NAME", strName ?? string.Empty);
			try
			{
				cmd.ExecuteNonQuery();
			}
			finally
			{
				// The parameter is removed even when the insert fails, so the same command can be
				// reused without a second @NAME.
				cmd.Parameters.Remove(nameParameter);
			}
			cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
			return Convert.ToInt32(cmd.ExecuteScalar().ToString());
		}

		/// <summary>
		/// Inserts an equipment row and its component links. If the project already has equipment,
		/// the row is copied column for column from iEquipmentIDToCopy, including its PROJECT_ID,
		/// USER_ID and UPDATE_DATE. Otherwise a 'Default' row with CLASS_ID 0 and Shared 0 is
		/// inserted.
		/// </summary>
		public Equipment Add(int iEquipmentIDToCopy)
		{
			SqlConnection cnn = new SqlConnection();
			cnn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = cnn;
			// Open is outside the try, so a connection failure reaches the caller instead of
			// m_StatusMessage.
			cnn.Open();
			
			try
			{
				int iEquipmentIDTemp = 0;

				// check for any existing entries for this project if this is the first entry then
				// the new item becomes the default value while insertint
				cmd.CommandText = string.Format("SELECT COUNT(EQUIPMENT_ID) AS MAXVAL FROM EQUIPMENT WHERE PROJECT_ID = {0}",ProjectID);
				Int32 iEquipmentCount;
				// A failed count or max is swallowed and leaves iEquipmentIDTemp at 0, which
				// selects the default insert below.
				try
				{
					iEquipmentCount = Convert.ToInt32(cmd.ExecuteScalar().ToString());
					if (iEquipmentCount!= 0)
					{
						// This is the project's highest id before the insert. It is used as the
						// link source only when the project then holds exactly two items.
						cmd.CommandText = string.Format("SELECT MAX(EQUIPMENT_ID) AS MAXVAL FROM EQUIPMENT WHERE PROJECT_ID = {0}",ProjectID);
						iEquipmentIDTemp = Convert.ToInt32(cmd.ExecuteScalar().ToString());
					}
				}
				catch {}

				// should insert a duplicate value as identified by iEquipmentIDToCopy
				if (iEquipmentIDTemp > 0 && iEquipmentIDToCopy > 0)
				{
					cmd.CommandText = string.Format(" INSERT INTO EQUIPMENT(NAME, DESCRIPTION, ASSET_NUMBER, USER_ID, UPDATE_DATE, CLASS_ID, PROJECT_ID, Shared, USERDEF1, \r\n                      USERDEF2, USERDEF3, USERDEF4, USERDEF5, USERDEF6, USERDEF7, USERDEF8, USERDEF9, USERDEF10, USERDEF11, USERDEF12, \r\n                      USERDEF13, USERDEF14, USERDEF15, USERDEF16, USERDEF17, USERDEF18, USERDEF19, USERDEF20)\r\n                            SELECT NAME, DESCRIPTION, ASSET_NUMBER, USER_ID, UPDATE_DATE, CLASS_ID, PROJECT_ID, Shared, USERDEF1, \r\n                            USERDEF2, USERDEF3, USERDEF4, USERDEF5, USERDEF6, USERDEF7, USERDEF8, USERDEF9, USERDEF10, USERDEF11, USERDEF12, \r\n                            USERDEF13, USERDEF14, USERDEF15, USERDEF16, USERDEF17, USERDEF18, USERDEF19, USERDEF20\r\n                            FROM  EQUIPMENT WHERE EQUIPMENT_ID = {0}", iEquipmentIDToCopy);
				}
				else
				{
					cmd.CommandText = string.Format(" INSERT INTO EQUIPMENT(NAME, DESCRIPTION, ASSET_NUMBER, USER_ID, UPDATE_DATE, CLASS_ID, PROJECT_ID, Shared) VALUES(\r\n                            'Default', '', '', {0}, " + Globals.SqlTimeZoneOffset + ", 0, {1}, 0)", m_UserContextID, ProjectID);
	
				}
				cmd.ExecuteNonQuery();
				cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				int iEquipmentID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
				
				// should we copy the class link id and property links for the part
				cmd.CommandText = string.Format("SELECT COUNT(EQUIPMENT_ID) FROM EQUIPMENT WHERE PROJECT_ID = {0}",ProjectID);
				Int32 iItemCount = Convert.ToInt32(cmd.ExecuteScalar());
				// The link source depends on the project's size after the insert. With 0 or 1
				// item, links are built from COMPONENT defaults. With 2, they come from the
				// earlier item: an existing 17 and a new 18 copy from 17. With 3 or more, they
				// come from iEquipmentIDToCopy. The nodes are the components under the project's
				// headings.
				cmd.CommandText = "SELECT COMPONENT_ID FROM COMPONENT WHERE HEADING_ID IN (SELECT HEADING_ID FROM HEADING WHERE PROJECT_ID = @PROJECT_ID)";
				cmd.Parameters.AddWithValue("@PROJECT_ID", ProjectID);
				switch (iItemCount)
				{
					case 0:
					case 1:
						CopyPartLinks(0, cmd, iEquipmentID);
						break;
					case 2:
						CopyPartLinks(iEquipmentIDTemp, cmd, iEquipmentID);
						break;
					default:
						CopyPartLinks(iEquipmentIDToCopy, cmd, iEquipmentID);
						break;
				}
				// The cached name is the localized "Equipment.New" text with single quotes
				// doubled, not the NAME stored in the row.
				m_Items.Add(new Equipment(iEquipmentID,Globals.GetBasePageString("Equipment.New").ToString().Replace("'","''")));
			}
			catch (Exception exp)
			{
				m_StatusMessage = cmd.CommandText + " " + exp;
				return null;
			}
			finally
			{
				cnn.Close();
				cnn.Dispose();
			}
			
			// After a failure this returns null; otherwise it returns the last item in the list,
			// or null when the list is empty.
			if (m_Items.Count > 0)
			{
				return (Equipment)m_Items[m_Items.Count-1];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// The node ids come from whatever query cmd holds on entry, so the caller must set
		/// CommandText first, with an int as its first column. Each node gets a part link, a
		/// component link and one property-value link per data row. Always returns true.
		/// </summary>
		internal bool CopyPartLinks(int iEquipmentIDToCopy, SqlCommand cmd, int iEquipmentID)
		{
			// Ids are buffered because the reader must be closed before cmd can run another
			// statement.
			ArrayList arNodeList = new ArrayList();
			SqlDataReader drNodeObjs = cmd.ExecuteReader();
			while (drNodeObjs.Read())
			{
				arNodeList.Add(drNodeObjs.GetInt32(0));	
			}
			drNodeObjs.Close();
			foreach (int iNodeID in arNodeList)
			{
				if (iEquipmentIDToCopy == 0)
				{
					cmd.CommandText = string.Format("SELECT PART_ID, ISNULL(CLASS_ID,0) FROM COMPONENT WHERE COMPONENT_ID = {0}",iNodeID);
					drNodeObjs = cmd.ExecuteReader();
					// With no COMPONENT row found, the part link gets PART_ID 1 and CLASS_ID 0.
					int iPartID = 1;
					int iClassID = 0;
					while (drNodeObjs.Read())
					{
						iPartID = drNodeObjs.GetInt32(0);	
						iClassID = drNodeObjs.GetInt32(1);	
					}
					drNodeObjs.Close();

					cmd.CommandText = string.Format("INSERT INTO COMPONENT_PART_EQUIPMENT_LINK (COMPONENT_ID, EQUIPMENT_ID, PART_ID, CLASS_ID) VALUES({0},{1},{2},{3})",
						iNodeID,iEquipmentID,iPartID, iClassID);
					cmd.ExecuteNonQuery();

					cmd.CommandText = string.Format("INSERT INTO COMPONENT_EQUIPMENT_LINK (COMPONENT_ID, EQUIPMENT_ID, CLASS_ID) VALUES({0},{1},{2})",
						iNodeID,iEquipmentID, iClassID);
					cmd.ExecuteNonQuery();
					// The new link id is the identity of the insert, read right after it on this
					// connection; the property-value rows below hang off it.
					cmd.CommandText = "SELECT @@IDENTITY";
					int iComponentEquipmentLinkID = Convert.ToInt32(cmd.ExecuteScalar());
					
					ArrayList arCL = new ArrayList();
					cmd.CommandText = string.Format("SELECT CLASS_PROPERTY_LINK_ID, DATA_ID FROM ITEM_PROPERTY_DATA_LINK WHERE COMPONENT_ID = {0}",iNodeID);
					drNodeObjs = cmd.ExecuteReader();
					while (drNodeObjs.Read())
					{
						arCL.Add(new NameValue(drNodeObjs.GetInt32(0), drNodeObjs.GetInt32(1)));
					}
					drNodeObjs.Close();

					foreach (NameValue cl in arCL)
					{
						cmd.CommandText = string.Format("INSERT INTO ITEM_PROPERTY_DATA_LINK (COMPONENT_EQUIPMENT_LINK_ID, CLASS_PROPERTY_LINK_ID, DATA_ID) VALUES({0},{1},{2})",
							iComponentEquipmentLinkID, cl.ID, GetDataID(cl.iValue, cmd, true));
						cmd.ExecuteNonQuery();
					}
				}
				else
				{
					cmd.CommandText = string.Format("SELECT PART_ID, CLASS_ID FROM COMPONENT_PART_EQUIPMENT_LINK WHERE COMPONENT_ID = {0} AND EQUIPMENT_ID= {1}",iNodeID, iEquipmentIDToCopy);
					// If the source item has no part link for this node, PART_ID and CLASS_ID stay
					// 0.
					int iPartID = 0;
					int iClassID = 0;
					drNodeObjs = cmd.ExecuteReader();
					while (drNodeObjs.Read())
					{
						iPartID = drNodeObjs.GetInt32(0);	
						iClassID = drNodeObjs.GetInt32(1);	
					}
					drNodeObjs.Close();

					cmd.CommandText = string.Format("INSERT INTO COMPONENT_PART_EQUIPMENT_LINK (COMPONENT_ID, EQUIPMENT_ID, PART_ID, CLASS_ID) VALUES({0},{1},{2},{3})",
						iNodeID, iEquipmentID, iPartID, iClassID);
					cmd.ExecuteNonQuery();

					cmd.CommandText = string.Format("INSERT INTO COMPONENT_EQUIPMENT_LINK (COMPONENT_ID, EQUIPMENT_ID, CLASS_ID) VALUES({0},{1},{2})",
						iNodeID, iEquipmentID, iClassID);
					cmd.ExecuteNonQuery();
					cmd.CommandText = "SELECT @@IDENTITY";
					int iComponentEquipmentLinkID = Convert.ToInt32(cmd.ExecuteScalar());
					
					ArrayList arCL = new ArrayList();
					StringBuilder strQuery = new StringBuilder();
					strQuery.Append(" SELECT dbo.ITEM_PROPERTY_DATA_LINK.CLASS_PROPERTY_LINK_ID, dbo.ITEM_PROPERTY_DATA_LINK.DATA_ID");
					strQuery.Append(" FROM dbo.ITEM_PROPERTY_DATA_LINK INNER JOIN");
					strQuery.Append(" dbo.COMPONENT_EQUIPMENT_LINK ON ");
					strQuery.Append(" dbo.ITEM_PROPERTY_DATA_LINK.COMPONENT_EQUIPMENT_LINK_ID = dbo.COMPONENT_EQUIPMENT_LINK.COMPONENT_EQUIPMENT_LINK_ID");
					strQuery.AppendFormat(" WHERE (dbo.COMPONENT_EQUIPMENT_LINK.COMPONENT_ID = {0}) AND (dbo.COMPONENT_EQUIPMENT_LINK.EQUIPMENT_ID = {1})",iNodeID, iEquipmentIDToCopy);
					cmd.CommandText = strQuery.ToString();
					drNodeObjs = cmd.ExecuteReader();
					while (drNodeObjs.Read())
					{
						arCL.Add(new NameValue(drNodeObjs.GetInt32(0), drNodeObjs.GetInt32(1)));
					}
					drNodeObjs.Close();

					foreach (NameValue cl in arCL)
					{
						cmd.CommandText = string.Format("INSERT INTO ITEM_PROPERTY_DATA_LINK (COMPONENT_EQUIPMENT_LINK_ID, CLASS_PROPERTY_LINK_ID, DATA_ID) VALUES({0},{1},{2})",
							iComponentEquipmentLinkID, cl.ID, GetDataID(cl.iValue, cmd, true));
						cmd.ExecuteNonQuery();
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the DATA_ID to use for a copied property value. A shared property keeps pointing
		/// at the same DATA row. Otherwise a new DATA row is made, a copy of iDataID when bCopy is
		/// set or an empty TEXT row when not. The identity of that insert is then returned as the new
		/// row's id.
		/// </summary>
		internal int GetDataID(int iDataID, SqlCommand cmd, bool bCopy)
		{
			StringBuilder strQuery = new StringBuilder();
			strQuery.Append(" SELECT DISTINCT dbo.CLASS_PROPERTY_LINK.SHARED");
			strQuery.Append(" FROM dbo.CLASS_PROPERTY_LINK INNER JOIN");
			strQuery.Append(" dbo.ITEM_PROPERTY_DATA_LINK ON ");
			strQuery.Append(" dbo.CLASS_PROPERTY_LINK.CLASS_PROPERTY_LINK_ID = dbo.ITEM_PROPERTY_DATA_LINK.CLASS_PROPERTY_LINK_ID");
			strQuery.AppendFormat(" WHERE (dbo.ITEM_PROPERTY_DATA_LINK.DATA_ID = {0})",iDataID);
			cmd.CommandText = strQuery.ToString();
			// When no link row matches, ExecuteScalar gives null and Convert.ToBoolean turns it
			// into false, so a new DATA row is made.
			bool bShared = Convert.ToBoolean(cmd.ExecuteScalar());
			if (bShared)
			{
				return iDataID;
			}
			else
			{
				if (bCopy)
				{
					cmd.CommandText = string.Format("INSERT INTO DATA (TEXT, DECIMAL, MONEY, DATE, ATTACHMENT, BOOLEAN) SELECT TEXT, DECIMAL, MONEY, DATE, ATTACHMENT, BOOLEAN FROM DATA WHERE DATA_ID = {0}",iDataID);
					cmd.ExecuteNonQuery();
				}
				else
				{
					cmd.CommandText = "INSERT INTO DATA (TEXT) VALUES ('')";
					cmd.ExecuteNonQuery();
				}
				cmd.CommandText = "SELECT @@IDENTITY";
				return Convert.ToInt32(cmd.ExecuteScalar());
			}
		}

		/// <summary>
		/// Id and parent id of a tree node, used as input to SetNodeList.
		/// </summary>
		internal class NodeObj
		{
			private int _ID;
			private int _ParentID;

			public NodeObj(int iID, int iParentID)
			{
				_ID = iID;
				_ParentID = iParentID;
			}

			public int ID
			{
				get{return _ID;}
			}

			public int ParentID
			{
				get{return _ParentID;}
			}
		}

		/// <summary>
		/// Adds iNodeID and then its descendants, depth first. The array must be sorted by ParentID
		/// ascending, because the scan stops at the first ParentID above iNodeID. For (2,1), (3,1),
		/// (4,2) and root 1 the list becomes 1, 2, 4, 3.
		/// </summary>
		internal void SetNodeList(ref NodeObj[] arNodeObj, int iNodeID, ref ArrayList arNodeList)
		{
			arNodeList.Add(iNodeID);
	
			for (int i = 0;i < arNodeObj.Length;i++)
			{
				if (arNodeObj[i].ParentID == iNodeID)
				{
					SetNodeList(ref arNodeObj, arNodeObj[i].ID, ref arNodeList);
				}
				else if (arNodeObj[i].ParentID > iNodeID)
				{
					// Setting i to the length ends the loop.
					i = arNodeObj.Length;
				}
			}
		}

		/// <summary>
		/// Deletes the item with all its links. Returns true only when exactly one EQUIPMENT row
		/// was removed, and then the list is reloaded. Each DELETE stands on its own, so an error
		/// part-way leaves the earlier deletes done and returns false.
		/// </summary>
		public bool Remove(int ID)
		{
			bool ok = false;
			SqlCommand myCommand = new SqlCommand();
			SqlConnection cnn = new SqlConnection();
			cnn.ConnectionString = Globals.ConnectionString;
			myCommand.Connection = cnn;
			cnn.Open();
			try
			{
				// first delete all the data values associated with this link
				// Create the main Query
				StringBuilder strSQL = new StringBuilder();
				// Property-value links must be deleted before the component links, because they
				// are found through COMPONENT_EQUIPMENT_LINK.
				strSQL.Append(" DELETE FROM ITEM_PROPERTY_DATA_LINK");
				strSQL.Append(" WHERE COMPONENT_EQUIPMENT_LINK_ID IN");
				strSQL.Append(" (SELECT  COMPONENT_EQUIPMENT_LINK_ID");
				strSQL.AppendFormat(" FROM  COMPONENT_EQUIPMENT_LINK WHERE EQUIPMENT_ID = {0})",ID);
				myCommand.CommandText = strSQL.ToString();
				int rowsAffected = myCommand.ExecuteNonQuery();
				// next delete all the unused data elements
				myCommand.CommandText = "DELETE FROM DATA WHERE DATA_ID NOT IN (SELECT DISTINCT DATA_ID FROM ITEM_PROPERTY_DATA_LINK)";
				// This removes every DATA row no longer referenced by any link, not only the rows
				// of this item.
				myCommand.ExecuteNonQuery();
				// now remove the component links of the equipment
				myCommand.CommandText = string.Format("DELETE FROM  COMPONENT_EQUIPMENT_LINK WHERE EQUIPMENT_ID = {0}",ID);
				rowsAffected = myCommand.ExecuteNonQuery();
				// now remove the component part links of the equipment
				myCommand.CommandText = string.Format("DELETE FROM  COMPONENT_PART_EQUIPMENT_LINK WHERE EQUIPMENT_ID = {0}",ID);
				rowsAffected = myCommand.ExecuteNonQuery();
				myCommand.CommandText = string.Format("DELETE FROM EQUIPMENT WHERE(EQUIPMENT_ID = {0} )",ID);
				rowsAffected = myCommand.ExecuteNonQuery();
				if (rowsAffected == 1)
				{
					base.Clear();
					ok = true;
					//reload the list
					Load();
				}
				else
				{
					// Also reached when no row matched ID; the list is not reloaded in that case.
					m_StatusMessage = Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + ID;
				}
			}
			catch (Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				cnn.Close();
				myCommand.Dispose();
			}
			return ok;
		}
	}
}
