using System;

namespace BeldeRen
{
    /// <summary>
    /// Administration codes.
    /// </summary>
    public class Admin
    {
        /// <summary>
        /// HEADING_TYPE_ID of the documents that own data of their own (PRICING, EXEC_SUMMARY).
        /// ExecutionSummary is the executive summary document type; Pricing takes the next free id.
        /// </summary>
        public enum HeadingTypes
        {
            ExecutionSummary = DocType.EXECUTIVESUMMARY,
            Pricing = 10
        }
    }
}
