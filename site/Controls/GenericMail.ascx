<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.GenericMail" %>
<%-- Send an e-mail to all, all internal or all external users (optionally with one attached file). --%>
<telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server" />
<telerik:RadNotification ID="ntfGenericMail" runat="server" />
<table>
<tr><td><asp:Label ID="Label1" runat="server" Text="Send to" /></td>
<td><asp:RadioButton ID="rdoAll" runat="server" GroupName="MailTo" Text="All users" />
<asp:RadioButton ID="rdoAllInternal" runat="server" GroupName="MailTo" Text="All internal users" />
<asp:RadioButton ID="rdoExternal" runat="server" GroupName="MailTo" Text="All external users" />
<asp:CheckBox ID="chkAll" runat="server" Text="Inactive users too" /></td></tr>
<tr><td><asp:Label ID="Label3" runat="server" Text="Subject" /></td><td><asp:TextBox ID="txtSubject" runat="server" Width="400" /></td></tr>
<tr><td><asp:Label ID="Label4" runat="server" Text="Attachment" /></td><td><input type="file" id="file1" runat="server" /></td></tr>
</table>
<asp:Panel ID="Panel2" runat="server">
<telerik:RadEditor ID="RadEditor1" runat="server" Height="250" Width="600" />
</asp:Panel>
<asp:LinkButton ID="btnPostMessage" runat="server" Text="Send" OnClick="btnPostMessage_Click" />
