/*
 * Holds the ProjectHistory records whose TRACK_ID matches a given project ID, and fills itself
 * from the database as soon as it is constructed. Load clears the list and rebuilds it on each
 * call. Callers reach items by position or through the base ItemByID lookups, cast to
 * ProjectHistory.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using BeldeRen.Utils;

namespace BeldeRen
{
    public class ProjectHistoryList : BeldeRen.BaseClasses.BaseCollection
    {
        

#region Fields

    int m_ProjectID;
    internal bool m_isTemplate;

#endregion Fields

        public ProjectHistory this[int index]
        {
            get { return (ProjectHistory)m_Items[index]; }
        }

        public ProjectHistory ItemByID(string Name) //Overload
        {
            return (ProjectHistory)base.ItemByID( Name );
        }
        public ProjectHistory ItemByID(int ID) //Overload
        {
            return (ProjectHistory)base.ItemByID( ID );
        }

    //create a collection of history entries for a specific project
    public ProjectHistoryList(int iProjectID, int iUsercontextID) : base(iUsercontextID)
    {
        m_ProjectID = iProjectID;
        Load();
    }
    //loads the list of project history IDs
    public int Load()
    {
        //clear the list
        this.Clear();

        // The command gets a new connection, which the finally block closes whether or not the
        // query succeeds.
        SqlCommand cmd = new SqlCommand();
        try
        {
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();

            //sql string
            System.Text.StringBuilder query = new System.Text.StringBuilder();
            query.Append(" SELECT PROJECT_HISTORY_ID, NAME");
            query.Append(" FROM PROJECT_HISTORY WHERE TRACK_ID = @TrackID");
            cmd.Parameters.AddWithValue("@TrackID", m_ProjectID);

            cmd.CommandText = query.ToString();
            SqlDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                // Only column 0 is read: NAME is selected, but each record gets an empty name plus
                // this list's context user ID.
                m_Items.Add(new ProjectHistory(dr.GetInt32(0), "", ContextUserID));
            }
            dr.Close();
        }
        catch (System.Exception exc)
        {
              // Wraps any failure in a new exception whose message is the SQL text, keeping the
              // original as the inner exception.
              throw new System.Exception(cmd.CommandText, exc);  
        }
        finally
        {
            cmd.Connection.Close();
            cmd = null;

            
        }

        // Returns how many records were loaded, which is zero when no history rows match.
        return m_Items.Count;
    }     


    }
}
