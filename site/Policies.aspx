<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.Policies" MasterPageFile="~/App_Master/Admin.master" Title="Policies" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelPoliciesHeading" runat="server" meta:resourcekey="LabelPoliciesHeadingResource1" Text="Policies" /></h1>
<nl:ContentEditor ID="ContentEditor1" runat="server" />
</asp:Content>
