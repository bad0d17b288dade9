// Stand-in for the project-file library's Task: the values GenerateMSProject sets on a task, its child tasks, and the numbers the ProjectFile gives it.
using System.Collections.Generic;

namespace net.sf.mpxj
{
    public class Task
    {
        readonly ProjectFile m_File;
        readonly List<Task> m_ChildTasks = new List<Task>();

        internal string Name;
        internal java.util.Date Start;
        internal Duration Duration;
        internal ConstraintType? ConstraintType;
        internal int? ID;
        internal int? UniqueID;
        internal int? OutlineLevel;
        internal string OutlineNumber;
        internal string WBS;
        /// <summary>Nesting depth, 1 at the top, kept whether or not OutlineLevel is set.</summary>
        internal int Level;
        /// <summary>Place in the outline such as 2.1, kept whether or not OutlineNumber is set.</summary>
        internal string Path;

        internal Task(ProjectFile file)
        {
            m_File = file;
        }

        public void setName(string name)
        {
            Name = name;
        }

        public void setStart(java.util.Date start)
        {
            Start = start;
        }

        public void setDuration(Duration duration)
        {
            Duration = duration;
        }

        public void setConstraintType(ConstraintType type)
        {
            ConstraintType = type;
        }

        /// <summary>Adds a task one level below this one.</summary>
        public Task addTask()
        {
            Task task = new Task(m_File);
            m_ChildTasks.Add(task);
            m_File.Number(task, this, m_ChildTasks.Count);
            return task;
        }

        internal List<Task> ChildTasks
        {
            get { return m_ChildTasks; }
        }
    }
}
