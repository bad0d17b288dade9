<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowNonCompliantDocument" MasterPageFile="~/App_Master/Admin.master" Title="Non-compliant items" %>
<%@ Register TagPrefix="uc" TagName="NonCompliantTable" Src="~/Controls/NonCompliantTable.ascx" %>
<%@ Register TagPrefix="uc" TagName="HelpControl" Src="~/Controls/HelpControl.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<telerik:RadWindowManager ID="RadWindowManager1" runat="server" />
<h1>Non-compliant items <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<uc:NonCompliantTable ID="NonCompliantTable1" runat="server" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
<p><a href="ShowProject.aspx?ProjectID=<%= HttpUtility.UrlEncode(Request.QueryString["projectid"]) %>">Back to the tender</a></p>
</asp:Content>
