// Stand-in for the Java runtime's java.util.Date as GenerateMSProject passes it on: a point in time, here held as a local .NET DateTime.
namespace java.util
{
    public class Date
    {
        readonly System.DateTime m_Value;

        internal Date(System.DateTime value)
        {
            m_Value = value;
        }

        internal System.DateTime Value
        {
            get { return m_Value; }
        }
    }
}
