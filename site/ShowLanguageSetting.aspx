<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowLanguageSetting" MasterPageFile="~/App_Master/Admin.master" Title="Languages" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelSettingsHeading" runat="server" meta:resourcekey="LabelSettingsHeadingResource1" Text="Languages" /></h1>
<uc:ManageLanguage ID="ManageLanguage1" runat="server" />
</asp:Content>
