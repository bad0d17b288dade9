<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.Terms" MasterPageFile="~/App_Master/Admin.master" Title="Terms" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelTermsHeading" runat="server" meta:resourcekey="LabelTermsHeadingResource1" Text="Terms of use" /></h1>
<nl:ContentEditor ID="ContentEditor1" runat="server" />
</asp:Content>
