/*
 * Manages a list of Paragraph objects that it reads from and writes to the PARAGRAPH tables of a
 * SQL Server database. The list holds either the paragraphs of a project, optionally of one
 * paragraph type and narrowed by a ParagraphTreeFilter, or the paragraphs linked to one heading
 * through PARAGRAPH_HEADING_LINK. Constructors set m_ProjectID, m_ParagraphTypeID, m_HeadingID and
 * m_Filter; the Load overloads, Add, Remove and the ordering methods then read these, so they must
 * be set first. Public methods open their own connection from Globals.ConnectionString and pass a
 * SqlCommand to internal overloads, which assembly callers can also run inside their own
 * transaction. OrderUp, OrderDown and a successful Remove empty the in-memory list, so callers
 * reload afterwards.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Collections;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	/// <summary>
	/// A collection modal for procedures
	/// </summary>
	public class Paragraphs: BaseCollection
	{
		/// <summary>
		/// The paragraph items held in this collection
		/// </summary>
		public new Paragraph this[int index] 
		{
			// Casts whatever the base list holds at index to Paragraph; the loaders and Add
			// methods below only ever put Paragraph objects into m_Items.
			get 
			{ 
				return (Paragraph) m_Items[index];
			}
		}

		/// <summary>
		/// Looks the item up through the base collection and casts the result, so callers get a
		/// typed Paragraph instead of the base item.
		/// </summary>
		public new Paragraph ItemByID(string Name)
		{
			return (Paragraph) base.ItemByID(Name);	
		}

		/// <summary>
		/// Same typed lookup as the name overload, keyed by the numeric ID.
		/// </summary>
		public new Paragraph ItemByID(int ID)
		{
			return (Paragraph) base.ItemByID(ID);
		}

		/// <summary>
		/// The paragraph item being handled by this collection
		/// </summary>
		public int m_HeadingID;
		/// <summary>
		/// The paragraph type being handled by this collection
		/// </summary>
		public int m_ParagraphTypeID;
		/// <summary>
		/// True if filtering for specialist
		/// </summary>
		public bool isSpecialist;
		/// <summary>
		/// True if searching for library reviews
		/// </summary>
		public bool scheduledLibraryReview;
		/// <summary>
		/// The project ID to search in
		/// </summary>
		internal int m_ProjectID;
		/// <summary>
		/// The type of filter to apply
		/// </summary>
		internal ParagraphTreeFilter m_Filter = ParagraphTreeFilter.None;

        /// <summary>
        /// Project-scoped collection for one paragraph type. m_HeadingID 0 marks it as not tied to
        /// a heading, so Add(int, SqlCommand) returns null and Remove skips the link delete. With
        /// Preload, Load() runs with m_Filter still None.
        /// </summary>
        public Paragraphs(int iUserContextID, int iParagraphTypeID, int iProjectID, bool Preload) : base(iUserContextID)
        {
            m_HeadingID = 0;
            m_ParagraphTypeID = iParagraphTypeID;
            m_ProjectID = iProjectID;
            if (Preload)
            {
                this.Load();
            }
        }

        /// <summary>
        /// Same as the constructor above, except that m_Filter selects which query Load(SqlCommand)
        /// builds.
        /// </summary>
        public Paragraphs(int iUserContextID, int iParagraphTypeID, int iProjectID, ParagraphTreeFilter Filter, bool Preload) : base(iUserContextID)
        {
            m_HeadingID = 0;
            m_ParagraphTypeID = iParagraphTypeID;
            m_ProjectID = iProjectID;
            m_Filter = Filter;
            if (Preload)
            {
                this.Load();
            }
        }

        /// <summary>
        /// m_ParagraphTypeID -1 makes every Load query drop its paragraph type condition, so
        /// paragraphs of all types in the project are returned.
        /// </summary>
        public Paragraphs(int iUserContextID, int iProjectID, ParagraphTreeFilter Filter, bool Preload) : base(iUserContextID)
        {
            m_HeadingID = 0;
            m_ParagraphTypeID = -1;
            m_ProjectID = iProjectID;
            m_Filter = Filter;
            if (Preload)
            {
                this.Load();
            }
        }

        /// <summary>
        /// Heading-scoped collection created through the base parameterless constructor, so no user
        /// context ID is passed. Preload loads every paragraph linked to the heading in SORT_ORDER,
        /// whatever its project.
        /// </summary>
        public Paragraphs(int iHeadingID, bool bPreload)
        {
            m_HeadingID = iHeadingID;
            if (bPreload)
            {
                this.Load(iHeadingID);
            }
        }

        /// <summary>
        /// Like the previous constructor, but preloading keeps only linked paragraphs whose
        /// PROJECT_ID equals ProjectID.
        /// </summary>
        public Paragraphs(int iHeadingID ,int ProjectID, bool bPreload)
        {
            m_HeadingID = iHeadingID;
            m_ProjectID = ProjectID;
            if (bPreload)
            {
                this.Load(iHeadingID, ProjectID);
            }
        }

        /// <summary>
        /// Sets the heading only; nothing is read until a Load overload or an Add call.
        /// </summary>
        public Paragraphs(int iHeadingID)
        {
            m_HeadingID = iHeadingID;
        }

		public Paragraphs() 
        {
		
        }

        /// <summary>
        /// Purges every paragraph that no PARAGRAPH_HEADING_LINK row refers to, along with its
        /// dependent rows, in one serializable transaction, so either the whole purge commits or
        /// none of it does. Child rows go first because each filter reaches them through the
        /// parent. Detail history is found via PARAGRAPH_DETAIL.TRACKID, so it must be deleted
        /// before the details. Paragraph history is found via PARAGRAPH.TRACKID, so it must be
        /// deleted before the paragraphs.
        /// </summary>
        public static void DeleteUnused()
        {
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                SqlTransaction trans = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);

                cmd.Transaction = trans;

                // Remove attacments from unused paragraphs
                cmd.CommandText = @"DELETE FROM  dbo.ATTACHMENT
	                WHERE     (PARAGRAPH_DETAIL_ID IN (SELECT  PARAGRAPH_DETAIL_ID FROM  dbo.PARAGRAPH_DETAIL
		                WHERE      (PARAGRAPH_ID IN (SELECT     PARAGRAPH_ID FROM dbo.PARAGRAPH
			                WHERE      (PARAGRAPH_ID NOT IN (SELECT DISTINCT PARAGRAPH_ID FROM  dbo.PARAGRAPH_HEADING_LINK))))))";
                cmd.ExecuteNonQuery();
                
                //Remove paragraph history from unused paragraphs
                cmd.CommandText = @"DELETE FROM PARAGRAPH_DETAIL_HISTORY WHERE TRACKID IN (SELECT  TRACKID FROM  dbo.PARAGRAPH_DETAIL
		                WHERE      (PARAGRAPH_ID IN (SELECT     PARAGRAPH_ID FROM dbo.PARAGRAPH
			                WHERE      (PARAGRAPH_ID NOT IN (SELECT DISTINCT PARAGRAPH_ID FROM  dbo.PARAGRAPH_HEADING_LINK)))))";
                cmd.ExecuteNonQuery();

                // Remove paragraph details from unused paragraphs
                cmd.CommandText = @"DELETE FROM  dbo.PARAGRAPH_DETAIL
		                WHERE      (PARAGRAPH_ID IN (SELECT     PARAGRAPH_ID FROM dbo.PARAGRAPH
			                WHERE      (PARAGRAPH_ID NOT IN (SELECT DISTINCT PARAGRAPH_ID FROM  dbo.PARAGRAPH_HEADING_LINK))))";
                cmd.ExecuteNonQuery();

                // Paragraph history is matched through the TRACKID of the unused paragraphs, which
                // still exist at this point; this step must run before they are deleted.
                cmd.CommandText = @"DELETE FROM  dbo.PARAGRAPH_HISTORY
		                WHERE      (TRACKID IN (SELECT TRACKID FROM dbo.PARAGRAPH
			                WHERE      (PARAGRAPH_ID NOT IN (SELECT DISTINCT PARAGRAPH_ID FROM  dbo.PARAGRAPH_HEADING_LINK))))";
                cmd.ExecuteNonQuery();

                // Remove unused paragraphs
                cmd.CommandText = @"DELETE FROM dbo.PARAGRAPH
			                WHERE      (PARAGRAPH_ID NOT IN (SELECT DISTINCT PARAGRAPH_ID FROM  dbo.PARAGRAPH_HEADING_LINK))";
                cmd.ExecuteNonQuery();
                
                // Remove orphaned history, types and groups
                cmd.CommandText = "DELETE FROM PARAGRAPH_HISTORY WHERE TRACKID NOT IN (SELECT TRACKID FROM PARAGRAPH)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "DELETE FROM PARAGRAPH_DETAIL_HISTORY WHERE TRACKID NOT IN (SELECT TRACKID FROM PARAGRAPH_DETAIL)";
                cmd.ExecuteNonQuery();

                // Types with no paragraph left are deleted before groups, because the group sweep
                // checks PARAGRAPH_TYPE and would otherwise still see those types. This step also
                // removes types that have no paragraphs at all.
                cmd.CommandText = "DELETE FROM PARAGRAPH_TYPE WHERE PARAGRAPH_TYPE_ID NOT IN (SELECT PARAGRAPH_TYPE_ID FROM PARAGRAPH)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "DELETE FROM PARAGRAPH_GROUP WHERE PARAGRAPH_GROUP_ID NOT IN (SELECT PARAGRAPH_GROUP_ID FROM PARAGRAPH_TYPE)";
                cmd.ExecuteNonQuery();
                cmd.Transaction.Commit();
            }
            catch (System.Exception ex)
            {
                // Undoes every delete above. cmd.CommandText still holds the statement that
                // failed, and that text goes into the message.
                cmd.Transaction.Rollback();
                throw new System.Exception(string.Format("Could not delete unused library items: {0}", cmd.CommandText), ex);

            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

        }

        /// <summary>
        /// Replaces the list and returns its count. The Heading object is used here only for its
        /// ProjectID, which limits the links to paragraphs of that project whose type has DELIVER =
        /// 1. A paragraph linked more than once to the heading is added once per link row.
        /// </summary>
        public int LoadProcedureByHeading(int iHeadingID)
        {
            // Load the deliverable paragraphs of the heading's project that are linked to this heading
            Heading heading = new Heading(iHeadingID, "");
            int iProjectID = heading.ProjectID;

            this.Clear();
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                StringBuilder sql = new StringBuilder();

                sql.AppendFormat("SELECT PARAGRAPH_ID FROM dbo.PARAGRAPH_HEADING_LINK WHERE PARAGRAPH_ID IN " +
                " (SELECT A.PARAGRAPH_ID FROM PARAGRAPH A, PARAGRAPH_TYPE B WHERE A.PARAGRAPH_TYPE_ID=B.PARAGRAPH_TYPE_ID " +
                "AND B.DELIVER=1  AND A.PROJECT_ID={0}) AND HEADING_ID={1}  ", iProjectID, iHeadingID);

                cmd.CommandText = sql.ToString();
                SqlDataReader sqlReader = cmd.ExecuteReader();
                while (sqlReader.Read())
                {
                    m_Items.Add(new Paragraph((int)sqlReader.GetSqlInt32(0), m_UserContextID));
                }
                sqlReader.Close();
            }
            catch (System.Exception e)
            {
                // Wraps any error with the SQL text as its message; the finally block still closes
                // the connection.
                throw new System.Exception(cmd.CommandText, e);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return m_Items.Count;
        }

 		/// <summary>
 		/// Public entry point that runs Add(Paragraph, SqlCommand) inside its own serializable
 		/// transaction. It commits when that call returns true and rolls back on false or on an
 		/// exception, which is rethrown unchanged.
 		/// </summary>
 		public bool Add(Paragraph CopyParagraph)
		{
            SqlConnection Conn = new SqlConnection();
            Conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = Conn;
            Conn.Open();

            SqlTransaction trans = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);

            cmd.Transaction = trans;
            
            bool result = false;

			try
			{
                result = Add(CopyParagraph, cmd);
                if (result)
                {
                    cmd.Transaction.Commit();
                }
                else
                {
                    cmd.Transaction.Rollback();
                }
			}
			catch 
			{
				cmd.Transaction.Rollback();
				throw;				
			}
			finally
			{
				cmd.Connection.Close();
				cmd.Dispose();
                Conn.Close();
                cmd = null;
                Conn = null;

			}

			return result;
		}

        /// <summary>
        /// Moves an existing paragraph into this collection's type by rewriting its
        /// PARAGRAPH_TYPE_ID to m_ParagraphTypeID, then appends the same object to the list. It
        /// uses cmd as given, so it joins the caller's connection and transaction. It returns true
        /// whenever the update does not throw, even when no row has that ID.
        /// </summary>
        internal bool Add(Paragraph CopyParagraph, SqlCommand cmd)
		{
			cmd.CommandText = string.Format(	"UPDATE PARAGRAPH SET PARAGRAPH_TYPE_ID = {0} WHERE PARAGRAPH_ID = {1}", m_ParagraphTypeID, CopyParagraph.ID); 


			cmd.ExecuteNonQuery();
            m_Items.Add(CopyParagraph);
            return true;
		}

		/// <summary>
		/// Links an existing paragraph to m_HeadingID and appends it to the list, using the
		/// caller's command and connection. When the collection has no heading it returns null
		/// without running any query. A second link of the same paragraph to the same heading is
		/// refused with the localized ParagraphHeadingLink.Duplicated text.
		/// </summary>
		public Paragraph Add(int iParagraphID, SqlCommand cmd)
		{
			// Adds a procedure by id to be linked to the project
			if (m_HeadingID != 0)
			{
				try
				{
					// Check if procedure allready exsists
					cmd.CommandText = string.Format("SELECT COUNT(PARAGRAPH_HEADING_LINK_ID) FROM PARAGRAPH_HEADING_LINK WHERE PARAGRAPH_ID = {0} AND HEADING_ID ={1}", iParagraphID, m_HeadingID); 
					// A count above 0 means this paragraph and heading are already linked; that
					// case is rejected in the else branch.
					int iCount = System.Convert.ToInt32(cmd.ExecuteScalar());
					if (iCount == 0)
					{

						// The new link is placed last: with 3 links already under the heading, its
						// SORT_ORDER becomes 4.
						cmd.CommandText = string.Format(	"SELECT COUNT(PARAGRAPH_HEADING_LINK_ID) FROM PARAGRAPH_HEADING_LINK WHERE HEADING_ID = {0}", m_HeadingID);
						int iSortID = System.Convert.ToInt32(cmd.ExecuteScalar());
						iSortID += 1;

						// PARAGRAPH_SELECTED is 1 when the heading's HEADING_SELECTION_ID is 1.
						// Otherwise it comes from the project's approval status: 6 or above
						// selects the paragraph, while a lower or missing status (ISNULL gives 0)
						// leaves it unselected. Example: selection 0 and status 7 give 1.
						cmd.CommandText = string.Format("SELECT HEADING_SELECTION_ID FROM HEADING WHERE HEADING_ID = {0}", m_HeadingID); 
						int iPara_Seld = System.Convert.ToInt32(cmd.ExecuteScalar());	

						if (iPara_Seld != 1)
						{
							cmd.CommandText = string.Format("SELECT ISNULL(PROJECT.APPROVAL_STATUS_ID, 0) FROM PROJECT WHERE PROJECT_ID = (SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = {0})", m_HeadingID); 
							int iProjectStatus = System.Convert.ToInt32(cmd.ExecuteScalar());	
							if (iProjectStatus < 6)
								iPara_Seld = 0;
							else
								iPara_Seld = 1;
						}

						// The other link columns get fixed starting values: ORDER_OF 1, TIME_TO
						// and COST_TO 0, an empty DESCRIPTION, and UPDATE_TIME from the SQL text
						// in Globals.SqlTimeZoneOffset.
						cmd.CommandText = string.Format("INSERT INTO PARAGRAPH_HEADING_LINK (HEADING_ID, PARAGRAPH_ID,ORDER_OF, USER_ID, UPDATE_TIME, TIME_TO,DESCRIPTION,COST_TO, PARAGRAPH_SELECTED, SORT_ORDER) VALUES({0}, {1},1,{2}, " + Globals.SqlTimeZoneOffset + ",0,'',0,{3}, {4})", m_HeadingID, iParagraphID, base.ContextUserID, iPara_Seld, iSortID); 
						
						cmd.ExecuteNonQuery();

						// Now get the name and return it to the page as a procedure
						cmd.CommandText = string.Format("SELECT PARAGRAPH_ID, NAME FROM PARAGRAPH WHERE PARAGRAPH_ID={0}", iParagraphID); 
						SqlDataReader sqlReader = cmd.ExecuteReader();
						if (sqlReader.Read())
						{
							m_Items.Add(new Paragraph((int) sqlReader.GetSqlInt32(0), this.ContextUserID));
						}
						sqlReader.Close();
					}
					else
					{
						throw new Exception(Globals.GetBasePageString("ParagraphHeadingLink.Duplicated"));
					}
				}
				catch (System.Exception e)
				{
					// Only the message is passed on, so callers see the duplicate text directly
					// but lose the original exception type and stack.
					throw new Exception(e.Message);
				}
			}

			else
				return null;


            // Returns the last list item, which is the paragraph just added when its row was read.
            if (m_Items.Count > 0)
                return (Paragraph)m_Items[m_Items.Count - 1];
            else
                return null;
		}



        /// <summary>
        /// Opens its own connection, without a transaction, and reports whether Add(int,
        /// SqlCommand) returned a paragraph. The result is false when the collection has no heading
        /// or the list is still empty afterwards; other failures throw.
        /// </summary>
        public bool Add(int iParagraphID)
        {
            // Adds a procedure by id to be linked to the project
            bool result = false;
            SqlConnection Conn = new SqlConnection();
            Conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = Conn;
            Conn.Open();

            try
            {
                if (this.Add(iParagraphID, cmd) != null)
                    result = true;
            }
            catch (System.Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                Conn.Close();
                cmd.Dispose();
            }
            return result;
        }

		/// <summary>
		/// Inserts a new paragraph of m_ParagraphTypeID into m_ProjectID, named with the localized
		/// Paragraph.New text, and returns the appended object. A type ID of 0 returns null without
		/// touching the database.
		/// </summary>
		public Paragraph Add()
		{
			// Adds a new paragraph of the current type to the project
			if (m_ParagraphTypeID !=0)
			{
				SqlConnection Conn = new SqlConnection();
				Conn.ConnectionString = Globals.ConnectionString;
				SqlCommand cmd = new SqlCommand();
				cmd.Connection = Conn;
				Conn.Open();

				try
				{
					// Single quotes in the localized name are doubled so it stays one SQL string
					// literal. The repeated {0} puts the context user into both UPDATE_USER_ID and
					// SPECIALIST_USER_ID. The row starts with version 1, TRACKID 0, EDITABLE 1,
					// frequency 1 and status 1.
					cmd.CommandText = @"INSERT INTO PARAGRAPH (VERSION_ID, NAME, UPDATE_USER_ID, UPDATE_TIME,PROJECT_ID, TRACKID, EDITABLE, FREQUENCY_ID, PARAGRAPH_TYPE_ID, SPECIALIST_USER_ID, PARAGRAPH_STATUS_ID) VALUES(1,'" + Globals.GetBasePageString("Paragraph.New").Replace("'", "''") + "',{0}," + Globals.SqlTimeZoneOffset + ",{1},0,1,1,{2},{0}, 1)"; 
					cmd.CommandText = string.Format(cmd.CommandText, base.ContextUserID, m_ProjectID, m_ParagraphTypeID); 

					cmd.ExecuteNonQuery();

					// @@IDENTITY returns the last identity value created in this session on this
					// connection, which is read here as the new PARAGRAPH_ID.
					cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL"; 

					int iParagraphID = System.Convert.ToInt32(cmd.ExecuteScalar().ToString());
                    Paragraph newPara = new Paragraph(iParagraphID, ContextUserID);
                    // The row was inserted with TRACKID 0; the in-memory paragraph's TrackID is
                    // then set to its own new ID.
                    newPara.TrackID = iParagraphID;
					m_Items.Add(newPara);
				}
				catch (System.Exception e)
				{
					// The thrown message is whichever SQL text was last assigned, which identifies
					// the step that failed.
					throw new System.Exception(cmd.CommandText, e);
				}

				Conn.Close();
				cmd.Dispose();

				if (m_Items.Count > 0)
					return (Paragraph) m_Items[m_Items.Count-1];
				else
					return null;
			}
			else
				return null;
		}

        /// <summary>
        /// Returns true only when no PARAGRAPH_HEADING_LINK row still references the paragraph. It
        /// uses its own connection, so inside Remove it already sees the link that Remove has just
        /// deleted, because that delete ran outside any transaction.
        /// </summary>
        public bool isRemoveable(int iID)
        {
            int iLinkCount = -1;

            SqlConnection Conn = new SqlConnection();
            Conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = Conn;
            Conn.Open();

            try
            {
                cmd.CommandText = string.Format(
                    "SELECT COUNT(PARAGRAPH_HEADING_LINK_ID) FROM PARAGRAPH_HEADING_LINK " +
                        "WHERE PARAGRAPH_ID = {0}", iID);
                iLinkCount = System.Convert.ToInt32(cmd.ExecuteScalar());

            }
            catch (System.Exception e)
            {
                throw new System.Exception(cmd.CommandText, e);
            }
                       
            cmd.Connection.Close();
            cmd.Dispose();

            Conn.Close();

            cmd = null;
            Conn = null;

            return (iLinkCount == 0);

        }

        /// <summary>
        /// Moves the paragraph one place earlier among m_HeadingID's links, inside one transaction.
        /// The SORT_ORDER values are first renumbered to 0..n-1 in their current order, so gaps or
        /// duplicates cannot turn the swap into a no-op. Then the paragraph and the one before it
        /// exchange values. Example: orders 5, 5, 9 become 0, 1, 2, and moving the third item up
        /// gives it 1 and the second item 2. The first item stays in place, but the renumbering
        /// still commits.
        /// </summary>
        public void OrderUp(int iProcedureID)
        {
            //Get the two items from the database and swap their order

            // List to store Order stuff in for swapping and updating
            SqlConnection Conn = new SqlConnection();
            Conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = Conn;
            Conn.Open();
            cmd.Transaction = Conn.BeginTransaction();

            ArrayList procs = new ArrayList();
            try
            {
                // Sort the table so that we have all the procedures in the correct order
                cmd.CommandText = string.Format("SELECT PARAGRAPH_HEADING_LINK_ID, PARAGRAPH_ID, SORT_ORDER FROM PARAGRAPH_HEADING_LINK WHERE HEADING_ID = {0} ORDER BY SORT_ORDER ASC", m_HeadingID);

                System.Data.SqlClient.SqlDataReader sqlReader = cmd.ExecuteReader();
                while (sqlReader.Read())
                {
                    procs.Add(new procOrder(sqlReader.GetInt32(0), sqlReader.GetInt32(1), sqlReader.GetInt32(2)));
                }
                sqlReader.Close();

                // Setup a temporary order value so that we can fake sort by swapping order
                for (int i = 0; i < procs.Count; i++)
                {
                    // Writes the list index as SORT_ORDER, matching on both the paragraph ID and
                    // the link ID so that only this link row changes.
                    cmd.CommandText = string.Format("UPDATE PARAGRAPH_HEADING_LINK SET SORT_ORDER = {0} WHERE PARAGRAPH_ID = {1} AND PARAGRAPH_HEADING_LINK_ID = {2}", i, ((procOrder)procs[i]).ProcedureID, ((procOrder)procs[i]).ProcedureLinkID);
                    cmd.ExecuteNonQuery();
                }
                procs.Clear();

                // We now have a clean list of procedures that is sorted into the correct order so lets
                // start swapping them.
                cmd.CommandText = string.Format("SELECT PARAGRAPH_HEADING_LINK_ID, PARAGRAPH_ID, SORT_ORDER FROM PARAGRAPH_HEADING_LINK WHERE HEADING_ID = {0} ORDER BY SORT_ORDER ASC", m_HeadingID);

                // This second read means each Order value now equals its list index.
                sqlReader = cmd.ExecuteReader();
                while (sqlReader.Read())
                {
                    procs.Add(new procOrder(sqlReader.GetInt32(0), sqlReader.GetInt32(1), sqlReader.GetInt32(2)));
                }
                sqlReader.Close();

                for (int i = 0; i < procs.Count; i++)
                {
                    // Am I the procedure to be swapped
                    if (((procOrder)procs[i]).ProcedureID == iProcedureID)
                    {
                        // Make sure that we dont run out of array bounds
                        if (i != 0)
                        {
                            // Update the item before with our order
                            cmd.CommandText = string.Format("UPDATE PARAGRAPH_HEADING_LINK SET SORT_ORDER = {0} WHERE PARAGRAPH_ID = {1} AND PARAGRAPH_HEADING_LINK_ID = {2}", ((procOrder)procs[i - 1]).Order, ((procOrder)procs[i]).ProcedureID, ((procOrder)procs[i]).ProcedureLinkID);
                            // Our link takes the previous link's value (i - 1 after renumbering);
                            // the next statement gives that link our value i.
                            cmd.ExecuteNonQuery();

                            // Update our order with that of the one swapped above
                            cmd.CommandText = string.Format("UPDATE PARAGRAPH_HEADING_LINK SET SORT_ORDER = {0} WHERE PARAGRAPH_ID = {1} AND PARAGRAPH_HEADING_LINK_ID = {2}", ((procOrder)procs[i]).Order, ((procOrder)procs[i - 1]).ProcedureID, ((procOrder)procs[i - 1]).ProcedureLinkID);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }

                cmd.Transaction.Commit();
                // The list is emptied rather than reordered, so callers reload with a heading Load
                // to see the new order.
                m_Items.Clear();
            }
            // An error is passed on uncommitted, and Close below rolls the whole move back.
            finally
            {
                Conn.Close();
                cmd = null;
                Conn = null;
            }
        }

        /// <summary>
        /// Mirrors OrderUp: after the same renumbering, the paragraph swaps SORT_ORDER with the
        /// link after it. The last item (i = Count - 1) is left in place.
        /// </summary>
        public void OrderDown(int iProcedureID)
        {
            //Get the two items from the database and swap their order

            // List to store Order stuff in for swapping and updating
            SqlConnection Conn = new SqlConnection();
            Conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = Conn;
            Conn.Open();
            cmd.Transaction = Conn.BeginTransaction();

            ArrayList procs = new ArrayList();
            try
            {
                // Sort the table so that we have all the procedures in the correct order
                cmd.CommandText = string.Format("SELECT PARAGRAPH_HEADING_LINK_ID, PARAGRAPH_ID, SORT_ORDER FROM PARAGRAPH_HEADING_LINK WHERE HEADING_ID = {0} ORDER BY SORT_ORDER ASC", m_HeadingID);

                System.Data.SqlClient.SqlDataReader sqlReader = cmd.ExecuteReader();
                while (sqlReader.Read())
                {
                    procs.Add(new procOrder(sqlReader.GetInt32(0), sqlReader.GetInt32(1), sqlReader.GetInt32(2)));
                }
                sqlReader.Close();

                // Setup a temporary order value so that we can fake sort by swapping order
                for (int i = 0; i < procs.Count; i++)
                {
                    cmd.CommandText = string.Format("UPDATE PARAGRAPH_HEADING_LINK SET SORT_ORDER = {0} WHERE PARAGRAPH_ID = {1} AND PARAGRAPH_HEADING_LINK_ID = {2}", i, ((procOrder)procs[i]).ProcedureID, ((procOrder)procs[i]).ProcedureLinkID);
                    cmd.ExecuteNonQuery();
                }
                procs.Clear();

                // We now have a clean list of procedures that is sorted into the correct order so lets
                // start swapping them.
                cmd.CommandText = string.Format("SELECT PARAGRAPH_HEADING_LINK_ID, PARAGRAPH_ID, SORT_ORDER FROM PARAGRAPH_HEADING_LINK WHERE HEADING_ID = {0} ORDER BY SORT_ORDER ASC", m_HeadingID);

                sqlReader = cmd.ExecuteReader();
                while (sqlReader.Read())
                {
                    procs.Add(new procOrder(sqlReader.GetInt32(0), sqlReader.GetInt32(1), sqlReader.GetInt32(2)));
                }
                sqlReader.Close();

                for (int i = 0; i < procs.Count; i++)
                {
                    // Am I the procedure to be swapped
                    if (((procOrder)procs[i]).ProcedureID == iProcedureID)
                    {
                        // Make sure that we dont run out of array bounds
                        if (i <= procs.Count - 2)
                        {
                            // Update the item with the order of the one after
                            cmd.CommandText = string.Format("UPDATE PARAGRAPH_HEADING_LINK SET SORT_ORDER = {0} WHERE PARAGRAPH_ID = {1} AND PARAGRAPH_HEADING_LINK_ID = {2}", ((procOrder)procs[i + 1]).Order, ((procOrder)procs[i]).ProcedureID, ((procOrder)procs[i]).ProcedureLinkID);
                            // Example: at index 2 of 5 links, this link gets 3 and the next link
                            // gets 2.
                            cmd.ExecuteNonQuery();

                            // Update the one after with our order
                            cmd.CommandText = string.Format("UPDATE PARAGRAPH_HEADING_LINK SET SORT_ORDER = {0} WHERE PARAGRAPH_ID = {1} AND PARAGRAPH_HEADING_LINK_ID = {2}", ((procOrder)procs[i]).Order, ((procOrder)procs[i + 1]).ProcedureID, ((procOrder)procs[i + 1]).ProcedureLinkID);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }

                cmd.Transaction.Commit();
                m_Items.Clear();
            }
            // An error is passed on uncommitted, and Close below rolls the whole move back.
            finally
            {
                Conn.Close();
                cmd = null;
                Conn = null;
            }
        }


        /// <summary>
        /// structure to use in swapping the orders around
        /// </summary>
        internal struct procOrder
        {
            /// <summary>
            /// One link row as read by the ordering queries: link ID, paragraph ID and SORT_ORDER,
            /// in the same order as the selected columns.
            /// </summary>
            public int ProcedureLinkID, ProcedureID, Order;
            public procOrder(int iProcedureLinkID, int iProcedureID, int iOrder)
            {
                ProcedureLinkID = iProcedureLinkID;
                ProcedureID = iProcedureID;
                Order = iOrder;
            }
        }

		/// <summary>
		/// Returns true when at least one PROCEDURE_LINK row has iID as its PROCEDURE_ID; query
		/// errors are rethrown with the SQL text.
		/// </summary>
		public bool isProcedureLink(int iID)
		{
			int iLinkCount = 0;

			SqlConnection Conn = new SqlConnection();
			Conn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = Conn;
			Conn.Open();

			try
			{
                cmd.CommandText = string.Format(
                    "SELECT COUNT(PROCEDURE_LINK_ID) FROM PROCEDURE_LINK " +
                        "WHERE PROCEDURE_ID = {0}", iID);
                iLinkCount = System.Convert.ToInt32(cmd.ExecuteScalar());

			}
			catch (System.Exception e)
			{
				throw new System.Exception(cmd.CommandText, e);
			}
						
			cmd.Connection.Close();
			cmd.Dispose();
			Conn.Close();
            cmd = null;
            Conn = null;
            if (iLinkCount == 0)
                return false;
            else
                return true;
		}

		/// <summary>
		/// Unlinks a paragraph from the heading and, when nothing else links to it, deletes it
		/// together with its attachments, details and history. The statements run without a
		/// transaction, so each one takes effect as it runs. On success the list is cleared;
		/// otherwise m_StatusMessage gets the localized Paragraph.RemoveInUse text and false is
		/// returned.
		/// </summary>
		public bool Remove(int iID)
		{
			// Deletes a paragraph and all its details
			bool result = false;

			SqlConnection Conn = new SqlConnection();
			Conn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = Conn;
			Conn.Open();

			try
			{
				int i = 0;

				// Delete the link to the heading
				if (m_HeadingID != 0)
				{
					cmd.CommandText = string.Format("DELETE FROM PARAGRAPH_HEADING_LINK WHERE(PARAGRAPH_ID = {0} AND HEADING_ID = {1})", iID, m_HeadingID);
					i = cmd.ExecuteNonQuery();
				}

				// Check project ID, if it is not 0 then only remove if it is removeable this stops
				// stuff that is removed from the library from being removed from the projects.
				cmd.CommandText = string.Format("SELECT ISNULL(PROJECT_ID, 0) FROM PARAGRAPH WHERE PARAGRAPH_ID = {0}", iID); 
				// ISNULL maps a NULL project to 0. A missing paragraph row also gives 0, because
				// Convert.ToInt32 turns a null scalar into 0.
				int iProjectID = System.Convert.ToInt32(cmd.ExecuteScalar());	

				// With a heading set, the paragraph is deleted only when it belongs to a project
				// (PROJECT_ID above 0) and has no links left; without a heading, having no links
				// is enough. So a paragraph with PROJECT_ID 0 is only ever unlinked from a
				// heading, never deleted through one.
				if (((this.m_HeadingID != 0) && (iProjectID > 0) &&  isRemoveable(iID)) || 
					((this.m_HeadingID == 0) && (isRemoveable(iID))))
				{
					// Remove the resources attached to the prodecure
					cmd.CommandText = string.Format("DELETE FROM ATTACHMENT WHERE PARAGRAPH_DETAIL_ID IN (SELECT PARAGRAPH_DETAIL_ID FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_ID = {0})", iID); 
					i = cmd.ExecuteNonQuery();

					// Remove the history
                    cmd.CommandText = string.Format("DELETE FROM PARAGRAPH_DETAIL_HISTORY WHERE TRACKID IN (SELECT TRACKID FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_ID = {0})", iID); 
					i = cmd.ExecuteNonQuery();

					// Remove the steps attached to the procedure
                    cmd.CommandText = string.Format("DELETE FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_DETAIL_ID IN (SELECT PARAGRAPH_DETAIL_ID FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_ID = {0})", iID); 
					i = cmd.ExecuteNonQuery();

					// Remove the history
					cmd.CommandText = "DELETE FROM PARAGRAPH_HISTORY WHERE TRACKID = (SELECT TRACKID FROM PARAGRAPH WHERE PARAGRAPH_ID = " + iID.ToString() + ")"; 
					i = cmd.ExecuteNonQuery();


					// And now delete the procedure itself
					cmd.CommandText = "DELETE FROM PARAGRAPH WHERE(PARAGRAPH_ID = " + iID.ToString() + ")"; 
					i = cmd.ExecuteNonQuery();

				}

				// Work out if we deleted the paragraph successfully
				if (i == 1)
				{
					// i holds the row count of the last statement that ran: the paragraph delete,
					// or the link delete when the paragraph was only unlinked. So removing exactly
					// one link also counts as success, while 0 (no link removed and no deletion)
					// leads to the in-use message.
					base.Clear();
					result = true;
				}
				else
				{
					m_StatusMessage = Globals.GetBasePageString("Paragraph.RemoveInUse"); 
				}
			}
			catch (System.Exception e)
			{
				throw new System.Exception(cmd.CommandText, e);
			}
			finally
			{
				cmd.Connection.Close();
				cmd.Dispose();
				Conn.Close();
				cmd = null;
				Conn = null;
			}

			return result;
		}

		/// <summary>
		/// Opens a connection for Load(SqlCommand) and closes it in all cases; errors pass through
		/// unchanged.
		/// </summary>
		public int Load()
		{
			//Loads the paragraphs for this collection
			SqlConnection Conn = new SqlConnection();
			Conn.ConnectionString = Globals.ConnectionString;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = Conn;
			Conn.Open();
			int result =0;
			try
			{
				result = this.Load(cmd);
			}
			catch
			{
				throw;
			}
			finally
			{
				cmd.Connection.Close();
				cmd.Dispose();
			}

			return (result);

		}

		/// <summary>
		/// Returns the PARAGRAPH_HEADING_LINK_ID joining paragraphID to headingID. It returns 0
		/// when paragraphID is 0, when no link exists or when the query fails. If several rows
		/// match, the last one read is returned.
		/// </summary>
		public int HeadingLinkID(int paragraphID, int headingID)
		{
			if (paragraphID != 0)
			{
				SqlConnection Conn = new SqlConnection();
				Conn.ConnectionString = Globals.ConnectionString;
				SqlCommand cmd = new SqlCommand();
				cmd.Connection = Conn;
				Conn.Open();
				
				try
				{
					cmd.CommandText = "SELECT PARAGRAPH_HEADING_LINK_ID FROM PARAGRAPH_HEADING_LINK WHERE HEADING_ID='" +
						headingID + "' AND PARAGRAPH_ID='" + 
						paragraphID + "'";

					
					System.Data.SqlClient.SqlDataReader sqlReader = cmd.ExecuteReader();
					int iLinkID = 0;
					while (sqlReader.Read())
					{
						iLinkID = (int)sqlReader.GetSqlInt32(0);
					}
					sqlReader.Close();
					Conn.Close();
					cmd = null;
					Conn = null;
					return iLinkID;
				}
				catch
				{
					Conn.Close();
					cmd = null;
					Conn = null;
					return 0;
				}
			}
			else
				return 0;
		}

        /// <summary>
        /// The condition on PARAGRAPH that a library tree filter selects, its values added to cmd as parameters:
        /// ALL and the library a document takes from: every paragraph of the project (0 = the library); OWNER: those
        /// the user is specialist of, or of one of their languages; DETAIL_APPROVAL: those with a language under
        /// construction (status 1) that the user is specialist of; FINAL_APPROVAL: the user's paragraphs under
        /// construction; SCHEDULED_REVIEWS: the user's paragraphs whose review period has run out since their update.
        /// </summary>
        internal static string FilterCondition(SqlCommand cmd, ParagraphTreeFilter filter, int iProjectID, int iUserID)
        {
            // Both parameters are added on every call without clearing the collection, so cmd must
            // not already hold @ProjectID or @UserID. Reusing one command for a second
            // Load(SqlCommand) would add them twice.
            cmd.Parameters.AddWithValue("@ProjectID", iProjectID);
            cmd.Parameters.AddWithValue("@UserID", iUserID);
            switch (filter)
            {
                case ParagraphTreeFilter.OWNER:
                    return "PARAGRAPH.PROJECT_ID = @ProjectID AND (PARAGRAPH.SPECIALIST_USER_ID = @UserID OR PARAGRAPH.PARAGRAPH_ID IN (SELECT PARAGRAPH_ID FROM PARAGRAPH_DETAIL WHERE SPECIALIST_USER_ID = @UserID))";
                case ParagraphTreeFilter.DETAIL_APPROVAL:
                    return "PARAGRAPH.PROJECT_ID = @ProjectID AND PARAGRAPH.PARAGRAPH_ID IN (SELECT PARAGRAPH_ID FROM PARAGRAPH_DETAIL WHERE PARAGRAPH_STATUS_ID = 1 AND SPECIALIST_USER_ID = @UserID)";
                case ParagraphTreeFilter.FINAL_APPROVAL:
                    return "PARAGRAPH.PROJECT_ID = @ProjectID AND PARAGRAPH.PARAGRAPH_STATUS_ID = 1 AND PARAGRAPH.SPECIALIST_USER_ID = @UserID";
                case ParagraphTreeFilter.SCHEDULED_REVIEWS:
                    // @Now, taken from Globals.TimeZoneOffSet, is added only for this case.
                    // Example: PERIOD 30 and an update 40 days before @Now put DATEADD 10 days
                    // before @Now, so the paragraph is listed. A frequency with PERIOD 0 is never
                    // listed.
                    cmd.Parameters.AddWithValue("@Now", Globals.TimeZoneOffSet);
                    return "PARAGRAPH.PROJECT_ID = @ProjectID AND PARAGRAPH.SPECIALIST_USER_ID = @UserID AND PARAGRAPH.FREQUENCY_ID IN (SELECT FREQUENCY_ID FROM FREQUENCY WHERE PERIOD > 0 AND DATEADD(day, PERIOD, PARAGRAPH.UPDATE_TIME) < @Now)";
                // ALL, Library, UserRights and every other filter land here and select all
                // paragraphs of the project.
                default:
                    return "PARAGRAPH.PROJECT_ID = @ProjectID";
            }
        }

        /// <summary>
        /// Replaces the list with the paragraphs selected by the current m_Filter,
        /// m_ParagraphTypeID (-1 for every type) and m_ProjectID, and returns the count. Only the
        /// first column, PARAGRAPH_ID, is read. The DISTINCT queries also select NAME because SQL
        /// Server requires ORDER BY columns to appear in a SELECT DISTINCT list. The caller owns
        /// cmd's connection.
        /// </summary>
        internal int Load(SqlCommand cmd)
        {
            this.Clear();
            try
            {
                StringBuilder sql;

                switch (m_Filter)
                {

                    case ParagraphTreeFilter.None:

                        if (m_ParagraphTypeID != -1)
                        {
                            cmd.CommandText = string.Format("SELECT PARAGRAPH_ID FROM PARAGRAPH WHERE PARAGRAPH_TYPE_ID = {0} AND PROJECT_ID={1} ORDER BY NAME ASC", m_ParagraphTypeID, m_ProjectID);
                        }
                        else
                        {
                            cmd.CommandText = string.Format("SELECT PARAGRAPH_ID FROM PARAGRAPH WHERE PROJECT_ID={0} ORDER BY NAME ASC", m_ProjectID);
                        }
                        break;
                    // InReview selects paragraphs with at least one detail in status 1 whose
                    // detail specialist is the context user. DISTINCT keeps one row per paragraph
                    // when several details match.
                    case ParagraphTreeFilter.InReview:
                        sql = new StringBuilder();
                        sql.Append(" SELECT DISTINCT dbo.PARAGRAPH.PARAGRAPH_ID, dbo.PARAGRAPH.NAME FROM dbo.PARAGRAPH ");
                        sql.Append(" INNER JOIN dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID  ");
                        sql.Append(" WHERE (dbo.PARAGRAPH_DETAIL.PARAGRAPH_STATUS_ID = 1 ");
                        if (m_ParagraphTypeID != -1)
                            sql.AppendFormat(" AND PARAGRAPH.PARAGRAPH_TYPE_ID ={0} ", m_ParagraphTypeID);
                        sql.AppendFormat(" AND dbo.PARAGRAPH.PROJECT_ID = {0} ", m_ProjectID);
                        sql.AppendFormat(" AND  dbo.PARAGRAPH_DETAIL.SPECIALIST_USER_ID = {0}) ORDER BY PARAGRAPH.NAME ASC", ContextUserID);
                        cmd.CommandText = sql.ToString();
                        break;
                    // InOutReview selects the context user's own paragraphs in status 1 that have
                    // any detail whose status is not 3.
                    case ParagraphTreeFilter.InOutReview:
                        sql = new StringBuilder();
                        sql.Append(" SELECT DISTINCT dbo.PARAGRAPH.PARAGRAPH_ID, dbo.PARAGRAPH.NAME FROM dbo.PARAGRAPH ");
                        sql.Append(" INNER JOIN dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID  ");
                        sql.Append(" WHERE (dbo.PARAGRAPH_DETAIL.PARAGRAPH_STATUS_ID <> 3 ");
                        if (m_ParagraphTypeID != -1)
                            sql.AppendFormat(" AND PARAGRAPH.PARAGRAPH_TYPE_ID ={0} ", m_ParagraphTypeID);
                        sql.AppendFormat(" AND dbo.PARAGRAPH.PROJECT_ID = {0} ", m_ProjectID);
                        sql.AppendFormat(" AND  dbo.PARAGRAPH.SPECIALIST_USER_ID = {0} ", ContextUserID);
                        sql.Append(" AND PARAGRAPH.PARAGRAPH_STATUS_ID = 1) ORDER BY PARAGRAPH.NAME ASC");

                        cmd.CommandText = sql.ToString();
                        break;
                    // Specialist selects paragraphs where the context user is the specialist of
                    // the paragraph itself or of any of its details.
                    case ParagraphTreeFilter.Specialist:
                        sql = new StringBuilder();
                        sql.Append(" SELECT DISTINCT dbo.PARAGRAPH.PARAGRAPH_ID, dbo.PARAGRAPH.NAME FROM dbo.PARAGRAPH ");
                        sql.Append(" INNER JOIN dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID  ");
                        sql.AppendFormat(" WHERE  (dbo.PARAGRAPH.SPECIALIST_USER_ID = {0} OR dbo.PARAGRAPH_DETAIL.SPECIALIST_USER_ID = {0}) ", ContextUserID);
                        if (m_ParagraphTypeID != -1)
                            sql.AppendFormat(" AND PARAGRAPH.PARAGRAPH_TYPE_ID ={0} ", m_ParagraphTypeID);
                        sql.AppendFormat(" AND dbo.PARAGRAPH.PROJECT_ID = {0} ORDER BY PARAGRAPH.NAME ASC", m_ProjectID);
                            
                        cmd.CommandText = sql.ToString();
                        break;
                    // Review always reads PROJECT_ID 0, whatever m_ProjectID holds. A paragraph is
                    // due when the whole days since UPDATE_TIME exceed its FREQUENCY.PERIOD. Those
                    // days are the rounded difference of the two date-times converted to float.
                    // For example, 30.4 days rounds to 30, which is not above a period of 30.
                    case ParagraphTreeFilter.Review:
                        sql = new StringBuilder();
                        sql.Append(" SELECT DISTINCT dbo.PARAGRAPH.PARAGRAPH_ID, dbo.PARAGRAPH.NAME FROM dbo.PARAGRAPH  INNER JOIN  FREQUENCY ON PARAGRAPH.FREQUENCY_ID = FREQUENCY.FREQUENCY_ID");
                        sql.AppendFormat(" WHERE  (dbo.PARAGRAPH.SPECIALIST_USER_ID = {0} AND FREQUENCY.PERIOD < ROUND(CONVERT(float," + Globals.SqlTimeZoneOffset + ") - CONVERT(float,PARAGRAPH.UPDATE_TIME),0) AND FREQUENCY.PERIOD > 0) ", ContextUserID);
                        if (m_ParagraphTypeID != -1)
                            sql.AppendFormat(" AND PARAGRAPH.PARAGRAPH_TYPE_ID ={0} ", m_ParagraphTypeID);
                        sql.AppendFormat(" AND dbo.PARAGRAPH.PROJECT_ID = 0 ORDER BY PARAGRAPH.NAME ASC");
                        cmd.CommandText = sql.ToString();
                        break;
                    case ParagraphTreeFilter.ALL:
                    case ParagraphTreeFilter.OWNER:
                    case ParagraphTreeFilter.DETAIL_APPROVAL:
                    case ParagraphTreeFilter.FINAL_APPROVAL:
                    case ParagraphTreeFilter.SCHEDULED_REVIEWS:
                    case ParagraphTreeFilter.Library:
                    case ParagraphTreeFilter.UserRights:
                        // These filters share FilterCondition. @ParagraphTypeID is always added,
                        // but the SQL references it only when a type is set.
                        cmd.CommandText = "SELECT PARAGRAPH_ID FROM PARAGRAPH WHERE " + FilterCondition(cmd, m_Filter, m_ProjectID, ContextUserID)
                            + (m_ParagraphTypeID != -1 ? " AND PARAGRAPH.PARAGRAPH_TYPE_ID = @ParagraphTypeID" : "") + " ORDER BY NAME ASC";
                        cmd.Parameters.AddWithValue("@ParagraphTypeID", m_ParagraphTypeID);
                        break;
                }

                SqlDataReader sqlReader = cmd.ExecuteReader();

                while (sqlReader.Read())
                {
                    // Each item is a new Paragraph built from its ID with the context user.
                    m_Items.Add(new Paragraph((int)sqlReader.GetSqlInt32(0), this.ContextUserID));
                }
                sqlReader.Close();
            }
            catch (System.Exception e)
            {
                throw new System.Exception(cmd.CommandText, e);
            }

            return m_Items.Count;
        }

        /// <summary>
        /// Opens a connection, loads every paragraph linked to iHeadingID through Load(int,
        /// SqlCommand), then closes the connection.
        /// </summary>
        internal int Load(int iHeadingID)
        {
            SqlConnection Conn = new SqlConnection();
            Conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = Conn;
            Conn.Open();

            int iResult = this.Load(iHeadingID, cmd);

            cmd.Connection.Close();
            return iResult;
        }

        /// <summary>
        /// Connection wrapper for LoadPMTasks(SqlCommand), following the same pattern as Load(int,
        /// int).
        /// </summary>
        public int LoadPMTasks()
        {
            SqlConnection Conn = new SqlConnection();
            Conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = Conn;
            Conn.Open();

            int iResult = this.LoadPMTasks(cmd);

            cmd.Connection.Close();
            cmd.Dispose();
            Conn.Close();
            cmd = null;
            Conn = null;

            return iResult;
        }

        /// <summary>
        /// Replaces the list with the project's paragraphs whose type has PM_TASK = 1. There is no
        /// ORDER BY, so the order is whatever the server returns.
        /// </summary>
        internal int LoadPMTasks(SqlCommand cmd)
        {
            this.Clear();
            try
            {
                StringBuilder sql = new StringBuilder();
                
                sql.Append(" SELECT dbo.PARAGRAPH.PARAGRAPH_ID ");
                sql.Append(" FROM dbo.PARAGRAPH INNER JOIN ");
                sql.Append(" dbo.PARAGRAPH_TYPE ON dbo.PARAGRAPH.PARAGRAPH_TYPE_ID = dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID ");
                sql.AppendFormat(" WHERE (dbo.PARAGRAPH_TYPE.PM_TASK = 1) AND (dbo.PARAGRAPH.PROJECT_ID = {0}) ", m_ProjectID);
                cmd.CommandText = sql.ToString();
                
                SqlDataReader sqlReader = cmd.ExecuteReader();

                while (sqlReader.Read())
                {
                    m_Items.Add(new Paragraph((int)sqlReader.GetSqlInt32(0), this.ContextUserID));
                }
                sqlReader.Close();
            }
            catch (System.Exception e)
            {
                throw new System.Exception(cmd.CommandText, e);
            }

            return m_Items.Count;
        }


        /// <summary>
        /// Sets m_HeadingID, which OrderUp, OrderDown, Add(int, SqlCommand) and Remove then use. It
        /// loads all paragraphs linked to that heading in SORT_ORDER, whatever project they belong
        /// to.
        /// </summary>
        internal int Load(int iHeadingID, SqlCommand cmd)
        {
            m_HeadingID = iHeadingID;
            this.Clear();
            try
            {
                StringBuilder sql = new StringBuilder();

                sql.Append(" SELECT  dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID, dbo.PARAGRAPH.NAME");
                sql.Append(" FROM dbo.PARAGRAPH_HEADING_LINK INNER JOIN");
                sql.Append(" dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID");
                sql.AppendFormat(" WHERE (dbo.PARAGRAPH_HEADING_LINK.HEADING_ID = {0}) ORDER BY SORT_ORDER ASC", m_HeadingID);
                cmd.CommandText = sql.ToString();

                SqlDataReader sqlReader = cmd.ExecuteReader();

                while (sqlReader.Read())
                {
                    m_Items.Add(new Paragraph((int)sqlReader.GetSqlInt32(0), this.ContextUserID));
                }
                sqlReader.Close();
            }
            catch (System.Exception e)
            {
                throw new System.Exception(cmd.CommandText, e);
            }

            return m_Items.Count;
        }

        /// <summary>
        /// Connection wrapper for Load(int, int, SqlCommand); it also closes and disposes the
        /// command afterwards.
        /// </summary>
        internal int Load(int iHeadingID, int ProjectID)
        {
            SqlConnection Conn = new SqlConnection();
            Conn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = Conn;
            Conn.Open();

            int iResult = this.Load(iHeadingID, ProjectID, cmd);

            cmd.Connection.Close();
            cmd.Dispose();
            Conn.Close();
            cmd = null;
            Conn = null;

            return iResult;
        }


        /// <summary>
        /// Like Load(int, SqlCommand), but it also stores ProjectID and keeps only linked
        /// paragraphs whose PROJECT_ID matches it. For example, with ProjectID 12, linked
        /// paragraphs with PROJECT_ID 0 are left out.
        /// </summary>
        internal int Load(int iHeadingID, int ProjectID, SqlCommand cmd)
        {
            m_ProjectID = ProjectID;
            m_HeadingID = iHeadingID;
            this.Clear();
            try
            {
                StringBuilder sql = new StringBuilder();

                sql.Append(" SELECT  dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID, dbo.PARAGRAPH.NAME");
                sql.Append(" FROM dbo.PARAGRAPH_HEADING_LINK INNER JOIN");
                sql.Append(" dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID");
                sql.AppendFormat(" WHERE (dbo.PARAGRAPH.PROJECT_ID = {0} AND dbo.PARAGRAPH_HEADING_LINK.HEADING_ID = {1}) ORDER BY SORT_ORDER ASC", m_ProjectID, m_HeadingID);
                cmd.CommandText = sql.ToString();

                SqlDataReader sqlReader = cmd.ExecuteReader();

                while (sqlReader.Read())
                {
                    m_Items.Add(new Paragraph((int)sqlReader.GetSqlInt32(0), this.ContextUserID));
                }
                sqlReader.Close();
            }
            catch (System.Exception e)
            {
                throw new System.Exception(cmd.CommandText, e);
            }

            return m_Items.Count;
        }




	}
}
