/*
 * PropertyMeasureList keeps an in-memory list of PROPERTY_MEASURE rows, filled by Load when the
 * list is built. Add inserts a row named "New Measure" and appends a matching object, while Remove
 * deletes a row by ID but leaves m_Items as it is until Load runs again. Each method opens and
 * closes its own connection from Globals.ConnectionString. PropertyMeasure reads and writes its
 * NAME column through the BaseObject helpers.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Text;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// Summary description for PropertyMeasureList.
	/// </summary>
	public class PropertyMeasureList : BaseCollection
	{
		/// <summary>
		/// Returns an item by its name.
		/// </summary>
		public PropertyMeasure ItemByID(string Name)
		{
			return (PropertyMeasure)base.ItemByID(Name);
		}

		/// <summary>
		/// Instantiates the PropertyMeasureList class.
		/// </summary>
		public PropertyMeasureList()
		{
			Load();
		}
		public PropertyMeasure Add()
		{
			SqlConnection myConnection = new SqlConnection();
			myConnection.ConnectionString = Globals.ConnectionString;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = myConnection;
			myConnection.Open();

			try
			{
				//Set the new property measure with a new measure
				myCommand.CommandText = "INSERT INTO PROPERTY_MEASURE([NAME]) VALUES('New Measure')";
				myCommand.ExecuteNonQuery();

				//Return the ID for the new property measure
				myCommand.CommandText = "SELECT @@IDENTITY AS MAXVAL";
				// @@IDENTITY gives the last identity made on this connection, which is the row
				// inserted just above.
				int iID = Convert.ToInt32(myCommand.ExecuteScalar().ToString());

				//Create the new property measure in the framework
				PropertyMeasure pm = new PropertyMeasure(iID,"");
				// The object gets an empty name here, while the database row holds "New Measure".
				m_Items.Add (pm);

                int ID = Convert.ToInt32(myCommand.ExecuteScalar());
			}
			catch(Exception ex)
			{
				// The failing SQL text becomes the message of the new exception, with the original
				// error kept as the inner exception.
				throw new Exception(myCommand.CommandText,ex);
			}

			myConnection.Close();
			myCommand = null;
			myConnection = null;

			// After a successful insert, the last item is the one just added.
			if(m_Items.Count > 0)
				return (PropertyMeasure)m_Items[m_Items.Count-1];
			else
				return null;
		}

		internal int Load()
		{
			// Clearing first keeps a second Load from adding duplicate items.
			this.Clear();
			SqlCommand myCommand = new SqlCommand();
			try
			{
				myCommand.Connection = new SqlConnection();
				myCommand.Connection.ConnectionString = Globals.ConnectionString;
				myCommand.Connection.Open();
			
				StringBuilder builder = new StringBuilder();
				builder.Append(" SELECT PROPERTY_MEASURE_ID, [NAME] FROM PROPERTY_MEASURE");
			
				myCommand.CommandText = builder.ToString();
				SqlDataReader myReader = myCommand.ExecuteReader();
				while(myReader.Read())
					m_Items.Add(new PropertyMeasure((int)myReader.GetSqlInt32(0),myReader.GetString(1)));
				myReader.Close();
			}
			catch(Exception ex)
			{
				// Errors are stored in m_StatusMessage rather than thrown, so the count returned
				// covers only the rows read before the failure.
				m_StatusMessage = ex.Message + ": " + myCommand.CommandText;
			}
			finally
			{
				myCommand.Connection.Close();
				myCommand = null;
			}
			return m_Items.Count;
		}

		public bool Remove(int iID)
		{
			SqlConnection myConnection = new SqlConnection();
			myConnection.ConnectionString = Globals.ConnectionString;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = myConnection;
			myConnection.Open();
			try
			{
				// Only the database row is deleted. The list keeps the item until Load runs again.
				myCommand.CommandText = string.Format("DELETE FROM PROPERTY_MEASURE WHERE PROPERTY_MEASURE_ID = {0}",iID);
				myCommand.ExecuteNonQuery();
				return true;
			}
			catch(Exception ex)
			{
				throw new Exception(myCommand.CommandText,ex);
			}
			finally
			{
				myConnection.Close();
				myCommand = null;
				myConnection = null;
			}
		}
	}

	/// <summary>
	/// Summary description for PropertyMeasure.
	/// </summary>
	public class PropertyMeasure : BaseObject
	{
		public PropertyMeasure(int ID, string Name) : base(ID , Name)
		{
		}
		public string Name
		{
			get{return GetStringProperty("NAME","PROPERTY_MEASURE");}
			set{UpdateField("NAME","PROPERTY_MEASURE",value);}
		}
	}
}
