/*
 * Serves both registration and profile viewing at level 4. Anonymous visitors get a registration
 * heading and a blank vendor profile. Logged-in users get their own profile, or another user's
 * when the UserID parameter names someone else. The log button appears only for logged-in users
 * and redirects to the log of the profile in view.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NormeLin.App_Data;
using BeldeRen;

namespace NormeLin
{
    public class UserProfile : BasePage
    {
        protected System.Web.UI.WebControls.Label LabelUserProfileHeading;
        protected SharedControls.HelpControl HelpControl1;
        protected System.Web.UI.WebControls.Label LabelCompulsoryItems;
        protected System.Web.UI.WebControls.LinkButton btnUserLog;
        protected SharedControls.UserProfile UserProfile1;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.Level = 4;

            if (!Page.IsPostBack)
            {
                HelpControl1.Initialize(false);

                // A zero UserID means nobody is logged in, so the form opens with ID 0 and true,
                // and the log button is hidden.
                if (this.UserID == 0)
                {
                    LabelUserProfileHeading.Text = GetLocalResourceObject("LabelUserProfileHeadingResource1.RegisterText1").ToString();

                    UserProfile1.Initialize(0, true, BusinessUnitType.Vendor, false, "UserProfile", ModuleType.BuyerCenter);
                    this.btnUserLog.Visible = false;
                }
                else
                {
                    // The business unit type in all three branches comes from the viewer's own
                    // record, whichever user is displayed.
                    User user = new User(UserID, "");

                    // With no UserID parameter, ID 0 and true are passed, the same as registration
                    // apart from the unit type.
                    if (Request.QueryString["UserID"] == null)
                        UserProfile1.Initialize(0, true, user.isVendor ? BusinessUnitType.Vendor : BusinessUnitType.Internal, false, "UserProfile", ModuleType.BuyerCenter);
                    else if (UserID == Convert.ToInt32(Request.QueryString["UserID"]))
                        UserProfile1.Initialize(Convert.ToInt32(Request.QueryString["UserID"]), false, user.isVendor ? BusinessUnitType.Vendor : BusinessUnitType.Internal, false,
                           "UserProfile", ModuleType.BuyerCenter);
                    else
                        UserProfile1.Initialize(Convert.ToInt32(Request.QueryString["UserID"]), false, user.isVendor ? BusinessUnitType.Vendor : BusinessUnitType.Internal, false,
                         "UserProperty", ModuleType.BuyerCenter);


                    this.btnUserLog.Visible = true;
                }
            }
        }
        protected void btnUserLog_Click(object sender, EventArgs e)
        {

            // Falls back to the logged-in user's ID when there is no parameter; for example, user
            // 15 goes to ShowUserLog.aspx?UserID=15. The parameter is parsed first, so a
            // non-numeric value throws here.
            Response.Redirect("ShowUserLog.aspx?UserID=" + (Request.QueryString["UserID"] != null ? Convert.ToInt32(Request.QueryString["UserID"]) : UserID));
        }
    }
}
