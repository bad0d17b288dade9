/*
 * Keeps snapshots of paragraph details in PARAGRAPH_DETAIL_HISTORY and reads them back. The
 * collection copies a PARAGRAPH_DETAIL row into the history table with INSERT ... SELECT, then
 * wraps the new identity in a ParagraphDetailHistory; its Load overloads list the history IDs that
 * share one TRACKID. Each ParagraphDetailHistory keeps only its ID and user context and gets every
 * column through the BaseObject helpers when a property is read. RollBack copies a snapshot back
 * over a live detail row, and DetailHtmlFormatted fills the form fields in the stored HTML with
 * the snapshot's values for read-only display. Database failures are rethrown with the SQL text as
 * the message.
 */
namespace BeldeRen
{
    using System;
    using System.Data.SqlClient;
    using System.Text.RegularExpressions;
    using System.Web;
    using BeldeRen.Utils;
    using BeldeRen.BaseClasses;

    /// <summary>
    /// Summary description for ParagraphDetailHistory.
    /// </summary>
    public class ParagraphDetailHistories : BaseCollection 
    {
        /// <summary>
        /// Set only by Load(int) and read by Add as the PARAGRAPH_DETAIL_ID to copy; it stays 0
        /// until that Load runs.
        /// </summary>
        private int TrackID;
        /// <summary>
        /// Set only by setTrackID and read only by the parameterless Load; it does not share its
        /// value with TrackID.
        /// </summary>
        private int trackID;

        public new ParagraphDetailHistory this[int index] 
        {
            get 
            {
                return (ParagraphDetailHistory)m_Items[index];
            }
        }

        public new ParagraphDetailHistory ItemByID(string Name) 
        {
            return (ParagraphDetailHistory)base.ItemByID(Name);
        }
        public new ParagraphDetailHistory ItemByID(int ID) 
        {
            return (ParagraphDetailHistory)base.ItemByID(ID);
        }

        public ParagraphDetailHistories()
        {
        }

        /// <summary>
        /// Snapshots one detail: the listed columns of the PARAGRAPH_DETAIL row with
        /// oParagraphDetail.ID are copied into a new history row, and the returned object wraps
        /// that row's identity. Because TRACKID is copied as well, the snapshot appears in what
        /// Load(int) lists for the same track.
        /// </summary>
        public ParagraphDetailHistory AddParagraphDetailHistory(ParagraphDetail oParagraphDetail)
        {
            SqlConnection connection = new System.Data.SqlClient.SqlConnection();
            connection.ConnectionString = Globals.ConnectionString;
		
            SqlCommand command = new SqlCommand();
            command.Connection = connection;	
            connection.Open();
            try
            { 
                command.CommandText = string.Format(@"INSERT INTO PARAGRAPH_DETAIL_HISTORY (TRACKID, NAME, ATTACHMENT , PARAGRAPH_ID, LANGUAGE_ID, VERSION_ID,  UPDATE_USER_ID, UPDATE_TIME, PARAGRAPH_STATUS_ID, SPECIALIST_USER_ID, DETAIL_1, DETAIL_2, DETAIL_3, DETAIL_4, DETAIL_5, DETAIL_6, DETAIL_7, DETAIL_8, DETAIL_9, DETAIL_10, DETAIL_11, DETAIL_12, DETAIL_13, DETAIL_14, DETAIL_15, DETAIL_16, DETAIL_17, DETAIL_18, DETAIL_19, DETAIL_20,MONEY_1, MONEY_2, MONEY_3, MONEY_4, MONEY_5, MONEY_6, MONEY_7, MONEY_8, MONEY_9, MONEY_10, MONEY_11, MONEY_12, MONEY_13, MONEY_14, MONEY_15, DECIMAL_1, DECIMAL_2, DECIMAL_3, DECIMAL_4, DECIMAL_5, DECIMAL_6, DECIMAL_7, DECIMAL_8, DECIMAL_9, DECIMAL_10, DECIMAL_11, DECIMAL_12, DECIMAL_13, DECIMAL_14, DECIMAL_15, DETAIL_HTML ) SELECT TRACKID, NAME, ATTACHMENT , PARAGRAPH_ID, LANGUAGE_ID, VERSION_ID, UPDATE_USER_ID, UPDATE_TIME, PARAGRAPH_STATUS_ID, SPECIALIST_USER_ID,DETAIL_1, DETAIL_2, DETAIL_3, DETAIL_4, DETAIL_5, DETAIL_6, DETAIL_7, DETAIL_8, DETAIL_9, DETAIL_10, DETAIL_11, DETAIL_12, DETAIL_13, DETAIL_14, DETAIL_15, DETAIL_16, DETAIL_17, DETAIL_18, DETAIL_19, DETAIL_20, MONEY_1, MONEY_2, MONEY_3, MONEY_4, MONEY_5, MONEY_6, MONEY_7, MONEY_8, MONEY_9, MONEY_10, MONEY_11, MONEY_12, MONEY_13, MONEY_14, MONEY_15, DECIMAL_1, DECIMAL_2, DECIMAL_3, DECIMAL_4, DECIMAL_5, DECIMAL_6, DECIMAL_7, DECIMAL_8, DECIMAL_9, DECIMAL_10, DECIMAL_11, DECIMAL_12, DECIMAL_13, DECIMAL_14, DECIMAL_15, DETAIL_HTML FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_DETAIL_ID = {0}", oParagraphDetail.ID);   
                 
                // When no row has the source ID nothing is copied, so there is no new entry to
                // read back: that throws, and the catch below rewraps it.
                if (command.ExecuteNonQuery() == 0)
                    throw new Exception("No paragraph detail was copied.");
                                
                // The new entry's ID is read back as this insert's identity.
                command.CommandText = @"SELECT @@IDENTITY AS MAXVAL";
                // @@IDENTITY comes back as a numeric value, so it is turned into text and parsed
                // into an int.
                int iID = System.Convert.ToInt32(command.ExecuteScalar().ToString());

                m_Items.Add( new ParagraphDetailHistory(iID, ContextUserID));
            }
            catch(Exception ex)
            {
                // Any failure, including the zero-row case, becomes a new Exception whose message
                // is the SQL last assigned and whose InnerException is the original; once the
                // INSERT has succeeded that text is the SELECT @@IDENTITY query.
                throw new System.Exception(command.CommandText , ex); 
            }
            connection.Close();
            command = null;
            connection = null;
            // After a successful add the list holds at least the new entry, so the last item
            // returned is the one just appended.
            if (m_Items.Count > 0)
                return (ParagraphDetailHistory)m_Items[m_Items.Count-1];
            else
                return null;
		}		
        /// <summary>
        /// Makes the same copy as AddParagraphDetailHistory, but the source PARAGRAPH_DETAIL_ID is
        /// the TrackID field stored by Load(int) instead of an argument; before any Load(int) call
        /// that value is 0.
        /// </summary>
        public ParagraphDetailHistory Add()
        {
            SqlConnection connection = new System.Data.SqlClient.SqlConnection();
            connection.ConnectionString = Globals.ConnectionString;
		
            SqlCommand command = new SqlCommand();
            command.Connection = connection;	
            connection.Open();
            try
            { 
                command.CommandText = string.Format(@"INSERT INTO PARAGRAPH_DETAIL_HISTORY (TRACKID, NAME, ATTACHMENT , PARAGRAPH_ID, LANGUAGE_ID, VERSION_ID, UPDATE_USER_ID, UPDATE_TIME, PARAGRAPH_STATUS_ID, SPECIALIST_USER_ID, DETAIL_1, DETAIL_2, DETAIL_3, DETAIL_4, DETAIL_5, DETAIL_6, DETAIL_7, DETAIL_8, DETAIL_9, DETAIL_10, DETAIL_11, DETAIL_12, DETAIL_13, DETAIL_14, DETAIL_15, DETAIL_16, DETAIL_17, DETAIL_18, DETAIL_19, DETAIL_20,MONEY_1, MONEY_2, MONEY_3, MONEY_4, MONEY_5, MONEY_6, MONEY_7, MONEY_8, MONEY_9, MONEY_10, MONEY_11, MONEY_12, MONEY_13, MONEY_14, MONEY_15, DECIMAL_1, DECIMAL_2, DECIMAL_3, DECIMAL_4, DECIMAL_5, DECIMAL_6, DECIMAL_7, DECIMAL_8, DECIMAL_9, DECIMAL_10, DECIMAL_11, DECIMAL_12, DECIMAL_13, DECIMAL_14, DECIMAL_15, DETAIL_HTML ) SELECT TRACKID, NAME, ATTACHMENT , PARAGRAPH_ID, LANGUAGE_ID, VERSION_ID, UPDATE_USER_ID, UPDATE_TIME, PARAGRAPH_STATUS_ID, SPECIALIST_USER_ID,DETAIL_1, DETAIL_2, DETAIL_3, DETAIL_4, DETAIL_5, DETAIL_6, DETAIL_7, DETAIL_8, DETAIL_9, DETAIL_10, DETAIL_11, DETAIL_12, DETAIL_13, DETAIL_14, DETAIL_15, DETAIL_16, DETAIL_17, DETAIL_18, DETAIL_19, DETAIL_20, MONEY_1, MONEY_2, MONEY_3, MONEY_4, MONEY_5, MONEY_6, MONEY_7, MONEY_8, MONEY_9, MONEY_10, MONEY_11, MONEY_12, MONEY_13, MONEY_14, MONEY_15, DECIMAL_1, DECIMAL_2, DECIMAL_3, DECIMAL_4, DECIMAL_5, DECIMAL_6, DECIMAL_7, DECIMAL_8, DECIMAL_9, DECIMAL_10, DECIMAL_11, DECIMAL_12, DECIMAL_13, DECIMAL_14, DECIMAL_15, DETAIL_HTML FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_DETAIL_ID = {0}", TrackID);   
                 
                if (command.ExecuteNonQuery() == 0)
                    throw new Exception("No paragraph detail was copied.");
                                
                command.CommandText = @"SELECT @@IDENTITY AS MAXVAL";
                int iID = System.Convert.ToInt32(command.ExecuteScalar().ToString());

                m_Items.Add( new ParagraphDetailHistory(iID, ContextUserID));
            }
            catch(Exception ex)
            {
                throw new System.Exception(command.CommandText , ex); 
            }
            connection.Close();
            command = null;
            connection = null;
            if (m_Items.Count > 0)
                return (ParagraphDetailHistory)m_Items[m_Items.Count-1];
            else
                return null;
        }
        /// <summary>
        /// Sets the track that the parameterless Load filters on; Load(int) neither reads nor
        /// changes it.
        /// </summary>
        public void setTrackID(int id)
        {
            trackID = id;
        }
        /// <summary>
        /// Lists the history entries whose TRACKID equals the value given to setTrackID. A value of
        /// zero or less skips the query, so the list stays empty and 0 is returned, although a
        /// connection is still opened and closed.
        /// </summary>
        public int Load()
        {
            Clear();
            SqlCommand command = new SqlCommand();
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                if(trackID > 0)
                {
                    SqlDataReader reader;
                    command.CommandText = string.Format(@"SELECT TOP 100 PERCENT PARAGRAPH_DETAIL_HISTORY_ID FROM PARAGRAPH_DETAIL_HISTORY WHERE TRACKID={0}", trackID);
                    reader = command.ExecuteReader();
                    while (reader.Read()) 
                    {
                        // Only the ID is read here; the other columns are fetched later through
                        // the item's own properties.
                        m_Items.Add( new ParagraphDetailHistory( (int)reader.GetSqlInt32(0), ContextUserID));
                    } 
                    reader.Close();
                }
            }
            catch(Exception ex)
            {
                throw new System.Exception(command.CommandText , ex); 
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }
            return m_Items.Count;
        }
        
        /// <summary>
        /// Lists the history entries for the given track and also stores that value in the TrackID
        /// field, where Add later reads it. The parameter hides the field, so this.TrackID is
        /// needed to reach it. Unlike the parameterless form, zero or negative IDs are still
        /// queried.
        /// </summary>
        public int Load(int TrackID)
        {	
            Clear();
            SqlCommand command = new SqlCommand();
            this.TrackID = TrackID;
            try
            {
                command.Connection = new SqlConnection();
                command.Connection.ConnectionString = Globals.ConnectionString;
                command.Connection.Open();
                SqlDataReader reader;
                command.CommandText = string.Format(@"SELECT TOP 100 PERCENT PARAGRAPH_DETAIL_HISTORY_ID FROM PARAGRAPH_DETAIL_HISTORY WHERE TRACKID = {0}", TrackID);
                reader = command.ExecuteReader();
                while (reader.Read()) 
                {
                    m_Items.Add( new ParagraphDetailHistory( (int)reader.GetSqlInt32(0), ContextUserID));
                } 
                reader.Close();
            }
            catch(Exception ex)
            {
                throw new System.Exception(command.CommandText , ex); 
            }
            finally
            {
                command.Connection.Close();
                command = null;
            }

            return m_Items.Count;
        }

    }
    /// <summary>
    /// One saved version of a paragraph detail. Its properties read and write the
    /// PARAGRAPH_DETAIL_HISTORY row with this ID through the BaseObject helpers.
    /// </summary>
    public class ParagraphDetailHistory:BaseObject 
    {  
        public ParagraphDetailHistory(int ID, int iUserContextID) : base( ID, iUserContextID ) 
        {
        }
        public string Name
        {
            get
            {
                return this.GetStringProperty("NAME", "PARAGRAPH_DETAIL_HISTORY");
            }
        }
        /// <summary>
        /// Overwrites PARAGRAPH_DETAIL row ParagraphDetailID with this snapshot's values, pairing
        /// the two tables only through the IDs in the WHERE clause. UPDATE_USER_ID and UPDATE_TIME
        /// are not taken from the snapshot: they get the current user context and the
        /// Globals.SqlTimeZoneOffset expression, so the rollback is recorded as a new update. The
        /// row count from ExecuteNonQuery is ignored, so the method returns normally even when no
        /// row matched.
        /// </summary>
        public void RollBack(int ParagraphDetailID)
        {
            SqlConnection  connection = new System.Data.SqlClient.SqlConnection();
            connection.ConnectionString = Globals.ConnectionString;
            SqlCommand command = new SqlCommand();
            command.Connection = connection;	
            connection.Open();
            try
            {     
                // The user ID and time expression are joined into the text before string.Format
                // fills {0} and {1}.
                command.CommandText = string.Format(@"UPDATE PD SET PD.TRACKID = PDH.TRACKID, PD.NAME = PDH.NAME, PD.ATTACHMENT  = PDH.ATTACHMENT, PD.PARAGRAPH_ID = PDH.PARAGRAPH_ID, PD.LANGUAGE_ID = PDH.LANGUAGE_ID, PD.VERSION_ID = PDH.VERSION_ID, PD.UPDATE_USER_ID = " + m_UserContextID + " , PD.UPDATE_TIME = " + Globals.SqlTimeZoneOffset + ", PD.PARAGRAPH_STATUS_ID = PDH.PARAGRAPH_STATUS_ID, PD.SPECIALIST_USER_ID = PDH.SPECIALIST_USER_ID,  PD.DETAIL_1 = PDH.DETAIL_1, PD.DETAIL_2 = PDH.DETAIL_2, PD.DETAIL_3 = PDH.DETAIL_3, PD.DETAIL_4 = PDH.DETAIL_4, PD.DETAIL_5 = PDH.DETAIL_5, PD.DETAIL_6 = PDH.DETAIL_6, PD.DETAIL_7 = PDH.DETAIL_7, PD.DETAIL_8 = PDH.DETAIL_8, PD.DETAIL_9 = PDH.DETAIL_9, PD.DETAIL_10 = PDH.DETAIL_10, PD.DETAIL_11 = PDH.DETAIL_11, PD.DETAIL_12 = PDH.DETAIL_12, PD.DETAIL_13 = PDH.DETAIL_13, PD.DETAIL_14 = PDH.DETAIL_14, PD.DETAIL_15 = PDH.DETAIL_15, PD.DETAIL_16 = PDH.DETAIL_16, PD.DETAIL_17 = PDH.DETAIL_17, PD.DETAIL_18 = PDH.DETAIL_18, PD.DETAIL_19 = PDH.DETAIL_19, PD.DETAIL_20 = PDH.DETAIL_20,  PD.MONEY_1 = PDH.MONEY_1, PD.MONEY_2 = PDH.MONEY_2, PD.MONEY_3 = PDH.MONEY_3, PD.MONEY_4 = PDH.MONEY_4, PD.MONEY_5 = PDH.MONEY_5, PD.MONEY_6 = PDH.MONEY_6, PD.MONEY_7 = PDH.MONEY_7, PD.MONEY_8 = PDH.MONEY_8, PD.MONEY_9 = PDH.MONEY_9, PD.MONEY_10 = PDH.MONEY_10, PD.MONEY_11 = PDH.MONEY_11, PD.MONEY_12 = PDH.MONEY_12, PD.MONEY_13 = PDH.MONEY_13, PD.MONEY_14 = PDH.MONEY_14, PD.MONEY_15 = PDH.MONEY_15, PD.DECIMAL_1 = PDH.DECIMAL_1, PD.DECIMAL_2 = PDH.DECIMAL_2, PD.DECIMAL_3 = PDH.DECIMAL_3, PD.DECIMAL_4 = PDH.DECIMAL_4, PD.DECIMAL_5 = PDH.DECIMAL_5, PD.DECIMAL_6 = PDH.DECIMAL_6, PD.DECIMAL_7 = PDH.DECIMAL_7, PD.DECIMAL_8 = PDH.DECIMAL_8, PD.DECIMAL_9 = PDH.DECIMAL_9, PD.DECIMAL_10 = PDH.DECIMAL_10, PD.DECIMAL_11 = PDH.DECIMAL_11, PD.DECIMAL_12 = PDH.DECIMAL_12, PD.DECIMAL_13 = PDH.DECIMAL_13, PD.DECIMAL_14 = PDH.DECIMAL_14, PD.DECIMAL_15 = PDH.DECIMAL_15, PD.DETAIL_HTML = PDH.DETAIL_HTML FROM PARAGRAPH_DETAIL AS PD, PARAGRAPH_DETAIL_HISTORY AS PDH WHERE PARAGRAPH_DETAIL_ID = {0} AND PARAGRAPH_DETAIL_HISTORY_ID = {1}", ParagraphDetailID, this.ID);      
                command.ExecuteNonQuery();
            }
            catch(Exception ex)
            {
                // Failures are rethrown with the UPDATE text as the message and the original
                // exception inside.
                throw new System.Exception(command.CommandText , ex); 
            }
            connection.Close();
            command = null;
            connection = null;
        }


        /// <summary>
        /// Each getter reads its PARAGRAPH_DETAIL_HISTORY column through the BaseObject helpers,
        /// and each setter passes the value to UpdateField for the same column of this row.
        /// </summary>
        public int VersionID
        {
            get
            {
                return  this.GetIntProperty("VERSION_ID", "PARAGRAPH_DETAIL_HISTORY");
            }
            set
            {
                base.UpdateField("VERSION_ID", "PARAGRAPH_DETAIL_HISTORY",value);
            }
        }
        public int ParagraphID
        {
            get
            {
                return  this.GetIntProperty("PARAGRAPH_ID", "PARAGRAPH_DETAIL_HISTORY");
            }
            set
            {
                base.UpdateField("PARAGRAPH_ID", "PARAGRAPH_DETAIL_HISTORY",value);
            }
        }
        public int TrackID
        {
            get
            {
                return  this.GetIntProperty("TRACKID", "PARAGRAPH_DETAIL_HISTORY");
            }
            set
            {
                base.UpdateField("TRACKID", "PARAGRAPH_DETAIL_HISTORY",value);
            }
        }
        public int LanguageID
        {
            get
            {
                return  this.GetIntProperty("LANGUAGE_ID", "PARAGRAPH_DETAIL_HISTORY");
            }
            set
            {
                base.UpdateField("LANGUAGE_ID", "PARAGRAPH_DETAIL_HISTORY",value);
            }
        }
        public string Attachment
        {
            get
            {
                return  this.GetStringProperty("ATTACHMENT", "PARAGRAPH_DETAIL_HISTORY");
            }
            set
            {
                base.UpdateField("ATTACHMENT", "PARAGRAPH_DETAIL_HISTORY",value);
            }
        }
        public int ParagraphStatusID
        {
            get
            {
                return  this.GetIntProperty("PARAGRAPH_STATUS_ID", "PARAGRAPH_DETAIL_HISTORY");
            }
            set
            {
                base.UpdateField("PARAGRAPH_STATUS_ID", "PARAGRAPH_DETAIL_HISTORY",value);
            }
        }
        public int SpecialistUserID
        {
            get
            {
                return  this.GetIntProperty("SPECIALIST_USER_ID", "PARAGRAPH_DETAIL_HISTORY");
            }
            set
            {
                base.UpdateField("SPECIALIST_USER_ID", "PARAGRAPH_DETAIL_HISTORY",value);
            }
        }
        /// <summary>
        /// Writes go through SetDate instead of UpdateField.
        /// </summary>
        public DateTime UpDateTime
        {
            get
            {
                return  this.GetDateProperty("UPDATE_TIME", "PARAGRAPH_DETAIL_HISTORY");
            }
            set
            {
               base.SetDate("UPDATE_TIME", "PARAGRAPH_DETAIL_HISTORY",value);
            }
        }
        /// <summary>
        /// Gives 24-hour time with seconds, for example 14:05:09 for five past two in the
        /// afternoon.
        /// </summary>
        public string UpdateTimeString
        {
            get
            {
                return  this.UpDateTime.ToString("HH:mm:ss");
            }
        }
        public int UpdateUserID
        {
            get
            {
                return  this.GetIntProperty("UPDATE_USER_ID", "PARAGRAPH_DETAIL_HISTORY");
            }
            set
            {
                base.UpdateField("UPDATE_USER_ID", "PARAGRAPH_DETAIL_HISTORY",value);
            }
        }
        /// <summary>
        /// Reads NAME from the LANGUAGE row whose ID is this entry's LANGUAGE_ID, so it needs two
        /// lookups.
        /// </summary>
        public string LanguageName
        {
            get
            {
                return this.GetStringProperty("NAME", "LANGUAGE", this.LanguageID);
            }
        }
        /// <summary>
        /// Builds a User from the stored UPDATE_USER_ID with an empty second argument and returns
        /// its Name; SpecialistUser does the same with SPECIALIST_USER_ID.
        /// </summary>
        public string UpdateByUser
        {
            get
            {
                User oUpdateByUser = new User(this.GetIntProperty("UPDATE_USER_ID", "PARAGRAPH_DETAIL_HISTORY"), "");
                return oUpdateByUser.Name;
            }
        }
        /// <summary>
        /// Gives day, abbreviated month name and four-digit year; the month name follows the
        /// current culture.
        /// </summary>
        public string UpdateDate
        {
            get
            {
                return this.UpDateTime.ToString("dd MMM yyyy");
            }
        }
        public string SpecialistUser
        {
            get
            {
                User oUser = new User(this.GetIntProperty("SPECIALIST_USER_ID", "PARAGRAPH_DETAIL_HISTORY"), "");
                return oUser.Name;
            }
        }
        /// <summary>
        /// Returns the stored HTML unchanged; this call passes the row ID explicitly, while
        /// DetailHtmlFormatted uses the two-argument form.
        /// </summary>
        public string DetailHtml
        {
            get
            {
                return GetStringProperty("DETAIL_HTML", "PARAGRAPH_DETAIL_HISTORY", this.ID);
            }
        }
        /// <summary>
        /// Matching is case-insensitive through ToLower, so &lt;SELECT or &lt;TextArea also count.
        /// HTML with none of these markers is returned as stored, without any field values.
        /// </summary>
        public string DetailHtmlFormatted
        {
            get
            {
                string strNewHTM = GetStringProperty("DETAIL_HTML","PARAGRAPH_DETAIL_HISTORY");
                
                //              Check if HTML contains a template field
                if (strNewHTM.ToLower().IndexOf("<textarea") >-1 ||
                    strNewHTM.ToLower().IndexOf("<input type") >-1 ||
                    strNewHTM.ToLower().IndexOf("<input class") >-1 ||
                    strNewHTM.ToLower().IndexOf("<input style") >-1 ||
                    strNewHTM.ToLower().IndexOf("<input id") >-1 ||
                    strNewHTM.ToLower().IndexOf("<select") >-1)
                {
                    //                  Replace the template field tags on the fly
                    return FormatFields(strNewHTM);
                }
                else
                {
                    return strNewHTM;
                }
                
            }
        }
        /// <summary>
        /// Writes this snapshot's values into the template fields and marks them disabled=true.
        /// Input1-10 get DETAIL_1-10, first unescaped and then HTML-encoded; Decimal1-5 get
        /// DECIMAL_1-5; Numeric1-10 get DECIMAL_6-15 as integers; Money1-5 get MONEY_1-5 formatted
        /// #,##0.00, so in an English culture 1234.5 gives 1,234.50 and -3 gives -3.00. Input and
        /// Numeric use the (?!\d) lookahead so that Input1 does not also match Input10. Each $ is
        /// doubled because in a Regex.Replace replacement $ starts a substitution.
        /// </summary>
        private  string FormatFields(string strNewHTM)
        {
            //                  INPUT FIELDS
            //                  Replace the input field tags on the fly
            for (int i = 1; i < 11; i++)
                strNewHTM = Regex.Replace(strNewHTM, string.Format(@"id=Input{0}(?!\d)", i), string.Format("id=Input{0} value='{1}' disabled=true", i, HttpUtility.HtmlEncode(UnescapeHTM(GetInputFieldValue(i)))).Replace("$", "$$"));

            //                  DECIMAL FIELDS
            //                  Replace the decimal field tags on the fly
            for (int i=1; i < 6; i++)
                strNewHTM = strNewHTM.Replace(string.Format("id=Decimal{0}", i), string.Format("id=Decimal{0} value='{1}' disabled=true", i, GetDecimalValue(i)));

            //                  NUMERIC FIELDS
            //                  Replace the numeric field tags on the fly
            for (int i=1; i < 11; i++)
                strNewHTM = Regex.Replace(strNewHTM, string.Format(@"id=Numeric{0}(?!\d)", i), string.Format("id=Numeric{0} value='{1}' disabled=true", i, GetNumericValue(i)));

            //                  MONEY FIELDS
            //                  Replace the money field tags on the fly
            for (int i=1; i < 6; i++)
                strNewHTM = strNewHTM.Replace(string.Format("id=Money{0}", i), string.Format("id=Money{0} value='{1}' disabled=true", i, GetMoneyValue(i).ToString("#,##0.00;-#,##0.00")));

            //                  TEXT FIELDS
            //                  Replace the text field tags on the fly
            for (int i=1; i < 11; i++)
            {
                // Text areas get only disabled=true on the tag, with the same lookahead as Input;
                // their value is placed in the element content next.
                strNewHTM = Regex.Replace(strNewHTM, string.Format(@"id=TextArea{0}(?!\d)", i), string.Format("id=TextArea{0} disabled=true", i));
                // Only the first rewritten TextArea tag for this number is found, so a second copy
                // of the same field gets no content.
                int strPos = strNewHTM.IndexOf(string.Format("id=TextArea{0} disabled=true", i));
                if (strPos > -1)
                {
                    // Scans forward to the first '>' after the id, which closes the opening tag,
                    // and inserts the encoded value right after it; if no '>' follows, nothing is
                    // inserted.
                    for (int j = strPos; j < strNewHTM.Length; j++)
                        if (strNewHTM[j] == '>')
                        {
                            strNewHTM = strNewHTM.Insert(j + 1, HttpUtility.HtmlEncode(UnescapeHTM(GetTextAreaValue(i))));
                            break;
                        }
                }
            }
            return strNewHTM;
        }
        /// <summary>
        /// Turns four hex character references back into characters, so a&amp;#x000D;&amp;#x000A;b
        /// becomes a, CR, LF, b. Matching is exact and case-sensitive, so &amp;#x000d; and other
        /// references are left as they are. FormatFields HTML-encodes the result afterwards, which
        /// turns quotes back into HtmlEncode's own entities.
        /// </summary>
        public String UnescapeHTM(String strInputString)
		{
            String temp = strInputString;
            temp = temp.Replace("&#x000D;", "\r");  //  Carriage return
            temp = temp.Replace("&#x000A;", "\n");  //  Line feed
            temp = temp.Replace("&#x0022;", "\"");  //  Double quote
            temp = temp.Replace("&#x0027;", "\'");  //  Single quote
            return temp;
        }

        /// <summary>
        /// Input field i reads DETAIL_i; FormatFields uses 1 to 10, and DETAIL_11 to DETAIL_20
        /// belong to the text areas.
        /// </summary>
        public string GetInputFieldValue( int i )
        {
            return this.GetStringProperty(string.Format("DETAIL_{0}",i),"PARAGRAPH_DETAIL_HISTORY");
        }
        /// <summary>
        /// Offset by 10, so TextArea1 reads DETAIL_11 and TextArea10 reads DETAIL_20.
        /// </summary>
        public string GetTextAreaValue( int i)
        {
            return this.GetStringProperty(string.Format("DETAIL_{0}",i + 10),"PARAGRAPH_DETAIL_HISTORY");
        }
        /// <summary>
        /// Offset by 5, so Numeric1 reads DECIMAL_6 and Numeric10 reads DECIMAL_15. Convert.ToInt32
        /// rounds to the nearest integer and sends halves to the even one, so 2.5 gives 2 and 3.5
        /// gives 4; values outside the Int32 range throw OverflowException.
        /// </summary>
        public Int32 GetNumericValue( int i )
        {
            return System.Convert.ToInt32(this.GetDecimalProperty(string.Format("DECIMAL_{0}",i+5),"PARAGRAPH_DETAIL_HISTORY"));
        }
        /// <summary>
        /// Decimal field i reads DECIMAL_i for i from 1 to 5; FormatFields inserts it with its
        /// default ToString.
        /// </summary>
        public decimal GetDecimalValue( int i )
        {
            return this.GetDecimalProperty(string.Format("DECIMAL_{0}",i),"PARAGRAPH_DETAIL_HISTORY");
        }
        /// <summary>
        /// Money field i reads MONEY_i; FormatFields fills only 1 to 5, although a snapshot copies
        /// MONEY_1 to MONEY_15.
        /// </summary>
        public decimal GetMoneyValue( int i)
        {
            return this.GetDecimalProperty(string.Format("MONEY_{0}",i),"PARAGRAPH_DETAIL_HISTORY");
        }
    }
}
