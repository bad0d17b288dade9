<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ShowTranslation" %>
<!DOCTYPE html>
<%-- (single-line boxes: Mono indents the text of a multi-line one, and the browser would post the indent back)
     Translation of the site's texts: pick a language and a resource file (App_LocalResources, App_GlobalResources,
     Controls/App_LocalResources); each text is shown next to the English one and saved back into the file. --%>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server"><title>Translation</title></head>
<body>
<form id="form1" runat="server">
<h1><asp:Label ID="Label1" runat="server" Text="Translation" /></h1>
<asp:Panel ID="PanelMain" runat="server">
    <p><asp:DropDownList ID="dllLanguage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dllLanguage_SelectedIndexChanged" />
    <asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" /></p>
</asp:Panel>
<asp:Panel ID="PanelSave" runat="server"><p><asp:LinkButton ID="btnSaveChange" runat="server" OnClick="btnSaveChange_Click" Text="Save changes" /></p></asp:Panel>
<asp:Panel ID="Panel1" runat="server">
    <asp:Repeater ID="Repeater1" runat="server" OnItemDataBound="Repeater1_ItemDataBound" OnItemCommand="Repeater1_ItemCommand">
        <HeaderTemplate><table><tr><th>Key</th><th>English</th><th>Translation</th></tr></HeaderTemplate>
        <ItemTemplate><tr><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Key"))) %><input type="hidden" id="Hidden1" runat="server" /></td>
            <td><asp:TextBox ID="lblEnglish" runat="server" ReadOnly="true" Width="400px" /></td>
            <td><asp:TextBox ID="TextBox1" runat="server" Width="400px" /></td></tr></ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
</asp:Panel>
</form>
</body>
</html>
