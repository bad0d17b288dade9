using System;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
    /// <summary>
    /// One PART_TYPE row. Each property reads its column of that row.
    /// </summary>
    public class PartType : BaseObject
    {
        public PartType(int ID) : base(ID, "")
        {
        }

        public PartType(int ID, int UserContextID) : base(ID, UserContextID)
        {
        }

        public string Name
        {
            get { return GetStringProperty("NAME", "PART_TYPE"); }
            set { UpdateField("NAME", "PART_TYPE", value); }
        }

        /// <summary>
        /// The class a part of this type belongs to.
        /// </summary>
        public int ClassID
        {
            get { return GetIntProperty("CLASS_ID", "PART_TYPE"); }
            set { UpdateField("CLASS_ID", "PART_TYPE", value); }
        }

        /// <summary>
        /// Name of the class a part of this type belongs to.
        /// </summary>
        public string ClassName
        {
            get { return GetStringProperty("NAME", "CLASS", ClassID); }
        }
    }
}
