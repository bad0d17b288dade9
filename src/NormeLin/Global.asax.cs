/*
 * Runs application and session housekeeping against the database named by
 * Globals.ConnectionString. At application start it empties the VIEWSTATE table, runs the upgrade
 * check and then rewrites link statuses, in that order. Each new session opens projects whose
 * publication start has passed and closes those whose publication end has passed, sending
 * notifications for each. Each ending session deletes its own VIEWSTATE rows and drops its entry
 * from the ONLINEUSER list kept in Application state.
 */
using System;
using System.Collections;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;

// NormeLin specific classes
using BeldeRen;
using BeldeRen.Utils;
using SharedControls;

namespace NormeLin
{
	/// <summary>
	/// Summary description for Global.
	/// </summary>
    public class Global : System.Web.HttpApplication
    {      
        protected void Application_Start(object sender, EventArgs e)
        {
            //this code clean ViewState records
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = new SqlConnection(Globals.ConnectionString);
            oCmd.Connection.Open();
            // A timeout of 0 lets the delete run with no time limit, however many rows the table
            // holds.
            oCmd.CommandTimeout = 0;
            try
            {
                oCmd.CommandText = "DELETE FROM VIEWSTATE";
                oCmd.ExecuteNonQuery();
            }
            catch { }
            finally { oCmd.Connection.Close(); oCmd.Dispose(); }

            //Upgrade current DB if necessary
            BeldeRen.Application.DoUpgradeCheck();

            // Runs after the upgrade check. Only the VIEWSTATE delete swallows its own errors, so
            // an exception from the upgrade check means this never runs.
            FixUnsuccessfulBidStatus();
        }
        /// <summary>
        /// For every project with at least one link at SUBMISSION_STATUS 4, sets that project's
        /// links at status 0 or 2 to 3. For example, links A=4, B=0, C=2 and D=1 on one project
        /// become A=4, B=3, C=3 and D=1. Projects with no status-4 link are untouched.
        /// </summary>
        private void FixUnsuccessfulBidStatus()
        {
            SqlCommand cmd = new SqlCommand();

            cmd.Connection = new SqlConnection(Globals.ConnectionString);
            cmd.Connection.Open();

            cmd.CommandText = "UPDATE UNIT_PROJECT_LINK SET SUBMISSION_STATUS = 3 " +
            "  WHERE UNIT_PROJECT_LINK_ID IN " +
            "(SELECT UNIT_PROJECT_LINK_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID IN " +
            "  (SELECT PROJECT_ID FROM UNIT_PROJECT_LINK WHERE SUBMISSION_STATUS = 4 ) " +
            "  AND SUBMISSION_STATUS IN (0,2))";

            cmd.ExecuteNonQuery();

            cmd.Connection.Close();
            cmd.Dispose();
        }

        protected void Application_End(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns the named request cookie's value, or an empty string if reading it throws for
        /// any reason, such as the cookie being absent.
        /// </summary>
        public string GetCookie(string cookiename)
        {
            string cookieval = "";

            try
            {
                cookieval = Request.Cookies[cookiename].Value;
            }
            catch
            {
                cookieval = "";
            }

            return cookieval;
        }

        protected void Session_Start(object sender, EventArgs e)
        {
            // Session.Timeout is in minutes, so a session idle for 7 minutes expires.
            Session.Timeout = 7;

            // launch all projects and close overdue projects
            SqlConnection oConn = new SqlConnection(Globals.ConnectionString);
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = oConn;
            oCmd.CommandTimeout = 0;
            string strSql;
            DataSet dsProjects = new DataSet();
            SqlDataAdapter oAdapter = new SqlDataAdapter();

            //
            // Open all projects which are due to become active. 
            //
            strSql = "SELECT PROJECT_ID, PUBLICATION_FROM FROM PROJECT WHERE APPROVAL_STATUS_ID = 5 AND PROJECT_STATUS_ID = 2 AND PUBLICATION_FROM <= " + Globals.SqlTimeZoneOffset;
            oCmd.CommandText = strSql;
            oAdapter.SelectCommand = oCmd;
            // Fill opens the closed connection itself and closes it again, so oConn is never
            // opened explicitly here.
            oAdapter.Fill(dsProjects, "Projects");

            // Each project is opened before its invitation is sent. A failed send is ignored, so
            // the project stays open and the remaining projects are still processed.
            foreach (DataRow oRow in dsProjects.Tables["Projects"].Rows)
            {
                Project oProject = new Project(Convert.ToInt32(oRow[0]), "", 1);
                oProject.StatusManager.OpenProject();
                try
                {
                    Notify.SendInvitationToTender(oProject);
                }
                catch { ;}
                
            }

            //
            // Close all projects which are due to close
            //
            oAdapter = new SqlDataAdapter();
            // The second Fill adds rows to the same Projects table. Without this clear, the
            // projects just opened would also be passed to CloseProject.
            dsProjects.Tables["Projects"].Clear();
            strSql = "SELECT PROJECT_ID, PUBLICATION_FROM FROM PROJECT WHERE APPROVAL_STATUS_ID = 6 AND PROJECT_STATUS_ID = 2 AND PUBLICATION_TO <= " + Globals.SqlTimeZoneOffset;
            oCmd.CommandText = strSql;
            oAdapter.SelectCommand = oCmd;
            oAdapter.Fill(dsProjects, "Projects");

            foreach (DataRow oRow in dsProjects.Tables["Projects"].Rows)
            {
                Project oProject = new Project(Convert.ToInt32(oRow[0]), "", 1);
                oProject.StatusManager.CloseProject();
                Notify.SetBidSubmissions ( oProject);

                try
                {
                    Notify.SendTenderClosedNotification(oProject);
                }
                catch { ;}
            }
        }

        /// <summary>
        /// Deletes only this session's VIEWSTATE rows, matched by a parameter on the session ID,
        /// before removing the session from the online list.
        /// </summary>
        protected void Session_End(object sender, EventArgs e)
        {
            // first delete the session's record from view state
            SqlConnection oConn = new SqlConnection(Globals.ConnectionString);
            SqlCommand oCmd = new SqlCommand();
            oCmd.Connection = oConn;
            oCmd.Connection.Open();

            oCmd.CommandText = "DELETE FROM VIEWSTATE WHERE SESSION_ID = @SessionID";
            oCmd.Parameters.AddWithValue("@SessionID", Session.SessionID);
            oCmd.ExecuteNonQuery();

            oCmd.Connection.Close();
            oCmd.Dispose();

            RefreshSessions();
        }

        /// <summary>
        /// Finds the ONLINEUSER entry whose session ID matches the ending session, logs its logout,
        /// removes it and stores the list back. The break removes at most one entry per call, and
        /// nothing happens if the list was never created.
        /// </summary>
        private void RefreshSessions()
        {
            if (Application["ONLINEUSER"] != null)
            {
                ArrayList oUsers = (ArrayList)Application["ONLINEUSER"];

                for (int i = 0; i < oUsers.Count; i++)
                {
                    string strSessionID = Session.SessionID;

                    if (((LoggedInUser)oUsers[i]).SessionID == strSessionID)
                    {
                        BeldeRen.UserLog.AddLogout(LogType.Logout, ((LoggedInUser)oUsers[i]).User.ID);    
                        oUsers.RemoveAt(i);
                        Application["ONLINEUSER"] = oUsers;
                        break;
                    }
                }
            }
        }
    }
}
