<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowDelivery" %>
<%@ Register TagPrefix="uc" TagName="DeliveryTrackingManager" Src="~/Controls/DeliveryTrackingManager.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Delivery</title></head>
<body>
<form id="form1" runat="server">
<telerik:RadScriptManager ID="RadScriptManager2" runat="server" />
<script type="text/javascript" src="Scripts/elreNo.js"></script>
<uc:EventManager ID="EventManager1" runat="server" />
<h2><asp:Label ID="lblHeadingName" runat="server" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h2>
<uc:DeliveryTrackingManager ID="DeliveryTrackingManager1" runat="server" />
</form>
</body>
</html>
