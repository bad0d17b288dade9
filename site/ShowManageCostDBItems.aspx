<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowManageCostDBItems" MasterPageFile="~/App_Master/Admin.master" Title="Cost database items" meta:resourcekey="PageResource1" %>
<%@ Register TagPrefix="uc" TagName="ManageCostDBItems" Src="~/Controls/ManageCostDBItems.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelPageHeading" runat="server" meta:resourcekey="LabelPageHeadingResource1" Text="Cost database items" /></h1>
<uc:ManageCostDBItems ID="ManageCostDBItems1" runat="server" />
</asp:Content>
