namespace SharedControls
{
    using BeldeRen;

    /// <summary>
    /// Names of the rights BusinessUnitTree checks with GroupManager.IsEnable(user, function, permission):
    /// Module is the FUNCTION_ID of the rights table, Function the PERMISSION.
    /// </summary>
    public static class CommonConstants
    {
        /// <summary>
        /// FUNCTION_ID values (BeldeRen.Function) of the user, vendor and TPI management rights.
        /// </summary>
        public enum Module
        {
            UserManagement = BeldeRen.Function.UserManagement,
            VendorManagement = BeldeRen.Function.VendorManagement,
            TPIManagement = BeldeRen.Function.TpiManagement
        }

        /// <summary>
        /// PERMISSION values (Permisson) of listing, adding, editing and deleting users.
        /// </summary>
        public enum Function
        {
            UserListing = Permisson.Show,
            AddUser = Permisson.Add,
            EditUserProfile = Permisson.Edit,
            DeleteUser = Permisson.Delete
        }
    }
}
