/*
 * Manages the tests linked to one rule, identified by m_RuleID and stored as FAILURESET_ID. The
 * filter chooses the storage: Bad and Good use FAILURESET_TEST rows marked with TEST_STATUS, and
 * All uses the ordered FAILURESET_TESTORDER table. Load fills the collection. Add first checks
 * isExisting against both tables, then inserts a row and appends the new object. Remove deletes
 * rows and clears the collection. OrderUp and OrderDown swap the order numbers of neighbouring
 * FAILURESET_TESTORDER rows and then empty m_Items. Because those three methods leave the list
 * empty, callers must call Load again to see the new state.
 */
using System;
using System.Collections ;
using System.Data ;
using System.Data.SqlClient ;
using System.Web;

using BeldeRen.BaseClasses ;
using BeldeRen.Utils ;

namespace BeldeRen
{
	/// <summary>
	/// Tests linked to a rule.
	/// </summary>
	public class RuleTests  : BaseCollection
	{
		/// <summary>
		/// Passed as FAILURESET_ID when selecting, inserting and deleting.
		/// </summary>
		internal int			    m_RuleID; 
        
        /// <summary>
        /// Chooses the table and status used by Load, Add and Remove; OrderUp and OrderDown ignore
        /// it and always work on FAILURESET_TESTORDER.
        /// </summary>
        internal RuleTestListFilter		    m_TestFilter;

        /// <summary>
        /// Load and Add only put RuleTest objects in m_Items, so the cast holds for the items they
        /// created.
        /// </summary>
        public RuleTest this[int index]{get{return (RuleTest)m_Items[index];}}
        
        /// <summary>
        /// Hides the base lookup to return a typed result; the search itself is done by the base
        /// class.
        /// </summary>
        public new RuleTest ItemByID(string Name){return (RuleTest)base.ItemByID(Name);}
        
        public new RuleTest ItemByID (int ID){return (RuleTest)base.ItemByID (ID);}
        
        //---------------------------------------------------------------------
        public RuleTests(int iRuleID, int iUserContextID, RuleTestListFilter Filter,bool Preload):base (iUserContextID)
		{
			m_RuleID   = iRuleID;
            m_TestFilter = Filter;
            // Without Preload the collection stays empty until Load is called.
            if (Preload)
                Load();
		}

        //---------------------------------------------------------------------
        public void OrderUp(int iTestID)
        {
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            // Open is outside the try, so a connection failure throws; any later error is
            // recorded in m_StatusMessage.
            myConnection.Open();
            // Holds a snapshot of the rule's order rows, sorted ascending, so each swap uses
            // values read before any update.
            ArrayList  TestOrder = new ArrayList();
            
            try
            {
                //get the data out of the db
                myCommand.CommandText = String.Format ("SELECT FAILURESET_TESTORDER_ID, TEST_ID, FAILURESET_TESTORDER FROM FAILURESET_TESTORDER WHERE FAILURESET_ID = {0} ORDER BY FAILURESET_TESTORDER ASC", m_RuleID);
                SqlDataReader dr = myCommand.ExecuteReader();
                while(dr.Read())
                {
                  // GetInt32 needs all three columns to hold non-null integers; a NULL throws and
                  // is caught below.
                  TestOrder.Add(new testOrder(dr.GetInt32(0), dr.GetInt32(1), dr.GetInt32(2))); 
                } 
                dr.Close();
                
                //do the reordering
                for (int i=0; i < TestOrder.Count; i++)
                {
                    // The loop does not stop at the first match, so a test listed twice swaps with
                    // its predecessor each time it occurs.
                    if (((testOrder)TestOrder[i]).TestID == iTestID)
                    {
                        // Moving the first row up does nothing and records no message.
                        if (i != 0) //if they are not already first
                        {
                            // With orders 10, 20, 30 and the test at 20, this UPDATE gives it 10
                            // and the next gives the former first row 20. The two rows exchange
                            // their stored numbers, so any gaps in the numbering stay as they
                            // were.
                            myCommand.CommandText = String.Format ("UPDATE FAILURESET_TESTORDER SET FAILURESET_TESTORDER = {0} WHERE TEST_ID = {1} AND FAILURESET_TESTORDER_ID = {2}",((testOrder)TestOrder[i-1]).Order, ((testOrder)TestOrder[i]).TestID, ((testOrder)TestOrder[i]).FailureSetTestorderID);
                            myCommand.ExecuteNonQuery();  
                            myCommand.CommandText = String.Format ("UPDATE FAILURESET_TESTORDER SET FAILURESET_TESTORDER = {0} WHERE TEST_ID = {1} AND FAILURESET_TESTORDER_ID = {2}",((testOrder)TestOrder[i]).Order, ((testOrder)TestOrder[i-1]).TestID, ((testOrder)TestOrder[i-1]).FailureSetTestorderID);
                            myCommand.ExecuteNonQuery();                    
                        }
                    }
                }
                //clear the collection so people see the new orders
                m_Items.Clear();
            

            }
            catch (Exception ex)
            {
                // The two UPDATEs are separate statements, so if the second one fails the first
                // stays applied and both rows hold the same order number.
                m_StatusMessage = ex.Message + ": " + myCommand.CommandText;
            }
            finally
            {
                // Runs on success and on failure, so the connection is closed either way.
                myConnection.Close();
                myCommand = null;
                myConnection = null;
            }

        }

        //---------------------------------------------------------------------
        public void OrderDown(int iTestID)
        {
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            ArrayList  TestOrder = new ArrayList();
            
            try
            {
                //get the data out of the db
                myCommand.CommandText = String.Format ("SELECT FAILURESET_TESTORDER_ID, TEST_ID, FAILURESET_TESTORDER FROM FAILURESET_TESTORDER WHERE FAILURESET_ID = {0} ORDER BY FAILURESET_TESTORDER ASC", m_RuleID);
                SqlDataReader dr = myCommand.ExecuteReader();
                while(dr.Read())
                {
                  TestOrder.Add(new testOrder(dr.GetInt32(0), dr.GetInt32(1), dr.GetInt32(2))); 
                } 
                dr.Close();
                
                //do the reordering
                for (int i=0; i < TestOrder.Count; i++)
                {
                    if (((testOrder)TestOrder[i]).TestID == iTestID)
                    {
                        // Requires a following row to exist: with 3 rows the last index is 2, and
                        // 2 <= 1 fails, so the last test stays where it is.
                        if (i <= TestOrder.Count-2) //if they are not already last
                        {
                            // Mirrors OrderUp with the next row: the test takes its successor's
                            // order value and the successor takes the test's old value.
                            myCommand.CommandText = String.Format ("UPDATE FAILURESET_TESTORDER SET FAILURESET_TESTORDER = {0} WHERE TEST_ID = {1} AND FAILURESET_TESTORDER_ID = {2}",((testOrder)TestOrder[i+1]).Order, ((testOrder)TestOrder[i]).TestID, ((testOrder)TestOrder[i]).FailureSetTestorderID);
                            myCommand.ExecuteNonQuery(); 
                            myCommand.CommandText = String.Format ("UPDATE FAILURESET_TESTORDER SET FAILURESET_TESTORDER = {0} WHERE TEST_ID = {1} AND FAILURESET_TESTORDER_ID = {2}",((testOrder)TestOrder[i]).Order, ((testOrder)TestOrder[i+1]).TestID, ((testOrder)TestOrder[i+1]).FailureSetTestorderID);
                            myCommand.ExecuteNonQuery();                
                        }
                    }
                }
                //clear the collection so people see the new orders
                m_Items.Clear();
            

            }
            catch (Exception ex)
            {
                // Stores the error with the SQL text; an UPDATE that ran before the failure stays
                // applied.
                m_StatusMessage = ex.Message + ": " + myCommand.CommandText;
            }
            finally
            {
                myConnection.Close();
                myCommand = null;
                myConnection = null;
            }

        }
        
        //---------------------------------------------------------------------
        public int Load()
        {
            // Clearing first stops a reload from appending duplicates.
            base.Clear();
            
            SqlCommand cmd=new SqlCommand();
            try
            {
                cmd.Connection=new SqlConnection();
                cmd.Connection.ConnectionString=Globals.ConnectionString;
                cmd.Connection.Open();
                // A filter value outside these three cases leaves the command text unset, so the
                // read below throws and only a trace results.
                switch (m_TestFilter)
                {
                    case RuleTestListFilter.Bad:
                        // TOP 100 PERCENT returns every bad row, while Good and All stop at 100
                        // rows. Bad and Good have no ORDER BY, so their row order is whatever the
                        // server returns.
                        cmd.CommandText  = String.Format ("SELECT TOP 100 PERCENT FAILURESET_TEST_ID, TEST_ID FROM FAILURESET_TEST WHERE FAILURESET_ID={0} AND TEST_STATUS = 'bad'", m_RuleID);
                        break;
                    case RuleTestListFilter.Good:
                        cmd.CommandText  = String.Format ("SELECT TOP 100  FAILURESET_TEST_ID, TEST_ID FROM FAILURESET_TEST WHERE FAILURESET_ID={0} AND TEST_STATUS = 'good'", m_RuleID);
                        break;
                    case RuleTestListFilter.All:
                        // Ascending order matches the order OrderUp and OrderDown work in, so
                        // index 0 is the first test in the order.
                        cmd.CommandText  = String.Format ("SELECT TOP 100 FAILURESET_TESTORDER_ID, TEST_ID FROM FAILURESET_TESTORDER WHERE FAILURESET_ID={0} ORDER BY FAILURESET_TESTORDER ASC", m_RuleID);
                        break;                       
                }
                                
                SqlDataReader dr = cmd.ExecuteReader();
                // Each object takes the link row's ID as its own ID, an empty name and TEST_ID as
                // its test ID.
                while(dr.Read()) 
                    m_Items.Add ( new RuleTest(dr.GetInt32(0),"",dr.GetInt32(1), m_UserContextID));
            
                dr.Close();
            }
            catch (Exception e)
            {
                // A failure part way through leaves a partial list, and the count returned
                // reflects it.
                Debug.Trace(e.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            
            return m_Items.Count;
        }

        //---------------------------------------------------------------------
        public RuleTest Add(int iTestID)
        {
            // Checks both link tables whatever the filter, so a test already marked good cannot be
            // added as bad or to the order list; the method then returns null.
            if (!isExisting(m_RuleID, iTestID))
            {
                RuleTest NewTest = null ;

                SqlConnection myConnection = new SqlConnection();
                myConnection.ConnectionString = Globals.ConnectionString;
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = myConnection;
                // Open is outside the try, so a connection failure throws to the caller.
                myConnection.Open();
                try
                {
                    
                    bool AddedOK = false;
                    switch (m_TestFilter)
                    {
                        case RuleTestListFilter.Bad:
                            // The UPDATE_TIME value is the text of Globals.SqlTimeZoneOffset
                            // pasted into the SQL, not a formatted argument.
                            myCommand.CommandText = String.Format ("INSERT INTO FAILURESET_TEST (FAILURESET_ID, TEST_ID, TEST_STATUS, UPDATE_TIME, USER_ID) VALUES({0}, {1}, 'bad', " + Globals.SqlTimeZoneOffset + ", {2})",m_RuleID, iTestID, m_UserContextID);
                            // Converts the affected-row count to a flag: 1 gives true and 0 gives
                            // false.
                            AddedOK = Convert.ToBoolean(myCommand.ExecuteNonQuery());
                            break;

                        case RuleTestListFilter.Good:
                            myCommand.CommandText = String.Format ("INSERT INTO FAILURESET_TEST (FAILURESET_ID, TEST_ID, TEST_STATUS, UPDATE_TIME, USER_ID) VALUES({0}, {1}, 'good', " + Globals.SqlTimeZoneOffset + ", {2})",m_RuleID, iTestID, m_UserContextID);
                            AddedOK = Convert.ToBoolean(myCommand.ExecuteNonQuery());
                            break;
                        case RuleTestListFilter.All:
                            int FailureSetOrder = 0;
                            myCommand.CommandText = String.Format ("SELECT MAX(FAILURESET_TESTORDER) AS MAXVAL FROM FAILURESET_TESTORDER WHERE FAILURESET_ID = {0}", m_RuleID);
                            try
                            {
                                // The new test goes after the current maximum, so a maximum of 7
                                // gives 8. With no rows MAX returns NULL, Convert.ToInt32 throws
                                // on DBNull, the empty catch swallows it, and the order stays 0.
                                FailureSetOrder = Convert.ToInt32(myCommand.ExecuteScalar())+1; 
                            }
                            catch{};
                            myCommand.CommandText = String.Format ("INSERT INTO FAILURESET_TESTORDER (FAILURESET_ID, TEST_ID, FAILURESET_TESTORDER, UPDATE_TIME, USER_ID) VALUES({0}, {1}, {2}, " + Globals.SqlTimeZoneOffset + ", {3})",m_RuleID, iTestID, FailureSetOrder, m_UserContextID);
                            AddedOK = Convert.ToBoolean(myCommand.ExecuteNonQuery());
                            break;
                    }

                        
                    // AddedOK stays false when the insert affected no rows or the filter matched
                    // no case, and the method then returns null.
                    if (AddedOK)
                    {
                        // Built with iTestID as both ID and test ID and a fixed placeholder name;
                        // Load instead gives each object the link row's ID.
                        NewTest = new RuleTest(iTestID, "New RuleTest", iTestID ,m_UserContextID);
                        m_Items.Add (NewTest);
                    }
                }
                catch (Exception ex)
                {
                    // After an error the method returns null and keeps the message together with
                    // the failing SQL.
                    m_StatusMessage = ex.Message + ": " + myCommand.CommandText;
                }

                
                // There is no finally here; these lines still run after an error, because the
                // catch does not rethrow.
                myConnection.Close();
                myCommand = null;
                myConnection = null;

                return NewTest;
  
            }
            else
                return null; //it already exists

        }

        //------------------------------------------------------------------
        public bool isExisting(int iRuleID, int iTestID)
        {
            // Nothing in this method is inside a try, so a database error throws to the caller,
            // including when it is called from Add. The query filters on m_RuleID.
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            bool Exists = false;

            //check the Pass/Fail links
            myCommand.CommandText = String.Format("SELECT COUNT(FAILURESET_TEST_ID) FROM FAILURESET_TEST WHERE FAILURESET_ID = {0} AND TEST_ID = {1} ", m_RuleID , iTestID);
            // Turns the COUNT into a flag: 0 gives false and any other count, such as 2, gives
            // true.
            Exists = Convert.ToBoolean(myCommand.ExecuteScalar()); 
             
            // The order table is checked only when FAILURESET_TEST had no match.
            if (!Exists)  
            {
                //check the order links
                myCommand.CommandText = String.Format("SELECT COUNT(FAILURESET_TESTORDER_ID) FROM FAILURESET_TESTORDER WHERE FAILURESET_ID = {0} AND TEST_ID = {1} ", m_RuleID , iTestID);
                Exists = Convert.ToBoolean(myCommand.ExecuteScalar());
            }
            
            myCommand.Connection.Close() ; 
            myCommand.Dispose() ;

            return Exists;
        }

        //---------------------------------------------------------------------
        public void Remove(int iID)
        {
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            try
            {
                // Bad and Good run the same DELETE, removing the test's FAILURESET_TEST rows
                // whatever their status. iID is compared with TEST_ID, so callers pass a test ID,
                // not a link-row ID.
                switch (m_TestFilter)
                {
                    case RuleTestListFilter.Bad:
                        myCommand.CommandText = String.Format ("DELETE FROM FAILURESET_TEST WHERE FAILURESET_ID={0} AND TEST_ID = {1}", m_RuleID , iID);
                        break;
                    case RuleTestListFilter.Good:
                        myCommand.CommandText = String.Format ("DELETE FROM FAILURESET_TEST WHERE FAILURESET_ID={0} AND TEST_ID = {1}", m_RuleID , iID);
                        break;
                    case RuleTestListFilter.All:
                        myCommand.CommandText = String.Format ("DELETE FROM FAILURESET_TESTORDER WHERE FAILURESET_ID={0} AND TEST_ID = {1}", m_RuleID , iID);
                        break;
                }


                int AffectedRows = myCommand.ExecuteNonQuery() ;

                // Only exactly one deleted row counts as success. With 0 rows, or with 2 rows that
                // were both deleted, the status message is set from the BasePage resource together
                // with the ID, and the collection is left as it was.
                if (AffectedRows == 1)
                    Clear (); // Collection has been changed
                else
                    m_StatusMessage = HttpContext.GetGlobalResourceObject("BasePage", "AttchmentGroupNotRemove").ToString() + " " + iID.ToString();

                
            }
            catch (Exception ex)
            {
                // Stores the error with the SQL text; a filter outside the three cases ends up
                // here, because the command text was never set.
                m_StatusMessage = ex.Message + ": " + myCommand.CommandText;
            }

            
            // There is no finally here; these lines still run after an error, because the catch
            // does not rethrow.
            myConnection.Close();
            myCommand = null;
            myConnection = null;
        }

        //---------------------------------------------------------------------
	    internal struct testOrder
	    {
		    /// <summary>
		    /// One row of the order snapshot used by OrderUp and OrderDown: the link row's ID, the
		    /// test it points to and its order number.
		    /// </summary>
		    public int	FailureSetTestorderID ;
		    public int	TestID;
    		public int	Order; 

		    // Constructor
		    public testOrder(int iFailureSetTestorderID, int iTestID, int iOrder)
		    {
			    FailureSetTestorderID = iFailureSetTestorderID;
    			
			    TestID = iTestID;
			    Order = iOrder;
		    }	
	    }



	}
}
