<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowRFxSetting" MasterPageFile="~/App_Master/Admin.master" Title="RFx types" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelSettingsHeading" runat="server" meta:resourcekey="LabelSettingsHeadingResource1" Text="RFx types" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<uc:ManageRFx ID="ManageRFx1" runat="server" />
</asp:Content>
