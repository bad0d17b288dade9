/*
 * Exposes the columns of a FUNCTION_ROLE_RIGHTS row as int properties. Each getter passes its
 * column and table name to BaseObject's GetIntProperty, and each setter passes them to
 * UpdateField, so every read and write goes through the base class for this object's ID.
 */
using System.Data.SqlClient;

using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	public class FunctionRole : BaseObject
	{
		/// <summary>
		/// Passes an empty name to the base together with the ID and user context; no name column
		/// is read here.
		/// </summary>
		public FunctionRole(int ID, int iUserContextID) : base(ID, "", iUserContextID)
		{
		}
		#region Function Role Properties

        public int FunctionRoleRightsID
        {
            get
            {
                return GetIntProperty("FUNCTION_ROLE_RIGHTS_ID", "FUNCTION_ROLE_RIGHTS");
            }
            set
            {
                UpdateField("FUNCTION_ROLE_RIGHTS_ID", "FUNCTION_ROLE_RIGHTS", value);
            }
        }        

        public int FunctionID
        {
            get
            {
                return GetIntProperty("FUNCTION_ID", "FUNCTION_ROLE_RIGHTS");
            }
            set
            {
                UpdateField("FUNCTION_ID", "FUNCTION_ROLE_RIGHTS", value);
            }
        }

        public int RoleID
        {
            get
            {
                return GetIntProperty("ROLE_ID", "FUNCTION_ROLE_RIGHTS");
            }
            set
            {
                UpdateField("ROLE_ID", "FUNCTION_ROLE_RIGHTS", value);
            }
        }        

        public int Permission
        {
            get
            {
                return GetIntProperty("PERMISSION", "FUNCTION_ROLE_RIGHTS");
            }
            set
            {
                UpdateField("PERMISSION", "FUNCTION_ROLE_RIGHTS", value);
            }
        }

		#endregion
	}  
}
