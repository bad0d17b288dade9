<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowHeadingProperties" ValidateRequest="false" %>
<%@ Register TagPrefix="uc" TagName="HeadingProperties" Src="~/Controls/HeadingProperties.ascx" %>
<%-- A heading's Properties (ProjectID, HeadingID) in a window of its own. --%>
<!DOCTYPE html>
<html>
<head runat="server"><title>Heading</title>
<script type="text/javascript" src="Scripts/elreNo.js"></script>
</head>
<body>
<form id="form1" runat="server">
<telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
<uc:EventManager ID="EventManager1" runat="server" />
<asp:Panel ID="PanelMain" runat="server"><h2><asp:Label ID="lblHeadingName" runat="server" /></h2>
<uc:HeadingProperties ID="HeadingProperties1" runat="server" /></asp:Panel>
</form>
</body>
</html>
