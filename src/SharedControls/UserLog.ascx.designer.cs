namespace SharedControls
{
    public partial class UserLog
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.HyperLink HlPrint;
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::Telerik.Web.UI.RadDatePicker CalendarFrom;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::Telerik.Web.UI.RadDatePicker CalendarTo;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.CheckBoxList chkListAction;
        protected global::System.Web.UI.WebControls.LinkButton btnSearch;
        protected global::System.Web.UI.WebControls.Panel PanelShowLog;
        protected global::Telerik.Web.UI.RadGrid RadGridUserLog;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden UserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden UnitID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden UserContextID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden SortField;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden SortOrder;
    }
}
