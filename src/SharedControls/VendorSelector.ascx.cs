/*
 * Fills a vendor drop-down for a project, choosing which vendor units appear by the project's
 * approval status and a show-all checkbox, and labels each unit with its bid submission status.
 * The selection is kept both in the SelectedVendorID session entry and in hdSelectedVendorID, and
 * changes raise SelectionChanged for the host. Initialize stores the project and options in hidden
 * fields, then calls BindVendorList before SetListStatus and, in the document overload, before
 * ValidateList, because both walk the bound items. ValidateList colours each vendor by whether a
 * document validates against it and records those styles in hdValidationResult, which Page_Load
 * replays on postback because ListItem attributes are not kept in view state.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BeldeRen;
using BeldeRen.Utils;

namespace SharedControls
{
    public class VendorSelector : BaseUserControl
    {
        protected System.Web.UI.WebControls.Panel PanelShowVendorSelection;
        protected System.Web.UI.WebControls.CheckBox CheckBoxShowAll;
        protected System.Web.UI.WebControls.Label lblSelectVendor;
        protected System.Web.UI.WebControls.DropDownList dlVendor;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
        /// <summary>
        /// Holds showTPI as "True" or "False" so the checkbox handler can rebind with the same
        /// option.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdShowTPI;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSelectedVendorID;
        /// <summary>
        /// Serialised styles, one "value$attribute$attributeValue|" entry per validated vendor, for
        /// example "12$style$color:red|15$style$background-color:white|".
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdValidationResult;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdIsCorrespondence;
        /// <summary>
        /// Set to "true" by the strType overload of Initialize so that BindVendorList appends the
        /// internal company entry.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdIsAttachment;
        /// <summary>
        /// Written only by the document overload of Initialize in this code; the checkbox handler
        /// validates only when it is non-zero.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdDocumentID;

        /// <summary>
        /// Raised after the user picks another vendor or toggles the checkbox; the args are built
        /// without setting any values, so handlers read the selection from the control or the
        /// session.
        /// </summary>
        public event OnChangeEventHandler SelectionChanged;

        /// <summary>
        /// Checks for subscribers because invoking a null event field would throw.
        /// </summary>
        protected virtual void OnSelectionChanged(ChangeEventArgs e)
        {
            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Runs on every postback before control events and reapplies the stored styles to the
        /// items the drop-down restored from view state.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (this.Page.IsPostBack)
            {
                this.RevalidateList();
            }
        }

        private void RevalidateList()
        {
            // The trailing '|' leaves an empty last entry; each other entry splits on '$' into the
            // item value, the attribute name and the attribute value.
            string[] validationList = this.hdValidationResult.Value.Split('|');
            foreach (string item in validationList)
            {
                string[] values = item.Split('$');
                foreach (ListItem list in this.dlVendor.Items)
                {
                    if (list.Value == values[0])
                    {
                        list.Attributes.Add(values[1], values[2]);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Document overload: besides binding and status labels, it validates every vendor against
        /// the given document and wires the client onChange to raise OnSelectedVendorChange.
        /// </summary>
        public void Initialize(int iProjectID, string LabelText, int iDocumentID, bool showTPI)
        {
            this.hdShowTPI.Value = showTPI.ToString();

            // The show-all default is computed only while the session has no value: true only when
            // no approval is needed and the project has no shortlisted vendor units, false
            // otherwise.
            if (this.Session["ShowAllVendors"] == null)
            {
                if (Project.GetApprovalStatus(iProjectID) == BeldeRen.ApprovalStatus.NoApprovalNeeded)
                {
                    UnitProjectLinkList uplList = new UnitProjectLinkList(this.UserID, iProjectID, false);
                    uplList.LoadShortlistedVendorUnitsByProject();
                    if (uplList.Count == 0)
                    {
                        this.Session["ShowAllvendors"] = true;
                    }
                    else
                    {
                        this.Session["ShowAllvendors"] = false;
                    }
                }
                else
                {
                    this.Session["ShowAllvendors"] = false;
                }
            }

            this.CheckBoxShowAll.Checked = Convert.ToBoolean(this.Session["ShowAllVendors"]);
            // The checkbox is hidden for approval statuses that order before NoApprovalNeeded in
            // the enum.
            if (Project.GetApprovalStatus(iProjectID) < BeldeRen.ApprovalStatus.NoApprovalNeeded)
            {
                this.CheckBoxShowAll.Visible = false;
            }

            this.hdProjectID.Value = iProjectID.ToString();
            this.hdDocumentID.Value = iDocumentID.ToString();
            // The hidden selection resets to "0" on every call, while the session value is seeded
            // with "0" only when absent, so a vendor chosen earlier in the session is reapplied by
            // BindVendorList if it is still listed.
            this.hdSelectedVendorID.Value = "0";
            if (this.Session["SelectedVendorID"] == null)
            {
                this.Session["SelectedVendorID"] = this.hdSelectedVendorID.Value;
            }
            this.lblSelectVendor.Text = LabelText;
            this.BindVendorList(showTPI);
            this.ValidateList();
            this.SetListStatus();
            this.dlVendor.Attributes.Add("onChange", "EventManager.RaiseEvent('OnSelectedVendorChange',[this.value])");
        }

        /// <summary>
        /// Same setup without document validation; here the client onChange raises
        /// OnSelectedPricingVendorChange.
        /// </summary>
        public void Initialize(int iProjectID, string LabelText, bool showTPI = false)
        {
            this.hdShowTPI.Value = showTPI.ToString();

            if (this.Session["ShowAllVendors"] == null)
            {
                if (Project.GetApprovalStatus(iProjectID) == BeldeRen.ApprovalStatus.NoApprovalNeeded)
                {
                    UnitProjectLinkList uplList = new UnitProjectLinkList(this.UserID, iProjectID, false);
                    uplList.LoadShortlistedVendorUnitsByProject();
                    if (uplList.Count == 0)
                    {
                        this.Session["ShowAllvendors"] = true;
                    }
                    else
                    {
                        this.Session["ShowAllvendors"] = false;
                    }
                }
                else
                {
                    this.Session["ShowAllvendors"] = false;
                }
            }

            this.CheckBoxShowAll.Checked = Convert.ToBoolean(this.Session["ShowAllVendors"]);
            if (Project.GetApprovalStatus(iProjectID) < BeldeRen.ApprovalStatus.NoApprovalNeeded)
            {
                this.CheckBoxShowAll.Visible = false;
            }
            this.hdProjectID.Value = iProjectID.ToString();
            this.hdSelectedVendorID.Value = "0";
            if (this.Session["SelectedVendorID"] == null)
            {
                this.Session["SelectedVendorID"] = this.hdSelectedVendorID.Value;
            }
            this.lblSelectVendor.Text = LabelText;

            this.BindVendorList(showTPI);
            this.SetListStatus();
            this.dlVendor.Attributes.Add("onChange", "EventManager.RaiseEvent('OnSelectedPricingVendorChange',[this.value])");
        }

        /// <summary>
        /// "ATTACHMENT" or "CORRESPONDENCE" marks the control so BindVendorList appends the
        /// internal company entry; any other strType leaves both flags untouched. This overload
        /// adds no client onChange handler.
        /// </summary>
        public void Initialize(int iProjectID, string LabelText, string strType, bool showTPI)
        {
            switch (strType)
            {
                case "ATTACHMENT":
                    this.hdIsAttachment.Value = "true";
                    break;
                case "CORRESPONDENCE":
                    this.hdIsCorrespondence.Value = "true";
                    break;
            }

            this.hdShowTPI.Value = showTPI.ToString();

            if (this.Session["ShowAllVendors"] == null)
            {
                if (Project.GetApprovalStatus(iProjectID) == BeldeRen.ApprovalStatus.NoApprovalNeeded)
                {
                    UnitProjectLinkList uplList = new UnitProjectLinkList(this.UserID, iProjectID, false);
                    uplList.LoadShortlistedVendorUnitsByProject();
                    if (uplList.Count == 0)
                    {
                        this.Session["ShowAllvendors"] = true;
                    }
                    else
                    {
                        this.Session["ShowAllvendors"] = false;
                    }
                }
                else
                {
                    this.Session["ShowAllvendors"] = false;
                }
            }

            this.CheckBoxShowAll.Checked = Convert.ToBoolean(this.Session["ShowAllVendors"]);
            if (Project.GetApprovalStatus(iProjectID) < BeldeRen.ApprovalStatus.NoApprovalNeeded)
            {
                this.CheckBoxShowAll.Visible = false;
            }
            this.hdProjectID.Value = iProjectID.ToString();
            this.hdSelectedVendorID.Value = "0";
            if (this.Session["SelectedVendorID"] == null)
            {
                this.Session["SelectedVendorID"] = this.hdSelectedVendorID.Value;
            }

            User currentUser = new User(this.UserID, string.Empty);
            Project oProject = new Project(iProjectID, string.Empty);

            this.lblSelectVendor.Text = LabelText;
            this.BindVendorList(showTPI);
            this.SetListStatus();
        }

        /// <summary>
        /// Appends an item with value "1" after the bound vendors, whose text is the company name
        /// followed by the internal label.
        /// </summary>
        private void SetAttachmentUser()
        {
            if (Convert.ToBoolean(this.hdIsAttachment.Value))
            {
                CheckDBStruct _CheckDB = new CheckDBStruct(2, "");
                ListItem listItem = new ListItem(_CheckDB.CompanyName + " " + this.GetLocalResourceObject("LabelInternal").ToString(), "1");
                this.dlVendor.Items.Insert(this.dlVendor.Items.Count, listItem);
            }
        }

        /// <summary>
        /// Works like SetAttachmentUser but is driven by the correspondence flag; if both flags are
        /// set, the entry appears twice.
        /// </summary>
        private void SetCorrespondUser()
        {
            if (Convert.ToBoolean(this.hdIsCorrespondence.Value))
            {
                CheckDBStruct _CheckDB = new CheckDBStruct(2, "");
                ListItem listItem = new ListItem(_CheckDB.CompanyName + " " + GetLocalResourceObject("LabelInternal").ToString(), "1");
                this.dlVendor.Items.Insert(this.dlVendor.Items.Count, listItem);
            }
        }

        /// <summary>
        /// Rebuilds hdValidationResult from scratch. Every item except the "0" placeholder is
        /// styled red when DoValidation fails and white when it passes, and both the live attribute
        /// and the stored entry are written so the colour survives postbacks.
        /// </summary>
        private void ValidateList()
        {
            this.hdValidationResult.Value = "";
            int i;
            Project oProject = new Project(Convert.ToInt32(this.hdProjectID.Value), UserID);
            for (i = 0; i < this.dlVendor.Items.Count; i++)
            {
                if (this.dlVendor.Items[i].Value != "0")
                {
                    Document oDocument = new Document(Convert.ToInt32(this.hdDocumentID.Value),
                            this.UserID, Convert.ToInt32(this.hdProjectID.Value),
                            Convert.ToInt32(this.dlVendor.Items[i].Value));
                    if (!this.DoValidation(oDocument, oProject, Convert.ToInt32(this.dlVendor.Items[i].Value)))
                    {
                        this.hdValidationResult.Value += string.Format("{0}$style$color:red|", this.dlVendor.Items[i].Value);
                        this.dlVendor.Items[i].Attributes.Add("style", "color:red");
                    }
                    else
                    {
                        this.hdValidationResult.Value += string.Format("{0}$style$background-color:white|", this.dlVendor.Items[i].Value);
                        this.dlVendor.Items[i].Attributes.Add("style", "background-color:white");
                    }
                }
            }
        }

        /// <summary>
        /// Replaces each vendor item's text with the business name followed by the
        /// GetSubmissionString result in parentheses, matching items to the project's vendor units
        /// by UnitID. The "0" placeholder and items with no matching unit keep their text.
        /// </summary>
        private void SetListStatus()
        {
            int j;
            UnitProjectLinkList UPRLList = new UnitProjectLinkList(this.UserID, Convert.ToInt32(this.hdProjectID.Value), false);
            UPRLList.LoadVendorUnitsByProject();

            for (j = 0; j < this.dlVendor.Items.Count; j++)
            {
                foreach(UnitProjectLink oUnitProjectLink in UPRLList)
                {
                    if (this.dlVendor.Items[j].Value != "0" && Convert.ToInt32(this.dlVendor.Items[j].Value) == oUnitProjectLink.UnitID)
                    {
                        this.dlVendor.Items[j].Text =
                        string.Format("{0} ({1})", oUnitProjectLink.BusinessName, this.GetSubmissionString(oUnitProjectLink));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the submission status to its local resource label; a status outside the listed
        /// cases gives an empty string before the third-party rule applies. For an inspecting unit,
        /// NoSubmission is replaced by the third-party label, and any other status gets the "and
        /// third party" label appended.
        /// </summary>
        public string GetSubmissionString(UnitProjectLink UPL)
        {
            string submissionString = "";

            switch (UPL.SubmissionStatus)
            {
                case BidSubmissionStatus.NoSubmission:
                    submissionString = this.GetLocalResourceObject("LabelNoSubmission").ToString();
                    break;
                case BidSubmissionStatus.BidSubmitted:
                    submissionString = this.GetLocalResourceObject("LabelBidSubmitted").ToString();
                    break;
                case BidSubmissionStatus.NoBidSubmitted:
                    submissionString = this.GetLocalResourceObject("LabemNoBidSubmitted").ToString();
                    break;
                case BidSubmissionStatus.ShortlistedVendor:
                    submissionString = this.GetLocalResourceObject("LabelShortlistedVendor").ToString();
                    break;
                case BidSubmissionStatus.UnsuccessfulBidder:
                    submissionString = this.GetLocalResourceObject("LabelUnsuccessfulBidder").ToString();
                    break;
                case BidSubmissionStatus.AwardedVendor:
                    submissionString = this.GetLocalResourceObject("LabelAwardedVendor").ToString();
                    break;
            }

            if (UPL.isInspect && UPL.SubmissionStatus == BidSubmissionStatus.NoSubmission)
            {
                submissionString = this.GetLocalResourceObject("LabelThirdParty").ToString();
            }
            else if (UPL.isInspect)
            {
                submissionString += this.GetLocalResourceObject("LabelAndThirdParty").ToString();
            }

            return submissionString;
        }

        /// <summary>
        /// Chooses the validation stage from the project's approval status and validates the
        /// document with the vendor set as its selected unit. Invitee-approval statuses use Draft,
        /// NoApprovalNeeded and ApprovalOfInviteesDone use Initiation, and bid-request statuses
        /// combine the PreBidConference and Award flags. In the bid-request statuses only the
        /// project's own vendor or a TPI unit is checked; skipped vendors and any other status
        /// count as valid.
        /// </summary>
        private bool DoValidation(Document oDocument, Project oProject, int iVendorID)
        {
            User currentUser = new User(this.UserID, string.Empty);

            bool result = true;

            switch (oProject.ApprovalStatus)
            {
                case BeldeRen.ApprovalStatus.ApprovalOfInviteesRequested:
                case BeldeRen.ApprovalStatus.ApprovalOfInviteesRejected:
                case BeldeRen.ApprovalStatus.ApprovalOfInviteesAccepted:
                case BeldeRen.ApprovalStatus.ApprovalOfInviteesAutoApproved:
                    oDocument.SelectedVendorUnitID = iVendorID;
                    if (oDocument.GetValidation(ValidateOption.Draft) != ValidateError.NoError)
                    {
                        result = false;
                    }
                    break;
                case BeldeRen.ApprovalStatus.NoApprovalNeeded:
                case BeldeRen.ApprovalStatus.ApprovalOfInviteesDone:
                    oDocument.SelectedVendorUnitID = iVendorID;
                    if (oDocument.GetValidation(ValidateOption.Initiation) != ValidateError.NoError)
                    {
                        result = false;
                    }
                    break;
                case BeldeRen.ApprovalStatus.BidRequestApprovalRequested:
                case BeldeRen.ApprovalStatus.BidRequestApprovalAccepted:
                case BeldeRen.ApprovalStatus.BidRequestApprovalRejected:
                    if (iVendorID == oProject.VendorUnitID || BusinessUnit.isTPIUnit(oProject.ID, iVendorID))
                    {
                        oDocument.SelectedVendorUnitID = iVendorID;
                        if (oDocument.GetValidation(ValidateOption.PreBidConference |
                                ValidateOption.Award) != ValidateError.NoError)
                        {
                            result = false;
                        }
                    }

                    break;
            }

            return result;
        }

        protected void dlVendor_OnDataBound(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Loads the project's vendor units and shapes the list by approval status. Invitee stages
        /// list all units. NoApprovalNeeded and ApprovalOfInviteesDone drop no-bids and, unless
        /// show-all is checked, units that are not shortlisted. Bid-request stages drop no-bids,
        /// drop unsuccessful units unless show-all is checked, and apply FilterNoBidsAndTPI unless
        /// showTPI is set.
        /// </summary>
        private void BindVendorList(bool showTPI)
        {
            UnitProjectLinkList oUnitLinkList = new UnitProjectLinkList(UserID, Convert.ToInt32(hdProjectID.Value), false);
            oUnitLinkList.LoadVendorUnitsByProject();

            Project oProject = new Project(Convert.ToInt32(this.hdProjectID.Value), this.UserID);
            switch (oProject.ApprovalStatus)
            {
                case BeldeRen.ApprovalStatus.ApprovalOfInviteesRequested:
                case BeldeRen.ApprovalStatus.ApprovalOfInviteesRejected:
                case BeldeRen.ApprovalStatus.ApprovalOfInviteesAccepted:
                case BeldeRen.ApprovalStatus.ApprovalOfInviteesAutoApproved:
                    oUnitLinkList.SortField = "BusinessName";
                    oUnitLinkList.Sort();
                    dlVendor.DataSource = oUnitLinkList;
                    dlVendor.DataValueField = "UnitID";
                    dlVendor.DataTextField = "BusinessName";
                    dlVendor.DataBind();

                    // When units are present, a "0" placeholder goes on top; a session selection
                    // is restored only if it is still in the filtered list, otherwise the session
                    // takes the drop-down's current value.
                    if (oUnitLinkList.Count != 0)
                    {
                        dlVendor.Items.Insert(0, new ListItem(this.GetLocalResourceObject("dlVendorResource1.Item.Default").ToString(), "0"));
                        if (this.Session["SelectedVendorID"] != null && this.IsValidSelection(Convert.ToInt32(this.Session["SelectedVendorID"]), oUnitLinkList))
                        {
                            this.dlVendor.SelectedValue = this.Session["SelectedVendorID"].ToString();
                        }
                        else
                        {
                            this.Session["SelectedVendorID"] = this.dlVendor.SelectedValue;
                        }
                        this.hdSelectedVendorID.Value = dlVendor.SelectedValue;
                    }
                    else
                    {
                        // With no units, the only item is the placeholder text carrying the
                        // current user's own unit ID, and that ID becomes the selection.
                        User oUser = new User(this.UserID, string.Empty);
                        this.hdSelectedVendorID.Value = oUser.UnitID.ToString();
                        this.Session["SelectedVendorID"] = oUser.UnitID.ToString();
                        dlVendor.Items.Insert(0, new ListItem(this.GetLocalResourceObject("dlVendorResource1.Item.Default").ToString(), oUser.UnitID.ToString()));
                    }
                    break;
                case BeldeRen.ApprovalStatus.NoApprovalNeeded:
                case BeldeRen.ApprovalStatus.ApprovalOfInviteesDone:
                    oUnitLinkList.FilterNoBids();

                    if (!this.CheckBoxShowAll.Checked)
                    {
                        oUnitLinkList.FilterNotShortlisted();
                    }

                    oUnitLinkList.SortField = "BusinessName";
                    oUnitLinkList.Sort();
                    dlVendor.DataSource = oUnitLinkList;
                    dlVendor.DataValueField = "UnitID";
                    dlVendor.DataTextField = "BusinessName";
                    dlVendor.DataBind();

                    if (oUnitLinkList.Count != 0)
                    {
                        // Same placeholder and restore rule as the invitee stages, applied to the
                        // filtered list.
                        dlVendor.Items.Insert(0, new ListItem(this.GetLocalResourceObject("dlVendorResource1.Item.Default").ToString(), "0"));
                        if (this.Session["SelectedVendorID"] != null && this.IsValidSelection(Convert.ToInt32(this.Session["SelectedVendorID"]), oUnitLinkList))
                        {
                            this.dlVendor.SelectedValue = this.Session["SelectedVendorID"].ToString();
                        }
                        else
                        {
                            Session["SelectedVendorID"] = dlVendor.SelectedValue;
                        }
                        this.hdSelectedVendorID.Value = this.dlVendor.SelectedValue;
                    }
                    else
                    {
                        User oUser = new User(UserID, string.Empty);
                        dlVendor.Items.Insert(0, new ListItem(this.GetLocalResourceObject("dlVendorResource1.Item.Default").ToString(), oUser.UnitID.ToString()));
                        this.hdSelectedVendorID.Value = oUser.UnitID.ToString();
                        Session["SelectedVendorID"] = oUser.UnitID.ToString();
                    }
                    break;
                case BeldeRen.ApprovalStatus.BidRequestApprovalRequested:
                case BeldeRen.ApprovalStatus.BidRequestApprovalAccepted:
                case BeldeRen.ApprovalStatus.BidRequestApprovalRejected:
                    oUnitLinkList.FilterNoBids();

                    if (!this.CheckBoxShowAll.Checked)
                    {
                        oUnitLinkList.FilterUnsuccessful();
                    }

                    if (!showTPI)
                    {
                        oUnitLinkList.FilterNoBidsAndTPI();
                    }

                    oUnitLinkList.SortField = "BusinessName";
                    oUnitLinkList.Sort();
                    dlVendor.DataSource = oUnitLinkList;
                    dlVendor.DataValueField = "UnitID";
                    dlVendor.DataTextField = "BusinessName";
                    dlVendor.DataBind();

                    // Bid-request stages get no placeholder: an empty list gets the project's
                    // vendor unit as its only item, and without a valid session selection that
                    // vendor becomes the selection.
                    BusinessUnit oBusinessUnit = new BusinessUnit(oProject.VendorUnitID, string.Empty);
                    if (dlVendor.Items.Count == 0)
                    {
                        dlVendor.Items.Add(new ListItem(oBusinessUnit.Name, oBusinessUnit.ID.ToString()));
                    }

                    if (this.Session["SelectedVendorID"] != null && this.IsValidSelection(Convert.ToInt32(this.Session["SelectedVendorID"]), oUnitLinkList))
                    {
                        dlVendor.SelectedValue = this.Session["SelectedVendorID"].ToString();
                    }
                    else
                    {
                        this.dlVendor.SelectedValue = oProject.VendorUnitID.ToString();
                        Session["SelectedVendorID"] = this.dlVendor.SelectedValue;
                    }
                    this.hdSelectedVendorID.Value = this.dlVendor.SelectedValue;
                    break;
            }

            // The internal company entry is appended after the selection is decided, so it never
            // becomes the default selection.
            this.SetAttachmentUser();

            this.SetCorrespondUser();
        }

        /// <summary>
        /// Linear searches by ID over different collections; each returns true on the first match
        /// and false for an empty collection.
        /// </summary>
        private bool IsValidSelection(int iSelectedID, BusinessUnits bList)
        {
            foreach (BusinessUnit oUnit in bList)
            {
                if (oUnit.ID == iSelectedID)
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsValidSelection(int iSelectedID, UnitProjectLinkList UPRL)
        {
            foreach (UnitProjectLink UPL in UPRL)
            {
                if (UPL.UnitID == iSelectedID)
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsValidSelection(int iSelectedID, UserProjectRoleLinkList UPRL)
        {
            foreach (UserProjectRoleLink UPL in UPRL)
            {
                if (UPL.BusinessID == iSelectedID)
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsValidSelection(int iSelectedID, UserProjectRoleLinkHistories UPRLH)
        {
            foreach (UserProjectRoleLinkHistory UPRLHistory in UPRLH)
            {
                if (UPRLHistory.BusinessID == iSelectedID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Saves the choice to the session and the hidden field before notifying, so handlers and
        /// later Initialize calls see the new vendor.
        /// </summary>
        protected void dlVendor_SelectedIndexChanged1(object sender, System.EventArgs e)
        {
            this.Session["SelectedVendorID"] = this.dlVendor.SelectedValue;

            this.hdSelectedVendorID.Value = this.dlVendor.SelectedValue;

            this.OnSelectionChanged(new ChangeEventArgs());
        }

        /// <summary>
        /// Stores the choice for the session, rebinds with the saved showTPI, revalidates only when
        /// a document ID was given, refreshes the status labels and then notifies. Binding must
        /// come first because the later steps walk the new items.
        /// </summary>
        protected void CheckBoxShowAll_CheckedChanged(object sender, System.EventArgs e)
        {
            this.Session["ShowAllVendors"] = this.CheckBoxShowAll.Checked;

            BindVendorList(Convert.ToBoolean(hdShowTPI.Value));

            if (Convert.ToInt32(this.hdDocumentID.Value) != 0)
            {
                ValidateList();
            }

            this.SetListStatus();

            this.OnSelectionChanged(new ChangeEventArgs());
        }
    }
}
