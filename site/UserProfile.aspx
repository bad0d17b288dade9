<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.UserProfile" MasterPageFile="~/App_Master/Admin.master" Title="My profile" meta:resourcekey="PageResource1" %>
<%@ Register TagPrefix="uc" TagName="UserProfile" Src="~/Controls/UserProfile.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelUserProfileHeading" runat="server" meta:resourcekey="LabelUserProfileHeadingResource1" Text="My profile" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<p><asp:Label ID="LabelCompulsoryItems" runat="server" meta:resourcekey="LabelCompulsoryItemsResource1" Text="Fields marked * are required." />
   <asp:LinkButton ID="btnUserLog" runat="server" OnClick="btnUserLog_Click" meta:resourcekey="btnUserLogResource1" Text="User log" /></p>
<uc:UserProfile ID="UserProfile1" runat="server" />
</asp:Content>
