<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.ParagraphTree" %>
<asp:LinkButton ID="LinkButton1" runat="server" Text="Export" OnClick="LinkButton1_Click" />
<telerik:RadTreeView ID="treeViewSCPT" runat="server" OnContextMenuItemClick="treeViewSCPT_ContextMenuItemClick" OnNodeExpand="treeViewSCPT_NodeExpand" OnNodeCollapse="treeViewSCPT_NodeCollapse" OnNodeClick="treeViewSCPT_NodeClick" OnNodeEdit="treeViewSCPT_NodeEdit" OnNodeDrop="treeViewSCPT_NodeDrop" ><ContextMenus><telerik:RadTreeViewContextMenu ID="PD" runat="server" /><telerik:RadTreeViewContextMenu ID="P" runat="server" /><telerik:RadTreeViewContextMenu ID="PR" runat="server" /><telerik:RadTreeViewContextMenu ID="PTG" runat="server" /><telerik:RadTreeViewContextMenu ID="PTGP" runat="server" /><telerik:RadTreeViewContextMenu ID="PTP" runat="server" /><telerik:RadTreeViewContextMenu ID="PNE" runat="server" /></ContextMenus></telerik:RadTreeView>
<input type="hidden" id="ProjectID" runat="server" value="0" />
<input type="hidden" id="Internal" runat="server" />
<input type="hidden" id="CutIndex" runat="server" />
<input type="hidden" id="FromWhere" runat="server" />
<input type="hidden" id="CopyIndex" runat="server" />
<input type="hidden" id="PasteIndex" runat="server" />
<input type="hidden" id="ActiveContext" runat="server" />
<input type="hidden" id="TreeFilter" runat="server" value="0" />
<input type="hidden" id="hdUnitID" runat="server" />
<input type="hidden" id="NodeEdit" runat="server" value="false" />
<input type="hidden" id="isDeliver" runat="server" value="false" />
<input type="hidden" id="hdTreeName" runat="server" />
<input type="hidden" id="hdAdd" runat="server" />
<input type="hidden" id="hdEdit" runat="server" />
<input type="hidden" id="hdDelete" runat="server" />
<input type="hidden" id="hdAutoResize" runat="server" value="false" />
<input type="hidden" id="hdParagraphCategory" runat="server" value="ParagraphTree_PARAGRAPH" />
<input type="hidden" id="_isTenderPreparation" runat="server" value="false" />
<input type="hidden" id="m_CanDragDrop" runat="server" value="false" />
<asp:Button ID="ButtonAction" runat="server" style="display:none" OnClick="ButtonAction_Click" />
<input type="hidden" id="hdButtonAction" runat="server" />
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><script type="text/javascript">
// what the code behind and the property panels call: refresh the selected node, rename the new node
var ParagraphTree = {
    Action: function (a) { document.getElementById('<%= hdButtonAction.ClientID %>').value = a; __doPostBack('<%= ButtonAction.UniqueID %>', ''); },
    RefreshNode: function () { ParagraphTree.Action('REFRESHNODE|0'); },
    StartEdit: function () { var t = $find('<%= treeViewSCPT.ClientID %>'), n = t && t.get_selectedNode(); if (n) n.startEdit(); }
};
</script></telerik:RadCodeBlock>
<input type="hidden" id="Hidden1" runat="server" />
