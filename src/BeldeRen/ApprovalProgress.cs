/*
 * Holds one approval record for a project and role as fixed values set in the constructor, and
 * formats them for display. DateTime.MinValue marks a date that was never set, so every date
 * getter and OrderDate compare against it. OrderDate picks one date to sort by, and the four date
 * strings show "-" for unset dates. UserName and AFEByPassedString look values up when they are
 * read rather than storing them.
 */
using System;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;

namespace BeldeRen {
	public class ApprovalProgress : BaseObject {
		private int _ProjectID;
		private int _RoleID;
		/// <summary>
		/// Sentinel for an unset date; it equals DateTime.MinValue, so the checks against DateNull
		/// and DateTime.MinValue below test the same thing.
		/// </summary>
		private DateTime DateNull = DateTime.MinValue;

		private string _strComments = String.Empty;
		private bool _AfeBypassed;
		private DateTime _AfeApproval;
		private DateTime _TeamApproval;
		private DateTime _BidOpening;
		private DateTime _AwardApproval = DateTime.MinValue;
		private int _UserID;
		public ApprovalProgress(int iID, int UserID, int iProjectID, int RoleID, DateTime TeamApproval, DateTime BidOpening, 
            DateTime AwardApproval, DateTime AFEApproval, bool AFEByPassed, string strComments)
			: base(iID, "") {
			
			_UserID = UserID;
			_ProjectID = iProjectID;
			_RoleID = RoleID;
			_TeamApproval = TeamApproval;
			_BidOpening = BidOpening;
			_AwardApproval = AwardApproval;
			_AfeApproval = AFEApproval;
			_AfeBypassed = AFEByPassed;
			_strComments = strComments;
		}

		public string UserName {
			get {
				// A new User is built from _UserID on every read, and nothing is cached.
				User u = new User(_UserID, "");
				return u.fullName;
			}
		}

		public DateTime OrderDate {
			get {
				// The first set date wins, in the order AFE, team, bid opening, award. For
				// example, with AFE unset and both team and award set, the team date is returned.
				// With all four unset, DateNull is returned.
				if (_AfeApproval  != DateNull )
					return _AfeApproval;
				else if (_TeamApproval != DateNull)
					return  _TeamApproval;
				else if (_BidOpening != DateNull)
					return _BidOpening;
				else if (_BidOpening == DateNull && _AwardApproval != DateNull)
					return _AwardApproval;
				else
					return DateNull;
			}
		}

		public int RoleID {
			get { return _RoleID; }
		}

		public string Comments {
			get {return _strComments;}
		}

		public string TeamApprovalDate {
			get {
				// An unset date shows as "-". Any other date is formatted as day, abbreviated
				// month and four-digit year.
				return (_TeamApproval != DateNull && _TeamApproval != DateTime.MinValue) ? _TeamApproval.ToString("dd MMM yyyy") : "-";
			}
		}

		public string BidOpeningDate {
			get {
				return (_BidOpening != DateNull && _BidOpening != DateTime.MinValue ) ? _BidOpening.ToString("dd MMM yyyy") : "-";
			}
		}

		public string AwardApprovalDate {
			get {
				return (_AwardApproval != DateNull && _AwardApproval != DateTime.MinValue ) ? _AwardApproval.ToString("dd MMM yyyy") : "-";
			}
		}

		public string AFEApprovalDate {
			get {
				return (_AfeApproval != DateNull && _AfeApproval != DateTime.MinValue ) ? _AfeApproval.ToString("dd MMM yyyy") : "-";
			}
		}

		public string AFEByPassedString {
			get {
				// The yes or no text comes from the BasePage global resources. It therefore
				// follows the current UI culture, and it needs ASP.NET resource support at run
				// time.
				if (_AfeBypassed)
					return System.Web.HttpContext.GetGlobalResourceObject("BasePage", "ApprovalProgessYes").ToString();
				else 
					return System.Web.HttpContext.GetGlobalResourceObject("BasePage", "ApprovalProgessNo").ToString();
			}
		}
	}
}
