/*
 * Adds approval and linkage queries to Project; most properties run their own SQL on a fresh
 * connection each time they are read. The seven approval-process properties share one scheme. They
 * count the project's USER_PROJECT_ROLE_LINK rows for a role, count those whose approval flag is
 * set, and map the pair to Required, Partial or Approved. Other members report whether the context
 * user holds a role, the highest approval order, notice states built from publication dates and
 * approval status, and the project's linked unit. The role and approval queries trace or store
 * errors and fall back to a default, while the unit link members let exceptions through.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
	public partial class Project : BaseObject
	{
		/// <summary>
		/// Groups an id, a group id, a name and a deliver value. The constructor takes name before
		/// groupID, unlike the field order.
		/// </summary>
		internal struct types
		{
			public int ID;
			public int GroupID;
			public string Name;
			public int Deliver;

			public types(int typeID, string name, int groupID, int deliver)
			{
				this.ID = typeID;
				this.GroupID = groupID;
				this.Name = name;
				this.Deliver = deliver;
			}
		}

		/// <summary>
		/// Both dates read PROJECT columns for this project's ID through the base date helper.
		/// </summary>
		public DateTime SupplementaryAFEStart
		{
			get
			{
				return GetDateProperty("SUP_AFE_START","PROJECT",ID);
			}	
		}

		public DateTime SupplementaryAFEEnd
		{
			get
			{
				return GetDateProperty("SUP_AFE_END","PROJECT",ID);
			}	
		}

		/// <summary>
		/// False only when purchasing is approved, compareDate of Publication_from against the
		/// offset time is zero or more, and ApproveStatusID is below 6. Any other combination gives
		/// true.
		/// </summary>
		public bool isNoticedOpening
		{
			get
			{
				if (isPurchasingApproved && compareDate(Publication_from, Globals.TimeZoneOffSet) >= 0 && ApproveStatusID < 6)
				{
					return false;
				}
				else
				{
					return true;
				}

			}
		}

		/// <summary>
		/// Same shape as isNoticedOpening, but it uses Publication_To, needs compareDate strictly
		/// above zero and needs ApproveStatusID below 7.
		/// </summary>
		public bool isNoticedClosing
		{
			get
			{
				if (isPurchasingApproved && compareDate(Publication_To, Globals.TimeZoneOffSet) > 0 && ApproveStatusID < 7)
				{
					return false;
				}
				else
				{
					return true;
				}

			}
		}
		/// <summary>
		/// Counts this project's role 3 links for the context user and is true only for a count of
		/// exactly 1, so two such links give false. On a query error the message goes to
		/// m_StatusMessage, the count stays 0 and the result is false.
		/// </summary>
		public bool isFinancialApprover
		{
			get
			{
				SqlConnection connection = new SqlConnection();
				int iVal = 0;
				connection.ConnectionString = Globals.ConnectionString;

				SqlCommand command = new SqlCommand(); 
				command.Connection = connection;
				connection.Open();
		
				try
				{
					command.CommandText = "SELECT COUNT(ROLE_ID) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = " + this.ID.ToString() + " AND USER_ID = " + m_UserContextID.ToString() + " AND ROLE_ID = " + "3";
					iVal = Convert.ToInt32(command.ExecuteScalar());
				}
				catch (Exception e)
				{
					m_StatusMessage = e.Message;
				}
				connection.Close();
				command = null;
				connection = null;
		
				return (iVal == 1);
			}
		}

		/// <summary>
		/// True when the AWARDED_DATE text is not empty.
		/// </summary>
		public bool isAwarded
		{
			get
			{
				return (GetStringDateProperty("AWARDED_DATE","PROJECT",ID).CompareTo("") != 0);
			}
		}

		
		/// <summary>
		/// MAX over no matching rows returns NULL, which reaches Convert.ToInt32 as an empty string
		/// and throws. The catch traces it and the getter returns 0, the same as a real maximum of
		/// 0.
		/// </summary>
		public int MaxApprovalOrder
		{
			get
			{
				SqlConnection connection = new SqlConnection();
				connection.ConnectionString = Globals.ConnectionString;

				SqlCommand command = new SqlCommand(); 
				command.Connection = connection;
				connection.Open();
		
				try
				{
					command.CommandText = "Select MAX(APPROVAL_ORDER)AS VAL FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = " + this.ID.ToString() + " AND USER_ID = " + this.m_UserContextID.ToString();
					int iVal = Convert.ToInt32(command.ExecuteScalar().ToString());
					connection.Close();
					command = null;
					connection = null;
		
					return iVal;
				}
				catch (Exception e)
				{
					Debug.Trace(e.Message);
					connection.Close();
				}
		
				return 0;

			}
		}

		/// <summary>
		/// Same as MaxApprovalOrder, but over every user linked to the project.
		/// </summary>
		public int MaxApprovalOrdering
		{
			get
			{
				SqlConnection connection = new SqlConnection();
				connection.ConnectionString = Globals.ConnectionString;

				SqlCommand command = new SqlCommand(); 
				command.Connection = connection;
				connection.Open();
		
				try
				{
					command.CommandText = "Select MAX(APPROVAL_ORDER)AS VAL FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = " + this.ID.ToString();
					int iVal = Convert.ToInt32(command.ExecuteScalar().ToString());
					connection.Close();
					command = null;
					connection = null;
		
					return iVal;
				}
				catch (Exception e)
				{
					Debug.Trace(e.Message);
					connection.Close();
				}
		
				return 0;

			}
		}

		/// <summary>
		/// Returns Approved at once when TAStatus already says so. Otherwise it counts role 6 links
		/// and those with APPROVE_PUBLICATION set. For example, 4 links with 1 set gives Partial, 4
		/// with 4 gives Approved, and no links leaves both counts at 0 and gives Required.
		/// </summary>
		public status TeamApprovalProcess
		{
			get
			{
				if (this.TAStatus == status.Approved)
					return status.Approved;
				else
				{
					int iCt = 0;
					int iCheck = 0;
		
					SqlCommand command = new SqlCommand(); 
				
					try
					{
						command.Connection = new SqlConnection();
						command.Connection.ConnectionString = Globals.ConnectionString;
						command.Connection.Open();

						command.CommandText = "SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = 6 AND PROJECT_ID = " + this.ID;
						iCt = Convert.ToInt32(command.ExecuteScalar());

						// The second count runs only when the role has links, so with none iCheck
						// stays 0.
						if(iCt > 0)
						{
							command.CommandText = "SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = 6 AND PROJECT_ID = " + this.ID + " AND ISNULL(APPROVE_PUBLICATION,0) != 0";
							iCheck = Convert.ToInt32(command.ExecuteScalar());
						}
					}
					catch (Exception e)
					{
						// On error each count keeps whatever was read before it, so a failure
						// after the first count gives Required.
						Debug.Trace(e.Message);
					}
					finally
					{
						command.Connection.Close();
						command = null;
					}
		
					// Zero approvals is tested first and wins over every other case; the last
					// branch covers only iCheck above iCt.
					if (iCheck == 0)
						return status.Required;
					else if (iCheck < iCt)
						return status.Partial;
					else if (iCheck == iCt)
						return status.Approved;
					else
						return status.Required;
				}
			}
		}

		/// <summary>
		/// Returns Approved at once when ContentApprovalStatus says so, then applies the same
		/// mapping to role 100 links and APPROVE_CONTENT.
		/// </summary>
		public status ContentApprovalProcess
		{
			get
			{
				if (this.ContentApprovalStatus == status.Approved)
					return status.Approved;
				else
				{
					int iCt = 0;
					int iCheck = 0;
		
					SqlCommand command = new SqlCommand(); 
				
					try
					{
						command.Connection = new SqlConnection();
						command.Connection.ConnectionString = Globals.ConnectionString;
						command.Connection.Open();

						command.CommandText = "SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = 100 AND PROJECT_ID = " + this.ID;
						iCt = Convert.ToInt32(command.ExecuteScalar());

						if(iCt > 0)
						{
							command.CommandText = "SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = 100 AND PROJECT_ID = " + this.ID + " AND ISNULL(APPROVE_CONTENT,0) != 0";
							iCheck = Convert.ToInt32(command.ExecuteScalar());
						}
					}
					catch (Exception e)
					{
						Debug.Trace(e.Message);
					}
					finally
					{
						command.Connection.Close();
						command = null;
					}
		
					if (iCheck == 0)
						return status.Required;
					else if (iCheck < iCt)
						return status.Partial;
					else if (iCheck == iCt)
						return status.Approved;
					else
						return status.Required;

				}
			}
		}
		
		
		/// <summary>
		/// Has no stored-status shortcut; it counts role 11 links and those with
		/// APPROVE_PUBLICATION set.
		/// </summary>
		public status PurchasingApprovalProcess
		{
			get
			{
				int iCt = 0;
				int iCheck = 0;
		
				SqlCommand command = new SqlCommand(); 
				
				try
				{
					command.Connection = new SqlConnection();
					command.Connection.ConnectionString = Globals.ConnectionString;
					command.Connection.Open();

					command.CommandText = "SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = 11 AND PROJECT_ID = " + this.ID;
					iCt = Convert.ToInt32(command.ExecuteScalar());

					if(iCt > 0)
					{
						command.CommandText = "SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = 11 AND PROJECT_ID = " + this.ID + " AND ISNULL(APPROVE_PUBLICATION,0) != 0";
						iCheck = Convert.ToInt32(command.ExecuteScalar());
					}
				}
				catch (Exception e)
				{
					Debug.Trace(e.Message);
				}
				finally
				{
					command.Connection.Close();
					command = null;
				}
		
				if (iCheck == 0)
					return status.Required;
				else if (iCheck < iCt)
					return status.Partial;
				else if (iCheck == iCt)
					return status.Approved;
				else
					return status.Required;
			}
		}

		/// <summary>
		/// Counts role 101 links and those with APPROVE_BID_SUBMISSION set, with the same mapping.
		/// </summary>
		public status BidSubmissionApprovalBySalesManagerProcess
		{
			get
			{
				int iCt = 0;
				int iCheck = 0;
		
				SqlCommand command = new SqlCommand(); 

				try
				{
					command.Connection = new SqlConnection();
					command.Connection.ConnectionString = Globals.ConnectionString;
					command.Connection.Open();

					command.CommandText = "SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = 101 AND PROJECT_ID = " + this.ID;
					iCt = Convert.ToInt32(command.ExecuteScalar());

					if(iCt > 0)
					{
						command.CommandText = "SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = 101 AND PROJECT_ID = " + this.ID + " AND ISNULL(APPROVE_BID_SUBMISSION,0) != 0";
						iCheck = Convert.ToInt32(command.ExecuteScalar());
					}
				}
				catch (Exception e)
				{
					Debug.Trace(e.Message);
				}
				finally
				{
					command.Connection.Close();
					command = null;
				}
		
				if (iCheck == 0)
					return status.Required;
				else if (iCheck < iCt)
					return status.Partial;
				else if (iCheck == iCt)
					return status.Approved;
				else
					return status.Required;

			}
		}


		/// <summary>
		/// Uses the same flag as BidSubmissionApprovalBySalesManagerProcess, but for role 103.
		/// </summary>
		public status BidSubmissionApprovalByBranchManagerProcess
		{
			get
			{
				int iCt = 0;
				int iCheck = 0;
		
				SqlCommand command = new SqlCommand(); 

				try
				{
					command.Connection = new SqlConnection();
					command.Connection.ConnectionString = Globals.ConnectionString;
					command.Connection.Open();

					command.CommandText = String.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = {0} AND PROJECT_ID = {1}", 103, this.ID);
					iCt = Convert.ToInt32(command.ExecuteScalar());

					if(iCt > 0)
					{
						command.CommandText = String.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = {0} AND PROJECT_ID = {1} AND ISNULL(APPROVE_BID_SUBMISSION,0) != 0", 103, this.ID);
						iCheck = Convert.ToInt32(command.ExecuteScalar());
					}
				}
				catch (Exception e)
				{
					Debug.Trace(e.Message);
				}
				finally
				{
					command.Connection.Close();
					command = null;
				}
		
				if (iCheck == 0)
					return status.Required;
				else if (iCheck < iCt)
					return status.Partial;
				else if (iCheck == iCt)
					return status.Approved;
				else
					return status.Required;
			}
		}


		/// <summary>
		/// Counts role 5 links and those with APPROVE_PROJECT_START set.
		/// </summary>
		public status ProjectStartApprovalProcess
		{
			get
			{
				int iCt = 0;
				int iCheck = 0;
		
				SqlCommand command = new SqlCommand(); 
				try
				{
					command.Connection = new SqlConnection();
					command.Connection.ConnectionString = Globals.ConnectionString;
					command.Connection.Open();

					command.CommandText = "SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = 5 AND PROJECT_ID = " + this.ID;
					iCt = Convert.ToInt32(command.ExecuteScalar());

					if(iCt > 0)
					{
						command.CommandText = "SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = 5 AND PROJECT_ID = " + this.ID + " AND ISNULL(APPROVE_PROJECT_START,0) != 0";
						iCheck = Convert.ToInt32(command.ExecuteScalar());
					}
				}
				catch (Exception e)
				{
					Debug.Trace(e.Message);
				}
				finally
				{
					command.Connection.Close();
					command = null;
				}
		
				if (iCheck == 0)
					return status.Required;
				else if (iCheck < iCt)
					return status.Partial;
				else if (iCheck == iCt)
					return status.Approved;
				else
					return status.Required;
			}
		}

		/// <summary>
		/// Counts role 102 links and those with APPROVE_CONTRACT_AWARD set.
		/// </summary>
		public status ContractAwardApprovalProcess
		{
			get
			{
				int iCt = 0;
				int iCheck = 0;
		
				SqlCommand command = new SqlCommand(); 

				try
				{
					command.Connection = new SqlConnection();
					command.Connection.ConnectionString = Globals.ConnectionString;
					command.Connection.Open();

					command.CommandText = String.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = {0} AND PROJECT_ID = {1}", 102, this.ID);
					iCt = Convert.ToInt32(command.ExecuteScalar());

					if(iCt > 0)
					{
						command.CommandText = String.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE ROLE_ID = {0} AND PROJECT_ID = {1} AND ISNULL(APPROVE_CONTRACT_AWARD,0) != 0", 102, this.ID);
						iCheck = Convert.ToInt32(command.ExecuteScalar());
					}
				}
				catch (Exception e)
				{
					Debug.Trace(e.Message);
				}
				finally
				{
					command.Connection.Close();
					command = null;
				}
		
				if (iCheck == 0)
					return status.Required;
				else if (iCheck < iCt)
					return status.Partial;
				else if (iCheck == iCt)
					return status.Approved;
				else
					return status.Required;
			}
		}
	
		
		/// <summary>
		/// Reads every linked unit with INSPECT = 0, of any unit type, and keeps the name from the
		/// last row returned. With several links the result depends on the order SQL Server returns
		/// rows; with none it is an empty string.
		/// </summary>
		public string UnitLink
		{
			get
			{
				SqlCommand command = new SqlCommand(); 
				command.Connection = new SqlConnection();
				command.Connection.ConnectionString = Globals.ConnectionString;
				command.Connection.Open();
	
				command.CommandText = "SELECT NAME FROM UNIT INNER JOIN UNIT_PROJECT_LINK ON UNIT.UNIT_ID = UNIT_PROJECT_LINK.UNIT_ID WHERE PROJECT_ID = "  + this.ID + " AND INSPECT = 0";
	
				SqlDataReader attributes = command.ExecuteReader();
	
				string sName = "";
				while (attributes.Read())
				{
					sName = attributes.GetString(0);
				}
				attributes.Close ();
				command.Connection.Close();
			    
				return sName;		
			}
		}


		/// <summary>
		/// Passes this project and the context user to GetUnopenedCorrespondence.
		/// </summary>
		public int UnopenedCorrespondenceCount
		{
			get
			{
				return GetUnopenedCorrespondence(this.ID, this.m_UserContextID);
			}
		}
		/// <summary>
		/// Returns the id of the last non-inspect unit of UNIT_TYPE_ID 1 linked to the project, or
		/// 0 when there is none.
		/// </summary>
		public int UnitLinkID
		{
			get
			{
				SqlCommand command = new SqlCommand(); 
				command.Connection = new SqlConnection();
				command.Connection.ConnectionString = Globals.ConnectionString;
				command.Connection.Open();
	
				command.CommandText = "SELECT UNIT.UNIT_ID FROM UNIT INNER JOIN UNIT_PROJECT_LINK ON UNIT.UNIT_ID = UNIT_PROJECT_LINK.UNIT_ID WHERE PROJECT_ID = "  + this.ID + " AND INSPECT = 0 AND UNIT.UNIT_TYPE_ID = 1";
	
				SqlDataReader attributes = command.ExecuteReader();
	
				int iVal = 0;
				while (attributes.Read())
				{
					iVal = attributes.GetInt32(0);
				}
				attributes.Close ();
				command.Connection.Close();
			    
				return iVal;		
			}

			// Removes every non-inspect link to a type 1 unit, then inserts one link to value with
			// INSPECT 0. The getter sees the new link only if that unit has UNIT_TYPE_ID 1.
			set
			{
				SqlCommand command = new SqlCommand(); 
				command.Connection = new SqlConnection();
				command.Connection.ConnectionString = Globals.ConnectionString;
				command.Connection.Open();
	
				command.CommandText = "DELETE FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = "  + this.ID + " AND INSPECT = 0 AND UNIT_ID IN (SELECT UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = 1)";
				command.ExecuteNonQuery();

				command.CommandText = "INSERT INTO UNIT_PROJECT_LINK (PROJECT_ID, UNIT_ID, INSPECT) VALUES(" + this.ID + "," + value.ToString() + "," + 0.ToString() + ")";
				command.ExecuteNonQuery();
				
				command.Connection.Close();
			    
			}

		}

	}
}
