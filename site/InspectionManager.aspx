<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.InspectionManager" MasterPageFile="~/App_Master/Admin.master" Title="Inspections" meta:resourcekey="PageResource1" %>
<%@ Register Assembly="Telerik.ReportViewer.WebForms" Namespace="Telerik.ReportViewer.WebForms" TagPrefix="telerik" %>
<%@ Register TagPrefix="uc" TagName="EquipmentProperties" Src="~/Controls/EquipmentProperties.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    // the item editor opens in a window; closing it refreshes the grid (EDITWINDOWCLOSE), an equipment change refreshes the list
    function EditInspectionItem(id) {
        radopen('InspectionItemEditor.aspx?ProjectID=<%= Convert.ToInt32(Request.QueryString["ProjectID"]) %>&ItemID=' + id, 'EditInspectionWindow');
        return false;
    }
    function ShowEditForm(id) { return EditInspectionItem(id); }
    function InspectionAction(action) {
        document.getElementById('<%= hdButtonAction.ClientID %>').value = action;
        document.getElementById('<%= ButtonAction.ClientID %>').click();
    }
    function OnEditWindowClose() { InspectionAction('EDITWINDOWCLOSE|'); }
    var InspectionManager = { AfterEquipmentEditted: function () { InspectionAction('EQUIPMENTEDITTED|'); } };
</script>
</telerik:RadCodeBlock>
<h1><asp:Label ID="LabelInspectionManager" runat="server" meta:resourcekey="LabelInspectionManagerResource1" Text="Inspections" /></h1>
<p><asp:Label ID="LabelInspectionInfo" runat="server" meta:resourcekey="LabelInspectionInfoResource1" Text="Inspection items of the tender: choose a piece of equipment, a punch list and a status; click an item to edit it." /></p>
<table id="TableSelector" runat="server" class="Form">
  <tr><td colspan="2"><asp:Label ID="Label2" runat="server" meta:resourcekey="Label2Resource1" Text="Filter" /></td></tr>
  <tr id="RowEquipment" runat="server">
    <td id="Td8" runat="server"><asp:Label ID="Label1" runat="server" AssociatedControlID="ddlEquipment" meta:resourcekey="Label1Resource1" Text="Equipment" /></td>
    <td id="Td9" runat="server"><asp:DropDownList ID="ddlEquipment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEquipment_SelectedIndexChanged" />
      <asp:LinkButton ID="btnEQConfiguration" runat="server" CssClass="Button" OnClick="btnEQConfiguration_Click" meta:resourcekey="btnEQConfigurationResource1" Text="Equipment configuration" /></td>
  </tr>
  <tr id="RowEquipmentConfiguration" runat="server">
    <td id="Td6" runat="server"></td>
    <td id="Td1" runat="server"><uc:EquipmentProperties ID="EquipmentProperties1" runat="server" /></td>
  </tr>
  <tr id="Tr2" runat="server">
    <td id="Td14" runat="server"><asp:Label ID="Label3" runat="server" AssociatedControlID="ddlPunchList" meta:resourcekey="Label3Resource1" Text="Punch list" /></td>
    <td id="Td15" runat="server"><asp:DropDownList ID="ddlPunchList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPunchList_SelectedIndexChanged" /></td>
  </tr>
  <tr id="Tr4" runat="server">
    <td id="Td18" runat="server"><asp:Label ID="Label4" runat="server" AssociatedControlID="ddlStatus" meta:resourcekey="Label4Resource1" Text="Status" /></td>
    <td id="Td19" runat="server"><asp:DropDownList ID="ddlStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlStatus_SelectedIndexChanged" /></td>
  </tr>
</table>
<p><asp:LinkButton ID="LinkButtonPrintReport" runat="server" CssClass="Button" OnClick="LinkButtonPrintReport_Click" meta:resourcekey="LinkButtonPrintReportResource1" Text="Show report" /></p>
<asp:Panel ID="PanelViewReport" runat="server">
  <telerik:ReportViewer ID="ReportViewer1" runat="server" />
</asp:Panel>
<asp:Panel ID="PanelViewGrid" runat="server">
  <p><asp:LinkButton ID="LinkButtonAddItem" runat="server" CssClass="Button" OnClientClick="return EditInspectionItem(0);" meta:resourcekey="LinkButtonAddItemResource1" Text="Add item" /></p>
  <telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="20" OnPageIndexChanged="RadGrid1_PageIndexChanged" OnItemCommand="RadGrid1_ItemCommand">
    <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
    <MasterTableView DataKeyNames="ID" AutoGenerateColumns="false">
      <Columns>
        <telerik:GridTemplateColumn HeaderText="Photo" UniqueName="Photo"><ItemTemplate><%# Eval("LinkPath") %></ItemTemplate></telerik:GridTemplateColumn>
        <telerik:GridBoundColumn DataField="ID" HeaderText="No." DataFormatString="PL{0:00000}" UniqueName="ID" />
        <telerik:GridBoundColumn DataField="Punchlist" HtmlEncode="true" HeaderText="Punch list" UniqueName="Punchlist" />
        <telerik:GridBoundColumn DataField="Equipment" HtmlEncode="true" HeaderText="Equipment" UniqueName="Equipment" />
        <telerik:GridBoundColumn DataField="Location" HtmlEncode="true" HeaderText="Location" UniqueName="Location" />
        <telerik:GridBoundColumn DataField="Description" HtmlEncode="true" HeaderText="Description" UniqueName="Description" />
        <telerik:GridBoundColumn DataField="ActionTaken" HtmlEncode="true" HeaderText="Action taken" UniqueName="ActionTaken" />
        <telerik:GridBoundColumn DataField="Status" HeaderText="Status" UniqueName="Status" />
        <telerik:GridBoundColumn DataField="Owner" HtmlEncode="true" HeaderText="Owner" UniqueName="Owner" />
        <telerik:GridBoundColumn DataField="UpdateTimeString" HeaderText="Updated" UniqueName="UpdateTimeString" />
      </Columns>
    </MasterTableView>
  </telerik:RadGrid>
</asp:Panel>
<telerik:RadWindowManager ID="RadWindowManager1" runat="server">
  <Windows><telerik:RadWindow ID="EditInspectionWindow" runat="server" Width="720" Height="560" OnClientClose="OnEditWindowClose" /></Windows>
</telerik:RadWindowManager>
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" style="display:none" />
<input type="hidden" id="hdButtonAction" runat="server" />
<input type="hidden" id="hdRowIdx" runat="server" />
<input type="hidden" id="SelectedID" runat="server" />
<input type="hidden" id="DocList" runat="server" />
<input type="hidden" id="hdValidationResult" runat="server" />
<input type="hidden" id="hdValidationResult_Inspection" runat="server" />
</asp:Content>
