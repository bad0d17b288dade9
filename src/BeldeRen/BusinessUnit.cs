/*
 * Represents a business unit as a row of the UNIT table, keyed by the ID given to the base-class
 * constructor. The static helpers each open their own SqlConnection from Globals.ConnectionString,
 * run one scalar query built from the given IDs, and close the connection. The instance properties
 * instead go through the inherited GetIntProperty, GetStringProperty and UpdateField calls,
 * passing column and table names. IsParent and IsChild follow PARENT_UNIT_ID recursively by
 * creating a new BusinessUnit per level, and the StatusID setter spreads a disable to child units
 * and users before writing the unit's own row.
 */
using System;
using System.Data.SqlClient;
using System.Web.Security;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
    public class BusinessUnit : BeldeRen.BaseClasses.BaseObject
    {
        // Fields
		internal int m_ParentID = 0;

        private int Project_ID;
        //Constructor
        public BusinessUnit(int ID) : this(ID, "") { }
        public BusinessUnit(int ID, string Name) : base (ID, Name)
        {
        }
        /// <summary>
        /// Returns true only when UNIT_TYPE_ID is 2, the number BusinessUnitType.Vendor carries.
        /// When no row matches, ExecuteScalar gives null, Convert.ToInt32 turns that into 0, and
        /// the result is false.
        /// </summary>
        public static bool isVendorUnit(int iUnitID)
        {
            SqlConnection oDBConn = new SqlConnection();
            oDBConn.ConnectionString = Globals.ConnectionString;
            SqlCommand oDBCmd = new SqlCommand();
            oDBCmd.Connection = oDBConn;
           
            oDBConn.Open();
            oDBCmd.CommandText = string.Format(@"SELECT UNIT_TYPE_ID FROM UNIT WHERE UNIT_ID = {0}",iUnitID);            
            int IsSupperUnit = Convert.ToInt32(oDBCmd.ExecuteScalar());
            
            bool Log;
            if (IsSupperUnit == 2)
            {
                Log = true;
            }
            else
            {
                Log = false;
            }
            oDBConn.Close();
            oDBCmd.Dispose();
            return Log;
        }
        /// <summary>
        /// 通过UNITID获得UNIT NAME
        /// </summary>
        /// <param name="iUnitID"></param>
        /// <returns></returns>
        public static string GetName(int iUnitID)
        {
            // Any exception returns an empty string. That includes the exception from calling
            // ToString on the null that ExecuteScalar gives when no row matches. The finally block
            // closes the connection on every path, including the return inside try.
            SqlConnection oDBConn = new SqlConnection();
            oDBConn.ConnectionString = Globals.ConnectionString;
            SqlCommand oDBCmd = new SqlCommand();
            try
            {
                oDBCmd.Connection = oDBConn;

                oDBConn.Open();
                oDBCmd.CommandText = string.Format(@"SELECT NAME FROM UNIT WHERE UNIT_ID = {0}", iUnitID);
                return oDBCmd.ExecuteScalar().ToString();
            }
            catch
            {
                return "";
            }
            finally
            {

                oDBConn.Close();
                oDBCmd.Dispose();
            }
        }
        /// <summary>
        /// 单位是否为该项目的检验单位
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <param name="iUnitID"></param>
        /// <returns></returns>
        public static bool isTPIUnit(int iProjectID,int iUnitID)
        {
            // Counts the links marked INSPECT = 1. Convert.ToBoolean maps a count of 0 to false
            // and any nonzero count to true, so two duplicate links also give true.
            SqlConnection oDBConn = new SqlConnection();
            oDBConn.ConnectionString = Globals.ConnectionString;
            SqlCommand oDBCmd = new SqlCommand();
            oDBCmd.Connection = oDBConn;
          
            oDBConn.Open();
            oDBCmd.CommandText = string.Format(@"SELECT COUNT(*) FROM UNIT_PROJECT_LINK WHERE INSPECT = 1 AND PROJECT_ID = {0} AND UNIT_ID = {1}", iProjectID, iUnitID);
            bool Log = Convert.ToBoolean(oDBCmd.ExecuteScalar());
            oDBConn.Close();
            oDBCmd.Dispose();
            return Log;
        }
        /// <summary>
        /// 单位是否为该项目的入围供应商
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <param name="iUnitID"></param>
        /// <returns></returns>
        public static bool isShortlisted(int iProjectID, int iUnitID)
        {
            // Uses the same count-to-bool check as isTPIUnit, with SUBMISSION_STATUS = 2 as the
            // condition.
            SqlConnection oDBConn = new SqlConnection();
            oDBConn.ConnectionString = Globals.ConnectionString;
            SqlCommand oDBCmd = new SqlCommand();
            oDBCmd.Connection = oDBConn;

            oDBConn.Open();
            oDBCmd.CommandText = string.Format(@"SELECT COUNT(*) FROM UNIT_PROJECT_LINK WHERE SUBMISSION_STATUS = 2 AND PROJECT_ID = {0} AND UNIT_ID = {1}", iProjectID, iUnitID);
            bool Log = Convert.ToBoolean(oDBCmd.ExecuteScalar());
            oDBConn.Close();
            oDBCmd.Dispose();
            return Log;
        }
        /// <summary>
        /// 单位是否为该项目的未中标供应商
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <param name="iUnitID"></param>
        /// <returns></returns>
        public static bool isUnsuccessful(int iProjectID, int iUnitID)
        {
            // Uses the same count-to-bool check, with SUBMISSION_STATUS = 3 as the condition.
            SqlConnection oDBConn = new SqlConnection();
            oDBConn.ConnectionString = Globals.ConnectionString;
            SqlCommand oDBCmd = new SqlCommand();
            oDBCmd.Connection = oDBConn;

            oDBConn.Open();
            oDBCmd.CommandText = string.Format(@"SELECT COUNT(*) FROM UNIT_PROJECT_LINK WHERE SUBMISSION_STATUS = 3 AND PROJECT_ID = {0} AND UNIT_ID = {1}", iProjectID, iUnitID);
            bool Log = Convert.ToBoolean(oDBCmd.ExecuteScalar());
            oDBConn.Close();
            oDBCmd.Dispose();
            return Log;
        }
        public void setProjectID(int ProjectID)
        {
            this.Project_ID = ProjectID;
        }
        private string m_AwardStatus = "";
        public string AwardedStatusString
        {
            set
            {
                // The text is kept only for BusinessAwardedShow, because this property has no
                // getter.
                this.m_AwardStatus = value.ToString();
            }
        }
        public string BusinessAwardedShow //获取中标状态
        {
            get
            {                
                // Example: Name "North" with status "Won" gives "North  [Won]", with two spaces
                // before the bracket. When no status has been set, the brackets are empty. Reading
                // this.Name may query the database.
                return this.Name + "  [" +this.m_AwardStatus+"]";
            }
        }
        /// <summary>
        /// 获取业务单位名称
        /// </summary>
        /// <param name="iUnitID"></param>
        /// <returns></returns>
        public static string GetBusinessName(int iUnitID)
        {
            // Unlike GetName, this method has no catch, so a unit ID with no row raises an
            // exception to the caller instead of returning an empty string.
            SqlConnection oDBConn = new SqlConnection();
            //获取数据库连接字符串 
            oDBConn.ConnectionString = Globals.ConnectionString;
            SqlCommand oDBCmd = new SqlCommand();

            oDBCmd.Connection = oDBConn;

            oDBConn.Open();

            oDBCmd.CommandText = string.Format(@"SELECT NAME FROM UNIT WHERE UNIT_ID = {0}",iUnitID);
            string BusinessName = oDBCmd.ExecuteScalar().ToString();
            oDBConn.Close();
            oDBCmd.Dispose();
            return BusinessName;
        }

        //Properties
        public string BusinessName
        {
            get
            {
                // Uses the cached name only when it is both non-null and non-empty. Otherwise it
                // reads NAME from UNIT through GetStringProperty.
                if (m_Name != null && m_Name.Length > 0)
                {
                    return m_Name;
                }
                else
                {
                    return GetStringProperty("NAME", "UNIT");
                }
            }
            set
            {
                // The cache changes only when UpdateField returns nonzero, so a write reporting
                // zero keeps the old cached name.
                if (this.UpdateField("NAME", "UNIT", value) != 0)
                {
                    m_Name = value;
                }
            }
        }//业务单位Name

        /// <summary>
        /// The new keyword hides the base-class Name. Unlike BusinessName, this getter compares
        /// only with "", so a null m_Name is returned as null instead of causing a database read.
        /// </summary>
        new public string Name
        {
            get
            {
                if (m_Name != "")
                {
                    return m_Name;
                }
                else
                {
                    return GetStringProperty("NAME", "UNIT");
                }
            }
            set
            {
                if (this.UpdateField("NAME", "UNIT", value) != 0)
                {
                    m_Name = value;
                }
            }
        }

        public int Parent
        {
            get 
            {
                // Unlike ParentID, this reads the column every time and ignores m_ParentID.
                return GetIntProperty("PARENT_UNIT_ID", "UNIT");
            }
        }//上级单位ID
        public string ParentName
        {
            get 
            {
                // Passes the parent's ID as the row to read, so this takes two lookups: the parent
                // ID first, then that unit's NAME.
                return GetStringProperty("NAME","UNIT",this.Parent);
            }
        }//获得父单位名称

        /// <summary>
        /// 业务单位是否父机构(递归)
        /// </summary>
        /// <param name="iParentUnitID">上级单位代码</param>
        /// <returns>是或否</returns>

        public bool IsParent(int iParentUnitID)//父单位方法
        {
            // Walks up from this unit. It is true when iParentUnitID is this unit's ParentID or
            // one of that parent's ancestors. Example: ParentID 5, and 5 has parent 3, so
            // argument 3 gives true. A walk that reaches 0 gives false.
            if (iParentUnitID == 0)
            {
                // An ID of 0 never counts as an ancestor, matching the 0 that ParentID uses for no
                // parent.
                return false;
            }
            if (this.ParentID == iParentUnitID)
            {
                return true;
            }
            else
            {
                int iUpUnitID = this.ParentID;
                if (iUpUnitID == 0)
                {
                    return false;
                }
                // Each level creates a BusinessUnit for the parent with an empty name and repeats
                // the check from there.
                BusinessUnit upUnit = new BusinessUnit(iUpUnitID, "");
                return upUnit.IsParent(iParentUnitID);
            }
        }

        /// <summary>
        /// 业务单位是否子机构(递归)
        /// </summary>
        /// <param name="iChildUnitID">子单位代码</param>
        /// <returns>是或否</returns>
        public bool IsChild(int iChildUnitID)
        {
            // Walks up from the candidate child instead of down from this unit. It succeeds when a
            // parent on that path equals this.ID. Example: unit 9 has parent 5, and 5 has parent
            // 3. On unit 3, IsChild(9) sees 5, then IsChild(5) sees 3 and returns true.
            BusinessUnit downUnit = new BusinessUnit(iChildUnitID, "");
            if (downUnit.ParentID == 0)
            {
                // Reaching a unit whose parent is 0 ends the walk with false.
                return false;
            }
            if (downUnit.ParentID == this.ID)
            {
                return true;
            }
            else
            {
                return IsChild(downUnit.ParentID);
            }
        }

        public int CountryID
        {
            get
            {
                return GetIntProperty("COUNTRY_ID", "UNIT");
            }
            set
            {
                // The result of UpdateField is not checked here, and no value is cached.
                this.UpdateField("COUNTRY_ID", "UNIT", value);
            }
        }//国家Id

        public int ParentID   
        {
            get
            {
				// Because 0 marks an empty cache, a stored parent of 0 is read from the column on
				// every access.
				if(m_ParentID!=0) return m_ParentID;
				else return GetIntProperty("PARENT_UNIT_ID", "UNIT");
            }
			set
			{
				if (this.UpdateField("PARENT_UNIT_ID", "UNIT", value) != 0)
				{
					m_ParentID=value;
				}
			}

			
        }//获得上级单位的ID

		/// <summary>
		/// 状态
		/// </summary>
		public string Status
		{
			// Makes two lookups: STATUS_ID from this unit's UNIT row, then NAME from STATUS for
			// that ID.
			get{return GetStringProperty("NAME", "STATUS", GetIntProperty("STATUS_ID", "UNIT"));}
		}

		/// <summary>
		/// 状态ID
		/// </summary>
		public int StatusID
		{
			get
			{
				return GetIntProperty("STATUS_ID", "UNIT");
			}
			set
			{
				// Value 2 disables the unit, except when this is unit 1. Each unit returned by
				// BusinessUnits and each user returned by Users is set to 2 first, and this unit's
				// row is written last. Assigning 2 to a child unit runs this same setter on it, so
				// that child's own units and users are disabled as well.
				if ( value == 2 && this.ID != 1)  //Parent Cannot be disabled
				{								
					BusinessUnits downUnits = new BusinessUnits(this.ID, this.m_UserContextID, true);
					foreach ( BusinessUnit downUnit in downUnits )
					{
						downUnit.StatusID = 2;
					}
					Users users = new Users(this.m_UserContextID, this.ID, true);
					foreach ( User oUser in users )
					{
						oUser.StatusID = 2;
					}
					this.UpdateField("STATUS_ID", "UNIT", value);
				}
				else if (value == 1)
				{
					// Value 1 writes only this unit's row and leaves child units and users
					// unchanged. Any other value, or 2 on unit 1, writes nothing.
					this.UpdateField("STATUS_ID", "UNIT", value);

				}
			}
		}
        public int UnitTypeID
        {
            get
            {
                return GetIntProperty("UNIT_TYPE_ID", "UNIT");
            }
            set
            {
                this.UpdateField("UNIT_TYPE_ID", "UNIT", value);
            }
        }

        public string AccessType
        {
            get
            {
                // Reads UNIT_TYPE_ID first, then looks up that type's NAME in UNIT_TYPE.
                return GetStringProperty("NAME", "UNIT_TYPE", this.UnitTypeID);
            }
        }

		public BusinessUnitType UnitType
		{
			get
			{
				// A UNIT_TYPE_ID with no BusinessUnitType member casts to an unnamed enum value.
				return (BusinessUnitType) GetIntProperty("UNIT_TYPE_ID", "UNIT");
			}
			set
			{
				// Writes the same column as UnitTypeID, storing the enum's number.
				this.UpdateField("UNIT_TYPE_ID", "UNIT", (int) value);
			}		
		}
    }
    /// <summary>
    /// Members with equal numbers compare equal. A UNIT_TYPE_ID of 2 read as BusinessUnitType
    /// therefore equals Vendor, TSVendor, ExternalUnit and VENDOR alike, and ToString on that value
    /// may return any one of these names.
    /// </summary>
    public enum BusinessUnitType
    {
        All = 0,
        Internal = 1,
        Vendor = 2,
		TPI = 3,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		TSDeliver = TPI,
		TSMaster = Internal,
		TSProject = Internal,
		TSVendor = Vendor,
		ARCHITECTURE = 4,
		BusinessUnit = All,
		CLIENT = 5,
		Companies = 6,
		Customers = 7,
		ExternalUnit = Vendor,
		InternalUnit = Internal,
		Organisation = Internal,
		ResellerAdmins = 9,
		ResellerClients = 10,
		SOC = 11,
		UNDEFINED = All,
		VENDOR = Vendor,
		CUSTOMER = Customers
    }
    public enum EnumUserType
    {
        All = 0,
        Internal = 1,
        External = 2
    }
    /// <summary>
    /// Numbering starts at 1, so default(ShowOrder), which is 0, matches no member.
    /// </summary>
    public enum ShowOrder
    {
        ALL = 1,
        UP = 2,
        DOWN = 3,
        // Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
        FlatList = 4,
        InternalOnTop = 5,
        Name = 6,
        OnlyQualified = 7,
        Orderbyname = 8,
        ShowAll = 9,
        UnitTypeOnTop = 10
    }  
} 
