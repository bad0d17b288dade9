namespace NormeLin
{
    public partial class News
    {
        protected global::System.Web.UI.WebControls.Label LabelNewsHeading;
        protected global::System.Web.UI.WebControls.Panel PanelAdministrativeTasks;
        protected global::System.Web.UI.WebControls.Label LabelAdministrativeTaskHeading;
        protected global::System.Web.UI.WebControls.Label LabelAdminTasksInfo;
        protected global::System.Web.UI.WebControls.HyperLink HyperLinkEditProfile;
        protected global::System.Web.UI.WebControls.HyperLink HyperLinkConfigureSettings;
        protected global::System.Web.UI.WebControls.Panel PanelUpdateAvailable;
        protected global::System.Web.UI.WebControls.Label LabelUpdateAvailableHeading;
        protected global::System.Web.UI.WebControls.Label LabelUpdateInfo;
        protected global::System.Web.UI.WebControls.Label LabelUpgradeHeading;
        protected global::System.Web.UI.WebControls.Label LabelVersionHeading;
        protected global::System.Web.UI.WebControls.Label LabelVersion;
        protected global::System.Web.UI.WebControls.Label LabelReleaseDateHeading;
        protected global::System.Web.UI.WebControls.Label LabelReleaseDate;
        protected global::System.Web.UI.WebControls.Label LabelDescriptionHeading;
        protected global::System.Web.UI.WebControls.Label LabelDescription;
        protected global::System.Web.UI.WebControls.Label LabelDownloadURLHeading;
        protected global::System.Web.UI.WebControls.HyperLink HyperLinkDownloadURL;
        protected global::System.Web.UI.WebControls.Panel PanelGeneralNews;
        protected global::System.Web.UI.WebControls.Label LabelGeneralNewsHeading;
        protected global::System.Web.UI.WebControls.Label LabelMarketingNews;
        protected global::System.Web.UI.WebControls.Label LabelGeneralNews;
    }
}
