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
    }
}
