<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.DocumentTree2" %>
<%-- The headings of the compared tender's document as a tree (read side of ProjectComparison): a click shows the heading. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
var DocumentTree2 = {
    Action: function (a) { document.getElementById('<%= hdButtonAction.ClientID %>').value = a; __doPostBack('<%= ButtonAction.UniqueID %>', ''); },
    RefreshNode: function () { DocumentTree2.Action('REFRESHNODE|0'); }
};
</script>
</telerik:RadCodeBlock>
<asp:Panel ID="PanelMain" runat="server">
<asp:Panel ID="PanelTreeView" runat="server">
<telerik:RadTreeView ID="RadTreeView1" runat="server"
    OnNodeClick="RadTreeView1_NodeClick" OnNodeExpand="RadTreeView1_NodeExpand" OnNodeCollapse="RadTreeView1_NodeCollapse"
    OnContextMenuItemClick="RadTreeView1_ContextMenuItemClick">
  <ContextMenus>
    <telerik:RadTreeViewContextMenu ID="RNP" runat="server" />
  </ContextMenus>
</telerik:RadTreeView>
</asp:Panel>
</asp:Panel>
<input type="hidden" id="hdButtonAction" runat="server" />
<input type="hidden" id="ModuleType" runat="server" />
<input type="hidden" id="ProjectID" runat="server" value="0" />
<input type="hidden" id="DocumentID" runat="server" value="0" />
<input type="hidden" id="hdLeftProjectID" runat="server" value="0" />
<input type="hidden" id="hdLeftDocumentID" runat="server" value="0" />
<input type="hidden" id="hdSelectedVendorID" runat="server" value="0" />
<input type="hidden" id="hdHeadingID" runat="server" />
<input type="hidden" id="hdHeadingParentID" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
