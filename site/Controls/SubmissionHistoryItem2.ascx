<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.SubmissionHistoryItem2" %>
<%-- One earlier response of a vendor to a heading (read-only): option, days, dates, price, compliance, comment, attachments, acceptance. --%>
<table class="Form"><tr><td id="TDVendor" runat="server">
<asp:Label ID="lblCurrentOffer1" runat="server" /> <asp:Label ID="lblResponseOption" runat="server" />
<asp:Panel ID="PanelDelDays_Negotiate" runat="server">Delivery days: <asp:Label ID="txtDelDays_Negotiate" runat="server" /></asp:Panel>
<asp:Panel ID="PanelComDays_Negotiate" runat="server">Completion days: <asp:Label ID="txtComDays_Negotiate" runat="server" /></asp:Panel>
<asp:Panel ID="panelPromDate_Negotiate" runat="server">Promised date: <asp:Label ID="CalPromDate_Negotiate" runat="server" /></asp:Panel>
<asp:Panel ID="panelPromComDate_Negotiate" runat="server">Completion date: <asp:Label ID="calReqComDate_Negotiate" runat="server" /></asp:Panel>
<asp:Panel ID="panelPrice_Negotiate" runat="server">Price: <asp:Label ID="txtPrice_Negotiate" runat="server" /> <asp:Label ID="lblUnit_Negotiate" runat="server" /> <asp:Label ID="lblTotal_Negotiate" runat="server" /></asp:Panel>
<asp:Label ID="drpCompliance_Negotiate" runat="server" />
<asp:Panel ID="PanelNegotiateComments" runat="server"><asp:Label ID="txtComment_Negotiate" runat="server" /></asp:Panel>
<asp:Repeater ID="rptAttachment_Negotiate" runat="server" OnItemDataBound="rptAttachment_Negotiate_ItemDataBound"><ItemTemplate><asp:HyperLink ID="Hyperlink1" runat="server" Target="_blank" /> </ItemTemplate></asp:Repeater>
<asp:Panel ID="PanelAccept" runat="server"><asp:Label ID="lblAcceptedBy" runat="server" /></asp:Panel>
</td></tr></table>
<input type="hidden" id="ProjectID" runat="server" />
<input type="hidden" id="hdResponseID" runat="server" />
<input type="hidden" id="hdWorkingMode" runat="server" />
<input type="hidden" id="hdVendorID" runat="server" />
