namespace SharedControls
{
    /// <summary>
    /// Values VendorSubmissionGrid compares with a response's ComplianceID.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// COMPLIANCE_ID of a response as the compliance choice offers it: 0 nothing selected,
        /// 1 complies fully, 2 cannot comply (a reason must then be entered).
        /// </summary>
        public enum CompliantType
        {
            Compliant = 1,
            NA = 2
        }
    }
}
