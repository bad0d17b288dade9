<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowManageCostDBItemParams" MasterPageFile="~/App_Master/Admin.master" Title="Cost item parameters" meta:resourcekey="PageResource1" %>
<%@ Register TagPrefix="uc" TagName="ManageItemParameters" Src="~/Controls/ManageItemParameters.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelPageHeading" runat="server" meta:resourcekey="LabelPageHeadingResource1" Text="Cost item parameters" /></h1>
<uc:ManageItemParameters ID="ManageItemParameters1" runat="server" />
</asp:Content>
