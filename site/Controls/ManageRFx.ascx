<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ManageRFx" %>
<%-- RFx types: a row click posts RFXGRID|id through ButtonAction; Delete() posts DELETE for the open one (Selected_ID).
     The editor shows the default approvals and options of the RFx's product type. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function RFxAction(action) {
        document.getElementById('<%= hdButtonAction.ClientID %>').value = action;
        document.getElementById('<%= ButtonAction.ClientID %>').click();
    }
    function RowClicked(sender, args) { RFxAction('RFXGRID|' + args.getDataKeyValue('ID')); }
    function Delete() { if (confirm('<%= GetStringFromResource("ConfirmDelete") %>')) RFxAction('DELETE'); }
</script>
</telerik:RadCodeBlock>
<telerik:RadNotification ID="ntfRFx" runat="server" />
<p><asp:LinkButton ID="btnAddNewRFx" runat="server" CssClass="Button" OnClick="btnAddNewRFx_Click" meta:resourcekey="btnAddNewRFxResource1" Text="Add RFx type" /></p>
<telerik:RadGrid ID="gdRFx" runat="server">
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowClick="RowClicked" /></ClientSettings>
    <MasterTableView DataKeyNames="ID" ClientDataKeyNames="ID" AutoGenerateColumns="false">
        <Columns><telerik:GridBoundColumn DataField="Name" HeaderText="RFx type" /></Columns>
    </MasterTableView>
</telerik:RadGrid>
<asp:Panel ID="PanelEdit1" runat="server" CssClass="Box">
    <h3><asp:Label ID="Label1" runat="server" meta:resourcekey="Label1Resource1" Text="Edit RFx type" /></h3>
    <table class="Form">
        <tr><td><asp:Label ID="Label5" runat="server" AssociatedControlID="TxtBox_Editing" meta:resourcekey="Label5Resource1" Text="Name" /></td>
            <td><asp:TextBox ID="TxtBox_Editing" runat="server" MaxLength="100" /></td></tr>
        <tr><td><asp:Label ID="LabelProductType" runat="server" AssociatedControlID="DropDownListProductType" meta:resourcekey="LabelProductTypeResource1" Text="Product type" /></td>
            <td><asp:DropDownList ID="DropDownListProductType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListProductType_SelectedIndexChanged" /></td></tr>
        <tr id="RowDefaultOptions" runat="server"><td id="Td1" runat="server"><asp:Label ID="LabelDefaultOptions" runat="server" meta:resourcekey="LabelDefaultOptionsResource1" Text="Default options" /></td>
            <td id="Td2" runat="server">
                <asp:CheckBox ID="CheckBoxShowPricingAndHistoryDuringBidding" runat="server" meta:resourcekey="CheckBoxShowPricingAndHistoryDuringBiddingResource1" Text="Show pricing and history during bidding" /><br />
                <asp:CheckBox ID="CheckBoxShowPricingComparisonAndHistoryAfterAwarding" runat="server" meta:resourcekey="CheckBoxShowPricingComparisonAndHistoryAfterAwardingResource1" Text="Show pricing comparison and history after awarding" /><br />
                <asp:CheckBox ID="CheckBoxShowPricingComparisonAfterAwarding" runat="server" meta:resourcekey="CheckBoxShowPricingComparisonAfterAwardingResource1" Text="Show pricing comparison after awarding" /></td></tr>
        <tr id="RowDefaultDisclosures" runat="server"><td id="Td3" runat="server"><asp:Label ID="LabelDefaultDisclosures" runat="server" meta:resourcekey="LabelDefaultDisclosuresResource1" Text="Default disclosures" /></td>
            <td id="Td4" runat="server">
                <asp:CheckBox ID="CheckBoxDiscloseFinalProjectCostAfterAwarding" runat="server" meta:resourcekey="CheckBoxDiscloseFinalProjectCostAfterAwardingResource1" Text="Disclose the final cost after awarding" /><br />
                <asp:CheckBox ID="CheckBoxDisclosePricingComparisonAfterAwarding" runat="server" meta:resourcekey="CheckBoxDisclosePricingComparisonAfterAwardingResource1" Text="Disclose the pricing comparison after awarding" /><br />
                <asp:CheckBox ID="CheckBoxDiscloseNameOfAwardedVendor" runat="server" meta:resourcekey="CheckBoxDiscloseNameOfAwardedVendorResource1" Text="Disclose the name of the awarded vendor" /><br />
                <asp:CheckBox ID="CheckBoxDiscloseNamesOfAllBiddingVendorsAfterAwarding" runat="server" meta:resourcekey="CheckBoxDiscloseNamesOfAllBiddingVendorsAfterAwardingResource1" Text="Disclose the names of all bidding vendors after awarding" /><br />
                <asp:CheckBox ID="CheckBoxDiscloseContractDocumentsAfterAwarding" runat="server" meta:resourcekey="CheckBoxDiscloseContractDocumentsAfterAwardingResource1" Text="Disclose the contract documents after awarding" /></td></tr>
        <tr id="RowDefaultApprovals" runat="server"><td id="Td5" runat="server"><asp:Label ID="LabelDefaultApprovals" runat="server" meta:resourcekey="LabelDefaultApprovalsResource1" Text="Default approvals" /></td>
            <td id="Td6" runat="server">
                <asp:CheckBox ID="CheckBoxTeamApproval" runat="server" meta:resourcekey="CheckBoxTeamApprovalResource1" Text="Publication approval by the project team" /><br />
                <asp:CheckBox ID="CheckBoxPurchasingApproval" runat="server" meta:resourcekey="CheckBoxPurchasingApprovalResource1" Text="Publication approval by purchasing" /><br />
                <asp:CheckBox ID="CheckBoxAFEApproval" runat="server" meta:resourcekey="CheckBoxAFEApprovalResource1" Text="AFE approval" /><br />
                <asp:CheckBox ID="CheckBoxBidOpeningApproval" runat="server" meta:resourcekey="CheckBoxBidOpeningApprovalResource1" Text="Bid opening approval" /><br />
                <asp:CheckBox ID="CheckBoxAwardApproval" runat="server" meta:resourcekey="CheckBoxAwardApprovalResource1" Text="Award approval" /><br />
                <asp:CheckBox ID="CheckBoxContentApproval" runat="server" meta:resourcekey="CheckBoxContentApprovalResource1" Text="Content approval" /><br />
                <asp:CheckBox ID="CheckBoxQuoteSubmissionApprovalBySalesManager" runat="server" meta:resourcekey="CheckBoxQuoteSubmissionApprovalBySalesManagerResource1" Text="Quote submission approval by the sales manager" /><br />
                <asp:CheckBox ID="CheckBoxQuoteSubmissionApprovalByBranchManager" runat="server" meta:resourcekey="CheckBoxQuoteSubmissionApprovalByBranchManagerResource1" Text="Quote submission approval by the branch manager" /><br />
                <asp:CheckBox ID="CheckBoxContractAwardApproval" runat="server" meta:resourcekey="CheckBoxContractAwardApprovalResource1" Text="Contract award approval" /><br />
                <asp:CheckBox ID="CheckBoxProjectStartApproval" runat="server" meta:resourcekey="CheckBoxProjectStartApprovalResource1" Text="Project start approval" /></td></tr>
    </table>
    <asp:LinkButton ID="btnSaveChanges" runat="server" CssClass="Button" OnClick="btnSaveChanges_Click" meta:resourcekey="btnSaveChangesResource1" Text="Save changes" />
    <asp:LinkButton ID="btnDeleteRFx" runat="server" CssClass="Button" meta:resourcekey="btnDeleteRFxResource1" Text="Delete" />
    <asp:LinkButton ID="btnClose" runat="server" CssClass="Button" OnClick="btnClose_Click" meta:resourcekey="btnCloseResource1" Text="Close" />
</asp:Panel>
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" style="display:none" />
<input type="hidden" id="hdButtonAction" runat="server" />
<input type="hidden" id="SelectedIndex" runat="server" value="-1" />
<input type="hidden" id="EditIndex" runat="server" value="-1" />
<input type="hidden" id="DeleteIndex" runat="server" value="-1" />
<input type="hidden" id="FromWhere" runat="server" value="-1" />
<input type="hidden" id="Selected_ID" runat="server" />
<input type="hidden" id="hdGridSelected" runat="server" value="-1" />
<input type="hidden" id="hdModuleType" runat="server" />
