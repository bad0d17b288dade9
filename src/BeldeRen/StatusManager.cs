/*
 * Drives a project through its status and approval workflow. Each public method checks the
 * project's Status, ApprovalStatus and per-stage status fields. When the checks pass, it calls
 * SetProjectHistory, changes those fields, and stamps start or end dates through UpdateField or
 * SetDate inherited from BaseObject. Most methods first load the project's linked tenders and call
 * the same method on each linked tender's own StatusManager, so one call walks every level of
 * linking. The stages chain into each other: completing team approval starts purchasing approval,
 * completing purchasing approval can call PublishProject, and PublishProject calls OpenProject;
 * the Force methods stamp every missing approver date and then call the matching Complete method.
 * Completing award approval also splits projects into copies, redistributing vendor links, user
 * roles and response history according to which vendors were awarded or have items excluded for
 * them.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Collections;
using System.Web.Mail;
using System.Web;

using BeldeRen;
using BeldeRen.BaseClasses;
using BeldeRen.Utils;
using System.Web.Security;
using System.Security.Cryptography;
using System.Text;

namespace BeldeRen
{
    /// <summary>
    /// Manages ALL project approvals and all status changes, allows a project to be edited and approvals made, does not schedule anything
    /// </summary>
    public class StatusManager : BaseObject
    {
        //the project
        Project m_pProject;

        /// <summary>
        /// Wraps one Project. The base constructor receives the project's ID and its user context
        /// id, and every method below reads and changes that same project through m_pProject.
        /// </summary>
        public StatusManager(Project pProject)
            : base(pProject.ID, pProject.m_UserContextID)
        {
            m_pProject = pProject;

            // m_StatusMessage starts empty; only SetStatus, StartTeamApproval and
            // StartContentApproval write it afterwards, and only SetStatus puts a reason into it.
            m_StatusMessage = "";
        }

        /// <summary>
        /// Reads through to the wrapped project on every get, so checks made later in a method see
        /// approval changes made earlier in the same call.
        /// </summary>
        public ApprovalStatus ApprovalStatus
        {
            get
            {
                return m_pProject.ApprovalStatus;
            }
        }

        /// <summary>
        /// Only a master project (isMaster) is moved back to UnderConstruction; for any other
        /// project nothing is written and false is returned. No approval check and no linked-tender
        /// pass are made, unlike SetStatus with UnderConstruction.
        /// </summary>
        public bool ResetTemplateToUnderConstruction()
        {
            if (m_pProject.isMaster)
            {
                SetProjectHistory(m_pProject);

                m_pProject.StatusID = (int)ProjectStatusType.UnderConstruction;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns a project to the start of the workflow. Linked tenders are reset first. This
        /// project is reset only while its ApprovalStatus is below DB_Open or exactly DB_Submitted.
        /// The reset clears approver dates on five approver lists, takes a history snapshot, clears
        /// the start and end dates and status of the TA, PA, CA, BSA and BSA1 stages, and clears
        /// the bid submission data. It then sets approval to Created and status to
        /// UnderConstruction. Linked tenders are reset whatever this project's own check decides.
        /// </summary>
        public bool ResetToTenderPreparationPhase()
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                // Each linked tender runs this same method through its own StatusManager, so
                // tenders linked to linked tenders are reached too; the results of these calls are
                // ignored.
                pProject.StatusManager.ResetToTenderPreparationPhase();
            }

            //ResetToTenderPreparationPhase things that have been set to complete, but must be completed again.
            if (m_pProject.ApprovalStatus < ApprovalStatus.DB_Open || m_pProject.ApprovalStatus == ApprovalStatus.DB_Submitted)
            {
                UserProjectRoleLinkList pRoleList;

                //reset publication approvers
                pRoleList = new UserProjectRoleLinkList(1);
                // One list object, built with context 1, is reused for each approver kind below;
                // each Load call is followed immediately by the loop over it.
                pRoleList.LoadTeamApproverRoles(m_pProject.ID);
                foreach (UserProjectRoleLink pRole in pRoleList)
                {
                    // DateTime.MinValue is the value this class uses for an approval not yet
                    // given, so only links with a real date are touched, and resetting writes
                    // MinValue back.
                    if (pRole.ApprovePublication != System.DateTime.MinValue)
                    {
                        // Copy is called on the link before its approval date, update stamps and
                        // comments are cleared.
                        pRole.Copy();
                        pRole.ApprovePublication = System.DateTime.MinValue;
                        pRole.UpdateTime = Globals.TimeZoneOffSet;
                        pRole.UpdateUserID = m_UserContextID;
                        pRole.Comments = "";
                    }
                }

                pRoleList.LoadPurchasingApproverRoles(m_pProject.ID);
                foreach (UserProjectRoleLink pRole in pRoleList)
                {
                    if (pRole.ApprovePublication != System.DateTime.MinValue)
                    {
                        pRole.Copy();
                        pRole.ApprovePublication = System.DateTime.MinValue;
                        pRole.UpdateUserID = m_UserContextID;
                        pRole.UpdateTime = Globals.TimeZoneOffSet;
                        pRole.Comments = "";
                    }
                }


                // The content, sales manager and branch manager loops clear only the approval
                // date; unlike the publication loops above, they leave UpdateTime, UpdateUserID
                // and Comments as they were.
                pRoleList.LoadContentApproverRoles(m_pProject.ID);
                foreach (UserProjectRoleLink pRole in pRoleList)
                {
                    if (pRole.ApproveContent != System.DateTime.MinValue)
                    {
                        pRole.Copy();
                        pRole.ApproveContent = System.DateTime.MinValue;
                    }
                }


                pRoleList.LoadBidSubmissionSalesManagerApproverRoles(m_pProject.ID);
                foreach (UserProjectRoleLink pRole in pRoleList)
                {
                    if (pRole.ApproveBidSubmissionBySalesManager != System.DateTime.MinValue)
                    {
                        pRole.Copy();
                        pRole.ApproveBidSubmissionBySalesManager = System.DateTime.MinValue;
                    }
                }

                pRoleList.LoadBidSubmissionBranchManagerApproverRoles(m_pProject.ID);
                foreach (UserProjectRoleLink pRole in pRoleList)
                {
                    if (pRole.ApproveBidSubmissionByBranchManager != System.DateTime.MinValue)
                    {
                        pRole.Copy();
                        pRole.ApproveBidSubmissionByBranchManager = System.DateTime.MinValue;
                    }
                }

                // The history snapshot is taken after the role links are reset and before any
                // project field below changes.
                SetProjectHistory(m_pProject);

                //reset all dates
                UpdateField("TA_START", "PROJECT", System.DateTime.MinValue, false);
                UpdateField("TA_END", "PROJECT", System.DateTime.MinValue, false);
                // Each stage is reset as its pair of date columns plus its status id set to
                // DB_NotStarted. This lets the DB_NotStarted checks in StartTeamApproval,
                // StartPurchasingApproval, StartContentApproval and the bid submission start
                // methods pass again.
                m_pProject.TAStatusID = (int)status.DB_NotStarted;

                UpdateField("PA_START", "PROJECT", System.DateTime.MinValue, false);
                UpdateField("PA_END", "PROJECT", System.DateTime.MinValue, false);
                m_pProject.PAStatusID = (int)status.DB_NotStarted;

                UpdateField("CA_START", "PROJECT", System.DateTime.MinValue, false);
                UpdateField("CA_END", "PROJECT", System.DateTime.MinValue, false);
                m_pProject.CAStatusID = (int)status.DB_NotStarted;

                UpdateField("BSA_START", "PROJECT", System.DateTime.MinValue, false);
                UpdateField("BSA_END", "PROJECT", System.DateTime.MinValue, false);
                m_pProject.BSAStatusID = (int)status.DB_NotStarted;

                UpdateField("BSA1_START", "PROJECT", System.DateTime.MinValue, false);
                UpdateField("BSA1_END", "PROJECT", System.DateTime.MinValue, false);
                m_pProject.BSA1StatusID = (int)status.DB_NotStarted;

                // Clearing BidSubmissionDate and SubmittedBy undoes what SubmitBid writes, which
                // matters for the DB_Submitted case admitted by the check above.
                m_pProject.BidSubmissionDate = System.DateTime.MinValue;
                m_pProject.SubmittedBy = 0;

                // Status is assigned directly rather than through SetStatus, so the linked-tender
                // pass and the approval check of the UnderConstruction case are not applied here.
                m_pProject.ApproveStatusID = (int)ApprovalStatus.Created;
                m_pProject.StatusID = (int)ProjectStatusType.UnderConstruction;

                return true;
            }

            // At DB_Open or later, other than DB_Submitted, this project is left alone and false
            // is returned, even though linked tenders were already reset.
            return false;
        }

        /// <summary>
        /// Marks one language unavailable on this project and, first, on every linked tender, by
        /// setting AVAILABLE = 0 on the PROJECT_LANGUAGE row matching both ids. The linked tenders'
        /// results are ignored. The return value reports only whether this project's own UPDATE ran
        /// without throwing, so an UPDATE that matches no row still returns true.
        /// </summary>
        public bool MakeUnderConstructionlanguage(int iLanguageID)
        {
            //run on this tender and all linked tenders
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.MakeUnderConstructionlanguage(iLanguageID);
            }

            bool bRes = false;

            // A new connection is opened for this single statement and closed in finally.
            SqlCommand pCommand = new SqlCommand();

            try
            {
                pCommand.Connection = new SqlConnection();
                pCommand.Connection.ConnectionString = Globals.ConnectionString;
                pCommand.Connection.Open();

                //set it to under construction for the specified project
                pCommand.CommandText = "UPDATE PROJECT_LANGUAGE SET AVAILABLE = 0 WHERE LANGUAGE_ID = @LanguageID AND PROJECT_ID = @ProjectID";
                // Both ids go in as command parameters rather than being joined into the SQL text.
                pCommand.Parameters.AddWithValue("@LanguageID", iLanguageID);
                pCommand.Parameters.AddWithValue("@ProjectID", m_pProject.ID);

                pCommand.ExecuteNonQuery();

                bRes = true;
            }
            catch (Exception ex)
            {
                // Any exception is passed to Debug.Trace and swallowed, leaving bRes false as the
                // only sign of failure.
                Debug.Trace(ex.Message);
            }
            finally
            {
                pCommand.Connection.Close();
                pCommand = null;
            }

            return bRes;
        }

        /// <summary>
        /// Counterpart of MakeUnderConstructionlanguage that sets AVAILABLE = 1. It uses the same
        /// linked-tender recursion, the same single-statement connection and the same rule that
        /// only this project's UPDATE decides the result.
        /// </summary>
        public bool MakeAvailableForLanguage(int iLanguageID)
        {
            //run on this tender and all linked tenders
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.MakeAvailableForLanguage(iLanguageID);
            }

            bool bRes = false;

            SqlCommand pCommand = new SqlCommand();

            try
            {
                pCommand.Connection = new SqlConnection();
                pCommand.Connection.ConnectionString = Globals.ConnectionString;
                pCommand.Connection.Open();

                //make it available for the specified project
                pCommand.CommandText = "UPDATE PROJECT_LANGUAGE SET AVAILABLE = 1 WHERE LANGUAGE_ID = @LanguageID AND PROJECT_ID = @ProjectID";
                pCommand.Parameters.AddWithValue("@LanguageID", iLanguageID);
                pCommand.Parameters.AddWithValue("@ProjectID", m_pProject.ID);

                pCommand.ExecuteNonQuery();

                bRes = true;
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                pCommand.Connection.Close();
                pCommand = null;
            }

            return bRes;
        }

        /// <summary>
        /// Moves the project to a new ProjectStatusType after moving its linked tenders. A linked
        /// tender already in the target status is skipped. The first linked tender that fails stops
        /// the method with false, and its message is wrapped into this one; tenders handled before
        /// it keep their new status. Each case checks an approval-stage condition, then either
        /// writes history and sets StatusID, or sets m_StatusMessage and returns false. A status
        /// not named in the switch falls through to true with nothing written.
        /// </summary>
        public bool SetStatus(ProjectStatusType ProjectStatus)
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                // The recursive call validates each linked tender by its own rules; for
                // TenderPreparation, for example, the linked tender's documents are checked before
                // this project's.
                if (pProject.Status != ProjectStatus)
                {
                    if (!pProject.StatusManager.SetStatus(ProjectStatus))
                    {
                        m_StatusMessage = string.Format("Status could not be set on linked tender {0}, {1}", pProject.Name, pProject.StatusManager.StatusMessage);
                        return false;
                    }
                }
            }

            // Cleared only after every linked tender succeeded, so the message built in the loop
            // above is not wiped on the failure path.
            m_StatusMessage = "";

            switch (ProjectStatus)
            {
                case ProjectStatusType.UnderConstruction:
                    // UnderConstruction is accepted only at or before Created in the
                    // ApprovalStatus order; once any publication approval stage has begun, the
                    // move is refused.
                    if (ApprovalStatus <= ApprovalStatus.Created)
                    {
                        SetProjectHistory(m_pProject);

                        m_pProject.StatusID = (int)ProjectStatusType.UnderConstruction;

                        // Every additional supported language is made unavailable again through
                        // Language.SetAvailable. This touches only this project, since linked
                        // tenders were already handled by the loop at the top.
                        Languages pSupLanguages = new Languages();
                        pSupLanguages.LoadAdditionalSupportedLanguages(m_pProject.ID);

                        foreach (Language pLanguage in pSupLanguages)
                        {
                            Language.SetAvailable(pLanguage.ID, m_pProject.ID, false);
                        }

                        break;
                    }
                    else
                    {
                        m_StatusMessage = "Status could not be set to under development when tender is not in tender preparation phase";
                        return false;
                    }
                // Every document of the project is validated before the move. Master projects
                // check only that library items are approved. Other projects validate with
                // DontValidateTender2Lib and report the specific reason from
                // Application.GetValidationMessage.
                case ProjectStatusType.TenderPreparation:
                    //test that all documents are valid
                    Documents pDocuments = new Documents(m_pProject.ID, m_pProject.m_UserContextID, true);

                    StringBuilder sValidationMessage = new StringBuilder();

                    // The documents come from the Documents constructor with the project id, the
                    // project's user context and true.
                    foreach (Document pDocument in pDocuments)
                    {
                        if (m_pProject.isMaster)
                        {
                            if (pDocument.GetValidation(ValidateOption.ValidateLibraryItems) != ValidateError.DB_OK)
                            {
                                sValidationMessage.Append("There are unapproved library items used, ");
                            }
                        }
                        else
                        {
                            ValidateError eValidation = pDocument.GetValidation(ValidateOption.DontValidateTender2Lib);

                            if (eValidation != ValidateError.DB_OK)
                            {
                                sValidationMessage.AppendFormat("Tender Preparation is incomplete, Project status can not be changed before all required documents are edited and options chosen ({0}), ", Application.GetValidationMessage(eValidation));
                            }
                        }

                        // The length check sits inside the loop, so the first failing document
                        // stops the scan and only its message is reported. A project with no
                        // documents passes straight through to the status change.
                        if (sValidationMessage.Length > 0)
                        {
                            m_StatusMessage = string.Format("{0} please correct this before continuing", sValidationMessage.ToString());
                            return false;
                        }
                    }

                    SetProjectHistory(m_pProject);

                    m_pProject.StatusID = (int)ProjectStatusType.TenderPreparation;

                    break;
                // Deletion is refused once approval has reached DB_Open; from then on the message
                // points to Deferred or Cancelled.
                case ProjectStatusType.Deleted:
                    if (ApprovalStatus < ApprovalStatus.DB_Open)
                    {
                        SetProjectHistory(m_pProject);

                        //mark the project as deleted
                        m_pProject.StatusID = (int)ProjectStatusType.Deleted;
                        break;
                    }
                    else
                    {
                        m_StatusMessage = "You can not delete a project that has been submitted. You may defer or cancel the project.";
                        return false;
                    }
                case ProjectStatusType.Completed:
                    // Completed needs approval at or past DB_Awarded, or DB_Submitted together
                    // with a bid result other than DB_Waiting.
                    if (m_pProject.ApprovalStatus >= ApprovalStatus.DB_Awarded || (m_pProject.ApprovalStatus == ApprovalStatus.DB_Submitted && m_pProject.BidResult != BidResult.DB_Waiting))
                    {
                        SetProjectHistory(m_pProject);

                        m_pProject.StatusID = (int)ProjectStatusType.Completed;
                        break;
                    }
                    else
                    {
                        m_StatusMessage = "You can only set project completed status on awarded / submitted projects";
                        return false;
                    }
                case ProjectStatusType.Deferred:
                    // Accepts approval at or below DB_Awarded, or DB_Submitted with a bid result
                    // still DB_Waiting; Cancelled below uses exactly the same test.
                    if (m_pProject.ApprovalStatus <= ApprovalStatus.DB_Awarded || (m_pProject.ApprovalStatus == ApprovalStatus.DB_Submitted && m_pProject.BidResult == BidResult.DB_Waiting))
                    {
                        SetProjectHistory(m_pProject);

                        m_pProject.StatusID = (int)ProjectStatusType.Deferred;
                        break;
                    }
                    else
                    {
                        m_StatusMessage = "You can not defer an awarded / submitted project";
                        return false;
                    }
                case ProjectStatusType.Cancelled:
                    // Same condition as the Deferred case; only the resulting StatusID and the
                    // refusal message differ.
                    if (m_pProject.ApprovalStatus <= ApprovalStatus.DB_Awarded || (m_pProject.ApprovalStatus == ApprovalStatus.DB_Submitted && m_pProject.BidResult == BidResult.DB_Waiting))
                    {
                        SetProjectHistory(m_pProject);

                        m_pProject.StatusID = (int)ProjectStatusType.Cancelled;
                        break;
                    }
                    else
                    {
                        m_StatusMessage = "You can not cancel an awarded / submited project.";
                        return false;
                    }
            }

            return true;
        }

        /// <summary>
        /// Called before almost every change in this class. It calls CopyToHistory on the given
        /// project, then stamps UpdateUserID with the wrapped project's user context and UpdateTime
        /// with Globals.TimeZoneOffSet. The same user context is used even when oProject is a
        /// linked tender or a copy.
        /// </summary>
        public void SetProjectHistory(Project oProject)
        {
            oProject.CopyToHistory();
            oProject.UpdateUserID = m_pProject.m_UserContextID;
            oProject.UpdateTime = Globals.TimeZoneOffSet;
        }

        /// <summary>
        /// Takes a project out of award approval and back to negotiation. Linked tenders are
        /// handled first, and their results are ignored. This project changes only when it is in
        /// TenderPreparation, below DB_Awarded, and its award approval process is not completed. On
        /// success it clears the chosen vendor, the award approvers' ApproveAwarding dates and the
        /// AWARD_APP_START and AWARD_APP_END columns, sets DB_Negotiation, and returns true;
        /// otherwise it returns false.
        /// </summary>
        public bool ResetAwardApproval()
        {
            //not award approved, just negotiating
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.ResetAwardApproval();
            }


            if (m_pProject.Status == ProjectStatusType.TenderPreparation && m_pProject.ApproveStatusID < (int)ApprovalStatus.DB_Awarded && m_pProject.AwardApprovalProcess != status.DB_Completed)
            {
                SetProjectHistory(m_pProject);

                // VendorUnitID 0 means no vendor is chosen; StartAwardApproval sets it again, and
                // CompleteAwardApproval refuses to run while it is 0.
                m_pProject.VendorUnitID = 0;

                UserProjectRoleLinkList pUserProjectRoles = new UserProjectRoleLinkList(1);

                //delete the award approval process for safety
                pUserProjectRoles.LoadAwardApproverRoles(m_pProject.ID);

                foreach (UserProjectRoleLink pUserProjectRole in pUserProjectRoles)
                {
                    if (pUserProjectRole.ApproveAwarding != System.DateTime.MinValue)
                    {
                        pUserProjectRole.Copy();
                        pUserProjectRole.ApproveAwarding = System.DateTime.MinValue;
                        pUserProjectRole.UpdateTime = Globals.TimeZoneOffSet;
                        pUserProjectRole.UpdateUserID = m_UserContextID;
                    }
                }

                // These two calls use the three-argument form of UpdateField, unlike the reset in
                // ResetToTenderPreparationPhase, which passes false as a fourth argument.
                UpdateField("AWARD_APP_START", "PROJECT", System.DateTime.MinValue);
                UpdateField("AWARD_APP_END", "PROJECT", System.DateTime.MinValue);

                m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_Negotiation;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Clears AFE approval in one of two ways. Before award (TenderPreparation and below
        /// DB_Awarded), it resets the main AFE status and its start, end and bypass-end dates. At
        /// or past DB_Awarded, it clears only the supplementary AFE dates and sets approval back to
        /// DB_Awarded. In every case, including when neither branch matches, the AFE approvers'
        /// ApproveAFE dates are cleared and true is returned.
        /// </summary>
        public bool ResetAFEApproval()
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.ResetAFEApproval();
            }

            // Linked tenders were already handled above, so each one takes whichever branch fits
            // its own state.
            if (m_pProject.Status == ProjectStatusType.TenderPreparation && m_pProject.ApprovalStatus < ApprovalStatus.DB_Awarded)
            {
                SetProjectHistory(m_pProject);

                //delete the AFE approvals
                m_pProject.AFEStatusID = (int)status.DB_NotStarted;

                //delete the AFE approval dates
                UpdateField("AFE_START", "PROJECT", System.DateTime.MinValue, false);
                UpdateField("AFE_END", "PROJECT", System.DateTime.MinValue, false);
                UpdateField("AFE_BYPASS_END", "PROJECT", System.DateTime.MinValue, false);
                UpdateField("AFE_BYPASS_END", "PROJECT", System.DateTime.MinValue, false);
            }
            else if (m_pProject.ApprovalStatus >= ApprovalStatus.DB_Awarded) //reset Sup AFE
            {
                // This branch does not check Status, so any project at or past DB_Awarded is
                // returned to DB_Awarded here.
                SetProjectHistory(m_pProject);

                UpdateField("SUP_AFE_START", "PROJECT", System.DateTime.MinValue, false);
                UpdateField("SUP_AFE_END", "PROJECT", System.DateTime.MinValue, false);

                m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_Awarded;
            }

            //always reset the AFE approval processes
            UserProjectRoleLinkList pUserProjectRoles = new UserProjectRoleLinkList(1);

            //delete the AFE approval process for safety
            pUserProjectRoles.LoadAFEApprover(m_pProject.ID);

            // This loop runs whichever branch matched above, so AFE approvers are cleared even for
            // a project that changed nothing else.
            foreach (UserProjectRoleLink pUserProjectRole in pUserProjectRoles)
            {
                if (pUserProjectRole.ApproveAFE != System.DateTime.MinValue)
                {
                    pUserProjectRole.Copy();
                    pUserProjectRole.ApproveAFE = System.DateTime.MinValue;
                    pUserProjectRole.UpdateUserID = m_UserContextID;
                    pUserProjectRole.UpdateTime = Globals.TimeZoneOffSet;
                }
            }

            return true;
        }

        /// <summary>
        /// Stamps FIN_NEG_END with the current time on this project and on every linked tender,
        /// with no status check; the history snapshot comes first.
        /// </summary>
        public bool CompleteFinancialNegotiations()
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.CompleteFinancialNegotiations();
            }

            SetProjectHistory(m_pProject);

            SetDate("FIN_NEG_END", "PROJECT", Globals.TimeZoneOffSet);

            return true;
        }

        /// <summary>
        /// Stamps TECH_NEG_END with no status check. Unlike the financial counterpart, it does not
        /// visit linked tenders.
        /// </summary>
        public bool CompleteTechnicalNegotiations()
        {
            SetProjectHistory(m_pProject);

            SetDate("TECH_NEG_END", "PROJECT", Globals.TimeZoneOffSet);

            return true;
        }

        /// <summary>
        /// Moves a project in TenderPreparation at DB_AwardApproval back to DB_Negotiation. It
        /// clears AWARD_APP_START, both negotiation end dates, the chosen vendor and the award
        /// approvers' ApproveAwarding dates. Linked tenders are handled first. The method returns
        /// false whether or not the change was made.
        /// </summary>
        public bool ReOpenNegotiations()
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.ReOpenNegotiations();
            }

            // Only award approval can be reopened this way; a project already at DB_Awarded is
            // left unchanged.
            if (m_pProject.Status == ProjectStatusType.TenderPreparation && m_pProject.ApprovalStatus == ApprovalStatus.DB_AwardApproval)
            {
                SetProjectHistory(m_pProject);

                m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_Negotiation;

                SetDate("AWARD_APP_START", "PROJECT", System.DateTime.MinValue);
                SetDate("TECH_NEG_END", "PROJECT", System.DateTime.MinValue);
                SetDate("FIN_NEG_END", "PROJECT", System.DateTime.MinValue);

                // Clearing the vendor here means StartAwardApproval must be called again with a
                // vendor before CompleteAwardApproval can succeed.
                m_pProject.VendorUnitID = 0;

                UserProjectRoleLinkList pUserProjectRoles = new UserProjectRoleLinkList(1);

                //delete the award approval process for safety
                pUserProjectRoles.LoadAwardApproverRoles(m_pProject.ID);

                foreach (UserProjectRoleLink pUserProjectRole in pUserProjectRoles)
                {
                    if (pUserProjectRole.ApproveAwarding != System.DateTime.MinValue)
                    {
                        pUserProjectRole.Copy();
                        pUserProjectRole.ApproveAwarding = System.DateTime.MinValue;
                        pUserProjectRole.UpdateTime = Globals.TimeZoneOffSet;
                        pUserProjectRole.UpdateUserID = m_UserContextID;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Starts AFE approval for a project under construction or in tender preparation. AFE must
        /// be DB_NotStarted or DB_Bypassed, and the AFE approval process must not be completed.
        /// From DB_NotStarted it stamps AFE_START; from DB_Bypassed it stamps AFE_BYPASS_END. Both
        /// paths set AFE to DB_Started. Linked tenders are handled first, and the method returns
        /// true on every path.
        /// </summary>
        public bool StartAFE()
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.StartAFE();
            }


            //can only start/complete AFE during Tender prep awarding, bidsubmitted, or negotiation phases, when the process hasnt already been done
            if (m_pProject.Status == ProjectStatusType.UnderConstruction || m_pProject.Status == ProjectStatusType.TenderPreparation)
            {
                //Test the AFE status to make sure that it is in Team approval, or things are whack
                if (m_pProject.AFEStatus == status.DB_NotStarted || m_pProject.AFEStatus == status.DB_Bypassed)
                {
                    //test the AFE approval process to make sure that the user isnt trying to fool around. Dont need this, but nice and safe
                    if (m_pProject.AFEApprovalProcess != status.DB_Completed)
                    {
                        SetProjectHistory(m_pProject);

                        // The status is read again here after SetProjectHistory; it still holds
                        // one of the two values admitted above, so exactly one branch runs.
                        if (m_pProject.AFEStatus == status.DB_NotStarted)
                        {
                            UpdateField("AFE_START", "PROJECT", Globals.TimeZoneOffSet, false);
                            m_pProject.AFEStatusID = (int)status.DB_Started;
                        }
                        else if (m_pProject.AFEStatus == status.DB_Bypassed)
                        {
                            UpdateField("AFE_BYPASS_END", "PROJECT", Globals.TimeZoneOffSet, false);
                            m_pProject.AFEStatusID = (int)status.DB_Started;
                        }


                        UserProjectRoleLinkList pUserProjectRoles = new UserProjectRoleLinkList(1, m_pProject.ID, true, UserProjectRoleLinkOption.byAFEBypass);

                        foreach (UserProjectRoleLink pUserProjectRole in pUserProjectRoles)
                        {
                            // Only links that still carry ByPass 1 are copied and cleared, so
                            // running StartAFE again does not touch links already set to 0.
                            if (pUserProjectRole.ByPass == 1)
                            {
                                //copy
                                pUserProjectRole.Copy();

                                pUserProjectRole.ByPass = 0;
                                pUserProjectRole.UpdateUserID = m_UserContextID;
                                pUserProjectRole.UpdateTime = Globals.TimeZoneOffSet;
                            }
                        }

                        return true;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Ends a supplementary AFE round. Linked tenders are handled first. The project must be in
        /// TenderPreparation with approval strictly above DB_Awarded, so a project still at
        /// DB_Awarded returns false. On success it stamps SUP_AFE_END and sets approval back to
        /// DB_Awarded.
        /// </summary>
        public bool CompleteSupplementaryAFE()
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.CompleteSupplementaryAFE();
            }

            //can complete this during Tender prep awarding, bidsubmitted, or negotiation phases
            if (m_pProject.Status == ProjectStatusType.TenderPreparation && m_pProject.ApprovalStatus > ApprovalStatus.DB_Awarded)
            {
                SetProjectHistory(m_pProject);

                SetDate("SUP_AFE_END", "PROJECT", Globals.TimeZoneOffSet);

                m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_Awarded; //supplementary afe complete.

                return true;
            }

            return false;
        }

        /// <summary>
        /// Finishes AFE approval when the project is under construction or in preparation, AFE is
        /// DB_Started or DB_Bypassed, and the AFE approval process reports DB_Completed. It stamps
        /// AFE_END, also stamps AFE_BYPASS_END when bypassed, and sets AFE to DB_Completed. If the
        /// project has not passed DB_PublicationApproval2, it then recomputes the overall approval
        /// status from the TA and PA stages. Linked tenders are handled first, and true is returned
        /// on every path.
        /// </summary>
        public bool CompleteAFE()
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.CompleteAFE();
            }

            //can complete this during Tender prep awarding, bidsubmitted, or negotiation phases
            if (m_pProject.Status == ProjectStatusType.UnderConstruction || m_pProject.Status == ProjectStatusType.TenderPreparation)
            {
                // A project whose AFE was never started or bypassed (DB_NotStarted) is skipped;
                // StartAFE has to move it to DB_Started first.
                if (m_pProject.AFEStatus == status.DB_Started || m_pProject.AFEStatus == status.DB_Bypassed)
                {
                    //all good, all users have made their final decisions, propagate on to the rest of the workflow
                    if (m_pProject.AFEApprovalProcess == status.DB_Completed)
                    {
                        SetProjectHistory(m_pProject);

                        SetDate("AFE_END", "PROJECT", Globals.TimeZoneOffSet);

                        if (m_pProject.AFEStatus == status.DB_Bypassed)
                        {
                            UpdateField("AFE_BYPASS_END", "PROJECT", Globals.TimeZoneOffSet);
                        }

                        m_pProject.AFEStatusID = (int)status.DB_Completed;

                        //Propagate on to rest of workflow, only do this if project is over all publication approvals
                        if (m_pProject.ApprovalStatus <= ApprovalStatus.DB_PublicationApproval2)
                        {
                            // Recomputes approval from the TA and PA options, the same table
                            // BypassAFE uses. When each required stage is completed, approval is
                            // raised to DB_PublicationApproval2 and PublishProject runs. Otherwise
                            // approval becomes DB_PublicationApproval1 if TA is DB_Started, and
                            // Created if not. Example: TA and PA both required, TA DB_Completed,
                            // PA DB_Started: the PA test fails, and TA is not DB_Started, so
                            // approval becomes Created. With neither option set, approval is
                            // Created.
                            if (m_pProject.OptionRequirePublicationApprovalTA || m_pProject.OptionRequirePublicationApprovalPA)
                            {
                                if (m_pProject.TAStatus == status.DB_Completed || !m_pProject.OptionRequirePublicationApprovalTA)
                                {
                                    if (m_pProject.PAStatus == status.DB_Completed || !m_pProject.OptionRequirePublicationApprovalPA)
                                    {
                                        //finish the overall publication approval, start publication
                                        if (m_pProject.ApprovalStatus < ApprovalStatus.DB_PublicationApproval2)
                                        {
                                            // The raise is skipped when approval already equals
                                            // DB_PublicationApproval2, so PublishProject sees the
                                            // status it requires either way.
                                            m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_PublicationApproval2;
                                        }

                                        PublishProject();
                                    }
                                    else
                                    {
                                        if (m_pProject.TAStatus == status.DB_Started)
                                        {
                                            m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_PublicationApproval1;
                                        }
                                        else
                                        {
                                            m_pProject.ApproveStatusID = (int)ApprovalStatus.Created;
                                        }
                                    }
                                }
                                else
                                {
                                    if (m_pProject.TAStatus == status.DB_Started)
                                    {
                                        m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_PublicationApproval1;
                                    }
                                    else
                                    {
                                        m_pProject.ApproveStatusID = (int)ApprovalStatus.Created;
                                    }
                                }
                            }
                            else
                            {
                                m_pProject.ApproveStatusID = (int)ApprovalStatus.Created;
                            }
                        }

                        return true;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Ends team approval and starts purchasing approval. Linked tenders are handled first.
        /// This project must be in TenderPreparation below DB_PublicationApproval2 with TA
        /// DB_Started. The team approval process must be completed, unless team approval is not
        /// required. On success it stamps TA_END, sets TA to DB_Completed and calls
        /// StartPurchasingApproval. True is returned on every path.
        /// </summary>
        public bool CompleteTeamApproval()
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.CompleteTeamApproval();
            }


            if (m_pProject.Status == ProjectStatusType.TenderPreparation && m_pProject.ApprovalStatus < ApprovalStatus.DB_PublicationApproval2)
            {
                if (m_pProject.TAStatus == status.DB_Started)
                {
                    // When team approval is not required, the process state is not consulted;
                    // StartTeamApproval relies on this to complete the stage immediately.
                    if (!m_pProject.OptionRequirePublicationApprovalTA || (m_pProject.OptionRequirePublicationApprovalTA && m_pProject.TeamApprovalProcess == status.DB_Completed))
                    {
                        SetProjectHistory(m_pProject);

                        SetDate("TA_END", "PROJECT", Globals.TimeZoneOffSet);

                        m_pProject.TAStatusID = (int)status.DB_Completed;
                        // StartPurchasingApproval requires TAStatus DB_Completed, so the status
                        // has to be set before this call.
                        StartPurchasingApproval();
                        return true;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Ends content approval, then starts the next stage chosen by ProjectTypeID. Linked
        /// tenders are handled first, and their results are ignored. The preconditions mirror
        /// CompleteTeamApproval, with CA and the content approval option. The result is the next
        /// stage's start result, true for a project type not named in the switch, and false when
        /// the preconditions fail.
        /// </summary>
        public bool CompleteContentApproval()
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.CompleteContentApproval();
            }

            bool isOK = true;

            if (m_pProject.Status == ProjectStatusType.TenderPreparation && m_pProject.ApprovalStatus < ApprovalStatus.DB_PublicationApproval2)
            {
                if (m_pProject.ContentApprovalStatus == status.DB_Started)
                {
                    if (!m_pProject.OptionRequireContentApproval || (m_pProject.OptionRequireContentApproval && m_pProject.ContentApprovalProcess == status.DB_Completed))
                    {
                        SetProjectHistory(m_pProject);

                        SetDate("CA_END", "PROJECT", Globals.TimeZoneOffSet);

                        m_pProject.CAStatusID = (int)status.DB_Completed;

                        // Example: an RFQ project goes on to sales manager bid submission
                        // approval, an RFP to contract award approval, and an RFV to project start
                        // approval. Each of these later ends by setting DB_PublicationApproval2,
                        // the RFQ path through the branch manager stage.
                        switch (m_pProject.ProjectTypeID)
                        {
                            case (int)ProjectType.RFQ:
                                isOK = StartBidSubmissionApprovalBySalesManager();
                                break;
                            case (int)ProjectType.RFP:
                                isOK = StartContractAwardApproval();
                                break;
                            case (int)ProjectType.RFV:
                                isOK = StartProjectStartApproval();
                                break;
                        }

                        return isOK;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Lists the vendor unit ids of one tender that should go into an archive copy. These are
        /// the tender's vendor links left after FilterNoBidsAndUnsuccessful, minus the awarded
        /// VendorUnitID. An empty list makes CompleteAwardApproval settle the tender in place
        /// instead of archiving.
        /// </summary>
        private ArrayList GetArchiveVendorsForTender(Project oProject)
        {
            ArrayList arArchiveVendors = new ArrayList();

            UnitProjectLinkList pVendorUnitProjectLinks = new UnitProjectLinkList(1, oProject.ID, false);
            pVendorUnitProjectLinks.LoadVendorUnitsByProject();
            pVendorUnitProjectLinks.FilterNoBidsAndUnsuccessful();

            foreach (UnitProjectLink pVendorUnitProjectLink in pVendorUnitProjectLinks)
            {
                // The awarded vendor stays with the original, so it is never listed for archiving.
                if (pVendorUnitProjectLink.UnitID != oProject.VendorUnitID)
                {
                    arArchiveVendors.Add(pVendorUnitProjectLink.UnitID);
                }
            }

            return arArchiveVendors;
        }

        /// <summary>
        /// Works like GetArchiveVendorsForTender for this project, but a vendor is also kept out of
        /// the list when it appears, after the same filter, in any linked tender that has no
        /// awarded vendor or has items excluded for other vendors. Example: vendor unit 7 bid on
        /// the main tender and on a linked tender whose VendorUnitID is 0, so unit 7 is not added.
        /// </summary>
        private ArrayList GetArchiveVendorsForMainTender(Projects oLinkedTenders)
        {
            //get the vendors in the project
            UnitProjectLinkList pVendorUnitProjectLinks = new UnitProjectLinkList(1, m_pProject.ID, false);
            pVendorUnitProjectLinks.LoadVendorUnitsByProject();
            pVendorUnitProjectLinks.FilterNoBidsAndUnsuccessful();

            ArrayList arArchiveVendors = new ArrayList();

            foreach (UnitProjectLink pVendorUnitProjectLink in pVendorUnitProjectLinks)
            {
                if (pVendorUnitProjectLink.UnitID != m_pProject.VendorUnitID)
                {
                    bool bNotArchiveVendor = false;

                    foreach (Project pLinkedTender in oLinkedTenders)
                    {
                        // Only linked tenders that are unawarded, or that exclude items for other
                        // vendors, are searched for the vendor; awarded tenders without exclusions
                        // do not protect a vendor from archiving.
                        if (pLinkedTender.VendorUnitID == 0 || Project.GetHasExcludedItemsForOtherVendors(pLinkedTender.ID, pLinkedTender.VendorUnitID))
                        {
                            UnitProjectLinkList pLinkedVendorUnitProjectLinks = new UnitProjectLinkList(1, pLinkedTender.ID, false);
                            pLinkedVendorUnitProjectLinks.LoadVendorUnitsByProject();
                            pLinkedVendorUnitProjectLinks.FilterNoBidsAndUnsuccessful();

                            foreach (UnitProjectLink pLinkedVendorUnitProjectLink in pLinkedVendorUnitProjectLinks)
                            {
                                if (pLinkedVendorUnitProjectLink.UnitID == pVendorUnitProjectLink.UnitID)
                                {
                                    bNotArchiveVendor = true;
                                    break;
                                }
                            }

                            // bNotArchiveVendor is set on the first match, which ends both the
                            // link scan and the linked tender scan for this vendor.
                            if (bNotArchiveVendor)
                            {
                                break;
                            }
                        }
                    }

                    if (!bNotArchiveVendor)
                    {
                        arArchiveVendors.Add(pVendorUnitProjectLink.UnitID);
                    }
                }
            }

            return arArchiveVendors;
        }

        /// <summary>
        /// Undoes a started award approval on this project, then calls the same method on each
        /// linked tender, the reverse of the usual order. The change needs TenderPreparation,
        /// DB_AwardApproval and an award approval process not yet completed. On success it clears
        /// AWARD_APP_START, sets DB_Negotiation, clears the vendor and clears ApproveAwarding on
        /// the awarding approvers. True is returned on every path.
        /// </summary>
        public bool RejectAwardApproval()
        {
            if (m_pProject.Status == ProjectStatusType.TenderPreparation && m_pProject.ApprovalStatus == ApprovalStatus.DB_AwardApproval && m_pProject.AwardApprovalProcess != status.DB_Completed)
            {
                SetProjectHistory(m_pProject);

                SetDate("AWARD_APP_START", "PROJECT", System.DateTime.MinValue);
                m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_Negotiation;

                m_pProject.VendorUnitID = 0;

                // Approvers come from GetApproverList with ApprovalType.Awarding, and every one
                // returned is cleared, whether or not it had approved.
                UserProjectRoleLinkList pAwardERoles = UserProjectRoleLinkList.GetApproverList(ApprovalType.Awarding, m_pProject.ID, m_UserContextID);

                foreach (UserProjectRoleLink pRole in pAwardERoles)
                {
                    pRole.Copy();
                    pRole.ApproveAwarding = System.DateTime.MinValue;
                }
            }

            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.RejectAwardApproval();
            }

            return true;
        }

        /// <summary>
        /// Awards this project to the vendor chosen by StartAwardApproval. It needs a nonzero
        /// VendorUnitID, TenderPreparation, DB_AwardApproval and a completed award approval
        /// process; otherwise it returns false and changes nothing. The project is then set to
        /// DB_Awarded with AwardedCost and ExchangeRate taken from its estimated cost and currency
        /// rate. Finally copies are made: a non-archive copy keeps negotiating work still open to
        /// other vendors, an archive copy takes the unsuccessful vendors, and with neither the
        /// vendor links and response history are settled in place.
        /// </summary>
        public bool CompleteAwardApproval()
        {
            //test and set project information and approval status
            if (m_pProject.VendorUnitID != 0 && m_pProject.Status == ProjectStatusType.TenderPreparation && m_pProject.ApprovalStatus == ApprovalStatus.DB_AwardApproval && m_pProject.AwardApprovalProcess == status.DB_Completed)
            {
                SetProjectHistory(m_pProject);

                m_pProject.AwardApprovalEnd = Globals.TimeZoneOffSet;
                m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_Awarded;

                // The awarded cost and exchange rate are taken from the values current at award
                // time.
                m_pProject.AwardedCost = m_pProject.EstimatedCost;
                m_pProject.ExchangeRate = m_pProject.CurrencyExchangeRate;

                int iIDOfProjectToUpdate = 0;

                Projects pLinkedTenders = new Projects(m_UserContextID);
                pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

                // Becomes true when any linked tender in TenderPreparation is unawarded or has
                // items excluded for other vendors; only then does the main tender get a
                // non-archive copy.
                bool bHasOtherVendorItems = false;

                foreach (Project pProject in pLinkedTenders)
                {
                    if (pProject.Status == ProjectStatusType.TenderPreparation)
                    {
                        //NB this query must be updated if the filtering is changed in GetArchiveVendorsForTender and GetArchiveVendorsForMainTender
                        if (pProject.VendorUnitID == 0 || Project.GetHasExcludedItemsForOtherVendors(pProject.ID, pProject.VendorUnitID))
                        {
                            bHasOtherVendorItems = true;
                            break;
                        }
                    }
                }

                // With linked tenders, the main tender and each ready linked tender are split one
                // by one; without them, only this project is split, in the else branch below.
                if (pLinkedTenders.Count > 0)
                {
                    //NB this query must be updated if the filtering is changed in GetArchiveVendorsForTender and GetArchiveVendorsForMainTender
                    ArrayList arArchiveVendorsInMainTender = GetArchiveVendorsForMainTender(pLinkedTenders);

                    // GetArchiveVendorsForMainTender has already run, so the archive vendor list
                    // reflects the links as they were before the non-archive copy changed them.
                    if (bHasOtherVendorItems)
                    {
                        //NB the archive copy encrypted comments and file upload data that is not visible to non-sanctioned personnel (other vendors)
                        Project pNonArchiveMain = MakeNonArchiveCopy(m_pProject);

                        // The copy's id becomes the parent for linked tenders moved below; it
                        // stays 0 when no main copy was made.
                        iIDOfProjectToUpdate = pNonArchiveMain.ID;
                    }

                    //NB the archive copy encrypted comments and file upload data that is not visible to non-sanctioned personnel (other vendors)
                    if (arArchiveVendorsInMainTender.Count > 0)
                    {
                        //NB this makes an archive copy with the the vendors not selected for copying, whom must be deleted before archive copy is made
                        MakeArchiveCopy(m_pProject, arArchiveVendorsInMainTender);
                    }
                    else
                    {
                        // No vendors to archive: the links are settled on the project itself (copy
                        // and original are the same, isArchive false), and the unaccepted
                        // responses are copied into RESPONSE_HISTORY.
                        SetOriginalProjectUnitProjectLinkRecords(m_pProject, m_pProject, false);
                        SetArchiveHistoryRecords(m_pProject);
                    }

                    // Each linked tender that passes the same checks as the main tender is split
                    // the same way and set to DB_Awarded. A linked tender without a vendor is
                    // reparented under the main tender's non-archive copy, when one exists.
                    foreach (Project pProject in pLinkedTenders)
                    {
                        //complete them all
                        if (pProject.VendorUnitID != 0 && pProject.Status == ProjectStatusType.TenderPreparation && pProject.ApprovalStatus == ApprovalStatus.DB_AwardApproval && pProject.AwardApprovalProcess == status.DB_Completed)
                        {
                            // A linked tender with items excluded for other vendors gets its own
                            // non-archive copy, which is placed under the main copy.
                            if (Project.GetHasExcludedItemsForOtherVendors(pProject.ID, pProject.VendorUnitID))
                            {
                                //NB the archive copy encrypted comments and file upload data that is not visible to non-sanctioned personnel (other vendors)
                                Project pNonArchiveTender = MakeNonArchiveCopy(pProject);

                                // When no main copy was made, iIDOfProjectToUpdate is still 0 and
                                // is passed as it is.
                                pNonArchiveTender.UpdateParentID(iIDOfProjectToUpdate);
                            }
                            else
                            {
                                // Without exclusions, a linked tender is archived or settled in
                                // place by the same rule as a single tender.
                                ArrayList arArchiveVendors = GetArchiveVendorsForTender(pProject);

                                if (arArchiveVendors.Count > 0)
                                {
                                    //NB the archive copy encrypted comments and file upload data that is not visible to non-sanctioned personnel (other vendors)
                                    MakeArchiveCopy(pProject, arArchiveVendors);
                                }
                                else
                                {
                                    SetOriginalProjectUnitProjectLinkRecords(pProject, pProject, false);
                                    SetArchiveHistoryRecords(pProject);
                                }
                            }

                            SetProjectHistory(pProject);

                            pProject.AwardApprovalEnd = Globals.TimeZoneOffSet;
                            pProject.ApproveStatusID = (int)ApprovalStatus.DB_Awarded;

                            pProject.AwardedCost = pProject.EstimatedCost;
                            pProject.ExchangeRate = pProject.CurrencyExchangeRate;
                        }
                        else if (iIDOfProjectToUpdate != 0 && pProject.VendorUnitID == 0)
                        {
                            //NB this will be linked bids not awarded
                            pProject.UpdateParentID(iIDOfProjectToUpdate);
                        }
                    }
                }
                else
                {
                    // Single tender: exclusions for other vendors lead to a non-archive copy;
                    // otherwise the project is archived when GetArchiveVendorsForTender finds
                    // vendors, or settled in place when it finds none.
                    if (Project.GetHasExcludedItemsForOtherVendors(m_pProject.ID, m_pProject.VendorUnitID))
                    {
                        //NB the archive copy encrypted comments and file upload data that is not visible to non-sanctioned personnel (other vendors)
                        MakeNonArchiveCopy(m_pProject);
                    }
                    else
                    {
                        //NB this query must be updated if the filtering is changed in GetArchiveVendorsForTender
                        ArrayList arArchiveVendorsInMainTender = GetArchiveVendorsForTender(m_pProject);

                        if (arArchiveVendorsInMainTender.Count > 0)
                        {
                            //NB this makes an archive copy with the the vendors not selected for copying, whom must be deleted before archive copy is made
                            MakeArchiveCopy(m_pProject, arArchiveVendorsInMainTender);
                        }
                        else
                        {
                            SetOriginalProjectUnitProjectLinkRecords(m_pProject, m_pProject, false);
                            SetArchiveHistoryRecords(m_pProject);
                        }
                    }
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the original's vendor links onto the copy and then adjusts them on the copy. The
        /// awarded vendor's link becomes DB_Unsuccessful, with MailSent stamped and SentDetail set
        /// to N/A. For every other vendor left after FilterNoBidsAndUnsuccessful, bRemoveVendor
        /// being true means the link keeps its current status; otherwise it becomes
        /// DB_Unsuccessful.
        /// </summary>
        private void SetCopiedProjectUnitProjectLinkRecords(Project oOriginalProject, Project oCopyProject)
        {
            //copy the unitprojectlink table
            UnitProjectLinkList.Duplicate(oOriginalProject.ID, oCopyProject.ID);

            //set the unitprojectlinks of the copied document
            UnitProjectLinkList pCopyVendorUnitProjectLinks = new UnitProjectLinkList(1, oCopyProject.ID, false);
            pCopyVendorUnitProjectLinks.LoadVendorUnitsByProject();
            pCopyVendorUnitProjectLinks.FilterNoBidsAndUnsuccessful();

            foreach (UnitProjectLink pLink in pCopyVendorUnitProjectLinks)
            {
                // The original's awarded vendor is matched against the copy's links, which
                // UnitProjectLinkList.Duplicate has just created with the same unit ids.
                if (pLink.UnitID == oOriginalProject.VendorUnitID)
                {
                    //the awarded vendor is finished with the copy
                    pLink.SubmissionStatus = BidSubmissionStatus.DB_Unsuccessful;

                    //not sent (will be sent upon completion of contract award approval
                    pLink.MailSent = Globals.TimeZoneOffSet;
                    pLink.SentDetail = "N/A";
                }
                else
                {
                    //bool to determine if this item needs the status to be changed
                    bool bRemoveVendor = false;

                    // A vendor with items excluded for it on the original keeps its status on the
                    // copy.
                    if (Project.GetHasExcludedItemsForSpecificVendor(oOriginalProject.ID, pLink.UnitID))
                    {
                        bRemoveVendor = true;
                    }

                    // Otherwise the vendor also keeps its status when it bid on a linked tender of
                    // the original that is unawarded or excludes items for it. Example: a vendor
                    // on an unawarded linked tender keeps its status; one found only on awarded
                    // tenders without exclusions becomes DB_Unsuccessful.
                    if (!bRemoveVendor)
                    {
                        //now make sure there are no items left over with exclusive items for this vendor
                        Projects pLinkedTenders = new Projects(m_UserContextID);
                        pLinkedTenders.LoadLinkedTenders(oOriginalProject.ID);

                        foreach (Project pProject in pLinkedTenders)
                        {
                            //NB this query must be updated if the filtering is changed in GetArchiveVendorsForTender and GetArchiveVendorsForMainTender
                            UnitProjectLinkList pLinkedVendorUnitProjectLinks = new UnitProjectLinkList(m_UserContextID, pProject.ID, false);
                            pLinkedVendorUnitProjectLinks.LoadVendorUnitsByProject();
                            pLinkedVendorUnitProjectLinks.FilterNoBidsAndUnsuccessful();

                            foreach (UnitProjectLink pLinkedVendorUnitProjectLink in pLinkedVendorUnitProjectLinks)
                            {
                                if (pLink.UnitID == pLinkedVendorUnitProjectLink.UnitID)
                                {
                                    //no vendor has been awarded to this tender, or it has an exclusive....
                                    if (pProject.VendorUnitID == 0 || Project.GetHasExcludedItemsForSpecificVendor(pProject.ID, pLinkedVendorUnitProjectLink.UnitID))
                                    {
                                        bRemoveVendor = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Reached only when neither the original nor any linked tender gives a reason
                    // to keep the link open.
                    if (!bRemoveVendor)
                    {
                        //set as not awarded
                        pLink.SubmissionStatus = BidSubmissionStatus.DB_Unsuccessful;
                    }
                }
            }
        }

        /// <summary>
        /// Settles the original's vendor links that are DB_NoBid, DB_Submitted or DB_Unsuccessful.
        /// The awarded vendor becomes DB_Complete and every other one DB_Unsuccessful; links in any
        /// other state, such as DB_Waiting, are left untouched. For archive copies, the non-awarded
        /// links get CopyProjectID set to the copy. Otherwise those links get MailSent stamped with
        /// the current time and SentDetail N/A.
        /// </summary>
        private void SetOriginalProjectUnitProjectLinkRecords(Project oOriginalProject, Project oCopyProject, bool isArchive)
        {
            //set the unitprojectlinks of the original document
            UnitProjectLinkList pOrigVendorUnitProjectLinks = new UnitProjectLinkList(1, oOriginalProject.ID, false);
            pOrigVendorUnitProjectLinks.LoadVendorUnitsByProject();

            UnitProjectLinkList pCopyVendorUnitProjectLinks = new UnitProjectLinkList(1, oCopyProject.ID, false);
            pCopyVendorUnitProjectLinks.LoadVendorUnitsByProject();

            foreach (UnitProjectLink pLink in pOrigVendorUnitProjectLinks)
            {
                // Example: an original with links A (awarded, Submitted), B (NoBid) and C
                // (Waiting). A becomes DB_Complete, B becomes DB_Unsuccessful, and C is skipped.
                if (pLink.SubmissionStatus == BidSubmissionStatus.DB_NoBid ||
                    pLink.SubmissionStatus == BidSubmissionStatus.DB_Submitted ||
                    pLink.SubmissionStatus == BidSubmissionStatus.DB_Unsuccessful)
                {
                    if (isArchive)
                    {
                        //for archive copies, change over the copied to id of the orig link
                        if (pLink.UnitID != oOriginalProject.VendorUnitID)
                        {
                            pLink.CopyProjectID = oCopyProject.ID;
                        }
                    }

                    // When copy and original are the same project, as CompleteAwardApproval passes
                    // when settling in place, isArchive is false, so CopyProjectID is never set.
                    if (pLink.UnitID == oOriginalProject.VendorUnitID)
                    {
                        //set as complete
                        pLink.SubmissionStatus = BidSubmissionStatus.DB_Complete;
                    }
                    else
                    {
                        //set as not awarded
                        pLink.SubmissionStatus = BidSubmissionStatus.DB_Unsuccessful;

                        //non-archived copies set through normal processes
                        if (!isArchive)
                        {
                            pLink.MailSent = Globals.TimeZoneOffSet;
                            pLink.SentDetail = "N/A";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies all user project roles from the original onto the copy. It then removes each
        /// copied vendor role whose user's unit, from User.GetUnitID, matches none of the copy's
        /// vendor links left after FilterNoBidsAndUnsuccessful. Here bRemoveVendor being true means
        /// a match was found and the role is kept.
        /// </summary>
        private void SetCopiedProjectUserProjectRoleRecords(Project oOriginalProject, Project oCopyProject)
        {
            //copy user project roles
            UserProjectRoleLink.Duplicate(oOriginalProject.ID, oCopyProject.ID);


            //remove user roles not linked to the awarded vendor
            ArrayList arRolesForRemoval = new ArrayList();

            //get list of award approvers
            UserProjectRoleLinkList pCopyAwardApprovalRoles = new UserProjectRoleLinkList(1);
            pCopyAwardApprovalRoles.LoadAllVendorRoles(oCopyProject.ID);

            UnitProjectLinkList pCopyVendorUnitProjectLinks = new UnitProjectLinkList(1, oCopyProject.ID, false);
            pCopyVendorUnitProjectLinks.LoadVendorUnitsByProject();
            pCopyVendorUnitProjectLinks.FilterNoBidsAndUnsuccessful();

            //check the vendor
            foreach (UserProjectRoleLink pCopyModifyRole in pCopyAwardApprovalRoles)
            {
                bool bRemoveVendor = false;

                // The first matching unit ends the scan; a role only needs one remaining vendor
                // link to stay.
                foreach (UnitProjectLink pCopyUnitLink in pCopyVendorUnitProjectLinks)
                {
                    //if user belongs to this business.... (same as pModifyBusinesses)
                    if (User.GetUnitID(pCopyModifyRole.UserID) == pCopyUnitLink.UnitID)
                    {
                        //dont bother making it double
                        bRemoveVendor = true;

                        break;
                    }
                }

                // Unmatched role ids are collected and removed after the loop, so the list being
                // iterated is not changed during the foreach.
                if (!bRemoveVendor)
                {
                    arRolesForRemoval.Add(pCopyModifyRole.ID);
                }
            }

            // Removal passes false as the third argument, as
            // SetOriginalProjectUserProjectRoleRecords does; CompleteBidOpeningApproval and
            // SetCopyProjectVendorAccess use the two-argument form.
            foreach (int iRoleID in arRolesForRemoval)
            {
                UserProjectRoleLinkList.Remove(iRoleID, m_UserContextID, false);
            }
        }

        /// <summary>
        /// Treats an empty list as containing every item; otherwise it does a linear search.
        /// Example: an empty list with 5 gives true, and a list of 3 and 5 with 4 gives false.
        /// </summary>
        private bool isInList(ArrayList arList, int iItem)
        {
            if (arList.Count == 0)
            {
                return true;
            }

            foreach (int iIt in arList)
            {
                if (iIt == iItem)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// On the original project, removes every vendor role whose BusinessID equals a linked
        /// vendor unit other than the awarded one. Unlike the copy version, it matches on
        /// BusinessID instead of User.GetUnitID and does not filter no-bid or unsuccessful links
        /// first.
        /// </summary>
        private void SetOriginalProjectUserProjectRoleRecords(Project oProject)
        {
            //remove user roles not linked to the awarded vendor
            ArrayList arRolesForRemoval = new ArrayList();

            //get list of award approvers
            UserProjectRoleLinkList pOrigAwardApprovalRoles = new UserProjectRoleLinkList(1);
            pOrigAwardApprovalRoles.LoadAllVendorRoles(oProject.ID);

            UnitProjectLinkList pOrigVendorUnitProjectLinks = new UnitProjectLinkList(1, oProject.ID, false);
            pOrigVendorUnitProjectLinks.LoadVendorUnitsByProject();

            //check the vendor
            foreach (UserProjectRoleLink pOrigModifyRole in pOrigAwardApprovalRoles)
            {
                // A role is added once for each link with a matching unit, so a unit that appears
                // in more than one link can queue the same role id more than once.
                foreach (UnitProjectLink pOrigUnitLink in pOrigVendorUnitProjectLinks)
                {
                    //if user belongs to this business.... (same as pModifyBusinesses)
                    if (pOrigModifyRole.BusinessID == pOrigUnitLink.UnitID && pOrigUnitLink.UnitID != oProject.VendorUnitID)
                    {
                        arRolesForRemoval.Add(pOrigModifyRole.ID);
                    }
                }
            }

            // Roles are removed only after the scan has finished, so the lists being iterated stay
            // intact.
            foreach (int iRoleID in arRolesForRemoval)
            {
                UserProjectRoleLinkList.Remove(iRoleID, m_UserContextID, false);
            }
        }

        /// <summary>
        /// Loads the copy's internal roles and clears ApproveAwarding and Comments on author roles
        /// only; every other internal role keeps its dates and comments.
        /// </summary>
        private void ResetAwardApprovalRoles(Project oCopyProject)
        {
            //get all internal award roles that are complete and author roles so mail can be resent and comments cleared.
            UserProjectRoleLinkList pCopyInternalRoles = new UserProjectRoleLinkList(1);

            //delete the award approval process for safety
            pCopyInternalRoles.LoadInternalRoles(oCopyProject.ID);

            foreach (UserProjectRoleLink pUserProjectRole in pCopyInternalRoles)
            {
                // Only the role id decides; the role's current ApproveAwarding value is not
                // checked first.
                if (pUserProjectRole.RoleID == (int)UserRole.Author)
                {
                    pUserProjectRole.ApproveAwarding = System.DateTime.MinValue;
                    pUserProjectRole.Comments = "";
                }
            }
        }

        /// <summary>
        /// Acts only when the copy has sub-projects. For each vendor link on the copy, it searches
        /// the linked tenders that have no awarded vendor. If the vendor appears there but has
        /// neither submitted nor declined in any of them, its link on the copy becomes
        /// DB_Unsuccessful and its vendor roles on the copy are removed.
        /// </summary>
        private void SetCopyProjectVendorAccess(Project oCopyProject)
        {
            //get all projects with a vendor completed and this as the parent, if these aren't completed then set this to complete for the vendors
            //can skip this if we know there are no smaller projects.
            if (Project.GetHasSubProjects(oCopyProject.ID))
            {
                Projects pLinkedTenders = new Projects(m_UserContextID);
                pLinkedTenders.LoadLinkedTenders(oCopyProject.ID);

                //get the child items of each child tender
                UnitProjectLinkList pCopyVendorUnitProjectLinks = new UnitProjectLinkList(m_UserContextID, oCopyProject.ID, false);
                pCopyVendorUnitProjectLinks.LoadVendorUnitsByProject();

                foreach (UnitProjectLink pCopyLink in pCopyVendorUnitProjectLinks)
                {
                    bool bParentHasSubTenderComplete = false;
                    bool bSubTenderMadeComplete = false;

                    foreach (Project pProject in pLinkedTenders)
                    {
                        // Awarded linked tenders are ignored; only tenders still without a vendor
                        // decide whether the copy stays open to this vendor.
                        if (pProject.VendorUnitID == 0)
                        {
                            UnitProjectLinkList pUnitProjectLinks = new UnitProjectLinkList(m_UserContextID, pProject.ID, false);
                            pUnitProjectLinks.LoadVendorUnitsByProject();

                            foreach (UnitProjectLink pLink in pUnitProjectLinks)
                            {
                                if (pLink.UnitID == pCopyLink.UnitID)
                                {
                                    bParentHasSubTenderComplete = true;

                                    // Example: vendor unit 9 is DB_Waiting in an unawarded
                                    // sub-tender, so bParentHasSubTenderComplete becomes true and
                                    // bSubTenderMadeComplete stays false; its link on the copy
                                    // becomes DB_Unsuccessful. Had it been DB_Submitted, both
                                    // flags would be true and nothing would change.
                                    if (pLink.SubmissionStatus == BidSubmissionStatus.DB_NoBid || pLink.SubmissionStatus == BidSubmissionStatus.DB_Submitted)
                                    {
                                        bSubTenderMadeComplete = true;
                                        break;
                                    }
                                }

                                // The inner scan stops at the first link for this vendor whatever
                                // its status, but the outer loop still checks the remaining linked
                                // tenders, so a later DB_Submitted link can still set
                                // bSubTenderMadeComplete.
                                if (pLink.UnitID == pCopyLink.UnitID)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // Both flags are gathered across all linked tenders before deciding, so one
                    // submission anywhere keeps the link.
                    if (bParentHasSubTenderComplete && !bSubTenderMadeComplete)
                    {
                        pCopyLink.SubmissionStatus = BidSubmissionStatus.DB_Unsuccessful;

                        ArrayList arRolesForRemoval = new ArrayList();

                        //also remove all vendor roles for that project
                        UserProjectRoleLinkList pUserProjectRoles = new UserProjectRoleLinkList(m_UserContextID);
                        pUserProjectRoles.LoadVendorRoles(oCopyProject.ID);

                        foreach (UserProjectRoleLink pUserProjectRole in pUserProjectRoles)
                        {
                            if (pUserProjectRole.BusinessID == pCopyLink.UnitID)
                            {
                                arRolesForRemoval.Add(pUserProjectRole.ID);
                            }
                        }

                        foreach (int iRoleID in arRolesForRemoval)
                        {
                            UserProjectRoleLinkList.Remove(iRoleID, m_UserContextID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes a TenderConstruction copy that continues in negotiation with no vendor, while the
        /// original keeps the award. Order matters here. The copy's vendor links are built from the
        /// original's before the original's links are settled. Roles are duplicated onto the copy
        /// before the original's non-awarded vendor roles are removed, because the copy's roles
        /// come from duplicating the original.
        /// </summary>
        private Project MakeNonArchiveCopy(Project oProject)
        {
            Project pCopy = oProject.Copy(CopyType.TenderConstruction);

            // SetStatus runs on the copy's own StatusManager, so document validation and the
            // copy's linked tenders apply to the copy; its result and message are not checked.
            pCopy.StatusManager.SetStatus(ProjectStatusType.TenderPreparation);

            // The copy starts again at negotiation with empty award approval dates, ready for a
            // new StartAwardApproval.
            pCopy.ApproveStatusID = (int)ApprovalStatus.DB_Negotiation;
            pCopy.AwardApprovalStart = System.DateTime.MinValue;
            pCopy.AwardApprovalEnd = System.DateTime.MinValue;

            // With no vendor on the copy, StartAwardApproval must choose one before it can be
            // awarded.
            pCopy.VendorUnitID = 0;

            //set all item unit codes accordingly
            SetCopiedProjectUnitProjectLinkRecords(oProject, pCopy);

            //set all copied items accordingly
            SetOriginalProjectUnitProjectLinkRecords(oProject, pCopy, false);

            //copy user access
            SetCopiedProjectUserProjectRoleRecords(oProject, pCopy);

            //delete user rights
            SetOriginalProjectUserProjectRoleRecords(oProject);

            //reset awardapproval,author roles and comments
            ResetAwardApprovalRoles(pCopy);

            return pCopy;
        }

        /// <summary>
        /// Inserts into RESPONSE_HISTORY every response on the project's headings whose ACCEPT is
        /// null or 0, mapping FIN_USER_ID to FIN_UPDATE_ID. Each call inserts a fresh set of rows.
        /// Errors are passed to Debug.Trace and swallowed.
        /// </summary>
        private void SetArchiveHistoryRecords(Project oProject)
        {
            SqlCommand cmdChangerValue = new SqlCommand();

            try
            {
                cmdChangerValue.Connection = new SqlConnection();
                cmdChangerValue.Connection.ConnectionString = Globals.ConnectionString;
                cmdChangerValue.Connection.Open();

                // The column lists of the INSERT and the SELECT are matched by position, so a
                // column added to one list must be added at the same place in the other.
                cmdChangerValue.CommandText =
@"INSERT INTO RESPONSE_HISTORY
           (PROJECT_ID,HEADING_ID,PROM_DATE,PRICE,SCORE,COMPLIANCE_ID,TEXT,ATTACHMENT,UPDATE_TIME,UPDATE_USER_ID,VENDOR_ID,ACCEPT,RESPONSE_OPTION,DATE_ACCEPTED,PROM_COM_DATE,PROM_DATE_DAYS,PROM_COM_DATE_DAYS,AMENDMENT,CLASS_ID,INCLUDE,UNITS,FIN_UPDATE_ID               ,FIN_UPDATE_TIME,VENDOR_FIN_ACCEPT_ID,VENDOR_FIN_UPDATE_TIME,CURRENCY_ID,LOCAL_PRICE,EVALUATE_FACTOR,BASECURRENCY_ID,LOCAL_COMPONENT_COST,COMMENTS)
     SELECT PROJECT_ID,HEADING_ID,PROM_DATE,PRICE,SCORE,COMPLIANCE_ID,TEXT,ATTACHMENT,UPDATE_TIME,UPDATE_USER_ID,VENDOR_ID,ACCEPT,RESPONSE_OPTION,DATE_ACCEPTED,PROM_COM_DATE,PROM_DATE_DAYS,PROM_COM_DATE_DAYS,AMENDMENT,CLASS_ID,INCLUDE,UNITS,FIN_USER_ID AS FIN_UPDATE_ID,FIN_UPDATE_TIME,VENDOR_FIN_ACCEPT_ID,VENDOR_FIN_UPDATE_TIME,CURRENCY_ID,LOCAL_PRICE,EVALUATE_FACTOR,BASECURRENCY_ID,LOCAL_COMPONENT_COST,COMMENTS
            FROM RESPONSE WHERE RESPONSE_ID IN (
                    SELECT RESPONSE_ID FROM RESPONSE WHERE HEADING_ID IN (
                    SELECT HEADING_ID FROM HEADING WHERE PROJECT_ID =@ProjectID) AND (ACCEPT IS NULL OR ACCEPT = 0))";
                cmdChangerValue.Parameters.AddWithValue("@ProjectID", oProject.ID);
                // ExecuteScalar runs the INSERT here; its return value is discarded.
                cmdChangerValue.ExecuteScalar();
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cmdChangerValue.Connection.Close();
                cmdChangerValue = null;
            }
        }

        /// <summary>
        /// Makes a TenderConstruction copy to receive the unsuccessful vendors. The original's
        /// non-awarded links are pointed at the copy and settled (isArchive true), the original's
        /// non-awarded vendor roles are removed, and the original's unaccepted responses are copied
        /// to history. The copy is returned.
        /// </summary>
        private Project MakeArchiveCopy(Project oProject, ArrayList arArchiveVendors)
        {
            Project pCopy = oProject.Copy(CopyType.TenderConstruction);

            //set all item unit codes accordingly
            SetOriginalProjectUnitProjectLinkRecords(oProject, pCopy, true);

            //delete all unnecessary vendor roles
            SetOriginalProjectUserProjectRoleRecords(oProject);

            // History is recorded after the links and roles are settled and before the method
            // returns the copy.
            SetArchiveHistoryRecords(oProject);

            return pCopy;
        }

        /// <summary>
        /// Completes purchasing approval. Linked tenders are handled first. The project must be in
        /// TenderPreparation at or before DB_PublicationApproval2. Team approval must be completed
        /// or not required, and PA must be started with its process complete, or not required. On
        /// success it stamps PA_END and sets PA to DB_Completed. If AFE is complete, bypassed or
        /// not required, it also moves to DB_PublicationApproval2 and publishes. True is returned
        /// on every path.
        /// </summary>
        public bool CompletePurchasingApproval()
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.CompletePurchasingApproval();
            }


            if (m_pProject.Status == ProjectStatusType.TenderPreparation)
            {
                // Each option check is written as not required, or required and satisfied, so an
                // optional stage never blocks this one.
                if (!m_pProject.OptionRequirePublicationApprovalTA || (m_pProject.OptionRequirePublicationApprovalTA && m_pProject.TAStatus == status.DB_Completed))
                {
                    if (!m_pProject.OptionRequirePublicationApprovalPA || (m_pProject.OptionRequirePublicationApprovalPA && m_pProject.PAStatus == status.DB_Started))
                    {
                        if (!m_pProject.OptionRequirePublicationApprovalPA || m_pProject.PurchasingApprovalProcess == status.DB_Completed)
                        {
                            if (m_pProject.ApprovalStatus <= ApprovalStatus.DB_PublicationApproval2)
                            {
                                SetProjectHistory(m_pProject);

                                m_pProject.PAStatusID = (int)status.DB_Completed;

                                SetDate("PA_END", "PROJECT", Globals.TimeZoneOffSet);

                                // When AFE is still pending, the project stays at its current
                                // approval status; CompleteAFE or BypassAFE later run their own
                                // table, which calls PublishProject once TA and PA are done.
                                if (!m_pProject.OptionRequireAFEApproval || (m_pProject.OptionRequireAFEApproval && (m_pProject.AFEStatus == status.DB_Completed || m_pProject.AFEStatus == status.DB_Bypassed)))
                                {
                                    m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_PublicationApproval2;

                                    PublishProject();
                                }

                                return true;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Ends contract award approval on the RFP path, without visiting linked tenders. Content
        /// approval must be completed or not required. The contract award stage must be started
        /// with its process complete, or not required. On success it stamps AA_END, sets AA to
        /// DB_Completed and approval to DB_PublicationApproval2. Unlike purchasing approval, it
        /// does not call PublishProject.
        /// </summary>
        public bool CompleteContractAwardApproval()
        {
            if (m_pProject.Status == ProjectStatusType.TenderPreparation)
            {
                // Content approval is checked through ContentApprovalProcess here, while the start
                // methods check ContentApprovalStatus.
                if (!m_pProject.OptionRequireContentApproval || (m_pProject.OptionRequireContentApproval && m_pProject.ContentApprovalProcess == status.DB_Completed)) //prior process flows into CA-End
                {
                    if (!m_pProject.OptionRequireContractAwardApproval || (m_pProject.OptionRequireContractAwardApproval && m_pProject.ContractAwardApprovalStatus == status.DB_Started))
                    {
                        if (!m_pProject.OptionRequireContractAwardApproval || m_pProject.ContractAwardApprovalProcess == status.DB_Completed)
                        {
                            if (m_pProject.ApprovalStatus <= ApprovalStatus.DB_PublicationApproval2)
                            {
                                SetProjectHistory(m_pProject);

                                m_pProject.AAStatusID = (int)status.DB_Completed;

                                SetDate("AA_END", "PROJECT", Globals.TimeZoneOffSet);

                                m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_PublicationApproval2;

                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// RFV counterpart of CompleteContractAwardApproval. It checks the project start approval
        /// option, status and process, stamps PSA_END, sets PSA to DB_Completed and approval to
        /// DB_PublicationApproval2, and does not publish or visit linked tenders.
        /// </summary>
        public bool CompleteProjectStartApproval()
        {
            if (m_pProject.Status == ProjectStatusType.TenderPreparation)
            {
                if (!m_pProject.OptionRequireContentApproval || (m_pProject.OptionRequireContentApproval && m_pProject.ContentApprovalProcess == status.DB_Completed)) //prior process flows into CA-End
                {
                    if (!m_pProject.OptionRequireProjectStartApproval || (m_pProject.OptionRequireProjectStartApproval && m_pProject.ProjectStartApprovalStatus == status.DB_Started))
                    {
                        if (!m_pProject.OptionRequireProjectStartApproval || m_pProject.ProjectStartApprovalProcess == status.DB_Completed)
                        {
                            if (m_pProject.ApprovalStatus <= ApprovalStatus.DB_PublicationApproval2)
                            {
                                SetProjectHistory(m_pProject);

                                m_pProject.PSAStatusID = (int)status.DB_Completed;

                                SetDate("PSA_END", "PROJECT", Globals.TimeZoneOffSet);

                                m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_PublicationApproval2;

                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// First bid submission stage on the RFQ path. Its preconditions mirror
        /// CompleteContractAwardApproval, with the sales manager option, status and process. On
        /// success it stamps BSA_END and sets BSA to DB_Completed, but leaves the approval status
        /// as it is.
        /// </summary>
        public bool CompleteBidSubmissionApprovalBySalesManager()
        {
            if (m_pProject.Status == ProjectStatusType.TenderPreparation)
            {
                if (!m_pProject.OptionRequireContentApproval || (m_pProject.OptionRequireContentApproval && m_pProject.ContentApprovalProcess == status.DB_Completed)) //prior process flows into CA-End
                {
                    if (!m_pProject.OptionRequireQuoteSubmissionApprovalBySalesManager || (m_pProject.OptionRequireQuoteSubmissionApprovalBySalesManager && m_pProject.BidSubmissionApprovalBySalesManagerStatus == status.DB_Started))
                    {
                        if (!m_pProject.OptionRequireQuoteSubmissionApprovalBySalesManager || m_pProject.BidSubmissionApprovalBySalesManagerProcess == status.DB_Completed)
                        {
                            if (m_pProject.ApprovalStatus <= ApprovalStatus.DB_PublicationApproval2)
                            {
                                SetProjectHistory(m_pProject);

                                m_pProject.BSAStatusID = (int)status.DB_Completed;

                                SetDate("BSA_END", "PROJECT", Globals.TimeZoneOffSet);

                                // Completing the sales manager stage immediately starts the branch
                                // manager stage, whose start method requires BSA to be
                                // DB_Completed, so the status is set first.
                                StartBidSubmissionApprovalByBranchManager();

                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Second bid submission stage on the RFQ path. It additionally requires the sales manager
        /// stage to be completed or not required. On success it stamps BSA1_END, sets BSA1 to
        /// DB_Completed and moves approval to DB_PublicationApproval2.
        /// </summary>
        public bool CompleteBidSubmissionApprovalByBranchManager()
        {
            if (m_pProject.Status == ProjectStatusType.TenderPreparation)
            {
                if (!m_pProject.OptionRequireContentApproval || (m_pProject.OptionRequireContentApproval && m_pProject.ContentApprovalProcess == status.DB_Completed)) //prior process flows into CA-End
                {
                    // The sales manager stage must have reached DB_Completed, unless its option is
                    // off.
                    if (!m_pProject.OptionRequireQuoteSubmissionApprovalBySalesManager || (m_pProject.OptionRequireQuoteSubmissionApprovalBySalesManager && m_pProject.BidSubmissionApprovalBySalesManagerStatus == status.DB_Completed)) //prior process flows into CA-End
                    {
                        if (!m_pProject.OptionRequireQuoteSubmissionApprovalByBranchManager || (m_pProject.OptionRequireQuoteSubmissionApprovalByBranchManager && m_pProject.BidSubmissionApprovalByBranchManagerStatus == status.DB_Started))
                        {
                            if (!m_pProject.OptionRequireQuoteSubmissionApprovalByBranchManager || m_pProject.BidSubmissionApprovalByBranchManagerProcess == status.DB_Completed)
                            {
                                if (m_pProject.ApprovalStatus <= ApprovalStatus.DB_PublicationApproval2)
                                {
                                    SetProjectHistory(m_pProject);

                                    m_pProject.BSA1StatusID = (int)status.DB_Completed;

                                    SetDate("BSA1_END", "PROJECT", Globals.TimeZoneOffSet);

                                    m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_PublicationApproval2;

                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the AFE status directly, with no history snapshot, no state check and no
        /// linked-tender pass.
        /// </summary>
        public bool SetAFEStatus(status AFEStatus)
        {
            m_pProject.AFEStatusID = (int)AFEStatus;

            return true;
        }

        /// <summary>
        /// sets the TA status
        /// </summary>
        public bool SetTAStatus(status AFEStatus)
        {
            // Like SetAFEStatus, this writes the value directly with no history and no checks; the
            // parameter name AFEStatus carries the TA value here.
            m_pProject.TAStatusID = (int)AFEStatus;

            return true;
        }

        /// <summary>
        /// bypasses the AFE approval process
        /// </summary>
        public bool BypassAFE()
        {
            // Linked tenders are handled first. This project is bypassed only while its approval
            // is below DB_Negotiation; otherwise false is returned. StartAFE later turns
            // DB_Bypassed back into DB_Started and stamps AFE_BYPASS_END.
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.BypassAFE();
            }

            if (m_pProject.ApprovalStatus < ApprovalStatus.DB_Negotiation)
            {
                SetProjectHistory(m_pProject);

                m_pProject.AFEStatusID = (int)status.DB_Bypassed;

                // Only the bypass start is stamped here; the AFE start and end columns are left as
                // they are.
                UpdateField("AFE_BYPASS_START", "PROJECT", Globals.TimeZoneOffSet);

                // Same table as in CompleteAFE. Example: TA not required and PA required and
                // DB_Completed: both tests pass, approval rises to DB_PublicationApproval2, and
                // PublishProject runs.
                if (m_pProject.ApprovalStatus <= ApprovalStatus.DB_PublicationApproval2)
                {
                    if (m_pProject.OptionRequirePublicationApprovalTA || m_pProject.OptionRequirePublicationApprovalPA)
                    {
                        if (m_pProject.TAStatus == status.DB_Completed || !m_pProject.OptionRequirePublicationApprovalTA)
                        {
                            if (m_pProject.PAStatus == status.DB_Completed || !m_pProject.OptionRequirePublicationApprovalPA)
                            {
                                //finish the overall publication approval, start publication
                                if (m_pProject.ApprovalStatus < ApprovalStatus.DB_PublicationApproval2)
                                {
                                    m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_PublicationApproval2;
                                }

                                PublishProject();
                            }
                            else
                            {
                                if (m_pProject.TAStatus == status.DB_Started)
                                {
                                    m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_PublicationApproval1;
                                }
                                else
                                {
                                    m_pProject.ApproveStatusID = (int)ApprovalStatus.Created;
                                }
                            }
                        }
                        else
                        {
                            if (m_pProject.TAStatus == status.DB_Started)
                            {
                                m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_PublicationApproval1;
                            }
                            else
                            {
                                m_pProject.ApproveStatusID = (int)ApprovalStatus.Created;
                            }
                        }
                    }
                    else
                    {
                        m_pProject.ApproveStatusID = (int)ApprovalStatus.Created;
                    }
                }


                return true;
            }

            return false;
        }

        /// <summary>
        /// Starts team approval. Linked tenders are handled first. A project earlier than
        /// TenderPreparation in the status order is moved there first, and that result is ignored.
        /// The start needs approval from Created up to, but not including, DB_PublicationApproval2,
        /// with TA and the team approval process both DB_NotStarted. It stamps TA_START and sets
        /// DB_PublicationApproval1. When team approval is not required, it completes at once, which
        /// cascades into purchasing approval and possibly publication. True is returned on every
        /// path.
        /// </summary>
        public bool StartTeamApproval()
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.StartTeamApproval();
            }

            m_StatusMessage = "";

            // If SetStatus refuses, for example because a document fails validation, Status stays
            // below TenderPreparation and the condition below keeps the start from happening.
            if (m_pProject.Status < ProjectStatusType.TenderPreparation)
            {
                m_pProject.StatusManager.SetStatus(ProjectStatusType.TenderPreparation);
            }

            // Requiring both TA status and process to be DB_NotStarted means a second call after a
            // successful start changes nothing.
            if ((m_pProject.ApprovalStatus >= ApprovalStatus.Created) && (m_pProject.ApprovalStatus < ApprovalStatus.DB_PublicationApproval2) && (m_pProject.Status == ProjectStatusType.TenderPreparation) && (m_pProject.TAStatus == status.DB_NotStarted) && (m_pProject.TeamApprovalProcess == status.DB_NotStarted))
            {
                SetProjectHistory(m_pProject);

                m_pProject.TAStatusID = (int)status.DB_Started;

                UpdateField("TA_START", "PROJECT", Globals.TimeZoneOffSet);

                m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_PublicationApproval1;

                // The history snapshot and DB_PublicationApproval1 are written before the
                // immediate completion, so the completion's own snapshot records the started
                // state.
                if (!m_pProject.OptionRequirePublicationApprovalTA)
                {
                    CompleteTeamApproval();
                }

                return true;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Content approval counterpart of StartTeamApproval, without visiting linked tenders. Here
        /// a failed move to TenderPreparation returns false, and so does a start that is skipped
        /// because the conditions below are not met.
        /// </summary>
        public bool StartContentApproval()
        {
            m_StatusMessage = "";

            if (m_pProject.Status < ProjectStatusType.TenderPreparation)
            {
                if (!m_pProject.StatusManager.SetStatus(ProjectStatusType.TenderPreparation))
                {
                    return false;
                }
            }

            // When content approval is not required, CompleteContentApproval starts the
            // project-type-specific next stage, but its result is not returned here.
            if ((m_pProject.ApprovalStatus >= ApprovalStatus.Created) && (m_pProject.ApprovalStatus < ApprovalStatus.DB_PublicationApproval2) && (m_pProject.Status == ProjectStatusType.TenderPreparation) && (m_pProject.ContentApprovalStatus == status.DB_NotStarted) && (m_pProject.ContentApprovalProcess == status.DB_NotStarted))
            {
                SetProjectHistory(m_pProject);

                m_pProject.CAStatusID = (int)status.DB_Started;

                UpdateField("CA_START", "PROJECT", Globals.TimeZoneOffSet);

                m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_PublicationApproval1;

                if (!m_pProject.OptionRequireContentApproval)
                {
                    CompleteContentApproval();
                }

                return true;
            }

            return false;
        }


        /// <summary>
        /// completely skips the workflow and immediately publishes the project
        /// </summary>
        public bool PublishImmediately(int iUserContextID)
        {
            // Skips the workflow. It puts this project and every linked tender into
            // TenderPreparation, then forces AFE, team and purchasing approval in that order. Each
            // force step visits linked tenders itself. Any failure calls
            // ResetToTenderPreparationPhase, which also resets linked tenders, and returns false.
            // If this project's own move to TenderPreparation fails, false is returned without a
            // reset.
            bool bIsOK = true;

            // Short-circuit evaluation means SetStatus is called only when the project is not
            // already in TenderPreparation.
            if ((m_pProject.Status == ProjectStatusType.TenderPreparation) || SetStatus(ProjectStatusType.TenderPreparation))
            {
                Projects pLinkedTenders = new Projects(iUserContextID);

                pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

                // This loop stops at the first linked tender that cannot be moved; the else branch
                // below then resets everything.
                foreach (Project pProject in pLinkedTenders)
                {
                    //any error returns false
                    if (pProject.Status != ProjectStatusType.TenderPreparation)
                    {
                        if (!pProject.StatusManager.SetStatus(ProjectStatusType.TenderPreparation))
                        {
                            bIsOK = false;
                            break;
                        }
                    }
                }

                // AFE is forced first so that, by the time purchasing approval completes, AFE
                // counts as done and the project can be published.
                if (bIsOK)
                {
                    //force all the roles to finish their process
                    if (!(bIsOK = ForceApproveAFE(iUserContextID)))
                    {
                        ResetToTenderPreparationPhase();
                        return false;
                    }

                    if (!(bIsOK = ForceTeamApproval(iUserContextID)))
                    {
                        ResetToTenderPreparationPhase();
                        return false;
                    }

                    if (!(bIsOK = ForcePurchasingApproval(iUserContextID)))
                    {
                        ResetToTenderPreparationPhase();
                        return false;
                    }
                }
                else
                {
                    // This reset runs when a linked tender could not be moved; bIsOK is already
                    // false and is returned below.
                    ResetToTenderPreparationPhase();
                }
            }
            else
            {
                bIsOK = false;
            }

            return bIsOK;
        }

        /// <summary>
        /// Linked tenders are forced first, and on the first failure every linked tender and this
        /// project are reset and false is returned. Then AFE is started. The acting user is added
        /// with role id 3 when the project has no link with that id. ApproveAFE is stamped on every
        /// AFE approver that lacks it, and CompleteAFE finishes the stage.
        /// </summary>
        public bool ForceApproveAFE(int iUserContextID)
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            bool bIsOK = true;

            foreach (Project pProject in pLinkedTenders)
            {
                if (!pProject.StatusManager.ForceApproveAFE(iUserContextID))
                {
                    bIsOK = false;
                    break;
                }
            }

            // The reset covers all linked tenders, including those forced before the one that
            // failed.
            if (!bIsOK)
            {
                foreach (Project pProject in pLinkedTenders)
                {
                    pProject.StatusManager.ResetToTenderPreparationPhase();
                }

                ResetToTenderPreparationPhase();

                return false;
            }

            //informing everyone the process is done is ok - way to tell if we are already through this stage DOn't recheck project status though - not necessary
            StartAFE();

            SqlConnection cnProjects = new SqlConnection();

            cnProjects.ConnectionString = Globals.ConnectionString;

            SqlCommand cmdProjects = new SqlCommand();
            cmdProjects.Connection = cnProjects;
            cnProjects.Open();
            int iUserProjectRoleLinkID = 0;

            try
            {
                // The count query only decides whether a link must be added; its result is not an
                // id despite the variable's name.
                cmdProjects.CommandText = "SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = @ProjectID AND ROLE_ID = 3";
                cmdProjects.Parameters.AddWithValue("@ProjectID", m_pProject.ID);

                iUserProjectRoleLinkID = Convert.ToInt32(cmdProjects.ExecuteScalar());

                // pLinks is filled with the acting user's links on the project, extended by Add
                // when needed, and then loaded with the AFE approvers before the stamping loop.
                UserProjectRoleLinkList pLinks = new UserProjectRoleLinkList(iUserContextID);

                pLinks.LoadByUser(iUserContextID, m_pProject.ID);

                // A count of 0 means the project has no link with this role id at all, so the
                // acting user is added to make sure the stage has an approver.
                if (iUserProjectRoleLinkID == 0)
                {
                    pLinks.Add(iUserContextID, 3);
                }

                pLinks.LoadAFEApprover(m_pProject.ID);

                foreach (UserProjectRoleLink pLink in pLinks)
                {
                    // Only missing approvals are stamped, so approvers who already approved keep
                    // their own dates.
                    if (pLink.ApproveAFE == System.DateTime.MinValue)
                    {
                        pLink.ApproveAFE = Globals.TimeZoneOffSet;
                        pLink.UpdateUserID = iUserContextID;
                        pLink.UpdateTime = Globals.TimeZoneOffSet;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
                // An exception returns false without calling CompleteAFE; finally still closes the
                // connection.
                return false;
            }
            finally
            {
                cnProjects.Close();
                cmdProjects = null;
                cnProjects = null;
            }

            // CompleteAFE checks the AFE process status itself; its result, true on every path,
            // becomes this method's result.
            return CompleteAFE();
        }

        /// <summary>
        /// Same pattern as ForceApproveAFE for content approvers, but without visiting linked
        /// tenders and without a reset on failure. It queries and adds
        /// UserRole.TenderContentApprover. After a traced exception, execution still reaches
        /// CompleteContentApproval, whose result is returned.
        /// </summary>
        public bool ForceApproveContent(int iUserContextID)
        {
            // The start result is ignored; if the start was refused, CompleteContentApproval below
            // finds CA not started and returns false.
            StartContentApproval();

            SqlConnection cnProjects = new SqlConnection();

            cnProjects.ConnectionString = Globals.ConnectionString;

            SqlCommand cmdProjects = new SqlCommand();
            cmdProjects.Connection = cnProjects;
            cnProjects.Open();
            int iUserProjectRoleLinkID = 0;

            try
            {
                cmdProjects.CommandText = "SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = @ProjectID AND ROLE_ID = @RoleID";
                cmdProjects.Parameters.AddWithValue("@ProjectID", m_pProject.ID);
                cmdProjects.Parameters.AddWithValue("@RoleID", (int)UserRole.TenderContentApprover);

                iUserProjectRoleLinkID = Convert.ToInt32(cmdProjects.ExecuteScalar());

                UserProjectRoleLinkList pLinks = new UserProjectRoleLinkList(iUserContextID);

                pLinks.LoadByUser(iUserContextID, m_pProject.ID);

                if (iUserProjectRoleLinkID == 0)
                {
                    pLinks.Add(iUserContextID, (int)UserRole.TenderContentApprover);
                }

                pLinks.LoadContentApproverRoles(m_pProject.ID);

                foreach (UserProjectRoleLink pLink in pLinks)
                {
                    if (pLink.ApproveContent == System.DateTime.MinValue)
                    {
                        pLink.ApproveContent = Globals.TimeZoneOffSet;
                        pLink.UpdateUserID = iUserContextID;
                        pLink.UpdateTime = Globals.TimeZoneOffSet;
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike ForceApproveAFE, an exception here does not return early.
                Debug.Trace(ex.Message);
            }
            finally
            {
                cnProjects.Close();
                cmdProjects = null;
                cnProjects = null;
            }

            // On success, the RFQ, RFP or RFV follow-up stage is started inside
            // CompleteContentApproval.
            return CompleteContentApproval();
        }

        /// <summary>
        /// Force version of the sales manager bid submission stage. It starts the stage and adds
        /// the acting user with UserRole.TenderBidSubmissionSalesManagerApprover when the project
        /// has no such link. It stamps every missing ApproveBidSubmissionBySalesManager date, then
        /// returns CompleteBidSubmissionApprovalBySalesManager, which itself starts the branch
        /// manager stage. Exceptions are traced and do not stop the completion call.
        /// </summary>
        public bool ForceApproveBidSubmissionBySalesManager(int iUserContextID)
        {
            StartBidSubmissionApprovalBySalesManager();

            SqlConnection cnProjects = new SqlConnection();

            cnProjects.ConnectionString = Globals.ConnectionString;

            SqlCommand cmdProjects = new SqlCommand();
            cmdProjects.Connection = cnProjects;
            cnProjects.Open();
            int iUserProjectRoleLinkID = 0;

            try
            {
                cmdProjects.CommandText = "SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = @ProjectID AND ROLE_ID = @RoleID";
                cmdProjects.Parameters.AddWithValue("@ProjectID", m_pProject.ID);
                cmdProjects.Parameters.AddWithValue("@RoleID", (int)UserRole.TenderBidSubmissionSalesManagerApprover);

                iUserProjectRoleLinkID = Convert.ToInt32(cmdProjects.ExecuteScalar());

                UserProjectRoleLinkList pLinks = new UserProjectRoleLinkList(iUserContextID);

                pLinks.LoadByUser(iUserContextID, m_pProject.ID);

                if (iUserProjectRoleLinkID == 0)
                {
                    pLinks.Add(iUserContextID, (int)UserRole.TenderBidSubmissionSalesManagerApprover);
                }

                pLinks.LoadBidSubmissionSalesManagerApproverRoles(m_pProject.ID);

                foreach (UserProjectRoleLink pLink in pLinks)
                {
                    if (pLink.ApproveBidSubmissionBySalesManager == System.DateTime.MinValue)
                    {
                        pLink.ApproveBidSubmissionBySalesManager = Globals.TimeZoneOffSet;
                        pLink.UpdateUserID = iUserContextID;
                        pLink.UpdateTime = Globals.TimeZoneOffSet;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cnProjects.Close();
                cmdProjects = null;
                cnProjects = null;
            }

            return CompleteBidSubmissionApprovalBySalesManager();
        }

        /// <summary>
        /// Force version of the branch manager bid submission stage, with the same steps using
        /// UserRole.TenderBidSubmissionBranchManagerApprover and
        /// ApproveBidSubmissionByBranchManager. The result of
        /// CompleteBidSubmissionApprovalByBranchManager is returned.
        /// </summary>
        public bool ForceApproveBidSubmissionByBranchManager(int iUserContextID)
        {
            StartBidSubmissionApprovalByBranchManager();

            SqlConnection cnProjects = new SqlConnection();

            cnProjects.ConnectionString = Globals.ConnectionString;

            SqlCommand cmdProjects = new SqlCommand();
            cmdProjects.Connection = cnProjects;
            cnProjects.Open();
            int iUserProjectRoleLinkID = 0;

            try
            {
                cmdProjects.CommandText = "SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = @ProjectID AND ROLE_ID = @RoleID";
                cmdProjects.Parameters.AddWithValue("@ProjectID", m_pProject.ID);
                cmdProjects.Parameters.AddWithValue("@RoleID", (int)UserRole.TenderBidSubmissionBranchManagerApprover);

                iUserProjectRoleLinkID = Convert.ToInt32(cmdProjects.ExecuteScalar());

                UserProjectRoleLinkList pLinks = new UserProjectRoleLinkList(iUserContextID);

                pLinks.LoadByUser(iUserContextID, m_pProject.ID);

                if (iUserProjectRoleLinkID == 0)
                {
                    pLinks.Add(iUserContextID, (int)UserRole.TenderBidSubmissionBranchManagerApprover);
                }

                pLinks.LoadBidSubmissionBranchManagerApproverRoles(m_pProject.ID);

                foreach (UserProjectRoleLink pLink in pLinks)
                {
                    if (pLink.ApproveBidSubmissionByBranchManager == System.DateTime.MinValue)
                    {
                        pLink.ApproveBidSubmissionByBranchManager = Globals.TimeZoneOffSet;
                        pLink.UpdateUserID = iUserContextID;
                        pLink.UpdateTime = Globals.TimeZoneOffSet;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cnProjects.Close();
                cmdProjects = null;
                cnProjects = null;
            }

            return CompleteBidSubmissionApprovalByBranchManager();
        }

        /// <summary>
        /// Linked tenders are forced first, with the same reset-all-and-return-false rule as
        /// ForceApproveAFE. Then purchasing approval is started. The acting user is added with role
        /// id 11 when no link has that id. ApprovePublication is stamped on purchasing approvers
        /// that lack it, and CompletePurchasingApproval decides the result.
        /// </summary>
        public bool ForcePurchasingApproval(int iUserContextID)
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            bool bIsOK = true;

            foreach (Project pProject in pLinkedTenders)
            {
                if (!pProject.StatusManager.ForcePurchasingApproval(iUserContextID))
                {
                    bIsOK = false;
                    break;
                }
            }

            if (!bIsOK)
            {
                foreach (Project pProject in pLinkedTenders)
                {
                    pProject.StatusManager.ResetToTenderPreparationPhase();
                }

                ResetToTenderPreparationPhase();

                return false;
            }

            StartPurchasingApproval();

            SqlConnection cnProjects = new SqlConnection();

            cnProjects.ConnectionString = Globals.ConnectionString;

            SqlCommand cmdProjects = new SqlCommand();
            cmdProjects.Connection = cnProjects;
            cnProjects.Open();
            int iUserProjectRoleLinkID = 0;

            try
            {
                cmdProjects.CommandText = "SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = @ProjectID AND ROLE_ID = 11";
                cmdProjects.Parameters.AddWithValue("@ProjectID", m_pProject.ID);

                iUserProjectRoleLinkID = Convert.ToInt32(cmdProjects.ExecuteScalar());

                UserProjectRoleLinkList pLinks = new UserProjectRoleLinkList(iUserContextID);

                pLinks.LoadByUser(iUserContextID, m_pProject.ID);

                if (iUserProjectRoleLinkID == 0)
                {
                    pLinks.Add(iUserContextID, 11);
                }

                pLinks.LoadPurchasingApproverRoles(m_pProject.ID);

                foreach (UserProjectRoleLink pLink in pLinks)
                {
                    // Purchasing approvers and team approvers share the ApprovePublication field,
                    // which ResetToTenderPreparationPhase clears for both lists.
                    if (pLink.ApprovePublication == System.DateTime.MinValue)
                    {
                        //copy
                        pLink.Copy();

                        pLink.ApprovePublication = Globals.TimeZoneOffSet;
                        pLink.UpdateUserID = iUserContextID;
                        pLink.UpdateTime = Globals.TimeZoneOffSet;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
                return false;
            }
            finally
            {
                cnProjects.Close();
                cmdProjects = null;
                cnProjects = null;
            }

            // CompletePurchasingApproval returns true on every path; it publishes only when AFE is
            // already complete, bypassed or not required.
            return CompletePurchasingApproval();
        }

        /// <summary>
        /// Linked tenders are forced first, with the same failure rule as ForceApproveAFE. Team
        /// approval is then started. The count query looks for role id 6, and the acting user is
        /// added with UserRole.TenderPublicationApprover when none is found. ApprovePublication is
        /// stamped on every team approver that lacks it, and CompleteTeamApproval finishes the
        /// stage.
        /// </summary>
        public bool ForceTeamApproval(int iUserContextID)
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            bool bIsOK = true;

            foreach (Project pProject in pLinkedTenders)
            {
                if (!pProject.StatusManager.ForceTeamApproval(iUserContextID))
                {
                    bIsOK = false;
                    break;
                }
            }

            if (!bIsOK)
            {
                foreach (Project pProject in pLinkedTenders)
                {
                    pProject.StatusManager.ResetToTenderPreparationPhase();
                }

                ResetToTenderPreparationPhase();

                return false;
            }

            StartTeamApproval();

            SqlConnection cnProjects = new SqlConnection();

            cnProjects.ConnectionString = Globals.ConnectionString;

            SqlCommand cmdProjects = new SqlCommand();
            cmdProjects.Connection = cnProjects;
            cnProjects.Open();
            int iUserProjectRoleLinkID = 0;

            try
            {
                cmdProjects.CommandText = "SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = @ProjectID AND ROLE_ID = 6";
                cmdProjects.Parameters.AddWithValue("@ProjectID", m_pProject.ID);

                iUserProjectRoleLinkID = Convert.ToInt32(cmdProjects.ExecuteScalar());

                UserProjectRoleLinkList pLinks = new UserProjectRoleLinkList(iUserContextID);

                pLinks.LoadByUser(iUserContextID, m_pProject.ID);

                if (iUserProjectRoleLinkID == 0)
                {
                    // The role added here is named through UserRole, while the count above uses a
                    // literal role id.
                    pLinks.Add(iUserContextID, (int)UserRole.TenderPublicationApprover);
                }

                // Team approvers are loaded after the acting user's possible new link is added, so
                // the stamping loop can reach it.
                pLinks.LoadTeamApproverRoles(m_pProject.ID);

                foreach (UserProjectRoleLink pLink in pLinks)
                {
                    if (pLink.ApprovePublication == System.DateTime.MinValue)
                    {
                        //copy
                        pLink.Copy();

                        pLink.ApprovePublication = Globals.TimeZoneOffSet;
                        pLink.UpdateUserID = iUserContextID;
                        pLink.UpdateTime = Globals.TimeZoneOffSet;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
                return false;
            }
            finally
            {
                cnProjects.Close();
                cmdProjects = null;
                cnProjects = null;
            }

            //Tech Approval DOn't recheck project status though, not necessary
            CompleteTeamApproval();

            // True is returned whatever CompleteTeamApproval did; PublishImmediately goes on to
            // force purchasing approval next.
            return true;
        }

        /// <summary>
        /// Adds the acting user with role id 4 when no link has that id and stamps ApproveAwarding
        /// on award approvers that lack it. It does not visit linked tenders and calls neither
        /// StartAwardApproval nor CompleteAwardApproval. It returns true even when an exception was
        /// traced.
        /// </summary>
        public bool ForceApproveAwarding(int iUserContextID)
        {
            SqlConnection cnProjects = new SqlConnection();

            cnProjects.ConnectionString = Globals.ConnectionString;

            SqlCommand cmdProjects = new SqlCommand();
            cmdProjects.Connection = cnProjects;
            cnProjects.Open();
            int iUserProjectRoleLinkID = 0;

            try
            {
                cmdProjects.CommandText = "SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = @ProjectID AND ROLE_ID = 4";
                cmdProjects.Parameters.AddWithValue("@ProjectID", m_pProject.ID);

                iUserProjectRoleLinkID = Convert.ToInt32(cmdProjects.ExecuteScalar());

                UserProjectRoleLinkList pLinks = new UserProjectRoleLinkList(iUserContextID);

                pLinks.LoadByUser(iUserContextID, m_pProject.ID);

                if (iUserProjectRoleLinkID == 0)
                {
                    pLinks.Add(iUserContextID, 4);
                }

                pLinks.LoadAwardApproverRoles(m_pProject.ID);

                foreach (UserProjectRoleLink pLink in pLinks)
                {
                    if (pLink.ApproveAwarding == System.DateTime.MinValue)
                    {
                        //copy
                        pLink.Copy();

                        pLink.ApproveAwarding = Globals.TimeZoneOffSet;
                        pLink.UpdateUserID = iUserContextID;
                        pLink.UpdateTime = Globals.TimeZoneOffSet;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cnProjects.Close();
                cmdProjects = null;
                cnProjects = null;
            }

            return true;
        }

        /// <summary>
        /// Linked tenders are forced first, and their results are ignored. The acting user is added
        /// with role id 4 when no link has that id, and ApproveOpening is stamped on the bid
        /// opening approvers. Bid opening is completed only when ParentID is 0; otherwise true is
        /// returned.
        /// </summary>
        public bool ForceBidOpeningApproval(int iUserContextID)
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                // Each linked tender only stamps its approvers here unless its own ParentID is 0;
                // CompleteBidOpeningApproval on this project later visits linked tenders itself.
                pProject.StatusManager.ForceBidOpeningApproval(iUserContextID);
            }

            SqlConnection cnProjects = new SqlConnection();

            cnProjects.ConnectionString = Globals.ConnectionString;

            SqlCommand cmdProjects = new SqlCommand();
            cmdProjects.Connection = cnProjects;
            cnProjects.Open();
            int iUserProjectRoleLinkID = 0;

            try
            {
                cmdProjects.CommandText = "SELECT COUNT(USER_PROJECT_ROLE_LINK_ID) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = @ProjectID AND ROLE_ID = 4";
                cmdProjects.Parameters.AddWithValue("@ProjectID", m_pProject.ID);

                iUserProjectRoleLinkID = Convert.ToInt32(cmdProjects.ExecuteScalar());

                UserProjectRoleLinkList pLinks = new UserProjectRoleLinkList(iUserContextID);

                pLinks.LoadByUser(iUserContextID, m_pProject.ID);

                if (iUserProjectRoleLinkID == 0)
                {
                    pLinks.Add(iUserContextID, 4);
                }

                // These approvers come from LoadBidOpeningApprovalRoles, although the count and
                // Add above use the same role id as ForceApproveAwarding.
                pLinks.LoadBidOpeningApprovalRoles(m_pProject.ID);

                foreach (UserProjectRoleLink pLink in pLinks)
                {
                    if (pLink.ApproveOpening == System.DateTime.MinValue)
                    {
                        //copy
                        pLink.Copy();

                        pLink.ApproveOpening = Globals.TimeZoneOffSet;
                        pLink.UpdateUserID = iUserContextID;
                        pLink.UpdateTime = Globals.TimeZoneOffSet;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Trace(ex.Message);
            }
            finally
            {
                cnProjects.Close();
                cmdProjects = null;
                cnProjects = null;
            }

            // The completion runs only from a project with ParentID 0, and its own linked-tender
            // pass completes the others.
            if (m_pProject.ParentID == 0)
            {
                return CompleteBidOpeningApproval();
            }


            return true;
        }

        public bool ResetAwardApprovalProcess()
        {
            return false;
        }

        /// <summary>
        /// Allows a select accessor to start the awarding process
        /// </summary>
        public bool StartAwardApproval(int iVendorID)
        {
            // Starts awarding to iVendorID. It requires TenderPreparation at DB_Negotiation, AFE
            // complete or not required, an award approval process not yet started, and a nonzero
            // vendor id. It records the vendor, fills FIN_NEG_END and TECH_NEG_END with the
            // current time when they are empty, stamps AWARD_APP_START and sets DB_AwardApproval.
            // The result is false on every path, so success shows only in ApprovalStatus.
            if (m_pProject.Status == ProjectStatusType.TenderPreparation && m_pProject.ApproveStatusID == (int)ApprovalStatus.DB_Negotiation)
            {
                if (!m_pProject.OptionRequireAFEApproval || (m_pProject.OptionRequireAFEApproval && m_pProject.AFEStatus == status.DB_Completed))
                {
                    if (m_pProject.AwardApprovalProcess == status.DB_NotStarted && iVendorID != 0)
                    {
                        SetProjectHistory(m_pProject);

                        m_pProject.VendorUnitID = iVendorID;

                        // Negotiation end dates set earlier by CompleteFinancialNegotiations or
                        // CompleteTechnicalNegotiations are kept; only missing ones are filled.
                        if (m_pProject.FinanceNegEnd == System.DateTime.MinValue)
                        {
                            SetDate("FIN_NEG_END", "PROJECT", Globals.TimeZoneOffSet);
                        }

                        if (m_pProject.TechNegEnd == System.DateTime.MinValue)
                        {
                            SetDate("TECH_NEG_END", "PROJECT", Globals.TimeZoneOffSet);
                        }

                        //mark the start of the award approval - we are awarding to that vendor
                        UpdateField("AWARD_APP_START", "PROJECT", Globals.TimeZoneOffSet);

                        m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_AwardApproval;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Starts purchasing approval. Linked tenders are handled first. The project must be in
        /// TenderPreparation with TA DB_Completed and PA DB_NotStarted. It sets PA to DB_Started
        /// and stamps PA_START, and completes the stage immediately when purchasing approval is not
        /// required. True is returned on every path.
        /// </summary>
        public bool StartPurchasingApproval()
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.StartPurchasingApproval();
            }


            // PA must still be DB_NotStarted, so a second call, or one after a completed PA,
            // changes nothing.
            if (m_pProject.Status == ProjectStatusType.TenderPreparation && m_pProject.TAStatus == status.DB_Completed && m_pProject.PAStatus == status.DB_NotStarted)
            {
                SetProjectHistory(m_pProject);

                m_pProject.PAStatusID = (int)status.DB_Started;

                UpdateField("PA_START", "PROJECT", Globals.TimeZoneOffSet);

                // This immediate completion is how a project without required purchasing approval
                // reaches PublishProject.
                if (!m_pProject.OptionRequirePublicationApprovalPA)
                {
                    CompletePurchasingApproval();
                }

                return true;
            }

            return true;
        }

        /// <summary>
        /// Starts contract award approval on the RFP path, without visiting linked tenders. It
        /// needs TenderPreparation, CA DB_Completed and AA DB_NotStarted. It sets AA started and
        /// stamps AA_START, completing at once when the stage is not required. The result becomes
        /// CompleteContentApproval's result.
        /// </summary>
        public bool StartContractAwardApproval()
        {
            if (m_pProject.Status == ProjectStatusType.TenderPreparation && m_pProject.ContentApprovalStatus == status.DB_Completed && m_pProject.ContractAwardApprovalStatus == status.DB_NotStarted)
            {
                SetProjectHistory(m_pProject);

                m_pProject.AAStatusID = (int)status.DB_Started;

                UpdateField("AA_START", "PROJECT", Globals.TimeZoneOffSet);

                // The result of the immediate completion is not checked; true is returned once the
                // start was made.
                if (!m_pProject.OptionRequireContractAwardApproval)
                {
                    CompleteContractAwardApproval();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// RFV counterpart of StartContractAwardApproval. It uses the project start approval status
        /// and the PSA_START column, and completes at once when project start approval is not
        /// required.
        /// </summary>
        public bool StartProjectStartApproval()
        {
            if (m_pProject.Status == ProjectStatusType.TenderPreparation && m_pProject.ContentApprovalStatus == status.DB_Completed && m_pProject.ProjectStartApprovalStatus == status.DB_NotStarted)
            {
                SetProjectHistory(m_pProject);

                m_pProject.PSAStatusID = (int)status.DB_Started;

                UpdateField("PSA_START", "PROJECT", Globals.TimeZoneOffSet);

                if (!m_pProject.OptionRequireProjectStartApproval)
                {
                    CompleteProjectStartApproval();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Starts the sales manager bid submission stage. First it moves the project to
        /// TenderPreparation when it is earlier, returning false if that fails. If the stage is
        /// required but the project has no sales manager approver roles, it calls
        /// TSMail.SendWarningNoApprovers and returns false before changing anything. Otherwise it
        /// starts BSA when content approval is completed or not required and BSA is DB_NotStarted.
        /// </summary>
        public bool StartBidSubmissionApprovalBySalesManager()
        {
            if (m_pProject.Status < ProjectStatusType.TenderPreparation)
            {
                if (!m_pProject.StatusManager.SetStatus(ProjectStatusType.TenderPreparation))
                {
                    return false;
                }
            }

            UserProjectRoleLinkList pUserProjectRoleLinkList = new UserProjectRoleLinkList(m_UserContextID);
            pUserProjectRoleLinkList.LoadBidSubmissionSalesManagerApproverRoles(m_pProject.ID);

            // The approver check runs before any state change, so a warned project can be started
            // again once approvers are assigned.
            if (m_pProject.OptionRequireQuoteSubmissionApprovalBySalesManager && pUserProjectRoleLinkList.Count == 0)
            {
                TSMail.SendWarningNoApprovers(m_pProject);

                return false;
            }

            // The status is checked again because the earlier SetStatus call is skipped for
            // projects already at or beyond TenderPreparation, such as Deferred or Cancelled ones.
            if (m_pProject.Status == ProjectStatusType.TenderPreparation)
            {
                if (!m_pProject.OptionRequireContentApproval || (m_pProject.OptionRequireContentApproval && m_pProject.ContentApprovalStatus == status.DB_Completed)) //prior process flows into CA-End
                {
                    if (m_pProject.BidSubmissionApprovalBySalesManagerStatus == status.DB_NotStarted)
                    {
                        SetProjectHistory(m_pProject);

                        m_pProject.BSAStatusID = (int)status.DB_Started;

                        m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_PublicationApproval1;

                        UpdateField("BSA_START", "PROJECT", Globals.TimeZoneOffSet);

                        if (!m_pProject.OptionRequireQuoteSubmissionApprovalBySalesManager)
                        {
                            CompleteBidSubmissionApprovalBySalesManager();
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Branch manager counterpart of StartBidSubmissionApprovalBySalesManager. It additionally
        /// requires the sales manager stage to be completed or not required, and it uses BSA1 and
        /// BSA1_START. It calls TSMail.SendWarningNoApprovers when the stage is required but has no
        /// approvers. Unlike the sales manager version, it does not check Status again after the
        /// status change.
        /// </summary>
        public bool StartBidSubmissionApprovalByBranchManager()
        {
            if (m_pProject.Status < ProjectStatusType.TenderPreparation)
            {
                if (!m_pProject.StatusManager.SetStatus(ProjectStatusType.TenderPreparation))
                {
                    return false;
                }
            }

            UserProjectRoleLinkList pUserProjectRoleLinkList = new UserProjectRoleLinkList(m_UserContextID);
            pUserProjectRoleLinkList.LoadBidSubmissionBranchManagerApproverRoles(m_pProject.ID);

            if (m_pProject.OptionRequireQuoteSubmissionApprovalByBranchManager && pUserProjectRoleLinkList.Count == 0)
            {
                TSMail.SendWarningNoApprovers(m_pProject);

                return false;
            }

            // Content approval is checked through ContentApprovalStatus, matching the sales
            // manager start.
            if (!m_pProject.OptionRequireContentApproval || (m_pProject.OptionRequireContentApproval && m_pProject.ContentApprovalStatus == status.DB_Completed)) //prior process flows into CA-End
            {
                if (!m_pProject.OptionRequireQuoteSubmissionApprovalBySalesManager || (m_pProject.OptionRequireQuoteSubmissionApprovalBySalesManager && m_pProject.BidSubmissionApprovalBySalesManagerStatus == status.DB_Completed)) //prior process flows into CA-End
                {
                    if (m_pProject.BidSubmissionApprovalByBranchManagerStatus == status.DB_NotStarted)
                    {
                        SetProjectHistory(m_pProject);

                        m_pProject.BSA1StatusID = (int)status.DB_Started;

                        UpdateField("BSA1_START", "PROJECT", Globals.TimeZoneOffSet);

                        m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_PublicationApproval1;

                        if (!m_pProject.OptionRequireQuoteSubmissionApprovalByBranchManager)
                        {
                            CompleteBidSubmissionApprovalByBranchManager();
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Records the bid as submitted by the current user context on the given date. This happens
        /// only while approval is below DB_Submitted; otherwise false is returned.
        /// ResetToTenderPreparationPhase clears BidSubmissionDate and SubmittedBy again.
        /// </summary>
        public bool SubmitBid(System.DateTime SubmittedDate)
        {
            Debug.Trace("Entering SubmitBid function");

            // A second submission is refused, so the first BidSubmissionDate and SubmittedBy are
            // kept.
            if (m_pProject.ApprovalStatus < ApprovalStatus.DB_Submitted)
            {
                SetProjectHistory(m_pProject);

                m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_Submitted;
                m_pProject.BidSubmissionDate = SubmittedDate;
                m_pProject.SubmittedBy = m_UserContextID;

                m_pProject.UpdateTime = Globals.TimeZoneOffSet;
                m_pProject.UpdateUserID = m_UserContextID;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Publishes a project. Linked tenders are handled first. The project must be in
        /// TenderPreparation at DB_PublicationApproval2, with PA DB_Completed and AFE complete,
        /// bypassed or not required. It moves to DB_Client1Approval and then calls OpenProject,
        /// which opens the tender only inside its publication window.
        /// </summary>
        public bool PublishProject()
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.PublishProject();
            }

            if (m_pProject.Status == ProjectStatusType.TenderPreparation)
            {
                if (m_pProject.ApprovalStatus == ApprovalStatus.DB_PublicationApproval2)
                {
                    if (m_pProject.PAStatus == status.DB_Completed)
                    {
                        // The AFE test goes through this class's AFEApprovalStatus property, which
                        // reads the project's AFEStatus.
                        if (!m_pProject.OptionRequireAFEApproval || (m_pProject.OptionRequireAFEApproval && (AFEApprovalStatus == status.DB_Completed || AFEApprovalStatus == status.DB_Bypassed)))
                        {
                            SetProjectHistory(m_pProject);

                            // OpenProject right after this assignment sees DB_Client1Approval and
                            // may move the project on to DB_Open in the same call.
                            m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_Client1Approval;

                            //set within publication period, this is cheating - normally done through the timed updating service/fileexporter though
                            OpenProject();

                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Opens a tender in one of two ways. From DB_Client1Approval in TenderPreparation, it
        /// moves to DB_Open when Publication_from is at or before now and Publication_To is after
        /// now. From DB_Closed, within the same window, it reopens to DB_Open and marks waiting
        /// vendor links as entered. Linked tenders are handled first.
        /// </summary>
        public bool OpenProject()
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.OpenProject();
            }

            if (m_pProject.ApprovalStatus == ApprovalStatus.DB_Client1Approval && m_pProject.Status == ProjectStatusType.TenderPreparation)
            {
                // The window includes its start and excludes its end: with Publication_To equal to
                // the current time, the tender stays unopened.
                if (m_pProject.Publication_from <= Globals.TimeZoneOffSet && m_pProject.Publication_To > Globals.TimeZoneOffSet)
                {
                    SetProjectHistory(m_pProject);

                    m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_Open;

                    return true;
                }
            }
            else if (m_pProject.ApprovalStatus == ApprovalStatus.DB_Closed && m_pProject.Publication_from <= Globals.TimeZoneOffSet && m_pProject.Publication_To > Globals.TimeZoneOffSet)
            {
                // This path does not check Status, unlike the first one.
                if (m_pProject.ApprovalStatus < ApprovalStatus.DB_Negotiation)
                {
                    SetProjectHistory(m_pProject);

                    m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_Open;

                    //tender being reopened after close for bid opening, mark all vendors as enters for bid opening
                    UnitProjectLinkList pLinks = new UnitProjectLinkList(m_UserContextID, m_pProject.ID, false);
                    // Vendor links are loaded with the current user context and without the no-bid
                    // filter, so every vendor link is examined.
                    pLinks.LoadVendorUnitsByProject();

                    // Only links still DB_Waiting whose UpdateUserID is 1 become DB_Entered; links
                    // last updated by any other user keep their status.
                    foreach (UnitProjectLink pLink in pLinks)
                    {
                        //only those who havent been set will have entered, these are their open dates and dates of entry anyway.
                        if (pLink.SubmissionStatus == BidSubmissionStatus.DB_Waiting && pLink.UpdateUserID == 1)
                        {
                            pLink.SubmissionStatus = BidSubmissionStatus.DB_Entered;
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Closes an open tender. Linked tenders are handled first. The move from DB_Open to
        /// DB_Closed happens only in TenderPreparation and only once Publication_To is strictly
        /// earlier than the current time; otherwise false is returned.
        /// </summary>
        public bool CloseProject()
        {
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.CloseProject();
            }

            // Example: with Publication_To equal to the current time, both OpenProject and
            // CloseProject refuse, so the tender stays DB_Open until that moment has passed.
            if (m_pProject.ApprovalStatus == ApprovalStatus.DB_Open && m_pProject.Status == ProjectStatusType.TenderPreparation && m_pProject.Publication_To < Globals.TimeZoneOffSet)
            {
                SetProjectHistory(m_pProject);

                m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_Closed;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Completes the bid opening approval.
        /// </summary>
        /// <returns>TRUE if completion succeeds.</returns>
        public bool CompleteBidOpeningApproval()
        {
            // Requires TenderPreparation at DB_Closed with a completed bid opening process. It
            // moves to DB_Negotiation and stamps OPEN_BID_END. It removes the vendor roles of
            // units whose link is still DB_Waiting or DB_Entered, and calls DecryptText on the
            // project's loaded responses. When any such vendor exists, it makes a
            // TenderConstruction copy and points those links at it. Linked tenders are completed
            // only after all of this, and true is returned.
            if (m_pProject.Status == ProjectStatusType.TenderPreparation && m_pProject.ApprovalStatus == ApprovalStatus.DB_Closed && m_pProject.BidOpeningApprovalProcess == status.DB_Completed)
            {
                SetProjectHistory(m_pProject);
                m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_Negotiation;

                SetDate("OPEN_BID_END", "PROJECT", Globals.TimeZoneOffSet);

                //clear all unused roles

                //remove user roles not linked to the awarded vendor - vendors didnt enter them in the end
                ArrayList arRolesForRemoval = new ArrayList();

                //get vendor roles
                UserProjectRoleLinkList pVendorRoles = new UserProjectRoleLinkList(1);
                // Vendor roles and vendor links are both loaded with context 1, and the links are
                // not filtered, so every vendor unit is considered.
                pVendorRoles.LoadAllVendorRoles(m_pProject.ID);

                UnitProjectLinkList pVendorUnitProjectLinks = new UnitProjectLinkList(1, m_pProject.ID, false);
                pVendorUnitProjectLinks.LoadVendorUnitsByProject();

                //check the vendor
                foreach (UserProjectRoleLink pModifyRole in pVendorRoles)
                {
                    //if user belongs to this business.... (same as pModifyBusinesses)                    
                    foreach (UnitProjectLink pUnitLink in pVendorUnitProjectLinks)
                    {
                        // A role is removed when its BusinessID belongs to a vendor whose link
                        // never left DB_Waiting or DB_Entered.
                        if (pModifyRole.BusinessID == pUnitLink.UnitID)
                        {
                            if (pUnitLink.SubmissionStatus == BidSubmissionStatus.DB_Waiting || pUnitLink.SubmissionStatus == BidSubmissionStatus.DB_Entered)
                            {
                                arRolesForRemoval.Add(pModifyRole.ID);
                            }
                        }
                    }
                }

                foreach (int iRoleID in arRolesForRemoval)
                {
                    UserProjectRoleLinkList.Remove(iRoleID, m_UserContextID);
                }


                // Responses are decrypted only after the non-bidding vendors' roles have been
                // removed.
                Responses pResponses = new Responses(1);

                pResponses.LoadDecryptedResponsesByProject(m_pProject.ID);

                //decrypt any encrypted texts
                foreach (Response pResponse in pResponses)
                {
                    pResponse.DecryptText();
                }

                // The copy is made only when at least one vendor link is DB_Waiting or DB_Entered.
                bool bImmediateStatus = false;

                foreach (UnitProjectLink pLink in pVendorUnitProjectLinks)
                {
                    if (pLink.SubmissionStatus == BidSubmissionStatus.DB_Waiting || pLink.SubmissionStatus == BidSubmissionStatus.DB_Entered)
                    {
                        bImmediateStatus = true;
                        break;
                    }
                }

                if (bImmediateStatus)
                {
                    // The links of those vendors get CopyProjectID set to the new copy; nothing
                    // else on the copy is changed here.
                    Project pCopy = m_pProject.Copy(CopyType.TenderConstruction);

                    //remove all people who entered the database
                    foreach (UnitProjectLink pLink in pVendorUnitProjectLinks)
                    {
                        if (pLink.SubmissionStatus == BidSubmissionStatus.DB_Waiting || pLink.SubmissionStatus == BidSubmissionStatus.DB_Entered)
                        {
                            pLink.CopyProjectID = pCopy.ID;
                        }
                    }
                }

                //NB this HAS to be done AFTER the copying loop - dont put it before, or become an infinite loop, heed the warning!
                Projects pLinkedTenders = new Projects(m_UserContextID);

                pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

                foreach (Project pProject in pLinkedTenders)
                {
                    pProject.StatusManager.CompleteBidOpeningApproval();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Starts supplementary AFE (Within)
        /// </summary>
        public bool StartSuppAFEWithinBudget()
        {
            // Starts a supplementary AFE round within budget. Linked tenders are handled first.
            // The project must be in TenderPreparation at DB_Awarded. Every AFE approver is copied
            // and has ApproveAFE cleared, so approval must be given again. Approval moves to
            // DB_SuppWithinAFE and SUP_AFE_START is stamped. CompleteSupplementaryAFE later
            // returns the project to DB_Awarded.
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.StartSuppAFEWithinBudget();
            }

            if (m_pProject.Status == ProjectStatusType.TenderPreparation && m_pProject.ApprovalStatus == ApprovalStatus.DB_Awarded)
            {
                //need to repeat the approval process
                UserProjectRoleLinkList pLinkList;

                pLinkList = new UserProjectRoleLinkList(m_pProject.m_UserContextID);
                pLinkList.LoadAFEApprover(m_pProject.ID);

                foreach (UserProjectRoleLink pLink in pLinkList)
                {
                    pLink.Copy();

                    pLink.ApproveAFE = System.DateTime.MinValue;
                    pLink.UpdateUserID = m_pProject.m_UserContextID;
                    pLink.UpdateTime = Globals.TimeZoneOffSet;
                }

                SetProjectHistory(m_pProject);

                m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_SuppWithinAFE;

                SetDate("SUP_AFE_START", "PROJECT", Globals.TimeZoneOffSet);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Starts supplementary AFE (Over)
        /// </summary>
        public bool StartSuppAFEOverBudget()
        {
            // Over-budget counterpart of StartSuppAFEWithinBudget. It makes the same approver
            // reset and stamps the same SUP_AFE_START, but sets DB_SuppOverAFE. It also requires
            // DB_Awarded, so only one supplementary round can be started at a time.
            Projects pLinkedTenders = new Projects(m_UserContextID);

            pLinkedTenders.LoadLinkedTenders(m_pProject.ID);

            foreach (Project pProject in pLinkedTenders)
            {
                pProject.StatusManager.StartSuppAFEOverBudget();
            }

            if (m_pProject.Status == ProjectStatusType.TenderPreparation && m_pProject.ApprovalStatus == ApprovalStatus.DB_Awarded)
            {
                //need to repeat the approval process
                UserProjectRoleLinkList pLinkList;

                pLinkList = new UserProjectRoleLinkList(m_pProject.m_UserContextID);
                pLinkList.LoadAFEApprover(m_pProject.ID);

                foreach (UserProjectRoleLink pLink in pLinkList)
                {
                    pLink.Copy();

                    pLink.ApproveAFE = System.DateTime.MinValue;
                    pLink.UpdateUserID = m_pProject.m_UserContextID;
                    pLink.UpdateTime = Globals.TimeZoneOffSet;
                }

                SetProjectHistory(m_pProject);

                m_pProject.ApproveStatusID = (int)ApprovalStatus.DB_SuppOverAFE;

                SetDate("SUP_AFE_START", "PROJECT", Globals.TimeZoneOffSet);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the project's AFEStatus on every get; PublishProject uses it for the AFE test.
        /// </summary>
        public status AFEApprovalStatus
        {
            get
            {
                return m_pProject.AFEStatus;
            }
        }

        /// <summary>
        /// Reads the project's TAStatus on every get; no method in this class reads it.
        /// </summary>
        public status TeamApprovalStatus
        {
            get
            {
                return m_pProject.TAStatus;
            }
        }
    }
}
