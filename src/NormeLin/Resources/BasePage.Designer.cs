namespace Resources {
    using System.Reflection;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "10.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class BasePage {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal BasePage() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.BasePage", global::System.Reflection.Assembly.Load("App_GlobalResources"));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AcceptAndNegotiate {
            get {
                return ResourceManager.GetString("AcceptAndNegotiate", resourceCulture);
            }
        }
        
        internal static string Accepted {
            get {
                return ResourceManager.GetString("Accepted", resourceCulture);
            }
        }
        
        internal static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        internal static string AFE {
            get {
                return ResourceManager.GetString("AFE", resourceCulture);
            }
        }
        
        internal static string AFEProgress {
            get {
                return ResourceManager.GetString("AFEProgress", resourceCulture);
            }
        }

        internal static string AFEStatusAFEByPassed {
            get {
                return ResourceManager.GetString("AFEStatusAFEByPassed", resourceCulture);
            }
        }

        internal static string AFEStatus_AFEByPassed {
            get {
                return ResourceManager.GetString("AFEStatus.AFEByPassed", resourceCulture);
            }
        }

        internal static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        internal static string All_General {
            get {
                return ResourceManager.GetString("All_General", resourceCulture);
            }
        }

        internal static string ApprovalProgess_No {
            get {
                return ResourceManager.GetString("ApprovalProgess.No", resourceCulture);
            }
        }

        internal static string ApprovalProgess_Yes {
            get {
                return ResourceManager.GetString("ApprovalProgess.Yes", resourceCulture);
            }
        }

        internal static string ApprovalSubmission {
            get {
                return ResourceManager.GetString("ApprovalSubmission", resourceCulture);
            }
        }

        internal static string Attachment_Duplicate {
            get {
                return ResourceManager.GetString("Attachment.Duplicate", resourceCulture);
            }
        }

        internal static string AttchmentGroup_NotRemove {
            get {
                return ResourceManager.GetString("AttchmentGroup.NotRemove", resourceCulture);
            }
        }

        internal static string AttchmentLibrary_CouldNotAdd {
            get {
                return ResourceManager.GetString("AttchmentLibrary.CouldNotAdd", resourceCulture);
            }
        }

        internal static string Available {
            get {
                return ResourceManager.GetString("Available", resourceCulture);
            }
        }

        internal static string AwaitingPublication {
            get {
                return ResourceManager.GetString("AwaitingPublication", resourceCulture);
            }
        }

        internal static string Awarded {
            get {
                return ResourceManager.GetString("Awarded", resourceCulture);
            }
        }

        internal static string BidOpen {
            get {
                return ResourceManager.GetString("BidOpen", resourceCulture);
            }
        }

        internal static string Category_New {
            get {
                return ResourceManager.GetString("Category.New", resourceCulture);
            }
        }

        internal static string ChangeProjectCurrency {
            get {
                return ResourceManager.GetString("ChangeProjectCurrency", resourceCulture);
            }
        }

        internal static string ChangeStatus {
            get {
                return ResourceManager.GetString("ChangeStatus", resourceCulture);
            }
        }

        internal static string Classes_Error {
            get {
                return ResourceManager.GetString("Classes.Error", resourceCulture);
            }
        }

        internal static string Class_New {
            get {
                return ResourceManager.GetString("Class.New", resourceCulture);
            }
        }

        internal static string CommercialBid {
            get {
                return ResourceManager.GetString("CommercialBid", resourceCulture);
            }
        }
        
        internal static string Commodity_New {
            get {
                return ResourceManager.GetString("Commodity.New", resourceCulture);
            }
        }

        internal static string CompareTender {
            get {
                return ResourceManager.GetString("CompareTender", resourceCulture);
            }
        }

        internal static string COMPLIANCE0 {
            get {
                return ResourceManager.GetString("COMPLIANCE0", resourceCulture);
            }
        }

        internal static string COMPLIANCE1 {
            get {
                return ResourceManager.GetString("COMPLIANCE1", resourceCulture);
            }
        }

        internal static string COMPLIANCE2 {
            get {
                return ResourceManager.GetString("COMPLIANCE2", resourceCulture);
            }
        }

        internal static string ConsumableSpare {
            get {
                return ResourceManager.GetString("ConsumableSpare", resourceCulture);
            }
        }

        internal static string Correspond_DataUnavailable {
            get {
                return ResourceManager.GetString("Correspond.DataUnavailable", resourceCulture);
            }
        }

        internal static string Correspond_Unavailable {
            get {
                return ResourceManager.GetString("Correspond.Unavailable", resourceCulture);
            }
        }

        internal static string CouldNotRemoveEquipment {
            get {
                return ResourceManager.GetString("CouldNotRemoveEquipment", resourceCulture);
            }
        }

        internal static string CreateAFEBugget {
            get {
                return ResourceManager.GetString("CreateAFEBugget", resourceCulture);
            }
        }

        internal static string CreateAfeOverBudget {
            get {
                return ResourceManager.GetString("CreateAfeOverBudget", resourceCulture);
            }
        }

        internal static string Currency_New {
            get {
                return ResourceManager.GetString("Currency.New", resourceCulture);
            }
        }

        internal static string day {
            get {
                return ResourceManager.GetString("day", resourceCulture);
            }
        }

        internal static string days {
            get {
                return ResourceManager.GetString("days", resourceCulture);
            }
        }

        internal static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }

        internal static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }

        internal static string DeleteItem {
            get {
                return ResourceManager.GetString("DeleteItem", resourceCulture);
            }
        }
        
        internal static string DocumentEx_AttachmentAmount {
            get {
                return ResourceManager.GetString("DocumentEx.AttachmentAmount", resourceCulture);
            }
        }
        
        internal static string DocumentEx_AttachmentNotMatch {
            get {
                return ResourceManager.GetString("DocumentEx.AttachmentNotMatch", resourceCulture);
            }
        }

        internal static string DocumentEx_HeadingName {
            get {
                return ResourceManager.GetString("DocumentEx.HeadingName", resourceCulture);
            }
        }
        
        internal static string DocumentEx_NoDiff {
            get {
                return ResourceManager.GetString("DocumentEx.NoDiff", resourceCulture);
            }
        }

        internal static string DocumentEx_NotMatch {
            get {
                return ResourceManager.GetString("DocumentEx.NotMatch", resourceCulture);
            }
        }

        internal static string DocumentEx_ParagraphDetail {
            get {
                return ResourceManager.GetString("DocumentEx.ParagraphDetail", resourceCulture);
            }
        }
        
        internal static string DocumentEx_ParagraphDetailAmount {
            get {
                return ResourceManager.GetString("DocumentEx.ParagraphDetailAmount", resourceCulture);
            }
        }
        
        internal static string DocumentEx_ParagrapuAmount {
            get {
                return ResourceManager.GetString("DocumentEx.ParagrapuAmount", resourceCulture);
            }
        }
        
        internal static string Document_New {
            get {
                return ResourceManager.GetString("Document.New", resourceCulture);
            }
        }

        internal static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }

        internal static string EditApprovalOption {
            get {
                return ResourceManager.GetString("EditApprovalOption", resourceCulture);
            }
        }

        internal static string EditCategory {
            get {
                return ResourceManager.GetString("EditCategory", resourceCulture);
            }
        }

        internal static string EditContractID {
            get {
                return ResourceManager.GetString("EditContractID", resourceCulture);
            }
        }

        internal static string EditCurrency {
            get {
                return ResourceManager.GetString("EditCurrency", resourceCulture);
            }
        }

        internal static string EditDepartment {
            get {
                return ResourceManager.GetString("EditDepartment", resourceCulture);
            }
        }

        internal static string EditDescription {
            get {
                return ResourceManager.GetString("EditDescription", resourceCulture);
            }
        }

        internal static string EditDisclosureOption {
            get {
                return ResourceManager.GetString("EditDisclosureOption", resourceCulture);
            }
        }

        internal static string EditDiscount {
            get {
                return ResourceManager.GetString("EditDiscount", resourceCulture);
            }
        }

        internal static string EditEstimateCost {
            get {
                return ResourceManager.GetString("EditEstimateCost", resourceCulture);
            }
        }

        internal static string EditItem {
            get {
                return ResourceManager.GetString("EditItem", resourceCulture);
            }
        }

        internal static string EditItemPrice {
            get {
                return ResourceManager.GetString("EditItemPrice", resourceCulture);
            }
        }

        internal static string EditItemType {
            get {
                return ResourceManager.GetString("EditItemType", resourceCulture);
            }
        }

        internal static string EditName {
            get {
                return ResourceManager.GetString("EditName", resourceCulture);
            }
        }
        
        internal static string EditParticipation {
            get {
                return ResourceManager.GetString("EditParticipation", resourceCulture);
            }
        }

        internal static string EditTemplateLanguage {
            get {
                return ResourceManager.GetString("EditTemplateLanguage", resourceCulture);
            }
        }

        internal static string EditUserOption {
            get {
                return ResourceManager.GetString("EditUserOption", resourceCulture);
            }
        }

        internal static string EditVendorSubmisison {
            get {
                return ResourceManager.GetString("EditVendorSubmisison", resourceCulture);
            }
        }

        internal static string EditWorkFlow {
            get {
                return ResourceManager.GetString("EditWorkFlow", resourceCulture);
            }
        }
        
        internal static string Equipment_New {
            get {
                return ResourceManager.GetString("Equipment.New", resourceCulture);
            }
        }
        
        internal static string ErrorExistingSubProject {
            get {
                return ResourceManager.GetString("ErrorExistingSubProject", resourceCulture);
            }
        }
        
        internal static string ErrorHasSubProjects {
            get {
                return ResourceManager.GetString("ErrorHasSubProjects", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidLinkType {
            get {
                return ResourceManager.GetString("ErrorInvalidLinkType", resourceCulture);
            }
        }
        
        internal static string ErrorOnlyUnderConstruction {
            get {
                return ResourceManager.GetString("ErrorOnlyUnderConstruction", resourceCulture);
            }
        }

        internal static string Error_AttachmentsMissing {
            get {
                return ResourceManager.GetString("Error.AttachmentsMissing", resourceCulture);
            }
        }

        internal static string Error_BidPricingCompleted {
            get {
                return ResourceManager.GetString("Error.BidPricingCompleted", resourceCulture);
            }
        }

        internal static string Error_ComsDate {
            get {
                return ResourceManager.GetString("Error.ComsDate", resourceCulture);
            }
        }

        internal static string Error_CorrespondenceDone {
            get {
                return ResourceManager.GetString("Error.CorrespondenceDone", resourceCulture);
            }
        }

        internal static string Error_DeliveryDate {
            get {
                return ResourceManager.GetString("Error.DeliveryDate", resourceCulture);
            }
        }

        internal static string Error_DeliveryFailure {
            get {
                return ResourceManager.GetString("Error.DeliveryFailure", resourceCulture);
            }
        }

        internal static string Error_DeliveryImminent {
            get {
                return ResourceManager.GetString("Error.DeliveryImminent", resourceCulture);
            }
        }

        internal static string Error_ExclusionAccepted {
            get {
                return ResourceManager.GetString("Error.ExclusionAccepted", resourceCulture);
            }
        }

        internal static string Error_HasAttachments {
            get {
                return ResourceManager.GetString("Error.HasAttachments", resourceCulture);
            }
        }

        internal static string Error_HasContent {
            get {
                return ResourceManager.GetString("Error.HasContent", resourceCulture);
            }
        }

        internal static string Error_HasCorrespondence {
            get {
                return ResourceManager.GetString("Error.HasCorrespondence", resourceCulture);
            }
        }

        internal static string Error_InspectionCorrespondence {
            get {
                return ResourceManager.GetString("Error.InspectionCorrespondence", resourceCulture);
            }
        }

        internal static string Error_InspectionPublished {
            get {
                return ResourceManager.GetString("Error.InspectionPublished", resourceCulture);
            }
        }

        internal static string Error_MustSubmit {
            get {
                return ResourceManager.GetString("Error.MustSubmit", resourceCulture);
            }
        }

        internal static string Error_NoSubmission {
            get {
                return ResourceManager.GetString("Error.NoSubmission", resourceCulture);
            }
        }

        internal static string Error_OptionAccepted {
            get {
                return ResourceManager.GetString("Error.OptionAccepted", resourceCulture);
            }
        }

        internal static string Error_ParagraphAvailable {
            get {
                return ResourceManager.GetString("Error.ParagraphAvailable", resourceCulture);
            }
        }

        internal static string Error_ParagraphEditable {
            get {
                return ResourceManager.GetString("Error.ParagraphEditable", resourceCulture);
            }
        }

        internal static string Error_ParagraphEditableNoHistory {
            get {
                return ResourceManager.GetString("Error.ParagraphEditableNoHistory", resourceCulture);
            }
        }

        internal static string Error_ParagraphEdited {
            get {
                return ResourceManager.GetString("Error.ParagraphEdited", resourceCulture);
            }
        }

        internal static string Error_ParagraphSelected {
            get {
                return ResourceManager.GetString("Error.ParagraphSelected", resourceCulture);
            }
        }

        internal static string Error_PartLinked {
            get {
                return ResourceManager.GetString("Error.PartLinked", resourceCulture);
            }
        }

        internal static string Error_PriceEntered {
            get {
                return ResourceManager.GetString("Error.PriceEntered", resourceCulture);
            }
        }

        internal static string Error_RevisionAccepted {
            get {
                return ResourceManager.GetString("Error.RevisionAccepted", resourceCulture);
            }
        }

        internal static string Error_ScoringCompleted {
            get {
                return ResourceManager.GetString("Error.ScoringCompleted", resourceCulture);
            }
        }

        internal static string Error_SparesInput {
            get {
                return ResourceManager.GetString("Error.SparesInput", resourceCulture);
            }
        }

        internal static string Error_TranslationDone {
            get {
                return ResourceManager.GetString("Error.TranslationDone", resourceCulture);
            }
        }

        internal static string Error_UnitsEntered {
            get {
                return ResourceManager.GetString("Error.UnitsEntered", resourceCulture);
            }
        }

        internal static string ForceLogout {
            get {
                return ResourceManager.GetString("ForceLogout", resourceCulture);
            }
        }

        internal static string FREQUENCYTYPE1 {
            get {
                return ResourceManager.GetString("FREQUENCYTYPE1", resourceCulture);
            }
        }

        internal static string FREQUENCYTYPE2 {
            get {
                return ResourceManager.GetString("FREQUENCYTYPE2", resourceCulture);
            }
        }

        internal static string FREQUENCYTYPE3 {
            get {
                return ResourceManager.GetString("FREQUENCYTYPE3", resourceCulture);
            }
        }

        internal static string FREQUENCYTYPE4 {
            get {
                return ResourceManager.GetString("FREQUENCYTYPE4", resourceCulture);
            }
        }

        internal static string FREQUENCYTYPE5 {
            get {
                return ResourceManager.GetString("FREQUENCYTYPE5", resourceCulture);
            }
        }

        internal static string FREQUENCYTYPE6 {
            get {
                return ResourceManager.GetString("FREQUENCYTYPE6", resourceCulture);
            }
        }

        internal static string Frequency_New {
            get {
                return ResourceManager.GetString("Frequency.New", resourceCulture);
            }
        }

        internal static string FunctionNameNotAvailable {
            get {
                return ResourceManager.GetString("FunctionNameNotAvailable", resourceCulture);
            }
        }

        internal static string FunctionRole_ManageTPI {
            get {
                return ResourceManager.GetString("FunctionRole.ManageTPI", resourceCulture);
            }
        }
        
        internal static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        internal static string GenerateDoc {
            get {
                return ResourceManager.GetString("GenerateDoc", resourceCulture);
            }
        }

        internal static string GenerateDocument {
            get {
                return ResourceManager.GetString("GenerateDocument", resourceCulture);
            }
        }

        internal static string GroupManager_Error {
            get {
                return ResourceManager.GetString("GroupManager.Error", resourceCulture);
            }
        }

        internal static string HEADINGSELECTION1 {
            get {
                return ResourceManager.GetString("HEADINGSELECTION1", resourceCulture);
            }
        }

        internal static string HEADINGSELECTION2 {
            get {
                return ResourceManager.GetString("HEADINGSELECTION2", resourceCulture);
            }
        }

        internal static string HEADINGSELECTION3 {
            get {
                return ResourceManager.GetString("HEADINGSELECTION3", resourceCulture);
            }
        }
        
        internal static string Heading_New {
            get {
                return ResourceManager.GetString("Heading.New", resourceCulture);
            }
        }
        
        internal static string Heading_NotAllowDelete {
            get {
                return ResourceManager.GetString("Heading.NotAllowDelete", resourceCulture);
            }
        }

        internal static string HelpText {
            get {
                return ResourceManager.GetString("HelpText", resourceCulture);
            }
        }

        internal static string Hidden {
            get {
                return ResourceManager.GetString("Hidden", resourceCulture);
            }
        }

        internal static string IncompleteResponses {
            get {
                return ResourceManager.GetString("IncompleteResponses", resourceCulture);
            }
        }

        internal static string Inspection {
            get {
                return ResourceManager.GetString("Inspection", resourceCulture);
            }
        }
        
        internal static string InspectionProtocol_New {
            get {
                return ResourceManager.GetString("InspectionProtocol.New", resourceCulture);
            }
        }

        internal static string InspectionType_New {
            get {
                return ResourceManager.GetString("InspectionType.New", resourceCulture);
            }
        }

        internal static string ItemData {
            get {
                return ResourceManager.GetString("ItemData", resourceCulture);
            }
        }
        
        internal static string ItemType_New {
            get {
                return ResourceManager.GetString("ItemType.New", resourceCulture);
            }
        }

        internal static string Langeuage_UNDEFINED {
            get {
                return ResourceManager.GetString("Langeuage.UNDEFINED", resourceCulture);
            }
        }

        internal static string Language_New {
            get {
                return ResourceManager.GetString("Language.New", resourceCulture);
            }
        }
        
        internal static string Links_New {
            get {
                return ResourceManager.GetString("Links.New", resourceCulture);
            }
        }

        internal static string Links_NewText {
            get {
                return ResourceManager.GetString("Links.NewText", resourceCulture);
            }
        }

        internal static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }

        internal static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }

        internal static string MakeTemplateAvailable {
            get {
                return ResourceManager.GetString("MakeTemplateAvailable", resourceCulture);
            }
        }

        internal static string ManageAFE {
            get {
                return ResourceManager.GetString("ManageAFE", resourceCulture);
            }
        }

        internal static string ManageExternalUserRoles {
            get {
                return ResourceManager.GetString("ManageExternalUserRoles", resourceCulture);
            }
        }

        internal static string ManageInspection {
            get {
                return ResourceManager.GetString("ManageInspection", resourceCulture);
            }
        }

        internal static string ManageInternalUserRoles {
            get {
                return ResourceManager.GetString("ManageInternalUserRoles", resourceCulture);
            }
        }

        internal static string ManageUser {
            get {
                return ResourceManager.GetString("ManageUser", resourceCulture);
            }
        }

        internal static string Negotiation {
            get {
                return ResourceManager.GetString("Negotiation", resourceCulture);
            }
        }

        internal static string NegotiationHistory {
            get {
                return ResourceManager.GetString("NegotiationHistory", resourceCulture);
            }
        }
        
        internal static string NegProgress {
            get {
                return ResourceManager.GetString("NegProgress", resourceCulture);
            }
        }
        
        internal static string NewCostEquipment {
            get {
                return ResourceManager.GetString("NewCostEquipment", resourceCulture);
            }
        }

        internal static string NewCostItem {
            get {
                return ResourceManager.GetString("NewCostItem", resourceCulture);
            }
        }

        internal static string NewDocumentType {
            get {
                return ResourceManager.GetString("NewDocumentType", resourceCulture);
            }
        }

        internal static string NewItemParameter {
            get {
                return ResourceManager.GetString("NewItemParameter", resourceCulture);
            }
        }

        internal static string NewLocation {
            get {
                return ResourceManager.GetString("NewLocation", resourceCulture);
            }
        }
        
        internal static string NewTrade {
            get {
                return ResourceManager.GetString("NewTrade", resourceCulture);
            }
        }
        
        internal static string NewUOM {
            get {
                return ResourceManager.GetString("NewUOM", resourceCulture);
            }
        }
        
        internal static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        internal static string NoiSpecRef {
            get {
                return ResourceManager.GetString("NoiSpecRef", resourceCulture);
            }
        }

        internal static string NonCompliance {
            get {
                return ResourceManager.GetString("NonCompliance", resourceCulture);
            }
        }
        
        internal static string NonCompliantItem {
            get {
                return ResourceManager.GetString("NonCompliantItem", resourceCulture);
            }
        }
        
        internal static string NoPermissionToViewItem {
            get {
                return ResourceManager.GetString("NoPermissionToViewItem", resourceCulture);
            }
        }

        internal static string NoSubmission {
            get {
                return ResourceManager.GetString("NoSubmission", resourceCulture);
            }
        }

        internal static string NotApplicable {
            get {
                return ResourceManager.GetString("NotApplicable", resourceCulture);
            }
        }

        internal static string NotSubmitted {
            get {
                return ResourceManager.GetString("NotSubmitted", resourceCulture);
            }
        }

        internal static string ObtainAFE {
            get {
                return ResourceManager.GetString("ObtainAFE", resourceCulture);
            }
        }

        internal static string OpenBids {
            get {
                return ResourceManager.GetString("OpenBids", resourceCulture);
            }
        }

        internal static string Option {
            get {
                return ResourceManager.GetString("Option", resourceCulture);
            }
        }

        internal static string Overview {
            get {
                return ResourceManager.GetString("Overview", resourceCulture);
            }
        }

        internal static string Panel_New {
            get {
                return ResourceManager.GetString("Panel.New", resourceCulture);
            }
        }
        
        internal static string ParagraphDetail_New {
            get {
                return ResourceManager.GetString("ParagraphDetail.New", resourceCulture);
            }
        }
        
        internal static string ParagraphDetail_ThereAreAlready {
            get {
                return ResourceManager.GetString("ParagraphDetail.ThereAreAlready", resourceCulture);
            }
        }
        
        internal static string ParagraphGroup_New {
            get {
                return ResourceManager.GetString("ParagraphGroup.New", resourceCulture);
            }
        }
        
        internal static string ParagraphGroup_NotRemove {
            get {
                return ResourceManager.GetString("ParagraphGroup.NotRemove", resourceCulture);
            }
        }
        
        internal static string ParagraphHeadingLink_Duplicated {
            get {
                return ResourceManager.GetString("ParagraphHeadingLink.Duplicated", resourceCulture);
            }
        }
        
        internal static string PARAGRAPHSTATUS1 {
            get {
                return ResourceManager.GetString("PARAGRAPHSTATUS1", resourceCulture);
            }
        }
        
        internal static string PARAGRAPHSTATUS2 {
            get {
                return ResourceManager.GetString("PARAGRAPHSTATUS2", resourceCulture);
            }
        }
        
        internal static string PARAGRAPHSTATUS3 {
            get {
                return ResourceManager.GetString("PARAGRAPHSTATUS3", resourceCulture);
            }
        }
        
        internal static string ParagraphType_New {
            get {
                return ResourceManager.GetString("ParagraphType.New", resourceCulture);
            }
        }
        
        internal static string Paragraph_CopyError {
            get {
                return ResourceManager.GetString("Paragraph.CopyError", resourceCulture);
            }
        }
        
        internal static string Paragraph_New {
            get {
                return ResourceManager.GetString("Paragraph.New", resourceCulture);
            }
        }

        internal static string Paragraph_RemoveInUse {
            get {
                return ResourceManager.GetString("Paragraph.RemoveInUse", resourceCulture);
            }
        }

        internal static string PartStructure {
            get {
                return ResourceManager.GetString("PartStructure", resourceCulture);
            }
        }

        internal static string Pricing {
            get {
                return ResourceManager.GetString("Pricing", resourceCulture);
            }
        }

        internal static string ProjectBypassed {
            get {
                return ResourceManager.GetString("ProjectBypassed", resourceCulture);
            }
        }

        internal static string ProjectBypassed1 {
            get {
                return ResourceManager.GetString("ProjectBypassed1", resourceCulture);
            }
        }

        internal static string ProjectCompleted {
            get {
                return ResourceManager.GetString("ProjectCompleted", resourceCulture);
            }
        }

        internal static string ProjectCompleted1 {
            get {
                return ResourceManager.GetString("ProjectCompleted1", resourceCulture);
            }
        }

        internal static string ProjectInProcess {
            get {
                return ResourceManager.GetString("ProjectInProcess", resourceCulture);
            }
        }

        internal static string ProjectInProcess1 {
            get {
                return ResourceManager.GetString("ProjectInProcess1", resourceCulture);
            }
        }

        internal static string ProjectNotReturned {
            get {
                return ResourceManager.GetString("ProjectNotReturned", resourceCulture);
            }
        }

        internal static string ProjectNotReturned1 {
            get {
                return ResourceManager.GetString("ProjectNotReturned1", resourceCulture);
            }
        }

        internal static string ProjectStatusType_Available {
            get {
                return ResourceManager.GetString("ProjectStatusType.Available", resourceCulture);
            }
        }

        internal static string ProjectStatusType_Canceled {
            get {
                return ResourceManager.GetString("ProjectStatusType.Canceled", resourceCulture);
            }
        }

        internal static string ProjectStatusType_Completed {
            get {
                return ResourceManager.GetString("ProjectStatusType.Completed", resourceCulture);
            }
        }

        internal static string ProjectStatusType_Deferred {
            get {
                return ResourceManager.GetString("ProjectStatusType.Deferred", resourceCulture);
            }
        }

        internal static string ProjectStatusType_Deleted {
            get {
                return ResourceManager.GetString("ProjectStatusType.Deleted", resourceCulture);
            }
        }

        internal static string ProjectStatusType_UnderConstruction {
            get {
                return ResourceManager.GetString("ProjectStatusType.UnderConstruction", resourceCulture);
            }
        }

        internal static string ProjectStatusType_VendorArchive {
            get {
                return ResourceManager.GetString("ProjectStatusType.VendorArchive", resourceCulture);
            }
        }
        
        internal static string ProjectStatusUndefined {
            get {
                return ResourceManager.GetString("ProjectStatusUndefined", resourceCulture);
            }
        }

        internal static string ProjectStatusUndefined1 {
            get {
                return ResourceManager.GetString("ProjectStatusUndefined1", resourceCulture);
            }
        }
        
        internal static string Project_AcceptByCustomer {
            get {
                return ResourceManager.GetString("Project.AcceptByCustomer", resourceCulture);
            }
        }

        internal static string Project_AcceptedSubmission {
            get {
                return ResourceManager.GetString("Project.AcceptedSubmission", resourceCulture);
            }
        }

        internal static string Project_AcceptVendor {
            get {
                return ResourceManager.GetString("Project.AcceptVendor", resourceCulture);
            }
        }

        internal static string Project_Agreed {
            get {
                return ResourceManager.GetString("Project.Agreed", resourceCulture);
            }
        }

        internal static string Project_AndThirdPartyInspector {
            get {
                return ResourceManager.GetString("Project.AndThirdPartyInspector", resourceCulture);
            }
        }

        internal static string Project_AwardedVendor {
            get {
                return ResourceManager.GetString("Project.AwardedVendor", resourceCulture);
            }
        }
        
        internal static string Project_BidSubmitted {
            get {
                return ResourceManager.GetString("Project.BidSubmitted", resourceCulture);
            }
        }

        internal static string Project_Bypassed {
            get {
                return ResourceManager.GetString("Project.Bypassed", resourceCulture);
            }
        }
        
        internal static string Project_CommissionLate {
            get {
                return ResourceManager.GetString("Project.CommissionLate", resourceCulture);
            }
        }
        
        internal static string Project_CommissionOnTime {
            get {
                return ResourceManager.GetString("Project.CommissionOnTime", resourceCulture);
            }
        }
        
        internal static string Project_Completed {
            get {
                return ResourceManager.GetString("Project.Completed", resourceCulture);
            }
        }
        
        internal static string Project_Completedfullycompliant {
            get {
                return ResourceManager.GetString("Project.Completedfullycompliant", resourceCulture);
            }
        }
        
        internal static string Project_Completednocompliancespecified {
            get {
                return ResourceManager.GetString("Project.Completednocompliancespecified", resourceCulture);
            }
        }
        
        internal static string Project_Completednon_compliant {
            get {
                return ResourceManager.GetString("Project.Completednon-compliant", resourceCulture);
            }
        }
        
        internal static string Project_Compliant {
            get {
                return ResourceManager.GetString("Project.Compliant", resourceCulture);
            }
        }
        
        internal static string Project_DateOrDaysAfterAwarding {
            get {
                return ResourceManager.GetString("Project.DateOrDaysAfterAwarding", resourceCulture);
            }
        }
        
        internal static string Project_DaysAfterAwarding {
            get {
                return ResourceManager.GetString("Project.DaysAfterAwarding", resourceCulture);
            }
        }
        
        internal static string Project_DelLate {
            get {
                return ResourceManager.GetString("Project.DelLate", resourceCulture);
            }
        }
        
        internal static string Project_DelOnTime {
            get {
                return ResourceManager.GetString("Project.DelOnTime", resourceCulture);
            }
        }

        internal static string Project_FullyComplaint {
            get {
                return ResourceManager.GetString("Project.FullyComplaint", resourceCulture);
            }
        }

        internal static string Project_Future {
            get {
                return ResourceManager.GetString("Project.Future", resourceCulture);
            }
        }

        internal static string Project_Imminent {
            get {
                return ResourceManager.GetString("Project.Imminent", resourceCulture);
            }
        }

        internal static string Project_Incompletesubmissions {
            get {
                return ResourceManager.GetString("Project.Incompletesubmissions", resourceCulture);
            }
        }

        internal static string Project_InProgress {
            get {
                return ResourceManager.GetString("Project.InProgress", resourceCulture);
            }
        }
        
        internal static string Project_Negotiating {
            get {
                return ResourceManager.GetString("Project.Negotiating", resourceCulture);
            }
        }
        
        internal static string Project_NewItem {
            get {
                return ResourceManager.GetString("Project.NewItem", resourceCulture);
            }
        }
        
        internal static string Project_NoBidSubmitted {
            get {
                return ResourceManager.GetString("Project.NoBidSubmitted", resourceCulture);
            }
        }
        
        internal static string Project_NoCompliantSpecified {
            get {
                return ResourceManager.GetString("Project.NoCompliantSpecified", resourceCulture);
            }
        }

        internal static string Project_NonCompliant {
            get {
                return ResourceManager.GetString("Project.NonCompliant", resourceCulture);
            }
        }
        
        internal static string Project_NonCompliantSubmission {
            get {
                return ResourceManager.GetString("Project.NonCompliantSubmission", resourceCulture);
            }
        }
        
        internal static string Project_NoSubmission {
            get {
                return ResourceManager.GetString("Project.NoSubmission", resourceCulture);
            }
        }
        
        internal static string Project_NotFoundApproval {
            get {
                return ResourceManager.GetString("Project.NotFoundApproval", resourceCulture);
            }
        }
        
        internal static string Project_NotStarted {
            get {
                return ResourceManager.GetString("Project.NotStarted", resourceCulture);
            }
        }
        
        internal static string Project_Open {
            get {
                return ResourceManager.GetString("Project.Open", resourceCulture);
            }
        }
        
        internal static string Project_OutStanding {
            get {
                return ResourceManager.GetString("Project.OutStanding", resourceCulture);
            }
        }
        
        internal static string Project_OutStandingLate {
            get {
                return ResourceManager.GetString("Project.OutStandingLate", resourceCulture);
            }
        }

        internal static string Project_Overdue {
            get {
                return ResourceManager.GetString("Project.Overdue", resourceCulture);
            }
        }

        internal static string Project_Preparation {
            get {
                return ResourceManager.GetString("Project.Preparation", resourceCulture);
            }
        }
        
        internal static string Project_ShortListedVendor {
            get {
                return ResourceManager.GetString("Project.ShortListedVendor", resourceCulture);
            }
        }

        internal static string Project_Successful {
            get {
                return ResourceManager.GetString("Project.Successful", resourceCulture);
            }
        }
        
        internal static string Project_ThirdPartyInspector {
            get {
                return ResourceManager.GetString("Project.ThirdPartyInspector", resourceCulture);
            }
        }

        internal static string Project_Undecided {
            get {
                return ResourceManager.GetString("Project.Undecided", resourceCulture);
            }
        }
        
        internal static string Project_Underfined {
            get {
                return ResourceManager.GetString("Project.Underfined", resourceCulture);
            }
        }

        internal static string Project_Unspecified {
            get {
                return ResourceManager.GetString("Project.Unspecified", resourceCulture);
            }
        }

        internal static string Project_Unsuccessful {
            get {
                return ResourceManager.GetString("Project.Unsuccessful", resourceCulture);
            }
        }

        internal static string Project_UnsuccessfulBidder {
            get {
                return ResourceManager.GetString("Project.UnsuccessfulBidder", resourceCulture);
            }
        }

        internal static string Project_VariationOrder {
            get {
                return ResourceManager.GetString("Project.VariationOrder", resourceCulture);
            }
        }
        
        internal static string Published {
            get {
                return ResourceManager.GetString("Published", resourceCulture);
            }
        }

        internal static string PublishTender {
            get {
                return ResourceManager.GetString("PublishTender", resourceCulture);
            }
        }
        
        internal static string PunchList_New {
            get {
                return ResourceManager.GetString("PunchList.New", resourceCulture);
            }
        }

        internal static string ReceiveDelNotification {
            get {
                return ResourceManager.GetString("ReceiveDelNotification", resourceCulture);
            }
        }

        internal static string ReceiveNotificationOptionAccept {
            get {
                return ResourceManager.GetString("ReceiveNotificationOptionAccept", resourceCulture);
            }
        }

        internal static string ReceiveNotificationUnopenCorrespond {
            get {
                return ResourceManager.GetString("ReceiveNotificationUnopenCorrespond", resourceCulture);
            }
        }

        internal static string ReceiveSystemNotification {
            get {
                return ResourceManager.GetString("ReceiveSystemNotification", resourceCulture);
            }
        }

        internal static string Reminder_Future {
            get {
                return ResourceManager.GetString("Reminder.Future", resourceCulture);
            }
        }

        internal static string Reminder_Imminent {
            get {
                return ResourceManager.GetString("Reminder.Imminent", resourceCulture);
            }
        }

        internal static string Reminder_New {
            get {
                return ResourceManager.GetString("Reminder.New", resourceCulture);
            }
        }

        internal static string Reminder_NONE {
            get {
                return ResourceManager.GetString("Reminder.NONE", resourceCulture);
            }
        }

        internal static string Reminder_Overdue {
            get {
                return ResourceManager.GetString("Reminder.Overdue", resourceCulture);
            }
        }

        internal static string Reminder_ProjectLevel {
            get {
                return ResourceManager.GetString("Reminder.ProjectLevel", resourceCulture);
            }
        }
        
        internal static string ReopderDocument {
            get {
                return ResourceManager.GetString("ReopderDocument", resourceCulture);
            }
        }

        internal static string ReOpen {
            get {
                return ResourceManager.GetString("ReOpen", resourceCulture);
            }
        }

        internal static string Response_AcceptedBy {
            get {
                return ResourceManager.GetString("Response.AcceptedBy", resourceCulture);
            }
        }

        internal static string Response_OptionTo {
            get {
                return ResourceManager.GetString("Response.OptionTo", resourceCulture);
            }
        }

        internal static string Response_Unavailable {
            get {
                return ResourceManager.GetString("Response.Unavailable", resourceCulture);
            }
        }

        internal static string ReturnToTender {
            get {
                return ResourceManager.GetString("ReturnToTender", resourceCulture);
            }
        }

        internal static string Role_New {
            get {
                return ResourceManager.GetString("Role.New", resourceCulture);
            }
        }

        internal static string Role_NotRemove {
            get {
                return ResourceManager.GetString("Role.NotRemove", resourceCulture);
            }
        }

        internal static string Score {
            get {
                return ResourceManager.GetString("Score", resourceCulture);
            }
        }

        internal static string SelectWinningBid {
            get {
                return ResourceManager.GetString("SelectWinningBid", resourceCulture);
            }
        }

        internal static string SendInvitation {
            get {
                return ResourceManager.GetString("SendInvitation", resourceCulture);
            }
        }

        internal static string SendInvitationToVendor {
            get {
                return ResourceManager.GetString("SendInvitationToVendor", resourceCulture);
            }
        }
        
        internal static string SendUnsuccessMail {
            get {
                return ResourceManager.GetString("SendUnsuccessMail", resourceCulture);
            }
        }
        
        internal static string SetBidResult {
            get {
                return ResourceManager.GetString("SetBidResult", resourceCulture);
            }
        }
        
        internal static string SetBidSubmissionDate {
            get {
                return ResourceManager.GetString("SetBidSubmissionDate", resourceCulture);
            }
        }
        
        internal static string SetCompletedStatus {
            get {
                return ResourceManager.GetString("SetCompletedStatus", resourceCulture);
            }
        }

        internal static string SetContractDate {
            get {
                return ResourceManager.GetString("SetContractDate", resourceCulture);
            }
        }

        internal static string SetDateExpected {
            get {
                return ResourceManager.GetString("SetDateExpected", resourceCulture);
            }
        }

        internal static string SetDateMustSumitted {
            get {
                return ResourceManager.GetString("SetDateMustSumitted", resourceCulture);
            }
        }

        internal static string SetFinNegEndDate {
            get {
                return ResourceManager.GetString("SetFinNegEndDate", resourceCulture);
            }
        }

        internal static string SetProjectVisible {
            get {
                return ResourceManager.GetString("SetProjectVisible", resourceCulture);
            }
        }

        internal static string SetPublicationDates {
            get {
                return ResourceManager.GetString("SetPublicationDates", resourceCulture);
            }
        }

        internal static string SetTechNegEndDate {
            get {
                return ResourceManager.GetString("SetTechNegEndDate", resourceCulture);
            }
        }
        
        internal static string ShortListVendor {
            get {
                return ResourceManager.GetString("ShortListVendor", resourceCulture);
            }
        }

        internal static string ShowBidPricing {
            get {
                return ResourceManager.GetString("ShowBidPricing", resourceCulture);
            }
        }
        
        internal static string SpecificationDocument {
            get {
                return ResourceManager.GetString("SpecificationDocument", resourceCulture);
            }
        }

        internal static string StartBidSubmissionApproval {
            get {
                return ResourceManager.GetString("StartBidSubmissionApproval", resourceCulture);
            }
        }
        
        internal static string StartContentApproval {
            get {
                return ResourceManager.GetString("StartContentApproval", resourceCulture);
            }
        }

        internal static string StartContractAwardApproval {
            get {
                return ResourceManager.GetString("StartContractAwardApproval", resourceCulture);
            }
        }

        internal static string StartFinancialApproval {
            get {
                return ResourceManager.GetString("StartFinancialApproval", resourceCulture);
            }
        }

        internal static string StartProjectApproval {
            get {
                return ResourceManager.GetString("StartProjectApproval", resourceCulture);
            }
        }
        
        internal static string StartPublicationApproval {
            get {
                return ResourceManager.GetString("StartPublicationApproval", resourceCulture);
            }
        }
        
        internal static string StartTeamApproval {
            get {
                return ResourceManager.GetString("StartTeamApproval", resourceCulture);
            }
        }

        internal static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }

        internal static string STATUS1 {
            get {
                return ResourceManager.GetString("STATUS1", resourceCulture);
            }
        }

        internal static string STATUS2 {
            get {
                return ResourceManager.GetString("STATUS2", resourceCulture);
            }
        }

        internal static string Status_NotRemove {
            get {
                return ResourceManager.GetString("Status.NotRemove", resourceCulture);
            }
        }
        
        internal static string SubmissionSuccess {
            get {
                return ResourceManager.GetString("SubmissionSuccess", resourceCulture);
            }
        }

        internal static string SubmitBid {
            get {
                return ResourceManager.GetString("SubmitBid", resourceCulture);
            }
        }

        internal static string Successful {
            get {
                return ResourceManager.GetString("Successful", resourceCulture);
            }
        }

        internal static string SutPublicationDate {
            get {
                return ResourceManager.GetString("SutPublicationDate", resourceCulture);
            }
        }
        
        internal static string TeamApproval {
            get {
                return ResourceManager.GetString("TeamApproval", resourceCulture);
            }
        }
        
        internal static string TechnicalBidEvaluation {
            get {
                return ResourceManager.GetString("TechnicalBidEvaluation", resourceCulture);
            }
        }

        internal static string TenderClose {
            get {
                return ResourceManager.GetString("TenderClose", resourceCulture);
            }
        }

        internal static string TenderCommitteeApprovingWinningBid {
            get {
                return ResourceManager.GetString("TenderCommitteeApprovingWinningBid", resourceCulture);
            }
        }

        internal static string TenderDocument {
            get {
                return ResourceManager.GetString("TenderDocument", resourceCulture);
            }
        }

        internal static string Unaccepted {
            get {
                return ResourceManager.GetString("Unaccepted", resourceCulture);
            }
        }

        internal static string Unavailable {
            get {
                return ResourceManager.GetString("Unavailable", resourceCulture);
            }
        }

        internal static string Undecided {
            get {
                return ResourceManager.GetString("Undecided", resourceCulture);
            }
        }

        internal static string Unsuccessful {
            get {
                return ResourceManager.GetString("Unsuccessful", resourceCulture);
            }
        }

        internal static string UserReport {
            get {
                return ResourceManager.GetString("UserReport", resourceCulture);
            }
        }

        internal static string ValidateError_ATTACHMENTS_MISSING {
            get {
                return ResourceManager.GetString("ValidateError_ATTACHMENTS_MISSING", resourceCulture);
            }
        }
        
        internal static string ValidateError_BID_PRICED_ITEMS_COMPLETED {
            get {
                return ResourceManager.GetString("ValidateError_BID_PRICED_ITEMS_COMPLETED", resourceCulture);
            }
        }

        internal static string ValidateError_COMMSDATE {
            get {
                return ResourceManager.GetString("ValidateError_COMMSDATE", resourceCulture);
            }
        }
        
        internal static string ValidateError_CORRESPONDENCE_DONE {
            get {
                return ResourceManager.GetString("ValidateError_CORRESPONDENCE_DONE", resourceCulture);
            }
        }

        internal static string ValidateError_DELIVERYDATE {
            get {
                return ResourceManager.GetString("ValidateError_DELIVERYDATE", resourceCulture);
            }
        }

        internal static string ValidateError_DELIVERY_FAILURE {
            get {
                return ResourceManager.GetString("ValidateError_DELIVERY_FAILURE", resourceCulture);
            }
        }

        internal static string ValidateError_DELIVERY_IMMINENT {
            get {
                return ResourceManager.GetString("ValidateError_DELIVERY_IMMINENT", resourceCulture);
            }
        }

        internal static string ValidateError_EXCLUSION_ACCEPTED {
            get {
                return ResourceManager.GetString("ValidateError_EXCLUSION_ACCEPTED", resourceCulture);
            }
        }

        internal static string ValidateError_HASATTACHMENTS {
            get {
                return ResourceManager.GetString("ValidateError_HASATTACHMENTS", resourceCulture);
            }
        }

        internal static string ValidateError_HASCORRESPONDENCE {
            get {
                return ResourceManager.GetString("ValidateError_HASCORRESPONDENCE", resourceCulture);
            }
        }

        internal static string ValidateError_HAS_CONTENT {
            get {
                return ResourceManager.GetString("ValidateError_HAS_CONTENT", resourceCulture);
            }
        }

        internal static string ValidateError_INSPECTION_CORRESPONDENCE_DONE {
            get {
                return ResourceManager.GetString("ValidateError_INSPECTION_CORRESPONDENCE_DONE", resourceCulture);
            }
        }

        internal static string ValidateError_INSPECTION_PUBLISHED {
            get {
                return ResourceManager.GetString("ValidateError_INSPECTION_PUBLISHED", resourceCulture);
            }
        }
        
        internal static string ValidateError_MUSTSUBMIT {
            get {
                return ResourceManager.GetString("ValidateError_MUSTSUBMIT", resourceCulture);
            }
        }

        internal static string ValidateError_NO_SUBMISSION {
            get {
                return ResourceManager.GetString("ValidateError_NO_SUBMISSION", resourceCulture);
            }
        }

        internal static string ValidateError_OPTION_ACCEPTED {
            get {
                return ResourceManager.GetString("ValidateError_OPTION_ACCEPTED", resourceCulture);
            }
        }

        internal static string ValidateError_PARAGRAPH_AVAILABLE {
            get {
                return ResourceManager.GetString("ValidateError_PARAGRAPH_AVAILABLE", resourceCulture);
            }
        }

        internal static string ValidateError_PARAGRAPH_EDITABLE {
            get {
                return ResourceManager.GetString("ValidateError_PARAGRAPH_EDITABLE", resourceCulture);
            }
        }
        
        internal static string ValidateError_PARAGRAPH_EDITABLE_NOHISTORY {
            get {
                return ResourceManager.GetString("ValidateError_PARAGRAPH_EDITABLE_NOHISTORY", resourceCulture);
            }
        }
        
        internal static string ValidateError_PARAGRAPH_EDITED {
            get {
                return ResourceManager.GetString("ValidateError_PARAGRAPH_EDITED", resourceCulture);
            }
        }

        internal static string ValidateError_PARAGRAPH_SELECTED {
            get {
                return ResourceManager.GetString("ValidateError_PARAGRAPH_SELECTED", resourceCulture);
            }
        }

        internal static string ValidateError_PRICE_ENTERED {
            get {
                return ResourceManager.GetString("ValidateError_PRICE_ENTERED", resourceCulture);
            }
        }

        internal static string ValidateError_REVISION_ACCEPTED {
            get {
                return ResourceManager.GetString("ValidateError_REVISION_ACCEPTED", resourceCulture);
            }
        }
        
        internal static string ValidateError_SCORING_COMPLETED {
            get {
                return ResourceManager.GetString("ValidateError_SCORING_COMPLETED", resourceCulture);
            }
        }

        internal static string ValidateError_SPARES_INPUT {
            get {
                return ResourceManager.GetString("ValidateError_SPARES_INPUT", resourceCulture);
            }
        }

        internal static string ValidateError_UNITS_ENTERED {
            get {
                return ResourceManager.GetString("ValidateError_UNITS_ENTERED", resourceCulture);
            }
        }

        internal static string VariationOrder {
            get {
                return ResourceManager.GetString("VariationOrder", resourceCulture);
            }
        }

        internal static string VendorProjectStatus {
            get {
                return ResourceManager.GetString("VendorProjectStatus", resourceCulture);
            }
        }

        internal static string VendorShortlList {
            get {
                return ResourceManager.GetString("VendorShortlList", resourceCulture);
            }
        }
        
        internal static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        internal static string ViewAttachment {
            get {
                return ResourceManager.GetString("ViewAttachment", resourceCulture);
            }
        }
        
        internal static string ViewBieEvaluation {
            get {
                return ResourceManager.GetString("ViewBieEvaluation", resourceCulture);
            }
        }
        
        internal static string ViewDeliverables {
            get {
                return ResourceManager.GetString("ViewDeliverables", resourceCulture);
            }
        }
        
        internal static string ViewDelProgress {
            get {
                return ResourceManager.GetString("ViewDelProgress", resourceCulture);
            }
        }
        
        internal static string ViewExecSummary {
            get {
                return ResourceManager.GetString("ViewExecSummary", resourceCulture);
            }
        }
        
        internal static string ViewInternalReminders {
            get {
                return ResourceManager.GetString("ViewInternalReminders", resourceCulture);
            }
        }
        
        internal static string ViewPricing {
            get {
                return ResourceManager.GetString("ViewPricing", resourceCulture);
            }
        }

        internal static string ViewProjectTimeLine {
            get {
                return ResourceManager.GetString("ViewProjectTimeLine", resourceCulture);
            }
        }

        internal static string ViewReminder {
            get {
                return ResourceManager.GetString("ViewReminder", resourceCulture);
            }
        }
        
        internal static string ViewVendorReminder {
            get {
                return ResourceManager.GetString("ViewVendorReminder", resourceCulture);
            }
        }

        internal static string ViewVendorReport {
            get {
                return ResourceManager.GetString("ViewVendorReport", resourceCulture);
            }
        }
        
        internal static string WorkFlow_New {
            get {
                return ResourceManager.GetString("WorkFlow.New", resourceCulture);
            }
        }
        
        internal static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
