/*
 * Holds ItemPropertyDataLink objects selected from ITEM_PROPERTY_DATA_LINK and adds or removes
 * rows there. An ItemElement value set at construction names both a table and the *_ID column in
 * ITEM_PROPERTY_DATA_LINK that points to it; Load and AppendDataLink splice that enum name into
 * their SQL together with the stored element value. The LoadForInspection* methods ignore those
 * fields and select by inspection, inspection item or history IDs instead. Add(int, bool),
 * AppendDataLink and Remove open their own connection and serializable transaction, then hand the
 * SqlCommand to an internal overload that works within it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;


namespace BeldeRen
{
	public class ItemPropertyDataLinks : BaseCollection
	{
		#region properties
		/// <summary>
		/// Only the member names reach SQL, through ToString, so each name must match a table with
		/// a {name}_ID key and a column of the same name in ITEM_PROPERTY_DATA_LINK; the numbers
		/// never appear in the statements.
		/// </summary>
		public enum ItemElement
		{
			COMPONENT = 0,
			COMPONENT_PART_EQUIPMENT_LINK = 1,
			COMPONENT_EQUIPMENT_LINK = 22,
			DOCUMENT = 2,
			EQUIPMENT = 3,
			HEADING = 4,
			INSPECTION = 5,
			PARAGRAPH = 6,
			PARAGRAPH_DETAIL = 7,
			PARAGRAPH_GROUP = 8,
			PARAGRAPH_TYPE = 9,
			PART = 10,
			PART_TYPE = 11,
			PROJECT = 12,
			RESPONSE = 13,
			ROLE = 14,
			SYMPTOM = 15,
			TEST = 16,
			TEST_TYPE = 17,
			UNIT = 18,
			UNIT_TYPE = 19,
			USER = 20,
			USER_TYPE = 21
		}

		/// <summary>
		/// Chosen at construction; decides the table joined by Load and the column written by
		/// AppendDataLink.
		/// </summary>
		private ItemElement	m_ItemElement;
		private int			m_ClassID;
		/// <summary>
		/// Matched against the element's ID column, except for COMPONENT_EQUIPMENT_LINK, where Load
		/// reads it as a component ID.
		/// </summary>
		private int			m_ElementValue;
		private int			m_EquipmentID;
		public ItemPropertyDataLink this[int index]
		{
			get
			{
				return (ItemPropertyDataLink)m_Items[index];
			}
		}
		public ItemPropertyDataLink ItemByID(string Name)
		{
			return (ItemPropertyDataLink)base.ItemByID(Name);
		}
		public ItemPropertyDataLink ItemByID(int ID)
		{
			return (ItemPropertyDataLink)base.ItemByID(ID);
		}
		#endregion

		#region constructor, destructor
		/// <summary>
		/// Stores the selection and loads at once only when Preload is true; Load takes the class
		/// and equipment IDs passed here as its arguments.
		/// </summary>
		public ItemPropertyDataLinks(int iClassID, ItemElement iItemElement, int iElementValue1, int iEquipmentID, bool Preload)
		{
			m_ItemElement = iItemElement;
			m_ElementValue = iElementValue1;
			m_ClassID = iClassID;
			m_EquipmentID = iEquipmentID;
			if (Preload)
				Load(iClassID, iEquipmentID);
		}

		public ItemPropertyDataLinks(int iClassID, int iPropertyID, ItemElement iItemElement, int iElementValue1, int iEquipmentID, bool Preload)
		{
			m_ItemElement = iItemElement;
			m_ElementValue = iElementValue1;
			m_ClassID = iClassID;
			m_EquipmentID = iEquipmentID;
			if (Preload)
				Load(iClassID, iEquipmentID);
		}

		/// <summary>
		/// Leaves the element as COMPONENT and the values at 0, which suits Add(int, int) and the
		/// LoadForInspection* methods that do not read these fields.
		/// </summary>
		public ItemPropertyDataLinks() {}
		#endregion

		public ItemPropertyDataLink Add(int iPropertyID)
		{
			return Add(iPropertyID, false);
		}
		/// <summary>
		/// Any exception inside the transaction is swallowed and the commit skipped; closing the
		/// connection then rolls the transaction back, and the method returns what the overload
		/// returned, or null if it threw.
		/// </summary>
		public ItemPropertyDataLink Add(int iPropertyID, bool Shared)
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = new SqlConnection(Globals.ConnectionString);
			cmd.Connection.Open();
			SqlTransaction transaction = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
			cmd.Transaction = transaction;

			ItemPropertyDataLink idl = null;
			try
			{
				idl = Add(iPropertyID, Shared, cmd);
				transaction.Commit();
			}
			catch {}

			cmd.Connection.Close();
			cmd.Dispose();

			return idl;
		}

        /// <summary>
        /// The insert sets only CLASS_PROPERTY_LINK_ID and DATA_ID, with no element column. The new
        /// row's ID is the insert's identity, read as @@IDENTITY on the same connection right
        /// after the insert.
        /// </summary>
        public ItemPropertyDataLink Add(int iClassPropID, int iDataID)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = Globals.ConnectionString;
            SqlCommand sqlCMD = new SqlCommand();
            sqlCMD.Connection = conn;

            conn.Open();
            ItemPropertyDataLink pidl = null;

            try
            {
                sqlCMD.CommandText = string.Format("INSERT INTO ITEM_PROPERTY_DATA_LINK(CLASS_PROPERTY_LINK_ID,DATA_ID) VALUES({0},{1})", iClassPropID, iDataID);
                sqlCMD.ExecuteNonQuery();

                sqlCMD.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                int iID = System.Convert.ToInt32(sqlCMD.ExecuteScalar().ToString());

                // The new object uses the name constructor with an empty name, not this
                // collection's user context.
                pidl = new ItemPropertyDataLink(iID, "");
                m_Items.Add(pidl);
            }
            catch(Exception err)
            {

                // Failures are rethrown with the failed SQL text as the message and the original
                // error as inner exception; the finally block closes the connection either way.
                throw new Exception(sqlCMD.CommandText, err);
            }
            finally
            {
                conn.Close();
                sqlCMD.Dispose();
            }

            return pidl;
        }

		internal ItemPropertyDataLink Add(int iPropertyID, bool Shared, SqlCommand cmd)
		{	  
            if (m_Items.Count > 0)
                return (ItemPropertyDataLink)m_Items[m_Items.Count - 1];
            else
                return null;
		}

		internal bool SharedExists(int iPropertyID)
		{
            return false;
		}

		public int Load(int iClassID, int iEquipmentID)
		{
			// Clears first, so on a database error the count returned covers only rows read before
			// the error, and the error is only traced.
			Clear();

			SqlCommand sqlCMD = new SqlCommand();
			try
			{
				sqlCMD.Connection = new SqlConnection(Globals.ConnectionString);
				sqlCMD.Connection.Open();

				System.Text.StringBuilder sb = new System.Text.StringBuilder();

				// DISTINCT keeps one object per link ID even when the joins repeat a row.
				sb.Append("SELECT DISTINCT dbo.ITEM_PROPERTY_DATA_LINK.ITEM_PROPERTY_DATA_LINK_ID ");
				sb.Append("FROM dbo.PROPERTY_TYPE INNER JOIN ");
				sb.Append("dbo.PROPERTY ON dbo.PROPERTY_TYPE.PROPERTY_TYPE_ID = dbo.PROPERTY.PROPERTY_TYPE_ID INNER JOIN ");
				sb.Append("dbo.ITEM_PROPERTY_DATA_LINK INNER JOIN ");
				sb.Append("dbo.CLASS_PROPERTY_LINK ON dbo.ITEM_PROPERTY_DATA_LINK.CLASS_PROPERTY_LINK_ID = dbo.CLASS_PROPERTY_LINK.CLASS_PROPERTY_LINK_ID ON ");
				sb.Append("dbo.PROPERTY.PROPERTY_ID = dbo.CLASS_PROPERTY_LINK.PROPERTY_ID INNER JOIN ");
				// For example HEADING with element value 5 and class 3 joins dbo.HEADING on
				// ITEM_PROPERTY_DATA_LINK.HEADING_ID and filters HEADING.HEADING_ID = 5 and
				// CLASS_PROPERTY_LINK.CLASS_ID = 3.
				sb.AppendFormat("dbo.{0} ON dbo.ITEM_PROPERTY_DATA_LINK.{0}_ID = dbo.{0}.{0}_ID ", m_ItemElement.ToString());
				
				// Here the element value is a component ID: the scalar subquery finds the link row
				// for that component, equipment and class, and SQL Server raises an error if it
				// finds more than one, which ends in the catch.
				if (m_ItemElement == ItemElement.COMPONENT_EQUIPMENT_LINK)
					sb.AppendFormat("WHERE (dbo.COMPONENT_EQUIPMENT_LINK.COMPONENT_EQUIPMENT_LINK_ID = (SELECT DISTINCT COMPONENT_EQUIPMENT_LINK_ID FROM COMPONENT_EQUIPMENT_LINK WHERE COMPONENT_ID = {0} AND EQUIPMENT_ID = {1} AND CLASS_ID = {2})) AND (dbo.COMPONENT_EQUIPMENT_LINK.EQUIPMENT_ID = {1}) AND (dbo.CLASS_PROPERTY_LINK.CLASS_ID = {2})", m_ElementValue, iEquipmentID, iClassID);
				else
					sb.AppendFormat("WHERE (dbo.{0}.{0}_ID = {1}) AND (dbo.CLASS_PROPERTY_LINK.CLASS_ID = {2})", m_ItemElement.ToString(), m_ElementValue, iClassID);

				sqlCMD.CommandText = sb.ToString();
				SqlDataReader dr = sqlCMD.ExecuteReader();

				while (dr.Read())
				{
					m_Items.Add(new
						ItemPropertyDataLink((int)dr.GetSqlInt32(0), m_UserContextID));
				}
				
				sb = null;
				dr.Close();
			}
			catch (Exception e)
			{
				Debug.Trace(e.Message);
			}
			finally
			{
				sqlCMD.Connection.Close();
				sqlCMD = null;
			}

			return m_Items.Count;
		}


        /// <summary>
        /// Inspection data
        /// </summary>
        public int LoadForInspectionData(int iInspectionID)
        {
            // Opens a connection for the two-argument overload and closes it afterwards; errors
            // from that overload are traced here, not thrown.
            SqlCommand sqlCMD = new SqlCommand();

            try
            {
                sqlCMD.Connection = new SqlConnection(Globals.ConnectionString);
                sqlCMD.Connection.Open();

                //LOAD ITEMS DATA
                LoadForInspectionData(iInspectionID, sqlCMD);
            }
            catch (Exception e)
            {
                Debug.Trace(e.Message);
            }
            finally
            {
                sqlCMD.Connection.Close();
                sqlCMD = null;
            }
  
            return m_Items.Count;
        }

        /// <summary>
        /// Inspection data
        /// </summary>
        public int LoadForInspectionData(int iInspectionID,SqlCommand sqlCMD)
        {
            // Expects a command whose connection is already open; it has no catch, so errors reach
            // the caller, and it closes its reader so the command can run further statements.
            Clear();


            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Selects links whose INSPECTION_ID is the given inspection and whose class property
            // link belongs to a class with INSPECTION_DATA = 1 and the same inspection type as
            // that inspection.
            sb.Append("SELECT ITEM_PROPERTY_DATA_LINK_ID FROM ITEM_PROPERTY_DATA_LINK WHERE ");
            sb.Append(" CLASS_PROPERTY_LINK_ID IN ");
            sb.Append(" (SELECT CLASS_PROPERTY_LINK_ID FROM CLASS_PROPERTY_LINK ");
            sb.Append(" WHERE CLASS_ID IN ( SELECT CLASS_ID FROM CLASS A,INSPECTION B ");
            sb.Append(" WHERE A.INSPECTION_TYPE_ID=B.INSPECTION_TYPE_ID");
            sb.Append(" AND A.INSPECTION_DATA = 1 AND B.INSPECTION_ID=" + iInspectionID.ToString());
            sb.Append(")) AND INSPECTION_ID=" + iInspectionID.ToString());

            sqlCMD.CommandText = sb.ToString();
            SqlDataReader dr = sqlCMD.ExecuteReader();

            while (dr.Read())
            {
                // Objects are built with user context ID 1 rather than this collection's own.
                m_Items.Add(new ItemPropertyDataLink((int)dr.GetSqlInt32(0), 1));
            }

            sb = null;
            dr.Close();

            return m_Items.Count;
        }


        /// <summary>
        /// Inspection item data
        /// </summary>
        public int LoadForInspectionItem(int iInspectionID, int iInspectionItemID,bool isHistory)
        {
            Clear();

            SqlCommand sqlCMD = new SqlCommand();
            try
            {
                sqlCMD.Connection = new SqlConnection(Globals.ConnectionString);
                sqlCMD.Connection.Open();

                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                sb.Append("SELECT ITEM_PROPERTY_DATA_LINK_ID FROM ITEM_PROPERTY_DATA_LINK WHERE ");
                sb.Append(" CLASS_PROPERTY_LINK_ID IN ");
                sb.Append(" (SELECT CLASS_PROPERTY_LINK_ID FROM CLASS_PROPERTY_LINK ");
                sb.Append(" WHERE CLASS_ID IN ( SELECT CLASS_ID FROM CLASS A,INSPECTION B ");
                sb.Append(" WHERE A.INSPECTION_TYPE_ID=B.INSPECTION_TYPE_ID");
                // Same selection as the inspection-level load but with INSPECTION_DATA = 2; for
                // example isHistory true with item 42 filters INSPECTION_ITEM_HISTORY_ID = 42,
                // otherwise INSPECTION_ITEM_ID = 42.
                sb.Append(" AND A.INSPECTION_DATA = 2 AND B.INSPECTION_ID=" + iInspectionID.ToString());
                
                if( !isHistory)
                    sb.Append(")) AND INSPECTION_ITEM_ID=" + iInspectionItemID.ToString());
                else
                    sb.Append(")) AND INSPECTION_ITEM_HISTORY_ID=" + iInspectionItemID.ToString());
                
                // Rows come back in ID order, which is also the order of the list.
                sb.Append(" order by ITEM_PROPERTY_DATA_LINK_ID");

                sqlCMD.CommandText = sb.ToString();
                SqlDataReader dr = sqlCMD.ExecuteReader();

                while (dr.Read())
                {
                    m_Items.Add(new
                        ItemPropertyDataLink((int)dr.GetSqlInt32(0), 1));
                }

                sb = null;
                dr.Close();
            }
            catch (Exception e)
            {
                Debug.Trace(e.Message);
            }
            finally
            {
                sqlCMD.Connection.Close();
                sqlCMD = null;
            }
   
            return m_Items.Count;
        }

        /// <summary>
        /// Filters on INSPECTION_HISTORY_ID alone, with no class or inspection-type condition.
        /// </summary>
        public int LoadForInspectionHistotyData(int iInspectionHisID)
        {
            Clear();
            SqlCommand sqlCMD = new SqlCommand();

            try
            {
                sqlCMD.Connection = new SqlConnection(Globals.ConnectionString);
                sqlCMD.Connection.Open();

                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                sb.Append("SELECT ITEM_PROPERTY_DATA_LINK_ID FROM ITEM_PROPERTY_DATA_LINK WHERE ");
                sb.Append(" INSPECTION_HISTORY_ID=" + iInspectionHisID.ToString());

                sqlCMD.CommandText = sb.ToString();
                SqlDataReader dr = sqlCMD.ExecuteReader();

                while (dr.Read())
                {
                    m_Items.Add(new
                        ItemPropertyDataLink((int)dr.GetSqlInt32(0), 1));
                }

                sb = null;
                dr.Close();
            }
            catch (Exception e)
            {
                Debug.Trace(e.Message);
            }
            finally
            {
                sqlCMD.Connection.Close();
                sqlCMD = null;
            }

            return m_Items.Count;
        }


        /// <summary>
        /// Commits only when the overload reports an inserted row and rolls back otherwise;
        /// exceptions pass through after the finally closes the connection, which also rolls back
        /// the open transaction.
        /// </summary>
        public bool AppendDataLink(int iClassPropertyLinkID, int iDataID)
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = new SqlConnection(Globals.ConnectionString);
			cmd.Connection.Open();
			SqlTransaction transaction = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
			cmd.Transaction = transaction;

			bool success = false;
			try
			{
				success = AppendDataLink(iClassPropertyLinkID, iDataID, cmd);

				if(success)
					cmd.Transaction.Commit();
				else
					cmd.Transaction.Rollback();
			}
			finally
			{
				cmd.Connection.Close();
				cmd.Dispose();
			}

			return success;
		}

		internal bool AppendDataLink(int iClassPropertyLinkID, int iDataID, SqlCommand cmd)
		{
			bool success = false;

			try
			{
				// The element kind names the column. For example, EQUIPMENT with element value 7
				// inserts EQUIPMENT_ID = 7. The following @@IDENTITY read runs inside the same
				// serializable transaction.
				cmd.CommandText = string.Format("INSERT INTO ITEM_PROPERTY_DATA_LINK ({0}_ID, CLASS_PROPERTY_LINK_ID, DATA_ID) VALUES({1},{2},{3})",m_ItemElement.ToString(),m_ElementValue,iClassPropertyLinkID,iDataID);
				int i = cmd.ExecuteNonQuery();				 

				// The new row is added to the list only when the insert reports an affected row; a
				// zero count returns false without reading @@IDENTITY.
				if(i > 0)
				{
					cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
					int ID = Convert.ToInt32(cmd.ExecuteScalar().ToString());

					m_Items.Add(new ItemPropertyDataLink(ID, m_UserContextID));

					success = true;
				}
			}
			catch (Exception ex)
			{
				// The error text and SQL are kept in m_StatusMessage, then the original exception
				// is rethrown with its stack trace.
				m_StatusMessage = ex.Message + ": " + cmd.CommandText;
				throw;
			}

			return success;
		}

		/// <summary>
		/// Commits or rolls back according to the bool from the internal overload, then closes the
		/// connection.
		/// </summary>
		public bool Remove(int iID)
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = new SqlConnection(Globals.ConnectionString);
			cmd.Connection.Open();
			SqlTransaction transaction = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
			cmd.Transaction = transaction;

			bool success = Remove(iID, cmd);
			if(success)
				cmd.Transaction.Commit();
			else
				cmd.Transaction.Rollback();

			cmd.Connection.Close();
			cmd.Dispose();

			return success;
		}
		internal bool Remove(int iID, SqlCommand cmd)
		{
			return false;
		}
	}
}
