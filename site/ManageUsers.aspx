<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ManageUsers" MasterPageFile="~/App_Master/Admin.master" Title="Users" %>
<%@ Register TagPrefix="uc" TagName="UsersHierarchy" Src="~/Controls/UsersHierarchy.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelUserListHeading" runat="server" Text="Users" /></h1>
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
<asp:Panel ID="PanelMain" runat="server">
<telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1" AutoPostBack="true" SelectedIndex="0" OnTabClick="RadTabStrip1_TabClick">
  <Tabs>
    <telerik:RadTab Text="Internal users" PageViewID="RadPageView1" />
    <telerik:RadTab Text="Vendor users" PageViewID="RadPageView2" />
    <telerik:RadTab Text="All business units" PageViewID="RadPageView3" />
  </Tabs>
</telerik:RadTabStrip>
<telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
  <telerik:RadPageView ID="RadPageView1" runat="server">
    <p><uc:HelpControl ID="HelpControl1" runat="server" /></p>
    <uc:UsersHierarchy ID="UsersHierarchy1" runat="server" />
  </telerik:RadPageView>
  <telerik:RadPageView ID="RadPageView2" runat="server">
    <p><uc:HelpControl ID="HelpControl2" runat="server" /></p>
    <uc:UsersHierarchy ID="UsersHierarchy2" runat="server" />
  </telerik:RadPageView>
  <telerik:RadPageView ID="RadPageView3" runat="server">
    <p><uc:HelpControl ID="HelpControl3" runat="server" /></p>
    <uc:UsersHierarchy ID="UsersHierarchy3" runat="server" />
  </telerik:RadPageView>
</telerik:RadMultiPage>
</asp:Panel>
</asp:Content>
