<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.BusinessUnitList" MasterPageFile="~/App_Master/Admin.master" Title="Business units" %>
<%@ Register TagPrefix="uc" TagName="BusinessUnitTree" Src="~/Controls/BusinessUnitTree.ascx" %>
<%@ Register TagPrefix="uc" TagName="UserList" Src="~/Controls/UserList.ascx" %>
<%@ Register TagPrefix="uc" TagName="UserProfile" Src="~/Controls/UserProfile.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelUserListHeading" runat="server" Text="Business units" /></h1>
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
<asp:HiddenField ID="hdUnitID" runat="server" />
<asp:HiddenField ID="hdAddedUserID" runat="server" />
<asp:Panel ID="PanelMain" runat="server">
<table class="Layout"><tr>
  <td style="vertical-align:top;width:300px"><asp:Panel ID="Panel1" runat="server"><asp:Panel ID="PanelUnitTree" runat="server">
    <uc:BusinessUnitTree ID="Businessunittree1" runat="server" OnTreeNodeSelectionChanged="Businessunittree1_TreeNodeSelectionChanged" OnUserAdded="Businessunittree1_UserAdded" />
  </asp:Panel></asp:Panel></td>
  <td style="vertical-align:top"><asp:Panel ID="Panel2" runat="server">
    <asp:Panel ID="PanelUser" runat="server"><uc:UserList ID="UserList1" runat="server" /></asp:Panel>
    <asp:Panel ID="PanelUserDetail" runat="server"><uc:UserProfile ID="UserProfile1" runat="server" /></asp:Panel>
  </asp:Panel></td>
</tr></table>
</asp:Panel>
</asp:Content>
