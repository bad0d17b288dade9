<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.Administration" MasterPageFile="~/App_Master/Admin.master" Title="Administration" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelAdministrationHeading" runat="server" meta:resourcekey="LabelAdministrationHeadingResource1" Text="Administration" /></h1>
<nl:ContentEditor ID="ContentEditor1" runat="server" />
</asp:Content>
