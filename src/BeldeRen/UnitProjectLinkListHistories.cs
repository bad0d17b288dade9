/*
 * Holds the history records linked to one project, each wrapped as a UnitProjectLinkListHistory
 * built from its ID and the caller's user context. The constructor stores the project ID before it
 * optionally preloads, so LoadByProject always queries with that ID, and the typed indexer and
 * ItemByID overloads cast the base collection's items.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	public class UnitProjectLinkListHistories : BaseCollection
	{
        internal int m_projectID;
		public UnitProjectLinkListHistories(int UserContextID,bool Preload,int ProjectID): base(UserContextID)
		{
            m_projectID = ProjectID;
			if (Preload)
			{
				LoadByProject();
			}
		}
        public new UnitProjectLinkListHistory this[int index]
		{
			get
			{
				return (UnitProjectLinkListHistory)m_Items[index];
			}
		}

        public new UnitProjectLinkListHistory ItemByID(string Name)
		{
			return (UnitProjectLinkListHistory)base.ItemByID(Name);
		}
		public new UnitProjectLinkListHistory ItemByID(int ID)
		{
			return (UnitProjectLinkListHistory)base.ItemByID(ID);
		}

		/// <summary>
		/// Clears the collection, then adds one item per UNIT_PROJECT_LINK_HISTORY_ID row for the
		/// project and returns the item count; exceptions are traced and swallowed, so a failed
		/// query returns whatever was added before the failure, possibly 0.
		/// </summary>
		public int LoadByProject()
		{
			base.Clear();
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Globals.ConnectionString;
				myCommand.Connection.Open();
				myCommand.CommandText =string.Format("SELECT TOP 100 PERCENT UNIT_PROJECT_LINK_HISTORY_ID FROM UNIT_PROJECT_LINK_HISTORY WHERE UNIT_PROJECT_LINK_HISTORY.PROJECT_ID = {0}",m_projectID);
				SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
				{
                    m_Items.Add(new UnitProjectLinkListHistory((int)myReader.GetSqlInt32(0), m_UserContextID));
				}
				myReader.Close();
			}
			catch(Exception E)
			{
				Debug.Trace(E.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand = null;
			}
			return m_Items.Count;
		}
   	}
}
