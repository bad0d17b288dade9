/*
 * Wraps one RESPONSE database row, identified by its ID, for a tendering or evaluation flow. Most
 * properties hand a column and table name to BaseObject helpers. The class also runs its own
 * ADO.NET commands for lookups, history copies, acceptance and price snapshots. Attachment,
 * history and per-user score collections sit in fields and are loaded on read whenever they are
 * still empty. Writing the currency or either price component recomputes PRICE, converting with
 * the project exchange rate when the response currency differs from the project's. Setting Accept
 * archives the row, records the acceptance, then archives and clears any other accepted response
 * of the same heading and vendor.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Resources;
using System.IO;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// ACCEPT holds the id of the user who accepted the response; 0 clears the acceptance.
	/// </summary>
	public enum ResponseAcceptanceType
	{
		/// <summary>
		/// SetAcceptStatus casts this to int, so NoAccept writes ACCEPT = 0 and skips the date
		/// stamp and the sibling clearing.
		/// </summary>
		NoAccept = 0
	}

	public class Response : BaseObject
	{
		#region Declarations
		/// <summary>
		/// Every constructor creates this collection, so the ResponseAttachments getter can read
		/// its Count without a null check.
		/// </summary>
		internal ResponseAttachments m_pResponseAttachments;
		/// <summary>
		/// Only the four-argument constructor creates the two history collections.
		/// VendorHistoryResponse and InternalHistoryResponse need an instance built that way.
		/// </summary>
		internal ResponseHistories m_VendorResponseHistories;
		internal ResponseHistories m_InternalResponseHistories;
		/// <summary>
		/// Set only by the four-argument constructor; the other constructors leave it null.
		/// </summary>
		internal Responses m_Responses;
        /// <summary>
        /// Created on first use by UserResponseLinkList, AvgScore or AvgTScore, which share the
        /// same create-or-reload steps.
        /// </summary>
        private UserResponseLinkList m_UserResponseLinkList;
		#endregion

		#region Construction
		/// <summary>
		/// Full constructor: stores the parent collection and builds the attachment and both
		/// history collections under the caller's user context.
		/// </summary>
		public Response (int ID, string Name, Responses pResponses, int iUserContextID) : base (ID, Name, iUserContextID)
		{
            m_pResponseAttachments = new ResponseAttachments(this, false);
			m_VendorResponseHistories = new ResponseHistories (m_UserContextID);
			m_InternalResponseHistories = new ResponseHistories (m_UserContextID);
			m_Responses = pResponses;
        }

        public BeldeRen.UserResponseLinkList UserResponseLinkList
        {
            get
            {
                // The first read constructs the list with a true flag. Later reads reload by
                // response ID only while the list is still empty, so a response with no links
                // queries again on each access.
                if (m_UserResponseLinkList == null)
                {
                    m_UserResponseLinkList = new UserResponseLinkList(this, true);
                }
                else if (m_UserResponseLinkList.Count == 0)
                {
                    m_UserResponseLinkList.LoadResponseUserLinkList(this.ID);
                }
                return m_UserResponseLinkList;
            }
           
        }
		/// <summary>
		/// Chains to the name constructor with an empty name; no user context is passed.
		/// </summary>
		public Response (int ID) : this (ID, "") { }
		public Response (int ID, string Name) : base (ID, Name)
		{
            m_pResponseAttachments = new ResponseAttachments(this, false);
        }

		public Response (int ID, int iUserContextID) : base(ID, iUserContextID)
		{
            m_pResponseAttachments = new ResponseAttachments(this, false);
        }

		#endregion

		#region properties

		
		public ResponseAttachments ResponseAttachments 
		{
			get
			{
				// An empty collection triggers Load on every read, so a response without
				// attachments goes back to its source each time.
				if (m_pResponseAttachments.Count == 0)
				{
					m_pResponseAttachments.Load();
				}

				return m_pResponseAttachments;
			}
		}

		/// <summary>
		/// Returns 0 when the query fails, because the exception is traced and swallowed. It also
		/// returns 0 when no row matches, since ExecuteScalar gives null and Convert.ToInt32(null)
		/// yields 0.
		/// </summary>
		public static int GetHeadingID(int iResponseID)
		{
			int iValue = 0;

			SqlCommand m_Command = new SqlCommand();
			
			try
			{
				m_Command.Connection = new SqlConnection();
				m_Command.Connection.ConnectionString = Globals.ConnectionString;

				m_Command.Connection.Open();
				m_Command.CommandText =
					string.Format("SELECT HEADING_ID FROM RESPONSE WHERE (RESPONSE_ID = {0})", iResponseID);

				iValue = Convert.ToInt32(m_Command.ExecuteScalar());
			}
			catch (Exception E)
			{
				Debug.Trace(E.Message);
			}
			finally
			{
				// Runs on both success and failure, so the connection opened here is closed either
				// way.
				m_Command.Connection.Close();

				m_Command = null;
			}
			return iValue; 
		}

		public ResponseHistories VendorHistoryResponse
		{
			get
			{
				// Loads once it is empty, keyed by four RESPONSE values (project, vendor, option,
				// heading), each fetched through its own property.
				if (m_VendorResponseHistories.Count == 0)
				{
					m_VendorResponseHistories.LoadVendorResponses(ProjectID, VendorID, Option, HeadingID);
				}

				return m_VendorResponseHistories;
			}
		}

		public string AcceptedDescription
		{
			get
			{
				string strValue = "";

				// An ACCEPT value of 0 means no acceptance and yields an empty string. Otherwise
				// the resource template receives the accepting user's name and the date as day,
				// short month, year, then 24-hour time with seconds.
				if (Accept != 0)
				{
					strValue = string.Format(Globals.GetBasePageString("Response.AcceptedBy"), AcceptedByUser, 
						DateAccepted.ToString("dd MMM yyyy, H:mm:ss"));
				}

				return strValue;
			}
		}

		public ResponseHistories InternalHistoryResponse
		{
			get
			{
				if (m_InternalResponseHistories.Count == 0)
				{
					m_InternalResponseHistories.LoadInternalResponses(ProjectID, VendorID, Option, HeadingID);
				}

				return m_InternalResponseHistories;
			}
		}

		/// <summary>
		/// Builds an HTML fragment with one line break and link per attachment, each opening in a
		/// new window. The URL is attribute-encoded and the name HTML-encoded. The result is an
		/// empty string when there are no attachments.
		/// </summary>
		public string GetResponseAttachments()
		{
			StringBuilder sValue = new StringBuilder();
			foreach (Attachment objAttachment in this.ResponseAttachments)
			{
				sValue.AppendFormat(@"<br /><a href=""{0}"" target=""_blank"">{1}</a>",
					HttpUtility.HtmlAttributeEncode(objAttachment.Url), HttpUtility.HtmlEncode(objAttachment.Name));
			}
			return sValue.ToString();
		}

		/// <summary>
		/// Archives any RESPONSE row by ID. It inserts a column-for-column copy into
		/// RESPONSE_HISTORY, storing FIN_USER_ID as FIN_UPDATE_ID, takes the new history ID, then
		/// duplicates the row's attachments under that history entry. Returns the new history ID.
		/// </summary>
		private int copyToHistory(int iResponseID)
		{
			SqlConnection l_pConnection = new SqlConnection();
			l_pConnection.ConnectionString = Globals.ConnectionString;

			SqlCommand l_pCommand = new SqlCommand();
			l_pCommand.Connection = l_pConnection;

			l_pConnection.Open();

			StringBuilder sCommand = new StringBuilder();
			sCommand.AppendFormat(
						@"INSERT INTO RESPONSE_HISTORY
           (PROJECT_ID,HEADING_ID,PROM_DATE,PRICE,SCORE,COMPLIANCE_ID,TEXT,ATTACHMENT,UPDATE_TIME,UPDATE_USER_ID,VENDOR_ID,ACCEPT,RESPONSE_OPTION,DATE_ACCEPTED,PROM_COM_DATE,PROM_DATE_DAYS,PROM_COM_DATE_DAYS,AMENDMENT,CLASS_ID,INCLUDE,UNITS,FIN_UPDATE_ID               ,FIN_UPDATE_TIME,VENDOR_FIN_ACCEPT_ID,VENDOR_FIN_UPDATE_TIME,CURRENCY_ID,LOCAL_PRICE,EVALUATE_FACTOR,BASECURRENCY_ID,LOCAL_COMPONENT_COST,COMMENTS)
     SELECT PROJECT_ID,HEADING_ID,PROM_DATE,PRICE,SCORE,COMPLIANCE_ID,TEXT,ATTACHMENT,UPDATE_TIME,UPDATE_USER_ID,VENDOR_ID,ACCEPT,RESPONSE_OPTION,DATE_ACCEPTED,PROM_COM_DATE,PROM_DATE_DAYS,PROM_COM_DATE_DAYS,AMENDMENT,CLASS_ID,INCLUDE,UNITS,FIN_USER_ID AS FIN_UPDATE_ID,FIN_UPDATE_TIME,VENDOR_FIN_ACCEPT_ID,VENDOR_FIN_UPDATE_TIME,CURRENCY_ID,LOCAL_PRICE,EVALUATE_FACTOR,BASECURRENCY_ID,LOCAL_COMPONENT_COST,COMMENTS
            FROM RESPONSE WHERE RESPONSE_ID = {0}", iResponseID);
			
			l_pCommand.CommandText = sCommand.ToString();
			l_pCommand.ExecuteNonQuery();

			// @@IDENTITY belongs to the session, so it must be read on this same open connection
			// right after the INSERT and before Close.
			l_pCommand.CommandText = "SELECT @@IDENTITY AS MAXVAL";
			// The new history row's ID is the identity of this insert.
			int lNewHistoryID = Convert.ToInt32(l_pCommand.ExecuteScalar().ToString());
			
			l_pConnection.Close();
			
			l_pCommand = null;
			l_pConnection = null;

			//If there are some atachments then copy that to the historyresponse object too
			ResponseHistory pHistory = new ResponseHistory(lNewHistoryID,"");
			// Reuses this instance when archiving its own row, so its attachments are read from
			// here. Any other row is loaded as a separate Response with the same user context.
			Response pSource = (iResponseID == this.ID) ? this : new Response(iResponseID, m_UserContextID);
			for (int i=0;i<pSource.ResponseAttachments.Count;i++)
			{
				// Each copy gets the source attachment's name and path, then its file content and
				// content type.
				Attachment pNewRestA = pHistory.ResponseAttachments.Add(pSource.ResponseAttachments[i].Name, pSource.ResponseAttachments[i].Path);
				pNewRestA.AttachFile = pSource.ResponseAttachments[i].AttachFile;
				pNewRestA.ContentType = pSource.ResponseAttachments[i].ContentType;
			}

			return lNewHistoryID;
		}
		/// <summary>
		/// Public entry point that archives this response's own row. The Accept setter calls it
		/// before changing acceptance.
		/// </summary>
		public int copyToHistory() 
		{
			return copyToHistory(this.ID);			
		}

		public int ProjectID
		{
			get 
			{
				return GetIntProperty("PROJECT_ID", "RESPONSE");
			}
			set
			{
				UpdateField("PROJECT_ID", "RESPONSE", value, false);
			}
		}

		/// <summary>
		/// After storing the currency, PRICE is rebuilt from both components. With the project's
		/// own currency it is foreign plus local. Otherwise the foreign part is converted first,
		/// e.g. foreign 100, rate 1.5, local 20 gives 100 × 1.5 + 20 = 170.
		/// </summary>
		public int CurrencyID
		{
			get 
			{
				return GetIntProperty("CURRENCY_ID", "RESPONSE");
			}
			set
			{
				UpdateField("CURRENCY_ID", "RESPONSE", value, false);
				//update the price value
				if (Project.GetCurrencyID(this.ProjectID) == this.CurrencyID)
				{
					UpdateField("PRICE", "RESPONSE", this.ForeignCurrencyComponent + this.LocalCostComponent, false);
				}
				else
				{
					decimal pExRate = Currency.GetProjectExchangeRate(this.ProjectID, this.CurrencyID);
					UpdateField("PRICE", "RESPONSE", (this.ForeignCurrencyComponent * pExRate) + this.LocalCostComponent, false);
				}
			}
		}

		/// <summary>
		/// True only when this response is the cheapest of its heading. Candidates are responses
		/// from vendor units (UNIT_TYPE_ID 2) linked to the project. They are ranked by PRICE ×
		/// UNITS, with nulls counted as 0, and optionally by the evaluation factor too. If no row
		/// qualifies, the scalar converts to 0 and the result is false.
		/// </summary>
		public static bool isCheapest(Response oResponse, bool bIncludeEFA, bool bOnlyShortlisted)
		{
			SqlConnection l_pConnection = new SqlConnection();
			l_pConnection.ConnectionString = Globals.ConnectionString;

			SqlCommand l_pCommand = new SqlCommand();
			l_pCommand.Connection = l_pConnection;

			l_pConnection.Open();

			StringBuilder l_obCommandBuilder = new StringBuilder();
			// The vendor subquery is left open here so the submission-status filter below can be
			// appended inside it before the closing parenthesis.
			l_obCommandBuilder.AppendFormat(
@" SELECT TOP 1 RESPONSE_ID FROM RESPONSE WHERE RESPONSE_ID IN (
SELECT RESPONSE_ID FROM RESPONSE R INNER JOIN HEADING ON R.HEADING_ID = HEADING.HEADING_ID 
WHERE 
R.VENDOR_ID IN 
(	SELECT DBO.UNIT_PROJECT_LINK.UNIT_ID 
	FROM DBO.UNIT_PROJECT_LINK INNER JOIN DBO.UNIT 
	ON DBO.UNIT_PROJECT_LINK.UNIT_ID = DBO.UNIT.UNIT_ID
	WHERE (DBO.UNIT_PROJECT_LINK.PROJECT_ID = {0}) AND (DBO.UNIT.UNIT_TYPE_ID = 2) ", oResponse.ProjectID);
			Project pProject = new Project(oResponse.ProjectID, "");
			// Past PostWarningApproved, the submission filter is applied whatever bOnlyShortlisted
			// says. Shortlisting (status 2) is applied only at or before that status and only when
			// requested.
			if (pProject.ApprovalStatus > ApprovalStatus.PostWarningApproved)
			{
				l_obCommandBuilder.Append("AND (SUBMISSION_STATUS != 1 OR (SUBMISSION_STATUS = -1 AND ISNULL(INSPECT,0) = 1))");
			}
			else if (bOnlyShortlisted)
			{
				l_obCommandBuilder.Append("AND SUBMISSION_STATUS = 2");
			}
			// Ascending order puts the lowest cost first for TOP 1. Example: A at price 10 × 3
			// units = 30 beats B at 12 × 2 = 24? No: B wins at 24. If B has EVALUATE_FACTOR 1.5
			// and bIncludeEFA is set, B becomes 36 and A wins at 30.
			l_obCommandBuilder.AppendFormat(@")
AND R.HEADING_ID  = {0}) ORDER BY ISNULL(PRICE, 0) * ISNULL(UNITS,0) ", oResponse.HeadingID);
			// A null EVALUATE_FACTOR counts as 1, so responses without a factor keep their
			// unweighted cost.
			if (bIncludeEFA) {l_obCommandBuilder.Append("* ISNULL(EVALUATE_FACTOR , 1)");}
			l_pCommand.CommandText = l_obCommandBuilder.ToString();
			int iCheapestID = Convert.ToInt32(l_pCommand.ExecuteScalar());
			
			l_pConnection.Close();
			
			l_pCommand = null;
			l_pConnection = null;

			if (iCheapestID == oResponse.ID) { return true; }
			return false;
		}

		public string CurrencySymbol
		{
			get 
			{
				return Currency.GetSymbol(this.CurrencyID);
			}
		}
		public string CurrencyFormat
		{
			get 
			{
				// Three format sections for positive, negative and zero values. With symbol £:
				// 1234.5 shows as "£ 1,234.50", -3 as "£-3.00" and 0 as "£ 0.00".
				return string.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(this.CurrencyID));
			}
		}

		public int HeadingID
		{
			get 
			{
				return GetIntProperty("HEADING_ID", "RESPONSE");
			}
			set
			{
				UpdateField("HEADING_ID", "RESPONSE", value, false);
			}
		}

		public int Weighting
		{
			get 
			{
				// WEIGHTING is read from the HEADING row of this response's heading. A zero there
				// is treated as 1, so WTScore and WCScore fall back to the unweighted average.
				int iValue = GetIntProperty("WEIGHTING", "HEADING", HeadingID);
				if(iValue == 0)
				{
					iValue =  1;
				}
				return iValue;
			}
		}


		public DateTime PromDate
		{
			get 
			{
				return GetDateProperty("PROM_DATE", "RESPONSE");
			}
			set
			{
				SetDate("PROM_DATE", "RESPONSE", value);
			}
		}

        /// <summary>
        /// Prefers the promised date when one is set. Otherwise it shows the day count with a
        /// singular or plural word, e.g. 1 gives "1 day" and 3 gives "3 days". With neither, it
        /// shows the no-submission text.
        /// </summary>
        public string DelivarableString
        {
            get
            {
                string strValue = string.Empty;
                if (this.PromDate != DateTime.MinValue)
                {
                    strValue = this.PromDateString;
                }
                else
                {
					if(DeliveryDays > 0)
					{
                    int days = this.DeliveryDays;
						strValue = string.Format("{0} {1}", days.ToString(),
							days > 1 ? Globals.GetBasePageString("days") : Globals.GetBasePageString("day"));
					}
					else
					{
						strValue = Globals.GetBasePageString("Project.NoSubmission");
					}
                }
                return strValue; 
            }
        }
		public string PromDateString
		{
			get 
			{
				DateTime pValue = this.PromDate;
				// new DateTime(1,1,1) equals DateTime.MinValue, which this class uses as the "no
				// date stored" marker.
				if (pValue.CompareTo(new DateTime(1,1,1)) == 0) return Globals.GetBasePageString("Response.Unavailable");
				return this.PromDate.ToString("dd MMM yyyy"); 
			}
		}

		public DateTime PromComDate
		{
			get 
			{ 
				return GetDateProperty("PROM_COM_DATE", "RESPONSE"); 
			}
			set
			{
				SetDate("PROM_COM_DATE", "RESPONSE", value);
			}
		}
		public string PromComDateString
		{
			get 
			{
				DateTime pValue = this.PromComDate;
				if (pValue.CompareTo(new DateTime(1,1,1)) == 0) return Globals.GetBasePageString("Response.Unavailable");				
				return this.PromComDate.ToString("dd MMM yyyy"); 
			}
		}

		/// <summary>
		/// Snapshots total cost per row of the vendor pricing comparison for this project into
		/// TOTALCOST_HISTORY. Each row supplies columns 0, 1 and 3, cast to int, int and decimal,
		/// so a different column type throws InvalidCastException.
		/// </summary>
		public void SetPriceHistory()
		{
			SqlConnection l_pConnection = new SqlConnection();
			l_pConnection.ConnectionString = Globals.ConnectionString;

			SqlCommand l_pCommand = new SqlCommand();
			l_pCommand.Connection = l_pConnection;
			
			l_pConnection.Open();
	
			// SET DATEFORMAT lasts for the session, so it must run on the same open connection as
			// the inserts that follow.
			l_pCommand.CommandText = "SET DATEFORMAT DMY";
			l_pCommand.ExecuteNonQuery();
	
			DataSet l_pDataSet = ReportDatasource.GetVendorPricingComparison(this.ProjectID, this.m_UserContextID); 

			// Taken once so every row inserted by this call carries the same timestamp. It is
			// embedded as year-month-day hour:minute:second text and converted with style 120.
			DateTime dtTime = Globals.TimeZoneOffSet;

			foreach (DataRow l_pDataRow in l_pDataSet.Tables[0].Rows)
			{
				l_pCommand.CommandText =
					string.Format("INSERT INTO TOTALCOST_HISTORY (VENDOR_ID, PROJECT_ID, TOTALCOST, TIMESTAMP) VALUES ({0},{1},{2},CONVERT(DATETIME,'{3}-{4}-{5} {6}:{7}:{8}',120))",
					(int)l_pDataRow[0], (int)l_pDataRow[1], (decimal)l_pDataRow[3], dtTime.Year, dtTime.Month, dtTime.Day, dtTime.Hour,
						dtTime.Minute, dtTime.Second);

				l_pCommand.ExecuteNonQuery();
			}
	
			l_pConnection.Close();
			
			l_pCommand = null;
			l_pConnection = null;
		}
		
		public decimal Price
		{
			get 
			{ 
				// Read-only here. PRICE is written only by the CurrencyID, LocalCostComponent and
				// ForeignCurrencyComponent setters.
				decimal dValue = new decimal(0);
				dValue = GetDecimalProperty("PRICE", "RESPONSE");
				return dValue; 
			}
		}
		
		public string Comments
		{
			get 
			{ 
				return GetStringProperty("COMMENTS     ", "RESPONSE"); 
			}	
			set 
			{ 
				UpdateField("COMMENTS     ", "RESPONSE", value, false); 
			}			
		}

		public decimal LocalCostComponent
		{
			get 
			{ 
				return GetDecimalProperty("LOCAL_COMPONENT_COST", "RESPONSE"); 
			}
			// Stores the local cost, then rebuilds PRICE. The other-currency branch re-reads
			// LOCAL_COMPONENT_COST after the write, so it adds the new value, e.g. LOCAL_PRICE
			// 200, rate 0.5, new local 10 gives 110.
			set 
			{ 
				UpdateField("LOCAL_COMPONENT_COST", "RESPONSE", value, false); 
				//update the price value
				if (Project.GetCurrencyID(this.ProjectID) == this.CurrencyID)
				{
					UpdateField("PRICE", "RESPONSE", value + this.ForeignCurrencyComponent , false);
				}
				else
				{
					decimal pExRate = Currency.GetProjectExchangeRate(this.ProjectID, this.CurrencyID);
					UpdateField("PRICE", "RESPONSE", (GetDecimalProperty("LOCAL_PRICE", "RESPONSE") * pExRate) + this.LocalCostComponent, false);
				}
			}
		}
		/// <summary>
		/// Maps to the LOCAL_PRICE column. Its setter rebuilds PRICE in the same way as
		/// LocalCostComponent.
		/// </summary>
		public decimal ForeignCurrencyComponent
		{
			get 
			{ 
				return GetDecimalProperty("LOCAL_PRICE", "RESPONSE"); 
			}
			set 
			{ 
				UpdateField("LOCAL_PRICE", "RESPONSE", value, false); 
				//update the price value
				if (Project.GetCurrencyID(this.ProjectID) == this.CurrencyID)
				{
					UpdateField("PRICE", "RESPONSE", value + this.LocalCostComponent, false);
				}
				else
				{
					decimal pExRate = Currency.GetProjectExchangeRate(this.ProjectID, this.CurrencyID);
					// LOCAL_PRICE was just written, so this multiplies the new foreign amount by
					// the rate before adding the local cost.
					UpdateField("PRICE", "RESPONSE", (GetDecimalProperty("LOCAL_PRICE", "RESPONSE") * pExRate) + this.LocalCostComponent, false);
				}
			}
		}
		
		public decimal EvaluateFactor
		{
			get { return GetDecimalProperty("EVALUATE_FACTOR", "RESPONSE"); }
			set { UpdateField("EVALUATE_FACTOR", "RESPONSE", value, false); }
		}
 
		public int Score
		{
			get { return GetIntProperty("SCORE", "RESPONSE"); }
			set { UpdateField("SCORE", "RESPONSE", value, false); }
		}
		/// <summary>
		/// Integer average of the positive CScore values across the user links. Zero or negative
		/// scores are skipped. Example: 7, 8 and 0 give 15 / 2 = 7 after truncation. With no
		/// positive score the result is 0.
		/// </summary>
		public int AvgScore
		{
			get
			{
                if (m_UserResponseLinkList == null)
                {
                    m_UserResponseLinkList = new UserResponseLinkList(this, true);
                }
                else if (m_UserResponseLinkList.Count == 0)
                {
                    m_UserResponseLinkList.LoadResponseUserLinkList(this.ID);
                }

                int iTotalScore = 0;
				int iValidCount = 0;
                foreach (UserResponseLink pRestLink in m_UserResponseLinkList)
				{
                    int iRScore = pRestLink.CScore;
					if (iRScore > 0)
					{	
						iTotalScore+= iRScore;		
						iValidCount++;
					}	
				}

				return ((iValidCount > 0)?(iTotalScore / iValidCount):0);
			}
		}

		/// <summary>
		/// Average of the positive TScore values times the heading weighting, e.g. average 7 with
		/// weighting 3 gives 21.
		/// </summary>
		public int WTScore
		{
			get
			{
				int Weighting = this.Weighting == 0 ? 1 : this.Weighting;
				return this.AvgTScore * Weighting;
			}
		}

		public int WCScore
		{
			get
			{
				int Weighting = this.Weighting == 0 ? 1 : this.Weighting;
				return this.AvgScore * Weighting;
			}
		}

		/// <summary>
		/// Same averaging as AvgScore but over TScore, sharing the lazily loaded link list.
		/// </summary>
		public int AvgTScore
		{
			get
			{
                if (m_UserResponseLinkList == null)
                {
                    m_UserResponseLinkList = new UserResponseLinkList(this, true);
                }
                else if (m_UserResponseLinkList.Count == 0)
                {
                    m_UserResponseLinkList.LoadResponseUserLinkList(this.ID);
                }

				int iTotalScore = 0;
				int iValidCount = 0;
                foreach (UserResponseLink pRestLink in m_UserResponseLinkList)
				{
                    int iRScore = pRestLink.TScore;
					if (iRScore > 0)
					{	
						iTotalScore+= iRScore;		
						iValidCount++;
					}	
				}

				return ((iValidCount > 0)?(iTotalScore / iValidCount):0);
			}
		}
		
		public int ComplianceID
		{
			get { return GetIntProperty("COMPLIANCE_ID", "RESPONSE"); }
			set { UpdateField("COMPLIANCE_ID", "RESPONSE", value, false); }
		}

		#region Resoures stuff

		/// <summary>
		/// The exact value "Default" is swapped for its localized resource. Otherwise every
		/// occurrence of "Option" is replaced, so "Option 2" becomes the localized word followed by
		/// " 2".
		/// </summary>
		public string TranslatedName
		{
			get 
			{ 
				string strValue = GetStringProperty("RESPONSE_OPTION", "RESPONSE");
				
				if (strValue == "Default")
				{
					return GetGlobalString("Default");
				}

				return strValue.Replace("Option", GetGlobalString("Option"));				
			}
		}

		public string Name
		{
			get { return GetStringProperty("RESPONSE_OPTION", "RESPONSE"); }
		}

		/// <summary>
		/// Reads from the BasePage global resources. A missing key returns null, and ToString then
		/// throws NullReferenceException.
		/// </summary>
		protected string GetGlobalString(string strKey)
		{
			return HttpContext.GetGlobalResourceObject("BasePage", strKey).ToString();
		}
		/// <summary>
		/// The resource key is built from the compliance ID, e.g. 3 gives key "COMPLIANCE3".
		/// </summary>
		public string ComplianceDescription
		{
			get 
			{ 
				return GetGlobalString(string.Format("COMPLIANCE{0}", 
						GetIntProperty("COMPLIANCE_ID", "RESPONSE"))); 
			}
		}
		#endregion

		public DateTime DateAccepted
		{
			get { return GetDateProperty("DATE_ACCEPTED", "RESPONSE"); }
			set 
			{  
				SetDate("DATE_ACCEPTED", "RESPONSE", value);
			}
		}

		public string DateAcceptedString
		{
			get
			{
				DateTime pValue = this.DateAccepted;
				if (pValue.CompareTo(new DateTime(1,1,1)) == 0) return Globals.GetBasePageString("Response.Unavailable");				
				return this.DateAccepted.ToString("dd MMM yyyy"); 
			}
		}

		/// <summary>
		/// Lets callers pass the enum instead of a raw user ID.
		/// </summary>
		public void SetAcceptStatus(ResponseAcceptanceType acceptance)
		{
			SetAcceptStatus((int)acceptance);
		}

		/// <summary>
		/// Writes ACCEPT directly and does not archive this response. A non-zero ID also stamps
		/// DATE_ACCEPTED with the server time expression and archives every other accepted response
		/// of the same heading and vendor. It then nulls ACCEPT and DATE_ACCEPTED on all those
		/// siblings, leaving this row the only accepted one for that pair. With 0, only ACCEPT
		/// changes.
		/// </summary>
		public void SetAcceptStatus(int iID)
		{
			UpdateOnlyAcceptField("ACCEPT", "RESPONSE", iID);
			
			//For accepted ones, update the 'DATE_ACCEPTED'
			if (iID != 0)
			{
				SqlCommand pCommand = new SqlCommand();
				pCommand.Connection = new SqlConnection(Globals.ConnectionString);
				pCommand.Connection.Open();
				pCommand.CommandText = string.Format("UPDATE RESPONSE SET DATE_ACCEPTED = " + Globals.SqlTimeZoneOffset + 
					" WHERE RESPONSE_ID = {0}", this.ID);
				pCommand.ExecuteNonQuery();
					
				//Other ones, copy existing ones to history and blank ACCEPT and DATE_ACCEPTED.
				//First build the list of ones that need copying to history
				pCommand.CommandText = string.Format(@"SELECT RESPONSE_ID FROM RESPONSE WHERE "
					+ "RESPONSE_ID <> {0} AND ACCEPT <> 0 AND ACCEPT IS NOT NULL AND "
					+ "HEADING_ID = (SELECT HEADING_ID FROM RESPONSE WHERE RESPONSE_ID = {0})"
					+ " AND VENDOR_ID = (SELECT VENDOR_ID FROM RESPONSE WHERE RESPONSE_ID = {0})", this.ID);

				// IDs are buffered and the reader is closed before any more commands run on this
				// connection, because an open reader blocks other commands on it.
				SqlDataReader pReader = pCommand.ExecuteReader();
				ArrayList l_pCopyToHistory = new ArrayList();
				for (;pReader.Read();) 
				{ 
					l_pCopyToHistory.Add(pReader.GetInt32(0));
				}
				pReader.Close();
				//Copy each of those to history
				foreach(int iId in l_pCopyToHistory) { this.copyToHistory(iId); }

				// Clears every sibling of the heading and vendor, not only the ones archived
				// above.
				pCommand.CommandText = string.Format(@"UPDATE RESPONSE SET DATE_ACCEPTED = NULL, "
					+ "ACCEPT = NULL WHERE RESPONSE_ID <> {0} AND "
					+ "HEADING_ID = (SELECT HEADING_ID FROM RESPONSE WHERE RESPONSE_ID = {0})"
					+ " AND VENDOR_ID = (SELECT VENDOR_ID FROM RESPONSE WHERE RESPONSE_ID = {0})", this.ID);
				pCommand.ExecuteNonQuery();

				pCommand.Connection.Close();
				pCommand.Dispose();
			}
		}

		/// <summary>
		/// AcceptedUserID reads the same ACCEPT column as this getter.
		/// </summary>
		public int Accept
		{
			get { return GetIntProperty("ACCEPT", "RESPONSE"); }
			// Unlike calling SetAcceptStatus directly, assigning here first archives this row's
			// current state, then applies the acceptance rules.
			set 
			 {
				 //Copy existing response to history
				 this.copyToHistory();
				 //This is where the complicated bit comes in.
				 SetAcceptStatus(value);
			}
		}
		
		/// <summary>
		/// Builds an UPDATE whose key column is the table name plus "_ID", e.g. RESPONSE gives
		/// RESPONSE_ID, matched against this object's ID. Returns the rows affected. On an
		/// execution error it returns 0 and sets m_StatusMessage, but a failure in Open is not
		/// caught.
		/// </summary>
		private int UpdateOnlyAcceptField(string strFieldName, string strTableName, int iValue)
		{
			SqlConnection l_obConnection =
					new SqlConnection(Globals.ConnectionString);

			l_obConnection.Open();

			SqlCommand l_pCommand = new SqlCommand();

            int iResult = 0;
			
			try
			{
				l_pCommand.Connection = l_obConnection;
				l_pCommand.CommandText =
					string.Format("UPDATE [{0}] SET [{1}] = {2} WHERE {3}_ID = {4}",
					strTableName, strFieldName, iValue.ToString(), strTableName, m_ID);
				
                iResult = l_pCommand.ExecuteNonQuery();
                
			}
			catch(Exception e) 
			{	
				m_StatusMessage = 
					string.Format(Globals.GetBasePageString("GroupManager.Error"), 
						e.Message, l_pCommand.CommandText);
			}		

			l_obConnection.Close();
			l_obConnection.Dispose();
			l_pCommand.Dispose();	
		
			return iResult;
		}
		
		public int AcceptedUserID
		{
			get { return GetIntProperty("ACCEPT", "RESPONSE"); }
		}

		public bool AcceptedUserIsVendor
		{
			get 
			{ 
				// Resolves the accepting user's UNIT_ID, then that unit's UNIT_TYPE_ID. Any type
				// other than 1 counts as a vendor.
				if (GetIntProperty("UNIT_TYPE_ID", "UNIT", GetIntProperty("UNIT_ID", "USER", AcceptedUserID)) != 1)
				{
					return true;
				}	

				return false;
			}
		}

		public string AcceptedByUser
		{
			get 
			{	int iRes = GetIntProperty("ACCEPT", "RESPONSE");
				if (iRes == 0) {return "";};
				string lblFirstName = GetStringProperty("FIRSTNAME", "USER", iRes);
				string lblLastName = GetStringProperty("LASTNAME", "USER", iRes);
				return lblFirstName +" "+ lblLastName;
			}
		}
		
		public string Text
		{
			get 
			{
				// Both getter and setter build a Project per call. Before PostWarningApproved,
				// TEXT goes through the encrypt and decrypt helpers; at or after that status it is
				// stored and read as is.
				Project pProject = new Project(this.ProjectID, "");
				if (pProject.ApprovalStatus < ApprovalStatus.PostWarningApproved)
				{
					return GetDecryptStringProperty("TEXT", "RESPONSE"); 
				}
				else
				{
					return GetStringProperty("TEXT", "RESPONSE");
				}
			}
			set 
            {
                Project pProject = new Project(this.ProjectID, "");
				if (pProject.ApprovalStatus < ApprovalStatus.PostWarningApproved)
				{
					EncryptField("TEXT", "RESPONSE", value, false); 
				}
				else
				{
					UpdateField("TEXT", "RESPONSE", value, false); 
				}
			}
		}

		public void DecryptText()
        {
                DecryptStringProperty("TEXT", "RESPONSE", false);
            
        }
		
		public string Option
		{
			get { return GetStringProperty("RESPONSE_OPTION", "RESPONSE"); }
			set { UpdateField("RESPONSE_OPTION", "RESPONSE", value, false); }
		}
		public string AttachmentPath
		{
			get { return GetStringProperty("ATTACHMENT", "RESPONSE"); }
			set { UpdateField("ATTACHMENT", "RESPONSE", value, false); }
		}

		/// <summary>
		/// Only the file-name part of the stored path is returned, e.g. "docs\quote.pdf" gives
		/// "quote.pdf".
		/// </summary>
		public string AttachmentName
		{
			get 
			{ 
				string strPath = GetStringProperty("ATTACHMENT", "RESPONSE");
				return Path.GetFileName(strPath);
				
			}
		}
		
		public DateTime UpdateTime
		{
			get { return GetDateProperty("UPDATE_TIME", "RESPONSE"); }
			set { UpdateField("UPDATE_TIME", "RESPONSE", value, false); }
		}

		public int UpdateUserID
		{
			get { return GetIntProperty("UPDATE_USER_ID", "RESPONSE"); }
			set { UpdateField("UPDATE_USER_ID", "RESPONSE", value, false); }
		}
		
		public string UpdaterName
		{
			get
			{
				// Unlike AcceptedByUser there is no zero check here, so the name lookups run even
				// when UPDATE_USER_ID is 0.
				int iID = GetIntProperty("UPDATE_USER_ID", "RESPONSE");
				string lblFirstName = GetStringProperty("FIRSTNAME", "USER", iID);
				string lblLastName = GetStringProperty("LASTNAME", "USER", iID); 
				return lblFirstName +" "+ lblLastName;
			}
		}
		
		public int VendorID
		{
			get { return GetIntProperty("VENDOR_ID", "RESPONSE"); }
			set { UpdateField("VENDOR_ID", "RESPONSE", value, false); }
		}

		public string VendorUnitName
		{
			// VENDOR_ID is used as the key into UNIT.
			get { return GetStringProperty("NAME", "UNIT", VendorID); }
		}

		public int DeliveryDays
		{
			get { return GetIntProperty("PROM_DATE_DAYS", "RESPONSE"); }
			set { UpdateField("PROM_DATE_DAYS", "RESPONSE", value, false); }
		}

		public int CommissionDays
		{
			get { return GetIntProperty("PROM_COM_DATE_DAYS", "RESPONSE"); }
			set { UpdateField("PROM_COM_DATE_DAYS", "RESPONSE", value, false); }
		}

		public int Amendment
		{
			get { return GetIntProperty("AMENDMENT", "RESPONSE"); }
			set { UpdateField("AMENDMENT", "RESPONSE", value, false); }
		}

		/// <summary>
		/// Two independent checks. First, when the heading's required date is set and not yet
		/// passed, the response is late if its promised date or now plus its delivery days falls
		/// after that date. Second, when the heading has required days, it is late if its days
		/// exceed them or its promised date falls after now plus those days. Example: required date
		/// 10 days away with 14 delivery days gives true.
		/// </summary>
		public bool DeliveryPromLate
		{
			get 
			{ 
				Heading pHeading = new Heading(this.HeadingID, "");
				if (pHeading.ReqDate >= Globals.TimeZoneOffSet && pHeading.ReqDate != DateTime.MinValue) 
				{
					//The submitted datetime is later than the requirement
					if (this.PromDate > pHeading.ReqDate) { return true; }

					//The prom date computed from the submission date, time and number of delivery days.
					DateTime l_dtDate = Globals.TimeZoneOffSet;
					// With zero delivery days this compares the current time itself against the
					// required date.
					if (l_dtDate.AddDays(this.DeliveryDays) > pHeading.ReqDate) { return true; }
				}
				//But if no required date defined, then go off the heading's required delivery days
				if (pHeading.ReqDeliveryDays > 0)
				{
					//The number of days is more than the required
					if (this.DeliveryDays > pHeading.ReqDeliveryDays) { return true; }

					//The submitted datetime is later than the calculated required delivery date
					if (this.PromDate > Globals.TimeZoneOffSet.AddDays(pHeading.ReqDeliveryDays)) { return true; }
				}

				return false;
			}
		}

		/// <summary>
		/// The SQL count of 1 or 0 becomes true or false. Because AND binds tighter than OR, the
		/// DEL_DATE IS NULL test guards only the first comparison; the other three apply
		/// regardless. Any failure leaves the initial true.
		/// </summary>
		public bool DeliveryRequiredLate
		{
			get 
			{ 
				bool bLate = true;
				
				SqlCommand pCommand = new SqlCommand();
				pCommand.Connection = new SqlConnection();
				pCommand.Connection.ConnectionString = Globals.ConnectionString;
					
				pCommand.Connection.Open();

				try
				{
						//Just get a count of the rows below. If zero, returns as FALSE otherwise returns TRUE
						pCommand.CommandText = string.Format(@"SELECT	COUNT(RESPONSE_ID) FROM RESPONSE
INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
WHERE RESPONSE.RESPONSE_ID = {0} AND ((HEADING.DEL_DATE IS NULL 
AND RESPONSE.PROM_DATE > HEADING.REQ_DATE
OR DATEADD(DAY, RESPONSE.PROM_DATE_DAYS, {1}) > HEADING.REQ_DATE
OR RESPONSE.PROM_DATE_DAYS > HEADING.REQ_DATE_DAYS
OR RESPONSE.PROM_DATE > DATEADD(DAY, HEADING.REQ_DATE_DAYS, {1})))", this.ID, Globals.SqlTimeZoneOffset);
						
						bLate = Convert.ToBoolean(pCommand.ExecuteScalar());
				}
				catch
				{
				}
				finally
				{
					pCommand.Connection.Close();
					pCommand = null;
				}

				return bLate; 
			}
		}

		/// <summary>
		/// Commissioning version of DeliveryRequiredLate with the same condition grouping. A failed
		/// query also reports late.
		/// </summary>
		public bool CommissioningRequiredLate
		{
			get 
			{ 
				bool bLate = true;
				
				SqlCommand pCommand = new SqlCommand();
				pCommand.Connection = new SqlConnection();
				pCommand.Connection.ConnectionString = Globals.ConnectionString;
					
				pCommand.Connection.Open();

				try
				{
					//Just get a count of the rows below. If zero, returns as FALSE otherwise returns TRUE
					pCommand.CommandText = string.Format(@"SELECT COUNT(RESPONSE_ID) FROM RESPONSE INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID 
WHERE RESPONSE.RESPONSE_ID = {0} AND ((HEADING.COM_DATE IS NULL 
AND RESPONSE.PROM_COM_DATE > HEADING.REQ_COM_DATE
OR DATEADD(DAY, RESPONSE.PROM_COM_DATE_DAYS, {1}) > HEADING.REQ_COM_DATE
OR RESPONSE.PROM_COM_DATE_DAYS > HEADING.REQ_COM_DATE_DAYS
OR RESPONSE.PROM_COM_DATE > DATEADD(DAY, HEADING.REQ_COM_DATE_DAYS, {1})))", this.ID, Globals.SqlTimeZoneOffset);
						
					bLate = Convert.ToBoolean(pCommand.ExecuteScalar());
				}
				catch
				{
				}
				finally
				{
					pCommand.Connection.Close();
					pCommand = null;
				}

				return bLate; 
			}
		}

		/// <summary>
		/// Mirrors DeliveryPromLate using the commissioning date, commission days and the heading's
		/// commissioning requirements.
		/// </summary>
		public bool CommissioningPromLate
		{
			get 
			{
				Heading pHeading = new Heading(this.HeadingID, "");
				if (pHeading.ReqComDate >= Globals.TimeZoneOffSet && pHeading.ReqComDate != DateTime.MinValue) 
				{
					//The submitted datetime is later than the requirement
					if (this.PromComDate > pHeading.ReqComDate) { return true; }

					//The prom date computed from the submission date, time and number of commission days.
					DateTime l_dtDate = Globals.TimeZoneOffSet;
					if (l_dtDate.AddDays(this.CommissionDays) > pHeading.ReqComDate) { return true; }
				}
				//But if no required date defined, then go off the heading's required commission days
				if (pHeading.ReqCommissionDays > 0)
				{
					//The number of days is more than the required
					if (this.CommissionDays > pHeading.ReqCommissionDays) { return true; }

					//The submitted datetime is later than the calculated required commission date
					if (this.PromComDate > Globals.TimeZoneOffSet.AddDays(pHeading.ReqCommissionDays)) { return true; }
				}

				return false;
			}
		}

		/// <summary>
		/// With a required date, the response is late if its promised date is set and later, or,
		/// failing that, if positive delivery days from now pass it; the date need not lie in the
		/// future. Without one, it is late if the promised date is beyond now plus the required
		/// days, or if positive days exceed them. Example: required days 0 and 5 delivery days
		/// gives true.
		/// </summary>
		public bool LatePromDate
		{
			get 
			{	
				Heading pHead = new Heading(this.HeadingID, m_UserContextID);
				
				if (pHead.ReqDate != DateTime.MinValue)
				{
					if (this.PromDate != DateTime.MinValue && this.PromDate > pHead.ReqDate)
					{
						return true;
					}
					else if (this.DeliveryDays > 0)
					{
						DateTime l_dtDate = Globals.TimeZoneOffSet;
						if (l_dtDate.AddDays(this.DeliveryDays) > pHead.ReqDate)  
						{
							return true;
						}
					}
				}
				else
				{
					if (this.PromDate != DateTime.MinValue)
					{
						if (this.PromDate > Globals.TimeZoneOffSet.AddDays(pHead.ReqDeliveryDays))
						{
							return true;
						}				
					}			

					if (this.DeliveryDays > 0 && this.DeliveryDays > pHead.ReqDeliveryDays)
					{
						return true;
					}
				}

				return false;
			}
		}

		public bool LatePromComDate
		{
			get 
			{
				return true;
			}
		}
		
		public int ClassID
		{
			get 
			{ 
				return GetIntProperty("CLASS_ID", "RESPONSE"); 
			}
			set 
			{ 
				UpdateField("CLASS_ID", "RESPONSE", value, false); 
			}
		}
		
		public bool Include
		{
			get { return GetBoolProperty("INCLUDE", "RESPONSE"); }
			set 
			{ 

                
                    // Inclusion is written only when the heading's exclude value is 0 or equals
                    // this vendor. Otherwise setting true is silently ignored. Setting false is
                    // always written.
                    if (value == true)
                     {
                         // Check to make sure we can include
                         // Check if that if exlude is 0 meaning not set which means it can be included or exclude is the vendorid then they can be included, anything else cannot include.
                         int exludeVendorID = Heading.GetExclude(this.HeadingID);
                         if (exludeVendorID == 0 || exludeVendorID == this.VendorID)
                         {
                             UpdateField("INCLUDE", "RESPONSE", value, false);
                         }
                     }
                     else
                    {
                        UpdateField("INCLUDE", "RESPONSE", value, false); 
                    }
                 
				
			}
		}

		public decimal Units
		{
			// Multiplied by PRICE when isCheapest ranks responses.
			get { return GetDecimalProperty("UNITS", "RESPONSE"); }
			set { UpdateField("UNITS", "RESPONSE", value, false); }
		}

		public int FinUserID
		{
			get { return GetIntProperty("FIN_USER_ID", "RESPONSE"); }
			set { UpdateField("FIN_USER_ID", "RESPONSE", value, false); }
		}
		
		public DateTime FinUpdateTime
		{
			get { return GetDateProperty("FIN_UPDATE_TIME", "RESPONSE"); }
			set { UpdateField("FIN_UPDATE_TIME", "RESPONSE", value, false); }
		}

		public int VendorFinAcceptID
		{
			get { return GetIntProperty("VENDOR_FIN_ACCEPT_ID", "RESPONSE"); }
			set { UpdateField("VENDOR_FIN_ACCEPT_ID", "RESPONSE", value, false); }
		}
		
		public DateTime VendorFinUpdateTime
		{
			get { return GetDateProperty("VENDOR_FIN_UPDATE_TIME", "RESPONSE"); }
			set { UpdateField("VENDOR_FIN_UPDATE_TIME", "RESPONSE", value, false); }
		}

		#endregion

    }
}
