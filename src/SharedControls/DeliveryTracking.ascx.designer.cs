namespace SharedControls
{
    public partial class DeliveryTracking
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ProjectID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHeadingID;
        protected HelpControl HelpControl1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdVendorID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdAttachment;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRemoveAttachmentList;
        protected global::System.Web.UI.WebControls.Label lblLastUpdate;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td2;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow panelPromDate;
        protected global::System.Web.UI.WebControls.Label lblDelDate;
        protected global::Telerik.Web.UI.RadDatePicker CalPromDate;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow panelReqComDate;
        protected global::System.Web.UI.WebControls.Label lblComDate;
        protected global::Telerik.Web.UI.RadDatePicker calReqComDate;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow PanelPenaltyDate;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::Telerik.Web.UI.RadDatePicker CalPenaltyDate;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow PanelCompletedDate;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::Telerik.Web.UI.RadDatePicker CalCompletedDate;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow panelAccumulatedPenalty;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td3;
        protected global::System.Web.UI.WebControls.Label lblAccummulatePenalty;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox txtHeadingComments;
        protected global::System.Web.UI.WebControls.Label LabelAttachmenHeading;
        protected global::System.Web.UI.WebControls.Repeater rptAttachments;
        protected global::System.Web.UI.WebControls.Label lblAttachInfo;
        protected FileUploader FileUploader1;
        protected global::System.Web.UI.WebControls.LinkButton btnPostSubmission;
        protected global::System.Web.UI.WebControls.HyperLink hlSubmit;
        protected global::System.Web.UI.WebControls.CheckBox ckSaveClose;
        protected global::System.Web.UI.WebControls.Button ButtonAction;
    }
}
