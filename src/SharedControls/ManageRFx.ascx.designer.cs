namespace SharedControls
{
    public partial class ManageRFx
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::Telerik.Web.UI.RadNotification ntfRFx;
        protected global::System.Web.UI.WebControls.LinkButton btnAddNewRFx;
        protected global::Telerik.Web.UI.RadGrid gdRFx;
        protected global::System.Web.UI.WebControls.Panel PanelEdit1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.TextBox TxtBox_Editing;
        protected global::System.Web.UI.WebControls.Label LabelProductType;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListProductType;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowDefaultOptions;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td1;
        protected global::System.Web.UI.WebControls.Label LabelDefaultOptions;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td2;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxShowPricingAndHistoryDuringBidding;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxShowPricingComparisonAndHistoryAfterAwarding;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxShowPricingComparisonAfterAwarding;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowDefaultDisclosures;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td3;
        protected global::System.Web.UI.WebControls.Label LabelDefaultDisclosures;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td4;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxDiscloseFinalProjectCostAfterAwarding;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxDisclosePricingComparisonAfterAwarding;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxDiscloseNameOfAwardedVendor;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxDiscloseNamesOfAllBiddingVendorsAfterAwarding;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxDiscloseContractDocumentsAfterAwarding;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowDefaultApprovals;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td5;
        protected global::System.Web.UI.WebControls.Label LabelDefaultApprovals;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell Td6;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxTeamApproval;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxPurchasingApproval;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxAFEApproval;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxBidOpeningApproval;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxAwardApproval;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxContentApproval;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxQuoteSubmissionApprovalBySalesManager;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxQuoteSubmissionApprovalByBranchManager;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxContractAwardApproval;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxProjectStartApproval;
        protected global::System.Web.UI.WebControls.LinkButton btnSaveChanges;
        protected global::System.Web.UI.WebControls.LinkButton btnDeleteRFx;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden SelectedIndex;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden EditIndex;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden DeleteIndex;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden FromWhere;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Selected_ID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGridSelected;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdModuleType;
        protected global::System.Web.UI.WebControls.Button ButtonAction;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdButtonAction;
    }
}
