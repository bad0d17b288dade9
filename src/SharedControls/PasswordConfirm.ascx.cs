/*
 * Checks the current user's password again: the button handler loads the user by UserID, logs in
 * with that user's login name and the typed password, and puts a localized message in the error
 * label when the login fails.
 */
using System;
using BeldeRen;

namespace SharedControls
{
    public partial class PasswordConfirm : BaseUserControl
    {
        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void btnLogin_Click(object sender, EventArgs e)
        {
            User oUser = new User(UserID, "");
            BeldeRen.Login oLogin = new BeldeRen.Login();
            oLogin.UserName = oUser.LoginName;
            oLogin.Password = txtPassword.Text;
            oLogin.DoLogin(Request);
            // A user ID of 0 means the login failed. Success clears any earlier error.
            if (oLogin.User.ID == 0)
            {
                lblLoginError.Text = GetLocalResourceObject ("LabelMsg.IncorrectPassword").ToString();
            }
            else
            {
                lblLoginError.Text = "";
            }
        }
        
        #endregion
        #region Methods
        /// <summary>
        /// Empties the password box so the control can be shown again without the previous entry.
        /// </summary>
        public void Initialize()
        {
            txtPassword.Text = "";
        }
        #endregion
    }
}
