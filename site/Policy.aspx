<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.Policy" MasterPageFile="~/App_Master/Admin.master" Title="Policy" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelPolicyHeading" runat="server" meta:resourcekey="LabelPolicyHeadingResource1" Text="Policy" /></h1>
<nl:ContentEditor ID="ContentEditor1" runat="server" />
</asp:Content>
