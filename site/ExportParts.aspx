<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ExportParts" %>
<%-- Sends the spare parts of a tender's unit (ProjectID, UnitID, WorkingMode) as a tab-separated sheet. --%>
<!DOCTYPE html>
<html>
<head runat="server"><title>Export parts</title></head>
<body>
<form id="form1" runat="server">
<asp:Label ID="Label1" runat="server" Text="Export the spare parts to a spreadsheet." />
<asp:LinkButton ID="LinkButton1" runat="server" Text="Export" OnClick="LinkButton1_Click" />
<asp:Panel ID="PanelExportComplete" runat="server" Visible="false" />
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="hdWorkingMode" runat="server" />
<input type="hidden" id="hdUnitID" runat="server" />
</form>
</body>
</html>
