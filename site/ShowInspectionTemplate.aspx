<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowInspectionTemplate" MasterPageFile="~/App_Master/Admin.master" Title="Inspection types" meta:resourcekey="PageResource1" %>
<%@ Register TagPrefix="uc" TagName="ManageInspectionType" Src="~/Controls/ManageInspectionType.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="lblAdminTaskHeading" runat="server" meta:resourcekey="lblAdminTaskHeadingResource1" Text="Inspection types and templates" /></h1>
<uc:ManageInspectionType ID="ManageInspectionType1" runat="server" />
</asp:Content>
