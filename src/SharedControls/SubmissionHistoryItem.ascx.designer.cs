namespace SharedControls
{
    public partial class SubmissionHistoryItem
    {
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ProjectID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdResponseID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdWorkingMode;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdVendorID;

        protected global::System.Web.UI.WebControls.Label lblCurrentOffer1;

        protected global::System.Web.UI.WebControls.Label lblResponseOption;

        protected global::System.Web.UI.WebControls.Panel PanelDelDays_Negotiate;

        protected global::System.Web.UI.WebControls.Label txtDelDays_Negotiate;

        protected global::System.Web.UI.WebControls.Panel PanelComDays_Negotiate;

        protected global::System.Web.UI.WebControls.Label txtComDays_Negotiate;

        protected global::System.Web.UI.WebControls.Panel panelPromDate_Negotiate;

        protected global::System.Web.UI.WebControls.Label CalPromDate_Negotiate;

        protected global::System.Web.UI.WebControls.Panel panelPromComDate_Negotiate;

        protected global::System.Web.UI.WebControls.Label calReqComDate_Negotiate;

        protected global::System.Web.UI.WebControls.Panel panelPrice_Negotiate;

        protected global::System.Web.UI.WebControls.Label txtPrice_Negotiate;

        protected global::System.Web.UI.WebControls.Label lblUnit_Negotiate;

        protected global::System.Web.UI.WebControls.Label lblTotal_Negotiate;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowCompliance;

        protected global::System.Web.UI.WebControls.Label drpCompliance_Negotiate;

        protected global::System.Web.UI.WebControls.Panel PanelNegotiateComments;

        protected global::System.Web.UI.WebControls.Label txtComment_Negotiate;

        protected global::System.Web.UI.WebControls.Repeater rptAttachment_Negotiate;

        protected global::System.Web.UI.WebControls.Panel PanelAccept;

        protected global::System.Web.UI.WebControls.Label lblAcceptedBy;
    }
}
