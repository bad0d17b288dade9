<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.MultiParagraphApproval" %>
<%-- Approves every item of the selected approval filter at once, after the user confirms with the password. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><script type="text/javascript">
function MultiApprovalActionClicking(id, e) { if ((e.keyCode || e.which) == 13) { var b = document.getElementById(id); if (b) b.click(); return false; } return true; }
</script></telerik:RadCodeBlock>
<asp:Panel ID="PanelMain" runat="server">
<p><asp:Label ID="lblHeading" runat="server" Text="Approvals" /> <asp:Label ID="Label1" runat="server" /></p>
<p><asp:LinkButton ID="btnApproveAll" runat="server" Text="Approve all" OnClick="btnApproveAll_Click" /> <asp:Label ID="lblSummary" runat="server" /></p>
<asp:Panel ID="Panel1" runat="server">
<p><asp:Label ID="Label2" runat="server" Text="Confirm with your password:" /> <asp:Label ID="Label3" runat="server" />
<asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
<asp:LinkButton ID="btnApprove" runat="server" Text="Approve" OnClick="btnApprove_Click" /> <asp:LinkButton ID="btnClose" runat="server" Text="Close" OnClick="btnClose_Click" /></p>
</asp:Panel>
</asp:Panel>
<input type="hidden" id="hdFilter" runat="server" value="0" />
