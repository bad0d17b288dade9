/*
 * Shows a user profile for editing to a signed-in user and sets the page culture from a language
 * cookie. On first load, Page_Load decides which user the UserProfile1 control opens. It takes the
 * business unit type from whether the signed-in user is a vendor, and it picks the resource key by
 * comparing the query's UserID with the signed-in one. The log button sends the user to
 * UserLog.aspx for the query's user, or else for the signed-in one.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen.BaseClasses;
using BeldeRen;
using SharedControls;
using Telerik.Web.UI;
using System.Globalization;

namespace NormeLin
{
    public partial class UserProfileEditor : App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Must run first, so a visitor with no session user is redirected to login before any
            // profile is loaded.
            RequireLogin();
            Level = 4;

            if (!IsPostBack)
            {
                User _user = new User(UserID, "");
                if (Request.QueryString["UserID"] == null)
                {
                    // With no query id the control opens with id 0 and true as its second
                    // argument. A non-vendor gets SOC here, not the Internal type that
                    // UserProfile.aspx uses.
                    UserProfile1.Initialize(0,
                                            true,
                                            _user.isVendor ? BusinessUnitType.Vendor : BusinessUnitType.SOC,
                                            false,
                                            "UserProfile",
                                            ModuleType.TenderManager
                                            );
                }
                else
                {
                    {
                        BusinessUnitType _buTypeToShow;
                        if (_user.isVendor)
                        {
                            _buTypeToShow = BusinessUnitType.Vendor;
                        }
                        else
                        {
                            _buTypeToShow = BusinessUnitType.SOC;
                        }
                        // A non-numeric query value throws FormatException. Equal ids open the
                        // control with the "UserProfile" key, and any other id uses
                        // "UserProperty", as when signed-in user 7 views ?UserID=12.
                        int _SelectUserID = Convert.ToInt32(Request.QueryString["UserID"]);
                        if (UserID == _SelectUserID)
                        {
                            UserProfile1.Initialize(_SelectUserID,
                                                    false,
                                                    _buTypeToShow,
                                                    false,
                                                    "UserProfile",
                                                    ModuleType.TenderManager
                                                    );
                        }
                        else
                        {
                            UserProfile1.Initialize(_SelectUserID,
                                                    false,
                                                    _buTypeToShow,
                                                    false,
                                                    "UserProperty",
                                                    ModuleType.TenderManager
                                                    );
                        }
                    }
                }
                btnUserLog.Visible = true;
            }
            //The localized culture must be set when page init
            InitializeCulture();
        }

        /// <summary>
        /// With a SelLang cookie, the UI culture takes the name as given while CurrentCulture gets
        /// a specific culture, so "fr" gives UI culture "fr" and formatting "fr-FR". An unknown
        /// name throws CultureNotFoundException. With no cookie, only the base behaviour runs.
        /// </summary>
        protected override void InitializeCulture()
        {

            String selectedLanguage = string.Empty;
            HttpCookie ck = Request.Cookies["SelLang"];

            if (ck != null && ck.Value != null)
            {
                selectedLanguage = ck.Value;
                System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(selectedLanguage);
                System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(selectedLanguage);
            }
            base.InitializeCulture();
        }

        protected void btnUserLog_Click(Object sender, EventArgs e)
        {
            // A query UserID wins over the signed-in user, and parsing it first keeps the link
            // numeric, so ?UserID=42 leads to UserLog.aspx?UserID=42.
            Response.Redirect(String.Format("UserLog.aspx?UserID={0}",
                Request.QueryString["UserID"] != null?
										Convert.ToInt32(Request.QueryString["UserID"]):UserID
                ));
        }

    }
}
