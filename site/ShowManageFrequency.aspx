<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowManageFrequency" MasterPageFile="~/App_Master/Admin.master" Title="Frequencies" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelSettingsHeading" runat="server" meta:resourcekey="LabelSettingsHeadingResource1" Text="Frequencies" /></h1>
<uc:ManageFrequency ID="ManageFrequency1" runat="server" />
</asp:Content>
