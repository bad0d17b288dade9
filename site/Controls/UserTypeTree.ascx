<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.UserTypeTree" %>
<%-- The user types under "internal" and "vendor": a click selects one (TreeNodeSelectionChanged), the context menus add
     and delete, a double click renames. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    var UserTypeTree = { treeId: null };
    function InitializeClientControls(treeId) { UserTypeTree.treeId = treeId; }
</script>
</telerik:RadCodeBlock>
<telerik:RadTreeView ID="tvwUserType" runat="server" AllowNodeEditing="true" OnNodeClick="RadTreeView1_NodeClick"
    OnNodeEdit="RadTreeView1_NodeEdit" OnContextMenuItemClick="RadTreeView1_ContextMenuItemClick">
  <ContextMenus>
    <telerik:RadTreeViewContextMenu ID="RadMenu1" runat="server" />
    <telerik:RadTreeViewContextMenu ID="RadMenu2" runat="server" />
  </ContextMenus>
</telerik:RadTreeView>
<div style="display:none">
  <asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" />
  <input type="hidden" id="hdButtonAction" runat="server" />
</div>
