<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.MultiParagraphApproval" %>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"></telerik:RadCodeBlock>
<asp:Label ID="lblHeading" runat="server"  />
<asp:Label ID="Label1" runat="server"  />
<asp:LinkButton ID="btnApproveAll" runat="server" Text="Approve all" OnClick="btnApproveAll_Click" />
<asp:Label ID="lblSummary" runat="server"  />
<asp:Panel ID="PanelMain" runat="server"  />
<asp:Panel ID="Panel1" runat="server"  />
<asp:Label ID="Label2" runat="server"  />
<asp:Label ID="Label3" runat="server"  />
<asp:TextBox ID="txtPassword" runat="server"  />
<asp:LinkButton ID="btnApprove" runat="server" Text="Approve" OnClick="btnApprove_Click" />
<asp:LinkButton ID="btnClose" runat="server" Text="Close" OnClick="btnClose_Click" />
<input type="hidden" id="hdFilter" runat="server" value="0" />
