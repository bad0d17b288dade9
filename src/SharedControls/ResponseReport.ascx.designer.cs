namespace SharedControls {
    /// <summary>
    ///    Designer generated class.
    /// </summary>
    public partial class ResponseReport {
        /// <summary>
        ///    Control Table1.
        /// </summary>
        protected global::System.Web.UI.WebControls.Table Table1;
        
        /// <summary>
        ///    Control Selected_ID.
        /// </summary>
        protected global::System.Web.UI.WebControls.HiddenField Selected_ID;
    }
}
