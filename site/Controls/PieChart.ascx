<%@ Control Language="C#" AutoEventWireup="true" Inherits="NormeLin.Controls.PieChart" %>
<%-- A pie of a CHARTITEM / CHARTVALUE table; zero slices are hidden by RadChart1_ItemDataBound. --%>
<telerik:RadChart ID="RadChart1" runat="server" DefaultType="Pie" DataYColumn="CHARTVALUE" OnItemDataBound="RadChart1_ItemDataBound" />
