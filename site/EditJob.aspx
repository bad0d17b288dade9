<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.EditJob" MasterPageFile="~/App_Master/Admin.master" Title="Edit job" meta:resourcekey="PageResource1" %>
<%@ Register TagPrefix="uc" TagName="JobProperties" Src="~/Controls/JobProperties.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<script type="text/javascript">
// the upload frame reports the stored files: show the job again with them
function FileUploaded(files) { location.href = location.href; }
</script>
<h1><asp:Label ID="JobHeading" runat="server" meta:resourcekey="JobHeadingResource1" Text="Edit job" /></h1>
<uc:JobProperties ID="JobProperties1" runat="server" />
</asp:Content>
