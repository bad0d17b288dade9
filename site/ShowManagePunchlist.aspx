<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowManagePunchlist" MasterPageFile="~/App_Master/Admin.master" Title="Punch lists" meta:resourcekey="PageResource1" %>
<%@ Register TagPrefix="uc" TagName="ManagePunchList" Src="~/Controls/ManagePunchList.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelPunchListHeading" runat="server" meta:resourcekey="LabelPunchListHeadingResource1" Text="Punch lists" /></h1>
<uc:ManagePunchList ID="ManagePunchList1" runat="server" />
</asp:Content>
