<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowNonCompliantReport" %>
<%@ Register Assembly="Telerik.ReportViewer.WebForms" Namespace="Telerik.ReportViewer.WebForms" TagPrefix="telerik" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>Non-compliance report</title></head>
<body>
<form id="form1" runat="server">
<telerik:ReportViewer ID="ReportViewer1" runat="server" />
</form>
</body>
</html>
