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
		External = 2,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		Registered = Internal,
		Maximum = Internal,
		USER = Internal
	}

	#endregion

	#region DocType
	public enum DocType
	{
		SPARES = 5,
		EXECUTIVESUMMARY = 9,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		EXEC_SUMMARY = EXECUTIVESUMMARY,
		ExecutiveSummary = EXECUTIVESUMMARY,
		FAILURE_MODE_EFFECTS = 10,
		PART_LIST = 11,
		PartList = PART_LIST,
		SCOPE = 12,
		DOCUMENT = 13
		
	}
	#endregion

	#region EvaluationReportType
	public enum EvaluationReportType
	{
		Pricing = 1,
		Response = 2,
		Combined = 3,
		NonCompliant = 4,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		CombinedTechnical = Combined, // the tender page asks for report types 1-4, and the detail page's cases are Pricing, Technical, Combined, Compliance
		Compliance = NonCompliant,
		NonComplianceDetails = NonCompliant,
		PricingCompare = 8,
		PricingComparisonReport = Pricing, // its documents open ShowEvaluationReportDetail, whose Pricing case shows the same help
		PricingComparisonSummary = Pricing,
		Technical = Response,
		TechnicalResponse = Response
		
	}
	#endregion

	#region ActionWith
	public enum ActionWith
	{
		Template = 0,
		Project = 1,
		Document = 2,
		Heading = 3,
		Paragraph = 4,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		DOC = 5,
		DOCUMENT = Document,
		Delete = 6,
		Normal = 7,
		ParagraphDetail = 8,
		Specifications = 9,
		ioeACTION_ON_COLUMNS = 10
		
	}
	#endregion


	public enum ConverterType
	{
		Combobox = 1,
		List = 2,
		Attachments = 3,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		ValuesFixed = 4,
		ValuesFixedAddValues = 5
	}

#if ORIGINAL_DUPLICATE
	// Merged into the CopyType of 013 Document.cs, which keeps these names and values.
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
#endif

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
		Character = 3,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		Order = Number,
		Numbers = Number
		
	}

	public enum DropPosition
	{
		Over = 0,
		Above = 1,
		Below = 2,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		// The heading tree passes Down for a drop above a heading (the target moves down) and Up for a drop below it.
		Down = Above,
		Up = Below
	}

	public enum LogType
	{
		Login = 0,
		View = 1,
		Add = 2,
		Edit = 3,
		Delete = 4,
		GenerateDoc = 5,
		Logout = 6,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		ADD = Add,
		CreateObject = Add,
		Document = 7,
		FormAdd = Add,
		HeadingContentLog = 8,
		Headings = 9,
		INDIVIDUALCORRESPONDENCE = 10,
		LOGOUT = Logout,
		MAIN = 11,
		Modify = Edit,
		SYSTEM = Login,
		Success = 13,
		USER = 14,
		User = USER,
		ioeVERBOSE = 15
		
	}



	public enum MoveDirection
	{
		UP = 1,
		DOWN = 2,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		Down = DOWN,
		Up = UP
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
		ProjectData = 4,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		CommericalOnly = 5,
		Consolidation = 6,
		EOIOnly = 7,
		EOITenderOnly = 8,
		Master = Template,
		RFP = 9,
		RFQ = Quotation,
		RFT = Tender,
		RFV = 10,
		TechnicalOnly = 11,
		AC = 12,
		AI = 13,
		Appendix = 14,
		Bid = Tender,
		CAC = 15,
		Cancelled = 16,
		DocumentTransmittal = 17,
		Events = 18,
		Forms = 19,
		Issue = 20,
		Library = 21,
		Planned = 22,
		Project = ProjectData,
		Quotations = Quotation,
		Quote = Quotation,
		Reverse = 23,
		SubProject = 24,
		TenderDoc = Tender,
		Tenders = Tender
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
		ProjectManager = 64,
		// Names the code uses. Aliases carry the bit of the member they name; the others take free bits (when none is left, a bit no switch of this enum tells apart from it).
		AdminWorkflow = 128,
		ApprovalControl = 256,
		AttachmentManagement = 512,
		LanguageManagement = 1 << 10,
		MultilingualUI = 1 << 11,
		TemplateWorkflow = 1 << 12,
		WorkFlowHistory = 1 << 13,
		Admin = 1 << 17,
		Administration = 1 << 18,
		Agile_Buying = QuoteManager,
		Agile_Sourcing = TenderManager,
		BuyerCenter = 1 << 21,
		Client = TS_REMINSPECTION, // HeadingDetails opens a heading's messenger frame with these, like ShowMessenger with PAGE and PAGE_VENDOR: the tender's correspondence, sent with the reply token
		Contract = ContractManager,
		Costs = 1 << 23,
		DOCUMENT = 1 << 24,
		GENERAL = 1 << 14,
		IG_REMINSPECTION = TS_REMINSPECTION, // messengerframe names an upload of either the same way
		IVendor = TS_REMINSPECTION,
		MasterData = 1 << 27,
		NormeLin = Agile_Sourcing,
		OfflineLinkage = 1 << 28,
		PAGE = TS_REMINSPECTION,
		PAGE_VENDOR = TS_REMINSPECTION,
		ProjectOfficeAdmin = 1 << 30,
		Spec = TemplateEditor,
		TS_PROJECTMANAGER = 1 << 15,
		TS_REMINSPECTION = TenderManager, // messengerframe reads the company name from the SETTINGS row of this number (2)
		Tender = TenderManager
		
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
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		ApprovalRejected = 25,
		ApproveAFE = AFEApproval,
		ApproveAFE_Supp = SupplementaryWithinBudget,
		ApproveAFE_Supp_Over_Budget = SupplementaryOverBudget,
		ApproveRequestPublication = PurchasingApproval,
		InspectionPlanSales = 26,
		PackageOut = 27,
		PackageReview = 28,
		ProjectOpened = TenderOpen,
		RFQNotification = InvitationToTender,
		SubmitBid = 29,
		SupplementaryAFEOverBudget = SupplementaryOverBudget,
		SupplementaryAFEWithinBudget = SupplementaryWithinBudget,
		TenderClosedBidsApprovalReady = TenderClosedbidsApprovalReady,
		BidOpening = 30,
		BidSubmission__ApproveRejectByManager = BidSubmissionApproval,
		Content__ApproveRejectByManager = ContentAproval,
		GeneralMessage = General,
		NewUserMail = LoginDetails,
		PASSWORDRESET = LoginDetails,
		PurchaseApproval__ApproveRejectByPurchaseManager = PurchasingApproval,
		RequestApproval = TeamApproval,
		TechnicalApproval__ApproveRejectByInitiator = TeamApproval,
		VendorPasswordReset = LoginDetails,
		WaitingOnYourApprovalAFE__ApproveRejectAFEByInitator = AFEApproval
	}

	

	public enum NotifyType
	{
		UnreadMails = 1,
		OptionsToAccept = 2,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		FORWARD_EMAIL = 3,
		FORWARD_OPTION = 4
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
		HeadingsAndParagraphs = 1,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		TEXT = ParagraphsOnly, // ParagraphImport passes its importMode 0 (light: GROUP/TYPE sheet) or 1 (full: LEVEL sheet)
		XLS = HeadingsAndParagraphs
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
		DELIVERY = 6,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		AllParagraphs = 7,
		Building = 8,
		InOutReview = 9,
		InReview = 10,
		MyNotPrinted = 11,
		MyParagraphs = 12,
		None = 13,
		OtherMyParagraphs = 14,
		Outdateds = 15,
		ParagraphGroupsAndTypes = 16,
		ProjectMySensitivity = 17,
		Review = 18,
		Specialist = 19,
		UserScheduledParagraphs = 20,
		UsersMyselfParagraphs = 21,
		WorkinOnParagraphs = 22,
		ptfAll = 23,
		ptfMy = 24,
		ptfMyAndPublish = 25,
		ALLParagraphTemplates = ALL,
		ApprovalsDetailPending = 27,
		ApprovalsPending = 28,
		Checklist = 29,
		Deliverable = 30,
		Instruction = 31,
		Library = 32,
		LibraryByReference = 33,
		LibraryDisabled = 34,
		LibraryUnused = 35,
		LibraryWithoutObjective = 36,
		MultiApprovalDetail = DETAIL_APPROVAL,
		MultiApprovalFinal = FINAL_APPROVAL,
		PMTask = 39,
		Paragraph = ALL, // the tree's default filter: the whole library, editable (ParagraphTree treats filters 1 and 2 as editable)
		Procedure = 41,
		Project_Paragraph_Library = 42,
		ScheduledReviews = SCHEDULED_REVIEWS,
		ScheduledReviewsPending = 43,
		ShowMasterOnly = 44,
		System_Paragraph_Library = 45,
		UserRights = 46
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
		HASREMINDERS = 1  << 30,
		// Names the code uses. Aliases carry the bit of the member they name; the others take free bits. No bit is left, so a name without a check here shares DOCUMENT_LINKED, which no validation acts on.
		ALL_PRICED = BID_PRICED_ITEMS_COMPLETED,
		AcceptanceRequired = OPTION_ACCEPTED,
		AttachmentsCorrespondence = HASATTACHMENTS,
		CompletionDateIsClose = COMMSDATE,
		CompletionDateIsPast = VALIDATE_COMMISSIONING_LATER_THAN_REQUIRED,
		DELIVERYFAILURE = DELIVERY_FAILURE,
		DELIVERY_DATE = DELIVERYDATE,
		DeliveryDateIsClose = DELIVERY_IMMINENT,
		DeliveryDateIsPast = DELIVERY_FAILURE,
		DeliveryFailure = DELIVERY_FAILURE,
		DoNotShowEdited = PARAGRAPH_EDITED,
		DontValidateTender2Lib = 512,
		EDITABLE_PARAGRAPHS = PARAGRAPH_EDITABLE,
		EDITABLE_PARAGRAPHS_NOHISTORY = PARAGRAPH_EDITABLE_NOHISTORY,
		EXCLUDED = EXCLUSION_ACCEPTED,
		ExclusionNotAccepted = EXCLUSION_ACCEPTED,
		FAChange = 512,
		FlagForFAChange = 512,
		HAS_ATTACHMENT = HASATTACHMENTS,
		HAS_CORRESPOND = HASCORRESPONDENCE,
		HEADING_TRANSLATION = TRANSLATION_DONE,
		HasContent = HAS_CONTENT,
		HasContentSelected = HAS_CONTENT,
		HighlightPricing = PRICING_REQUIRED,
		HighlightRequiredValues = PRICE_ENTERED,
		IMMINENT_DELIVERY = DELIVERY_IMMINENT,
		ImminentDelivery = DELIVERY_IMMINENT,
		IncorrespondenceNoAction = CORRESPONDENCE_DONE,
		LATE_COMMISSIONING_REQUIRED = VALIDATE_COMMISSIONING_LATER_THAN_REQUIRED,
		LATE_DELIVERY_REQUIRED = VALIDATE_DELIVERY_LATER_THAN_REQUIRED,
		MessagesCorrespondence = HASCORRESPONDENCE,
		NOSUBMISSION = NO_SUBMISSION,
		NoSections = 1 << 30,
		NoSubmission = NO_SUBMISSION,
		NotAllAccepted = OPTION_ACCEPTED,
		NotAllAmended = REVISION_ACCEPTED,
		NotAllInspected = INSPECTION_PUBLISHED,
		NotAllPriced = BID_PRICED_ITEMS_COMPLETED,
		NotAllSpareInputs = SPARES_INPUT,
		NotAllSubmitted = NO_SUBMISSION,
		OutstandingAlerts = HASREMINDERS,
		OutstandingAlertsCorrespondence = HASCORRESPONDENCE,
		PARAGRAPHS_AVAILABLE = PARAGRAPH_AVAILABLE,
		PARAGRAPH_ACCEPTED = OPTION_ACCEPTED,
		PercentageCompleted = PERCENTAGE_COMPLETED,
		REVISIONACCEPTED = REVISION_ACCEPTED,
		RequestedResponse = OPTION_ACCEPTED,
		RequestedScore = SCORING_COMPLETED,
		RequestedUnit = UNITS_ENTERED,
		SCORING_COMPLETE = SCORING_COMPLETED,
		Selected = PARAGRAPH_SELECTED,
		SpareInput = SPARES_INPUT,
		UneditedParagraphs = PARAGRAPH_EDITED,
		UnevaluatedScore = SCORING_COMPLETED,
		UnreadAlerts = HASREMINDERS,
		UnreadAlertsCorrespondence = HASCORRESPONDENCE,
		VALIDATE_COMPLIANCE_DONE = CORRESPONDENCE_DONE,
		VALIDATE_DELIVERY_FAILURE = DELIVERY_FAILURE,
		VALIDATE_EXCLUSION_ACCEPTED = EXCLUSION_ACCEPTED,
		VALIDATE_HAS_CONTENT = HAS_CONTENT,
		VALIDATE_HAS_PRICING = PRICING_REQUIRED,
		VALIDATE_HEADINGS_TRANSLATED = TRANSLATION_DONE,
		VALIDATE_IMMINENT_DELIVERY = DELIVERY_IMMINENT,
		VALIDATE_INSPECTIONS_ACTIONED = INSPECTION_CORRESPONDENCE_DONE,
		VALIDATE_MULTILINGUAL_PARAGRAPH = PARAGRAPH_EDITABLE_NOHISTORY,
		VALIDATE_NO_SUBMISSION = NO_SUBMISSION,
		VALIDATE_OPTION_ACCEPTED = OPTION_ACCEPTED,
		VALIDATE_PARAGRAPHS_AVAILABLE = PARAGRAPH_AVAILABLE,
		VALIDATE_PARAGRAPHS_SELECTED = PARAGRAPH_SELECTED,
		VALIDATE_PERCENT_COMPLETED = PERCENTAGE_COMPLETED,
		VALIDATE_REVISION_ACCEPTED = REVISION_ACCEPTED,
		VALIDATE_SCORING_COMPLETATED = SCORING_COMPLETED,
		VALIDATE_SPARES_INPUT = SPARES_INPUT,
		VALIDATE_UNIT_RATE_INPUT = UNITS_ENTERED,
		ValidateLibraryItems = 512,
		ValidationState = 512,
		ValidationStateNode = 512,
		validateCorrespondenceDoneForStatusChange = CORRESPONDENCE_DONE,
		validateInspectionActioned = INSPECTION_CORRESPONDENCE_DONE,
		ADMIN_PROJECT_CONTRACT_AWARDED = 512,
		ADMIN_PROJECT_CONTRACT_CONFIRM = 512,
		ADMIN_SELECTED_VENDORLIST = 512,
		ADMIN_VENDOR_RESPONSE = 512,
		AgentScore = 512,
		Attachment = 512,
		Award = 512,
		BOQ = 512,
		BOQQuoted = 512,
		CONFIRMATION_STATUS_NOT_CONFIRMED = 512,
		CheckForType = 512,
		Complete = 512,
		ComplianceValidation = 512,
		DocClosed1 = 512,
		DocClosed2 = 512,
		DocClosed4 = 512,
		Draft = 512,
		Drawings = 512,
		Feedback = 512,
		HeadingBlocked = 512,
		HeadingIsLastLevel = 512,
		IncludePriceValidation = NO_SUBMISSION, // VendorProjectStatus refuses a bid whose required (priced) headings the vendor has not answered
		IncludeRevisionFromAttachment = REVISION_ACCEPTED,
		IncludeRevisionFromPriceChange = REVISION_ACCEPTED,
		Initiation = 512,
		Language = 512,
		MISSING_CONFIRMS = 512,
		MaxLineItems = 512,
		MinLineItems = 512,
		MinOtherInfo = 512,
		MinWeightRating = 512,
		NewMail = 512,
		NotExcluded = 512,
		OpenMail = 512,
		OtherInfo = 512,
		PARAGRAPHLIBRARY_SCOPEOFWORK = 512,
		PROJECT = 512,
		PROJECTCHAPTER_NOT_AVAILABLE = 512,
		PROJECT_IS_TEMPLATE = 512,
		ParagraphEdited = PARAGRAPH_EDITED,
		ParagraphStatus = 512,
		ParagraphToEdit = 512,
		Participant = 512,
		PreBidConference = 512,
		PublishTenderDocument = 512,
		QualificationInComplete = 512,
		QueryGeneric = 512,
		QuotedBOQ = 512,
		Received = 512,
		SCOPEOFWORK_NOT_APPROVED = 512,
		SELECTED_VENDORLIST = 512,
		SelectWinningBid = 512,
		ShortlistedAndAwardedVendor = 512,
		SparePartSpec = 512,
		Submitted = 512,
		TermsAndConditions = 512,
		Unit = 512,
		VENDORLIBRARY_NOT_VALID_BID = 512,
		VENDORLIBRARY_SCOPEOFWORK = 512,
		VENDOR_CONTRACT_NA = 512,
		VENDOR_CORR_MANAGER = 512,
		Vendor = 512,
		VendorForApprovalIncomplete = 512,
		WeightingNotCompleted = 512,
		Withlocation = 512,
		vvalDocumentsListAwarded = 512,
		vvalDocumentsListAwardedPM = 512,
		vvalDocumentsListFeeApproval = 512,
		vvalDocumentsListPreRFP = 512,
		vvalDocumentsListPreselection = 512,
		vvalDocumentsListSMN = 512,
		vvalDocumentsListShortlisted = 512

	}

	public enum status
	{
		NotStarted = 1,
		InProgress = 2,
		Completed = 3,
		Bypassed = 4,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		Approved = Completed,
		COMPLETE = Completed,
		Complete = Completed,
		DB_Bypassed = Bypassed,
		DB_Completed = Completed,
		DB_NotStarted = NotStarted,
		DB_Started = InProgress,
		Idle = NotStarted,
		New = NotStarted,
		Partial = InProgress,
		Required = NotStarted,
		Active = NotStarted,
		Closed = 8,
		Current = Completed, // ShowApproval: the step's approval process has all its approvals
		Draft = 9,
		InActive = NotStarted,
		NoError = 11,
		OK_BY_PASSED = Bypassed,
		ON = InProgress,
		PendingApproval = InProgress,
		Private = 12,
		PrivateParagraph = 13,
		Public = 14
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
		VALIDATE_COMMISSIONING_LATER_THAN_REQUIRED = 1  << 30,
		// Names the code uses. Aliases carry the number of the member they name; the others take unused numbers.
		ALL_PRICED = BID_PRICED_ITEMS_COMPLETED,
		CorrespondenceDone = CORRESPONDENCE_DONE,
		DB_OK = NONE,
		DELIVERYFAILURE = DELIVERY_FAILURE,
		DELIVERY_DATE = DELIVERYDATE,
		DateValidation = 3,
		DeliveryFailed = DELIVERY_FAILURE,
		DeliveryFailure = DELIVERY_FAILURE,
		DeliveryImminent = DELIVERY_IMMINENT,
		EDITABLE_PARAGRAPHS = PARAGRAPH_EDITABLE,
		EDITABLE_PARAGRAPHS_NOHISTORY = PARAGRAPH_EDITABLE_NOHISTORY,
		EXCLUDED = EXCLUSION_ACCEPTED,
		ExclusionNotAccepted = EXCLUSION_ACCEPTED,
		HAS_ATTACHMENT = HASATTACHMENTS,
		HAS_CORRESPOND = HASCORRESPONDENCE,
		HEADING_TRANSLATION_NOT_COMPLETED = TRANSLATION_DONE,
		HasAttachedFiles = HASATTACHMENTS,
		HasContent = HAS_CONTENT,
		HasContentSelected = HAS_CONTENT,
		HasCorrespondence = HASCORRESPONDENCE,
		IMMINENT_DELIVERY = DELIVERY_IMMINENT,
		ImminentDelivery = DELIVERY_IMMINENT,
		IncorrespondenceNoAction = CORRESPONDENCE_DONE,
		InspectionAvailable = 5,
		InspectionNoSubs = 6,
		InvalidDate = 7,
		LATE_COMMISSIONING_REQUIRED = VALIDATE_COMMISSIONING_LATER_THAN_REQUIRED,
		LATE_DELIVERY_REQUIRED = VALIDATE_DELIVERY_LATER_THAN_REQUIRED,
		NOSUBMISSION = NO_SUBMISSION,
		NewCorrespondenceExist = 9,
		NoAttachmentsCorrespondance = 10,
		NoError = NONE,
		NoSections = 11,
		NoSubmission = NO_SUBMISSION,
		None = NONE,
		NotActioned_Exist = 12,
		NotAllAccepted = OPTION_ACCEPTED,
		NotAllAmended = REVISION_ACCEPTED,
		NotAllInspected = INSPECTION_PUBLISHED,
		NotAllPriced = BID_PRICED_ITEMS_COMPLETED,
		NotAllSpareInputs = SPARES_INPUT,
		OptionExcluded = 13,
		OutstandingAlerts = 14,
		PARAGRAPHS_AVAILABLE = PARAGRAPH_AVAILABLE,
		PARAGRAPH_ACCEPTED = OPTION_ACCEPTED,
		ParaAvailable = PARAGRAPH_AVAILABLE,
		ParaEdited = PARAGRAPH_EDITED,
		ParasSelected = PARAGRAPH_SELECTED,
		PercentageCompleted = PERCENTAGE_COMPLETED,
		PriceFormatError = PRICE_ENTERED,
		REVISIONNOTACCEPTED = REVISION_ACCEPTED,
		RequestedUnit = UNITS_ENTERED,
		SCORING_COMPLETE = SCORING_COMPLETED,
		Selected = PARAGRAPH_SELECTED,
		SparesInputError = SPARES_INPUT,
		Success = NONE,
		UneditedParagraphs = PARAGRAPH_EDITED,
		UnevaluatedScore = SCORING_COMPLETED,
		UnreadAlerts = 15,
		VALIDATE_COMPLIANCE_DONE = CORRESPONDENCE_DONE,
		VALIDATE_DELIVERY_FAILURE = DELIVERY_FAILURE,
		VALIDATE_EXCLUSION_ACCEPTED = EXCLUSION_ACCEPTED,
		VALIDATE_HAS_CONTENT = HAS_CONTENT,
		VALIDATE_HAS_PRICING = BID_PRICED_ITEMS_COMPLETED,
		VALIDATE_HEADINGS_TRANSLATED = TRANSLATION_DONE,
		VALIDATE_IMMINENT_DELIVERY = DELIVERY_IMMINENT,
		VALIDATE_INSPECTIONS_ACTIONED = INSPECTION_CORRESPONDENCE_DONE,
		VALIDATE_MULTILINGUAL_PARAGRAPH = PARAGRAPH_EDITABLE_NOHISTORY,
		VALIDATE_NO_SUBMISSION = NO_SUBMISSION,
		VALIDATE_OPTION_ACCEPTED = OPTION_ACCEPTED,
		VALIDATE_PARAGRAPHS_AVAILABLE = PARAGRAPH_AVAILABLE,
		VALIDATE_PARAGRAPHS_SELECTED = PARAGRAPH_SELECTED,
		VALIDATE_PERCENT_COMPLETED = PERCENTAGE_COMPLETED,
		VALIDATE_REVISION_ACCEPTED = REVISION_ACCEPTED,
		VALIDATE_SCORING_COMPLETATED = SCORING_COMPLETED,
		VALIDATE_SPARES_INPUT = SPARES_INPUT,
		VALIDATE_SUCCESS = NONE,
		VALIDATE_UNIT_RATE_INPUT = UNITS_ENTERED,
		attachmentsMissing = ATTACHMENTS_MISSING,
		bidPricedItemsCompleted = BID_PRICED_ITEMS_COMPLETED,
		duplicateOption = 17,
		inspectionCorrespondenceDone = INSPECTION_CORRESPONDENCE_DONE,
		needscopies = 18,
		noUnitsEntered = UNITS_ENTERED,
		nothing = NONE,
		olvalidateERROR = 19,
		revisionAccepted = REVISION_ACCEPTED,
		scoringCompleted = SCORING_COMPLETED,
		selectedParasAreEditable_NoHistory = PARAGRAPH_EDITABLE_NOHISTORY,
		selectedParasHaveAttachments = 20,
		AFEByPassed = AFE_BYPASSED,
		ARRAY_EDITED = 21,
		AttachmentsMissing = ATTACHMENTS_MISSING,
		AttatchmentAdded = 22,
		BidPricingCompleted = BID_PRICED_ITEMS_COMPLETED,
		COMS_DATE_NOT_SET = COMMSDATE,
		ComsDate = COMMSDATE,
		DELIVERY_DATE_NOT_SET = DELIVERYDATE,
		DeliveryDate = DELIVERYDATE,
		EXCLUSION_NOT_ACCEPTED = EXCLUSION_ACCEPTED,
		EmailRecipient = 23,
		EmailsUnread = 24,
		ExclusionAccepted = EXCLUSION_ACCEPTED,
		FOC_INPUT_TOO_SHORT = 25,
		HAS_LIB_PARARAGRPHS = 26,
		HAS_LIB_PARARAGRPHS_EDITABLE = 27,
		HAS_LIB_PARARAGRPHS_EDITABLE_NOT_HISTORY = 28,
		HasAttachments = HASATTACHMENTS,
		HeadingSectionMaintenance = 29,
		InspectionCorrespondence = INSPECTION_CORRESPONDENCE_DONE,
		InspectionPublished = INSPECTION_PUBLISHED,
		JOB_HAS_ATTACHMENTS = 30,
		JOB_HAS_CONTENT = 31,
		JOB_HAS_CORRESPONDENCE = 33,
		JOB_HAS_NO_PUBLISHED_INSPECTION = 34,
		JOB_HAS_PRICE = 35,
		JOB_HAS_SUBPART = 36,
		JOB_NOT_PARTLY_SUBMITTED = 37,
		JOB_NOT_SUBMITTED = 38,
		JOB_REVISION_NOT_ACCEPTED = 39,
		MISSING_CONFIRMS = 40,
		MustSubmit = MUSTSUBMIT,
		NewAttachment = 41,
		NoMeasuredQuantityUnitsSelected = 42,
		NoParagraph = 43,
		OPTION_NOT_ACCEPTED = OPTION_ACCEPTED,
		Ok = NONE,
		OptionAccepted = OPTION_ACCEPTED,
		ParagraphAvailable = PARAGRAPH_AVAILABLE,
		ParagraphEditable = PARAGRAPH_EDITABLE,
		ParagraphEditableNoHistory = PARAGRAPH_EDITABLE_NOHISTORY,
		ParagraphEdited = PARAGRAPH_EDITED,
		ParagraphSelected = PARAGRAPH_SELECTED,
		PartLinked = 44,
		PriceEntered = PRICE_ENTERED,
		RevisionAccepted = REVISION_ACCEPTED,
		SCORING_NOT_COMPLETED = SCORING_COMPLETED,
		SUMISSIONSTATUS_NONE = 45,
		ScoringCompleted = SCORING_COMPLETED,
		SelectParagraph = PARAGRAPH_SELECTED,
		SparesInput = SPARES_INPUT,
		TranslationDone = TRANSLATION_DONE,
		UNITS_INPUT_EXIST = 46,
		UNREAD_INCOMING_EMAIL = 47,
		UnitRequired = UNITS_ENTERED,
		UnitsEntered = UNITS_ENTERED,
		Unknown = 48,
		UnreadEmail = 49,
		Valid = NONE,
		ValidateSuccess = NONE,
		vListUnreadEmail = 50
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
		TestOrder = 3,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		All = 4,
		Bad = 5,
		Good = 6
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
		AWARDED_PUBLIC = 23,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		AllTemplates = ALL_TEMPLATES,
		Canceled = CANCELED,
		Closed = CLOSED,
		ClosedNegotiation = AWARDED,
		Completed = COMPLETED,
		EditableTemplates = TEMPLATE_UNDERCONSTRUCTION,
		Pending = DEFERRED,
		Preparation = PROPOSED,
		PublishedTemplates = TEMPLATE_AVAILABLE,
		Publishing = CURRENT,
		ALLPublic = ALL_PUBLIC,
		ALLTemplates = ALL_TEMPLATES,
		All = ALL,
		AvailableTemplates = TEMPLATE_AVAILABLE,
		Awarded = AWARDED,
		AwardedPublic = AWARDED_PUBLIC,
		BuyerOnly = 26,
		ClosedPublic = CLOSED_PUBLIC,
		Current = CURRENT,
		CurrentPublic = CURRENT_PUBLIC,
		Deferred = DEFERRED,
		Deleted = DELETED,
		Project = 27,
		ProjectForNoBids = 28,
		ProjectStatus_Awarded = AWARDED,
		ProjectStatus_Canceled = CANCELED,
		ProjectStatus_Completed = COMPLETED,
		ProjectStatus_Deferred = DEFERRED,
		ProjectStatus_Negotiation = CLOSED,
		ProjectStatus_Preparation = PROPOSED,
		ProjectStatus_Published = CURRENT,
		ProjectWOBids = 29,
		Proposed = PROPOSED,
		ProposedPublic = PROPOSED_PUBLIC,
		UnderConstructionTemplates = TEMPLATE_UNDERCONSTRUCTION,
		Unsuccessful = UNSUCCESSFUL
	}
	#endregion

	#region BidResult

	/// <summary>
	/// All (-1) is a filter value, outside the real results (0 and up).
	/// </summary>
	public enum BidResult
	{
		All = -1,
		Undecided = 0,
		Successful = 1,
		Unsuccessful = 2,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		DB_Waiting = Undecided,
		DoesNotMeetCriteria = Unsuccessful,
		MeetsCriteria = Successful,
		Intent = 3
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
		Awarded = 4,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		AwardedVendor = Awarded,
		BidNoSubmission = NoSubmission,
		BidNotCompleted = NoSubmission,
		BidNotSubmitted = NoSubmission,
		CONDITIONAL = 6,
		DB_Complete = 7,
		DB_Entered = 8,
		DB_NoBid = NoBidSubmitted,
		DB_Submitted = BidSubmitted,
		DB_Unsuccessful = Unsuccessful,
		DB_Waiting = 9,
		DeclinedToBid = NoBidSubmitted,
		DidNotRespond = 10,
		NoBid = NoBidSubmitted,
		NoIntention = 11,
		No_Submission = NoSubmission,
		NotReceived = 12,
		NotSet = 13,
		NotSuccessful = Unsuccessful,
		RESUBMITTED = 14,
		REVISING = 15,
		Received = BidSubmitted,
		SUBMITTED = BidSubmitted,
		Submitted = BidSubmitted, // set when a shortlisted vendor is unticked; labelled "bid submitted" by the reports
		UserValueChanged = 18,
		VendorNotSelected = 19,
		Accept = BidSubmitted,
		AwardBidder = 21,
		AwardedVendors = Awarded,
		Bid = BidSubmitted,
		BiddingNotSuccessfulBidder = Unsuccessful,
		BiddingOpen = 24,
		ChangeMade = 25,
		ConfirmedRevBQ = 26,
		DidNotSubmitBid = NoBidSubmitted,
		Draft = 28,
		InProgress = 29,
		Modified = 30,
		No = 31,
		NoResponse = NoSubmission,
		NoSubmit = 33,
		NoSubmitted = NoBidSubmitted,
		NonResponse = NoBidSubmitted,
		None = 36,
		NoneBid = NoSubmission,
		NotStarted = 37,
		NotSubmit = 38,
		NotSubmitted = NoSubmission,
		NotSubmittedAndNotShortlisted = NoSubmission,
		Null = NoSubmission, // MyNormeLin lists an open tender under "Bid submission required" while its unit has not submitted
		PartialBidSubmission = 41,
		Pending = 42,
		Quotee = Shortlisted,
		Revised = 44,
		Selected = Shortlisted,
		ShortListed = Shortlisted,
		ShortListedVendor = Shortlisted,
		ShortlistedVendor = Shortlisted,
		SkipCheck = 46,
		Started = 47,
		SubmittedToOwner = BidSubmitted,
		Success = 49,
		UnSuccessfulBidder = Unsuccessful,
		Unknow = 50,
		UnsuccessfulBidder = Unsuccessful,
		UnsuccessfulVendor = Unsuccessful,
		ioeNoBid = NoBidSubmitted,
		CompletedNoSubmitted = 51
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
		Job = 10,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		DOCUMENT_TEMPLATE = MapMergeDocument, // the import pages read the upload from ~/temp, where only this branch of the uploader leaves it
		DeliveryTracking = Description, // DeliveryTracking lists the heading's attachments, which the Description case stores
		Description = 13,
		ImportFile = MapMergeDocument,
		JOBATTACHMENT = Job,
		MapMergeDocument = 16,
		MapMergeTemplate = 17,
		Paragraph = 18,
		ProjectAttachment = Project,
		ReminderAttachment = Reminder,
		Spec = AttachmentLibrary, // the paragraph editor uploads with item 0 into the attachment library; its link button links them to the paragraph
		StandardReport = 22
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
		VENDOR_CORRESPONDENCE_TEAM = 131072,
		// Names the code uses. Aliases carry the bit of the member they name; the others take free bits (when none is left, a bit no switch of this enum tells apart from it).
		AFEApprover = AFE_APPROVER,
		AFERequester = 1 << 18,
		AFEReviewer = 1 << 19,
		AFEReviser = 1 << 20,
		ApparentLow = 1 << 21,
		Architect = 1 << 22,
		BidOwner = 1 << 23,
		BidReadOnlyAccess = GUEST_ACCESS,
		BidWindowAManager = 1 << 24,
		Consultant = 1 << 25,
		Design = 1 << 26,
		DesignReviewer = 1 << 27,
		DesignTeam = 1 << 28,
		FacilitiesManager = 1 << 29,
		GeneralContractor = 1 << 30,
		InternalAdmin = ADMINISTRATOR,
		InternalCorpAdmin = 1 << 17,
		InternalReader = PROJECT_VIEWER,
		InternalUser = 1 << 12,
		MinorityBusiness = 1 << 11,
		PreQualifiedContractor = 1 << 10,
		PriceComparison = PRICING,
		ProjectLead = 256,
		ProjectManager = PROJECT_MANAGER,
		ProjectOwner = 64,
		ProjectRepresentative = 16,
		RegionalManager = 4,
		SubContractor = 1 << 24,
		SubTrade = 1 << 30,
		TenderCommitteeMember = TENDER_COMMITEE_MEMBER,
		Vendor = VENDOR_TECHNICAL_USER,
		VendorAdministrator = VENDOR_TENDER_MANAGER,
		VendorManager = 1 << 23,
		VendorSalesManager = 1 << 29,
		Vendors = VENDOR_COMMERCIAL_USER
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
        // Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
        AFEApprover = AFE_APPROVER,
        AFERequestor = 104,
        AFEReviewer = 105,
        AFEReviser = 106,
        Architect = 107,
        BidOpeningApprover = TENDER_COMMITEE_MEMBER,
        BidOwner = PURCHASING_APPROVER,
        BidReadOnlyAccess = GUEST_ACCESS,
        BidSubmissionBranchManagerApprover = BID_SUBMISSION_APPROVER_BRANCHMANAGER,
        BidSubmissionZoneManagerApprover = 109,
        BidWindowAManager = PROJECT_TEAM,
        Consultant = 111,
        ContentApprover = CONTENT_APPROVER,
        ContractAwardApprover = CONTRACT_AWARD_APPROVER,
        Contractor = 112,
        Design = 113,
        DesignReviewer = 114,
        DesignTeam = 115,
        DocumentApprover = CONTENT_APPROVER,
        FacilitiesManager = 116,
        GeneralContractor = 117,
        InternalAdmin = ADMINISTRATOR,
        InternalCorpAdmin = 118,
        InternalReader = PROJECT_VIEWER,
        InternalUser = 119,
        MinorityBusiness = 120,
        PreQualifiedContractor = 121,
        PriceComparison = PRICING,
        ProjectLead = 122,
        ProjectManager = PROJECT_MANAGER,
        ProjectOwner = 123,
        ProjectRepresentative = 124,
        RegionalManager = 125,
        SubContractor = 126,
        TeamApprover = PROJECT_TEAM,
        TenderCommitteeMember = TENDER_COMMITEE_MEMBER,
        Vendor = 127,
        VendorAdmininstrator = VENDOR_TENDER_MANAGER,
        VendorManager = 128,
        VendorSalesManager = BID_SUBMISSION_APPROVER_SALESMANAGER,
        VendorUser = VENDOR_TECHNICAL_USER,
        Finance = AFE_APPROVER,
        Purchasing = PURCHASING_APPROVER,
        Team = PROJECT_TEAM
        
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
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		ASC = Ascending,
		ASCENDING = Ascending,
		Asc = Ascending,
		Ascend = Ascending,
		Asending = Ascending,
		DESC = Descending,
		Desc = Descending,
		Desending = Descending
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
		Completed = 5,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		ClosedNegotiation = Closed_Under_negotiation,
		Preparation = In_Preparation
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
		Canceled = 7,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		ARCHIVED = VendorArchive,
		ARCHIVED_RESTORED = 8,
		Active = Available,
		Awarded = 9,
		Cancelled = Canceled,
		Closed = 10,
		FINAL_RELEASED = 11,
		FillingOut = 12,
		Licensed = 13,
		Open = Available,
		Placed = 14,
		Priced = 15,
		READY = 16,
		RELEASED_AWAITING_FINAL_RELEASE_COMPLETE = (int)ApprovalStatus.Tender_open, // compared with the stored approval status: Project.HasAccess lets a vendor in once the tender is open
		Ready = READY,
		ReadyToClose = 18,
		Reserved = 19,
		STATUS_COMPLETE = Completed,
		STATUS_IN_PROGRESS = UnderConstruction,
		Specified = 20,
		TenderPreparation = Available,
		TenderSent = 22,
		Tendered = 23,
		Terminated_Bids_Under_Eval = 24,
		Unpriced = 25,
		Unspecified = 26,
		ArchiveWeb = 27,
		Archived = VendorArchive,
		Assigned = 28,
		AwardedSubProjectTender = 29,
		Construction = 30,
		Empty = 31,
		InNegotiations = Available,
		InProgress = 33,
		Inactive = 34,
		Live = 35,
		OPEN = Available,
		PUBLISHED = Available,
		PostAwardApproval = 37,
		PreAwardApproval = 38,
		Pricing = 39,
		Production = 40,
		Published = PUBLISHED,
		Read_Only = 41,
		Select = 42,
		Submitted = 43,
		System = 44,
		TSTemplateLibrary = 45,
		TSTemplateMaster = 46,
		Template = 47,
		Tendering = 48,
		UPCOMING = 49,
		Underway = 50,
		Updated = 51,
		WarrantyPeriod = 52,
		Work = 53,
		ePSTPENDING = 54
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
		Comparing = 13,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		AFTERAWARDEDVENDOR = 14,
		AdminView = 15,
		BACK_OFFICE = 16,
		BIDDING = 17,
		BROADCAST = 18,
		CompletedProject = 19,
		DataEntryBySite = 20,
		Default = 21,
		Edit = 22,
		Editor = 23,
		History = 24,
		MessageHistoryPreview = 25,
		Negotiate = 26,
		New = 27,
		None = 28,
		OneTinOwnerReview = 29,
		PREPARATION = 30,
		ProjectDetail = 31,
		ProjectICompareSubmit = 32,
		RESPONSE = 33,
		REVIEW = 34,
		REVIEWING = 35,
		RecommendedSparesOverview = 36,
		Review = REVIEW,
		SimpleProjectCompare = 37,
		SimpleVendorView = 38,
		StandardSubmission = 39,
		SubmitRespond = 40,
		VIEW_DOCUMENT = 41,
		VIEW_EVALUATION = 42,
		VIEW_INBOX = 43,
		VIEW_NEGOTIATE = 44,
		VIEW_TEAM_INBOX = 45,
		VIEW_WCCI = 46,
		VendorNegotiation = 47,
		ViewReport = 48,
		ViewRespond = 49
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
	BidSubmissionBranchManager =11,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		AFE = FinancialAFE,
		AssignActivityOpening = 12,
		Award = 13,
		Award_Approval = Awarding,
		BeforePublication = 14,
		Bid = 15,
		Bid2 = 16,
		BidAnalysisApproval = 17,
		BidAnalysisEvaluationApproval = 18,
		BidAwarding = PublicationTeamApproval,
		BidSubmission = 19,
		BidSubmissionBranchManagerApproval = BidSubmissionBranchManager,
		BidSubmissionZoneManagerApproval = 20,
		CloseProject = FinancialSupplementaryAFE,
		ClosedBidSubmission = Awarding,
		ContractAwardApproval = ContractAward,
		ContractingApproval = 23,
		Document = 24,
		ExecutiveBidSubmission = 25,
		Finance = FinancialAFE,
		Financial = PublicationPurchasing,
		INV = FinancialSupplementaryAFE, // GetApproverList: the supplementary AFE approval (ShowApproval, type 6) lists the AFE approvers
		MainDocumentApproval = Content,
		Moderation = FinancialAFE,
		OpenBidSubmission = BidOpening,
		Opening = PublicationPurchasing,
		Opening2 = BidOpening,
		PA = PublicationPurchasing,
		PaymentApproval = FinancialAFE,
		PaymentApprovalAfterContractAward = FinancialSupplementaryAFE,
		ProjectStartApproval = ProjectStart,
		PublicAnnouncement = PublicationPurchasing,
		Publication = 34,
		PurchaseOrder = PublicationTeamApproval,
		Quotation = PublicationPurchasing,
		Quote = PublicationTeamApproval,
		TA = PublicationTeamApproval,
		AFEAFPApproval = FinancialAFE,
		AFEApproval = FinancialAFE,
		AFESupp = FinancialSupplementaryAFE,
		AFESupplementaryApproval = FinancialSupplementaryAFE,
		AwardApproval = Awarding,
		AwardingVendor = Awarding,
		BidOpeningApproval = BidOpening,
		BidOpeningExternal = BidOpening,
		BidOpeningInternal = 39,
		BidSubmissionByBranchManager = BidSubmissionBranchManager,
		BidSubmissionBySalesManager = BidSubmissionSalesManager,
		ContentApproval = Content,
		PublicationApprovalPA = PublicationPurchasing,
		PublicationApprovalTA = PublicationTeamApproval,
		PublicationByProjectTeam = PublicationTeamApproval,
		PurchaseApproval = PublicationPurchasing,
		PurchasingApproval = PublicationPurchasing,
		PurchasingPublish = PublicationPurchasing,
		SupplementaryAFE = FinancialSupplementaryAFE,
		TeamApproval = PublicationTeamApproval,
		TeamPublish = PublicationTeamApproval,
		TechnicalApproval = PublicationTeamApproval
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
		Signed = 15,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		AFE_Approved = Awaiting_publication,
		APPROVAL_STATUS_ID = Undefined,
		AWARDED = Awarded,
		After_Results = 17,
		Approved = Tender_open, // Notify.SendReminder opens the tender below it (OpenProject acts on 5) and closes it at it (CloseProject acts on 6)
		Award = 19,
		Being_Amended = 20,
		BusinessCaseApproved = 21,
		Created = Tender_preparation,
		DB_AwardApproval = Tender_committee_approving_winning_bid,
		DB_Awarded = Awarded,
		DB_Client1Approval = Tender_published, // StatusManager.PublishProject sets it, OpenProject opens the tender from it
		DB_Closed = Tender_closed,
		DB_Negotiation = Bids_open_Evaluating_Negotiating,
		DB_Open = Tender_open,
		DB_PublicationApproval1 = Approval_in_process,
		DB_PublicationApproval2 = Awaiting_publication,
		DB_Submitted = Submitted,
		DB_SuppOverAFE = Supplementary_AFE_over_budget,
		DB_SuppWithinAFE = Supplementary_AFE_within_budget,
		FINAL = 22,
		In_Preparation = Tender_preparation,
		Negotiate = Bids_open_Evaluating_Negotiating,
		On_Reply = 24,
		On_Review = 25,
		Out_For_Review = 26,
		PROGRESS_AWARDED = Awarded,
		PROGRESS_BIDDING = Tender_open,
		PROGRESS_BIDDING_CLOSED = Tender_closed,
		PROGRESS_BID_REQUEST_DEFINITION = Tender_preparation,
		PROGRESS_CONTRACT_SIGNED = Signed,
		PROGRESS_EVALUATING = Bids_open_Evaluating_Negotiating,
		PROGRESS_IN_UPDATE = 27,
		PROGRESS_LOCKED = 28,
		PROGRESS_NEGOTIATING = 29,
		PROGRESS_PRE_STARTED = Approval_in_process,
		PROGRESS_STARTED = Started,
		PROGRESS_TENDERED = Tender_published,
		PendingBIDAccepted = 30,
		PendingPostBIDProcessing = 31,
		PostWarningApproved = Bids_open_Evaluating_Negotiating, // Response.Text: encrypted while the bids are sealed; CompleteBidOpeningApproval decrypts the texts as it opens them (8)
		ProjectApproved = 33,
		RFTApproved = 34,
		RFTEvaluationApproved = Bids_open_Evaluating_Negotiating,
		RFTPrepared = 36,
		RFTRequestClosed = 37,
		RFTRequestPosted = Tender_open, // vendors are invited and submit: GenerateDocument shows them the submission and add-response links
		RFTResponsePosted = Tender_closed,
		Received_Reply = 40,
		Rejected_Budget = Supplementary_AFE_over_budget, // Notify mails the over-budget supplementary AFE template for it, the within-budget one otherwise
		Reply_Complete = 42,
		Review_Complete = 43,
		SpecApproved = 44,
		SpecPosted = 45,
		SpecPrepared = 46,
		Status2_OpeningApproved = 47,
		Status3_AwardApproved = 48,
		TenderClosed = Tender_closed,
		TenderNotificationApproved = 49,
		TenderNotificationPreparationStarted = 50,
		TenderNotificationPrepared = 51,
		UnderConstruction = Tender_preparation,
		_APPROVED_UNDER_REVIEW = 52,
		APA = 53,
		ASSEMBLING_TEAM_FOR_REVISION = 54,
		ASSEMBLING_TEAM_NEW = 55,
		Active = Tender_open,
		ActiveTender = 57,
		AddVendors = 58,
		Addendum = 59,
		AnnouncedInvolvedRequirements = 60,
		Approval = 61,
		ApprovalOfInviteesAccepted = Tender_open,
		ApprovalOfInviteesAutoApproved = 63,
		ApprovalOfInviteesDone = Tender_committee_approving_winning_bid,
		ApprovalOfInviteesRejected = Tender_closed,
		ApprovalOfInviteesRequested = Tender_published, // VendorSelector lists every invited vendor while the bids are sealed (5-7), the bidders after opening (8-9), the awarded and unsuccessful ones after the award (10-12)
		ApprovedForPublish = Tender_open,
		ApprovedWOQualification = 68,
		Apr = Approval_in_process, // ProjectOverviewSummary's approval block: both approval phases
		AprAmd = AFE_in_process,
		Archived = 71,
		AssessingDetailed = Tender_open, // DocumentGenerator: the vendor selector and options from the open tender, when vendors answer
		AssessingFinal = Bids_open_Evaluating_Negotiating, // DocumentGenerator: the bids are sealed below it, so a buyer includes a vendor's submissions from the opening
		AwaitingBidAcceptance = 74,
		AwaitingConfirmation = 75,
		AwaitingDocumentApproval = 76,
		AwardApprovalProcess = Tender_committee_approving_winning_bid,
		Awardapproved = Awarded,
		AwardedTender = Awarded,
		AwardingVendor = Awarded, // ProjectStatusManager: contract dates and the supplementary AFE follow the award (CompleteAwardApproval stores 10)
		AwardingVendorApproval = Tender_committee_approving_winning_bid,
		BasicInfo = Tender_preparation, // ProjectSummaryChart.IsPreparation: the phases before publication, the overview's preparation block
		BeingConfigured = 81,
		BidAward = Tender_committee_approving_winning_bid,
		BidOpening = Bids_open_Evaluating_Negotiating,
		BidOpeningApproval = Tender_closed,
		BidOpeningApprovalProcess = Tender_closed,
		BidRequestApprovalAccepted = Awarded,
		BidRequestApprovalRejected = Supplementary_AFE_over_budget,
		BidRequestApprovalRequested = Supplementary_AFE_within_budget,
		BidReview = 89,
		BidReviewToBidAward = 90,
		Bidding = Tender_open,
		BiddingClosed = 92,
		BiddingComplete = 93,
		BudgetRequest = 94,
		CONTRACT_AWARDED = Awarded,
		Cancelled = 96,
		ChangedItems = Tender_open, // ProjectSummaryChart.IsPublished, with Published and Approved: published, open, closed, the overview's published block
		ChangedVendors = Tender_closed,
		Clarification = Bids_open_Evaluating_Negotiating,
		Clarifificaiton = Bids_open_Evaluating_Negotiating, // ProjectSummaryChart.IsNegotiation, with TimeUp: the overview's negotiating block
		CloseRequest = 101,
		Closed = Tender_closed,
		Closed1 = 102,
		Closed3 = 103,
		ClosedTender = Tender_closed,
		Closing = 104,
		Committed = 105,
		Complete = 106,
		Completed = 107,
		CompletedEvaluated = 108,
		CompletedInitiation = 109,
		Con = Awarded, // ProjectOverviewSummary counts a tender from it on as awarded (its contract phases follow)
		Contract = 111,
		ContractClaim = 112,
		ContractReceiveTimeRegistry = 113,
		Correspondence = AFE_in_process,
		CorrespondenceGenerated = Tender_published, // ShowCorrespondence: the buyer picks the vendor from publication on, as VendorSelector lists them
		Dadatbao = Tender_open,
		Dadonghomr = Tender_closed,
		Dadonghomr2 = 118,
		Dadonghoth = 119,
		Dadonghoth2 = 120,
		Dapheduyet = Bids_open_Evaluating_Negotiating,
		DeliveryDateReceived = 122,
		Descriptions = Approval_in_process,
		Discarded = 124,
		DocumentApproved = 125,
		Draft = 126,
		Draft_Revise = 127,
		DuringBidding = 128,
		Editing = 129,
		Evaluation = Bids_open_Evaluating_Negotiating, // ProjectStatusManager: evaluate, shortlist and pick the winner after the bids are opened (StartAwardApproval needs this phase)
		Exported = 131,
		FeeApproval = 132,
		FeeRequest = 133,
		Finalized = 134,
		InDelivery = 135,
		InProgress = 136,
		Initiation = 137,
		Inspection = 138,
		Invited = 139,
		LEVEL_THREE_INTERNAL_REVIEW_APPROVED = 140,
		LinkageBidPreparation = 141,
		LinkageCompleted = 142,
		LinkageContract = 143,
		LinkageFileCheck = 144,
		LinkageSendDocuments = 145,
		LinkageUploadFile = 146,
		Live = 147,
		MasterApproved = 148,
		NOIBA = 149,
		Neg = Bids_open_Evaluating_Negotiating, // ProjectOverviewSummary's negotiating block: the bids open, then the committee's approval of the winning bid
		NegAmd = Bids_open_Evaluating_Negotiating,
		NegExp = Tender_committee_approving_winning_bid,
		New = 153,
		NoApprovalNeeded = Bids_open_Evaluating_Negotiating,
		NoBidReceived = 155,
		NoBidReceived_LATE = 156,
		NoParticipationAcknowledged = 157,
		NotSubmitted = 158,
		OneTin = 159,
		OneTinar = 160,
		Open = Tender_open,
		Ordered = 161,
		PREPARING_DOCUMENT_FOR_REVIEW_FOR_REVISION = 162,
		PREPARING_DOCUMENT_FOR_REVIEW_NEW = 163,
		PREPARING_DOCUMENT_FOR_REVISION = 164,
		PUBLISHED = Tender_published,
		PartialTenderSubmitted = 165,
		PartialTenderSubmitted_LATE = 166,
		PartialTenderSubmitted_LATE_TPI = 167,
		Pending = 168,
		PendingApproval = 169,
		PendingEvaluation = Awarded,
		PendingSubmission = 171,
		Pre = Tender_preparation, // ProjectOverviewSummary's preparation block, with Rdy (ready for publication)
		PreApproved = 173,
		PreClosed1 = 174,
		PreClosed2 = 175,
		PreClosed3 = 176,
		PreClosed4 = 177,
		Preparation = Tender_preparation,
		Preparing = 178,
		PreviewResponse = 179,
		Priced = 180,
		ProjectAwarded_ClosedOut = 181,
		ProjectAwarded_ContractRecieved = 182,
		ProjectAwarded_LettersSent = 183,
		ProjectAwarded_MonitoringCompleted = 184,
		ProjectCompleted = 185,
		ProjectCompleted_ClosedOut = 186,
		ProjectCompleted_ContractRecieved = 187,
		ProjectCompleted_LettersSent = 188,
		ProjectCompleted_MonitoringCompleted = 189,
		Pub = Tender_published, // ProjectOverviewSummary's published block: published, open, closed (expired)
		PubAmd = Tender_open,
		PubExp = Tender_closed,
		PublishForVendor = Tender_committee_approving_winning_bid, // VendorProjectStatus shows the contract date once the award is known (10 on)
		Published = Tender_published,
		Purchaser_Awarded = 194,
		QuotationReceived = 195,
		READY_FOR_PUBLISH = 196,
		RFP = 197,
		RFT_APPROVED = RFTApproved,
		RFT_AWARD_RECOMMENDED = 198,
		RFT_VENDOR_ACCEPTANCE = 199,
		RFT_VendorSelection = 200,
		Rdy = Awaiting_publication,
		Ready = 202,
		ReadyForApproval = Tender_committee_approving_winning_bid,
		ReadyForTender = 204,
		ReadyToAward = 205,
		Reinitiated = 206,
		Rejected = 207,
		Released = 208,
		Reopened = Tender_open,
		Responsibilities = Awaiting_publication,
		Retracted = 211,
		Returned = 212,
		Review = 213,
		ReviewRequest = 214,
		Reviewing = Bids_open_Evaluating_Negotiating,
		Revision = 216,
		RevisionRequest = 217,
		SHORT_LISTED = 218,
		SHORT_LISTED_REVOKED = 219,
		SUBMITTED_FOR_REVIEW_FINALREVISION = 220,
		SUBMITTED_FOR_REVIEW_FOR_REVISION = Tender_open, // ShowDocument: the vendor's submissions are made and shown in its grid while the tender is open
		SUBMITTED_FOR_REVIEW_NEW = 222,
		Scored_Closed = 223,
		Scored_Open = 224,
		Scored_WaitClosed = 225,
		Scored_WaitOpen = 226,
		SendContract = 227,
		SendWTPDb = 228,
		SentToChief = Awaiting_publication,
		SentToSecChief = Approval_in_process,
		SentToSrEstimator = AFE_in_process,
		SentToSrSecEstimator = Tender_preparation, // ProjectOverviewSummary's four-phase preparation block: the phases before publication
		ShortListApprovalProcess = 233,
		SolutionResponsesReceived = 234,
		SolutionsAreDue = Tender_open, // HeadingDetails: the vendor submits while they are due, the buyer edits the heading before, and reads the selected vendor's correspondence
		Status10Awarded = Awarded,
		Status1OpenForEditing = Tender_preparation,
		Status4Advertisement = Awaiting_publication, // EditProject's save publishes from it (PublishProject acts on 4), opens from 5 and 7 (OpenProject), closes from 6 (CloseProject)
		Status5PreviewTendering = Tender_published,
		Status6Publication = Tender_open,
		Status7PreviewExhange = Tender_closed,
		Status8TenderOpened = Bids_open_Evaluating_Negotiating,
		Sub = Submitted,
		Submited = Submitted,
		TSPApproved = 244,
		TSPPendingAddressed = 245,
		TSPPendingApproval = 246,
		TSPPendingVendor = 247,
		TSPRejected = 248,
		TechApproved = Tender_closed,
		Technical = 250,
		Tender = 251,
		TenderOpen = Tender_open,
		TenderPreparation = Tender_preparation,
		TenderSubmitted = 252,
		TenderSubmitted_LATE = 253,
		TenderSubmitted_LATE_TPI = 254,
		Tendering = Tender_open,
		TimeUp = Tender_committee_approving_winning_bid,
		Tinar = 257,
		UnderApproval = 258,
		UnderPricingAnalysis = 259,
		Underway = Tender_published,
		Unpublished = 261,
		UploadFileCheck = 262,
		VENDOR_SUBMISSION_RECEIVED = 263,
		VendorApproved = 264,
		VendorBidNotify = 265,
		VendorBidReportProcecssing = 266,
		VendorReview = Tender_open, // DocumentPreview: the vendor edits and adds its responses in the generated document while the tender is open
		Vendor_Approval = 268,
		WCCI_PENDING = 269,
		WTPDbClaim = 270,
		WTPDbReceiveTimeRegister = 271,
		WaitingForOpening = Tender_published,
		WinnersNotified = 273,
		WinnersSelected = 274,
		WithDrawn = 275,
		Xuatban = Tender_published,
		awarded = Awarded,
		narrowsearch = 277,
		negotiating = 278,
		shortlisted = SHORT_LISTED,
		siteassess = 279,
		widesearch = 280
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
        ALL = 23,
        // Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
        AFEApproverRoles = ALL_FINANCIAL_APPROVERS,
        AddAdminRole = 24,
        AllUserRoles = ALL,
        AssignVendorClassificationProjectManager = SELECTED_UNIT_PROJECT_MANAGER_ROLES,
        AwardApproverRoles = WINNING_BID_APPROVERS,
        BidOpeningApprovalRoles = OPENING_APPROVERS,
        BidSubmissionBranchManagerRoles = BID_SUBMISSION_APPROVERS_BRANCHMANAGER,
        BidSubmissionZoneManagerRoles = 25,
        ByProject = 26,
        ByProjectAndVendor = 27,
        ClosingNotification = AdminProject | ClientProject, // Notify mails the tender's closed and opened notices to the project team (the vendor summary is the buyer's)
        ContractAwardApproverRoles = CONTRACT_AWARD_APPROVERS,
        InternalRoles = INTERNAL_USER_ROLES,
        MainDocumentContentApprovalRoles = CONTENT_APPROVERS,
        NextAFEApproverRole = NEXT_FINANCIAL_APPROVER,
        OnlyVendors = EXTERNAL_ROLES,
        ProjectManagerRoles = PROJECT_MANAGER_ROLES,
        ProjectTeam = CORRESPONDENCE_TEAM,
        ProjectTeams = CORRESPONDENCE_TEAM,
        PublicationApproverRoles = 29,
        TeamApprovalRoles = ALL_TEAM_APPROVER,
        TenderClassificationRoles = TENDER_COMMITTEE_ROLES,
        VendorRoles = EXTERNAL_ROLES,
        VendorRolesByLoggedInUser = EXTERNAL_ROLES_BY_LOGGED_IN_USER,
        byAFEBypass = 30,
        AccessOnlyForCurrentUser = 31,
        // Link kinds of a project, combined as flags (the notification service asks for several kinds at once).
        AdminProject = 1024,
        All = ALL,
        AllUsers = ALL,
        BuilderAndVendor = 33,
        ClientProject = 2048,
        DefaultByProject = 35,
        EvaluatorProject = 4096,
        Initiator = AdminProject,
        Internal = INTERNAL_USER_ROLES,
        Participant = VendorProject,
        Responsible = ClientProject,
        Vendor = EXTERNAL_ROLES,
        VendorOnly = EXTERNAL_ROLES,
        VendorProject = 8192,
        VendorRolesByProject = 41,
        VendorRolesForBLUnit = 42,
        VendorUser = 43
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
		ALL = 16,
		// Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
		Canceled = CANCELED,
		Deferred = DEFERRED,
		INITIALIZE_AWARDED_PROJECTS = AWARDED_PROJECTS,
		Projects = PROJECTS,
		ProjectsAwarded = AWARDED_PROJECTS,
		PublishApproval = PUBLISHING_PROJECTS,
		Reports = 17,
		Templates = TEMPLATES,
		ForBid = 18,
		ForBidOrEvaluation = 19,
		ShowClosed = 20
	}

	#endregion


	#endregion

}
