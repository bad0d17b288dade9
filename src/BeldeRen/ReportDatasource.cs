/*
 * Builds the data sets behind vendor pricing reports: a per-vendor total cost for one project, and
 * that project's cost history over time. Each report fills a DataSet from one SQL query. When the
 * caller passes user 0, or a user that isVendor reports as a vendor, the report replaces every
 * other vendor's name with V1, V2 and so on. The number is the vendor's position in GetVendorList,
 * and GetUnitID supplies the caller's own unit so that row keeps its real name. Each helper opens
 * and closes its own connection from Globals.ConnectionString.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen;

namespace BeldeRen
{
    public class ReportDatasource
    {
        public ReportDatasource()
        {
        }

        /// <summary>
        /// Get the UnitID for a user
        /// </summary>
        /// <param name="iUserID"></param>
        /// <returns></returns>
        public static int GetUnitID(int iUserID)
        {
            // User 0 gets unit 0 without a query. So for user 0, every row whose VENDOR_ID isn't 0
            // is relabelled by the report methods.
            if (iUserID == 0)
                return 0;

            int iRetVal = 0;

            SqlCommand comm = new SqlCommand();
            SqlConnection conn = new SqlConnection(Globals.ConnectionString);
            comm.CommandText = string.Format("SELECT UNIT_ID FROM [USER] WHERE [USER_ID] = {0}",
                iUserID);
            comm.Connection = conn;

            // Open the connection
            comm.Connection.Open();

            // Open sits outside the try, so a failure to connect reaches the caller unwrapped.
            // ExecuteScalar gives null for an unknown user, which Convert.ToInt32 turns into 0, so
            // no exception is raised. A NULL UNIT_ID comes back as DBNull, which Convert rejects,
            // and that surfaces as "Invalid UserID".
            try
            {
                // Execute the query.
                iRetVal = Convert.ToInt32(comm.ExecuteScalar());
            }
            catch
            {
                // throw new exception
                throw (new Exception("Invalid UserID"));
            }
            finally
            {
                // Close the connection.
                comm.Connection.Close();
            }
            return iRetVal;
        }

        /// <summary>
        /// Check if the user is a vendor
        /// </summary>
        /// <param name="iUserID"></param>
        /// <returns></returns>
        public static bool isVendor(int iUserID)
        {
            int iRetVal = 1;

            SqlCommand comm = new SqlCommand();
            SqlConnection conn = new SqlConnection(Globals.ConnectionString);
            // The inner join only yields a type for users whose UNIT_ID matches a UNIT row.
            comm.CommandText = string.Format("SELECT  dbo.UNIT.UNIT_TYPE_ID FROM dbo.UNIT" +
                                            " INNER JOIN dbo.[USER] ON dbo.UNIT.UNIT_ID = dbo.[USER].UNIT_ID" +
                                            " WHERE (dbo.[USER].USER_ID = {0})",
                iUserID);
            comm.Connection = conn;

            // Open the connection
            comm.Connection.Open();

            try
            {
                // Execute the query.
                iRetVal = Convert.ToInt32(comm.ExecuteScalar());
            }
            catch
            {
                // throw new exception
                throw (new Exception("Invalid UserID"));
            }
            finally
            {
                // Close the connection.
                comm.Connection.Close();
            }

            // Only unit type 1 means "not a vendor"; any other type returns true. A user with no
            // row, or whose unit has no UNIT row, makes ExecuteScalar return null, which converts
            // to 0, so that user is also reported as a vendor.
            if (iRetVal == 1)
                return false;
            else
                return true;

        }

        /// <summary>
        /// Get vendor response comparison data
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <returns></returns>
        public static DataSet GetVendorPricingComparison(int iProjectID, int iUserID)
        {
            DataSet ds = new DataSet();

            // Returns one row per unit of type 2 linked to the project with INSPECT 0, with the
            // columns VENDOR_ID, PROJECT_ID, NAME, TOTALCOST and SYMBOL in that order. TOTALCOST
            // sums PRICE × UNITS, with nulls counted as 0, over responses that are accepted
            // (ACCEPT > 0) or not accepted but included (ACCEPT 0, INCLUDE 1). AND binds tighter
            // than OR, which forms these two branches. A vendor with no such responses gets 0, and
            // the most expensive rows come first.
            string sSQL = string.Format("SELECT DISTINCT TOP (100) PERCENT UNIT_PROJECT_LINK_1.UNIT_ID AS VENDOR_ID, UNIT_PROJECT_LINK_1.PROJECT_ID, UNIT_1.NAME, ISNULL\r\n" + 
                                        "((SELECT     SUM(ISNULL(dbo.RESPONSE.PRICE, 0) * ISNULL(dbo.RESPONSE.UNITS, 0)) AS TMP\r\n" + 
                                        "FROM         dbo.UNIT_PROJECT_LINK INNER JOIN\r\n" + 
                                        "    dbo.UNIT ON dbo.UNIT_PROJECT_LINK.UNIT_ID = dbo.UNIT.UNIT_ID LEFT OUTER JOIN\r\n" + 
                                        "    dbo.RESPONSE ON dbo.UNIT_PROJECT_LINK.PROJECT_ID = dbo.RESPONSE.PROJECT_ID AND \r\n" + 
                                        "    dbo.UNIT_PROJECT_LINK.UNIT_ID = dbo.RESPONSE.VENDOR_ID \r\n" +
                                        "WHERE     (dbo.UNIT_PROJECT_LINK.UNIT_ID = UNIT_PROJECT_LINK_1.UNIT_ID) AND (dbo.UNIT_PROJECT_LINK.PROJECT_ID = {0}) AND \r\n" + 
                                        "    (dbo.UNIT_PROJECT_LINK.INSPECT = 0) AND (ISNULL(dbo.RESPONSE.ACCEPT, 0) > 0) OR\r\n" + 
                                        "    (dbo.UNIT_PROJECT_LINK.UNIT_ID = UNIT_PROJECT_LINK_1.UNIT_ID) AND (dbo.UNIT_PROJECT_LINK.PROJECT_ID = {0}) AND \r\n" + 
                                        "    (dbo.UNIT_PROJECT_LINK.INSPECT = 0) AND ((ISNULL(dbo.RESPONSE.ACCEPT, 0) = 0)AND(ISNULL(dbo.RESPONSE.INCLUDE, 0) = 1))), 0) AS TOTALCOST, \r\n" +
                                        "CURRENCY.SYMBOL\r\n" +
                                        "FROM         dbo.UNIT_PROJECT_LINK AS UNIT_PROJECT_LINK_1 INNER JOIN\r\n"+ 
                                        "dbo.UNIT AS UNIT_1 ON UNIT_PROJECT_LINK_1.UNIT_ID = UNIT_1.UNIT_ID INNER JOIN \r\n" + 
                                        "    PROJECT ON PROJECT.PROJECT_ID = UNIT_PROJECT_LINK_1.PROJECT_ID INNER JOIN\r\n" + 
                                        "    CURRENCY ON CURRENCY.CURRENCY_ID = PROJECT.CURRENCY_ID    \r\n" +
                                        "WHERE     (UNIT_PROJECT_LINK_1.INSPECT = 0) AND (UNIT_PROJECT_LINK_1.PROJECT_ID = {0}) AND (UNIT_1.UNIT_TYPE_ID = 2)\r\n" +
                                        "ORDER BY TOTALCOST DESC", iProjectID);



            SqlDataAdapter sda = new SqlDataAdapter(sSQL, Globals.ConnectionString);
            sda.Fill(ds);
            // Does any name scrubbing need to occcur?
            if (iUserID == 0 || isVendor(iUserID))
            {
                // Yes, for vendors
                // get the unit of this user.
                int iUnitID = GetUnitID(iUserID);
                // get the list of vendors for this project.
                System.Collections.ArrayList vendorlist = GetVendorList(iProjectID);

                // Example: GetVendorList returns [7, 3, 9] and the caller's unit is 3. The row for
                // vendor 9 becomes "V3", vendor 7 becomes "V1", and vendor 3 keeps its name.
                // Labels follow the list's name order, not the cost order of the rows. A row whose
                // vendor isn't in the list keeps its name.
                foreach (DataRow rw in ds.Tables[0].Rows)
                {
                    if (Convert.ToInt32(rw[0]) != iUnitID) // filter out our own unit.
                    {
                        for (int i = 0; i < vendorlist.Count; i++)
                        {
                            if (Convert.ToInt32(rw[0]) == (int)vendorlist[i])
                            {
                                // Replace the list with V1..VN
                                rw[2] = string.Format("V{0}", (i + 1));
                                break;
                            }
                        }
                    }                    
                }
            }
            // The relabelling changes only the rows of this DataSet, not the database.
            return ds;
        }

        /// <summary>
        /// Gets the list of vendors for this project.
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <returns></returns>
        private static System.Collections.ArrayList GetVendorList(int iProjectID)
        {
            // Holds boxed Int32 unit IDs; position i gives the label V(i+1) in both report
            // methods.
            System.Collections.ArrayList iRetVal = new System.Collections.ArrayList();

            SqlCommand comm = new SqlCommand();
            SqlConnection conn = new SqlConnection(Globals.ConnectionString);
            // Uses the same vendor filter as the comparison query (unit type 2, INSPECT 0) and
            // sorts by NAME, so the numbering follows name order. Only UNIT_ID is read.
            comm.CommandText = string.Format("SELECT dbo.UNIT_PROJECT_LINK.UNIT_ID, dbo.UNIT.NAME \r\n" +
                                            "            FROM dbo.UNIT_PROJECT_LINK INNER JOIN\r\n" +
                                            "            dbo.UNIT ON dbo.UNIT_PROJECT_LINK.UNIT_ID = dbo.UNIT.UNIT_ID\r\n" +
                                            "            WHERE  (dbo.UNIT_PROJECT_LINK.PROJECT_ID = {0}) AND (dbo.UNIT.UNIT_TYPE_ID = 2) AND (dbo.UNIT_PROJECT_LINK.INSPECT = 0) ORDER BY dbo.UNIT.NAME",
                iProjectID);
            comm.Connection = conn;

            // Open the connection
            comm.Connection.Open();

            try
            {
                // Execute the query.
                SqlDataReader dr = comm.ExecuteReader();
                while (dr.Read())
                {
                    iRetVal.Add(dr.GetInt32(0));
                }
                // Any failure is rethrown as a new Exception that carries only the original
                // message text.
                dr.Close();
            }
            catch (Exception ex)
            {
                // throw new exception
                throw (new Exception("Error while loading project vendors: " + ex.Message));
            }
            finally
            {
                // Close the connection.
                comm.Connection.Close();
            }
            return iRetVal;
        }


        /// <summary>
        /// Get data for vendor pricing comparison trend chart
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <returns></returns>
        public static DataSet GetVendorPricingHistory(int iProjectID, int iUserID)
        {
            DataSet ds = new DataSet();

            // The columns are NAME, VENDOR_ID, PROJECT_ID, TIMESTAMP and TOTALCOST, so the code
            // below reads the vendor from position 1 and writes the name to position 0. TIMESTAMP
            // is returned as a float with 2 added. This query doesn't filter on unit type or
            // INSPECT, so a history row for a unit missing from the vendor list keeps its real
            // name.
            string sSQL = string.Format("SELECT     TOP (100) PERCENT dbo.UNIT.NAME,  dbo.TOTALCOST_HISTORY.VENDOR_ID, dbo.TOTALCOST_HISTORY.PROJECT_ID, \r\n" +
                                        "            CAST([TIMESTAMP] AS FLOAT) + 2 as [TIMESTAMP], dbo.TOTALCOST_HISTORY.TOTALCOST\r\n" +
                                        "            FROM dbo.UNIT INNER JOIN\r\n" +
                                        "            dbo.TOTALCOST_HISTORY ON dbo.UNIT.UNIT_ID = dbo.TOTALCOST_HISTORY.VENDOR_ID WHERE PROJECT_ID = {0}\r\n" +
                                        "            ORDER BY dbo.TOTALCOST_HISTORY.TIMESTAMP, dbo.UNIT.NAME",
                                        iProjectID);



            SqlDataAdapter sda = new SqlDataAdapter(sSQL, Globals.ConnectionString);
            sda.Fill(ds);

            // Does any name scrubbing need to occcur?
            if (iUserID == 0 || isVendor(iUserID))
            {
                // Yes, for vendors
                // get the unit of this user.
                int iUnitID = GetUnitID(iUserID);
                // get the list of vendors for this project.
                System.Collections.ArrayList vendorlist = GetVendorList(iProjectID);

                // A vendor usually has many history rows, and each gets the same label, because
                // the label depends only on the vendor's position in vendorlist.
                foreach (DataRow rw in ds.Tables[0].Rows)
                {
                    if (Convert.ToInt32(rw[1]) != iUnitID) // filter out our own unit.
                    {
                        for (int i = 0; i < vendorlist.Count; i++)
                        {
                            if (Convert.ToInt32(rw[1]) == (int)vendorlist[i])
                            {
                                // Replace the list with V1..VN
                                rw[0] = string.Format("V{0}", (i + 1));
                                break;
                            }
                        }
                    }
                }
            }
            return ds;
        }
        
    }
}
