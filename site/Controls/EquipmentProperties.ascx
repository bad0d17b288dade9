<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.EquipmentProperties" %>
<%-- Equipment of a tender: the list (a click opens the editor), add, copy, save, delete (Delete() asks first). --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function Delete() { return confirm('<%= GetStringFromResource("ConfirmDelete") %>'); }
</script>
</telerik:RadCodeBlock>
<div class="Box">
<h3><asp:Label ID="Label27" runat="server" meta:resourcekey="Label27Resource1" Text="Equipment configuration" /></h3>
<p><asp:Label ID="Label1" runat="server" AssociatedControlID="ListEquipments" meta:resourcekey="Label1Resource1" Text="Equipment" /><br />
<asp:ListBox ID="ListEquipments" runat="server" Rows="6" AutoPostBack="true" OnSelectedIndexChanged="ListEquipment_SelectedIndexChanged" style="min-width:250px" /></p>
<p><asp:LinkButton ID="btnAddNew" runat="server" CssClass="Button" OnClick="btnAddNew_Click" meta:resourcekey="btnAddNewResource1" Text="Add equipment" />
<asp:LinkButton ID="btnEdit" runat="server" Visible="false" meta:resourcekey="btnEditResource1" Text="Edit" /></p>
<asp:Panel ID="Panel1" runat="server"><asp:LinkButton ID="btnCopy" runat="server" CssClass="Button" OnClick="btnCopy_Click" meta:resourcekey="btnCopyResource1" Text="Copy the selected equipment" /></asp:Panel>
<asp:Panel ID="PanelEdit" runat="server">
<table id="TableEdit" runat="server" class="Form">
  <tr id="Tr1" runat="server"><td id="Td1" runat="server" colspan="2"><asp:Label ID="Label2" runat="server" meta:resourcekey="Label2Resource1" Text="Properties" /></td></tr>
  <tr id="Tr2" runat="server"><td id="Td2" runat="server"><asp:Label ID="Label3" runat="server" AssociatedControlID="txtName" meta:resourcekey="Label3Resource1" Text="Name" /></td>
    <td id="Td3" runat="server"><asp:TextBox ID="txtName" runat="server" MaxLength="1000" /></td></tr>
  <tr id="Tr3" runat="server"><td id="Td4" runat="server"><asp:Label ID="Label4" runat="server" AssociatedControlID="txtDescription" meta:resourcekey="Label4Resource1" Text="Description" /></td>
    <td id="Td5" runat="server"><asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
  <tr id="Tr4" runat="server"><td id="Td6" runat="server"><asp:Label ID="Label5" runat="server" AssociatedControlID="txtAssetNumber" meta:resourcekey="Label5Resource1" Text="Asset number" /></td>
    <td id="Td7" runat="server"><asp:TextBox ID="txtAssetNumber" runat="server" MaxLength="255" /></td></tr>
  <tr id="Tr5" runat="server"><td id="Td8" runat="server" colspan="2">
    <table id="Table1" runat="server">
    <tr><td colspan="4"><asp:Label ID="Label6" runat="server" meta:resourcekey="Label6Resource1" Text="User defined fields" /></td></tr>
    <tr><td><asp:Label ID="Label7" runat="server" meta:resourcekey="Label7Resource1" Text="Field 1" /></td><td><asp:TextBox ID="txtUdef1" runat="server" MaxLength="255" /></td>
        <td><asp:Label ID="Label17" runat="server" meta:resourcekey="Label17Resource1" Text="Field 11" /></td><td><asp:TextBox ID="txtUdef11" runat="server" MaxLength="255" /></td></tr>
    <tr><td><asp:Label ID="Label8" runat="server" meta:resourcekey="Label8Resource1" Text="Field 2" /></td><td><asp:TextBox ID="txtUdef2" runat="server" MaxLength="255" /></td>
        <td><asp:Label ID="Label18" runat="server" meta:resourcekey="Label18Resource1" Text="Field 12" /></td><td><asp:TextBox ID="txtUdef12" runat="server" MaxLength="255" /></td></tr>
    <tr><td><asp:Label ID="Label9" runat="server" meta:resourcekey="Label9Resource1" Text="Field 3" /></td><td><asp:TextBox ID="txtUdef3" runat="server" MaxLength="255" /></td>
        <td><asp:Label ID="Label19" runat="server" meta:resourcekey="Label19Resource1" Text="Field 13" /></td><td><asp:TextBox ID="txtUdef13" runat="server" MaxLength="255" /></td></tr>
    <tr><td><asp:Label ID="Label10" runat="server" meta:resourcekey="Label10Resource1" Text="Field 4" /></td><td><asp:TextBox ID="txtUdef4" runat="server" MaxLength="255" /></td>
        <td><asp:Label ID="Label20" runat="server" meta:resourcekey="Label20Resource1" Text="Field 14" /></td><td><asp:TextBox ID="txtUdef14" runat="server" MaxLength="255" /></td></tr>
    <tr><td><asp:Label ID="Label11" runat="server" meta:resourcekey="Label11Resource1" Text="Field 5" /></td><td><asp:TextBox ID="txtUdef5" runat="server" MaxLength="255" /></td>
        <td><asp:Label ID="Label21" runat="server" meta:resourcekey="Label21Resource1" Text="Field 15" /></td><td><asp:TextBox ID="txtUdef15" runat="server" MaxLength="255" /></td></tr>
    <tr><td><asp:Label ID="Label12" runat="server" meta:resourcekey="Label12Resource1" Text="Field 6" /></td><td><asp:TextBox ID="txtUdef6" runat="server" MaxLength="255" /></td>
        <td><asp:Label ID="Label22" runat="server" meta:resourcekey="Label22Resource1" Text="Field 16" /></td><td><asp:TextBox ID="txtUdef16" runat="server" MaxLength="255" /></td></tr>
    <tr><td><asp:Label ID="Label13" runat="server" meta:resourcekey="Label13Resource1" Text="Field 7" /></td><td><asp:TextBox ID="txtUdef7" runat="server" MaxLength="255" /></td>
        <td><asp:Label ID="Label23" runat="server" meta:resourcekey="Label23Resource1" Text="Field 17" /></td><td><asp:TextBox ID="txtUdef17" runat="server" MaxLength="255" /></td></tr>
    <tr><td><asp:Label ID="Label14" runat="server" meta:resourcekey="Label14Resource1" Text="Field 8" /></td><td><asp:TextBox ID="txtUdef8" runat="server" MaxLength="255" /></td>
        <td><asp:Label ID="Label24" runat="server" meta:resourcekey="Label24Resource1" Text="Field 18" /></td><td><asp:TextBox ID="txtUdef18" runat="server" MaxLength="255" /></td></tr>
    <tr><td><asp:Label ID="Label15" runat="server" meta:resourcekey="Label15Resource1" Text="Field 9" /></td><td><asp:TextBox ID="txtUdef9" runat="server" MaxLength="255" /></td>
        <td><asp:Label ID="Label25" runat="server" meta:resourcekey="Label25Resource1" Text="Field 19" /></td><td><asp:TextBox ID="txtUdef19" runat="server" MaxLength="255" /></td></tr>
    <tr><td><asp:Label ID="Label16" runat="server" meta:resourcekey="Label16Resource1" Text="Field 10" /></td><td><asp:TextBox ID="txtUdef10" runat="server" MaxLength="255" /></td>
        <td><asp:Label ID="Label26" runat="server" meta:resourcekey="Label26Resource1" Text="Field 20" /></td><td><asp:TextBox ID="txtUdef20" runat="server" MaxLength="255" /></td></tr>
    </table>
    <p><asp:Label ID="lblDetail1" runat="server" /> <asp:Label ID="lblDetail2" runat="server" /></p></td></tr>
  <tr id="Tr6" runat="server"><td id="Td9" runat="server" colspan="2">
    <asp:ImageButton ID="btnSaveChange" runat="server" ImageUrl="~/App_Themes/elreNo/img/icons/treeicons/Save24.gif" OnClick="btnSaveChange_Click1" meta:resourcekey="btnSaveChangeResource1" AlternateText="Save" ToolTip="Save" />
    <asp:ImageButton ID="btnClose" runat="server" ImageUrl="~/App_Themes/elreNo/img/icons/treeicons/Close24.gif" meta:resourcekey="btnCloseResource1" AlternateText="Close" ToolTip="Close" />
    <asp:ImageButton ID="btnDelete" runat="server" ImageUrl="~/App_Themes/elreNo/img/icons/treeicons/Delete24.gif" meta:resourcekey="btnDeleteResource1" AlternateText="Delete" ToolTip="Delete" /></td></tr>
</table>
</asp:Panel>
</div>
<input type="hidden" id="FromWhere" runat="server" />
<input type="hidden" id="SelectedIndex" runat="server" />
<input type="hidden" id="UserContextID" runat="server" />
<input type="hidden" id="HeadingID" runat="server" />
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="Sort_Order" runat="server" />
