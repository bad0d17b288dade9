<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowEvaluationCombine" MasterPageFile="~/App_Master/Admin.master" Title="Evaluation report" %>
<%@ Register TagPrefix="uc" TagName="EvaluationReport" Src="~/Controls/EvaluationReport.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
<uc:EvaluationReport ID="EvaluationReport1" runat="server" />
<p><a href="ShowProject.aspx?ProjectID=<%= HttpUtility.UrlEncode(Request.QueryString["ProjectID"]) %>">Back to the tender</a></p>
</asp:Content>
