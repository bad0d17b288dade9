namespace NormeLin
{
    public partial class ReminderUI
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
        protected global::SharedControls.ReminderProperties ReminderProperties1;
    }
}
