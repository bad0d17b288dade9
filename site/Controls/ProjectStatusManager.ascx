<%@ Control Language="C#" AutoEventWireup="true" Inherits="NormeLin.Controls.ProjectStatusManager" %>
<%@ Register TagPrefix="uc" TagName="HelpControl" Src="~/Controls/HelpControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="UnsuccessUserList" Src="~/Controls/UnsuccessUserList.ascx" %>
<%@ Register TagPrefix="uc" TagName="VendorProjectStatus" Src="~/Controls/VendorProjectStatus.ascx" %>
<%@ Register TagPrefix="uc" TagName="DocumentGenerator" Src="~/Controls/DocumentGenerator.ascx" %>
<%-- The tender's workflow ("to do"): open tasks with their links and password confirmations, then the completed tasks. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><script type="text/javascript">
    function LinkButtonActionClicking(id, e) { if ((e.keyCode || e.which) == 13) { var b = document.getElementById(id); if (b) { if (b.click) b.click(); else eval(b.href); } return false; } return true; }
    function CheckChangeShortList(box, linkId) { $find('<%= RadAjaxPanel1.ClientID %>').ajaxRequest((box.checked ? 'UPDATE|' : 'DELETE|') + linkId); }
</script></telerik:RadCodeBlock>
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server" OnAjaxRequest="RadAjaxPanel1_AjaxRequest">
<asp:Panel ID="PanelProjectStatus" runat="server">
  <uc:HelpControl ID="HelpControl1" runat="server" />
  <table class="Form">
  <tr id="RowOpenTasks" runat="server"><td>
  <asp:Label ID="Label1" runat="server" Text="Open tasks" />
  </td></tr>
  <tr id="RowTenderPreparation" runat="server"><td>
  <asp:Label ID="Label2" runat="server" Text="Tender preparation" />
  <asp:PlaceHolder ID="PlaceHolder1" runat="server" />
  <uc:HelpControl ID="HelpControl2" runat="server" />
  </td></tr>
  <tr id="RowPublicationDates" runat="server"><td>
  <asp:Label ID="LabelSetPublicationDates" runat="server" Text="Set publication dates" />
  <asp:LinkButton ID="btnSetDates" runat="server" CausesValidation="false" OnClick="btnSetDates_Click" Text="Set the publication dates" />
  <uc:HelpControl ID="HelpControl3" runat="server" />
  </td></tr>
  <tr id="RowAssignInternalUsers" runat="server"><td>
  <asp:Label ID="LabelAssignInternalUsers" runat="server" Text="Assign internal users" />
  <asp:Label ID="LabelOutstandingInternalUserRoles" runat="server" Text="Outstanding internal user roles" />
  <asp:LinkButton ID="LinkButtonConfigureTA" runat="server" CausesValidation="false" OnClick="LinkButtonConfigureTA_Click" Text="Assign publication approvers" />
  <asp:LinkButton ID="LinkButtonAssignPurchasingApprovers" runat="server" CausesValidation="false" OnClick="LinkButtonAssignPurchasingApprovers_Click" Text="Assign purchasing approvers" />
  <asp:LinkButton ID="LinkButtonAssignAFEApprovers" runat="server" CausesValidation="false" OnClick="LinkButtonAssignAFEApprovers_Click" Text="Assign AFE approvers" />
  <asp:LinkButton ID="LinkButtonAssignBidOpeningApprovers" runat="server" CausesValidation="false" OnClick="LinkButtonAssignBidOpeningApprovers_Click1" Text="Assign bid opening approvers" />
  <uc:HelpControl ID="HelpControl4" runat="server" />
  </td></tr>
  <tr id="RowAssignVendorUsers" runat="server"><td>
  <asp:Label ID="LabelAssignVendorUsers" runat="server" Text="Assign vendor users" />
  <uc:HelpControl ID="HelpControl5" runat="server" />
  </td></tr>
  <tr id="RowFinancialApproval" runat="server"><td>
  <asp:Label ID="LabelFinancialApproval" runat="server" Text="Financial approval" />
  <asp:Label ID="LabelFinancialApprovalInProcess" runat="server" Text="" />
  <asp:LinkButton ID="LinkButtonStartFinancialApproval" runat="server" CausesValidation="false" OnClick="LinkButtonStartFinancialApproval_Click" Text="Start financial approval" />
  <asp:LinkButton ID="LinkButtonApproveFinance" runat="server" CausesValidation="false" OnClick="LinkButtonApproveFinance_Click" Text="Approve finance" />
  <uc:HelpControl ID="HelpControl6" runat="server" />
  </td></tr>
  <tr id="RowPublicationApproval" runat="server"><td>
  <asp:Label ID="LabelPublicationApproval" runat="server" Text="Publication approval" />
  <asp:Label ID="LabelPublicationApprovalInProcess" runat="server" Text="" />
  <asp:LinkButton ID="LinkButtonStartPublicationApproval" runat="server" CausesValidation="false" OnClick="LinkButtonStartPublicationApproval_Click" Text="Start the publication approval" />
  <asp:LinkButton ID="LinkButtonApprovePublication" runat="server" CausesValidation="false" OnClick="LinkButtonApprovePublication_Click" Text="Approve the publication" />
  <uc:HelpControl ID="HelpControl7" runat="server" />
  </td></tr>
  <tr id="RowSendVendorInvitations" runat="server"><td>
  <asp:Label ID="LabelSendVendorInvitations" runat="server" Text="Send vendor invitations" />
  <asp:Label ID="LabelSendVendorInvitationsLinked" runat="server" Text="Send vendor invitations linked" />
  <asp:LinkButton ID="LinkButtonSendInvitationsToVendor" runat="server" CausesValidation="false" OnClick="LinkButtonSendInvitationsToVendor_Click" Text="Send the invitations" />
  <uc:HelpControl ID="HelpControl8" runat="server" />
  </td></tr>
  <tr id="RowPublishTender" runat="server"><td>
  <asp:Label ID="LabelPublishTender" runat="server" Text="Publish tender" />
  <asp:Label ID="LabelLinkedPublicationInfo" runat="server" Text="Linked publication info" />
  <asp:LinkButton ID="LinkButtonPublishTender" runat="server" CausesValidation="false" OnClick="LinkButtonPublishTender_Click" Text="Publish the tender" />
  <asp:Panel ID="PanelEnterPublishPassword" runat="server">
    <asp:Label ID="LabelPublicationPassword" runat="server" Text="Your password" />
    <asp:TextBox ID="TextBoxPublisTenderPassword" runat="server" TextMode="Password" />
    <asp:LinkButton ID="LinkButtonPublishTenderConfirm" runat="server" CausesValidation="false" OnClick="LinkButtonPublishTenderConfirm_Click" Text="Publish" />
    <asp:LinkButton ID="LinkButtonPublishPasswordCancel" runat="server" CausesValidation="false" OnClick="LinkButtonPublishPasswordCancel_Click" Text="Cancel" />
    <uc:HelpControl ID="HelpControl9" runat="server" />
  </asp:Panel>
  </td></tr>
  <tr id="RowOpenBids" runat="server"><td>
  <asp:Label ID="LabelOpenBids" runat="server" Text="Open bids" />
  <asp:Label ID="LabelBidOpeningInfo" runat="server" Text="Bid opening info" />
  <asp:LinkButton ID="LinkButtonOpenBids" runat="server" CausesValidation="false" OnClick="LinkButtonOpenBids_Click" Text="Open the bids" />
  <asp:Panel ID="PanelOpenBidsPassword" runat="server">
    <asp:Label ID="LabelOpenBidsPasswordHeading" runat="server" Text="Your password" />
    <asp:TextBox ID="TextBoxOpenBidsPassword" runat="server" TextMode="Password" />
    <asp:LinkButton ID="LinkButtonOpenBidsPassword" runat="server" CausesValidation="false" OnClick="LinkButtonOpenBidsPassword_Click" Text="Open" />
    <asp:LinkButton ID="LinkButtonOpenBidsCancel" runat="server" CausesValidation="false" OnClick="LinkButtonOpenBidsCancel_Click" Text="Cancel" />
    <uc:HelpControl ID="HelpControl10" runat="server" />
  </asp:Panel>
  </td></tr>
  <tr id="RowObtainBidOpeningApproval" runat="server"><td>
  <asp:Label ID="LabelObtainBidOpeningApproval" runat="server" Text="Obtain bid opening approval" />
  <asp:Label ID="LabelBidOpeningApprovalInProcess" runat="server" Text="Bid opening approval in process" />
  <asp:LinkButton ID="LinkButtonApproveBidOpening" runat="server" CausesValidation="false" OnClick="LinkButtonApproveBidOpening_Click" Text="Approve bid opening" />
  <uc:HelpControl ID="HelpControl11" runat="server" />
  </td></tr>
  <tr id="RowEvaluateAndShortlist" runat="server"><td>
  <asp:Label ID="LabelEvaluateAndShortlist" runat="server" Text="Evaluate and shortlist" />
  <asp:LinkButton ID="LinkButtonEndTechNegotiations" runat="server" CausesValidation="false" OnClick="LinkButtonEndTechNegotiations_Click" Text="End tech negotiations" />
  <asp:LinkButton ID="LinkButtonEndFinNegotiations" runat="server" CausesValidation="false" OnClick="LinkButtonEndFinNegotiations_Click" Text="End fin negotiations" />
  <asp:LinkButton ID="LinkButtonShortListVendor" runat="server" CausesValidation="false" OnClick="LinkButtonShortListVendor_Click" Text="Short list vendor" />
  <uc:HelpControl ID="HelpControl12" runat="server" />
  </td></tr>
  <tr id="RowVendorShortlist" runat="server"><td>
  <asp:Label ID="LabelShortlistVendorInfo" runat="server" Text="Shortlist vendor info" />
  <telerik:RadGrid ID="dgVendorShortlist" runat="server" AutoGenerateColumns="false" OnItemDataBound="dgVendorShortlist_ItemDataBound"><MasterTableView DataKeyNames="ID"><Columns><telerik:GridBoundColumn DataField="ID" HeaderText="ID" Display="false" /><telerik:GridBoundColumn DataField="BusinessName" HeaderText="Vendor" /><telerik:GridBoundColumn DataField="SubmissionStatusString" HeaderText="Submission" /><telerik:GridTemplateColumn HeaderText="Shortlisted"><ItemTemplate><asp:CheckBox ID="CheckBoxShortlisted" runat="server" /></ItemTemplate></telerik:GridTemplateColumn></Columns></MasterTableView></telerik:RadGrid>
  <asp:LinkButton ID="LinkButtonCloseShortlist" runat="server" CausesValidation="false" OnClick="LinkButtonCloseShortlist_Click" Text="Close shortlist" />
  </td></tr>
  <tr id="RowAwardApproval" runat="server"><td>
  <asp:Label ID="LabelAwardApproval" runat="server" Text="" />
  <asp:Label ID="LabelAwardApprovalInProcess" runat="server" Text="Award approval in process" />
  <asp:LinkButton ID="LinkButtonApproveAwarding" runat="server" CausesValidation="false" OnClick="LinkButtonObtainAwardApproval_Click" Text="Approve awarding" />
  <uc:HelpControl ID="HelpControl13" runat="server" />
  </td></tr>
  <tr id="RowSelectWinningBid" runat="server"><td>
  <asp:Label ID="LabelSelectWinningBid" runat="server" Text="Select winning bid" />
  <asp:LinkButton ID="LinkButtonSelectWinningBid" runat="server" CausesValidation="false" OnClick="LinkButtonSelectWinningBid_Click" Text="Select winning bid" />
  <uc:HelpControl ID="HelpControl14" runat="server" />
  </td></tr>
  <tr id="RowSelectWinningBidVendorList" runat="server"><td>
  <asp:Label ID="LabelSelectWinningBidInfo" runat="server" Text="Select winning bid info" />
  <asp:DropDownList ID="DropDownListSelectWinningBid" runat="server" OnSelectedIndexChanged="DropDownListSelectWinningBid_SelectedIndexChanged" AutoPostBack="true" />
  <telerik:RadGrid ID="RGSubTenders" runat="server" AutoGenerateColumns="false" OnItemDataBound="RGSubTenders_ItemDataBound"><MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID"><Columns><telerik:GridTemplateColumn HeaderText="Sub-tender"><ItemTemplate><asp:HyperLink ID="HLSubTender" runat="server" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %>' /></ItemTemplate></telerik:GridTemplateColumn><telerik:GridTemplateColumn HeaderText="Award"><ItemTemplate><asp:CheckBox ID="CkBAward" runat="server" AutoPostBack="true" OnCheckedChanged="CkBAward_CheckedChanged" /></ItemTemplate></telerik:GridTemplateColumn></Columns></MasterTableView></telerik:RadGrid>
  <asp:Panel ID="Panel4" runat="server">
    <asp:Label ID="Label6" runat="server" Text="Password" />
    <asp:TextBox ID="TextBox1" runat="server" TextMode="Password" OnTextChanged="TextBox1_TextChanged" />
    <asp:LinkButton ID="btnWinningBidConfirm" runat="server" CausesValidation="false" OnClick="btnWinningBidConfirm_Click" Text="Award" />
    <asp:LinkButton ID="LinkButton3" runat="server" CausesValidation="false" OnClick="LinkButton3_Click" Text="Cancel" />
  </asp:Panel>
  <asp:LinkButton ID="LinkButtonSelectBidConfirm" runat="server" CausesValidation="false" OnClick="LinkButtonSelectBidConfirm_Click" Text="Confirm" />
  <asp:LinkButton ID="LinkButtonSelectWinningBidCancel" runat="server" CausesValidation="false" OnClick="LinkButtonSelectWinningBidCancel_Click" Text="Cancel" />
  </td></tr>
  <tr id="RowSetContractPreparationEndDate" runat="server"><td>
  <telerik:RadDatePicker ID="RadDatePickerContractPreparationEnd" runat="server" />
  <asp:LinkButton ID="LinkButtonSetContractPreparationEndDate" runat="server" CausesValidation="false" OnClick="LinkButtonSetContractPreparationEndDate_Click" Text="Set contract preparation end date" />
  <uc:HelpControl ID="HelpControl15" runat="server" />
  </td></tr>
  <tr id="RowSetContractDate" runat="server"><td>
  <telerik:RadDatePicker ID="RadDatePicker1" runat="server" />
  <asp:LinkButton ID="LinkButtonSetContractAwardDate" runat="server" CausesValidation="false" OnClick="LinkButtonSetContractAwardDate_Click" Text="Set contract award date" />
  <uc:HelpControl ID="HelpControl16" runat="server" />
  </td></tr>
  <tr id="RowSupplementaryApproval" runat="server"><td>
  <asp:Label ID="LabelSupplementaryApproval" runat="server" Text="Supplementary approval" />
  <asp:LinkButton ID="LinkButtonSupplementaryApprovalIn" runat="server" CausesValidation="false" OnClick="LinkButtonSupplementaryApprovalIn_Click" Text="Supplementary approval in" />
  <asp:LinkButton ID="LinkButtonSupplementaryApprovalOut" runat="server" CausesValidation="false" OnClick="LinkButtonSupplementaryApprovalOut_Click" Text="Supplementary approval out" />
  <asp:Label ID="LabelSupplementaryApprovalInProgress" runat="server" Text="" />
  <asp:LinkButton ID="LinkButtonObtainSupplementaryAFEApproval" runat="server" CausesValidation="false" OnClick="LinkButtonObtainSupplementaryAFEApproval_Click" Text="Obtain supplementary afeapproval" />
  <uc:HelpControl ID="HelpControl17" runat="server" />
  </td></tr>
  <tr id="RowSendMail" runat="server"><td>
  <asp:LinkButton ID="btnMailUnsuccessBidder" runat="server" CausesValidation="false" OnClick="btnMailUnsuccessBidder_Click" Text="Mail the unsuccessful bidders" />
  <asp:Panel ID="PanelUnsuccessList" runat="server">
    <uc:UnsuccessUserList ID="UnsuccessUserList1" runat="server" />
    <uc:HelpControl ID="HelpControl18" runat="server" />
  </asp:Panel>
  </td></tr>
  <tr id="RowRecoverTender" runat="server"><td>
  </td><td id="Th2" runat="server">
  </td><td id="Td1" runat="server">
  <asp:Label ID="LabelRecoverTender" runat="server" Text="Recover tender" />
  <asp:LinkButton ID="LinkButtonRecoverTender" runat="server" CausesValidation="false" OnClick="LinkButtonRecoverTender_Click" Text="Recover tender" />
  <asp:Panel ID="PanelRecoverTender" runat="server">
    <asp:Label ID="LabelRecoverTenderPassword" runat="server" Text="Your password" />
    <asp:TextBox ID="TextBoxRecoverTenderPassword" runat="server" TextMode="Password" />
    <asp:LinkButton ID="LinkButtonRecoverTenderConfirm" runat="server" CausesValidation="false" OnClick="LinkButtonRecoverTenderConfirm_Click" Text="Recover" />
    <asp:LinkButton ID="LinkButtonRecoverTenderCancel" runat="server" CausesValidation="false" OnClick="LinkButtonRecoverTenderCancel_Click" Text="Cancel" />
    <uc:HelpControl ID="HelpControl19" runat="server" />
  </asp:Panel>
  </td></tr>
  <tr id="RowCompletedTasks" runat="server"><td>
  </td><td id="Th1" runat="server">
  <asp:Label ID="LabelCompletedTasks" runat="server" Text="Completed tasks" />
  </td><td id="Td2" runat="server">
  </td></tr>
  <tr id="RowTenderPreparationCompleted" runat="server"><td>
  </td><td id="Td3" runat="server">
  <asp:Label ID="LabelTenderPreparation" runat="server" Text="Tender preparation" />
  </td><td id="Td4" runat="server">
  <asp:LinkButton ID="LinkButtonReturnToPreparationPhase" runat="server" CausesValidation="false" OnClick="LinkButtonReturnToPreparationPhase_Click" Text="Return to preparation phase" />
  <asp:Panel ID="PanelRestartPreparationPassword" runat="server">
    <asp:Label ID="LabelConfirmTenderPreparationPassword" runat="server" Text="Your password" />
    <asp:TextBox ID="TextBoxConfirmTenderPreparationPassword" runat="server" TextMode="Password" />
    <asp:LinkButton ID="LinkButtonConfirmTenderPreparationPassword" runat="server" CausesValidation="false" OnClick="LinkButtonConfirmTenderPreparationPassword_Click" Text="Confirm" />
    <asp:LinkButton ID="LinkButton1" runat="server" CausesValidation="false" OnClick="LinkButton1_Click" Text="Cancel" />
    <asp:Label ID="LabelTenderPreparationDate" runat="server" Text="Tender preparation date" />
  </asp:Panel>
  </td><td id="Td5" runat="server">
  <asp:Image ID="lbl1" runat="server" />
  </td></tr>
  <tr id="RowPublicationDatesCompleted" runat="server"><td>
  </td><td id="Td6" runat="server">
  <asp:Label ID="LabelPublicationDatesCompleted" runat="server" Text="Publication dates completed" />
  </td><td id="Td7" runat="server">
  </td><td id="Td8" runat="server">
  <asp:Image ID="Image11" runat="server" />
  </td></tr>
  <tr id="RowAssignUsersCompleted" runat="server"><td>
  </td><td id="Td9" runat="server">
  <asp:Label ID="LabelInternalUsersAssigned" runat="server" Text="Internal users assigned" />
  </td><td id="Td10" runat="server">
  <asp:Image ID="Image1" runat="server" />
  </td></tr>
  <tr id="RowVendorUsersAssigned" runat="server"><td>
  <asp:Label ID="LabelVendorUsersAssigned" runat="server" Text="Vendor users assigned" />
  <asp:Image ID="Image2" runat="server" />
  </td></tr>
  <tr id="RowFinancialApprovalCompleted" runat="server"><td>
  <asp:Label ID="LabelFinancialApprovalCompleted" runat="server" Text="Financial approval completed" />
  <asp:Label ID="LabelFinancialApprovalDate" runat="server" Text="Financial approval date" />
  <asp:Image ID="Image3" runat="server" />
  </td></tr>
  <tr id="RowPublicationApprovalCompleted" runat="server"><td>
  <asp:Label ID="LabelPublicationApprovalCompleted" runat="server" Text="Publication approval completed" />
  <asp:Label ID="LabelPublicationApprovalDate" runat="server" Text="Publication approval date" />
  <asp:Image ID="Image4" runat="server" />
  </td></tr>
  <tr id="RowVendorInvitationsSent" runat="server"><td>
  <asp:Label ID="LabelVendorInvitationsSent" runat="server" Text="Vendor invitations sent" />
  <asp:Image ID="Image5" runat="server" />
  </td></tr>
  <tr id="RowTenderPublished" runat="server"><td>
  <asp:Label ID="LabelTenderPublished" runat="server" Text="Tender published" />
  <asp:Label ID="LabelTenderPublishedDate" runat="server" Text="Tender published date" />
  <asp:Image ID="Image6" runat="server" />
  </td></tr>
  <tr id="RowBidOpeningApprovalCompleted" runat="server"><td>
  <asp:Label ID="LabelBidOpeningApprovalCompleted" runat="server" Text="Bid opening approval completed" />
  <asp:Label ID="LabelBidsOpenedDate" runat="server" Text="" />
  <asp:Image ID="Image7" runat="server" />
  </td></tr>
  <tr id="RowEvaluateAndShortlistCompleted" runat="server"><td>
  <asp:Label ID="LabelEvaluateAndShortlistCompleted" runat="server" Text="Evaluate and shortlist completed" />
  <asp:Label ID="LabelTechnicalNegotiationsCompleteDate" runat="server" Text="" />
  <asp:Label ID="LabelFinancialNegotiationsCompleteDate" runat="server" Text="" />
  <asp:Image ID="Image8" runat="server" />
  </td></tr>
  <tr id="RowAwardApprovalCompleted" runat="server"><td>
  <asp:Label ID="LabelAwardApprovalCompleted" runat="server" Text="" />
  <asp:Image ID="Image9" runat="server" />
  </td></tr>
  <tr id="RowUnsuccessMailToBiddersCompleted" runat="server"><td>
  <asp:Label ID="Label7" runat="server" Text="Unsuccessful bidders mailed" />
  <asp:Label ID="Label8" runat="server" Text="" />
  <asp:Image ID="Image12" runat="server" />
  </td></tr></table>
</asp:Panel>
</telerik:RadAjaxPanel>
<asp:Panel ID="PanelVendorProjecStatus" runat="server">
<uc:VendorProjectStatus ID="VendorProjectStatus1" runat="server" />
</asp:Panel>
<uc:DocumentGenerator ID="DocumentGenerator1" runat="server" />
<telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
