using System;

namespace BeldeRen
{
    /// <summary>
    /// The image file shown for an enum member (CopyType).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class EnumImageNameAttribute : Attribute
    {
        private string m_Name = string.Empty;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
    }
}
