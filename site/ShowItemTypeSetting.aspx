<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowItemTypeSetting" MasterPageFile="~/App_Master/Admin.master" Title="Item types" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelSettingsHeading" runat="server" meta:resourcekey="LabelSettingsHeadingResource1" Text="Item types" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<uc:ManageItemType ID="ManageItemType1" runat="server" />
</asp:Content>
