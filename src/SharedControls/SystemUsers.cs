namespace SharedControls
{
    /// <summary>
    /// Built-in user ids: SYSTEM is user 1, the administrator that sends mail when nobody is logged in.
    /// </summary>
    public enum SystemUsers
    {
        SYSTEM = 1
    }
}
