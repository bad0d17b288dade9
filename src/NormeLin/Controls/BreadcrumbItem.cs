/*
 * Read-only record of one breadcrumb entry, holding a URL, display name, level and page ID that
 * are set once by the constructor and exposed only through getters.
 */
using System.Web;

namespace NormeLin.Controls
{
    public class BreadcrumbItem
    {
        private string m_URL;
        private string m_Name;
        private int m_Level;
        private string m_PageID;

        /// <summary>
        /// Stores the arguments exactly as given, so null strings stay null.
        /// </summary>
        public BreadcrumbItem(string URL, string strName, int iLevel, string strPageID)
        {
            m_URL = URL;
            m_Name = strName;
            m_Level = iLevel;
            m_PageID = strPageID;
        }

        public string URL
        {
            get { return this.m_URL; }
        }

        public string Name
        {
            get { return this.m_Name; }
        }

        public int Level
        {
            get { return this.m_Level; }
        }

        public string PageID
        {
            get { return this.m_PageID; }
        }
    }
}
