<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.Privacy" MasterPageFile="~/App_Master/Admin.master" Title="Privacy" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelPrivacyHeading" runat="server" meta:resourcekey="LabelPrivacyHeadingResource1" Text="Privacy" /></h1>
<nl:ContentEditor ID="ContentEditor1" runat="server" />
</asp:Content>
