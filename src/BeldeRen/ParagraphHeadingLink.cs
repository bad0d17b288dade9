/*
 * Wraps one PARAGRAPH_HEADING_LINK row. Each property reads or writes one column through the base
 * object helpers, and the owning ParagraphHeadingLinks collection is kept alongside.
 */
namespace BeldeRen
{
    /// <summary>
    /// Summary description for ParagraphHeadingLink.
    /// </summary>
    public class ParagraphHeadingLink : BeldeRen.BaseClasses.BaseObject
    {
   		#region Field Declarations
		/// <summary>
		/// Refers back to the collection that created this item. It is set by the constructor and
		/// not read anywhere in this class.
		/// </summary>
		internal ParagraphHeadingLinks m_ParagraphHeadingLink;

        #endregion
        
		#region Properties
		public ParagraphHeadingLink(int ID, string Name, ParagraphHeadingLinks pParagraphHeadingLinks) : base(ID, Name)
		{
			m_ParagraphHeadingLink = pParagraphHeadingLinks;
		}

		public int SortOrder
		{
			get
			{
				return  GetIntProperty("SORT_ORDER", "PARAGRAPH_HEADING_LINK");
			}
			set
			{
				UpdateField("SORT_ORDER", "PARAGRAPH_HEADING_LINK", value);
			}
		}

		/// <summary>
		/// Int value stored in the TIME_TO column. Cost below uses COST_TO in the same way.
		/// </summary>
		public int Time
		{
			get
			{
				return  GetIntProperty("TIME_TO", "PARAGRAPH_HEADING_LINK");
			}
			set
			{
				UpdateField("TIME_TO", "PARAGRAPH_HEADING_LINK", value);
			}
		}

		public decimal Cost
		{
			get
			{
				return GetDecimalProperty("COST_TO", "PARAGRAPH_HEADING_LINK");
			}
			set
			{
				UpdateField("COST_TO", "PARAGRAPH_HEADING_LINK", value);
			}
		}

		public string Description
		{
			get
			{
				return GetStringProperty("DESCRIPTION", "PARAGRAPH_HEADING_LINK");
			}
			set
			{
				UpdateField("DESCRIPTION", "PARAGRAPH_HEADING_LINK", value);
			}
		}
		
		public int OrderOf
		{
			get
			{
				return GetIntProperty("ORDER_OF", "PARAGRAPH_HEADING_LINK");
			}
			set
			{
				UpdateField("ORDER_OF", "PARAGRAPH_HEADING_LINK", value);
			}
		}

		/// <summary>
		/// Only a stored 1 reads as true. 0, 2 or any other value reads as false, and writes store
		/// only 1 or 0.
		/// </summary>
		public bool Selected
		{
			get
			{
				if (GetIntProperty("PARAGRAPH_SELECTED", "PARAGRAPH_HEADING_LINK") == 1)
					return true;
				else
				{
					return false;
				}
			}
			set
			{
				if (value == true)
				{
					UpdateField("PARAGRAPH_SELECTED", "PARAGRAPH_HEADING_LINK", 1);
				}
				else
				{
					UpdateField("PARAGRAPH_SELECTED", "PARAGRAPH_HEADING_LINK", 0);
				}
			}
		}
        #endregion
	}
}
