/*
 * Defines type converters that give editors a fixed drop-down of standard values. Five of them
 * fill a list with NameValue(id, name) entries read from a lookup table when constructed, opening
 * and closing a connection each time. AttachmentConverter starts with an empty list. Every
 * converter accepts strings and parses them as int. ConvertFrom adds an unseen int to the list
 * only when the list holds no NameValue entries, so in the table-backed converters typed numbers
 * accumulate only when their table is empty.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data.SqlClient ;
using BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// Offers the rows of LANGUAGE as its choices.
	/// </summary>
	public class LanguageConverter : TypeConverter 
	{
		/// <summary>
		/// A single list backs GetStandardValues, is returned as is by ListValues, and may grow
		/// through ConvertFrom.
		/// </summary>
		private ArrayList values;
		ConverterType m_ConverterType = ConverterType.ValuesFixed;

		public LanguageConverter()
		{
			values = new ArrayList();

			// There is no ORDER BY, so entries appear in whatever order the server returns.
			// Connection or query errors propagate out of the constructor.
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = new SqlConnection(Globals.ConnectionString);
			cmd.CommandText = "SELECT LANGUAGE_ID, NAME FROM "
				+ "LANGUAGE";

			cmd.Connection.Open();
			SqlDataReader dr = cmd.ExecuteReader();

			while(dr.Read())
			{
				// Column 0 must be an int, and a NULL NAME makes GetString throw.
				values.Add(new NameValue(dr.GetInt32(0), dr.GetString(1)));
			}
			dr.Close();			
			cmd.Connection.Close();
			cmd.Dispose();	
		}

		public ConverterType Type
		{
			get
			{
				return m_ConverterType;
			}
		}

		/// <summary>
		/// Returns the live list, so changes made by callers are seen by GetStandardValues and
		/// ConvertFrom.
		/// </summary>
		public ArrayList ListValues
		{
			get
			{
				return values;
			}
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// Exclusive means editors should allow only these values, not free text.
			return true;
		}
		
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(values);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
		{
			// Only string is added to what the base class accepts.
			if (sourceType == typeof(string)) return true;
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value.GetType() == typeof(string))
			{
				// Parses with int.Parse, so "7" becomes 7 and non-numeric text throws
				// FormatException. The culture argument is not used.
				int newValue = int.Parse((string)value);
				// Adds only an unseen value, and only when the list is empty or its first entry is
				// not a NameValue. With LANGUAGE rows loaded, "7" returns 7 and leaves the list
				// unchanged. With an empty table, "7" and then "3" leave the list as [3, 7] after
				// sorting.
				if (!values.Contains(newValue) && !(values.Count > 0 && values[0] is NameValue))
				{
					values.Add(newValue);
					values.Sort();
				}
				// The result is always the bare int, never the matching NameValue.
				return newValue;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}

	/// <summary>
	/// Follows the same pattern as LanguageConverter, reading FREQUENCY_ID and NAME from FREQUENCY.
	/// </summary>
	public class FrequencyConverter : TypeConverter 
	{
		private ArrayList values;
		ConverterType m_ConverterType = ConverterType.ValuesFixed;

		public FrequencyConverter()
		{
			values = new ArrayList();
			
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = new SqlConnection(Globals.ConnectionString);
			cmd.CommandText = "SELECT FREQUENCY_ID, NAME FROM "
				+ "FREQUENCY";
			
			cmd.Connection.Open();
			SqlDataReader dr = cmd.ExecuteReader();
			
			while(dr.Read())
			{
				values.Add(new NameValue(dr.GetInt32(0), dr.GetString(1)));
			}
			dr.Close();			
			cmd.Connection.Close();
			cmd.Dispose();	
		}

		public ConverterType Type
		{
			get
			{
				return m_ConverterType;
			}
		}

		public ArrayList ListValues
		{
			get
			{
				return values;
			}
		}
		
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}
		
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(values);
		}
		
		public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
		{
			if (sourceType == typeof(string)) return true;
			return base.CanConvertFrom(context, sourceType);
		}
		
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value.GetType() == typeof(string))
			{
				// Non-numeric text throws here, just as in LanguageConverter.
				int newValue = int.Parse((string)value);
				if (!values.Contains(newValue) && !(values.Count > 0 && values[0] is NameValue))
				{
					values.Add(newValue);
					values.Sort();
				}
				return newValue;
			}
			
			return base.ConvertFrom(context, culture, value);
		}
	}

	/// <summary>
	/// Follows the same pattern as LanguageConverter over PARAGRAPH_TYPE.
	/// </summary>
	public class ParagraphTypeConverter : TypeConverter 
	{
		private ArrayList values;
		ConverterType m_ConverterType = ConverterType.ValuesFixed;

		public ParagraphTypeConverter()
		{
			values = new ArrayList();
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = new SqlConnection(Globals.ConnectionString);
			cmd.CommandText = "SELECT PARAGRAPH_TYPE_ID, NAME FROM "
				+ "PARAGRAPH_TYPE";
			
			cmd.Connection.Open();
			SqlDataReader dr = cmd.ExecuteReader();

			while(dr.Read())
			{
				values.Add(new NameValue(dr.GetInt32(0), dr.GetString(1)));
			}
			dr.Close();			
			cmd.Connection.Close();
			cmd.Dispose();	
		}

		public ConverterType Type
		{
			get
			{
				return m_ConverterType;
			}
		}

		public ArrayList ListValues
		{
			get
			{
				return values;
			}
		}
		
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}
		
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(values);
		}
		
		public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
		{
			if (sourceType == typeof(string)) return true;
			return base.CanConvertFrom(context, sourceType);
		}
		
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value.GetType() == typeof(string))
			{
				int newValue = int.Parse((string)value);
				if (!values.Contains(newValue) && !(values.Count > 0 && values[0] is NameValue))
				{
					values.Add(newValue);
					values.Sort();
				}
				return newValue;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}	


	/// <summary>
	/// Queries no table, so the list starts empty and holds only ints passed through ConvertFrom.
	/// It is the only converter here flagged ValuesFixedAddValues.
	/// </summary>
	public class AttachmentConverter : TypeConverter 
	{
		private ArrayList values;
		ConverterType m_ConverterType = ConverterType.ValuesFixedAddValues;

		public AttachmentConverter()
		{
			values = new ArrayList();
		}

		public ConverterType Type
		{
			get
			{
				return m_ConverterType;
			}
		}

		public ArrayList ListValues
		{
			get
			{
				return values;
			}
		}
		
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}
		
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(values);
		}
		
		public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
		{
			if (sourceType == typeof(string)) return true;
			return base.CanConvertFrom(context, sourceType);
		}
		
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value.GetType() == typeof(string))
			{
				int newValue = int.Parse((string)value);
				// There is no NameValue check, so every unseen int is added and the list stays
				// sorted ascending. For example, "12" and then "5" give [5, 12], and a repeated
				// "5" adds nothing.
				if (!values.Contains(newValue))
				{
					values.Add(newValue);
					values.Sort();
				}
				return newValue;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}	

	/// <summary>
	/// Follows the same pattern as LanguageConverter over PARAGRAPH_STATUS.
	/// </summary>
	public class ParagraphStatusConverter : TypeConverter 
	{
		private ArrayList values;
		ConverterType m_ConverterType = ConverterType.ValuesFixed;

		public ParagraphStatusConverter()
		{
			values = new ArrayList();
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = new SqlConnection(Globals.ConnectionString);
			cmd.CommandText = "SELECT PARAGRAPH_STATUS_ID, NAME FROM "
				+ "PARAGRAPH_STATUS";
			
			cmd.Connection.Open();
			SqlDataReader dr = cmd.ExecuteReader();

			while(dr.Read())
			{
				values.Add(new NameValue(dr.GetInt32(0), dr.GetString(1)));
			}
			dr.Close();			
			cmd.Connection.Close();
			cmd.Dispose();	
		}

		public ConverterType Type
		{
			get
			{
				return m_ConverterType;
			}
		}

		public ArrayList ListValues
		{
			get
			{
				return values;
			}
		}
		
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}
		
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(values);
		}
		
		public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
		{
			if (sourceType == typeof(string)) return true;
			return base.CanConvertFrom(context, sourceType);
		}
		
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value.GetType() == typeof(string))
			{
				int newValue = int.Parse((string)value);
				if (!values.Contains(newValue) && !(values.Count > 0 && values[0] is NameValue))
				{
					values.Add(newValue);
					values.Sort();
				}
				return newValue;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}	


	/// <summary>
	/// Follows the same pattern as LanguageConverter, reading TEMPLATE_ID and NAME from TEMPLATE.
	/// </summary>
	public class ParagraphTemplateConverter : TypeConverter 
	{
		private ArrayList values;
		ConverterType m_ConverterType = ConverterType.ValuesFixed;

		public ParagraphTemplateConverter()
		{
			values = new ArrayList();
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = new SqlConnection(Globals.ConnectionString);
			cmd.CommandText = "SELECT TEMPLATE_ID, NAME FROM "
				+ "TEMPLATE";
			
			cmd.Connection.Open();
			SqlDataReader dr = cmd.ExecuteReader();

			while(dr.Read())
			{
				values.Add(new NameValue(dr.GetInt32(0), dr.GetString(1)));
			}
			dr.Close();			
			cmd.Connection.Close();
			cmd.Dispose();	
		}

		public ConverterType Type
		{
			get
			{
				return m_ConverterType;
			}
		}

		public ArrayList ListValues
		{
			get
			{
				return values;
			}
		}
		
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}
		
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(values);
		}
		
		public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
		{
			if (sourceType == typeof(string)) return true;
			return base.CanConvertFrom(context, sourceType);
		}
		
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value.GetType() == typeof(string))
			{
				int newValue = int.Parse((string)value);
				if (!values.Contains(newValue) && !(values.Count > 0 && values[0] is NameValue))
				{
					values.Add(newValue);
					values.Sort();
				}
				return newValue;
			}
			// Non-string sources go to the base TypeConverter, which handles InstanceDescriptor
			// and otherwise throws NotSupportedException.
			return base.ConvertFrom(context, culture, value);
		}
	}	
}
