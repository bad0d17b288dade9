/*
 * Reads every COMPONENT_TYPE row in ascending ID order into a list of ID-and-name pairs as soon as
 * a NodeTypeList is constructed; any query error propagates out of the constructor.
 */
namespace BeldeRen
{
    using System.Data;
    using System.Collections;  
    using System.Data.SqlClient;
    using BeldeRen.Utils;
    
    /// <summary>
    /// Summary description for NodeType.
    /// </summary>
    public class NodeTypeList : ArrayList 
    {
        public NodeTypeList()
        {
            SqlCommand command = new SqlCommand();
            command.Connection = new SqlConnection(Globals.ConnectionString);
            command.CommandText = @"SELECT COMPONENT_TYPE_ID, COMPONENT_TYPE_NAME FROM COMPONENT_TYPE ORDER BY COMPONENT_TYPE_ID ASC";
            command.Connection.Open();
            SqlDataReader dataReader = command.ExecuteReader();
            while(dataReader.Read())
            {
                // GetInt32 and GetString throw on a NULL column, so such a row stops the
                // constructor.
                Add(new NodeType(dataReader.GetInt32(0), dataReader.GetString(1)));
            }
            dataReader.Close();
            command.Connection.Close();
            command.Dispose();
        }
    }
    /// <summary>
    /// Holds one component type's ID and name, set once in the constructor and exposed only through
    /// getters.
    /// </summary>
    public class NodeType
    {
        private int m_ID;
        private string m_Name;
        public NodeType(int iID, string strName)
        {
            m_ID = iID;
            m_Name = strName;
        }
        public int ID
        {
            get
            {
                return m_ID;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
        }
    }
}
