<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.OnlineUsers" Title="Online users" %>
<%@ Register TagPrefix="uc" TagName="OnlineUsers" Src="~/Controls/OnlineUsers.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>Online users</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="PanelMain" runat="server">
  <h2><asp:Label ID="lblAdminTaskHeading" runat="server" Text="Online users" /></h2>
  <asp:Panel ID="PanelSendMessage" runat="server"><uc:OnlineUsers ID="OnlineUsers1" runat="server" OnLoad="OnlineUsers1_Load" /></asp:Panel>
  <asp:Panel ID="PanelShowMessage" runat="server" Visible="false"><asp:Label ID="LabelMessage" runat="server" /></asp:Panel>
</asp:Panel>
</form>
</body>
</html>
