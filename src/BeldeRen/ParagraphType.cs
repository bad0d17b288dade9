/*
 * Represents a row of PARAGRAPH_TYPE, optionally seen from one role. Name, GroupID, Deliver and
 * PMTask read and write their columns through the base class accessors, while ParagraphsCount and
 * Selected query on their own connection each time they are used. Selected's setter adds or
 * removes the role's link row for this type. CopyToGroup duplicates the row into another group:
 * the public overload owns the connection and a serializable transaction, and the internal
 * overload does the work on whatever command it is given.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.ComponentModel;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;
using BeldeRen;


namespace BeldeRen
{
	public class ParagraphType : BaseObject
	{
		/// <summary>
		/// Role used by Selected and carried into copies; it is 0 when the object is built with the
		/// constructor that takes only ID and name.
		/// </summary>
		private int m_RoleID;
		/// <summary>
		/// Written only by the Selected setter, and only when its statement affected at least one
		/// row.
		/// </summary>
		private bool m_isSelected;

		public ParagraphType(int iID, string name)
			: base (iID, name)
		{
		}

		public ParagraphType(int iID, string name, int roleID)
			: base (iID, name)
		{
			this.m_RoleID = roleID;
		}

		public ParagraphType(int iID, int roleID)
			: base (iID, "")
		{
			this.m_RoleID = roleID;
		}

		/// <summary>
		/// Counts PARAGRAPH rows whose type is this ID, opening a new connection on every read.
		/// </summary>
		[Browsable(false)]
		public int ParagraphsCount
		{
			get
			{
				SqlConnection conCt = new SqlConnection();
				conCt.ConnectionString = Globals.ConnectionString;
				SqlCommand cmdCt = new SqlCommand();
				cmdCt.Connection = conCt;
				conCt.Open();
				cmdCt.CommandText = string.Format("SELECT COUNT(PARAGRAPH_ID) FROM PARAGRAPH WHERE PARAGRAPH_TYPE_ID = {0}",
						base.ID);
				int iResult = Convert.ToInt32(cmdCt.ExecuteScalar());
				conCt.Close();
				return iResult;
			}
		}

		[Browsable(false)]
		public bool Selected
		{
			// Any non-zero count of link rows for this role and type reads as true.
			get
			{
				SqlConnection conCt = new SqlConnection();
				conCt.ConnectionString = Globals.ConnectionString;
				SqlCommand cmdCt = new SqlCommand();
				cmdCt.Connection = conCt;
				conCt.Open();
				cmdCt.CommandText =
					string.Format("SELECT COUNT (ROLE_PARAGRAPH_TYPE_ID) FROM ROLE_PARAGRAPH_TYPE_LINK WHERE ROLE_ID = {0} AND PARAGRAPH_TYPE_ID = {1}",
					this.m_RoleID,
					this.m_ID);
				int iResult = Convert.ToInt32(cmdCt.ExecuteScalar());
				conCt.Close();
				return Convert.ToBoolean(iResult);
			}
			set
			{
				SqlConnection connRole = new SqlConnection();
				connRole.ConnectionString = Globals.ConnectionString;
				SqlCommand cmdRole = new SqlCommand();
				cmdRole.Connection = connRole;
				connRole.Open();
				// True inserts a link row for the role and type; false deletes every link row for
				// that pair.
				if (value)
				{
					cmdRole.CommandText = string.Format("INSERT INTO ROLE_PARAGRAPH_TYPE_LINK (ROLE_ID, PARAGRAPH_TYPE_ID) VALUES({0},{1})",
						this.m_RoleID, this.m_ID);	
				}
				else
				{
					cmdRole.CommandText = string.Format("DELETE FROM ROLE_PARAGRAPH_TYPE_LINK WHERE ROLE_ID = {0} AND PARAGRAPH_TYPE_ID = {1}",
						this.m_RoleID, this.m_ID);
				}
				int iResult = cmdRole.ExecuteNonQuery();
				connRole.Close();
				// When nothing was affected, such as deleting a link that did not exist,
				// m_isSelected keeps its old value.
				if (iResult != 0)
				{
					this.m_isSelected = value;
				}
			}
		}

		[Description("Name"),
		Category("General")]
		public string Name
		{
			get
			{
				// A name given to the constructor is returned as is; only an empty or null one
				// falls back to the database column.
				if (m_Name == "" || m_Name == null)
				{
					return GetStringProperty("NAME", "PARAGRAPH_TYPE");
				}
				return m_Name;
			}
			set
			{
				base.UpdateField("NAME", "PARAGRAPH_TYPE", value);
			}
		}

		[Browsable(false)]
		public int GroupID
		{
			get
			{
				return Convert.ToInt32( GetIntProperty("PARAGRAPH_GROUP_ID", "PARAGRAPH_TYPE")) ;
			}
			set
			{
				base.UpdateField("PARAGRAPH_GROUP_ID", "PARAGRAPH_TYPE", value);
			}
		}
		
		[Category("General")]
		[Browsable(false)]
		[Description("TSDeliver Type")]
		public bool Deliver
		{
			get
			{
				// Stored as an integer: any non-zero value reads as true, and the setter writes 1
				// or 0.
				return Convert.ToBoolean(GetIntProperty("DELIVER","PARAGRAPH_TYPE"));
			}
			set
			{
				UpdateField("DELIVER","PARAGRAPH_TYPE",Convert.ToInt32(value));
			}
		}

		[Category("General"),
		Description("Is this a PM task")]
		public bool PMTask
		{
			get
			{
				return Convert.ToBoolean(GetIntProperty("PM_TASK","PARAGRAPH_TYPE"));
			}
			set
			{
				UpdateField("PM_TASK","PARAGRAPH_TYPE",Convert.ToInt32(value));
			}
		}

		/// <summary>
		/// Runs the copy in one serializable transaction and commits it; any exception rolls back
		/// and is rethrown with the last SQL text as its message. Returns the new ParagraphType.
		/// </summary>
		public ParagraphType CopyToGroup(int iGroupID)
		{
			
			SqlConnection connCopy = new SqlConnection();
			connCopy.ConnectionString = Globals.ConnectionString;
			SqlCommand cmdCopy = new SqlCommand();
			cmdCopy.Connection = connCopy;
			connCopy.Open();
			SqlTransaction transCopy;
			transCopy = cmdCopy.Connection.BeginTransaction(IsolationLevel.Serializable);
			cmdCopy.Transaction = transCopy;
			ParagraphType tempResult = null;
			try
			{
				tempResult = CopyToGroup(iGroupID, cmdCopy);
				cmdCopy.Transaction.Commit();
			}
			catch (Exception e) 
			{
				cmdCopy.Transaction.Rollback();
				throw new Exception(cmdCopy.CommandText, e);
			}
			finally 
			{
				// Terminate the connection.
				cmdCopy.Connection.Close();
				cmdCopy.Dispose();
				connCopy.Close();
				cmdCopy = null;
				connCopy = null;
			}

			return tempResult;
		}

		/// <summary>
		/// Copies the row's columns, including its current group, then moves the copy to iGroupID.
		/// Example: copying type 7 into group 12 inserts a copy of 7, reads its new ID, say 31,
		/// then sets group 12 on row 31 and returns ParagraphType(31) with this role. Callers
		/// supply a command bound to an open connection and transaction.
		/// </summary>
		internal ParagraphType CopyToGroup(int iGroupID, SqlCommand cmd)
		{
			ParagraphType insPType = null;

			try
			{
				cmd.CommandText =
					string.Format("INSERT INTO PARAGRAPH_TYPE (NAME, DELIVER, PARAGRAPH_GROUP_ID, PM_TASK, CLASS_ID) SELECT NAME, DELIVER, PARAGRAPH_GROUP_ID, PM_TASK, CLASS_ID FROM PARAGRAPH_TYPE WHERE PARAGRAPH_TYPE_ID = {0};",
					base.ID );
				cmd.ExecuteNonQuery();
				// The new row's ID is the insert's identity, read on the caller's connection.
				cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				int iNewPType = Convert.ToInt32(cmd.ExecuteScalar());
				cmd.CommandText =
					string.Format("UPDATE PARAGRAPH_TYPE SET PARAGRAPH_GROUP_ID = {0} WHERE PARAGRAPH_TYPE_ID = {1}",
					iGroupID,
					iNewPType);
				cmd.ExecuteNonQuery();
				insPType = new ParagraphType( iNewPType , m_RoleID);

			}
			catch(Exception e)
			{
				throw new Exception( cmd.CommandText , e);
			}

			return insPType;
		}
	}
} // end of namespace
