/*
 * Checks in SQL Server whether a heading still has something outstanding: responses not yet
 * accepted, exclusions not yet accepted, responses the current user has not scored, or paragraphs
 * that are not available. Each validator opens its own connection from Globals.ConnectionString
 * and formats this heading's ID, m_UserContextID and, where taken, a vendor unit ID straight into
 * the SQL text. It then reads a single count with ExecuteScalar. With the recursive flag set, that
 * count comes from a database function; otherwise an inline batch or query looks at this one
 * heading only. A zero count returns true and a nonzero count returns false, and the overloads
 * that take no flag pass true.
 */
using System;
using System.Data.SqlClient;

namespace BeldeRen
{
    public partial class Heading : BaseClasses.BaseObject
    {

        /// <summary>
        /// Returns true when no response on this heading is waiting for acceptance for the vendor
        /// in view. In the inline batch, vendor users are always judged by their own unit, which
        /// the batch looks up from m_UserContextID, so VendorUnitID plays no part for them there.
        /// For other users, VendorUnitID 0 checks all submitted vendors together, and a nonzero
        /// value narrows the check to that unit.
        /// </summary>
        internal bool ValidateOptionAccepted(Heading heading, int VendorUnitID, bool bRecursive)
        {
            // Starts true; a query that throws sets it to false in the catch below, so the check
            // fails.
            bool Result = true;
            // Only vendor users, or users with read rights on the acceptance view for this
            // project, run a query. Any other user skips the block and gets the initial true, so
            // this check never blocks them.
            if (User.isVendorUser(m_UserContextID) || RoleManager.IsEnable(m_UserContextID, this.ProjectID, BeldeRen.Function.TechnicalEvaluationHeadingAcceptanceView, Permisson.Read))
            {
                // Each call builds its own command and connection, and both are used only inside
                // this method.
                SqlCommand VCommand = new SqlCommand();
                VCommand.Connection = new SqlConnection();
                VCommand.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
                // Open comes before the try, so a connection failure is not turned into false. It
                // propagates to the caller, and only failures in the query itself are caught.
                VCommand.Connection.Open();
                try
                {
                    // bRecursive chooses between the database function and the inline batch. Both
                    // return one count, and that count is read the same way.
                    if (bRecursive == true)
                    {
                        // GetOutstandingAcceptanceCount takes the heading ID, the user ID and the
                        // vendor unit, in that order, and returns an UNACCEPTED_COUNT column;
                        // ExecuteScalar reads its first row.
                        VCommand.CommandText = String.Format("SELECT UNACCEPTED_COUNT FROM GetOutstandingAcceptanceCount({0}, {1}, {2}) ", this.ID, m_UserContextID, VendorUnitID);
                        // Convert.ToBoolean maps 0 to false and any other number to true, so after
                        // the negation only a zero count gives true. A null scalar, as when the
                        // function returns no rows, also converts to false and so passes.
                        Result = !System.Convert.ToBoolean(VCommand.ExecuteScalar());
                    }
                    else
                    {
                        // The batch keeps its count in @UNACCEPTED. Submitted vendors are the
                        // units linked to the heading's project with SUBMISSION_STATUS 2 or 4, and
                        // the caller is treated as a vendor when its unit has UNIT_TYPE_ID 2. The
                        // cursor selects only this heading, so the result is 0 or 1, and 0 if the
                        // heading row is missing. For a vendor, the heading counts when four
                        // things hold: its EXCLUDE is 0, null or equal to the vendor's own unit;
                        // the vendor has responses on it; none of them is accepted; and at least
                        // one was last updated by a user whose unit has UNIT_TYPE_ID 1.
                        VCommand.CommandText = String.Format(@"BEGIN
                         DECLARE @heading_id INT;
                         SET @heading_id = {0};
                         DECLARE @user_id INT;
                         SET @user_id = {1};
                         DECLARE @selected_vendor_unit_id INT;
                         SET @selected_vendor_unit_id = {2};
                         DECLARE @HEADING_ID1 INT;
                         DECLARE @UNACCEPTED INT;
                         DECLARE @SUBMITTEDVENDORCOUNT INT;
                         SET @SUBMITTEDVENDORCOUNT = (SELECT COUNT(UNIT_ID) FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = (SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = @heading_id) AND SUBMISSION_STATUS IN(2,4));
                         SET @UNACCEPTED = 0;
 
                         DECLARE @VENDOR_UNIT_ID INT;
                         SET @VENDOR_UNIT_ID = (SELECT     UNIT.UNIT_ID
                          FROM UNIT INNER JOIN
                          [USER] ON UNIT.UNIT_ID = [USER].UNIT_ID
                          WHERE ([USER].USER_ID = @user_id)) 

                         DECLARE @ISVENDOR INT;
                         IF (SELECT     UNIT.UNIT_TYPE_ID
                          FROM UNIT INNER JOIN
                          [USER] ON UNIT.UNIT_ID = [USER].UNIT_ID
                          WHERE ([USER].USER_ID = @user_id)) = 2
                          SET @ISVENDOR = 1;
                         ELSE
                          SET @ISVENDOR = 0;
  
                     DECLARE SELECTCURSOR CURSOR FOR
                      SELECT HEADING_ID FROM HEADING WHERE HEADING_ID = @heading_id
                     OPEN SELECTCURSOR;
                     FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;
                     WHILE @@FETCH_STATUS = 0
                     BEGIN
                      IF @ISVENDOR = 1
                       BEGIN
                       IF ((SELECT ISNULL(EXCLUDE,0) FROM HEADING WHERE HEADING_ID = @HEADING_ID1) = 0) OR ((SELECT ISNULL(EXCLUDE,0) FROM HEADING WHERE HEADING_ID = @HEADING_ID1) = @VENDOR_UNIT_ID) 
                        BEGIN
                         IF (SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @VENDOR_UNIT_ID) > 0
                       BEGIN
                        IF ((SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1 AND ISNULL (ACCEPT,0)<> 0 AND RESPONSE.VENDOR_ID = @VENDOR_UNIT_ID) = 0 )
                         AND ((SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1 AND UPDATE_USER_ID IN (SELECT [USER_ID] FROM [USER] WHERE UNIT_ID IN (SELECT UNIT_ID FROM UNIT WHERE UNIT_TYPE_ID = 1)) AND RESPONSE.VENDOR_ID = @VENDOR_UNIT_ID) > 0)
                        BEGIN
                         SET @UNACCEPTED = @UNACCEPTED + 1;
                        END 
                       END 
                         END 
                       END 
                      ELSE 
                       BEGIN
                       IF(SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID IN (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = (SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = @heading_id) AND SUBMISSION_STATUS IN(2,4))) > 0
                        BEGIN
                         IF @selected_vendor_unit_id = 0
                         BEGIN
                          IF(@SUBMITTEDVENDORCOUNT > 0) AND
                       ((SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1 AND ISNULL (ACCEPT,0)<> 0 AND RESPONSE.VENDOR_ID IN (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = (SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = @heading_id) AND SUBMISSION_STATUS IN(2,4))) < @SUBMITTEDVENDORCOUNT)
                          BEGIN
                           SET @UNACCEPTED = @UNACCEPTED + 1;
                          END
                         END
                         ELSE 
                          BEGIN
                      IF ((SELECT ISNULL(EXCLUDE,0) FROM HEADING WHERE HEADING_ID = @HEADING_ID1) = 0) OR ((SELECT ISNULL(EXCLUDE,0) FROM HEADING WHERE HEADING_ID = @HEADING_ID1) = @selected_vendor_unit_id) 
                        BEGIN
                         IF((SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @selected_vendor_unit_id ) > 0) AND 
                        (@SUBMITTEDVENDORCOUNT > 0) AND
                        ((SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1 AND ISNULL (ACCEPT,0)<> 0 AND RESPONSE.VENDOR_ID = @selected_vendor_unit_id AND RESPONSE.VENDOR_ID IN (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = (SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = @heading_id) AND SUBMISSION_STATUS IN(2,4))) = 0)
                         BEGIN
                          SET @UNACCEPTED = @UNACCEPTED + 1;
                         END
                        END 
                          END 
                        END
                       END
                      FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;
                     END;
                     CLOSE SELECTCURSOR;
                     DEALLOCATE SELECTCURSOR;
                        SELECT @UNACCEPTED AS UNACCEPTED;
                    END;", this.ID, m_UserContextID, VendorUnitID);
                        // For non-vendor users, nothing counts unless some submitted vendor has a
                        // response on the heading. Example with VendorUnitID 0: 3 submitted
                        // vendors and 2 accepted responses among them give 2 < 3, so @UNACCEPTED
                        // becomes 1 and the method returns false. With a nonzero VendorUnitID, the
                        // heading counts only when that unit is not excluded from it, has a
                        // response on it, and has no accepted response while it is a submitted
                        // vendor.
                        Result = !System.Convert.ToBoolean(VCommand.ExecuteScalar());
                    }
                }
                catch { Result = false; }
                finally
                {
                    // Runs whether the query succeeded or its failure was caught, so the
                    // connection opened above is closed before the method returns.
                    VCommand.Connection.Close();
                    VCommand = null;
                }
            }
            // True here means either the count was zero or the permission check skipped the query
            // entirely.
            return Result;
        }
        internal bool ValidateExclusionAccepted(Heading heading, int VendorUnitID)
        {
            // Defaults to the recursive form, which asks GetOutstandingExcludeCount instead of
            // looking at this heading alone.
            return ValidateExclusionAccepted(heading, VendorUnitID, true);
        }
        /// <summary>
        /// Returns true when no exclusion on this heading is waiting for the relevant unit's
        /// acceptance. As in ValidateOptionAccepted, the inline batch judges vendor users by their
        /// own unit and all other users by VendorUnitID.
        /// </summary>
        internal bool ValidateExclusionAccepted(Heading heading, int VendorUnitID, bool bRecursive)
        {
            bool Result = true;
            // There is no permission gate here, unlike ValidateOptionAccepted, so every caller
            // runs the query. As there, Open is outside try, and a query that throws sets Result
            // to false.
            SqlCommand VCommand = new SqlCommand();
            VCommand.Connection = new SqlConnection();
            VCommand.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
            VCommand.Connection.Open();
            try
            {
                if (bRecursive == true)
                {
                    // GetOutstandingExcludeCount takes the same three arguments, in the same
                    // order, as the acceptance function and returns UNACCEPTED_COUNT.
                    VCommand.CommandText = String.Format("SELECT UNACCEPTED_COUNT FROM GetOutstandingExcludeCount({0}, {1}, {2}) ", ID, m_UserContextID, VendorUnitID);
                    // A zero count, or a null scalar when the function returns no rows, gives
                    // true; any other count gives false.
                    Result = !System.Convert.ToBoolean(VCommand.ExecuteScalar());
                }
                else
                {
                    // A heading counts when three things hold. Its EXCLUDE is nonzero. That
                    // EXCLUDE differs from the unit in view, which is the caller's own unit for a
                    // vendor (UNIT_TYPE_ID 2) and VendorUnitID for anyone else. And that unit has
                    // no HEADING_EXCLUDE row for the heading with a nonzero ACCEPTED. A heading
                    // whose EXCLUDE is 0 or null never counts. The cursor covers only this
                    // heading, so the result is 0 or 1.
                    VCommand.CommandText = String.Format(@"BEGIN
                     DECLARE @heading_id INT;
                     SET @heading_id = {0};
                     DECLARE @user_id INT;
                     SET @user_id = {1};
                     DECLARE @selected_vendor_unit_id INT;
                     SET @selected_vendor_unit_id = {2};
                     DECLARE @HEADING_ID1 INT;
                     DECLARE @UNACCEPTED INT;
                     DECLARE @SUBMITTEDVENDORCOUNT INT;
                     SET @SUBMITTEDVENDORCOUNT = (SELECT COUNT(UNIT_ID) FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = (SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = @heading_id) AND SUBMISSION_STATUS IN(2,4));
                     SET @UNACCEPTED = 0;
 
                     DECLARE @VENDOR_UNIT_ID INT;
                     SET @VENDOR_UNIT_ID = (SELECT     UNIT.UNIT_ID
                      FROM UNIT INNER JOIN
                      [USER] ON UNIT.UNIT_ID = [USER].UNIT_ID
                      WHERE ([USER].USER_ID = @user_id)) 

                     DECLARE @ISVENDOR INT;
                     IF (SELECT     UNIT.UNIT_TYPE_ID
                      FROM UNIT INNER JOIN
                      [USER] ON UNIT.UNIT_ID = [USER].UNIT_ID
                      WHERE ([USER].USER_ID = @user_id)) = 2
                      SET @ISVENDOR = 1;
                     ELSE
                      SET @ISVENDOR = 0;
  
                     DECLARE SELECTCURSOR CURSOR FOR
                      SELECT HEADING_ID FROM HEADING WHERE HEADING_ID = @heading_id
                     OPEN SELECTCURSOR;
                     FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;
                     WHILE @@FETCH_STATUS = 0
                     BEGIN
                      IF @ISVENDOR = 1
                       BEGIN
                        IF ((SELECT ISNULL(EXCLUDE,0) FROM HEADING WHERE HEADING_ID = @HEADING_ID1) <> 0) AND ((SELECT ISNULL(EXCLUDE,0) FROM HEADING WHERE HEADING_ID = @HEADING_ID1) <> @VENDOR_UNIT_ID) 
                        BEGIN
                       IF (SELECT COUNT(HEADING_EXCLUDE_ID) FROM HEADING_EXCLUDE WHERE HEADING_ID = @HEADING_ID1 AND VENDOR_ID = @VENDOR_UNIT_ID AND ISNULL(ACCEPTED,0) <> 0) = 0 
                       BEGIN
                        SET @UNACCEPTED = @UNACCEPTED + 1;
                       END 
                         END 
                       END 
                      ELSE 
                       BEGIN
                      IF ((SELECT ISNULL(EXCLUDE,0) FROM HEADING WHERE HEADING_ID = @HEADING_ID1) <> 0) AND ((SELECT ISNULL(EXCLUDE,0) FROM HEADING WHERE HEADING_ID = @HEADING_ID1) <> @selected_vendor_unit_id) 
                        BEGIN
                       IF (SELECT COUNT(HEADING_EXCLUDE_ID) FROM HEADING_EXCLUDE WHERE HEADING_ID = @HEADING_ID1 AND VENDOR_ID = @selected_vendor_unit_id AND ISNULL(ACCEPTED,0) <> 0) = 0 
                           BEGIN
                             SET @UNACCEPTED = @UNACCEPTED + 1;
                           END
                        END 
                       END 
                      FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;
                     END;
                     CLOSE SELECTCURSOR;
                     DEALLOCATE SELECTCURSOR;
                        SELECT @UNACCEPTED AS UNACCEPTED;
                    END;", ID, m_UserContextID, VendorUnitID);
                    // Example for a non-vendor caller: EXCLUDE 7, VendorUnitID 5 and no accepted
                    // HEADING_EXCLUDE row for unit 5 give @UNACCEPTED 1, so the method returns
                    // false. With VendorUnitID 7, EXCLUDE equals the selected unit, so the heading
                    // is skipped and the method returns true.
                    Result = !System.Convert.ToBoolean(VCommand.ExecuteScalar());
                }
            }
            catch { Result = false; }
            finally
            {
                // Closes the connection after a successful query and after a caught failure alike.
                VCommand.Connection.Close();
                VCommand = null;
            }
            return Result;
        }
        internal bool ValidateScoringCompleted(Heading heading, int VendorUnitID)
        {
            // Defaults to the recursive form, which counts through GetOutstandingScoreCount.
            return ValidateScoringCompleted(heading, VendorUnitID, true);
        }
        /// <summary>
        /// Returns true when the current user has nothing left to score on this heading. There is
        /// no permission gate in C# here; instead, the inline batch reads the user's scoring rights
        /// itself. Unlike the acceptance check, only units with SUBMISSION_STATUS 2 count as
        /// submitted vendors.
        /// </summary>
        internal bool ValidateScoringCompleted(Heading heading, int VendorUnitID, bool bRecursive)
        {
            bool Result = true;
            SqlCommand VCommand = new SqlCommand();
            VCommand.Connection = new SqlConnection();
            VCommand.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
            // As in the other validators, a failed Open propagates to the caller instead of
            // returning false.
            VCommand.Connection.Open();
            try
            {
                // With bRecursive false, the inline batch below runs. Example with VendorUnitID 0
                // and commercial rights: 3 submitted vendors that all responded give
                // @SUBMISSIONCOUNT 3. If the user has C_SCORE above 0 on only 2 of those
                // responses, then 2 < 3 adds 1 and the method returns false. If only 2 of the 3
                // responded, any 2 of the user's links on those responses are enough, whether
                // scored or not. For a specific vendor, the heading counts when that vendor is
                // submitted and has responded but the user has no positive score on its responses.
                if (bRecursive == true)
                {
                    // Globals.SqlTimeZoneOffset is formatted into the SQL text as it stands, so it
                    // has to render as something the function call accepts as its fourth argument.
                    VCommand.CommandText = String.Format("SELECT UNSCORED_COUNT FROM GetOutstandingScoreCount({0}, {1}, {2},{3}) ", ID, m_UserContextID, VendorUnitID, BeldeRen.Utils.Globals.SqlTimeZoneOffset);
                    // A zero count, or a null scalar from the function, passes; any nonzero count
                    // fails.
                    Result = !System.Convert.ToBoolean(VCommand.ExecuteScalar());
                }
                else
                {
                    // The batch keeps its count in @UNSCORED. The technical rights count is the
                    // number of FUNCTION_ROLE_RIGHTS rows with PERMISSION 1 and function 10091,
                    // and the commercial rights count uses function 10092. Both cover the user's
                    // roles on the project whose STARTING is at or before {3} and whose ENDING is
                    // null or at or after {3}. The cursor picks this heading only if its PARENT_ID
                    // is not null and not 0 and it has positive POINTS or T_MAX; otherwise the
                    // result is 0. The commercial (POINTS) check and the technical (T_MAX) check
                    // can each add 1, so the result ranges from 0 to 2.
                    VCommand.CommandText = String.Format(@"BEGIN
                         DECLARE @heading_id INT;
                         SET @heading_id = {0};
                         DECLARE @user_id INT;
                         SET @user_id = {1};
                         DECLARE @selected_vendor_unit_id INT;
                         SET @selected_vendor_unit_id = {2};
                         DECLARE @HEADING_ID1 INT;
                         DECLARE @PROJECT_ID INT;
                         DECLARE @COMMERCIALSCORERIGHTS INT;
                         DECLARE @TECHNICALSCORERIGHTS INT;
                         SET @COMMERCIALSCORERIGHTS = 0;
                         SET @TECHNICALSCORERIGHTS = 0;
                         DECLARE @UNSCORED INT;
                         DECLARE @SUBMISSIONCOUNT INT;
                         SET @SUBMISSIONCOUNT = 0;
                         DECLARE @SUBMITTEDVENDORCOUNT INT;
                         SET @PROJECT_ID = (SELECT PROJECT_ID FROM HEADING WHERE HEADING_ID = @heading_id)
                         SET @SUBMITTEDVENDORCOUNT = (SELECT COUNT(UNIT_ID) FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = @PROJECT_ID AND SUBMISSION_STATUS IN(2));
                         SET @UNSCORED = 0;
                         DECLARE @VENDOR_UNIT_ID INT;
                         SET @VENDOR_UNIT_ID = (SELECT     UNIT.UNIT_ID
                         FROM UNIT INNER JOIN
                         [USER] ON UNIT.UNIT_ID = [USER].UNIT_ID
                         WHERE ([USER].USER_ID = @user_id)) 

                         SET @TECHNICALSCORERIGHTS = (SELECT COUNT(FUNCTION_ROLE_RIGHTS_ID) FROM FUNCTION_ROLE_RIGHTS
                         WHERE ROLE_ID IN (SELECT TOP 100 PERCENT ROLE_ID FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = @PROJECT_ID AND USER_ID=@user_id AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING >= {3})) AND dbo.USER_PROJECT_ROLE_LINK.STARTING <= {3})
                         AND FUNCTION_ID = 10091 AND PERMISSION = 1)
                         SET @COMMERCIALSCORERIGHTS = (SELECT COUNT(FUNCTION_ROLE_RIGHTS_ID) FROM FUNCTION_ROLE_RIGHTS
                         WHERE ROLE_ID IN (SELECT TOP 100 PERCENT ROLE_ID FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = @PROJECT_ID AND USER_ID=@user_id AND ((dbo.USER_PROJECT_ROLE_LINK.ENDING IS NULL) OR (dbo.USER_PROJECT_ROLE_LINK.ENDING >= {3})) AND dbo.USER_PROJECT_ROLE_LINK.STARTING <= {3})
                         AND FUNCTION_ID = 10092 AND PERMISSION = 1)
                         DECLARE SELECTCURSOR CURSOR FOR
                          SELECT HEADING_ID FROM HEADING WHERE ((ISNULL(POINTS, 0) > 0) OR (ISNULL(T_MAX,0) > 0))
                          AND PARENT_ID <> 0 AND HEADING_ID = @heading_id
                         OPEN SELECTCURSOR;
                         FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;
                         WHILE @@FETCH_STATUS = 0
                         BEGIN
                           IF(SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1) > 0
                            BEGIN
                             IF @selected_vendor_unit_id = 0
                          BEGIN
                            IF(@SUBMITTEDVENDORCOUNT > 0)
                           BEGIN
                            IF ((@COMMERCIALSCORERIGHTS > 0) AND ((SELECT ISNULL(POINTS,0) FROM HEADING WHERE HEADING_ID = @HEADING_ID1)>0))
                              BEGIN
                             SET @SUBMISSIONCOUNT = (SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID IN (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = @PROJECT_ID AND SUBMISSION_STATUS IN(2)))
                             IF (@SUBMISSIONCOUNT = @SUBMITTEDVENDORCOUNT)
                               BEGIN
                              if((SELECT COUNT(USER_RESPONSE_LINK_ID) FROM USER_RESPONSE_LINK WHERE USER_ID = @user_id AND C_SCORE > 0 AND RESPONSE_ID IN (SELECT RESPONSE_ID FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID IN (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = @PROJECT_ID AND SUBMISSION_STATUS IN(2))))< @SUBMITTEDVENDORCOUNT)
                                SET @UNSCORED = @UNSCORED + 1;
                               END
                             ELSE
                              BEGIN
                               if((SELECT COUNT(USER_RESPONSE_LINK_ID) FROM USER_RESPONSE_LINK WHERE USER_ID = @user_id AND RESPONSE_ID IN (SELECT RESPONSE_ID FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID IN (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = @PROJECT_ID AND SUBMISSION_STATUS IN(2))))< @SUBMISSIONCOUNT)
                               SET @UNSCORED = @UNSCORED + 1;
                              END
                             END
                            IF ((@TECHNICALSCORERIGHTS > 0) AND ((SELECT ISNULL(T_MAX,0) FROM HEADING WHERE HEADING_ID = @HEADING_ID1)>0))
                              BEGIN
                             SET @SUBMISSIONCOUNT = (SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID IN (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = @PROJECT_ID AND SUBMISSION_STATUS IN(2)))
                             IF (@SUBMISSIONCOUNT = @SUBMITTEDVENDORCOUNT)
                               BEGIN
                              if((SELECT COUNT(USER_RESPONSE_LINK_ID) FROM USER_RESPONSE_LINK WHERE USER_ID = @user_id AND T_SCORE > 0 AND RESPONSE_ID IN (SELECT RESPONSE_ID FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID IN (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = @PROJECT_ID AND SUBMISSION_STATUS IN(2))))< @SUBMITTEDVENDORCOUNT)
                                SET @UNSCORED = @UNSCORED + 1;
                               END
                             ELSE
                              BEGIN
                               if((SELECT COUNT(USER_RESPONSE_LINK_ID) FROM USER_RESPONSE_LINK WHERE USER_ID = @user_id AND RESPONSE_ID IN (SELECT RESPONSE_ID FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID IN (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = @PROJECT_ID AND SUBMISSION_STATUS IN(2))))< @SUBMISSIONCOUNT)
                               SET @UNSCORED = @UNSCORED + 1;
                              END
                             END

                           END
                           END
                             ELSE
                              BEGIN
                          IF ((@COMMERCIALSCORERIGHTS > 0) AND ((SELECT ISNULL(POINTS,0) FROM HEADING WHERE HEADING_ID = @HEADING_ID1)>0))
                            BEGIN
                             IF(@SUBMITTEDVENDORCOUNT > 0) AND ((SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @selected_vendor_unit_id AND RESPONSE.VENDOR_ID IN 
                            (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = @PROJECT_ID AND SUBMISSION_STATUS IN(2))) > 0)
                            AND ((SELECT COUNT(USER_RESPONSE_LINK_ID) FROM USER_RESPONSE_LINK WHERE USER_ID = @user_id AND C_SCORE > 0 AND RESPONSE_ID IN (SELECT RESPONSE_ID FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @selected_vendor_unit_id))= 0)
                             BEGIN
                              SET @UNSCORED = @UNSCORED + 1;
                             END 
                            END
                          IF ((@TECHNICALSCORERIGHTS > 0) AND ((SELECT ISNULL(T_MAX,0) FROM HEADING WHERE HEADING_ID = @HEADING_ID1)>0))
                            BEGIN
                             IF(@SUBMITTEDVENDORCOUNT > 0) AND ((SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @selected_vendor_unit_id AND RESPONSE.VENDOR_ID IN 
                            (SELECT UNIT_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = @PROJECT_ID AND SUBMISSION_STATUS IN(2))) > 0)
                            AND ((SELECT COUNT(USER_RESPONSE_LINK_ID) FROM USER_RESPONSE_LINK WHERE USER_ID = @user_id AND T_SCORE > 0 AND RESPONSE_ID IN (SELECT RESPONSE_ID FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @selected_vendor_unit_id))= 0)
                             BEGIN
                              SET @UNSCORED = @UNSCORED + 1;
                             END
                            END
                             END
                            END
                          FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;
                         END;
                         CLOSE SELECTCURSOR;
                         DEALLOCATE SELECTCURSOR;
                            SELECT @UNSCORED AS UNSCORED;
                        END;", ID, m_UserContextID, VendorUnitID, BeldeRen.Utils.Globals.SqlTimeZoneOffset);
                    // A nonzero @UNSCORED gives false. A query that throws sets Result to false.
                    Result = !Convert.ToBoolean(VCommand.ExecuteScalar());
                }
            }
            catch
            {
                // Reached when the query throws, for example on an SQL error in the batch, and the
                // heading is then reported as not fully scored.
                Result = false;
            }
            finally
            {
                // Closes the connection whether the batch succeeded or failed.
                VCommand.Connection.Close();
                VCommand = null;
            }
            return Result;
        }
        /// <summary>
        /// Returns true when no paragraph linked to this heading is unavailable; with Recursive
        /// set, the check covers every heading GetSubHeadings returns for this ID. A paragraph is
        /// unavailable when its own PARAGRAPH_STATUS_ID is not 2. It is also unavailable when that
        /// status is 2 but its detail row in the project's base language has a status other than 2.
        /// No vendor or user value enters this check.
        /// </summary>
        internal bool ValidateParagraphsAvailable(Heading heading, bool Recursive)
        {
            bool Result = true;
            SqlCommand VCommand = new SqlCommand();
            VCommand.Connection = new SqlConnection();
            VCommand.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
            // Open is outside the try here too, so a connection failure propagates to the caller.
            VCommand.Connection.Open();
            try
            {
                if (Recursive == true)
                {
                    // Because of the inner join to PARAGRAPH_DETAIL, a paragraph with no detail
                    // row is never counted. A paragraph whose own status is not 2 is counted once
                    // per detail row in any language. The caller only distinguishes zero from
                    // nonzero, so the inflated count does not change the result.
                    VCommand.CommandText = String.Format(@"SELECT COUNT(dbo.PARAGRAPH.PARAGRAPH_ID) AS UNAVAILABLE_PARAGRAPHS
                    FROM  dbo.PARAGRAPH_HEADING_LINK INNER JOIN
                    dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN
					dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID INNER JOIN
					dbo.HEADING ON dbo.PARAGRAPH_HEADING_LINK.HEADING_ID = dbo.HEADING.HEADING_ID INNER JOIN
					dbo.PROJECT ON dbo.HEADING.PROJECT_ID = dbo.PROJECT.PROJECT_ID
                    WHERE ((dbo.PARAGRAPH.PARAGRAPH_STATUS_ID <> 2) OR ((dbo.PARAGRAPH.PARAGRAPH_STATUS_ID = 2) AND (dbo.PARAGRAPH_DETAIL.PARAGRAPH_STATUS_ID <> 2) AND (dbo.PARAGRAPH_DETAIL.LANGUAGE_ID = dbo.PROJECT.BASE_LANGUAGE_ID)))
                    AND HEADING.HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0})) ", this.ID.ToString());
                }
                else
                {
                    // Uses the same filter, limited to links on this exact heading ID, so
                    // paragraphs under child headings are not checked.
                    VCommand.CommandText = String.Format(@"SELECT COUNT(dbo.PARAGRAPH.PARAGRAPH_ID) AS UNAVAILABLE_PARAGRAPHS
                    FROM  dbo.PARAGRAPH_HEADING_LINK INNER JOIN
                    dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN
					dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID INNER JOIN
					dbo.HEADING ON dbo.PARAGRAPH_HEADING_LINK.HEADING_ID = dbo.HEADING.HEADING_ID INNER JOIN
					dbo.PROJECT ON dbo.HEADING.PROJECT_ID = dbo.PROJECT.PROJECT_ID
                    WHERE ((dbo.PARAGRAPH.PARAGRAPH_STATUS_ID <> 2) OR ((dbo.PARAGRAPH.PARAGRAPH_STATUS_ID = 2) AND (dbo.PARAGRAPH_DETAIL.PARAGRAPH_STATUS_ID <> 2) AND (dbo.PARAGRAPH_DETAIL.LANGUAGE_ID = dbo.PROJECT.BASE_LANGUAGE_ID)))
                    AND HEADING.HEADING_ID = {0} ", this.ID.ToString());
                }
                // Any nonzero count of unavailable paragraphs gives false. A query that throws
                // lands in the catch and gives false.
                Result = !System.Convert.ToBoolean(VCommand.ExecuteScalar());
            }
            catch
            {
                Result = false;
            }
            finally
            {
                // Closes the connection on both the success path and the failure path.
                VCommand.Connection.Close();
                VCommand = null;
            }
            return Result;
        }
        /// <summary>
        /// Passes true as the second argument, the same default that the ValidateExclusionAccepted
        /// and ValidateScoringCompleted overloads use.
        /// </summary>
        internal bool ValidateParagraphsEditableNoHistory(Heading heading)
        {
            return ValidateParagraphsEditableNoHistory(heading, true);
        }
    }
}
