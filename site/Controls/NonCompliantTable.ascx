<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.NonCompliantTable" %>
<%-- The tender's documents with non-compliant responses (RadGrid1); a row click shows the document's responses per vendor (Table1). --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
function onHeadingScoreClientClicking(responseId) {
    window.open('ShowPageScoreItem.aspx?ResponseID=' + responseId, '_blank');
    return false;
}
</script>
</telerik:RadCodeBlock>
<asp:Panel ID="PanelMain" runat="server">
  <asp:Panel ID="PanelProjectDocuments" runat="server">
    <asp:Label ID="Label1" runat="server" Text="Documents" />
    <telerik:RadGrid ID="RadGrid1" runat="server" OnItemCommand="RadGrid1_ItemCommand" OnSortCommand="RadGrid1_SortCommand" OnNeedDataSource="RadGrid1_NeedDataSource">
      <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
      <MasterTableView DataKeyNames="ID" AutoGenerateColumns="false">
        <Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Document" /></Columns>
      </MasterTableView>
    </telerik:RadGrid>
    <asp:Table ID="tbProjectTotal" runat="server" />
  </asp:Panel>
  <asp:Panel ID="PanelDetail" runat="server">
    <h3><asp:Label ID="LabelDocumentName" runat="server" /></h3>
    <asp:CheckBox ID="ckOnlySHortlist" runat="server" AutoPostBack="true" OnCheckedChanged="ckOnlySHortlist_CheckedChanged" Text="Only shortlisted vendors" />
    <asp:Label ID="Label2" runat="server" />
    <asp:Table ID="Table1" runat="server" />
  </asp:Panel>
</asp:Panel>
<input type="hidden" id="hdProjectID" runat="server" />
<input type="hidden" id="hdVendorID" runat="server" />
<input type="hidden" id="Selected_ID" runat="server" value="0" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
