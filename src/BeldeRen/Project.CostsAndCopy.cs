/*
 * Adds cost, rate, date and status properties to Project, each reading or writing one PROJECT
 * column through the base object's typed getters and UpdateField, plus a priced total per
 * commodity and the project copy routines. Copy opens one connection and a serializable
 * transaction and picks a helper by CopyType. It passes every helper the same SqlCommand, so all
 * their inserts, identity reads and document copies share that transaction. The transaction is
 * committed only after the helper returns. Any exception rolls it back and is rethrown wrapped
 * with the command text that was last set.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;

namespace BeldeRen
{
	public partial class Project : BeldeRen.BaseClasses.BaseObject
	{
		/// <summary>
		/// Runs one T-SQL batch that walks a cursor over the distinct paragraphs linked to this
		/// project's headings. It keeps pricing paragraphs whose COMMODITY_ID, with NULL read as 0,
		/// equals iCommodityID. It takes every linked paragraph under selection 1 headings, but
		/// only those flagged PARAGRAPH_SELECTED under selection 2 or 3. DISTINCT counts a
		/// paragraph linked under two headings once. Each price is UNIT_PRICE times QTY with NULLs
		/// as 0, so paragraphs at 10 x 3 and 5 x NULL total 30. Any failure is traced and 0
		/// returned, so 0 can mean no match or an error.
		/// </summary>
		public decimal TotalCommodityValue(int iCommodityID)
		{
			SqlCommand cmd = new SqlCommand();
			try
			{
				cmd.Connection = new SqlConnection();
				cmd.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
				cmd.Connection.Open();
				cmd.CommandText = string.Format(@"
BEGIN
DECLARE @project_id INT;
SET @project_id = {0};
 DECLARE @PARAGRAPH_ID INT;
 DECLARE @PRICE MONEY;
 SET @PRICE = 0;
 DECLARE SELECTCURSOR CURSOR FOR
 SELECT DISTINCT dbo.PARAGRAPH.PARAGRAPH_ID AS PARAGRAPHID
 FROM  dbo.PARAGRAPH_HEADING_LINK INNER JOIN
  dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN
  dbo.HEADING ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID
  WHERE (dbo.PARAGRAPH_HEADING_LINK.HEADING_ID IN
   (SELECT HEADING_ID FROM HEADING WHERE PROJECT_ID = @project_id)) AND 
    ((dbo.HEADING.HEADING_SELECTION_ID =1) OR ((dbo.HEADING.HEADING_SELECTION_ID IN(2,3)) AND (ISNULL(dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_SELECTED, 0) = 1))) AND 
    (dbo.PARAGRAPH.ISPRICING = 1) AND (ISNULL(PARAGRAPH.COMMODITY_ID,0) = {1});
 OPEN SELECTCURSOR;
 FETCH NEXT FROM SELECTCURSOR INTO @PARAGRAPH_ID;
 WHILE @@FETCH_STATUS = 0
 BEGIN
   SET @PRICE = @PRICE + (SELECT (ISNULL(UNIT_PRICE,0) * ISNULL(QTY, 0)) AS PRICE FROM PARAGRAPH WHERE PARAGRAPH_ID = @PARAGRAPH_ID);
   FETCH NEXT FROM SELECTCURSOR INTO @PARAGRAPH_ID;
 END;
 CLOSE SELECTCURSOR;
 DEALLOCATE SELECTCURSOR;
 SELECT @PRICE AS TOTALPRICE;
END;", ID, iCommodityID);
				
				// The batch's last statement selects @PRICE, so ExecuteScalar gets that single
				// total.
				return Convert.ToDecimal(cmd.ExecuteScalar());
			}
			catch (Exception ex)
			{
				Debug.Trace(ex.Message);
			}
			finally
			{
				cmd.Connection.Close();
                cmd = null;
			}
			// Reached only when the catch above has run.
			return 0;
		}
		/// <summary>
		/// Both accessors go through the ESTIMATED_COST column of PROJECT, read with
		/// GetDecimalProperty and written with UpdateField.
		/// </summary>
		public decimal EstimatedCost
		{
			get
			{
				return this.GetDecimalProperty("ESTIMATED_COST","PROJECT");

			}
			set
			{
				this.UpdateField("ESTIMATED_COST","PROJECT",value);
			}
		}
		/// <summary>
		/// Fixed pattern with group separators and two decimals, so 1234567.5 becomes 1,234,567.50
		/// under a culture that uses a comma and a dot.
		/// </summary>
		public string EstimatedCostCurrencyString
		{
			get
			{
				return this.EstimatedCost.ToString("#,##0.00");
			}
		}
		/// <summary>
		/// Uses the class's CurrencyFormat rather than the fixed pattern above; the awarded cost
		/// below is formatted the same way.
		/// </summary>
		public string EstimatedCostCurrencySymbol
		{
			get
			{
				return this.EstimatedCost.ToString(CurrencyFormat);
			}
		}
		public string AwardedCostCurrencySymbol
		{
			get
			{
				return this.AwardedCost.ToString(CurrencyFormat);
			}
		}
		public decimal AwardedCost
		{
			get
			{
				return this.GetDecimalProperty("AWARDED_COST","PROJECT");
			}
			set
			{
				this.UpdateField("AWARDED_COST","PROJECT",value);
			}
		}
		/// <summary>
		/// A stored 0 is returned as 1, so code that multiplies or divides by the rate never gets
		/// zero from this getter. The setter stores 0 as given, and the getter keeps turning it
		/// into 1.
		/// </summary>
		public decimal ExchangeRate
		{
			get
			{
				decimal cur = this.GetDecimalProperty("EXCHANGE_RATE","PROJECT");
				if(cur == 0) 
					return 1;
				else
					return cur;
			}
			set
			{
				this.UpdateField("EXCHANGE_RATE","PROJECT",value);
			}
		}
		public int NoOfUnits
		{
			get
			{
				return this.GetIntProperty("NO_OF_UNITS","PROJECT");
			}
			set
			{
				this.UpdateField("NO_OF_UNITS","PROJECT",value);
			}
		}
		public DateTime UpdateTime
		{
			get
			{
				return this.GetDateProperty("UPDATE_TIME","PROJECT");
			}
			set
			{
				this.UpdateField("UPDATE_TIME","PROJECT",value);
			}
		}
		/// <summary>
		/// Read-only; returns DateTime.MinValue whenever TAStatus is Idle, whatever TA_START holds.
		/// </summary>
		public DateTime TAStartDate
		{
			get
			{
				DateTime date = this.GetDateProperty("TA_START","PROJECT");
				if(this.TAStatus == BeldeRen.status.Idle)
					return DateTime.MinValue;
				else
					return date;
			}
		}
		public DateTime AFEStartDate
		{
			get
			{
				return this.GetDateProperty("AFE_START","PROJECT");
			}
		}
		/// <summary>
		/// DateTime.MinValue is shown as a dash; other values get a two-digit day, abbreviated
		/// month and four-digit year, with month names from the current culture.
		/// </summary>
		public string UpdateTimeString
		{
			get
			{
				if(this.UpdateTime==DateTime.MinValue)
				{
					return "-";
				}
				else
				{
					return this.UpdateTime.ToString("dd MMM yyyy");
				}
			}
		}
		/// <summary>
		/// Maps PROJECT_STATUS_ID values 1 to 7 to localized text through GetBasePageString keys;
		/// any other value, 0 included, gives the literal n/a.
		/// </summary>
		public string StatusString
		{
			get
			{
				switch(this.GetIntProperty("PROJECT_STATUS_ID","PROJECT") )
				{
					case 1:
						return BeldeRen.Utils.Globals.GetBasePageString("ProjectStatusType.UnderConstruction");
					case 2:
						return BeldeRen.Utils.Globals.GetBasePageString("ProjectStatusType.Available");
					case 3:
						return BeldeRen.Utils.Globals.GetBasePageString("ProjectStatusType.Deleted");
					case 4:
						return BeldeRen.Utils.Globals.GetBasePageString("ProjectStatusType.VendorArchive");
					case 5:
						return BeldeRen.Utils.Globals.GetBasePageString("ProjectStatusType.Completed");
					case 6:
						return BeldeRen.Utils.Globals.GetBasePageString("ProjectStatusType.Deferred");
					case 7:
						return BeldeRen.Utils.Globals.GetBasePageString("ProjectStatusType.Canceled");
					default:
						return "n/a";
				}
			}
		}
		/// <summary>
		/// Casts the same column without a range check, so an id outside the enum's members still
		/// comes back as a ProjectStatusType value.
		/// </summary>
		public ProjectStatusType Status
		{
			get
			{
				return (ProjectStatusType) this.GetIntProperty("PROJECT_STATUS_ID","PROJECT");
			}
		}
		/// <summary>
		/// With AFEBypassEnd below, this reads and writes the AFE bypass start and end columns of
		/// PROJECT.
		/// </summary>
		public DateTime AFEBypassStart
		{
			get
			{
				return this.GetDateProperty("AFE_BYPASS_START","PROJECT");
			}
			set
			{
				this.UpdateField("AFE_BYPASS_START","PROJECT",value);
			}
		}
		public DateTime AFEBypassEnd
		{
			get
			{
				return this.GetDateProperty("AFE_BYPASS_END","PROJECT");
			}
			set
			{
				this.UpdateField("AFE_BYPASS_END","PROJECT",value);
			}
		}
		/// <summary>
		/// Defaults the language to 1, which only the TemplateToVendorProject path uses.
		/// </summary>
		public Project Copy(CopyType CopyAction)
		{
			return this.Copy(CopyAction, 1);
		}
		/// <summary>
		/// Returns the new Project on success. On failure it throws rather than returning null, and
		/// the rows written so far are rolled back.
		/// </summary>
		public Project Copy(CopyType CopyAction, int iLanguageID)
		{
			Project newProject = null;
			SqlConnection conn = new SqlConnection();
			conn.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			conn.Open();
			// Every helper reuses this command, and with it this transaction, so the @@IDENTITY
			// reads after each insert see the rows this transaction just wrote.
			SqlTransaction copyTransaction = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
			cmd.Transaction = copyTransaction;
			
			// A CopyType outside the four cases matches no branch, so the empty transaction is
			// committed and null is returned.
			try
			{
				switch(CopyAction)
				{
					case CopyType.TemplateToTemplate:
						newProject = this.CopyTemplateToTemplate(cmd);
						break;
					case CopyType.TemplateToVendorProject:
						newProject = this.CreateProjectFromTemplate(cmd, iLanguageID);
						break;
					case CopyType.ProjectToProject:
						newProject = this.CopyProjectToProject(cmd);
						break;
					case CopyType.ProjectToProjectArchive:
						newProject = this.CopyProjectToProjectArchive(cmd);
						break;
				}
				cmd.Transaction.Commit();
			}
			catch(Exception ex)
			{
				// A failing rollback is swallowed so that the wrapped original exception is the
				// one thrown.
				try
				{
					cmd.Transaction.Rollback();
				}
				catch
				{
					// nada here
				}
				newProject = null;
				// The message is the SQL text the command held when the failure happened, which
				// points at the step that failed; the cause is kept as the inner exception.
				throw new Exception(cmd.CommandText, ex);
			}
			finally
			{
				// Runs on success and failure alike, closing the connection only after the commit
				// or rollback.
				conn.Close();
				cmd.Dispose();
			}
			return newProject;
		}

		internal Project CopyTemplateToTemplate(SqlCommand cmd)
		{
			Project newProject = null;

				// Copies only the listed columns; costs, rate and owner are not carried over, and
				// the owner and times are set by the next statement.
				cmd.CommandText = string.Format("INSERT INTO PROJECT (NAME,PROJECT_STATUS_ID,MASTER,VENDOR_UNIT_ID,AWARDED_DATE,ITEM_TYPE_ID, CAT_ID, BASE_LANGUAGE_ID, PROJECT_TYPE_ID) SELECT NAME,PROJECT_STATUS_ID,MASTER,VENDOR_UNIT_ID,AWARDED_DATE, ITEM_TYPE_ID, CAT_ID, BASE_LANGUAGE_ID, PROJECT_TYPE_ID  FROM PROJECT WHERE PROJECT_ID={0}", this.ID);
				cmd.ExecuteNonQuery();

				// got the new project ID, set some reference data
				cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				// The new project is the insert's identity, so this read must follow the insert
				// directly on the same transaction.
				int newProjectID = Convert.ToInt32((cmd.ExecuteScalar()).ToString());

				// SqlTimeZoneOffset is pasted into the SQL text, so it has to be a valid SQL
				// expression rather than a value.
				cmd.CommandText = string.Format("UPDATE PROJECT SET USER_ID={0}, CREATE_DATE=" + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ", UPDATE_USER_ID = {0}, UPDATE_TIME = " + BeldeRen.Utils.Globals.SqlTimeZoneOffset + " WHERE PROJECT_ID={1}", m_UserContextID, newProjectID);
				cmd.ExecuteNonQuery();

				// Every language row of the source is duplicated under the new id, keeping its
				// AVAILABLE flag.
				cmd.CommandText = string.Format("INSERT INTO PROJECT_LANGUAGE (PROJECT_ID, LANGUAGE_ID, AVAILABLE) SELECT {0} AS PROJECT_ID, LANGUAGE_ID, AVAILABLE FROM PROJECT_LANGUAGE WHERE PROJECT_ID = {1}", newProjectID , this.ID);
				cmd.ExecuteNonQuery();
		
				DateTime tzo = BeldeRen.Utils.Globals.TimeZoneOffSet;
				// The date part of TimeZoneOffSet at one minute past midnight, built as
				// year-month-day text for CONVERT style 120.
				string DTString = tzo.Year + "-" + tzo.Month + "-" + tzo.Day + " 00:01:00";
				// User context 1 gets no link row; any other user is linked to the new project
				// with ROLE_ID 2 and approval order 0.
				if(m_UserContextID != 1) // dont create admin assignment for admin
				{
					cmd.CommandText = string.Format("INSERT INTO USER_PROJECT_ROLE_LINK (USER_ID, PROJECT_ID, ROLE_ID, STARTING, APPROVAL_ORDER, UPDATE_USER_ID, UPDATE_TIME) VALUES ({0},{1},2,CONVERT(datetime,'{2}', 120),0, {0}, " + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ")",m_UserContextID, newProjectID, DTString);
     					cmd.ExecuteNonQuery();	
				}

			// Built after the project row exists, so newProject.ID can be used in the part and
			// document statements below.
			newProject = new Project(newProjectID,m_UserContextID);

			// Counts the whole table rather than the source's parts, so the block runs whenever
			// any part exists, even if this project has none.
			cmd.CommandText = "SELECT COUNT(*) FROM PART";
			int partCount = Convert.ToInt32(cmd.ExecuteScalar());
			if(partCount > 0)
			{
					// The maximum is read before the insert. Every copied part then gets a higher
					// PART_ID and already carries the new PROJECT_ID. The count check above keeps
					// this from running on an empty table, where MAX returns NULL and the
					// conversion would throw.
					cmd.CommandText ="SELECT MAX(PART_ID) FROM PART";
					int newPartID = Convert.ToInt32(cmd.ExecuteScalar());
				
					cmd.CommandText = string.Format(@"INSERT INTO PART (NUMBER, COST, NAME, PART_TYPE_ID, UPDATE_TIME, UPDATE_USER_ID, MAN_PARTNO, MARK_DWG, SPEC_SIZE, LOCATIONS, ORIG_MANUF, 
                      ORIG_MAN_NO, ORIG_MAN_CONTACT, DELIVERY_PERIOD, QTY_UNIT, QTY_CRANE, QTY_TOTAL, REC_SPARE_QTY, REPLACE_INT_MONTH, 
                      REPLACE_INT_COUNT, REPLACE_COST, DETAIL_1, DETAIL_2, DETAIL_3, DETAIL_4, DETAIL_5, DETAIL_6, DETAIL_7, DETAIL_8, DETAIL_9, 
                      DETAIL_10, NUMBER_1, NUMBER_2, NUMBER_3, NUMBER_4, NUMBER_5, NUMBER_6, NUMBER_7, NUMBER_8, NUMBER_9, NUMBER_10, 
                      MONEY_1, MONEY_2, MONEY_3, MONEY_4, MONEY_5, MONEY_6, MONEY_7, MONEY_8, MONEY_9, MONEY_10, PROJECT_ID, WARRANTY, 
                      VENDOR_ID, SPECIFIED) SELECT     NUMBER, COST, NAME, PART_TYPE_ID, UPDATE_TIME, UPDATE_USER_ID, MAN_PARTNO, MARK_DWG, SPEC_SIZE, LOCATIONS, ORIG_MANUF, 
                      ORIG_MAN_NO, ORIG_MAN_CONTACT, DELIVERY_PERIOD, QTY_UNIT, QTY_CRANE, QTY_TOTAL, REC_SPARE_QTY, REPLACE_INT_MONTH, 
                      REPLACE_INT_COUNT, REPLACE_COST, DETAIL_1, DETAIL_2, DETAIL_3, DETAIL_4, DETAIL_5, DETAIL_6, DETAIL_7, DETAIL_8, DETAIL_9, 
                      DETAIL_10, NUMBER_1, NUMBER_2, NUMBER_3, NUMBER_4, NUMBER_5, NUMBER_6, NUMBER_7, NUMBER_8, NUMBER_9, NUMBER_10, 
                      MONEY_1, MONEY_2, MONEY_3, MONEY_4, MONEY_5, MONEY_6, MONEY_7, MONEY_8, MONEY_9, MONEY_10, {1} AS PROJECT_ID, WARRANTY, 
                      VENDOR_ID, SPECIFIED
				FROM         dbo.PART WHERE PROJECT_ID = {0}", this.ID, newProject.ID);
				cmd.ExecuteNonQuery();

				// This stamps the new project's rows above the earlier maximum. For example, if
				// the maximum was 120 and the source has 3 parts, rows 121 to 123 are stamped.
				cmd.CommandText = string.Format("UPDATE PART SET PROJECT_ID = {0}, UPDATE_TIME=" + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ", UPDATE_USER_ID = {1} WHERE PROJECT_ID = {0} AND PART_ID > {2}", newProject.ID, m_UserContextID, newPartID );
				cmd.ExecuteNonQuery();
			}

			// Both collections load through cmd, so they read inside the open transaction; newDocs
			// starts with whatever the new project already holds.
			Documents oldDocs = new Documents(this.ID, m_UserContextID);
			oldDocs.Load(this.ID,cmd);
			Documents newDocs = new Documents(newProject.ID, m_UserContextID);
			newDocs.Load(newProject.ID,cmd);
			Document newDoc;

			// Each document copy is added to newDocs with the same command, so a failure in any
			// document rolls back the whole project copy.
			foreach(Document oldDoc in oldDocs)
			{
				newDoc = oldDoc.Copy(newProject.ID,cmd,CopyType.TemplateToTemplate); // does not call commit - waits till whole copy is completed
				newDocs.Add(newDoc,cmd);
			}

			return newProject;

		}

		/// <summary>
		/// Builds a vendor project from this template in the caller's transaction. It follows the
		/// same steps as the template copy, but resets status and approval, uses iLanguageID as the
		/// base language, links the user with ROLE_ID 5 and copies documents for that language. It
		/// then gives the new project its own paragraph groups and types, copied from the
		/// template's, and repoints its paragraphs to them.
		/// </summary>
		internal Project CreateProjectFromTemplate(SqlCommand cmd, int iLanguageID)
		{
			Project newProject = null;

				cmd.CommandText = string.Format("INSERT INTO PROJECT (NAME,PROJECT_STATUS_ID, APPROVAL_STATUS_ID, MASTER, ITEM_TYPE_ID, CAT_ID, BASE_LANGUAGE_ID, PROJECT_TYPE_ID) SELECT NAME, 1 AS PROJECT_STATUS_ID, 1 AS APPROVAL_STATUS_ID, MASTER, ITEM_TYPE_ID, CAT_ID, {1} AS BASE_LANGUAGE_ID, PROJECT_TYPE_ID FROM PROJECT WHERE PROJECT_ID={0}", this.ID, iLanguageID);
				cmd.ExecuteNonQuery();

				// got the new project ID, set some reference data
				cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				int newProjectID = Convert.ToInt32((cmd.ExecuteScalar()).ToString());

				cmd.CommandText = string.Format("UPDATE PROJECT SET USER_ID={0}, CREATE_DATE=" + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ", UPDATE_USER_ID = {0}, UPDATE_TIME = " + BeldeRen.Utils.Globals.SqlTimeZoneOffset + " WHERE PROJECT_ID={1}", m_UserContextID, newProjectID);
				cmd.ExecuteNonQuery();

				// Sets MASTER to 0 and CURRENCY_ID to 1 on the new row; APPROVAL_STATUS_ID is
				// already 1 from the insert.
				cmd.CommandText = string.Format("UPDATE PROJECT SET MASTER = 0 , APPROVAL_STATUS_ID = 1, CURRENCY_ID = 1 WHERE PROJECT_ID = {0}", newProjectID);
				cmd.ExecuteNonQuery();

				if(m_UserContextID != 1) // dont create admin assignment for admin
				{
					// Same role-link start date as in the template copy, built only when a link
					// row is written.
					DateTime tzo = BeldeRen.Utils.Globals.TimeZoneOffSet;
					string DTString = tzo.Year + "-" + tzo.Month + "-" + tzo.Day + " 00:01:00";
					cmd.CommandText = string.Format("INSERT INTO USER_PROJECT_ROLE_LINK (USER_ID, PROJECT_ID, ROLE_ID, STARTING, APPROVAL_ORDER, UPDATE_USER_ID, UPDATE_TIME) VALUES ({0},{1},5,CONVERT(datetime,'{2}', 120), 0, {0}, " + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ")", m_UserContextID, newProjectID, DTString);
					cmd.ExecuteNonQuery();
				}

				newProject = new Project(newProjectID,m_UserContextID);

				cmd.CommandText = "SELECT COUNT(*) FROM PART";
				int partCount = Convert.ToInt32(cmd.ExecuteScalar());
				if(partCount > 0)
				{
					// Same pre-insert maximum as in CopyTemplateToTemplate: parts inserted next
					// get higher PART_IDs, and the update stamps those rows.
					cmd.CommandText ="SELECT MAX(PART_ID) FROM PART";
					int newPartID = Convert.ToInt32(cmd.ExecuteScalar());
				
					cmd.CommandText = string.Format(@"INSERT INTO PART (NUMBER, COST, NAME, PART_TYPE_ID, UPDATE_TIME, UPDATE_USER_ID, MAN_PARTNO, MARK_DWG, SPEC_SIZE, LOCATIONS, ORIG_MANUF, 
                      ORIG_MAN_NO, ORIG_MAN_CONTACT, DELIVERY_PERIOD, QTY_UNIT, QTY_CRANE, QTY_TOTAL, REC_SPARE_QTY, REPLACE_INT_MONTH, 
                      REPLACE_INT_COUNT, REPLACE_COST, DETAIL_1, DETAIL_2, DETAIL_3, DETAIL_4, DETAIL_5, DETAIL_6, DETAIL_7, DETAIL_8, DETAIL_9, 
                      DETAIL_10, NUMBER_1, NUMBER_2, NUMBER_3, NUMBER_4, NUMBER_5, NUMBER_6, NUMBER_7, NUMBER_8, NUMBER_9, NUMBER_10, 
                      MONEY_1, MONEY_2, MONEY_3, MONEY_4, MONEY_5, MONEY_6, MONEY_7, MONEY_8, MONEY_9, MONEY_10, PROJECT_ID, WARRANTY, 
                      VENDOR_ID, SPECIFIED) SELECT     NUMBER, COST, NAME, PART_TYPE_ID, UPDATE_TIME, UPDATE_USER_ID, MAN_PARTNO, MARK_DWG, SPEC_SIZE, LOCATIONS, ORIG_MANUF, 
                      ORIG_MAN_NO, ORIG_MAN_CONTACT, DELIVERY_PERIOD, QTY_UNIT, QTY_CRANE, QTY_TOTAL, REC_SPARE_QTY, REPLACE_INT_MONTH, 
                      REPLACE_INT_COUNT, REPLACE_COST, DETAIL_1, DETAIL_2, DETAIL_3, DETAIL_4, DETAIL_5, DETAIL_6, DETAIL_7, DETAIL_8, DETAIL_9, 
                      DETAIL_10, NUMBER_1, NUMBER_2, NUMBER_3, NUMBER_4, NUMBER_5, NUMBER_6, NUMBER_7, NUMBER_8, NUMBER_9, NUMBER_10, 
                      MONEY_1, MONEY_2, MONEY_3, MONEY_4, MONEY_5, MONEY_6, MONEY_7, MONEY_8, MONEY_9, MONEY_10, {1} AS PROJECT_ID, WARRANTY, 
                      VENDOR_ID, SPECIFIED
				FROM         dbo.PART WHERE PROJECT_ID = {0}", this.ID, newProject.ID);
					cmd.ExecuteNonQuery();

					cmd.CommandText = string.Format("UPDATE PART SET PROJECT_ID = {0}, UPDATE_TIME=" + BeldeRen.Utils.Globals.SqlTimeZoneOffset +", UPDATE_USER_ID = {1} WHERE PROJECT_ID = {0} AND PART_ID > {2}", newProject.ID, m_UserContextID, newPartID );
					cmd.ExecuteNonQuery();
				}
						
				// Documents are copied before the group and type cloning below, which works on
				// paragraphs stored under the new project.
				Documents oldDocs = new Documents(this.ID, m_UserContextID);
				oldDocs.Load(this.ID,cmd);
				Documents newDocs = new Documents(newProject.ID, m_UserContextID);
				newDocs.Load(newProject.ID,cmd);
				Document newDoc;

				foreach(Document oldDoc in oldDocs)
				{
					newDoc = oldDoc.Copy(newProject.ID,cmd,CopyType.TemplateToVendorProject,iLanguageID); // does not call commit - waits till whole copy is completed
					newDocs.Add(newDoc,cmd);
				}

				/* Select the distinct paragraph groups for the project - creating these groups as you go, keeping a list of
				 * the old paragraph group ids and the new ones paired off in an arraylist for later paragraph type updating.
				 * Then select the distinct paragraph types and copy them under their new groups.
				 */ 

				StringBuilder s = new StringBuilder();

				// Reads the groups of paragraph types used by the source project's paragraphs,
				// through headings and their paragraph links, not those of the new project.
				s.Append(" SELECT DISTINCT TOP 100 PERCENT dbo.PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID,dbo.PARAGRAPH_GROUP.NAME ");
				s.Append(" FROM dbo.PROJECT INNER JOIN ");
				s.Append(" dbo.HEADING ON dbo.PROJECT.PROJECT_ID = dbo.HEADING.PROJECT_ID INNER JOIN ");
				s.Append(" dbo.PARAGRAPH_HEADING_LINK ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID INNER JOIN ");
				s.Append(" dbo.PARAGRAPH_TYPE INNER JOIN ");
				s.Append(" dbo.PARAGRAPH_GROUP ON dbo.PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID = dbo.PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID INNER JOIN ");
				s.Append(" dbo.PARAGRAPH ON dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID = dbo.PARAGRAPH.PARAGRAPH_TYPE_ID ON  ");
				s.Append(" dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID ");
				s.AppendFormat(" WHERE (dbo.PROJECT.PROJECT_ID = {0}) ",this.ID);


				// Parallel lists: position i in newG holds the new group id created for the group
				// at position i in oldG.
				System.Collections.ArrayList oldG = new System.Collections.ArrayList();
				System.Collections.ArrayList newG = new System.Collections.ArrayList();

				cmd.CommandText = s.ToString();
				SqlDataReader dr = cmd.ExecuteReader();
				while(dr.Read())
				{
					// Keeps the old group id and name, used later as o.ID and o.Name.
					oldG.Add(new BeldeRen.BaseClasses.BaseObject(dr.GetInt32(0), dr.GetString(1)));
				}
				// The reader has to be closed before the same connection can run the inserts
				// below.
				dr.Close();

				foreach(BeldeRen.BaseClasses.BaseObject o in oldG)	
				{
					// create new group for project and push onto list
					cmd.CommandText = string.Format("INSERT INTO PARAGRAPH_GROUP (NAME, PROJECT_ID) VALUES(@NAME,{0})", newProject.ID); 
					cmd.Parameters.Clear();
					cmd.Parameters.AddWithValue("@NAME", o.Name);
					cmd.ExecuteNonQuery();
					cmd.Parameters.Clear();
					// get id and add to list
					cmd.CommandText = string.Format("SELECT @@IDENTITY");
					// Read straight after the insert, so it is the new group's id; appending in
					// loop order keeps newG aligned with oldG.
					newG.Add(Convert.ToInt32(cmd.ExecuteScalar()));

				}

				s = new StringBuilder();
				s.Append(" SELECT DISTINCT TOP 100 PERCENT  dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID, dbo.PARAGRAPH_TYPE.NAME, dbo.PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID,dbo.PARAGRAPH_TYPE.DELIVER ");
				s.Append(" FROM dbo.PROJECT INNER JOIN ");
				s.Append(" dbo.HEADING ON dbo.PROJECT.PROJECT_ID = dbo.HEADING.PROJECT_ID INNER JOIN ");
				s.Append(" dbo.PARAGRAPH_HEADING_LINK ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID INNER JOIN ");
				s.Append(" dbo.PARAGRAPH_TYPE INNER JOIN ");
				s.Append(" dbo.PARAGRAPH_GROUP ON dbo.PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID = dbo.PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID INNER JOIN ");
				s.Append(" dbo.PARAGRAPH ON dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID = dbo.PARAGRAPH.PARAGRAPH_TYPE_ID ON  ");
				s.Append(" dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID ");
				s.AppendFormat(" WHERE (dbo.PROJECT.PROJECT_ID = {0}) ", this.ID);

				System.Collections.ArrayList oldT = new System.Collections.ArrayList();

				cmd.CommandText = s.ToString();
				dr = cmd.ExecuteReader();
				while(dr.Read())
				{
					// The fourth column goes through Convert.ToInt32 so that the DELIVER value can
					// be placed into the SQL text as a number.
					oldT.Add(new types(dr.GetInt32(0), dr.GetString(1), dr.GetInt32(2), Convert.ToInt32(dr.GetValue(3))));
				}
				dr.Close();
                // for each old type find the old group it belonged to and use the matching new group as parent
				{
					// For example, with oldG holding groups 7 and 9 and newG holding 40 and 41, a
					// type whose GroupID is 9 is created under group 41.
					int i = 0;
					int newGId = 0;

                    // old - new group pair
					// loop through old types here
					foreach (types oType in oldT)
					{
						// Both queries share the same joins and filter, so each type's old group
						// is in oldG and a match is found.
						i = 0;
						// get id of group and try and find it in group list
						foreach(BeldeRen.BaseClasses.BaseObject o in oldG)
						{
							if(o.ID == oType.GroupID)
							{
								newGId = (int)newG[i];
							}
							i++;
						}
						// create new type
						cmd.CommandText = string.Format("INSERT INTO PARAGRAPH_TYPE (NAME,PARAGRAPH_GROUP_ID,DELIVER) VALUES(@NAME,{0},{1})", newGId, oType.Deliver);
						cmd.Parameters.Clear();
						cmd.Parameters.AddWithValue("@NAME", oType.Name);
						cmd.ExecuteNonQuery();
						cmd.Parameters.Clear();
						
						// get id of new type
						cmd.CommandText = string.Format("SELECT @@IDENTITY");
						// Identity of the type inserted just above, read before any other insert
						// on this command.
						int newTypeId = Convert.ToInt32(cmd.ExecuteScalar());

						// update paragaphs accordingly
						cmd.CommandText = string.Format("UPDATE PARAGRAPH SET PARAGRAPH_TYPE_ID = {0} WHERE PROJECT_ID = {1} AND PARAGRAPH_TYPE_ID = {2}", newTypeId, newProject.ID, oType.ID);
						cmd.ExecuteNonQuery();

					}
				}
				// Any exception from the steps above goes up to Copy, which rolls the transaction
				// back.
				return newProject;
			
			}

        }
}
