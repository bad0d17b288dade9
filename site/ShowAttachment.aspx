<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowAttachment" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>elreNo</title></head>
<body><form id="form1" runat="server"></form></body>
</html>
