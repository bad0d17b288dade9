<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowUserLog" MasterPageFile="~/App_Master/Admin.master" Title="User log" %>
<%@ Register TagPrefix="uc" TagName="UserLog" Src="~/Controls/UserLog.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelUserProfileHeading" runat="server" Text="User log" /></h1>
<uc:UserLog ID="UserLog1" runat="server" />
</asp:Content>
