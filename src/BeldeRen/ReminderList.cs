/*
 * Holds the reminders one user may see and adds or deletes REMINDER rows, opening a connection for
 * each call. The first constructor records whether the owner is a heading, a project or an
 * inspection; that choice decides which foreign key Add writes and which column Load filters on.
 * Load keeps only rows the user may see, Load(int) and LoadRemindersByProject read by project, and
 * Remove deletes by ID. m_ProjectID must be set before Load, which uses it to build the Project
 * whose roles are checked. Query errors during loads are traced, and each load returns the number
 * of rows it read.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;


namespace BeldeRen
{
     public class ReminderList : BaseCollection
	{
       /// <summary>
       /// Only the first constructor sets an owner field, and it sets at most one of the three; the
       /// other constructors leave all of them null.
       /// </summary>
       private Heading oHeading;
       private Project oProject;
       private Inspection oInspection;
       internal int m_ProjectID;
           
		public Reminder this[int index]
		{
		    get { return (Reminder) m_Items[index]; }
		}

		public Reminder ItemByID(string Name)
		{
		    return (Reminder) base.ItemByID(Name);
		}

        public Reminder ItemByID(int ID)
        {
            return (Reminder)base.ItemByID(ID);
        }

        public ReminderList(BaseObject obj, int UserContextID, bool Preload, int ProjectID) : base(UserContextID)
        {
            m_ProjectID = ProjectID; //this was needed to ensure proper reminder section assignments

            if (obj != null)
            {
                // Matches on the exact runtime type name, so an object of any other type,
                // including a subclass, sets no owner field. Load then falls back to all
                // incomplete reminders, and Add has no INSERT text and returns null.
                switch(obj.GetType().ToString())
                {
                    case "BeldeRen.Heading" :
                        oHeading = (Heading) obj;
                        break;
                    case "BeldeRen.Project" :
                        oProject = (Project) obj;
                        break;
                    case "BeldeRen.Inspection":
                        oInspection = (Inspection)obj;
                        break;
                }                
            }
            if(Preload)
            {
                this.Load();
            }

        }

        /// <summary>
        /// Skips the owner fields entirely; with Preload, the list is filled by Load(int) for the
        /// given project.
        /// </summary>
        public ReminderList(int UserContextID, int iProjectID, bool Preload) : base(UserContextID)
        {
            m_ProjectID = iProjectID;
            if (Preload)
            {
                Load(iProjectID);
            }
        }

        /// <summary>
        /// Passes no user context to the base class, sets no project ID and loads nothing.
        /// </summary>
        public ReminderList()
        {
        }
        /// <summary>
        /// Inserts a reminder linked to the owner and appends it to the list. Each insert sets
        /// DUE_DATE to the 1753-01-01 placeholder, which Reminder.DueDate reports as MinValue, and
        /// sets the creator and update user to the user context. The heading and inspection forms
        /// also copy the owner's ProjectID, so project-wide queries find the row.
        /// </summary>
        public Reminder Add()
        {
            SqlConnection dbConnection =  new SqlConnection();
            dbConnection.ConnectionString = Globals.ConnectionString;

            SqlCommand dbCommand  = new SqlCommand();
            dbCommand.Connection = dbConnection;
            dbConnection.Open();
            try 
            {
             if(oHeading != null)
             {
                // The localized default name has its single quotes doubled so it cannot end the
                // SQL literal early.
                dbCommand.CommandText = string.Format("INSERT INTO REMINDER (NAME, HEADING_ID, CREATOR_ID, CREATE_DATE,UPDATE_DATE,UPDATE_USER_ID,DUE_DATE, PROJECT_ID) VALUES('" + Globals.GetBasePageString("Reminder.New").Replace("'", "''")+ "',{0},{1}," + Globals.SqlTimeZoneOffset + "," + Globals.SqlTimeZoneOffset + ",{1},CONVERT(DATETIME, '1/1/1753 00:00:00 AM'), {2})", oHeading.ID, m_UserContextID, oHeading.ProjectID);
             }
             if(oProject != null) //this is to accomodate for reminders attached at the Project level
             {
                 dbCommand.CommandText = string.Format("INSERT INTO REMINDER (NAME, PROJECT_ID,  CREATOR_ID, CREATE_DATE,UPDATE_DATE,UPDATE_USER_ID,DUE_DATE) VALUES('" + Globals.GetBasePageString("Reminder.New").Replace("'", "''")+ "',{0},{1}," + Globals.SqlTimeZoneOffset + "," + Globals.SqlTimeZoneOffset + ",{1},CONVERT(DATETIME, '1/1/1753 00:00:00 AM'))", oProject.ID, m_UserContextID);
             }
            if (oInspection != null)
            {
                dbCommand.CommandText = string.Format("INSERT INTO REMINDER (NAME, INSPECTION_ID,  CREATOR_ID, CREATE_DATE, UPDATE_DATE, UPDATE_USER_ID , DUE_DATE, PROJECT_ID) VALUES(' " + Globals.GetBasePageString("Reminder.New").Replace("'", "''") + "', {0}, {1}, " + Globals.SqlTimeZoneOffset + ", " + Globals.SqlTimeZoneOffset + ", {1}, CONVERT(DATETIME, '1/1/1753 00:00:00 AM'), {2})", oInspection.ID, m_UserContextID, oInspection.ProjectID);
            }
                dbCommand.ExecuteNonQuery();
                // The new row is identified by the insert's identity, read on the same
                // connection right after the insert.
                dbCommand.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                int iNewID = Convert.ToInt32(dbCommand.ExecuteScalar().ToString());
                m_Items.Add(new Reminder(iNewID,Globals.GetBasePageString("Reminder.New")));
            }
            catch (Exception err)
            {
                // The message carries the SQL text and the full exception; the finally block still
                // closes the connection before null is returned.
                m_StatusMessage = dbCommand.CommandText+" "+err.ToString();
                return null;
            }
            finally
            {
                dbConnection.Close();
                dbConnection.Dispose();
            }

		// This returns the last item in the list, the new reminder. If the insert failed, null
		// came back above.
		if (m_Items.Count > 0)
		{
			return (Reminder)m_Items[m_Items.Count-1];
		}
		else
		{
		    return null;
		}
		    
		}

	    /// <summary>
	    /// Hides the base Load. With an owner, it reads that owner's reminders and keeps a row only
	    /// if one of four tests passes: the assignee is in the current user's unit, the row's role
	    /// is one the user holds in this project for that unit, the row is public, or the user
	    /// created it. Vendors are checked against the vendor columns instead of the user ones.
	    /// </summary>
	    public new int Load()
	    {
	        Clear();

	        SqlCommand dbCommand  = new SqlCommand();
        	
	        try 
	        {
	            dbCommand.Connection = new SqlConnection();
	            dbCommand.Connection.ConnectionString = Globals.ConnectionString;
	            dbCommand.Connection.Open();
                User u = new User(m_UserContextID,"");
                Project p = new Project(m_ProjectID,m_UserContextID);

                // Only one owner field is ever set, so exactly one of the assignments below runs.
                if ((oHeading != null)||(oProject != null)|| (oInspection!=null))//this is to accomodate for reminders attached at the Project level
                {
                    string sColumn = string.Empty;
                    int iID = 0;

                    if (oHeading!=null)
                    {
                        sColumn = "HEADING_ID";
                        iID = oHeading.ID;
                    }

                   if (oProject !=null)
                    {
                        sColumn = "PROJECT_ID";
                        iID = oProject.ID;
                    }

                    if (oInspection != null)
                    {
                        sColumn = "INSPECTION_ID"; 
                        iID = oInspection.ID;
                    }

                    if (u.isVendor)
                    {
                        dbCommand.CommandText = string.Format("SELECT REMINDER_ID, NAME, ISNULL(VENDOR_ID,0), ISNULL(VENDOR_ROLE_ID,0), ISPUBLIC , CREATOR_ID FROM REMINDER WHERE {0} = {1}", sColumn, iID);
                    }
                    else
                    {
                        dbCommand.CommandText = string.Format("SELECT REMINDER_ID, NAME, ISNULL(USER_ID,0), ISNULL(ROLE_ID,0), ISPUBLIC , CREATOR_ID FROM REMINDER WHERE {0} = {1}", sColumn, iID);                       
                    }
                  
                    SqlDataReader dbRead = dbCommand.ExecuteReader();

	           UserProjectRoleLinkList oUserRolelist;
	           User oToUser;
                    while (dbRead.Read())
                    {
                        bool bRoleMatch = false;
                        oToUser = null;
                         oUserRolelist = null;
                        // ISNULL turns a missing assignee into 0; in that case no User is built
                        // and the unit test compares against 0.
                        if ((int)dbRead.GetSqlInt32(2)!=0)
                        {
                            oToUser = new User((int)dbRead.GetSqlInt32(2),"");
                        }

                        if ((int)dbRead.GetSqlInt32(3) != 0)
                        {
                            // The role list is rebuilt from the database for every row that has a
                            // role. It is then scanned for a link with the row's role ID whose
                            // business ID equals the user's unit.
                            oUserRolelist = new UserProjectRoleLinkList(u.ID, p.ID, true, (u.isVendor ? UserProjectRoleLinkOption.ByProjectAndVendor : UserProjectRoleLinkOption.ByProject));
                            foreach (UserProjectRoleLink oRoleLink in oUserRolelist)
                            {
                                if (oRoleLink.RoleID == (int)dbRead.GetSqlInt32(3) && oRoleLink.BusinessID == u.UnitID) 
                                {
                                    bRoleMatch = true;
                                    break;
                                }
                            }
                        }

                        // Suppose a non-public row created by someone else is assigned to a user
                        // in unit 5 and has no role. It is kept for a reader in unit 5 and dropped
                        // for a reader in unit 7.
                        if (
                                (u.UnitID == ((oToUser != null) ? oToUser.UnitID: 0)) 
                                    ||  (bRoleMatch == true)                                            
                                    ||  (dbRead.GetSqlBoolean(4) == true)
                                    ||  (u.ID == dbRead.GetInt32(5))
                            )
                        {
                            m_Items.Add(new Reminder((int)dbRead.GetSqlInt32(0),dbRead.GetString(1)));
                        }
                    }
                    dbRead.Close();
                }
                else
                {
                    // Without an owner, the list holds every reminder whose COMPLETED is null or
                    // equals the datetime form of 0, with no per-user filtering.
                    dbCommand.CommandText = string.Format("SELECT REMINDER_ID, NAME FROM REMINDER WHERE ISNULL(COMPLETED, 0) = 0");
                    SqlDataReader dbRead = dbCommand.ExecuteReader();
                    while (dbRead.Read())
                    {
                        m_Items.Add(new Reminder((int)dbRead.GetSqlInt32(0),dbRead.GetString(1)));
                    }
                    dbRead = null;
                }
	        }
	        catch(Exception err)
	        {
	            Debug.Trace(err.Message);
	        }
	        finally
	        {
				dbCommand.Connection.Close();
				dbCommand = null;     
	        }

	        return m_Items.Count;
	    }

        /// <summary>
        /// Reads all reminders of m_ProjectID in ID order with no visibility filtering; errors are
        /// traced, and the count of rows read is returned.
        /// </summary>
        public int LoadRemindersByProject()
	    {
	        Clear();

	        SqlCommand dbCommand  = new SqlCommand();

	        try 
	        {
                new User(m_UserContextID, "");
	            dbCommand.Connection = new SqlConnection();
	            dbCommand.Connection.ConnectionString = Globals.ConnectionString;
	            dbCommand.Connection.Open();

                    dbCommand.CommandText = string.Format("SELECT REMINDER_ID, NAME FROM REMINDER WHERE PROJECT_ID = {0} ORDER BY REMINDER_ID",this.m_ProjectID);

                    SqlDataReader dbRead = dbCommand.ExecuteReader();

                    while (dbRead.Read())
                    {
                        m_Items.Add(new Reminder((int)dbRead.GetSqlInt32(0),dbRead.GetString(1)));
                    }
                    dbRead.Close();
                    dbRead = null;
	        }
	        catch(Exception err)
	        {
	            Debug.Trace(err.Message);
	        }
	        finally
	        {
				dbCommand.Connection.Close();
				dbCommand = null;     
	        }

	        return m_Items.Count;
	    }

        /// <summary>
        /// Vendors see reminders of this project created by any user in their own unit. All other
        /// users see those created by users whose unit has UNIT_TYPE_ID 1. The query uses the
        /// project ID passed in, not m_ProjectID.
        /// </summary>
        public int Load(int iProjectID)
        {
            Clear();

            SqlCommand dbCommand  = new SqlCommand();
        	
            try 
            {
            	User u = new User(m_UserContextID, "");
                dbCommand.Connection = new SqlConnection();
                dbCommand.Connection.ConnectionString = Globals.ConnectionString;
                dbCommand.Connection.Open();
                if(u.isVendor)
                {
                    dbCommand.CommandText = string.Format("SELECT REMINDER_ID, NAME FROM REMINDER WHERE PROJECT_ID = {0} AND CREATOR_ID IN (SELECT [USER_ID] FROM [USER] WHERE UNIT_ID = (SELECT UNIT_ID FROM [USER] WHERE USER_ID = {1})) ORDER BY REMINDER_ID", iProjectID, this.m_UserContextID);
                    SqlDataReader dbVendorRead = dbCommand.ExecuteReader();
                    while (dbVendorRead.Read())
                    {
                           m_Items.Add(new Reminder((int)dbVendorRead.GetSqlInt32(0),dbVendorRead.GetString(1)));
                    }
                    dbVendorRead.Close();
                }
                else
                {
                    dbCommand.CommandText = string.Format("SELECT REMINDER_ID, NAME FROM REMINDER WHERE PROJECT_ID  = {0} AND CREATOR_ID IN (SELECT [USER_ID] FROM [USER] INNER JOIN UNIT ON UNIT.UNIT_ID = [USER].UNIT_ID WHERE UNIT.UNIT_TYPE_ID = 1) ", iProjectID);
                    SqlDataReader dbRead = dbCommand.ExecuteReader();
                    while (dbRead.Read())
                    {
                           m_Items.Add(new Reminder((int)dbRead.GetSqlInt32(0),dbRead.GetString(1)));
                    }
                    dbRead.Close();
                    dbRead = null;
                }
            }
            catch(Exception err)
            {
                Debug.Trace(err.Message);
            }
            finally
            {
                dbCommand.Connection.Close();
                dbCommand = null;     
            }

            return m_Items.Count;
        }

	    /// <summary>
	    /// Returns true only when exactly one row was deleted, and in that case the cached list is
	    /// cleared rather than pruned. Zero rows set m_StatusMessage, and an exception is only
	    /// traced, so both give false. An error while opening the connection happens outside the
	    /// try and propagates to the caller.
	    /// </summary>
	    public bool Remove(int ID)
	    {
	        bool bRemoveSuccess = false;

	        SqlCommand dbCommand  = new SqlCommand();
	        SqlConnection dbConnection  = new SqlConnection();
	        dbConnection.ConnectionString = Globals.ConnectionString;
	        dbCommand.Connection = dbConnection;
	        dbConnection.Open();

	        try 
	        {
	            dbCommand.CommandText = string.Format("DELETE FROM REMINDER WHERE(REMINDER_ID = {0} )", ID);
	            int rowCount = dbCommand.ExecuteNonQuery();
	            if (rowCount == 1)
	            {
	                Clear();
	                bRemoveSuccess = true;
	            }
	            else
	            {
	                m_StatusMessage = Convert.ToString(Globals.GetBasePageString("AttchmentGroupNotRemove")) + " " + ID;
	            }
            }
	        catch(Exception err)
	        {
	            Debug.Trace(err.Message);
	        }
            finally
            {
               dbConnection.Close();
               dbCommand.Dispose(); 
            }	

	        return bRemoveSuccess;
	    }

	}
}
