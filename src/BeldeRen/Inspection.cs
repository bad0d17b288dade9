/*
 * Maps one inspection record, read from either the live INSPECTION table or INSPECTION_HISTORY,
 * onto typed properties whose getters and setters read and write single columns by name through
 * BaseObject helpers and a few direct UPDATE statements. The table name picked at construction is
 * shared by nearly every accessor, so one object reads and writes only one of the two tables. Two
 * validation queries use the current user's vendor or third-party status to decide whether a
 * status change may go ahead. Copy snapshots the live row into history inside a serializable
 * transaction, and Rollback writes a history snapshot back onto its live row. A separate static
 * helper counts the calendar or elapsed units between two DateTime values.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using System.Data;

namespace BeldeRen
{
    /// <summary>
    /// Each property reads or writes one column of the row whose key is the ID given to the base
    /// constructor, so an assignment acts on the database right away rather than on an in-memory
    /// copy.
    /// </summary>
    public class Inspection : BaseObject
    {
        #region General Functions Here
        /// <summary>
        /// Holds "INSPECTION" or "INSPECTION_HISTORY" and is passed to every base helper call, so
        /// it decides which table each accessor reads and writes.
        /// </summary>
        private string m_TableName;
        /// <summary>
        /// Sentinel that the *String date properties treat the same as DateTime.MinValue: either
        /// one shows as "-".
        /// </summary>
        DateTime DateNull = Convert.ToDateTime("1/1/1970 12:00:00 AM");

        //constructors
        public Inspection(int iID, string Name, int iUserContextID)
            : base(iID, Name, iUserContextID)
        {
            m_TableName = "INSPECTION";
        }
        /// <summary>
        /// Passing true makes all table-driven accessors on this object work against
        /// INSPECTION_HISTORY, which is how Copy(SqlCommand) wraps the history row it creates.
        /// </summary>
        public Inspection(int iID, string Name, bool isHistory, int iUserContextID)
            : base(iID, Name, iUserContextID)
        {
            if (isHistory)
            {
                m_TableName = "INSPECTION_HISTORY";
            }
            else
            {
                m_TableName = "INSPECTION";
            }
        }
        /// <summary>
        /// Runs only the check named by the option and returns ValidateError.nothing when it passes
        /// or when the option matches neither case.
        /// </summary>
        public ValidateError GetValidation(ValidateOption ValidationFlags)
        {
            ValidateError retVal = ValidateError.nothing;

            switch (ValidationFlags)
            {
                case ValidateOption.validateCorrespondenceDoneForStatusChange:
                    if (!ValidateInspectionCorrespondenceDone())
                    {
                        retVal = ValidateError.NewCorrespondenceExist;
                    }
                    break;
                case ValidateOption.validateInspectionActioned:
                    if (!ValidateInspectionsActioned())
                    {
                        retVal = ValidateError.NotActioned_Exist;
                    }
                    break;
            }

            return retVal;
        }
        /// <summary>
        /// Returns false when this inspection has at least one correspondence row with no action
        /// user (null or 0) that someone other than the current user last updated, so GetValidation
        /// reports NewCorrespondenceExist.
        /// </summary>
        private bool ValidateInspectionCorrespondenceDone()
        {

            User CurrentUser = new User(m_UserContextID, "");
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection(Globals.ConnectionString);
            cmd.Connection.Open();
            // The vendor filter uses the user's UnitID when the user is a vendor or a third-party
            // inspector on this inspection's project, and the literal 1 otherwise.
            cmd.CommandText = string.Format(@"SELECT COUNT(dbo.CORRESPOND.CORRESPOND_ID) AS CORRESPONDENCE_COUNT
FROM dbo.INSPECTION INNER JOIN dbo.CORRESPOND ON dbo.INSPECTION.INSPECTION_ID = dbo.CORRESPOND.INSPECTION_ID
WHERE (dbo.INSPECTION.INSPECTION_ID = {0}) AND (ISNULL(dbo.CORRESPOND.ACTION_USER_ID, 0) = 0) AND (dbo.CORRESPOND.UPDATE_USER_ID <> {1}) AND 
(dbo.CORRESPOND.VENDOR_ID = {2})", this.ID, CurrentUser.ID, (CurrentUser.isVendor || User.isTPIUser(CurrentUser.ID, this.ProjectID))? CurrentUser.UnitID : 1);

            try
            {
                // COUNT always yields one integer row, so the cast is to a non-null int; any count
                // of 1 or more fails the check.
                int recs = (int)cmd.ExecuteScalar();
                if (recs > 0)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // A failed query is only traced, so control falls through to return true and the
                // check counts as passed.
                Debug.Trace(ex.Message);
            }
            finally
            {
                // The finally block closes the connection on every path, including the early
                // return false.
                cmd.Connection.Close();
                cmd = null;
            }

            return true;
        }

        /// <summary>
        /// Returns false when this inspection's own row has INSPECTION_STATUS_ID 2 and is published
        /// to the current user's side, which GetValidation reports as NotActioned_Exist.
        /// </summary>
        private bool ValidateInspectionsActioned()
        {
            User CurrentUser = new User(m_UserContextID, "");

            // Vendors and third-party inspectors on the project are checked against PUB_VENDOR,
            // everyone else against PUB_CUSTOMER; ISNULL makes a missing flag count as
            // unpublished.
            string PublishField = (CurrentUser.isVendor || User.isTPIUser(CurrentUser.ID, this.ProjectID)) ? "(ISNULL(PUB_VENDOR, 0) = 1)" : "(ISNULL(PUB_CUSTOMER, 0) = 1)";

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection(Globals.ConnectionString);
            cmd.Connection.Open();
            cmd.CommandText = string.Format(@"SELECT COUNT(INSPECTION_ID) AS INSPECTIONCOUNT
FROM  dbo.INSPECTION WHERE (INSPECTION_ID = {0}) AND (INSPECTION_STATUS_ID = 2) AND {1}", this.ID, PublishField);

            try
            {
                int recs = (int)cmd.ExecuteScalar();
                if (recs > 0)
                {
                    return false;
                }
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

            return true;
        }
        #endregion

        #region Field Properties
        /// <summary>
        /// On a history row this holds the INSPECTION_ID of the live row it was copied from,
        /// because Copy(SqlCommand) inserts INSPECTION_ID into TRACKID; Rollback relies on that.
        /// </summary>
        public int TrackID
        {

            get
            {

                return (this.GetIntProperty("TRACKID", m_TableName));
            }
            set
            {
                this.UpdateField("TRACKID", m_TableName, value);
            }

        }

        /// <summary>
        /// Returns the text "checked" when PUB_VENDOR is 1 and an empty string otherwise;
        /// PubCusChecked does the same for PUB_CUSTOMER.
        /// </summary>
        public string PubVenChecked
        {
            get
            {
                if (IsPublishVendor)
                    return "checked";
                else
                    return "";
            }

        }
        public string PubCusChecked
        {
            get
            {
                if (IsPublishCustomer)
                    return "checked";
                else
                    return "";
            }
        }
        public string Description
        {

            get
            {

                return (this.GetStringProperty("DESCRIPTION", m_TableName));
            }
            set
            {
                this.UpdateField("DESCRIPTION", m_TableName, value);
            }
        }

        /// <summary>
        /// Builds the name with a bracketed suffix, for example Name "Pump test" with equipment
        /// "P-101" gives "Pump test ( P-101 )".
        /// </summary>
        public string NameEquipment
        {
            get
            {
                if (EquipmentID != 0)
                {
                    Equipment eqnt = new Equipment(EquipmentID, "");
                    return Name + " ( " + eqnt.Name + " )";
                }
                else
                {
                    // With EquipmentID 0 the suffix is the localized "General" base-page string
                    // instead of an equipment name.
                    return Name + " ( " + Globals.GetBasePageString("General") + " )";
                }

            }
        }
        public int InspectionTypeID
        {

            get
            {
                return Convert.ToInt32(this.GetIntProperty("INSPECTION_TYPE_ID", m_TableName));
            }
            set
            {
                this.UpdateField("INSPECTION_TYPE_ID", m_TableName, value);
            }
        }
        public int InspectionStatusID
        {

            get
            {
                return Convert.ToInt32(this.GetIntProperty("INSPECTION_STATUS_ID", m_TableName));
            }
            set
            {
                this.UpdateField("INSPECTION_STATUS_ID", m_TableName, value);
            }
        }

        public int InspectionProtocolID
        {
            get
            {
                return Convert.ToInt32(this.GetIntProperty("INSPECTION_PROTOCOL_ID", m_TableName));
            }
            set
            {
                this.UpdateField("INSPECTION_PROTOCOL_ID", m_TableName, value);
            }
        }

        public int PunchListID
        {

            get
            {
                return Convert.ToInt32(this.GetIntProperty("PUNCHLIST_ID", m_TableName));
            }
            set
            {
                // -1 is the only value that stores NULL; 0 and every other value go through
                // UpdateField unchanged.
                if (value == -1)
                {
                    this.UpdateNull(m_TableName, "PUNCHLIST_ID");
                }
                else
                {
                    this.UpdateField("PUNCHLIST_ID", m_TableName, value);
                }
            }
        }

        /// <summary>
        /// Sets one column to NULL for this object's row; the key column is formed as the table
        /// name plus "_ID", so INSPECTION gives INSPECTION_ID and INSPECTION_HISTORY gives
        /// INSPECTION_HISTORY_ID.
        /// </summary>
        private void UpdateNull(string strTableName, string strFieldName)
        {

            SqlConnection cnStart = new SqlConnection(Globals.ConnectionString);
            cnStart.Open();

            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = cnStart;
                cmd.CommandText = string.Format(@"UPDATE [{0}] SET [{1}] = null WHERE {0}_ID = {2}", strTableName, strFieldName, this.m_ID);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // A failure is traced with the message and the SQL text and is not rethrown, so
                // the caller cannot tell that the column was left unchanged.
                Debug.Trace(string.Format(Globals.GetBasePageString("GroupManager.Error"), ex.Message, cmd.CommandText));
            }

            cnStart.Close();
            cnStart.Dispose();
            cmd.Dispose();
        }
        public int NCR
        {

            get
            {

                return (this.GetIntProperty("NCR", m_TableName));
            }
            set
            {
                this.UpdateField("NCR", m_TableName, value);
            }

        }
        /// <summary>
        /// Only a stored NCR of exactly 1 gives "True"; 0, 2 or any other value gives "False".
        /// </summary>
        public string NCRString
        {
            get
            {
                if (NCR == 1)
                    return "True";
                else
                    return "False";
            }
        }
        public int ProjectID
        {

            get
            {
                return Convert.ToInt32(this.GetIntProperty("PROJECT_ID", m_TableName));
            }
            set
            {
                this.UpdateField("PROJECT_ID", m_TableName, value);
            }
        }
        public int EquipmentID
        {

            get
            {
                return Convert.ToInt32(this.GetIntProperty("EQUIPMENT_ID", m_TableName));
            }
            set
            {
                this.UpdateField("EQUIPMENT_ID", m_TableName, value);
            }
        }

        public int HeadingID
        {

            get
            {
                return Convert.ToInt32(this.GetIntProperty("HEADING_ID", m_TableName));
            }
            set
            {
                this.UpdateField("HEADING_ID", m_TableName, value);
            }
        }

        /// <summary>
        /// Only a stored 1 reads as true; the setter always writes 1 or 0, never NULL.
        /// </summary>
        public bool IsPublishVendor
        {
            get
            {
                int lValue = this.GetIntProperty("PUB_VENDOR", m_TableName);
                if (lValue == 1)
                    return true;
                else
                    return false;
            }

            set
            {
                if (value == true)
                {
                    this.UpdateField("PUB_VENDOR", m_TableName, 1);
                }
                else
                {
                    this.UpdateField("PUB_VENDOR", m_TableName, 0);
                }
            }
        }

        public bool IsPublishCustomer
        {
            get
            {
                int lValue = this.GetIntProperty("PUB_CUSTOMER", m_TableName);
                if (lValue == 1)
                    return true;
                else
                    return false;
            }

            set
            {
                if (value == true)
                {
                    this.UpdateField("PUB_CUSTOMER", m_TableName, 1);
                }
                else
                {
                    this.UpdateField("PUB_CUSTOMER", m_TableName, 0);
                }
            }
        }

        public int ComponentID
        {
            get
            {
                return Convert.ToInt32(this.GetIntProperty("COMPONENT_ID", m_TableName));
            }
            set
            {
                this.UpdateField("COMPONENT_ID", m_TableName, value);
            }
        }
        /// <summary>
        /// The getter reads through m_TableName, while the setter's UPDATE always names the
        /// INSPECTION table and INSPECTION_ID, whichever table the object was built for.
        /// </summary>
        public int ProjectMgrID
        {
            get
            {

                return Convert.ToInt32(this.GetIntProperty("PROJECT_MGR_ID", m_TableName));
            }
            set
            {
                //Allow user to set user as NULL

                SqlConnection cnStart = new SqlConnection(Globals.ConnectionString);
                cnStart.Open();

                SqlCommand cmd = new SqlCommand();
                try
                {
                    cmd.Connection = cnStart;
                    // Any value of 0 or below is written as SQL null, so reading it back gives
                    // whatever GetIntProperty returns for a NULL column.
                    if (value <= 0)
                    {
                        cmd.CommandText = string.Format(@"UPDATE INSPECTION SET PROJECT_MGR_ID ={0} WHERE INSPECTION_ID = {1}", "null", this.m_ID);
                    }
                    else
                    {
                        cmd.CommandText = string.Format(@"UPDATE INSPECTION SET PROJECT_MGR_ID ={0} WHERE INSPECTION_ID = {1}", value, this.m_ID);
                    }
                    cmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    Debug.Trace(string.Format(Globals.GetBasePageString("GroupManager.Error"), ex.Message, cmd.CommandText));
                }

                cnStart.Close();
                cnStart = null;
                cmd = null;
            }
        }
        /// <summary>
        /// Same shape as ProjectMgrID: fixed INSPECTION table, values of 0 or below become NULL,
        /// and errors are only traced.
        /// </summary>
        public int CommEngID
        {
            get
            {

                return Convert.ToInt32(this.GetIntProperty("COMM_ENG_ID", m_TableName));
            }
            set
            {

                SqlConnection cnStart = new SqlConnection(Globals.ConnectionString);
                cnStart.Open();

                SqlCommand cmd = new SqlCommand();
                try
                {
                    cmd.Connection = cnStart;
                    if (value <= 0)//NULL
                    {
                        cmd.CommandText = string.Format(@"UPDATE INSPECTION SET COMM_ENG_ID ={0} WHERE INSPECTION_ID = {1}", "null", this.m_ID);
                    }
                    else
                    {
                        cmd.CommandText = string.Format(@"UPDATE INSPECTION SET COMM_ENG_ID ={0} WHERE INSPECTION_ID = {1}", value, this.m_ID);
                    }
                    cmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    Debug.Trace(string.Format(Globals.GetBasePageString("GroupManager.Error"), ex.Message, cmd.CommandText));
                }

                cnStart.Close();
                cnStart = null;
                cmd = null;
            }
        }

        /// <summary>
        /// Unlike the two setters above, this UPDATE uses m_TableName but still filters on
        /// INSPECTION_ID.
        /// </summary>
        public int ThirdPartyInspectorID
        {
            get
            {
                return Convert.ToInt32(this.GetIntProperty("THIRD_PARTY_INSPECTOR_ID", m_TableName));
            }
            set
            {

                SqlConnection cnStart = new SqlConnection(Globals.ConnectionString);
                cnStart.Open();

                SqlCommand cmd = new SqlCommand();
                try
                {
                    cmd.Connection = cnStart;
                    if (value <= 0)//NULL
                    {
                        cmd.CommandText = string.Format(@"UPDATE {0} SET THIRD_PARTY_INSPECTOR_ID ={1} WHERE INSPECTION_ID = {2}", m_TableName, "null", this.m_ID);
                    }
                    else
                    {
                        cmd.CommandText = string.Format(@"UPDATE {0} SET THIRD_PARTY_INSPECTOR_ID ={1} WHERE INSPECTION_ID = {2}", m_TableName, value, this.m_ID);
                    }
                    cmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    Debug.Trace(string.Format(Globals.GetBasePageString("GroupManager.Error"), ex.Message, cmd.CommandText));
                }

                cnStart.Close();
                cnStart = null;
                cmd = null;
            }
        }
        public DateTime StartDate
        {

            get
            {

                return GetDateProperty("START_DATE", m_TableName);
            }
            set
            {

                UpdateField("START_DATE", m_TableName, value);

            }

        }

        /// <summary>
        /// Shows two-digit day, abbreviated month name and four-digit year, or "-" when the stored
        /// value is the DateNull sentinel or DateTime.MinValue.
        /// </summary>
        public string StartDateString
        {
            get
            {
                if (StartDate != DateNull && StartDate != System.DateTime.MinValue)
                {
                    return StartDate.ToString("dd MMM yyyy");
                }
                else
                    return "-";
            }
        }


        public DateTime EndDate
        {

            get
            {

                return this.GetDateProperty("END_DATE", m_TableName);
            }
            set
            {

                this.UpdateField("END_DATE", m_TableName, value);
            }

        }
        /// <summary>
        /// Same rule as StartDateString, applied to END_DATE.
        /// </summary>
        public string EndDateString
        {
            get
            {
                if (EndDate != DateNull && EndDate != System.DateTime.MinValue)
                {
                    return EndDate.ToString("dd MMM yyyy");
                }
                else
                    return "-";
            }
        }

        public int UpdateUserID
        {

            get
            {

                return this.GetIntProperty("UPDATE_USER_ID", m_TableName);
            }
            set
            {

                this.UpdateField("UPDATE_USER_ID", m_TableName, value);
            }
        }
        public int CreatorID
        {
            get
            {

                return this.GetIntProperty("CREATOR_ID", m_TableName);
            }
            set
            {
                this.UpdateField("CREATOR_ID", m_TableName, value);
            }
        }

        public DateTime CreateDate
        {
            get
            {

                return this.GetDateProperty("CREATE_DATE", m_TableName);
            }
            set
            {

                this.UpdateField("CREATE_DATE", m_TableName, value);
            }

        }
        public string CreateDateString
        {
            get
            {
                if (CreateDate != DateNull && CreateDate != System.DateTime.MinValue)
                {
                    return CreateDate.ToString("dd MMM yyyy");
                }
                else
                    return "-";
            }
        }

        /// <summary>
        /// Adds 24-hour time with seconds to the short form; the "H" specifier drops the leading
        /// zero for hours below 10.
        /// </summary>
        public string CreateDateLongString
        {
            get
            {
                if (CreateDate != DateNull && CreateDate != System.DateTime.MinValue)
                {
                    return CreateDate.ToString("dd MMM yyyy, H:mm:ss");
                }
                else
                    return "-";
            }
        }

        public string UpdateTimeShow
        {
            get
            {
                if (UpdateTime != DateNull && UpdateTime != System.DateTime.MinValue)
                {
                    return UpdateTime.ToString("dd MMM yyyy");
                }
                else
                    return "-";
            }
        }

        public string UpdateTimeShowFull
        {
            get
            {
                if (UpdateTime != DateNull && UpdateTime != System.DateTime.MinValue)
                {
                    return UpdateTime.ToString("dd MMM yyyy, H:mm:ss");
                }
                else
                    return "-";
            }
        }

        /// <summary>
        /// UpdateUserID 0 gives "-"; any other ID loads a User and returns its fullName.
        /// </summary>
        public string UserUpdateName
        {
            get
            {
                if (UpdateUserID != 0)
                {
                    User user = new User(UpdateUserID, "");
                    return user.fullName;
                }
                else
                    return "-";
            }
        }

        public DateTime UpdateTime
        {
            get
            {

                return this.GetDateProperty("UPDATE_TIME", m_TableName);
            }
            set
            {
                this.UpdateField("UPDATE_TIME", m_TableName, value);
            }
        }

        public string Keyword
        {
            get
            {
                return this.GetStringProperty("KEYWORD", m_TableName);
            }

            set
            {
                this.UpdateField("KEYWORD", m_TableName, value);
            }
        }

        public string ProposedSolution
        {
            get
            {
                return this.GetStringProperty("PROPOSED_SOLUTION", m_TableName);
            }

            set
            {
                this.UpdateField("PROPOSED_SOLUTION", m_TableName, value);
            }
        }

        public string CorrectiveAction
        {
            get
            {
                return this.GetStringProperty("CORRECTIVE_ACTION", m_TableName);
            }

            set
            {
                this.UpdateField("CORRECTIVE_ACTION", m_TableName, value);
            }
        }

        public DateTime DueDate
        {
            get
            {
                return (this.GetDateProperty("DUE_DATE", m_TableName));
            }
            set
            {
                this.UpdateField("DUE_DATE", m_TableName, value);
            }
        }
        public string DueDateString
        {
            get
            {
                if (DueDate != DateNull && DueDate != System.DateTime.MinValue)
                {

                    return DueDate.ToString("dd MMM yyyy");
                }
                else
                    return "-";
            }
        }

        public string Report
        {
            get
            {
                return this.GetStringProperty("REPORT", m_TableName);
            }

            set
            {
                this.UpdateField("REPORT", m_TableName, value);
            }
        }

        public string Present
        {
            get
            {
                return this.GetStringProperty("PRESENT", m_TableName);
            }

            set
            {
                this.UpdateField("PRESENT", m_TableName, value);
            }
        }

        public string Name
        {
            get
            {
                return this.GetStringProperty("NAME", m_TableName);
            }

            set
            {
                this.UpdateField("NAME", m_TableName, value);
            }
        }

        public string Notes
        {

            get
            {

                return (this.GetStringProperty("NOTES", m_TableName));
            }
            set
            {
                this.UpdateField("NOTES", m_TableName, value);
            }
        }

        #endregion

        #region ReadOnly Properties

        /// <summary>
        /// Loads the User for CreatorID with no zero check, unlike UserUpdateName; the other name
        /// properties below follow the same pattern.
        /// </summary>
        public string USER
        {
            get
            {

                User user = new User(CreatorID, "");
                return user.Name;
            }
        }

        public string PunchListName
        {
            get
            {

                PunchList punch = new PunchList(PunchListID, "");
                return punch.Name;
            }
        }

        public string ProjectMgrName
        {
            get
            {

                User user = new User(ProjectMgrID, "");
                return user.Name;
            }
        }
        public string ThirdPartyName
        {
            get
            {

                User user = new User(ThirdPartyInspectorID, "");
                return user.Name;
            }
        }

        public string CommEngName
        {
            get
            {

                User user = new User(CommEngID, "");
                return user.Name;
            }
        }

        public string InspecStatusName
        {
            get
            {

                InspectionStatus inspecstatus = new InspectionStatus(InspectionStatusID, "");
                return inspecstatus.Name;
            }
        }


        /// <summary>
        /// No sentinel check here, so an unset date is formatted as it is instead of showing "-" as
        /// StartDateString does.
        /// </summary>
        public string StartDateShow
        {
            get
            {
                return StartDate.ToString("MMM dd,yyyy");
            }
        }

        public string EndDateShow
        {
            get
            {
                return EndDate.ToString("MMM dd,yyyy");
            }
        }

        public string DueDateShow
        {
            get
            {
                return DueDate.ToString("MMM dd,yyyy");
            }
        }

        #endregion

        #region Duplicate Inspection Plan
        /// <summary>
        /// Opens its own connection and serializable transaction around Copy(SqlCommand), so the
        /// insert and the SCOPE_IDENTITY read happen under one isolation scope.
        /// </summary>
        public Inspection Copy()
        {
            SqlConnection cnCopy = new SqlConnection();
            cnCopy.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();

            cmd.Connection = cnCopy;
            cnCopy.Open();
            SqlTransaction sqlTran = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
            cmd.Transaction = sqlTran;

            Inspection iobj = null;
            try
            {
                // Copy(SqlCommand) uses the caller's command text slot, so the transaction set on
                // cmd covers its statement.
                iobj = Copy(cmd);
                cmd.Transaction.Commit();
            }
            catch
            {
                // Any exception rolls back the insert and is rethrown unchanged; the finally block
                // still closes the connection and disposes the command.
                cmd.Transaction.Rollback();
                throw;
            }
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }
            return iobj;
        }

        /// <summary>
        /// Meant for a history object: it opens the live inspection whose ID is this object's
        /// TrackID and copies the snapshot's fields onto it one setter at a time.
        /// </summary>
        public Inspection Rollback()
        {
            // This uses the constructor without the history flag, so every table-driven setter on
            // ins writes to INSPECTION.
            Inspection ins = new Inspection(this.TrackID, "", this.m_UserContextID);

            // Each assignment goes through a property setter, so each column is written by its own
            // statement and not inside one transaction; NCR, Present, the publish flags,
            // UpdateUserID and CreateDate are not copied.
            ins.CommEngID = this.CommEngID;
            ins.ComponentID = this.ComponentID;
            ins.CorrectiveAction = this.CorrectiveAction;
            ins.CreatorID = this.CreatorID;
            ins.Description = this.Description;
            ins.DueDate = this.DueDate;
            ins.EndDate = this.EndDate;
            ins.EquipmentID = this.EquipmentID;
            ins.HeadingID = this.HeadingID;
            ins.InspectionStatusID = this.InspectionStatusID;
            ins.InspectionTypeID = this.InspectionTypeID;
            ins.Keyword = this.Keyword;
            ins.Name = this.Name;
            ins.Notes = this.Notes;
            ins.ProjectID = this.ProjectID;
            ins.ProjectMgrID = this.ProjectMgrID;
            ins.ProposedSolution = this.ProposedSolution;
            ins.PunchListID = this.PunchListID;
            ins.Report = this.Report;
            ins.StartDate = this.StartDate;
            ins.StatusMessage = this.StatusMessage;
            ins.ThirdPartyInspectorID = this.ThirdPartyInspectorID;
            // UpdateTime is not copied from the snapshot but set from Globals.TimeZoneOffSet.
            ins.UpdateTime = Globals.TimeZoneOffSet;


            return ins;
        }

        /// <summary>
        /// Inserts a copy of this ID's INSPECTION row into INSPECTION_HISTORY through the given
        /// command and returns a history-mode Inspection for the new row; it always reads from
        /// INSPECTION, even when called on a history object.
        /// </summary>
        public Inspection Copy(SqlCommand cmd)
        {
            Inspection iobj = null;

            try
            {
                StringBuilder sb = new StringBuilder();
                // The insert and select lists are matched by position, 28 columns each, so any
                // added column must go at the same place in both lists.
                sb.Append("INSERT INTO INSPECTION_HISTORY(TRACKID,[NAME],[DESCRIPTION]");
                sb.Append(",[INSPECTION_TYPE_ID],[INSPECTION_STATUS_ID],[PUNCHLIST_ID]");
                sb.Append(",[PROJECT_ID],[EQUIPMENT_ID],[HEADING_ID],[COMPONENT_ID]");
                sb.Append(",[PROJECT_MGR_ID],[COMM_ENG_ID],[THIRD_PARTY_INSPECTOR_ID]");
                sb.Append(",[START_DATE],[END_DATE],[CREATOR_ID],[UPDATE_TIME],[UPDATE_USER_ID]");
                sb.Append(",[KEYWORD],[PROPOSED_SOLUTION],[CORRECTIVE_ACTION]");
                sb.Append(",[DUE_DATE],[REPORT],[NOTES],[NCR],[PRESENT],[PUB_VENDOR],[PUB_CUSTOMER])");
                // INSPECTION_ID lines up with TRACKID, which is how a history row records the live
                // row it came from.
                sb.Append("SELECT [INSPECTION_ID],[NAME],[DESCRIPTION],[INSPECTION_TYPE_ID]");
                sb.Append(",[INSPECTION_STATUS_ID],[PUNCHLIST_ID],[PROJECT_ID]");
                sb.Append(",[EQUIPMENT_ID],[HEADING_ID],[COMPONENT_ID],[PROJECT_MGR_ID]");
                sb.Append(",[COMM_ENG_ID],[THIRD_PARTY_INSPECTOR_ID],[START_DATE]");
                sb.Append(",[END_DATE],[CREATOR_ID],[UPDATE_TIME],[UPDATE_USER_ID],[KEYWORD]");
                sb.Append(",[PROPOSED_SOLUTION],[CORRECTIVE_ACTION],[DUE_DATE],[REPORT]");
                sb.Append(",[NOTES],[NCR],[PRESENT],[PUB_VENDOR],[PUB_CUSTOMER] FROM [INSPECTION] ");

                sb.Append("WHERE INSPECTION_ID=" + this.ID.ToString());

                // The id of the row just inserted is read in the same batch as the insert.
                sb.Append("; SELECT SCOPE_IDENTITY()");
                cmd.CommandText = sb.ToString();
                // ExecuteScalar returns the result of the first statement that yields rows, the
                // trailing SCOPE_IDENTITY, which comes back as a decimal and is converted through
                // its string form.
                int NewID = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                iobj = new Inspection(NewID, "", true, m_UserContextID);
            }
            catch (Exception ex)
            {
                // Any failure is wrapped in a new exception whose message is the full SQL text,
                // with the original as the inner exception.
                throw new Exception(cmd.CommandText, ex);
            }

            return iobj;
        }
        #endregion
    }

    /// <summary>
    /// Static helpers that count whole units between two DateTime values, truncating partial units
    /// toward zero.
    /// </summary>
    public class DateAndTime
    {
        /// <summary>
        /// Returns the absolute difference plus one, counting both ends: the same day gives 1, and
        /// two days apart in either order gives 3; the current culture's first weekday is used for
        /// WeekOfYear.
        /// </summary>
        public static long DateDiff(DateInterval interval, DateTime dt1, DateTime dt2)
        {
            long lngRetVal = DateDiff(interval, dt1, dt2, System.Globalization.DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek);
            if (lngRetVal < 0)
            {
                return 1 + (lngRetVal * -1);
            }
            else
            {
                return 1 + lngRetVal;
            }
        }

        /// <summary>
        /// Months 1 to 3 map to quarter 1, 4 to 6 to 2, 7 to 9 to 3, and anything above 9 to 4; a
        /// value of 0 or below also maps to 1.
        /// </summary>
        private static int GetQuarter(int nMonth)
        {
            if (nMonth <= 3) { return 1; }
            else if (nMonth <= 6) { return 2; }
            else if (nMonth <= 9) { return 3; }
            else { return 4; }
        }

        /// <summary>
        /// The sign follows dt2 minus dt1, so a dt2 earlier than dt1 gives a negative count.
        /// </summary>
        public static long DateDiff(DateInterval interval, DateTime dt1, DateTime dt2, DayOfWeek eFirstDayOfWeek)
        {
            if (interval == DateInterval.Year)
            {
                // Counts calendar-year boundaries only: December of one year to January of the
                // next gives 1.
                return dt2.Year - dt1.Year;
            }
            else if (interval == DateInterval.Month)
            {
                // Calendar months, for example December to January of the next year gives 1 - 12 +
                // 12 = 1.
                return (dt2.Month - dt1.Month) + (12 * (dt2.Year - dt1.Year));
            }

            // The remaining intervals use elapsed time, so 47 hours is Round(1.96) = 1 day.
            TimeSpan ts = dt2 - dt1;
            if (interval == DateInterval.Day || interval == DateInterval.DayOfYear)
            {
                return Round(ts.TotalDays);
            }
            else if (interval == DateInterval.Hour)
            {
                return Round(ts.TotalHours);

            }
            else if (interval == DateInterval.Minute)
            {
                return Round(ts.TotalMinutes);

            }
            else if (interval == DateInterval.Second)
            {
                return Round(ts.TotalSeconds);

            }
            else if (interval == DateInterval.Weekday)
            {
                // Weekday returns whole elapsed weeks, not a count of working days: 13 days gives
                // Round(1.86) = 1.
                return Round(ts.TotalDays / 7.0);
            }

            else if (interval == DateInterval.WeekOfYear)
            {
                // Both dates are moved back to the start of their own week, so the week count
                // changes only at week boundaries, whatever the time of day or weekday.
                while (dt2.DayOfWeek != eFirstDayOfWeek)
                {
                    dt2 = dt2.AddDays(-1);
                }

                while (dt1.DayOfWeek != eFirstDayOfWeek)
                {
                    dt1 = dt1.AddDays(-1);
                }
                ts = dt2 - dt1;
                return Round(ts.TotalDays / 7.0);

            }
            else if (interval == DateInterval.Quarter)
            {
                // For example November of one year to February of the next gives quarters 4 and 1,
                // so 1 - 4 + 4 = 1.
                double nQuarter1 = GetQuarter(dt1.Month);
                double nQuarter2 = GetQuarter(dt2.Month);
                double nQuarterDiff = nQuarter2 - nQuarter1;
                double nYearQuarterDiff = (4 * (dt2.Year - dt1.Year));

                return Round(nQuarterDiff + nYearQuarterDiff);
            }
            else
            {
                // Any interval not handled above returns 0 rather than throwing.
                return 0;
            }
        }


        /// <summary>
        /// Truncates toward zero in both directions: 2.9 becomes 2 and -2.9 becomes -2.
        /// </summary>
        private static long Round(double dVal)
        {
            if (dVal >= 0)
                return (long)Math.Floor(dVal);
            else
                return (long)Math.Ceiling(dVal);
        }
    }
}
