<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowManageTrades" MasterPageFile="~/App_Master/Admin.master" Title="Trades" meta:resourcekey="PageResource1" %>
<%@ Register TagPrefix="uc" TagName="ManageTrade" Src="~/Controls/ManageTrade.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelManageTrade" runat="server" meta:resourcekey="LabelManageTradeResource1" Text="Trades" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<uc:ManageTrade ID="ManageTrade1" runat="server" />
</asp:Content>
