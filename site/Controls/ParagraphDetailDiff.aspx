<%@ Page Language="C#" AutoEventWireup="true" Inherits="SharedControls.ParagraphDetailDiff" %>
<%-- Compares a paragraph (ParagraphDetailsID) with an earlier version (HistoryID); reports only errors. --%>
<!DOCTYPE html>
<html>
<head runat="server"><title>Differences</title></head>
<body><form id="form1" runat="server"></form></body>
</html>
