<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.EditCompany" Title="Business unit" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>Business unit</title></head>
<body>
<form id="form1" runat="server">
<h2><asp:Label ID="LabelProperties" runat="server" Text="Business unit" /></h2>
<table class="Form">
  <tr><td><asp:Label ID="LabelName" runat="server" AssociatedControlID="TextBoxName" Text="Name" /></td><td><asp:TextBox ID="TextBoxName" runat="server" /></td></tr>
  <tr><td><asp:Label ID="LabelCountry" runat="server" AssociatedControlID="DropDownListCountry" Text="Country" /></td><td><asp:DropDownList ID="DropDownListCountry" runat="server" /></td></tr>
  <tr><td></td><td><asp:LinkButton ID="LinkButtonSave" runat="server" OnClick="LinkButtonSave_Click" Text="Save" /></td></tr>
</table>
</form>
</body>
</html>
