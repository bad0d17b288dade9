<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ManageApprovals" MasterPageFile="~/App_Master/Admin.master" Title="Approvers" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelConfigureApprovalHeading" runat="server" /></h1>
<p><asp:Label ID="LabelConfigureApprovalInfo" runat="server" Text="Move the users who approve this step to the right, in the order they approve." /></p>
<table class="Form">
<tr><td><asp:Label ID="Label1" runat="server" AssociatedControlID="ListBoxUsers" Text="Users" /></td><td></td>
    <td><asp:Label ID="Label2" runat="server" AssociatedControlID="ListBoxApprovers" Text="Approvers" /></td><td><asp:Label ID="LabelOrder" runat="server" Text="Order" /></td></tr>
<tr><td><asp:ListBox ID="ListBoxUsers" runat="server" Rows="10" Width="220px" AutoPostBack="true" OnSelectedIndexChanged="ListBoxUsers_SelectedIndexChanged1" /></td>
    <td><asp:Panel ID="Panel1" runat="server">
        <asp:ImageButton ID="btnAdd" runat="server" AlternateText="Add &gt;" OnClick="btnAdd_Click" CausesValidation="false" /><br />
        <asp:ImageButton ID="btnRemove" runat="server" AlternateText="&lt; Remove" OnClick="btnRemove_Click" CausesValidation="false" /></asp:Panel></td>
    <td><asp:ListBox ID="ListBoxApprovers" runat="server" Rows="10" Width="220px" AutoPostBack="true" OnSelectedIndexChanged="ListBoxApprovers_SelectedIndexChanged" /></td>
    <td><asp:Panel ID="Panel2" runat="server">
        <asp:ImageButton ID="btnUp" runat="server" AlternateText="Up" OnClick="btnUp_Click" CausesValidation="false" /><br />
        <asp:ImageButton ID="btnDown" runat="server" AlternateText="Down" OnClick="btnDown_Click" CausesValidation="false" /></asp:Panel></td></tr>
</table>
<p><asp:Label ID="lblByPass" runat="server" /></p>
<p><a href="ShowProject.aspx?ProjectID=<%= HttpUtility.UrlEncode(Request.QueryString["ProjectID"]) %>">Back to the tender</a></p>
<input type="hidden" id="SelectedIndex" runat="server" value="-1" />
<input type="hidden" id="BusinessUnit_ID" runat="server" value="0" />
<input type="hidden" id="Project_ID" runat="server" value="0" />
<input type="hidden" id="FromWhere" runat="server" />
</asp:Content>
