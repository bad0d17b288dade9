/*
 * Lets a user narrow a project list by keywords, department, customer, phase, status, bid result
 * and six date criteria, and carries those choices from one request to the next in session state.
 * A hosting page calls Initialize with a project type; it stores the type in a hidden field and
 * has each Bind method fill its control and restore the saved choice from session. Search copies
 * every control into session and redirects to the same URL, so the following request rebuilds the
 * form from those keys; Clear All nulls the keys and redirects the same way. Each date criterion
 * pairs an operator drop-down with a from picker and a to picker, and the to picker is shown only
 * for the "><" operator. The Filter property reads the current control values into a ProjectFilter
 * once per control instance.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using BeldeRen;
using BeldeRen.BaseClasses;

namespace SharedControls
{
    /// <summary>
    /// Encapsulates the logic and related UI controls to filter projects in both My projects and customer project perispectives.
    /// </summary>
    /// <remarks>All controls are defined by the corresponding .ascx file, found in <b>/App/Shared/Shared_UserControls/</b>ProjectListFilter.ascx</remarks>
    /// <code>
    /// <fp:ProjectListFilter id="P_FilterList" runat="server" />
    /// </code>
    public class ProjectListFilter : BaseUserControl
    {
        /// <summary>
        /// Built lazily by Filter and then reused. Because it is filled only once, control values
        /// that change later in the same request are not reflected in it.
        /// </summary>
        private ProjectFilter m_Filter;

        protected Label LabelFilterHeading;
        protected Label LabelKeywords;
        protected TextBox TextBoxKeyWords;
        protected Label LabelDepartment;
        protected DropDownList DropDownListBusinessUnits;
        /// <summary>
        /// Initialize hides this row on every call. The publication-date values are still bound,
        /// saved and copied into Filter.
        /// </summary>
        protected HtmlTableRow RowPublicationDate;
        protected Label LabelPublicationDate;
        protected DropDownList DropDownListPublicationDate;
        protected RadDatePicker RadDatePickerPublicationDate;
        protected Label LabelPublicationDateAnd;
        protected RadDatePicker RadDatePickerPublicationDateTo;
        protected Label LabelClosedate;
        protected DropDownList DropDownListCloseDate;
        protected RadDatePicker RadDatePickerCloseDate;
        protected Label LabelCloseDateAnd;
        protected RadDatePicker RadDatePickerCloseDateTo;
        protected Label LabelSubmitByDate;
        protected DropDownList DropDownListSubmitByDate;
        protected RadDatePicker RadDatePickerSubmitByDate;
        protected Label LabelSubmitByDateAnd;
        protected RadDatePicker RadDatePickerSubmitByDateTo;
        protected Label LabelBidSubmittedDate;
        protected DropDownList DropDownListSubmittedDate;
        protected RadDatePicker RadDatePickerSubmittedDate;
        protected Label LabelSubmittedDateAnd;
        protected RadDatePicker RadDatePickerSubmittedDateTo;
        protected Label LabelResultExpecBy;
        protected DropDownList DropDownListResultByDate;
        protected RadDatePicker RadDatePickerResultByDate;
        protected Label LabelResultByDateAnd;
        protected RadDatePicker RadDatePickerResultByDateTo;
        protected Label LabelResultReceived;
        protected DropDownList DropDownListResultReceived;
        protected RadDatePicker RadDatePickerResultReceived;
        protected Label LabelResultReceivedAnd;
        protected RadDatePicker RadDatePickerResultReceivedTo;
        protected Label LabelPhase;
        protected DropDownList DropDownListPhase;
        protected Label LabelStatus;
        protected DropDownList DropDownListStatus;
        protected Label LabelResult;
        protected DropDownList DropDownListBidResult;
        protected Label LabelCustomer;
        protected DropDownList DropDownListCustomer;
        protected LinkButton LinkButtonSearch;
        protected LinkButton LinkButtonClearAll;
        /// <summary>
        /// Holds the project type as an integer string. Initialize writes it, and BindPhase reads
        /// it back to choose the phase items. As a hidden form field it posts back with the form.
        /// </summary>
        protected HiddenField hdProjectType;

        /// <summary>
        /// Runs on every request, postbacks included, and only styles and localizes the twelve date
        /// pickers. The selected dates are set by the Bind methods, not here.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            RadDatePickerResultReceived.Skin = Skin(false, false);
            RadDatePickerResultReceivedTo.Skin = Skin(false, false);
            RadDatePickerResultByDate.Skin = Skin(false, false);
            RadDatePickerResultByDateTo.Skin = Skin(false, false);
            RadDatePickerSubmittedDate.Skin = Skin(false, false);
            RadDatePickerSubmittedDateTo.Skin = Skin(false, false);
            RadDatePickerSubmitByDate.Skin = Skin(false, false);
            RadDatePickerSubmitByDateTo.Skin = Skin(false, false);
            RadDatePickerCloseDate.Skin = Skin(false, false);
            RadDatePickerCloseDateTo.Skin = Skin(false, false);
            RadDatePickerPublicationDate.Skin = Skin(false, false);
            RadDatePickerPublicationDateTo.Skin = Skin(false, false);
            // Each picker takes the current thread's culture, so dates are displayed and parsed in
            // whatever culture the request runs under.
            RadDatePickerCloseDateTo.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // An empty picker shows the localized "LabelAnyDate" text. An empty picker also
            // reaches Filter as DateTime.MinValue.
            RadDatePickerCloseDateTo.DateInput.EmptyMessage = GetLocalResourceObject("LabelAnyDate").ToString();
            RadDatePickerPublicationDate.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            RadDatePickerCloseDate.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            RadDatePickerSubmittedDateTo.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            RadDatePickerSubmitByDate.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            RadDatePickerSubmitByDateTo.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            RadDatePickerSubmittedDate.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            RadDatePickerPublicationDateTo.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            RadDatePickerResultByDate.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            RadDatePickerResultByDateTo.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            RadDatePickerResultReceived.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            RadDatePickerResultReceivedTo.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            RadDatePickerPublicationDate.DateInput.EmptyMessage = GetLocalResourceObject("LabelAnyDate").ToString();
            RadDatePickerCloseDate.DateInput.EmptyMessage = GetLocalResourceObject("LabelAnyDate").ToString();
            RadDatePickerSubmittedDateTo.DateInput.EmptyMessage = GetLocalResourceObject("LabelAnyDate").ToString();
            RadDatePickerSubmitByDate.DateInput.EmptyMessage = GetLocalResourceObject("LabelAnyDate").ToString();
            RadDatePickerSubmitByDateTo.DateInput.EmptyMessage = GetLocalResourceObject("LabelAnyDate").ToString();
            RadDatePickerSubmittedDate.DateInput.EmptyMessage = GetLocalResourceObject("LabelAnyDate").ToString();
            RadDatePickerPublicationDateTo.DateInput.EmptyMessage = GetLocalResourceObject("LabelAnyDate").ToString();
            RadDatePickerResultByDate.DateInput.EmptyMessage = GetLocalResourceObject("LabelAnyDate").ToString();
            RadDatePickerResultByDateTo.DateInput.EmptyMessage = GetLocalResourceObject("LabelAnyDate").ToString();
            RadDatePickerResultReceived.DateInput.EmptyMessage = GetLocalResourceObject("LabelAnyDate").ToString();
            RadDatePickerResultReceivedTo.DateInput.EmptyMessage = GetLocalResourceObject("LabelAnyDate").ToString();
        }

        /// <summary>
        /// Fills and restores the whole form. Nothing in this control calls it, so the host must
        /// call it before Filter is read, because Filter parses the drop-down values as integers.
        /// </summary>
        public void Initialize(int iProjectType)
        {
            // Must come before BindPhase, which casts this value to ProjectType to pick the phase
            // list.
            hdProjectType.Value = iProjectType.ToString();
            RowPublicationDate.Visible = false;
            // Each Bind call restores its control from session keys written by the matching Save
            // method or by a drop-down change handler. Keys that are absent leave the control at
            // its default.
            BindPublicationDate();
            BindCloseDate();
            BindSubmitByDate();
            BindSubmittedDate();
            BindResultByDate();
            BindResultReceived();
            BindKeywords();
            BindDepartment();
            BindPhase();
            BindStatus();
            BindBidResult();
            BindCustomer();
        }

        /// <summary>
        /// Builds the ProjectFilter for the current user from the controls as they stand when it is
        /// first read. For example, with an empty close-date picker and operator "=", CloseDate is
        /// DateTime.MinValue and CloseDateRange is "=". A "0" selection, the "Any" item that
        /// BindCustomer, BindPhase and BindDepartment insert, arrives as an ID of 0.
        /// </summary>
        public ProjectFilter Filter
        {
            get
            {
                if (m_Filter == null)
                {
                    m_Filter = new ProjectFilter(this.UserID);
                    // The selected value is parsed as an int and cast to the BidResult enum. A C#
                    // enum cast does not check that the number is a defined member.
                    m_Filter.BidResult = (BidResult)Convert.ToInt32(DropDownListBidResult.SelectedValue);

                    // SelectedDate is nullable, and DateTime.MinValue stands for "no date" in
                    // every date field of the filter. The to date is copied even when its picker
                    // is hidden because the operator is not "><".
                    m_Filter.CloseDate = (RadDatePickerCloseDate.SelectedDate == null ? DateTime.MinValue : (DateTime)RadDatePickerCloseDate.SelectedDate);
                    m_Filter.CloseDateTo = (RadDatePickerCloseDateTo.SelectedDate == null ? DateTime.MinValue : (DateTime)RadDatePickerCloseDateTo.SelectedDate);
                    // The operator string, such as "=" or "><", is passed through unchanged for
                    // the filter to interpret.
                    m_Filter.CloseDateRange = DropDownListCloseDate.SelectedValue;

                    m_Filter.DateSubmitted = (RadDatePickerSubmittedDate.SelectedDate == null ? DateTime.MinValue : (DateTime)RadDatePickerSubmittedDate.SelectedDate);
                    m_Filter.DateSubmittedTo = (RadDatePickerSubmittedDateTo.SelectedDate == null ? DateTime.MinValue : (DateTime)RadDatePickerSubmittedDateTo.SelectedDate);
                    m_Filter.DateSubmittedRange = DropDownListSubmittedDate.SelectedValue;

                    m_Filter.PublicationDate = (RadDatePickerPublicationDate.SelectedDate == null ? DateTime.MinValue : (DateTime)RadDatePickerPublicationDate.SelectedDate);
                    m_Filter.PublicationDateTo = (RadDatePickerPublicationDateTo.SelectedDate == null ? DateTime.MinValue : (DateTime)RadDatePickerPublicationDateTo.SelectedDate);
                    m_Filter.PublicationDateRange = DropDownListPublicationDate.SelectedValue;

                    m_Filter.ResultByDate = (RadDatePickerResultByDate.SelectedDate == null ? DateTime.MinValue : (DateTime)RadDatePickerResultByDate.SelectedDate);
                    m_Filter.ResultByDateTo = (RadDatePickerResultByDateTo.SelectedDate == null ? DateTime.MinValue : (DateTime)RadDatePickerResultByDateTo.SelectedDate);
                    m_Filter.ResultByDateRange = DropDownListResultByDate.SelectedValue;

                    m_Filter.ResultDate = (RadDatePickerResultReceived.SelectedDate == null ? DateTime.MinValue : (DateTime)RadDatePickerResultReceived.SelectedDate);
                    m_Filter.ResultDateTo = (RadDatePickerResultReceivedTo.SelectedDate == null ? DateTime.MinValue : (DateTime)RadDatePickerResultReceivedTo.SelectedDate);
                    m_Filter.ResultDateRange = DropDownListResultReceived.SelectedValue;

                    // The keywords are passed as typed, with no trimming or splitting here.
                    m_Filter.SearchString = TextBoxKeyWords.Text;

                    m_Filter.SubmitByDate = (RadDatePickerSubmitByDate.SelectedDate == null ? DateTime.MinValue : (DateTime)RadDatePickerSubmitByDate.SelectedDate);
                    m_Filter.SubmitByDateTo = (RadDatePickerSubmitByDateTo.SelectedDate == null ? DateTime.MinValue : (DateTime)RadDatePickerSubmitByDateTo.SelectedDate);
                    m_Filter.SubmitByDateRange = DropDownListSubmitByDate.SelectedValue;

                    // For a vendor, BindDepartment adds no "Any" item, so UnitID holds a real unit
                    // ID whenever the list has entries.
                    m_Filter.CustomerID = Convert.ToInt32(DropDownListCustomer.SelectedValue);
                    m_Filter.UnitID = Convert.ToInt32(DropDownListBusinessUnits.SelectedValue);
                    m_Filter.PhaseID = Convert.ToInt32(DropDownListPhase.SelectedValue);
                    m_Filter.StatusID = Convert.ToInt32(DropDownListStatus.SelectedValue);
                }
                return m_Filter;
            }
        }

        /// <summary>
        /// Saves every criterion to session, then redirects to the same URL, query string included.
        /// The browser's new GET rebuilds the page from scratch, so the choices survive only
        /// through the session keys written just before.
        /// </summary>
        protected void LinkButtonSearch_Click(object sender, EventArgs e)
        {
            SavePublicationDate();
            SaveCloseDate();
            SaveSubmitByDate();
            SaveSubmittedDate();
            SaveResultByDate();
            SaveResultReceived();
            SaveKeywords();
            SaveDepartment();
            SavePhase();
            SaveStatus();
            SaveBidResult();
            SaveCustomer();
            // Response.Redirect(string) ends the response, so code placed after this line would
            // not run.
            Response.Redirect(Request.RawUrl);
        }

        /// <summary>
        /// Removes every saved criterion and resets the controls, then redirects. The control
        /// resets are lost with the redirect; the session nulls are what make the next request
        /// start empty.
        /// </summary>
        protected void LinkButtonClearAll_Click(object sender, EventArgs e)
        {
            ClearPublicationDate();
            ClearCloseDate();
            ClearResultByDate();
            ClearResultReceived();
            ClearSubmitByDate();
            ClearSubmittedDate();
            ClearKeywords();
            ClearDepartment();
            ClearPhase();
            ClearStatus();
            ClearBidResult();
            ClearCustomer();
            Response.Redirect(Request.RawUrl);
        }

        /// <summary>
        /// Fires when the operator changes, before Search is pressed. The new operator is stored at
        /// once so that BindPublicationDate shows or hides the to picker for it.
        /// </summary>
        protected void DropDownListPublicationDate_SelectedIndexChanged(object sender, EventArgs e)
        {
            Session["DropdownListPublicationDate"] = DropDownListPublicationDate.SelectedValue;
            // BindPublicationDate reloads the pickers from the dates saved by the last Search. For
            // example, if date A was saved and the user has since typed date B, the rebind would
            // put A back. Capturing the typed values here and restoring them afterwards keeps B.
            DateTime? typedFrom = RadDatePickerPublicationDate.SelectedDate;
            DateTime? typedTo = RadDatePickerPublicationDateTo.SelectedDate;
            BindPublicationDate();
            RadDatePickerPublicationDate.SelectedDate = typedFrom;
            RadDatePickerPublicationDateTo.SelectedDate = typedTo;
        }

        /// <summary>
        /// Stores the selected value as a string; "0" means Any.
        /// </summary>
        private void SaveCustomer()
        {
            Session["DropDownListCustomer"] = DropDownListCustomer.SelectedValue;
        }

        /// <summary>
        /// Index 0 is the "Any" item that BindCustomer inserts at the top.
        /// </summary>
        private void ClearCustomer()
        {
            Session["DropDownListCustomer"] = null;
            DropDownListCustomer.SelectedIndex = 0;
        }

        /// <summary>
        /// Rebuilds the customer list on each call from units loaded by LoadByType(2, 1), using ID
        /// as the value and Name as the text. "Any" with value "0" is inserted after data binding
        /// so that it sits at index 0 and is the default selection.
        /// </summary>
        private void BindCustomer()
        {
            BusinessUnits objBusinessUnits = new BusinessUnits(this.UserID, false);
            objBusinessUnits.LoadByType(2, 1);
            DropDownListCustomer.DataValueField = "ID";
            DropDownListCustomer.DataTextField = "Name";
            DropDownListCustomer.DataSource = objBusinessUnits;
            DropDownListCustomer.DataBind();
            DropDownListCustomer.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelAny").ToString(), "0"));
            // Assigning a SelectedValue that is not in the list throws. The empty catch keeps
            // "Any" selected when a saved customer is no longer loaded.
            try
            {
                if (Session["DropDownListCustomer"] != null)
                {
                    DropDownListCustomer.SelectedValue = Session["DropDownListCustomer"].ToString();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Stores the selected bid result as a string, which Filter later parses as a BidResult
        /// number.
        /// </summary>
        private void SaveBidResult()
        {
            Session["DropDownListBidResult"] = DropDownListBidResult.SelectedValue;
        }

        /// <summary>
        /// Resets to whatever item is first in the list.
        /// </summary>
        private void ClearBidResult()
        {
            Session["DropDownListBidResult"] = null;
            DropDownListBidResult.SelectedIndex = 0;
        }

        /// <summary>
        /// Does not fill the list; it only restores the saved selection onto the items the list
        /// already has. The empty catch leaves the default selection when the saved value is not
        /// among them.
        /// </summary>
        private void BindBidResult()
        {
            try
            {
                if (Session["DropDownListBidResult"] != null)
                {
                    DropDownListBidResult.SelectedValue = Session["DropDownListBidResult"].ToString();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores the status selection for the next request; Filter parses it as StatusID.
        /// </summary>
        private void SaveStatus()
        {
            Session["DropDownListStatus"] = DropDownListStatus.SelectedValue;
        }

        /// <summary>
        /// Resets to the first item in the list.
        /// </summary>
        private void ClearStatus()
        {
            Session["DropDownListStatus"] = null;
            DropDownListStatus.SelectedIndex = 0;
        }

        /// <summary>
        /// Like BindBidResult, this only restores the saved selection onto the items the list
        /// already has, and silently ignores a saved value that is not one of them.
        /// </summary>
        private void BindStatus()
        {
            try
            {
                if (Session["DropDownListStatus"] != null)
                {
                    DropDownListStatus.SelectedValue = Session["DropDownListStatus"].ToString();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The stored value is the phase number, not its label, so it restores correctly under any
        /// culture.
        /// </summary>
        private void SavePhase()
        {
            Session["DropDownListPhase"] = DropDownListPhase.SelectedValue;
        }

        /// <summary>
        /// After BindPhase, index 0 is always the "Any" item.
        /// </summary>
        private void ClearPhase()
        {
            Session["DropDownListPhase"] = null;
            DropDownListPhase.SelectedIndex = 0;
        }

        /// <summary>
        /// Rebuilds the phase list for the project type in the hidden field. Each Insert at index 0
        /// pushes the earlier items down, so the list ends up in reverse code order. For example, a
        /// Bid list reads Any (0), then 11, 10, 9, 8, 7, 6, 5, 4, 2, 1.
        /// </summary>
        private void BindPhase()
        {
            DropDownListPhase.Items.Clear();
            // The hidden value must already hold an integer, which Initialize writes just before
            // calling this.
            switch ((ProjectType)(Convert.ToInt32(hdProjectType.Value)))
            {
                case ProjectType.Bid:
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelPreparation").ToString(), "1"));
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("ApprovalProcess").ToString(), "2"));
                    // Value 4 is labelled "awaiting publication" here and "awaiting submission"
                    // for document transmittals, so the same saved number means different labels
                    // per type.
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelAwaitingPublication").ToString(), "4"));
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelPublished").ToString(), "5"));
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelOpen").ToString(), "6"));
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelClosed").ToString(), "7"));
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelEvaluatingNeg").ToString(), "8"));
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelBidApproval").ToString(), "9"));
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelAwarded").ToString(), "10"));
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelSupplementaryAFE").ToString(), "11"));
                    break;
                // Resulting order: Any, 1, 2, 4, 13.
                case ProjectType.DocumentTransmittal:
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelSubmitted").ToString(), "13"));
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelAwaitingSubmission").ToString(), "4"));
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("ApprovalProcess").ToString(), "2"));
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelPreparation").ToString(), "1"));
                    break;
                // Resulting order: Any, 14, 2, 1.
                case ProjectType.Issue:
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelPreparation").ToString(), "1"));
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("ApprovalProcess").ToString(), "2"));
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelInProcess").ToString(), "14"));
                    break;
                // Resulting order: Any, 15, 2, 1.
                case ProjectType.Contract:
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelPreparation").ToString(), "1"));
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("ApprovalProcess").ToString(), "2"));
                    DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelContractSigned").ToString(), "15"));
                    break;
            }
            // Inserted last, so "Any" is always index 0. A type with no case above gets only this
            // item.
            DropDownListPhase.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelAny").ToString(), "0"));
            // A saved phase that the current type lacks, such as 15 saved under Contract and then
            // restored under Bid, throws on assignment. The catch then leaves "Any" selected.
            try
            {
                if (Session["DropDownListPhase"] != null)
                {
                    DropDownListPhase.SelectedValue = Session["DropDownListPhase"].ToString();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// For a vendor there is no "Any" item, so the stored value is always a concrete unit when
        /// the list has entries.
        /// </summary>
        private void SaveDepartment()
        {
            Session["DropDownListBusinessUnits"] = DropDownListBusinessUnits.SelectedValue;
        }

        /// <summary>
        /// For a vendor, index 0 is the first unit rather than "Any", so clearing selects that
        /// unit.
        /// </summary>
        private void ClearDepartment()
        {
            Session["DropDownListBusinessUnits"] = null;
            DropDownListBusinessUnits.SelectedIndex = 0;
        }

        /// <summary>
        /// Binds the units from a BusinessUnits collection built with the second argument true,
        /// using ID as the value and Name as the text. The list is rebuilt on every call, so a
        /// saved selection must be reapplied afterwards.
        /// </summary>
        private void BindDepartment()
        {
            BusinessUnits objBusinessUnits = new BusinessUnits(this.UserID, true);
            DropDownListBusinessUnits.DataValueField = "ID";
            DropDownListBusinessUnits.DataTextField = "Name";
            DropDownListBusinessUnits.DataSource = objBusinessUnits;
            DropDownListBusinessUnits.DataBind();

            // A User object is built for the current user only to check isVendor. Non-vendors get
            // an "Any" item with value "0" at the top; vendors must pick a specific unit.
            BeldeRen.User user = new BeldeRen.User(UserID, "");
            if (!user.isVendor)
            {
                DropDownListBusinessUnits.Items.Insert(0, new ListItem(GetLocalResourceObject("LabelAny").ToString(), "0"));
            }

            // A saved unit that is no longer in the bound list is ignored, leaving the first item
            // selected.
            try
            {
                if (Session["DropDownListBusinessUnits"] != null)
                {
                    DropDownListBusinessUnits.SelectedValue = Session["DropDownListBusinessUnits"].ToString();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves the raw text; an empty box stores an empty string, not null.
        /// </summary>
        private void SaveKeywords()
        {
            Session["TextBoxKeyWords"] = TextBoxKeyWords.Text;
        }

        /// <summary>
        /// Removing the key, rather than storing an empty string, makes BindKeywords skip the
        /// restore.
        /// </summary>
        private void ClearKeywords()
        {
            Session["TextBoxKeyWords"] = null;
            TextBoxKeyWords.Text = "";
        }

        /// <summary>
        /// No try/catch is needed here because any string is valid for a TextBox.
        /// </summary>
        private void BindKeywords()
        {
            if (Session["TextBoxKeyWords"] != null)
            {
                TextBoxKeyWords.Text = Session["TextBoxKeyWords"].ToString();
            }
        }

        /// <summary>
        /// Stores the operator and both dates. An empty picker writes null explicitly, so a date
        /// the user removed does not come back from an older save. Dates are stored as boxed
        /// DateTime values to match the unboxing casts in BindPublicationDate.
        /// </summary>
        private void SavePublicationDate()
        {
            Session["DropdownListPublicationDate"] = DropDownListPublicationDate.SelectedValue;
            if (RadDatePickerPublicationDate.SelectedDate != null)
            {
                Session["RadDatePickerPublicationDate"] = RadDatePickerPublicationDate.SelectedDate.Value;
            }
            else
            {
                Session["RadDatePickerPublicationDate"] = null;
            }
            if (RadDatePickerPublicationDateTo.SelectedDate != null)
            {
                Session["RadDatePickerPublicationDateTo"] = RadDatePickerPublicationDateTo.SelectedDate.Value;
            }
            else
            {
                Session["RadDatePickerPublicationDateTo"] = null;
            }
        }

        /// <summary>
        /// Resets the operator to the "=" item and empties both pickers and their session keys.
        /// </summary>
        private void ClearPublicationDate()
        {
            Session["DropdownListPublicationDate"] = null;
            DropDownListPublicationDate.SelectedValue = "=";
            Session["RadDatePickerPublicationDate"] = null;
            RadDatePickerPublicationDate.SelectedDate = null;
            Session["RadDatePickerPublicationDateTo"] = null;
            RadDatePickerPublicationDateTo.SelectedDate = null;
        }

        /// <summary>
        /// Restores the operator and then both dates, and finally sets visibility from the
        /// resulting operator. The operator must be restored first so that the visibility check
        /// sees the saved value, not the markup default.
        /// </summary>
        private void BindPublicationDate()
        {
            if (Session["DropdownListPublicationDate"] != null)
            {
                DropDownListPublicationDate.SelectedValue = Session["DropdownListPublicationDate"].ToString();
            }
            if (Session["RadDatePickerPublicationDate"] != null)
            {
                RadDatePickerPublicationDate.SelectedDate = (DateTime)Session["RadDatePickerPublicationDate"];
            }
            if (Session["RadDatePickerPublicationDateTo"] != null)
            {
                RadDatePickerPublicationDateTo.SelectedDate = (DateTime)Session["RadDatePickerPublicationDateTo"];
            }
            // Only "><" shows the "And" label and the to picker. With any other operator the to
            // picker is hidden, yet its date is still saved and copied into Filter.
            if (DropDownListPublicationDate.SelectedValue == "><")
            {
                LabelPublicationDateAnd.Visible = true;
                RadDatePickerPublicationDateTo.Visible = true;
            }
            else
            {
                LabelPublicationDateAnd.Visible = false;
                RadDatePickerPublicationDateTo.Visible = false;
            }
        }

        /// <summary>
        /// Works the same way as SavePublicationDate, writing null for an empty picker so a removed
        /// date is not restored.
        /// </summary>
        private void SaveCloseDate()
        {
            Session["DropdownListCloseDate"] = DropDownListCloseDate.SelectedValue;
            if (RadDatePickerCloseDate.SelectedDate != null)
            {
                Session["RadDatePickerCloseDate"] = RadDatePickerCloseDate.SelectedDate.Value;
            }
            else
            {
                Session["RadDatePickerCloseDate"] = null;
            }
            if (RadDatePickerCloseDateTo.SelectedDate != null)
            {
                Session["RadDatePickerCloseDateTo"] = RadDatePickerCloseDateTo.SelectedDate.Value;
            }
            else
            {
                Session["RadDatePickerCloseDateTo"] = null;
            }
        }

        /// <summary>
        /// Resets the operator to "=" and empties both close-date pickers and their session keys.
        /// </summary>
        private void ClearCloseDate()
        {
            Session["DropdownListCloseDate"] = null;
            DropDownListCloseDate.SelectedValue = "=";
            Session["RadDatePickerCloseDate"] = null;
            RadDatePickerCloseDate.SelectedDate = null;
            Session["RadDatePickerCloseDateTo"] = null;
            RadDatePickerCloseDateTo.SelectedDate = null;
        }

        /// <summary>
        /// Restores in the same order as BindPublicationDate: operator, from date, to date, then
        /// visibility from the restored operator.
        /// </summary>
        private void BindCloseDate()
        {
            if (Session["DropdownListCloseDate"] != null)
            {
                DropDownListCloseDate.SelectedValue = Session["DropdownListCloseDate"].ToString();
            }
            if (Session["RadDatePickerCloseDate"] != null)
            {
                RadDatePickerCloseDate.SelectedDate = (DateTime)Session["RadDatePickerCloseDate"];
            }
            if (Session["RadDatePickerCloseDateTo"] != null)
            {
                RadDatePickerCloseDateTo.SelectedDate = (DateTime)Session["RadDatePickerCloseDateTo"];
            }
            // The "And" label and the to picker appear only for "><".
            if (DropDownListCloseDate.SelectedValue == "><")
            {
                LabelCloseDateAnd.Visible = true;
                RadDatePickerCloseDateTo.Visible = true;
            }
            else
            {
                LabelCloseDateAnd.Visible = false;
                RadDatePickerCloseDateTo.Visible = false;
            }
        }

        /// <summary>
        /// Stores the new operator at once and keeps the dates typed since the last Search, because
        /// BindCloseDate would otherwise reset the pickers to the saved dates.
        /// </summary>
        protected void DropDownListCloseDate_SelectedIndexChanged(object sender, EventArgs e)
        {
            Session["DropdownListCloseDate"] = DropDownListCloseDate.SelectedValue;
            DateTime? typedFrom = RadDatePickerCloseDate.SelectedDate;
            DateTime? typedTo = RadDatePickerCloseDateTo.SelectedDate;
            BindCloseDate();
            RadDatePickerCloseDate.SelectedDate = typedFrom;
            RadDatePickerCloseDateTo.SelectedDate = typedTo;
        }

        /// <summary>
        /// Stores the submit-by operator and both dates, with null for an empty picker.
        /// </summary>
        private void SaveSubmitByDate()
        {
            Session["DropdownListSubmitByDate"] = DropDownListSubmitByDate.SelectedValue;
            if (RadDatePickerSubmitByDate.SelectedDate != null)
            {
                Session["RadDatePickerSubmitByDate"] = RadDatePickerSubmitByDate.SelectedDate.Value;
            }
            else
            {
                Session["RadDatePickerSubmitByDate"] = null;
            }
            if (RadDatePickerSubmitByDateTo.SelectedDate != null)
            {
                Session["RadDatePickerSubmitByDateTo"] = RadDatePickerSubmitByDateTo.SelectedDate.Value;
            }
            else
            {
                Session["RadDatePickerSubmitByDateTo"] = null;
            }
        }

        /// <summary>
        /// Resets the submit-by operator to "=" and clears both dates in the session and on the
        /// form.
        /// </summary>
        private void ClearSubmitByDate()
        {
            Session["DropdownListSubmitByDate"] = null;
            DropDownListSubmitByDate.SelectedValue = "=";
            Session["RadDatePickerSubmitByDate"] = null;
            RadDatePickerSubmitByDate.SelectedDate = null;
            Session["RadDatePickerSubmitByDateTo"] = null;
            RadDatePickerSubmitByDateTo.SelectedDate = null;
        }

        /// <summary>
        /// The operator is restored before the visibility check so that the to picker matches the
        /// saved choice.
        /// </summary>
        private void BindSubmitByDate()
        {
            if (Session["DropdownListSubmitByDate"] != null)
            {
                DropDownListSubmitByDate.SelectedValue = Session["DropdownListSubmitByDate"].ToString();
            }
            if (Session["RadDatePickerSubmitByDate"] != null)
            {
                RadDatePickerSubmitByDate.SelectedDate = (DateTime)Session["RadDatePickerSubmitByDate"];
            }
            if (Session["RadDatePickerSubmitByDateTo"] != null)
            {
                RadDatePickerSubmitByDateTo.SelectedDate = (DateTime)Session["RadDatePickerSubmitByDateTo"];
            }
            // Shows the second submit-by picker only for the "><" operator.
            if (DropDownListSubmitByDate.SelectedValue == "><")
            {
                LabelSubmitByDateAnd.Visible = true;
                RadDatePickerSubmitByDateTo.Visible = true;
            }
            else
            {
                LabelSubmitByDateAnd.Visible = false;
                RadDatePickerSubmitByDateTo.Visible = false;
            }
        }

        /// <summary>
        /// Stores the operator and re-binds, but puts back the dates typed since the last Search
        /// that the rebind would overwrite from session.
        /// </summary>
        protected void DropDownListSubmitByDate_SelectedIndexChanged(object sender, EventArgs e)
        {
            Session["DropdownListSubmitByDate"] = DropDownListSubmitByDate.SelectedValue;
            DateTime? typedFrom = RadDatePickerSubmitByDate.SelectedDate;
            DateTime? typedTo = RadDatePickerSubmitByDateTo.SelectedDate;
            BindSubmitByDate();
            RadDatePickerSubmitByDate.SelectedDate = typedFrom;
            RadDatePickerSubmitByDateTo.SelectedDate = typedTo;
        }

        /// <summary>
        /// Stores the submitted-date operator and both dates, clearing a key when its picker is
        /// empty.
        /// </summary>
        private void SaveSubmittedDate()
        {
            Session["DropdownListSubmittedDate"] = DropDownListSubmittedDate.SelectedValue;
            if (RadDatePickerSubmittedDate.SelectedDate != null)
            {
                Session["RadDatePickerSubmittedDate"] = RadDatePickerSubmittedDate.SelectedDate.Value;
            }
            else
            {
                Session["RadDatePickerSubmittedDate"] = null;
            }
            if (RadDatePickerSubmittedDateTo.SelectedDate != null)
            {
                Session["RadDatePickerSubmittedDateTo"] = RadDatePickerSubmittedDateTo.SelectedDate.Value;
            }
            else
            {
                Session["RadDatePickerSubmittedDateTo"] = null;
            }
        }

        /// <summary>
        /// Resets the submitted-date operator to "=" and clears both dates in the session and on
        /// the form.
        /// </summary>
        private void ClearSubmittedDate()
        {
            Session["DropdownListSubmittedDate"] = null;
            DropDownListSubmittedDate.SelectedValue = "=";
            Session["RadDatePickerSubmittedDate"] = null;
            RadDatePickerSubmittedDate.SelectedDate = null;
            Session["RadDatePickerSubmittedDateTo"] = null;
            RadDatePickerSubmittedDateTo.SelectedDate = null;
        }

        /// <summary>
        /// Restores the operator, then both dates, then sets visibility from the restored operator.
        /// </summary>
        private void BindSubmittedDate()
        {
            if (Session["DropdownListSubmittedDate"] != null)
            {
                DropDownListSubmittedDate.SelectedValue = Session["DropdownListSubmittedDate"].ToString();
            }
            if (Session["RadDatePickerSubmittedDate"] != null)
            {
                RadDatePickerSubmittedDate.SelectedDate = (DateTime)Session["RadDatePickerSubmittedDate"];
            }
            if (Session["RadDatePickerSubmittedDateTo"] != null)
            {
                RadDatePickerSubmittedDateTo.SelectedDate = (DateTime)Session["RadDatePickerSubmittedDateTo"];
            }
            // Shows the second submitted-date picker only for "><"; a hidden to date is still read
            // by Filter.
            if (DropDownListSubmittedDate.SelectedValue == "><")
            {
                LabelSubmittedDateAnd.Visible = true;
                RadDatePickerSubmittedDateTo.Visible = true;
            }
            else
            {
                LabelSubmittedDateAnd.Visible = false;
                RadDatePickerSubmittedDateTo.Visible = false;
            }
        }

        /// <summary>
        /// Stores the operator immediately and protects the typed dates from being replaced by
        /// saved ones during the rebind.
        /// </summary>
        protected void DropDownListSubmittedDate_SelectedIndexChanged(object sender, EventArgs e)
        {
            Session["DropdownListSubmittedDate"] = DropDownListSubmittedDate.SelectedValue;
            DateTime? typedFrom = RadDatePickerSubmittedDate.SelectedDate;
            DateTime? typedTo = RadDatePickerSubmittedDateTo.SelectedDate;
            BindSubmittedDate();
            RadDatePickerSubmittedDate.SelectedDate = typedFrom;
            RadDatePickerSubmittedDateTo.SelectedDate = typedTo;
        }

        /// <summary>
        /// Stores the result-expected operator and both dates. An empty picker writes null so a
        /// stale date is dropped.
        /// </summary>
        private void SaveResultByDate()
        {
            Session["DropdownListResultByDate"] = DropDownListResultByDate.SelectedValue;
            if (RadDatePickerResultByDate.SelectedDate != null)
            {
                Session["RadDatePickerResultByDate"] = RadDatePickerResultByDate.SelectedDate.Value;
            }
            else
            {
                Session["RadDatePickerResultByDate"] = null;
            }
            if (RadDatePickerResultByDateTo.SelectedDate != null)
            {
                Session["RadDatePickerResultByDateTo"] = RadDatePickerResultByDateTo.SelectedDate.Value;
            }
            else
            {
                Session["RadDatePickerResultByDateTo"] = null;
            }
        }

        /// <summary>
        /// Resets the result-expected operator to "=" and clears both dates in the session and on
        /// the form.
        /// </summary>
        private void ClearResultByDate()
        {
            Session["DropdownListResultByDate"] = null;
            DropDownListResultByDate.SelectedValue = "=";
            Session["RadDatePickerResultByDate"] = null;
            RadDatePickerResultByDate.SelectedDate = null;
            Session["RadDatePickerResultByDateTo"] = null;
            RadDatePickerResultByDateTo.SelectedDate = null;
        }

        /// <summary>
        /// Restores the operator first so that the visibility check below uses the saved value.
        /// </summary>
        private void BindResultByDate()
        {
            if (Session["DropdownListResultByDate"] != null)
            {
                DropDownListResultByDate.SelectedValue = Session["DropdownListResultByDate"].ToString();
            }
            if (Session["RadDatePickerResultByDate"] != null)
            {
                RadDatePickerResultByDate.SelectedDate = (DateTime)Session["RadDatePickerResultByDate"];
            }
            if (Session["RadDatePickerResultByDateTo"] != null)
            {
                RadDatePickerResultByDateTo.SelectedDate = (DateTime)Session["RadDatePickerResultByDateTo"];
            }
            // The "And" label and the second picker appear only for "><".
            if (DropDownListResultByDate.SelectedValue == "><")
            {
                LabelResultByDateAnd.Visible = true;
                RadDatePickerResultByDateTo.Visible = true;
            }
            else
            {
                LabelResultByDateAnd.Visible = false;
                RadDatePickerResultByDateTo.Visible = false;
            }
        }

        /// <summary>
        /// Stores the operator at once and restores the dates typed since the last Search after
        /// BindResultByDate has overwritten them.
        /// </summary>
        protected void DropDownListResultByDate_SelectedIndexChanged(object sender, EventArgs e)
        {
            Session["DropdownListResultByDate"] = DropDownListResultByDate.SelectedValue;
            DateTime? typedFrom = RadDatePickerResultByDate.SelectedDate;
            DateTime? typedTo = RadDatePickerResultByDateTo.SelectedDate;
            BindResultByDate();
            RadDatePickerResultByDate.SelectedDate = typedFrom;
            RadDatePickerResultByDateTo.SelectedDate = typedTo;
        }

        /// <summary>
        /// Stores the result-received operator and both dates, with null where a picker is empty.
        /// </summary>
        private void SaveResultReceived()
        {
            Session["DropdownListResultReceived"] = DropDownListResultReceived.SelectedValue;
            if (RadDatePickerResultReceived.SelectedDate != null)
            {
                Session["RadDatePickerResultReceived"] = RadDatePickerResultReceived.SelectedDate.Value;
            }
            else
            {
                Session["RadDatePickerResultReceived"] = null;
            }
            if (RadDatePickerResultReceivedTo.SelectedDate != null)
            {
                Session["RadDatePickerResultReceivedTo"] = RadDatePickerResultReceivedTo.SelectedDate.Value;
            }
            else
            {
                Session["RadDatePickerResultReceivedTo"] = null;
            }
        }

        /// <summary>
        /// Resets the result-received operator to "=" and clears both dates in the session and on
        /// the form.
        /// </summary>
        private void ClearResultReceived()
        {
            Session["DropdownListResultReceived"] = null;
            DropDownListResultReceived.SelectedValue = "=";
            Session["RadDatePickerResultReceived"] = null;
            RadDatePickerResultReceived.SelectedDate = null;
            Session["RadDatePickerResultReceivedTo"] = null;
            RadDatePickerResultReceivedTo.SelectedDate = null;
        }

        /// <summary>
        /// Restores the operator, the from date and the to date, in that order, then toggles the to
        /// picker.
        /// </summary>
        private void BindResultReceived()
        {
            if (Session["DropdownListResultReceived"] != null)
            {
                DropDownListResultReceived.SelectedValue = Session["DropdownListResultReceived"].ToString();
            }
            if (Session["RadDatePickerResultReceived"] != null)
            {
                RadDatePickerResultReceived.SelectedDate = (DateTime)Session["RadDatePickerResultReceived"];
            }
            if (Session["RadDatePickerResultReceivedTo"] != null)
            {
                RadDatePickerResultReceivedTo.SelectedDate = (DateTime)Session["RadDatePickerResultReceivedTo"];
            }
            // Shows the second result-received picker only for "><".
            if (DropDownListResultReceived.SelectedValue == "><")
            {
                LabelResultReceivedAnd.Visible = true;
                RadDatePickerResultReceivedTo.Visible = true;
            }
            else
            {
                LabelResultReceivedAnd.Visible = false;
                RadDatePickerResultReceivedTo.Visible = false;
            }
        }

        /// <summary>
        /// Stores the operator immediately and re-binds for visibility, then puts back the typed
        /// dates that BindResultReceived replaced with the saved ones.
        /// </summary>
        protected void DropDownListResultReceived_SelectedIndexChanged(object sender, EventArgs e)
        {
            Session["DropdownListResultReceived"] = DropDownListResultReceived.SelectedValue;
            DateTime? typedFrom = RadDatePickerResultReceived.SelectedDate;
            DateTime? typedTo = RadDatePickerResultReceivedTo.SelectedDate;
            BindResultReceived();
            RadDatePickerResultReceived.SelectedDate = typedFrom;
            RadDatePickerResultReceivedTo.SelectedDate = typedTo;
        }
    }
}
