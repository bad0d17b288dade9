/*
 * Represents one row of FUNCTION_USER_TYPE_RIGHTS, which ties a user type to a function with a
 * permission value. Each property reads its column with GetIntProperty and writes it with
 * UpdateField, naming the same table each time, so every read and write goes through the base
 * class for the row this object's ID names.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
	public class FunctionUserType : BaseObject
	{
		/// <summary>
		/// Only the row ID and user context are kept here, and the name is passed empty; column
		/// values are fetched later by the property accessors.
		/// </summary>
		public FunctionUserType(int ID,int iUserContextID) : base(ID,"", iUserContextID)
		{
		}

		public int FunctionUserTypeRightsID
		{
			get
			{
				return GetIntProperty("FUNCTION_USER_TYPE_RIGHTS_ID","FUNCTION_USER_TYPE_RIGHTS");
			}
			set
			{
				UpdateField("FUNCTION_USER_TYPE_RIGHTS_ID","FUNCTION_USER_TYPE_RIGHTS",value);
			}
		}

		public int FunctionID
		{
			get
			{
				return GetIntProperty("FUNCTION_ID","FUNCTION_USER_TYPE_RIGHTS");
			}
			set
			{
				UpdateField("FUNCTION_ID","FUNCTION_USER_TYPE_RIGHTS",value);
			}
		}

		public int UserTypeID
		{
			get
			{
				return GetIntProperty("USER_TYPE_ID","FUNCTION_USER_TYPE_RIGHTS");
			}
			set
			{
				UpdateField("USER_TYPE_ID","FUNCTION_USER_TYPE_RIGHTS",value);
			}
		}

		public int Permission
		{
			get
			{
				return GetIntProperty("PERMISSION","FUNCTION_USER_TYPE_RIGHTS");
			}
			set
			{
				UpdateField("PERMISSION","FUNCTION_USER_TYPE_RIGHTS",value);
			}
		}
	}
}
