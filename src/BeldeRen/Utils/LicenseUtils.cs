using System;
using System.Security.Cryptography;

namespace BeldeRen.Utils
{
    /// <summary>
    /// Various status about license of a installation can be 
    /// in
    /// </summary>
    public enum LicenseStatus : int
    {
        /// <summary>
        /// License has been verified
        /// </summary>
        Licensed = 1,
        /// <summary>
        /// There has been some issue with verifying installation
        /// </summary>
        Unlicensed = 2,
        /// <summary>
        /// Database size limit has been exceeded
        /// </summary>
        Database_Size_Exceeded = 3,
        /// <summary>
        /// User count limit has been exceeded
        /// </summary>
        User_Count_Exceeded = 4,
        /// <summary>
        /// Someone tries to set the clock back in history to 
        /// extend the license
        /// </summary>
        Clock_has_been_turned_back = 5,
        /// <summary>
        /// Computer number used for encyrpting the key and what 
        /// is given by system is different
        /// </summary>
        Invalid_Computer_Number = 6
    }

    /// <summary>
    /// A various product features that needs to be flagged
    /// when license key is applied to a system
    /// </summary>
    [FlagsAttribute]
    public enum ProductFeatures : int
    {
        /// <summary>
        /// Unkown value
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Templates & Library Creation and Management
        /// </summary>
        TemplatesAndLibrary = 1,
        /// <summary>
        /// Reminders Module
        /// </summary>
        Reminders = 2,
        /// <summary>
        /// Inspections for Tenders
        /// </summary>
        Inspections = 4,
        /// <summary>
        /// Cost Database
        /// </summary>
        CostDB = 8,
        /// <summary>
        /// REsults/Schedules tab for Tenders
        /// </summary>
        TenderComparison = 16,
        /// <summary>
        /// Spare Parts Module
        /// </summary>
        SpareParts = 32,
        /// <summary>
        /// Import Feature
        /// </summary>
        Import = 64,
        /// <summary>
        /// Sub-Users hierarchy
        /// </summary>
        UserHierarchy = 128,
        /// <summary>
        /// Fully featured editor
        /// </summary>
        EditorFullFeatured = 256,
        /// <summary>
        /// Support for reverse auction
        /// </summary>
        ReverseAuction = 512,
        /// <summary>
        /// Support for sub-tenders
        /// </summary>
        SubTenders = 1024,
        /// <summary>
        /// Support for multiple languages
        /// </summary>
        MultipleLanguage = 2048,
        /// <summary>
        /// Support for multiple currencies
        /// </summary>
        MultipleCurrency = 4096,
        /// <summary>
        /// Support for an external cost calculator
        /// </summary>
        ExternalCostCalculator = 8192,
        /// <summary>
        /// Executive summary reports
        /// </summary>
        ExecutiveSummary = 16384,
        // Names the code uses. Aliases carry the bit of the member they name; the others take free bits (a name without one shares 1 << 30).
        ExecutiveSummaryReports = ExecutiveSummary,
        ADDITIONAL_CURRENCY = MultipleCurrency,
        ADDITIONAL_LANGUAGE = MultipleLanguage,
        ADVANCE_EDITOR = EditorFullFeatured,
        ADVANCE_RFT_WORKFLOW = 1 << 15,
        APPOVER_ACCESS_EDIT_VENDOR_RATES = 1 << 16,
        AdditionalCostItems = ExternalCostCalculator,
        Alarms = Reminders,
        BOQMODULE_LITE = 1 << 17,
        BidCompare = TenderComparison,
        CHANGEORDER = 1 << 18,
        CLAUSELIST = TemplatesAndLibrary,
        CLIENTDOCTEMPLATE = 1 << 19,
        COLLABORATION_APPROVALS_VENDOR_PRICE_UPDATE_ALLOW = 1 << 20,
        CONFIDENTIALITY = 1 << 21,
        COPY_TEMPLATES = TemplatesAndLibrary,
        COSTDBITEM = CostDB,
        CostDatabase = CostDB,
        CurrencyConversion = MultipleCurrency,
        CustumizedEditor = EditorFullFeatured,
        DeadlinesActive = Reminders,
        DocumentManger = 1 << 22,
        EDT = 1 << 23,
        EFv1 = 1 << 24,
        Eligibility = 1 << 25,
        EvaluationTool = TenderComparison,
        ExecutiveReport = ExecutiveSummary,
        FullFeaturedEditor = EditorFullFeatured,
        GCConstructionPortal = 1 << 26,
        HTMLHandAddEditor = EditorFullFeatured,
        Imports = Import,
        Inspection = Inspections,
        IntellectualProject = 1 << 27,
        LanguageSelector = MultipleLanguage,
        Library = TemplatesAndLibrary,
        LibraryChange = TemplatesAndLibrary,
        MAIL_ENHANCEMENTS = 1 << 28,
        MULTI_USER = UserHierarchy,
        MailBox = 1 << 29,
        MessageCenter = 1 << 30,
        MultiLanguage = MultipleLanguage,
        MultipleLanguages = MultipleLanguage,
        PUNCHLIST = Inspections,
        ParagraphImport = Import,
        Personal = UserHierarchy,
        ProjectComparison = TenderComparison,
        RFI = 1 << 30,
        RecommededSpares = SpareParts,
        Reminder = Reminders,
        SPCORE = 1 << 30,
        ShowPriceDuringBidProcess = 1 << 30,
        SparePartLibraryExchange = SpareParts,
        SpecCheckObsoletePhrases = 1 << 30,
        SpecDisplayRationale = 1 << 30,
        SpecMasterDocument = 1 << 30,
        Subtenders = SubTenders,
        SupportTeam = UserHierarchy,
        TRACKINGSERIAL = 1 << 30,
        TemplateDesigner = TemplatesAndLibrary,
        Templates = TemplatesAndLibrary,
        ToolboxReminder = Reminders,
        UX = 1 << 30,
        UnitPricingFeature = 1 << 30,
        UseLocation = 1 << 30,
        UseRichTextEditorSettings = EditorFullFeatured,
        VQM = 1 << 30,
        ViewVendorExtendedCost = ExternalCostCalculator,
        XLIMPORT = Import,
        XLSDocument = 1 << 30,
        elreNo = 1 << 30,
        iSPECST3 = 1 << 30
    }
}
