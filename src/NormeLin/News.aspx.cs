/*
 * Shows a news page built from a remote XML feed and from local checks. On the first load,
 * Page_Load fetches the feed and parses general news, marketing news and a list of releases into
 * the shared m_NewsItem. Three bind methods then each decide whether their panel is shown. Panels
 * are filled only for the user whose ID is 1, and if none becomes visible the request is
 * redirected to Default.aspx. NewsItem, Version and VersionDetail are plain holders for the parsed
 * feed.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Net;
using System.IO;
using System.Reflection;
using NormeLin.App_Data;
using BeldeRen;
using BeldeRen.Utils;

namespace NormeLin
{
    public partial class News : BasePage
    {
        /// <summary>
        /// Filled by Page_Load before the bind methods run. If the feed fails, it keeps its empty
        /// strings and empty lists, so the bind methods see no news and no releases.
        /// </summary>
        private NewsItem m_NewsItem = new NewsItem();

        #region "Event Handlers"
        protected void Page_Load(object sender, EventArgs e)
        {
			this.Level = 1; 
            RequireLogin();
            if (!Page.IsPostBack)
            {
                //Load news
                try
                {
                    // GetResponse on a request with a 2000 ms timeout acts as a reachability
                    // check: a slow or failing server throws into the empty catch and parsing is
                    // skipped. XmlTextReader then opens the same URL itself.
                    Uri url = new Uri("http://news.example/twnews/normelin.xml");
                    WebRequest webRequest = WebRequest.Create(url);
                    webRequest.Timeout = 2000;
                    WebResponse webResponse = webRequest.GetResponse();
                    String xmlfile = url.AbsoluteUri;
                    XmlTextReader txtReader = new XmlTextReader(xmlfile);
                    // With DTD processing prohibited, a feed containing a DTD makes Load throw,
                    // and the catch swallows that.
                    txtReader.DtdProcessing = DtdProcessing.Prohibit;

                    XmlDocument doc = new XmlDocument();
                    doc.Load(txtReader);
                    // Takes the second top-level node, which is the root element when the feed
                    // starts with an XML declaration. Its children are matched by name, and names
                    // not listed are ignored.
                    XmlNodeList tmpList = doc.ChildNodes[1].ChildNodes;
                    foreach (XmlNode node in tmpList)
                    {
                        //Load General News
                        if (node.Name == "generalnews")
                        {
                            m_NewsItem.GeneralNews = node.InnerText;
                        }

                        //Load Marketing News
                        if (node.Name == "marketingnews")
                        {
                            m_NewsItem.MarketingNews = node.InnerText;
                        }

                        //Load Releases
                        if (node.Name == "releases")
                        {
                            foreach (XmlNode release in node.ChildNodes)
                            {
                                // Each child of releases becomes one Version, and fields the feed
                                // leaves out stay 0 or empty. A non-numeric version number makes
                                // Convert.ToInt32 throw, which abandons the rest of the parse but
                                // keeps the versions already added.
                                Version version = new Version();
                                foreach (XmlNode releaseDetail in release.ChildNodes)
                                {
                                    switch (releaseDetail.Name)
                                    {
                                        case "majorversion": version.Majorversion = Convert.ToInt32(releaseDetail.InnerText); break;
                                        case "minorversion": version.MinorVersion = Convert.ToInt32(releaseDetail.InnerText); break;
                                        case "build": version.Build = Convert.ToInt32(releaseDetail.InnerText); break;
                                        case "releasedate": version.ReleaseDate = releaseDetail.InnerText; break;
                                        case "details":
                                            foreach (XmlNode detail in releaseDetail.ChildNodes)
                                            {
                                                VersionDetail detailItem = new VersionDetail();
                                                foreach (XmlNode productDetail in detail.ChildNodes)
                                                {
                                                    switch (productDetail.Name)
                                                    {
                                                        case "type": detailItem.ProductType = productDetail.InnerText; break;
                                                        case "description": detailItem.Description = productDetail.InnerText; break;
                                                        // Newlines, carriage returns and spaces are stripped
                                                        // from both ends of the link, so the URL check in
                                                        // BindUpgradeInfo sees the bare address.
                                                        case "downloadURL": detailItem.DownloadURL = productDetail.InnerText.Trim(new char[] { '\n','\r',' '}); break;
                                                    }
                                                }
                                                version.VersionDetails.Add(detailItem);
                                            }
                                            break;
                                    }
                                }
                                m_NewsItem.Versions.Add(version);
                            }
                        }
                    }

                }catch{
                }

                // All three bind calls always run, because each one also sets its own panel's
                // visibility; redirect stays false only when no panel ends up shown.
                bool redirect = false;
                //Check Admin tasks
                if (bindAdminTasks()) redirect = true;

                //Load upgrade info
                if (BindUpgradeInfo()) redirect = true;

                //Load general news
                if (BindGeneralNews()) redirect = true;

                //redirect if nothing to display
                if (!redirect) Response.Redirect("Default.aspx");
            }
        }

        /// <summary>
        /// Shows the general news, HTML-encoded inside a paragraph, only for user 1 and only when
        /// the text is non-empty.
        /// </summary>
        private bool BindGeneralNews()
        {
            PanelGeneralNews.Visible = false;
            bool result = false;
            if (UserID == 1)
            {
                if (m_NewsItem.GeneralNews != "")
                {
                    LabelGeneralNews.Text = String.Format("<p>{0}</p>", HttpUtility.HtmlEncode(m_NewsItem.GeneralNews));
                    result = true;
                }
                PanelGeneralNews.Visible = result;
            }
            return result;
        }

        /// <summary>
        /// Offers an upgrade when a feed release has the same major version as the running assembly
        /// and either a higher minor version, or the same minor version and a higher build.
        /// Example: running 5.1.328, a release of 5.1.400 or 5.2.0 qualifies, but 6.0.0 does not
        /// because the major version differs. Only the first match in feed order is shown.
        /// </summary>
        private bool BindUpgradeInfo()
        {
            PanelUpdateAvailable.Visible = false;
            if (UserID == 1)
            {
                int currentMajor = Assembly.GetExecutingAssembly().GetName().Version.Major;
                int currentMinor = Assembly.GetExecutingAssembly().GetName().Version.Minor;
                int currentbuild = Assembly.GetExecutingAssembly().GetName().Version.Build;
                foreach (Version ver in m_NewsItem.Versions)
                {
                    if (currentMajor == ver.Majorversion && (currentMinor < ver.MinorVersion || (currentMinor == ver.MinorVersion && currentbuild < ver.Build)))
                    {
                        PanelUpdateAvailable.Visible = true;
                        LabelVersion.Text = String.Format("{0}.{1}.{2}", ver.Majorversion, ver.MinorVersion, ver.Build);
                        LabelReleaseDate.Text = HttpUtility.HtmlEncode(ver.ReleaseDate);
                        // When there are several details, the last description wins, and the link
                        // takes the last download URL that parses as an absolute http or https
                        // address; any other value leaves NavigateUrl unchanged.
                        foreach (VersionDetail detail in ver.VersionDetails)
                        {
                            LabelDescription.Text = HttpUtility.HtmlEncode(detail.Description);
                            Uri downloadUri;
                            if (Uri.TryCreate(detail.DownloadURL, UriKind.Absolute, out downloadUri) && (downloadUri.Scheme == Uri.UriSchemeHttp || downloadUri.Scheme == Uri.UriSchemeHttps))
                                HyperLinkDownloadURL.NavigateUrl = detail.DownloadURL;
                        }
                        break;
                    }
                }
            }
            return PanelUpdateAvailable.Visible;
        } 
        
        /// <summary>
        /// Lists setup tasks for user 1: an edit-profile link when the user's first email address
        /// is empty, and a settings link when Globals.SmtpServer still holds "UNDEFINED". The panel
        /// is shown when at least one of the links is.
        /// </summary>
        private bool bindAdminTasks()
        {
            PanelAdministrativeTasks.Visible = false;
            if (UserID == 1)
            {
                bool doneSomething = false;
                User tw_user = new User(UserID, "");
                if (tw_user.EmailAddress1 == "")
                {
                    this.HyperLinkEditProfile.Visible = true;
                    doneSomething = true;
                }
                else
                {
                    this.HyperLinkEditProfile.Visible = false;
                }

                if (Globals.SmtpServer == "UNDEFINED")
                {
                    this.HyperLinkConfigureSettings.Visible = true;
                    doneSomething = true;
                }
                else
                {
                    this.HyperLinkConfigureSettings.Visible = false;
                }

                if (doneSomething)
                {
                    PanelAdministrativeTasks.Visible = true;
                }
                else
                {
                    PanelAdministrativeTasks.Visible = false;
                }
            }
            return PanelAdministrativeTasks.Visible;
        } 
        #endregion

    }

    #region "Supporting Classes"
    /// <summary>
    /// Holds the parsed feed: the two news texts and a list of Version objects, in the order they
    /// appear in the feed.
    /// </summary>
    public class NewsItem
    {
        private ArrayList m_Versions = new ArrayList();
        private string m_GeneralNews = "";
        private string m_MarketingNews = "";

        public ArrayList Versions
        {
            get { return m_Versions; }
        }

        public string GeneralNews
        {
            get { return m_GeneralNews; }
            set { m_GeneralNews = value; }
        }

        public string MarketingNews
        {
            get { return m_MarketingNews; }
            set { m_MarketingNews = value; }
        }
    }

    /// <summary>
    /// One release from the feed. Because this class is named Version, inside this namespace the
    /// name refers to it rather than System.Version; the assembly version read in BindUpgradeInfo
    /// is still System.Version, taken from the property's type.
    /// </summary>
    public class Version
    {
        private int m_MajorVersion;
        private int m_MinorVersion;
        private int m_Build;
        private string m_ReleaseDate = "";
        private ArrayList m_VersionDetails = new ArrayList();

        public string ReleaseDate
        {
            get { return m_ReleaseDate; }
            set { m_ReleaseDate = value; }
        }

        public int Majorversion
        {
            get { return m_MajorVersion; }
            set { m_MajorVersion = value; }
        }

        public int MinorVersion
        {
            get { return m_MinorVersion; }
            set { m_MinorVersion = value; }
        }

        public int Build
        {
            get { return m_Build; }
            set { m_Build = value; }
        }

        public ArrayList VersionDetails
        {
            get { return m_VersionDetails; }
        }
    }

    /// <summary>
    /// One line of a release: its type, a description, and a download link that has already been
    /// trimmed.
    /// </summary>
    public class VersionDetail
    {
        private string m_ProductType = "";
        private string m_Description = "";
        private string m_DownloadURL = "";

        public string ProductType
        {
            get { return m_ProductType; }
            set { m_ProductType = value; }
        }

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public string DownloadURL
        {
            get { return m_DownloadURL; }
            set { m_DownloadURL = value; }
        }
    }
    
    #endregion

}
