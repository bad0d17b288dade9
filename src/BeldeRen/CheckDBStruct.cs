/*
 * Reads values from the SETTINGS table through BaseObject helpers keyed by this object's ID and
 * Name, and applies database upgrade scripts inside one serializable transaction.
 */
using System;
using System.Data;
using BeldeRen.BaseClasses;
using System.Data.SqlClient;
using BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// Summary description for CheckDBStruct.
	/// </summary>
	public class CheckDBStruct: BaseObject
	{
        public CheckDBStruct(int ID, string Name)
            : base(ID, Name)
		{
            base.ID = ID;           
            base.Name = Name;           
		}

        public string CompanyName
        {
            // CompanyName and CompanyPolicy read and write the same VALUE_OF column, so which
            // setting they return depends only on the ID the object was built with.
            get { return GetStringProperty("VALUE_OF", "SETTINGS", ID); }
            set { UpdateField("VALUE_OF", "SETTINGS", value); }
        }

        public string CompanyPolicy
        {
            get { return GetStringProperty("VALUE_OF", "SETTINGS", ID); }
            set { UpdateField("VALUE_OF", "SETTINGS", value); }
        }

		public int GetDatabaseVersion()
		{
            // Name is used as the column to read; Convert.ToInt32 gives 0 for a null string and
            // throws for non-numeric text.
            return Convert.ToInt32( GetStringProperty(Name, "SETTINGS", ID));
			
		}

        public void UpgradeDBVersion(String[] strUpgrade)
		{
            SqlConnection Conn = new SqlConnection(Globals.ConnectionString);
            SqlCommand theCommand = new SqlCommand();
            theCommand.Connection = Conn;
            // Zero removes the command timeout, so long upgrade statements are not cut off.
            theCommand.CommandTimeout = 0;
            Conn.Open();
           
            SqlTransaction Trans = Conn.BeginTransaction(System.Data.IsolationLevel.Serializable);
		    theCommand.Transaction = Trans;
		    // Commit changes as transaction

            try
            {
                for (int i = 0; i < strUpgrade.Length; i++)
                {
                    // Empty entries are skipped; a null entry is not equal to "" and makes
                    // ExecuteNonQuery throw, which rolls back every statement.
                    if (strUpgrade[i] != "")
                    {
                        theCommand.CommandText = strUpgrade[i];
                        theCommand.ExecuteNonQuery();
                    }
                }

                theCommand.Transaction.Commit();
                Conn.Close();		
		    }
		    catch(System.Exception e)
		    {
			    Debug.Trace( string.Format("ERROR: {0}: {1}", strUpgrade, e.Message.Replace("'","")));
			    // Rollback undoes all statements already run from the array, and the exception is
			    // then rethrown to the caller.
			    theCommand.Transaction.Rollback();	
                 throw;		
		    }
		}
	}
}
