namespace NormeLin.Controls
{
    public partial class CDBFilter
    {
        protected global::System.Web.UI.WebControls.Label LabelCostDBHeading;
        protected global::System.Web.UI.WebControls.Label LabelKeywords;
        protected global::System.Web.UI.WebControls.TextBox TextBoxKeywords;
        protected global::System.Web.UI.WebControls.Label LabelBreweryName;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListBrewery;
        protected global::System.Web.UI.WebControls.Label LabelBreweryLocation;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListBreweryLocation;
        protected global::System.Web.UI.WebControls.Label LabelSupplierName;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListSupplierName;
        protected global::System.Web.UI.WebControls.Label LabelSupplierLocation;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListSupplierLocation;
        protected global::System.Web.UI.WebControls.Label LabelDateRange;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListDateSelector;
        protected global::Telerik.Web.UI.RadDatePicker RadDatePickerPublicationDate;
        protected global::System.Web.UI.WebControls.Label LabelPublicationDateAnd;
        protected global::Telerik.Web.UI.RadDatePicker RadDatePickerPublicationDateTo;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonClearFilter;
    }
}
