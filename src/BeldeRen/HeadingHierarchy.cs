/*
 * Holds one row for a heading list. It is either an attachment row (type, response text,
 * attachment id, heading id) or a delivery-date row (requested, agreed and actual dates with day
 * counts), depending on which constructor built it, and fields a constructor does not set keep
 * their initial values. Date properties come in pairs: the Sort ones return the raw DateTime,
 * while the string ones return '-' for the 1/1/1970 value the loading queries use in place of NULL
 * and formatted text otherwise. Attachment, heading and response details are not stored; they are
 * looked up again through Attachment, Heading, Response or ResponseHistory objects each time a
 * property is read.
 */
namespace BeldeRen
{
    using System;
    using System.Data.SqlClient;
    using System.Web;
    using BeldeRen.Utils;
    using BeldeRen.BaseClasses;

    public class HeadingHierarchy : BaseObject
    {
        private string _Response = string.Empty;
        private string _Path = string.Empty;
        private string _Name = string.Empty;
        private string _UnitName = string.Empty;
        private string _Folder = string.Empty;
        /// <summary>
        /// Row type such as Respond, ResponseHistory, Paragraph, Correspond or Delivery, as set by
        /// HeadingHierarchies; "NA" for rows built by the constructors that take no type.
        /// </summary>
        private string _strType = "NA";
        private DateTime _CompletedDate = DateTime.MinValue;
        /// <summary>
        /// Key used to construct an Attachment in every attachment property; it stays 0 on date
        /// rows and path rows.
        /// </summary>
        private int _AttachmentID;
        private int _ProjectID;
        /// <summary>
        /// Set only by the typed constructor and the agreed-date constructor; the others leave 0,
        /// which makes HeadingHierarchyString empty.
        /// </summary>
        private int _HeadingID;
        private bool _isVendor;
        /// <summary>
        /// Sentinel compared by every date text property; it matches the '1/1/1970' that the ISNULL
        /// calls in HeadingHierarchies substitute. Day and month are both 1, so month-first and
        /// day-first order read it the same.
        /// </summary>
        private DateTime DateNull = Convert.ToDateTime("1/1/1970 12:00:00 AM");
        /// <summary>
        /// The date fields are set only by the two date constructors; on other rows they stay
        /// DateTime.MinValue, which differs from DateNull and is therefore formatted rather than
        /// shown as '-'.
        /// </summary>
        private DateTime _ReqDelDate;
        private DateTime _ReqComDate;
        private DateTime _AgrDelDate;
        private DateTime _AgrComDate;
        private DateTime _ActDelDate;
        private DateTime _ActComDate;

        /// <summary>
        /// Day counts; the loading queries default missing values to 0, and rows from other
        /// constructors also keep 0.
        /// </summary>
        private int _ReqDelDays;
        private int _ReqComDays;
        private int _AgrDelDays;
        private int _AgrComDays;

        /// <summary>
        /// Builds an untyped attachment row: the type stays "NA" and HeadingID stays 0. A nonzero
        /// unit id sets the vendor flag.
        /// </summary>
        public HeadingHierarchy(int iID, string Name, string strResponse, string strName, int iAttachmentID, int iProjectID, int iUnitID)
            : base(iID, Name)
        {
            _Response = strResponse;
            _AttachmentID = iAttachmentID;
            _ProjectID = iProjectID;
            _Name = strName;
            if (iUnitID != 0)
            {
                _isVendor = true;
            }
            else
            {
                _isVendor = false;
            }
        }

        /// <summary>
        /// Used by HeadingHierarchies.Load and LoadCorrespondence. strtype selects how
        /// HeadingResponseDetail renders the row; Name (the heading name) goes to the base, and
        /// strName (the attachment name) is kept in _Name.
        /// </summary>
        public HeadingHierarchy(int iID, string strtype, string Name, string strResponse, string strName, int iAttachmentID, int iProjectID, int iUnitID, int iHeadingID)
            : base(iID, Name)
        {
            _strType = strtype;
            _Response = strResponse;
            _AttachmentID = iAttachmentID;
            _ProjectID = iProjectID;
            _Name = strName;
            _HeadingID = iHeadingID;
            if (iUnitID != 0)
            {
                _isVendor = true;
            }
            else
            {
                _isVendor = false;
            }
        }

        /// <summary>
        /// Path-and-folder form: it stores _Path and _Folder instead of an attachment id, so
        /// _AttachmentID stays 0.
        /// </summary>
        public HeadingHierarchy(int iID, string Name, string strResponse, string strName, string strPath, int iProjectID, int iUnitID, string strFolder)
            : base(iID, Name)
        {
            _Response = strResponse;
            _Path = strPath;
            _ProjectID = iProjectID;
            _Folder = strFolder;
            _Name = strName;
            if (iUnitID != 0)
            {
                _isVendor = true;
            }
            else
            {
                _isVendor = false;
            }
        }

        /// <summary>
        /// Delivery-date form used by LoadDeliveryList; the id is the heading id and is also stored
        /// as HeadingID so the heading path can be built.
        /// </summary>
        public HeadingHierarchy(int iID, string Name, DateTime ReqDelDate, int ReqDelDays, DateTime ReqComDate, int ReqComDays, DateTime AgrDelDate, int AgrDelDays, DateTime AgrComDate, int AgrComDays, DateTime ActDelDate, DateTime ActComDate, DateTime CompletedDate, string UnitName)
            : base(iID, Name)
        {
            _ReqDelDate = ReqDelDate;
            _ReqDelDays = ReqDelDays;
            _ReqComDate = ReqComDate;
            _ReqComDays = ReqComDays;
            _AgrDelDate = AgrDelDate;
            _AgrDelDays = AgrDelDays;
            _AgrComDate = AgrComDate;
            _AgrComDays = AgrComDays;
            _ActDelDate = ActDelDate;
            _ActComDate = ActComDate;
            _CompletedDate = CompletedDate;
            _UnitName = UnitName;
            _HeadingID = iID;
        }

        /// <summary>
        /// Date form used by LoadHeadinglist, without agreed dates or unit name. Agreed fields and
        /// HeadingID keep their defaults, so HeadingHierarchyString is empty for these rows.
        /// </summary>
        public HeadingHierarchy(int iID, string Name, DateTime ReqDelDate, int ReqDelDays, DateTime ReqComDate,
            int ReqComDays, DateTime ActDelDate, DateTime ActComDate, DateTime CompletedDate)
            : base(iID, Name)
        {
            _ReqDelDate = ReqDelDate;
            _ReqDelDays = ReqDelDays;
            _ReqComDate = ReqComDate;
            _ReqComDays = ReqComDays;
            _ActDelDate = ActDelDate;
            _ActComDate = ActComDate;
            _CompletedDate = CompletedDate;
        }

        /// <summary>
        /// Raw values for sorting; unlike the text properties, they return the 1/1/1970 sentinel
        /// unchanged, so empty dates sort as that date.
        /// </summary>
        public DateTime CompletedDateSort
        {
            get { return _CompletedDate; }
        }

        public DateTime ActComDateSort
        {
            get { return _ActComDate; }
        }

        public DateTime ActDelDateSort
        {
            get { return _ActDelDate; }
        }

        public DateTime AgrComDateSort
        {
            get { return _AgrComDate; }
        }

        public DateTime AgrDelDateSort
        {
            get { return _AgrDelDate; }
        }

        public DateTime ReqDelDateSort
        {
            get { return _ReqDelDate; }
        }

        public DateTime ReqComDateSort
        {
            get { return _ReqComDate; }
        }

        /// <summary>
        /// Shows '-' for the sentinel, and otherwise a two-digit day, abbreviated month name and
        /// four-digit year in the current culture; the other date text properties follow the same
        /// rule.
        /// </summary>
        public string ReqDelDate
        {
            get
            {
                if (_ReqDelDate == DateNull)
                {
                    return "-";
                }
                else
                {
                    return _ReqDelDate.ToString("dd MMM yyyy");
                }
            }
        }

        public int ReqDelDays
        {
            get { return _ReqDelDays; }
        }

        public string ReqComDate
        {
            get
            {
                if (_ReqComDate == DateNull)
                {
                    return "-";
                }
                else
                {
                    return _ReqComDate.ToString("dd MMM yyyy");
                }
            }
        }

        public int ReqComDays
        {
            get { return _ReqComDays; }
        }

        public string AgrDelDate
        {
            get
            {
                if (_AgrDelDate == DateNull)
                {
                    return "-";
                }
                else
                {
                    return _AgrDelDate.ToString("dd MMM yyyy");
                }
            }
        }

        public int AgrDelDays
        {
            get { return _AgrDelDays; }
        }

        public string AgrComDate
        {
            get
            {
                if (_AgrComDate == DateNull)
                {
                    return "-";
                }
                else
                {
                    return _AgrComDate.ToString("dd MMM yyyy");
                }
            }
        }

        public int AgrComDays
        {
            get { return _AgrComDays; }
        }

        public string ActDelDate
        {
            get
            {
                if (_ActDelDate == DateNull)
                {
                    return "-";
                }
                else
                {
                    return _ActDelDate.ToString("dd MMM yyyy");
                }
            }
        }

        public string ActComDate
        {
            get
            {
                if (_ActComDate == DateNull)
                {
                    return "-";
                }
                else
                {
                    return _ActComDate.ToString("dd MMM yyyy");
                }
            }
        }

        public string CompletedDate
        {
            get
            {
                if (_CompletedDate == DateNull)
                {
                    return "-";
                }
                else
                {
                    return _CompletedDate.ToString("dd MMM yyyy");
                }
            }
        }

        public string UnitName
        {
            get { return _UnitName; }
        }

        public string Response
        {
            get { return _Response; }
        }

        public int HeadingID
        {
            get { return _HeadingID; }
        }

        /// <summary>
        /// Returns the row type, which is "NA" when the constructor set none; an empty type gives
        /// an empty string.
        /// </summary>
        public string AttachmentTypeLinked
        {
            get
            {
                if (_strType != "") { return _strType; } else { return ""; }
            }
        }

        /// <summary>
        /// Each read constructs a new Attachment from _AttachmentID and returns its Url.
        /// AttachmentName, UpdateUserId, UpdateTime, UpdateBy and UpdateTimeString do the same for
        /// their own values, so nothing is cached between reads.
        /// </summary>
        public string AttachmentItem
        {
            get
            {
                Attachment objAttachment = new Attachment(_AttachmentID, string.Empty);

                return objAttachment.Url;
            }
        }

        public string AttachmentName
        {
            get
            {
                Attachment objAttachment = new Attachment(_AttachmentID, string.Empty);

                return objAttachment.Name;
            }
        }

        /// <summary>
        /// Walks parent links from HeadingID up to the top heading and joins the names with
        /// '-&gt;', top first. For example, take heading 7 whose parent is 3, and heading 3 whose
        /// ParentID is 0. The first pass gives '-&gt;N7' and moves to 3; the loop then stops, and
        /// the result is 'N3-&gt;N7'. HeadingID 0 gives an empty string.
        /// </summary>
        public string HeadingHierarchyString
        {
            get
            {
                string strResult = string.Empty;

                
                if (HeadingID != 0)
                {
                    Heading objHeading = new Heading(HeadingID, "");

                    // Stops at the first heading whose ParentID is 0 or less; that heading's name
                    // is then prepended without an arrow.
                    while (objHeading.ParentID > 0)
                    {
                        strResult = "->" + objHeading.Name + strResult;
                        objHeading = new Heading(objHeading.ParentID, "");
                    }
                    strResult = objHeading.Name + strResult;
                }

                return strResult; 
            }
        }

        public int UpdateUserId
        {
            get
            {
                Attachment objAttachment = new Attachment(_AttachmentID, string.Empty);

                return objAttachment.UpdateUserId;
            }
        }

        public DateTime UpdateTime
        {
            get
            {
                Attachment objAttachment = new Attachment(_AttachmentID, string.Empty);

                return objAttachment.UpdateTime;
            }
        }

        public string UpdateBy
        {
            get
            {
                Attachment objAttachment = new Attachment(_AttachmentID, string.Empty);

                return objAttachment.UpdateBy;
            }
        }

        public string UpdateTimeString
        {
            get
            {
                Attachment objAttachment = new Attachment(_AttachmentID, string.Empty);

                return objAttachment.UpdateTimeString;
            }
        }

        /// <summary>
        /// Builds display text by row type. For Respond rows it loads the Response whose id is this
        /// row's ID and gives 'Name (TranslatedName - Accepted or Unaccepted)'. For ResponseHistory
        /// rows it loads the history entry and puts the NegotiationHistory label first. Any other
        /// type returns Name alone.
        /// </summary>
        public string HeadingResponseDetail
        {
            get
            {
                // Both labels are read from the BasePage resources on every call, even for types
                // that do not use them.
                string AcceptStr = HttpContext.GetGlobalResourceObject("BasePage", "Accepted").ToString();
                string UnAcceptStr = HttpContext.GetGlobalResourceObject("BasePage", "Unaccepted").ToString();
                string UnitResult = string.Empty;

                if (_strType == "Respond")
                {
                    Response objResponse = new Response(this.ID, String.Empty);
                    UnitResult = string.Format("{0} ({1} - {2})", this.Name, objResponse.TranslatedName, Convert.ToBoolean(objResponse.Accept) ? AcceptStr : UnAcceptStr);
                    return UnitResult;
                }
                else if (_strType == "ResponseHistory")
                {
                    ResponseHistory objResponse = new ResponseHistory(this.ID, String.Empty);
                    // Placeholder {3} is the NegotiationHistory label; it is last in the argument
                    // list but shown first, giving 'Name (Label: TranslatedName - Accepted)'.
                    UnitResult = string.Format("{0} ({3}: {1} - {2})", this.Name, objResponse.TranslatedName, Convert.ToBoolean(objResponse.Accept) ? AcceptStr : UnAcceptStr,
                        HttpContext.GetGlobalResourceObject("BasePage", "NegotiationHistory").ToString());
                    return UnitResult;
                }
                return this.Name;

            }
        }
    }
}
