<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ParagraphDetailPreviewPage" %>
<%@ Register TagPrefix="uc" TagName="ParagraphDetailPreview" Src="~/Controls/ParagraphDetailPreview.ascx" %>
<%-- A paragraph (pID) with its attachments, in a window of its own. --%>
<!DOCTYPE html>
<html>
<head runat="server"><title>Paragraph</title></head>
<body>
<form id="form1" runat="server">
<uc:ParagraphDetailPreview ID="ParagraphDetailPreview1" runat="server" />
</form>
</body>
</html>
