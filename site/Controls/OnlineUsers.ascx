<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.OnlineUsers" %>
<%-- The users signed in now (Application ONLINEUSER) and a message to all of them: their pages show it at their next keep-alive. --%>
<asp:Table ID="Table1" runat="server" />
<table class="Form">
  <tr><td><asp:Label ID="lblMessageTitle" runat="server" Text="Message to all online users" /></td></tr>
  <tr><td><asp:TextBox ID="txtMessage" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
  <tr><td><asp:LinkButton ID="btnSendMsg" runat="server" CssClass="Button" OnClick="btnSendMsg_Click" Text="Send" /></td></tr>
</table>
<input type="hidden" id="hdIsShowMsg" runat="server" />
<input type="hidden" id="hdSender" runat="server" />
