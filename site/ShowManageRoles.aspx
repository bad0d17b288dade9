<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowManageRoles" MasterPageFile="~/App_Master/Admin.master" Title="User roles" %>
<%@ Register TagPrefix="uc" TagName="RolesTree" Src="~/Controls/RolesTree.ascx" %>
<%@ Register TagPrefix="uc" TagName="ManageRoles" Src="~/Controls/ManageRoles.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<telerik:RadAjaxManagerProxy ID="RadAjaxManagerProxy1" runat="server" />
<h1><asp:Label ID="LabelManageRolesHeading" runat="server" Text="User roles" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<asp:Panel ID="PanelMain" runat="server">
<table class="Layout"><tr>
  <td style="vertical-align:top;width:260px"><uc:RolesTree ID="RolesTree1" runat="server" OnTreeNodeSelectionChanged="Roletree1_TreeNodeSelectionChanged" /></td>
  <td style="vertical-align:top"><asp:Panel ID="PanelRight" runat="server">
    <asp:Panel ID="PanelManager" runat="server"><uc:ManageRoles ID="ManageRoles1" runat="server" /></asp:Panel>
  </asp:Panel></td>
</tr></table>
</asp:Panel>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server" />
<div style="display:none">
  <asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" />
  <input type="hidden" id="hdButtonAction" runat="server" />
</div>
</asp:Content>
