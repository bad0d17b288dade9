<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowAttachmentsList" MasterPageFile="~/App_Master/Admin.master" Title="Attachments" %>
<%@ Register TagPrefix="uc" TagName="AttachmentsList" Src="~/Controls/AttachmentsList.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<script type="text/javascript">
// the upload frame reports the stored files: show the list again with them
function FileUploaded(files) { location.href = location.href; }
</script>
<h1><asp:Label ID="AttachmentsHeading" runat="server" Text="Attachments" /></h1>
<uc:AttachmentsList ID="AttachmentsList1" runat="server" />
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
<p><a href="ShowProject.aspx?ProjectID=<%= HttpUtility.UrlEncode(Request.QueryString["ProjectID"]) %>">Back to the tender</a></p>
</asp:Content>
