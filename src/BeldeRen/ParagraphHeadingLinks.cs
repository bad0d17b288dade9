/*
 * Holds the links between one paragraph (m_ParagraphID) and one heading (m_HeadingID), backed by
 * PARAGRAPH_HEADING_LINK. Load fills the list with the links that match both IDs, each named by
 * its DESCRIPTION. Add inserts a default link for the pair only if none exists, then reloads and
 * returns the last item. OrderUp and OrderDown ignore m_ParagraphID and work on every link under
 * the heading. They read the links in SORT_ORDER, renumber them 1..n, move the given paragraph one
 * place with wrap-around, and write every row back in a single transaction.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// Summary description for ParagraphHeadingLinks.
    /// </summary>
    public class ParagraphHeadingLinks : BeldeRen.BaseClasses.BaseCollection
    {
        /// <summary>
        /// Set only by the constructors. A heading ID of 0 makes Add return null without touching
        /// the database.
        /// </summary>
        private int m_ParagraphID;
        private int m_HeadingID;

        #region Constructors
        public ParagraphHeadingLink this[int index]
        {
            get
            {
                return (ParagraphHeadingLink)m_Items[index];
            }
        }

        public ParagraphHeadingLink ItemByID(String Name)
        {
            return (ParagraphHeadingLink)base.ItemByID(Name);
        }

        public ParagraphHeadingLink ItemByID(int ID)
        {
            return (ParagraphHeadingLink)base.ItemByID(ID);
        }

        /// <summary>
        /// Leaves m_UserContextID at the base class default, and Add writes that value into
        /// USER_ID.
        /// </summary>
        public ParagraphHeadingLinks(int pID, int hID, bool PreLoad)
        {
            m_ParagraphID = pID;
            m_HeadingID = hID;
            if (PreLoad)
            {
                Load();
            }
        }
        #endregion

        /// <summary>
        /// Same as the constructor above, but passes the user context to the base class first so
        /// that Add can record it.
        /// </summary>
        public ParagraphHeadingLinks(int pID, int hID, bool PreLoad, int UserContextID) : base(UserContextID)
        {
            m_ParagraphID = pID;
            m_HeadingID = hID;
            if (PreLoad)
            {
                Load();
            }
        }

        #region Order Up & Down
        /// <summary>
        /// Moves the paragraph one place up; the first one wraps to the end.
        /// </summary>
        public void OrderUp(int paragraphID)
        {
            // Rewrites SORT_ORDER for every link under the heading as 1..n, so gaps or duplicate
            // stored values are renumbered. Errors are passed on, and nothing is written then.
            SqlConnection oCon = new SqlConnection();
            oCon.ConnectionString = Globals.ConnectionString;
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = oCon;
            oCon.Open();
            oCmd.Transaction = oCon.BeginTransaction();
            try
            {
                //correct each order by number
                oCmd.CommandText = string.Format(@"SELECT COUNT (PARAGRAPH_HEADING_LINK_ID) FROM PARAGRAPH_HEADING_LINK WHERE HEADING_ID = {0}", m_HeadingID);
                // Counts the links first to size the array. Column 0 holds the link ID, column 1
                // the paragraph ID and column 2 the new order. With 0 links, both loops are
                // skipped and the commit writes nothing.
                int iTotalCount = Convert.ToInt32(oCmd.ExecuteScalar());
                int[,] arrOrder = new int[iTotalCount, 3];

                oCmd.CommandText = string.Format(@"SELECT PARAGRAPH_HEADING_LINK_ID, PARAGRAPH_ID, SORT_ORDER FROM PARAGRAPH_HEADING_LINK WHERE HEADING_ID = {0} ORDER BY SORT_ORDER ASC", m_HeadingID);
                SqlDataReader sqlDR = oCmd.ExecuteReader();
                int index = 0;
                while (sqlDR.Read())
                {
                    arrOrder[index, 0] = sqlDR.GetInt32(0);
                    arrOrder[index, 1] = sqlDR.GetInt32(1);
                    // The stored SORT_ORDER only decides the reading order. New values are the
                    // positions 1..n, so a heading stored as 5, 7, 7 becomes 1, 2, 3.
                    arrOrder[index, 2] = index + 1;
                    index++;
                }
                sqlDR.Close();

                //order handle
                for (int index1 = 0; index1 < iTotalCount; index1++)
                {
                    // Only the first link with this paragraph moves, because both branches end the
                    // loop. If no link matches, the renumbered 1..n values are still written back.
                    if (arrOrder[index1, 1] == paragraphID)
                    {
                        if (index1 == 0)
                        {
                            // The first link goes to the end and the rest move up one place:
                            // orders 1, 2, 3 become 3, 1, 2. With a single link the order stays 1.
                            arrOrder[index1, 2] = iTotalCount;
                            for (int i = 1; i < iTotalCount; i++)
                                arrOrder[i, 2] = arrOrder[i, 2] - 1;

                            // With the loop's increment this exceeds the bound, so the loop ends
                            // here just as a break would.
                            index1 = iTotalCount  ; // exit
                        }
                        else
                        {
                            // Swaps with the link above. With the paragraph at position 2, orders
                            // 1, 2, 3 become 2, 1, 3.
                            arrOrder[index1, 2] = arrOrder[index1, 2] - 1;
                            arrOrder[index1 - 1, 2] = arrOrder[index1 - 1, 2] + 1;
                            break;
                        }
                    }
                }

                // Each row is updated with its own statement, in one transaction. An exception
                // partway leaves it uncommitted, and Close rolls it back.
                for (int index1 = 0; index1 < iTotalCount; index1++)
                {
                    oCmd.CommandText = string.Format(@"UPDATE PARAGRAPH_HEADING_LINK SET SORT_ORDER = {0} WHERE PARAGRAPH_HEADING_LINK_ID = {1}", arrOrder[index1, 2], arrOrder[index1, 0]);
                    oCmd.ExecuteNonQuery();
                }
                oCmd.Transaction.Commit();
                oCon.Close();
                oCmd = null;
                oCon = null;
            }
            catch
            {
                // The transaction was never committed, so closing the connection discards the
                // uncommitted updates before the error is rethrown.
                oCon.Close();
                oCmd = null;
                oCon = null;
                throw;
            }
        }

        /// <summary>
        /// Moves the paragraph one place down; the last one wraps to the start.
        /// </summary>
        /// <param name="paragraphID"></param>
        public void OrderDown(int paragraphID)
        {
            SqlConnection oCon = new SqlConnection();
            oCon.ConnectionString = Globals.ConnectionString;
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = oCon;
            oCon.Open();
            oCmd.Transaction = oCon.BeginTransaction();
            try
            {
                //correct each order by number
                oCmd.CommandText = string.Format(@"SELECT COUNT (PARAGRAPH_HEADING_LINK_ID) FROM PARAGRAPH_HEADING_LINK WHERE HEADING_ID = {0}", m_HeadingID);
                // Counting, reading and renumbering work exactly as in OrderUp, with the same
                // array layout.
                int iTotalCount = Convert.ToInt32(oCmd.ExecuteScalar());
                int[,] arrOrder = new int[iTotalCount, 3];

                oCmd.CommandText = string.Format(@"SELECT PARAGRAPH_HEADING_LINK_ID, PARAGRAPH_ID, SORT_ORDER FROM PARAGRAPH_HEADING_LINK WHERE HEADING_ID = {0} ORDER BY SORT_ORDER", m_HeadingID);
                SqlDataReader sqlDR = oCmd.ExecuteReader();
                int index = 0;
                while (sqlDR.Read())
                {
                    arrOrder[index, 0] = sqlDR.GetInt32(0);
                    arrOrder[index, 1] = sqlDR.GetInt32(1);
                    arrOrder[index, 2] = index + 1;
                    index++;
                }
                sqlDR.Close();

                //order handle
                for (int index1 = 0; index1 < iTotalCount; index1++)
                {
                    if (arrOrder[index1, 1] == paragraphID)
                    {
                        // The last link goes to the front and the others move down one place: 1,
                        // 2, 3 become 2, 3, 1. The assignment after the loop below makes index1
                        // exceed the bound, which ends the outer loop.
                        if (index1 == iTotalCount - 1)
                        {
                            arrOrder[index1, 2] = 1;
                            for (int i = 0; i < iTotalCount - 1; i++)
                                arrOrder[i, 2] = arrOrder[i, 2] + 1;

                            //exit for
							index1 = iTotalCount + 2;
                        }
                        else
                        {
                            // Swaps with the link below. With the paragraph first, orders 1, 2, 3
                            // become 2, 1, 3.
                            arrOrder[index1, 2] = arrOrder[index1, 2] + 1;
                            arrOrder[index1 + 1, 2] = arrOrder[index1 + 1, 2] - 1;
                            break;
                        }
                    }
                }

                for (int index1 = 0; index1 < iTotalCount; index1++)
                {
                    oCmd.CommandText = string.Format(@"UPDATE PARAGRAPH_HEADING_LINK SET SORT_ORDER = {0} WHERE PARAGRAPH_HEADING_LINK_ID = {1}", arrOrder[index1, 2], arrOrder[index1, 0]);
                    oCmd.ExecuteNonQuery();
                }

                // Every SORT_ORDER update becomes visible at once, at this commit.
                oCmd.Transaction.Commit();
                oCon.Close();
                oCmd = null;
                oCon = null;
            }
            catch
            {
                oCon.Close();
                oCmd = null;
                oCon = null;
                throw;
            }
        }

        private int[,] CompactOrderValues(int[,] intArray, int iLength)
        {
            int temp = 0;
            for (int i = 0; i < iLength; i++)
            {
                temp++;
                intArray[i, 3] = temp;
            }

            return intArray;
        }
        #endregion
        
        /// <summary>
        /// Add A new Paragraph HeadLink
        /// </summary>
        /// <returns></returns>
        public ParagraphHeadingLink Add()
        {
            if (m_HeadingID != 0)
            {
                SqlConnection oCon = new SqlConnection();
                oCon.ConnectionString = Globals.ConnectionString;
                SqlCommand oCmd = new SqlCommand();
                oCmd.Connection = oCon;
                oCon.Open();

                try
                {
                    oCmd.CommandText = string.Format(@"SELECT COUNT(PARAGRAPH_HEADING_LINK_ID) FROM PARAGRAPH_HEADING_LINK WHERE PARAGRAPH_ID = {0} AND HEADING_ID ={1}", m_ParagraphID, m_HeadingID);
                    int iCount = Convert.ToInt32(oCmd.ExecuteScalar());

                    // When the paragraph and heading are already linked, nothing is inserted and a
                    // status message is set. The method still returns the last item already in the
                    // list, if there is one.
                    if (iCount == 0)
                    {
                        // The new link starts with ORDER_OF 1, TIME_TO 0, an empty DESCRIPTION,
                        // COST_TO 0 and PARAGRAPH_SELECTED 1, so Selected reads true. SORT_ORDER
                        // is not set by this insert.
                        oCmd.CommandText = string.Format(@"INSERT INTO PARAGRAPH_HEADING_LINK (HEADING_ID, PARAGRAPH_ID,ORDER_OF, USER_ID, UPDATE_TIME, TIME_TO,DESCRIPTION,COST_TO, PARAGRAPH_SELECTED) VALUES({0}, {1},1,{2}, " + Globals.SqlTimeZoneOffset + ",0,'',0,1)", m_HeadingID, m_ParagraphID, m_UserContextID);
                        
                        oCmd.ExecuteNonQuery();

                        // The list is reloaded only when the paragraph exists in PARAGRAPH.
                        // Otherwise Load is not called and the list keeps its previous contents.
                        oCmd.CommandText = string.Format(@"SELECT PARAGRAPH_ID, NAME FROM PARAGRAPH WHERE PARAGRAPH_ID={0}", m_ParagraphID);
                        SqlDataReader sqlDR = oCmd.ExecuteReader();


                        // Reloading the list adds the inserted link, which is then returned as the
                        // last item.
                        if (sqlDR.Read())
                        {
                            sqlDR.Close();
                            Load();
                        }
                    }
                    else
                    {
                        m_StatusMessage = Globals.GetBasePageString("ParagraphHeadingLink.Duplicated");
                    }
                }
                catch (Exception ex)
                {
                    // The status message is the failing SQL followed directly by the error text.
                    // The connection is still closed below, and the last item in the list, if any,
                    // is returned.
                    m_StatusMessage = oCmd.CommandText + ex.Message;
                }
           
                oCon.Close();
                oCmd = null;
                oCon = null;

                if (m_Items.Count > 0)
                    return (ParagraphHeadingLink)m_Items[m_Items.Count - 1];
                else
                    return null;
            }
            return null;
        }


        #region Load

        /// <summary>
        /// Hides the base Load. It selects only the links that match both the stored heading and
        /// the stored paragraph.
        /// </summary>
        new public int Load()
        {
            base.Clear();

            SqlCommand oSqlCmd = new SqlCommand();
            try
            {
                oSqlCmd.Connection = new SqlConnection();
                oSqlCmd.Connection.ConnectionString = Globals.ConnectionString;
                oSqlCmd.Connection.Open();

                StringBuilder strSql =new StringBuilder();

                strSql.Append(@"SELECT  dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_HEADING_LINK_ID, dbo.PARAGRAPH_HEADING_LINK.DESCRIPTION");
                strSql.Append(@" FROM dbo.PARAGRAPH_HEADING_LINK ");
                strSql.AppendFormat(@" WHERE dbo.PARAGRAPH_HEADING_LINK.HEADING_ID = {0} AND dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = {1}", m_HeadingID, m_ParagraphID);

                oSqlCmd.CommandText = strSql.ToString();
                SqlDataReader sqlDR = oSqlCmd.ExecuteReader();
                
                while (sqlDR.Read())
                {
                    // Each item is named by its DESCRIPTION and gets this collection as its owner.
                    // A NULL DESCRIPTION makes GetString throw, and the catch keeps the items read
                    // so far.
                    m_Items.Add(new ParagraphHeadingLink(sqlDR.GetInt32(0), sqlDR.GetString(1), this));
                }
                
                sqlDR.Close();
            }
            catch (Exception ex)
            {
                BeldeRen.Debug.Trace(ex.Message);
            }
            finally
            {
                oSqlCmd.Connection.Close();
                oSqlCmd = null;
            }

            return m_Items.Count;
        }
        #endregion
    }
}
