<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ParagraphProperties" %>
<%-- A library paragraph's settings: name, review frequency, specialist, status, editable, and its price when it is a priced item. --%>
<telerik:RadNotification ID="ntfParagraph" runat="server" />
<table id="Table3" runat="server" class="Form">
  <tr><td colspan="2"><b><asp:Label ID="Label1" runat="server" Text="Paragraph" /></b></td></tr>
  <tr><td><asp:Label ID="Label2" runat="server" Text="Name" /></td><td><asp:TextBox ID="txtParagraphName" runat="server" Columns="40" /></td></tr>
  <tr><td><asp:Label ID="Label3" runat="server" Text="Review frequency" /></td><td><asp:DropDownList ID="drpParagraphFrequency" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label4" runat="server" Text="Specialist" /></td><td><asp:DropDownList ID="drpParagraphSpecialistUser" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label5" runat="server" Text="Status" /></td><td><asp:DropDownList ID="drpParagraphStatus" runat="server" /></td></tr>
  <tr><td><asp:Label ID="Label6" runat="server" Text="Editable" /></td><td><asp:DropDownList ID="drpParagraphEditable" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Yes" /></asp:DropDownList></td></tr>
  <tr id="RowPricingInfo" runat="server"><td><asp:Label ID="LabelPricingInfo" runat="server" Text="Priced item" /></td><td>
    <asp:DropDownList ID="DropDownListIsPricedItem" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListIsPricedItem_SelectedIndexChanged"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Yes" /></asp:DropDownList>
    <asp:Panel ID="PanelPricingInfo" runat="server"><table class="Form">
      <tr><td><asp:Label ID="LabelCommodity" runat="server" Text="Commodity" /></td><td><asp:DropDownList ID="ddlCommodity" runat="server" /></td></tr>
      <tr><td><asp:Label ID="LabelUnitPrice" runat="server" Text="Unit price" /></td><td><asp:TextBox ID="txtUnitPrice" runat="server" Columns="10" /></td></tr>
      <tr><td><asp:Label ID="LabelUnits" runat="server" Text="Units" /></td><td><asp:TextBox ID="txtUnit" runat="server" Columns="10" /></td></tr>
      <tr><td><asp:Label ID="LabelUOM" runat="server" Text="Unit of measure" /></td><td><asp:DropDownList ID="ddlUom" runat="server" /></td></tr>
      <tr><td><asp:Label ID="LabelExtendedPrice" runat="server" Text="Extended price" /></td><td><asp:Label ID="lblExtPriceEdit" runat="server" /></td></tr>
    </table></asp:Panel></td></tr>
  <tr><td colspan="2"><asp:LinkButton ID="btnSaveParagraph" runat="server" Text="Save" OnClick="btnSaveParagraph_Click" /></td></tr>
</table>
<input type="hidden" id="hdValue" runat="server" value="0" />
<input type="hidden" id="hdPermission" runat="server" />
<input type="hidden" id="hdModuleType" runat="server" value="0" />
