using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using BeldeRen.Utils;

namespace BeldeRen.BaseClasses
{
    /// <summary>
    /// Base class holding common details for persisted objects
    /// </summary>
    public class BaseObject
    {
        /// <summary>
        /// Holds a record's ID and the acting user. Every helper below finds its row through a key
        /// column named after the table plus "_ID", so table CLIENT is keyed by CLIENT_ID. Each
        /// call opens its own connection and closes it, so no connection or transaction spans two
        /// calls.
        /// </summary>
        protected int		m_ID;
        protected string	m_Name;
        public string		m_StatusMessage;
        /// <summary>This is the ID of the user that is performing the action (as stored in the table BELDEREN_USER column BELDEREN_USER_ID</summary>
        public int			m_UserContextID;

        /// <summary>
        /// Leaves m_UserContextID at 0, so updates made through this object are not stamped with a
        /// time or user.
        /// </summary>
        public BaseObject(int iID, string strName)
        {
            m_ID = iID;
            m_Name = strName;
        }
        public BaseObject(int iID, string strName, int iUserContextID)
        {
            m_ID = iID;
            m_Name = strName;
            m_UserContextID = iUserContextID;
        }
        /// <summary>
        /// Name starts as an empty string rather than null.
        /// </summary>
        public BaseObject(int iID, int iUserContextID)
        {
            m_ID = iID;
            m_Name = "";
            m_UserContextID = iUserContextID;
        }

        ~BaseObject()
        {
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Holds the ID of the object
        /// </summary>
        [Browsable(false)]
        public int ID 
        { 
           // Helpers without an explicit ID argument all target m_ID, so changing ID retargets
           // every later read and write.
           get{ return m_ID; } 
           set{ m_ID = value; }
        }

        #region "Utilities"
        /// <summary>
        /// Update by User Context updates Update time and User ID in all tables
        /// </summary>
        /// <param name="strFieldName"></param>
        /// <param name="strTableName"></param>
        /// <param name="strValue"></param>
        /// <returns></returns>
        protected int  UpdateField(string strFieldName,string strTableName,DateTime strValue)
        {
            return UpdateField(strFieldName, strTableName, strValue, true);
        }
        protected int UpdateField(string strFieldName, string strTableName, DateTime strValue, bool bUpdateTimeChanged)
        {
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(Globals.ConnectionString);
            // The connection opens before the try, so a failure to connect throws to the caller.
            // Every later failure is traced and swallowed, and the method returns the count it had
            // reached, which is 0 if the field update itself failed.
            myCommand.Connection.Open();
            int iAffected = 0;
            try
            {
                myCommand.CommandText = "SET DATEFORMAT DMY";
                myCommand.ExecuteNonQuery();
                // Built year first with unpadded parts and read back with CONVERT style 120, so
                // the text does not depend on the client culture. For 5 March 2021 14:07:09 the
                // literal is '2021-3-5 14:7:9'. Fractions of a second are dropped.
                string strUpdateValue = String.Format("{0}-{1}-{2} {3}:{4}:{5}", strValue.Year, strValue.Month, strValue.Day, strValue.Hour, strValue.Minute, strValue.Second);
                // DateTime.MinValue is the "no date" marker and is stored as NULL. GetDateProperty
                // maps NULL back to MinValue, so the pair round-trips.
                if (strValue == DateTime.MinValue)
                {
                    myCommand.CommandText = String.Format("UPDATE [{0}] SET [{1}] = NULL WHERE {3}_ID = {4}", strTableName, strFieldName, strUpdateValue, strTableName, m_ID);
                }
                else
                {
                    myCommand.CommandText = String.Format("UPDATE [{0}] SET [{1}] = CONVERT(datetime,'{2}',120) WHERE {3}_ID = {4}", strTableName, strFieldName, strUpdateValue, strTableName, m_ID);
                }
                iAffected = myCommand.ExecuteNonQuery();

                // With no user context the field changes without a stamp; the two-argument
                // constructor leaves the user ID at 0. When the stamp does run, its row count
                // replaces the field update's count in the return value.
                if (m_UserContextID > 0)  // Although this should always be the case systems talking to the database other than the client may not
                {
                    if (bUpdateTimeChanged)
                    {
                        // The field update has already run and is not undone if stamping fails. A
                        // table without UPDATE_TIME or UPDATE_USER_ID still receives the field
                        // value.
                        try
                        {
                            // SqlTimeZoneOffset is pasted into the statement as SQL text, so it
                            // must be a T-SQL expression that yields the update time.
                            myCommand.CommandText = String.Format("UPDATE [{0}] SET UPDATE_TIME = " + Globals.SqlTimeZoneOffset + ", UPDATE_USER_ID={1} WHERE {0}_ID = {2}", strTableName, m_UserContextID, m_ID);
                            iAffected = myCommand.ExecuteNonQuery();
                        }
                        catch { }  // May not be there 
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return iAffected;
        }

        protected int  UpdateField(string strFieldName,string strTableName,bool strValue)
        {
            return UpdateField(strFieldName, strTableName, strValue, true);
        }
        protected int  UpdateField(string strFieldName,string strTableName,bool strValue, bool bUpdateTimeChanged)
        {
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            int iAffected = 0;
            int iTrue = 0;
            try
            {
                // true is written as 1 and false as 0.
                if (strValue==true)
                    iTrue = 1;
                myCommand.CommandText= String.Format("UPDATE [{0}] SET [{1}] ={2} WHERE {3}_ID = {4}",strTableName,strFieldName,iTrue,strTableName,m_ID);
                myCommand.ExecuteNonQuery();
                iAffected =  myCommand.ExecuteNonQuery();
                if (m_UserContextID > 0)  // Although this should always be the case systems talking to the database other than the client may not
                {
                    if (bUpdateTimeChanged)
                    {
                        try
                        {
                            myCommand.CommandText = String.Format("UPDATE [{0}] SET UPDATE_TIME = " + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ", UPDATE_USER_ID={1} WHERE {0}_ID = {2}", strTableName, m_UserContextID, m_ID);
                            iAffected = myCommand.ExecuteNonQuery();
                        }
                        catch { }  // May not be there 
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return iAffected;
        }

        /// <summary>
        /// Removes only leading space characters; tabs and other whitespace stay. "  ab" becomes
        /// "ab", and "   " becomes "". A null argument throws.
        /// </summary>
        private string stripInitialBlank(string str)
        {
            string ret = str;
            while (ret.Length > 0 && ret[0].CompareTo(' ') == 0)
            {
                ret=ret.Remove(0, 1);
            }
            return ret;
        }
		/// <summary>
		/// Updates a binary field
		/// </summary>
		/// <param name="strFieldName"></param>
		/// <param name="strTableName"></param>
		/// <param name="bValue"></param>
		/// <returns></returns>
        protected int UpdateField(string strFieldName, string strTableName, byte[] bValue)
        {
            return UpdateField(strFieldName, strTableName, bValue, true);
        }
		/// <summary>
		/// Updates a binary field
		/// </summary>
		/// <param name="strFieldName"></param>
		/// <param name="strTableName"></param>
		/// <param name="bValue"></param>
		/// <returns></returns>
        protected int UpdateField(string strFieldName, string strTableName, byte[] bValue, bool bUpdateTimeChanged)
        {
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            int iAffected = 0;
            try
            {
				myCommand.CommandText = "SET DATEFORMAT DMY";
				myCommand.ExecuteNonQuery();
				// The bytes go in as a VarBinary parameter rather than as text inside the
				// statement.
				myCommand.CommandText = String.Format("UPDATE [{0}] SET [{1}] = @BVALUE WHERE {3}_ID = {4}", strTableName, strFieldName, bValue, strTableName, m_ID);
				//Define the SqlParameter
				SqlParameter param = new SqlParameter("@BVALUE ", SqlDbType.VarBinary);
				param.Value = bValue; 
				myCommand.Parameters.Add(param);
                iAffected = myCommand.ExecuteNonQuery();

                if (m_UserContextID > 0)  // Although this should always be the case systems talking to the database other than the client may not
                {
                    if (bUpdateTimeChanged)
                    {
                        try
                        {
                            myCommand.CommandText = String.Format("UPDATE [{0}] SET UPDATE_TIME = " + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ", UPDATE_USER_ID={1} WHERE {0}_ID = {2}", strTableName, m_UserContextID, m_ID);
                            iAffected = myCommand.ExecuteNonQuery();
                        }
                        catch { }  // May not be there 
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return iAffected;
        }

		/// <summary>
		/// Updates a field
		/// </summary>
		/// <param name="strFieldName"></param>
		/// <param name="strTableName"></param>
		/// <param name="dValue"></param>
		/// <returns></returns>
        protected int UpdateField(string strFieldName, string strTableName, decimal dValue)
        {
           return UpdateField(strFieldName, strTableName, dValue, true);
        }

		/// <summary>
		/// Updates a field
		/// </summary>
		/// <param name="strFieldName"></param>
		/// <param name="strTableName"></param>
		/// <param name="dValue"></param>
		/// <returns></returns>
        protected int UpdateField(string strFieldName, string strTableName, decimal dValue, bool bUpdateTimeChanged)
        {
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(Globals.ConnectionString);
            myCommand.Connection.Open();
            int iAffected = 0;
            try
            {
                myCommand.CommandText = "SET DATEFORMAT DMY";
                myCommand.ExecuteNonQuery();
                // decimal.ToString() follows the current culture, so swapping a comma for a dot
                // gives a SQL numeric literal in cultures with a decimal comma. In such a culture
                // 12.5m formats as "12,5" and is sent as 12.5. The default format has no group
                // separators, so no other comma can appear.
                myCommand.CommandText = String.Format("UPDATE [{0}] SET [{1}] = {2} WHERE {3}_ID = {4}", strTableName, strFieldName, dValue.ToString().Replace(',','.'), strTableName, m_ID);
                iAffected = myCommand.ExecuteNonQuery();

                if (m_UserContextID > 0)  // Although this should always be the case systems talking to the database other than the client may not
                {
                    if (bUpdateTimeChanged)
                    {
                        try
                        {
                            myCommand.CommandText = String.Format("UPDATE [{0}] SET UPDATE_TIME = " + Globals.SqlTimeZoneOffset + ", UPDATE_USER_ID={1} WHERE {0}_ID = {2}", strTableName, m_UserContextID, m_ID);
                            iAffected = myCommand.ExecuteNonQuery();
                        }
                        catch { }  // May not be there 
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return iAffected;
        }

		/// <summary>
		/// Updates a field
		/// </summary>
		/// <param name="strFieldName"></param>
		/// <param name="strTableName"></param>
		/// <param name="strValue"></param>
		/// <returns></returns>
        protected int UpdateField(string strFieldName, string strTableName, string strValue)
        {
            return UpdateField(strFieldName, strTableName, strValue, true);
        }

        protected int EncryptField(string strFieldName, string strTableName, string strValue)
        {
            return EncryptField(strFieldName, strTableName, strValue, true);
        }
        protected int EncryptField(string strFieldName, string strTableName, string strValue, bool bUpdateTimeChanged)
        {
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(Globals.ConnectionString);
            myCommand.Connection.Open();
            int iAffected = 0;
            try
            {
                // A null value throws here inside the try, so nothing is written and 0 is
                // returned. Whitespace-only text trims to "" and takes the blank branch.
                string strFormattedText = strValue.Trim();

                //
                // Create and open symmetric key
                //
                System.Text.StringBuilder cmd = new System.Text.StringBuilder();
                cmd.Append("OPEN SYMMETRIC KEY SecureSymmetricKey ");
                cmd.Append(" DECRYPTION BY PASSWORD = N'<SYMMETRIC_KEY_PASSWORD>';");
                // Execute SQL
                myCommand.CommandText = cmd.ToString();
                // The key is opened on this connection's session before the UPDATE because
                // Key_GUID returns NULL unless the key is open in the same session. Every
                // statement up to the close must therefore run on this one connection.
                myCommand.ExecuteNonQuery();

                // Check not push blank into an encrypted field
                if (strFormattedText != "")
                {
                    // The text goes as an NVARCHAR parameter, which is the form
                    // GetDecryptStringProperty converts back to.
                    myCommand.CommandText = String.Format("UPDATE [{0}] SET [{1}] = dbo.EncryptLob(Key_GUID('SecureSymmetricKey'), @VALUE) WHERE {0}_ID = {2} ", strTableName, strFieldName, m_ID);
                    myCommand.Parameters.AddWithValue("@VALUE", strFormattedText);
                }
                else
                {
                    // A blank is written as plain '', so the column can hold both encrypted and
                    // unencrypted values.
                    myCommand.CommandText = String.Format("UPDATE [{0}] SET [{1}] = '' WHERE {0}_ID = {2} ", strTableName, strFieldName, m_ID);
                }
                iAffected = myCommand.ExecuteNonQuery();

                // Check if not update then update time changed as well
                if (m_UserContextID > 0)  // Although this should always be the case systems talking to the database other than the client may not
                {
                    if (bUpdateTimeChanged)
                    {
                        try
                        {
                            myCommand.CommandText = String.Format("UPDATE [{0}] SET UPDATE_TIME = " + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ", UPDATE_USER_ID={1} WHERE {0}_ID = {2}", strTableName, m_UserContextID, m_ID);
                            iAffected = myCommand.ExecuteNonQuery();
                        }
                        catch { }  // May not be there 
                    }
                }

                //
                // Close symmetric key
                //
                cmd = new System.Text.StringBuilder();
                // The close is reached only when every earlier statement succeeded. After an
                // exception the key stays open until the session ends.
                cmd.Append("CLOSE SYMMETRIC KEY SecureSymmetricKey;");

                // Execute SQL
                myCommand.CommandText = cmd.ToString();
                myCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // The OPEN statement carries the key password, so the trace names only the key,
                // and the password text never reaches the log.
                string strAttempted = myCommand.CommandText.StartsWith("OPEN SYMMETRIC KEY") ? "OPEN SYMMETRIC KEY SecureSymmetricKey" : myCommand.CommandText;
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, strAttempted));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return iAffected;
        }
        /// <summary>
        /// The value travels as a parameter, so quotes inside the text need no escaping.
        /// </summary>
        protected int UpdateField(string strFieldName, string strTableName, string strValue, bool bUpdateTimeChanged)
        {
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            int iAffected = 0;
            try
            {
                myCommand.CommandText = String.Format("UPDATE [{0}] SET [{1}] =  @VALUE WHERE {0}_ID = {2}", strTableName, strFieldName, m_ID);
                myCommand.Parameters.AddWithValue("@VALUE", strValue);
                iAffected = myCommand.ExecuteNonQuery();
                if (m_UserContextID > 0)  // Although this should always be the case systems talking to the database other than the client may not
                {
                    if (bUpdateTimeChanged)
                    {
                        try
                        {
                            myCommand.CommandText = String.Format("UPDATE [{0}] SET UPDATE_TIME = " + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ", UPDATE_USER_ID={1} WHERE {0}_ID = {2}", strTableName, m_UserContextID, m_ID);
                            iAffected = myCommand.ExecuteNonQuery();
                        }
                        catch { }  // May not be there 
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return iAffected;
        }

		/// <summary>
		/// Updates a field
		/// </summary>
		/// <param name="strFieldName"></param>
		/// <param name="strTableName"></param>
		/// <param name="strValue"></param>
		/// <returns></returns>
        protected int UpdateFieldLongString(string strFieldName, string strTableName, string strValue)
        {
            return UpdateFieldLongString(strFieldName, strTableName, strValue, true);
        }

		/// <summary>
		/// Updates a field
		/// </summary>
		/// <param name="strFieldName"></param>
		/// <param name="strTableName"></param>
		/// <param name="strValue"></param>
		/// <returns></returns>
        protected int UpdateFieldLongString(string strFieldName, string strTableName, string strValue, bool bUpdateTimeChanged)
        {
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            int iAffected = 0;
            try
            {
                // Same statement as the string UpdateField, built by concatenation. The value
                // still goes as a parameter.
                myCommand.CommandText = "UPDATE [" + strTableName + "] SET [" + strFieldName + "] = " + "@fieldValue" + " WHERE " + strTableName + "_ID = " + m_ID;
                myCommand.Parameters.AddWithValue("@fieldValue", strValue);
                iAffected = myCommand.ExecuteNonQuery();
                if (m_UserContextID > 0)  // Although this should always be the case systems talking to the database other than the client may not
                {
                    if (bUpdateTimeChanged)
                    {
                        try
                        {
                            myCommand.CommandText = String.Format("UPDATE [{0}] SET UPDATE_TIME = " + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ", UPDATE_USER_ID={1} WHERE {0}_ID = {2}", strTableName, m_UserContextID, m_ID);
                            iAffected = myCommand.ExecuteNonQuery();
                        }
                        catch { }  // May not be there 
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return iAffected;
        }

		/// <summary>
		/// Updates a int field
		/// </summary>
		/// <param name="strFieldName"></param>
		/// <param name="strTableName"></param>
		/// <param name="iValue"></param>
		/// <returns></returns>
        protected int UpdateField(string strFieldName, string strTableName, int iValue)
        {
            return UpdateField(strFieldName, strTableName, iValue, true);
        }

		/// <summary>
		/// Updates a int field
		/// </summary>
		/// <param name="strFieldName"></param>
		/// <param name="strTableName"></param>
		/// <param name="iValue"></param>
		/// <returns></returns>
        protected int UpdateField(string strFieldName, string strTableName, int iValue, bool bUpdateTimeChanged)
        {
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            int iAffected = 0;
            try
            {
                myCommand.CommandText = String.Format("UPDATE [{0}] SET [{1}] = {2} WHERE {3}_ID = {4}", strTableName, strFieldName, iValue.ToString(), strTableName, m_ID);
                iAffected = myCommand.ExecuteNonQuery();
                if (m_UserContextID > 0)  // Although this should always be the case systems talking to the database other than the client may not
                {
                    if (bUpdateTimeChanged)
                    {
                        try
                        {
                            myCommand.CommandText = String.Format("UPDATE [{0}] SET UPDATE_TIME = " + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ", UPDATE_USER_ID={1} WHERE {0}_ID = {2}", strTableName, m_UserContextID, m_ID);
                            iAffected = myCommand.ExecuteNonQuery();
                        }
                        catch { }  // May not be there 
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return iAffected;
        }

		/// <summary>
		/// Updates a date field without changing the update time and user of the record
		/// </summary>
		/// <param name="strFieldName"></param>
		/// <param name="strTableName"></param>
		/// <param name="dValue"></param>
		/// <returns></returns>
        protected int SetDate(string strFieldName, string strTableName, DateTime dValue)
        {
           // Passes false, so UPDATE_TIME and UPDATE_USER_ID keep their values. MinValue clears
           // the date to NULL, as in UpdateField.
           return UpdateField(strFieldName,strTableName,dValue,false);
        }

		/// <summary>
		/// Returns the value of a given bool field, for the populate BaseObject ID
		/// </summary>
		/// <param name="strFieldName">The name of the field</param>
		/// <param name="strTableName">The name of the table in which the field occurs</param>
		/// <returns>The value of the bool</returns>
        protected bool GetBoolProperty(string strFieldName, string strTableName)
        {
            bool bReturn=false;
            // An unsaved object, with an ID of 0 or below, reads false without touching the
            // database.
            if (m_ID<=0)
                return false;
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            try
            {
                myCommand.CommandText = String.Format("SELECT ISNULL([{0}],0) FROM [{1}] WHERE {1}_ID = {2}",strFieldName,strTableName,m_ID);
                // NULL reads as false through ISNULL. A missing row also gives false because
                // Convert.ToBoolean(null) returns false.
                bReturn=Convert.ToBoolean(myCommand.ExecuteScalar());
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}",e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return bReturn;
        }

        /// <summary>
        /// Same read for another record given by ID; m_ID is not used.
        /// </summary>
        protected bool GetBoolProperty(string strFieldName, string strTableName,int ID)
        {
            bool bReturn=false;
            if (ID<=0)
                return false;
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            try
            {
                myCommand.CommandText = String.Format("SELECT ISNULL([{0}],0) FROM [{1}] WHERE {1}_ID = {2}", strFieldName, strTableName, ID);
                bReturn = Convert.ToBoolean(myCommand.ExecuteScalar());
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}",e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return bReturn;
        }

		/// <summary>
		/// Returns the value of a given int field, for the populate BaseObject ID
		/// </summary>
		/// <param name="strFieldName">The name of the field</param>
		/// <param name="strTableName">The name of the table in which the field occurs</param>
		/// <returns>The value of the int</returns>
        protected int GetIntProperty(string strFieldName, string strTableName)
        {
            int iReturn = 0;
            if (m_ID<=0)
                return 0;
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            try
            {
                myCommand.CommandText = String.Format("SELECT ISNULL([{0}],0) FROM [{1}] WHERE {1}_ID = {2}",strFieldName,strTableName,m_ID);
                // NULL and a missing row both read as 0, since Convert.ToInt32(null) is 0, so a
                // stored 0 cannot be told apart from no value.
                iReturn=Convert.ToInt32(myCommand.ExecuteScalar());
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}",e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return iReturn;
        }
        protected int GetIntProperty(string strFieldName, string strTableName, int ID)
        {
            int iReturn = 0;
            if (ID <= 0)
                return 0;
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            try
            {
                myCommand.CommandText = String.Format("SELECT ISNULL([{0}],0) FROM [{1}] WHERE {1}_ID = {2}", strFieldName, strTableName, ID);
                iReturn = Convert.ToInt32(myCommand.ExecuteScalar());
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return iReturn;
        }

		/// <summary>
		/// Returns the value of a given byte field, for the populate BaseObject ID
		/// </summary>
		/// <param name="strFieldName">The name of the field</param>
		/// <param name="strTableName">The name of the table in which the field occurs</param>
		/// <returns>The value of the byte</returns>
        protected byte[] GetByteProperty(string strFieldName, string strTableName)
        {
            byte[] bReturn = null;
            if (m_ID <= 0)
                return null;
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            try
            {
                // ISNULL converts the replacement 0 to the column's binary type, so a NULL column
                // comes back as an array of zero-valued bytes rather than null. Only a missing row
                // gives null, through the cast of a null scalar.
                myCommand.CommandText = String.Format("SELECT ISNULL([{0}],0) FROM [{1}] WHERE {1}_ID = {2}", strFieldName, strTableName, m_ID);
				bReturn = (byte[])myCommand.ExecuteScalar();
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return bReturn;
        }

		/// <summary>
		/// Returns the value of a given byte field, for the populate BaseObject ID
		/// </summary>
		/// <param name="strFieldName">The name of the field</param>
		/// <param name="strTableName">The name of the table in which the field occurs</param>
		/// <returns>The value of the byte</returns>
        protected byte[] GetByteProperty(string strFieldName, string strTableName, int ID)
        {
            byte[] bReturn = null;
            if (ID <= 0)
                return null;
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            try
            {
                myCommand.CommandText = String.Format("SELECT ISNULL([{0}],0) FROM [{1}] WHERE {1}_ID = {2}", strFieldName, strTableName, ID);
				bReturn = (byte[])myCommand.ExecuteScalar();
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return bReturn;
        }

		/// <summary>
		/// Returns the value of a given decimal field, for the populate BaseObject ID
		/// </summary>
		/// <param name="strFieldName">The name of the field</param>
		/// <param name="strTableName">The name of the table in which the field occurs</param>
		/// <returns>The value of the decimal</returns>
        protected decimal GetDecimalProperty(string strFieldName, string strTableName)
        {
            decimal iReturn = 0.00m;
            if (m_ID <= 0)
                return 0.0m;
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            try
            {
                myCommand.CommandText = String.Format("SELECT ISNULL([{0}],0) FROM [{1}] WHERE {1}_ID = {2}", strFieldName, strTableName, m_ID);
                // NULL and a missing row both give 0, since Convert.ToDecimal(null) is 0.
                iReturn = Convert.ToDecimal(myCommand.ExecuteScalar());
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return iReturn;
        }

		/// <summary>
		/// Returns the value of a given decimal field, for the populate BaseObject ID
		/// </summary>
		/// <param name="strFieldName">The name of the field</param>
		/// <param name="strTableName">The name of the table in which the field occurs</param>
		/// <returns>The value of the decimal</returns>
        protected decimal GetDecimalProperty(string strFieldName, string strTableName, int ID)
        {
            decimal iReturn = 0.00m;
            if (ID <= 0)
                return 0.0m;
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            try
            {
                myCommand.CommandText = String.Format("SELECT ISNULL([{0}],0) FROM [{1}] WHERE {1}_ID = {2}", strFieldName, strTableName, ID);
                iReturn = Convert.ToDecimal(myCommand.ExecuteScalar());
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return iReturn;
        }
        /// <summary>
        /// Reads and decrypts without changing the stored value. A NULL result becomes "" because
        /// DBNull.ToString() is empty. A missing row makes ToString throw; that is traced, and ""
        /// is returned with the key still open on the session.
        /// </summary>
        protected string GetDecryptStringProperty(string strFieldName, string strTableName)
        {
            if (m_ID <= 0)
                return "";

            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            string strReturn = "";
            try
            {
                //
                // Create and open symmetric key
                //
                System.Text.StringBuilder cmd = new System.Text.StringBuilder();
                cmd.Append("OPEN SYMMETRIC KEY SecureSymmetricKey ");
                cmd.Append(" DECRYPTION BY PASSWORD = N'<SYMMETRIC_KEY_PASSWORD>';");
                // Execute SQL
                myCommand.CommandText = cmd.ToString();
                myCommand.ExecuteNonQuery();

                // The column is cast to VARBINARY(MAX) before decryption and the result to
                // NVARCHAR(MAX), matching the Unicode text EncryptField passes in.
                myCommand.CommandText = String.Format("SELECT CONVERT(NVARCHAR(MAX), DBO.DECRYPTLOB(CONVERT(VARBINARY(MAX), ([{0}])))) FROM [{1}] WHERE {1}_ID = {2}", strFieldName, strTableName, m_ID);
                strReturn = myCommand.ExecuteScalar().ToString();

                //
                // Close symmetric key
                //
                cmd = new System.Text.StringBuilder();
                cmd.Append("CLOSE SYMMETRIC KEY SecureSymmetricKey;");

                // Execute SQL
                myCommand.CommandText = cmd.ToString();
                myCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                string strAttempted = myCommand.CommandText.StartsWith("OPEN SYMMETRIC KEY") ? "OPEN SYMMETRIC KEY SecureSymmetricKey" : myCommand.CommandText;
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, strAttempted));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return strReturn;
        }
		/// <summary>
		/// Returns the value of a given string field, for the populate BaseObject ID
		/// </summary>
		/// <param name="strFieldName">The name of the field</param>
		/// <param name="strTableName">The name of the table in which the field occurs</param>
		/// <returns>The value of the string</returns>
        protected string GetStringProperty(string strFieldName, string strTableName)
        {
            if (m_ID <= 0)
                return "";
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            string strReturn = "";
            try
            {
                myCommand.CommandText = String.Format("SELECT [{0}] FROM [{1}] WHERE {1}_ID = {2}", strFieldName, strTableName, m_ID);
                // A NULL column gives "" through DBNull.ToString(). A missing row makes
                // ExecuteScalar return null; the ToString throws and is traced, so the result is
                // "" as well.
                strReturn = myCommand.ExecuteScalar().ToString();
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return strReturn;
        }
        /// <summary>
        /// Rewrites the column in place with its decrypted text, so afterwards the value is stored
        /// in plain form and GetStringProperty can read it directly. Unlike the readers, it does
        /// not check for an ID of 0 or below first; an ID with no row changes nothing.
        /// </summary>
        protected int DecryptStringProperty(string strFieldName, string strTableName, bool bUpdateTimeChanged)
        {
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            int iAffected = 0;
            try
            {
                //
                // Create and open symmetric key
                //
                System.Text.StringBuilder cmd = new System.Text.StringBuilder();
                cmd.Append("OPEN SYMMETRIC KEY SecureSymmetricKey ");
                cmd.Append(" DECRYPTION BY PASSWORD = N'<SYMMETRIC_KEY_PASSWORD>';");
                // Execute SQL
                myCommand.CommandText = cmd.ToString();
                myCommand.ExecuteNonQuery();


                // Decrypt the data
                myCommand.CommandText = String.Format("UPDATE [{0}] SET [{1}] = CONVERT(NVARCHAR(MAX), DBO.DECRYPTLOB(CONVERT(VARBINARY(MAX), ([{1}]))))"
                    +  "WHERE {0}_ID = {2} ", strTableName, strFieldName, m_ID);
    
                
                iAffected = myCommand.ExecuteNonQuery();

                // Check if not update then update time changed as well
                if (m_UserContextID > 0)  // Although this should always be the case systems talking to the database other than the client may not
                {
                    if (bUpdateTimeChanged)
                    {
                        try
                        {
                            myCommand.CommandText = String.Format("UPDATE [{0}] SET UPDATE_TIME = " + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ", UPDATE_USER_ID={1} WHERE {0}_ID = {2}", strTableName, m_UserContextID, m_ID);
                            iAffected = myCommand.ExecuteNonQuery();
                        }
                        catch { }  // May not be there 
                    }
                }

                //
                // Close symmetric key
                //
                cmd = new System.Text.StringBuilder();
                cmd.Append("CLOSE SYMMETRIC KEY SecureSymmetricKey;");

                // Execute SQL
                myCommand.CommandText = cmd.ToString();
                myCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                string strAttempted = myCommand.CommandText.StartsWith("OPEN SYMMETRIC KEY") ? "OPEN SYMMETRIC KEY SecureSymmetricKey" : myCommand.CommandText;
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, strAttempted));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return iAffected;
        }

		/// <summary>
		/// Returns the value of a given string field, for the populate BaseObject ID
		/// </summary>
		/// <param name="strFieldName">The name of the field</param>
		/// <param name="strTableName">The name of the table in which the field occurs</param>
		/// <returns>The value of the string</returns>
        protected string GetStringProperty(string strFieldName, string strTableName, int ID)
        {
            if (ID <= 0)
                return "";
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            string strReturn = "";
            try
            {
                myCommand.CommandText = String.Format("SELECT [{0}] FROM [{1}] WHERE {1}_ID = {2}", strFieldName, strTableName, ID);
                strReturn = myCommand.ExecuteScalar().ToString();
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return strReturn;
        }
		/// <summary>
		/// Returns the value of a given date field, for the populate BaseObject ID
		/// If the field is null returns the MinValue date value.
		/// </summary>
		/// <param name="strFieldName">The name of the field</param>
		/// <param name="strTableName">The name of the table in which the field occurs</param>
		/// <returns>The value of the date</returns>
        protected DateTime GetDateProperty(string strFieldName, string strTableName)
        {
            if (m_ID <= 0)
                return DateTime.MinValue;
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            DateTime  iReturn = DateTime.MinValue;
            try
            {
                // A NULL column is replaced by 1 January 1970, and the check below reports it as
                // MinValue. The sentinel is day 1 of month 1, so it reads the same under DMY and
                // MDY. Any stored date whose year is 1970 is also reported as MinValue.
                myCommand.CommandText = String.Format("SELECT ISNULL([{0}],'1/1/1970') FROM [{1}] WHERE {1}_ID = {2}", strFieldName, strTableName, m_ID);
                iReturn = Convert.ToDateTime(myCommand.ExecuteScalar());
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            // This also covers a missing row: Convert.ToDateTime(null) gives MinValue, whose year
            // is 1.
            if (iReturn.Year == 1970)
                return DateTime.MinValue;
            else
                return iReturn;
        }

		/// <summary>
		/// Returns the value of a given date field, for the populate BaseObject ID
        /// If the field is null returns the MinValue date value.
		/// </summary>
		/// <param name="strFieldName">The name of the field</param>
		/// <param name="strTableName">The name of the table in which the field occurs</param>
		/// <returns>The value of the date</returns>
        protected DateTime GetDateProperty(string strFieldName, string strTableName, int ID)
        {
            if (ID <= 0)
                return DateTime.MinValue;
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            DateTime  iReturn =  DateTime.MinValue;
            try
            {
                myCommand.CommandText = String.Format("SELECT ISNULL([{0}],'1/1/1970') FROM [{1}] WHERE {1}_ID = {2}", strFieldName, strTableName, ID);
                iReturn = Convert.ToDateTime(myCommand.ExecuteScalar());
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            if (iReturn.Year == 1970)
                return DateTime.MinValue;
            else
                return iReturn;
        }

		/// <summary>
		/// Returns the value of a given date field, for the populate BaseObject ID
		/// </summary>
		/// <param name="strFieldName">The name of the field</param>
		/// <param name="strTableName">The name of the table in which the field occurs</param>
		/// <returns>The value of the date</returns>
        protected string GetStringDateProperty(string strFieldName, string strTableName, int ID)
        {
            if (ID <= 0)
                return "";
            // Perfom data access
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            myCommand.Connection.Open();
            // Starts as null, so an error returns null. An ID of 0 or below returns "", and a
            // missing row also returns "" because Convert.ToString(null) is empty.
            string strReturn = null;
            try
            {
                // Unlike GetDateProperty there is no 1970 mapping here. A NULL column comes back
                // as the 1 January 1970 value, as text formatted by the client culture.
                myCommand.CommandText = String.Format("SELECT ISNULL([{0}],'1/1/1970') FROM [{1}] WHERE {1}_ID = {2}", strFieldName, strTableName, ID);
                strReturn = Convert.ToString(myCommand.ExecuteScalar());
            }
            catch (Exception e)
            {
                Debug.Trace(String.Format("Error: {0} occured after attempting {1}", e.Message, myCommand.CommandText));
            }
            finally
            {
                myCommand.Connection.Close();
                myCommand.Connection.Dispose();
            }
            return strReturn;
        }
        #endregion
        #region "public interface"

        /// <summary>
        /// Holds the protential error status for all BaseObjects.
        /// </summary>
        [Browsable(false)]
        public string StatusMessage
        {
            get { return m_StatusMessage; }
            set { m_StatusMessage = value; }
        }

		/// <summary>
        /// Calculates the days between two dates (d2 - d1) with decimal component representing partial days.
		/// </summary>
		/// <param name="d1">Start date</param>
		/// <param name="d2">End date</param>
		/// <returns>Number of days between end an start dates (may contain decimal component)</returns>
        public double compareDate(DateTime d1, DateTime d2)
        {
            // Example: d1 = 1 Jan 00:00 and d2 = 2 Jan 12:00 give 1.5. The result is negative when
            // d2 is earlier. The two values are subtracted as given, with no time zone conversion.
            TimeSpan ts = d2.Subtract(d1);
            return ts.TotalDays;
        }
		#endregion
    }
}
