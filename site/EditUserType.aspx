<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.EditUserType" MasterPageFile="~/App_Master/Admin.master" Title="User type" %>
<%@ Register TagPrefix="uc" TagName="GroupsPermissions" Src="~/Controls/GroupsPermissions.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelEditUserTypeHeading" runat="server" Text="User type" /></h1>
<uc:GroupsPermissions ID="GroupsPermissions1" runat="server" />
</asp:Content>
