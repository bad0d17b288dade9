<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ProjectTimeLine" %>
<%-- The dated milestones of a tender in date order (rows are added by Initialize). --%>
<h3><asp:Label ID="LabelProjectName" runat="server" /></h3>
<asp:Table ID="TableTimeLine" runat="server" CssClass="Grid" />
