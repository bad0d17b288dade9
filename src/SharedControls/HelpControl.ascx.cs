/*
 * Shows a help icon whose tooltip loads a localized HTML help page chosen by culture, page name,
 * user type and, optionally, the project's approval phase. Initialize builds the page URL and
 * downloads it once to check that it exists. If the download fails, the icon is hidden. Otherwise
 * the URL is registered as the icon's tooltip target. When the tooltip opens, OnAjaxUpdate
 * receives that URL back, accepts it only if it lies under the configured help base, downloads it
 * again and inserts the HTML into the tooltip panel.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BeldeRen.Utils;

namespace SharedControls
{
    public partial class HelpControl : BaseUserControl
    {
        #region Page's Event Subroutines

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every load, so the tooltip manager always uses the control's current skin.
            RadToolTipManager1.Skin = base.Skin();
        }

        #endregion

        #region Method

        /// <summary>
        /// Builds the URL as base/language/page_{user}{phase}.htm. For example, a vendor on a
        /// Japanese thread, with page "ProjectList" and a project in UploadFileCheck, gets
        /// "…ja/ProjectList_e_p.htm". Without a project it gets "…ja/ProjectList_e.htm".
        /// </summary>
        public void Initialize(bool bCheckPhase, string strPage)
        {
            //Varification User Type
            BeldeRen.User CRT_User = new BeldeRen.User(base.UserID, "");
            string strUserType;
            // Vendors get "e" and all other users get "i"; this letter is the user part of the
            // file name.
            if (CRT_User.isVendor == true)
                strUserType = "e";
            else
                strUserType = "i";

            //Localized 区分
            string strCultrer;
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Only the two-letter language is used, so "en-US" and "en-GB" both map to the "en"
            // folder.
            strCultrer = ci.TwoLetterISOLanguageName;
            //Url
            string strUrl = BeldeRen.Utils.Globals.HelpURL;
            // Appends a slash only when HelpURL does not already end with one, so the language
            // folder is always joined with exactly one separator.
            if (BeldeRen.Utils.Globals.HelpURL.ToString().LastIndexOf("/") != BeldeRen.Utils.Globals.HelpURL.Length - 1)
            {
                strUrl = strUrl + "/";
            }
            //Help File Name
            //コントロールが配置されているページファイル名を取得
            string strHelpFileName = string.Empty;

            int iProjectID=0;
            //入札フェーズチェック
            if (bCheckPhase == true && Request.QueryString["ProjectID"] != null)
            {
                // A ProjectID is read only when the caller asks for a phase check. Without one,
                // iProjectID stays 0 and no phase suffix is added.
                iProjectID = System.Convert.ToInt32(Request.QueryString["ProjectID"]);
            }

            if (iProjectID > 0)
            {
                BeldeRen.Project CRT_Project = new BeldeRen.Project(iProjectID, base.UserID);
                // Starts the suffix with "_". A status that matches no case below leaves just "_",
                // giving names like "ProjectList_e_.htm".
                strHelpFileName = "_";

                // Maps groups of approval statuses to one suffix letter each: "p" and "o" for the
                // two client-only stages, "n" for vendor-only stages and "a" for linkage stages.
                switch (CRT_Project.ApprovalStatus) //Vendor，Client
                {
                    case BeldeRen.ApprovalStatus.UploadFileCheck:
                    case BeldeRen.ApprovalStatus.WTPDbReceiveTimeRegister:
                    case BeldeRen.ApprovalStatus.WTPDbClaim:
                    case BeldeRen.ApprovalStatus.SendWTPDb://Cli Only Process
                        //Cli Only 1
                        strHelpFileName = strHelpFileName + "p";
                        break;
                    case BeldeRen.ApprovalStatus.ContractReceiveTimeRegistry:
                    case BeldeRen.ApprovalStatus.ContractClaim:
                    case BeldeRen.ApprovalStatus.SendContract:
                        //Cli Only 2
                        strHelpFileName = strHelpFileName + "o";
                        break;
                    case BeldeRen.ApprovalStatus.VendorBidReportProcecssing: //Vendor Only Process
                    case BeldeRen.ApprovalStatus.VendorBidNotify:
                        //Ven Only 1
                        strHelpFileName = strHelpFileName + "n";
                        break;
                    case BeldeRen.ApprovalStatus.LinkageBidPreparation: //Linkage
                    case BeldeRen.ApprovalStatus.LinkageUploadFile:
                    case BeldeRen.ApprovalStatus.LinkageFileCheck:
                    case BeldeRen.ApprovalStatus.LinkageSendDocuments:
                    case BeldeRen.ApprovalStatus.LinkageContract:
                    case BeldeRen.ApprovalStatus.LinkageCompleted:
                        //コンサル案件 入札準備ページ
                        strHelpFileName = strHelpFileName + "a";
                        break;
                    default:
                        break;
                }
            }

            //Help File Complete
            string strFullHelpURL = "{0}{1}/{2}_{3}{4}.htm";
            strFullHelpURL = string.Format(strFullHelpURL, new Object[] { strUrl, strCultrer, strPage, strUserType, strHelpFileName });

            
            //HTML File Exist Check
            System.Net.WebClient objWebClient = new System.Net.WebClient();
            string sr = string.Empty;
            try
            {
                // The download works as the existence check. Any exception hides the icon and
                // returns before a tooltip is registered, so a missing help page never shows an
                // icon.
                sr = objWebClient.DownloadString(strFullHelpURL);
            }
            catch
            {
                imgHelp.Visible = false;
                return;
            }

            //Ph2（リソースレイアウト）
            //Pageのパス名を取得
            string pageName = string.Empty;
            pageName = System.IO.Path.GetFileName(Request.Path);
            //リソースレイアウトの場合アイコン変更
            if (strPage != pageName.Substring(0, pageName.IndexOf(".aspx")))
            {
                // When strPage names a page other than the one being served, the help16.gif icon
                // is used; otherwise help.gif is used. Both come from the current page theme.
                imgHelp.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/help16.gif", Page.Theme);
            }
            else
            {
                imgHelp.ImageUrl = string.Format("~/App_Themes/{0}/img/icons/treeicons/help.gif", Page.Theme);
            }

            //ToolTip			
            RadToolTipManager1.TargetControls.Add(imgHelp.ClientID, strFullHelpURL, true);

        }

        public void Initialize(bool bCheckPhase)
        {
            // Uses the requested file name without its extension as the help page name, so
            // "ProjectList.aspx" becomes "ProjectList".
            string strPage = System.IO.Path.GetFileName(Request.Path).Substring(0, System.IO.Path.GetFileName(Request.Path).IndexOf(".aspx"));
            this.Initialize(bCheckPhase, strPage);
        }

        #endregion

        #region Events
        /// <summary>
        /// args.Value carries the URL registered in Initialize. The value is checked against the
        /// help base before anything is downloaded.
        /// </summary>
        protected void OnAjaxUpdate(object sender, Telerik.Web.UI.ToolTipUpdateEventArgs args)
        {
            //Web client
            System.Net.WebClient objWebClient = new System.Net.WebClient();

            //Ajax流し込み
            Uri helpUri;
            if (!TryGetHelpUri(args.Value, out helpUri))
            {
                return;
            }
            string strDownloadString = string.Empty;
            strDownloadString = objWebClient.DownloadString(helpUri);

            System.Web.UI.WebControls.Label label = new Label();
            // A new GUID gives each inserted label a unique ID, so repeated tooltip updates do not
            // collide.
            label.ID = Guid.NewGuid().ToString();
            label.Text = strDownloadString;

            args.UpdatePanel.ContentTemplateContainer.Controls.Add(label);
        }

        /// <summary>
        /// Accepts a value only when both it and HelpURL parse as absolute URIs and the value lies
        /// under the help base. The trailing slash makes the help folder itself, not its parent,
        /// the base that IsBaseOf compares against.
        /// </summary>
        private static bool TryGetHelpUri(string strValue, out Uri helpUri)
        {
            helpUri = null;
            string strBase = BeldeRen.Utils.Globals.HelpURL;
            if (string.IsNullOrEmpty(strBase) || string.IsNullOrEmpty(strValue))
                return false;
            if (!strBase.EndsWith("/"))
                strBase = strBase + "/";
            Uri baseUri;
            Uri targetUri;
            if (!Uri.TryCreate(strBase, UriKind.Absolute, out baseUri) || !Uri.TryCreate(strValue, UriKind.Absolute, out targetUri))
                return false;
            if (!baseUri.IsBaseOf(targetUri))
                return false;
            helpUri = targetUri;
            return true;
        }

        #endregion

    }
}
