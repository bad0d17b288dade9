<%@ Page Language="C#" AutoEventWireup="true" Inherits="SharedControls.UserSelectorPopup" Title="Select users" %>
<%-- Popup: pick users of a tender (?ProjectID=); OK hands their e-mail addresses, comma separated, back to the opener
     (the window's close argument). --%>
<!DOCTYPE html>
<html>
<head runat="server"><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>Select users</title>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function PostBack(addresses) {
        var w = (typeof GetRadWindow == 'function') ? GetRadWindow() : null;
        if (w) w.close(addresses); else { window.returnValue = addresses; window.close(); }
    }
    function CancelSelection() { var w = (typeof GetRadWindow == 'function') ? GetRadWindow() : null; if (w) w.close(); else window.close(); return false; }
</script>
</telerik:RadCodeBlock>
</head>
<body>
<form id="form1" runat="server">
<telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
<h2><asp:Label ID="Label1" runat="server" Text="Select users" /></h2>
<table class="Form"><tr>
  <td><asp:Label ID="Label42" runat="server" Text="Users of the tender" /><br />
      <asp:ListBox ID="ListBoxUsers" runat="server" Rows="12" Width="260" AutoPostBack="true" OnSelectedIndexChanged="ListBoxUsers_SelectedIndexChanged1" /></td>
  <td><asp:Panel ID="Panel2" runat="server">
      <asp:ImageButton ID="btnAdd" runat="server" AlternateText="Add &gt;" OnClick="btnAdd_Click" /><br />
      <asp:ImageButton ID="btnRemove" runat="server" AlternateText="&lt; Remove" OnClick="btnRemove_Click" /></asp:Panel></td>
  <td><asp:Label ID="Label43" runat="server" Text="Selected" /><br />
      <asp:ListBox ID="ListBoxReminderUserLink" runat="server" Rows="12" Width="260" AutoPostBack="true" OnSelectedIndexChanged="ListBoxReminderUserLink_SelectedIndexChanged" /></td>
</tr></table>
<p><asp:Button ID="ButtonOK" runat="server" OnClick="ButtonOK_Click" Text="OK" />
   <asp:Button ID="ButtonCancel" runat="server" OnClientClick="return CancelSelection();" Text="Cancel" /></p>
</form>
</body>
</html>
