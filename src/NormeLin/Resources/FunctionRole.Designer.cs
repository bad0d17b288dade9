namespace Resources {    
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "10.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class FunctionRole {
        
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal FunctionRole() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.FunctionRole", global::System.Reflection.Assembly.Load("App_GlobalResources"));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accept And Negotiate.
        /// </summary>
        internal static string AcceptAndNegotiate {
            get {
                return ResourceManager.GetString("AcceptAndNegotiate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AFE.
        /// </summary>
        internal static string AFE {
            get {
                return ResourceManager.GetString("AFE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AFE In Process.
        /// </summary>
        internal static string AFEinProcess {
            get {
                return ResourceManager.GetString("AFEinProcess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Approval Submission Status.
        /// </summary>
        internal static string ApprovalSubmissionStatus {
            get {
                return ResourceManager.GetString("ApprovalSubmissionStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attachments.
        /// </summary>
        internal static string Attachments {
            get {
                return ResourceManager.GetString("Attachments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Available.
        /// </summary>
        internal static string Available {
            get {
                return ResourceManager.GetString("Available", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Awaiting Publication.
        /// </summary>
        internal static string AwaitingPublication {
            get {
                return ResourceManager.GetString("AwaitingPublication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Awarded.
        /// </summary>
        internal static string Awarded {
            get {
                return ResourceManager.GetString("Awarded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bids Open for Evaluating.
        /// </summary>
        internal static string BidsOpenEvaluating {
            get {
                return ResourceManager.GetString("BidsOpenEvaluating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Category, Item Type, Estimate Unit.
        /// </summary>
        internal static string CatItemtypeEstimateUnit {
            get {
                return ResourceManager.GetString("CatItemtypeEstimateUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Status.
        /// </summary>
        internal static string ChangeStatus {
            get {
                return ResourceManager.GetString("ChangeStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Combine Evaluation Report.
        /// </summary>
        internal static string CombineEvaluationReport {
            get {
                return ResourceManager.GetString("CombineEvaluationReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compare Tender.
        /// </summary>
        internal static string CompareTenders {
            get {
                return ResourceManager.GetString("CompareTenders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Consumable.
        /// </summary>
        internal static string Consumable {
            get {
                return ResourceManager.GetString("Consumable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Supplementary AFE In Budget.
        /// </summary>
        internal static string CreateSupplementaryAFEInBudget {
            get {
                return ResourceManager.GetString("CreateSupplementaryAFEInBudget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Supplementary AFE Over Budget/No Budget.
        /// </summary>
        internal static string CreateSupplementaryAFEOverBudget {
            get {
                return ResourceManager.GetString("CreateSupplementaryAFEOverBudget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deliverables.
        /// </summary>
        internal static string Deliverables {
            get {
                return ResourceManager.GetString("Deliverables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery Progress.
        /// </summary>
        internal static string DeliveryProgress {
            get {
                return ResourceManager.GetString("DeliveryProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Additional Languages.
        /// </summary>
        internal static string EditAdditionalLanguages {
            get {
                return ResourceManager.GetString("EditAdditionalLanguages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Approval Options.
        /// </summary>
        internal static string EditApprovalOptions {
            get {
                return ResourceManager.GetString("EditApprovalOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Authenticated User.
        /// </summary>
        internal static string EditAuthenticatedUserOptions {
            get {
                return ResourceManager.GetString("EditAuthenticatedUserOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Category.
        /// </summary>
        internal static string EditCategory {
            get {
                return ResourceManager.GetString("EditCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Department.
        /// </summary>
        internal static string EditDepartment {
            get {
                return ResourceManager.GetString("EditDepartment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Disclosure Options.
        /// </summary>
        internal static string EditDisclosureOptions {
            get {
                return ResourceManager.GetString("EditDisclosureOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit ID.
        /// </summary>
        internal static string EditID {
            get {
                return ResourceManager.GetString("EditID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Item Type.
        /// </summary>
        internal static string EditItemType {
            get {
                return ResourceManager.GetString("EditItemType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Name.
        /// </summary>
        internal static string EditName {
            get {
                return ResourceManager.GetString("EditName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Participation.
        /// </summary>
        internal static string EditParticipation {
            get {
                return ResourceManager.GetString("EditParticipation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Project Costing.
        /// </summary>
        internal static string EditProjectCosting {
            get {
                return ResourceManager.GetString("EditProjectCosting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Project Currency.
        /// </summary>
        internal static string EditProjectCurrency {
            get {
                return ResourceManager.GetString("EditProjectCurrency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Project Description.
        /// </summary>
        internal static string EditProjectDescription {
            get {
                return ResourceManager.GetString("EditProjectDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Project Visibility Date.
        /// </summary>
        internal static string EditProjectVisibilityDate {
            get {
                return ResourceManager.GetString("EditProjectVisibilityDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Publication Dates.
        /// </summary>
        internal static string EditPublicationDates {
            get {
                return ResourceManager.GetString("EditPublicationDates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit RFx Type.
        /// </summary>
        internal static string EditRFxType {
            get {
                return ResourceManager.GetString("EditRFxType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Vendor Submission.
        /// </summary>
        internal static string EditVendorSubmission {
            get {
                return ResourceManager.GetString("EditVendorSubmission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excutive Summary.
        /// </summary>
        internal static string ExcutiveSummary {
            get {
                return ResourceManager.GetString("ExcutiveSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generate Tender Documents.
        /// </summary>
        internal static string GenerateTenderDocuments {
            get {
                return ResourceManager.GetString("GenerateTenderDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hidden.
        /// </summary>
        internal static string Hidden {
            get {
                return ResourceManager.GetString("Hidden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inspections.
        /// </summary>
        internal static string Inspections {
            get {
                return ResourceManager.GetString("Inspections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make Template Available.
        /// </summary>
        internal static string MakeTemplateAvailable {
            get {
                return ResourceManager.GetString("MakeTemplateAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage AFE.
        /// </summary>
        internal static string ManageAFE {
            get {
                return ResourceManager.GetString("ManageAFE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Commercial Bid Evaluations.
        /// </summary>
        internal static string ManageCommercialBidEvaluations {
            get {
                return ResourceManager.GetString("ManageCommercialBidEvaluations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Commercial Information.
        /// </summary>
        internal static string ManageCommercialInformation {
            get {
                return ResourceManager.GetString("ManageCommercialInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Inspections.
        /// </summary>
        internal static string ManageInspections {
            get {
                return ResourceManager.GetString("ManageInspections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Internal User Roles.
        /// </summary>
        internal static string ManageInternalUserRoles {
            get {
                return ResourceManager.GetString("ManageInternalUserRoles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Linked Tenders.
        /// </summary>
        internal static string ManageLinkedTenders {
            get {
                return ResourceManager.GetString("ManageLinkedTenders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Technical Bid Evaluations.
        /// </summary>
        internal static string ManageTechnicalBidEvaluations {
            get {
                return ResourceManager.GetString("ManageTechnicalBidEvaluations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage TPI User Roles.
        /// </summary>
        internal static string ManageTPIUserRoles {
            get {
                return ResourceManager.GetString("ManageTPIUserRoles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage User.
        /// </summary>
        internal static string ManageUser {
            get {
                return ResourceManager.GetString("ManageUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Vendor User Roles.
        /// </summary>
        internal static string ManageVendorUserRoles {
            get {
                return ResourceManager.GetString("ManageVendorUserRoles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Negotiating.
        /// </summary>
        internal static string Negotiating {
            get {
                return ResourceManager.GetString("Negotiating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Negotiation Progress.
        /// </summary>
        internal static string NegotiationProgress {
            get {
                return ResourceManager.GetString("NegotiationProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Non-Compliance.
        /// </summary>
        internal static string NonCompliance {
            get {
                return ResourceManager.GetString("NonCompliance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Non-Compliant.
        /// </summary>
        internal static string NonCompliant {
            get {
                return ResourceManager.GetString("NonCompliant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notify Open Inspections.
        /// </summary>
        internal static string NotifyOpenInspections {
            get {
                return ResourceManager.GetString("NotifyOpenInspections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notify Option Need To be Accepted.
        /// </summary>
        internal static string NotifyOptionNeedAccepted {
            get {
                return ResourceManager.GetString("NotifyOptionNeedAccepted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notify project item delivery reminder.
        /// </summary>
        internal static string NotifyProjectItemDelivery {
            get {
                return ResourceManager.GetString("NotifyProjectItemDelivery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notify System Messages.
        /// </summary>
        internal static string NotifySystemMessages {
            get {
                return ResourceManager.GetString("NotifySystemMessages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notify Unopened Correspondence.
        /// </summary>
        internal static string NotifyUnopenedCorrespondence {
            get {
                return ResourceManager.GetString("NotifyUnopenedCorrespondence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Obtain Supplementary AFE.
        /// </summary>
        internal static string ObtainSupplementaryAFE {
            get {
                return ResourceManager.GetString("ObtainSupplementaryAFE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Bids.
        /// </summary>
        internal static string OpenBids {
            get {
                return ResourceManager.GetString("OpenBids", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overview.
        /// </summary>
        internal static string Overview {
            get {
                return ResourceManager.GetString("Overview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pricing.
        /// </summary>
        internal static string Pricing {
            get {
                return ResourceManager.GetString("Pricing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pricing Comparison.
        /// </summary>
        internal static string PricingComparison {
            get {
                return ResourceManager.GetString("PricingComparison", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Draft.
        /// </summary>
        internal static string PROJECTPHASE0 {
            get {
                return ResourceManager.GetString("PROJECTPHASE0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;RFx&apos; batch initiation.
        /// </summary>
        internal static string PROJECTPHASE1 {
            get {
                return ResourceManager.GetString("PROJECTPHASE1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Archived.
        /// </summary>
        internal static string PROJECTPHASE10 {
            get {
                return ResourceManager.GetString("PROJECTPHASE10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicated.
        /// </summary>
        internal static string PROJECTPHASE11 {
            get {
                return ResourceManager.GetString("PROJECTPHASE11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancelled RFx.
        /// </summary>
        internal static string PROJECTPHASE12 {
            get {
                return ResourceManager.GetString("PROJECTPHASE12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to team review / approval.
        /// </summary>
        internal static string PROJECTPHASE13 {
            get {
                return ResourceManager.GetString("PROJECTPHASE13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to finance approval.
        /// </summary>
        internal static string PROJECTPHASE14 {
            get {
                return ResourceManager.GetString("PROJECTPHASE14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to publication approval.
        /// </summary>
        internal static string PROJECTPHASE15 {
            get {
                return ResourceManager.GetString("PROJECTPHASE15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prepare RFx.
        /// </summary>
        internal static string PROJECTPHASE2 {
            get {
                return ResourceManager.GetString("PROJECTPHASE2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RFx Approval.
        /// </summary>
        internal static string PROJECTPHASE3 {
            get {
                return ResourceManager.GetString("PROJECTPHASE3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RFx Preparation Restarted.
        /// </summary>
        internal static string PROJECTPHASE4 {
            get {
                return ResourceManager.GetString("PROJECTPHASE4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RFx Issuance.
        /// </summary>
        internal static string PROJECTPHASE5 {
            get {
                return ResourceManager.GetString("PROJECTPHASE5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closed For Submission.
        /// </summary>
        internal static string PROJECTPHASE6 {
            get {
                return ResourceManager.GetString("PROJECTPHASE6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Submissions Opened &amp; Evaluating Bids.
        /// </summary>
        internal static string PROJECTPHASE7 {
            get {
                return ResourceManager.GetString("PROJECTPHASE7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Awarded.
        /// </summary>
        internal static string PROJECTPHASE8 {
            get {
                return ResourceManager.GetString("PROJECTPHASE8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Negotiation Commenced.
        /// </summary>
        internal static string PROJECTPHASE9 {
            get {
                return ResourceManager.GetString("PROJECTPHASE9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Published.
        /// </summary>
        internal static string Published {
            get {
                return ResourceManager.GetString("Published", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Publish Tender.
        /// </summary>
        internal static string PublishTender {
            get {
                return ResourceManager.GetString("PublishTender", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recover Archived Project.
        /// </summary>
        internal static string RecoverArchivedTender {
            get {
                return ResourceManager.GetString("RecoverArchivedTender", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reminder.
        /// </summary>
        internal static string Reminder {
            get {
                return ResourceManager.GetString("Reminder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reminder for Internal.
        /// </summary>
        internal static string ReminderInternal {
            get {
                return ResourceManager.GetString("ReminderInternal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reminder for Vendor.
        /// </summary>
        internal static string ReminderVendor {
            get {
                return ResourceManager.GetString("ReminderVendor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ReOpen Negotiation.
        /// </summary>
        internal static string ReOpenNegotiation {
            get {
                return ResourceManager.GetString("ReOpenNegotiation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ReOrder Documents.
        /// </summary>
        internal static string ReOrderDocuments {
            get {
                return ResourceManager.GetString("ReOrderDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Response Comparison.
        /// </summary>
        internal static string ResponseComparison {
            get {
                return ResourceManager.GetString("ResponseComparison", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restart Preparation.
        /// </summary>
        internal static string RestartPreparation {
            get {
                return ResourceManager.GetString("RestartPreparation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Score.
        /// </summary>
        internal static string Score {
            get {
                return ResourceManager.GetString("Score", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Winning Bid.
        /// </summary>
        internal static string SelectWinningBid {
            get {
                return ResourceManager.GetString("SelectWinningBid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsuccessful Bidders.
        /// </summary>
        internal static string SendEmailToUnsuccessfulBidders {
            get {
                return ResourceManager.GetString("SendEmailToUnsuccessfulBidders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send Invitations To Tender To Vendors.
        /// </summary>
        internal static string SendInvitationsToVendors {
            get {
                return ResourceManager.GetString("SendInvitationsToVendors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send Invitation To Tender To Vendor.
        /// </summary>
        internal static string SendInvitationToTenderToVendor {
            get {
                return ResourceManager.GetString("SendInvitationToTenderToVendor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Contract Start Date.
        /// </summary>
        internal static string SetContractStartDate {
            get {
                return ResourceManager.GetString("SetContractStartDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Financial Negotiation End Date.
        /// </summary>
        internal static string SetFinNegEndDate {
            get {
                return ResourceManager.GetString("SetFinNegEndDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Project Currency.
        /// </summary>
        internal static string SetProjectCurrency {
            get {
                return ResourceManager.GetString("SetProjectCurrency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Publication Date.
        /// </summary>
        internal static string SetPublicationDate {
            get {
                return ResourceManager.GetString("SetPublicationDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Technical Negotiation End Date.
        /// </summary>
        internal static string SetTechNegEndDate {
            get {
                return ResourceManager.GetString("SetTechNegEndDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Tender Completed Status.
        /// </summary>
        internal static string SetTenderCompletedStatus {
            get {
                return ResourceManager.GetString("SetTenderCompletedStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ShortList Vendors.
        /// </summary>
        internal static string ShortlistVendors {
            get {
                return ResourceManager.GetString("ShortlistVendors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Time Line.
        /// </summary>
        internal static string ShowTimeLine {
            get {
                return ResourceManager.GetString("ShowTimeLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Vendor Reports.
        /// </summary>
        internal static string ShowVendorReports {
            get {
                return ResourceManager.GetString("ShowVendorReports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specification Document.
        /// </summary>
        internal static string SpecificationDocument {
            get {
                return ResourceManager.GetString("SpecificationDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Financial Approval.
        /// </summary>
        internal static string StartFinancialApproval {
            get {
                return ResourceManager.GetString("StartFinancialApproval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to StartPublicationApproval.
        /// </summary>
        internal static string StartPublicationApproval {
            get {
                return ResourceManager.GetString("StartPublicationApproval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Team Approval.
        /// </summary>
        internal static string StartTeamApproval {
            get {
                return ResourceManager.GetString("StartTeamApproval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status.
        /// </summary>
        internal static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Submission Statistics.
        /// </summary>
        internal static string SubmissionStatistics {
            get {
                return ResourceManager.GetString("SubmissionStatistics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Team Approval.
        /// </summary>
        internal static string TeamApproval {
            get {
                return ResourceManager.GetString("TeamApproval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tender Closed: Bids Awaiting Opening.
        /// </summary>
        internal static string TenderClosedBidsAwaitingOpening {
            get {
                return ResourceManager.GetString("TenderClosedBidsAwaitingOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tender Committee Approving Award.
        /// </summary>
        internal static string TenderCommitteeApprovingWinningBid {
            get {
                return ResourceManager.GetString("TenderCommitteeApprovingWinningBid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tender Document.
        /// </summary>
        internal static string TenderDocument {
            get {
                return ResourceManager.GetString("TenderDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Punchlist Status.
        /// </summary>
        internal static string UpdatePunchlistStatus {
            get {
                return ResourceManager.GetString("UpdatePunchlistStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Report.
        /// </summary>
        internal static string UserReport {
            get {
                return ResourceManager.GetString("UserReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variation Order/AFE.
        /// </summary>
        internal static string VariationOrderAFE {
            get {
                return ResourceManager.GetString("VariationOrderAFE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vendor Project Status.
        /// </summary>
        internal static string VendorProjectStatus {
            get {
                return ResourceManager.GetString("VendorProjectStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vendor ShortList.
        /// </summary>
        internal static string VendorShortList {
            get {
                return ResourceManager.GetString("VendorShortList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vendor Submit Bid.
        /// </summary>
        internal static string VendorSubmitBid {
            get {
                return ResourceManager.GetString("VendorSubmitBid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Commercial Vendor Response.
        /// </summary>
        internal static string ViewCommericalVendorResponse {
            get {
                return ResourceManager.GetString("ViewCommericalVendorResponse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Technical Vendor Response.
        /// </summary>
        internal static string ViewTechnicalVendorResponse {
            get {
                return ResourceManager.GetString("ViewTechnicalVendorResponse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Where Use Part.
        /// </summary>
        internal static string WhereUsePart {
            get {
                return ResourceManager.GetString("WhereUsePart", resourceCulture);
            }
        }
    }
}
