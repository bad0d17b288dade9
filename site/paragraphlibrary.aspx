<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.ParagraphLibrary" MasterPageFile="~/App_Master/Admin.master" Title="Library" %>
<%@ Register TagPrefix="uc" TagName="ParagraphLibrary" Src="~/Controls/ParagraphLibrary.ascx" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    function LibraryAction(action) { document.getElementById('<%= hdButtonAction.ClientID %>').value = action; __doPostBack('<%= ButtonAction.UniqueID %>', ''); }
</script>
</telerik:RadCodeBlock>
<h1><asp:Label ID="LabelParagraphLibrary" runat="server" Text="Library" /></h1>
<asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RadioButtonList1_SelectedIndexChanged">
  <asp:ListItem Value="1" Text="All paragraphs" />
  <asp:ListItem Value="2" Text="My paragraphs" />
  <asp:ListItem Value="3" Text="Detail approval" />
  <asp:ListItem Value="4" Text="Final approval" />
  <asp:ListItem Value="5" Text="Scheduled reviews" />
</asp:RadioButtonList>
<asp:Panel ID="PanelShowLibrary" runat="server"><uc:ParagraphLibrary ID="ParagraphLibraryTW" runat="server" /></asp:Panel>
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
</asp:Content>
