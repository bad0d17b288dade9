/*
 * Represents one ITEM_PROPERTY_DATA_LINK row by its ID and reads or writes its columns one at a
 * time through the base-class helpers GetIntProperty, GetStringProperty and UpdateField, with
 * nothing cached in this class, so each getter or setter calls a helper anew. The row ties a class
 * property link and a DATA row to elements through its *_ID columns. Datavalue climbs from this
 * row to CLASS_PROPERTY_LINK and PROPERTY to learn the property type, then reads or writes the
 * matching column of the DATA row. Attachments are loaded lazily on first access.
 */
using System;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	public class ItemPropertyDataLink : BaseObject
	{
		/// <summary>
		/// Created empty by both constructors and filled by the DataAttachments getter.
		/// </summary>
		internal DataAttachments m_pAttachments;

		/// <summary>
		/// Used by the collection's Load and AppendDataLink with a user context ID; the
		/// collection's Add(int, int) uses the name overload with an empty name.
		/// </summary>
		public ItemPropertyDataLink(int iID, int iUserContextID) : base(iID, iUserContextID)
		{
			m_pAttachments = new DataAttachments();
		}
		
		public ItemPropertyDataLink(int iID, string name) : base(iID, name)
		{
			m_pAttachments = new DataAttachments();
		}
		
		/// <summary>
		/// Loads attachments for this row's ID whenever the collection is empty, so a row with no
		/// attachments queries again on each access.
		/// </summary>
		public DataAttachments DataAttachments
		{
			get
			{
				if (m_pAttachments.Count==0)
					m_pAttachments.Load(base.ID);

				return m_pAttachments;
			}
		}

		/// <summary>
		/// Deletes this row by ID and returns true whenever the command completes; exceptions from
		/// Open or ExecuteNonQuery reach the caller, and any collection holding this object is left
		/// unchanged.
		/// </summary>
		public bool Delete()
		{
			SqlCommand sqlCMD = new SqlCommand();
			sqlCMD.Connection = new SqlConnection(Globals.ConnectionString);
			sqlCMD.Connection.Open();
			sqlCMD.CommandText = string.Format("DELETE FROM ITEM_PROPERTY_DATA_LINK WHERE ITEM_PROPERTY_DATA_LINK_ID = {0}",base.ID);
			sqlCMD.ExecuteNonQuery();
			sqlCMD.Connection.Close();
			sqlCMD.Dispose();

			return true;
		}

		// All Item IDs
		public int ComponentID
		{
			// Like this one, most ID properties below read or write one column, named after the
			// property, of this object's own ITEM_PROPERTY_DATA_LINK row.
			get{return GetIntProperty("COMPONENT_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("COMPONENT_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int ComponentPartEquipmentLinkID
		{
			get{return GetIntProperty("COMPONENT_PART_EQUIPMENT_LINK_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("COMPONENT_PART_EQUIPMENT_LINK_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int DocumentID
		{
			get{return GetIntProperty("DOCUMENT_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("DOCUMENT_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int EquipmentID
		{
			get{return GetIntProperty("EQUIPMENT_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("EQUIPMENT_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int HeadingID
		{
			get{return GetIntProperty("HEADING_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("HEADING_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int InspectionID
		{
			get{return GetIntProperty("INSPECTION_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("INSPECTION_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int ParagraphID
		{
			get{return GetIntProperty("PARAGRAPH_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("PARAGRAPH_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int ParagraphDetailID
		{
			get{return GetIntProperty("PARAGRAPH_DETAIL_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("PARAGRAPH_DETAIL_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int ParagraphGroupID
		{
			get{return GetIntProperty("PARAGRAPH_GROUP_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("PARAGRAPH_GROUP_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int ParagraphTypeID
		{
			get{return GetIntProperty("PARAGRAPH_TYPE_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("PARAGRAPH_TYPE_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int PartID
		{
			get{return GetIntProperty("PART_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("PART_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int PartTypeID
		{
			get{return GetIntProperty("PART_TYPE_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("PART_TYPE_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int ProjectID
		{
			get{return GetIntProperty("PROJECT_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("PROJECT_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int ResponseID
		{
			get{return GetIntProperty("RESPONSE_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("RESPONSE_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int RoleID
		{
			get{return GetIntProperty("ROLE_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("ROLE_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int SymptomID
		{
			get{return GetIntProperty("SYMPTOM_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("SYMPTOM_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int TestID
		{
			get{return GetIntProperty("TEST_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("TEST_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int TestTypeID
		{
			get{return GetIntProperty("TEST_TYPE_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("TEST_TYPE_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int UnitID
		{
			get{return GetIntProperty("UNIT_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("UNIT_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int UnitTypeID
		{
			get{return GetIntProperty("UNIT_TYPE_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("UNIT_TYPE_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int UserID
		{
			get{return GetIntProperty("USER_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("USER_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int UserTypeID
		{
			get{return GetIntProperty("USER_TYPE_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("USER_TYPE_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public int PropertyID
		{
			// Two lookups: CLASS_PROPERTY_LINK_ID is read from this row, then PROPERTY_ID from the
			// CLASS_PROPERTY_LINK row with that ID.
			get{return GetIntProperty("PROPERTY_ID","CLASS_PROPERTY_LINK",GetIntProperty("CLASS_PROPERTY_LINK_ID", "ITEM_PROPERTY_DATA_LINK"));}
		} 
		public int ClassPropertyLinkID
		{
			get{return GetIntProperty("CLASS_PROPERTY_LINK_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("CLASS_PROPERTY_LINK_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		} 
		public string PropertyName
		{
			// Builds on PropertyID, so it costs the two link lookups plus a read of PROPERTY.NAME.
			get{return GetStringProperty("NAME","PROPERTY",this.PropertyID);}
		}
		public int PropertyTypeID
		{
			get{return GetIntProperty("PROPERTY_TYPE_ID","PROPERTY",this.PropertyID);}
		}
		public int DataID
		{
			get{return GetIntProperty("DATA_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("DATA_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		}
		public int InspectionHistoryID
		{
			get{return GetIntProperty("INSPECTION_HISTORY_ID","ITEM_PROPERTY_DATA_LINK");}
			set{UpdateField("INSPECTION_HISTORY_ID", "ITEM_PROPERTY_DATA_LINK", value);}
		}

        public int InspectionItemID
        {
            get { return GetIntProperty("INSPECTION_ITEM_ID", "ITEM_PROPERTY_DATA_LINK"); }
            set { UpdateField("INSPECTION_ITEM_ID", "ITEM_PROPERTY_DATA_LINK", value); }
        }

        public int InspectionItemHistoryID
        {
            get { return GetIntProperty("INSPECTION_ITEM_HISTORY_ID", "ITEM_PROPERTY_DATA_LINK"); }
            set { UpdateField("INSPECTION_ITEM_HISTORY_ID", "ITEM_PROPERTY_DATA_LINK", value); }
        }

		public object Datavalue
		{
            
			get
			{
				// Type codes 1 to 6 pick the DATA column: TEXT, DECIMAL, MONEY, DATE, PATH and
				// BOOLEAN; any other code returns null.
				switch(PropertyTypeID)
				{
					case 1:
						return GetStringProperty("TEXT","DATA",DataID);
					case 2:
						// The number of decimal places comes from the class property link, not
						// from the data row, so every item of one class property rounds alike.
						int decimalSpace = GetIntProperty("DECIMAL_SPACES", "CLASS_PROPERTY_LINK", ClassPropertyLinkID);

                        // Places are clamped to 0..23 before Math.Round, which throws for a
                        // negative count; for example 2 places turn 3.14159 into 3.14, while 30
                        // places round to 23 and -1 to 0. Midpoints round to even, so 2.5 with 0
                        // places gives 2.
                        if (decimalSpace > 23)
                        {
                            return Math.Round(GetDecimalProperty("DECIMAL", "DATA", DataID), 23);
                        }
                        else if (decimalSpace < 0)
                        {
                            return Math.Round(GetDecimalProperty("DECIMAL", "DATA", DataID), 0);
                        }
                        else
                        {
                            return Math.Round(GetDecimalProperty("DECIMAL", "DATA", DataID), decimalSpace);
                        }
					case 3:
						return GetDecimalProperty("MONEY","DATA",DataID);
					case 4:					
						return GetDateProperty("DATE","DATA",DataID);
					case 5:
						return GetStringProperty("PATH","DATA",DataID);
					case 6:
						return GetBoolProperty("BOOLEAN","DATA",DataID);
				}
				return null;
			}
			set
			{
				// Writes go through a Data object built from DataID and this object's user
				// context, into the Data property matching the type code; codes outside 1 to 6
				// change nothing.
				Data d = new Data(DataID, m_UserContextID);
				switch(PropertyTypeID)
				{
					case 1:
						d.Text = value.ToString();
					break;
					case 2:
						// An empty string stores 0; any other value goes through
						// Convert.ToDecimal, which throws on text that is not a number.
						d.Decimal = (value.ToString()=="") ? 0 : Convert.ToDecimal(value);
					break;
					case 3:
						d.Money = (value.ToString()=="") ? 0 : Convert.ToDecimal(value);
					break;
					case 4:		
						// Convert.ToDateTime turns a null value into DateTime.MinValue rather than
						// throwing.
						d.Date = Convert.ToDateTime(value);
					break;
					case 5:
						d.Attachment = value.ToString();
					break;
					case 6:
						// Only text equal to "true" in any letter case sets true; "1", "yes" or an
						// empty string set false.
						if(value.ToString().ToLower() == "true")
							d.Boolean = true;
						else
							d.Boolean = false;
					break;
				}
			}
		}

	}
}
