/*
 * Reads, creates and deletes rows of the CLASS table and wraps each row as a Class object held in
 * the Classes collection. Each Load variant clears the list, opens its own connection, fills the
 * list from a CLASS_ID, NAME query and returns the new count. Query errors go to Debug.Trace,
 * which rethrows only some of them. Add and Remove open a serializable transaction and pass the
 * command to internal overloads, which do the work and leave the commit or rollback to their
 * caller. Class reads and writes its columns through BaseObject helpers and loads its linked
 * properties on first use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BeldeRen.BaseClasses;
using System.Data.SqlClient;
using System.Web;
using BeldeRen.Utils;


namespace BeldeRen
{
    public class Classes : BeldeRen.BaseClasses.BaseCollection
    {
        public Class this[int index]
        {
            get { return (Class)this.m_Items[index]; }
        }

        public Class ItemByID(string Name)
        {
            return (Class)base.ItemByID(Name);
        }

        public Class ItemByID(int ID)
        {
            return (Class)base.ItemByID(ID);
        }

        public Classes()
        {
        }

        /// <summary>
        /// Passing false leaves the list empty, so the caller can choose one of the Load variants
        /// afterward.
        /// </summary>
        public Classes(int iContextUserID, bool Preload)
            : base(iContextUserID)
        {
            if (Preload)
            {
                this.Load();
            }
        }

        /// <summary>
        /// The user ID goes to the base collection; with Preload the list is filled through
        /// Load(int) before the constructor returns.
        /// </summary>
        public Classes(int iContextUserID, int iProjectID, bool Preload)
            : base(iContextUserID)
        {
            if (Preload)
            {
                this.Load(iProjectID);
            }
        }

        /// <summary>
        /// Clears the list first, so a failed query leaves an empty list and a count of 0 rather
        /// than stale items.
        /// </summary>
        public int Load(int iProjectID)
        {
            //Remove the existing items
            this.Clear();

            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

                cmd.Connection.Open();

                cmd.CommandText = "SELECT TOP 100 PERCENT CLASS_ID, NAME FROM CLASS WHERE ISNULL(INSPECTION_TYPE_ID,0)=0";

                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    this.m_Items.Add(new Class(dr.GetInt32(0), dr.GetString(1)));
                }

                dr.Close();
            }
            catch (Exception ex)
            {
                // Debug.Trace throws again for SQL syntax messages. The finally block still closes
                // the connection before that exception leaves this method.
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return this.m_Items.Count;
        }

        /// <summary>
        /// Loads only the classes tied to the given inspection type. For example, 3 gives the rows
        /// with INSPECTION_TYPE_ID = 3, and a type with no classes gives an empty list and 0.
        /// </summary>
        public int LoadInspec(int iInpectionID)
        {
            //Remove the existing items
            this.Clear();

            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;

                cmd.Connection.Open();

                cmd.CommandText = "SELECT TOP 100 PERCENT CLASS_ID, NAME FROM CLASS WHERE INSPECTION_TYPE_ID = " + iInpectionID.ToString();

                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    this.m_Items.Add(new Class(dr.GetInt32(0), dr.GetString(1)));
                }

                dr.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return this.m_Items.Count;
        }

        /// <summary>
        /// Builds a throwaway Class only to read the inspection type stored for ClassID. It then
        /// counts the classes of that same type that are flagged with INSPECTION_DATA = 1.
        /// </summary>
        public static bool HasInspectionData(int ClassID)
        {
            Class oClass = new Class(ClassID, "");

            //Set the Connection
            SqlConnection conn = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            conn.Open();

            SqlCommand cmd = new SqlCommand();

            int iTotal = 0;

            try
            {
                cmd.Connection = conn;
                cmd.CommandText = string.Format("SELECT COUNT(CLASS_ID) FROM CLASS WHERE INSPECTION_DATA=1 AND INSPECTION_TYPE_ID={0}", oClass.InspectionTypeID);
                // COUNT comes back as an int, so the direct cast holds. On any error iTotal stays
                // 0 and the answer is false, unless Debug.Trace rethrows.
                iTotal = (int)cmd.ExecuteScalar();
            }
            catch (Exception Ex)
            {
                Debug.Trace(string.Format(HttpContext.GetGlobalResourceObject("BasePage", "Classes.Error").ToString(), Ex.Message, cmd.CommandText));
            }

            conn.Close();
            conn = null;
            cmd = null;

            // Any nonzero count, such as 1 or 5, gives true.
            if (iTotal == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Fills the list with classes that have no inspection type. ISNULL maps a null
        /// INSPECTION_TYPE_ID to 0, so rows holding null and rows holding 0 both qualify.
        /// </summary>
        public int LoadNotInspection()
        {
            //Remove the existing items
            this.Clear();

            SqlCommand cmd = new SqlCommand();

            try
            {
                cmd.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);

                cmd.Connection.Open();

                cmd.CommandText = "SELECT TOP 100 PERCENT CLASS_ID, NAME FROM CLASS WHERE ISNULL(INSPECTION_TYPE_ID,0)=0";

                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    this.m_Items.Add(new Class(dr.GetInt32(0), dr.GetString(1)));
                }

                dr.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return this.m_Items.Count;
        }

        /// <summary>
        /// Unfiltered load of every class row; TOP 100 PERCENT returns all rows.
        /// </summary>
        public int Load()
        {
            this.Clear();

            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);

                cmd.Connection.Open();

                cmd.CommandText = "SELECT TOP 100 PERCENT CLASS_ID, NAME FROM CLASS";

                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    this.m_Items.Add(new Class(dr.GetInt32(0), dr.GetString(1)));
                }

                dr.Close();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return this.m_Items.Count;
        }

        /// <summary>
        /// Runs the internal Add with project 0 inside a serializable transaction. If it throws,
        /// the commit is skipped, closing the connection leaves the insert uncommitted, and null is
        /// returned.
        /// </summary>
        public Class Add()
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            cmd.Connection.Open();

            SqlTransaction t = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
            cmd.Transaction = t;

            Class iClass = null;

            try
            {
                iClass = this.Add(0, cmd);
                t.Commit();
            }
            catch
            {
            }

            cmd.Connection.Close();
            cmd.Dispose();

            return iClass;
        }

        /// <summary>
        /// Works on the caller's command and transaction and leaves the commit or rollback to that
        /// caller. A project ID of 0 or less stores PROJECT_ID 0; any other ID is written as given,
        /// so 12 gives VALUES('&lt;name&gt;',12). Quotes in the localized name are doubled for the
        /// SQL literal.
        /// </summary>
        internal Class Add(int iProjectID, SqlCommand cmd)
        {
            try
            {
                if (iProjectID <= 0)
                {
                    cmd.CommandText = string.Format("INSERT INTO CLASS (NAME, PROJECT_ID) VALUES ('{0}',0)",
                        HttpContext.GetGlobalResourceObject("BasePage", "Class.New").ToString().Replace("'", "''"));
                }
                else
                {
                    cmd.CommandText = string.Format("INSERT INTO CLASS (NAME, PROJECT_ID) VALUES ('{1}',{0})",
                        iProjectID, HttpContext.GetGlobalResourceObject("BasePage", "Class.New").ToString().Replace("'", "''"));
                }

                cmd.ExecuteNonQuery();

                // The new ID is this insert's identity, read on the caller's connection and
                // transaction.
                cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
                int iID = Convert.ToInt32(cmd.ExecuteScalar().ToString());

                // The in-memory item keeps the unescaped localized name, which is the text the
                // insert stored.
                Class c = new Class(iID, HttpContext.GetGlobalResourceObject("BasePage", "Class.New").ToString());

                this.m_Items.Add(c);
            }
            catch (Exception ex)
            {
                // Keeps the failing SQL in the status message and rethrows, so the caller's
                // transaction is not committed.
                this.m_StatusMessage = ex.Message + ": " + cmd.CommandText;
                throw;
            }

            // The item just added is the last one in the list, so this branch returns it.
            if (this.m_Items.Count > 0)
            {
                return (Class)this.m_Items[this.m_Items.Count - 1];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Commits only when the class was deleted; a refusal or an error rolls back and gives
        /// false, and an error's cause is in the status message.
        /// </summary>
        public bool Remove(int iID)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection(BeldeRen.Utils.Globals.ConnectionString);
            cmd.Connection.Open();

            SqlTransaction t = cmd.Connection.BeginTransaction(IsolationLevel.Serializable);
            cmd.Transaction = t;

            bool bRemove = false;

            try
            {
                bRemove = this.Remove(iID, cmd);
            }
            catch
            {
            }

            if (bRemove)
            {
                cmd.Transaction.Commit();
            }
            else
            {
                cmd.Transaction.Rollback();
            }
            cmd.Connection.Close();
            cmd.Dispose();

            return bRemove;
        }

        /// <summary>
        /// Refuses the delete while any table still references the class, checking
        /// CLASS_PROPERTY_LINK, the two equipment link tables, COMPONENT, EQUIPMENT, PART_TYPE,
        /// PART and HEADING in that order. Each check runs only while the total is still 0, so the
        /// first table with references ends the querying. For example, 2 property links give iTotal
        /// = 2, skip the other seven queries and set the status message.
        /// </summary>
        internal bool Remove(int iID, SqlCommand cmd)
        {
            bool bRemoved = false;

            try
            {
                int iTotal = 0;

                //Class Properties
                cmd.CommandText = string.Format("SELECT COUNT(CLASS_ID) FROM CLASS_PROPERTY_LINK WHERE CLASS_ID = {0}", iID);
                iTotal += Convert.ToInt32(cmd.ExecuteScalar().ToString());

                if (iTotal == 0)
                {
                    cmd.CommandText = string.Format("SELECT COUNT(CLASS_ID) FROM COMPONENT_PART_EQUIPMENT_LINK WHERE CLASS_ID = {0}", iID);
                    iTotal += Convert.ToInt32(cmd.ExecuteScalar().ToString());
                }

                if (iTotal == 0)
                {
                    cmd.CommandText = string.Format("SELECT COUNT(CLASS_ID) FROM COMPONENT_EQUIPMENT_LINK WHERE CLASS_ID = {0}", iID);
                    iTotal += Convert.ToInt32(cmd.ExecuteScalar().ToString());
                }
                if (iTotal == 0)
                {
                    cmd.CommandText = string.Format("SELECT COUNT(CLASS_ID) FROM COMPONENT WHERE CLASS_ID = {0}", iID);
                    iTotal += Convert.ToInt32(cmd.ExecuteScalar().ToString());
                }

                if (iTotal == 0)
                {
                    cmd.CommandText = string.Format("SELECT COUNT(CLASS_ID) FROM EQUIPMENT WHERE CLASS_ID = {0}", iID);
                    iTotal += Convert.ToInt32(cmd.ExecuteScalar().ToString());
                }

                if (iTotal == 0)
                {
                    cmd.CommandText = string.Format("SELECT COUNT(CLASS_ID) FROM PART_TYPE WHERE CLASS_ID = {0}", iID);
                    iTotal += Convert.ToInt32(cmd.ExecuteScalar().ToString());
                }

                if (iTotal == 0)
                {
                    cmd.CommandText = string.Format("SELECT COUNT(CLASS_ID) FROM PART WHERE CLASS_ID = {0}", iID);
                    iTotal += Convert.ToInt32(cmd.ExecuteScalar().ToString());
                }

                if (iTotal == 0)
                {
                    cmd.CommandText = string.Format("SELECT COUNT(CLASS_ID) FROM HEADING WHERE CLASS_ID = {0}", iID);
                    iTotal += Convert.ToInt32(cmd.ExecuteScalar().ToString());
                }

                if (iTotal < 1)
                {
                    cmd.CommandText = string.Format("DELETE FROM CLASS WHERE CLASS_ID = {0}", iID);
                    int i = cmd.ExecuteNonQuery();

                    // Exactly one deleted row counts as success, and the list is then cleared, so
                    // callers must reload it. Zero rows means no class had that ID.
                    if (i == 1)
                    {
                        bRemoved = true;
                        this.Clear();
                    }
                    else
                    {
                        this.m_StatusMessage = HttpContext.GetGlobalResourceObject("BasePage", "AttchmentGroupNotRemove").ToString() + " " + iID;
                    }
                }
                else
                {
                    this.m_StatusMessage = HttpContext.GetGlobalResourceObject("BasePage", "AttchmentGroupNotRemove").ToString() + " " + iID;
                }
            }
            catch (Exception ex)
            {
                // Keeps the SQL that failed in the status message and rethrows; the public Remove
                // catches this and rolls back.
                this.m_StatusMessage = ex.Message + ": " + cmd.CommandText;
                throw;
            }

            return bRemoved;
        }
    }

    public class Class : BeldeRen.BaseClasses.BaseObject
    {
        private ClassProperties m_ClassProperties;

        public Class(int ID, string Name)
            : base(ID, Name)
        {
            // The property list is built at construction. LinkedClassProperties loads it again
            // through Load(ID, -1) whenever it is empty.
            this.m_ClassProperties = new ClassProperties(this.m_UserContextID, base.ID, 0, true);
        }

        public string Name
        {
            get
            {
                // A non-empty cached name saves a query. An empty one, as HasInspectionData
                // passes, makes the getter read NAME from the row.
                if (this.m_Name != "")
                {
                    return this.m_Name;
                }

                return this.GetStringProperty("NAME", "CLASS");
            }
            set
            {
                // The cached name changes only when UpdateField reports a nonzero result, so a
                // failed write keeps the old value.
                if (this.UpdateField("NAME", "CLASS", value) != 0)
                {
                    this.m_Name = value;
                }
            }
        }

        public int ProjectID
        {
            get { return base.GetIntProperty("PROJECT_ID", "CLASS", base.ID); }
            set { base.UpdateField("PROJECT_ID", "CLASS", value); }
        }

        public int InspectionTypeID
        {
            get { return base.GetIntProperty("INSPECTION_TYPE_ID", "CLASS", base.ID); }
            set { base.UpdateField("INSPECTION_TYPE_ID", "CLASS", value); }
        }

        public int InSpectionData
        {
            get { return base.GetIntProperty("INSPECTION_DATA", "CLASS", base.ID); }
            set { base.UpdateField("INSPECTION_DATA", "CLASS", value); }
        }

        public ClassProperties LinkedClassProperties
        {
            get
            {
                // An empty set is reloaded on every access, so a class without properties queries
                // each time it is read.
                if (this.m_ClassProperties.Count == 0)
                {
                    this.m_ClassProperties.Load(base.ID, -1);
                }

                return this.m_ClassProperties;
            }
        }
    }
}
