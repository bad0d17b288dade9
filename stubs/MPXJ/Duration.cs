// Stand-in for the project-file library's Duration: an amount of time in one TimeUnit.
namespace net.sf.mpxj
{
    public sealed class Duration
    {
        readonly double m_Duration;
        readonly TimeUnit m_Units;

        Duration(double duration, TimeUnit units)
        {
            m_Duration = duration;
            m_Units = units;
        }

        public static Duration getInstance(double duration, TimeUnit units)
        {
            return new Duration(duration, units);
        }

        internal double Amount
        {
            get { return m_Duration; }
        }

        internal TimeUnit Units
        {
            get { return m_Units; }
        }
    }
}
