<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.About" MasterPageFile="~/App_Master/Admin.master" Title="About" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelAboutHeading" runat="server" meta:resourcekey="LabelAboutHeadingResource1" Text="About" /></h1>
<nl:ContentEditor ID="ContentEditor1" runat="server" />
</asp:Content>
