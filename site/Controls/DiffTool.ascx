<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.DiffTool" %>
<%-- Two versions of a paragraph side by side, one row per line: deleted lines red on the left, added lines on the right. --%>
<table class="Grid" style="width:1020px">
<tr><th><asp:Label ID="Label3" runat="server" Text="Earlier version" /></th><th><asp:Label ID="Label4" runat="server" Text="Current version" /></th></tr>
</table>
<table id="table2" runat="server" class="Grid" style="width:1020px;font-family:monospace"></table>
