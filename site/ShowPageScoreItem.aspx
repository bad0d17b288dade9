<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowPageScoreItem" %>
<%@ Register TagPrefix="uc" TagName="ResponseScoreDetail" Src="~/Controls/ResponseScoreDetail.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Response scores</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<uc:ResponseScoreDetail ID="ResponseScoreDetail1" runat="server" />
</form>
</body>
</html>
