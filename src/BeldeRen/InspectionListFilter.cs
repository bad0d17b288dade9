/*
 * Holds the optional filters for InspectionItemList.LoadByFilter and turns them into SQL AND
 * clauses; PunchlistID 0 and StatusID or EquipmentID -1 mean no filter.
 */
using System.Text;

namespace BeldeRen
{
	public class InspectionListFilter
	{
		int m_PunchlistID;
		int m_StatusID;
		int m_EquipmentID;
		int m_ProjectID;			

		public InspectionListFilter()
		{
			m_PunchlistID = 0;
			m_StatusID = -1;
			m_EquipmentID = -1;	
			m_ProjectID = 0;	
		}

		public int ProjectID
		{
			get { return m_ProjectID; }
			set { m_ProjectID = value; }
		}
		public int PunchlistID
		{
			get { return m_PunchlistID; }
			set { m_PunchlistID = value; }
		}
		public int StatusID
		{
			get { return m_StatusID; }
			set { m_StatusID = value; }
		}
		public int EquipmentID
		{
			get { return m_EquipmentID; }
			set { m_EquipmentID = value; }
		}
		/// <summary>
		/// For example, PunchlistID 5 with StatusID 0 gives " AND INSPECTION_ITEM.PUNCHLIST_ID = 5
		/// AND INSPECTION_ITEM.COMPLETED = 0", and all defaults give an empty string; ProjectID is
		/// never part of this text.
		/// </summary>
		public string Filter
		{
			get 
			{
				StringBuilder sb = new StringBuilder();

				if (PunchlistID != 0)
					sb.AppendFormat(" AND INSPECTION_ITEM.PUNCHLIST_ID = {0}", PunchlistID);
				if (StatusID != -1)
					sb.AppendFormat(" AND INSPECTION_ITEM.COMPLETED = {0}", StatusID);
				if (EquipmentID != -1)
					sb.AppendFormat(" AND INSPECTION_ITEM.EQUIPMENT_ID = {0}", EquipmentID);
				
				return sb.ToString();
				
			}
		}
	}
}
