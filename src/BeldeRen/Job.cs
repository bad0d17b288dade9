/*
 * Reads, creates, imports and deletes job rows in CDB_JOB with hand-built SQL, and builds
 * WHERE-clause fragments to filter them. JobList fills its item list with every job or with the
 * jobs that match a CDBFilter. The filter's FilterSQL joins AND-prefixed fragments, which go after
 * a fixed "CDB_JOB_ID > 0" condition. Import runs in one serializable transaction and makes one
 * job per equipment location found in a project's headings, then copies equipment and priced items
 * under each job. Job reads and writes single CDB_JOB columns through base-class helpers, and
 * Delete removes the job's equipment, copies the row to CDB_JOB_HISTORY, then deletes it.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen {

  /// <summary>
  /// Collection of Job objects kept in the base class's m_Items, with typed access and database
  /// loading, importing and creation.
  /// </summary>
  public class JobList : BeldeRen.BaseClasses.BaseCollection {

    /// <summary>
    /// Casts the stored entry at this position to Job.
    /// </summary>
    public Job this[int index] { 
      get { return (Job)m_Items[index]; }
    }

    /// <summary>
    /// Hides the base lookups so callers get a Job back, by casting the base result.
    /// </summary>
    new public Job ItemByID(string Name) 
    {
      return (Job)base.ItemByID(Name);
    }

    new public Job ItemByID(int ID)
    {
      return (Job)base.ItemByID(ID); 
    }

    /// <summary>
    /// Stores the user context ID that Import writes into UPDATE_USER_ID and UPDATE_BY.
    /// </summary>
    public JobList(int iUserContextID) : base()
		{
      base.ContextUserID = iUserContextID;
      
    }

    public JobList(int iUserContextID, bool Preload)
    {
      base.ContextUserID = iUserContextID;
      // With Preload true the list is filled with every job at once.
      if (Preload) 
        Load();

    }
    /// <summary>
    /// Clears the list, then adds one Job per CDB_JOB row, built from its ID and NAME, and returns
    /// the count. Errors are traced and not thrown, so a failure part way through returns only the
    /// rows read before it. A NULL NAME makes GetString throw, which ends the loop the same way.
    /// </summary>
    public int Load()
    {
      base.Clear();
      SqlCommand cmd = new SqlCommand();
      try
      {
        
        cmd.Connection = new SqlConnection();
        cmd.Connection.ConnectionString = Globals.ConnectionString;
        cmd.Connection.Open();
        cmd.CommandText = "SELECT CDB_JOB_ID, NAME FROM CDB_JOB";
        SqlDataReader SQLDR = cmd.ExecuteReader();
        while (SQLDR.Read())
          m_Items.Add(new Job((int)SQLDR.GetSqlInt32(0),SQLDR.GetString(1) ));
        SQLDR.Close();
      }
      catch (Exception ex)
      {
        Debug.Trace(ex.Message);
      }
      finally
      {
        // The connection is closed whether or not the query worked.
        cmd.Connection.Close();
        cmd = null;
      }
      return m_Items.Count;
    }

    /// <summary>
    /// Same as Load() but narrowed by a filter. UNIT is left-joined on VENDOR_ID so that
    /// SupplierLocationSQL can test UNIT.COUNTRY_ID. The always-true "CDB_JOB_ID &gt; 0" lets every
    /// filter fragment begin with AND. A null Filter throws inside the try, so it is traced and 0
    /// is returned with the list cleared.
    /// </summary>
    public int Load(CDBFilter Filter)
    {
      base.Clear();
      SqlCommand cmd = new SqlCommand();
      try
      {

        cmd.Connection = new SqlConnection();
        cmd.Connection.ConnectionString = Globals.ConnectionString;
        cmd.Connection.Open();
        cmd.CommandText = string.Format("SELECT CDB_JOB_ID, CDB_JOB.NAME FROM CDB_JOB LEFT OUTER JOIN UNIT ON UNIT.UNIT_ID = CDB_JOB.VENDOR_ID WHERE CDB_JOB.CDB_JOB_ID > 0 {0}", Filter.FilterSQL);
        SqlDataReader SQLDR = cmd.ExecuteReader();
        while (SQLDR.Read())
          m_Items.Add(new Job((int)SQLDR.GetSqlInt32(0), SQLDR.GetString(1)));
        SQLDR.Close();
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
      return m_Items.Count;
    }

    /// <summary>
    /// Finds the distinct equipment locations of all equipment whose items have headings in the
    /// project, then creates one job per location by calling the overload below on the same command
    /// and transaction. With two or more locations, every job gets the turnkey note as its
    /// description. Locations {3, 7} give two jobs that both carry the note, one location gives one
    /// job with an empty description, and none gives no jobs.
    /// </summary>
    private void Import(SqlCommand cmd, int iiSpecProjectID, decimal dExchangeRate)
    {
      cmd.CommandText =
        string.Format(@"SELECT DISTINCT dbo.CDB_EQUIPMENT.CDB_EQUIPMENT_LOCATION_ID
            FROM dbo.CDB_EQUIPMENT INNER JOIN
                dbo.CDB_ITEM ON dbo.CDB_EQUIPMENT.CDB_EQUIPMENT_ID = dbo.CDB_ITEM.CDB_EQUIPMENT_ID INNER JOIN
                dbo.HEADING ON dbo.CDB_ITEM.CDB_ITEM_ID = dbo.HEADING.CDB_ITEM_ID
            WHERE (dbo.HEADING.PROJECT_ID = {0})",
          iiSpecProjectID);
      SqlDataReader SQLDR = cmd.ExecuteReader();
      ArrayList aLoc = new ArrayList();
      while (SQLDR.Read())
        aLoc.Add(Convert.ToInt32(SQLDR.GetValue(0)));
      SQLDR.Close();

      String strDesc = "";
      if (aLoc.Count > 1)
        strDesc = "NOTE: This item was supplied as a turnkey project, please take this into consideration when viewing the complete cost.";

      foreach (int iLocationID in aLoc)
        Import(cmd, iiSpecProjectID, dExchangeRate, iLocationID, strDesc);
    }

    /// <summary>
    /// Inserts one CDB_JOB row for one location, then its job equipment and equipment items, all on
    /// the caller's command so that they share its transaction.
    /// </summary>
    private void Import(SqlCommand cmd, int iiSpecProjectID, decimal dExchangeRate, int iLocationID, string strDescription)
    {
      // JOB_NUMBER is the project's TENDER_ID and NAME is the project name, each followed by "-"
      // and the location name. The currency is the first one flagged DEFAULT, and SITE and
      // COUNTRY_ID come from a linked unit with UNIT_TYPE_ID 1. TOP (1) has no ORDER BY, so which
      // such unit is used is not fixed. The text of Globals.SqlTimeZoneOffset is put in directly
      // as the UPDATE_DATE expression.
      cmd.CommandText =
        string.Format(@"INSERT INTO [CDB_JOB]
            ([JOB_NUMBER],[SITE],[PROJECT_ID],[NAME],[JOBDATE],[CURRENCY_ID],[EXCHANGERATE],[UPDATE_DATE],[UPDATE_USER_ID], [VENDOR_ID], [COUNTRY_ID], [DESCRIPTION])
            SELECT TOP (1) dbo.PROJECT.TENDER_ID + '-' + (SELECT NAME FROM CDB_EQUIPMENT_LOCATION WHERE CDB_EQUIPMENT_LOCATION_ID = {4}) AS JOB_NUMBER, dbo.UNIT.NAME AS SITE, dbo.PROJECT.PROJECT_ID, dbo.PROJECT.NAME + '-' + (SELECT NAME FROM CDB_EQUIPMENT_LOCATION WHERE CDB_EQUIPMENT_LOCATION_ID = {4}) AS NAME, 
            dbo.PROJECT.AWARDED_DATE AS JOBDATE, (SELECT TOP 1 CURRENCY_ID FROM CURRENCY WHERE CURRENCY.[DEFAULT] = 1) AS CURRENCY_ID, {0} AS EXCHANGERATE, {5} AS UPDATE_DATE, 
            {1} AS UPDATE_USER_ID, PROJECT.VENDOR_UNIT_ID AS VENDOR_ID, UNIT.COUNTRY_ID AS COUNTRY_ID, '{3}' AS [DESCRIPTION] FROM dbo.PROJECT INNER JOIN
            dbo.UNIT_PROJECT_LINK ON dbo.PROJECT.PROJECT_ID = dbo.UNIT_PROJECT_LINK.PROJECT_ID INNER JOIN
            dbo.UNIT ON dbo.UNIT_PROJECT_LINK.UNIT_ID = dbo.UNIT.UNIT_ID
            WHERE (dbo.PROJECT.PROJECT_ID = {2}) AND (dbo.UNIT.UNIT_TYPE_ID = 1)", dExchangeRate, base.ContextUserID, iiSpecProjectID, strDescription, iLocationID, Globals.SqlTimeZoneOffset);

      cmd.ExecuteNonQuery();
      // @@IDENTITY is read on the same connection straight after the insert, giving the new job's
      // ID for the child rows below.
      cmd.CommandText = "SELECT @@IDENTITY";
      int iJobID = Convert.ToInt32(cmd.ExecuteScalar());

      // Returns distinct pairs of equipment and parent heading at this location, so equipment that
      // sits under two parent headings gives two pairs and two job equipment rows.
      cmd.CommandText = string.Format(@"SELECT DISTINCT dbo.CDB_EQUIPMENT.CDB_EQUIPMENT_ID, dbo.HEADING.PARENT_ID
            FROM dbo.CDB_EQUIPMENT INNER JOIN
                dbo.CDB_ITEM ON dbo.CDB_EQUIPMENT.CDB_EQUIPMENT_ID = dbo.CDB_ITEM.CDB_EQUIPMENT_ID INNER JOIN
                dbo.HEADING ON dbo.CDB_ITEM.CDB_ITEM_ID = dbo.HEADING.CDB_ITEM_ID
            WHERE (dbo.HEADING.PROJECT_ID = {0}) AND CDB_EQUIPMENT.CDB_EQUIPMENT_LOCATION_ID = {1}", iiSpecProjectID, iLocationID);

      // This list is a list of all the dry hopper equipment items (lists of all items, etc)
      ArrayList al = new ArrayList();
      SqlDataReader SQLDR = cmd.ExecuteReader();
      while (SQLDR.Read())
        al.Add(new importItem(Convert.ToInt32(SQLDR.GetValue(0)), Convert.ToInt32(SQLDR.GetValue(1))));
      SQLDR.Close();

      // Each pair becomes one CDB_JOB_EQUIPMENT row with QTY 1 and a parameter ID defaulting to 0.
      // Its new identity is then used as the parent of the item rows.
      foreach (importItem i in al)
      {
        cmd.CommandText = string.Format("INSERT INTO CDB_JOB_EQUIPMENT (NAME, CDB_JOB_ID, CDB_EQUIPMENT_ID, QTY, CDB_PARAMETER_ID) SELECT NAME, {0}, {1}, 1, ISNULL(CDB_PARAMETER_ID, 0) FROM CDB_EQUIPMENT WHERE CDB_EQUIPMENT_ID = {1}", iJobID, i.ItemID);
        cmd.ExecuteNonQuery();

        // Get the equipment items we just inserted
        cmd.CommandText = "SELECT @@IDENTITY";
        int iEquipmentID = Convert.ToInt32(cmd.ExecuteScalar());

        // Save all the non-dry hopper items as pink items in the Job Equipment Items panel
        cmd.CommandText = string.Format(@"INSERT INTO CDB_EQUIPMENT_ITEM (CDB_JOB_EQUIPMENT_ID, QTY, NAME) SELECT {0}, 0, [NAME] FROM CDB_ITEM WHERE CDB_EQUIPMENT_ID = {1} AND CDB_ITEM_ID NOT IN (SELECT dbo.CDB_ITEM.CDB_ITEM_ID
                                                FROM dbo.CDB_ITEM INNER JOIN
                                                dbo.HEADING ON dbo.CDB_ITEM.CDB_ITEM_ID = dbo.HEADING.CDB_ITEM_ID
                                                WHERE (dbo.CDB_ITEM.CDB_EQUIPMENT_ID = {1}) AND (dbo.HEADING.PROJECT_ID = {2}) AND (dbo.HEADING.PARENT_ID = {3}))", iEquipmentID, i.ItemID, iiSpecProjectID, i.ParentHeadingID);
        // Catalogue items of this equipment that have no heading under this parent in the project
        // are added with QTY 0 and no price.
        cmd.ExecuteNonQuery();

        // Get the headings for this equipoment item
        ArrayList al2 = new ArrayList();
        // Item IDs that do have a heading under this parent, in CDB_ITEM_ID order so that the
        // priced rows are inserted in that order.
        cmd.CommandText = string.Format(@"SELECT dbo.CDB_ITEM.CDB_ITEM_ID
                                                FROM dbo.CDB_ITEM INNER JOIN
                                                dbo.HEADING ON dbo.CDB_ITEM.CDB_ITEM_ID = dbo.HEADING.CDB_ITEM_ID
                                                WHERE (dbo.CDB_ITEM.CDB_EQUIPMENT_ID = {0}) AND (dbo.HEADING.PROJECT_ID = {1}) AND (dbo.HEADING.PARENT_ID = {2}) ORDER BY CDB_ITEM_ID", i.ItemID, iiSpecProjectID, i.ParentHeadingID);

        SQLDR = cmd.ExecuteReader();
        while (SQLDR.Read())
          al2.Add(Convert.ToInt32(SQLDR.GetValue(0)));
        SQLDR.Close();

        foreach (int itm in al2)
        {
          // For each item, copies the first accepted response from the project's vendor. QTY is
          // UNITS, or 0 when it is null, and UNITPRICE is PRICE divided by the exchange rate. A
          // PRICE of 250 at rate 1.25 stores 200. An item with no accepted response inserts
          // nothing. A rate of 0 makes SQL Server raise divide-by-zero, which fails the import.
          cmd.CommandText = string.Format(
                      @"INSERT INTO [CDB_EQUIPMENT_ITEM]
                               ([NAME]
                               ,[CDB_JOB_EQUIPMENT_ID]
                               ,[QTY]
                               ,[UNITPRICE]
                               ,[UPDATE_TIME]
                               ,[UPDATE_BY]) 
                          SELECT TOP (1) 
                               CDB_ITEM.NAME
                               ,{0} AS CDB_JOB_EQUIPMENT_ID
                               ,ISNULL(dbo.RESPONSE.UNITS, 0) AS QTY
                               ,ISNULL(RESPONSE.PRICE,0)/{1} AS UNITPRICE
                               ,{6} AS UPDATE_TIME
                               ,{2} AS UPDATE_BY
                                FROM dbo.RESPONSE INNER JOIN
                                     dbo.HEADING ON dbo.RESPONSE.HEADING_ID = dbo.HEADING.HEADING_ID INNER JOIN
                                     dbo.PROJECT ON dbo.HEADING.PROJECT_ID = dbo.PROJECT.PROJECT_ID AND dbo.RESPONSE.VENDOR_ID = dbo.PROJECT.VENDOR_UNIT_ID LEFT OUTER JOIN
                                     dbo.CDB_ITEM ON dbo.HEADING.CDB_ITEM_ID = dbo.CDB_ITEM.CDB_ITEM_ID
                                WHERE (dbo.PROJECT.PROJECT_ID = {3}) AND (dbo.RESPONSE.ACCEPT IS NOT NULL) AND (ISNULL(dbo.HEADING.CDB_ITEM_ID, 0) = {4}) AND (dbo.HEADING.PARENT_ID = {5})", iEquipmentID, dExchangeRate, base.ContextUserID, iiSpecProjectID, itm, i.ParentHeadingID, Globals.SqlTimeZoneOffset);
          cmd.ExecuteNonQuery();
        }
      }
    }

    /// <summary>
    /// Opens a connection and a serializable transaction and runs the whole import inside it. It
    /// commits only if every statement succeeds. Opening the connection or starting the transaction
    /// happens before the try, so a failure there propagates as it is.
    /// </summary>
    public void Import(int iiSpecProjectID, decimal dExhangeRate)
    {
      SqlConnection Connection = new SqlConnection();
      Connection.ConnectionString = Globals.ConnectionString;
      SqlCommand cmd = new SqlCommand();

      cmd.Connection = Connection;
      Connection.Open();
      SqlTransaction SQLT = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
      cmd.Transaction = SQLT;
      try
      {
        Import(cmd, iiSpecProjectID, dExhangeRate);
        cmd.Transaction.Commit();
      }
      catch (Exception ex)
      {
        try
        {
          // Errors from the rollback itself are swallowed so that the original failure is the one
          // reported.
          cmd.Transaction.Rollback();
        }
        catch
        {
          // Do nothing....
        }
        // The message is the SQL of the statement that failed and the inner exception is the
        // cause. The connection is closed in finally either way.
        throw new Exception(cmd.CommandText, ex);
      }
      finally
      {
        Connection.Close();
        cmd.Dispose();
      }
    }

    /// <summary>
    /// Inserts a placeholder named 'NEW JOB' with currency 0 and rate 0. Errors go to
    /// m_StatusMessage and are not thrown. After a failure the result is null.
    /// </summary>
    public Job Add()
    {
      SqlConnection Connection = new SqlConnection();
      Connection.ConnectionString = Globals.ConnectionString;
      SqlCommand cmd = new SqlCommand();
      cmd.Connection = Connection;
      Connection.Open();
      try
      {
        // The new row is a 'NEW JOB' placeholder whose update and job dates both use the
        // Globals.SqlTimeZoneOffset expression, stamped with this list's user context.
        cmd.CommandText = string.Format("INSERT INTO CDB_JOB (NAME, UPDATE_DATE, JOBDATE, CURRENCY_ID, EXCHANGERATE, UPDATE_USER_ID) VALUES('NEW JOB'," + Globals.SqlTimeZoneOffset + ", " + Globals.SqlTimeZoneOffset + ", 0, 0, {0})", m_UserContextID);
        cmd.ExecuteNonQuery();
        cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
        int ID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
        // The Job is built from the ID and user context only, and its columns are read later
        // through the base-class helpers.
        m_Items.Add(new Job(ID, m_UserContextID));
      }
      catch (Exception ex)
      {
        // The status message holds the error text followed by the SQL that was running.
        m_StatusMessage = ex.Message + ": " + cmd.CommandText;
        Connection.Close();
        return null;
      }
      Connection.Close();
      cmd = null;
      Connection = null;
      // After a successful insert the new Job is the last item, so that item is returned.
      if (m_Items.Count > 0)
        return (Job)m_Items[m_Items.Count - 1];
      else
        return null;

    }
  }

	/// <summary>
	/// One CDB_JOB row, identified by the base-class ID. Each property reads or writes a single
	/// column through the base-class helpers, and a few derived properties query related rows.
	/// </summary>
	public class Job : BeldeRen.BaseClasses.BaseObject
  {
    /// <summary>
    /// Created empty in both constructors and filled lazily by the JobAttachments property.
    /// </summary>
    internal JobAttachments m_pJobAttachments;
    internal JobList m_Joblist;

    /// <summary>
    /// Created on the first read of Attachments.
    /// </summary>
    private Attachments m_Attachments;

		public Job(int ID, int iUserContextID):base(ID, iUserContextID)
		{
      m_pJobAttachments = new JobAttachments(this, false);
		}

    public Job(int ID, string Name)
      : base(ID, Name)
    {
      m_pJobAttachments = new JobAttachments(this, false);
    }

    public JobAttachments JobAttachments
		{
			get
			{
				// It reloads whenever the list is empty, so for a job with no attachments every
				// read calls Load again.
				if (m_pJobAttachments.Count == 0) 
					m_pJobAttachments.Load();
				return m_pJobAttachments;
			}
		}

    /// <summary>
    /// Copies this job's current row into CDB_JOB_HISTORY with INSERT…SELECT. A missing row inserts
    /// nothing. It runs on its own connection, outside any transaction the caller holds, and stores
    /// errors in m_StatusMessage without throwing.
    /// </summary>
    public void CopyToHistory()
    {
      SqlConnection Connection = new SqlConnection();

      Connection.ConnectionString = Globals.ConnectionString;
      SqlCommand cmd = new SqlCommand();
      cmd.Connection = Connection;
      Connection.Open();
      try
      {
				cmd.CommandText = string.Format("INSERT INTO CDB_JOB_HISTORY(CDB_JOB_ID, JOB_NUMBER, SITE, PROJECT_ID, NAME, JOBDATE, CURRENCY_ID, EXCHANGERATE, UPDATE_DATE, UPDATE_USER_ID, DESCRIPTION, VENDOR_ID, COUNTRY_ID) SELECT CDB_JOB_ID, JOB_NUMBER, SITE, PROJECT_ID, NAME, JOBDATE, CURRENCY_ID, EXCHANGERATE, UPDATE_DATE, UPDATE_USER_ID, DESCRIPTION, VENDOR_ID, COUNTRY_ID FROM CDB_JOB WHERE CDB_JOB_ID = {0}", ID);
        cmd.ExecuteNonQuery();
      }
      catch (Exception ex)
      {
        m_StatusMessage = ex.Message + ": " + cmd.CommandText;
      }
      Connection.Close();
      cmd = null;
      Connection = null;
    }

    public string Description
    {
      get
      {
        return base.GetStringProperty("DESCRIPTION", "CDB_JOB");
      }
      set
      {
        base.UpdateField("DESCRIPTION", "CDB_JOB", value);
      }
    }

    /// <summary>
    /// Runs Delete(cmd) in a serializable transaction and commits only when it returns true. On
    /// false it rolls back and returns false. On an exception it rolls back and throws a new
    /// exception whose message is the last SQL text.
    /// </summary>
    public bool Delete() 
    {
      bool Result = false;
      SqlCommand cmd = new SqlCommand();
      try
      {
        SqlConnection Connection = new SqlConnection();
        Connection.ConnectionString = Globals.ConnectionString;
        cmd.Connection = Connection;
        Connection.Open();
        SqlTransaction SQLT = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
        cmd.Transaction = SQLT;
        Result = Delete(cmd);
        if (Result)
          cmd.Transaction.Commit();
        else
          cmd.Transaction.Rollback();
      }
      catch (Exception ex)
      {
        cmd.Transaction.Rollback();
        throw new Exception(cmd.CommandText, ex);
      }
      finally
      {
        cmd.Connection.Close();
        cmd.Dispose();
      }
      return Result;
    }

    /// <summary>
    /// Deletes each job equipment entry first and returns false at the first one that fails, before
    /// any history copy or job delete. Only after all of them succeed is the row copied to history
    /// and then deleted on the caller's command. The catch only rethrows.
    /// </summary>
    internal bool Delete(SqlCommand cmd)
    {
      try
      {
        JobEquipmentList JEL = new JobEquipmentList(true, ID);
        foreach (JobEquipment je in JEL)
          if (!je.Delete())
            return false;

        CopyToHistory();
        cmd.CommandText = string.Format("DELETE CDB_JOB WHERE CDB_JOB_ID = {0}", ID);
        cmd.ExecuteNonQuery();
      }
      catch
      {
        throw;
      }
      return true;
    }

    public string Name {
      get {
        return base.GetStringProperty("NAME", "CDB_JOB");
      }
      set {
        base.UpdateField("NAME", "CDB_JOB", value);
      }
    }

    public string JobNumber {
      get {
        return base.GetStringProperty("JOB_NUMBER", "CDB_JOB");
      }
      set {
        base.UpdateField("JOB_NUMBER", "CDB_JOB", value);
      }
    }

    public string Site
    {
      get
      {
        return base.GetStringProperty("SITE", "CDB_JOB");
      }
      set
      {
        base.UpdateField("SITE", "CDB_JOB", value);
      }
    }

    public int ProjectID
    {
      get
      {
        return base.GetIntProperty("PROJECT_ID", "CDB_JOB");
      }
      set
      {
        base.UpdateField("PROJECT_ID", "CDB_JOB", value);
      }
    }

    public int SupplierID
    {
      get
      {
        return base.GetIntProperty("VENDOR_ID", "CDB_JOB");
      }
      set
      {
        base.UpdateField("VENDOR_ID", "CDB_JOB", value);
      }
    }

    public int ParameterID
    {
      get
      {
        return base.GetIntProperty("CDB_PARAMETER_ID", "CDB_JOB");
      }
      set
      {
        base.UpdateField("CDB_PARAMETER_ID", "CDB_JOB", value);
      }
    }

    public string Supplier
    {
      get
      {
        // A VENDOR_ID of 0 shows "Not specified". Otherwise the name comes from BusinessUnit by
        // way of SupplierID, which reads VENDOR_ID again.
        int i = base.GetIntProperty("VENDOR_ID", "CDB_JOB");
        if (i == 0)
          return "Not specified";

        return BusinessUnit.GetName(SupplierID);
      }
    }

    public int CountryID
    {
      get
      {
        return base.GetIntProperty("COUNTRY_ID", "CDB_JOB");
      }
      set
      {
        base.UpdateField("COUNTRY_ID", "CDB_JOB", value);
      }
    }




    public Attachments Attachments
    {
      get
      {
        // The first read constructs with true. Later reads reload through LoadJobAttachments
        // whenever the list is empty.
        if (m_Attachments == null)
          m_Attachments = new Attachments(this, true);
        else
          if (m_Attachments.Count == 0)
            m_Attachments.LoadJobAttachments(base.ID);

        return m_Attachments;
      } 
    }

		public string elreNoTender
		{
			get
			{
				// A job linked to a project shows that project's name, which costs a load of the
				// Project. Otherwise it shows the base-page string for the "NoiSpecRef" key.
				if (ProjectID > 0)
				{
					Project p = new Project(ProjectID, m_UserContextID);
					return p.Name;
				}
				else
					return Globals.GetBasePageString("NoiSpecRef");
			}
		}

    public decimal Capacity
    {
      get
      {
        return base.GetDecimalProperty("PARAMETER_VALUE", "CDB_JOB");
      }
      set
      {
        base.UpdateField("PARAMETER_VALUE", "CDB_JOB", value);
      }
    }

    public decimal CompleteCost
    {
      get
      {
        return base.GetDecimalProperty("COMPLETE_COST", "CDB_JOB");
      }
      set
      {
        base.UpdateField("COMPLETE_COST", "CDB_JOB", value);
      }
    }

    public decimal TotalCost
    {
      get
      {
        // Sums QTY × UnitPrice over the job's equipment, loaded fresh on every read. Math.Round
        // uses banker's rounding, so 3 × 1.5 plus 1 × 0.125 gives 4.625, which shows as 4.62.
        JobEquipmentList jl = new JobEquipmentList(true, ID);
        decimal TotalCost = 0;
        foreach (JobEquipment je in jl)
          TotalCost = TotalCost + (je.QTY * je.UnitPrice);

        return Math.Round(TotalCost, 2);
      }
    }

    public DateTime JobDate
    {
      get
      {
        return base.GetDateProperty("JOBDATE", "CDB_JOB");
      }
      set
      {
        base.UpdateField("JOBDATE", "CDB_JOB", value);
      }
    }

    public string getCurrencySymbol
    {
      get
      {
        return Currency.GetSymbol(this.CurrencyID);
      }
    }

    /// <summary>
    /// Static lookup by job ID that needs no Job instance. ISNULL turns a missing job or currency
    /// into an empty string, and any error is swallowed, which also gives an empty string.
    /// </summary>
    public static string GetCurrencySymbol(int iJobID)
    {
      SqlConnection Connection = new SqlConnection();

      Connection.ConnectionString = Globals.ConnectionString;
      SqlCommand cmd = new SqlCommand();
      cmd.Connection = Connection;
      Connection.Open();
      string strCurrencySymbol = "";
      try
      {
        cmd.CommandText = string.Format(@"SELECT ISNULL((SELECT CURRENCY.SYMBOL FROM CURRENCY INNER JOIN CDB_JOB ON 
CDB_JOB.CURRENCY_ID = CURRENCY.CURRENCY_ID WHERE CDB_JOB.CDB_JOB_ID = {0}),'') AS CURRENCYSYMBOL", iJobID);
        strCurrencySymbol = cmd.ExecuteScalar().ToString();
      }
      catch (Exception)
      {
      }
      finally
      {
        Connection.Close();
        cmd = null;
        Connection = null;
      }
      return strCurrencySymbol;
    }

    public string TotalCostString
    {
      get
      {
        // A three-section custom format for positive, negative and zero values with the symbol as
        // a prefix. With "$" and comma grouping, 1234.5 gives "$1,234.50", -3 gives "-$3.00" and 0
        // gives "$0.00".
        return TotalCost.ToString(string.Format("{0}#,##0.00;-{0}#,##0.00;{0}0.00", getCurrencySymbol));
      }
    }

    public string CompleteCostString
    {
      get
      {
        // Same format as TotalCostString, applied to the stored COMPLETE_COST.
        return CompleteCost.ToString(string.Format("{0}#,##0.00;-{0}#,##0.00;{0}0.00", getCurrencySymbol));
      }
    }

    public int CurrencyID
    {
      get
      {
        return base.GetIntProperty("CURRENCY_ID", "CDB_JOB");
      }
      set
      {
        base.UpdateField("CURRENCY_ID", "CDB_JOB", value);
      }
    }

    public decimal ExchangeRate
    {
      get
      {
        return base.GetDecimalProperty("EXCHANGERATE", "CDB_JOB");
      }
      set
      {
        base.UpdateField("EXCHANGERATE", "CDB_JOB", value);
      }
    }

    public DateTime UpdateDate
    {
      get
      {
        return base.GetDateProperty("UPDATE_DATE", "CDB_JOB");
      }
      set
      {
        base.UpdateField("UPDATE_DATE", "CDB_JOB", value);
      }
    }

    public string JobDateString
    {
      get
      {
        // The month abbreviation follows the current culture.
        return this.JobDate.ToString("dd MMM yyyy");
      }
    }

    public string UpdateDateString
    {
      get
      {
          return this.UpdateDate.ToString("dd MMM yyyy HH:mm");
      }
    }

    public int UpdateUserID
    {
      get
      {
        return base.GetIntProperty("UPDATE_USER_ID", "CDB_JOB");
      }
      set
      {
        base.UpdateField("UPDATE_USER_ID", "CDB_JOB", value);
      }
    }
  }

  /// <summary>
  /// Holds search criteria and turns each set criterion into a SQL fragment starting with " AND ".
  /// The fragments are meant for the Load(Filter) query, which has CDB_JOB and UNIT in scope.
  /// </summary>
  public class CDBFilter
  {
    private string m_SearchString;
    private DateTime m_PublicationDate;
    private DateTime m_PublicationDateTo;
    private string m_PublicationDateRange;
    private string m_Brewery;
    private int m_BreweryLocation;
    private int m_SupplierID;
    private int m_SupplierLocation;
    private int m_UserID;

    /// <summary>
    /// The only comparison operators that the single-date branch of GetDateFilter will put into
    /// SQL. Any other value gives no date condition.
    /// </summary>
    private static readonly string[] m_DateOperators = new string[] { "<", ">", "<=", ">=", "<>", "!=" };

    /// <summary>
    /// Zero or MinValue means "not set" for the numeric and date criteria, and "=" makes a set date
    /// match one whole day.
    /// </summary>
    public CDBFilter(int iUserID)
    {
      m_UserID = iUserID;
      m_SearchString = "";
      m_PublicationDate = DateTime.MinValue;
      m_PublicationDateTo = DateTime.MinValue;
      m_PublicationDateRange = "=";
      m_Brewery = "";
      m_BreweryLocation = 0;
      m_SupplierID = 0;
      m_SupplierLocation = 0;
    }

    /// <summary>
    /// Doubles each single quote so a value stays inside its SQL string literal, so it's becomes
    /// it''s. Null gives an empty string.
    /// </summary>
    private static string SqlQuote(string Value)
    {
      return Value == null ? "" : Value.Replace("'", "''");
    }

    /// <summary>
    /// Fragments are joined in a fixed order. Each is empty when its criterion is unset, except
    /// BrewerySQL.
    /// </summary>
    public string FilterSQL
    {
      get
      {
        StringBuilder Result = new StringBuilder();
        Result.Append(this.SearchStringSQL);
        Result.Append(this.BrewerySQL);
        Result.Append(this.BreweryLocationSQL);
        Result.Append(this.SupplierSQL);
        Result.Append(this.SupplierLocationSQL);
        Result.Append(this.PublicationDateSQL);
        return Result.ToString();
      }
    }

    /// <summary>
    /// Only the year, month and day of each date are used, written as yyyy-mm-dd for CONVERT style
    /// 120, so any time of day is ignored. An unset start date gives no condition.
    /// </summary>
    private string GetDateFilter(string Field, DateTime dtStart, string compare, DateTime dtEnd)
    {
      if (dtStart == DateTime.MinValue)
        return "";

      string Result = "";
      if (compare == "><")
      {
        // "><" needs both dates and is inclusive at midnight on both ends, so a time later on the
        // end date falls outside. With no end date it adds nothing.
        if (dtEnd != DateTime.MinValue)
          Result = string.Format(
            @" AND ((CDB_JOB.{0} >= CONVERT(datetime,'{1}-{2:00}-{3:00}',120)) AND (CDB_JOB.{0} <= CONVERT(datetime,'{4}-{5:00}-{6:00}',120))) "
          , Field, dtStart.Year, dtStart.Month, dtStart.Day, dtEnd.Year, dtEnd.Month, dtEnd.Day);
      }
      else
        if (compare == "=")
        {
          // "=" covers the start day from midnight up to, but not including, the next midnight.
          Result = string.Format(
            @" AND ((CDB_JOB.{0} >= CONVERT(datetime,'{1}-{2:00}-{3:00}',120)) AND (CDB_JOB.{0} < DATEADD(day, 1, CONVERT(datetime,'{1}-{2:00}-{3:00}',120))))"
                , Field, dtStart.Year, dtStart.Month, dtStart.Day);
        }
        else
          if (Array.IndexOf(m_DateOperators, compare) >= 0)
          Result = string.Format(
            @" AND (CDB_JOB.{0} {1} CONVERT(datetime,'{2}-{3:00}-{4:00}',120)) "
          , Field, compare, dtStart.Year, dtStart.Month, dtStart.Day);
      return Result;
    }

    public string PublicationDateSQL
    {
      get
      {
        return GetDateFilter("JOBDATE", PublicationDate, PublicationDateRange, PublicationDateTo);
      }
    }

    public string SearchStringSQL
    {
      get
      {
        // A null SearchString throws here. The constructor sets it to an empty string.
        if (SearchString.Length != 0)
        {
          StringBuilder Result = new StringBuilder();
          // Words are split on spaces and ORed across NAME, JOB_NUMBER and SITE. For
          // example, "pump tank" matches a job containing either word. Empty words are left out,
          // so two spaces in a row match nothing extra. The whole group sits in one
          // pair of parentheses so that it ANDs with the other filters.
          string[] Parts = SearchString.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
          int j = 0;
          for (int i = 0; i < Parts.Length; i++)
          {
            if (j == 0)
              Result.AppendFormat(" AND (CDB_JOB.NAME LIKE '%{0}%' OR CDB_JOB.JOB_NUMBER LIKE '%{0}%' OR CDB_JOB.SITE LIKE '%{0}%' ", SqlQuote(Parts[i]));
            else
              Result.AppendFormat(" OR CDB_JOB.NAME LIKE '%{0}%' OR CDB_JOB.JOB_NUMBER LIKE '%{0}%' OR CDB_JOB.SITE LIKE '%{0}%' ", SqlQuote(Parts[i]));
            j++;
          }
  
          // A search of only spaces leaves j at 0 and gives an empty fragment.
          if (j != 0)
            Result.Append(") ");
          
          return Result.ToString();
        }
        return "";
      }
    }

    public string BrewerySQL
    {
      get
      {
        // Only "0" turns this off. The default empty string adds SITE = '', which matches only
        // jobs with an empty site, and a null Brewery does the same through SqlQuote.
        if (Brewery == "0")
          return "";
        else
          return string.Format(" AND CDB_JOB.SITE = '{0}' ", SqlQuote(Brewery));
      }
    }

    public string BreweryLocationSQL
    {
      get
      {
        if (BreweryLocation == 0)
          return "";
        else
          return string.Format(" AND ISNULL(CDB_JOB.COUNTRY_ID,0) = {0} ", BreweryLocation);
      }
    }

    public string SupplierSQL
    {
      get
      {
        if (SupplierID == 0)
          return "";
        else
          return string.Format(" AND ISNULL(CDB_JOB.VENDOR_ID, 0) = {0} ", SupplierID);
      }
    }

    public string SupplierLocationSQL
    {
      get
      {
        if (SupplierLocation == 0)
          return "";
        else
          return string.Format(" AND UNIT.COUNTRY_ID = {0} ", SupplierLocation);
      }
    }

    public string SearchString
    {
      get
      {
        return m_SearchString;
      }
      set
      {
        m_SearchString = value;
      }
    }

    public DateTime PublicationDate
    {
      get
      {
        return m_PublicationDate;
      }
      set
      {
        m_PublicationDate = value;
      }
    }

    public DateTime PublicationDateTo
    {
      get
      {
        return m_PublicationDateTo;
      }
      set
      {
        m_PublicationDateTo = value;
      }
    }

    public string PublicationDateRange
    {
      get
      {
        return m_PublicationDateRange;
      }
      set
      {
        m_PublicationDateRange = value;
      }
    }

    public int SupplierID
    {
      get
      {
        return m_SupplierID;
      }
      set
      {
        m_SupplierID = value;
      }
    }

    public int SupplierLocation
    {
      get
      {
        return m_SupplierLocation;
      }
      set
      {
        m_SupplierLocation = value;
      }
    }
    public string Brewery
    {
      get
      {
        return m_Brewery;
      }
      set
      {
        m_Brewery = value;
      }
    }

    public int BreweryLocation
    {
      get
      {
        return m_BreweryLocation;
      }
      set
      {
        m_BreweryLocation = value;
      }
    }
  }
}
