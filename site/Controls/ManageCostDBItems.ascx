<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ManageCostDBItems" %>
<%-- Locations, their equipment and its cost items as a tree: right click for the menu, double click to rename; an equipment's parameter is set below. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
var CostDBItem = {
    // a node just added is selected: let the user type its name
    NodeStartEdit: function () { var t = $find('<%= TreeView1.ClientID %>'); if (t) t.StartEdit(); },
    // an item still in use: delete it together with its links, once confirmed
    ConfirmUnlinkAndDelete: function (locationId, equipmentId, itemId) {
        if (!confirm('<%= GetStringFromResource("ConfirmUnlinkAndDelete") %>')) return;
        document.getElementById('<%= hdButtonAction.ClientID %>').value = 'DELETEITEM|' + itemId;
        document.getElementById('<%= ButtonAction.ClientID %>').click();
    }
};
</script>
</telerik:RadCodeBlock>
<telerik:RadTreeView ID="TreeView1" runat="server" AllowNodeEditing="true" OnContextMenuItemClick="TreeView1_ContextMenuItemClick" OnNodeClick="TreeView1_NodeClick" OnNodeEdit="TreeView1_NodeEdit">
  <ContextMenus>
    <telerik:RadTreeViewContextMenu ID="CT" runat="server" />
    <telerik:RadTreeViewContextMenu ID="CL" runat="server" />
    <telerik:RadTreeViewContextMenu ID="CE" runat="server" />
    <telerik:RadTreeViewContextMenu ID="CI" runat="server" />
  </ContextMenus>
</telerik:RadTreeView>
<asp:Panel ID="PanelEditProperties" runat="server" CssClass="Box">
  <h3><asp:Label ID="LabelProperties" runat="server" meta:resourcekey="LabelPropertiesResource1" Text="Equipment properties" /></h3>
  <asp:Label ID="LabelParameter" runat="server" AssociatedControlID="DropDownListParameter" meta:resourcekey="LabelParameterResource1" Text="Parameter:" />
  <asp:DropDownList ID="DropDownListParameter" runat="server" />
  <asp:LinkButton ID="LinkButtonSave" runat="server" OnClick="LinkButtonSave_Click" meta:resourcekey="LinkButtonSaveResource1" Text="Save" />
</asp:Panel>
<input type="hidden" id="hdAdd" runat="server" />
<input type="hidden" id="hdEdit" runat="server" />
<input type="hidden" id="hdDelete" runat="server" />
<input type="hidden" id="hdButtonAction" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
