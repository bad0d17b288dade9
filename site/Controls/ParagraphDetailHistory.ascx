<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ParagraphDetailHistory" %>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"></telerik:RadCodeBlock>
<div id="History_DIV" runat="server"></div>
<asp:Panel ID="PanelHistoryGrid" runat="server"  />
<asp:Label ID="LabelHistoryInfoText" runat="server"  />
<telerik:RadGrid ID="dgDetailHistory" runat="server" OnItemCommand="dgDetailHistory_ItemCommand" />
<asp:LinkButton ID="btnCloseHistory" runat="server" Text="Close"  />
<asp:Panel ID="PanelHistoryAction" runat="server"  />
<asp:Label ID="lblHistoricalData" runat="server"  />
<asp:LinkButton ID="btnCompare" runat="server" Text="Compare"  />
<asp:LinkButton ID="btnRollBack" runat="server" Text="Roll back" OnClick="btnRollBack_Click" />
<asp:Label ID="lblHistory" runat="server"  />
<input type="hidden" id="ItemID" runat="server" value="0" />
<input type="hidden" id="HistoryID" runat="server" value="0" />
<asp:Button ID="ButtonAction" runat="server" style="display:none" OnClick="ButtonAction_Click" />
<input type="hidden" id="hdButtonAction" runat="server" />
