<%@ Page Language="C#" AutoEventWireup="true" Inherits="SharedControls.ParagraphDetailDiff" %>
<%@ Register TagPrefix="ucd" TagName="DiffTool" Src="~/Controls/DiffTool.ascx" %>
<%-- Compares a paragraph (ParagraphDetailsID) with an earlier version (HistoryID) and shows the differences. --%>
<!DOCTYPE html>
<html>
<head runat="server"><title>Differences</title></head>
<body><form id="form1" runat="server"><ucd:DiffTool ID="DiffTool1" runat="server" /></form></body>
</html>
