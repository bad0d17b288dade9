<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.UserLog" Title="User log" %>
<%@ Register TagPrefix="uc" TagName="UserLog" Src="~/Controls/UserLog.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>User log</title>
<script type="text/javascript" src="<%= ResolveUrl("~/Scripts/elreNo.js") %>"></script></head>
<body>
<form id="Form1" runat="server">
<telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
<telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" />
<h2><asp:Label ID="LabelUserProfileHeading" runat="server" Text="User log" /></h2>
<p><asp:LinkButton ID="LinkButtonGoBack" runat="server" OnClick="LinkButtonGoBack_Click" Text="Back to the profile" /></p>
<uc:UserLog ID="UserLog1" runat="server" />
</form>
</body>
</html>
