/*
 * Page code-behind that lists reminders for one project. On the first request it stores the
 * projectid query value and the current user's ID in hidden fields, then fills the reminder list
 * control from them. A postback through ButtonAction reads a pipe-separated command from
 * hdButtonAction, and REMINDERLISTREFRESH reloads the list from the stored IDs.
 */
namespace NormeLin
{
    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using SharedControls;
    using Telerik.Web.UI;
    using NormeLin.App_Data;
    using BeldeRen;

    public class ShowReminder : NormeLin.App_Data.BasePage
    {
        protected System.Web.UI.WebControls.Label LabelRemindersHeading;
        protected System.Web.UI.WebControls.Panel Panel1;
        protected SharedControls.ShowRemindersItem ShowRemindersItem1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdUserContextID;
        protected RadWindowManager RadWindowManager1;
        protected System.Web.UI.WebControls.Button ButtonAction;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
        protected RadCodeBlock RadCodeBlock1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            Level = 3;
            RequireLogin();

            // Runs on every request, postbacks included, because it sits outside the IsPostBack
            // check.
            RadWindowManager1.Skin = Skin(false, false);

            if (!IsPostBack)
            {                
                // With no projectid in the query string, the hidden fields stay empty and the list
                // is not initialized.
                if (Request.QueryString["projectid"] != null)
                {
                    hdProjectID.Value = Request.QueryString["projectid"].ToString();
                    hdUserContextID.Value = this.UserID.ToString();
                        BeldeRen.Project project = new Project(Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(hdUserContextID.Value));
                        ShowRemindersItem1.Initialize(Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(hdUserContextID.Value));                       
                }
            }
        }


        #region Button Event
        protected void ButtonAction_Click(object sender, System.EventArgs e)
        {
            // Only the text before the first pipe picks the action; for example,
            // "REMINDERLISTREFRESH|x" gives "REMINDERLISTREFRESH". Any other action does nothing.
            string[] val = hdButtonAction.Value.Split('|');
            string action = val[0];

            switch (action)
            {
                case "REMINDERLISTREFRESH":
                    // Reads the IDs back from the hidden fields, whose values come back with each
                    // postback.
                    this.ShowRemindersItem1.Initialize(Convert.ToInt32(hdProjectID.Value), Convert.ToInt32(hdUserContextID.Value));
                    break;                
            }
        }
        #endregion

    }
}
