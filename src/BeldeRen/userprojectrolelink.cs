/*
 * Reads and writes one row of the USER_PROJECT_ROLE_LINK table, which ties a user to a project in
 * a given role, through the base-class helpers GetIntProperty, GetStringProperty, GetDateProperty,
 * UpdateField and SetDate. Some getters follow the row's foreign keys into the USER, ROLE, UNIT
 * and PROJECT tables, and most dates have a companion string property that shows a placeholder for
 * an unset value. Copy saves a snapshot of the row into USER_PROJECT_ROLE_LINK_HISTORY and returns
 * it as a history object, while the static Duplicate replaces one project's links with copies of
 * another's. isRemovable decides whether dropping a link would leave a required approval step with
 * no pending approver. The vendor helpers look up a vendor's submission status and access window,
 * each opening its own connection.
 */
using System;
using System.Linq;
using System.Text;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;
using System.Data.SqlClient;
using BeldeRen;

namespace BeldeRen
{
    /// <summary>
    /// USER_PROJECT_ROLE_LINK define the user participation to a project.
    ///	inherits from BaseObject which contains web relative methods including DB update.
    /// will be wrapped around into UserProjectRoleLinkList

    /// USER_PROJECT_ROLE_LINK_ID	INT
    /// USER_ID	INT this is the user loging in the USER table
    /// PROJECT_ID INT project ID
    /// ROLE_ID INT one of the user roles.
    /// STARTING DATETIME the role starting date
    /// ENDING DATE the role ending date
    /// APPROVE_PUBLICATION DATE  [Team Approver role aprroval date for publishing a project], [Purchase approval date for publish a project], and #[AFE aprroval date for publish a project]
    /// APPROVE_OPENING DATE [Bid opening approval for open a project]
    /// APPROVE_AWARDING DATE [Contract award approval date for awarding a project]
    /// VENDOR_SUBMIT bit  -- deprecated can derive from USER_PROJECT_ROLE_LINK where USER_PROJECT_ROLE_LINK.ROLE_ID = 1
    /// APPROVAL_ORDER INT the order for Team Approver 0=parallel otherwise aprroval order for a project
    /// SHORT_VENDOR_LIST bit Owner marks vendor to be on shortlist. uses either explicit marking UltimusTaskID or merged into UpdateShortList below
    /// UPDATE_SHORT_LIST DEPRECATED, merged into SHORT_VENDOR_LIST
    /// APPROVE_FINANCE DATETIME Insurance Approval date, DEPRECATED MERGED to APPROVE_AWARDING
    /// NO_BID bit  explicitly not to bid for project, DEPECATED, MERGED to UltimusTaskID display status
    /// COMMENTS char max 255 [Team Approver comments for aprroval], [UBD approval comments to, CPM Director or its appritopriate function residing this responibility], and #[AFE approval comments to cost accounting manager or its appritopriate function]
    /// REMINDER_SENT DATETIME whether reminder has been sent to the user
    /// BY_PASS bit [AFE approve based not on AFE financial limit if selected]
    /// UPDATE_USER_ID [The id of the user who updates the records] -- table consistency
    /// UPDATE_TIME [Inserted time for the update] -- table consistency
    /// DELETED is the record deleted -- table consistency
    /// INVITATION_FROM SUBMISSION INVITATION_FROM
    /// INVITATION_TO SUBMISSION INVITATION_TO
    /// </summary>
    public class UserProjectRoleLink : BaseObject
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="UserContextID"></param>
        public UserProjectRoleLink(int ID, int UserContextID)
            : base(ID, " ", UserContextID)
        {
        }

        /// <summary>
        /// Copy Function
        /// </summary>
        /// <returns></returns>
        public UserProjectRoleLinkHistory Copy()
        {
            // Opens its own connection and a Serializable transaction so that the insert and the
            // identity read in Copy(SqlCommand) commit or fail together. Callers that already hold
            // a transaction use the overload directly and commit it themselves.
            SqlConnection oConn = new SqlConnection();
            oConn.ConnectionString = Globals.ConnectionString;

            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = oConn;
            oConn.Open();

            // The transaction is attached to the command, so both statements Copy(oCmd) runs are
            // enlisted in it.
            SqlTransaction trans = oCmd.Connection.BeginTransaction(System.Data.IsolationLevel.Serializable);
            oCmd.Transaction = trans;
            UserProjectRoleLinkHistory oHistory = null;
            try
            {
                oHistory = Copy(oCmd);
                oCmd.Transaction.Commit();
            }
            catch
            {
                // Rolls back so a failed copy leaves no history row, then rethrows the same
                // exception. That exception is the wrapper Copy(SqlCommand) builds, which carries
                // the failing SQL as its message.
                oCmd.Transaction.Rollback();
                throw;
            }
            finally
            {
                // The finally block runs after both commit and rollback, so the connection and
                // command are released either way.
                oCmd.Connection.Close();
                oCmd.Connection.Dispose();
                oCmd.Dispose();
            }

            return oHistory;
        }

        /// <summary>
        /// Copy Function
        /// </summary>
        /// <param name="cmd">The using transaction</param>
        /// <returns>The generated history item</returns>
        public UserProjectRoleLinkHistory Copy(SqlCommand cmd)
        {
            // Runs on the caller's command, reusing its connection and transaction. It overwrites
            // cmd.CommandText twice, so when it returns the command holds the identity query and
            // not whatever the caller set before.
            UserProjectRoleLinkHistory copy = null;
            try
            {

                System.Text.StringBuilder query = new System.Text.StringBuilder();

                // The INSERT ... SELECT copies the row on the server. The insert list and the
                // select list name the same columns in the same order. A new column must be added
                // at the same position in both lists, or its values land in the wrong history
                // column. USER_PROJECT_ROLE_LINK_ID is not in either list, so the history row gets
                // an ID of its own.
                query.Append("INSERT INTO [dbo].[USER_PROJECT_ROLE_LINK_HISTORY]");
                query.Append(" ([USER_ID],[PROJECT_ID],[ROLE_ID],[STARTING],[ENDING]");
                query.Append(",[APPROVE_PUBLICATION],[APPROVE_OPENING],[APPROVE_AWARDING]");
                query.Append(",[VENDOR_SUBMIT],[APPROVAL_ORDER],[SHORT_VENDOR_LIST]");
                query.Append(",[UPDATE_SHORT_LIST],[APPROVE_FINANCE],[NO_BID]");
                query.Append(",[COMMENTS],[REMINDER_SENT],[BY_PASS],[UPDATE_USER_ID]");
                query.Append(",[UPDATE_TIME],[DELETED],[INVITATION_FROM],[INVITATION_TO], AWARD_APROVAL_COMMENTS, APPROVE_CONTENT, APPROVE_BID_SUBMISSION, APPROVE_PROJECT_START, APPROVE_CONTRACT_AWARD) ");
                query.Append(" SELECT ");
                query.Append(" [USER_ID],[PROJECT_ID],[ROLE_ID],[STARTING],[ENDING]");
                query.Append(",[APPROVE_PUBLICATION],[APPROVE_OPENING],[APPROVE_AWARDING]");
                query.Append(",[VENDOR_SUBMIT],[APPROVAL_ORDER],[SHORT_VENDOR_LIST]");
                query.Append(",[UPDATE_SHORT_LIST],[APPROVE_FINANCE],[NO_BID]");
                query.Append(",[COMMENTS],[REMINDER_SENT],[BY_PASS],[UPDATE_USER_ID]");
                query.Append(",[UPDATE_TIME],[DELETED],[INVITATION_FROM],[INVITATION_TO],AWARD_APROVAL_COMMENTS, APPROVE_CONTENT, APPROVE_BID_SUBMISSION, APPROVE_PROJECT_START, APPROVE_CONTRACT_AWARD FROM [dbo].[USER_PROJECT_ROLE_LINK] ");

                // Matches on the link's primary key, so at most one row is copied. When no link
                // has this ID, the insert adds no rows.
                query.AppendFormat("WHERE [USER_PROJECT_ROLE_LINK_ID] = {0}", this.ID);
                cmd.CommandText = query.ToString();
                cmd.ExecuteNonQuery();

                // The new row's ID is the insert's identity, read on the same command and
                // transaction as the insert.
                cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                // ExecuteScalar returns an object, which is turned into a string and then parsed,
                // so the value must fit in an int.
                int ID = (Convert.ToInt32(cmd.ExecuteScalar().ToString()));

                // The history object is built from the new row's ID and the same user context as
                // this link.
                copy = new UserProjectRoleLinkHistory(ID, m_UserContextID);
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a new Exception whose message is the SQL being run at
                // that moment, either the insert or the identity query, with the original
                // exception as InnerException.
                throw new Exception(cmd.CommandText, ex);
            }
            return copy;
        }

        /// <summary>
        /// The Value BY_PASS DataBase property getion
        /// </summary>
        public int ByPass
        {
            // The raw BY_PASS value as an int; ByPassing below turns it into display text.
            get
            {
                return GetIntProperty("BY_PASS", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                UpdateField("BY_PASS", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        /// <summary>
        /// The string value of BY_PASS DataBase property getion, used by AFE Previleage in other definations will change to flags
        /// </summary>
        public string ByPassing
        {
            get
            {
                // A bypass only means something for AFE approvers. Every other role gets the
                // localized "NotApplicable" text, whatever BY_PASS holds.
                if (RoleID != (int)RoleType.AFEApprover)
                {
                    return Globals.GetBasePageString("NotApplicable");
                }

                // Only the value 1 gives "Yes"; 0 or any other stored value gives "No".
                if (ByPass == 1)
                {
                    return Globals.GetBasePageString("Yes");
                }

                return Globals.GetBasePageString("No");
            }
        }

        /// <summary>
        /// The user's password
        /// </summary>
        public string Password
        {
            get
            {
                // Reads PASSWORD from the USER row of this link's user, found through UserID.
                return GetStringProperty("PASSWORD", "USER", this.UserID);
            }
        }

        /// <summary>
        /// First Name
        /// </summary>
        public string FirstName
        {
            get
            {
                // Reads the user ID from the link row on every access and uses it to fetch
                // FIRSTNAME from USER. LastName works the same way, so reading both does the
                // user-ID lookup twice.
                int UserID = GetIntProperty("USER_ID", "USER_PROJECT_ROLE_LINK");
                return GetStringProperty("FIRSTNAME", "USER", UserID);
            }
        }

        /// <summary>
        /// Last Name
        /// </summary>
        public string LastName
        {
            get
            {
                int UserID = GetIntProperty("USER_ID", "USER_PROJECT_ROLE_LINK");
                return GetStringProperty("LASTNAME", "USER", UserID);
            }
        }

        /// <summary>
        /// RoleName returning value from the name of the USER_ROLE_LINK.ROLE_ID
        /// </summary>
        public string RoleName
        {
            get
            {
                // Looks up this link's ROLE_ID in the ROLE table and returns that role's NAME.
                return GetStringProperty("NAME", "ROLE", GetIntProperty("ROLE_ID", "USER_PROJECT_ROLE_LINK"));
            }
        }

        /// <summary>
        /// Unit Name, the unit Name owning the user
        /// </summary>
        public string BusinessName
        {
            get
            {
                // Chains three lookups: the link's USER_ID, then that user's UNIT_ID, then the
                // unit's NAME. BusinessID below stops one step earlier and returns the UNIT_ID
                // itself.
                return GetStringProperty("NAME", "UNIT", GetIntProperty("UNIT_ID", "USER", GetIntProperty("USER_ID", "USER_PROJECT_ROLE_LINK")));
            }
        }

        /// <summary>
        /// Unit ID, the unit id owning the user
        /// </summary>
        public int BusinessID
        {
            get
            {
                return GetIntProperty("UNIT_ID", "USER", GetIntProperty("USER_ID", "USER_PROJECT_ROLE_LINK"));
            }
        }

        /// <summary>
        /// The Project ID property of the relation
        /// </summary>
        public int ProjectID
        {
            get
            {
                // ProjectName, the vendor helpers and isRemovable all read the project through
                // this getter each time rather than keeping a copy.
                return GetIntProperty("PROJECT_ID", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                UpdateField("PROJECT_ID", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        /// <summary>
        /// Project Name
        /// </summary>
        public string ProjectName
        {
            get
            {
                // Returns NAME from the PROJECT row whose ID is this link's PROJECT_ID.
                return GetStringProperty("NAME", "PROJECT", this.ProjectID);
            }
        }

        /// <summary>
        /// The role of which the user have within the project.
        /// </summary>
        public int RoleID
        {
            get
            {
                // RoleID is compared with RoleType values in ByPassing and cast to RoleType in
                // isRemovable, so stored values must match that enum.
                return GetIntProperty("ROLE_ID", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                UpdateField("ROLE_ID", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        /// <summary>
        /// The User ID with this role in this project
        /// </summary>
        public int UserID
        {
            get
            {
                return GetIntProperty("USER_ID", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                UpdateField("USER_ID", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        /// <summary>
        /// User login name
        /// </summary>
        public string UserName
        {
            get
            {
                // Returns the LOGIN column from this link user's USER row.
                return GetStringProperty("LOGIN", "USER", this.UserID);
            }
        }

        /// <summary>
        /// Full name of the user
        /// </summary>
        public string fullName
        {
            get
            {
                // Joins the first and last name with one space, so if both are empty the result is
                // a single space.
                return GetStringProperty("FIRSTNAME", "USER", this.UserID) + " " + GetStringProperty("LASTNAME", "USER", this.UserID);
            }
        }

        /// <summary>
        /// Convert the sigin date from SqlDateTime to string.
        /// </summary>
        public string ApproveAwardString
        {
            get
            {
                // new DateTime() equals DateTime.MinValue, which this code treats as an unset date
                // and shows as "-". Any other value is formatted as two-digit day, abbreviated
                // month name and four-digit year, so day 5 prints as "05". The column is read
                // twice, once for the check and once for the format.
                string signatureDate = "-";
                if (GetDateProperty("APPROVE_AWARDING", "USER_PROJECT_ROLE_LINK") != new DateTime())
                {
                    signatureDate = GetDateProperty("APPROVE_AWARDING", "USER_PROJECT_ROLE_LINK").ToString("dd MMM yyyy");
                }

                return signatureDate;
            }
        }

        /// <summary>
        /// Stored in APPROVE_FINANCE. isRemovable checks it for AFE approvers, and
        /// ApproveFinanceString formats the same column.
        /// </summary>
        public DateTime ApproveAFE
        {
            get
            {
                return GetDateProperty("APPROVE_FINANCE", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                this.SetDate("APPROVE_FINANCE", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        /// <summary>
        /// ApproveBidSubmissionBySalesManager and ApproveBidSubmissionByBranchManager both map to
        /// APPROVE_BID_SUBMISSION, so setting either one changes what the other returns.
        /// </summary>
        public DateTime ApproveBidSubmissionBySalesManager
        {
            get
            {
                return GetDateProperty("APPROVE_BID_SUBMISSION", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                this.SetDate("APPROVE_BID_SUBMISSION", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        /// <summary>
        /// Applies the same "-" or "dd MMM yyyy" rule as ApproveAwardString to
        /// APPROVE_BID_SUBMISSION.
        /// </summary>
        public string ApproveBidSubmissionBySalesManagerString
        {
            get
            {
                string signatureDate = "-";
                if (GetDateProperty("APPROVE_BID_SUBMISSION", "USER_PROJECT_ROLE_LINK") != new DateTime())
                {
                    signatureDate = GetDateProperty("APPROVE_BID_SUBMISSION", "USER_PROJECT_ROLE_LINK").ToString("dd MMM yyyy");
                }

                return signatureDate;
            }
        }

        /// <summary>
        /// Reads and writes the same APPROVE_BID_SUBMISSION column as the sales manager property
        /// above; the two are two names for one stored value.
        /// </summary>
        public DateTime ApproveBidSubmissionByBranchManager
        {
            get
            {
                return GetDateProperty("APPROVE_BID_SUBMISSION", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                this.SetDate("APPROVE_BID_SUBMISSION", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        /// <summary>
        /// Always returns the same text as ApproveBidSubmissionBySalesManagerString, since both
        /// format the same column.
        /// </summary>
        public string ApproveBidSubmissionByBranchManagerString
        {
            get
            {
                string signatureDate = "-";
                if (GetDateProperty("APPROVE_BID_SUBMISSION", "USER_PROJECT_ROLE_LINK") != new DateTime())
                {
                    signatureDate = GetDateProperty("APPROVE_BID_SUBMISSION", "USER_PROJECT_ROLE_LINK").ToString("dd MMM yyyy");
                }

                return signatureDate;
            }
        }

        /// <summary>
        /// Approval date for the project start, written through SetDate like the other approval
        /// dates. Copy and Duplicate carry it over.
        /// </summary>
        public DateTime ApproveProjectStart
        {
            get
            {
                return GetDateProperty("APPROVE_PROJECT_START", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                this.SetDate("APPROVE_PROJECT_START", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        /// <summary>
        /// Uses the same unset-date rule as the other approval strings: DateTime.MinValue shows as
        /// "-".
        /// </summary>
        public string ApproveProjectStartString
        {
            get
            {
                string signatureDate = "-";
                if (GetDateProperty("APPROVE_PROJECT_START", "USER_PROJECT_ROLE_LINK") != new DateTime())
                {
                    signatureDate = GetDateProperty("APPROVE_PROJECT_START", "USER_PROJECT_ROLE_LINK").ToString("dd MMM yyyy");
                }

                return signatureDate;
            }
        }

        /// <summary>
        /// Approval date for the contract award, kept in APPROVE_CONTRACT_AWARD. This is a separate
        /// column from APPROVE_AWARDING, which ApproveAwarding and isRemovable use.
        /// </summary>
        public DateTime ApproveContractAward
        {
            get
            {
                return GetDateProperty("APPROVE_CONTRACT_AWARD", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                this.SetDate("APPROVE_CONTRACT_AWARD", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        public string ApproveContractAwardString
        {
            get
            {
                string signatureDate = "-";
                if (GetDateProperty("APPROVE_CONTRACT_AWARD", "USER_PROJECT_ROLE_LINK") != new DateTime())
                {
                    signatureDate = GetDateProperty("APPROVE_CONTRACT_AWARD", "USER_PROJECT_ROLE_LINK").ToString("dd MMM yyyy");
                }

                return signatureDate;
            }
        }

        /// <summary>
        /// The APPROVE_CONTENT approval date, with ApproveContentString below as its display form.
        /// </summary>
        public DateTime ApproveContent
        {
            get
            {
                return GetDateProperty("APPROVE_CONTENT", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                this.SetDate("APPROVE_CONTENT", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        public string ApproveContentString
        {
            get
            {
                string signatureDate = "-";
                if (GetDateProperty("APPROVE_CONTENT", "USER_PROJECT_ROLE_LINK") != new DateTime())
                {
                    signatureDate = GetDateProperty("APPROVE_CONTENT", "USER_PROJECT_ROLE_LINK").ToString("dd MMM yyyy");
                }
                return signatureDate;
            }
        }


        /// <summary>
        /// Unlike the approval dates, which go through SetDate, the invitation window dates are
        /// written with UpdateField and the DateTime is passed unchanged.
        /// </summary>
        public DateTime InvitationFrom
        {
            get
            {
                return GetDateProperty("INVITATION_FROM", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                UpdateField("INVITATION_FROM", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        /// <summary>
        /// Convert the sigin date from SqlDateTime to string.
        /// </summary>
        public string AccessPeriod
        {
            // With no end date, Ending is empty, so the result ends in " - ". With no start date,
            // the first part is the localized "Unavailable" text.
            get
            {
                return this.Starting + " - " + this.Ending;
            }
        }

        public string InvitationToString
        {
            get
            {
                DateTime date = this.InvitationTo;
                // new DateTime(1, 1, 1) equals DateTime.MinValue, so this is the same unset check
                // the approval strings make with new DateTime().
                if (date.CompareTo(new DateTime(1, 1, 1)) == 0)
                {
                    return "-";
                }
                else
                {
                    return this.InvitationTo.ToString("dd MMM yyyy");
                }
            }
        }

        public string InvitationFromString
        {
            get
            {
                DateTime date = this.InvitationFrom;
                if (date.CompareTo(new DateTime(1, 1, 1)) == 0)
                {
                    return "-";
                }
                else
                {
                    return this.InvitationFrom.ToString("dd MMM yyyy");
                }
            }
        }

        public DateTime InvitationTo
        {
            get
            {
                return GetDateProperty("INVITATION_TO", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                UpdateField("INVITATION_TO", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        /// <summary>
        /// Read and written as a plain int with no range check in this class.
        /// </summary>
        public int ApprovalOrder
        {
            get
            {
                return GetIntProperty("APPROVAL_ORDER", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                UpdateField("APPROVAL_ORDER", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        public DateTime StartDate
        {
            get
            {
                return GetDateProperty("STARTING", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                // Moves the given value forward by one minute; the added hours and seconds are
                // zero. A start passed at midnight is stored as 00:01 the same day, and one passed
                // at 08:30 becomes 08:31. The time part is not cleared first.
                DateTime updateDate = value;

                updateDate = updateDate.AddHours(00);
                updateDate = updateDate.AddMinutes(01);
                updateDate = updateDate.AddSeconds(00);

                this.SetDate("STARTING", "USER_PROJECT_ROLE_LINK", updateDate);
            }
        }

        public DateTime EndDate
        {
            get
            {
                return GetDateProperty("ENDING", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                DateTime updatedDate = value;
                // DateTime.MinValue is stored unchanged so "no end date" stays recognisable to the
                // getters. Any other value keeps only its date and is stored at 23:59:00, so an
                // input at 10:15 becomes 23:59 the same day.
                if (updatedDate == DateTime.MinValue)
                {
                    updatedDate = value;
                }
                else
                {
                    updatedDate = new DateTime(value.Year, value.Month, value.Day, 23, 59, 00);
                }
                this.SetDate("ENDING", "USER_PROJECT_ROLE_LINK", updatedDate);
            }
        }

        public string Starting
        {
            get
            {
                DateTime date = this.StartDate;
                if (date.CompareTo(new DateTime(1, 1, 1)) == 0)
                {
                    // A missing start shows the localized "Unavailable" text.
                    return Globals.GetBasePageString("Unavailable");
                }
                else
                {
                    return this.StartDate.ToString("dd MMM yyyy");
                }
            }
        }

        public string Ending
        {
            get
            {
                DateTime date = this.EndDate;
                if (date.CompareTo(new DateTime(1, 1, 1)) == 0)
                {
                    // A missing end returns an empty string, unlike the "-" most other date
                    // strings use.
                    return "";
                }
                else
                {
                    return this.EndDate.ToString("dd MMM yyyy");
                }
            }
        }

        public DateTime ApprovePublication
        {
            get
            {
                return GetDateProperty("APPROVE_PUBLICATION", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                this.SetDate("APPROVE_PUBLICATION", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        public DateTime ApproveOpening
        {
            get
            {
                return GetDateProperty("APPROVE_OPENING", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                this.SetDate("APPROVE_OPENING", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        public DateTime ApproveAwarding
        {
            get
            {
                return GetDateProperty("APPROVE_AWARDING", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                this.SetDate("APPROVE_AWARDING", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        public string ApproveOpeningString
        {
            get
            {
                string signatureDate = "-";
                if (GetDateProperty("APPROVE_OPENING", "USER_PROJECT_ROLE_LINK") != new DateTime())
                {
                    signatureDate = GetDateProperty("APPROVE_OPENING", "USER_PROJECT_ROLE_LINK").ToString("dd MMM yyyy");
                }
                return signatureDate;
            }
        }

        public string ApprovePublicationString
        {
            get
            {
                string signatureDate = "-";
                if (GetDateProperty("APPROVE_PUBLICATION", "USER_PROJECT_ROLE_LINK") != new DateTime())
                {
                    signatureDate = GetDateProperty("APPROVE_PUBLICATION", "USER_PROJECT_ROLE_LINK").ToString("dd MMM yyyy");
                }
                return signatureDate;
            }
        }


        /// <summary>
        /// Formats APPROVE_FINANCE, the column behind ApproveAFE, with the usual "-" for an unset
        /// date.
        /// </summary>
        public string ApproveFinanceString
        {
            get
            {
                string signatureDate = "-";
                if (GetDateProperty("APPROVE_FINANCE", "USER_PROJECT_ROLE_LINK") != new DateTime())
                {
                    signatureDate = GetDateProperty("APPROVE_FINANCE", "USER_PROJECT_ROLE_LINK").ToString("dd MMM yyyy");
                }
                return signatureDate;
            }
        }

        public DateTime VendorSubmit
        {
            get
            {
                // Loads this project's vendor unit links and returns the SubmissionStatusDate of
                // the first one whose UnitID equals this link user's unit. Returns
                // DateTime.MinValue when the user's unit is not among them.
                UnitProjectLinkList list = new UnitProjectLinkList(this.m_UserContextID, this.ProjectID, false);
                list.LoadVendorUnitsByProject();
                foreach (UnitProjectLink link in list)
                {
                    if (link.UnitID == new User(this.UserID, "").UnitID)
                    {
                        return link.SubmissionStatusDate;
                    }
                }

                return DateTime.MinValue;
            }
        }

        public string VendorSubmitString
        {
            get
            {
                UnitProjectLinkList list = new UnitProjectLinkList(this.m_UserContextID, this.ProjectID, false);
                list.LoadVendorUnitsByProject();
                foreach (UnitProjectLink link in list)
                {
                    // Does the same search as VendorSubmit with an extra ProjectID check. The
                    // match is rendered by Application.GetSubmissionString, and "-" is returned
                    // when no vendor unit matches.
                    if (link.ProjectID == this.ProjectID && link.UnitID == new User(this.UserID, "").UnitID)
                    {
                        return Application.GetSubmissionString(link);
                    }
                }

                return "-";
            }
        }

        public DateTime VendorEnd(int UserLoginID)
        {
            // Opens its own connection, outside any transaction, and closes it before returning
            // the value.
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();

            // MAX(ENDING) over all of the given user's links on this project gives the latest end
            // date. With no such rows, or only NULL endings, MAX yields NULL and ISNULL
            // substitutes the fixed date literal in the query, so ExecuteScalar always returns a
            // convertible value.
            cmd.CommandText = string.Format("SELECT ISNULL(MAX(ENDING),'1/1/2050') FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].USER_ID = USER_PROJECT_ROLE_LINK.USER_ID WHERE [USER].USER_ID = {0} AND PROJECT_ID  = {1}", UserLoginID, this.ProjectID);
            DateTime retVal = Convert.ToDateTime(cmd.ExecuteScalar());
            cmd.Connection.Close();
            cmd.Connection.Dispose();
            cmd.Dispose();

            return retVal;
        }

        public DateTime VendorStart(int UserLoginID)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();

            // There is no aggregate here. With several links, the STARTING of whichever row the
            // server returns first is used. With no rows, ExecuteScalar returns null and
            // Convert.ToDateTime(null) gives DateTime.MinValue. A NULL STARTING arrives as DBNull,
            // and converting it throws InvalidCastException.
            cmd.CommandText = string.Format("SELECT STARTING FROM USER_PROJECT_ROLE_LINK INNER JOIN [USER] ON [USER].USER_ID = USER_PROJECT_ROLE_LINK.USER_ID WHERE [USER].USER_ID = {0} AND PROJECT_ID  = {1}", UserLoginID, this.ProjectID);
            DateTime retVal = Convert.ToDateTime(cmd.ExecuteScalar());

            cmd.Connection.Close();
            cmd.Connection.Dispose();
            cmd.Dispose();
            return retVal;
        }

        public string VendorStringEndDate
        {
            get
            {
                // Passes m_UserContextID, the context user of this object, as the user to look up,
                // not this link's UserID.
                return this.VendorEnd(this.m_UserContextID).ToString("dd MMM yyyy");
            }
        }

        public string VendorStringStartDate
        {
            get
            {
                // Also queries for the context user. When that user has no link on this project,
                // VendorStart returns DateTime.MinValue and that value is formatted as is.
                return this.VendorStart(this.m_UserContextID).ToString("dd MMM yyyy");
            }
        }

        /// <summary>
        /// Replaces every role link of the target project with copies of the source project's
        /// links. All columns are carried over as they are, including approval dates, comments,
        /// reminder times and the DELETED flag, and only PROJECT_ID changes. The delete must run
        /// before the insert, or the target would keep its old links alongside the copies. If both
        /// IDs are the same, the delete removes the source rows first and nothing is copied back.
        /// The two statements share one transaction.
        /// </summary>
        public static void Duplicate(int iFromProjectID, int iToProjectID)
        {
            // BeginTransaction without an argument uses the connection's default isolation level,
            // unlike the Serializable transaction in Copy.
            SqlConnection oConn = new SqlConnection();
            oConn.ConnectionString = Globals.ConnectionString;
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = oConn;
            oConn.Open();
            oCmd.Transaction = oConn.BeginTransaction();

            try
            {
                //remove all records in the toprojectID

                oCmd.CommandText = string.Format("DELETE FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0}", iToProjectID);
                oCmd.ExecuteNonQuery();

                //copy all records from the originating project
                oCmd.CommandText = string.Format(@"INSERT INTO USER_PROJECT_ROLE_LINK
           ([USER_ID]
           ,[PROJECT_ID]
           ,[ROLE_ID]
           ,[STARTING]
           ,[ENDING]
           ,[APPROVE_PUBLICATION]
           ,[APPROVE_OPENING]
           ,[APPROVE_AWARDING]
           ,[VENDOR_SUBMIT]
           ,[APPROVAL_ORDER]
           ,[SHORT_VENDOR_LIST]
           ,[UPDATE_SHORT_LIST]
           ,[APPROVE_FINANCE]
           ,[NO_BID]
           ,[COMMENTS]
           ,[REMINDER_SENT]
           ,[BY_PASS]
           ,[UPDATE_USER_ID]
           ,[UPDATE_TIME]
           ,[DELETED]
           ,[INVITATION_FROM]
           ,[INVITATION_TO]
           ,[AWARD_APROVAL_COMMENTS]
           ,[APPROVE_CONTENT]
           ,[APPROVE_BID_SUBMISSION]
           ,[APPROVE_PROJECT_START]
           ,[APPROVE_CONTRACT_AWARD])
     SELECT[USER_ID]
           , {0} AS PROJECT_ID
           ,[ROLE_ID]
           ,[STARTING]
           ,[ENDING]
           ,[APPROVE_PUBLICATION]
           ,[APPROVE_OPENING]
           ,[APPROVE_AWARDING]
           ,[VENDOR_SUBMIT]
           ,[APPROVAL_ORDER]
           ,[SHORT_VENDOR_LIST]
           ,[UPDATE_SHORT_LIST]
           ,[APPROVE_FINANCE]
           ,[NO_BID]
           ,[COMMENTS]
           ,[REMINDER_SENT]
           ,[BY_PASS]
           ,[UPDATE_USER_ID]
           ,[UPDATE_TIME]
           ,[DELETED]
           ,[INVITATION_FROM]
           ,[INVITATION_TO]
           ,[AWARD_APROVAL_COMMENTS]
           ,[APPROVE_CONTENT]
           ,[APPROVE_BID_SUBMISSION]
           ,[APPROVE_PROJECT_START]
           ,[APPROVE_CONTRACT_AWARD] FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {1}", iToProjectID, iFromProjectID);

                oCmd.ExecuteNonQuery();
                oCmd.Transaction.Commit();
            }
            catch (Exception ex)
            {
                // Errors are only traced and not rethrown, so the caller gets no signal. If the
                // insert fails after the delete, the delete is rolled back and the target project
                // keeps its former links.
                Debug.Trace(ex.Message);
                oCmd.Transaction.Rollback();
            }
            // Reached after a commit or after a traced rollback; Duplicate returns normally in
            // both cases.
            oConn.Close();
            oCmd = null;
            oConn = null;
        }

        /// <summary>
        /// Check if the user can be removed from the project by purpose of the role.
        /// returns false if the userprojectrolelink is not removable
        /// </summary>
        /// <param name="oUserProjectRoleLink"></param>
        /// <returns>
        /// false of the user project role link is not removeable
        /// </returns>
        public static bool isRemovable(UserProjectRoleLink oUserProjectRoleLink)
        {
            // Loads the link's project and an empty list. Which loader fills the list depends on
            // the role, and roles without a case never touch it.
            Project oProject = new Project(oUserProjectRoleLink.ProjectID, 1);

            UserProjectRoleLinkList list = new UserProjectRoleLinkList(1);

            bool approved = false;
            switch ((RoleType)oUserProjectRoleLink.RoleID)
            {
                // Team approvers are only checked while team approval is required and either
                // TAStatus is at or before EffectiveState or the team approval process is at or
                // before BeforePublication. Otherwise the link is removable.
                case RoleType.TeamApprover:
                    //member requred for the approval process.
                    if (oProject.OptionRequirePublicationApprovalTA == true && (oProject.TAStatus <= (status)StatusType.EffectiveState || oProject.TeamApprovalProcess <= (status)ApprovalType.BeforePublication))
                    {
                        list.LoadTeamApproverRoles(oProject.ID);
                        int iNumberOfApproverNotApproved = 0;

                        // Counts links whose ApprovePublication is unset, that is, still pending.
                        // It sets approved when one of those pending links belongs to the same
                        // user as the link being checked. Example: with three team approvers where
                        // two have signed and the third is this user, the count is 1 and approved
                        // is true, so false is returned. With two still pending, the count is 2
                        // and removal is allowed.
                        foreach (UserProjectRoleLink TAprojectRoleLink in list)
                        {
                            if (TAprojectRoleLink.ApprovePublication == DateTime.MinValue)
                            {
                                iNumberOfApproverNotApproved++;
                                if (TAprojectRoleLink.UserID == oUserProjectRoleLink.UserID)
                                {
                                    approved = true;
                                }
                            }
                        }

                        // Blocks removal only when this user is the sole pending approver. If the
                        // user has already signed, approved stays false and the link can go.
                        if (approved == true && iNumberOfApproverNotApproved == 1)
                        {
                            return false;
                        }
                    }
                    break;

                // Purchasing approvers get the same count on ApprovePublication, gated by the PA
                // option, PAStatus and the purchasing approval process.
                case RoleType.DocumentApprover:
                    //member requred for the approval process.
                    if (oProject.OptionRequirePublicationApprovalPA == true && (oProject.PAStatus <= (status)StatusType.EffectiveState || oProject.PurchasingApprovalProcess <= (status)ApprovalType.BeforePublication))
                    {
                        list.LoadPurchasingApproverRoles(oProject.ID);
                        int iNumberOfApproverNotApproved = 0;


                        foreach (UserProjectRoleLink PAprojectRoleLink in list)
                        {
                            if (PAprojectRoleLink.ApprovePublication == DateTime.MinValue)
                            {
                                iNumberOfApproverNotApproved++;
                                if (PAprojectRoleLink.UserID == oUserProjectRoleLink.UserID)
                                {
                                    approved = true;
                                }
                            }
                        }


                        if (approved == true && iNumberOfApproverNotApproved == 1)
                        {
                            return false;
                        }
                    }
                    break;


                // AFE approvers are counted on ApproveAFE, the APPROVE_FINANCE column, rather than
                // on ApprovePublication.
                case RoleType.AFEApprover:
                    //member requred for the approval process.
                    if (oProject.OptionRequireAFEApproval == true && (oProject.AFEStatus <= (status)StatusType.EffectiveState || oProject.AFEApprovalProcess <= (status)ApprovalType.BeforePublication))
                    {
                        list.LoadAFEApprover(oProject.ID);
                        int iNumberOfApproverNotApproved = 0;

                        foreach (UserProjectRoleLink AFEprojectRoleLink in list)
                        {
                            if (AFEprojectRoleLink.ApproveAFE == DateTime.MinValue)
                            {
                                iNumberOfApproverNotApproved++;

                                if (AFEprojectRoleLink.UserID == oUserProjectRoleLink.UserID)
                                {
                                    approved = true;
                                }
                            }
                        }

                        if (approved == true && iNumberOfApproverNotApproved == 1)
                        {
                            return false;
                        }
                    }
                    break;

                // The bid-opening check is gated only by the option and the process stage, with no
                // status comparison. It counts on ApproveOpening.
                case RoleType.BidOpeningApprover:
                    //member requred for the approval process.
                    if (oProject.OptionRequireBidOpeningApproval == true && (oProject.BidOpeningApprovalProcess <= (status)ApprovalType.BeforePublication))
                    {
                        list.LoadBidOpeningApprovalRoles(oProject.ID);
                        int iNumberOfApproverNotApproved = 0;

                        foreach (UserProjectRoleLink BidOpProjectRoleLink in list)
                        {
                            if (BidOpProjectRoleLink.ApproveOpening == DateTime.MinValue)
                            {
                                iNumberOfApproverNotApproved++;

                                if (BidOpProjectRoleLink.UserID == oUserProjectRoleLink.UserID)
                                {
                                    approved = true;
                                }
                            }
                        }

                        if (approved == true && iNumberOfApproverNotApproved == 1)
                        {
                            return false;
                        }
                    }

                    //member requred for the approval process.
                    if (oProject.OptionRequireAwardApproval == true && (oProject.AwardApprovalProcess <= (status)ApprovalType.BeforePublication))
                    {
                        // A BidOpeningApprover link is also checked against the award approvers,
                        // so it is kept if it is the last pending award approver too. The same
                        // list object is reloaded here.
                        list.LoadAwardApproverRoles(oProject.ID);
                        int iNumberOfApproverNotApproved = 0;
                        // approved is reset because the bid-opening loop can leave it true when
                        // more than one approver was still pending there.
                        approved = false;

                        foreach (UserProjectRoleLink AwardprojectRoleLink in list)
                        {
                            if (AwardprojectRoleLink.ApproveAwarding == DateTime.MinValue)
                            {
                                iNumberOfApproverNotApproved++;

                                if (AwardprojectRoleLink.UserID == oUserProjectRoleLink.UserID)
                                {
                                    approved = true;
                                }
                            }
                        }


                        if (approved == true && iNumberOfApproverNotApproved == 1)
                        {
                            return false;
                        }
                    }
                    break;
            }
            // Roles without a case, and every case whose conditions do not match, end here as
            // removable.
            return true;
        }



        /// <summary>
        /// Convert the sigin date from SqlDateTime to string.
        /// </summary>
        public DateTime ReminderSent
        {
            get
            {
                try
                {
                    // Reads by an explicit this.ID. The try/catch only rethrows, so errors from
                    // GetDateProperty reach the caller unchanged.
                    return GetDateProperty("REMINDER_SENT", "USER_PROJECT_ROLE_LINK", this.ID);
                }
                catch
                {
                    throw;
                }
            }
            set
            {
                this.SetDate("REMINDER_SENT", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        public bool isReminderSent
        {
            get
            {
                // With no reminder recorded (DateTime.MinValue), the result is false.
                if (ReminderSent.CompareTo(System.DateTime.MinValue) == 0)
                {
                    return false;
                }

                // Otherwise the result is true only when compareDate, given the reminder time and
                // Globals.TimeZoneOffSet, returns less than 1. Any result of 1 or more gives
                // false.
                if (compareDate(this.ReminderSent, Globals.TimeZoneOffSet) < 1)
                {
                    return true;
                }

                return false;
            }
        }

        public string Comments
        {
            get
            {
                try
                {
                    // Like ReminderSent, the try/catch passes any exception through as it is.
                    return GetStringProperty("COMMENTS", "USER_PROJECT_ROLE_LINK", this.ID);
                }
                catch
                {
                    throw;
                }
            }
            set
            {
                UpdateField("COMMENTS", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        public string AwardApprovalComments
        {
            get
            {
                try
                {
                    // Reads the AWARD_APROVAL_COMMENTS column, spelled as the table names it. Copy
                    // and Duplicate carry it over as well.
                    return GetStringProperty("AWARD_APROVAL_COMMENTS", "USER_PROJECT_ROLE_LINK", this.ID);
                }
                catch
                {
                    throw;
                }
            }
            set
            {
                UpdateField("AWARD_APROVAL_COMMENTS", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        /// <summary>
        /// Convert the sigin date from SqlDateTime to string.
        /// </summary>
        public System.DateTime UpdateTime
        {
            get
            {
                try
                {
                    // Reads by an explicit this.ID, and the try/catch rethrows without change.
                    return GetDateProperty("UPDATE_TIME", "USER_PROJECT_ROLE_LINK", this.ID);
                }
                catch
                {
                    throw;
                }
            }
            set
            {
                this.SetDate("UPDATE_TIME", "USER_PROJECT_ROLE_LINK", value);
            }
        }

        public string UpdateTimeString
        {
            get
            {
                // Shows "-" when no update time is stored, otherwise the "dd MMM yyyy" form.
                DateTime date = this.UpdateTime;
                if (date.CompareTo(new DateTime(1, 1, 1)) == 0)
                {
                    return "-";
                }
                else
                {
                    return this.UpdateTime.ToString("dd MMM yyyy");
                }
            }
        }

        public int UpdateUserID
        {
            get
            {
                return GetIntProperty("UPDATE_USER_ID", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                UpdateField("UPDATE_USER_ID", "USER_PROJECT_ROLE_LINK", value);
            }
        }
        public string UpdateUserName
        {
            get
            {
                // Returns the names of the user in UPDATE_USER_ID, not of the link's own user.
                // UpdateUserID is read once for each name.
                string FirstName = GetStringProperty("FIRSTNAME", "USER", this.UpdateUserID);
                string LastName = GetStringProperty("LASTNAME", "USER", this.UpdateUserID);
                return FirstName + " " + LastName;
            }
        }

        /// <summary>
        /// Full name of the user
        /// </summary>
        public string fullNameandUnitName
        {
            get
            {
                // Produces "First Last ( Unit )", with a space just inside each parenthesis.
                return fullName + " ( " + this.BusinessName + " )";
            }
        }

        public string fullNameWithCompany
        {
            get
            {
                //appending vendor in the full name hacking, because in the role viewer, roleprojectlinks order by unit_id will be non negating by the case statement, 
                //the ramification is the viewer list will be appeared to have vendors at top
                if (User.isVendorUser(this.UserID))
                {
                    // Vendor users get their unit name appended; all other users get just
                    // fullName.
                    return this.fullNameandUnitName;
                }

                return this.fullName;
            }
        }

        public int Deleted
        {
            get
            {
                // The DELETED flag read as an int. Copy writes it unchanged into the history row.
                return GetIntProperty("DELETED", "USER_PROJECT_ROLE_LINK");
            }
            set
            {
                UpdateField("DELETED", "USER_PROJECT_ROLE_LINK", value);
            }
        }
    }
}
