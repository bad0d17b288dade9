<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.EditDocument" MasterPageFile="~/App_Master/Admin.master" Title="Document" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="NewDocumentHeading" runat="server" /> <asp:Label ID="LabelLanguageContext" runat="server" /></h1>
<p><asp:Label ID="LabelDocumentInfo" runat="server" /></p>
<table class="Form">
<tr><td><asp:Label ID="LabelDocumentName" runat="server" AssociatedControlID="TextDocumentName" Text="Name" /></td>
    <td><asp:TextBox ID="TextDocumentName" runat="server" MaxLength="200" Columns="60" /></td></tr>
<tr><td><asp:Label ID="LabelDocumentType" runat="server" AssociatedControlID="DropDownListDocumentType" Text="Document type" /></td>
    <td><asp:DropDownList ID="DropDownListDocumentType" runat="server" /></td></tr>
<tr><td><asp:Label ID="LabelDocumentDescription" runat="server" AssociatedControlID="TextBoxDocumentDescription" Text="Description" /></td>
    <td><asp:TextBox ID="TextBoxDocumentDescription" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
</table>
<p><asp:LinkButton ID="LinkButtonSaveChanges" runat="server" OnClick="LinkButtonSaveChanges_Click" /></p>
</asp:Content>
