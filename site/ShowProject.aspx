<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowProject" MasterPageFile="~/App_Master/Admin.master" Title="Tender" %>
<%@ Register TagPrefix="nl" TagName="OptionSummary" Src="~/Controls/OptionSummary.ascx" %>
<%@ Register TagPrefix="nl" TagName="ProjectStatusManager" Src="~/Controls/ProjectStatusManager.ascx" %>
<%@ Register TagPrefix="nl" TagName="CountDownTimer" Src="~/Controls/CountDownTimer.ascx" %>
<%@ Register TagPrefix="nl" TagName="LinkManager" Src="~/Controls/LinkManager.ascx" %>
<%@ Register TagPrefix="nl" TagName="LanguageSupport" Src="~/Controls/LanguageSupport.ascx" %>
<%@ Register TagPrefix="uc" TagName="DocumentGrid" Src="~/Controls/DocumentGrid.ascx" %>
<%@ Register TagPrefix="uc" TagName="ProjectUserRole" Src="~/Controls/ProjectUserRole.ascx" %>
<%@ Register TagPrefix="uc" TagName="ProjectVendorRole" Src="~/Controls/ProjectVendorRole.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<telerik:RadScriptBlock ID="RadScriptBlock1" runat="server"><script type="text/javascript">
    function ConfirmCopyProject() { return confirm('Copy this tender?'); }
    function ConfirmDeleteProject(id) { return confirm('Delete this tender?'); }
    function ConfirmSetProjectCompletedStatus() { return confirm('Set this tender to completed?'); }
    function ConfirmSetProjectDeferredStatus() { return confirm('Defer this tender?'); }
    function ConfirmSetProjectCanceledStatus() { return confirm('Cancel this tender?'); }
</script></telerik:RadScriptBlock>
<h1><asp:Label ID="LabelProjectHeading" runat="server" Text="Tender" />
<uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<asp:Panel ID="PaneMain" runat="server">
  <asp:Label ID="LabelProjectName" runat="server" Text="" />
  <asp:Label ID="LabelLastUpdated" runat="server" Text="Last updated" />
  <asp:Label ID="LabelLastUpdated1" runat="server" Text="" />
  <uc:HelpControl ID="HelpControl2" runat="server" />
  <asp:Label ID="LabelSubTenderOf" runat="server" Text="Sub tender of" />
  <asp:HyperLink ID="HyperLinkSubTender" runat="server" Text="" />
  <asp:Label ID="LabelHeadProjectStatus" runat="server" Text="" />
  <nl:CountDownTimer ID="CountDownTimer1" runat="server" />
  <asp:Panel ID="PanelDocks" runat="server">
    <telerik:RadDockLayout ID="RadDockLayout1" runat="server" OnLoadDockLayout="RadDockLayout1_LoadDockLayout" OnSaveDockLayout="RadDockLayout1_SaveDockLayout">
      <telerik:RadDockZone ID="RadDockZone1" runat="server">
        <telerik:RadDock ID="rdDescription" runat="server" Title="Description">
          <asp:Label ID="LabelDescription1" runat="server" Text="" />
        </telerik:RadDock>
        <telerik:RadDock ID="rdProjectInfo" runat="server" Title="ProjectInfo">
          <uc:HelpControl ID="HelpControl3" runat="server" />
          <table class="Form">
          <tr id="RowRFTID" runat="server"><td>
          <asp:Label ID="LabelRFTID" runat="server" Text="Tender ID" />
          <asp:Label ID="LabelTenderID" runat="server" Text="" />
          </td><td id="Td15" runat="server">
          </td></tr>
          <tr id="RowPublishDate" runat="server"><td>
          <asp:Label ID="LabelPublishDate" runat="server" Text="Publish date" />
          <asp:Label ID="LabelPublicationDate" runat="server" Text="" />
          </td></tr>
          <tr id="RowCloseDateTime" runat="server"><td>
          <asp:Label ID="LabelCloseDateTime" runat="server" Text="Close date time" />
          <asp:Label ID="LabelCloseDate" runat="server" Text="" />
          </td></tr>
          <tr id="RowDepartment" runat="server"><td>
          <asp:Label ID="LabelDepartment" runat="server" Text="Department" />
          <asp:Label ID="LabelDepartment1" runat="server" Text="" />
          <asp:Label ID="LabelCategory" runat="server" Text="Category" />
          <asp:Label ID="LabelCategory1" runat="server" Text="" />
          <asp:Label ID="LabelItemType" runat="server" Text="Item type" />
          <asp:Label ID="LabelItemType1" runat="server" Text="" />
          </td></tr>
          <tr id="RowRFTType" runat="server"><td>
          <asp:Label ID="LabelRFTType" runat="server" Text="Rfttype" />
          <asp:Label ID="LabelRFxType" runat="server" Text="" />
          </td></tr>
          <tr id="RowOpenClose" runat="server"><td>
          <asp:Label ID="LabelOpenClose" runat="server" Text="Open close" />
          <asp:Label ID="LabelOpenClosed" runat="server" Text="" />
          </td></tr>
          <tr id="RowProjectPublicVisibility" runat="server"><td>
          <asp:Label ID="LabelProjectPublicVisibility" runat="server" Text="Project public visibility" />
          </td><td id="Td16" runat="server">
          <asp:Label ID="LabelPublicViewDate" runat="server" Text="" />
          </td></tr>
          <tr id="RowProjectStatus" runat="server"><td>
          <asp:Label ID="LabelStatus" runat="server" Text="Status" />
          </td><td id="Td17" runat="server">
          <asp:Label ID="LabelPublicationStatus" runat="server" Text="" />
          </td></tr>
          <tr id="RowStatus" runat="server"><td>
          <asp:Label ID="LabelStatus1" runat="server" Text="Status" />
          </td><td id="Td18" runat="server">
          <asp:Label ID="LabelStatus11" runat="server" Text="" />
          <asp:LinkButton ID="LinkButtonMakeAvailable" runat="server" CausesValidation="false" OnClick="LinkButtonMakeAvailable_OnClick" Text="Make available" />
          </td></tr></table>
          <asp:Panel ID="PanelAdditionalLanguageSupport" runat="server">
            <asp:Repeater ID="RepeaterAdditionalLanguages" runat="server" OnItemDataBound="RepeaterAdditionalLanguages_ItemDataBound"><ItemTemplate><div><nl:LanguageSupport ID="LanguageSupport1" runat="server" /></div></ItemTemplate></asp:Repeater>
            <table class="Form">
            <tr id="trCommercialDate" runat="server"><td>
            <asp:Label ID="Label3" runat="server" Text="Commercial negotiations end" />
            <asp:Label ID="lblCommercialDate" runat="server" Text="" />
            </td></tr>
            <tr id="trTechDate" runat="server"><td>
            <asp:Label ID="Label6" runat="server" Text="Technical negotiations end" />
            <asp:Label ID="lblTechDate" runat="server" Text="" />
            </td></tr>
            <tr id="trContractDate" runat="server"><td>
            <asp:Label ID="Label9" runat="server" Text="Contract preparation end" />
            <asp:Label ID="lblContractDate" runat="server" Text="" />
            </td></tr>
            <tr id="trEffContractDate" runat="server"><td>
            <asp:Label ID="Label11" runat="server" Text="Effective contract date" />
            <asp:Label ID="lblEffContractDate" runat="server" Text="" />
            <asp:LinkButton ID="LinkButton2" runat="server" CausesValidation="false" Text="" />
            </td></tr></table>
          </asp:Panel>
        </telerik:RadDock>
        <telerik:RadDock ID="rdSubTenders" runat="server" Title="SubTenders">
          <nl:LinkManager ID="LinkManager1" runat="server" />
        </telerik:RadDock>
        <telerik:RadDock ID="rdToDo" runat="server" Title="ToDo">
          <nl:ProjectStatusManager ID="ProjectStatusManager1" runat="server" OnBidOpened="ProjectStatusManager1_OnBidOpened" />
          <nl:OptionSummary ID="OptionSummary1" runat="server" />
        </telerik:RadDock>
        <telerik:RadDock ID="rdTools" runat="server" Title="Tools">
          <uc:HelpControl ID="HelpControl4" runat="server" />
          <asp:Label ID="lblEditingTools" runat="server" Text="Editing tools" />
          <asp:Panel ID="PanelEditProject" runat="server">
            <asp:Panel ID="CellLinkButtonEditProject" runat="server">
              <asp:LinkButton ID="LinkButtonEditProject" runat="server" CausesValidation="false" OnClick="LinkButtonEditProject_Click" Text="Edit tender" />
            </asp:Panel>
            <asp:Panel ID="CellLinkButtonCopyProject" runat="server">
              <asp:LinkButton ID="LinkButtonCopyProject" runat="server" CausesValidation="false" OnClick="LinkButtonCopyProject_Click" Text="Copy tender" />
            </asp:Panel>
            <asp:Panel ID="CellLinkButtonSetCompletedStatus" runat="server">
              <asp:LinkButton ID="LinkButtonSetCompletedStatus" runat="server" CausesValidation="false" OnClick="LinkButtonSetCompletedStatus_Click" Text="Set completed" />
            </asp:Panel>
            <asp:Panel ID="CellLinkButtonDefer" runat="server">
              <asp:LinkButton ID="LinkButtonDefer" runat="server" CausesValidation="false" OnClick="LinkButtonDefer_Click" Text="Defer" />
            </asp:Panel>
            <asp:Panel ID="CellLinkButtonCancel" runat="server">
              <asp:LinkButton ID="LinkButtonCancel" runat="server" CausesValidation="false" OnClick="LinkButtonCancel_Click" Text="Cancel" />
            </asp:Panel>
            <asp:Panel ID="CellLinkButtonDeleteProject" runat="server">
              <asp:LinkButton ID="LinkButtonDeleteProject" runat="server" CausesValidation="false" OnClick="LinkButtonDeleteProject_Click" Text="Delete tender" />
            </asp:Panel>
          </asp:Panel>
          <asp:Panel ID="PanelCompare" runat="server">
            <asp:LinkButton ID="LinkButtonCompare" runat="server" CausesValidation="false" OnClick="LinkButtonCompare_Click" Text="Compare with another tender" />
            <table class="Form">
            <tr id="RowEditingLanguage" runat="server"><td>
            <asp:Label ID="LabelEditingLanguages" runat="server" Text="Editing languages" />
            </td><td id="Td19" runat="server">
            <asp:DropDownList ID="DropDownListEditLanguage" runat="server" OnSelectedIndexChanged="DropDownListEditLanguage_SelectedIndexChanged" AutoPostBack="true" />
            </td></tr>
            <tr id="RowKPI" runat="server"><td>
            <asp:Label ID="lblKPI" runat="server" Text="KPI" />
            </td></tr></table>
          </asp:Panel>
          <asp:Panel ID="PanelTimeline" runat="server">
            <asp:LinkButton ID="LinkButtonTimeline" runat="server" CausesValidation="false" OnClick="LinkButtonTimeline_Click" Text="Timeline" />
          </asp:Panel>
          <asp:Panel ID="PanelProjectProgressStatus" runat="server">
            <asp:LinkButton ID="LinkButtonProjectProgressStatus" runat="server" CausesValidation="false" OnClick="LinkButtonProjectProgressStatus_Click" Text="Approval progress" />
            <asp:Label ID="lblFind" runat="server" Text="" />
          </asp:Panel>
          <asp:Panel ID="PanelReminder" runat="server">
            <asp:LinkButton ID="LinkButtonReminder" runat="server" CausesValidation="false" OnClick="LinkButtonReminder_Click" Text="Reminder" />
          </asp:Panel>
          <asp:Panel ID="PanelAttachmentList" runat="server">
            <asp:LinkButton ID="LinkButtonAttachmentList" runat="server" CausesValidation="false" OnClick="LinkButtonAttachmentList_Click" Text="Attachments" />
          </asp:Panel>
          <asp:Panel ID="PanelCorrespondenceList" runat="server">
            <asp:LinkButton ID="LinkButtonCorrespondenceList" runat="server" CausesValidation="false" OnClick="LinkButtonCorrespondenceList_Click" Text="Correspondence" />
            <table class="Form">
            <tr id="RowInspection" runat="server"><td>
            <asp:Label ID="lblInspection" runat="server" Text="Inspection" />
            </td></tr></table>
          </asp:Panel>
          <asp:Panel ID="PanelInspections" runat="server">
            <asp:LinkButton ID="LinkButtonInspections" runat="server" CausesValidation="false" OnClick="LinkButtonInspections_Click" Text="Inspections" />
            <asp:Image ID="ImageInspectionEmail" runat="server" />
            <asp:Image ID="ImageInspectionPublished" runat="server" />
          </asp:Panel>
        </telerik:RadDock>
        <telerik:RadDock ID="rdEvaluationReports" runat="server" Title="EvaluationReports">
          <uc:HelpControl ID="HelpControl5" runat="server" />
          <asp:Panel ID="PanelExecSummary" runat="server">
            <asp:LinkButton ID="LinkButtonExecSummary" runat="server" CausesValidation="false" OnClick="LinkButtonExecSummary_Click" Text="Exec summary" />
            <asp:Label ID="Exec" runat="server" Text="Exec" />
          </asp:Panel>
          <asp:Panel ID="PanelBidEvaluation" runat="server">
            <asp:LinkButton ID="LinkButtonBidEvaluation" runat="server" CausesValidation="false" OnClick="LinkButtonBidEvaluation_Click" Text="Bid evaluation" />
            <asp:Label ID="BidEval" runat="server" Text="Bid eval" />
          </asp:Panel>
          <asp:Panel ID="PanelNonComplianceDetail" runat="server">
            <asp:LinkButton ID="LinkButtonNonComplianceDetail" runat="server" CausesValidation="false" OnClick="LinkButtonNonComplianceDetail_Click" Text="Non compliance detail" />
            <asp:Label ID="Comply" runat="server" Text="Comply" />
          </asp:Panel>
          <asp:Panel ID="PanelScoreDetail" runat="server">
            <asp:LinkButton ID="LinkButtonScoreDetail" runat="server" CausesValidation="false" OnClick="LinkButtonScoreDetail_Click" Text="Score detail" />
            <asp:Label ID="Score" runat="server" Text="Score" />
          </asp:Panel>
          <asp:Panel ID="PanelShowPricing" runat="server">
            <asp:LinkButton ID="LinkButtonShowPricing" runat="server" CausesValidation="false" OnClick="LinkButtonShowPricing_Click" Text="Pricing" />
            <asp:Label ID="Calculator" runat="server" Text="Calculator" />
          </asp:Panel>
          <asp:Panel ID="PanelReverseAuctionReport" runat="server">
            <asp:LinkButton ID="LinkButtonShowVendorReports" runat="server" CausesValidation="false" OnClick="LinkButtonShowVendorReports_Click" Text="Show vendor reports" />
            <asp:Label ID="Reverse" runat="server" Text="Reverse" />
          </asp:Panel>
          <asp:Panel ID="PanelShowPricingComparison" runat="server">
            <asp:LinkButton ID="LinkButtonShowPricingComparison" runat="server" CausesValidation="false" OnClick="LinkButtonShowPricingComparison_Click" Text="Show pricing comparison" />
            <asp:Label ID="Pricing" runat="server" Text="Pricing" />
          </asp:Panel>
          <asp:Panel ID="PanelShowResponseReport" runat="server">
            <asp:LinkButton ID="LinkButtonShowResponseReport" runat="server" CausesValidation="false" OnClick="LinkButtonShowResponseReport_Click" Text="Show response report" />
            <asp:Label ID="lblResponse" runat="server" Text="Response" />
          </asp:Panel>
          <asp:Panel ID="PanelShowCombineEvaluation" runat="server">
            <asp:LinkButton ID="LinkButtonShowCombineEvaluation" runat="server" CausesValidation="false" OnClick="LinkButtonShowCombineEvaluation_Click" Text="Show combine evaluation" />
            <asp:Label ID="Combined" runat="server" Text="Combined" />
          </asp:Panel>
          <asp:Panel ID="PanelShowDeliverablesReport" runat="server">
            <asp:LinkButton ID="LinkButtonShowDeliverablesReport" runat="server" CausesValidation="false" OnClick="LinkButtonShowDeliverablesReport_Click" Text="Show deliverables report" />
            <asp:Label ID="Delivery" runat="server" Text="Delivery" />
          </asp:Panel>
        </telerik:RadDock>
        <telerik:RadDock ID="rdDeliverablesMilstones" runat="server" Title="DeliverablesMilstones">
          <uc:HelpControl ID="HelpControl6" runat="server" />
          <asp:Panel ID="PanelDeliverablesList" runat="server">
            <asp:LinkButton ID="LinkButtonDeliverablesList" runat="server" CausesValidation="false" OnClick="LinkButtonDeliverablesList_Click" Text="Deliverables list" />
            <asp:Label ID="Deliverables" runat="server" Text="Deliverables" />
          </asp:Panel>
          <asp:Panel ID="PanelDeliveryProgress" runat="server">
            <asp:LinkButton ID="LinkButtonDeliveryProgress" runat="server" CausesValidation="false" OnClick="LinkButtonDeliveryProgress_Click" Text="Delivery progress" />
            <asp:Label ID="Progress" runat="server" Text="Progress" />
          </asp:Panel>
        </telerik:RadDock>
        <telerik:RadDock ID="rdDocuments" runat="server" Title="Documents">
          <uc:HelpControl ID="HelpControl7" runat="server" />
          <asp:Label ID="LabelLoginToViewDocuments" runat="server" Text="Login to view documents" />
          <asp:LinkButton ID="LinkButtonAddDocument" runat="server" CausesValidation="false" OnClick="LinkButtonAddDocument_Click" Text="Add document" />
          <asp:LinkButton ID="LinkButtonPasteDocument" runat="server" CausesValidation="false" OnClick="LinkButtonPasteDocument_Click" Text="Paste document" />
          <uc:DocumentGrid ID="DocumentGrid1" runat="server" />
        </telerik:RadDock>
        <telerik:RadDock ID="rdUserAccess" runat="server" Title="UserAccess">
          <uc:HelpControl ID="HelpControl8" runat="server" />
          <uc:ProjectUserRole ID="ProjectUserRole1" runat="server" />
        </telerik:RadDock>
        <telerik:RadDock ID="rdVendorAccess" runat="server" Title="VendorAccess">
          <uc:HelpControl ID="HelpControl9" runat="server" />
          <asp:Label ID="LabelVendorAccessDetail" runat="server" Text="" />
          <asp:LinkButton ID="LinkButtonRegisterVendor" runat="server" CausesValidation="false" OnClick="LinkButtonRegisterVendor_Click" Text="" />
          <asp:Panel ID="PanelVendorRoles" runat="server">
            <uc:ProjectVendorRole ID="ProjectVendorRole1" runat="server" />
          </asp:Panel>
        </telerik:RadDock>
        <telerik:RadDock ID="rdOptons" runat="server" Title="Optons">
          <uc:HelpControl ID="HelpControl10" runat="server" />
          <table class="Form">
          <tr id="RowAuthenticatedUserOptions" runat="server"><td>
          </td><td id="Th7" runat="server">
          <asp:Label ID="LabelAuthenticatedUsers" runat="server" Text="Authenticated users" />
          </td><td id="Td1" runat="server">
          <asp:Image ID="ImageShowPricingAndHistoryDuringBidding" runat="server" />
          <asp:Label ID="LabelShowPricingAndHistoryDuringBidding" runat="server" Text="Show pricing and history during bidding" />
          <asp:Image ID="ImageShowPricingComparisonAndHistoryAfterAwarding" runat="server" />
          <asp:Label ID="LabelShowPricingComparisonAndHistoryAfterAwarding" runat="server" Text="Show pricing comparison and history after awarding" />
          <asp:Image ID="ImageShowPricingComparisonAfterAwarding" runat="server" />
          <asp:Label ID="LabelShowPricingComparisonAfterAwarding" runat="server" Text="Show pricing comparison after awarding" />
          </td></tr>
          <tr id="RowPublicDisclosureOptions" runat="server"><td>
          </td><td id="Th8" runat="server">
          <asp:Label ID="LabelPublicDisclosureOptions" runat="server" Text="Public disclosure options" />
          </td><td id="Td2" runat="server">
          <asp:Image ID="ImageDiscloseFinalProjectCostAfterAwarding" runat="server" />
          <asp:Label ID="LabelDiscloseFinalProjectCostAfterAwarding" runat="server" Text="Disclose final project cost after awarding" />
          </td></tr>
          <tr id="RowDisclosePricingComparisonAfterAwarding" runat="server"><td>
          </td><td id="Td9" runat="server">
          <asp:Image ID="ImageDisclosePricingComparisonAfterAwarding" runat="server" />
          </td><td id="Td10" runat="server">
          <asp:Label ID="LabelDisclosePricingComparisonAfterAwarding" runat="server" Text="Disclose pricing comparison after awarding" />
          <asp:Image ID="ImageDiscloseNameOfAwardedVendor" runat="server" />
          <asp:Label ID="LabelDiscloseNameOfAwardedVendor" runat="server" Text="Disclose name of awarded vendor" />
          <asp:Image ID="ImageDiscloseNamesOfAllBiddingVendorsAfterAwarding" runat="server" />
          <asp:Label ID="LabelDiscloseNamesOfAllBiddingVendorsAfterAwarding" runat="server" Text="Disclose names of all bidding vendors after awarding" />
          </td></tr>
          <tr id="RowApprovalOptions" runat="server"><td>
          </td><td id="Th9" runat="server">
          <asp:Label ID="LabelApprovalsHeading" runat="server" Text="Approvals heading" />
          </td><td id="Td11" runat="server">
          <asp:Image ID="ImageTeamApproval" runat="server" />
          <asp:Label ID="LabelTeamApproval" runat="server" Text="Team approval" />
          <asp:Image ID="ImagePurchasingApproval" runat="server" />
          <asp:Label ID="LabelPurchasingApproval" runat="server" Text="Purchasing approval" />
          <asp:Image ID="ImageAFEApproval" runat="server" />
          <asp:Label ID="LabelAFEApproval" runat="server" Text="AFE approval" />
          <asp:Image ID="ImageOpeningApproval" runat="server" />
          <asp:Label ID="LabelOpeningApproval" runat="server" Text="Opening approval" />
          <asp:Image ID="ImageAwardApproval" runat="server" />
          <asp:Label ID="LabelAwardApproval" runat="server" Text="Award approval" />
          </td></tr></table>
        </telerik:RadDock>
        <telerik:RadDock ID="rdCost" runat="server" Title="Cost">
          <uc:HelpControl ID="HelpControl11" runat="server" />
          <table class="Form">
          <tr id="RowShowCostButton" runat="server"><td>
          </td><td id="Th1" runat="server">
          </td><td id="Td3" runat="server">
          <asp:LinkButton ID="LinkButton1" runat="server" CausesValidation="false" OnClick="LinkButton1_OnClick" Text="" />
          </td></tr>
          <tr id="RowEstimatedCost" runat="server"><td>
          </td><td id="Th2" runat="server">
          <asp:Label ID="Label1" runat="server" Text="Estimated cost" />
          </td><td id="Td4" runat="server">
          <asp:Label ID="lblSymbol" runat="server" Text="" />
          <asp:Label ID="LabelEstimatedCost" runat="server" Text="" />
          </td></tr>
          <tr id="RowShowOrderedUnits" runat="server"><td>
          </td><td id="Th3" runat="server">
          <asp:Label ID="LabelUnitsOrderedHeading" runat="server" Text="Units ordered heading" />
          </td><td id="Td5" runat="server">
          <asp:Label ID="LabelUnitsOrdered" runat="server" Text="" />
          </td></tr>
          <tr id="RowShowActualCost" runat="server"><td>
          </td><td id="Th4" runat="server">
          <asp:Label ID="Label2" runat="server" Text="Awarded cost" />
          </td><td id="Td6" runat="server">
          <asp:Label ID="lblActualCostSymbol" runat="server" Text="" />
          <asp:Label ID="LabelAwardedCost" runat="server" Text="" />
          </td></tr>
          <tr id="RowExchangeRate" runat="server"><td>
          </td><td id="Th5" runat="server">
          <asp:Label ID="Label4" runat="server" Text="Exchange rate" />
          </td><td id="Td7" runat="server">
          <asp:Label ID="lblExchangeRate" runat="server" Text="" />
          </td></tr>
          <tr id="RowAwardedTotalCost" runat="server"><td>
          </td><td id="Th6" runat="server">
          <asp:Label ID="Label7" runat="server" Text="Awarded total cost" />
          </td><td id="Td8" runat="server">
          <asp:Label ID="lblAwardedCostSymbol" runat="server" Text="" />
          <asp:Label ID="lblAwardedTotalCost" runat="server" Text="" />
          </td></tr></table>
        </telerik:RadDock>
      </telerik:RadDockZone>
    </telerik:RadDockLayout>
  </asp:Panel>
</asp:Panel>
<asp:Panel ID="PanelDelete" runat="server">
  <asp:Label ID="LabelProjectDeleted" runat="server" Text="This tender has been deleted." />
</asp:Panel>
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
<telerik:RadAjaxManagerProxy ID="RadAjaxManagerProxy1" runat="server" />
<asp:Button ID="btnSaveState" runat="server" CausesValidation="false" OnClick="btnSaveState_Click" Text="Save state" />
<input type="hidden" id="hdDocumentID" runat="server" />
</asp:Content>
