// Stand-in for the project-file library's ProjectHeader: the project-level values GenerateMSProject sets (its start date).
namespace net.sf.mpxj
{
    public class ProjectHeader
    {
        java.util.Date m_StartDate;

        internal ProjectHeader()
        {
        }

        public void setStartDate(java.util.Date startDate)
        {
            m_StartDate = startDate;
        }

        internal java.util.Date StartDate
        {
            get { return m_StartDate; }
        }
    }
}
