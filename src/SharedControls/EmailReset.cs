namespace SharedControls
{
    /// <summary>
    /// Positions of the values Login passes to the password-reset mail (MailTemplate.PASSWORDRESET,
    /// the LoginDetails template: content[0] is USERLOGIN, content[1] USERPASSWORD).
    /// </summary>
    public enum EmailReset
    {
        USERNAME = 0,
        PASSWORD = 1
    }
}
