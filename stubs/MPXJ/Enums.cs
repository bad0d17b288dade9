// Stand-in for the project-file library's ConstraintType and TimeUnit: the values GenerateMSProject sets; the MPX writer turns them into their text.
namespace net.sf.mpxj
{
    /// <summary>
    /// Date constraint of a task.
    /// </summary>
    public enum ConstraintType
    {
        MUST_START_ON,
    }

    /// <summary>
    /// Unit of a Duration.
    /// </summary>
    public enum TimeUnit
    {
        DAYS,
    }
}
