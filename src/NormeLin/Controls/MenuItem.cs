/*
 * Wraps one DataRow of menu data and reads its columns as strings on every access, so it always
 * reflects the row's current values. A DBNull column comes back as an empty string through
 * ToString.
 */
using System.Data;

namespace NormeLin.Controls
{
    public class MenuItem
    {
        /// <summary>
        /// The backing row. Every member reads from it, and the class never writes to it.
        /// </summary>
        private DataRow m_DataRow;

        public MenuItem(DataRow dr)
        {
            this.m_DataRow = dr;
        }

        public string ID
        {
            get
            {
                return this.m_DataRow["ID"].ToString();
            }
        }

        public string ParentID
        {
            get
            {
                return this.m_DataRow["ParentID"].ToString();
            }
        }

        /// <summary>
        /// Looks up the column named "text-" plus the locale, e.g. "text-fr". If that value is null
        /// or DBNull, or the lookup throws because the row has no such column, the plain "text"
        /// column is returned instead, so an unknown locale still yields a caption.
        /// </summary>
        public string GetText(string strLocale)
        {
            try
            {
                if (this.m_DataRow[string.Format("text-{0}", strLocale)] != null && this.m_DataRow[string.Format("text-{0}", strLocale)] != System.DBNull.Value)
                {
                    return this.m_DataRow[string.Format("text-{0}", strLocale)].ToString();
                }
                else
                {
                    return this.m_DataRow["text"].ToString();
                }
            }
            catch 
            {
                return this.m_DataRow["text"].ToString();
            }
        }

        /// <summary>
        /// Appends the item's ID as a MenuItem parameter. With ID 7, "list.aspx" gives
        /// "list.aspx?MenuItem=7", while "list.aspx?a=1" gives "list.aspx?a=1&amp;MenuItem=7".
        /// </summary>
        public string NavigateURL
        {
            get
            {
                //send the menu item ID, with a & instead of ? if the url already has a query string
                if (this.m_DataRow["navigateurl"].ToString().Contains("?"))
                {
                    return string.Format("{0}&MenuItem={1}", this.m_DataRow["navigateurl"].ToString(), this.m_DataRow["ID"].ToString());
                }
                else
                {
                    return string.Format("{0}?MenuItem={1}", this.m_DataRow["navigateurl"].ToString(), this.m_DataRow["ID"].ToString());
                }
            }
        }

        public string ResourceKey
        {
            get
            {
                return this.m_DataRow["resourcekey"].ToString();
            }
        }

        public string Access
        {
            get
            {
                return this.m_DataRow["access"].ToString();
            }
        }
    }
}
