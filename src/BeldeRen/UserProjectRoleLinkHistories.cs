/*
 * Keeps a list of UserProjectRoleLinkHistory objects, each built from a
 * USER_PROJECT_ROLE_LINK_HISTORY_ID plus the caller's user context. The constructors store the
 * project, and when Preload is set they fill the list in one of two ways. Load(int, int) selects
 * rows by unit type or by the context user. Load(RoleType, bool) selects rows for each role
 * decoded from a RoleFilterOption flag set, optionally limited to one unit. Loads append to
 * m_Items, shared through BaseCollection, and each returns the total count. Database errors are
 * traced and swallowed, keeping any rows added before the failure.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	public class UserProjectRoleLinkHistories : BaseCollection
	{
		// Holds the current project id, valid for all project.
		private int m_Project_ID;	
        /// <summary>
        /// Unit filter for Load(RoleType, bool). Only the flag constructor sets it; 0 means no unit
        /// filter.
        /// </summary>
        private int m_UnitID;
        
		public UserProjectRoleLinkHistory this[int index] 
		{
			get { return (UserProjectRoleLinkHistory) m_Items[index]; }
		}

        /// <summary>
        /// Hides the base method with new. This class only adds UserProjectRoleLinkHistory items,
        /// so the cast matches what Load stored.
        /// </summary>
        public new UserProjectRoleLinkHistory ItemByID(string Name)
		{
            return (UserProjectRoleLinkHistory)base.ItemByID(Name);
		}
        
                
		/// <summary>
		/// Leaves m_Project_ID at 0, so a later Load(RoleType, bool) on this instance queries
		/// project 0.
		/// </summary>
		public UserProjectRoleLinkHistories(int UserContextID) : base(UserContextID)
		{
		}



		/// <summary>
		/// Contructor
		/// </summary>
		/// <param name="UserContextID"></param>
		/// <param name="iProjectID"></param>
		/// <param name="iUserUnitTypeID"></param>
		/// <param name="Preload"></param>
        public UserProjectRoleLinkHistories(int UserContextID, int iProjectID, int iUserUnitTypeID, bool Preload)
			: base(UserContextID)
		{
            m_Project_ID = iProjectID;
			// A unit type of 0 loads the context user's own history rows instead of a unit type.
			if (Preload)
			{
				Load(iUserUnitTypeID, iProjectID);
			}
		}



        /// <param name="iUserContextID"></param>
        /// <param name="iProjectID"></param>
        /// <param name="iBusinessUnit"></param>
        /// <param name="Preload"></param>
        /// <param name="OptionFlags"></param>
        public UserProjectRoleLinkHistories(int iUserContextID, int iProjectID, int iBusinessUnit, bool Preload, RoleFilterOption OptionFlags)
            : base(iUserContextID)
        {
            m_Project_ID = iProjectID;
            m_UnitID = iBusinessUnit;
            if (Preload)
            {
                // Each value in the list EnumReader returns is handled in list order, and each
                // load appends to the same collection.
                System.Collections.ArrayList iOptions = EnumReader.GetValuesFromEnum(typeof(RoleFilterOption), (int)OptionFlags);

                foreach (int option in iOptions)
                {
                    // Load the data for this option                
                    switch ((RoleFilterOption)option)
                    {
                        // Most options map to the RoleType of the same name. ApparentLow loads
                        // RoleType.Contractor and Vendors loads RoleType.Vendor. A value with no
                        // case loads nothing.
                        case RoleFilterOption.Architect:
                            Load(RoleType.Architect, false);
                            break;
                        case RoleFilterOption.ApparentLow:
                            Load(RoleType.Contractor, false);
                            break;
                        case RoleFilterOption.Consultant:
                            Load(RoleType.Consultant, false);
                            break;
                        case RoleFilterOption.Design:
                            Load(RoleType.Design, false);
                            break;
                        case RoleFilterOption.DesignReviewer:
                            Load(RoleType.DesignReviewer, false);
                            break;
                        case RoleFilterOption.DesignTeam:
                            Load(RoleType.DesignTeam, false);
                            break;
                        case RoleFilterOption.FacilitiesManager:
                            Load(RoleType.FacilitiesManager, false);
                            break;
                        case RoleFilterOption.GeneralContractor:
                            Load(RoleType.GeneralContractor, false);
                            break;
                        case RoleFilterOption.MinorityBusiness:
                            Load(RoleType.MinorityBusiness, false);
                            break;
                        case RoleFilterOption.PreQualifiedContractor:
                            Load(RoleType.PreQualifiedContractor, false);
                            break;                        
                        case RoleFilterOption.ProjectLead:
                            Load(RoleType.ProjectLead, false);
                            break;
                        case RoleFilterOption.ProjectManager:
                            Load(RoleType.ProjectManager, false);
                            break;
                        case RoleFilterOption.ProjectOwner:
                            Load(RoleType.ProjectOwner, false);
                            break;
                        case RoleFilterOption.ProjectRepresentative:
                            Load(RoleType.ProjectRepresentative, false);
                            break;
                        case RoleFilterOption.RegionalManager:
                            Load(RoleType.RegionalManager, false);
                            break;
                        case RoleFilterOption.SubContractor:
                            Load(RoleType.SubContractor, false);
                            break;
                        case RoleFilterOption.VendorManager:
                            Load(RoleType.VendorManager, false);
                            break;
                        case RoleFilterOption.Vendors:
                            Load(RoleType.Vendor, false);
                            break;
                    }
                }
            }
        }
	

		/// <summary>
		/// Doesn't clear the list first, and returns m_Items.Count for the whole collection, not
		/// just the rows this call added.
		/// </summary>
		private int Load(int iUserUnitTypeID, int iProjectID)
		{
			// Create the command            
			SqlCommand comm = new SqlCommand();

			// Any exception, including a failed Open, goes only to Debug.Trace, so a failure looks
			// like a load that added nothing.
			try
			{
				// Create a new database connection
				comm.Connection = new SqlConnection();
				// get the connection string
				comm.Connection.ConnectionString = Globals.ConnectionString;
				// Open the connection
				comm.Connection.Open();

                // A nonzero unit type selects every history row on the project whose user belongs
                // to a unit of that type, joining the three tables in the WHERE clause. A unit
                // type of 0 selects only the context user's rows.
                if (iUserUnitTypeID != 0)
                {
                    // Set up the sql query
                    comm.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_HISTORY_ID FROM USER_PROJECT_ROLE_LINK_HISTORY, [USER], UNIT " +
                                                    "WHERE [USER].UNIT_ID = UNIT.UNIT_ID AND USER_PROJECT_ROLE_LINK_HISTORY.USER_ID = [USER].USER_ID " + 
                                                    "AND UNIT.UNIT_TYPE_ID = {0} AND PROJECT_ID = {1}", iUserUnitTypeID, iProjectID);
                }
                else
                {
                    // Set up the sql query
                    comm.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_HISTORY_ID FROM USER_PROJECT_ROLE_LINK_HISTORY " +
                                                                        "WHERE USER_ID = {0} AND PROJECT_ID = {1} ", m_UserContextID, iProjectID);

                }
				// Execute the query, retrieving the returned table
				SqlDataReader dr = comm.ExecuteReader();
				
				// read each of the returned records
				while (dr.Read())
				{
					// add the record ID to the collection...
					m_Items.Add(new UserProjectRoleLinkHistory((int)dr.GetSqlInt32(0), m_UserContextID));					
				}
				dr.Close();				
			}
			catch( Exception exc )
			{
				// Send out any error    
				Debug.Trace(exc.Message);
			}
			finally
			{
				// close the database connection
				comm.Connection.Close();
				// get rid of the db object
				comm = null;
			}
            
			// Return results.
			return m_Items.Count;
        }



        /// <param name="Role"></param>
        /// <param name="ClearPrevious"></param>
        /// <returns></returns>
        internal int Load(RoleType Role, bool ClearPrevious)
		{
			// With false, rows from earlier loads stay; the flag constructor relies on this to
			// build a union of roles.
			if (ClearPrevious)
				base.Clear();

			// Create the command            
			SqlCommand comm = new SqlCommand();

			// Reads m_Project_ID, so it must be set before this call; constructors that take a
			// project set it first.
			try
			{
				// Create a new database connection
				comm.Connection = new SqlConnection();
				// get the connection string
				comm.Connection.ConnectionString = Globals.ConnectionString;
				// Open the connection
				comm.Connection.Open();			

                string strQry = "";

                // Example: with m_UnitID 12, {2} becomes " AND UNIT_ID = 12 " and limits the rows
                // to that unit. With 0, {2} stays empty and all units match.
                if (m_UnitID != 0)
                {
                    strQry =  string.Format(" AND UNIT_ID = {0} ", m_UnitID);
                }
				//Set up the sql query
                comm.CommandText = string.Format("SELECT TOP 100 PERCENT USER_PROJECT_ROLE_LINK_HISTORY_ID FROM USER_PROJECT_ROLE_LINK_HISTORY " +
                                                                "INNER JOIN ROLE ON ROLE.ROLE_ID = USER_PROJECT_ROLE_LINK_HISTORY.ROLE_ID " + 
                                                                "WHERE ROLE.ROLE_ID = {0} AND  PROJECT_ID = {1} {2} ORDER BY ROLE.NAME ASC", (int)Role, m_Project_ID, strQry);

				// Execute the query, retrieving the returned table
				SqlDataReader dr = comm.ExecuteReader();
				
				// read each of the returned records
				while (dr.Read())
				{
					// add the record ID to the collection...
					m_Items.Add(new UserProjectRoleLinkHistory ((int)dr.GetSqlInt32(0), m_UserContextID));					
				}
				dr.Close();				
			}
			catch( Exception exc )
			{
				// Send out any error    
				Debug.Trace(exc.Message);
			}
			finally
			{
				// close the database connection
				comm.Connection.Close();
				// get rid of the db object
				comm = null;
			}
            
			// Return results.
			return m_Items.Count;
		}
	}
}
