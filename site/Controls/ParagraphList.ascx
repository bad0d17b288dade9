<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ParagraphList" %>
<%-- Pick library paragraphs (group, type, then the paragraphs) to add under the heading, each as a sub-heading. The paragraph's ID is the grid's first column: the add step reads it from there. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><script type="text/javascript">
function ParagraphDetailPreview(id) { window.open('<%= ResolveUrl("~/ParagraphDetailPreviewPage.aspx") %>?pID=' + id, 'ParagraphPreview', 'width=700,height=500,scrollbars=yes,resizable=yes'); return false; }
</script></telerik:RadCodeBlock>
<asp:Panel ID="PanelMain" runat="server">
<p><asp:Label ID="Label1" runat="server" Text="Group" /> <asp:DropDownList ID="ddlParagraphGroup" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlParagraphGroup_SelectedIndexChanged" />
<asp:Label ID="Label2" runat="server" Text="Type" /> <asp:DropDownList ID="ddlParagraphType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlParagraphType_SelectedIndexChanged" /></p>
<asp:Panel ID="PanelGrid" runat="server">
<telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" OnItemDataBound="RadGrid1_ItemDataBound"><MasterTableView DataKeyNames="ID" AutoGenerateColumns="false"><Columns>
  <telerik:GridBoundColumn DataField="ID" HeaderText="No." />
  <telerik:GridTemplateColumn UniqueName="Sel"><ItemTemplate><asp:CheckBox ID="chk" runat="server" /></ItemTemplate></telerik:GridTemplateColumn>
  <telerik:GridBoundColumn DataField="Name" HeaderText="Paragraph" />
  <telerik:GridTemplateColumn UniqueName="Units" HeaderText="Units"><ItemTemplate><asp:TextBox ID="txtUnit" runat="server" Columns="5" /> <asp:DropDownList ID="ddlUOM" runat="server" /> <asp:LinkButton ID="bntPreview" runat="server" Text="Preview" /></ItemTemplate></telerik:GridTemplateColumn>
</Columns></MasterTableView></telerik:RadGrid>
</asp:Panel>
<asp:LinkButton ID="btnAdd" runat="server" Text="Add selected" OnClick="btnAdd_Click" />
</asp:Panel>
<input type="hidden" id="hdProjectID" runat="server" value="0" />
<input type="hidden" id="hdHeadingID" runat="server" value="0" />
<input type="hidden" id="hdSelectedVendorID" runat="server" />
