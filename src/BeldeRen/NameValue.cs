using System;

namespace BeldeRen
{
    /// <summary>
    /// A pair for pick-lists and id maps: an ID with either a display Name or an int value
    /// (iValue). ToString gives the Name, so lists of NameValue show their names.
    /// </summary>
    [Serializable]
    public class NameValue
    {
        private int m_ID;
        private string m_Name = string.Empty;
        private int m_iValue;

        public NameValue(int ID, string Name)
        {
            m_ID = ID;
            m_Name = Name;
        }

        public NameValue(int ID, int iValue)
        {
            m_ID = ID;
            m_iValue = iValue;
        }

        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public int iValue
        {
            get { return m_iValue; }
            set { m_iValue = value; }
        }

        public override string ToString()
        {
            return m_Name;
        }
    }
}
