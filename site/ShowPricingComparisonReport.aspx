<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowPricingComparisonReport" MasterPageFile="~/App_Master/Admin.master" Title="Pricing comparison" %>
<%@ Register TagPrefix="uc" TagName="EvaluationReport" Src="~/Controls/EvaluationReport.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelPricingInformationHeading" runat="server" Text="Pricing comparison" /></h1>
<p><asp:Label ID="LabelSelected2" runat="server" /></p>
<asp:Panel ID="PanelMainTender" runat="server">
  <uc:EvaluationReport ID="EvaluationReport1" runat="server" />
</asp:Panel>
<p><a href="ShowProject.aspx?ProjectID=<%= HttpUtility.UrlEncode(Request.QueryString["ProjectID"]) %>">Back to the tender</a></p>
</asp:Content>
