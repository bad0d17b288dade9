<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowManageUserTypes" MasterPageFile="~/App_Master/Admin.master" Title="User types" %>
<%@ Register TagPrefix="uc" TagName="UserTypeTree" Src="~/Controls/UserTypeTree.ascx" %>
<%@ Register TagPrefix="uc" TagName="GroupsPermissions" Src="~/Controls/GroupsPermissions.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelManageUserTypeHeading" runat="server" Text="User types" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<asp:Panel ID="PanelMain" runat="server">
<table class="Layout"><tr>
  <td style="vertical-align:top;width:260px"><uc:UserTypeTree ID="UserTypeTree1" runat="server" OnTreeNodeSelectionChanged="UserTypeTree_TreeNodeSelectionChanged" /></td>
  <td style="vertical-align:top"><asp:Panel ID="PanelRight" runat="server">
    <asp:Panel ID="PanelManager" runat="server"><uc:GroupsPermissions ID="GroupsPermission1" runat="server" /></asp:Panel>
  </asp:Panel></td>
</tr></table>
</asp:Panel>
<div style="display:none">
  <asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" />
  <input type="hidden" id="hdButtonAction" runat="server" />
</div>
</asp:Content>
