<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.VendorReports" MasterPageFile="~/App_Master/Admin.master" Title="Vendor reports" %>
<%@ Register Assembly="Telerik.ReportViewer.WebForms" Namespace="Telerik.ReportViewer.WebForms" TagPrefix="telerik" %>
<%@ Register TagPrefix="nl" TagName="CountDownTimer" Src="~/Controls/CountDownTimer.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelvendorReportsHeading" runat="server" Text="Vendor reports" /></h1>
<nl:CountDownTimer ID="CountDownTimer1" runat="server" />
<telerik:ReportViewer ID="ReportViewer1" runat="server" />
<p><a href="ShowProject.aspx?ProjectID=<%= HttpUtility.UrlEncode(Request.QueryString["ProjectID"]) %>">Back to the tender</a></p>
</asp:Content>
