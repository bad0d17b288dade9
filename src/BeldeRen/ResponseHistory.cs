/*
 * Loads, counts and deletes response history rows for a project and exposes one row's columns as
 * typed properties. ResponseHistories opens a new SqlConnection for each call and runs a query
 * filtered by project and vendor, and in some loads also by heading and option. It fills the
 * inherited item list with ResponseHistory objects built from each row's ID and text. Each load
 * first clears the list, stores its filters in the public fields and returns the item count. Load
 * errors are traced and swallowed, so the list keeps whatever rows were read before the failure.
 * ResponseHistory reads and writes single columns through the inherited property helpers, follows
 * foreign IDs into USER, UNIT and COMPLIANCE for display text, and loads its attachments on first
 * use.
 */
using BeldeRen.BaseClasses;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.Security;
using BeldeRen.Utils;
using System.IO;
namespace BeldeRen
{
  public class ResponseHistories : BaseCollection
  {
    public Application m_pApplication;
    /// <summary>
    /// HeadingID, ProjectID and UnitID hold the filters of the most recent load. Each load method
    /// overwrites only the fields it uses, so a field a load does not touch keeps the value from an
    /// earlier call.
    /// </summary>
    public int HeadingID;
    public int ProjectID;
    public int UnitID;

    /// <summary>
    /// Hides the base indexer so callers get a ResponseHistory without casting. The cast assumes
    /// every entry in m_Items was added as a ResponseHistory, which holds for all the load methods
    /// below.
    /// </summary>
    public new ResponseHistory this[int index]
    {
      get
      {
        return ((ResponseHistory)(this.m_Items[index]));
      }
    }
    /// <summary>
    /// Casts the base lookup result. A match that is not a ResponseHistory would throw
    /// InvalidCastException here.
    /// </summary>
    public new ResponseHistory ItemByID(string Name)
    {
      return ((ResponseHistory)(base.ItemByID(Name)));
    }
    public new ResponseHistory ItemByID(int ID)
    {
      return ((ResponseHistory)(base.ItemByID(ID)));
    }
    public ResponseHistories(int UserContextID)
      : base(UserContextID)
    {

    }
    /// <summary>
    /// Passes the arguments on as (ProjectID, UnitID, option, HeadingID). The order differs from
    /// this constructor's own parameter list, so keep the two lists in step when editing.
    /// </summary>
    public ResponseHistories(int UserContextID, bool Preload, string option, int ProjectID, int HeadingID, int UnitID)
      : base(UserContextID)
    {
      if (Preload)
      {
        LoadInternalResponses(ProjectID, UnitID, option, HeadingID);
      }
    }

    /// <summary>
    /// Same as the constructor above but without the option filter. It loads every option for the
    /// project, unit and heading.
    /// </summary>
    public ResponseHistories(int UserContextID, bool Preload, int ProjectID, int HeadingID, int UnitID)
      : base(UserContextID)
    {
      if (Preload)
      {        
        LoadInternalResponses(ProjectID, UnitID, HeadingID);
      }
    }
    /// <summary>
    /// Deletes one RESPONSE_HISTORY row by its ID. The connection is opened before the try, so a
    /// failed Open reaches the caller, while a failed DELETE is only traced.
    /// </summary>
    public void Remove(int ResponseID)
    {
      SqlConnection tsLocalConnection = new SqlConnection();
      tsLocalConnection.ConnectionString = Globals.ConnectionString;
      SqlCommand tsLocalCommand = new SqlCommand();
      tsLocalCommand.Connection = tsLocalConnection;
      tsLocalConnection.Open();
      try
      {
        tsLocalCommand.CommandText =
      "DELETE FROM RESPONSE_HISTORY " +
      "WHERE(RESPONSE_HISTORY_ID = " + ResponseID + ")";
        int Rows = tsLocalCommand.ExecuteNonQuery();
        // Exactly one deleted row clears the whole loaded list, so callers must reload to see the
        // remaining rows. Zero rows, or any other count, leaves the list as it is and sets the
        // status message with the ID appended.
        if (Rows == 1)
        {
          base.Clear();
        }
        else
        {
          m_StatusMessage = Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + ResponseID;
        }
      }
      catch (Exception ee)
      {
        Debug.Trace(ee.Message);
      }
      tsLocalConnection.Close();
      tsLocalCommand = null;
      tsLocalConnection = null;
    }
    /// <summary>
    /// Ignores UnitID and HeadingID. It first finds the current user's UNIT_ID, then loads that
    /// unit's rows for the project from RESPONSE rather than RESPONSE_HISTORY. The item IDs here
    /// are therefore RESPONSE_IDs, not history IDs.
    /// </summary>
    public int Load(int iProjectID)
    {
      ProjectID = iProjectID;
      base.Clear();
      SqlCommand tsLocalCommand = new SqlCommand();
      try
      {
        tsLocalCommand.Connection = new SqlConnection();
        tsLocalCommand.Connection.ConnectionString = Globals.ConnectionString;
        tsLocalCommand.Connection.Open();
        tsLocalCommand.CommandText =
          "SELECT UNIT_ID FROM" +
          "	[USER] WHERE USER_ID = " + m_UserContextID;
        // Stays 0 when the user row is missing. The next query then looks for VENDOR_ID = 0.
        int VendorID = 0;
        SqlDataReader tsLocalDataReader = tsLocalCommand.ExecuteReader();
        while (tsLocalDataReader.Read())
        {
          // If several rows came back, the last one read wins.
          VendorID = (tsLocalDataReader.GetSqlInt32(0)).Value;
        }
        tsLocalDataReader.Close();
        tsLocalCommand.CommandText =
          "SELECT TOP 100 PERCENT RESPONSE_ID, [TEXT] " +
          "FROM RESPONSE WHERE PROJECT_ID = " + ProjectID + " AND VENDOR_ID = " + VendorID;
        tsLocalDataReader = tsLocalCommand.ExecuteReader();
        while (tsLocalDataReader.Read())
        {
          // GetString throws on a NULL TEXT. The catch then ends the load, and the list keeps only
          // the rows added before that row.
          m_Items.Add(new ResponseHistory((tsLocalDataReader.GetSqlInt32(0)).Value,
                                      tsLocalDataReader.GetString(1)));
        }
        tsLocalDataReader.Close();
      }
      catch (Exception ee)
      {
        Debug.Trace(ee.Message);
      }
      finally
      {
        tsLocalCommand.Connection.Close();
        tsLocalCommand = null;
      }
      return m_Items.Count;
    }
    /// <summary>
    /// The vendor filter is compared against the UnitID argument. The option is matched with LIKE,
    /// so any wildcard such as % must already be in the caller's string. A null option is sent as
    /// an empty pattern rather than matching everything.
    /// </summary>
    public int LoadVendorResponses(int iProjectID, int UnitID, string option, int HeadingID)
    {
      ProjectID = iProjectID;
      this.UnitID = UnitID;
      this.HeadingID = HeadingID;
      base.Clear();
      SqlCommand tsLocalCommand = new SqlCommand();
      try
      {
        tsLocalCommand.Connection = new SqlConnection();
        tsLocalCommand.Connection.ConnectionString = Globals.ConnectionString;
        tsLocalCommand.Connection.Open();
        tsLocalCommand.CommandText =
          "SELECT TOP 100 PERCENT RESPONSE_HISTORY_ID, [TEXT] " +
          "FROM RESPONSE_HISTORY WHERE PROJECT_ID = " + ProjectID + " AND VENDOR_ID = " + this.UnitID +
          " AND HEADING_ID =" + this.HeadingID + " AND RESPONSE_OPTION LIKE @option ORDER BY UPDATE_TIME DESC";
        tsLocalCommand.Parameters.AddWithValue("@option", option ?? "");
        SqlDataReader tsLocalDataReader = tsLocalCommand.ExecuteReader();
        while (tsLocalDataReader.Read())
        {
          m_Items.Add(new ResponseHistory((tsLocalDataReader.GetSqlInt32(0)).Value,
                                      tsLocalDataReader.GetString(1)));
        }
        tsLocalDataReader.Close();
      }
      catch (Exception ee)
      {
        Debug.Trace(ee.Message);
      }
      finally
      {
        tsLocalCommand.Connection.Close();
        tsLocalCommand = null;
      }
      return m_Items.Count;
    }
    /// <summary>
    /// Same filter and ordering as LoadVendorResponses. The difference is that ISNULL turns a NULL
    /// TEXT into an empty string, so a row with no text does not stop the load.
    /// </summary>
    public int LoadInternalResponses(int iProjectID, int UnitID, string option, int HeadingID)
    {
      ProjectID = iProjectID;
      this.UnitID = UnitID;
      this.HeadingID = HeadingID;
      base.Clear();
      SqlCommand tsLocalCommand = new SqlCommand();
      try
      {
        tsLocalCommand.Connection = new SqlConnection();
        tsLocalCommand.Connection.ConnectionString = Globals.ConnectionString;
        tsLocalCommand.Connection.Open();
        tsLocalCommand.CommandText =
          "SELECT TOP 100 PERCENT RESPONSE_HISTORY_ID, ISNULL([TEXT],'') " +
          "FROM RESPONSE_HISTORY WHERE PROJECT_ID = " + ProjectID + " AND VENDOR_ID = " + this.UnitID +
          " AND HEADING_ID =" + this.HeadingID + " AND RESPONSE_OPTION LIKE @option ORDER BY UPDATE_TIME DESC";
        tsLocalCommand.Parameters.AddWithValue("@option", option ?? "");
        SqlDataReader tsLocalDataReader = tsLocalCommand.ExecuteReader();
        while (tsLocalDataReader.Read())
        {
          m_Items.Add(new ResponseHistory((tsLocalDataReader.GetSqlInt32(0)).Value,
                                      tsLocalDataReader.GetString(1)));
        }
        tsLocalDataReader.Close();
      }
      catch (Exception ee)
      {
        Debug.Trace(ee.Message);
      }
      finally
      {
        tsLocalCommand.Connection.Close();
        tsLocalCommand = null;
      }
      return m_Items.Count;
    }
    /// <summary>
    /// Drops the option filter and returns every option for the project, unit and heading, newest
    /// first. NULL text becomes an empty string, as in the overload above.
    /// </summary>
    internal int LoadInternalResponses(int iProjectID, int UnitID, int HeadingID)
    {
      ProjectID = iProjectID;
      this.UnitID = UnitID;
      this.HeadingID = HeadingID;
      base.Clear();
      SqlCommand tsLocalCommand = new SqlCommand();
      try
      {
        tsLocalCommand.Connection = new SqlConnection();
        tsLocalCommand.Connection.ConnectionString = Globals.ConnectionString;
        tsLocalCommand.Connection.Open();
        tsLocalCommand.CommandText =
          "SELECT TOP 100 PERCENT RESPONSE_HISTORY_ID, ISNULL([TEXT],'') " +
          "FROM RESPONSE_HISTORY WHERE PROJECT_ID = " + ProjectID + " AND VENDOR_ID = " + this.UnitID +
          " AND HEADING_ID =" + this.HeadingID + " ORDER BY UPDATE_TIME DESC";
        SqlDataReader tsLocalDataReader = tsLocalCommand.ExecuteReader();
        while (tsLocalDataReader.Read())
        {
          m_Items.Add(new ResponseHistory((tsLocalDataReader.GetSqlInt32(0)).Value,
                                      tsLocalDataReader.GetString(1)));
        }
        tsLocalDataReader.Close();
      }
      catch (Exception ee)
      {
        Debug.Trace(ee.Message);
      }
      finally
      {
        tsLocalCommand.Connection.Close();
        tsLocalCommand = null;
      }
      return m_Items.Count;
    }
    /// <summary>
    /// Matches LoadVendorResponses: same LIKE option filter and newest-first order. TEXT is not
    /// wrapped in ISNULL, so a NULL text stops the load at that row.
    /// </summary>
    internal int LoadHistoryResponses(int iProjectID, int UnitID, string option, int HeadingID)
    {
      ProjectID = iProjectID;
      this.UnitID = UnitID;
      this.HeadingID = HeadingID;
      base.Clear();
      SqlCommand tsLocalCommand = new SqlCommand();
      try
      {
        tsLocalCommand.Connection = new SqlConnection();
        tsLocalCommand.Connection.ConnectionString = Globals.ConnectionString;
        tsLocalCommand.Connection.Open();
        tsLocalCommand.CommandText =
          "SELECT TOP 100 PERCENT RESPONSE_HISTORY_ID, [TEXT] " +
          "FROM RESPONSE_HISTORY WHERE PROJECT_ID = " + ProjectID + " AND VENDOR_ID = " + this.UnitID +
          " AND HEADING_ID =" + this.HeadingID + " AND RESPONSE_OPTION LIKE @option ORDER BY UPDATE_TIME DESC";
        tsLocalCommand.Parameters.AddWithValue("@option", option ?? "");
        SqlDataReader tsLocalDataReader = tsLocalCommand.ExecuteReader();
        while (tsLocalDataReader.Read())
        {
          m_Items.Add(new ResponseHistory((tsLocalDataReader.GetSqlInt32(0)).Value,
                                      tsLocalDataReader.GetString(1)));
        }
        tsLocalDataReader.Close();
      }
      catch (Exception ee)
      {
        Debug.Trace(ee.Message);
      }
      finally
      {
        tsLocalCommand.Connection.Close();
        tsLocalCommand = null;
      }
      return m_Items.Count;
    }
    /// <summary>
    /// Stores the heading in HeadingID, but the query selects only by project and by the business
    /// unit of the current user. The User object is built inside the try, so a failure while
    /// building it is traced like a query error.
    /// </summary>
    public int LoadHeadingResponse(int iProjectID, int iHeadingID)
    {
      ProjectID = iProjectID;
      HeadingID = iHeadingID;
      base.Clear();
      SqlCommand tsLocalCommand = new SqlCommand();
      try
      {
        tsLocalCommand.Connection = new SqlConnection();
        tsLocalCommand.Connection.ConnectionString = Globals.ConnectionString;
        tsLocalCommand.Connection.Open();
        User tsUser = new User(m_UserContextID, "");
        tsLocalCommand.CommandText =
          "SELECT TOP 100 PERCENT RESPONSE_HISTORY_ID, [TEXT] " +
          "FROM RESPONSE_HISTORY WHERE PROJECT_ID = " + ProjectID + " AND VENDOR_ID = " + tsUser.BusinessUnit.ID;
        SqlDataReader tsLocalDataReader = tsLocalCommand.ExecuteReader();
        while (tsLocalDataReader.Read())
        {
          m_Items.Add(new ResponseHistory((tsLocalDataReader.GetSqlInt32(0)).Value,
                                      tsLocalDataReader.GetString(1)));
        }
        tsLocalDataReader.Close();
      }
      catch (Exception ee)
      {
        Debug.Trace(ee.Message);
      }
      finally
      {
        tsLocalCommand.Connection.Close();
        tsLocalCommand = null;
      }
      return m_Items.Count;
    }
    /// <summary>
    /// Stores the heading in HeadingID but filters only by project and the given unit. Rows come
    /// back in no set order because the query has no ORDER BY.
    /// </summary>
    public int LoadHeadingResponseByUnit(int iProjectID, int iHeadingID, int UnitID)
    {
      ProjectID = iProjectID;
      HeadingID = iHeadingID;
      this.UnitID = UnitID;
      base.Clear();
      SqlCommand tsLocalCommand = new SqlCommand();
      try
      {
        tsLocalCommand.Connection = new SqlConnection();
        tsLocalCommand.Connection.ConnectionString = Globals.ConnectionString;
        tsLocalCommand.Connection.Open();
        tsLocalCommand.CommandText =
          "SELECT TOP 100 PERCENT RESPONSE_HISTORY_ID, [TEXT] " +
          "FROM RESPONSE_HISTORY WHERE PROJECT_ID = " + ProjectID + "  AND VENDOR_ID = " + this.UnitID;
        SqlDataReader tsLocalDataReader = tsLocalCommand.ExecuteReader();
        while (tsLocalDataReader.Read())
        {
          m_Items.Add(new ResponseHistory((tsLocalDataReader.GetSqlInt32(0)).Value,
                                      tsLocalDataReader.GetString(1)));
        }
        tsLocalDataReader.Close();
      }
      catch (Exception ee)
      {
        Debug.Trace(ee.Message);
      }
      finally
      {
        tsLocalCommand.Connection.Close();
        tsLocalCommand = null;
      }
      return m_Items.Count;
    }

    /// <summary>
    /// Returns the VENDOR_ID of every history row in the project as a comma-separated string, in no
    /// set order and with repeats kept. For example, rows 5, 7 and 5 give "5,7,5". No rows, or a
    /// failure before the first row, gives "".
    /// </summary>
    public static string GetVendorInProject(int iProjectID)
    {
      
      SqlCommand tsLocalCommand = new SqlCommand();
      string str="";      
      try
      {
        tsLocalCommand.Connection = new SqlConnection();
        tsLocalCommand.Connection.ConnectionString = Globals.ConnectionString;
        tsLocalCommand.Connection.Open();
        tsLocalCommand.CommandText =
          " SELECT TOP 100 PERCENT VENDOR_ID FROM RESPONSE_HISTORY WHERE PROJECT_ID = " + iProjectID;          
        SqlDataReader tsLocalDataReader = tsLocalCommand.ExecuteReader();
        while (tsLocalDataReader.Read())
        {
          // An empty str marks the first value, which must not get a leading comma. A NULL
          // VENDOR_ID makes GetInt32 throw, and the catch then returns the list built so far.
          if (str == "")
          {
            int vendorID=tsLocalDataReader.GetInt32(0);
            str = vendorID.ToString();
          }
          else
          {
            str += "," + tsLocalDataReader.GetInt32(0).ToString();            
          }
                   
        }
        tsLocalDataReader.Close();
      }
      catch
      {
       
      }
      finally
      {
        tsLocalCommand.Connection.Close();
        tsLocalCommand = null;
      }
      return str;
    }

    /// <summary>
    /// Returns the latest PROM_DATE for the project and vendor. When there are no rows, MAX yields
    /// NULL and the scalar becomes DBNull. Its ToString is empty, so Convert.ToDateTime throws and
    /// the catch keeps the fallback of 1 January 1960. That text reads as 1 January under both
    /// day-first and month-first cultures.
    /// </summary>
    public static DateTime ResponseFinalDelivery(int iProjectID, int iVendorID)
    {
      DateTime dt = Convert.ToDateTime("1/1/1960");
      SqlCommand tsLocalCommand = new SqlCommand();
      try
      {
        tsLocalCommand.Connection = new SqlConnection();
        tsLocalCommand.Connection.ConnectionString = Globals.ConnectionString;
        tsLocalCommand.Connection.Open();
        tsLocalCommand.CommandText =
          "SELECT MAX(PROM_DATE) FROM RESPONSE_HISTORY WHERE PROJECT_ID = " + iProjectID + " AND VENDOR_ID = " + iVendorID;
        tsLocalCommand.ExecuteScalar();
        // The value makes a round trip through a string, so it is parsed back with the current
        // culture's date rules.
        dt = Convert.ToDateTime(tsLocalCommand.ExecuteScalar().ToString());
      }
      catch
      {        
      }
      finally
      {
        tsLocalCommand.Connection.Close();
        tsLocalCommand = null;
      }
      return dt;
    }
    /// <summary>
    /// Sum of PRICE for the vendor, rounded by Convert.ToInt32 and returned as an int. A NULL sum
    /// (no rows) ends in the catch and returns 0.
    /// </summary>
    public static int ResponseTotalPrice(int iProjectID, int iVendorID)
    {
      int price = 0;
      SqlCommand tsLocalCommand = new SqlCommand();
      try
      {
        tsLocalCommand.Connection = new SqlConnection();
        tsLocalCommand.Connection.ConnectionString = Globals.ConnectionString;
        tsLocalCommand.Connection.Open();
        tsLocalCommand.CommandText =
          "SELECT SUM(PRICE) FROM RESPONSE_HISTORY WHERE PROJECT_ID = " + iProjectID + " AND VENDOR_ID = " + iVendorID;
        tsLocalCommand.ExecuteScalar();
        price = Convert.ToInt32(tsLocalCommand.ExecuteScalar());
      }
      catch
      {
      }
      finally
      {
        tsLocalCommand.Connection.Close();
        tsLocalCommand = null;
      }
      return price;
    }

    /// <summary>
    /// Counts the project's history rows for the vendor whose COMPLIANCE_ID is 3 or 4. COUNT never
    /// returns NULL, so 0 comes back either for no matching rows or for a failed query.
    /// </summary>
    public static int ResponseNonCompliantItems(int iProjectID, int iVendorID)
    {
      int price = 0;
      SqlCommand tsLocalCommand = new SqlCommand();
      try
      {
        tsLocalCommand.Connection = new SqlConnection();
        tsLocalCommand.Connection.ConnectionString = Globals.ConnectionString;
        tsLocalCommand.Connection.Open();
        tsLocalCommand.CommandText =
          "SELECT COUNT(RESPONSE_HISTORY_ID) FROM RESPONSE_HISTORY WHERE PROJECT_ID = " + iProjectID + " AND VENDOR_ID = " + iVendorID +
          " AND (COMPLIANCE_ID = 3 OR COMPLIANCE_ID = 4)";
        price = Convert.ToInt32(tsLocalCommand.ExecuteScalar().ToString());
      }
      catch
      {
      }
      finally
      {
        tsLocalCommand.Connection.Close();
        tsLocalCommand = null;
      }
      return price;
    }
  }

  /// <summary>
  /// Wraps one RESPONSE_HISTORY row. Most properties read or write a single column by name through
  /// the inherited helpers, and nothing is cached in this class except the attachment set.
  /// </summary>
  public class ResponseHistory : BaseObject
  {
    internal ResponseAttachments m_pResponseAttachments;
    public ResponseHistory(int ID) : this(ID, "") { }
    public ResponseHistory(int ID, string Name)
      : base(ID, Name)
    {
      // The attachment set is created empty with each object. It is filled on first use through
      // the ResponseAttachments property.
      m_pResponseAttachments = new ResponseAttachments(this, false);
    }
    public ResponseAttachments ResponseAttachments
    {
      get
      {
        // Loads only while Count is 0. A response with no attachments therefore queries again on
        // every access.
        if ((m_pResponseAttachments.Count == 0))
          m_pResponseAttachments.Load();

        return m_pResponseAttachments;
      }
    }
    protected string GetGlobalString(string strKey)
    {
      // Reads a string from the BasePage global resources for the current culture. TranslatedName
      // uses it.
      return HttpContext.GetGlobalResourceObject("BasePage", strKey).ToString();
    }
    public int ProjectID
    {
      get
      {
        return GetIntProperty("PROJECT_ID", "RESPONSE_HISTORY");
      }
      set
      {
        UpdateField("PROJECT_ID", "RESPONSE_HISTORY", value);
      }
    }
    public string CurrencyFormat
    {
      get
      {
        // Builds a three-section custom numeric format for positive, negative and zero values,
        // with the currency symbol inserted into each section. With the symbol "$", 1234.5 formats
        // as "$ 1,234.50", -3 as "$-3.00" and 0 as "$ 0.00".
        return String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(CurrencyID));
      }
    }


    /// <summary>
    /// Reads RESPONSE_OPTION, the same column as Option, so the name shown for an item is its
    /// option label.
    /// </summary>
    public string Name
    {
      get
      {
        return GetStringProperty("RESPONSE_OPTION", "RESPONSE_HISTORY");

      }
    }



    public int HeadingID
    {
      get
      {
        return GetIntProperty("HEADING_ID", "RESPONSE_HISTORY");
      }
      set
      {
        UpdateField("HEADING_ID", "RESPONSE_HISTORY", value);
      }
    }

    public int CurrencyID
    {
      get
      {
        return GetIntProperty("CURRENCY_ID", "RESPONSE_HISTORY");
      }
      set
      {
        UpdateField("CURRENCY_ID", "RESPONSE_HISTORY", value, false);
      }

    }

    public System.DateTime PromDate
    {
      get
      {
        return GetDateProperty("PROM_DATE", "RESPONSE_HISTORY");
      }
      set
      {
        this.SetDate("PROM_DATE", "RESPONSE_HISTORY", value);
      }
    }
    public string PromDateString
    {
      get
      {
        var promDate = this.PromDate;
        // A DateTime equal to the first day of year 1, the type's default value, is taken to mean
        // no promised date. In that case the localized "Unavailable" text is shown instead.
        if (promDate.CompareTo(new DateTime(1, 1, 1)) == 0)
        {
          return Globals.GetBasePageString("Unavailable");
        }
        else
        {
          // Formats as two-digit day, abbreviated month name in the current culture, and
          // four-digit year.
          return this.PromDate.ToString("dd MMM yyyy");
        }
      }
    }



    public System.DateTime PromComDate
    {
      get
      {
        return GetDateProperty("PROM_COM_DATE", "RESPONSE_HISTORY");
      }
      set
      {
        this.SetDate("PROM_COM_DATE", "RESPONSE_HISTORY", value);
      }
    }
    public string PromComDateString
    {
      get
      {
        var promDate = this.PromComDate;
        // Same rule as PromDateString: the default DateTime shows "Unavailable", and any other
        // value is formatted as day, short month and year.
        if (promDate.CompareTo(new DateTime(1, 1, 1)) == 0)
        {
          return Globals.GetBasePageString("Unavailable");
        }
        else
        {
          return this.PromComDate.ToString("dd MMM yyyy");
        }
      }
    }

    public decimal Price
    {
      get
      {
        return GetDecimalProperty("PRICE", "RESPONSE_HISTORY");
      }
    }

    public decimal ForeignCurrencyComponent
    {
      get
      {
        return GetDecimalProperty("LOCAL_PRICE", "RESPONSE_HISTORY");
      }
    }

    public decimal LocalCostComponent
    {
      get
      {
        return GetDecimalProperty("LOCAL_COMPONENT_COST", "RESPONSE_HISTORY");
      }
    }

    public decimal EvaluateFactor
    {
      get
      {
        return GetDecimalProperty("EVALUATE_FACTOR", "RESPONSE_HISTORY");
      }
    }

    public int Score
    {
      get
      {
        return GetIntProperty("SCORE", "RESPONSE_HISTORY");

      }
      set
      {
        UpdateField("SCORE", "RESPONSE_HISTORY", value);
      }
    }
    public int ComplianceID
    {
      get
      {
        return GetIntProperty("COMPLIANCE_ID", "RESPONSE_HISTORY");

      }
      set
      {
        UpdateField("COMPLIANCE_ID", "RESPONSE_HISTORY", value);
      }
    }
    public string ComplianceDescription
    {
      get
      {
        // Takes this row's COMPLIANCE_ID and reads the NAME column of the COMPLIANCE row with that
        // ID.
        int i = GetIntProperty("COMPLIANCE_ID", "RESPONSE_HISTORY");
        return GetStringProperty("NAME", "COMPLIANCE", i);
      }
    }
    public System.DateTime DateAccepted
    {
      get
      {
        return GetDateProperty("DATE_ACCEPTED", "RESPONSE_HISTORY");
      }
      set
      {
        this.SetDate("DATE_ACCEPTED", "RESPONSE_HISTORY", value);
      }
    }
    public string DateAcceptedString
    {
      get
      {
        var acceptedDate = this.DateAccepted;
        // The default DateTime means the response was never accepted, so the localized
        // "Unavailable" text is returned.
        if (acceptedDate.CompareTo(new DateTime(1, 1, 1)) == 0)
        {
          return Globals.GetBasePageString("Unavailable");
        }
        else
        {
          return this.DateAccepted.ToString("dd MMM yyyy");
        }
      }
    }

    //PRICE
    //PROM_DATE
    //PROM_COM_DATE
    //SCORE
    //COMPLIANCE_ID
    //DATE_ACCEPTED
    //ACCEPT
    //TEXT
    //RESPONSE_ID
    //RESPONSE_HISTORY_ID
    //CURRENCY_ID
    //HEADING_ID
    //PROJECT_ID

    public int Accept
    {
      get
      {
        // The ACCEPT column holds a user ID, with 0 taken as not accepted. AcceptedUserID,
        // AcceptedByUser and AcceptedDescription all read this same column.
        return GetIntProperty("ACCEPT", "RESPONSE_HISTORY");


      }
      set
      {
        UpdateField("ACCEPT", "RESPONSE_HISTORY", value);
      }
    }

    public string Text
    {
      get
      {
        return GetStringProperty("TEXT", "RESPONSE_HISTORY");
      }
      set
      {
        UpdateField("TEXT", "RESPONSE_HISTORY", value);
      }
    }

    public string Option
    {
      get
      {
        return GetStringProperty("RESPONSE_OPTION", "RESPONSE_HISTORY");
      }
      set
      {
        UpdateField("RESPONSE_OPTION", "RESPONSE_HISTORY", value);
      }
    }

    public string AttachmentPath
    {
      get
      {
        return GetStringProperty("ATTACHMENT", "RESPONSE_HISTORY");
      }
      set
      {
        UpdateField("ATTACHMENT", "RESPONSE_HISTORY", value);
      }
    }
    public int AcceptedUserID
    {
      get
      {
        return GetIntProperty("ACCEPT", "RESPONSE_HISTORY");
      }
    }
    public Boolean AcceptedUserIsVendor
    {
      get
      {
        // Follows the accepting user to that user's UNIT_ID and then to the unit's UNIT_TYPE_ID.
        // Despite the variable's name, the value compared is that unit type.
        int acceptedUserID = GetIntProperty("UNIT_TYPE_ID", "UNIT", GetIntProperty("UNIT_ID", "USER", AcceptedUserID));
        // Only unit type 1 counts as not a vendor. Every other value, including whatever the
        // lookup gives for a missing user or unit, returns true.
        if (acceptedUserID != 1)
        {
          return true;
        }        
        return false;
      }
    }
    public string AcceptedByUser
    {
      get
      {
        int UserID = GetIntProperty("ACCEPT", "RESPONSE_HISTORY");
        // A zero ID means no one accepted the response, so an empty string is returned without
        // looking anything up in USER.
        if (UserID == 0)
        {
          return "";
        }
        else
        {
          string Fn = GetStringProperty("FIRSTNAME", "USER", UserID);
          string Ln = GetStringProperty("LASTNAME", "USER", UserID);

          return Fn + " " + Ln;
        }
      }
    }
    public string AcceptedDescription
    {
      get
      {
        string s = "";
        // Returns an empty string until ACCEPT is set. The fixed English text is not taken from
        // resources. The time uses a 24-hour hour with no leading zero, so a time just after nine
        // in the morning shows as 9:05:00.
        if (Accept != 0)
        {
          s = String.Format("Accepted by {0} on {1}", this.AcceptedByUser, this.DateAccepted.ToString("dd MMM yyyy, H:mm:ss"));
        }
        return s;
      }
    }
    public string AttachmentName
    {
      get
      {
        string path = GetStringProperty("ATTACHMENT", "RESPONSE_HISTORY");
        // Keeps only the part after the last directory separator. For example, "docs\spec.pdf"
        // gives "spec.pdf", and an empty path gives an empty name.
        return System.IO.Path.GetFileName(path);
      }
    }

    public System.DateTime UpdateTime
    {
      get
      {
        return GetDateProperty("UPDATE_TIME", "RESPONSE_HISTORY");
      }
      set
      {
        this.UpdateField("UPDATE_TIME", "RESPONSE_HISTORY", value);
      }
    }

    public int UpdateUserID
    {
      get
      {
        return GetIntProperty("UPDATE_USER_ID", "RESPONSE_HISTORY");
      }
      set
      {
        this.UpdateField("UPDATE_USER_ID", "RESPONSE_HISTORY", value);
      }
    }
    public string UpdaterName
    {
      get
      {
        // Unlike AcceptedByUser, there is no check for a zero user ID, so the USER lookups run
        // even when no updater is stored.
        int UserID = GetIntProperty("UPDATE_USER_ID", "RESPONSE_HISTORY");
        string Fn = GetStringProperty("FIRSTNAME", "USER", UserID);
        string Ln = GetStringProperty("LASTNAME", "USER", UserID);

        return Fn + " " + Ln;
      }
    }

    public int VendorID
    {
      get
      {
        return GetIntProperty("VENDOR_ID", "RESPONSE_HISTORY");
      }
      set
      {
        this.UpdateField("VENDOR_ID", "RESPONSE_HISTORY", value);
      }
    }

    public int DeliveryDays
    {
      get
      {
        return GetIntProperty("PROM_DATE_DAYS", "RESPONSE_HISTORY");
      }
      set
      {
        this.UpdateField("PROM_DATE_DAYS", "RESPONSE_HISTORY", value);
      }
    }
    public int CommissionDays
    {
      get
      {
        return GetIntProperty("PROM_COM_DATE_DAYS", "RESPONSE_HISTORY");
      }
      set
      {
        this.UpdateField("PROM_COM_DATE_DAYS", "RESPONSE_HISTORY", value);
      }
    }

    public string UserCss
    {
      get
      {
        string s = string.Empty;
        int UnitID = 0;
        int UnitTypeID = 0;

        // Follows UPDATE_USER_ID to the user's UNIT_ID and then to that unit's UNIT_TYPE_ID. This
        // is the same chain AcceptedUserIsVendor uses, but for the last updater.
        UnitID = GetIntProperty("UNIT_ID", "USER", UpdateUserID);
        UnitTypeID = GetIntProperty("UNIT_TYPE_ID", "UNIT", UnitID);

        // An internal unit gets the internal style and a vendor unit the external one. Any other
        // type, or a failed lookup, gives an empty class.
        if (UnitTypeID == (int)BusinessUnitType.Internal)
        {
          s = "elreNo_InternalUserMsg";
        }
        else if (UnitTypeID == (int)BusinessUnitType.Vendor)
        {
          s = "elreNo_ExternalUserMsg";
        }
        return s;
      }
    }

    public int Amendment
    {
      get
      {
        return GetIntProperty("AMENDMENT", "RESPONSE_HISTORY");
      }
      set
      {
        // This setter and the ones after it pass false as the extra UpdateField argument.
        // ProjectID, HeadingID and the other setters above use the three-argument form.
        this.UpdateField("AMENDMENT", "RESPONSE_HISTORY", value, false);
      }
    }

    public int ClassID
    {
      get
      {
        return GetIntProperty("CLASS_ID", "RESPONSE_HISTORY");
      }
      set
      {
        this.UpdateField("CLASS_ID", "RESPONSE_HISTORY", value, false);
      }
    }

    public string TranslatedName
    {
      get
      {
        string s = this.GetStringProperty("RESPONSE_OPTION", "RESPONSE_HISTORY");
        // Only the exact, case-sensitive string "Default" is replaced as a whole.
        if (s == "Default")
        {
          return GetGlobalString("Default");
        }
        else
        {
          // Replaces every "Option" substring with the localized word and keeps the rest. For
          // example, "Option 2" becomes the translated word followed by " 2".
          return s.Replace("Option", GetGlobalString("Option"));
        }
      }
    }

    public bool Include
    {
      get
      {
        // Read through the boolean helper. The setter stores the value with the same extra false
        // argument as the other financial fields.
        return GetBoolProperty("INCLUDE", "RESPONSE_HISTORY");
      }
      set
      {
        this.UpdateField("INCLUDE", "RESPONSE_HISTORY", value, false);
      }
    }

    public decimal Units
    {
      get
      {
        return GetDecimalProperty("UNITS", "RESPONSE_HISTORY");
      }
      set
      {
        this.UpdateField("UNITS", "RESPONSE_HISTORY", value, false);
      }
    }
    public int FinUserID
    {
      get
      {
        return GetIntProperty("FIN_USER_ID", "RESPONSE_HISTORY");
      }
      set
      {
        this.UpdateField("FIN_USER_ID", "RESPONSE_HISTORY", value, false);
      }
    }
    public DateTime FinUpdateTime
    {
      get
      {
        return GetDateProperty("FIN_UPDATE_TIME", "RESPONSE_HISTORY");
      }
      set
      {
        this.UpdateField("FIN_UPDATE_TIME", "RESPONSE_HISTORY", value, false);
      }
    }

    public int VendorFinAcceptID
    {
      get
      {
        return GetIntProperty("VENDOR_FIN_ACCEPT_ID", "RESPONSE_HISTORY");
      }
      set
      {
        this.UpdateField("VENDOR_FIN_ACCEPT_ID", "RESPONSE_HISTORY", value, false);
      }
    }
    public DateTime VendorFinUpdateTime
    {
      get
      {
        return GetDateProperty("VENDOR_FIN_UPDATE_TIME", "RESPONSE_HISTORY");
      }
      set
      {
        this.UpdateField("VENDOR_FIN_UPDATE_TIME", "RESPONSE_HISTORY", value, false);
      }
    }
  }
}
