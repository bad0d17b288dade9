namespace SharedControls {
    
    
    public partial class UsersHierarchy {
        
        /// <summary>
        /// RadGrid2 control.
        /// </summary>
        protected global::Telerik.Web.UI.RadGrid RadGrid2;
        
        /// <summary>
        /// hdAccessType control.
        /// </summary>
        protected global::System.Web.UI.WebControls.HiddenField hdAccessType;
    }
}
