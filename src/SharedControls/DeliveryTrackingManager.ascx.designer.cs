namespace SharedControls
{
    public partial class DeliveryTrackingManager
    {
        protected global::System.Web.UI.WebControls.Panel PanelTrackDelivery;

        protected global::SharedControls.DeliveryTracking DeliveryTracking1;

        protected global::SharedControls.DeliveryTrackingHistory DeliveryTrackingHistory1;

        protected global::System.Web.UI.WebControls.HiddenField hdProjectID;

        protected global::System.Web.UI.WebControls.HiddenField hdWorkingMode;

        protected global::System.Web.UI.WebControls.HiddenField hdUnitID;

        protected global::System.Web.UI.WebControls.HiddenField hdHeadingID;

        protected global::System.Web.UI.WebControls.HiddenField hdisPopup;
    }
}
