<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowCategorySetting" MasterPageFile="~/App_Master/Admin.master" Title="Categories" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelSettingsHeading" runat="server" meta:resourcekey="LabelSettingsHeadingResource1" Text="Categories" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<uc:ManageCategory ID="ManageCategory1" runat="server" />
</asp:Content>
