<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.GenericMail" %>
<%@ Register TagPrefix="uc" TagName="GenericMail" Src="~/Controls/GenericMail.ascx" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>Send e-mail</title>
<script type="text/javascript" src="Scripts/elreNo.js"></script>
</head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<h2><asp:Label ID="lblAdminTaskHeading" runat="server" Text="Send e-mail" /></h2>
<asp:Panel ID="PanelMain" runat="server">
<uc:GenericMail ID="GenericMail1" runat="server" />
</asp:Panel>
</form>
</body>
</html>
