/*
 * Exposes a heading's columns and related data. Most properties read or write a column of the
 * HEADING row through the base-class helpers UpdateField and Get*Property, keyed by the heading's
 * ID. Derived read-only properties follow foreign keys to other tables: USER for names, PROJECT
 * then CURRENCY for the symbol, UOM for the unit name. The Responses collection is cached in
 * m_Responses and filtered by m_UnitID, which SelectedVendorUnitID sets. The static helpers work
 * together: AddHeadingContent creates paragraph content, attaches it and then calls
 * SetDefaultSettings, which copies document defaults onto the heading. GetPricingTotal sums vendor
 * response prices across a heading's priced subheadings.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using BeldeRen.Utils;
using BeldeRen;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
    public partial class Heading : BaseObject
    {
        public int ParentID
        {
            set { UpdateField("PARENT_ID", "HEADING", value); }
            get { return GetIntProperty("PARENT_ID", "HEADING"); }
        }

        public string HeadingPrefix
        {
            set { UpdateField("HEADING_PREFIX", "HEADING", value, false); }
            get { return GetStringProperty("HEADING_PREFIX", "HEADING"); }
        }

        public int ProjectID
        {
            set { UpdateField("PROJECT_ID", "HEADING", value); }
            get { return GetIntProperty("PROJECT_ID", "HEADING"); }
        }

        public DateTime UpDateTime
        {
            get
            {
                return GetDateProperty("UPDATE_TIME", "HEADING");
            }
            set
            {
                SetDate("UPDATE_TIME", "HEADING", value);
            }
        }
        public string UpdateUserName
        {
            get
            {
                // The full name is the FIRSTNAME and LASTNAME of the USER row whose ID is
                // UpdateUserID, joined by one space. UpdateUserID is read once for each lookup.
                return GetStringProperty("FIRSTNAME", "USER", UpdateUserID) + " " + GetStringProperty("LASTNAME", "USER", UpdateUserID);
            }
        }

        public string UpdatedDate
        {
            get
            {
                string UpDate = "";
                SqlCommand SQLCmd = new SqlCommand();
                SQLCmd.Connection = new SqlConnection();
                SQLCmd.Connection.ConnectionString = Globals.ConnectionString;
                SQLCmd.Connection.Open();

                // The query is run twice. The first run only tests for a value: Convert.ToString
                // turns a NULL column or a missing row into "". The second run casts the value to
                // DateTime and formats it as two-digit day, abbreviated month name and four-digit
                // year.
                SQLCmd.CommandText = string.Format("SELECT UPDATE_TIME FROM HEADING WHERE HEADING_ID = {0}", ID);
                if (Convert.ToString(SQLCmd.ExecuteScalar()).CompareTo("") != 0)
                {
                    UpDate = ((DateTime)SQLCmd.ExecuteScalar()).ToString("dd MMM yyyy");
                }
                SQLCmd.Connection.Close();
                SQLCmd = null;
                // An empty UpDate means no date was found, and the fixed text "Unavailable" is
                // returned in its place.
                if (UpDate.CompareTo("") != 0)
                {
                    return UpDate;
                }
                return "Unavailable";
            }
        }

        public int UpdateUserID
        {
            set { UpdateField("UPDATE_USER_ID", "HEADING", value); }
            get { return GetIntProperty("UPDATE_USER_ID", "HEADING"); }
        }

        public decimal Unit
        {
            set { UpdateField("UNIT", "HEADING", value); }
            get { return GetDecimalProperty("UNIT", "HEADING"); }
        }

        public string Symbol
        {
            get
            {
                // The symbol is reached in two steps: the heading's ProjectID gives
                // PROJECT.CURRENCY_ID, and that ID selects CURRENCY.SYMBOL.
                return GetStringProperty("SYMBOL", "CURRENCY", GetIntProperty("CURRENCY_ID", "PROJECT", ProjectID));
            }
        }

        public bool HasMail
        {
            get
            {
                // The correspondence lookup is scoped to the current user context, the selected
                // vendor unit and this heading and project. Any item found means the heading has
                // mail.
                Correspondences oCorr = new Correspondences(m_UserContextID, SelectedVendorUnitID, m_ID, 0, ProjectID, true);
                if (oCorr.Count > 0)
                    return true;
                return false;
            }
        }

        public bool HasChild
        {
            get
            {
                // SubHeadings.Load returns the number of child headings it loaded for this ID, and
                // any non-zero count means the heading has children.
                int iCount = SubHeadings.Load(this.ID);
                if (iCount > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public Responses Responses
        {

            get
            {
                // The collection is created on the first access and then reused on later reads.
                if (m_Responses == null)
                {
                    m_Responses = new Responses(m_UserContextID);
                }

                // A reload happens only while the collection is empty, so a heading with no
                // responses queries again on every access. Once items are loaded, changing
                // SelectedVendorUnitID does not reload them.
                if (m_Responses.Count == 0)
                {
                    m_Responses.LoadHeadingResponseByUnit(this.ProjectID, this.ID, m_UnitID);
                }
                return m_Responses;
            }
        }

        /// <summary>
        /// This value is held in memory only and is not written to HEADING. It selects the vendor
        /// unit used by Responses and HasMail.
        /// </summary>
        public int SelectedVendorUnitID
        {
            set { m_UnitID = value; }
            get { return m_UnitID; }
        }

        public bool ResponseAllowed
        {
            set { UpdateField("RESPONSE_ALLOWED", "HEADING", value); }
            get { return GetBoolProperty("RESPONSE_ALLOWED", "HEADING"); }
        }

        public bool ResponseRequired
        {
            set { UpdateField("RESPONSE_REQUIRED", "HEADING", value); }
            get { return GetBoolProperty("RESPONSE_REQUIRED", "HEADING"); }
        }
        
        public bool HasNonComplianceResponses(bool bOnlyShortlist)
        {
            // The vendors linked to the project in its current phase are walked, limited to the
            // shortlist when bOnlyShortlist is true. The method returns true at the first vendor
            // with any non-compliance response, and false when there are no vendors or none of
            // them has such a response.
            UnitProjectLinkList oPLink = new BeldeRen.UnitProjectLinkList(m_UserContextID, this.ProjectID, false);
            oPLink.LoadVendorByProjectPhase(bOnlyShortlist);
            foreach (UnitProjectLink oLink in oPLink)
            {
                Responses oResponse = new Responses(this.ProjectID, this.ID, oLink.UnitID, false, m_UserContextID);
                oResponse.LoadNonComplianceHeadingByVendor();
                if (oResponse.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public bool ResponsesHasTextorAttachment(bool bOnlyShortlist)
        {
            UnitProjectLinkList oPLink = new BeldeRen.UnitProjectLinkList(m_UserContextID, this.ProjectID, false);
            oPLink.LoadVendorByProjectPhase(bOnlyShortlist);
            foreach (UnitProjectLink oLink in oPLink)
            {
                // This is the same vendor walk, but the responses are built with true and iterated
                // directly. It stops at the first response that has text other than "" or at least
                // one attachment.
                Responses oResponse = new Responses(this.ProjectID, this.ID, oLink.UnitID, true, m_UserContextID);
                foreach (Response oRes in oResponse)
                {
                    if (oRes.Text != "" || oRes.ResponseAttachments.Count>0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool ComplianceSelectRequired
        {
            set { UpdateField("COMPLIANCE_SELECT_REQUIRED", "HEADING", value); }
            get { return GetBoolProperty("COMPLIANCE_SELECT_REQUIRED", "HEADING"); }
        }

        public int UomID
        {
            set { UpdateField("UOM_ID", "HEADING", value); }
            get { return GetIntProperty("UOM_ID", "HEADING"); }
        }

        public string UomName
        {
            // A UomID of 0 means no unit of measure is set, and the localized "NotApplicable" text
            // is shown in its place.
            get { if (UomID != 0) { return GetStringProperty("NAME", "UOM", UomID); } else { return Globals.GetBasePageString("NotApplicable"); } }
        }

        public int CostDBItemID
        {
            get { return GetIntProperty("CDB_ITEM_ID", "HEADING"); }
            set { UpdateField("CDB_ITEM_ID", "HEADING", value); }
        }
        
        /// <summary>
        /// Copies the defaults of the heading's document onto the heading through its setters, and
        /// takes the currency from its project. The document's ContentDefault replaces the
        /// DetailHtml of every detail of every paragraph already attached to the heading, but only
        /// when it is not null, empty or whitespace. Otherwise the existing content is kept.
        /// </summary>
        public static void SetDefaultSettings(Heading oHeading, int iUserID)
        {
            Document oDoc = new Document(oHeading.DocumentID, iUserID);
            oHeading.Weighting = oDoc.WeightingDefault;
            oHeading.Points = oDoc.PointsDefault;
            oHeading.TechnicalMaxScore = oDoc.TechnicalMaxScoreDefault;
            oHeading.PenaltyDayRate = oDoc.PenaltyDayRateDefault;
            oHeading.VendorPriceReq = oDoc.VendorPriceReqDefault;
            oHeading.AllowVendorUnitEdit = oDoc.AllowVendorUnitEditDefault;
            // UnitDefault is cast because Unit is stored as a decimal.
            oHeading.Unit = (decimal)oDoc.UnitDefault;
            oHeading.UomID = oDoc.UomIDDefault;
            oHeading.ResponseRequired = oDoc.ResponseRequiredDefault;
            oHeading.ResponseAllowed = oDoc.ResponseAllowedDefault;
            oHeading.ComplianceSelectRequired = oDoc.ComplianceSelectRequiredDefault;
            oHeading.ReqDateShow = oDoc.ReqDateShowDefault;
            oHeading.EditWeighting = oDoc.EditWeightingDefault;
            oHeading.ShowVendorWeight = oDoc.ShowVendorWeightDefault;
            oHeading.ReqComDateShow = oDoc.ReqComDateShowDefault;
            oHeading.ReqComDate = oDoc.ReqComDateDefault;
            oHeading.ReqCommissionDays = oDoc.ReqCommissionDaysDefault;
            oHeading.ReqDate = oDoc.ReqDateDefault;
            oHeading.ReqDeliveryDays = oDoc.ReqDeliveryDaysDefault;            
            Project oProject = new Project(oHeading.ProjectID, iUserID);
            oHeading.CurrencyID = oProject.CurrencyID;
            if (!string.IsNullOrEmpty(oDoc.ContentDefault) && !string.IsNullOrWhiteSpace(oDoc.ContentDefault))
            {
                foreach (Paragraph oParagraph in oHeading.Paragraphs)
                {
                    foreach (ParagraphDetail oParagraphDetail in oParagraph.ParagraphDetails)
                    {
                        oParagraphDetail.DetailHtml = oDoc.ContentDefault;
                    }
                }
            }
        }
        /// <summary>
        /// Add new content
        /// </summary>
        /// <param name="oHeading">Heading</param>
        /// <param name="iDocumentID">Document ID</param>
        /// <param name="iUserID">User ID</param>
        /// <param name="Request">HttpRequest</param>
        /// <returns>False if an in-progress master project was set to complete, otherwise True</returns>
        public static bool AddHeadingContent(Heading oHeading, int iDocumentID, int iUserID, HttpRequest Request)
        {
            // This stays true unless an in-progress master project is moved to complete below.
            bool bIsInProgress = true;
            Document oDoc = new Document(iDocumentID, iUserID);
            Project oProject = new Project(oHeading.ProjectID, iUserID);
            Paragraphs oParagraphs = null;
            Paragraph oParagraph = null;
            int iMasterProjectID = 0;

            // For a master project, content goes under a paragraph group named after the project
            // and a paragraph type named after the document. Each is found by name, or added when
            // none exists, and its Name is then set in both cases.
            if (oProject.isMaster)
            {
                ParagraphGroups oGroups = new ParagraphGroups(iUserID, 0, ParagraphTreeFilter.ParagraphGroupsAndTypes);
                ParagraphGroup oGroup = null;
                if (oGroups.ItemByID(oProject.Name) == null)
                {
                    oGroup = oGroups.Add();
                }
                else
                {
                    oGroup = oGroups.ItemByID(oProject.Name);
                }
                oGroup.Name = oProject.Name;

                // The type list is scoped to the group found or created above, so the same
                // document name can exist under different groups.
                ParagraphTypeList oParagraphTypes = new ParagraphTypeList(iUserID, oGroup.ID, 0, ParagraphTreeFilter.ParagraphGroupsAndTypes, true);
                ParagraphType oPType = null;
                if (oParagraphTypes.ItemByID(oDoc.Name) == null)
                {
                    oPType = oParagraphTypes.Add();
                }
                else
                {
                    oPType = oParagraphTypes.ItemByID(oDoc.Name);
                }
                oPType.Name = oDoc.Name;

                oParagraphs = new Paragraphs(iUserID, oPType.ID, 0, true);
                oParagraph = oParagraphs.Add();

                // Adding content to a master project that is in progress sets its status to
                // complete, and the false return value tells the caller this happened.
                if (oProject.Status == ProjectStatusType.STATUS_IN_PROGRESS)
                {
                    oProject.StatusManager.SetStatus(ProjectStatusType.STATUS_COMPLETE);
                    bIsInProgress = false;
                }
            }
            else
            {
                // For a non-master project, the new paragraph is created with type 1 and the
                // project's own ID.
                iMasterProjectID = oProject.ID;
                oParagraphs = new Paragraphs(iUserID, 1, iMasterProjectID, true);
                oParagraph = oParagraphs.Add();
            }

            oParagraph.Name = oHeading.Name;

            ParagraphDetails oParagraphDetails = new ParagraphDetails(iUserID, oParagraph.ID, true);
            // A single detail is added to the new paragraph, and it takes the paragraph's name
            // just below.
            ParagraphDetail oParagraphDetail = oParagraphDetails.Add(1);

            // The log entry is written before the detail's name and status are set.
            UserLog.AddParagraphLog(LogType.ADD, ActionWith.Paragraph, iUserID, "Add new content", oHeading, oParagraphDetail, Request);

            oParagraphDetail.Name = oParagraph.Name;
            oParagraphDetail.StatusID = 2;

            //set content status
            oParagraph.StatusID = 2;
            // The paragraph is attached before SetDefaultSettings runs, so a non-blank document
            // ContentDefault is also copied into the new detail.
            oHeading.Paragraphs.Add(oParagraph.ID);

            SetDefaultSettings(oHeading, iUserID);

            return bIsInProgress;
        }

        /// <summary>
        /// Sums the response prices of every priced subhead of iHeadingID for the vendor iVendorID,
        /// in the currency iCurrencyID. Responses are loaded under user context 1, while
        /// iUserContextID only decides whether the evaluation factor applies.
        /// </summary>
        public static decimal GetPricingTotal(int iHeadingID, int iVendorID, int iCurrencyID, int iUserContextID)
        {
            Headings oMaster = new Headings();
            oMaster.LoadAllSubHeadingsWithPricing(iHeadingID);
            decimal dPrice = 0;
            bool EvaluateFactor = false;
            User oCurrUser = new User(iUserContextID, "");
            // The evaluation factor is applied only when the global setting is on and the current
            // user is not a vendor. Otherwise each response is weighted by 1.
            if (Globals.PriceEvaluationFactor && !oCurrUser.isVendor)
            {
                EvaluateFactor = true;
            }
            foreach (Heading oHeading in oMaster)
            {

                bool bAcceptFound = false;
                Responses oResponses = new Responses(Document.GetProjectID(iHeadingID), oHeading.ID, iVendorID, true, 1);
                // The first pass checks whether any response is accepted. If one is, only accepted
                // responses are summed; if none is, the responses marked Include are summed.
                foreach (Response oResponse in oResponses)
                {
                    if (oResponse.Accept > 0)
                    {
                        bAcceptFound = true;
                        break;
                    }
                }
                foreach (Response oResponse in oResponses)
                {
                    decimal dEvalFactor = 1;
                    if (EvaluateFactor)
                    {
                        dEvalFactor = oResponse.EvaluateFactor;
                    }
                    // Because && binds tighter than ||, this reads as (accepted and visible) or
                    // (no acceptance found and included and visible). "Visible" means Exclude is 0
                    // or equals this vendor. Example: responses A (Accept 1) and B (Include,
                    // Accept 0) give a sum of A only.
                    if (oResponse.Accept > 0  && (oHeading.Exclude == 0 || oHeading.Exclude == iVendorID ) || !bAcceptFound && oResponse.Include && (oHeading.Exclude == 0 || oHeading.Exclude == iVendorID ))
                    {
                        // With foreign currency enabled, requesting the project's base currency
                        // sums the base Price of every response. Any other currency sums only the
                        // ForeignCurrencyComponent of responses in that currency, and the rest add
                        // nothing.
                        if (Project.GetIsForeignCurrencySupported(oHeading.ProjectID))
                        {

                            //compare the selected currencyID with project's base currencyID
                            if (Project.GetCurrencyID(GetProjectID(iHeadingID)) == iCurrencyID)
                            {
                                dPrice += oResponse.Price * oResponse.Units * dEvalFactor;

                            }
                            else
                            {
                                if (oResponse.CurrencyID == iCurrencyID)
                                {
                                    dPrice += oResponse.ForeignCurrencyComponent * oResponse.Units * dEvalFactor;
                                }

                            }
                        }
                        else
                        {
                            // Example: Price 10, Units 3 and factor 1.5 add 45 to the total.
                            dPrice += (oResponse.Price * oResponse.Units) * dEvalFactor;
                        }
                    }
                }
            }
            return dPrice;
        }
    }
}
