namespace SharedControls
{
    public partial class HeadingDetails
    {
        protected global::Telerik.Web.UI.RadScriptBlock RadScriptBlock1;

        protected global::System.Web.UI.WebControls.Panel PanelMain;

        protected global::System.Web.UI.WebControls.Panel PanelRequirementNotes;

        protected global::SharedControls.RequirementNotes RequirementNotes1;

        protected global::Telerik.Web.UI.RadDockLayout RadDockLayout1;

        protected global::System.Web.UI.WebControls.Panel PanelDetails;

        protected global::Telerik.Web.UI.RadDockZone rdZoneDetails;

        protected global::Telerik.Web.UI.RadDock PanelTrackDelivery;

        protected global::SharedControls.DeliveryTrackingManager DeliveryTrackingManager1;

        protected global::Telerik.Web.UI.RadDock PanelSubmission;

        protected global::SharedControls.SubmissionManager SubmissionManager1;

        protected global::Telerik.Web.UI.RadDock PanelMessenger;

        protected global::SharedControls.Messenger Messenger1;

        protected global::Telerik.Web.UI.RadDock PanelMsgHistory;

        protected global::SharedControls.MessageHistory MessageHistory1;

        protected global::Telerik.Web.UI.RadDock PanelHideShowPropertyButton;

        protected global::SharedControls.HeadingProperties HeadingProperties1;

        protected global::Telerik.Web.UI.RadDock PanelPreview;

        protected global::SharedControls.HeadingEditor HeadingEditor1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdProjectID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdDocumentID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHeadingID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdWorkingMode;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdIsPopup;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdModuleType;

        protected global::System.Web.UI.WebControls.Button btnSaveState;

        protected global::Telerik.Web.UI.RadScriptBlock RadScriptBlock2;
    }
}
