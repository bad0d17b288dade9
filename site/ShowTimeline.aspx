<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowTimeline" MasterPageFile="~/App_Master/Admin.master" Title="Timeline" %>
<%@ Register TagPrefix="uc" TagName="ProjectTimeLine" Src="~/Controls/ProjectTimeLine.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelTimeLineHeading" runat="server" Text="Timeline" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<uc:ProjectTimeLine ID="ProjectTimeLine1" runat="server" />
<p><a href="ShowProject.aspx?ProjectID=<%= HttpUtility.UrlEncode(Request.QueryString["ProjectID"]) %>">Back to the tender</a></p>
</asp:Content>
