/*
 * Wraps one PARAGRAPH_DETAIL row, keyed by the ID held in the base object, and reads or writes its
 * columns one at a time through the base class's property helpers rather than holding a local copy
 * of the row. Alongside the column properties it runs its own SQL to count history and
 * heading-link rows, duplicate the row inside a transaction, snapshot it into
 * PARAGRAPH_DETAIL_HISTORY, and decide whether the row may be removed. DetailHtmlFormatted takes
 * the stored form markup and fills each Input, Decimal, Numeric, Money and TextArea control with
 * values from the same row, marking the controls disabled. SetParagraphDetailStatus moves the
 * detail's status and, for the projects that use its paragraph, may change the paragraph's status
 * and withdraw language availability. Revisions and Attachments are loaded on first access and
 * cached in fields for the life of the instance.
 */
namespace BeldeRen
{
    /// <summary>
    /// One paragraph detail record; most members pass through to PARAGRAPH_DETAIL by column name,
    /// and a few join to PARAGRAPH, PARAGRAPH_STATUS, LANGUAGE and USER.
    /// </summary>
    public class ParagraphDetail : BeldeRen.BaseClasses.BaseObject
    {
        /// <summary>
        /// Cache behind the Attachments property; null until that getter first runs, then kept and
        /// not reloaded.
        /// </summary>
        internal Attachments m_pAttachments;
        /// <summary>
        /// Cache behind the Revisions property; filled and loaded on first access only, so later
        /// database changes are not seen through this instance.
        /// </summary>
        internal Revisions m_Revisions;
        /// <summary>
        /// Backing field returned by the ParagraphDetailAttachments property; no member in this
        /// class assigns it.
        /// </summary>
        internal ParagraphDetailAttachments m_pParagraphDetailAttachments;
        /// <summary>
        /// Keeps the caller's user context ID in the base, and Revisions, Copy, AddToHistory and
        /// SetParagraphDetailStatus pass it on through m_UserContextID.
        /// </summary>
        public ParagraphDetail(int ID, System.String Name, int iContextUserID) : base(ID, Name, iContextUserID)
        {
        }
        /// <summary>
        /// Variant without a user context ID; members that hand on m_UserContextID then pass
        /// whatever value the base class holds.
        /// </summary>
        public ParagraphDetail(int ID, System.String Name) : base(ID, Name)
        {
        }
        /// <summary>
        /// True when PARAGRAPH_DETAIL_HISTORY holds at least one row with this detail's TRACKID, so
        /// a row becomes Edited once AddToHistory has snapshotted it or any row sharing its
        /// TRACKID.
        /// </summary>
        public System.Boolean Edited
        {
            get
            {
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
                bool retval = false;

                try
                {
                    // Create the cmd command object
                    cmd.Connection = new System.Data.SqlClient.SqlConnection();
                    // Opens a fresh connection per call; each read of Edited costs a round trip
                    // plus whatever TrackID's own lookup needs.
                    cmd.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
                    cmd.Connection.Open();
                    cmd.CommandText =
                        System.String.Format(
                        @"SELECT COUNT(PARAGRAPH_DETAIL_HISTORY_ID) FROM PARAGRAPH_DETAIL_HISTORY WHERE TRACKID = {0}", TrackID);
                    // The COUNT comes back as an integer and Convert.ToBoolean maps any nonzero
                    // value to true, e.g. 0 rows gives false and 3 rows gives true.
                    retval = System.Convert.ToBoolean(cmd.ExecuteScalar());
                }
                catch (System.Exception ex)
                {
                    // Wraps any failure with the SQL text as the message and the original as inner
                    // exception; if opening the connection failed, that text is still empty.
                    throw new System.Exception(cmd.CommandText, ex);
                }
                finally
                {
                    cmd.Connection.Close();
                    cmd = null;
                }
                return retval;
            }
        }
        /// <summary>
        /// Built on first access from this detail's ID and the user context, loaded once, and
        /// returned from the cache afterwards.
        /// </summary>
        public Revisions Revisions
        {
            get
            {
                // Only the null check guards the load, so two reads on the same instance share one
                // Revisions object.
                if (m_Revisions == null)
                {
                    m_Revisions = new Revisions(base.ID, m_UserContextID, false);
                    m_Revisions.Load();
                }
                return m_Revisions;
            }
        }
        /// <summary>
        /// Unlike Revisions and Attachments, this getter does no lazy loading; it returns the field
        /// as it stands.
        /// </summary>
        public ParagraphDetailAttachments ParagraphDetailAttachments
        {
            get
            {
                return m_pParagraphDetailAttachments;
            }
        }
        /// <summary>
        /// True when the parent paragraph, not this detail, has one or more rows in
        /// PARAGRAPH_HEADING_LINK, i.e. it is placed under at least one heading.
        /// </summary>
        public bool isLinked
        {
            get
            {
                int retval = 0;
                System.Data.SqlClient.SqlConnection _connection =
                    new System.Data.SqlClient.SqlConnection();

                _connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

                System.Data.SqlClient.SqlCommand _command =
                    new System.Data.SqlClient.SqlCommand();

                _command.Connection = _connection;
                _connection.Open();

                try
                {
                    // ParagraphID is evaluated while formatting the command, so a failure reading
                    // it is also caught and rethrown with the command text.
                    _command.CommandText =
                        System.String.Format(
                    @"SELECT COUNT(PARAGRAPH_HEADING_LINK_ID) FROM PARAGRAPH_HEADING_LINK WHERE PARAGRAPH_ID = {0}",
                    this.ParagraphID);
                    retval = System.Convert.ToInt32(_command.ExecuteScalar());
                }
                catch (System.Exception ex)
                {
                    throw new System.Exception(_command.CommandText, ex);
                }

                // The connection is closed only on the success path; the catch above rethrows
                // before reaching it.
                _connection.Close();

                _command = null;
                _connection = null;

                return (retval > 0);
            }
        }
        /// <summary>
        /// The type converter attribute controls how the attachment collection is shown and edited
        /// in a property grid; it has no effect on loading.
        /// </summary>
        [
        System.ComponentModel.TypeConverter(typeof(BeldeRen.AttachmentConverter)),
        ]
        public BeldeRen.Attachments Attachments
        {
            get
            {
                // Loads the attachment list for this detail's ID on first access and keeps it;
                // GetParagraphDetailAttachments goes through this getter and so triggers the load.
                if (m_pAttachments == null)
                {
                    m_pAttachments = new Attachments(base.ID, false);
                    m_pAttachments.Load(base.ID);
                }

                return m_pAttachments;
            }
        }
        /// <summary>
        /// Duplicates this row in its own Serializable transaction and returns a new
        /// ParagraphDetail for the copy; either the insert and TRACKID update both persist or
        /// neither does.
        /// </summary>
        public ParagraphDetail Copy(
            )
        {
            System.Data.SqlClient.SqlConnection _connection =
                new System.Data.SqlClient.SqlConnection();

            _connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            System.Data.SqlClient.SqlCommand _command =
                new System.Data.SqlClient.SqlCommand();

            _command.Connection = _connection;
            _connection.Open();

            // Serializable isolation holds range locks on the rows read by the INSERT ... SELECT
            // until commit, so the source row cannot change between copying and committing.
            System.Data.SqlClient.SqlTransaction _transaction =
                _command.Connection.BeginTransaction(System.Data.IsolationLevel.Serializable);

            _command.Transaction = _transaction;

            BeldeRen.ParagraphDetail _pd = null;

            try
            {
                _pd = this.Copy(_command);
                // Commit happens only after Copy(cmd) has run all three statements; the returned
                // object already refers to the new ID at this point.
                _command.Transaction.Commit();
            }
            catch
            {
                // Any exception, including the wrapped one from Copy(cmd), rolls back the inserted
                // row and is rethrown unchanged to the caller.
                _command.Transaction.Rollback();
                throw;
            }
            finally
            {
                _connection.Close();
                _command.Dispose();
            }

            return _pd;
        }
        /// <summary>
        /// Transaction-aware worker: runs on the caller's command, so it can be combined with other
        /// statements in one transaction, and changes CommandText several times, leaving it set to
        /// the last statement.
        /// </summary>
        internal ParagraphDetail Copy(System.Data.SqlClient.SqlCommand cmd)
        {
            ParagraphDetail pd = null;

            try
            {
                // Copies every column by name from the source row into a new PARAGRAPH_DETAIL row,
                // except UPDATE_TIME, whose value comes from the SQL expression text in
                // Globals.SqlTimeZoneOffset; a new column must be added to both lists here and in
                // AddToHistory, in the same order.
                cmd.CommandText =
                    System.String.Format(
                    @"INSERT INTO PARAGRAPH_DETAIL (TRACKID, NAME, ATTACHMENT , PARAGRAPH_ID, LANGUAGE_ID, VERSION_ID, UPDATE_USER_ID, UPDATE_TIME, PARAGRAPH_STATUS_ID, SPECIALIST_USER_ID, DETAIL_1, DETAIL_2, DETAIL_3, DETAIL_4, DETAIL_5, DETAIL_6, DETAIL_7, DETAIL_8, DETAIL_9, DETAIL_10, DETAIL_11, DETAIL_12, DETAIL_13, DETAIL_14, DETAIL_15, DETAIL_16, DETAIL_17, DETAIL_18, DETAIL_19, DETAIL_20, MONEY_1, MONEY_2, MONEY_3, MONEY_4, MONEY_5, MONEY_6, MONEY_7, MONEY_8, MONEY_9, MONEY_10, MONEY_11, MONEY_12, MONEY_13, MONEY_14, MONEY_15, DECIMAL_1, DECIMAL_2, DECIMAL_3, DECIMAL_4, DECIMAL_5, DECIMAL_6, DECIMAL_7, DECIMAL_8, DECIMAL_9, DECIMAL_10, DECIMAL_11, DECIMAL_12, DECIMAL_13, DECIMAL_14, DECIMAL_15, DETAIL_HTML ) SELECT TRACKID, NAME, ATTACHMENT , PARAGRAPH_ID, LANGUAGE_ID, VERSION_ID, UPDATE_USER_ID, " + BeldeRen.Utils.Globals.SqlTimeZoneOffset + @" AS UPDATE_TIME, PARAGRAPH_STATUS_ID, SPECIALIST_USER_ID,DETAIL_1, DETAIL_2, DETAIL_3, DETAIL_4, DETAIL_5, DETAIL_6, DETAIL_7, DETAIL_8, DETAIL_9, DETAIL_10, DETAIL_11, DETAIL_12, DETAIL_13, DETAIL_14, DETAIL_15, DETAIL_16, DETAIL_17, DETAIL_18, DETAIL_19, DETAIL_20, MONEY_1, MONEY_2, MONEY_3, MONEY_4, MONEY_5, MONEY_6, MONEY_7, MONEY_8, MONEY_9, MONEY_10, MONEY_11, MONEY_12, MONEY_13, MONEY_14, MONEY_15, DECIMAL_1, DECIMAL_2, DECIMAL_3, DECIMAL_4, DECIMAL_5, DECIMAL_6, DECIMAL_7, DECIMAL_8, DECIMAL_9, DECIMAL_10, DECIMAL_11, DECIMAL_12, DECIMAL_13, DECIMAL_14, DECIMAL_15, DETAIL_HTML FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_DETAIL_ID = {0}",
                    this.ID);
                cmd.ExecuteNonQuery();

                // The new row's ID is the identity of this insert.
                cmd.CommandText = @"SELECT @@IDENTITY AS MAXVAL";
                // @@IDENTITY is read on the same connection right after the insert; the value is
                // converted through its string form to an int.
                int intID = System.Convert.ToInt32(cmd.ExecuteScalar().ToString());
                // The INSERT copied the source's TRACKID, so the new row is then given its own ID
                // as TRACKID; e.g. copying row 40 with TRACKID 12 into new row 57 leaves row 57
                // with TRACKID 57, and its Edited starts from history rows keyed 57 rather than
                // 12.
                cmd.CommandText =
                    System.String.Format(@"UPDATE PARAGRAPH_DETAIL SET TRACKID = {0} WHERE PARAGRAPH_DETAIL_ID = {0}", intID);
                cmd.ExecuteNonQuery();

                // An empty name is passed so the Name getter falls back to reading the NAME column
                // of the new row.
                pd = new ParagraphDetail(intID, "", this.m_UserContextID);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(cmd.CommandText, ex);
            }

            return pd;
        }
        /// <summary>
        /// Builds an HTML fragment of attachment links, each prefixed by a line break and opening
        /// in a new window; returns an empty string when there are no attachments.
        /// </summary>
        public System.String GetParagraphDetailAttachments()
        {
            System.Text.StringBuilder retval = new System.Text.StringBuilder();

            foreach (Attachment p_Attachment in this.Attachments)
            {
                // Both the URL and the display name are HTML-encoded before insertion, so quotes
                // or angle brackets in either are shown as text rather than ending the attribute
                // or tag.
                retval.AppendFormat("<br /><a href=\"{0}\" target=\"_blank\">{1}</a>", System.Net.WebUtility.HtmlEncode(p_Attachment.Url), System.Net.WebUtility.HtmlEncode(p_Attachment.Name));

            }

            return retval.ToString();
        }
        /// <summary>
        /// Snapshots the current row into PARAGRAPH_DETAIL_HISTORY and returns an object for the
        /// new history row; unlike Copy, it keeps the row's own UPDATE_TIME and runs without a
        /// transaction.
        /// </summary>
        public ParagraphDetailHistory AddToHistory()
        {
            System.Data.SqlClient.SqlConnection _connection =
                new System.Data.SqlClient.SqlConnection();

            _connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            System.Data.SqlClient.SqlCommand _command =
                new System.Data.SqlClient.SqlCommand();

            _command.Connection = _connection;
            _connection.Open();

            int retval = 0;
            try
            {
                // Column lists match those in Copy(cmd) in name and order; the copied TRACKID is
                // what later makes Edited return true for this detail.
                _command.CommandText =
                    System.String.Format(
                    @"INSERT INTO PARAGRAPH_DETAIL_HISTORY (TRACKID, NAME, ATTACHMENT , PARAGRAPH_ID, LANGUAGE_ID, VERSION_ID, UPDATE_USER_ID, UPDATE_TIME, PARAGRAPH_STATUS_ID, SPECIALIST_USER_ID, DETAIL_1, DETAIL_2, DETAIL_3, DETAIL_4, DETAIL_5, DETAIL_6, DETAIL_7, DETAIL_8, DETAIL_9, DETAIL_10, DETAIL_11, DETAIL_12, DETAIL_13, DETAIL_14, DETAIL_15, DETAIL_16, DETAIL_17, DETAIL_18, DETAIL_19, DETAIL_20,MONEY_1, MONEY_2, MONEY_3, MONEY_4, MONEY_5, MONEY_6, MONEY_7, MONEY_8, MONEY_9, MONEY_10, MONEY_11, MONEY_12, MONEY_13, MONEY_14, MONEY_15, DECIMAL_1, DECIMAL_2, DECIMAL_3, DECIMAL_4, DECIMAL_5, DECIMAL_6, DECIMAL_7, DECIMAL_8, DECIMAL_9, DECIMAL_10, DECIMAL_11, DECIMAL_12, DECIMAL_13, DECIMAL_14, DECIMAL_15, DETAIL_HTML ) SELECT TRACKID, NAME, ATTACHMENT , PARAGRAPH_ID, LANGUAGE_ID, VERSION_ID, UPDATE_USER_ID, UPDATE_TIME, PARAGRAPH_STATUS_ID, SPECIALIST_USER_ID,DETAIL_1, DETAIL_2, DETAIL_3, DETAIL_4, DETAIL_5, DETAIL_6, DETAIL_7, DETAIL_8, DETAIL_9, DETAIL_10, DETAIL_11, DETAIL_12, DETAIL_13, DETAIL_14, DETAIL_15, DETAIL_16, DETAIL_17, DETAIL_18, DETAIL_19, DETAIL_20, MONEY_1, MONEY_2, MONEY_3, MONEY_4, MONEY_5, MONEY_6, MONEY_7, MONEY_8, MONEY_9, MONEY_10, MONEY_11, MONEY_12, MONEY_13, MONEY_14, MONEY_15, DECIMAL_1, DECIMAL_2, DECIMAL_3, DECIMAL_4, DECIMAL_5, DECIMAL_6, DECIMAL_7, DECIMAL_8, DECIMAL_9, DECIMAL_10, DECIMAL_11, DECIMAL_12, DECIMAL_13, DECIMAL_14, DECIMAL_15, DETAIL_HTML FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_DETAIL_ID = {0}",
                    this.ID);
                _command.ExecuteNonQuery();

                // The returned history ID is the identity of this insert.
                _command.CommandText = @"SELECT @@IDENTITY";
                // Reading @@IDENTITY on the same open connection gives the identity from the
                // history insert just made.
                retval = System.Convert.ToInt32(_command.ExecuteScalar());
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(_command.CommandText, ex);
            }

            _connection.Close();

            _command = null;
            _connection = null;

            // The history object is built from the new identity and this detail's user context,
            // not from this detail's ID.
            return new ParagraphDetailHistory(retval, this.m_UserContextID);
        }
        /// <summary>
        /// Each column property from here on reads and writes one named column of PARAGRAPH_DETAIL
        /// through the base helpers; Category, Browsable and TypeConverter only affect how a
        /// property grid groups, hides or edits the value.
        /// </summary>
        [
        System.ComponentModel.Category("General"),
        ]
        public int VersionID
        {
            get
            {
                return base.GetIntProperty("VERSION_ID", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("VERSION_ID", "PARAGRAPH_DETAIL", value);
            }
        }
        /// <summary>
        /// Prefers the name held in the base object and queries the NAME column only when that is
        /// null or empty, as it is for objects created by Copy.
        /// </summary>
        [
        System.ComponentModel.Category("General"),
        ]
        public System.String Name
        {
            get
            {
                // An empty in-memory name counts as unset, so a stored name is never shadowed by
                // "".
                if ((this.m_Name == "") || (this.m_Name == null))
                {
                    return base.GetStringProperty("NAME", "PARAGRAPH_DETAIL");
                }
                else
                {
                    return this.m_Name;
                }
            }
            // Writes only the database column; this setter does not assign m_Name, so a non-empty
            // m_Name keeps being what the getter returns.
            set
            {
                base.UpdateField("NAME", "PARAGRAPH_DETAIL", value);
            }
        }
        /// <summary>
        /// The owning paragraph; isLinked, ProjectID, SetParagraphDetailStatus and isRemoveable all
        /// go through this link.
        /// </summary>
        [
        System.ComponentModel.Browsable(false),
        ]
        public int ParagraphID
        {
            get
            {
                return base.GetIntProperty("PARAGRAPH_ID", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("PARAGRAPH_ID", "PARAGRAPH_DETAIL", value);
            }
        }
        /// <summary>
        /// Read-only: looks up PROJECT_ID on the PARAGRAPH row whose ID is this detail's
        /// ParagraphID, so it costs two lookups.
        /// </summary>
        [
        System.ComponentModel.Browsable(false),
        ]
        public int ProjectID
        {
            get
            {
                return base.GetIntProperty("PROJECT_ID", "PARAGRAPH", ParagraphID);
            }
        }
        /// <summary>
        /// Groups this row with its history snapshots; Edited counts history rows by this value and
        /// Copy resets it on the new row to the row's own ID.
        /// </summary>
        [
        System.ComponentModel.Browsable(false),
        ]
        public int TrackID
        {
            get
            {
                return base.GetIntProperty("TRACKID", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("TRACKID", "PARAGRAPH_DETAIL", value);
            }
        }
        /// <summary>
        /// Detail language; compared with project base languages in SetParagraphDetailStatus and
        /// isRemoveable.
        /// </summary>
        [
        System.ComponentModel.Category("General"),
        System.ComponentModel.TypeConverter(typeof(LanguageConverter)),
        ]
        public int LanguageID
        {
            get
            {
                return base.GetIntProperty("LANGUAGE_ID", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("LANGUAGE_ID", "PARAGRAPH_DETAIL", value);
            }
        }
        /// <summary>
        /// Hidden from property grids; plain pass-through to UPDATE_ID.
        /// </summary>
        [
        System.ComponentModel.Browsable(false),
        ]
        public int UpdateID
        {
            get
            {
                return base.GetIntProperty("UPDATE_ID", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("UPDATE_ID", "PARAGRAPH_DETAIL", value);
            }
        }
        /// <summary>
        /// Resolves the status name by reading PARAGRAPH_STATUS_ID from this row and then NAME from
        /// PARAGRAPH_STATUS with that ID.
        /// </summary>
        [
        System.ComponentModel.Browsable(false),
        ]
        public System.String Status
        {
            get
            {
                return
                    base.GetStringProperty(
                    "NAME",
                    "PARAGRAPH_STATUS",
                    base.GetIntProperty("PARAGRAPH_STATUS_ID", "PARAGRAPH_DETAIL")
                    );
            }
        }
        /// <summary>
        /// Raw status ID; SetParagraphDetailStatus writes it, casting the ProjectStatusType value
        /// directly to an int.
        /// </summary>
        [
        System.ComponentModel.Category("General"),
        System.ComponentModel.TypeConverter(typeof(BeldeRen.ParagraphStatusConverter)),
        ]
        public int StatusID
        {
            get
            {
                return base.GetIntProperty("PARAGRAPH_STATUS_ID", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("PARAGRAPH_STATUS_ID", "PARAGRAPH_DETAIL", value);
            }
        }
        /// <summary>
        /// Hidden from property grids; plain pass-through to SPECIALIST_USER_ID.
        /// </summary>
        [
        System.ComponentModel.Browsable(false),
        ]
        public int SpecialistUserID
        {
            get
            {
                return base.GetIntProperty("SPECIALIST_USER_ID", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("SPECIALIST_USER_ID", "PARAGRAPH_DETAIL", value);
            }
        }
        /// <summary>
        /// Money_1 to Money_5 map to MONEY_1 to MONEY_5; GetMoneyValue reads the same columns by
        /// number for FormatFields.
        /// </summary>
        [
        System.ComponentModel.Category("User Defined Currency Value"),
        System.ComponentModel.Description("Enter additional Currency values here"),
        ]
        public decimal Money_1
        {
            get
            {
                return base.GetDecimalProperty("MONEY_1", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("MONEY_1", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Category("User Defined Currency Value"),
        System.ComponentModel.Description("Enter additional Currency values here"),
        ]
        public decimal Money_2
        {
            get
            {
                return base.GetDecimalProperty("MONEY_2", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("MONEY_2", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional Currency values here"),
        System.ComponentModel.Category("User Defined Currency Value"),
        ]
        public decimal Money_3
        {
            get
            {
                return base.GetDecimalProperty("MONEY_3", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("MONEY_3", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional Currency values here"),
        System.ComponentModel.Category("User Defined Currency Value"),
        ]
        public decimal Money_4
        {
            get
            {
                return base.GetDecimalProperty("MONEY_4", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("MONEY_4", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Category("User Defined Currency Value"),
        System.ComponentModel.Description("Enter additional Currency values here"),
        ]
        public decimal Money_5
        {
            get
            {
                return base.GetDecimalProperty("MONEY_5", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("MONEY_5", "PARAGRAPH_DETAIL", value);
            }
        }
        /// <summary>
        /// DECIMAL_1 to DECIMAL_5 map to columns of the same name and back the Decimal1 to Decimal5
        /// form fields.
        /// </summary>
        [
        System.ComponentModel.Category("User Defined Decimal Value"),
        System.ComponentModel.Description("Enter additional Decimal values here"),
        ]
        public decimal DECIMAL_1
        {
            get
            {
                return base.GetDecimalProperty("DECIMAL_1", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DECIMAL_1", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional Decimal values here"),
        System.ComponentModel.Category("User Defined Decimal Value"),
        ]
        public decimal DECIMAL_2
        {
            get
            {
                return base.GetDecimalProperty("DECIMAL_2", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DECIMAL_2", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional Decimal values here"),
        System.ComponentModel.Category("User Defined Decimal Value"),
        ]
        public decimal DECIMAL_3
        {
            get
            {
                return base.GetDecimalProperty("DECIMAL_3", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DECIMAL_3", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional Decimal values here"),
        System.ComponentModel.Category("User Defined Decimal Value"),
        ]
        public decimal DECIMAL_4
        {
            get
            {
                return base.GetDecimalProperty("DECIMAL_4", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DECIMAL_4", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional Decimal values here"),
        System.ComponentModel.Category("User Defined Decimal Value"),
        ]
        public decimal DECIMAL_5
        {
            get
            {
                return base.GetDecimalProperty("DECIMAL_5", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DECIMAL_5", "PARAGRAPH_DETAIL", value);
            }
        }
        /// <summary>
        /// NUMERIC_n maps to column DECIMAL_(n+5), e.g. NUMERIC_1 is DECIMAL_6 and NUMERIC_10 is
        /// DECIMAL_15; GetNumericValue uses the same offset.
        /// </summary>
        [
        System.ComponentModel.Description("Enter additional Decimal values here"),
        System.ComponentModel.Category("User Defined Decimal Value"),
        ]
        public decimal NUMERIC_1
        {
            get
            {
                return base.GetDecimalProperty("DECIMAL_6", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DECIMAL_6", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Category("User Defined Decimal Value"),
        System.ComponentModel.Description("Enter additional Decimal values here"),
        ]
        public decimal NUMERIC_2
        {
            get
            {
                return base.GetDecimalProperty("DECIMAL_7", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DECIMAL_7", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional Decimal values here"),
        System.ComponentModel.Category("User Defined Decimal Value"),
        ]
        public decimal NUMERIC_3
        {
            get
            {
                return base.GetDecimalProperty("DECIMAL_8", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DECIMAL_8", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional Decimal values here"),
        System.ComponentModel.Category("User Defined Decimal Value"),
        ]
        public decimal NUMERIC_4
        {
            get
            {
                return base.GetDecimalProperty("DECIMAL_9", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DECIMAL_9", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional Decimal values here"),
        System.ComponentModel.Category("User Defined Decimal Value"),
        ]
        public decimal NUMERIC_5
        {
            get
            {
                return base.GetDecimalProperty("DECIMAL_10", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DECIMAL_10", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional Decimal values here"),
        System.ComponentModel.Category("User Defined Decimal Value"),
        ]
        public decimal NUMERIC_6
        {
            get
            {
                return base.GetDecimalProperty("DECIMAL_11", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DECIMAL_11", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Category("User Defined Decimal Value"),
        System.ComponentModel.Description("Enter additional Decimal values here"),
        ]
        public decimal NUMERIC_7
        {
            get
            {
                return base.GetDecimalProperty("DECIMAL_12", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DECIMAL_12", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Category("User Defined Decimal Value"),
        System.ComponentModel.Description("Enter additional Decimal values here"),
        ]
        public decimal NUMERIC_8
        {
            get
            {
                return base.GetDecimalProperty("DECIMAL_13", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DECIMAL_13", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional Decimal values here"),
        System.ComponentModel.Category("User Defined Decimal Value"),
        ]
        public decimal NUMERIC_9
        {
            get
            {
                return base.GetDecimalProperty("DECIMAL_14", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DECIMAL_14", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional Decimal values here"),
        System.ComponentModel.Category("User Defined Decimal Value"),
        ]
        public decimal NUMERIC_10
        {
            get
            {
                return base.GetDecimalProperty("DECIMAL_15", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DECIMAL_15", "PARAGRAPH_DETAIL", value);
            }
        }
        /// <summary>
        /// Turns the four hexadecimal references for carriage return, line feed, double quote and
        /// single quote back into their characters; the match is exact, so other spellings such as
        /// lowercase hex digits are left as they are.
        /// </summary>
        public System.String UnescapeHTM(System.String strInputString)
        {
            string strNewHtm;

            strNewHtm = strInputString;
            strNewHtm = strNewHtm.Replace("&#x000D;", "\r");
            strNewHtm = strNewHtm.Replace("&#x000A;", "\n");
            strNewHtm = strNewHtm.Replace("&#x0022;", "\"");
            strNewHtm = strNewHtm.Replace("&#x0027;", "\'");

            return strNewHtm;
        }
        /// <summary>
        /// Reads DETAIL_i, the column behind InputField i; i is put into the column name unchecked,
        /// so callers keep it within 1 to 10.
        /// </summary>
        public System.String GetInputFieldValue(int i)
        {
            return base.GetStringProperty(System.String.Format("DETAIL_{0}", i), "PARAGRAPH_DETAIL");
        }
        /// <summary>
        /// Returns false when the detail's language is the base language of a project that reaches
        /// its paragraph through a heading link, and true otherwise, including when the ID matches
        /// no row.
        /// </summary>
        public static bool isRemoveable(int iParagraphDetailID)
        {
            bool retval = true;
            System.Data.SqlClient.SqlConnection _connection =
                new System.Data.SqlClient.SqlConnection();

            _connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

            System.Data.SqlClient.SqlCommand _command =
                new System.Data.SqlClient.SqlCommand();

            _command.Connection = _connection;
            _connection.Open();
            try
            {
                // The join walks project to heading to heading link to paragraph to detail, and
                // both language subqueries read the language of the given detail.
                _command.CommandText =
                System.String.Format(
                @"SELECT     COUNT(*)
                FROM         dbo.PROJECT INNER JOIN
                dbo.HEADING ON dbo.PROJECT.PROJECT_ID = dbo.HEADING.PROJECT_ID INNER JOIN
                dbo.PARAGRAPH_HEADING_LINK ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID INNER JOIN
                dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN
                dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID
                WHERE     (dbo.PROJECT.BASE_LANGUAGE_ID = (SELECT LANGUAGE_ID FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_DETAIL_ID = {0})) AND (dbo.PARAGRAPH_DETAIL.LANGUAGE_ID = (SELECT LANGUAGE_ID FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_DETAIL_ID = {0})) AND 
                (dbo.PARAGRAPH_DETAIL.PARAGRAPH_DETAIL_ID = {0})",
                iParagraphDetailID);
                int iCount = System.Convert.ToInt32(_command.ExecuteScalar());
                // Any matching row, even one, makes the detail non-removable.
                if (iCount > 0)
                {
                    retval = false;
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(_command.CommandText, ex);
            }

            _connection.Close();

            _command.Dispose();
            _connection.Dispose();

            return retval;
        }
        /// <summary>
        /// TextArea i lives in DETAIL_(i+10), e.g. TextArea 3 reads DETAIL_13.
        /// </summary>
        public System.String GetTextAreaValue(int i)
        {
            return base.GetStringProperty(System.String.Format("DETAIL_{0}", (i + 10)), "PARAGRAPH_DETAIL");
        }
        /// <summary>
        /// Reads DECIMAL_(i+5) and converts it to an int; Convert.ToInt32 rounds half to even, so
        /// 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        public int GetNumericValue(int i)
        {
            return System.Convert.ToInt32(base.GetDecimalProperty(System.String.Format("DECIMAL_{0}", (i + 5)), "PARAGRAPH_DETAIL"));
        }
        /// <summary>
        /// Reads DECIMAL_i unchanged, the column behind the Decimal i form field.
        /// </summary>
        public decimal GetDecimalValue(int i)
        {
            return base.GetDecimalProperty(System.String.Format("DECIMAL_{0}", i), "PARAGRAPH_DETAIL");
        }
        /// <summary>
        /// Reads MONEY_i unchanged; FormatFields formats it for display.
        /// </summary>
        public decimal GetMoneyValue(int i)
        {
            return base.GetDecimalProperty(System.String.Format("MONEY_{0}", i), "PARAGRAPH_DETAIL");
        }
        /// <summary>
        /// Applies a project status to this detail and returns messages, which are either the list
        /// returned by Paragraph.SetParagraphStatus or "Project (Language)" entries for languages
        /// made unavailable; statuses other than Specified, Licensed and Unspecified change nothing
        /// and return an empty list.
        /// </summary>
        public System.Collections.ArrayList SetParagraphDetailStatus(ProjectStatusType Status)
        {
            // Loads the projects that contain this detail's paragraph; the per-project checks
            // below run over this set.
            Projects c_Projects = new Projects(this.m_UserContextID);
            c_Projects.LoadProjectByParagraph(this.ParagraphID);

            Languages c_Languages = new Languages();
            System.Collections.ArrayList c_Messages = new System.Collections.ArrayList();

            // Specified and Licensed share one branch; the enum value is stored as the status ID
            // as it is.
            switch (Status)
            {
                case ProjectStatusType.Specified:
                case ProjectStatusType.Licensed:
                    {
                        // The detail's status is written before any paragraph or language change,
                        // so it persists even if a later call throws.
                        this.StatusID = (int)Status;

                        Paragraph c_Paragraph = new Paragraph(this.ParagraphID, this.m_UserContextID);

                        foreach (Project c_Project in c_Projects)
                        {
                            // Only a project whose base language equals this detail's language,
                            // while the paragraph is still a working copy, promotes the paragraph.
                            if (
                            (c_Project.BaseLanguageID == this.LanguageID) &&
                            (c_Paragraph.StatusID == (int)BeldeRen.ParagraphStatusType.Workingcopy))
                            {
                                // Assignment replaces the message list, so entries added for
                                // earlier projects are dropped.
                                c_Messages = c_Paragraph.SetParagraphStatus(Status);
                            }

                            c_Languages.LoadAdditionalSupportedLanguages(c_Project.ID);
                            foreach (BeldeRen.Language p_Language in c_Languages)
                            {
                                // Among the project's additional supported languages, only this
                                // detail's language is acted on, and only while it is marked
                                // available.
                                if (
                                (p_Language.ID == this.LanguageID) &&
                                (BeldeRen.Language.isAvailable(p_Language.ID, c_Project.ID))
                                )
                                {
                                    // Marks the language unavailable for that project and records
                                    // "Project name (Language name)" in the messages.
                                    BeldeRen.Language.SetAvailable(p_Language.ID, c_Project.ID, false);
                                    c_Messages.Add(System.String.Format("{0} ({1})", c_Project.Name, p_Language.Name));
                                }
                            }
                        }

                        // After the loop, a paragraph that is still a working copy and has exactly
                        // one detail is given the same status, again replacing the messages.
                        if ((c_Paragraph.StatusID == (int)BeldeRen.ParagraphStatusType.Workingcopy) &&
                            (c_Paragraph.ParagraphDetails.Count == 1))
                        {
                            c_Messages = c_Paragraph.SetParagraphStatus(Status);
                        }

                        break;
                    }

                // Unspecified resets the detail to the working-copy paragraph status and leaves
                // paragraph and languages untouched.
                case ProjectStatusType.Unspecified:
                    this.StatusID = (int)ParagraphStatusType.Workingcopy;
                    break;
            }

            return c_Messages;
        }
        /// <summary>
        /// InputField1 to InputField10 map to DETAIL_1 to DETAIL_10, the values FormatFields places
        /// into Input1 to Input10.
        /// </summary>
        [
        System.ComponentModel.Category("User Defined String Value"),
        System.ComponentModel.Description("Enter additional String values here"),
        ]
        public System.String InputField1
        {
            get
            {
                return base.GetStringProperty("DETAIL_1", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_1", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional String values here"),
        System.ComponentModel.Category("User Defined String Value"),
        ]
        public System.String InputField2
        {
            get
            {
                return base.GetStringProperty("DETAIL_2", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_2", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional String values here"),
        System.ComponentModel.Category("User Defined String Value"),
        ]
        public System.String InputField3
        {
            get
            {
                return base.GetStringProperty("DETAIL_3", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_3", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Category("User Defined String Value"),
        System.ComponentModel.Description("Enter additional String values here"),
        ]
        public System.String InputField4
        {
            get
            {
                return base.GetStringProperty("DETAIL_4", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_4", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional String values here"),
        System.ComponentModel.Category("User Defined String Value"),
        ]
        public System.String InputField5
        {
            get
            {
                return base.GetStringProperty("DETAIL_5", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_5", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Category("User Defined String Value"),
        System.ComponentModel.Description("Enter additional String values here"),
        ]
        public System.String InputField6
        {
            get
            {
                return base.GetStringProperty("DETAIL_6", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_6", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Category("User Defined String Value"),
        System.ComponentModel.Description("Enter additional String values here"),
        ]
        public System.String InputField7
        {
            get
            {
                return base.GetStringProperty("DETAIL_7", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_7", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional String values here"),
        System.ComponentModel.Category("User Defined String Value"),
        ]
        public System.String InputField8
        {
            get
            {
                return base.GetStringProperty("DETAIL_8", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_8", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional String values here"),
        System.ComponentModel.Category("User Defined String Value"),
        ]
        public System.String InputField9
        {
            get
            {
                return base.GetStringProperty("DETAIL_9", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_9", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Category("User Defined String Value"),
        System.ComponentModel.Description("Enter additional String values here"),
        ]
        public System.String InputField10
        {
            get
            {
                return base.GetStringProperty("DETAIL_10", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_10", "PARAGRAPH_DETAIL", value);
            }
        }
        /// <summary>
        /// TextArea1 to TextArea10 map to DETAIL_11 to DETAIL_20; the same offset is used by
        /// GetTextAreaValue.
        /// </summary>
        [
        System.ComponentModel.Description("Enter additional String values here"),
        System.ComponentModel.Category("User Defined String Value"),
        ]
        public System.String TextArea1
        {
            get
            {
                return base.GetStringProperty("DETAIL_11", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_11", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional String values here"),
        System.ComponentModel.Category("User Defined String Value"),
        ]
        public System.String TextArea2
        {
            get
            {
                return base.GetStringProperty("DETAIL_12", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_12", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Category("User Defined String Value"),
        System.ComponentModel.Description("Enter additional String values here"),
        ]
        public System.String TextArea3
        {
            get
            {
                return base.GetStringProperty("DETAIL_13", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_13", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Category("User Defined String Value"),
        System.ComponentModel.Description("Enter additional String values here"),
        ]
        public System.String TextArea4
        {
            get
            {
                return base.GetStringProperty("DETAIL_14", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_14", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Category("User Defined String Value"),
        System.ComponentModel.Description("Enter additional String values here"),
        ]
        public System.String TextArea5
        {
            get
            {
                return base.GetStringProperty("DETAIL_15", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_15", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional String values here"),
        System.ComponentModel.Category("User Defined String Value"),
        ]
        public System.String TextArea6
        {
            get
            {
                return base.GetStringProperty("DETAIL_16", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_16", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Category("User Defined String Value"),
        System.ComponentModel.Description("Enter additional String values here"),
        ]
        public System.String TextArea7
        {
            get
            {
                return base.GetStringProperty("DETAIL_17", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_17", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional String values here"),
        System.ComponentModel.Category("User Defined String Value"),
        ]
        public System.String TextArea8
        {
            get
            {
                return base.GetStringProperty("DETAIL_18", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_18", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional String values here"),
        System.ComponentModel.Category("User Defined String Value"),
        ]
        public System.String TextArea9
        {
            get
            {
                return base.GetStringProperty("DETAIL_19", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_19", "PARAGRAPH_DETAIL", value);
            }
        }
        [
        System.ComponentModel.Description("Enter additional String values here"),
        System.ComponentModel.Category("User Defined String Value"),
        ]
        public System.String TextArea10
        {
            get
            {
                return base.GetStringProperty("DETAIL_20", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_20", "PARAGRAPH_DETAIL", value);
            }
        }
        /// <summary>
        /// Raw stored markup; DetailHtmlFormatted reads the same column and fills its form fields.
        /// </summary>
        [
        System.ComponentModel.Browsable(false),
        ]
        public System.String DetailHtml
        {
            get
            {
                return base.GetStringProperty("DETAIL_HTML", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("DETAIL_HTML", "PARAGRAPH_DETAIL", value);
            }
        }
        /// <summary>
        /// Returns the stored markup, filled with this row's values only when it contains a form
        /// control.
        /// </summary>
        [
        System.ComponentModel.Browsable(false),
        ]
        public System.String DetailHtmlFormatted
        {
            get
            {
                string strRetVal = base.GetStringProperty("DETAIL_HTML", "PARAGRAPH_DETAIL");

                // Detection lowercases the markup, so "<TEXTAREA" also counts, but FormatFields
                // matches ids case-sensitively, so "ID=Input1" would pass detection and still not
                // be filled.
                if (
                    (strRetVal.ToLower().IndexOf("<textarea") > -1) || 
                    (strRetVal.ToLower().IndexOf("<input type") > -1) || 
                    (strRetVal.ToLower().IndexOf("<input class") > -1) || 
                    (strRetVal.ToLower().IndexOf("<input style") > -1) || 
                    (strRetVal.ToLower().IndexOf("<input id") > -1) ||
                    (strRetVal.ToLower().IndexOf("<select") > -1))
                {
                    return FormatFields(strRetVal);
                }
                else
                {
                    return strRetVal;
                }
            }
        }
        /// <summary>
        /// Rewrites the markup so each recognized control carries this row's value and is disabled;
        /// each group of fields is handled in its own loop, and each lookup reads one column
        /// through the base helpers.
        /// </summary>
        private string FormatFields(string strNewHTM)
        {
            for (int i = 1; i < 11; i++)
            {
                // Matching is a case-sensitive search for the unquoted form "id=InputN" not
                // followed by another digit. Values are HTML-encoded and written after the id
                // together with disabled=true, so the form shows them read-only.
                strNewHTM = System.Text.RegularExpressions.Regex.Replace(strNewHTM, string.Format(@"id=Input{0}(?!\d)", i), m => string.Format("id=Input{0} value='{1}' disabled=true", i, System.Net.WebUtility.HtmlEncode(GetInputFieldValue(i))));
            }
            // Decimal ids use a plain Replace, so every "id=DecimalN" occurrence gets the
            // decimal's ToString output, unencoded.
            for (int i = 1; i < 6; i++)
            {
                strNewHTM = strNewHTM.Replace(string.Format("id=Decimal{0}", i), string.Format("id=Decimal{0} value='{1}' disabled=true", i, GetDecimalValue(i)));
            }
            // The lookahead stops Numeric1 from matching the start of Numeric10, e.g. with
            // DECIMAL_6 at 7.6, "id=Numeric1" becomes "id=Numeric1 value='8' disabled=true".
            for (int i = 1; i < 11; i++)
            {
                strNewHTM = System.Text.RegularExpressions.Regex.Replace(strNewHTM, string.Format(@"id=Numeric{0}(?!\d)", i), m => string.Format("id=Numeric{0} value='{1}' disabled=true", i, GetNumericValue(i)));
            }
            // Money values use the format "#,##0.00;-#,##0.00" with the current culture's
            // separators, e.g. 1234.5 shows as "1,234.50" and -3 as "-3.00".
            for (int i = 1; i < 6; i++)
            {
                strNewHTM = strNewHTM.Replace(string.Format("id=Money{0}", i), string.Format("id=Money{0} value='{1}' disabled=true", i, GetMoneyValue(i).ToString("#,##0.00;-#,##0.00")));
            }
            // TextArea ids take no value attribute; their text goes between the opening tag and
            // its closing tag instead.
            for (int i = 1; i < 11; i++)
            {
                strNewHTM = System.Text.RegularExpressions.Regex.Replace(strNewHTM, string.Format(@"id=TextArea{0}(?!\d)", i), m => string.Format("id=TextArea{0} disabled=true", i));

                // Only the first "id=TextAreaN" is filled. The Replace above has appended
                // " disabled=true" to every occurrence, so this search finds the start of that
                // same attribute, and not of field N0's.
                int iTextAreaStart = strNewHTM.IndexOf(string.Format("id=TextArea{0} disabled=true", i));
                if (iTextAreaStart > -1)
                {
                    // Scans forward from the matched attribute to the first '>', taken to end the
                    // opening tag; if none follows, no text is inserted.
                    for (int j = iTextAreaStart; j < strNewHTM.Length; j++)
                    {
                        if (strNewHTM[j] == '>')
                        {
                            // The stored text is first unescaped (hex references back to CR, LF
                            // and quotes) and then HTML-encoded. A stored "&#x0022;" is therefore
                            // shown as a literal quote rather than acting as markup.
                            strNewHTM = strNewHTM.Insert(j + 1, System.Net.WebUtility.HtmlEncode(UnescapeHTM(GetTextAreaValue(i))));
                            break;
                        }
                    }
                }
            }
            return strNewHTM;
        }
        /// <summary>
        /// ReadOnly makes a property grid show the update time without editing it; the setter
        /// writes through SetDate rather than UpdateField.
        /// </summary>
        [
        System.ComponentModel.Category("Update History"),
        System.ComponentModel.ReadOnly(true),
        ]
        public System.DateTime UpDateTime
        {
            get
            {
                return base.GetDateProperty("UPDATE_TIME", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.SetDate("UPDATE_TIME", "PARAGRAPH_DETAIL", value);
            }
        }
        /// <summary>
        /// Hidden from grids; UpdateUserName looks up the user with this ID.
        /// </summary>
        [
        System.ComponentModel.Browsable(false),
        ]
        public int UpdateUserID
        {
            get
            {
                return base.GetIntProperty("UPDATE_USER_ID", "PARAGRAPH_DETAIL");
            }
            set
            {
                base.UpdateField("UPDATE_USER_ID", "PARAGRAPH_DETAIL", value);
            }
        }
        /// <summary>
        /// Joins FIRSTNAME and LASTNAME from USER for UpdateUserID with one space, so two empty
        /// names give a single space.
        /// </summary>
        [
        System.ComponentModel.Category("Update History"),
        ]
        public System.String UpdateUserName
        {
            get
            {
                return
                    base.GetStringProperty("FIRSTNAME", "USER", this.UpdateUserID) + " " +
                    base.GetStringProperty("LASTNAME", "USER", this.UpdateUserID);
            }
        }
        /// <summary>
        /// Resolves the language name by reading LANGUAGE_ID from this row and then NAME from
        /// LANGUAGE with that ID.
        /// </summary>
        [
        System.ComponentModel.Browsable(false),
        ]
        public System.String LanguageName
        {
            get
            {
                return base.GetStringProperty(
                    "NAME",
                    "LANGUAGE",
                    base.GetIntProperty("LANGUAGE_ID", "PARAGRAPH_DETAIL")
                );
            }
            set
            {
            }
        }
    }
}
