<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowManagePanels" MasterPageFile="~/App_Master/Admin.master" Title="Panels" meta:resourcekey="PageResource1" %>
<%@ Register TagPrefix="uc" TagName="ManagePanel" Src="~/Controls/ManagePanel.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelManagePanel" runat="server" meta:resourcekey="LabelManagePanelResource1" Text="Vendor panels" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<uc:ManagePanel ID="ManagePanel1" runat="server" OnLoad="ManagePanel1_Load" />
</asp:Content>
