/*
 * Looks up single facts about a project from the database by project ID, and exposes a Project
 * instance's planning and bid dates as properties that each read and write one PROJECT column.
 * Almost every static lookup follows one pattern. It opens a new connection from
 * Globals.ConnectionString, builds SQL with the ID formatted into the text, and takes
 * ExecuteScalar's value. On any exception it traces the message and returns the method's starting
 * default. Date lookups turn a NULL column into a 1970 placeholder and then map any 1970 result to
 * DateTime.MinValue, which the string properties render as an empty string or a dash.
 * GetTotalScoreByVendor is the one real computation: it combines heading weightings, one chosen
 * response per unit and users' marks into a single score.
 */
using System;
using System.Data;

using System.Text;

using System.Web.Security;
using System.Data.SqlClient;

using BeldeRen.Utils;
using BeldeRen.BaseClasses;



namespace BeldeRen
{
    #region ProjectSearch

    public partial class Project : BaseObject
    {

        #region static methods

        /// <summary>
        /// Sums, over the project's scored headings, the vendor unit's average mark on its chosen
        /// response multiplied by the heading weighting. Commercial mode uses CScore and only
        /// headings with Points above zero. Technical mode uses TScore and only headings with
        /// TechnicalMaxScore above zero. Example: for a heading of weighting 3 whose chosen
        /// response got commercial marks 6, 0 and 9, the average is 15/2, truncated to 7, so the
        /// heading adds 21.
        /// </summary>
        public static Int32 GetTotalScoreByVendor (Int32 iProjectID, Int32 iVendorID, bool bIsCommercialScore, bool bIsWeighted)
        {
                                 
            // The vendor set comes from these links after LoadVendorUnitsByProject and
            // FilterNoBidsAndTPI. A vendor whose link is filtered out scores 0 on every heading,
            // because only links whose UnitID equals iVendorID contribute below.
            UnitProjectLinkList ProjectUnitLinks = new UnitProjectLinkList (1, iProjectID, false);
            ProjectUnitLinks.LoadVendorUnitsByProject();
            ProjectUnitLinks.FilterNoBidsAndTPI();

            Headings ProjectHeadings = new Headings();
            ProjectHeadings.LoadAllHeadingsWithScore(iProjectID);

            int iTotalScore = 0;
            foreach (Heading R in ProjectHeadings)
            {
                // A stored weighting of 0 counts as 1, so such a heading still adds its average.
                // With bIsWeighted false every heading is forced to 1, and the total becomes a
                // plain sum of averages.
                int weighting = R.Weighting == 0 ? 1 : R.Weighting;
 
                if (!bIsWeighted)
                {
                    weighting = 1;
                }

                // Headings with no maximum for the chosen score kind are skipped and add nothing
                // to the total.
                if ((bIsCommercialScore && R.Points > 0) || (!bIsCommercialScore && R.TechnicalMaxScore > 0 ))
                {
                    // Collects across all links for this heading, but only links for iVendorID add
                    // to it; if the filtered list holds that unit twice, both links add.
                    int iAverageScore = 0;

                    // Responses and marks are loaded for every link, including other vendors'
                    // links, and then dropped at the UnitID check below unless the link belongs to
                    // iVendorID.
                    foreach (UnitProjectLink ProjectUnitLink in ProjectUnitLinks)
                    {
                        // These are reset per link, so one unit's response choice and average
                        // never carry into the next unit.
                        int iScore = 0;
                        bool bFound = false;
                        int iVendorCount = 0;
                        Decimal iCountAverage = 0;
                        int iScoreCount = 0;

                        // The order of this list decides which response is used when several are
                        // accepted or default, since the first match wins.
                        Responses ResponsesList = new Responses (iProjectID, R.ID, ProjectUnitLink.UnitID, true, 1);

                        // With exactly one response the index stays 0 and that response is used
                        // directly; the search below runs only when there is a choice.
                        if (ResponsesList.Count > 1)
                        {
                            // iVendorCount ends as the index of the first response with Accept
                            // above zero; for example, responses with Accept 0, 0, 1 stop at index
                            // 2.
                            foreach (Response Rp in ResponsesList)
                            {
                                if (Rp.Accept > 0)
                                {
                                    bFound = true;
                                    break;
                                }
                                iVendorCount += 1;

                            }

                            // With no accepted response, the index is recounted from 0 to the
                            // first response whose Option is "default" in any letter case; if
                            // there is none, the count reaches Count.
                            if (!bFound)
                            {
                                iVendorCount = 0;
                                foreach (Response Rp in ResponsesList)
                                {
                                    if (Rp.Option.ToLower() == "default")
                                        break;
                                    iVendorCount += 1;

                                }
                            }
 
                        }

                        if (ResponsesList.Count > 0)
                        {

                            // Loads the marks given to the chosen response only; marks on the
                            // other responses of this unit are ignored.
                            // With neither an accepted nor a default response, index 0 is used.
                            if (iVendorCount >= ResponsesList.Count)
                                iVendorCount = 0;
                            UserResponseLinkList UserResponseLinks = new UserResponseLinkList(ResponsesList[iVendorCount], true);
                            iScoreCount = 0;

                            // Only marks above zero are summed and counted, so a zero mark neither
                            // lowers the average nor adds to its divisor. Both kinds are tested on
                            // each link, but only the kind matching bIsCommercialScore can apply.
                            foreach (UserResponseLink urp in UserResponseLinks)
                            {
                                if (bIsCommercialScore && urp.CScore > 0)
                                {
                                    iScore += urp.CScore;
                                    iScoreCount += 1;
                                }

                                if (!bIsCommercialScore && urp.TScore > 0)
                                {
                                    iScore += urp.TScore;
                                    iScoreCount += 1;
                                }
                            }

                            if (iScoreCount > 0)
                            {
                                // Both operands are Int32, so the quotient is truncated before it
                                // is widened to Decimal: marks 7 and 8 give 7, not 7.5.
                                iCountAverage = iScore/iScoreCount;
                            }

                        }

                        // A zero average, from no responses or no positive marks, adds nothing.
                        // Convert.ToInt32 loses nothing here because the Decimal already holds a
                        // whole number.
                        if (iCountAverage != 0 && ProjectUnitLink.UnitID == iVendorID)
                        {
                            iAverageScore += Convert.ToInt32(iCountAverage);
                        }
                    }

                    // The weighting multiplies the heading's summed vendor average once, after all
                    // links have been seen.
                    iTotalScore += (iAverageScore * weighting);
  
                }
            }

            // Returns 0 when the project has no qualifying headings or the vendor has no positive
            // marks on them.
            return iTotalScore;
        }


        /// <summary>
        /// Returns the project's APPROVAL_STATUS_ID as an ApprovalStatus. A NULL column becomes 0
        /// through ISNULL, and a missing project yields 0 because Convert.ToInt32 turns a null
        /// scalar into 0. Any exception leaves the enum's default value.
        /// </summary>
        public static ApprovalStatus GetApprovalStatus (Int32 iProjectID)
        {
            ApprovalStatus Result = new ApprovalStatus();
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(APPROVAL_STATUS_ID,0) FROM PROJECT WHERE PROJECT_ID = {0} ",iProjectID);
                    Result = (ApprovalStatus) Convert.ToInt32(cmd.ExecuteScalar());
                    
            }
            catch (Exception Err)
            {
                // Failures are only traced, so a failed lookup and a stored status of 0 return the
                // same value.
                Debug.Trace (Err.Message);
            }
            finally
            {
                // The connection is closed here whether or not the query succeeded; every call
                // opens its own connection, and the same close step ends each lookup below.
                cmd.Connection.Close();
                cmd = null;
            }

            return Result;
        }

        /// <summary>
        /// Returns the project's NAME. A missing row gives the empty default, because ToString on
        /// the null scalar throws and the catch absorbs it. A NULL column also gives an empty
        /// string, through DBNull's ToString.
        /// </summary>
        public static String GetName(Int32 iProjectID)
        {
            String Result = "";
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT NAME FROM PROJECT WHERE PROJECT_ID = {0} ", iProjectID);
                Result = cmd.ExecuteScalar().ToString();

            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return Result;
        }

        /// <summary>
        /// Returns the name of a unit of type 1 linked to the project, or an empty string if there
        /// is none. ExecuteScalar takes the first row, and with no ORDER BY the server decides
        /// which row comes first among several such units.
        /// </summary>
        public static String GetBusinessUnitName(Int32 iProjectID)
        {
            String Result = "";
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT NAME FROM UNIT INNER JOIN UNIT_PROJECT_LINK ON UNIT.UNIT_ID = UNIT_PROJECT_LINK.UNIT_ID WHERE PROJECT_ID = {0} AND UNIT.UNIT_TYPE_ID = 1", iProjectID);
                Result = cmd.ExecuteScalar().ToString();

            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return Result;
        }

        /// <summary>
        /// True when at least one unit link for iUnitID names this project as its COPY_PROJECT_ID.
        /// Convert.ToBoolean maps the count, so any count above 0 gives true and 0 gives false.
        /// </summary>
        public static Boolean HasUnitLinkAccessToVendorCopy(Int32 iProjectID, Int32 iUnitID)
        {
            Boolean Result = false;
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT COUNT(UNIT_PROJECT_LINK_ID) FROM UNIT_PROJECT_LINK WHERE COPY_PROJECT_ID = {0} AND UNIT_ID = {1} ", iProjectID, iUnitID);
                Result = Convert.ToBoolean(cmd.ExecuteScalar());

            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return Result;
        }


        /// <summary>
        /// True when any user holds the given role on the project. The enum is sent as its Int32
        /// value, and a failed query returns false.
        /// </summary>
        public static Boolean HasRoles(Int32 iProjectID, RoleType RoleType)
        {
            Boolean Result = false;
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();


                cmd.CommandText = string.Format("SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = {0} AND ROLE_ID = {1} ", iProjectID, (Int32)RoleType);
                                                    
                Result = Convert.ToBoolean (cmd.ExecuteScalar());
                
            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return Result;
        }

        /// <summary>
        /// Returns PUBLICATION_TO, or DateTime.MinValue when the column is NULL, the project is
        /// missing (Convert.ToDateTime of a null scalar gives MinValue) or the query fails.
        /// </summary>
        public static DateTime GetCloseDate(Int32 iProjectID)
        {
            DateTime daResult = DateTime.MinValue;
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(PUBLICATION_TO,'1/1/1970') FROM PROJECT WHERE PROJECT_ID = {0}", iProjectID);
                daResult = Convert.ToDateTime(cmd.ExecuteScalar());

            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            // The 1970 placeholder from ISNULL becomes MinValue here. Because only the year is
            // tested, a date actually stored anywhere in 1970 also comes back as MinValue.
            if (daResult.Year == 1970)
                return DateTime.MinValue;

            return daResult;
        }

        /// <summary>
        /// Same lookup as GetCloseDate but for PUBLICATION_FROM, with the same NULL and 1970
        /// mapping.
        /// </summary>
        public static DateTime GetOpeningDate(Int32 iProjectID)
        {
            DateTime daResult = DateTime.MinValue;
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(PUBLICATION_FROM,'1/1/1970') FROM PROJECT WHERE PROJECT_ID = {0}", iProjectID);
                daResult = Convert.ToDateTime(cmd.ExecuteScalar());

            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            if (daResult.Year == 1970)
                return DateTime.MinValue;

            return daResult;
        }

        /// <summary>
        /// Reads DATE_VISIBLE with the same NULL and 1970 handling as the publication dates.
        /// </summary>
        public static DateTime GetPublicVisibilityDate(Int32 iProjectID)
        {
            DateTime daResult = DateTime.MinValue;
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(DATE_VISIBLE,'1/1/1970') FROM PROJECT WHERE PROJECT_ID = {0}", iProjectID);
                daResult = Convert.ToDateTime(cmd.ExecuteScalar());

            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            if (daResult.Year == 1970)
                return DateTime.MinValue;

            return daResult;

        }


        /// <summary>
        /// Returns AWARDED_COST, with 0 for a NULL column, a missing project (Convert.ToDecimal of
        /// null gives 0) or a failed query. An unawarded project and an award of zero therefore
        /// look the same.
        /// </summary>
        public static Decimal GetAwardedCost(Int32 iProjectID)
        {
            Decimal Result = 0;
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(AWARDED_COST,0) FROM PROJECT WHERE PROJECT_ID = {0}", iProjectID);
                Result = Convert.ToDecimal(cmd.ExecuteScalar());
                

            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return Result;
        }

        /// <summary>
        /// Builds a three-section custom numeric format, positive;negative;zero, with the symbol in
        /// front of each section. For the symbol "$", 1234.5 formats as $1,234.50, -3 as -$3.00 and
        /// 0 as $0.00. The symbol is queried again on every call.
        /// </summary>
        public static String GetCurrencyFormat(Int32 iProjectID)
        {
            return string.Format("{0}#,##0.00;-{0}#,##0.00;{0}0.00",GetCurrencySymbol(iProjectID));
        }

        /// <summary>
        /// Returns CURRENCY.SYMBOL for the project's CURRENCY_ID. Because of the inner join, a
        /// project without a matching currency row gives a null scalar; ToString then throws and
        /// the empty default is returned.
        /// </summary>
        public static String GetCurrencySymbol(Int32 iProjectID)
        {
            String Result = string.Empty;
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT dbo.CURRENCY.SYMBOL FROM dbo.PROJECT INNER JOIN dbo.CURRENCY ON dbo.PROJECT.CURRENCY_ID = dbo.CURRENCY.CURRENCY_ID WHERE (dbo.PROJECT.PROJECT_ID = {0})", iProjectID);
                Result = cmd.ExecuteScalar().ToString();


            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return Result;
        }


        /// <summary>
        /// A NULL CURRENCY_ID reads as 1, but a missing project or a failed query returns 0, so the
        /// two results mean different cases.
        /// </summary>
        public static Int32 GetCurrencyID(Int32 iProjectID)
        {
            Int32 Result = 0;
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(CURRENCY_ID,1)FROM PROJECT WHERE (dbo.PROJECT.PROJECT_ID = {0})", iProjectID);
                Result = Convert.ToInt32(cmd.ExecuteScalar());     
                
            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return Result;
        }

        /// <summary>
        /// Returns PROJECT_TYPE_ID, with 0 for a NULL column, a missing project or a failed query.
        /// </summary>
        public static Int32 GetProjectTypeID(Int32 iProjectID)
        {
            Int32 Result = 0;
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(PROJECT_TYPE_ID,0)FROM PROJECT WHERE (dbo.PROJECT.PROJECT_ID = {0})", iProjectID);
                Result = Convert.ToInt32(cmd.ExecuteScalar());

            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }


            return Result;
        }


        /// <summary>
        /// Returns PARENT_ID; 0 covers no parent as well as a missing project or a failed query.
        /// </summary>
        public static Int32 GetParentID(Int32 iProjectID)
        {
            Int32 Result = 0;
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(PARENT_ID,0)FROM PROJECT WHERE (dbo.PROJECT.PROJECT_ID = {0})", iProjectID);
                Result = Convert.ToInt32(cmd.ExecuteScalar());

            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }


            return Result;
        }




        /// <summary>
        /// Returns ITEM_TYPE_ID, with the same 0 default for NULL, a missing row or an error.
        /// </summary>
        public static Int32 GetItemType(Int32 iProjectID)
        {
            Int32 Result = 0;
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(ITEM_TYPE_ID,0)FROM PROJECT WHERE (dbo.PROJECT.PROJECT_ID = {0})", iProjectID);
                Result = Convert.ToInt32(cmd.ExecuteScalar());

            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return Result;
        }




        /// <summary>
        /// Returns CAT_ID, with the same 0 default for NULL, a missing row or an error.
        /// </summary>
        public static Int32 GetCategory(Int32 iProjectID)
        {
            Int32 Result = 0;
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(CAT_ID,0)FROM PROJECT WHERE (dbo.PROJECT.PROJECT_ID = {0})", iProjectID);
                Result = Convert.ToInt32(cmd.ExecuteScalar());

            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return Result;
        }




        /// <summary>
        /// Returns the VENDOR_UNIT_ID stored on the project, the same column GetAwardedVendor joins
        /// on to get the name; 0 when none is set.
        /// </summary>
        public static Int32 GetAwardedVendorID(Int32 iProjectID)
        {
            Int32 Result = 0;
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(VENDOR_UNIT_ID,0)FROM PROJECT WHERE (dbo.PROJECT.PROJECT_ID = {0})", iProjectID);
                Result = Convert.ToInt32(cmd.ExecuteScalar());

            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return Result;
        }



        /// <summary>
        /// Returns TENDER_ID as text. There is no ISNULL, so a NULL column gives an empty string
        /// through DBNull's ToString, and a missing row gives the empty default through the caught
        /// exception.
        /// </summary>
        public static String GetTenderID(Int32 iProjectID)
        {
            String Result = "";
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT  TENDER_ID FROM PROJECT WHERE (dbo.PROJECT.PROJECT_ID = {0})", iProjectID);
                Result = cmd.ExecuteScalar().ToString();

            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return Result;
        }


        /// <summary>
        /// There is no ISNULL, so a NULL RFX_TYPE_ID makes Convert.ToInt32 throw on DBNull; the
        /// catch traces it and 0 is returned. A missing row also gives 0.
        /// </summary>
        public static Int32 GetRFxTypeID(Int32 iProjectID)
        {
            Int32 Result = 0;
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT  RFX_TYPE_ID FROM PROJECT WHERE (dbo.PROJECT.PROJECT_ID = {0})", iProjectID);
                Result = Convert.ToInt32(cmd.ExecuteScalar());

            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }


            return Result;
        }


        /// <summary>
        /// BASE_LANGUAGE_ID is read the same way as RFX_TYPE_ID, so NULL reaches 0 through the
        /// caught conversion error.
        /// </summary>
        public static Int32 GetBaseLanguageID(Int32 iProjectID)
        {
            Int32 Result = 0;
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT  BASE_LANGUAGE_ID FROM PROJECT WHERE (dbo.PROJECT.PROJECT_ID = {0})", iProjectID);
                Result = Convert.ToInt32(cmd.ExecuteScalar());

            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }


            return Result;
        }


        /// <summary>
        /// Finds the project a copy was made from. It looks up the unit link whose COPY_PROJECT_ID
        /// is this project and takes the first row's PROJECT_ID.
        /// </summary>
        public static Int32 GetOriginalProjectID(Int32 iProjectID)
        {
            Int32 Result = 0;
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT PROJECT_ID FROM UNIT_PROJECT_LINK WHERE (COPY_PROJECT_ID = {0})", iProjectID);
                Result = Convert.ToInt32(cmd.ExecuteScalar());

            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            // When no link names this project as a copy, or the lookup fails, the project counts
            // as its own original; for example, ID 42 with no copy link returns 42.
            if (Result == 0)
                return iProjectID;

            return Result;
        }


        /// <summary>
        /// Returns the awarded vendor unit's NAME. The dash default remains when VENDOR_UNIT_ID is
        /// NULL or names no unit, because the inner join then returns no row and ToString on the
        /// null scalar throws.
        /// </summary>
        public static String GetAwardedVendor(Int32 iProjectID)
        {
            String Result = "-";
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT dbo.UNIT.NAME FROM dbo.PROJECT INNER JOIN dbo.UNIT ON dbo.PROJECT.VENDOR_UNIT_ID = dbo.UNIT.UNIT_ID WHERE (dbo.PROJECT.PROJECT_ID = {0})", iProjectID);
                Result = cmd.ExecuteScalar().ToString();

            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return Result;
        }


        /// <summary>
        /// Lists the units of type 2 linked to the project with INSPECT = 0 and SUBMISSION_STATUS
        /// above 1, comma-separated and in name order. Names A, B and C give "A, B, C"; no rows
        /// give an empty string.
        /// </summary>
        public static String GetSubmittedVendorList(Int32 iProjectID)
        {
            StringBuilder Result = new StringBuilder();

            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();


                cmd.CommandText = string.Format(@"SELECT TOP (100) PERCENT dbo.UNIT.NAME
                FROM  dbo.UNIT INNER JOIN
                dbo.UNIT_PROJECT_LINK ON dbo.UNIT.UNIT_ID = dbo.UNIT_PROJECT_LINK.UNIT_ID
                WHERE (dbo.UNIT_PROJECT_LINK.PROJECT_ID = {0}) AND (dbo.UNIT_PROJECT_LINK.INSPECT = 0) AND (dbo.UNIT_PROJECT_LINK.SUBMISSION_STATUS > 1) 
                AND (dbo.UNIT.UNIT_TYPE_ID = 2)
                ORDER BY dbo.UNIT.NAME", iProjectID);

                SqlDataReader myReader;

                myReader = cmd.ExecuteReader();
                int counter = 0;
                while (myReader.Read())
                {
                    // The separator goes before every name but the first, so the list has no
                    // leading or trailing comma.
                    if(counter>0)
                    {
                        Result.AppendFormat(", {0}", myReader.GetValue(0));
                    }else{
                        Result.Append(myReader.GetValue(0).ToString());
                    }
                    counter++;
                }
                myReader.Close();

            }
            catch (Exception Err)
            {
                // Names appended before a failure stay in the builder and are still returned.
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return Result.ToString();
        }



        /// <summary>
        /// Reads AWARDED_DATE with the same NULL-to-1970-to-MinValue handling as the publication
        /// dates.
        /// </summary>
        public static DateTime GetAwardedDate(Int32 iProjectID)
        {
            DateTime Result = DateTime.MinValue;
            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();

                cmd.CommandText = string.Format("SELECT ISNULL(AWARDED_DATE,'1/1/1970') FROM PROJECT WHERE PROJECT_ID = {0}", iProjectID);
                Result = Convert.ToDateTime(cmd.ExecuteScalar());

            }
            catch (Exception Err)
            {
                Debug.Trace(Err.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            if (Result.Year == 1970)
                return DateTime.MinValue;

            return Result;

        }


        #endregion static
        #region CSLANotificationStuff

        /// <summary>
        /// Maps a status number to display text. 1 or less gives the not-found text, 2 to 10 give
        /// the NAME of that APPROVAL_STATUS row, and above 10 gives the variation-order text; for
        /// example, 5 is looked up and 11 is not. Only i is used, not this project's own status.
        /// </summary>
        public String GetApprovalStatusString(Int32 i)
        {
            if (i <= 1)
                return Globals.GetBasePageString("Project.NotFoundApproval");

            if (i <= 10)
                return GetStringProperty("NAME", "APPROVAL_STATUS", i);

            return Globals.GetBasePageString("Project.VariationOrder");
        }

        /// <summary>
        /// Looks up the name for ApproveStatusID directly, without GetApprovalStatusString's range
        /// rules, so a status of 1 or above 10 is still read from APPROVAL_STATUS.
        /// </summary>
        public String ProjectProgress
        {
            get
            {
                return GetStringProperty("NAME", "APPROVAL_STATUS", ApproveStatusID);
            }

          
        }

        #endregion CSLANotificationStuff

        #region Planning and Control Meeting properties
        
        /// <summary>
        /// Each planning date below is read from its PROJECT column for this project's ID through
        /// GetDateProperty on every access. It is written through SetDate, which is given the
        /// column and table but not the ID.
        /// </summary>
        public DateTime TeamApprovalEnd
        {
            get
            {
                return GetDateProperty("TA_END", "PROJECT", ID);
            }
            set
            {
                SetDate("TA_END", "PROJECT", value);
            }
        }

        /// <summary>
        /// Setting this date first pushes the same value to every linked tender that has a
        /// VendorUnitID, and only then writes this project's own column.
        /// </summary>
        public DateTime ContractPreperationEnd
        {
            get
            {
                return GetDateProperty("CON_PREP_END", "PROJECT", ID);
            }
            set
            {
                Projects linkedProjects = new Projects(m_UserContextID);
                linkedProjects.LoadLinkedTenders(this.ID);
                // Each assignment runs this same setter on the linked project, so that project's
                // own linked tenders are updated before its column is written. Tenders with
                // VendorUnitID 0 are left unchanged.
                foreach (Project forLinkedProject in linkedProjects)
                {
                    if (forLinkedProject.VendorUnitID != 0)
                        forLinkedProject.ContractPreperationEnd = value;
                }
                SetDate("CON_PREP_END", "PROJECT", value);
            }
        }

        /// <summary>
        /// Read-only here; no setter writes AFE_END.
        /// </summary>
        public DateTime AFECompletedDate
        {
            get
            {
                return GetDateProperty("AFE_END", "PROJECT", ID);
            }
           
        }

        /// <summary>
        /// ContractAwardApproval start and end use the AA_START and AA_END columns.
        /// </summary>
        public DateTime ContractAwardApprovalStart
        {
            get
            {
                return GetDateProperty("AA_START", "PROJECT", ID);
            }
            set
            {
                SetDate("AA_START", "PROJECT", value);
            }
        }

        public DateTime ContractAwardApprovalEnd
        {
            get
            {
                return GetDateProperty("AA_END", "PROJECT", ID);
            }
            set
            {
                SetDate("AA_END", "PROJECT", value);
            }
        }

        /// <summary>
        /// ProjectStartApproval start and end use the PSA_START and PSA_END columns.
        /// </summary>
        public DateTime ProjectStartApprovalStart
        {
            get
            {
                return GetDateProperty("PSA_START", "PROJECT", ID);
            }
            set
            {
                SetDate("PSA_START", "PROJECT", value);
            }
        }

        public DateTime ProjectStartApprovalEnd
        {
            get
            {
                return GetDateProperty("PSA_END", "PROJECT", ID);
            }
            set
            {
                SetDate("PSA_END", "PROJECT", value);
            }
        }

        /// <summary>
        /// BidSubmissionApproval start and end use the BSA_START and BSA_END columns.
        /// </summary>
        public DateTime BidSubmissionApprovalStart
        {
            get
            {
                return GetDateProperty("BSA_START", "PROJECT", ID);
            }
            set
            {
                SetDate("BSA_START", "PROJECT", value);
            }
        }

        public DateTime BidSubmissionApprovalEnd
        {
            get
            {
                return GetDateProperty("BSA_END", "PROJECT", ID);
            }
            set
            {
                SetDate("BSA_END", "PROJECT", value);
            }
        }

        public DateTime ContentApprovalStart
        {
            get
            {
                return GetDateProperty("CA_START", "PROJECT", ID);
            }
            set
            {
                SetDate("CA_START", "PROJECT", value);
            }
        }

        public DateTime ContentApprovalEnd
        {
            get
            {
                return GetDateProperty("CA_END", "PROJECT", ID);
            }
            set
            {
                SetDate("CA_END", "PROJECT", value);
            }
        }

        public DateTime PurchasingApprovalStart
        {
            get
            {
                return GetDateProperty("PA_START", "PROJECT", ID);
            }
            set
            {
                SetDate("PA_START", "PROJECT", value);
            }
        }

        public DateTime PurchasingApprovalEnd
        {
            get
            {
                return GetDateProperty("PA_END", "PROJECT", ID);
            }
            set
            {
                SetDate("PA_END", "PROJECT", value);
            }
        }

        /// <summary>
        /// Returns an empty string for an unset date, otherwise the two-digit day, the abbreviated
        /// month name in the current culture and the four-digit year.
        /// </summary>
        public String SubmitByDateString
        {
            get
            {
                // Each call reads SUBMIT_BY_DATE twice, once for this test and once for the
                // formatting.
                if (this.SubmitByDate == DateTime.MinValue)
                    return "";

                return this.SubmitByDate.ToString("dd MMM yyyy");
            }
        }

        public DateTime SubmitByDate
        {
            get
            {
                return GetDateProperty("SUBMIT_BY_DATE", "PROJECT", ID);
            }
            set
            {
                SetDate("SUBMIT_BY_DATE", "PROJECT", value);
            }
        }

        public String BidSubmissionDateString
        {
            get
            {
                if (this.BidSubmissionDate == DateTime.MinValue)
                    return "";

                return this.BidSubmissionDate.ToString("dd MMM yyyy");
            }
        }

        /// <summary>
        /// BidSubmissionDate is stored in SUBMITTED_ON_DATE, not in a column named after the
        /// property.
        /// </summary>
        public DateTime BidSubmissionDate
        {
            get
            {
                return GetDateProperty("SUBMITTED_ON_DATE", "PROJECT", ID);
            }
            set
            {
                SetDate("SUBMITTED_ON_DATE", "PROJECT", value);
            }
        }

        /// <summary>
        /// Holds an integer and is written through UpdateField rather than SetDate.
        /// </summary>
        public Int32 SubmittedBy
        {
            get
            {
                return GetIntProperty("SUBMITTED_BY", "PROJECT", ID);
            }
            set
            {
                UpdateField("SUBMITTED_BY", "PROJECT", value);
            }
        }

        public String DecisionByDateString
        {
            get
            {
                if (this.DecisionByDate == DateTime.MinValue)
                    return "";

                return this.DecisionByDate.ToString("dd MMM yyyy");
            }
        }

        public DateTime DecisionByDate
        {
            get
            {
                return GetDateProperty("DECISION_BY", "PROJECT", ID);
            }
            set
            {
                SetDate("DECISION_BY", "PROJECT", value);
            }
        }

        /// <summary>
        /// Until the project's ApprovalStatus reaches Submitted, the text is the preparation string
        /// whatever BID_RESULT holds. After that each known BidResult maps to its own text, and any
        /// other stored number gives an empty string.
        /// </summary>
        public String BidResultString
        {
            get
            {
                if (this.ApprovalStatus < ApprovalStatus.Submitted)
                    return Globals.GetBasePageString("Project.Preparation");

                switch (this.BidResult)
                {
                    case BidResult.Undecided:
                        return Globals.GetBasePageString("Project.Undecided");
                    case BidResult.MeetsCriteria:
                        return Globals.GetBasePageString("Project.Successful");
                    case BidResult.DoesNotMeetCriteria:
                        return Globals.GetBasePageString("Project.Unsuccessful");
                    default:
                        return String.Empty;
                }
            }

        }
          
        /// <summary>
        /// BID_RESULT is stored as the enum's Int32 value; a stored number with no matching member
        /// is still cast and returned.
        /// </summary>
        public BidResult BidResult
        {
            get
            {
                return (BidResult)GetIntProperty("BID_RESULT", "PROJECT", ID);
            }
            set
            {
                UpdateField("BID_RESULT", "PROJECT", (Int32)value);

            }
        }

        public String  BidResultDateString
        {
            get
            {
                if (this.BidResultDate == DateTime.MinValue)
                    return "";

                return this.BidResultDate.ToString("dd MMM yyyy");
            }

        }

        /// <summary>
        /// BidResultDate is kept in BID_RESULT_DATE, separate from BID_RESULT itself.
        /// </summary>
        public DateTime BidResultDate
        {
            get
            {
                return GetDateProperty("BID_RESULT_DATE", "PROJECT", ID);
            }
            set
            {
                SetDate("BID_RESULT_DATE", "PROJECT", value);
            }
        }

        public DateTime OpenBidEnd
        {
            get
            {
                return GetDateProperty("OPEN_BID_END", "PROJECT", ID);
            }
            set
            {
                SetDate("OPEN_BID_END", "PROJECT", value);
            }
        }

        /// <summary>
        /// Read-only here; no setter writes TECH_NEG_END.
        /// </summary>
        public DateTime TechNegEnd
        {
            get
            {
                return GetDateProperty("TECH_NEG_END", "PROJECT", ID);
            }
         }


        /// <summary>
        /// Unset negotiation and preparation dates show as a dash, whereas the submission, decision
        /// and bid-result strings above show an empty string.
        /// </summary>
        public String TechNegEndString
        {
            get
            {
                if (TechNegEnd == DateTime.MinValue)
                    return "-";

                return TechNegEnd.ToString("dd MMM yyyy");
            }
        }

        /// <summary>
        /// Reading ContractPreperationEnd only queries the column; the linked-tender update happens
        /// in its setter alone.
        /// </summary>
        public String ContractPreperationEndString
        {
            get
            {
                if (ContractPreperationEnd == DateTime.MinValue)
                    return "-";

                return ContractPreperationEnd.ToString("dd MMM yyyy");
            }
        }

        public DateTime FinanceNegEnd
        {
            get
            {
                return GetDateProperty("FIN_NEG_END", "PROJECT", ID);
            }
            set
            {
                SetDate("FIN_NEG_END", "PROJECT", value);
            }
        }

        /// <summary>
        /// Shows FIN_NEG_END in the same dash-or-date form as TechNegEndString.
        /// </summary>
        public String FinanceNegEndString
        {
            get
            {
                if (FinanceNegEnd == DateTime.MinValue)
                    return "-";

                return FinanceNegEnd.ToString("dd MMM yyyy");
            }
        }

        /// <summary>
        /// AwardApprovalStart and AwardApprovalEnd use the AWARD_APP_START and AWARD_APP_END
        /// columns, separate from the AA_START and AA_END columns behind the ContractAwardApproval
        /// properties.
        /// </summary>
        public DateTime AwardApprovalStart
        {
            get
            {
                return GetDateProperty("AWARD_APP_START", "PROJECT", ID);
            }
            set
            {
                SetDate("AWARD_APP_START", "PROJECT", value);
            }
        }

        public DateTime AwardApprovalEnd
        {
            get
            {
                return GetDateProperty("AWARD_APP_END", "PROJECT", ID);
            }
            set
            {
                SetDate("AWARD_APP_END", "PROJECT", value);
            }
        }

        #endregion



    }
    #endregion ProjectSearch

}
