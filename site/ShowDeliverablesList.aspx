<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowDeliverablesList" MasterPageFile="~/App_Master/Admin.master" Title="Deliverables" %>
<%@ Register TagPrefix="uc" TagName="DeliverablesList" Src="~/Controls/DeliverablesList.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelHeading" runat="server" Text="Deliverables" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<uc:DeliverablesList ID="DeliverablesList1" runat="server" />
<p><a href="ShowProject.aspx?ProjectID=<%= HttpUtility.UrlEncode(Request.QueryString["ProjectID"]) %>">Back to the tender</a></p>
</asp:Content>
