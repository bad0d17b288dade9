/*
 * Represents one PARAGRAPH_HISTORY row, identified by the ID given to the base object. Each
 * property passes its column name and the PARAGRAPH_HISTORY table name to the base class helpers:
 * GetIntProperty, GetStringProperty, GetDecimalProperty or GetDateProperty for reads, and
 * UpdateField or SetDate for writes. Status is the only property that reads another table. It
 * takes this row's status ID and looks up the matching NAME in PARAGRAPH_STATUS.
 * ParagraphHistories.Load uses the three-argument constructor, and ParagraphHistories.Add uses the
 * two-argument one.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.Utils;

namespace BeldeRen
{
	public class ParagraphHistory : BeldeRen.BaseClasses.BaseObject
	{	
		/// <summary>
		/// Parent collection. Only the three-argument constructor sets it, so items made by
		/// ParagraphHistories.Add leave it null.
		/// </summary>
		internal	ParagraphHistories m_pParagraphHistories;

		public ParagraphHistory(int ID, string Name, ParagraphHistories pParagraphHistories):
			base(ID,Name)
		{
			m_pParagraphHistories = pParagraphHistories;
		}

		/// <summary>
		/// Used by ParagraphHistories.Add, which passes an empty name.
		/// </summary>
		public ParagraphHistory(int ID, string Name):
			base(ID,Name){}

		public int VersionID 
		{ 
			get { return base.GetIntProperty("VERSION_ID","PARAGRAPH_HISTORY"); } 
			set { base.UpdateField("VERSION_ID", "PARAGRAPH_HISTORY", value); } 
		}
		public int ParagraphTypeID 
		{ 
			get { return base.GetIntProperty("PARAGRAPH_TYPE_ID","PARAGRAPH_HISTORY"); } 
			set { base.UpdateField("PARAGRAPH_TYPE_ID", "PARAGRAPH_HISTORY", value); } 
		}
		/// <summary>
		/// ParagraphHistories.Add copies this from the source PARAGRAPH row's own TRACKID column,
		/// and ParagraphHistories.Load(int) filters on it.
		/// </summary>
		public int TrackID 
		{ 
			get { return base.GetIntProperty("TRACKID","PARAGRAPH_HISTORY"); } 
			set { base.UpdateField("TRACKID", "PARAGRAPH_HISTORY", value); } 
		}

		public int Editable 
		{ 
			get { return base.GetIntProperty("EDITABLE","PARAGRAPH_HISTORY"); } 
			set { base.UpdateField("EDITABLE", "PARAGRAPH_HISTORY", value); } 
		}

		public int ProjectID 
		{ 
			get { return base.GetIntProperty("PROJECT_ID","PARAGRAPH_HISTORY"); } 
			set { base.UpdateField("PROJECT_ID", "PARAGRAPH_HISTORY", value); } 
		}

		public int FrequencyID 
		{ 
			get { return base.GetIntProperty("FREQUENCY_ID","PARAGRAPH_HISTORY"); } 
			set { base.UpdateField("FREQUENCY_ID", "PARAGRAPH_HISTORY", value); } 
		}

		public string Custom1 
		{ 
			get { return base.GetStringProperty("CUSTOM1","PARAGRAPH_HISTORY"); } 
			set { base.UpdateField("CUSTOM1", "PARAGRAPH_HISTORY", value); } 
		}
		public string Custom2 
		{
			get { return base.GetStringProperty("CUSTOM2","PARAGRAPH_HISTORY"); } 
			set { base.UpdateField("CUSTOM2", "PARAGRAPH_HISTORY", value); } 
		}
		public string Custom3 
		{ 
			get { return base.GetStringProperty("CUSTOM3","PARAGRAPH_HISTORY"); } 
			set { base.UpdateField("CUSTOM3", "PARAGRAPH_HISTORY", value); } 
		}
		public string Custom4 
		{ 
			get { return base.GetStringProperty("CUSTOM4","PARAGRAPH_HISTORY"); } 
			set { base.UpdateField("CUSTOM4", "PARAGRAPH_HISTORY", value); } 
		}
		public string Custom5 
		{ 
			get { return base.GetStringProperty("CUSTOM5","PARAGRAPH_HISTORY"); } 
			set { base.UpdateField("CUSTOM5", "PARAGRAPH_HISTORY", value); } 
		}
		public string Custom6 
		{ 
			get { return base.GetStringProperty("CUSTOM6","PARAGRAPH_HISTORY"); } 
			set { base.UpdateField("CUSTOM6", "PARAGRAPH_HISTORY", value); } 
		}

		
			
		public string Custom7 
		{ 
			get { return base.GetStringProperty("CUSTOM7","PARAGRAPH_HISTORY"); } 
			set { base.UpdateField("CUSTOM7", "PARAGRAPH_HISTORY", value); } 
		}

		/// <summary>
		/// Backed by the COST_TO column.
		/// </summary>
		public decimal Cost 
		{ 
			get { return base.GetDecimalProperty("COST_TO","PARAGRAPH_HISTORY"); } 
			set { base.UpdateField("COST_TO", "PARAGRAPH_HISTORY", value); } 
		}

		/// <summary>
		/// Reads and writes the NAME column through the base helpers. The name given to the
		/// constructor goes only to the base constructor.
		/// </summary>
		public string Name 
		{ 
			get { return base.GetStringProperty("NAME","PARAGRAPH_HISTORY"); } 
			set { base.UpdateField("NAME", "PARAGRAPH_HISTORY", value); } 
		}
		
		public int StatusID
		{ 
			get { return base.GetIntProperty("PARAGRAPH_STATUS_ID","PARAGRAPH_HISTORY"); } 
			set { base.UpdateField("PARAGRAPH_STATUS_ID","PARAGRAPH_HISTORY", value); } 
		}
		/// <summary>
		/// Read-only. Fetches PARAGRAPH_STATUS_ID from this row, then passes it as a third argument
		/// so that NAME is read from PARAGRAPH_STATUS for that status.
		/// </summary>
		public string Status
		{
			get 
			{ 
				return base.GetStringProperty("NAME", "PARAGRAPH_STATUS", base.GetIntProperty("PARAGRAPH_STATUS_ID","PARAGRAPH_HISTORY"));
			} 
		}
		/// <summary>
		/// Backed by the TIME_TO column.
		/// </summary>
		public int Time 
		{ 
			get { return base.GetIntProperty("TIME_TO","PARAGRAPH_HISTORY"); } 
			set { base.UpdateField("TIME_TO","PARAGRAPH_HISTORY", value); } 
		}
		
		public int SpecialistUserID 
		{ 
			get { return base.GetIntProperty("SPECIALIST_USER_ID","PARAGRAPH_HISTORY"); } 
			set { base.UpdateField("SPECIALIST_USER_ID", "PARAGRAPH_HISTORY", value); } 
		}
		/// <summary>
		/// Writes through SetDate instead of UpdateField, unlike the other setters.
		/// </summary>
		public DateTime UpDateTime 
		{ 
			get { return base.GetDateProperty("UPDATE_TIME","PARAGRAPH_HISTORY"); } 
			set { base.SetDate("UPDATE_TIME","PARAGRAPH_HISTORY", value); } 
		}
		public int UpdateUserID 
		{ 
			get { return base.GetIntProperty("UPDATE_USER_ID","PARAGRAPH_HISTORY"); } 
			set { base.UpdateField("UPDATE_USER_ID", "PARAGRAPH_HISTORY", value); } 
		}
	}
}
