namespace SharedControls
{
    public partial class RequirementNotes
    {
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowHeading;
        protected global::System.Web.UI.WebControls.Label lblRequirementNotes;
        protected global::SharedControls.HelpControl HelpControl1;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowExcludeVendor;
        protected global::System.Web.UI.WebControls.Label LabelExcluded;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxExcluded;
        protected global::System.Web.UI.WebControls.Label LabelAcceptedByVendor;
        protected global::System.Web.UI.WebControls.Label LabelNotAcceptedByVendor;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowDateEntry;
        protected global::System.Web.UI.WebControls.Label LabelDateEntry;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowDelDays_Negotiate;
        protected global::System.Web.UI.WebControls.Label txtDelDays_Negotiate_Spec;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowComDays_Negotiate;
        protected global::System.Web.UI.WebControls.Label txtComDays_Negotiate_Spec;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowPromDate_Negotiate;
        protected global::System.Web.UI.WebControls.Label CalPromDate_Negotiate_Spec;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowPromComDate_Negotiate;
        protected global::System.Web.UI.WebControls.Label calReqComDate_Negotiate_Spec;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowVendorMustSubmitText;
        protected global::System.Web.UI.WebControls.Label lblVendorMustSubmitText;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowVendorMustSelectCompliance;
        protected global::System.Web.UI.WebControls.Label lblVendorMustSelectCompliance;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowAllowDataOnNonCompliant;
        protected global::System.Web.UI.WebControls.Label lblAllowDataOnNonCompliant;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowSupplyPricing;
        protected global::System.Web.UI.WebControls.Label LabelSupplyPricing;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowBidPricing;
        protected global::System.Web.UI.WebControls.Label LabelBidPricing;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowRequirement;
        protected global::System.Web.UI.WebControls.Label LabelExcludeRequirement;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListExclude;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonSave;
        protected global::System.Web.UI.WebControls.HiddenField hdHeadingID;
        protected global::System.Web.UI.WebControls.HiddenField hdAllProjectPhases;
    }
}
