/*
 * Builds the figures behind a project's vendor dashboards: bid compliance and negotiation charts,
 * inspection correspondence checks, delivery and negotiation progress counts, and derived delivery
 * dates. The two chart methods first switch to the vendor unit's copy project when one exists.
 * They then walk documents, headings and responses in memory and return a one-table DataSet of
 * CHARTITEM/CHARTVALUE rows. The inspection and progress members instead run COUNT queries over a
 * SqlConnection opened per call and closed in finally. Errors are traced and turned into a default
 * result. Instance members use base.ID as the project id, and the date-string properties show "-"
 * for an unset DateTime.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.ComponentModel;
using System.Text;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using BrivaRex;
using System.Security.Cryptography;


namespace BeldeRen
{
	public partial class Project : BaseObject
	{
        /// <summary>
        /// Counts every heading that requires a submission, across the documents this user may see,
        /// and sorts each submitted one into non-compliant, no compliance specified or fully
        /// compliant for the chart rows built below.
        /// </summary>
        public static DataSet GetVendorBidCompliance(int iProjectID, int iUserID, int iUnitID)
        {
            User user = new User(iUserID, "");
            // A copy project id of 0 means the unit has no copy, so the original project id is
            // used both for loading documents and for reading the project status.
            int copyProjectID = UnitProjectLink.GetCopyProjectID(iProjectID, iUnitID);
            Documents docs = new Documents((copyProjectID == 0) ? iProjectID : copyProjectID, user.ID, true);

            Project pProject = new Project((copyProjectID == 0) ? iProjectID : copyProjectID, user.ID);

            int iNoOfHeadings = 0;
            int iHasSubmission = 0;
            int iNotSubmitted = 0;

            int iNoComplianceSpecified = 0;
            int iNonCompliantSubmission = 0;
            int iFullyCompliant = 0;

            foreach (Document doc in docs)
            {
                // Non-vendor users see every document. Vendor users see only documents where they
                // hold the Submission permission, unless the project status is Awarded, which
                // opens all documents to them.
                if (user.isVendor == false || RoleManager.IsEnable(iUserID, doc.ID, Permisson.Submission) == true || pProject.Status == ProjectStatusType.Awarded)
                {
                    foreach (Heading head in doc.AllSubHeadings)
                    {
                        // The unit id is assigned before SubmissionRequired, HasSubmission or
                        // Responses is read on the heading, so all of those reads happen with this
                        // unit selected.
                        head.SelectedVendorUnitID = iUnitID;
                        if (head.SubmissionRequired == true)
                        {
                            iNoOfHeadings++;
                            if (head.HasSubmission == true)
                            {
                                iHasSubmission++;
                                // A submitted heading that needs no compliance selection lands in
                                // the "no compliance specified" bucket, and its responses are not
                                // examined.
                                if (head.ComplianceSelectRequired == false)
                                {
                                    iNoComplianceSpecified++;
                                }
                                else
                                {
                                    int iTotalResponses = 0;
                                    int iTotalCompliantOptions = 0;
                                    int iTotalNonCompliantOptions = 0;
                                    int iTotalCompliantSelections = 0;
                                    int iTotalNonCompliantSelections = 0;

                                    // Responses with ComplianceID 1 count as compliant options and
                                    // all others as non-compliant. An Accept value above zero
                                    // marks the option as selected.
                                    foreach (Response resp in head.Responses)
                                    {
                                        iTotalResponses++;
                                        if (resp.ComplianceID == 1)
                                        {
                                            iTotalCompliantOptions++;
                                            if (resp.Accept > 0)
                                            {
                                                iTotalCompliantSelections++;
                                            }
                                        }
                                        else
                                        {
                                            iTotalNonCompliantOptions++;
                                            if (resp.Accept > 0)
                                            {
                                                iTotalNonCompliantSelections++;
                                            }
                                        }
                                    }
                                    // When nothing is selected, the options decide the bucket: two
                                    // compliant options and no selection count as fully compliant,
                                    // while three non-compliant options only count as
                                    // non-compliant. Any compliant selection makes the heading
                                    // fully compliant, even if non-compliant options are also
                                    // selected.
                                    if (iTotalCompliantSelections == 0 && iTotalNonCompliantSelections == 0)
                                    {
                                        if (iTotalCompliantOptions > 0)
                                        {
                                            iFullyCompliant++;
                                        }
                                        else
                                        {
                                            iNonCompliantSubmission++;
                                        }
                                    }
                                    else if (iTotalCompliantSelections > 0)
                                    {
                                        iFullyCompliant++;
                                    }
                                    else
                                    {
                                        iNonCompliantSubmission++;
                                    }
                                }

                            }
                            else
                            {
                                iNotSubmitted++;
                            }
                        }

                    }

                }
            }
            // Returns null, not an empty DataSet, when no visible heading requires a submission,
            // so callers must test for null before binding the chart.
            if (iNoOfHeadings == 0)
            {
                return null;
            }
            else
            {
                // The table has one string column and one int column. It gets three rows in a
                // fixed order: non-compliant, no compliance specified, fully compliant. Labels
                // come from GetBasePageString.
                DataSet dsTemp = new DataSet();

                dsTemp.Tables.Add(new DataTable());
                DataColumn dtCol = new DataColumn();
                dtCol.DataType = System.Type.GetType("System.String");
                dtCol.ColumnName = "CHARTITEM";
                dsTemp.Tables[0].Columns.Add(dtCol);

                dtCol = new DataColumn();
                dtCol.DataType = System.Type.GetType("System.Int32");
                dtCol.ColumnName = "CHARTVALUE";
                dsTemp.Tables[0].Columns.Add(dtCol);

                DataRow dtRow = null;

                dtRow = dsTemp.Tables[0].NewRow();
                dtRow["CHARTITEM"] = Globals.GetBasePageString("Project.NonCompliantSubmission");
                dtRow["CHARTVALUE"] = iNonCompliantSubmission;
                dsTemp.Tables[0].Rows.Add(dtRow);

                dtRow = dsTemp.Tables[0].NewRow();
                dtRow["CHARTITEM"] = Globals.GetBasePageString("Project.NoCompliantSpecified");
                dtRow["CHARTVALUE"] = iNoComplianceSpecified;
                dsTemp.Tables[0].Rows.Add(dtRow);

                dtRow = dsTemp.Tables[0].NewRow();
                dtRow["CHARTITEM"] = Globals.GetBasePageString("Project.FullyComplaint");
                dtRow["CHARTVALUE"] = iFullyCompliant;
                dsTemp.Tables[0].Rows.Add(dtRow);

                return dsTemp;
            }
        }

        /// <summary>
        /// Counts the submitted headings this unit may see. Each one is split into accepted, or not
        /// accepted grouped by who last updated its first response. The method always returns the
        /// three-row chart DataSet, even when every count is zero.
        /// </summary>
        public static DataSet GetVendorNegotiationStatus(int iProjectID, int iUserID, int iUnitID)
        {
            User user = new User(iUserID, "");
            int copyProjectID = UnitProjectLink.GetCopyProjectID(iProjectID, iUnitID);
            Documents docs = new Documents((copyProjectID == 0) ? iProjectID : copyProjectID, user.ID, true);

            Project pProject = new Project((copyProjectID == 0) ? iProjectID : copyProjectID, user.ID);

            int iResponseNo = 0;
            int iResponseNo_Customer = 0;
            int iAccepted = 0;

            foreach (Document doc in docs)
            {
                if (user.isVendor == false || RoleManager.IsEnable(iUserID, doc.ID, Permisson.Submission) == true || pProject.Status == ProjectStatusType.Awarded)
                {
                    foreach (Heading head in doc.AllSubHeadings)
                    {
                        head.SelectedVendorUnitID = iUnitID;
                        int iExclude = head.Exclude;
                        // An Exclude of 0 keeps the heading for every unit; any other value keeps
                        // it only for the unit whose id matches.
                        if (iExclude == 0 || iExclude == iUnitID)
                        {
                            if (head.SubmissionRequired == true && head.HasSubmission == true)
                            {
                                bool notaccepted = false;
                                // The loop stops at the first response with a non-zero Accept, so
                                // a heading adds at most one to iAccepted. notaccepted becomes
                                // true exactly when such a response is found.
                                foreach (Response resp in head.Responses)
                                {
                                    int buf = resp.Accept;
                                    if (buf != 0)
                                    {
                                        iAccepted++;
                                        notaccepted = true;
                                        break;
                                    }
                                }

                                if (notaccepted == false)
                                {
                                    // A heading with no accepted response is classified by the
                                    // UpdateUserID of its first response. A vendor user there adds
                                    // to the AcceptByCustomer row, and anyone else adds to the
                                    // AcceptVendor row.
                                    if (User.isVendorUser(head.Responses[0].UpdateUserID))
                                    {
                                        iResponseNo_Customer++;
                                    }
                                    else
                                    {
                                        iResponseNo++;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Row order is AcceptByCustomer, AcceptVendor, AcceptedSubmission, matching
            // iResponseNo_Customer, iResponseNo and iAccepted.
            DataSet dsTemp = new DataSet();

            dsTemp.Tables.Add(new DataTable());
            DataColumn dtCol = new DataColumn();
            dtCol.DataType = System.Type.GetType("System.String");
            dtCol.ColumnName = "CHARTITEM";
            dsTemp.Tables[0].Columns.Add(dtCol);

            dtCol = new DataColumn();
            dtCol.DataType = System.Type.GetType("System.Int32");
            dtCol.ColumnName = "CHARTVALUE";
            dsTemp.Tables[0].Columns.Add(dtCol);

            DataRow dtRow = null;

            dtRow = dsTemp.Tables[0].NewRow();
            dtRow["CHARTITEM"] = Globals.GetBasePageString("Project.AcceptByCustomer");
            dtRow["CHARTVALUE"] = iResponseNo_Customer;
            dsTemp.Tables[0].Rows.Add(dtRow);

            dtRow = dsTemp.Tables[0].NewRow();
            dtRow["CHARTITEM"] = Globals.GetBasePageString("Project.AcceptVendor");
            dtRow["CHARTVALUE"] = iResponseNo;
            dsTemp.Tables[0].Rows.Add(dtRow);

            dtRow = dsTemp.Tables[0].NewRow();
            dtRow["CHARTITEM"] = Globals.GetBasePageString("Project.AcceptedSubmission");
            dtRow["CHARTVALUE"] = iAccepted;
            dsTemp.Tables[0].Rows.Add(dtRow);

            return dsTemp;
        }

        public static DataSet GetVendorPriceByLowestValue(int iProjectID, int iUserID, int ColNumber)
        {
            DataSet dsTemp = new DataSet();

            return dsTemp;
        }

        /// <summary>
        /// Returns false when the project's inspections have correspondence with no ACTION_USER_ID
        /// that was last updated by someone other than this user, for the chosen vendor id. Returns
        /// true otherwise.
        /// </summary>
        public static bool ValidateInspectionCorrespondenceDone(int iProjectID, int iUserContextID)
        {
            User usrUser = new User(iUserContextID, "");
            
            SqlCommand cmdAction = new SqlCommand();
            cmdAction.Connection = new SqlConnection(Globals.ConnectionString);
            cmdAction.Connection.Open();
            // Vendor users and TPI users on this project filter by their own UnitID; every other
            // user filters by VENDOR_ID 1.
            cmdAction.CommandText = string.Format(@"SELECT COUNT(dbo.CORRESPOND.CORRESPOND_ID) AS CORRESPONDENCE_COUNT
FROM dbo.INSPECTION INNER JOIN dbo.CORRESPOND ON dbo.INSPECTION.INSPECTION_ID = dbo.CORRESPOND.INSPECTION_ID
WHERE (dbo.INSPECTION.PROJECT_ID = {0}) AND (ISNULL(dbo.CORRESPOND.ACTION_USER_ID, 0) = 0) AND (dbo.CORRESPOND.UPDATE_USER_ID <> {1}) AND 
(dbo.CORRESPOND.VENDOR_ID = {2})", iProjectID, usrUser.ID, (usrUser.isVendor || User.isTPIUser(usrUser.ID, iProjectID)) ? usrUser.UnitID : 1);
            // If the query throws, the message is traced and the method falls through to return
            // true.
            try
            {
                int iTemp = (int)cmdAction.ExecuteScalar();
                if (iTemp > 0)
                {
                    return false;
                }
            }
            catch (Exception exp)
            {
                Debug.Trace(exp.Message);
            }
            finally
            {
                // This finally block also runs on the early return false, so the connection is
                // closed on every path.
                cmdAction.Connection.Close();
                cmdAction = null;
            }

            return true;
        }

        /// <summary>
        /// Runs the same correspondence count as ValidateInspectionCorrespondenceDone but returns
        /// the number itself. The result is 0 when the query fails.
        /// </summary>
        public static int GetUnopenedInspectionCorrespondence(int iProjectID, int iUserContextID)
        {
            User usrUser = new User(iUserContextID, "");

            int iReturn = 0;
            SqlCommand cmdAction = new SqlCommand();
            cmdAction.Connection = new SqlConnection(Globals.ConnectionString);
            cmdAction.Connection.Open();
            cmdAction.CommandText = string.Format(@"SELECT COUNT(dbo.CORRESPOND.CORRESPOND_ID) AS CORRESPONDENCE_COUNT
FROM dbo.INSPECTION INNER JOIN dbo.CORRESPOND ON dbo.INSPECTION.INSPECTION_ID = dbo.CORRESPOND.INSPECTION_ID
WHERE (dbo.INSPECTION.PROJECT_ID = {0}) AND (ISNULL(dbo.CORRESPOND.ACTION_USER_ID, 0) = 0) AND (dbo.CORRESPOND.UPDATE_USER_ID <> {1}) AND 
(dbo.CORRESPOND.VENDOR_ID = {2})", iProjectID, usrUser.ID, (usrUser.isVendor || User.isTPIUser(usrUser.ID, iProjectID)) ? usrUser.UnitID : 1);
            try
            {
                iReturn = (int)cmdAction.ExecuteScalar();            
            }
            catch (Exception exp)
            {
                Debug.Trace(exp.Message);
            }
            finally
            {
                cmdAction.Connection.Close();
                cmdAction = null;
            }

            return iReturn;
        }

        /// <summary>
        /// Projects whose status ordinal is Tendered or higher, other than Closed, pass without a
        /// query. Otherwise the method returns false if any inspection with status id 2 is
        /// published to this user's side.
        /// </summary>
        public static bool ValidateInspectionsActioned(int iProjectID, int iUserID)
        {
            if ((int)GetStatus(iProjectID) >= (int)ProjectStatusType.Tendered && GetStatus(iProjectID) != ProjectStatusType.Closed)
            {
                return true;
            }

            // Vendor and TPI users are checked against inspections with PUB_VENDOR set; everyone
            // else against inspections with PUB_CUSTOMER set. A NULL flag counts as not published.
            string strQuery = (User.isVendorUser(iUserID) || User.isTPIUser(iUserID, iProjectID)) ? "(ISNULL(PUB_VENDOR, 0) = 1)" : "(ISNULL(PUB_CUSTOMER, 0) = 1)";

            SqlCommand cmdAction = new SqlCommand();
            cmdAction.Connection = new SqlConnection(Globals.ConnectionString);
            cmdAction.Connection.Open();
            cmdAction.CommandText = string.Format(@"SELECT COUNT(INSPECTION_ID) AS INSPECTIONCOUNT
FROM  dbo.INSPECTION WHERE (PROJECT_ID = {0}) AND (INSPECTION_STATUS_ID = 2) AND {1}", iProjectID, strQuery);
            try
            {
                int iTemp = (int)cmdAction.ExecuteScalar();
                if (iTemp > 0)
                {
                    return false;
                }
            }
            catch (Exception exp)
            {
                Debug.Trace(exp.Message);
            }
            finally
            {
                cmdAction.Connection.Close();
                cmdAction = null;
            }
            
            return true;
        }

		/// <summary>
		/// Returns {late, outstanding, on time} counts of heading/response pairs with a non-null
		/// ACCEPT for this project. One SELECT of three scalar subqueries produces a single row.
		/// Returns null only when an exception is traced.
		/// </summary>
		public int[] GetDeliveryProgress()
		{
			SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString  = Globals.ConnectionString;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = myConnection;

			myConnection.Open();
			int[] sResult = new int[3];
			try
			{
				StringBuilder strSQL = new StringBuilder();

				strSQL.Append("SELECT (");
				strSQL.Append("SELECT COUNT(dbo.HEADING.HEADING_ID) AS late FROM dbo.HEADING INNER JOIN");
				strSQL.Append(" dbo.RESPONSE ON dbo.HEADING.HEADING_ID = dbo.RESPONSE.HEADING_ID");
				strSQL.AppendFormat(" WHERE (dbo.HEADING.PROJECT_ID = {0}) AND (dbo.RESPONSE.ACCEPT IS NOT NULL) ", base.ID);
                // Late pairs are those where the heading has no DEL_DATE and PROM_DATE is before
                // the SqlTimeZoneOffset expression, or where PROM_DATE is earlier than the
                // heading's DEL_DATE.
                strSQL.Append(" AND (((dbo.HEADING.DEL_DATE IS NULL) AND (dbo.RESPONSE.PROM_DATE < " + Globals.SqlTimeZoneOffset + ")) OR ");
				strSQL.Append("(dbo.RESPONSE.PROM_DATE < dbo.HEADING.DEL_DATE)) ");
				strSQL.Append(") LATE,");
				strSQL.Append("(SELECT COUNT(dbo.HEADING.HEADING_ID) AS outstanding ");
				strSQL.Append(" FROM dbo.HEADING INNER JOIN dbo.RESPONSE ON dbo.HEADING.HEADING_ID = dbo.RESPONSE.HEADING_ID ");
				strSQL.AppendFormat(" WHERE (dbo.HEADING.PROJECT_ID = {0}) AND (dbo.RESPONSE.ACCEPT IS NOT NULL) AND ", base.ID);
                // Outstanding pairs are those where the heading has no DEL_DATE and PROM_DATE is
                // after the SqlTimeZoneOffset expression, or where PROM_DATE equals that
                // expression.
                strSQL.Append("(((dbo.HEADING.DEL_DATE IS NULL) AND (dbo.RESPONSE.PROM_DATE > " + Globals.SqlTimeZoneOffset + ")) OR ");
                strSQL.Append("(dbo.RESPONSE.PROM_DATE = " + Globals.SqlTimeZoneOffset + ")) ");
				strSQL.Append(") OUTSTANDING,");
				strSQL.Append("(SELECT COUNT(dbo.HEADING.HEADING_ID) AS ontime ");
				strSQL.Append(" FROM dbo.HEADING INNER JOIN dbo.RESPONSE ON dbo.HEADING.HEADING_ID = dbo.RESPONSE.HEADING_ID ");
				// The on-time test sits in the join condition: only pairs whose DEL_DATE is on or
				// before PROM_DATE are joined, and pairs with a NULL DEL_DATE never match.
				strSQL.Append(" AND dbo.HEADING.DEL_DATE <= dbo.RESPONSE.PROM_DATE ");
                strSQL.AppendFormat(" WHERE (dbo.HEADING.PROJECT_ID = {0}) AND (dbo.RESPONSE.ACCEPT IS NOT NULL)", base.ID);
				strSQL.Append(") ONTIME");

				myCommand.CommandText = strSQL.ToString();

				SqlDataReader myReader = myCommand.ExecuteReader();
				// The outer SELECT has no FROM and yields one row, so each index is written once,
				// in column order LATE, OUTSTANDING, ONTIME.
				while(myReader.Read())
				{
					sResult[0] = myReader.GetInt32(0);
					sResult[1] = myReader.GetInt32(1);
					sResult[2] = myReader.GetInt32(2);
				}
				myReader.Close();
				// Returning inside try still runs the finally block, which closes the connection.
				return sResult;
			}
			catch(Exception exp)
			{
				Debug.Trace(exp.Message);
			}
			finally
			{
				myConnection.Close();
				myCommand = null;
				myConnection = null;
			}

			return null;
		}

		/// <summary>
		/// Index 0 gets MISS: distinct headings of types 1, 2 or 6 that are linked to a paragraph,
		/// where this vendor has a response with NULL ACCEPT and none with ACCEPT set. Index 1 gets
		/// REQUIRE minus MISS, and index 2 stays 0.
		/// </summary>
		public int[] GetNegotiationProgress(int iVendorID)
		{
			SqlConnection myConnection = new SqlConnection();
            myConnection.ConnectionString  = Globals.ConnectionString;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = myConnection;

			myConnection.Open();
			int[] sResult = new int[3];
			try
			{
				StringBuilder strSQL = new StringBuilder();
				strSQL.Append("SELECT * FROM (");
				strSQL.Append(" Select COUNT(distinct heading_id) AS MISS from heading");
				strSQL.Append(" where heading_id IN (SELECT DISTINCT HEADING_ID FROM  dbo.RESPONSE");
				strSQL.AppendFormat(" WHERE (PROJECT_ID = {0}) AND (VENDOR_ID = {1}) AND (HEADING_ID IN", base.ID, iVendorID);
				strSQL.Append("(SELECT     dbo.HEADING.HEADING_ID FROM dbo.HEADING INNER JOIN");
				strSQL.Append(" dbo.PARAGRAPH_HEADING_LINK ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID");
                strSQL.AppendFormat(" WHERE (dbo.HEADING.PROJECT_ID = {0}) AND (dbo.HEADING.HEADING_TYPE_ID IN (1, 2, 6)))) ", base.ID);
				strSQL.Append(" AND (ACCEPT IS NULL)) and heading_id not in (SELECT DISTINCT response.HEADING_ID");
				strSQL.AppendFormat(" FROM dbo.RESPONSE WHERE (PROJECT_ID = {0}) AND (VENDOR_ID = {1}) AND (HEADING_ID IN", base.ID, iVendorID);
				strSQL.Append("(SELECT     dbo.HEADING.HEADING_ID FROM  dbo.HEADING INNER JOIN");
				strSQL.Append(" dbo.PARAGRAPH_HEADING_LINK ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID");
                strSQL.AppendFormat(" WHERE (dbo.HEADING.PROJECT_ID = {0}) AND (dbo.HEADING.HEADING_TYPE_ID IN (1, 2, 6)))) ", base.ID);
				// REQUIRE counts joined HEADING/PARAGRAPH_HEADING_LINK rows, so a heading with two
				// links adds two, while MISS counts each heading once.
				strSQL.Append(" AND (ACCEPT IS NOT NULL))) A,(SELECT COUNT(dbo.HEADING.HEADING_ID) AS REQUIRE");
				strSQL.Append(" FROM dbo.HEADING INNER JOIN");
				strSQL.Append(" dbo.PARAGRAPH_HEADING_LINK ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID ");
                strSQL.AppendFormat(" WHERE (dbo.HEADING.PROJECT_ID = {0}) AND (dbo.HEADING.HEADING_TYPE_ID IN (1, 2, 6))) B", base.ID);

				myCommand.CommandText = strSQL.ToString();

				SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
				{
					sResult[0] = myReader.GetInt32(0);
					// For example, REQUIRE 10 and MISS 3 give {3, 7, 0}.
					sResult[1] = myReader.GetInt32(1) - sResult[0];
				}
				myReader.Close();
				return sResult;
			}
			catch(Exception exp)
			{
				Debug.Trace(exp.Message);
			}
			finally
			{
				myConnection.Close();
				myCommand = null;
				myConnection = null;
			}

			return null;
		}

		/// <summary>
		/// Counts accepted heading/response pairs in this project where the heading has no DEL_DATE
		/// and PROM_DATE is before the SqlTimeZoneOffset expression. This matches the first branch
		/// of LATE in GetDeliveryProgress. Returns 0 if the query fails.
		/// </summary>
		public int OutStandingDelivery
		{
			get
			{
				SqlCommand myCommand = new SqlCommand();
				try
				{
					myCommand.Connection = new SqlConnection();
					myCommand.Connection.ConnectionString =  Globals.ConnectionString;
					myCommand.Connection.Open();
					string strSQL = string.Format("SELECT COUNT(*) FROM HEADING A , RESPONSE B WHERE A.HEADING_ID=B.HEADING_ID AND A.PROJECT_ID={0} AND B.ACCEPT IS NOT NULL AND DEL_DATE IS NULL AND PROM_DATE < " + Globals.SqlTimeZoneOffset, base.ID);
					myCommand.CommandText = strSQL;

					return (int)myCommand.ExecuteScalar();
				}
				catch(Exception exp)
				{
					Debug.Trace(exp.Message);
				}
				finally
				{
					// Closing happens here for both the return inside try and the error path.
					myCommand.Connection.Close();
					myCommand = null;
				}

				return 0;
			}
		}


		/// <summary>
		/// Loads this project's headings and derives required dates from the given start date. It
		/// also sets promised dates on each shown heading's responses through
		/// setActualDateForResponses.
		/// </summary>
		public void setActualDateForHeading(DateTime date)
		{
			Headings headings = new Headings(m_UserContextID);
			headings.Load(this);
			for(int i=0;i < headings.Count; i++)
			{
				// temp restarts at the start date for each heading but is shared by both branches.
				// With ReqDeliveryDays 10 and ReqCommissionDays 5, ReqDate is start+10 and
				// ReqComDate is start+15. If ReqDateShow is false, ReqComDate is start+5.
				DateTime temp = date;
				if (headings[i].ReqDateShow)
				{
					if(headings[i].ReqDeliveryDays > 0)
					{
						temp = temp.AddDays(headings[i].ReqDeliveryDays);
						headings[i].ReqDate = temp;
					}

					// Responses are dated from the original start date, not from the heading's
					// ReqDate. The call happens even when ReqDeliveryDays is zero.
					setActualDateForResponses(headings[i],true,date);
				}
				if (headings[i].ReqComDateShow)
				{
					if(headings[i].ReqCommissionDays > 0)
					{
						temp = temp.AddDays(headings[i].ReqCommissionDays);
						headings[i].ReqComDate = temp;
					}

					setActualDateForResponses(headings[i],false,date);
				}
			}
		}
		/// <summary>
		/// Gives a promised delivery date (isDelivery true) or commissioning date (false) to the
		/// first accepted response with a positive day count, but only if the heading is not
		/// excluded for VendorUnitID. Later matching responses are left unchanged because of the
		/// break.
		/// </summary>
		private void setActualDateForResponses(Heading oHeading, bool isDelivery, DateTime date)
		{
            // The vendor unit is selected before Responses is read, as in the chart methods above.
            oHeading.SelectedVendorUnitID = VendorUnitID;
			for(int j=0;j < oHeading.Responses.Count; j++)
			{
				DateTime temp = date;
				if(isDelivery)
				{
					if(oHeading.Responses[j].DeliveryDays > 0 && oHeading.Responses[j].Accept > 0 && (oHeading.Exclude == 0 || oHeading.Exclude == VendorUnitID))
					{
						// With responses [Accept 0, 7 days], [Accept 1, 3 days], [Accept 1, 9
						// days], only the second gets a date, start+3.
						temp = temp.AddDays(oHeading.Responses[j].DeliveryDays);
						oHeading.Responses[j].PromDate = temp;
                        break;
					}
				}
				else
				{
					if(oHeading.Responses[j].CommissionDays > 0 && oHeading.Responses[j].Accept > 0)
					{
                        if (oHeading.Exclude == 0 || oHeading.Exclude == VendorUnitID)
                        {
                            temp = temp.AddDays(oHeading.Responses[j].CommissionDays);
                            oHeading.Responses[j].PromComDate = temp;
                            break;
                        }
					}
				}
			}
		}

        /// <summary>
        /// DateTime(1,1,1) is the value of an unset DateTime, shown as "-". Other dates use "dd MMM
        /// yyyy", whose month abbreviation follows the current culture.
        /// </summary>
        [Browsable(false)]
        public string Publication_ToString
        {
            get
            {
                if (Publication_To == new DateTime(1, 1, 1))
                {
                    return "-";
                }
                return Publication_To.ToString("dd MMM yyyy");
            }
        }

        [Browsable(false)]
        public string Publication_FromString
        {
            get
            {
                if (Publication_from == new DateTime(1, 1, 1))
                {
                    return "-";
                }
                return Publication_from.ToString("dd MMM yyyy");
            }
        }

        [Browsable(false)]
        public string AwardedDateString
        {
            get
            {
                if (AwardedDate == new DateTime(1, 1, 1))
                {
                    return "-";
                }
                return AwardedDate.ToString("dd MMM yyyy");
            }
        }

        /// <summary>
        /// Reads and writes the APPROVAL_STATUS_ID column of the PROJECT table through the
        /// BaseObject field helpers. It is internal and hidden from property browsers.
        /// </summary>
        [Browsable(false)]
        internal int ApproveStatusID
        {
            get
            {
                return base.GetIntProperty("APPROVAL_STATUS_ID", "PROJECT");
            }
            set
            {
                base.UpdateField("APPROVAL_STATUS_ID", "PROJECT", value);
            }
        }

        /// <summary>
        /// Loads this project's documents with the argument 4 and exports each one against
        /// Globals.PDFDocuments. The result holds one string per document, in the same index order
        /// as docs.
        /// </summary>
        public string[] ExportRuntime(string Path)
        {
            Documents docs = new Documents(base.ID, m_UserContextID, 4, true);
            string[] sResult = new string[docs.Count];
            for (int i = 0; i < docs.Count; i++)
            {
                sResult[i] = docs[i].ExportRuntime(Globals.PDFDocuments);
            }
            return sResult;
        }
	}
}
