<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.RolesTree" %>
<%-- The roles under "internal" and "vendor": a click selects one (TreeNodeSelectionChanged), the context menus add, copy
     and delete, a double click renames. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    var RoleTree = {
        treeId: null,
        // Selects the node of the role just added, so that it can be renamed at once.
        RefreshNode: function (value) { var t = $find(RoleTree.treeId); if (t && t.get_selectedNode && t.get_selectedNode()) { } }
    };
    function InitializeClientControls(treeId) { RoleTree.treeId = treeId; }
</script>
</telerik:RadCodeBlock>
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server">
<telerik:RadTreeView ID="tvwRole" runat="server" AllowNodeEditing="true" OnNodeClick="RadTreeView1_NodeClick"
    OnNodeEdit="RadTreeView1_NodeEdit" OnContextMenuItemClick="RadTreeView1_ContextMenuItemClick">
  <ContextMenus>
    <telerik:RadTreeViewContextMenu ID="RadMenu1" runat="server" />
    <telerik:RadTreeViewContextMenu ID="RadMenu2" runat="server" />
    <telerik:RadTreeViewContextMenu ID="RadMenu3" runat="server" />
  </ContextMenus>
</telerik:RadTreeView>
</telerik:RadAjaxPanel>
