<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.PartTree" %>
<%-- The spare parts of a tender by part type: a click on a part raises OnPartSelected (the PartEditor opens it); context menus add
     and delete types and parts; rename by double click; drag a part onto another type; import and export links. --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
<script type="text/javascript">
var PartTree = {
    Action: function (a) { document.getElementById('<%= hdButtonAction.ClientID %>').value = a; __doPostBack('<%= ButtonAction.UniqueID %>', ''); },
    Query: function () { return 'ProjectID=' + document.getElementById('<%= ProjectID.ClientID %>').value + '&UnitID=' + document.getElementById('<%= hdUnitID.ClientID %>').value; },
    ShowImport: function () { radopen('<%= ResolveUrl("~/PartImport.aspx") %>?' + PartTree.Query(), 'PartImport'); },
    ShowExport: function () { radopen('<%= ResolveUrl("~/ExportParts.aspx") %>?' + PartTree.Query() + '&WorkingMode=' + document.getElementById('<%= hdWorkingMode.ClientID %>').value, 'ExportParts'); },
    StartEdit: function () { var t = $find('<%= TreeView1.ClientID %>'); if (t) t.StartEdit(); },
    AfterAdded: function () { },
    // parts are the third level (library / type / part)
    NodeClicked: function () {
        var a = document.getElementById('<%= TreeView1.ClientID %>').querySelector('.rtSelected');
        if (a && a.getAttribute('data-path').split('_').length == 3) EventManager.RaiseEvent('OnPartSelected', [a.getAttribute('data-value')]);
    }
};
EventManager.AddListener('OnPartEdited', function (partId) { PartTree.Action('REFRESHNODE|' + partId + ',0'); });
EventManager.AddListener('OnPartsImported', function () { PartTree.Action('ONFILEIMPORTED|0,0'); });
</script>
</telerik:RadCodeBlock>
<asp:Panel ID="PanelMain" runat="server">
<p><asp:HyperLink ID="hlImport" runat="server" NavigateUrl="#" Text="Import parts" /> <asp:HyperLink ID="hlExport" runat="server" NavigateUrl="#" Text="Export parts" /></p>
<asp:Label ID="Label2" runat="server" />
<asp:Panel ID="PanelTreeView" runat="server">
<telerik:RadTreeView ID="TreeView1" runat="server" AllowNodeEditing="true" EnableDragAndDrop="true" OnClientNodeClicked="PartTree.NodeClicked"
    OnNodeExpand="TreeView1_NodeExpand" OnNodeCollapse="TreeView1_NodeCollapse" OnNodeEdit="TreeView1_NodeEdit"
    OnNodeDrop="TreeView1_NodeDrop" OnContextMenuItemClick="TreeView1_ContextMenuItemClick">
  <ContextMenus>
    <telerik:RadTreeViewContextMenu ID="PA" runat="server" />
    <telerik:RadTreeViewContextMenu ID="PAt" runat="server" />
    <telerik:RadTreeViewContextMenu ID="PE" runat="server" />
  </ContextMenus>
</telerik:RadTreeView>
</asp:Panel>
<asp:Panel ID="Panel1" runat="server" Visible="false"><asp:HyperLink ID="HyperLink1" runat="server" /></asp:Panel>
</asp:Panel>
<input type="hidden" id="ProjectID" runat="server" value="0" />
<input type="hidden" id="VendorID" runat="server" value="0" />
<input type="hidden" id="FromWhere" runat="server" />
<input type="hidden" id="hdWorkingMode" runat="server" />
<input type="hidden" id="hdUnitID" runat="server" value="0" />
<input type="hidden" id="hdDocumentID" runat="server" value="0" />
<input type="hidden" id="hdButtonAction" runat="server" />
<input type="hidden" id="Hidden1" runat="server" />
<asp:Button ID="ButtonAction" runat="server" OnClick="ButtonAction_Click" style="display:none" />
