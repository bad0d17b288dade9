/*
 * Gathers the rights rows of one user type for a chosen list of function IDs and turns them into a
 * grid with one row per function. The three-argument constructor stores the user type and IDs and
 * calls Load, which fills the collection with one FunctionUserType per matching row. GetShowTable
 * then walks the stored IDs in order, filters the loaded items per function and puts each rights
 * row ID under its permission column. The static Insert and Delete write rights rows directly and
 * do not touch any loaded collection.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	public class FunctionUserTypes : BaseCollection
	{
		/// <summary>
		/// The requested function IDs; they set both the IN list of Load and the row order of
		/// GetShowTable, so GetShowTable needs them set by the three-argument constructor.
		/// </summary>
		private int[] m_AryFunctionID;
		/// <summary>
		/// Stays -1 unless the three-argument constructor sets it.
		/// </summary>
		private int m_User_Type_ID = -1;		

		public FunctionUserTypes()
		{

		}
		protected string GetGlobalString(string strKey)
		{
			return HttpContext.GetGlobalResourceObject("FunctionUserType", strKey).ToString();
		}

		/// <summary>
		/// An empty array skips Load, since the IN list would have nothing in it; the collection
		/// stays empty and GetShowTable returns a table with no rows.
		/// </summary>
		public FunctionUserTypes(int UserTypeID, int[] AryFunctionID, int iUserContextID)
		{
			m_UserContextID = iUserContextID;
			m_User_Type_ID = UserTypeID;
			m_AryFunctionID = AryFunctionID;
			if(AryFunctionID.Length >0)
				Load();
		}

		/// <summary>
		/// Clears the items, then queries by user type and function list, for example user type 3
		/// with IDs {10001,10005} gives "SELECT * FROM FUNCTION_USER_TYPE_RIGHTS WHERE USER_TYPE_ID
		/// = 3 AND FUNCTION_ID IN (10001,10005)". Returns the number of items loaded.
		/// </summary>
		private int Load()
		{
			this.Clear();
			SqlCommand cmdCmd = new SqlCommand();
			try
			{
				cmdCmd.Connection = new SqlConnection();			
				cmdCmd.Connection.ConnectionString=Globals.ConnectionString;
			
				cmdCmd.Connection.Open();
				StringBuilder sbSql = new StringBuilder();
				sbSql.AppendFormat("SELECT * FROM FUNCTION_USER_TYPE_RIGHTS WHERE USER_TYPE_ID = {0}",m_User_Type_ID);

				sbSql.AppendFormat(" AND FUNCTION_ID IN (");
				int iLoop;
				for(iLoop = 0;iLoop <m_AryFunctionID.Length;iLoop++)
				{
					sbSql.AppendFormat(Convert.ToString(m_AryFunctionID[iLoop]));
					// A comma goes after every ID but the last, so the list has no trailing
					// separator.
					if(iLoop != m_AryFunctionID.Length -1)
					sbSql.AppendFormat(",");
				}
				sbSql.AppendFormat(")");
				cmdCmd.CommandText = sbSql.ToString();
				SqlDataReader rdrBudgets = cmdCmd.ExecuteReader();
				while(rdrBudgets.Read())
				{
					// Only column 0 is read, taken as the row ID because SELECT * puts it first;
					// the other columns are read later through the new object's properties.
					Add(new FunctionUserType((int) rdrBudgets.GetSqlInt32(0),m_UserContextID));
				}
				rdrBudgets.Close();
			

			} 
			catch(Exception e)
			{
				// The wrapping exception carries the SQL text as its message, with the database
				// error as the inner exception.
				throw new Exception(cmdCmd.CommandText,e);
			}
			finally
			{
				// Runs on success and failure alike, so the connection opened above is closed
				// either way.
				cmdCmd.Connection.Close();
				cmdCmd = null;
			}

			return m_Items.Count;

		}

		

		/// <summary>
		/// Adds one rights row for the user type, function and permission. It returns true whenever
		/// the statement runs; a failure throws an exception whose message is the SQL text.
		/// </summary>
		public static bool Insert(int UserTypeID, int FuncID, int Permission)
		{
			SqlConnection connT = new SqlConnection();
			connT.ConnectionString = Globals.ConnectionString;
			SqlCommand cmdT = new SqlCommand();
			cmdT.Connection = connT;
			connT.Open();

			try
			{
				

				string sSql = "INSERT INTO FUNCTION_USER_TYPE_RIGHTS( USER_TYPE_ID, " + 
					"FUNCTION_ID, PERMISSION) VALUES(" + UserTypeID.ToString() + "," 
					+ FuncID.ToString() + "," + Permission.ToString() + ")";

				cmdT.CommandText = sSql;

				cmdT.ExecuteNonQuery();	
			
			}
			catch(Exception e)
			{
				throw new Exception(cmdT.CommandText,e);
			}

			finally
			{
				connT.Close();
				cmdT = null;
				connT = null;
			}

			return true;
		}
		/// <summary>
		/// Deletes the user type's rights rows for one function. Passing the Show permission drops
		/// the permission filter, so every permission row for that function goes; any other value
		/// removes only that permission. The result is true only when exactly one row is affected,
		/// so a Show delete that removes Show, Add and Edit rows returns false.
		/// </summary>
		public static bool Delete(int UserTypeID, int FuncID, int Permission)
		{
			bool bResult = false;

			SqlConnection connT = new SqlConnection();
			connT.ConnectionString = Globals.ConnectionString;
			SqlCommand cmdT = new SqlCommand();
			cmdT.Connection = connT;
			connT.Open();
			try
			{
				string sSql = "DELETE FROM FUNCTION_USER_TYPE_RIGHTS WHERE USER_TYPE_ID = " + 
					UserTypeID.ToString() + " AND FUNCTION_ID = " + FuncID.ToString();
				if (Permission != (int)Globals.Permissions.Show) 
				{
					sSql += " AND PERMISSION = " + Permission.ToString();
				}

				cmdT.CommandText = sSql;

				int iResult = cmdT.ExecuteNonQuery();	
				if(iResult == 1)
				{
					bResult = true;
				}
				else
				{
					bResult = false;
				}
			
			}
			catch(Exception e)
			{
				throw new Exception(cmdT.CommandText,e);
			}

			finally
			{
				connT.Close();
				cmdT = null;
				connT = null;
			}

			return bResult;
		}

		/// <summary>
		/// Appends without checking for duplicates and always returns true.
		/// </summary>
		public bool Add(FunctionUserType functionUserType)
		{
			this.m_Items.Add(functionUserType);	
			return true;
		}

		/// <summary>
		/// Every permission column starts as "0" and is replaced by the rights row ID when a row
		/// with that permission exists. Example: function 10005 with a Show row of ID 42 and an
		/// Edit row of ID 57 gives SHOW=42, ADD="0", EDIT=57, DELETE="0". If two rows share a
		/// permission the later one wins, and permission values outside the four cases are ignored.
		/// </summary>
		public DataTable GetShowTable()
		{
			DataTable dtGrid = new DataTable();
			dtGrid.Columns.Add("USER_TYPE_ID");
			dtGrid.Columns.Add("FUNCTION_ID");
			dtGrid.Columns.Add("FUNCTION_NAME");
			dtGrid.Columns.Add("SHOW");
			dtGrid.Columns.Add("ADD");
			dtGrid.Columns.Add("EDIT");
			dtGrid.Columns.Add("DELETE");

			DataRow drNewRow;
			FunctionUserTypes futTemp;
			
			for ( int iFD = 0; iFD < m_AryFunctionID.Length; iFD++)
			{
				drNewRow = dtGrid.NewRow();
				drNewRow["USER_TYPE_ID"] = m_User_Type_ID;
				drNewRow["FUNCTION_ID"] = m_AryFunctionID[iFD];
				// An ID that GetFunctionName does not list gets an empty name.
				drNewRow["FUNCTION_NAME"] = GetFunctionName(m_AryFunctionID[iFD]);
				drNewRow["SHOW"] = "0";
				drNewRow["ADD"] = "0";
				drNewRow["EDIT"] = "0";
				drNewRow["DELETE"] = "0";

				// Only the already loaded items are searched; no new query is run per function.
				futTemp = SelectFunctionUserTypes(Convert.ToInt32(m_AryFunctionID[iFD]));

				foreach (FunctionUserType iFT in futTemp)
				{
					switch ( iFT.Permission )
					{
						case (int)Globals.Permissions.Show:
							drNewRow["SHOW"] = iFT.FunctionUserTypeRightsID;
							break;
						case (int)Globals.Permissions.Add:
							drNewRow["ADD"] = iFT.FunctionUserTypeRightsID;
							break;
						case (int)Globals.Permissions.Edit:
							drNewRow["EDIT"] = iFT.FunctionUserTypeRightsID;
							break;
						case (int)Globals.Permissions.Delete:
							drNewRow["DELETE"] = iFT.FunctionUserTypeRightsID;
							break;
					} // end switch
				} // end for each futTemp.item
				dtGrid.Rows.Add(drNewRow);

			} // loop for ( int iFD = 0; iFD < m_AryFunctionID.Length; iFD++)
			return dtGrid;
		}

		/// <summary>
		/// The result uses the parameterless constructor and holds the same item objects, so it has
		/// no function list or user type of its own.
		/// </summary>
		private FunctionUserTypes SelectFunctionUserTypes(int Function_ID)
		{
			FunctionUserTypes tempUserTypes = new FunctionUserTypes();
			foreach(FunctionUserType fut in this)
			{
				if(fut.FunctionID == Function_ID)
				{
					tempUserTypes.m_Items.Add(fut);
				};
			}
			return tempUserTypes;
		}

		/// <summary>
		/// Maps each listed function ID to a key in the "FunctionUserType" global resources; an
		/// unlisted ID returns an empty string.
		/// </summary>
		private string GetFunctionName(int FuncID)
		{
			switch( FuncID )
			{
				case 10001:
					return GetGlobalString("Projects");
				case 10003:
					return GetGlobalString("ManageUserTypesPermission");
				case 10004:
					return GetGlobalString("ManageProjectRoles");
				case 10005:
					return GetGlobalString("ManageLanguage");
				case 10006:
					return GetGlobalString("ManageInternal");
				case 10007:
					return GetGlobalString("ManageExternal");
				case 10008:
					return GetGlobalString("ManageTPI");
				case 10009:
					return GetGlobalString("ManageMyItems");
				case 10010:
					return GetGlobalString("ManageAllItem");
				case 10011:
					return GetGlobalString("ManageDetailApproval");
				case 10012:
					return GetGlobalString("GenaralApproval");
				case 10013:
					return GetGlobalString("CustomReport");
				case 10014:
					return GetGlobalString("RunReports");
				case 10025:
					return GetGlobalString("EditMyProfile");
				case 10026:
					return GetGlobalString("ManageInspectionType");
				case 10027:
					return GetGlobalString("ManageFrequency");
				case 10028:
					return GetGlobalString("ManageCurrency");
				case 10029:
					return GetGlobalString("ManageTemplate");
				case 10031:
					return GetGlobalString("ManagePanel");
				case 10032:
					return GetGlobalString("ManageTrade");
				case 10059:
					return GetGlobalString("Template");
				case 10071:
					return GetGlobalString("ScheduledReview");
				case 10072:
					return GetGlobalString("ManagePunchlist");
				case 10073:
					return GetGlobalString("ManageInspection");
				case 10078:
					return GetGlobalString("SendEmail");
				case 10079:
					return GetGlobalString("ViewOnlineUser");
				case 10080:
					return GetGlobalString("ManageSystem");
				case 10085:
					return GetGlobalString("ManageCategory");
				case 10088:
					return GetGlobalString("ManageUOM");
				case 10095:
					return GetGlobalString("ManageWorkFlow");
				case 10097:
					return GetGlobalString("ManageItemType");
				case 10149:
					return GetGlobalString("ManageCommodity");
				case 10154:
					return GetGlobalString("ManageDocumentType");
				case 10156:
					return GetGlobalString("EditCostDatabase");
				case 10157:
					return GetGlobalString("ViewCostReports");
				case 10158:
					return GetGlobalString("ManageCostDBItems");
				case 10159:
					return GetGlobalString("ManageCostDBItemParameters");
				case 10160:
					return GetGlobalString("ManageItemParameter");
				case 10168:
					return GetGlobalString("EditPageContent");
				case 10169:
					return GetGlobalString("EditMailTemplates");
			}
			return "";
		}
	}
} // end of namespace
