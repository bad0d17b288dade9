/*
 * Answers a posted license key with a plain-text status, and only on a non-postback request. It
 * assigns the form field License to Globals.LicenseKey, then reads the property back. It writes
 * SUCCESS when the value read equals the posted one, FAIL when it differs, and UNDEFINED when no
 * License field was posted.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using BeldeRen;
using BeldeRen.Utils;

namespace NormeLin
{
    public partial class LicenseHandler : System.Web.UI.Page
    {
        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                string sResult = "UNDEFINED";
                
                // License key is passed in.
                if (Request.Form["License"] != null)
                {
                    Globals.LicenseKey = Request.Form["License"];

                    // The license is valid.
                    if (Globals.LicenseKey == Request.Form["License"])
                    {
                        sResult = "SUCCESS";
                    }
                    // Invalid license.
                    else
                    {
                        sResult = "FAIL";
                    }
                }
                Response.Write(sResult);
            }
        }
        #endregion
    }
}
