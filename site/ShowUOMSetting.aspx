<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowUOMSetting" MasterPageFile="~/App_Master/Admin.master" Title="Units of measure" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelSettingsHeading" runat="server" meta:resourcekey="LabelSettingsHeadingResource1" Text="Units of measure" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<uc:ManageUOM ID="ManageUOM1" runat="server" />
</asp:Content>
