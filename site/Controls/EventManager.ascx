<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.EventManager" %>
<%-- The client-side event bus (EventManager.RaiseEvent / AddListener) for pages without the master page. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript" src="<%= ResolveUrl("~/Scripts/elreNo.js") %>"></script>
</telerik:RadCodeBlock>
