<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.PartImport" %>
<%@ Register TagPrefix="uc" TagName="FileUploader" Src="~/Controls/FileUploader.ascx" %>
<%-- Uploads a spreadsheet (through the FileUploader frame) and imports it; in a window of its own. --%>
<!DOCTYPE html>
<html>
<head runat="server"><title>Import</title>
<script type="text/javascript" src="Scripts/elreNo.js"></script>
</head>
<body>
<form id="form1" runat="server">
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    // the upload frame calls FileUploaded('original|file|id;...'): import the (first) uploaded file
    function FileUploaded(list) { var f = (list || '').split(';')[0].split('|'); document.getElementById('<%= hdButtonAction.ClientID %>').value = 'ONFILEUPLOADED|' + (f.length > 1 ? f[1] : ''); document.getElementById('<%= ButtonAction.ClientID %>').click(); }
    // the import is done: the parts tree of the page that opened this window reloads
    function OnImportCompleted() { EventManager.RaiseEvent('OnPartsImported', []); }
    function OnCloseClicked() { var w = window.radWindow || (window.frameElement && window.frameElement.radWindow); if (w) w.close(); else window.close(); }
</script>
</telerik:RadCodeBlock>
<uc:EventManager ID="EventManager1" runat="server" />
<p><asp:Label ID="Label1" runat="server" Text="Import spare parts from a spreadsheet" /></p>
<p><asp:Label ID="Label4" runat="server" Text="Part type" /> <asp:ListBox ID="listPartType" runat="server" Rows="5" /></p>
<asp:Label ID="Label5" runat="server" Text="Sample file:" /> 
<p><asp:HyperLink ID="hlDownloadSample" runat="server" Text="Download a sample spreadsheet" /></p>
<asp:Label ID="Label3" runat="server" Text="File" /> <uc:FileUploader ID="FileUploader1" runat="server" />
<asp:Panel ID="Panel1" runat="server"><asp:Label ID="Label2" runat="server" Visible="false" /> <asp:Image ID="Image1" runat="server" Visible="false" />
<asp:Label ID="LabelErrorList" runat="server" /></asp:Panel>
<p><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="#" Text="Close" /></p>
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
<input type="hidden" id="hdButtonAction" runat="server" />
<input type="hidden" id="ProjectID" runat="server" value="0" />
<input type="hidden" id="hdUnitID" runat="server" value="0" />
</form>
</body>
</html>
