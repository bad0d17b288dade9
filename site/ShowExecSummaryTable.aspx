<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowExecSummaryTable" MasterPageFile="~/App_Master/Admin.master" Title="Executive summary" %>
<%@ Register TagPrefix="uc" TagName="ExecSummaryDetail" Src="~/Controls/ExecSummaryDetail.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelExecutiveSummaryHeading" runat="server" Text="Executive summary" /></h1>
<asp:Panel ID="Panel1" runat="server"><uc:ExecSummaryDetail ID="ExecSummaryDetail1" runat="server" /></asp:Panel>
<input type="hidden" id="ExecSummaryID" runat="server" />
<input type="hidden" id="ProjectID" runat="server" />
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
</asp:Content>
