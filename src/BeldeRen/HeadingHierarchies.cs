/*
 * Fills a collection of HeadingHierarchy rows for one project, one user context and one unit. Each
 * Load method clears the collection and opens one SqlConnection. It then walks the project's
 * documents, skips those the user may not read, and runs one or more queries per document, limited
 * to the headings GetSubHeadings returns for it. Each result row becomes a HeadingHierarchy in the
 * inherited m_Items, and the method returns the item count. One command and connection serve every
 * query, so parameters are reset per document and each reader is closed before the next query.
 */
namespace BeldeRen
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using BeldeRen.BaseClasses;
    using BeldeRen.Utils;

    public class HeadingHierarchies : BaseCollection
    {
        /// <summary>
        /// Project whose documents every Load method enumerates; it is also passed into the rows
        /// built by Load and LoadCorrespondence.
        /// </summary>
        private int m_ProjectID;
        private int m_UnitID;
        
        /// <summary>
        /// Positional access into m_Items, cast to HeadingHierarchy, the only type the Load methods
        /// add.
        /// </summary>
        public HeadingHierarchy this[int index]
        {
            get { return (HeadingHierarchy)m_Items[index]; }
        }

        /// <summary>
        /// Typed wrappers over the base lookups by name or by id; only the result is cast.
        /// </summary>
        public HeadingHierarchy ItemByID(string Name)
        {
            return (HeadingHierarchy)base.ItemByID(Name);
        }

        public HeadingHierarchy ItemByID(int ID)
        {
            return (HeadingHierarchy)base.ItemByID(ID);
        }

        /// <summary>
        /// With Preload true, the collection is filled at once by Load for the given unit; with
        /// false it starts empty until a Load method is called.
        /// </summary>
        public HeadingHierarchies(int iProjectID, int iUserContextID, int iUnitID, bool Preload)
            : base(iUserContextID)
        {
            m_ProjectID = iProjectID;
            m_UserContextID = iUserContextID;
            m_UnitID = iUnitID;

            if (Preload)
            {
                Load(iUnitID);
            }
        }

        /// <summary>
        /// This constructor never loads, so the caller must run one of the Load methods before
        /// reading items.
        /// </summary>
        public HeadingHierarchies(int iProjectID, int iUserContextID, int iUnitID)
            : base(iUserContextID)
        {
            m_ProjectID = iProjectID;
            m_UnitID = iUnitID;
        }

        /// <summary>
        /// Builds date rows for every heading under each readable document whose REQ_DATE_SHOW is
        /// 1, with no unit filter, and returns how many rows were added.
        /// </summary>
        public int LoadHeadinglist()
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Documents of the project in this user context; each is checked for ReadContent
                // below, and documents that fail the check add nothing.
                Documents sections = new Documents(m_ProjectID, m_UserContextID, true);
                foreach (Document document in sections)
                {
                    if (RoleManager.IsEnable(m_UserContextID, document.ID, Permisson.ReadContent))
                    {
                        // The same command serves every document, so its parameters are cleared
                        // first; otherwise a second @DocumentID would be added beside the first.
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@DocumentID", document.ID);
                        // ISNULL turns missing dates into 1/1/1970 and missing day counts into 0,
                        // so the reader sees no NULL in these columns; HeadingHierarchy treats
                        // 1/1/1970 as its empty date and shows '-' for it.
                        cmd.CommandText = @"SELECT DISTINCT TOP(100)PERCENT
                        DBO.HEADING.NAME AS HEADING,ISNULL(HEADING.REQ_DATE,'1/1/1970') AS [REQUESTED DELIVERY DATE], 
                        ISNULL(HEADING.REQ_DATE_DAYS, 0) AS [REQUESTED DELIVERY DATE IN DAYS],    
                        ISNULL(HEADING.REQ_COM_DATE,'1/1/1970') AS [REQUESTED COMMISSIONING DATE], 
                        ISNULL(HEADING.REQ_COM_DATE_DAYS,0) AS [REQUESTED COMMISSIONING DATE IN DAYS],   
                        ISNULL(HEADING.DEL_DATE,'1/1/1970') AS [ACTUAL DELIVERY DATE],  
                        ISNULL(HEADING.COM_DATE,'1/1/1970') AS [ACTUAL COMMISSIONING DATE],   
                        ISNULL(HEADING.COMPLETED_DATE, '1/1/1970') AS [DATE COMPLETED]   
                        FROM HEADING  
                        WHERE (HEADING.HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings(@DocumentID))) AND  
                        (HEADING.REQ_DATE_SHOW = 1)";
                        // The reader is closed after the loop, before the next document's
                        // ExecuteReader runs on this same connection.
                        SqlDataReader reader = cmd.ExecuteReader();
                        // The counter restarts at 1 for each document and becomes the row's ID.
                        // For example, two documents with three headings each give IDs 1, 2, 3, 1,
                        // 2, 3.
                        int intCounter = 0;
                        while (reader.Read())
                        {
                            intCounter++;
                            // Columns map in SELECT order: 0 is the name, 1 and 2 the requested
                            // delivery date and days, 3 and 4 the requested commissioning date and
                            // days, 5 and 6 the actual delivery and commissioning dates, and 7 the
                            // completed date. The explicit SqlDateTime and SqlInt32 casts work
                            // because ISNULL removed nulls. This constructor leaves HeadingID at
                            // 0.
                            m_Items.Add(new HeadingHierarchy(intCounter
                                , reader.GetSqlString(0).ToString()
                                , (DateTime)reader.GetSqlDateTime(1)
                                , (int)reader.GetSqlInt32(2)
                                , (DateTime)reader.GetSqlDateTime(3)
                                , (int)reader.GetSqlInt32(4)
                                , (DateTime)reader.GetSqlDateTime(5)
                                , (DateTime)reader.GetSqlDateTime(6)
                                , (DateTime)reader.GetSqlDateTime(7)));
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors are only traced, not rethrown; rows added before the failure stay in the
                // collection, so the returned count can cover only part of the documents.
                Debug.Trace(exc.Message);
            }
            finally
            {
                // Runs on success and on failure, so the connection opened above is closed either
                // way.
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;

        }

        /// <summary>
        /// Builds delivery-date rows for headings that unit m_UnitID has responded to
        /// (RESPONSE.VENDOR_ID), under each readable document, and returns the row count.
        /// </summary>
        public int LoadDeliveryList()
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                Documents sections = new Documents(m_ProjectID, m_UserContextID, true);
                foreach (Document document in sections)
                {
                    if (RoleManager.IsEnable(m_UserContextID, document.ID, Permisson.ReadContent))
                    {
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@DocumentID", document.ID);
                        // @UnitID is used twice in the query: in the EXCLUDE test and as the
                        // vendor of the response.
                        cmd.Parameters.AddWithValue("@UnitID", m_UnitID);
                        // A heading is kept when EXCLUDE is 0 or equals the unit, and when either
                        // of two requested values is present. One is the requested delivery date
                        // or nonzero days with REQ_DATE_SHOW = 1; the other is the requested
                        // commissioning date or nonzero days with REQ_COM_DATE_SHOW = 1. The unit
                        // name and HEADING_ID are columns 12 and 13.
                        cmd.CommandText = @"SELECT DISTINCT TOP(100)PERCENT HEADING.NAME AS HEADING,   
                        ISNULL(HEADING.REQ_DATE,'1/1/1970') AS [REQUESTED DELIVERY DATE],   
                        ISNULL(HEADING.REQ_DATE_DAYS,0) AS [REQUESTED DELIVERY DATE IN DAYS],  
                        ISNULL(HEADING.REQ_COM_DATE,'1/1/1970') AS [REQUESTED COMMISSIONING DATE],  
                        ISNULL(HEADING.REQ_COM_DATE_DAYS,0) AS [REQUESTED COMMISSIONING DATE IN DAYS],  
                        ISNULL(DBO.RESPONSE.PROM_DATE,'1/1/1970') AS [AGREED DELIVERY DATE],  
                        ISNULL(DBO.RESPONSE.PROM_DATE_DAYS,0) AS [AGREED DELIVERY DATE IN DAYS],  
                        ISNULL(DBO.RESPONSE.PROM_COM_DATE,'1/1/1970') AS [AGREED COMMISSIONING DATE],  
                        ISNULL(DBO.RESPONSE.PROM_COM_DATE_DAYS,0) AS [ AGREED COMMISSINGING DATE IN DAYS],  
                        ISNULL(HEADING.DEL_DATE,'1/1/1970') AS [ACTUAL DELIVERY DATE],  
                        ISNULL(HEADING.COM_DATE,'1/1/1970') AS [ACTUAL COMMISSIONING DATE], 
                        ISNULL(HEADING.COMPLETED_DATE, '1/1/1970') AS [DATE COMPLETED], DBO.UNIT.NAME ,HEADING.HEADING_ID 
                        FROM HEADING INNER JOIN DBO.RESPONSE   
                        ON HEADING.HEADING_ID = DBO.RESPONSE.HEADING_ID  
                        INNER JOIN DBO.UNIT ON DBO.UNIT.UNIT_ID = DBO.RESPONSE.VENDOR_ID 
                        WHERE (HEADING.HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings(@DocumentID))) 
                        AND (HEADING.EXCLUDE = 0 OR HEADING.EXCLUDE =@UnitID)
                        AND (((((REQ_DATE IS NOT NULL)OR(ISNULL(REQ_DATE_DAYS,0)<> 0)) AND REQ_DATE_SHOW = 1)OR ((((REQ_COM_DATE IS NOT NULL)OR(ISNULL(REQ_COM_DATE_DAYS, 0) <> 0)) AND REQ_COM_DATE_SHOW = 1)))) AND (DBO.RESPONSE.VENDOR_ID = @UnitID)";
                        SqlDataReader reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            // HEADING_ID (column 13) becomes both the row ID and its HeadingID, so
                            // HeadingHierarchyString can build the heading path. Agreed dates and
                            // days (columns 5 to 8) come from RESPONSE, the actual and completed
                            // dates (9 to 11) come from HEADING, and column 12 is the vendor
                            // unit's name.
                            m_Items.Add(new HeadingHierarchy(reader.GetInt32(13)
                                , reader.GetSqlString(0).ToString()
                                , (DateTime)reader.GetSqlDateTime(1)
                                , (int)reader.GetSqlInt32(2)
                                , (DateTime)reader.GetSqlDateTime(3)
                                , (int)reader.GetSqlInt32(4)
                                , (DateTime)reader.GetSqlDateTime(5)
                                , (int)reader.GetSqlInt32(6)
                                , (DateTime)reader.GetSqlDateTime(7)
                                , (int)reader.GetSqlInt32(8)
                                , (DateTime)reader.GetSqlDateTime(9)
                                , (DateTime)reader.GetSqlDateTime(10)
                                , (DateTime)reader.GetSqlDateTime(11)
                                , reader.GetSqlString(12).ToString()));
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception exc)
            {
                // As in the other loaders, failures are traced and the partial count is returned.
                Debug.Trace(exc.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Loads only the response attachment rows for iUnitID, using the same query as the first
        /// step of Load; m_UnitID is not used here.
        /// </summary>
        public int LoadCorrespondence(int iUnitID)
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                SqlDataReader reader = null;
                Documents sections = new Documents(this.m_ProjectID, this.m_UserContextID, true);
                foreach (Document document in sections)
                {
                    if (RoleManager.IsEnable(this.m_UserContextID, document.ID, Permisson.ReadContent))
                    {
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@DocumentID", document.ID);
                        cmd.Parameters.AddWithValue("@UnitID", iUnitID);
                        // Because of the inner joins, only responses with at least one attachment
                        // appear, one row per attachment. For example, a response with two
                        // attachments gives two rows with the same RESPONSE_ID.
                        cmd.CommandText = @"
                            SELECT TOP(100)PERCENT DBO.RESPONSE.RESPONSE_ID,HEADING.NAME,
                            DBO.RESPONSE.TEXT AS RESPONSE,DBO.ATTACHMENT.NAME AS ATTACHMENT,
                            DBO.ATTACHMENT.ATTACHMENT_ID , DBO.RESPONSE.HEADING_ID FROM DBO.RESPONSE INNER JOIN 
                            DBO.ATTACHMENT ON DBO.RESPONSE.RESPONSE_ID = DBO.ATTACHMENT.RESPONSE_ID INNER JOIN 
                            DBO.HEADING ON DBO.RESPONSE.HEADING_ID = DBO.HEADING.HEADING_ID 
                            WHERE (HEADING.HEADING_ID IN ( SELECT HEADING_ID FROM GetSubHeadings(@DocumentID))) AND (DBO.RESPONSE.VENDOR_ID = @UnitID)";

                        reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            // Arguments are, in order: ID = RESPONSE_ID, type "Respond", the
                            // heading name, the response text, the attachment name and id, the
                            // project, the unit, and HEADING_ID. HeadingResponseDetail later loads
                            // the Response through this ID.
                            m_Items.Add(new HeadingHierarchy((int)reader.GetSqlInt32(0), "Respond"
                                , reader.GetSqlString(1).ToString(), reader.GetSqlString(2).ToString()
                                , reader.GetSqlString(3).ToString(), reader.GetInt32(4), m_ProjectID, iUnitID, (int)reader.GetSqlInt32(5)));
                        }

                        reader.Close();
                    }
                }
            }
            catch (Exception exc)
            {
                Debug.Trace(exc.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return m_Items.Count;
        }

        /// <summary>
        /// Builds the attachment list for iUnitID across the project's readable documents. It adds
        /// response and history attachments when allowed, then paragraph attachments,
        /// correspondence attachments, and delivery attachments for the awarded vendor. Each row is
        /// tagged with its type string, and the total row count is returned.
        /// </summary>
        public int Load(int iUnitID)
        {
            Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                SqlDataReader reader = null;
                Documents sections = new Documents(m_ProjectID, m_UserContextID, true);
                
                foreach (Document document in sections)
                {
                    if (RoleManager.IsEnable(m_UserContextID, document.ID, Permisson.ReadContent))
                    {
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@DocumentID", document.ID);
                        cmd.Parameters.AddWithValue("@UnitID", iUnitID);

                        //Get Respond and Responce History
                        if (User.isVendorUser(ContextUserID) || (int)Project.GetApprovalStatus(m_ProjectID) >= (int)Preferences.ApprovalStatus.ItemResponded)
                        {
                            // Response rows are added when the context user is a vendor user or
                            // the project's approval status is at least ItemResponded; otherwise
                            // this document contributes only paragraph, correspondence and
                            // delivery rows.
                            cmd.CommandText = @"
                            SELECT TOP(100)PERCENT DBO.RESPONSE.RESPONSE_ID,HEADING.NAME,
                            DBO.RESPONSE.TEXT AS RESPONSE,DBO.ATTACHMENT.NAME AS ATTACHMENT,
                            DBO.ATTACHMENT.ATTACHMENT_ID , DBO.RESPONSE.HEADING_ID FROM DBO.RESPONSE INNER JOIN 
                            DBO.ATTACHMENT ON DBO.RESPONSE.RESPONSE_ID = DBO.ATTACHMENT.RESPONSE_ID INNER JOIN 
                            DBO.HEADING ON DBO.RESPONSE.HEADING_ID = DBO.HEADING.HEADING_ID 
                            WHERE (HEADING.HEADING_ID IN ( SELECT HEADING_ID FROM GetSubHeadings(@DocumentID))) AND (DBO.RESPONSE.VENDOR_ID = @UnitID)";
                            
                            reader = cmd.ExecuteReader();
                            while (reader.Read())
                            {
                                m_Items.Add(new HeadingHierarchy((int)reader.GetSqlInt32(0), "Respond"
                                    , reader.GetSqlString(1).ToString(), reader.GetSqlString(2).ToString()
                                    , reader.GetSqlString(3).ToString(), reader.GetInt32(4), m_ProjectID, iUnitID, (int)reader.GetSqlInt32(5)));
                            }
                            // Closed before the history query reuses the command on the same
                            // connection.
                            reader.Close();

                            // Same shape as the response query but over RESPONSE_HISTORY, so the
                            // IDs are RESPONSE_HISTORY_ID and the rows are tagged ResponseHistory;
                            // HeadingResponseDetail uses that tag to load a ResponseHistory.
                            cmd.CommandText = @"
                            SELECT TOP(100)PERCENT DBO.RESPONSE_HISTORY.RESPONSE_HISTORY_ID,HEADING.NAME,
                            DBO.RESPONSE_HISTORY.TEXT AS RESPONSE,DBO.ATTACHMENT.NAME AS ATTACHMENT,
                            DBO.ATTACHMENT.ATTACHMENT_ID , DBO.RESPONSE_HISTORY.HEADING_ID FROM DBO.RESPONSE_HISTORY INNER JOIN 
                            DBO.ATTACHMENT ON DBO.RESPONSE_HISTORY.RESPONSE_HISTORY_ID = DBO.ATTACHMENT.RESPONSE_HISTORY_ID INNER JOIN 
                            DBO.HEADING ON DBO.RESPONSE_HISTORY.HEADING_ID = DBO.HEADING.HEADING_ID 
                            WHERE (HEADING.HEADING_ID IN ( SELECT HEADING_ID FROM GetSubHeadings(@DocumentID))) AND (DBO.RESPONSE_HISTORY.VENDOR_ID = @UnitID)";
                            
                            reader = cmd.ExecuteReader();
                            while (reader.Read())
                            {
                                m_Items.Add(new HeadingHierarchy((int)reader.GetSqlInt32(0), "ResponseHistory"
                                    , reader.GetSqlString(1).ToString(), reader.GetSqlString(2).ToString()
                                    , reader.GetSqlString(3).ToString(), reader.GetInt32(4), m_ProjectID, iUnitID, (int)reader.GetSqlInt32(5)));
                            }
                            reader.Close();
                        }

                        // Get Paragraph
                        cmd.CommandText = @"
                    SELECT TOP (100)PERCENT PARAGRAPH_DETAIL.PARAGRAPH_DETAIL_ID, HEADING.NAME , ATTACHMENT.NAME AS ATTACHMENT , ATTACHMENT.ATTACHMENT_ID ,HEADING.HEADING_ID
                    FROM HEADING INNER JOIN 
                    DBO.ATTACHMENT INNER JOIN  DBO.PARAGRAPH_DETAIL INNER JOIN 
                    DBO.PARAGRAPH ON DBO.PARAGRAPH_DETAIL.PARAGRAPH_ID = DBO.PARAGRAPH.PARAGRAPH_ID INNER JOIN 
                    DBO.PARAGRAPH_HEADING_LINK ON DBO.PARAGRAPH.PARAGRAPH_ID = DBO.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID ON 
                    DBO.ATTACHMENT.PARAGRAPH_DETAIL_ID = DBO.PARAGRAPH_DETAIL.PARAGRAPH_DETAIL_ID ON 
                    DBO.HEADING.HEADING_ID = DBO.PARAGRAPH_HEADING_LINK.HEADING_ID 
                    WHERE (HEADING.HEADING_ID IN ( SELECT HEADING_ID FROM GetSubHeadings(@DocumentID)))";

                        // Paragraph rows are added for every readable document whatever the user
                        // or approval status, and the query has no unit condition.
                        reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            // Paragraph rows take PARAGRAPH_DETAIL_ID as ID, '-' as the response
                            // text and unit 0, so their vendor flag is false.
                            m_Items.Add(new HeadingHierarchy((int)reader.GetSqlInt32(0)
                                , "Paragraph", reader.GetSqlString(1).ToString()
                                , "-", reader.GetSqlString(2).ToString(), (int)reader.GetSqlInt32(3),
                                m_ProjectID, 0, (int)reader.GetSqlInt32(4)));
                        }
                        reader.Close();

                        // Get Correspondence

                        if (User.isVendorUser(ContextUserID))
                        {
                            // Vendor users see correspondence for their unit when it was updated
                            // by a user of that unit or of a unit with UNIT_TYPE_ID 1. They also
                            // see rows with VENDOR_ID 1 that were updated by a user of their unit.
                            cmd.CommandText = @"SELECT DISTINCT dbo.HEADING.NAME, dbo.ATTACHMENT.NAME AS ATTACHMENTNAME, dbo.ATTACHMENT.ATTACHMENT_ID AS ATTACHMENTID , dbo.CORRESPOND.HEADING_ID
                        FROM dbo.HEADING INNER JOIN
                        dbo.CORRESPOND ON dbo.HEADING.HEADING_ID = dbo.CORRESPOND.HEADING_ID INNER JOIN
                        dbo.ATTACHMENT ON dbo.CORRESPOND.CORRESPOND_ID = dbo.ATTACHMENT.CORRESPOND_ID
                        WHERE (HEADING.HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings(@DocumentID))) 
                        AND ((((dbo.CORRESPOND.VENDOR_ID = @UnitID) AND ((dbo.CORRESPOND.UPDATE_USER_ID IN (SELECT USER_ID FROM dbo.[USER] WHERE (UNIT_ID = @UnitID)))OR(dbo.CORRESPOND.UPDATE_USER_ID IN (SELECT USER_ID FROM dbo.[USER] WHERE (UNIT_ID IN(SELECT UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = 1))))))
	                        OR((dbo.CORRESPOND.VENDOR_ID = 1) AND ((dbo.CORRESPOND.UPDATE_USER_ID IN (SELECT USER_ID FROM dbo.[USER] WHERE (UNIT_ID = @UnitID)))))))";
                        }
                        else // Project user
                        {
                            // Project users see correspondence for the unit when it was updated by
                            // users of units with UNIT_TYPE_ID 1. They also see rows with
                            // VENDOR_ID 1 that were either updated by a user of the unit or have
                            // RELEVANT_BUSINESSUNIT_ID equal to the unit.
                            cmd.CommandText = @"SELECT DISTINCT dbo.HEADING.NAME, dbo.ATTACHMENT.NAME AS ATTACHMENTNAME, dbo.ATTACHMENT.ATTACHMENT_ID AS ATTACHMENTID, dbo.CORRESPOND.HEADING_ID
                        FROM dbo.HEADING INNER JOIN
                        dbo.CORRESPOND ON dbo.HEADING.HEADING_ID = dbo.CORRESPOND.HEADING_ID INNER JOIN
                        dbo.ATTACHMENT ON dbo.CORRESPOND.CORRESPOND_ID = dbo.ATTACHMENT.CORRESPOND_ID
                        WHERE (dbo.HEADING.HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings(@DocumentID))) 
                        AND ((((dbo.CORRESPOND.VENDOR_ID = @UnitID) AND (dbo.CORRESPOND.UPDATE_USER_ID IN (SELECT USER_ID FROM dbo.[USER] WHERE (UNIT_ID IN(SELECT UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = 1))))))
	                        OR((dbo.CORRESPOND.VENDOR_ID = 1) AND ((dbo.CORRESPOND.UPDATE_USER_ID IN (SELECT USER_ID FROM dbo.[USER] WHERE (UNIT_ID = @UnitID)))))
	                        OR((dbo.CORRESPOND.VENDOR_ID = 1) AND RELEVANT_BUSINESSUNIT_ID = @UnitID))";
                        }


                        // Get Correspondence
                        reader = cmd.ExecuteReader();
                        // Both branches return the same four columns (heading name, attachment
                        // name, attachment id, heading id), so one read loop serves either query;
                        // DISTINCT collapses repeated combinations.
                        while (reader.Read())
                        {
                            // These rows have ID 0 and type Correspond, so HeadingResponseDetail
                            // returns only the heading name for them.
                            m_Items.Add(new HeadingHierarchy(0, "Correspond"
                                , reader.GetSqlString(0).ToString()
                                , "-", reader.GetSqlString(1).ToString(), reader.GetInt32(2),
                                m_ProjectID, 0, (int)reader.GetSqlInt32(3)));
                        }
                        reader.Close();
                        // Delivery attachments are added only when the approval status is past
                        // ResponseAward and iUnitID is the project's awarded vendor; both checks
                        // run again for each document.
                        if ((int)Project.GetApprovalStatus(m_ProjectID) > (int)Preferences.ApprovalStatus.ResponseAward && iUnitID == Project.GetAwardedVendorID(m_ProjectID))
                        {
                            // Get Delivery
                            System.Text.StringBuilder SQL = new System.Text.StringBuilder ();
                            // Selects attachments tied directly to a heading through
                            // ATTACHMENT.HEADING_ID under this document; the join keeps only
                            // headings that have such attachments.
                            SQL.Append(@"
                            SELECT HEADING.NAME , ATTACHMENT.NAME , ATTACHMENT.ATTACHMENT_ID , HEADING.HEADING_ID  FROM 
                            HEADING, ATTACHMENT WHERE 
                            HEADING.HEADING_ID = ATTACHMENT.HEADING_ID AND HEADING.HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings(@DocumentID))");
                            cmd.CommandText = SQL.ToString();
                            reader = cmd.ExecuteReader();
                            while (reader.Read())
                            {
                                m_Items.Add(new HeadingHierarchy(0, "Delivery"
                                    , reader.GetSqlString(0).ToString()
                                    , "-", reader.GetSqlString(1).ToString(), reader.GetInt32(2),
                                    m_ProjectID, 0, (int)reader.GetSqlInt32(3)));
                            }
                            reader.Close();
                        }
                    }
                    
                }

            }
            catch (Exception exc)
            {
                Debug.Trace(exc.Message);
            }
            finally
            {
                // Closes the connection on both success and failure.
                cmd.Connection.Close();
                cmd = null;
            }
            // The count covers all row types and all documents together; for example, 2 response
            // rows, 1 paragraph row and 3 correspondence rows give 6.
            return m_Items.Count;
        }
    }
}
