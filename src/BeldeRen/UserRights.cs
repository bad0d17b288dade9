using BeldeRen;
using BeldeRen.Utils;

namespace BeldeRen
{
	public class UserRights
	{
		public UserRights()
		{

		}

        /// <summary>
        /// Only user ID 1 is granted. Every other user gets false for any right and project.
        /// </summary>
        public static bool GetRoleRight(UserRight Right, int iProjectID, int iUserID)
		{
			// If user is an administrator, then he/she is given all rights
			if (iUserID == 1 )
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public static bool GetTypeRight(UserRight Right, int iUserID ) {
			// If user is an administrator, then he/she is given all rights.
			if (iUserID == 1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
    }
}
