using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using System;
using System.Data;
using System.Collections;
using System.Data.SqlTypes;
using System.Data.SqlClient;

namespace BeldeRen
{
	/// <summary>
	/// ClassProperty is a property of an item class.
	/// </summary>
	public class ClassProperty : BaseObject
	{		/// <summary>
		/// Instantiates a property of an item class.
		/// </summary>
		/// <param name="iID">The database ID for the class.</param>
		public ClassProperty(int iID, int iUserContextID) : base(iID, iUserContextID){}

		/// <summary>
		/// Gets or sets whether or not this property is shared by all relations
		/// to items in this class.  Setting this property will cause all existing
		/// links to be overwritten with the value of the first link.  Therefore, if a property
		/// is being changed from non-shared to shared, the values of all affected
		/// items will be removed.
		/// </summary>
		public bool Shared
		{
			// This object's ID is a CLASS_PROPERTY_LINK row id, and every property here reads or
			// writes a column of that row.
			get{return GetBoolProperty("SHARED","CLASS_PROPERTY_LINK");}
			set
			{
				// Nothing is written when the value already matches, so setting the same value
				// twice leaves item data untouched.
				if(GetBoolProperty("SHARED","CLASS_PROPERTY_LINK") != value)
				{
					SqlCommand myCommand = new SqlCommand();
					myCommand.Connection = new SqlConnection(Globals.ConnectionString);
					myCommand.Connection.Open();
					// The data rewrite runs in one transaction. Any failure before the commit
					// rolls it back, and the SHARED flag is then left as it was.
					SqlTransaction mySqlTransaction = myCommand.Connection.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
					myCommand.Transaction = mySqlTransaction;
					try
					{
						// Switching to shared points every item at one new blank DATA row, so each
						// item's existing value is lost.
						if(!GetBoolProperty("SHARED","CLASS_PROPERTY_LINK"))
						{
							myCommand.CommandText = "INSERT INTO DATA ([TEXT]) VALUES('')";
							myCommand.ExecuteNonQuery();
							myCommand.CommandText = "SELECT @@IDENTITY";
							// The identity last generated on this connection is the row inserted just above.
							int iData = Convert.ToInt32(myCommand.ExecuteScalar());
							myCommand.CommandText = string.Format("UPDATE ITEM_PROPERTY_DATA_LINK SET DATA_ID = {0} WHERE CLASS_PROPERTY_LINK_ID = {1}",iData,this.ID);
							myCommand.ExecuteNonQuery();
							// Rows no longer referenced by any link, including the items' old
							// values, are removed here.
							myCommand.CommandText = "DELETE FROM DATA WHERE DATA_ID NOT IN (SELECT DISTINCT DATA_ID FROM ITEM_PROPERTY_DATA_LINK)";
							myCommand.ExecuteNonQuery();
						}
						else
						{
							// Switching to unshared gives each item its own copy of the shared
							// value. For example, three links on DATA 40 move to new copies 41, 42
							// and 43, and 40 is then deleted. The link ids are gathered first
							// because the reader must be closed before this command runs other
							// statements.
							ArrayList itemLinks = new ArrayList();
							myCommand.CommandText = string.Format("SELECT ITEM_PROPERTY_DATA_LINK_ID FROM ITEM_PROPERTY_DATA_LINK WHERE CLASS_PROPERTY_LINK_ID = {0}",this.ID);
							SqlDataReader myReader = myCommand.ExecuteReader();
							while(myReader.Read()){itemLinks.Add(myReader.GetInt32(0));}
							myReader.Close();
							// While shared, all links hold the same DATA_ID, so any one row gives
							// it. With no links the loop below does nothing.
							myCommand.CommandText = string.Format("SELECT DISTINCT TOP 1 DATA_ID FROM ITEM_PROPERTY_DATA_LINK WHERE CLASS_PROPERTY_LINK_ID = {0}",this.ID);
							int dataID = Convert.ToInt32(myCommand.ExecuteScalar());
							foreach(int iLink in itemLinks)
							{
								myCommand.CommandText = string.Format("INSERT INTO DATA (TEXT, DECIMAL, MONEY, DATE, ATTACHMENT, BOOLEAN) SELECT TEXT, DECIMAL, MONEY, DATE, ATTACHMENT, BOOLEAN FROM DATA WHERE DATA_ID = {0}",dataID);
								myCommand.ExecuteNonQuery();
								myCommand.CommandText = "SELECT @@IDENTITY";
								int newDataID = Convert.ToInt32(myCommand.ExecuteScalar());
								myCommand.CommandText = string.Format("UPDATE ITEM_PROPERTY_DATA_LINK SET DATA_ID = {0} WHERE ITEM_PROPERTY_DATA_LINK_ID = {1}",newDataID,iLink);
								myCommand.ExecuteNonQuery();
							}
							myCommand.CommandText = "DELETE FROM DATA WHERE DATA_ID NOT IN (SELECT DATA_ID FROM ITEM_PROPERTY_DATA_LINK)";
							myCommand.ExecuteNonQuery();
						}
						// The flag is written only after the data change has committed.
						myCommand.Transaction.Commit();
						if(value)
							UpdateField("SHARED","CLASS_PROPERTY_LINK",1);
						else
							UpdateField("SHARED","CLASS_PROPERTY_LINK",0);
					}
					catch
					{
						myCommand.Transaction.Rollback();
					}
					finally
					{
						myCommand.Connection.Close();
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the database ID for the class to
		/// which this property is associated.
		/// </summary>
		public int ClassID
		{
			get{ return GetIntProperty("CLASS_ID","CLASS_PROPERTY_LINK");}
			set{UpdateField("CLASS_ID","CLASS_PROPERTY_LINK",value);}
		}
		/// <summary>
		/// Gets or sets the database ID for the property to
		/// which this class is associated.
		/// </summary>
		public int PropertyID
		{
			get{ return GetIntProperty("PROPERTY_ID","CLASS_PROPERTY_LINK");}
			set{UpdateField("PROPERTY_ID","CLASS_PROPERTY_LINK",value);}
		}
		/// <summary>
		/// Gets the name of the property.
		/// </summary>
		public string PropertyName
		{
			// This is read from the PROPERTY row named by PropertyID, so it follows any change to
			// PropertyID.
			get{return GetStringProperty("NAME","PROPERTY",PropertyID);}
		}
		/// <summary>
		/// Gets the database ID of the property type.
		/// </summary>
		public int PropertyTypeID
		{
			get{return GetIntProperty("PROPERTY_TYPE_ID","PROPERTY",PropertyID);}
		}
		/// <summary>
		/// Gets the type name of the property.
		/// </summary>
		public string PropertyTypeName
		{
			// This takes two lookups: PROPERTY for the type id, then PROPERTY_TYPE for its name.
			get{return GetStringProperty("NAME","PROPERTY_TYPE",PropertyTypeID);}
		}
		/// <summary>
		/// Gets or sets whether the property can be left blank.
		/// </summary>
		public bool AllowNull
		{
			get{ return GetBoolProperty("ALLOW_NULL","CLASS_PROPERTY_LINK");}
			set
			{
				// Flags are stored as 1 or 0.
				if(value)
					UpdateField("ALLOW_NULL","CLASS_PROPERTY_LINK",1);
				else
					UpdateField("ALLOW_NULL","CLASS_PROPERTY_LINK",0);
			}
		}
		/// <summary>
		/// Gets or sets the illegal characters of the property.
		/// </summary>
		public string IllegalCharacters
		{
			get{return GetStringProperty("ILLEGAL_CHARS","CLASS_PROPERTY_LINK");}
			set{UpdateField("ILLEGAL_CHARS","CLASS_PROPERTY_LINK",value);}
		}
		/// <summary>
		/// Gets or sets the maximum string length of the property.
		/// </summary>
		public int MaxString
		{
			get{return GetIntProperty("MAX_STRING","CLASS_PROPERTY_LINK");}
			set{UpdateField("MAX_STRING","CLASS_PROPERTY_LINK",value);}
		}
		/// <summary>
		/// Gets or sets the minimum string length of the property.
		/// </summary>
		public int MinString
		{
			get{return GetIntProperty("MIN_STRING","CLASS_PROPERTY_LINK");}
			set{UpdateField("MIN_STRING","CLASS_PROPERTY_LINK",value);}
		}
		/// <summary>
		/// Gets or sets the number of decimal spaces
		/// for the decimal property type.
		/// </summary>
		public int DecimalSpaces
		{
			get{return GetIntProperty("DECIMAL_SPACES","CLASS_PROPERTY_LINK");}
			set{UpdateField("DECIMAL_SPACES","CLASS_PROPERTY_LINK",value);}
		}
		/// <summary>
		/// Gets or sets whether or not negatives are allowed in the
		/// property data.
		/// </summary>
		public bool AllowNegatives
		{
			get{return GetBoolProperty("ALLOW_NEG","CLASS_PROPERTY_LINK");}
			set
			{
				if(value)
					UpdateField("ALLOW_NEG","CLASS_PROPERTY_LINK",1);
				else
					UpdateField("ALLOW_NEG","CLASS_PROPERTY_LINK",0);
			}
		}
		/// <summary>
		/// Gets the property type definition of the
		/// property.
		/// </summary>
		public PropertyTypeDef Type
		{
			// This is the PropertyTypeID value cast to the enum, so PropertyTypeDef members must
			// match PROPERTY_TYPE ids.
			get{return(PropertyTypeDef)GetIntProperty("PROPERTY_TYPE_ID","PROPERTY",PropertyID);}
		}
		/// <summary>
		/// Gets or sets the maximum value for the decimal property type.
		/// </summary>
		public decimal MaxValue
		{
			get{return GetDecimalProperty("MAX_VAL","CLASS_PROPERTY_LINK");}
			set{UpdateField("MAX_VAL","CLASS_PROPERTY_LINK",value);}
		}
		/// <summary>
		/// Gets or sets the minimum value for the decimal property type.
		/// </summary>
		public decimal MinValue
		{
			get{return GetDecimalProperty("MIN_VAL","CLASS_PROPERTY_LINK");}
			set{UpdateField("MIN_VAL","CLASS_PROPERTY_LINK",value);}
		}
		/// <summary>
		/// Gets or sets whether or not a past date is allowed for the date
		/// property type.
		/// </summary>
		public bool AllowPastDate
		{
			get{return GetBoolProperty("PAST_DATE","CLASS_PROPERTY_LINK");}
			set
			{
				if(value)
					UpdateField("PAST_DATE","CLASS_PROPERTY_LINK",1);
				else
					UpdateField("PAST_DATE","CLASS_PROPERTY_LINK",0);
			}
		}
		/// <summary>
		/// Gets or sets whether or not a future date is allowed for the date
		/// property type.
		/// </summary>
		public bool AllowFutureDate
		{
			get{return GetBoolProperty("FUTURE_DATE","CLASS_PROPERTY_LINK");}
			set
			{
				if(value)
					UpdateField("FUTURE_DATE","CLASS_PROPERTY_LINK",1);
				else
					UpdateField("FUTURE_DATE","CLASS_PROPERTY_LINK",0);
			}
		}

		/// <summary>
		/// Sets if property is pick list
		/// </summary>
		public bool isPickList {
			get{ return GetBoolProperty("PICKLIST","CLASS_PROPERTY_LINK"); }
			set{
				if(value)
					UpdateField("PICKLIST","CLASS_PROPERTY_LINK",1);
				else
					UpdateField("PICKLIST","CLASS_PROPERTY_LINK",0);
			}
		}

		/// <summary>
		/// Sets the options for the pick list
		/// </summary>
		public string PickListValues {
			get{return GetStringProperty("PICKLIST_VALUES","CLASS_PROPERTY_LINK"); }
			set{UpdateField("PICKLIST_VALUES","CLASS_PROPERTY_LINK",value); }
		}
	}
}
