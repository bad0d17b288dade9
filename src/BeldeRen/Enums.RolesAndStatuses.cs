using System;

namespace BeldeRen
{
	// Enums the code names that no other file declares. Where the code compares a value
	// with another enum or a stored number, the member takes that number; the others count from 1.

	#region Column ordinals

	/// <summary>
	/// Column ordinals of SELECT FUNCTION_ROLE_RIGHTS_ID ... (read with dr.GetSqlInt32).
	/// </summary>
	public enum FunctionRoleRights
	{
		FUNCTION_ROLE_RIGHTS_ID = 0
	}

	/// <summary>
	/// HEADING_TYPE_ID and NAME are the column ordinals of SELECT * FROM HEADING_TYPE; Other and
	/// Scope are heading type ids.
	/// </summary>
	public enum HeadingType
	{
		HEADING_TYPE_ID = 0,
		NAME = 1,
		Scope = DocType.SCOPE,
		Other = 14
	}
	#endregion

	#region Mail

	/// <summary>
	/// SETTINGS SMTP_AUTHENTICATE, whose default is 0.
	/// </summary>
	public enum EnumLogonType
	{
		Anonymous = 0,
		UserAndPassword = 1,
		AccountAndPassword = 2
	}
	#endregion

	#region Roles (ROLE_ID)

	/// <summary>
	/// ROLE_ID values, numbered as RoleType.
	/// </summary>
	public enum UserRole
	{
		Author = RoleType.PROJECT_MANAGER,
		TenderContentApprover = RoleType.CONTENT_APPROVER,
		TenderBidSubmissionSalesManagerApprover = RoleType.BID_SUBMISSION_APPROVER_SALESMANAGER,
		TenderBidSubmissionBranchManagerApprover = RoleType.BID_SUBMISSION_APPROVER_BRANCHMANAGER,
		TenderPublicationApprover = RoleType.PURCHASING_APPROVER
	}

	/// <summary>
	/// ROLE_ID values that a sub project takes over from its parent (Project.ProgressAndStatuses.cs).
	/// </summary>
	public enum ProjectRoles
	{
		Buyer = RoleType.PURCHASING_APPROVER,
		Commenter = RoleType.PROJECT_CORRESPONDENCE_TEAM,
		projectAdmin = RoleType.ADMINISTRATOR,
		projectSupervisor = RoleType.PROJECT_MANAGER
	}

	/// <summary>
	/// ROLE_ID values of the project approval members (Project.CompletedApprovals.cs). The ids after RoleType's
	/// last one are new roles.
	/// </summary>
	public enum ProjectRoleMemberType
	{
		ProjectManager = RoleType.PURCHASING_APPROVER,
		QualityAssuranceManager = RoleType.AFE_APPROVER,
		ProjectExecutive = RoleType.TENDER_COMMITEE_MEMBER,
		Authorization = 131,
		ExecutiveChairman = 132,
		ExecutiveDirector = 133,
		Challenge = RoleType.PROJECT_TEAM
	}

	/// <summary>
	/// ROLE_ID of the vendor role (FUNCTION_ROLE_RIGHTS ROLE_ID = 7 in Project.ArchiveAndBidSubmission.cs).
	/// </summary>
	public enum RoleID
	{
		VENDOR = RoleType.VENDOR_TENDER_MANAGER
	}

	public enum RoleCategory
	{
		Vendor = BusinessUnitType.Vendor
	}

	/// <summary>
	/// UNIT_TYPE_ID values, numbered as BusinessUnitType.
	/// </summary>
	public enum UnitTypes
	{
		Internal = BusinessUnitType.Internal,
		Vendor = BusinessUnitType.Vendor,
		TPI = BusinessUnitType.TPI
	}

	/// <summary>
	/// The business unit passed for the project owner's roles (Notify).
	/// </summary>
	public enum ProjectOwnerType
	{
		ProjectOwner = BusinessUnitType.Internal
	}

	public enum CommonType
	{
		ARC_TPI = 1
	}
	#endregion

	#region Project approval status (APPROVAL_STATUS_ID), compared with ApprovalStatus

	// The callers compare these names directly with Project.ApprovalStatus, TAStatus/PAStatus
	// or Project.Status, so each is a constant of that type rather than a separate enum.

	public static class ApprovalStatuses
	{
		public const ApprovalStatus Approved = ApprovalStatus.Awaiting_publication;
	}

	public static class ProjectApprovalStatusType
	{
		public const ApprovalStatus Approved = ApprovalStatus.Awaiting_publication;
		public const ApprovalStatus Awarded = ApprovalStatus.Awarded;
		public const ApprovalStatus Ready4Client = ApprovalStatus.Approval_in_process;
		public const ApprovalStatus Ready4Vendors = ApprovalStatus.Tender_published;
	}

	public static class ProjectApprovalStatus
	{
		public const ApprovalStatus Planning = ApprovalStatus.Tender_preparation;
		public const ApprovalStatus Approval = ApprovalStatus.Approval_in_process;
		public const ApprovalStatus Approved = ApprovalStatus.Awaiting_publication;
		public const ApprovalStatus Awarded = ApprovalStatus.Awarded;
		public const ApprovalStatus SignContract = ApprovalStatus.Signed;
	}

	public static class ProjectApprovalProcessStatus
	{
		public const ApprovalStatus InProgress = ApprovalStatus.Approval_in_process;
	}

	public static class TSProjectApprovalStatus
	{
		public const ApprovalStatus Closed = ApprovalStatus.Tender_closed;
		public const ApprovalStatus Submitted = ApprovalStatus.Submitted;
	}

	public static class PrequalificationApprovalStatus
	{
		public const ApprovalStatus Modified = ApprovalStatus.Tender_preparation;
	}

	/// <summary>
	/// The overall APPROVAL_STATUS_ID while the project waits for its financial approval.
	/// </summary>
	public enum PendingStatus
	{
		OwnerBudget = ApprovalStatus.AFE_in_process
	}

	/// <summary>
	/// Pending and PriorApproved are values of the TA_STATUS/PA_STATUS columns (status);
	/// the others are values of APPROVAL_STATUS_ID (ApprovalStatus).
	/// </summary>
	public static class ApprovalStatusType
	{
		public const status Pending = status.InProgress;
		public const status PriorApproved = status.Completed;
		public const ApprovalStatus OpeningPending = ApprovalStatus.Tender_closed;
		public const ApprovalStatus AwardEvalPending = ApprovalStatus.Tender_committee_approving_winning_bid;
		public const ApprovalStatus ApprovedAndNotified = ApprovalStatus.Awarded;
	}

	/// <summary>
	/// Compared with the approval step status columns (TA_STATUS, PA_STATUS).
	/// </summary>
	public static class StatusType
	{
		public const status EffectiveState = status.InProgress;
		public const status Ready = status.Completed;
	}

	/// <summary>
	/// Compared with Project.ApprovalStatus: a retracted submission is back in preparation.
	/// </summary>
	public static class SubmittedApprovalStatus
	{
		public const ApprovalStatus Retracted = ApprovalStatus.Tender_preparation;
	}

	public enum VendorShortlistingApprovalStatus
	{
		Awaiting = 1
	}
	#endregion

	#region Project and item status

	/// <summary>
	/// Compared with Project.Status.
	/// </summary>
	public static class ItemStatus
	{
		public const ProjectStatusType SClosed = ProjectStatusType.Completed;
	}

	/// <summary>
	/// Compared with Project.ApprovalStatus: vendors are picked from every vendor unit until the
	/// tender is published (bids pending), from the project's bidders after that.
	/// </summary>
	public static class TenderStatus
	{
		public const ApprovalStatus FinalBidPending = ApprovalStatus.Tender_published;
		public const ApprovalStatus Submitted = ApprovalStatus.Submitted;
	}

	/// <summary>
	/// Compared with UnitProjectLink.GetSubmissionStatus().
	/// </summary>
	public static class SubmissionStatus
	{
		public const BidSubmissionStatus None = BidSubmissionStatus.NoSubmission;
	}

	public enum ExcludedVendors
	{
		None = 0
	}

	/// <summary>
	/// USER STATUS_ID; 1 is an active user.
	/// </summary>
	public enum Statuses
	{
		Active = 1,
		Inactive = 2
	}
	#endregion

	#region Paragraphs and headings

	/// <summary>
	/// PARAGRAPH_STATUS_ID; 2 is the available status (Document.ValidateParagraphsAvailable).
	/// </summary>
	public enum LanguageStatus
	{
		Available = 2
	}

	public enum EntityStatusType
	{
		Available = LanguageStatus.Available
	}

	public enum ParagraphStatusType
	{
		Workingcopy = 1
	}

	/// <summary>
	/// HEADING_SELECTION_ID.
	/// </summary>
	public enum HeadingSelection
	{
		DefaultSelected = 1
	}

	public enum SelectionType
	{
		ByUser = 1
	}

	public enum DocumentTypeOption
	{
		Tender = 1,
		Unpriced_Addenda = 2,
		Priced_Addenda = 3,
		SubContract = 4
	}

	public enum DocumentTypes
	{
		MDL = 1,
		LevelOfService = 2
	}
	#endregion

	#region Compliance (COMPLIANCE_ID)

	public enum ComplianceStatusType
	{
		Compliant = 1,
		NonCompliant = 2
	}

	public enum Compliance
	{
		Compliant = ComplianceStatusType.Compliant,
		NonCompliant = ComplianceStatusType.NonCompliant,
		NA = 3
	}
	#endregion
}
