<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.FileNotFound" Title="File not found" meta:resourcekey="PageResource1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>elreNo</title></head>
<body>
<form id="form1" runat="server">
    <h1><asp:Label ID="Label1" runat="server" meta:resourcekey="Label1Resource1" Text="File not found" /></h1>
    <p><asp:Label ID="LabelNotFound" runat="server" /></p>
    <p><asp:HyperLink runat="server" NavigateUrl="~/Default.aspx" meta:resourcekey="HyperLinkHomeResource1" Text="Home" /></p>
</form>
</body>
</html>
