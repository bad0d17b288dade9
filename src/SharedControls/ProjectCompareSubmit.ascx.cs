/*
 * Drives a project comparison screen. For one selected heading it shows requirement notes, the
 * current submission, the correspondence and a preview, and it can copy an earlier response into a
 * new vendor response for that heading. Page_Load only sets up the submission panel and the
 * loading image. The work happens in ButtonAction_Click, which reads a pipe-separated command from
 * a hidden field. One command loads a heading into the child controls. The two copy commands build
 * a response from a source record. The chosen heading id lives in hdHeadingID across postbacks, so
 * a heading must be loaded before either copy command can act.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.DataProvider;
using BeldeRen.Utils;
using Convert = System.Convert;

namespace SharedControls
{
    /// <summary>
    ///  Summary description for ProjectComparisonSubmit.
    /// </summary>
    public partial class ProjectCompareSubmit : BaseUserControl
    {
        protected RadCodeBlock RadCodeBlock1;
        protected RadAjaxPanel RadAjaxPanel1;
        protected Panel PanelMain;
        protected Panel PanelSubmission;
        protected RequirementNotes RequirementNotes1;
        protected SubmissionManager SubmissionManager1;
        protected ParPreview ParPreview1;
        protected Label LabelCorrespondenceHistory;
        protected MessageHistory MessageHistory1;
        /// <summary>
        /// Holds the current heading id between postbacks. InitHeadingPreview and
        /// INITHEADINGPREVIEW write it, and InitCorrespondence and both copy commands read it.
        /// </summary>
        protected HtmlInputHidden hdHeadingID;
        protected Button ButtonAction;
        /// <summary>
        /// ButtonAction_Click reads this as "COMMAND|argument". The argument is a heading id or a
        /// source response id, depending on the command.
        /// </summary>
        protected HtmlInputHidden hdButtonAction;
        protected RadAjaxLoadingPanel RadAjaxLoadingPanel1;
        /// <summary>
        /// Loading image whose URL is switched to the page theme's skin in Page_Load.
        /// </summary>
        protected Image Image1;        

        #region Event Handler
        /// <summary>
        /// Executes on page load
        /// </summary>
        /// <param name="sender">The page</param>
        /// <param name="e">Event arguments</param>        
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request hides the panel, so on postbacks the visibility set by the
            // last heading selection is kept.
            if (!Page.IsPostBack)
            {
                PanelSubmission.Visible = false;
            }
            // With no theme, the image keeps the URL from the markup; with theme "Blue" it
            // resolves "~/RadControls/Ajax/Skins/Blue/Loading5.gif" against the application root.
            if (Page.Theme != null && Page.Theme != "")
            {
                Image1.ImageUrl = this.Page.ResolveUrl(string.Format("~/RadControls/Ajax/Skins/{0}/Loading5.gif", Page.Theme));
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Initializes message history
        /// </summary>
        private void InitCorrespondence()
        {
            // Reads the heading from hdHeadingID, so it is only meaningful after a heading has
            // been stored there.
            User user = new User(UserID);
            int iBranchItemID = Convert.ToInt32(hdHeadingID.Value);
            int iProjectID = Heading.GetProjectID(iBranchItemID);
            // Uses SimpleProjectCompare mode with the flag false, unlike InitHeadingPreview, which
            // initializes the same history in SimpleVendorView mode with true.
            MessageHistory1.Initialize(iProjectID, iBranchItemID, user.ID, user.BusinessUnit.ID, WorkingMode.SimpleProjectCompare, false, 0);
        }

        /// <summary>
        /// Initializes headings preview
        /// </summary>
        /// <param name="iHeadingID">Heading ID</param>
        public void InitHeadingPreview(int iHeadingID)
        {
            // The project lookup runs before the zero check, so it is also made for the zero
            // "skip" id.
            int iProjectID = Heading.GetProjectID(iHeadingID);
            User user = new User(UserID);
            // Stored before the zero check, so a skip resets the hidden field to "0" and the copy
            // commands then alert until a real heading is chosen.
            hdHeadingID.Value = iHeadingID.ToString();

            // the user selected "SKIP THIS ATTR" in the tree view, which sends an id of zero;
            // then the ability to select a compliance option is disabled

            if (iHeadingID == 0)
            {
                PanelSubmission.Visible = false;
                return;
            }
            else
            {
                PanelSubmission.Visible = true; 
            }

            //Initialize Requirement Notes
            RequirementNotes1.Initialize(iHeadingID, true);
            //Initialize Submision
            SubmissionManager1.Initialize(iProjectID, iHeadingID, user.UnitID, WorkingMode.SimpleProjectCompare);
            //Initialize Correspondence
            MessageHistory1.Initialize(iProjectID, iHeadingID, user.ID, user.BusinessUnit.ID, WorkingMode.SimpleVendorView, true, 0);
            //Initialize Par Preview
            ParPreview1.Initialize(iHeadingID, UserID, iProjectID, User.GetUnitID(UserID));
        }


        /// <summary>
        /// Copies the selected client responses to the vendor's response
        /// </summary>
        protected void ButtonAction_Click(object sender, EventArgs e)
        {
            // For example "COPYREPONSE2|57" gives sFuncName "COPYREPONSE2" and arrParam[1] "57". A
            // value without a pipe yields a one-element array, and any case that reads arrParam[1]
            // then throws IndexOutOfRangeException.
            string sParam = hdButtonAction.Value;

            string[] arrParam = sParam.Split('|');


            string sFuncName = arrParam[0];

            User user = new User(UserID);

            // Command names are matched exactly and case-sensitively; anything else reaches
            // default and does nothing.
            switch (sFuncName)
            {

                // Performs the same steps as InitHeadingPreview inline, using the id carried in
                // the command instead of a method argument.
                case "INITHEADINGPREVIEW":
                    {
                        // Parsing happens before the zero check, so a non-numeric argument throws
                        // here rather than reaching the string comparison below.
                        int iIndex = Convert.ToInt32(arrParam[1]);

                        int iProjectID = Heading.GetProjectID(iIndex);

                        User user2 = new User(UserID);

                        hdHeadingID.Value = arrParam[1];

                        // the user selected "SKIP THIS ATTR" in the tree view, which sends an id of zero;
                        // then the ability to select a compliance option is disabled

                        if (arrParam[1].ToString() == "0")
                        {
                            PanelSubmission.Visible = false;
                            return;
                        }
                        else
                        {
                            PanelSubmission.Visible = true;
                        }




                        //Initialize Requirement Notes
                        RequirementNotes1.Initialize(iIndex, true);//Initialize Submision
                        SubmissionManager1.Initialize(iProjectID, iIndex, user2.UnitID, WorkingMode.SimpleProjectCompare);
                        //Initialize Correspondence
                        MessageHistory1.Initialize(iProjectID, iIndex, user2.ID, user2.BusinessUnit.ID, WorkingMode.SimpleVendorView, true, 0);
                        //Initialize Par Preview
                        ParPreview1.Initialize(iIndex, UserID, iProjectID, User.GetUnitID(UserID));
                    }
                    break;

                // Copies from a ResponseHistory record whose id is the command argument.
                case "COPYREPONSE":
                    {
                        int iHeadingID = Convert.ToInt32(hdHeadingID.Value);

                        // Guards against no heading being selected, including after a "skip"
                        // stored "0"; the alert text comes from the control's local resources.
                        if (iHeadingID <= 0)
                        {

                            Page.ClientScript.RegisterStartupScript(this.GetType(), "AlertSelectItem", string.Format("alert('{0}'); ", GetLocalResourceObject("LabelSelectItem").ToString()), true);
                            return;
                        }
                        int iProjectID = Heading.GetProjectID(iHeadingID);
                        int iResponseHistoryID = Convert.ToInt32(arrParam[1]);


                        Heading oHeading = new Heading(iHeadingID, UserID);
                        ResponseHistory oClientResponse = new ResponseHistory(iResponseHistoryID);
                        // Loads the existing vendor responses for this heading and the user's
                        // unit. Add then appends a new one, so each copy creates another option
                        // and never overwrites an existing response.
                        Responses oVendorResponses = new Responses(iProjectID, iHeadingID, user.UnitID, true, UserID);

                        //add other vendor response for multiple options
                        Response oVendorResponse = oVendorResponses.Add();

                        // The count includes the option just added, so a count above one means the
                        // heading already had a response.
                        if (oVendorResponses.Count > 1) // if has consolidated par, show alert
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "OptionAdded", string.Format("alert('{0}'); ", GetLocalResourceObject("OptionAdded").ToString()), true);

                        oVendorResponse.ProjectID = iProjectID;
                        oVendorResponse.HeadingID = iHeadingID;
                        oVendorResponse.Score = oClientResponse.Score;


                        // Price data is copied only when the heading asks for a vendor price and
                        // has a nonzero unit. Units always come from the heading, not from the
                        // source response.
                        if (oHeading.VendorPriceReq && oHeading.Unit != 0)
                        {
                            oVendorResponse.Units = oHeading.Unit;
                            oVendorResponse.LocalCostComponent = oClientResponse.LocalCostComponent;


                            // Only when the project supports foreign currency is the currency
                            // considered at all.
                            if (Project.GetIsForeignCurrencySupported(iProjectID))
                            {
                                // The source currency is accepted only if it is the project's own
                                // currency or one of its additional currencies. Otherwise currency
                                // and foreign component stay unset and an alert is shown, while
                                // the local cost above is still copied.
                                if (Project.GetCurrencyID(oVendorResponse.ProjectID) == oClientResponse.CurrencyID ||
                                    Currency.GetIsAdditionalCurrency(oVendorResponse.ProjectID, oClientResponse.CurrencyID))
                                {
                                    oVendorResponse.CurrencyID = oClientResponse.CurrencyID;
                                    oVendorResponse.ForeignCurrencyComponent = oClientResponse.ForeignCurrencyComponent;
                                }
                                else
                                {
                                    Page.ClientScript.RegisterStartupScript(this.GetType(), "CurrencyMissmatch", string.Format("alert('{0}'); ", GetLocalResourceObject("CurrencyMissmatch").ToString()), true);
                                }
                            }

                            // When vendors may edit units and the source used a different unit
                            // count, the copy carries the heading's units, so the user is told to
                            // adjust them manually.
                            if (oHeading.AllowVendorUnitEdit && oClientResponse.Units != oHeading.Unit)
                                Page.ClientScript.RegisterStartupScript(this.GetType(), "ManuallyUpdateUnits", string.Format("alert('{0}'); ", GetLocalResourceObject("ManuallyUpdateUnits").ToString()), true);

                        }
                        // Compliance is copied only when selection is required and the source has
                        // a nonzero compliance id; otherwise the new response keeps its default.
                        if (oHeading.ComplianceSelectRequired && oClientResponse.ComplianceID != 0) //allow alter selection
                            oVendorResponse.ComplianceID = oClientResponse.ComplianceID;


                        //Response Are not required in COMPARE or SORTED VIEWS!
                        if (oHeading.ResponseRequired || oHeading.ResponseAllowed || (oHeading.ComplianceSelectRequired && oClientResponse.ComplianceID == 2)) // need a response
                        {
                            oVendorResponse.Text = oClientResponse.Text;
                            // Attachments are attached to the new response's ID taken from the
                            // added vendor response.
                            oClientResponse.ResponseAttachments.CopyToResponse(oVendorResponse.ID);
                        }

                        oVendorResponse.VendorID = oClientResponse.VendorID;
                        oVendorResponse.ClassID = oClientResponse.ClassID;
                        oVendorResponse.UpdateUserID = UserID;
                        oVendorResponse.UpdateTime = Globals.TimeZoneOffSet;

                        //Inialize Submission Manager
                        SubmissionManager1.Initialize(iProjectID, iHeadingID, user.UnitID, WorkingMode.SimpleProjectCompare);

                        // Raises the client-side OnSubmissionAdded event through EventManager once
                        // the page returns.
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "OnSubmissionAdded", "EventManager.RaiseEvent('OnSubmissionAdded',null); ", true);
                    }
                    break;

                // there are two copy functions: the old style copies from the response history,
                // the new style copies from the heading responses
                case "COPYREPONSE2":
                    {
                        // Follows the same steps as COPYREPONSE, except the source is a Response
                        // loaded by the argument id and the alert key is "LabelSelectItem".
                        int iHeadingID = Convert.ToInt32(hdHeadingID.Value);

                        if (iHeadingID <= 0)
                        {

                            Page.ClientScript.RegisterStartupScript(this.GetType(), "LabelSelectItem", string.Format("alert('{0}'); ", GetLocalResourceObject("LabelSelectItem").ToString()), true);
                            return;
                        }
                        int iProjectID = Heading.GetProjectID(iHeadingID);



                        int iResponseID = Convert.ToInt32(arrParam[1]);

                        Heading oHeading = new Heading(iHeadingID, UserID);
                        Response oClientResponse = new Response(iResponseID);
                        // As in the other copy, Add creates a new option for this heading and unit
                        // rather than replacing one.
                        Responses oVendorResponses = new Responses(iProjectID, iHeadingID, user.UnitID, true, UserID);

                        //add other vendor response for multiple options
                        Response oVendorResponse = oVendorResponses.Add();

                        if (oVendorResponses.Count > 1) // if has consolidated par, show alert
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "OptionAdded", string.Format("alert('{0}'); ", GetLocalResourceObject("OptionAdded").ToString()), true);

                        oVendorResponse.ProjectID = iProjectID;
                        oVendorResponse.HeadingID = iHeadingID;
                        oVendorResponse.Score = oClientResponse.Score;
                        // Same price, unit and currency rules as the history-based copy.
                        if (oHeading.VendorPriceReq && oHeading.Unit != 0)
                        {
                            oVendorResponse.Units = oHeading.Unit;
                            oVendorResponse.LocalCostComponent = oClientResponse.LocalCostComponent;


                            if (Project.GetIsForeignCurrencySupported(iProjectID))
                            {
                                if (Project.GetCurrencyID(oVendorResponse.ProjectID) == oClientResponse.CurrencyID ||
                                    Currency.GetIsAdditionalCurrency(oVendorResponse.ProjectID, oClientResponse.CurrencyID))
                                {
                                    oVendorResponse.CurrencyID = oClientResponse.CurrencyID;
                                    oVendorResponse.ForeignCurrencyComponent = oClientResponse.ForeignCurrencyComponent;
                                }
                                else
                                {
                                    Page.ClientScript.RegisterStartupScript(this.GetType(), "CurrencyMissmatch", string.Format("alert('{0}'); ", GetLocalResourceObject("CurrencyMissmatch").ToString()), true);
                                }
                            }

                            if (oHeading.AllowVendorUnitEdit && oClientResponse.Units != oHeading.Unit)
                                Page.ClientScript.RegisterStartupScript(this.GetType(), "ManuallyUpdateUnits", string.Format("alert('{0}'); ", GetLocalResourceObject("ManuallyUpdateUnits").ToString()), true);
                        }
                        // Compliance id 0 in the source leaves the new response's compliance
                        // untouched.
                        if (oHeading.ComplianceSelectRequired && oClientResponse.ComplianceID != 0) //allow alter selection
                            oVendorResponse.ComplianceID = oClientResponse.ComplianceID;


                        //Response Are not required in COMPARE or SORTED VIEWS!
                        if (oHeading.ResponseRequired || oHeading.ResponseAllowed || (oHeading.ComplianceSelectRequired && oClientResponse.ComplianceID == 2)) // need a response
                        {
                            oVendorResponse.Text = oClientResponse.Text;
                            oClientResponse.ResponseAttachments.CopyToResponse(oVendorResponse.ID);
                        }

                        oVendorResponse.VendorID = oClientResponse.VendorID;
                        oVendorResponse.ClassID = oClientResponse.ClassID;
                        oVendorResponse.UpdateUserID = UserID;
                        oVendorResponse.UpdateTime = Globals.TimeZoneOffSet;

                        //Inialize Submission Manager
                        SubmissionManager1.Initialize(iProjectID, iHeadingID, user.UnitID, WorkingMode.SimpleProjectCompare);

                        // Notifies client scripts that a submission was added, as after the
                        // history-based copy.
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "OnSubmissionAdded", "EventManager.RaiseEvent('OnSubmissionAdded',null); ", true);
                    }
                    break;

                // Unrecognized commands are ignored without feedback.
                default:
                    break;
            }
        }
        #endregion
    }
}
