<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin._Default" MasterPageFile="~/App_Master/Admin.master" Title="Home" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelDefaultHeading" runat="server" meta:resourcekey="LabelDefaultHeadingResource1" Text="Welcome to elreNo" /></h1>
<asp:Panel ID="PanelGeneralContent" runat="server">
    <asp:Label ID="LabelGeneralInfo" runat="server" CssClass="Info" meta:resourcekey="LabelGeneralInfoResource1" Text="Shown to everyone before login:" />
    <nl:ContentEditor ID="ContentEditor1" runat="server" />
</asp:Panel>
<asp:Panel ID="PanelLoggedInIntern" runat="server">
    <asp:Label ID="LabelLoggedInInternalInfo" runat="server" CssClass="Info" meta:resourcekey="LabelLoggedInInternalInfoResource1" Text="Shown to internal users:" />
    <nl:ContentEditor ID="ContentEditorLoggedInInternal" runat="server" />
</asp:Panel>
<asp:Panel ID="PanelLoggedInExternal" runat="server">
    <asp:Label ID="LabelLoggedInExternalInfo" runat="server" CssClass="Info" meta:resourcekey="LabelLoggedInExternalInfoResource1" Text="Shown to vendor users:" />
    <nl:ContentEditor ID="ContentEditorLoggedInExternal" runat="server" />
</asp:Panel>
</asp:Content>
