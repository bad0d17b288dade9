<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.EditProject" MasterPageFile="~/App_Master/Admin.master" Title="Tender properties" ValidateRequest="false" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<script type="text/javascript">
    function IncompleteSetMSG() { alert('The default language, currency or time zone is not set yet: an administrator completes them in the setup wizard.'); }
    function SendInvitationWarning(message, projectId) {
        if (confirm(message)) window.location.href = 'ShowProject.aspx?ProjectID=' + projectId;
    }
</script>
<h1><asp:Label ID="NewProjectHeading" runat="server" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<p><asp:Label ID="LabelProjectInfoText" runat="server" Text="Enter the properties of the tender and save them." /></p>
<p><asp:Label ID="LabelLinkedInfo" runat="server" CssClass="Info" Text="This tender is linked to another tender: some properties come from there." /></p>
<h2><asp:Label ID="LabelTenderPropertiesHeading" runat="server" Text="Properties" /></h2>
<table class="Form">
<tr id="RowTemplateSelection" runat="server"><td><asp:Label ID="LabelTemplateSelection" runat="server" AssociatedControlID="DropDownListTemplates" Text="Template" /></td>
    <td><asp:DropDownList ID="DropDownListTemplates" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListTemplates_SelectedIndexChanged" /></td></tr>
<tr><td><asp:Label ID="LabelRFTName" runat="server" AssociatedControlID="TextRFTName" Text="Name" /></td>
    <td><asp:TextBox ID="TextRFTName" runat="server" MaxLength="200" Columns="60" /></td></tr>
<tr id="RowRFTID" runat="server"><td><asp:Label ID="LabelRFTID" runat="server" AssociatedControlID="txtRFTID" Text="Tender ID" /></td>
    <td><asp:TextBox ID="txtRFTID" runat="server" MaxLength="50" /></td></tr>
<tr id="RowPublishDate" runat="server"><td><asp:Label ID="LabelPublishDate" runat="server" Text="Publication date" /></td>
    <td><telerik:RadDateTimePicker ID="CalPublicationDate" runat="server" /></td></tr>
<tr id="RowCloseDateTime" runat="server"><td><asp:Label ID="LabelCloseDateTime" runat="server" Text="Closing date" /></td>
    <td><telerik:RadDateTimePicker ID="CalClosingDate" runat="server" /></td></tr>
<tr id="RowDepartment" runat="server"><td><asp:Label ID="LabelDepartment" runat="server" AssociatedControlID="DropDownListBusinessUnits" Text="Department" /></td>
    <td><asp:DropDownList ID="DropDownListBusinessUnits" runat="server" /> <asp:Label ID="LabelDepartmentInfo" runat="server" /></td></tr>
<tr><td><asp:Label ID="LabelCategory" runat="server" AssociatedControlID="DropDownListCategory" Text="Category" /></td>
    <td><asp:DropDownList ID="DropDownListCategory" runat="server" /></td></tr>
<tr><td><asp:Label ID="LabelItemType" runat="server" AssociatedControlID="DropDownListItemType" Text="Item type" /></td>
    <td><asp:DropDownList ID="DropDownListItemType" runat="server" /></td></tr>
<tr id="RowRFTType" runat="server"><td><asp:Label ID="LabelRFTType" runat="server" AssociatedControlID="DropDownListRFTType" Text="RFx type" /></td>
    <td><asp:DropDownList ID="DropDownListRFTType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListRFTType_SelectedIndexChanged" /> <asp:Label ID="RFxType" runat="server" /></td></tr>
<tr id="RowOpenClose" runat="server"><td><asp:Label ID="LabelOpenClose" runat="server" AssociatedControlID="DropDownListOpenClosed" Text="Open or closed tender" /></td>
    <td><asp:DropDownList ID="DropDownListOpenClosed" runat="server" /> <asp:Label ID="LabelProVersionOpenClosed" runat="server" /> <asp:Label ID="OpenClose" runat="server" /></td></tr>
<tr id="RowVisibility" runat="server"><td><asp:Label ID="Label1" runat="server" Text="Visible from" /></td>
    <td><telerik:RadDatePicker ID="RadDatePickerVisibilityDate" runat="server" /> <asp:Label ID="Visible" runat="server" /></td></tr>
<tr id="RowAuthenticatedUserOptions" runat="server"><td><asp:Label ID="LabelAuthenticatedUsers" runat="server" Text="Signed-in vendors" /></td>
    <td><asp:CheckBox ID="CheckBoxShowPricingAndHistoryDuringBidding" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBoxShowPricingAndHistoryDuringBidding_CheckedChanged" Text="Show pricing and history during bidding" /><br />
        <asp:CheckBox ID="CheckBoxShowPricingComparisonAndHistoryAfterAwarding" runat="server" Text="Show pricing comparison and history after the award" /><br />
        <asp:CheckBox ID="CheckBoxShowPricingComparisonAfterAwarding" runat="server" Text="Show pricing comparison after the award" /></td></tr>
<tr id="RowPublicDisclosureOptions" runat="server"><td><asp:Label ID="LabelPublicDisclosures" runat="server" Text="Public disclosures" /></td>
    <td><asp:CheckBox ID="CheckBoxDiscloseFinalProjectCostAfterAwarding" runat="server" Text="Final cost after the award" /><br />
        <asp:CheckBox ID="CheckBoxDisclosePricingComparisonAfterAwarding" runat="server" Text="Pricing comparison after the award" /><br />
        <asp:CheckBox ID="CheckBoxDiscloseNameOfAwardedVendor" runat="server" Text="Name of the awarded vendor" /><br />
        <asp:CheckBox ID="CheckBoxDiscloseNamesOfAllBiddingVendorsAfterAwarding" runat="server" Text="Names of all bidding vendors after the award" /><br />
        <asp:CheckBox ID="CheckBoxDiscloseContractDocumentsAfterAwarding" runat="server" Text="Contract documents after the award" /></td></tr>
<tr id="RowProjectCurrency" runat="server"><td><asp:Label ID="LabelProjectCurrency" runat="server" AssociatedControlID="DropDownListCurrency" Text="Currency" /></td>
    <td><asp:DropDownList ID="DropDownListCurrency" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListCurrency_SelectedIndexChanged" /></td></tr>
<tr id="RowAdditionalCurrencies" runat="server"><td><asp:Label ID="LabelAdditionalCurrencies" runat="server" Text="Additional currencies" /></td>
    <td><asp:Label ID="LabelCurrencyInfo" runat="server" />
        <asp:Repeater ID="RepeaterAdditionalCurrencies" runat="server" OnItemDataBound="RepeaterAdditionalCurrencies_ItemDataBound"><ItemTemplate><div>
            <asp:HiddenField ID="hdCurrencyID" runat="server" />
            <asp:CheckBox ID="CheckBoxCurrency" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBoxCurrency_CheckedChanged" />
            <asp:Panel ID="PanelAdditionalCurrencies" runat="server" style="display:inline"><asp:Label ID="LabelRate" runat="server" /> <asp:TextBox ID="TextBoxExchangeRate" runat="server" Columns="10" /> <asp:Label ID="LabelBaseCurrency" runat="server" /></asp:Panel>
        </div></ItemTemplate></asp:Repeater></td></tr>
<tr id="RowShowHideCosting" runat="server"><td colspan="2"><asp:LinkButton ID="LinkButtonShowHideCost" runat="server" OnClick="LinkButtonShowHideCost_Click" CausesValidation="false" Text="Show costs" /> <asp:Label ID="Cost" runat="server" /></td></tr>
</table>
<asp:Panel ID="PanelCost" runat="server">
<table class="Form">
<tr id="RowExchangeRate" runat="server"><td><asp:Label ID="Label2" runat="server" AssociatedControlID="txtExchangeRate" Text="Exchange rate" /></td><td><asp:TextBox ID="txtExchangeRate" runat="server" /></td></tr>
<tr><td><asp:Label ID="LabelEstimatedCost" runat="server" AssociatedControlID="TextBoxEstimatedCost" Text="Estimated cost" /></td><td><asp:TextBox ID="TextBoxEstimatedCost" runat="server" /></td></tr>
<tr><td><asp:Label ID="LabelUnitsOrdered" runat="server" AssociatedControlID="TextBoxUnitsOrdered" Text="Units ordered" /></td><td><asp:TextBox ID="TextBoxUnitsOrdered" runat="server" /></td></tr>
<tr><td><asp:Label ID="LabelAwardedCost" runat="server" AssociatedControlID="TextBoxAwardedCost" Text="Awarded cost" /></td><td><asp:TextBox ID="TextBoxAwardedCost" runat="server" /></td></tr>
</table>
</asp:Panel>
<table class="Form">
<tr id="RowApprovalOptions" runat="server"><td><asp:Label ID="LabelApprovalsHeading" runat="server" Text="Approvals" /></td>
    <td><asp:CheckBox ID="CheckBoxTeamApproval" runat="server" Text="Publication approval by the project team" /><br />
        <asp:CheckBox ID="CheckBoxPurchasingApproval" runat="server" Text="Publication approval by purchasing" /><br />
        <asp:CheckBox ID="CheckBoxAFEApproval" runat="server" Text="AFE approval" /><br />
        <asp:CheckBox ID="CheckBoxBidOpeningApproval" runat="server" Text="Bid opening approval" /><br />
        <asp:CheckBox ID="CheckBoxAwardApproval" runat="server" Text="Award approval" /></td></tr>
<tr id="RowBaseLanguageSelection" runat="server"><td><asp:Label ID="LabelBaseLanguage" runat="server" AssociatedControlID="DropDownListBaseLanguage" Text="Base language" /></td>
    <td><asp:DropDownList ID="DropDownListBaseLanguage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListBaseLanguage_SelectedIndexChanged" /> <asp:Label ID="LabelBaseLanguageInfo" runat="server" /></td></tr>
<tr id="RowAdditionalLanguages" runat="server"><td><asp:Label ID="LabelAdditionalLanguages" runat="server" Text="Additional languages" /></td>
    <td><asp:CheckBoxList ID="CheckBoxListLanguages" runat="server" OnDataBound="CheckBoxListLanguages_DataBound" /></td></tr>
<tr><td><asp:Label ID="LabelDescription" runat="server" Text="Description" /></td>
    <td><telerik:RadEditor ID="RadEditorDescription" runat="server" Height="200px" /></td></tr>
</table>
<p><asp:LinkButton ID="LinkButtonSaveChanges" runat="server" CssClass="Button" OnClick="LinkButtonSaveChanges_Click" /></p>
</asp:Content>
