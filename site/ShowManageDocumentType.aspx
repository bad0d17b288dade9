<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowManageDocumentType" MasterPageFile="~/App_Master/Admin.master" Title="Document types" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelSettingsHeading" runat="server" meta:resourcekey="LabelSettingsHeadingResource1" Text="Document types" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<uc:ManageDocumentType ID="ManageDocumentType1" runat="server" />
</asp:Content>
