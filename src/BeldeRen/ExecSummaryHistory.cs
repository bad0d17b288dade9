/*
 * Represents one stored snapshot of an executive summary, identified by the
 * EXEC_SUMMARY_HISTORY_ID held in the base ID. Most properties read or write a single column of
 * that history row through BaseObject helpers. Each get or set is therefore its own lookup, not a
 * cached value. UserName, Currency and ProjectName follow ids from the row into the USER, PROJECT
 * and CURRENCY tables. RollBack writes the snapshot back over a live EXEC_SUMMARY row and needs
 * the owning collection for the acting user id.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
namespace BeldeRen
{
	public class ExecSummaryHistory : BaseObject
	{
		/// <summary>
		/// Set only by the three-argument constructor; RollBack reads ContextUserID through it.
		/// </summary>
		internal ExecSummaryHistories m_eExecSummaryHistories;

		public ExecSummaryHistory(int ID,string Name,ExecSummaryHistories eExecSummaryHistories) : base(ID,Name) 
		{
			this.m_eExecSummaryHistories = eExecSummaryHistories;
		}

		/// <summary>
		/// Leaves m_eExecSummaryHistories unset; Add builds its items this way.
		/// </summary>
		public ExecSummaryHistory(int iID,string name) : base (iID,name) 
		{ 
		
		}

		/// <summary>
		/// Joins EXEC_SUMMARY and EXEC_SUMMARY_HISTORY in one UPDATE and copies the snapshot
		/// columns onto the summary with the given id. UPDATE_TIME and UPDATE_USER_ID take the
		/// current-time expression and the context user instead of the snapshot values. HEADING_ID
		/// is not among the copied columns.
		/// </summary>
		public void RollBack(int ExecSummaryID)
		{
			SqlConnection connection = new SqlConnection();
			connection.ConnectionString = Globals.ConnectionString;

			SqlCommand command = new SqlCommand(); 
			command.Connection = connection;
			connection.Open();
			try
			{
				// The time expression and the user id are spliced in before String.Format runs.
				// That leaves {0} and {1} as the placeholders: the summary id and this history
				// row's id.
				command.CommandText = 
					"UPDATE ES SET ES.TRACKID = ESH.TRACKID, ES.PROJECT_ID = ESH.PROJECT_ID, ES.VERSION_ID = ESH.VERSION_ID, ES.UPDATE_TIME = "
					+ Globals.SqlTimeZoneOffset + ", ES.UPDATE_USER_ID =" +
					this.m_eExecSummaryHistories.ContextUserID + " ,ES.DESCRIPTION = ESH.DESCRIPTION, ES.TENDER_PROCESS = ESH.TENDER_PROCESS " +
					" ,ES.REVIEW = ESH.REVIEW, ES.CLARIFIED = ESH.CLARIFIED, ES.FINAL_RESULT = ESH.FINAL_RESULT, ES.RECOMMENDATION = ESH.RECOMMENDATION FROM EXEC_SUMMARY AS ES , EXEC_SUMMARY_HISTORY AS ESH" +
					" WHERE EXEC_SUMMARY_ID = {0} AND EXEC_SUMMARY_HISTORY_ID = {1}";
				command.CommandText = String.Format(command.CommandText, ExecSummaryID,base.ID) ;
				command.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				throw new Exception(command.CommandText, e);
			}
			connection.Close();
			command = null;
			connection = null;
		}

		/// <summary>
		/// Setters write straight to the history row, so changing a snapshot changes what a later
		/// RollBack restores.
		/// </summary>
		public int ProjectID
		{
			get
			{
				return GetIntProperty("PROJECT_ID","EXEC_SUMMARY_HISTORY");
			}	
			set
			{
				this.UpdateField("PROJECT_ID", "EXEC_SUMMARY_HISTORY",value);
			}
		}
		public int VersionID
		{
			get
			{
				return GetIntProperty("VERSION_ID","EXEC_SUMMARY_HISTORY");
			}
			set
			{
				this.UpdateField("VERSION_ID","EXEC_SUMMARY_HISTORY", value);
			}
		}
		public int TrackID
		{
			get
			{
				return GetIntProperty("TRACKID","EXEC_SUMMARY_HISTORY");
			}
			set
			{
				this.UpdateField("TRACKID","EXEC_SUMMARY_HISTORY", value);
			}
		}
		public int HeadingID
		{
			get
			{
				return GetIntProperty("HEADING_ID","EXEC_SUMMARY_HISTORY");
			}
			set
			{
				this.UpdateField("HEADING_ID","EXEC_SUMMARY_HISTORY", value);
			}
		}
		/// <summary>
		/// Holds the time copied from the live summary when the snapshot was taken, not the time it
		/// was read.
		/// </summary>
		public DateTime UpdateTime
		{
			get
			{
				return GetDateProperty("UPDATE_TIME","EXEC_SUMMARY_HISTORY");
			}	
			set
			{
				this.UpdateField("UPDATE_TIME", "EXEC_SUMMARY_HISTORY" ,value);
			}
		}
		public int UpdateUserID
		{
			get
			{
				return GetIntProperty("UPDATE_USER_ID","EXEC_SUMMARY_HISTORY");
			}
			set
			{
				this.UpdateField("UPDATE_USER_ID","EXEC_SUMMARY_HISTORY", value);
			}
		}
		public string Description
		{
			get
			{
				return GetStringProperty("DESCRIPTION","EXEC_SUMMARY_HISTORY");
			}
			set
			{
				this.UpdateField("DESCRIPTION","EXEC_SUMMARY_HISTORY", value);
			}
		}
		public string TenderProcess
		{
			get
			{
				return GetStringProperty("TENDER_PROCESS","EXEC_SUMMARY_HISTORY");
			}
			set
			{
				this.UpdateField("TENDER_PROCESS","EXEC_SUMMARY_HISTORY", value);
			}
		}
		public string Review
		{
			get
			{
				return GetStringProperty("REVIEW","EXEC_SUMMARY_HISTORY");
			}
			set
			{
				this.UpdateField("REVIEW","EXEC_SUMMARY_HISTORY", value);
			}
		}
		public string Clarified
		{
			get
			{
				return GetStringProperty("CLARIFIED","EXEC_SUMMARY_HISTORY");
			}
			set
			{
				this.UpdateField("CLARIFIED","EXEC_SUMMARY_HISTORY", value);
			}
		}
		public string FinalResult
		{
			get
			{
				return GetStringProperty("FINAL_RESULT","EXEC_SUMMARY_HISTORY");
			}
			set
			{
				this.UpdateField("FINAL_RESULT","EXEC_SUMMARY_HISTORY", value);
			}
		}
		public string Recommendation
		{
			get
			{
				return GetStringProperty("RECOMMENDATION","EXEC_SUMMARY_HISTORY");
			}
			set
			{
				this.UpdateField("RECOMMENDATION","EXEC_SUMMARY_HISTORY", value);
			}
		}
		/// <summary>
		/// Makes three lookups: the user id from the history row, then the first name and the last
		/// name, joined with one space.
		/// </summary>
		public string UserName
		{
			get
			{
				string firstName = GetStringProperty("FIRSTNAME","USER", this.UpdateUserID);
				return firstName + " " + GetStringProperty("LASTNAME","USER", this.UpdateUserID);
			}
		}
		/// <summary>
		/// Goes from the snapshot's PROJECT_ID to PROJECT.CURRENCY_ID to CURRENCY.NAME, and returns
		/// "n/a" when that name comes back empty. The currency is the project's current one, not
		/// one stored in the snapshot.
		/// </summary>
		public string Currency
		{
			get
			{
				int iCurrencyID = this.GetIntProperty("CURRENCY_ID", "PROJECT", this.ProjectID);
				string sCurrency = this.GetStringProperty("NAME", "CURRENCY", iCurrencyID);
				if(sCurrency != "")
					return sCurrency;
				else
					return "n/a";
			}
		}
		/// <summary>
		/// Read live from PROJECT, so a renamed project shows its current name on old snapshots.
		/// </summary>
		public string ProjectName
		{
			get
			{
				return GetStringProperty("NAME","PROJECT", this.ProjectID);
			}
		}
	}
}
