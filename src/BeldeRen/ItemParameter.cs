using BeldeRen.BaseClasses;

namespace BeldeRen
{
    /// <summary>
    /// One CDB_PARAMETER row, identified by the ID passed to the base constructor.
    /// </summary>
    public class ItemParameter : BaseObject
    {
        #region Constructor&Destructor
        /// <summary>
        /// Default itemParameter Constructor
        /// </summary>
        /// <param name="iID">id</param>
        /// <param name="name">name</param>
        public ItemParameter(int iID,string name): base(iID, name)
        {
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets or Sets Name of object
        /// </summary>
        public string Name
        {
            get
            {
                // Both accessors go through the NAME column of CDB_PARAMETER, not through the
                // constructor's name argument.
                return GetStringProperty("NAME", "CDB_PARAMETER");
            }
            set
            {
                UpdateField("NAME", "CDB_PARAMETER", value);
            }
        }
        #endregion Properties
    }
}
