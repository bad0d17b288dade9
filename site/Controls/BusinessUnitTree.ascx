<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.BusinessUnitTree" %>
<%-- Business units and their users as a tree: click to select, context menus to add units and users, activate,
     deactivate and delete, double click to rename a unit, drag a unit or user onto another unit to move it. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
    var BusinessUnitTree = {
        Post: function (action) {
            document.getElementById('<%= hdButtonAction.ClientID %>').value = action;
            __doPostBack('<%= ButtonAction.UniqueID %>', '');
        },
        // The user (unit) is in use and cannot be deleted: set it inactive instead?
        ConfirmUserInactive: function () { if (confirm('<%= GetStringFromResource("ConfirmUserInactive") %>')) BusinessUnitTree.Post('SETINACTIVE_USER|'); },
        ConfirmUnitInactive: function () { if (confirm('<%= GetStringFromResource("ConfirmUnitInactive") %>')) BusinessUnitTree.Post('INACTIVE_UNIT|'); },
        AfterNodeSelected: function () { EventManager.RaiseEvent('OnTreeNodeSelectionChanged', null); },
        StartEdit: function () { var t = $find('<%= RadTreeView1.ClientID %>'); var n = t && t.get_selectedNode(); if (n) n.startEdit(); }
    };
</script>
</telerik:RadCodeBlock>
<telerik:RadMenu ID="Radmenu3" runat="server" Visible="false" />
<telerik:RadTreeView ID="RadTreeView1" runat="server" AllowNodeEditing="true" EnableDragAndDrop="true"
    OnNodeClick="RadTreeView1_NodeClick" OnNodeExpand="RadTreeView1_NodeExpand1" OnNodeCollapse="RadTreeView1_NodeCollapse"
    OnNodeEdit="RadTreeView1_NodeEdit" OnNodeDrop="RadTreeView1_NodeDrop" OnContextMenuItemClick="RadTreeView1_ContextMenuItemClick">
  <ContextMenus>
    <telerik:RadTreeViewContextMenu ID="Un" runat="server" />
    <telerik:RadTreeViewContextMenu ID="Us" runat="server" />
    <telerik:RadTreeViewContextMenu ID="Us2" runat="server" />
    <telerik:RadTreeViewContextMenu ID="Un2" runat="server" />
  </ContextMenus>
</telerik:RadTreeView>
<div style="display:none">
  <asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" CausesValidation="false" />
  <input type="hidden" id="hdButtonAction" runat="server" />
  <input type="hidden" id="ReadOnly" runat="server" />
  <input type="hidden" id="Status" runat="server" />
  <input type="hidden" id="ShowOrder" runat="server" />
  <input type="hidden" id="UnitType" runat="server" />
  <input type="hidden" id="ParentID" runat="server" />
  <input type="hidden" id="hdCanDrag" runat="server" />
</div>
