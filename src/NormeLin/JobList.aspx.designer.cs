namespace NormeLin
{
    public partial class JobList
    {
        protected global::System.Web.UI.WebControls.Label LabelJobHeading;
        protected global::System.Web.UI.WebControls.Label LabelCreateJobHeading;
        protected global::NormeLin.Controls.CDBFilter CDBFilter1;
        protected global::System.Web.UI.WebControls.Panel PanelJobList;
        protected global::System.Web.UI.WebControls.LinkButton LBtnJobSearch;
        protected global::System.Web.UI.WebControls.LinkButton BtnAddNew;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonImportJobs;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportJobs;
        protected global::System.Web.UI.WebControls.HiddenField hdTenderType;
        protected global::System.Web.UI.WebControls.HiddenField hdPageIndex;
        protected global::System.Web.UI.WebControls.HiddenField hdIsTemplate;
        protected global::System.Web.UI.WebControls.Label LabelDisplayCount;
        protected global::System.Web.UI.WebControls.Label LabelPageSize;
        protected global::System.Web.UI.WebControls.DropDownList dlPageSize;
        protected global::System.Web.UI.WebControls.Label LabelSort;
        protected global::System.Web.UI.WebControls.DropDownList dlSortBy;
        protected global::System.Web.UI.WebControls.LinkButton btnExpand;
        protected global::System.Web.UI.WebControls.LinkButton btnCollapse;
        protected global::System.Web.UI.WebControls.GridView GridViewJobList;
        protected global::System.Web.UI.WebControls.Panel PanelImport;
        protected global::System.Web.UI.WebControls.Label LabelImportInfo;
        protected global::System.Web.UI.WebControls.Label LabelTitleJob0;
        protected global::System.Web.UI.WebControls.Label LabeliSpecProject;
        protected global::System.Web.UI.WebControls.DropDownList DropdownListiSpecProjects;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowProjectExchangeRate;
        protected global::System.Web.UI.WebControls.Label LabelExchangeRate;
        protected global::System.Web.UI.WebControls.Label LabelExchangeRateInformation;
        protected global::System.Web.UI.WebControls.Label LabelForeignCurrency;
        protected global::Telerik.Web.UI.RadNumericTextBox RNTBExchangeRate0;
        protected global::System.Web.UI.WebControls.Label LabelBaseCurrency;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonImport;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancel;
        protected global::System.Web.UI.WebControls.Panel PanelJobDetail;
        protected global::System.Web.UI.WebControls.Label LabelTitleJob;
        protected global::System.Web.UI.WebControls.Label LabelJobNumber;
        protected global::Telerik.Web.UI.RadTextBox RTBJobNumber;
        protected global::System.Web.UI.WebControls.Label LabelJobName;
        protected global::Telerik.Web.UI.RadTextBox RTBJobName;
        protected global::System.Web.UI.WebControls.Label LabelSite;
        protected global::Telerik.Web.UI.RadTextBox RTBSite;
        protected global::System.Web.UI.WebControls.Label LabelJobCountry;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListJobCountry;
        protected global::System.Web.UI.WebControls.Label LabelSupplier;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListSupplier;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAddSupplier;
        protected global::System.Web.UI.WebControls.Panel PanelAddSupplier;
        protected global::System.Web.UI.WebControls.TextBox TextBoxSupplier;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonSaveSupplier;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelSupplier;
        protected global::System.Web.UI.WebControls.Label LabelDatePurchase;
        protected global::Telerik.Web.UI.RadDatePicker RDPDatePurchase;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowCurrency;
        protected global::System.Web.UI.WebControls.Label LabelCurrency;
        protected global::System.Web.UI.WebControls.DropDownList DDLCurrency;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowExchangeRate;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::Telerik.Web.UI.RadNumericTextBox RNTBExchangeRate;
        protected global::System.Web.UI.WebControls.LinkButton BtnSaveChanges;
        protected global::System.Web.UI.WebControls.LinkButton LBtnCancel;
    }
}
