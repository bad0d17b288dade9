<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.Rules" MasterPageFile="~/App_Master/Admin.master" Title="Rules" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelRulesHeading" runat="server" meta:resourcekey="LabelRulesHeadingResource1" Text="Rules" /></h1>
<nl:ContentEditor ID="ContentEditor1" runat="server" />
</asp:Content>
