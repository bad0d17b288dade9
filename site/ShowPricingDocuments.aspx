<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowPricingDocuments" MasterPageFile="~/App_Master/Admin.master" Title="Pricing documents" %>
<%@ Register TagPrefix="uc" TagName="PricingDocumentsTable" Src="~/Controls/PricingDocumentsTable.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
<h1><asp:Label ID="LabelPricingInformationHeading" runat="server" Text="Pricing information" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<p>
  <asp:LinkButton ID="btnEditRates" runat="server" Text="Edit exchange rates" OnClick="LinkButton1_Click" />
  <asp:Label ID="LabelSelectCurrency" runat="server" Text="Currency:" />
  <asp:DropDownList ID="DropDownListCurrency" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListCurrency_SelectedIndexChanged" />
  <asp:LinkButton ID="LinkButtonPrintPreview" runat="server" Text="Print preview" />
</p>
<p><asp:Label ID="LabelSelected" runat="server" Text="Prices of the selected vendor" /></p>
<uc:PricingDocumentsTable ID="PricingDocumentsTable1" runat="server" />
<input type="hidden" id="ProjectID" runat="server" />
<input type="hidden" id="bNoBidSubmission" runat="server" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="btnClick" runat="server" OnClick="Button1_Click" style="display:none" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
<p><a href="ShowProject.aspx?ProjectID=<%= HttpUtility.UrlEncode(Request.QueryString["ProjectID"]) %>">Back to the tender</a></p>
</asp:Content>
