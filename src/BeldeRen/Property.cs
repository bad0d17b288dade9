/*
 * Wraps one PROPERTY row by ID and exposes its NAME, PROPERTY_TYPE_ID and PROPERTY_MEASURE_ID
 * columns through the base class helpers.
 */
using System.Data.SqlClient;
using BeldeRen.Utils;

namespace BeldeRen
{
	public class Property : BeldeRen.BaseClasses.BaseObject
	{
		public Property(int ID, string Name):
			base(ID,Name){}

		public string Name 
		{ 
			get 
			{ 
				return base.GetStringProperty("NAME", "PROPERTY"); 
			} 
			set 
			{ 
				base.UpdateField("NAME", "PROPERTY", value); 
			} 
		} 

		public int PropertyTypeID 
		{ 
			get 
			{ 
				return base.GetIntProperty("PROPERTY_TYPE_ID", "PROPERTY"); 
			} 
			set 
			{ 
				base.UpdateField("PROPERTY_TYPE_ID", "PROPERTY", value); 
			} 
		}

		public int PropertyMeasureID
		{
			get
			{
				return base.GetIntProperty("PROPERTY_MEASURE_ID", "PROPERTY");
			}
			set
			{
				base.UpdateField("PROPERTY_MEASURE_ID", "PROPERTY", value);
			}
		}

		public string MeasurementName 
		{
			get 
			{
			   // Builds a PropertyMeasure from this row's measure ID with an empty name and
			   // returns the Name that object reports.
			   PropertyMeasure mea = new PropertyMeasure(PropertyMeasureID,"");
				return mea.Name;
			}
		}
	}
}
