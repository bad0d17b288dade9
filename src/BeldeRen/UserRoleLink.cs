/*
 * Represents a user-role link loaded by ID through BaseObject; each property reads its column from
 * USER_ROLE_LINK.
 */
using BeldeRen.BaseClasses;

namespace BeldeRen
{
    public class UserRoleLink : BaseObject
    {

        public UserRoleLink(int ID, int UserContextID)
            : base(ID, "", UserContextID)
        {
        }

        /// <summary>
        /// Each read builds a new User from UserID and returns that user's full name.
        /// </summary>
        public string UserFullName
        {
            get { 
                User u = new User(this.UserID, "");
                return u.fullName;
            }
        }


        //#########################
        // Properties

        public int RoleID
        {
            get { return this.GetIntProperty("ROLE_ID", "USER_ROLE_LINK"); }

        }

        public int UserID
        {
            get { return this.GetIntProperty("USER_ID", "USER_ROLE_LINK"); }

        }


       
       
    }
}
