<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.UserProfileEditor" Title="User profile" %>
<%@ Register TagPrefix="uc" TagName="UserProfile" Src="~/Controls/UserProfile.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>User profile</title>
<script type="text/javascript" src="<%= ResolveUrl("~/Scripts/elreNo.js") %>"></script></head>
<body>
<form id="form1" runat="server">
<telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
<telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" />
<h2><asp:Label ID="LabelUserProfileHeading" runat="server" Text="User profile" /></h2>
<p><asp:Label ID="LabelCompulsoryItems" runat="server" Text="Fields marked * are required." />
   <asp:LinkButton ID="btnUserLog" runat="server" OnClick="btnUserLog_Click" Text="User log" /></p>
<uc:UserProfile ID="UserProfile1" runat="server" />
</form>
</body>
</html>
