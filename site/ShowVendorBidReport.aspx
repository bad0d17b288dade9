<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowVendorBidReport" MasterPageFile="~/App_Master/Admin.master" Title="Bid report" %>
<%@ Register TagPrefix="nl" TagName="PieChart" Src="~/Controls/PieChart.ascx" %>
<%@ Register TagPrefix="uc" TagName="HelpControl" Src="~/Controls/HelpControl.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelvendorReportsHeading" runat="server" Text="Bid report" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<asp:Panel ID="PanelVendorSubmissionStatus" runat="server"><h3>Submission status</h3><nl:PieChart ID="PieChartVendorSubmissionStatus" runat="server" /></asp:Panel>
<asp:Panel ID="PanelVendorNegotiationStatus" runat="server"><h3>Negotiation status</h3><nl:PieChart ID="PieChartVendorNegotiationStatus" runat="server" /></asp:Panel>
<asp:Panel ID="PanelVendorBidCompliance" runat="server"><h3>Bid compliance</h3><nl:PieChart ID="PieChartVendorBidCompliance" runat="server" /></asp:Panel>
<p><a href="ShowProject.aspx?ProjectID=<%= HttpUtility.UrlEncode(Request.QueryString["ProjectID"]) %>">Back to the tender</a></p>
</asp:Content>
