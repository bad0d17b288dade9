namespace NormeLin
{
    public partial class ShowProjectProgressStatus
    {
        protected global::System.Web.UI.WebControls.Label LabelApprovalSubmissionStatusHeading;
        protected global::System.Web.UI.WebControls.Panel PanelPublicationTAApproval;
        protected global::System.Web.UI.WebControls.Label LabelPublicationApprovalTA;
        protected global::SharedControls.ApprovalStatus ApprovalStatusPublicationTA;
        protected global::System.Web.UI.WebControls.Panel PanelPublicationPAApproval;
        protected global::System.Web.UI.WebControls.Label LabelPublicationApprovalPA;
        protected global::SharedControls.ApprovalStatus ApprovalStatusPublicationPA;
        protected global::System.Web.UI.WebControls.Panel PanelAFEApproval;
        protected global::System.Web.UI.WebControls.Label LabelAFEApproval;
        protected global::SharedControls.ApprovalStatus ApprovalStatusAFEApproval;
        protected global::System.Web.UI.WebControls.Panel PanelBidOpeningApproval;
        protected global::System.Web.UI.WebControls.Label LabelBidOpeningApproval;
        protected global::SharedControls.ApprovalStatus ApprovalStatusBidOpeningApproval;
        protected global::System.Web.UI.WebControls.Panel PanelAwardApproval;
        protected global::System.Web.UI.WebControls.Label LabelAwardApproval;
        protected global::SharedControls.ApprovalStatus ApprovalStatusAwardApproval;
        protected global::System.Web.UI.WebControls.Panel PanelSupplementaryAFEApproval;
        protected global::System.Web.UI.WebControls.Label LabelSupplementaryAFE;
        protected global::SharedControls.ApprovalStatus ApprovalStatusSupplementaryAFE;
        protected global::System.Web.UI.WebControls.Panel PanelVendorSubmissionStatus;
        protected global::System.Web.UI.WebControls.Label LabelSubmissionStatusHeading;
        protected global::Telerik.Web.UI.RadGrid RadGrid2;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Sort;
    }
}
