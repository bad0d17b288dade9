<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowContent" ValidateRequest="false" %>
<%@ Register TagPrefix="uc" TagName="HeadingEditor" Src="~/Controls/HeadingEditor.ascx" %>
<%-- A heading's Editor (ProjectID, HeadingID) in a window of its own. --%>
<!DOCTYPE html>
<html>
<head runat="server"><title>Heading</title>
<script type="text/javascript" src="Scripts/elreNo.js"></script>
</head>
<body>
<form id="form1" runat="server">
<telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
<uc:EventManager ID="EventManager1" runat="server" />
<h2><asp:Label ID="lblHeadingName" runat="server" /></h2>
<uc:HeadingEditor ID="HeadingEditor1" runat="server" />
</form>
</body>
</html>
