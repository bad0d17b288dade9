<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.Address" MasterPageFile="~/App_Master/Admin.master" Title="Address" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelAddressHeading" runat="server" meta:resourcekey="LabelAddressHeadingResource1" Text="Address" /></h1>
<nl:ContentEditor ID="ContentEditor1" runat="server" />
</asp:Content>
