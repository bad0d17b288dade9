<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.Contact" MasterPageFile="~/App_Master/Admin.master" Title="Contact" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelContactHeading" runat="server" meta:resourcekey="LabelContactHeadingResource1" Text="Contact" /></h1>
<nl:ContentEditor ID="ContentEditor1" runat="server" />
</asp:Content>
