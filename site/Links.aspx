<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.Links" MasterPageFile="~/App_Master/Admin.master" Title="Links" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelLinksHeading" runat="server" meta:resourcekey="LabelLinksHeadingResource1" Text="Links" /></h1>
<nl:ContentEditor ID="ContentEditor1" runat="server" />
</asp:Content>
