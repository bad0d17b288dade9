<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowScoreDetailPage" MasterPageFile="~/App_Master/Admin.master" Title="Score bids" %>
<%@ Register TagPrefix="uc" TagName="EvaluateBids" Src="~/Controls/EvaluateBids.ascx" %>
<%@ Register TagPrefix="uc" TagName="HelpControl" Src="~/Controls/HelpControl.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
<h1><asp:Label ID="LabelUserProfileHeading" runat="server" Text="Score bids" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<uc:EvaluateBids ID="EvaluateBids1" runat="server" />
<p><a href="ShowProject.aspx?ProjectID=<%= HttpUtility.UrlEncode(Request.QueryString["ProjectID"]) %>">Back to the tender</a></p>
</asp:Content>
