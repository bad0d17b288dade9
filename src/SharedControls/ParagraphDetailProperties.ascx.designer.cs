namespace SharedControls
{
    public partial class ParagraphDetailProperties
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Property_DIV;
        protected global::System.Web.UI.HtmlControls.HtmlTable Table3;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow TR1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TD1;
        protected global::System.Web.UI.WebControls.Label LabelLanguage;
        protected global::System.Web.UI.WebControls.Label LabelParagrapDetailProperties;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow TR2;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TD2;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TD3;
        protected global::System.Web.UI.WebControls.TextBox txtBoxParaDetailName;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow TR3;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TD4;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TD5;
        protected global::System.Web.UI.WebControls.DropDownList ddlSpecialistUser;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow TR4;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TD6;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TD7;
        protected global::System.Web.UI.WebControls.DropDownList ddlStatus;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow TR7;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TD12;
        protected global::System.Web.UI.WebControls.LinkButton btnEditParaDetailSave1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden SelectedIndex;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden ItemID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden HistoryID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdBProperties;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdBEditor;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdBLinked;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdBHistory;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdTabVisibility;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdPermission;
    }
}
