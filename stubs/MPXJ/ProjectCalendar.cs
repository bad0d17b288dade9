// Stand-in for the project-file library's base calendar, as addDefaultBaseCalendar makes it: working days and their hours.
namespace net.sf.mpxj
{
    /// <summary>
    /// A base calendar. Days run from Sunday (0) to Saturday (6); each working day holds its
    /// working periods as "HH:mm" pairs.
    /// </summary>
    internal class ProjectCalendar
    {
        internal readonly string Name;
        internal readonly string[][] Hours = new string[7][];

        /// <summary>Monday to Friday 08:00-12:00 and 13:00-17:00; Saturday and Sunday off.</summary>
        internal ProjectCalendar(string name)
        {
            Name = name;
            for (int day = 1; day <= 5; day++)
                Hours[day] = new string[] { "08:00", "12:00", "13:00", "17:00" };
        }

        internal bool IsWorking(int day)
        {
            return Hours[day] != null;
        }
    }
}
