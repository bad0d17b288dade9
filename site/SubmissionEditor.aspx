<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.SubmissionEditor" %>
<%@ Register TagPrefix="uc" TagName="SubmissionEditor" Src="~/Controls/SubmissionEditor.ascx" %>
<%@ Register TagPrefix="uc" TagName="RequirementNotes" Src="~/Controls/RequirementNotes.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Response</title></head>
<body>
<form id="form1" runat="server">
<telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><script type="text/javascript" src="<%= ResolveUrl("~/Scripts/elreNo.js") %>"></script></telerik:RadCodeBlock>
<uc:EventManager ID="EventManager1" runat="server" />
<uc:RequirementNotes ID="RequirementNotes1" runat="server" />
<uc:SubmissionEditor ID="SubmissionEditorMain" runat="server" />
</form>
</body>
</html>
