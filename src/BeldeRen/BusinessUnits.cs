/*
 * Loads sets of business units from the UNIT table into the inherited m_Items list, and also
 * inserts, checks and deletes UNIT rows. Most loaders clear the list, open their own connection
 * from Globals.ConnectionString, wrap each row's UNIT_ID and usually NAME in a new BusinessUnit,
 * and return the resulting count. Several operations first copy the whole UNIT_ID/PARENT_UNIT_ID
 * tree into a TreeItem array. GetChildUnits or GetParentUnits then walk that array and build a
 * comma-separated ID list for a later IN(...) clause. The fields statusID, UnitType, ParentUnitID
 * and showOrder come from the constructors or setters and steer the queries that Load,
 * LoadByStatus, Add and the tree checks run, so set them before those calls. Most errors are
 * caught and sent to Debug.Trace or the status message, leaving the list empty or partly filled.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;
using System.Collections;

namespace BeldeRen
{
    /// <summary>
    /// Collection of business units.
    /// </summary>
    public class BusinessUnits:BaseCollection
    {
        /// <summary>
        /// Selects the branch of LoadChildren's switch. It keeps the value of new ShowOrder()
        /// unless the six-argument constructor replaces it.
        /// </summary>
        ShowOrder showOrder = new ShowOrder();
        /// <summary>
        /// Parent under which Add inserts a new unit, and 0 until a constructor sets it. The
        /// type-and-status constructor derives it from the unit type instead of taking it as an
        /// argument.
        /// </summary>
        private int ParentUnitID = 0;

        /// <summary>
        /// Position-based access to the list the loaders fill. The stored entry is cast to
        /// BusinessUnit, so anything else placed in m_Items would throw an InvalidCastException
        /// here.
        /// </summary>
        public BusinessUnit this[int index]
        {
            get{return (BusinessUnit)m_Items[index];}
        }

        /// <summary>
        /// Delegates the lookup to the base class and casts the result. A null result stays null,
        /// because casting null to a class type succeeds.
        /// </summary>
        public BusinessUnit ItemByID(string Name)
        {
            return (BusinessUnit)base.ItemByID(Name);
        }
        /// <summary>
        /// Same cast over the base class lookup, keyed by the numeric unit ID instead of a string.
        /// </summary>
        public BusinessUnit ItemByID(int ID)
        {
            return (BusinessUnit)base.ItemByID(ID);
        }
        /// <summary>
        /// STATUS_ID filter read by LoadByStatus, isParentable and LoadChildren; Load(int) has a
        /// parameter of the same name that hides this field.
        /// </summary>
        private int statusID = 1;//set funtion setStatus(int Status) to set status;
        /// <summary>
        /// UNIT_TYPE_ID filter read by Load, Load(int), LoadByStatus, AddByUserLogin, isParentable
        /// and isRelatedChild_Parent. At 1, several of these take a separate branch.
        /// </summary>
        private int UnitType = 1;// unit with ParentUnitType=1 is Administration unit;
        /// <summary>
        /// Builds an empty collection with ParentUnitID 0, statusID 1 and UnitType 1. Nothing is
        /// read until a Load method is called.
        /// </summary>
        public BusinessUnits(int iContextUserID):base(iContextUserID)
        {
        }
        /// <summary>
        /// Chains to the preloading constructor, so the children of iParentUnitID are read from the
        /// database at once.
        /// </summary>
        public BusinessUnits(int iParentUnitID, int iContextUserID) : this(iParentUnitID, iContextUserID, true) { }
        /// <summary>
        /// Stores the parent for later Add calls. With Preload set, it fills the list with every
        /// unit whose PARENT_UNIT_ID matches, of any status or type.
        /// </summary>
        public BusinessUnits(int iParentUnitID, int iContextUserID,bool Preload):base(iContextUserID)
        {
            ParentUnitID = iParentUnitID;
            if(Preload)
            {
                //to use this option, set the Parent unit id
                LoadUnitsByParent(iParentUnitID);
            }
        }
        public BusinessUnits(int iUnitType, int iStatus, int iContextUserID, bool Preload):base(iContextUserID)
        {
            this.statusID = iStatus;
            this.UnitType = iUnitType;
            // ParentUnitID is not passed in but derived: type 1 gives 0, and any other type gives
            // 1.
            this.ParentUnitID = (iUnitType == 1) ? 0 : 1;

            if(Preload)
            {
                // Fills the list with units of exactly this type and status, sorted by name and
                // without UNIT_ID 2.
                LoadByType(iUnitType, iStatus);
            }
        }
        public BusinessUnits(int iContextUserID, bool Preload):base(iContextUserID)
        {
            if(Preload)
            {
                // Load() uses the default UnitType of 1 here, so it lists the context user's unit
                // and its descendants of any type.
                Load();
            }
        }

        /// <summary>
        /// Assigns every filter field before the optional LoadChildren call. LoadChildren reads
        /// statusID and showOrder from the fields, not from its argument, so this order matters.
        /// </summary>
        public BusinessUnits(int iContextUserID,int UnitType,int ParentUnitID,
            int Status,  ShowOrder showerOrder, bool Preload) : base (iContextUserID) 
        {
            statusID       = Status;
            this.UnitType = UnitType;
            showOrder     = showerOrder;
            this.ParentUnitID= ParentUnitID;
            if(Preload)
            {
                LoadChildren(ParentUnitID);
            }
        }
        public void setStatus(int status)
        {
            // Changes only the stored filter. Items already in the list are not reloaded.
            this.statusID = status;	
        }
        public void setUnitType(int v)
        {
            // Changes only the stored type. The next Load, Add or tree check picks it up.
            this.UnitType = v;
        }
        /// <summary>
        /// Runs a recursive common table expression on the server. The anchor row is iParentUnit
        /// itself, but only when its STATUS_ID is 1; each pass then adds the units whose
        /// PARENT_UNIT_ID is a unit already found. Only the anchor is filtered on status, so
        /// descendants are returned whatever their status, and an inactive parent returns nothing.
        /// Names are not read, so each BusinessUnit gets an empty name.
        /// </summary>
        public int LoadAllActiveSubUnits(int iParentUnit)
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            // The semicolon after SET @unit_id ends the statement before WITH, which a CTE
            // requires. ORDER BY NAME sorts the whole result. SQL Server's default recursion limit
            // of 100 levels raises an error on deeper trees, and that error ends in the catch
            // below.
            string sql = @"
                    BEGIN
                    SET NOCOUNT ON;
                    DECLARE @unit_id int
                    SET @unit_id = {0}; 
                    WITH RECURSIVE_SELECT (UNIT_ID, NAME)
                    AS
                    (
                        SELECT UNIT_ID, NAME
                        FROM UNIT WHERE UNIT_ID = @unit_id AND STATUS_ID = 1
                        UNION ALL
                        SELECT UNIT.UNIT_ID, UNIT.NAME FROM UNIT
                        JOIN RECURSIVE_SELECT ON UNIT.PARENT_UNIT_ID = RECURSIVE_SELECT.UNIT_ID
                    )
                    SELECT UNIT_ID FROM RECURSIVE_SELECT ORDER BY NAME
                    END";
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // The parent ID is formatted into the text as a literal integer, so @unit_id
                // receives it when the batch runs.
                cmd.CommandText = String.Format(sql, iParentUnit);

                SqlDataReader dr = cmd.ExecuteReader();
                while(dr.Read())
                {
                    // The explicit cast from SqlInt32 to int throws on a NULL value, which would
                    // end the loop in the catch.
                    m_Items.Add(new BusinessUnit((int)dr.GetSqlInt32(0),""));

                }
                dr.Close();
            }
            catch(Exception ex)
            {
                // Unlike most loaders in this class, this one reports failures through
                // m_StatusMessage instead of Debug.Trace. The returned count is the number of rows
                // read before the failure.
                m_StatusMessage = ex.Message;
            }
            finally
            {
                // Runs even when Open failed; calling Close on a SqlConnection that is not open
                // does nothing.
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }
        /// <summary>
        /// Leaves the tree walk to the database function GETCHILDUNITS, called with the parent ID.
        /// Only the first column is read, as the unit ID, and rows with UNIT_ID 2 are dropped.
        /// Names stay empty, as in LoadAllActiveSubUnits.
        /// </summary>
        public int LoadAllSubUnits(int iParentUnit)
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = String.Format(@"SELECT * FROM GETCHILDUNITS({0}) WHERE UNIT_ID <> 2 ", iParentUnit);

                SqlDataReader dr = cmd.ExecuteReader();
                while(dr.Read())
                {
                    m_Items.Add(new BusinessUnit((int)dr.GetSqlInt32(0),""));

                }
                dr.Close();
            }
            catch(Exception ex)
            {
                m_StatusMessage = ex.Message;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }
        /// <summary>
        /// Reads units with the given status and type, excluding UNIT_ID 2, ordered by name. The
        /// constructor that preloads by type calls this.
        /// </summary>
        public int LoadByType(int iTypeID, int iStatusID)
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // TOP 100 PERCENT returns every matching row. The status comes first in the format
                // arguments and the type second, the reverse of the parameter order.
                cmd.CommandText = String.Format(@"SELECT TOP 100 PERCENT UNIT_ID, NAME FROM UNIT WHERE STATUS_ID = {0} AND UNIT_TYPE_ID = {1} AND UNIT_ID <> 2 ORDER BY NAME", iStatusID, iTypeID);

                SqlDataReader dr = cmd.ExecuteReader();
                while(dr.Read())
                {
                    // GetString throws on a NULL NAME, so such a row ends the loop; the items read
                    // before it stay in the list.
                    m_Items.Add(new BusinessUnit((int)dr.GetSqlInt32(0),dr.GetString(1)));

                }
                dr.Close();
            }
            catch(Exception ex)
            {
                // The failing SQL text is traced with the error message, so the exact filter
                // values can be seen.
                Debug.Trace(String.Format("ERROR LOADING BUSINESS UNITS: {0} {1}", ex.Message,cmd.CommandText));
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }
        /// <summary>
        /// Fills the list with the units the context user's unit may see, filtered by the stored
        /// statusID in every branch. The whole UNIT tree is copied into memory, and the user's unit
        /// plus all its descendants become an ID list. The final query then depends on UnitType and
        /// on whether the user is a vendor.
        /// </summary>
        public int LoadByStatus()
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {	
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = "SELECT COUNT(UNIT_ID) FROM UNIT";
                int iCount = Convert.ToInt32(cmd.ExecuteScalar());
                // The count sizes the array before the rows are read, so the reader loop below
                // fills it one slot at a time.
                TreeItem[] arTreeItems = new TreeItem[iCount];

                cmd.CommandText = "SELECT TOP 100 PERCENT UNIT_ID, PARENT_UNIT_ID FROM UNIT";
                SqlDataReader dr = cmd.ExecuteReader();

                // The User is built from the context user ID. Its BusinessUnit is the root of the
                // tree walk, and its isVendor flag chooses the branch below.
                User u = new User(m_UserContextID,"");
                int i = 0;
                while(dr.Read())
                {
                    arTreeItems[i] = new TreeItem(dr.GetInt32(0),dr.GetInt32(1));
                    i++;
                }
                dr.Close();

                // The list starts with the user's own unit, so IN(...) is never empty. Example:
                // unit 5 has children 7 and 9, and 9 has a child 12; with that array order the
                // walk gives "5,7,9,12".
                string strUnitIDList = u.BusinessUnit.ID.ToString();
                GetChildUnits(ref arTreeItems,u.BusinessUnit.ID, ref strUnitIDList);

                // Type 1 gives only type-1 units inside the user's subtree with the stored status.
                // A vendor user gives units of the stored UnitType inside the subtree.
                if(UnitType == 1)
                {
                    cmd.CommandText = @"SELECT TOP 100 PERCENT UNIT_ID, NAME FROM UNIT WHERE STATUS_ID = " + statusID.ToString()  + @" AND UNIT_ID IN(" + strUnitIDList + ") AND UNIT_TYPE_ID = 1";
                }
                else if(u.isVendor)
                {
                    //if the bus unit is a vendor then the bus unit can NOT
                    //see other vendors
                    cmd.CommandText = @"SELECT TOP 100 PERCENT UNIT_ID, NAME FROM UNIT WHERE STATUS_ID = " + statusID.ToString()  + @" AND UNIT_ID IN(" + strUnitIDList + @") AND UNIT_TYPE_ID = " + this.UnitType ;			
                }
                else
                {
                    // Non-vendor users with a type other than 1 see every unit above ID 2 with the
                    // stored status and a type other than 1. The subtree list built above is not
                    // used in this branch.
                    cmd.CommandText = @"SELECT TOP 100 PERCENT UNIT_ID, NAME FROM UNIT WHERE UNIT_ID > 2 AND STATUS_ID = " + statusID.ToString() + @" AND UNIT_TYPE_ID <> 1 ";			
                }

                // The reader variable is reused. The first reader was closed above, which the
                // connection requires before it can open another reader.
                dr = cmd.ExecuteReader();
                while(dr.Read())
                {
                    m_Items.Add(new BusinessUnit((int)dr.GetSqlInt32(0),dr.GetString(1)));

                }	
                dr.Close();

            }
            catch(Exception ex)
            {
                Debug.Trace(ex.Message + " " + cmd.CommandText);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }
        /// <summary>
        /// Lists each active unit with a type other than 1 that has at least one user in
        /// USER_PROJECT_ROLE_LINK. DISTINCT folds the duplicate rows the joins produce when a unit
        /// has several users or links. Without ORDER BY, the server decides the row order.
        /// </summary>
        public int LoadSelectVendorUnit()
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = String.Format(@"SELECT DISTINCT UNIT.UNIT_ID, NAME FROM UNIT INNER JOIN [USER] ON [USER].UNIT_ID = UNIT.UNIT_ID INNER JOIN USER_PROJECT_ROLE_LINK ON [USER].USER_ID = USER_PROJECT_ROLE_LINK.USER_ID WHERE UNIT.STATUS_ID = 1 AND UNIT_TYPE_ID <> 1");

                SqlDataReader dr = cmd.ExecuteReader();
                while(dr.Read())
                {
                    m_Items.Add(new BusinessUnit((int)dr.GetSqlInt32(0),dr.GetString(1)));
                }	
                dr.Close();
            }
            catch(Exception ex)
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
        /// Uses the same joins as LoadSelectVendorUnit, narrowed to links whose PROJECT_ID is
        /// iProjectID. A project with no such links yields an empty list and 0.
        /// </summary>
        public int LoadVendorsWithRoleOnProject(int iProjectID)
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = String.Format(@"SELECT DISTINCT UNIT.UNIT_ID, NAME FROM UNIT INNER JOIN [USER] ON [USER].UNIT_ID = UNIT.UNIT_ID INNER JOIN USER_PROJECT_ROLE_LINK ON [USER].USER_ID = USER_PROJECT_ROLE_LINK.USER_ID WHERE UNIT.STATUS_ID = 1 AND UNIT_TYPE_ID <> 1 AND PROJECT_ID = {0}", iProjectID);

                SqlDataReader dr = cmd.ExecuteReader();
                while(dr.Read())
                {
                    m_Items.Add(new BusinessUnit((int)dr.GetSqlInt32(0),dr.GetString(1)));
                }	
                dr.Close();
            }
            catch(Exception ex)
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
        /// Reads direct children only, with no status or type filter, and does not follow
        /// grandchildren. The preloading parent constructor calls it.
        /// </summary>
        private int LoadUnitsByParent(int iParentUnitID)
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {	
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = String.Format(@"SELECT DISTINCT UNIT.UNIT_ID, NAME FROM UNIT WHERE PARENT_UNIT_ID = {0}", iParentUnitID);

                SqlDataReader dr = cmd.ExecuteReader();
                while(dr.Read())
                {
                    m_Items.Add(new BusinessUnit((int)dr.GetSqlInt32(0),dr.GetString(1)));
                }	
                dr.Close();
            }
            catch(Exception ex)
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
        /// Collects the units of users who hold ROLE_ID 7 on the project, sorted by name. The list
        /// is not cleared first, so these rows are appended to any items already held, and the
        /// returned count includes those items.
        /// </summary>
        public int LoadPublishToVendorUnits(int ProjectID)
        {
            SqlCommand cmd = new SqlCommand();
            BusinessUnits buTemp = new BusinessUnits(m_UserContextID);
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = String.Format(@"SELECT DISTINCT UNIT.UNIT_ID , UNIT.NAME FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].USER_ID = USER_PROJECT_ROLE_LINK.USER_ID INNER JOIN UNIT ON [USER].UNIT_ID = UNIT.UNIT_ID WHERE PROJECT_ID={0} AND ROLE_ID = 7 ORDER BY NAME ASC", ProjectID);
                SqlDataReader dr = cmd.ExecuteReader();
                while(dr.Read())
                {
                    // The explicit cast from SqlString to string throws when the NAME value is
                    // Null.
                    BusinessUnit b = new BusinessUnit((int)dr.GetSqlInt32(0),(string)dr.GetSqlString(1));
                    m_Items.Add(b);
                }
                dr.Close();
            }
            catch(Exception ex)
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
        /// Joins units through their users' project links to PROJECT. It keeps active type-2 units
        /// whose UNIT_ID equals VENDOR_UNIT_ID in the same joined row; DISTINCT leaves one row per
        /// unit.
        /// </summary>
        public int LoadAwardedVendorUnits()
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = String.Format(@"SELECT DISTINCT UNIT.UNIT_ID, UNIT.NAME FROM UNIT INNER JOIN [USER] ON [USER].UNIT_ID = UNIT.UNIT_ID  INNER JOIN USER_PROJECT_ROLE_LINK ON [USER].USER_ID = USER_PROJECT_ROLE_LINK.USER_ID  INNER JOIN PROJECT ON PROJECT.PROJECT_ID = USER_PROJECT_ROLE_LINK.PROJECT_ID  WHERE UNIT.STATUS_ID = 1 AND UNIT_TYPE_ID = 2 AND UNIT.UNIT_ID = VENDOR_UNIT_ID");


                SqlDataReader dr = cmd.ExecuteReader();
                while(dr.Read())
                {
                    m_Items.Add(new BusinessUnit((int)dr.GetSqlInt32(0),dr.GetString(1)));
                }	
                dr.Close();
            }
            catch(Exception ex)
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
        /// The parameter hides the statusID field, so the stored status is neither used nor
        /// changed; the type filter comes from the UnitType field. Example: with UnitType 2,
        /// Load(1) reads unsorted units with STATUS_ID 1 and UNIT_TYPE_ID 2.
        /// </summary>
        public int Load(int statusID)
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = String.Format(@"SELECT TOP 100 PERCENT UNIT_ID, NAME FROM UNIT WHERE STATUS_ID = {0} AND UNIT_TYPE_ID= {1}", statusID, this.UnitType);

                SqlDataReader dr = cmd.ExecuteReader();
                while(dr.Read())
                {
                    m_Items.Add(new BusinessUnit((int)dr.GetSqlInt32(0),dr.GetString(1)));
                }
                dr.Close();
            }
            catch(Exception ex)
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
        /// Appends an already-built unit in memory only. Nothing is written to the database, and
        /// duplicates are not checked.
        /// </summary>
        public void Add(BusinessUnit b)
        {
            m_Items.Add(b);
        }

        /// <summary>
        /// Inserts an active placeholder row named UNTITLED under ParentUnitID, typed like that
        /// parent, and appends a BusinessUnit with the new ID and an empty name. It returns that
        /// item, or null when the insert or ID read fails.
        /// </summary>
        public BusinessUnit Add()
        {
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = Globals.ConnectionString;

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            // The connection is opened outside the try, so a failure to open throws to the caller
            // instead of returning null.
            cn.Open();
        
            User user = new User(m_UserContextID, "");
            try
            {
                if(this.UnitType == 1)
                {
                    cmd.CommandText = "SELECT UNIT_TYPE_ID FROM UNIT WHERE UNIT_ID = " + ParentUnitID;
                    // If no UNIT row has the parent's ID, iChildUnitID keeps 1 and the new unit is
                    // created with type 1.
                    int iChildUnitID = 1;
                    SqlDataReader dr =cmd.ExecuteReader();
                    while(dr.Read())
                    {
                        iChildUnitID = dr.GetInt32(0);
                    }
                    dr.Close();

                    // The parent's type is copied as the child's type. Example: a parent of type 2
                    // produces a type-2 child.
                    cmd.CommandText = String.Format("INSERT INTO UNIT (NAME, PARENT_UNIT_ID, UNIT_TYPE_ID,STATUS_ID) VALUES('UNTITLED',{0},{1},1)",ParentUnitID,iChildUnitID);
                }
                else
                {
                    cmd.CommandText = "SELECT UNIT_TYPE_ID FROM UNIT WHERE UNIT_ID = " + ParentUnitID;
                    int iChildUnitID = 1;
                    SqlDataReader dr =cmd.ExecuteReader();
                    while(dr.Read())
                    {
                        iChildUnitID = dr.GetInt32(0);
                    }
                    dr.Close();
                    cmd.CommandText = String.Format("INSERT INTO UNIT (NAME, PARENT_UNIT_ID, UNIT_TYPE_ID,STATUS_ID) VALUES('UNTITLED',{0},{1},1)",ParentUnitID,iChildUnitID);
                }
            
                // The new ID is read back in the same batch as the insert.
                cmd.CommandText += "; SELECT SCOPE_IDENTITY() AS MAXVAL";
                // ExecuteScalar reads the SCOPE_IDENTITY value, the first result set of the batch.
                // A missing identity cannot be converted to an int and lands in the catch, so no
                // item is added.
                int iID = Convert.ToInt32(cmd.ExecuteScalar().ToString());

                m_Items.Add(new BusinessUnit(iID,""));
            }
            catch(Exception ex)
            {
                Debug.Trace(ex.Message + " " + cmd.CommandText);
                // The connection is closed here as well, because the return skips the cleanup
                // after the catch.
                cn.Close();
                return null;
            }
            cn.Close();
            cmd = null;
            cn = null;

            // Returns the new unit, the last item in the collection; null when the insert failed.
            if(m_Items.Count > 0)
                return (BusinessUnit)m_Items[m_Items.Count-1];
            else
                return null;
        }

        /// <summary>
        /// Inserts an active row named 'A New BusinessUnit' directly under the context user's own
        /// unit, ignoring ParentUnitID. Type 1 is written when UnitType is 1, and UnitType
        /// otherwise. It returns the appended item, or null on failure.
        /// </summary>
        public BusinessUnit AddByUserLogin()
        {
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = Globals.ConnectionString;

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            cn.Open();

            User user = new User(m_UserContextID, "");
            try
            {
                if(this.UnitType == 1)
                {
                    cmd.CommandText = String.Format("INSERT INTO UNIT (NAME, PARENT_UNIT_ID, UNIT_TYPE_ID,STATUS_ID) VALUES('A New BusinessUnit',{0},{1},1)",user.BusinessUnit.ID,1);
                }
                else
                {
                    cmd.CommandText = String.Format("INSERT INTO UNIT (NAME, PARENT_UNIT_ID, UNIT_TYPE_ID,STATUS_ID) VALUES('A New BusinessUnit',{0},{1},1)",user.BusinessUnit.ID,this.UnitType);
                }
                cmd.CommandText += "; SELECT SCOPE_IDENTITY() AS MAXVAL";
                // Like Add, the identity comes back in the same batch, and a failure to read it
                // returns null before any item is added.
                int iID = Convert.ToInt32(cmd.ExecuteScalar().ToString());

                // Unlike Add(), the in-memory item carries the same name as the inserted row.
                m_Items.Add(new BusinessUnit(iID,"A New BusinessUnit"));
            }
            catch(Exception ex)
            {
                Debug.Trace(ex.Message + " " + cmd.CommandText);
                cn.Close();
                return null;
            }
            cn.Close();
            cmd = null;
            cn = null;

            if(m_Items.Count > 0)
                return (BusinessUnit)m_Items[m_Items.Count-1];
            else
                return null;
        }
        /// <summary>
        /// True when no row in the listed tables refers to iID. The ID is checked against UNIT_ID,
        /// VENDOR_ID and VENDOR_UNIT_ID columns alike. Once one count is above zero, the &amp;&amp;
        /// skips the remaining queries. If a query throws, the result is false and the error goes
        /// to StatusMessage.
        /// </summary>
        public bool isRemovable(int iID)
        {
            bool bFlag = true;
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = Globals.ConnectionString;

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            // Opening happens before the try, so a connection failure throws to the caller instead
            // of producing false.
            cn.Open();

            try
            {

                string strID = iID.ToString();

                cmd.CommandText = String.Format("SELECT COUNT(COMPONENT_ID) FROM COMPONENT WHERE UNIT_ID = {0}", strID);
                if(Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                {
                    bFlag = false;
                }

                cmd.CommandText = String.Format("SELECT COUNT(CORRESPOND_ID) FROM CORRESPOND WHERE VENDOR_ID = {0}", strID);
                if(bFlag && Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                    bFlag = false;

                cmd.CommandText = String.Format("SELECT COUNT(ITEM_PROPERTY_DATA_LINK_ID) FROM ITEM_PROPERTY_DATA_LINK WHERE UNIT_ID = {0}", strID);
                if(bFlag && Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                    bFlag = false;

                cmd.CommandText = String.Format("SELECT COUNT(PART_ID) FROM PART WHERE VENDOR_ID = {0}", strID);
                if(bFlag && Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                    bFlag = false;

                cmd.CommandText = String.Format("SELECT COUNT(PRICING_ID) FROM PRICING WHERE VENDOR_UNIT_ID = {0}", strID);
                if(bFlag && Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                    bFlag = false;

                cmd.CommandText = String.Format("SELECT COUNT(PRICING_HISTORY_ID) FROM PRICING_HISTORY WHERE VENDOR_UNIT_ID = {0}", strID);
                if(bFlag && Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                    bFlag = false;

                cmd.CommandText = String.Format("SELECT COUNT(PROJECT_ID) FROM PROJECT WHERE VENDOR_UNIT_ID = {0}", strID);
                if(bFlag && Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                    bFlag = false;

                cmd.CommandText = String.Format("SELECT COUNT(PROJECT_HISTORY_ID) FROM PROJECT_HISTORY WHERE VENDOR_UNIT_ID = {0}", strID);
                if(bFlag && Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                    bFlag = false;

                cmd.CommandText = String.Format("SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE VENDOR_ID = {0}", strID);
                if(bFlag && Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                    bFlag = false;

                cmd.CommandText = String.Format("SELECT COUNT(RESPONSE_HISTORY_ID) FROM RESPONSE_HISTORY WHERE VENDOR_ID = {0}", strID);
                if(bFlag && Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                    bFlag = false;
            }
            catch(Exception ex)
            {
                bFlag = false;
                this.StatusMessage = ex.Message + " " + cmd.CommandText;
            }
            // Cleanup sits after the catch rather than in a finally, and every path reaches it
            // because the catch does not rethrow.
            cn.Close();
            cmd = null;
            cn =null;

            return bFlag;
        }
        /// <summary>
        /// Deletes the unit iID together with every descendant in one DELETE. The tree is read into
        /// memory first so that GetChildUnits can collect the IDs; for example, removing 5 with
        /// children 7 and 9 runs DELETE ... IN(5,7,9). The reference checks of isRemovable are not
        /// made here, m_Items is left unchanged, and errors are only traced.
        /// </summary>
        public void Remove(int iID)
        {
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = Globals.ConnectionString;

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            cn.Open();

            try
            {
                cmd.CommandText = "SELECT COUNT(UNIT_ID) FROM UNIT";
                int iCount = Convert.ToInt32(cmd.ExecuteScalar());
                TreeItem[] arTreeItems = new TreeItem[iCount];

                cmd.CommandText = "SELECT TOP 100 PERCENT UNIT_ID, PARENT_UNIT_ID FROM UNIT";
                SqlDataReader dr = cmd.ExecuteReader();

                int i=0;
                while(dr.Read())
                {
                    // GetInt32 throws on a NULL PARENT_UNIT_ID, which ends the read in the catch.
                    // Top-level units carry 0 as their parent, as the admin lookups below query.
                    arTreeItems[i] = new TreeItem(dr.GetInt32(0),dr.GetInt32(1));
                    i++;
                }
                dr.Close();

                string strUnitIDList = iID.ToString();
                GetChildUnits(ref arTreeItems,iID, ref strUnitIDList);


                // One statement covers the whole subtree, so either all listed rows are deleted or
                // the error is traced.
                cmd.CommandText = String.Format("DELETE FROM UNIT WHERE(UNIT_ID IN({0})) ", strUnitIDList);
                cmd.ExecuteNonQuery();
            }
            catch(Exception ex)
            {
                Debug.Trace(ex.Message + " " + cmd.CommandText);
            }
            cn.Close();
            cmd = null;
            cn = null;
        }
        /// <summary>
        /// Depth-first walk: it scans the whole array for entries whose ParentID is iCurrentID,
        /// appends each ID with a leading comma and recurses into it. The order is therefore a
        /// child, that child's descendants, then the next child. Every call rescans all entries.
        /// The parent links must form a tree, since a unit that is its own ancestor would recurse
        /// until the stack overflows.
        /// </summary>
        private void GetChildUnits(ref TreeItem[] arTreeItems, int iCurrentID, ref string strUnitIDList)
        {
            //cycle each row
            for(int i=0;i < arTreeItems.Length;i++)
            {
                if(arTreeItems[i].ParentID == iCurrentID)
                {
                    strUnitIDList += "," + arTreeItems[i].ID.ToString();
                    GetChildUnits(ref arTreeItems, arTreeItems[i].ID, ref strUnitIDList);

                }
            }
        }
        /// <summary>
        /// Walks upward: it finds the entry with ID iCurrentID and, if its ParentID is above 0,
        /// appends that parent and recurses on it. The walk stops at a parent of 0 or at an ID
        /// missing from the array. The comma is left off while the list is empty. Example: for
        /// 12→9→5→0, starting at 12 with an empty list gives "9,5".
        /// </summary>
        private void GetParentUnits(ref TreeItem[] arTreeItems, int iCurrentID, ref string strUnitIDList)
        {
            //cycle each row
            for(int i=0;i < arTreeItems.Length;i++)
            {
                if(arTreeItems[i].ID == iCurrentID && arTreeItems[i].ParentID > 0)
                {
                    if(strUnitIDList.Length == 0)
                    {
                        strUnitIDList += arTreeItems[i].ParentID.ToString();
                    }
                    else
                    {
                        strUnitIDList += "," + arTreeItems[i].ParentID.ToString();
                    }
                    GetParentUnits(ref arTreeItems, arTreeItems[i].ParentID, ref strUnitIDList);
                }
            }
        }
        /// <summary>
        /// True when unitID may go under ParentUnitID, that is, when unitID is neither that parent
        /// nor one of its ancestors. Ancestors are followed only through units of the stored type
        /// and status. Example: if 12's chain is 12→9→5, then isParentable(5, 12) builds "12,9,5",
        /// finds 5 in it and returns false. Clear() also empties the loaded list, and an error
        /// leaves iCount 0 and returns true.
        /// </summary>
        public bool isParentable(int unitID, int ParentUnitID)
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            int iCount = 0;
            try
            {	
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = String.Format(@"SELECT COUNT(UNIT_ID) FROM UNIT WHERE UNIT_TYPE_ID = {0} AND STATUS_ID = {1}", this.UnitType, this.statusID);
                int iCount2 = Convert.ToInt32(cmd.ExecuteScalar());
                TreeItem[] arTreeItems = new TreeItem[iCount2];

                cmd.CommandText = String.Format(@"SELECT TOP 100 PERCENT UNIT_ID, PARENT_UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = {0} AND STATUS_ID = {1}", this.UnitType, this.statusID);

                SqlDataReader dr = cmd.ExecuteReader();
                int i = 0;
                while(dr.Read())
                {
                    arTreeItems[i] = new TreeItem(dr.GetInt32(0), dr.GetInt32(1));
                    i++;
                }
                dr.Close();

                // The parameter, which hides the field of the same name, seeds the list, so the
                // proposed parent itself counts as a forbidden value.
                string strUnitIDList = ParentUnitID.ToString();
                GetParentUnits(ref arTreeItems,ParentUnitID, ref strUnitIDList);

                // The test unitID IN(list) does not depend on the row, so the count is either 0 or
                // the number of units with that type and status.
                cmd.CommandText = String.Format(@"SELECT  COUNT(UNIT_ID) FROM UNIT WHERE STATUS_ID = {0} AND  {1} IN({2}) AND UNIT_TYPE_ID = {3}", statusID,unitID, strUnitIDList, UnitType);
                iCount = Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch(Exception ex)
            {
                Debug.Trace(ex.Message + " " + cmd.CommandText);
            }
            finally
            {
                if(cmd.Connection != null)
                    cmd.Connection.Close();
            }
            return (iCount == 0);
        }
        /// <summary>
        /// True when ParentID is an ancestor of Child_ID, following units of the stored type only,
        /// regardless of status. The list starts empty, so Child_ID itself is not included. Clear()
        /// empties the loaded list, and an error gives false.
        /// </summary>
        public bool isRelatedChild_Parent(int Child_ID, int ParentID)
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            int iCount = 0;
            string strUnitIDList = "";

            try
            {	
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = String.Format(@"SELECT COUNT(UNIT_ID) FROM UNIT WHERE UNIT_TYPE_ID = {0}", this.UnitType);
                int iCount2 = Convert.ToInt32(cmd.ExecuteScalar());
                TreeItem[] arTreeItems = new TreeItem[iCount2];

                cmd.CommandText = String.Format(@"SELECT TOP 100 PERCENT UNIT_ID, PARENT_UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = {0}", this.UnitType);

                SqlDataReader dr = cmd.ExecuteReader();
                int i = 0;
                while(dr.Read())
                {
                    arTreeItems[i] = new TreeItem(dr.GetInt32(0), dr.GetInt32(1));
                    i++;
                }
                dr.Close();

                GetParentUnits(ref arTreeItems,Child_ID, ref strUnitIDList);
                // With no ancestors the second query is skipped, because an empty IN() is not
                // valid SQL.
                if(strUnitIDList.Length != 0)
                {
                    cmd.CommandText = String.Format(@"SELECT  COUNT(UNIT_ID) FROM UNIT WHERE {0} IN({1}) AND UNIT_TYPE_ID = {2}", ParentID, strUnitIDList, UnitType);
                    iCount = Convert.ToInt32(cmd.ExecuteScalar());
                }
                else
                    iCount = 0;

            }
            catch(Exception ex)
            {
                Debug.Trace(ex.Message + " " + cmd.CommandText);
            }
            finally
            {
                if(cmd.Connection != null)
                    cmd.Connection.Close();
            }
            return (iCount > 0);
        }

        /// <summary>
        /// Works like LoadByStatus but without any status filter. The type-1 branch takes every
        /// unit in the user's subtree, the vendor branch those of the stored UnitType, and the
        /// remaining branch every unit above ID 2 of that type.
        /// </summary>
        public int Load()
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = "SELECT COUNT(UNIT_ID) FROM UNIT";
                int iCount = Convert.ToInt32(cmd.ExecuteScalar());
                TreeItem[] arTreeItems = new TreeItem[iCount];

                cmd.CommandText = "SELECT TOP 100 PERCENT UNIT_ID, PARENT_UNIT_ID FROM UNIT";
                SqlDataReader dr = cmd.ExecuteReader();

                int i = 0;
                while(dr.Read())
                {
                    arTreeItems[i] = new TreeItem(dr.GetInt32(0),dr.GetInt32(1));
                    i++;
                }
                dr.Close();

                // The User is only needed for its unit ID and isVendor flag. It is built after the
                // first reader is closed.
                User u = new User(m_UserContextID,"");
                string strUnitIDList = u.BusinessUnit.ID.ToString();
                GetChildUnits(ref arTreeItems,u.BusinessUnit.ID, ref strUnitIDList);

                if(UnitType == 1)
                {
                    cmd.CommandText = @"SELECT TOP 100 PERCENT UNIT_ID, NAME FROM UNIT WHERE UNIT_ID IN(" + strUnitIDList + ")";
                }
                else if(u.isVendor)
                {
                    //if the bus unit is a vendor then the bus unit can NOT
                    //see other vendors
                    cmd.CommandText = @"SELECT TOP 100 PERCENT UNIT_ID, NAME FROM UNIT WHERE UNIT_ID IN("+ strUnitIDList +") AND UNIT_TYPE_ID =" + this.UnitType ;			
                }
                else
                {
                    cmd.CommandText = @"SELECT TOP 100 PERCENT UNIT_ID, NAME FROM UNIT WHERE UNIT_ID > 2 AND UNIT_TYPE_ID =" + this.UnitType;			
                }
                dr = cmd.ExecuteReader();

                while(dr.Read())
                {
                    m_Items.Add(new BusinessUnit((int)dr.GetSqlInt32(0),dr.GetString(1)));
                }	
                dr.Close();
            }
            catch(Exception ex)
            {
                Debug.Trace(ex.Message + " " + cmd.CommandText);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Reads the direct child IDs of ParentUnitID into al, then lets showOrder choose the final
        /// query. ALL and DOWN list those same direct children. UP tests each child with
        /// isRelatedChild_Parent against the context user's UnitID, and the query ends up naming
        /// the last child that passes. If no case changes it, the first query runs again and the
        /// direct children are returned. A statusID of 2 appends a STATUS_ID condition to each
        /// query.
        /// </summary>
        private int LoadChildren(int ParentUnitID)
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {	
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = String.Format(@"SELECT TOP 100 PERCENT UNIT_ID, NAME FROM UNIT WHERE PARENT_UNIT_ID = {0}", ParentUnitID);

                if(statusID == 2)
                {
                    cmd.CommandText += String.Format(@"AND STATUS_ID = 1");
                }

                SqlDataReader dr = cmd.ExecuteReader();

                // Only the IDs are kept from this first pass; names are read by the final query
                // below.
                ArrayList al = new ArrayList();
                while(dr.Read())
                {
                    al.Add(dr.GetInt32(0));
                }
                dr.Close();

                switch(showOrder)
                {
                    case ShowOrder.ALL:
                    case ShowOrder.DOWN:

                        cmd.CommandText = String.Format(@"SELECT TOP 100 PERCENT UNIT_ID, NAME FROM UNIT WHERE PARENT_UNIT_ID = {0}", ParentUnitID);
                        if(statusID == 2)
                        {
                            cmd.CommandText += String.Format(@"AND STATUS_ID = 1");
                        }
                        break;

                    case ShowOrder.UP:
                        foreach(int iChildID in al)
                        {
                            // A new User is built for each child ID and is read only for its
                            // UnitID.
                            User u = new User(m_UserContextID,"");
                            // isRelatedChild_Parent opens its own connection and calls Clear().
                            // The list is still empty at this point, so nothing loaded is lost.
                            if(this.isRelatedChild_Parent(u.UnitID, iChildID))
                            {
                                cmd.CommandText = String.Format(@"SELECT TOP 100 PERCENT UNIT_ID, NAME FROM UNIT WHERE UNIT_ID = {0}", iChildID);
                                if(statusID == 2)
                                {
                                    cmd.CommandText += String.Format(@"AND STATUS_ID = 1");
                                }
                            }
                        }
                        break;
                }
                // Runs whichever text the switch left in the command, so exactly one final query
                // fills the list.
                dr = cmd.ExecuteReader();
                while(dr.Read())
                {
                    m_Items.Add(new BusinessUnit((int)dr.GetSqlInt32(0),dr.GetString(1)));
                }	
                dr.Close();
            }
            catch(Exception ex)
            {
                Debug.Trace(ex.Message + " " + cmd.CommandText);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }
        /// <summary>
        /// Returns the first positive UNIT_ID of a top-level unit (PARENT_UNIT_ID 0) with
        /// UNIT_TYPE_ID 3, in server row order. It returns -1 when no such row exists or the query
        /// fails, and errors are dropped without a trace. Opening the connection happens before the
        /// try, so a connection failure throws.
        /// </summary>
        public static int GetTPIAdminBusinessUnit
        {
            get
            {
                int iUnitID = -1;
                SqlConnection cn = new SqlConnection();
                cn.ConnectionString = Globals.ConnectionString;

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cn;
                cn.Open();
                try
                {
                    cmd.CommandText = "SELECT UNIT_ID FROM UNIT WHERE PARENT_UNIT_ID = 0 AND UNIT_TYPE_ID = 3";

                    SqlDataReader dr = cmd.ExecuteReader();
                    while(dr.Read())
                    {
                        if(dr.GetInt32(0)>0)
                        {
                            iUnitID = dr.GetInt32(0);
                            break;
                        }
                        else
                            iUnitID = -1;
                    }
                    dr.Close();

                }
                catch(Exception)
                {
                }
                cn.Close();
                cmd = null;
                cn = null;

                return iUnitID;
            }
        }
        /// <summary>
        /// Same lookup as GetTPIAdminBusinessUnit for top-level units with UNIT_TYPE_ID 2.
        /// Non-positive IDs are skipped, -1 means none was found, and query errors are dropped
        /// silently.
        /// </summary>
        public static int GetVendorAdminBusinessUnit
        {
            get
            {
                int iUnitID = -1;
                SqlConnection cn = new SqlConnection();
                cn.ConnectionString = Globals.ConnectionString;

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cn;
                cn.Open();
                try
                {     
                    cmd.CommandText = "SELECT UNIT_ID FROM UNIT WHERE PARENT_UNIT_ID = 0 AND UNIT_TYPE_ID = 2";	

                    SqlDataReader dr = cmd.ExecuteReader();

                    while(dr.Read())
                    {
                        if(dr.GetInt32(0)>0)
                        {
                            iUnitID = dr.GetInt32(0);
                            break;
                        }
                        else
                            iUnitID = -1;
                    }
                    dr.Close();
                }
                catch(Exception)
                {
                }
                cn.Close();
                cmd = null;
                cn = null;

                return iUnitID;
            }
        }

        /// <summary>
        /// Same lookup for top-level units with UNIT_TYPE_ID 1. It returns the first positive ID
        /// read, or -1 when none is found or the query fails.
        /// </summary>
        public static int GetAdminBusinessUnit
        {
            get
            {
                int iUnitID = -1;
                SqlConnection cn = new SqlConnection();
                cn.ConnectionString = Globals.ConnectionString;

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cn;
                cn.Open();
                try
                {
                    cmd.CommandText = "SELECT UNIT_ID FROM UNIT WHERE PARENT_UNIT_ID = 0 AND UNIT_TYPE_ID = 1";

                    SqlDataReader dr = cmd.ExecuteReader();
                    while(dr.Read())
                    {
                        if(dr.GetInt32(0)>0)
                        {
                            iUnitID = dr.GetInt32(0);
                            break;
                        }
                        else
                            iUnitID = -1;
                    }
                    dr.Close();
                }
                catch(Exception)
                {
                }
                cn.Close();
                cmd = null;
                cn = null;

                return iUnitID;
            }
        }

        /// <summary>
        /// Holds one UNIT row's ID and PARENT_UNIT_ID, the only data the tree walks use. As a
        /// struct, array slots that are never filled read as ID 0 and ParentID 0.
        /// </summary>
        internal struct TreeItem
        {
            public int ID;
            public int ParentID;
            public TreeItem(int iID, int iParentID)
            {
                ID = iID;
                ParentID = iParentID;
            }
        }

    }
}
