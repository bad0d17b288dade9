/*
 * Keeps a list of Response objects read from the RESPONSE table, filtered by project, heading and
 * vendor unit, and offers static helpers that count, total, rank or tabulate responses. The fields
 * m_ProjectID, m_HeadingID and m_UnitID are set by constructors and load methods, and Remove,
 * UnAcceptAll, Add and the non-compliance loaders read them later instead of taking parameters, so
 * one of those setters must run first. Each method opens its own SqlConnection from
 * Utils.Globals.ConnectionString, builds SQL text and runs it. Most methods catch exceptions, send
 * the message to Debug.Trace and return whatever they had built so far. AddResponse and the Add
 * overloads insert new rows named "Default" first and "Option n" after that.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using Utils=BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// A collection over BaseCollection whose m_Items hold Response objects in the order their
	/// query returned them.
	/// </summary>
	public class Responses : BaseCollection
	{
		/// <summary>
		/// The heading filter. Only the five-argument constructor, LoadHeadingResponse,
		/// LoadHeadingResponseByUnit and LoadAcceptedResponseByHeading set it. Remove, UnAcceptAll,
		/// Add and the non-compliance loaders read it.
		/// </summary>
		public int m_HeadingID;
		/// <summary>
		/// The project filter. Add, Remove and the project loaders read it.
		/// </summary>
		public int m_ProjectID;
		/// <summary>
		/// The vendor unit filter. A value of 0 in LoadHeadingResponseByUnit and
		/// LoadProjectResponseByUnit means "all qualifying vendors" rather than one unit.
		/// </summary>
		public int m_UnitID;
		/// <summary>
		/// Looks up by position in load order, not by database ID. Use ItemByID to find an item by
		/// its ID.
		/// </summary>
		public Response this[int index]
		{
			get { return (Response) this.m_Items[index];}
		} 

		/// <summary>
		/// Passes the lookup to the base class and casts the result to Response.
		/// </summary>
		public Response ItemByID(string Name)
		{
			return (Response)base.ItemByID(Name);
		}
		public Response ItemByID(int ID)
		{
			return (Response) base.ItemByID(ID);
		}
		/// <summary>
		/// Stores only the user context. Nothing is loaded until a Load method is called.
		/// </summary>
		public Responses(int UserContextID) : base (UserContextID)
		{
		}
		/// <summary>
		/// When Preload is true, this loads every response of the project for the unit, or for the
		/// shortlisted vendors when the unit is 0. m_HeadingID stays unset here.
		/// </summary>
		public Responses(int ProjectID, int VendorUnitiD, bool Preload, int UserContextID) : base(UserContextID)
		{
			m_ProjectID = ProjectID;
			m_UnitID = VendorUnitiD;
			if (Preload)
				LoadProjectResponseByUnit(ProjectID,VendorUnitiD);
		}
		/// <summary>
		/// m_UnitID must be assigned before LoadOptionsByHeading, because that query reads the
		/// field rather than taking a parameter. Swapping the two lines would load options for unit
		/// 0.
		/// </summary>
		public Responses(int iHeadingID, int VendorUnitID, int UserContextID) : base(UserContextID)
		{
			m_UnitID = VendorUnitID;
			LoadOptionsByHeading(iHeadingID);
		}
		/// <summary>
		/// No user context ID is passed to the base constructor here. The heading ID is not stored
		/// either, so Remove and UnAcceptAll have no heading to work on after this constructor.
		/// </summary>
		public Responses(int iHeadingID, bool Preload)
		{
			if (Preload)
				LoadAllResponsesByHeadingID(iHeadingID);
		}
		/// <summary>
		/// Stores all three IDs so that Remove, UnAcceptAll and Add can use them later, even when
		/// Preload is false.
		/// </summary>
		public Responses(int ProjectID, int HeadingID, int VendorUnitID, bool Preload, int UserContextID) : base(UserContextID)
		{
			m_HeadingID = HeadingID;
			m_UnitID = VendorUnitID;
			m_ProjectID = ProjectID;
			if (Preload)
				LoadHeadingResponseByUnit(ProjectID,HeadingID,VendorUnitID);
		}
		/// <summary>
		/// Returns the response to the heading with the lowest PRICE*UNITS (optionally times
		/// EVALUATE_FACTOR) among vendors linked to the project with UNIT_TYPE_ID 2. Example: A has
		/// price 10 and 5 units (50), with factor 1.2; B has price 20 and 2 units (40), with factor
		/// 2. Without the factor B wins (40 &lt; 50). With it A wins (60 &lt; 80). A NULL price or
		/// unit count counts as 0, so such responses sort first.
		/// </summary>
		public static Response CheapestResponse(Heading oHeading, bool bOnlyShortlisted, bool bIncludeEfa)
		{
			SqlConnection myConnection = new SqlConnection();
			myConnection.ConnectionString = Utils.Globals.ConnectionString;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = myConnection;
			myConnection.Open();
			System.Text.StringBuilder oSb = new System.Text.StringBuilder();
			oSb.AppendFormat(" SELECT TOP 1 RESPONSE_ID FROM RESPONSE WHERE RESPONSE_ID IN (\r\n" +
				"SELECT RESPONSE_ID FROM RESPONSE R INNER JOIN HEADING ON R.HEADING_ID = HEADING.HEADING_ID \r\n" +
				"WHERE \r\n" +
				"R.VENDOR_ID IN \r\n" +
				"(\tSELECT DBO.UNIT_PROJECT_LINK.UNIT_ID \r\n" +
				"\tFROM DBO.UNIT_PROJECT_LINK INNER JOIN DBO.UNIT \r\n" +
				"\tON DBO.UNIT_PROJECT_LINK.UNIT_ID = DBO.UNIT.UNIT_ID\r\n" +
				"\tWHERE (DBO.UNIT_PROJECT_LINK.PROJECT_ID = {0}) AND (DBO.UNIT.UNIT_TYPE_ID = 2) "
				,oHeading.ProjectID);

			// The Project is loaded only to read ApprovalStatus. The comparison depends on the
			// order of the enum values.
			Project oProject = new Project(oHeading.ProjectID, "");
			// These clauses are appended before the ")" added next, so they land inside the vendor
			// subquery and filter linked units, not the RESPONSE rows directly. A project past
			// Bids_open_Evaluating_Negotiating always gets the status filter, and the shortlist
			// flag is then ignored.
			if (oProject.ApprovalStatus > ApprovalStatus.Bids_open_Evaluating_Negotiating)
				oSb.Append("AND (SUBMISSION_STATUS != 1 OR (SUBMISSION_STATUS = -1 AND ISNULL(INSPECT,0) = 1))");
			else
				if (bOnlyShortlisted)
					oSb.Append("AND SUBMISSION_STATUS = 2");
				
			// The closing parenthesis ends the vendor subquery. ORDER BY is ascending, so TOP 1
			// picks the smallest product.
			oSb.AppendFormat(")\r\nAND R.HEADING_ID  = {0}) ORDER BY ISNULL(PRICE, 0) * ISNULL(UNITS,0) ",oHeading.ID);

			// A NULL EVALUATE_FACTOR counts as 1, which leaves that response's product unchanged.
			if (bIncludeEfa) 
				oSb.Append("* ISNULL(EVALUATE_FACTOR , 1)");			
			myCommand.CommandText = oSb.ToString();
			// An empty result, when no response qualifies, gives 0 and null is returned.
			int ResponseID = Convert.ToInt32(myCommand.ExecuteScalar());
			myConnection.Close();
			myCommand = null;
			myConnection = null;
			if (ResponseID == 0) { return null; }
			return new Response(ResponseID, "");
		}
				
		/// <summary>
		/// Wraps the base field m_UserContextID. Load, LoadHeadingResponse, Add() and
		/// LoadAcceptedResponseByHeading read this value when they run, so set it before calling
		/// them.
		/// </summary>
		public int UserContextID 
		{	
			get { return this.m_UserContextID; }
			set{ m_UserContextID = value;}
		}
		
		/// <summary>
		/// Removes from the in-memory list every response whose Accept and Amendment are both 0. A
		/// response stays if either one is non-zero. The database is not touched.
		/// </summary>
		public void FilterUnaccepted()
		{
			// First pass only records the indices, because removing items while a foreach walks
			// the same list would break the enumeration.
			ArrayList aRemove = new ArrayList();
			int iCount = 0;
			foreach (Response oItem in this.m_Items)
			{
				if (oItem.Accept == 0 && oItem.Amendment == 0)
				{
					aRemove.Add(iCount);					
				}
				iCount+=1;
			}
			// Indices are removed from highest to lowest so the ones still waiting stay valid.
			// Example: matches at 1 and 3 remove 3 first, then 1. Going upward, removing 1 would
			// shift the old item 3 to index 2, and the wrong item would go.
			for (int i = aRemove.Count-1; i >= 0; i--)
			{
				m_Items.RemoveAt((int) aRemove[i]);
			}
		}

		/// <summary>
		/// Returns three counts for the project's vendor unit (Project.VendorUnitID), each summing
		/// a delivery-date query and a completion-date query. Slot 0 counts accepted responses
		/// where the required date is before the actual date, or where the promised date is before
		/// the SqlTimeZoneOffset expression. Slot 1 counts those with no actual date and a promised
		/// date after it. Slot 2 counts those whose heading date is on or before the promised date.
		/// Returns null if any query throws.
		/// </summary>
		public static int[] GetDeliveryProgress(int ID)
		{
			Project oProj = new Project(ID, "");
			SqlConnection myConnection = new SqlConnection();
			myConnection.ConnectionString = Utils.Globals.ConnectionString;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = myConnection;
			myConnection.Open();
			int[] aProg = new int[3];
			try
			{
				System.Text.StringBuilder oSb = new System.Text.StringBuilder();
				oSb.Append("SELECT COUNT(*) FROM dbo.HEADING INNER JOIN");
				oSb.Append(" dbo.RESPONSE ON dbo.HEADING.HEADING_ID = dbo.RESPONSE.HEADING_ID");
				oSb.AppendFormat(" WHERE (dbo.HEADING.PROJECT_ID = {0} AND dbo.RESPONSE.VENDOR_ID={1} "
				, ID
				, oProj.VendorUnitID);
				// The OR joins two fully bracketed conditions, so a row that meets both halves is
				// still counted only once within this query.
				oSb.Append(" AND dbo.RESPONSE.ACCEPT IS NOT NULL AND REQ_DATE < DEL_DATE)");
				oSb.Append(" OR ");
				oSb.AppendFormat("(dbo.HEADING.PROJECT_ID = {0} AND dbo.RESPONSE.VENDOR_ID={1} "
				, ID
				, oProj.VendorUnitID);
				oSb.Append(" AND dbo.RESPONSE.ACCEPT IS NOT NULL AND PROM_DATE IS NOT NULL AND ");
				// Utils.Globals.SqlTimeZoneOffset is pasted into the SQL as an expression, not
				// passed as a parameter value.
				oSb.Append(" PROM_DATE<" + Utils.Globals.SqlTimeZoneOffset + ")");


				myCommand.CommandText = oSb.ToString();
				aProg[0] = (Int32) Convert.ChangeType(myCommand.ExecuteScalar(), typeof(Int32));
			
				oSb= new System.Text.StringBuilder();
				oSb.Append("SELECT COUNT(*) FROM dbo.HEADING INNER JOIN");
				oSb.Append(" dbo.RESPONSE ON dbo.HEADING.HEADING_ID = dbo.RESPONSE.HEADING_ID");
				oSb.AppendFormat(" WHERE (dbo.HEADING.PROJECT_ID = {0} AND dbo.RESPONSE.VENDOR_ID={1} "
				, ID
				, oProj.VendorUnitID);
				oSb.Append(" AND dbo.RESPONSE.ACCEPT IS NOT NULL AND REQ_COM_DATE < COM_DATE)");
				oSb.Append(" OR ");
				oSb.AppendFormat("(dbo.HEADING.PROJECT_ID = {0} AND dbo.RESPONSE.VENDOR_ID={1} "
				, ID
				, oProj.VendorUnitID);
				oSb.Append(" AND dbo.RESPONSE.ACCEPT IS NOT NULL AND PROM_COM_DATE IS NOT NULL AND ");
				oSb.Append(" PROM_COM_DATE<" + Utils.Globals.SqlTimeZoneOffset + ")");
			

				myCommand.CommandText = oSb.ToString();
				// The completion count is added to the delivery count, so one response can add to
				// the slot twice. Example: 2 delivery rows plus 3 completion rows give 5.
				aProg[0] +=  (Int32) Convert.ChangeType(myCommand.ExecuteScalar(), typeof(Int32));

				oSb= new System.Text.StringBuilder();
				oSb.Append("SELECT COUNT(dbo.HEADING.HEADING_ID) FROM dbo.HEADING INNER JOIN");
				oSb.Append(" dbo.RESPONSE ON dbo.HEADING.HEADING_ID = dbo.RESPONSE.HEADING_ID");
				oSb.AppendFormat(" WHERE dbo.HEADING.PROJECT_ID = {0} AND dbo.RESPONSE.VENDOR_ID={1} "
				, ID
				, oProj.VendorUnitID);
				oSb.Append(" AND dbo.RESPONSE.ACCEPT IS NOT NULL AND DEL_DATE IS NULL");
				oSb.Append(" AND PROM_DATE IS NOT NULL AND PROM_DATE > " + Utils.Globals.SqlTimeZoneOffset);
				
				myCommand.CommandText = oSb.ToString();
				aProg[1] =  (Int32) Convert.ChangeType(myCommand.ExecuteScalar(), typeof(Int32));

			

				oSb= new System.Text.StringBuilder();
				oSb.Append(" SELECT COUNT(dbo.HEADING.HEADING_ID) FROM dbo.HEADING INNER JOIN");
				oSb.Append(" dbo.RESPONSE ON dbo.HEADING.HEADING_ID = dbo.RESPONSE.HEADING_ID");
				oSb.AppendFormat(" WHERE dbo.HEADING.PROJECT_ID = {0} AND dbo.RESPONSE.VENDOR_ID={1} "
				, ID
				, oProj.VendorUnitID);
				oSb.Append(" AND dbo.RESPONSE.ACCEPT IS NOT NULL AND COM_DATE IS NULL");
				oSb.Append(" AND PROM_COM_DATE IS NOT NULL AND PROM_COM_DATE > " + Utils.Globals.SqlTimeZoneOffset);			
				myCommand.CommandText = oSb.ToString();
				aProg[1] +=  (Int32) Convert.ChangeType(myCommand.ExecuteScalar(), typeof(Int32));

				oSb = new System.Text.StringBuilder();
				oSb.Append(" SELECT COUNT(dbo.HEADING.HEADING_ID) AS ontime ");
				oSb.Append(" FROM dbo.HEADING INNER JOIN dbo.RESPONSE ON dbo.HEADING.HEADING_ID = "); 
				oSb.Append(" dbo.RESPONSE.HEADING_ID");
				// Here the date test is part of the JOIN condition rather than the WHERE clause.
				// With an inner join the effect is the same: only pairs that pass the test are
				// counted.
				oSb.Append(" AND dbo.HEADING.DEL_DATE <= dbo.RESPONSE.PROM_DATE ");
				oSb.AppendFormat(" WHERE (dbo.HEADING.PROJECT_ID = {0}) AND dbo.RESPONSE.VENDOR_ID={1} AND (dbo.RESPONSE.ACCEPT IS NOT NULL)"
					,ID
					,oProj.VendorUnitID
					);

				myCommand.CommandText = oSb.ToString();
				aProg[2] = (int) Convert.ChangeType( myCommand.ExecuteScalar(), typeof(Int32));

				oSb = new System.Text.StringBuilder();
				oSb.Append(" SELECT COUNT(dbo.HEADING.HEADING_ID) AS ontime ");
				oSb.Append(" FROM dbo.HEADING INNER JOIN dbo.RESPONSE ON dbo.HEADING.HEADING_ID = "); 
				oSb.Append(" dbo.RESPONSE.HEADING_ID AND dbo.HEADING.COM_DATE <= dbo.RESPONSE.PROM_COM_DATE ");
				oSb.AppendFormat(" WHERE (dbo.HEADING.PROJECT_ID = {0}) AND dbo.RESPONSE.VENDOR_ID={1} AND "
					,ID
					,oProj.VendorUnitID);
				oSb.Append(" (dbo.RESPONSE.ACCEPT IS NOT NULL)");
			
				myCommand.CommandText = oSb.ToString();
				aProg[2] +=  (int) Convert.ChangeType( myCommand.ExecuteScalar(), typeof(Int32));
			
				// Returned from inside try, and the finally block still closes the connection. The
				// null at the end is reached only after an exception.
				return aProg;
			
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myConnection.Close();
				myCommand=null;
				myConnection = null;
			}
			return null;
		}

		/// <summary>
		/// Clears acceptance on every response of m_HeadingID from vendor m_UnitID. Responses that
		/// are currently accepted (ACCEPT neither NULL nor 0) are copied to history first. Calling
		/// it before the heading and unit are set works on heading 0 or unit 0. The in-memory items
		/// are not updated.
		/// </summary>
		public void UnAcceptAll()
		{
			SqlConnection myConnection = new SqlConnection();
			myConnection.ConnectionString = Utils.Globals.ConnectionString;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = myConnection;
			myConnection.Open();
			myCommand.CommandText = string.Format("SELECT RESPONSE_ID FROM RESPONSE WHERE ACCEPT <> 0 AND ACCEPT IS NOT NULL AND HEADING_ID = {0} AND RESPONSE.VENDOR_ID = {1}"
				, this.m_HeadingID
				, this.m_UnitID);
			SqlDataReader oData = myCommand.ExecuteReader();
			ArrayList aIDS = new ArrayList();
			while(oData.Read())
			{
				aIDS.Add(oData.GetInt32(0));
			}
			// The reader must be closed before the same connection can run the Response loads and
			// the UPDATE, because SqlClient allows one open reader per connection by default.
			oData.Close();
			Response oResp;
			// History is written before the UPDATE below. Running the UPDATE first would lose the
			// accepted state that copyToHistory needs to save.
			foreach (int iResp in aIDS)
			{
				oResp = new Response(iResp, "");
				oResp.copyToHistory();
			}
			// This UPDATE is not limited to the accepted IDs gathered above. It sets ACCEPT and
			// DATE_ACCEPTED to NULL on every response for the heading and vendor.
			myCommand.CommandText=string.Format("UPDATE RESPONSE SET DATE_ACCEPTED = NULL, ACCEPT = NULL WHERE HEADING_ID = {0} AND RESPONSE.VENDOR_ID = {1}", this.m_HeadingID, this.m_UnitID);
			myCommand.ExecuteNonQuery();  
			myCommand.Connection.Close();
			myCommand.Dispose();
		}

		/// <summary>
		/// Inserts a response for the given project, heading and vendor and returns it as a new
		/// Response. The first response is named "Default" with INCLUDE 1. Later ones are named
		/// "Option n" with INCLUDE 0, where n is the number of rows that already existed. Example:
		/// two existing rows give "Option 2". If any step throws, iResponseID stays 0 and a
		/// Response for ID 0 is still returned.
		/// </summary>
		public static Response AddResponse (int iProjectID, int iHeadingID, int iVendorID, int iUserID)
		{
			int iResponseID=0;
			SqlConnection myConnection = new SqlConnection();
			myConnection.ConnectionString = Utils.Globals.ConnectionString;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = myConnection;
			myConnection.Open();
			try
			{
				myCommand.CommandText = string.Format("SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE PROJECT_ID={0} AND HEADING_ID={1} AND VENDOR_ID={2}",iProjectID,iHeadingID,iVendorID);
				int iNumResponses = Convert.ToInt32(myCommand.ExecuteScalar());
				string sOption = iNumResponses==0 ? "Default": "Option " + iNumResponses.ToString();
				int iCurrencyID = Project.GetCurrencyID(iProjectID);
				// With foreign currency supported, the project's base currency is replaced by the
				// CURRENCY_ID of a PROJECT_CURRENCY row.
				if (Project.GetIsForeignCurrencySupported(iProjectID))
				{
					myCommand.CommandText = string.Format("SELECT TOP 1 CURRENCY_ID FROM PROJECT_CURRENCY WHERE PROJECT_ID = {0}"
						,iProjectID);
					iCurrencyID = Convert.ToInt32(myCommand.ExecuteScalar());

				}
				// The new response starts with the heading's UNIT as its UNITS, and a NULL counts
				// as 0. COMPLIANCE_ID starts NULL, EVALUATE_FACTOR 1 and TEXT empty.
				myCommand.CommandText = string.Format("SELECT ISNULL(UNIT,0) FROM HEADING WHERE HEADING_ID = {0}",iHeadingID);
				int iUnits = Convert.ToInt32(myCommand.ExecuteScalar());
				myCommand.CommandText = string.Format("INSERT INTO RESPONSE (PROJECT_ID ,HEADING_ID, UPDATE_TIME, UPDATE_USER_ID, VENDOR_ID,[TEXT], RESPONSE_OPTION, COMPLIANCE_ID, CURRENCY_ID, EVALUATE_FACTOR, INCLUDE, UNITS) VALUES({0},{1},"
						+ Utils.Globals.SqlTimeZoneOffset + ",{2},{3},'','{4}',NULL, {5}, 1, {6}, {7})"
					,iProjectID
					,iHeadingID
					,iUserID
					,iVendorID
					,sOption
					,iCurrencyID
					,iNumResponses == 0 ? 1 : 0
					,iUnits);
				myCommand.ExecuteNonQuery();

				// The new response's ID is the insert's identity, read right after the insert.
				myCommand.CommandText="SELECT @@IDENTITY AS MAXVAL";
				iResponseID=Convert.ToInt32(myCommand.ExecuteScalar().ToString());
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myConnection.Close();
				myCommand=null;
				myConnection = null;
			}
			return new Response(iResponseID, "");
		}

		/// <summary>
		/// Deletes one response and its attachments, reloads this collection for the stored
		/// project, heading and unit, and renumbers the remaining non-Default options.
		/// </summary>
		public void Remove(int ResponseID)
		{
			SqlConnection myConnection = new SqlConnection();
			myConnection.ConnectionString = Utils.Globals.ConnectionString;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = myConnection;
			myConnection.Open();
			try
			{
				myCommand.CommandText="DELETE FROM RESPONSE WHERE(RESPONSE_ID = " + ResponseID + ")";
				int i =myCommand.ExecuteNonQuery();  
				// Attachments are deleted and the list reloaded only when a RESPONSE row was
				// actually removed. Otherwise a localized status message naming the ID is stored
				// instead.
				if (i>0)
				{
					//proceed to remove the associated attachments
					myCommand.CommandText="DELETE FROM ATTACHMENT WHERE(RESPONSE_ID = " + ResponseID + ")";
					myCommand.ExecuteNonQuery();

					// The reload uses m_ProjectID, m_HeadingID and m_UnitID, so these must
					// describe the heading the removed response belonged to. The reload orders by
					// UPDATE_TIME DESC.
					LoadHeadingResponseByUnit(this.m_ProjectID,this.m_HeadingID,this.m_UnitID);
					int iCount=1;
					// Non-Default options are numbered 1, 2, 3 in load order using the localized
					// "Response.OptionTo" format. Example: after removing the middle of three
					// options, the two left get 1 and 2. The Default response keeps its name and
					// does not use up a number.
					foreach (Response oItem in this.m_Items)
					{
						if (oItem.Option!="Default")
						{
							oItem.Option=string.Format(Utils.Globals.GetBasePageString("Response.OptionTo"), iCount);
							iCount+=1;
						}
					}
				}
				else
					this.m_StatusMessage = Utils.Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + ResponseID.ToString();
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myConnection.Close();
				myCommand=null;
				myConnection = null;
			}
		}
		
		/// <summary>
		/// Loads the responses of every vendor for the heading, with their TEXT. No filter field is
		/// changed. Returns the item count, which may be partial if a read fails.
		/// </summary>
		public int LoadAllResponsesByHeadingID(int iHeadingID)	
		{
			base.Clear();
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();

				myCommand.CommandText = string.Format("SELECT TOP 100 PERCENT RESPONSE_ID, [TEXT] FROM RESPONSE WHERE HEADING_ID = {0}",iHeadingID);	

				SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
				{
					this.m_Items.Add(new Response((int)myReader.GetSqlInt32(0), myReader.GetString(1), this, this.ContextUserID));
				}
				myReader.Close();
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return this.m_Items.Count;
		}

		/// <summary>
		/// Finds the vendor unit from the user context, then loads that unit's responses for the
		/// project. m_UnitID is not updated.
		/// </summary>
		public int Load(int iProjectID)
		{
			this.m_ProjectID=iProjectID;
			base.Clear();
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();
				myCommand.CommandText="SELECT UNIT_ID FROM	[USER] WHERE USER_ID = " + this.m_UserContextID;
				int UnitID=0;
				SqlDataReader myReader = myCommand.ExecuteReader();
				// If several USER rows match, the last one read wins. If none match, UnitID stays
				// 0 and the response query looks for VENDOR_ID 0.
				while(myReader.Read())
				{
					UnitID=(int)myReader.GetSqlInt32(0);
				}
				myReader.Close();
			
				myCommand.CommandText="SELECT TOP 100 PERCENT RESPONSE_ID, [TEXT] FROM RESPONSE WHERE PROJECT_ID = " + this.m_ProjectID + " AND VENDOR_ID = " + UnitID + "";	
				myReader = myCommand.ExecuteReader();
				while(myReader.Read())
				{
					this.m_Items.Add(new Response((int)myReader.GetSqlInt32(0), myReader.GetString(1), this, this.ContextUserID));
				}
				myReader.Close();
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return this.m_Items.Count;
		}


		
		/// <summary>
		/// Sets the project and unit filters, then loads that unit's responses for the project with
		/// TEXT. LoadInternalResponses runs the same query.
		/// </summary>
		public int LoadVendorResponses(int iProjectID, int UnitID)
		{
			this.m_ProjectID=iProjectID;
			this.m_UnitID = UnitID;
			base.Clear();
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();
			
				myCommand.CommandText="SELECT TOP 100 PERCENT RESPONSE_ID, [TEXT] FROM RESPONSE "
					+ " WHERE PROJECT_ID = " + this.m_ProjectID
					+ " AND VENDOR_ID = " + this.m_UnitID + "";	
				SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
				{
					this.m_Items.Add(new Response((int)myReader.GetSqlInt32(0), myReader.GetString(1), this, this.ContextUserID));
				}
				myReader.Close();
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return this.m_Items.Count;
		}

		/// <summary>
		/// Loads every vendor's responses in the project that have text. A NULL TEXT also fails the
		/// &lt;&gt; '' test, so GetString below never sees a NULL.
		/// </summary>
		public int LoadDecryptedResponsesByProject(int iProjectID)
		{
			this.m_ProjectID=iProjectID;
			base.Clear();
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();
			
				myCommand.CommandText="SELECT TOP 100 PERCENT RESPONSE_ID, [TEXT] FROM RESPONSE "
					+ " WHERE PROJECT_ID = " + this.m_ProjectID
					+ " AND [TEXT] <> ''";	
				SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
				{
					this.m_Items.Add(new Response((int)myReader.GetSqlInt32(0), myReader.GetString(1), this, this.ContextUserID));
				}
				myReader.Close();
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return this.m_Items.Count;
		}
		
		/// <summary>
		/// Loads the responses for the heading and unit whose RESPONSE_OPTION is not "Default".
		/// LIKE without wildcards works as an exact comparison here, under the column's collation.
		/// No filter field is changed.
		/// </summary>
		public int LoadByVendorOption(int iHeadingID, int UnitID)
		{
			
			base.Clear();
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();
			
				myCommand.CommandText="SELECT TOP 100 PERCENT RESPONSE_ID, [TEXT] FROM RESPONSE "
					+ " WHERE HEADING_ID = " + iHeadingID.ToString()
					+ " AND VENDOR_ID = " + UnitID.ToString()
					+ " AND [RESPONSE_OPTION] NOT LIKE 'Default'";	
				SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
				{
					this.m_Items.Add(new Response((int)myReader.GetSqlInt32(0), myReader.GetString(1), this, this.ContextUserID));
				}
				myReader.Close();
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return this.m_Items.Count;
		}

		
		/// <summary>
		/// Same query and field updates as LoadVendorResponses.
		/// </summary>
		public int LoadInternalResponses(int iProjectID, int VendorUnitID)
		{
			this.m_ProjectID=iProjectID;
			this.m_UnitID = VendorUnitID;
			base.Clear();
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();
			
				myCommand.CommandText="SELECT TOP 100 PERCENT RESPONSE_ID, [TEXT] FROM RESPONSE "
					+ " WHERE PROJECT_ID = " + this.m_ProjectID
					+ " AND VENDOR_ID = " + this.m_UnitID + "";	
				SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
				{
					this.m_Items.Add(new Response((int)myReader.GetSqlInt32(0), myReader.GetString(1), this, this.ContextUserID));
				}
				myReader.Close();
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return this.m_Items.Count;

		}
		
		/// <summary>
		/// Sets the project and heading filters, finds the unit from the user context as Load does,
		/// and loads that unit's responses to the heading. m_UnitID itself is not changed.
		/// </summary>
		public int LoadHeadingResponse(int iProjectID, int iHeadingID)
		{
			this.m_ProjectID=iProjectID;
			this.m_HeadingID = iHeadingID;
			base.Clear();
			SqlCommand myCommand = new SqlCommand();
			try
			{
				
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();

				myCommand.CommandText=string.Format("SELECT UNIT_ID FROM [USER] WHERE USER_ID = {0}",this.m_UserContextID);
				int UnitID=0;
				SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
				{
					UnitID=(int)myReader.GetSqlInt32(0);
				}
				myReader.Close();
			
				myCommand.CommandText="SELECT TOP 100 PERCENT RESPONSE_ID, [TEXT] FROM RESPONSE  "
					+ "WHERE PROJECT_ID = " + this.m_ProjectID
					+ " AND HEADING_ID = " + iHeadingID
					+ " AND VENDOR_ID = " + UnitID + "";	
				myReader = myCommand.ExecuteReader();
				while(myReader.Read())
				{
					this.m_Items.Add(new Response((int)myReader.GetSqlInt32(0), myReader.GetString(1), this, this.ContextUserID));
				}
				myReader.Close();
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return this.m_Items.Count;
		}
		/// <summary>
		/// Returns true when the heading has at least one "Default" response from iUnitID with
		/// COMPLIANCE_ID below 3. A NULL COMPLIANCE_ID never satisfies the comparison. Any failure yields false.
		/// </summary>
		public bool CheckUnitDefaultHeadingCompliance(int iProjectID, int iHeadingID, int iUnitID)
		{
			bool bRet = false;
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();
				
				myCommand.CommandText="SELECT COUNT(RESPONSE_ID) FROM RESPONSE  "
					+ "WHERE PROJECT_ID = " + iProjectID
					+ " AND HEADING_ID = " + iHeadingID
					+ " AND (RESPONSE_OPTION LIKE 'Default') AND COMPLIANCE_ID < 3 AND VENDOR_ID = @UnitID";
				myCommand.Parameters.AddWithValue("@UnitID", iUnitID);
				int iResponse = Convert.ToInt32(myCommand.ExecuteScalar().ToString());
				if (iResponse>0)
				{
					bRet = true;
				}
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
				bRet=false;
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return bRet;
		}
		/// <summary>
		/// Sets all three filters and loads response IDs newest first by UPDATE_TIME. A unit of 0
		/// loads every vendor whose UNIT_PROJECT_LINK row for the project has SUBMISSION_STATUS 2.
		/// TEXT is not read, so each Response gets an empty string.
		/// </summary>
		public int LoadHeadingResponseByUnit(int iProjectID, int iHeadingID, int UnitID)
		{
			this.m_ProjectID = iProjectID;
			this.m_HeadingID = iHeadingID;
			this.m_UnitID = UnitID;
			base.Clear();
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();
				if (this.m_UnitID == 0)
					myCommand.CommandText = string.Format("SELECT TOP 100 PERCENT RESPONSE_ID FROM RESPONSE WHERE PROJECT_ID = {0} AND HEADING_ID = {1} AND VENDOR_ID IN"
						+ "(SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = {0} AND SUBMISSION_STATUS = {2}) ORDER BY UPDATE_TIME DESC"
						, this.m_ProjectID 
						, iHeadingID
						, 2);
				else
					myCommand.CommandText = string.Format("SELECT TOP 100 PERCENT RESPONSE_ID FROM RESPONSE WHERE PROJECT_ID = {0} AND HEADING_ID = {1} AND VENDOR_ID = {2} ORDER BY UPDATE_TIME DESC"
						, this.m_ProjectID 
						, iHeadingID
						, this.m_UnitID);	
				SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
				{
					this.m_Items.Add(new Response((int)myReader.GetSqlInt32(0), "", this, this.ContextUserID));
				}
				myReader.Close();
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return this.m_Items.Count;
		}

		/// <summary>
		/// Loads the project's responses newest first. A unit of 0 covers vendors of users linked
		/// to the project with NO_BID not 1, SHORT_VENDOR_LIST 1 and UNIT_TYPE_ID 2. DISTINCT keeps
		/// a vendor with several such users in the IN list only once.
		/// </summary>
		public int LoadProjectResponseByUnit(int iProjectID, int UnitID)
		{
			this.m_ProjectID = iProjectID;
			this.m_UnitID = UnitID;
			base.Clear();
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();
				if (this.m_UnitID == 0)
					myCommand.CommandText = string.Format("SELECT TOP 100 PERCENT RESPONSE_ID, [TEXT] FROM RESPONSE WHERE PROJECT_ID = {0} AND RESPONSE.VENDOR_ID IN (SELECT DISTINCT \r\n                             dbo.UNIT.UNIT_ID FROM  dbo.[USER] INNER JOIN\r\n                            dbo.USER_PROJECT_ROLE_LINK ON dbo.[USER].USER_ID = dbo.USER_PROJECT_ROLE_LINK.USER_ID INNER JOIN\r\n                            dbo.UNIT ON dbo.[USER].UNIT_ID = dbo.UNIT.UNIT_ID\r\n                            WHERE (ISNULL(dbo.USER_PROJECT_ROLE_LINK.NO_BID, 0) <> 1) AND (SHORT_VENDOR_LIST = 1) AND (dbo.UNIT.UNIT_TYPE_ID = 2) AND (dbo.USER_PROJECT_ROLE_LINK.PROJECT_ID = {0}))  ORDER BY UPDATE_TIME DESC"
					, this.m_ProjectID);
				else
					myCommand.CommandText = string.Format("SELECT TOP 100 PERCENT RESPONSE_ID, [TEXT] FROM RESPONSE WHERE PROJECT_ID = {0} "
						+ " AND VENDOR_ID = {1} ORDER BY UPDATE_TIME DESC"
						, this.m_ProjectID
						, this.m_UnitID );	
				
				SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
				{
					this.m_Items.Add(new Response((int)myReader.GetSqlInt32(0), myReader.GetString(1), this, this.ContextUserID));
				}
				myReader.Close();
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return this.m_Items.Count;
		}

		/// <summary>
		/// Uses m_HeadingID and m_UnitID as set earlier. It loads responses from the unit with
		/// COMPLIANCE_ID 2 and non-empty text, under any heading returned by GETSUBHEADING for
		/// m_HeadingID, where the heading has COMPLIANCE_SELECT_REQUIRED 1 and EXCLUDE 0 or 1. A
		/// NULL counts as 0 in each of these tests. VENDOR_ID is selected but not read.
		/// </summary>
		public int LoadNonComplianceDocumentByVendor()
		{
			base.Clear();
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();
				myCommand.CommandText = string.Format("SELECT  R.RESPONSE_ID,R.VENDOR_ID FROM RESPONSE R INNER JOIN HEADING H ON R.HEADING_ID = H.HEADING_ID  \r\nWHERE ISNULL(R.COMPLIANCE_ID , 0) = 2 \r\nAND R.TEXT IS NOT NULL AND R.TEXT NOT LIKE '' \r\nAND ISNULL(H.COMPLIANCE_SELECT_REQUIRED, 0) = 1\r\nAND (ISNULL(H.EXCLUDE, 0) = 0 OR ISNULL(H.EXCLUDE, 0) = 1)\r\nAND H.HEADING_ID IN (SELECT HEADING_ID FROM GETSUBHEADING({0}))  AND R.VENDOR_ID = {1}"
					, this.m_HeadingID
					, this.m_UnitID);	
				SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
				{
					this.m_Items.Add(new Response((int)myReader.GetSqlInt32(0), "", this, this.ContextUserID));
				}
				myReader.Close();
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return this.m_Items.Count;
		}
		
		/// <summary>
		/// Same filters as LoadNonComplianceDocumentByVendor, but limited to m_HeadingID itself
		/// instead of the headings GETSUBHEADING returns.
		/// </summary>
		public int LoadNonComplianceHeadingByVendor()
		{
			base.Clear();
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();
				myCommand.CommandText = string.Format("SELECT  R.RESPONSE_ID,R.VENDOR_ID FROM RESPONSE R INNER JOIN HEADING H ON R.HEADING_ID = H.HEADING_ID  \r\nWHERE ISNULL(R.COMPLIANCE_ID , 0) = 2 \r\nAND R.TEXT IS NOT NULL AND R.TEXT NOT LIKE '' \r\nAND ISNULL(H.COMPLIANCE_SELECT_REQUIRED, 0) = 1\r\nAND (ISNULL(H.EXCLUDE, 0) = 0 OR ISNULL(H.EXCLUDE, 0) = 1)\r\nAND H.HEADING_ID = {0} AND R.VENDOR_ID = {1}"
					, this.m_HeadingID
					, this.m_UnitID);
			
				SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
				{
					this.m_Items.Add(new Response((int)myReader.GetSqlInt32(0), "", this, this.ContextUserID));
				}
				myReader.Close();
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return this.m_Items.Count;
		}

		/// <summary>
		/// Loads the non-Default options for the heading from the unit in m_UnitID, so that field
		/// must be set first, as the three-argument constructor does.
		/// </summary>
		public int LoadOptionsByHeading(int iHeadingID)
		{
			base.Clear();
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();
			
				myCommand.CommandText=string.Format("SELECT RESPONSE_ID FROM RESPONSE WHERE  [RESPONSE_OPTION] NOT LIKE 'Default' AND HEADING_ID={0} AND VENDOR_ID={1}", iHeadingID, this.m_UnitID);	
				SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
				{
					this.m_Items.Add(new Response((int)myReader.GetSqlInt32(0), "", this, this.ContextUserID));
				}
				myReader.Close();
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return this.m_Items.Count;
		}

		/// <summary>
		/// Builds a table with one row for each pair of a non-compliant response (COMPLIANCE_ID 2,
		/// non-empty text, heading requiring a compliance selection, EXCLUDE not 1) and a document
		/// that GetDocument returns for its heading. Because CROSS APPLY is used, headings with no
		/// document drop out. Only units whose link has SUBMISSION_STATUS 0, 2, 3 or 4 are
		/// included. Returns null on any failure.
		/// </summary>
		public static DataTable GetNoncomplianceDatateble3(int iProjectID, int iLanguageID)
		{
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();

				myCommand.CommandText = string.Format("SELECT     dbo.PROJECT.NAME AS PROJECT_NAME, H.NAME AS HEADING_NAME, dbo.PROJECT.PROJECT_ID, H.HEADING_ID, \r\n                      dbo.RESPONSE.RESPONSE_ID, dbo.RESPONSE.TEXT, dbo.RESPONSE.ATTACHMENT, dbo.UNIT.NAME AS VENDOR_NAME, \r\n                      dbo.RESPONSE.RESPONSE_OPTION, H.PARENT_ID AS HEADING_PARENT_ID,  (SELECT [NAME] FROM HEADING AS H1 WHERE H1.HEADING_ID = H.PARENT_ID ) AS HEADING_PARENT_NAME, H.SORT_ORDER, \r\n                      D.DOCUMENT_NAME, D.DOCUMENT_SORT_ORDER\r\nFROM         dbo.HEADING AS H INNER JOIN \r\n                      dbo.RESPONSE ON H.HEADING_ID = dbo.RESPONSE.HEADING_ID INNER JOIN\r\n                      dbo.UNIT ON dbo.RESPONSE.VENDOR_ID = dbo.UNIT.UNIT_ID INNER JOIN\r\n                      dbo.PROJECT ON H.PROJECT_ID = dbo.PROJECT.PROJECT_ID\r\n\t\t\t\t\t  CROSS APPLY GetDocument(H.HEADING_ID) AS D\r\nWHERE     (ISNULL(H.COMPLIANCE_SELECT_REQUIRED, 0) = 1) AND (ISNULL(dbo.RESPONSE.COMPLIANCE_ID, 0) = 2) AND \r\n                      (dbo.RESPONSE.TEXT IS NOT NULL) AND (dbo.RESPONSE.TEXT NOT LIKE '') AND (H.PROJECT_ID = {0})\r\nAND dbo.UNIT.UNIT_ID IN (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = {0} AND SUBMISSION_STATUS IN (0,2,3,4))\r\nAND (ISNULL(H.EXCLUDE,0) <> 1)\r\nORDER BY DOCUMENT_SORT_ORDER, SORT_ORDER"
					,iProjectID);
				
				SqlDataAdapter myDA = new SqlDataAdapter(myCommand);
				DataTable PH=new DataTable("NonCompliance2");
				myDA.Fill(PH);
				// The adapter wraps myCommand, so changing CommandText makes the next Fill run the
				// attachment query instead of the main one.
				for(int i=0;i<PH.Rows.Count;i++)
				{
					string myQueryStr = "SELECT DISTINCT ATTACHMENT_ID, [NAME] FROM dbo.ATTACHMENT WHERE RESPONSE_ID=" + PH.Rows[i]["RESPONSE_ID"].ToString() + " AND RESPONSE_HISTORY_ID = 0 ORDER BY ATTACHMENT_ID ASC";
					myCommand.CommandText = myQueryStr;
					DataTable PD=new DataTable("temp");
					myDA.Fill(PD);
					for(int j=0;j<PD.Rows.Count;j++)
					{
						// Each attachment, ordered by ATTACHMENT_ID, is appended to the ATTACHMENT
						// cell as an HTML link with its name encoded. A DBNull cell joins as an
						// empty string. Example: two attachments give "link1; <BR />\n link2",
						// with no separator after the last one.
						PH.Rows[i]["ATTACHMENT"] = PH.Rows[i]["ATTACHMENT"] + "<a href='Controls/GetFile.aspx?ATTACHMENTID=" + PD.Rows[j][0] + "' target='_blank'>"+System.Net.WebUtility.HtmlEncode(Convert.ToString(PD.Rows[j][1]))+"</a>";
						if  (j<PD.Rows.Count-1)
							PH.Rows[i]["ATTACHMENT"] = PH.Rows[i]["ATTACHMENT"] + "; <BR />\n ";
					}
				}
				return PH;

			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return null;
		}
		/// <summary>
		/// Same table and attachment links as GetNoncomplianceDatateble3, limited to one vendor
		/// unit rather than to units with the listed submission statuses.
		/// </summary>
		public static DataTable GetVendorNoncomplianceDatateble(int iProjectID, int iLanguageID, int iVendorID)
		{
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();

				myCommand.CommandText = string.Format("SELECT     dbo.PROJECT.NAME AS PROJECT_NAME, H.NAME AS HEADING_NAME, dbo.PROJECT.PROJECT_ID, H.HEADING_ID, \r\n                      dbo.RESPONSE.RESPONSE_ID, dbo.RESPONSE.TEXT, dbo.RESPONSE.ATTACHMENT, dbo.UNIT.NAME AS VENDOR_NAME, \r\n                      dbo.RESPONSE.RESPONSE_OPTION, H.PARENT_ID AS HEADING_PARENT_ID,  (SELECT [NAME] FROM HEADING AS H1 WHERE H1.HEADING_ID = H.PARENT_ID ) AS HEADING_PARENT_NAME, H.SORT_ORDER, \r\n                      D.DOCUMENT_NAME, D.DOCUMENT_SORT_ORDER\r\nFROM         dbo.HEADING AS H INNER JOIN \r\n                      dbo.RESPONSE ON H.HEADING_ID = dbo.RESPONSE.HEADING_ID INNER JOIN\r\n                      dbo.UNIT ON dbo.RESPONSE.VENDOR_ID = dbo.UNIT.UNIT_ID INNER JOIN\r\n                      dbo.PROJECT ON H.PROJECT_ID = dbo.PROJECT.PROJECT_ID\r\n\t\t\t\t\t  CROSS APPLY GetDocument(H.HEADING_ID) AS D\r\nWHERE     (ISNULL(H.COMPLIANCE_SELECT_REQUIRED, 0) = 1) AND (ISNULL(dbo.RESPONSE.COMPLIANCE_ID, 0) = 2) AND \r\n                      (dbo.RESPONSE.TEXT IS NOT NULL) AND (dbo.RESPONSE.TEXT NOT LIKE '') AND (H.PROJECT_ID = {0})\r\nAND dbo.UNIT.UNIT_ID = {1} AND ((ISNULL(H.EXCLUDE,0) = 0) OR (ISNULL(H.EXCLUDE,0) = {1}))\r\nORDER BY DOCUMENT_SORT_ORDER, SORT_ORDER"
					, iProjectID
					, iVendorID);
				
				SqlDataAdapter myDA = new SqlDataAdapter(myCommand);
				DataTable PH=new DataTable("NonCompliance2");
				myDA.Fill(PH);
				for(int i=0;i<PH.Rows.Count;i++)
				{
					string myQueryStr = "SELECT DISTINCT ATTACHMENT_ID, [NAME] FROM dbo.ATTACHMENT WHERE RESPONSE_ID=" + PH.Rows[i]["RESPONSE_ID"].ToString() + " AND RESPONSE_HISTORY_ID = 0 ORDER BY ATTACHMENT_ID ASC";
					myCommand.CommandText = myQueryStr;
					DataTable PD=new DataTable("temp");
					myDA.Fill(PD);
					for(int j=0;j<PD.Rows.Count;j++)
					{
						PH.Rows[i]["ATTACHMENT"] = PH.Rows[i]["ATTACHMENT"] + "<a href='Controls/GetFile.aspx?ATTACHMENTID=" + PD.Rows[j][0] + "' target='_blank'>"+System.Net.WebUtility.HtmlEncode(Convert.ToString(PD.Rows[j][1]))+"</a>";
						if  (j<PD.Rows.Count-1)
							PH.Rows[i]["ATTACHMENT"] = PH.Rows[i]["ATTACHMENT"] + "; <BR />\n ";
					}
				}
				return PH;

			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return null;
		}
		/// <summary>
		/// Returns a plain table of responses with COMPLIANCE_ID 2 in the project, with heading
		/// names from view_HEADING_HIERARCHY, ordered by GLOBAL_SORT_PATH and then vendor.
		/// ATTACHMENT is returned as stored, without building links. Returns null on failure.
		/// </summary>
		public static DataTable GetNoncomplianceDatateble(int iProjectID)
		{
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();
				
				System.Text.StringBuilder oSb = new System.Text.StringBuilder();
				oSb.Append("SELECT TOP (100) PERCENT dbo.view_HEADING_HIERARCHY.NAME, dbo.RESPONSE.TEXT");
				oSb.Append(", dbo.RESPONSE.ATTACHMENT ");
				oSb.Append(", dbo.RESPONSE.RESPONSE_OPTION, dbo.UNIT.NAME AS Vendor ");
				oSb.Append(" FROM dbo.view_HEADING_HIERARCHY INNER JOIN ");
				oSb.Append(" dbo.RESPONSE ON dbo.view_HEADING_HIERARCHY.HEADING_ID = dbo.RESPONSE.HEADING_ID INNER JOIN ");
				oSb.Append(" dbo.UNIT ON dbo.RESPONSE.VENDOR_ID = dbo.UNIT.UNIT_ID ");
				oSb.AppendFormat(" WHERE (dbo.view_HEADING_HIERARCHY.PROJECT_ID = {0}) AND (dbo.RESPONSE.COMPLIANCE_ID = 2) "
					,iProjectID);
				oSb.Append(" ORDER BY dbo.view_HEADING_HIERARCHY.GLOBAL_SORT_PATH, dbo.RESPONSE.VENDOR_ID ");		
				myCommand.CommandText = oSb.ToString();
				SqlDataAdapter myDA = new SqlDataAdapter(myCommand);
				DataTable PH=new DataTable("NonCompliance");
				myDA.Fill(PH);
				return PH;
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return null;
		}

		/// <summary>
		/// True when any listed unit has a Default response to the heading with COMPLIANCE_ID above
		/// 1. Any error, including an empty ID list, gives false.
		/// </summary>
		public static bool  isNonCompliantDefaultResponseByUnits(int iProjectID, int iHeadingID, string UnitIDList)
		{
			SqlCommand myCommand = new SqlCommand();
			int iCount = 0;
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();

				System.Text.StringBuilder oIDs = new System.Text.StringBuilder();
				// Only entries that parse as integers are kept and rejoined. Example: " 12, x,7"
				// becomes "12,7". A null or all-invalid list leaves the IN list empty, the SQL
				// fails, the exception is traced and iCount stays 0.
				foreach (string sID in (UnitIDList ?? "").Split(','))
				{
					int iID;
					if (int.TryParse(sID.Trim(), out iID))
					{
						if (oIDs.Length > 0)
							oIDs.Append(",");
						oIDs.Append(iID);
					}
				}
				
				myCommand.CommandText= "SELECT COUNT(RESPONSE_ID) FROM RESPONSE  "
					+ "WHERE PROJECT_ID = " + iProjectID
					+ " AND HEADING_ID = " + iHeadingID
					+ " AND COMPLIANCE_ID > 1 AND RESPONSE_OPTION LIKE 'Default' AND VENDOR_ID in ( " 
					+ oIDs.ToString() + ")";
				iCount = Convert.ToInt32(myCommand.ExecuteScalar());
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return (iCount > 0) ;
		}

		/// <summary>
		/// Sets the project and heading filters and clears the collection. It then returns the most
		/// recently accepted response from the project's VendorUnitID, or null if there is none.
		/// The returned Response is not added to this collection.
		/// </summary>
		public Response LoadAcceptedResponseByHeading(int HeadingID, int ProjectID)
		{
			this.m_ProjectID = ProjectID;
			this.m_HeadingID = HeadingID;
			base.Clear();
			SqlCommand myCommand = new SqlCommand();
			Response oResponse = null;
			try
			{
				Project oProject = new Project(ProjectID, "", m_UserContextID);

				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();
				
				myCommand.CommandText= string.Format("SELECT TOP 1 RESPONSE_ID, [TEXT], DATE_ACCEPTED FROM RESPONSE INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID " +
					" INNER JOIN PROJECT ON PROJECT.PROJECT_ID = HEADING.PROJECT_ID" +
					" WHERE PROJECT.PROJECT_ID = {0} AND HEADING.HEADING_ID = {1} AND ACCEPT IS NOT NULL AND RESPONSE.VENDOR_ID = {2} ORDER BY DATE_ACCEPTED DESC"
						, ProjectID, HeadingID,oProject.VendorUnitID);
				SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
				{
					oResponse = new Response((int)myReader.GetSqlInt32(0), myReader.GetString(1), this, this.ContextUserID);
				}
				myReader.Close();
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return oResponse;
		}

		/// <summary>
		/// Inserts a new response for m_ProjectID, m_HeadingID and the user context's unit, and
		/// appends it to the list. The naming, INCLUDE and currency rules are the same as in
		/// AddResponse, but UNITS is not set. If the insert fails, the method returns the previous
		/// last item, or null when the list is empty.
		/// </summary>
		public Response Add()
		{
			int iResponseID = 0;
			Response oCell;
			SqlConnection myConnection = new SqlConnection();
			myConnection.ConnectionString = Utils.Globals.ConnectionString;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = myConnection;
			myConnection.Open();
			try
			{
				myCommand.CommandText=	"SELECT UNIT_ID FROM [USER] WHERE USER_ID = " + m_UserContextID;
				int UnitID=0;
				SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
				{
					UnitID=(int)myReader.GetSqlInt32(0);
				}
				myReader.Close();
				myCommand.CommandText = string.Format("SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE PROJECT_ID={0} AND HEADING_ID={1} AND VENDOR_ID={2}",this.m_ProjectID,this.m_HeadingID,UnitID);
				int iNumResponses = Convert.ToInt32(myCommand.ExecuteScalar());
				string sOption = iNumResponses==0 ? "Default": "Option " + iNumResponses.ToString();
				int iCurrencyID = Project.GetCurrencyID(m_ProjectID);
				if (Project.GetIsForeignCurrencySupported(m_ProjectID))
				{
					myCommand.CommandText = string.Format("SELECT TOP 1 CURRENCY_ID FROM PROJECT_CURRENCY WHERE PROJECT_ID = {0}"
						,m_ProjectID);
					iCurrencyID = Convert.ToInt32(myCommand.ExecuteScalar());

				}
				myCommand.CommandText = string.Format("INSERT INTO RESPONSE (PROJECT_ID ,HEADING_ID, UPDATE_TIME, UPDATE_USER_ID, VENDOR_ID,[TEXT], RESPONSE_OPTION, COMPLIANCE_ID, CURRENCY_ID, EVALUATE_FACTOR, INCLUDE) VALUES({0},{1},"
					+ Utils.Globals.SqlTimeZoneOffset + ",{2},{3},'','{4}',NULL, {5}, 1, {6})"
					, this.m_ProjectID
					, this.m_HeadingID 
					, m_UserContextID
					, UnitID
					, sOption
					, iCurrencyID
					, iNumResponses == 0 ? 1:0);
				myCommand.ExecuteNonQuery();

				myCommand.CommandText="SELECT @@IDENTITY AS MAXVAL";
				iResponseID=Convert.ToInt32(myCommand.ExecuteScalar().ToString());
				oCell = new Response(iResponseID, "", this, this.ContextUserID);
				this.m_Items.Add(oCell);       
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myConnection.Close();
				myCommand=null;
				myConnection = null;
			}
			if (this.m_Items.Count > 0)
			{
				return(Response) this.m_Items[this.m_Items.Count-1];
			}
			else
				return null;
		}

		/// <summary>
		/// Like Add(), but for an explicit unit. UPDATE_USER_ID is written as 1, and the currency
		/// is always Project.GetCurrencyID, with no PROJECT_CURRENCY lookup.
		/// </summary>
		public Response Add(int UnitID)
		{
			int iResponseID = 0;
			Response oCell;
			SqlConnection myConnection = new SqlConnection();
			myConnection.ConnectionString = Utils.Globals.ConnectionString;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = myConnection;
			myConnection.Open();
			try
			{
				myCommand.CommandText = string.Format("SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE PROJECT_ID={0} AND HEADING_ID={1} AND VENDOR_ID={2}",this.m_ProjectID,this.m_HeadingID,UnitID);
				int iNumResponses = Convert.ToInt32(myCommand.ExecuteScalar());
				string sOption = iNumResponses==0 ? "Default": "Option " + iNumResponses.ToString();
				myCommand.CommandText = string.Format("INSERT INTO RESPONSE (PROJECT_ID ,HEADING_ID, UPDATE_TIME, UPDATE_USER_ID, VENDOR_ID,[TEXT], RESPONSE_OPTION, COMPLIANCE_ID, CURRENCY_ID, EVALUATE_FACTOR, INCLUDE) VALUES({0},{1},"
					+ Utils.Globals.SqlTimeZoneOffset + ",{2},{3},'','{4}',NULL, {5}, 1, {6})"
					, this.m_ProjectID
					, this.m_HeadingID 
						, 1
						, UnitID
						, sOption
					, Project.GetCurrencyID(m_ProjectID)
					, iNumResponses == 0 ? 1:0);
				myCommand.ExecuteNonQuery();

				myCommand.CommandText="SELECT @@IDENTITY AS MAXVAL";
				iResponseID=Convert.ToInt32(myCommand.ExecuteScalar().ToString());
				oCell = new Response(iResponseID, "", this, this.ContextUserID);
				this.m_Items.Add(oCell);       
			}
			catch (System.Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				myConnection.Close();
				myCommand=null;
				myConnection = null;
			}
			if (this.m_Items.Count > 0)
			{
				return(Response) this.m_Items[this.m_Items.Count-1];
			}
			else
				return null;
		}

		/// <summary>
		/// Returns the VENDOR_ID of every response in the project as a comma-separated string. The
		/// list has one entry per response, so a vendor with several responses repeats, e.g.
		/// "5,5,9". Returns "" when there are no rows or on any error.
		/// </summary>
		public static string GetVendorInProject(int  iProjectID )
		{
			SqlCommand myCommand = new SqlCommand();
			string vendorlist="";
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();
			
				myCommand.CommandText= " SELECT TOP 100 PERCENT VENDOR_ID FROM RESPONSE WHERE PROJECT_ID = " + iProjectID;
				SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
				{
					if (vendorlist=="")
					{
						int ID = myReader.GetInt32(0);
						vendorlist = ID.ToString();
					}
					else
					{
						vendorlist += "," + myReader.GetInt32(0).ToString();
					}
				}
				myReader.Close();
			}
			catch
			{}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return vendorlist;
		}

		/// <summary>
		/// Returns the latest PROM_DATE of the vendor's responses in the project, or 1/1/1960 when
		/// there is none. A NULL maximum turns into an empty string, Convert.ToDateTime then
		/// throws, and the empty catch keeps the 1960 default. The value goes through ToString and
		/// is parsed back under the current culture.
		/// </summary>
		public static System.DateTime ResponseFinalDelivery(int iProjectID, int iVendorID)
		{
			System.DateTime LatedDate= System.Convert.ToDateTime("1/1/1960") ;
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();
				
				
				myCommand.CommandText="SELECT MAX(PROM_DATE) FROM RESPONSE WHERE PROJECT_ID = " + iProjectID + " AND VENDOR_ID = " + iVendorID;
				myCommand.ExecuteScalar();
				LatedDate = Convert.ToDateTime(myCommand.ExecuteScalar().ToString());
			}
			catch
			{}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return LatedDate;		
		}
		
		/// <summary>
		/// Returns SUM(PRICE) for the vendor in the project as an int. A NULL sum (no rows, or all
		/// prices NULL) becomes an empty string, the parse throws, and 0 is returned. The same
		/// happens for any sum whose text is not a whole number.
		/// </summary>
		public static int ResponseTotalPrice(int iProjectID, int iVendorID)
		{
			int iPrice= 0;
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();

				myCommand.CommandText="SELECT SUM(PRICE) FROM RESPONSE WHERE PROJECT_ID = " + iProjectID + " AND VENDOR_ID = " + iVendorID;
				myCommand.ExecuteScalar();
				iPrice = Convert.ToInt32(myCommand.ExecuteScalar().ToString());
			}
			catch
			{}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return iPrice;		
		}
		
		
		/// <summary>
		/// Counts the vendor's responses in the project with COMPLIANCE_ID 3 or 4. Returns 0 on any
		/// error.
		/// </summary>
		public static int ResponseNonCompliantItems(int iProjectID, int iVendorID)
		{
			int iPrice= 0;
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Utils.Globals.ConnectionString;
				myCommand.Connection.Open();

				myCommand.CommandText="SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE PROJECT_ID = " + iProjectID + " AND VENDOR_ID = " + iVendorID + " AND (COMPLIANCE_ID = 3 OR COMPLIANCE_ID = 4)";
				iPrice = Convert.ToInt32(myCommand.ExecuteScalar().ToString());
			}
			catch
			{}
			finally
			{
				myCommand.Connection.Close();
				myCommand=null;
			}
			return iPrice;		
		}
		
	}
}
