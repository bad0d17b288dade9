/*
 * Wraps one USER_RESPONSE_LINK row, created with an empty name and the caller's user context ID.
 * Its scores, comments and update details are read and written column by column through the base
 * class. The score text properties pair a stored score with a maximum that Heading gives for the
 * heading of the linked Response.
 */
using System;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen
{
	public class UserResponseLink : BaseObject
	{
		public UserResponseLink(int ID, int UserContextID) : base(ID, "", UserContextID) 
		{			
		}

		public int UserID
		{
			get{return base.GetIntProperty("USER_ID", "USER_RESPONSE_LINK");}
			set{base.UpdateField("USER_ID", "USER_RESPONSE_LINK", value);}
		}
		
		public int ResponseID
		{
			get{return base.GetIntProperty("RESPONSE_ID", "USER_RESPONSE_LINK");}
			set{base.UpdateField("RESPONSE_ID", "USER_RESPONSE_LINK", value);}
		}
		
		public int TScore
		{
			get{return base.GetIntProperty("T_SCORE", "USER_RESPONSE_LINK");}
			set{base.UpdateField("T_SCORE", "USER_RESPONSE_LINK", value);}
		}

		/// <summary>
		/// Builds a Response for ResponseID and asks Heading for the maximum T score of its
		/// heading. A maximum of 0 gives an empty string; otherwise the result is the stored score
		/// over the maximum, e.g. 7 and 10 give "7/10".
		/// </summary>
		public string TScoreText
		{
			get
			{
				int trs;
				Response res = new Response(ResponseID, "");
				trs = Heading.GetMaxTScore(res.HeadingID);
				if(trs == 0)
				{
					return "";
				}
				else
				{
					int ts;
					ts = base.GetIntProperty("T_SCORE", "USER_RESPONSE_LINK");
					return ts.ToString() + "/" + trs.ToString();
				}
			}

		}

		public int CScore
		{
			get{return base.GetIntProperty("C_SCORE", "USER_RESPONSE_LINK");}
			set{base.UpdateField("C_SCORE", "USER_RESPONSE_LINK", value);}
		}

		/// <summary>
		/// Same steps as TScoreText but with C_SCORE and the heading's maximum C score, e.g. 3 and
		/// 5 give "3/5".
		/// </summary>
		public string CScoreText
		{
			get
			{
				Response res = new Response(ResponseID, "");
				int cr = Heading.GetMaxCScore(res.HeadingID);
				if(cr == 0)
				{
					return "";
				}
				else
				{
					int cs = base.GetIntProperty("C_SCORE", "USER_RESPONSE_LINK");
					return cs.ToString() + "/" + cr.ToString();
				}
			}
		}

		public int UpdatedUserID
		{
			get{return base.GetIntProperty("UPDATE_USER_ID", "USER_RESPONSE_LINK");}
			set{base.UpdateField("UPDATE_USER_ID", "USER_RESPONSE_LINK", value);}
		}
		public string UpdateUserName
		{
			get
			{
				// First and last name come from the USER row with UpdatedUserID and are joined by
				// one space.
				string UpdatedFirstName = base.GetStringProperty("FIRSTNAME", "USER", UpdatedUserID);
				string UpdatedLastName = base.GetStringProperty("LASTNAME", "USER", UpdatedUserID);
				return UpdatedFirstName + " " + UpdatedLastName;
			}
		}

		public DateTime UpdatedTime
		{
			get{return base.GetDateProperty("UPDATE_TIME", "USER_RESPONSE_LINK");}
			set{base.UpdateField("UPDATE_TIME", "USER_RESPONSE_LINK", value);}
		}

		/// <summary>
		/// Returns "-" for DateTime.MinValue; otherwise it formats the date as dd MMM yyyy.
		/// </summary>
		public string UpdateTimeString
		{
			get
			{
				if(UpdatedTime != DateTime.MinValue)
				{
					return UpdatedTime.ToString("dd MMM yyyy");
				}
				else
				{
					return "-";
				}
			}
		}

		public string CComments
		{
			get{return base.GetStringProperty("C_COMMENTS", "USER_RESPONSE_LINK");}
			set{base.UpdateField("C_COMMENTS", "USER_RESPONSE_LINK", value);}
		
		}

		public string TComments
		{
			get{return base.GetStringProperty("T_COMMENTS", "USER_RESPONSE_LINK");}
			set{base.UpdateField("T_COMMENTS", "USER_RESPONSE_LINK", value);}
		
		}		
		
	} // end of public class UserResponseLink
} // end of namespace
