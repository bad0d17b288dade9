<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ReminderUI" %>
<%@ Register TagPrefix="uc" TagName="ReminderProperties" Src="~/Controls/ReminderProperties.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Reminders</title>
<script type="text/javascript" src="Scripts/elreNo.js"></script>
</head>
<body>
<form id="Form1" runat="server">
<telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
<uc:ReminderProperties ID="ReminderProperties1" runat="server" />
</form>
</body>
</html>
