/*
 * Copies a project into a new archive project and tracks a vendor unit's bid submission state. The
 * copy method does all its work through one SqlCommand passed in by the caller, so every statement
 * runs on the caller's connection and on any transaction set on that command. It copies the
 * PROJECT row, the parts, the permitted documents, the paragraph groups and types, and the
 * currency rows, in that order. The submission members each open their own connection from
 * Globals.ConnectionString and log failures through Debug.Trace instead of throwing. For an
 * archived project, the submission lookups match UNIT_PROJECT_LINK.COPY_PROJECT_ID instead of
 * PROJECT_ID.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text;

using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// Holds information concerning Project tables in the Database.
    /// Properties can be accessed to acquire information about a Project.
    /// </summary>
    public partial class Project : BaseObject
    {
        //Create a copy of a project to the project archive.
        internal Project CopyProjectToProjectArchive(SqlCommand cmd)
        {
            // p is returned only after every step has run. The catch logs the error and rethrows,
            // so a caller gets either the new project or the exception.
            Project p = null;

            try
            {

                #region PROJECT ARCHIVE QUERY
                // Every listed column of the source row goes into a new PROJECT row unchanged,
                // except two. PROJECT_STATUS_ID is written as the constant 4 and VENDOR_UNIT_ID as
                // 0. IDs in this method are formatted straight into the SQL text.
                cmd.CommandText = string.Format(@"INSERT INTO PROJECT
           ([NAME]
           ,[PROJECT_STATUS_ID]
           ,[MASTER]
           ,[VENDOR_UNIT_ID]
           ,[AWARDED_DATE]
           ,[PUBLICATION_FROM]
           ,[PUBLICATION_TO]
           ,[CURRENCY_ID]
           ,[APPROVAL_STATUS_ID]
           ,[USER_ID]
           ,[CREATE_DATE]
           ,[CLASS_ID]
           ,[UPDATE_USER_ID]
           ,[UPDATE_TIME]
           ,[AFE_STATUS]
           ,[TA_STATUS]
           ,[TA_START]
           ,[AFE_START]
           ,[TA_END]
           ,[AFE_END]
           ,[PA_START]
           ,[PA_END]
           ,[OPEN_BID_END]
           ,[TECH_NEG_END]
           ,[FIN_NEG_END]
           ,[AWARD_APP_END]
           ,[SUP_AFE_START]
           ,[SUP_AFE_END]
           ,[AWARD_APP_START]
           ,[PA_STATUS]
           ,[AFE_BYPASS_START]
           ,[AFE_BYPASS_END]
           ,[ESTIMATED_COST]
           ,[NO_OF_UNITS]
           ,[CON_PREP_END]
           ,[ITEM_TYPE_ID]
           ,[CAT_ID]
           ,[AWARDED_COST]
           ,[EXCHANGE_RATE]
           ,[RFX_TYPE_ID]
           ,[OPEN_TENDER]
           ,[TENDER_ID]
           ,[DESCRIPTION]
           ,[DATE_VISIBLE]
           ,[OPTION1]
           ,[OPTION2]
           ,[OPTION3]
           ,[OPTION4]
           ,[OPTION5]
           ,[OPTION6]
           ,[OPTION7]
           ,[OPTION8]
           ,[OPTION9]
           ,[OPTION10]
           ,[OPTION11]
           ,[OPTION12]
           ,[OPTION13]
           ,[OPTION14]
           ,[OPTION15]
           ,[OPTION16]
           ,[OPTION17]
           ,[OPTION18]
           ,[OPTION19]
           ,[OPTION20]
           ,[OPTION21]
           ,[OPTION22]
           ,[OPTION23]
           ,[OPTION24]
           ,[OPTION25]
           ,[OPTION26]
           ,[OPTION27]
           ,[OPTION28]
           ,[OPTION29]
           ,[OPTION30]
           ,[BASE_LANGUAGE_ID]
           ,[PROJECT_TYPE_ID]
           ,[BID_VALIDITY_PERIOD]
           ,[DISCOUNT]
           ,[TAXPERCENTAGE]
           ,[TAXNAME]
           ,[TAXINCLUSIVE]
           ,[SUBMIT_BY_DATE]
           ,[SUBMITTED_ON_DATE]
           ,[SUBMITTED_BY]
           ,[DECISION_BY]
           ,[BID_RESULT_DATE]
           ,[BID_RESULT]
           ,[CA_STATUS]
           ,[CA_START]
           ,[CA_END]
           ,[BSA_STATUS]
           ,[BSA_START]
           ,[BSA_END]
           ,[PSA_STATUS]
           ,[PSA_START]
           ,[PSA_END]
           ,[AA_STATUS]
           ,[AA_START]
           ,[AA_END]
           ,[BSA1_STATUS]
           ,[BSA1_START]
           ,[BSA1_END])
     SELECT [NAME]
           ,4 AS [PROJECT_STATUS_ID]
           ,[MASTER]
           ,0 AS [VENDOR_UNIT_ID]
           ,[AWARDED_DATE]
           ,[PUBLICATION_FROM]
           ,[PUBLICATION_TO]
           ,[CURRENCY_ID]
           ,[APPROVAL_STATUS_ID]
           ,[USER_ID]
           ,[CREATE_DATE]
           ,[CLASS_ID]
           ,[UPDATE_USER_ID]
           ,[UPDATE_TIME]
           ,[AFE_STATUS]
           ,[TA_STATUS]
           ,[TA_START]
           ,[AFE_START]
           ,[TA_END]
           ,[AFE_END]
           ,[PA_START]
           ,[PA_END]
           ,[OPEN_BID_END]
           ,[TECH_NEG_END]
           ,[FIN_NEG_END]
           ,[AWARD_APP_END]
           ,[SUP_AFE_START]
           ,[SUP_AFE_END]
           ,[AWARD_APP_START]
           ,[PA_STATUS]
           ,[AFE_BYPASS_START]
           ,[AFE_BYPASS_END]
           ,[ESTIMATED_COST]
           ,[NO_OF_UNITS]
           ,[CON_PREP_END]
           ,[ITEM_TYPE_ID]
           ,[CAT_ID]
           ,[AWARDED_COST]
           ,[EXCHANGE_RATE]
           ,[RFX_TYPE_ID]
           ,[OPEN_TENDER]
           ,[TENDER_ID]
           ,[DESCRIPTION]
           ,[DATE_VISIBLE]
           ,[OPTION1]
           ,[OPTION2]
           ,[OPTION3]
           ,[OPTION4]
           ,[OPTION5]
           ,[OPTION6]
           ,[OPTION7]
           ,[OPTION8]
           ,[OPTION9]
           ,[OPTION10]
           ,[OPTION11]
           ,[OPTION12]
           ,[OPTION13]
           ,[OPTION14]
           ,[OPTION15]
           ,[OPTION16]
           ,[OPTION17]
           ,[OPTION18]
           ,[OPTION19]
           ,[OPTION20]
           ,[OPTION21]
           ,[OPTION22]
           ,[OPTION23]
           ,[OPTION24]
           ,[OPTION25]
           ,[OPTION26]
           ,[OPTION27]
           ,[OPTION28]
           ,[OPTION29]
           ,[OPTION30]
           ,[BASE_LANGUAGE_ID]
           ,[PROJECT_TYPE_ID]
           ,[BID_VALIDITY_PERIOD]
           ,[DISCOUNT]
           ,[TAXPERCENTAGE]
           ,[TAXNAME]
           ,[TAXINCLUSIVE]
           ,[SUBMIT_BY_DATE]
           ,[SUBMITTED_ON_DATE]
           ,[SUBMITTED_BY]
           ,[DECISION_BY]
           ,[BID_RESULT_DATE]
           ,[BID_RESULT]
           ,[CA_STATUS]
           ,[CA_START]
           ,[CA_END]
           ,[BSA_STATUS]
           ,[BSA_START]
           ,[BSA_END]
           ,[PSA_STATUS]
           ,[PSA_START]
           ,[PSA_END]
           ,[AA_STATUS]
           ,[AA_START]
           ,[AA_END]
           ,[BSA1_STATUS]
           ,[BSA1_START]
           ,[BSA1_END] FROM PROJECT WHERE PROJECT_ID = {0}", this.ID);
                cmd.ExecuteNonQuery();

                // @@IDENTITY is the last identity value made on this connection. It is read right
                // after the PROJECT insert and before any other insert, so it yields the new
                // project's ID.
                cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                int projectid = Convert.ToInt32(cmd.ExecuteScalar().ToString());

                // The source project's approval status is read once here. Inside the document loop
                // it is combined with each document's type to choose the permission function.
                cmd.CommandText = string.Format("SELECT APPROVAL_STATUS_ID FROM PROJECT WHERE PROJECT_ID = {0}", this.ID);
                ApprovalStatus approvalStatus = (ApprovalStatus)Convert.ToInt32(cmd.ExecuteScalar());

                p = new Project(projectid, m_UserContextID);

                // The count check keeps MAX(PART_ID) from running on an empty table. There MAX
                // would return NULL, and Convert.ToInt32 cannot convert DBNull. With no parts at
                // all, the part copy is skipped and MAXPART_ID stays 0.
                cmd.CommandText = "SELECT COUNT(*) FROM PART";
                int nparts = Convert.ToInt32(cmd.ExecuteScalar());
                int MAXPART_ID = 0;

                if (nparts > 0)
                {

                    cmd.CommandText = "SELECT MAX(PART_ID) FROM PART";
                    // Taken before the insert, this maximum separates the old rows from the new
                    // ones. Only rows added by the copy below can have a PART_ID greater than it.
                    MAXPART_ID = Convert.ToInt32(cmd.ExecuteScalar());
                    // Each part of the source project ({0}) is inserted again, with PROJECT_ID
                    // replaced by the new project's ID ({1}). All other columns, including
                    // UPDATE_TIME and UPDATE_USER_ID, are copied as they are.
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
				    FROM         dbo.PART WHERE PROJECT_ID = {0}", this.ID, p.ID);
                    cmd.ExecuteNonQuery();
                    // Only the copied rows are stamped with the current time and the context user.
                    // These are rows above the pre-copy maximum that already belong to the new
                    // project. For example, if the maximum was 500, the new rows 501 and up are
                    // stamped and older parts are left alone. Globals.SqlTimeZoneOffset is spliced
                    // in as raw SQL text, not as a formatted value.
                    cmd.CommandText = string.Format(@"UPDATE PART SET PROJECT_ID = {0}, UPDATE_TIME=" + Globals.SqlTimeZoneOffset + ", UPDATE_USER_ID = {1} WHERE PART_ID > {2} AND PROJECT_ID = {0}", p.ID, this.m_UserContextID, MAXPART_ID);
                    cmd.ExecuteNonQuery();
                }

                #endregion

                // Both collections load through the caller's command. newDocs starts with whatever
                // the new project already has and gathers the copies added below.
                Documents docs = new Documents(this.ID, this.m_UserContextID);
                docs.Load(this.ID, cmd);
                Documents newDocs = new Documents(p.ID, this.m_UserContextID);
                newDocs.Load(p.ID, cmd);

                // For each source document, its heading type is read as a DocType, and
                // GetFunctionID turns it into a function ID. The document is copied as a working
                // copy only when FUNCTION_ROLE_RIGHTS has a row giving role 7 permission 1 for
                // that function. If no such row exists, the document is left out of the archive.
                foreach (Document d in docs)
                {
                    cmd.CommandText = string.Format("SELECT HEADING_TYPE_ID FROM HEADING WHERE HEADING_ID = {0}", d.ID);
                    DocType dt = (DocType)Convert.ToInt32(cmd.ExecuteScalar());
                    cmd.CommandText = string.Format("SELECT COUNT(FUNCTION_ROLE_RIGHTS_ID) FROM FUNCTION_ROLE_RIGHTS WHERE ROLE_ID = 7 AND FUNCTION_ID = {0} AND PERMISSION = {1}", GetFunctionID(approvalStatus, dt), 1);

                    if (Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                        newDocs.Add(d.Copy(p.ID, cmd, CopyType.WORKINGCOPY), cmd);
                }


                #region DOCUMENT COPY QUERY
                // This query gathers the distinct paragraph groups used by paragraphs linked to
                // any heading of the source project. The nested join puts PARAGRAPH_TYPE,
                // PARAGRAPH_GROUP and PARAGRAPH together before linking them to
                // PARAGRAPH_HEADING_LINK.
                System.Text.StringBuilder sqlBuilder = new System.Text.StringBuilder();
                sqlBuilder.Append(" SELECT DISTINCT TOP 100 PERCENT dbo.PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID,dbo.PARAGRAPH_GROUP.NAME ");
                sqlBuilder.Append(" FROM dbo.PROJECT INNER JOIN ");
                sqlBuilder.Append(" dbo.HEADING ON dbo.PROJECT.PROJECT_ID = dbo.HEADING.PROJECT_ID INNER JOIN ");
                sqlBuilder.Append(" dbo.PARAGRAPH_HEADING_LINK ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID INNER JOIN ");
                sqlBuilder.Append(" dbo.PARAGRAPH_TYPE INNER JOIN ");
                sqlBuilder.Append(" dbo.PARAGRAPH_GROUP ON dbo.PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID = dbo.PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID INNER JOIN ");
                sqlBuilder.Append(" dbo.PARAGRAPH ON dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID = dbo.PARAGRAPH.PARAGRAPH_TYPE_ID ON  ");
                sqlBuilder.Append(" dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID ");
                sqlBuilder.AppendFormat(" WHERE (dbo.PROJECT.PROJECT_ID = {0}) ", this.ID);
                // g and gn are parallel lists. For each position i, gn[i] holds the ID of the
                // PARAGRAPH_GROUP created for the old group g[i]. The type loop below relies on
                // this to map old group IDs to new ones by index.
                ArrayList g = new ArrayList();
                ArrayList gn = new ArrayList();

                cmd.CommandText = sqlBuilder.ToString();
                SqlDataReader r = cmd.ExecuteReader();
                while (r.Read())
                {
                    g.Add(new BaseObject(r.GetInt32(0), r.GetString(1)));
                }
                // The reader has to be closed before the shared command runs another statement on
                // the same connection.
                r.Close();

                foreach (BaseObject a in g)
                {
                    // Each group is created again under the new project, with single quotes in the
                    // name doubled so it stays a valid SQL literal. @@IDENTITY is read straight
                    // after each insert to fill gn at the matching index.
                    cmd.CommandText = string.Format("INSERT INTO PARAGRAPH_GROUP (NAME, PROJECT_ID) VALUES('{0}',{1})", a.Name.Replace("'", "''"), p.ID);
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "SELECT @@IDENTITY";
                    gn.Add(Convert.ToInt32(cmd.ExecuteScalar()));
                }

                sqlBuilder = new System.Text.StringBuilder();
                // This query uses the same joins and filter as the group query, but returns the
                // distinct paragraph types with their group and DELIVER value.
                sqlBuilder.Append(" SELECT DISTINCT TOP 100 PERCENT  dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID, dbo.PARAGRAPH_TYPE.NAME, dbo.PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID,dbo.PARAGRAPH_TYPE.DELIVER ");
                sqlBuilder.Append(" FROM dbo.PROJECT INNER JOIN ");
                sqlBuilder.Append(" dbo.HEADING ON dbo.PROJECT.PROJECT_ID = dbo.HEADING.PROJECT_ID INNER JOIN ");
                sqlBuilder.Append(" dbo.PARAGRAPH_HEADING_LINK ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID INNER JOIN ");
                sqlBuilder.Append(" dbo.PARAGRAPH_TYPE INNER JOIN ");
                sqlBuilder.Append(" dbo.PARAGRAPH_GROUP ON dbo.PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID = dbo.PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID INNER JOIN ");
                sqlBuilder.Append(" dbo.PARAGRAPH ON dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID = dbo.PARAGRAPH.PARAGRAPH_TYPE_ID ON  ");
                sqlBuilder.Append(" dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID ");
                sqlBuilder.AppendFormat(" WHERE (dbo.PROJECT.PROJECT_ID = {0}) ", this.ID);
                ArrayList typesList = new ArrayList();

                cmd.CommandText = sqlBuilder.ToString();
                r = cmd.ExecuteReader();
                while (r.Read())
                {
                    // DELIVER is read with GetValue and Convert.ToInt32, so any numeric or bit
                    // column type becomes an int.
                    typesList.Add(new types(r.GetInt32(0), r.GetString(1), r.GetInt32(2),Convert.ToInt32( r.GetValue(3))));
                }
                r.Close();

                int index = 0;
                int groupID = 0;
                int newType = 0;

                // Each type's group is looked up in g, and the new group ID is taken from gn at
                // the same position. Every type's group appears in g, because both queries share
                // the same joins and filter.
                foreach (types t in typesList)
                {
                    index = 0;
                    foreach (BaseObject g_id in g)
                    {
                        if (g_id.ID == t.GroupID)
                        {
                            groupID = (int)gn[index];
                        }
                        index++;
                    }
                    // The new type is inserted under the mapped group, and its identity is read.
                    // Then PARAGRAPH rows of the new project that point at the old type ID t.ID
                    // are switched to the new type. Over the whole loop, every copied type
                    // replaces its original the same way.
                    cmd.CommandText = string.Format("INSERT INTO PARAGRAPH_TYPE (NAME,PARAGRAPH_GROUP_ID,DELIVER) VALUES('{0}',{1},{2})", t.Name.Replace("'", "''"), groupID, t.Deliver);
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "SELECT @@IDENTITY";
                    newType = Convert.ToInt32(cmd.ExecuteScalar());
                    cmd.CommandText = string.Format("UPDATE PARAGRAPH SET PARAGRAPH_TYPE_ID = {0} WHERE PROJECT_ID = {1} AND PARAGRAPH_TYPE_ID = {2}", newType, p.ID, t.ID);
                    cmd.ExecuteNonQuery();
                }

                #endregion
                // The currency rates are copied under projectid, which is the same value as p.ID.
                cmd.CommandText = string.Format("INSERT INTO PROJECT_CURRENCY (PROJECT_ID, CURRENCY_ID, EXCHANGERATE, UPDATE_TIME, UPDATED_BY) SELECT {0} AS PROJECT_ID, CURRENCY_ID, EXCHANGERATE, UPDATE_TIME, UPDATED_BY FROM PROJECT_CURRENCY WHERE PROJECT_ID = {1}", projectid, this.ID);
                cmd.ExecuteNonQuery();

            }
            catch (Exception err)
            {
                // The trace records both the error and the CommandText that was last set, which is
                // the statement that failed. throw without an argument keeps the original stack.
                Debug.Trace(string.Format("PROJECT COPY ERROR: {0} {1}", err.Message, cmd.CommandText));
                throw;
            }



            return p;
        }


        #region Methods

        /// <summary>
        /// The document type fills the hundreds and the approval status the lower digits; FINAL is
        /// counted as AWARDED. For example, a DocType of value 3 with a status of value 2 gives
        /// 302.
        /// </summary>
        private int GetFunctionID(ApprovalStatus status, DocType dt)
        {

            return ((int)dt * 100) + (status == ApprovalStatus.FINAL ? ((int)ApprovalStatus.AWARDED) : (int)status);
        }

        /// <summary>
        /// The count covers role links on this project whose user belongs to the given unit and
        /// whose VENDOR_SUBMIT is non-null and non-zero. If the query fails, retVal stays 0, so the
        /// method returns false. The connection is opened outside the try, so a failure to open it
        /// propagates to the caller.
        /// </summary>
        public bool isVendorSubmit(int UnitID)
        {
            Int32 retVal = 0;
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            try
            {
                myCommand.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK "
                + "INNER JOIN [USER] ON [USER].USER_ID = USER_PROJECT_ROLE_LINK.USER_ID "
                + "WHERE  UNIT_ID = {0} AND ISNULL(VENDOR_SUBMIT, 0) != 0 AND  PROJECT_ID = {1}", UnitID, this.ID);
                retVal = Convert.ToInt32(myCommand.ExecuteScalar());
            }
            catch (Exception err)
            {
                Debug.Trace(err.Message);
            }
            myConnection.Close();
            myCommand = null;
            myConnection = null;
            return retVal > 0;
        }

        /// <summary>
        /// The unit's role links on this project are collected, and each one is marked as a no-bid
        /// with today's date stored in VENDOR_SUBMIT. Errors after the connection opens are only
        /// traced.
        /// </summary>
        public void setNoBid(int UnitID)
        {
            SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString = Globals.ConnectionString;
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            try
            {
                myCommand.CommandText = string.Format("SELECT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].USER_ID = USER_PROJECT_ROLE_LINK.USER_ID "
                + "WHERE  PROJECT_ID = {0} AND UNIT_ID = {1}", this.ID, UnitID);

                SqlDataReader r = myCommand.ExecuteReader();
                // The link IDs are joined into a comma-separated list for the IN clause of the
                // update. For example, links 12 and 15 give "12, 15".
                string uprID = "";
                while (r.Read())
                {
                    if (uprID == "")
                        uprID = r.GetInt32(0).ToString();
                    else
                        uprID = uprID + ", " + r.GetInt32(0).ToString();
                }
                r.Close();
                DateTime _time = Globals.TimeZoneOffSet;
                // The date string has no time and no zero padding. For example, month 3 and day 7
                // give "...-3-7". CONVERT with style 120 parses it back to a datetime at midnight.
                string time = _time.Year + "-" + _time.Month + "-" + _time.Day;

                myCommand.CommandText = string.Format("UPDATE USER_PROJECT_ROLE_LINK SET NO_BID = {0}, VENDOR_SUBMIT = CONVERT(datetime,'{1}',120) WHERE  USER_PROJECT_ROLE_LINK_ID IN ({2}) ", 1, time, uprID);
                myCommand.ExecuteNonQuery();

            }
            catch (Exception err)
            {
                Debug.Trace(err.Message);
            }
            myConnection.Close();
            myCommand = null;
            myConnection = null;
        }

        /// <summary>
        /// The status of the context user's business unit on this project. If no row matches,
        /// ExecuteScalar returns null and Convert.ToInt32 turns it into 0. If the query throws, the
        /// value stays at the -1 cast set first.
        /// </summary>
        public BidSubmissionStatus BidSubmitStatus
        {
            get
            {
                BidSubmissionStatus retVal = (BidSubmissionStatus)(-1);

                SqlConnection myConnection = new SqlConnection();
                myConnection.ConnectionString = Globals.ConnectionString;
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = myConnection;
                myConnection.Open();
                try
                {
                    User usr = new User(m_UserContextID, "");
                    // An archived project is reached through COPY_PROJECT_ID, so an archive copy
                    // reports the status of the unit link it was copied for.
                    if (Status == ProjectStatusType.ARCHIVED)
                        myCommand.CommandText = string.Format("SELECT SUBMISSION_STATUS FROM UNIT_PROJECT_LINK WHERE UNIT_ID = {0} AND COPY_PROJECT_ID = {1}", usr.BusinessUnit.ID, this.ID);
                    else
                        myCommand.CommandText = string.Format("SELECT SUBMISSION_STATUS FROM UNIT_PROJECT_LINK WHERE UNIT_ID = {0} AND PROJECT_ID = {1}", usr.BusinessUnit.ID, this.ID);
                    retVal = (BidSubmissionStatus)Convert.ToInt32(myCommand.ExecuteScalar());
                }
                catch (Exception err)
                {
                    Debug.Trace(err.Message);
                }
                myConnection.Close();
                myCommand = null;
                myConnection = null;

                return retVal;
            }
            set
            {
                // Archived projects are read-only for submission status: the setter returns before
                // touching the database.
                if (Status == ProjectStatusType.ARCHIVED)
                    return;

                SqlConnection myConnection = new SqlConnection();
                myConnection.ConnectionString = Globals.ConnectionString;
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = myConnection;
                myConnection.Open();
                try
                {
                    User usr = new User(m_UserContextID, "");

                    // The current UNIT_PROJECT_LINK row is copied into UNIT_PROJECT_LINK_HISTORY
                    // before the update, so the previous status is kept. Reversing these two
                    // statements would store the new status as history.
                    myCommand.CommandText = string.Format("INSERT INTO UNIT_PROJECT_LINK_HISTORY (UNIT_PROJECT_LINK_ID, UNIT_ID, PROJECT_ID, INSPECT, COPY_PROJECT_ID, SUBMISSION_STATUS, SUBMISSION_STATUS_DATE, UPDATE_USER_ID, UPDATE_TIME, INCLUDE) "
                    + "SELECT UNIT_PROJECT_LINK_ID, UNIT_ID, PROJECT_ID, INSPECT, COPY_PROJECT_ID, SUBMISSION_STATUS, SUBMISSION_STATUS_DATE, UPDATE_USER_ID, UPDATE_TIME, INCLUDE FROM UNIT_PROJECT_LINK "
                    + "WHERE UNIT_ID = {0} AND PROJECT_ID = {1} ", usr.UnitID, this.ID);
                    myCommand.ExecuteNonQuery();
                    // The status, its date, the updating user and the update time are written in
                    // one statement for the context user's unit. Both timestamps use the same
                    // Globals.SqlTimeZoneOffset SQL expression.
                    myCommand.CommandText = string.Format("UPDATE UNIT_PROJECT_LINK SET SUBMISSION_STATUS = {0}, SUBMISSION_STATUS_DATE = " + Globals.SqlTimeZoneOffset + ", UPDATE_USER_ID = {1}, UPDATE_TIME = " + Globals.SqlTimeZoneOffset
                    + " WHERE  UNIT_ID = {2} AND PROJECT_ID = {3} ", (int)value, usr.ID, usr.UnitID, this.ID);
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    Debug.Trace(err.Message);
                }
                myConnection.Close();
                myCommand = null;
                myConnection = null;

            }
        }

        /// <summary>
        /// The date the Project was submitted by the current vendor
        /// </summary>
        public DateTime BidSubmitDate
        {
            get
            {
                // Non-vendor users always get DateTime.MinValue. Vendors also get it when the cast
                // from ExecuteScalar fails, for example when there is no row or the date is NULL,
                // because the catch only traces the error.
                DateTime retVal = DateTime.MinValue;

                SqlConnection myConnection = new SqlConnection();
                myConnection.ConnectionString = Globals.ConnectionString;
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = myConnection;
                myConnection.Open();
                try
                {
                    User usr = new User(m_UserContextID, "");
                    if (usr.isVendor)
                    {
                        if (Status == ProjectStatusType.ARCHIVED)
                            myCommand.CommandText = string.Format("SELECT SUBMISSION_STATUS_DATE FROM UNIT_PROJECT_LINK WHERE UNIT_ID = {0} AND COPY_PROJECT_ID = {1}", usr.BusinessUnit.ID, this.ID);
                        else
                            myCommand.CommandText = string.Format("SELECT SUBMISSION_STATUS_DATE FROM UNIT_PROJECT_LINK WHERE UNIT_ID = {0} AND PROJECT_ID = {1}", usr.BusinessUnit.ID, this.ID);
                        retVal = (DateTime)myCommand.ExecuteScalar();
                    }
                }
                catch (Exception err)
                {
                    Debug.Trace(err.Message);
                }
                myConnection.Close();
                myCommand = null;
                myConnection = null;
                return retVal;
            }
        }


        /// <summary>
        /// Is this project submitted.
        /// </summary>
        public bool isSubmitted
        {
            get
            {
                // Each comparison reads BidSubmitStatus again, and each read opens a connection
                // and runs a query. Short-circuiting stops at the first status that matches, so
                // this can take one to four queries.
                return
                    BidSubmitStatus == BidSubmissionStatus.SUBMITTED ||
                    BidSubmitStatus == BidSubmissionStatus.CONDITIONAL ||
                    BidSubmitStatus == BidSubmissionStatus.REVISING ||
                    BidSubmitStatus == BidSubmissionStatus.RESUBMITTED;
            }
        }

        #endregion
        #region Properties
        /// <summary>
        /// The name of the Project.
        /// </summary>
        public string Name
        {
            get
            {
                return this.GetStringProperty("NAME", "PROJECT");
            }
            set
            {
                this.UpdateField("NAME", "PROJECT", value);
            }
        }

        /// <summary>
        /// Is this Project the master Project?
        /// If yes, copies can be made from it.
        /// </summary>
        [Browsable(false)]
        public bool isMaster
        {
            get
            {
                // MASTER is stored as an int. Any non-zero value reads as true, and the setter
                // writes 1 or 0.
                return Convert.ToBoolean(this.GetIntProperty("MASTER", "PROJECT"));
            }
            set
            {
                this.UpdateField("MASTER", "PROJECT", Convert.ToInt32(value));
            }
        }
        


        /// <summary>
        /// The latest date the provider accessed the system
        /// </summary>
        public string LastestVendorAccessDateString
        {
            get
            {
                // The month abbreviation comes from the current culture.
                return LastestVendorAccessDate.ToString("dd MMM yyyy");
            }
        }

        /// <summary>
        /// The ENDING of the project's vendor-user role links, taken from the first row in
        /// descending ENDING order. On SQL Server NULLs sort last in a descending order, so the
        /// ISNULL fallback literal is returned only when every vendor link has a NULL ENDING.
        /// </summary>
        public DateTime LastestVendorAccessDate
        {
            get
            {
                SqlCommand cmd = new SqlCommand();

                try
                {
                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
                    cmd.Connection.Open();

                    cmd.CommandText = string.Format("SELECT ISNULL(A.ENDING, '1/1/2050') AS ENDING FROM dbo.USER_PROJECT_ROLE_LINK A,[USER] B, USER_TYPE C WHERE A.PROJECT_ID={0} AND B.USER_ID=A.USER_ID AND B.USER_TYPE_ID=C.USER_TYPE_ID AND C.VENDOR=1 ORDER BY A.ENDING DESC", this.ID);

                    SqlDataReader r = cmd.ExecuteReader();
                    // If there are no vendor links, Read returns false and GetDateTime throws. The
                    // catch traces the error and the getter falls through to return
                    // Globals.TimeZoneOffSet.
                    r.Read();

                    DateTime retVal = r.GetDateTime(0);
                    r.Close();

                    return retVal;
                }
                catch (Exception err)
                {

                    Debug.Trace(err.Message);
                }
                finally
                {
                    // The finally runs after the return in the try as well as after a caught
                    // error, so the connection is always closed once the getter leaves.
                    cmd.Connection.Close();
                    cmd = null;
                }
                return Globals.TimeZoneOffSet;
            }
        }

        /// <summary>
        /// The sum of the first GetNegotiationProgress value over the project's vendor units that
        /// are not no-bids and whose submission status is CONDITIONAL. Units with any other status
        /// add nothing, and with no such units the result is 0.
        /// </summary>
        public int NumberHeadingNoneAccepted
        {
            get
            {
                int n = 0;

                // A separate Project instance is built for the same ID, and GetNegotiationProgress
                // is called on it once per conditional unit.
                Project p = new Project(this.ID, "", m_UserContextID);

                User myUser = new User(m_UserContextID, "");
                UnitProjectLinkList unitLinks = new UnitProjectLinkList(m_UserContextID, this.ID, false);
                unitLinks.LoadVendorUnitsByProject();

                unitLinks.FilterNoBids();

                foreach (UnitProjectLink myLink in unitLinks)
                {
                    if (myLink.SubmissionStatus == BidSubmissionStatus.CONDITIONAL)
                    {
                        int[] progress;
                        progress = p.GetNegotiationProgress(myLink.UnitID);
                        n = n + Convert.ToInt32(progress[0]);
                    }



                }

                return n;
            }
        }
        #endregion
        
    }
}
