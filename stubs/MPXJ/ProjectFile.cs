// Stand-in for the project-file library's ProjectFile: holds the header, calendars and task tree GenerateMSProject builds, numbering tasks as they are added.
using System.Collections.Generic;

namespace net.sf.mpxj
{
    public class ProjectFile
    {
        readonly ProjectHeader m_Header = new ProjectHeader();
        readonly List<Task> m_ChildTasks = new List<Task>();
        readonly List<ProjectCalendar> m_Calendars = new List<ProjectCalendar>();
        bool m_AutoTaskID;
        bool m_AutoTaskUniqueID;
        bool m_AutoResourceID;
        bool m_AutoResourceUniqueID;
        bool m_AutoOutlineLevel;
        bool m_AutoOutlineNumber;
        bool m_AutoWBS;
        bool m_AutoCalendarUniqueID;
        int m_LastTaskID;
        int m_LastTaskUniqueID;

        /// <summary>Numbers each added task with the next ID.</summary>
        public void setAutoTaskID(bool value) { m_AutoTaskID = value; }

        /// <summary>Numbers each added task with the next unique ID.</summary>
        public void setAutoTaskUniqueID(bool value) { m_AutoTaskUniqueID = value; }

        /// <summary>Kept for resources, of which this stand-in holds none.</summary>
        public void setAutoResourceID(bool value) { m_AutoResourceID = value; }

        /// <summary>Kept for resources, of which this stand-in holds none.</summary>
        public void setAutoResourceUniqueID(bool value) { m_AutoResourceUniqueID = value; }

        /// <summary>Gives each added task its outline level: 1 at the top, one more per nesting.</summary>
        public void setAutoOutlineLevel(bool value) { m_AutoOutlineLevel = value; }

        /// <summary>Gives each added task its outline number, such as 2.1 for the first child of the second top task.</summary>
        public void setAutoOutlineNumber(bool value) { m_AutoOutlineNumber = value; }

        /// <summary>Gives each added task a WBS code equal to its outline number.</summary>
        public void setAutoWBS(bool value) { m_AutoWBS = value; }

        /// <summary>Kept; base calendars in an MPX file carry no unique ID.</summary>
        public void setAutoCalendarUniqueID(bool value) { m_AutoCalendarUniqueID = value; }

        /// <summary>
        /// Adds the base calendar "Standard": Monday to Friday 08:00-12:00 and 13:00-17:00,
        /// Saturday and Sunday non-working.
        /// </summary>
        public void addDefaultBaseCalendar()
        {
            m_Calendars.Add(new ProjectCalendar("Standard"));
        }

        public ProjectHeader getProjectHeader()
        {
            return m_Header;
        }

        /// <summary>Adds a task at the top level of the outline.</summary>
        public Task addTask()
        {
            Task task = new Task(this);
            m_ChildTasks.Add(task);
            Number(task, null, m_ChildTasks.Count);
            return task;
        }

        /// <summary>
        /// Gives a task just added the numbers that are switched on. position is its place among
        /// its parent's children, counting from 1.
        /// </summary>
        internal void Number(Task task, Task parent, int position)
        {
            if (m_AutoTaskID)
                task.ID = ++m_LastTaskID;
            if (m_AutoTaskUniqueID)
                task.UniqueID = ++m_LastTaskUniqueID;
            task.Level = parent == null ? 1 : parent.Level + 1;
            task.Path = parent == null ? position.ToString() : parent.Path + "." + position;
            if (m_AutoOutlineLevel)
                task.OutlineLevel = task.Level;
            if (m_AutoOutlineNumber)
                task.OutlineNumber = task.Path;
            if (m_AutoWBS)
                task.WBS = task.Path;
        }

        internal List<Task> ChildTasks
        {
            get { return m_ChildTasks; }
        }

        internal List<ProjectCalendar> Calendars
        {
            get { return m_Calendars; }
        }
    }
}
