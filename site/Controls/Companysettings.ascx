<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.Companysettings" %>
<%-- Company details: name, bid policy (offline linkage product only), default tax (master data product only). --%>
<telerik:RadNotification ID="ntfCompanySettings" runat="server" />
<h2><asp:Label ID="Label1" runat="server" meta:resourcekey="Label1Resource1" Text="Company" /></h2>
<table class="Form">
    <tr><td><asp:Label ID="Label2" runat="server" AssociatedControlID="txtCompanyName" meta:resourcekey="Label2Resource1" Text="Company name" /></td>
        <td><asp:TextBox ID="txtCompanyName" runat="server" MaxLength="200" Width="300px" /></td></tr>
    <tr id="RowBidPolicy" runat="server"><td><asp:Label ID="lblbidpolicy" runat="server" meta:resourcekey="lblbidpolicyResource1" Text="Bid policy" /></td>
        <td><asp:Panel ID="Panel1" runat="server"><telerik:RadEditor ID="RadEditor1" runat="server" Height="300px" Width="600px" /></asp:Panel></td></tr>
    <tr id="TaxRate" runat="server"><td><asp:Label ID="Label3" runat="server" AssociatedControlID="txtCompanyDefaultTax" meta:resourcekey="Label3Resource1" Text="Default tax (%)" /></td>
        <td><asp:TextBox ID="txtCompanyDefaultTax" runat="server" MaxLength="10" /></td></tr>
</table>
<asp:LinkButton ID="btnSaveChange" runat="server" CssClass="Button" OnClick="btnSaveChange_Click" meta:resourcekey="btnSaveChangeResource1" Text="Save company details" />
<input type="hidden" id="vHtml" runat="server" />
