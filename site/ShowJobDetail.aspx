<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowJobDetail" MasterPageFile="~/App_Master/Admin.master" Title="Job" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
// Enter in a password box confirms: runs the postback of the confirm link.
function JobConfirmActionClicking(linkId, e) {
    e = e || window.event;
    if ((e.keyCode || e.which) == 13) {
        var a = document.getElementById(linkId);
        if (a) { if (e.preventDefault) e.preventDefault(); eval(decodeURIComponent(a.href.replace(/^javascript:/, ''))); }
        return false;
    }
    return true;
}
</script>
</telerik:RadCodeBlock>
<style type="text/css">
  .JobRowActions a.OnConfirm { display: none; }
  .JobRowActions div.EquipmentConfirm ~ a.OnConfirm, .JobRowActions div.EquipmentEdit ~ a.OnEdit { display: inline; }
  .JobRowActions a.OnEdit { display: none; }
</style>
<h1><asp:Label ID="LabelPageHeading" runat="server" meta:resourcekey="LabelPageHeadingResource1" Text="Job" /></h1>
<asp:Panel ID="PaneMain" runat="server">
<h2><asp:Label ID="LabelHeadingJob" runat="server" /></h2>
<table class="Details">
  <tr><td><asp:Label ID="LabelJobNumber" runat="server" meta:resourcekey="LabelJobNumberResource1" Text="Job number:" /></td><td><asp:Label ID="JobNumber" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelSite" runat="server" meta:resourcekey="LabelSiteResource1" Text="Site:" /></td><td><asp:Label ID="Site" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabeliSpecTender" runat="server" meta:resourcekey="LabeliSpecTenderResource1" Text="Tender:" /></td><td><asp:Label ID="elreNoTender" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelPurchaseDate" runat="server" meta:resourcekey="LabelPurchaseDateResource1" Text="Date of purchase:" /></td><td><asp:Label ID="PurchaseDate" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelTotalCost" runat="server" meta:resourcekey="LabelTotalCostResource1" Text="Total cost:" /></td>
      <td><asp:Label ID="TotalCost" runat="server" /> <asp:Label ID="LabelEquipmentCostInfo" runat="server" meta:resourcekey="LabelEquipmentCostInfoResource1" Text="(sum of the equipment below)" /></td></tr>
  <tr><td><asp:Label ID="LabelCompleteCost" runat="server" meta:resourcekey="LabelCompleteCostResource1" Text="Complete cost:" /></td>
      <td><asp:Label ID="CompleteCost" runat="server" /> <asp:Label ID="LabelCompleteCostInfo" runat="server" meta:resourcekey="LabelCompleteCostInfoResource1" Text="(the cost of the complete job, as entered)" /></td></tr>
  <tr id="RowExchangeRate" runat="server"><td><asp:Label ID="LabelExchangeRate" runat="server" meta:resourcekey="LabelExchangeRateResource1" Text="Exchange rate:" /></td><td><asp:Label ID="ExchangeRate" runat="server" /></td></tr>
  <tr id="RowAttachments" runat="server"><td><asp:Label ID="lblAttachments" runat="server" meta:resourcekey="lblAttachmentsResource1" Text="Attachments:" /></td>
      <td><telerik:RadGrid ID="RadGrid2" runat="server" AutoGenerateColumns="false" OnItemDataBound="RadGrid2_ItemDataBound" OnSortCommand="RadGrid2_SortCommand">
            <MasterTableView AutoGenerateColumns="false"><Columns>
              <telerik:GridTemplateColumn UniqueName="TemplateColumn1" HeaderText="Name" meta:resourcekey="GridTemplateColumnNameResource1"><ItemTemplate><asp:HyperLink ID="HyperLink1" runat="server" /></ItemTemplate></telerik:GridTemplateColumn>
              <telerik:GridBoundColumn DataField="UpdateTimeString" HeaderText="Uploaded" meta:resourcekey="GridBoundColumnUploadedResource1" />
            </Columns></MasterTableView>
          </telerik:RadGrid></td></tr>
  <tr><td colspan="2"><asp:Label ID="LabelComments" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelUpdateDate" runat="server" meta:resourcekey="LabelUpdateDateResource1" Text="Last change:" /></td><td><asp:Label ID="UpdateDate" runat="server" /></td></tr>
</table>
<p><asp:HyperLink ID="HLEditJob" runat="server" meta:resourcekey="HLEditJobResource1" Text="Edit job" /> |
   <asp:LinkButton ID="BtnDelete" runat="server" OnClick="BtnDelete_Click" meta:resourcekey="BtnDeleteResource1" Text="Delete job" /></p>
<asp:Panel ID="PanelConfirmDelete" runat="server" Visible="false" CssClass="Box">
  <asp:Label ID="LabelPassword" runat="server" AssociatedControlID="TBPassword" meta:resourcekey="LabelPasswordResource1" Text="Enter your password to delete this job:" />
  <asp:TextBox ID="TBPassword" runat="server" TextMode="Password" />
  <asp:LinkButton ID="LBtnConfirm" runat="server" OnClick="LBtnConfirm_Click" meta:resourcekey="LBtnConfirmResource1" Text="Delete" /> |
  <asp:LinkButton ID="LBtnPasswordCancel" runat="server" OnClick="LBtnPasswordCancel_Click" meta:resourcekey="LBtnPasswordCancelResource1" Text="Cancel" />
</asp:Panel>
</asp:Panel>
<asp:Panel ID="PanelEquipments" runat="server">
<h2><asp:Label ID="LabelEquipmentInfo" runat="server" meta:resourcekey="LabelEquipmentInfoResource1" Text="Equipment" /></h2>
<p><asp:LinkButton ID="LBtnAddNewEquipment" runat="server" OnClick="LBtnAddNewEquipment_Click" meta:resourcekey="LBtnAddNewEquipmentResource1" Text="Add equipment" /></p>
<asp:GridView ID="GridViewEquipmentList" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridViewEquipmentList_RowDataBound" CssClass="Grid">
  <Columns>
    <asp:TemplateField><ItemTemplate><asp:HiddenField ID="HFJobEquipmentID" runat="server" Value='<%# Eval("ID") %>' /><asp:HiddenField ID="HFExpandCollapse" runat="server" /><asp:ImageButton ID="imgExpand" runat="server" OnClick="imgExpand_Click" AlternateText="+" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Equipment" meta:resourcekey="TemplateFieldEquipmentResource1"><ItemTemplate><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %><br /><small><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Description"))) %></small></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Parameter" meta:resourcekey="TemplateFieldParameterResource1"><ItemTemplate><%# Eval("ParameterValue", "{0:0.##}") %> <%# HttpUtility.HtmlEncode(Convert.ToString(Eval("ParameterName"))) %></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="QTY" DataFormatString="{0:0.##}" HeaderText="Qty" meta:resourcekey="BoundFieldQtyResource1" />
    <asp:TemplateField HeaderText="Unit price" meta:resourcekey="TemplateFieldUnitPriceResource1"><ItemTemplate><asp:Label ID="LabelEquipmentUnitPrice" runat="server" Text='<%# Eval("UnitPriceString") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Total" meta:resourcekey="TemplateFieldTotalResource1"><ItemTemplate><asp:Label ID="LabelEquipmentTotalPrice" runat="server" Text='<%# Eval("TotalPriceString") %>' /></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="IncludeAsCompleteString" HeaderText="Complete" meta:resourcekey="BoundFieldCompleteResource1" />
    <asp:TemplateField ItemStyle-CssClass="JobRowActions"><ItemTemplate>
      <asp:ImageButton ID="IBtnEquipmentEdit" runat="server" OnClick="IBtnEquipmentEdit_Click" ImageUrl="~/App_Themes/elreNo/img/icons/treeicons/Edit16.gif" AlternateText="Edit" meta:resourcekey="IBtnEquipmentEditResource1" />
      <asp:ImageButton ID="IBtnEquipmentDelete" runat="server" OnClick="IBtnEquipmentDelete_Click" ImageUrl="~/App_Themes/elreNo/img/icons/treeicons/Delete16.gif" AlternateText="Delete" meta:resourcekey="IBtnEquipmentDeleteResource1" />
      <asp:Panel ID="PanelEquipmentConfirm" runat="server" Visible="false" CssClass="EquipmentConfirm">
        <asp:Label ID="LabelEquipmentPassword" runat="server" meta:resourcekey="LabelEquipmentPasswordResource1" Text="Your password:" />
        <asp:TextBox ID="TBEquipmentPassword" runat="server" TextMode="Password" />
      </asp:Panel>
      <asp:LinkButton ID="LBtnEquipmentConfirm" runat="server" CssClass="OnConfirm" OnClick="LBtnEquipmentConfirm_Click" meta:resourcekey="LBtnEquipmentConfirmResource1" Text="Delete" />
      <asp:LinkButton ID="LBtnEquipmentPasswordCancel" runat="server" CssClass="OnConfirm" OnClick="LBtnEquipmentPasswordCancel_Click" meta:resourcekey="LBtnEquipmentPasswordCancelResource1" Text="Cancel" />
      <asp:Panel ID="PanelEditEquipmentProperties" runat="server" Visible="false" CssClass="EquipmentEdit">
        <table>
          <tr><td><asp:Label ID="LabelEditName" runat="server" meta:resourcekey="LabelEditNameResource1" Text="Name:" /></td><td><telerik:RadTextBox ID="RTBEditEquipmentName" runat="server" Text='<%# Eval("Name") %>' /></td></tr>
          <tr><td><asp:Label ID="LabelEditPV" runat="server" meta:resourcekey="LabelEditPVResource1" Text="Parameter value:" /></td><td><telerik:RadNumericTextBox ID="RNTBEditEquipmentPV" runat="server" /> <asp:Label ID="LabelParameter" runat="server" /></td></tr>
          <tr><td><asp:Label ID="LabelEditQty" runat="server" meta:resourcekey="LabelEditQtyResource1" Text="Quantity:" /></td><td><telerik:RadNumericTextBox ID="RNTBEditEquipmentQty" runat="server" /></td></tr>
          <tr><td><asp:Label ID="LabelEditDescription" runat="server" meta:resourcekey="LabelEditDescriptionResource1" Text="Manufacturer / description:" /></td><td><asp:TextBox ID="TextBoxDescription" runat="server" /></td></tr>
          <tr><td></td><td><asp:CheckBox ID="CheckBoxIncludeAsComplete" runat="server" meta:resourcekey="CheckBoxIncludeAsCompleteResource1" Text="Include in the complete cost" /></td></tr>
        </table>
      </asp:Panel>
      <asp:LinkButton ID="LBtnEquipSaveChanges" runat="server" CssClass="OnEdit" OnClick="LBtnEquipSaveChanges_Click" meta:resourcekey="LBtnEquipSaveChangesResource1" Text="Save" />
      <asp:LinkButton ID="LBtnEquipCancel" runat="server" CssClass="OnEdit" OnClick="LBtnEquipCancel_Click" meta:resourcekey="LBtnEquipCancelResource1" Text="Cancel" />
      <asp:Panel ID="PanelEquipmentItems" runat="server" Visible="false" CssClass="EquipmentItems">
        <asp:GridView ID="GridViewEquipmentItems" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridViewEquipmentItems_RowDataBound" CssClass="Grid">
          <Columns>
            <asp:TemplateField HeaderText="Cost item" meta:resourcekey="TemplateFieldItemResource1"><ItemTemplate><asp:HiddenField ID="HFEquipmentItemID" runat="server" Value='<%# Eval("ID") %>' /><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Qty" meta:resourcekey="TemplateFieldItemQtyResource1"><ItemTemplate><telerik:RadNumericTextBox ID="RNTBQty" runat="server" Value='<%# Convert.ToDouble(Eval("QTY")) %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Unit price" meta:resourcekey="TemplateFieldItemUnitPriceResource1"><ItemTemplate><telerik:RadNumericTextBox ID="RNTBUnitPrice" runat="server" Value='<%# Convert.ToDouble(Eval("UnitPrice")) %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Extended price" meta:resourcekey="TemplateFieldItemExtendedResource1"><ItemTemplate><asp:Label ID="LabelExtendedPrice" runat="server" Text='<%# Eval("ExtendedPriceString") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Description" meta:resourcekey="TemplateFieldItemDescriptionResource1"><ItemTemplate><asp:TextBox ID="TextBoxDescription" runat="server" Text='<%# Eval("Description") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate><asp:LinkButton ID="LBtnEISaveChanges" runat="server" OnClick="LBtnEISaveChanges_Click" meta:resourcekey="LBtnEISaveChangesResource1" Text="Save" /></ItemTemplate></asp:TemplateField>
          </Columns>
        </asp:GridView>
      </asp:Panel>
    </ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
</asp:Panel>
<asp:Panel ID="PanelEditEquipment" runat="server" Visible="false" CssClass="Box">
<table id="TableEquipmentProperties" runat="server">
  <tr id="Tr1" runat="server"><td id="Td1" runat="server" colspan="2"><h3><asp:Label ID="LabelEquipmentHeading" runat="server" meta:resourcekey="LabelEquipmentHeadingResource1" Text="Add equipment" /></h3></td></tr>
  <tr id="Tr2" runat="server"><td id="Td2" runat="server"><asp:Label ID="LabelLocationList" runat="server" meta:resourcekey="LabelLocationListResource1" Text="Location:" /></td>
      <td id="Td3" runat="server"><asp:DropDownList ID="DDLLocationList" runat="server" AutoPostBack="true" DataTextField="Name" DataValueField="ID" OnSelectedIndexChanged="DDLLocationList_SelectedIndexChanged" /></td></tr>
  <tr id="Tr3" runat="server"><td id="Td4" runat="server"><asp:Label ID="LabelEquipmentList" runat="server" meta:resourcekey="LabelEquipmentListResource1" Text="Equipment:" /></td>
      <td id="Td5" runat="server"><asp:DropDownList ID="DDLEquipmentList" runat="server" AutoPostBack="true" DataTextField="Name" DataValueField="ID" OnSelectedIndexChanged="DDLEquipmentList_SelectedIndexChanged" /></td></tr>
  <tr id="Tr4" runat="server"><td id="Td6" runat="server"><asp:Label ID="LabelParameterValue" runat="server" meta:resourcekey="LabelParameterValueResource1" Text="Parameter value:" /></td>
      <td id="Td7" runat="server"><telerik:RadNumericTextBox ID="RNTBParameterValue" runat="server" Value="0" /> <asp:Label ID="LabelParam" runat="server" /></td></tr>
  <tr id="Tr5" runat="server"><td id="Td8" runat="server"><asp:Label ID="LabelEquipmentQty" runat="server" meta:resourcekey="LabelEquipmentQtyResource1" Text="Quantity:" /></td>
      <td id="Td9" runat="server"><telerik:RadNumericTextBox ID="RNTBQty" runat="server" Value="1" /></td></tr>
  <tr id="Tr6" runat="server"><td id="Td11" runat="server"><asp:Label ID="LabelManufacturer" runat="server" meta:resourcekey="LabelManufacturerResource1" Text="Manufacturer / description:" /></td>
      <td id="Td12" runat="server"><asp:TextBox ID="TextBoxDescription" runat="server" /></td></tr>
  <tr id="Tr7" runat="server"><td id="Td13" runat="server"></td><td id="Td14" runat="server"><asp:CheckBox ID="CheckBoxIncludeAsComplete" runat="server" meta:resourcekey="CheckBoxIncludeAsCompleteResource2" Text="Include in the complete cost" /></td></tr>
  <tr id="Tr8" runat="server"><td id="Td15" runat="server" colspan="2">
      <asp:LinkButton ID="LBtnEquipmentSaveChanges" runat="server" OnClick="LBtnEquipmentSaveChanges_Click" meta:resourcekey="LBtnEquipmentSaveChangesResource1" Text="Save" /> |
      <asp:LinkButton ID="LBtnEquipmentCancel" runat="server" OnClick="LBtnEquipmentCancel_Click" meta:resourcekey="LBtnEquipmentCancelResource1" Text="Cancel" /></td></tr>
</table>
<input type="hidden" id="hdAddNew" runat="server" value="0" />
</asp:Panel>
</asp:Content>
