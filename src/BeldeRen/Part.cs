/*
 * Maps one row of the PART table, keyed by the base object's ID, onto properties that each read or
 * write a single column through the base class helpers. Methods needing more than one column open
 * their own SqlConnection from Globals.ConnectionString. Assigning a class, directly through
 * ClassID or indirectly through PartTypeID, rebuilds the part's rows in ITEM_PROPERTY_DATA_LINK
 * and DATA; a shared class property reuses one DATA row per class and property, while an unshared
 * one gets a fresh row per part. Copy duplicates the row, isCopied and isPartUsed count related
 * rows, and GetValidation checks spare input on request. Failures in isCopied and Copy are caught
 * and stored in m_StatusMessage, not thrown.
 */
using System;
using System.Text;
using System.Collections;
using System.Resources;
using System.Security.Permissions;


using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;


namespace BeldeRen
{
    /// <summary>
    /// A part whose values live in the database, not in fields, so each getter reads the current
    /// column value and each setter writes through at once.
    /// </summary>
    public class Part : BaseObject
    {
        #region Object Constructors

        /// <summary>
        /// Copy uses this overload so that the new part carries the same m_UserContextID as the
        /// part it was copied from.
        /// </summary>
        public Part(int ID, int iUserContextID)
            : base(ID, "", iUserContextID)
        {
        }

        public Part(int ID)
            : base(ID, "")
        {
        }

        #endregion

        #region Public Methods

        // Check if the Part is already copied to project
        public bool isCopied(int iProjectID, int VendorID)
        {
            // The connection is opened before the try block, so a failure to open propagates to
            // the caller instead of being recorded in m_StatusMessage.
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString= Globals.ConnectionString;
            SqlCommand comm = new SqlCommand();
            comm.Connection = conn;
            conn.Open();

            int iCount = 0;

            try
            {
                // The count depends only on the two arguments and does not involve this part's ID.
                // It answers whether any part in that project already has that vendor.
                comm.CommandText = string.Format("SELECT COUNT(PART_ID) FROM PART WHERE PROJECT_ID = {0} AND VENDOR_ID = {1}", iProjectID, VendorID);
                iCount = Convert.ToInt32(comm.ExecuteScalar());
            }
            catch (Exception ex)
            {
                // On failure iCount stays 0, so the method returns false after the message is
                // stored.
                m_StatusMessage = ex.Message + ": " + comm.CommandText;
            }

            conn.Close();
            comm = null;
            conn = null;

            // Any count from 1 upward counts as copied; for example, three matching rows give true
            // and zero rows give false.
            if (iCount > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns the new Part, or null if either statement fails, with the error text and failing
        /// SQL left in m_StatusMessage.
        /// </summary>
        public Part Copy(int iProjectID)
        {
            SqlConnection conn = new SqlConnection();
            SqlCommand comm = new SqlCommand();
            Part insertedPart = null;

            conn.ConnectionString = Globals.ConnectionString;
            comm.Connection = conn;

            conn.Open();

            try
            {
                // The insert selects from this part's own row. PROJECT_ID is copied from the
                // source, so the copy first belongs to the source's project and is moved only
                // afterwards. Columns outside this list, such as CLASS_ID, VENDOR_ID, WARRANTY,
                // SPECIFIED and ORIG_MAN_CONTACT, are not carried over, and no
                // ITEM_PROPERTY_DATA_LINK rows are created for the copy.
                comm.CommandText = string.Format("insert into PART (NUMBER, COST, NAME, PART_TYPE_ID, UPDATE_TIME, UPDATE_USER_ID, MAN_PARTNO, MARK_DWG, SPEC_SIZE, LOCATIONS, ORIG_MANUF, ORIG_MAN_NO, DELIVERY_PERIOD, QTY_UNIT, QTY_CRANE, QTY_TOTAL, REC_SPARE_QTY, REPLACE_INT_MONTH, REPLACE_INT_COUNT, REPLACE_COST, DETAIL_1, DETAIL_2, DETAIL_3, DETAIL_4, DETAIL_5, DETAIL_6, DETAIL_7, DETAIL_8, DETAIL_9, DETAIL_10, NUMBER_1, NUMBER_2, NUMBER_3, NUMBER_4, NUMBER_5, NUMBER_6, NUMBER_7, NUMBER_8, NUMBER_9, NUMBER_10, MONEY_1, MONEY_2, MONEY_3, MONEY_4, MONEY_5, MONEY_6, MONEY_7, MONEY_8, MONEY_9, MONEY_10, PROJECT_ID) select NUMBER, COST, NAME, PART_TYPE_ID, UPDATE_TIME, UPDATE_USER_ID, MAN_PARTNO, MARK_DWG, SPEC_SIZE, LOCATIONS, ORIG_MANUF, ORIG_MAN_NO, DELIVERY_PERIOD, QTY_UNIT, QTY_CRANE, QTY_TOTAL, REC_SPARE_QTY, REPLACE_INT_MONTH, REPLACE_INT_COUNT, REPLACE_COST, DETAIL_1, DETAIL_2, DETAIL_3, DETAIL_4, DETAIL_5, DETAIL_6, DETAIL_7, DETAIL_8, DETAIL_9, DETAIL_10, NUMBER_1, NUMBER_2, NUMBER_3, NUMBER_4, NUMBER_5, NUMBER_6, NUMBER_7, NUMBER_8, NUMBER_9, NUMBER_10, MONEY_1, MONEY_2, MONEY_3, MONEY_4, MONEY_5, MONEY_6, MONEY_7, MONEY_8, MONEY_9, MONEY_10, PROJECT_ID from PART where PART_ID={0} ", ID);
                comm.ExecuteNonQuery();

                // The insert's identity is taken as the row just inserted.
                comm.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                // Both statements run on the same open connection, which @@IDENTITY needs, because
                // it reports the last identity generated on the current connection.
                int lastPartID = Convert.ToInt32(comm.ExecuteScalar().ToString());

                insertedPart = new Part(lastPartID, m_UserContextID);
                // Setting ProjectID goes through the property setter and writes PROJECT_ID on the
                // new row, replacing the value copied from the source.
                insertedPart.ProjectID = iProjectID;
            }
            catch (Exception ex)
            {
                m_StatusMessage = ex.Message + ": " + comm.CommandText;
            }

            conn.Close();
            comm = null;
            conn = null;

            return insertedPart;
        }

        #endregion

        #region Properties

        //ClassID of the Part
        [Browsable(false)]
        public int ClassID
        {
            // Returns the stored CLASS_ID; 0 is treated by SetClassID as no class.
            get
            {
                return GetIntProperty("CLASS_ID", "PART");
            }
            set
            {
                // CLASS_ID itself is written only after SetClassID has rebuilt the property links,
                // and it is not written at all when the value is unchanged.
                if (SetClassID(value))
                {
                    UpdateField("CLASS_ID", "PART", value);
                }
            }
        }

        // Changing the ClassID would be same as copying properties to the Part
        private bool SetClassID(Int32 iClassID)
        {
            // Comparing against the stored value skips the whole rebuild, so assigning the current
            // class does not wipe the part's property data.
            if (GetIntProperty("CLASS_ID", "PART") == iClassID)
                return false; //no need to really set with the same value

            // The class object is built even for iClassID 0, although its properties are only read
            // when the ID is non-zero.
            Class currentClass = new Class(iClassID, "");

            SqlCommand Command = new SqlCommand();
            Command.Connection = new SqlConnection(Globals.ConnectionString);
            Command.Connection.Open();
            // Removes every property link of this part before new ones are written, so any data
            // held for the old class is detached.
            Command.CommandText = string.Format("DELETE FROM ITEM_PROPERTY_DATA_LINK WHERE PART_ID = {0}", ID);
            Command.ExecuteNonQuery();
            // Removes every DATA row that no link references any more, across all parts and not
            // just this one. Shared DATA rows still linked from other parts survive.
            Command.CommandText = string.Format("DELETE FROM DATA WHERE DATA_ID NOT IN (SELECT DISTINCT DATA_ID FROM ITEM_PROPERTY_DATA_LINK)");
            Command.ExecuteNonQuery();

            // With class 0 the method stops after the deletes, leaving the part with no property
            // links.
            if (iClassID != 0) //0 = no class
            {
                // Each linked class property gets one link row pointing at a DATA row from
                // GetDataID. These statements run on the same command without a transaction.
                foreach (ClassProperty classProperty in currentClass.LinkedClassProperties)
                {
                    //Write the linked properties that are associated with a particular class
                    //to the ITEM_PROPERTY_DATA_LINK table
                    Command.CommandText = string.Format("INSERT INTO ITEM_PROPERTY_DATA_LINK (PART_ID, CLASS_PROPERTY_LINK_ID, DATA_ID) VALUES({0},{1},{2})", ID, classProperty.ID, GetDataID(iClassID, classProperty.PropertyID, Convert.ToInt32(classProperty.Shared), Command));
                    Command.ExecuteNonQuery();
                }
            }

            Command.Connection.Close();
            Command.Dispose();

            // Returns true whenever the stored class differed, which tells the ClassID setter to
            // write CLASS_ID.
            return true;
        }

        //Insert a temp value into the DATA table
        //Need the value in DATA_ID so that we know where
        //to update the data.
        public int GetDataID(int iClassID, int iPropertyID, bool bShared)
        {
            // Public entry point that wraps the private overload in its own connection and
            // transaction and converts the bool to the 0 or 1 flag that overload tests.
            int iDataID = 0;

            //SHARED IS A SMALLINT ON THE DATABASE
            int iShared = 0;
            SqlCommand Command = new SqlCommand();
            Command.Connection = new SqlConnection(Globals.ConnectionString);
            Command.Connection.Open();
            // The lookup, any insert, and the ID read all run in one serializable transaction. It
            // is committed only after the ID has been read.
            SqlTransaction sqlTran = Command.Connection.BeginTransaction(IsolationLevel.Serializable);
            Command.Transaction = sqlTran;

            if (bShared == true)
                iShared = 1;

            // The private overload reuses this command, so all of its statements run inside
            // sqlTran.
            iDataID = GetDataID(iClassID, iPropertyID, iShared, Command);

            // If any statement throws, Commit is not reached, and the connection is left open by
            // this method.
            sqlTran.Commit();
            Command.Connection.Close();
            Command.Dispose();

            return iDataID;
        }

        //Overload version to be used for transactions
        private int GetDataID(int iClassID, int iPropertyID, int iShared, SqlCommand cmd)
        {
            // A result of 0 is used as "not found" in the shared branch, so a DATA row whose ID is
            // 0 would never be reused.
            int iDataID = 0;

            // Only 0 selects the unshared path; any other value, not just 1, takes the shared
            // lookup.
            if (iShared == 0)
            {
                // An unshared property gets a new blank DATA row on every call, so each part holds
                // its own value.
                cmd.CommandText = "INSERT INTO DATA (TEXT) VALUES('')";
                cmd.ExecuteNonQuery();
                // The insert's identity is taken as the id of the row just inserted.
                cmd.CommandText = "SELECT @@IDENTITY";
                iDataID = Convert.ToInt32(cmd.ExecuteScalar());

            }
            else
            {
                // The query finds DATA rows already linked, for any part, through a
                // CLASS_PROPERTY_LINK with the same class and property and SHARED = 1.
                StringBuilder strSharedData = new StringBuilder();
                strSharedData.Append(" SELECT DISTINCT dbo.DATA.DATA_ID");
                strSharedData.Append(" FROM dbo.DATA INNER JOIN");
                strSharedData.Append(" dbo.ITEM_PROPERTY_DATA_LINK ON dbo.DATA.DATA_ID = dbo.ITEM_PROPERTY_DATA_LINK.DATA_ID INNER JOIN");
                strSharedData.Append(" dbo.CLASS_PROPERTY_LINK ON ");
                strSharedData.Append(" dbo.ITEM_PROPERTY_DATA_LINK.CLASS_PROPERTY_LINK_ID = dbo.CLASS_PROPERTY_LINK.CLASS_PROPERTY_LINK_ID");
                strSharedData.AppendFormat(" WHERE (dbo.CLASS_PROPERTY_LINK.CLASS_ID = {0}) AND (dbo.CLASS_PROPERTY_LINK.SHARED = 1) AND (dbo.CLASS_PROPERTY_LINK.PROPERTY_ID = {1})", iClassID, iPropertyID);

                cmd.CommandText = strSharedData.ToString();
                SqlDataReader DR = cmd.ExecuteReader();
                // If several distinct rows match, the loop keeps the last one read, and without
                // ORDER BY which one comes last is not fixed.
                while (DR.Read())
                {
                    // Example: if two parts of class 5 already link property 12 to DATA_ID 40, the
                    // result is 40, so a third part shares the same stored value.
                    iDataID = DR.GetInt32(0);
                }
                // The reader has to be closed before the same connection runs another command,
                // which the insert below does.
                DR.Close();

                //There was no DATA_ID, meaning that there were no
                //other times that this shared property was used, better to create one
                if (iDataID == 0)
                {
                    // The first part to use a shared property creates its DATA row; later parts
                    // find it through the lookup above.
                    cmd.CommandText = "INSERT INTO DATA (TEXT) VALUES('')";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "SELECT @@IDENTITY";
                    iDataID = Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
            return iDataID;
        }

        // name of the Part
        [Category("General"), Description("Name")]
        public string Name
        {
            get
            {
                // Reads NAME from this part's row. isValidationOk depends on this value being
                // non-empty.
                return GetStringProperty("NAME", "PART");
            }
            set
            {
                UpdateField("NAME", "PART", value);
            }
        }

        // PartNumber of the Part
        [Category("General"), Description("Part Number")]
        public string Number
        {
            get
            {
                return GetStringProperty("NUMBER", "PART");
            }
            set
            {
                UpdateField("NUMBER", "PART", value);
            }
        }

        // Part Cost
        [Category("General"), Description("Part Cost")]
        public decimal Cost
        {
            get
            {
                // Cost is one of the two values ValidateSparesInput requires to be greater than
                // zero.
                return GetDecimalProperty("COST", "PART");
            }
            set
            {
                UpdateField("COST", "PART", value);
            }
        }

        //PartTypeID
        [Browsable(false)]
        public int PartTypeID
        {
            get
            {
                return GetIntProperty("PART_TYPE_ID", "PART");
            }
            set
            {        
                // Writing the same type ID does nothing, so the class links are not rebuilt.
                if (PartTypeID != value)
                {
                    // Determine the ClassID for the new PartType
                    PartType pt = new PartType(value);
                    // The class is taken from the new part type and assigned before PART_TYPE_ID
                    // is stored. Through the ClassID setter this rebuilds the property links
                    // whenever the type's class differs from the current one.
                    ClassID = pt.ClassID;
                    UpdateField("PART_TYPE_ID", "PART", value);
                }
            }
        }

        // PartType name of the Part
        public string PartTypeName
        {
            get
            {
                // Reads NAME from the PART_TYPE row chosen by this part's PART_TYPE_ID, using the
                // three-argument overload that looks up a row by ID.
                return GetStringProperty("NAME", "PART_TYPE", GetIntProperty("PART_TYPE_ID", "PART"));
            }
        }

        //Updatetime of the Part
        [Category("Update History")]
        [ReadOnly(true)]
        public DateTime UpdateTime
        {
            get { return GetDateProperty("UPDATE_TIME", "PART"); }
            // Writes through SetDate rather than UpdateField; the ReadOnly attribute only affects
            // editing in property grids.
            set { SetDate("UPDATE_TIME", "PART", value); }
        }

        //UpdateUserID of the Part
        [Browsable(false)]
        public int UpdateUserID
        {
            get
            {
                return GetIntProperty("UPDATE_USER_ID", "PART");
            }
            set
            {
                UpdateField("UPDATE_USER_ID", "PART", value);
            }
        }

        // Name of the Updateuser
        [Category("Update History")]
        public string UpdateUser
        {
            get
            {
                // Builds a User from UPDATE_USER_ID on every read and returns first and last name
                // joined by one space.
                User UpdateUser = new User(GetIntProperty("UPDATE_USER_ID", "PART"), "");
                return string.Format("{0} {1}", UpdateUser.Name, UpdateUser.LastName);
            }
        }

        // Manufactures Part No
        public string ManPartNo
        {
            get { return GetStringProperty("MAN_PARTNO", "PART"); }
            set { UpdateField("MAN_PARTNO", "PART", value); }
        }

        // Mark Dwg
        public string MarkDwg
        {
            get { return GetStringProperty("MARK_DWG", "PART"); }
            set { UpdateField("MARK_DWG", "PART", value); }
        }

        // Specification Size
        public string SpecificationSize
        {
            get { return GetStringProperty("SPEC_SIZE", "PART"); }
            set { UpdateField("SPEC_SIZE", "PART", value); }
        }

        // Locations
        public string Location
        {
            get { return GetStringProperty("LOCATIONS", "PART"); }
            set { UpdateField("LOCATIONS", "PART", value); }
        }

        // Original Manufacturer
        public string OrigManuf
        {
            get { return GetStringProperty("ORIG_MANUF", "PART"); }
            set { UpdateField("ORIG_MANUF", "PART", value); }
        }

        // Original Manufactures Part Number
        public string OrigManNo
        {
            get { return GetStringProperty("ORIG_MAN_NO", "PART"); }
            set { UpdateField("ORIG_MAN_NO", "PART", value); }
        }

        // Original Manufacturer Contact 
        public string OrigManContact
        {
            get { return GetStringProperty("ORIG_MAN_CONTACT", "PART"); }
            set { UpdateField("ORIG_MAN_CONTACT", "PART", value); }
        }

        //Manufacturer Lead Time (Week)
        public int DeliveryPeriod
        {
            // Stored as an integer count of weeks, per the existing label.
            get { return GetIntProperty("DELIVERY_PERIOD", "PART"); }
            set { UpdateField("DELIVERY_PERIOD", "PART", value); }
        }

        // Quantity Per Unit
        public string QtyUnit
        {
            get { return GetStringProperty("QTY_UNIT", "PART"); }
            set { UpdateField("QTY_UNIT", "PART", value); }
        }

        // Quantity Per Crane
        public int QtyCrane
        {
            get { return GetIntProperty("QTY_CRANE", "PART"); }
            set { UpdateField("QTY_CRANE", "PART", value); }
        }

        // Quantity Total
        public int QtyTotal
        {
            // QtyTotal is the second value that ValidateSparesInput requires to be greater than
            // zero.
            get { return GetIntProperty("QTY_TOTAL", "PART"); }
            set { UpdateField("QTY_TOTAL", "PART", value); }
        }

        // Recommended Spare Qty
        public int RecSpareQty
        {
            get { return GetIntProperty("REC_SPARE_QTY", "PART"); }
            set { UpdateField("REC_SPARE_QTY", "PART", value); }
        }

        // Replacement Interval (Months)
        public int ReplaceIntMonth
        {
            get { return GetIntProperty("REPLACE_INT_MONTH", "PART"); }
            set { UpdateField("REPLACE_INT_MONTH", "PART", value); }
        }

        // Replacement Interval (Count)
        public int ReplaceIntCount
        {
            get { return GetIntProperty("REPLACE_INT_COUNT", "PART"); }
            set { UpdateField("REPLACE_INT_COUNT", "PART", value); }
        }

        // Replacement Cost
        public decimal ReplaceCost
        {
            get { return GetDecimalProperty("REPLACE_COST", "PART"); }
            set { UpdateField("REPLACE_COST", "PART", value); }
        }

        #region User Defined Text

        // USER DEFINED TEXT
        [Category("User defined text"), Description("Enter your additional string values here")]
        public string Detail1
        {
            get
            {
                // Each Detail property maps one DETAIL_n column one to one. Copy copies all ten to
                // a new part.
                return GetStringProperty("DETAIL_1", "PART");
            }
            set
            {
                UpdateField("DETAIL_1", "PART", value);
            }
        }

        // USER DEFINED TEXT
        [Category("User defined text"), Description("Enter your additional string values here")]
        public string Detail2
        {
            get
            {
                return GetStringProperty("DETAIL_2", "PART");
            }
            set
            {
                UpdateField("DETAIL_2", "PART", value);
            }
        }

        // USER DEFINED TEXT
        [Category("User defined text"), Description("Enter your additional string values here")]
        public string Detail3
        {
            get
            {
                return GetStringProperty("DETAIL_3", "PART");
            }
            set
            {
                UpdateField("DETAIL_3", "PART", value);
            }
        }

        // USER DEFINED TEXT
        [Category("User defined text"), Description("Enter your additional string values here")]
        public string Detail4
        {
            get
            {
                return GetStringProperty("DETAIL_4", "PART");
            }
            set
            {
                UpdateField("DETAIL_4", "PART", value);
            }
        }

        // USER DEFINED TEXT
        [Category("User defined text"), Description("Enter your additional string values here")]
        public string Detail5
        {
            get
            {
                return GetStringProperty("DETAIL_5", "PART");
            }
            set
            {
                UpdateField("DETAIL_5", "PART", value);
            }
        }

        // USER DEFINED TEXT
        [Category("User defined text"), Description("Enter your additional string values here")]
        public string Detail6
        {
            get
            {
                return GetStringProperty("DETAIL_6", "PART");
            }
            set
            {
                UpdateField("DETAIL_6", "PART", value);
            }
        }

        // USER DEFINED TEXT
        [Category("User defined text"), Description("Enter your additional string values here")]
        public string Detail7
        {
            get
            {
                return GetStringProperty("DETAIL_7", "PART");
            }
            set
            {
                UpdateField("DETAIL_7", "PART", value);
            }
        }

        // USER DEFINED TEXT
        [Category("User defined text"), Description("Enter your additional string values here")]
        public string Detail8
        {
            get
            {
                return GetStringProperty("DETAIL_8", "PART");
            }
            set
            {
                UpdateField("DETAIL_8", "PART", value);
            }
        }

        // USER DEFINED TEXT
        [Category("User defined text"), Description("Enter your additional string values here")]
        public string Detail9
        {
            get
            {
                return GetStringProperty("DETAIL_9", "PART");
            }
            set
            {
                UpdateField("DETAIL_9", "PART", value);
            }
        }

        // USER DEFINED TEXT
        [Category("User defined text"), Description("Enter your additional string values here")]
        public string Detail10
        {
            get
            {
                return GetStringProperty("DETAIL_10", "PART");
            }
            set
            {
                UpdateField("DETAIL_10", "PART", value);
            }
        }

        #endregion

        #region User Defined Money (Part)

        // USER DEFINED MONEY (PART)
        [Category("User Defined Money")]
        [Description("Enter your additional Money values here")]
        public decimal MONEY_1
        {
            get
            {
                // Each MONEY_n property reads and writes the decimal column of the same name. Copy
                // includes all ten.
                return GetDecimalProperty("MONEY_1", "PART");
            }
            set
            {
                UpdateField("MONEY_1", "PART", value);
            }
        }

        // USER DEFINED MONEY (PART)
        [Category("User Defined Money")]
        [Description("Enter your additional Money values here")]
        public decimal MONEY_2
        {
            get
            {
                return GetDecimalProperty("MONEY_2", "PART");
            }
            set
            {
                UpdateField("MONEY_2", "PART", value);
            }
        }

        // USER DEFINED MONEY (PART)
        [Category("User Defined Money")]
        [Description("Enter your additional Money values here")]
        public decimal MONEY_3
        {
            get
            {
                return GetDecimalProperty("MONEY_3", "PART");
            }
            set
            {
                UpdateField("MONEY_3", "PART", value);
            }
        }

        // USER DEFINED MONEY (PART)
        [Category("User Defined Money")]
        [Description("Enter your additional Money values here")]
        public decimal MONEY_4
        {
            get
            {
                return GetDecimalProperty("MONEY_4", "PART");
            }
            set
            {
                UpdateField("MONEY_4", "PART", value);
            }
        }

        // USER DEFINED MONEY (PART)
        [Category("User Defined Money")]
        [Description("Enter your additional Money values here")]
        public decimal MONEY_5
        {
            get
            {
                return GetDecimalProperty("MONEY_5", "PART");
            }
            set
            {
                UpdateField("MONEY_5", "PART", value);
            }
        }

        // USER DEFINED MONEY (PART)
        [Category("User Defined Money")]
        [Description("Enter your additional Money values here")]
        public decimal MONEY_6
        {
            get
            {
                return GetDecimalProperty("MONEY_6", "PART");
            }
            set
            {
                UpdateField("MONEY_6", "PART", value);
            }
        }

        // USER DEFINED MONEY (PART)
        [Category("User Defined Money")]
        [Description("Enter your additional Money values here")]
        public decimal MONEY_7
        {
            get
            {
                return GetDecimalProperty("MONEY_7", "PART");
            }
            set
            {
                UpdateField("MONEY_7", "PART", value);
            }
        }

        // USER DEFINED MONEY (PART)
        [Category("User Defined Money")]
        [Description("Enter your additional Money values here")]
        public decimal MONEY_8
        {
            get
            {
                return GetDecimalProperty("MONEY_8", "PART");
            }
            set
            {
                UpdateField("MONEY_8", "PART", value);
            }
        }

        // USER DEFINED MONEY (PART)
        [Category("User Defined Money")]
        [Description("Enter your additional Money values here")]
        public decimal MONEY_9
        {
            get
            {
                return GetDecimalProperty("MONEY_9", "PART");
            }
            set
            {
                UpdateField("MONEY_9", "PART", value);
            }
        }

        // USER DEFINED MONEY (PART)
        [Category("User Defined Money")]
        [Description("Enter your additional Money values here")]
        public decimal MONEY_10
        {
            get
            {
                return GetDecimalProperty("MONEY_10", "PART");
            }
            set
            {
                UpdateField("MONEY_10", "PART", value);
            }
        }

        #endregion

        #region User Defined Decimal

        // USER DEFINED DECIMAL
        [Category("User Defined Decimal")]
        [Description("Enter your additional Decimal values here")]
        public decimal NUMBER_1
        {
            get
            {
                // Each NUMBER_n property reads and writes the decimal column of the same name.
                // Copy includes all ten.
                return GetDecimalProperty("NUMBER_1", "PART");
            }
            set
            {
                UpdateField("NUMBER_1", "PART", value);
            }
        }

        // USER DEFINED DECIMAL
        [Category("User Defined Decimal")]
        [Description("Enter your additional Decimal values here")]
        public decimal NUMBER_2
        {
            get
            {
                return GetDecimalProperty("NUMBER_2", "PART");
            }
            set
            {
                UpdateField("NUMBER_2", "PART", value);
            }
        }

        // USER DEFINED DECIMAL
        [Category("User Defined Decimal")]
        [Description("Enter your additional Decimal values here")]
        public decimal NUMBER_3
        {
            get
            {
                return GetDecimalProperty("NUMBER_3", "PART");
            }
            set
            {
                UpdateField("NUMBER_3", "PART", value);
            }
        }

        // USER DEFINED DECIMAL
        [Category("User Defined Decimal")]
        [Description("Enter your additional Decimal values here")]
        public decimal NUMBER_4
        {
            get
            {
                return GetDecimalProperty("NUMBER_4", "PART");
            }
            set
            {
                UpdateField("NUMBER_4", "PART", value);
            }
        }

        // USER DEFINED DECIMAL
        [Category("User Defined Decimal")]
        [Description("Enter your additional Decimal values here")]
        public decimal NUMBER_5
        {
            get
            {
                return GetDecimalProperty("NUMBER_5", "PART");
            }
            set
            {
                UpdateField("NUMBER_5", "PART", value);
            }
        }

        // USER DEFINED DECIMAL
        [Category("User Defined Decimal")]
        [Description("Enter your additional Decimal values here")]
        public decimal NUMBER_6
        {
            get
            {
                return GetDecimalProperty("NUMBER_6", "PART");
            }
            set
            {
                UpdateField("NUMBER_6", "PART", value);
            }
        }

        // USER DEFINED DECIMAL
        [Category("User Defined Decimal")]
        [Description("Enter your additional Decimal values here")]
        public decimal NUMBER_7
        {
            get
            {
                return GetDecimalProperty("NUMBER_7", "PART");
            }
            set
            {
                UpdateField("NUMBER_7", "PART", value);
            }
        }

        // USER DEFINED DECIMAL
        [Category("User Defined Decimal")]
        [Description("Enter your additional Decimal values here")]
        public decimal NUMBER_8
        {
            get
            {
                return GetDecimalProperty("NUMBER_8", "PART");
            }
            set
            {
                UpdateField("NUMBER_8", "PART", value);
            }
        }

        // USER DEFINED DECIMAL
        [Category("User Defined Decimal")]
        [Description("Enter your additional Decimal values here")]
        public decimal NUMBER_9
        {
            get
            {
                return GetDecimalProperty("NUMBER_9", "PART");
            }
            set
            {
                UpdateField("NUMBER_9", "PART", value);
            }
        }

        // USER DEFINED DECIMAL
        [Category("User Defined Decimal")]
        [Description("Enter your additional Decimal values here")]
        public decimal NUMBER_10
        {
            get
            {
                return GetDecimalProperty("NUMBER_10", "PART");
            }
            set
            {
                UpdateField("NUMBER_10", "PART", value);
            }
        }

        #endregion

        [Browsable(false)]
        public int ProjectID
        {
            get
            {
                // Copy sets this on the new part, and isCopied filters PART rows on the same
                // column.
                return GetIntProperty("PROJECT_ID", "PART");
            }
            set
            {
                UpdateField("PROJECT_ID", "PART", value);
            }
        }

        // Used for Method Of Procure
        public bool Warranty
        {
            get
            {
                // Only a stored value of exactly 1 reads as true; 0, NULL as returned by the
                // helper, or any other number reads as false.
                if (GetIntProperty("WARRANTY", "PART") == 1) return true;
                return false;
            }
            set
            {
                // The bool is written as 1 or 0, matching the getter's test.
                if (value == true) UpdateField("WARRANTY", "PART", 1);
                else UpdateField("WARRANTY", "PART", 0);
            }

        }

        // VendorID
        public int VendorID
        {
            get
            {
                // isCopied filters on this column together with PROJECT_ID.
                return GetIntProperty("VENDOR_ID", "PART");
            }
            set
            {
                UpdateField("VENDOR_ID", "PART", value);
            }
        }

        // Specified
        public bool Specified
        {
            get
            {
                // Same 1 or 0 encoding as Warranty.
                if (GetIntProperty("SPECIFIED", "PART") == 1) return true;
                return false;
            }
            set
            {
                if (value == true) UpdateField("SPECIFIED", "PART", 1);
                else UpdateField("SPECIFIED", "PART", 0);
            }
        }

        // Is Part Used
        public bool isPartUsed
        {
            get
            {
                SqlConnection conn = new SqlConnection(Globals.ConnectionString);
                conn.Open();

                SqlCommand Command = new SqlCommand();
                int iCount = 0;

                try
                {
                    Command.Connection = conn;
                    // ExecuteScalar returns the first column of the first matching link row. With
                    // no rows it returns null, which Convert.ToInt32 turns into 0.
                    Command.CommandText = string.Format("SELECT ISNULL([{0}],0) FROM [{1}] WHERE {2} = {3}", "COMPONENT_PART_EQUIPMENT_LINK_ID", "COMPONENT_PART_EQUIPMENT_LINK", "PART_ID", m_ID);
                    // Example: a part with one link row whose ID is 17 gives 17, so the part
                    // counts as used; a part with no link rows gives 0.
                    iCount = Convert.ToInt32(Command.ExecuteScalar());
                }
                catch (Exception ex)
                {
                    // On error the message is only traced and iCount stays 0, so the property
                    // reports the part as unused.
                    Debug.Trace(string.Format(Globals.GetBasePageString("GroupManager.Error"), ex.Message, Command.CommandText));
                }

                conn.Close();
                conn = null;
                Command = null;

                if (iCount == 0) return false;
                else return true;
            }
        }

        // Is Part Valid
        public bool isValidationOk
        {
            get
            {
                // Only Name is checked: null or empty fails, while a name of spaces passes. Name
                // is read twice here, so two property reads take place.
                if (Name == "" || Name == null)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Both checks are strict, so a cost or total quantity of 0 fails just as a negative one
        /// does.
        /// </summary>
        private bool ValidateSparesInput(Part part)
        {
            if (part.Cost <= 0)
                return false;

            if (part.QtyTotal <= 0)
                return false;

            return true;
        }

        public bool GetValidation(ValidateOption ValidationFlags)
        {
            // The flags value is split into the individual enum values it contains, and the loop
            // checks each one.
            ArrayList valueList = EnumReader.GetValuesFromEnum(typeof(ValidateOption), (int)ValidationFlags);

            foreach (int value in valueList)
            {
                ValidateOption vldOption = (ValidateOption)(value);

                // SpareInput is the only option acted on; any other flag in the set passes without
                // a check.
                if (vldOption == ValidateOption.SpareInput)
                {
                    // Returns false on the first failed check. If no flags are given, or none is
                    // SpareInput, the result is true.
                    if (!ValidateSparesInput(this))
                        return false;
                }
            }

            return true;
        }
 
        #endregion
    }
}
