/*
 * Wraps a REMINDER_USER_LINK row by ID and turns its USER_ID into display strings. Each name
 * property builds new User lookups on every read. fullNameWithCompany adds the unit name only for
 * vendor users.
 */
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
    public class ReminderUserLinkHistory : BaseObject
	{
		
		public ReminderUserLinkHistory(int ID,int UserContextID) : base(ID,"",UserContextID)
		{
		}

        public string fullNameandUnitName
        {
            get
            {
                // The unit comes from BusinessUnit by the user's unit ID, whereas UserWithUnit
                // below takes it from User.BusinessUnitName.
                return UserFullName + " ( " + BusinessUnit.GetBusinessName(User.GetUnitID(UserID)) + " )";


            }
        }

        public string fullNameWithCompany
        {
            get
            {
                // Non-vendor users get only their full name.
                if(User.isVendorUser(UserID))
                {
                    return fullNameandUnitName;

                }
                else
                {
                    return UserFullName;
                }
            }
        }

        public string UserFullName
        {
            get
            {
                User us = new User(UserID,"");
                return us.fullName;
            }
        }

        public int ReminderID
        {
            get
            {
                // Read from the REMINDER_USER_LINK table through the base class, using this
                // object's ID.
                return base.GetIntProperty("REMINDER_ID", "REMINDER_USER_LINK");
            }
        }

        public int ReminderHistoryID
        {
            get
            {
                return base.GetIntProperty("REMINDER_HISTORY_ID", "REMINDER_USER_LINK");
            }
        }

        public int UserID
        {
            get
            {
                return base.GetIntProperty("USER_ID", "REMINDER_USER_LINK");
            }
        }

        public string UserUnitName
        {
            get
            {
                User us = new User(UserID, "");
                return us.BusinessUnitName;
            }
        }

        public string UserWithUnit
        {
            get
            {
                return string.Format("{0} ({1})", UserFullName, UserUnitName);
            }
        }
	}
}
