using System;

namespace BeldeRen
{
    /// <summary>
    /// A descriptive note on an enum member (CopyType), for display next to the choice.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class EnumNoteAttribute : Attribute
    {
        private string m_Note = string.Empty;

        public string Note
        {
            get { return m_Note; }
            set { m_Note = value; }
        }
    }
}
