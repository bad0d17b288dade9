/*
 * Shows a logged-in page that, on first load, displays either a notification text kept in
 * application state or the send-message panel, chosen by the isshowmsg query value. Thread
 * cultures follow the SelLang cookie.
 */
using System;
using System.Web;

using BeldeRen;
using System.Web.Services;

using SharedControls;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NormeLin
{
    public partial class OnlineUsers : App_Data.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            RequireLogin();
            // Panels are switched only on the first request that carries isshowmsg, so postbacks
            // keep whatever visibility the panels already had.
            if (!this.Page.IsPostBack && Request.QueryString["isshowmsg"] != null)
            {
                // Only the exact value "yes" shows the notification, and any other value shows the
                // send panel.
                if (Request.QueryString["isshowmsg"] == "yes")
                {
                    PanelShowMessage.Visible = true;
                    PanelSendMessage.Visible = false;
                    lblAdminTaskHeading.Text = this.GetLocalResourceObject("LabelNormeLinNotification").ToString();
                    this.Page.Title = this.GetLocalResourceObject("LabelNormeLinNotification").ToString();

                    // Application state is shared by all sessions, so every user sees the same
                    // stored message.
                    LabelMessage.Text = Application["TEXTMSG"].ToString();
                }
                else
                {
                    PanelShowMessage.Visible = false;
                    PanelSendMessage.Visible = true;

                    this.OnlineUsers1.Initialize(true);
                }
            }

            // Runs on every request, postbacks included.
            this.OnlineUsers1.Initialize(true);
            InitializeCulture();
        }

        #region Culture region (multiple language site)

        protected override void InitializeCulture()
        {
            string SelectedLanguage = string.Empty;
            HttpCookie ck = Request.Cookies["SelLang"];

            if ((ck != null) && (ck.Value != null))
            {
                SelectedLanguage = ck.Value;

                // GetCultureInfo sets the UI culture that picks localized resources, while
                // CreateSpecificCulture turns a neutral name such as "fr" into "fr-FR" for number
                // and date formatting.
                System.Threading.Thread.CurrentThread.CurrentUICulture =
                System.Globalization.CultureInfo.GetCultureInfo(SelectedLanguage);
                System.Threading.Thread.CurrentThread.CurrentCulture =
                System.Globalization.CultureInfo.CreateSpecificCulture(SelectedLanguage);

            }
            base.InitializeCulture();
        }

        #endregion

        protected void OnlineUsers1_Load(object sender, EventArgs e)
        {

        }
    }
}
