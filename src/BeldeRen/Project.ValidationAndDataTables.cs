/*
 * Gives Project static checks that decide whether a project may move on, and builds DataSets for
 * status charts. Most checks return true at once when the status is Placed or later (Unpriced
 * excepted). Otherwise they recurse into linked tenders, test the documents the user may write, or
 * run a SQL count that must be zero. GetValidation turns a flag set into single options, runs the
 * matching checks in list order and returns the first failing error, or Success. The chart
 * builders tally headings, responses or link counts into tables with a string CHARTITEM column and
 * numeric CHARTVALUE columns labelled through Globals.GetBasePageString.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using BeldeRen;

namespace BeldeRen
{
    /// <summary>
    /// Project Class, Inherits BaseObject Class to Model Complete Project
    /// </summary>
    ///
    public partial class Project : BaseObject
    {
        #region Validation Methods

        /// <summary>
        /// To determine if everything has been responded / exclusion submitted (if tender)
        /// </summary>
        /// <param name="iProjectID">Project id to check</param>
        /// <param name="iUserContextID">User id to check against</param>
        /// <param name="iSelectedVendorID">Select vendor id</param>
        /// <returns></returns>
        public static bool ValidateNoSubmission(int iProjectID, int iUserContextID, int iSelectedVendorID)
        {
            // Status gate: a project at Placed or beyond needs no check and passes. A project
            // whose status is Unpriced is still checked, wherever Unpriced falls in the enum
            // ordering.
            if ((Project.GetStatus(iProjectID) >= ProjectStatusType.Placed) && (Project.GetStatus(iProjectID) != ProjectStatusType.Unpriced))
            { return true; }
            // Linked tenders are checked first, each by a recursive call with the same user and
            // vendor unit. One failing tender fails this project before any of its own sections
            // are read.
            Projects oTenders = new Projects(iUserContextID);
            oTenders.LoadLinkedTenders(iProjectID);
            foreach (Project oTender in oTenders)
            {
                if (!Project.ValidateNoSubmission(oTender.ID, iUserContextID, iSelectedVendorID))
                { return false; }
            }
            // Sections are built for the user context passed in, so write permission below is
            // judged for that same user.
            Documents sectionList = new Documents(iProjectID, iUserContextID, true);
            foreach (Document oSection in sectionList)
            {
                // Only sections the user may write can block the result; read-only sections are
                // skipped even if they lack submissions.
                if (RoleManager.IsEnable(iUserContextID, oSection.ID, Permisson.Write))
                {
                    // The vendor unit must be set before GetValidation so the section judges that
                    // vendor's submissions rather than whatever unit it held before.
                    oSection.SelectedVendorUnitID = iSelectedVendorID;
                    // Any result other than Success counts as failure, not just a NotAllSubmitted
                    // error.
                    if (oSection.GetValidation(ValidateOption.NotAllSubmitted) != ValidateError.Success)
                    { return false; }
                }
            }
            // Reached when no tender and no writable section failed. This includes a project with
            // no tenders and no sections, which passes.
            return true;
        }

        /// <summary>
        /// To determine if all sections requiring spares input part number have been provided (if tender)
        /// </summary>
        /// <param name="iProjectID">Project id to check</param>
        /// <param name="iUserContextID">User id to check against</param>
        /// <returns></returns>
        public static bool ValidateSparesInput(int iProjectID, int iUserContextID)
        {
            // Same status gate as the other checks: Placed or later passes, except Unpriced.
            if ((Project.GetStatus(iProjectID) >= ProjectStatusType.Placed) && (Project.GetStatus(iProjectID) != ProjectStatusType.Unpriced))
            { return true; }
            bool bLowestValid = true;
            // Sections are loaded by an explicit Load call here. Only writable sections whose
            // TypeID is 5 are asked for their spares input.
            Documents oSectionList = new Documents(iProjectID, iUserContextID);
            oSectionList.Load();
            foreach (Document oSection in oSectionList)
            {
                if ((oSection.TypeID == 5) && (RoleManager.IsEnable(iUserContextID, oSection.ID, Permisson.Write)))
                {
                    // The first section whose own spares check fails ends the loop with false.
                    if (!oSection.ValidateSparesInput())
                    {
                        return false;
                    }
                }
            }
            // Reached only when no checked section failed, so the method returns true here,
            // including when no section has TypeID 5.
            return bLowestValid;
        }

        /// <summary>
        /// To Determine if everything has been priced (if unpriced)
        /// </summary>
        /// <param name="iProjectID">Project id to check</param>
        /// <param name="iUserContextID">User id to check against</param>
        /// <returns></returns>
        public static bool ValidatePricedItems(int iProjectID, int iUserContextID)
        {
            // Status gate: Placed or later passes, except Unpriced, which is still checked for
            // pricing.
            if ((Project.GetStatus(iProjectID) >= ProjectStatusType.Placed) && (Project.GetStatus(iProjectID) != ProjectStatusType.Unpriced))
            { return true; }
            bool bTotalValid = true;
            // Unlike ValidateNoSubmission, no linked tenders are visited. Only this project's
            // writable sections are tested.
            Documents oSectionList = new Documents(iProjectID, iUserContextID);
            oSectionList.Load();
            foreach (Document oSection in oSectionList)
            {
                if (RoleManager.IsEnable(iUserContextID, oSection.ID, Permisson.Write))
                {
                    // Pricing is judged by each section; the first unpriced writable section fails
                    // the whole project.
                    if (!oSection.ValidatePricedItems())
                    { 
                        return false; }
                }
            }
            // True when every writable section passed, or when there were none to test.
            return bTotalValid;
        }

        /// <summary>
        /// To check if all correspondence has been actioned prior to awarding
        /// </summary>
        /// <param name="iProjectID"></param>
        /// <param name="iUserContextID"></param>
        /// <returns></returns>
        public static bool ValidateCorrespondenceDone(int iProjectID, int iUserContextID)
        {
            bool bTotalValid = true;
            // Checks run only while the status is below Placed. From Placed on, Unpriced included,
            // nothing is queried and the result is true. This differs from the gate used by the
            // other checks.
            if (Project.GetStatus(iProjectID) < ProjectStatusType.Placed)
            {
                // Linked tenders are checked recursively before this project's paragraphs, and a
                // single tender with unactioned correspondence fails the project.
                Projects oTenders = new Projects(iUserContextID);
                oTenders.LoadLinkedTenders(iProjectID);
                foreach (Project oTender in oTenders)
                {
                    if (!Project.ValidateCorrespondenceDone(oTender.ID, iUserContextID))
                    { return false; }
                }
                Documents oParagraphs = new Documents(iProjectID, iUserContextID, true);
                foreach (Document oParagraph in oParagraphs)
                {
                    // A paragraph is checked only when the user holds both Write and Open
                    // permission on it; lacking either, its correspondence is ignored.
                    if (RoleManager.IsEnable(iUserContextID, oParagraph.ID, Permisson.Write) &&
                        RoleManager.IsEnable(iUserContextID, oParagraph.ID, Permisson.Open))
                    {
                        if (!oParagraph.ValidateCorrespondenceDone(iUserContextID))
                        { return false; }
                    }
                }
                // Inspection correspondence joins the check only once the approval status has
                // reached Approved. Before that, it cannot block the result.
                if (Project.GetApprovalStatus(iProjectID) >= ProjectApprovalStatusType.Approved) 
                {
                    if (!Project.ValidateInspectionCorrespondenceDone(iProjectID, iUserContextID)) 
                    {
                        return false; }
                }
            }
            return bTotalValid;
        }

        /// <summary>
        /// To determine if all inspections have been reported
        /// </summary>
        /// <param name="iProjectID">Project id to check</param>
        /// <param name="iUserContextID">User id to check against</param>
        /// <returns></returns>
        public static bool ValidateOpenInspections(int iProjectID, int iUserContextID)
        {
            // Status gate: Placed or later passes, except Unpriced, which is still checked.
            if ((Project.GetStatus(iProjectID) >= ProjectStatusType.Placed) && (Project.GetStatus(iProjectID) != ProjectStatusType.Unpriced))
            { return true; }
            // Each linked tender must also have no open inspections, checked recursively before
            // the database query for this project.
            Projects oTenders = new Projects(iUserContextID);
            oTenders.LoadLinkedTenders(iProjectID);
            foreach (Project oTender in oTenders)
            {
                if (!Project.ValidateOpenInspections(oTender.ID, iUserContextID))
                { return false; }
            }
            bool bValid = true;
            // A new connection is opened for every call and closed in the finally block. Open sits
            // outside the try, so a connection failure reaches the caller.
            SqlCommand cmdSec = new SqlCommand();
            cmdSec.Connection = new SqlConnection();
            cmdSec.Connection.ConnectionString = Globals.ConnectionString;
            cmdSec.Connection.Open();
            try
            {
                // Counts this project's inspection items whose COMPLETED flag is 0, that is, items
                // still open.
                cmdSec.CommandText = "SELECT COUNT(INSPECTION_ITEM_ID) " +
                    "FROM INSPECTION_ITEM " +
                    "WHERE PROJECT_ID = @ProjectID AND COMPLETED = 0";
                cmdSec.Parameters.AddWithValue("@ProjectID", iProjectID);
                // Convert.ToBoolean turns the count into a flag. A count of 0 gives false, so
                // bValid is true; a count of 3 gives true, so bValid is false.
                bValid = !Convert.ToBoolean(cmdSec.ExecuteScalar());
            }
            catch { } // we did not want the whole thing to crash here.
            finally
            {
                cmdSec.Connection.Close();
                cmdSec = null;
            }
            return bValid;
        }

        /// <summary>
        /// To get the number of correspondence that need to be actioned when awarding - used in page.tpl
        /// </summary>
        /// <param name="iProjectID">Project id to check</param>
        /// <param name="iUserContextID">User id to check against</param>
        /// <returns></returns>
        public static int GetUnopenedCorrespondence(int iProjectID, int iUserContextID)
        {
            // From Placed on, there is nothing to action, so the count is 0 without touching the
            // database. The Unpriced exception used elsewhere does not apply here.
            if (Project.GetStatus(iProjectID) >= ProjectStatusType.Placed) { return 0; }
            int iUnopenedCorrespondence = 0;
            SqlCommand cmdSec = new SqlCommand();
            cmdSec.Connection = new SqlConnection();
            cmdSec.Connection.ConnectionString = Globals.ConnectionString;
            cmdSec.Connection.Open();
            try
            {
                // The count comes from a table-valued database function taking the project, the
                // user context and a literal 0 as its third argument.
                cmdSec.CommandText = "SELECT CORRESPONDENCE_COUNT FROM " +
                    "GetCorrespondenceNotActionedCount_Project(@ProjectID,@UserContextID,0) ";
                cmdSec.Parameters.AddWithValue("@ProjectID", iProjectID);
                cmdSec.Parameters.AddWithValue("@UserContextID", iUserContextID);
                // The scalar is cast straight to int. If the cast or query throws, the catch below
                // leaves the count at whatever was assigned so far, 0 if nothing was.
                iUnopenedCorrespondence = (int)cmdSec.ExecuteScalar();
                // Inspection correspondence is added once approval reaches Approved. For example,
                // 2 unactioned project items plus 3 inspection items return 5.
                if (Project.GetApprovalStatus(iProjectID) >= ProjectApprovalStatusType.Approved)
                {
                    iUnopenedCorrespondence += Project.GetUnopenedInspectionCorrespondence(iProjectID, iUserContextID);
                }
            }
            catch { } // we did not want the whole thing to crash here.
            finally
            {
                cmdSec.Connection.Close();
                cmdSec = null;
            }
            return iUnopenedCorrespondence;
        }

        /// <summary>
        /// To determine if all paragraphs are editable and have no history
        /// </summary>
        /// <param name="iProjectID">Project id to check</param>
        /// <returns></returns>
        public static bool ValidateParagraphsEditableNoHistory(int iProjectID)
        {
            // Status gate: Placed or later passes, except Unpriced.
            if ((Project.GetStatus(iProjectID) >= ProjectStatusType.Placed) && (Project.GetStatus(iProjectID) != ProjectStatusType.Unpriced))
            { return true; }
            bool bValid = true;
            SqlCommand cmdSec = new SqlCommand();
            cmdSec.Connection = new SqlConnection();
            cmdSec.Connection.ConnectionString = Globals.ConnectionString;
            cmdSec.Connection.Open();
            try
            {
                // UNEDITED_COUNT comes from a database function for the project. Any non-zero
                // count makes the check fail.
                cmdSec.CommandText = "SELECT UNEDITED_COUNT " +
                    "FROM " +
                    "GetUneditedParagraphCount_Project(@ProjectID) ";
                cmdSec.Parameters.AddWithValue("@ProjectID", iProjectID);
                // As with the other count queries, 0 becomes valid and any positive count becomes
                // invalid. A thrown query leaves bValid true.
                bValid = !Convert.ToBoolean(cmdSec.ExecuteScalar());
            }
            catch { } // we did not want the whole thing to crash here.
            finally
            {
                cmdSec.Connection.Close();
                cmdSec = null;
            }
            return bValid;
        }

        /// <summary>
        /// To determine if all priced heading have been entered given UOM requested
        /// </summary>
        /// <param name="iProjectID">Project id to check</param>
        /// <returns></returns>
        public static bool ValidateUnitsEntered(int iProjectID)
        {
            // Status gate: Placed or later passes, except Unpriced.
            if ((Project.GetStatus(iProjectID) >= ProjectStatusType.Placed) && (Project.GetStatus(iProjectID) != ProjectStatusType.Unpriced))
            { return true; }
            bool bValid = true;
            SqlCommand cmdSec = new SqlCommand();
            cmdSec.Connection = new SqlConnection();
            cmdSec.Connection.ConnectionString = Globals.ConnectionString;
            cmdSec.Connection.Open();
            try
            {
                // Counts headings of this project that ask for a vendor price (non-zero
                // VENDOR_PRICE_REQ) but lack a unit or a unit of measure. ISNULL makes a missing
                // value count as 0, so a heading with UNIT 5 and UOM_ID NULL is counted.
                cmdSec.CommandText = "SELECT COUNT(HEADING_ID) " +
                    "FROM HEADING WHERE ISNULL(VENDOR_PRICE_REQ,0) <> 0 AND ((ISNULL(UNIT,0) = 0) OR (ISNULL(UOM_ID, 0) = 0)) " +
                    " AND PROJECT_ID = @ProjectID ";
                cmdSec.Parameters.AddWithValue("@ProjectID", iProjectID);
                // Any such heading makes the check fail; none makes it pass.
                bValid = !Convert.ToBoolean(cmdSec.ExecuteScalar());
            }
            catch { } // we did not want the whole thing to crash here.
            finally
            {
                cmdSec.Connection.Close();
                cmdSec = null;
            }
            return bValid;
        }

        /// <summary>
        /// Check Validation to Track down the errors by Key Value Pair and Binary
        /// </summary>
        /// <param name="ValidationFlags">validation option specified</param>
        /// <param name="iProjectID">project to check against</param>
        /// <param name="iUserContextID">user context to check against</param>
        /// <param name="iSelectedVendorUnitID">if selected Vendor Unit is specified</param>
        /// <returns>Error Number if any error is found ELSE 0</returns>
        ///
        public static ValidateError GetValidation(ValidateOption ValidationFlags, int iProjectID,
            int iUserContextID, int iSelectedVendorUnitID)
        {
            // EnumReader.GetValuesFromEnum supplies the list of integers iterated below. Each is
            // cast back to a ValidateOption, and the checks run in the list's order.
            ArrayList av = EnumReader.GetValuesFromEnum(typeof(ValidateOption), (int)ValidationFlags);
            foreach (int x in av)
            {
                // Each case either continues to the next option on success or returns its matching
                // error at once. The first failure wins and later checks never run. Values not
                // named by a case fall through and are ignored.
                switch ((ValidateOption)x)
                {
                    case ValidateOption.NoSections:
                        if (Project.ValidateParagraphsAvailable(iProjectID))
                        { continue; }
                        return ValidateError.NoSections;

                    case ValidateOption.Selected:
                        if (Project.ValidateParagraphSelected(iProjectID))
                        { continue; }
                        return ValidateError.Selected;

                    case ValidateOption.NotAllAccepted:
                        if (Project.ValidateOptionAccepted(iProjectID, iUserContextID))
                        { continue; }
                        return ValidateError.NotAllAccepted;

                    case ValidateOption.NotAllAmended:
                        if (Project.ValidateRevisionAccepted(iProjectID, iUserContextID))
                        { continue; }
                        return ValidateError.NotAllAmended;

                    case ValidateOption.ImminentDelivery:
                        if (Project.ValidateImminentDelivery(iProjectID))
                        { continue; }
                        return ValidateError.ImminentDelivery;

                    case ValidateOption.DeliveryFailure:
                        if (Project.ValidateDeliveryFailure(iProjectID))
                        { continue; }
                        return ValidateError.DeliveryFailure;

                    case ValidateOption.NotAllSpareInputs:
                        if (Project.ValidateSparesInput(iProjectID, iUserContextID))
                        { continue; }
                        return ValidateError.NotAllSpareInputs;

                    case ValidateOption.NotAllPriced:
                        if (Project.ValidatePricedItems(iProjectID, iUserContextID))
                        { continue; }
                        return ValidateError.NotAllPriced;

                    case ValidateOption.IncorrespondenceNoAction:
                        if (Project.ValidateCorrespondenceDone(iProjectID, iUserContextID))
                        { continue; }
                        return ValidateError.IncorrespondenceNoAction;

                    case ValidateOption.NotAllInspected:
                        if (Project.ValidateInspectionsActioned(iProjectID, iUserContextID))
                        { continue; }
                        return ValidateError.NotAllInspected;

                    case ValidateOption.UneditedParagraphs:
                        if (Project.ValidateParagraphsEditableNoHistory(iProjectID))
                        { continue; }
                        return ValidateError.UneditedParagraphs;

                    case ValidateOption.RequestedUnit:
                        if (Project.ValidateUnitsEntered(iProjectID))
                        { continue; }
                        return ValidateError.RequestedUnit;

                    case ValidateOption.PercentageCompleted:
                        if (Project.ValidatePercentageCompleted(iProjectID, iUserContextID))
                        { continue; }
                        return ValidateError.PercentageCompleted;

                    // NoSubmission is the only option that uses iSelectedVendorUnitID. It is
                    // passed through so section validation looks at that vendor's submissions.
                    case ValidateOption.NoSubmission:
                        if (Project.ValidateNoSubmission(iProjectID, iUserContextID, iSelectedVendorUnitID))
                        { continue; }
                        return ValidateError.NoSubmission;

                    // Several checks here, such as scoring, content and exclusion acceptance, are
                    // Project methods defined elsewhere in the class. They follow the same
                    // pass-returns-true convention.
                    case ValidateOption.UnevaluatedScore:
                        if (Project.ValidateScoringCompleted(iProjectID, iUserContextID))
                        { continue; }
                        return ValidateError.UnevaluatedScore;

                    case ValidateOption.HasContentSelected:
                        if (Project.ValidateHasContent(iProjectID))
                        { continue; }
                        return ValidateError.HasContentSelected;

                    case ValidateOption.ExclusionNotAccepted:
                        if (Project.ValidateExclusionAccepted(iProjectID, iUserContextID))
                        { continue; }
                        return ValidateError.ExclusionNotAccepted;
                }
            }
            // Success means every listed option passed, which also holds when the flag set yields
            // no options.
            return ValidateError.Success;
        }

        #endregion

        #region Datatables

        /// <summary>
        /// Data Table for a project when placed that shows distribution of submission statuses - used on BillboardMessajeBoard.tpl
        /// </summary>
        /// <param name="iProjectID">Project to Check</param>
        /// <param name="iUserID">User id to check against</param>
        /// <param name="iUnitID">Vendor unit to check</param>
        /// <returns>DataSet</returns>
        public static DataSet GetVendorSubmissionStatus(int iProjectID, int iUserID, int iUnitID)
        {
            // The user is loaded to learn whether they are a vendor, which decides the document
            // filter below.
            User oUser = new User(iUserID, "");
            // A non-zero copy project ID for the unit means that unit works on its own copy. The
            // documents and project are then read from the copy instead of the original.
            int iLinkedProjectID = UnitProjectLink.GetCopyProjectID(iProjectID, iUnitID);
            Documents oDocuments = new Documents((iLinkedProjectID !=0 ? iLinkedProjectID : iProjectID), oUser.ID, true);
            Project oProject = new Project((iLinkedProjectID != 0 ? iLinkedProjectID : iProjectID), oUser.ID);
            int iTotalNeedResponse = 0;
            int iTotalHasResponse = 0;
            int iTotalNeedCommerical = 0;
            int iTotalNeedResponseNoCompliance = 0;
            int iTotalCompliant = 0;
            int iTotalNonCompliant = 0;
            foreach (Document oDocument in oDocuments)
            {
                // Non-vendor users have every document counted. Vendors have only documents they
                // may write counted, unless the project status is Priced, in which case all
                // documents count for them too.
                if (!oUser.isVendor || RoleManager.IsEnable(iUserID, oDocument.ID, Permisson.Write) || oProject.Status == ProjectStatusType.Priced)
                {
                    // Every sub-heading of the document is visited. Setting the vendor unit first
                    // makes the submission and response properties reflect that unit.
                    foreach (Heading oHeading in oDocument.AllSubHeadings)
                    {
                        oHeading.SelectedVendorUnitID = iUnitID;
                        // Only headings needing a submission are counted. Each adds to
                        // iTotalNeedResponse and then to exactly one of the four chart buckets.
                        if (oHeading.SubmissionRequired)
                        {
                            iTotalNeedResponse += 1;
                            if (oHeading.HasSubmission)
                            {
                                iTotalHasResponse += 1;
                                // A submitted heading that needs no compliance selection goes to
                                // the no-compliance bucket without looking at its responses.
                                if (!oHeading.ComplianceSelectRequired)
                                {
                                    iTotalNeedResponseNoCompliance += 1;
                                }
                                else
                                {
                                    // These per-heading counters restart for every heading. They
                                    // decide whether the heading lands in the compliant or the
                                    // non-compliant bucket.
                                    int iTotalResponses = 0;
                                    int iTotalResponsesCompliant = 0;
                                    int iTotalResponsesNonCompliant = 0;
                                    int iTotalAcceptedCompliant = 0;
                                    int iTotalAcceptedNonCompliant = 0;
                                    foreach (Response oResponse in oHeading.Responses)
                                    {
                                        iTotalResponses += 1;
                                        //1 is defined as fully compliant in the Compliance table
                                        if (oResponse.ComplianceID == 1)
                                        {
                                            iTotalResponsesCompliant += 1;
                                            if (oResponse.Accept > 0) { iTotalAcceptedCompliant += 1; }
                                        }
                                        else
                                        {
                                            iTotalResponsesNonCompliant += 1;
                                            if (oResponse.Accept > 0) { iTotalAcceptedNonCompliant += 1; }
                                        }
                                    }
                                    // With no accepted response, the heading is compliant if any
                                    // response is compliant. Once something is accepted, only
                                    // accepted responses decide. For example, a compliant but
                                    // unaccepted response plus an accepted non-compliant one make
                                    // the heading non-compliant.
                                    if ((iTotalAcceptedCompliant == 0) && (iTotalAcceptedNonCompliant == 0))
                                    {
                                        if (iTotalResponsesCompliant > 0)
                                        {
                                            iTotalCompliant += 1;
                                        }
                                        else
                                        {
                                            iTotalNonCompliant += 1;
                                        }
                                    }
                                    else
                                    {
                                        if (iTotalAcceptedCompliant > 0)
                                        {
                                            iTotalCompliant += 1;
                                        }
                                        else
                                        {
                                            iTotalNonCompliant += 1;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A heading that needs a submission but has none is counted here
                                // and shown as incomplete.
                                iTotalNeedCommerical += 1;
                            }
                        }
                    }
                }

            }

            // With nothing needing a response, no DataSet is built and callers receive null rather
            // than an empty table.
            if (iTotalNeedResponse == 0)
            { return null; }

            // One table is built with a string CHARTITEM label and an Int32 CHARTVALUE count.
            DataSet ds = new DataSet();
            ds.Tables.Add(new DataTable());

            System.Data.DataColumn dataColumn = new System.Data.DataColumn();
            dataColumn.DataType = System.Type.GetType("System.String");
            dataColumn.ColumnName = "CHARTITEM";
            ds.Tables[0].Columns.Add(dataColumn);

            System.Data.DataColumn dataColumn1 = new System.Data.DataColumn();
            dataColumn1.DataType = System.Type.GetType("System.Int32");
            dataColumn1.ColumnName = "CHARTVALUE";
            ds.Tables[0].Columns.Add(dataColumn1);

            // Four rows are added in a fixed order: incomplete, non-compliant, fully compliant and
            // no compliance specified. Their values always sum to iTotalNeedResponse. For example,
            // 10 headings needing a response with 3 missing, 2 non-compliant, 4 compliant and 1
            // without compliance give rows 3, 2, 4 and 1.
            DataRow dataRow = ds.Tables[0].NewRow();

            dataRow["CHARTITEM"] = Globals.GetBasePageString("Project.Incompletesubmissions");

            dataRow["CHARTVALUE"] = iTotalNeedCommerical;
            ds.Tables[0].Rows.Add(dataRow);

            dataRow = ds.Tables[0].NewRow();
            dataRow["CHARTITEM"] = Globals.GetBasePageString("Project.Completednon-compliant");
            dataRow["CHARTVALUE"] = iTotalNonCompliant;
            ds.Tables[0].Rows.Add(dataRow);

            dataRow = ds.Tables[0].NewRow();
            dataRow["CHARTITEM"] = Globals.GetBasePageString("Project.Completedfullycompliant");
            dataRow["CHARTVALUE"] = iTotalCompliant;
            ds.Tables[0].Rows.Add(dataRow);

            dataRow = ds.Tables[0].NewRow();
            dataRow["CHARTITEM"] = Globals.GetBasePageString("Project.Completednocompliancespecified");
            dataRow["CHARTVALUE"] = iTotalNeedResponseNoCompliance;
            ds.Tables[0].Rows.Add(dataRow);

            return ds;
        }


        /// <summary>
        /// Data Table to show Compliance statuses for the project - used on BillboardMessajeBoard.tpl
        /// </summary>
        /// <param name="evaluatingProject">Project to Check</param>
        /// <param name="iUserID">User id to check against</param>
        /// <param name="isInternal">if it is internal project</param>
        /// <param name="iUnitProjectLinkID">Unit project link id to check requestedn unit from</param>
        /// <returns>DataSet</returns>
        public static DataSet GetNonCompliantDataTable(Project evaluatingProject, int iUserID, bool isInternal, int iUnitProjectLinkID)
        {
            // The unit-project link is loaded for the given user, and its UnitID is passed back
            // into SetSubmissionValueToVariable.
            UnitProjectLink oUnitProjectLink = 
                new UnitProjectLink(iUnitProjectLinkID, iUserID);
            // This call runs before the three Count properties are read below, and those
            // properties supply the row values.
            oUnitProjectLink.SetSubmissionValueToVariable(iUserID, oUnitProjectLink.UnitID);

            // The table uses the same CHARTITEM and Int32 CHARTVALUE layout as the submission
            // status chart.
            DataSet ds = new DataSet();
            ds.Tables.Add(new DataTable());

            System.Data.DataColumn dataColumn = new System.Data.DataColumn();
            dataColumn.DataType = System.Type.GetType("System.String");
            dataColumn.ColumnName = "CHARTITEM";
            ds.Tables[0].Columns.Add(dataColumn);

            System.Data.DataColumn dataColumn1 = new System.Data.DataColumn();
            dataColumn1.DataType = System.Type.GetType("System.Int32");
            dataColumn1.ColumnName = "CHARTVALUE";
            ds.Tables[0].Columns.Add(dataColumn1);

            // Three rows in order: compliant, non-compliant and no compliance specified.
            DataRow dataRow = ds.Tables[0].NewRow();
            dataRow["CHARTITEM"] = Globals.GetBasePageString("Project.Compliant");
            dataRow["CHARTVALUE"] = oUnitProjectLink.CountCompliant;
            ds.Tables[0].Rows.Add(dataRow);

            dataRow = ds.Tables[0].NewRow();
            dataRow["CHARTITEM"] = Globals.GetBasePageString("Project.NonCompliant");
            dataRow["CHARTVALUE"] = oUnitProjectLink.CountNonCompliant;
            ds.Tables[0].Rows.Add(dataRow);

            dataRow = ds.Tables[0].NewRow();
            dataRow["CHARTITEM"] = Globals.GetBasePageString("Project.NoCompliantSpecified"); ;
            dataRow["CHARTVALUE"] = oUnitProjectLink.CountNoComplianceSpecified;
            ds.Tables[0].Rows.Add(dataRow);

            return ds;
        }

        /// <summary>
        /// GetGlobalString - for global request to the BasePage from any C# code
        /// </summary>
        /// <param name="strKey"></param>
        /// <returns></returns>
        protected static string GetGlobalString(string strKey)
        {
            // Looks the key up in the BasePage global resource set of the current web application
            // and returns it as text.
            return HttpContext.GetGlobalResourceObject("BasePage", strKey).ToString();
        }

        /// <summary>
        /// Data Table for a project to show distribution of negotiations over paragraph - used on BillboardMessajeBoard.tpl
        /// </summary>
        /// <param name="evaluatingProject">Project to Check</param>
        /// <param name="iUserID">User id to check against</param>
        /// <param name="isInternal">if it is internal project</param>
        /// <param name="iUnitProjectLinkID">Unit project link id to check requestedn unit from</param>
        /// <returns></returns>
        public static DataSet GetNegotiationDataTable(Project evaluatingProject, int iUserID, bool isInternal, int iUnitProjectLinkID)
        {
            // The link supplies the vendor unit whose negotiation progress is charted.
            UnitProjectLink oUnitProjectLink = new
                UnitProjectLink(iUnitProjectLinkID, iUserID);
            oUnitProjectLink.SetSubmissionValueToVariable(iUserID, oUnitProjectLink.UnitID);

            DataSet ds = new DataSet();
            ds.Tables.Add(new DataTable());

            System.Data.DataColumn dataColumn = new System.Data.DataColumn();
            dataColumn.DataType = System.Type.GetType("System.String");
            dataColumn.ColumnName = "CHARTITEM";
            ds.Tables[0].Columns.Add(dataColumn);

            System.Data.DataColumn dataColumn1 = new System.Data.DataColumn();
            // CHARTVALUE is Double here, unlike the Int32 column of the submission and compliance
            // charts, so the counts are converted before storing.
            dataColumn1.DataType = System.Type.GetType("System.Double");
            dataColumn1.ColumnName = "CHARTVALUE";
            ds.Tables[0].Columns.Add(dataColumn1);

            // The returned array is read at index 0 for the Negotiating row and index 1 for the
            // Agreed row, so it must hold at least two entries.
            int[] negotiationArray = evaluatingProject.GetNegotiationProgress(oUnitProjectLink.UnitID);

            DataRow dataRow = ds.Tables[0].NewRow();
            dataRow["CHARTITEM"] = Globals.GetBasePageString("Project.Negotiating");
            dataRow["CHARTVALUE"] = Convert.ToDouble(negotiationArray[0]);
            ds.Tables[0].Rows.Add(dataRow);

            dataRow = ds.Tables[0].NewRow();
            dataRow["CHARTITEM"] = Globals.GetBasePageString("Project.Agreed");
            dataRow["CHARTVALUE"] = Convert.ToDouble(negotiationArray[1]);
            ds.Tables[0].Rows.Add(dataRow);

            return ds;
        }

        /// <summary>
        /// Data Table for a project that has an awarded unit but some or all of the commission is late - used on BillboardMessajeBoard.tpl
        /// </summary>
        /// <param name="AwardedProject">Project to Check</param>
        /// <param name="iUserID">User id to check against</param>
        /// <returns>DataSet</returns>
        public static DataSet GetCommissionStatusTable(Project AwardedProject, int iUserID)
        {
            // The four counters split accepted responses into outstanding, outstanding late,
            // delivered on time and delivered late.
            User oUser = new User(iUserID, "");
            int i_total_out = 0, i_total_out_late = 0, i_total_now = 0, i_total_now_late = 0;
            Headings oHeadings = new Headings();
            // Outstanding commission headings are loaded first. Each accepted response is compared
            // with Globals.TimeZoneOffSet to decide whether it is still on time.
            oHeadings.LoadComOutstanding(AwardedProject.ID);
            DateTime dtAwarded = AwardedProject.AwardedDate;
            foreach (Heading oHeading in oHeadings)
            {
                // The awarded vendor unit is set so Responses returns that vendor's responses.
                oHeading.SelectedVendorUnitID = AwardedProject.VendorUnitID;
                foreach (Response oResponse in oHeading.Responses)
                {
                    // A response counts only if it is accepted and its heading's Exclude is 0 or
                    // equals the awarded vendor unit. A promised date, when set, is the date
                    // compared.
                    if ((oResponse.Accept > 0) && ((oHeading.Exclude == 0) || (oHeading.Exclude == AwardedProject.VendorUnitID)) && (oResponse.PromComDate != DateTime.MinValue))
                    {
                        if (oResponse.PromComDate >= Globals.TimeZoneOffSet)
                        { i_total_out++; }
                        else
                        { i_total_out_late++; }
                    }
                    else
                    {
                        // With no promised date (DateTime.MinValue), the heading's required
                        // commission date is compared instead. For example, a required date after
                        // Globals.TimeZoneOffSet counts as outstanding; one before it counts as
                        // outstanding late.
                        if ((oResponse.Accept > 0) && ((oHeading.Exclude == 0) || (oHeading.Exclude == AwardedProject.VendorUnitID)) && (oResponse.PromComDate == DateTime.MinValue))
                        {
                            if (oHeading.ReqComDate >= Globals.TimeZoneOffSet)
                            { i_total_out++; }
                            else
                            { i_total_out_late++; }
                        }
                    }
                }
            }
            // The same Headings object is reused for delivered commission headings. Here the
            // promised or required date is compared with the heading's actual ComDate.
            oHeadings.LoadComDelivered(AwardedProject.ID);
            foreach (Heading oHeading in oHeadings)
            {
                oHeading.SelectedVendorUnitID = AwardedProject.VendorUnitID;
                foreach (Response oResponse in oHeading.Responses)
                {
                    if ((oResponse.Accept > 0) && ((oHeading.Exclude == 0) || (oHeading.Exclude == AwardedProject.VendorUnitID)) && (oResponse.PromComDate != DateTime.MinValue))
                    {
                        // A response is on time when its promised date is on or after the
                        // heading's ComDate, and late when ComDate falls after the promised date.
                        if (oResponse.PromComDate >= oHeading.ComDate)
                        { i_total_now++; }
                        else
                        { i_total_now_late++; }
                    }
                    else
                    {
                        if ((oResponse.Accept > 0) && ((oHeading.Exclude == 0) || (oHeading.Exclude == AwardedProject.VendorUnitID)) && (oResponse.PromComDate == DateTime.MinValue))
                        {
                            // Without a promised date, the required date is measured against
                            // ComDate in the same way.
                            if (oHeading.ReqComDate >= oHeading.ComDate)
                            { i_total_now++; }
                            else
                            { i_total_now_late++; }
                        }
                    }
                }
            }
            // Four Double-valued rows in fixed order: outstanding, outstanding late, commission on
            // time and commission late.
            DataSet ds = new DataSet();
            ds.Tables.Add(new DataTable());

            System.Data.DataColumn dataColumn = new System.Data.DataColumn();
            dataColumn.DataType = System.Type.GetType("System.String");
            dataColumn.ColumnName = "CHARTITEM";
            ds.Tables[0].Columns.Add(dataColumn);

            System.Data.DataColumn dataColumn1 = new System.Data.DataColumn();
            dataColumn1.DataType = System.Type.GetType("System.Double");
            dataColumn1.ColumnName = "CHARTVALUE";
            ds.Tables[0].Columns.Add(dataColumn1);

            DataRow dataRow = ds.Tables[0].NewRow();
            dataRow["CHARTITEM"] = Globals.GetBasePageString("Project.OutStanding");
            dataRow["CHARTVALUE"] = Convert.ToDouble(i_total_out);
            ds.Tables[0].Rows.Add(dataRow);

            dataRow = ds.Tables[0].NewRow();
            dataRow["CHARTITEM"] = Globals.GetBasePageString("Project.OutStandingLate");
            dataRow["CHARTVALUE"] = Convert.ToDouble(i_total_out_late);
            ds.Tables[0].Rows.Add(dataRow);

            dataRow = ds.Tables[0].NewRow();
            dataRow["CHARTITEM"] = Globals.GetBasePageString("Project.CommissionOnTime");
            dataRow["CHARTVALUE"] = Convert.ToDouble(i_total_now);
            ds.Tables[0].Rows.Add(dataRow);

            dataRow = ds.Tables[0].NewRow();
            dataRow["CHARTITEM"] = Globals.GetBasePageString("Project.CommissionLate"); ;
            dataRow["CHARTVALUE"] = Convert.ToDouble(i_total_now_late);
            ds.Tables[0].Rows.Add(dataRow);

            return ds;
        }


        /// <summary>
        /// Data Table for a project that has an awarded unit but some or all of the delivery is late - used on BillboardMessajeBoard.tpl
        /// </summary>
        /// <param name="AwardedProject">Project to Check</param>
        /// <param name="iUserID">User id to check against</param>
        /// <returns>DataSet</returns>
        public static DataSet GetDeliveryStatusTable(Project AwardedProject, int iUserID)
        {
            User oUser = new User(iUserID, "");
            int i_total_out = 0, i_total_out_late = 0, i_total_now = 0, i_total_now_late = 0;
            Headings oHeadings = new Headings();
            // Mirrors the commission table but uses delivery dates: PromDate, ReqDate and DelDate
            // in place of the commission fields.
            oHeadings.LoadDelOutstanding(AwardedProject.ID);
            DateTime dtAwarded = AwardedProject.AwardedDate;
            foreach (Heading oHeading in oHeadings)
            {
                oHeading.SelectedVendorUnitID = AwardedProject.VendorUnitID;
                foreach (Response oResponse in oHeading.Responses)
                {
                    // The same acceptance and Exclude filter applies. A set promised delivery date
                    // is compared with Globals.TimeZoneOffSet, and a missing one falls back to the
                    // heading's ReqDate.
                    if ((oResponse.Accept > 0) && ((oHeading.Exclude == 0) || (oHeading.Exclude == AwardedProject.VendorUnitID)) && (oResponse.PromDate != DateTime.MinValue))
                    {
                        if (oResponse.PromDate >= Globals.TimeZoneOffSet)
                        { i_total_out++; }
                        else
                        { i_total_out_late++; }
                    }
                    else
                    {
                        if ((oResponse.Accept > 0) && ((oHeading.Exclude == 0) || (oHeading.Exclude == AwardedProject.VendorUnitID)) && (oResponse.PromDate == DateTime.MinValue))
                        {
                            if (oHeading.ReqDate >= Globals.TimeZoneOffSet)
                            { i_total_out++; }
                            else
                            { i_total_out_late++; }
                        }
                    }
                }
            }
            // The reused Headings object now holds delivered headings. Timeliness is measured
            // against each heading's actual DelDate.
            oHeadings.LoadDelDelivered(AwardedProject.ID);
            foreach (Heading oHeading in oHeadings)
            {
                oHeading.SelectedVendorUnitID = AwardedProject.VendorUnitID;
                foreach (Response oResponse in oHeading.Responses)
                {
                    if ((oResponse.Accept > 0) && ((oHeading.Exclude == 0) || (oHeading.Exclude == AwardedProject.VendorUnitID)) && (oResponse.PromDate != DateTime.MinValue))
                    {
                        // On time when the promised delivery date is on or after DelDate;
                        // otherwise counted as late.
                        if (oResponse.PromDate >= oHeading.DelDate)
                        { i_total_now++; }
                        else
                        { i_total_now_late++; }
                    }
                    else
                    {
                        if ((oResponse.Accept > 0) && ((oHeading.Exclude == 0) || (oHeading.Exclude == AwardedProject.VendorUnitID)) && (oResponse.PromDate == DateTime.MinValue))
                        {
                            if (oHeading.ReqDate >= oHeading.DelDate)
                            { i_total_now++; }
                            else
                            { i_total_now_late++; }
                        }
                    }
                }
            }
            DataSet ds = new DataSet();
            ds.Tables.Add(new DataTable());

            System.Data.DataColumn dataColumn = new System.Data.DataColumn();
            dataColumn.DataType = System.Type.GetType("System.String");
            dataColumn.ColumnName = "CHARTITEM";
            ds.Tables[0].Columns.Add(dataColumn);

            System.Data.DataColumn dataColumn1 = new System.Data.DataColumn();
            dataColumn1.DataType = System.Type.GetType("System.Double");
            dataColumn1.ColumnName = "CHARTVALUE";
            ds.Tables[0].Columns.Add(dataColumn1);

            // The last two row labels are the delivery ones, so charts can tell this table from
            // the commission table despite the shared outstanding labels.
            DataRow dataRow = ds.Tables[0].NewRow();
            dataRow["CHARTITEM"] = Globals.GetBasePageString("Project.OutStanding");
            dataRow["CHARTVALUE"] = Convert.ToDouble(i_total_out);
            ds.Tables[0].Rows.Add(dataRow);

            dataRow = ds.Tables[0].NewRow();
            dataRow["CHARTITEM"] = Globals.GetBasePageString("Project.OutStandingLate");
            dataRow["CHARTVALUE"] = Convert.ToDouble(i_total_out_late);
            ds.Tables[0].Rows.Add(dataRow);

            dataRow = ds.Tables[0].NewRow();
            dataRow["CHARTITEM"] = Globals.GetBasePageString("Project.DelOnTime");
            dataRow["CHARTVALUE"] = Convert.ToDouble(i_total_now);
            ds.Tables[0].Rows.Add(dataRow);

            dataRow = ds.Tables[0].NewRow();
            dataRow["CHARTITEM"] = Globals.GetBasePageString("Project.DelLate"); ;
            dataRow["CHARTVALUE"] = Convert.ToDouble(i_total_now_late);
            ds.Tables[0].Rows.Add(dataRow);

            return ds;
        }

        /// <summary>
        /// Data Table for a project to show distribution of negotiations over each unit on the project
        /// </summary>
        /// <param name="evaluatingProject">Project to Check</param>
        /// <param name="iUserID">User id to check against</param>
        /// <param name="isInternal">if it is internal project</param>
        /// <param name="UPLL">UnitProjectLink List to the requested unit</param>
        /// <returns>DataSet</returns>
        public static DataSet GetNegotiationDataTable(Project evaluatingProject, int iUserID, bool isInternal, UnitProjectLinkList UPLL)
        {
            // Builds one row per unit link with two Double series: negotiating and agreed.
            DataSet ds = new DataSet();
            ds.Tables.Add(new DataTable());

            System.Data.DataColumn dataColumn1 = new System.Data.DataColumn();
            dataColumn1.DataType = System.Type.GetType("System.String");
            dataColumn1.ColumnName = "CHARTITEM";
            ds.Tables[0].Columns.Add(dataColumn1);

            System.Data.DataColumn dataColumn2 = new System.Data.DataColumn();
            dataColumn2.DataType = System.Type.GetType("System.Double");
            dataColumn2.ColumnName = "CHARTVALUE1";
            ds.Tables[0].Columns.Add(dataColumn2);

            System.Data.DataColumn dataColumn3 = new System.Data.DataColumn();
            dataColumn3.DataType = System.Type.GetType("System.Double");
            dataColumn3.ColumnName = "CHARTVALUE2";
            ds.Tables[0].Columns.Add(dataColumn3);

            foreach (UnitProjectLink UPL in UPLL)
            {
                // Progress is fetched per unit. Index 0 fills CHARTVALUE1 and index 1 fills
                // CHARTVALUE2, so the array needs at least two entries.
                int[] negotiationArray = evaluatingProject.GetNegotiationProgress(UPL.UnitID);
                // SetSubmissionValueToVariable runs for each link with that link's own unit, as in
                // the single-link overload.
                UPL.SetSubmissionValueToVariable(iUserID, UPL.UnitID);

                DataRow dataRow = ds.Tables[0].NewRow();
                // The link's BusinessName labels the row, so each unit appears as its own
                // category.
                dataRow["CHARTITEM"] = UPL.BusinessName;
                dataRow["CHARTVALUE1"] = Convert.ToDouble(negotiationArray[0]);
                dataRow["CHARTVALUE2"] = Convert.ToDouble(negotiationArray[1]);
                ds.Tables[0].Rows.Add(dataRow);
            }

            // An empty link list gives a table with its three columns and no rows.
            return ds;
        }

        #endregion
    }
}
