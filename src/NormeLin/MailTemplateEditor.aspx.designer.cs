namespace NormeLin {
    
    
    public partial class MailTemplateEditor {
        
        protected global::System.Web.UI.WebControls.Label LabelMailTemplateHeading;
        
        protected global::SharedControls.HelpControl HelpControl1;
        
        protected global::System.Web.UI.WebControls.DropDownList dlLanguage;
        
        protected global::System.Web.UI.WebControls.Label Label1;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAFEApproval;
        
        protected global::System.Web.UI.WebControls.Label Label2;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCorrespond;
        
        protected global::System.Web.UI.WebControls.Label Label3;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonDueDate;
        
        protected global::System.Web.UI.WebControls.Label Label4;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonDueInXDays;
        
        protected global::System.Web.UI.WebControls.Label Label5;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonGeneral;
        
        protected global::System.Web.UI.WebControls.Label Label6;
        
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowInspectNotification;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonInspectNotification;
        
        protected global::System.Web.UI.WebControls.Label Label7;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonInvitationToTender;
        
        protected global::System.Web.UI.WebControls.Label Label8;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonInvitationToTenderExtended;
        
        protected global::System.Web.UI.WebControls.Label Label9;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonItemOverdue;
        
        protected global::System.Web.UI.WebControls.Label Label10;
        
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowLibraryChange;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonLibraryChange;
        
        protected global::System.Web.UI.WebControls.Label Label11;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonLoginDetails;
        
        protected global::System.Web.UI.WebControls.Label Label12;
        
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowNCR;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonNCR;
        
        protected global::System.Web.UI.WebControls.Label Label13;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonNegotiate;
        
        protected global::System.Web.UI.WebControls.Label Label1a;
        
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowParagraphNotAvailable;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonPararagraphNotAvailable;
        
        protected global::System.Web.UI.WebControls.Label Label15;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonPurchasingApproval;
        
        protected global::System.Web.UI.WebControls.Label Label16;
        
        protected global::System.Web.UI.HtmlControls.HtmlTableRow RowAlarmReminderDate;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonReminderAlarmDate;
        
        protected global::System.Web.UI.WebControls.Label Label17;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonSupplementaryAFEOverBudget;
        
        protected global::System.Web.UI.WebControls.Label Label18;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonSupplementaryAFERejected;
        
        protected global::System.Web.UI.WebControls.Label Label19;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonSupplementaryAFEWithinBudget;
        
        protected global::System.Web.UI.WebControls.Label Label20;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonTeamApproval;
        
        protected global::System.Web.UI.WebControls.Label Label21;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonTenderAvailableToVendor;
        
        protected global::System.Web.UI.WebControls.Label Label22;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonTenderAvailableToVendorExtended;
        
        protected global::System.Web.UI.WebControls.Label Label23;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonTenderClosed;
        
        protected global::System.Web.UI.WebControls.Label Label24;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonTenderClosedBidsApprovalReady;
        
        protected global::System.Web.UI.WebControls.Label Label25;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonTenderCompletion;
        
        protected global::System.Web.UI.WebControls.Label Label26;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonTenderOpen;
        
        protected global::System.Web.UI.WebControls.Label Label27;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonTenderPublished;
        
        protected global::System.Web.UI.WebControls.Label Label28;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonTenderRejected;
        
        protected global::System.Web.UI.WebControls.Label Label29;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonTenderResult;
        
        protected global::System.Web.UI.WebControls.Label Label30;
        
        protected global::System.Web.UI.WebControls.Panel PanelEditor;
        
        protected global::Telerik.Web.UI.RadEditor RadEditor1;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonRestore;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonSave;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonClose;
        
        protected global::System.Web.UI.WebControls.HiddenField hdSelectedTemplate;
    }
}
