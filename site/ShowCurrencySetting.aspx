<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowCurrencySetting" MasterPageFile="~/App_Master/Admin.master" Title="Currencies" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelSettingsHeading" runat="server" meta:resourcekey="LabelSettingsHeadingResource1" Text="Currencies" /></h1>
<uc:ManageCurrency ID="ManageCurrency1" runat="server" />
</asp:Content>
