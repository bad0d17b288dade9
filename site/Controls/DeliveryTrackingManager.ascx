<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.DeliveryTrackingManager" %>
<%@ Register TagPrefix="ucc" TagName="DeliveryTracking" Src="~/Controls/DeliveryTracking.ascx" %>
<%@ Register TagPrefix="ucc" TagName="DeliveryTrackingHistory" Src="~/Controls/DeliveryTrackingHistory.ascx" %>
<%-- Delivery tracking of a heading for a vendor, with its history; shown once the tender is awarded. --%>
<asp:Panel ID="PanelTrackDelivery" runat="server" Visible="false">
<ucc:DeliveryTracking ID="DeliveryTracking1" runat="server" OnDeliveryTrackingSaved="DeliveryTracking1_DeliveryTrackingSaved" />
<ucc:DeliveryTrackingHistory ID="DeliveryTrackingHistory1" runat="server" />
</asp:Panel>
<asp:HiddenField ID="hdProjectID" runat="server" />
<asp:HiddenField ID="hdWorkingMode" runat="server" />
<asp:HiddenField ID="hdUnitID" runat="server" />
<asp:HiddenField ID="hdHeadingID" runat="server" />
<asp:HiddenField ID="hdisPopup" runat="server" />
