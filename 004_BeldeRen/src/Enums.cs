using System;

namespace BeldeRen
{

	#region UserRight
	public enum UserRight
	{
		AddProject = 0,
		DeleteProject = 1,
		CopyProject = 2,
		EditProject = 3,
		AddReminder = 4,
		AddDocument = 5,
		DeleteDocument =6 ,
		EditDocument = 7,
		CopyDocument = 8
		
	}
	#endregion

	#region UserAccess
	public enum UserAccess
	{
		Internal = 1,
		External = 2
	}

	#endregion

	#region DocType
	public enum DocType
	{
		SPARES = 5,
		EXECUTIVESUMMARY = 9
		
	}
	#endregion

	#region EvaluationReportType
	public enum EvaluationReportType
	{
		Pricing = 1,
		Response = 2,
		Combined = 3,
		NonCompliant = 4
		
	}
	#endregion

	#region ActionWith
	public enum ActionWith
	{
		Template = 0,
		Project = 1,
		Document = 2,
		Heading = 3,
		Paragraph = 4
		
	}
	#endregion


	public enum ConverterType
	{
		Combobox = 1,
		List = 2,
		Attachments = 3
	}

	public enum CopyType
	{
		TemplateToTemplate = 1,
		TemplateToProject = 2,
		ProjectToProject = 3,
		TemplateCopyPaste = 4,
		ProjectCopyPaste = 5,
		ProjectArchiveCopy = 6,
		RepeatOrder = 7,
		ProjectToTemplate = 8
	}

	public enum DisplayMode
	{
		DropDownList = 1,
		ListBox = 2,
		DataGrid = 3,
		TreeView = 4
	}

	public enum DocPrefixType
	{
		None = 0,
		Number = 1,
		Roman = 2,
		Character = 3
		
	}

	public enum DropPosition
	{
		Over = 0,
		Above = 1,
		Below = 2
	}

	public enum LogType
	{
		Login = 0,
		View = 1,
		Add = 2,
		Edit = 3,
		Delete = 4,
		GenerateDoc = 5,
		Logout = 6
		
	}



	public enum MoveDirection
	{
		UP = 1,
		DOWN = 2
	}

	public enum ProcedureType
	{
		All = 1,
		Repair = 2,
		Test = 3
	}

	public enum ProjectType 
	{
		Template = 0,
		Tender = 1,
		Contract = 2,
		Quotation = 3,
		ProjectData = 4
	}


	/// <summary>
	/// Powers of two let modules be combined as a mask even without [Flags]. All is 0, so it cannot
	/// be found with a bitwise AND and has to be compared directly.
	/// </summary>
	public enum ModuleType
	{
		All = 0,
		TemplateEditor = 1,
		TenderManager = 2,
		ContractManager = 4,
		QuoteManager= 8,
		ReverseAuction = 16,
		InspectionManager = 32,
		ProjectManager = 64
		
	}



	/// <summary>
	/// 12 has no member, so casting 12 gives an unnamed value.
	/// </summary>
	public enum MailTemplate
	{
		Correspondence = 0,
		DueInXDays = 1,
		General = 2,
		InvitationToTender = 3,
		ItemOverdue = 4,
		LibraryChange = 5,
		LoginDetails = 6,
		PurchasingApproval = 7,
		TeamApproval = 8,
		TenderAvailableToVendor = 9,
		TenderClosed = 10,
		TenderClosedbidsApprovalReady = 11,
		TenderOpen = 13,
		TenderPublished = 14,
		SupplementaryWithinBudget = 15,
		SupplementaryOverBudget = 16,
		AFEApproval = 17,
		InvitationToTenderExtended = 18,
		NCR = 19,
		GenericMail = 20,
		ContentAproval = 21,
		BidSubmissionApproval = 22,
		ProjectStartApproval = 23,
		ContractAwardApproval = 24,
	}

	

	public enum NotifyType
	{
		UnreadMails = 1,
		OptionsToAccept = 2
	}

	public enum ModelerMode
	{
		Diagnostic = 1,
		Generic = 2,
		ReadOnly = 3
	}

	public enum importMode
	{
		ParagraphsOnly = 0,
		HeadingsAndParagraphs = 1
	}

	/// <summary>
	/// Options to select paragraph trees in balthe source
	/// </summary>
	public enum ParagraphTreeFilter
	{
		ALL = 1,
		OWNER = 2,
		DETAIL_APPROVAL = 3,
		FINAL_APPROVAL = 4,
		SCHEDULED_REVIEWS = 5,
		DELIVERY = 6
	}

	/// <summary>
	/// Bits run from 1 &lt;&lt; 0 to 1 &lt;&lt; 30, as 1 &lt;&lt; 31 would be the sign bit of int.
	/// No member is 0, so an empty mask prints as 0.
	/// </summary>
	[Flags]
	public enum ValidateOption
	{
		PARAGRAPH_AVAILABLE = 1<< 0,
		PARAGRAPH_SELECTED = 1<< 1,
		PARAGRAPH_EDITED = 1<< 2,
		OPTION_ACCEPTED = 1 << 3,
		REVISION_ACCEPTED = 1 << 4,
		DELIVERYDATE = 1 << 5,
		COMMSDATE = 1 << 6,
		PRICE_ENTERED = 1 << 7,
		INSPECTION_CORRESPONDENCE_DONE = 1 << 8,
		DOCUMENT_LINKED = 1 << 9,
		DELIVERY_IMMINENT = 1 << 10,
		DELIVERY_FAILURE = 1 << 11,
		INSPECTION_PUBLISHED = 1 << 12,
		SPARES_INPUT = 1 << 13,
		NO_SUBMISSION = 1 << 14,
		CORRESPONDENCE_DONE = 1 << 15,
		PARAGRAPH_EDITABLE_NOHISTORY = 1 << 16,
		PARAGRAPH_EDITABLE = 1 << 17,
		HASATTACHMENTS = 1 << 18,
		HASCORRESPONDENCE = 1 << 19,
		UNITS_ENTERED = 1 << 20,
		PRICING_REQUIRED = 1 << 21,
		HAS_CONTENT = 1<< 22,
		TRANSLATION_DONE = 1<< 23,
		SCORING_COMPLETED = 1<< 24,
		BID_PRICED_ITEMS_COMPLETED = 1 << 25,
		PERCENTAGE_COMPLETED = 1 << 26,
		EXCLUSION_ACCEPTED = 1 << 27,
		VALIDATE_DELIVERY_LATER_THAN_REQUIRED = 1 << 28,
		VALIDATE_COMMISSIONING_LATER_THAN_REQUIRED = 1  << 29,
		HASREMINDERS = 1  << 30

	}

	public enum status
	{
		NotStarted = 1,
		InProgress = 2,
		Completed = 3,
		Bypassed = 4
	}

	/// <summary>
	/// Bits 0-8, 10-17 and 22-25 carry the same names as ValidateOption; the rest differ, e.g.
	/// HASATTACHMENTS is 1 &lt;&lt; 18 there and 1 &lt;&lt; 19 here. Convert flag by flag by name,
	/// not by casting.
	/// </summary>
	public enum ValidateError
	{
		NONE = 0,
		PARAGRAPH_AVAILABLE = 1<< 0,
		PARAGRAPH_SELECTED = 1<< 1,
		PARAGRAPH_EDITED = 1<< 2,
		OPTION_ACCEPTED = 1 << 3,
		REVISION_ACCEPTED = 1 << 4,
		DELIVERYDATE = 1 << 5,
		COMMSDATE = 1 << 6,
		PRICE_ENTERED = 1 << 7,
		INSPECTION_CORRESPONDENCE_DONE = 1 << 8,
		MUSTSUBMIT = 1 << 9,
		DELIVERY_IMMINENT = 1 << 10,
		DELIVERY_FAILURE = 1 << 11,
		INSPECTION_PUBLISHED = 1 << 12,
		SPARES_INPUT = 1 << 13,
		NO_SUBMISSION = 1 << 14,
		CORRESPONDENCE_DONE = 1 << 15,
		PARAGRAPH_EDITABLE_NOHISTORY = 1 << 16,
		PARAGRAPH_EDITABLE = 1 << 17,
		ATTACHMENTS_MISSING = 1 << 18,
		HASATTACHMENTS = 1 << 19,
		HASCORRESPONDENCE = 1 << 20,
		UNITS_ENTERED = 1 << 21,
		HAS_CONTENT = 1<< 22,
		TRANSLATION_DONE = 1<< 23,
		SCORING_COMPLETED = 1<< 24,
		BID_PRICED_ITEMS_COMPLETED = 1 << 25,
		AFE_BYPASSED = 1<< 26,
		PERCENTAGE_COMPLETED = 1 << 27,
		EXCLUSION_ACCEPTED = 1 << 28,
		VALIDATE_DELIVERY_LATER_THAN_REQUIRED = 1 << 29,
		VALIDATE_COMMISSIONING_LATER_THAN_REQUIRED = 1  << 30
	}

	#region TestpointType

	public enum TestpointType
	{
		NO_TESTPOINT = 1,
		IN_CIRCUIT = 2,
		VIRTUAL = 3,
		OUT_OF_CIRCUIT = 4,
		SWAPOUT = 5,
		AUTOMATED_IN_CIRCUIT = 6,
		AUTOMATED_OUT_OF_CIRCUIT = 7
	}
	#endregion

	#region TestListFilter

	public enum RuleTestListFilter
	{
		Pass = 1,
		Fail = 2,
		TestOrder = 3
	}
	#endregion

	#region TypeFilter

	/// <summary>
	/// Values 8 and 9 are unused; the _PUBLIC variants take 19 to 23.
	/// </summary>
	public enum TypeFilter
	{
		ALL = 1,
		PROPOSED = 2,
		CURRENT = 3,
		CLOSED = 4,
		AWARDED = 5,
		UNSUCCESSFUL = 6,
		DELETED = 7,
		ALL_TEMPLATES = 10,
		TEMPLATE_UNDERCONSTRUCTION = 11,
		TEMPLATE_AVAILABLE = 12,
		COMPLETED = 13,
		DEFERRED = 14,
		CANCELED = 15,
		BID_UNSUCCESSFUL = 16,
		BID_SUCCESSFUL = 17,
		BID_UNDECIDED = 18,
		ALL_PUBLIC = 19,
		PROPOSED_PUBLIC = 20,
		CURRENT_PUBLIC = 21,
		CLOSED_PUBLIC = 22,
		AWARDED_PUBLIC = 23
	}
	#endregion

	#region BidResult

	/// <summary>
	/// All (-1) is a filter value, outside the real results 0 to 2.
	/// </summary>
	public enum BidResult
	{
		All = -1,
		Undecided = 0,
		Successful = 1,
		Unsuccessful = 2
	}


	#endregion

	#region BidSubmissionStatus

	/// <summary>
	/// NoSubmission is -1, so default(BidSubmissionStatus) is BidSubmitted, not NoSubmission.
	/// </summary>
	public enum BidSubmissionStatus
	{
		NoSubmission = -1,
		BidSubmitted = 0,
		NoBidSubmitted = 1,
		Shortlisted = 2,
		Unsuccessful = 3,
		Awarded = 4
	}
	#endregion

	#region project enums

	public enum AttachmentType
	{
		ParagraphDetail = 0,
		Response = 1,
		Heading = 2,
		Reminder = 3,
		Correspondence = 4,
		Report = 5,
		AttachmentLibrary = 6,
		PartImport = 7,
		Project = 8,
		ReminderHistory = 9,
		Job = 10
	}

    #region RoleFilterOption

	/// <summary>
	/// Same power-of-two pattern, with ALL as 0. The names match RoleType but the values do not,
	/// e.g. PROJECT_MANAGER is 128 here and 5 there, so map between the two by name.
	/// </summary>
	public enum RoleFilterOption
	{
		ALL = 0,
		ADMINISTRATOR = 1,
		AFE_APPROVER = 2,
		CAPEX_APPROVER = 4,
		GUEST_ACCESS = 8,
		PRE_TENDER_PROJECT_MANAGER = 16,
		PRICING = 32,
		PROJECT_CORRESPONDENCE_TEAM = 64,
		PROJECT_MANAGER = 128,
		PROJECT_TEAM = 256,
		PROJECT_VIEWER = 512,
		PURCHASING_APPROVER = 1024,
		SPECIALIST = 2048,
		TEMPLATE_EDITOR = 4096,
		TENDER_COMMITEE_MEMBER = 8192,
		VENDOR_COMMERCIAL_USER = 16384,
		VENDOR_TECHNICAL_USER = 32768,
		VENDOR_TENDER_MANAGER = 65536,
		VENDOR_CORRESPONDENCE_TEAM = 131072
	}

	/// <summary>
	/// Values are neither contiguous nor in name order. TPI_INSPECTOR and the 100-103 approver
	/// roles have no RoleFilterOption counterpart.
	/// </summary>
	public enum RoleType
	{
		ADMINISTRATOR = 9,
        AFE_APPROVER = 3,
        CAPEX_APPROVER = 10,
        GUEST_ACCESS = 14,
        PRE_TENDER_PROJECT_MANAGER = 17,
        PRICING = 18,
        PROJECT_CORRESPONDENCE_TEAM= 12,
        PROJECT_MANAGER = 5,
        PROJECT_TEAM = 6,
        PROJECT_VIEWER = 16,
        PURCHASING_APPROVER = 11,
        SPECIALIST = 1,
        TEMPLATE_EDITOR = 2,
        TENDER_COMMITEE_MEMBER = 4,
        VENDOR_COMMERCIAL_USER = 15,
        VENDOR_TECHNICAL_USER = 8,
        VENDOR_TENDER_MANAGER= 7,
        VENDOR_CORRESPONDENCE_TEAM= 13,
        TPI_INSPECTOR =20,
        CONTENT_APPROVER = 100,
        BID_SUBMISSION_APPROVER_SALESMANAGER=101,
        CONTRACT_AWARD_APPROVER =102,
        BID_SUBMISSION_APPROVER_BRANCHMANAGER = 103,
        
	}
	#endregion

	#region SortOrder
	/// <summary>
	/// No member is 0, so default(SortOrder) names neither order. GenericSort then sorts
	/// descending, since it tests only for Ascending.
	/// </summary>
	public enum SortOrder
	{
		Ascending = 1,
		Descending = 2,
	}
	#endregion

	#region ProjectStatusPhase
	public enum ProjectStatusPhase
	{
		All = 0,
		In_Preparation = 1,
		Published = 2,
		Closed_Under_negotiation = 3,
		Awarded  = 4,
		Completed = 5
	}
	#endregion

	#region ProjectStatusType
	public enum ProjectStatusType
	{
		UnderConstruction = 1,
		Available = 2,
		Deleted = 3,
		VendorArchive = 4,
		Completed = 5,
		Deferred = 6,
		Canceled = 7
	}
	#endregion

	#region PropertyTypeDef
	/// <summary>
	/// Value 5 is skipped; a cast from 5 gives an unnamed value.
	/// </summary>
	public enum PropertyTypeDef
	{
		Text = 1,
		Decimal = 2,
		Money = 3,
		Date = 4,
		Boolean = 6
	}
	#endregion

	#region WorkingMode
	public enum WorkingMode
	{
		All = 0,
		TemplateEditing = 1,
		TenderPreparation = 2,
		Submission = 3,
		Evaluating = 4,
		Negotiating = 5,
		Corresponding = 6,
		Responding = 7,
		Delivering = 8,
		Modeling = 9,
		Importing = 10,
		ReadOnly = 11,
		UploadAFE = 12,
		Comparing = 13
	}
	#endregion

	#region ApprovalType
	public enum ApprovalType
	{
		PublicationTeamApproval = 1,
		PublicationPurchasing = 2,
		FinancialAFE = 3,
		BidOpening = 4,
		Awarding = 5,
		FinancialSupplementaryAFE = 6,
        Content= 7,
        BidSubmissionSalesManager=8,
	ProjectStart =9,
	ContractAward =10,
	BidSubmissionBranchManager =11
	}
	#endregion

	#region ApprovalStatus
	/// <summary>
	/// Undefined is 0, so it is the default value.
	/// </summary>
	public enum ApprovalStatus
	{
		Undefined = 0,
		Tender_preparation = 1,
		Approval_in_process = 2,
		AFE_in_process = 3,
		Awaiting_publication= 4,
		Tender_published =5,
		Tender_open = 6,
		Tender_closed = 7,
		Bids_open_Evaluating_Negotiating = 8,
		Tender_committee_approving_winning_bid = 9,
		Awarded = 10,
		Supplementary_AFE_within_budget = 11,
		Supplementary_AFE_over_budget = 12,

		Submitted = 13,
		Started = 14,
		Signed = 15
	}
	#endregion



	#region UserProjectRoleLinkOption
	/// <summary>
	/// 6, 11, 14 and 17 have no member.
	/// </summary>
	public enum UserProjectRoleLinkOption
	{
		DEFAULT = 0,
		INTERNAL_USER_ROLES = 1,
		EXTERNAL_ROLES_BY_LOGGED_IN_USER = 2,
		ALL_TEAM_APPROVER = 3,
		OPENING_APPROVERS = 4,
		WINNING_BID_APPROVERS = 5,
		EXTERNAL_ROLES = 7,
		NEXT_FINANCIAL_APPROVER = 8,
		CORRESPONDENCE_TEAM = 9,
		SELECTED_UNIT_PROJECT_MANAGER_ROLES = 10,
		TENDER_COMMITTEE_ROLES=12,
        PROJECT_MANAGER_ROLES=13,
        PURCHASING_ROLE=15,
        ALL_FINANCIAL_APPROVERS=16,
        EXTERNAL_CORRESPONDENCE_TEAM = 18,

        CONTENT_APPROVERS=19,
        BID_SUBMISSION_APPROVERS_SALESMANAGER=20,
        BID_SUBMISSION_APPROVERS_BRANCHMANAGER=21,
        CONTRACT_AWARD_APPROVERS=22,
        ALL = 23
	}
	#endregion

	#region ProjectOption enum

	/// <summary>
	/// Values are not powers of two, so they cannot be combined as flags; e.g. 6 | 9 gives 15,
	/// which is CANCELED.
	/// </summary>
	public enum ProjectOption
	{
		TEMPLATES = 1,
		PROJECTS = 2,
		AWARDED_PROJECTS = 6,
		PUBLISHING_PROJECTS = 9,
		DEFERRED = 12,
		CANCELED = 15,
		ALL = 16
	}

	#endregion


	#endregion

}
