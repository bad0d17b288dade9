namespace NormeLin
{
	public partial class ShowApproval
	{
		protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
		protected global::System.Web.UI.WebControls.Label LabelApprovalHeading;
		protected global::System.Web.UI.WebControls.Panel PanelNoSelection;
		protected global::System.Web.UI.WebControls.Label Label8;
		protected global::System.Web.UI.WebControls.Panel PanelShowSelection;
		protected global::System.Web.UI.WebControls.Label Label9;
		protected global::System.Web.UI.WebControls.DataGrid dgApprovers;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow RowViewTenderDocuments;
		protected global::System.Web.UI.WebControls.Panel PanelDisplay4;
		protected global::System.Web.UI.WebControls.CheckBox ckConfirm;
		protected global::SharedControls.DocumentGenerator DocumentGenerator1;
		protected global::System.Web.UI.WebControls.Panel PanelApprove;
		protected global::System.Web.UI.WebControls.Label Label3;
		protected global::System.Web.UI.HtmlControls.HtmlTableRow RowBidOpeningPolicy;
		protected global::System.Web.UI.WebControls.Label LabelBidOpeningPolicyHeading;
		protected global::System.Web.UI.WebControls.Label LabelBidOpeningPolicy;
		protected global::System.Web.UI.WebControls.Label Label4;
		protected global::System.Web.UI.WebControls.TextBox txtBPassword;
		protected global::System.Web.UI.WebControls.Label Label5;
		protected global::System.Web.UI.WebControls.TextBox txtComment;
		protected global::System.Web.UI.WebControls.LinkButton BYPASS;
		protected global::System.Web.UI.WebControls.LinkButton btnApprove;
		protected global::System.Web.UI.WebControls.LinkButton btnReject;
		protected global::System.Web.UI.WebControls.Label LabelBypass;
	}
}
