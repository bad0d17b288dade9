/*
 * Decides whether a user may use a function with a given permission by counting rows in
 * FUNCTION_USER_TYPE_RIGHTS that match the user's type, the function and the permission. The two
 * overloads run the same query: one takes enum values cast to int, the other takes raw integer
 * IDs. User ID 1 skips the query and is always granted. A failed query is traced and leaves the
 * count at 0, so the answer is then false.
 */
using System;
using System.Text;

namespace BeldeRen
{
    public class GroupManager
    {
        public GroupManager() { 
        
        }
        // Check permission of Function for User
        public static bool IsEnable(int User_ID, Function function, Permisson permission)
        {
            // ADMIN always has permission.
            if (User_ID == 1) { return true; }
            // The user's type comes from a subquery on [USER]. A user ID with no row gives a NULL
            // type, which matches no rights row, so the count is 0.
            StringBuilder buffer = new StringBuilder();
            // Get Number Rows in FUNCTION_USER_TYPE_RIGHTS table between USER TYPE and Permission
            buffer.Append("SELECT COUNT(FUNCTION_USER_TYPE_RIGHTS_ID) FROM FUNCTION_USER_TYPE_RIGHTS");
            buffer.AppendFormat(" WHERE USER_TYPE_ID =(SELECT USER_TYPE_ID FROM [USER] WHERE USER_ID = {0})",User_ID);
            // The enums are cast to their integer values, so those values must equal the
            // FUNCTION_ID and PERMISSION numbers stored in the table.
            buffer.AppendFormat(" AND FUNCTION_ID = {0} AND PERMISSION = {1}", (int)function, (int)permission);
            System.Data.SqlClient.SqlConnection oConn = new System.Data.SqlClient.SqlConnection(Utils.Globals.ConnectionString);
            oConn.Open();
            System.Data.SqlClient.SqlCommand SQLCmd = new System.Data.SqlClient.SqlCommand();
            int iCount = 0;
            try
            {
                SQLCmd.Connection = oConn;
                SQLCmd.CommandText = buffer.ToString();
                // ExecuteScalar returns the single COUNT value, and Convert.ToInt32 turns it into
                // an int.
                iCount = Convert.ToInt32(SQLCmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                // iCount keeps its initial 0 here, so any database error denies permission. The
                // traced message is the localized format filled with the error text and the SQL
                // that failed.
                Debug.Trace(string.Format(Utils.Globals.GetBasePageString("GroupManager.Error"), ex.Message, SQLCmd.CommandText));
            }
            oConn.Close();
            oConn = null;
            SQLCmd = null;
            // A count of one or more grants permission, so duplicate rights rows for the same
            // type, function and permission change nothing.
            if (iCount > 0)
            {
                return true;
            }
            return false;
        }
        // Check permission of Function for User
        public static bool IsEnable(int User_ID, int Function_ID, int Permission)
        {
            // ADMIN always has permission.
            if (User_ID == 1) { return true; }
            // This builds the same query as the enum overload, for callers that already hold the
            // function and permission as integers.
            StringBuilder buffer = new StringBuilder();
            // Get Number Rows in FUNCTION_USER_TYPE_RIGHTS table between USER TYPE and Permission
            buffer.Append("SELECT COUNT(FUNCTION_USER_TYPE_RIGHTS_ID) FROM FUNCTION_USER_TYPE_RIGHTS");
            buffer.AppendFormat(" WHERE USER_TYPE_ID =(SELECT USER_TYPE_ID FROM [USER] WHERE USER_ID = {0})", User_ID);
            buffer.AppendFormat(" AND FUNCTION_ID = {0} AND PERMISSION = {1}", Function_ID, Permission);
            System.Data.SqlClient.SqlConnection oConn = new System.Data.SqlClient.SqlConnection(Utils.Globals.ConnectionString);
            oConn.Open();
            System.Data.SqlClient.SqlCommand SQLCmd = new System.Data.SqlClient.SqlCommand();
            int iCount = 0;
            try
            {
                SQLCmd.Connection = oConn;
                SQLCmd.CommandText = buffer.ToString();
                iCount = Convert.ToInt32(SQLCmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(string.Format(Utils.Globals.GetBasePageString("GroupManager.Error"), ex.Message, SQLCmd.CommandText));
            }
            oConn.Close();
            oConn = null;
            SQLCmd = null;
            if (iCount > 0)
            {
                return true;
            }
            return false;
        }
    }
}
