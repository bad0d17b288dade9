<%@ Page Language="C#" AutoEventWireup="true" Inherits="SharedControls.DiffToolPage" %>
<%@ Register TagPrefix="ucd" TagName="DiffTool" Src="~/Controls/DiffTool.ascx" %>
<%-- The differences between a paragraph (ParagraphDetailsID) and one of its earlier versions (HistoryID). --%>
<!DOCTYPE html>
<html>
<head runat="server"><title>Differences</title></head>
<body>
<form id="Form1" runat="server">
<h2><asp:Label ID="label1" runat="server" Text="Differences between the versions" /></h2>
<p><asp:Label ID="label2" runat="server" Text="Red: taken out of the earlier version. Green: added in the current version." /></p>
<ucd:DiffTool ID="DiffTool1" runat="server" />
</form>
</body>
</html>
