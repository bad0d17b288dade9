/*
 * Models a document as a top-level HEADING row and supplies its database-backed properties,
 * completeness checks, copying, export and pricing totals. Most properties read or write one
 * HEADING column on every access through base-class helpers, and most methods open a SqlConnection
 * of their own. Delete and the internal Copy overloads instead work on a caller's SqlCommand, so
 * all their writes share the caller's transaction. ValidateIncomplete picks ValidateOption flags
 * from the project's template state, approval status and user kind, points SelectedVendorUnitID at
 * the vendor to check, and passes the flags to GetValidation, which runs the matching validators
 * until one fails. The static pricing methods walk the subheadings that need pricing and sum each
 * vendor's counted responses, and CheapestVendorID compares those sums. ExportRuntime gathers the
 * document's model, node, failure, test, procedure, part and property rows into one DataSet and
 * writes it out as XML.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Reflection;
using BeldeRen.Utils;
using BeldeRen.BaseClasses;

namespace BeldeRen
{
    /// <summary>
    /// Values are powers of two, but Copy tests them one at a time with equality.
    /// </summary>
    public enum CopyType
    {
        /// <summary>
        /// default internal copy action used when only one document version is available so designs can be reused
        /// </summary>
        [EnumNote(Note="Default internal copy action used when only one document version is available so designs can be reused")]
        [EnumImageName(Name = "tech_25b.gif")]
        COPY_DOCUMENT = 1,
        /// <summary>
        /// recommended copy action will have all paragraphs copied in accordance with the original, but will be in specified language
        /// </summary>
        [EnumNote(Note = "Recommended copy action will have all paragraphs copied in accordance with the original, but will be in specified language")]
        [EnumImageName(Name = "tech_26b.gif")]
        COPY_TRANSLATE = 2,
        ///<summary>
        /// will have original paragraphs inserted in original language edited only
        /// </summary>
        [EnumNote(Note = "Will have original paragraphs inserted in original language edited only")]
        [EnumImageName(Name = "tech_57b.gif")]
        COPY_MULTILANG = 4,
        /// <summary>
        /// copy action mainly to de-couple the copy heading from the parent heading
        /// </summary>
        [EnumNote(Note="Copy action mainly to de-couple the copy heading from the parent heading")]
        [EnumImageName(Name = "tech_25b.gif")]
        COPY_SECTION = 8,

        // Project copy kinds (from 004 Enums.cs, values kept). Project.Copy switches on
        // TemplateToTemplate, TemplateToVendorProject, ProjectToProject and ProjectToProjectArchive.
        TemplateToTemplate = 1,
        /// <summary>
        /// Numbering restarts at 1 here, so the project copy kinds share values with the flag
        /// members above: TemplateToTemplate equals COPY_DOCUMENT, and this member equals
        /// COPY_TRANSLATE. C# compares enum members by value, so Document.Copy given
        /// TemplateToProject takes its COPY_TRANSLATE branch and looks up a single translated name
        /// instead of copying every name row.
        /// </summary>
        TemplateToProject = 2,
        ProjectToProject = 3,
        /// <summary>
        /// TemplateCopyPaste has value 4, the same as COPY_MULTILANG, so Document.Copy copies the
        /// HEADING_LANGUAGE names for it just as it does for COPY_MULTILANG.
        /// </summary>
        TemplateCopyPaste = 4,
        /// <summary>
        /// Values 3, 5, 6 and 7 equal none of the four flag values that Document.Copy tests. With
        /// any of them, Copy still copies the HEADING row and its contents but runs neither
        /// name-copying branch.
        /// </summary>
        ProjectCopyPaste = 5,
        ProjectArchiveCopy = 6,
        RepeatOrder = 7,
        /// <summary>
        /// ProjectToTemplate shares 8 with COPY_SECTION, so Document.Copy copies language names for
        /// it exactly as it does for COPY_SECTION.
        /// </summary>
        ProjectToTemplate = 8,
        // Other names for the kinds above.
        TemplateToVendorProject = TemplateToProject,
        /// <summary>
        /// Each alias takes the numeric value of the member it names, so CopyToBecomeProject and
        /// TemplateToVendorProject are both 2. A switch may list a case for only one name of any
        /// value, because two case labels with the same constant do not compile.
        /// </summary>
        CopyToBecomeProject = TemplateToProject,
        ProjectToProjectArchive = ProjectArchiveCopy,
        Archive = ProjectArchiveCopy,
        /// <summary>
        /// TenderConstruction equals ProjectToProject, value 3. It is not a power of two, so it
        /// matches no single flag in Document.Copy and copies no language names there.
        /// </summary>
        TenderConstruction = ProjectToProject,
        Template2Template = TemplateToTemplate,
        TemplateToTemplateDocument = TemplateToTemplate,
        Project2Template = ProjectToTemplate,
        // Heading.Copy: OnlyLanguage, Tender, DeviationList, TS, CopyProject, CopyProjectToApprovedProject.
        OnlyLanguage = 9,
        /// <summary>
        /// From OnlyLanguage at 9 up to Copy at 26, values run on without gaps or repeats, and
        /// every one of them is above the largest flag value 8. Document.Copy therefore copies no
        /// HEADING_LANGUAGE names for any of these members.
        /// </summary>
        Tender = 10,
        DeviationList = 11,
        TS = 12,
        CopyProject = 13,
        CopyProjectToApprovedProject = 14,
        PROJECT = 15,
        WORKINGCOPY = 16,
        // Paragraph.Copy: how attachments from the attachment library are copied.
        _OVERWRITE = 17,
        _NO_CHECK = 18,
        _ASK_BEFORE_COPY = 19,
        _ALWAYS_OVERWRITE = 20,
        _UPDATE_FROM_LIBRARY = 21,
        /// <summary>
        /// Both through Copy take the values 22 to 26, after the attachment group. The member named
        /// Copy is only an enum value and has no link to the Copy methods of Document.
        /// </summary>
        Both = 22,
        Header = 23,
        Forms = 24,
        Supplement2Project = 25,
        Copy = 26
    }
    /// <summary>
    /// A document is a HEADING row. Its content is every heading that GetSubHeadings returns for
    /// its ID.
    /// </summary>
    public class Document : BeldeRen.BaseClasses.BaseObject
    {
        /// <summary>
        /// Document approval states, as APPROVAL_STATUS_ID stores them.
        /// </summary>
        public enum DocStatus
        {
            /// <summary>
            /// Takes its number from ApprovalStatus.Created, so casting between DocStatus and
            /// ApprovalStatus maps Created to Created in both directions.
            /// </summary>
            Created = ApprovalStatus.Created
        }

        /// <summary>
        /// Document types, as HEADING_TYPE_ID stores them (compared with TypeID).
        /// </summary>
        public enum DocumentType
        {
            /// <summary>
            /// SpareList, DIV and FLD carry literal numbers, while RecommededSpares and
            /// ExecutiveSummary take theirs from DocType. A change to those DocType values also
            /// changes these two members, and so changes the TypeID values they match.
            /// </summary>
            SpareList = 4,
            RecommededSpares = DocType.SPARES,
            ExecutiveSummary = DocType.EXECUTIVESUMMARY,
            DIV = 15,
            FLD = 16
        }

        /// <summary>
        /// Project ID copied when the object is built, from the argument or from the ProjectID
        /// property. It is not refreshed when the ProjectID setter writes a new PROJECT_ID, and
        /// AuthorList and CopyExecutiveSummary read this field rather than the property.
        /// </summary>
        public int m_ProjectID;
        /// <summary>
        /// Filled lazily by AllSubHeadings or AllSubHeadingsWithPricingRequired, whichever is read
        /// first. The other one then returns that same list.
        /// </summary>
        Headings m_Headings;
        /// <summary>
        /// Filled lazily by Subheadings and kept apart from m_Headings.
        /// </summary>
        protected Headings d;
        /// <summary>
        /// Vendor unit that the validators, NodeCount and TotalPricing work on, exposed as
        /// SelectedVendorUnitID. It stays 0 unless a constructor or caller sets it, and
        /// ValidateRevisionAccepted, ValidateExclusionAccepted and ValidateScoringCompleted read 0
        /// as "check every vendor in their list".
        /// </summary>
        protected int m_SelectedVendorID = 0;
        /// <summary>
        /// Language used by Name and ValidateHeadingsTranslated. It is held only in memory, and 0,
        /// the starting value, makes Name read and write HEADING.NAME directly and makes the
        /// translation check pass at once.
        /// </summary>
        int m_LanguageContext = 0;
        /// <summary>
        /// Currency that TotalPricing sums in and that TotalPricingString compares with the project
        /// currency to choose a number format.
        /// </summary>
        int m_CurrencyID = 0;
        
        /// <summary>
        /// Every constructor creates both heading lists empty. AllSubHeadings,
        /// AllSubHeadingsWithPricingRequired and Subheadings treat an empty list as not yet loaded
        /// and fill it on first read.
        /// </summary>
        public Document(int ID, int iUserContextID, int iProjectID, int iSelectedVendorID)
            : base(ID, "", iUserContextID)
        {
            m_ProjectID = iProjectID;
            m_SelectedVendorID = iSelectedVendorID;
            m_Headings = new Headings(iUserContextID);
            d = new Headings(iUserContextID);
        }

        /// <summary>
        /// Same as the four-argument constructor, but also records the currency that TotalPricing
        /// and TotalPricingString use. With the other constructors that currency stays 0.
        /// </summary>
        public Document(int ID, int iUserContextID, int iProjectID, int iSelectedVendorID, int iCurrencyID)
            : base(ID, "", iUserContextID)
        {
            m_ProjectID = iProjectID;
            m_SelectedVendorID = iSelectedVendorID;
            m_Headings = new Headings(iUserContextID);
            d = new Headings(iUserContextID);
            m_CurrencyID = iCurrencyID;
        }

        /// <summary>
        /// Leaves the selected vendor at 0, so the validators that treat 0 as "all vendors" check
        /// every vendor in their list until SelectedVendorUnitID is set.
        /// </summary>
        public Document(int ID, int iUserContextID, int iProjectID)
            : base(ID, "", iUserContextID)
        {
            m_ProjectID = iProjectID;
            m_Headings = new Headings(iUserContextID);
            d = new Headings(iUserContextID);
        }
        /// <summary>
        /// The base constructor runs before this body, so ID is already set when the ProjectID
        /// property queries HEADING below. The selected vendor and currency both stay 0.
        /// </summary>
        public Document(int ID, int iUserContextID)
            : base(ID, "", iUserContextID)
        {
            // ProjectID is the property here. It reads PROJECT_ID from this document's HEADING
            // row, so no project argument is needed.
            m_ProjectID = ProjectID;
            m_Headings = new Headings(iUserContextID);
            d = new Headings(iUserContextID);
        }
        /// <summary>
        /// Each read runs database checks and can change SelectedVendorUnitID as a side effect.
        /// Later validators or pricing on the same instance then see that vendor. Statuses without
        /// a case run no check, leave the vendor unchanged and return success.
        /// </summary>
        public ValidateError ValidateIncomplete
       {
            get 
            {
                ValidateError Result = ValidateError.VALIDATE_SUCCESS;
                // The user loaded here decides which business unit is checked and, in the bidding
                // and later phases, which set of options is used.
                User u = new User(m_UserContextID, "");
                
                // A template project runs only the translation and paragraph-availability checks,
                // whatever its approval status.
                if (Project.isTemplate(this.ProjectID))
                {
                    // Each validator reads the vendor from m_SelectedVendorID, so it must be set
                    // before every GetValidation call.
                    this.SelectedVendorUnitID = u.BusinessUnit.ID;
                    // Heading translation is checked against LanguageContextID, so a document
                    // whose language context is still 0 passes that part and only paragraph
                    // availability can fail.
                    Result = GetValidation(
                            ValidateOption.VALIDATE_HEADINGS_TRANSLATED |
                            ValidateOption.VALIDATE_PARAGRAPHS_AVAILABLE);
                    if (Result != ValidateError.VALIDATE_SUCCESS)
                    {
                        return Result;
                    }
                }
                else
                {
                    // The status is queried once here to choose the branch. Each validator then
                    // queries it again for its own skip test.
                    switch(Project.GetApprovalStatus(this.ProjectID))
                    {
                        // These editing phases check content, unit rates, multilingual paragraph
                        // edits and paragraph selection for the current user's business unit.
                        case ApprovalStatus.PROGRESS_PRE_STARTED:
                        case ApprovalStatus.PROGRESS_LOCKED:
                        case ApprovalStatus.PROGRESS_IN_UPDATE:
                        case ApprovalStatus.PROGRESS_STARTED:
                            this.SelectedVendorUnitID = u.BusinessUnit.ID;
                            Result = GetValidation(
                                ValidateOption.VALIDATE_HAS_CONTENT |
                                ValidateOption.VALIDATE_UNIT_RATE_INPUT |
                                ValidateOption.VALIDATE_MULTILINGUAL_PARAGRAPH |
                                ValidateOption.VALIDATE_PARAGRAPHS_SELECTED);
                            if (Result != ValidateError.VALIDATE_SUCCESS)
                            {
                                return Result;
                            }
                            break;
                        case ApprovalStatus.PROGRESS_BIDDING:
                        case ApprovalStatus.PROGRESS_BID_REQUEST_DEFINITION:
                        case ApprovalStatus.PROGRESS_BIDDING_CLOSED:
                            this.SelectedVendorUnitID = u.BusinessUnit.ID;
                            // Non-vendor users pass the bidding phases without any check.
                            if(u.isVendor)
                            {
                                // A vendor user in a bidding phase must have complete submissions
                                // and spares input for their own unit.
                                Result = GetValidation(
                                ValidateOption.VALIDATE_NO_SUBMISSION |
                                ValidateOption.VALIDATE_SPARES_INPUT);
                                if (Result != ValidateError.VALIDATE_SUCCESS)
                                {
                                    return Result;
                                }
                            }
                            else
                            {
                                return Result;
                            }
                            break;
                        // A vendor user checks only their own unit and skips the scoring check,
                        // while other users loop over the shortlisted vendors below.
                        case ApprovalStatus.PROGRESS_TENDERED:
                        case ApprovalStatus.PROGRESS_EVALUATING:
                            if(u.isVendor)
                            {
                                this.SelectedVendorUnitID = u.BusinessUnit.ID;
                                Result = GetValidation(
                                ValidateOption.VALIDATE_REVISION_ACCEPTED |
                                ValidateOption.VALIDATE_EXCLUSION_ACCEPTED |
                                ValidateOption.VALIDATE_OPTION_ACCEPTED);
                                if (Result != ValidateError.VALIDATE_SUCCESS)
                                {
                                    return Result;
                                }
                            }
                            else
                            {
                                UnitProjectLinkList lists = new UnitProjectLinkList(m_UserContextID, this.ProjectID, false);
                                lists.LoadShortlistedVendorUnitsByProject();
                                // Each shortlisted vendor is validated in turn, and the first
                                // failure is returned. Afterwards SelectedVendorUnitID stays on
                                // the last vendor checked. With no shortlisted vendors the result
                                // is success.
                                foreach (UnitProjectLink link in lists)
                                {
                                    this.SelectedVendorUnitID = link.UnitID;
                                    // Only this loop over the shortlist adds
                                    // VALIDATE_SCORING_COMPLETATED. The vendor branch above checks
                                    // revisions, exclusions and options only.
                                    Result = GetValidation(
                                    ValidateOption.VALIDATE_REVISION_ACCEPTED |
                                    ValidateOption.VALIDATE_EXCLUSION_ACCEPTED |
                                    ValidateOption.VALIDATE_SCORING_COMPLETATED |
                                    ValidateOption.VALIDATE_OPTION_ACCEPTED);
                                    if (Result != ValidateError.VALIDATE_SUCCESS)
                                    {
                                     return Result;
                                    }
                                }
                            }
                            break;
                        case ApprovalStatus.PROGRESS_AWARDED:
                        case ApprovalStatus.PROGRESS_CONTRACT_SIGNED:
                        case ApprovalStatus.PROGRESS_NEGOTIATING:
                            // After award, checks run against the awarded vendor rather than the
                            // current user's unit.
                            this.SelectedVendorUnitID = Project.GetAwardedVendorID(this.ProjectID);
                            // A TPI user who is also a vendor takes the else branch, which also
                            // requires inspections to be actioned. The & operator evaluates both
                            // sides.
                            if(u.isVendor & !User.isTPIUser(m_UserContextID, this.ProjectID))
                            {
                                // A vendor who is not a TPI user gets the same checks as the else
                                // branch minus VALIDATE_INSPECTIONS_ACTIONED.
                                Result = GetValidation(
                                ValidateOption.VALIDATE_DELIVERY_FAILURE |
                                ValidateOption.VALIDATE_IMMINENT_DELIVERY |
                                ValidateOption.VALIDATE_REVISION_ACCEPTED |
                                ValidateOption.VALIDATE_OPTION_ACCEPTED);
                                if (Result != ValidateError.VALIDATE_SUCCESS)
                                {
                                    return Result;
                                }
                            }
                            else
                            {
                                Result = GetValidation(
                                ValidateOption.VALIDATE_INSPECTIONS_ACTIONED |
                                ValidateOption.VALIDATE_DELIVERY_FAILURE |
                                ValidateOption.VALIDATE_IMMINENT_DELIVERY |
                                ValidateOption.VALIDATE_REVISION_ACCEPTED |
                                ValidateOption.VALIDATE_OPTION_ACCEPTED);
                                if (Result != ValidateError.VALIDATE_SUCCESS)
                                {
                                    return Result;
                                }
                            }
                            break;
                    }

                }


                // Template projects and statuses not listed above return VALIDATE_SUCCESS.
                return Result;
            }
        }

        /// <summary>
        /// Returns the inverse of ValidateCorrespondenceDone after pointing SelectedVendorUnitID at
        /// the right unit. Users without Edit_Compliance permission, and projects at or past
        /// PROGRESS_IN_UPDATE, make ValidateCorrespondenceDone return true, so this property
        /// returns false for them. The vendor change stays on the instance after the read.
        /// </summary>
        public bool ValidateUnreadEmail
        {
            get
            {
                // GetCorrespondenceNotActionedCount reads SelectedVendorUnitID. Vendor users see
                // their own unit, and everyone else uses 0.
                if (User.isVendorUser(m_UserContextID))
                {
                    // Unlike ValidateIncomplete, which reads u.BusinessUnit.ID, this branch takes
                    // the unit from User.GetUnitID with the context ID.
                    this.SelectedVendorUnitID = User.GetUnitID(m_UserContextID);
                }
                else
                {
                    this.SelectedVendorUnitID = 0;
                }
                // True means correspondence is still waiting for action.
                if (!this.ValidateCorrespondenceDone(m_UserContextID))
                {
                    return true;
                }

                return false;
            }
        }
        
        /// <summary>
        /// Setting it writes nothing to the database. It only changes which name Name reads and
        /// writes and which language ValidateHeadingsTranslated checks.
        /// </summary>
        public int LanguageContextID
        {
            get
            {
                return m_LanguageContext;
            }
            set
            {
                m_LanguageContext = value;
            }
        }

        /// <summary>
        /// Tells whether this document has anything to price for iVendorID in iCurrencyID. The
        /// project currency is read fresh from PROJECT, and the ProjectID property in that query
        /// runs a HEADING query of its own first.
        /// </summary>
        public Boolean IncludeInPricing(int iVendorID, int iCurrencyID)
        {
            Boolean retValue = false;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                // If the requested currency is the project currency, any subheading that needs a
                // vendor price is enough, whatever the vendor. Otherwise the vendor must have
                // priced responses in that currency.
                cmd.CommandText = String.Format("SELECT CURRENCY_ID FROM PROJECT WHERE PROJECT_ID = {0}", ProjectID);
                // A missing PROJECT row makes ExecuteScalar return null, which converts to 0. A
                // null CURRENCY_ID comes back as DBNull, which Convert.ToInt32 rejects, and the
                // catch then leaves the result false.
                Int32 nProjectCurrencyID = Convert.ToInt32(cmd.ExecuteScalar());
                if (nProjectCurrencyID == iCurrencyID)
                {
                    // The outer test (flag not 0) and the inner test (flag equal to 1) both apply,
                    // so only subheadings whose VENDOR_PRICE_REQ is exactly 1 are counted.
                    cmd.CommandText = String.Format(@"SELECT COUNT(*) FROM HEADING WHERE ISNULL(VENDOR_PRICE_REQ, 0) <> 0 AND HEADING_ID IN (SELECT HEADING.HEADING_ID FROM HEADING ,GetSubHeadings({0}) H WHERE H.HEADING_ID = HEADING.HEADING_ID AND HEADING.VENDOR_PRICE_REQ = 1 )", this.ID);
                }
                else
                {
                    // Counts RESPONSE rows rather than headings, so a single response from this
                    // vendor in this currency on any priced subheading is enough to return true.
                    cmd.CommandText = String.Format(@"SELECT COUNT(*) FROM RESPONSE WHERE RESPONSE.CURRENCY_ID = {0} AND RESPONSE.VENDOR_ID = {1} AND RESPONSE.HEADING_ID IN (SELECT HEADING.HEADING_ID FROM HEADING ,GetSubHeadings({2}) H WHERE H.HEADING_ID = HEADING.HEADING_ID AND HEADING.VENDOR_PRICE_REQ = 1 )",
                        iCurrencyID, iVendorID, this.ID);
                }
                // A count above zero gives true. Query errors leave false, while a failed Open
                // above throws because it is outside the try.
                retValue = Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch
            {
            }
           finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return retValue;
        }


        /// <summary>
        /// Removes each heading that Headings.Load returns for this document, using the caller's
        /// command so the caller's transaction covers every removal. The result is true when all
        /// removals succeed. On failure, StatusMessage holds the message from the heading list.
        /// </summary>
        internal Boolean Delete(SqlCommand cmd)
        {
            Headings hList;
            int[]  iHeadings;
            int iHeading;

            try
            {                
                hList = new Headings(m_UserContextID);
                // Loading through cmd lets the read see rows the caller's transaction has already
                // changed.
                hList.Load(this, cmd);

                // IDs are copied first because the list is reloaded after every removal and cannot
                // be enumerated while it changes.
                iHeadings = new int[hList.Count];

                iHeading = 0;
                foreach (Heading h in hList)
                {
                    iHeadings[iHeading] = h.ID;
                    iHeading += 1;
                }

                // Example: with IDs 10, 11 and 12 loaded, 10 is removed and the list reloaded,
                // then 11 is removed and the list reloaded. If 11 cannot be removed, 12 is never
                // tried, and the method returns false with 10 already gone inside the caller's
                // transaction.
                for (iHeading = 0; iHeading < iHeadings.Length;iHeading++)
                {
                    // Stops at the first heading that cannot be removed and keeps its status
                    // message. Earlier removals stay with the caller's transaction.
                    if (hList.Remove(iHeadings[iHeading], cmd))
                    {
                        // The reload keeps hList in step with the database before the next Remove
                        // call looks up its ID.
                        hList.Load(this, cmd);
                    }
                    else
                    {
                        m_StatusMessage = hList.StatusMessage;
 
                        return false;
                    }
                }                
            }
            catch
            {
                // A bare throw keeps the original exception and stack trace for the caller, which
                // decides whether to roll back.
                throw;
            }
            return true;
        }

        public Boolean HasPricedItems
        {
            get
            {
                // The connection is opened inside the try, so a failure to connect is traced and
                // gives false, the same as finding no priced items.
                SqlCommand cmd = new SqlCommand();
                try
                {
                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
                    cmd.Connection.Open();
                    // Counts distinct pricing paragraphs under headings that use them all
                    // (selection 1), or that use only the selected ones (selection 2 or 3) where
                    // the paragraph is selected. True means at least one exists, and any error
                    // gives false.
                    cmd.CommandText = String.Format(@"
BEGIN
DECLARE @document_id INT;
SET @document_id = {0};
 DECLARE @PARAGRAPH_ID INT;
 DECLARE @PRICECOUNT INT;
 SET @PRICECOUNT = 0;
 DECLARE SELECTCURSOR CURSOR FOR
 SELECT DISTINCT dbo.PARAGRAPH.PARAGRAPH_ID AS PARAGRAPHID
 FROM  dbo.PARAGRAPH_HEADING_LINK INNER JOIN
  dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN
  dbo.HEADING ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID
  WHERE (dbo.PARAGRAPH_HEADING_LINK.HEADING_ID IN
   (SELECT HEADING_ID FROM GetSubHeadings(@document_id))) AND 
    ((dbo.HEADING.HEADING_SELECTION_ID =1) OR ((dbo.HEADING.HEADING_SELECTION_ID IN(2,3)) AND (ISNULL(dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_SELECTED, 0) = 1))) AND 
    (dbo.PARAGRAPH.ISPRICING = 1);
 OPEN SELECTCURSOR;
 FETCH NEXT FROM SELECTCURSOR INTO @PARAGRAPH_ID;
 WHILE @@FETCH_STATUS = 0
 BEGIN
   SET @PRICECOUNT = @PRICECOUNT + 1;
   FETCH NEXT FROM SELECTCURSOR INTO @PARAGRAPH_ID;
 END;
 CLOSE SELECTCURSOR;
 DEALLOCATE SELECTCURSOR;
 SELECT @PRICECOUNT AS TOTALPRICECOUNT;
END;", ID);

                    // Returning inside the try still runs the finally block, so the connection
                    // closes on the success path as well.
                    return Convert.ToBoolean(cmd.ExecuteScalar());

                }
                catch (Exception ex)
                {
                    Debug.Trace(ex.Message);
                }
                finally
                {
                    cmd.Connection.Close();
                    cmd = null;
                }

                return false;
            }
        }
        public Boolean HasResponseWithZeroInPrice(Int32 iVendorID)
        {
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // True when the vendor has a response with Units above zero and Price zero or
                // null.
                cmd.CommandText = String.Format(@"SELECT COUNT(*) FROM RESPONSE WHERE ISNULL(UNITS,0)> 0 AND ISNULL(PRICE,0) = 0 AND HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0})) AND VENDOR_ID = {1}", ID, iVendorID);
                return Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                // Errors are only traced, so a failed query returns false, the same answer as
                // finding no such response.
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return false;
        }
        public Boolean HasDeliveryItems
        {
            get
            {
                Boolean retValue = false;
                SqlCommand cmd = new SqlCommand();
                // Open runs before the try, so a failure to connect throws to the caller, while a
                // failed query leaves the result false.
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                try
                {
                    // True when any subheading has a required delivery date.
                    cmd.CommandText = String.Format(@"SELECT COUNT(*) FROM HEADING WHERE REQ_DATE IS NOT NULL AND HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0}))", ID);
                    retValue = Convert.ToBoolean(cmd.ExecuteScalar());
                }
                catch
                {
                }
                finally
                {
                    cmd.Connection.Close();
                    cmd = null;
                }
                return retValue;
            }
        }


        /// <summary>
        /// Stored as an integer in DOC_PREFIX_TYPE. The getter casts whatever number is stored, and
        /// C# allows casting any integer to an enum, so a value with no named member comes back as
        /// that bare number.
        /// </summary>
        public DocPrefixType DocPrefixType
        {
            get
            {
                return (DocPrefixType)GetIntProperty("DOC_PREFIX_TYPE", "HEADING");
            }
            set
            {
                UpdateField("DOC_PREFIX_TYPE", "HEADING", Convert.ToInt32(value));
            }
        }
        #region Propeties
        public Headings AllSubHeadings
        {
             get
            {
                // An empty list is treated as not loaded, so a document with no subheadings
                // queries again on every read.
                if (m_Headings.Count == 0)
                {
                    // LoadAllSubHeadings takes the Document itself, while the pricing variant
                    // below is given only the ID. Once loaded, the list is not refreshed on later
                    // reads even when headings change.
                    this.m_Headings.LoadAllSubHeadings(this);
                 }
                return m_Headings;
            }
        }

        public Headings AllSubHeadingsWithPricingRequired
        {
            get
            {
                // Shares m_Headings with AllSubHeadings. If that property was read first, this
                // returns all subheadings instead of only the priced ones.
                if (m_Headings.Count == 0)
                {
                    // Any later read of AllSubHeadings then returns this priced subset, because
                    // both properties share m_Headings and neither reloads a non-empty list.
                    m_Headings.LoadAllSubHeadingsWithPricing(this.ID);
                }
               
                return m_Headings;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Exports the document's model data to an xml file in the runtime folder.
        /// </summary>
        /// <param name="Path">Local path to the runtime folder.</param>
        /// <returns>filename of the generated xml file</returns>
        public string ExportRuntime(string Path)
        {
            // Slashes and colons in the name become underscores. For example "Pump A/B" gives
            // "Pump A_B_<ticks>.xml", where ticks come from Globals.TimeZoneOffSet.
            string sName = Name.Replace("/", "_").Replace("\\", "_").Replace(":", "_");
            // Globals.TimeZoneOffSet.Ticks adds a long number to the name, so two exports of one
            // document at different times get different file names.
            string sFileName = string.Format("{0}_{1}.xml", sName, Globals.TimeZoneOffSet.Ticks);

            // One command and one adapter serve every query below. Each section sets new
            // CommandText on the same open connection and fills a table named after the data it
            // holds.
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection(Globals.ConnectionString);
            // The DataSet name, the cleaned document name, becomes the root element of the XML.
            DataSet ds = new DataSet(sName);
            SqlDataAdapter da = new SqlDataAdapter();


            StringBuilder sBuilder = new StringBuilder();

            cmd.Connection.Open();
            #region Version table
            // Only SETTINGS row 1 is read, and its VALUE_OF is written as text into the VERSION
            // table.
            cmd.CommandText = "SELECT VALUE_OF FROM SETTINGS WHERE SETTINGS_ID = 1";
            // A missing SETTINGS row makes ExecuteScalar return null, and ToString then throws.
            string sDatabaseVersion = cmd.ExecuteScalar().ToString();
            // Loading an assembly by its simple name resolves it through the normal probing rules
            // of the running application, so the version is taken from whichever elreNoWeb
            // assembly is found.
            System.Reflection.Assembly asRuntime = System.Reflection.Assembly.Load("elreNoWeb");
            // The build number is padded to four digits, so version 2.1.37 is written as 2.1.0037.
            // Assembly.Load throws if elreNoWeb cannot be loaded.
            string sAssemblyVersion = String.Format("{0}.{1}.{2}", 
                asRuntime.GetName().Version.Major.ToString(), 
                asRuntime.GetName().Version.Minor.ToString(),
                asRuntime.GetName().Version.Build.ToString("0000"));
            // MakeVersionTable returns an empty two-column VERSION table. The single row with both
            // version strings is added before the table joins the DataSet, so VERSION is the first
            // table written.
            DataTable tVersion = MakeVersionTable();
            DataRow rVersions = tVersion.NewRow();
            rVersions["APPLICATION_VERSION"] = sAssemblyVersion;
            rVersions["DATABASE_VERSION"] = sDatabaseVersion;
            tVersion.Rows.Add(rVersions);

            ds.Tables.Add(tVersion);
            #endregion
            #region model header
            // The table is created empty so that Fill adds rows and columns to it under this name.
            ds.Tables.Add("MODEL");

            sBuilder = new StringBuilder();
            // MODEL holds one row for the document, or one per EQUIPMENT row on it. The left join
            // gives INSTANCE_ID 0 and INSTANCENAME 'Default' when there is no equipment, and each
            // of the twenty USERDEF columns becomes empty text when null.
            sBuilder.Append(" SELECT dbo.HEADING.HEADING_ID AS MODEL_ID, dbo.HEADING.NAME, ISNULL(dbo.EQUIPMENT.EQUIPMENT_ID, 0) AS INSTANCE_ID, ISNULL(dbo.EQUIPMENT.NAME,'Default') AS INSTANCENAME, dbo.PROJECT.PROJECT_ID, dbo.PROJECT.NAME AS PROJECTNAME, ");

            sBuilder.Append(" ISNULL(dbo.EQUIPMENT.USERDEF1, '') AS USERDEFINED1,ISNULL(dbo.EQUIPMENT.USERDEF2, '') AS USERDEFINED2,ISNULL(dbo.EQUIPMENT.USERDEF3, '') AS USERDEFINED3,ISNULL(dbo.EQUIPMENT.USERDEF4, '') AS USERDEFINED4,ISNULL(dbo.EQUIPMENT.USERDEF5, '') AS USERDEFINED5,ISNULL(dbo.EQUIPMENT.USERDEF6, '') AS USERDEFINED6,ISNULL(dbo.EQUIPMENT.USERDEF7, '') AS USERDEFINED7,ISNULL(dbo.EQUIPMENT.USERDEF8, '') AS USERDEFINED8,ISNULL(dbo.EQUIPMENT.USERDEF9, '') AS USERDEFINED9,ISNULL(dbo.EQUIPMENT.USERDEF10, '') AS USERDEFINED10, ");
            sBuilder.Append(" ISNULL(dbo.EQUIPMENT.USERDEF11, '') AS USERDEFINED11,ISNULL(dbo.EQUIPMENT.USERDEF12, '') AS USERDEFINED12,ISNULL(dbo.EQUIPMENT.USERDEF13, '') AS USERDEFINED13,ISNULL(dbo.EQUIPMENT.USERDEF14, '') AS USERDEFINED14,ISNULL(dbo.EQUIPMENT.USERDEF15, '') AS USERDEFINED15,ISNULL(dbo.EQUIPMENT.USERDEF16, '') AS USERDEFINED16,ISNULL(dbo.EQUIPMENT.USERDEF17, '') AS USERDEFINED17,ISNULL(dbo.EQUIPMENT.USERDEF18, '') AS USERDEFINED18,ISNULL(dbo.EQUIPMENT.USERDEF19, '') AS USERDEFINED19,ISNULL(dbo.EQUIPMENT.USERDEF20, '') AS USERDEFINED20");
            sBuilder.Append(" FROM dbo.HEADING INNER JOIN");
            sBuilder.Append(" dbo.PROJECT ON dbo.HEADING.PROJECT_ID = dbo.PROJECT.PROJECT_ID LEFT OUTER JOIN");
            sBuilder.Append(" dbo.EQUIPMENT ON dbo.HEADING.HEADING_ID = dbo.EQUIPMENT.HEADING_ID");
            sBuilder.AppendFormat(" WHERE (dbo.HEADING.HEADING_ID = {0})", ID);


            cmd.CommandText = sBuilder.ToString();
            da.SelectCommand = cmd;
            // Fill(ds, "MODEL") maps the query result onto the MODEL table added above, so its
            // columns are created from the query's column names.
            da.Fill(ds, "MODEL");
            #endregion
            #region Node table
            // NODE is the document's COMPONENT rows, renamed so that COMPONENT_ID becomes NODE_ID,
            // COMPONENT_TYPE_ID becomes TYPE_ID and COMPONENT_PARENT_ID becomes PARENT_ID, which
            // keeps the tree shape in the export.
            ds.Tables.Add("NODE");
            sBuilder = new StringBuilder();
            sBuilder.Append(" SELECT COMPONENT_ID AS NODE_ID, COMPONENT_TYPE_ID AS TYPE_ID, COMPONENT_NAME AS NAME, COMPONENT_PARENT_ID AS PARENT_ID, ");
            sBuilder.Append(" COMPONENT_TIME, COMPONENT_FAILRATE, COMPONENT_DFAILRATE, COMPONENT_MTBF, COMPONENT_DESCRIPTION, COMPONENT_COST, ");
            sBuilder.Append(" COMPONENT_LFAILRATE");
            sBuilder.Append(" FROM  dbo.COMPONENT");
            sBuilder.AppendFormat(" WHERE (HEADING_ID = {0})", ID);
            cmd.CommandText = sBuilder.ToString();
            da.SelectCommand = cmd;
            da.Fill(ds, "NODE");
            #endregion
            #region Failure table
            // Failure-set groups and failure sets are both sorted by name. This and all later
            // failure-set tables keep only sets whose HEADING_ID is this document.
            ds.Tables.Add("FAILURESET_GROUP");
            cmd.CommandText = String.Format(@"SELECT FAILURESET_GROUP_ID, NAME, PARENT_ID, HEADING_ID FROM dbo.FAILURESET_GROUP WHERE HEADING_ID= {0} ORDER BY NAME", ID);
            da.SelectCommand = cmd;
            da.Fill(ds, "FAILURESET_GROUP");

            ds.Tables.Add("FAILURESET");
            cmd.CommandText = String.Format(@"SELECT FAILURESET_ID, NAME, HEADING_ID, VISIBLE, FAILURESET_GROUP_ID FROM  dbo.FAILURESET WHERE HEADING_ID= {0} ORDER BY NAME", ID);            
            da.SelectCommand = cmd;
            da.Fill(ds, "FAILURESET");
            // The export table names reverse the source tables here. FAILURESET_COMPONENT is
            // filled from FAILURESET_COMPONENT_LINK with its PROBABILITY, and the table named
            // FAILURESET_COMPONENT_LINK below is filled from FAILURESET_COMPONENT.
            ds.Tables.Add("FAILURESET_COMPONENT");
            sBuilder = new StringBuilder();
            sBuilder.Append(" SELECT dbo.FAILURESET.FAILURESET_ID, dbo.FAILURESET_COMPONENT_LINK.COMPONENT_ID, dbo.FAILURESET_COMPONENT_LINK.PROBABILITY");
            sBuilder.Append(" FROM dbo.FAILURESET INNER JOIN");
            sBuilder.Append(" dbo.FAILURESET_COMPONENT_LINK ON dbo.FAILURESET.FAILURESET_ID = dbo.FAILURESET_COMPONENT_LINK.FAILURESET_ID");
            sBuilder.AppendFormat(" WHERE (dbo.FAILURESET.HEADING_ID = {0})", ID);
            cmd.CommandText = sBuilder.ToString();
            da.SelectCommand = cmd;
            da.Fill(ds, "FAILURESET_COMPONENT");

            ds.Tables.Add("FAILURESET_COMPONENT_LINK");
            sBuilder = new StringBuilder();
            sBuilder.Append(" SELECT dbo.FAILURESET.FAILURESET_ID, dbo.FAILURESET_COMPONENT.COMPONENT_ID ");
            sBuilder.Append(" FROM dbo.FAILURESET INNER JOIN");
            sBuilder.Append(" dbo.FAILURESET_COMPONENT ON dbo.FAILURESET.FAILURESET_ID = dbo.FAILURESET_COMPONENT.FAILURESET_ID");
            sBuilder.AppendFormat(" WHERE (dbo.FAILURESET.HEADING_ID = {0})", ID);
            cmd.CommandText = sBuilder.ToString();
            da.SelectCommand = cmd;
            da.Fill(ds, "FAILURESET_COMPONENT_LINK");

            // Each FAILURESET_TEST row pairs a failure set with one test and that test's
            // TEST_STATUS.
            ds.Tables.Add("FAILURESET_TEST");
            sBuilder = new StringBuilder();
            sBuilder.Append(" SELECT dbo.FAILURESET.FAILURESET_ID, dbo.FAILURESET_TEST.TEST_ID, ");
            sBuilder.Append(" dbo.FAILURESET_TEST.TEST_STATUS ");
            sBuilder.Append(" FROM dbo.FAILURESET INNER JOIN ");
            sBuilder.Append(" dbo.FAILURESET_TEST ON dbo.FAILURESET.FAILURESET_ID = dbo.FAILURESET_TEST.FAILURESET_ID ");
            sBuilder.AppendFormat(" WHERE (dbo.FAILURESET.HEADING_ID = {0})", ID);
            cmd.CommandText = sBuilder.ToString();
            da.SelectCommand = cmd;
            da.Fill(ds, "FAILURESET_TEST");

            // Rows are sorted by the FAILURESET_TESTORDER value alone, across all failure sets, so
            // rows of different sets are interleaved when their order numbers overlap.
            ds.Tables.Add("FAILURESET_TESTORDER");
            sBuilder = new StringBuilder();
            sBuilder.Append(" SELECT dbo.FAILURESET_TESTORDER.FAILURESET_ID, dbo.FAILURESET_TESTORDER.TEST_ID,");
            sBuilder.Append(" dbo.FAILURESET_TESTORDER.FAILURESET_TESTORDER, dbo.FAILURESET.HEADING_ID");
            sBuilder.Append(" FROM dbo.FAILURESET INNER JOIN");
            sBuilder.Append(" dbo.FAILURESET_TESTORDER ON dbo.FAILURESET.FAILURESET_ID = dbo.FAILURESET_TESTORDER.FAILURESET_ID");
            sBuilder.AppendFormat(" WHERE(dbo.FAILURESET.HEADING_ID = {0}) ORDER BY dbo.FAILURESET_TESTORDER.FAILURESET_TESTORDER", ID);
            cmd.CommandText = sBuilder.ToString();
            da.SelectCommand = cmd;
            da.Fill(ds, "FAILURESET_TESTORDER");
            #endregion
            #region Test table
            // A test is included when either end, COMPONENT_ID_FROM or COMPONENT_ID_TO, is a
            // component of this document, so a test whose other end is on another document still
            // appears. A test with no location gets LOCATION_ID 0 and an empty LOCATIONCODE.
            ds.Tables.Add("TEST");
            sBuilder = new StringBuilder();
            sBuilder.Append(" SELECT     dbo.TEST.TEST_ID, dbo.TEST.TEST_NAME, dbo.TEST.COMPONENT_ID_FROM, dbo.TEST.COMPONENT_ID_TO, dbo.TEST.TEST_TYPE_ID, ");
            sBuilder.Append(" dbo.TEST.TEST_TIME, dbo.TEST.TEST_COST, dbo.TEST.TEST_DESCRIPTION, ISNULL(dbo.LOCATION.LOCATION_ID, 0) AS LOCATION_ID, ");
            sBuilder.Append(" ISNULL(dbo.LOCATION.CODE, '') AS LOCATIONCODE");
            sBuilder.Append(" FROM dbo.TEST LEFT OUTER JOIN");
            sBuilder.Append(" dbo.LOCATION ON dbo.TEST.LOCATION_ID = dbo.LOCATION.LOCATION_ID");
            sBuilder.Append(" WHERE (dbo.TEST.COMPONENT_ID_FROM IN");
            sBuilder.Append(" (SELECT COMPONENT_ID");
            sBuilder.Append(" FROM dbo.COMPONENT");
            sBuilder.AppendFormat(" WHERE (HEADING_ID = {0}))) OR", ID);
            sBuilder.Append(" (dbo.TEST.COMPONENT_ID_TO IN");
            sBuilder.Append(" (SELECT COMPONENT_ID");
            sBuilder.Append(" FROM dbo.COMPONENT");
            sBuilder.AppendFormat(" WHERE (HEADING_ID = {0})))", ID);
            cmd.CommandText = sBuilder.ToString();
            da.SelectCommand = cmd;
            da.Fill(ds, "TEST");

            // The DataSet table named LOCATION is filled from LOCATION_LINK and holds the cost and
            // time between pairs of locations, not the LOCATION rows themselves.
            ds.Tables.Add("LOCATION");
            

            // This table holds every LOCATION_LINK row, not only those used by this document.
            cmd.CommandText = "SELECT FROM_LOCATION_ID, TO_LOCATION_ID, COST_TO_LOCATION, TIME_TO_LOCATION FROM dbo.LOCATION_LINK";
            da.SelectCommand = cmd;
            da.Fill(ds, "LOCATION");
            #endregion
            #region Procedure table
            // No Tables.Add comes before this Fill. DataAdapter.Fill creates the PROCEDURE table
            // under that name when it does not yet exist. Each row is one language detail of a
            // procedure paragraph on one of this document's components, so a procedure written in
            // two languages gives two rows.
            sBuilder = new StringBuilder();
            // TOP 100 PERCENT allows the ORDER BY in this query text. Procedures come ordered by
            // node, link order, then paragraph.
            sBuilder.Append(" SELECT TOP 100 PERCENT dbo.PARAGRAPH_DETAIL.PARAGRAPH_DETAIL_ID AS PROCEDURE_ID, ISNULL(dbo.PROCEDURE_LINK.COMPONENT_ID, 0)");
            sBuilder.Append(" AS NODE_ID, dbo.PROCEDURE_LINK.PROCEDURE_LINK_ORDER AS PROCEDURE_ORDER, dbo.PARAGRAPH.PARAGRAPH_ID AS DOCUMENT_ID, ");
            sBuilder.Append(" dbo.PARAGRAPH_DETAIL.NAME, ISNULL(dbo.PARAGRAPH_DETAIL.DETAIL_HTML,'') AS DETAIL_HTML, dbo.LANGUAGE.NAME AS LANGUAGE");
            sBuilder.Append(" FROM  dbo.PARAGRAPH INNER JOIN");
            sBuilder.Append(" dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID INNER JOIN");
            sBuilder.Append(" dbo.PROCEDURE_LINK ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PROCEDURE_LINK.PROCEDURE_ID INNER JOIN");
            sBuilder.Append(" dbo.LANGUAGE ON dbo.PARAGRAPH_DETAIL.LANGUAGE_ID = dbo.LANGUAGE.LANGUAGE_ID INNER JOIN");
            sBuilder.Append(" dbo.COMPONENT ON dbo.PROCEDURE_LINK.COMPONENT_ID = dbo.COMPONENT.COMPONENT_ID");
            sBuilder.AppendFormat(" WHERE (dbo.COMPONENT.HEADING_ID = {0})", ID);
            sBuilder.Append(" ORDER BY NODE_ID, dbo.PROCEDURE_LINK.PROCEDURE_LINK_ORDER, DOCUMENT_ID");
            cmd.CommandText = sBuilder.ToString();
            da.SelectCommand = cmd;
            da.Fill(ds, "PROCEDURE");

            // Test procedures are reached through the test's COMPONENT_ID_FROM only. A test that
            // appears in TEST only because of its COMPONENT_ID_TO end therefore brings no rows
            // here.
            sBuilder = new StringBuilder();
            sBuilder.Append(" SELECT TOP 100 PERCENT dbo.PARAGRAPH_DETAIL.PARAGRAPH_DETAIL_ID AS PROCEDURE_ID, ISNULL(dbo.PROCEDURE_LINK.TEST_ID, 0) AS TEST_ID, ");
            sBuilder.Append(" dbo.PROCEDURE_LINK.PROCEDURE_LINK_ORDER AS PROCEDURE_ORDER, dbo.PARAGRAPH.PARAGRAPH_ID AS DOCUMENT_ID, ");
            sBuilder.Append(" dbo.PARAGRAPH_DETAIL.NAME, ISNULL(dbo.PARAGRAPH_DETAIL.DETAIL_HTML,'') AS DETAIL_HTML, dbo.LANGUAGE.NAME AS LANGUAGE");
            sBuilder.Append(" FROM  dbo.PARAGRAPH INNER JOIN");
            sBuilder.Append(" dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID INNER JOIN");
            sBuilder.Append(" dbo.PROCEDURE_LINK ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PROCEDURE_LINK.PROCEDURE_ID INNER JOIN");
            sBuilder.Append(" dbo.LANGUAGE ON dbo.PARAGRAPH_DETAIL.LANGUAGE_ID = dbo.LANGUAGE.LANGUAGE_ID INNER JOIN");
            sBuilder.Append(" dbo.TEST ON dbo.PROCEDURE_LINK.TEST_ID = dbo.TEST.TEST_ID INNER JOIN");
            sBuilder.Append(" dbo.COMPONENT ON dbo.TEST.COMPONENT_ID_FROM = dbo.COMPONENT.COMPONENT_ID");
            sBuilder.AppendFormat(" WHERE (dbo.COMPONENT.HEADING_ID = {0})", ID);
            sBuilder.Append(" ORDER BY dbo.PROCEDURE_LINK.TEST_ID, dbo.PROCEDURE_LINK.PROCEDURE_LINK_ORDER, DOCUMENT_ID");
            cmd.CommandText = sBuilder.ToString();
            da.SelectCommand = cmd;
            da.Fill(ds, "TESTPROCEDURE");
            #endregion
            #region Attachment table
            // Attachments belong to paragraph details (PROCEDURE_ID) of component procedures only.
            // DISTINCT removes the repeats that appear when one procedure is linked to several
            // components of the document.
            sBuilder = new StringBuilder();
            sBuilder.Append(" SELECT DISTINCT dbo.ATTACHMENT.PARAGRAPH_DETAIL_ID AS PROCEDURE_ID, dbo.ATTACHMENT.NAME");
            sBuilder.Append(" FROM dbo.PARAGRAPH_DETAIL INNER JOIN");
            sBuilder.Append(" dbo.PARAGRAPH ON dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN");
            sBuilder.Append(" dbo.ATTACHMENT ON dbo.PARAGRAPH_DETAIL.PARAGRAPH_DETAIL_ID = dbo.ATTACHMENT.PARAGRAPH_DETAIL_ID INNER JOIN");
            sBuilder.Append(" dbo.PROCEDURE_LINK ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PROCEDURE_LINK.PROCEDURE_ID INNER JOIN");
            sBuilder.Append(" dbo.COMPONENT ON dbo.PROCEDURE_LINK.COMPONENT_ID = dbo.COMPONENT.COMPONENT_ID");
            sBuilder.AppendFormat(" WHERE (dbo.COMPONENT.HEADING_ID = {0}) ORDER BY PROCEDURE_ID", ID);
            cmd.CommandText = sBuilder.ToString();
            da.SelectCommand = cmd;
            da.Fill(ds, "ATTACHMENT");
            #endregion
            #region Part table, part link tables and property table
            // DISTINCT folds a part linked to several components or equipment rows into one row.
            // Most nullable columns get a 0 or empty default. NUMBER, NAME, PART_TYPE and WARRANTY
            // are taken as stored, and DataSet.WriteXml leaves out null values.
            sBuilder = new StringBuilder();
            sBuilder.Append(" SELECT DISTINCT ");
            sBuilder.Append(" dbo.PART.PART_ID, dbo.PART.NUMBER, ISNULL(dbo.PART.COST,0) AS COST, dbo.PART.NAME, dbo.PART_TYPE.NAME AS PART_TYPE, ISNULL(dbo.PART.MAN_PARTNO,'') ");
            sBuilder.Append(" AS MAN_PARTNO, ISNULL(dbo.PART.MARK_DWG, '') AS MARK_DWG, ISNULL(dbo.PART.SPEC_SIZE, '') AS SPEC_SIZE, ");
            sBuilder.Append(" ISNULL(dbo.PART.LOCATIONS, '') AS LOCATIONS, ISNULL(dbo.PART.ORIG_MANUF, '') AS ORIG_MANUF, ISNULL(dbo.PART.ORIG_MAN_NO, '') ");
            sBuilder.Append(" AS ORIG_MAN_NO, ISNULL(dbo.PART.ORIG_MAN_CONTACT, '') AS ORIG_MAN_CONTACT, ISNULL(dbo.PART.DELIVERY_PERIOD, 0) ");
            sBuilder.Append(" AS DELIVERY_PERIOD, ISNULL(dbo.PART.QTY_UNIT, 0) AS QTY_UNIT, ISNULL(dbo.PART.QTY_CRANE, 0) AS QTY_CRANE, ");
            sBuilder.Append(" ISNULL(dbo.PART.QTY_TOTAL, 0) AS QTY_TOTAL, ISNULL(dbo.PART.REC_SPARE_QTY, 0) AS REC_SPARE_QTY, ");
            sBuilder.Append(" ISNULL(dbo.PART.REPLACE_INT_MONTH, 0) AS REPLACE_INT_MONTH, ISNULL(dbo.PART.REPLACE_INT_COUNT, 0) AS REPLACE_INT_COUNT, ");
            sBuilder.Append(" ISNULL(dbo.PART.REPLACE_COST, 0) AS REPLACE_COST, ISNULL(dbo.PART.DETAIL_1, '') AS DETAIL_1, ISNULL(dbo.PART.DETAIL_2, '') AS DETAIL_2, ");
            sBuilder.Append(" ISNULL(dbo.PART.DETAIL_3, '') AS DETAIL_3, ISNULL(dbo.PART.DETAIL_4, '') AS DETAIL_4, ISNULL(dbo.PART.DETAIL_5, '') AS DETAIL_5, ");
            sBuilder.Append(" ISNULL(dbo.PART.DETAIL_6, '') AS DETAIL_6, ISNULL(dbo.PART.DETAIL_7, '') AS DETAIL_7, ISNULL(dbo.PART.DETAIL_8, '') AS DETAIL_8, ");
            sBuilder.Append(" ISNULL(dbo.PART.DETAIL_9, '') AS DETAIL_9, ISNULL(dbo.PART.DETAIL_10, '') AS DETAIL_10, ISNULL(dbo.PART.NUMBER_1, 0) AS NUMBER_1, ");
            sBuilder.Append(" ISNULL(dbo.PART.NUMBER_2, 0) AS NUMBER_2, ISNULL(dbo.PART.NUMBER_3, 0) AS NUMBER_3, ISNULL(dbo.PART.NUMBER_4, 0) AS NUMBER_4, ");
            sBuilder.Append(" ISNULL(dbo.PART.NUMBER_5, 0) AS NUMBER_5, ISNULL(dbo.PART.NUMBER_6, 0) AS NUMBER_6, ISNULL(dbo.PART.NUMBER_7, 0) AS NUMBER_7, ");
            sBuilder.Append(" ISNULL(dbo.PART.NUMBER_8, 0) AS NUMBER_8, ISNULL(dbo.PART.NUMBER_9, 0) AS NUMBER_9, ISNULL(dbo.PART.NUMBER_10, 0) ");
            sBuilder.Append(" AS NUMBER_10, ISNULL(dbo.PART.MONEY_1, 0) AS MONEY_1, ISNULL(dbo.PART.MONEY_2, 0) AS MONEY_2, ISNULL(dbo.PART.MONEY_3, 0) ");
            sBuilder.Append(" AS MONEY_3, ISNULL(dbo.PART.MONEY_4, 0) AS MONEY_4, ISNULL(dbo.PART.MONEY_5, 0) AS MONEY_5, ISNULL(dbo.PART.MONEY_6, 0) ");
            sBuilder.Append(" AS MONEY_6, ISNULL(dbo.PART.MONEY_7, 0) AS MONEY_7, ISNULL(dbo.PART.MONEY_8, 0) AS MONEY_8, ISNULL(dbo.PART.MONEY_9, 0) ");
            sBuilder.Append(" AS MONEY_9, ISNULL(dbo.PART.MONEY_10, 0) AS MONEY_10, ISNULL(dbo.PART.PROJECT_ID, 0) AS PROJECT_ID, dbo.PART.WARRANTY");
            sBuilder.Append(" FROM dbo.COMPONENT INNER JOIN");
            sBuilder.Append(" dbo.COMPONENT_PART_EQUIPMENT_LINK ON ");
            sBuilder.Append(" dbo.COMPONENT.COMPONENT_ID = dbo.COMPONENT_PART_EQUIPMENT_LINK.COMPONENT_ID INNER JOIN");
            sBuilder.Append(" dbo.PART ON dbo.COMPONENT_PART_EQUIPMENT_LINK.PART_ID = dbo.PART.PART_ID INNER JOIN");
            sBuilder.Append(" dbo.PART_TYPE ON dbo.PART.PART_TYPE_ID = dbo.PART_TYPE.PART_TYPE_ID");
            sBuilder.AppendFormat(" WHERE     (dbo.COMPONENT.HEADING_ID = {0})", ID);

            cmd.CommandText = sBuilder.ToString();
            da.SelectCommand = cmd;
            da.Fill(ds, "PART");

            // The first fill into NODE_PART_INSTANCE_LINK gives one row per component, part and
            // equipment link. The table has no primary key, so Fill appends the second query's
            // rows to these without merging any of them.
            sBuilder = new StringBuilder();
            sBuilder.Append(" SELECT DISTINCT dbo.COMPONENT.COMPONENT_ID AS NODE_ID, dbo.PART.PART_ID, dbo.COMPONENT_PART_EQUIPMENT_LINK.EQUIPMENT_ID AS INSTANCE_ID");
            sBuilder.Append(" FROM dbo.COMPONENT INNER JOIN");
            sBuilder.Append(" dbo.COMPONENT_PART_EQUIPMENT_LINK ON");
            sBuilder.Append(" dbo.COMPONENT.COMPONENT_ID = dbo.COMPONENT_PART_EQUIPMENT_LINK.COMPONENT_ID INNER JOIN");
            sBuilder.Append(" dbo.PART ON dbo.COMPONENT_PART_EQUIPMENT_LINK.PART_ID = dbo.PART.PART_ID");
            sBuilder.AppendFormat(" WHERE (dbo.COMPONENT.HEADING_ID = {0})", ID);

            cmd.CommandText = sBuilder.ToString();
            da.SelectCommand = cmd;
            da.Fill(ds, "NODE_PART_INSTANCE_LINK");

            sBuilder = new StringBuilder();
            // The second Fill appends one row per component with INSTANCE_ID 0 to the
            // equipment-linked rows already loaded.
            sBuilder.Append(" SELECT DISTINCT COMPONENT_ID AS NODE_ID, PART_ID, 0 AS INSTANCE_ID");
            sBuilder.Append(" FROM dbo.COMPONENT");
            sBuilder.AppendFormat(" WHERE (HEADING_ID = {0})", ID);

            cmd.CommandText = sBuilder.ToString();
            da.SelectCommand = cmd;
            da.Fill(ds, "NODE_PART_INSTANCE_LINK");

            sBuilder = new StringBuilder();
            sBuilder.Append(" SELECT DISTINCT ");
            // The constant zero columns give part properties and node properties, filled into the
            // same PROPERTY table below, one shape. Part rows carry PART_ID, node rows carry
            // NODE_INSTANCE_LINK_ID, and the other is 0.
            sBuilder.Append(" ISNULL(dbo.COMPONENT_PART_EQUIPMENT_LINK.PART_ID, 0) AS PART_ID, 0 AS NODE_INSTANCE_LINK_ID, 0 AS MODEL_ID, 0 AS INSTANCE_ID,");
            sBuilder.Append(" 0 AS HEADING_ID, 0 AS INSPECTION_ID, 0 AS PARAGRAPH_ID, ");
            sBuilder.Append(" 0 AS PARAGRAPH_DETAIL_ID, 0 AS PARAGRAPH_GROUP_ID, 0 AS PARAGRAPH_TYPE_ID, 0 AS PART_TYPE_ID, 0 AS PROJECT_ID,  ");
            sBuilder.Append(" 0 AS RESPONSE_ID, 0 AS ROLE_ID, 0 AS SYMPTOM_ID, 0 AS TEST_ID, 0 AS TEST_TYPE_ID, 0 AS UNIT_ID, 0 AS UNIT_TYPE_ID, 0 AS USER_ID,  ");
            sBuilder.Append(" 0 AS USER_TYPE_ID, dbo.CLASS.NAME AS CLASS_NAME, dbo.PROPERTY.NAME AS PROPERTY, dbo.PROPERTY_TYPE.PROPERTY_TYPE_ID,  ");
            sBuilder.Append(" dbo.PROPERTY_TYPE.NAME AS PROPERTY_TYPE, ISNULL(dbo.DATA.Text, '') AS TEXT, ISNULL(dbo.DATA.Decimal, 0) AS DECIMAL,  ");
            // Null dates are exported as 1/1/1970 and other nulls as 0 or empty text.
            sBuilder.Append(" ISNULL(dbo.DATA.Money, 0) AS MONEY, ISNULL(dbo.DATA.Date, '1/1/1970') AS DATE, ISNULL(dbo.DATA.Boolean, 0) AS BOOLEAN ");
            // Part properties are reached through ITEM_PROPERTY_DATA_LINK.PART_ID, and the part's
            // component links then limit them to this document. The rows come sorted by PART_ID.
            sBuilder.Append(" FROM  dbo.CLASS_PROPERTY_LINK INNER JOIN ");
            sBuilder.Append(" dbo.CLASS ON dbo.CLASS_PROPERTY_LINK.CLASS_ID = dbo.CLASS.CLASS_ID INNER JOIN ");
            sBuilder.Append(" dbo.ITEM_PROPERTY_DATA_LINK INNER JOIN ");
            sBuilder.Append(" dbo.DATA ON dbo.ITEM_PROPERTY_DATA_LINK.DATA_ID = dbo.DATA.Data_ID ON  ");
            sBuilder.Append(" dbo.CLASS_PROPERTY_LINK.CLASS_PROPERTY_LINK_ID = dbo.ITEM_PROPERTY_DATA_LINK.CLASS_PROPERTY_LINK_ID INNER JOIN ");
            sBuilder.Append(" dbo.PROPERTY ON dbo.CLASS_PROPERTY_LINK.PROPERTY_ID = dbo.PROPERTY.PROPERTY_ID INNER JOIN ");
            sBuilder.Append(" dbo.PROPERTY_TYPE ON dbo.PROPERTY.PROPERTY_TYPE_ID = dbo.PROPERTY_TYPE.PROPERTY_TYPE_ID INNER JOIN ");
            sBuilder.Append(" dbo.COMPONENT_PART_EQUIPMENT_LINK ON  ");
            sBuilder.Append(" dbo.ITEM_PROPERTY_DATA_LINK.PART_ID = dbo.COMPONENT_PART_EQUIPMENT_LINK.PART_ID INNER JOIN ");
            sBuilder.Append(" dbo.COMPONENT ON dbo.COMPONENT_PART_EQUIPMENT_LINK.COMPONENT_ID = dbo.COMPONENT.COMPONENT_ID ");
            sBuilder.AppendFormat(" WHERE     (dbo.COMPONENT.HEADING_ID = {0}) ORDER BY PART_ID", ID);
            cmd.CommandText = sBuilder.ToString();
            da.SelectCommand = cmd;
            da.Fill(ds, "PROPERTY");
            #endregion
            #region Node instance link
            // Real links come first, each with its own COMPONENT_EQUIPMENT_LINK_ID as
            // NODE_INSTANCE_LINK_ID.
            sBuilder = new StringBuilder();
            sBuilder.Append(" SELECT DISTINCT  ");
            sBuilder.Append(" dbo.COMPONENT_EQUIPMENT_LINK.COMPONENT_EQUIPMENT_LINK_ID AS NODE_INSTANCE_LINK_ID, ");
            sBuilder.Append(" dbo.COMPONENT.COMPONENT_ID AS NODE_ID, dbo.COMPONENT_EQUIPMENT_LINK.EQUIPMENT_ID AS INSTANCE_ID  ");
            sBuilder.Append(" FROM dbo.COMPONENT INNER JOIN dbo.COMPONENT_EQUIPMENT_LINK ON dbo.COMPONENT.COMPONENT_ID = dbo.COMPONENT_EQUIPMENT_LINK.COMPONENT_ID ");
            sBuilder.AppendFormat(" WHERE (dbo.COMPONENT.HEADING_ID = {0})", ID);

            cmd.CommandText = sBuilder.ToString();
            da.SelectCommand = cmd;
            da.Fill(ds, "NODE_INSTANCE_LINK");

            sBuilder = new StringBuilder();
            // Appends a row per component with INSTANCE_ID 0, using COMPONENT_ID as its link ID
            // alongside the real link rows.
            sBuilder.Append(" SELECT DISTINCT COMPONENT_ID AS NODE_INSTANCE_LINK_ID, COMPONENT_ID AS NODE_ID, 0 AS INSTANCE_ID");
            sBuilder.Append(" FROM dbo.COMPONENT");
            sBuilder.AppendFormat(" WHERE (HEADING_ID = {0})", ID);

            cmd.CommandText = sBuilder.ToString();
            da.SelectCommand = cmd;
            da.Fill(ds, "NODE_INSTANCE_LINK");
            #endregion
            #region Property table (i.e. repeat part property but for nodes instead)
            // Node properties are joined through actual COMPONENT_EQUIPMENT_LINK rows, so the
            // placeholder links with INSTANCE_ID 0 added to NODE_INSTANCE_LINK above get no
            // properties here. Fill matches columns by name, so this query must keep the same
            // column names as the part property query.
            sBuilder = new StringBuilder();
            sBuilder.Append(" SELECT DISTINCT");
            sBuilder.Append(" 0 AS PART_ID, dbo.COMPONENT_EQUIPMENT_LINK.COMPONENT_EQUIPMENT_LINK_ID AS NODE_INSTANCE_LINK_ID, 0 AS MODEL_ID, ");
            sBuilder.Append(" 0 AS INSTANCE_ID, 0 AS HEADING_ID, 0 AS INSPECTION_ID, 0 AS PARAGRAPH_ID, 0 AS PARAGRAPH_DETAIL_ID, 0 AS PARAGRAPH_GROUP_ID, ");
            sBuilder.Append(" 0 AS PARAGRAPH_TYPE_ID, 0 AS PART_TYPE_ID, 0 AS PROJECT_ID, 0 AS RESPONSE_ID, 0 AS ROLE_ID, 0 AS SYMPTOM_ID, 0 AS TEST_ID, ");
            sBuilder.Append(" 0 AS TEST_TYPE_ID, 0 AS UNIT_ID, 0 AS UNIT_TYPE_ID, 0 AS USER_ID, 0 AS USER_TYPE_ID, dbo.CLASS.NAME AS CLASS_NAME, ");
            sBuilder.Append(" dbo.PROPERTY.NAME AS PROPERTY, dbo.PROPERTY_TYPE.PROPERTY_TYPE_ID, dbo.PROPERTY_TYPE.NAME AS PROPERTY_TYPE, ");
            sBuilder.Append(" ISNULL(dbo.DATA.Text, '') AS TEXT, ISNULL(dbo.DATA.Decimal, 0) AS DECIMAL, ISNULL(dbo.DATA.Money, 0) AS MONEY, ISNULL(dbo.DATA.Date, ");
            sBuilder.Append(" '1/1/1970') AS DATE, ISNULL(dbo.DATA.Boolean, 0) AS BOOLEAN");
            sBuilder.Append(" FROM dbo.COMPONENT INNER JOIN");
            sBuilder.Append(" dbo.COMPONENT_EQUIPMENT_LINK ON dbo.COMPONENT.COMPONENT_ID = dbo.COMPONENT_EQUIPMENT_LINK.COMPONENT_ID INNER JOIN");
            sBuilder.Append(" dbo.CLASS_PROPERTY_LINK INNER JOIN");
            sBuilder.Append(" dbo.CLASS ON dbo.CLASS_PROPERTY_LINK.CLASS_ID = dbo.CLASS.CLASS_ID INNER JOIN");
            sBuilder.Append(" dbo.ITEM_PROPERTY_DATA_LINK INNER JOIN");
            sBuilder.Append(" dbo.DATA ON dbo.ITEM_PROPERTY_DATA_LINK.DATA_ID = dbo.DATA.Data_ID ON ");
            sBuilder.Append(" dbo.CLASS_PROPERTY_LINK.CLASS_PROPERTY_LINK_ID = dbo.ITEM_PROPERTY_DATA_LINK.CLASS_PROPERTY_LINK_ID INNER JOIN");
            sBuilder.Append(" dbo.PROPERTY ON dbo.CLASS_PROPERTY_LINK.PROPERTY_ID = dbo.PROPERTY.PROPERTY_ID INNER JOIN");
            sBuilder.Append(" dbo.PROPERTY_TYPE ON dbo.PROPERTY.PROPERTY_TYPE_ID = dbo.PROPERTY_TYPE.PROPERTY_TYPE_ID ON ");
            sBuilder.Append(" dbo.COMPONENT_EQUIPMENT_LINK.COMPONENT_EQUIPMENT_LINK_ID = dbo.ITEM_PROPERTY_DATA_LINK.COMPONENT_EQUIPMENT_LINK_ID");
            sBuilder.AppendFormat(" WHERE (dbo.COMPONENT.HEADING_ID = {0}) ORDER BY NODE_INSTANCE_LINK_ID", ID);

            cmd.CommandText = sBuilder.ToString();
            da.SelectCommand = cmd;
            da.Fill(ds, "PROPERTY");
            #endregion
            // WriteSchema puts the schema in the file so a reader can rebuild column types. The
            // file goes straight under Path with a backslash separator.
            ds.WriteXml(Path + @"\" + sFileName, XmlWriteMode.WriteSchema);




            // Only the file name is returned, without Path. The connection and adapter are
            // released here after the XML has been written.
            cmd.Connection.Close();
            cmd.Dispose();
            da.Dispose();
            ds.Dispose();

            return sFileName;
        }
        /// <summary>
        /// Both version columns are strings, so the values are written as text.
        /// </summary>
        private DataTable MakeVersionTable()
        {
            // The table name VERSION becomes that table's element name in the exported XML.
            DataTable table = new DataTable("VERSION");
            DataColumn column;

            // Create new DataColumn, set DataType, ColumnName and add to DataTable.
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "DATABASE_VERSION";
            table.Columns.Add(column);

            // Create second column.
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "APPLICATION_VERSION";
            table.Columns.Add(column);

            return table;
        }

        /// <summary>
        /// Opens a connection, runs the internal Copy inside one transaction and returns the new
        /// document, whose project is iProjectID. When the internal copy throws, nothing is
        /// committed and the exception reaches the caller after the rollback.
        /// </summary>
        public Document Copy(int iProjectID, CopyType CopyAction)
        {
            
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = Globals.ConnectionString;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cnn;
            cnn.Open();
            // The whole copy, including every nested heading, runs in one serializable
            // transaction. Any exception rolls all of it back and is rethrown, so either the full
            // copy is committed or none of it.
            SqlTransaction myTrans = cmd.Connection.BeginTransaction(System.Data.IsolationLevel.Serializable);
            cmd.Transaction = myTrans;
            Document returnDoc = null;

            try
            {
                // Under Serializable isolation, rows read during the copy stay locked against
                // changes by other connections until the commit or the rollback.
                returnDoc = Copy(iProjectID, cmd, CopyAction);
                cmd.Transaction.Commit();
            }
            catch
            {
                cmd.Transaction.Rollback();
                throw;
            } 
            finally
            {
                cmd.Connection.Close();
                cmd.Dispose();
            }

            return returnDoc;
        }
        internal Document Copy(int iProjectID, SqlCommand cmd, CopyType CopyAction)
        {
            // Language 1 is passed when no language is given. It only matters for COPY_TRANSLATE.
            return Copy(iProjectID, cmd, CopyAction, 1);
        }
        /// <summary>
        /// Works in a fixed order on the caller's command. It copies this HEADING row, handles the
        /// language names according to CopyAction, moves the new row to iProjectID, and then copies
        /// either executive-summary data or the child headings.
        /// </summary>
        internal Document Copy(int iProjectID, SqlCommand cmd, CopyType CopyAction, int iLanguageID)
        {
            Document NewDoc = null;
            
            try
            {
                // The inserted row still carries the source's PARENT_ID and PROJECT_ID. PROJECT_ID
                // is moved to the target project further down.
                cmd.CommandText = String.Format(@"INSERT INTO HEADING (VERSION_ID, NAME, DESCRIPTION, SORT_ORDER, PART_ID, HEADING_TYPE_ID, PARENT_ID, PROJECT_ID, FUNCTION_OF, TRACKID, HEADING_SELECTION_ID, REQ_DATE, REQ_DATE_SHOW, PENALTY_DAYRATE, PENALTY_START, DEL_DATE, WEIGHTING, EDIT_WEIGHTING, SHOW_VENDOR_WEIGHT, VENDOR_PRICE_REQ,DELIVERY_DATE_REQ, POINTS, UPDATE_TIME, UPDATE_USER_ID, MASTER, CLASS_ID,COMPLIANCE_SELECT_REQUIRED_DEFAULT,RESPONSE_ALLOWED_DEFAULT,RESPONSE_REQUIRED_DEFAULT, ALLOW_UNIT_CHANGE_VENDOR_DEFAULT,DOC_PREFIX_TYPE,VENDOR_PRICE_REQ_DEFAULT)SELECT VERSION_ID, NAME, DESCRIPTION, SORT_ORDER, PART_ID, HEADING_TYPE_ID, PARENT_ID, PROJECT_ID, FUNCTION_OF, TRACKID, HEADING_SELECTION_ID, REQ_DATE, REQ_DATE_SHOW, PENALTY_DAYRATE, PENALTY_START, DEL_DATE, WEIGHTING, EDIT_WEIGHTING, SHOW_VENDOR_WEIGHT, VENDOR_PRICE_REQ,DELIVERY_DATE_REQ, POINTS, UPDATE_TIME, UPDATE_USER_ID, MASTER, CLASS_ID, COMPLIANCE_SELECT_REQUIRED_DEFAULT,RESPONSE_ALLOWED_DEFAULT,RESPONSE_REQUIRED_DEFAULT, ALLOW_UNIT_CHANGE_VENDOR_DEFAULT,DOC_PREFIX_TYPE,VENDOR_PRICE_REQ_DEFAULT FROM HEADING WHERE HEADING_ID = {0} ", ID);
                // The new heading's ID is read back with SCOPE_IDENTITY in the same batch as the
                // insert, on the same command and transaction.
                cmd.CommandText += "; SELECT SCOPE_IDENTITY() AS NEWVAL";
                // The INSERT returns no result set, so ExecuteScalar reads the SELECT.
                // SCOPE_IDENTITY comes back as a decimal, which Convert.ToInt32 turns into the new
                // HEADING_ID.
                Int32 NewDocumentID = Convert.ToInt32(cmd.ExecuteScalar());

                // The new document keeps this document's user context and selected vendor.
                NewDoc = new Document(NewDocumentID, m_UserContextID, iProjectID, m_SelectedVendorID);
                NewDoc.m_ProjectID = iProjectID;

                // A translated copy takes the name in iLanguageID only when exactly one
                // HEADING_LANGUAGE row exists for it. It copies no HEADING_LANGUAGE rows.
                if (CopyAction == CopyType.COPY_TRANSLATE)
                {
                    cmd.CommandText = String.Format("SELECT COUNT(*) FROM HEADING_LANGUAGE WHERE HEADING_ID = {0} AND LANGUAGE_ID = {1}", this.ID, iLanguageID);
                    Int32 HasNameTranslation = Convert.ToInt32(cmd.ExecuteScalar());
                    if (HasNameTranslation == 1)
                    {
                        // The name is taken from the source heading's row for iLanguageID, because
                        // the new heading has no HEADING_LANGUAGE rows of its own at this point.
                        cmd.CommandText = String.Format("UPDATE HEADING SET [NAME] = (SELECT [NAME] FROM HEADING_LANGUAGE WHERE HEADING_ID = {0} AND LANGUAGE_ID = {1}) WHERE HEADING_ID = {2}",
                            this.ID, iLanguageID, NewDocumentID);
                        cmd.ExecuteNonQuery();
                    }

                }
                else
                {
                    // Every other copy type keeps all language names of the source heading.
                    // CopyType values are compared with equality, so a combined value such as 3
                    // matches no branch and copies no names.
                    if (CopyAction == CopyType.COPY_DOCUMENT || CopyAction == CopyType.COPY_MULTILANG || CopyAction == CopyType.COPY_SECTION)
                    {
                        // Each inserted row is stamped with the current user as UPDATE_USER_ID and
                        // the SQL time expression from Globals.SqlTimeZoneOffset as UPDATE_DATE.
                        // LANGUAGE_ID and NAME come from the source rows.
                        cmd.CommandText = String.Format(@"INSERT INTO HEADING_LANGUAGE (HEADING_ID, LANGUAGE_ID, NAME, UPDATE_USER_ID, UPDATE_DATE) SELECT HEADING_ID, LANGUAGE_ID, NAME, {0} AS UPDATE_USER_ID, " + Globals.SqlTimeZoneOffset + " AS UPDATE_DATE FROM HEADING_LANGUAGE WHERE HEADING_ID = {1}",
                            m_UserContextID, this.ID);
                        cmd.ExecuteNonQuery();
                    }
                }
                // Until this update the new row sits in the source's project, so every step above
                // works on a heading that still belongs to that project.
                cmd.CommandText = String.Format("UPDATE HEADING SET PROJECT_ID = {0} WHERE HEADING_ID = {1}", iProjectID, NewDocumentID);
                cmd.ExecuteNonQuery();
                //check if it is an executive Summary which should also get custom columns
                cmd.CommandText = String.Format("SELECT HEADING_TYPE_ID FROM HEADING WHERE HEADING_ID = {0}", NewDocumentID);
                Int32 iDocType = Convert.ToInt32(cmd.ExecuteScalar());
                // Any integer casts to DocType without error, so an unknown type takes the
                // CopyDocumentContents path like any ordinary document.
                DocType oDocType = (DocType)iDocType;

                // An executive summary copies its summary columns and actions instead of child
                // headings.
                if (oDocType == DocType.EXEC_SUMMARY)
                {
                    CopyExecutiveSummary(iProjectID, NewDocumentID, cmd);
                }
                else
                {
                    CopyDocumentContents(iProjectID, cmd, CopyAction, NewDoc, iLanguageID);
                }
            }
            catch (Exception ex)
            {
                // The failing SQL text is traced before the exception is rethrown to the caller,
                // whose transaction then rolls back.
                Debug.Trace(ex.Message + ": " + cmd.CommandText);
                throw; 
            }

            return NewDoc;
        }

        //so this deserves its own call because it is not the document headings 
        //we are copying but the the executive summary columns an actions
        private void CopyExecutiveSummary(int iProjectID, int iNewDocumentID, SqlCommand cmd)
        {
            // The summaries are loaded for m_ProjectID, the project cached when this object was
            // built, and through the caller's command. Each one is then copied onto iNewDocumentID
            // within iProjectID inside the same transaction.
            ExecSummaries summaries = new ExecSummaries(this.m_ProjectID, this.ID, m_UserContextID, false);
            summaries.Load(this.m_ProjectID, this.ID, cmd);
            foreach (ExecSummary Summary in summaries)
            {
                Summary.Copy(iNewDocumentID, iProjectID, cmd);
            }
        }

        private void CopyDocumentContents(int iProjectID, SqlCommand cmd, CopyType CopyAction, Document NewDoc, int iLanguageID)
        {
            //copy the document's contents
            Headings htObjs = new Headings(m_UserContextID);
            // Both loads use the caller's command, so reading the new document sees the HEADING
            // row inserted earlier in this transaction.
            htObjs.Load(this, cmd);
            Headings NewHeadings = new Headings(m_UserContextID);
            NewHeadings.Load(NewDoc, cmd);
            foreach (Heading oHeading in htObjs)
            {
                // The same command, and so the same transaction, is passed to each heading copy.
                // The copied heading is added to the new document's list.
                NewHeadings.Add(oHeading.Copy(iProjectID, cmd, CopyAction, iLanguageID), cmd);
            }
        }

        public ValidateError GetValidation(ValidateOption ValidationFlags)
        {            
            // The flags are split into single values. Checks run in the order returned and stop at
            // the first failure, and each check may open its own connection.
            System.Collections.ArrayList EnumValues = EnumReader.GetValuesFromEnum(typeof(ValidateOption), (int)ValidationFlags);
            

            // Any value without a case of its own reaches default and passes. With no flags set
            // the loop runs zero times and the result is success.
            foreach (int value in EnumValues)
            {
                switch ((ValidateOption)value)
                {
                    case ValidateOption.VALIDATE_PARAGRAPHS_SELECTED:
                        if (!this.ValidateParagraphSelected()) return ValidateError.VALIDATE_PARAGRAPHS_SELECTED;
                        break;
                    case ValidateOption.VALIDATE_OPTION_ACCEPTED:
                        if (!this.ValidateOptionAccepted()) return ValidateError.VALIDATE_OPTION_ACCEPTED;
                        break;
                    case ValidateOption.VALIDATE_REVISION_ACCEPTED:
                        // Revision, delivery and imminent-delivery checks get m_SelectedVendorID
                        // as an argument. The other vendor-dependent checks read the same field
                        // themselves through m_SelectedVendorID or SelectedVendorUnitID.
                        if (!this.ValidateRevisionAccepted(m_SelectedVendorID)) return ValidateError.VALIDATE_REVISION_ACCEPTED;
                        break;
                    case ValidateOption.VALIDATE_PARAGRAPHS_AVAILABLE:
                        if (!this.ValidateParagraphsAvailable()) return ValidateError.VALIDATE_PARAGRAPHS_AVAILABLE;
                        break;
                    case ValidateOption.VALIDATE_DELIVERY_FAILURE:
                        if (!this.ValidateDeliveryFailure(m_SelectedVendorID)) return ValidateError.VALIDATE_DELIVERY_FAILURE;
                        break;
                    case ValidateOption.VALIDATE_IMMINENT_DELIVERY:
                        if (!this.ValidateImminentDelivery(m_SelectedVendorID)) return ValidateError.VALIDATE_IMMINENT_DELIVERY;
                        break;
                    case ValidateOption.VALIDATE_NO_SUBMISSION:
                        if (!this.ValidateNoSubmission()) return ValidateError.VALIDATE_NO_SUBMISSION;
                        break;
                    case ValidateOption.VALIDATE_SPARES_INPUT:
                        if (!this.ValidateSparesInput()) return ValidateError.VALIDATE_SPARES_INPUT;
                        break;
                    case ValidateOption.VALIDATE_INSPECTIONS_ACTIONED:
                        if (!this.ValidateInspectionsActioned()) return ValidateError.VALIDATE_INSPECTIONS_ACTIONED;
                        break;
                    case ValidateOption.VALIDATE_MULTILINGUAL_PARAGRAPH:
                        if (!this.ValidateParagraphsEditableNoHistory()) return ValidateError.VALIDATE_MULTILINGUAL_PARAGRAPH;
                        break;
                    case ValidateOption.VALIDATE_EXCLUSION_ACCEPTED:
                        if (!this.ValidateExclusionAccepted()) return ValidateError.VALIDATE_EXCLUSION_ACCEPTED;
                        break;
                    case ValidateOption.VALIDATE_SCORING_COMPLETATED:
                        if (!this.ValidateScoringCompleted()) return ValidateError.VALIDATE_SCORING_COMPLETATED;
                        break;
                    case ValidateOption.VALIDATE_PERCENT_COMPLETED:
                        // CompletedPercent is rounded to two places, so 99.996 reads as 100.00 and
                        // passes.
                        if (this.CompletedPercent < 100) return ValidateError.VALIDATE_PERCENT_COMPLETED;
                        break;
                    case ValidateOption.VALIDATE_COMPLIANCE_DONE:
                        // ValidateCorrespondenceDone receives the current user context and also
                        // reads SelectedVendorUnitID, so its result depends on the vendor set
                        // before GetValidation is called.
                        if (!this.ValidateCorrespondenceDone(m_UserContextID)) return ValidateError.VALIDATE_COMPLIANCE_DONE;
                        break;
                    case ValidateOption.VALIDATE_UNIT_RATE_INPUT:
                        if (!this.ValidateUnitsEntered()) return ValidateError.VALIDATE_UNIT_RATE_INPUT;
                        break;
                    case ValidateOption.VALIDATE_HAS_PRICING:
                        if (!this.ValidatePricedItems()) return ValidateError.VALIDATE_HAS_PRICING;
                        break;
                    case ValidateOption.VALIDATE_HAS_CONTENT:
                        // Part lists and executive summaries skip the content check. Here continue
                        // has the same effect as break.
                        if (TypeID == (Int32)DocType.PART_LIST ||
                            TypeID == (Int32)DocType.EXEC_SUMMARY ||
                            this.ValidateHasContent()) continue;
                        return ValidateError.VALIDATE_HAS_CONTENT;
                    case ValidateOption.VALIDATE_HEADINGS_TRANSLATED:
                        if (!this.ValidateHeadingsTranslated()) return ValidateError.VALIDATE_HEADINGS_TRANSLATED;
                        break;
                    default:
                        break;
                }
            }
            return ValidateError.VALIDATE_SUCCESS;
        }

        /// <summary>
        /// Most validators below follow one pattern. They return true once the project reaches
        /// PROGRESS_IN_UPDATE or later, open their own connection before the try, run one count,
        /// and treat a count of zero as success and any exception as failure.
        /// </summary>
        private Boolean ValidateParagraphsAvailable()
        {
            // GetProjectID is the static lookup, a separate query from the ProjectID property.
            // Both read PROJECT_ID from this document's HEADING row.
            ApprovalStatus eProjectStatus = Project.GetApprovalStatus(GetProjectID(this.ID));
            
            // Projects at or past PROGRESS_IN_UPDATE skip this check, which relies on the numeric
            // order of ApprovalStatus.
            if (eProjectStatus >= ApprovalStatus.PROGRESS_IN_UPDATE) 
                return true;
            
            Boolean retValue = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                // Counts paragraph rows whose paragraph status is not 2, or whose paragraph is
                // status 2 while its base-language detail is not. Any such row fails the check.
                cmd.CommandText = String.Format(@"SELECT COUNT(dbo.PARAGRAPH.PARAGRAPH_ID) AS UNAVAILABLE_PARAGRAPHS
                    FROM  dbo.PARAGRAPH_HEADING_LINK INNER JOIN
                    dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN
					dbo.PARAGRAPH_DETAIL ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID INNER JOIN
					dbo.HEADING ON dbo.PARAGRAPH_HEADING_LINK.HEADING_ID = dbo.HEADING.HEADING_ID INNER JOIN
					dbo.PROJECT ON dbo.HEADING.PROJECT_ID = dbo.PROJECT.PROJECT_ID
                    WHERE ((dbo.PARAGRAPH.PARAGRAPH_STATUS_ID <> 2) OR ((dbo.PARAGRAPH.PARAGRAPH_STATUS_ID = 2) AND (dbo.PARAGRAPH_DETAIL.PARAGRAPH_STATUS_ID <> 2) AND (dbo.PARAGRAPH_DETAIL.LANGUAGE_ID = dbo.PROJECT.BASE_LANGUAGE_ID)))
                    AND HEADING.HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0})) ", this.ID);

                // A query error makes the result false.
                retValue = !Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch
            {
                retValue = false;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return retValue;
        }
        
        /// <summary>
        /// Fails when any accepted response from VendorID is overdue on a heading that is not
        /// excluded, or that is excluded with that same vendor ID. The current time comes from
        /// Globals.SqlTimeZoneOffset, placed into the SQL both as argument {2} and by
        /// concatenation.
        /// </summary>
        private Boolean ValidateDeliveryFailure(int VendorID)
        {
            ApprovalStatus eProjectStatus = Project.GetApprovalStatus(GetProjectID(this.ID));
            if (eProjectStatus >= ApprovalStatus.PROGRESS_IN_UPDATE) return true;
            
            Boolean retValue = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                // Counts this vendor's accepted responses whose promised delivery date has passed
                // while the heading has no DEL_DATE, or whose promised commissioning date has
                // passed while it has no COM_DATE. Any hit fails.
                cmd.CommandText = String.Format(@"SELECT COUNT(RESPONSE_ID) FROM RESPONSE 
                    INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
                    WHERE HEADING.HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0}))
                    AND ((ISNULL(HEADING.EXCLUDE,0) = 0) OR (ISNULL(HEADING.EXCLUDE,0) = {1}))
                    AND ((HEADING.DEL_DATE IS NULL AND RESPONSE.VENDOR_ID = {1}
                    AND ISNULL(RESPONSE.ACCEPT,0) > 0	
                    AND ((PROM_DATE IS NOT NULL) AND ({2} >= PROM_DATE)))OR
                    (HEADING.COM_DATE IS NULL AND RESPONSE.VENDOR_ID = {1} 
                    AND ISNULL(RESPONSE.ACCEPT,0) > 0	
                    AND ((PROM_COM_DATE IS NOT NULL) AND (" + Globals.SqlTimeZoneOffset + @" >= PROM_COM_DATE))))",
                    this.ID, VendorID, Globals.SqlTimeZoneOffset);
                retValue = !Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch
            {
                retValue = false;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return retValue;
        }

        /// <summary>
        /// ACCEPT is tested with &lt;&gt; 0 here but &gt; 0 in ValidateDeliveryFailure. Any
        /// response that fails ValidateDeliveryFailure also fails here, because a time past
        /// PROM_DATE is also past PROM_DATE minus 30 days.
        /// </summary>
        private Boolean ValidateImminentDelivery(int VendorID)
        {
            ApprovalStatus eProjectStatus = Project.GetApprovalStatus(GetProjectID(this.ID));
            if (eProjectStatus >= ApprovalStatus.PROGRESS_IN_UPDATE) return true;

            Boolean retValue = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                // Fires 30 days early. A promised date 30 days ahead or closer already counts.
                cmd.CommandText = String.Format(@"SELECT COUNT(RESPONSE_ID) FROM RESPONSE 
                    INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
                    WHERE HEADING.HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0}))
                    AND ((ISNULL(HEADING.EXCLUDE,0) = 0) OR (ISNULL(HEADING.EXCLUDE,0) = {1}))
                    AND ((HEADING.DEL_DATE IS NULL AND RESPONSE.VENDOR_ID = {1} 
                    AND ISNULL(RESPONSE.ACCEPT,0) <> 0	
                    AND ((PROM_DATE IS NOT NULL) AND ({2} >= DATEADD(day,-30,PROM_DATE))))OR
                    (HEADING.COM_DATE IS NULL AND RESPONSE.VENDOR_ID = {1} 
                    AND ISNULL(RESPONSE.ACCEPT,0) <> 0	
                    AND ((PROM_COM_DATE IS NOT NULL) AND (" + Globals.SqlTimeZoneOffset + @" >= DATEADD(day,-30,PROM_COM_DATE)))))",
                    this.ID, VendorID, Globals.SqlTimeZoneOffset);
                retValue = !Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch
            {
                retValue = false;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return retValue;
        }
        private Boolean ValidateParagraphSelected()
        {
            ApprovalStatus eProjectStatus = Project.GetApprovalStatus(GetProjectID(this.ID));
            
            if (eProjectStatus >= ApprovalStatus.PROGRESS_IN_UPDATE) 
                return true;
            
            Boolean retValue = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                // Any unselected paragraph reported by GetUnselectedParagraphCount23 fails the
                // check.
                cmd.CommandText = String.Format(@"SELECT UNSELECTED_COUNT FROM GetUnselectedParagraphCount23({0}) ", this.ID);

                // If the function returns no row, ExecuteScalar gives null, which converts to
                // false, and the check passes.
                retValue = !Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch
            {
                retValue = false;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return retValue;
        }

        /// <summary>
        /// Example: three qualifying headings, each with linked paragraphs, where one has no
        /// response from the vendor and one has a required-text response whose TEXT is empty.
        /// OUTSTANDING is then 2, and the check fails. A priced response counts as missing only
        /// when UNITS is above 0 and PRICE is 0.
        /// </summary>
        private Boolean ValidateNoSubmission()
        {
            ApprovalStatus eProjectStatus = Project.GetApprovalStatus(GetProjectID(this.ID));
            if (eProjectStatus >= ApprovalStatus.PROGRESS_IN_UPDATE) return true;

            Boolean retValue = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                // The vendor checked is m_SelectedVendorID. A heading with any requirement but no
                // linked paragraphs is ignored. A heading with no response from the vendor adds
                // one outstanding item, otherwise each incomplete requirement on a response adds
                // one.
                cmd.CommandText = String.Format(@"BEGIN
                     DECLARE @heading_id INT;
                     SET @heading_id = {0};
                     DECLARE @vendor_unit_id INT;
                     SET @vendor_unit_id = {1};
                        DECLARE @HEADING_ID1 INT;
                     DECLARE @OUTSTANDING INT;
                     SET @OUTSTANDING = 0;
                     DECLARE SELECTCURSOR CURSOR FOR
                     SELECT HEADING_ID FROM HEADING WHERE ((ISNULL(COMPLIANCE_SELECT_REQUIRED,0) = 1) OR
                       (ISNULL(RESPONSE_REQUIRED,0) = 1) OR
                       (ISNULL(VENDOR_PRICE_REQ,0) = 1) OR
                       ((ISNULL(REQ_DATE_SHOW,0) = 1)AND ((REQ_DATE IS NOT NULL)OR(ISNULL(REQ_DATE_DAYS,0) <> 0))) OR
                       ((ISNULL(REQ_COM_DATE_SHOW,0) = 1)AND ((REQ_COM_DATE IS NOT NULL)OR(ISNULL(REQ_COM_DATE_DAYS,0) <> 0))))
                       AND HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings(@heading_id))
                     OPEN SELECTCURSOR;
                     FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;
                     WHILE @@FETCH_STATUS = 0
                     BEGIN
                      IF(SELECT COUNT(PARAGRAPH_HEADING_LINK_ID) AS PARAGRAPHLINK_COUNT
                       FROM  dbo.PARAGRAPH_HEADING_LINK
                       WHERE (HEADING_ID = @HEADING_ID1)) > 0
                       BEGIN
                        IF(SELECT COUNT(RESPONSE_ID) FROM RESPONSE WHERE HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @vendor_unit_id) = 0
                         BEGIN
                          SET @OUTSTANDING = @OUTSTANDING + 1;
                         END
                        ELSE
                         BEGIN
                          -- There are submissions, but are they all complete?
                          SET @OUTSTANDING = @OUTSTANDING + (SELECT COUNT(RESPONSE_ID) FROM RESPONSE 
                           INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
                           WHERE RESPONSE.HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @vendor_unit_id AND
                           ISNULL(COMPLIANCE_SELECT_REQUIRED,0) = 1 AND (COMPLIANCE_ID IS NULL OR (COMPLIANCE_ID = 2 AND LEN([TEXT]) = 0)));

                          SET @OUTSTANDING = @OUTSTANDING + (SELECT COUNT(RESPONSE_ID) FROM RESPONSE 
                           INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
                           WHERE RESPONSE.HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @vendor_unit_id AND
                           ISNULL(RESPONSE_REQUIRED,0) = 1 AND LEN([TEXT]) = 0);

                          SET @OUTSTANDING = @OUTSTANDING + (SELECT COUNT(RESPONSE_ID) FROM RESPONSE 
                           INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
                           WHERE RESPONSE.HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @vendor_unit_id AND
                           ISNULL(VENDOR_PRICE_REQ,0) = 1 AND ISNULL(UNITS,0)> 0 AND ISNULL(PRICE,0) = 0 AND
                           ((ISNULL(COMPLIANCE_SELECT_REQUIRED,0) = 0) OR (ISNULL(COMPLIANCE_SELECT_REQUIRED,0) = 1 AND ISNULL(COMPLIANCE_ID,0) < 2)));

                          SET @OUTSTANDING = @OUTSTANDING + (SELECT COUNT(RESPONSE_ID) FROM RESPONSE 
                           INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
                           WHERE RESPONSE.HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @vendor_unit_id AND
                           ((ISNULL(REQ_DATE_SHOW,0) = 1)AND ((REQ_DATE IS NOT NULL)OR(ISNULL(REQ_DATE_DAYS,0) <> 0))) AND
                           ((PROM_DATE IS NULL)AND(ISNULL(PROM_DATE_DAYS,0)=0)));
     
                          SET @OUTSTANDING = @OUTSTANDING + (SELECT COUNT(RESPONSE_ID) FROM RESPONSE 
                           INNER JOIN HEADING ON HEADING.HEADING_ID = RESPONSE.HEADING_ID
                           WHERE RESPONSE.HEADING_ID = @HEADING_ID1 AND RESPONSE.VENDOR_ID = @vendor_unit_id AND
                           ((ISNULL(REQ_COM_DATE_SHOW,0) = 1)AND ((REQ_COM_DATE IS NOT NULL)OR(ISNULL(REQ_COM_DATE_DAYS,0) <> 0))) AND
                           ((PROM_COM_DATE IS NULL)AND(ISNULL(PROM_COM_DATE_DAYS,0)=0)));

                         END
                       END
                      FETCH NEXT FROM SELECTCURSOR INTO @HEADING_ID1;
                     END;
                     CLOSE SELECTCURSOR;
                     DEALLOCATE SELECTCURSOR;
                        SELECT @OUTSTANDING AS OUTSTANDING;
                    END;",
                   this.ID, m_SelectedVendorID);

                // OUTSTANDING is converted to a boolean and negated, so 0 outstanding items
                // returns true.
                retValue = !Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch
            {
                retValue = false;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return retValue;
        }
        public Boolean ValidateSparesInput()
        {
            ApprovalStatus eProjectStatus = Project.GetApprovalStatus(GetProjectID(this.ID));
            if (eProjectStatus >= ApprovalStatus.PROGRESS_IN_UPDATE)
                return true;
            Boolean retValue = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                // Only part lists are checked, and every other document type passes. For part
                // lists, no vendor parts in the project fails, and otherwise each part must pass
                // its own spares check.
                if (TypeID == (int)DocType.PART_LIST)
                {
                    cmd.CommandText = String.Format(@"SELECT COUNT(PART_ID) FROM PART WHERE VENDOR_ID = {0} AND PROJECT_ID = {1} ",
                        m_SelectedVendorID, ProjectID);
                    retValue = Convert.ToBoolean(cmd.ExecuteScalar());
                    if (retValue)
                    {
                        Parts lstParts = new Parts(m_UserContextID);
                        // The vendor parts are loaded again through Parts, using GetProjectID for
                        // the project rather than the ProjectID property used in the count above.
                        lstParts.LoadVendorParts(m_SelectedVendorID, GetProjectID(this.ID));
                        foreach (Part oPart in lstParts)
                        {
                            // Part.GetValidation takes the single VALIDATE_SPARES_INPUT flag and
                            // returns a bool, unlike Document.GetValidation. The first part that
                            // fails ends the loop.
                            if (!oPart.GetValidation(ValidateOption.VALIDATE_SPARES_INPUT))
                            {
                                retValue = false;
                                break;
                            }
                        }

                    }

                }
            }
            catch
            {
                retValue = false;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return retValue;
        }
        
        /// <summary>
        /// The static Has...Requirement methods take a document ID, not an instance. Each counts
        /// the subheadings from GetSubHeadings that have one requirement column set, returns true
        /// for any count above zero, and traces errors and returns false.
        /// </summary>
        public static Boolean HasPricingRequirement(int iDocumentID)
        {
            Boolean retValue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = String.Format("SELECT COUNT (HEADING_ID) FROM HEADING WHERE HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0})) AND ISNULL(VENDOR_PRICE_REQ, 0) = 1", iDocumentID);
                // True when any subheading needs a vendor price. Errors give false.
                retValue = Convert.ToBoolean(Convert.ToInt32(cmd.ExecuteScalar()));
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return retValue;
        }

        /// <summary>
        /// Compliance counterpart of HasPricingRequirement, testing COMPLIANCE_SELECT_REQUIRED for
        /// the value 1.
        /// </summary>
        public static Boolean HasComplianceRequirement(int iDocumentID)
        {
            Boolean retValue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = String.Format("SELECT COUNT (HEADING_ID) FROM HEADING WHERE HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0})) AND ISNULL(COMPLIANCE_SELECT_REQUIRED, 0) = 1", iDocumentID);
                retValue = Convert.ToBoolean(Convert.ToInt32(cmd.ExecuteScalar()));
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return retValue;
        }

        /// <summary>
        /// Text counterpart, testing RESPONSE_REQUIRED for the value 1.
        /// </summary>
        public static Boolean HasTextRequirement(int iDocumentID)
        {
            Boolean retValue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = String.Format("SELECT COUNT (HEADING_ID) FROM HEADING WHERE HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0})) AND ISNULL(RESPONSE_REQUIRED, 0) = 1", iDocumentID);
                retValue = Convert.ToBoolean(Convert.ToInt32(cmd.ExecuteScalar()));
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return retValue;
        }

        public static Boolean HasDeliveryRequirement(int iDocumentID)
        {
            Boolean retValue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // A delivery requirement is either a fixed REQ_DATE or a positive number of days.
                cmd.CommandText = String.Format("SELECT COUNT (HEADING_ID) FROM HEADING WHERE HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0})) AND ((REQ_DATE IS NOT NULL) OR (ISNULL(REQ_DATE_DAYS, 0) > 0))", iDocumentID);
                retValue = Convert.ToBoolean(Convert.ToInt32(cmd.ExecuteScalar()));
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return retValue;
        }

        /// <summary>
        /// Commissioning counterpart of HasDeliveryRequirement. It is true when any subheading has
        /// REQ_COM_DATE set or REQ_COM_DATE_DAYS above 0.
        /// </summary>
        public static Boolean HasCommissioningRequirement(int iDocumentID)
        {
            Boolean retValue = false;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = String.Format("SELECT COUNT (HEADING_ID) FROM HEADING WHERE HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0})) AND ((REQ_COM_DATE IS NOT NULL) OR (ISNULL(REQ_COM_DATE_DAYS, 0) > 0))", iDocumentID);
                retValue = Convert.ToBoolean(Convert.ToInt32(cmd.ExecuteScalar()));
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return retValue;
        }

        public static int GetProjectID(int iDocumentID)
        {
            int retValue = 0;
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = String.Format("SELECT PROJECT_ID FROM HEADING WHERE (HEADING_ID = {0})", iDocumentID);
                // A missing heading gives 0, because Convert.ToInt32 turns the null result into 0.
                // Errors also give 0.
                retValue = Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return retValue;
        }

        public static Boolean GetHasSubmissions(int iDocumentID, int iVendorID)
        {
            // Starts true, so a query error reports that submissions exist.
            Boolean retValue = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            // Open is outside the try, so a failure to connect throws to the caller rather than
            // returning the starting value true.
            cmd.Connection.Open();
            try
            {
                cmd.CommandText = String.Format(@"SELECT COUNT (*) FROM RESPONSE WHERE RESPONSE.HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0})) AND
RESPONSE.VENDOR_ID = {1}", iDocumentID, iVendorID);
                retValue = Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch
            {
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return retValue;
        }
        /// <summary>
        /// Returns the vendor unit with the lowest GetPricingEFATotal for the document in
        /// iCurrencyID, with evaluation factors applied when bCalculatEF is true. The result is 0
        /// when the project has no vendors in the loaded set.
        /// </summary>
        public static int CheapestVendorID(int iUserContextID, int iProjectID, int iDocuemntID, int iCurrencyID, Boolean bOnlyShortlisted, Boolean bCalculatEF)
        {
            UnitProjectLinkList Utils = new UnitProjectLinkList(iUserContextID, iProjectID, false);
            // The set of competing vendors is whatever LoadVendorByProjectPhase loads, given
            // bOnlyShortlisted.
            Utils.LoadVendorByProjectPhase(bOnlyShortlisted);
            decimal curVendorCost = 0;
            int curVendorInstanceID = 0;
            if (Utils.Count > 0)
            {
                // A single vendor is returned without pricing anything, and with no vendors the
                // method returns 0. Because of that, a lone vendor with no prices still counts as
                // the cheapest.
                if (Utils.Count == 1)
                    return Utils[0].UnitID;

                // The first vendor's total starts the comparison, which is why the loop below
                // begins at index 1.
                curVendorCost = GetPricingEFATotal(iDocuemntID, Utils[0].UnitID, iCurrencyID, iUserContextID, bCalculatEF);
                curVendorInstanceID = Utils[0].UnitID;
                for (int i = 1; i < Utils.Count; i++)
                {
                    // Strict less-than keeps the earlier vendor on a tie, so totals of 500, 300
                    // and 300 pick the second vendor. A vendor with no counted responses totals 0
                    // and so wins over any priced vendor. The winner's total is priced a second
                    // time on the next line.
                    if (GetPricingEFATotal(iDocuemntID, Utils[i].UnitID, iCurrencyID, iUserContextID, bCalculatEF) < (curVendorCost))
                    {
                        curVendorCost = GetPricingEFATotal(iDocuemntID, Utils[i].UnitID, iCurrencyID, iUserContextID, bCalculatEF);
                        curVendorInstanceID = Utils[i].UnitID;
                    }
                }
                return curVendorInstanceID;
            }
            else
                return 0;
        }

        /// <summary>
        /// Loads the subheadings that need pricing, then fetches iVendorID's responses heading by
        /// heading. For each response that counts, it adds Price times Units, multiplied by
        /// EvaluateFactor when bCalculated is true. A document with no priced subheadings totals 0.
        /// </summary>
        public static decimal GetPricingEFATotal(int iDocumentID, int iVendorID, int iCurrencyID, int iUserContextID, Boolean bCalculated)
        {
            Headings HeadingList = new Headings();
            HeadingList.LoadAllSubHeadingsWithPricing(iDocumentID);
            decimal DocumentTotalLocal = 0;
            foreach (Heading heading in HeadingList)
            {
                Boolean IsAccepted = false;
                // Each heading gets its own Responses query for iVendorID, and the document's
                // project is looked up again through GetProjectID for every heading.
                Responses r = new Responses(GetProjectID(iDocumentID), heading.ID, iVendorID, true, 1);
                // This first pass only finds out whether any response under the heading is
                // accepted. The second loop needs that answer before it can decide which responses
                // count.
                foreach (Response resp in r)
                {
                    if (resp.Accept > 0)
                    {
                        IsAccepted = true;
                        break;
                    }
                }
                // Example: response A (Accept 1, Price 100, Units 2) and response B (Include set,
                // not accepted, Price 50, Units 1) on a heading that is not excluded add 200,
                // because A's acceptance stops B from counting. With A not accepted, B alone adds
                // 50.
                foreach (Response resp in r)
                {
                    decimal factor = 1;
                    // The evaluation factor is applied only when the caller asks for it. With
                    // bCalculated false the total matches GetPricingTotalWithoutEF.
                    if (bCalculated)
                    {
                        factor = resp.EvaluateFactor;
                    }
                    // A response counts only when its heading is not excluded (Exclude 0) or is
                    // excluded with this vendor's own ID. It must also be accepted, or, when no
                    // response under the heading is accepted, be marked Include. So once any
                    // response under a heading is accepted, responses that are included but
                    // unaccepted stop counting.
                    if (((resp.Accept > 0) && ((heading.Exclude == 0) || (heading.Exclude == iVendorID))) || (!IsAccepted && resp.Include && ((heading.Exclude == 0) || (heading.Exclude == iVendorID))))
                    {
                        // With foreign currency support, asking for the project currency sums
                        // Price over every counted response whatever its own currency. Asking for
                        // any other currency sums ForeignCurrencyComponent, and only for responses
                        // quoted in that currency. Example: Price 10, Units 3 and factor 1.1 add
                        // 33.
                        if (Project.GetIsForeignCurrencySupported(heading.ProjectID))
                        {
                            // The project currency is looked up again for every counted response,
                            // although it is the same for every response in one call.
                            if (Project.GetCurrencyID(GetProjectID(iDocumentID)) == iCurrencyID)
                            {
                                DocumentTotalLocal += (resp.Price * resp.Units*factor);
                            }
                            else if (resp.CurrencyID == iCurrencyID)
                            {
                                DocumentTotalLocal += (resp.ForeignCurrencyComponent * resp.Units* factor);
                            }
                        }
                        else
                        {
                            DocumentTotalLocal += (resp.Price * resp.Units * factor);
                        }
                    }
                }
            }

            return DocumentTotalLocal;
        }
        /// <summary>
        /// Applies the same counting rule and currency branches as GetPricingEFATotal with no
        /// factor at all. TotalPricing calls it with the instance's selected vendor and currency.
        /// </summary>
        public static decimal GetPricingTotalWithoutEF(int iDocumentID, int iVendorID, int iCurrencyID, int iUserContextID)
        {
            Headings HeadingList = new Headings();
            HeadingList.LoadAllSubHeadingsWithPricing(iDocumentID);
            decimal DocumentTotalLocal = 0;
            foreach (Heading heading in HeadingList)
            {
                Boolean IsAccepted = false;
                Responses r = new Responses(GetProjectID(iDocumentID), heading.ID, iVendorID, true, 1);
                foreach (Response resp in r)
                {
                    if (resp.Accept > 0)
                    {
                        IsAccepted = true;
                        break;
                    }
                }
                foreach (Response resp in r)
                {
                    // Example: a heading with Exclude 42 counts only for vendor 42. For vendor 7
                    // none of its responses add anything, accepted or not.
                    if (((resp.Accept > 0) && ((heading.Exclude == 0) || (heading.Exclude == iVendorID))) || (!IsAccepted && resp.Include && ((heading.Exclude == 0) || (heading.Exclude == iVendorID))))
                    {
                        if (Project.GetIsForeignCurrencySupported(heading.ProjectID))
                        {
                            if (Project.GetCurrencyID(GetProjectID(iDocumentID)) == iCurrencyID)
                            {
                                DocumentTotalLocal += (resp.Price * resp.Units);
                            }
                            else if (resp.CurrencyID == iCurrencyID)
                            {
                                DocumentTotalLocal += (resp.ForeignCurrencyComponent * resp.Units);
                            }
                        }
                        else
                        {
                            DocumentTotalLocal += (resp.Price * resp.Units);
                        }
                    }
                }
            }

            return DocumentTotalLocal;
        }

        /// <summary>
        /// Unlike GetPricingEFATotal, the factor is not passed in. It is chosen from the global
        /// PriceEvaluationFactor setting and from whether the user is a vendor.
        /// </summary>
        public static decimal GetPricingTotal(int iDocumentID, int iVendorID, int iCurrencyID, int iUserContextID)
        {
            Headings HeadingList = new Headings();
            HeadingList.LoadAllSubHeadingsWithPricing(iDocumentID);
            decimal DocumentTotalLocal = 0;
            Boolean bFactor = false;
            // The user is loaded only so that isVendor can decide whether evaluation factors
            // apply.
            User u = new User(iUserContextID, "");
            // Evaluation factors are applied only when the global setting is on and the user is
            // not a vendor, so vendors always see unfactored totals.
            if (Globals.PriceEvaluationFactor && !u.isVendor)
            {
                bFactor = true;
            }
            foreach (Heading heading in HeadingList)
            {
                Boolean IsAccepted = false;
                Responses r = new Responses(GetProjectID(iDocumentID), heading.ID, iVendorID, true, 1);
                foreach (Response resp in r)
                {
                    if (resp.Accept > 0)
                    {
                        IsAccepted = true;
                        break;
                    }
                }
                foreach (Response resp in r)
                {
                    decimal evalFactor = 1;
                    if (bFactor)
                    {
                       evalFactor =  resp.EvaluateFactor;
                    }
                    if (((resp.Accept > 0) && ((heading.Exclude == 0) || (heading.Exclude == iVendorID))) || (!IsAccepted && resp.Include && ((heading.Exclude == 0) || (heading.Exclude == iVendorID))))
                    {
                        if (Project.GetIsForeignCurrencySupported(heading.ProjectID))
                        {
                            if (Project.GetCurrencyID(GetProjectID(iDocumentID)) == iCurrencyID)
                            {
                                DocumentTotalLocal += ((resp.Price * resp.Units)* evalFactor);
                            }
                            else if (resp.CurrencyID == iCurrencyID)
                            {
                                DocumentTotalLocal += ((resp.ForeignCurrencyComponent * resp.Units)* evalFactor);
                            }
                        }
                        else
                        {
                            DocumentTotalLocal += ((resp.Price * resp.Units) * evalFactor);
                        }
                    }
                }
            }

            return DocumentTotalLocal;
        }
        /// <summary>
        /// Builds a Document with the two-argument constructor, so its project comes from HEADING.
        /// It then totals in that project's own currency through GetPricingTotal, which applies
        /// factors for non-vendor users when the global setting is on.
        /// </summary>
        public static decimal GetPricingVendorCost(int iDocumentID, int iVendorID, int iUserContextID)
        {
            decimal VendorTotal = 0;
            Document doc = new Document(iDocumentID, iUserContextID);
            Project prj = new Project(doc.ProjectID, iUserContextID);
            VendorTotal = GetPricingTotal(doc.ID, iVendorID, prj.CurrencyID, iUserContextID);
            return VendorTotal;
        }
        /// <summary>
        /// Adds the vendor's extended costs for the document, each converted by
        /// Currency.GetProjectExchangeRate when its currency is not the project's, to the amounts
        /// from the first external cost row. With no rows in either list the result is 0.
        /// </summary>
        public static decimal GetPricingExtendedCost(int iDocumentID, int iVendorID, int iUserContextID)
        {
            decimal decExternalConversionRate = 1;
            decimal dExtendedTotal = 0;
            Document doc = new Document(iDocumentID, iUserContextID);
            Project prj = new Project(doc.ProjectID, iUserContextID);
            int iProjectCurrencyID = prj.ID;
            DocumentExtendedCostList oCosts = new DocumentExtendedCostList(false);
            oCosts.Load(iVendorID, iDocumentID);

            foreach (DocumentExtendedCost oCost in oCosts)
            {
                // Each extended cost is converted only when its currency differs from the project
                // currency. Otherwise the rate stays 1.
                decExternalConversionRate = 1;
                if (oCost.CurrencyID != prj.CurrencyID)
                {
                    decExternalConversionRate = Currency.GetProjectExchangeRate(iProjectCurrencyID, oCost.CurrencyID);
                }

                // Example: an extended cost of 200 in a foreign currency at rate 1.5 adds 300. One
                // in the project currency adds 200 unchanged.
                dExtendedTotal += oCost.ExternalForeignCost * decExternalConversionRate;
            }

            DocumentExternalCostList loocalCosts = new DocumentExternalCostList(false);
            loocalCosts.Load(iVendorID, iDocumentID);
            // Only the first external cost row is used. Its local and other-local amounts are
            // added unconverted, and its other-external amount is converted like the extended
            // costs.
            if (loocalCosts.Count > 0)
            {
                DocumentExternalCost oCost = loocalCosts[0];
                dExtendedTotal += oCost.ExternalLocalCost;
                dExtendedTotal += oCost.OtherLocalCost;
                decExternalConversionRate = 1;
                if (oCost.OtherExternalCurrencyID != prj.CurrencyID)
                {
                    decExternalConversionRate = Currency.GetProjectExchangeRate(iProjectCurrencyID, oCost.OtherExternalCurrencyID);
                }
                dExtendedTotal += oCost.OtherExternalCost * decExternalConversionRate;
            }
            return dExtendedTotal;
        }
        /// <summary>
        /// The same sum as GetPricingTotalWithoutEF, except that the project currency tested is
        /// read from each heading's own ProjectID instead of from the document's project.
        /// </summary>
        public static decimal GetPricingCurrencyNonEFTotal(int iDocumentID, int iVendorID, int iCurrencyID, int iUserContextID)
        {
            Headings HeadingList = new Headings();
            HeadingList.LoadAllSubHeadingsWithPricing(iDocumentID);
            decimal DocumentTotalLocal = 0;
            foreach (Heading heading in HeadingList)
            {
                Boolean IsAccepted = false;
                Responses r = new Responses(GetProjectID(iDocumentID), heading.ID, iVendorID, true, 1);
                foreach (Response resp in r)
                {
                    if (resp.Accept > 0)
                    {
                        IsAccepted = true;
                        break;
                    }
                }
                foreach (Response resp in r)
                {
                    if (((resp.Accept > 0) && ((heading.Exclude == 0) || (heading.Exclude == iVendorID))) || (!IsAccepted && resp.Include && ((heading.Exclude == 0) || (heading.Exclude == iVendorID))))
                    {
                        if (Project.GetIsForeignCurrencySupported(heading.ProjectID))
                        {
                            if (Project.GetCurrencyID(heading.ProjectID) == iCurrencyID)
                            {
                                DocumentTotalLocal += (resp.Price * resp.Units);
                            }
                            else if (resp.CurrencyID == iCurrencyID)
                            {
                                DocumentTotalLocal += (resp.ForeignCurrencyComponent * resp.Units);
                            }
                        }
                        else
                        {
                            DocumentTotalLocal += (resp.Price * resp.Units);
                        }
                    }
                }
            }
            return DocumentTotalLocal;
        }
        /// <summary>
        /// Uses the factor rule of GetPricingTotal, with non-vendor users and the global setting
        /// on, and the per-heading currency rule of GetPricingCurrencyNonEFTotal.
        /// </summary>
        public static decimal GetPricingCurrencyTotal(int iDocumentID, int iVendorID, int iCurrencyID, int iUserContextID)
        {
            Headings HeadingList = new Headings();
            HeadingList.LoadAllSubHeadingsWithPricing(iDocumentID);
            decimal DocumentTotalLocal = 0;
            Boolean bFactor = false;
            User u = new User(iUserContextID, "");
            if (Globals.PriceEvaluationFactor && !u.isVendor)
            {
                bFactor = true;
            }
            foreach (Heading heading in HeadingList)
            {
                Boolean IsAccepted = false;
                Responses r = new Responses(GetProjectID(iDocumentID), heading.ID, iVendorID, true, 1);
                foreach (Response resp in r)
                {
                    if (resp.Accept > 0)
                    {
                        IsAccepted = true;
                        break;
                    }
                }
                foreach (Response resp in r)
                {
                    decimal evalFactor = 1;
                    if (bFactor)
                    {
                       evalFactor =  resp.EvaluateFactor;
                    }
                    if (((resp.Accept > 0) && ((heading.Exclude == 0) || (heading.Exclude == iVendorID))) || (!IsAccepted && resp.Include && ((heading.Exclude == 0) || (heading.Exclude == iVendorID))))
                    {
                        if (Project.GetIsForeignCurrencySupported(heading.ProjectID))
                        {
                            // The project currency is taken from the heading's own project here,
                            // while GetPricingTotal reads it from the document's project.
                            if (Project.GetCurrencyID(heading.ProjectID) == iCurrencyID)
                            {
                                DocumentTotalLocal += ((resp.Price * resp.Units)* evalFactor);
                            }
                            else if (resp.CurrencyID == iCurrencyID)
                            {
                                DocumentTotalLocal += ((resp.ForeignCurrencyComponent * resp.Units)* evalFactor);
                            }
                        }
                        else
                        {
                            DocumentTotalLocal += ((resp.Price * resp.Units)* evalFactor);
                        }
                    }
                }
            }
            return DocumentTotalLocal;
        }

        /// <summary>
        /// Sums only the local cost part of each counted response for the vendor, under the same
        /// accept, include and exclude rule as the other totals.
        /// </summary>
        public static decimal GetLocalPricingTotal(int iDocumentID, int iVendorID, int iCurrencyID, int iUserContextID)
        {
            Headings HeadingList = new Headings();
            HeadingList.LoadAllSubHeadingsWithPricing(iDocumentID);
            decimal DocumentTotalLocal = 0;
            User u = new User(iUserContextID, "");

            foreach (Heading heading in HeadingList)
            {
                Boolean IsAccepted = false;
                Responses r = new Responses(GetProjectID(iDocumentID), heading.ID, iVendorID, true, 1);
                foreach (Response resp in r)
                {
                    if (resp.Accept > 0)
                    {
                        IsAccepted = true;
                        break;
                    }
                }
                foreach (Response resp in r)
                {
                    if (((resp.Accept > 0) && ((heading.Exclude == 0) || (heading.Exclude == iVendorID))) || (!IsAccepted && resp.Include && ((heading.Exclude == 0) || (heading.Exclude == iVendorID))))
                    {
                        // Sums LocalCostComponent times Units with no currency test and no
                        // evaluation factor. The same accept and include rule as the other totals
                        // decides which responses count.
                        DocumentTotalLocal += (resp.LocalCostComponent * resp.Units);
                    }
                }
            }
            return DocumentTotalLocal;
        }

        public static string GetDocumentName(int iDocumentID)
        {
            string retValue = "";
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = String.Format("SELECT [NAME] FROM HEADING WHERE (HEADING_ID = {0})", iDocumentID);
                // A missing heading makes ToString throw, and the catch returns an empty string.
                retValue = cmd.ExecuteScalar().ToString();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return retValue;
        }

        /// <summary>
        /// Public, and reached from GetValidation through VALIDATE_HAS_PRICING. Unlike most
        /// validators it has no approval-status skip and runs at every status.
        /// </summary>
        public bool ValidatePricedItems()
        {
            SqlCommand cmd = new SqlCommand();
            try
            {
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Counts selected pricing paragraphs, chosen as in HasPricedItems, that lack a
                // unit price or quantity. True only when none do, and any error gives false.
                cmd.CommandText = String.Format(@"
BEGIN
DECLARE @document_id INT;
SET @document_id = {0};
 DECLARE @PARAGRAPH_ID INT;
 DECLARE @PRICECOUNT INT;
 SET @PRICECOUNT = 0;
 DECLARE SELECTCURSOR CURSOR FOR
 SELECT DISTINCT dbo.PARAGRAPH.PARAGRAPH_ID AS PARAGRAPHID
 FROM  dbo.PARAGRAPH_HEADING_LINK INNER JOIN
  dbo.PARAGRAPH ON dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN
  dbo.HEADING ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID
  WHERE (dbo.PARAGRAPH_HEADING_LINK.HEADING_ID IN
   (SELECT HEADING_ID FROM GetSubHeadings(@document_id))) AND 
    ((dbo.HEADING.HEADING_SELECTION_ID =1) OR ((dbo.HEADING.HEADING_SELECTION_ID IN(2,3)) AND (ISNULL(dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_SELECTED, 0) = 1))) AND 
    (dbo.PARAGRAPH.ISPRICING = 1);
 OPEN SELECTCURSOR;
 FETCH NEXT FROM SELECTCURSOR INTO @PARAGRAPH_ID;
 WHILE @@FETCH_STATUS = 0
 BEGIN
	SET @PRICECOUNT = @PRICECOUNT + (SELECT COUNT(PARAGRAPH_ID) FROM PARAGRAPH WHERE PARAGRAPH_ID = @PARAGRAPH_ID AND PARAGRAPH.ISPRICING = 1 AND (ISNULL(UNIT_PRICE, 0) = 0 OR ISNULL(QTY,0) = 0));
	FETCH NEXT FROM SELECTCURSOR INTO @PARAGRAPH_ID;
 END;
 CLOSE SELECTCURSOR;
 DEALLOCATE SELECTCURSOR;
 SELECT @PRICECOUNT AS TOTALPRICECOUNT;
END;", this.ID);

                // The count of pricing paragraphs missing a price or quantity is negated, so zero
                // returns true. The finally block still closes the connection after this return.
                return !Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return false;
        }


        public Boolean ValidateCorrespondenceDone(int UserID)
        {
            Boolean retValue = true;
            // Only users who may edit compliance are checked, and only before PROGRESS_IN_UPDATE.
            // Everyone else passes.
            if (RoleManager.IsEnable(UserID, this.ID, Permisson.Edit_Compliance))
            {
                if (Project.GetApprovalStatus(GetProjectID(this.ID)) < ApprovalStatus.PROGRESS_IN_UPDATE)
                {
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
                    cmd.Connection.Open();
                    try
                    {
                        // UserID is the caller's argument. It decides the permission test above
                        // and goes to the SQL function together with the document and
                        // SelectedVendorUnitID.
                        cmd.CommandText = String.Format(@"SELECT CORRESPONDENCE_COUNT FROM GetCorrespondenceNotActionedCount({0},{1},{2}) ", this.ID, UserID, SelectedVendorUnitID);

                        retValue = !Convert.ToBoolean(cmd.ExecuteScalar());
                    }
                    catch
                    {
                        retValue = false;
                    }
                    finally
                    {
                        cmd.Connection.Close();
                        cmd = null;
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Backs VALIDATE_MULTILINGUAL_PARAGRAPH. It fails when GetUneditedParagraphCount reports
        /// any paragraph for this document, and passes when the function returns no row.
        /// </summary>
        private Boolean ValidateParagraphsEditableNoHistory()
        {
            ApprovalStatus eProjectStatus = Project.GetApprovalStatus(GetProjectID(this.ID));
            if (eProjectStatus >= ApprovalStatus.PROGRESS_IN_UPDATE)
                return true;
            
            Boolean retValue = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                cmd.CommandText = String.Format(@"SELECT UNEDITED_COUNT FROM GetUneditedParagraphCount({0}) ", this.ID);

                retValue = !Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch
            {
                retValue = false;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return retValue;
        }
        /// <summary>
        /// Returning false from inside the try still runs the finally block, so the connection
        /// closes on an early failure. A single vendor is checked with one query, while 0 runs one
        /// query per vendor unit on the same open connection.
        /// </summary>
        internal Boolean ValidateRevisionAccepted(int VendorUnitID)
        {
            ApprovalStatus eProjectStatus = Project.GetApprovalStatus(GetProjectID(this.ID));
            if (eProjectStatus >= ApprovalStatus.PROGRESS_IN_UPDATE)
                return true;
            
            Boolean retValue = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;

            cmd.Connection.Open();
            try
            {
                // A vendor of 0 checks every vendor unit on the project except no-bids and
                // unsuccessful ones. The first unit with unaccepted revisions fails.
                if (VendorUnitID != 0)
                {
                    cmd.CommandText = String.Format(@"SELECT UNACCEPTED_COUNT FROM GetUnacceptedRevisionsCount({0}, {1}) ",
                    this.ID, VendorUnitID);

                    retValue = !Convert.ToBoolean(cmd.ExecuteScalar());
                    if (!retValue)
                    {
                        return false;
                    }
                }
                else
                {
                    // With no vendor units left after the filter, the loop does nothing and the
                    // check passes.
                    UnitProjectLinkList lists = new UnitProjectLinkList(m_UserContextID, ProjectID, false);
                    lists.LoadVendorUnitsByProject();
                    lists.FilterNoBidsAndUnsuccessful();
                    foreach (UnitProjectLink link in lists)
                    {
                        cmd.CommandText = String.Format(@"SELECT UNACCEPTED_COUNT FROM GetUnacceptedRevisionsCount({0}, {1}) ",
                        this.ID, link.UnitID);

                        retValue = !Convert.ToBoolean(cmd.ExecuteScalar());
                        if (!retValue)
                        {
                            return false;
                        }
                    }

                }
            }
            catch
            {
                retValue = false;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return retValue;
        }
        /// <summary>
        /// Unlike most validators, this runs at any approval status. It compares row counts, so it
        /// passes only when both counts match exactly.
        /// </summary>
        internal Boolean ValidateHeadingsTranslated()
        {
            // No language context, or the base language, needs no translation.
            if (LanguageContextID == 0)
                return true;

            if (Project.GetBaseLanguageID(ProjectID) == LanguageContextID)
                return true;

            Boolean retValue = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                cmd.CommandText = String.Format(@"SELECT COUNT (HEADING_ID) FROM GetSubHeadings({0}) ", this.ID);

                // Example: 12 subheadings with 12 HEADING_LANGUAGE rows in the language pass the
                // name test. If 20 paragraph links have only 19 details in that language with
                // status 2, the paragraph test fails.
                Int32 iHeadingCount = Convert.ToInt32(cmd.ExecuteScalar());

                cmd.CommandText = String.Format(@"SELECT COUNT (*) FROM HEADING_LANGUAGE WHERE LANGUAGE_ID = {0} AND HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({1})) ",LanguageContextID, this.ID);

                Int32 iTranslatedHeadingCount = Convert.ToInt32(cmd.ExecuteScalar());

                // Every subheading needs a name row in the language. Every paragraph link then
                // needs a matching detail in that language with status 2.
                if (iHeadingCount != iTranslatedHeadingCount)
                {
                    retValue = false;
                }

                if (retValue)
                {
                    cmd.CommandText = String.Format("SELECT COUNT(*) FROM PARAGRAPH_HEADING_LINK WHERE HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0}))", this.ID);
                    Int32 iParagraphCount = Convert.ToInt32(cmd.ExecuteScalar());
                    cmd.CommandText = String.Format(@"SELECT COUNT (*) 
                    FROM dbo.PARAGRAPH_DETAIL INNER JOIN
                    dbo.PARAGRAPH ON dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN
                    dbo.PARAGRAPH_HEADING_LINK ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID
                    WHERE
                    dbo.PARAGRAPH_DETAIL.LANGUAGE_ID = {0} AND  dbo.PARAGRAPH_DETAIL.PARAGRAPH_STATUS_ID = 2 AND 
                    dbo.PARAGRAPH_HEADING_LINK.HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({1}))", LanguageContextID , this.ID);

                    Int32 iTranslatedParagraphCount = Convert.ToInt32(cmd.ExecuteScalar());
                    if (iParagraphCount != iTranslatedParagraphCount)
                    {
                        retValue = false;
                    }
                }
            }
            catch
            {
                retValue = false;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return retValue;
        }

        /// <summary>
        /// Backs VALIDATE_UNIT_RATE_INPUT. Example: a subheading with VENDOR_PRICE_REQ 1, UNIT 5
        /// and UOM_ID null fails the check, and with UOM_ID set as well it passes.
        /// </summary>
        private Boolean ValidateUnitsEntered()
        {
            ApprovalStatus eProjectStatus = Project.GetApprovalStatus(GetProjectID(this.ID));
            if (eProjectStatus >= ApprovalStatus.PROGRESS_IN_UPDATE)
                return true;
            
            Boolean retValue = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                // Each heading that needs a vendor price must have both UNIT and UOM_ID set to
                // non-zero values.
                cmd.CommandText = String.Format(@"SELECT COUNT(HEADING_ID) FROM HEADING WHERE ISNULL(VENDOR_PRICE_REQ,0) <> 0 AND  ((ISNULL(UNIT,0) = 0) OR (ISNULL(UOM_ID, 0) = 0))  AND HEADING_ID IN(SELECT HEADING_ID FROM GetSubHeadings({0})) ", this.ID);

                retValue = !Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch
            {
                retValue = false;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return retValue;
        }

        /// <summary>
        /// Any language's detail satisfies the test, because no LANGUAGE_ID filter is applied.
        /// </summary>
        private Boolean ValidateHasContent()
        {
            ApprovalStatus eProjectStatus = Project.GetApprovalStatus(GetProjectID(this.ID));
            if (eProjectStatus >= ApprovalStatus.PROGRESS_IN_UPDATE)
                return true;
            Boolean retValue = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                // NOT LIKE '' leaves out both empty and null HTML. At least one paragraph with
                // content is required.
                cmd.CommandText = String.Format(@"SELECT COUNT(dbo.PARAGRAPH_DETAIL.PARAGRAPH_DETAIL_ID) AS EDITED
                FROM  dbo.PARAGRAPH_DETAIL INNER JOIN
                dbo.PARAGRAPH ON dbo.PARAGRAPH_DETAIL.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID INNER JOIN
                dbo.PARAGRAPH_HEADING_LINK ON dbo.PARAGRAPH.PARAGRAPH_ID = dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID
                WHERE dbo.PARAGRAPH_DETAIL.DETAIL_HTML NOT LIKE '' AND HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0})) ", this.ID);

                // Unlike the other count checks, the count is not negated here, so a count of zero
                // fails.
                retValue = Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch
            {
                retValue = false;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return retValue;
        }

        private Boolean ValidateInspectionsActioned()
        {
            ApprovalStatus eProjectStatus = Project.GetApprovalStatus(GetProjectID(this.ID));
            if (eProjectStatus >= ApprovalStatus.PROGRESS_IN_UPDATE)
                return true;
            
            User u = new User(this.m_UserContextID, "");
            // Vendors and TPI users count only inspections published to vendors, and others only
            // those published to customers. The fragment's last parenthesis closes the one opened
            // after WHERE.
            String isVendorCanSee = (u.isVendor || User.isTPIUser(u.ID, this.ProjectID))? "(ISNULL(PUB_VENDOR, 0) = 1))":"(ISNULL(PUB_CUSTOMER, 0) = 1))";
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();

            cmd.CommandText = String.Format(@"SELECT COUNT(INSPECTION_ID) AS INSPECTIONCOUNT
FROM  dbo.INSPECTION WHERE (HEADING_ID IN (SELECT HEADING_ID FROM GetSubHeadings({0})) AND (INSPECTION_STATUS_ID = 2) AND {1}", this.ID,isVendorCanSee);
            // Exceptions are only traced, and the method then returns true, so a failed query
            // passes this check. Most other validators fail on errors.
            try
            {
                Int32 iUnactionedInspectionsCount = (Int32)cmd.ExecuteScalar();
                if (iUnactionedInspectionsCount > 0) 
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }

            return true;
        }
        private Boolean ValidateExclusionAccepted()
        {
            ApprovalStatus eProjectStatus = Project.GetApprovalStatus(GetProjectID(this.ID));
            if (eProjectStatus >= ApprovalStatus.PROGRESS_IN_UPDATE)
                return true;
            
            Boolean retValue = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;

            cmd.Connection.Open();
            try
            {
                // A vendor of 0 checks every shortlisted vendor unit and stops at the first with
                // outstanding exclusions.
                if (this.SelectedVendorUnitID != 0)
                {
                    // The current user context is passed to the SQL function along with the
                    // document and the vendor unit.
                    cmd.CommandText = String.Format(@"SELECT UNACCEPTED_COUNT FROM GetOutstandingExcludeCount({0}, {1}, {2}) ",
                    this.ID, m_UserContextID, this.SelectedVendorUnitID);

                    retValue = !Convert.ToBoolean(cmd.ExecuteScalar());
                    if (!retValue)
                    {
                        return false;
                    }
                }
                else
                {
                    UnitProjectLinkList lists = new UnitProjectLinkList(m_UserContextID, ProjectID, false);
                    lists.LoadShortlistedVendorUnitsByProject();
                    foreach (UnitProjectLink link in lists)
                    {
                        cmd.CommandText = String.Format(@"SELECT UNACCEPTED_COUNT FROM GetOutstandingExcludeCount({0}, {1}, {2}) ",
                        this.ID, m_UserContextID, link.UnitID);

                        retValue = !Convert.ToBoolean(cmd.ExecuteScalar());
                        if (!retValue)
                        {
                            return false;
                        }
                    }

                }
            }
            catch
            {
                retValue = false;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return retValue;
        }
        /// <summary>
        /// The status test wraps the work instead of returning early. SelectedVendorUnitID is
        /// passed as it is, 0 included, with no loop over vendors. When it is used with
        /// Function.OPTIONS, RoleManager.IsEnable is given the project ID rather than the document
        /// ID.
        /// </summary>
        internal Boolean ValidateOptionAccepted()
        {
            Boolean retValue = true;
            if (Project.GetApprovalStatus(GetProjectID(this.ID)) < ApprovalStatus.PROGRESS_IN_UPDATE)  // allow choices until completion period
            {
                // Only vendor users, or users allowed to view options, are checked. Everyone else
                // passes.
                if (User.isVendorUser(m_UserContextID) || RoleManager.IsEnable(m_UserContextID, ProjectID, Function.OPTIONS, Permisson.View))
                {
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
                    cmd.Connection.Open();
                    try
                    {
                        cmd.CommandText = String.Format(@"SELECT UNACCEPTED_COUNT FROM GetOutstandingAcceptanceCount({0}, {1}, {2}) ", this.ID, m_UserContextID, this.SelectedVendorUnitID);

                        retValue = !Convert.ToBoolean(cmd.ExecuteScalar());
                    }
                    catch
                    {
                        retValue = false;
                    }
                    finally
                    {
                        cmd.Connection.Close();
                        cmd = null;
                    }
                }
            }
            return retValue;
        }
        private Boolean ValidateScoringCompleted()
        {
            ApprovalStatus eProjectStatus = Project.GetApprovalStatus(GetProjectID(this.ID));
            if (eProjectStatus >= ApprovalStatus.PROGRESS_IN_UPDATE)
                return true;
            Boolean retValue = true;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = new SqlConnection();
            cmd.Connection.ConnectionString = Globals.ConnectionString;
            cmd.Connection.Open();
            try
            {
                // A vendor of 0 checks every shortlisted vendor unit and stops at the first with
                // outstanding scores.
                if (this.m_SelectedVendorID != 0)
                {
                    // The SQL time expression from Globals.SqlTimeZoneOffset goes in as the
                    // function's fourth argument, next to the document, user context and vendor.
                    cmd.CommandText = String.Format(@"SELECT UNACCEPTED_COUNT FROM GetOutstandingScoreCount({0}, {1}, {2},{3}) ",
                    this.ID, m_UserContextID, m_SelectedVendorID, Globals.SqlTimeZoneOffset);

                    retValue = !Convert.ToBoolean(cmd.ExecuteScalar());
                    if (!retValue)
                    {
                        return false;
                    }
                }
                else
                {
                    UnitProjectLinkList lists = new UnitProjectLinkList(m_UserContextID, ProjectID, false);
                    lists.LoadShortlistedVendorUnitsByProject();
                    foreach (UnitProjectLink link in lists)
                    {
                        cmd.CommandText = String.Format(@"SELECT UNACCEPTED_COUNT FROM GetOutstandingScoreCount({0}, {1}, {2},{3}) ",
                        this.ID, m_UserContextID, link.UnitID, Globals.SqlTimeZoneOffset);

                        retValue = !Convert.ToBoolean(cmd.ExecuteScalar());
                        if (!retValue)
                        {
                            return false;
                        }
                    }

                }
            }
            catch
            {
                retValue = false;
            }
            finally
            {
                cmd.Connection.Close();
                cmd = null;
            }
            return retValue;
        }
        /// <summary>
        /// Unlike Delete, no SqlCommand is passed, so neither the load nor the removal joins a
        /// caller's transaction.
        /// </summary>
        public bool RemoveHeading(int iHeadingID)
        {
            Headings hList = new Headings(m_UserContextID);
            hList.Load(this);
            Heading htObj = hList.Find(iHeadingID);
            // Returns false when the ID is not in this document's loaded heading list.
            if (htObj == null)
                return false;
            return hList.Remove(iHeadingID);
        }

        #endregion

        #region Properties
        public string Name
        {
            get
            {
                String val = "UNDEFINED";
                // Language context 0 and the project's base language both read HEADING.NAME
                // directly. Other languages fall back to that name when no translation row exists.
                if (this.LanguageContextID == 0)
                {
                    return GetStringProperty("NAME", "HEADING");
                }
                else
                {

                    // A read in a language that is neither 0 nor the base language queries the
                    // project's base language, the HEADING name used as the default, and the
                    // translation row.
                    if (this.LanguageContextID == GetIntProperty("BASE_LANGUAGE_ID", "PROJECT", ProjectID))
                    {
                        return GetStringProperty("NAME", "HEADING");
                    }
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
                    cmd.Connection.Open();
                    try
                    {
                        cmd.CommandText = String.Format("SELECT ISNULL((SELECT NAME AS NAME FROM HEADING_LANGUAGE WHERE HEADING_ID = {0} AND LANGUAGE_ID = {1}),@DefaultName)AS NAME",
                            this.ID, this.LanguageContextID);
                        // The default travels as a parameter, so ISNULL returns it unchanged when
                        // no translation row matches. A null HEADING name becomes an empty string.
                        cmd.Parameters.AddWithValue("@DefaultName", (object)GetStringProperty("NAME", "HEADING") ?? String.Empty);
                        // "UNDEFINED" is returned only when this query throws.
                        val = cmd.ExecuteScalar().ToString();
                    }
                    catch
                    {
                    }
                    finally
                    {
                        cmd.Connection.Close();
                        cmd.Dispose();
                    }
                }
                return val;
            }
            set
            {
                if (this.LanguageContextID == 0)
                {
                    // HEADING.NAME is written before the translation rows. If the later update
                    // throws, the error is swallowed and HEADING keeps the new name.
                    this.UpdateField("NAME", "HEADING", value);
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
                    cmd.Connection.Open();
                    try
                    {
                        // With no language context the new name goes to HEADING and to every
                        // HEADING_LANGUAGE row of this heading, so all translations get the same
                        // text.
                        cmd.CommandText = String.Format("UPDATE HEADING_LANGUAGE SET NAME = @Name, UPDATE_USER_ID = {0}, UPDATE_DATE = " + Globals.SqlTimeZoneOffset + " WHERE HEADING_ID = {1}", m_UserContextID, this.ID);
                        cmd.Parameters.AddWithValue("@Name", (object)value ?? String.Empty);
                        cmd.ExecuteNonQuery();
                    }
                    catch
                    {
                    }
                    finally
                    {
                        cmd.Connection.Close();
                        cmd.Dispose();
                    }
                }
                else
                {
                    // Writing in the project's base language also updates HEADING.NAME. The
                    // translation row for that language is then inserted or updated like any other
                    // language.
                    if (this.LanguageContextID == GetIntProperty("BASE_LANGUAGE_ID", "PROJECT", ProjectID))
                    {
                        this.UpdateField("NAME", "HEADING", value);
                    }
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = new SqlConnection();
                    cmd.Connection.ConnectionString = Globals.ConnectionString;
                    cmd.Connection.Open();
                    cmd.CommandText = String.Format("SELECT COUNT(*) FROM HEADING_LANGUAGE WHERE HEADING_ID = {0} AND LANGUAGE_ID = {1}", this.ID, this.LanguageContextID);
                    try
                    {
                        Int32 iCount = Convert.ToInt32(cmd.ExecuteScalar());
                        // The @Name parameter is added once and reused by whichever of the insert
                        // or update runs below.
                        cmd.Parameters.AddWithValue("@Name", (object)value ?? String.Empty);
                        // The first write in a language inserts its row, and later writes update
                        // that same row.
                        if (iCount == 0)
                        {
                            cmd.CommandText = String.Format("INSERT INTO HEADING_LANGUAGE (HEADING_ID, LANGUAGE_ID, NAME, UPDATE_USER_ID, UPDATE_DATE) VALUES({0},{1}, @Name, {2}, " + Globals.SqlTimeZoneOffset + ")", this.ID, this.LanguageContextID, m_UserContextID);
                            cmd.ExecuteNonQuery();
                        }
                        else
                        {
                            cmd.CommandText = String.Format("UPDATE HEADING_LANGUAGE SET NAME = @Name, UPDATE_USER_ID = {0}, UPDATE_DATE = " + Globals.SqlTimeZoneOffset + " WHERE HEADING_ID = {1} AND LANGUAGE_ID = {2}", m_UserContextID, this.ID, this.LanguageContextID);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        cmd.Connection.Close();
                        cmd.Dispose();
                    }
                }
            }
        }
        public string Description
        {
            get
            {
                return GetStringProperty("DESCRIPTION", "HEADING");
            }
            set
            {
                UpdateField("DESCRIPTION", "HEADING", value);
            }
        }

        /// <summary>
        /// Browsable(false) hides the property from design-time property grids. It has no effect on
        /// code that reads it.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string AbbreviatedName 
        { 
            get
            {
                // Names over 30 characters become their first 30 plus "...". A 35-character name
                // becomes 33 characters. Name may run a query on each read.
                if (Name.Length > 30)
                {
                    return Name.Substring(0, 30) + "...";
                }
                else
                {
                    return Name;
                }
            }
        }
        /// <summary>
        /// Every read queries HEADING. The constructors copy the value into m_ProjectID once, and
        /// the setter writes only HEADING.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int ProjectID
        {
            get
            {
                return GetIntProperty("PROJECT_ID", "HEADING");
            }
            set
            {
                UpdateField("PROJECT_ID", "HEADING", value);
            }
        }

        /// <summary>
        /// Reads PROJECT.NAME for the current ProjectID, which is itself a HEADING query.
        /// </summary>
        public string ProjectName
        {
            get
            {
                return GetStringProperty("NAME", "PROJECT", ProjectID);
            }
        }
        [System.ComponentModel.Browsable(false)]
        public int SortOrder
        {
            get
            {
                return GetIntProperty("SORT_ORDER", "HEADING");
            }
            set
            {
                UpdateField("SORT_ORDER", "HEADING", value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int TrackID
        {
            get
            {
                return GetIntProperty("TRACKID", "HEADING");
            }
            set
            {
                UpdateField("TRACKID", "HEADING", value);
            }
        }

        /// <summary>
        /// Many checks compare TypeID with DocType values, and each read runs one query.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int TypeID
        {
            get
            {
                return GetIntProperty("HEADING_TYPE_ID", "HEADING");
            }
            set
            {
                UpdateField("HEADING_TYPE_ID", "HEADING", value);
            }
        }

        /// <summary>
        /// Both DocumentTypeName and Type give the HEADING_TYPE name. Type reads HEADING_TYPE_ID
        /// directly instead of going through TypeID.
        /// </summary>
        public string DocumentTypeName
        {
            get
            {
                return GetStringProperty("NAME", "HEADING_TYPE", TypeID);
            }
        }
        public string AuthorList
        {
            get
            {
                // Roles are loaded for m_ProjectID, the project cached at construction, not for
                // the ProjectID property.
                UserProjectRoleLinkList uList = new UserProjectRoleLinkList(m_UserContextID);
                uList.LoadInternalRoles(m_ProjectID);
                StringBuilder sAuthors = new StringBuilder();

                // A user holding several internal roles is listed once. Only users who may edit
                // this document are named, separated by commas.
                uList.FilterDuplicateUsers();

                // Example: with internal users A and B who may edit, and C who may not, the result
                // is "A, B". With no such users it is an empty string.
                Int32 iFirst = 0;
                foreach (UserProjectRoleLink link in uList)
                {
                    if (RoleManager.IsEnable(link.UserID, this.ID, Permisson.Edit_Document))
                    {
                        if (iFirst > 0)
                        {
                            sAuthors.Append(", ");
                        }
                        sAuthors.Append(link.fullName);
                        iFirst++;
                    }
                }

                return sAuthors.ToString();
            }
        }
        public string Type
        {
            get
            {
                return GetStringProperty("NAME", "HEADING_TYPE", GetIntProperty("HEADING_TYPE_ID", "HEADING"));
            }
        }

        [System.ComponentModel.Browsable(false)]
        public DateTime UpdateTime
        {
            get
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Walks the heading and all its descendants and returns the latest UPDATE_TIME
                // among them.
                cmd.CommandText = String.Format(@"
BEGIN
SET NOCOUNT ON;
DECLARE @heading_id int
SET @heading_id = {0}; 
WITH RECURSIVE_SELECT (HEADING_ID, [NAME], PARENT_ID, DOCUMENT_ID, Depth, UPDATE_TIME, UPDATE_USER_ID)
AS
(
    SELECT HEADING_ID, [NAME], PARENT_ID, @heading_id AS DOCUMENT_ID, 0 AS Depth, HEADING.UPDATE_TIME, HEADING.UPDATE_USER_ID
    FROM HEADING WHERE HEADING_ID = @heading_id
    UNION ALL
    SELECT HEADING.HEADING_ID, HEADING.NAME, HEADING.PARENT_ID, @heading_id as DOCUMENT_ID, RECURSIVE_SELECT.Depth + 1 AS Depth, HEADING.UPDATE_TIME, HEADING.UPDATE_USER_ID FROM HEADING
    JOIN RECURSIVE_SELECT ON HEADING.PARENT_ID = RECURSIVE_SELECT.HEADING_ID
)
SELECT MAX(UPDATE_TIME) FROM RECURSIVE_SELECT
END", ID);

                // The heading's own time is the fallback when the query fails or returns null.
                DateTime retVal = GetDateProperty("UPDATE_TIME", "HEADING");
                // SET NOCOUNT ON in the batch suppresses row-count messages, which leaves the
                // final SELECT as the value ExecuteScalar reads.
                try
                {
                    retVal = Convert.ToDateTime(cmd.ExecuteScalar());
                }
                catch
                {
                }
                finally
                {
                    cmd.Connection.Close();
                    cmd.Dispose();
                }

                return retVal;
            }
        }
        [System.ComponentModel.Browsable(false)]
        public int NodeCount
        {
            get
            {
                // Only failure-mode-effects documents have nodes, counted for the selected vendor
                // unit. Every other type gives 0.
                if (TypeID == (Int32)DocType.FAILURE_MODE_EFFECTS)
                {
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = new SqlConnection(Globals.ConnectionString);
                    cmd.Connection.Open();
                    cmd.CommandText = String.Format("SELECT COUNT(COMPONENT_ID) FROM COMPONENT WHERE HEADING_ID = {0} AND UNIT_ID = {1}", ID, m_SelectedVendorID);

                    Int32 retVal = Convert.ToInt32(cmd.ExecuteScalar());
                    cmd.Connection.Close();
                    cmd.Dispose();
                    return retVal;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Each ...Default property below maps one HEADING column by name. The getter reads it
        /// through the base-class helpers on every access, the setter writes it at once, and
        /// nothing is cached.
        /// </summary>
        public Int32 WeightingDefault
        {
            get
            {
                return GetIntProperty("WEIGHTING_DEFAULT", "HEADING");
            }
            set
            {
                UpdateField("WEIGHTING_DEFAULT", "HEADING", value);
            }
        }

        public Int32 PointsDefault
        {
            get
            {
                return GetIntProperty("POINTS_DEFAULT", "HEADING");
            }
            set
            {
                UpdateField("POINTS_DEFAULT", "HEADING", value);
            }
        }

        public Int32 TechnicalMaxScoreDefault
        {
            get
            {
                return GetIntProperty("T_MAX_DEFAULT", "HEADING");
            }
            set
            {
                UpdateField("T_MAX_DEFAULT", "HEADING", value);
            }
        }

        public Decimal PenaltyDayRateDefault
        {
            get
            {
                return GetDecimalProperty("PENALTY_DAYRATE_DEFAULT", "HEADING");
            }
            set
            {
                UpdateField("PENALTY_DAYRATE_DEFAULT", "HEADING", value);
            }
        }

        public Int32 HeadingSelectionIDDefault
        {
            get
            {
                return GetIntProperty("HEADING_SELECTION_ID_DEFAULT", "HEADING");
            }
            set
            {
                UpdateField("HEADING_SELECTION_ID_DEFAULT", "HEADING", value);
            }
        }

        public Int32 UnitDefault
        {
            get
            {
                return GetIntProperty("UNIT_DEFAULT", "HEADING");
            }
            set
            {
                UpdateField("UNIT_DEFAULT", "HEADING", value);
            }
        }

        public string ContentDefault
        {
            get
            {
                return GetStringProperty("CONTENT_DEFAULT", "HEADING");
            }
            set
            {
                UpdateField("CONTENT_DEFAULT", "HEADING", value);
            }
        }

        public Int32 UomIDDefault
        {
            get
            {
                return GetIntProperty("UOM_ID_DEFAULT", "HEADING");
            }
            set
            {
                UpdateField("UOM_ID_DEFAULT", "HEADING", value);
            }
        }
        
        public Int32 ReqDeliveryDaysDefault
        {
            get
            {
                return GetIntProperty("REQ_DATE_DAYS_DEFAULT", "HEADING");
            }
            set
            {
                UpdateField("REQ_DATE_DAYS_DEFAULT", "HEADING", value);
            }
        }
        public Boolean ReqDateShowDefault
        {
            get
            {
                return GetBoolProperty("REQ_DATE_SHOW_DEFAULT", "HEADING");
            }
            set
            {
                UpdateField("REQ_DATE_SHOW_DEFAULT", "HEADING", value);
            }
        }
        /// <summary>
        /// The date defaults are written through SetDate rather than UpdateField. Their getters use
        /// GetDateProperty.
        /// </summary>
        public DateTime ReqDateDefault
        {
            get
            {
                return GetDateProperty("REQ_DATE_DEFAULT", "HEADING");
            }
            set
            {
                SetDate("REQ_DATE_DEFAULT", "HEADING", value);
            }
        }
        public Int32 ReqCommissionDaysDefault
        {
            get
            {
                return GetIntProperty("REQ_COM_DATE_DAYS_DEFAULT", "HEADING");
            }
            set
            {
                UpdateField("REQ_COM_DATE_DAYS_DEFAULT", "HEADING", value);
            }
        }
        public DateTime ReqComDateDefault
        {
            get
            {
                return GetDateProperty("REQ_COM_DATE_DEFAULT", "HEADING");
            }
            set
            {
                SetDate("REQ_COM_DATE_DEFAULT", "HEADING", value);
            }
        }
        public Boolean ReqComDateShowDefault
        {
            get
            {
                return GetBoolProperty("REQ_COM_DATE_SHOW_DEFAULT", "HEADING");
            }
            set
            {
                UpdateField("REQ_COM_DATE_SHOW_DEFAULT", "HEADING", value);
            }
        }

        public Boolean ShowVendorWeightDefault
        {
            get
            {
                return GetBoolProperty("SHOW_VENDOR_WEIGHT_DEFAULT", "HEADING");
            }
            set
            {
                UpdateField("SHOW_VENDOR_WEIGHT_DEFAULT", "HEADING", value);
            }
        }
        
        public Boolean EditWeightingDefault
        {
            get
            {
                return GetBoolProperty("EDIT_WEIGHTING_DEFAULT", "HEADING");
            }
            set
            {
                UpdateField("EDIT_WEIGHTING_DEFAULT", "HEADING", value);
            }
        }
       public Boolean ResponseAllowedDefault
        {
            get
            {
                return GetBoolProperty("RESPONSE_ALLOWED_Default", "HEADING");
            }
            set
            {
                UpdateField("RESPONSE_ALLOWED_Default", "HEADING", value);
            }
        }
       public Boolean ResponseRequiredDefault
       {
           get
           {
               return GetBoolProperty("RESPONSE_REQUIRED_Default", "HEADING");
           }
           set
           {
               UpdateField("RESPONSE_REQUIRED_Default", "HEADING", value);
           }
       }
       public Boolean AllowVendorUnitEditDefault
       {
           get
           {
               return GetBoolProperty("ALLOW_UNIT_CHANGE_VENDOR_DEFAULT", "HEADING");
           }
           set
           {
               UpdateField("ALLOW_UNIT_CHANGE_VENDOR_DEFAULT", "HEADING", value);
           }
       }
       public Boolean ComplianceSelectRequiredDefault
       {
           get
           {
               return GetBoolProperty("COMPLIANCE_SELECT_REQUIRED_Default", "HEADING");
           }
           set
           {
               UpdateField("COMPLIANCE_SELECT_REQUIRED_Default", "HEADING", value);
           }
       }
       public Boolean VendorPriceReqDefault
       {
           get
           {
               return GetBoolProperty("VENDOR_PRICE_REQ_DEFAULT", "HEADING");
           }
           set
           {
               UpdateField("VENDOR_PRICE_REQ_DEFAULT", "HEADING", value);
           }
       }
        [System.ComponentModel.Browsable(false)]
        public int UpdateUserID
        {
            get
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                // Returns the user of the most recent update in the subtree. When several rows
                // share that time, TOP (1) picks any one of them.
                cmd.CommandText = String.Format(@"
BEGIN
SET NOCOUNT ON;
DECLARE @heading_id int
SET @heading_id = {0}; 
WITH RECURSIVE_SELECT (HEADING_ID, [NAME], PARENT_ID, DOCUMENT_ID, Depth, UPDATE_TIME, UPDATE_USER_ID)
AS
(
    SELECT HEADING_ID, [NAME], PARENT_ID, @heading_id AS DOCUMENT_ID, 0 AS Depth, HEADING.UPDATE_TIME, HEADING.UPDATE_USER_ID
    FROM HEADING WHERE HEADING_ID = @heading_id
    UNION ALL
    SELECT HEADING.HEADING_ID, HEADING.NAME, HEADING.PARENT_ID, @heading_id as DOCUMENT_ID, RECURSIVE_SELECT.Depth + 1 AS Depth, HEADING.UPDATE_TIME, HEADING.UPDATE_USER_ID FROM HEADING
    JOIN RECURSIVE_SELECT ON HEADING.PARENT_ID = RECURSIVE_SELECT.HEADING_ID
)
SELECT TOP (1) UPDATE_USER_ID, UPDATE_TIME FROM RECURSIVE_SELECT WHERE UPDATE_TIME = (SELECT MAX (UPDATE_TIME) FROM RECURSIVE_SELECT)
END", ID);

                Int32 retVal = GetIntProperty("UPDATE_USER_ID", "HEADING");
                try
                {
                    // The query returns two columns. ExecuteScalar takes the first one,
                    // UPDATE_USER_ID, and the time column is ignored.
                    retVal = Convert.ToInt32(cmd.ExecuteScalar());
                }
                catch
                {
                }
                finally
                {
                    cmd.Connection.Close();
                    cmd.Dispose();
                }

                return retVal;
            }
        }
        /// <summary>
        /// The unfactored total for m_SelectedVendorID in m_CurrencyID, computed from the database
        /// on every read.
        /// </summary>
        public decimal TotalPricing
        {
            get
            {
                // m_CurrencyID is set only by the constructor that takes a currency, and is 0
                // otherwise.
                return GetPricingTotalWithoutEF(ID, m_SelectedVendorID, m_CurrencyID, m_UserContextID);
            }
        }

        public string TotalPricingString
        {
            get
            {
                // A new Project is loaded on every read, so its CurrencyFormat reflects the
                // current project settings.
                Project p = new Project(this.ProjectID, m_UserContextID);

                if (p.CurrencyID == m_CurrencyID)
                {
                    return TotalPricing.ToString(p.CurrencyFormat);
                }
                else
                {
                    // For symbol S the result is "S 1,234.50", "S-1,234.50" for negatives and "S
                    // 0.00" for zero.
                    return TotalPricing.ToString(String.Format("{0} #,##0.00;{0}-#,##0.00;{0} 0.00", Currency.GetSymbol(m_CurrencyID)));
                }
            }
        }

        /// <summary>
        /// Names the user behind the most recent change anywhere in the document's heading tree, as
        /// UpdateUserID finds it.
        /// </summary>
        public string UpdateUserName
        {
            get
            {
                User u = new User(UpdateUserID, "");
                return u.fullName;
            }
        }

        /// <summary>
        /// ValidateIncomplete and ValidateUnreadEmail overwrite this value while they run, so read
        /// it again after calling either one.
        /// </summary>
        public int SelectedVendorUnitID
        {
            get
            {
                return m_SelectedVendorID;
            }
            set
            {
                m_SelectedVendorID = value;
            }
        }
        /// <summary>
        /// Rounded to two places on read. The setter stores the value unrounded.
        /// </summary>
        public Decimal CompletedPercent
        {
            get
            {
                 return Math.Round(GetDecimalProperty("COMPLETED_PERCENT", "HEADING"),2);
            }
            set
            {
                this.UpdateField("COMPLETED_PERCENT", "HEADING", value);
            }
        }
        #endregion
        /// <summary>
        /// Lists IDs depth-first with parent before children, for example "5, 7, 9, 8" when 7 is
        /// the parent of 9.
        /// </summary>
        public string getAllHeadingIDBelow(Heading oHeading)
        {
            // The recursion goes as deep as the tree below oHeading, and getHeadingChildren is
            // called once for every heading visited.
            string sReturnVal = oHeading.ID.ToString();
            Heading[] htList = oHeading.getHeadingChildren();
            if (htList.Length > 0)
            {
                for (int i = 0; i < htList.Length; i++)
                {
                    sReturnVal = sReturnVal + ", " + getAllHeadingIDBelow(htList[i]);

                }
            }
            return sReturnVal;
        }
        [System.ComponentModel.Browsable(false)]
        public String ProjectBusinessUnitLink
        {
            get
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = new SqlConnection();
                cmd.Connection.ConnectionString = Globals.ConnectionString;
                cmd.Connection.Open();
                cmd.CommandText = String.Format(@"SELECT NAME FROM UNIT INNER JOIN UNIT_PROJECT_LINK ON UNIT.UNIT_ID = UNIT_PROJECT_LINK.UNIT_ID WHERE PROJECT_ID = {0} AND UNIT.UNIT_TYPE_ID = 1", this.ProjectID);
                // With several type-1 units on the project, the order of rows decides which name
                // is returned last.
                SqlDataReader dr = cmd.ExecuteReader();
                String readerresult = "";
                // With several type-1 units on the project, the last row read wins. With none the
                // result is empty.
                while (dr.Read())
                {
                    // GetString throws when NAME is null.
                    readerresult = dr.GetString(0);
                }
                dr.Close();
                cmd.Connection.Close();
                return readerresult;
            }
        }
        
        /// <summary>
        /// Kept in field d, separate from m_Headings, so the lists behind AllSubHeadings and
        /// AllSubHeadingsWithPricingRequired never replace it.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Headings Subheadings
        {
            get
            {
                // An empty list reloads on every read.
                if (d.Count == 0)
                {
                    d.Load(this);
                }

                return d;
            }
        }

        /// <summary>
        /// Compares names position by position, for the headings and one level below them. hList2
        /// must hold at least as many items as hList1, and an empty hList1 gives true.
        /// </summary>
        private Boolean IsSameVirtual(Headings hList1, Headings hList2) {
            // Example: lists named [A, B] and [A, C] differ at position 1 and give false. [A]
            // against [A, B] compares only A and its children, so extra items in hList2 are
            // ignored.
            for (int y = 0; y < hList1.Count; y++)
            {
                if (hList1[y].Name == hList2[y].Name) 
                {
                    // A Headings list is built from each matched heading's ID, so the level below
                    // is read from the database at every position.
                    Headings hLevel3a = new Headings(hList1[y].ID, true, m_UserContextID);
                    Headings hLevel3b = new Headings(hList2[y].ID, true, m_UserContextID);
                    if ((hLevel3a.Count == hLevel3b.Count))
                    {
                        // Any differing child name, or a different child count, makes the lists
                        // differ.
                        for (int x = 0; x < hLevel3a.Count; x++)
                        {
                            if (hLevel3a[x].Name != hLevel3b[x].Name)
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
    }
}
